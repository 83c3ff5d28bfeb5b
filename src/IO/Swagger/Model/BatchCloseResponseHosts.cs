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
    /// Per-host batch totals inside a BatchCloseResponse. Equality and hashing are by value, which
    /// is what the parent's SequenceEqual relies on.
    /// </summary>
    [DataContract]
    public class BatchCloseResponseHosts :  IEquatable<BatchCloseResponseHosts>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchCloseResponseHosts" /> class.
        /// </summary>
        /// <param name="sent">sent.</param>
        /// <param name="hostIdentification">Host identification..</param>
        /// <param name="hostName">Host name or brand abbreviation. Ex: &#x27;Mastercard&#x27;..</param>
        /// <param name="hostBatchNumber">Batch number that was sent to the host..</param>
        /// <param name="transactionsQuantity">Quantity of transactions sent to the host..</param>
        public BatchCloseResponseHosts(int? sent = default(int?), int? hostIdentification = default(int?), string hostName = default(string), int? hostBatchNumber = default(int?), int? transactionsQuantity = default(int?))
        {
            // All members are optional and are stored as given. No numeric member has a range
            // rule.
            this.Sent = sent;
            this.HostIdentification = hostIdentification;
            this.HostName = hostName;
            this.HostBatchNumber = hostBatchNumber;
            this.TransactionsQuantity = transactionsQuantity;
        }
        
        /// <summary>
        /// Gets or Sets Sent
        /// </summary>
        [DataMember(Name="Sent", EmitDefaultValue=false)]
        public int? Sent { get; set; }

        /// <summary>
        /// Host identification.
        /// </summary>
        /// <value>Host identification.</value>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }

        /// <summary>
        /// Host name or brand abbreviation. Ex: &#x27;Mastercard&#x27;.
        /// </summary>
        /// <value>Host name or brand abbreviation. Ex: &#x27;Mastercard&#x27;.</value>
        [DataMember(Name="HostName", EmitDefaultValue=false)]
        public string HostName { get; set; }

        /// <summary>
        /// Batch number that was sent to the host.
        /// </summary>
        /// <value>Batch number that was sent to the host.</value>
        [DataMember(Name="HostBatchNumber", EmitDefaultValue=false)]
        public int? HostBatchNumber { get; set; }

        /// <summary>
        /// Quantity of transactions sent to the host.
        /// </summary>
        /// <value>Quantity of transactions sent to the host.</value>
        [DataMember(Name="TransactionsQuantity", EmitDefaultValue=false)]
        public int? TransactionsQuantity { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null member appends nothing after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("class BatchCloseResponseHosts {\n");
            sb.Append("  Sent: ").Append(Sent).Append("\n");
            sb.Append("  HostIdentification: ").Append(HostIdentification).Append("\n");
            sb.Append("  HostName: ").Append(HostName).Append("\n");
            sb.Append("  HostBatchNumber: ").Append(HostBatchNumber).Append("\n");
            sb.Append("  TransactionsQuantity: ").Append(TransactionsQuantity).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null member is omitted from the JSON because EmitDefaultValue is false.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Foreign types and null compare unequal through "as".
            return this.Equals(input as BatchCloseResponseHosts);
        }

        /// <summary>
        /// Returns true if BatchCloseResponseHosts instances are equal
        /// </summary>
        /// <param name="input">Instance of BatchCloseResponseHosts to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(BatchCloseResponseHosts input)
        {
            // Null input is never equal.
            if (input == null)
                return false;

            // All five members must match, and a pair of nulls counts as equal. HostName
            // comparison is ordinal and case-sensitive.
            return 
                (
                    this.Sent == input.Sent ||
                    (this.Sent != null &&
                    this.Sent.Equals(input.Sent))
                ) && 
                (
                    this.HostIdentification == input.HostIdentification ||
                    (this.HostIdentification != null &&
                    this.HostIdentification.Equals(input.HostIdentification))
                ) && 
                (
                    this.HostName == input.HostName ||
                    (this.HostName != null &&
                    this.HostName.Equals(input.HostName))
                ) && 
                (
                    this.HostBatchNumber == input.HostBatchNumber ||
                    (this.HostBatchNumber != null &&
                    this.HostBatchNumber.Equals(input.HostBatchNumber))
                ) && 
                (
                    this.TransactionsQuantity == input.TransactionsQuantity ||
                    (this.TransactionsQuantity != null &&
                    this.TransactionsQuantity.Equals(input.TransactionsQuantity))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow wraps by design.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 and multiplier 59, with nulls skipped. Equal entries hash alike, but the
                // parent still hashes its list by reference.
                int hashCode = 41;
                // The hashing order runs Sent, HostIdentification, HostName, HostBatchNumber,
                // TransactionsQuantity, and any reordering changes the hash.
                if (this.Sent != null)
                    hashCode = hashCode * 59 + this.Sent.GetHashCode();
                if (this.HostIdentification != null)
                    hashCode = hashCode * 59 + this.HostIdentification.GetHashCode();
                if (this.HostName != null)
                    hashCode = hashCode * 59 + this.HostName.GetHashCode();
                if (this.HostBatchNumber != null)
                    hashCode = hashCode * 59 + this.HostBatchNumber.GetHashCode();
                if (this.TransactionsQuantity != null)
                    hashCode = hashCode * 59 + this.TransactionsQuantity.GetHashCode();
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
            // HostName (string) maxLength
            if(this.HostName != null && this.HostName.Length > 13)
            {
                // The accepted length is 1 to 13 inclusive. "Mastercard" has 10 characters and
                // passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be less than 13.", new [] { "HostName" });
            }

            // HostName (string) minLength
            if(this.HostName != null && this.HostName.Length < 1)
            {
                // Only the empty string is caught here. A null HostName passes both checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be greater than 1.", new [] { "HostName" });
            }

            // Only HostName has rules, and the integer members are never range-checked.
            yield break;
        }
    }
}
