namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Redondeo de precios. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoRedondeo
    {
        NINGUNO = 0,
        CENTECIMAS = 1,
        MEDIAS_DECIMAS = 2,
        DECIMAS = 3,
        CUARTOS = 4,
        MEDIOS_ENTEROS = 5,
        ENTEROS = 6,
        DECENAS = 7,
        CENTENAS = 8,
        ENTERO_ANTERIOR = 9
    }
}
