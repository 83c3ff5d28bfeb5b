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
    /// PlansRequest
    /// </summary>
    [DataContract]
    public class PlansRequest : IEquatable<PlansRequest>, IValidatableObject
    { 
		/// <summary>
		/// TransactionRequestType
		/// </summary>
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
		public enum TransactionRequestTypeEnum
		{
			/// <summary>
			/// Enum Plans for value: Plans
			/// </summary>
			[EnumMember(Value = "Plans")]
			Plans = 1
		}
		/// <summary>
		/// Gets or Sets TransactionRequestType
		/// </summary>
		[DataMember(Name = "TransactionRequestType", EmitDefaultValue = false)]
		public TransactionRequestTypeEnum? TransactionRequestType { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PlansRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">transactionRequestType</param>
        /// <param name="lastUpdateDateTime">yyyy-mm-dd hh:mm:ss</param>
        /// <param name="deviceID">Id of the device</param>
        public PlansRequest(TransactionRequestTypeEnum? transactionRequestType = null, string lastUpdateDateTime = null, string deviceID = null)
        {
            // TransactionRequestType has one member, Plans, which is serialized as the string
            // "Plans". A null value is omitted from the JSON.
            this.TransactionRequestType = transactionRequestType;
            
            
            // The value is stored as text without parsing. Only its length is checked, and only by
            // Validate.
            this.LastUpdateDateTime = lastUpdateDateTime;
            
            
            this.DeviceID = deviceID;
        }
        
        /// <summary>
        /// yyyy-mm-dd hh:mm:ss
        /// </summary>
        /// <value>yyyy-mm-dd hh:mm:ss</value>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        /// <summary>
        /// Id of the device
        /// </summary>
        /// <value>Id of the device</value>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
          StringBuilder sb = new StringBuilder();
          sb.Append("class PlansRequest {\n");
          // An unset nullable enum prints nothing after the label, and a set one prints its member
          // name.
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
          // Only non-null members are emitted, under their DataMember names, because
          // EmitDefaultValue is false.
          return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as PlansRequest);
        }

        /// <summary>
        /// Returns true if PlansRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of PlansRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PlansRequest input)
        {
            if (input == null)
                return false;

            // A field counts as equal when both sides are null or both hold equal values. A null
            // on only one side makes the objects unequal.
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
            // The hash arithmetic is allowed to wrap on overflow instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                // For example, with only DeviceID set and its hash d, the result is 41 * 59 + d =
                // 2419 + d. A fully null request hashes to 41.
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
                // This check and the one below together accept only a length of exactly 19 when
                // LastUpdateDateTime is set. Null passes, and DeviceID has no rule.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // An empty sequence means LastUpdateDateTime is either null or exactly 19 characters
            // long.
            yield break;
        }
    }

}
