/*
 * CallApi builds the URL and query, adds the bearer header and JSON body when present, and blocks
 * on the send. The answer's text is read before the status check so the error message can carry
 * it; a 2xx with an empty body yields default(T).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace IO.Swagger.Client
{
    /// <summary>
    /// Sends a JSON request to Configuration.BasePath plus a path and reads the JSON answer. A
    /// status other than 2xx throws HttpRequestException with the status and the answer's text.
    /// </summary>
    public class ApiClient
    {
        /// <summary>
        /// One HttpClient shared by every instance, so connections are reused; per-call headers go
        /// on the HttpRequestMessage, never on this client.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();
        private readonly Configuration configuration;

        public ApiClient(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public T CallApi<T>(HttpMethod method, string path, object body, params string[] queryPairs)
        {
            var url = configuration.BasePath.TrimEnd('/') + path;
            if (queryPairs.Length > 0)
            {
                // queryPairs alternates name and value; integer division drops an odd trailing
                // name, e.g. 5 items give 2 pairs. Both sides are percent-escaped and a null value
                // becomes empty.
                url += "?" + string.Join("&", Enumerable.Range(0, queryPairs.Length / 2)
                    .Select(i => Uri.EscapeDataString(queryPairs[2 * i]) + "=" + Uri.EscapeDataString(queryPairs[2 * i + 1] ?? "")));
            }
            var request = new HttpRequestMessage(method, url);
            if (!string.IsNullOrEmpty(configuration.AccessToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", configuration.AccessToken);
            }
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            var response = http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(string.Format("{0} {1}: {2}", (int)response.StatusCode, response.ReasonPhrase, text));
            }
            return string.IsNullOrEmpty(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
        }
    }
}
