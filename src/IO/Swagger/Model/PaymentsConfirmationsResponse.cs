using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// Response on /payments/confirmations endpoint.
    /// </summary>
    [DataContract]
    public class PaymentsConfirmationsResponse : IEquatable<PaymentsConfirmationsResponse>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentsConfirmationsResponse" /> class.
        /// </summary>
        /// <param name="paymentRequestData">paymentRequestData (required).</param>
        /// <param name="paymentRequestConfirmation">paymentRequestConfirmation (required).</param>
        /// <param name="paymentData">paymentData (required).</param>
        public PaymentsConfirmationsResponse(PaymentRequestData paymentRequestData = null, PaymentRequestConfirmation paymentRequestConfirmation = null, PaymentData paymentData = null)
        {
            // to ensure "paymentRequestData" is required (not null)
            if (paymentRequestData == null)
            {
                // All three parts must be present, and they are checked in the order they are
                // declared; the first null one throws.
                throw new InvalidDataException("paymentRequestData is a required property for PaymentsConfirmationsResponse and cannot be null");
            }
            else
            {
                this.PaymentRequestData = paymentRequestData;
            }
            // to ensure "paymentRequestConfirmation" is required (not null)
            if (paymentRequestConfirmation == null)
            {
                throw new InvalidDataException("paymentRequestConfirmation is a required property for PaymentsConfirmationsResponse and cannot be null");
            }
            else
            {
                this.PaymentRequestConfirmation = paymentRequestConfirmation;
            }
            // to ensure "paymentData" is required (not null)
            if (paymentData == null)
            {
                throw new InvalidDataException("paymentData is a required property for PaymentsConfirmationsResponse and cannot be null");
            }
            else
            {
                this.PaymentData = paymentData;
            }
        }
        
        /// <summary>
        /// Gets or Sets PaymentRequestData
        /// </summary>
        [DataMember(Name="payment_request_data", EmitDefaultValue=false)]
        public PaymentRequestData PaymentRequestData { get; set; }

        /// <summary>
        /// Gets or Sets PaymentRequestConfirmation
        /// </summary>
        [DataMember(Name="payment_request_confirmation", EmitDefaultValue=false)]
        public PaymentRequestConfirmation PaymentRequestConfirmation { get; set; }

        /// <summary>
        /// Gets or Sets PaymentData
        /// </summary>
        [DataMember(Name="payment_data", EmitDefaultValue=false)]
        public PaymentData PaymentData { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentsConfirmationsResponse {\n");
            // The embedded request data prints its terminal list as a type name, not as the
            // terminal ids.
            sb.Append("  PaymentRequestData: ").Append(PaymentRequestData).Append("\n");
            sb.Append("  PaymentRequestConfirmation: ").Append(PaymentRequestConfirmation).Append("\n");
            sb.Append("  PaymentData: ").Append(PaymentData).Append("\n");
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
            return this.Equals(input as PaymentsConfirmationsResponse);
        }

        /// <summary>
        /// Returns true if PaymentsConfirmationsResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentsConfirmationsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentsConfirmationsResponse input)
        {
            if (input == null)
                return false;

            // Request data equality compares the terminal list by item sequence, so the order of
            // terminals matters.
            return 
                (
                    this.PaymentRequestData == input.PaymentRequestData ||
                    (this.PaymentRequestData != null &&
                    this.PaymentRequestData.Equals(input.PaymentRequestData))
                ) && 
                (
                    this.PaymentRequestConfirmation == input.PaymentRequestConfirmation ||
                    (this.PaymentRequestConfirmation != null &&
                    this.PaymentRequestConfirmation.Equals(input.PaymentRequestConfirmation))
                ) && 
                (
                    this.PaymentData == input.PaymentData ||
                    (this.PaymentData != null &&
                    this.PaymentData.Equals(input.PaymentData))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The request data part contributes a reference-based list hash, so equal responses
            // can still produce different codes.
            int hashCode = 41;
            if (this.PaymentRequestData != null)
                hashCode = hashCode * 59 + this.PaymentRequestData.GetHashCode();
            if (this.PaymentRequestConfirmation != null)
                hashCode = hashCode * 59 + this.PaymentRequestConfirmation.GetHashCode();
            if (this.PaymentData != null)
                hashCode = hashCode * 59 + this.PaymentData.GetHashCode();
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
