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
    /// PaymentMethodDetailsRequest
    /// </summary>
    [DataContract]
    public class PaymentMethodDetailsRequest :  IEquatable<PaymentMethodDetailsRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum PaymentMethodDetails for value: PaymentMethodDetails
            /// </summary>
            [EnumMember(Value = "PaymentMethodDetails")]
            PaymentMethodDetails = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodDetailsRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">Defines TransactionRequestType.</param>
        /// <param name="lastUpdateDateTime">With this field the cash register can indicate when the configuration was last updated (in yyyy-MM-dd HH:mm:ss) format. Only present to PaymentMethodDetails requests..</param>
        /// <param name="deviceID">The device ID is a kind of security feature and authorises the device to use the terminal. If this field is empty any device can retrieve the configuration of the Payment terminal..</param>
        public PaymentMethodDetailsRequest(TransactionRequestTypeEnum? transactionRequestType = null, string lastUpdateDateTime = null, string deviceID = null)
        {
            // Nothing is validated at construction time. A null TransactionRequestType is omitted
            // from the JSON. When set, it is written as the text "PaymentMethodDetails".
            TransactionRequestType = transactionRequestType;
            LastUpdateDateTime = lastUpdateDateTime;
            // DeviceID is stored without checks and has no length rule in Validate. Null is
            // omitted from the JSON, which is different from sending an empty string.
            DeviceID = deviceID;
        }
        
        /// <summary>
        /// With this field the cash register can indicate when the configuration was last updated (in yyyy-MM-dd HH:mm:ss) format. Only present to PaymentMethodDetails requests.
        /// </summary>
        /// <value>With this field the cash register can indicate when the configuration was last updated (in yyyy-MM-dd HH:mm:ss) format. Only present to PaymentMethodDetails requests.</value>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        /// <summary>
        /// The device ID is a kind of security feature and authorises the device to use the terminal. If this field is empty any device can retrieve the configuration of the Payment terminal.
        /// </summary>
        /// <value>The device ID is a kind of security feature and authorises the device to use the terminal. If this field is empty any device can retrieve the configuration of the Payment terminal.</value>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentMethodDetailsRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            // Null strings print as empty text after their labels.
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
            // Newtonsoft writes the JSON indented and leaves null members out.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Passing null or another type returns false.
            return this.Equals(input as PaymentMethodDetailsRequest);
        }

        /// <summary>
        /// Returns true if PaymentMethodDetailsRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentMethodDetailsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentMethodDetailsRequest input)
        {
            if (input == null)
                return false;

            // Equality is field by field, with ordinal case-sensitive string comparison, so
            // timestamps are compared as text. For example, "2020-01-01 00:00:00" and "2020-1-1
            // 0:0:0" are not equal. Two nulls compare equal.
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
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null field is folded in as hash * 59 +
                // fieldHash, in the same order as Equals. With only the type set, whose underlying
                // value is 1, the hash is 41 * 59 + 1 = 2420.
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
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // The method always finishes after the length checks and never throws.
            yield break;
        }
    }

}
