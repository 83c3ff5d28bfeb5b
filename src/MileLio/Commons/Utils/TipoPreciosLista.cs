namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cómo se dan los precios de una lista. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoPreciosLista
    {
        COMUN = 0,
        PORCENTAJE = 1
    }
}
