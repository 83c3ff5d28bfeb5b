/*
 * Handles invoice settlement and suspension for a branch's point of sale: working out change,
 * vouchers and loyalty points once an invoice is paid, suspending an unpaid invoice with its own
 * numbering, and listing branches and payment types allowed for vouchers. GetReturnFactura
 * converts every payment into the invoice currency before comparing it with the total, and it
 * yields null while the invoice is still underpaid. SuspenderFactura needs an open cash session
 * from GetAperturaCajaActual and takes its number from GetSiguienteNumeroFacturaSuspendida before
 * it applies the changes to Context. Two methods send queries or price updates to a remote web
 * service, log any failure and mail it to support before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        #region private methods

        /// <summary>
        /// Returns null unless the payments cover TotalFinalIVAIncl to within 0.01. Example: total
        /// 100, cash 120 gives 20 change, all in cash. With total 100, cash 10 and 120 from other
        /// payments, returned is 30 but only 10 is cash, so 10 goes to cash and 20 plus Redondeo
        /// goes to a voucher.
        /// </summary>
        internal ReturnFacturacion GetReturnFactura(Factura factura, TarjetaFidelizacion tarjetaFidelizacion, bool esDevolucion, bool esAnulacion)
        {
            ReturnFacturacion returnStruct = null;

            // Tolerance for rounding: a shortfall below 0.01 still counts as paid, and any change
            // below 0.01 is reported as zero.
            decimal treshHold = 0.01M;

            //Pagó
            decimal currentAmount = 0m;
            decimal currentAmountIndependentOfVale = 0m;

            // Payment lines count only for non-credit document types. Payment terms below are
            // added in every case.
            if (!Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == factura.IDTipoDocumento).EsCredito)
            {
                foreach (FacturaMedioPago fmp in factura.MediosPago)
                {
                    var currentIDMoneda = fmp.IDMoneda.Value;
                    EntityID<Moneda> idMonedaMPago = new EntityID<Moneda>(currentIDMoneda);
                    var mp = Context.EmptyTipoMedioPagoSet.Single(x => x.IDTipoMedioPago == fmp.IDTipoMedioPago);
                    if (mp.TipoMPago == TipoMPago.Efectivo || mp.TipoMPago == TipoMPago.EfectivoExt)
                        currentAmount += new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(fmp.Monto, idMonedaMPago, IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), invertirValoresCompraVentaAUtilizar: false);

                    currentAmountIndependentOfVale += new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(fmp.Monto, idMonedaMPago, IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), invertirValoresCompraVentaAUtilizar: false);
                }
            }

            foreach (var terminoPago in factura.TerminosPago)
            {
                currentAmountIndependentOfVale += new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(terminoPago.Monto, IDsHelper.GetReferenceEntityID(terminoPago, x => x.Moneda), IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), invertirValoresCompraVentaAUtilizar: false);
            }

            // Example: total 100 and paid 99.995 leaves a shortfall of 0.005, so this branch runs
            // and returned, being -0.005, becomes 0 on the next step.
            if (currentAmountIndependentOfVale >= factura.TotalFinalIVAIncl || factura.TotalFinalIVAIncl - currentAmountIndependentOfVale < treshHold)
            {
                var returned = (currentAmountIndependentOfVale - factura.TotalFinalIVAIncl);
                //Esto es por  los redondeos
                returned = returned < treshHold ? 0m : returned;

                // An annulment always returns the full change in cash, even above the cash that
                // was paid.
                if (esAnulacion || returned <= currentAmount)
                {
                    returnStruct = new ReturnFacturacion()
                    {
                        VueltoEfectivoEnMonedaFactura = returned
                    };
                }
                else
                {
                    returnStruct = new ReturnFacturacion()
                    {
                        VueltoEfectivoEnMonedaFactura = currentAmount,
                        VueltoValeEnMonedaFactura = returned - currentAmount + factura.Redondeo
                    };
                }
            }

            // Points earned are worked out on the total plus any discount paid with points, so
            // that the discount doesn't reduce the points.
            if (returnStruct != null && tarjetaFidelizacion != null)
            {
                returnStruct.TarjetaFidelizacion = tarjetaFidelizacion.Nombre;

                if (factura.TotalFinalIVAIncl > 0m)
                    returnStruct.PuntosGenerados =
                        new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal)
                                .ConvertMonedaToPuntos(factura.TotalFinalIVAIncl + (factura.DescuentoTotalPuntosIVAInc ?? 0), IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), tarjetaFidelizacion, true);
            }

            // Payment lines with type ID 5 are converted into points spent. Together with a points
            // discount, they require a loyalty card.
            var mediosDePagoPuntos = factura.MediosPago.Where(x => x.IDTipoMedioPago == 5).ToList();

            if (returnStruct != null && (mediosDePagoPuntos.Any() || (factura.DescuentoTotalPuntosIVAInc ?? 0) > 0))
            {
                // Loyalty data is only checked once change has been worked out. An underpaid
                // invoice returns null before this point, even when no card is given.
                if (tarjetaFidelizacion == null)
                    throw new BusinessException("Error interno al obtener la tarjeta de Fidelización. Por favor, vuelva a setear el cliente en la factura.", ExceptionType.ERROR);

                returnStruct.TarjetaFidelizacion = tarjetaFidelizacion.Nombre;

                foreach (var fmp in mediosDePagoPuntos)
                {
                    returnStruct.PuntosUsados += 
                        new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertMonedaToPuntos
                            (fmp.Monto, IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), tarjetaFidelizacion, false);
                }

                if ((factura.DescuentoTotalPuntosIVAInc ?? 0) > 0)
                    returnStruct.PuntosUsados += new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertMonedaToPuntos(factura.DescuentoTotalPuntosIVAInc.Value, IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), tarjetaFidelizacion, false);
            }

            return returnStruct;
        }

        /// <summary>
        /// Loads the linked voucher document type only if it isn't loaded yet. The result is null
        /// when none is linked.
        /// </summary>
        internal TipoDocumento GetTipoDocumentoValeAutoGenerado(TipoDocumento tipoDoc)
        {
            if(tipoDoc == null)
                throw new ArgumentNullException("tipoDoc");

            Context.LoadPropertiesIfNull(tipoDoc, x => x.TipoDocGeneracionVale);
            return tipoDoc.TipoDocGeneracionVale;
        }

        /// <summary>
        /// Returns false as soon as an enabled payment type has no entry for the current company,
        /// and true when the branch enables no types at all.
        /// </summary>
        internal bool CheckMediosPagoHabilitadosForFacturacion()
        {
            foreach (TipoMedioPago mp in GetTiposMedioPagoSucursalHabilitados())
            {
                if (!mp.TiposMediosPagoEmpresa.Any(x => x.IDEmpresa == Empresa.ID))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// First throws if the current branch has no row. Each payment type's company entries are
        /// eagerly included for CheckMediosPagoHabilitadosForFacturacion.
        /// </summary>
        internal List<TipoMedioPago> GetTiposMedioPagoSucursalHabilitados()
        {
            return Context
                .EmptySucursalSet
                .Include(x => x.TiposMediosPagoHabilitados.Select(y => y.TiposMediosPagoEmpresa))
                .Where(x => x.IDSucursal == this.Sucursal.ID)
                .First()
                .TiposMediosPagoHabilitados
                .ToList();
        }

        /// <summary>
        /// The current branch always comes first, followed by the branches in its AutorizaVales2
        /// collection. Single throws if the branch row is missing.
        /// </summary>
        internal List<Sucursal> SucursalesAutorizadasRecepcionVale()
        {
            if (Sucursal == null)
                throw new ErrorDeProgramacionException("No se puede llamar a 'SucursalesAutorizadasRecepcionVale' con Sucursal en null");

            var lst = new List<Sucursal>();
            var currentSuc = Context.EmptySucursalSet.Include(x => x.AutorizaVales2).Single(x => x.IDSucursal == Sucursal.ID);
            lst.Add(currentSuc);
            lst.AddRange(currentSuc.AutorizaVales2.ToList());
            return lst;
        }

        internal bool SucursalAutorizadaRecepcionVale(EntityID<Sucursal> idSucursal)
        {
            if (idSucursal == null) throw new ArgumentNullException("idSucursal");

            // Compares only IDs, so a branch is accepted when it is the current branch or one it
            // authorizes.
            return SucursalesAutorizadasRecepcionVale().Select(x => x.IDSucursal).Contains(idSucursal.ID);
        }

        /// <summary>
        /// Manual document types can't be suspended, and the check runs before any field is
        /// changed. A closed cash session throws before a suspended number is assigned. The invoice
        /// is then flagged Suspendida and handed to Context.ApplyChanges.
        /// </summary>
        internal void SuspenderFactura(Factura factura, TipoDocumento tipoDoc)
        {
            if (tipoDoc.Manual)
                throw new BusinessException(MileLio.Commons.Properties.Messages.Facturacion_SupenderManual, ExceptionType.INFORMATION);

            factura.IngresoManual = tipoDoc.Manual;
            factura.FechaDocumento = CommonFacade.FechaActual();
            factura.IDEmpresa = Empresa.ID;
            factura.IDPOS = Pos.ID;
            factura.IDSucursal = Sucursal.ID;

            // A sale branch already set, for example by another branch, is kept. Otherwise it
            // defaults to the current branch.
            if (factura.IDSucursalVenta == null)
                factura.IDSucursalVenta = Sucursal.ID;

            factura.TipoFactura = tipoDoc.EsContado ? TipoFactura.Contado : TipoFactura.Credito;
            factura.IDCajero = CallerUser.ID;

            // Nothing has been paid yet, so the whole total remains pending.
            factura.ImportePendiente = factura.TotalFinalIVAIncl;

            var tupleArqueoCaja = new FacturacionMgr(Context, CallerUser, Sucursal, Pos).GetAperturaCajaActual();
            if (tupleArqueoCaja == null)
                throw new BusinessException(MileLio.Commons.Properties.ExceptionsMsgs.Caja_Cerrada, ExceptionType.WARNING);

            factura.IDArqueoApertura = tupleArqueoCaja.Item1.ID;

            // A delivery dated more than 30 days before today is moved to today. More recent dates
            // are kept.
            if (factura.EnvioVenta != null)
            {
                if (factura.EnvioVenta.Fecha < DateTime.Today.AddDays(-30))
                    factura.EnvioVenta.Fecha = DateTime.Today;
            }

            

            factura.NumeroInterno = GetSiguienteNumeroFacturaSuspendida();

            //CotizacioN
            var cotMon = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetCotizacionMoneda(IDsHelper.GetReferenceEntityID(factura, x => x.Sucursal), IDsHelper.GetReferenceEntityID(factura, x => x.Moneda), factura.FechaDocumento);
            // Uses the buying rate for the invoice currency on the document date, or 1 when no
            // rate is found.
            factura.ValorCotizacion = cotMon != null ? cotMon.Compra : 1;
            factura.Suspendida = true;

            // Only the first payment term is set, and it gets the full total. Any other terms keep
            // their amounts.
            if (factura.TerminosPago.Any())
                factura.TerminosPago.First().Monto = factura.TotalFinalIVAIncl;

             Context.ApplyChanges(factura);
        }

        /// <summary>
        /// Suspended invoices are numbered in one sequence across the whole table, taken from a
        /// newly created context. Example: with stored suspended numbers 3 and 7 the next is 8, and
        /// with none it is 1.
        /// </summary>
        private long GetSiguienteNumeroFacturaSuspendida()
        {
            var source = CommonFacade.CreateEmptyContext().EmptyFacturaSet.Where(x => x.Suspendida);
            return source.Any() ? source.Max(x => x.NumeroInterno) + 1 : 1;
        }

        /// <summary>
        /// Days to collection come from the first source found: the card promotion's DiasParaCobro,
        /// then the payment plan, then the payment type, else 0. Example: a plan with 30 days on an
        /// invoice dated the 1st gives the 31st.
        /// </summary>
        internal DateTime GetFechaCobroMedioPago(FacturaMedioPago fmp, DateTime fechaFactura)
        {
            // PlanPagosTemp takes precedence over the stored card plan when both are set.
            var planPagos = fmp.PlanPagosTemp ?? fmp.TarjetaCreditoPlanPagos; //El PlaPagosTemp es cuando se modifica el monto para actualizar cuotas

            int diasCobro = 0;

            if (fmp.TarjetaCreditoPromocionFinanciera != null && fmp.TarjetaCreditoPromocionFinanciera.DiasParaCobro != null)
            {
                diasCobro = fmp.TarjetaCreditoPromocionFinanciera.DiasParaCobro.Value;
            }
            else if (planPagos != null)
            {
                diasCobro = planPagos.DiasParaCobro;
            }
            else
            {
                diasCobro = fmp.TipoMedioPago?.DiasParaCobro ?? 0;
            }

            return fechaFactura.AddDays(diasCobro);
        }

        /// <summary>
        /// Looks the invoice up by ID alone. Lines and customer are loaded only when it is found,
        /// and null is returned otherwise.
        /// </summary>
        internal Factura SearchFactura(EntityID<Factura> idFacturaOrigen, bool buscarSoloEnEstaSucursal)
        {
            if (idFacturaOrigen == null) throw new ArgumentNullException("idFacturaOrigen");

            Factura factura = Context.EmptyFacturaSet.Include(x => x.Moneda).Where(x => x.IDDocumento == idFacturaOrigen.ID).FirstOrDefault();

            if (factura != null)
            {
                Context.LoadPropertiesIfNull(factura, x => x.Lineas, x => x.Cliente);
                return factura;
            }
            return null;
        }

        /// <summary>
        /// Fetches the invoice from the remote service using the user configured in WS_USUARIO for
        /// the branch, then maps it to the local DTO. Any exception is logged, mailed to support
        /// and rethrown.
        /// </summary>
        internal MileLio.Entities.Utils.MyFacturaDTO_V1 SearchFacturaWS(EntityID<Factura> idFacturaOrigen, bool buscarSoloEnEstaSucursal)
        {
            if (idFacturaOrigen == null) throw new ArgumentNullException("idFacturaOrigen");

            ENTITIES.DTOs.FacturaDTO_V1 factura = null;

            try
            {
                using (MilelioWS.PointWSSoapClient cliente = WSManager.GetMilelioWebServiceInstance(Context, CallerUser, Empresa, Sucursal))
                {
                    var wsUser = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, ParametrosCodes.WS_USUARIO).GetString();
                    // The second argument is passed as an empty string.
                    factura = cliente.GetFacturaByID_V1(wsUser, "", idFacturaOrigen.ID);
                }

                return WSManager.GetMyFacturaDTOFromFacturaDTO_V1(factura);
            }
            catch (Exception ex)
            {
                var mailData = Commons.Utils.LogHelper.LogUnhandledException(ex, null);
                MileLio.Common.Utils.MailUtils.SendMailToSupport(mailData.Item1, "INFO:" + mailData.Item2);
                throw ex;
            }
        }

        /// <summary>
        /// Sends the new price to the remote service and returns its success flag. Company and
        /// product IDs travel as strings and the price as a double, so decimal precision can be
        /// lost in the conversion.
        /// </summary>
        internal bool UpdatePrecioWS(long IDProductoEmpresa, long IDCalidad, long IDListaPrecio, decimal Precio)
        {
           bool respuesta = false;

            try
            {
                using (MilelioWS.PointWSSoapClient cliente = WSManager.GetMilelioWebServiceInstance(Context, CallerUser, Empresa, Sucursal))
                {
                    var wsUser = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, ParametrosCodes.WS_USUARIO).GetString();
                    var doublePrecio = (double)Precio;
                    respuesta = cliente.UpdatePrice(wsUser, Empresa.IDEmpresa.ToString(), IDListaPrecio, IDProductoEmpresa.ToString(), IDCalidad, doublePrecio);
                }
                return respuesta;
            }
            catch (Exception ex)
            {
                // Same failure handling as SearchFacturaWS: log, mail support, then rethrow.
                var mailData = Commons.Utils.LogHelper.LogUnhandledException(ex, null);
                MileLio.Common.Utils.MailUtils.SendMailToSupport(mailData.Item1, "INFO:" + mailData.Item2);
                throw ex;
            }
        }
        #endregion

        #region Public Methods
        internal List<TipoDocumento> GetTiposDocumentosForVentaVale()
        {
            // Filters on tTipo equal to 2 and leaves out deleted document types.
            return Context.TipoDocumentoSet.Where(t => !t.Borrado && t.tTipo == 2).ToList();
        }

        internal bool AreFacturasSuspendidas()
        {
            // Counts suspended invoices from any POS that shares the current POS's IDCajaAcumula,
            // limited to the current company and to rows not marked deleted.
            return Context.EmptyFacturaSet.FilterEmpresaAndBorrados(Empresa).Where(x => x.POS.IDCajaAcumula == Pos.IDCajaAcumula && x.Suspendida).Any();
        }

        #endregion
    }
}
