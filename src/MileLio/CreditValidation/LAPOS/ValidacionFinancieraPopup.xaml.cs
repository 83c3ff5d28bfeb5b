/*
 * Popup content that DoQuery displays while a terminal operation runs, showing the amount, the
 * instalments and an offline notice. DoQuery calls SetOnline on each retry so the notice follows
 * the current mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MileLio.CreditValidation.LAPOS
{
    /// <summary>
    /// Interaction logic for ValidacionFinancieraPopup.xaml
    /// </summary>
    public partial class ValidacionFinancieraPopup : UserControl
    {
        public ValidacionFinancieraPopup(string codigoMoneda, decimal monto, int cuotas, bool online)
        {
            InitializeComponent();
            // Shows the currency code, then the amount with group separators and two decimals in
            // the current culture, so 1234.5 shows as 1,234.50.
            this.txtMonto.Text = String.Format("{0} {1:0,0.00}", codigoMoneda, monto);
            this.txtCuotas.Text = cuotas.ToString();
            this.SetOnline(online);
        }

        public void SetOnline(bool online)
        {
            // The notice is visible only when online is false, and the layout calls make the
            // change show before the synchronous terminal call runs.
            txtOffLine.Visibility = online ? Visibility.Collapsed : Visibility.Visible;
            this.txtOffLine.UpdateLayout();
            this.UpdateLayout();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
