using System.Windows;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Waits modally while the CalroFen order is paid; the polling worker closes it through DialogResult.
    /// </summary>
    public partial class EsperaPagoCalroFenPopup : Window
    {
        public EsperaPagoCalroFenPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the progress text; null puts back the waiting text.
        /// </summary>
        public void SetMessage(string mensaje)
        {
            txtMensaje.Text = mensaje ?? "Esperando el pago con CalroFen...";
        }
    }
}
