namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un remito. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoRemito
    {
        NUEVO = 0,
        CONFIRMADO = 1,
        SURTIDO = 2,
        ENVIADO = 3,
        RECEPCIONADO_SIN_DIF = 4,
        RECEPCIONADO_CON_DIF = 5,
        RESUELTO = 6
    }
}
