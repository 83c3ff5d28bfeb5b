using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torterel.TorterelReversalsAPI.Model
{ 
    /// <summary>
    /// Cancellation record returned by the gateway for one payment. The constructor enforces the
    /// required fields, but every property has a public setter, so those rules hold only at
    /// construction. There is exactly one public constructor, with parameters and no parameterless
    /// overload. Newtonsoft.Json therefore builds instances through it when deserializing, and a
    /// JSON body that lacks payment_id, payment_request, payment_data, reversal_request_date or
    /// reversal_status_date throws InvalidDataException instead of producing a partial object. Both
    /// nested enums start at 1, so the value 0 is never a named member. Names on the wire come from
    /// the DataMember attributes, not from the property names.
    /// </summary>
    [DataContract]
        public class ReversalData :  IEquatable<ReversalData>, IValidatableObject
    {
        /// <summary>
        /// Defines ReversalStatus
        /// </summary>
        /// <value>Defines ReversalStatus</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ReversalStatusEnum
        {
            /// <summary>
            /// Enum REVERSAL_REQUEST for value: REVERSAL_REQUEST
            /// </summary>
            [EnumMember(Value = "REVERSAL_REQUEST")]
            REVERSALREQUEST = 1,
            
            /// <summary>
            /// Enum PROCESSING_REVERSAL for value: PROCESSING_REVERSAL
            /// </summary>
            [EnumMember(Value = "PROCESSING_REVERSAL")]
            PROCESSINGREVERSAL = 2,
            
            /// <summary>
            /// Enum REVERSED for value: REVERSED
            /// </summary>
            [EnumMember(Value = "REVERSED")]
            REVERSED = 3,
            
            /// <summary>
            /// Enum REVERSAL_ERROR for value: REVERSAL_ERROR
            /// </summary>
            [EnumMember(Value = "REVERSAL_ERROR")]
            REVERSALERROR = 4,
            
            /// <summary>
            /// Enum REVERSAL_DECLINED for value: REVERSAL_DECLINED
            /// </summary>
            [EnumMember(Value = "REVERSAL_DECLINED")]
            REVERSALDECLINED = 5,
            
            /// <summary>
            /// Enum UNDO_REVERSAL_REQUEST for value: UNDO_REVERSAL_REQUEST
            /// </summary>
            [EnumMember(Value = "UNDO_REVERSAL_REQUEST")]
            UNDOREVERSALREQUEST = 6,
            
            /// <summary>
            /// Enum PROCESSING_UNDO_REVERSAL for value: PROCESSING_UNDO_REVERSAL
            /// </summary>
            [EnumMember(Value = "PROCESSING_UNDO_REVERSAL")]
            PROCESSINGUNDOREVERSAL = 7,
            
            /// <summary>
            /// Enum REVERSAL_UNDONE for value: REVERSAL_UNDONE
            /// </summary>
            [EnumMember(Value = "REVERSAL_UNDONE")]
            REVERSALUNDONE = 8,
            
            /// <summary>
            /// Enum UNDO_REVERSAL_DECLINED for value: UNDO_REVERSAL_DECLINED
            /// </summary>
            [EnumMember(Value = "UNDO_REVERSAL_DECLINED")]
            UNDOREVERSALDECLINED = 9            
        }

        /// <summary>
        /// Gets or Sets ReversalStatus
        /// </summary>
        [DataMember(Name="reversal_status", EmitDefaultValue=false)]
        public ReversalStatusEnum ReversalStatus { get; set; }
        /// <summary>
        /// Defines ReversalType
        /// </summary>
        /// <value>Defines ReversalType</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ReversalTypeEnum
        {
            /// <summary>
            /// Enum VOID for value: VOID
            /// </summary>
            [EnumMember(Value = "VOID")]
            VOID = 1,
            
            /// <summary>
            /// Enum Devuelveinformacinsobreunconjuntodesolicitudesdeanulacindelosfiltrosingresados for value: Devuelve información sobre un conjunto de solicitudes de anulación de los filtros ingresados.
            /// </summary>
            [EnumMember(Value = "Devuelve información sobre un conjunto de solicitudes de anulación de los filtros ingresados.")]
            Devuelveinformacinsobreunconjuntodesolicitudesdeanulacindelosfiltrosingresados = 2            
        }

        /// <summary>
        /// Gets or Sets ReversalType
        /// </summary>
        [DataMember(Name="reversal_type", EmitDefaultValue=false)]
        public ReversalTypeEnum? ReversalType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReversalData" /> class.
        /// </summary>
        /// <param name="paymentId">Identificador del pago a anular. (required).</param>
        /// <param name="paymentRequest">paymentRequest (required).</param>
        /// <param name="paymentData">paymentData (required).</param>
        /// <param name="reversalRequestDate">Fecha y Hora en que se genera la solicitud de anulación de la transacción. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ ) (required).</param>
        /// <param name="reversalStatus">Estado actual de la solicitud de anulación de la transacción (required).</param>
        /// <param name="reversalType">reversalType.</param>
        /// <param name="reversalStatusDate">Fecha y Hora en que se actualizo el estado de la anulación. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ ) (required).</param>
        /// <param name="merchantId">Id del merchant que se asignó en le alta en el gateway..</param>
        /// <param name="merchantName">Nombre del comercio asignado en le alta en el gateway..</param>
        /// <param name="cuitCuil">Cuit o Cuil del comercio.</param>
        /// <param name="terminalId">Id del terminal que se asignó en el alta en el gateway..</param>
        /// <param name="terminalSerial">Número de serie del terminal.</param>
        /// <param name="terminalModel">Marca y modelo del terminal.</param>
        /// <param name="obderixAppVers">Versión del APP Obderix.</param>
        /// <param name="clientReversalId">Identificador de la anulación generado por el cliente..</param>
        /// <param name="serverReversalId">Identificador de la anulación generado en el Gateway Obderix..</param>
        /// <param name="reversalTransactionReceipt">Recibo de la operación de anulación generado por el terminal.</param>
        /// <param name="batchNumber">Número de lote del terminal al que pertenece la operación de anulación. El formato en este caso es exadecimal para ser compatible con redes que tienen ese formato de lote y se deberá enviar solo el nro de lote cuando se accede desde su origen..</param>
        /// <param name="reversalUndoEnabled">Indica si la anulación es reversible (true) o no lo es (false) para que el comercio pueda o no cancelar una anulación..</param>
        /// <param name="acquirerResponseCode">Código de la respuesta del adquirente para esta operación.</param>
        /// <param name="acquirerResponseMessage">Descripción de la respuesta del adquirente para esta operación..</param>
        /// <param name="acquirerAdditionalMessage">Información que viene desde la red, en caso de poseer.</param>
        /// <param name="acquirerResponseDate">Fecha de cuando llega la respuesta del adquirente en formato ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ ) .</param>
        /// <param name="authorizationCode">Código de autorización de la anulación en le mandante de la trx original..</param>
        /// <param name="clientReceiptDetail">Detalle en crudo del comprobante para el cliente..</param>
        /// <param name="merchantReceiptDetail">Detalle en crudo del comprobante para el Comercio (Solo si le terminal lo posee).</param>
        /// <param name="reversalAuthNsu">NSU que devuelve el adquirente de la anulación / reversa.</param>
        /// <param name="errors">errors.</param>
        public ReversalData(string paymentId = default(string), PaymentRequestData paymentRequest = default(PaymentRequestData), PaymentData paymentData = default(PaymentData), DateTime? reversalRequestDate = default(DateTime?), ReversalStatusEnum reversalStatus = default(ReversalStatusEnum), ReversalTypeEnum? reversalType = default(ReversalTypeEnum?), DateTime? reversalStatusDate = default(DateTime?), string merchantId = default(string), string merchantName = default(string), string cuitCuil = default(string), string terminalId = default(string), string terminalSerial = default(string), string terminalModel = default(string), string obderixAppVers = default(string), int? clientReversalId = default(int?), int? serverReversalId = default(int?), string reversalTransactionReceipt = default(string), string batchNumber = default(string), bool? reversalUndoEnabled = default(bool?), string acquirerResponseCode = default(string), string acquirerResponseMessage = default(string), string acquirerAdditionalMessage = default(string), DateTime? acquirerResponseDate = default(DateTime?), string authorizationCode = default(string), string clientReceiptDetail = default(string), string merchantReceiptDetail = default(string), int? reversalAuthNsu = default(int?), ErrorData errors = default(ErrorData))
        {
            // to ensure "paymentId" is required (not null)
            if (paymentId == null)
            {
                // Checks run in parameter order and stop at the first null, so the exception names
                // only the first missing field. Because the object is never returned, nothing is
                // left half-built for callers to see.
                throw new InvalidDataException("paymentId is a required property for ReversalData and cannot be null");
            }
            else
            {
                // An empty string passes this check. Only null is rejected, here and for the other
                // required strings.
                this.PaymentId = paymentId;
            }
            // to ensure "paymentRequest" is required (not null)
            if (paymentRequest == null)
            {
                throw new InvalidDataException("paymentRequest is a required property for ReversalData and cannot be null");
            }
            else
            {
                // The nested object is stored by reference. Later changes to it through another
                // reference show up in this record and in its Equals and GetHashCode results.
                this.PaymentRequest = paymentRequest;
            }
            // to ensure "paymentData" is required (not null)
            if (paymentData == null)
            {
                throw new InvalidDataException("paymentData is a required property for ReversalData and cannot be null");
            }
            else
            {
                this.PaymentData = paymentData;
            }
            // to ensure "reversalRequestDate" is required (not null)
            if (reversalRequestDate == null)
            {
                // Required in the constructor even though the property type is nullable. The
                // property stays nullable only so the setter and the serializer can represent an
                // absent value.
                throw new InvalidDataException("reversalRequestDate is a required property for ReversalData and cannot be null");
            }
            else
            {
                this.ReversalRequestDate = reversalRequestDate;
            }
            // No null check is possible because the enum is not nullable. If the caller passes
            // nothing, the value is 0, which is not one of the defined statuses. With
            // EmitDefaultValue=false, a status of 0 is then left out of the JSON output entirely.
            this.ReversalStatus = reversalStatus;
            // to ensure "reversalStatusDate" is required (not null)
            if (reversalStatusDate == null)
            {
                throw new InvalidDataException("reversalStatusDate is a required property for ReversalData and cannot be null");
            }
            else
            {
                // Also required, like the request date. Nothing here compares the two dates, so a
                // status date earlier than the request date is accepted.
                this.ReversalStatusDate = reversalStatusDate;
            }
            // Optional. Null means the type is unknown and is left out of the JSON, unlike
            // ReversalStatus, which cannot be null.
            this.ReversalType = reversalType;
            // Everything from here on is optional and copied as given, null included. Null fields
            // are omitted from JSON because of EmitDefaultValue=false.
            this.MerchantId = merchantId;
            this.MerchantName = merchantName;
            this.CuitCuil = cuitCuil;
            this.TerminalId = terminalId;
            this.TerminalSerial = terminalSerial;
            this.TerminalModel = terminalModel;
            this.ObderixAppVers = obderixAppVers;
            // The client and server reversal ids are nullable ints. A value of 0 is still written
            // to JSON, because the default of int? is null, not 0.
            this.ClientReversalId = clientReversalId;
            this.ServerReversalId = serverReversalId;
            this.ReversalTransactionReceipt = reversalTransactionReceipt;
            // Kept as a string and stored unchanged. Nothing here checks or converts the
            // hexadecimal batch format described for the property.
            this.BatchNumber = batchNumber;
            // Three states: true, false, or null when unknown. Null is omitted from JSON, while
            // false is still written.
            this.ReversalUndoEnabled = reversalUndoEnabled;
            this.AcquirerResponseCode = acquirerResponseCode;
            this.AcquirerResponseMessage = acquirerResponseMessage;
            this.AcquirerAdditionalMessage = acquirerAdditionalMessage;
            this.AcquirerResponseDate = acquirerResponseDate;
            this.AuthorizationCode = authorizationCode;
            this.ClientReceiptDetail = clientReceiptDetail;
            this.MerchantReceiptDetail = merchantReceiptDetail;
            // A nullable int, so an NSU outside the int range cannot be held here.
            this.ReversalAuthNsu = reversalAuthNsu;
            this.Errors = errors;
        }
        
        /// <summary>
        /// Identificador del pago a anular.
        /// </summary>
        /// <value>Identificador del pago a anular.</value>
        [DataMember(Name="payment_id", EmitDefaultValue=false)]
        public string PaymentId { get; set; }

        /// <summary>
        /// Gets or Sets PaymentRequest
        /// </summary>
        [DataMember(Name="payment_request", EmitDefaultValue=false)]
        public PaymentRequestData PaymentRequest { get; set; }

        /// <summary>
        /// Gets or Sets PaymentData
        /// </summary>
        [DataMember(Name="payment_data", EmitDefaultValue=false)]
        public PaymentData PaymentData { get; set; }

        /// <summary>
        /// Fecha y Hora en que se genera la solicitud de anulación de la transacción. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ )
        /// </summary>
        /// <value>Fecha y Hora en que se genera la solicitud de anulación de la transacción. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ )</value>
        [DataMember(Name="reversal_request_date", EmitDefaultValue=false)]
        public DateTime? ReversalRequestDate { get; set; }

        /// <summary>
        /// Fecha y Hora en que se actualizo el estado de la anulación. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ )
        /// </summary>
        /// <value>Fecha y Hora en que se actualizo el estado de la anulación. El formato debe ser ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ )</value>
        [DataMember(Name="reversal_status_date", EmitDefaultValue=false)]
        public DateTime? ReversalStatusDate { get; set; }

        /// <summary>
        /// Id del merchant que se asignó en le alta en el gateway.
        /// </summary>
        /// <value>Id del merchant que se asignó en le alta en el gateway.</value>
        [DataMember(Name="merchant_id", EmitDefaultValue=false)]
        public string MerchantId { get; set; }

        /// <summary>
        /// Nombre del comercio asignado en le alta en el gateway.
        /// </summary>
        /// <value>Nombre del comercio asignado en le alta en el gateway.</value>
        [DataMember(Name="merchant_name", EmitDefaultValue=false)]
        public string MerchantName { get; set; }

        /// <summary>
        /// Cuit o Cuil del comercio
        /// </summary>
        /// <value>Cuit o Cuil del comercio</value>
        [DataMember(Name="cuit_cuil", EmitDefaultValue=false)]
        public string CuitCuil { get; set; }

        /// <summary>
        /// Id del terminal que se asignó en el alta en el gateway.
        /// </summary>
        /// <value>Id del terminal que se asignó en el alta en el gateway.</value>
        [DataMember(Name="terminal_id", EmitDefaultValue=false)]
        public string TerminalId { get; set; }

        /// <summary>
        /// Número de serie del terminal
        /// </summary>
        /// <value>Número de serie del terminal</value>
        [DataMember(Name="terminal_serial", EmitDefaultValue=false)]
        public string TerminalSerial { get; set; }

        /// <summary>
        /// Marca y modelo del terminal
        /// </summary>
        /// <value>Marca y modelo del terminal</value>
        [DataMember(Name="terminal_model", EmitDefaultValue=false)]
        public string TerminalModel { get; set; }

        /// <summary>
        /// Versión del APP Obderix
        /// </summary>
        /// <value>Versión del APP Obderix</value>
        [DataMember(Name="obderix_app_vers", EmitDefaultValue=false)]
        public string ObderixAppVers { get; set; }

        /// <summary>
        /// Identificador de la anulación generado por el cliente.
        /// </summary>
        /// <value>Identificador de la anulación generado por el cliente.</value>
        [DataMember(Name="client_reversal_id", EmitDefaultValue=false)]
        public int? ClientReversalId { get; set; }

        /// <summary>
        /// Identificador de la anulación generado en el Gateway Obderix.
        /// </summary>
        /// <value>Identificador de la anulación generado en el Gateway Obderix.</value>
        [DataMember(Name="server_reversal_id", EmitDefaultValue=false)]
        public int? ServerReversalId { get; set; }

        /// <summary>
        /// Recibo de la operación de anulación generado por el terminal
        /// </summary>
        /// <value>Recibo de la operación de anulación generado por el terminal</value>
        [DataMember(Name="reversal_transaction_receipt", EmitDefaultValue=false)]
        public string ReversalTransactionReceipt { get; set; }

        /// <summary>
        /// Número de lote del terminal al que pertenece la operación de anulación. El formato en este caso es exadecimal para ser compatible con redes que tienen ese formato de lote y se deberá enviar solo el nro de lote cuando se accede desde su origen.
        /// </summary>
        /// <value>Número de lote del terminal al que pertenece la operación de anulación. El formato en este caso es exadecimal para ser compatible con redes que tienen ese formato de lote y se deberá enviar solo el nro de lote cuando se accede desde su origen.</value>
        [DataMember(Name="batch_number", EmitDefaultValue=false)]
        public string BatchNumber { get; set; }

        /// <summary>
        /// Indica si la anulación es reversible (true) o no lo es (false) para que el comercio pueda o no cancelar una anulación.
        /// </summary>
        /// <value>Indica si la anulación es reversible (true) o no lo es (false) para que el comercio pueda o no cancelar una anulación.</value>
        [DataMember(Name="reversal_undo_enabled", EmitDefaultValue=false)]
        public bool? ReversalUndoEnabled { get; set; }

        /// <summary>
        /// Código de la respuesta del adquirente para esta operación
        /// </summary>
        /// <value>Código de la respuesta del adquirente para esta operación</value>
        [DataMember(Name="acquirer_response_code", EmitDefaultValue=false)]
        public string AcquirerResponseCode { get; set; }

        /// <summary>
        /// Descripción de la respuesta del adquirente para esta operación.
        /// </summary>
        /// <value>Descripción de la respuesta del adquirente para esta operación.</value>
        [DataMember(Name="acquirer_response_message", EmitDefaultValue=false)]
        public string AcquirerResponseMessage { get; set; }

        /// <summary>
        /// Información que viene desde la red, en caso de poseer
        /// </summary>
        /// <value>Información que viene desde la red, en caso de poseer</value>
        [DataMember(Name="acquirer_additional_message", EmitDefaultValue=false)]
        public string AcquirerAdditionalMessage { get; set; }

        /// <summary>
        /// Fecha de cuando llega la respuesta del adquirente en formato ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ ) 
        /// </summary>
        /// <value>Fecha de cuando llega la respuesta del adquirente en formato ISO 8601, Respuesta ( aaaa-MM-ddTHH:mm:ss.fffZ ) </value>
        [DataMember(Name="acquirer_response_date", EmitDefaultValue=false)]
        public DateTime? AcquirerResponseDate { get; set; }

        /// <summary>
        /// Código de autorización de la anulación en le mandante de la trx original.
        /// </summary>
        /// <value>Código de autorización de la anulación en le mandante de la trx original.</value>
        [DataMember(Name="authorization_code", EmitDefaultValue=false)]
        public string AuthorizationCode { get; set; }

        /// <summary>
        /// Detalle en crudo del comprobante para el cliente.
        /// </summary>
        /// <value>Detalle en crudo del comprobante para el cliente.</value>
        [DataMember(Name="client_receipt_detail", EmitDefaultValue=false)]
        public string ClientReceiptDetail { get; set; }

        /// <summary>
        /// Detalle en crudo del comprobante para el Comercio (Solo si le terminal lo posee)
        /// </summary>
        /// <value>Detalle en crudo del comprobante para el Comercio (Solo si le terminal lo posee)</value>
        [DataMember(Name="merchant_receipt_detail", EmitDefaultValue=false)]
        public string MerchantReceiptDetail { get; set; }

        /// <summary>
        /// NSU que devuelve el adquirente de la anulación / reversa
        /// </summary>
        /// <value>NSU que devuelve el adquirente de la anulación / reversa</value>
        [DataMember(Name="reversal_auth_nsu", EmitDefaultValue=false)]
        public int? ReversalAuthNsu { get; set; }

        /// <summary>
        /// Gets or Sets Errors
        /// </summary>
        [DataMember(Name="errors", EmitDefaultValue=false)]
        public ErrorData Errors { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Diagnostic dump with one field per line. Null values append nothing, leaving an
            // empty value after the colon. Nested objects print through their own ToString, and
            // dates use the current culture's format, not the ISO 8601 form used on the wire.
            var sb = new StringBuilder();
            // The layout is for reading only and is not meant to be parsed back.
            sb.Append("class ReversalData {\n");
            sb.Append("  PaymentId: ").Append(PaymentId).Append("\n");
            sb.Append("  PaymentRequest: ").Append(PaymentRequest).Append("\n");
            sb.Append("  PaymentData: ").Append(PaymentData).Append("\n");
            sb.Append("  ReversalRequestDate: ").Append(ReversalRequestDate).Append("\n");
            // An unset status prints as 0, because 0 has no member name.
            sb.Append("  ReversalStatus: ").Append(ReversalStatus).Append("\n");
            sb.Append("  ReversalType: ").Append(ReversalType).Append("\n");
            sb.Append("  ReversalStatusDate: ").Append(ReversalStatusDate).Append("\n");
            sb.Append("  MerchantId: ").Append(MerchantId).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  CuitCuil: ").Append(CuitCuil).Append("\n");
            sb.Append("  TerminalId: ").Append(TerminalId).Append("\n");
            sb.Append("  TerminalSerial: ").Append(TerminalSerial).Append("\n");
            sb.Append("  TerminalModel: ").Append(TerminalModel).Append("\n");
            sb.Append("  ObderixAppVers: ").Append(ObderixAppVers).Append("\n");
            sb.Append("  ClientReversalId: ").Append(ClientReversalId).Append("\n");
            sb.Append("  ServerReversalId: ").Append(ServerReversalId).Append("\n");
            sb.Append("  ReversalTransactionReceipt: ").Append(ReversalTransactionReceipt).Append("\n");
            sb.Append("  BatchNumber: ").Append(BatchNumber).Append("\n");
            sb.Append("  ReversalUndoEnabled: ").Append(ReversalUndoEnabled).Append("\n");
            sb.Append("  AcquirerResponseCode: ").Append(AcquirerResponseCode).Append("\n");
            sb.Append("  AcquirerResponseMessage: ").Append(AcquirerResponseMessage).Append("\n");
            sb.Append("  AcquirerAdditionalMessage: ").Append(AcquirerAdditionalMessage).Append("\n");
            sb.Append("  AcquirerResponseDate: ").Append(AcquirerResponseDate).Append("\n");
            sb.Append("  AuthorizationCode: ").Append(AuthorizationCode).Append("\n");
            sb.Append("  ClientReceiptDetail: ").Append(ClientReceiptDetail).Append("\n");
            sb.Append("  MerchantReceiptDetail: ").Append(MerchantReceiptDetail).Append("\n");
            sb.Append("  ReversalAuthNsu: ").Append(ReversalAuthNsu).Append("\n");
            // Errors prints through its own ToString, whatever that produces.
            sb.Append("  Errors: ").Append(Errors).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes with the DataMember names, such as payment_id. Null members, and a
            // ReversalStatus of 0, are omitted. Enums are written through StringEnumConverter, so
            // they use their EnumMember strings. The output is indented and meant for display or
            // logging.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns a null or non-ReversalData argument into null, and the typed
            // overload answers false for that. Equality is therefore never true across types.
            return this.Equals(input as ReversalData);
        }

        /// <summary>
        /// Returns true if ReversalData instances are equal
        /// </summary>
        /// <param name="input">Instance of ReversalData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ReversalData input)
        {
            // A null input is never equal. Without this check, the field comparisons below would
            // dereference null.
            if (input == null)
                return false;
            // Field-by-field value equality. For each field, the == test covers both values being
            // null (and the same reference). The second clause covers equal values in separate
            // instances. Strings compare ordinally and case-sensitively. Nested objects compare
            // with their own Equals. Any field added to the class must also be added here and in
            // GetHashCode, or the two will disagree.
            return 
                (
                    this.PaymentId == input.PaymentId ||
                    (this.PaymentId != null && 
                    this.PaymentId.Equals(input.PaymentId))
                ) && 
                (
                    this.PaymentRequest == input.PaymentRequest ||
                    (this.PaymentRequest != null && 
                    this.PaymentRequest.Equals(input.PaymentRequest))
                ) && 
                (
                    this.PaymentData == input.PaymentData ||
                    (this.PaymentData != null && 
                    this.PaymentData.Equals(input.PaymentData))
                ) && 
                (
                    this.ReversalRequestDate == input.ReversalRequestDate ||
                    (this.ReversalRequestDate != null && 
                    this.ReversalRequestDate.Equals(input.ReversalRequestDate))
                ) && 
                (
                    this.ReversalStatus == input.ReversalStatus ||
                    (this.ReversalStatus.Equals(input.ReversalStatus))
                ) && 
                (
                    this.ReversalType == input.ReversalType ||
                    (this.ReversalType != null && 
                    this.ReversalType.Equals(input.ReversalType))
                ) && 
                (
                    this.ReversalStatusDate == input.ReversalStatusDate ||
                    (this.ReversalStatusDate != null && 
                    this.ReversalStatusDate.Equals(input.ReversalStatusDate))
                ) && 
                (
                    this.MerchantId == input.MerchantId ||
                    (this.MerchantId != null && 
                    this.MerchantId.Equals(input.MerchantId))
                ) && 
                (
                    this.MerchantName == input.MerchantName ||
                    (this.MerchantName != null && 
                    this.MerchantName.Equals(input.MerchantName))
                ) && 
                (
                    this.CuitCuil == input.CuitCuil ||
                    (this.CuitCuil != null && 
                    this.CuitCuil.Equals(input.CuitCuil))
                ) && 
                (
                    this.TerminalId == input.TerminalId ||
                    (this.TerminalId != null && 
                    this.TerminalId.Equals(input.TerminalId))
                ) && 
                (
                    this.TerminalSerial == input.TerminalSerial ||
                    (this.TerminalSerial != null && 
                    this.TerminalSerial.Equals(input.TerminalSerial))
                ) && 
                (
                    this.TerminalModel == input.TerminalModel ||
                    (this.TerminalModel != null && 
                    this.TerminalModel.Equals(input.TerminalModel))
                ) && 
                (
                    this.ObderixAppVers == input.ObderixAppVers ||
                    (this.ObderixAppVers != null && 
                    this.ObderixAppVers.Equals(input.ObderixAppVers))
                ) && 
                (
                    this.ClientReversalId == input.ClientReversalId ||
                    (this.ClientReversalId != null && 
                    this.ClientReversalId.Equals(input.ClientReversalId))
                ) && 
                (
                    this.ServerReversalId == input.ServerReversalId ||
                    (this.ServerReversalId != null && 
                    this.ServerReversalId.Equals(input.ServerReversalId))
                ) && 
                (
                    this.ReversalTransactionReceipt == input.ReversalTransactionReceipt ||
                    (this.ReversalTransactionReceipt != null && 
                    this.ReversalTransactionReceipt.Equals(input.ReversalTransactionReceipt))
                ) && 
                (
                    this.BatchNumber == input.BatchNumber ||
                    (this.BatchNumber != null && 
                    this.BatchNumber.Equals(input.BatchNumber))
                ) && 
                (
                    this.ReversalUndoEnabled == input.ReversalUndoEnabled ||
                    (this.ReversalUndoEnabled != null && 
                    this.ReversalUndoEnabled.Equals(input.ReversalUndoEnabled))
                ) && 
                (
                    this.AcquirerResponseCode == input.AcquirerResponseCode ||
                    (this.AcquirerResponseCode != null && 
                    this.AcquirerResponseCode.Equals(input.AcquirerResponseCode))
                ) && 
                (
                    this.AcquirerResponseMessage == input.AcquirerResponseMessage ||
                    (this.AcquirerResponseMessage != null && 
                    this.AcquirerResponseMessage.Equals(input.AcquirerResponseMessage))
                ) && 
                (
                    this.AcquirerAdditionalMessage == input.AcquirerAdditionalMessage ||
                    (this.AcquirerAdditionalMessage != null && 
                    this.AcquirerAdditionalMessage.Equals(input.AcquirerAdditionalMessage))
                ) && 
                (
                    this.AcquirerResponseDate == input.AcquirerResponseDate ||
                    (this.AcquirerResponseDate != null && 
                    this.AcquirerResponseDate.Equals(input.AcquirerResponseDate))
                ) && 
                (
                    this.AuthorizationCode == input.AuthorizationCode ||
                    (this.AuthorizationCode != null && 
                    this.AuthorizationCode.Equals(input.AuthorizationCode))
                ) && 
                (
                    this.ClientReceiptDetail == input.ClientReceiptDetail ||
                    (this.ClientReceiptDetail != null && 
                    this.ClientReceiptDetail.Equals(input.ClientReceiptDetail))
                ) && 
                (
                    this.MerchantReceiptDetail == input.MerchantReceiptDetail ||
                    (this.MerchantReceiptDetail != null && 
                    this.MerchantReceiptDetail.Equals(input.MerchantReceiptDetail))
                ) && 
                (
                    this.ReversalAuthNsu == input.ReversalAuthNsu ||
                    (this.ReversalAuthNsu != null && 
                    this.ReversalAuthNsu.Equals(input.ReversalAuthNsu))
                ) && 
                (
                    this.Errors == input.Errors ||
                    (this.Errors != null && 
                    this.Errors.Equals(input.Errors))
                );
        }
        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow is fine here and just wraps around, because only the bit pattern matters.
            unchecked // Overflow is fine, just wrap
            {
                // Starts at 41. Each non-null field multiplies by 59 and adds its own hash. For
                // example, with only PaymentId set, the result is 41*59 + hash(PaymentId) = 2419 +
                // hash(PaymentId).
                int hashCode = 41;
                // Null fields are skipped instead of mixed in as 0. Records that differ only in
                // which fields are null may therefore collide. That is allowed, but it never
                // breaks consistency with Equals.
                if (this.PaymentId != null)
                    hashCode = hashCode * 59 + this.PaymentId.GetHashCode();
                if (this.PaymentRequest != null)
                    hashCode = hashCode * 59 + this.PaymentRequest.GetHashCode();
                if (this.PaymentData != null)
                    hashCode = hashCode * 59 + this.PaymentData.GetHashCode();
                if (this.ReversalRequestDate != null)
                    hashCode = hashCode * 59 + this.ReversalRequestDate.GetHashCode();

                // Added unconditionally because the enum cannot be null. An unset status
                // contributes 0 after the multiply.
                hashCode = hashCode * 59 + this.ReversalStatus.GetHashCode();
                if (this.ReversalType != null)
                    hashCode = hashCode * 59 + this.ReversalType.GetHashCode();
                if (this.ReversalStatusDate != null)
                    hashCode = hashCode * 59 + this.ReversalStatusDate.GetHashCode();
                if (this.MerchantId != null)
                    hashCode = hashCode * 59 + this.MerchantId.GetHashCode();
                if (this.MerchantName != null)
                    hashCode = hashCode * 59 + this.MerchantName.GetHashCode();
                if (this.CuitCuil != null)
                    hashCode = hashCode * 59 + this.CuitCuil.GetHashCode();
                if (this.TerminalId != null)
                    hashCode = hashCode * 59 + this.TerminalId.GetHashCode();
                if (this.TerminalSerial != null)
                    hashCode = hashCode * 59 + this.TerminalSerial.GetHashCode();
                if (this.TerminalModel != null)
                    hashCode = hashCode * 59 + this.TerminalModel.GetHashCode();
                if (this.ObderixAppVers != null)
                    hashCode = hashCode * 59 + this.ObderixAppVers.GetHashCode();
                if (this.ClientReversalId != null)
                    hashCode = hashCode * 59 + this.ClientReversalId.GetHashCode();
                if (this.ServerReversalId != null)
                    hashCode = hashCode * 59 + this.ServerReversalId.GetHashCode();
                if (this.ReversalTransactionReceipt != null)
                    hashCode = hashCode * 59 + this.ReversalTransactionReceipt.GetHashCode();
                if (this.BatchNumber != null)
                    hashCode = hashCode * 59 + this.BatchNumber.GetHashCode();
                if (this.ReversalUndoEnabled != null)
                    hashCode = hashCode * 59 + this.ReversalUndoEnabled.GetHashCode();
                if (this.AcquirerResponseCode != null)
                    hashCode = hashCode * 59 + this.AcquirerResponseCode.GetHashCode();
                if (this.AcquirerResponseMessage != null)
                    hashCode = hashCode * 59 + this.AcquirerResponseMessage.GetHashCode();
                if (this.AcquirerAdditionalMessage != null)
                    hashCode = hashCode * 59 + this.AcquirerAdditionalMessage.GetHashCode();
                if (this.AcquirerResponseDate != null)
                    hashCode = hashCode * 59 + this.AcquirerResponseDate.GetHashCode();
                if (this.AuthorizationCode != null)
                    hashCode = hashCode * 59 + this.AuthorizationCode.GetHashCode();
                if (this.ClientReceiptDetail != null)
                    hashCode = hashCode * 59 + this.ClientReceiptDetail.GetHashCode();
                if (this.MerchantReceiptDetail != null)
                    hashCode = hashCode * 59 + this.MerchantReceiptDetail.GetHashCode();
                if (this.ReversalAuthNsu != null)
                    hashCode = hashCode * 59 + this.ReversalAuthNsu.GetHashCode();
                if (this.Errors != null)
                    hashCode = hashCode * 59 + this.Errors.GetHashCode();
                // The hash depends on mutable properties. An instance used as a dictionary key or
                // a set member must not be changed while it is stored there, or it can no longer
                // be found.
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
            // Produces no results, so validation through this interface always passes. The
            // required-field rules are enforced only by the constructor.
            yield break;
        }
    }
}
