namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Temporalidad de un producto (Producto.tTemporalidad), con los valores que declara el formato de importación de productos. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TemporalidadProducto
    {
        MODA_CONTINUO = 0,
        BASICO = 1,
        MODA = 2
    }
}
