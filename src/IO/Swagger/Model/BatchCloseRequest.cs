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
    /// Request model sent to close the terminal batch. Both members are optional in the
    /// constructor, and null members are left out of the JSON because EmitDefaultValue is false.
    /// </summary>
    [DataContract]
    public class BatchCloseRequest :  IEquatable<BatchCloseRequest>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum BatchClose for value: BatchClose
            /// </summary>
            [EnumMember(Value = "BatchClose")]
            BatchClose = 1
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchCloseRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">transactionRequestType.</param>
        /// <param name="deviceID">Device ID, assigned by LLUI. The value is required when there are more than one PIN Pad configured..</param>
        public BatchCloseRequest(TransactionRequestTypeEnum? transactionRequestType = default(TransactionRequestTypeEnum?), string deviceID = default(string))
        {
            // The enum is nullable, so an omitted type stays null and is not serialized, rather
            // than defaulting to BatchClose.
            this.TransactionRequestType = transactionRequestType;
            // DeviceID is stored as given, with no length or null check, because Validate reports
            // nothing for this class.
            this.DeviceID = deviceID;
        }
        
        /// <summary>
        /// Device ID, assigned by LLUI. The value is required when there are more than one PIN Pad configured.
        /// </summary>
        /// <value>Device ID, assigned by LLUI. The value is required when there are more than one PIN Pad configured.</value>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Nulls append nothing, so a missing value prints as an empty field after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("class BatchCloseRequest {\n");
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
            // StringEnumConverter on the enum writes the type as the string "BatchClose" rather
            // than the number 1.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a BatchCloseRequest, including null, becomes null through
            // "as" and so compares unequal.
            return this.Equals(input as BatchCloseRequest);
        }

        /// <summary>
        /// Returns true if BatchCloseRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of BatchCloseRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(BatchCloseRequest input)
        {
            // An instance is never equal to null, which keeps Equals(object) consistent for
            // foreign types.
            if (input == null)
                return false;

            // Two nulls are equal through ==. Otherwise value equality applies, and string
            // comparison is ordinal and case-sensitive.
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
            // The running product may overflow int, and unchecked lets it wrap instead of throwing
            // if the project enables overflow checks.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 and multiplier 59 mix the fields in order. A null field is skipped
                // rather than mixed in, so two all-null instances both hash to 41.
                int hashCode = 41;
                // The type is hashed before DeviceID, and swapping that order changes every stored
                // hash.
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                // Strings hash by value here, matching the value comparison in Equals.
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
            // No rules exist for this request, so validation always yields no results.
            yield break;
        }
    }
}
