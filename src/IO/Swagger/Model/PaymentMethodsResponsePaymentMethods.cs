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
    /// PaymentMethodsResponsePaymentMethods
    /// </summary>
    [DataContract]
    public class PaymentMethodsResponsePaymentMethods : IEquatable<PaymentMethodsResponsePaymentMethods>, IValidatableObject
    { 
		/// <summary>
		/// Defines MerchantPaymentMethodSupportsCashback
		/// </summary>
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
		public enum MerchantPaymentMethodSupportsCashbackEnum
		{
			/// <summary>
			/// Enum _0 for value: 0
			/// </summary>
			[EnumMember(Value = "0")]
			_0 = 1,
			/// <summary>
			/// Enum _1 for value: 1
			/// </summary>
			[EnumMember(Value = "1")]
			_1 = 2
		}
		/// <summary>
		/// Gets or Sets MerchantPaymentMethodSupportsCashback
		/// </summary>
		[DataMember(Name = "MerchantPaymentMethodSupportsCashback", EmitDefaultValue = false)]
		public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodsResponsePaymentMethods" /> class.
        /// </summary>
        /// <param name="abbreviation">Abbreviation</param>
        /// <param name="name">Name</param>
        /// <param name="merchantPaymentMethodID">Merchant&#x27;s payment method identification</param>
        /// <param name="merchantPaymentMethodType">Merchant’s payment method type</param>
        /// <param name="merchantPaymentMethodSupportsCashback">Does merchant payment method support cash back. 0 - merchant does not support cash back 1 - merchant supports cash back  </param>
        public PaymentMethodsResponsePaymentMethods(string abbreviation = null, string name = null, string merchantPaymentMethodID = null, string merchantPaymentMethodType = null, MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = null)
        {
            
            
            
            // The arguments are stored without checks. The length rules are applied only by
            // Validate.
            this.Abbreviation = abbreviation;
            
            
            this.Name = name;
            
            
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            
            
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            // The enum's numeric values are 1 and 2, so default(0) is not a member. The wire
            // values are the EnumMember strings "0" and "1", and a null value leaves the field out
            // of the JSON.
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
        }
        
        /// <summary>
        /// Abbreviation
        /// </summary>
        /// <value>Abbreviation</value>
        [DataMember(Name="Abbreviation", EmitDefaultValue=false)]
        public string Abbreviation { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        /// <value>Name</value>
        [DataMember(Name="Name", EmitDefaultValue=false)]
        public string Name { get; set; }

        /// <summary>
        /// Merchant&#x27;s payment method identification
        /// </summary>
        /// <value>Merchant&#x27;s payment method identification</value>
        [DataMember(Name="MerchantPaymentMethodID", EmitDefaultValue=false)]
        public string MerchantPaymentMethodID { get; set; }

        /// <summary>
        /// Merchant’s payment method type
        /// </summary>
        /// <value>Merchant’s payment method type</value>
        [DataMember(Name="MerchantPaymentMethodType", EmitDefaultValue=false)]
        public string MerchantPaymentMethodType { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
          StringBuilder sb = new StringBuilder();
          sb.Append("class PaymentMethodsResponsePaymentMethods {\n");
          sb.Append("  Abbreviation: ").Append(Abbreviation).Append("\n");
          sb.Append("  Name: ").Append(Name).Append("\n");
          sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
          sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
          // An enum value prints as its member name, _0 or _1, not as the "0"/"1" wire string used
          // in JSON.
          sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
          sb.Append("}\n");
          return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
          // Json.NET writes MerchantPaymentMethodSupportsCashback as the string "0" or "1" through
          // StringEnumConverter and the EnumMember attributes.
          return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A non-matching type becomes null through "as", and the typed overload then returns
            // false.
            return this.Equals(input as PaymentMethodsResponsePaymentMethods);
        }

        /// <summary>
        /// Returns true if PaymentMethodsResponsePaymentMethods instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentMethodsResponsePaymentMethods to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentMethodsResponsePaymentMethods input)
        {
            if (input == null)
                return false;

            // Fields match when both are null or their values are equal. The nullable enum
            // compares by underlying value, so _0 never equals _1.
            return 
                (
                    this.Abbreviation == input.Abbreviation ||
                    (this.Abbreviation != null &&
                    this.Abbreviation.Equals(input.Abbreviation))
                ) && 
                (
                    this.Name == input.Name ||
                    (this.Name != null &&
                    this.Name.Equals(input.Name))
                ) && 
                (
                    this.MerchantPaymentMethodID == input.MerchantPaymentMethodID ||
                    (this.MerchantPaymentMethodID != null &&
                    this.MerchantPaymentMethodID.Equals(input.MerchantPaymentMethodID))
                ) && 
                (
                    this.MerchantPaymentMethodType == input.MerchantPaymentMethodType ||
                    (this.MerchantPaymentMethodType != null &&
                    this.MerchantPaymentMethodType.Equals(input.MerchantPaymentMethodType))
                ) && 
                (
                    this.MerchantPaymentMethodSupportsCashback == input.MerchantPaymentMethodSupportsCashback ||
                    (this.MerchantPaymentMethodSupportsCashback != null &&
                    this.MerchantPaymentMethodSupportsCashback.Equals(input.MerchantPaymentMethodSupportsCashback))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The multiply-and-add can overflow int, and unchecked lets it wrap silently.
            unchecked // Overflow is fine, just wrap
            {
                // The seed is 41, and null fields are skipped. For example, with only Abbreviation
                // set and its hash h, the result is 41 * 59 + h = 2419 + h.
                int hashCode = 41;
                if (this.Abbreviation != null)
                    hashCode = hashCode * 59 + this.Abbreviation.GetHashCode();
                if (this.Name != null)
                    hashCode = hashCode * 59 + this.Name.GetHashCode();
                if (this.MerchantPaymentMethodID != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodID.GetHashCode();
                if (this.MerchantPaymentMethodType != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodType.GetHashCode();
                if (this.MerchantPaymentMethodSupportsCashback != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodSupportsCashback.GetHashCode();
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
            // Abbreviation (string) maxLength
            if(this.Abbreviation != null && this.Abbreviation.Length > 2)
            {
                // Abbreviation must be 1 or 2 characters when set, since only a length above 2 is
                // rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Abbreviation, length must be less than 2.", new [] { "Abbreviation" });
            }

            // Abbreviation (string) minLength
            if(this.Abbreviation != null && this.Abbreviation.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Abbreviation, length must be greater than 1.", new [] { "Abbreviation" });
            }

            // Name (string) maxLength
            if(this.Name != null && this.Name.Length > 12)
            {
                // Name must have length 1 to 12 inclusive when set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Name, length must be less than 12.", new [] { "Name" });
            }

            // Name (string) minLength
            if(this.Name != null && this.Name.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Name, length must be greater than 1.", new [] { "Name" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                // MerchantPaymentMethodID and MerchantPaymentMethodType each accept 1 to 4
                // characters when set. Null passes both of their rules.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // If every set field is within bounds, no results are returned. The cashback enum has
            // no rule of its own.
            yield break;
        }
    }

}
