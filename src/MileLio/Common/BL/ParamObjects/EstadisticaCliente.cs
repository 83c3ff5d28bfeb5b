/*
 * Holds a customer's sales counts and net amount, and derives net items, average ticket and
 * average product price from them.
 */
namespace MileLio.Common.BL.ParamObjects
{
    public class EstadisticaCliente
    {
        public long TotalArtVentas { get; set; }

        public long TotalArtDevoluciones { get; set; }

        public long TotalArtNeto { get { return TotalArtVentas - TotalArtDevoluciones; } }

        public decimal TotalImporteNeto { get; set; }

        public int TotalFacutras { get; set; }

        public decimal TicketPromedio
        {
            get
            {
                // With no invoices the average is 0 instead of a division by zero. For example,
                // 1000 over 4 invoices gives 250.
                if (TotalFacutras == 0)
                    return 0;
                return TotalImporteNeto / TotalFacutras;
            }
        }

        public decimal ProductoPrecioPromedio
        {
            get
            {
                // Divides by net items, not by invoices, and returns 0 when either count is zero.
                // For example, 10 sold and 2 returned with 800 net gives 100.
                if (TotalFacutras == 0 || TotalArtNeto == 0)
                    return 0;
                return TotalImporteNeto / TotalArtNeto;
            }
        }
    }
}
