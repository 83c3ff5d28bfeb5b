/*
 * Quick-search result for a wholesale customer, adding code and name.
 */
namespace MileLio.Entities.PresentationModelDefinitions {
    public class QuickFindClientesMayoristasResult : QuickFindClientesResult {
        public string Codigo { get; set; }

        public string Nombre { get; set; }
    }
}
