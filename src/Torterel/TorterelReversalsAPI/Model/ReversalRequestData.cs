using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torterel.TorterelReversalsAPI.Model
{ 
    /// <summary>
    /// Body of a cancellation request sent to the chosen terminals. Like ReversalData, it has one
    /// parameterized constructor and no parameterless one. Newtonsoft.Json deserializes through
    /// that constructor, so missing subnet_acquirer_id, payment_id, terminal_menu_text or
    /// terminals_list throws InvalidDataException. The setters are public and do not repeat these
    /// checks.
    /// </summary>
    [DataContract]
        public class ReversalRequestData :  IEquatable<ReversalRequestData>, IValidatableObject
    {
        /// <summary>
        /// Defines PrintCopies
        /// </summary>
        /// <value>Defines PrintCopies</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PrintCopiesEnum
        {
            /// <summary>
            /// Enum MERCHANTONLY for value: MERCHANT_ONLY
            /// </summary>
            [EnumMember(Value = "MERCHANT_ONLY")]
            MERCHANTONLY = 1,
            
            /// <summary>
            /// Enum CUSTOMERONLY for value: CUSTOMER_ONLY
            /// </summary>
            [EnumMember(Value = "CUSTOMER_ONLY")]
            CUSTOMERONLY = 2,
            
            /// <summary>
            /// Enum BOTH for value: BOTH
            /// </summary>
            [EnumMember(Value = "BOTH")]
            BOTH = 3,
            
            /// <summary>
            /// Enum NONE for value: NONE
            /// </summary>
            [EnumMember(Value = "NONE")]
            NONE = 4            
        }

        /// <summary>
        /// Gets or Sets PrintCopies
        /// </summary>
        [DataMember(Name="print_copies", EmitDefaultValue=false)]
        public PrintCopiesEnum? PrintCopies { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReversalRequestData" /> class.
        /// </summary>
        /// <param name="subnetAcquirerId">Identificación la WP Subnet y del Adquirente.  .</param>
        /// <param name="paymentId">Identificador del pago a anular (required).</param>
        /// <param name="ecrTransactionId">ID de la transacción a realizar que el ECR quiere asociar al request. La aplicación no valida que el mismo sea unico..</param>
        /// <param name="terminalMenuText">Parámetro para el comercio, podría por ejemplo utilizarse para elegir la moneda en la que se imprimiría el ticket. Se envía a la APP del terminal y se presenta junto con la lista de operaciones disponibles..</param>
        /// <param name="printCopies">printCopies (default to PrintCopiesEnum.BOTH).</param>
        /// <param name="terminalsList">terminalsList (required).</param>
        public ReversalRequestData(string subnetAcquirerId = default(string), string paymentId = default(string), string ecrTransactionId = default(string), string terminalMenuText = default(string), PrintCopiesEnum? printCopies = PrintCopiesEnum.BOTH, TerminalsList terminalsList = default(TerminalsList))
        {
            // to ensure "subnetAcquirerId" is required (not null)
            if (subnetAcquirerId == null)
            {
                // Checks run in order and stop at the first null, so only that field is named.
                // Empty strings are accepted.
                throw new InvalidDataException("subnetAcquirerId is a required property for ReversalRequestData and cannot be null");
            }
            else
            {
                this.SubnetAcquirerId = subnetAcquirerId;
            }
            // to ensure "paymentId" is required (not null)
            if (paymentId == null)
            {
                // Must be the identifier of the payment being cancelled. Only null is rejected
                // here, not unknown values.
                throw new InvalidDataException("paymentId is a required property for ReversalRequestData and cannot be null");
            }
            else
            {
                this.PaymentId = paymentId;
            }
            // to ensure "terminalMenuText" is required (not null)
            if (terminalMenuText == null)
            {
                // Required even though its description reads like an optional merchant parameter.
                // A caller with no menu text must pass an empty string, not null.
                throw new InvalidDataException("terminalMenuText is a required property for ReversalRequestData and cannot be null");
            }
            else
            {
                this.TerminalMenuText = terminalMenuText;
            }
            // to ensure "terminalsList" is required (not null)
            if (terminalsList == null)
            {
                // Stored by reference. Later changes made through another reference change this
                // request too, including its hash.
                throw new InvalidDataException("terminalsList is a required property for ReversalRequestData and cannot be null");
            }
            else
            {
                this.TerminalsList = terminalsList;
            }
            // Optional and not checked for uniqueness. Null is left out of the JSON.
            this.EcrTransactionId = ecrTransactionId;
            // use default value if no "printCopies" provided
            if (printCopies == null)
            {
                // Both an omitted argument and an explicit null end up as BOTH. PrintCopies is
                // therefore never null right after construction, although the setter can still set
                // it to null later.
                this.PrintCopies = PrintCopiesEnum.BOTH;
            }
            else
            {
                // Any other value is kept as given, including a cast integer that matches no
                // member.
                this.PrintCopies = printCopies;
            }
        }
        
        /// <summary>
        /// Identificación la WP Subnet y del Adquirente. 
        /// </summary>
        /// <value>Identificación la WP Subnet y del Adquirente. </value>
        [DataMember(Name="subnet_acquirer_id", EmitDefaultValue=false)]
        public string SubnetAcquirerId { get; set; }

        /// <summary>
        /// Identificador del pago a anular
        /// </summary>
        /// <value>Identificador del pago a anular</value>
        [DataMember(Name="payment_id", EmitDefaultValue=false)]
        public string PaymentId { get; set; }

        /// <summary>
        /// ID de la transacción a realizar que el ECR quiere asociar al request. La aplicación no valida que el mismo sea unico.
        /// </summary>
        /// <value>ID de la transacción a realizar que el ECR quiere asociar al request. La aplicación no valida que el mismo sea unico.</value>
        [DataMember(Name="ecr_transaction_id", EmitDefaultValue=false)]
        public string EcrTransactionId { get; set; }

        /// <summary>
        /// Parámetro para el comercio, podría por ejemplo utilizarse para elegir la moneda en la que se imprimiría el ticket. Se envía a la APP del terminal y se presenta junto con la lista de operaciones disponibles.
        /// </summary>
        /// <value>Parámetro para el comercio, podría por ejemplo utilizarse para elegir la moneda en la que se imprimiría el ticket. Se envía a la APP del terminal y se presenta junto con la lista de operaciones disponibles.</value>
        [DataMember(Name="terminal_menu_text", EmitDefaultValue=false)]
        public string TerminalMenuText { get; set; }

        /// <summary>
        /// Gets or Sets TerminalsList
        /// </summary>
        [DataMember(Name="terminals_list", EmitDefaultValue=false)]
        public TerminalsList TerminalsList { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Diagnostic dump only. Null fields print empty, and TerminalsList prints through its
            // own ToString.
            var sb = new StringBuilder();
            sb.Append("class ReversalRequestData {\n");
            sb.Append("  SubnetAcquirerId: ").Append(SubnetAcquirerId).Append("\n");
            sb.Append("  PaymentId: ").Append(PaymentId).Append("\n");
            sb.Append("  EcrTransactionId: ").Append(EcrTransactionId).Append("\n");
            sb.Append("  TerminalMenuText: ").Append(TerminalMenuText).Append("\n");
            sb.Append("  PrintCopies: ").Append(PrintCopies).Append("\n");
            sb.Append("  TerminalsList: ").Append(TerminalsList).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Indented JSON using the DataMember names, with null members omitted. PrintCopies is
            // written as its EnumMember string, such as "BOTH".
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null or non-ReversalRequestData argument becomes null through the cast and
            // compares as not equal.
            return this.Equals(input as ReversalRequestData);
        }

        /// <summary>
        /// Returns true if ReversalRequestData instances are equal
        /// </summary>
        /// <param name="input">Instance of ReversalRequestData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ReversalRequestData input)
        {
            // A null input is never equal, which keeps the field comparisons below from
            // dereferencing null.
            if (input == null)
                return false;
            // Each field counts as equal when both values are null or the values are equal.
            // Strings compare ordinally and case-sensitively, and TerminalsList uses its own
            // Equals. Keep this field list in step with GetHashCode.
            return 
                (
                    this.SubnetAcquirerId == input.SubnetAcquirerId ||
                    (this.SubnetAcquirerId != null && 
                    this.SubnetAcquirerId.Equals(input.SubnetAcquirerId))
                ) && 
                (
                    this.PaymentId == input.PaymentId ||
                    (this.PaymentId != null && 
                    this.PaymentId.Equals(input.PaymentId))
                ) && 
                (
                    this.EcrTransactionId == input.EcrTransactionId ||
                    (this.EcrTransactionId != null && 
                    this.EcrTransactionId.Equals(input.EcrTransactionId))
                ) && 
                (
                    this.TerminalMenuText == input.TerminalMenuText ||
                    (this.TerminalMenuText != null && 
                    this.TerminalMenuText.Equals(input.TerminalMenuText))
                ) && 
                (
                    this.PrintCopies == input.PrintCopies ||
                    (this.PrintCopies != null && 
                    this.PrintCopies.Equals(input.PrintCopies))
                ) && 
                (
                    this.TerminalsList == input.TerminalsList ||
                    (this.TerminalsList != null && 
                    this.TerminalsList.Equals(input.TerminalsList))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow is fine and just wraps around.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41 and combines each non-null field as hash*59 + fieldHash, so the
                // order of the fields matters. Null fields are skipped, which stays consistent
                // with Equals.
                int hashCode = 41;
                if (this.SubnetAcquirerId != null)
                    hashCode = hashCode * 59 + this.SubnetAcquirerId.GetHashCode();
                if (this.PaymentId != null)
                    hashCode = hashCode * 59 + this.PaymentId.GetHashCode();
                if (this.EcrTransactionId != null)
                    hashCode = hashCode * 59 + this.EcrTransactionId.GetHashCode();
                if (this.TerminalMenuText != null)
                    hashCode = hashCode * 59 + this.TerminalMenuText.GetHashCode();
                if (this.PrintCopies != null)
                    hashCode = hashCode * 59 + this.PrintCopies.GetHashCode();
                if (this.TerminalsList != null)
                    hashCode = hashCode * 59 + this.TerminalsList.GetHashCode();
                // The hash changes whenever a property is set. Do not change an instance while it
                // is used as a key or a set member.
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
            // Yields nothing, so this validation always succeeds. Only the constructor's null
            // checks apply.
            yield break;
        }
    }
}
