using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace APIsPagos.CalroFen
{
    /// <summary>
    /// Gets the bearer token of the CalroFen API from its Azure B2C token endpoint, with the
    /// client-assertion flow of OAuth client credentials.
    /// </summary>
    public class Authentication
    {
        private const string Scope = "00000000-0000-0000-0000-000000000000/.default";
        private const string ClientAssertionType = "urn:ietf:params:oauth:client-assertion-type:jwt-bearer";

        /// <summary>
        /// Returns the Authorization header value ("Bearer token"); a refused request throws.
        /// </summary>
        public string GetToken(string clientId, string clientAssertion, string urlAzureB2C)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "client_credentials" },
                { "client_id", clientId },
                { "scope", Scope },
                { "client_assertion_type", ClientAssertionType },
                { "client_assertion", clientAssertion }
            });
            using (var client = new HttpClient())
            {
                var response = client.PostAsync(urlAzureB2C, form).Result;
                response.EnsureSuccessStatusCode();
                var body = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                return "Bearer " + (string)body["access_token"];
            }
        }
    }
}
