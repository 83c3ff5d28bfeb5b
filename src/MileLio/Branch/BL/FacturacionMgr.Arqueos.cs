/*
 * Builds and updates cash counts (arqueos) for the cash box that the current POS accumulates into.
 * CreateNewArqueoCaja takes the latest earlier count of the opposite kind as its base. It seeds
 * theoretical amounts from that base's real amounts and then adds the period's cash movements,
 * grouped by payment type, card plan and currency. AddValoresUltimoArqueoToNewArqueo copies real
 * amounts from the previous count onto a new one, and SaveEntregasCajas marks closings as handed
 * over. All methods work through the shared Context and the current Pos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Returns an unsaved count whose Valores hold one theoretical amount per payment type,
        /// plan and currency, plus MANUAL lines for outgoing manual movements. Throws when the POS
        /// has no cash box, when a later opening or closing exists, or when closing without a prior
        /// opening.
        /// </summary>
        internal ArqueoCajaDTO CreateNewArqueoCaja(TipoArqueo tipoArqueoCaja)
        {
            if (Pos.CajaAcumula == null)
            {
                throw new ErrorDeProgramacionException("No se puede realizar un arqueo de caja desde un POS que no utiliza CAJA");
            }
            DateTime ahora = DateTime.Now;
            // Only openings and closings dated after now block a new count; counts of other types
            // do not.
            if (Context.EmptyArqueoCajaSet
                .Where(x => (x.tTipoArqueo == (int)TipoArqueo.APERTURA_CAJA || x.tTipoArqueo == (int)TipoArqueo.CIERRE_CAJA) && x.Fecha > ahora && x.IDCaja == Pos.IDCajaAcumula).Any())
            {
                throw new BusinessException(Messages.ArqueoCaja_ExisteaperturaOCierreConFechaPosteriorAHoy, ExceptionType.WARNING);
            }

            var arqueo =
                new ArqueoCajaDTO
                {
                    Fecha = DateTime.Now,
                    Caja = Pos.CajaAcumula,
                    UsuarioResponsable = this.CallerUser,
                    TipoArqueo = tipoArqueoCaja
                };

            // Currencies, payment types and card plans are loaded once so the movement loop can
            // look them up in memory.
            var monedas = Context.EmptyMonedaSet.ToList();
            var medios = Context.EmptyTipoMedioPagoSet.ToList();
            var planes = Context.EmptyPlanPagosSet.Include(x => x.TarjetaCredito).ToList();
            ArqueoCaja arqueoBase;
            // An opening is based on the last closing before it, and any other type is based on
            // the last opening before it.
            if (tipoArqueoCaja == TipoArqueo.APERTURA_CAJA)
            {
                arqueoBase =
                    new FacturacionCommonMgr(Context,CallerUser,Empresa,Sucursal).GetUltimoArqueoCajaAntesDeFecha(TipoArqueo.CIERRE_CAJA, Pos.CajaAcumula.GetEntityID(), arqueo.Fecha);
            }
            else
            {
                arqueoBase =
                    new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetUltimoArqueoCajaAntesDeFecha(TipoArqueo.APERTURA_CAJA, Pos.CajaAcumula.GetEntityID(), arqueo.Fecha);
            }

            if (tipoArqueoCaja == TipoArqueo.CIERRE_CAJA && arqueoBase == null)
            {
                throw new BusinessException("No se puede Cerrar la caja, no existe una apertura de la misma.", ExceptionType.WARNING);
            }

            if (arqueoBase != null)
            {
                // An opening carries over only MEDIO lines, while other types also carry MANUAL
                // lines. Each carried line's MontoTeorico starts at the base line's MontoReal.
                arqueoBase.Valores.Where(x => arqueo.TipoArqueo != TipoArqueo.APERTURA_CAJA || x.TipoValorArqueo == TipoValorArqueo.MEDIO).ToList().ForEach(valorBase =>
                    arqueo.Valores.Add(
                        new ArqueoValorCajaDTO { ArqueoCaja = arqueo, TipoMedioPago = valorBase.TipoMedioPago, Moneda = valorBase.Moneda, MontoTeorico = valorBase.MontoReal, TipoValorArqueo = valorBase.TipoValorArqueo, Nombre = valorBase.Nombre, IDTipoDocVale = valorBase.IDTipoDocVale, IDPlanPagos = valorBase.IDPlanPagos, Local = true }));
            }

            List<VW_Movimientos_Caja> movs;
            if (arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA)
            {
                if (arqueoBase != null)
                {
                    // The window runs from 10 ms before the base closing to 10 ms after now, so
                    // the strict comparisons below still include movements stamped exactly at
                    // either instant.
                    DateTime fechaBaseMin = arqueoBase.Fecha.AddMilliseconds(-10);
                    DateTime fechaBaseMax = arqueo.Fecha.AddMilliseconds(10);
                    // If no movement type has code REMESA, FirstOrDefault yields 0 and the query
                    // matches only movements with that id.
                    long tipoMovCajaRemesa = Context.EmptyTipoMovimientoCajaSet.Where(x => x.Codigo == "REMESA").Select(x => x.IDTipoMovimientoCaja).FirstOrDefault();
                    movs = Context.VW_Movimientos_Caja.Where(x => x.Fecha_Hora > fechaBaseMin && x.Fecha_Hora < fechaBaseMax && x.ID_Caja == arqueoBase.IDCaja && x.ID_Tipo_Movimiento_Caja == tipoMovCajaRemesa).ToList();
                }
                else
                {
                    movs = new List<VW_Movimientos_Caja>(0);
                }
            }
            else if (arqueoBase != null)
            {
                // Takes every movement tied to the base opening, except those stamped exactly at
                // the opening's own time.
                movs = Context.VW_Movimientos_Caja.Where(x => x.ID_Arqueo_Apertura == arqueoBase.ID && x.Fecha_Hora != arqueoBase.Fecha).ToList();
            }
            else
            {
                if (tipoArqueoCaja == TipoArqueo.CIERRE_CAJA)
                {
                    throw new ErrorDeProgramacionException("Si trató de cerrar la caja y el arqueo base en NULL");
                }
                movs = new List<VW_Movimientos_Caja>(0);
            }

            foreach (VW_Movimientos_Caja mov in movs)

            {
                // The Where is deferred, so each later lookup on valores also sees lines added for
                // earlier movements in this loop.
                var valores = arqueo.Valores.Where(x => x.Moneda.ID == mov.ID_Moneda);
                // First throws if a movement refers to a payment type that is not loaded.
                var medio = medios.Where(x => x.ID == mov.ID_Tipo_Medio_Pago).First();
                PlanPagos plan = null;
                if (medio.TipoMPago == TipoMPago.TarjetaCredito)
                {
                    plan = planes.Where(x => x.IDPlanPagos == mov.ID_Plan_Pagos).FirstOrDefault();
                    // A card movement may lack a plan only when it has no invoice payment link.
                    // Such movements fall into a line named TARJETA (SIN PLAN PAGOS).
                    if (plan == null && mov.ID_Factura_Medio_Pago != null)
                        throw new ErrorDeProgramacionException(StringUtils.FormatString(
                            "Plan de pagos no ingresado en el movimiento de Tipo Tarjeta. Id_mov {0}",
                            mov.ID_Movimiento_Caja));
                }
                ArqueoValorCajaDTO valor;
                if (plan != null)
                {
                    valor = valores
                        .Where(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago.ID == mov.ID_Tipo_Medio_Pago && x.IDPlanPagos == plan.ID)
                        .FirstOrDefault();
                }
                else
                {
                    // With no plan, the match ignores IDPlanPagos, so the movement joins the first
                    // MEDIO line of that type and currency.
                    valor = valores
                        .Where(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago.ID == mov.ID_Tipo_Medio_Pago)
                        .FirstOrDefault();
                }
                // A missing line is created empty and then receives this movement's amount below.
                if (valor == null)
                {
                    valor = new ArqueoValorCajaDTO()
                    {
                        TipoMedioPago = medio,
                        Moneda = monedas.Where(x => x.ID == mov.ID_Moneda).First(),
                        ArqueoCaja = arqueo,
                        TipoValorArqueo = TipoValorArqueo.MEDIO,
                        PlanPagos = plan,
                        IDPlanPagos = plan.IdOrNull(),
                        IDTipoDocVale = (long?)mov.ID_Tipo_Documento_Vale
                    };
                    if (valor.TipoMedioPago.TipoMPago == TipoMPago.TarjetaCredito)
                    {
                        if (plan == null)
                        {
                            valor.Nombre = "TARJETA (SIN PLAN PAGOS)";
                        }
                        else
                        {
                            valor.Nombre = plan.Nombre;
                        }
                    }
                    else
                    {
                        valor.Nombre = medio.Nombre;
                    }
                    arqueo.Valores.Add(valor);
                }
                // A manual movement adjusts its MEDIO line by sign. An outgoing manual movement in
                // a closing also gets its own MANUAL line.
                if (mov.Manual)
                {
                    if (valor == null)
                    {
                        throw new ErrorDeProgramacionException("El Valor arqueo del comprobante se debió haber creado antes");
                    }
                    if (mov.Signo == Signo.POSITIVO)
                    {
                        valor.MontoTeorico += mov.Monto;
                    }
                    else
                    {
                        valor.MontoTeorico -= mov.Monto;
                        if (arqueo.TipoArqueo != TipoArqueo.APERTURA_CAJA)
                        {
                            ArqueoValorCajaDTO valorMovManual = null;
                            // Because ponerNumeroComprobante is false, the voucher number is
                            // appended: type name X with voucher 15 gives "X 15".
                            bool ponerNumeroComprobante =
                                false;

// ReSharper disable ConditionIsAlwaysTrueOrFalse
                            string nombreValorArqueo = mov.Tipo_Mov_Caja_Nombre +
// ReSharper restore ConditionIsAlwaysTrueOrFalse
                                                       (ponerNumeroComprobante ? "" : " " + mov.Nro_Comprobante);
                            // MANUAL lines are matched by name, ignoring case and surrounding
                            // spaces, within the movement's currency. Outgoing movements with the
                            // same type and voucher therefore add up on one line.
                            valorMovManual = valores
                                .Where(x => x.TipoValorArqueo == TipoValorArqueo.MANUAL && x.Nombre.EqualsIgnoreCaseTrimmed(nombreValorArqueo))
                                .FirstOrDefault();
                            if (valorMovManual == null)
                            {
                                valorMovManual = new ArqueoValorCajaDTO()
                                {
                                    TipoMedioPago = medios.Where(x => x.ID == mov.ID_Tipo_Medio_Pago).First(),
                                    Moneda = monedas.Where(x => x.ID == mov.ID_Moneda).First(),
                                    ArqueoCaja = arqueo,
                                    TipoValorArqueo = TipoValorArqueo.MANUAL,
                                    Nombre = nombreValorArqueo,
                                    IDTipoMovCajaManual = mov.ID_Tipo_Movimiento_Caja,
                                    IDTipoDocVale = null,
                                    PlanPagos = null,
                                    IDPlanPagos = null
                                };
                                arqueo.Valores.Add(valorMovManual);
                            }
                            // The MANUAL line accumulates the amount as a positive value, while
                            // the MEDIO line above was reduced by it.
                            valorMovManual.MontoTeorico += mov.Monto;
                        }
                    }
                }
                else
                {
                    // A NEGATIVO movement of 50 subtracts 50, and a POSITIVO one adds 50.
                    valor.MontoTeorico += mov.Monto * (mov.Signo == Signo.NEGATIVO ? -1 : 1);
                }
            }
            foreach (var valor in arqueo.Valores)
            {
                // Math.Round with two digits uses its default midpoint rule, rounding halves to
                // even.
                valor.MontoReal = Math.Round(valor.MontoReal, 2);
                valor.MontoTeorico = Math.Round(valor.MontoTeorico, 2);
            }
            // Lines whose theoretical amount rounds to zero are dropped even if MontoReal is
            // nonzero.
            arqueo.Valores.Where(x => x.MontoTeorico == 0).ToList().ForEach(x => arqueo.Valores.Remove(x));
            // For an opening this links the previous closing, and for other types the opening
            // being closed.
            arqueo.AperturaCaja = arqueoBase;
            return arqueo;
        }

        /// <summary>
        /// Reports whether a current opening is found for this POS.
        /// </summary>
        public bool IsCajaDelPOSAbierta()
        {
            return GetAperturaCajaActual() != null;
        }

        public Tuple<MileLio.Commons.Utils.EntityID<ArqueoCaja>, DateTime> GetAperturaCajaActual()
        {
            return new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetAperturaCajaActual(Pos);
        }

        internal void SaveEntregasCajas(List<MileLio.Commons.Utils.EntityID<ArqueoCaja>> cierresCaja, DateTime fecha, string comentarios)
        {
            // A null list is a no-op, but an empty list also does nothing.
            if (cierresCaja == null)
            {
                return;
            }
            // Each id must name an existing closing that has not been delivered yet. A failure
            // partway leaves earlier entries already passed to ApplyChanges.
            foreach (var cierreCaja in cierresCaja)
            {
                var cierre = Context.EmptyArqueoCajaSet.Where(x => x.IDArqueoCaja == cierreCaja.ID).FirstOrDefault();
                if (cierre == null)
                {
                    throw new EntityNotFoundException(typeof(ArqueoCaja), cierreCaja.ID);
                }
                if (cierre.TipoArqueo != TipoArqueo.CIERRE_CAJA)
                {
                    throw new BusinessException(Messages.EntregaCaja_ArqueoDebeSerCierre, ExceptionType.ERROR);
                }
                // A closing counts as delivered when it has a delivery date or a non-blank
                // delivery comment.
                if (cierre.FechaEntrega.HasValue || !StringUtils.IsNullOrWhiteSpace(cierre.ComentariosEntrega))
                {
                    throw new BusinessException(Messages.EntregaCaja_CierreYaEntregado, ExceptionType.ERROR);
                }
                cierre.FechaEntrega = fecha;
                cierre.ComentariosEntrega = comentarios;
                Context.ApplyChanges(cierre);
            }
        }

        /// <summary>
        /// Returns false for a POS without a cash box. Otherwise returns true when any count of
        /// that box is still in Pendiente audit state.
        /// </summary>
        internal bool HayArqueosConDiferenciasNoAuditados()
        {
            if (!Pos.IDCajaAcumula.HasValue)
            {
                return false;
            }
            var arqueo = Context.EmptyArqueoCajaSet
                .Where(x => x.IDCaja == Pos.IDCajaAcumula && x.tEstadoAuditoria == (int)EstadoAuditoria.Pendiente)
                .Select(x => (long?)x.IDArqueoCaja)
                .FirstOrDefault();
            return arqueo != null;
        }

        internal void AddValoresUltimoArqueoToNewArqueo(ArqueoCajaDTO newArqueo)
        {
            // Passing null as the type takes the last count of any kind before the new count's
            // date.
            var arqueoBase = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetUltimoArqueoCajaAntesDeFecha(null, newArqueo.Caja.GetEntityID(), newArqueo.Fecha);
            if (arqueoBase == null)
            {
                return;
            }
            // The loaded plans are not kept; the query only runs for the plans these lines
            // reference before the loop reads valor.PlanPagos.
            List<long?> planesPagoACargar = arqueoBase.Valores.Where(x => x.IDPlanPagos.HasValue).Select(x => x.IDPlanPagos).ToList();
            if (planesPagoACargar.Any())
            {
                Context.EmptyPlanPagosSet.Where(x => planesPagoACargar.Contains(x.IDPlanPagos)).ToList();
            }
            foreach (var valor in arqueoBase.Valores)
            {
                // A line matches on type, plan, voucher document type, currency, manual movement
                // type and payment type. A null IDTipoMovCajaManual on the base line compares as
                // 0.
                var valDTO = newArqueo.Valores.Where(x => x.TipoValorArqueo == valor.TipoValorArqueo && x.IDPlanPagos == valor.IDPlanPagos && x.IDTipoDocVale == valor.IDTipoDocVale && x.Moneda.ID == valor.IDMoneda && x.IDTipoMovCajaManual == valor.IDTipoMovCajaManual.GetValueOrDefault() && (x.TipoMedioPago == null && valor.TipoMedioPago == null || x.TipoMedioPago.Equals(valor.TipoMedioPago))).FirstOrDefault();
                if (valDTO == null)
                {
                    // A new line copies PlanPagos but does not set IDPlanPagos directly.
                    valDTO = new ArqueoValorCajaDTO() { TipoValorArqueo = valor.TipoValorArqueo, PlanPagos = valor.PlanPagos, IDTipoDocVale = valor.IDTipoDocVale, Nombre = valor.Nombre, IDTipoMovCajaManual = valor.IDTipoMovCajaManual.GetValueOrDefault(), TipoMedioPago = valor.TipoMedioPago, Moneda = valor.Moneda };
                    newArqueo.Valores.Add(valDTO);
                }
                // The base line's real amount overwrites any real amount already on the matched
                // line.
                valDTO.MontoReal = valor.MontoReal;
            }
        }

    }
}
