/*
 * Exercises the fiscal printer plug-in, a card reader connector and two electronic-invoice signers
 * without a physical printer, card reader or reachable database. The printer and card-reader tests
 * work through static state on the types they drive: a command log, a card list and the card in
 * the reader. Each test resets that state, acts, and then inspects it. One signer posts over HTTP,
 * so it is pointed at a one-request HttpListener that records what arrives. The other signer is
 * reached by reflection into its internal data set generator, so only the filled rows are checked.
 * FacturaB and Venta build the small sales whose totals the assertions depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Net.Sockets;
using System.Text;
using FacturacionElectronica_Facturante;
using Newtonsoft.Json.Linq;
using ZaltaRio;
using FacturaSD = MileLio.Entities.FacturaSelectionData;
using hfl.argentina;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using Xunit;

namespace MileLio.Tests
{
    public class SignersPrinterReadersTests
    {
        /// <summary>
        /// Mutable IFacturaLinea so tests can build lines with object initializers; unset
        /// properties keep their default of null, zero or false.
        /// </summary>
        class Linea : IFacturaLinea
        {
            public double Cantidad { get; set; }
            public string CodigoSKU { get; set; }
            public string CodigoGTIN { get; set; }
            public string CodigoProducto { get; set; }
            public string CodigoImpuesto { get; set; }
            public string NombreProducto { get; set; }
            public string TextoLinea { get; set; }
            public string TextoLote { get; set; }
            public decimal Impuesto { get; set; }
            public decimal PrecioUnitario { get; set; }
            public decimal PrecioUnitarioImpuestoInc { get; set; }
            public decimal PrecioLineaImpuestoInc { get; set; }
            public decimal ImporteLinea { get; set; }
            public decimal TotalLinea { get; set; }
            public decimal TotalImpuesto { get; set; }
            public decimal Descuento { get; set; }
            public double DescuentoPromoReglas { get; set; }
            public decimal DescuentoUsuarioYPromoReglas { get; set; }
            public bool IsVale { get; set; }
            public bool IsValeAutoGenerado { get; set; }
            public bool IsValeMedioPago { get; set; }
        }

        class Pago : IFacturaMedioPago
        {
            public TipoMPago TipoMPago { get; set; }
            public string Descripcion { get; set; }
            public string TipoMedioPagoDesc { get; set; }
            public decimal Monto { get; set; }
            public string MonedaSimbolo { get; set; }
            public decimal ValorCotizacion { get; set; }
        }

        class Factura : IFactura
        {
            public string SerieYNroInterno { get; set; }
            public long Referencia { get; set; }
            public string TipoDocumentoNombre { get; set; }
            public bool TipoDocumentoEsDevolucion { get; set; }
            public ModoTipoDocumento TipoDocumentoModo { get; set; }
            public CondicionIVA TipoDocumentoCondicionIVA { get; set; }
            public string NumRegImpositivo { get; set; }
            public string ClienteString { get; set; }
            public string ClienteNroDocumento { get; set; }
            public string ClienteTipoDocIdentidad { get; set; }
            public string Direccion { get; set; }
            public string Mensaje { get; set; }
            public string NroFacturaAnulacion { get; set; }
            public string MonedaSimbolo { get; set; }
            public decimal ValorCotizacion { get; set; }
            public string VendedorNombreUsuario { get; set; }
            public long VendedorNumero { get; set; }
            public double ImpuestoEmpresaTasa { get; set; }
            public double DescuentoTotalPorcentaje { get; set; }
            public double DescuentoTotalPorcentajeSinConsiderarVales { get; set; }
            public decimal TotalDescuentos { get; set; }
            public decimal Recargo { get; set; }
            public decimal Redondeo { get; set; }
            public decimal TotalFinalIVAIncl { get; set; }
            public List<IFacturaLinea> LineasReales { get; set; }
            public List<IFacturaMedioPago> IFacturaMediosPagoSinVales { get; set; }
            /// <summary>
            /// Always reports zero installment interest, so the printer sees only the lines and
            /// payments set by the caller.
            /// </summary>
            public decimal GetTotalInteresesPlanesPago() { return 0; }
        }

        /// <summary>
        /// Builds a ConsumidorFinal invoice with reference 15. It has one line of two units at 100
        /// tax included, taxed at 21, totalling 200, and one cash payment of 200, so lines, payment
        /// and total agree.
        /// </summary>
        private static Factura FacturaB()
        {
            return new Factura
            {
                Referencia = 15, MonedaSimbolo = "$", ValorCotizacion = 1, TotalFinalIVAIncl = 200,
                TipoDocumentoCondicionIVA = CondicionIVA.ConsumidorFinal,
                LineasReales = new List<IFacturaLinea> { new Linea { Cantidad = 2, CodigoSKU = "SKU1", TextoLinea = "SKU1 CAMISA", Impuesto = 21, PrecioUnitarioImpuestoInc = 100, PrecioLineaImpuestoInc = 200, TotalLinea = 200 } },
                IFacturaMediosPagoSinVales = new List<IFacturaMedioPago> { new Pago { TipoMPago = TipoMPago.Efectivo, Descripcion = "Efectivo", Monto = 200, MonedaSimbolo = "$", ValorCotizacion = 1 } }
            };
        }

        // The plug-in is found the way ConfiguracionCommonMgr finds it.
        private static Imprimible ImpresionFiscal()
        {
            // Type.GetType takes the type name, then the assembly after the comma, and returns
            // null when it can't load it. CreateInstance then throws, so a missing plug-in fails
            // the test here.
            return (Imprimible)Activator.CreateInstance(Type.GetType("MileLio.ImpresionFiscal.ImpresionFiscal,ImpresionFiscal"));
        }

        /// <summary>
        /// Shared printer settings: the loopback address (property PinrterIP as it stands) and the
        /// 2G 250 model. Being static readonly, every test uses this same instance.
        /// </summary>
        private static readonly ParametrosAccesoImpresora Impresora2G = new ParametrosAccesoImpresora { PinrterIP = "127.0.0.1", PrinterModelo = Imprimible.MODELO_FISCAL_HASAR_2G_250 };

        [Fact]
        public void ImpresionFiscal_PrintFactura_sends_the_invoice_to_the_printer()
        {
            // Comandos is static and outlives each test, so it is emptied first. Otherwise
            // commands left by another test could satisfy or break the checks below.
            HasarImpresoraFiscalRG3561.Comandos.Clear();

            // Passes the FacturaB invoice, 1, an empty string, one extra text line, 7 and the 2G
            // settings. The 7 is what comes back as the four-digit serie 0007.
            var ret = ImpresionFiscal().PrintFactura(FacturaB(), 1, "", new List<string> { "GRACIAS" }, 7, Impresora2G);

            var comandos = HasarImpresoraFiscalRG3561.Comandos;
            // The expected text keeps the space that follows SKU1 in the line text SKU1 CAMISA.
            Assert.Contains("ImprimirTextoFiscal| CAMISA", comandos);
            // Traced from FacturaB: code SKU1, quantity 2, unit price 100 tax included, label
            // IVA_21, rate 21, then the code again.
            Assert.Contains("ImprimirItem|SKU1|2|100|IVA_21|21|SKU1", comandos);
            Assert.Contains("ImprimirPago|Efectivo|200", comandos);
            // A consumer invoice has no tax number, so no customer data command is expected.
            Assert.DoesNotContain(comandos, c => c.StartsWith("CargarDatosCliente"));
            // If the close is missing, IndexOf gives -1 and the comparison fails. A missing
            // payment is already caught by the Contains on ImprimirPago.
            Assert.True(comandos.IndexOf("CerrarDocumento") > comandos.FindIndex(c => c.StartsWith("ImprimirPago")));
            Assert.Equal("0007", ret.Serie);
            // The number comes back as text; long.Parse throws on non-numeric text, and the value
            // must be positive.
            Assert.True(long.Parse(ret.Numero) > 0);
        }

        [Fact]
        public void ImpresionFiscal_PrintFactura_refuses_an_invalid_CUIT_before_opening_the_document()
        {
            HasarImpresoraFiscalRG3561.Comandos.Clear();
            var factura = FacturaB();
            // A registered taxpayer needs the customer's CUIT, and 20-12345678-0 is one the test
            // expects to be rejected.
            factura.TipoDocumentoCondicionIVA = CondicionIVA.RespInscripto;
            factura.NumRegImpositivo = "20-12345678-0";
            factura.ClienteString = "ACME SA";

            // BusinessException must be thrown. The next check proves it happens before any
            // AbrirDocumento reaches the log, so no fiscal document is opened.
            Assert.Throws<BusinessException>(() => ImpresionFiscal().PrintFactura(factura, 1, "", null, 7, Impresora2G));
            Assert.DoesNotContain(HasarImpresoraFiscalRG3561.Comandos, c => c.StartsWith("AbrirDocumento"));
        }

        [Fact]
        public void TAPunto_RequestData_reads_a_known_card_and_refuses_an_unknown_one()
        {
            var config = Path.GetTempFileName();
            // The connector reads a file of KEY=VALUE lines, whose path is handed over through the
            // RutaConfiuracion= argument below.
            File.WriteAllLines(config, new[] { "EMPRESA=1", "CAJA=2", "DEPOSITO=3", "DIRECCION_IP=127.0.0.1" });
            // Tarjetas and TarjetaEnLector are static, so they are reset before the reader is
            // built.
            TAPuntoICliente.TAPunto.Tarjetas.Clear();
            TAPuntoICliente.TAPunto.Tarjetas.Add(new TAPuntoICliente.TAPunto.Tarjeta { BandaTarjetaId = 1234, PorcDesc = 15, Titular = "ANA", CI = "11111111" });
            TAPuntoICliente.TAPunto.TarjetaEnLector = null;
            IPropiedadExternaFacturaReader reader = new MileLio.ConectoresExternos.TAPunto("RutaConfiuracion=" + config);

            // With card 1234 in the reader, RequestData returns true. Result.Resultado carries the
            // discount 15 as text, and DatosAdicionales carries the holder under TITULAR.
            TAPuntoICliente.TAPunto.TarjetaEnLector = 1234;
            Assert.True(reader.RequestData());
            Assert.Equal("15", reader.Result.Resultado);
            Assert.Equal("ANA", reader.Result.DatosAdicionales["TITULAR"]);

            // The same reader is reused; a band id absent from Tarjetas makes RequestData return
            // false.
            TAPuntoICliente.TAPunto.TarjetaEnLector = 9999;
            Assert.False(reader.RequestData());
        }
        // A card sale of two units at 100 plus tax, as the branch hands it to the signers.
        private static FacturaSD Venta(decimal tasa, string rut = null)
        {
            // The total is tax included: rate 21 gives 200 * 1.21 = 242, and rate 22 gives 244.
            // TotalImpuestos is the difference, 42 or 44.
            decimal total = 200 * (1 + tasa / 100);
            // With rut null, NumRegImpositivo and ClienteEmpresa stay null, which makes it a
            // consumer sale. The one card payment covers the whole total in 3 installments.
            return new FacturaSD
            {
                ID = 1234, FechaDocumento = new DateTime(2024, 3, 5, 10, 30, 0), TipoDocumentoModo = ModoTipoDocumento.CFE,
                NroRegImpositivoSucursal = "210000000012", EmpresaNombre = "ACME", SucursalNombre = "CENTRO", POSNumero = 3,
                NumRegImpositivo = rut, ClienteEmpresa = rut == null ? null : "CLIENTE SA", ClienteNroDocumento = "",
                MonedaCodigo = "UYU", TotalFinalIVAIncl = total, TotalImpuestos = total - 200,
                Lineas = new List<FacturaSD.FacturaLineaSelectionData> { new FacturaSD.FacturaLineaSelectionData { Cantidad = 2, CodigoSKU = "SKU1", TextoLinea = "CAMISA", PrecioUnitario = 100, Impuesto = tasa, TotalLinea = total } },
                AllMediosPago = new List<FacturaSD.FacturaMedioPagoSelectionData> { new FacturaSD.FacturaMedioPagoSelectionData { TipoMedioPago = TipoMPago.TarjetaCredito, TarjetaNombre = "VISA", CuotasPlan = 3, Monto = total } }
            };
        }

        // A Facturante service on 127.0.0.1 answering one request; what it got goes to recibido (path, Authorization, body).
        private static EFacturaFacturante Facturante(string respuesta, List<string> recibido)
        {
            // Port 0 lets the OS choose a free port. The listener is stopped at once so
            // HttpListener can bind that port number.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
            libre.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            // Only one BeginGetContext is issued, so a second request would get no answer. The
            // reply is UTF-8 with the default status 200.
            http.BeginGetContext(ar =>
            {
                var ctx = http.EndGetContext(ar);
                recibido.Add(ctx.Request.Url.AbsolutePath);
                recibido.Add(ctx.Request.Headers["Authorization"]);
                recibido.Add(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                var b = Encoding.UTF8.GetBytes(respuesta);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }, null);
            // FE_PATH_FIRMADOR carries the listener URL, so the signer posts to this local
            // service. CAEPosID 5 is the pos expected in the request, and CAEAPosID 6 matches the
            // posId of the contingency answer.
            var parametros = new Dictionary<string, object>
            {
                { ParametrosCodes.FE_USUARIO, "u" }, { ParametrosCodes.FE_CONTRASEÑA, "p" }, { ParametrosCodes.FE_PATH_FIRMADOR, url },
                { ParametrosCodes.FE_TIMEOUT_PING, 100 }, { ParametrosCodes.FE_TIMEOUT_FACTURACION, 5000 }, { ParametrosCodes.FE_RECARGO_FACTURA_COMO_ITEM, false }
            };
            // No database here: a port nobody listens on.
            return new EFacturaFacturante(parametros, "Data Source=127.0.0.1,1;Connect Timeout=2", new MileLio.Entities.POS { CAEPosID = 5, CAEAPosID = 6 });
        }

        /// <summary>
        /// A signed answer with one document. CONTINGENCIA sits after the documents array, so a
        /// test can replace it with nothing for plain JSON, or with a contingencyData member.
        /// </summary>
        private const string Firmado = "{\"response\":{\"documents\":[{\"state\":{\"id\":1},\"fiscalData\":{\"fiscalAuthorizationMode\":\"CAE\",\"fullNumber\":\"FA 0005-42\",\"nationalAuthorizationCode\":\"74123456789012\"},\"accessData\":{\"fiscalQrUrl\":\"https://qr/42\"}}]CONTINGENCIA}}";

        [Fact]
        public void Facturante_FirmarFacturaFacturante_posts_the_invoice_and_reads_the_signed_answer()
        {
            var recibido = new List<string>();
            // Token TK and a 21 percent sale with a RUT; the listener callback fills recibido
            // before the answer is read back.
            var respuesta = Facturante(Firmado.Replace("CONTINGENCIA", ""), recibido).FirmarFacturaFacturante("TK", Venta(21, "30-71234567-1"));

            Assert.Equal("/ElectronicDocument/", recibido[0]);
            Assert.Equal("Bearer TK", recibido[1]);
            // The body is a JSON array whose first element is the invoice.
            var pedido = JArray.Parse(recibido[2])[0];
            Assert.Equal(1, (int)pedido["header"]["documentType"]);
            Assert.Equal(1, (int)pedido["header"]["documentGeneralType"]);
            Assert.Equal(5, (int)pedido["header"]["detail"]["pos"]);
            // 242.00 is Venta(21)'s total, followed by the card name and the 3 installments.
            Assert.Contains("Pago Tarjeta: $242.00 VISA 3 Cuota/s", (string)pedido["header"]["detail"]["comments"]);
            // The dashes of 30-71234567-1 are dropped in the receiver number.
            Assert.Equal("30712345671", (string)pedido["header"]["receiver"]["documentNumber"]);
            Assert.Equal("CLIENTE SA", (string)pedido["header"]["receiver"]["businessName"]);
            var item = pedido["items"][0];
            Assert.Equal(2, (int)item["quantity"]);
            Assert.Equal(100, (double)item["price"]["unitprice"]);
            Assert.Equal(7, (int)item["vat"]);
            Assert.Equal("SKU1", (string)item["code"]["code"]);
            var documento = respuesta.documents.Single();
            // fullNumber FA 0005-42 is expected to split into serie 0005 and number 42.
            Assert.Equal("0005", documento.fiscalData.Serie);
            Assert.Equal("42", documento.fiscalData.Numero);
            Assert.Equal("https://qr/42", documento.accessData.fiscalQrUrl);
        }

        [Fact]
        public void Facturante_answer_with_contingency_numbers_is_not_taken_until_they_are_stored()
        {
            // Contingency block for posId 6, the CAEAPosID given to the signer, with last number
            // 41.
            var contingencia = ",\"contingencyData\":{\"contingencyDetail\":[{\"posId\":6,\"contingencyPos\":{\"prefix\":\"0006\",\"currentPeriod\":{\"authorizationCode\":\"1\",\"validFrom\":\"2024-03-01\",\"validThru\":\"2024-03-15\"},\"lastNumbers\":[{\"generalType\":1,\"documentType\":3,\"lastNumber\":41}]}}]}";
            var firmador = Facturante(Firmado.Replace("CONTINGENCIA", contingencia), new List<string>());

            // The connection string points at a port with no listener, so any database access
            // raises a DbException. The test takes that exception as the sign that contingency
            // numbers are written before the call can return.
            Assert.ThrowsAny<System.Data.Common.DbException>(() => firmador.FirmarFacturaFacturante("TK", Venta(21)));
        }

        /// <summary>
        /// Runs once, before the first test uses the class, because xUnit creates a new instance
        /// for each test.
        /// </summary>
        static SignersPrinterReadersTests()
        {
            WpfInMemory.Hook();
        }

        // EfacturaDataSetGenerator is internal to the signer; IxdeNix.FirmarFactura calls it before writing to the eFactura database.
        private static IxdeNix_DataSet DataSetEFactura(IDocumentoSelectionData documento)
        {
            // Reaches the internal generator by its full name in the signer's assembly; GetType
            // returns null if the name isn't found.
            var generador = typeof(IxdeNix).Assembly.GetType("ZaltaRio.EfacturaDataSetGenerator");
            // CreateDataSet is static, hence the null target. The argument array must match its
            // parameter types exactly, including the short 2. Exceptions thrown inside arrive
            // wrapped in TargetInvocationException.
            return (IxdeNix_DataSet)generador.GetMethod("CreateDataSet").Invoke(null, new object[] { 7, "fe@acme.uy", (short)2, "", "", "", "210000000012", false, false, true, documento });
        }

        [Fact]
        public void IxdeNix_fills_the_eFactura_rows_of_an_invoice()
        {
            // Venta(22) with no RUT: total 244, tax 44.
            var ds = DataSetEFactura(Venta(22));

            var cabezal = ((IxdeNix_DataSet.FEFacturaRow)Assert.Single(ds.FEFactura.Rows));
            Assert.Equal("R2B#1234", cabezal.FEFacturaIdUnico);
            // With no receiver tax number, the expected CFE type is 101.
            Assert.Equal(101, cabezal.FEIDDocTipoCFE);
            // The branch number string 210000000012 becomes the decimal emitter RUC.
            Assert.Equal(210000000012m, cabezal.FEEMIRUCEmisor);
            Assert.Equal(44m, cabezal.FETOTMntIVATasaBasica);
            Assert.Equal(244m, cabezal.FETOTMntPagar);
            Assert.Equal(1, cabezal.FETOTCantLinDet);
            // The addenda carries the card name with its installments and POS number 3.
            Assert.Contains("<FormaPago>VISA 3</FormaPago>", cabezal.FEAdenda);
            Assert.Contains("<POS>3</POS>", cabezal.FEAdenda);
            var linea = ((IxdeNix_DataSet.FEDetalleRow)Assert.Single(ds.FEDetalle.Rows));
            Assert.Equal(3, linea.DETIndFact);
            Assert.Equal("CAMISA", linea.DETNomItem);
            Assert.Equal(2m, linea.DETCantidad);
            // 122 is the line total 244 divided by quantity 2, so the detail is priced tax
            // included.
            Assert.Equal(122m, linea.DETPrecioUnitario);
            Assert.Equal(244m, linea.DETMontoItem);
            Assert.Equal("SKU1", ((IxdeNix_DataSet.FEDetalleDETCodItemsRow)Assert.Single(ds.FEDetalleDETCodItems.Rows)).DETCod);
            // A sale that is not a return gets no reference rows.
            Assert.Empty(ds.FEReferencia.Rows);
        }

        [Fact]
        public void IxdeNix_receipt_in_dollars_takes_the_rate_of_its_payment_in_dollars()
        {
            var recibo = new MileLio.Entities.ReciboSelectionData
            {
                ID = 99, FechaDocumento = new DateTime(2024, 3, 5), TipoDocumentoModo = ModoTipoDocumento.CFE, NroRegImpositivoSucursal = "210000000012",
                EmpresaNombre = "ACME", SucursalNombre = "CENTRO", ClienteNombre = "CLIENTE", MonedaCodigo = "USD", MontoTotal = 100,
            };
            // Both the receipt and its payment are in USD, and the payment's 39.5 rate is what the
            // header row must carry.
            recibo.MediosPago.Add(new MileLio.Entities.ReciboMedioPagoSelectionData { TipoMedioPago = TipoMPago.Efectivo, MonedaCodigo = "USD", Monto = 100, ValorCotizacion = 39.5m });

            Assert.Equal(39.5m, ((IxdeNix_DataSet.FEFacturaRow)Assert.Single(DataSetEFactura(recibo).FEFactura.Rows)).FETOTTpoCambio);
        }

        [Fact]
        public void IxdeNix_credit_note_references_the_voided_invoice()
        {
            var nota = Venta(22);
            // Makes the sale a return and attaches the voided invoice: serie A, number 77, CFE
            // type 101.
            nota.TipoDocumentoEsDevolucion = true;
            nota.FacturaAnulacion = new FacturaSD { SerieInterna = "A", NumeroInterno = 77, FechaDocumento = new DateTime(2024, 3, 1), CFEData = new MileLio.Entities.CFEDataSelectionData { TipoCFE = 101 } };

            var ds = DataSetEFactura(nota);

            // The credit note is expected as type 102, and its single reference row points back to
            // type 101, serie A, number 77.
            Assert.Equal(102, ((IxdeNix_DataSet.FEFacturaRow)Assert.Single(ds.FEFactura.Rows)).FEIDDocTipoCFE);
            var referencia = ((IxdeNix_DataSet.FEReferenciaRow)Assert.Single(ds.FEReferencia.Rows));
            Assert.Equal(101, referencia.REFTpoDocRef);
            Assert.Equal("A", referencia.REFSerie);
            Assert.Equal(77, referencia.REFNroCFERef);
        }
    }
}
