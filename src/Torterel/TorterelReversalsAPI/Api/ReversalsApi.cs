using System.Net.Http;
using IO.Swagger.Client;
using Torterel.TorterelReversalsAPI.Model;

namespace Torterel.TorterelReversalsAPI.Client
{
    // The reversal models name this namespace; the client they go through is IO.Swagger.Client's.
}

namespace Torterel.TorterelReversalsAPI.Api
{
    /// <summary>
    /// Torterel's terminal reversals: start a reversal of a payment, read its state, undo it.
    /// </summary>
    public class ReversalsApi
    {
        private readonly ApiClient apiClient;

        public Configuration Configuration { get; private set; }

        public ReversalsApi(Configuration configuration)
        {
            Configuration = configuration;
            apiClient = new ApiClient(configuration);
        }

        public ReversalsResponse StartReversal(ReversalsRequest body, string cuitCuil)
        {
            return apiClient.CallApi<ReversalsResponse>(HttpMethod.Post, "", body, "cuitCuil", cuitCuil);
        }

        public ReversalsResponse GetReversal(string cuitCuil, string paymentId, string subnetAcquirerId)
        {
            return apiClient.CallApi<ReversalsResponse>(HttpMethod.Get, "/" + paymentId, null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId);
        }

        public void UndoReversal(string cuitCuil, string paymentId, string subnetAcquirerId)
        {
            apiClient.CallApi<object>(HttpMethod.Delete, "/" + paymentId, null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId);
        }
    }
}
