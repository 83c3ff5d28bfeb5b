using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using SwaggerDateConverter = IO.Swagger.Client.SwaggerDateConverter;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Return response
    /// </summary>
    [DataContract]
    public class ReturnResponse : IEquatable<ReturnResponse>, IValidatableObject
    {

        /// <summary>
        /// JSON String representation of TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum Return for "Return"
            /// </summary>
            [EnumMember(Value = "Return")]
            Return = 1
        };
        /// <summary>
        /// Transaction Response Type
        /// </summary>
        [DataMember(Name = "TransactionResponseType", EmitDefaultValue = false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }

        /// <summary>
        /// JSON String representation of CardType
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [DataMember(Name = "CardType", EmitDefaultValue = false)]
        public CardTypeEnum? CardType { get; set; }

        /// <summary>
        /// JSON String representation of CardTypeDescription
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [DataMember(Name = "CardTypeDescription", EmitDefaultValue = false)]
        public CardTypeDescriptionEnum? CardTypeDescription { get; set; }

        /// <summary>
        /// JSON String representation of MerchantPaymentMethodSupportsCashback
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [DataMember(Name = "MerchantPaymentMethodSupportsCashback", EmitDefaultValue = false)]
        public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }

        /// <summary>
        /// JSON String representation of CardInputMode
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum CardInputModeEnum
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
            /// Enum B for "B"
            /// </summary>
            [EnumMember(Value = "B")]
            B = 3,
            /// <summary>
            /// Enum L for "L"
            /// </summary>
            [EnumMember(Value = "L")]
            L = 4
        };
        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name = "CardInputMode", EmitDefaultValue = false)]
        public CardInputModeEnum? CardInputMode { get; set; }

        /// <summary>
        /// JSON String representation of CardInputModeDescription
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum CardInputModeDescriptionEnum
        {
            /// <summary>
            /// Enum EMVCHIP for "EMV CHIP"
            /// </summary>
            [EnumMember(Value = "EMV CHIP")]
            EMVCHIP = 1,
            /// <summary>
            /// Enum MANUAL for "MANUAL"
            /// </summary>
            [EnumMember(Value = "MANUAL")]
            MANUAL = 2,
            /// <summary>
            /// Enum MAGNETICSTRIP for "MAGNETIC STRIP"
            /// </summary>
            [EnumMember(Value = "MAGNETIC STRIP")]
            MAGNETICSTRIP = 3,
            /// <summary>
            /// Enum CONTACTLESS for "CONTACTLESS"
            /// </summary>
            [EnumMember(Value = "CONTACTLESS")]
            CONTACTLESS = 4
        };
        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name = "CardInputModeDescription", EmitDefaultValue = false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }

        /// <summary>
        /// JSON String representation of AccountTypeDescription
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets AccountTypeDescription
        /// </summary>
        [DataMember(Name = "AccountTypeDescription", EmitDefaultValue = false)]
        public AccountTypeDescriptionEnum? AccountTypeDescription { get; set; }

        /// <summary>
        /// JSON String representation of PhoneCompanyIdentification
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets PhoneCompanyIdentification
        /// </summary>
        [DataMember(Name = "PhoneCompanyIdentification", EmitDefaultValue = false)]
        public PhoneCompanyIdentificationEnum? PhoneCompanyIdentification { get; set; }

        /// <summary>
        /// JSON String representation of PhoneCompanyDescription
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        };
        /// <summary>
        /// Gets or Sets PhoneCompanyDescription
        /// </summary>
        [DataMember(Name = "PhoneCompanyDescription", EmitDefaultValue = false)]
        public PhoneCompanyDescriptionEnum? PhoneCompanyDescription { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ReturnResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Response code indicating success or the failure reason..</param>
        /// <param name="resultMessage">Textual description of the Response code..</param>
        /// <param name="hostResultCode">Response code indicating success or the failure reason sent by host. This code is informative..</param>
        /// <param name="hostResultMessage">Textual description of the host response code. This code is informative..</param>
        /// <param name="transactionResponseType">Transaction Response Type.</param>
        /// <param name="session">Unique Control Number assigned by ANTARGET..</param>
        /// <param name="transactionDate">Transaction Date from host time stamp. Format DD/MM/YYYY.</param>
        /// <param name="transactionTime">Transaction Time from host time stamp. Format hh:mm:ss.</param>
        /// <param name="cardType">Credit card type (Bank account for debit transactions).</param>
        /// <param name="cardTypeDescription">Textual description of the CardType..</param>
        /// <param name="paymentMethodDescription">Payment method description. Adisional information about the method of payment..</param>
        /// <param name="merchantPaymentMethodID">ID used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation..</param>
        /// <param name="merchantPaymentMethodType">Type used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation..</param>
        /// <param name="merchantPaymentMethodSupportsCashback">Whether the payment method supports cashback. 0 &#x3D; not supports. 1 &#x3D; supports..</param>
        /// <param name="cardNumber">Masked credit card number. It only has the first and last four digits..</param>
        /// <param name="cardInputMode">Signal Letter describing the way in which the card was read (Card Input Mode).</param>
        /// <param name="cardInputModeDescription">Textual description of the CardInputMode..</param>
        /// <param name="hostAuthorizationCode">Host Authorization Code..</param>
        /// <param name="hostTicketNumber">Host Ticker Number..</param>
        /// <param name="transactionCurrencySymbol">Currency Type. Int. Currency ISO 4217 Code..</param>
        /// <param name="transactionAmount">Transaction Amount..</param>
        /// <param name="accountType">Account type of the debited bank account. This field is only available for some debit transactions..</param>
        /// <param name="accountTypeDescription">Textual description of the AccountType..</param>
        /// <param name="transactionFacilitiesType">Facility Type. Define the payment corresponding facility type. The possible values are:  &#39;1&#39; =&gt; Loads payment facilities;  &#39;2&#39; =&gt; Pay-checks payment facilities. Only for specific use. For more information consult correspondent documentation..</param>
        /// <param name="transactionInstallments">Number of installments of the transaction..</param>
        /// <param name="hostMerchantIdentification">Merchant Identification Number send to host. This number identify the terminal commerce..</param>
        /// <param name="hostTerminalIdentification">Terminal Identification Number.</param>
        /// <param name="terminalIdentification">Terminal Identification..</param>
        /// <param name="originalTicketNumber">Original Ticket Number.</param>
        /// <param name="transactionCashbackAmount">Cashback amount if applicable. Only for specific use. For more information consult the corresponding documentation..</param>
        /// <param name="originalDate">Original Transaction Date. Format DD/MM/YYYY..</param>
        /// <param name="receiptNumber">Receipt Number..</param>
        /// <param name="hostIdentification">Host ID. The possible vales are: 3 &#x3D; Visa, 4 &#x3D; Mastercard, 5 &#x3D; Cabal, 7 &#x3D; OCA, 8 &#x3D; AMEX, 9 &#x3D; Naranja, 10 &#x3D; Maestro/< /Debits, 11 &#x3D; Nativa, 12 &#x3D; Shopping, 13 &#x3D; CMR, 14 &#x3D; DiScover/Debit, 15 &#x3D; Diners..</param>
        /// <param name="hostBatchNumber">Current Batch number in host..</param>
        /// <param name="phoneCompanyIdentification">Phone Company Identification..</param>
        /// <param name="phoneCompanyDescription">Textual description of the phoneCompanyIdentification..</param>
        /// <param name="customerPhone">Last four digits of the customer phone number. Only for specific use. For more information consult correspondent documentation..</param>
        /// <param name="operationCode">Operation Code..</param>
        /// <param name="issuerEntity">Issuer Entity? Only for specific use. For more information consult correspondent documentation..</param>
        /// <param name="lastContractVersionAvailable">Last Contract Version Available.</param>
        /// <param name="contractVersion">Contract Version.</param>
        /// <param name="responseActions">All the actions required by the merchant.</param>
        /// <param name="transactionPromotionalMessage">A promotional message that the merchant must show to the buyer.</param>
        public ReturnResponse(int? resultCode = default(int?), string resultMessage = default(string), int? hostResultCode = default(int?), string hostResultMessage = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string transactionDate = default(string), string transactionTime = default(string), CardTypeEnum? cardType = default(CardTypeEnum?), CardTypeDescriptionEnum? cardTypeDescription = default(CardTypeDescriptionEnum?), string paymentMethodDescription = default(string), string merchantPaymentMethodID = default(string), string merchantPaymentMethodType = default(string), MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = default(MerchantPaymentMethodSupportsCashbackEnum?), string cardNumber = default(string), CardInputModeEnum? cardInputMode = default(CardInputModeEnum?), CardInputModeDescriptionEnum? cardInputModeDescription = default(CardInputModeDescriptionEnum?), string hostAuthorizationCode = default(string), int? hostTicketNumber = default(int?), string transactionCurrencySymbol = default(string), decimal? transactionAmount = default(decimal?), int? accountType = default(int?), AccountTypeDescriptionEnum? accountTypeDescription = default(AccountTypeDescriptionEnum?), string transactionFacilitiesType = default(string), int? transactionInstallments = default(int?), string hostMerchantIdentification = default(string), string hostTerminalIdentification = default(string), string terminalIdentification = default(string), int? originalTicketNumber = default(int?), decimal? transactionCashbackAmount = default(decimal?), string originalDate = default(string), string receiptNumber = default(string), int? hostIdentification = default(int?), int? hostBatchNumber = default(int?), PhoneCompanyIdentificationEnum? phoneCompanyIdentification = default(PhoneCompanyIdentificationEnum?), PhoneCompanyDescriptionEnum? phoneCompanyDescription = default(PhoneCompanyDescriptionEnum?), int? customerPhone = default(int?), int? operationCode = default(int?), int? issuerEntity = default(int?), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string), List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = default(List<RedemptionResponseTransactionPromotionalMessage>))
        {
            // Every parameter is optional and defaults to null, so any subset of fields can be set
            // by name. No argument is checked here; length and range rules apply only when
            // Validate is run.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.HostResultCode = hostResultCode;
            this.HostResultMessage = hostResultMessage;
            // The only TransactionResponseType member is Return, with value 1. Leaving it null
            // omits it from the JSON.
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.TransactionDate = transactionDate;
            this.TransactionTime = transactionTime;
            this.CardType = cardType;
            this.CardTypeDescription = cardTypeDescription;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            // This enum's member _0 has the numeric value 1 and _1 has 2. The numbers differ from
            // the "0" and "1" strings sent in JSON, so casting from an int gives the wrong member.
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
            this.CardNumber = cardNumber;
            this.CardInputMode = cardInputMode;
            this.CardInputModeDescription = cardInputModeDescription;
            this.HostAuthorizationCode = hostAuthorizationCode;
            // HostTicketNumber is numeric, so leading zeros from the host's ticket do not survive.
            this.HostTicketNumber = hostTicketNumber;
            this.TransactionCurrencySymbol = transactionCurrencySymbol;
            this.TransactionAmount = transactionAmount;
            this.AccountType = accountType;
            this.AccountTypeDescription = accountTypeDescription;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            this.TransactionInstallments = transactionInstallments;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.HostTerminalIdentification = hostTerminalIdentification;
            this.TerminalIdentification = terminalIdentification;
            this.OriginalTicketNumber = originalTicketNumber;
            // The cashback amount is kept apart from TransactionAmount and is never added to or
            // compared with it here.
            this.TransactionCashbackAmount = transactionCashbackAmount;
            this.OriginalDate = originalDate;
            this.ReceiptNumber = receiptNumber;
            this.HostIdentification = hostIdentification;
            this.HostBatchNumber = hostBatchNumber;
            this.PhoneCompanyIdentification = phoneCompanyIdentification;
            this.PhoneCompanyDescription = phoneCompanyDescription;
            // CustomerPhone is an int, so a phone ending such as "0123" is held as 123.
            this.CustomerPhone = customerPhone;
            this.OperationCode = operationCode;
            this.IssuerEntity = issuerEntity;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
            // The list is stored by reference, not copied, so later changes to the caller's list
            // show in this response, its equality and its JSON.
            this.TransactionPromotionalMessage = transactionPromotionalMessage;
        }
        
        /// <summary>
        /// Response code indicating success or the failure reason.
        /// </summary>
        /// <value>Response code indicating success or the failure reason.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Textual description of the Response code.
        /// </summary>
        /// <value>Textual description of the Response code.</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Response code indicating success or the failure reason sent by host. This code is informative.
        /// </summary>
        /// <value>Response code indicating success or the failure reason sent by host. This code is informative.</value>
        [DataMember(Name="HostResultCode", EmitDefaultValue=false)]
        public int? HostResultCode { get; set; }

        /// <summary>
        /// Textual description of the host response code. This code is informative.
        /// </summary>
        /// <value>Textual description of the host response code. This code is informative.</value>
        [DataMember(Name="HostResultMessage", EmitDefaultValue=false)]
        public string HostResultMessage { get; set; }


        /// <summary>
        /// Unique Control Number assigned by ANTARGET.
        /// </summary>
        /// <value>Unique Control Number assigned by ANTARGET.</value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Transaction Date from host time stamp. Format DD/MM/YYYY
        /// </summary>
        /// <value>Transaction Date from host time stamp. Format DD/MM/YYYY</value>
        [DataMember(Name="TransactionDate", EmitDefaultValue=false)]
        public string TransactionDate { get; set; }

        /// <summary>
        /// Transaction Time from host time stamp. Format hh:mm:ss
        /// </summary>
        /// <value>Transaction Time from host time stamp. Format hh:mm:ss</value>
        [DataMember(Name="TransactionTime", EmitDefaultValue=false)]
        public string TransactionTime { get; set; }


        /// <summary>
        /// Payment method description. Adisional information about the method of payment.
        /// </summary>
        /// <value>Payment method description. Adisional information about the method of payment.</value>
        [DataMember(Name="PaymentMethodDescription", EmitDefaultValue=false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// ID used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation.
        /// </summary>
        /// <value>ID used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation.</value>
        [DataMember(Name="MerchantPaymentMethodID", EmitDefaultValue=false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Type used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation.
        /// </summary>
        /// <value>Type used by the merchant to identify the payment method. Only for specific use. For more information consult correspondent documentation.</value>
        [DataMember(Name="MerchantPaymentMethodType", EmitDefaultValue=false)]
        public string MerchantPaymentMethodType { get; set; }

        /// <summary>
        /// Masked credit card number. It only has the first and last four digits.
        /// </summary>
        /// <value>Masked credit card number. It only has the first and last four digits.</value>
        [DataMember(Name="CardNumber", EmitDefaultValue=false)]
        public string CardNumber { get; set; }


        /// <summary>
        /// Host Authorization Code.
        /// </summary>
        /// <value>Host Authorization Code.</value>
        [DataMember(Name="HostAuthorizationCode", EmitDefaultValue=false)]
        public string HostAuthorizationCode { get; set; }

        /// <summary>
        /// Host Ticker Number.
        /// </summary>
        /// <value>Host Ticker Number.</value>
        [DataMember(Name="HostTicketNumber", EmitDefaultValue=false)]
        public int? HostTicketNumber { get; set; }

        /// <summary>
        /// Currency Type. Int. Currency ISO 4217 Code.
        /// </summary>
        /// <value>Currency Type. Int. Currency ISO 4217 Code.</value>
        [DataMember(Name="TransactionCurrencySymbol", EmitDefaultValue=false)]
        public string TransactionCurrencySymbol { get; set; }

        /// <summary>
        /// Transaction Amount.
        /// </summary>
        /// <value>Transaction Amount.</value>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Account type of the debited bank account. This field is only available for some debit transactions.
        /// </summary>
        /// <value>Account type of the debited bank account. This field is only available for some debit transactions.</value>
        [DataMember(Name="AccountType", EmitDefaultValue=false)]
        public int? AccountType { get; set; }


        /// <summary>
        /// Facility Type. Define the payment corresponding facility type. The possible values are:  &#39;1&#39; =&gt; Loads payment facilities;  &#39;2&#39; =&gt; Pay-checks payment facilities. Only for specific use. For more information consult correspondent documentation.
        /// </summary>
        /// <value>Facility Type. Define the payment corresponding facility type. The possible values are:  &#39;1&#39; =&gt; Loads payment facilities;  &#39;2&#39; =&gt; Pay-checks payment facilities. Only for specific use. For more information consult correspondent documentation.</value>
        [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Number of installments of the transaction.
        /// </summary>
        /// <value>Number of installments of the transaction.</value>
        [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Merchant Identification Number send to host. This number identify the terminal commerce.
        /// </summary>
        /// <value>Merchant Identification Number send to host. This number identify the terminal commerce.</value>
        [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Terminal Identification Number
        /// </summary>
        /// <value>Terminal Identification Number</value>
        [DataMember(Name="HostTerminalIdentification", EmitDefaultValue=false)]
        public string HostTerminalIdentification { get; set; }

        /// <summary>
        /// Terminal Identification.
        /// </summary>
        /// <value>Terminal Identification.</value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// Original Ticket Number
        /// </summary>
        /// <value>Original Ticket Number</value>
        [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
        public int? OriginalTicketNumber { get; set; }

        /// <summary>
        /// Cashback amount if applicable. Only for specific use. For more information consult the corresponding documentation.
        /// </summary>
        /// <value>Cashback amount if applicable. Only for specific use. For more information consult the corresponding documentation.</value>
        [DataMember(Name="TransactionCashbackAmount", EmitDefaultValue=false)]
        public decimal? TransactionCashbackAmount { get; set; }

        /// <summary>
        /// Original Transaction Date. Format DD/MM/YYYY.
        /// </summary>
        /// <value>Original Transaction Date. Format DD/MM/YYYY.</value>
        [DataMember(Name="OriginalDate", EmitDefaultValue=false)]
        public string OriginalDate { get; set; }

        /// <summary>
        /// Receipt Number.
        /// </summary>
        /// <value>Receipt Number.</value>
        [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Host ID. The possible vales are: 3 &#x3D; Visa, 4 &#x3D; Mastercard, 5 &#x3D; Cabal, 7 &#x3D; OCA, 8 &#x3D; AMEX, 9 &#x3D; Naranja, 10 &#x3D; Maestro/< /Debits, 11 &#x3D; Nativa, 12 &#x3D; Shopping, 13 &#x3D; CMR, 14 &#x3D; DiScover/Debit, 15 &#x3D; Diners.
        /// </summary>
        /// <value>Host ID. The possible vales are: 3 &#x3D; Visa, 4 &#x3D; Mastercard, 5 &#x3D; Cabal, 7 &#x3D; OCA, 8 &#x3D; AMEX, 9 &#x3D; Naranja, 10 &#x3D; Maestro/< /Debits, 11 &#x3D; Nativa, 12 &#x3D; Shopping, 13 &#x3D; CMR, 14 &#x3D; DiScover/Debit, 15 &#x3D; Diners.</value>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Current Batch number in host.
        /// </summary>
        /// <value>Current Batch number in host.</value>
        [DataMember(Name="HostBatchNumber", EmitDefaultValue=false)]
        public int? HostBatchNumber { get; set; }


        /// <summary>
        /// Last four digits of the customer phone number. Only for specific use. For more information consult correspondent documentation.
        /// </summary>
        /// <value>Last four digits of the customer phone number. Only for specific use. For more information consult correspondent documentation.</value>
        [DataMember(Name="CustomerPhone", EmitDefaultValue=false)]
        public int? CustomerPhone { get; set; }

        /// <summary>
        /// Operation Code.
        /// </summary>
        /// <value>Operation Code.</value>
        [DataMember(Name="OperationCode", EmitDefaultValue=false)]
        public int? OperationCode { get; set; }

        /// <summary>
        /// Issuer Entity? Only for specific use. For more information consult correspondent documentation.
        /// </summary>
        /// <value>Issuer Entity? Only for specific use. For more information consult correspondent documentation.</value>
        [DataMember(Name="IssuerEntity", EmitDefaultValue=false)]
        public int? IssuerEntity { get; set; }

        /// <summary>
        /// Last Contract Version Available
        /// </summary>
        /// <value>Last Contract Version Available</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Contract Version
        /// </summary>
        /// <value>Contract Version</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// All the actions required by the merchant
        /// </summary>
        /// <value>All the actions required by the merchant</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// A promotional message that the merchant must show to the buyer
        /// </summary>
        /// <value>A promotional message that the merchant must show to the buyer</value>
        [DataMember(Name="TransactionPromotionalMessage", EmitDefaultValue=false)]
        public List<RedemptionResponseTransactionPromotionalMessage> TransactionPromotionalMessage { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each field is printed on its own line as "  Name: value". A null field prints
            // nothing after the colon.
            var sb = new StringBuilder();
            sb.Append("class ReturnResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  HostResultCode: ").Append(HostResultCode).Append("\n");
            sb.Append("  HostResultMessage: ").Append(HostResultMessage).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
            sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
            // Appending a nullable enum prints the C# member name, not the EnumMember string, so
            // TaxFree appears here where JSON would show "Tax Free".
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            // CardNumber is printed exactly as stored, with no further masking.
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
            sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
            sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
            // Decimal amounts are formatted with the current culture, so the decimal separator
            // depends on the thread culture.
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  AccountType: ").Append(AccountType).Append("\n");
            sb.Append("  AccountTypeDescription: ").Append(AccountTypeDescription).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  HostTerminalIdentification: ").Append(HostTerminalIdentification).Append("\n");
            sb.Append("  TerminalIdentification: ").Append(TerminalIdentification).Append("\n");
            sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
            sb.Append("  TransactionCashbackAmount: ").Append(TransactionCashbackAmount).Append("\n");
            sb.Append("  OriginalDate: ").Append(OriginalDate).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  HostIdentification: ").Append(HostIdentification).Append("\n");
            sb.Append("  HostBatchNumber: ").Append(HostBatchNumber).Append("\n");
            sb.Append("  PhoneCompanyIdentification: ").Append(PhoneCompanyIdentification).Append("\n");
            sb.Append("  PhoneCompanyDescription: ").Append(PhoneCompanyDescription).Append("\n");
            sb.Append("  CustomerPhone: ").Append(CustomerPhone).Append("\n");
            sb.Append("  OperationCode: ").Append(OperationCode).Append("\n");
            sb.Append("  IssuerEntity: ").Append(IssuerEntity).Append("\n");
            sb.Append("  LastContractVersionAvailable: ").Append(LastContractVersionAvailable).Append("\n");
            sb.Append("  ContractVersion: ").Append(ContractVersion).Append("\n");
            sb.Append("  ResponseActions: ").Append(ResponseActions).Append("\n");
            // Appending the list prints the list type's name, not its messages.
            sb.Append("  TransactionPromotionalMessage: ").Append(TransactionPromotionalMessage).Append("\n");
            sb.Append("}\n");
            // The text ends with "}\n", so joining several outputs keeps each block on its own
            // lines.
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Because every DataMember sets EmitDefaultValue to false, unset fields are left out
            // of the JSON rather than written as null. Enum fields are written as their EnumMember
            // strings through StringEnumConverter; for example, CardTypeDescription TaxFree
            // becomes "Tax Free". The output is indented, so it spans several lines.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast turns any object that is not a ReturnResponse, including null, into
            // null, and the typed overload then returns false.
            return this.Equals(input as ReturnResponse);
        }

        /// <summary>
        /// Returns true if ReturnResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of ReturnResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ReturnResponse input)
        {
            // A response is never equal to null. The typed overload is reached directly when the
            // argument is statically a ReturnResponse.
            if (input == null)
                return false;

            // Equality compares every field, including the enums and the promotional message list.
            // For each field, the == test covers the case where both sides are null. For value
            // fields it also covers equal values. Strings compare ordinally and case-sensitively,
            // so "abc" and "ABC" count as different.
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
                    this.OriginalTicketNumber == input.OriginalTicketNumber ||
                    (this.OriginalTicketNumber != null &&
                    this.OriginalTicketNumber.Equals(input.OriginalTicketNumber))
                ) && 
                (
                    this.TransactionCashbackAmount == input.TransactionCashbackAmount ||
                    (this.TransactionCashbackAmount != null &&
                    this.TransactionCashbackAmount.Equals(input.TransactionCashbackAmount))
                ) && 
                (
                    this.OriginalDate == input.OriginalDate ||
                    (this.OriginalDate != null &&
                    this.OriginalDate.Equals(input.OriginalDate))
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
            // Wrapping is expected, not an error. With five set fields the seed alone grows past
            // int range: 41 * 59^5 is about 29 billion, more than 2,147,483,647. In a checked
            // context that would throw OverflowException instead of wrapping.
            unchecked // Overflow is fine, just wrap
            {
                // The seed is 41 and each field that is set multiplies the running value by 59 and
                // adds its own hash. For example, if only ResultCode is set, to 5, the result is
                // 41 * 59 + 5 = 2424, because an int hashes to itself. Null fields are skipped
                // entirely rather than adding zero.
                int hashCode = 41;
                // The order of these steps is part of the result. Reordering fields, or inserting
                // a new one, changes every stored or compared hash value, although equality itself
                // is unaffected.
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                if (this.ResultMessage != null)
                    hashCode = hashCode * 59 + this.ResultMessage.GetHashCode();
                if (this.HostResultCode != null)
                    hashCode = hashCode * 59 + this.HostResultCode.GetHashCode();
                if (this.HostResultMessage != null)
                    hashCode = hashCode * 59 + this.HostResultMessage.GetHashCode();
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                if (this.TransactionDate != null)
                    hashCode = hashCode * 59 + this.TransactionDate.GetHashCode();
                if (this.TransactionTime != null)
                    hashCode = hashCode * 59 + this.TransactionTime.GetHashCode();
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
                if (this.MerchantPaymentMethodSupportsCashback != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodSupportsCashback.GetHashCode();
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
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.AccountType != null)
                    hashCode = hashCode * 59 + this.AccountType.GetHashCode();
                if (this.AccountTypeDescription != null)
                    hashCode = hashCode * 59 + this.AccountTypeDescription.GetHashCode();
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                if (this.HostMerchantIdentification != null)
                    hashCode = hashCode * 59 + this.HostMerchantIdentification.GetHashCode();
                if (this.HostTerminalIdentification != null)
                    hashCode = hashCode * 59 + this.HostTerminalIdentification.GetHashCode();
                if (this.TerminalIdentification != null)
                    hashCode = hashCode * 59 + this.TerminalIdentification.GetHashCode();
                if (this.OriginalTicketNumber != null)
                    hashCode = hashCode * 59 + this.OriginalTicketNumber.GetHashCode();
                if (this.TransactionCashbackAmount != null)
                    hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
                if (this.OriginalDate != null)
                    hashCode = hashCode * 59 + this.OriginalDate.GetHashCode();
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
                if (this.ResponseActions != null)
                    hashCode = hashCode * 59 + this.ResponseActions.GetHashCode();
                // This combines the hash codes of the list's elements, in order.
                if (this.TransactionPromotionalMessage != null)
                    foreach (var message in this.TransactionPromotionalMessage)
                        hashCode = hashCode * 59 + (message != null ? message.GetHashCode() : 0);
                // With no field set, the result is the seed, 41.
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
                // Every check in this method skips null, so an absent field is never reported. The
                // bounds are inclusive: a 100-character ResultMessage passes and 101 fails.
                // Because the method is an iterator, nothing is checked until the results are
                // enumerated. Each enumeration re-reads the current property values.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // A minimum length of 1 rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // HostResultMessage (string) maxLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length > 50)
            {
                // HostResultMessage accepts 1 to 50 characters, half the limit of ResultMessage.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be less than 50.", new [] { "HostResultMessage" });
            }

            // HostResultMessage (string) minLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be greater than 1.", new [] { "HostResultMessage" });
            }

            // Session (int?) maximum
            if(this.Session > (int?)65535)
            {
                // Session must lie between 1 and 65535 inclusive. A null Session fails neither
                // test, because comparing a null int? with < or > is always false. An unset
                // Session therefore passes validation.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // This is the lower half of the Session range. It also rejects 0 and any negative
                // value.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // TransactionDate (string) maxLength
            if(this.TransactionDate != null && this.TransactionDate.Length > 10)
            {
                // TransactionDate must be exactly 10 characters when present, matching the
                // DD/MM/YYYY pattern, for example "05/03/2021". Only the length is checked; the
                // characters and separators are not.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new [] { "TransactionDate" });
            }

            // TransactionDate (string) minLength
            if(this.TransactionDate != null && this.TransactionDate.Length < 10)
            {
                // The minimum and maximum are both 10, so at most one of these two results appears
                // for a given value. For example, "5/3/2021" has 8 characters and yields only this
                // one.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new [] { "TransactionDate" });
            }

            // TransactionTime (string) maxLength
            if(this.TransactionTime != null && this.TransactionTime.Length > 8)
            {
                // TransactionTime must be exactly 8 characters when present, matching hh:mm:ss,
                // for example "14:07:59". The digits themselves are not checked, so "99:99:99"
                // passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new [] { "TransactionTime" });
            }

            // TransactionTime (string) minLength
            if(this.TransactionTime != null && this.TransactionTime.Length < 8)
            {
                // This pairs with the maximum above. A 7-character value such as "9:07:59" yields
                // only this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new [] { "TransactionTime" });
            }

            // PaymentMethodDescription (string) maxLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                // PaymentMethodDescription accepts 1 to 12 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
            }

            // PaymentMethodDescription (string) minLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                // MerchantPaymentMethodID accepts 1 to 4 characters, for example "0012".
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                // MerchantPaymentMethodType uses the same 1-to-4 rule as MerchantPaymentMethodID.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // CardNumber (string) maxLength
            if(this.CardNumber != null && this.CardNumber.Length > 20)
            {
                // When present, CardNumber must be 13 to 20 characters inclusive, mask characters
                // included. A 16-character masked number passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
            }

            // CardNumber (string) minLength
            if(this.CardNumber != null && this.CardNumber.Length < 13)
            {
                // Any value shorter than 13 characters fails, including an empty string; only null
                // is skipped.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });
            }


            // HostAuthorizationCode (string) maxLength
            if(this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
            {
                // HostAuthorizationCode has a maximum of 6 characters and no minimum, so an empty
                // string passes here. Values of 6 characters pass; values of 7 or more fail.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new [] { "HostAuthorizationCode" });
            }



            // TransactionCurrencySymbol (string) maxLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
            {
                // TransactionCurrencySymbol accepts 1 to 3 characters, enough for a three-digit
                // numeric code such as "032" or a three-letter one.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new [] { "TransactionCurrencySymbol" });
            }

            // TransactionCurrencySymbol (string) minLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new [] { "TransactionCurrencySymbol" });
            }



            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // TransactionFacilitiesType must be exactly one character when present, for
                // example "1" or "2". Together with the next check, both the empty string and "12"
                // are rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // Only the empty string reaches this result, since null is skipped and every other
                // length is at least 1.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }


            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // HostMerchantIdentification accepts 1 to 15 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // HostTerminalIdentification (string) maxLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
            {
                // HostTerminalIdentification accepts 1 to 8 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new [] { "HostTerminalIdentification" });
            }

            // HostTerminalIdentification (string) minLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new [] { "HostTerminalIdentification" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification accepts 1 to 8 characters, the same as
                // HostTerminalIdentification.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }



            // OriginalDate (string) maxLength
            if(this.OriginalDate != null && this.OriginalDate.Length > 10)
            {
                // OriginalDate follows the same exactly-10-character rule as TransactionDate.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
            }

            // OriginalDate (string) minLength
            if(this.OriginalDate != null && this.OriginalDate.Length < 10)
            {
                // Shorter dates such as "1/1/2021" fail here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });
            }

            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // ReceiptNumber accepts 1 to 12 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // This rejects only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }



            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable must be 5 to 11 characters inclusive when present.
                // For example, "1.0.0" (5 characters) passes and "1.0" (3 characters) fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                // This minimum is 5, not 1 as for most text fields here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                // ContractVersion follows the same 5-to-11 rule as LastContractVersionAvailable.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                // A 4-character value such as "1.00" fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // ResponseActions must be 5 to 50 characters inclusive when present.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                // Values of 1 to 4 characters fail, as does the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // When every check passes, the sequence is empty. Integer fields other than Session,
            // the amounts, the enums and the promotional messages have no rules here.
            yield break;
        }
    }
}
