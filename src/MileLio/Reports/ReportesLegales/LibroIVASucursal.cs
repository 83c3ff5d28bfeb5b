using DevExpress.XtraReports.UI;

namespace MileLio.Reports.ReportesLegales
{
    /// <summary>
    /// The branch VAT sub-journal, bound to a list of one LibroIVAData. Its pages are numbered
    /// from startPage on, so that it continues the legal book.
    /// </summary>
    public class LibroIVASucursal : XtraReport
    {
        public int StartPage { get; private set; }

        public LibroIVASucursal(int startPage)
        {
            StartPage = startPage;
        }
    }
}
