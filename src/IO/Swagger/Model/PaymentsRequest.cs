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
    /// Request for /payments endpoint.
    /// </summary>
    [DataContract]
    public class PaymentsRequest : IEquatable<PaymentsRequest>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentsRequest" /> class.
        /// </summary>
        /// <param name="paymentRequestData">paymentRequestData (required).</param>
        public PaymentsRequest(PaymentRequestData paymentRequestData = null)
        {
            // to ensure "paymentRequestData" is required (not null)
            if (paymentRequestData == null)
            {
                // This only checks that the argument is not null; its required fields were already
                // enforced by the PaymentRequestData constructor.
                throw new InvalidDataException("paymentRequestData is a required property for PaymentsRequest and cannot be null");
            }
            else
            {
                this.PaymentRequestData = paymentRequestData;
            }
        }
        
        /// <summary>
        /// Gets or Sets PaymentRequestData
        /// </summary>
        [DataMember(Name="payment_request_data", EmitDefaultValue=false)]
        public PaymentRequestData PaymentRequestData { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentsRequest {\n");
            sb.Append("  PaymentRequestData: ").Append(PaymentRequestData).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The output wraps the data under payment_request_data, as the /payments endpoint
            // expects.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as PaymentsRequest);
        }

        /// <summary>
        /// Returns true if PaymentsRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentsRequest input)
        {
            if (input == null)
                return false;

            // Equality is delegated to PaymentRequestData, which compares every field and the
            // terminal list item by item.
            return 
                (
                    this.PaymentRequestData == input.PaymentRequestData ||
                    (this.PaymentRequestData != null &&
                    this.PaymentRequestData.Equals(input.PaymentRequestData))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Because the hash inherits the terminal list's reference hash, equal requests are not
            // guaranteed equal codes in hashed collections.
            int hashCode = 41;
            if (this.PaymentRequestData != null)
                hashCode = hashCode * 59 + this.PaymentRequestData.GetHashCode();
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
