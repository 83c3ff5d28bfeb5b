namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Conciliación de un cupón de tarjeta. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoConciliacion
    {
        SIN_CONCILIAR = 0,
        CONCILIACION_1 = 1,
        CONCILIACION_2 = 2,
        CONCILIACION_3 = 3,
        CONCILIACION_4 = 4,
        CONCILIACION_5 = 5,
        CONCILIACION_MANUAL = 6,
        CONCILIACION_MANUAL_SIN_CONTRAPARTIDA = 7
    }
}
