using DevExpress.XtraReports.UI;

namespace MileLio.Common.BL
{
    /// <summary>
    /// The built-in cash-closing report, bound to a list of one CierreDeCajaData.
    /// </summary>
    public class CierreDeCajaReport : XtraReport
    {
    }
}
