namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de valor de un arqueo: total de un medio de pago, movimiento manual de caja o valor especial. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoValorArqueo
    {
        MEDIO = 0,
        MANUAL = 1,
        Especial = 2
    }
}
