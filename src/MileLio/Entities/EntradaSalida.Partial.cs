/*
 * Adds domain behaviour to the EntradaSalida entity declared in the other partial file. Validate
 * checks a record before it is saved and copies Entrada into FechaHora. The computed properties
 * work out open or closed status and worked time from Entrada and Salida. HorasTrabajadas and
 * TiempoTrabajado both return null for a record that is still open or whose TipoEmpleado reference
 * resolves to no ID.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    public partial class EntradaSalida :  ISTAuditableEntity
    {
        /// <summary>
        /// Defaults to true; backs ActiveForReplication in the other partial file.
        /// </summary>
        private bool _activeForReplication = true;

        public EntradaSalida()
            : base()
        {
            ActiveForReplication = true;
        }

        public void Validate()
        {
            // Either a saved user ID or an attached Usuario object satisfies the user requirement.
            if (IDUsuario == 0 && Usuario == null) throw new InvalidPropertyValueException(this, nameof(Usuario));
            if (Salida.HasValue && Salida < Entrada) throw new InvalidPropertyValueException(this, nameof(Salida), Salida, ">=" + Entrada.ToString());
            if (!StringUtils.IsNullOrWhiteSpace(ComentariosRegistro) && ComentariosRegistro.Length > 500) throw new InvalidPropertyValueException(this, nameof(ComentariosRegistro), ComentariosRegistro.Length, 500);
            //La fecha es requerida para la sincronización.
            if (FechaHora != Entrada) FechaHora = Entrada;
        }

        public override string ToString()
        {
            return Usuario?.ToString() + " @ " + Sucursal?.ToString() + " " + Entrada.ToString() + " - " + Salida.ToString();
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);//resuelve el tema de los proxys 
        }

        public bool EsRegistroFalta
        {
            get
            {
                return this.ReferenceNulleableID(x => x.TipoEmpleado) == null;
            }
        }

        public bool Cerrada => Salida.HasValue;

        public double? HorasTrabajadas
        {
            get
            {
                if(!Cerrada) return null;
                if (EsRegistroFalta) return null;
                // Rounded to two decimals: 08:00 to 16:20 is 8.333… hours, returned as 8.33.
                return Math.Round(Salida.Value.Subtract(Entrada).TotalHours, 2);
            }
        }


        public TimeSpan? TiempoTrabajado
        {
            get
            {
                if (!Cerrada) return null;
                if (EsRegistroFalta) return null;
                var span = Salida.Value.Subtract(Entrada);
                // Seconds and smaller parts are dropped, so 7:59:45 becomes 7:59.
                return new TimeSpan(span.Hours, span.Minutes, 0);
            }
        }
    }
}
