namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de sucursal. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoSucursal
    {
        EXCLUSIVO = 0,
        OTRO = 1,
        OUTLET = 2,
        MULTIMARCA = 3,
        INTERFAZ = 4,
        MAYORISTA = 5
    }
}
