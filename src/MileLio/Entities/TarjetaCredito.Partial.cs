/*
 * Adds validation, identity and ordering to the credit card entity whose tracked properties are
 * declared in its other partial part. Validate normalises Codigo and Nombre in place and throws if
 * either ends up empty. GetUniqueKeyProperties declares which column sets must be unique, and
 * Equals and CompareTo give identity and name ordering.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;

namespace MileLio.Entities
{
    public partial class TarjetaCredito : ISTAuditableEntity, ISTEntity, IComparable
    {
        public TarjetaCredito() : base()
        {
            // The field already defaults to 0, so the setter's equality guard leaves the change
            // tracker untouched here.
            this.CostoTransaccion = 0;
        }

        /// <summary>
        /// Typed view over the integer tTipo column, converted by plain casts in both directions.
        /// </summary>
        public TipoTarjeta TipoTarjeta
        {
            get { return (TipoTarjeta)this.tTipo; }
            set { this.tTipo = (int)value; }
        }

        /// <summary>
        /// Triggers code for replacing values when the entity is created in an unchecked fashion, i.e. without the ORM actually executing the reported changes.
        /// </summary>
        public void Validate()
        {
            // Only trims
            Nombre = this.Nombre.TrimOrEmpty();
            // Example: " visa gold " becomes "VISA_GOLD".
            Codigo = this.Codigo.TrimOrEmpty().ToUpper().Replace(" ", "_");

            // Checked after normalising, so a whitespace-only code or name is rejected too.
            if (String.IsNullOrEmpty(Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");

            if (String.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return this.Codigo + " - " + this.Nombre;
        }

        /// <summary>
        /// Implementa el método GetUniqueKeyProperties
        /// </summary>
        /// <returns>Las columnas del índice único de la tabla</returns>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var result = new List<UniqueConstraint>();
            // Codigo must be unique together with tTipo, while Nombre must be unique on its own.
            result.Add(new UniqueConstraint<TarjetaCredito>(null, x => x.Codigo, x=>x.tTipo));
            result.Add(new UniqueConstraint<TarjetaCredito>(null, x => x.Nombre));
            return result;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        public int CompareTo(object obj)
        {
            if (obj is TarjetaCredito)
            {
                var tarjeta = (TarjetaCredito)obj;
                if (tarjeta == null)
                    return -1;

                // Cards are ordered by Nombre, and two distinct cards with the same name give -1,
                // so 0 means the same entity.
                int res = this.Nombre.CompareTo(tarjeta.Nombre);
                if (res == 0 && !this.Equals(tarjeta))
                    res = -1;

                return res;
            }
            else
            {
                // Any non-card object compares as 1 unless Equals reports it equal.
                if (!this.Equals(obj))
                    return 1;

                return 0;
            }
        }
    }
}
