/*
 * Searches the company's notifications on the server. The filter is first normalized, then its
 * values are copied into locals, and a single query applies one clause per filter to load the
 * matching rows. Those rows are then turned into selection data.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Server-side notification jobs.
    /// </summary>
    internal class NotificacionesMgr : ServerBLManager
    {
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this constructor, which only hands its
        /// arguments to the base.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        internal NotificacionesMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Notifications of the company matching every filter set, newest first. The filter's
        /// nulls become -1 (not applied) and its dates the widest range; the title text matches
        /// anywhere in the title.
        /// </summary>
        internal List<NotificacionSelectionData> SearchNotificaciones(NotificacionesFilterParam filter)
        {
            // This call has to come first, because the .Value reads below assume that every
            // nullable ID and date now holds a value.
            filter.SetNullableTypesNotNull();
            // Each -1 left here switches off its clause in the query, so a stored ID of -1 cannot
            // be searched for on its own.
            long idUsuarioAsignado = filter.IDUsuarioAsignado.Value, idUsuarioCreacion = filter.IDUsuarioCreacion.Value, idArea = filter.IDArea.Value;
            long idSucursalOrigen = filter.IDSucursalOrigen.Value, idSucursalDestino = filter.IDSucursalDestino.Value;
            // Type and state stay nullable: null, not -1, switches off their clauses, and the
            // casts let them be compared with the stored int columns.
            int? tipo = (int?)filter.Tipo, estado = (int?)filter.Estado;
            // Both bounds are inclusive, so a notification created exactly at hasta is still
            // returned.
            var desde = filter.FechaCreacionDesde.Value;
            var hasta = filter.FechaCreacionHasta.Value;
            string titulo = filter.TituloMensaje;

            // Every clause takes the form "sentinel or match", so one query serves any mix of set
            // and unset filters.
            var notificaciones = Context.GetEmptyNotificacionSet()
                .Where(x => x.IDEmpresa == Empresa.IDEmpresa
                    && (idUsuarioAsignado == -1 || x.IDUsuarioAsignado == idUsuarioAsignado)
                    && (idUsuarioCreacion == -1 || x.UsrCreacion == idUsuarioCreacion)
                    && (idArea == -1 || x.IDArea == idArea)
                    && (idSucursalOrigen == -1 || x.IDSucursalOrigen == idSucursalOrigen)
                    && (idSucursalDestino == -1 || x.IDSucursalDestino == idSucursalDestino)
                    && (tipo == null || x.tTipoNotificacion == tipo)
                    && (estado == null || x.tEstadoNotificacion == estado)
                    && (titulo == null || x.Titulo.Contains(titulo))
                    && x.FechaCreacion >= desde && x.FechaCreacion <= hasta)
                .OrderByDescending(x => x.FechaCreacion)
                .ToList();

            // The mapping runs on the already loaded list, after ToList, so the query's
            // newest-first order is kept.
            return notificaciones.Select(NotificacionesCommonMgr.CreateSelectionDataFromNotificacion).ToList();
        }
    }
}
