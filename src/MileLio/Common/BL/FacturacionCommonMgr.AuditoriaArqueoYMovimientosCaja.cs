/*
 * Audits cash counts and queries a register's cash movements. Each audit method loads the count
 * through Context, throws EntityNotFoundException if it is missing, calls StartTracking, changes
 * its fields and hands it back with Context.ApplyChanges. AuditarArqueoCaja checks the audit state
 * transition and may close a notification. GetAperturaCajaActual returns the open session of a
 * point of sale's register, or null if none is open. GetMovimientosCajaByFilter reads movements
 * from a view, with optional filters and optional card payment details.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Checks the move from the stored state: Aprobada only from Pendiente, Rechazada only from
        /// Observada, Pendiente from Observada or Aprobada, and Observada from Pendiente or
        /// Rechazada. Other moves throw BusinessException. The caller is recorded as the auditing
        /// user.
        /// </summary>
        public void AuditarArqueoCaja(EntityID<ArqueoCaja> arqueoID, EstadoAuditoria nuevoEstado, string comentarios )
        {
            ArqueoCaja saved = Context.EmptyArqueoCajaSet.FirstOrDefault(x => x.IDArqueoCaja == arqueoID.ID);
            if (saved == null)
                throw new EntityNotFoundException(typeof(ArqueoCaja), arqueoID.ID);
            EstadoAuditoria estadoSaved = saved.EstadoAuditoria;
           
            if ( 
                ( (nuevoEstado == EstadoAuditoria.Aprobada) && !(estadoSaved == EstadoAuditoria.Pendiente) ) ||
                ( (nuevoEstado == EstadoAuditoria.Rechazada) && !(estadoSaved == EstadoAuditoria.Observada) ) ||
                ( (nuevoEstado == EstadoAuditoria.Pendiente) && !(estadoSaved == EstadoAuditoria.Observada || estadoSaved == EstadoAuditoria.Aprobada) ) ||
                ((nuevoEstado == EstadoAuditoria.Observada) && !(estadoSaved == EstadoAuditoria.Pendiente || estadoSaved == EstadoAuditoria.Rechazada))
                )
            {
                throw new BusinessException("Estado Inválido");
            }

            saved.StartTracking();
            saved.IDUsuarioAuditoria = CallerUser.ID;
            saved.ComentariosAuditoría = comentarios;
            saved.EstadoAuditoria = nuevoEstado;
            Context.ApplyChanges(saved);
            // Uses the state before this change. Of the four checked targets, only Observada is
            // accepted from Rechazada. So moving Rechazada to Observada closes the notification
            // about opening or closing with differences, passing the same comments.
            if (estadoSaved == EstadoAuditoria.Rechazada)
            {
                // The notification manager gets this manager's Context, user, company and branch,
                // so its changes go into the same context.
                NotificacionesCommonMgr notMng = new NotificacionesCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
                notMng.CerrarNotificacionAperturaCierreCajaconDiferencias(saved, comentarios);
            }

        }

        /// <summary>
        /// Sets Aprobada with no transition check and no comments. It still records the caller as
        /// the auditing user.
        /// </summary>
        public void ArqueoCajaSetEstadoAuditoriaOK(EntityID<ArqueoCaja> arqueoID)
        {
            ArqueoCaja saved = Context.EmptyArqueoCajaSet.FirstOrDefault(x => x.IDArqueoCaja == arqueoID.ID);
            if (saved == null)
                throw new EntityNotFoundException(typeof(ArqueoCaja), arqueoID.ID);

            saved.StartTracking();
            saved.IDUsuarioAuditoria = CallerUser.ID;
            saved.EstadoAuditoria = EstadoAuditoria.Aprobada;
            Context.ApplyChanges(saved);

        }

        /// <summary>
        /// Sets Pendiente with no transition check. It leaves the auditing user and comments as
        /// they are.
        /// </summary>
        internal void ArqueoCajaSetEstadoAuditoriaPendiente(EntityID<ArqueoCaja> arqueoID)
        {
            ArqueoCaja saved = Context.EmptyArqueoCajaSet.FirstOrDefault(x => x.IDArqueoCaja == arqueoID.ID);
            if (saved == null)
                throw new EntityNotFoundException(typeof(ArqueoCaja), arqueoID.ID);

            saved.StartTracking();
            
            saved.EstadoAuditoria = EstadoAuditoria.Pendiente;
            Context.ApplyChanges(saved);

        }


        /// <summary>
        /// Looks at the openings and closings of the register that the point of sale accumulates
        /// into. It returns the id and date of the latest one if that is an opening. It throws if
        /// the point of sale has no register.
        /// </summary>
        public Tuple<EntityID<ArqueoCaja>, DateTime> GetAperturaCajaActual(POS pos)
        {
            if (!pos.IDCajaAcumula.HasValue)
                throw new ErrorDeProgramacionException("El POS no utiliza CAJA");

            IQueryable<ArqueoCaja> queryFiltered = from x in Context.ArqueoCajaSet
                                                   where x.IDCaja == pos.IDCajaAcumula && (x.tTipoArqueo == (int)TipoArqueo.APERTURA_CAJA || x.tTipoArqueo == (int)TipoArqueo.CIERRE_CAJA)
                                                   select x;

            // With no opening or closing for the register, there is no open session.
            if (!queryFiltered.Any())
                return null;

            // Only the latest opening or closing counts. If a closing is the latest, the session is
            // not open and null is returned. Example: opening at 09:00 and closing at 14:00 gives null.
            var ultimoArqueo = queryFiltered.OrderByDescending(x => x.Fecha).Select(x => new { x.tTipoArqueo, x.IDArqueoCaja, x.Fecha }).First();
            if (ultimoArqueo.tTipoArqueo == (int)TipoArqueo.APERTURA_CAJA)
                return new Tuple<EntityID<ArqueoCaja>, DateTime>((EntityID<ArqueoCaja>)ultimoArqueo.IDArqueoCaja, ultimoArqueo.Fecha);
            else
                return null;

        }

        #region SERVICE METHODS

        /// <summary>
        /// Each id filter becomes -1 when null, and -1 in the query means the filter is not
        /// applied.
        /// </summary>
        public List<VW_Movimientos_Caja> GetMovimientosCajaByFilter(DateTime? fechaDesde, DateTime? fechaHasta, 
            EntityID<Entities.TipoMovimientoCaja> tipoMovCaja, EntityID<Entities.TipoMedioPago> tipoMedioPago, EntityID<Entities.Moneda> moneda,
                EntityID<Entities.Sucursal> sucursal, EntityID<Entities.Caja> caja, EntityID<Entities.ArqueoCaja> aperturaID, bool incluirDatosPagoTarjeta)
        {
            // Inicializaciones
            long _ArqueoApertura = aperturaID.GetIDOrMenos1IfNull<ArqueoCaja>();
            long idCaja = caja.GetIDOrMenos1IfNull<Caja>();
            // Missing dates widen to the full range, so only the given bounds limit Fecha_Hora.
            fechaDesde = fechaDesde ?? DateTimeUtil.GetMinDate();
            fechaHasta = fechaHasta ?? DateTimeUtil.GetMaxDate();
            long _tipoMovCaja = tipoMovCaja.GetIDOrMenos1IfNull<TipoMovimientoCaja>();
            long _tipoMedioPago = tipoMedioPago.GetIDOrMenos1IfNull<TipoMedioPago>();
            long _moneda = moneda.GetIDOrMenos1IfNull<Moneda>();
            long _sucursal = sucursal.GetIDOrMenos1IfNull<Sucursal>();

            // An opening id replaces the date, branch and register filters. Example: if aperturaID
            // and a date range are both given, every movement of that opening is returned. Type,
            // payment method and currency filters still apply.
            if (_ArqueoApertura != -1)
            {
                fechaDesde = DateTimeUtil.GetMinDate();
                fechaHasta = DateTimeUtil.GetMaxDate();
                _sucursal = idCaja = -1;
            }
            // The inner join with the register set supplies IDSucursal for the branch filter.
            // Movements whose ID_Caja matches no register row are dropped.
            IQueryable<VW_Movimientos_Caja> qq1 =
                (from m in Context.VW_Movimientos_Caja
                    join c in Context.EmptyCajaSet on m.ID_Caja equals c.IDCaja
                    where (idCaja == -1 || m.ID_Caja == idCaja) && (_ArqueoApertura == -1 || m.ID_Arqueo_Apertura == _ArqueoApertura) && m.Fecha_Hora >= fechaDesde
                                && m.Fecha_Hora <= fechaHasta && (_tipoMovCaja == -1 || m.ID_Tipo_Movimiento_Caja == _tipoMovCaja)
                                && (_tipoMedioPago == -1 || m.ID_Tipo_Medio_Pago == _tipoMedioPago)
                                && (_moneda == -1 || m.ID_Moneda == _moneda) && (_sucursal == -1 || c.IDSucursal == _sucursal)
                    select m
                );
                
                // A left join with the invoice payment rows keeps movements that have no payment.
                // Those movements get null card fields.
                if (incluirDatosPagoTarjeta)
                {
                var q2 =
                (from m in qq1
                 join r in Context.EmptyFacturaMedioPagoSet.DefaultIfEmpty() on m.ID_Factura_Medio_Pago equals r.IDFacturaMediopago into grp
                 from x in grp.DefaultIfEmpty()

                 select new 
                 {
                     Mov = m,

                     TarjetaCreditoNroTicket = x != null ? x.TarjetaCreditoNroTicket : (string)null,
                     TarjetaCreditoNumero = x != null ? x.TarjetaCreditoNumero : (long?)null,
                     TarjetaCreditoAutorizacionManual = x != null ? x.TarjetaCreditoAutorizacionManual : (bool?)null,
                     TarjetaCreditoAutorizacionExterna = x != null ? x.TarjetaCreditoAutorizacionExterna : (bool?)null
                 }).OrderBy(x => x.Mov.Fecha_Hora).ToList();

                // completar propiedades facilitadoras
                foreach( var q in q2 )
                {
                    // The card values are copied from the projection onto the view objects, so
                    // callers only need the VW_Movimientos_Caja list.
                    q.Mov.TarjetaCreditoNroTicket = q.TarjetaCreditoNroTicket;
                    q.Mov.TarjetaCreditoNumero = q.TarjetaCreditoNumero;
                    q.Mov.TarjetaCreditoAutorizacionManual = q.TarjetaCreditoAutorizacionManual;
                    q.Mov.TarjetaCreditoAutorizacionExterna = q.TarjetaCreditoAutorizacionExterna;
                }
                // Keeps the ascending Fecha_Hora order set before ToList.
                return q2.Select(x => x.Mov).ToList();

            }

            // Without card data, the filtered movements are returned in ascending Fecha_Hora
            // order.
            return qq1.OrderBy(x => x.Fecha_Hora).ToList();
        }
        #endregion

    }
}
