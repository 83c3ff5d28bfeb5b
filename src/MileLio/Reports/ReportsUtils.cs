using System.IO;
using System.Text;
using DevExpress.XtraReports.UI;

namespace MileLio.Reports
{
    /// <summary>
    /// Loads the report layouts stored in the database (ReporteLayout.Layout) into reports.
    /// </summary>
    public static class ReportsUtils
    {
        public static void LoadLayout(string layout, XtraReport report)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(layout ?? "")))
            {
                report.LoadLayout(stream);
            }
        }
    }
}
