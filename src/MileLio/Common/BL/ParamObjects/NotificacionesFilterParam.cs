/*
 * Carries optional filters for a notification search. SetNullableTypesNotNull changes the object
 * in place: it replaces each missing ID filter with -1 and reassigns both creation-date bounds.
 * Tipo, Estado and TituloMensaje are left as given. After the call, an ID that was null can no
 * longer be told apart from one explicitly set to -1.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Common.BL.ParamObjects
{
    public class NotificacionesFilterParam
    {
        public long? IDUsuarioAsignado { get; set; }
        public long? IDUsuarioCreacion { get; set; }
        public long? IDArea { get; set; }
        public TipoNotificacion? Tipo { get; set; }
        public EstadoNotificacion? Estado { get; set; }

        public DateTime? FechaCreacionDesde { get; set; }
        public DateTime? FechaCreacionHasta { get; set; }
        public long? IDSucursalOrigen { get; set; }
        public long? IDSucursalDestino { get; set; }

        public string TituloMensaje { get; set; }

        public void SetNullableTypesNotNull()
        {
            if (IDUsuarioAsignado == null)
                IDUsuarioAsignado = -1;
            if (IDUsuarioCreacion == null)
                IDUsuarioCreacion = -1;
            if (IDArea == null)
                IDArea = -1;
            if (IDUsuarioAsignado == null)
                IDUsuarioAsignado = -1;
            if (IDSucursalOrigen == null)
                IDSucursalOrigen = -1;
            if (IDSucursalDestino == null)
                IDSucursalDestino = -1;
            // Both bounds are reassigned through DateTimeUtil whether or not they were set, so
            // calling the method again passes the already adjusted dates back through the same
            // helpers.
            FechaCreacionDesde = DateTimeUtil.GetDateFloorOrMinDate(FechaCreacionDesde);
            FechaCreacionHasta = DateTimeUtil.GetDateCeilingOrMaxDate(FechaCreacionHasta);
        }
    }
}
