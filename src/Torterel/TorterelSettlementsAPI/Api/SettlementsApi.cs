/*
 * Wraps the settlements endpoint. Each method passes its values to one ApiClient, built from the
 * given configuration, and returns the parsed SettlementsResponse. A batch close is started with a
 * POST and then read back by the settlementId the first answer carries.
 */
using System.Net.Http;
using IO.Swagger.Client;
using Torterel.TorterelSettlementsAPI.Model;

namespace Torterel.TorterelSettlementsAPI.Api
{
    /// <summary>
    /// Torterel's terminal settlements: start a batch close and read its state.
    /// </summary>
    public class SettlementsApi
    {
        private readonly ApiClient apiClient;

        public Configuration Configuration { get; private set; }

        public SettlementsApi(Configuration configuration)
        {
            Configuration = configuration;
            apiClient = new ApiClient(configuration);
        }

        public SettlementsResponse StartSettlements(string cuitCuil, string subnetAcquirerId, string terminalId, bool printReport)
        {
            // No body is sent; every value goes as a name-value pair, and printReport becomes the
            // text "true" or "false".
            return apiClient.CallApi<SettlementsResponse>(HttpMethod.Post, "", null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId,
                "terminalId", terminalId, "printReport", printReport ? "true" : "false");
        }

        public SettlementsResponse GetSettlement(string cuitCuil, string settlementId, string subnetAcquirerId)
        {
            // The settlement is addressed by its id as a path segment.
            return apiClient.CallApi<SettlementsResponse>(HttpMethod.Get, "/" + settlementId, null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId);
        }
    }
}
