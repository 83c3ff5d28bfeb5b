/*
 * Holds one reply to a GetCard request as a mutable data-contract model: result code and message,
 * session, card number, issuer, merchant payment method, terminal, contract versions, response
 * actions, card type and input mode with their descriptions, and host details. Each of the six
 * nested enums carries a StringEnumConverter and EnumMember values, so JSON holds text such as
 * "Tax Free" or "EMV CHIP" rather than numbers. Every property sets EmitDefaultValue=false. The
 * constructor only stores arguments; Validate checks length and range rules separately, while
 * ToString, ToJson, Equals and GetHashCode each walk the same twenty properties.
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

namespace IO.Swagger.Model {
    /// <summary>
    /// GetCardResponse
    /// </summary>
    [DataContract]
    public class GetCardResponse : IEquatable<GetCardResponse>, IValidatableObject
    {
        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResponseTypeEnum
        {
            
            /// <summary>
            /// Enum GetCard for value: GetCard
            /// </summary>
            [EnumMember(Value = "GetCard")]
            GetCard = 1
            
        }
        /// <summary>
        /// Gets or Sets TransactionResponseType
        /// </summary>
        [DataMember(Name="TransactionResponseType", EmitDefaultValue=false)]
        public TransactionResponseTypeEnum? TransactionResponseType { get; set; }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum MerchantPaymentMethodSupportsCashbackEnum
        {
            
            /// <summary>
            /// Enum _0 for value: 0
            /// </summary>
            [EnumMember(Value = "0")]
            _0 = 1,
            
            /// <summary>
            /// Enum _1 for value: 1
            /// </summary>
            [EnumMember(Value = "1")]
            _1 = 2
            
        }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodSupportsCashback
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodSupportsCashback", EmitDefaultValue=false)]
        public MerchantPaymentMethodSupportsCashbackEnum? MerchantPaymentMethodSupportsCashback { get; set; }
        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeEnum
        {
            
            /// <summary>
            /// Enum C for value: C
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,
            
            /// <summary>
            /// Enum D for value: D
            /// </summary>
            [EnumMember(Value = "D")]
            D = 2,
            
            /// <summary>
            /// Enum P for value: P
            /// </summary>
            [EnumMember(Value = "P")]
            P = 3,
            
            /// <summary>
            /// Enum T for value: T
            /// </summary>
            [EnumMember(Value = "T")]
            T = 4,
            
            /// <summary>
            /// Enum U for value: U
            /// </summary>
            [EnumMember(Value = "U")]
            U = 5
            
        }
        /// <summary>
        /// Gets or Sets CardType
        /// </summary>
        [DataMember(Name="CardType", EmitDefaultValue=false)]
        public CardTypeEnum? CardType { get; set; }
        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardTypeDescriptionEnum
        {
            
            /// <summary>
            /// Enum Credit for value: Credit
            /// </summary>
            [EnumMember(Value = "Credit")]
            Credit = 1,
            
            /// <summary>
            /// Enum Debit for value: Debit
            /// </summary>
            [EnumMember(Value = "Debit")]
            Debit = 2,
            
            /// <summary>
            /// Enum Points for value: Points
            /// </summary>
            [EnumMember(Value = "Points")]
            Points = 3,
            
            /// <summary>
            /// Enum TaxFree for value: Tax Free
            /// </summary>
            [EnumMember(Value = "Tax Free")]
            TaxFree = 4,
            
            /// <summary>
            /// Enum Unknown for value: Unknown
            /// </summary>
            [EnumMember(Value = "Unknown")]
            Unknown = 5
            
        }
        /// <summary>
        /// Gets or Sets CardTypeDescription
        /// </summary>
        [DataMember(Name="CardTypeDescription", EmitDefaultValue=false)]
        public CardTypeDescriptionEnum? CardTypeDescription { get; set; }
        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeEnum
        {
            
            /// <summary>
            /// Enum C for value: C
            /// </summary>
            [EnumMember(Value = "C")]
            C = 1,
            
            /// <summary>
            /// Enum M for value: M
            /// </summary>
            [EnumMember(Value = "M")]
            M = 2,
            
            /// <summary>
            /// Enum B for value: B
            /// </summary>
            [EnumMember(Value = "B")]
            B = 3,
            
            /// <summary>
            /// Enum L for value: L
            /// </summary>
            [EnumMember(Value = "L")]
            L = 4,
            
            /// <summary>
            /// Enum Q for value: Q
            /// </summary>
            [EnumMember(Value = "Q")]
            Q = 5
            
        }
        /// <summary>
        /// Gets or Sets CardInputMode
        /// </summary>
        [DataMember(Name="CardInputMode", EmitDefaultValue=false)]
        public CardInputModeEnum? CardInputMode { get; set; }
        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CardInputModeDescriptionEnum
        {
            
            /// <summary>
            /// Enum EMVCHIP for value: EMV CHIP
            /// </summary>
            [EnumMember(Value = "EMV CHIP")]
            EMVCHIP = 1,
            
            /// <summary>
            /// Enum MANUAL for value: MANUAL
            /// </summary>
            [EnumMember(Value = "MANUAL")]
            MANUAL = 2,
            
            /// <summary>
            /// Enum MAGNETICSTRIP for value: MAGNETIC STRIP
            /// </summary>
            [EnumMember(Value = "MAGNETIC STRIP")]
            MAGNETICSTRIP = 3,
            
            /// <summary>
            /// Enum CONTACTLESS for value: CONTACTLESS
            /// </summary>
            [EnumMember(Value = "CONTACTLESS")]
            CONTACTLESS = 4,
            
            /// <summary>
            /// Enum QR for value: QR
            /// </summary>
            [EnumMember(Value = "QR")]
            QR = 5
            
        }
        /// <summary>
        /// Gets or Sets CardInputModeDescription
        /// </summary>
        [DataMember(Name="CardInputModeDescription", EmitDefaultValue=false)]
        public CardInputModeDescriptionEnum? CardInputModeDescription { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetCardResponse" /> class.
        /// </summary>
        /// <param name="resultCode">ResultCode.</param>
        /// <param name="resultMessage">ResultMessage.</param>
        /// <param name="transactionResponseType">TransactionResponseType.</param>
        /// <param name="session">Session.</param>
        /// <param name="cardNumber">CardNumber.</param>
        /// <param name="issuerEntity">IssuerEntity.</param>
        /// <param name="cardAbbreviation">CardAbbreviation.</param>
        /// <param name="merchantPaymentMethodID">MerchantPaymentMethodID.</param>
        /// <param name="merchantPaymentMethodType">MerchantPaymentMethodType.</param>
        /// <param name="merchantPaymentMethodSupportsCashback">MerchantPaymentMethodSupportsCashback.</param>
        /// <param name="terminalIdentification">TerminalIdentification.</param>
        /// <param name="lastContractVersionAvailable">LastContractVersionAvailable.</param>
        /// <param name="contractVersion">ContractVersion.</param>
        /// <param name="responseActions">ResponseActions.</param>
        /// <param name="cardType">CardType.</param>
        /// <param name="cardTypeDescription">CardTypeDescription.</param>
        /// <param name="cardInputMode">CardInputMode.</param>
        /// <param name="cardInputModeDescription">CardInputModeDescription.</param>
        /// <param name="hostIdentification">HostIdentification.</param>
        /// <param name="hostName">HostName.</param>
        public GetCardResponse(int? resultCode = default(int?), string resultMessage = default(string), TransactionResponseTypeEnum? transactionResponseType = default(TransactionResponseTypeEnum?), int? session = default(int?), string cardNumber = default(string), string issuerEntity = default(string), string cardAbbreviation = default(string), string merchantPaymentMethodID = default(string), string merchantPaymentMethodType = default(string), MerchantPaymentMethodSupportsCashbackEnum? merchantPaymentMethodSupportsCashback = default(MerchantPaymentMethodSupportsCashbackEnum?), string terminalIdentification = default(string), string lastContractVersionAvailable = default(string), string contractVersion = default(string), string responseActions = default(string), CardTypeEnum? cardType = default(CardTypeEnum?), CardTypeDescriptionEnum? cardTypeDescription = default(CardTypeDescriptionEnum?), CardInputModeEnum? cardInputMode = default(CardInputModeEnum?), CardInputModeDescriptionEnum? cardInputModeDescription = default(CardInputModeDescriptionEnum?), int? hostIdentification = default(int?), string hostName = default(string))
        {
            // Every parameter defaults to null, so new GetCardResponse() yields an instance whose
            // twenty properties are all null; no argument is checked here, so a value such as
            // session 0 or a 25-character card number is stored as given and is only reported when
            // Validate is enumerated.
            this.ResultCode = resultCode;
            // ResultMessage is kept exactly as passed, with no trimming; Validate later checks
            // only its length.
            this.ResultMessage = resultMessage;
            // Stays null unless the caller passes GetCard, the single member, which is numbered 1
            // so the enum's default of 0 names no member.
            this.TransactionResponseType = transactionResponseType;
            // Session is an int? stored as given; Validate later expects 1 to 65535 inclusive,
            // while null passes both of its checks.
            this.Session = session;
            // CardNumber is stored as the full string passed in; Validate accepts 13 to 20
            // characters and looks at nothing but the length.
            this.CardNumber = cardNumber;
            this.IssuerEntity = issuerEntity;
            this.CardAbbreviation = cardAbbreviation;
            this.MerchantPaymentMethodID = merchantPaymentMethodID;
            this.MerchantPaymentMethodType = merchantPaymentMethodType;
            // The cashback flag is an enum rather than a bool: member _0 is written to JSON as "0"
            // and _1 as "1".
            this.MerchantPaymentMethodSupportsCashback = merchantPaymentMethodSupportsCashback;
            this.TerminalIdentification = terminalIdentification;
            // The two contract version strings are stored separately, and nothing in this class
            // compares one with the other.
            this.LastContractVersionAvailable = lastContractVersionAvailable;
            this.ContractVersion = contractVersion;
            this.ResponseActions = responseActions;
            // CardType and CardTypeDescription are assigned independently and nothing here keeps
            // them paired, so a C code may sit beside any description or none.
            this.CardType = cardType;
            this.CardTypeDescription = cardTypeDescription;
            // Likewise CardInputMode and CardInputModeDescription are separate fields with no link
            // enforced between the letter code and its text.
            this.CardInputMode = cardInputMode;
            this.CardInputModeDescription = cardInputModeDescription;
            // HostIdentification, like ResultCode, has no rule in Validate, so any int or null is
            // accepted.
            this.HostIdentification = hostIdentification;
            // None of these assignments reads another property, so their order has no effect on
            // the result.
            this.HostName = hostName;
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
        /// Gets or Sets Session
        /// </summary>
        [DataMember(Name="Session", EmitDefaultValue=false)]
        public int? Session { get; set; }
        /// <summary>
        /// Gets or Sets CardNumber
        /// </summary>
        [DataMember(Name="CardNumber", EmitDefaultValue=false)]
        public string CardNumber { get; set; }
        /// <summary>
        /// Gets or Sets IssuerEntity
        /// </summary>
        [DataMember(Name="IssuerEntity", EmitDefaultValue=false)]
        public string IssuerEntity { get; set; }
        /// <summary>
        /// Gets or Sets CardAbbreviation
        /// </summary>
        [DataMember(Name="CardAbbreviation", EmitDefaultValue=false)]
        public string CardAbbreviation { get; set; }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodID
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodID", EmitDefaultValue=false)]
        public string MerchantPaymentMethodID { get; set; }
        /// <summary>
        /// Gets or Sets MerchantPaymentMethodType
        /// </summary>
        [DataMember(Name="MerchantPaymentMethodType", EmitDefaultValue=false)]
        public string MerchantPaymentMethodType { get; set; }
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
        /// Gets or Sets HostIdentification
        /// </summary>
        [DataMember(Name="HostIdentification", EmitDefaultValue=false)]
        public int? HostIdentification { get; set; }
        /// <summary>
        /// Gets or Sets HostName
        /// </summary>
        [DataMember(Name="HostName", EmitDefaultValue=false)]
        public string HostName { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line, human-readable dump with one "  Name: value" line per property,
            // in the same order as the constructor parameters.
            var sb = new StringBuilder();
            sb.Append("class GetCardResponse {\n");
            // StringBuilder.Append with a null value appends nothing, so an unset ResultCode
            // prints as "  ResultCode: " followed by the newline, and for string properties null
            // looks the same as an empty string.
            sb.Append("  ResultCode: ").Append(ResultCode).Append("\n");
            sb.Append("  ResultMessage: ").Append(ResultMessage).Append("\n");
            // Enum values go through ToString, which gives the member name, so this text shows
            // "TaxFree", "_0" or "EMVCHIP" where ToJson writes "Tax Free", "0" or "EMV CHIP".
            sb.Append("  TransactionResponseType: ").Append(TransactionResponseType).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            // CardNumber is appended exactly as stored.
            sb.Append("  CardNumber: ").Append(CardNumber).Append("\n");
            sb.Append("  IssuerEntity: ").Append(IssuerEntity).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  MerchantPaymentMethodID: ").Append(MerchantPaymentMethodID).Append("\n");
            sb.Append("  MerchantPaymentMethodType: ").Append(MerchantPaymentMethodType).Append("\n");
            sb.Append("  MerchantPaymentMethodSupportsCashback: ").Append(MerchantPaymentMethodSupportsCashback).Append("\n");
            sb.Append("  TerminalIdentification: ").Append(TerminalIdentification).Append("\n");
            sb.Append("  LastContractVersionAvailable: ").Append(LastContractVersionAvailable).Append("\n");
            sb.Append("  ContractVersion: ").Append(ContractVersion).Append("\n");
            sb.Append("  ResponseActions: ").Append(ResponseActions).Append("\n");
            sb.Append("  CardType: ").Append(CardType).Append("\n");
            sb.Append("  CardTypeDescription: ").Append(CardTypeDescription).Append("\n");
            sb.Append("  CardInputMode: ").Append(CardInputMode).Append("\n");
            sb.Append("  CardInputModeDescription: ").Append(CardInputModeDescription).Append("\n");
            sb.Append("  HostIdentification: ").Append(HostIdentification).Append("\n");
            sb.Append("  HostName: ").Append(HostName).Append("\n");
            // The closing line also ends with a newline, so dumps of several objects joined
            // together stay on separate lines.
            sb.Append("}\n");
            // The builder is local, so each call produces a fresh string from the current property
            // values and keeps nothing between calls.
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes through Json.NET with indentation; the StringEnumConverter on each enum
            // type writes the EnumMember text, and EmitDefaultValue=false on every DataMember
            // makes null properties be left out instead of written as null. For example, an
            // instance with only ResultCode 5 and CardType D serializes to an object with just two
            // keys, "ResultCode": 5 and "CardType": "D".
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument or an object of another type makes the as cast yield null, which the
            // typed overload turns into false; an instance of a derived type still casts and is
            // compared on these properties.
            return this.Equals(input as GetCardResponse);
        }

        /// <summary>
        /// Returns true if GetCardResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of GetCardResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetCardResponse input)
        {
            // A null input is unequal; this guard also keeps the property reads below from
            // dereferencing null.
            if (input == null)
                return false;

            // Compares all twenty properties joined with &&, stopping at the first mismatch; a
            // property matches when both sides are null or hold the same value. String comparison
            // is ordinal and case-sensitive, so ResultMessage "OK" and "ok" differ, and null and
            // "" differ as well.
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
                    this.CardNumber == input.CardNumber ||
                    (this.CardNumber != null &&
                    this.CardNumber.Equals(input.CardNumber))
                ) && 
                (
                    this.IssuerEntity == input.IssuerEntity ||
                    (this.IssuerEntity != null &&
                    this.IssuerEntity.Equals(input.IssuerEntity))
                ) && 
                (
                    this.CardAbbreviation == input.CardAbbreviation ||
                    (this.CardAbbreviation != null &&
                    this.CardAbbreviation.Equals(input.CardAbbreviation))
                ) && 
                (
                    this.MerchantPaymentMethodID == input.MerchantPaymentMethodID ||
                    (this.MerchantPaymentMethodID != null &&
                    this.MerchantPaymentMethodID.Equals(input.MerchantPaymentMethodID))
                ) && 
                (
                    this.MerchantPaymentMethodType == input.MerchantPaymentMethodType ||
                    (this.MerchantPaymentMethodType != null &&
                    this.MerchantPaymentMethodType.Equals(input.MerchantPaymentMethodType))
                ) && 
                (
                    this.MerchantPaymentMethodSupportsCashback == input.MerchantPaymentMethodSupportsCashback ||
                    (this.MerchantPaymentMethodSupportsCashback != null &&
                    this.MerchantPaymentMethodSupportsCashback.Equals(input.MerchantPaymentMethodSupportsCashback))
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
                ) && 
                (
                    this.CardType == input.CardType ||
                    (this.CardType != null &&
                    this.CardType.Equals(input.CardType))
                ) && 
                (
                    this.CardTypeDescription == input.CardTypeDescription ||
                    (this.CardTypeDescription != null &&
                    this.CardTypeDescription.Equals(input.CardTypeDescription))
                ) && 
                (
                    this.CardInputMode == input.CardInputMode ||
                    (this.CardInputMode != null &&
                    this.CardInputMode.Equals(input.CardInputMode))
                ) && 
                (
                    this.CardInputModeDescription == input.CardInputModeDescription ||
                    (this.CardInputModeDescription != null &&
                    this.CardInputModeDescription.Equals(input.CardInputModeDescription))
                ) && 
                (
                    this.HostIdentification == input.HostIdentification ||
                    (this.HostIdentification != null &&
                    this.HostIdentification.Equals(input.HostIdentification))
                ) && 
                (
                    this.HostName == input.HostName ||
                    (this.HostName != null &&
                    this.HostName.Equals(input.HostName))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Seed 41 times 59 to the fifth already exceeds int.MaxValue, so with several non-null
            // properties the running value leaves int range; the unchecked block keeps that silent
            // even when the project compiles with overflow checking on.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41 and, for each non-null property in a fixed order, multiplies by 59
                // and adds that property's hash; null properties are skipped, not mixed in as
                // zero. Example: only TransactionResponseType set to GetCard, numeric 1, gives 41
                // * 59 + 1 = 2420, and an all-null instance returns 41.
                int hashCode = 41;
                // Because nulls are skipped, an instance with only ResultCode 0 and one with only
                // Session 0 both hash to 41 * 59 + 0 = 2419; Equals still tells them apart, and
                // equal instances always agree because both methods use the same properties.
                if (this.ResultCode != null)
                    hashCode = hashCode * 59 + this.ResultCode.GetHashCode();
                if (this.ResultMessage != null)
                    hashCode = hashCode * 59 + this.ResultMessage.GetHashCode();
                if (this.TransactionResponseType != null)
                    hashCode = hashCode * 59 + this.TransactionResponseType.GetHashCode();
                if (this.Session != null)
                    hashCode = hashCode * 59 + this.Session.GetHashCode();
                // Strings contribute a hash of their content, so two distinct string objects
                // holding the same card number add the same amount, matching Equals, which
                // compares strings by value.
                if (this.CardNumber != null)
                    hashCode = hashCode * 59 + this.CardNumber.GetHashCode();
                if (this.IssuerEntity != null)
                    hashCode = hashCode * 59 + this.IssuerEntity.GetHashCode();
                if (this.CardAbbreviation != null)
                    hashCode = hashCode * 59 + this.CardAbbreviation.GetHashCode();
                if (this.MerchantPaymentMethodID != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodID.GetHashCode();
                if (this.MerchantPaymentMethodType != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodType.GetHashCode();
                // An enum property adds its numeric value, so _0 contributes 1 and _1 contributes
                // 2 to the running hash.
                if (this.MerchantPaymentMethodSupportsCashback != null)
                    hashCode = hashCode * 59 + this.MerchantPaymentMethodSupportsCashback.GetHashCode();
                if (this.TerminalIdentification != null)
                    hashCode = hashCode * 59 + this.TerminalIdentification.GetHashCode();
                if (this.LastContractVersionAvailable != null)
                    hashCode = hashCode * 59 + this.LastContractVersionAvailable.GetHashCode();
                if (this.ContractVersion != null)
                    hashCode = hashCode * 59 + this.ContractVersion.GetHashCode();
                if (this.ResponseActions != null)
                    hashCode = hashCode * 59 + this.ResponseActions.GetHashCode();
                if (this.CardType != null)
                    hashCode = hashCode * 59 + this.CardType.GetHashCode();
                if (this.CardTypeDescription != null)
                    hashCode = hashCode * 59 + this.CardTypeDescription.GetHashCode();
                if (this.CardInputMode != null)
                    hashCode = hashCode * 59 + this.CardInputMode.GetHashCode();
                if (this.CardInputModeDescription != null)
                    hashCode = hashCode * 59 + this.CardInputModeDescription.GetHashCode();
                if (this.HostIdentification != null)
                    hashCode = hashCode * 59 + this.HostIdentification.GetHashCode();
                if (this.HostName != null)
                    hashCode = hashCode * 59 + this.HostName.GetHashCode();
                // The result depends on current property values, all of which have public setters;
                // changing one after the instance is placed in a HashSet or used as a dictionary
                // key leaves it filed under the old hash.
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
                // Validate is an explicit IValidatableObject implementation, reached only through
                // that interface, for example by Validator.TryValidateObject. It is an iterator,
                // so each rule runs only as the caller enumerates, and one result is yielded per
                // broken rule, in this fixed order, naming just the property concerned. Here a
                // ResultMessage of 101 or more characters fails, 1 to 100 passes, and null skips
                // both ResultMessage rules.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be less than 100.", new [] { "ResultMessage" });
            }

            // ResultMessage (string) minLength
            if(this.ResultMessage != null && this.ResultMessage.Length < 1)
            {
                // Length < 1 means length 0, so only the empty string reaches this branch; a
                // single character passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResultMessage, length must be greater than 1.", new [] { "ResultMessage" });
            }

            // Session (int?) maximum
            if(this.Session > (int?)65535)
            {
                // A lifted comparison with null is false, so a null Session fails neither rule;
                // 65536 or above yields this result and 65535 passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value less than or equal to 65535.", new [] { "Session" });
            }

            // Session (int?) minimum
            if(this.Session < (int?)1)
            {
                // Session 0 or any negative value yields this result; together the two rules
                // accept 1 through 65535 inclusive, and one Session value can break at most one of
                // them.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for Session, must be a value greater than or equal to 1.", new [] { "Session" });
            }

            // CardNumber (string) maxLength
            if(this.CardNumber != null && this.CardNumber.Length > 20)
            {
                // A CardNumber of 21 or more characters yields this result; only the length is
                // checked, not which characters it holds.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be less than 20.", new [] { "CardNumber" });
            }

            // CardNumber (string) minLength
            if(this.CardNumber != null && this.CardNumber.Length < 13)
            {
                // Fewer than 13 characters fails, so with the rule above the accepted length is 13
                // to 20 inclusive; a 12-character string gets this result, a 13-character one gets
                // none.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardNumber, length must be greater than 13.", new [] { "CardNumber" });
            }

            // IssuerEntity (string) maxLength
            if(this.IssuerEntity != null && this.IssuerEntity.Length > 12)
            {
                // IssuerEntity accepts 1 to 12 characters; 13 or more lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for IssuerEntity, length must be less than 12.", new [] { "IssuerEntity" });
            }

            // IssuerEntity (string) minLength
            if(this.IssuerEntity != null && this.IssuerEntity.Length < 1)
            {
                // Only an empty IssuerEntity reaches this branch; null yields nothing.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for IssuerEntity, length must be greater than 1.", new [] { "IssuerEntity" });
            }

            // CardAbbreviation (string) maxLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // CardAbbreviation is limited to 1 or 2 characters; a value such as "ABC" yields
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
            }

            // CardAbbreviation (string) minLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
            {
                // An empty CardAbbreviation yields this result, while null yields none.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
            }

            // MerchantPaymentMethodID (string) maxLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length > 4)
            {
                // MerchantPaymentMethodID accepts 1 to 4 characters, checked by length alone even
                // though it is a free string.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be less than 4.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodID (string) minLength
            if(this.MerchantPaymentMethodID != null && this.MerchantPaymentMethodID.Length < 1)
            {
                // An empty MerchantPaymentMethodID fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodID, length must be greater than 1.", new [] { "MerchantPaymentMethodID" });
            }

            // MerchantPaymentMethodType (string) maxLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length > 4)
            {
                // MerchantPaymentMethodType has the same 1 to 4 character bounds; a 5-character
                // value fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be less than 4.", new [] { "MerchantPaymentMethodType" });
            }

            // MerchantPaymentMethodType (string) minLength
            if(this.MerchantPaymentMethodType != null && this.MerchantPaymentMethodType.Length < 1)
            {
                // An empty MerchantPaymentMethodType fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantPaymentMethodType, length must be greater than 1.", new [] { "MerchantPaymentMethodType" });
            }

            // TerminalIdentification (string) maxLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length > 8)
            {
                // TerminalIdentification accepts 1 to 8 characters; a 9-character value yields
                // this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be less than 8.", new [] { "TerminalIdentification" });
            }

            // TerminalIdentification (string) minLength
            if(this.TerminalIdentification != null && this.TerminalIdentification.Length < 1)
            {
                // An empty TerminalIdentification fails here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TerminalIdentification, length must be greater than 1.", new [] { "TerminalIdentification" });
            }

            // LastContractVersionAvailable (string) maxLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length > 11)
            {
                // LastContractVersionAvailable accepts 5 to 11 characters; a 12-character value
                // lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be less than 11.", new [] { "LastContractVersionAvailable" });
            }

            // LastContractVersionAvailable (string) minLength
            if(this.LastContractVersionAvailable != null && this.LastContractVersionAvailable.Length < 5)
            {
                // The lower bound here is 5, not 1, so a 4-character value fails and an empty
                // string fails this same rule rather than a separate one.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for LastContractVersionAvailable, length must be greater than 5.", new [] { "LastContractVersionAvailable" });
            }

            // ContractVersion (string) maxLength
            if(this.ContractVersion != null && this.ContractVersion.Length > 11)
            {
                // ContractVersion has the same 5 to 11 character bounds as
                // LastContractVersionAvailable; 12 characters lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be less than 11.", new [] { "ContractVersion" });
            }

            // ContractVersion (string) minLength
            if(this.ContractVersion != null && this.ContractVersion.Length < 5)
            {
                // Values shorter than 5 characters, including the empty string, yield this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ContractVersion, length must be greater than 5.", new [] { "ContractVersion" });
            }

            // ResponseActions (string) maxLength
            if(this.ResponseActions != null && this.ResponseActions.Length > 50)
            {
                // ResponseActions accepts 5 to 50 characters; 51 or more lands here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be less than 50.", new [] { "ResponseActions" });
            }

            // ResponseActions (string) minLength
            if(this.ResponseActions != null && this.ResponseActions.Length < 5)
            {
                // Fewer than 5 characters lands here; a 3-character value yields this one result,
                // a 51-character value the other, never both.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ResponseActions, length must be greater than 5.", new [] { "ResponseActions" });
            }

            // HostName (string) maxLength
            if(this.HostName != null && this.HostName.Length > 20)
            {
                // HostName accepts 1 to 20 characters; 21 or more yields this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be less than 20.", new [] { "HostName" });
            }

            // HostName (string) minLength
            if(this.HostName != null && this.HostName.Length < 1)
            {
                // An empty HostName fails here; null passes.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostName, length must be greater than 1.", new [] { "HostName" });
            }

            // Ends the sequence; when no rule is broken the enumeration is empty, which callers
            // read as valid. ResultCode, HostIdentification and the six enum properties have no
            // rule here, so they never produce a result.
            yield break;
        }
    }

}
