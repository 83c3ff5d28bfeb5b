/*
 * Holds a notification row for lists: its type, title, message, state, related entity, origin and
 * destination branches, dates and the actions taken on it, each action held as an
 * AccionNotificacionSelectionData. All values are auto-properties set from outside the class.
 * GetShortDescription passes Mensaje to Notificacion.GetShortDescription.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MileLio.Entities
{
    /// <summary>
    /// Notification row. PropertyChanged is declared so WPF can bind to it, but none of the
    /// auto-properties raise it.
    /// </summary>
    public class NotificacionSelectionData : EntitySelectionData<Notificacion>, INotifyPropertyChanged
    {
        public TipoNotificacion TipoNotificacion
        {
            get;
            set;
        }

        public string Titulo { get; set; }

        public string Mensaje { get; set; }

        public EstadoNotificacion EstadoNotificacion
        {
            get;
            set;
        }

        public EntidadNotificacion Entidad
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a notification need not point at a specific record.
        /// </summary>
        public long? IDEntidad { get; set; }

        public string Empresa { get; set; }

        /// <summary>
        /// Each branch is carried as both an optional ID and a display name.
        /// </summary>
        public long? IDSucursalOrigen { get; set; }

        public string SucursalOrigen { get; set; }

        public long? IDSucursalDestino { get; set; }

        public string SucursalDestino { get; set; }

        public string Area { get; set; }
         
        public string UsuarioAsignado { get; set; }

        public DateTime FechaNotificacion { get; set; }

        /// <summary>
        /// FechaNotificacion always has a value, while the deadline may be absent.
        /// </summary>
        public DateTime? FechaLimite { get; set; }

        /// <summary>
        /// Null until assigned, so code iterating it has to check first.
        /// </summary>
        public IEnumerable<AccionNotificacionSelectionData> Acciones { get; set; }
        
        /// <summary>
        /// The shortening rule is Notificacion.GetShortDescription's, applied to Mensaje.
        /// </summary>
        public string GetShortDescription()
        {
            return Notificacion.GetShortDescription(this.Mensaje);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

    }

    /// <summary>
    /// One action on a notification: its type, the user who took it, and their comments.
    /// </summary>
    public class AccionNotificacionSelectionData : EntitySelectionData<NotificacionAccion>
    {
        public TipoAccionNotificacion TipoAccion { get; set; }

        public string Usuario { get; set; }

        public string Comentarios { get; set; }
    }
}
