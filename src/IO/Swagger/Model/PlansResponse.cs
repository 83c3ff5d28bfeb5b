/*
 * Models a plans response message as a mutable set of nullable fields, one of them a list of
 * PlansResponsePlans entries, which Json.NET and DataContract serializers map by their DataMember
 * names and leave out when null. The constructor only copies its optional arguments into the
 * properties and checks nothing. Value equality and hashing walk the same fields in the same
 * order, so equal instances hash alike. Field limits are checked only when a caller enumerates the
 * IValidatableObject.Validate sequence, which reports each broken rule as a separate result.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// DataContract makes membership opt-in: only members marked DataMember are serialized, under
    /// the names given there, and Json.NET honours the same attributes. A new property also has to
    /// be added by hand to ToString, Equals, GetHashCode and, if it has limits, Validate.
    /// </summary>
    [DataContract]
    public class PlansResponse : IEquatable<PlansResponse>, IValidatableObject
    {
        /// <summary>
        /// Defines TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum Plans for "Plans"
            /// </summary>
            [EnumMember(Value = "Plans")]
            Plans = 1            
        }        
        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlansResponse" /> class.
        /// </summary>
        /// <param name="resultCode">ResultCode.</param>
        /// <param name="resultMessage">ResultMessage.</param>
        /// <param name="deviceType">DeviceType.</param>
        /// <param name="deviceIntegratorVersion">DeviceIntegratorVersion.</param>
        /// <param name="workstationInfo">WorkstationInfo.</param>
        /// <param name="transactionResponseType">TransactionResponseType.</param>
        /// <param name="session">Session.</param>
        /// <param name="lastUpdateDateTime">LastUpdateDateTime.</param>
        /// <param name="plans">Plans.</param>
        /// <param name="terminalIdentification">TerminalIdentification.</param>
        /// <param name="lastContractVersionAvailable">LastContractVersionAvailable.</param>
        /// <param name="contractVersion">ContractVersion.</param>
        /// <param name="responseActions">ResponseActions.</param>
        public PlansResponse(int? resultCode = null, string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, string lastUpdateDateTime = null, List<PlansResponsePlans> plans = null, string terminalIdentification = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null)
        {
            // Every parameter defaults to null, so new PlansResponse() gives an instance whose
            // fields are all null. Such an instance serializes to an empty JSON object and passes
            // Validate with no results.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            // The enum's only member is Plans (1), which StringEnumConverter writes to JSON as the
            // string "Plans" through its EnumMember value.
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.LastUpdateDateTime = lastUpdateDateTime;
            // The list is stored by reference, not copied, so later changes the caller makes to it
            // show up in this instance, in its JSON and in its hash code.
            this.Plans = plans;
            this.TerminalIdentification = terminalIdentification;
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;

        }

        
        /// <summary>
        /// Gets or Sets ResultCode
        /// </summary>
        [DataMember(Name="ResultCode", EmitDefaultValue=false)]
        public int? ResultCode { get; set; }

        
        /// <summary>
        /// Gets or Sets ResultMessage
        /// </summary>
        [DataMember(Name="ResultMessage", EmitDefaultValue=false)]
        public string ResultMessage { get; set; }

        
        /// <summary>
        /// Gets or Sets DeviceType
        /// </summary>
        [DataMember(Name="DeviceType", EmitDefaultValue=false)]
        public string DeviceType { get; set; }

        
        /// <summary>
        /// Gets or Sets DeviceIntegratorVersion
        /// </summary>
        [DataMember(Name="DeviceIntegratorVersion", EmitDefaultValue=false)]
        public string DeviceIntegratorVersion { get; set; }

        
        /// <summary>
        /// Gets or Sets WorkstationInfo
        /// </summary>
        [DataMember(Name="WorkstationInfo", EmitDefaultValue=false)]
        public string WorkstationInfo { get; set; }

        
        /// <summary>
        /// Gets or Sets Session
        /// </summary>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }

        
        /// <summary>
        /// Gets or Sets LastUpdateDateTime
        /// </summary>
        [DataMember(Name="LastUpdateDateTime", EmitDefaultValue=false)]
        public string LastUpdateDateTime { get; set; }

        
        /// <summary>
        /// Gets or Sets Plans
        /// </summary>
        [DataMember(Name="Plans", EmitDefaultValue=false)]
        public List<PlansResponsePlans> Plans { get; set; }

        
        /// <summary>
        /// Gets or Sets TerminalIdentification
        /// </summary>
        [DataMember(Name="TerminalIdentification", EmitDefaultValue=false)]
        public string TerminalIdentification { get; set; }

        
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
            // Builds a multi-line, human-readable dump rather than JSON. A null field is appended
            // as nothing, so it shows as its label followed by an empty value.
            StringBuilder sb = new StringBuilder();
            sb.Append("class PlansResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            // A set enum prints its member name, e.g. Plans, and a null one prints nothing.
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
            // Appending a list uses List<T>.ToString, which gives its type name, so the individual
            // plans and their count do not appear here; ToJson shows them.
            sb.Append("  Plans: ").Append(Plans).Append("\n");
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
            // Serializes through Json.NET with indentation. Because of DataContract and
            // EmitDefaultValue=false, null properties are left out rather than written as null,
            // and the enum is written as its string value. Being virtual, the output can be
            // replaced in a subclass.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for null or for any object that is not a PlansResponse, and
            // the typed overload returns false for null, so comparing with another type never
            // throws.
            return this.Equals(input as PlansResponse);
        }

        /// <summary>
        /// Returns true if PlansResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of PlansResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PlansResponse input)
        {
            // A null argument is never equal. There is no same-reference shortcut, so comparing an
            // instance with itself still walks every field.
            if (input == null)
                return false;

            // Each clause accepts either both sides null or equal values: string == compares
            // contents ordinally, and int? or enum? == is true when both are null or both hold the
            // same value. The clauses are joined with &&, so the first differing field ends the
            // comparison. Plans works differently: both lists must be non-null, and SequenceEqual
            // compares them element by element in order with PlansResponsePlans.Equals. So [A, B]
            // and [B, A] are unequal, and a null list never equals an empty one.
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
                    this.Plans == input.Plans ||
                    this.Plans != null &&
                    input.Plans != null &&
                    this.Plans.SequenceEqual(input.Plans)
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
            unchecked // Overflow is fine, just wrap
            {
                // Starts from 41 and, for each non-null field in declaration order, multiplies by
                // 59 and adds that field's hash. Example: with only ResultCode = 5 set, the result
                // is 41 * 59 + 5 = 2424, since an int's hash is its value. Null fields add
                // nothing, so an instance with every field null hashes to 41.
                int hashCode = 41;
                // Skipping nulls keeps the hash consistent with Equals, which treats two nulls as
                // equal.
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
                // A set nullable enum hashes by its underlying value.
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                if (this.LastUpdateDateTime != null)
                    hashCode = hashCode * 59 + this.LastUpdateDateTime.GetHashCode();
                // This mixes in each element's hash code in order, matching the SequenceEqual test.
                if (this.Plans != null)
                    foreach (var plan in this.Plans)
                        hashCode = hashCode * 59 + (plan != null ? plan.GetHashCode() : 0);
                // The Plans loop above adds nothing for either a null or an empty list, so those
                // two hash alike even though Equals tells them apart, which hashing permits.
                if (this.TerminalIdentification != null)
                    hashCode = hashCode * 59 + this.TerminalIdentification.GetHashCode();
                if (this.LastContractVersionAvailable != null)
                    hashCode = hashCode * 59 + this.LastContractVersionAvailable.GetHashCode();
                if (this.ContractVersion != null)
                    hashCode = hashCode * 59 + this.ContractVersion.GetHashCode();
                if (this.ResponseActions != null)
                    hashCode = hashCode * 59 + this.ResponseActions.GetHashCode();
                // Because every property is settable, changing any field of an instance already
                // held in a HashSet or used as a Dictionary key changes this value, and the
                // collection will no longer find it.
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
                // Validate is an iterator, so nothing runs until the caller enumerates, and each
                // broken rule yields one ValidationResult naming the member. This length test lets
                // 1 through 100 characters pass, and 101 yields this result. A null ResultMessage
                // skips both of its checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Only an empty string, of length 0, reaches this. Because the two tests point in
                // opposite directions, one value can break at most one of them.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40)
            {
                // DeviceType passes with 1 to 40 characters, and a 41-character value yields this
                // result.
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
                // DeviceIntegratorVersion passes with 5 to 8 characters, so a 9-character value
                // lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be less than 8.", new [] { "DeviceIntegratorVersion" });
            }

            // DeviceIntegratorVersion (string) minLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length < 5)
            {
                // A 4-character value, or an empty string, lands here instead.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be greater than 5.", new [] { "DeviceIntegratorVersion" });
            }

            // WorkstationInfo (string) maxLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length > 100)
            {
                // WorkstationInfo has the same range as ResultMessage, 1 to 100 characters.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be less than 100.", new [] { "WorkstationInfo" });
            }

            // WorkstationInfo (string) minLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length < 1)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be greater than 1.", new [] { "WorkstationInfo" });
            }

            // Session (int) maximum
            if(this.Session > (int)65535)
            {
                // Session is int?, and a lifted comparison with null is false, so a null Session
                // skips both range checks. 65536 yields this result, and 65535 passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int) minimum
            if(this.Session < (int)1)
            {
                // Zero and any negative value land here, which gives an accepted range of 1 to
                // 65535.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // LastUpdateDateTime (string) maxLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19)
            {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19)
            {
                // With the maximum check above, this makes 19 the only length LastUpdateDateTime
                // can have. An 18-character value fails here, a 20-character value fails there, and
                // no single value fails both.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification passes with 1 to 8 characters. A 9-character value lands
                // here, and an empty string lands in the check below.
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
                // LastContractVersionAvailable passes with 5 to 11 characters, and a 12-character
                // value yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                // Values of 0 to 4 characters land here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                // ContractVersion has the same 5 to 11 character range as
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
                // ResponseActions passes with 5 to 50 characters, and 51 lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                // Values of 0 to 4 characters land here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Ends the sequence. When no rule fails, the caller receives an empty sequence, as an
            // all-null instance does. The entries in Plans are not visited here; each
            // PlansResponsePlans carries its own Validate.
            yield break;
        }
    }
}
