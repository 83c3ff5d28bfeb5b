/*
 * Holds one transaction reply, typed by the single response type CtlsBuy and the single card input
 * mode CONTACTLESS, as a data contract whose members are all nullable and left out of the JSON
 * when null. Most fixed-choice fields are nested enums whose EnumMember text is what
 * Newtonsoft.Json reads and writes, while ToString prints the C# member names instead. The
 * constructor only copies its arguments. Length and range rules run later, and only when a caller
 * enumerates IValidatableObject.Validate. Equals and GetHashCode work member by member, so an
 * instance used as a dictionary key or set member must not be changed afterwards, or its hash
 * moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// CtlsBuyResponse
    /// </summary>
    [DataContract]
    public class CtlsBuyResponse : IEquatable<CtlsBuyResponse>, IValidatableObject
    {
        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum CtlsBuy for "CtlsBuy"
            /// </summary>
            [EnumMember(Value = "CtlsBuy")]
            CtlsBuy = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name = "TransactionResponseType", EmitDefaultValue = false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }

        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeEnum
        {
            /// <summary>
            /// Enum C for "C"
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,

            /// <summary>
            /// Enum D for "D"
            /// </summary>
            [EnumMember(Value = "D")]
            D = 2,

            /// <summary>
            /// Enum P for "P"
            /// </summary>
            [EnumMember(Value = "P")]
            P = 3,

            /// <summary>
            /// Enum T for "T"
            /// </summary>
            [EnumMember(Value = "T")]
            T = 4,

            /// <summary>
            /// Enum U for "U"
            /// </summary>
            [EnumMember(Value = "U")]
            U = 5
        }

        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [DataMember(Name = "CardType", EmitDefaultValue = false)]
        public CardTypeEnum? CardType { get; set; }
        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeDescriptionEnum
        {
            /// <summary>
            /// Enum Credit for "Credit"
            /// </summary>
            [EnumMember(Value = "Credit")]
            Credit = 1,

            /// <summary>
            /// Enum Debit for "Debit"
            /// </summary>
            [EnumMember(Value = "Debit")]
            Debit = 2,

            /// <summary>
            /// Enum Points for "Points"
            /// </summary>
            [EnumMember(Value = "Points")]
            Points = 3,

            /// <summary>
            /// Enum TaxFree for "Tax Free"
            /// </summary>
            [EnumMember(Value = "Tax Free")]
            TaxFree = 4,

            /// <summary>
            /// Enum Unknown for "Unknown"
            /// </summary>
            [EnumMember(Value = "Unknown")]
            Unknown = 5
        }

        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [DataMember(Name = "CardTypeDescription", EmitDefaultValue = false)]
        public CardTypeDescriptionEnum? CardTypeDescription { get; set; }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum MerchantPaymentMethodSupportsCashbackEnum
        {
            /// <summary>
            /// Enum _0 for "0"
            /// </summary>
            [EnumMember(Value = "0")]
            _0 = 1,

            /// <summary>
            /// Enum _1 for "1"
            /// </summary>
            [EnumMember(Value = "1")]
            _1 = 2
        }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [DataMember(Name = "MerchantPaymentMethodSupportsCashback", EmitDefaultValue = false)]
        public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }

        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeEnum
        {
            /// <summary>
            /// Enum L for "L"
            /// </summary>
            [EnumMember(Value = "L")]
            L = 1
        }

        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name = "CardInputMode", EmitDefaultValue = false)]
        public CardInputModeEnum? CardInputMode { get; set; }
        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeDescriptionEnum
        {
            /// <summary>
            /// Enum CONTACTLESS for "CONTACTLESS"
            /// </summary>
            [EnumMember(Value = "CONTACTLESS")]
            CONTACTLESS = 1
        }

        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name = "CardInputModeDescription", EmitDefaultValue = false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }
        /// <summary>
        /// Gets or Sets AccountTypeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum AccountTypeDescriptionEnum
        {
            /// <summary>
            /// Enum Cajadeahorroenpesos for "Caja de ahorro en pesos"
            /// </summary>
            [EnumMember(Value = "Caja de ahorro en pesos")]
            Cajadeahorroenpesos = 1,

            /// <summary>
            /// Enum Cuentacorrienteenpesos for "Cuenta corriente en pesos"
            /// </summary>
            [EnumMember(Value = "Cuenta corriente en pesos")]
            Cuentacorrienteenpesos = 2,

            /// <summary>
            /// Enum Cajadeahorroendolares for "Caja de ahorro en dolares"
            /// </summary>
            [EnumMember(Value = "Caja de ahorro en dolares")]
            Cajadeahorroendolares = 3,

            /// <summary>
            /// Enum Cuentacorrienteendolares for "Cuenta corriente en dolares"
            /// </summary>
            [EnumMember(Value = "Cuenta corriente en dolares")]
            Cuentacorrienteendolares = 4
        }

        /// <summary>
        /// Gets or Sets AccountTypeDescription
        /// </summary>
        [DataMember(Name = "AccountTypeDescription", EmitDefaultValue = false)]
        public AccountTypeDescriptionEnum? AccountTypeDescription { get; set; }
        /// <summary>
        /// Gets or Sets PhoneCompanyIdentification
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PhoneCompanyIdentificationEnum
        {
            /// <summary>
            /// Enum C for "C"
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,

            /// <summary>
            /// Enum M for "M"
            /// </summary>
            [EnumMember(Value = "M")]
            M = 2,

            /// <summary>
            /// Enum P for "P"
            /// </summary>
            [EnumMember(Value = "P")]
            P = 3,

            /// <summary>
            /// Enum MP for "MP"
            /// </summary>
            [EnumMember(Value = "MP")]
            MP = 4,

            /// <summary>
            /// Enum GDT for "GDT"
            /// </summary>
            [EnumMember(Value = "GDT")]
            GDT = 5
        }

        /// <summary>
        /// Gets or Sets PhoneCompanyIdentification
        /// </summary>
        [DataMember(Name = "PhoneCompanyIdentification", EmitDefaultValue = false)]
        public PhoneCompanyIdentificationEnum? PhoneCompanyIdentification { get; set; }
        /// <summary>
        /// Gets or Sets PhoneCompanyDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PhoneCompanyDescriptionEnum
        {
            /// <summary>
            /// Enum Claro for "Claro"
            /// </summary>
            [EnumMember(Value = "Claro")]
            Claro = 1,

            /// <summary>
            /// Enum Movistar for "Movistar"
            /// </summary>
            [EnumMember(Value = "Movistar")]
            Movistar = 2,

            /// <summary>
            /// Enum Personal for "Personal"
            /// </summary>
            [EnumMember(Value = "Personal")]
            Personal = 3,

            /// <summary>
            /// Enum MovilPark for "MovilPark"
            /// </summary>
            [EnumMember(Value = "MovilPark")]
            MovilPark = 4,

            /// <summary>
            /// Enum GranDT for "Gran DT"
            /// </summary>
            [EnumMember(Value = "Gran DT")]
            GranDT = 5
        }

        /// <summary>
        /// Gets or Sets PhoneCompanyDescription
        /// </summary>
        [DataMember(Name = "PhoneCompanyDescription", EmitDefaultValue = false)]
        public PhoneCompanyDescriptionEnum? PhoneCompanyDescription { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsBuyResponse" /> class.
        /// </summary>
        /// <param name="resultCode">ResultCode.</param>
        /// <param name="resultMessage">ResultMessage.</param>
        /// <param name="hostResultCode">HostResultCode.</param>
        /// <param name="hostResultMessage">HostResultMessage.</param>
        /// <param name="transactionResponseType">TransactionResponseType.</param>
        /// <param name="session">Session.</param>
        /// <param name="transactionDate">TransactionDate.</param>
        /// <param name="transactionTime">TransactionTime.</param>
        /// <param name="cardType">CardType.</param>
        /// <param name="cardTypeDescription">CardTypeDescription.</param>
        /// <param name="paymentMethodDescription">PaymentMethodDescription.</param>
        /// <param name="merchantPaymentMethodID">MerchantPaymentMethodID.</param>
        /// <param name="merchantPaymentMethodType">MerchantPaymentMethodType.</param>
        /// <param name="merchantPaymentMethodSupportsCashback">MerchantPaymentMethodSupportsCashback.</param>
        /// <param name="cardNumber">CardNumber.</param>
        /// <param name="cardInputMode">CardInputMode.</param>
        /// <param name="cardInputModeDescription">CardInputModeDescription.</param>
        /// <param name="hostAuthorizationCode">HostAuthorizationCode.</param>
        /// <param name="hostTicketNumber">HostTicketNumber.</param>
        /// <param name="transactionCurrencySymbol">TransactionCurrencySymbol.</param>
        /// <param name="transactionAmount">TransactionAmount.</param>
        /// <param name="accountType">AccountType.</param>
        /// <param name="accountTypeDescription">AccountTypeDescription.</param>
        /// <param name="transactionFacilitiesType">TransactionFacilitiesType.</param>
        /// <param name="transactionInstallments">TransactionInstallments.</param>
        /// <param name="hostMerchantIdentification">HostMerchantIdentification.</param>
        /// <param name="hostTerminalIdentification">HostTerminalIdentification.</param>
        /// <param name="terminalIdentification">TerminalIdentification.</param>
        /// <param name="transactionCashbackAmount">TransactionCashbackAmount.</param>
        /// <param name="receiptNumber">ReceiptNumber.</param>
        /// <param name="hostIdentification">HostIdentification.</param>
        /// <param name="hostBatchNumber">HostBatchNumber.</param>
        /// <param name="phoneCompanyIdentification">PhoneCompanyIdentification.</param>
        /// <param name="phoneCompanyDescription">PhoneCompanyDescription.</param>
        /// <param name="customerPhone">CustomerPhone.</param>
        /// <param name="operationCode">OperationCode.</param>
        /// <param name="issuerEntity">IssuerEntity.</param>
        /// <param name="lastContractVersionAvailable">LastContractVersionAvailable.</param>
        /// <param name="contractVersion">ContractVersion.</param>
        /// <param name="responseActions">ResponseActions.</param>
        /// <param name="transactionPromotionalMessage">TransactionPromotionalMessage.</param>
        public CtlsBuyResponse(int? resultCode = default(int?), string resultMessage = default(string), int? hostResultCode = default(int?), string hostResultMessage = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string transactionDate = default(string), string transactionTime = default(string), CardTypeEnum? cardType = default(CardTypeEnum?), CardTypeDescriptionEnum? cardTypeDescription = default(CardTypeDescriptionEnum?), string paymentMethodDescription = default(string), string merchantPaymentMethodID = default(string), string merchantPaymentMethodType = default(string), MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = default(MerchantPaymentMethodSupportsCashbackEnum?), string cardNumber = default(string), CardInputModeEnum? cardInputMode = default(CardInputModeEnum?), CardInputModeDescriptionEnum? cardInputModeDescription = default(CardInputModeDescriptionEnum?), string hostAuthorizationCode = default(string), int? hostTicketNumber = default(int?), string transactionCurrencySymbol = default(string), decimal? transactionAmount = default(decimal?), int? accountType = default(int?), AccountTypeDescriptionEnum? accountTypeDescription = default(AccountTypeDescriptionEnum?), string transactionFacilitiesType = default(string), int? transactionInstallments = default(int?), string hostMerchantIdentification = default(string), string hostTerminalIdentification = default(string), string terminalIdentification = default(string), decimal? transactionCashbackAmount = default(decimal?), string receiptNumber = default(string), int? hostIdentification = default(int?), int? hostBatchNumber = default(int?), PhoneCompanyIdentificationEnum? phoneCompanyIdentification = default(PhoneCompanyIdentificationEnum?), PhoneCompanyDescriptionEnum? phoneCompanyDescription = default(PhoneCompanyDescriptionEnum?), int? customerPhone = default(int?), int? operationCode = default(int?), int? issuerEntity = default(int?), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string), List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = default(List<RedemptionResponseTransactionPromotionalMessage>))
        {
            // Every argument defaults to null, so any subset of the reply can be built; members
            // left null are omitted from the JSON because each DataMember sets EmitDefaultValue to
            // false.
            this.ResultCode = resultCode;
            // No member is checked on the way in. ResultMessage, for example, may be stored empty
            // or longer than 100 characters. Only Validate reports that, and only when someone
            // calls it, so code that builds replies by hand should run Validate before trusting
            // the object.
            this.ResultMessage = resultMessage;
            this.HostResultCode = hostResultCode;
            this.HostResultMessage = hostResultMessage;
            // TransactionResponseTypeEnum has one member, CtlsBuy, with underlying value 1. A
            // non-null value can therefore only be CtlsBuy, and passing nothing leaves the member
            // null so it is left out of the JSON.
            this.TransactionResponseType = transactionResponseType;
            // Session is stored even outside 1..65535. Validate reports 0 or 65536 later, but this
            // assignment accepts any int.
            this.Session = session;
            // The date is kept as text. Validate demands exactly 10 characters but never parses
            // it, so any 10 characters pass as a date.
            this.TransactionDate = transactionDate;
            // The time is also plain text. Validate requires exactly 8 characters and checks
            // nothing about hours, minutes or separators.
            this.TransactionTime = transactionTime;
            // The card type letter and its description are two independent members. Nothing here
            // or in Validate ties C to Credit or D to Debit, so a mismatched pair is stored and
            // serialized as given.
            this.CardType = cardType;
            this.CardTypeDescription = cardTypeDescription;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            // The cashback enum member _0 has underlying value 1 and _1 has underlying value 2.
            // Casting this field to int therefore gives 1 for "0" and 2 for "1", so compare
            // against the enum members rather than treating the number as a flag.
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
            // The card number is a string, so leading zeros survive. Validate only checks its
            // length is 13 to 20 and does not look at the characters.
            this.CardNumber = cardNumber;
            this.CardInputMode = cardInputMode;
            this.CardInputModeDescription = cardInputModeDescription;
            this.HostAuthorizationCode = hostAuthorizationCode;
            // HostTicketNumber, like the other int? members, has no range rule in Validate, so
            // negative values are kept and serialized unchanged.
            this.HostTicketNumber = hostTicketNumber;
            this.TransactionCurrencySymbol = transactionCurrencySymbol;
            // Validate has no rule for either amount. Zero, negative or very large decimals are
            // stored and written out as they are, and Equals treats 1.0m and 1.00m as equal.
            this.TransactionAmount = transactionAmount;
            // AccountType is a plain int while AccountTypeDescription is an enum of four values.
            // No code links the two, so they can disagree without any error.
            this.AccountType = accountType;
            this.AccountTypeDescription = accountTypeDescription;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            // TransactionInstallments has no lower or upper bound here or in Validate, so zero or
            // negative counts pass through.
            this.TransactionInstallments = transactionInstallments;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.HostTerminalIdentification = hostTerminalIdentification;
            this.TerminalIdentification = terminalIdentification;
            // The cashback amount is not checked against MerchantPaymentMethodSupportsCashback. An
            // amount can be set while the flag is _0, and neither the constructor nor Validate
            // reports it.
            this.TransactionCashbackAmount = transactionCashbackAmount;
            this.ReceiptNumber = receiptNumber;
            this.HostIdentification = hostIdentification;
            this.HostBatchNumber = hostBatchNumber;
            // Like the card type pair, the phone company code and its description are set
            // separately, and nothing checks that C, M, P, MP and GDT match their description
            // values.
            this.PhoneCompanyIdentification = phoneCompanyIdentification;
            this.PhoneCompanyDescription = phoneCompanyDescription;
            // CustomerPhone is an int?, so it holds at most 2147483647 and keeps no leading zeros.
            // Longer numbers cannot be represented in this member.
            this.CustomerPhone = customerPhone;
            this.OperationCode = operationCode;
            this.IssuerEntity = issuerEntity;
            // Both version strings only have length rules, 5 to 11 characters, in Validate. Their
            // content is never compared, so nothing here orders one version against the other.
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            // ResponseActions is free text of 5 to 50 characters as far as Validate is concerned.
            // Its words are not parsed anywhere in this class.
            this.ResponseActions = responseActions;
            // The list is stored as passed in, so later changes the caller makes to that list are
            // seen through this instance.
            this.TransactionPromotionalMessage = transactionPromotionalMessage;
        }

        /// <summary>
        /// Gets or Sets ResultCode
        /// </summary>
        [DataMember(Name = "ResultCode", EmitDefaultValue = false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Gets or Sets ResultMessage
        /// </summary>
        [DataMember(Name = "ResultMessage", EmitDefaultValue = false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Gets or Sets HostResultCode
        /// </summary>
        [DataMember(Name = "HostResultCode", EmitDefaultValue = false)]
        public int? HostResultCode { get; set; }

        /// <summary>
        /// Gets or Sets HostResultMessage
        /// </summary>
        [DataMember(Name = "HostResultMessage", EmitDefaultValue = false)]
        public string HostResultMessage { get; set; }

        /// <summary>
        /// Gets or Sets Session
        /// </summary>
        [DataMember(Name = "Session", EmitDefaultValue = false)]
        public int? Session { get; set; }

        /// <summary>
        /// Gets or Sets TransactionDate
        /// </summary>
        [DataMember(Name = "TransactionDate", EmitDefaultValue = false)]
        public string TransactionDate { get; set; }

        /// <summary>
        /// Gets or Sets TransactionTime
        /// </summary>
        [DataMember(Name = "TransactionTime", EmitDefaultValue = false)]
        public string TransactionTime { get; set; }

        /// <summary>
        /// Gets or Sets PaymentMethodDescription
        /// </summary>
        [DataMember(Name = "PaymentMethodDescription", EmitDefaultValue = false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodID
        /// </summary>
        [DataMember(Name = "MerchantPaymentMethodID", EmitDefaultValue = false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodType
        /// </summary>
        [DataMember(Name = "MerchantPaymentMethodType", EmitDefaultValue = false)]
        public string MerchantPaymentMethodType { get; set; }

        /// <summary>
        /// Gets or Sets CardNumber
        /// </summary>
        [DataMember(Name = "CardNumber", EmitDefaultValue = false)]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or Sets HostAuthorizationCode
        /// </summary>
        [DataMember(Name = "HostAuthorizationCode", EmitDefaultValue = false)]
        public string HostAuthorizationCode { get; set; }

        /// <summary>
        /// Gets or Sets HostTicketNumber
        /// </summary>
        [DataMember(Name = "HostTicketNumber", EmitDefaultValue = false)]
        public int? HostTicketNumber { get; set; }

        /// <summary>
        /// Gets or Sets TransactionCurrencySymbol
        /// </summary>
        [DataMember(Name = "TransactionCurrencySymbol", EmitDefaultValue = false)]
        public string TransactionCurrencySymbol { get; set; }

        /// <summary>
        /// Gets or Sets TransactionAmount
        /// </summary>
        [DataMember(Name = "TransactionAmount", EmitDefaultValue = false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Gets or Sets AccountType
        /// </summary>
        [DataMember(Name = "AccountType", EmitDefaultValue = false)]
        public int? AccountType { get; set; }

        /// <summary>
        /// Gets or Sets TransactionFacilitiesType
        /// </summary>
        [DataMember(Name = "TransactionFacilitiesType", EmitDefaultValue = false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Gets or Sets TransactionInstallments
        /// </summary>
        [DataMember(Name = "TransactionInstallments", EmitDefaultValue = false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Gets or Sets HostMerchantIdentification
        /// </summary>
        [DataMember(Name = "HostMerchantIdentification", EmitDefaultValue = false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Gets or Sets HostTerminalIdentification
        /// </summary>
        [DataMember(Name = "HostTerminalIdentification", EmitDefaultValue = false)]
        public string HostTerminalIdentification { get; set; }

        /// <summary>
        /// Gets or Sets TerminalIdentification
        /// </summary>
        [DataMember(Name = "TerminalIdentification", EmitDefaultValue = false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// Gets or Sets TransactionCashbackAmount
        /// </summary>
        [DataMember(Name = "TransactionCashbackAmount", EmitDefaultValue = false)]
        public decimal? TransactionCashbackAmount { get; set; }

        /// <summary>
        /// Gets or Sets ReceiptNumber
        /// </summary>
        [DataMember(Name = "ReceiptNumber", EmitDefaultValue = false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Gets or Sets HostIdentification
        /// </summary>
        [DataMember(Name = "HostIdentification", EmitDefaultValue = false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Gets or Sets HostBatchNumber
        /// </summary>
        [DataMember(Name = "HostBatchNumber", EmitDefaultValue = false)]
        public int? HostBatchNumber { get; set; }

        /// <summary>
        /// Gets or Sets CustomerPhone
        /// </summary>
        [DataMember(Name = "CustomerPhone", EmitDefaultValue = false)]
        public int? CustomerPhone { get; set; }

        /// <summary>
        /// Gets or Sets OperationCode
        /// </summary>
        [DataMember(Name = "OperationCode", EmitDefaultValue = false)]
        public int? OperationCode { get; set; }

        /// <summary>
        /// Gets or Sets IssuerEntity
        /// </summary>
        [DataMember(Name = "IssuerEntity", EmitDefaultValue = false)]
        public int? IssuerEntity { get; set; }

        /// <summary>
        /// Gets or Sets LastContractVersionAvailable
        /// </summary>
        [DataMember(Name = "LastContractVersionAvailable", EmitDefaultValue = false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Gets or Sets ContractVersion
        /// </summary>
        [DataMember(Name = "ContractVersion", EmitDefaultValue = false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Gets or Sets ResponseActions
        /// </summary>
        [DataMember(Name = "ResponseActions", EmitDefaultValue = false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Gets or Sets TransactionPromotionalMessage
        /// </summary>
        [DataMember(Name = "TransactionPromotionalMessage", EmitDefaultValue = false)]
        public List<RedemptionResponseTransactionPromotionalMessage> TransactionPromotionalMessage { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null members print as an empty value after their label. The promotional message list
            // prints through its own ToString rather than item by item.
            var sb = new StringBuilder();
            // Lines are joined with "\n" rather than Environment.NewLine, so the text is identical
            // on every platform. The output is meant for reading and is not parsed back anywhere
            // in this class.
            sb.Append("class CtlsBuyResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  HostResultCode: ").Append(HostResultCode).Append("\n");
            sb.Append("  HostResultMessage: ").Append(HostResultMessage).Append("\n");
            // Enum members print by their C# name, for example CtlsBuy, not by their EnumMember
            // text. This matters only where the two differ, as in the description enums below.
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
            sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
            // CardType prints as the single letter member name, such as C or U. The underlying
            // numbers 1 to 5 never appear in this text.
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            // CardTypeDescription prints TaxFree here, without the space that the JSON form
            // carries. Log text and wire text can therefore differ for the same value.
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            // The cashback flag prints as _0 or _1 here, while ToJson writes "0" or "1". Anyone
            // matching log lines against JSON must allow for the leading underscore.
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            // The full card number is written as stored. No masking happens in this method.
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
            sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
            sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
            // A decimal appended this way is formatted with the current culture, so 12.5 can print
            // as 12,5 on some machines. The JSON form does not depend on culture in this way.
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  AccountType: ").Append(AccountType).Append("\n");
            // Account type descriptions print as joined identifiers without spaces, while their
            // EnumMember text in JSON contains spaces between words.
            sb.Append("  AccountTypeDescription: ").Append(AccountTypeDescription).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  HostTerminalIdentification: ").Append(HostTerminalIdentification).Append("\n");
            sb.Append("  TerminalIdentification: ").Append(TerminalIdentification).Append("\n");
            sb.Append("  TransactionCashbackAmount: ").Append(TransactionCashbackAmount).Append("\n");
            // Cashback amount, like TransactionAmount, follows the current culture's decimal
            // separator, and prints nothing when null.
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  HostIdentification: ").Append(HostIdentification).Append("\n");
            sb.Append("  HostBatchNumber: ").Append(HostBatchNumber).Append("\n");
            sb.Append("  PhoneCompanyIdentification: ").Append(PhoneCompanyIdentification).Append("\n");
            sb.Append("  PhoneCompanyDescription: ").Append(PhoneCompanyDescription).Append("\n");
            // Because CustomerPhone is an int?, a number that began with zeros prints without
            // them. The value is shown in its numeric form, not as it was typed.
            sb.Append("  CustomerPhone: ").Append(CustomerPhone).Append("\n");
            sb.Append("  OperationCode: ").Append(OperationCode).Append("\n");
            sb.Append("  IssuerEntity: ").Append(IssuerEntity).Append("\n");
            sb.Append("  LastContractVersionAvailable: ").Append(LastContractVersionAvailable).Append("\n");
            sb.Append("  ContractVersion: ").Append(ContractVersion).Append("\n");
            sb.Append("  ResponseActions: ").Append(ResponseActions).Append("\n");
            // List<T> does not override ToString, so this line shows the list's type name, not its
            // messages. Inspect the items directly, or use ToJson to see their content.
            sb.Append("  TransactionPromotionalMessage: ").Append(TransactionPromotionalMessage).Append("\n");
            sb.Append("}\n");
            // The returned text ends with a newline after the closing brace, so consecutive dumps
            // concatenate on separate lines.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization goes through Newtonsoft.Json, so the StringEnumConverter on each enum
            // writes its EnumMember text, for example "Tax Free" for TaxFree, and null members are
            // left out.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A non-CtlsBuyResponse argument or null becomes null here and so compares unequal.
            return this.Equals(input as CtlsBuyResponse);
        }

        /// <summary>
        /// Returns true if CtlsBuyResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of CtlsBuyResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CtlsBuyResponse input)
        {
            // Comparing with null is always false, never an exception.
            if (input == null)
                return false;

            // Each member counts as equal when both sides are null or both hold equal values;
            // strings compare ordinally and case-sensitively. The promotional message lists are
            // equal when both are null or hold equal items in the same order, so a null list and
            // an empty list differ.
            return 
                (
                    this.ResultCode == input.ResultCode ||
                    (this.ResultCode != null &&
                    this.ResultCode.Equals(input.ResultCode))
                ) && 
                (
                    this.ResultMessage == input.ResultMessage ||
                    (this.ResultMessage != null &&
                    this.ResultMessage.Equals(input.ResultMessage))
                ) && 
                (
                    this.HostResultCode == input.HostResultCode ||
                    (this.HostResultCode != null &&
                    this.HostResultCode.Equals(input.HostResultCode))
                ) && 
                (
                    this.HostResultMessage == input.HostResultMessage ||
                    (this.HostResultMessage != null &&
                    this.HostResultMessage.Equals(input.HostResultMessage))
                ) && 
                (
                    this.TransactionResponseType == input.TransactionResponseType ||
                    (this.TransactionResponseType != null &&
                    this.TransactionResponseType.Equals(input.TransactionResponseType))
                ) && 
                (
                    this.Session == input.Session ||
                    (this.Session != null &&
                    this.Session.Equals(input.Session))
                ) && 
                (
                    this.TransactionDate == input.TransactionDate ||
                    (this.TransactionDate != null &&
                    this.TransactionDate.Equals(input.TransactionDate))
                ) && 
                (
                    this.TransactionTime == input.TransactionTime ||
                    (this.TransactionTime != null &&
                    this.TransactionTime.Equals(input.TransactionTime))
                ) && 
                (
                    this.CardType == input.CardType ||
                    (this.CardType != null &&
                    this.CardType.Equals(input.CardType))
                ) && 
                (
                    this.CardTypeDescription == input.CardTypeDescription ||
                    (this.CardTypeDescription != null &&
                    this.CardTypeDescription.Equals(input.CardTypeDescription))
                ) && 
                (
                    this.PaymentMethodDescription == input.PaymentMethodDescription ||
                    (this.PaymentMethodDescription != null &&
                    this.PaymentMethodDescription.Equals(input.PaymentMethodDescription))
                ) && 
                (
                    this.MerchantPaymentMethodID == input.MerchantPaymentMethodID ||
                    (this.MerchantPaymentMethodID != null &&
                    this.MerchantPaymentMethodID.Equals(input.MerchantPaymentMethodID))
                ) && 
                (
                    this.MerchantPaymentMethodType == input.MerchantPaymentMethodType ||
                    (this.MerchantPaymentMethodType != null &&
                    this.MerchantPaymentMethodType.Equals(input.MerchantPaymentMethodType))
                ) && 
                (
                    this.MerchantPaymentMethodSupportsCashback == input.MerchantPaymentMethodSupportsCashback ||
                    (this.MerchantPaymentMethodSupportsCashback != null &&
                    this.MerchantPaymentMethodSupportsCashback.Equals(input.MerchantPaymentMethodSupportsCashback))
                ) && 
                (
                    this.CardNumber == input.CardNumber ||
                    (this.CardNumber != null &&
                    this.CardNumber.Equals(input.CardNumber))
                ) && 
                (
                    this.CardInputMode == input.CardInputMode ||
                    (this.CardInputMode != null &&
                    this.CardInputMode.Equals(input.CardInputMode))
                ) && 
                (
                    this.CardInputModeDescription == input.CardInputModeDescription ||
                    (this.CardInputModeDescription != null &&
                    this.CardInputModeDescription.Equals(input.CardInputModeDescription))
                ) && 
                (
                    this.HostAuthorizationCode == input.HostAuthorizationCode ||
                    (this.HostAuthorizationCode != null &&
                    this.HostAuthorizationCode.Equals(input.HostAuthorizationCode))
                ) && 
                (
                    this.HostTicketNumber == input.HostTicketNumber ||
                    (this.HostTicketNumber != null &&
                    this.HostTicketNumber.Equals(input.HostTicketNumber))
                ) && 
                (
                    this.TransactionCurrencySymbol == input.TransactionCurrencySymbol ||
                    (this.TransactionCurrencySymbol != null &&
                    this.TransactionCurrencySymbol.Equals(input.TransactionCurrencySymbol))
                ) && 
                (
                    this.TransactionAmount == input.TransactionAmount ||
                    (this.TransactionAmount != null &&
                    this.TransactionAmount.Equals(input.TransactionAmount))
                ) && 
                (
                    this.AccountType == input.AccountType ||
                    (this.AccountType != null &&
                    this.AccountType.Equals(input.AccountType))
                ) && 
                (
                    this.AccountTypeDescription == input.AccountTypeDescription ||
                    (this.AccountTypeDescription != null &&
                    this.AccountTypeDescription.Equals(input.AccountTypeDescription))
                ) && 
                (
                    this.TransactionFacilitiesType == input.TransactionFacilitiesType ||
                    (this.TransactionFacilitiesType != null &&
                    this.TransactionFacilitiesType.Equals(input.TransactionFacilitiesType))
                ) && 
                (
                    this.TransactionInstallments == input.TransactionInstallments ||
                    (this.TransactionInstallments != null &&
                    this.TransactionInstallments.Equals(input.TransactionInstallments))
                ) && 
                (
                    this.HostMerchantIdentification == input.HostMerchantIdentification ||
                    (this.HostMerchantIdentification != null &&
                    this.HostMerchantIdentification.Equals(input.HostMerchantIdentification))
                ) && 
                (
                    this.HostTerminalIdentification == input.HostTerminalIdentification ||
                    (this.HostTerminalIdentification != null &&
                    this.HostTerminalIdentification.Equals(input.HostTerminalIdentification))
                ) && 
                (
                    this.TerminalIdentification == input.TerminalIdentification ||
                    (this.TerminalIdentification != null &&
                    this.TerminalIdentification.Equals(input.TerminalIdentification))
                ) && 
                (
                    this.TransactionCashbackAmount == input.TransactionCashbackAmount ||
                    (this.TransactionCashbackAmount != null &&
                    this.TransactionCashbackAmount.Equals(input.TransactionCashbackAmount))
                ) && 
                (
                    this.ReceiptNumber == input.ReceiptNumber ||
                    (this.ReceiptNumber != null &&
                    this.ReceiptNumber.Equals(input.ReceiptNumber))
                ) && 
                (
                    this.HostIdentification == input.HostIdentification ||
                    (this.HostIdentification != null &&
                    this.HostIdentification.Equals(input.HostIdentification))
                ) && 
                (
                    this.HostBatchNumber == input.HostBatchNumber ||
                    (this.HostBatchNumber != null &&
                    this.HostBatchNumber.Equals(input.HostBatchNumber))
                ) && 
                (
                    this.PhoneCompanyIdentification == input.PhoneCompanyIdentification ||
                    (this.PhoneCompanyIdentification != null &&
                    this.PhoneCompanyIdentification.Equals(input.PhoneCompanyIdentification))
                ) && 
                (
                    this.PhoneCompanyDescription == input.PhoneCompanyDescription ||
                    (this.PhoneCompanyDescription != null &&
                    this.PhoneCompanyDescription.Equals(input.PhoneCompanyDescription))
                ) && 
                (
                    this.CustomerPhone == input.CustomerPhone ||
                    (this.CustomerPhone != null &&
                    this.CustomerPhone.Equals(input.CustomerPhone))
                ) && 
                (
                    this.OperationCode == input.OperationCode ||
                    (this.OperationCode != null &&
                    this.OperationCode.Equals(input.OperationCode))
                ) && 
                (
                    this.IssuerEntity == input.IssuerEntity ||
                    (this.IssuerEntity != null &&
                    this.IssuerEntity.Equals(input.IssuerEntity))
                ) && 
                (
                    this.LastContractVersionAvailable == input.LastContractVersionAvailable ||
                    (this.LastContractVersionAvailable != null &&
                    this.LastContractVersionAvailable.Equals(input.LastContractVersionAvailable))
                ) && 
                (
                    this.ContractVersion == input.ContractVersion ||
                    (this.ContractVersion != null &&
                    this.ContractVersion.Equals(input.ContractVersion))
                ) && 
                (
                    this.ResponseActions == input.ResponseActions ||
                    (this.ResponseActions != null &&
                    this.ResponseActions.Equals(input.ResponseActions))
                ) && 
                (
                    this.TransactionPromotionalMessage == input.TransactionPromotionalMessage ||
                    this.TransactionPromotionalMessage != null &&
                    input.TransactionPromotionalMessage != null &&
                    this.TransactionPromotionalMessage.SequenceEqual(input.TransactionPromotionalMessage)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplying by 59 across many members overflows int, and unchecked makes it wrap
            // instead of throwing even when the build enables overflow checks.
            unchecked // Overflow is fine, just wrap
            {
                // Null members are skipped rather than mixed in, so they leave the running value
                // unchanged; the order of members still affects the result.
                int hashCode = 41;
                // Worked example: with only ResultCode set to 0, the result is 41 * 59 + 0 = 2419.
                // Adding Session 5 as well gives 2419 * 59 + 5 = 142726, because each non-null
                // member multiplies the running value by 59 before adding its own hash.
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                // String hash codes are not guaranteed to stay the same across processes or
                // runtime versions. These values are only good for in-memory lookups and must not
                // be stored or sent.
                if (this.ResultMessage != null)
                    hashCode = hashCode * 59 + this.ResultMessage.GetHashCode();
                // Since null members are skipped, ResultCode 5 with everything else null and
                // Session 5 with everything else null both hash to 41 * 59 + 5 = 2424. Such
                // collisions are allowed because only equal objects are required to share a hash.
                if (this.HostResultCode != null)
                    hashCode = hashCode * 59 + this.HostResultCode.GetHashCode();
                if (this.HostResultMessage != null)
                    hashCode = hashCode * 59 + this.HostResultMessage.GetHashCode();
                // A non-null nullable enum hashes as its underlying int. TransactionResponseType
                // can only be CtlsBuy, which adds 1 after the multiplication.
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                // Session, when set, adds its own int value. Session 7 therefore adds exactly 7 to
                // the running value multiplied by 59.
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                if (this.TransactionDate != null)
                    hashCode = hashCode * 59 + this.TransactionDate.GetHashCode();
                if (this.TransactionTime != null)
                    hashCode = hashCode * 59 + this.TransactionTime.GetHashCode();
                // CardType members C to U have underlying values 1 to 5, so a non-null CardType
                // adds one of those numbers.
                if (this.CardType != null)
                    hashCode = hashCode * 59 + this.CardType.GetHashCode();
                if (this.CardTypeDescription != null)
                    hashCode = hashCode * 59 + this.CardTypeDescription.GetHashCode();
                if (this.PaymentMethodDescription != null)
                    hashCode = hashCode * 59 + this.PaymentMethodDescription.GetHashCode();
                if (this.MerchantPaymentMethodID != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodID.GetHashCode();
                if (this.MerchantPaymentMethodType != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodType.GetHashCode();
                // The cashback flag adds 1 for _0 and 2 for _1, its underlying values, not the 0
                // or 1 of its JSON text.
                if (this.MerchantPaymentMethodSupportsCashback != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodSupportsCashback.GetHashCode();
                // The card number string contributes through string hashing, so any change of a
                // single character, including case, almost always changes the result, matching the
                // ordinal comparison in Equals.
                if (this.CardNumber != null)
                    hashCode = hashCode * 59 + this.CardNumber.GetHashCode();
                if (this.CardInputMode != null)
                    hashCode = hashCode * 59 + this.CardInputMode.GetHashCode();
                if (this.CardInputModeDescription != null)
                    hashCode = hashCode * 59 + this.CardInputModeDescription.GetHashCode();
                if (this.HostAuthorizationCode != null)
                    hashCode = hashCode * 59 + this.HostAuthorizationCode.GetHashCode();
                if (this.HostTicketNumber != null)
                    hashCode = hashCode * 59 + this.HostTicketNumber.GetHashCode();
                if (this.TransactionCurrencySymbol != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencySymbol.GetHashCode();
                // Decimal hashing gives equal values the same hash, so 1.0m and 1.00m, which
                // Equals treats as equal, also agree here. That keeps the hash consistent with
                // Equals for amounts.
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.AccountType != null)
                    hashCode = hashCode * 59 + this.AccountType.GetHashCode();
                if (this.AccountTypeDescription != null)
                    hashCode = hashCode * 59 + this.AccountTypeDescription.GetHashCode();
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                // TransactionInstallments adds its int value directly, so a negative count is
                // mixed in like any other number.
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                if (this.HostMerchantIdentification != null)
                    hashCode = hashCode * 59 + this.HostMerchantIdentification.GetHashCode();
                if (this.HostTerminalIdentification != null)
                    hashCode = hashCode * 59 + this.HostTerminalIdentification.GetHashCode();
                if (this.TerminalIdentification != null)
                    hashCode = hashCode * 59 + this.TerminalIdentification.GetHashCode();
                // The cashback amount follows the same decimal rule as TransactionAmount: equal
                // values with different scale hash alike.
                if (this.TransactionCashbackAmount != null)
                    hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
                if (this.ReceiptNumber != null)
                    hashCode = hashCode * 59 + this.ReceiptNumber.GetHashCode();
                if (this.HostIdentification != null)
                    hashCode = hashCode * 59 + this.HostIdentification.GetHashCode();
                if (this.HostBatchNumber != null)
                    hashCode = hashCode * 59 + this.HostBatchNumber.GetHashCode();
                if (this.PhoneCompanyIdentification != null)
                    hashCode = hashCode * 59 + this.PhoneCompanyIdentification.GetHashCode();
                if (this.PhoneCompanyDescription != null)
                    hashCode = hashCode * 59 + this.PhoneCompanyDescription.GetHashCode();
                // CustomerPhone adds its int value. Two replies that differ only in this number
                // therefore almost always land in different buckets.
                if (this.CustomerPhone != null)
                    hashCode = hashCode * 59 + this.CustomerPhone.GetHashCode();
                if (this.OperationCode != null)
                    hashCode = hashCode * 59 + this.OperationCode.GetHashCode();
                if (this.IssuerEntity != null)
                    hashCode = hashCode * 59 + this.IssuerEntity.GetHashCode();
                if (this.LastContractVersionAvailable != null)
                    hashCode = hashCode * 59 + this.LastContractVersionAvailable.GetHashCode();
                if (this.ContractVersion != null)
                    hashCode = hashCode * 59 + this.ContractVersion.GetHashCode();
                // ResponseActions is the last string member. After it only the list can still
                // change the value, and each of its items is mixed in on top of this.
                if (this.ResponseActions != null)
                    hashCode = hashCode * 59 + this.ResponseActions.GetHashCode();
                // The list contributes a hash built from its items, in order.
                if (this.TransactionPromotionalMessage != null)
                    foreach (var message in this.TransactionPromotionalMessage)
                        hashCode = hashCode * 59 + (message != null ? message.GetHashCode() : 0);
                // A null list and an empty list both leave the value unchanged, so they hash alike
                // although Equals separates them, which hashing allows. Setting any property after
                // the object is placed in a hash-based collection changes this result, and the
                // collection can then no longer find it.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // ResultMessage (string) maxLength
            if(this.ResultMessage != null && this.ResultMessage.Length > 100)
            {
                // The test rejects only lengths above 100, so a message of exactly 100 characters
                // passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only an empty string reaches this result, because Length below 1 means zero
                // characters. A one-character message already passes. Validate is an explicit
                // interface implementation, so it is reached only through an IValidatableObject
                // reference, such as the one DataAnnotations' Validator uses.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // HostResultMessage (string) maxLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length > 50)
            {
                // Fifty-one characters or more produce this result, and exactly 50 passes. Length
                // counts UTF-16 code units, so a character outside the Basic Multilingual Plane
                // counts as two.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be less than 50.", new [] { "HostResultMessage" });
            }

            // HostResultMessage (string) minLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length < 1)
            {
                // Only the empty string fails here. A one-character host message satisfies the
                // lower bound.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be greater than 1.", new [] { "HostResultMessage" });
            }

            // Session (int?) maximum
            if(this.Session > (int?)65535)
            {
                // The comparison on int? is lifted, which is why a null Session produces no result
                // here. 65536 fails while 65535 passes, since the bound itself is allowed.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // Zero or any negative Session lands here. Together with the rule above, the
                // accepted range is 1 to 65535 inclusive, the span of an unsigned 16-bit number
                // without zero.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // TransactionDate (string) maxLength
            if(this.TransactionDate != null && this.TransactionDate.Length > 10)
            {
                // With the minimum rule below, only a length of exactly 10 passes. An 11-character
                // date gets this result, and no single length can trigger both results at once.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new [] { "TransactionDate" });
            }

            // TransactionDate (string) minLength
            if(this.TransactionDate != null && this.TransactionDate.Length < 10)
            {
                // A 9-character date lands here. The content is not parsed, so ten letters pass as
                // readily as a real date.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new [] { "TransactionDate" });
            }

            // TransactionTime (string) maxLength
            if(this.TransactionTime != null && this.TransactionTime.Length > 8)
            {
                // Paired with the minimum below, TransactionTime must be exactly 8 characters. A
                // 9-character value produces this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new [] { "TransactionTime" });
            }

            // TransactionTime (string) minLength
            if(this.TransactionTime != null && this.TransactionTime.Length < 8)
            {
                // A 7-character time produces this result. The value is never split into hours,
                // minutes or seconds, so any 8 characters pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new [] { "TransactionTime" });
            }

            // PaymentMethodDescription (string) maxLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                // PaymentMethodDescription may be 1 to 12 characters. A 13-character description
                // produces this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
            }

            // PaymentMethodDescription (string) minLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                // Only an empty description fails here, so a single character is enough to pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                // MerchantPaymentMethodID is text limited to 1 to 4 characters. A five-character
                // value reaches this line, and digits are not required.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                // Only the empty string reaches this result. A one-character identifier satisfies
                // the lower bound.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                // MerchantPaymentMethodType shares the 1 to 4 character range of the identifier
                // above. Five characters produce this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                // An empty type string lands here. A single character passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // CardNumber (string) maxLength
            if(this.CardNumber != null && this.CardNumber.Length > 20)
            {
                // Card numbers of 21 characters or more land here. Spaces or dashes count toward
                // the length, since no characters are stripped first.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
            }

            // CardNumber (string) minLength
            if(this.CardNumber != null && this.CardNumber.Length < 13)
            {
                // Twelve characters or fewer fail, so the accepted span is 13 to 20. No checksum
                // or digit test is applied.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });
            }

            // HostAuthorizationCode (string) maxLength
            if(this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
            {
                // HostAuthorizationCode has only this upper bound of 6 characters. With no minimum
                // rule, an empty string passes Validate.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new [] { "HostAuthorizationCode" });
            }

            // TransactionCurrencySymbol (string) maxLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
            {
                // The currency symbol may be 1 to 3 characters. Four characters produce this
                // result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new [] { "TransactionCurrencySymbol" });
            }

            // TransactionCurrencySymbol (string) minLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
            {
                // Only an empty currency symbol fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new [] { "TransactionCurrencySymbol" });
            }

            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // Together with the minimum below, TransactionFacilitiesType must be exactly one
                // character. Two characters produce this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // An empty string lands here, so with the rule above only a single character
                // passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // HostMerchantIdentification may be 1 to 15 characters. Sixteen produce this
                // result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // Only the empty string fails this lower bound.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // HostTerminalIdentification (string) maxLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
            {
                // HostTerminalIdentification may be 1 to 8 characters. Nine characters produce
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new [] { "HostTerminalIdentification" });
            }

            // HostTerminalIdentification (string) minLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
            {
                // An empty host terminal identifier lands here. One character passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new [] { "HostTerminalIdentification" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification has the same 1 to 8 character range as the host terminal
                // identifier. Nine characters fail.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                // Only an empty terminal identifier fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // ReceiptNumber is text of 1 to 12 characters. A 13-character receipt number
                // produces this result, and the characters need not be digits.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // An empty receipt number lands here. One character passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable may be 5 to 11 characters. Twelve characters
                // produce this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                // Four characters or fewer fail. The version text is not split or compared with
                // ContractVersion.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                // ContractVersion uses the same 5 to 11 character range. Twelve characters produce
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                // Four characters or fewer land here, so a value such as a bare single digit
                // fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // ResponseActions may be 5 to 50 characters. Fifty-one characters or more produce
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                // Four characters or fewer fail. This is the last rule, so a reply with several
                // faulty members yields its results in member order, ending here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Validation is lazy: each failing rule is produced as the caller enumerates, and a
            // null string or null number skips its rules entirely. Every result names the single
            // member it concerns.
            yield break;
        }
    }
}
