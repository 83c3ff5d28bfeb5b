using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using SwaggerDateConverter = IO.Swagger.Client.SwaggerDateConverter;

namespace IO.Swagger.Model {
    /// <summary>
    /// Request body for the promotion lookup. The only request type defined is GetPromotions, which
    /// is written as that string because of StringEnumConverter and EnumMember.
    /// </summary>
    [DataContract]
    public class GetPromotionsRequest : IEquatable<GetPromotionsRequest>, IValidatableObject {
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum GetPromotions for value: GetPromotions
            /// </summary>
            [EnumMember(Value = "GetPromotions")]
            GetPromotions = 1        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum? TransactionRequestType { get; set; }

        /// <summary>
        /// All arguments are optional and stored unchecked. LastUpdateDateTime is kept as a string,
        /// so its format is not checked here, only its length when Validate runs.
        /// </summary>
        public GetPromotionsRequest(TransactionRequestTypeEnum? transactionRequestType = null, string lastUpdateDateTime = null, string deviceID = null, string userID = null)
        {
            this.TransactionRequestType = transactionRequestType;
            this.LastUpdateDateTime = lastUpdateDateTime;
            this.DeviceID = deviceID;
            this.UserID = userID;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdateDateTime
        /// </summary>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }
        /// <summary>
        /// Gets or Sets DeviceID
        /// </summary>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }
        /// <summary>
        /// Gets or Sets UserID
        /// </summary>
        [DataMember(Name="UserID", EmitDefaultValue=false)]
        public string UserID { get; set; }
        
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
            // Human-readable dump. A null TransactionRequestType appends nothing. A set value
            // appends the enum's member name.
            var sb = new StringBuilder();
            sb.Append("class GetPromotionsRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("  UserID: ").Append(UserID).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()  {
            // Indented JSON. TransactionRequestType is written as the string "GetPromotions"
            // rather than 1, and any null member is omitted.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // Returns false for null or for any object that is not a GetPromotionsRequest.
            return this.Equals(input as GetPromotionsRequest);
        }

        /// <summary>
        /// Returns true if GetPromotionsRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of GetPromotionsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPromotionsRequest input) {
            // Fields are compared pairwise, and two nulls count as a match. The string comparisons
            // are ordinal and case-sensitive.
            if (input == null)
                return false;

            // For the nullable enum, == already compares the values, so two unset request types
            // are equal.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType)
                ) && 
                (
                    this.LastUpdateDateTime == input.LastUpdateDateTime ||
                    this.LastUpdateDateTime != null &&
                    this.LastUpdateDateTime.Equals(input.LastUpdateDateTime)
                ) && 
                (
                    this.DeviceID == input.DeviceID ||
                    this.DeviceID != null &&
                    this.DeviceID.Equals(input.DeviceID)
                ) && 
                (
                    this.UserID == input.UserID ||
                    this.UserID != null &&
                    this.UserID.Equals(input.UserID)
                );
        }
        
        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            // Overflow wraps silently because of the unchecked block.
            unchecked {
                // Each field is mixed in as hash*59 + fieldHash. When every field is null, the
                // result is the seed 41, so all empty requests hash the same.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (this.TransactionRequestType != null)
                    hash = hash * 59 + this.TransactionRequestType.GetHashCode();
                    if (this.LastUpdateDateTime != null)
                    hash = hash * 59 + this.LastUpdateDateTime.GetHashCode();
                    if (this.DeviceID != null)
                    hash = hash * 59 + this.DeviceID.GetHashCode();
                    if (this.UserID != null)
                    hash = hash * 59 + this.UserID.GetHashCode();
                return hash;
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
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19) {
                // Together with the minimum check below, any non-null LastUpdateDateTime must be
                // exactly 19 characters long.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19) {
                // A value shorter than 19 characters fails here. A null value skips both checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // UserID (string) maxLength
            if(this.UserID != null && this.UserID.Length > 5) {
                // UserID may be 1 to 5 characters long. A 5-character value passes this check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if(this.UserID != null && this.UserID.Length < 1) {
                // Only an empty UserID fails here. DeviceID has no length rule at all.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // The validation rules are evaluated lazily as the caller enumerates the results.
            yield break;
        }
    }

}
