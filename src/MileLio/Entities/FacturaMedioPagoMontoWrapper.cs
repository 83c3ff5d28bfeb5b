/*
 * Wraps a FacturaMedioPago so its amount can be read and changed and its currency read, and
 * formats that amount for display. Writes to Monto go straight to the wrapped object.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
   public class FacturaMedioPagoMontoWrapper
    {
        private FacturaMedioPago FMP;

        public FacturaMedioPagoMontoWrapper(FacturaMedioPago fmp)
        {
            FMP = fmp;
        }

        public decimal Monto 
        {
            get
            {
                return FMP.Monto;
            }
            set
            {
                FMP.Monto = value;
            }
        }

        public Moneda Moneda 
        {
            get
            {
                return FMP.Moneda;
            }
        }

        public override string ToString()
        {
            // Points show no currency symbol and drop zero decimals, so 1500 gives "1,500 ptos.".
            // Other types put the currency symbol and a space before two fixed decimals.
            if (FMP.TipoMPago != TipoMPago.Puntos)
                return string.Format(this.Moneda.Simbolo + " {0:0,0.00}", Monto);
            else
                return string.Format("{0:0,#.##} ptos.", Monto);
        }
    }
}
