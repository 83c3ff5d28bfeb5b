/*
 * Sends mail through the server and sender held in a MailConfig. The overload taking a recipient
 * and text builds the MailMessage and hands it to the overload taking a message, which does the
 * sending. It asks for an asynchronous send only when a completion callback is given. The sending
 * overload logs and returns when no host is set, stamps the sender, and then either sends
 * synchronously, disposing client and message at once, or asynchronously, disposing both in the
 * completion handler.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using MileLio.Commons.Utils;

namespace MileLio.Common.Utils
{
    /// <summary>
    /// Sending through a MailConfig (the 003 side of MailUtils).
    /// </summary>
    public static partial class MailUtils
    {
        /// <summary>Called when an asynchronous send ends; error is null when it succeeded.</summary>
        public delegate void AsyncMailSendCompleted(MailMessage message, Exception error);

        public static void SendMail(MailConfig config, string to, string subject, string body, bool isHtml,
            IEnumerable<Attachment> attachments = null, AsyncMailSendCompleted asyncCompleted = null)
        {
            var message = new MailMessage { Subject = subject, Body = body, IsBodyHtml = isHtml };
            message.To.Add(to);
            if (attachments != null)
                foreach (var a in attachments)
                    message.Attachments.Add(a);
            // Without a callback the send is synchronous, so SMTP errors reach the caller as
            // exceptions.
            SendMail(config, message, asyncCompleted != null, asyncCompleted);
        }

        /// <summary>
        /// Sends the message from the config's address. Without a server configured the mail is
        /// only logged.
        /// </summary>
        public static void SendMail(MailConfig config, MailMessage message, bool asyncSend = false, AsyncMailSendCompleted asyncSendCompleted = null)
        {
            if (string.IsNullOrWhiteSpace(config.Host))
            {
                LogHelper.LogMessage("Mail no enviado (sin servidor SMTP): " + message.Subject);
                return;
            }
            // Without an Address the message keeps whatever From the caller gave it.
            if (!string.IsNullOrWhiteSpace(config.Address))
                message.From = new MailAddress(config.Address, config.FromDisplayName);
            var client = new SmtpClient(config.Host, config.Port) { EnableSsl = config.EnableSsl };
            if (!string.IsNullOrEmpty(config.User))
                client.Credentials = new NetworkCredential(config.User, config.Password);
            if (!asyncSend)
            {
                using (client)
                using (message)
                    client.Send(message);
                return;
            }
            // Disposal waits for this handler because SendAsync returns before the send ends;
            // e.Error is null on success.
            client.SendCompleted += (s, e) =>
            {
                asyncSendCompleted?.Invoke(message, e.Error);
                message.Dispose();
                client.Dispose();
            };
            client.SendAsync(message, null);
        }
    }
}
