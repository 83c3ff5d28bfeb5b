namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Entidad a la que se refiere una notificación.
    /// </summary>
    public enum EntidadNotificacion
    {
        Remito = 0
    }
}
