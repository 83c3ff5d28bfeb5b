namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Acción hecha sobre una notificación (NotificacionAccion.tTipoAccion).
    /// </summary>
    public enum TipoAccionNotificacion
    {
        Tomar = 0,
        Cerrar = 1,
        Reabrir = 2,
        CambioUsuarioAsignado = 3
    }
}
