/*
 * Projection of a Factura that carries the full Factura entity.
 */
namespace MileLio.Entities
{
    public class FacturaSimulacionSelectionData : EntitySelectionData<Factura>
    {
        public Factura Factura { get; set; }
    }
}
