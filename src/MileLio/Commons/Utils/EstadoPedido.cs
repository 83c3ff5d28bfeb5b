namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un pedido. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoPedido
    {
        NUEVO = 0,
        CONFIRMADO_SOLICITANTE = 1,
        PENDIENTE = 2,
        REMITIDO = 3,
        CANCELADO = 4,
        CERRADO = 5,
        PENDIENTE_BACKORDER = 6,
        PENDIENTE_SERVIDO = 7
    }
}
