// Stand-in for the Facturante electronic invoicing REST service (Argentina) that EFacturaFacturante (006) calls
// at its FE_PATH_FIRMADOR address: POST Token/ (user and password give a bearer token) and POST
// ElectronicDocument/ (a list of documents; each is numbered on its point of sale and given a CAE, or, when
// it comes issued under the account's CAEA point of sale, taken with its own number). Every answer carries the
// contingency data of the CAEA point of sale (prefix, current CAEA period, last numbers). When not in service
// it answers 503, as the service does when it is down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MileLio.Stubs
{
    public class Facturante : HttpStandIn
    {
        readonly string usuario, clave;
        readonly int posCaea;
        readonly HashSet<string> tokens = new HashSet<string>();
        // last number per (point of sale, document type, general type)
        readonly Dictionary<(int, int, int), long> ultimos = new Dictionary<(int, int, int), long>();
        long caes;

        /// <summary>False: the service answers 503 to every request.</summary>
        public volatile bool EnServicio = true;

        /// <summary>Listens on the given prefix (e.g. http://127.0.0.1:18090/) for one account and its CAEA point of sale.</summary>
        public Facturante(string prefix, string usuario, string clave, int posCaea) : base(prefix)
        {
            this.usuario = usuario; this.clave = clave; this.posCaea = posCaea;
        }

        protected override void Failed(HttpListenerContext ctx, Exception ex) => Send(ctx, 500, new JObject { ["errors"] = new JArray(new JObject { ["message"] = ex.Message }) });

        protected override void Answer(HttpListenerContext ctx)
        {
            if (!EnServicio) { Send(ctx, 503, new JObject { ["communicationMsg"] = "Service Unavailable" }); return; }
            var body = Body(ctx);
            var path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/Token"))
            {
                var auth = JObject.Parse(body);
                if ((string)auth["Username"] != usuario || (string)auth["Password"] != clave)
                {
                    Send(ctx, 401, new JObject { ["errors"] = new JArray(new JObject { ["code"] = 401, ["message"] = "Usuario o contraseña incorrectos" }) });
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                lock (tokens) tokens.Add(token);
                Send(ctx, 200, new JObject { ["response"] = new JObject { ["token"] = token } });
            }
            else if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/ElectronicDocument"))
            {
                var bearer = (ctx.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
                lock (tokens)
                    if (!tokens.Contains(bearer)) { Send(ctx, 401, new JObject { ["errors"] = new JArray(new JObject { ["code"] = 401, ["message"] = "Token inválido" }) }); return; }
                var documentos = new JArray();
                lock (ultimos)
                {
                    foreach (JObject doc in JArray.Parse(body))
                        documentos.Add(Emitir(doc));
                    Send(ctx, 200, new JObject { ["response"] = new JObject { ["documents"] = documentos, ["contingencyData"] = Contingencia() } });
                }
            }
            else Send(ctx, 404, new JObject { ["errors"] = new JArray(new JObject { ["message"] = "Not found " + path }) });
        }

        JObject Emitir(JObject doc)
        {
            var header = doc["header"];
            int tipo = (int)header["documentType"], general = (int)header["documentGeneralType"], pos = (int)header["detail"]["pos"];
            var caea = (string)header["detail"]["fiscalAuthorizationCode"];
            long numero; string codigo, vence, modo;
            if (!string.IsNullOrEmpty(caea))
            {
                // issued by the client under the CAEA point of sale, with its own number
                if (pos != posCaea) throw new Exception("El punto de venta " + pos + " no es de contingencia");
                numero = (long)header["detail"]["authorizedNumber"];
                ultimos[(pos, tipo, general)] = Math.Max(Ultimo(pos, tipo, general), numero);
                codigo = caea; vence = Periodo(DateTime.Today).Item3.ToString("yyyy-MM-dd"); modo = "CAEA";
            }
            else
            {
                numero = ultimos[(pos, tipo, general)] = Ultimo(pos, tipo, general) + 1;
                codigo = (74000000000000 + Interlocked.Increment(ref caes)).ToString(); vence = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"); modo = "CAE";
            }
            var letra = (tipo == 1 ? (general == 1 ? "FA" : "NCA") : (general == 1 ? "FB" : "NCB"));
            var fullNumber = letra + " " + pos.ToString("0000") + "-" + numero;
            return new JObject
            {
                ["state"] = new JObject { ["id"] = 1, ["state"] = "AUTHORIZED" },
                ["fiscalData"] = new JObject { ["fiscalAuthorizationMode"] = modo, ["fullNumber"] = fullNumber, ["nationalAuthorizationCode"] = codigo, ["nationalAuthorizationCodeExpires"] = vence },
                ["accessData"] = new JObject { ["fiscalQrUrl"] = "http://127.0.0.1/qr/" + Uri.EscapeDataString(fullNumber) },
            };
        }

        long Ultimo(int pos, int tipo, int general) => ultimos.TryGetValue((pos, tipo, general), out var n) ? n : 0;

        // CAEA periods are fortnights: 1-15 and 16-end of month; the code is one per period.
        static Tuple<string, DateTime, DateTime> Periodo(DateTime dia)
        {
            var desde = new DateTime(dia.Year, dia.Month, dia.Day <= 15 ? 1 : 16);
            var hasta = dia.Day <= 15 ? desde.AddDays(14) : desde.AddMonths(1).AddDays(-16);
            return Tuple.Create("3" + desde.ToString("yyyyMMdd") + "00001", desde, hasta);
        }

        JObject Contingencia()
        {
            JObject P(Tuple<string, DateTime, DateTime> p) => new JObject { ["authorizationCode"] = p.Item1, ["validFrom"] = p.Item2.ToString("yyyy-MM-dd"), ["validThru"] = p.Item3.ToString("yyyy-MM-dd") };
            var actual = Periodo(DateTime.Today);
            var numeros = new JArray(new[] { (1, 1), (1, 2), (3, 1), (3, 2) }.Select(t => new JObject { ["generalType"] = t.Item2, ["documentType"] = t.Item1, ["lastNumber"] = Ultimo(posCaea, t.Item1, t.Item2) }));
            return new JObject
            {
                ["contingencyDetail"] = new JArray(new JObject
                {
                    ["posId"] = posCaea,
                    ["contingencyPos"] = new JObject { ["prefix"] = posCaea.ToString("0000"), ["currentPeriod"] = P(actual), ["nextPeriod"] = P(Periodo(actual.Item3.AddDays(1))), ["lastNumbers"] = numeros },
                }),
            };
        }

        static void Send(HttpListenerContext ctx, int status, JObject json) => Send(ctx, status, "application/json", json.ToString(Formatting.None));

        /// <summary>Facturante.exe prefix user password caeaPos: serves until the process is stopped.</summary>
        static void Main(string[] args)
        {
            using (new Facturante(args.Length > 0 ? args[0] : "http://127.0.0.1:18090/", args.Length > 1 ? args[1] : "usuario", args.Length > 2 ? args[2] : "clave", args.Length > 3 ? int.Parse(args[3]) : 2))
            {
                Console.WriteLine("Facturante stand-in listening");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
