// Stand-in for the CalroFen (Santander benefits) REST service and its Azure B2C token endpoint, which CalroFen and
// CalroFenVales (001) reach at the CALROFEN_URL_B2C and CALROFEN_URL parameters. POST {b2c} with the client-assertion
// form gives a bearer token to the known client; the redeem-centers API takes a sale's refund
// (POST pos/sales/{id}/refund) and cancellation (POST pos/{caja}/sales/{id}/cancel) for a bearer of a token and
// the client's x-santander-client-id. No sale is ever paid here (nobody scans the QR), so every sale is unknown
// (404) and refunds and cancellations are not approved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;

namespace MileLio.Stubs
{
    public class CalroFen : HttpStandIn
    {
        readonly string clientId, assertion;
        readonly HashSet<string> tokens = new HashSet<string>();

        /// <summary>Listens on the given prefix for the one client: prefix + "b2c/token" is the token endpoint, prefix + "api" the service.</summary>
        public CalroFen(string prefix, string clientId, string assertion) : base(prefix)
        {
            this.clientId = clientId; this.assertion = assertion;
        }

        protected override void Failed(HttpListenerContext ctx, Exception ex) => Send(ctx, 500, "{\"message\":\"" + ex.Message.Replace("\"", "'") + "\"}");

        protected override void Answer(HttpListenerContext ctx)
        {
            var body = Body(ctx);
            var path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            if (ctx.Request.HttpMethod != "POST") { Send(ctx, 405, "{\"message\":\"Method not allowed\"}"); return; }
            if (path.EndsWith("/b2c/token"))
            {
                // Parsed by hand: System.Web's HttpUtility, once used in the process under Mono, puts the web
                // configuration in place of the program's App.config (its named connections are lost).
                var form = body.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
                if (!form.TryGetValue("grant_type", out var grant) || grant != "client_credentials"
                    || !form.TryGetValue("client_id", out var id) || id != clientId || !form.TryGetValue("client_assertion", out var a) || a != assertion)
                {
                    Send(ctx, 401, "{\"error\":\"invalid_client\"}");
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                lock (tokens) tokens.Add(token);
                Send(ctx, 200, "{\"access_token\":\"" + token + "\",\"token_type\":\"Bearer\",\"expires_in\":3600}");
                return;
            }
            var bearer = (ctx.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            lock (tokens)
                if (!tokens.Contains(bearer) || ctx.Request.Headers["x-santander-client-id"] != clientId) { Send(ctx, 401, "{\"message\":\"Unauthorized\"}"); return; }
            var venta = Regex.Match(path, @"/benefits/redeem_centers/pos/(?:[^/]+/)?sales/([^/]+)/(refund|cancel)$");
            if (!venta.Success) { Send(ctx, 404, "{\"message\":\"Not found\"}"); return; }
            Send(ctx, 404, "{\"message\":\"Sale " + venta.Groups[1].Value + " not found\"}");
        }

        static void Send(HttpListenerContext ctx, int status, string json) => Send(ctx, status, "application/json", json);

        /// <summary>CalroFen.exe prefix clientId assertion: serves until the process is stopped.</summary>
        static void Main(string[] args)
        {
            using (new CalroFen(args[0], args[1], args[2]))
                Thread.Sleep(Timeout.Infinite);
        }
    }
}
