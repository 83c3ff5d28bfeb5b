/*
 * Selection row for a FallaMercaderia record, holding its Falla text and Tipo.
 */
namespace MileLio.Entities
{
    public class FallaMercaderiaSelectionData:EntitySelectionData<FallaMercaderia>
    {
        public string Falla { get; set; }
        public string Tipo { get; set; }
    }
}
