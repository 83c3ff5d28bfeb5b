/*
 * Holds the fields of a contactless sale request and turns them into indented JSON, a readable
 * text dump, value equality and length checks. The public constructor sets every property.
 * Json.NET uses the protected parameterless constructor marked JsonConstructor to build an
 * instance, then fills properties by their DataMember names. The nested enums carry EnumMember
 * values that StringEnumConverter writes as strings, so currency _840 is sent as "840". Equals and
 * GetHashCode walk the same properties in the same order. Validate checks only the lengths of
 * seven string properties, and no call order is required between any of these members.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Request to perform a Contactless Sale transaction.
    /// </summary>
        [DataContract]
    public class CtlsBuyRequest :  IEquatable<CtlsBuyRequest>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsBuyRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CtlsBuyRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsBuyRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType.</param>
        /// <param name="transactionCurrencyCode">TransactionCurrencyCode.</param>
        /// <param name="transactionResolutionMode">TransactionResolutionMode (default to TransactionResolutionModeEnum.Online).</param>
        /// <param name="transactionAmount">Amount in cents.</param>
        /// <param name="transactionInstallments">Installments applying.</param>
        /// <param name="receiptNumber">ReceiptNumber.</param>
        /// <param name="cardAbbreviation">CardAbbreviation.</param>
        /// <param name="hostMerchantIdentification">HostMerchantIdentification.</param>
        /// <param name="merchantName">MerchantName.</param>
        /// <param name="merchantCUIT">MerchantCUIT.</param>
        /// <param name="ticketsToPrint">TicketsToPrint.</param>
        /// <param name="deviceID">DeviceID.</param>
        /// <param name="transactionFacilitiesType">TransactionFacilitiesType.</param>
        /// <param name="userID">UserID.</param>
        public CtlsBuyRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = null, TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, int? transactionInstallments = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
        {
            // The parameter default is 0, which is not a named member (CtlsBuy is 1). Because 0 is
            // the enum's default value, EmitDefaultValue=false leaves it out of the JSON, so
            // callers must pass CtlsBuy explicitly for the field to be sent.
            this.TransactionRequestType = transactionRequestType;
            // Defaults to Online (1). That value is non-zero, so it is written to JSON even when
            // the caller leaves the argument out; Offline is the only other member.
            this.TransactionResolutionMode = transactionResolutionMode;
            // Null, the default, leaves the currency out of the JSON; a set value goes out as its
            // EnumMember text, e.g. _32 as "32".
            this.TransactionCurrencyCode = transactionCurrencyCode;
            // Stored as given, with no range or sign check here or in Validate; a null amount is
            // left out of the JSON.
            this.TransactionAmount = transactionAmount;
            this.TransactionInstallments = transactionInstallments;
            // ReceiptNumber and the other strings below are stored unchecked; their lengths are
            // tested only when Validate is enumerated.
            this.ReceiptNumber = receiptNumber;
            this.CardAbbreviation = cardAbbreviation;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.MerchantName = merchantName;
            this.MerchantCUIT = merchantCUIT;
            // The list reference is kept, not copied, so later changes to the caller's list show
            // up in this request's JSON, Equals result and hash code.
            this.TicketsToPrint = ticketsToPrint;
            this.DeviceID = deviceID;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            this.UserID = userID;
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum CtlsBuy for value: CtlsBuy
            /// </summary>
            [EnumMember(Value = "CtlsBuy")]
            CtlsBuy = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum TransactionRequestType { get; set; }
        /// <summary>
        /// Gets or Sets TransactionCurrencyCode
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
        /// Gets or Sets TransactionResolutionMode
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
        /// Gets or Sets TicketsToPrint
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
        /// Amount in cents
        /// </summary>
        /// <value>Amount in cents</value>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }


        /// <summary>
        /// Installments applying
        /// </summary>
        /// <value>Installments applying</value>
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
            // Builds one "Name: value" line per property inside a "class CtlsBuyRequest { ... }"
            // wrapper; StringBuilder.Append of a null value adds nothing, so unset properties
            // print as an empty value after the colon.
            var sb = new StringBuilder();
            sb.Append("class CtlsBuyRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
            // Appending the list calls List.ToString, which gives the list's type name rather than
            // the Merchant/Customer items it holds.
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
            // Json.NET writes only DataMember properties, under their Name values, because the
            // class is a DataContract. Null members and the enum at its zero default are dropped
            // through EmitDefaultValue=false, and enums are written as their EnumMember strings.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // The as-cast turns a null argument or one of another type into null, which the typed
            // overload below answers with false.
            return this.Equals(obj as CtlsBuyRequest);
        }

        /// <summary>
        /// Returns true if CtlsBuyRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of CtlsBuyRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CtlsBuyRequest other)
        {
            // A null other is never equal, even when every property of this instance is null.
            if (other == null)
                return false;

            // All fourteen property pairs must match. A pair matches when == holds, which also
            // covers both sides null, or when this side is non-null and its Equals agrees, so one
            // null side makes the pair unequal. Strings compare ordinally and case-sensitively.
            // TicketsToPrint needs both lists non-null with the same items in the same order:
            // [Merchant, Customer] differs from [Customer, Merchant], and an empty list differs
            // from null.
            return 
                (
                    this.TransactionRequestType == other.TransactionRequestType ||
                    this.TransactionRequestType.Equals(other.TransactionRequestType)
                ) && 
                (
                    this.TransactionCurrencyCode == other.TransactionCurrencyCode ||
                    this.TransactionCurrencyCode != null &&
                    this.TransactionCurrencyCode.Equals(other.TransactionCurrencyCode)
                ) && 
                (
                    this.TransactionResolutionMode == other.TransactionResolutionMode ||
                    this.TransactionResolutionMode.Equals(other.TransactionResolutionMode)
                ) && 
                (
                    this.TransactionAmount == other.TransactionAmount ||
                    this.TransactionAmount != null &&
                    this.TransactionAmount.Equals(other.TransactionAmount)
                ) && 
                (
                    this.TransactionInstallments == other.TransactionInstallments ||
                    this.TransactionInstallments != null &&
                    this.TransactionInstallments.Equals(other.TransactionInstallments)
                ) && 
                (
                    this.ReceiptNumber == other.ReceiptNumber ||
                    this.ReceiptNumber != null &&
                    this.ReceiptNumber.Equals(other.ReceiptNumber)
                ) && 
                (
                    this.CardAbbreviation == other.CardAbbreviation ||
                    this.CardAbbreviation != null &&
                    this.CardAbbreviation.Equals(other.CardAbbreviation)
                ) && 
                (
                    this.HostMerchantIdentification == other.HostMerchantIdentification ||
                    this.HostMerchantIdentification != null &&
                    this.HostMerchantIdentification.Equals(other.HostMerchantIdentification)
                ) && 
                (
                    this.MerchantName == other.MerchantName ||
                    this.MerchantName != null &&
                    this.MerchantName.Equals(other.MerchantName)
                ) && 
                (
                    this.MerchantCUIT == other.MerchantCUIT ||
                    this.MerchantCUIT != null &&
                    this.MerchantCUIT.Equals(other.MerchantCUIT)
                ) && 
                (
                    this.TicketsToPrint == other.TicketsToPrint ||
                    this.TicketsToPrint != null &&
                    other.TicketsToPrint != null &&
                    this.TicketsToPrint.SequenceEqual(other.TicketsToPrint)
                ) && 
                (
                    this.DeviceID == other.DeviceID ||
                    this.DeviceID != null &&
                    this.DeviceID.Equals(other.DeviceID)
                ) && 
                (
                    this.TransactionFacilitiesType == other.TransactionFacilitiesType ||
                    this.TransactionFacilitiesType != null &&
                    this.TransactionFacilitiesType.Equals(other.TransactionFacilitiesType)
                ) && 
                (
                    this.UserID == other.UserID ||
                    this.UserID != null &&
                    this.UserID.Equals(other.UserID)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply-and-add wrap around instead of throwing
            // OverflowException if overflow checking is on for the build; a few string hashes
            // already push past the int range.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41, and each included value folds in as hash*59+value. Example:
                // CtlsBuy (1) and Online (1) with every other property null give 41*59+1 = 2420,
                // then 2420*59+1 = 142781.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    hash = hash * 59 + this.TransactionRequestType.GetHashCode();
                    // Nullable members add nothing when null, while the two non-nullable enums on
                    // the neighbouring lines are always folded in, even at their default value.
                    if (this.TransactionCurrencyCode != null)
                    hash = hash * 59 + this.TransactionCurrencyCode.GetHashCode();
                    // Leaving out the null checks for the non-nullable enums keeps their step
                    // count fixed. Every request contributes exactly these two enum steps,
                    // whatever the other fields hold.
                    hash = hash * 59 + this.TransactionResolutionMode.GetHashCode();
                    if (this.TransactionAmount != null)
                    hash = hash * 59 + this.TransactionAmount.GetHashCode();
                    if (this.TransactionInstallments != null)
                    hash = hash * 59 + this.TransactionInstallments.GetHashCode();
                    // String hashes come from string.GetHashCode, which on .NET Core can differ
                    // between processes, so the final value suits in-memory dictionaries and sets,
                    // not storage.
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
                    // The list contributes a combination of its elements' hash codes, in order.
                    if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                    hash = hash * 59 + ticket.GetHashCode();
                    // The ticket loop above adds nothing for either a null or an empty list, so
                    // those hash alike although Equals treats them as different. This is allowed,
                    // since only equal objects are required to share a hash.
                    if (this.DeviceID != null)
                    hash = hash * 59 + this.DeviceID.GetHashCode();
                    if (this.TransactionFacilitiesType != null)
                    hash = hash * 59 + this.TransactionFacilitiesType.GetHashCode();
                    if (this.UserID != null)
                    hash = hash * 59 + this.UserID.GetHashCode();
                // Properties folded in here must stay a subset of those compared in Equals.
                // Hashing a member that Equals ignores would let equal objects get different
                // hashes and break dictionary lookups.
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
            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // Nothing in this class calls Validate, so the constructor and ToJson accept any
                // length. Here a null field skips both of its checks, lengths 1 through 12 pass,
                // and a 13-character ReceiptNumber yields this result. Results are produced lazily
                // as the caller enumerates.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // Only the empty string reaches this branch, since a Length below 1 means 0; a
                // field can fail at most one of its two bounds.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation passes with one or two characters; a three-character value
                // yields this result, and an empty one the next.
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
                // HostMerchantIdentification passes with 1 to 15 characters; 16 or more yields
                // this result.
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
                // MerchantName passes with 1 to 30 characters; a 31-character name yields this
                // result.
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
                // MerchantCUIT passes with 1 to 28 characters; 29 or more yields this result.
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
                // With both the maximum and the minimum at 1, only a single-character value
                // passes: any longer value fails here and "" fails the next check.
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
                // UserID passes with 1 to 5 characters; a 6-character value yields this result,
                // and an empty one the check below.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if(this.UserID != null && this.UserID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // Ends the sequence. An instance whose checked strings are all null or within range
            // produces an empty sequence, which a caller such as Validator reads as no errors.
            yield break;
        }
    }
}
