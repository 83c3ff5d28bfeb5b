/*
 * Holds the fields of a buy transaction request (amounts, currency, merchant data, receipt,
 * tickets to print, card input mode) and maps them to JSON through Newtonsoft.Json, using the
 * DataMember names and StringEnumConverter so each enum travels as its EnumMember string. Callers
 * build it through the optional-argument constructor, or Newtonsoft builds it through the
 * protected parameterless one and then sets the properties. Equals and GetHashCode both walk all
 * seventeen properties in the same order, so two instances that compare equal also hash alike.
 * Validate reports length violations on seven string properties and checks nothing else.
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
    /// Request model with value equality over all its properties, and length checks that run
    /// through the DataAnnotations IValidatableObject path rather than at construction or when a
    /// property is set.
    /// </summary>
    [DataContract]
        public class BuyRequest :  IEquatable<BuyRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        /// Defines TransactionRequestType
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum Buy for value: Buy
            /// </summary>
            [EnumMember(Value = "Buy")]
            Buy = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum TransactionRequestType { get; set; }
    /// <summary>
    /// Defines TransactionCurrencyCode
    /// </summary>
    /// Defines TransactionCurrencyCode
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
        /// Defines TransactionResolutionMode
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
    /// Defines TicketsToPrint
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
    /// Defines MerchandiseType
    /// </summary>
    /// Defines MerchandiseType
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MerchandiseTypeEnum
    {
        /// <summary>
        /// Enum Fuel for value: Fuel
        /// </summary>
        [EnumMember(Value = "Fuel")]
        Fuel = 1,
        /// <summary>
        /// Enum Service for value: Service
        /// </summary>
        [EnumMember(Value = "Service")]
        Service = 2
    }

    /// <summary>
    /// Gets or Sets MerchandiseType
    /// </summary>
    [DataMember(Name="MerchandiseType", EmitDefaultValue=false)]
    public MerchandiseTypeEnum? MerchandiseType { get; set; }
    /// <summary>
    /// Defines CardInputMode
    /// </summary>
    /// Defines CardInputMode
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CardInputModeEnum
    {
        /// <summary>
        /// Enum Q for value: Q
        /// </summary>
        [EnumMember(Value = "Q")]
        Q = 1
    }

    /// <summary>
    /// Gets or Sets CardInputMode
    /// </summary>
    [DataMember(Name="CardInputMode", EmitDefaultValue=false)]
    public CardInputModeEnum? CardInputMode { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="BuyRequest" /> class.
    /// </summary>
    [JsonConstructorAttribute]
        protected BuyRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="BuyRequest" /> class.
        /// </summary>
        /// <param name="TransactionRequestType">TransactionRequestType (required).</param>
        /// <param name="TransactionCurrencyCode">TransactionCurrencyCode (required).</param>
        /// <param name="TransactionResolutionMode">TransactionResolutionMode (required).</param>
        /// <param name="TransactionAmount">TransactionAmount (required).</param>
        /// <param name="TransactionCashbackAmount">TransactionCashbackAmount.</param>
        /// <param name="TransactionInstallments">TransactionInstallments.</param>
        /// <param name="ReceiptNumber">ReceiptNumber (required).</param>
        /// <param name="CardAbbreviation">CardAbbreviation (required).</param>
        /// <param name="HostMerchantIdentification">HostMerchantIdentification (required).</param>
        /// <param name="MerchantName">MerchantName (required).</param>
        /// <param name="MerchantCUIT">MerchantCUIT.</param>
        /// <param name="TicketsToPrint">TicketsToPrint.</param>
        /// <param name="MerchandiseType">MerchandiseType.</param>
        /// <param name="DeviceID">DeviceID.</param>
        /// <param name="TransactionFacilitiesType">TransactionFacilitiesType.</param>
        /// <param name="UserID">UserID.</param>
        /// <param name="CardInputMode">CardInputMode.</param>
        public BuyRequest(TransactionRequestTypeEnum transactionRequestType = default(TransactionRequestTypeEnum), TransactionCurrencyCodeEnum? transactionCurrencyCode = default(TransactionCurrencyCodeEnum?), TransactionResolutionModeEnum transactionResolutionMode = TransactionResolutionModeEnum.Online, decimal? transactionAmount = default(decimal?), decimal? transactionCashbackAmount = default(decimal?), int? transactionInstallments = default(int?), string receiptNumber = default(string), string cardAbbreviation = default(string), string hostMerchantIdentification = default(string), string merchantName = default(string), string merchantCUIT = default(string), List<TicketsToPrintEnum> ticketsToPrint = default(List<TicketsToPrintEnum>), MerchandiseTypeEnum? merchandiseType = default(MerchandiseTypeEnum?), string deviceID = default(string), string transactionFacilitiesType = default(string), string userID = default(string), CardInputModeEnum? cardInputMode = default(CardInputModeEnum?))
        {
            // Each argument is stored as given, with no null or range checks, so the properties
            // marked required in the parameter docs can still end up null. If
            // transactionRequestType is omitted it stays default(TransactionRequestTypeEnum),
            // which is 0 and matches no named member because Buy is 1.
            this.TransactionRequestType = transactionRequestType;
            // This is the only argument whose default is a named member: leaving it out gives
            // Online, while every other omitted argument gives null or 0.
            this.TransactionResolutionMode = transactionResolutionMode;
            // Currency is nullable, so leaving it out yields null. Because EmitDefaultValue is
            // false, Newtonsoft then leaves the key out of the JSON entirely. When set, _840
            // serializes as the string "840", not as its numeric value 2.
            this.TransactionCurrencyCode = transactionCurrencyCode;
            // Amounts are kept as decimal, so a value such as 12.50 is neither rounded nor given
            // binary-fraction error before serialization.
            this.TransactionAmount = transactionAmount;
            this.TransactionCashbackAmount = transactionCashbackAmount;
            this.TransactionInstallments = transactionInstallments;
            this.ReceiptNumber = receiptNumber;
            this.CardAbbreviation = cardAbbreviation;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.MerchantName = merchantName;
            this.MerchantCUIT = merchantCUIT;
            // The caller's list reference is stored as is, not copied, so adding to or removing
            // from that list later changes this request's TicketsToPrint, its equality and its
            // hash code.
            this.TicketsToPrint = ticketsToPrint;
            this.MerchandiseType = merchandiseType;
            this.DeviceID = deviceID;
            this.TransactionFacilitiesType = transactionFacilitiesType;
            this.UserID = userID;
            // The order of these assignments has no effect; each touches only its own
            // auto-property.
            this.CardInputMode = cardInputMode;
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
            // Builds a multi-line debug dump with one "Name: value" line per property, in the same
            // order as Equals and GetHashCode.
            var sb = new StringBuilder();
            sb.Append("class BuyRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            // StringBuilder.Append on a null nullable enum appends nothing, so an unset currency
            // prints as "  TransactionCurrencyCode: " with an empty value.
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
            // Append(object) calls List<T>.ToString here, which yields the list's type name rather
            // than its elements. To inspect the tickets, use ToJson.
            sb.Append("  TicketsToPrint: ").Append(TicketsToPrint).Append("\n");
            sb.Append("  MerchandiseType: ").Append(MerchandiseType).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  UserID: ").Append(UserID).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            // The closing brace line ends with a newline too, so dumps of several requests placed
            // one after another stay on separate lines.
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization goes through the DataMember attributes: names come from
            // DataMember.Name, null members are dropped because EmitDefaultValue is false, and
            // enums are written as their EnumMember strings, so a request appears as
            // "TransactionRequestType": "Buy" in indented JSON.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns any object that is not a BuyRequest (or null) into null, which
            // the typed overload then rejects with false.
            return this.Equals(input as BuyRequest);
        }

        /// <summary>
        /// Returns true if BuyRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of BuyRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(BuyRequest input)
        {
            // A null argument is never equal to an existing instance. Returning false early keeps
            // every input.X access below from dereferencing null.
            if (input == null)
                return false;

            // Each group is true when the two values are identical under == (which covers both
            // being null, and ordinal equality for strings and values for nullables) or when this
            // side is non-null and its Equals agrees. All seventeen groups must hold, and
            // evaluation stops at the first property that differs.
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
                    this.MerchandiseType == input.MerchandiseType ||
                    (this.MerchandiseType != null &&
                    this.MerchandiseType.Equals(input.MerchandiseType))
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
                ) && 
                (
                    this.CardInputMode == input.CardInputMode ||
                    (this.CardInputMode != null &&
                    this.CardInputMode.Equals(input.CardInputMode))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The running value is multiplied by 59 for each property, which exceeds int range
            // after a handful of properties, so unchecked lets it wrap instead of throwing
            // OverflowException under a checked build.
            unchecked // Overflow is fine, just wrap
            {
                // The seed of 41 means an instance whose nullable properties are all null still
                // hashes from a fixed start. The two non-nullable enums are always mixed in after
                // it.
                int hashCode = 41;
                // TransactionRequestType is not nullable, so this test always passes. With Buy
                // (underlying 1) the value becomes 41 * 59 + 1 = 2420.
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                // A null currency skips the step and leaves the value unchanged. When set,
                // Nullable<T>.GetHashCode hashes the underlying enum, so _32 contributes the same
                // as its numeric value 1.
                if (this.TransactionCurrencyCode != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
                // Also non-nullable, so it always contributes. Continuing the earlier trace,
                // Online (1) gives 2420 * 59 + 1 = 142781 when currency is null.
                if (this.TransactionResolutionMode != null)
                    hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
                // Decimal hash codes go through decimal.GetHashCode, which agrees with decimal
                // equality. This keeps hashing in line with the Equals comparison above for
                // amounts.
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.TransactionCashbackAmount != null)
                    hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                // String hash codes here come from string.GetHashCode, which can differ between
                // process runs on .NET Core. Do not persist these values or compare them across
                // processes.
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
                // This line mixes in each element's hash code in order, not the list object's own.
                if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                        hashCode = hashCode * 59 + ticket.GetHashCode();
                // Because the ticket loop above runs with no marker, an empty list and a null list
                // hash alike, and both leave the value unchanged. This is harmless, since Equals
                // separates them.
                if (this.MerchandiseType != null)
                    hashCode = hashCode * 59 + this.MerchandiseType.GetHashCode();
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                if (this.UserID != null)
                    hashCode = hashCode * 59 + this.UserID.GetHashCode();
                // The property order here must match the order in Equals only so that it stays
                // easy to audit. What matters for correctness is that every property Equals
                // compares is mixed in here too.
                if (this.CardInputMode != null)
                    hashCode = hashCode * 59 + this.CardInputMode.GetHashCode();
                // Equal instances produce equal values, so BuyRequest can serve as a Dictionary or
                // HashSet key, as long as it is not changed while stored.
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
                // The check fires only when the length is 13 or more, so a 12-character receipt
                // number passes despite the wording "less than 12". Null skips both ReceiptNumber
                // checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if (this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // Because of the null guard, this can only fire for an empty string, length 0. One
                // character is enough to pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if (this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation may be 1 or 2 characters long, so "VI" passes and "VIS" yields
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
            }

            // CardAbbreviation (string) minLength
            if (this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
            {
                // Triggered by "" only. Since max and min are separate ifs with opposite
                // conditions, at most one of them reports for a given value.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
            }

            // HostMerchantIdentification (string) maxLength
            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // Allows up to 15 characters inclusive. A 16-character identification yields this
                // result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if (this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // Only the empty string reaches this branch. A null identification gets no result
                // here even though the constructor documents it as required.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // MerchantName (string) maxLength
            if (this.MerchantName != null && this.MerchantName.Length > 30)
            {
                // Merchant names from 1 to 30 characters pass. A 31-character name fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
            }

            // MerchantName (string) minLength
            if (this.MerchantName != null && this.MerchantName.Length < 1)
            {
                // Empty merchant name fails. Null passes silently, as with every length check in
                // this method.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
            }

            // MerchantCUIT (string) maxLength
            if (this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
            {
                // The upper bound is 28 characters inclusive. Content and character set are not
                // checked, only length.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
            }

            // MerchantCUIT (string) minLength
            if (this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
            {
                // An empty MerchantCUIT is rejected, but leaving it null is accepted, which is
                // also how it is omitted from JSON.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
            }

            // TransactionFacilitiesType (string) maxLength
            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // Together with the minimum check below, this allows exactly one character when
                // the value is set: "A" passes and "AB" fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if (this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // Paired with the check above, so the only reachable failure here is the empty
                // string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // UserID (string) maxLength
            if (this.UserID != null && this.UserID.Length > 5)
            {
                // UserID may be 1 to 5 characters. A 6-character value fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if (this.UserID != null && this.UserID.Length < 1)
            {
                // An empty UserID fails here. DeviceID has no checks at all, so any length,
                // including empty, gets through.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // Ends the iterator. Because results are yielded lazily, a caller gets one
            // ValidationResult per violated bound, in property order, and an empty sequence when
            // every set string is within its range.
            yield break;
        }
    }
}
