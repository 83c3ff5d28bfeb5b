/*
 * Question dialog window that offers Yes and No, plus Cancel in the three-button type, and stores
 * the answer in Result for the caller to read once the window has closed. The constructor chooses
 * an owner, falling back to MessageHandler.GetActiveWindow, then sets the title, icon and buttons
 * by type and applies any custom captions. Each button handler first records its answer and sets
 * ResultSetted, then closes the window. OnClosing fills in a default answer when the window closes
 * in any other way.
 */
using MileLio.Commons.Properties;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Interaction logic for MessageConfirmation.xaml
    /// </summary>
    public partial class MessageConfirmation : Window
    {
        public MessageConfirmationResult Result { get; set; }

        /// <summary>
        /// Tells an explicit button choice apart from a close through the title bar, so OnClosing
        /// does not overwrite the chosen answer.
        /// </summary>
        private bool ResultSetted;

        public MessageConfirmation(string message, MessageConfirmationType type, Window owner, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null)
        {
            if (owner == null)
                owner = MessageHandler.GetActiveWindow();

            // If assigning the owner throws, the exception is ignored and the window still opens,
            // without an owner.
            try
            {
                this.Owner = owner;
            }
            catch { }

            InitializeComponent();

            LblMessage.Text = message;

            // Gives Yes the initial keyboard focus, so pressing Enter or Space answers Yes.
            BtnYes.Focus();

            switch (type)
            {
                case MessageConfirmationType.YES_NO:
                    Title = "MileLio - Confirmación";
                    ImgLogo.Source = CommonImagenes.question.ToBitmapSource();

                    BtnCancel.Visibility = Visibility.Collapsed;
                    // With Cancel hidden, Escape is moved to No, so Escape answers No in the
                    // two-button form.
                    BtnCancel.IsCancel = false;
                    BtnNo.IsCancel = true;
                    break;
                case MessageConfirmationType.YES_NO_CANCEL:
                    Title = "MileLio - Confirmación";
                    ImgLogo.Source = CommonImagenes.question.ToBitmapSource();

                    // Any type value other than these two leaves the title, image and buttons as
                    // defined in the XAML.
                    BtnCancel.Visibility = Visibility.Visible;
                    break;
            }

            // A null or blank caption keeps the XAML text. A custom caption also gets 5 units of
            // padding on each side so longer words fit.
            if (!yesButtonText.IsNullOrWhiteSpace())
            {
                BtnYes.Content = yesButtonText;
                BtnYes.Padding = new Thickness(5, 0, 5, 0);
            }
            if (!noButtonText.IsNullOrWhiteSpace())
            {
                BtnNo.Content = noButtonText;
                BtnNo.Padding = new Thickness(5, 0, 5, 0);
            }
            if (!cancelButtonText.IsNullOrWhiteSpace())
            {
                BtnCancel.Content = cancelButtonText;
                BtnCancel.Padding = new Thickness(5, 0, 5, 0);
            }


        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Result = MessageConfirmationResult.YES;
                // The flag has to be set before Close, because Close runs OnClosing right away and
                // would otherwise replace the answer.
                ResultSetted = true;
                this.Close();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Result = MessageConfirmationResult.NO;
                ResultSetted = true;
                this.Close();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Result = MessageConfirmationResult.CANCEL;
                ResultSetted = true;
                this.Close();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
                // A close without a button choice counts as Cancel when Cancel is shown, and as No
                // otherwise.
                if (ResultSetted == false)
                {
                    // Si no setearon resultado, asumo cancelar
                    if (BtnCancel.Visibility == Visibility.Visible)
                    {
                        this.Result = MessageConfirmationResult.CANCEL;
                    }
                    else
                    {
                        this.Result = MessageConfirmationResult.NO;
                    }
                }
                base.OnClosing(e);
        }
    }
}
