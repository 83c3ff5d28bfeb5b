namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cómo se muestra el producto en la rotación de stock. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum MostrarProductoRotStock
    {
        COD_PRODUCTO = 0,
        NOMBRE_PRODUCTO = 1,
        COD_NOMBRE_PRODUCTO = 2
    }
}
