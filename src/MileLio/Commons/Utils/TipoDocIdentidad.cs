namespace MileLio.Commons.Utils
{
    /// <summary>
    /// IDs of the fixed identity document types (Tipo_Doc_Identidad rows) the business rules name.
    /// </summary>
    public enum TipoDocIdentidad
    {
        DNI = 1
    }
}
