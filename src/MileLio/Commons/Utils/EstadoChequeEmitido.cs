namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un cheque emitido. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoChequeEmitido
    {
        CARTERA = 0,
        DEPOSITADO = 1,
        CUSTODIA = 2,
        COBRADO = 3
    }
}
