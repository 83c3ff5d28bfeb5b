/*
 * Builds each call's path and query for ApiClient: the payment id is appended to BasePath as a
 * path segment, and cuitCuil goes in as a query pair, joined by subnetAcquirerId on every call but
 * StartPayment.
 */
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    /// <summary>
    /// Torterel's terminal payments: start a payment, read its state, undo it, confirm it.
    /// </summary>
    public class PaymentsApi
    {
        private readonly ApiClient apiClient;

        /// <summary>
        /// Public so callers can read the settings; the ApiClient holds this same object.
        /// </summary>
        public Configuration Configuration { get; private set; }

        public PaymentsApi(Configuration configuration)
        {
            Configuration = configuration;
            apiClient = new ApiClient(configuration);
        }

        public PaymentsResponse StartPayment(PaymentsRequest body, string cuitCuil)
        {
            return apiClient.CallApi<PaymentsResponse>(HttpMethod.Post, "", body, "cuitCuil", cuitCuil);
        }

        public PaymentsResponse GetPayment(string cuitCuil, string paymentId, int subnetAcquirerId)
        {
            // subnetAcquirerId is an int here but a string in UndoPayment and ConfirmPayment; it
            // is turned into text for the query, e.g. 12 gives &subnetAcquirerId=12.
            return apiClient.CallApi<PaymentsResponse>(HttpMethod.Get, "/" + paymentId, null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId.ToString());
        }

        public void UndoPayment(string cuitCuil, string paymentId, string subnetAcquirerId)
        {
            // The answer is read as object and dropped; a non-2xx status still throws.
            apiClient.CallApi<object>(HttpMethod.Delete, "/" + paymentId, null, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId);
        }

        public PaymentsConfirmationsResponse ConfirmPayment(PaymentsConfirmationsRequest body, string cuitCuil, string subnetAcquirerId, string paymentId)
        {
            return apiClient.CallApi<PaymentsConfirmationsResponse>(HttpMethod.Post, "/" + paymentId + "/confirmations", body, "cuitCuil", cuitCuil, "subnetAcquirerId", subnetAcquirerId);
        }
    }
}
