/*
 * Logs an exception caught in the interface, then shows it to the user: business exceptions in a
 * message dialog, and any other in an exception dialog.
 */
using MileLio.Commons.Exceptions;
using System;
using System.Windows;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Trata una excepción atrapada en la interfaz: muestra los errores de negocio y registra y
    /// reporta los demás.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void HandleException(Exception ex, Window owner)
        {
            var business = ex as BusinessException;
            if (business != null)
            {
                LogHelper.LogBusinesException(business, null);
                // INFORMATION and WARNING show as information, and every other business type shows
                // as an error.
                var type = business.ExceptionType == ExceptionType.INFORMATION || business.ExceptionType == ExceptionType.WARNING
                    ? MessageOKType.INFORMATION : MessageOKType.ERROR;
                new MessageOK(business.Message, null, type, owner).ShowDialog();
                return;
            }

            // Eight hex characters of a new GUID tie the shown dialog to its log entry.
            string errorID = Guid.NewGuid().ToString("N").Substring(0, 8);
            LogHelper.LogUnhandledException(ex, "ErrorID " + errorID);
            new ExceptionMessageBox(ex.ToString(), errorID, false) { Owner = owner }.ShowDialog();
        }
    }
}
