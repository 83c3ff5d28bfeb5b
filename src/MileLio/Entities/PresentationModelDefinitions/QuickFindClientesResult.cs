/*
 * Shared contact and tax-identity fields of a customer quick-search result.
 */
namespace MileLio.Entities.PresentationModelDefinitions {
    public class QuickFindClientesResult {
        public string Email { get; set; }

        public string Telefono { get; set; }

        public string Rut { get; set; }

        public string RazonSocial { get; set; }
    }
}
