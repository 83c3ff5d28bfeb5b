// Stand-in for the main server's web service MilelioWS (SOAP 1.1 over HTTP, namespace http://tempuri.org/),
// which a branch reaches through PointWSSoapClient at the address of its WS_URL parameter. Each operation
// of MileLioWSSoap does its work through ServerFacade on the main database (CommonFacade.ConnectionString,
// else App.config's MileLioEntities) and answers with the client's own message types. The caller is the
// user named in IDCliente (the branch's WS_USUARIO).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using ENTITIES.DTOs;
using MileLio.Branch.BL.MilelioWS;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;

namespace MileLio.Stubs
{
    public class MilelioWSServer : HttpStandIn
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>Listens on the given prefix, e.g. http://127.0.0.1:18082/.</summary>
        public MilelioWSServer(string prefix) : base(prefix) { }

        protected override void Answer(HttpListenerContext ctx)
        {
            XElement body;
            try
            {
                XElement call;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    call = XDocument.Load(reader).Root.Element(Soap + "Body").Elements().First();
                body = Run(call);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                ctx.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
            }

            Send(ctx, ctx.Response.StatusCode, "text/xml; charset=utf-8", new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting));
        }

        XElement Run(XElement call)
        {
            switch (call.Name.LocalName)
            {
                case "GetFechaActualServidor":
                    return new XElement(Tempuri + "GetFechaActualServidorResponse",
                        new XElement(Tempuri + "GetFechaActualServidorResult", XmlConvert.ToString(ServerFacade.FechaActual(), XmlDateTimeSerializationMode.RoundtripKind)));
                case "GetFacturaByID":
                {
                    var req = Read<GetFacturaByIDRequestBody>(call);
                    var factura = Facade(req.IDCliente, req.IdEmpresa).GetFactura(new EntityID<Factura>(req.IdFactura));
                    return Write(new GetFacturaByIDResponseBody { GetFacturaByIDResult = factura == null ? null : new FacturaDTO() }, "GetFacturaByIDResponse");
                }
                case "GetFacturaByID_V1":
                {
                    var req = Read<GetFacturaByID_V1RequestBody>(call);
                    var factura = Facade(req.IDCliente, req.IdEmpresa).GetFactura(new EntityID<Factura>(req.IdFactura));
                    return Write(new GetFacturaByID_V1ResponseBody { GetFacturaByID_V1Result = factura == null ? null : FacturaV1(factura) }, "GetFacturaByID_V1Response");
                }
                case "UpdatePrice":
                {
                    var req = Read<UpdatePriceRequestBody>(call);
                    return Write(new UpdatePriceResponseBody { UpdatePriceResult = UpdatePrice(req) }, "UpdatePriceResponse");
                }
                case "CrearRemito":
                {
                    var req = Read<CrearRemitoRequestBody>(call);
                    // RemitoWS carries no field in the client, so the note is made of its document type alone.
                    var remito = new Remito { IDTipoDocumento = req.idTipoDocumento };
                    Facade(req.IDCliente, req.IdEmpresa.ToString()).SaveRemito(remito);
                    return Write(new CrearRemitoResponseBody { CrearRemitoResult = remito.IDDocumento }, "CrearRemitoResponse");
                }
                case "EnviarRemito":
                {
                    var req = Read<EnviarRemitoRequestBody>(call);
                    Facade(req.IDCliente, req.IDEmpresa.ToString()).EnviarRemitos(new List<EntityID<Remito>> { new EntityID<Remito>(req.IDRemito) }, req.comentarios);
                    return Write(new EnviarRemitoResponseBody { EnviarRemitoResult = req.IDRemito }, "EnviarRemitoResponse");
                }
                case "RecepcionarRemito":
                {
                    var req = Read<RecepcionarRemitoRequestBody>(call);
                    // LineaRemito carries no field in the client, so the whole note is received.
                    var facade = Facade(req.IDCliente, req.IDEmpresa);
                    facade.RecepcionarRemitoCompleto(new EntityID<Remito>(req.IDRemito), new EntityID<Usuario>(facade.CallerUser.IDUsuario));
                    return Write(new RecepcionarRemitoResponseBody { RecepcionarRemitoResult = req.IDRemito }, "RecepcionarRemitoResponse");
                }
                default:
                    throw new InvalidOperationException("Operación desconocida: " + call.Name);
            }
        }

        /// <summary>The facade of the user named usuario, in the company idEmpresa when one is given.</summary>
        static ServerFacade Facade(string usuario, string idEmpresa)
        {
            long id;
            using (var ctx = CommonFacade.CreateEmptyContext())
                id = ctx.EmptyUsuarioSet.Where(x => x.NombreUsuario == usuario).Select(x => x.IDUsuario).First();
            return new ServerFacade(id, long.TryParse(idEmpresa, out long empresa) ? empresa : (long?)null, null, CommonFacade.ConnectionString);
        }

        static FacturaDTO_V1 FacturaV1(FacturaSelectionData f)
        {
            return new FacturaDTO_V1
            {
                IDFacturaDTO = f.ID,
                Fecha = f.FechaDocumento,
                IDVendedor = f.IDVendedor,
                IDMoneda = f.IDMoneda,
                IDSucursal = f.IDSucursal,
                SerieNumero = f.SerieYNroInterno,
                FacturaLineas = f.Lineas.Select(l =>
                {
                    // The invoice discount (percent) applies to the line after its own discounts.
                    decimal sinIVA = l.ImporteLineaDescIncludios * (1 - (decimal)f.Descuento / 100);
                    decimal conIVA = sinIVA * (1 + l.Impuesto / 100);
                    return new FacturaLineaDTO_V1
                    {
                        IDFacturaLineaDTO = l.ID,
                        IDSKUEmpresa = l.IDSKUEmpresa ?? 0,
                        PrecioUnitario = l.PrecioUnitario,
                        Descuento = l.Descuento,
                        DescuentoPromoReglas = l.DescuentoPromoReglas,
                        Cantidad = l.Cantidad,
                        TotalLinea = l.TotalLinea,
                        PrecioUnitarioIVAINC = l.PrecioUnitarioImpuestoInc,
                        TotalLineaConDtoFactura = conIVA,
                        TotalLineaConDtoFacturaSINIVA = sinIVA,
                        PrecioUnitarioPagadoIVAInc = l.Cantidad == 0 ? 0 : conIVA / (decimal)l.Cantidad
                    };
                }).ToArray()
            };
        }

        /// <summary>Sets the price without VAT of the product's SKU of that quality in the price list.</summary>
        static bool UpdatePrice(UpdatePriceRequestBody req)
        {
            var facade = Facade(req.IDCliente, req.IdEmpresa);
            long idProductoEmpresa = long.Parse(req.IdProductoEmpresa);
            var precio = new SKUPrecioEdit { IDListaPrecio = req.IdListaPrecio, Precio = (decimal)req.PrecioSinIVA };
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                precio.IDSKUEmpresa = ctx.EmptySKUEmpresaSet.Where(x => x.IDProductoEmpresa == idProductoEmpresa && x.IDCalidad == req.IdCalidadProducto).Select(x => x.IDSKUEmpresa).First();
                precio.IDPrecioSKU = ctx.EmptyPrecioSKUSet.Where(x => x.IDListaPrecio == req.IdListaPrecio && x.IDSKUEmpresa == precio.IDSKUEmpresa).Select(x => x.IDPrecioSKU).FirstOrDefault();
            }
            facade.SaveEdicionPrecios(new List<SKUPrecioEdit> { precio });
            return true;
        }

        static T Read<T>(XElement call)
        {
            using (var reader = call.CreateReader())
                return (T)new DataContractSerializer(typeof(T), call.Name.LocalName, Tempuri.NamespaceName).ReadObject(reader);
        }

        static XElement Write<T>(T body, string name)
        {
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
                new DataContractSerializer(typeof(T), name, Tempuri.NamespaceName).WriteObject(writer, body);
            return doc.Root;
        }

        /// <summary>MilelioWS.exe [prefix]: serves until the process is stopped.</summary>
        static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18082/";
            using (new MilelioWSServer(prefix))
            {
                Console.WriteLine("MilelioWS stand-in on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
