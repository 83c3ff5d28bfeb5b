using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using FileParameter = IO.Swagger.Client.FileParameter;
using OpenAPIDateConverter = IO.Swagger.Client.OpenAPIDateConverter;

namespace IO.Swagger.Model
{
    /// <summary>
    /// DataMember names fix the JSON keys sent to the service. Renaming a property is safe, but
    /// changing a Name alters the wire format. EmitDefaultValue=false means unset nullable fields
    /// are left out of the payload rather than sent as null.
    /// </summary>
    [DataContract]
    public class GetCardRequest : IEquatable<GetCardRequest>, IValidatableObject
    {

        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            
            /// <summary>
            /// Enum GetCard for value: GetCard
            /// </summary>
            [EnumMember(Value = "GetCard")]
            GetCard = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        /// <summary>
        /// Defines TransactionType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionTypeEnum
        {
            
            /// <summary>
            /// Enum Buy for value: Buy
            /// </summary>
            [EnumMember(Value = "Buy")]
            Buy = 1,
            
            /// <summary>
            /// Enum BuyWithCashback for value: BuyWithCashback
            /// </summary>
            [EnumMember(Value = "BuyWithCashback")]
            BuyWithCashback = 2,
            
            /// <summary>
            /// Enum Void for value: Void
            /// </summary>
            [EnumMember(Value = "Void")]
            Void = 3,
            
            /// <summary>
            /// Enum Return for value: Return
            /// </summary>
            [EnumMember(Value = "Return")]
            Return = 4,
            
            /// <summary>
            /// Enum CtlsBuy for value: CtlsBuy
            /// </summary>
            [EnumMember(Value = "CtlsBuy")]
            CtlsBuy = 5,
            
            /// <summary>
            /// Enum CtlsVoid for value: CtlsVoid
            /// </summary>
            [EnumMember(Value = "CtlsVoid")]
            CtlsVoid = 6,
            
            /// <summary>
            /// Enum CtlsReturn for value: CtlsReturn
            /// </summary>
            [EnumMember(Value = "CtlsReturn")]
            CtlsReturn = 7
        }

        /// <summary>
        /// Gets or Sets TransactionType
        /// </summary>
        [DataMember(Name="TransactionType", EmitDefaultValue=false)]
        public TransactionTypeEnum? TransactionType { get; set; }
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
        /// Initializes a new instance of the <see cref="GetCardRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType.</param>
        /// <param name="transactionType">TransactionType.</param>
        /// <param name="readExpiration">ReadExpiration.</param>
        /// <param name="deviceID">DeviceID.</param>
        /// <param name="waitTime">WaitTime.</param>
        /// <param name="transactionAmount">TransactionAmount.</param>
        /// <param name="transactionCashbackAmount">TransactionCashbackAmount.</param>
        /// <param name="transactionCurrencyCode">TransactionCurrencyCode.</param>
        public GetCardRequest(TransactionRequestTypeEnum? transactionRequestType = null, TransactionTypeEnum? transactionType = null, int? readExpiration = null, string deviceID = null, int? waitTime = null, decimal? transactionAmount = null, decimal? transactionCashbackAmount = null, TransactionCurrencyCodeEnum? transactionCurrencyCode = null)
        {
            // The constructor stores the arguments without checking them. Out-of-range times are
            // reported only when the instance is run through IValidatableObject validation.
            this.TransactionRequestType = transactionRequestType;
            this.TransactionType = transactionType;
            this.ReadExpiration = readExpiration;
            this.DeviceID = deviceID;
            this.WaitTime = waitTime;
            this.TransactionAmount = transactionAmount;
            this.TransactionCashbackAmount = transactionCashbackAmount;
            this.TransactionCurrencyCode = transactionCurrencyCode;
        }
        
        /// <summary>
        /// Gets or Sets ReadExpiration
        /// </summary>
        [DataMember(Name="ReadExpiration", EmitDefaultValue=false)]
        public int? ReadExpiration { get; set; }

        /// <summary>
        /// Gets or Sets DeviceID
        /// </summary>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Gets or Sets WaitTime
        /// </summary>
        [DataMember(Name="WaitTime", EmitDefaultValue=false)]
        public int? WaitTime { get; set; }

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
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetCardRequest {\n");
            // Nullable values that are unset append nothing, so an empty field prints as a label
            // followed by a blank. Enums print their C# names, for example _840, not their wire
            // values.
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  TransactionType: ").Append(TransactionType).Append("\n");
            sb.Append("  ReadExpiration: ").Append(ReadExpiration).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("  WaitTime: ").Append(WaitTime).Append("\n");
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionCashbackAmount: ").Append(TransactionCashbackAmount).Append("\n");
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Enums are written through StringEnumConverter using their EnumMember values.
            // TransactionCurrencyCode therefore serialises as the string "32" or "840", not as the
            // numeric enum values 1 or 2.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A non-GetCardRequest argument becomes null through the as cast, so it compares
            // unequal instead of throwing.
            return this.Equals(input as GetCardRequest);
        }

        /// <summary>
        /// Returns true if GetCardRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of GetCardRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetCardRequest input)
        {
            // A null argument is never equal to an instance. This also covers the failed cast from
            // the object overload.
            if (input == null)
                return false;

            // Each clause accepts both values null or equal, so two requests with the same fields,
            // including the same unset ones, compare equal. DeviceID is compared with
            // string.Equals, which is ordinal and case-sensitive. Amounts use decimal equality, so
            // 10.0m equals 10.00m.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
                ) && 
                (
                    this.TransactionType == input.TransactionType ||
                    (this.TransactionType != null &&
                    this.TransactionType.Equals(input.TransactionType))
                ) && 
                (
                    this.ReadExpiration == input.ReadExpiration ||
                    (this.ReadExpiration != null &&
                    this.ReadExpiration.Equals(input.ReadExpiration))
                ) && 
                (
                    this.DeviceID == input.DeviceID ||
                    (this.DeviceID != null &&
                    this.DeviceID.Equals(input.DeviceID))
                ) && 
                (
                    this.WaitTime == input.WaitTime ||
                    (this.WaitTime != null &&
                    this.WaitTime.Equals(input.WaitTime))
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
                    this.TransactionCurrencyCode == input.TransactionCurrencyCode ||
                    (this.TransactionCurrencyCode != null &&
                    this.TransactionCurrencyCode.Equals(input.TransactionCurrencyCode))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The multiply-and-add chain can exceed int range. Unchecked arithmetic lets it wrap
            // instead of throwing OverflowException, even in a checked build.
            unchecked // Overflow is fine, just wrap
            {
                // Fields that are null are skipped rather than mixed in as zero. Equal instances
                // always hash equally, as Equals requires, but instances that differ only in which
                // field is null may collide.
                int hashCode = 41;
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                if (this.TransactionType != null)
                    hashCode = hashCode * 59 + this.TransactionType.GetHashCode();
                if (this.ReadExpiration != null)
                    hashCode = hashCode * 59 + this.ReadExpiration.GetHashCode();
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
                if (this.WaitTime != null)
                    hashCode = hashCode * 59 + this.WaitTime.GetHashCode();
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.TransactionCashbackAmount != null)
                    hashCode = hashCode * 59 + this.TransactionCashbackAmount.GetHashCode();
                if (this.TransactionCurrencyCode != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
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

            // ReadExpiration (int?) maximum
            if(this.ReadExpiration > (int?)255)
            {
                // Lifted comparisons on int? are false when the value is null, so an unset
                // ReadExpiration or WaitTime passes both range checks. Only a set value outside 30
                // to 255 inclusive is reported. For example, 29 and 256 fail, and 30 and 255 pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReadExpiration, must be a value less than or equal to 255.", new [] { "ReadExpiration" });
            }

            // ReadExpiration (int?) minimum
            if(this.ReadExpiration < (int?)30)
            {
                // The maximum and minimum checks are independent. A value can fail at most one of
                // them, so each out-of-range field yields exactly one result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReadExpiration, must be a value greater than or equal to 30.", new [] { "ReadExpiration" });
            }

            // WaitTime (int?) maximum
            if(this.WaitTime > (int?)255)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WaitTime, must be a value less than or equal to 255.", new [] { "WaitTime" });
            }

            // WaitTime (int?) minimum
            if(this.WaitTime < (int?)30)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WaitTime, must be a value greater than or equal to 30.", new [] { "WaitTime" });
            }

            // Validation is lazy. Nothing is checked until the caller enumerates the results, and
            // an empty sequence means the instance passed.
            yield break;
        }
    }

}
