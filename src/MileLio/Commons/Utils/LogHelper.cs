using MileLio.Commons.Exceptions;
using System;
using System.IO;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Escribe los logs de la aplicación en archivos de texto de la carpeta de logs.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object fileLock = new object();

        private static void Write(string fileName, string text)
        {
            try
            {
                lock (fileLock)
                {
                    string folder = ApplicationHelper.GetLogsFolder();
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, fileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        public static void LogMessage(string message)
        {
            Write("MileLio.log", message);
        }

        public static void LogFacturacionMessage(string message)
        {
            Write("Facturacion.log", message);
        }

        public static void LogLogin(long idUsuario, string nombreUsuario)
        {
            Write("Login.log", "Login " + nombreUsuario + " (" + idUsuario + ")");
        }

        /// <summary>
        /// Logs the exception and returns the mail to support about it: body (the logged text) and subject.
        /// </summary>
        public static Tuple<string, string> LogUnhandledException(this Exception ex, string additionalInfo = null)
        {
            string texto = (additionalInfo == null ? "" : additionalInfo + Environment.NewLine) + ex;
            Write("Errors.log", texto);
            return Tuple.Create(texto, ex.Message);
        }

        public static void LogBusinesException(BusinessException ex, string additionalInfo)
        {
            Write("Business.log", (additionalInfo == null ? "" : additionalInfo + Environment.NewLine) + ex);
        }

        /// <summary>
        /// Logs the interface error and returns the mail to support about it: body (the logged text) and subject.
        /// </summary>
        public static Tuple<string, string> LogInterfaceException(Exception ex, string additionalInfo)
        {
            string texto = (additionalInfo == null ? "" : additionalInfo + Environment.NewLine) + ex;
            Write("Interfaces.log", texto);
            return Tuple.Create(texto, ex.Message);
        }
    }
}
