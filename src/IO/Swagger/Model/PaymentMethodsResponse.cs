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
    /// PaymentMethodsResponse
    /// </summary>
    [DataContract]
    public class PaymentMethodsResponse : IEquatable<PaymentMethodsResponse>, IValidatableObject
    { 
		/// <summary>
		/// TransactionResponseType
		/// </summary>
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
		public enum TransactionResponseTypeEnum
		{
			/// <summary>
			/// Enum PaymentMethods for value: PaymentMethods
			/// </summary>
			[EnumMember(Value = "PaymentMethods")]
			PaymentMethods = 1
		}
		/// <summary>
		/// Gets or Sets TransactionResponseType
		/// </summary>
		[DataMember(Name = "TransactionResponseType", EmitDefaultValue = false)]
		public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodsResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Result code regarding the transaction processing as follows: 0 - Success - no errors, the transaction is successful 1 - Transaction declined, do not process order 2 - Other error, affects the flow - Incorrect request message, invalid parameters - Technical error including failure of communication with the host, abort by the cashier, abort by timeouts, communication errors with the device, the device is not registered</param>
        /// <param name="resultMessage">Message, describing the error. The message is displayed at the POS terminal.</param>
        /// <param name="deviceType">Device model to be displayed in the Cashier Software</param>
        /// <param name="deviceIntegratorVersion">Device integrator software version for the Cashier Software</param>
        /// <param name="workstationInfo">Additional information regarding the cashier software version</param>
        /// <param name="transactionResponseType">transactionResponseType</param>
        /// <param name="session">A sequential number of all POS device sessions in order of their creation. The system can process up to 65535 such sessions. Value 0 means “no session”, and shall not be used for this purpose. Numeration repeats cyclically.</param>
        /// <param name="lastUpdateDateTime">Date and time, when the payment methods will be refreshed next time</param>
        /// <param name="paymentMethods">Card responses</param>
        /// <param name="terminalIdentification">Code that identifies POS terminal on the host computer.  Code format is defined by the host  computer POS terminal and is static during integration process.</param>
        /// <param name="lastContractVersionAvailable">It has the care level of the last contract version available at POS terminal after the session is closed. The Cashier Software should monitor it to know when there is availability of a new Contract version</param>
        /// <param name="contractVersion">Contract version currently supported at POS terminal</param>
        /// <param name="responseActions">Response actions from cashier Software</param>
        public PaymentMethodsResponse(int? resultCode = null, string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, string lastUpdateDateTime = null, List<PaymentMethodsResponsePaymentMethods> paymentMethods = null, string terminalIdentification = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null)
        {
            
            
            
            // The constructor copies arguments without checking them. Length and range rules are
            // applied only when IValidatableObject.Validate is called, so an out-of-range instance
            // can be built and serialized.
            this.ResultCode = resultCode;
            
            
            this.ResultMessage = resultMessage;
            
            
            this.DeviceType = deviceType;
            
            
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            
            
            this.WorkstationInfo = workstationInfo;
            // TransactionResponseType has one member, PaymentMethods, whose numeric value is 1.
            // Leaving the argument null omits the field from the output, because the member is
            // marked EmitDefaultValue = false.
            this.TransactionResponseType = transactionResponseType;
            
            
            // Session is stored as given. The 1..65535 range appears only as validation results
            // from Validate, and 0 or a negative value is accepted here.
            this.Session = session;
            
            
            this.LastUpdateDateTime = lastUpdateDateTime;
            
            
            // The list reference is stored directly, so later changes made through the caller's
            // list show up in this object and in its equality checks.
            this.PaymentMethods = paymentMethods;
            
            
            this.TerminalIdentification = terminalIdentification;
            
            
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            
            
            this.ContractVersion = contractVersion;
            
            
            this.ResponseActions = responseActions;
        }
        
        /// <summary>
        /// Result code regarding the transaction processing as follows:     0 - Success - no errors, the transaction is successful     1 - Transaction declined, do not process order     2 - Other error, affects the flow      - Incorrect request message, invalid parameters      - Technical error including failure of communication with the host,      abort by the cashier, abort by timeouts, communication errors with      the device, the device is not registered
        /// </summary>
        /// <value>Result code regarding the transaction processing as follows:     0 - Success - no errors, the transaction is successful     1 - Transaction declined, do not process order     2 - Other error, affects the flow      - Incorrect request message, invalid parameters      - Technical error including failure of communication with the host,      abort by the cashier, abort by timeouts, communication errors with      the device, the device is not registered</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Message, describing the error. The message is displayed at the POS terminal.
        /// </summary>
        /// <value>Message, describing the error. The message is displayed at the POS terminal.</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Device model to be displayed in the Cashier Software
        /// </summary>
        /// <value>Device model to be displayed in the Cashier Software</value>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }

        /// <summary>
        /// Device integrator software version for the Cashier Software
        /// </summary>
        /// <value>Device integrator software version for the Cashier Software</value>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }

        /// <summary>
        /// Additional information regarding the cashier software version
        /// </summary>
        /// <value>Additional information regarding the cashier software version</value>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }

        /// <summary>
        /// A sequential number of all POS device sessions in order of their creation. The system can process up to 65535 such sessions. Value 0 means “no session”, and shall not be used for this purpose. Numeration repeats cyclically.
        /// </summary>
        /// <value>A sequential number of all POS device sessions in order of their creation. The system can process up to 65535 such sessions. Value 0 means “no session”, and shall not be used for this purpose. Numeration repeats cyclically.</value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Date and time, when the payment methods will be refreshed next time
        /// </summary>
        /// <value>Date and time, when the payment methods will be refreshed next time</value>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        /// <summary>
        /// Card responses
        /// </summary>
        /// <value>Card responses</value>
        [DataMember(Name="PaymentMethods", EmitDefaultValue=false)]
        public List<PaymentMethodsResponsePaymentMethods> PaymentMethods { get; set; }

        /// <summary>
        /// Code that identifies POS terminal on the host computer.  Code format is defined by the host  computer POS terminal and is static during integration process.
        /// </summary>
        /// <value>Code that identifies POS terminal on the host computer.  Code format is defined by the host  computer POS terminal and is static during integration process.</value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// It has the care level of the last contract version available at POS terminal after the session is closed. The Cashier Software should monitor it to know when there is availability of a new Contract version
        /// </summary>
        /// <value>It has the care level of the last contract version available at POS terminal after the session is closed. The Cashier Software should monitor it to know when there is availability of a new Contract version</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// Contract version currently supported at POS terminal
        /// </summary>
        /// <value>Contract version currently supported at POS terminal</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Response actions from cashier Software
        /// </summary>
        /// <value>Response actions from cashier Software</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
          // Null fields print as an empty value after the label, because StringBuilder.Append of a
          // null string or an empty nullable appends nothing.
          StringBuilder sb = new StringBuilder();
          sb.Append("class PaymentMethodsResponse {\n");
          sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
          sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
          sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
          sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
          sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
          sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
          sb.Append("  Session: ").Append(Session).Append("\n");
          sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
          // A list has no overridden ToString, so this prints the collection's type name, not its
          // elements.
          sb.Append("  PaymentMethods: ").Append(PaymentMethods).Append("\n");
          sb.Append("  TerminalIdentification: ").Append(TerminalIdentification).Append("\n");
          sb.Append("  LastContractVersionAvailable: ").Append(LastContractVersionAvailable).Append("\n");
          sb.Append("  ContractVersion: ").Append(ContractVersion).Append("\n");
          sb.Append("  ResponseActions: ").Append(ResponseActions).Append("\n");
          sb.Append("}\n");
          return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
          // This goes through Json.NET, which honours the DataContract/DataMember names and
          // EmitDefaultValue = false. Null members are left out, and the enum is written as its
          // EnumMember string, "PaymentMethods", not as 1.
          return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast yields null for any other type, so the typed overload returns false
            // instead of throwing.
            return this.Equals(input as PaymentMethodsResponse);
        }

        /// <summary>
        /// Returns true if PaymentMethodsResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of PaymentMethodsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PaymentMethodsResponse input)
        {
            // Comparing to null returns false rather than throwing. An instance is never equal to
            // null.
            if (input == null)
                return false;

            // Each field is equal when both sides are null or both hold equal values. The first
            // "==" handles the both-null case and the same-reference case. The Equals call after
            // the null check handles distinct but equal values. A null on one side only makes the
            // field unequal.
            return 
                (
                    this.ResultCode == input.ResultCode ||
                    (this.ResultCode != null &&
                    this.ResultCode.Equals(input.ResultCode))
                ) && 
                (
                    this.ResultMessage == input.ResultMessage ||
                    (this.ResultMessage != null &&
                    this.ResultMessage.Equals(input.ResultMessage))
                ) && 
                (
                    this.DeviceType == input.DeviceType ||
                    (this.DeviceType != null &&
                    this.DeviceType.Equals(input.DeviceType))
                ) && 
                (
                    this.DeviceIntegratorVersion == input.DeviceIntegratorVersion ||
                    (this.DeviceIntegratorVersion != null &&
                    this.DeviceIntegratorVersion.Equals(input.DeviceIntegratorVersion))
                ) && 
                (
                    this.WorkstationInfo == input.WorkstationInfo ||
                    (this.WorkstationInfo != null &&
                    this.WorkstationInfo.Equals(input.WorkstationInfo))
                ) && 
                (
                    this.TransactionResponseType == input.TransactionResponseType ||
                    (this.TransactionResponseType != null &&
                    this.TransactionResponseType.Equals(input.TransactionResponseType))
                ) && 
                (
                    this.Session == input.Session ||
                    (this.Session != null &&
                    this.Session.Equals(input.Session))
                ) && 
                (
                    this.LastUpdateDateTime == input.LastUpdateDateTime ||
                    (this.LastUpdateDateTime != null &&
                    this.LastUpdateDateTime.Equals(input.LastUpdateDateTime))
                ) && 
                (
                    this.PaymentMethods == input.PaymentMethods ||
                    this.PaymentMethods != null &&
                    input.PaymentMethods != null &&
                    this.PaymentMethods.SequenceEqual(input.PaymentMethods)
                ) && 
                (
                    this.TerminalIdentification == input.TerminalIdentification ||
                    (this.TerminalIdentification != null &&
                    this.TerminalIdentification.Equals(input.TerminalIdentification))
                ) && 
                (
                    this.LastContractVersionAvailable == input.LastContractVersionAvailable ||
                    (this.LastContractVersionAvailable != null &&
                    this.LastContractVersionAvailable.Equals(input.LastContractVersionAvailable))
                ) && 
                (
                    this.ContractVersion == input.ContractVersion ||
                    (this.ContractVersion != null &&
                    this.ContractVersion.Equals(input.ContractVersion))
                ) && 
                (
                    this.ResponseActions == input.ResponseActions ||
                    (this.ResponseActions != null &&
                    this.ResponseActions.Equals(input.ResponseActions))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplying by 59 for each of up to 13 fields exceeds int range quickly. "unchecked"
            // makes the value wrap instead of throwing OverflowException, even under a checked
            // build.
            unchecked // Overflow is fine, just wrap
            {
                // Null fields are skipped, not mixed in as zero. For example, with only ResultCode
                // = 2 set, the hash is 41 * 59 + 2 = 2421. With every field null it stays 41.
                int hashCode = 41;
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                if (this.ResultMessage != null)
                    hashCode = hashCode * 59 + this.ResultMessage.GetHashCode();
                if (this.DeviceType != null)
                    hashCode = hashCode * 59 + this.DeviceType.GetHashCode();
                if (this.DeviceIntegratorVersion != null)
                    hashCode = hashCode * 59 + this.DeviceIntegratorVersion.GetHashCode();
                if (this.WorkstationInfo != null)
                    hashCode = hashCode * 59 + this.WorkstationInfo.GetHashCode();
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                if (this.LastUpdateDateTime != null)
                    hashCode = hashCode * 59 + this.LastUpdateDateTime.GetHashCode();
                // This combines the hashes of the list's elements in order, not the reference-based
                // hash of the list object.
                if (this.PaymentMethods != null)
                    foreach (var paymentMethod in this.PaymentMethods)
                        hashCode = hashCode * 59 + (paymentMethod != null ? paymentMethod.GetHashCode() : 0);
                if (this.TerminalIdentification != null)
                    hashCode = hashCode * 59 + this.TerminalIdentification.GetHashCode();
                if (this.LastContractVersionAvailable != null)
                    hashCode = hashCode * 59 + this.LastContractVersionAvailable.GetHashCode();
                if (this.ContractVersion != null)
                    hashCode = hashCode * 59 + this.ContractVersion.GetHashCode();
                if (this.ResponseActions != null)
                    hashCode = hashCode * 59 + this.ResponseActions.GetHashCode();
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
            // ResultMessage (string) maxLength
            if(this.ResultMessage != null && this.ResultMessage.Length > 100)
            {
                // The accepted ResultMessage length is 1 to 100 inclusive, since the test is ">
                // 100". Each rule is checked separately, so a single value can yield several
                // results, and all results are produced lazily as the caller enumerates.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only a non-null empty string fails this rule. A null ResultMessage yields no
                // result at all.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be less than 40.", new [] { "DeviceType" });
            }

            // DeviceType (string) minLength
            if(this.DeviceType != null && this.DeviceType.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be greater than 1.", new [] { "DeviceType" });
            }

            // DeviceIntegratorVersion (string) maxLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length > 8)
            {
                // DeviceIntegratorVersion must have length 5 to 8 inclusive. For example, "1.2.3"
                // (5) and "10.20.30" (8) pass, while "1.2" (3) fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be less than 8.", new [] { "DeviceIntegratorVersion" });
            }

            // DeviceIntegratorVersion (string) minLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be greater than 5.", new [] { "DeviceIntegratorVersion" });
            }

            // WorkstationInfo (string) maxLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length > 100)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be less than 100.", new [] { "WorkstationInfo" });
            }

            // WorkstationInfo (string) minLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be greater than 1.", new [] { "WorkstationInfo" });
            }

            // Session (int?) maximum
            if(this.Session > (int?)65535)
            {
                // The comparison is a lifted nullable comparison, so a null Session is false here
                // and passes both bounds. Only a set value outside 1..65535 is reported.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // Zero fails this rule, and so does any negative number.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // LastUpdateDateTime (string) maxLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19)
            {
                // Together with the minimum check below, this requires LastUpdateDateTime to be
                // exactly 19 characters whenever it is set. Any other length yields one of the two
                // results, and null yields none.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification must have length 1 to 8 inclusive when set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable and ContractVersion share the same rule: length 5
                // to 11 inclusive when set.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // ResponseActions must have length 5 to 50 inclusive when set, so a one-to-four
                // character value fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // With no failures the sequence is empty. An empty result means every set field is in
            // range. It does not mean any field was supplied.
            yield break;
        }
    }

}
