namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// An invoice's selection data (FacturaSelectionData).
    /// </summary>
    public interface IFacturaSelectionData : IDocumentoSelectionData
    {
    }
}
