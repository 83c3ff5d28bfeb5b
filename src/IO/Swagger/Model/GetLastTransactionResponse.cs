using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{
    /// <summary>
    /// GetLastTransactionResponse
    /// </summary>
    [DataContract]
    public class GetLastTransactionResponse : IEquatable<GetLastTransactionResponse>, IValidatableObject
    {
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
        /// Defines CardInputModeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeDescriptionEnum
        {
            /// <summary>
            /// Enum EMVCHIP for value: EMV CHIP
            /// </summary>
            [EnumMember(Value = "EMV CHIP")]
            EMVCHIP = 1,

            /// <summary>
            /// Enum MANUAL for value: MANUAL
            /// </summary>
            [EnumMember(Value = "MANUAL")]
            MANUAL = 2,

            /// <summary>
            /// Enum MAGNETICSTRIP for value: MAGNETIC STRIP
            /// </summary>
            [EnumMember(Value = "MAGNETIC STRIP")]
            MAGNETICSTRIP = 3,

            /// <summary>
            /// Enum CONTACTLESS for value: CONTACTLESS
            /// </summary>
            [EnumMember(Value = "CONTACTLESS")]
            CONTACTLESS = 4,

            /// <summary>
            /// Enum QR for value: QR
            /// </summary>
            [EnumMember(Value = "QR")]
            QR = 5
        }

        /// <summary>
        /// Defines CardInputMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeEnum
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
            /// Enum B for value: B
            /// </summary>
            [EnumMember(Value = "B")]
            B = 3,

            /// <summary>
            /// Enum L for value: L
            /// </summary>
            [EnumMember(Value = "L")]
            L = 4,

            /// <summary>
            /// Enum Q for value: Q
            /// </summary>
            [EnumMember(Value = "Q")]
            Q = 5
        }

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
        /// Defines TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum Buy for value: Buy
            /// </summary>
            [EnumMember(Value = "Buy")]
            Buy = 1,

            /// <summary>
            /// Enum Void for value: Void
            /// </summary>
            [EnumMember(Value = "Void")]
            Void = 2,

            /// <summary>
            /// Enum Return for value: Return
            /// </summary>
            [EnumMember(Value = "Return")]
            Return = 3,

            /// <summary>
            /// Enum CtlsBuy for value: CtlsBuy
            /// </summary>
            [EnumMember(Value = "CtlsBuy")]
            CtlsBuy = 4,

            /// <summary>
            /// Enum CtlsVoid for value: CtlsVoid
            /// </summary>
            [EnumMember(Value = "CtlsVoid")]
            CtlsVoid = 5,

            /// <summary>
            /// Enum CtlsReturn for value: CtlsReturn
            /// </summary>
            [EnumMember(Value = "CtlsReturn")]
            CtlsReturn = 6,

            /// <summary>
            /// Enum BuyWithCashback for value: BuyWithCashback
            /// </summary>
            [EnumMember(Value = "BuyWithCashback")]
            BuyWithCashback = 7,

            /// <summary>
            /// Enum BatchClose for value: BatchClose
            /// </summary>
            [EnumMember(Value = "BatchClose")]
            BatchClose = 8,

            /// <summary>
            /// Enum Currencies for value: Currencies
            /// </summary>
            [EnumMember(Value = "Currencies")]
            Currencies = 9,

            /// <summary>
            /// Enum GetPromotions for value: GetPromotions
            /// </summary>
            [EnumMember(Value = "GetPromotions")]
            GetPromotions = 10,

            /// <summary>
            /// Enum Redemption for value: Redemption
            /// </summary>
            [EnumMember(Value = "Redemption")]
            Redemption = 11,

            /// <summary>
            /// Enum PaymentMethods for value: PaymentMethods
            /// </summary>
            [EnumMember(Value = "PaymentMethods")]
            PaymentMethods = 12,

            /// <summary>
            /// Enum GetLastTransaction for value: GetLastTransaction
            /// </summary>
            [EnumMember(Value = "GetLastTransaction")]
            GetLastTransaction = 13,

            /// <summary>
            /// Enum ConfirmTransaction for value: ConfirmTransaction
            /// </summary>
            [EnumMember(Value = "ConfirmTransaction")]
            ConfirmTransaction = 14
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name = "TransactionResponseType", EmitDefaultValue = false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [DataMember(Name = "CardType", EmitDefaultValue = false)]
        public CardTypeEnum? CardType { get; set; }
        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [DataMember(Name = "CardTypeDescription", EmitDefaultValue = false)]
        public CardTypeDescriptionEnum? CardTypeDescription { get; set; }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [DataMember(Name = "MerchantPaymentMethodSupportsCashback", EmitDefaultValue = false)]
        public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }
        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name = "CardInputMode", EmitDefaultValue = false)]
        public CardInputModeEnum? CardInputMode { get; set; }
        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name = "CardInputModeDescription", EmitDefaultValue = false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }
        /// <summary>
        /// Gets or Sets AccountTypeDescription
        /// </summary>
        [DataMember(Name = "AccountTypeDescription", EmitDefaultValue = false)]
        public AccountTypeDescriptionEnum? AccountTypeDescription { get; set; }
        /// <summary>
        /// Gets or Sets PhoneCompanyIdentification
        /// </summary>
        [DataMember(Name = "PhoneCompanyIdentification", EmitDefaultValue = false)]
        public PhoneCompanyIdentificationEnum? PhoneCompanyIdentification { get; set; }
        /// <summary>
        /// Gets or Sets PhoneCompanyDescription
        /// </summary>
        [DataMember(Name = "PhoneCompanyDescription", EmitDefaultValue = false)]
        public PhoneCompanyDescriptionEnum? PhoneCompanyDescription { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetLastTransactionResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Represents the resultType of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json. (required).</param>
        /// <param name="resultMessage">Represents the resultMessage of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json. (required).</param>
        /// <param name="deviceType">Represents generic type device where the transaction will run  bank integrator (required).</param>
        /// <param name="deviceIntegratorVersion">Represents the version of the integrator (required).</param>
        /// <param name="workstationInfo">Represents generic information about the workstation (required).</param>
        /// <param name="transactionResponseType">Represents generic type of transaction type Credit\\ Domain\\ Transaction.cs (required).</param>
        /// <param name="session">Represents the session id for this lane at this point of time (required).</param>
        /// <param name="hosts">Represents all the host in which the transaction was sent. (required).</param>
        /// <param name="transactionDate">Represents the date of the transaction (required).</param>
        /// <param name="transactionTime">Represents the time of the transaction (required).</param>
        /// <param name="cardType">Represents the type of card used in the transaction (required).</param>
        /// <param name="cardTypeDescription">Represents a description of the card type (required).</param>
        /// <param name="paymentMethodDescription">Represents the description for a payment method. For example: Visa, Amex and etc. (required).</param>
        /// <param name="merchantPaymentMethodID">Represents the unique identification for a payment resource. For example: VI, MC, TA and etc. (required).</param>
        /// <param name="merchantPaymentMethodType">Represents the unique type of a payment resource. For example: C, T, D, TAR and etc. (required).</param>
        /// <param name="merchantPaymentMethodSupportsCashback">Indicates whether a payment method supports Cashback. (required).</param>
        /// <param name="cardNumber">Represents the card number of the credit card (900...etc.) (required).</param>
        /// <param name="cardInputMode">Indicates the way by which the card was read (CTLS, EMV, MAGNETIC STRIP, MANUAL) (required).</param>
        /// <param name="cardInputModeDescription">Indicates the way by which the card was read (CTLS, EMV, MAGNETIC STRIP, MANUAL) (required).</param>
        /// <param name="hostAuthorizationCode">Represents the authorization number of the customer (required).</param>
        /// <param name="hostTicketNumber">Represents the ticket number of the transaction which will be printed in a receipt (required).</param>
        /// <param name="transactionCurrencySymbol">Represent the symbol of the currency used for the customer to pay(required).</param>
        /// <param name="transactionAmount">Represent the final amount of the purchase, which is the sum of other golden fields (required).</param>
        /// <param name="accountType">Represents the type of account the customer selects (required).</param>
        /// <param name="accountTypeDescription">Represents the type of account the customer selects (required).</param>
        /// <param name="transactionFacilitiesType">Represents the predefined installments the customer selects (required).</param>
        /// <param name="transactionInstallments">Represents the predefined installments the customer selects (required).</param>
        /// <param name="hostMerchantIdentification">Represents the unique number for a merchant using an acquirer (required).</param>
        /// <param name="hostTerminalIdentification">Represents the unique number for a POS terminal using an acquirer (required).</param>
        /// <param name="terminalIdentification">Represents the unique number for a POS terminal on a POS system (required).</param>
        /// <param name="originalTicketNumber">Represents the ticket number of the original transaction hosting/processing this transaction. (required).</param>
        /// <param name="listCode">Represents the affinity number associated to a transaction when the transaction uses fidelities purchases.  This number remains the same for all transaction using a fidelity. (required).</param>
        /// <param name="transactionCashbackAmount">Represents the amount (monetary) that the customer receives as a result of a cashback (required).</param>
        /// <param name="originalDate">Represents the original date of the transaction being cancelled or used to apply a fidelity (required).</param>
        /// <param name="receiptNumber">Represents the ticket number of the transaction which will be printed in a receipt (required).</param>
        /// <param name="hostIdentification">Represents the unique number of the host where the transaction was hosted (required).</param>
        /// <param name="hostBatchNumber">Represents the current number of batch for the host where the transaction was hosted (required).</param>
        /// <param name="phoneCompanyIdentification">Represents the value as a code that identifies a phone company. (required).</param>
        /// <param name="phoneCompanyDescription">Represents the value as a string that identifies a phone company (required).</param>
        /// <param name="customerPhone">Represents a valid phone number of an customer (online store) (required).</param>
        /// <param name="operationCode">Represents the transaction collection assigned by the host (required).</param>
        /// <param name="issuerEntity">Represents the issuer entity of card used (required).</param>
        /// <param name="lastContractVersionAvailable">Represents the last version of the contract available at this point of time (required).</param>
        /// <param name="contractVersion">Represents the current version of the contract at this point of time (required).</param>
        /// <param name="responseActions">Represents the actions that the device should take with the response (required).</param>
        /// <param name="transactionPromotionalMessage">TransactionPromotionalMessage (required).</param>
        /// <param name="qRData">QRData (required).</param>
        public GetLastTransactionResponse(int? resultCode = null, string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, List<GetLastTransactionResponseHosts> hosts = null, string transactionDate = null, string transactionTime = null, CardTypeEnum? cardType = null, CardTypeDescriptionEnum? cardTypeDescription = null, string paymentMethodDescription = null, string merchantPaymentMethodID = null, string merchantPaymentMethodType = null, MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = null, string cardNumber = null, CardInputModeEnum? cardInputMode = null, CardInputModeDescriptionEnum? cardInputModeDescription = null, string hostAuthorizationCode = null, int? hostTicketNumber = null, string transactionCurrencySymbol = null, decimal? transactionAmount = null, int? accountType = null, AccountTypeDescriptionEnum? accountTypeDescription = null, string transactionFacilitiesType = null, int? transactionInstallments = null, string hostMerchantIdentification = null, string hostTerminalIdentification = null, string terminalIdentification = null, int? originalTicketNumber = null, string listCode = null, decimal? transactionCashbackAmount = null, string originalDate = null, string receiptNumber = null, int? hostIdentification = null, int? hostBatchNumber = null, PhoneCompanyIdentificationEnum? phoneCompanyIdentification = null, PhoneCompanyDescriptionEnum? phoneCompanyDescription = null, int? customerPhone = null, int? operationCode = null, int? issuerEntity = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null, List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = null, RedemptionResponseQRData qRData = null)
        {
            // Each argument is stored as given, with nothing checked or defaulted. Required fields
            // can still be null here, and length and range rules are enforced only when Validate
            // is run.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            // The list reference itself is stored, so later changes the caller makes to that list
            // are visible through Hosts.
            this.Hosts = hosts;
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
            this.ListCode = listCode;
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
            // As with Hosts, the caller's list is stored by reference.
            this.TransactionPromotionalMessage = transactionPromotionalMessage;
            this.QRData = qRData;
        }

        /// <summary>
        /// Represents the resultType of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json
        /// </summary>
        /// <value>Represents the resultType of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json</value>
        [DataMember(Name = "ResultCode", EmitDefaultValue = false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Represents the resultMessage of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json
        /// </summary>
        /// <value>Represents the resultMessage of this current transaction Credit SSTP\\ Sales\\ CommandsTables\\Responses\\CommandResponse.json</value>
        [DataMember(Name = "ResultMessage", EmitDefaultValue = false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Represents generic type device where the transaction will run  bank integrator
        /// </summary>
        /// <value>Represents generic type device where the transaction will run  bank integrator</value>
        [DataMember(Name = "DeviceType", EmitDefaultValue = false)]
        public string DeviceType { get; set; }

        /// <summary>
        /// Represents the version of the integrator
        /// </summary>
        /// <value>Represents the version of the integrator</value>
        [DataMember(Name = "DeviceIntegratorVersion", EmitDefaultValue = false)]
        public string DeviceIntegratorVersion { get; set; }

        /// <summary>
        /// Represents generic information about the workstation
        /// </summary>
        /// <value>Represents generic information about the workstation</value>
        [DataMember(Name = "WorkstationInfo", EmitDefaultValue = false)]
        public string WorkstationInfo { get; set; }

        /// <summary>
        /// Represents the session id for this lane at this point of time
        /// </summary>
        /// <value>Represents the session id for this lane at this point of time</value>
        [DataMember(Name = "Session", EmitDefaultValue = false)]
        public int? Session { get; set; }

        /// <summary>
        /// Represents all the host in which the transaction was sent.
        /// </summary>
        /// <value>Represents all the host in which the transaction was sent.</value>
        [DataMember(Name = "Hosts", EmitDefaultValue = false)]
        public List<GetLastTransactionResponseHosts> Hosts { get; set; }

        /// <summary>
        /// Represents the date of the transaction
        /// </summary>
        /// <value>Represents the date of the transaction</value>
        [DataMember(Name = "TransactionDate", EmitDefaultValue = false)]
        public string TransactionDate { get; set; }

        /// <summary>
        /// Represents the time of the transaction
        /// </summary>
        /// <value>Represents the time of the transaction</value>
        [DataMember(Name = "TransactionTime", EmitDefaultValue = false)]
        public string TransactionTime { get; set; }

        /// <summary>
        /// Represents the description for a payment method
        /// </summary>
        /// <value>Represents the description for a payment method</value>
        [DataMember(Name = "PaymentMethodDescription", EmitDefaultValue = false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// Represents the unique identification for a payment resource. For example: VI, MC, TA and etc.
        /// </summary>
        /// <value>Represents the unique identification for a payment resource. For example: VI, MC, TA and etc.</value>
        [DataMember(Name = "MerchantPaymentMethodID", EmitDefaultValue = false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Represents the unique type of a payment resource. For example: C, T, D, TAR and etc.
        /// </summary>
        /// <value>Represents the unique type of a payment resource. For example: C, T, D, TAR and etc.</value>
        [DataMember(Name = "MerchantPaymentMethodType", EmitDefaultValue = false)]
        public string MerchantPaymentMethodType { get; set; }

        /// <summary>
        /// Represents the card number of the credit card (900...etc.)
        /// </summary>
        /// <value>Represents the card number of the credit card (900...etc.)</value>
        [DataMember(Name = "CardNumber", EmitDefaultValue = false)]
        public string CardNumber { get; set; }


        /// <summary>
        /// Represents the authorization number of the customer
        /// </summary>
        /// <value>Represents the authorization number of the customer</value>
        [DataMember(Name = "HostAuthorizationCode", EmitDefaultValue = false)]
        public string HostAuthorizationCode { get; set; }

        /// <summary>
        /// Represents the ticket number of the transaction which will be printed in a receipt
        /// </summary>
        /// <value>Represents the ticket number of the transaction which will be printed in a receipt</value>
        [DataMember(Name = "HostTicketNumber", EmitDefaultValue = false)]
        public int? HostTicketNumber { get; set; }

        /// <summary>
        /// Represent the symbol of the currency used for the customer to pay
        /// </summary>
        /// <value>Represent the symbol of the currency used for the customer to pay</value>
        [DataMember(Name = "TransactionCurrencySymbol", EmitDefaultValue = false)]
        public string TransactionCurrencySymbol { get; set; }

        /// <summary>
        /// Represent the final amount of the purchase, which is the sum of other golden fields
        /// </summary>
        /// <value>Represent the final amount of the purchase, which is the sum of other golden fields</value>
        [DataMember(Name = "TransactionAmount", EmitDefaultValue = false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Represents the type of account the customer selects
        /// </summary>
        /// <value>Represents the type of account the customer selects</value>
        [DataMember(Name = "AccountType", EmitDefaultValue = false)]
        public int? AccountType { get; set; }
        /// <summary>
        /// Represents the predefined installments the customer selects
        /// </summary>
        /// <value>Represents the predefined installments the customer selects</value>
        [DataMember(Name = "TransactionFacilitiesType", EmitDefaultValue = false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Represents the predefined installments the customer selects
        /// </summary>
        /// <value>Represents the predefined installments the customer selects</value>
        [DataMember(Name = "TransactionInstallments", EmitDefaultValue = false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Represents the unique number for a merchant using an acquirer
        /// </summary>
        /// <value>Represents the unique number for a merchant using an acquirer</value>
        [DataMember(Name = "HostMerchantIdentification", EmitDefaultValue = false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Represents the unique number for a POS terminal using an acquirer
        /// </summary>
        /// <value>Represents the unique number for a POS terminal using an acquirer</value>
        [DataMember(Name = "HostTerminalIdentification", EmitDefaultValue = false)]
        public string HostTerminalIdentification { get; set; }

        /// <summary>
        /// Represents the unique number for a POS terminal on a POS system
        /// </summary>
        /// <value>Represents the unique number for a POS terminal on a POS system</value>
        [DataMember(Name = "TerminalIdentification", EmitDefaultValue = false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// Represents the ticket number of the original transaction hosting/processing this transaction.
        /// </summary>
        /// <value>Represents the ticket number of the original transaction hosting/processing this transaction.</value>
        [DataMember(Name = "OriginalTicketNumber", EmitDefaultValue = false)]
        public int? OriginalTicketNumber { get; set; }

        /// <summary>
        /// Represents the affinity number associated to a transaction when the transaction uses fidelities purchases.  This number remains the same for all transaction using a fidelity.
        /// </summary>
        /// <value>Represents the affinity number associated to a transaction when the transaction uses fidelities purchases.  This number remains the same for all transaction using a fidelity.</value>
        [DataMember(Name = "ListCode", EmitDefaultValue = false)]
        public string ListCode { get; set; }

        /// <summary>
        /// Represents the amount (monetary) that the customer receives as a result of a cashback
        /// </summary>
        /// <value>Represents the amount (monetary) that the customer receives as a result of a cashback</value>
        [DataMember(Name = "TransactionCashbackAmount", EmitDefaultValue = false)]
        public decimal? TransactionCashbackAmount { get; set; }

        /// <summary>
        /// Represents the original date of the transaction being cancelled or used to apply a fidelity
        /// </summary>
        /// <value>Represents the original date of the transaction being cancelled or used to apply a fidelity</value>
        [DataMember(Name = "OriginalDate", EmitDefaultValue = false)]
        public string OriginalDate { get; set; }

        /// <summary>
        /// Represents the ticket number of the transaction which will be printed in a receipt
        /// </summary>
        /// <value>Represents the ticket number of the transaction which will be printed in a receipt</value>
        [DataMember(Name = "ReceiptNumber", EmitDefaultValue = false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Represents the unique number of the host where the transaction was hosted
        /// </summary>
        /// <value>Represents the unique number of the host where the transaction was hosted</value>
        [DataMember(Name = "HostIdentification", EmitDefaultValue = false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Represents the current number of batch for the host where the transaction was hosted
        /// </summary>
        /// <value>Represents the current number of batch for the host where the transaction was hosted</value>
        [DataMember(Name = "HostBatchNumber", EmitDefaultValue = false)]
        public int? HostBatchNumber { get; set; }

        /// <summary>
        /// Represents a valid phone number of an customer (online store)
        /// </summary>
        /// <value>Represents a valid phone number of an customer (online store)</value>
        [DataMember(Name = "CustomerPhone", EmitDefaultValue = false)]
        public int? CustomerPhone { get; set; }

        /// <summary>
        /// Represents the transaction collection assigned by the host
        /// </summary>
        /// <value>Represents the transaction collection assigned by the host</value>
        [DataMember(Name = "OperationCode", EmitDefaultValue = false)]
        public int? OperationCode { get; set; }

        /// <summary>
        /// Represents the issuer entity of card used
        /// </summary>
        /// <value>Represents the issuer entity of card used</value>
        [DataMember(Name = "IssuerEntity", EmitDefaultValue = false)]
        public int? IssuerEntity { get; set; }

        /// <summary>
        /// Represents the last version of the contract available at this point of time
        /// </summary>
        /// <value>Represents the last version of the contract available at this point of time</value>
        [DataMember(Name = "LastContractVersionAvailable", EmitDefaultValue = false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Represents the current version of the contract at this point of time
        /// </summary>
        /// <value>Represents the current version of the contract at this point of time</value>
        [DataMember(Name = "ContractVersion", EmitDefaultValue = false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Represents the actions that the device should take with the response
        /// </summary>
        /// <value>Represents the actions that the device should take with the response</value>
        [DataMember(Name = "ResponseActions", EmitDefaultValue = false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Gets or Sets TransactionPromotionalMessage
        /// </summary>
        [DataMember(Name = "TransactionPromotionalMessage", EmitDefaultValue = false)]
        public List<RedemptionResponseTransactionPromotionalMessage> TransactionPromotionalMessage { get; set; }

        /// <summary>
        /// Gets or Sets QRData
        /// </summary>
        [DataMember(Name = "QRData", EmitDefaultValue = false)]
        public RedemptionResponseQRData QRData { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Nullable values that are null append nothing, leaving just the label. Lists and
            // nested objects print whatever their own ToString returns.
            var sb = new StringBuilder();
            sb.Append("class GetLastTransactionResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  Hosts: ").Append(Hosts).Append("\n");
            sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
            sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            // CardNumber is written out in full, exactly as it is stored.
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
            sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
            sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  AccountType: ").Append(AccountType).Append("\n");
            sb.Append("  AccountTypeDescription: ").Append(AccountTypeDescription).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  HostTerminalIdentification: ").Append(HostTerminalIdentification).Append("\n");
            sb.Append("  TerminalIdentification: ").Append(TerminalIdentification).Append("\n");
            sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
            sb.Append("  ListCode: ").Append(ListCode).Append("\n");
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
            sb.Append("  QRData: ").Append(QRData).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // JSON property names come from the DataMember names. Enums are written using their
            // EnumMember text, for example "EMV CHIP", through the StringEnumConverter on each
            // enum.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns any object that is not a GetLastTransactionResponse into null,
            // so such inputs return false instead of throwing.
            return this.Equals(input as GetLastTransactionResponse);
        }

        /// <summary>
        /// Returns true if GetLastTransactionResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of GetLastTransactionResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetLastTransactionResponse input)
        {
            // A null argument is never equal, and this check also covers the case where
            // Equals(object) received another type.
            if (input == null)
                return false;

            // Each field matches when both sides are the same value, or both are null, or the left
            // side is non-null and Equals the right. A null on one side only makes the whole
            // comparison false. Strings compare by ordinal, case-sensitive Equals, and decimals
            // compare by value, so 1.0 equals 1.00.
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
                    this.DeviceType == input.DeviceType ||
                    (this.DeviceType != null &&
                    this.DeviceType.Equals(input.DeviceType))
                ) &&
                (
                    this.DeviceIntegratorVersion == input.DeviceIntegratorVersion ||
                    (this.DeviceIntegratorVersion != null &&
                    this.DeviceIntegratorVersion.Equals(input.DeviceIntegratorVersion))
                ) &&
                (
                    this.WorkstationInfo == input.WorkstationInfo ||
                    (this.WorkstationInfo != null &&
                    this.WorkstationInfo.Equals(input.WorkstationInfo))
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
                    this.Hosts == input.Hosts ||
                    this.Hosts != null &&
                    input.Hosts != null &&
                    this.Hosts.SequenceEqual(input.Hosts)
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
                    this.ListCode == input.ListCode ||
                    (this.ListCode != null &&
                    this.ListCode.Equals(input.ListCode))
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
                ) &&
                (
                    this.QRData == input.QRData ||
                    (this.QRData != null &&
                    this.QRData.Equals(input.QRData))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Arithmetic wraps on overflow instead of throwing, so a hash built from many fields
            // never raises an OverflowException, even in a project compiled with checked
            // arithmetic.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41, and each non-null field folds in as hash * 59 + field hash. For
                // example, with only ResultCode = 5 set, the result is 41 * 59 + 5 = 2424. With
                // every field null, the result stays 41.
                int hashCode = 41;
                // Null fields are skipped rather than hashed as zero. Because of this, which
                // fields are set changes the number of multiply steps as well as the values.
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                if (this.ResultMessage != null)
                    hashCode = hashCode * 59 + this.ResultMessage.GetHashCode();
                if (this.DeviceType != null)
                    hashCode = hashCode * 59 + this.DeviceType.GetHashCode();
                if (this.DeviceIntegratorVersion != null)
                    hashCode = hashCode * 59 + this.DeviceIntegratorVersion.GetHashCode();
                if (this.WorkstationInfo != null)
                    hashCode = hashCode * 59 + this.WorkstationInfo.GetHashCode();
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                // Hosts contributes its items' hashes in order, so two separate lists with equal
                // items give the same value here.
                if (this.Hosts != null)
                    foreach (var host in this.Hosts)
                        hashCode = hashCode * 59 + (host != null ? host.GetHashCode() : 0);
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
                if (this.ListCode != null)
                    hashCode = hashCode * 59 + this.ListCode.GetHashCode();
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
                // Like Hosts, this adds the hashes of the list's items rather than the hash of the
                // list object itself.
                if (this.TransactionPromotionalMessage != null)
                    foreach (var message in this.TransactionPromotionalMessage)
                        hashCode = hashCode * 59 + (message != null ? message.GetHashCode() : 0);
                if (this.QRData != null)
                    hashCode = hashCode * 59 + this.QRData.GetHashCode();
                // The order of the steps above is part of the result. Reordering fields changes
                // every hash this type produces.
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
            if (this.ResultMessage != null && this.ResultMessage.Length > 100)
            {
                // Every check applies only to non-null strings, so a null field passes validation.
                // The bounds are inclusive: 100 characters pass and 101 fail. The checks do not
                // stop at the first failure; every failed rule yields its own result, in the order
                // written.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new[] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if (this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only the empty string has a length below 1, so this rule rejects "" while still
                // allowing null.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new[] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if (this.DeviceType != null && this.DeviceType.Length > 40)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be less than 40.", new[] { "DeviceType" });
            }

            // DeviceType (string) minLength
            if (this.DeviceType != null && this.DeviceType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be greater than 1.", new[] { "DeviceType" });
            }

            // DeviceIntegratorVersion (string) maxLength
            if (this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length > 8)
            {
                // Together with the check below, this accepts lengths from 5 to 8 inclusive.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be less than 8.", new[] { "DeviceIntegratorVersion" });
            }

            // DeviceIntegratorVersion (string) minLength
            if (this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be greater than 5.", new[] { "DeviceIntegratorVersion" });
            }

            // WorkstationInfo (string) maxLength
            if (this.WorkstationInfo != null && this.WorkstationInfo.Length > 100)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be less than 100.", new[] { "WorkstationInfo" });
            }

            // WorkstationInfo (string) minLength
            if (this.WorkstationInfo != null && this.WorkstationInfo.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be greater than 1.", new[] { "WorkstationInfo" });
            }

            // Session (int?) maximum
            if (this.Session > (int?)65535)
            {
                // A nullable comparison with a null operand is false. A missing Session therefore
                // passes both range checks; only set values outside 1..65535 inclusive are
                // reported.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new[] { "Session" });
            }

            // Session (int?) minimum
            if (this.Session < (int?)1)
            {
                // The lower bound is inclusive, so 1 is accepted and 0 or any negative value is
                // reported.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new[] { "Session" });
            }

            // TransactionDate (string) maxLength
            if (this.TransactionDate != null && this.TransactionDate.Length > 10)
            {
                // Together with the matching minimum, this makes TransactionDate exactly 10
                // characters long whenever it is set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new[] { "TransactionDate" });
            }

            // TransactionDate (string) minLength
            if (this.TransactionDate != null && this.TransactionDate.Length < 10)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new[] { "TransactionDate" });
            }

            // TransactionTime (string) maxLength
            if (this.TransactionTime != null && this.TransactionTime.Length > 8)
            {
                // Together with the matching minimum, this makes TransactionTime exactly 8
                // characters long whenever it is set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new[] { "TransactionTime" });
            }

            // TransactionTime (string) minLength
            if (this.TransactionTime != null && this.TransactionTime.Length < 8)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new[] { "TransactionTime" });
            }

            // PaymentMethodDescription (string) maxLength
            if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new[] { "PaymentMethodDescription" });
            }

            // PaymentMethodDescription (string) minLength
            if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new[] { "PaymentMethodDescription" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new[] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new[] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new[] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new[] { "MerchantPaymentMethodType" });
            }

            // CardNumber (string) maxLength
            if (this.CardNumber != null && this.CardNumber.Length > 20)
            {
                // Together with the minimum below, this accepts card numbers of 13 to 20
                // characters inclusive. Only the length is checked, not the content.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new[] { "CardNumber" });
            }

            // CardNumber (string) minLength
            if (this.CardNumber != null && this.CardNumber.Length < 13)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new[] { "CardNumber" });
            }

            // HostAuthorizationCode (string) maxLength
            if (this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
            {
                // HostAuthorizationCode has only a maximum length, so an empty string passes
                // validation.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new[] { "HostAuthorizationCode" });
            }

            // TransactionCurrencySymbol (string) maxLength
            if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
            {
                // Up to 3 characters are accepted, and a non-null value must have at least 1.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new[] { "TransactionCurrencySymbol" });
            }

            // TransactionCurrencySymbol (string) minLength
            if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new[] { "TransactionCurrencySymbol" });
            }

            // TransactionFacilitiesType (string) maxLength
            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // Together with the minimum, this makes TransactionFacilitiesType exactly one
                // character long whenever it is set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new[] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new[] { "TransactionFacilitiesType" });
            }

            // HostMerchantIdentification (string) maxLength
            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new[] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new[] { "HostMerchantIdentification" });
            }

            // HostTerminalIdentification (string) maxLength
            if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new[] { "HostTerminalIdentification" });
            }

            // HostTerminalIdentification (string) minLength
            if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new[] { "HostTerminalIdentification" });
            }

            // TerminalIdentification (string) maxLength
            if (this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new[] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if (this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new[] { "TerminalIdentification" });
            }

            // ListCode (string) maxLength
            if (this.ListCode != null && this.ListCode.Length > 4)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ListCode, length must be less than 4.", new[] { "ListCode" });
            }

            // ListCode (string) minLength
            if (this.ListCode != null && this.ListCode.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ListCode, length must be greater than 1.", new[] { "ListCode" });
            }

            // OriginalDate (string) maxLength
            if (this.OriginalDate != null && this.OriginalDate.Length > 10)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new[] { "OriginalDate" });
            }

            // OriginalDate (string) minLength
            if (this.OriginalDate != null && this.OriginalDate.Length < 10)
            {
                // As with TransactionDate, a non-null OriginalDate must be exactly 10 characters
                // long.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new[] { "OriginalDate" });
            }

            // ReceiptNumber (string) maxLength
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new[] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new[] { "ReceiptNumber" });
            }

            // LastContractVersionAvailable (string) maxLength
            if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // Together with the minimum, this accepts lengths from 5 to 11 inclusive.
                // ContractVersion below follows the same range.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new[] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new[] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if (this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new[] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if (this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new[] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if (this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // Together with the minimum, this accepts lengths from 5 to 50 inclusive.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new[] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if (this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new[] { "ResponseActions" });
            }

            // This is an iterator, so none of the checks run until a caller enumerates the
            // results. An instance that passes every rule yields an empty sequence, not null.
            yield break;
        }
    }
}
