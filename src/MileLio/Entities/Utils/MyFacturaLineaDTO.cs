/*
 * Invoice line transfer object holding a unit price, discounts, quantity and line total. It can be
 * created empty and filled through its properties, or filled in one constructor call.
 */
using System;

namespace MileLio.Entities.Utils
{
    public class MyFacturaLineaDTO
    {

        public long IDFacturaLineaDTO { get; set; }
        public long IDSKUEmpresa { get; set; }
        public Decimal PrecioUnitario { get; set; }
        public Decimal Descuento { get; set; }
        public double DescuentoPromoReglas { get; set; }
        public double Cantidad { get; set; }
        public Decimal TotalLinea { get; set; }

        public MyFacturaLineaDTO() { }
        /// <summary>
        /// Cantidad arrives as an int and is widened to the double property. DescuentoPromoReglas
        /// also stays double, while the money amounts are decimal.
        /// </summary>
        public MyFacturaLineaDTO(long IDFacturaLineaDTO, long IDSKUEmpresa, decimal PrecioUnitario, decimal Descuento, double DescuentoPromoReglas, int Cantidad, decimal TotalLinea)
        {
            this.IDFacturaLineaDTO = IDFacturaLineaDTO;
            this.IDSKUEmpresa = IDSKUEmpresa;
            this.PrecioUnitario = PrecioUnitario;
            this.Descuento = Descuento;
            this.DescuentoPromoReglas= DescuentoPromoReglas;
            this.Cantidad = Cantidad;
            this.TotalLinea = TotalLinea;
        }

    }
}
