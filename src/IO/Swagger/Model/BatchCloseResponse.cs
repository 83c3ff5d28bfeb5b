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
    /// Response to a batch close. It carries the result code and message, the PIN Pad and contract
    /// details, and one BatchCloseResponseHosts entry per host. Null members are omitted from the
    /// JSON.
    /// </summary>
    [DataContract]
    public class BatchCloseResponse :  IEquatable<BatchCloseResponse>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum BatchClose for value: BatchClose
            /// </summary>
            [EnumMember(Value = "BatchClose")]
            BatchClose = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchCloseResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Transaction result code. The value is required in the response. &lt;br&gt; 0 - Approved. 1 - Batch is empty. 2 - Not approved. 3 - Invalid Transaction Identification. 4 - Credential error. 5 - Invalid transaction. 6 - Host not configured. 7 - Denied access. 8 - Multiple Credentials. 9 - Invalid amount. 10 - Invalid credential. 11 - Communication error. 12 - Unknown transaction. 13 - Invalid Device. 14 - Invalid Transaction Identification. 15 - Card &#x27;{Card Name}&#x27; not supported. 16 - Incomplete data. 17 - Password required. 18 - Invalid password. 20 - The transaction has been approved offline. Please print the receipt. 21 - Host and credential are not compatible. 22 - Invalid installment quantity. 23 - Invalid field. 24 - No authorization. 25 - Transaction canceled. 26 - Sub affiliation not found. 27 - The value before the comma must to be greater than 0..</param>
        /// <param name="resultMessage">Message for the transaction result. The value is required in the response..</param>
        /// <param name="deviceType">PIN Pad&#x27;s hardware model. The value is informed only in the response when it is known by the integrator..</param>
        /// <param name="deviceIntegratorVersion">Version of the PIN Pad&#x27;s integration. The value is informed only in the response when it is known by the integrator..</param>
        /// <param name="workstationInfo">POS equipment information. PDV 01..</param>
        /// <param name="transactionResponseType">transactionResponseType.</param>
        /// <param name="session">Batch Close Number. If approved the field returns with value. If not approved returns 0 (zero). Ex. 34556..</param>
        /// <param name="hosts">hosts.</param>
        /// <param name="terminalIdentification">The value is the identifier of the PIN Pad..</param>
        /// <param name="lastContractVersionAvailable">ContractX.X.X.X (e.g. Contract1.4.2.17)  - Last contract version available..</param>
        /// <param name="contractVersion">ContractX.X.X.X (e.g. Contract1.4.2.17)  - Current contract version..</param>
        /// <param name="responseActions">Response actions separated by &lt;code&gt;[FS]&lt;/code&gt; (Field separator). &lt;br/&gt;&lt;code&gt;NewContractVersionAvailable&lt;/code&gt; - When this field is informed the LLUI must notify the affiliate that there is a new PIN Pad integration contract available, with the version informed..</param>
        public BatchCloseResponse(int? resultCode = default(int?), string resultMessage = default(string), string deviceType = default(string), string deviceIntegratorVersion = default(string), string workstationInfo = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), List<BatchCloseResponseHosts> hosts = default(List<BatchCloseResponseHosts>), string terminalIdentification = default(string), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string))
        {
            // Every member is optional in the constructor, even ResultCode and ResultMessage,
            // which the property docs call required. Nothing here enforces their presence.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            this.TransactionResponseType = transactionResponseType;
            // Session is documented as 0 when not approved, but Validate flags any value below 1.
            // A not-approved response that carries 0 therefore fails validation.
            this.Session = session;
            // The list reference is stored, not copied, so later changes by the caller show
            // through this object.
            this.Hosts = hosts;
            this.TerminalIdentification = terminalIdentification;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
        }
        
        /// <summary>
        /// Transaction result code. The value is required in the response. &lt;br&gt; 0 - Approved. 1 - Batch is empty. 2 - Not approved. 3 - Invalid Transaction Identification. 4 - Credential error. 5 - Invalid transaction. 6 - Host not configured. 7 - Denied access. 8 - Multiple Credentials. 9 - Invalid amount. 10 - Invalid credential. 11 - Communication error. 12 - Unknown transaction. 13 - Invalid Device. 14 - Invalid Transaction Identification. 15 - Card &#x27;{Card Name}&#x27; not supported. 16 - Incomplete data. 17 - Password required. 18 - Invalid password. 20 - The transaction has been approved offline. Please print the receipt. 21 - Host and credential are not compatible. 22 - Invalid installment quantity. 23 - Invalid field. 24 - No authorization. 25 - Transaction canceled. 26 - Sub affiliation not found. 27 - The value before the comma must to be greater than 0.
        /// </summary>
        /// <value>Transaction result code. The value is required in the response. &lt;br&gt; 0 - Approved. 1 - Batch is empty. 2 - Not approved. 3 - Invalid Transaction Identification. 4 - Credential error. 5 - Invalid transaction. 6 - Host not configured. 7 - Denied access. 8 - Multiple Credentials. 9 - Invalid amount. 10 - Invalid credential. 11 - Communication error. 12 - Unknown transaction. 13 - Invalid Device. 14 - Invalid Transaction Identification. 15 - Card &#x27;{Card Name}&#x27; not supported. 16 - Incomplete data. 17 - Password required. 18 - Invalid password. 20 - The transaction has been approved offline. Please print the receipt. 21 - Host and credential are not compatible. 22 - Invalid installment quantity. 23 - Invalid field. 24 - No authorization. 25 - Transaction canceled. 26 - Sub affiliation not found. 27 - The value before the comma must to be greater than 0.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Message for the transaction result. The value is required in the response.
        /// </summary>
        /// <value>Message for the transaction result. The value is required in the response.</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// PIN Pad&#x27;s hardware model. The value is informed only in the response when it is known by the integrator.
        /// </summary>
        /// <value>PIN Pad&#x27;s hardware model. The value is informed only in the response when it is known by the integrator.</value>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }

        /// <summary>
        /// Version of the PIN Pad&#x27;s integration. The value is informed only in the response when it is known by the integrator.
        /// </summary>
        /// <value>Version of the PIN Pad&#x27;s integration. The value is informed only in the response when it is known by the integrator.</value>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }

        /// <summary>
        /// POS equipment information. PDV 01
        /// </summary>
        /// <value>POS equipment information. PDV 01</value>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }

        /// <summary>
        /// Batch Close Number. If approved the field returns with value. If not approved returns 0 (zero). Ex. 34556.
        /// </summary>
        /// <value>Batch Close Number. If approved the field returns with value. If not approved returns 0 (zero). Ex. 34556.</value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Gets or Sets Hosts
        /// </summary>
        [DataMember(Name="Hosts", EmitDefaultValue=false)]
        public List<BatchCloseResponseHosts> Hosts { get; set; }

        /// <summary>
        /// The value is the identifier of the PIN Pad.
        /// </summary>
        /// <value>The value is the identifier of the PIN Pad.</value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// ContractX.X.X.X (e.g. Contract1.4.2.17)  - Last contract version available.
        /// </summary>
        /// <value>ContractX.X.X.X (e.g. Contract1.4.2.17)  - Last contract version available.</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// ContractX.X.X.X (e.g. Contract1.4.2.17)  - Current contract version.
        /// </summary>
        /// <value>ContractX.X.X.X (e.g. Contract1.4.2.17)  - Current contract version.</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Response actions separated by &lt;code&gt;[FS]&lt;/code&gt; (Field separator). &lt;br/&gt;&lt;code&gt;NewContractVersionAvailable&lt;/code&gt; - When this field is informed the LLUI must notify the affiliate that there is a new PIN Pad integration contract available, with the version informed.
        /// </summary>
        /// <value>Response actions separated by &lt;code&gt;[FS]&lt;/code&gt; (Field separator). &lt;br/&gt;&lt;code&gt;NewContractVersionAvailable&lt;/code&gt; - When this field is informed the LLUI must notify the affiliate that there is a new PIN Pad integration contract available, with the version informed.</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null member appends nothing after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("class BatchCloseResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            // StringBuilder.Append(object) calls List.ToString, which prints the generic type name
            // rather than the host entries.
            sb.Append("  Hosts: ").Append(Hosts).Append("\n");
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
            // TransactionResponseType is written as the string "BatchClose" because of
            // StringEnumConverter.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Non-response objects and null fall through "as" to the typed overload and compare
            // unequal.
            return this.Equals(input as BatchCloseResponse);
        }

        /// <summary>
        /// Returns true if BatchCloseResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of BatchCloseResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(BatchCloseResponse input)
        {
            // Null input is never equal.
            if (input == null)
                return false;

            // Scalar and string members compare by value, and a pair of nulls counts as equal.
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
                    this.Hosts == input.Hosts ||
                    this.Hosts != null &&
                    input.Hosts != null &&
                    this.Hosts.SequenceEqual(input.Hosts)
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
            // Wrapping on overflow is intended, so the multiply-add chain never throws.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 and multiplier 59, with null members skipped. The field order fixes the
                // result.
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
                // This combines the elements' hash codes in order, so two responses that are
                // Equals-equal through SequenceEqual over separate but equal lists hash the same.
                if (this.Hosts != null)
                    foreach (var host in this.Hosts)
                        hashCode = hashCode * 59 + (host != null ? host.GetHashCode() : 0);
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
                // The rule rejects lengths above 100, so 100 itself passes even though the message
                // says "less than 100".
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // A length below 1 means the empty string. A 1-character message passes, whatever
                // "greater than 1" in the text suggests.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                // The limits are inclusive: 1 to 40 characters pass.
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
                // The accepted length is 5 to 8 inclusive. For example, "1.0.0" with 5 characters
                // passes and "1.0" with 3 fails here.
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
                // The accepted length is 1 to 100 characters inclusive.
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
                // Lifted comparison: a null Session makes both checks false, so a missing Session
                // yields no error.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // The accepted range is 1 to 65535 inclusive, so the documented "0 when not
                // approved" is reported here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // The accepted length is 1 to 8 characters inclusive.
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
                // Same 5 to 11 inclusive length rule as LastContractVersionAvailable.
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
                // The accepted length is 5 to 50 inclusive. Several actions joined by the field
                // separator must fit within 50 characters in total.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Every rule is checked independently, so one field can yield several results. Hosts
            // entries are not validated from here.
            yield break;
        }
    }
}
