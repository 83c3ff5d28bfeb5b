/*
 * Selection-list row for an Area, carrying only its code and name.
 */
namespace MileLio.Entities
{
    public class AreaSelectionData:EntitySelectionData<Area>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }
}
