/*
 * Pairs a SKU with a price and a tax rate, and stores the tax-inclusive price, computed once in
 * the constructor.
 */
using MileLio.Entities;

namespace MileLio.Common.BL.ParamObjects
{
    public class PrecioRealSKU
    {
        public SKUEmpresa SKUEmpresa { get; set; }
        public decimal Precio { get; set; }
        public double Impuesto { get; set; }
        public decimal PrecioMasIVA { get; set; }

        public PrecioRealSKU(SKUEmpresa sku, decimal precio, double impuesto)
        {
            this.Precio = precio;
            this.SKUEmpresa = sku;
            this.Impuesto = impuesto;
            // For example, price 100 with tax 22 gives 100 × (1 + 22/100) = 122. Changing Precio
            // or Impuesto afterwards does not update PrecioMasIVA.
            this.PrecioMasIVA = Precio * (decimal.One + (decimal)Impuesto / 100);
        }

        public PrecioRealSKU(SKUEmpresa sku, decimal? precio, double impuesto)
        {
            // With a null price nothing is assigned, not even the SKU or the tax, so every
            // property keeps its default value.
            if (precio.HasValue)
            {
                this.Precio = precio.Value;
                this.SKUEmpresa = sku;
                this.Impuesto = impuesto;
                this.PrecioMasIVA = Precio * (decimal.One + (decimal)Impuesto / 100);
            }
        }
    }
}
