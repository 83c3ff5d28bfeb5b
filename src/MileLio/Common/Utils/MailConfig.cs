using System.Configuration;

namespace MileLio.Common.Utils
{
    /// <summary>
    /// The SMTP server and sender that MailUtils.SendMail uses.
    /// </summary>
    public class MailConfig
    {
        public string Host { get; set; }
        public int Port { get; set; } = 25;
        public string User { get; set; }
        public string Password { get; set; }
        public bool EnableSsl { get; set; }
        /// <summary>The sender's address.</summary>
        public string Address { get; set; }
        public string FromDisplayName { get; set; }

        /// <summary>
        /// The server and sender of the program's own notifications, from appSettings (SmtpHost,
        /// SmtpPort, SmtpUser, SmtpPassword, SmtpSsl, SupportMailFrom).
        /// </summary>
        public static MailConfig CreateMileLioNotificationsConfig()
        {
            var settings = ConfigurationManager.AppSettings;
            return new MailConfig
            {
                Host = settings["SmtpHost"],
                Port = int.TryParse(settings["SmtpPort"], out int port) ? port : 25,
                User = settings["SmtpUser"],
                Password = settings["SmtpPassword"],
                EnableSsl = bool.TryParse(settings["SmtpSsl"], out bool ssl) && ssl,
                Address = settings["SupportMailFrom"],
                FromDisplayName = "MileLio"
            };
        }
    }
}
