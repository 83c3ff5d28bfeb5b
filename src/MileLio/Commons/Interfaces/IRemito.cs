namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Remito que se manda a imprimir.
    /// </summary>
    public interface IRemito
    {
    }
}
