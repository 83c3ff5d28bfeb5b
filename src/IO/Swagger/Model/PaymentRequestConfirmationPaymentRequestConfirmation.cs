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
    /// Settings. 
    /// </summary>
    [DataContract]
    public class PaymentRequestConfirmationPaymentRequestConfirmation : IEquatable<PaymentRequestConfirmationPaymentRequestConfirmation>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentRequestConfirmationPaymentRequestConfirmation" /> class.
        /// </summary>
        /// <param name="taxReceiptContent">Tax (fiscal) receipt content, this is important for invoicing if you use auto-send-to-torterel feature. See autoSendToTorterel request parameter..</param>
        /// <param name="orderNotes">Notes which are under payment total amount..</param>
        public PaymentRequestConfirmationPaymentRequestConfirmation(string taxReceiptContent = null, string orderNotes = null)
        {
            // Both values are optional and stored as given, with no checks on content or length.
            this.TaxReceiptContent = taxReceiptContent;
            this.OrderNotes = orderNotes;
        }
        
        /// <summary>
        /// Tax (fiscal) receipt content, this is important for invoicing if you use auto-send-to-torterel feature. See autoSendToTorterel request parameter.
        /// </summary>
        /// <value>Tax (fiscal) receipt content, this is important for invoicing if you use auto-send-to-torterel feature. See autoSendToTorterel request parameter.</value>
        [DataMember(Name="tax_receipt_content", EmitDefaultValue=false)]
        public string TaxReceiptContent { get; set; }

        /// <summary>
        /// Notes which are under payment total amount.
        /// </summary>
        /// <value>Notes which are under payment total amount.</value>
        [DataMember(Name="order_notes", EmitDefaultValue=false)]
        public string OrderNotes { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentRequestConfirmationPaymentRequestConfirmation {\n");
            // A null string appends nothing, so a missing value prints as an empty field rather
            // than the word null.
            sb.Append("  TaxReceiptContent: ").Append(TaxReceiptContent).Append("\n");
            sb.Append("  OrderNotes: ").Append(OrderNotes).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Null properties are left out of the JSON because EmitDefaultValue is false on both
            // members.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as PaymentRequestConfirmationPaymentRequestConfirmation);
        }

        /// <summary>
        /// Returns true if PaymentRequestConfirmationPaymentRequestConfirmation instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentRequestConfirmationPaymentRequestConfirmation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentRequestConfirmationPaymentRequestConfirmation input)
        {
            if (input == null)
                return false;

            // Strings compare ordinally and case-sensitively; two null values count as equal, and
            // a null against a non-null value does not.
            return 
                (
                    this.TaxReceiptContent == input.TaxReceiptContent ||
                    (this.TaxReceiptContent != null &&
                    this.TaxReceiptContent.Equals(input.TaxReceiptContent))
                ) && 
                (
                    this.OrderNotes == input.OrderNotes ||
                    (this.OrderNotes != null &&
                    this.OrderNotes.Equals(input.OrderNotes))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Example with only OrderNotes set: 41 * 59 + OrderNotes.GetHashCode(). Integer
            // overflow wraps silently in the default unchecked context.
            int hashCode = 41;
            if (this.TaxReceiptContent != null)
                hashCode = hashCode * 59 + this.TaxReceiptContent.GetHashCode();
            if (this.OrderNotes != null)
                hashCode = hashCode * 59 + this.OrderNotes.GetHashCode();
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
