namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Tipo de valor de una propiedad configurable de un <see cref="Imprimible"/>.
    /// </summary>
    public enum ImprimibleCustomPropertyType
    {
        Integer
    }
}
