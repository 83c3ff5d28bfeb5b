/*
 * Contracts of the settlements endpoint's answer: its data carries the batch close id, its state
 * and an error code.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torterel.TorterelSettlementsAPI.Model
{
    /// <summary>
    /// State of a batch close on the terminal.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SettlementStatus
    {
        /// <summary>
        /// StringEnumConverter reads and writes these members by name, for example "CONFIRMED", so
        /// the names must match the service's text exactly.
        /// </summary>
        PROCESSING,
        CONFIRMED,
        DECLINED,
        ERROR
    }

    [DataContract]
    public class SettlementsResponse
    {
        [DataMember(Name="settlementsData", EmitDefaultValue=false)]
        public SettlementsData SettlementsData { get; set; }
    }

    [DataContract]
    public class SettlementsData
    {
        [DataMember(Name="settlementId", EmitDefaultValue=false)]
        public string SettlementId { get; set; }

        /// <summary>
        /// If a response has no settlementStatus, this property keeps the enum default, PROCESSING.
        /// </summary>
        [DataMember(Name="settlementStatus", EmitDefaultValue=false)]
        public SettlementStatus SettlementStatus { get; set; }

        [DataMember(Name="errors", EmitDefaultValue=false)]
        public SettlementErrorData Errors { get; set; }
    }

    [DataContract]
    public class SettlementErrorData
    {
        [DataMember(Name="code", EmitDefaultValue=false)]
        public string Code { get; set; }
    }
}
