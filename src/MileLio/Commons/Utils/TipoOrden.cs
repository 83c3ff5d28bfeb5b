namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de orden (Orden.tTipoOrden). El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoOrden
    {
        ORDEN = 0,
        REMITO_INGRESO = 1
    }
}
