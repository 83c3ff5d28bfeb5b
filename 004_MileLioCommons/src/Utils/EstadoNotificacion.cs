namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de una notificación. El código no nombra ningún valor.
    /// </summary>
    public enum EstadoNotificacion
    {
    }
}
