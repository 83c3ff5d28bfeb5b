using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{ 
  /// <summary>
  /// ReturnRequest
  /// </summary>
  [DataContract]
  public class ReturnRequest : IEquatable<ReturnRequest>, IValidatableObject
  { 
    /// <summary>
    /// Returns type of transaction
    /// </summary>
    /// <value>Returns type of transaction</value>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TransactionRequestTypeEnum
    {
      /// <summary>
      /// Enum Return for value: Return
      /// </summary>
      [EnumMember(Value = "Return")]
      Return = 1
    }

    /// <summary>
    /// Returns type of transaction
    /// </summary>
    /// <value>Returns type of transaction</value>
    [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
    public TransactionRequestTypeEnum TransactionRequestType { get; set; }
    /// <summary>
    /// Returns currency code of transaction amount / installment amount. It must be same as amount field of CPayment
    /// </summary>
    /// <value>Returns currency code of transaction amount / installment amount. It must be same as amount field of CPayment</value>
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
    /// Returns currency code of transaction amount / installment amount. It must be same as amount field of CPayment
    /// </summary>
    /// <value>Returns currency code of transaction amount / installment amount. It must be same as amount field of CPayment</value>
    [DataMember(Name="TransactionCurrencyCode", EmitDefaultValue=false)]
    public TransactionCurrencyCodeEnum? TransactionCurrencyCode { get; set; }
    /// <summary>
    /// Returns mode of transaction
    /// </summary>
    /// <value>Returns mode of transaction</value>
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
    /// Returns mode of transaction
    /// </summary>
    /// <value>Returns mode of transaction</value>
    [DataMember(Name="TransactionResolutionMode", EmitDefaultValue=false)]
    public TransactionResolutionModeEnum TransactionResolutionMode { get; set; }
    /// <summary>
    /// Returns needed types of ticket to be printed
    /// </summary>
    /// <value>Returns needed types of ticket to be printed</value>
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
    /// Returns needed types of ticket to be printed
    /// </summary>
    /// <value>Returns needed types of ticket to be printed</value>
    [DataMember(Name="TicketsToPrint", EmitDefaultValue=false)]
    public List<TicketsToPrintEnum> TicketsToPrint { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="ReturnRequest" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected ReturnRequest() { }
    /// <summary>
    /// The currency code, amount and other fields have no non-null default. The resolution mode
    /// alone defaults to Online.
    /// </summary>
    public ReturnRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = default(TransactionCurrencyCodeEnum?), TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = default(decimal?), int? transactionInstallments = default(int?), int? originalTicketNumber = default(int?), string originalDate = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
    {
      // The enum members start at 1, so the default request type is the value 0, which is not a
      // named member. With EmitDefaultValue false, a 0 value is left out of the JSON.
      this.TransactionRequestType = transactionRequestType;
      // When the caller passes nothing, Online is stored here. It is named member 1, so it is
      // written to the JSON.
      this.TransactionResolutionMode = transactionResolutionMode;
      // The currency code is nullable. When it is null, the field is dropped from the JSON. When
      // it is set, it serialises as the EnumMember text, such as "32" or "840", not as the
      // member's number.
      this.TransactionCurrencyCode = transactionCurrencyCode;
      this.TransactionAmount = transactionAmount;
      this.TransactionInstallments = transactionInstallments;
      this.OriginalTicketNumber = originalTicketNumber;
      this.OriginalDate = originalDate;
      this.ReceiptNumber = receiptNumber;
      this.CardAbbreviation = cardAbbreviation;
      this.HostMerchantIdentification = hostMerchantIdentification;
      this.MerchantName = merchantName;
      this.MerchantCUIT = merchantCUIT;
      // The tickets list is kept by reference, not copied. A null list drops the field from the
      // JSON, while an empty list still serialises.
      this.TicketsToPrint = ticketsToPrint;
      this.DeviceID = deviceID;
      this.TransactionFacilitiesType = transactionFacilitiesType;
      this.UserID = userID;
    }
    
    /// <summary>
    /// Returns transaction amount with no decimal point and two padding zeroes
    /// </summary>
    /// <value>Returns transaction amount with no decimal point and two padding zeroes</value>
    [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
    public decimal? TransactionAmount { get; set; }


    /// <summary>
    /// Returns the number of fees (cuotas) selected in the acquisition of the purchase
    /// </summary>
    /// <value>Returns the number of fees (cuotas) selected in the acquisition of the purchase</value>
    [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
    public int? TransactionInstallments { get; set; }


    /// <summary>
    /// Returns the ticket number of the original transaction
    /// </summary>
    /// <value>Returns the ticket number of the original transaction</value>
    [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
    public int? OriginalTicketNumber { get; set; }


    /// <summary>
    /// Returns the date of the original transaction in format YYYY-MM-DD, according to ISO8601
    /// </summary>
    /// <value>Returns the date of the original transaction in format YYYY-MM-DD, according to ISO8601</value>
    [DataMember(Name="OriginalDate", EmitDefaultValue=false)]
    public string OriginalDate { get; set; }


    /// <summary>
    /// Returns the internal identifier of the original transaction
    /// </summary>
    /// <value>Returns the internal identifier of the original transaction</value>
    [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
    public string ReceiptNumber { get; set; }


    /// <summary>
    /// Returns card abbreviation. If the user does not know the card abbreviation, you must send in empty
    /// </summary>
    /// <value>Returns card abbreviation. If the user does not know the card abbreviation, you must send in empty</value>
    [DataMember(Name="CardAbbreviation", EmitDefaultValue=false)]
    public string CardAbbreviation { get; set; }


    /// <summary>
    /// Returns host merchant identification
    /// </summary>
    /// <value>Returns host merchant identification</value>
    [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
    public string HostMerchantIdentification { get; set; }


    /// <summary>
    /// Returns merchant name
    /// </summary>
    /// <value>Returns merchant name</value>
    [DataMember(Name="MerchantName", EmitDefaultValue=false)]
    public string MerchantName { get; set; }


    /// <summary>
    /// Returns merchant CUIT
    /// </summary>
    /// <value>Returns merchant CUIT</value>
    [DataMember(Name="MerchantCUIT", EmitDefaultValue=false)]
    public string MerchantCUIT { get; set; }


    /// <summary>
    /// Returns unique identifier of device
    /// </summary>
    /// <value>Returns unique identifier of device</value>
    [DataMember(Name="DeviceID", EmitDefaultValue=false)]
    public string DeviceID { get; set; }


    /// <summary>
    /// Returns transaction facilities type.
    /// </summary>
    /// <value>Returns transaction facilities type.</value>
    [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
    public string TransactionFacilitiesType { get; set; }


    /// <summary>
    /// Returns unique identifier of user
    /// </summary>
    /// <value>Returns unique identifier of user</value>
    [DataMember(Name="UserID", EmitDefaultValue=false)]
    public string UserID { get; set; }

    
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      // Enum values print by member name, and nullable values that are null print as empty.
      // TicketsToPrint is appended through the list's own ToString.
      var sb = new StringBuilder();
      sb.Append("class ReturnRequest {\n");
      sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
      sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
      sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
      sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
      sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
      sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
      sb.Append("  OriginalDate: ").Append(OriginalDate).Append("\n");
      sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
      sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
      sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
      sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
      sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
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
      // Every enum field, along with the TicketsToPrint entries, goes out as its EnumMember
      // string, which comes from the converter on each enum.
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
      // A null argument or one of another type becomes null here, so the result is false.
      return this.Equals(input as ReturnRequest);
    }

    /// <summary>
    /// Returns true if ReturnRequest instances are equal
    /// </summary>
    /// <param name="input">Instance of ReturnRequest to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ReturnRequest input)
    {
      // A null input is never equal to this instance.
      if (input == null)
        return false;

      // The two non-nullable enums compare directly. The nullable fields match when both are null
      // or both hold equal values. TicketsToPrint needs the same items in the same order, and a
      // null list never equals an empty one. Strings compare by ordinal, case-sensitive
      // comparison.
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
          this.TransactionInstallments == input.TransactionInstallments ||
          (this.TransactionInstallments != null &&
          this.TransactionInstallments.Equals(input.TransactionInstallments))
        ) && 
        (
          this.OriginalTicketNumber == input.OriginalTicketNumber ||
          (this.OriginalTicketNumber != null &&
          this.OriginalTicketNumber.Equals(input.OriginalTicketNumber))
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
      // The long multiply-and-add chain wraps on overflow instead of throwing.
      unchecked // Overflow is fine, just wrap
      {
        // With all nullable fields null and both enums at 0, the result is (41 * 59 + 0) * 59 + 0,
        // which is 142721.
        int hashCode = 41;
        // The non-nullable enums always add to the hash, while each null nullable field is
        // skipped.
        hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
        if (this.TransactionCurrencyCode != null)
          hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
        hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
        if (this.TransactionAmount != null)
          hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
        if (this.TransactionInstallments != null)
          hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
        if (this.OriginalTicketNumber != null)
          hashCode = hashCode * 59 + this.OriginalTicketNumber.GetHashCode();
        if (this.OriginalDate != null)
          hashCode = hashCode * 59 + this.OriginalDate.GetHashCode();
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
        if (this.TicketsToPrint != null)
          foreach (var ticket in this.TicketsToPrint)
            hashCode = hashCode * 59 + ticket.GetHashCode();
        if (this.DeviceID != null)
          hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
        if (this.TransactionFacilitiesType != null)
          hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
        if (this.UserID != null)
          hashCode = hashCode * 59 + this.UserID.GetHashCode();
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
      // OriginalDate (string) maxLength
      if (this.OriginalDate != null && this.OriginalDate.Length > 10)
      {
        // Together with the minimum check below, this means a set OriginalDate must be exactly 10
        // characters long, the length of a YYYY-MM-DD date. Only the length is checked, not the
        // format.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
      }

      // OriginalDate (string) minLength
      if (this.OriginalDate != null && this.OriginalDate.Length < 10)
      {
        // When a date is too short it fails only this check, and when it is too long it fails only
        // the one above, so at most one result comes back for this field.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });
      }

      // ReceiptNumber (string) maxLength
      if (this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
      {
        // A set ReceiptNumber must be between 1 and 12 characters, counting both ends. A value of
        // exactly 12 passes.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
      }

      // ReceiptNumber (string) minLength
      if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
      {
        // An empty string fails here, while null skips both checks.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
      }

      // CardAbbreviation (string) maxLength
      if (this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
      {
        // A set CardAbbreviation must be 1 or 2 characters long. Null skips the checks, but an
        // empty string fails the minimum check below.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
      }

      // CardAbbreviation (string) minLength
      if (this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
      }

      // HostMerchantIdentification (string) maxLength
      if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
      {
        // A set HostMerchantIdentification must be between 1 and 15 characters, counting both
        // ends.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
      }

      // HostMerchantIdentification (string) minLength
      if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
      }

      // MerchantName (string) maxLength
      if (this.MerchantName != null && this.MerchantName.Length > 30)
      {
        // A set MerchantName must be between 1 and 30 characters, counting both ends.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
      }

      // MerchantName (string) minLength
      if (this.MerchantName != null && this.MerchantName.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
      }

      // MerchantCUIT (string) maxLength
      if (this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
      {
        // A set MerchantCUIT must be between 1 and 28 characters, counting both ends.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
      }

      // MerchantCUIT (string) minLength
      if (this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
      }

      // TransactionFacilitiesType (string) maxLength
      if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
      {
        // Together with the minimum check below, this means a set TransactionFacilitiesType must
        // be exactly one character long.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
      }

      // TransactionFacilitiesType (string) minLength
      if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
      }

      // UserID (string) maxLength
      if (this.UserID != null && this.UserID.Length > 5)
      {
        // A set UserID must be between 1 and 5 characters, counting both ends.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
      }

      // UserID (string) minLength
      if (this.UserID != null && this.UserID.Length < 1)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
      }

      // Being an iterator, this reports every failing field rather than only the first. Numeric
      // fields, enums and the tickets list have no checks.
      yield break;
    }
  }

}
