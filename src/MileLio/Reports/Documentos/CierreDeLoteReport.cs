using DevExpress.XtraReports.UI;

namespace MileLio.Reports.Documentos
{
    /// <summary>
    /// The card terminal's batch-close slip, printed on the card voucher printer; bound to a list
    /// of CierreDeLoteData, one per batch record, each with its per-card totals.
    /// </summary>
    public class CierreDeLoteReport : XtraReport
    {
    }
}
