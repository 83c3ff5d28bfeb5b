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
    /// CtlsVoidRequest
    /// </summary>
    [DataContract]
    public class CtlsVoidRequest : IEquatable<CtlsVoidRequest>, IValidatableObject
    { 
        /// <summary>
        /// Defines TransactionRequestType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionRequestTypeEnum
        {
            /// <summary>
            /// Enum CtlsVoid for value: CtlsVoid
            /// </summary>
            [EnumMember(Value = "CtlsVoid")]
            CtlsVoid = 1
        
        }

        /// <summary>
        /// Gets or Sets TransactionRequestType
        /// </summary>
        [DataMember(Name="TransactionRequestType", EmitDefaultValue=false)]
        public TransactionRequestTypeEnum TransactionRequestType { get; set; }



        /// <summary>
        /// Defines TransactionCurrencyCode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionCurrencyCodeEnum
        {
            /// <summary>
            /// Enum _32 for value: 32
            /// </summary>
            [EnumMember(Value = "32")]
            _32 = 1,
            
            /// <summary>
            /// Enum _840 for value: 840
            /// </summary>
            [EnumMember(Value = "840")]
            _840 = 2
        
        }

        /// <summary>
        /// Gets or Sets TransactionCurrencyCode
        /// </summary>
        [DataMember(Name="TransactionCurrencyCode", EmitDefaultValue=false)]
        public TransactionCurrencyCodeEnum? TransactionCurrencyCode { get; set; }
        /// <summary>
        /// Defines TransactionResolutionMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TransactionResolutionModeEnum
        {
            /// <summary>
            /// Enum Online for value: Online
            /// </summary>
            [EnumMember(Value = "Online")]
            Online = 1,
            
            /// <summary>
            /// Enum Offline for value: Offline
            /// </summary>
            [EnumMember(Value = "Offline")]
            Offline = 2
        
        }

        /// <summary>
        /// Gets or Sets TransactionResolutionMode
        /// </summary>
        [DataMember(Name="TransactionResolutionMode", EmitDefaultValue=false)]
        public TransactionResolutionModeEnum TransactionResolutionMode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsVoidRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CtlsVoidRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CtlsVoidRequest" /> class.
        /// </summary>
        /// <param name="transactionRequestType">TransactionRequestType (required).</param>
        /// <param name="transactionCurrencyCode">TransactionCurrencyCode.</param>
        /// <param name="transactionResolutionMode">TransactionResolutionMode (default to TransactionResolutionModeEnum.Online).</param>
        /// <param name="transactionAmount">Importe de la venta. Donde las ultimas dos cifras seran Â¨*¨tomadas como decimales (required).</param>
        /// <param name="transactionInstallments">Cantidad de cuotas para la venta sin interes (required).</param>
        /// <param name="originalTicketNumber">Numero de ticket de la venta a anular..</param>
        /// <param name="receiptNumber">Campo Comprobante Original. Este campo no será utilizado durante la transacción, pero será almacenado por VelsaVel para incluirlo en el mensaje que VelsaVel envía al Data Center con los datos de la transacción. (minLength 1, maxLength 12).</param>
        /// <param name="cardAbbreviation">Codigo interno de la marca de la tarjeta. No es obligatorio en este proceso, ya que la transacción enviará los datos por el campo Id.Security de la tarjeta VISA.  De utilizarse, se inicia la transacción informando el codigo de la tarjeta de debito con la cual efectuará la venta y se la envía luego del resultado de las validaciones previas que le indican que ingrese el pin de su tarjeta, luego de la ingresada la clave, la operación solicitara fecha de cuotas de dicha venta. (maxLength 2, minLength 1).</param>
        /// <param name="hostMerchantIdentification">Campo que contiene el código del comercio dado por el banco emisor. Obligatorio para porductos de Banco Nación.  Este campo es obtenido en el &#39;Mensaje de devolución por log on&#39; que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg, cuyo XML se describe en el ANEXO A.  Es cargado en la Estructura de Terminales en cada business unit. El código es un número asignado a cada comercio y será el entregado por VelsaVel en el momento de la conexión. (maxLength 15, minLength 1).</param>
        /// <param name="merchantName">Nombre del comercio. Se visualiza en la pantalla del POS antes de realizar la transacción.  Es cargado en la Estructura de Terminales en cada business unit. (maxLength 30, minLength 1).</param>
        /// <param name="merchantCUIT">CUIT del comercio.  Es cargado en la Estructura de Terminales en cada business unit. (maxLength 28, minLength 1).</param>
        /// <param name="ticketsToPrint">TicketsToPrint.</param>
        /// <param name="deviceID">ID del device asociado (podrá buscarse tambien por numero serie).</param>
        /// <param name="transactionFacilitiesType">TransactionFacilitiesType Posible Valores 0 Ninguno, 1 Ticket 57, 2 Payments, 4 info Banco (maxLength 1, minLength 1).</param>
        /// <param name="userID">Usuario Id Generado por VelsaVel.  Este campo es informado en el &#39;Mensaje de devolución por log on&#39; (ACCAUTH) que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg. (maxLength 5, minLength 1).</param>
        public CtlsVoidRequest(CtlsVoidRequest.TransactionRequestTypeEnum transactionRequestType = 0, CtlsVoidRequest.TransactionCurrencyCodeEnum? transactionCurrencyCode = null, CtlsVoidRequest.TransactionResolutionModeEnum transactionResolutionMode = CtlsVoidRequest.TransactionResolutionModeEnum.Online, decimal? transactionAmount = null, int? transactionInstallments = null, int? originalTicketNumber = null, string receiptNumber = null, string cardAbbreviation = null, string hostMerchantIdentification = null, string merchantName = null, string merchantCUIT = null, List<CtlsVoidRequest.TicketsToPrintEnum> ticketsToPrint = null, string deviceID = null, string transactionFacilitiesType = null, string userID = null)
        {
            // A default of 0 matches no named member of TransactionRequestTypeEnum. Because the
            // member has EmitDefaultValue=false, Json.NET leaves a 0 out of the JSON rather than
            // writing it.
            this.TransactionRequestType = transactionRequestType;
            // If the caller does not pass this argument, Online is sent.
            this.TransactionResolutionMode = transactionResolutionMode;
            // Only the values 32 and 840 are named. A null currency is left out of the JSON.
            this.TransactionCurrencyCode = transactionCurrencyCode;
            // A null amount is left out of the JSON altogether rather than sent as 0.
            this.TransactionAmount = transactionAmount;
            this.TransactionInstallments = transactionInstallments;
            // This is the ticket of the sale to cancel. A null is left out of the JSON and is not
            // checked by Validate.
            this.OriginalTicketNumber = originalTicketNumber;
            this.ReceiptNumber = receiptNumber;
            this.CardAbbreviation = cardAbbreviation;
            this.HostMerchantIdentification = hostMerchantIdentification;
            this.MerchantName = merchantName;
            this.MerchantCUIT = merchantCUIT;
            // The list is stored as given, not copied, so later changes the caller makes to it
            // show up in this request and in its JSON.
            this.TicketsToPrint = ticketsToPrint;
            this.DeviceID = deviceID;
            // Validate accepts exactly one character here once a value is set.
            this.TransactionFacilitiesType = transactionFacilitiesType;
            // Validate accepts 1 to 5 characters here once a value is set.
            this.UserID = userID;
        }

        /// <summary>
        /// Importe de la venta. Donde las ultimas dos cifras seran Â¨*¨tomadas como decimales
        /// </summary>
        /// <value>Importe de la venta. Donde las ultimas dos cifras seran Â¨*¨tomadas como decimales</value>
        [DataMember(Name="TransactionAmount", EmitDefaultValue=false)]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        /// Cantidad de cuotas para la venta sin interes
        /// </summary>
        /// <value>Cantidad de cuotas para la venta sin interes</value>
        [DataMember(Name="TransactionInstallments", EmitDefaultValue=false)]
        public int? TransactionInstallments { get; set; }

        /// <summary>
        /// Numero de ticket de la venta a anular.
        /// </summary>
        /// <value>Numero de ticket de la venta a anular.</value>
        [DataMember(Name="OriginalTicketNumber", EmitDefaultValue=false)]
        public int? OriginalTicketNumber { get; set; }

        /// <summary>
        /// Campo Comprobante Original. Este campo no será utilizado durante la transacción, pero será almacenado por VelsaVel para incluirlo en el mensaje que VelsaVel envía al Data Center con los datos de la transacción.
        /// </summary>
        /// <value>Campo Comprobante Original. Este campo no será utilizado durante la transacción, pero será almacenado por VelsaVel para incluirlo en el mensaje que VelsaVel envía al Data Center con los datos de la transacción.</value>
        [DataMember(Name="ReceiptNumber", EmitDefaultValue=false)]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Codigo interno de la marca de la tarjeta. No es obligatorio en este proceso, ya que la transacción enviará los datos por el campo Id.Security de la tarjeta VISA.  De utilizarse, se inicia la transacción informando el codigo de la tarjeta de debito con la cual efectuará la venta y se la envía luego del resultado de las validaciones previas que le indican que ingrese el pin de su tarjeta, luego de la ingresada la clave, la operación solicitara fecha de cuotas de dicha venta.
        /// </summary>
        /// <value>Codigo interno de la marca de la tarjeta. No es obligatorio en este proceso, ya que la transacción enviará los datos por el campo Id.Security de la tarjeta VISA.  De utilizarse, se inicia la transacción informando el codigo de la tarjeta de debito con la cual efectuará la venta y se la envía luego del resultado de las validaciones previas que le indican que ingrese el pin de su tarjeta, luego de la ingresada la clave, la operación solicitara fecha de cuotas de dicha venta.</value>
        [DataMember(Name="CardAbbreviation", EmitDefaultValue=false)]
        public string CardAbbreviation { get; set; }

        /// <summary>
        /// Campo que contiene el código del comercio dado por el banco emisor. Obligatorio para porductos de Banco Nación.  Este campo es obtenido en el &#39;Mensaje de devolución por log on&#39; que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg, cuyo XML se describe en el ANEXO A.  Es cargado en la Estructura de Terminales en cada business unit. El código es un número asignado a cada comercio y será el entregado por VelsaVel en el momento de la conexión.
        /// </summary>
        /// <value>Campo que contiene el código del comercio dado por el banco emisor. Obligatorio para porductos de Banco Nación.  Este campo es obtenido en el &#39;Mensaje de devolución por log on&#39; que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg, cuyo XML se describe en el ANEXO A.  Es cargado en la Estructura de Terminales en cada business unit. El código es un número asignado a cada comercio y será el entregado por VelsaVel en el momento de la conexión.</value>
        [DataMember(Name="HostMerchantIdentification", EmitDefaultValue=false)]
        public string HostMerchantIdentification { get; set; }

        /// <summary>
        /// Nombre del comercio. Se visualiza en la pantalla del POS antes de realizar la transacción.  Es cargado en la Estructura de Terminales en cada business unit.
        /// </summary>
        /// <value>Nombre del comercio. Se visualiza en la pantalla del POS antes de realizar la transacción.  Es cargado en la Estructura de Terminales en cada business unit.</value>
        [DataMember(Name="MerchantName", EmitDefaultValue=false)]
        public string MerchantName { get; set; }

        /// <summary>
        /// CUIT del comercio.  Es cargado en la Estructura de Terminales en cada business unit.
        /// </summary>
        /// <value>CUIT del comercio.  Es cargado en la Estructura de Terminales en cada business unit.</value>
        [DataMember(Name="MerchantCUIT", EmitDefaultValue=false)]
        public string MerchantCUIT { get; set; }

        /// <summary>
        /// Defines TicketsToPrint
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TicketsToPrintEnum
        {
            /// <summary>
            /// Enum Merchant for value: Merchant
            /// </summary>
            [EnumMember(Value = "Merchant")]
            Merchant = 1,
            
            /// <summary>
            /// Enum Customer for value: Customer
            /// </summary>
            [EnumMember(Value = "Customer")]
            Customer = 2
        
        }

        /// <summary>
        /// Gets or Sets TicketsToPrint
        /// </summary>
        [DataMember(Name="TicketsToPrint", EmitDefaultValue=false)]
        public List<TicketsToPrintEnum> TicketsToPrint { get; set; }

        /// <summary>
        /// ID del device asociado (podrá buscarse tambien por numero serie)
        /// </summary>
        /// <value>ID del device asociado (podrá buscarse tambien por numero serie)</value>
        [DataMember(Name="DeviceID", EmitDefaultValue=false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// TransactionFacilitiesType Posible Valores 0 Ninguno, 1 Ticket 57, 2 Payments, 4 info Banco
        /// </summary>
        /// <value>TransactionFacilitiesType Posible Valores 0 Ninguno, 1 Ticket 57, 2 Payments, 4 info Banco</value>
        [DataMember(Name="TransactionFacilitiesType", EmitDefaultValue=false)]
        public string TransactionFacilitiesType { get; set; }

        /// <summary>
        /// Usuario Id Generado por VelsaVel.  Este campo es informado en el &#39;Mensaje de devolución por log on&#39; (ACCAUTH) que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg.
        /// </summary>
        /// <value>Usuario Id Generado por VelsaVel.  Este campo es informado en el &#39;Mensaje de devolución por log on&#39; (ACCAUTH) que la aplicación recibe cada vez que se ejecuta el método CheckMessages o ProcessMsg.</value>
        [DataMember(Name="UserID", EmitDefaultValue=false)]
        public string UserID { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each field goes on its own line, indented by two spaces. A null value leaves only
            // the label on its line.
            var sb = new StringBuilder();
            sb.Append("class CtlsVoidRequest {\n");
            sb.Append("  TransactionRequestType: ").Append(TransactionRequestType).Append("\n");
            sb.Append("  TransactionCurrencyCode: ").Append(TransactionCurrencyCode).Append("\n");
            sb.Append("  TransactionResolutionMode: ").Append(TransactionResolutionMode).Append("\n");
            // The decimal is formatted with the current culture, so the decimal separator can be a
            // comma or a point depending on the machine.
            sb.Append("  TransactionAmount: ").Append(TransactionAmount).Append("\n");
            sb.Append("  TransactionInstallments: ").Append(TransactionInstallments).Append("\n");
            sb.Append("  OriginalTicketNumber: ").Append(OriginalTicketNumber).Append("\n");
            sb.Append("  ReceiptNumber: ").Append(ReceiptNumber).Append("\n");
            sb.Append("  CardAbbreviation: ").Append(CardAbbreviation).Append("\n");
            sb.Append("  HostMerchantIdentification: ").Append(HostMerchantIdentification).Append("\n");
            sb.Append("  MerchantName: ").Append(MerchantName).Append("\n");
            sb.Append("  MerchantCUIT: ").Append(MerchantCUIT).Append("\n");
            // StringBuilder.Append on a List writes the list's type name, not its items. A null
            // list writes nothing.
            sb.Append("  TicketsToPrint: ").Append(TicketsToPrint).Append("\n");
            sb.Append("  DeviceID: ").Append(DeviceID).Append("\n");
            sb.Append("  TransactionFacilitiesType: ").Append(TransactionFacilitiesType).Append("\n");
            sb.Append("  UserID: ").Append(UserID).Append("\n");
            sb.Append("}\n");
            // The text always ends with a closing brace and a newline, even when every field is
            // null.
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Enums are written as their EnumMember strings, so TransactionCurrencyCodeEnum._840
            // becomes "840" and CtlsVoid becomes "CtlsVoid". Every member marked
            // EmitDefaultValue=false is omitted when null or at its type default.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Anything that is not a CtlsVoidRequest becomes null through "as", and the typed
            // overload returns false for it.
            return this.Equals(input as CtlsVoidRequest);
        }

        /// <summary>
        /// Returns true if CtlsVoidRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of CtlsVoidRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CtlsVoidRequest input)
        {
            // A null argument never equals an instance, which keeps x.Equals(null) false.
            if (input == null)
                return false;

            // Each pair of fields matches when both sides are null or both hold equal values.
            // Strings are compared ordinally and case-sensitively, so "AB" and "ab" differ.
            return 
                (
                    this.TransactionRequestType == input.TransactionRequestType ||
                    (this.TransactionRequestType != null &&
                    this.TransactionRequestType.Equals(input.TransactionRequestType))
                ) && 
                (
                    this.TransactionCurrencyCode == input.TransactionCurrencyCode ||
                    (this.TransactionCurrencyCode != null &&
                    this.TransactionCurrencyCode.Equals(input.TransactionCurrencyCode))
                ) && 
                (
                    this.TransactionResolutionMode == input.TransactionResolutionMode ||
                    (this.TransactionResolutionMode != null &&
                    this.TransactionResolutionMode.Equals(input.TransactionResolutionMode))
                ) && 
                (
                    this.TransactionAmount == input.TransactionAmount ||
                    (this.TransactionAmount != null &&
                    this.TransactionAmount.Equals(input.TransactionAmount))
                ) && 
                (
                    this.TransactionInstallments == input.TransactionInstallments ||
                    (this.TransactionInstallments != null &&
                    this.TransactionInstallments.Equals(input.TransactionInstallments))
                ) && 
                (
                    this.OriginalTicketNumber == input.OriginalTicketNumber ||
                    (this.OriginalTicketNumber != null &&
                    this.OriginalTicketNumber.Equals(input.OriginalTicketNumber))
                ) && 
                (
                    this.ReceiptNumber == input.ReceiptNumber ||
                    (this.ReceiptNumber != null &&
                    this.ReceiptNumber.Equals(input.ReceiptNumber))
                ) && 
                (
                    this.CardAbbreviation == input.CardAbbreviation ||
                    (this.CardAbbreviation != null &&
                    this.CardAbbreviation.Equals(input.CardAbbreviation))
                ) && 
                (
                    this.HostMerchantIdentification == input.HostMerchantIdentification ||
                    (this.HostMerchantIdentification != null &&
                    this.HostMerchantIdentification.Equals(input.HostMerchantIdentification))
                ) && 
                (
                    this.MerchantName == input.MerchantName ||
                    (this.MerchantName != null &&
                    this.MerchantName.Equals(input.MerchantName))
                ) && 
                (
                    this.MerchantCUIT == input.MerchantCUIT ||
                    (this.MerchantCUIT != null &&
                    this.MerchantCUIT.Equals(input.MerchantCUIT))
                ) && 
                (
                    this.TicketsToPrint == input.TicketsToPrint ||
                    this.TicketsToPrint != null &&
                    input.TicketsToPrint != null &&
                    this.TicketsToPrint.SequenceEqual(input.TicketsToPrint)
                ) && 
                (
                    this.DeviceID == input.DeviceID ||
                    (this.DeviceID != null &&
                    this.DeviceID.Equals(input.DeviceID))
                ) && 
                (
                    this.TransactionFacilitiesType == input.TransactionFacilitiesType ||
                    (this.TransactionFacilitiesType != null &&
                    this.TransactionFacilitiesType.Equals(input.TransactionFacilitiesType))
                ) && 
                (
                    this.UserID == input.UserID ||
                    (this.UserID != null &&
                    this.UserID.Equals(input.UserID))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Repeated multiplication by 59 soon passes int.MaxValue. unchecked lets it wrap, so a
            // project built with overflow checking does not throw here.
            unchecked // Overflow is fine, just wrap
            {
                // Enums and ints hash to their numeric value. With only TransactionRequestType set
                // to CtlsVoid (1) and TransactionResolutionMode set to Online (1), the result is
                // (41 * 59 + 1) * 59 + 1 = 142781. Null fields are skipped and add nothing.
                int hashCode = 41;
                // TransactionRequestType and TransactionResolutionMode are non-nullable enums, so
                // these tests always pass and both fields always feed the hash.
                if (this.TransactionRequestType != null)
                    hashCode = hashCode * 59 + this.TransactionRequestType.GetHashCode();
                if (this.TransactionCurrencyCode != null)
                    hashCode = hashCode * 59 + this.TransactionCurrencyCode.GetHashCode();
                if (this.TransactionResolutionMode != null)
                    hashCode = hashCode * 59 + this.TransactionResolutionMode.GetHashCode();
                if (this.TransactionAmount != null)
                    hashCode = hashCode * 59 + this.TransactionAmount.GetHashCode();
                if (this.TransactionInstallments != null)
                    hashCode = hashCode * 59 + this.TransactionInstallments.GetHashCode();
                if (this.OriginalTicketNumber != null)
                    hashCode = hashCode * 59 + this.OriginalTicketNumber.GetHashCode();
                if (this.ReceiptNumber != null)
                    hashCode = hashCode * 59 + this.ReceiptNumber.GetHashCode();
                if (this.CardAbbreviation != null)
                    hashCode = hashCode * 59 + this.CardAbbreviation.GetHashCode();
                if (this.HostMerchantIdentification != null)
                    hashCode = hashCode * 59 + this.HostMerchantIdentification.GetHashCode();
                if (this.MerchantName != null)
                    hashCode = hashCode * 59 + this.MerchantName.GetHashCode();
                if (this.MerchantCUIT != null)
                    hashCode = hashCode * 59 + this.MerchantCUIT.GetHashCode();
                // This adds the hash of each item in order, so lists holding the same items give
                // the same result whichever list instance is held.
                if (this.TicketsToPrint != null)
                    foreach (var ticket in this.TicketsToPrint)
                        hashCode = hashCode * 59 + ticket.GetHashCode();
                if (this.DeviceID != null)
                    hashCode = hashCode * 59 + this.DeviceID.GetHashCode();
                if (this.TransactionFacilitiesType != null)
                    hashCode = hashCode * 59 + this.TransactionFacilitiesType.GetHashCode();
                if (this.UserID != null)
                    hashCode = hashCode * 59 + this.UserID.GetHashCode();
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
            // ReceiptNumber (string) maxLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length > 12)
            {
                // Lengths from 1 to 12 pass. A 12-character receipt is accepted and a 13-character
                // one is rejected. Null skips both checks, so the field stays optional.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be less than 12.", new [] { "ReceiptNumber" });
            }

            // ReceiptNumber (string) minLength
            if(this.ReceiptNumber != null && this.ReceiptNumber.Length < 1)
            {
                // Given the null test, this catches only the empty string. It is the only length
                // below 1.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for ReceiptNumber, length must be greater than 1.", new [] { "ReceiptNumber" });
            }

            // CardAbbreviation (string) maxLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length > 2)
            {
                // One or two characters pass and three are rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be less than 2.", new [] { "CardAbbreviation" });
            }

            // CardAbbreviation (string) minLength
            if(this.CardAbbreviation != null && this.CardAbbreviation.Length < 1)
            {
                // An empty CardAbbreviation is rejected. A null one is accepted as absent.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for CardAbbreviation, length must be greater than 1.", new [] { "CardAbbreviation" });
            }

            // HostMerchantIdentification (string) maxLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length > 15)
            {
                // Up to 15 characters pass. A 16-character merchant code is rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be less than 15.", new [] { "HostMerchantIdentification" });
            }

            // HostMerchantIdentification (string) minLength
            if(this.HostMerchantIdentification != null && this.HostMerchantIdentification.Length < 1)
            {
                // An empty merchant code is rejected. A null one passes unchecked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for HostMerchantIdentification, length must be greater than 1.", new [] { "HostMerchantIdentification" });
            }

            // MerchantName (string) maxLength
            if(this.MerchantName != null && this.MerchantName.Length > 30)
            {
                // Up to 30 characters pass. The 31st character triggers this result.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be less than 30.", new [] { "MerchantName" });
            }

            // MerchantName (string) minLength
            if(this.MerchantName != null && this.MerchantName.Length < 1)
            {
                // An empty merchant name is rejected. A null one passes unchecked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantName, length must be greater than 1.", new [] { "MerchantName" });
            }

            // MerchantCUIT (string) maxLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length > 28)
            {
                // Up to 28 characters pass.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be less than 28.", new [] { "MerchantCUIT" });
            }

            // MerchantCUIT (string) minLength
            if(this.MerchantCUIT != null && this.MerchantCUIT.Length < 1)
            {
                // An empty CUIT is rejected. A null one passes unchecked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for MerchantCUIT, length must be greater than 1.", new [] { "MerchantCUIT" });
            }

            // TransactionFacilitiesType (string) maxLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length > 1)
            {
                // Together with the next check, this allows a value of exactly one character, such
                // as "0", "1", "2" or "4". "12" is rejected here.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be less than 1.", new [] { "TransactionFacilitiesType" });
            }

            // TransactionFacilitiesType (string) minLength
            if(this.TransactionFacilitiesType != null && this.TransactionFacilitiesType.Length < 1)
            {
                // An empty TransactionFacilitiesType is rejected. A null one passes unchecked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for TransactionFacilitiesType, length must be greater than 1.", new [] { "TransactionFacilitiesType" });
            }

            // UserID (string) maxLength
            if(this.UserID != null && this.UserID.Length > 5)
            {
                // Up to 5 characters pass. A 6-character UserID is rejected.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be less than 5.", new [] { "UserID" });
            }

            // UserID (string) minLength
            if(this.UserID != null && this.UserID.Length < 1)
            {
                // An empty UserID is rejected. A null one passes unchecked.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Invalid value for UserID, length must be greater than 1.", new [] { "UserID" });
            }

            // Results are produced lazily as the caller enumerates them, so no check runs until
            // then. Each failing rule yields its own result, naming the member it concerns. If
            // nothing was yielded, the sequence is empty and the instance counts as valid. The
            // amount, instalments, ticket number, device and ticket list are not checked here.
            yield break;
        }
    }
}
