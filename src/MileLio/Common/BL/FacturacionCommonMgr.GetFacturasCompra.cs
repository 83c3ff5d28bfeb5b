/*
 * Reads purchase invoices from the VWFacturasCompra view, in which the header columns repeat on
 * every row that also carries line, payment method and payment term columns, and rebuilds them as
 * FacturaCompraSelectionData objects. GetFacturasCompra first composes a filtered query and
 * projects it. It runs the query once and groups the rows in memory by the header columns, so each
 * group becomes one invoice. The projected query is still unexecuted at that point, so it is
 * reused as a subquery for two more round trips that load due dates and supplier tax numbers.
 * Finally each invoice gets its currency code, lines and payments linked back to it, and the VAT
 * tax of the current Empresa.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using System.Data;
using System.Drawing.Imaging;
using System.Web.UI;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        #region PurchaseDetails

        /// <summary>
        /// A non-null facturasID overrides every other filter. Otherwise each null, blank or false
        /// argument just leaves its filter out, so passing nothing selective returns every purchase
        /// invoice the view holds. The result is an empty list when no row matches, and a
        /// BusinessException is thrown when rows match but Empresa is null.
        /// </summary>
        internal List<FacturaCompraSelectionData> GetFacturasCompra(List<long> facturasID, EntityID<ArqueoCaja> aperturaID,
            TipoDocumento tipoDoc, Moneda moneda, DateTime? fechaDesde, DateTime? fechaHasta, string serie,
            long? numero, EntityID<Sucursal> sucursalRecepcion, EntityID<Proveedor> proveedor, bool soloPendendientesDePago,
            string numeroSerie_Lote, TipoIncluirImagen incluirImagenProductos = TipoIncluirImagen.No)
        {

            // Select(d => d) only yields an IQueryable so the Where calls below can be chained; no
            // SQL runs until the ToList after the projection.
            var qQuery = Context.VWFacturasCompra.Select(d => d);
            if (facturasID != null)
            {
                // Contains is translated to an IN list, so an empty list matches no rows and ends
                // in the early empty return further down.
                qQuery = qQuery.Where(x => facturasID.Contains(x.IDDocumento));
            }
            else
            {
                if (aperturaID != null)
                {
                    // Only invoices tied to that cash session's opening are kept; this filter also
                    // switches off the date range filters below.
                    qQuery = qQuery.Where(x => x.IDArqueoApertura == aperturaID.ID);
                }
                if (sucursalRecepcion != null)
                {
                    qQuery = qQuery.Where(x => x.IDSucursal == sucursalRecepcion.ID);
                }
                if (tipoDoc != null)
                {
                    qQuery = qQuery.Where(x => x.IDTipoDocumento == tipoDoc.ID);
                }
                if (moneda != null)
                {
                    qQuery = qQuery.Where(x => x.IDMoneda == moneda.ID);
                }
                if (proveedor != null)
                {
                    qQuery = qQuery.Where(x => x.IDProveedor == proveedor.ID);
                }
                // The dates apply only when aperturaID is null, so a session filter wins over a
                // date range; both bounds are inclusive.
                if (aperturaID == null && fechaDesde != null)
                {
                    qQuery = qQuery.Where(x => x.FechaDocumento >= fechaDesde.Value);
                }
                if (aperturaID == null && fechaHasta != null)
                {
                    qQuery = qQuery.Where(x => x.FechaDocumento <= fechaHasta.Value);
                }
                // Series and number are exact matches; a null, empty or whitespace serie means no
                // series filter.
                if (StringUtils.IsNullOrWhiteSpace(serie) == false)
                {
                    qQuery = qQuery.Where(x => x.SerieInterna == serie);
                }
                if (numero.HasValue == true)
                {
                    qQuery = qQuery.Where(x => x.NumeroInterno == numero.Value);
                }
                // Keeps any document whose pending amount differs from zero, so a pending amount
                // of -50 is kept as well as one of 50.
                if (soloPendendientesDePago == true)
                {
                    qQuery = qQuery.Where(x => x.ImportePendiente != 0);
                }
                // This is a substring match on the line lot text and it filters individual view
                // rows, so only rows whose lot text contains the value reach the grouping step.
                if (StringUtils.IsNullOrWhiteSpace(numeroSerie_Lote) == false)
                {
                    qQuery = qQuery.Where(x => x.LineaTextoLote.Contains(numeroSerie_Lote));
                }
            }
            // Projects header, line, payment method and payment term columns into one flat row.
            // Null currency and number become 0. TotalNetoSinIVA is derived: a total of 122 with
            // 22 of tax gives 100. LineaTalle joins three size values with dashes, so 38, A and B
            // give "38-A-B". TerminoPagoIDMoneda reuses the document currency.
            var qQuery2 = qQuery.
                                Select(d => new
                                {
                                    IDDocumento = d.IDDocumento,
                                    IDArqueoApertura = d.IDArqueoApertura,
                                    VersionApp = d.VersionApp,
                                    /*DATOS EMPRESA*/
                                    EmisorEmpresa = d.EmisorEmpresa,
                                    EmisorNumRegImpositivo = d.EmisorNumRegImpositivo,
                                    Direccion = d.EmisorDireccion,
                                    /*DATOS PROVEEDOR*/
                                    IDProveedor = d.IDProveedor,
                                    ProveeorNombre = d.ProveedorNombre,
                                    ProveedorCodigo = d.ProveedorCodigo,
                                    /*DATOS CABEZAL*/
                                    FechaDocumento = d.FechaDocumento,
                                    FechaImpresion = d.FechaImpresion,
                                    IDMoneda = d.IDMoneda ?? 0,
                                    SerieInterna = d.SerieInterna,
                                    NumeroInterno = d.NumeroInterno ?? 0,
                                    /*DAtos SUCURSAL*/
                                    SucursalNombre = d.SucursalNombre,
                                    IDTipoDocumento = d.IDTipoDocumento,
                                    Descuento1 = d.Descuento1,
                                    Descuento2 = d.Descuento2,
                                    Descuento3 = d.Descuento3,
                                    DescuentoTotalPorcentaje = d.DescuentoTotalPorcentaje,
                                    Monto = d.Monto,
                                    TotalImpuestos = d.TotalImpuestos,
                                    TotalDescuentosIVAInc = d.TotalDescuentosIVAInc,
                                    TotalNetoSinIVA = d.TotalFinalIVAInc - d.TotalImpuestos,
                                    TotalFinalIVAIncl = d.TotalFinalIVAInc,
                                    ImportePendiente = d.ImportePendiente,
                                    Redondeo = d.Redondeo,
                                    Recargo = d.Recargo,
                                    UltimaReimpresion = d.UltimaReimpresion,
                                    Observaciones = d.Observaciones,
                                    EmpresaNombre = d.EmpresaNombre,
                                    NroRegImpositivoSucursal = d.NroRegImpositivoSucursal,
                                    EmpresaNroRegistroImpositivo = d.EmpresaNroRegistroImpositivo,
                                    CajeroNumero = d.CajeroNumero,
                                    CajeroNombre = d.CajeroNombre,
                                    CajeroApellido = d.CajeroApellido,
                                    POSNumero = d.POSNumero,
                                    CajaAcumulaNombre = d.CajaAcumulaNombre,
                                    IDCajaAcumula = d.IDCajaAcumula,
                                    SucursalTelefono1 = d.SucursalTelefono1,
                                    SucursalTelefono2 = d.SucursalTelefono2,
                                    SucursalCodigoValidacionTC = d.SucursalCodigoValidacionTC,
                                    FacturaAnulacionSerieInterna = d.FacturaAnulacionSerieInterna,
                                    FacturaAnulacionNumeroInterno = d.FacturaAnulacionNumeroInterno,
                                    /*Datos Operativos Específicos*/
                                    ValorCotizacion = d.ValorCotizacion,
                                    OrdenCompraCliente = d.OrdenCompraCliente,
                                    /*Datos Líneas*/
                                    LineaID = d.IDFacturaLinea,
                                    LineaCantidad = d.LineaCantidad,
                                    LineaCalidadNombre = d.LineaSKUEmpresaCalidadNombre,
                                    LineaCodigoInteno = d.LineaSKUEmpersaCodigoBarras,
                                    LineaProductoNombre = d.LineaProductoNombre,
                                    LineaProductoCodigoInterno = d.LineaProductoCodigoInterno,
                                    LineaTalle = d.LienaTalleValor1 + "-" + d.LienaTalleValor2 + "-" + d.LienaTalleValor3,
                                    LineaTotal = d.TotalLinea,
                                    LineaTexto = d.TextoLinea,
                                    LineaTextoLote = d.LineaTextoLote,
                                    LineaComentario = d.LineaComentario,
                                    LineaPrecioUnitario = d.LineaPrecioUnitario,
                                    LineaDescuento1 = d.LineaDescuento1,
                                    LineaDescuento2 = d.LineaDescuento2,
                                    LineaDescuento3 = d.LineaDescuento3,
                                    LineaCambiarPrecio = d.LineaCambiarPrecio,
                                    LineaCambiarDescripcion = d.LineaCambiarDescripcion,
                                    LineaImpuesto = d.LineaImpuesto,
                                    LineaIDSKUEmpresa = d.LineaSKUEmpresa,
                                    /*Datos MediosPago*/
                                    MedioPagoID = d.MedioPagoID,
                                    MedioPagoTipo = d.tMedioPagoTipo,
                                    MedioPagoTipoNombre = d.MedioPagoTipoNombre,
                                    MedioPagoIDMoneda = d.MedioPagoIDMoneda,
                                    MedioPagoMonto = d.MedioPagoMonto,
                                    MedioPagoDescripcion = d.MedioPagoDescripcion,
                                    MedioPagoTCNroTarjetaCredito = d.MedioPagoTCNroTarjetaCredito,
                                    MedioPagoTCTitularTarjeta = d.MedioPagoTCTitularTarjeta,
                                    MedioPagoTCNombreTarjeta = d.MedioPagoTCNombreTarjeta,
                                    MedioPagoTCCodigoTarjeta = d.MedioPagoTCCodigoTarjeta,
                                    MedioPagoTCEsDebito = d.MedioPagoTCEsDebito,
                                    MedioPagoValorCotizacion = d.MedioPagoValorCotizacion,
                                    /*Datos Termino Pago*/
                                    TerminoPagoIDTerminoPago = d.TerminoPagoIDTerminoPago,
                                    TerminoPagoTerminoPagoCodigo = d.TerminoPagoTerminoPagoCodigo,
                                    TerminoPagoTerminoPagoNombre = d.TerminoPagoTerminoPagoNombre,
                                    TerminoPagoIDMoneda = d.IDMoneda
                                 });
            // ToList is the single execution of the main query; the grouping runs in memory.
            // Anonymous types compare by every property, so all header fields together form the
            // key, and two rows of one document that differed in any of these fields would fall
            // into separate groups. The rows inside each group are that document's line and
            // payment rows.
            var facturaCache = qQuery2.ToList().GroupBy(x => new
            {
                IDDocumento = x.IDDocumento,
                IDArqueoApertura = x.IDArqueoApertura,
                VersionApp = x.VersionApp,
                Direccion = x.Direccion,
                EmisorNumRegImpositivo = x.EmisorNumRegImpositivo,
                EmisorEmpresa = x.EmisorEmpresa,

                IDProveedor = x.IDProveedor,
                ProveeorNombre = x.ProveeorNombre,
                ProveedorCodigo = x.ProveedorCodigo,

                FechaDocumento = x.FechaDocumento,
                FechaImpresion = x.FechaImpresion,
                IDMoneda = x.IDMoneda,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,

                SucursalNombre = x.SucursalNombre,
                IDTipoDocumento = x.IDTipoDocumento,

                Descuento1 = x.Descuento1,
                Descuento2 = x.Descuento2,
                Descuento3 = x.Descuento3,
                DescuentoTotalPorcentaje = x.DescuentoTotalPorcentaje,

                Monto = x.Monto,
                TotalImpuestos = x.TotalImpuestos,
                TotalDescuentosIVAInc = x.TotalDescuentosIVAInc,
                TotalNetoSinIVA = x.TotalNetoSinIVA,
                TotalFinalIVAIncl = x.TotalFinalIVAIncl,
                ImportePendiente = x.ImportePendiente,
                Redondeo = x.Redondeo,
                Recargo = x.Recargo,
                UltimaReimpresion = x.UltimaReimpresion,
                Observaciones = x.Observaciones,
                EmpresaNombre = x.EmpresaNombre,
                NroRegImpositivoSucursal = x.NroRegImpositivoSucursal,
                EmpresaNroRegistroImpositivo = x.EmpresaNroRegistroImpositivo,
                CajeroNumero = x.CajeroNumero,
                CajeroNombre = x.CajeroNombre,
                CajeroApellido = x.CajeroApellido,
                POSNumero = x.POSNumero,
                CajaAcumulaNombre = x.CajaAcumulaNombre,
                IDCajaAcumula = x.IDCajaAcumula,

                SucursalTelefono1 = x.SucursalTelefono1,
                SucursalTelefono2 = x.SucursalTelefono2,
                SucursalCodigoValidacionTC = x.SucursalCodigoValidacionTC,

                FacturaAnulacionSerieInterna = x.FacturaAnulacionSerieInterna,
                FacturaAnulacionNumeroInterno = x.FacturaAnulacionNumeroInterno,

                /*Datos Operativos Específicos*/
                ValorCotizacion = x.ValorCotizacion,
                OrdenCompraCliente = x.OrdenCompraCliente,

                TerminoPagoIDTerminoPago = x.TerminoPagoIDTerminoPago,
                TerminoPagoTerminoPagoCodigo = x.TerminoPagoTerminoPagoCodigo,
                TerminoPagoTerminoPagoNombre = x.TerminoPagoTerminoPagoNombre,
                TerminoPagoIDMoneda = x.TerminoPagoIDMoneda,

            }).Select(Fact => Fact).ToList();

            // Returning here, before the Empresa check, means an empty search never throws.
            if (facturaCache.Count == 0)
            {
                return new List<FacturaCompraSelectionData>(); // Arqueo no tiene facturas o se implemento un filtro que no trajo facturas
            }

            if (Empresa == null)
            {
                // Invoices are only looked up in the context of a single Empresa.
                throw new BusinessException("No se ha implementado la búsqueda de facturas como grupo comercial", ExceptionType.ERROR);
            }

            // Uses the tax already loaded on Empresa, or else queries it by IDImpuestoIVA; First
            // throws if no tax row has that ID.
            var impuesto = Empresa.ImpuestoIVA != null ? Empresa.ImpuestoIVA : Context.EmptyImpuestoSet.Where(x => x.IDImpuesto == Empresa.IDImpuestoIVA).First();
            var tiposDocumento = Context._EmptyTipoDocumentoSet.ToDictionary(x => x.IDTipoDocumento);
            // Loaded whole as a lookup keyed by currency ID, for the per-invoice currency code
            // below.
            var monedas = Context._EmptyMonedaSet.ToDictionary(x => x.IDMoneda);

            // Each group, meaning one header key together with its flat rows, is handed to the
            // constructor, which produces one invoice object per document.
            var fact = facturaCache.Select(dxx => new FacturaCompraSelectionData(dxx)).ToList();

            var qVencimientos = new Dictionary<long, List<FacturaVencimientoSelectionData>>();
            // Due dates are queried only when at least one invoice is not cash (EsContado false).
            // When all are cash the dictionary stays empty, and no invoice gets due dates from it.
            if (fact.Any(x => x.EsContado == false))
            {
                // qQuery2 is embedded as a subquery, so the database re-applies all the filters
                // above instead of receiving an ID list from memory. The result is grouped into
                // one list of installments per invoice ID.
                qVencimientos = (from v in Context.EmptyFacturaCompraVencimientoSet
                                 where qQuery2.Select(y => y.IDDocumento).Contains(v.IDFacturaCompra)
                                 select new FacturaVencimientoSelectionData
                                 {
                                     ID = v.IDFacturaCompraVencimiento,
                                     IDFactura = v.IDFacturaCompra,
                                     FacturaEsDevolucion = v.FacturaCompra.TipoDocumento.EsDevolucion,
                                     TotalCuotas = v.TotalCuotas,
                                     Cuota = v.Cuota,
                                     Monto = v.Monto,
                                     MontoPago = v.MontoPago,
                                     FechaVencimiento = v.FechaVencimiento,
                                     FechaSaldado = v.FechaSaldado
                                 }).GroupBy(x => x.IDFactura).ToDictionary(x => x.Key, grp => grp.ToList());
            }

            var qProveedor = new Dictionary<long, string>();

            // The earlier empty dictionary is replaced here. Grouping by IDProveedor keeps the
            // keys unique even when the subquery repeats a supplier on many rows, and
            // FirstOrDefault takes that supplier's tax number.
            qProveedor = (from emp in Context.EmptyProveedorSet
                          where qQuery2.Select(y => y.IDProveedor).Contains(emp.IDProveedor)
                          select new { emp.NumRegImpositivo, emp.IDProveedor })
                        .GroupBy(x => x.IDProveedor)
                        .ToDictionary(x => x.Key, grp => grp.FirstOrDefault()?.NumRegImpositivo);

            foreach (var fx in fact)
            {
                List<FacturaVencimientoSelectionData> _vencimientos = null;
                // Invoices with no due date rows keep whatever Vencimientos the constructor set.
                if (qVencimientos.TryGetValue(fx.ID, out _vencimientos))
                {
                    fx.Vencimientos = _vencimientos;
                }

                string _proveedor = null;
                // Invoices without a supplier, or whose supplier was not found, leave ProveedorRUT
                // unset.
                if (fx.IDProveedor != null)
                {
                    if (qProveedor.TryGetValue(fx.IDProveedor.Value, out _proveedor))
                    {
                        fx.ProveedorRUT = _proveedor;
                    }
                }

                // The indexer throws KeyNotFoundException if the ID is missing from the currency
                // table, which includes the 0 that the projection substitutes for a null currency.
                fx.MonedaCodigo = monedas[fx.IDMoneda].Codigo;

                // Copies the constructor's line sequence into a concrete list, so the back-links
                // set below stay on the same objects.
                fx.Lineas = fx._Lineas.ToList();

                fx.AllMediosPago = fx._AllMediosPago.ToList();

                // Each line points back to its owning invoice.
                foreach (var linea in fx.Lineas)
                {
                    linea.Factura = fx;
                }

                foreach (var mp in fx.AllMediosPago)
                {
                    // The payment type code is filled from the type description, and each payment
                    // is linked back to its invoice.
                    mp.TipoMedioPagoCodigo = mp.TipoMedioPagoDesc;
                    mp.Factura = fx;
                }

                // Every invoice gets the same company VAT tax ID and rate, taken from the tax
                // resolved before the loop.
                fx.ImpuestoEmpresaID = impuesto.ID;
                fx.ImpuestoEmpresaTasa = impuesto.Tasa;
            }

            // Invoices come back in the order their groups were formed, which follows the order
            // rows came back from the view.
            return fact;
        }
        #endregion
    }
}
