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
    /// Payment request data.
    /// </summary>
    [DataContract]
    public class PaymentRequestData : IEquatable<PaymentRequestData>, IValidatableObject
    { 
        /// <summary>
        /// Specify the way how is printed. If equal to MOBITEF_FISCAL then printer type should be add in /payments/start request.
        /// </summary>
        /// <value>Specify the way how is printed. If equal to MOBITEF_FISCAL then printer type should be add in /payments/start request.</value>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum PrintMethodEnum
        {
            /// <summary>
            /// Enum NONFISCAL for value: MOBITEF_NON_FISCAL
            /// </summary>
            [EnumMember(Value = "MOBITEF_NON_FISCAL")]
            NONFISCAL = 1,

            /// <summary>
            /// Enum FISCAL for value: MOBITEF_FISCAL
            /// </summary>
            [EnumMember(Value = "MOBITEF_FISCAL")]
            FISCAL = 2
        }
        
        /// <summary>
        /// Specify number of copies of POS merchant receipt.
        /// </summary>
        /// <value>Specify number of copies of POS merchant receipt.</value>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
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
        /// Gets or Sets PrintMethod
        /// </summary>
        [DataMember(Name="print_method", EmitDefaultValue=false)]
        public PrintMethodEnum? PrintMethod { get; set; }
        /// <summary>
        /// Gets or Sets PrintCopies
        /// </summary>
        [DataMember(Name="print_copies", EmitDefaultValue=false)]
        public PrintCopiesEnum? PrintCopies { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentRequestData" /> class.
        /// </summary>
        /// <param name="subnetAcquirerId">Subnet (acquirer) identification (required).</param>
        /// <param name="paymentAmount">Transaction amount. You need to format this as a string, e.g. **500** -&gt; &#x27;5.00&#x27;.  (required).</param>
        /// <param name="terminalMenuText">Display text on terminal&#x27;s screens. On terminals without display this data will be ignored. (required).</param>
        /// <param name="ecrTransactionId">Transaction key which is defined on ECR side. By using this key, you can always identify transaction in ECR&#x27;s report..</param>
        /// <param name="installmentsNumber">Number of installments..</param>
        /// <param name="ecrProvider">ECR provider contact. (required).</param>
        /// <param name="ecrName">ECR name. For example: MyStoreApp (required).</param>
        /// <param name="ecrVersion">ECR version. For example: 2.0beta (required).</param>
        /// <param name="changeAmount">Change amount.  You need to format this as a string, e.g. **500** -&gt; &#x27;5.00&#x27;..</param>
        /// <param name="bankAccountType">Specify which type of account will be selected as a default one in transaction flow. Valid values are 1 to 4. If you set value to zero, it will be ignored.  .</param>
        /// <param name="paymentPlanId">Use predefined payment plan ID instead configuring charges, discounts and interest .</param>
        /// <param name="printMethod">Specify the way how is printed. If equal to MOBITEF_FISCAL then printer type should be add in /payments/start request..</param>
        /// <param name="printCopies">Specify number of copies of POS merchant receipt..</param>
        /// <param name="terminalsList">List of specific terminals to accept this transaction. If this option is set, only terminals in this list will accept this transaction and others will not  (required).</param>
        /// <param name="cardBrandProduct">Card brand product ID which should be recogniyed by the card reader..</param>
        /// <param name="terminalOperationMethod">If POS should try to autodetect payment card based on Track2 without permanent user interaction. When POS is an integrated terminal it might be useful to avoid permanent POS user interaction - if payment card can be successfully detected - this will load user\&#39;s bank account directly - or POS will keep with permanent user interaction. Valid values are [\&quot;AUTO_TRACK2\&quot;, \&quot;PERMANENT_USER_INTERACTION\&quot;].  Default value that will be applied if this parameter is not specified is \&quot;PERMANENT_USER_INTERACTION\&quot;. .</param>
        /// <param name="qrBenefitCode">Qr Benefit Code actived from web panel.</param>
        /// <param name="trxReceiptNotes">Transaction receipt notes.</param>
        /// <param name="cardHolderId">Card holder\&#39;s identification .</param>
        public PaymentRequestData(string subnetAcquirerId = null, string paymentAmount = null, string terminalMenuText = null, string ecrTransactionId = null, int? installmentsNumber = null, string ecrProvider = null, string ecrName = null, string ecrVersion = null, string changeAmount = null, int? bankAccountType = null, string paymentPlanId = null, PrintMethodEnum? printMethod = null, PrintCopiesEnum? printCopies = null, List<PaymentRequestDataTerminalsList> terminalsList = null, string cardBrandProduct = null, string terminalOperationMethod = null, bool? qrBenefitCode = null, string trxReceiptNotes = null, string cardHolderId = null)
        {
            // to ensure "subnetAcquirerId" is required (not null)
            if (subnetAcquirerId == null)
            {
                // Required arguments are checked in declaration order, so only the first null one
                // is reported; nothing is assigned before a throw escapes.
                throw new InvalidDataException("subnetAcquirerId is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.SubnetAcquirerId = subnetAcquirerId;
            }
            // to ensure "paymentAmount" is required (not null)
            if (paymentAmount == null)
            {
                // The amount is kept as a preformatted string, for example 500 cents passed as
                // "5.00"; its format is not checked here.
                throw new InvalidDataException("paymentAmount is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.PaymentAmount = paymentAmount;
            }
            // to ensure "terminalMenuText" is required (not null)
            if (terminalMenuText == null)
            {
                throw new InvalidDataException("terminalMenuText is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.TerminalMenuText = terminalMenuText;
            }
            // to ensure "ecrProvider" is required (not null)
            if (ecrProvider == null)
            {
                throw new InvalidDataException("ecrProvider is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.EcrProvider = ecrProvider;
            }
            // to ensure "ecrName" is required (not null)
            if (ecrName == null)
            {
                throw new InvalidDataException("ecrName is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.EcrName = ecrName;
            }
            // to ensure "ecrVersion" is required (not null)
            if (ecrVersion == null)
            {
                throw new InvalidDataException("ecrVersion is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.EcrVersion = ecrVersion;
            }
            // to ensure "terminalsList" is required (not null)
            if (terminalsList == null)
            {
                // Only null is rejected; an empty list passes this check.
                throw new InvalidDataException("terminalsList is a required property for PaymentRequestData and cannot be null");
            }
            else
            {
                this.TerminalsList = terminalsList;
            }
            // Optional values are stored unchecked: BankAccountType is not range-checked, and
            // TerminalOperationMethod is not matched against its documented values.
            this.EcrTransactionId = ecrTransactionId;
            this.InstallmentsNumber = installmentsNumber;
            this.ChangeAmount = changeAmount;
            this.BankAccountType = bankAccountType;
            this.PaymentPlanId = paymentPlanId;
            this.PrintMethod = printMethod;
            this.PrintCopies = printCopies;
            this.CardBrandProduct = cardBrandProduct;
            this.TerminalOperationMethod = terminalOperationMethod;
            this.QrBenefitCode = qrBenefitCode;
            this.TrxReceiptNotes = trxReceiptNotes;
            this.CardHolderId = cardHolderId;
        }
        
        /// <summary>
        /// Subnet (acquirer) identification
        /// </summary>
        /// <value>Subnet (acquirer) identification</value>
        [DataMember(Name="subnet_acquirer_id", EmitDefaultValue=false)]
        public string SubnetAcquirerId { get; set; }

        /// <summary>
        /// Transaction amount. You need to format this as a string, e.g. **500** -> &#x27;5.00&#x27; 
        /// </summary>
        /// <value>Transaction amount. You need to format this as a string, e.g. **500** -> &#x27;5.00&#x27; </value>
        [DataMember(Name="payment_amount", EmitDefaultValue=false)]
        public string PaymentAmount { get; set; }

        /// <summary>
        /// Display text on terminal&#x27;s screens. On terminals without display this data will be ignored.
        /// </summary>
        /// <value>Display text on terminal&#x27;s screens. On terminals without display this data will be ignored.</value>
        [DataMember(Name="terminal_menu_text", EmitDefaultValue=false)]
        public string TerminalMenuText { get; set; }

        /// <summary>
        /// Transaction key which is defined on ECR side. By using this key, you can always identify transaction in ECR&#x27;s report.
        /// </summary>
        /// <value>Transaction key which is defined on ECR side. By using this key, you can always identify transaction in ECR&#x27;s report.</value>
        [DataMember(Name="ecr_transaction_id", EmitDefaultValue=false)]
        public string EcrTransactionId { get; set; }

        /// <summary>
        /// Number of installments.
        /// </summary>
        /// <value>Number of installments.</value>
        [DataMember(Name="installments_number", EmitDefaultValue=false)]
        public int? InstallmentsNumber { get; set; }

        /// <summary>
        /// ECR provider contact.
        /// </summary>
        /// <value>ECR provider contact.</value>
        [DataMember(Name="ecr_provider", EmitDefaultValue=false)]
        public string EcrProvider { get; set; }

        /// <summary>
        /// ECR name. For example: MyStoreApp
        /// </summary>
        /// <value>ECR name. For example: MyStoreApp</value>
        [DataMember(Name="ecr_name", EmitDefaultValue=false)]
        public string EcrName { get; set; }

        /// <summary>
        /// ECR version. For example: 2.0beta
        /// </summary>
        /// <value>ECR version. For example: 2.0beta</value>
        [DataMember(Name="ecr_version", EmitDefaultValue=false)]
        public string EcrVersion { get; set; }

        /// <summary>
        /// Change amount.  You need to format this as a string, e.g. **500** -> &#x27;5.00&#x27;.
        /// </summary>
        /// <value>Change amount.  You need to format this as a string, e.g. **500** -> &#x27;5.00&#x27;.</value>
        [DataMember(Name="change_amount", EmitDefaultValue=false)]
        public string ChangeAmount { get; set; }

        /// <summary>
        /// Specify which type of account will be selected as a default one in transaction flow. Valid values are 1 to 4. If you set value to zero, it will be ignored.  
        /// </summary>
        /// <value>Specify which type of account will be selected as a default one in transaction flow. Valid values are 1 to 4. If you set value to zero, it will be ignored.  </value>
        [DataMember(Name="bank_account_type", EmitDefaultValue=false)]
        public int? BankAccountType { get; set; }

        /// <summary>
        /// Use predefined payment plan ID instead configuring charges, discounts and interest 
        /// </summary>
        /// <value>Use predefined payment plan ID instead configuring charges, discounts and interest </value>
        [DataMember(Name="payment_plan_id", EmitDefaultValue=false)]
        public string PaymentPlanId { get; set; }

        /// <summary>
        /// List of specific terminals to accept this transaction. If this option is set, only terminals in this list will accept this transaction and others will not 
        /// </summary>
        /// <value>List of specific terminals to accept this transaction. If this option is set, only terminals in this list will accept this transaction and others will not </value>
        [DataMember(Name="terminals_list", EmitDefaultValue=false)]
        public List<PaymentRequestDataTerminalsList> TerminalsList { get; set; }

        /// <summary>
        /// Card brand product ID which should be recogniyed by the card reader.
        /// </summary>
        /// <value>Card brand product ID which should be recogniyed by the card reader.</value>
        [DataMember(Name="card_brand_product", EmitDefaultValue=false)]
        public string CardBrandProduct { get; set; }

        /// <summary>
        /// If POS should try to autodetect payment card based on Track2 without permanent user interaction. When POS is an integrated terminal it might be useful to avoid permanent POS user interaction - if payment card can be successfully detected - this will load user's bank account directly - or POS will keep with permanent user interaction. Valid values are [\&quot;AUTO_TRACK2\&quot;, \&quot;PERMANENT_USER_INTERACTION\&quot;].  Default value that will be applied if this parameter is not specified is \&quot;PERMANENT_USER_INTERACTION\&quot;. 
        /// </summary>
        /// <value>If POS should try to autodetect payment card based on Track2 without permanent user interaction. When POS is an integrated terminal it might be useful to avoid permanent POS user interaction - if payment card can be successfully detected - this will load user's bank account directly - or POS will keep with permanent user interaction. Valid values are [\&quot;AUTO_TRACK2\&quot;, \&quot;PERMANENT_USER_INTERACTION\&quot;].  Default value that will be applied if this parameter is not specified is \&quot;PERMANENT_USER_INTERACTION\&quot;. </value>
        [DataMember(Name="terminal_operation_method", EmitDefaultValue=false)]
        public string TerminalOperationMethod { get; set; }

        /// <summary>
        /// Qr Benefit Code actived from web panel
        /// </summary>
        /// <value>Qr Benefit Code actived from web panel</value>
        [DataMember(Name="qr_benefit_code", EmitDefaultValue=false)]
        public bool? QrBenefitCode { get; set; }

        /// <summary>
        /// Transaction receipt notes
        /// </summary>
        /// <value>Transaction receipt notes</value>
        [DataMember(Name="trx_receipt_notes", EmitDefaultValue=false)]
        public string TrxReceiptNotes { get; set; }

        /// <summary>
        /// Card holder&#x27;s identification 
        /// </summary>
        /// <value>Card holder&#x27;s identification </value>
        [DataMember(Name="card_holder_id", EmitDefaultValue=false)]
        public string CardHolderId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PaymentRequestData {\n");
            sb.Append("  SubnetAcquirerId: ").Append(SubnetAcquirerId).Append("\n");
            sb.Append("  PaymentAmount: ").Append(PaymentAmount).Append("\n");
            sb.Append("  TerminalMenuText: ").Append(TerminalMenuText).Append("\n");
            sb.Append("  EcrTransactionId: ").Append(EcrTransactionId).Append("\n");
            sb.Append("  InstallmentsNumber: ").Append(InstallmentsNumber).Append("\n");
            sb.Append("  EcrProvider: ").Append(EcrProvider).Append("\n");
            sb.Append("  EcrName: ").Append(EcrName).Append("\n");
            sb.Append("  EcrVersion: ").Append(EcrVersion).Append("\n");
            sb.Append("  ChangeAmount: ").Append(ChangeAmount).Append("\n");
            sb.Append("  BankAccountType: ").Append(BankAccountType).Append("\n");
            sb.Append("  PaymentPlanId: ").Append(PaymentPlanId).Append("\n");
            sb.Append("  PrintMethod: ").Append(PrintMethod).Append("\n");
            sb.Append("  PrintCopies: ").Append(PrintCopies).Append("\n");
            // A List does not override ToString, so this prints the list's type name, not the
            // terminal ids.
            sb.Append("  TerminalsList: ").Append(TerminalsList).Append("\n");
            sb.Append("  CardBrandProduct: ").Append(CardBrandProduct).Append("\n");
            sb.Append("  TerminalOperationMethod: ").Append(TerminalOperationMethod).Append("\n");
            sb.Append("  QrBenefitCode: ").Append(QrBenefitCode).Append("\n");
            sb.Append("  TrxReceiptNotes: ").Append(TrxReceiptNotes).Append("\n");
            sb.Append("  CardHolderId: ").Append(CardHolderId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The nullable enums are written as their EnumMember strings through
            // StringEnumConverter, and unset optional members are omitted.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast yields null for any other type, which the typed overload turns into
            // false.
            return this.Equals(input as PaymentRequestData);
        }

        /// <summary>
        /// Returns true if PaymentRequestData instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentRequestData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentRequestData input)
        {
            if (input == null)
                return false;

            // Every member must match. Nullable ints, enums and bools compare by value, and two
            // unset values count as equal.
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
                    this.TerminalsList != null &&
                    input.TerminalsList != null &&
                    this.TerminalsList.SequenceEqual(input.TerminalsList)
                ) && 
                (
                    this.CardBrandProduct == input.CardBrandProduct ||
                    (this.CardBrandProduct != null &&
                    this.CardBrandProduct.Equals(input.CardBrandProduct))
                ) && 
                (
                    this.TerminalOperationMethod == input.TerminalOperationMethod ||
                    this.TerminalOperationMethod != null &&
                    input.TerminalOperationMethod != null &&
                    this.TerminalOperationMethod.SequenceEqual(input.TerminalOperationMethod)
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
            // TerminalsList adds its reference hash, not a hash of its items, so two instances
            // that are equal by item sequence can hash differently.
            int hashCode = 41;
            if (this.SubnetAcquirerId != null)
                hashCode = hashCode * 59 + this.SubnetAcquirerId.GetHashCode();
            if (this.PaymentAmount != null)
                hashCode = hashCode * 59 + this.PaymentAmount.GetHashCode();
            if (this.TerminalMenuText != null)
                hashCode = hashCode * 59 + this.TerminalMenuText.GetHashCode();
            if (this.EcrTransactionId != null)
                hashCode = hashCode * 59 + this.EcrTransactionId.GetHashCode();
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
            if (this.BankAccountType != null)
                hashCode = hashCode * 59 + this.BankAccountType.GetHashCode();
            if (this.PaymentPlanId != null)
                hashCode = hashCode * 59 + this.PaymentPlanId.GetHashCode();
            if (this.PrintMethod != null)
                hashCode = hashCode * 59 + this.PrintMethod.GetHashCode();
            if (this.PrintCopies != null)
                hashCode = hashCode * 59 + this.PrintCopies.GetHashCode();
            if (this.TerminalsList != null)
                hashCode = hashCode * 59 + this.TerminalsList.GetHashCode();
            if (this.CardBrandProduct != null)
                hashCode = hashCode * 59 + this.CardBrandProduct.GetHashCode();
            if (this.TerminalOperationMethod != null)
                hashCode = hashCode * 59 + this.TerminalOperationMethod.GetHashCode();
            if (this.QrBenefitCode != null)
                hashCode = hashCode * 59 + this.QrBenefitCode.GetHashCode();
            if (this.TrxReceiptNotes != null)
                hashCode = hashCode * 59 + this.TrxReceiptNotes.GetHashCode();
            if (this.CardHolderId != null)
                hashCode = hashCode * 59 + this.CardHolderId.GetHashCode();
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
