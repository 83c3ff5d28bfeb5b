using DevExpress.XtraReports.UI;

namespace MileLio.Reports.Documentos
{
    /// <summary>
    /// The built-in goods-loan ticket, used when no layout is mapped to the POS
    /// (DocumentoCommonMgr); bound to a list of one PrestamoMercaderiaSelectionData.
    /// </summary>
    public class PrestamoReport : XtraReport
    {
    }
}
