using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model 
{
    /// <summary>
    /// CancelGetCardResponse
    /// </summary>
    [DataContract]
    public class CancelGetCardResponse :  IEquatable<CancelGetCardResponse>, IValidatableObject
    {
        /// <summary>
        /// StringEnumConverter serializes the reply type as the text "CancelGetCard". The single
        /// member is 1, so 0 is not a named member and null means the field is absent.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum CancelGetCard for value: CancelGetCard
            /// </summary>
            [EnumMember(Value = "CancelGetCard")]
            CancelGetCard = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="CancelGetCardResponse" /> class.
        /// </summary>
        /// <param name="ResultCode">Contains a positive, non-zero value if an error has occurred..</param>
        /// <param name="ResultMessage">Error message if there is an error... .</param>
        /// <param name="DeviceType">Device Type - PurchaseAssist, CoreEFTPOS, CreditCardAuthorize, CreditCardCapture, CreditCardOpen, CreditCardClose, CreditCardRefund, MethodDefinitions.</param>
        /// <param name="DeviceIntegratorVersion">DLL version e.g. 01.00.00.a.</param>
        /// <param name="WorkstationInfo">VOS Terminal (from control data field STYPODEP).</param>
        /// <param name="TransactionResponseType">TransactionRequestType is CancelGetCard.</param>
        /// <param name="Session">A monotonically increasing session number (between 1 and 65,535) representing a transaction. .</param>
        /// <param name="TerminalIdentification">TerminalIdentification is filled in when the device is opened. .</param>
        /// <param name="LastContractVersionAvailable">Provides indication to VCS of whether a DLL update is required or not.All responses must contain this field to allow VCS to enable automatic updates if required. This field is ORed with the &#x60;LastContractVersionAvailable&#x60; of then request message..</param>
        /// <param name="ContractVersion">The highest contract version that is supported by the device This field is ORed with the &#x60;ContractVersion&#x60; of then request message..</param>
        /// <param name="ResponseActions">List of actions requested by the API of the device: UploadBalance, RotateBalanceGraph.</param>
        public CancelGetCardResponse(int? resultCode = default(int?), string resultMessage = default(string), string deviceType = default(string), string deviceIntegratorVersion = default(string), string workstationInfo = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string terminalIdentification = default(string), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string))
        {
            // Every argument defaults to null, and null members are left out of the data contract
            // output through EmitDefaultValue=false. Nothing is checked here; length and range
            // rules apply only when Validate is run.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.TerminalIdentification = terminalIdentification;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
        }
        
        /// <summary>
        /// Contains a positive, non-zero value if an error has occurred.
        /// </summary>
        /// <value>Contains a positive, non-zero value if an error has occurred.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }
        
        /// <summary>
        /// Error message if there is an error... 
        /// </summary>
        /// <value>Error message if there is an error... </value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }
        
        /// <summary>
        /// Device Type - PurchaseAssist, CoreEFTPOS, CreditCardAuthorize, CreditCardCapture, CreditCardOpen, CreditCardClose, CreditCardRefund, MethodDefinitions
        /// </summary>
        /// <value>Device Type - PurchaseAssist, CoreEFTPOS, CreditCardAuthorize, CreditCardCapture, CreditCardOpen, CreditCardClose, CreditCardRefund, MethodDefinitions</value>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }
        
        /// <summary>
        /// DLL version e.g. 01.00.00.a
        /// </summary>
        /// <value>DLL version e.g. 01.00.00.a</value>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }
        
        /// <summary>
        /// VOS Terminal (from control data field STYPODEP)
        /// </summary>
        /// <value>VOS Terminal (from control data field STYPODEP)</value>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }



        /// <summary>
        /// A monotonically increasing session number (between 1 and 65,535) representing a transaction. 
        /// </summary>
        /// <value>A monotonically increasing session number (between 1 and 65,535) representing a transaction. </value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }
        
        /// <summary>
        /// TerminalIdentification is filled in when the device is opened. 
        /// </summary>
        /// <value>TerminalIdentification is filled in when the device is opened. </value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }
        
        /// <summary>
        /// Provides indication to VCS of whether a DLL update is required or not.All responses must contain this field to allow VCS to enable automatic updates if required. This field is ORed with the `LastContractVersionAvailable` of then request message.
        /// </summary>
        /// <value>Provides indication to VCS of whether a DLL update is required or not.All responses must contain this field to allow VCS to enable automatic updates if required. This field is ORed with the `LastContractVersionAvailable` of then request message.</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }
        
        /// <summary>
        /// The highest contract version that is supported by the device This field is ORed with the `ContractVersion` of then request message.
        /// </summary>
        /// <value>The highest contract version that is supported by the device This field is ORed with the `ContractVersion` of then request message.</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }
        
        /// <summary>
        /// List of actions requested by the API of the device: UploadBalance, RotateBalanceGraph
        /// </summary>
        /// <value>List of actions requested by the API of the device: UploadBalance, RotateBalanceGraph</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // ResultCode and Session are nullable ints. A null prints as an empty value after its
            // label, not as 0.
            var sb = new StringBuilder();
            sb.Append("class CancelGetCardResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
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
            // The JSON keys follow the DataMember names, not the property names.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Anything that is not a CancelGetCardResponse, including null, compares unequal.
            return this.Equals(input as CancelGetCardResponse);
        }

        /// <summary>
        /// Returns true if CancelGetCardResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of CancelGetCardResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CancelGetCardResponse input)
        {
            // A null argument is never equal to an instance.
            if (input == null)
                return false;

            // All eleven fields must match for two replies to be equal. Both null counts as a
            // match, and strings are compared ordinally. Adding a field means adding a clause here
            // and a term in GetHashCode, or equal objects could hash differently.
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
            // Eleven rounds of multiplying by 59 soon exceed the int range. The unchecked block
            // lets the value wrap silently.
            unchecked // Overflow is fine, just wrap
            {
                // The value starts at 41, and each non-null field folds in as hash*59 + fieldHash.
                // The order of fields matters: swapping two fields' values gives a different hash.
                int hashCode = 41;
                // Skipping null fields keeps the hash consistent with Equals. Two replies that are
                // equal, nulls included, always produce the same number.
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
                // This check accepts lengths up to and including 100. A 100-character message
                // passes, and a 101-character message fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // This check only rejects an empty string, since a non-null string can only be
                // shorter than 1 when it has length 0. A null ResultMessage skips both checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                // DeviceType may be 1 to 40 characters, both ends included. A null value is not
                // checked.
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
                // DeviceIntegratorVersion must be 5 to 8 characters, both ends included. For
                // example, "01.00.00.a" is 10 characters and fails this check.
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
                // Session comparisons use lifted nullable operators. A null Session makes both the
                // upper and lower checks false, so a missing session passes validation. A value of
                // 65536 fails this check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // The value 0 or any negative session fails this check, while 1 passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification may be 1 to 8 characters, both ends included.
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
                // LastContractVersionAvailable must be 5 to 11 characters, both ends included. A
                // null value is not checked.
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
                // ContractVersion uses the same 5-to-11 character bounds as
                // LastContractVersionAvailable.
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
                // ResponseActions is a single string, not a list, and must be 5 to 50 characters
                // when present. ResultCode has no rule, so any int, including 0 or a negative
                // number, passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Every failing rule above yields its own result, so one field can produce at most one
            // failure per check. Callers receive all failures together, not just the first.
            yield break;
        }
    }
}
