/*
 * Models a request whose type value is written as CtlsReturn, and carries it to and from JSON
 * through Newtonsoft.Json. Values arrive either through the public constructor or through
 * deserialization, which uses the protected parameterless constructor. On output, each property is
 * written under its DataMember name, nulls and defaults are left out, and enums are written as
 * their EnumMember strings. Equals and GetHashCode read the same sixteen properties, and both
 * treat the ticket list by element and in order, so the two agree when instances are used as keys.
 * IValidatableObject.Validate applies the string length rules separately from construction, so an
 * instance can hold values that validation would reject.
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

namespace IO.Swagger.Model
{
    /// <summary>
    /// CtlsReturnRequest
    /// </summary>
    [DataContract]
    public class CtlsReturnRequest :  IEquatable<CtlsReturnRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TicketsToPrint
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TicketsToPrintEnum
        {
            
            /// <summary>
            /// Enum TicketsToPrintEnum for Merchant
            /// </summary>
            [EnumMember(Value = "Merchant")]
            Merchant = 1,
            
            /// <summary>
            /// Enum TicketsToPrintEnum for Customer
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
        /// Defines TransactionCurrencyCode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionCurrencyCodeEnum
        {
            /// <summary>
            /// Enum TransactionCurrencyCodeEnum for _32
            /// </summary>
            [EnumMember(Value = "32")]
            _32 = 1,
            
            /// <summary>
            /// Enum TransactionCurrencyCodeEnum for _840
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
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum TransactionRequestTypeEnum for CtlsReturn
            /// </summary>
            [EnumMember(Value = "CtlsReturn")]
            CtlsReturn = 1

        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum TransactionRequestType { get; set; }

        /// <summary>
        /// Defines TransactionResolutionMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResolutionModeEnum
        {
            /// <summary>
            /// Enum TransactionResolutionModeEnum for Online
            /// </summary>
            [EnumMember(Value = "Online")]
            Online = 1,
            
            /// <summary>
            /// Enum TransactionResolutionModeEnum for Offline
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
        /// Initializes a new instance of the <see cref="CtlsReturnRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CtlsReturnRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsReturnRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType (required).</param>
        /// <param name="transactionCurrencyCode">TransactionCurrencyCode.</param>
        /// <param name="transactionResolutionMode">TransactionResolutionMode (default to TransactionResolutionModeEnum.Online).</param>
        /// <param name="transactionAmount">TransactionAmount.</param>
        /// <param name="transactionInstallments">TransactionInstallments.</param>
        /// <param name="originalTicketNumber">OriginalTicketNumber.</param>
        /// <param name="originalDate">OriginalDate.</param>
        /// <param name="receiptNumber">ReceiptNumber.</param>
        /// <param name="cardAbbreviation">CardAbbreviation.</param>
        /// <param name="hostMerchantIdentification">HostMerchantIdentification.</param>
        /// <param name="merchantName">MerchantName.</param>
        /// <param name="merchantCUIT">MerchantCUIT.</param>
        /// <param name="ticketsToPrint">TicketsToPrint.</param>
        /// <param name="deviceID">DeviceID.</param>
        /// <param name="transactionFacilitiesType">TransactionFacilitiesType.</param>
        /// <param name="userID">UserID.</param>
        public CtlsReturnRequest(TransactionRequestTypeEnum transactionRequestType = 0, TransactionCurrencyCodeEnum? transactionCurrencyCode = null, TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, int? transactionInstallments = null, int? originalTicketNumber = null, string originalDate = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
        {
            // Assigns each argument straight to its property with no checks, so the length rules
            // in Validate are not applied here and a caller that needs them must run validation
            // itself. When only the first argument is given, TransactionResolutionMode becomes
            // Online and the other properties stay null.
            this.TransactionRequestType = transactionRequestType;
            this.TransactionResolutionMode = transactionResolutionMode;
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
            // Only the list reference is stored. Later changes the caller makes to that list show
            // up in this object, including in Equals, GetHashCode and the JSON output.
            this.TicketsToPrint = ticketsToPrint;
            this.DeviceID = deviceID;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            this.UserID = userID;
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line dump with one "  Name: value" line per property.
            // StringBuilder.Append writes nothing for a null string or an empty nullable, so an
            // unset property appears as a bare label.
            var sb = new StringBuilder();
            sb.Append("class CtlsReturnRequest {\n");
            // Enums are printed through ToString, which gives the member name, such as CtlsReturn,
            // rather than the EnumMember string. A value with no named member prints as its
            // number.
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            // The member name is printed here, so the output shows _32 or _840, not the "32" or
            // "840" used in JSON.
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
            // A decimal is formatted with the current culture, so 12.5 may print as 12,5 where the
            // decimal separator is a comma.
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
            sb.Append("  OriginalDate: ").Append(OriginalDate).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
            // List does not override ToString, so this line shows the list's type name rather than
            // its elements.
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
            // The DataContract and DataMember attributes decide which properties are written and
            // under what names. EmitDefaultValue=false drops nulls and default values, so a
            // TransactionRequestType left at 0 is omitted while CtlsReturn is written.
            // StringEnumConverter writes enums as their EnumMember strings: TicketsToPrint
            // [Merchant] becomes ["Merchant"] and TransactionCurrencyCode _840 becomes "840".
            // Because the method is virtual, a subclass can change this output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The cast with "as" yields null for a null argument or for an object of another type,
            // and the typed overload turns null into false.
            return this.Equals(input as CtlsReturnRequest);
        }

        /// <summary>
        /// Returns true if CtlsReturnRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CtlsReturnRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CtlsReturnRequest input)
        {
            // Returning early keeps the member-wise checks below from reading properties of a null
            // input, which would throw. It also makes x.Equals(null) false.
            if (input == null)
                return false;

            // Each clause accepts either == equality or a non-null Equals match, and all sixteen
            // clauses must hold. For nullable numbers and enums, == already treats two nulls as
            // equal and null against a value as unequal. Strings compare by ordinal content, so
            // "AB" and "ab" differ. TicketsToPrint matches when both sides are the same reference,
            // or both are non-null with the same elements in the same order. So [Merchant,
            // Customer] differs from [Customer, Merchant], two empty lists match, and null never
            // matches an empty list.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    
                    this.TransactionRequestType.Equals(input.TransactionRequestType)
                ) && 
                (
                    this.TransactionCurrencyCode == input.TransactionCurrencyCode ||
                    
                    (this.TransactionCurrencyCode != null &&
                    this.TransactionCurrencyCode.Equals(input.TransactionCurrencyCode))
                ) && 
                (
                    this.TransactionResolutionMode == input.TransactionResolutionMode ||
                    
                    this.TransactionResolutionMode.Equals(input.TransactionResolutionMode)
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
                    this.OriginalDate != null &&
                    this.OriginalDate.Equals(input.OriginalDate)
                ) && 
                (
                    this.ReceiptNumber == input.ReceiptNumber ||
                    this.ReceiptNumber != null &&
                    this.ReceiptNumber.Equals(input.ReceiptNumber)
                ) && 
                (
                    this.CardAbbreviation == input.CardAbbreviation ||
                    this.CardAbbreviation != null &&
                    this.CardAbbreviation.Equals(input.CardAbbreviation)
                ) && 
                (
                    this.HostMerchantIdentification == input.HostMerchantIdentification ||
                    this.HostMerchantIdentification != null &&
                    this.HostMerchantIdentification.Equals(input.HostMerchantIdentification)
                ) && 
                (
                    this.MerchantName == input.MerchantName ||
                    this.MerchantName != null &&
                    this.MerchantName.Equals(input.MerchantName)
                ) && 
                (
                    this.MerchantCUIT == input.MerchantCUIT ||
                    this.MerchantCUIT != null &&
                    this.MerchantCUIT.Equals(input.MerchantCUIT)
                ) && 
                (
                    this.TicketsToPrint == input.TicketsToPrint ||
                    this.TicketsToPrint != null &&
                    input.TicketsToPrint != null &&
                    this.TicketsToPrint.SequenceEqual(input.TicketsToPrint)
                ) &&
                (
                    this.DeviceID == input.DeviceID ||
                    this.DeviceID != null &&
                    this.DeviceID.Equals(input.DeviceID)
                ) && 
                (
                    this.TransactionFacilitiesType == input.TransactionFacilitiesType ||
                    this.TransactionFacilitiesType != null &&
                    this.TransactionFacilitiesType.Equals(input.TransactionFacilitiesType)
                ) && 
                (
                    this.UserID == input.UserID ||
                    this.UserID != null &&
                    this.UserID.Equals(input.UserID)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Repeated multiplication by 59 soon exceeds the int range. The unchecked block keeps
            // the result wrapping instead of throwing, even when the build enables overflow
            // checking.
            unchecked // Overflow is fine, just wrap
            {
                // The seed 41 and multiplier 59 fold each field in a fixed order, so swapping two
                // field values changes the hash. Starting with TransactionRequestType at
                // CtlsReturn, whose int-based enum hash is its value 1, the hash becomes 41 * 59 +
                // 1 = 2420.
                int hash = 41;
                    
                    hash = hash * 59 + this.TransactionRequestType.GetHashCode();
                    // A null property is skipped rather than mixed in as zero. This stays
                    // consistent with Equals, because instances that Equals calls equal have the
                    // same nulls and so take identical steps.
                    if (this.TransactionCurrencyCode != null)
                    hash = hash * 59 + this.TransactionCurrencyCode.GetHashCode();
                    
                    hash = hash * 59 + this.TransactionResolutionMode.GetHashCode();
                    if (this.TransactionAmount != null)
                    hash = hash * 59 + this.TransactionAmount.GetHashCode();
                    if (this.TransactionInstallments != null)
                    hash = hash * 59 + this.TransactionInstallments.GetHashCode();
                    if (this.OriginalTicketNumber != null)
                    hash = hash * 59 + this.OriginalTicketNumber.GetHashCode();
                    if (this.OriginalDate != null)
                    hash = hash * 59 + this.OriginalDate.GetHashCode();
                    if (this.ReceiptNumber != null)
                    hash = hash * 59 + this.ReceiptNumber.GetHashCode();
                    if (this.CardAbbreviation != null)
                    hash = hash * 59 + this.CardAbbreviation.GetHashCode();
                    if (this.HostMerchantIdentification != null)
                    hash = hash * 59 + this.HostMerchantIdentification.GetHashCode();
                    if (this.MerchantName != null)
                    hash = hash * 59 + this.MerchantName.GetHashCode();
                    if (this.MerchantCUIT != null)
                    hash = hash * 59 + this.MerchantCUIT.GetHashCode();
                    // Each ticket is folded in order, matching the order-sensitive SequenceEqual
                    // in Equals. A null list and an empty list both add nothing, so they share a
                    // hash even though Equals treats them as different, which a hash code allows.
                    if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                    hash = hash * 59 + ticket.GetHashCode();
                    if (this.DeviceID != null)
                    hash = hash * 59 + this.DeviceID.GetHashCode();
                    if (this.TransactionFacilitiesType != null)
                    hash = hash * 59 + this.TransactionFacilitiesType.GetHashCode();
                    if (this.UserID != null)
                    hash = hash * 59 + this.UserID.GetHashCode();
                // The hash reads settable properties. Changing any of them after the instance is
                // stored in a HashSet or used as a Dictionary key leaves it filed under its old
                // hash.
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


            // OriginalDate (string) maxLength
            if(this.OriginalDate != null && this.OriginalDate.Length > 10)
            {
                // Every check here skips null, so an absent value always passes. Each failing rule
                // yields its own result, and several fields can fail in one pass. Being an
                // iterator, the method runs nothing until the sequence is enumerated. This check
                // and the next accept only a string of exactly 10 characters: an 11-character
                // value yields this result, and a 9-character value yields the next.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be less than 10.", new [] { "OriginalDate" });
            }

            // OriginalDate (string) minLength
            if(this.OriginalDate != null && this.OriginalDate.Length < 10)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for OriginalDate, length must be greater than 10.", new [] { "OriginalDate" });
            }

            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // ReceiptNumber passes with 1 to 12 characters. The empty string is the only
                // non-null value that fails the next check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation passes with 1 or 2 characters. "ABC" yields this single result
                // naming CardAbbreviation, and "" yields the result below.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
            }

            // CardAbbreviation (string) minLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
            }

            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // HostMerchantIdentification passes with 1 to 15 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // MerchantName (string) maxLength
            if(this.MerchantName != null && this.MerchantName.Length > 30)
            {
                // MerchantName passes with 1 to 30 characters. A 31-character name yields only
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
            }

            // MerchantName (string) minLength
            if(this.MerchantName != null && this.MerchantName.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
            }

            // MerchantCUIT (string) maxLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
            {
                // MerchantCUIT passes with 1 to 28 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
            }

            // MerchantCUIT (string) minLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
            }

            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // Both bounds for TransactionFacilitiesType are 1, so only a single-character
                // string passes. Any other non-null length yields exactly one of these two
                // results: "" fails the next check and "AB" fails this one.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // UserID (string) maxLength
            if(this.UserID != null && this.UserID.Length > 5)
            {
                // UserID passes with 1 to 5 characters. "123456" yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if(this.UserID != null && this.UserID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // Ends the sequence. An instance that is all valid or all null yields nothing. The
            // member name in each result lets callers map an error back to its field. DeviceID,
            // TicketsToPrint, the enum properties and the numeric properties have no checks here
            // and are never reported.
            yield break;
        }
    }
}
