namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Uso de una dirección. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoDireccion
    {
        ENVIO = 0,
        FACTURACION = 1
    }
}
