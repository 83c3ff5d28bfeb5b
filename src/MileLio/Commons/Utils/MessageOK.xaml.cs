/*
 * Message window, built on DevExpress DXWindow, that shows a text, an optional collapsible block
 * of extra detail, and a title and icon chosen by MessageOKType. Result becomes true only when the
 * window closes through the OK button or the Enter key. Escape closes it with Result left false.
 * The copy action puts both texts on the clipboard.
 */
using DevExpress.Xpf.Core;
using MileLio.Commons.Properties;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Interaction logic for MessageOK.xaml
    /// </summary>
    public partial class MessageOK : DXWindow
    {
        /// <summary>
        /// Starts false, so closing through Escape or the title bar reports false.
        /// </summary>
        public Boolean Result { get; private set; }

        [DebuggerStepThrough]
        public MessageOK(string message, string additionalInfo, MessageOKType type, Window owner)
        {
            if (owner == null)
                owner = MessageHandler.GetActiveWindow();

            try
            {
                // A failed owner assignment is ignored, so the message is still shown.
                this.Owner = owner;
            }
            catch { }

            InitializeComponent();

            LblMessage.Text = message;
            // Null detail text becomes empty, which keeps the copy action from joining a null
            // value.
            lblAdditionalInfo.Text = additionalInfo ?? "";

            // The expander is hidden for null or whitespace detail, so plain messages show no
            // empty section.
            expanderAditionalInfo.Visibility = additionalInfo.IsNullOrWhiteSpace() ? Visibility.Collapsed : Visibility.Visible;

            BtnOK.Focus();

            switch (type)
            {
                case MessageOKType.INFORMATION:
                    this.Title = "MileLio - Información";
                    ImgLogo.Source = CommonImagenes.info.ToBitmapSource();
                    break;

                // ERROR and CRITICAL_ERROR share a title and differ only in the image, warning
                // versus error.
                case MessageOKType.ERROR:
                    this.Title = "MileLio - Error";
                    ImgLogo.Source = CommonImagenes.warning.ToBitmapSource();
                    break;

                case MessageOKType.CRITICAL_ERROR:
                    this.Title = "MileLio - Error";
                    ImgLogo.Source = CommonImagenes.error.ToBitmapSource();
                    break;


            }
        }

        [DebuggerStepThrough]
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Result = true;
                this.Close();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }

        private void Window_PreviewKeyUP(object sender, KeyEventArgs e)
        {
            try
            {
                // Handled on Escape stops other handlers from also processing the key.
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    this.Close();
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Message and detail are joined with a newline. Any clipboard failure is ignored
                // so the dialog stays open.
                Clipboard.SetText(LblMessage.Text + "\n" + lblAdditionalInfo.Text);
            }
            catch { }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter has the same effect as clicking OK, setting Result to true before closing.
                if (e.Key == Key.Enter)
                {
                    e.Handled = true;
                    this.Result = true;
                    this.Close();
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex, this); }
        }
    }
}
