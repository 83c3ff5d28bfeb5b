namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de una orden web. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum OrdenWebEstado
    {
        PENDIENTE = 0,
        ASIGNADO = 1,
        EN_TRANSITO = 2,
        PRONTO_RETIRO = 3,
        FINALIZADA = 4,
        REQUIERE_ATENCION = 5,
        CANCELADA = 6
    }
}
