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
    /// CancelGetCardRequest
    /// </summary>
    [DataContract]
    public class CancelGetCardRequest :  IEquatable<CancelGetCardRequest>, IValidatableObject
    {
        /// <summary>
        /// StringEnumConverter writes this enum as its EnumMember text rather than its number, so
        /// the JSON carries "CancelGetCard". The only member is 1, so a plain default value of 0 is
        /// not a named member. Leaving the property null is how "not set" is expressed.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum CancelGetCard for value: CancelGetCard
            /// </summary>
            [EnumMember(Value = "CancelGetCard")]
            CancelGetCard = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="CancelGetCardRequest" /> class.
        /// </summary>
        /// <param name="TransactionRequestType">TransactionRequestType.</param>
        public CancelGetCardRequest(TransactionRequestTypeEnum? transactionRequestType = default(TransactionRequestTypeEnum?), string deviceID = default(string))
        {
            // Both arguments default to null. With EmitDefaultValue=false on the data members, a
            // request built with no arguments leaves both fields out of the data contract output.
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
            // This text is for logs and debugging only. A null field prints as an empty value
            // after its label, so null and an empty DeviceID look the same here.
            var sb = new StringBuilder();
            sb.Append("class CancelGetCardRequest {\n");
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
            // The indented layout is for readability. The field names come from the DataMember
            // names above, so renaming a property does not change the JSON key while the Name
            // stays.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument or an object of another type fails the cast and becomes null, so the
            // typed overload returns false for both.
            return this.Equals(input as CancelGetCardRequest);
        }

        /// <summary>
        /// Returns true if CancelGetCardRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CancelGetCardRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CancelGetCardRequest input)
        {
            // Comparing against null is always false, even when every field of this instance is
            // null.
            if (input == null)
                return false;

            // Each clause treats two nulls as equal and otherwise compares by value. For example,
            // null DeviceID against null DeviceID matches, but null against "A" does not. DeviceID
            // is compared with ordinal, case-sensitive string equality.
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
            // The multiply-and-add chain can exceed int.MaxValue. In an unchecked block it wraps
            // instead of throwing OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                // The value starts at 41 and is multiplied by 59 for each non-null field. With
                // both fields set it is (41*59 + h1)*59 + h2, where 41*59 = 2419.
                int hashCode = 41;
                // Null fields are skipped rather than mixed in as zero. This keeps the hash in
                // step with Equals, which also treats two nulls as equal, so equal instances
                // always hash alike.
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
            // This type has no field constraints. DataAnnotations validation therefore always
            // succeeds for it, including when every field is null.
            yield break;
        }
    }
}
