namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A payment term of an invoice (FacturaTerminoPagoSelectionData).
    /// </summary>
    public interface IFacturaTerminoPago
    {
    }
}
