/*
 * Each public method hands its request to Post, which has one ApiClient send it as JSON to the
 * configured base path and parse the answer as the named response type; the methods differ only in
 * those two types. A non-2xx status surfaces as HttpRequestException from ApiClient, and an empty
 * answer gives null.
 */
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    /// <summary>
    /// The PosNet integration service: every operation is a POST of its request to the one
    /// endpoint, and the request's TransactionRequestType tells the operation.
    /// </summary>
    public class AllApi
    {
        /// <summary>
        /// Built once from the given Configuration and shared by every call, so later changes to
        /// that object's BasePath or AccessToken affect later calls.
        /// </summary>
        private readonly ApiClient apiClient;

        public AllApi(Configuration configuration)
        {
            apiClient = new ApiClient(configuration);
        }

        private T Post<T>(object request)
        {
            return apiClient.CallApi<T>(HttpMethod.Post, "", request);
        }

        public GetCardResponse GetCard(GetCardRequest request) { return Post<GetCardResponse>(request); }
        public CancelGetCardResponse CancelGetCard(CancelGetCardRequest request) { return Post<CancelGetCardResponse>(request); }
        public BuyResponse DoBuy(BuyRequest request) { return Post<BuyResponse>(request); }
        public VoidResponse DoVoid(VoidRequest request) { return Post<VoidResponse>(request); }
        public BatchCloseResponse DoBatchClose(BatchCloseRequest request) { return Post<BatchCloseResponse>(request); }
        public GetLastTransactionResponse GetLastTransaction(GetLastTransactionRequest request) { return Post<GetLastTransactionResponse>(request); }
        public ConfirmTransactionResponse ConfirmTransaction(ConfirmTransactionRequest request) { return Post<ConfirmTransactionResponse>(request); }
        public CurrenciesResponse Currencies(CurrenciesRequest request) { return Post<CurrenciesResponse>(request); }
        public PaymentMethodsResponse PaymentMethods(PaymentMethodsRequest request) { return Post<PaymentMethodsResponse>(request); }
        public PaymentMethodDetailsResponse PaymentMethodDetails(PaymentMethodDetailsRequest request) { return Post<PaymentMethodDetailsResponse>(request); }
        public PlansResponse Plans(PlansRequest request) { return Post<PlansResponse>(request); }
    }
}
