/*
 * Models a buy-with-cashback transaction request as a JSON payload. The [DataContract] and
 * [DataMember] attributes let Newtonsoft.Json serialize only the listed properties under the given
 * names, and EmitDefaultValue=false leaves out null or default values. StringEnumConverter writes
 * each enum as its EnumMember text. The constructor copies its arguments into the properties
 * without checking them, so the length rules apply only when IValidatableObject.Validate is
 * enumerated. Equals and GetHashCode cover the same fifteen properties, with TicketsToPrint
 * handled element by element, so instances can act as hash keys while they stay unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model {
   /// <summary>
   /// BuyWithCashbackRequest
   /// </summary>
  [DataContract]
  public class BuyWithCashbackRequest :  IEquatable<BuyWithCashbackRequest>, IValidatableObject
  {
    /// <summary>
    /// Defines TransactionRequestType
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TransactionRequestTypeEnum
    {
      /// <summary>
      /// Enum BuyWithCashback for value: BuyWithCashback
      /// </summary>
      [EnumMember(Value = "BuyWithCashback")]
      BuyWithCashback = 1

    }

    /// <summary>
    /// Gets or Sets TransactionRequestType
    /// </summary>
    [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
    public TransactionRequestTypeEnum TransactionRequestType { get; set; }

      /// <summary>
    /// Defines TransactionCurrencyCode
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TransactionCurrencyCodeEnum
    {
      /// <summary>
      /// Enum _32 for value: 32
      /// </summary>
      [EnumMember(Value = "32")]
      _32 = 1,

    /// <summary>
    /// Enum _840 for value: 840
    /// </summary>
    [EnumMember(Value = "840")]
    _840 = 2
    }

    /// <summary>
    /// Gets or Sets TransactionCurrencyCode
    /// </summary>
    [DataMember(Name="TransactionCurrencyCode", EmitDefaultValue=false)]
    public TransactionCurrencyCodeEnum? TransactionCurrencyCode { get; set; }

      /// <summary>
    /// Defines TransactionResolutionMode
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TransactionResolutionModeEnum
    {
      /// <summary>
      /// Enum Online for value: Online
      /// </summary>
      [EnumMember(Value = "Online")]
      Online = 1,

    /// <summary>
    /// Enum Offline for value: Offline
    /// </summary>
    [EnumMember(Value = "Offline")]
    Offline = 2
    }

    /// <summary>
    /// Gets or Sets TransactionResolutionMode
    /// </summary>
    [DataMember(Name="TransactionResolutionMode", EmitDefaultValue=false)]
    public TransactionResolutionModeEnum TransactionResolutionMode { get; set; }

      /// <summary>
    /// Defines TicketsToPrint
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TicketsToPrintEnum
    {
      /// <summary>
      /// Enum Merchant for value: Merchant
      /// </summary>
      [EnumMember(Value = "Merchant")]
      Merchant = 1,

    /// <summary>
    /// Enum Customer for value: Customer
    /// </summary>
    [EnumMember(Value = "Customer")]
    Customer = 2
    }

    /// <summary>
    /// Gets or Sets TicketsToPrint
    /// </summary>
    [DataMember(Name="TicketsToPrint", EmitDefaultValue=false)]
    public List<TicketsToPrintEnum> TicketsToPrint { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="BuyWithCashbackRequest" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected BuyWithCashbackRequest() { }
    /// <summary>
    /// Initializes a new instance of the <see cref="BuyWithCashbackRequest" /> class.
    /// </summary>
    /// <param name="TransactionRequestType">TransactionRequestType.</param>
    /// <param name="TransactionCurrencyCode">TransactionCurrencyCode.</param>
    /// <param name="TransactionResolutionMode">TransactionResolutionMode (default to TransactionResolutionModeEnum.Online).</param>
    /// <param name="TransactionAmount">TransactionAmount.</param>
    /// <param name="TransactionCashbackAmount">TransactionCashbackAmount.</param>
    /// <param name="TransactionInstallments">TransactionInstallments.</param>
    /// <param name="ReceiptNumber">ReceiptNumber.</param>
    /// <param name="CardAbbreviation">CardAbbreviation.</param>
    /// <param name="HostMerchantIdentification">HostMerchantIdentification.</param>
    /// <param name="MerchantName">MerchantName.</param>
    /// <param name="MerchantCUIT">MerchantCUIT.</param>
    /// <param name="TicketsToPrint">TicketsToPrint.</param>
    /// <param name="DeviceID">DeviceID.</param>
    /// <param name="TransactionFacilitiesType">TransactionFacilitiesType.</param>
    /// <param name="UserID">UserID.</param>
    public BuyWithCashbackRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = null, TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, decimal? transactionCashbackAmount = null, int? transactionInstallments = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
    {
      // With no first argument the request type stays at default(TransactionRequestTypeEnum),
      // which is 0 and matches no declared member. Because 0 is the type's default,
      // EmitDefaultValue=false then drops it from the JSON, so pass BuyWithCashback explicitly to
      // have it sent.
      this.TransactionRequestType = transactionRequestType;
      // Resolution mode defaults to Online (1), which is not the enum's default value, so it is
      // written to JSON for either declared member; only a value of 0 would be left out.
      this.TransactionResolutionMode = transactionResolutionMode;
      // Null means no currency and drops the field from JSON; _840 and _32 go out as the strings
      // "840" and "32" through their EnumMember values.
      this.TransactionCurrencyCode = transactionCurrencyCode;
      // Amounts are stored as given, and no sign or range check exists here or in Validate; null
      // leaves the field out of the JSON.
      this.TransactionAmount = transactionAmount;
      // Kept independently of TransactionAmount; no code in this class relates the two values.
      this.TransactionCashbackAmount = transactionCashbackAmount;
      // For int? the default is null, so null is omitted but 0 is still written.
      this.TransactionInstallments = transactionInstallments;
      // No length check happens here; Validate later accepts 1 to 12 characters, and null skips
      // its checks.
      this.ReceiptNumber = receiptNumber;
      // Validate accepts this only with 1 or 2 characters.
      this.CardAbbreviation = cardAbbreviation;
      // Validate accepts 1 to 15 characters.
      this.HostMerchantIdentification = hostMerchantIdentification;
      // Validate accepts 1 to 30 characters.
      this.MerchantName = merchantName;
      // Validate accepts 1 to 28 characters.
      this.MerchantCUIT = merchantCUIT;
      // The caller's list reference is stored, not a copy. Adding or removing tickets on that list
      // later changes this request's JSON, equality and hash code.
      this.TicketsToPrint = ticketsToPrint;
      // DeviceID has no rule in Validate, so any string, even an empty one, passes.
      this.DeviceID = deviceID;
      // Validate accepts only a single character here when the value is non-null.
      this.TransactionFacilitiesType = transactionFacilitiesType;
      // UserID must be 1 to 5 characters to pass Validate; null skips the check.
      this.UserID = userID;
    }
    
    /// <summary>
    /// Gets or Sets TransactionAmount
    /// </summary>
    [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
    public decimal? TransactionAmount { get; set; }

    /// <summary>
    /// Gets or Sets TransactionCashbackAmount
    /// </summary>
    [DataMember(Name="TransactionCashbackAmount", EmitDefaultValue=false)]
    public decimal? TransactionCashbackAmount { get; set; }

    /// <summary>
    /// Gets or Sets TransactionInstallments
    /// </summary>
    [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
    public int? TransactionInstallments { get; set; }

    /// <summary>
    /// Gets or Sets ReceiptNumber
    /// </summary>
    [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
    public string ReceiptNumber { get; set; }

    /// <summary>
    /// Gets or Sets CardAbbreviation
    /// </summary>
    [DataMember(Name="CardAbbreviation", EmitDefaultValue=false)]
    public string CardAbbreviation { get; set; }

    /// <summary>
    /// Gets or Sets HostMerchantIdentification
    /// </summary>
    [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
    public string HostMerchantIdentification { get; set; }

    /// <summary>
    /// Gets or Sets MerchantName
    /// </summary>
    [DataMember(Name="MerchantName", EmitDefaultValue=false)]
    public string MerchantName { get; set; }

    /// <summary>
    /// Gets or Sets MerchantCUIT
    /// </summary>
    [DataMember(Name="MerchantCUIT", EmitDefaultValue=false)]
    public string MerchantCUIT { get; set; }

    /// <summary>
    /// Gets or Sets DeviceID
    /// </summary>
    [DataMember(Name="DeviceID", EmitDefaultValue=false)]
    public string DeviceID { get; set; }

    /// <summary>
    /// Gets or Sets TransactionFacilitiesType
    /// </summary>
    [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
    public string TransactionFacilitiesType { get; set; }

    /// <summary>
    /// Gets or Sets UserID
    /// </summary>
    [DataMember(Name="UserID", EmitDefaultValue=false)]
    public string UserID { get; set; }
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      // Builds a readable dump with one property per line; it is not JSON, and ToJson gives the
      // serialized form.
      var sb = new StringBuilder();
      sb.Append("class BuyWithCashbackRequest {\n");
      // Enums are appended through their ToString, which gives the member name (for example
      // Online) rather than the EnumMember text.
      sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
      // A null currency appends nothing, leaving the line as "  TransactionCurrencyCode: "; a
      // value of 840 prints as _840.
      sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
      sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
      // Decimals are formatted with the current culture, so the decimal separator can differ
      // between machines.
      sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
      sb.Append("  TransactionCashbackAmount: ").Append(TransactionCashbackAmount).Append("\n");
      // Null installments append nothing after the label.
      sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
      sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
      sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
      sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
      sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
      sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
      // Appending the list calls List<T>.ToString, which yields the type name, so the individual
      // tickets do not appear in this output.
      sb.Append("  TicketsToPrint: ").Append(TicketsToPrint).Append("\n");
      sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
      sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
      sb.Append("  UserID: ").Append(UserID).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }
  
    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson()
    {
      // Output is indented. Enums go out as their EnumMember strings, and members that are null or
      // hold their type's default are omitted. The method is virtual, so a derived class can
      // change the result.
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
      // The as cast yields null for a null argument or any other type, and the typed overload
      // turns that into false; an instance of a derived class still passes the cast.
      return this.Equals(input as BuyWithCashbackRequest);
    }

    /// <summary>
    /// Returns true if BuyWithCashbackRequest instances are equal
    /// </summary>
    /// <param name="input">Instance of BuyWithCashbackRequest to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(BuyWithCashbackRequest input)
    {
      // The class declares no == operator, so this is a reference null check.
      if (input == null)
        return false;

      // Each clause first tries ==, which covers two nulls or equal values, then falls back to
      // Equals on a non-null left side. Strings compare ordinally and case-sensitively, so "ab"
      // and "AB" differ. For TicketsToPrint, both lists must be non-null and SequenceEqual needs
      // the same tickets in the same order: [Merchant, Customer] is not equal to [Customer,
      // Merchant], and null is not equal to an empty list.
      return 
        (
          this.TransactionRequestType == input.TransactionRequestType ||
          (this.TransactionRequestType.Equals(input.TransactionRequestType))
        ) && 
        (
          this.TransactionCurrencyCode == input.TransactionCurrencyCode ||
          (this.TransactionCurrencyCode != null &&
          this.TransactionCurrencyCode.Equals(input.TransactionCurrencyCode))
        ) && 
        (
          this.TransactionResolutionMode == input.TransactionResolutionMode ||
          (this.TransactionResolutionMode.Equals(input.TransactionResolutionMode))
        ) && 
        (
          this.TransactionAmount == input.TransactionAmount ||
          (this.TransactionAmount != null &&
          this.TransactionAmount.Equals(input.TransactionAmount))
        ) && 
        (
          this.TransactionCashbackAmount == input.TransactionCashbackAmount ||
          (this.TransactionCashbackAmount != null &&
          this.TransactionCashbackAmount.Equals(input.TransactionCashbackAmount))
        ) && 
        (
          this.TransactionInstallments == input.TransactionInstallments ||
          (this.TransactionInstallments != null &&
          this.TransactionInstallments.Equals(input.TransactionInstallments))
        ) && 
        (
          this.ReceiptNumber == input.ReceiptNumber ||
          (this.ReceiptNumber != null &&
          this.ReceiptNumber.Equals(input.ReceiptNumber))
        ) && 
        (
          this.CardAbbreviation == input.CardAbbreviation ||
          (this.CardAbbreviation != null &&
          this.CardAbbreviation.Equals(input.CardAbbreviation))
        ) && 
        (
          this.HostMerchantIdentification == input.HostMerchantIdentification ||
          (this.HostMerchantIdentification != null &&
          this.HostMerchantIdentification.Equals(input.HostMerchantIdentification))
        ) && 
        (
          this.MerchantName == input.MerchantName ||
          (this.MerchantName != null &&
          this.MerchantName.Equals(input.MerchantName))
        ) && 
        (
          this.MerchantCUIT == input.MerchantCUIT ||
          (this.MerchantCUIT != null &&
          this.MerchantCUIT.Equals(input.MerchantCUIT))
        ) && 
        (
          this.TicketsToPrint == input.TicketsToPrint ||
          this.TicketsToPrint != null &&
          input.TicketsToPrint != null &&
          this.TicketsToPrint.SequenceEqual(input.TicketsToPrint)
        ) && 
        (
          this.DeviceID == input.DeviceID ||
          (this.DeviceID != null &&
          this.DeviceID.Equals(input.DeviceID))
        ) && 
        (
          this.TransactionFacilitiesType == input.TransactionFacilitiesType ||
          (this.TransactionFacilitiesType != null &&
          this.TransactionFacilitiesType.Equals(input.TransactionFacilitiesType))
        ) && 
        (
          this.UserID == input.UserID ||
          (this.UserID != null &&
          this.UserID.Equals(input.UserID))
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The unchecked block keeps the repeated multiply-add from throwing even if the project
      // compiles with overflow checking on; results wrap modulo 2^32.
      unchecked // Overflow is fine, just wrap
      {
        // Seeds at 41, then folds each contributing property in as hashCode * 59 + its hash. With
        // BuyWithCashback (1), no currency and Online (1), this gives 41*59+1 = 2420, skips the
        // currency, then 2420*59+1 = 142781, before the remaining properties are mixed in.
        int hashCode = 41;
        
          // Both non-nullable enums are mixed in unconditionally, even when they hold 0.
          hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
        // Null members are skipped rather than hashed. Equal instances have nulls in the same
        // places, so they still produce equal hashes.
        if (this.TransactionCurrencyCode != null)
          hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
        
          hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
        if (this.TransactionAmount != null)
          hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
        if (this.TransactionCashbackAmount != null)
          hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
        if (this.TransactionInstallments != null)
          hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
        if (this.ReceiptNumber != null)
          hashCode = hashCode * 59 + this.ReceiptNumber.GetHashCode();
        if (this.CardAbbreviation != null)
          hashCode = hashCode * 59 + this.CardAbbreviation.GetHashCode();
        if (this.HostMerchantIdentification != null)
          hashCode = hashCode * 59 + this.HostMerchantIdentification.GetHashCode();
        if (this.MerchantName != null)
          hashCode = hashCode * 59 + this.MerchantName.GetHashCode();
        if (this.MerchantCUIT != null)
          hashCode = hashCode * 59 + this.MerchantCUIT.GetHashCode();
        // This mixes in the hash code of each element in order, in step with the element-wise
        // comparison in Equals.
        if (this.TicketsToPrint != null)
          foreach (var ticket in this.TicketsToPrint)
            hashCode = hashCode * 59 + ticket.GetHashCode();
        // Null and empty TicketsToPrint both add nothing in the loop above, so they hash alike
        // even though Equals tells them apart; this is allowed, because only equal objects must
        // share a hash.
        if (this.DeviceID != null)
          hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
        if (this.TransactionFacilitiesType != null)
          hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
        if (this.UserID != null)
          hashCode = hashCode * 59 + this.UserID.GetHashCode();
        // The hash reads mutable properties, so changing one after the instance is placed in a
        // hash-based collection leaves it filed under the old hash.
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
      // ReceiptNumber (string) maxLength
      if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
      {
        // The checks run lazily as the caller enumerates, and each failure is yielded separately
        // and tagged with its property name. The bound is inclusive: 12 characters pass and 13
        // fail.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
      }

      // ReceiptNumber (string) minLength
      if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
      {
        // Only the empty string has a length below 1, so this rejects "" while null skips both
        // ReceiptNumber checks.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
      }

      // CardAbbreviation (string) maxLength
      if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
      {
        // "AB" passes, while "ABC" (3 characters) fails here.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
      }

      // CardAbbreviation (string) minLength
      if(this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
      {
        // Together with the check above, a non-null value must be 1 or 2 characters long.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
      }

      // HostMerchantIdentification (string) maxLength
      if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
      {
        // 15 characters pass and 16 fail.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
      }

      // HostMerchantIdentification (string) minLength
      if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
      {
        // Rejects only the empty string; null is skipped.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
      }

      // MerchantName (string) maxLength
      if(this.MerchantName != null && this.MerchantName.Length > 30)
      {
        // Values of 31 or more characters fail.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
      }

      // MerchantName (string) minLength
      if(this.MerchantName != null && this.MerchantName.Length < 1)
      {
        // Rejects only the empty string.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
      }

      // MerchantCUIT (string) maxLength
      if(this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
      {
        // 28 characters is the largest length allowed.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
      }

      // MerchantCUIT (string) minLength
      if(this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
      {
        // Rejects only the empty string.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
      }

      // TransactionFacilitiesType (string) maxLength
      if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
      {
        // Any length above 1 fails and the next check rejects the empty string, so only null or a
        // single character is accepted.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
      }

      // TransactionFacilitiesType (string) minLength
      if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
      {
        // For a non-null value, this fires only on "".
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
      }

      // UserID (string) maxLength
      if(this.UserID != null && this.UserID.Length > 5)
      {
        // "12345" passes, while "123456" fails.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
      }

      // UserID (string) minLength
      if(this.UserID != null && this.UserID.Length < 1)
      {
        // Within each property, the max and min checks exclude each other, so one value yields at
        // most one result per property.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
      }

      // If nothing was yielded, the sequence is empty, which means no rule was broken.
      yield break;
    }
  }
}
