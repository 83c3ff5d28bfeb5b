using System.Collections.Generic;
using MileLio.Entities.Attributes;

namespace MileLio.Entities
{
    /// <summary>
    /// Price of one SKU in one price list. The Original values hold the price and percentage as
    /// loaded, for comparison after edits.
    /// </summary>
    public class PrecioSKUSelectionData : EntitySelectionData<PrecioSKU>
    {
        [SourceEntityProperty("ListaPrecio", "IDListaPrecio")]
        public long IDListaPrecio { get; set; }

        [SourceEntityProperty("SKUEmpresa", "IDSKUEmpresa")]
        public long IDSKUEmpresa { get; set; }

        [SourceEntityProperty("Porcentaje")]
        public double Porcentaje { get; set; }

        public double OriginalPorcentaje { get; set; }

        [SourceEntityProperty("Precio")]
        public decimal Precio { get; set; }

        public decimal OriginalPrecio { get; set; }

        public ConfiguracionEstadoPrecio Estado { get; set; }

        // Branch the price is for; null applies to every branch.
        public long? IDSucursal { get; set; }

        /// <summary>
        /// Price with tax added, e.g. 100 at a 22 rate gives 100 * 1.22 = 122. This throws when
        /// SKUEmpresa is null.
        /// </summary>
        public decimal PrecioMasIVA
        {
            get
            {
                return this.Precio * (decimal.One  + (decimal)this.SKUEmpresa.ImpuestoTasa /100);
            }
        }

        public SKUEmpresaSelectionData SKUEmpresa { get; set; }

        public ListaPrecioSelectionData ListaPrecio { get; set; }

        public override string ToString()
        {
            return this.SKUEmpresa?.ToString() + " $ " + this.Precio.ToString();
        }
    }

    /// <summary>State of a price: in force, or not yet (a price of a future list).</summary>
    public enum ConfiguracionEstadoPrecio
    {
        Vigente = 0,
        NoVigente = 1
    }

    public static class PrecioSKUSelectionDataExtensions
    {
        /// <summary>The price keyed by its list; a SKU without price gives an empty dictionary.</summary>
        public static Dictionary<long, PrecioSKUSelectionData> GetDictionaryPreciosList(this PrecioSKUSelectionData precio)
        {
            var res = new Dictionary<long, PrecioSKUSelectionData>();
            if (precio != null) res.Add(precio.IDListaPrecio, precio);
            return res;
        }
    }
}
