using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The response data from the CTNS Device Integrator.
    /// </summary>
        [DataContract]
    public class ConfirmTransactionResponse :  IEquatable<ConfirmTransactionResponse>, IValidatableObject
    {
        
        /// <summary>
        /// Response Code [0-999]. 0 means OK.
        /// </summary>
        /// <value>Response Code [0-999]. 0 means OK.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum ConfirmTransaction for value: ConfirmTransaction
            /// </summary>
            [EnumMember(Value = "ConfirmTransaction")]
            ConfirmTransaction = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmTransactionResponse" /> class.
        /// </summary>
        /// <param name="resultCode">Response Code [0-999]. 0 means OK..</param>
        /// <param name="resultMessage">Descriptive message of device result..</param>
        /// <param name="deviceType">Device Type identifier. Can be set to the device model..</param>
        /// <param name="deviceIntegratorVersion">Device Integrator version..</param>
        /// <param name="workstationInfo">Workstation information ( Can be used by Device Integrator version 1.2 or upper)..</param>
        /// <param name="transactionResponseType">TransactionResponseType.</param>
        /// <param name="lastContractVersionAvailable">LastContractVersionAvailable.</param>
        /// <param name="contractVersion">ContractVersion.</param>
        /// <param name="responseActions">ResponseActions.</param>
        public ConfirmTransactionResponse(int? resultCode = null, string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null)
        {
            // Every argument defaults to null, so a bare constructor gives an instance whose every
            // member is left out of the JSON, because each DataMember sets EmitDefaultValue to
            // false.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            // The only member is ConfirmTransaction, backed by 1. Its wire text comes from
            // EnumMember through StringEnumConverter, not from the number.
            this.TransactionResponseType = transactionResponseType;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
        }

        /// <summary>
        /// Descriptive message of device result.
        /// </summary>
        /// <value>Descriptive message of device result.</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }


        /// <summary>
        /// Device Type identifier. Can be set to the device model.
        /// </summary>
        /// <value>Device Type identifier. Can be set to the device model.</value>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }


        /// <summary>
        /// Device Integrator version.
        /// </summary>
        /// <value>Device Integrator version.</value>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }


        /// <summary>
        /// Workstation information ( Can be used by Device Integrator version 1.2 or upper).
        /// </summary>
        /// <value>Workstation information ( Can be used by Device Integrator version 1.2 or upper).</value>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }


        /// <summary>
        /// Gets or Sets LastContractVersionAvailable
        /// </summary>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }


        /// <summary>
        /// Gets or Sets ContractVersion
        /// </summary>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }


        /// <summary>
        /// Gets or Sets ResponseActions
        /// </summary>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

    
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This text is for logs only. Null members print as an empty value after the label,
            // and the enum prints its C# name rather than its EnumMember text.
            var sb = new StringBuilder();
            sb.Append("class ConfirmTransactionResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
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
            // Indented output goes through Newtonsoft.Json, which reads the DataContract and
            // DataMember names. Members that are null are omitted, not written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument or a different type makes the cast yield null, which the typed
            // overload turns into false.
            return this.Equals(obj as ConfirmTransactionResponse);
        }

        /// <summary>
        /// Returns true if ConfirmTransactionResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of ConfirmTransactionResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ConfirmTransactionResponse other)
        {
            // Reference comparison on the argument; this runs before any member is read, so the
            // comparisons below never touch a null other.
            if (other == null)
                return false;

            // Each member matches when both sides are null or both hold equal values. For int? and
            // the enum, == is lifted, so null equals only null. For strings, == compares by
            // ordinal content. Any mismatch stops the chain at the first differing member.
            return 
                (
                    this.ResultCode == other.ResultCode ||
                    this.ResultCode != null &&
                    this.ResultCode.Equals(other.ResultCode)
                ) && 
                (
                    this.ResultMessage == other.ResultMessage ||
                    this.ResultMessage != null &&
                    this.ResultMessage.Equals(other.ResultMessage)
                ) && 
                (
                    this.DeviceType == other.DeviceType ||
                    this.DeviceType != null &&
                    this.DeviceType.Equals(other.DeviceType)
                ) && 
                (
                    this.DeviceIntegratorVersion == other.DeviceIntegratorVersion ||
                    this.DeviceIntegratorVersion != null &&
                    this.DeviceIntegratorVersion.Equals(other.DeviceIntegratorVersion)
                ) && 
                (
                    this.WorkstationInfo == other.WorkstationInfo ||
                    this.WorkstationInfo != null &&
                    this.WorkstationInfo.Equals(other.WorkstationInfo)
                ) && 
                (
                    this.TransactionResponseType == other.TransactionResponseType ||
                    this.TransactionResponseType != null &&
                    this.TransactionResponseType.Equals(other.TransactionResponseType)
                ) && 
                (
                    this.LastContractVersionAvailable == other.LastContractVersionAvailable ||
                    this.LastContractVersionAvailable != null &&
                    this.LastContractVersionAvailable.Equals(other.LastContractVersionAvailable)
                ) && 
                (
                    this.ContractVersion == other.ContractVersion ||
                    this.ContractVersion != null &&
                    this.ContractVersion.Equals(other.ContractVersion)
                ) && 
                (
                    this.ResponseActions == other.ResponseActions ||
                    this.ResponseActions != null &&
                    this.ResponseActions.Equals(other.ResponseActions)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The multiply-add can exceed int range on long strings or many members; unchecked
            // lets it wrap instead of throwing, whatever the project's overflow setting.
            unchecked // Overflow is fine, just wrap
            {
                // With only ResultCode set to 0, the hash is 41 * 59 + 0 = 2419. With every member
                // null it stays 41. Null members are skipped rather than mixed in, so objects
                // equal under Equals hash the same.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (this.ResultCode != null)
                    hash = hash * 59 + this.ResultCode.GetHashCode();
                    // String hashes are content based, matching the content comparison in Equals.
                    // On .NET Framework they are not meant to be persisted or compared across
                    // processes.
                    if (this.ResultMessage != null)
                    hash = hash * 59 + this.ResultMessage.GetHashCode();
                    if (this.DeviceType != null)
                    hash = hash * 59 + this.DeviceType.GetHashCode();
                    if (this.DeviceIntegratorVersion != null)
                    hash = hash * 59 + this.DeviceIntegratorVersion.GetHashCode();
                    if (this.WorkstationInfo != null)
                    hash = hash * 59 + this.WorkstationInfo.GetHashCode();
                    // TransactionResponseType is hashed through the nullable wrapper, which
                    // forwards to the enum value when present.
                    if (this.TransactionResponseType != null)
                    hash = hash * 59 + this.TransactionResponseType.GetHashCode();
                    if (this.LastContractVersionAvailable != null)
                    hash = hash * 59 + this.LastContractVersionAvailable.GetHashCode();
                    if (this.ContractVersion != null)
                    hash = hash * 59 + this.ContractVersion.GetHashCode();
                    if (this.ResponseActions != null)
                    hash = hash * 59 + this.ResponseActions.GetHashCode();
                // The order of members matters: swapping two lines changes every hash produced,
                // though equality is unaffected.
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
            // ResultMessage (string) maxLength
            if(this.ResultMessage != null && this.ResultMessage.Length > 100)
            {
                // The accepted range for ResultMessage is 1 to 100 characters inclusive; exactly
                // 100 passes. A null message skips both checks, since the member is optional.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only the empty string trips this, because length below 1 means length 0.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                // DeviceType accepts 1 to 40 characters inclusive; null is skipped.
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
                // DeviceIntegratorVersion accepts 5 to 8 characters inclusive, so "1.2.0" (5) and
                // "10.20.30" (8) both pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be less than 8.", new [] { "DeviceIntegratorVersion" });
            }

            // DeviceIntegratorVersion (string) minLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length < 5)
            {
                // This check and the one above cannot both fire for one value, so at most one
                // result is yielded per member.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be greater than 5.", new [] { "DeviceIntegratorVersion" });
            }

            // WorkstationInfo (string) maxLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length > 100)
            {
                // WorkstationInfo accepts 1 to 100 characters inclusive; null is skipped.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be less than 100.", new [] { "WorkstationInfo" });
            }

            // WorkstationInfo (string) minLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be greater than 1.", new [] { "WorkstationInfo" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable accepts 5 to 11 characters inclusive; an
                // 11-character value passes, a 12-character one fails.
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
                // ContractVersion uses the same 5 to 11 inclusive range as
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
                // ResponseActions accepts 5 to 50 characters inclusive, so a value shorter than 5,
                // including empty, is rejected below.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Results are produced lazily as the caller enumerates. A fully valid or all-null
            // instance yields nothing, which validators read as success.
            yield break;
        }
    }
}
