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
    /// Request for /payments/confirmations endpoint.
    /// </summary>
    [DataContract]
    public class PaymentsConfirmationsRequest : IEquatable<PaymentsConfirmationsRequest>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentsConfirmationsRequest" /> class.
        /// </summary>
        /// <param name="paymentRequestConfirmation">paymentRequestConfirmation.</param>
        public PaymentsConfirmationsRequest(PaymentRequestConfirmation paymentRequestConfirmation = null)
        {
            // Unlike the other requests this wrapper accepts null and then omits
            // payment_request_confirmation from the JSON.
            this.PaymentRequestConfirmation = paymentRequestConfirmation;
        }
        
        /// <summary>
        /// Gets or Sets PaymentRequestConfirmation
        /// </summary>
        [DataMember(Name="payment_request_confirmation", EmitDefaultValue=false)]
        public PaymentRequestConfirmation PaymentRequestConfirmation { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentsConfirmationsRequest {\n");
            // The nested object prints its own multi-line text, so the output contains nested
            // class blocks.
            sb.Append("  PaymentRequestConfirmation: ").Append(PaymentRequestConfirmation).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as PaymentsConfirmationsRequest);
        }

        /// <summary>
        /// Returns true if PaymentsConfirmationsRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentsConfirmationsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentsConfirmationsRequest input)
        {
            if (input == null)
                return false;

            // Comparison goes down through every level to the strings in the confirmation
            // settings.
            return 
                (
                    this.PaymentRequestConfirmation == input.PaymentRequestConfirmation ||
                    (this.PaymentRequestConfirmation != null &&
                    this.PaymentRequestConfirmation.Equals(input.PaymentRequestConfirmation))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The nested hash is itself built from the settings strings, so equal trees give equal
            // codes.
            int hashCode = 41;
            if (this.PaymentRequestConfirmation != null)
                hashCode = hashCode * 59 + this.PaymentRequestConfirmation.GetHashCode();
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
