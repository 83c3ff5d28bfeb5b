/*
 * Adds identity, equality, validation and a weekday view to the access restriction entity. Dia is
 * the public way to change the stored day, through tDia's tracked setter.
 */
namespace MileLio.Entities {
    using System;
    using System.Collections.Generic;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;


    public partial class RestriccionAccesoUsuario {

        /// <summary>
        /// Hashes by the key once one is assigned (ID &gt; 0). Before that it falls back to the
        /// default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Casts tDia to DayOfWeek, where 0 is Sunday and 6 is Saturday.
        /// </summary>
        public DayOfWeek Dia {
            get {
                return (DayOfWeek) tDia;
            }
            set {
                tDia = (int)value;
            }
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// A restriction belongs to a user, loaded or by key.
        /// </summary>
        public void Validate()
        {
            if (this.Usuario == null && this.IDUsuario == 0)
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Usuario");
        }

        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }
    }
}
