/*
 * Adds validation, equality and copying to the order-SKU entity. Validate rejects a non-positive
 * Cantidad and missing Orden or SKUEmpresa references. Equals defers to the shared IsEntityEqual
 * helper. CopyTo pushes this instance's scalar values onto another instance.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;

namespace MileLio.Entities
{
    public partial class OrdenSKU : ISTEntity
    {
        #region Metodos
        #region ISTEntity Members
        /// <summary>
        /// The checks run in this order and stop at the first failure, so an entity with Cantidad 0
        /// and no Orden reports only Cantidad.
        /// </summary>
        public void Validate() 
        {
            if (Cantidad <= 0)
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Cantidad", Cantidad, "[>0]");

            // A reference passes when ReferenceNulleableID yields a value for the navigation
            // property that the lambda names.
            if (!this.ReferenceNulleableID(x => x.Orden).HasValue)
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Orden");
            if (!this.ReferenceNulleableID(x => x.SKUEmpresa).HasValue)
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "SKUEmpresa");

        }

        public List<UniqueConstraint> GetUniqueKeyProperties() 
        {
            return null;
        }
        #endregion
        #region Object Overrides
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #endregion
        /// <summary>
        /// Navigation objects are not copied, and each value goes through destino's setters.
        /// Setting IDOrden or IDSKUEmpresa clears destino's loaded Orden or SKUEmpresa when its ID
        /// differs. Setting IDOrdenSKU throws if destino is tracked and not Added.
        /// </summary>
        public void CopyTo(OrdenSKU destino)
        {
            if (destino == null)
                throw new ArgumentNullException("destino");
            destino.Cantidad = this.Cantidad;
            destino.Dato1 = this.Dato1;
            destino.Dato2 = this.Dato2;
            destino.Dato3 = this.Dato3;
            destino.Dato4 = this.Dato4;
            destino.Dato5 = this.Dato5;
            destino.Dato6 = this.Dato6;
            destino.FechaCreacion = this.FechaCreacion;
            destino.FechaModificacion = this.FechaModificacion;
            destino.IDOrden = this.IDOrden;
            destino.IDOrdenSKU = this.IDOrdenSKU;
            destino.IDSKUEmpresa = this.IDSKUEmpresa;
            destino.UsrCreacion = this.UsrCreacion;
            destino.UsrModificacion = this.UsrModificacion;
            destino.PrecioUnitario = this.PrecioUnitario;
            #endregion
        }
    }
}
