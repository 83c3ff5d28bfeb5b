/*
 * Selection data for a TalleriaProducto that also flattens its Talles into a single text.
 */
using System.Linq;
using System.Text;

namespace MileLio.Entities
{
    public class TalleriaSelectionData : EntitySelectionData<TalleriaProducto>
    {
        public string Nombre { get; set; }

        public TrackableCollection<Talle> Talles { get; set; }

        public string TallesAsString
        {
            get
            {
                var talle = "";
                // Talles must not be null. The sizes are sorted by Orden and each one is followed
                // by ", ", and the last separator is then cut; e.g. S, M and L give "S, M, L", and
                // an empty collection gives an empty string.
                var talles = Talles.OrderBy(x => x.Orden).ToList();

                StringBuilder output = new StringBuilder();

                foreach (Talle t in talles)
                {
                    output.Append(t.ToString() + ", ");
                }
                talle = output.ToString();
                if (talle.Length > 0)
                {
                    talle = talle.Substring(0, talle.Length - 2);
                }
                return talle;
            }
        }

        public TalleriaSelectionData()
        {

        }
    }
}
