using MileLio.AsientosCommon;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {
        /// <summary>
        /// The entries of one till closing. CIERRE_CAJA: one entry per document and per day of
        /// manual movements (payment side from the movements, sales side from the invoice lines),
        /// plus the closing's entry with the exchange difference and the deleted receipts; only
        /// the chosen document's entry when idDocumentoGenerar is given. CIERRE_CAJA_GLOBALIZADO
        /// and CIERRE_CAJA_MENSUAL: a single summarized entry (dated the opening day or the first
        /// of its month) where the opening and closing counts stand for the cash side. Each entry
        /// is rounded and a small imbalance goes to the REDONDEOS account.
        /// </summary>
        private List<AsientoContable> GenerarAsiento(List<Moneda> monedas, ConfiguracionContableEmpresa confContEmpresa,
            List<ConfiguracionContableTarjetaCredito> confContTC, List<ConfiguracionContableUnidadGestion> confContUG,
            List<TipoMovimientoCajaEmpresa> confContMovCaja, List<TipoMedioPagoEmpresa> confContTipoMedioPago,
            List<ConfiguracionContableVale> confContVale, List<ImpuestoEmpresa> confContImpuesto, List<ConfContableEmpresaGen> confContEmpresaGen,
            Impuesto impuestoIvaLocal, List<UnidadGestion> unidadesGestion, ArqueoCaja cierreCaja, ArqueoCaja apertura,
            List<String> cuentasNetear, Moneda monedaLocal, Int32 maxDifRedondeo, TipoAsientoGenerar tipo, String logFile,
            Nullable<Int64> idDocumentoGenerar, Boolean eliminarAsientosVacios)
        {
            long idApertura = apertura.IDArqueoCaja;
            IQueryable<MovimientoCaja> q = Context.EmptyMovimientoCajaSet
                .Include(x => x.TipoMovimientoCaja).Include(x => x.Moneda).Include(x => x.TipoMedioPago)
                .Include(x => x.PlanPagos.TarjetaCredito).Include(x => x.FacturaMedioPago)
                .Where(x => x.IDArqueoApertura == idApertura);
            if (idDocumentoGenerar.HasValue) { long idDoc = idDocumentoGenerar.Value; q = q.Where(x => x.IDDocumento == idDoc); }
            List<MovimientoCaja> movs = q.ToList();

            Sucursal sucursal = cierreCaja.Caja.Sucursal;
            bool resumido = tipo != TipoAsientoGenerar.CIERRE_CAJA;
            var asientos = new Dictionary<string, AsientoContable>();
            AsientoContable principal = null;
            if (!idDocumentoGenerar.HasValue)
            {
                principal = !resumido ? new AsientoContable(cierreCaja.ID, apertura.Fecha, sucursal.Codigo)
                    : new AsientoContable(cierreCaja.ID, tipo == TipoAsientoGenerar.CIERRE_CAJA_MENSUAL ? new DateTime(apertura.Fecha.Year, apertura.Fecha.Month, 1) : apertura.Fecha.Date,
                        sucursal.Codigo, TipoAsiento.MES);
                asientos.Add("CIERRE", principal);
            }

            // Summarized entries take only the expenses from the movements; the counts carry the cash.
            TipoAsientoGenerar modo = resumido ? TipoAsientoGenerar.AsientoUnico : TipoAsientoGenerar.UnoPorMovimiento;
            AgregarLineasMovimientosDeCaja(asientos, movs, confContTC, confContVale, confContTipoMedioPago, confContMovCaja, confContImpuesto,
                confContEmpresa, impuestoIvaLocal, cierreCaja, modo);
            AgregarLineasVentas(asientos, movs, confContUG, confContImpuesto, confContEmpresa, confContEmpresaGen, unidadesGestion, sucursal, modo);

            if (principal != null)
            {
                if (resumido)
                    AgregarLineasAsientoRendicion(confContTC, confContVale, confContTipoMedioPago, confContMovCaja, confContImpuesto, apertura, cierreCaja, principal, confContEmpresa, impuestoIvaLocal);
                AgregarLineasDifCambio(apertura, cierreCaja, principal, movs, confContEmpresa, monedaLocal, confContEmpresaGen);

                var idsClientes = new List<long>();
                foreach (var m in movs.Where(x => !string.IsNullOrWhiteSpace(x.Dato6)))
                {
                    try { idsClientes.Add(ReciboXML.XmlDeserializeFromString(m.Dato6).IDCliente); } catch { }
                }
                var mayoristas = Context.EmptyClienteMayoristaSet.Where(x => idsClientes.Contains(x.IDCliente)).ToDictionary(x => x.IDCliente);
                var empleados = Context.EmptyEmpleadoSet.Where(x => idsClientes.Contains(x.IDCliente)).ToDictionary(x => x.IDCliente);
                GenerarLineasRecibosEliminados(monedas, confContEmpresa, confContEmpresaGen, cierreCaja, principal, movs, mayoristas, empleados);
            }

            var resultado = new List<AsientoContable>();
            foreach (AsientoContable a in asientos.Values)
            {
                if (resumido)
                    a.SumarizarLineas(cuentasNetear);
                a.RedondearLineas(CIFRAS_REDONDEO);
                if (a.NecesitaAjustarRedondeo(CIFRAS_REDONDEO, maxDifRedondeo))
                    a.Lineas.Add(GetLineaRedondeo(a, monedas, monedaLocal, confContEmpresaGen, sucursal, confContEmpresa));
                a.EliminarLineasConCuentaContableCeroSiValorTotalEsCero();
                if (eliminarAsientosVacios && a.Lineas.Count == 0)
                {
                    LogLine(StringUtils.FormatString("Asiento vacío: {0}", a), logFile);
                    continue;
                }
                resultado.Add(a);
            }
            return resultado;
        }

        /// <summary>
        /// Sales side of the invoices paid in the movements: each line's amount without tax to the
        /// account of its management unit (GetConfiguracionUG), its tax to the tax account, the
        /// surcharge and the rounding to the RECARGOS and REDONDEOS accounts. Credit for a sale,
        /// debit for a return. Lines go to the document's entry, or to the first entry.
        /// </summary>
        private void AgregarLineasVentas(Dictionary<string, AsientoContable> asientos, List<MovimientoCaja> movs,
            List<ConfiguracionContableUnidadGestion> confContUG, List<ImpuestoEmpresa> confContImpuesto, ConfiguracionContableEmpresa confContEmpresa,
            List<ConfContableEmpresaGen> confContEmpresaGen, List<UnidadGestion> unidadesGestion, Sucursal sucursal, TipoAsientoGenerar modo)
        {
            var ids = movs.Where(x => x.IDDocumento.HasValue).Select(x => x.IDDocumento.Value).Distinct().ToList();
            var facturas = Context.EmptyFacturaSet.Include(x => x.TipoDocumento).Include(x => x.Moneda)
                .Include(x => x.Lineas[0].SKUEmpresa.ProductoEmpresa.Producto)
                .Where(x => ids.Contains(x.IDDocumento)).ToList();

            foreach (Factura f in facturas)
            {
                AsientoContable cabezal;
                if (modo != TipoAsientoGenerar.UnoPorMovimiento || !asientos.TryGetValue("DOC_" + f.IDDocumento, out cabezal))
                    cabezal = asientos.First().Value;
                bool devolucion = f.TipoDocumento.EsDevolucion;
                string comentario = Documento.GetSerieYNumero(f.SerieInterna, f.NumeroInterno);
                Action<CuentaContable, decimal, string> agregar = (cuenta, monto, texto) =>
                {
                    if (monto == 0) return;
                    var lin = new AsientoContableLN { Comentarios = texto, CodMoneda = f.Moneda.Codigo, EsDebe = devolucion ? monto > 0 : monto < 0 };
                    SetCuentaToAsientoLinea(lin, sucursal, cuenta, confContEmpresa.NombreAuxiliarSucursales);
                    lin.ImporteMO = Math.Abs(monto);
                    lin.ImporteML = lin.ImporteMO * f.ValorCotizacion;
                    cabezal.Lineas.Add(lin);
                };

                foreach (FacturaLinea l in f.Lineas)
                {
                    Producto p = l.SKUEmpresa.ProductoEmpresa.Producto;
                    UnidadGestion ug = unidadesGestion.First(x => x.ID == p.IDUnidadGestion);
                    var conf = GetConfiguracionUG(ug, new EntityID<Calidad>(l.SKUEmpresa.IDCalidad), new EntityID<Impuesto>(l.IDImpuestoIVA.GetValueOrDefault()), l.EsSaldo, confContUG);
                    if (conf == null || conf.CuentaContable == null)
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de ventas para la Unidad de Gestión {0}", ug.Nombre), ExceptionType.ERROR);
                    agregar(conf.CuentaContable, l.TotalLinea - l.TotalImpuesto, comentario);
                    if (l.TotalImpuesto != 0)
                    {
                        ImpuestoEmpresa imp = confContImpuesto.FirstOrDefault(x => x.IDMoneda == f.IDMoneda && x.IDImpuesto == l.IDImpuestoIVA);
                        if (imp == null)
                            throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para el impuesto ID: {0} y la moneda {1}", l.IDImpuestoIVA, f.Moneda.Nombre));
                        agregar(imp.CuentaContable, l.TotalImpuesto, "IVA " + comentario);
                    }
                }
                if (f.Recargo != 0)
                    agregar(GetCuentaGen(confContEmpresaGen, TipoCuentaContableGeneral.RECARGOS, f.Moneda), f.Recargo, "RECARGO " + comentario);
                if (f.Redondeo != 0)
                    agregar(GetCuentaGen(confContEmpresaGen, TipoCuentaContableGeneral.REDONDEOS, f.Moneda), f.Redondeo, "REDONDEO " + comentario);
            }
        }

        /// <summary>
        /// The line that closes a rounding gap: on the short side, to the REDONDEOS account; in the
        /// local currency when the entry mixes currencies.
        /// </summary>
        private AsientoContableLN GetLineaRedondeo(AsientoContable a, List<Moneda> monedas, Moneda monedaLocal, List<ConfContableEmpresaGen> confContEmpresaGen,
            Sucursal sucursal, ConfiguracionContableEmpresa confContEmpresa)
        {
            // Credit minus debit: a positive gap needs a debit line.
            decimal dif = a.DiferenciaDebeHaber();
            bool unaMoneda = a.CantidadMonedasEnLineas() == 1;
            Moneda moneda = unaMoneda ? monedas.First(x => x.Codigo == a.Lineas[0].CodMoneda) : monedaLocal;
            var lin = new AsientoContableLN { Comentarios = "REDONDEO", EsDebe = dif > 0, CodMoneda = moneda.Codigo, ImporteMO = Math.Abs(dif) };
            lin.ImporteML = unaMoneda ? Math.Round(lin.ImporteMO * a.Lineas[0].Cotizacion, CIFRAS_REDONDEO) : lin.ImporteMO;
            SetCuentaToAsientoLinea(lin, sucursal, GetCuentaGen(confContEmpresaGen, TipoCuentaContableGeneral.REDONDEOS, moneda), confContEmpresa.NombreAuxiliarSucursales);
            return lin;
        }
    }
}
