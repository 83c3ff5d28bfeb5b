/*
 * Contract for one invoice line, read through getters except CodigoGTIN, TotalLinea and Descuento,
 * which also have setters and so can be changed by any holder of the interface.
 */
namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Línea de factura (artículo, vale o medio de pago que cuenta como línea).
    /// </summary>
    public interface IFacturaLinea
    {
        /// <summary>
        /// Cantidad is double, so quantities may be fractional, while the prices and totals below
        /// are decimal.
        /// </summary>
        double Cantidad { get; }
        string CodigoSKU { get; }
        string CodigoGTIN { get; set; }
        string CodigoProducto { get; }
        string CodigoImpuesto { get; }
        string NombreProducto { get; }
        string TextoLinea { get; }
        string TextoLote { get; }
        decimal Impuesto { get; }
        decimal PrecioUnitario { get; }
        decimal PrecioUnitarioImpuestoInc { get; }
        decimal PrecioLineaImpuestoInc { get; }
        decimal ImporteLinea { get; }
        decimal TotalLinea { get; set; }
        decimal TotalImpuesto { get; }
        decimal Descuento { get; set; }
        double DescuentoPromoReglas { get; }
        decimal DescuentoUsuarioYPromoReglas { get; }
        bool IsVale { get; }
        bool IsValeAutoGenerado { get; }
        bool IsValeMedioPago { get; }
    }
}
