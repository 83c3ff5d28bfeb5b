namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Prioridad de un pedido (Pedido.tPrioridad). Solo se nombra Normal.
    /// </summary>
    public enum Prioridad
    {
        Normal = 0
    }
}
