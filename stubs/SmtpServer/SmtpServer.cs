// Stand-in for the outside SMTP server (appSettings SmtpHost/SmtpPort) that the project's mail code
// sends to through System.Net.Mail.SmtpClient. It takes plain SMTP on 127.0.0.1, with no
// authentication or TLS, and keeps each message it receives: in memory (Messages) and, when given a
// folder, as an .eml file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MileLio.Stubs
{
    /// <summary>A received message: the envelope and the raw text (headers and body).</summary>
    public class SmtpMessage
    {
        public string From;
        public List<string> To = new List<string>();
        public string Data;
    }

    public class SmtpServer : IDisposable
    {
        readonly TcpListener listener;
        readonly string folder;
        readonly List<SmtpMessage> messages = new List<SmtpMessage>();

        public SmtpServer(int port, string folder = null)
        {
            this.folder = folder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The messages received so far, oldest first.</summary>
        public List<SmtpMessage> Messages
        {
            get { lock (messages) return new List<SmtpMessage>(messages); }
        }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        void Session(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 127.0.0.1 SMTP");
                var message = new SmtpMessage();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO":
                        case "HELO":
                            // EHLO gets a single 250 line that names no extensions. A client
                            // therefore sees no STARTTLS, AUTH or SIZE and sends plain text,
                            // whereas most SMTP servers answer EHLO with a list of extensions.
                            writer.WriteLine("250 127.0.0.1");
                            break;
                        case "MAIL":
                            message = new SmtpMessage { From = Address(line) };
                            writer.WriteLine("250 OK");
                            break;
                        case "RCPT":
                            // RCPT is accepted without an earlier MAIL and without any check of
                            // the address, and DATA below keeps a message that has no recipients.
                            // A standard SMTP server answers such out-of-order commands with 503.
                            message.To.Add(Address(line));
                            writer.WriteLine("250 OK");
                            break;
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                            message.Data = data.ToString();
                            Keep(message);
                            writer.WriteLine("250 OK");
                            break;
                        case "RSET":
                            message = new SmtpMessage();
                            writer.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 Bye");
                            return;
                        default:
                            writer.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        void Keep(SmtpMessage message)
        {
            int number;
            lock (messages)
            {
                messages.Add(message);
                number = messages.Count;
            }
            if (folder != null)
                File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + number + ".eml"), message.Data);
            Console.WriteLine("Mail from {0} to {1}", message.From, string.Join(", ", message.To));
        }

        public void Dispose()
        {
            listener.Stop();
        }

        /// <summary>SmtpServer.exe [port] [folder]: serves until the process is stopped.</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 2525;
            string folder = args.Length > 1 ? Directory.CreateDirectory(args[1]).FullName : null;
            using (new SmtpServer(port, folder))
            {
                Console.WriteLine("SMTP server stand-in on 127.0.0.1:" + port + (folder != null ? ", messages in " + folder : ""));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
