namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un inventario (Inventario.tEstado). El código no nombra ningún valor.
    /// </summary>
    public enum EstadoInventario
    {
    }
}
