namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A point of sale as the commons see it.
    /// </summary>
    public interface IPOS
    {
        string Nombre { get; }
    }
}
