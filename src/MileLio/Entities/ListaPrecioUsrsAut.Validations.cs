using System.Collections.Generic;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public partial class ListaPrecioUsrsAut
    {
        /// <summary>
        /// An authorization needs its price list and its user, loaded or by key.
        /// </summary>
        public void Validate()
        {
            if (this.ListaPrecio == null && this.IDListaPrecio == 0)
                throw new InvalidPropertyValueException(this, "ListaPrecio");
            if (this.Usuario == null && this.IDUsuario == 0)
                throw new InvalidPropertyValueException(this, "Usuario");
            this.Comentarios = StringUtils.TrimOrEmpty(this.Comentarios);
        }

        /// <summary>
        /// The key (price list, user) is the only unique constraint.
        /// </summary>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }
    }
}
