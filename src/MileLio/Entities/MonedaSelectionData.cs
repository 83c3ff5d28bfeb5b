/*
 * Selection data for a Moneda, with code, name and symbol; IDMoneda is a read-only alias of the
 * inherited ID.
 */
namespace MileLio.Entities
{
    public class MonedaSelectionData : EntitySelectionData<Moneda>
    {
        public long IDMoneda { get { return ID; } }

        public string Codigo { get; set; }

        public string Nombre { get; set; }

        public string Simbolo { get; set; }

        public MonedaSelectionData()
        {

        }

    }
}
