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
    /// Data contract for one host's entry in a last-transaction reply. Every member uses
    /// EmitDefaultValue=false, so a null property is left out of the serialized output rather than
    /// written as null.
    /// </summary>
    [DataContract]
    public class GetLastTransactionResponseHosts : IEquatable<GetLastTransactionResponseHosts>, IValidatableObject {
        /// <summary>
        /// All arguments are optional and are stored as given, with no checks. Length rules are
        /// applied only when Validate is called, so an instance can hold values that Validate would
        /// reject.
        /// </summary>
        public GetLastTransactionResponseHosts(int? sent = null, int? hostIdentification = null, string hostName = null, int? hostBatchNumber = null, int? transactionsQuantity = null)
        {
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
        /// Gets or Sets HostIdentification
        /// </summary>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }
        /// <summary>
        /// Gets or Sets HostName
        /// </summary>
        [DataMember(Name="HostName", EmitDefaultValue=false)]
        public string HostName { get; set; }
        /// <summary>
        /// Gets or Sets HostBatchNumber
        /// </summary>
        [DataMember(Name="HostBatchNumber", EmitDefaultValue=false)]
        public int? HostBatchNumber { get; set; }
        /// <summary>
        /// Gets or Sets TransactionsQuantity
        /// </summary>
        [DataMember(Name="TransactionsQuantity", EmitDefaultValue=false)]
        public int? TransactionsQuantity { get; set; }
        
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
            // Builds a multi-line, human-readable dump. A null value appends nothing, so an unset
            // field shows as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class GetLastTransactionResponseHosts {\n");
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
        public virtual string ToJson()  {
            // Serializes through Newtonsoft.Json with indentation. The enum-free members here are
            // written as plain numbers and strings.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // A null argument or an object of another type becomes null through "as", and the
            // typed overload then returns false.
            return this.Equals(input as GetLastTransactionResponseHosts);
        }

        /// <summary>
        /// Returns true if GetLastTransactionResponseHosts instances are equal
        /// </summary>
        /// <param name="input">Instance of GetLastTransactionResponseHosts to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetLastTransactionResponseHosts input) {
            // Equality is field by field. Two nulls count as equal, and a null is never equal to a
            // set value.
            if (input == null)
                return false;

            // The == test covers the case where both sides are null. For the int? fields it also
            // covers equal values, so the Equals call after it only matters for strings.
            return 
                (
                    this.Sent == input.Sent ||
                    this.Sent != null &&
                    this.Sent.Equals(input.Sent)
                ) && 
                (
                    this.HostIdentification == input.HostIdentification ||
                    this.HostIdentification != null &&
                    this.HostIdentification.Equals(input.HostIdentification)
                ) && 
                (
                    this.HostName == input.HostName ||
                    this.HostName != null &&
                    this.HostName.Equals(input.HostName)
                ) && 
                (
                    this.HostBatchNumber == input.HostBatchNumber ||
                    this.HostBatchNumber != null &&
                    this.HostBatchNumber.Equals(input.HostBatchNumber)
                ) && 
                (
                    this.TransactionsQuantity == input.TransactionsQuantity ||
                    this.TransactionsQuantity != null &&
                    this.TransactionsQuantity.Equals(input.TransactionsQuantity)
                );
        }
        
        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            // Unchecked lets the multiply-and-add wrap around on overflow instead of throwing.
            unchecked {
                // The hash starts at 41 and folds in each non-null field as hash*59 + fieldHash.
                // For example, with only Sent = 2 set, the result is 41*59 + 2 = 2421. A null
                // field is skipped entirely, so it adds nothing to the hash.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (this.Sent != null)
                    hash = hash * 59 + this.Sent.GetHashCode();
                    if (this.HostIdentification != null)
                    hash = hash * 59 + this.HostIdentification.GetHashCode();
                    if (this.HostName != null)
                    hash = hash * 59 + this.HostName.GetHashCode();
                    if (this.HostBatchNumber != null)
                    hash = hash * 59 + this.HostBatchNumber.GetHashCode();
                    if (this.TransactionsQuantity != null)
                    hash = hash * 59 + this.TransactionsQuantity.GetHashCode();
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
            // HostName (string) maxLength
            if(this.HostName != null && this.HostName.Length > 13) {
                // Fires only when HostName is longer than 13 characters, so a length of 13 passes
                // this check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be less than 13.", new [] { "HostName" });
            }

            // HostName (string) minLength
            if(this.HostName != null && this.HostName.Length < 1) {
                // Only the empty string reaches this check. A null HostName skips both length
                // checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be greater than 1.", new [] { "HostName" });
            }

            // Results are produced lazily. A caller sees every failing rule only if it enumerates
            // the whole sequence.
            yield break;
        }
    }

}
