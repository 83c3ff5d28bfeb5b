/*
 * Holds a request that asks a terminal to run a redemption transaction. The request carries the
 * transaction type, currency, resolution mode, amounts, installments, merchant and device details,
 * and which tickets to print. Instances come from the JSON deserializer through the protected
 * parameterless constructor, or from callers through the public constructor, whose parameters all
 * have defaults. ToJson serializes through Newtonsoft.Json using the DataMember names and each
 * enum's StringEnumConverter, and ToString gives a readable multi-line dump. Equals and
 * GetHashCode visit the fields in the same order, and the IValidatableObject implementation checks
 * only string lengths, not amounts, installments or enums.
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
    /// Request to the terminal to execute a redemption transaction.
    /// </summary>
    [DataContract]
    public class RedemptionRequest : IEquatable<RedemptionRequest>, IValidatableObject
    { 

        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum Redemption for value: Redemption
            /// </summary>
            [EnumMember(Value = "Redemption")]
            Redemption = 1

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
        /// Optional. Default: Online
        /// </summary>
        /// <value>Optional. Default: Online</value>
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
        /// Initializes a new instance of the <see cref="RedemptionRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected RedemptionRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RedemptionRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType.</param>
        /// <param name="transactionCurrencyCode">TransactionCurrencyCode.</param>
        /// <param name="transactionResolutionMode">Optional. Default: Online (default to TransactionResolutionModeEnum.Online).</param>
        /// <param name="transactionAmount">TransactionAmount.</param>
        /// <param name="transactionCashbackAmount">TransactionCashbackAmount.</param>
        /// <param name="transactionInstallments">TransactionInstallments.</param>
        /// <param name="receiptNumber">ReceiptNumber.</param>
        /// <param name="cardAbbreviation">CardAbbreviation.</param>
        /// <param name="hostMerchantIdentification">HostMerchantIdentification.</param>
        /// <param name="merchantName">MerchantName.</param>
        /// <param name="merchantCUIT">MerchantCUIT.</param>
        /// <param name="ticketsToPrint">TicketsToPrint.</param>
        /// <param name="listCode">ListCode.</param>
        /// <param name="deviceID">DeviceID.</param>
        /// <param name="transactionFacilitiesType">TransactionFacilitiesType.</param>
        /// <param name="userID">UserID.</param>
        public RedemptionRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = null, TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, decimal? transactionCashbackAmount = null, int? transactionInstallments = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string listCode = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
        {
            // An omitted transactionRequestType leaves the enum's zero value, which is not the
            // declared Redemption member (1). Callers wanting a redemption pass
            // TransactionRequestTypeEnum.Redemption explicitly.
            this.TransactionRequestType = transactionRequestType;
            // Unlike the other optional arguments, the resolution mode falls back to Online rather
            // than to zero or null. A request built with no arguments therefore still names a
            // resolution mode.
            this.TransactionResolutionMode = transactionResolutionMode;
            // The currency is nullable: null means no currency was chosen. On the wire the chosen
            // member is written by its EnumMember string, so _840 becomes "840", not its numeric
            // value 2.
            this.TransactionCurrencyCode = transactionCurrencyCode;
            // Amounts are nullable decimals, so null (not supplied) stays distinct from an
            // explicit 0. Because EmitDefaultValue is false, a null amount is left out of the
            // JSON.
            this.TransactionAmount = transactionAmount;
            this.TransactionCashbackAmount = transactionCashbackAmount;
            // Installments are nullable for the same reason as the amounts. Nothing here checks
            // that a supplied count is positive.
            this.TransactionInstallments = transactionInstallments;
            // The string fields are stored as given, with no trimming or length check. Their
            // length rules are applied only when IValidatableObject.Validate is enumerated.
            this.ReceiptNumber = receiptNumber;
            this.CardAbbreviation = cardAbbreviation;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.MerchantName = merchantName;
            this.MerchantCUIT = merchantCUIT;
            // The list reference itself is kept, not a copy, so later changes to the caller's list
            // are visible through this property and are reflected in Equals and GetHashCode.
            this.TicketsToPrint = ticketsToPrint;
            this.ListCode = listCode;
            this.DeviceID = deviceID;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            // Every public property is assigned here, so a request built through this constructor
            // has no field left at an unintended value beyond the defaults listed in the
            // signature.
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
        /// Gets or Sets ListCode
        /// </summary>
        [DataMember(Name="ListCode", EmitDefaultValue=false)]
        public string ListCode { get; set; }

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
            // Builds one "Name: value" line per property in declaration order, wrapped in "class
            // RedemptionRequest { ... }". Enums print by member name, so a currency of _840
            // appears as "_840". A null nullable or string appends nothing after the colon.
            var sb = new StringBuilder();
            sb.Append("class RedemptionRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionCashbackAmount: ").Append(TransactionCashbackAmount).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
            sb.Append("  TicketsToPrint: ").Append(TicketsToPrint).Append("\n");
            sb.Append("  ListCode: ").Append(ListCode).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  UserID: ").Append(UserID).Append("\n");
            // The closing brace line ends with a newline too, so the result always finishes with
            // "\n".
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes with indentation. Enums are written as their EnumMember strings through
            // StringEnumConverter, and properties marked EmitDefaultValue=false are skipped when
            // they hold their default. A null amount or string, for example, does not appear at
            // all.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as-cast yields null both for a null argument and for an object of another type.
            // The typed overload then returns false in either case.
            return this.Equals(input as RedemptionRequest);
        }

        /// <summary>
        /// Returns true if RedemptionRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of RedemptionRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RedemptionRequest input)
        {
            // Comparing against null is false, never an exception, so Equals(null) is safe to call
            // on any instance.
            if (input == null)
                return false;

            // Each clause is true when both sides compare equal with ==, which covers both
            // nullables being null and equal strings. Otherwise the clause falls back to Equals on
            // a non-null left side. The ticket list is the exception: two lists match when they
            // are the same reference or when both are non-null with the same elements in the same
            // order. So [Merchant, Customer] differs from [Customer, Merchant], and a null list
            // differs from an empty one.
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
                    this.ListCode == input.ListCode ||
                    (this.ListCode != null &&
                    this.ListCode.Equals(input.ListCode))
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
            // The running value is multiplied by 59 for each field and can exceed int range.
            // unchecked makes it wrap instead of throwing when the project compiles with overflow
            // checking.
            unchecked // Overflow is fine, just wrap
            {
                // Seeds with 41, then folds in each present field as hash = hash * 59 + fieldHash,
                // in the same field order as Equals. With only the two non-nullable enums
                // contributing, the result is (41 * 59 + h1) * 59 + h2. Objects that Equals calls
                // equal therefore get equal hashes.
                int hashCode = 41;
                // TransactionRequestType is a non-nullable enum, so this test always passes and
                // the field contributes on every call.
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                // A null currency adds nothing, leaving the hash unchanged rather than mixing in a
                // marker for null.
                if (this.TransactionCurrencyCode != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
                // Like the request type, the resolution mode is non-nullable and always
                // contributes.
                if (this.TransactionResolutionMode != null)
                    hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
                // Nullable numbers hash by their underlying value when present. Two requests with
                // the same amount therefore hash alike, which keeps this consistent with the
                // Equals clause for the same field.
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                // Same treatment as TransactionAmount: skipped when null, otherwise the value's
                // own hash is folded in.
                if (this.TransactionCashbackAmount != null)
                    hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
                // Installment counts contribute only when set, so a request with no installments
                // hashes as if the field were absent.
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                // String hashes depend on content. In .NET Core they are randomized per process,
                // so the resulting hash codes should not be stored or compared across runs.
                if (this.ReceiptNumber != null)
                    hashCode = hashCode * 59 + this.ReceiptNumber.GetHashCode();
                // Skipped when null. An empty string still contributes, so null and "" give
                // different hashes, matching Equals, which treats them as unequal.
                if (this.CardAbbreviation != null)
                    hashCode = hashCode * 59 + this.CardAbbreviation.GetHashCode();
                // Folded in by content when present, in the same position as in Equals.
                if (this.HostMerchantIdentification != null)
                    hashCode = hashCode * 59 + this.HostMerchantIdentification.GetHashCode();
                // Folded in by content when present.
                if (this.MerchantName != null)
                    hashCode = hashCode * 59 + this.MerchantName.GetHashCode();
                // Folded in by content when present. The next step walks the ticket list element
                // by element to mirror the SequenceEqual clause in Equals.
                if (this.MerchantCUIT != null)
                    hashCode = hashCode * 59 + this.MerchantCUIT.GetHashCode();
                // A hash of the list's elements, in order, is used here, not the list's own hash.
                if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                        hashCode = hashCode * 59 + ticket.GetHashCode();
                // Because the ticket list adds one step per element, the position of ListCode's
                // contribution in the running product depends on the list's length.
                if (this.ListCode != null)
                    hashCode = hashCode * 59 + this.ListCode.GetHashCode();
                // Folded in by content when present.
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
                // Folded in by content when present.
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                // The last field folded in; its hash is added without a further multiply.
                if (this.UserID != null)
                    hashCode = hashCode * 59 + this.UserID.GetHashCode();
                // The wrapped value can be negative, which is valid for a hash code.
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
                // Results are produced lazily through yield return, one per failed rule, and
                // nothing stops at the first failure. A null ReceiptNumber is treated as absent
                // and passes. Lengths 1 through 12 are accepted, so 12 characters pass and 13
                // trigger this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // Only the empty string reaches this result, since null is excluded and a length
                // below 1 is otherwise impossible. A given value can fail at most one of its two
                // length checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation accepts lengths 1 and 2. A three-character value such as "ABC"
                // is reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
            }

            // CardAbbreviation (string) minLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
            {
                // An empty CardAbbreviation is reported here. Null passes, as the field is
                // optional.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
            }

            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // HostMerchantIdentification accepts 1 to 15 characters, so a 16-character value
                // fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // An empty HostMerchantIdentification is rejected, while null is accepted.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // MerchantName (string) maxLength
            if(this.MerchantName != null && this.MerchantName.Length > 30)
            {
                // MerchantName accepts 1 to 30 characters. The count is in UTF-16 code units, as
                // string.Length reports.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
            }

            // MerchantName (string) minLength
            if(this.MerchantName != null && this.MerchantName.Length < 1)
            {
                // An empty MerchantName is rejected, while null is accepted.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
            }

            // MerchantCUIT (string) maxLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
            {
                // MerchantCUIT accepts 1 to 28 characters. Its content and format are not checked,
                // only its length.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
            }

            // MerchantCUIT (string) minLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
            {
                // An empty MerchantCUIT is rejected, while null is accepted.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
            }

            // ListCode (string) maxLength
            if(this.ListCode != null && this.ListCode.Length > 5)
            {
                // ListCode accepts 1 to 5 characters, so "123456" fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ListCode, length must be less than 5.", new [] { "ListCode" });
            }

            // ListCode (string) minLength
            if(this.ListCode != null && this.ListCode.Length < 1)
            {
                // An empty ListCode is rejected, while null is accepted.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ListCode, length must be greater than 1.", new [] { "ListCode" });
            }

            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // With a maximum and minimum of 1, TransactionFacilitiesType must be exactly one
                // character when present. "AB" is reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // An empty TransactionFacilitiesType is rejected. Together with the previous
                // check, only null or a single character passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // UserID (string) maxLength
            if(this.UserID != null && this.UserID.Length > 5)
            {
                // UserID accepts 1 to 5 characters, so a six-character value is reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if(this.UserID != null && this.UserID.Length < 1)
            {
                // An empty UserID is rejected, while null is accepted.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // Ends the sequence. A request whose strings all fit their ranges, or are null, yields
            // no results and so counts as valid.
            yield break;
        }
    }
}
