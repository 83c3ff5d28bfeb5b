/*
 * Sends a support mail with settings read from appSettings on each call rather than through a
 * MailConfig. A missing recipient or host turns the send into a log entry that holds the subject
 * and body. By default the send is asynchronous and a failure is only logged. A synchronous send
 * lets the SMTP exception reach the caller.
 */
using MileLio.Commons.Utils;
using System;
using System.Configuration;
using System.Net;
using System.Net.Mail;

namespace MileLio.Common.Utils
{
    /// <summary>
    /// Envío de correos a soporte. El servidor y las direcciones salen de appSettings
    /// (SupportMailTo, SupportMailFrom, SmtpHost, SmtpPort, SmtpUser, SmtpPassword); sin ellos el
    /// mensaje queda sólo en el log.
    /// </summary>
    public static partial class MailUtils
    {
        public static void SendMailToSupport(string body, string subject, bool async = true)
        {
            var settings = ConfigurationManager.AppSettings;
            string to = settings["SupportMailTo"];
            string host = settings["SmtpHost"];
            if (string.IsNullOrWhiteSpace(to) || string.IsNullOrWhiteSpace(host))
            {
                LogHelper.LogMessage("Mail a soporte no enviado (sin SupportMailTo/SmtpHost): " + subject + Environment.NewLine + body);
                return;
            }

            // When SupportMailFrom is absent the recipient is also used as the sender.
            var message = new MailMessage(settings["SupportMailFrom"] ?? to, to, subject, body);
            // A missing or non-numeric SmtpPort, such as "abc", gives port 25.
            var client = new SmtpClient(host, int.TryParse(settings["SmtpPort"], out int port) ? port : 25);
            if (!string.IsNullOrEmpty(settings["SmtpUser"]))
                client.Credentials = new NetworkCredential(settings["SmtpUser"], settings["SmtpPassword"]);

            if (async)
            {
                client.SendCompleted += (s, e) =>
                {
                    // Errors are logged here, not thrown, because the caller has already returned.
                    if (e.Error != null)
                        LogHelper.LogUnhandledException(e.Error, "Mail a soporte: " + subject);
                    message.Dispose();
                    client.Dispose();
                };
                client.SendAsync(message, null);
            }
            else
            {
                using (client)
                using (message)
                    client.Send(message);
            }
        }
    }
}
