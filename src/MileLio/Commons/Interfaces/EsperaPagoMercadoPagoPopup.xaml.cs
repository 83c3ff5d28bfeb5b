using System.Windows;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Waits modally while the MercadoPago QR order is paid; the polling worker closes it through DialogResult.
    /// </summary>
    public partial class EsperaPagoMercadoPagoPopup : Window
    {
        public EsperaPagoMercadoPagoPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the progress text; null puts back the waiting text.
        /// </summary>
        public void SetMessage(string mensaje)
        {
            txtMensaje.Text = mensaje ?? "Esperando el pago con Mercado Pago...";
        }
    }
}
