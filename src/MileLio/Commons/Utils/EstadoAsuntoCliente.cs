namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un asunto de cliente (AsuntoCliente.tEstado).
    /// </summary>
    public enum EstadoAsuntoCliente
    {
        Pendiente = 0,
        Cerrado = 1
    }
}
