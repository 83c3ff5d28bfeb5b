/*
 * Lets the user choose card or QR code mode, stores the choice as a string, then hides itself and
 * closes the Window that directly contains it, so the caller reads the choice after that window
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MileLio.CreditValidation.Torterel
{
    /// <summary>
    /// Lógica de interacción para OperationMethodPopup.xaml
    /// </summary>
    public partial class OperationMethodPopup : UserControl
    {
        /// <summary>
        /// Stays "EMPTY" if the window is closed without clicking either button.
        /// </summary>
        public String SelectedOperationMethod { set; get; }
        public OperationMethodPopup()
        {
            InitializeComponent();
            this.SelectedOperationMethod = "EMPTY";
        }

        private void BtnCardMode_Click(object sender, RoutedEventArgs e)
        {
            // The value is set before the window closes so it is already in place when the caller
            // reads it.
            this.SelectedOperationMethod = "CARD";
            this.Visibility = Visibility.Collapsed;
            (this.Parent as Window).Close();
        }

        private void BtnQRMode_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedOperationMethod = "QR_CODE";
            this.Visibility = Visibility.Collapsed;
            (this.Parent as Window).Close();
        }
    }
}
