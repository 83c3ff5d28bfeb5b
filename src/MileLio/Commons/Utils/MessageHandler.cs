using System.Linq;
using System.Windows;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Muestra los diálogos de mensajes de la aplicación.
    /// </summary>
    public static class MessageHandler
    {
        /// <summary>La ventana activa de la aplicación, o la principal si ninguna lo está.</summary>
        public static Window GetActiveWindow()
        {
            if (Application.Current == null)
                return null;
            return Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
        }

        private static void ShowMessage(Window owner, string message, MessageOKType type, WaitCursorHelper waitCursor)
        {
            if (waitCursor != null)
                waitCursor.TemporaryDispose();
            try
            {
                new MessageOK(message, null, type, owner).ShowDialog();
            }
            finally
            {
                if (waitCursor != null)
                    waitCursor.TemporaryUnDispose();
            }
        }

        public static void ShowErrorMessage(Window owner, string message, WaitCursorHelper waitCursor = null)
        {
            ShowMessage(owner, message, MessageOKType.ERROR, waitCursor);
        }

        public static void ShowInformationMessage(Window owner, string message, WaitCursorHelper waitCursor = null)
        {
            ShowMessage(owner, message, MessageOKType.INFORMATION, waitCursor);
        }

        /// <summary>Pregunta con tres botones: el izquierdo da YES, el derecho NO, y Cancelar CANCEL.</summary>
        public static MessageConfirmationResult ShowConfirmationMessageCancel(string message, string leftButtonText = null, string rightButtonText = null, Window owner = null)
        {
            var dialog = new MessageConfirmation(message, MessageConfirmationType.YES_NO_CANCEL, owner, leftButtonText, rightButtonText);
            dialog.ShowDialog();
            return dialog.Result;
        }
    }
}
