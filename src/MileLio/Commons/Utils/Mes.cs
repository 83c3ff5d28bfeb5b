namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Mes del año. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum Mes
    {
        ENERO = 0,
        FEBRERO = 1,
        MARZO = 2,
        ABRIL = 3,
        MAYO = 4,
        JUNIO = 5,
        JULIO = 6,
        AGOSTO = 7,
        SETIEMBRE = 8,
        OCTUBRE = 9,
        NOVIEMBRE = 10,
        DICIEMBRE = 11
    }
}
