/*
 * Quick-search result for a retail customer, adding document and full name.
 */
namespace MileLio.Entities.PresentationModelDefinitions {
    public class QuickFindClientesRetailResult : QuickFindClientesResult {
        public string DocumentoIdentidad { get; set; }

        public string FullNombre { get; set; }
    }
}
