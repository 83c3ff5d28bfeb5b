namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de una notificación. NotificacionesCommonMgr la abre, la asigna al tomarla y la cierra.
    /// </summary>
    public enum EstadoNotificacion
    {
        Abierta = 0,
        Tomada = 1,
        Cerrada = 2
    }
}
