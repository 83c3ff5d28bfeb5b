namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Modo de impresión de un tipo de documento (TipoDocumento.tModoImpresion).
    /// </summary>
    public enum ModoImpresion
    {
        NoDefinida = 0,
        Print = 1,
        NoImprimible = 2
    }
}
