/*
 * Adds identity, a constructor default and business-rule checks to the change-tracked branch
 * category entity. Hashing keys off ID, and ToString shows the linked Sucursal. Validate throws on
 * the first rule that fails, so each call reports only one fault.
 */
using System;
using System.Collections.Generic;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    public partial class CategoriaClienteRetailSucursal 
    {

    	#region [ HashCode ]

        /// <summary>
        /// An entity with ID 7 hashes to 7; an unsaved one with ID 0 uses the object hash, so its
        /// hash changes once a key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        #endregion

        #region [ Constructors ]

        public CategoriaClienteRetailSucursal()
        {
            this.Descuento = 0;
        }
        
        #endregion

        #region [ Validations ]

        public void Validate() 
        {
            // A branch passes either as a linked object or as a nonzero IDSucursal alone.
            if (this.Sucursal == null && this.IDSucursal == 0)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }

            // Both bounds are inclusive: 100 passes, 100.5 throws.
            if (this.Descuento < 0 || this.Descuento > 100)
            {
                throw new InvalidPropertyValueException(this, "Descuento", this.Descuento, "[0..100]");
            }

            // A null CreditoMaximo compares false against 0, so it passes.
            if (this.CreditoMaximo < 0)
            {
                throw new InvalidPropertyValueException(this, "CreditoMaximo", this.CreditoMaximo, "[0..]");
            }

            if (this.LimiteCompraMonto < 0)
            {
                throw new InvalidPropertyValueException(this, "LimiteCompraMonto", this.LimiteCompraMonto, "[0..]");
            }

            if (this.LimiteCompraUnidades < 0)
            {
                throw new InvalidPropertyValueException(this, "LimiteCompraUnidades", this.LimiteCompraUnidades, "[0..]");
            }
        }

    	#endregion

        #region [ Unique Constraints ]

        //NConUnique Implementation
        public List<UniqueConstraint> GetUniqueKeyProperties() 
        {
            // Null here declares no unique-key constraints.
            return null;
        }

        #endregion


        #region [ Equals ]

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #endregion

        #region [ ToString ]

        public override string ToString()
        {
            // An empty string is returned when only IDSucursal is set and no Sucursal object is
            // linked.
            if (this.Sucursal != null)
            {
                return this.Sucursal.ToString();
            }
            else
            {
                return "";
            }
        }
    	#endregion
        
    }

}
