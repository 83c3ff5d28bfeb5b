namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cómo se muestra el SKU en la rotación de stock. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum MostrarSKURotStock
    {
        COD_INTERNO = 0,
        TALLE_COLOR = 1,
        CODINTERNO_TALLE_COLOR = 2
    }
}
