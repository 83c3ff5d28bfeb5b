/*
 * Data contracts of the reversals endpoint. A request wraps its request data, a response wraps its
 * reversal data, and the smaller types describe terminals, the payment being reversed and an error
 * code. Each member is written under the JSON name in its DataMember, and EmitDefaultValue=false
 * leaves a member out while it holds its default, such as a null string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torterel.TorterelReversalsAPI.Model
{
    /// <summary>
    /// Body of a reversal request.
    /// </summary>
    [DataContract]
    public class ReversalsRequest
    {
        /// <summary>
        /// A request can only be built with its data; the public setter can still replace it later.
        /// </summary>
        public ReversalsRequest(ReversalRequestData reversalRequestData)
        {
            ReversalRequestData = reversalRequestData;
        }

        [DataMember(Name="reversalRequestData", EmitDefaultValue=false)]
        public ReversalRequestData ReversalRequestData { get; set; }
    }

    /// <summary>
    /// Answer of the reversals endpoint.
    /// </summary>
    [DataContract]
    public class ReversalsResponse
    {
        [DataMember(Name="reversalData", EmitDefaultValue=false)]
        public ReversalData ReversalData { get; set; }
    }

    /// <summary>
    /// The terminals that take part in a payment or a reversal.
    /// </summary>
    public class TerminalsList : List<Terminal>
    {
    }

    [DataContract]
    public class Terminal
    {
        /// <summary>
        /// The id is taken directly, so a TerminalsList can be filled with new Terminal(id)
        /// entries.
        /// </summary>
        public Terminal(string terminalId)
        {
            TerminalId = terminalId;
        }

        [DataMember(Name="terminalId", EmitDefaultValue=false)]
        public string TerminalId { get; set; }
    }

    /// <summary>
    /// The original payment a reversal cancels, as the terminal made it.
    /// </summary>
    [DataContract]
    public class PaymentData
    {
        [DataMember(Name="bin", EmitDefaultValue=false)]
        public string Bin { get; set; }

        /// <summary>
        /// This is a string so that leading zeros survive; a number would turn 0042 into 42.
        /// </summary>
        [DataMember(Name="lastFourDigits", EmitDefaultValue=false)]
        public string LastFourDigits { get; set; }

        /// <summary>
        /// Nullable, so a missing count reads as null rather than 0, and a null count is left out
        /// when sent.
        /// </summary>
        [DataMember(Name="installmentsNumber", EmitDefaultValue=false)]
        public int? InstallmentsNumber { get; set; }

        [DataMember(Name="authorizationCode", EmitDefaultValue=false)]
        public string AuthorizationCode { get; set; }

        [DataMember(Name="terminalId", EmitDefaultValue=false)]
        public string TerminalId { get; set; }

        [DataMember(Name="transactionReceipt", EmitDefaultValue=false)]
        public string TransactionReceipt { get; set; }

        /// <summary>
        /// This is a string, like the receipt and terminal id, so the value is passed on exactly as
        /// the service gives it.
        /// </summary>
        [DataMember(Name="batchNumber", EmitDefaultValue=false)]
        public string BatchNumber { get; set; }

        [DataMember(Name="acquirerAdditionalMessage", EmitDefaultValue=false)]
        public string AcquirerAdditionalMessage { get; set; }
    }

    [DataContract]
    public class ErrorData
    {
        /// <summary>
        /// This holds only an error code, the same shape as SettlementErrorData in the settlements
        /// models.
        /// </summary>
        [DataMember(Name="code", EmitDefaultValue=false)]
        public string Code { get; set; }
    }
}
