// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI.XtraReport), which cannot be had here.
// Only the members the project calls. A layout is kept as given; printing and preview need the real
// DevExpress printing system and throw NotSupportedException.
using System;
using System.IO;
using System.Net.Mail;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : IDisposable
    {
        public object DataSource { get; set; }
        public bool RequestParameters { get; set; } = true;
        public bool ShowPrintMarginsWarning { get; set; } = true;
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        /// <summary>The layout last loaded, as given.</summary>
        public byte[] Layout { get; private set; }
        /// <summary>True once CreateDocument has run.</summary>
        public bool DocumentCreated { get; private set; }

        public void LoadLayout(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Layout = ms.ToArray();
            }
        }

        public void CreateDocument()
        {
            DocumentCreated = true;
        }

        public void Print(string printerName)
        {
            throw new NotSupportedException("Printing to '" + printerName + "' needs DevExpress XtraReports, which this build does not have.");
        }

        public void ShowPreviewDialog()
        {
            throw new NotSupportedException("The report preview needs DevExpress XtraReports, which this build does not have.");
        }

        /// <summary>A mail from 'from' to 'to' with the given subject; the report itself is not rendered.</summary>
        public MailMessage ExportToMail(string from, string to, string subject)
        {
            return new MailMessage(from, to) { Subject = subject };
        }

        public void Dispose()
        {
        }
    }
}
