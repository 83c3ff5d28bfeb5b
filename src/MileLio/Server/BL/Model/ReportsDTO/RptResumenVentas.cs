/*
 * Sales summary row for one company, branch and currency, with units, total amount and tax.
 */
using MileLio.Server.BL;


namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptResumenVentas
    {
        public string EmpresaNombre { get; set; }
        public long EmpresaID { get; set; }

        public string SucursalNombre { get; set; }
        public string SucursalCodigo {  get; set; }
        public long SucursalID { get; set; }

        public string MonedaNombre { get; set; }
        public string MonedaSimbolo { get; set; }
        public long MonedaID { get; set; }

        public long Unidades { get; set; }
        public decimal Importe { get; set; }
        /// <summary>
        /// Computed on each read, not stored: Importe 121 with TotalImpuesto 21 gives 100.
        /// </summary>
        public decimal ImporteSinIva { get { return this.Importe - this.TotalImpuesto; } }
        public decimal TotalImpuesto { get; set; }

        public override string ToString()
        {
            // Returns the currency symbol when it is set. Only a null symbol falls back to the
            // currency id followed by the amount.
            return this.MonedaSimbolo ?? ("ID_moneda:" + this.MonedaID.ToString() + " " + this.Importe.ToString());
        }
    }
}
