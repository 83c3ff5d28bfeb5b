using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model {
    /// <summary>
    /// GetLastTransactionRequest
    /// </summary>
    [DataContract]
    public class GetLastTransactionRequest : IEquatable<GetLastTransactionRequest>, IValidatableObject
    {
        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            
            /// <summary>
            /// Enum GetLastTransaction for value: GetLastTransaction
            /// </summary>
            [EnumMember(Value = "GetLastTransaction")]
            GetLastTransaction = 1
            
        }
        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLastTransactionRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType.</param>
        /// <param name="deviceID">DeviceID.</param>
        public GetLastTransactionRequest(TransactionRequestTypeEnum? transactionRequestType = default(TransactionRequestTypeEnum?), string deviceID = default(string))
        {
            // Both arguments are optional. A null is left out of the JSON because of
            // EmitDefaultValue=false.
            this.TransactionRequestType = transactionRequestType;
            this.DeviceID = deviceID;
        }
        
        /// <summary>
        /// Gets or Sets DeviceID
        /// </summary>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Lists both properties in order. A null prints as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class GetLastTransactionRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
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
            // The request type is written as its EnumMember string, "GetLastTransaction", not as
            // the number 1.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object of another type becomes null through the cast and compares unequal.
            return this.Equals(input as GetLastTransactionRequest);
        }

        /// <summary>
        /// Returns true if GetLastTransactionRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of GetLastTransactionRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetLastTransactionRequest input)
        {
            // A null argument is never equal.
            if (input == null)
                return false;

            // Each field passes if both sides are null or both hold equal values; DeviceID
            // compares by ordinal value.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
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
            // Unchecked arithmetic lets the multiplication wrap around instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                // Null fields add nothing. For example, with only TransactionRequestType =
                // GetLastTransaction (underlying value 1), the hash is 41 * 59 + 1 = 2420.
                int hashCode = 41;
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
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
            // This type has no rules, so validation always succeeds, whatever DeviceID holds.
            yield break;
        }
    }

}
