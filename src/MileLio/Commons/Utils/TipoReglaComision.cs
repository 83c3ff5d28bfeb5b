namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de regla de comisiones. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoReglaComision
    {
        FACTURA_VENDEDOR = 0,
        MES_VENDEDOR = 1,
        FACTURA_ENCARGADO = 2,
        MES_ENCARGADO = 3
    }
}
