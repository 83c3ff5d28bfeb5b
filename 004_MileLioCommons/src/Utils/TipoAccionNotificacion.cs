namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de una acción de notificación. El código no nombra ningún valor.
    /// </summary>
    public enum TipoAccionNotificacion
    {
    }
}
