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
  /// RedemptionResponseQRData
  /// </summary>
  [DataContract]
  public class RedemptionResponseQRData : IEquatable<RedemptionResponseQRData>, IValidatableObject
  { 
           
    /// <summary>
    /// Every argument is optional, so an instance built with no arguments has all six fields null,
    /// and each null field is left out of the JSON because EmitDefaultValue is false.
    /// </summary>
    public RedemptionResponseQRData(string transactionStatus = null, string transactionID = null, string transactionType = null, string walletId = null, string walletName = null, string debinID = null)
    {
      this.TransactionStatus = transactionStatus;
      this.TransactionID = transactionID;
      this.TransactionType = transactionType;
      this.WalletId = walletId;
      this.WalletName = walletName;
      this.DebinID = debinID;
    }
    
    /// <summary>
    /// Returns code of the transaction 
    /// </summary>
    /// <value>Returns code of the transaction </value>
    [DataMember(Name="TransactionStatus", EmitDefaultValue=false)]
    public string TransactionStatus { get; set; }


    /// <summary>
    /// Returns transaction ID
    /// </summary>
    /// <value>Returns transaction ID</value>
    [DataMember(Name="TransactionID", EmitDefaultValue=false)]
    public string TransactionID { get; set; }


    /// <summary>
    /// Returns transaction type
    /// </summary>
    /// <value>Returns transaction type</value>
    [DataMember(Name="TransactionType", EmitDefaultValue=false)]
    public string TransactionType { get; set; }


    /// <summary>
    /// Returns ID of wallet used and configured on teller side
    /// </summary>
    /// <value>Returns ID of wallet used and configured on teller side</value>
    [DataMember(Name="WalletId", EmitDefaultValue=false)]
    public string WalletId { get; set; }


    /// <summary>
    /// Returns name of wallet, it is configured on teller side
    /// </summary>
    /// <value>Returns name of wallet, it is configured on teller side</value>
    [DataMember(Name="WalletName", EmitDefaultValue=false)]
    public string WalletName { get; set; }


    /// <summary>
    /// Only for DEBIN transactions. Returns DEBIN ID 
    /// </summary>
    /// <value>Only for DEBIN transactions. Returns DEBIN ID </value>
    [DataMember(Name="DebinID", EmitDefaultValue=false)]
    public string DebinID { get; set; }

    
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      // The field values are written as they stand, so a null field prints as an empty value after
      // its label and the line is still present.
      var sb = new StringBuilder();
      sb.Append("class RedemptionResponseQRData {\n");
      sb.Append("  TransactionStatus: ").Append(TransactionStatus).Append("\n");
      sb.Append("  TransactionID: ").Append(TransactionID).Append("\n");
      sb.Append("  TransactionType: ").Append(TransactionType).Append("\n");
      sb.Append("  WalletId: ").Append(WalletId).Append("\n");
      sb.Append("  WalletName: ").Append(WalletName).Append("\n");
      sb.Append("  DebinID: ").Append(DebinID).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson()
    {
      // Indented formatting is for readability only. Fields that are null are omitted from the
      // output because of their DataMember settings.
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
      // The "as" cast gives null for a null argument or any other type, and the typed overload
      // then returns false.
      return this.Equals(input as RedemptionResponseQRData);
    }

    /// <summary>
    /// Returns true if RedemptionResponseQRData instances are equal
    /// </summary>
    /// <param name="input">Instance of RedemptionResponseQRData to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(RedemptionResponseQRData input)
    {
      // A null input is never equal, even when every field of this instance is null.
      if (input == null)
        return false;

      // Each field matches when both sides are null or the strings are equal by ordinal,
      // case-sensitive comparison. All six must match.
      return 
        (
          this.TransactionStatus == input.TransactionStatus ||
          (this.TransactionStatus != null &&
          this.TransactionStatus.Equals(input.TransactionStatus))
        ) && 
        (
          this.TransactionID == input.TransactionID ||
          (this.TransactionID != null &&
          this.TransactionID.Equals(input.TransactionID))
        ) && 
        (
          this.TransactionType == input.TransactionType ||
          (this.TransactionType != null &&
          this.TransactionType.Equals(input.TransactionType))
        ) && 
        (
          this.WalletId == input.WalletId ||
          (this.WalletId != null &&
          this.WalletId.Equals(input.WalletId))
        ) && 
        (
          this.WalletName == input.WalletName ||
          (this.WalletName != null &&
          this.WalletName.Equals(input.WalletName))
        ) && 
        (
          this.DebinID == input.DebinID ||
          (this.DebinID != null &&
          this.DebinID.Equals(input.DebinID))
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The multiply-and-add chain can exceed int range, and unchecked lets it wrap instead of
      // throwing in a checked build.
      unchecked // Overflow is fine, just wrap
      {
        // Null fields are skipped rather than mixed in as zero. An all-null instance hashes to 41,
        // and one with only TransactionStatus set hashes to 41 * 59 + its hash, that is 2419 + h.
        int hashCode = 41;
        if (this.TransactionStatus != null)
          hashCode = hashCode * 59 + this.TransactionStatus.GetHashCode();
        if (this.TransactionID != null)
          hashCode = hashCode * 59 + this.TransactionID.GetHashCode();
        if (this.TransactionType != null)
          hashCode = hashCode * 59 + this.TransactionType.GetHashCode();
        if (this.WalletId != null)
          hashCode = hashCode * 59 + this.WalletId.GetHashCode();
        if (this.WalletName != null)
          hashCode = hashCode * 59 + this.WalletName.GetHashCode();
        if (this.DebinID != null)
          hashCode = hashCode * 59 + this.DebinID.GetHashCode();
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
      // TransactionStatus (string) maxLength
      if (this.TransactionStatus != null && this.TransactionStatus.Length > 40)
      {
        // The check rejects only lengths above 40, so a value of exactly 40 characters passes.
        // Null skips the check and an empty string passes.
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionStatus, length must be less than 40.", new [] { "TransactionStatus" });
      }

      // TransactionID (string) maxLength
      if (this.TransactionID != null && this.TransactionID.Length > 40)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionID, length must be less than 40.", new [] { "TransactionID" });
      }

      // TransactionType (string) maxLength
      if (this.TransactionType != null && this.TransactionType.Length > 40)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionType, length must be less than 40.", new [] { "TransactionType" });
      }

      // WalletId (string) maxLength
      if (this.WalletId != null && this.WalletId.Length > 40)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WalletId, length must be less than 40.", new [] { "WalletId" });
      }

      // WalletName (string) maxLength
      if (this.WalletName != null && this.WalletName.Length > 40)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WalletName, length must be less than 40.", new [] { "WalletName" });
      }

      // DebinID (string) maxLength
      if (this.DebinID != null && this.DebinID.Length > 40)
      {
        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DebinID, length must be less than 40.", new [] { "DebinID" });
      }

      // Because this is an iterator, every over-length field yields its own result and the caller
      // sees all of them, not just the first.
      yield break;
    }
  }

}
