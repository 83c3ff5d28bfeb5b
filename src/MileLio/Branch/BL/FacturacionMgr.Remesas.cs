/*
 * Selects and records the amounts a register sends on at closing, and splits one payment medium
 * into several. GetValoresParaRemesa starts from a new or cloned closing count and keeps only
 * MEDIO values whose company setting allows automatic remittance. It applies the branch's
 * closing-balance transfer parameter to cash and returns values whose MontoReal holds the amount
 * to send. CreateMovimientosCajaRemesa books those values as REMESA movements, plus an
 * opposite-signed movement in the destination register's open count when one is configured.
 * CompensarMediosPago replaces one amount with parts that must add up to it exactly.
 */
using System;
using System.Collections.Generic;
using MileLio.Common.BL;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        internal List<ArqueoValorCajaDTO> GetValoresParaRemesa(ArqueoCajaDTO arqueo = null)
        {
            // With no count supplied, a fresh closing count is built from the register's current
            // state.
            if (arqueo == null)
            {
                arqueo = CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            }
            else
            {
                arqueo = arqueo.Clone();
                // The counted amount moves into MontoTeorico and MontoReal is reset to 0, so every
                // later step adjusts MontoTeorico only, working on the clone instead of the
                // passed-in arqueo.
                arqueo.Valores.ToList().ForEach(x =>
                {
                    x.MontoTeorico = x.MontoReal;
                    x.MontoReal = 0;
                });
            }

            // Only MEDIO values can be sent on; every other value type is dropped before any
            // amount is adjusted.
            arqueo.Valores.Where(x => x.TipoValorArqueo != TipoValorArqueo.MEDIO).ToList().ForEach(x => arqueo.Valores.Remove(x));

            // The loop walks a snapshot because values are removed from arqueo.Valores inside it.
            foreach (ArqueoValorCajaDTO valor in arqueo.Valores.ToList())
            {
                TipoMedioPagoEmpresa tipoMedioPagoEmpresa = null;
                if (valor.TipoMedioPago != null)
                {
                    // The company-specific setting is taken from the loaded payment medium first,
                    // and queried from the context only when that yields nothing.
                    tipoMedioPagoEmpresa = valor.TipoMedioPago.TiposMediosPagoEmpresa.Where(x => x.IDEmpresa == Empresa.ID).FirstOrDefault();
                }
                if (tipoMedioPagoEmpresa == null && valor.TipoMedioPago != null)
                {
                    tipoMedioPagoEmpresa = Context.EmptyTipoMedioPagoSet.Where(x => x.IDTipoMedioPago == valor.TipoMedioPago.ID).Select(x => x.TiposMediosPagoEmpresa.Where(e=> e.IDEmpresa == this.Empresa.ID).FirstOrDefault()).FirstOrDefault();
                }

                // Values with no payment medium or no company setting are kept; only an explicit
                // RemesaAutomatica of false drops a value.
                if (tipoMedioPagoEmpresa != null)
                {
                    if (!tipoMedioPagoEmpresa.RemesaAutomatica)
                    {
                        arqueo.Valores.Remove(valor);
                    }
                }
            }

            var fondoFijo = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).
                                                        GetValorParametro(Sucursal, ParametrosCodes.TRANSF_SALDO_CIERRE_CAJA, true).GetLOV().Codigo;

            if (fondoFijo == ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Transfiere)
                fondoFijo = ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Todo_Efectivo;


            // Solo_Fondo_Fijo subtracts each positive fixed fund from the cash value of the same
            // currency, floored at 0: with cash 1000 and fund 300, 700 remains; with fund 1200 the
            // amount becomes 0 and is dropped below.
            if (fondoFijo == ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Solo_Fondo_Fijo)
            {
                foreach (CajaFondoFijo fondoFijoItem in arqueo.Caja.FondosFijos)
                {
                    if (fondoFijoItem.Monto > 0)
                    {
                        var valor = arqueo.Valores.Where(x => x.TipoMedioPago.TipoMPago == TipoMPago.Efectivo && x.Moneda.IDMoneda == fondoFijoItem.IDMoneda).FirstOrDefault();
                        if (valor != null)
                        {
                            valor.MontoTeorico -= fondoFijoItem.Monto;
                            if (valor.MontoTeorico < 0)
                            {
                                valor.MontoTeorico = 0;
                            }
                        }
                    }
                }
            }
            else if (fondoFijo == ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Todo_Efectivo)
            {
                arqueo.Valores.Where(x => x.TipoMedioPago.TipoMPago == TipoMPago.Efectivo).ToList().ForEach(x => x.MontoTeorico = 0);
            }

            // Zero amounts are dropped, and negative amounts are dropped only for cash; a negative
            // non-cash value stays in the result.
            arqueo.Valores.Where(x => x.MontoTeorico == 0).ToList().ForEach(x => arqueo.Valores.Remove(x));
            arqueo.Valores.Where(x => x.MontoTeorico < 0 && x.TipoMedioPago.TipoMPago == TipoMPago.Efectivo).ToList().ForEach(x => arqueo.Valores.Remove(x));

            // Copying MontoTeorico into MontoReal makes the returned values carry the amount to
            // remit, which CreateMovimientosCajaRemesa books.
            arqueo.Valores.ToList().ForEach(x => x.MontoReal = x.MontoTeorico);
            return arqueo.Valores.ToList();
        }

        internal void CreateMovimientosCajaRemesa(List<ArqueoValorCajaDTO> valores, string descripcion, bool movimientosFromArqueo, DateTime? fecha = null)
        {
            // A REMESA movement type must exist, otherwise a BusinessException stops the whole
            // batch before any movement is created.
            TipoMovimientoCaja tipoMov = Context.EmptyTipoMovimientoCajaSet.Where(x => x.Codigo == "REMESA").FirstOrDefault();

            if (tipoMov == null)
            {
                throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.TipoMovimientoCaja_NotFound, "REMESA"), ExceptionType.ERROR);
            }

            foreach (var valor in valores)
            {
                // Values are skipped by MontoTeorico, but the amount booked below is MontoReal;
                // GetValoresParaRemesa makes the two equal.
                if (valor.MontoTeorico == 0) continue;

                var tipoDoc = valor.IDTipoDocVale == null ? null : new EntityID<TipoDocumento>(valor.IDTipoDocVale.Value);
                EntityID<PlanPagos>  planPagosEID = valor.GetIdPlanPagos() is long id ? new EntityID<PlanPagos>(id) : null;

                string descMov = valor.Nombre.TrimOrEmpty() + " | " + descripcion.TrimOrEmpty();

                // The destination is the source register's configured remittance register; its
                // name is appended to the description, and First throws if that register id has no
                // row.
                var idCajaDestino = valor.ArqueoCaja.Caja.IDCajaRemesa;
                if (idCajaDestino != null)
                {
                    var nombreCaja = Context.EmptyCajaSet.Where(x => x.IDCaja == idCajaDestino.Value).Select(x => x.NombreCaja).First();
                    descMov += StringUtils.FormatString(" A Caja {0}", nombreCaja);
                }                

                // The source movement is created with the flag negated from movimientosFromArqueo,
                // and with the optional date and voucher document type.
                CreateMovimientoCaja(tipoMov.GetEntityID(), valor.TipoMedioPago.GetEntityID(), valor.Moneda.GetEntityID(), planPagosEID, valor.MontoReal, descMov, null, !movimientosFromArqueo, fecha, tipoDoc);

                // genera el movimiento manual
                if (idCajaDestino != null)
                {
                    long idMedioPagoDestino;
                    EntityID<PlanPagos> planPagosManual;
                    // A configured remittance medium replaces the medium in the destination,
                    // keeping the payment plan only when that medium is CompensacionValores;
                    // otherwise the original medium and plan carry over.
                    if (valor.TipoMedioPago.IDTipoMedioDePagoRemesa.HasValue)
                    {
                        idMedioPagoDestino = valor.TipoMedioPago.IDTipoMedioDePagoRemesa.Value;
                        if (valor.TipoMedioPago.TipoDeMedioDePagoAlRemesar != null && valor.TipoMedioPago.TipoDeMedioDePagoAlRemesar.TipoMPago == TipoMPago.CompensacionValores)
                            planPagosManual = planPagosEID;
                        else
                            planPagosManual = null;
                    }
                    else
                    {
                        idMedioPagoDestino = valor.TipoMedioPago.ID;
                        planPagosManual = planPagosEID;
                    }
                    
                    // The destination register must have a POS accumulating into it and a
                    // currently open count, or a BusinessException is thrown after the source
                    // movement was already requested.
                    var posDestino = Context.EmptyPOSSet.Where(x => x.IDCajaAcumula == idCajaDestino.Value).FirstOrDefault();
                    if (posDestino == null)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se encontró un POS asociado a la caja {0}", idCajaDestino.Value), ExceptionType.ERROR);
                    }
                    var arqueoActual = new Common.BL.FacturacionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetAperturaCajaActual(posDestino);


                    if (arqueoActual == null)
                    {
                        throw new BusinessException(StringUtils.FormatString("La caja {0} no está abierta", idCajaDestino.Value), ExceptionType.ERROR);
                    }

                    var descManualMov = valor.Nombre.TrimOrEmpty() + " | " + descripcion.TrimOrEmpty() + StringUtils.FormatString(" Desde Caja {0}", valor.ArqueoCaja.Caja.NombreCaja);
                    // The destination movement has the opposite sign of the amount passed for the
                    // source movement and is tied to the destination's open count.
                    var movManual = new MovimientoCaja
                    {
                        IDArqueoApertura = arqueoActual.Item1.ID,
                        IDCaja = idCajaDestino.Value,
                        IDTipoMovimientoCaja = tipoMov.ID,
                        IDTipoMedioPago = idMedioPagoDestino,
                        IDMoneda = valor.Moneda.ID,
                        IDPlanPagos = planPagosManual?.ID,
                        Monto = -valor.MontoReal,
                        Descripcion = descManualMov,
                        Manual = false,
                        FechaHora = fecha == null ? DateTime.Now : fecha.Value,
                        IDTipoDocVale = tipoDoc?.ID
                    };
                    movManual.StartNulleableTracking();

                    this.CreateMovimientoCaja(movManual, true, false, null);
                }


            }
        }

        /// <summary>
        /// The split is valid only if the parts, converted to the target currency, sum exactly to
        /// monto: 60 plus 40 against 100 passes, while 60 plus 39.99 throws.
        /// </summary>
        internal List<MovimientoCaja> CompensarMediosPago(EntityID<TipoMedioPago> medioPago, EntityID<Moneda> moneda, EntityID<PlanPagos> planPagos, decimal monto, string descripcion, DateTime? fechaMovimiento, List<CompensacionMedioPagoItem> items, List<long> idsChequesACompensar = null)
        {
            var montoFormados = 0M;
            var proCommonMgr = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

            foreach (var item in items)
            {
                montoFormados += proCommonMgr.ConvertPrecio(item.Monto, item.Moneda.GetEntityID(), moneda, false, null);
            }
            if (montoFormados != monto)
            {
                throw new BusinessException(Messages.CompensacionMedioPago_MontoNoCoincide, ExceptionType.ERROR);
            }

            // First throws if no internal COMP_MEDIO_PAGO movement type exists.
            var tipoMov = Context.EmptyTipoMovimientoCajaSet.Where(x => x.InternoSistema && x.Codigo == "COMP_MEDIO_PAGO").First();
            // One shared Guid is passed with the origin and every part, linking them as a single
            // division.
            Guid idMovDivisor = Guid.NewGuid();
            // The origin is booked as minus monto in the original medium and currency, together
            // with any cheque ids given.
            var movOrigen = CreateMovimientoCaja(tipoMov.GetEntityID(), medioPago, moneda, planPagos, -monto, descripcion, null, true, fechaMovimiento, null, idMovDivisor, idsChequesADepositar: idsChequesACompensar);
            List<MovimientoCaja> res = new List<MovimientoCaja>() { movOrigen };
            foreach (var item in items)
            {
                // Each part is booked as a positive amount in its own medium, currency and payment
                // plan.
                res.Add(CreateMovimientoCaja(tipoMov.GetEntityID(), item.TipoMedioPago.GetEntityID(), item.Moneda.GetEntityID(), item.PlanPagos.GetEntityID(), item.Monto, descripcion, null, true, fechaMovimiento, null, idMovDivisor));
            }
            // The origin movement is always the first element, followed by the parts in item
            // order.
            return res;
        }
    }
}
