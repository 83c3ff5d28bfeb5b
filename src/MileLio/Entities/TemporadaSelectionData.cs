/*
 * Selection row for a Temporada, with code and name; ToString shows the name.
 */
namespace MileLio.Entities
{
    public class TemporadaSelectionData : EntitySelectionData<Temporada>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }

        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
