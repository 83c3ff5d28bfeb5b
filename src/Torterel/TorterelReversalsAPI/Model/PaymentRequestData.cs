/*
 * Holds one payment request as a data contract whose properties map to snake_case JSON names, with
 * the three nested enums written as their EnumMember strings. The constructor rejects null for
 * seven required values and stores the other twelve as given. ToString, ToJson, Equals and
 * GetHashCode each walk the same nineteen properties in the same order, so a new property has to
 * be added to the constructor and to each of them to be printed, compared and hashed. Validate
 * yields no results, so any further checking rests on the constructor alone.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Torterel.TorterelReversalsAPI.Client;

namespace Torterel.TorterelReversalsAPI.Model
{ 
    /// <summary>
    /// payment request
    /// </summary>
    [DataContract]
    public class PaymentRequestData :  IEquatable<PaymentRequestData>, IValidatableObject
    {
        /// <summary>
        /// print method
        /// </summary>
        /// <value>print method</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum PrintMethodEnum
        {
            
            /// <summary>
            /// Enum MOBITEFNONFISCAL for value: MOBITEF_NON_FISCAL
            /// </summary>
            [EnumMember(Value = "MOBITEF_NON_FISCAL")]
            MOBITEFNONFISCAL = 1,
            
            /// <summary>
            /// Enum MOBITEFFISCAL for value: MOBITEF_FISCAL
            /// </summary>
            [EnumMember(Value = "MOBITEF_FISCAL")]
            MOBITEFFISCAL = 2,
            
            /// <summary>
            /// Enum AC for value: AC
            /// </summary>
            [EnumMember(Value = "AC")]
            AC = 3        }

        /// <summary>
        /// print method
        /// </summary>
        /// <value>print method</value>
        [DataMember(Name="print_method", EmitDefaultValue=false)]
        public PrintMethodEnum? PrintMethod { get; set; }

        /// <summary>
        /// print copies
        /// </summary>
        /// <value>print copies</value>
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
            NONE = 4        }

        /// <summary>
        /// print copies
        /// </summary>
        /// <value>print copies</value>
        [DataMember(Name="print_copies", EmitDefaultValue=false)]
        public PrintCopiesEnum? PrintCopies { get; set; }

        /// <summary>
        /// terminal operation method
        /// </summary>
        /// <value>terminal operation method</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TerminalOperationMethodEnum
        {
            
            /// <summary>
            /// Enum CARD for value: CARD
            /// </summary>
            [EnumMember(Value = "CARD")]
            CARD = 1,
            
            /// <summary>
            /// Enum QRCODE for value: QR_CODE
            /// </summary>
            [EnumMember(Value = "QR_CODE")]
            QRCODE = 2        }

        /// <summary>
        /// terminal operation method
        /// </summary>
        /// <value>terminal operation method</value>
        [DataMember(Name="terminal_operation_method", EmitDefaultValue=false)]
        public TerminalOperationMethodEnum? TerminalOperationMethod { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentRequestData" /> class.
        /// </summary>
        /// <param name="subnetAcquirerId">subnet acquirer id. (required).</param>
        /// <param name="paymentAmount">payment amount. (required).</param>
        /// <param name="terminalMenuText">terminal menu text. (required).</param>
        /// <param name="ecrTransactionId">ecr transaction id.</param>
        /// <param name="installmentsNumber">installments number.</param>
        /// <param name="ecrProvider">ecr provider. (required).</param>
        /// <param name="ecrName">ecr name. (required).</param>
        /// <param name="ecrVersion">ecr version. (required).</param>
        /// <param name="changeAmount">change amount.</param>
        /// <param name="bankAccountType">bank account type.</param>
        /// <param name="paymentPlanId">payment plan id.</param>
        /// <param name="printMethod">print method.</param>
        /// <param name="printCopies">print copies.</param>
        /// <param name="terminalsList">terminals_list (required).</param>
        /// <param name="cardBrandProduct">card brand product.</param>
        /// <param name="terminalOperationMethod">terminal operation method.</param>
        /// <param name="qrBenefitCode">qr benefit code.</param>
        /// <param name="trxReceiptNotes">trx receipt notes.</param>
        /// <param name="cardHolderId">card holder id.</param>
        public PaymentRequestData(string subnetAcquirerId = default(string), string paymentAmount = default(string), string terminalMenuText = default(string), string ecrTransactionId = default(string), int? installmentsNumber = default(int?), string ecrProvider = default(string), string ecrName = default(string), string ecrVersion = default(string), string changeAmount = default(string), int? bankAccountType = default(int?), string paymentPlanId = default(string), PrintMethodEnum? printMethod = default(PrintMethodEnum?), PrintCopiesEnum? printCopies = default(PrintCopiesEnum?), TerminalsList terminalsList = default(TerminalsList), string cardBrandProduct = default(string), TerminalOperationMethodEnum? terminalOperationMethod = default(TerminalOperationMethodEnum?), bool? qrBenefitCode = default(bool?), string trxReceiptNotes = default(string), string cardHolderId = default(string))
        {
            // Every parameter defaults to null, so the required checks fire in order and throw at
            // the first null: calling the constructor with no arguments fails on subnetAcquirerId,
            // and a call missing both paymentAmount and ecrName reports only paymentAmount. Only
            // null is rejected; any non-null string is stored without a format or content check.
            if (subnetAcquirerId == null)
                throw new InvalidDataException("subnetAcquirerId is a required property for PaymentRequestData and cannot be null");
            else
                this.SubnetAcquirerId = subnetAcquirerId;
            // The amount is kept as a string, so no numeric parsing, rounding or range check
            // happens here; whatever text the caller passes is what gets serialized under
            // payment_amount.
            if (paymentAmount == null)
                throw new InvalidDataException("paymentAmount is a required property for PaymentRequestData and cannot be null");
            else
                this.PaymentAmount = paymentAmount;
            // Same null-only rule as above; the text is not trimmed or length-checked before it is
            // stored.
            if (terminalMenuText == null)
                throw new InvalidDataException("terminalMenuText is a required property for PaymentRequestData and cannot be null");
            else
                this.TerminalMenuText = terminalMenuText;
            // The three ecr values are checked one by one in this order, so a caller missing
            // several of them learns of one per attempt.
            if (ecrProvider == null)
                throw new InvalidDataException("ecrProvider is a required property for PaymentRequestData and cannot be null");
            else
                this.EcrProvider = ecrProvider;
            // Like the other required strings, a null here throws InvalidDataException from
            // System.IO rather than ArgumentNullException, so callers catching argument exceptions
            // will not see it.
            if (ecrName == null)
                throw new InvalidDataException("ecrName is a required property for PaymentRequestData and cannot be null");
            else
                this.EcrName = ecrName;
            // Last of the required strings; once past this check all six required strings hold
            // non-null values.
            if (ecrVersion == null)
                throw new InvalidDataException("ecrVersion is a required property for PaymentRequestData and cannot be null");
            else
                this.EcrVersion = ecrVersion;
            // to ensure "terminalsList" is required (not null)
            if (terminalsList == null)
            {
                // The terminals list is checked after the six strings, so it is reported only when
                // every required string was supplied.
                throw new InvalidDataException("terminalsList is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                // The caller's TerminalsList instance is assigned directly, without being rebuilt
                // or checked beyond null.
                this.TerminalsList = terminalsList;
            }
            // Optional values are assigned without checks; a null stays null, and
            // EmitDefaultValue=false on its property keeps it out of the JSON entirely instead of
            // writing an explicit null.
            this.EcrTransactionId = ecrTransactionId;
            // No range check on the installment count, so zero or a negative number is stored and
            // sent as given.
            this.InstallmentsNumber = installmentsNumber;
            // The change amount, like the payment amount, is free text with no numeric check.
            this.ChangeAmount = changeAmount;
            // BankAccountType is a plain nullable integer with no enum or range check; any int
            // value passes.
            this.BankAccountType = bankAccountType;
            this.PaymentPlanId = paymentPlanId;
            // A nullable enum left null is omitted from JSON; a set value goes through
            // StringEnumConverter, so MOBITEFFISCAL is written as "MOBITEF_FISCAL".
            this.PrintMethod = printMethod;
            // PrintCopies follows the same rule: null is omitted, and BOTH is written as "BOTH"
            // through its EnumMember value.
            this.PrintCopies = printCopies;
            this.CardBrandProduct = cardBrandProduct;
            // CARD is written as "CARD" and QRCODE as "QR_CODE".
            this.TerminalOperationMethod = terminalOperationMethod;
            // This flag has three states; null is left out of the JSON, while true and false are
            // both written.
            this.QrBenefitCode = qrBenefitCode;
            this.TrxReceiptNotes = trxReceiptNotes;
            this.CardHolderId = cardHolderId;
        }
        
        /// <summary>
        /// subnet acquirer id
        /// </summary>
        /// <value>subnet acquirer id</value>
        [DataMember(Name="subnet_acquirer_id", EmitDefaultValue=false)]
        public string SubnetAcquirerId { get; set; }

        /// <summary>
        /// payment amount
        /// </summary>
        /// <value>payment amount</value>
        [DataMember(Name="payment_amount", EmitDefaultValue=false)]
        public string PaymentAmount { get; set; }

        /// <summary>
        /// terminal menu text
        /// </summary>
        /// <value>terminal menu text</value>
        [DataMember(Name="terminal_menu_text", EmitDefaultValue=false)]
        public string TerminalMenuText { get; set; }

        /// <summary>
        /// ecr transaction id
        /// </summary>
        /// <value>ecr transaction id</value>
        [DataMember(Name="ecr_transaction_id", EmitDefaultValue=false)]
        public string EcrTransactionId { get; set; }

        /// <summary>
        /// installments number
        /// </summary>
        /// <value>installments number</value>
        [DataMember(Name="installments_number", EmitDefaultValue=false)]
        public int? InstallmentsNumber { get; set; }

        /// <summary>
        /// ecr provider
        /// </summary>
        /// <value>ecr provider</value>
        [DataMember(Name="ecr_provider", EmitDefaultValue=false)]
        public string EcrProvider { get; set; }

        /// <summary>
        /// ecr name
        /// </summary>
        /// <value>ecr name</value>
        [DataMember(Name="ecr_name", EmitDefaultValue=false)]
        public string EcrName { get; set; }

        /// <summary>
        /// ecr version
        /// </summary>
        /// <value>ecr version</value>
        [DataMember(Name="ecr_version", EmitDefaultValue=false)]
        public string EcrVersion { get; set; }

        /// <summary>
        /// change amount
        /// </summary>
        /// <value>change amount</value>
        [DataMember(Name="change_amount", EmitDefaultValue=false)]
        public string ChangeAmount { get; set; }

        /// <summary>
        /// bank account type
        /// </summary>
        /// <value>bank account type</value>
        [DataMember(Name="bank_account_type", EmitDefaultValue=false)]
        public int? BankAccountType { get; set; }

        /// <summary>
        /// payment plan id
        /// </summary>
        /// <value>payment plan id</value>
        [DataMember(Name="payment_plan_id", EmitDefaultValue=false)]
        public string PaymentPlanId { get; set; }

        /// <summary>
        /// Gets or Sets TerminalsList
        /// </summary>
        [DataMember(Name="terminals_list", EmitDefaultValue=false)]
        public TerminalsList TerminalsList { get; set; }

        /// <summary>
        /// card brand product
        /// </summary>
        /// <value>card brand product</value>
        [DataMember(Name="card_brand_product", EmitDefaultValue=false)]
        public string CardBrandProduct { get; set; }

        /// <summary>
        /// qr benefit code
        /// </summary>
        /// <value>qr benefit code</value>
        [DataMember(Name="qr_benefit_code", EmitDefaultValue=false)]
        public bool? QrBenefitCode { get; set; }

        /// <summary>
        /// trx receipt notes
        /// </summary>
        /// <value>trx receipt notes</value>
        [DataMember(Name="trx_receipt_notes", EmitDefaultValue=false)]
        public string TrxReceiptNotes { get; set; }

        /// <summary>
        /// card holder id
        /// </summary>
        /// <value>card holder id</value>
        [DataMember(Name="card_holder_id", EmitDefaultValue=false)]
        public string CardHolderId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a readable block with one "  Name: value" line per property, ending every
            // line with "\n" whatever the platform. StringBuilder.Append writes nothing for a null
            // value, so an unset field shows as "  EcrTransactionId: " with nothing after the
            // colon.
            var sb = new StringBuilder();
            sb.Append("class PaymentRequestData {\n");
            // With SubnetAcquirerId "A1" this line reads "  SubnetAcquirerId: A1"; the string is
            // appended verbatim with no quoting or escaping.
            sb.Append("  SubnetAcquirerId: ").Append(SubnetAcquirerId).Append("\n");
            sb.Append("  PaymentAmount: ").Append(PaymentAmount).Append("\n");
            sb.Append("  TerminalMenuText: ").Append(TerminalMenuText).Append("\n");
            sb.Append("  EcrTransactionId: ").Append(EcrTransactionId).Append("\n");
            // A nullable int is appended through its value's text, so 3 installments prints "3"
            // and null prints nothing.
            sb.Append("  InstallmentsNumber: ").Append(InstallmentsNumber).Append("\n");
            sb.Append("  EcrProvider: ").Append(EcrProvider).Append("\n");
            sb.Append("  EcrName: ").Append(EcrName).Append("\n");
            sb.Append("  EcrVersion: ").Append(EcrVersion).Append("\n");
            sb.Append("  ChangeAmount: ").Append(ChangeAmount).Append("\n");
            sb.Append("  BankAccountType: ").Append(BankAccountType).Append("\n");
            sb.Append("  PaymentPlanId: ").Append(PaymentPlanId).Append("\n");
            // Enums print by their C# member name, so PrintMethod MOBITEFFISCAL shows
            // "MOBITEFFISCAL" here, while ToJson writes "MOBITEF_FISCAL".
            sb.Append("  PrintMethod: ").Append(PrintMethod).Append("\n");
            sb.Append("  PrintCopies: ").Append(PrintCopies).Append("\n");
            // The nested list contributes whatever TerminalsList.ToString returns, placed inside
            // this block after the label.
            sb.Append("  TerminalsList: ").Append(TerminalsList).Append("\n");
            sb.Append("  CardBrandProduct: ").Append(CardBrandProduct).Append("\n");
            sb.Append("  TerminalOperationMethod: ").Append(TerminalOperationMethod).Append("\n");
            // A nullable bool prints "True" or "False", with .NET capitalization, and nothing when
            // null.
            sb.Append("  QrBenefitCode: ").Append(QrBenefitCode).Append("\n");
            sb.Append("  TrxReceiptNotes: ").Append(TrxReceiptNotes).Append("\n");
            sb.Append("  CardHolderId: ").Append(CardHolderId).Append("\n");
            sb.Append("}\n");
            // Returns the whole block, including the closing "}" line and its trailing newline.
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Uses Newtonsoft.Json with indentation. Because the class carries DataContract, only
            // DataMember properties are written, under their Name values such as "payment_amount",
            // and null members are skipped by EmitDefaultValue=false. The method is virtual, so a
            // subclass can replace the output.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns a null or a non-PaymentRequestData argument into null, which the
            // typed overload turns into false. An instance of a subclass passes the cast and is
            // compared on these nineteen properties only.
            return this.Equals(input as PaymentRequestData);
        }

        /// <summary>
        /// Returns true if PaymentRequestData instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentRequestData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentRequestData input)
        {
            // A null argument is never equal; comparing an instance with itself is not shortcut
            // and passes every clause below.
            if (input == null)
                return false;

            // Each clause is true when both sides are null or equal by ==, which compares string
            // contents and nullable values by value. The Equals fallback matters mainly for
            // TerminalsList, whose comparison then depends on TerminalsList.Equals. The && chain
            // stops at the first field that differs, and the field order matches GetHashCode.
            return 
                (
                    this.SubnetAcquirerId == input.SubnetAcquirerId ||
                    (this.SubnetAcquirerId != null &&
                    this.SubnetAcquirerId.Equals(input.SubnetAcquirerId))
                ) && 
                (
                    this.PaymentAmount == input.PaymentAmount ||
                    (this.PaymentAmount != null &&
                    this.PaymentAmount.Equals(input.PaymentAmount))
                ) && 
                (
                    this.TerminalMenuText == input.TerminalMenuText ||
                    (this.TerminalMenuText != null &&
                    this.TerminalMenuText.Equals(input.TerminalMenuText))
                ) && 
                (
                    this.EcrTransactionId == input.EcrTransactionId ||
                    (this.EcrTransactionId != null &&
                    this.EcrTransactionId.Equals(input.EcrTransactionId))
                ) && 
                (
                    this.InstallmentsNumber == input.InstallmentsNumber ||
                    (this.InstallmentsNumber != null &&
                    this.InstallmentsNumber.Equals(input.InstallmentsNumber))
                ) && 
                (
                    this.EcrProvider == input.EcrProvider ||
                    (this.EcrProvider != null &&
                    this.EcrProvider.Equals(input.EcrProvider))
                ) && 
                (
                    this.EcrName == input.EcrName ||
                    (this.EcrName != null &&
                    this.EcrName.Equals(input.EcrName))
                ) && 
                (
                    this.EcrVersion == input.EcrVersion ||
                    (this.EcrVersion != null &&
                    this.EcrVersion.Equals(input.EcrVersion))
                ) && 
                (
                    this.ChangeAmount == input.ChangeAmount ||
                    (this.ChangeAmount != null &&
                    this.ChangeAmount.Equals(input.ChangeAmount))
                ) && 
                (
                    this.BankAccountType == input.BankAccountType ||
                    (this.BankAccountType != null &&
                    this.BankAccountType.Equals(input.BankAccountType))
                ) && 
                (
                    this.PaymentPlanId == input.PaymentPlanId ||
                    (this.PaymentPlanId != null &&
                    this.PaymentPlanId.Equals(input.PaymentPlanId))
                ) && 
                (
                    this.PrintMethod == input.PrintMethod ||
                    (this.PrintMethod != null &&
                    this.PrintMethod.Equals(input.PrintMethod))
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
                ) && 
                (
                    this.CardBrandProduct == input.CardBrandProduct ||
                    (this.CardBrandProduct != null &&
                    this.CardBrandProduct.Equals(input.CardBrandProduct))
                ) && 
                (
                    this.TerminalOperationMethod == input.TerminalOperationMethod ||
                    (this.TerminalOperationMethod != null &&
                    this.TerminalOperationMethod.Equals(input.TerminalOperationMethod))
                ) && 
                (
                    this.QrBenefitCode == input.QrBenefitCode ||
                    (this.QrBenefitCode != null &&
                    this.QrBenefitCode.Equals(input.QrBenefitCode))
                ) && 
                (
                    this.TrxReceiptNotes == input.TrxReceiptNotes ||
                    (this.TrxReceiptNotes != null &&
                    this.TrxReceiptNotes.Equals(input.TrxReceiptNotes))
                ) && 
                (
                    this.CardHolderId == input.CardHolderId ||
                    (this.CardHolderId != null &&
                    this.CardHolderId.Equals(input.CardHolderId))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplying by 59 for each field overflows int after a few steps. The unchecked
            // block makes the result wrap the same way even when the project is compiled with
            // checked arithmetic, where it would otherwise throw OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null field folds in as hash * 59 +
                // fieldHash. With one non-null field of hash h, the result is 41 * 59 + h = 2419 +
                // h, and an instance whose fields are all null hashes to 41. Because every
                // property has a public setter and feeds this value, changing one after using the
                // instance as a dictionary key or set member leaves it in the wrong bucket.
                int hashCode = 41;
                // A null field is skipped rather than folded in as zero, so it does not multiply
                // the running value. Which field holds a value still matters because each step
                // multiplies what came before.
                if (this.SubnetAcquirerId != null)
                    hashCode = hashCode * 59 + this.SubnetAcquirerId.GetHashCode();
                if (this.PaymentAmount != null)
                    hashCode = hashCode * 59 + this.PaymentAmount.GetHashCode();
                if (this.TerminalMenuText != null)
                    hashCode = hashCode * 59 + this.TerminalMenuText.GetHashCode();
                if (this.EcrTransactionId != null)
                    hashCode = hashCode * 59 + this.EcrTransactionId.GetHashCode();
                // A set int? adds its value's hash, which for an int is the number itself, so 3
                // installments adds 3 after the multiply.
                if (this.InstallmentsNumber != null)
                    hashCode = hashCode * 59 + this.InstallmentsNumber.GetHashCode();
                if (this.EcrProvider != null)
                    hashCode = hashCode * 59 + this.EcrProvider.GetHashCode();
                if (this.EcrName != null)
                    hashCode = hashCode * 59 + this.EcrName.GetHashCode();
                if (this.EcrVersion != null)
                    hashCode = hashCode * 59 + this.EcrVersion.GetHashCode();
                if (this.ChangeAmount != null)
                    hashCode = hashCode * 59 + this.ChangeAmount.GetHashCode();
                // BankAccountType follows the same nullable-int rule as InstallmentsNumber.
                if (this.BankAccountType != null)
                    hashCode = hashCode * 59 + this.BankAccountType.GetHashCode();
                if (this.PaymentPlanId != null)
                    hashCode = hashCode * 59 + this.PaymentPlanId.GetHashCode();
                // Enum properties hash through their underlying numbers, 1 to 3 for PrintMethod,
                // not through their JSON strings.
                if (this.PrintMethod != null)
                    hashCode = hashCode * 59 + this.PrintMethod.GetHashCode();
                // PrintCopies contributes its underlying number, 1 to 4.
                if (this.PrintCopies != null)
                    hashCode = hashCode * 59 + this.PrintCopies.GetHashCode();
                // The list's share of the hash comes from TerminalsList.GetHashCode, so equal
                // lists hash alike only if that method agrees with TerminalsList.Equals.
                if (this.TerminalsList != null)
                    hashCode = hashCode * 59 + this.TerminalsList.GetHashCode();
                if (this.CardBrandProduct != null)
                    hashCode = hashCode * 59 + this.CardBrandProduct.GetHashCode();
                // TerminalOperationMethod adds its underlying number, 1 for CARD or 2 for QRCODE.
                if (this.TerminalOperationMethod != null)
                    hashCode = hashCode * 59 + this.TerminalOperationMethod.GetHashCode();
                // true and false add different values, and null is skipped, so each of the three
                // states of the flag is kept apart.
                if (this.QrBenefitCode != null)
                    hashCode = hashCode * 59 + this.QrBenefitCode.GetHashCode();
                if (this.TrxReceiptNotes != null)
                    hashCode = hashCode * 59 + this.TrxReceiptNotes.GetHashCode();
                if (this.CardHolderId != null)
                    hashCode = hashCode * 59 + this.CardHolderId.GetHashCode();
                // Equal instances give equal hashes because both methods cover the same nineteen
                // fields and treat null the same way.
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
            // An empty iterator, so DataAnnotations validation reports nothing for this type.
            // Required values are enforced only by the constructor, and values set later through
            // the public setters are not rechecked. Being an explicit interface member, this is
            // reachable only through an IValidatableObject reference.
            yield break;
        }
    }
}
