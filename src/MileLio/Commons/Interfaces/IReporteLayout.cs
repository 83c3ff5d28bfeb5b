using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Un reporte que se puede listar y abrir: uno incluido en la aplicación o un diseño guardado
    /// en la base (ReporteLayout).
    /// </summary>
    public interface IReporteLayout
    {
        string Nombre { get; }
        TipoReporte TipoReporte { get; }
        /// <summary>Hay un diseño guardado en la base para este reporte incluido.</summary>
        bool DesdeBD { get; set; }
    }
}
