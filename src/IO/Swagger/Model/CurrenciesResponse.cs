using System.Linq;
using System.Text;
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Represents the payload to request the integrator to retrieve all the supported currencies by the Device.
    /// </summary>
    [DataContract]
    public class CurrenciesResponse : IEquatable<CurrenciesResponse>, IValidatableObject
    {

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum Currencies for value: Currencies
            /// </summary>
            [EnumMember(Value = "Currencies")]
            Currencies = 1
        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrenciesResponse" /> class.
        /// </summary>
        /// <param name="resultCode">An explanation for the result value. This is an application level value..</param>
        /// <param name="resultMessage">An explanation of the results. This is used for display by the POS application. Local codes can be added if necessary..</param>
        /// <param name="deviceType">Used with the ResultType and ResultCode as well as the TransactionType to determine performable actions. Note that the transaction Type indicates the device that is required for the response. More than one DeviceType may be allowable with a given TransactionResultType..</param>
        /// <param name="deviceIntegratorVersion">Identifies the version of the Device Integrator generating the response..</param>
        /// <param name="workstationInfo">Includes info fields to identify the PC on which the Device Integrator is executing..</param>
        /// <param name="transactionResponseType">TransactionResponseType.</param>
        /// <param name="session">A sequential counter assigned by the sender of a message. The counter is unique to the sender and is used to match a request to a response. A Session value of zero (0) is reserved for unsolicited messages. A Session value of zero cannot be used in a request. The application managing the Session values should skip any Session value of zero (0) that occurs if there is a rollover from the maximum Session value..</param>
        /// <param name="lastUpdateDateTime">Date and Time the last administrative update was successfully received by the Point-Of-Sale..</param>
        /// <param name="currencies">The list of the device supported currencies..</param>
        /// <param name="terminalIdentification">A value being sent to the device that can be used to translate between POS application and the Device Integrator. May be used to identify the POS Cash Register associated with an Device Integrator transaction. Echoed back from Device Integrator..</param>
        /// <param name="lastContractVersionAvailable">This value indicates the last contract version that is available from the specific DeviceIntegrator..</param>
        /// <param name="contractVersion">This value indicates the actual contract version that is currently being used by the specific DeviceIntegrator..</param>
        /// <param name="responseActions">Format: (MaxResults=\&quot;{0-N}\&quot;,FilterCardType=\&quot;{0-9}+\&quot;,FilterCardName=\&quot;{0-9}+\&quot;,DialogMsg=\&quot;Plain text\&quot;,ControlFlags={0-17})Future: Define return type for a on-screen dialog style interface..</param>
        public CurrenciesResponse(int? resultCode = default(int?), string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string lastUpdateDateTime = null, List<CurrenciesResponseCurrencies> currencies = null, string terminalIdentification = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null)
        {
            // Every argument is optional. Null properties are left out of the JSON because each
            // DataMember sets EmitDefaultValue=false. Currencies holds the caller's list reference
            // as given.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.LastUpdateDateTime = lastUpdateDateTime;
            this.Currencies = currencies;
            this.TerminalIdentification = terminalIdentification;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
        }

        /// <summary>
        /// An explanation for the result value. This is an application level value.
        /// </summary>
        /// <value>An explanation for the result value. This is an application level value.</value>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// An explanation of the results. This is used for display by the POS application. Local codes can be added if necessary.
        /// </summary>
        /// <value>An explanation of the results. This is used for display by the POS application. Local codes can be added if necessary.</value>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Used with the ResultType and ResultCode as well as the TransactionType to determine performable actions. Note that the transaction Type indicates the device that is required for the response. More than one DeviceType may be allowable with a given TransactionResultType.
        /// </summary>
        /// <value>Used with the ResultType and ResultCode as well as the TransactionType to determine performable actions. Note that the transaction Type indicates the device that is required for the response. More than one DeviceType may be allowable with a given TransactionResultType.</value>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }

        /// <summary>
        /// Identifies the version of the Device Integrator generating the response.
        /// </summary>
        /// <value>Identifies the version of the Device Integrator generating the response.</value>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }

        /// <summary>
        /// Includes info fields to identify the PC on which the Device Integrator is executing.
        /// </summary>
        /// <value>Includes info fields to identify the PC on which the Device Integrator is executing.</value>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }

        /// <summary>
        /// A sequential counter assigned by the sender of a message. The counter is unique to the sender and is used to match a request to a response. A Session value of zero (0) is reserved for unsolicited messages. A Session value of zero cannot be used in a request. The application managing the Session values should skip any Session value of zero (0) that occurs if there is a rollover from the maximum Session value.
        /// </summary>
        /// <value>A sequential counter assigned by the sender of a message. The counter is unique to the sender and is used to match a request to a response. A Session value of zero (0) is reserved for unsolicited messages. A Session value of zero cannot be used in a request. The application managing the Session values should skip any Session value of zero (0) that occurs if there is a rollover from the maximum Session value.</value>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        /// <summary>
        /// Date and Time the last administrative update was successfully received by the Point-Of-Sale.
        /// </summary>
        /// <value>Date and Time the last administrative update was successfully received by the Point-Of-Sale.</value>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        /// <summary>
        /// The list of the device supported currencies.
        /// </summary>
        /// <value>The list of the device supported currencies.</value>
        [DataMember(Name="Currencies", EmitDefaultValue=false)]
        public List<CurrenciesResponseCurrencies> Currencies { get; set; }

        /// <summary>
        /// A value being sent to the device that can be used to translate between POS application and the Device Integrator. May be used to identify the POS Cash Register associated with an Device Integrator transaction. Echoed back from Device Integrator.
        /// </summary>
        /// <value>A value being sent to the device that can be used to translate between POS application and the Device Integrator. May be used to identify the POS Cash Register associated with an Device Integrator transaction. Echoed back from Device Integrator.</value>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        /// <summary>
        /// This value indicates the last contract version that is available from the specific DeviceIntegrator.
        /// </summary>
        /// <value>This value indicates the last contract version that is available from the specific DeviceIntegrator.</value>
        [DataMember(Name="LastContractVersionAvailable", EmitDefaultValue=false)]
        public string LastContractVersionAvailable { get; set; }

        /// <summary>
        /// This value indicates the actual contract version that is currently being used by the specific DeviceIntegrator.
        /// </summary>
        /// <value>This value indicates the actual contract version that is currently being used by the specific DeviceIntegrator.</value>
        [DataMember(Name="ContractVersion", EmitDefaultValue=false)]
        public string ContractVersion { get; set; }

        /// <summary>
        /// Format: (MaxResults=\&quot;{0-N}\&quot;,FilterCardType=\&quot;{0-9}+\&quot;,FilterCardName=\&quot;{0-9}+\&quot;,DialogMsg=\&quot;Plain text\&quot;,ControlFlags={0-17})Future: Define return type for a on-screen dialog style interface.
        /// </summary>
        /// <value>Format: (MaxResults=\&quot;{0-N}\&quot;,FilterCardType=\&quot;{0-9}+\&quot;,FilterCardName=\&quot;{0-9}+\&quot;,DialogMsg=\&quot;Plain text\&quot;,ControlFlags={0-17})Future: Define return type for a on-screen dialog style interface.</value>
        [DataMember(Name="ResponseActions", EmitDefaultValue=false)]
        public string ResponseActions { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CurrenciesResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
            // Appending the list writes the list's own ToString result, not the individual
            // currencies. Use ToJson to see the elements.
            sb.Append("  Currencies: ").Append(Currencies).Append("\n");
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
            // Serialization follows the DataMember names. TransactionResponseType is written as
            // the string "Currencies", and null members are omitted.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns any other type into null, which the typed overload treats as not
            // equal.
            return this.Equals(input as CurrenciesResponse);
        }

        /// <summary>
        /// Returns true if CurrenciesResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of CurrenciesResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CurrenciesResponse input)
        {
            // A null argument returns false before any field is read.
            if (input == null)
                return false;

            // Scalar and string fields match when both sides are null or when Equals agrees.
            // Strings compare ordinally and case-sensitively. Nullable ints compare by value, so a
            // null Session only equals another null Session.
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
                    this.Currencies == input.Currencies ||
                    this.Currencies != null &&
                    input.Currencies != null &&
                    this.Currencies.SequenceEqual(input.Currencies)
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
            // Unchecked lets the hash wrap on overflow when thirteen fields are folded in, instead
            // of throwing under checked arithmetic.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null field adds one step of hash*59 +
                // fieldHash, in declaration order. With only ResultCode = 0 set, the result is
                // 41*59 + 0 = 2419.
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
                // This uses the hashes of the list's elements, in order.
                if (this.Currencies != null)
                    foreach (var currency in this.Currencies)
                        hashCode = hashCode * 59 + (currency != null ? currency.GetHashCode() : 0);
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
                // Bounds are inclusive. ResultMessage is accepted for lengths 1 through 100; 100
                // passes and 101 fails.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only an empty string fails here. Null skips both length checks for
                // ResultMessage.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                // DeviceType is accepted for lengths 1 through 40.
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
                // DeviceIntegratorVersion is accepted for lengths 5 through 8. A four-character
                // value fails the minimum check below.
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
                // WorkstationInfo is accepted for lengths 1 through 100.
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
                // Comparing a null int? yields false, so an unset Session passes both range
                // checks. A set value must lie within 1 through 65535.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // Zero and negative values fail here. Zero is kept for unsolicited messages, so it
                // is rejected for this payload.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // LastUpdateDateTime (string) maxLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19)
            {
                // Together with the minimum check below, the only accepted length is exactly 19,
                // the same rule as in the request.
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
                // TerminalIdentification is accepted for lengths 1 through 8.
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
                // LastContractVersionAvailable is accepted for lengths 5 through 11.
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
                // ContractVersion uses the same 5 through 11 length range as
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
                // ResponseActions is accepted for lengths 5 through 50.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Each failed check adds its own result, so several fields can be reported together.
            // No single field can fail both its minimum and its maximum. The elements of
            // Currencies are not validated here.
            yield break;
        }
    }

}
