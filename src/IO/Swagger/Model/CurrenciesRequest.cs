using System.Linq;
using System.Text;
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Represents the payload to request the integrator to retrieve all the supported currencies by the Device.
    /// </summary>
    [DataContract]
    public class CurrenciesRequest : IEquatable<CurrenciesRequest>, IValidatableObject
    {

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum Currencies for value: Currencies
            /// </summary>
            [EnumMember(Value = "Currencies")]
            Currencies = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrenciesRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType.</param>
        /// <param name="lastUpdateDateTime">Date and Time the last administrative update was successfully received by the Point-Of-Sale..</param>
        /// <param name="deviceID">Device Identifier for which the Point-Of-Sale is making the request..</param>
        public CurrenciesRequest(TransactionRequestTypeEnum? transactionRequestType = default(TransactionRequestTypeEnum?), string lastUpdateDateTime = null, string deviceID = null)
        {
            // Every argument is optional. A null leaves the property null, and
            // EmitDefaultValue=false then drops that member from the serialized payload.
            this.TransactionRequestType = transactionRequestType;
            this.LastUpdateDateTime = lastUpdateDateTime;
            this.DeviceID = deviceID;
        }

        /// <summary>
        /// Date and Time the last administrative update was successfully received by the Point-Of-Sale.
        /// </summary>
        /// <value>Date and Time the last administrative update was successfully received by the Point-Of-Sale.</value>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        /// <summary>
        /// Device Identifier for which the Point-Of-Sale is making the request.
        /// </summary>
        /// <value>Device Identifier for which the Point-Of-Sale is making the request.</value>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CurrenciesRequest {\n");
            // A null TransactionRequestType appends nothing, so the line shows the label with an
            // empty value. The same applies to the null strings below.
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours the DataMember names. The StringEnumConverter on the enum writes
            // "Currencies" as text, not the number 1.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as CurrenciesRequest);
        }

        /// <summary>
        /// Returns true if CurrenciesRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CurrenciesRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CurrenciesRequest input)
        {
            // A null argument is never equal. A non-CurrenciesRequest passed through
            // Equals(object) becomes null here too, so it also returns false.
            if (input == null)
                return false;

            // Each field matches when both sides are null or when Equals agrees. String comparison
            // is ordinal and case-sensitive, so "abc" and "ABC" differ.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
                ) && 
                (
                    this.LastUpdateDateTime == input.LastUpdateDateTime ||
                    (this.LastUpdateDateTime != null &&
                    this.LastUpdateDateTime.Equals(input.LastUpdateDateTime))
                ) && 
                (
                    this.DeviceID == input.DeviceID ||
                    (this.DeviceID != null &&
                    this.DeviceID.Equals(input.DeviceID))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Unchecked arithmetic makes the repeated multiply-add wrap on overflow instead of
            // throwing in a checked build.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41 and folds in each non-null field as hash*59 + fieldHash.
                // With only DeviceID set, the result is 2419 + DeviceID.GetHashCode(). Null fields
                // are skipped, so instances that are equal under Equals get the same hash.
                int hashCode = 41;
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                if (this.LastUpdateDateTime != null)
                    hashCode = hashCode * 59 + this.LastUpdateDateTime.GetHashCode();
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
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
            // LastUpdateDateTime (string) maxLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19)
            {
                // Together with the minimum check below, the only accepted length is exactly 19. A
                // null value passes both checks because each one tests for null first.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // When every check passes, the sequence is empty, and an empty sequence means the
            // object is valid.
            yield break;
        }
    }

}
