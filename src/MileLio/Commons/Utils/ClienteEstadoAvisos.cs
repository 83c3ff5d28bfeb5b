namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de avisos de deuda de un cliente. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum ClienteEstadoAvisos
    {
        OK = 0,
        PRIMER_AVISO = 1,
        SEGUNDO_AVISO = 2,
        CLEARING = 3
    }
}
