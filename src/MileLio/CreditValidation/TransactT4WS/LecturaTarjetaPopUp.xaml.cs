using System.Windows;

namespace MileLio.CreditValidation.TransactT4WS
{
    /// <summary>
    /// Waits modally while the TransAct V4 service reads the card, posts the transaction or closes the batch; the worker closes it through DialogResult.
    /// </summary>
    public partial class LecturaTarjetaPopUp : Window
    {
        public LecturaTarjetaPopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the progress text; null puts back the waiting text.
        /// </summary>
        public void SetMessage(string mensaje)
        {
            txtMensaje.Text = mensaje ?? "Procesando...";
        }
    }
}
