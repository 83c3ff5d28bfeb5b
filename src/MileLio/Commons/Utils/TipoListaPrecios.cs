namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de lista de precios. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoListaPrecios
    {
        PUBLICO = 0,
        MAYORISTA = 1,
        COSTO = 2
    }
}
