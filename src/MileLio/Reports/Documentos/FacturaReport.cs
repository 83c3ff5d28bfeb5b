using DevExpress.XtraReports.UI;

namespace MileLio.Reports.Documentos
{
    /// <summary>
    /// The built-in invoice report. Its assembly is the one scanned for built-in report layouts
    /// (DocumentoCommonMgr.GetAllReporteLayout).
    /// </summary>
    public class FacturaReport : XtraReport
    {
    }
}
