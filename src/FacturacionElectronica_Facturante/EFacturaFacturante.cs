/*
 * Signs sales documents through a remote JSON API and falls back to offline CAEA numbering when
 * the API cannot be reached or fails at the transport level. FirmarFactura drives the flow: it
 * removes any queued copy of the document, loads the locally stored contingency counters into
 * instance fields, gets a bearer token, pushes up to five queued documents and then posts the new
 * one. On failure, CreateAndSaveDocumentCAEA numbers the document from the local counter, queues
 * its JSON in ENVIO_PENDIENE_FACTURANTE and builds a fiscal QR URL. EnvioFacturasPendientes later
 * drains that queue, and each successful online signature refreshes the counters in
 * Facturante_Contingency_Data from the response. The request builder and the fallback read fields
 * that InitDataCAEA sets, so that call must come first.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using static MileLio.Entities.FacturaSelectionData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace FacturacionElectronica_Facturante
{
    /// <summary>
    /// The configuration properties are fixed once in the constructor. The CAEA properties below
    /// are overwritten at the start of each FirmarFactura call and read later in that same call by
    /// the request builder and the contingency fallback, so their values always describe the
    /// document currently being signed.
    /// </summary>
    public class EFacturaFacturante : IFirmadorElectronico
    {
        #region Propiedades Privadas
        //Parametros
        private string POS_CAE { get; set; }
        /// <summary>
        /// Point of sale used for contingency numbering. It keys every query on
        /// Facturante_Contingency_Data and replaces detail.pos in the request when a document falls
        /// back to CAEA.
        /// </summary>
        private string POS_CAEA { get; set; }
        private string ConnectionString { get; set; }
        private string URL_WS { get; set; }
        /// <summary>
        /// Milliseconds allowed for each of the one or two pings that getTokenFacturante sends
        /// before it asks for a token. The constructor requires a value above zero.
        /// </summary>
        private int TimeOutPing { get; set; }
        /// <summary>
        /// Milliseconds allowed for the live signing POST in FirmarFacturaFacturante only. The
        /// token request uses a fixed 5000 and queued sends use 5000 or 60000, so this value has no
        /// effect on them.
        /// </summary>
        private int TimeOutFacturacion { get; set; }
        private string User { get; set; }
        private string Password { get; set; }
        /// <summary>
        /// Document type of the document being signed, computed by InitDataCAEA with
        /// GetDocumentType. CreateAndSaveDocumentCAEA uses it with generalDocumentType to find the
        /// counter row and to build the full number and the QR voucher type.
        /// </summary>
        private int documentTypeCAEA { get; set; }
        /// <summary>
        /// Factura or credit note type of the current document, from GetDocumentGeneralType. It is
        /// paired with documentTypeCAEA in every lookup of the contingency counter.
        /// </summary>
        private int generalDocumentType { get; set; }
        /// <summary>
        /// When true, a non-zero surcharge is sent as its own item line. When false, it is sent as
        /// a document-level modification. The constructor parses it once, and FirmarFactura passes
        /// it into every CreateRequestFirma call.
        /// </summary>
        private bool recargoComoItemParam { get; set; }
        /// <summary>
        /// Every counter row stored for POS_CAEA, reloaded by InitDataCAEA for each signature. It
        /// is attached as contingencyDetail to every request. An empty list means no online
        /// signature has stored counters yet, and CreateAndSaveDocumentCAEA then refuses to fall
        /// back.
        /// </summary>
        private List<ContingencyDetail> lstLastCAEA { get; set; }
        /// <summary>
        /// The entry of lstLastCAEA whose pair matches the current document, or null when no row
        /// exists. The fallback throws when it is null. IncrementNumberCAEA writes its lastNumber
        /// plus one back to the table.
        /// </summary>
        private ContingencyDetail lastNumberCAEA { get; set; }
        /// <summary>
        /// Point of sale passed to the constructor. Only its IDSucursal is read here, to limit the
        /// queued documents that GetDocumentosPendientesASincronizar returns to this branch.
        /// </summary>
        private POS posiPoint { get; set; }

        #endregion Propiedades Privadas

        #region Constructor

        /// <summary>
        /// Validates and copies the configuration in a fixed order, so the first missing value
        /// decides which message is thrown. BusinessException passes through unchanged. Anything
        /// else becomes ErrorDeProgramacionException, for example a key absent from parametros
        /// (KeyNotFoundException) or a non-string value for the user, password or URL
        /// (InvalidCastException).
        /// </summary>
        public EFacturaFacturante(Dictionary<string, object> parametros, string connectionString, POS pos)
        {
            try
            {
                ConnectionString = connectionString;
                posiPoint = pos;

                //POS CAE
                if (pos.CAEPosID == null || StringUtils.IsNullOrWhiteSpace(pos.CAEPosID.ToString()))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CAEPosID");
                }
                else
                {
                    POS_CAE = pos.CAEPosID.ToString();
                }

                if (pos.CAEAPosID == null || StringUtils.IsNullOrWhiteSpace(pos.CAEAPosID.ToString()))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CAEAPosID");
                }
                else
                {
                    POS_CAEA = pos.CAEAPosID.ToString();
                }

                User = (string)parametros[ParametrosCodes.FE_USUARIO];
                if (StringUtils.IsNullOrWhiteSpace(User))
                {
                    throw new BusinessException("No se pudo obtener el parámetro UserFacturante");
                }

                // Convert.ToInt32 turns a null parameter into 0, which the check below rejects
                // with a BusinessException. A non-numeric string throws FormatException instead,
                // which the outer catch reports as ErrorDeProgramacionException.
                TimeOutPing = Convert.ToInt32(parametros[ParametrosCodes.FE_TIMEOUT_PING]);
                if (TimeOutPing <= 0)
                {
                    throw new BusinessException("El parámetro TimeOutPing debe ser mayor a 0");
                }

                TimeOutFacturacion = Convert.ToInt32(parametros[ParametrosCodes.FE_TIMEOUT_FACTURACION]);
                if (TimeOutFacturacion <= 0)
                {
                    throw new BusinessException("El parámetro TimeOutFacturacion debe ser mayor a 0");
                }

                // This inner try turns any failure into BusinessException, including a missing
                // key. Convert.ToBoolean accepts "true" or "false" in any letter case and turns a
                // null value into false, so a null parameter silently means the surcharge is sent
                // as a modification.
                try
                {
                    recargoComoItemParam = Convert.ToBoolean(parametros[ParametrosCodes.FE_RECARGO_FACTURA_COMO_ITEM]);
                }
                catch (Exception)
                {
                    throw new BusinessException("No se pudo obtener el parámetro Recargo como Item ");
                }

                Password = (string)parametros[ParametrosCodes.FE_CONTRASEÑA];
                if (StringUtils.IsNullOrWhiteSpace(Password))
                {
                    throw new BusinessException("No se pudo obtener el parámetro PassFacturante");
                }

                URL_WS = (string)parametros[ParametrosCodes.FE_PATH_FIRMADOR];
                if (StringUtils.IsNullOrWhiteSpace(URL_WS))
                {
                    throw new BusinessException("No se pudo obtener el parámetro URL_WS. Debe tener el formato ej: http://synctest.facturante.com/");
                }

                // Appending the slash lets later calls build "{0}Token/" and
                // "{0}ElectronicDocument/" as a new path segment. Without it, a base ending in
                // "api" would produce "apiToken/".
                if (!URL_WS.EndsWith("/"))
                {
                    URL_WS += "/";
                }
            }
            catch (BusinessException b)
            {
                throw b;
            }
            catch (Exception e)
            {
                throw new ErrorDeProgramacionException("Error general al obtener los parámetros de facturación Electrónica: " + e.Message);
            }
        }

        #endregion Constructor

        #region Clases Privadas

        #region Clases Request

        /// <summary>
        /// Result of getTokenFacturante. An empty token means failure, and message then carries the
        /// reason that FirmarFactura puts after "E1 - " in the contingency reason.
        /// </summary>
        public class ResponseToken
        {
            public string token { get; set; }
            public string message { get; set; }
        }

        /// <summary>
        /// Payload of the fiscal QR code built in CreateAndSaveDocumentCAEA. It is serialized with
        /// its property names exactly as written, so renaming a property changes the encoded
        /// payload.
        /// </summary>
        public class GenerateQR
        {
            public int ver { get; set; }
            public string fecha { get; set; }
            public long cuit { get; set; }
            public int ptoVta { get; set; }
            public string tipoCmp { get; set; }
            public int nroCmp { get; set; }
            public double importe { get; set; }
            public string moneda { get; set; }
            public double ctz { get; set; }
            public string tipoDocRec { get; set; }
            public long nroDocRec { get; set; }
            public string tipoCodAut { get; set; }
            public long codAut { get; set; }
        }

        public class Error
        {
            public int code { get; set; }
            public string message { get; set; }
        }

        public class ResponseError
        {
            public int communicationStatus { get; set; }
            public string communicationMsg { get; set; }
            public List<Error> errors { get; set; }
            public object response { get; set; }
            public string StatusDescription { get; set; }
        }

        /// <summary>
        /// JSON body of the token request. getTokenFacturante always sets CountryId to 1 and sends
        /// the configured user and password.
        /// </summary>
        public class AuthFacturante
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public int CountryId { get; set; }
        }

        /// <summary>
        /// Per-document detail of the request. CreateRequestFirma sets pos to POS_CAE. Before
        /// queuing, the contingency fallback overwrites pos with POS_CAEA and fills
        /// fiscalAuthorizationCode, authorizedNumber and contingencyReason.
        /// </summary>
        public class Detail
        {
            public int pos { get; set; }
            public List<DatesDocument> Dates { get; set; }
            public string fiscalAuthorizationCode { get; set; }
            public int authorizedNumber { get; set; }
            public string contingencyReason { get; set; }
            public string comments { get; set; }
            public List<SellCondition> sellCondition { get; set; }
        }

        public class SellCondition
        {
            public int ConditionType { get; set; }
            public double Amount { get; set; }

            public int? Installments { get; set; }
        }

        public class Settings
        {
            public DeliveryDetails deliveryDetails { get; set; }
        }

        public class DeliveryDetails
        {
            public List<MethodDelivery> Method { get; set; }
        }

        public class MethodDelivery
        {
            public int DeliveryMethod { get; set; }
        }

        /// <summary>
        /// One row of Facturante_Contingency_Data as read by GetAuthotizationDataCAEA. The current
        /// period is always present. The next period fields are nullable, and a null next window
        /// never matches today in the fallback's date comparison.
        /// </summary>
        public class AuthotizationDataCAEA
        {
            public string Prefix { get; set; }
            public long LastNumber { get; set; }
            public string authorizationCodeCurrent { get; set; }
            public DateTime validFromCurrent { get; set; }
            public DateTime validFromThruCurrent { get; set; }
            public string authorizationCodeNext { get; set; }
            public DateTime? validFromNext { get; set; }
            public DateTime? validFromThruNext { get; set; }
        }

        public class DatesDocument
        {
            public int DateType { get; set; }
            public string DateTime { get; set; }
        }

        public class MailReceiver
        {
            public string Mail { get; set; }
            public int RoleId { get; set; }
        }

        public class Receiver
        {
            public int documentType { get; set; }
            public string documentNumber { get; set; }
            public string businessName { get; set; }
            public int taxTreatment { get; set; }
            public List<MailReceiver> Mails { get; set; }
        }

        /// <summary>
        /// Amount adjustment, used both per item and per document. CreateRequestFirma sets
        /// AmountType 2 only for per-line discounts and AmountType 1 for document-level amounts.
        /// Type is 2 for the floor adjustment and for positive signed rounding or surcharge, and 1
        /// otherwise.
        /// </summary>
        public class Modifications
        {
            public string Reason { get; set; }
            public double Amount { get; set; }
            public int AmountType { get; set; }
            public int Type { get; set; }
        }

        public class Tribute
        {
            public int tributeId { get; set; }
            public double amount { get; set; }
            public double amountAffected { get; set; }
            public int amountType { get; set; }
            public string comment { get; set; }
        }

        /// <summary>
        /// Request header. receiver is null when the document has no customer name. Only credit
        /// notes get an association: fiscalAssociations when the original document's series parses
        /// as a number, otherwise otherAssociations, and never both.
        /// </summary>
        public class Header
        {
            public int documentType { get; set; }
            public int documentGeneralType { get; set; }
            public Detail detail { get; set; }
            public Settings settings { get; set; }
            public Receiver receiver { get; set; }
            public Address address { get; set; } //Probablemente a deprecar
            public List<Identification> identification { get; set; }
            public List<OtherAssociation> otherAssociations { get; set; }
            public List<FiscalAssociation> fiscalAssociations { get; set; }
            public List<Modifications> modifications { get; set; }
            public List<Tribute> tributes { get; set; }
        }

        public class Identification
        {
            public int ExternalSoftwareId { get; set; }
            public string Code { get; set; }
            public bool Primary { get; set; }
        }

        public class Price
        {
            public double unitprice { get; set; }

            public int? priceType { get; set; }
        }

        /// <summary>
        /// Invoice line. CreateRequestFirma fills quantity with Convert.ToInt32 on a decimal, which
        /// rounds half to even, so a quantity of 2.5 is sent as 2 and 3.5 as 4.
        /// </summary>
        public class Item
        {
            public int quantity { get; set; }
            public string description { get; set; }
            public Price price { get; set; }
            public int vat { get; set; }
            public Code code { get; set; }
            public List<Modifications> modifications { get; set; }
        }

        public class Code
        {
            public string code { get; set; }
            public int codeType { get; set; }
        }

        /// <summary>
        /// The API takes a JSON array of these. The live path and the queued path both serialize a
        /// one-element list. contingencyDetail carries the local counters to the API, and the API
        /// answers with updated contingency data.
        /// </summary>
        public class RequestFirma
        {
            public Header header { get; set; }
            public List<Item> items { get; set; }
            public List<ContingencyDetail> contingencyDetail { get; set; }
        }


        /// <summary>
        /// One local counter per document type pair. lastNumber is the last number already used, so
        /// the next contingency document gets lastNumber + 1.
        /// </summary>
        public class ContingencyDetail
        {
            public int documentType { get; set; }
            public int generalDocumentType { get; set; }
            public int lastNumber { get; set; }
        }

        #endregion Clases Request


        #region Clases Response

        public class Identifications
        {
            public int internalId { get; set; }
            public object externalId { get; set; }
        }

        public class Attribute
        {
            public string attribute { get; set; }
            public string value { get; set; }
        }

        public class OtherAssociation
        {
            public int TypeId { get; set; }
            public string Name { get; set; }
            public string Reason { get; set; }
            public List<Attribute> Attributes { get; set; }
        }

        public class FiscalAssociation
        {
            public int PosPrefix { get; set; }
            public int GeneralDocumentType { get; set; }
            public int DocumentType { get; set; }
            public int Number { get; set; }
        }

        public class Address
        {
            public string Street { get; set; }
            public string City { get; set; }
            public string State { get; set; }
        }

        public class State
        {
            public int id { get; set; }
            public string state { get; set; }
        }

        /// <summary>
        /// Fiscal result of a signature. FirmarFactura matches fiscalAuthorizationMode by
        /// substring, parses nationalAuthorizationCode as a long and parses
        /// nationalAuthorizationCodeExpires with DateTime.Parse. Serie and Numero require
        /// fullNumber to look like "&lt;letters&gt; &lt;prefix&gt;-&lt;number&gt;".
        /// </summary>
        public class FiscalData
        {
            public string fiscalAuthorizationMode { get; set; }
            public string fullNumber { get; set; }
            public string nationalAuthorizationCode { get; set; }
            public string nationalAuthorizationCodeExpires { get; set; }
            public string governmentMessage { get; set; }
            /// <summary>
            /// For "FA 0003-42", splitting on '-' gives "FA 0003", and splitting that on ' ' gives
            /// "0003". A fullNumber without a space throws IndexOutOfRangeException.
            /// </summary>
            public string Serie
            {
                get
                {
                    return fullNumber.Split('-')[0].Split(' ')[1];
                }
            }
            /// <summary>
            /// For "FA 0003-42", splitting on ' ' gives "0003-42", and splitting that on '-' gives
            /// "42".
            /// </summary>
            public string Numero
            {
                get
                {
                    return fullNumber.Split(' ')[1].Split('-')[1];
                }
            }
        }

        public class AccessData
        {
            public string pdfUrl { get; set; }
            public string qrUrl { get; set; }
            public string fiscalQrUrl { get; set; }
        }

        public class ImportResult
        {
            public object result { get; set; }
            public string comment { get; set; }
        }

        public class LastNumber
        {
            public int generalType { get; set; }
            public int documentType { get; set; }
            public int lastNumber { get; set; }
        }

        public class YourNumber
        {
            public int generalType { get; set; }
            public int documentType { get; set; }
            public int lastNumber { get; set; }
        }

        /// <summary>
        /// Contingency state returned by the API for one point of sale. SaveLastNumberCAEA reads
        /// prefix and both periods from here, and writes one row for each accepted entry of
        /// lastNumbers.
        /// </summary>
        public class ContingencyPos
        {
            public int id { get; set; }
            public string prefix { get; set; }
            public PeriodAuthotizationCode nextPeriod { get; set; }
            public PeriodAuthotizationCode currentPeriod { get; set; }
            public List<LastNumber> lastNumbers { get; set; }
            public List<YourNumber> yourNumbers { get; set; }
            public string comment { get; set; }
        }

        /// <summary>
        /// Authorization window as text. SaveLastNumberCAEA converts validFrom and validThru with
        /// DateTime.Parse, which uses the current culture.
        /// </summary>
        public class PeriodAuthotizationCode
        {
            public string authorizationCode { get; set; }
            public string validFrom { get; set; }
            public string validThru { get; set; }
        }

        public class ContingencyDetailResponse
        {
            public int posId { get; set; }
            public string prefix { get; set; }
            public ContingencyPos contingencyPos { get; set; }
        }

        /// <summary>
        /// Contingency block of a signing response. FirmarFacturaFacturante reads only the first
        /// contingencyDetail entry.
        /// </summary>
        public class ContingencyData
        {
            public string comment { get; set; }
            public decimal percentage { get; set; }
            public List<ContingencyDetailResponse> contingencyDetail { get; set; }
        }

        /// <summary>
        /// One signed document. Every reader here takes only the first document of the response.
        /// </summary>
        public class Document
        {
            public Identifications identifications { get; set; }
            public State state { get; set; }
            public FiscalData fiscalData { get; set; }
            public AccessData accessData { get; set; }
            public ImportResult importResult { get; set; }
            public object dateTimes { get; set; }
            public double total { get; set; }
            public string comments { get; set; }
        }

        /// <summary>
        /// Payload under "response". pendienteEnvio is whatever the API sends on a live signature,
        /// 1 for a document numbered locally by CreateAndSaveDocumentCAEA, and -99999 when
        /// RequestAPI detects a document that already exists remotely. FirmarFactura treats any
        /// non-null value as pending.
        /// </summary>
        public class ResponseFirmaDocuments
        {
            public int? pendienteEnvio { get; set; }
            public List<Document> documents { get; set; }
            public ContingencyData contingencyData { get; set; }
        }

        /// <summary>
        /// The API wraps its payload under a "response" key. Both signing paths deserialize this
        /// wrapper and return its inner object.
        /// </summary>
        public class Response
        {
            public ResponseFirmaDocuments response { get; set; }
        }

        #endregion Clases Response

        /// <summary>
        /// One row of the queue table. JSON holds the serialized List&lt;RequestFirma&gt; read from
        /// the XML_GENERADO column, which RequestAPI posts back unchanged.
        /// </summary>
        public class ENVIO_PENDIENE_FACTURANTE
        {
            public long ID_Documento { get; set; }
            public string JSON { get; set; }
            public int Estado { get; set; }
            public string Mensaje { get; set; }
        }


        public class LastNumberCAEA
        {
            public long lastNumber { get; set; }
            public int documentType { get; set; }
            public int generalDocumentType { get; set; }
        }

        #endregion Clases Privadas

        #region Métodos Públicos

        /// <summary>
        /// Removes only the queued row for the document. Unlike CheckAndDeleteFacturaPendiente, it
        /// leaves the CAEA counter untouched and ignores controlarFacturaNoFirmada.
        /// </summary>
        public void DeleteFactura(long idDocumento, bool controlarFacturaNoFirmada)
        {
            try
            {
                DeleteFacturaPendienteEnvio(idDocumento);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public DateTime? GetMinFechaComprobanteEFacturaSinSincro()
        {
            //No se puede hacer porque no se sincroniza lo Local al Server. La nube de Facturante es la que manda
            return null;
        }

        public void SolicitarCAES(List<Tuple<int, int>> LstTipoCFE, string ruc, Action<string> ReplicationStatusCallBack = null)
        {
        }

        /// <summary>
        /// Returns true when at least one queued row for the document was deleted, and false when
        /// nothing was queued.
        /// </summary>
        private bool DeleteFacturaPendienteEnvio(long IDDocumento)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("DELETE FROM dbo.ENVIO_PENDIENE_FACTURANTE " +
                        " WHERE ID_DOCUMENTO= @idDocument", conn))
                {
                    cmd.Parameters.AddWithValue("@idDocument", IDDocumento);

                    conn.Open();
                    var facturaBorrada = cmd.ExecuteNonQuery();
                    return facturaBorrada != 0;
                }
            }
        }

        /// <summary>
        /// The CAEA counter is decremented only when a queued row was actually deleted and its
        /// number is still the last one stored. This keeps the stored number in step when a
        /// document issued by contingency is signed again.
        /// </summary>
        private void CheckAndDeleteFacturaPendiente(FacturaSelectionData factura)
        {
            // The number is read before the delete because the row and its JSON are gone
            // afterwards. It is 0 when nothing is queued, but then the delete returns false and
            // the number is never compared.
            int numeroPendiente = GetNumeroCAEAPendiente(factura.ID);
            if (DeleteFacturaPendienteEnvio(factura.ID))
            {
                // Example: the queued document holds authorizedNumber 42 and the stored counter is
                // 42, so the counter drops to 41 and the reissue can take 42 again. If another
                // document has since moved the counter to 43, it stays at 43.
                AuthotizationDataCAEA dataCAEA = GetAuthotizationDataCAEA(GetDocumentType(factura), GetDocumentGeneralType(factura), Int32.Parse(POS_CAEA));
                if (dataCAEA != null && dataCAEA.LastNumber == numeroPendiente)
                    DecrementNumberCAEA(GetDocumentType(factura), GetDocumentGeneralType(factura), Int32.Parse(POS_CAEA));
            }
        }

        /// <summary>
        /// Reads the queued JSON for the document and returns the contingency number stored in its
        /// first request. It returns 0 when there is no row, a NULL column or no detail.
        /// </summary>
        private int GetNumeroCAEAPendiente(long idDocumento)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "SELECT XML_GENERADO FROM ENVIO_PENDIENE_FACTURANTE WHERE ID_DOCUMENTO=@idDocument";
                command.Parameters.AddWithValue("@idDocument", idDocumento);
                object json = command.ExecuteScalar();
                if (json == null || json == DBNull.Value) return 0;
                List<RequestFirma> lstReqFirma = JsonConvert.DeserializeObject<List<RequestFirma>>((string)json);
                return lstReqFirma?.FirstOrDefault()?.header?.detail?.authorizedNumber ?? 0;
            }
        }

        #region FirmarFactura

        public RetornoFirmaFactura FirmarFactura(IDocumentoSelectionData documento)
        {
            try
            {
                // A documento of any other implementation fails this cast with
                // InvalidCastException, which the outer catch wraps into a BusinessException.
                FacturaSelectionData factura = (FacturaSelectionData)documento;
                ResponseFirmaDocuments responseFacturaFirmada = null;
                // The queued copy is removed first, so that the counters InitDataCAEA loads next
                // already reflect any decrement, and a fallback below then reuses the freed
                // number.
                CheckAndDeleteFacturaPendiente(factura);
                InitDataCAEA(factura);
                LogHelper.LogFacturacionMessage("Facturante: Iniciando obtención de TOKEN");

                // A failed ping or a transport error comes back as an empty token with a message
                // instead of an exception. Only an HTTP 400 or an unexpected error is thrown.
                ResponseToken responseToken = getTokenFacturante(factura.ID);
                string token = responseToken.token;

                int tipoDocCFE;

                if (!string.IsNullOrEmpty(token))
                {
                    LogHelper.LogFacturacionMessage("Facturante: Token Obtenido OK");

                    LogHelper.LogFacturacionMessage("Facturante: Iniciando Sincronización de CAEAs pendientes de Envío");
                    // Queued contingency documents are sent before the new one. With
                    // includeOtherSucursales false, at most five documents of this branch go out,
                    // with 5 seconds each. The callback is null, so per-document failures are only
                    // visible because their rows stay pending.
                    EnvioFacturasPendientesInternal(null, token, false);
                    LogHelper.LogFacturacionMessage("Facturante: Envío de Facturas Pendientes Finalizado");

                    // Signs online. On a WebException other than HTTP 400, this method itself
                    // falls back to CAEA, so responseFacturaFirmada can hold a locally numbered
                    // document here too.
                    responseFacturaFirmada = FirmarFacturaFacturante(token, factura);
                }
                else
                {
                    LogHelper.LogFacturacionMessage("Facturante: ERROR AL OBTENER TOKEN");
                    // Without a token, the request is built but never sent. It goes straight to
                    // contingency numbering with an "E1" reason.
                    RequestFirma requestFirma = CreateRequestFirma(factura, false, recargoComoItemParam);
                    responseFacturaFirmada = CreateAndSaveDocumentCAEA(new List<RequestFirma>() { requestFirma }, factura, "E1 - Error al obtener el Token: " + responseToken.message);
                }

                // IsEmpty covers both a null and an empty documents list. Both paths normally
                // return at least one document, so this guards against an unexpected API body.
                if (StringUtils.IsEmpty(responseFacturaFirmada.documents))
                {
                    throw new BusinessException(StringUtils.FormatString("Error al firmar el documento ID:{0}. La API retorno vacío", factura.ID), ExceptionType.SERVIDOR_COMUNICACION);
                }

                tipoDocCFE = 0;
                string modoAutorizacion = responseFacturaFirmada.documents.First().fiscalData.fiscalAuthorizationMode;
                int documentType = GetDocumentType(factura);
                int documentGeneralType = GetDocumentGeneralType(factura);

                // "CAEA" is tested first because it also contains "CAE". Reversing the order would
                // classify every contingency document as CAE.
                if (modoAutorizacion.Contains("CAEA"))
                {
                    modoAutorizacion = "CAEA";
                }
                else if (modoAutorizacion.Contains("CAE"))
                {
                    modoAutorizacion = "CAE";
                }

                // The eight branches map mode and type pair onto the fiscal voucher type. Any
                // other combination, such as an unrecognised mode, leaves tipoDocCFE at 0.
                if (modoAutorizacion.Equals("CAE") && documentType == 1 && documentGeneralType == 1)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAE_eFactura;
                }
                else if (modoAutorizacion.Equals("CAE") && documentType == 1 && documentGeneralType == 2)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAE_NotaCreditoEfactura;
                }
                else if (modoAutorizacion.Equals("CAE") && documentType == 3 && documentGeneralType == 1)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAE_eTicket;
                }
                else if (modoAutorizacion.Equals("CAE") && documentType == 3 && documentGeneralType == 2)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAE_NotaCreditoE_Ticket;
                }
                else if (modoAutorizacion.Equals("CAEA") && documentType == 1 && documentGeneralType == 1)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAEA_eFactura;
                }
                else if (modoAutorizacion.Equals("CAEA") && documentType == 1 && documentGeneralType == 2)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAEA_NotadeCreditoeFactura;
                }
                else if (modoAutorizacion.Equals("CAEA") && documentType == 3 && documentGeneralType == 1)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAEA_eTicket;
                }
                else if (modoAutorizacion.Equals("CAEA") && documentType == 3 && documentGeneralType == 2)
                {
                    tipoDocCFE = (int)TipoComprobanteFiscal.eTipoCFE.CAEA_NotaCreditoE_Ticket;
                }

                RetornoFirmaFactura res = new RetornoFirmaFactura();
                // Serie and Numero come from parsing fullNumber. For "FB 0005-42" they are "0005"
                // and "42".
                res.Serie = responseFacturaFirmada.documents.First().fiscalData.Serie;
                res.Numero = responseFacturaFirmada.documents.First().fiscalData.Numero;
                res.CodSeguridad = responseFacturaFirmada.documents.First().fiscalData.nationalAuthorizationCode;
                res.URL_QR = responseFacturaFirmada.documents.First().accessData.fiscalQrUrl;
                res.Fin_CAE = 0;
                res.Inicio_CAE = 0;
                res.XML_GENERADO = null;

                // The authorization code must be purely numeric. Otherwise long.Parse throws, and
                // the outer catch wraps the error with the document ID.
                res.NumeroAutorizacionCAE = long.Parse(responseFacturaFirmada.documents.First().fiscalData.nationalAuthorizationCode);
                res.Hora_Firmado = DateTime.Now;
                // DateTime.Parse uses the current culture. The CAEA path formats this value as
                // dd/MM/yyyy, which parses as intended only where the culture reads day before
                // month.
                res.Vencimiento_CAE = DateTime.Parse(responseFacturaFirmada.documents.First().fiscalData.nationalAuthorizationCodeExpires);
                res.TipoCFE = tipoDocCFE;
                // Any non-null pendienteEnvio makes the result pending, which covers every CAEA
                // fallback. Otherwise the API state id is mapped, and an unknown id throws
                // ErrorDeProgramacionException.
                res.Estado = responseFacturaFirmada.pendienteEnvio != null ? EstadoCFE.PENDIENTE_FIRMA : ConvertToMileLioEstado(responseFacturaFirmada.documents.First().state.id);

                return res;
            }
            catch (BusinessException)
            {
                throw;
            }
            catch (Exception e)
            {
                // BusinessException is rethrown as is so that its ExceptionType survives. Any
                // other failure becomes a BusinessException of type SERVIDOR_LOGICA that carries
                // the document ID and the original exception.
                throw new BusinessException(StringUtils.FormatString("No se pudo firmar el documento {0} - {1}", documento.ID, e.Message), e, ExceptionType.SERVIDOR_LOGICA);
            }
        }

        /// <summary>
        /// Sets the four CAEA fields that CreateRequestFirma and CreateAndSaveDocumentCAEA read
        /// later in the same signature. GetLastNumberCAEA always returns a list, possibly empty, so
        /// lstLastCAEA is never null after this call.
        /// </summary>
        private void InitDataCAEA(FacturaSelectionData factura)
        {
            documentTypeCAEA = GetDocumentType(factura);
            generalDocumentType = GetDocumentGeneralType(factura);

            lstLastCAEA = GetLastNumberCAEA(Int32.Parse(POS_CAEA));

            // Picks the counter for this document's pair. lastNumberCAEA is null when no row
            // exists for that pair, even if rows exist for other pairs.
            lastNumberCAEA = StringUtils.IsEmpty(lstLastCAEA) ? null : lstLastCAEA.Where((x) => x.documentType == documentTypeCAEA && x.generalDocumentType == generalDocumentType).FirstOrDefault();
        }

        /// <summary>
        /// Returns true only for an IPStatus.Success reply. A PingException, which covers network
        /// failures, gives false. Argument errors from Send are not caught. The Ping object is
        /// disposed in every case.
        /// </summary>
        public static bool PingHost(string nameOrAddress, int timeout)
        {
            bool pingable = false;
            Ping pinger = null;

            try
            {
                pinger = new Ping();
                PingReply reply = pinger.Send(nameOrAddress, timeout);
                pingable = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            finally
            {
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }

            return pingable;
        }

        public ResponseToken getTokenFacturante(long? idFactura)
        {
            // Two fixed addresses serve as an internet check. The second is pinged only when the
            // first fails. If both fail, no HTTP call is made and an empty token comes back with
            // the timeout and document ID in the message.
            string googleLookup = "8.8.8.8";
            string cloudFareLookUp = "1.1.1.1";

            if (!PingHost(googleLookup, TimeOutPing) && !PingHost(cloudFareLookUp, TimeOutPing))
            {
                return new ResponseToken() { token = "", message = String.Format("Ping falló. Timeout: {0} ms. ID Factura: {1}", TimeOutPing, idFactura) };
            }
            else
            {
                LogHelper.LogFacturacionMessage("Chequeo Conexión Internet OK");
            }

            // CountryId is always 1, and the credentials are the ones validated in the
            // constructor.
            AuthFacturante authentication = new AuthFacturante()
            {
                Username = User,
                Password = Password,
                CountryId = 1
            };

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringUtils.FormatString("{0}Token/", URL_WS));
                request.ContentType = "application/json";
                request.Method = "POST";

                // The token request uses a fixed 5000 ms, independent of both configured timeouts.
                request.Timeout = 5000; //Es rápido porque lo hacemos despues del Ping

                var result = "";

                //Parseo authentication a Json para Request
                using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    string authenticationJson = Newtonsoft.Json.JsonConvert.SerializeObject(authentication);
                    streamWriter.Write(authenticationJson);
                }

                var httpResponse = (HttpWebResponse)request.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

                // The token is read from response.token. If the key is missing, the token is null,
                // and FirmarFactura treats null like a failed token. If "response" itself is
                // missing, a NullReferenceException is logged and rethrown.
                JObject response = JObject.Parse(result);
                string token = (string)response["response"]["token"];
                return new ResponseToken() { token = token, message = "OK" };
            }
            catch (WebException webEx)
            {
                // GetErrorExceptionWeb throws on HTTP 400, so a rejected token request escapes
                // this method instead of returning an empty token, and FirmarFactura then does not
                // fall back.
                return new ResponseToken() { token = "", message = GetErrorExceptionWeb(webEx, idFactura) };
            }
            catch (Exception e)
            {
                LogHelper.LogFacturacionMessage("Facturante: ERROR GENERAL EX: " + e.Message);
                throw;
            }

        }

        /// <summary>
        /// Posts queued documents one by one and marks each as accepted after a successful or
        /// duplicate response. A token is fetched only when none is given. Per-document errors go
        /// to the callback and do not stop the loop, but a failing queue query or token error
        /// aborts the whole call.
        /// </summary>
        private void EnvioFacturasPendientesInternal(Action<string> ReplicationStatusCallBack, string token, bool includeOtherSucursales)
        {
            // FirmarFactura always passes a token. Only EnvioFacturasPendientes arrives here
            // without one, and a failed fetch then just reports and returns.
            if (StringUtils.IsNullOrEmpty(token))
            {
                if (ReplicationStatusCallBack != null)
                    ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy} - Obteniendo Token", DateTime.Now));

                ResponseToken responseToken = getTokenFacturante(null);
                token = responseToken.token;

                if (StringUtils.IsNullOrWhiteSpace(token))
                {
                    if (ReplicationStatusCallBack != null)
                        ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy} - Error al obtener el Token. {1}", DateTime.Now, responseToken.message));

                    return;
                }
                else
                {
                    if (ReplicationStatusCallBack != null)
                        ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy} - Token obtenido OK", DateTime.Now));
                }
            }

            LogHelper.LogFacturacionMessage("Facturante: Obteniendo GetDocumentosPendientesASincronizar");
            // Errors from this query are not caught here, so from FirmarFactura they abort the
            // signature as well.
            List<EFacturaFacturante.ENVIO_PENDIENE_FACTURANTE> lstDocPendientes = GetDocumentosPendientesASincronizar(includeOtherSucursales);
            LogHelper.LogFacturacionMessage(string.Format("Facturante: Obtenidas {0} facturas a sincronizar", lstDocPendientes.Count()));

            // Only the call made during a signature is capped, to the first five rows in whatever
            // order the query returns them. The remaining rows wait for the next pass.
            if (!includeOtherSucursales && lstDocPendientes.Count > 5)
            {
                LogHelper.LogFacturacionMessage("Facturante: Se enviarán solo 5 facturas para optimizar los tiempos de la firma actual");
                lstDocPendientes = lstDocPendientes.Take(5).ToList();
            }

            // The signing path allows each queued document 5 seconds. The full sync allows 60
            // seconds each.
            int timeOut = includeOtherSucursales ? 60000 : 5000;

            foreach (var d in lstDocPendientes)
            {
                try
                {
                    if (ReplicationStatusCallBack != null)
                        ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy HH:mm:ss} - Enviando factura ID: {1}", DateTime.Now, d.ID_Documento));

                    var responseSincro = RequestAPI(d, token, timeOut);

                    // -99999 is the marker RequestAPI returns when the API reports the document as
                    // already existing. It is then treated as sent.
                    if (responseSincro.pendienteEnvio is int i && i == -99999)
                    {
                        if (ReplicationStatusCallBack != null)
                            ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy HH:mm:ss} - ID: {1} ya existe el se marca como enviado.", DateTime.Now, d.ID_Documento));
                    }
                    else if (ReplicationStatusCallBack != null)
                        ReplicationStatusCallBack(String.Format("{0:dd/MM/yyyy HH:mm:ss} - ID: {1} OK.", DateTime.Now, d.ID_Documento));

                    // The row is marked accepted both after a real signature and after a
                    // duplicate. If RequestAPI or this update throws, the row stays pending for
                    // the next pass.
                    UpdateEstadoFactura(d.ID_Documento);

                }
                catch (Exception e)
                {
                    if (ReplicationStatusCallBack != null)
                        ReplicationStatusCallBack(StringUtils.FormatString("Error al sinctonizar factura ID {0}. {1}", d.ID_Documento, e.Message));
                }
            }
        }

        /// <summary>
        /// Full sync. It includes the branch's own queued documents plus other branches' documents
        /// dated more than a day ago, has no five-document cap and allows 60 seconds per document.
        /// </summary>
        public void EnvioFacturasPendientes(Action<string> ReplicationStatusCallBack = null)
        {
            EnvioFacturasPendientesInternal(ReplicationStatusCallBack, null, true);
        }

        public List<Tuple<int, int>> MostrarAlertaCAEs(Action<string> ReplicationStatusCallBack)
        {
            if (ReplicationStatusCallBack != null) { ReplicationStatusCallBack("Ninguno de sus CAEs requieren atención"); }
            return null;
        }

        public void MostrarAlertaCertificados(Action<string> ReplicationStatusCallBack)
        {
            if (ReplicationStatusCallBack != null) { ReplicationStatusCallBack("Ninguno de sus certificados electronicos requieren atención"); }
        }

       

        /// <summary>
        /// Re-posts one queued request with a bearer token. It returns the signed payload, or a
        /// -99999 marker when the API says the document already exists. It throws on every other
        /// failure, including a response with no full number or access data.
        /// </summary>
        private ResponseFirmaDocuments RequestAPI(ENVIO_PENDIENE_FACTURANTE facturaPendiente, string token, int timeOut = 60000)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringUtils.FormatString("{0}ElectronicDocument/", URL_WS));
                request.ContentType = "application/json";

                request.Headers["Authorization"] = StringUtils.FormatString("Bearer {0}", token);

                request.Method = "POST";

                request.Timeout = timeOut;

                using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    // The stored JSON is sent as it was saved, so the counters and contingency
                    // fields inside it are those from the moment the document was queued.
                    streamWriter.Write(facturaPendiente.JSON);
                }

                var httpResponse = (HttpWebResponse)request.GetResponse();

                string responseFacturaFirmada = "";
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseFacturaFirmada = streamReader.ReadToEnd();
                }

                Response responseData = JsonConvert.DeserializeObject<Response>(responseFacturaFirmada);

                // A response counts as signed only when the first document has both a full number
                // and access data. Otherwise the government message, possibly null, goes into the
                // exception.
                if (responseData.response.documents?.FirstOrDefault()?.fiscalData?.fullNumber == null
                    || responseData.response.documents?.FirstOrDefault()?.accessData == null)
                {
                    throw new Exception(string.Format("Error al firmar el documento {0} - {1}", facturaPendiente.ID_Documento, responseData.response.documents?.FirstOrDefault()?.fiscalData?.governmentMessage));
                }

                return responseData.response;
            }
            catch (WebException webEx)
            {
                var exceptionDetail = webEx.Message + Environment.NewLine;

                if (webEx.Response != null)
                {
                    // The error body is read and appended to the message. The response is disposed
                    // by the using block.
                    using (var response = webEx.Response)
                    {
                        var httpResponse = (HttpWebResponse)response;
                        exceptionDetail += StringUtils.FormatString("Error Code {0}", httpResponse.StatusCode);
                        using (Stream data = response.GetResponseStream())
                        using (var sr = new StreamReader(data))
                        {
                            var exceptionMessage = sr.ReadToEnd();
                            exceptionDetail += Environment.NewLine + exceptionMessage;

                            // A duplicate is recognised only by this exact Spanish text in the
                            // error details. A change in the API's wording would turn duplicates
                            // into failures that stay queued.
                            if (exceptionDetail.Contains("Ya existe en Facturante un Comprobante emitido para la empresa"))
                            {
                                return new ResponseFirmaDocuments() { pendienteEnvio = -99999 };
                            }
                        }
                    }
                }

                // Exceptions thrown from this catch block are not handled by the general catch
                // below, so this wrapped error reaches the caller without the general log line.
                throw new Exception(string.Format("Error al firmar el documento {0} - {1}", facturaPendiente.ID_Documento, exceptionDetail), webEx);
            }
            catch (Exception e)
            {
                LogHelper.LogFacturacionMessage("Facturante: ERROR GENERAL EX: " + e.Message);
                throw;
            }
        }

        private bool TestConnection()
        {
            try
            {
                using (WebClient webClient = new WebClient())
                using (webClient.OpenRead("http://www.google.com"))

                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the request JSON model from the document and from the instance fields set by
        /// InitDataCAEA, so that call must come first. As a side effect, it appends payment and
        /// interest notes to factura.Observaciones on every call.
        /// </summary>
        private RequestFirma CreateRequestFirma(FacturaSelectionData factura, bool enviarItemsNegativos, bool recargoComoItem = false)
        {
            // The document's own ID goes as the primary external identification, next to the fixed
            // ExternalSoftwareId.
            List<Identification> identifications = new List<Identification>
            {
                new Identification()
                {
                    ExternalSoftwareId = 12, Code = factura.ID.ToString(),
                    Primary = true
                }
            };

            List<OtherAssociation> otherAssociations = null;
            List<FiscalAssociation> fiscalAssociations = null;
            // Only credit notes carry an association, which links them to the document they
            // reverse.
            if (GetDocumentGeneralType(factura) == (int)FacturaSelectionData.TipoDocumento.NotaCredito)
            {
                int posNotaCredito = 0;
                // TryParse of a null series returns false, so a credit note without
                // FacturaAnulacion gets the generic association instead of a fiscal one.
                bool ok3 = int.TryParse(factura.FacturaAnulacion?.SerieInterna, out posNotaCredito);

                if (ok3)
                {
                    // When the series parses, FacturaAnulacionNumeroInterno must have a value.
                    // Otherwise .Value throws InvalidOperationException and the signature fails.
                    FiscalAssociation asociacionFiscal = new FiscalAssociation()
                    {
                        PosPrefix = posNotaCredito,
                        GeneralDocumentType = (int)FacturaSelectionData.TipoDocumento.Factura,
                        DocumentType = GetDocumentType(factura),
                        Number = Convert.ToInt32(factura.FacturaAnulacionNumeroInterno.Value)
                    };

                    fiscalAssociations = new List<FiscalAssociation>();
                    fiscalAssociations.Add(asociacionFiscal);
                }
                else
                {
                    //De acuerdo con Facturante: si no se puede asociar la NC se le asigna una asociación de tipo Devolución. Para los casos de NC no asociadas a una Factura ej: el cliente sigue con la misma cuenta corriente (probablemente tenga una devolucion $0 en la CC).
                    OtherAssociation otherAssociation = new OtherAssociation()
                    {
                        TypeId = 11, //Devoluciones en la documentación de Facturante
                        Name = "Devolución",
                        Reason = "Devolución",
                        Attributes = new List<EFacturaFacturante.Attribute>()
                        {
                            new Attribute { attribute = "BeginDate", value = factura.FacturaAnulacion == null ? DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") : factura.FacturaAnulacion.FechaDocumento.ToString("yyyy-MM-dd") },
                            new Attribute { attribute = "EndDate", value = factura.FacturaAnulacion == null ? DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") : factura.FacturaAnulacion.FechaDocumento.ToString("yyyy-MM-dd") }
                        }
                    };
                    // The generic association sets BeginDate and EndDate to the original
                    // document's date, or to yesterday when there is no original, both as
                    // yyyy-MM-dd.
                    otherAssociations = new List<OtherAssociation>();
                    otherAssociations.Add(otherAssociation);
                }
            }

            // sumaItems accumulates each line's amount after the global discount, to check the
            // total floor below. otherModifications collects document-level amounts.
            // observacionesFacturante builds an HTML comment using <br> as the line break.
            List<Item> lstItems = new List<Item>();
            decimal sumaItems = 0;
            List<Modifications> otherModifications = new List<Modifications>();
            string observacionesFacturante = "";

            if (enviarItemsNegativos)
            {
                foreach (IFacturaLinea line in factura.LineasReales)
                {
                    List<Modifications> listaModifications = new List<Modifications>();

                    //Los vales consumidos NO llevan descuentos en la firma Facturante.
                        Item item;
                    if (line.IsValeAutoGenerado || line.IsValeMedioPago)
                    {
                        sumaItems += Math.Round(line.TotalLinea, 2);
                        if (line.Descuento > 0)
                        {
                            Modifications m = new Modifications()
                            {
                                Reason = "", Amount = Decimal.ToDouble(Math.Round(line.Descuento, 2)), AmountType = 2, Type = 1
                            };
                            listaModifications.Add(m);
                        }
                    }
                    else
                    {
                        sumaItems += Math.Round(line.TotalLinea * ((1 - (Decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales / 100)), 4);
                        decimal descLinea = Math.Round(Factura.MultipicarDescuentos(Math.Round(line.DescuentoUsuarioYPromoReglas, 2), (decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales), 2);
                        if (descLinea > 0)
                        {
                            Modifications m = new Modifications()
                            {
                                Reason = "", Amount = Decimal.ToDouble(descLinea), AmountType = 2, Type = 1
                            };
                            listaModifications.Add(m);
                        }
                    }

                    item = new Item
                        {
                            quantity = Convert.ToInt32(line.Cantidad), description = line.TextoLinea,
                            price = new Price() { unitprice = Decimal.ToDouble(line.PrecioUnitario) },
                            code = new Code() { code = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? line.CodigoSKU : line.CodigoGTIN, codeType = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? 7 : 1},
                            vat = ConvertImpuestoToVAT(line.TextoLinea, Decimal.ToDouble(line.Impuesto)),
                            modifications = listaModifications
                        };
                    lstItems.Add(item);
                }
            }
            else
            {
                // Every line becomes either an item with a positive quantity or a document-level
                // modification. Lines with zero or negative quantity never become items.
                foreach (IFacturaLinea line in factura.LineasReales)
                {
                    List<Modifications> listaModifications = new List<Modifications>();
                    decimal precioCalculadoDescFinal = 0;
                    //Vale Medio de Pago
                    if (line.IsValeMedioPago)
                    {
                        // Voucher payments are also noted in the comments so that they can be read
                        // on the printed document.
                        observacionesFacturante = observacionesFacturante + StringUtils.FormatString(" *** Pago Vale: {0}", line.TextoLinea) + "<br>";
                        // A voucher line counts at its full total, with no global discount.
                        // Negative totals lower sumaItems.
                        precioCalculadoDescFinal = Math.Round(line.TotalLinea, 4);
                        sumaItems += precioCalculadoDescFinal;
                        if (line.Cantidad < 0)
                        {
                            Modifications m = new Modifications()
                            {
                                Amount = Math.Abs(Decimal.ToDouble(precioCalculadoDescFinal)), AmountType = 1, Type = 1, Reason = line.CodigoSKU
                            };
                            otherModifications.Add(m);
                        }
                        else
                        {
                            // A positive voucher line is sent with its whole line total as the
                            // unit price, and priceType is 2 instead of the unit price used for
                            // normal items.
                            Item item = new Item
                            {
                                quantity = Convert.ToInt32(line.Cantidad),
                                description = line.TextoLinea,
                                price = new Price() { unitprice = Decimal.ToDouble(precioCalculadoDescFinal), priceType = 2 },
                                code = new Code() { code = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? line.CodigoSKU : line.CodigoGTIN, codeType = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? 7 : 1},
                                vat = ConvertImpuestoToVAT(line.TextoLinea, Decimal.ToDouble(line.Impuesto))
                            };
                            lstItems.Add(item);
                        }
                    }
                    else
                    {
                        if (line.IsValeAutoGenerado)
                        {
                            precioCalculadoDescFinal = Math.Round(line.TotalLinea, 4);
                        }
                        else
                        {
                            // The global discount percentage scales the line total. For example, a
                            // total of 100 at 10% becomes 100 × 0.9 = 90.0000 after rounding to
                            // four places.
                            precioCalculadoDescFinal = Math.Round(line.TotalLinea * ((1 - (Decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales / 100)), 4);
                        }

                        sumaItems += precioCalculadoDescFinal;

                        // Zero or negative quantities take the else branch. They are recorded as a
                        // "Cambio" note and a document-level modification, never as items.
                        if (line.Cantidad > 0)
                        {
                            if (!line.IsValeAutoGenerado)
                            {
                                decimal descLinea = Math.Round(Factura.MultipicarDescuentos(Math.Round(line.DescuentoUsuarioYPromoReglas, 2), (decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales), 2);
                                if (descLinea > 0)
                                {
                                    Modifications m = new Modifications()
                                    {
                                        Reason = "", Amount = Decimal.ToDouble(descLinea), AmountType = 2, Type = 1
                                    };
                                    listaModifications.Add(m);
                                }
                            }

                            // The line must be a FacturaLineaSelectionData, or the cast throws
                            // InvalidCastException. Its tax minus its internal tax must equal one
                            // of the rates ConvertImpuestoToVAT accepts, or an
                            // ErrorDeProgramacionException ends the signature.
                            Item item = new Item
                            {
                                quantity = Convert.ToInt32(line.Cantidad), description = line.TextoLinea,
                                price = new Price() { unitprice = Decimal.ToDouble(line.PrecioUnitario) },
                                code = new Code() { code = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? line.CodigoSKU : line.CodigoGTIN, codeType = StringUtils.IsNullOrEmpty(line.CodigoGTIN) ? 7 : 1},
                                vat = ConvertImpuestoToVAT(line.TextoLinea, Decimal.ToDouble(line.Impuesto - ((FacturaLineaSelectionData)line).ImpuestoInterno)),
                                modifications = listaModifications
                            };
                            lstItems.Add(item);
                        }
                        else
                        {
                            // The absolute quantity and total of returned lines go into the
                            // comments.
                            observacionesFacturante = observacionesFacturante + StringUtils.FormatString(" *** Cambio: {0} | Cantidad: {1} | Precio: ${2}", line.TextoLinea, Math.Abs(line.Cantidad), Math.Abs(line.TotalLinea)) + "<br>";

                            // The absolute amount after the global discount becomes a
                            // document-level modification, with the line's SKU as the reason.
                            Modifications m = new Modifications()
                            {
                                Amount = Math.Abs(Decimal.ToDouble(precioCalculadoDescFinal)),
                                AmountType = 1,
                                Type = 1,
                                Reason = line.CodigoSKU
                            };
                            otherModifications.Add(m);
                        }
                    }
                }
            }
            //Si da menor a 0.01 el producto de la suma Items + Redondeo + Recargo agregamos una modificacion para subirlo
            if (Decimal.ToDouble(sumaItems + factura.Redondeo + factura.Recargo) <= 0.01)
            {
                // When items plus rounding plus surcharge come to 0.01 or less, an upward
                // adjustment of that magnitude plus 0.001 is added. A sum of -50 gives 50.001, and
                // a sum of 0 gives 0.001.
                Modifications m = new Modifications()
                {
                    Reason = "Redondeo",
                    Amount = Decimal.ToDouble(Math.Abs(sumaItems + factura.Redondeo + factura.Recargo)) + 0.001,
                    AmountType = 1,
                    Type = 2
                };
                otherModifications.Add(m);
            }

            //Redondeo
            if (Math.Abs(factura.Redondeo) > 0)
            {
                // The sign decides the Type. It is inverted on credit notes, so RedondeoConSigno
                // 0.3 on a credit note becomes -0.3 and gives Type 1.
                decimal redondeoConSigno = factura.RedondeoConSigno;
                if (GetDocumentGeneralType(factura) == (int)FacturaSelectionData.TipoDocumento.NotaCredito)
                    redondeoConSigno *= -1;//Si es NC al revés.

                // The amount is always the absolute rounding rounded to cents. Its direction
                // travels only in Type.
                Modifications mr = new Modifications()
                {
                    Reason = "Redondeo",
                    Amount = Math.Abs(Decimal.ToDouble(Math.Round(factura.Redondeo, 2))),
                    AmountType = 1,
                    Type = redondeoConSigno > 0 ? 2 : 1
                };

                otherModifications.Add(mr);
            }

            //Recargo
            if (Math.Abs(factura.Recargo) > 0)
            {
                if (recargoComoItem)
                {
                    // As an item, the surcharge is always one unit at its absolute value, with a
                    // fixed product code and vat 7, which is what ConvertImpuestoToVAT returns for
                    // a 21 rate.
                    Item item = new Item
                        {
                            quantity = 1,
                            description = "Recargo",
                            price = new Price() { unitprice = Decimal.ToDouble(Math.Abs(factura.Recargo)), priceType = 2 },
                            code = new Code() { code = "7790001001054", codeType = 1 },
                            vat = 7
                        };
                    lstItems.Add(item);
                }
                else
                {
                    // As a modification, the surcharge follows the same sign rule as rounding,
                    // inverted on credit notes.
                    decimal recargoConSigno = factura.RecargoConSigno;
                    if (GetDocumentGeneralType(factura) == (int)FacturaSelectionData.TipoDocumento.NotaCredito)
                        recargoConSigno *= -1;

                    Modifications m = new Modifications()
                    {
                        Reason = "Recargo",
                        Amount = Math.Abs(Decimal.ToDouble(Math.Round(factura.Recargo, 2))),
                        AmountType = 1,
                        Type = recargoConSigno > 0 ? 2 : 1
                    };

                    otherModifications.Add(m);
                }
            }

            //Generamos los tributos de los impuestos internos
            List<Tribute> tributes = new List<Tribute>();
            // Internal tax is summed over factura.Lineas, not LineasReales. For example, a line of
            // 200 with ImpuestoInterno 10 adds 200 × 0.10 = 20 to amount and 200 to
            // amountAffected. Lines without internal tax are ignored.
            double amount = Convert.ToDouble(factura.Lineas.Where(x => x.ImpuestoInterno > 0).Sum(x => x.ImporteLineaDescIncludios * (x.ImpuestoInterno / 100)));
            if (amount > 0)
            {
                double amountAffected = Convert.ToDouble(factura.Lineas.Where(x => x.ImpuestoInterno > 0).Sum(x => x.ImporteLineaDescIncludios));
                tributes.Add(
                    new Tribute()
                    {
                        amount = amount,
                        amountAffected = amountAffected,
                        amountType = 1,
                        tributeId = 29, //Objetos suntuarios = 29
                        comment = "Objetos suntuarios"
                    }
                    );
            }

            // Each non-voucher payment adds one note to both the request comment and
            // factura.Observaciones. Card payments show amount, card name and instalments.
            // sellConditionList stays empty here.
            List<SellCondition> sellConditionList = new List<SellCondition>();
            foreach (FacturaMedioPagoSelectionData fp in factura.MediosPagoSinVale)
            {
                if (fp.TipoMedioPago == TipoMPago.TarjetaCredito)
                {
                    observacionesFacturante += string.Format(" *** Pago Tarjeta: ${0} {1} {2} Cuota/s", fp.Monto, fp.TarjetaNombre, fp.TarjetaCreditoCuotas);
                    // factura.Observaciones is changed on the caller's object, so every call
                    // appends the payment notes again.
                    factura.Observaciones += string.Format(" *** Pago Tarjeta: ${0} {1} {2} Cuota/s", fp.Monto, fp.TarjetaNombre, fp.TarjetaCreditoCuotas);
                }
                else
                {
                    observacionesFacturante += string.Format(" *** Pago {0}: ${1}", fp.TipoMedioPagoCodigo, fp.Monto);
                    factura.Observaciones += string.Format(" *** Pago {0}: ${1}", fp.TipoMedioPagoCodigo, fp.Monto);
                }

                observacionesFacturante += "<br>";
                factura.Observaciones += Environment.NewLine;
            }

            // The bonified interest note is added only when there is interest and no surcharge.
            decimal totalInteres = factura.GetTotalInteresesPlanesPago();
            if (totalInteres > 0 && factura.Recargo == 0)
            {
                observacionesFacturante += "<br>" + string.Format("** INTERES BONIFICADO {0:C2} **", totalInteres) + "<br>";
                factura.Observaciones += Environment.NewLine + string.Format("** INTERES BONIFICADO {0:C2} **", totalInteres) + Environment.NewLine;
            }

            // A document without a customer uses id 0, which GetMailCliente answers with an empty
            // string. Any address that fails IsValidEmail becomes null, which removes both the
            // receiver's mail and the delivery settings.
            string mailCliente = GetMailCliente(factura.IDCliente ?? 0);
            if (!StringUtils.IsValidEmail(mailCliente)) { mailCliente = null; }

            // The header always starts on POS_CAE. contingencyDetail is the list loaded by
            // InitDataCAEA, so every request reports the local counters to the API.
            RequestFirma requestFirma = new RequestFirma()
            {
                header = new Header
                {
                    documentType = GetDocumentType(factura),
                    documentGeneralType = GetDocumentGeneralType(factura),
                    detail = new Detail
                        {
                            pos = Int32.Parse(POS_CAE),
                            Dates = new List<DatesDocument>()
                        {
                            new DatesDocument()
                            {
                                // In the custom format "yyyy/MM/dd", the '/' is replaced by the
                                // current culture's date separator, so the sent date text depends
                                // on the machine's culture.
                                DateType = 1,
                                DateTime = DateTime.Now.ToString("yyyy/MM/dd")
                            }
                        },
                            comments = observacionesFacturante,
                            sellCondition = sellConditionList

                        },
                    receiver = !StringUtils.IsNullOrWhiteSpace(factura.Cliente) ? new Receiver
                        { documentType = ConvertTipoDocumentoCliente(factura.ClienteIDTipoDocIdentidad, factura.ClienteRUT), documentNumber = StringUtils.IsNullOrEmpty(factura.ClienteRUT) ? StringUtils.LimitMaxLength(factura.ClienteNroDocumentoAsNumber,11,true) : factura.ClienteRUT.Replace("-", ""), businessName = factura.Cliente, taxTreatment = StringUtils.IsNullOrEmpty(factura.ClienteRUT) ? 4 : 1, Mails = StringUtils.IsNullOrEmpty(mailCliente) ? null : new List<MailReceiver>() { new MailReceiver() { Mail = mailCliente, RoleId = 1 } } } : null,
                    address = null,
                    identification = identifications,
                    otherAssociations = otherAssociations,
                    fiscalAssociations = fiscalAssociations,
                    modifications = otherModifications,
                    tributes = tributes,
                    settings = StringUtils.IsNullOrEmpty(mailCliente) ? null : new EFacturaFacturante.Settings() { deliveryDetails = new DeliveryDetails() { Method = new List<MethodDelivery>() { new MethodDelivery() { DeliveryMethod = 2 } } } }
                },
                items = lstItems,
                contingencyDetail = lstLastCAEA
            };

            return requestFirma;
        }

        /// <summary>
        /// Builds, logs and posts one document, and on success stores the contingency counters
        /// returned by the API. A transport failure other than HTTP 400 is turned into a locally
        /// numbered CAEA document instead of an exception.
        /// </summary>
        public ResponseFirmaDocuments FirmarFacturaFacturante(string token, FacturaSelectionData factura)
        {
            // Only the branch that keeps negative lines out of items is used.
            bool enviarItemsNegativos = false; //Pensando a futuro se acordó que no se hace más.

            // The list is declared outside the try so that the WebException handler can queue the
            // already built request.
            List<RequestFirma> lstReqFirma = new List<RequestFirma>();

            try
            {
                LogHelper.LogFacturacionMessage("Facturante: Generando JSON Factura");

                RequestFirma requestFirma = CreateRequestFirma(factura, enviarItemsNegativos, recargoComoItemParam);

                lstReqFirma.Add(requestFirma);

                LogHelper.LogFacturacionMessage("Facturante: JSON Factura Generado");

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringUtils.FormatString("{0}ElectronicDocument/", URL_WS));

                request.Timeout = TimeOutFacturacion;
                request.ContentType = "application/json";

                request.Headers["Authorization"] = StringUtils.FormatString("Bearer {0}", token);
                request.Method = "POST";

                // Each request and each response is appended to a daily text file in a fixed local
                // folder, which is created when it is missing.
                string ruta = @"C:\mileLio_Files\Logs\Facturante\";
                if (!Directory.Exists(ruta))
                {
                    Directory.CreateDirectory(ruta);
                }

                //Parseo requestFirma a Json para Request
                using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    string requestFirmaJson = Newtonsoft.Json.JsonConvert.SerializeObject(lstReqFirma);
                    File.AppendAllText(ruta + StringUtils.FormatString("Facturante_Request_{0:MM_dd_yyyy}.txt", DateTime.Today), StringUtils.FormatString("Factura ID{0}\r\n {1}\r\n", factura.ID, requestFirmaJson));

                    streamWriter.Write(requestFirmaJson);
                }

                var facturaFirmada = "";

                // GetResponse throws WebException for timeouts, connection failures and
                // non-success status codes. All of these reach the fallback handler below.
                using (StreamReader streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    facturaFirmada = streamReader.ReadToEnd();

                    File.AppendAllText(ruta + StringUtils.FormatString("Facturante_Response_{0:MM_dd_yyyy}.txt", DateTime.Today), StringUtils.FormatString("Factura ID{0} - {2}\r\n {1}\r\n", factura.ID, facturaFirmada, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")));
                }

                Response responseData = JsonConvert.DeserializeObject<Response>(facturaFirmada);

                // Same success rule as RequestAPI. Here the exception is not a WebException, so it
                // is rethrown without a CAEA fallback.
                if (responseData.response.documents?.FirstOrDefault()?.fiscalData?.fullNumber == null
                    || responseData.response.documents?.FirstOrDefault()?.accessData == null)
                {
                    throw new Exception(string.Format("Error al firmar el documento {0} - {1}", factura.ID, responseData.response.documents?.FirstOrDefault()?.fiscalData?.governmentMessage));
                }

                //Guardar en la BD el LastNumber
                var contingencyPos = responseData.response.contingencyData?.contingencyDetail?.FirstOrDefault();

                // Only the first contingency entry is stored. A response without contingency data
                // leaves the local counters unchanged.
                if (contingencyPos != null)
                {
                    SaveLastNumberCAEA(responseData.response.contingencyData.contingencyDetail?.FirstOrDefault().contingencyPos, factura.IDSucursal, Int32.Parse(POS_CAEA));
                }
                else
                {
                    LogHelper.LogFacturacionMessage("*** No se recibieron datos de contingencia para sincronizar");
                }

                return responseData.response;
            }
            catch (WebException webEx)
            {
                // Any WebException except HTTP 400, including a timeout or a refused connection,
                // leads to CAEA numbering with an "E2" reason. A 400 throws inside
                // GetErrorExceptionWeb and skips the fallback.
                string responseFacturaFirmada = GetErrorExceptionWeb(webEx, factura.ID);
                return CreateAndSaveDocumentCAEA(lstReqFirma, factura, "E2 - Error al intentar firmar por CAE: " + responseFacturaFirmada);
            }
            catch (Exception e)
            {
                // Failures from building the request, writing the logs or validating the response
                // are rethrown without a fallback.
                LogHelper.LogFacturacionMessage("Facturante: ERROR GENERAL EX: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Turns a WebException into a message that includes the status code and response body when
        /// present, and a URL hint for DNS failures. It throws instead of returning on HTTP 400.
        /// </summary>
        private string GetErrorExceptionWeb(WebException webEx, long? idFactura)
        {
            LogHelper.LogFacturacionMessage("Facturante: ERROR WEB EX: " + webEx.Message);

            var exceptionDetail = webEx.Message + Environment.NewLine;
            HttpStatusCode statusCode = 0;

            if (webEx.Response != null)
            {
                // The response is disposed after its body has been read.
                using (var response = webEx.Response)
                {
                    var httpResponse = (HttpWebResponse)response;
                    statusCode = httpResponse.StatusCode;
                    exceptionDetail += StringUtils.FormatString("Error Code {0}", httpResponse.StatusCode);
                    using (Stream data = response.GetResponseStream())
                    using (var sr = new StreamReader(data))
                    {
                        var exceptionMessage = sr.ReadToEnd();
                        exceptionDetail += Environment.NewLine + exceptionMessage;
                    }
                }
            }

            // The document ID is added only when one is given. The queue sync passes null to the
            // token request.
            string strResponse = idFactura.HasValue ? string.Format("Error al firmar el documento {0} - {1}", idFactura, exceptionDetail) : exceptionDetail;

            if (webEx.Status == WebExceptionStatus.NameResolutionFailure)
                strResponse += Environment.NewLine + "Verificar la URL de la API de Facturante";

            // Because of this throw, a 400 on the token request or on signing never yields a CAEA
            // document, and the error propagates to FirmarFactura's caller.
            if (statusCode == HttpStatusCode.BadRequest)
            {
                //Antes no hacíamos lógica para BadRequest pero Facturante nos pidió esta lógica porque cuando firmaban Nota Crédito la misma gatillo un 400 pero firmo OK
                throw new Exception(strResponse, webEx);
            }

            return strResponse;
        }

        /// <summary>
        /// Numbers a document offline from the stored counter for its pair, queues the request JSON
        /// and returns a response shaped like a live one, with pendienteEnvio set to 1. It throws a
        /// BusinessException when any counter, authorization row or valid window is missing.
        /// </summary>
        private ResponseFirmaDocuments CreateAndSaveDocumentCAEA(List<RequestFirma> lstReqFirma, FacturaSelectionData factura, string error)
        {
            // An empty counter list means no successful online signature has stored counters yet,
            // so the first document of a point of sale can never be issued offline.
            if (!lstLastCAEA.Any())
            {
                throw new Exception(StringUtils.FormatString("Error al firmar por primera vez un CAE. {0}", error));
            }

            LogHelper.LogFacturacionMessage(StringUtils.FormatString("Facturante: Intentando Firmar por CAEA. Motivo: {0}", error));

            AuthotizationDataCAEA authotizationDataCAEA = null;
            // Counters exist, but none for this document's type pair.
            if (lastNumberCAEA == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se encontró número de CAEA para emitir la factura {0}. Error Interno de CAE:{1}", factura.ID, error), ExceptionType.SERVIDOR_LOGICA);
            }

            // The authorization row is read again, here for the prefix, the last number and both
            // period windows.
            authotizationDataCAEA = GetAuthotizationDataCAEA(documentTypeCAEA, generalDocumentType, Int32.Parse(POS_CAEA));
            if (authotizationDataCAEA == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se encontró número de CAEA para emitir la factura {0}.", factura.ID), ExceptionType.SERVIDOR_LOGICA);
            }
            string authorizationCode = null;

            // Today must fall within the current window, or else within the next. If the current
            // window ended yesterday and the next starts today, the next code is used. A null next
            // window never matches, so the method throws when the current one has expired.
            if (DateTime.Today >= authotizationDataCAEA.validFromCurrent && DateTime.Today <= authotizationDataCAEA.validFromThruCurrent)
            {
                authorizationCode = authotizationDataCAEA.authorizationCodeCurrent;
            }
            else if (DateTime.Today >= authotizationDataCAEA.validFromNext && DateTime.Today <= authotizationDataCAEA.validFromThruNext)
            {
                authorizationCode = authotizationDataCAEA.authorizationCodeNext;
            }
            if (authorizationCode == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se encontró Authorization Code para el periodo actual. Factura {0}.", factura.ID), ExceptionType.SERVIDOR_LOGICA);
            }

            // The number is the stored LastNumber plus one. With LastNumber 41 the document gets
            // 42, and the full number and QR below use 42 as well.
            lstReqFirma.First().header.detail.authorizedNumber = Convert.ToInt32(authotizationDataCAEA.LastNumber) + 1;
            lstReqFirma.First().header.detail.fiscalAuthorizationCode = authorizationCode;
            lstReqFirma.First().header.detail.contingencyReason = error;
            // Contingency documents are issued on the CAEA point of sale, not on POS_CAE.
            lstReqFirma.First().header.detail.pos = Int32.Parse(POS_CAEA);

            // Existence is checked before the save, because SaveDocumentoPendiente creates the
            // row, and the answer decides whether the counter moves.
            bool existCFEPendienteEnvio = IsFacturaPendieenteEnvio(factura.ID);
            SaveDocumentoPendiente(lstReqFirma, error, factura.ID);

            // The stored counter only moves for a new pending row. Re-issuing a document that is
            // already queued reuses the same number instead of consuming a new one.
            // CheckAndDeleteFacturaPendiente undoes the increment when a queued row holding the
            // last number is removed.
            if (!existCFEPendienteEnvio) //Si no existía la factura solo incremento el número. Si existe la envío pendiente solo actualizo la info.
                IncrementNumberCAEA(lastNumberCAEA, factura.IDSucursal, Int32.Parse(POS_CAEA));

            // The QR fields come from this document. fecha is today at midnight, cuit comes from
            // the branch's NroRegImpositivoSucursal after QuitSpaces_Dots_Dash, tipoDocRec is -1
            // when there is no receiver, and nroDocRec must parse as a long, otherwise Convert
            // throws FormatException.
            GenerateQR dataGenerarQR = new GenerateQR()
            {
                ver = 1,
                fecha = DateTime.Today.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"),
                cuit = Convert.ToInt64(factura.NroRegImpositivoSucursal.QuitSpaces_Dots_Dash()),
                ptoVta = Convert.ToInt32(authotizationDataCAEA.Prefix),
                tipoCmp = ConvertDocumentTypeToTipoComprobanteAFIP(documentTypeCAEA, generalDocumentType),
                nroCmp = Convert.ToInt32(authotizationDataCAEA.LastNumber) + 1,
                importe = Decimal.ToDouble(factura.TotalFinalIVAIncl),
                moneda = ConvertCodigoMonedaToMonedaAFIP(factura.MonedaCodigo),
                ctz = 1,
                tipoDocRec = ConvertDocumentTypeToTipoDocRecAFIP(lstReqFirma.First().header.receiver != null ? lstReqFirma.First().header.receiver.documentType : -1),
                nroDocRec = lstReqFirma.First().header.receiver != null ? Convert.ToInt64(lstReqFirma.First().header.receiver.documentNumber) : 0,
                tipoCodAut = "A",
                codAut = Convert.ToInt64(authorizationCode)
            };

            // The QR payload is JSON, UTF-8 encoded in Base64 and placed in the p query parameter
            // of the fiscal QR URL.
            string jsonFacturaId = Newtonsoft.Json.JsonConvert.SerializeObject(dataGenerarQR);
            string urlQR = StringUtils.FormatString("{0}?p={1}", "https://www.afip.gob.ar/fe/qr/", Base64Encode(jsonFacturaId));

            // The fabricated response goes through the same mapping in FirmarFactura as a live
            // one. Its fullNumber parses into Serie and Numero, and its expiry is formatted
            // dd/MM/yyyy.
            ResponseFirmaDocuments response = new ResponseFirmaDocuments()
            {
                pendienteEnvio = 1,
                documents = new List<Document>
                {
                    new Document()
                    {
                        // The id 3 matches the Firmado branch of ConvertToMileLioEstado. The
                        // Pendiente state comes from pendienteEnvio instead.
                        state = new State() { id = 3, state = "AUTHORIZED" },
                        fiscalData = new FiscalData()
                        {
                            fullNumber = ConvertToFullNumber(authotizationDataCAEA.Prefix, authotizationDataCAEA.LastNumber + 1, documentTypeCAEA, generalDocumentType),
                            fiscalAuthorizationMode = "CAEA",
                            nationalAuthorizationCode = DateTime.Today >= authotizationDataCAEA.validFromCurrent && DateTime.Today <= authotizationDataCAEA.validFromThruCurrent ? authotizationDataCAEA.authorizationCodeCurrent : authotizationDataCAEA.authorizationCodeNext,
                            nationalAuthorizationCodeExpires = DateTime.Today >= authotizationDataCAEA.validFromCurrent && DateTime.Today <= authotizationDataCAEA.validFromThruCurrent ? authotizationDataCAEA.validFromThruCurrent.ToString("dd/MM/yyyy") : authotizationDataCAEA.validFromThruNext?.ToString("dd/MM/yyyy")
                        },
                        accessData = new AccessData()
                        {
                            qrUrl = null, pdfUrl = null, fiscalQrUrl = urlQR
                        }
                    }
                }
            };

            return response;
        }

        /// <summary>
        /// Crea el registro cundo hay CAEA con estado pendiente
        /// </summary>
        /// <param name="lstReqFirma"></param>
        /// <param name="mensajeError"></param>
        /// <param name="idFactura"></param>
        private void SaveDocumentoPendiente(List<RequestFirma> lstReqFirma, string mensajeError, long idFactura)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // Upsert keyed by document ID. A second contingency attempt for the same document
                // replaces the JSON and message instead of adding a row.
                using (SqlCommand cmd = new SqlCommand("IF NOT EXISTS(SELECT 1 FROM ENVIO_PENDIENE_FACTURANTE WHERE ID_DOCUMENTO=@idDocument) " +
                                                                    " INSERT INTO dbo.ENVIO_PENDIENE_FACTURANTE (ID_DOCUMENTO,XML_GENERADO,Estado,Mensaje) VALUES (@idDocument,@jsonRequest,@estado, @mensaje)  " +
                                                                                                                "else " +
                                                                    " UPDATE ENVIO_PENDIENE_FACTURANTE SET  XML_GENERADO=@jsonRequest,Estado=@estado,Mensaje=@mensaje WHERE ID_DOCUMENTO=@idDocument", conn))
                {
                    cmd.Parameters.AddWithValue("@idDocument", idFactura);
                    cmd.Parameters.AddWithValue("@jsonRequest", Newtonsoft.Json.JsonConvert.SerializeObject(lstReqFirma));
                    cmd.Parameters.AddWithValue("@estado", EstadoCFE.PENDIENTE_FIRMA);
                    cmd.Parameters.AddWithValue("@mensaje", mensajeError);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }

            }
        }

        /// <summary>
        /// Verifica en la BD si existe un CFE pendiente de envío y la actualiza en vez de crear una nueva. El enfoque está en que el número de CAEA se incrementa y el trozo final del Hash (Checksum) cambia.
        /// </summary>
        /// <param name="idFactura"></param>
        /// <returns></returns>
        private bool IsFacturaPendieenteEnvio(long idFactura)
        {
            // True only when exactly one row exists. No row, or an unexpected duplicate, gives
            // false.
            int cantidad = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM ENVIO_PENDIENE_FACTURANTE WHERE  ID_DOCUMENTO=@idDocument";
                command.Parameters.AddWithValue("@idDocument", idFactura);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        cantidad = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
                    }
                    return cantidad == 1;
                }
            }
        }

        /// <summary>
        /// Obtiene los registros de ENVIO_PENDIENE_FACTURANTE que están en estado pendiente
        /// </summary>
        /// <param name="includeOtherSucursales"></param>
        /// <returns></returns>
        private List<EFacturaFacturante.ENVIO_PENDIENE_FACTURANTE> GetDocumentosPendientesASincronizar(bool includeOtherSucursales)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                // The OR 1=2 clause is always false, so by default only documents issued by this
                // branch and in pending state are returned.
                command.CommandText = "SELECT   ENVIO_PENDIENE_FACTURANTE.ID_DOCUMENTO" +
                                            ",ENVIO_PENDIENE_FACTURANTE.XML_GENERADO" +
                                            ",ENVIO_PENDIENE_FACTURANTE.Estado" +
                                            ",ENVIO_PENDIENE_FACTURANTE.Mensaje" +
                                    " FROM ENVIO_PENDIENE_FACTURANTE " +
                                   " inner join Documento on documento.ID_Documento = ENVIO_PENDIENE_FACTURANTE.ID_DOCUMENTO" +
                                   " WHERE ENVIO_PENDIENE_FACTURANTE.Estado=@Estado" +
                                    " and (Documento.ID_Sucursal_Emision=@ID_SUCURSAL OR 1=2)";

                if (includeOtherSucursales)
                {
                    // For the full sync, the OR branch also admits documents from any branch dated
                    // more than one day before the current server time.
                    command.CommandText = command.CommandText.Replace("1=2", "Documento.Fecha_Documento< GETDATE() -1");
                }

                command.Parameters.AddWithValue("@ID_SUCURSAL", posiPoint.IDSucursal);
                command.Parameters.AddWithValue("@Estado", EstadoCFE.PENDIENTE_FIRMA);

                var listado = new List<ENVIO_PENDIENE_FACTURANTE>();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The reads assume ID_DOCUMENTO is bigint and Estado is int. A different
                        // column type throws InvalidCastException.
                        long ID_Documento = reader.IsDBNull(0) ? 0 : reader.GetInt64(0);
                        string JSON_ID_DOCUMENTO = reader.IsDBNull(1) ? "" : reader.GetString(1);
                        int Estado = reader.IsDBNull(2) ? 0 : reader.GetInt32(2);
                        string Mensaje = reader.IsDBNull(3) ? "" : reader.GetString(3);

                        ENVIO_PENDIENE_FACTURANTE envio = new ENVIO_PENDIENE_FACTURANTE() { ID_Documento = ID_Documento, JSON = JSON_ID_DOCUMENTO, Estado = Estado, Mensaje = Mensaje };
                        listado.Add(envio);
                    }

                    return listado;
                }
            }
        }

        /// <summary>
        /// Stores the counters and authorization windows returned by the API, one row for each
        /// accepted document type pair of the given point of sale. Rows for other pairs are
        /// skipped.
        /// </summary>
        private void SaveLastNumberCAEA(ContingencyPos contingencyPos, long idSucursal, int posNumero)
        {
            //Factura
            //Nota Crédito
            //eTicket
            //Nota Cred de eTicket

            int[] doctTypes = new int[] { 1, 3 };
            // Only document types 1 and 3 combined with general types 1 and 2 are stored, which
            // gives at most four rows. These are the pairs ConvertToFullNumber can format.
            int[] generaldoctTypes = new int[] { 1, 2 };

            var lasNumbers = contingencyPos.lastNumbers;
            lasNumbers = lasNumbers.Where(x => doctTypes.Contains(x.documentType) && generaldoctTypes.Contains(x.generalType)).ToList();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // The batch has no ELSE, so a missing row is inserted and then the UPDATE runs
                // anyway. Either way the row ends with the API's values, and ID_Sucursal is
                // written only on insert.
                var sqlQuery = "IF NOT EXISTS(SELECT 1 FROM Facturante_Contingency_Data WHERE POSId = @POSId AND DocumentType = @DocumentType AND GeneralType = @GeneralType) " +
                                " INSERT INTO Facturante_Contingency_Data (POSId, ID_Sucursal,DocumentType,GeneralType,Prefix,LastNumber,AuthorizationCode_Current,ValidFrom_Current,ValidThru_Current,AuthorizationCode_Next,ValidFrom_Next,ValidThru_Next) VALUES (@POSId,@ID_Sucursal,@DocumentType,@GeneralType,@Prefix,@LastNumber,@AuthorizationCode_Current,@ValidFrom_Current,@ValidThru_Current,@AuthorizationCode_Next,@ValidFrom_Next,@ValidThru_Next)" +
                                " UPDATE Facturante_Contingency_Data " +
                                           " SET Prefix = @Prefix," +
                                           " LastNumber=@LastNumber," +
                                           " AuthorizationCode_Current=@AuthorizationCode_Current," +
                                           " ValidFrom_Current=@ValidFrom_Current," +
                                           " ValidThru_Current=@ValidThru_Current," +
                                           " AuthorizationCode_Next=@AuthorizationCode_Next," +
                                           " ValidFrom_Next=@ValidFrom_Next," +
                                           " ValidThru_Next=@ValidThru_Next," +
                                           " Fecha_Modificacion=GETDATE() " +
                                           " WHERE  POSId = @POSId AND DocumentType = @DocumentType AND GeneralType = @GeneralType";

                // The single connection is opened and closed around each command, one row at a
                // time, with no transaction, so a failure part way leaves the earlier rows
                // updated.
                foreach (LastNumber lastNumber in lasNumbers)
                {
                    using (SqlCommand cmd = new SqlCommand(sqlQuery, conn))
                    {
                        cmd.Parameters.AddWithValue("@POSId", posNumero);
                        cmd.Parameters.AddWithValue("@ID_Sucursal", idSucursal);
                        cmd.Parameters.AddWithValue("@DocumentType", lastNumber.documentType);
                        cmd.Parameters.AddWithValue("@GeneralType", lastNumber.generalType);
                        cmd.Parameters.AddWithValue("@Prefix", contingencyPos.prefix);
                        cmd.Parameters.AddWithValue("@LastNumber", lastNumber.lastNumber);
                        // currentPeriod must be present and both of its dates must parse. A
                        // missing nextPeriod is stored as NULL.
                        cmd.Parameters.AddWithValue("@AuthorizationCode_Current", contingencyPos.currentPeriod.authorizationCode);
                        cmd.Parameters.AddWithValue("@ValidFrom_Current", DateTime.Parse(contingencyPos.currentPeriod.validFrom));
                        cmd.Parameters.AddWithValue("@ValidThru_Current", DateTime.Parse(contingencyPos.currentPeriod.validThru));
                        cmd.Parameters.AddWithValue("@AuthorizationCode_Next", contingencyPos.nextPeriod == null ? (object)DBNull.Value : contingencyPos.nextPeriod.authorizationCode);
                        cmd.Parameters.AddWithValue("@ValidFrom_Next", contingencyPos.nextPeriod != null ? DateTime.Parse(contingencyPos.nextPeriod.validFrom) : (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@ValidThru_Next", contingencyPos.nextPeriod != null ? DateTime.Parse(contingencyPos.nextPeriod.validThru) : (object)DBNull.Value);

                        conn.Open();
                        cmd.ExecuteNonQuery();
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Advances the stored counter for the pair in lastNumberCAEA by one step.
        /// </summary>
        private void IncrementNumberCAEA(ContingencyDetail lastNumberCAEA, long idSucursal, int posNumero)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                var sqlQuery = "UPDATE Facturante_Contingency_Data " +
                                           " SET LastNumber=@LastNumber," +
                                           " Fecha_Modificacion=GETDATE() " +
                                           " WHERE  POSId = @POSId AND DocumentType = @DocumentType AND GeneralType = @GeneralType";

                using (SqlCommand cmd = new SqlCommand(sqlQuery, conn))
                {
                    cmd.Parameters.AddWithValue("@POSId", posNumero);
                    // The new value is computed from the in-memory counter, not from the table. A
                    // counter of 41 is written as 42 even if the row changed after InitDataCAEA
                    // read it.
                    cmd.Parameters.AddWithValue("@LastNumber", lastNumberCAEA.lastNumber + 1);
                    cmd.Parameters.AddWithValue("@DocumentType", lastNumberCAEA.documentType);
                    cmd.Parameters.AddWithValue("@GeneralType", lastNumberCAEA.generalDocumentType);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Steps the stored counter back by one inside SQL, so the change is relative to whatever
        /// the row holds when the update runs.
        /// </summary>
        private void DecrementNumberCAEA(int documentType, int generalDocumentType, int posNumero)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                var sqlQuery = "UPDATE Facturante_Contingency_Data " +
                                           " SET LastNumber= LastNumber -1," +
                                           " Fecha_Modificacion=GETDATE() " +
                                           " WHERE  POSId = @POSId AND DocumentType = @DocumentType AND GeneralType = @GeneralType";

                using (SqlCommand cmd = new SqlCommand(sqlQuery, conn))
                {
                    cmd.Parameters.AddWithValue("@POSId", posNumero);
                    cmd.Parameters.AddWithValue("@DocumentType", documentType);
                    cmd.Parameters.AddWithValue("@GeneralType", generalDocumentType);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion FirmarFactura

        
        public bool FirmadorRangoCAEsPorInstalacion()
        {
            return false;
        }

        public void MarcarFacturaParaNoFirmar(long iD)
        {
            //No soporta volver a no firmar
        }

        #endregion Métodos Públicos

        #region Métodos Privados

        /// <summary>
        /// A return document is a credit note. Everything else is a factura.
        /// </summary>
        private int GetDocumentGeneralType(FacturaSelectionData factura)
        {
            return !factura.TipoDocumentoEsDevolucion ? (int)FacturaSelectionData.TipoDocumento.Factura : (int)FacturaSelectionData.TipoDocumento.NotaCredito;
        }

        /// <summary>
        /// A document with a tax registration number is an eFactura. Without one it is an eTicket.
        /// </summary>
        private int GetDocumentType(FacturaSelectionData factura)
        {
            return !StringUtils.IsNullOrEmpty(factura.NumRegImpositivo) ? (int)FacturaSelectionData.SubTipoDocumento.eFactura : (int)FacturaSelectionData.SubTipoDocumento.eTicket;
        }

        /// <summary>
        /// Formats the full number from prefix and number. Prefix "0005", number 42, documentType 3
        /// and general type 1 give "FB 0005-42". Any pair other than the four handled throws
        /// BusinessException.
        /// </summary>
        private string ConvertToFullNumber(string prefix, long lastNumber, int documentType, int generalDocumentType)
        {
            if (documentType == 1 && generalDocumentType == 1)
            {
                return StringUtils.FormatString("FA {0}-{1}", prefix, lastNumber);
            }
            else if (documentType == 1 && generalDocumentType == 2)
            {
                return StringUtils.FormatString("NCA {0}-{1}", prefix, lastNumber);
            }
            else if (documentType == 3 && generalDocumentType == 1)
            {
                return StringUtils.FormatString("FB {0}-{1}", prefix, lastNumber);
            }
            else if (documentType == 3 && generalDocumentType == 2)
            {
                return StringUtils.FormatString("NCB {0}-{1}", prefix, lastNumber);
            }
            else
            {
                throw new BusinessException("La serie y/o número de CAEA no estan cargados", ExceptionType.SERVIDOR_LOGICA);
            }
        }

        private string GetPOSFacturaAnulacion(int tipoDocCFE)
        {
            switch (tipoDocCFE)
            {
                case (int)TipoComprobanteFiscal.eTipoCFE.CAE_eFactura:
                    return POS_CAE;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAE_NotaCreditoEfactura:
                    return POS_CAE;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAE_eTicket:
                    return POS_CAE;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAE_NotaCreditoE_Ticket:
                    return POS_CAE;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAEA_eFactura:
                    return POS_CAEA;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAEA_NotadeCreditoeFactura:
                    return POS_CAEA;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAEA_eTicket:
                    return POS_CAEA;
                case (int)TipoComprobanteFiscal.eTipoCFE.CAEA_NotaCreditoE_Ticket:
                    return POS_CAEA;
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Tipo de CFE {0} no esperado", tipoDocCFE));
            }
        }

        /// <summary>
        /// Returns every counter row of the point of sale, or an empty list when there are none,
        /// never null.
        /// </summary>
        private List<ContingencyDetail> GetLastNumberCAEA(int posNumero)
        {
            LogHelper.LogFacturacionMessage("Facturante: GetLastNumberCAEA");
            List<ContingencyDetail> lastNumberCAEA = new List<ContingencyDetail>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "SELECT LastNumber,DocumentType,GeneralType FROM Facturante_Contingency_Data WHERE  POSId = @POSId";
                command.Parameters.AddWithValue("@POSId", posNumero);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The columns must be bigint for GetInt64. Values are narrowed with
                        // Convert.ToInt32, which throws OverflowException above int range.
                        long lastNumber = reader.IsDBNull(0) ? 0 : reader.GetInt64(0);
                        long documentType = reader.IsDBNull(1) ? 0 : reader.GetInt64(1);
                        long generalDocumentType = reader.IsDBNull(2) ? 0 : reader.GetInt64(2);

                        ContingencyDetail lastNumberCae = new ContingencyDetail { lastNumber = Convert.ToInt32(lastNumber), documentType = Convert.ToInt32(documentType), generalDocumentType = Convert.ToInt32(generalDocumentType) };
                        lastNumberCAEA.Add(lastNumberCae);
                    }

                    LogHelper.LogFacturacionMessage(
                    StringUtils.FormatString("Facturante: Fin GetLastNumberCAEA: {0}", lastNumberCAEA));
                    return lastNumberCAEA;
                }
            }
        }

        /// <summary>
        /// Returns the first row for the point of sale and type pair, or null when there is none.
        /// </summary>
        private AuthotizationDataCAEA GetAuthotizationDataCAEA(int documentType, int generalDocumentType, int posNumero)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "SELECT Prefix,LastNumber,AuthorizationCode_Current,ValidFrom_Current,ValidThru_Current,AuthorizationCode_Next,ValidFrom_Next,ValidThru_Next FROM Facturante_Contingency_Data WHERE  POSId = @POSId AND DocumentType = @DocumentType AND GeneralType = @GeneralType";
                command.Parameters.AddWithValue("@POSId", posNumero);
                command.Parameters.AddWithValue("@DocumentType", documentType);
                command.Parameters.AddWithValue("@GeneralType", generalDocumentType);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        string Prefix = reader.IsDBNull(0) ? null : reader.GetString(0);
                        long lastNumber = reader.IsDBNull(1) ? 0 : reader.GetInt64(1);
                        string authorizationCodeCurrent = reader.IsDBNull(2) ? null : reader.GetString(2);
                        // Both current-window dates are read without a null check, so a NULL in
                        // either throws SqlNullValueException.
                        DateTime validFromCurrent = reader.GetDateTime(3);
                        DateTime validFromThruCurrent = reader.GetDateTime(4);
                        string authorizationCodeNext = reader.IsDBNull(5) ? null : reader.GetString(5);
                        DateTime? validFromNext = reader.IsDBNull(6) ? (DateTime?)null : reader.GetDateTime(6);
                        DateTime? validFromThruNext = reader.IsDBNull(7) ? (DateTime?)null : reader.GetDateTime(7);

                        return new AuthotizationDataCAEA()
                        {
                            Prefix = Prefix,
                            LastNumber = lastNumber,
                            authorizationCodeCurrent = authorizationCodeCurrent,
                            validFromCurrent = validFromCurrent,
                            validFromThruCurrent = validFromThruCurrent,
                            authorizationCodeNext = authorizationCodeNext,
                            validFromNext = validFromNext,
                            validFromThruNext = validFromThruNext
                        };
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Counts queued rows with Estado 0 across all branches. An empty table gives 0.
        /// </summary>
        public int GetCantidadFacturasPendientes(Action<string> ReplicationStatusCallBack = null, bool mostrarInfoEmpresa = false)
        {
            try
            {
                //Estado =0 Pendiente
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    SqlCommand command = conn.CreateCommand();
                    command.CommandText = "SELECT count(*) from ENVIO_PENDIENE_FACTURANTE where Estado=@Estado ";
                    command.Parameters.AddWithValue("@Estado", 0);
                    int cantidad = 0;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            cantidad = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
                        }
                        return cantidad;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Marks the document accepted in the queue and in CFE_DATA using two separate connections
        /// without a transaction. If the second update fails, the queue row is already accepted.
        /// </summary>
        public void UpdateEstadoFactura(long idDocumento)
        {
            //Actualizamos ENVIO_PENDIENE_FACTURANTE
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                // Rows that are already accepted are left as they are.
                command.CommandText = "UPDATE  ENVIO_PENDIENE_FACTURANTE SET Estado=@Estado where ID_DOCUMENTO=@ID_DOCUMENTO and Estado<>@Estado";
                command.Parameters.AddWithValue("@ID_DOCUMENTO", idDocumento);
                command.Parameters.AddWithValue("@Estado", EstadoCFE.ACEPTADO);
                command.ExecuteNonQuery();
            }
            //Actualizamos CFE_DATA
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                // CFE_DATA is updated whether or not the queue update changed a row.
                command.CommandText = "UPDATE  CFE_DATA SET Estado=@Estado where ID_DOCUMENTO=@ID_DOCUMENTO";
                command.Parameters.AddWithValue("@ID_DOCUMENTO", idDocumento);
                command.Parameters.AddWithValue("@Estado", EstadoCFE.ACEPTADO);
                command.ExecuteNonQuery();
            }
        }

        private string ConvertDocumentTypeToNombre(int documentType, int generalDocumentType)
        {
            if (documentType == 1 && generalDocumentType == 1)
            {
                return "CAEA_FA";
            }
            else if (documentType == 1 && generalDocumentType == 2)
            {
                return "CAEA_NCA";
            }
            else if (documentType == 3 && generalDocumentType == 1)
            {
                return "CAEA_FB";
            }
            else if (documentType == 3 && generalDocumentType == 2)
            {
                return "CAEA_NCB";
            }
            else
            {
                return null;
            }
        }

        public EstadoCFE? GetEstadoFactura(long iD)
        {
            return null;
        }

        /// <summary>
        /// Returns the customer's email in a lightly cleaned form, or "" for id 0, a missing row or
        /// a NULL column. The caller still checks the result with IsValidEmail.
        /// </summary>
        public string GetMailCliente(long idCliente)
        {
            if (idCliente == 0) { return ""; }
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "SELECT Email from Cliente where ID_Cliente=@idCliente ";
                command.Parameters.AddWithValue("@idCliente", idCliente);
                string mailCliente = "";
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        mailCliente = reader.IsDBNull(0) ? "" : reader.GetString(0);
                    }

                    try
                    {
                        // Addresses containing Ñ in either letter case, or ending in a dot, are
                        // dropped entirely.
                        if (mailCliente.ToUpper().Contains("Ñ")) { return ""; }
                        if (mailCliente.EndsWith(".")) { return ""; }
                        // Commas become dots and each ".." becomes one dot, in non-overlapping
                        // matches, so "a,,b" becomes "a..b" and then "a.b", while "a...b" becomes
                        // "a..b".
                        mailCliente = mailCliente.Replace(',', '.');
                        mailCliente = mailCliente.Replace("..", ".");
                        return mailCliente;
                    }
                    catch
                    {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// Maps the API state id. The CAEA fallback's fabricated id 3 lands on ACEPTADO. Any id
        /// other than 1 to 4 throws ErrorDeProgramacionException.
        /// </summary>
        private EstadoCFE ConvertToMileLioEstado(int estadoCFE)
        {
            switch (estadoCFE)
            {
                case 1: //authorized
                    return EstadoCFE.ACEPTADO;
                case 2: //authorized_from_external_emitter
                    return EstadoCFE.ACEPTADO;
                case 3: //authorized_previously
                    return EstadoCFE.ACEPTADO;
                case 4: //rejected
                    return EstadoCFE.RECHAZADO;
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Estado {0} no esperado por lo que no se puede covertir a mileLio", estadoCFE));
            }
        }

        /// <summary>
        /// Any non-blank CUIT wins and gives 1, whatever the stored document type is.
        /// </summary>
        private int ConvertTipoDocumentoCliente(long? tipoDocCliente, string CUIT)
        {
            if (!StringUtils.IsNullOrWhiteSpace(CUIT))
                return 1;

            // Without a CUIT, a null document type throws InvalidOperationException from .Value.
            // Types other than 1, 2 and 4 throw ErrorDeProgramacionException.
            switch (tipoDocCliente.Value)
            {
                case 1:
                    return 3; //Cédula
                case 2:
                    return 5; //Extranjeros
                case 4:
                    return 4; //Pasaporte
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Tipo de Documento {0} no esperado por lo que no se puede covertir a Facturante", tipoDocCliente.Value));
            }
        }

        /// <summary>
        /// A line whose text contains REDONDEO in any letter case and carries a 0 rate is sent as
        /// non-taxed instead of exempt.
        /// </summary>
        private int ConvertImpuestoToVAT(string textoLinea, double impuestoTasa)
        {
            if (textoLinea != null && textoLinea.ToUpper().Contains("REDONDEO") && impuestoTasa == 0)
                return 1; //No Gravado
            // The switch matches exact double values only, so 21 maps to 7 but 20.999 throws
            // ErrorDeProgramacionException.
            switch (impuestoTasa)
            {
                case 0:
                    return 2; //Exento
                case 2.5:
                    return 4; //Mínimo
                case 5:
                    return 5; //Básico
                case 10.5:
                    return 6; //Exports 1
                case 21:
                    return 7; //General
                case 27:
                    return 8; //Suntuario
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Tipo de Impuesto {0} no esperado por lo que no se puede covertir a Facturante", impuestoTasa));
            }
        }
        /// <summary>
        /// Has a case for every value ConvertTipoDocumentoCliente can return, plus -1, which the QR
        /// builder passes when the document has no receiver.
        /// </summary>
        private string ConvertDocumentTypeToTipoDocRecAFIP(int documentType)
        {
            switch (documentType)
            {
                case 1: //RUC
                    return "80";  //CUIT
                case 3: //Cédula de identidad de Uruguay
                    return "91";
                case 4: //Pasaporte
                    return "94";
                case 5: //Extranjeros
                    return "96";
                case -1: //Consumidor Final
                    return "99";  //"99 - Consumidor Final"
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("DocumentType en Receiver {0} no esperado por lo que no se puede covertir a AFIP", documentType));
            }
        }
        /// <summary>
        /// The match is case-sensitive, and both local currency codes map to the same QR currency.
        /// Any other code throws and stops the fallback.
        /// </summary>
        private string ConvertCodigoMonedaToMonedaAFIP(string codigoMoneda)
        {
            switch (codigoMoneda)
            {
                case "UYU":
                    return "PES";
                case "ARS":
                    return "PES";
                case "USD":
                    return "DOL";
                case "EUR":
                    return "060";
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Código de Moneda {0} no esperado por lo que no se puede covertir a AFIP", codigoMoneda));
            }
        }
        /// <summary>
        /// Returns null for any pair other than the four handled, and the QR payload then carries a
        /// null tipoCmp.
        /// </summary>
        private string ConvertDocumentTypeToTipoComprobanteAFIP(int documentType, int generalDocumentType)
        {
            if (documentType == 1 && generalDocumentType == 1)
            {
                return "1";
            }
            else if (documentType == 1 && generalDocumentType == 2)
            {
                return "3";
            }
            else if (documentType == 3 && generalDocumentType == 1)
            {
                return "6";
            }
            else if (documentType == 3 && generalDocumentType == 2)
            {
                return "8";
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Standard Base64 of the UTF-8 bytes, so the output can contain '+', '/' and '='.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public bool ImplementsGetSiguienteNumeroCFE()
        {
            return false;
        }
        List<EstadoCAE> IFirmadorElectronico.MostrarAlertaCAEs(System.Action<string> ReplicationStatusCallBack)
        {
            return null;
        }

        public DataTable GetCAEs()
        {
            return null;
        }

        public DataTable GetCertificadosElectronicos()
        {
            return null;
        }

        public List<EstadoCAE> GetEstadoCAEs()
        {
            return null;
        }
        public RetornoPrintFactura GetSiguienteNumeroCFE(IFactura factura)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                //Nunca se debería implementar y devolver un null. No es una opción que de un path si devuelva o no según las condiciones.
                return null;
            }
        }

        #endregion Métodos Privados
    }
}
