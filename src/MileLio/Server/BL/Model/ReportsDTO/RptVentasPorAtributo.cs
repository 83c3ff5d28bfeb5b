/*
 * Sales row for one attribute value in one currency, with its units and amount.
 */
using MileLio.Server.BL;


namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptVentasPorAtributo
    {
        public string MonedaNombre { get; set; }
        public string MonedaSimbolo { get; set; }
        public long MonedaID { get; set; }

        public long IdValor { get; set; }
        public string NombreValor { get; set; }
        public double Unidades { get; set; }
        public decimal Importe { get; set; }

        public override string ToString()
        {
            // Returns the symbol when it is set; if it is null, returns the currency id followed
            // by the amount.
            return this.MonedaSimbolo ?? ("ID_moneda:" + this.MonedaID.ToString() + " " + this.Importe.ToString());
        }
    }
}
