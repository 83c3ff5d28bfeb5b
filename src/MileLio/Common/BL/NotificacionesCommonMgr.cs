/*
 * Creates notifications for the manager's company, changes their state and lists them per user.
 * Each Create… method loads what it needs and calls Create. Create stamps the record as open with
 * the caller user and the current time, then attaches it with ApplyChanges. State changes go
 * through Accion, which sets the new state and adds a NotificacionAccion entry to the
 * notification's history. The inbox and outbox lists build a query by company, recipient and
 * period, sort it newest first in the database, and map it in memory. The only SaveChanges here is
 * the one for a remito that is still new.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Notifications between users, areas and branches: the ones the stock, invoicing and cash
    /// jobs raise, messages, and the inbox / outbox. Nothing is saved here: the caller saves the
    /// context.
    /// </summary>
    public class NotificacionesCommonMgr : BLManager
    {
        [DebuggerStepThrough]
        public NotificacionesCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal) { }

        /// <summary>
        /// A null type or state becomes the enum value 0. A missing area gives a null name.
        /// Acciones has to be loaded or loadable, because it is read here for every row.
        /// </summary>
        public static NotificacionSelectionData CreateSelectionDataFromNotificacion(Notificacion n)
        {
            return new NotificacionSelectionData
            {
                ID = n.ID,
                TipoNotificacion = (TipoNotificacion)n.tTipoNotificacion.GetValueOrDefault(),
                EstadoNotificacion = (EstadoNotificacion)n.tEstadoNotificacion.GetValueOrDefault(),
                Entidad = (EntidadNotificacion)n.tEntidad,
                IDEntidad = n.IDEntidad,
                Titulo = n.Titulo,
                Mensaje = n.Mensaje,
                IDSucursalOrigen = n.IDSucursalOrigen,
                IDSucursalDestino = n.IDSucursalDestino,
                Area = n.Area == null ? null : n.Area.Nombre,
                FechaNotificacion = n.FechaCreacion,
                FechaLimite = n.FechaLimite,
                Acciones = n.Acciones.Select(a => new AccionNotificacionSelectionData
                {
                    ID = a.ID,
                    TipoAccion = (TipoAccionNotificacion)a.tTipoAccion,
                    Comentarios = a.Comentarios
                }).ToList()
            };
        }

        #region Alta de notificaciones
        /// <summary>
        /// The company always comes from the manager, and each new notification starts as Abierta.
        /// Nothing is saved: ApplyChanges only attaches the entity to the context.
        /// </summary>
        private Notificacion Create(TipoNotificacion tipo, EntidadNotificacion entidad, long idEntidad, string titulo, string mensaje,
            long idSucursalOrigen, long? idSucursalDestino, long? idUsuarioAsignado = null, long? idArea = null, DateTime? fechaLimite = null)
        {
            var n = new Notificacion
            {
                tTipoNotificacion = (int)tipo,
                tEstadoNotificacion = (int)EstadoNotificacion.Abierta,
                tEntidad = (int)entidad,
                IDEntidad = idEntidad,
                IDEmpresa = Empresa.ID,
                IDSucursalOrigen = idSucursalOrigen,
                IDSucursalDestino = idSucursalDestino,
                IDUsuarioAsignado = idUsuarioAsignado,
                IDArea = idArea,
                Titulo = titulo,
                Mensaje = mensaje,
                FechaLimite = fechaLimite,
                UsrCreacion = CallerUser.ID,
                FechaCreacion = CommonFacade.FechaActual()
            };
            Context.ApplyChanges(n);
            return n;
        }

        public void CreateNotifiacionMensaje(TipoDestinatarioMensaje tipoDestinatario, string titulo, string mensaje, long idEmpresa,
            long idSucursalOrigen, long? idSucursalDestino, long? idUsuarioAsignado, long? idArea, DateTime? fechaLimite)
        {
            // Only the addressee the type names is kept.
            if (idEmpresa != Empresa.ID)
                throw new ErrorDeProgramacionException("La notificación debe ser de la empresa del usuario.");
            // The ID that matches the addressee type must be present. For example, type Usuario
            // with idUsuarioAsignado null throws a validation BusinessException. A company other
            // than the user's throws before this check.
            if ((tipoDestinatario == TipoDestinatarioMensaje.Sucursal && idSucursalDestino == null) ||
                (tipoDestinatario == TipoDestinatarioMensaje.Usuario && idUsuarioAsignado == null) ||
                (tipoDestinatario == TipoDestinatarioMensaje.Area && idArea == null))
                throw new BusinessException("Falta el destinatario del mensaje.", ExceptionType.VALIDATION);
            // A message refers to no entity, so its entity ID is 0. With type Area,
            // idSucursalDestino 5 and idArea 3, the record gets a null destination branch and area
            // 3.
            Create(TipoNotificacion.Informacion, EntidadNotificacion.Mensaje, 0, titulo, mensaje, idSucursalOrigen,
                tipoDestinatario == TipoDestinatarioMensaje.Sucursal ? idSucursalDestino : null,
                tipoDestinatario == TipoDestinatarioMensaje.Usuario ? idUsuarioAsignado : null,
                tipoDestinatario == TipoDestinatarioMensaje.Area ? idArea : null, fechaLimite);
        }

        /// <summary>
        /// Throws EntityNotFoundException when there is no remito with that ID. Both deposits are
        /// loaded because every remito notification reads their branch.
        /// </summary>
        private Remito GetRemito(long idRemito)
        {
            var remito = Context.EmptyRemitoSet.Where(x => x.IDDocumento == idRemito).FirstOrDefault();
            if (remito == null)
                throw new EntityNotFoundException(typeof(Remito), idRemito);
            Context.LoadPropertiesIfNull(remito, x => x.DepositoOrigen, x => x.DepositoDestino);
            return remito;
        }

        /// <summary>
        /// Returns null when the remito has no destination deposit, so the notification then has no
        /// destination branch.
        /// </summary>
        private static long? SucursalDestino(Remito remito)
        {
            return remito.DepositoDestino == null ? (long?)null : remito.DepositoDestino.IDSucursal;
        }

        /// <summary>The origin branch has to print and deliver the confirmed remito.</summary>
        public Notificacion CreateNotificacionRemitoConfirmado(Remito remito)
        {
            // A new remito (confirmed on creation) is saved first, so the notification refers to its ID.
            if (remito.IsNewEntity())
                Context.SaveChanges();
            // The remito is reloaded by ID so that both deposits come from the context.
            remito = GetRemito(remito.ID);
            // The origin branch is both sender and recipient, because it has to print and deliver
            // the remito.
            return Create(TipoNotificacion.RemitosAImprimirEntregar, EntidadNotificacion.Remito, remito.ID,
                "Remito " + remito.NumeroInterno + " a imprimir y entregar", remito.Descripcion,
                remito.DepositoOrigen.IDSucursal, remito.DepositoOrigen.IDSucursal);
        }

        /// <summary>The delivered remito is ready to be sent.</summary>
        public Notificacion CreateNotificacionEnviarRemito(long idRemito)
        {
            var remito = GetRemito(idRemito);
            return Create(TipoNotificacion.AccionRequerida, EntidadNotificacion.Remito, remito.ID,
                "Remito " + remito.NumeroInterno + " a enviar", remito.Descripcion,
                remito.DepositoOrigen.IDSucursal, remito.DepositoOrigen.IDSucursal);
        }

        /// <summary>The destination branch has goods to receive.</summary>
        public Notificacion CreateNotificacionRemitoEnviado(long idRemito)
        {
            // The remito goes from the origin branch to the destination deposit's branch, or to no
            // branch when there is no destination deposit.
            var remito = GetRemito(idRemito);
            return Create(TipoNotificacion.ARecibirMercaderia, EntidadNotificacion.Remito, remito.ID,
                "Remito " + remito.NumeroInterno + " enviado: mercadería a recibir", remito.Descripcion,
                remito.DepositoOrigen.IDSucursal, SucursalDestino(remito));
        }

        /// <summary>The origin branch decides what to do with the differences found on reception.</summary>
        public Notificacion CreateNotificacionRemitoRecepcionadoConDiferencias(Remito remito)
        {
            // The sender is the receiving branch, or the origin branch when there is no
            // destination deposit. The recipient is the origin branch, which decides what to do
            // with the differences.
            remito = GetRemito(remito.ID);
            return Create(TipoNotificacion.AccionRequerida, EntidadNotificacion.Remito, remito.ID,
                "Remito " + remito.NumeroInterno + " recepcionado con diferencias", remito.Descripcion,
                SucursalDestino(remito) ?? remito.DepositoOrigen.IDSucursal, remito.DepositoOrigen.IDSucursal);
        }

        /// <summary>The destination branch learns what was done with the differences.</summary>
        public Notificacion CreateNotificacionDiferenciasRemitoResultas(Remito remito, string acciones)
        {
            remito = GetRemito(remito.ID);
            return Create(TipoNotificacion.Informacion, EntidadNotificacion.Remito, remito.ID,
                "Diferencias del remito " + remito.NumeroInterno + " resueltas", acciones,
                remito.DepositoOrigen.IDSucursal, SucursalDestino(remito));
        }

        /// <summary>Goods not found at their location were put on hold.</summary>
        public Notificacion CreateNotificacionMercaderiaEnHold(MovimientoStock mov)
        {
            // A movement with no document gives entity ID 0. The movement's own branch is both
            // sender and recipient.
            return Create(TipoNotificacion.AccionRequerida, EntidadNotificacion.Remito, mov.IDDocumento.GetValueOrDefault(),
                "Mercadería en hold", "Cantidad no encontrada: " + mov.Cantidad, mov.IDSucursal, mov.IDSucursal);
        }

        public Notificacion CreateNotificacionPedidoConfirmado(Pedido pedido)
        {
            // Both order notifications go from the order's origin branch to its destination
            // branch, with no message text.
            return Create(TipoNotificacion.AccionRequerida, EntidadNotificacion.Pedido, pedido.ID,
                "Pedido " + pedido.NumeroInterno + " confirmado", null, pedido.IDSucursalOrigen, pedido.IDSucursalDestino);
        }

        public Notificacion CreateNotificacionPedidoCancelado(Pedido pedido)
        {
            return Create(TipoNotificacion.Informacion, EntidadNotificacion.Pedido, pedido.ID,
                "Pedido " + pedido.NumeroInterno + " cancelado", null, pedido.IDSucursalOrigen, pedido.IDSucursalDestino);
        }

        /// <summary>
        /// A cash count with a difference goes to the branch for audit; none (null) when it balances.
        /// </summary>
        public Notificacion CreateNotificacionAperturaCierreCajaConDiferencias(ArqueoCaja arqueo)
        {
            // Only a difference of exactly zero is skipped, so a negative difference is notified
            // as well.
            if (arqueo.MontoDiferencia == 0)
                return null;
            // The notification goes from the manager's branch to itself.
            return Create(TipoNotificacion.AccionRequerida, EntidadNotificacion.ArqueoCaja, arqueo.ID,
                "Arqueo " + arqueo.NumeroInterno + " con diferencias", "Diferencia: " + arqueo.MontoDiferencia,
                Sucursal.ID, Sucursal.ID);
        }

        public void CerrarNotificacionAperturaCierreCajaconDiferencias(ArqueoCaja arqueo, string comentarios)
        {
            // Closes every notification on the count that is of the required-action type and not
            // yet closed. Each one gets its own Cerrar entry with the same comments.
            foreach (var n in FindNotificaciones(TipoNotificacion.AccionRequerida, EntidadNotificacion.ArqueoCaja, arqueo.ID))
                CerrarNotificacion(n.ID, comentarios);
        }
        #endregion

        #region Estado
        /// <summary>Notifications of the type about the entity that are not closed.</summary>
        public List<Notificacion> FindNotificaciones(TipoNotificacion tipo, EntidadNotificacion entidad, long entidadId)
        {
            // The enum values are cast to int locals because the stored columns are ints.
            int t = (int)tipo, e = (int)entidad, cerrada = (int)EstadoNotificacion.Cerrada;
            // "Not closed" covers both Abierta and Tomada. ToList runs the query before callers
            // change the results.
            return Context.EmptyNotificacionSet.Where(x => x.IDEmpresa == Empresa.IDEmpresa && x.tTipoNotificacion == t &&
                x.tEntidad == e && x.IDEntidad == entidadId && x.tEstadoNotificacion != cerrada).ToList();
        }

        private Notificacion Accion(long idNotificacion, TipoAccionNotificacion tipo, EstadoNotificacion estado, string comentarios)
        {
            // Throws EntityNotFoundException when the ID does not exist.
            var n = Context.EmptyNotificacionSet.Where(x => x.IDNotificacion == idNotificacion).FirstOrDefault();
            if (n == null)
                throw new EntityNotFoundException(typeof(Notificacion), idNotificacion);
            // Acciones is loaded first so that the new entry joins the full history.
            Context.LoadPropertiesIfNull(n, x => x.Acciones);
            // Tracking starts before the changes below, so they are recorded as changes to this
            // entity.
            n.StartTracking();
            n.tEstadoNotificacion = (int)estado;
            n.UsrModificacion = CallerUser.ID;
            n.FechaModificacion = CommonFacade.FechaActual();
            // The history entry takes the same timestamp as the modification.
            n.Acciones.Add(new NotificacionAccion
            {
                tTipoAccion = (int)tipo,
                Comentarios = comentarios,
                UsrCreacion = CallerUser.ID,
                FechaCreacion = n.FechaModificacion.Value
            });
            Context.ApplyChanges(n);
            return n;
        }

        public Notificacion CerrarNotificacion(long idNotificacion, string comentarios)
        {
            return Accion(idNotificacion, TipoAccionNotificacion.Cerrar, EstadoNotificacion.Cerrada, comentarios);
        }

        public Notificacion ReabrirNotificacion(long idNotificacion, string comentarios)
        {
            return Accion(idNotificacion, TipoAccionNotificacion.Reabrir, EstadoNotificacion.Abierta, comentarios);
        }

        /// <summary>The caller user takes the notification: it is assigned to him.</summary>
        public void TomarNotificacion(long idNotificacion)
        {
            // Taking a notification assigns it to the caller, with no comments, and sets its state
            // to Tomada.
            NotificationUsuarioAsignadoChanged(idNotificacion, CallerUser.ID, null, TipoAccionNotificacion.Tomar);
        }

        public Notificacion NotificationUsuarioAsignadoChanged(long idNotificacion, long? idUsuario, string comentarios)
        {
            return NotificationUsuarioAsignadoChanged(idNotificacion, idUsuario, comentarios, TipoAccionNotificacion.CambioUsuarioAsignado);
        }

        private Notificacion NotificationUsuarioAsignadoChanged(long idNotificacion, long? idUsuario, string comentarios, TipoAccionNotificacion tipo)
        {
            // A null user makes the state Abierta again; any user makes it Tomada. The assignment
            // is then set on the returned entity.
            var n = Accion(idNotificacion, tipo, idUsuario == null ? EstadoNotificacion.Abierta : EstadoNotificacion.Tomada, comentarios);
            n.IDUsuarioAsignado = idUsuario;
            return n;
        }
        #endregion

        #region Bandejas
        /// <summary>Start of the period the filter names; null for ALL and for PERIOD (its dates apply).</summary>
        internal static DateTime? Desde(NotificationFilterType filterType, DateTime hoy)
        {
            // Dates are taken from hoy's calendar date. FechaActual is passed in by Periodo.
            switch (filterType)
            {
                case NotificationFilterType.TODAY: return hoy.Date;
                // The week starts on Monday. Sunday (0) gives (0+6)%7 = 6 days back, and Wednesday
                // (3) gives 2 days back.
                case NotificationFilterType.THIS_WEEK: return hoy.Date.AddDays(-(((int)hoy.DayOfWeek + 6) % 7));
                // The first day of the month, at midnight.
                case NotificationFilterType.THIS_MONTH: return new DateTime(hoy.Year, hoy.Month, 1);
                default: return null;
            }
        }

        private IQueryable<Notificacion> Periodo(IQueryable<Notificacion> q, NotificationFilterType filterType, DateTime? fechaDesde, DateTime? fechaHasta)
        {
            // Only PERIOD uses the caller's dates. The other filters get a computed start and no
            // end, and ALL gets neither.
            var desde = filterType == NotificationFilterType.PERIOD ? fechaDesde : Desde(filterType, CommonFacade.FechaActual());
            var hasta = filterType == NotificationFilterType.PERIOD ? fechaHasta : null;
            // Both bounds are inclusive and compare the full creation date and time.
            if (desde.HasValue)
                q = q.Where(x => x.FechaCreacion >= desde.Value);
            if (hasta.HasValue)
                q = q.Where(x => x.FechaCreacion <= hasta.Value);
            return q;
        }

        /// <summary>Notifications for the caller user: his own, and his branch's that nobody took.</summary>
        private IQueryable<Notificacion> Inbox(bool mostrarCerradas)
        {
            // With no branch, -1 is used, so the branch clause matches only rows whose destination
            // branch is -1.
            long idUsuario = CallerUser.ID, idSucursal = Sucursal == null ? -1 : Sucursal.ID;
            int cerrada = (int)EstadoNotificacion.Cerrada;
            // A user sees notifications assigned to them, plus their branch's notifications that
            // nobody took. With mostrarCerradas true, closed ones are included.
            return Context.EmptyNotificacionSet.Where(x => x.IDEmpresa == Empresa.IDEmpresa &&
                (x.IDUsuarioAsignado == idUsuario || (x.IDUsuarioAsignado == null && x.IDSucursalDestino == idSucursal)) &&
                (mostrarCerradas || x.tEstadoNotificacion != cerrada));
        }

        private static List<NotificacionSelectionData> ToSelectionData(IQueryable<Notificacion> q)
        {
            // Sorting runs in the database. The mapping runs only after ToList, because the
            // mapping method can't be turned into SQL.
            return q.OrderByDescending(x => x.FechaCreacion).ToList().Select(CreateSelectionDataFromNotificacion).ToList();
        }

        public List<NotificacionSelectionData> GetNotificacionesInbox(NotificationFilterType filterType, DateTime? fechaDesde, DateTime? fechaHasta, bool mostrarCerradas)
        {
            return ToSelectionData(Periodo(Inbox(mostrarCerradas), filterType, fechaDesde, fechaHasta));
        }

        public int GetNotificacionesInboxCount()
        {
            // Counts only notifications that are not closed, with no period filter.
            return Inbox(false).Count();
        }

        public List<NotificacionSelectionData> GetLastNNotificaciones(int n)
        {
            // The n newest open notifications. Take(0) gives an empty list.
            return ToSelectionData(Inbox(false).OrderByDescending(x => x.FechaCreacion).Take(n));
        }

        /// <summary>Notifications the caller user created.</summary>
        public List<NotificacionSelectionData> GetNotificacionesOutbox(NotificationFilterType filterType, DateTime? fechaDesde, DateTime? fechaHasta)
        {
            long idUsuario = CallerUser.ID;
            // Everything the caller created in this company, closed ones included and whoever the
            // recipient is.
            return ToSelectionData(Periodo(Context.EmptyNotificacionSet.Where(x => x.IDEmpresa == Empresa.IDEmpresa && x.UsrCreacion == idUsuario),
                filterType, fechaDesde, fechaHasta));
        }
        #endregion
    }
}
