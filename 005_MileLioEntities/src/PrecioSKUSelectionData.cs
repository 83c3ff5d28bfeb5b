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
}
