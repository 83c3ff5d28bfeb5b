using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Answer of the payments endpoint: the request as the host took it and the payment's state.
    /// </summary>
    [DataContract]
    public class PaymentsResponse
    {
        [DataMember(Name="paymentRequestData", EmitDefaultValue=false)]
        public PaymentRequestData PaymentRequestData { get; set; }

        [DataMember(Name="paymentData", EmitDefaultValue=false)]
        public PaymentData PaymentData { get; set; }
    }

    /// <summary>
    /// The payment on the terminal. PaymentStatus goes PROCESSING_PAYMENT, then CONFIRMED,
    /// DECLINED, UNDONE or ERROR.
    /// </summary>
    [DataContract]
    public class PaymentData
    {
        [DataMember(Name="paymentId", EmitDefaultValue=false)]
        public string PaymentId { get; set; }

        [DataMember(Name="paymentStatus", EmitDefaultValue=false)]
        public string PaymentStatus { get; set; }

        [DataMember(Name="bin", EmitDefaultValue=false)]
        public string Bin { get; set; }

        [DataMember(Name="lastFourDigits", EmitDefaultValue=false)]
        public string LastFourDigits { get; set; }

        [DataMember(Name="authorizationCode", EmitDefaultValue=false)]
        public string AuthorizationCode { get; set; }

        [DataMember(Name="terminalId", EmitDefaultValue=false)]
        public string TerminalId { get; set; }

        [DataMember(Name="transactionReceipt", EmitDefaultValue=false)]
        public string TransactionReceipt { get; set; }

        [DataMember(Name="batchNumber", EmitDefaultValue=false)]
        public string BatchNumber { get; set; }

        [DataMember(Name="acquirerAdditionalMessage", EmitDefaultValue=false)]
        public string AcquirerAdditionalMessage { get; set; }
    }
}
