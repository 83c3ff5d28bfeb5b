namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de datos de un formato de importación. El código no nombra ningún valor.
    /// </summary>
    public enum DataImportType
    {
    }
}
