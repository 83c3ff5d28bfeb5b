using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// Actions which must be performed after payment is completed. 
    /// </summary>
    [DataContract]
    public class PaymentRequestConfirmation : IEquatable<PaymentRequestConfirmation>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentRequestConfirmation" /> class.
        /// </summary>
        /// <param name="paymentRequestConfirmation">paymentRequestConfirmation.</param>
        public PaymentRequestConfirmation(PaymentRequestConfirmationPaymentRequestConfirmation paymentRequestConfirmation = null)
        {
            // The nested settings object is optional; null leaves the payment_request_confirmation
            // member out of the JSON because EmitDefaultValue is false.
            this._PaymentRequestConfirmation = paymentRequestConfirmation;
        }
        
        /// <summary>
        /// Gets or Sets PaymentRequestConfirmation
        /// </summary>
        [DataMember(Name="payment_request_confirmation", EmitDefaultValue=false)]
        public PaymentRequestConfirmationPaymentRequestConfirmation _PaymentRequestConfirmation { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentRequestConfirmation {\n");
            // StringBuilder.Append(object) calls the nested object's own ToString, so its
            // multi-line text is embedded here; null appends nothing.
            sb.Append("  _PaymentRequestConfirmation: ").Append(_PaymentRequestConfirmation).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json honours the DataContract and DataMember attributes, so the output
            // uses the snake_case names and omits null members.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast yields null for any other type, which the typed overload turns into
            // false.
            return this.Equals(input as PaymentRequestConfirmation);
        }

        /// <summary>
        /// Returns true if PaymentRequestConfirmation instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentRequestConfirmation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentRequestConfirmation input)
        {
            if (input == null)
                return false;

            // Reference equality covers both sides being null; otherwise equality is delegated to
            // the nested object's value comparison.
            return 
                (
                    this._PaymentRequestConfirmation == input._PaymentRequestConfirmation ||
                    (this._PaymentRequestConfirmation != null &&
                    this._PaymentRequestConfirmation.Equals(input._PaymentRequestConfirmation))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Starting from 41 and multiplying by 59 mixes each non-null member into the result; a
            // null member is skipped, so null and absent hash alike, matching Equals.
            int hashCode = 41;
            if (this._PaymentRequestConfirmation != null)
                hashCode = hashCode * 59 + this._PaymentRequestConfirmation.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No validation rules are defined, so every instance passes.
            yield break;
        }
    }
}
