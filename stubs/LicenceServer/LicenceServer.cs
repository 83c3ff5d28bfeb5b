// Stand-in for the outside licence web service (WSLicenseManagerService, SOAP 1.1 over HTTP) that
// LicenceManager asks through WSLicenseManagerServiceSoapClient. It answers CheckLicence and always
// refuses: CheckLicenceResult is false for every machine and application. It holds no key.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace MileLio.Stubs
{
    public class LicenceServer : HttpStandIn
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>How many CheckLicence requests were answered (all refused).</summary>
        public int Refusals;

        /// <summary>Listens on the given prefix, e.g. http://127.0.0.1:18081/.</summary>
        public LicenceServer(string prefix) : base(prefix) { }

        protected override void Answer(HttpListenerContext ctx)
        {
            XElement call;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                call = XDocument.Load(reader).Root.Element(Soap + "Body").Elements().First();

            XElement body;
            if (call.Name == Tempuri + "CheckLicence")
            {
                Console.WriteLine("CheckLicence refused: empresa '{0}', sucursal '{1}', PC '{2}', aplicación '{3}'",
                    (string)call.Element(Tempuri + "codigoEmpresa"), (string)call.Element(Tempuri + "codigoSucursal"),
                    (string)call.Element(Tempuri + "nombrePC"), (string)call.Element(Tempuri + "nombreAplicacion"));
                body = new XElement(Tempuri + "CheckLicenceResponse", new XElement(Tempuri + "CheckLicenceResult", false));
                Interlocked.Increment(ref Refusals);
            }
            else
            {
                ctx.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Unknown operation " + call.Name));
            }

            Send(ctx, ctx.Response.StatusCode, "text/xml; charset=utf-8", new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>LicenceServer.exe [prefix]: serves until the process is stopped.</summary>
        static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18081/";
            using (new LicenceServer(prefix))
            {
                Console.WriteLine("Licence server stand-in on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
