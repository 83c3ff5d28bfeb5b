namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un envío de venta (EnvioVenta.tEstado). El código no nombra ningún valor.
    /// </summary>
    public enum EstadoEnvioVenta
    {
    }
}
