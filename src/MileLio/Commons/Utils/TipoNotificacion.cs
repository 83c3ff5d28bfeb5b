namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de una notificación.
    /// </summary>
    public enum TipoNotificacion
    {
        Informacion = 0,
        AccionRequerida = 1,
        ARecibirMercaderia = 2,
        RemitosAImprimirEntregar = 3
    }
}
