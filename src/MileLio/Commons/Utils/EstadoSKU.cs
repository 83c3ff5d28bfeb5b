namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un SKU. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoSKU
    {
        HABILITADO = 0,
        BLOQUEADO_VENTA = 1
    }
}
