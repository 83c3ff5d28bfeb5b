using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using IO.Swagger.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model {
    /// <summary>
    /// One entry in a response's PaymentMethods list. All members are optional strings and are
    /// omitted from serialized output when null. IsInstallmentsAllowed and PaymentFacilities are
    /// stored as text, not booleans, so the checks below limit them only by length.
    /// </summary>
    [DataContract]
    public class PaymentMethodDetailsResponsePaymentMethods : IEquatable<PaymentMethodDetailsResponsePaymentMethods>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodDetailsResponsePaymentMethods" /> class.
        /// </summary>
        /// <param name="abbreviation">Abbreviation of Payment Method (ISO8583-1987 code) e.g. &#39;DE&#39;.</param>
        /// <param name="paymentMethodDescription">Description of Payment Method e.g. &#39;DEBIT&#39;.</param>
        /// <param name="isInstallmentsAllowed">Defines if it supports installments plans by the host.</param>
        /// <param name="paymentFacilities">Defines if this facility is supported by the host and available to the client..</param>
        public PaymentMethodDetailsResponsePaymentMethods(string abbreviation = null, string paymentMethodDescription = null, string isInstallmentsAllowed = null, string paymentFacilities = null)
        {
            // The constructor stores each argument as given, with no checks.
            this.Abbreviation = abbreviation;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.IsInstallmentsAllowed = isInstallmentsAllowed;
            this.PaymentFacilities = paymentFacilities;
        }
        
        /// <summary>
        /// Abbreviation of Payment Method (ISO8583-1987 code) e.g. &#39;DE&#39;
        /// </summary>
        /// <value>Abbreviation of Payment Method (ISO8583-1987 code) e.g. &#39;DE&#39;</value>
        [DataMember(Name="Abbreviation", EmitDefaultValue=false)]
        public string Abbreviation { get; set; }

        /// <summary>
        /// Description of Payment Method e.g. &#39;DEBIT&#39;
        /// </summary>
        /// <value>Description of Payment Method e.g. &#39;DEBIT&#39;</value>
        [DataMember(Name="PaymentMethodDescription", EmitDefaultValue=false)]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        /// Defines if it supports installments plans by the host
        /// </summary>
        /// <value>Defines if it supports installments plans by the host</value>
        [DataMember(Name="IsInstallmentsAllowed", EmitDefaultValue=false)]
        public string IsInstallmentsAllowed { get; set; }

        /// <summary>
        /// Defines if this facility is supported by the host and available to the client.
        /// </summary>
        /// <value>Defines if this facility is supported by the host and available to the client.</value>
        [DataMember(Name="PaymentFacilities", EmitDefaultValue=false)]
        public string PaymentFacilities { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A debug text dump with one line per member. Null members print as an empty value.
            var sb = new StringBuilder();
            sb.Append("class PaymentMethodDetailsResponsePaymentMethods {\n");
            sb.Append("  Abbreviation: ").Append(Abbreviation).Append("\n");
            sb.Append("  PaymentMethodDescription: ").Append(PaymentMethodDescription).Append("\n");
            sb.Append("  IsInstallmentsAllowed: ").Append(IsInstallmentsAllowed).Append("\n");
            sb.Append("  PaymentFacilities: ").Append(PaymentFacilities).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes with indentation, leaving out null members.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument or one of another type yields false through the typed overload.
            return this.Equals(input as PaymentMethodDetailsResponsePaymentMethods);
        }

        /// <summary>
        /// Returns true if PaymentMethodDetailsResponsePaymentMethods instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentMethodDetailsResponsePaymentMethods to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentMethodDetailsResponsePaymentMethods input)
        {
            // An instance never equals null. Two instances with all members null are equal.
            if (input == null)
                return false;

            // Strings are compared with the default ordinal, case-sensitive Equals. Two null
            // values count as equal. A null value and a non-null value do not.
            return 
                (
                    this.Abbreviation == input.Abbreviation ||
                    (this.Abbreviation != null &&
                    this.Abbreviation.Equals(input.Abbreviation))
                ) && 
                (
                    this.PaymentMethodDescription == input.PaymentMethodDescription ||
                    (this.PaymentMethodDescription != null &&
                    this.PaymentMethodDescription.Equals(input.PaymentMethodDescription))
                ) && 
                (
                    this.IsInstallmentsAllowed == input.IsInstallmentsAllowed ||
                    (this.IsInstallmentsAllowed != null &&
                    this.IsInstallmentsAllowed.Equals(input.IsInstallmentsAllowed))
                ) && 
                (
                    this.PaymentFacilities == input.PaymentFacilities ||
                    (this.PaymentFacilities != null &&
                    this.PaymentFacilities.Equals(input.PaymentFacilities))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow wraps silently.
            unchecked // Overflow is fine, just wrap
            {
                // The same 41 / 59 fold is used here. For example, if Abbreviation is the only
                // non-null member, the result is 2419 plus the string's hash.
                int hashCode = 41;
                if (this.Abbreviation != null)
                    hashCode = hashCode * 59 + this.Abbreviation.GetHashCode();
                if (this.PaymentMethodDescription != null)
                    hashCode = hashCode * 59 + this.PaymentMethodDescription.GetHashCode();
                if (this.IsInstallmentsAllowed != null)
                    hashCode = hashCode * 59 + this.IsInstallmentsAllowed.GetHashCode();
                if (this.PaymentFacilities != null)
                    hashCode = hashCode * 59 + this.PaymentFacilities.GetHashCode();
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
                // A null value skips both checks. Abbreviation must be 1 to 2 characters long.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Abbreviation, length must be less than 2.", new [] { "Abbreviation" });
            }

            // Abbreviation (string) minLength
            if(this.Abbreviation != null && this.Abbreviation.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Abbreviation, length must be greater than 1.", new [] { "Abbreviation" });
            }

            // PaymentMethodDescription (string) maxLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length > 12)
            {
                // PaymentMethodDescription must be 1 to 12 characters long.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be less than 12.", new [] { "PaymentMethodDescription" });
            }

            // PaymentMethodDescription (string) minLength
            if(this.PaymentMethodDescription != null && this.PaymentMethodDescription.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentMethodDescription, length must be greater than 1.", new [] { "PaymentMethodDescription" });
            }

            // IsInstallmentsAllowed (string) maxLength
            if(this.IsInstallmentsAllowed != null && this.IsInstallmentsAllowed.Length > 1)
            {
                // The minimum and maximum are both 1, so IsInstallmentsAllowed passes only as a
                // single character.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for IsInstallmentsAllowed, length must be less than 1.", new [] { "IsInstallmentsAllowed" });
            }

            // IsInstallmentsAllowed (string) minLength
            if(this.IsInstallmentsAllowed != null && this.IsInstallmentsAllowed.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for IsInstallmentsAllowed, length must be greater than 1.", new [] { "IsInstallmentsAllowed" });
            }

            // PaymentFacilities (string) maxLength
            if(this.PaymentFacilities != null && this.PaymentFacilities.Length > 1)
            {
                // PaymentFacilities must also be exactly one character.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentFacilities, length must be less than 1.", new [] { "PaymentFacilities" });
            }

            // PaymentFacilities (string) minLength
            if(this.PaymentFacilities != null && this.PaymentFacilities.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for PaymentFacilities, length must be greater than 1.", new [] { "PaymentFacilities" });
            }

            // All failures are yielded in order before the iterator ends.
            yield break;
        }
    }

}
