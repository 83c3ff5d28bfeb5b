/*
 * Holds one transaction result record as a mutable set of nullable properties: result codes and
 * messages, card and payment-method data, amounts, host and terminal identifiers, phone-company
 * codes, contract versions and a list of promotional messages. The constructor copies each
 * optional argument into its property without checking it, so a caller that needs the length and
 * range rules must run the IValidatableObject.Validate step separately. ToJson and ToString render
 * the current values, while Equals and GetHashCode walk every property in the same fixed order so
 * that instances compare by value. Fixed sets of codes are nested enums whose wire text comes from
 * their EnumMember attributes rather than from the member names.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model {
  /// <summary>
  /// Because the class carries DataContract, both the data-contract serializer and Json.NET switch
  /// to opt-in mode and only write or read members marked DataMember, under the Name given there. A
  /// new property added without DataMember will therefore be silently left out of ToJson and
  /// ignored when JSON is read. EmitDefaultValue=false on every member makes a null property
  /// disappear from the output instead of being written as null. The nested enums all start
  /// numbering at 1, so the default value 0 is never a named member; an unset property stays null
  /// instead of defaulting to the first code.
  /// </summary>
  [DataContract]
  public class CtlsReturnResponse : IEquatable<CtlsReturnResponse>, IValidatableObject
  {
    /// <summary>
    /// Gets or Sets TransactionResponseType
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TransactionResponseTypeEnum {
      
      /// <summary>
      /// Enum CtlsReturn for value: CtlsReturn
      /// </summary>
      [EnumMember(Value = "CtlsReturn")]
      CtlsReturn = 1
      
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
    public enum CardTypeEnum {
      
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
    public enum CardTypeDescriptionEnum {
      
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
    public enum MerchantPaymentMethodSupportsCashbackEnum {
      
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
    public enum CardInputModeEnum {
      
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
    /// Gets or Sets CardInputModeDescription
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CardInputModeDescriptionEnum {
      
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
    /// Gets or Sets AccountTypeDescription
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AccountTypeDescriptionEnum {
      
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
    public enum PhoneCompanyIdentificationEnum {
      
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
    public enum PhoneCompanyDescriptionEnum {
      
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
    /// Initializes a new instance of the <see cref="CtlsReturnResponse" /> class.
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
    /// <param name="originalTicketNumber">OriginalTicketNumber.</param>
    /// <param name="transactionCashbackAmount">TransactionCashbackAmount.</param>
    /// <param name="originalDate">OriginalDate.</param>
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
    public CtlsReturnResponse(int? resultCode = null, string resultMessage = null, int? hostResultCode = null, string hostResultMessage = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, string transactionDate = null, string transactionTime = null, CardTypeEnum? cardType = null, CardTypeDescriptionEnum? cardTypeDescription = null, string paymentMethodDescription = null, string merchantPaymentMethodID = null, string merchantPaymentMethodType = null, MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = null, string cardNumber = null, CardInputModeEnum? cardInputMode = null, CardInputModeDescriptionEnum? cardInputModeDescription = null, string hostAuthorizationCode = null, int? hostTicketNumber = null, string transactionCurrencySymbol = null, decimal? transactionAmount = null, int? accountType = null, AccountTypeDescriptionEnum? accountTypeDescription = null, string transactionFacilitiesType = null, int? transactionInstallments = null, string hostMerchantIdentification = null, string hostTerminalIdentification = null, string terminalIdentification = null, int? originalTicketNumber = null, decimal? transactionCashbackAmount = null, string originalDate = null, string receiptNumber = null, int? hostIdentification = null, int? hostBatchNumber = null, PhoneCompanyIdentificationEnum? phoneCompanyIdentification = null, PhoneCompanyDescriptionEnum? phoneCompanyDescription = null, int? customerPhone = null, int? operationCode = null, int? issuerEntity = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null, List<RedemptionResponseTransactionPromotionalMessage> transactionPromotionalMessage = null)
    {
      // Every parameter defaults to null, so callers can pass any subset by name, and Json.NET can
      // also construct the object through this constructor. Each value is stored exactly as given;
      // nothing here trims, checks lengths or rejects out-of-range numbers, so an instance built
      // with bad data exists until Validate is asked about it.
      this.ResultCode = resultCode;
      this.ResultMessage = resultMessage;
      this.HostResultCode = hostResultCode;
      this.HostResultMessage = hostResultMessage;
      // A null enum means the code is absent; with EmitDefaultValue=false that property is then
      // left out of the JSON entirely instead of being written as null.
      this.TransactionResponseType = transactionResponseType;
      this.Session = session;
      this.TransactionDate = transactionDate;
      this.TransactionTime = transactionTime;
      // CardType and CardTypeDescription are assigned independently from separate arguments;
      // nothing in this class keeps the two enums consistent with each other, so a caller that
      // sets one must set the other itself if both are to agree.
      this.CardType = cardType;
      this.CardTypeDescription = cardTypeDescription;
      // PaymentMethodDescription, MerchantPaymentMethodID and MerchantPaymentMethodType are free
      // strings here; their allowed lengths (1 to 12, 1 to 4 and 1 to 4 characters) are only
      // enforced later by Validate.
      this.PaymentMethodDescription = paymentMethodDescription;
      this.MerchantPaymentMethodID = merchantPaymentMethodID;
      this.MerchantPaymentMethodType = merchantPaymentMethodType;
      // The cashback enum's underlying numbers differ from its wire text: _0 has value 1 and
      // serializes as "0", _1 has value 2 and serializes as "1". Casting the property to int
      // therefore gives 1 or 2, not 0 or 1, so code that needs the flag should compare enum
      // members, not numbers.
      this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
      // The card number is kept as a string so leading zeros and length survive; Validate accepts
      // only 13 to 20 characters, but that rule is not applied here.
      this.CardNumber = cardNumber;
      this.CardInputMode = cardInputMode;
      this.CardInputModeDescription = cardInputModeDescription;
      this.HostAuthorizationCode = hostAuthorizationCode;
      this.HostTicketNumber = hostTicketNumber;
      this.TransactionCurrencySymbol = transactionCurrencySymbol;
      // Amounts are decimal, so values such as 10.10 keep their exact base-ten digits and compare
      // without floating-point rounding in Equals.
      this.TransactionAmount = transactionAmount;
      // AccountType is a plain int? while AccountTypeDescription below is an enum; the two are
      // stored separately and no mapping between them exists in this class.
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
      // As with the card fields, the phone-company identification and description enums are set
      // from separate arguments and are not reconciled with one another.
      this.PhoneCompanyIdentification = phoneCompanyIdentification;
      this.PhoneCompanyDescription = phoneCompanyDescription;
      // CustomerPhone is held as int?, so only numbers within the int range can be stored in it.
      this.CustomerPhone = customerPhone;
      this.OperationCode = operationCode;
      this.IssuerEntity = issuerEntity;
      this.LastContractVersionAvailable = lastContractVersionAvailable;
      this.ContractVersion = contractVersion;
      this.ResponseActions = responseActions;
      // The list reference is stored as passed, not copied, so later Add or Remove calls by
      // whoever built the list show up in this object, including in its Equals and GetHashCode
      // results.
      this.TransactionPromotionalMessage = transactionPromotionalMessage;
    }
    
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
    public override string ToString()  {
      // Builds a human-readable dump with one "  Name: value" line per property, in the same order
      // as the properties are declared in the constructor, wrapped in "class CtlsReturnResponse {"
      // and "}".
      var sb = new StringBuilder();
      sb.Append("class CtlsReturnResponse {\n");
      // StringBuilder.Append(object) receives the boxed nullable; a null value appends nothing, so
      // an unset property shows as "  ResultCode: " with an empty value rather than the word null.
      sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
      sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
      sb.Append("  HostResultCode: ").Append(HostResultCode).Append("\n");
      sb.Append("  HostResultMessage: ").Append(HostResultMessage).Append("\n");
      // Enum values are appended through Enum.ToString, which yields the C# member name, not the
      // EnumMember text: AccountTypeDescription Cajadeahorroenpesos prints that way here, while
      // ToJson writes "Caja de ahorro en pesos"; likewise TaxFree versus "Tax Free".
      sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
      sb.Append("  Session: ").Append(Session).Append("\n");
      sb.Append("  TransactionDate: ").Append(TransactionDate).Append("\n");
      sb.Append("  TransactionTime: ").Append(TransactionTime).Append("\n");
      sb.Append("  CardType: ").Append(CardType).Append("\n");
      sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
      sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
      sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
      sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
      // The cashback enum prints as _0 or _1, its member names, whereas the JSON form is "0" or
      // "1".
      sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
      // The card number is appended exactly as stored, with no masking applied by this method.
      sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
      sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
      sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
      sb.Append("  HostAuthorizationCode: ").Append(HostAuthorizationCode).Append("\n");
      sb.Append("  HostTicketNumber: ").Append(HostTicketNumber).Append("\n");
      sb.Append("  TransactionCurrencySymbol: ").Append(TransactionCurrencySymbol).Append("\n");
      // Decimal values are formatted with the current culture, so 12.5 may print as "12,5" on a
      // machine with a comma decimal separator; ToString output should not be parsed back.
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
      // Append(object) calls List<T>.ToString, which returns the list's type name, so this line
      // shows the generic type rather than the individual promotional messages; use ToJson to see
      // the items.
      sb.Append("  TransactionPromotionalMessage: ").Append(TransactionPromotionalMessage).Append("\n");
      sb.Append("}\n");
      // The result always ends with "}\n", and every property line ends with "\n" regardless of
      // platform newline conventions.
      return sb.ToString();
    }
  
    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson() {
      // Json.NET serializes through the DataContract and DataMember attributes: property names
      // come from DataMember Name, null members are skipped, enums are written via
      // StringEnumConverter using their EnumMember text, and the list is written as an array of
      // its elements. The method is virtual so a derived model can change the output format.
      return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
      // The as cast turns null and any object that is not a CtlsReturnResponse into null, which
      // the typed overload below rejects; a derived-class instance still passes the cast and is
      // compared on these properties only.
      return this.Equals(input as CtlsReturnResponse);
    }

    /// <summary>
    /// Returns true if CtlsReturnResponse instances are equal
    /// </summary>
    /// <param name="input">Instance of CtlsReturnResponse to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CtlsReturnResponse input)
    {
      // A null argument is never equal; since this method runs on an instance, this is never null
      // here.
      if (input == null)
        return false;

      // Each clause first tries ==, which is true when both values are null or equal, and
      // otherwise calls Equals, which for a null left side is skipped by the != null guard so the
      // clause is false. The whole && chain stops at the first property that differs. Strings
      // compare ordinally and case-sensitively, so "ABC" and "abc" differ; decimals compare by
      // value, so 1.0m equals 1.00m. The promotional-message list is equal only when both
      // references are the same or both lists are non-null and SequenceEqual finds the same
      // elements in the same order, each compared with its own Equals; a null list and an empty
      // list are not equal.
      return 
          (
              this.ResultCode == input.ResultCode ||
              this.ResultCode != null &&
              this.ResultCode.Equals(input.ResultCode)
          ) && 
          (
              this.ResultMessage == input.ResultMessage ||
              this.ResultMessage != null &&
              this.ResultMessage.Equals(input.ResultMessage)
          ) && 
          (
              this.HostResultCode == input.HostResultCode ||
              this.HostResultCode != null &&
              this.HostResultCode.Equals(input.HostResultCode)
          ) && 
          (
              this.HostResultMessage == input.HostResultMessage ||
              this.HostResultMessage != null &&
              this.HostResultMessage.Equals(input.HostResultMessage)
          ) && 
          (
              this.TransactionResponseType == input.TransactionResponseType ||
              this.TransactionResponseType != null &&
              this.TransactionResponseType.Equals(input.TransactionResponseType)
          ) && 
          (
              this.Session == input.Session ||
              this.Session != null &&
              this.Session.Equals(input.Session)
          ) && 
          (
              this.TransactionDate == input.TransactionDate ||
              this.TransactionDate != null &&
              this.TransactionDate.Equals(input.TransactionDate)
          ) && 
          (
              this.TransactionTime == input.TransactionTime ||
              this.TransactionTime != null &&
              this.TransactionTime.Equals(input.TransactionTime)
          ) && 
          (
              this.CardType == input.CardType ||
              this.CardType != null &&
              this.CardType.Equals(input.CardType)
          ) && 
          (
              this.CardTypeDescription == input.CardTypeDescription ||
              this.CardTypeDescription != null &&
              this.CardTypeDescription.Equals(input.CardTypeDescription)
          ) && 
          (
              this.PaymentMethodDescription == input.PaymentMethodDescription ||
              this.PaymentMethodDescription != null &&
              this.PaymentMethodDescription.Equals(input.PaymentMethodDescription)
          ) && 
          (
              this.MerchantPaymentMethodID == input.MerchantPaymentMethodID ||
              this.MerchantPaymentMethodID != null &&
              this.MerchantPaymentMethodID.Equals(input.MerchantPaymentMethodID)
          ) && 
          (
              this.MerchantPaymentMethodType == input.MerchantPaymentMethodType ||
              this.MerchantPaymentMethodType != null &&
              this.MerchantPaymentMethodType.Equals(input.MerchantPaymentMethodType)
          ) && 
          (
              this.MerchantPaymentMethodSupportsCashback == input.MerchantPaymentMethodSupportsCashback ||
              this.MerchantPaymentMethodSupportsCashback != null &&
              this.MerchantPaymentMethodSupportsCashback.Equals(input.MerchantPaymentMethodSupportsCashback)
          ) && 
          (
              this.CardNumber == input.CardNumber ||
              this.CardNumber != null &&
              this.CardNumber.Equals(input.CardNumber)
          ) && 
          (
              this.CardInputMode == input.CardInputMode ||
              this.CardInputMode != null &&
              this.CardInputMode.Equals(input.CardInputMode)
          ) && 
          (
              this.CardInputModeDescription == input.CardInputModeDescription ||
              this.CardInputModeDescription != null &&
              this.CardInputModeDescription.Equals(input.CardInputModeDescription)
          ) && 
          (
              this.HostAuthorizationCode == input.HostAuthorizationCode ||
              this.HostAuthorizationCode != null &&
              this.HostAuthorizationCode.Equals(input.HostAuthorizationCode)
          ) && 
          (
              this.HostTicketNumber == input.HostTicketNumber ||
              this.HostTicketNumber != null &&
              this.HostTicketNumber.Equals(input.HostTicketNumber)
          ) && 
          (
              this.TransactionCurrencySymbol == input.TransactionCurrencySymbol ||
              this.TransactionCurrencySymbol != null &&
              this.TransactionCurrencySymbol.Equals(input.TransactionCurrencySymbol)
          ) && 
          (
              this.TransactionAmount == input.TransactionAmount ||
              this.TransactionAmount != null &&
              this.TransactionAmount.Equals(input.TransactionAmount)
          ) && 
          (
              this.AccountType == input.AccountType ||
              this.AccountType != null &&
              this.AccountType.Equals(input.AccountType)
          ) && 
          (
              this.AccountTypeDescription == input.AccountTypeDescription ||
              this.AccountTypeDescription != null &&
              this.AccountTypeDescription.Equals(input.AccountTypeDescription)
          ) && 
          (
              this.TransactionFacilitiesType == input.TransactionFacilitiesType ||
              this.TransactionFacilitiesType != null &&
              this.TransactionFacilitiesType.Equals(input.TransactionFacilitiesType)
          ) && 
          (
              this.TransactionInstallments == input.TransactionInstallments ||
              this.TransactionInstallments != null &&
              this.TransactionInstallments.Equals(input.TransactionInstallments)
          ) && 
          (
              this.HostMerchantIdentification == input.HostMerchantIdentification ||
              this.HostMerchantIdentification != null &&
              this.HostMerchantIdentification.Equals(input.HostMerchantIdentification)
          ) && 
          (
              this.HostTerminalIdentification == input.HostTerminalIdentification ||
              this.HostTerminalIdentification != null &&
              this.HostTerminalIdentification.Equals(input.HostTerminalIdentification)
          ) && 
          (
              this.TerminalIdentification == input.TerminalIdentification ||
              this.TerminalIdentification != null &&
              this.TerminalIdentification.Equals(input.TerminalIdentification)
          ) && 
          (
              this.OriginalTicketNumber == input.OriginalTicketNumber ||
              this.OriginalTicketNumber != null &&
              this.OriginalTicketNumber.Equals(input.OriginalTicketNumber)
          ) && 
          (
              this.TransactionCashbackAmount == input.TransactionCashbackAmount ||
              this.TransactionCashbackAmount != null &&
              this.TransactionCashbackAmount.Equals(input.TransactionCashbackAmount)
          ) && 
          (
              this.OriginalDate == input.OriginalDate ||
              this.OriginalDate != null &&
              this.OriginalDate.Equals(input.OriginalDate)
          ) && 
          (
              this.ReceiptNumber == input.ReceiptNumber ||
              this.ReceiptNumber != null &&
              this.ReceiptNumber.Equals(input.ReceiptNumber)
          ) && 
          (
              this.HostIdentification == input.HostIdentification ||
              this.HostIdentification != null &&
              this.HostIdentification.Equals(input.HostIdentification)
          ) && 
          (
              this.HostBatchNumber == input.HostBatchNumber ||
              this.HostBatchNumber != null &&
              this.HostBatchNumber.Equals(input.HostBatchNumber)
          ) && 
          (
              this.PhoneCompanyIdentification == input.PhoneCompanyIdentification ||
              this.PhoneCompanyIdentification != null &&
              this.PhoneCompanyIdentification.Equals(input.PhoneCompanyIdentification)
          ) && 
          (
              this.PhoneCompanyDescription == input.PhoneCompanyDescription ||
              this.PhoneCompanyDescription != null &&
              this.PhoneCompanyDescription.Equals(input.PhoneCompanyDescription)
          ) && 
          (
              this.CustomerPhone == input.CustomerPhone ||
              this.CustomerPhone != null &&
              this.CustomerPhone.Equals(input.CustomerPhone)
          ) && 
          (
              this.OperationCode == input.OperationCode ||
              this.OperationCode != null &&
              this.OperationCode.Equals(input.OperationCode)
          ) && 
          (
              this.IssuerEntity == input.IssuerEntity ||
              this.IssuerEntity != null &&
              this.IssuerEntity.Equals(input.IssuerEntity)
          ) && 
          (
              this.LastContractVersionAvailable == input.LastContractVersionAvailable ||
              this.LastContractVersionAvailable != null &&
              this.LastContractVersionAvailable.Equals(input.LastContractVersionAvailable)
          ) && 
          (
              this.ContractVersion == input.ContractVersion ||
              this.ContractVersion != null &&
              this.ContractVersion.Equals(input.ContractVersion)
          ) && 
          (
              this.ResponseActions == input.ResponseActions ||
              this.ResponseActions != null &&
              this.ResponseActions.Equals(input.ResponseActions)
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
      // The running product overflows after only a few non-null properties; unchecked lets it wrap
      // silently instead of throwing when the project is compiled with overflow checking on.
      unchecked // Overflow is fine, just wrap
      {
        // The hash starts at 41 and, for each non-null property in declaration order, becomes hash
        // * 59 + that property's hash. Example: with only ResultCode = 3 set, the result is 41 *
        // 59 + 3 = 2422, because an int hashes to its own value. Because each step multiplies by
        // 59, the same values placed in different properties usually give different results.
        int hash = 41;
        // Null properties are skipped entirely rather than mixed in as 0, so an instance with
        // every property null hashes to exactly 41.
        if (this.ResultCode != null)
          hash = hash * 59 + this.ResultCode.GetHashCode();
        // String hash codes come from string.GetHashCode, which on .NET Core is randomized per
        // process, so this method's result must not be stored or compared across runs.
        if (this.ResultMessage != null)
          hash = hash * 59 + this.ResultMessage.GetHashCode();
        if (this.HostResultCode != null)
          hash = hash * 59 + this.HostResultCode.GetHashCode();
        if (this.HostResultMessage != null)
          hash = hash * 59 + this.HostResultMessage.GetHashCode();
        // A nullable enum hashes like its underlying int, so TransactionResponseType CtlsReturn
        // adds 1, and CardType D would add 2.
        if (this.TransactionResponseType != null)
          hash = hash * 59 + this.TransactionResponseType.GetHashCode();
        if (this.Session != null)
          hash = hash * 59 + this.Session.GetHashCode();
        if (this.TransactionDate != null)
          hash = hash * 59 + this.TransactionDate.GetHashCode();
        if (this.TransactionTime != null)
          hash = hash * 59 + this.TransactionTime.GetHashCode();
        if (this.CardType != null)
          hash = hash * 59 + this.CardType.GetHashCode();
        if (this.CardTypeDescription != null)
          hash = hash * 59 + this.CardTypeDescription.GetHashCode();
        if (this.PaymentMethodDescription != null)
          hash = hash * 59 + this.PaymentMethodDescription.GetHashCode();
        if (this.MerchantPaymentMethodID != null)
          hash = hash * 59 + this.MerchantPaymentMethodID.GetHashCode();
        if (this.MerchantPaymentMethodType != null)
          hash = hash * 59 + this.MerchantPaymentMethodType.GetHashCode();
        // The cashback flag contributes its underlying value (1 for _0, 2 for _1), not the digit
        // it serializes as.
        if (this.MerchantPaymentMethodSupportsCashback != null)
          hash = hash * 59 + this.MerchantPaymentMethodSupportsCashback.GetHashCode();
        if (this.CardNumber != null)
          hash = hash * 59 + this.CardNumber.GetHashCode();
        if (this.CardInputMode != null)
          hash = hash * 59 + this.CardInputMode.GetHashCode();
        if (this.CardInputModeDescription != null)
          hash = hash * 59 + this.CardInputModeDescription.GetHashCode();
        if (this.HostAuthorizationCode != null)
          hash = hash * 59 + this.HostAuthorizationCode.GetHashCode();
        if (this.HostTicketNumber != null)
          hash = hash * 59 + this.HostTicketNumber.GetHashCode();
        if (this.TransactionCurrencySymbol != null)
          hash = hash * 59 + this.TransactionCurrencySymbol.GetHashCode();
        // Decimal amounts hash by value, matching the value comparison Equals uses for them.
        if (this.TransactionAmount != null)
          hash = hash * 59 + this.TransactionAmount.GetHashCode();
        if (this.AccountType != null)
          hash = hash * 59 + this.AccountType.GetHashCode();
        if (this.AccountTypeDescription != null)
          hash = hash * 59 + this.AccountTypeDescription.GetHashCode();
        if (this.TransactionFacilitiesType != null)
          hash = hash * 59 + this.TransactionFacilitiesType.GetHashCode();
        if (this.TransactionInstallments != null)
          hash = hash * 59 + this.TransactionInstallments.GetHashCode();
        if (this.HostMerchantIdentification != null)
          hash = hash * 59 + this.HostMerchantIdentification.GetHashCode();
        if (this.HostTerminalIdentification != null)
          hash = hash * 59 + this.HostTerminalIdentification.GetHashCode();
        if (this.TerminalIdentification != null)
          hash = hash * 59 + this.TerminalIdentification.GetHashCode();
        if (this.OriginalTicketNumber != null)
          hash = hash * 59 + this.OriginalTicketNumber.GetHashCode();
        if (this.TransactionCashbackAmount != null)
          hash = hash * 59 + this.TransactionCashbackAmount.GetHashCode();
        if (this.OriginalDate != null)
          hash = hash * 59 + this.OriginalDate.GetHashCode();
        if (this.ReceiptNumber != null)
          hash = hash * 59 + this.ReceiptNumber.GetHashCode();
        if (this.HostIdentification != null)
          hash = hash * 59 + this.HostIdentification.GetHashCode();
        if (this.HostBatchNumber != null)
          hash = hash * 59 + this.HostBatchNumber.GetHashCode();
        if (this.PhoneCompanyIdentification != null)
          hash = hash * 59 + this.PhoneCompanyIdentification.GetHashCode();
        if (this.PhoneCompanyDescription != null)
          hash = hash * 59 + this.PhoneCompanyDescription.GetHashCode();
        // All properties are mutable, so changing any of them after the object is placed in a
        // HashSet or used as a dictionary key changes this hash and the object can no longer be
        // found there.
        if (this.CustomerPhone != null)
          hash = hash * 59 + this.CustomerPhone.GetHashCode();
        if (this.OperationCode != null)
          hash = hash * 59 + this.OperationCode.GetHashCode();
        if (this.IssuerEntity != null)
          hash = hash * 59 + this.IssuerEntity.GetHashCode();
        if (this.LastContractVersionAvailable != null)
          hash = hash * 59 + this.LastContractVersionAvailable.GetHashCode();
        if (this.ContractVersion != null)
          hash = hash * 59 + this.ContractVersion.GetHashCode();
        // The last scalar property mixed in; the promotional-message list follows and is hashed
        // element by element rather than by its reference.
        if (this.ResponseActions != null)
          hash = hash * 59 + this.ResponseActions.GetHashCode();
        // This combines the hash codes of the list's elements, in order.
        if (this.TransactionPromotionalMessage != null)
          foreach (var message in this.TransactionPromotionalMessage)
            hash = hash * 59 + (message != null ? message.GetHashCode() : 0);
        // Equal instances always produce the same value because both methods read the same
        // properties; a null list and an empty list both add nothing here, so those two cases hash
        // alike even though Equals treats them as different.
        return hash;
      }
    }

    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    /// <param name="validationContext">Validation context</param>
    /// <returns>Validation Result</returns>
    IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
      // Validate is an explicit interface implementation and an iterator: it must be reached
      // through an IValidatableObject reference, for example by Validator.TryValidateObject, and
      // its checks run lazily as the results are enumerated. Every string rule is skipped when the
      // property is null, so absent fields are always valid. ResultMessage is accepted at 1 to 100
      // characters inclusive; a 101-character message yields the first result below.
      if (this.ResultMessage != null && this.ResultMessage.Length > 100)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
      // An empty string is the only value that fails this lower bound; since the upper and lower
      // checks cannot both be true, at most one result is produced per property.
      if (this.ResultMessage != null && this.ResultMessage.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });

      // HostResultMessage is accepted at 1 to 50 characters inclusive; 51 characters yields this
      // result.
      if (this.HostResultMessage != null && this.HostResultMessage.Length > 50)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be less than 50.", new [] { "HostResultMessage" });
      // The empty string fails here, exactly as for ResultMessage.
      if (this.HostResultMessage != null && this.HostResultMessage.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostResultMessage, length must be greater than 1.", new [] { "HostResultMessage" });

      // Session is an int?, and C# lifted comparisons return false when it is null, so a null
      // Session passes both checks without a null test. Accepted values are 1 to 65535 inclusive;
      // 65536 fails here.
      if (this.Session > 65535)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
      // Zero and every negative value fail this lower bound; for example Session = 0 yields this
      // single result.
      if (this.Session < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });

      // TransactionDate must be exactly 10 characters long when present; only the length is
      // checked, not the characters or their format.
      if (this.TransactionDate != null && this.TransactionDate.Length > 10)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be less than 10.", new [] { "TransactionDate" });
      // A 9-character date fails here and an 11-character one fails the check above, so a wrong
      // length always yields exactly one result.
      if (this.TransactionDate != null && this.TransactionDate.Length < 10)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionDate, length must be greater than 10.", new [] { "TransactionDate" });

      // TransactionTime must be exactly 8 characters long when present; content is not inspected.
      if (this.TransactionTime != null && this.TransactionTime.Length > 8)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be less than 8.", new [] { "TransactionTime" });
      // Shorter time strings, including the empty string, fail this check.
      if (this.TransactionTime != null && this.TransactionTime.Length < 8)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionTime, length must be greater than 8.", new [] { "TransactionTime" });

      // PaymentMethodDescription is accepted at 1 to 12 characters inclusive.
      if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
      if (this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });

      // MerchantPaymentMethodID is accepted at 1 to 4 characters, so "1234" passes and "12345"
      // fails.
      if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
      if (this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });

      // MerchantPaymentMethodType follows the same 1 to 4 character range as the ID.
      if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
      if (this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });

      // CardNumber is accepted at 13 to 20 characters; a 12-character number fails the lower check
      // below and a 21-character one fails here. The digits themselves are not checked.
      if (this.CardNumber != null && this.CardNumber.Length > 20)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
      // A non-null empty card number also falls under this lower bound and yields this result.
      if (this.CardNumber != null && this.CardNumber.Length < 13)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });

      // HostAuthorizationCode has only an upper limit of 6 characters, so the empty string passes
      // validation for this property.
      if (this.HostAuthorizationCode != null && this.HostAuthorizationCode.Length > 6)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostAuthorizationCode, length must be less than 6.", new [] { "HostAuthorizationCode" });

      // TransactionCurrencySymbol is accepted at 1 to 3 characters.
      if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length > 3)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be less than 3.", new [] { "TransactionCurrencySymbol" });
      if (this.TransactionCurrencySymbol != null && this.TransactionCurrencySymbol.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionCurrencySymbol, length must be greater than 1.", new [] { "TransactionCurrencySymbol" });

      // Together with the next check this allows TransactionFacilitiesType only at exactly 1
      // character when present; "AB" fails here and "" fails below.
      if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
      if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });

      // HostMerchantIdentification is accepted at 1 to 15 characters.
      if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
      if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });

      // HostTerminalIdentification is accepted at 1 to 8 characters.
      if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length > 8)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be less than 8.", new [] { "HostTerminalIdentification" });
      if (this.HostTerminalIdentification != null && this.HostTerminalIdentification.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostTerminalIdentification, length must be greater than 1.", new [] { "HostTerminalIdentification" });

      // TerminalIdentification uses the same 1 to 8 character range as the host terminal
      // identifier, but the two are checked independently and need not match.
      if (this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
      if (this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });

      // OriginalDate must be exactly 10 characters when present, the same length rule as
      // TransactionDate.
      if (this.OriginalDate != null && this.OriginalDate.Length > 10)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
      if (this.OriginalDate != null && this.OriginalDate.Length < 10)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });

      // ReceiptNumber is a string accepted at 1 to 12 characters, so values with leading zeros
      // keep them.
      if (this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
      if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });

      // LastContractVersionAvailable is accepted at 5 to 11 characters; for example a 4-character
      // value fails the lower check below.
      if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
      if (this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });

      // ContractVersion uses the same 5 to 11 character range, checked on its own value only and
      // never compared with LastContractVersionAvailable.
      if (this.ContractVersion != null && this.ContractVersion.Length > 11)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
      if (this.ContractVersion != null && this.ContractVersion.Length < 5)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });

      // ResponseActions is accepted at 5 to 50 characters. Properties with no rule in this method,
      // namely the other integers, both decimals, all enums and the promotional-message list, are
      // never reported, whatever their values.
      if (this.ResponseActions != null && this.ResponseActions.Length > 50)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
      if (this.ResponseActions != null && this.ResponseActions.Length < 5)
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
    }
  }

}
