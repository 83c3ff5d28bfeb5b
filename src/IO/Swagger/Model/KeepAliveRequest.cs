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
    /// KeepAliveRequest
    /// </summary>
    [DataContract]
    public class KeepAliveRequest :  IEquatable<KeepAliveRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum KeepAlive for value: KeepAlive
            /// </summary>
            [EnumMember(Value = "KeepAlive")]
            KeepAlive = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="KeepAliveRequest" /> class.
        /// </summary>
        public KeepAliveRequest(TransactionRequestTypeEnum? transactionRequestType = null)
        {
            // A null TransactionRequestType is left out of the JSON entirely because the member
            // has EmitDefaultValue set to false. When it is set, the StringEnumConverter and
            // EnumMember attributes write it as the text "KeepAlive" rather than the number 1.
            TransactionRequestType = transactionRequestType;
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class KeepAliveRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization goes through Newtonsoft with indentation. ToJson is virtual, so a
            // subclass can change the output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as KeepAliveRequest);
        }

        /// <summary>
        /// Returns true if KeepAliveRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of KeepAliveRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(KeepAliveRequest input)
        {
            if (input == null)
                return false;

            // Two nulls compare equal through the lifted == on the nullable enum. The Equals
            // branch is only reached when the values differ.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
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
                // The hash starts at 41, and each non-null field multiplies by 59 before its own
                // hash is added. For KeepAlive, whose underlying value is 1, that gives 41 * 59 +
                // 1 = 2420. A null field is skipped, so a null request always hashes to 41.
                int hashCode = 41;
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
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
            // This model declares no constraints, so validation always returns an empty sequence.
            yield break;
        }
    }

}
