/*
 * Models the JSON body of a request to void a transaction. Callers build it through the public
 * constructor or object initializers, and ToJson hands it to Newtonsoft.Json, which uses the
 * DataMember names as JSON field names and writes enum values as the strings in their EnumMember
 * attributes. Every property is left out of the JSON while it holds its default, so unset strings,
 * null numbers and a zero enum produce no field at all. Equals and GetHashCode compare by value
 * across all fifteen properties, with the ticket list compared element by element in order. The
 * IValidatableObject implementation checks only string lengths and runs only when a caller invokes
 * it, for example through Validator.TryValidateObject.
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
    /// DataContract switches Newtonsoft.Json to opt-in mode, so only members carrying DataMember
    /// are serialized; a new property without that attribute would silently be left out of the
    /// JSON.
    /// </summary>
    [DataContract]
    public class VoidRequest : IEquatable<VoidRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum Void for value: Void
            /// </summary>
            [EnumMember(Value = "Void")]
            Void = 1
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
        /// Initializes a new instance of the <see cref="VoidRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected VoidRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VoidRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">transactionRequestType.</param>
        /// <param name="transactionCurrencyCode">transactionCurrencyCode.</param>
        /// <param name="transactionResolutionMode">transactionResolutionMode (default to TransactionResolutionModeEnum.Online).</param>
        /// <param name="transactionAmount">transactionAmount.</param>
        /// <param name="transactionInstallments">transactionInstallments.</param>
        /// <param name="originalTicketNumber">originalTicketNumber.</param>
        /// <param name="receiptNumber">receiptNumber.</param>
        /// <param name="cardAbbreviation">cardAbbreviation.</param>
        /// <param name="hostMerchantIdentification">hostMerchantIdentification.</param>
        /// <param name="merchantName">merchantName.</param>
        /// <param name="merchantCUIT">merchantCUIT.</param>
        /// <param name="ticketsToPrint">Can be Merchant, Customer or both.</param>
        /// <param name="deviceID">deviceID.</param>
        /// <param name="transactionFacilitiesType">transactionFacilitiesType.</param>
        /// <param name="userID">userID.</param>
        public VoidRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = null, TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, int? transactionInstallments = null, int? originalTicketNumber = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
        {
            // Deserialization goes through the protected parameterless constructor marked
            // JsonConstructor, so only this constructor applies the Online default; a deserialized
            // request without TransactionResolutionMode keeps 0, which is not a named member.
            // transactionRequestType also defaults to 0, and because of EmitDefaultValue=false it
            // is then left out of the JSON, so callers must pass Void explicitly for the field to
            // appear.
            this.TransactionRequestType = transactionRequestType;
            this.TransactionResolutionMode = transactionResolutionMode;
            // Stays null unless passed; null is omitted from the JSON, while _32 is written as
            // "32" and _840 as "840" through the EnumMember values.
            this.TransactionCurrencyCode = transactionCurrencyCode;
            // Nullable numbers stay null when not passed and are then left out of the JSON,
            // whereas an explicit 0 is written, because the default of a nullable type is null
            // rather than 0.
            this.TransactionAmount = transactionAmount;
            this.TransactionInstallments = transactionInstallments;
            this.OriginalTicketNumber = originalTicketNumber;
            this.ReceiptNumber = receiptNumber;
            this.CardAbbreviation = cardAbbreviation;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.MerchantName = merchantName;
            this.MerchantCUIT = merchantCUIT;
            // The caller's list is stored by reference, so later changes to that list show up in
            // this request, its JSON, its equality and its hash code; a request kept in a hash set
            // or dictionary should not have its list changed afterwards.
            this.TicketsToPrint = ticketsToPrint;
            this.DeviceID = deviceID;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            this.UserID = userID;
        }
        
        /// <summary>
        /// Gets or Sets TransactionAmount
        /// </summary>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Gets or Sets TransactionInstallments
        /// </summary>
        [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Gets or Sets OriginalTicketNumber
        /// </summary>
        [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
        public int? OriginalTicketNumber { get; set; }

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
            // Builds a multi-line, human-readable dump with one property per line, meant for logs
            // and debugging rather than for parsing.
            var sb = new StringBuilder();
            sb.Append("class VoidRequest {\n");
            // Enums are appended by member name, so TransactionCurrencyCode shows as _840 here
            // even though the JSON carries "840"; a null value appends nothing and leaves an empty
            // value after the label.
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
            // StringBuilder.Append(object) calls the list's ToString, which for List<T> returns
            // the type name, so this line shows the list's type rather than the Merchant or
            // Customer entries.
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
            // The indented output follows the DataMember names and drops default values. For
            // example, a request built with Void and transactionAmount 10.5m gives
            // TransactionRequestType "Void", TransactionResolutionMode "Online" from the
            // constructor default and TransactionAmount 10.5, and no other fields.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null both for a null argument and for any object that is not a
            // VoidRequest, and the typed overload turns null into false.
            return this.Equals(input as VoidRequest);
        }

        /// <summary>
        /// Returns true if VoidRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of VoidRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(VoidRequest input)
        {
            // Checked first because every clause below reads members of input.
            if (input == null)
                return false;

            // Each pair matches if == holds, which covers both null and equal values and compares
            // strings by content, or if the left value's Equals agrees; all fifteen pairs must
            // match. The TicketsToPrint clause uses SequenceEqual, so order matters: [Merchant,
            // Customer] differs from [Customer, Merchant], and a null list differs from an empty
            // one.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
                ) && 
                (
                    this.TransactionCurrencyCode == input.TransactionCurrencyCode ||
                    (this.TransactionCurrencyCode != null &&
                    this.TransactionCurrencyCode.Equals(input.TransactionCurrencyCode))
                ) && 
                (
                    this.TransactionResolutionMode == input.TransactionResolutionMode ||
                    (this.TransactionResolutionMode != null &&
                    this.TransactionResolutionMode.Equals(input.TransactionResolutionMode))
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
            // unchecked makes the repeated multiply-and-add wrap around instead of throwing when
            // the project is built with overflow checking turned on.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41, and each property that is set is folded in as hashCode * 59 + its
                // hash. Example: Void (hash 1), no currency and Online (hash 1), with every other
                // property null, gives 41 * 59 + 1 = 2420, then 2420 * 59 + 1 = 142781.
                int hashCode = 41;
                // A non-nullable enum is never null, so TransactionRequestType and
                // TransactionResolutionMode always contribute; an enum hashes to its underlying
                // number, for example 1 for Void.
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                // The nullable currency contributes only when it has a value, so a null currency
                // and a set one lead to different hash chains.
                if (this.TransactionCurrencyCode != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
                if (this.TransactionResolutionMode != null)
                    hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                if (this.OriginalTicketNumber != null)
                    hashCode = hashCode * 59 + this.OriginalTicketNumber.GetHashCode();
                // String hash codes can differ from one process to the next on modern .NET, so
                // these hash values are for in-memory collections only and should not be stored or
                // compared across runs.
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
                // Folds each ticket in list order, which matches the ordered SequenceEqual check
                // in Equals, so equal requests get equal hashes. A null list and an empty list
                // both add nothing and hash the same, which is allowed even though Equals treats
                // them as different.
                if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                        hashCode = hashCode * 59 + ticket.GetHashCode();
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                if (this.UserID != null)
                    hashCode = hashCode * 59 + this.UserID.GetHashCode();
                // Both enum properties always contribute, so even a request with every nullable
                // property unset goes through at least two folding steps.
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
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // The method is an iterator, so checks run only as the caller enumerates the
                // results, and each failure yields its own result naming the property.
                // ReceiptNumber passes at lengths 1 to 12: 12 characters pass and 13 fail here. A
                // null value skips both checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // Length < 1 means only the empty string reaches this result; whitespace such as "
                // " has length 1 and passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if (this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation passes at one or two characters; "ABC" yields this result, ""
                // yields the one below.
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
                // HostMerchantIdentification passes at lengths 1 to 15, so 16 characters yield
                // this result.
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
                // MerchantName passes at lengths 1 to 30, so 31 characters yield this result.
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
                // MerchantCUIT passes at lengths 1 to 28, so 29 characters yield this result.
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
                // Because the upper and lower bounds are both 1, TransactionFacilitiesType must be
                // exactly one character: "AB" yields this result, "" yields the one below, and "A"
                // passes.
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
                // UserID passes at lengths 1 to 5, so 6 characters yield this result and "" yields
                // the one below.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if (this.UserID != null && this.UserID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // An empty sequence means the request passed. Numbers, enums and TicketsToPrint are
            // never checked here, so a negative TransactionAmount or a zero TransactionRequestType
            // still passes.
            yield break;
        }
    }

}
