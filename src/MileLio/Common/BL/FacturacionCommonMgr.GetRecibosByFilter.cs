/*
 * Returns a list of ReciboSelectionData summaries for sale or purchase receipts that match the
 * given filters. An Entity Framework query over Recibo is narrowed by document type and then by
 * exactly one filter group: receipt IDs, cash count opening, paid invoice, or a combination of
 * date, client, supplier, currency, branch and number. Before and after the query runs, related
 * sets are loaded into the same Context so the receipts' navigation properties can be read during
 * mapping. Supplier names, client addresses and closing cash counts are read from dictionaries
 * built in batch. Each receipt is then copied into a DTO holding its paid documents, paid
 * installments and payment methods.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr: BLManager
    {
        /// <summary>
        /// Filter groups are exclusive: a non-empty recibosID wins, then idArqueo, then
        /// facturaPagaID, and only when none is given do the date, client, supplier, currency,
        /// pending, branch and number filters apply. For example, passing recibosID together with
        /// idCliente ignores the client. esInstalacionMultiEmpresa is also only honored in that
        /// last group.
        /// </summary>
        public List<ReciboSelectionData> GetRecibosByFilter(List<long> recibosID, bool esInstalacionMultiEmpresa, EntityID<Cliente> idCliente = null, 
            EntityID<Proveedor> idProveedor = null, DateTime? desde = null, DateTime? hasta = null, EntityID<Moneda> idMoneda = null,
            EntityID<ArqueoCaja> idArqueo = null, 
            bool soloConImportesPendientes = false,
            EntityID<Sucursal> idSucursal = null,
            string serieInterno = null, int? nroInterno = null, bool recibosDeCompra = false, EntityID<Factura> facturaPagaID = null)
        {
            // Both bounds are normalized here but are read only by the date filter in the final
            // else branch, so ID, cash count and paid-invoice lookups ignore them.
            desde = DateTimeUtil.GetDateFloorOrMinDate(desde);
            hasta = DateTimeUtil.GetDateCeilingOrMaxDate(hasta);

           // Starts from receipts filtered by FilterEmpresaAndBorrados for the current Empresa. It
           // eagerly loads paid documents, installment payments with their sale or purchase
           // installment, and payment methods, all of which the mapping loop reads.
           IQueryable<Recibo> q = Context.EmptyReciboSet.FilterEmpresaAndBorrados(Empresa)
               .Include(x => x.DocumentosPagos)
               .Include(x => x.VencimientosPagos[0].Vencimiento)
               .Include(x => x.VencimientosPagos[0].VencimientoCompra)
               .Include(x => x.MediosPago)
               .Select(x => x);
            // The flag splits on document type: true keeps only RECIBO_COMPRA, and false keeps
            // every other receipt type rather than one specific sale type.
            if (recibosDeCompra)
            {
                q = q.Where(x => x.TipoDocumento.tTipo == (int)TipoDoc.RECIBO_COMPRA);
            }
            else
            {
                q = q.Where(x => x.TipoDocumento.tTipo != (int)TipoDoc.RECIBO_COMPRA);
            }

           

            // This validation runs before the query executes, since the query is only built lazily
            // up to this point. An EntityID with ID 0 is rejected, while a null idArqueo simply
            // means no cash count filter.
            if (idArqueo != null && idArqueo.ID == 0)
            {
                throw new ArgumentNullException("idArqueo");
            }

            // A null list means no ID filter. A non-null list that StringUtils.IsEmpty reports as
            // empty is rejected, so it can never silently fall through to the broader filters.
            if(recibosID != null && StringUtils.IsEmpty(recibosID))
            {
                throw new ErrorDeProgramacionException("Se pasó una lista vacia de recibosID, para no filtrar por ID debe pasar NULL.");
            }

            if(recibosID != null && recibosID.Any())
            {
                q = q.Where(x => recibosID.Contains(x.IDDocumento));
            }
            else if (idArqueo != null)
            {
                q = q.Where(x => x.IDArqueoApertura == idArqueo.ID);
            }
            else if (facturaPagaID != null)
            {
                // Matches receipts that pay the invoice either directly through DocumentosPagos or
                // through one of its installments in VencimientosPagos.
                q = q.Where(x => x.DocumentosPagos.Any(y => y.IDDocumentoPago == facturaPagaID.ID) || 
                    x.VencimientosPagos.Any(y => y.Vencimiento.IDFactura == facturaPagaID.ID));
            }
            else
            {
                // Receipts whose FechaDocumento is null pass both bounds, so undated receipts are
                // always included by this branch.
                q = q.Where(x =>
                    (x.FechaDocumento == null || x.FechaDocumento >= desde) && (x.FechaDocumento == null || x.FechaDocumento <= hasta));

                // Adds an explicit company ID match on top of the FilterEmpresaAndBorrados call
                // made when the query was built.
                if (esInstalacionMultiEmpresa)
                {
                    q = q.Where(x => x.IDEmpresa == Empresa.ID);
                }

                if (idCliente != null)
                {
                    q = q.Where(x => x.IDCliente == idCliente.ID);
                }

                if (idProveedor != null)
                {
                    q = q.Where(x => x.IDProveedor == idProveedor.ID);
                }

                if (idMoneda != null)
                {
                    q = q.Where(x => x.IDMoneda == idMoneda.ID);
                }

                if (soloConImportesPendientes)
                {
                    // Uses "not zero" rather than "greater than zero", so receipts with a negative
                    // pending amount are also kept.
                    q = q.Where(x => x.MontoPendienteAsignar != 0);
                }

                if (idSucursal != null)
                {
                    q = q.Where(x => x.IDSucursalRecibo == idSucursal.ID);
                }

                if (serieInterno != null)
                {
                    q = q.Where(x => x.SerieInterna == serieInterno);
                }

                if (nroInterno != null)
                {
                    // nroInterno is nullable, so the comparison is a nullable equality; the filter
                    // is skipped entirely when it is null.
                    q = q.Where(x => x.NumeroInterno == nroInterno);
                }
            }

            // These full reference sets are materialized into the Context before the receipts are
            // loaded. The tracked entities can then fill Moneda, TipoDocumento, Sucursal, payment
            // method type and bank navigation properties that the mapping reads.
            Context.EmptyMonedaSet.ToList();
            Context.EmptyEmpresaSet.ToList();
            Context.EmptyTipoDocumentoSet.ToList();
           
            Context.EmptySucursalSet.ToList();
            Context.EmptyTipoMedioPagoSet.ToList();
            Context.EmptyBancoSet.ToList();
            
            // The query executes here. Everything after this point works on the materialized list
            // res plus further batch loads.
            List<Recibo> res = q.ToList();
            // Collects the IDs of documents paid directly by the receipts. Duplicates are kept,
            // which only repeats values inside the later Contains lists.
            List<long> idsDocumentos = res.SelectMany(r => r.DocumentosPagos).Select(dp => dp.IDDocumentoPago).ToList(); ;

            //Se agregan los documentos pagos de vencimientos

            List<long> vencimientosPagados = new List<long>();

            // Adds the invoice IDs reached through paid installments. Purchase receipts use
            // VencimientoCompra.IDFacturaCompra and sale receipts use Vencimiento.IDFactura, and
            // installments whose own link is null are skipped.
            if(recibosDeCompra)
            {
                vencimientosPagados = res.SelectMany(r => r.VencimientosPagos, (r, vp) => new { r, vp }).Where(a => a.vp.VencimientoCompra != null).Select(a => (a.vp.VencimientoCompra.IDFacturaCompra)).ToList();
            }
            else
            {
                vencimientosPagados = res.SelectMany(r => r.VencimientosPagos, (r, vp) => new { r, vp }).Where(a => a.vp.Vencimiento != null).Select(a => (a.vp.Vencimiento.IDFactura)).ToList();
            }
           
            idsDocumentos.AddRange(vencimientosPagados);
            
            // The result of ToList is discarded. The call only loads the paid invoices into the
            // Context so that DocumentoPago and the installment's invoice resolve during mapping.
            if(recibosDeCompra)
            {
                Context._EmptyFacturaCompra.Where(x => idsDocumentos.Contains(x.IDDocumento)).ToList();
            }
            else
            {
                Context._EmptyFactura.Where(x => idsDocumentos.Contains(x.IDDocumento)).ToList();
            }
            
            // A receipt can pay another receipt, as the later "is Recibo" check shows, so the same
            // ID list is also used to load receipts.
            Context._EmptyRecibo.Where(x => idsDocumentos.Contains(x.IDDocumento)).ToList();

            // Client IDs are taken as distinct values. The clients are loaded only when there is
            // at least one, so that x.Cliente is available for names, document and tax number.
            List<long> idsClientes = res.Where(x => x.IDCliente != null)
                .Select(x => x.IDCliente.Value).Distinct().ToList();

            if (idsClientes.Any())
            {
                Context._EmptyClienteSet.Where(x => idsClientes.Contains(x.IDCliente)).ToList();
            }


            List<long> idsProveedores = res.Where(x => x.IDProveedor != null)
               .Select(x => x.IDProveedor.Value).Distinct().ToList();

            // Suppliers are projected into a dictionary keyed by ID instead of being tracked, so
            // ProveedorNombre comes from here and not from a navigation property. The dictionary
            // stays empty when no receipt has a supplier.
            Dictionary<long, ProveedorSelectionData> prove = new Dictionary<long, ProveedorSelectionData>();

            if (idsProveedores.Any())
            {
                prove = Context._EmptyProveedorSet.Where(x => idsProveedores.Contains(x.IDProveedor))
                    .Select(x => new ProveedorSelectionData()
                    { ID = x.IDProveedor, Nombre = x.Nombre, Codigo = x.Codigo }).ToDictionary(x => x.ID);
            }

            // se saca la dirección
            Dictionary<long, Direccion> dirCli = Context.EmptyClienteMayoristaSet
                .Include(x => x.DatosEmpresa)
                .Include(x => x.DatosEmpresa.Direcciones)
                .Include(x => x.DatosEmpresa.Direcciones[0].Direccion)
                .Where(x => idsClientes.Contains(x.IDCliente))
                .ToDictionary(x => x.IDCliente,
                x => x.DatosEmpresa.Direcciones.Any() ? x.DatosEmpresa.Direcciones.First().Direccion : null);


            // Distinct opening cash count IDs of the result. They drive the lookup that fills
            // IDArqueoCierre for each receipt.
            List<long> idsAperturas = res.Select(x => x.IDArqueoApertura).Distinct().ToList();

            // This maps each opening session ID to the ID of its closing count, which becomes
            // IDArqueoCierre. ToDictionary throws if two closings share an opening ID.
            var asss = Context.EmptyArqueoCajaSet.Where(x => x.tTipoArqueo == (int)TipoArqueo.CIERRE_CAJA && idsAperturas.Contains(x.IDAperturaCaja.Value))
                .Select(x => new { IDApertura = x.IDAperturaCaja, IDCierre = x.IDArqueoCaja })
                .ToDictionary(x => x.IDApertura);


            // Distinct card payment plan IDs across all payment methods of all receipts. The
            // matching plans and their TarjetaCredito are then loaded into the Context.
            List<long?> idsPlanesPago = res.SelectMany(r => r.MediosPago, (r, p) => new { r, p })
                .Where(a => a.p.TarjetaCreditoIDPlanPagos != null)
                .Select(a => a.p.TarjetaCreditoIDPlanPagos).Distinct().ToList();

            Context.EmptyPlanPagosSet.Include(x => x.TarjetaCredito)
                .Where(x => idsPlanesPago.Contains(x.IDPlanPagos)).ToList();

            // One output item is added per receipt, in the order the query returned them.
            List<ReciboSelectionData> resDevolver = new List<ReciboSelectionData>();

            foreach (var x in res)
            {
                // dirCli holds the first address of each matching ClienteMayorista. Receipts whose
                // client is not in it, including those with no client, keep every address field
                // null.
                Direccion dirCliente = null;

                if(dirCli != null)
                {
                    // A receipt with no client looks up the key -1, which ordinary client IDs do
                    // not match, so no lookup throws.
                    if(dirCli.ContainsKey(x.Cliente?.IDCliente ?? -1))
                    {
                        dirCliente = dirCli[x.Cliente.IDCliente];
                    }
                }

                var item = new ReciboSelectionData();
                item.ID = x.ID;
                item.VersionApp = x.VersionApp;
                item.FechaDocumento = x.FechaDocumento;
                item.FechaImpresion = x.FechaImpresion;
                // A missing currency becomes ID 0, while the currency name, code and symbol stay
                // null.
                item.IDMoneda = x.IDMoneda.GetValueOrDefault();
                item.IDTipoDocumento = x.IDTipoDocumento;
                item.Moneda = x.Moneda != null ? x.Moneda.Nombre : null;
                item.MonedaCodigo = x.Moneda != null ? x.Moneda.Codigo : null;
                item.MonedaSimbolo = x.Moneda != null ? x.Moneda.Simbolo : null;
                // Both values come from the first form, if any. The number is null and the series
                // is null when the receipt has no forms.
                item.NumeroPreImpresoFormVia1 = x.Formularios.FirstOrDefault() == null ? (long?)null : x.Formularios.FirstOrDefault().NumeroPreImp;
                item.SeriePreImpresaFormVia1 = x.Formularios.FirstOrDefault() != null ? x.Formularios.FirstOrDefault().SeriePreImp : null;
                item.tTipoDocumentoTipoDoc = x.TipoDocumento.tTipo;
                item.TipoDocumentoEsDevolucion = x.TipoDocumento.EsDevolucion;
                item.TipoDocumentoEsManual = x.TipoDocumento.Manual;
                item.TipoDocumentoNombre = x.TipoDocumento != null ? x.TipoDocumento.Nombre : null;
                item.TipoDocumentoModo = x.TipoDocumento != null ? x.TipoDocumento.Modo : ModoTipoDocumento.Normal;
                item.SerieInterna = x.SerieInterna;
                item.NumeroInterno = x.NumeroInterno;
                item.MontoTotal = x.MontoTotal;
                item.MontoPendienteAsignar = x.MontoPendienteAsignar;
                item.ImporteDescuentoTotal = x.ImporteDescuentoTotal;
                item.Observaciones = x.Observaciones;
                item.IDUsuarioCobrador = x.IDUsuarioCobrador.GetValueOrDefault();
                // A missing collecting user gives an empty string here, unlike the currency
                // fields, which give null.
                item.NombreUsuarioCobrador = x.UsuarioCobrador != null ? x.UsuarioCobrador.NombreUsuario : string.Empty;
                item.IDArqueoApertura = x.IDArqueoApertura;
                // Null when no closing cash count references this receipt's opening, for example
                // when that cash session has not been closed.
                item.IDArqueoCierre = !asss.ContainsKey(x.IDArqueoApertura) ? (long?)null : asss[x.IDArqueoApertura].IDCierre;
                item.IDSucursal = x.IDSucursal;
                item.SucursalNombre = x.Sucursal != null ? x.Sucursal.Nombre : string.Empty;
                item.IDPos = x.IDPOS;
                item.ClienteID = x.IDCliente;
                item.ProveedorID = x.IDProveedor;
                // GetValue returns null for a supplier ID missing from the dictionary, which is
                // turned into an empty name, as is a receipt with no supplier.
                item.ProveedorNombre = !x.IDProveedor.HasValue ? string.Empty : (prove.GetValue(x.IDProveedor.Value, null) == null? string.Empty: prove.GetValue(x.IDProveedor.Value,null).Nombre);
                // Retail clients show FullNombre and their identity document. Other clients show
                // Nombre and an empty document string.
                item.ClienteNombre = x.Cliente != null ? (x.Cliente is ClienteRetail ? ((ClienteRetail)x.Cliente).FullNombre : x.Cliente.Nombre) : string.Empty;
                item.ClienteDocumentoIdentidad = x.Cliente != null && x.Cliente is ClienteRetail ? ((ClienteRetail)x.Cliente).DocumentoIdentidad : string.Empty;
                item.ClienteEmpresa = x.Cliente != null ? x.Cliente.EmpresaCliente : null;
                
                item.ClienteRUT = x.Cliente != null ? x.Cliente.NumeroRegistroImpositivo : null;

                // Dirección
                item.DireccionCiudad = dirCliente?.Ciudad;
                item.DireccionCalle = dirCliente?.Calle;
                item.DireccionApto = dirCliente?.Apartamento;
                item.DireccionCP = dirCliente?.CodigoPostal;
                item.DireccionPais = dirCliente?.Pais;
                item.DireccionNumero = dirCliente?.Numero;
                item.DireccionEstado = dirCliente?.Estado;
                item.DireccionLocalidad = dirCliente?.Localidad;

                // Documentos que cancela
                item.DocumentosPagos = x.DocumentosPagos.Select(y =>new ReciboSelectionData.ReciboDocumentoPagoSelectionData()
                {
                    FechaDocumento = y.DocumentoPago?.FechaDocumento,
                    EsVencimiento = false,
                    IDReciboDocumentoPago = y.IDReciboDocumentoPago,
                    IDRecibo = y.IDRecibo,
                    DocuemntoPagoID = y.IDDocumentoPago,
                    SerieInterna = y.DocumentoPago?.SerieInterna,
                    NumeroInterno = y.DocumentoPago != null ? y.DocumentoPago.NumeroInterno : long.MinValue,
                    MontoPago = y.MontoPago,
                    ImporteDescuento = y.ImporteDescuento,
                    ValorCotizacion = y.ValorCotizacion,
                    TipoDocumentoNombre = y.DocumentoPago?.TipoDocumento?.Nombre,
                    MontoTotal = y.DocumentoPago is Recibo ? ((Recibo)y.DocumentoPago).MontoPendienteAsignar : y.DocumentoPago is Factura ? ((Factura)y.DocumentoPago).TotalFinalIVAIncConSigno : decimal.Zero,
                    MonedaSimbolo = y.DocumentoPago != null && y.DocumentoPago.Moneda != null? y.DocumentoPago.Moneda.Simbolo: x.Moneda?.Nombre,
                    Cuota = 1,
                    TotalCuotas = 1
                }).ToList();

                // Medios de pago

                item.MediosPago = x.MediosPago.Select(y => { 
                    // Each payment method becomes one DTO linked to the receipt by its
                    // IDDocumento.
                    var mp = new ReciboMedioPagoSelectionData();
                    mp.ID = y.IDReciboMedioPago;
                    mp.IDRecibo = x.IDDocumento;
                    mp.TipoMedioPago = (TipoMPago)y.TipoMedioPago.tMedioPago; // Este es el tipo de medio de pago, no el tipo en el documento
                    mp.TipoMedioPagoDesc = y.TipoMedioPago.Nombre;
                    mp.Moneda = y.Moneda.Nombre;
                    mp.MonedaSimbolo = y.Moneda.Simbolo;
                    mp.MonedaCodigo = y.Moneda.Codigo;
                    mp.Monto = y.Monto;
                    mp.Detalle = y.Descripcion;
                    // ValeID is 0 when the payment has no voucher.
                    mp.ValeID = y.Vale != null ? y.Vale.ID : 0;
                    mp.TarjetaCreditoAutorizacionExterna = y.TarjetaCreditoAutorizacionExterna;
                    mp.TarjetaCreditoAutorizacionManual = y.TarjetaCreditoAutorizacionManual;
                    // Concatenating with an empty string turns a null batch value into an empty
                    // string. The same applies to the card number below.
                    mp.Lote = y.TarjetaCreditoLote + "" ?? "";
                    mp.NroAutorizacion = y.TarjetaCreditoAutorizacion;
                    mp.NroDocumentoIdentidadCliente = y.TarjetaCreditoDocIdentidad;
                    mp.NroTarjetaCredito = y.TarjetaCreditoNumero + "" ?? "";
                    mp.NumeroTicket = y.TarjetaCreditoNroTicket;
                    mp.TitularTarjeta = y.TarjetaCreditoTitular;
                    mp.CuotasPlan = y.TarjetaCreditoCuotas;
                    mp.TarjetaCreditoCodigo = y.TarjetaCreditoCodigo;
                    mp.TarjetaCreditoEsDebito = y.TarjetaCreditoEsDebito;
                    mp.TarjetaNombre = y.TarjetaCreditoNombre;
                    mp.ValorCotizacion = y.ValorCotizacion;
                    mp.TarjetaCreditoCodComercio = y.TarjetaCreditoCodComercio;
                    mp.FechaCreacion = y.FechaCreacion;
                    // The cheque bank is reported by name, or null when none is linked.
                    mp.ChequeBanco = y.ChequeBanco != null ? y.ChequeBanco.Nombre : null;
                    mp.ChequeSerie = y.ChequeSerie;
                    mp.ChequeNumero = y.ChequeNumero;
                    mp.ChequeFecha = y.ChequeFecha;
                    mp.ChequeTitular = y.ChequeTitular;
                    return mp;
                }).ToList();

               
                

                // Paid installments are appended after the directly paid documents and marked
                // EsVencimiento true. For example, a receipt that pays invoice 10 directly and
                // installment 2 of 3 of invoice 11 gets two entries: the first with Cuota 1 of 1,
                // the second with Cuota 2 of 3. A purchase installment without its link gets
                // DocuemntoPagoID -1, NumeroInterno long.MinValue and Cuota 0.
                if (recibosDeCompra)
                {
                    item.DocumentosPagos.AddRange(x.VencimientosPagos.Select(y => new ReciboSelectionData.ReciboDocumentoPagoSelectionData()
                        {
                            EsVencimiento = true,
                            FechaDocumento = y.VencimientoCompra?.FacturaCompra?.FechaDocumento,
                            IDReciboDocumentoPago = y.IDReciboVencimientoPago,
                            IDRecibo = y.IDRecibo,
                            DocuemntoPagoID = y.VencimientoCompra != null ? y.VencimientoCompra.IDFacturaCompra : -1,
                            SerieInterna = y.VencimientoCompra?.FacturaCompra != null ? y.VencimientoCompra.FacturaCompra.SerieInterna : string.Empty,
                            NumeroInterno = y.VencimientoCompra?.FacturaCompra != null ? y.VencimientoCompra.FacturaCompra.NumeroInterno : long.MinValue,
                            MontoPago = y.MontoPago,
                            ImporteDescuento = y.ImporteDescuento,
                            ValorCotizacion = y.ValorCotizacion,
                            TipoDocumentoNombre = y.VencimientoCompra?.FacturaCompra != null && y.VencimientoCompra.FacturaCompra.TipoDocumento != null ? y.VencimientoCompra.FacturaCompra.TipoDocumento.Nombre : string.Empty,
                            MontoTotal = y.VencimientoCompra != null ? y.VencimientoCompra.Monto : decimal.Zero,
                            MonedaSimbolo = y.VencimientoCompra?.FacturaCompra!=null && y.VencimientoCompra.FacturaCompra.Moneda != null? y.VencimientoCompra.FacturaCompra.Moneda.Simbolo: null,
                            Cuota = y.VencimientoCompra != null ? y.VencimientoCompra.Cuota : 0,
                            TotalCuotas = y.VencimientoCompra != null ? y.VencimientoCompra.TotalCuotas : 0,
                        }).ToList());

                    // The purchase branch adds the item only after its installments are appended,
                    // so the DTO is complete when added.
                    resDevolver.Add(item);
                }
                else
                {
                    // On the sale side, MontoTotal uses the installment's MontoConSigno. An
                    // installment whose invoice is not loaded keeps NumeroInterno 0 and gets the
                    // placeholder type name "Documento de otra Sucural" instead of an empty
                    // string.
                    item.DocumentosPagos.AddRange(x.VencimientosPagos.Select(y => new ReciboSelectionData.ReciboDocumentoPagoSelectionData()
                    {
                        EsVencimiento = true,
                        FechaDocumento = y.Vencimiento?.Factura?.FechaDocumento,
                        IDReciboDocumentoPago = y.IDReciboVencimientoPago,
                        IDRecibo = y.IDRecibo,
                        DocuemntoPagoID = y.Vencimiento != null? y.Vencimiento.IDFactura: -1,
                        SerieInterna = y.Vencimiento != null && y.Vencimiento.Factura != null ? y.Vencimiento.Factura.SerieInterna : string.Empty,
                        NumeroInterno = y.Vencimiento != null && y.Vencimiento.Factura != null ? y.Vencimiento.Factura.NumeroInterno : 0,
                        MontoPago = y.MontoPago,
                        ImporteDescuento = y.ImporteDescuento,
                        ValorCotizacion = y.ValorCotizacion,
                        TipoDocumentoNombre = y.Vencimiento != null && y.Vencimiento.Factura != null && y.Vencimiento.Factura.TipoDocumento != null ? y.Vencimiento.Factura.TipoDocumento.Nombre : "Documento de otra Sucural",
                        MontoTotal = y.Vencimiento != null ? y.Vencimiento.MontoConSigno : decimal.Zero,
                        MonedaSimbolo = y.Vencimiento!=null && y.Vencimiento.Factura != null && y.Vencimiento.Factura.Moneda != null? y.Vencimiento.Factura.Moneda.Simbolo: null,
                        Cuota = y.Vencimiento != null ? y.Vencimiento.Cuota: 0,
                        TotalCuotas = y.Vencimiento != null ? y.Vencimiento.TotalCuotas: 0
                    }).ToList());

                    resDevolver.Add(item);
                }
            }
            // The list is empty, not null, when no receipt matches.
            return resDevolver;
        }
    }
}
