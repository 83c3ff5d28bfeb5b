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
    /// Payment request terminals list.
    /// </summary>
    [DataContract]
    public class PaymentRequestDataTerminalsList : IEquatable<PaymentRequestDataTerminalsList>, IValidatableObject
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentRequestDataTerminalsList" /> class.
        /// </summary>
        /// <param name="terminalId">Supported terminals (POS) are: [\&quot;MPOS\&quot;,\&quot;VerifonePay2500\&quot;,\&quot;VerifonneRuby2\&quot;] Other POSes will be added in the future. (required).</param>
        public PaymentRequestDataTerminalsList(string terminalId = null)
        {
            // to ensure "terminalId" is required (not null)
            if (terminalId == null)
            {
                // Only null is rejected. An empty string or a name outside the documented terminal
                // list is accepted unchanged.
                throw new InvalidDataException("terminalId is a required property for PaymentRequestDataTerminalsList and cannot be null");
            }
            else
            {
                this.TerminalId = terminalId;
            }
        }
        
        /// <summary>
        /// Supported terminals (POS) are: [\&quot;MPOS\&quot;,\&quot;VerifonePay2500\&quot;,\&quot;VerifonneRuby2\&quot;] Other POSes will be added in the future.
        /// </summary>
        /// <value>Supported terminals (POS) are: [\&quot;MPOS\&quot;,\&quot;VerifonePay2500\&quot;,\&quot;VerifonneRuby2\&quot;] Other POSes will be added in the future.</value>
        [DataMember(Name="terminal_id", EmitDefaultValue=false)]
        public string TerminalId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentRequestDataTerminalsList {\n");
            sb.Append("  TerminalId: ").Append(TerminalId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The id is written as terminal_id; being required by the constructor, it is always
            // present unless later set to null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as PaymentRequestDataTerminalsList);
        }

        /// <summary>
        /// Returns true if PaymentRequestDataTerminalsList instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentRequestDataTerminalsList to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentRequestDataTerminalsList input)
        {
            if (input == null)
                return false;

            // The comparison is ordinal and case-sensitive, so terminal ids that differ only by
            // case are not equal.
            return 
                (
                    this.TerminalId == input.TerminalId ||
                    (this.TerminalId != null &&
                    this.TerminalId.Equals(input.TerminalId))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Example: a null TerminalId gives 41, and any other id gives 41 * 59 plus the string
            // hash.
            int hashCode = 41;
            if (this.TerminalId != null)
                hashCode = hashCode * 59 + this.TerminalId.GetHashCode();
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
