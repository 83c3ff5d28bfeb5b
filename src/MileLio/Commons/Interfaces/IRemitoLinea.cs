/*
 * Delivery-note line contract whose money amounts are nullable decimals, so callers must handle
 * missing amount, tax and total values.
 */
namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Línea de remito.
    /// </summary>
    public interface IRemitoLinea
    {
        long IDSKUEmpresa { get; }
        double Cantidad { get; }
        string CodigoSKU { get; }
        string CodigoProducto { get; }
        decimal? ImporteLinea { get; }
        decimal? TotalImpuestos { get; }
        decimal? TotalLinea { get; }
    }
}
