namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de un reporte (ReporteLayout.tTipo). El código no nombra ningún valor.
    /// </summary>
    public enum TipoReporte
    {
    }
}
