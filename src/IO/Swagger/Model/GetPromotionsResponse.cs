/*
 * Holds a response to a get-promotions transaction as thirteen nullable fields, one of them a list
 * of promotion entries, and gives it JSON output, value equality, a matching hash code and length
 * and range checks. The constructor only stores its arguments, and nothing is checked until
 * IValidatableObject.Validate is enumerated, so an instance can hold out-of-range values. Equals
 * and GetHashCode walk the same fields in the same order and both treat Promotions item by item,
 * so two responses with equal promotion lists in the same order compare equal and hash alike.
 * ToJson relies on the DataMember names and leaves unset fields out.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using SwaggerDateConverter = IO.Swagger.Client.SwaggerDateConverter;

namespace IO.Swagger.Model {
    /// <summary>
    /// DataContract makes Json.NET serialize only the members marked DataMember, under the names
    /// given there, so ToJson and any reader of this JSON depend on those names.
    /// </summary>
    [DataContract]
    public class GetPromotionsResponse : IEquatable<GetPromotionsResponse>, IValidatableObject {
        /// <summary>
        /// Defines TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            /// <summary>
            /// Enum GetPromotions for value: GetPromotions
            /// </summary>
            [EnumMember(Value = "GetPromotions")]
            GetPromotions = 1        }

        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }

        /// <summary>
        /// Every parameter is optional and defaults to null, so calling this with no arguments
        /// yields an instance whose fields are all null.
        /// </summary>
        public GetPromotionsResponse(int? resultCode = null, string resultMessage = null, string deviceType = null, string deviceIntegratorVersion = null, string workstationInfo = null, TransactionResponseTypeEnum? transactionResponseType = null, int? session = null, string lastUpdateDateTime = null, List<GetPromotionsResponsePromotions> promotions = null, string terminalIdentification = null, string lastContractVersionAvailable = null, string contractVersion = null, string responseActions = null)
        {
            // Arguments are stored as given with no checks, so Session = 0 or an empty
            // ResultMessage is accepted here and only reported later by Validate.
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
            this.DeviceType = deviceType;
            this.DeviceIntegratorVersion = deviceIntegratorVersion;
            this.WorkstationInfo = workstationInfo;
            // The enum's only member, GetPromotions, has the value 1 and is written in JSON as the
            // string GetPromotions through StringEnumConverter; leaving this null omits the field
            // instead.
            this.TransactionResponseType = transactionResponseType;
            this.Session = session;
            this.LastUpdateDateTime = lastUpdateDateTime;
            // The list reference itself is kept, so later changes the caller makes to that list
            // show up in this object, in its equality and in its hash code.
            this.Promotions = promotions;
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
        /// Gets or Sets Promotions
        /// </summary>
        [DataMember(Name="Promotions", EmitDefaultValue=false)]
        public List<GetPromotionsResponsePromotions> Promotions { get; set; }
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
        public override string ToString()  {
            // Builds a multi-line dump with one labelled field per line; a null field prints as an
            // empty value after its label because StringBuilder.Append writes nothing for null.
            var sb = new StringBuilder();
            sb.Append("class GetPromotionsResponse {\n");
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            sb.Append("  DeviceType: ").Append(DeviceType).Append("\n");
            sb.Append("  DeviceIntegratorVersion: ").Append(DeviceIntegratorVersion).Append("\n");
            sb.Append("  WorkstationInfo: ").Append(WorkstationInfo).Append("\n");
            // A set enum prints its member name, GetPromotions, through the enum's ToString.
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  LastUpdateDateTime: ").Append(LastUpdateDateTime).Append("\n");
            // Appending the list calls List<T>.ToString, which gives the type name rather than the
            // promotion entries; ToJson shows the entries.
            sb.Append("  Promotions: ").Append(Promotions).Append("\n");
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
        public virtual string ToJson()  {
            // Serializes with indentation using the DataMember names; null properties are skipped
            // because of EmitDefaultValue=false, and the enum goes out as its string value. It is
            // virtual, so a subclass can change the output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // The as cast turns null or an object of any other type into null, which the typed
            // Equals then rejects, so comparing with a string or with null returns false.
            return this.Equals(input as GetPromotionsResponse);
        }

        /// <summary>
        /// Returns true if GetPromotionsResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of GetPromotionsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPromotionsResponse input) {
            // A null argument is never equal, even when every field of this instance is null.
            if (input == null)
                return false;

            // Each field passes when both sides are null or both hold equal values; for the
            // nullable ints and the enum the lifted == covers both cases, and for strings ==
            // compares contents. Promotions differs: == on lists compares references, so the
            // second clause compares two distinct lists item by item in order with SequenceEqual,
            // using GetPromotionsResponsePromotions.Equals on Code and Name. A null list and an
            // empty list are not equal, and the same items in another order are not equal.
            return 
                (
                    this.ResultCode == input.ResultCode ||
                    this.ResultCode != null &&
                    this.ResultCode.Equals(input.ResultCode)
                ) && 
                (
                    this.ResultMessage == input.ResultMessage ||
                    this.ResultMessage != null &&
                    this.ResultMessage.Equals(input.ResultMessage)
                ) && 
                (
                    this.DeviceType == input.DeviceType ||
                    this.DeviceType != null &&
                    this.DeviceType.Equals(input.DeviceType)
                ) && 
                (
                    this.DeviceIntegratorVersion == input.DeviceIntegratorVersion ||
                    this.DeviceIntegratorVersion != null &&
                    this.DeviceIntegratorVersion.Equals(input.DeviceIntegratorVersion)
                ) && 
                (
                    this.WorkstationInfo == input.WorkstationInfo ||
                    this.WorkstationInfo != null &&
                    this.WorkstationInfo.Equals(input.WorkstationInfo)
                ) && 
                (
                    this.TransactionResponseType == input.TransactionResponseType ||
                    this.TransactionResponseType != null &&
                    this.TransactionResponseType.Equals(input.TransactionResponseType)
                ) && 
                (
                    this.Session == input.Session ||
                    this.Session != null &&
                    this.Session.Equals(input.Session)
                ) && 
                (
                    this.LastUpdateDateTime == input.LastUpdateDateTime ||
                    this.LastUpdateDateTime != null &&
                    this.LastUpdateDateTime.Equals(input.LastUpdateDateTime)
                ) && 
                (
                    this.Promotions == input.Promotions ||
                    this.Promotions != null &&
                    input.Promotions != null &&
                    this.Promotions.SequenceEqual(input.Promotions)
                ) && 
                (
                    this.TerminalIdentification == input.TerminalIdentification ||
                    this.TerminalIdentification != null &&
                    this.TerminalIdentification.Equals(input.TerminalIdentification)
                ) && 
                (
                    this.LastContractVersionAvailable == input.LastContractVersionAvailable ||
                    this.LastContractVersionAvailable != null &&
                    this.LastContractVersionAvailable.Equals(input.LastContractVersionAvailable)
                ) && 
                (
                    this.ContractVersion == input.ContractVersion ||
                    this.ContractVersion != null &&
                    this.ContractVersion.Equals(input.ContractVersion)
                ) && 
                (
                    this.ResponseActions == input.ResponseActions ||
                    this.ResponseActions != null &&
                    this.ResponseActions.Equals(input.ResponseActions)
                );
        }
        
        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            // unchecked lets hash * 59 wrap around on overflow instead of throwing when the build
            // enables overflow checking, which can happen once several strings or many promotions
            // are mixed in.
            unchecked {
                // Starting from 41, each non-null field folds in as hash * 59 + fieldHash; with
                // only ResultCode = 5 set the result is 41 * 59 + 5 = 2424, and with every field
                // null it stays 41.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (this.ResultCode != null)
                    hash = hash * 59 + this.ResultCode.GetHashCode();
                    // Null fields are skipped rather than mixed in as zero, which is still
                    // consistent because Equals requires the same fields to be null on both sides.
                    if (this.ResultMessage != null)
                    hash = hash * 59 + this.ResultMessage.GetHashCode();
                    if (this.DeviceType != null)
                    hash = hash * 59 + this.DeviceType.GetHashCode();
                    if (this.DeviceIntegratorVersion != null)
                    hash = hash * 59 + this.DeviceIntegratorVersion.GetHashCode();
                    if (this.WorkstationInfo != null)
                    hash = hash * 59 + this.WorkstationInfo.GetHashCode();
                    // The nullable enum hashes through its underlying int, so GetPromotions
                    // contributes 1.
                    if (this.TransactionResponseType != null)
                    hash = hash * 59 + this.TransactionResponseType.GetHashCode();
                    if (this.Session != null)
                    hash = hash * 59 + this.Session.GetHashCode();
                    // String hash codes can differ between processes on .NET Core, so this result
                    // should not be stored or sent elsewhere.
                    if (this.LastUpdateDateTime != null)
                    hash = hash * 59 + this.LastUpdateDateTime.GetHashCode();
                    // This combines the hash codes of the list's items in order.
                    if (this.Promotions != null)
                    foreach (var promotion in this.Promotions)
                    hash = hash * 59 + (promotion != null ? promotion.GetHashCode() : 0);
                    // By this point an empty Promotions list has added nothing, so it leaves the
                    // same hash as a null list; Equals still tells them apart, which is allowed
                    // since only equal objects need equal hashes.
                    if (this.TerminalIdentification != null)
                    hash = hash * 59 + this.TerminalIdentification.GetHashCode();
                    if (this.LastContractVersionAvailable != null)
                    hash = hash * 59 + this.LastContractVersionAvailable.GetHashCode();
                    if (this.ContractVersion != null)
                    hash = hash * 59 + this.ContractVersion.GetHashCode();
                    if (this.ResponseActions != null)
                    hash = hash * 59 + this.ResponseActions.GetHashCode();
                // The result matches Equals only while no field or list item changes, so an
                // instance used as a dictionary key or set member should not be modified
                // afterwards.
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
            if(this.ResultMessage != null && this.ResultMessage.Length > 100) {
                // Lengths 1 to 100 inclusive pass; a longer value yields an error naming
                // ResultMessage, and a null message skips both checks.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1) {
                // With a minimum of 1, only the empty string can fail this check.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // DeviceType (string) maxLength
            if(this.DeviceType != null && this.DeviceType.Length > 40) {
                // DeviceType passes at 1 to 40 characters; a 41-character value reports here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be less than 40.", new [] { "DeviceType" });
            }

            // DeviceType (string) minLength
            if(this.DeviceType != null && this.DeviceType.Length < 1) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceType, length must be greater than 1.", new [] { "DeviceType" });
            }

            // DeviceIntegratorVersion (string) maxLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length > 8) {
                // DeviceIntegratorVersion must be 5 to 8 characters: a 5-character value passes, a
                // 3-character one fails the minimum below and a 9-character one fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be less than 8.", new [] { "DeviceIntegratorVersion" });
            }

            // DeviceIntegratorVersion (string) minLength
            if(this.DeviceIntegratorVersion != null && this.DeviceIntegratorVersion.Length < 5) {
                // Because this minimum is 5 rather than 1, short non-empty values fail too, not
                // only the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for DeviceIntegratorVersion, length must be greater than 5.", new [] { "DeviceIntegratorVersion" });
            }

            // WorkstationInfo (string) maxLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length > 100) {
                // WorkstationInfo shares ResultMessage's 1 to 100 range; since a length cannot
                // break both bounds at once, each field contributes at most one error.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be less than 100.", new [] { "WorkstationInfo" });
            }

            // WorkstationInfo (string) minLength
            if(this.WorkstationInfo != null && this.WorkstationInfo.Length < 1) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for WorkstationInfo, length must be greater than 1.", new [] { "WorkstationInfo" });
            }

            // Session (int?) Maximum
            if(this.Session > (int?)65535) {
                // The comparison is lifted over int?, so a null Session compares as false in both
                // checks and produces no error; 65536 fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) Minimum
            if(this.Session < (int?)1) {
                // Session values 1 through 65535 pass; 0 or any negative number fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // LastUpdateDateTime (string) maxLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length > 19) {
                // A non-null LastUpdateDateTime must be exactly 19 characters long, as in
                // "yyyy-MM-dd HH:mm:ss".
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be less than 19.", new [] { "LastUpdateDateTime" });
            }

            // LastUpdateDateTime (string) minLength
            if(this.LastUpdateDateTime != null && this.LastUpdateDateTime.Length < 19) {
                // A 10-character value fails here and a 20-character one fails the check above;
                // only exactly 19 passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastUpdateDateTime, length must be greater than 19.", new [] { "LastUpdateDateTime" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8) {
                // TerminalIdentification passes at 1 to 8 characters; a 9-character value reports
                // here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11) {
                // LastContractVersionAvailable must be 5 to 11 characters; a 12-character value
                // reports here and a 4-character one below.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11) {
                // ContractVersion uses the same 5 to 11 range as LastContractVersionAvailable, but
                // each is checked on its own; nothing here compares their values.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5) {
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50) {
                // ResponseActions passes at 5 to 50 characters; a 51-character value reports here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5) {
                // A 4-character ResponseActions fails here, as does the empty string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // Errors are produced lazily, in field order, as the caller enumerates; ResultCode,
            // TransactionResponseType and the Promotions list with its items are not checked here,
            // so a promotion with a bad Code or Name passes unless the items are validated
            // separately.
            yield break;
        }
    }

}
