/*
 * Extends the invoice line with four more decimal amounts, for IVA-inclusive prices and for totals
 * with the invoice discount applied.
 */
namespace MileLio.Entities.Utils
{
	public class MyFacturaLineaDTO_V1 : MyFacturaLineaDTO
	{
		public decimal PrecioUnitarioIVAINC { get; set; }
		public decimal TotalLineaConDtoFactura { get; set; }
		public decimal TotalLineaConDtoFacturaSINIVA { get; set; }
		public decimal PrecioUnitarioPagadoIVAInc { get; set; }
	}
}
