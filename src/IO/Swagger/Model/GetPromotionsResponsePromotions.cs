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
    /// One promotion entry inside a GetPromotionsResponse, made up of a short code and a display
    /// name.
    /// </summary>
    [DataContract]
    public class GetPromotionsResponsePromotions : IEquatable<GetPromotionsResponsePromotions>, IValidatableObject {
        /// <summary>
        /// Both arguments are optional and stored without checks.
        /// </summary>
        public GetPromotionsResponsePromotions(string code = null, string name = null)
        {
            this.Code = code;
            this.Name = name;
        }
        
        /// <summary>
        /// Gets or Sets Code
        /// </summary>
        [DataMember(Name="Code", EmitDefaultValue=false)]
        public string Code { get; set; }
        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name="Name", EmitDefaultValue=false)]
        public string Name { get; set; }
        
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
            // Human-readable dump. A null Code or Name shows as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class GetPromotionsResponsePromotions {\n");
            sb.Append("  Code: ").Append(Code).Append("\n");
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()  {
            // Indented JSON. A null Code or Name is left out.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // Returns false for null or for any object that is not a promotion entry.
            return this.Equals(input as GetPromotionsResponsePromotions);
        }

        /// <summary>
        /// Returns true if GetPromotionsResponsePromotions instances are equal
        /// </summary>
        /// <param name="input">Instance of GetPromotionsResponsePromotions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPromotionsResponsePromotions input) {
            // Entries are equal when Code and Name both match ordinally, with two nulls counting
            // as a match. SequenceEqual in the response relies on this to compare lists.
            if (input == null)
                return false;

            return 
                (
                    this.Code == input.Code ||
                    this.Code != null &&
                    this.Code.Equals(input.Code)
                ) && 
                (
                    this.Name == input.Name ||
                    this.Name != null &&
                    this.Name.Equals(input.Name)
                );
        }
        
        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            // Overflow wraps because of the unchecked block.
            unchecked {
                // The hash is seeded with 41, and each non-null field is folded in with a
                // multiplier of 59. With both fields null, the result is 41.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (this.Code != null)
                    hash = hash * 59 + this.Code.GetHashCode();
                    if (this.Name != null)
                    hash = hash * 59 + this.Name.GetHashCode();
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
            // Code (string) maxLength
            if(this.Code != null && this.Code.Length > 2) {
                // Code may be 1 or 2 characters long. A 2-character code passes this check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Code, length must be less than 2.", new [] { "Code" });
            }

            // Code (string) minLength
            if(this.Code != null && this.Code.Length < 1) {
                // Only an empty Code fails here. A null Code is not checked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Code, length must be greater than 1.", new [] { "Code" });
            }

            // Name (string) maxLength
            if(this.Name != null && this.Name.Length > 20) {
                // Name may be 1 to 20 characters long.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Name, length must be less than 20.", new [] { "Name" });
            }

            // Name (string) minLength
            if(this.Name != null && this.Name.Length < 1) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Name, length must be greater than 1.", new [] { "Name" });
            }

            // The results are lazy and are produced only as the caller enumerates them.
            yield break;
        }
    }

}
