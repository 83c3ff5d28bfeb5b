/*
 * Carries the result of a transaction whose only TransactionResponseType value is Void, as a flat
 * object of nullable properties that map one to one onto JSON fields through their DataContract
 * names. Json.NET writes each enum as the string in its EnumMember attribute rather than as a
 * number. The constructor copies its arguments straight into the properties without checking them.
 * ToString and ToJson render the stored state, and Equals and GetHashCode walk every property in
 * the same fixed order. IValidatableObject.Validate applies string length rules and the Session
 * range afterwards, so a caller must enumerate it to learn whether the stored values fit.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// VoidResponse
    /// </summary>
    [DataContract]
    public class VoidResponse : IEquatable<VoidResponse>, IValidatableObject
    {
        /// <summary>
        /// Every parameter defaults to null, so a caller can pass any subset by name and the rest
        /// stay unset. The class declares no parameterless constructor, so Json.NET deserializes
        /// through this one, matching parameter names to the JSON field names and setting the
        /// remaining properties afterwards.
        /// </summary>
        public VoidResponse(int? resultCode = null, string resultMessage = null, int? hostResultCode = null, string hostResultMessage = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, string transactionDate = null, string transactionTime = null, CardTypeEnum? cardType = null, CardTypeDescriptionEnum? cardTypeDescription = null, string paymentMethodDescription = null, string merchantPaymentMethodID = null, string merchantPaymentMethodType = null, MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = null, string cardNumber = null, CardInputModeEnum? cardInputMode = null, CardInputModeDescriptionEnum? cardInputModeDescription = null, string hostAuthorizationCode = null, int? hostTicketNumber = null, string transactionCurrencySymbol = null, decimal? transactionAmount = null, int? accountType = null, AccountTypeDescriptionEnum? accountTypeDescription = null, string transactionFacilitiesType = null, int? transactionInstallments = null, string hostMerchantIdentification = null, string hostTerminalIdentification = null, string terminalIdentification = null, int? originalTicketNumber = null, decimal? transactionCashbackAmount = null, string originalDate = null, string receiptNumber = null, int? hostIdentification = null, int? hostBatchNumber = null, PhoneCompanyIdentificationEnum? phoneCompanyIdentification = null, PhoneCompanyDescriptionEnum? phoneCompanyDescription = null, int? customerPhone = null, int? operationCode = null, int? issuerEntity = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null, List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = null)
        {
            // Values are stored exactly as given. A ResultMessage of 150 characters or a Session
            // of 0 is accepted here and is reported only when Validate is enumerated.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            // HostResultCode and HostResultMessage are kept apart from ResultCode and
            // ResultMessage. Nothing in the class ties one pair to the other, so either pair can
            // be null while the other is set.
            this.HostResultCode = hostResultCode;
            this.HostResultMessage = hostResultMessage;
            // TransactionResponseTypeEnum has a single member, Void, backed by 1. Every enum in
            // this class numbers its members from 1, so the enum type's default value 0 is not a
            // named member, and an unset field is expressed by null instead.
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            // TransactionDate and TransactionTime are plain strings, not DateTime values. No
            // format is parsed anywhere in this class; Validate checks only that they are exactly
            // 10 and 8 characters long.
            this.TransactionDate = transactionDate;
            this.TransactionTime = transactionTime;
            // CardType and CardTypeDescription are two independent enums. Nothing in the class
            // keeps them consistent with each other, so any combination of members can be stored
            // and passes every check.
            this.CardType = cardType;
            this.CardTypeDescription = cardTypeDescription;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            // In JSON this enum is written as the strings 0 and 1 taken from its EnumMember
            // attributes. The C# members _0 and _1 are backed by 1 and 2, so casting the enum to
            // int does not give the JSON digit: _1 casts to 2.
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
            // CardNumber is a free string. Validate limits it to 13 to 20 characters but does not
            // check that the characters are digits.
            this.CardNumber = cardNumber;
            // CardInputMode and CardInputModeDescription are set independently. The same holds
            // later for AccountType, a plain int with no link to the AccountTypeDescription enum.
            this.CardInputMode = cardInputMode;
            this.CardInputModeDescription = cardInputModeDescription;
            this.HostAuthorizationCode = hostAuthorizationCode;
            this.HostTicketNumber = hostTicketNumber;
            this.TransactionCurrencySymbol = transactionCurrencySymbol;
            // TransactionAmount and TransactionCashbackAmount are decimal?, so amounts keep the
            // scale they were given. Even so, 10.5m and 10.50m compare equal in Equals and produce
            // the same hash.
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
            // PhoneCompanyIdentification and PhoneCompanyDescription are independent enums. JSON
            // carries their EnumMember strings, one of which in the description enum contains a
            // space.
            this.PhoneCompanyIdentification = phoneCompanyIdentification;
            this.PhoneCompanyDescription = phoneCompanyDescription;
            // CustomerPhone is an int?, so it holds numbers only up to int.MaxValue, which is
            // 2147483647.
            this.CustomerPhone = customerPhone;
            this.OperationCode = operationCode;
            this.IssuerEntity = issuerEntity;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            // LastContractVersionAvailable and ContractVersion share the same 5 to 11 character
            // rule in Validate, but this class never compares the two.
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
            // The list reference is stored as is, so the object and the caller share one list.
            // Adding to that list afterwards changes what Equals, GetHashCode, ToString and ToJson
            // see for this instance.
            this.TransactionPromotionalMessage = transactionPromotionalMessage;
        }
        
        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum Void for value: Void
            /// </summary>
            [EnumMember(Value = "Void")]
            Void = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        
        /// <summary>
        /// Gets or Sets CardType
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
        /// Gets or Sets CardTypeDescription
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
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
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
        /// Gets or Sets CardInputMode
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
            L = 4
        }

        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name="CardInputMode", EmitDefaultValue=false)]
        public CardInputModeEnum? CardInputMode { get; set; }
        
        /// <summary>
        /// Gets or Sets CardInputModeDescription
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
            CONTACTLESS = 4
        }

        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name="CardInputModeDescription", EmitDefaultValue=false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }
        
        /// <summary>
        /// Gets or Sets AccountTypeDescription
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
        /// Gets or Sets PhoneCompanyIdentification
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
        /// Gets or Sets PhoneCompanyDescription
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
        /// Gets or Sets ResultCode
        /// </summary>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Gets or Sets ResultMessage
        /// </summary>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Gets or Sets HostResultCode
        /// </summary>
        [DataMember(Name="HostResultCode", EmitDefaultValue=false)]
        public int? HostResultCode { get; set; }

        /// <summary>
        /// Gets or Sets HostResultMessage
        /// </summary>
        [DataMember(Name="HostResultMessage", EmitDefaultValue=false)]
        public string HostResultMessage { get; set; }


        /// <summary>
        /// Gets or Sets Session
        /// </summary>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Gets or Sets TransactionDate
        /// </summary>
        [DataMember(Name="TransactionDate", EmitDefaultValue=false)]
        public string TransactionDate { get; set; }

        /// <summary>
        /// Gets or Sets TransactionTime
        /// </summary>
        [DataMember(Name="TransactionTime", EmitDefaultValue=false)]
        public string TransactionTime { get; set; }


        /// <summary>
        /// Gets or Sets PaymentMethodDescription
        /// </summary>
        [DataMember(Name="PaymentMethodDescription", EmitDefaultValue=false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodID
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodID", EmitDefaultValue=false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Gets or Sets MerchantPaymentMethodType
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodType", EmitDefaultValue=false)]
        public string MerchantPaymentMethodType { get; set; }


        /// <summary>
        /// Gets or Sets CardNumber
        /// </summary>
        [DataMember(Name="CardNumber", EmitDefaultValue=false)]
        public string CardNumber { get; set; }


        /// <summary>
        /// Gets or Sets HostAuthorizationCode
        /// </summary>
        [DataMember(Name="HostAuthorizationCode", EmitDefaultValue=false)]
        public string HostAuthorizationCode { get; set; }

        /// <summary>
        /// Gets or Sets HostTicketNumber
        /// </summary>
        [DataMember(Name="HostTicketNumber", EmitDefaultValue=false)]
        public int? HostTicketNumber { get; set; }

        /// <summary>
        /// Gets or Sets TransactionCurrencySymbol
        /// </summary>
        [DataMember(Name="TransactionCurrencySymbol", EmitDefaultValue=false)]
        public string TransactionCurrencySymbol { get; set; }

        /// <summary>
        /// Gets or Sets TransactionAmount
        /// </summary>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Gets or Sets AccountType
        /// </summary>
        [DataMember(Name="AccountType", EmitDefaultValue=false)]
        public int? AccountType { get; set; }


        /// <summary>
        /// Gets or Sets TransactionFacilitiesType
        /// </summary>
        [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Gets or Sets TransactionInstallments
        /// </summary>
        [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Gets or Sets HostMerchantIdentification
        /// </summary>
        [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Gets or Sets HostTerminalIdentification
        /// </summary>
        [DataMember(Name="HostTerminalIdentification", EmitDefaultValue=false)]
        public string HostTerminalIdentification { get; set; }

        /// <summary>
        /// Gets or Sets TerminalIdentification
        /// </summary>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// Gets or Sets OriginalTicketNumber
        /// </summary>
        [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
        public int? OriginalTicketNumber { get; set; }


        /// <summary>
        /// Gets or Sets TransactionCashbackAmount
        /// </summary>
        [DataMember(Name="TransactionCashbackAmount", EmitDefaultValue=false)]
        public decimal? TransactionCashbackAmount { get; set; }

        /// <summary>
        /// Gets or Sets OriginalDate
        /// </summary>
        [DataMember(Name="OriginalDate", EmitDefaultValue=false)]
        public string OriginalDate { get; set; }

        /// <summary>
        /// Gets or Sets ReceiptNumber
        /// </summary>
        [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Gets or Sets HostIdentification
        /// </summary>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Gets or Sets HostBatchNumber
        /// </summary>
        [DataMember(Name="HostBatchNumber", EmitDefaultValue=false)]
        public int? HostBatchNumber { get; set; }


        /// <summary>
        /// Gets or Sets CustomerPhone
        /// </summary>
        [DataMember(Name="CustomerPhone", EmitDefaultValue=false)]
        public int? CustomerPhone { get; set; }

        /// <summary>
        /// Gets or Sets OperationCode
        /// </summary>
        [DataMember(Name="OperationCode", EmitDefaultValue=false)]
        public int? OperationCode { get; set; }

        /// <summary>
        /// Gets or Sets IssuerEntity
        /// </summary>
        [DataMember(Name="IssuerEntity", EmitDefaultValue=false)]
        public int? IssuerEntity { get; set; }

        /// <summary>
        /// Gets or Sets LastContractVersionAvailable
        /// </summary>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Gets or Sets ContractVersion
        /// </summary>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Gets or Sets ResponseActions
        /// </summary>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Gets or Sets TransactionPromotionalMessage
        /// </summary>
        [DataMember(Name="TransactionPromotionalMessage", EmitDefaultValue=false)]
        public List<RedemptionResponseTransactionPromotionalMessage> TransactionPromotionalMessage { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds one line per property in the constructor's parameter order, each indented by
            // two spaces and ended with a newline, between a header line and a closing brace.
            var sb = new StringBuilder();
            sb.Append("class VoidResponse {\n");
            // StringBuilder.Append with a null value appends nothing, so an unset ResultCode
            // renders as an empty value after the colon rather than as the word null.
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  HostResultCode: ").Append(HostResultCode).Append("\n");
            sb.Append("  HostResultMessage: ").Append(HostResultMessage).Append("\n");
            // Enums are appended through Enum.ToString, so this prints the member name Void, not
            // the EnumMember string that ToJson would write.
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
            sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            // Here the gap between member name and JSON text shows:
            // CardTypeDescriptionEnum.TaxFree prints as TaxFree, while ToJson writes Tax Free.
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            // This prints _0 or _1, the C# member names, whereas ToJson writes 0 or 1 for the same
            // values.
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            // Every value, CardNumber and CustomerPhone included, appears exactly as stored; no
            // field is shortened or masked on the way into the text.
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
            sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
            sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
            // Decimals are formatted with the current culture, so 12.5m appears as 12,5 on a
            // thread whose culture uses a comma as the decimal separator.
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  AccountType: ").Append(AccountType).Append("\n");
            // AccountTypeDescription prints compact member names such as Cajadeahorroenpesos,
            // while JSON carries the spaced EnumMember text for the same value.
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
            // The list goes through Append(object), which calls List<T>.ToString and so prints the
            // list's type name rather than the messages it holds. ToJson is the way to see the
            // elements.
            sb.Append("  TransactionPromotionalMessage: ").Append(TransactionPromotionalMessage).Append("\n");
            // The closing brace line also ends in a newline, so the returned text always ends with
            // a line break.
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes through Json.NET with indentation. The DataContract and DataMember
            // attributes supply the field names, EmitDefaultValue=false drops every null property,
            // and the StringEnumConverter on each enum type writes the EnumMember string. An
            // instance with only CardTypeDescription set to TaxFree therefore becomes an object
            // with just that one field, holding Tax Free. An empty list is not null, so it is
            // written as []. Because the method is virtual, a subclass can replace this output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for null or for any object that is not a VoidResponse, and
            // the typed overload then returns false. An instance of a derived type passes the cast
            // and is compared on these properties alone.
            return this.Equals(input as VoidResponse);
        }

        /// <summary>
        /// Returns true if VoidResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of VoidResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(VoidResponse input)
        {
            // A null argument is never equal. Passing this same instance takes no shortcut: it
            // goes through the full comparison below, which then returns true.
            if (input == null)
                return false;

            // Each clause accepts a pair when == holds, which covers both values being null and,
            // for int?, decimal? and the enums, equal values. Strings compare ordinally with ==,
            // so abc and ABC differ. The last clause differs from the rest: two distinct lists
            // match only when both are non-null and SequenceEqual finds the same count of pairwise
            // equal elements in the same order, using the element type's default equality. So a
            // null list and an empty list are unequal, while two empty lists are equal.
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
            // Multiplying by 59 leaves the int range after a few set fields. Inside unchecked the
            // product wraps modulo 2^32 even when the project turns on overflow checking, instead
            // of throwing OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 with multiplier 59. An instance with every property null hashes to 41;
                // one with only ResultCode = 5 gives 41 * 59 + 5 = 2424, since an int hashes to
                // itself.
                int hashCode = 41;
                // Null properties are skipped entirely rather than mixed in as zero, so a field's
                // position matters only among the fields that are set. ResultCode = 5 alone and
                // Session = 5 alone both hash to 2424, and Equals still tells the two apart.
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                // String hashes come from string.GetHashCode, which agrees with the ordinal ==
                // used in Equals. On .NET Core that hash is randomized per process, so these
                // values must not be persisted or compared across processes.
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
                // For a nullable enum, GetHashCode returns the hash of the wrapped value, so two
                // instances holding the same CardType member always add the same amount here.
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
                // Decimal hashing gives 10.5m and 10.50m the same value, which keeps the hash in
                // line with Equals counting them as equal.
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
                // The list is hashed through its elements in order, not through the list object's
                // own GetHashCode, as Equals compares the elements one by one.
                if (this.TransactionPromotionalMessage != null)
                    foreach (var message in this.TransactionPromotionalMessage)
                        hashCode = hashCode * 59 + (message != null ? message.GetHashCode() : 0);
                // A null list and an empty list both add nothing, so they hash alike even though
                // Equals separates them; equal hashes for unequal objects are allowed. Every input
                // here is mutable, so the result changes when any property is set or the shared
                // list is altered. An instance kept in a HashSet or used as a Dictionary key must
                // not change while it is stored there.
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
                // Validate is an iterator: no check runs until the caller enumerates the result,
                // and each broken rule yields one ValidationResult naming its property. Lengths up
                // to 100 pass; a 101-character ResultMessage yields this result, and a null
                // message skips both ResultMessage checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only the empty string reaches this line, since null skips the check and any
                // non-empty message is at least 1 long. Because no minimum in this method exceeds
                // its maximum, each property yields at most one result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // HostResultMessage (string) maxLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length > 50)
            {
                // A 50-character host message passes; 51 characters yield this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be less than 50.", new [] { "HostResultMessage" });
            }

            // HostResultMessage (string) minLength
            if(this.HostResultMessage != null && this.HostResultMessage.Length < 1)
            {
                // An empty HostResultMessage is rejected while null is accepted, so a caller
                // meaning no message must leave the property null.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be greater than 1.", new [] { "HostResultMessage" });
            }

            // Session (int?) Maximum
            if(this.Session > (int?)65535)
            {
                // Session is the one numeric property with a range rule here. Comparing a null
                // int? with > or < gives false, so an unset Session passes both checks. 65535
                // passes; 65536 yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) Minimum
            if(this.Session < (int?)1)
            {
                // Zero and negative sessions land here, so the accepted range is 1 through 65535
                // inclusive.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // TransactionDate (string) maxLength
            if(this.TransactionDate != null && this.TransactionDate.Length > 10)
            {
                // TransactionDate must be exactly 10 characters because both bounds are 10. Eleven
                // characters yield this result and nine yield the next one; the content itself is
                // never parsed.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new [] { "TransactionDate" });
            }

            // TransactionDate (string) minLength
            if(this.TransactionDate != null && this.TransactionDate.Length < 10)
            {
                // Any shorter non-null date reaches this line, the empty string included.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new [] { "TransactionDate" });
            }

            // TransactionTime (string) maxLength
            if(this.TransactionTime != null && this.TransactionTime.Length > 8)
            {
                // TransactionTime likewise has to be exactly 8 characters long; longer strings are
                // reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new [] { "TransactionTime" });
            }

            // TransactionTime (string) minLength
            if(this.TransactionTime != null && this.TransactionTime.Length < 8)
            {
                // Shorter or empty time strings are reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new [] { "TransactionTime" });
            }

            // PaymentMethodDescription (string) maxLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                // PaymentMethodDescription may be 1 to 12 characters; 13 characters yield this
                // result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
            }

            // PaymentMethodDescription (string) minLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                // The empty string fails this check, while null passes it.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                // MerchantPaymentMethodID is capped at 4 characters even though the property is a
                // free string, so a 5-character identifier yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                // An empty identifier is rejected here; null skips the check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                // MerchantPaymentMethodType shares the same 1 to 4 character window as
                // MerchantPaymentMethodID.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                // An empty type string is rejected here; null skips the check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // CardNumber (string) maxLength
            if(this.CardNumber != null && this.CardNumber.Length > 20)
            {
                // CardNumber accepts 13 to 20 characters inclusive; a 21-character value yields
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
            }

            // CardNumber (string) minLength
            if(this.CardNumber != null && this.CardNumber.Length < 13)
            {
                // Any non-null card number shorter than 13 characters lands here, the empty string
                // included, so an unset number must stay null rather than empty.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });
            }

            // HostAuthorizationCode (string) maxLength
            if(this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
            {
                // HostAuthorizationCode has only an upper bound of 6 characters, so unlike most
                // strings here an empty code passes Validate.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new [] { "HostAuthorizationCode" });
            }

            // TransactionCurrencySymbol (string) maxLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
            {
                // TransactionCurrencySymbol allows 1 to 3 characters; a 4-character symbol yields
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new [] { "TransactionCurrencySymbol" });
            }

            // TransactionCurrencySymbol (string) minLength
            if(this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
            {
                // An empty symbol is rejected here; null skips the check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new [] { "TransactionCurrencySymbol" });
            }

            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // With both bounds at 1, TransactionFacilitiesType must be a single character. Two
                // characters yield this result, and the empty string yields the next one.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // An empty facilities type is rejected here; null skips the check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // HostMerchantIdentification may be 1 to 15 characters; 16 characters yield this
                // result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // An empty identification is rejected here; null skips the check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // HostTerminalIdentification (string) maxLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
            {
                // HostTerminalIdentification and TerminalIdentification follow the same 1 to 8
                // character rule, checked separately; a 9-character value yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new [] { "HostTerminalIdentification" });
            }

            // HostTerminalIdentification (string) minLength
            if(this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new [] { "HostTerminalIdentification" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification is checked on its own, even when it holds the same text
                // as HostTerminalIdentification.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // OriginalDate (string) maxLength
            if(this.OriginalDate != null && this.OriginalDate.Length > 10)
            {
                // OriginalDate follows the same exactly-10-character rule as TransactionDate, and
                // longer values are reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
            }

            // OriginalDate (string) minLength
            if(this.OriginalDate != null && this.OriginalDate.Length < 10)
            {
                // Shorter or empty original dates are reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });
            }

            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // ReceiptNumber is a string of 1 to 12 characters; 13 characters yield this
                // result, and digits are not required.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable accepts 5 to 11 characters; 12 characters yield
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                // A 4-character version string, or an empty one, lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                // ContractVersion is held to the same 5 to 11 character window, checked on its
                // own.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                // Non-null contract versions under 5 characters are reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // ResponseActions accepts 5 to 50 characters; 51 characters yield this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                // Here the lower bound is 5, not 1, so a non-null value of 1 to 4 characters, or
                // an empty one, is rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Ends the sequence; when no rule fires the caller receives an empty enumeration,
            // which is how a passing instance shows. The integer fields other than Session, the
            // decimals, the enums and the promotional message list carry no rule in this method.
            yield break;
        }
    }

}
