using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace IO.Swagger.Model
{
    /// <summary>
    /// CtlsVoidResponse
    /// </summary>
    [DataContract]
    public class CtlsVoidResponse :  IEquatable<CtlsVoidResponse>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum CtlsVoid for value: CtlsVoid
            /// </summary>
            [EnumMember(Value = "CtlsVoid")]
            CtlsVoid = 1

        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }

        /// <summary>
        /// Defines CardType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeEnum
        {
            /// <summary>
            /// Enum C for value: C
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,

            /// <summary>
            /// Enum D for value: D
            /// </summary>
            [EnumMember(Value = "D")]
            D = 2,

            /// <summary>
            /// Enum P for value: P
            /// </summary>
            [EnumMember(Value = "P")]
            P = 3,

            /// <summary>
            /// Enum T for value: T
            /// </summary>
            [EnumMember(Value = "T")]
            T = 4,

            /// <summary>
            /// Enum U for value: U
            /// </summary>
            [EnumMember(Value = "U")]
            U = 5

        }

        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [DataMember(Name="CardType", EmitDefaultValue=false)]
        public CardTypeEnum? CardType { get; set; }

        /// <summary>
        /// Defines CardTypeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeDescriptionEnum
        {
            /// <summary>
            /// Enum Credit for value: Credit
            /// </summary>
            [EnumMember(Value = "Credit")]
            Credit = 1,

            /// <summary>
            /// Enum Debit for value: Debit
            /// </summary>
            [EnumMember(Value = "Debit")]
            Debit = 2,

            /// <summary>
            /// Enum Points for value: Points
            /// </summary>
            [EnumMember(Value = "Points")]
            Points = 3,

            /// <summary>
            /// Enum TaxFree for value: Tax Free
            /// </summary>
            [EnumMember(Value = "Tax Free")]
            TaxFree = 4,

            /// <summary>
            /// Enum Unknown for value: Unknown
            /// </summary>
            [EnumMember(Value = "Unknown")]
            Unknown = 5

        }

        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [DataMember(Name="CardTypeDescription", EmitDefaultValue=false)]
        public CardTypeDescriptionEnum? CardTypeDescription { get; set; }

        /// <summary>
        /// Defines MerchantPaymentMethodSupportsCashback
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum MerchantPaymentMethodSupportsCashbackEnum
        {
            /// <summary>
            /// Enum _0 for value: 0
            /// </summary>
            [EnumMember(Value = "0")]
            _0 = 1,

            /// <summary>
            /// Enum _1 for value: 1
            /// </summary>
            [EnumMember(Value = "1")]
            _1 = 2

        }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodSupportsCashback", EmitDefaultValue=false)]
        public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }

        /// <summary>
        /// Defines CardInputMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeEnum
        {
            /// <summary>
            /// Enum L for value: L
            /// </summary>
            [EnumMember(Value = "L")]
            L = 1

        }

        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name="CardInputMode", EmitDefaultValue=false)]
        public CardInputModeEnum? CardInputMode { get; set; }

        /// <summary>
        /// Defines CardInputModeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeDescriptionEnum
        {
            /// <summary>
            /// Enum CONTACTLESS for value: CONTACTLESS
            /// </summary>
            [EnumMember(Value = "CONTACTLESS")]
            CONTACTLESS = 1

        }

        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name="CardInputModeDescription", EmitDefaultValue=false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }

        /// <summary>
        /// Defines AccountTypeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum AccountTypeDescriptionEnum
        {
            /// <summary>
            /// Enum Cajadeahorroenpesos for value: Caja de ahorro en pesos
            /// </summary>
            [EnumMember(Value = "Caja de ahorro en pesos")]
            Cajadeahorroenpesos = 1,

            /// <summary>
            /// Enum Cuentacorrienteenpesos for value: Cuenta corriente en pesos
            /// </summary>
            [EnumMember(Value = "Cuenta corriente en pesos")]
            Cuentacorrienteenpesos = 2,

            /// <summary>
            /// Enum Cajadeahorroendolares for value: Caja de ahorro en dolares
            /// </summary>
            [EnumMember(Value = "Caja de ahorro en dolares")]
            Cajadeahorroendolares = 3,

            /// <summary>
            /// Enum Cuentacorrienteendolares for value: Cuenta corriente en dolares
            /// </summary>
            [EnumMember(Value = "Cuenta corriente en dolares")]
            Cuentacorrienteendolares = 4

        }

        /// <summary>
        /// Gets or Sets AccountTypeDescription
        /// </summary>
        [DataMember(Name="AccountTypeDescription", EmitDefaultValue=false)]
        public AccountTypeDescriptionEnum? AccountTypeDescription { get; set; }

        /// <summary>
        /// Defines PhoneCompanyIdentification
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PhoneCompanyIdentificationEnum
        {
            /// <summary>
            /// Enum C for value: C
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,

            /// <summary>
            /// Enum M for value: M
            /// </summary>
            [EnumMember(Value = "M")]
            M = 2,

            /// <summary>
            /// Enum P for value: P
            /// </summary>
            [EnumMember(Value = "P")]
            P = 3,

            /// <summary>
            /// Enum MP for value: MP
            /// </summary>
            [EnumMember(Value = "MP")]
            MP = 4,

            /// <summary>
            /// Enum GDT for value: GDT
            /// </summary>
            [EnumMember(Value = "GDT")]
            GDT = 5

        }

        /// <summary>
        /// Gets or Sets PhoneCompanyIdentification
        /// </summary>
        [DataMember(Name="PhoneCompanyIdentification", EmitDefaultValue=false)]
        public PhoneCompanyIdentificationEnum? PhoneCompanyIdentification { get; set; }

        /// <summary>
        /// Defines PhoneCompanyDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PhoneCompanyDescriptionEnum
        {
            /// <summary>
            /// Enum Claro for value: Claro
            /// </summary>
            [EnumMember(Value = "Claro")]
            Claro = 1,

            /// <summary>
            /// Enum Movistar for value: Movistar
            /// </summary>
            [EnumMember(Value = "Movistar")]
            Movistar = 2,

            /// <summary>
            /// Enum Personal for value: Personal
            /// </summary>
            [EnumMember(Value = "Personal")]
            Personal = 3,

            /// <summary>
            /// Enum MovilPark for value: MovilPark
            /// </summary>
            [EnumMember(Value = "MovilPark")]
            MovilPark = 4,

            /// <summary>
            /// Enum GranDT for value: Gran DT
            /// </summary>
            [EnumMember(Value = "Gran DT")]
            GranDT = 5

        }

        /// <summary>
        /// Gets or Sets PhoneCompanyDescription
        /// </summary>
        [DataMember(Name="PhoneCompanyDescription", EmitDefaultValue=false)]
        public PhoneCompanyDescriptionEnum? PhoneCompanyDescription { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsVoidResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Result of the API invocation operation: - &gt; 0: API processed the request (defined inside the message). &lt;br /&gt;- \\\&quot;-1\\\&quot;: Transaction infrastructure is offline or not available. Field [ResultMessage] has specific detail of communication failure. &lt;br /&gt;- \\\&quot;-2\\\&quot;: SDK has a general error. Field [ResultMessage] has a specific detail of this error.&gt;. &lt;br /&gt;&lt;br /&gt;When the transaction processed is not satisfactory, transactions fails &lt;strong&gt;(1)&lt;/strong&gt;:  Also SDK returns a &lt;strong&gt;human format(2)&lt;/strong&gt; readable in [HostResultMessage] and with detailed information of Host return about why the problem or rejection occurred.</param>
        /// <param name="resultMessage">Result message of the transaction. (max size 100 characters).</param>
        /// <param name="hostResultCode">Host result code of the API invocation operation:   -   &lt;strong&gt;0&lt;/strong&gt;: Succefully   -    other: unsuccessfull.</param>
        /// <param name="hostResultMessage">Host result message of the API invocation operation. Description of the result code.</param>
        /// <param name="transactionResponseType">Response type of the transaction received when all processes have been completed.</param>
        /// <param name="session">Session of the operation.</param>
        /// <param name="transactionDate">Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;.</param>
        /// <param name="transactionTime">Transaction time. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;.</param>
        /// <param name="cardType">Card type:   - &lt;strong&gt;C&lt;/strong&gt;: &lt;strong&gt;Credit&lt;/strong&gt;.  - &lt;strong&gt;D&lt;/strong&gt;: &lt;strong&gt;Debit&lt;/strong&gt;.  - &lt;strong&gt;U&lt;/strong&gt;: Unknown.  - &lt;strong&gt;P&lt;/strong&gt;: &lt;strong&gt;Prepay&lt;/strong&gt;.  - &lt;strong&gt;T&lt;/strong&gt;: &lt;strong&gt;Tax free&lt;/strong&gt;.</param>
        /// <param name="cardTypeDescription">Card type description:   - &lt;strong&gt;Credit&lt;/strong&gt;: &lt;strong&gt;Credito&lt;/strong&gt;.  - &lt;strong&gt;Debit&lt;/strong&gt;: &lt;strong&gt;Debito&lt;/strong&gt;.  - &lt;strong&gt;Unknown&lt;/strong&gt;: &lt;strong&gt;Desconocida&lt;/strong&gt;.  - &lt;strong&gt;Points&lt;/strong&gt;: &lt;strong&gt;Prepago&lt;/strong&gt;.  - &lt;strong&gt;Tax free&lt;/strong&gt;: &lt;strong&gt;Parra turistas Internacionales&lt;/strong&gt;.</param>
        /// <param name="paymentMethodDescription">Payment Method Description assigned by the transaction infrastructure pf the provider (max size &lt;strong&gt;12&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;.</param>
        /// <param name="merchantPaymentMethodID">Merchant payment method unique identification. (max size &lt;strong&gt;4&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;0044&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;015&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;7792&lt;/em&gt;&lt;/strong&gt;.</param>
        /// <param name="merchantPaymentMethodType">Payment method type as assigned by the merchant. (max size 4 characters). Examples of Payment Method Types are:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;.</param>
        /// <param name="merchantPaymentMethodSupportsCashback">Consumer can require withdrawal of cash in the operation if the customer&#x27;s card supports this operation. This flag has following values:   - &lt;strong&gt;0&lt;/strong&gt;: No support of additional withdrawal of cash.  - &lt;strong&gt;1&lt;/strong&gt;: Operation supports additional withdrawal of cash.</param>
        /// <param name="cardNumber">When does'nt exists card PAN, Alias assigned by the transaction infrastructure indentifies the card. When there is an error &lt;strong&gt;(1)&lt;/strong&gt; is informed using format: &lt;strong&gt;####&lt;/strong&gt; &lt;strong&gt;######&lt;/strong&gt; &lt;strong&gt;#####&lt;/strong&gt;.</param>
        /// <param name="cardInputMode">Transaction entry modes (&lt;strong&gt;Contactless&lt;/strong&gt;):  - &lt;strong&gt;L&lt;/strong&gt;: Contactless.</param>
        /// <param name="cardInputModeDescription">Descriptin of transaction entry Modes (&lt;strong&gt;Contactless&lt;/strong&gt;):  - &lt;strong&gt;CONTACTLESS&lt;/strong&gt;: Contactless.</param>
        /// <param name="hostAuthorizationCode">Host authorization code. (max size 6 characters).</param>
        /// <param name="hostTicketNumber">Host receipt ticket number, unique per operation.</param>
        /// <param name="transactionCurrencySymbol">Symbol of the currency used in the operation.</param>
        /// <param name="transactionAmount">Amount of operation.</param>
        /// <param name="accountType">Account Types supported in operation:  - &lt;strong&gt;1&lt;/strong&gt;: Checking Account in pesos.  - &lt;strong&gt;2&lt;/strong&gt;: Savings Account in pesos.  - &lt;strong&gt;3&lt;/strong&gt;: Checking Account in dollars.  - &lt;strong&gt;4&lt;/strong&gt;: Saving Account in dollars.</param>
        /// <param name="accountTypeDescription">Descripcion of Account Types supported in operation:  - &lt;strong&gt;1&lt;/strong&gt;: Caja de ahorro en pesos.  - &lt;strong&gt;2&lt;/strong&gt;: Cuenta corriente en pesos.  - &lt;strong&gt;3&lt;/strong&gt;: Caja de ahorro en dolares.  - &lt;strong&gt;4&lt;/strong&gt;: Cuenta corriente en dolares.</param>
        /// <param name="transactionFacilitiesType">Facilities of transaction applied to the card:  - &lt;strong&gt;C&lt;/strong&gt;: Payment &lt;u&gt;without&lt;/u&gt; installments.  - &lt;strong&gt;S&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;financiadas&lt;/em&gt;).  - &lt;strong&gt;Z&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;&lt;u&gt;no&lt;/u&gt; financiadas&lt;/em&gt;).  - &lt;strong&gt;&lt;em&gt;space character&lt;/em&gt;&lt;/strong&gt;: not supported.</param>
        /// <param name="transactionInstallments">Transaction facilitites:  - &lt;strong&gt;1&lt;/strong&gt;: Fee.  - &lt;strong&gt;6&lt;/strong&gt;: Six installments.  - &lt;strong&gt;9&lt;/strong&gt;: Nine installments.  - &lt;strong&gt;12&lt;/strong&gt;: Twelve installments.  - &lt;strong&gt;15&lt;/strong&gt;: Fifteen installments.  - &lt;strong&gt;18&lt;/strong&gt;: Eighteen installments.</param>
        /// <param name="hostMerchantIdentification">Host merchant unique identification (max size 15 characters).</param>
        /// <param name="hostTerminalIdentification">Host terminal unique identification (max size 8 characters).</param>
        /// <param name="terminalIdentification">Terminal unique instance identification (max size 8 characters).</param>
        /// <param name="originalTicketNumber">Original Host Ticket Number, unique per operation.</param>
        /// <param name="transactionCashbackAmount">Cash withdrawal amount processed together with the operation. &lt;br /&gt;This amount is the result of the field Host Amount Request minus the amount of the operation processed. &lt;br /&gt;When the card does not support the withdrawal of values, there will be no amount informed in the field.</param>
        /// <param name="originalDate">Original Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;.</param>
        /// <param name="receiptNumber">Receipt ticket number, unique per operation (max size 12 characters).</param>
        /// <param name="hostIdentification">Host identification: in fallback transactions, it must inform this field when receiving SDK Trxs Confirmation event.</param>
        /// <param name="hostBatchNumber">Host batch number: zero based number, &lt;strong&gt;0&lt;/strong&gt; is the first lot.</param>
        /// <param name="customerPhone">Customer phone number for recharge operation.</param>
        /// <param name="operationCode">Operation code: is the identification of operation requested to the transaction provider. This field is used by the SDK to decide the transaction route to the transaction infrastructure (&lt;em&gt;Decidir, Torterel, etc&lt;/em&gt;).  - &lt;strong&gt;3&lt;/strong&gt;: Manual refund operation. This is applicable only in the case that the original transaction sale was completed using the fallback method. For all other scenarios, refund operations should not be used when integrating with Payment cloud.</param>
        /// <param name="issuerEntity">Issuer entity: is the identification Issuer of card that informs the SDK the most adequate infrastructure to process the transaction. Example to &lt;strong&gt;Global Payments&lt;/strong&gt; is &lt;strong&gt;21&lt;/strong&gt;.</param>
        /// <param name="lastContractVersionAvailable">If the Merchant has an updated version of the contract in EMV parameter database (TMS) of the Ingenico terminal then this field will contain the version number regardless of whether get it ultimately or not being used. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; &lt;u&gt;version number&lt;/u&gt;.ºº  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is the &lt;u&gt;version number&lt;/u&gt;.</param>
        /// <param name="contractVersion">Contract version: Ingenico terminal parameterization database version in the TMS after performing the update. If the Merchant does not have an updated version of the contract then this field will contain the current version. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;.  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;.</param>
        /// <param name="responseActions">POS, Cashier and Kiosk specific response actions according to each scenario and corresponding result code.</param>
        /// <param name="transactionPromotionalMessage">List of string that comes from host to be included in the receipt (each line) (&lt;em&gt;Is planned to be replaced&lt;/em&gt;).</param>
        public CtlsVoidResponse(int? resultCode = default(int?), string resultMessage = default(string), int? hostResultCode = default(int?), string hostResultMessage = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string transactionDate = default(string), string transactionTime = default(string), CardTypeEnum? cardType = default(CardTypeEnum?), CardTypeDescriptionEnum? cardTypeDescription = default(CardTypeDescriptionEnum?), string paymentMethodDescription = default(string), string merchantPaymentMethodID = default(string), string merchantPaymentMethodType = default(string), MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = default(MerchantPaymentMethodSupportsCashbackEnum?), string cardNumber = default(string), CardInputModeEnum? cardInputMode = default(CardInputModeEnum?), CardInputModeDescriptionEnum? cardInputModeDescription = default(CardInputModeDescriptionEnum?), string hostAuthorizationCode = default(string), int? hostTicketNumber = default(int?), string transactionCurrencySymbol = default(string), decimal? transactionAmount = default(decimal?), int? accountType = default(int?), AccountTypeDescriptionEnum? accountTypeDescription = default(AccountTypeDescriptionEnum?), string transactionFacilitiesType = default(string), int? transactionInstallments = default(int?), string hostMerchantIdentification = default(string), string hostTerminalIdentification = default(string), string terminalIdentification = default(string), int? originalTicketNumber = default(int?), decimal? transactionCashbackAmount = default(decimal?), string originalDate = default(string), string receiptNumber = default(string), int? hostIdentification = default(int?), int? hostBatchNumber = default(int?), PhoneCompanyIdentificationEnum? phoneCompanyIdentification = default(PhoneCompanyIdentificationEnum?), PhoneCompanyDescriptionEnum? phoneCompanyDescription = default(PhoneCompanyDescriptionEnum?), int? customerPhone = default(int?), int? operationCode = default(int?), int? issuerEntity = default(int?), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string), List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = default(List<RedemptionResponseTransactionPromotionalMessage>))
        {
            // Every parameter is optional, so any property left out stays null and is dropped from
            // JSON.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.HostResultCode = hostResultCode;
            this.HostResultMessage = hostResultMessage;
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.TransactionDate = transactionDate;
            this.TransactionTime = transactionTime;
            this.CardType = cardType;
            this.CardTypeDescription = cardTypeDescription;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
            this.CardNumber = cardNumber;
            this.CardInputMode = cardInputMode;
            this.CardInputModeDescription = cardInputModeDescription;
            this.HostAuthorizationCode = hostAuthorizationCode;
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
            this.TransactionCashbackAmount = transactionCashbackAmount;
            this.OriginalDate = originalDate;
            this.ReceiptNumber = receiptNumber;
            this.HostIdentification = hostIdentification;
            this.HostBatchNumber = hostBatchNumber;
            this.PhoneCompanyIdentification = phoneCompanyIdentification;
            this.PhoneCompanyDescription = phoneCompanyDescription;
            this.CustomerPhone = customerPhone;
            this.OperationCode = operationCode;
            this.IssuerEntity = issuerEntity;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
            // The list is stored by reference. Later changes to the caller's list show up in this
            // object, and in its equality and hash.
            this.TransactionPromotionalMessage = transactionPromotionalMessage;
        }
        
        /// <summary>
        /// Result of the API invocation operation: - &gt; 0: API processed the request (defined inside the message). &lt;br /&gt;- \\\&quot;-1\\\&quot;: Transaction infrastructure is offline or not available. Field [ResultMessage] has specific detail of communication failure. &lt;br /&gt;- \\\&quot;-2\\\&quot;: SDK has a general error. Field [ResultMessage] has a specific detail of this error.&gt;. &lt;br /&gt;&lt;br /&gt;When the transaction processed is not satisfactory, transactions fails &lt;strong&gt;(1)&lt;/strong&gt;:  Also SDK returns a &lt;strong&gt;human format(2)&lt;/strong&gt; readable in [HostResultMessage] and with detailed information of Host return about why the problem or rejection occurred.
        /// </summary>
        /// <value>Result of the API invocation operation: - &gt; 0: API processed the request (defined inside the message). &lt;br /&gt;- \\\&quot;-1\\\&quot;: Transaction infrastructure is offline or not available. Field [ResultMessage] has specific detail of communication failure. &lt;br /&gt;- \\\&quot;-2\\\&quot;: SDK has a general error. Field [ResultMessage] has a specific detail of this error.&gt;. &lt;br /&gt;&lt;br /&gt;When the transaction processed is not satisfactory, transactions fails &lt;strong&gt;(1)&lt;/strong&gt;:  Also SDK returns a &lt;strong&gt;human format(2)&lt;/strong&gt; readable in [HostResultMessage] and with detailed information of Host return about why the problem or rejection occurred.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Result message of the transaction. (max size 100 characters)
        /// </summary>
        /// <value>Result message of the transaction. (max size 100 characters)</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Host result code of the API invocation operation:   -   &lt;strong&gt;0&lt;/strong&gt;: Succefully   -    other: unsuccessfull
        /// </summary>
        /// <value>Host result code of the API invocation operation:   -   &lt;strong&gt;0&lt;/strong&gt;: Succefully   -    other: unsuccessfull</value>
        [DataMember(Name="HostResultCode", EmitDefaultValue=false)]
        public int? HostResultCode { get; set; }

        /// <summary>
        /// Host result message of the API invocation operation. Description of the result code
        /// </summary>
        /// <value>Host result message of the API invocation operation. Description of the result code</value>
        [DataMember(Name="HostResultMessage", EmitDefaultValue=false)]
        public string HostResultMessage { get; set; }

        /// <summary>
        /// Session of the operation
        /// </summary>
        /// <value>Session of the operation</value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;
        /// </summary>
        /// <value>Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;</value>
        [DataMember(Name="TransactionDate", EmitDefaultValue=false)]
        public string TransactionDate { get; set; }

        /// <summary>
        /// Transaction time. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;
        /// </summary>
        /// <value>Transaction time. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;</value>
        [DataMember(Name="TransactionTime", EmitDefaultValue=false)]
        public string TransactionTime { get; set; }

        /// <summary>
        /// Payment Method Description assigned by the transaction infrastructure pf the provider (max size &lt;strong&gt;12&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;
        /// </summary>
        /// <value>Payment Method Description assigned by the transaction infrastructure pf the provider (max size &lt;strong&gt;12&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;</value>
        [DataMember(Name="PaymentMethodDescription", EmitDefaultValue=false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// Merchant payment method unique identification. (max size &lt;strong&gt;4&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;0044&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;015&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;7792&lt;/em&gt;&lt;/strong&gt;
        /// </summary>
        /// <value>Merchant payment method unique identification. (max size &lt;strong&gt;4&lt;/strong&gt; characters). Examples:  - &lt;strong&gt;&lt;em&gt;0044&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;015&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;7792&lt;/em&gt;&lt;/strong&gt;</value>
        [DataMember(Name="MerchantPaymentMethodID", EmitDefaultValue=false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Payment method type as assigned by the merchant. (max size 4 characters). Examples of Payment Method Types are:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;
        /// </summary>
        /// <value>Payment method type as assigned by the merchant. (max size 4 characters). Examples of Payment Method Types are:  - &lt;strong&gt;&lt;em&gt;VISA&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;MASTERCARD&lt;/em&gt;&lt;/strong&gt;.  - &lt;strong&gt;&lt;em&gt;ICBC&lt;/em&gt;&lt;/strong&gt;</value>
        [DataMember(Name="MerchantPaymentMethodType", EmitDefaultValue=false)]
        public string MerchantPaymentMethodType { get; set; }

        /// <summary>
        /// When does&#x27;nt exists card PAN, Alias assigned by the transaction infrastructure indentifies the card. When there is an error &lt;strong&gt;(1)&lt;/strong&gt; is informed using format: &lt;strong&gt;####&lt;/strong&gt; &lt;strong&gt;######&lt;/strong&gt; &lt;strong&gt;#####&lt;/strong&gt;
        /// </summary>
        /// <value>When does&#x27;nt exists card PAN, Alias assigned by the transaction infrastructure indentifies the card. When there is an error &lt;strong&gt;(1)&lt;/strong&gt; is informed using format: &lt;strong&gt;####&lt;/strong&gt; &lt;strong&gt;######&lt;/strong&gt; &lt;strong&gt;#####&lt;/strong&gt;</value>
        [DataMember(Name="CardNumber", EmitDefaultValue=false)]
        public string CardNumber { get; set; }

        /// <summary>
        /// Host authorization code. (max size 6 characters)
        /// </summary>
        /// <value>Host authorization code. (max size 6 characters)</value>
        [DataMember(Name="HostAuthorizationCode", EmitDefaultValue=false)]
        public string HostAuthorizationCode { get; set; }

        /// <summary>
        /// Host receipt ticket number, unique per operation
        /// </summary>
        /// <value>Host receipt ticket number, unique per operation</value>
        [DataMember(Name="HostTicketNumber", EmitDefaultValue=false)]
        public int? HostTicketNumber { get; set; }

        /// <summary>
        /// Symbol of the currency used in the operation
        /// </summary>
        /// <value>Symbol of the currency used in the operation</value>
        [DataMember(Name="TransactionCurrencySymbol", EmitDefaultValue=false)]
        public string TransactionCurrencySymbol { get; set; }

        /// <summary>
        /// Amount of operation
        /// </summary>
        /// <value>Amount of operation</value>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Account Types supported in operation:  - &lt;strong&gt;1&lt;/strong&gt;: Checking Account in pesos.  - &lt;strong&gt;2&lt;/strong&gt;: Savings Account in pesos.  - &lt;strong&gt;3&lt;/strong&gt;: Checking Account in dollars.  - &lt;strong&gt;4&lt;/strong&gt;: Saving Account in dollars
        /// </summary>
        /// <value>Account Types supported in operation:  - &lt;strong&gt;1&lt;/strong&gt;: Checking Account in pesos.  - &lt;strong&gt;2&lt;/strong&gt;: Savings Account in pesos.  - &lt;strong&gt;3&lt;/strong&gt;: Checking Account in dollars.  - &lt;strong&gt;4&lt;/strong&gt;: Saving Account in dollars</value>
        [DataMember(Name="AccountType", EmitDefaultValue=false)]
        public int? AccountType { get; set; }

        /// <summary>
        /// Facilities of transaction applied to the card:  - &lt;strong&gt;C&lt;/strong&gt;: Payment &lt;u&gt;without&lt;/u&gt; installments.  - &lt;strong&gt;S&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;financiadas&lt;/em&gt;).  - &lt;strong&gt;Z&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;&lt;u&gt;no&lt;/u&gt; financiadas&lt;/em&gt;).  - &lt;strong&gt;&lt;em&gt;space character&lt;/em&gt;&lt;/strong&gt;: not supported
        /// </summary>
        /// <value>Facilities of transaction applied to the card:  - &lt;strong&gt;C&lt;/strong&gt;: Payment &lt;u&gt;without&lt;/u&gt; installments.  - &lt;strong&gt;S&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;financiadas&lt;/em&gt;).  - &lt;strong&gt;Z&lt;/strong&gt;: Payment &lt;u&gt;with&lt;/u&gt; installments (&lt;em&gt;&lt;u&gt;no&lt;/u&gt; financiadas&lt;/em&gt;).  - &lt;strong&gt;&lt;em&gt;space character&lt;/em&gt;&lt;/strong&gt;: not supported</value>
        [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Transaction facilitites:  - &lt;strong&gt;1&lt;/strong&gt;: Fee.  - &lt;strong&gt;6&lt;/strong&gt;: Six installments.  - &lt;strong&gt;9&lt;/strong&gt;: Nine installments.  - &lt;strong&gt;12&lt;/strong&gt;: Twelve installments.  - &lt;strong&gt;15&lt;/strong&gt;: Fifteen installments.  - &lt;strong&gt;18&lt;/strong&gt;: Eighteen installments
        /// </summary>
        /// <value>Transaction facilitites:  - &lt;strong&gt;1&lt;/strong&gt;: Fee.  - &lt;strong&gt;6&lt;/strong&gt;: Six installments.  - &lt;strong&gt;9&lt;/strong&gt;: Nine installments.  - &lt;strong&gt;12&lt;/strong&gt;: Twelve installments.  - &lt;strong&gt;15&lt;/strong&gt;: Fifteen installments.  - &lt;strong&gt;18&lt;/strong&gt;: Eighteen installments</value>
        [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Host merchant unique identification (max size 15 characters)
        /// </summary>
        /// <value>Host merchant unique identification (max size 15 characters)</value>
        [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Host terminal unique identification (max size 8 characters)
        /// </summary>
        /// <value>Host terminal unique identification (max size 8 characters)</value>
        [DataMember(Name="HostTerminalIdentification", EmitDefaultValue=false)]
        public string HostTerminalIdentification { get; set; }

        /// <summary>
        /// Terminal unique instance identification (max size 8 characters)
        /// </summary>
        /// <value>Terminal unique instance identification (max size 8 characters)</value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// Original Host Ticket Number, unique per operation
        /// </summary>
        /// <value>Original Host Ticket Number, unique per operation</value>
        [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
        public int? OriginalTicketNumber { get; set; }

        /// <summary>
        /// Cash withdrawal amount processed together with the operation. &lt;br /&gt;This amount is the result of the field Host Amount Request minus the amount of the operation processed. &lt;br /&gt;When the card does not support the withdrawal of values, there will be no amount informed in the field
        /// </summary>
        /// <value>Cash withdrawal amount processed together with the operation. &lt;br /&gt;This amount is the result of the field Host Amount Request minus the amount of the operation processed. &lt;br /&gt;When the card does not support the withdrawal of values, there will be no amount informed in the field</value>
        [DataMember(Name="TransactionCashbackAmount", EmitDefaultValue=false)]
        public decimal? TransactionCashbackAmount { get; set; }

        /// <summary>
        /// Original Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;
        /// </summary>
        /// <value>Original Transaction date. Format: &lt;strong&gt;dd/MM/yyyy&lt;/strong&gt;</value>
        [DataMember(Name="OriginalDate", EmitDefaultValue=false)]
        public string OriginalDate { get; set; }

        /// <summary>
        /// Receipt ticket number, unique per operation (max size 12 characters)
        /// </summary>
        /// <value>Receipt ticket number, unique per operation (max size 12 characters)</value>
        [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Host identification: in fallback transactions, it must inform this field when receiving SDK Trxs Confirmation event
        /// </summary>
        /// <value>Host identification: in fallback transactions, it must inform this field when receiving SDK Trxs Confirmation event</value>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Host batch number: zero based number, &lt;strong&gt;0&lt;/strong&gt; is the first lot
        /// </summary>
        /// <value>Host batch number: zero based number, &lt;strong&gt;0&lt;/strong&gt; is the first lot</value>
        [DataMember(Name="HostBatchNumber", EmitDefaultValue=false)]
        public int? HostBatchNumber { get; set; }

        /// <summary>
        /// Customer phone number for recharge operation
        /// </summary>
        /// <value>Customer phone number for recharge operation</value>
        [DataMember(Name="CustomerPhone", EmitDefaultValue=false)]
        public int? CustomerPhone { get; set; }

        /// <summary>
        /// Operation code: is the identification of operation requested to the transaction provider. This field is used by the SDK to decide the transaction route to the transaction infrastructure (&lt;em&gt;Decidir, Torterel, etc&lt;/em&gt;).  - &lt;strong&gt;3&lt;/strong&gt;: Manual refund operation. This is applicable only in the case that the original transaction sale was completed using the fallback method. For all other scenarios, refund operations should not be used when integrating with Payment cloud
        /// </summary>
        /// <value>Operation code: is the identification of operation requested to the transaction provider. This field is used by the SDK to decide the transaction route to the transaction infrastructure (&lt;em&gt;Decidir, Torterel, etc&lt;/em&gt;).  - &lt;strong&gt;3&lt;/strong&gt;: Manual refund operation. This is applicable only in the case that the original transaction sale was completed using the fallback method. For all other scenarios, refund operations should not be used when integrating with Payment cloud</value>
        [DataMember(Name="OperationCode", EmitDefaultValue=false)]
        public int? OperationCode { get; set; }

        /// <summary>
        /// Issuer entity: is the identification Issuer of card that informs the SDK the most adequate infrastructure to process the transaction. Example to &lt;strong&gt;Global Payments&lt;/strong&gt; is &lt;strong&gt;21&lt;/strong&gt;
        /// </summary>
        /// <value>Issuer entity: is the identification Issuer of card that informs the SDK the most adequate infrastructure to process the transaction. Example to &lt;strong&gt;Global Payments&lt;/strong&gt; is &lt;strong&gt;21&lt;/strong&gt;</value>
        [DataMember(Name="IssuerEntity", EmitDefaultValue=false)]
        public int? IssuerEntity { get; set; }

        /// <summary>
        /// If the Merchant has an updated version of the contract in EMV parameter database (TMS) of the Ingenico terminal then this field will contain the version number regardless of whether get it ultimately or not being used. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; &lt;u&gt;version number&lt;/u&gt;.ºº  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is the &lt;u&gt;version number&lt;/u&gt;
        /// </summary>
        /// <value>If the Merchant has an updated version of the contract in EMV parameter database (TMS) of the Ingenico terminal then this field will contain the version number regardless of whether get it ultimately or not being used. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; &lt;u&gt;version number&lt;/u&gt;.ºº  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is the &lt;u&gt;version number&lt;/u&gt;</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Contract version: Ingenico terminal parameterization database version in the TMS after performing the update. If the Merchant does not have an updated version of the contract then this field will contain the current version. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;.  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;
        /// </summary>
        /// <value>Contract version: Ingenico terminal parameterization database version in the TMS after performing the update. If the Merchant does not have an updated version of the contract then this field will contain the current version. Visa Chip Low Value not used. (max size 11 characters):  1. For versions &lt;em&gt;VISA&lt;/em&gt;: &lt;br /&gt;Format X.YY has &lt;strong&gt;X&lt;/strong&gt; the &lt;u&gt;place or area&lt;/u&gt; and &lt;strong&gt;YY&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;.  2. For versions &lt;em&gt;MASTER&lt;/em&gt;: &lt;br /&gt;Format 1.ZZZ where &lt;strong&gt;ZZZ&lt;/strong&gt; is &lt;u&gt;version number&lt;/u&gt;</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// POS, Cashier and Kiosk specific response actions according to each scenario and corresponding result code
        /// </summary>
        /// <value>POS, Cashier and Kiosk specific response actions according to each scenario and corresponding result code</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// List of string that comes from host to be included in the receipt (each line) (&lt;em&gt;Is planned to be replaced&lt;/em&gt;)
        /// </summary>
        /// <value>List of string that comes from host to be included in the receipt (each line) (&lt;em&gt;Is planned to be replaced&lt;/em&gt;)</value>
        [DataMember(Name="TransactionPromotionalMessage", EmitDefaultValue=false)]
        public List<RedemptionResponseTransactionPromotionalMessage> TransactionPromotionalMessage { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null values print as empty text after the label. Enums print their member names,
            // such as "_0" or "TaxFree", rather than the JSON values. The list prints its type
            // name, not its contents.
            var sb = new StringBuilder();
            sb.Append("class CtlsVoidResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  HostResultCode: ").Append(HostResultCode).Append("\n");
            sb.Append("  HostResultMessage: ").Append(HostResultMessage).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
            sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
            sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
            sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
            // Decimal amounts are written using the current culture's number format, so the
            // decimal separator can vary by machine.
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
            sb.Append("  TransactionPromotionalMessage: ").Append(TransactionPromotionalMessage).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // StringEnumConverter writes the EnumMember text, for example "Tax Free" or "0",
            // rather than the member names. Null properties are left out because each DataMember
            // sets EmitDefaultValue to false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a CtlsVoidResponse becomes null through the cast and compares
            // as unequal.
            return this.Equals(input as CtlsVoidResponse);
        }

        /// <summary>
        /// Returns true if CtlsVoidResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of CtlsVoidResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CtlsVoidResponse input)
        {
            // A null argument is never equal. Every other comparison then requires all 43
            // properties to match.
            if (input == null)
                return false;

            // For each field, == covers the case where both sides are null, and the Equals call
            // covers non-null values. Strings compare by ordinal, case-sensitive value, and
            // nullable numbers and enums compare by value. A decimal amount of 1.0 equals 1.00.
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
            // Overflow wraps instead of throwing, even in a build where checked arithmetic is on
            // by default. This matters because the hash is multiplied by 59 once for every field
            // that is set.
            unchecked // Overflow is fine, just wrap
            {
                // Each non-null field is folded in as hash * 59 + fieldHash, in the fixed order of
                // the fields. For example, with only ResultCode = 2 set, the result is 41 * 59 + 2
                // = 2421. A null field is skipped entirely and does not multiply.
                int hashCode = 41;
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
                // Reordering these steps changes every hash value produced, though equal objects
                // still agree with each other.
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
            // Every string check is skipped when the property is null, so an absent field always
            // passes. Only a value that is present but outside its length range produces a result.
            if (this.ResultMessage != null && this.ResultMessage.Length > 100)
            {
                // Both bounds are inclusive. A ResultMessage of exactly 100 characters passes and
                // one of 101 fails, whatever the message text says.
                yield return new ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // A length below 1 means the empty string. An empty ResultMessage is reported, while a
            // null one is not.
            if (this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                yield return new ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // HostResultMessage may hold 1 to 50 characters, both inclusive.
            if (this.HostResultMessage != null && this.HostResultMessage.Length > 50)
            {
                yield return new ValidationResult("Invalid value for HostResultMessage, length must be less than 50.", new [] { "HostResultMessage" });
            }

            if (this.HostResultMessage != null && this.HostResultMessage.Length < 1)
            {
                yield return new ValidationResult("Invalid value for HostResultMessage, length must be greater than 1.", new [] { "HostResultMessage" });
            }

            // Session (int?) maximum
            if(this.Session > (int?)65535)
            {
                // The lifted comparison is false when Session is null, so a missing Session yields
                // no result. Only values set above 65535 are reported.
                yield return new ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }
            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // Session must lie in 1..65535 when set. Both 0 and negative values are reported
                // here, and a null Session is not.
                yield return new ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // The upper and lower bounds are both 10, so TransactionDate must be exactly 10
            // characters long. The documented "dd/MM/yyyy" form, for example "05/03/2021", is 10
            // characters. Only the length is checked here, not the digits or the separators.
            if (this.TransactionDate != null && this.TransactionDate.Length > 10)
            {
                yield return new ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new [] { "TransactionDate" });
            }

            if (this.TransactionDate != null && this.TransactionDate.Length < 10)
            {
                yield return new ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new [] { "TransactionDate" });
            }

            // TransactionTime must be exactly 8 characters, for example "14:30:05". Only the
            // length is checked, not the content.
            if (this.TransactionTime != null && this.TransactionTime.Length > 8)
            {
                yield return new ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new [] { "TransactionTime" });
            }

            if (this.TransactionTime != null && this.TransactionTime.Length < 8)
            {
                yield return new ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new [] { "TransactionTime" });
            }

            // PaymentMethodDescription may hold 1 to 12 characters; "MASTERCARD" has 10 and
            // passes.
            if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                yield return new ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
            }

            if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                yield return new ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });
            }

            // MerchantPaymentMethodID may hold 1 to 4 characters, so "0044", "015" and "7792" all
            // pass.
            if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                yield return new ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                yield return new ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType is limited to 4 characters. A value such as "MASTERCARD"
            // (10 characters) is reported here even though it is listed as an example.
            if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                yield return new ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                yield return new ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // CardNumber must be 13 to 20 characters when present. The masked form "#### ######
            // #####", with its two spaces, is 17 characters and passes.
            if (this.CardNumber != null && this.CardNumber.Length > 20)
            {
                yield return new ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
            }

            if (this.CardNumber != null && this.CardNumber.Length < 13)
            {
                yield return new ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });
            }

            // HostAuthorizationCode has only an upper bound of 6. An empty string passes, unlike
            // most other strings here.
            if (this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
            {
                yield return new ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new [] { "HostAuthorizationCode" });
            }

            // TransactionCurrencySymbol may hold 1 to 3 characters.
            if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
            {
                yield return new ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new [] { "TransactionCurrencySymbol" });
            }

            if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
            {
                yield return new ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new [] { "TransactionCurrencySymbol" });
            }

            // The upper and lower bounds are both 1, so TransactionFacilitiesType must be exactly
            // one character. A single space counts as one character and passes.
            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                yield return new ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                yield return new ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // HostMerchantIdentification may hold 1 to 15 characters.
            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                yield return new ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                yield return new ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // HostTerminalIdentification may hold 1 to 8 characters.
            if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
            {
                yield return new ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new [] { "HostTerminalIdentification" });
            }

            if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
            {
                yield return new ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new [] { "HostTerminalIdentification" });
            }

            // TerminalIdentification may hold 1 to 8 characters.
            if (this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                yield return new ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            if (this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                yield return new ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // OriginalDate must be exactly 10 characters, the same rule as TransactionDate.
            if (this.OriginalDate != null && this.OriginalDate.Length > 10)
            {
                yield return new ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
            }

            if (this.OriginalDate != null && this.OriginalDate.Length < 10)
            {
                yield return new ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });
            }

            // ReceiptNumber may hold 1 to 12 characters.
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                yield return new ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                yield return new ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // LastContractVersionAvailable may hold 5 to 11 characters. The shortest documented
            // forms "X.YY" (4) and "1.ZZZ" (5) sit at or below the lower bound.
            if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                yield return new ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                yield return new ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion uses the same 5 to 11 character range as
            // LastContractVersionAvailable.
            if (this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                yield return new ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            if (this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                yield return new ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions may hold 5 to 50 characters.
            if (this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                yield return new ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            if (this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // This is an iterator, so no check runs until the caller enumerates the results.
            // Several results can be returned for different properties in one pass. Properties
            // that are not listed, including every enum, integer other than Session, decimal and
            // the list, are never checked.
            yield break;
        }
    }
}
