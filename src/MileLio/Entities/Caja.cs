/*
 * Adds equality, validation and display text to the Caja entity. Validation rewrites NombreCaja,
 * then rejects an empty result. ToString shows that name.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;

    public partial class Caja : ISTEntity
    {
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #region ISTEntity

        void ISTEntity.Validate()
        {
            // This goes through the setter, so a changed name is recorded by the change tracker
            // and can mark the entity Modified before the check below runs.
            this.NombreCaja = this.NombreCaja.TrimOrEmpty();
            if (string.IsNullOrEmpty(this.NombreCaja))
            {
                throw new InvalidPropertyValueException(this, "NombreCaja");
            }
        }

        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }

        #endregion

        #region ToString

        public override String ToString()
        {
            return this.NombreCaja;
        }

        #endregion

    }
}
