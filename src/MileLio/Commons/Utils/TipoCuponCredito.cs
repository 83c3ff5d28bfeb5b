namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cómo se obtuvo un cupón de tarjeta. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoCuponCredito
    {
        ONLINE = 0,
        OFFLINE = 1,
        MANUAL = 2,
        SISTEMA_EXTERNO = 3
    }
}
