namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Sincronización al cerrar la aplicación. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum ModoSincronizacionAlCerrar
    {
        SINCRONIZAR_SIEMPRE = 0,
        PREGUNTAR = 1,
        CERRAR_SIN_SINCRONIZAR = 2
    }
}
