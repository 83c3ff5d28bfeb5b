namespace MileLio.Entities
{
    using System.Data.Entity.Core.Objects.DataClasses;
    using MileLio.Commons.Utils;


    public partial class ResumenStockActual {

        /// <summary>
        /// The summary is computed from stock movements; it has nothing to check.
        /// </summary>
        public void Validate()
        {
        }

        System.Collections.Generic.List<UniqueConstraint> MileLio.Commons.Interfaces.ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Key hash. Built from the same key parts that Equals compares, so equal instances
        /// give the same hash in hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (this.IDSKUEmpresa.GetHashCode() * 397) ^ this.IDSucursal.GetHashCode();
            }
        }

        public override bool Equals(object o)
        {
            ResumenStockActual other = o as ResumenStockActual;
            if (other == null)
            {
                return false;
            }
            // Two rows are equal when both key parts match, for example SKU 10 at branch 2 equals
            // another SKU 10 at branch 2, whatever CantActual holds.
            return this.IDSKUEmpresa == other.IDSKUEmpresa &&
                this.IDSucursal == other.IDSucursal;
        }
    }
}
