using System.Linq;
using System.Text;
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Definition of a supported currency.
    /// </summary>
    [DataContract]
    public class CurrenciesResponseCurrencies : IEquatable<CurrenciesResponseCurrencies>, IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrenciesResponseCurrencies" /> class.
        /// </summary>
        /// <param name="code">Currency code according to the alphabetic codes as defined in ISO 4217..</param>
        /// <param name="symbol">The common symbol of a currency (para example, \&quot; c\&quot; for the EURO, \&quot;&amp;#36;\&quot; for the U.S. Dollar)..</param>
        /// <param name="merchantCurrencyID">A unique value by which the device is identified in the acquiring network..</param>
        public CurrenciesResponseCurrencies(string code = null, string symbol = null, string merchantCurrencyID = null)
        {
            // All arguments are optional. A null property is omitted from JSON because of
            // EmitDefaultValue=false.
            this.Code = code;
            this.Symbol = symbol;
            this.MerchantCurrencyID = merchantCurrencyID;
        }

        /// <summary>
        /// Currency code according to the alphabetic codes as defined in ISO 4217.
        /// </summary>
        /// <value>Currency code according to the alphabetic codes as defined in ISO 4217.</value>
        [DataMember(Name="Code", EmitDefaultValue=false)]
        public string Code { get; set; }

        /// <summary>
        /// The common symbol of a currency (para example, \&quot; c\&quot; for the EURO, \&quot;&amp;#36;\&quot; for the U.S. Dollar).
        /// </summary>
        /// <value>The common symbol of a currency (para example, \&quot; c\&quot; for the EURO, \&quot;&amp;#36;\&quot; for the U.S. Dollar).</value>
        [DataMember(Name="Symbol", EmitDefaultValue=false)]
        public string Symbol { get; set; }

        /// <summary>
        /// A unique value by which the device is identified in the acquiring network.
        /// </summary>
        /// <value>A unique value by which the device is identified in the acquiring network.</value>
        [DataMember(Name="MerchantCurrencyID", EmitDefaultValue=false)]
        public string MerchantCurrencyID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CurrenciesResponseCurrencies {\n");
            sb.Append("  Code: ").Append(Code).Append("\n");
            sb.Append("  Symbol: ").Append(Symbol).Append("\n");
            sb.Append("  MerchantCurrencyID: ").Append(MerchantCurrencyID).Append("\n");
            sb.Append("}\n");
            // Null fields print as an empty value after their label.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Member names in the JSON come from the DataMember attributes.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a CurrenciesResponseCurrencies becomes null and compares as
            // not equal.
            return this.Equals(input as CurrenciesResponseCurrencies);
        }

        /// <summary>
        /// Returns true if CurrenciesResponseCurrencies instances are equal
        /// </summary>
        /// <param name="input">Instance of CurrenciesResponseCurrencies to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CurrenciesResponseCurrencies input)
        {
            // A null argument is never equal. This method also decides element equality for the
            // Currencies list in CurrenciesResponse.
            if (input == null)
                return false;

            // Fields match when both are null or equal by ordinal, case-sensitive string
            // comparison. "eur" and "EUR" therefore differ.
            return 
                (
                    this.Code == input.Code ||
                    (this.Code != null &&
                    this.Code.Equals(input.Code))
                ) && 
                (
                    this.Symbol == input.Symbol ||
                    (this.Symbol != null &&
                    this.Symbol.Equals(input.Symbol))
                ) && 
                (
                    this.MerchantCurrencyID == input.MerchantCurrencyID ||
                    (this.MerchantCurrencyID != null &&
                    this.MerchantCurrencyID.Equals(input.MerchantCurrencyID))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Unchecked makes the multiply-add wrap on overflow instead of throwing in checked
            // builds.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null field adds hash*59 + fieldHash. With
                // only Code set, the result is 2419 + Code.GetHashCode(). Skipping null fields
                // keeps the hash consistent with Equals.
                int hashCode = 41;
                if (this.Code != null)
                    hashCode = hashCode * 59 + this.Code.GetHashCode();
                if (this.Symbol != null)
                    hashCode = hashCode * 59 + this.Symbol.GetHashCode();
                if (this.MerchantCurrencyID != null)
                    hashCode = hashCode * 59 + this.MerchantCurrencyID.GetHashCode();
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
            // Code (string) maxLength
            if(this.Code != null && this.Code.Length > 3)
            {
                // Code is accepted for lengths 1 through 3. A three-letter value passes; four
                // characters fail.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Code, length must be less than 3.", new [] { "Code" });
            }

            // Code (string) minLength
            if(this.Code != null && this.Code.Length < 1)
            {
                // Only the empty string fails the minimum check. Null skips both checks for each
                // field.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Code, length must be greater than 1.", new [] { "Code" });
            }

            // Symbol (string) maxLength
            if(this.Symbol != null && this.Symbol.Length > 3)
            {
                // Symbol is accepted for lengths 1 through 3. Length counts UTF-16 units, so a
                // character outside the basic plane counts as 2.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Symbol, length must be less than 3.", new [] { "Symbol" });
            }

            // Symbol (string) minLength
            if(this.Symbol != null && this.Symbol.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Symbol, length must be greater than 1.", new [] { "Symbol" });
            }

            // MerchantCurrencyID (string) maxLength
            if(this.MerchantCurrencyID != null && this.MerchantCurrencyID.Length > 4)
            {
                // MerchantCurrencyID is accepted for lengths 1 through 4.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCurrencyID, length must be less than 4.", new [] { "MerchantCurrencyID" });
            }

            // MerchantCurrencyID (string) minLength
            if(this.MerchantCurrencyID != null && this.MerchantCurrencyID.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCurrencyID, length must be greater than 1.", new [] { "MerchantCurrencyID" });
            }

            // An empty sequence means every set field is within its length range.
            yield break;
        }
    }

}
