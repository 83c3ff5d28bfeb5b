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
    /// ConfirmTransactionRequest
    /// </summary>
    [DataContract]
    public class ConfirmTransactionRequest :  IEquatable<ConfirmTransactionRequest>, IValidatableObject
    {
        /// <summary>
        /// StringEnumConverter writes this enum as the text "ConfirmTransaction". The only member
        /// is 1, so null, not 0, is how "no type set" is expressed.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum ConfirmTransaction for value: ConfirmTransaction
            /// </summary>
            [EnumMember(Value = "ConfirmTransaction")]
            ConfirmTransaction = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmTransactionRequest" /> class.
        /// </summary>
        /// <param name="TransactionRequestType">TransactionRequestType.</param>
        public ConfirmTransactionRequest(TransactionRequestTypeEnum? transactionRequestType = default(TransactionRequestTypeEnum?), string deviceID = default(string))
        {
            // Both arguments default to null. Null members are omitted from the data contract
            // output because of EmitDefaultValue=false.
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
            // This debug text shows a null field as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class ConfirmTransactionRequest {\n");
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
            // The JSON keys follow the DataMember names, so renaming a property does not change
            // the output while the Name stays.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument or a different type fails the cast, so the result is false.
            return this.Equals(input as ConfirmTransactionRequest);
        }

        /// <summary>
        /// Returns true if ConfirmTransactionRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of ConfirmTransactionRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ConfirmTransactionRequest input)
        {
            // An instance is never equal to null.
            if (input == null)
                return false;

            // Two nulls in the same field count as equal. Otherwise the fields are compared by
            // value, with DeviceID compared ordinally and case-sensitively.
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
            // The unchecked block makes the arithmetic below wrap on overflow instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41 and is multiplied by 59 for each non-null field, so with
                // one field set it is 2419 + fieldHash. Null fields are skipped, which keeps the
                // result in step with Equals.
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
            // This type has no field constraints, so validation always succeeds, even when both
            // fields are null.
            yield break;
        }
    }
}
