using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using IO.Swagger.Api;
using IO.Swagger.Model;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Newtonsoft.Json;
using Torterel.TorterelReversalsAPI.Api;
using Torterel.TorterelReversalsAPI.Model;
using Torterel.TorterelSettlementsAPI.Api;
using Torterel.TorterelSettlementsAPI.Model;
using PaymentProperties = IO.Swagger.Model.PaymentRequestData;

namespace MileLio.CreditValidation.Torterel {
    public class TorterelWrapper : CreditValidator {
        //Guardar la config para poder leer los parametros de red
        private CreditValidatorConfig CreditConfig { get; set; }
        //Token en Backup por si falla la refrescada de token
        private string BackupToken { get; set; }
        //Api para pedir pagos a la terminal
        private PaymentsApi TorterelApi { get; set; }
        //Api para pedir devoluciones a la terminal
        private ReversalsApi ReversalsApi { get; set; }
        //ID del dispositivo, debera combinar con el certificado del Base64Token
        private string TerminalID { get; set; }
        //CUIT dle comercio
        private string CuitCUIL { get; set; }
        //Identificador del adquiriente
        private string SubNetAcquirerID { get; set; }
        //Path a donde hacer el pedido de pagos
        private string PaymentApiPath { get; set; }
        //path a donde hacer el pedido de anulacion de pago
        private string ReversalsApiPath { get; set; }
        //Atributo SettlementsApi
        private string SettlementsApiPath { get; set; }
        //Path a donde hacer el pedido de refrescado de token
        private string RefreshTokenApiPath { get; set; }
        //Token codificado en Base64 Recibido de Torterel con el certificado de comercio
        private string Base64Token { get; set; }
        //Define el metodo con el que se lee una tarjeta 
        private string CardOperationMethod { get; set; }
        //Api para pedir cierre de lote
        private SettlementsApi SettlementsApi { get; set; }
        //Diccionario de traduccion de codigo de tarjetas
        private Dictionary<string , string> ExternalCardMapping { get; set; }
        //Ventana principal
        private FrameworkElement MainWindow { get { return (FrameworkElement)mainWindow; } set { mainWindow = value; } }
        // Held as object so the class loads where WPF is absent (the tests run under Mono).
        private object mainWindow;
        //Diccionario de traduccion de codigo de monedas
        private Dictionary<string , string> ExternalCurrencyMapping { get; set; }
        //Ultimo paymentId para reintentos. La devolucion no usa el ultimo ID porque tiene que usar el original.
        private string LastTransactionPaymentId { get; set; }

        public TorterelWrapper ( CreditValidatorConfig CreditValidatorConfig ) : base ( CreditValidatorConfig ) {
            CreditConfig = CreditValidatorConfig;
            PaymentApiPath = "https://api.prismamediosdepago.com/v1/paystore_terminals/terminal_payments";
            ReversalsApiPath = "https://api.prismamediosdepago.com/v1/paystore_terminals/terminal_reversals";
            SettlementsApiPath = "https://api.prismamediosdepago.com/v1/paystore_terminals/terminal_settlements";
            RefreshTokenApiPath = "https://api.prismamediosdepago.com/v1/oauth/accesstoken?grant_type=client_credentials"; 

            // Must run before the Configuration objects are built, so that paths overridden in
            // ParametrosWrapper are used as BasePath.
            LoadParameters();
            var configuration = new IO.Swagger.Client.Configuration {
                BasePath = PaymentApiPath
            };
            var reversalsConfiguration = new IO.Swagger.Client.Configuration {
                BasePath = ReversalsApiPath
            };
            var settlementsConfiguration = new IO.Swagger.Client.Configuration {
                BasePath = SettlementsApiPath
            };
            // Created before GenerateMapping, which fills them. The same MileLio code appearing
            // twice for one entity makes Dictionary.Add throw and stops construction.
            ExternalCardMapping = new Dictionary<string , string>();
            ExternalCurrencyMapping = new Dictionary<string , string>();
            TorterelApi = new PaymentsApi(configuration);
            ReversalsApi = new ReversalsApi(reversalsConfiguration);
            SettlementsApi = new SettlementsApi(settlementsConfiguration);
            //Metodo de trajeta por defecto siempre es crédito
            CardOperationMethod = "CARD";
            GenerateMapping();
        }

        //Pide un nuevo Token de acceso
        private void RefreshAccessToken ( ) {
            // One token is shared by all three Swagger clients, so they always use the same
            // credential.
            var tokenRequest = RequestAccessToken();
            TorterelApi.Configuration.AccessToken = tokenRequest;
            ReversalsApi.Configuration.AccessToken = tokenRequest;
            SettlementsApi.Configuration.AccessToken = tokenRequest;
        }

        //Hace el Pedido de refrescado de token y devuelve la respuesta.
        private string RequestAccessToken ( ) {
            // The Basic header carries the configured Base64Token. A new HttpClient is built on
            // every refresh and never disposed.
            var httpClient = new HttpClient {
                DefaultRequestHeaders = {
                    {
                        "Authorization", "Basic " + Base64Token
                    }
                }
            };
            // Blocks on .Result, so this runs synchronously on the calling thread, which may be
            // the UI thread during DoQuery.
            var response = httpClient.GetAsync(RefreshTokenApiPath).Result;
            if(response.IsSuccessStatusCode) {
                dynamic resultContent = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                BackupToken = (string) resultContent.access_token;
                return (string) resultContent.access_token;
            }
            // If the refresh fails, the last token that worked is returned. It stays null until
            // the first refresh succeeds, and callers treat a null BackupToken as "cannot
            // connect".
            return BackupToken;
        }

        //Si falla el refresco de token muestra un mensaje de error
        private void BackupTokenFailed ( ) {
            using(var waitCursor = new WaitCursorHelper(MainWindow)) {
                MessageHandler.ShowErrorMessage(MainWindow as Window ,
                    "No se logró conectar con el servidor de Torterel, por favor intente nuevamente" , waitCursor);
            }
        }
        //Confirmar una transaccion
        //No es necesario
        public override bool ConfirmTransaction ( string documentNumber , CreditValidatorResult queryResult ) {
            // Always returns true. A successful transaction needs no extra confirmation step.
            try {
                return true;
            }
            catch ( Exception ) {
                return false;
            }
        }

        //Hace el pedido de confirmacion de una transaccion
        //No se usa
        private PaymentsConfirmationsResponse StartConfirmTransactionRequest (
            string cuitCuil , string subnetAcquirerID , string paymentID ) {
            var paymentConfirmationRequest = CreatePaymentConfirmationRequest();
            return TorterelApi.ConfirmPayment(paymentConfirmationRequest , cuitCuil , subnetAcquirerID , paymentID);
        }

        //Crea un pedido de confirmacion de transaccion
        //No se usa
        private PaymentsConfirmationsRequest CreatePaymentConfirmationRequest ( ) {
            return new PaymentsConfirmationsRequest(new PaymentRequestConfirmation (
                new PaymentRequestConfirmationPaymentRequestConfirmation(null , null)));
        }

        //Completar todas las transacciones y hacer cierre de cajas
        public override string DoCloseOfTransactions ( ) {
            // A refresh failure is swallowed here, unlike DoQuery, and the code then relies on the
            // BackupToken check below.
            try {
                RefreshAccessToken();
            }
            catch {
                ;
            } //Nada que hacer si fallo el refresco de token
            // Checks BackupToken, not the result of the refresh. A failed refresh after an earlier
            // success goes on with the stale token.
            if(BackupToken == null) {
                BackupTokenFailed();
                return "";
            }
            var terminalID = GetTerminalID();
            var cuit = GetCuit();
            var subnetAcquirerID = GetSubnetAcquirerID();
            var settlementsResponse = SettlementsApi.StartSettlements(cuit , subnetAcquirerID , terminalID , true);
            var attempts = 0;
            // Polls with no delay and no limit. attempts is counted but never checked. ERROR and
            // DECLINED throw; any other non-CONFIRMED status keeps the loop going.
            while(settlementsResponse.SettlementsData.SettlementStatus !=
                  SettlementStatus.CONFIRMED) //No deberia ser necesario, en caso de no estar confirmado lanza un error
            {
                settlementsResponse = SettlementsApi.GetSettlement(cuit , settlementsResponse.SettlementsData.SettlementId ,
                    subnetAcquirerID);
                if(settlementsResponse.SettlementsData.SettlementStatus == SettlementStatus.ERROR) {
                    throw new BusinessException(
                        "Hubo un error procesando el cierre de Lote Codigo:" +
                        settlementsResponse.SettlementsData.Errors.Code);
                }
                if(settlementsResponse.SettlementsData.SettlementStatus == SettlementStatus.DECLINED) {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                ++attempts;
            }
            return settlementsResponse.SettlementsData.SettlementStatus.ToString();
        }
        //Carga los parametros de conexion con la terminal
        private void LoadParameters ( ) {
            var missingConfiguration = string.Empty;
            //Validamos si los parametros están vacíos
            if(StringUtils.IsNullOrWhiteSpace(CreditConfig.ParametrosWrapper)) {
                missingConfiguration = "No se definieron los parámetros requeridos" + Environment.NewLine +
                                       " - CuitCUIL : Clave Única de Identificación Tributaria del comercio." + Environment.NewLine +
                                       " - TerminalID : ID Terminal" + Environment.NewLine +
                                       " - Base64Token : Token Base64 Otorgado por Torterel" + Environment.NewLine +
                                       " - SubNetAcquirerID : Se utiliza 2 en ambiente de producción, 9 en Homologación";
                throw new BusinessException(missingConfiguration);
            }
            //Cargamos los parámetros de red.
            var configuraciones = CreditConfig.ParametrosWrapper.Split(new[] {"|;|"} , StringSplitOptions.RemoveEmptyEntries);
            foreach(var configuracion in configuraciones) {
                if(configuracion.Contains("CuitCUIL=")) {
                    CuitCUIL = configuracion.Replace("CuitCUIL=" , "");
                }
                else if(configuracion.Contains("TerminalID=")) {
                    TerminalID = configuracion.Replace("TerminalID=" , "");
                }
                else if(configuracion.Contains("SubNetAcquirerID=")) {
                    SubNetAcquirerID = configuracion.Replace("SubNetAcquirerID=" , "");
                }
                else if(configuracion.Contains("Base64Token=")) {
                    Base64Token = configuracion.Replace("Base64Token=" , "");
                }
                else if(configuracion.Contains("PaymentApiPath=")) {
                    PaymentApiPath = configuracion.Replace("PaymentApiPath=" , "");
                }
                else if(configuracion.Contains("ReversalsApiPath=")) {
                    ReversalsApiPath = configuracion.Replace("ReversalsApiPath=" , "");
                }
                else if(configuracion.Contains("SettlementsApiPath=")) {
                    SettlementsApiPath = configuracion.Replace("SettlementsApiPath=" , "");
                }
                else if(configuracion.Contains("RefreshTokenApiPath=")) {
                    RefreshTokenApiPath = configuracion.Replace("RefreshTokenApiPath=" , "");
                }
            }
            //Validamos que los parámetros no sean null
            if(StringUtils.IsNullOrWhiteSpace(CuitCUIL)) {
                missingConfiguration += "El parámetro CuitCUIL no puede ser vacío. \n";
            }
            if(StringUtils.IsNullOrWhiteSpace(TerminalID)) {
                missingConfiguration += "El parámetro TerminalID  no puede ser vacío. \n";
            }
            if(StringUtils.IsNullOrWhiteSpace(SubNetAcquirerID)) {
                missingConfiguration += "El parámetro SubNetAcquirerID no puede ser vacío. \n";
            }
            if(StringUtils.IsNullOrWhiteSpace(Base64Token)) {
                missingConfiguration += "El parámetro Base64Token no puede ser vacío. \n";
            }
            //Si falta alguno de los parámetros configurados lanzamos exception
            if(!StringUtils.IsNullOrWhiteSpace(missingConfiguration)) {
                throw new BusinessException(missingConfiguration);
            }
        }
        //Hace un pedido de pago al la terminal 
        public override CreditValidatorResult DoQuery (
            CreditValidatorParams validatorParams , bool editable = false ) {
            try {
                MainWindow = validatorParams.MainControl as FrameworkElement;
                RefreshAccessToken();
                // Same rule as the batch closing: a null BackupToken means no refresh has ever
                // succeeded, so the UI shows an error and the call returns ErrorInterno instead of
                // throwing.
                if(BackupToken == null) {
                    BackupTokenFailed();
                    return new CreditValidatorResult {ErrorInterno = true};
                }
                // Only pesos reach the terminal. Any other currency code stops the sale or refund
                // before any request is sent.
                if(validatorParams.MileLioMonedaCode != "ARS") {
                    throw new BusinessException("No se puede enviar a la terminal una moneda diferente que pesos Argentinos");
                }
                var terminalID = GetTerminalID();
                var cuit = GetCuit();
                var subnetAcquirerID = GetSubnetAcquirerID();
                if(validatorParams.Operacion == CreditValidatorParams.TipoOperacion.Venta) {
                    var paymentResponse = StartPaymentRequest(validatorParams , terminalID , cuit , subnetAcquirerID);
                    // Stored before polling starts, so the ID is kept even if confirmation later
                    // throws.
                    LastTransactionPaymentId = paymentResponse.PaymentData.PaymentId;
                    var confirmedPaymentResponse = WaitUntilConfirmedPayment(paymentResponse);
                    return CreateValidatorResultFromPaymentResponse(confirmedPaymentResponse , validatorParams);
                }
                else {
                    // A refund targets the ID of the original sale passed in by the caller, not
                    // LastTransactionPaymentId.
                    var paymentId = GetOriginalPaymentId(validatorParams);
                    var reversalRequest = CreateReversalRequest(validatorParams , paymentId , subnetAcquirerID ,
                        terminalID);
                    var reversalsResponse = StartReversalRequest(reversalRequest , cuit);
                    var confirmedReversalResponse = WaitUntilConfirmedReversal(reversalsResponse);
                    return CreateValidatorResultFromReversalResponse(confirmedReversalResponse , validatorParams);
                }
            }
            catch( Exception ) {
                throw;
            }
        }
        //Monitorea una reversion y se asegura de que sea confirmada
        private ReversalsResponse WaitUntilConfirmedReversal ( ReversalsResponse reversalResponse ) //Poll until confirmed
        {
            var terminalID = GetTerminalID();
            var cuitcuil = GetCuit();
            var subnetAcquirerID = GetSubnetAcquirerID();
            var reversalConfirmedResponse = ReversalsApi.GetReversal(cuitcuil , reversalResponse.ReversalData.PaymentId ,
                subnetAcquirerID);
            var attempts = 0;
            // Same polling scheme as payments, waiting for REVERSED. An error status requests an
            // undo of the reversal, and the declined or undone states end the wait without one.
            while(reversalConfirmedResponse.ReversalData.ReversalStatus !=
                  ReversalData.ReversalStatusEnum.REVERSED) {
                reversalConfirmedResponse = ReversalsApi.GetReversal(cuitcuil , reversalResponse.ReversalData.PaymentId , subnetAcquirerID);
                if(reversalConfirmedResponse.ReversalData.ReversalStatus == ReversalData.ReversalStatusEnum.REVERSALERROR) {
                    UndoOperation(null , reversalConfirmedResponse);
                    throw new BusinessException("Hubo un error procesando la anulación");
                }
                if(reversalConfirmedResponse.ReversalData.ReversalStatus == ReversalData.ReversalStatusEnum.REVERSALDECLINED) {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                if(reversalConfirmedResponse.ReversalData.ReversalStatus == ReversalData.ReversalStatusEnum.REVERSALUNDONE) {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                if(reversalConfirmedResponse.ReversalData.ReversalStatus == ReversalData.ReversalStatusEnum.UNDOREVERSALDECLINED) {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                // Unlike the payment loop there is no exemption for a processing state. On the
                // 20th attempt an undo is requested and the wait ends.
                if(attempts >= 20 && reversalConfirmedResponse.ReversalData.ReversalStatus != ReversalData.ReversalStatusEnum.REVERSED) {
                    UndoOperation(null , reversalConfirmedResponse);
                    throw new BusinessException("Se demoro demasiado tiempo en aceptar la transacción");
                }
                System.Threading.Thread.Sleep(1000);
                ++attempts; //Limitador para hacer 20 intentos a lo sumo de confirmacion
            }
            return reversalConfirmedResponse;
        }
        //Provee un paymentResponse y un reversalResponse para Anular la transaccion que provenga de ellos
        //Si ambos son null no se hace nada
        private void UndoOperation ( PaymentsResponse paymentRespose , ReversalsResponse reversalResponse ) {
            // The BusinessException thrown after the undo call is caught right away by the catch
            // below, so UndoOperation never throws. A payment response returns early and never
            // reaches the reversal branch.
            if(paymentRespose != null) {
                try {
                    UndoPaymentRequest(paymentRespose);
                    throw new BusinessException("Se demoro demasiado tiempo en aceptar la transacción");
                }
                catch {
                    return;
                }
            }
            // Runs whenever paymentRespose is null. If reversalResponse is also null, the
            // resulting exception is swallowed the same way.
            try {
                UndoReversalRequest(reversalResponse);
                throw new BusinessException("Se demoro demasiado tiempo en aceptar la transacción");
            }
            catch {
            }
        }
        //Monitorea una transaccion de pago hasta que es confirmada 
        private PaymentsResponse WaitUntilConfirmedPayment ( PaymentsResponse response ) {
            var terminalId = GetTerminalID();
            var cuitcuil = GetCuit();
            var subnetAcquirerId = GetSubnetAcquirerID();
            int imtermediariosId;
            // If the SubNetAcquirerID text is not numeric, TryParse leaves 0 and the lookup is
            // sent with 0.
            Int32.TryParse(subnetAcquirerId , out imtermediariosId);
            var attempts = 0;
            var confirmedPaymentResponse = TorterelApi.GetPayment(cuitcuil , response.PaymentData.PaymentId , imtermediariosId);
            // The first GetPayment result is checked before the loop, so an already confirmed
            // payment returns with no Sleep. Inside the loop the status is polled about once a
            // second.
            while(confirmedPaymentResponse.PaymentData.PaymentStatus != "CONFIRMED") //Hacemos polling
            {
                confirmedPaymentResponse = TorterelApi.GetPayment(cuitcuil , response.PaymentData.PaymentId , imtermediariosId);
                if(confirmedPaymentResponse.PaymentData.PaymentStatus == "ERROR") {
                    // UndoOperation swallows its own exceptions, so this throw is always what
                    // reaches the caller.
                    UndoOperation(confirmedPaymentResponse , null);
                    throw new BusinessException("Hubo un error procesando el pago");
                }
                // DECLINED and UNDONE end the wait without an undo. Only ERROR and a timeout
                // trigger one.
                if(confirmedPaymentResponse.PaymentData.PaymentStatus == "DECLINED") {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                if(confirmedPaymentResponse.PaymentData.PaymentStatus == "UNDONE") {
                    throw new BusinessException("La transaccion fue CANCELADA");
                }
                //Si ya se llego al tiempo limite se intenta anular la transaccion. Si la transaccion ya está confirmada se genera compensación. Si esta en procesando de move el poll limit
                if(attempts >= 20 && confirmedPaymentResponse.PaymentData.PaymentStatus != "CONFIRMED" && confirmedPaymentResponse.PaymentData.PaymentStatus != "PROCESSING_PAYMENT") {
                    UndoOperation(confirmedPaymentResponse , null);
                    throw new BusinessException("Se demoro demasiado tiempo en aceptar la transacción");
                }
                System.Threading.Thread.Sleep(1000);
                ++attempts; //Limitador para hacer 20 intentos a lo sumo de confirmacion
            }
            return confirmedPaymentResponse;
        }

        //Genera un CreditValidatorResult a partir de un ReversalResponse
        private CreditValidatorResult CreateValidatorResultFromReversalResponse (
            ReversalsResponse response , CreditValidatorParams creditParams ) {
            var cardCode = creditParams.TarjetaCod;
            var monedaCode = creditParams.MileLioMonedaCode;
            var creditValidatorResult = new CreditValidatorResult {
                Aprobado = true,
                EsDebito =
                    response.ReversalData.PaymentRequest.InstallmentsNumber == null //Esto proviene del card operation method
            };
            // Whether the value is null is read from PaymentRequest, but the value itself comes
            // from PaymentData.
            creditValidatorResult.Cuotas = (short) (response.ReversalData.PaymentRequest.InstallmentsNumber == null
                ? 0
                : response.ReversalData.PaymentData.InstallmentsNumber);
            creditValidatorResult.NroTarjeta = response.ReversalData.PaymentData.Bin + "******" +
                                               response.ReversalData.PaymentData.LastFourDigits;
            creditValidatorResult.TarjetaBin = response.ReversalData.PaymentData.Bin;
            creditValidatorResult.MileLioTarjetaCode = cardCode;
            creditValidatorResult.NroAutorizacion = response.ReversalData.PaymentData.AuthorizationCode;
            creditValidatorResult.Monto = FormatDecimalPaymentAmount(response.ReversalData.PaymentRequest.PaymentAmount);
            creditValidatorResult.MileLioMonedaCode = monedaCode;
            creditValidatorResult.IDTerminal = response.ReversalData.PaymentData.TerminalId;
            creditValidatorResult.NroTicket = response.ReversalData.PaymentData.TransactionReceipt.ToString();
            creditValidatorResult.Lote = response.ReversalData.PaymentData.BatchNumber.ToString();
            creditValidatorResult.AutorizacionManual = false; //No soportamos autorizacion manual
            creditValidatorResult.LecturaManual = false; //No soportamos lectura manual
            creditValidatorResult.CodComercio = CreditConfig.Sucursal;
            creditValidatorResult.Respuesta = response.ReversalData.PaymentData.AcquirerAdditionalMessage;
            creditValidatorResult.ErrorInterno = false;
            return creditValidatorResult;
        }

        //Pide una anulacion de pago a la terminal
        private ReversalsResponse StartReversalRequest (
            ReversalsRequest reversalRequest , string cuitCuil ) {
            return ReversalsApi.StartReversal(reversalRequest , cuitCuil);
        }

        //Obtiene el paymentId a anular a partir de los parametros de credito
        private string GetOriginalPaymentId ( CreditValidatorParams validatorParams ) {
            //CreditValidatorParams Contiene PaymentID
            return validatorParams.PaymentID;
        }

        //Crea una solicitud de anulación a la terminal desde los parámetros de crédito.
        private ReversalsRequest CreateReversalRequest (
            CreditValidatorParams queryParams , string paymentId , string subnetAcquirerID , string terminalID ) {
            return new ReversalsRequest(CreateReversalRequestData(queryParams , paymentId , subnetAcquirerID , terminalID));
        }

        //Crea un dataset de solicitud de anulacion de pago
        private ReversalRequestData CreateReversalRequestData (
            CreditValidatorParams queryParams , string paymentId , string subnetAcquirerID , string terminalID ) {
            var reversalId = paymentId;
            // The reversal ID passed here is the original payment ID. The amount goes out in cents
            // with a "$" prefix.
            return new ReversalRequestData(subnetAcquirerID , reversalId , null , string.Format("${0}",FormatStringPaymentAmount(queryParams.Monto)) , ReversalRequestData.PrintCopiesEnum.BOTH, GenerateReversalTerminalLists(terminalID));
        }
        
        //Obtiene el subnetAcquirerID
        private string GetSubnetAcquirerID ( ) {
            return SubNetAcquirerID;
        }

        //Obtiene el CUIT
        private string GetCuit ( ) {
            return CuitCUIL;
        }

        //Realiza un CreditValidatorResult a partir de un PaymentsResponse
        private CreditValidatorResult CreateValidatorResultFromPaymentResponse (
            PaymentsResponse response , CreditValidatorParams creditParams ) {
            var cardCode = creditParams.TarjetaCod;
            var monedaCode = creditParams.MileLioMonedaCode;
            var creditValidatorResult = new CreditValidatorResult {
                Aprobado = true,
                EsDebito = response.PaymentRequestData.InstallmentsNumber == null
            };
            creditValidatorResult.Cuotas = (short) (response.PaymentRequestData.InstallmentsNumber == null
                ? 0
                : response.PaymentRequestData.InstallmentsNumber);
            creditValidatorResult.NroTarjeta = response.PaymentData.Bin + "******" + response.PaymentData.LastFourDigits;
            creditValidatorResult.TarjetaBin = response.PaymentData.Bin;
            creditValidatorResult.MileLioTarjetaCode = cardCode;
            creditValidatorResult.NroAutorizacion = response.PaymentData.AuthorizationCode;
            creditValidatorResult.Monto = FormatDecimalPaymentAmount(response.PaymentRequestData.PaymentAmount);
            creditValidatorResult.MileLioMonedaCode = monedaCode;
            creditValidatorResult.IDTerminal = response.PaymentData.TerminalId;
            creditValidatorResult.NroTicket = response.PaymentData.TransactionReceipt.ToString();
            creditValidatorResult.Lote = response.PaymentData.BatchNumber.ToString();
            creditValidatorResult.AutorizacionManual = false; //No soportamos autorizacion manual
            creditValidatorResult.LecturaManual = false; //No soportamos lectura manual
            creditValidatorResult.CodComercio = CreditConfig.Sucursal;
            creditValidatorResult.Respuesta = response.PaymentData.AcquirerAdditionalMessage;
            creditValidatorResult.ErrorInterno = false;
            // The PaymentId is returned in DevIVATexto. A later refund reads it back through
            // validatorParams.PaymentID.
            creditValidatorResult.DevIVATexto = response.PaymentData.PaymentId;
            return creditValidatorResult;
        }
        //Convierte un CodigoExterno a un codigo de TORTEREL
        private string ConvertTorterelMoneyCode ( string torterelCurrencyCode ) {
            return ExternalCurrencyMapping.ContainsKey(torterelCurrencyCode) ? ExternalCurrencyMapping[torterelCurrencyCode] : null;
        }
        //Convierte un codigo de torterel a un mapeo de tarjeta MileLio
        private string ConvertTorterelCardCode ( string primsaCardCode ) {
            return ExternalCardMapping.ContainsKey(primsaCardCode) ? ExternalCardMapping[primsaCardCode] : null;
        }

        //Retorna el TerminalID configurado
        private string GetTerminalID ( ) {
            return TerminalID;
        }

        //No se necesita hacer la impresion de transacciones
        public override bool PrintTransaction ( ) {
            // HasOwnGUI and ImplementsReadCard are false in GetCreditValidatorBehaviour, matching
            // these unsupported members.
            throw new NotSupportedException();
        }

        //Lectura de tarjeta no soportada
        public override CreditValidatorResult ReadCard ( CreditValidatorParams param ) {
            throw new NotSupportedException();
        }

        //Genera un diccionario de mapeo de codigos externos
        protected override void GenerateMapping ( ) {
            // Keys are the trimmed MileLio codes and values are the external codes. Only Banco
            // and Moneda entries are kept; other entity types are ignored.
            foreach (var mapKey in CreditConfig.ListaMapeos) {
                var externalCode = mapKey.CodigoMileLio.Trim();
                var systemCode = mapKey.CodigoExterno.Trim();
                switch(mapKey.Entidad) {
                    case MapeCodigosSistemaTipoEntidad.BANCO:
                        ExternalCardMapping.Add(externalCode , systemCode);
                        break;
                    case MapeCodigosSistemaTipoEntidad.MONEDA:
                        ExternalCurrencyMapping.Add(externalCode , systemCode);
                        break;
                }
            }
        }

        protected override void InitComponent ( CreditValidatorConfig CreditValidatorConfig ) {
            ;
        }

        protected override void ReleaseComponent ( ) {
            ;
        }

        //Pide un pago a la terminal
        private PaymentsResponse StartPaymentRequest (
            CreditValidatorParams queryParams , string terminalID , string cuitCuil , string subNetAcquirerID ) {
            var paymentRequest = CreatePaymentRequest(queryParams , terminalID , subNetAcquirerID);
            return TorterelApi.StartPayment(paymentRequest , cuitCuil);
        }

        //Crea una solicitud de pago a partir de los parametros de credito 
        private PaymentsRequest CreatePaymentRequest (
            CreditValidatorParams queryParams , string terminalID , string subNetAcquirerId ) {
            return new PaymentsRequest(CreatePaymentRequestData(queryParams , terminalID , subNetAcquirerId));
        }

        //Permite que el cajero elija como hacer la lectura de los datos 
        private void ShowCardOperationMethodPopup ( ) {
            var window = new Window();
            var content = new OperationMethodPopup();
            window.Content = content;
            window.Cursor = Cursors.Arrow;
            Mouse.OverrideCursor = Cursors.Arrow;
            window.ForceCursor = true;
            window.Width = 400.0;
            window.Height = 350.0;
            var result = window.ShowDialog();
            if(result.Value) {
                CardOperationMethod = content.SelectedOperationMethod;
            }
            else {
                CardOperationMethod = content.SelectedOperationMethod;
            }
            
            // "EMPTY" means the cashier picked no read method. It cancels the sale as an
            // information-type exception. Both dialog outcomes take the popup's selection, so
            // closing the window ends up here too.
            if(CardOperationMethod == "EMPTY") { //No se apreto ni tarjeta de co ni de operaciones manuales
                throw new BusinessException("Se cancelo el pago" , ExceptionType.INFORMATION);
            }
        }

        //Crea un contenido de solicitud de pago a partir de los parametros de credito
        private PaymentProperties CreatePaymentRequestData (
            CreditValidatorParams queryParams , string terminalID , string subnetAcquirerId ) {
            // The popup runs inside request building, before the amount is formatted.
            // CardOperationMethod keeps the last choice across calls.
            ShowCardOperationMethodPopup();
            var amount = FormatStringPaymentAmount(queryParams.Monto);
            // Unlike amount, this uses the decimal's plain ToString in the current culture, with a
            // "$" prefix and no cents conversion.
            var currency = string.Format("${0}", queryParams.Monto.ToString());
            var installments = GetInstallmentNumbers(queryParams.Cuotas);
            var printMethod = PaymentProperties.PrintMethodEnum.NONFISCAL;
            var printCopied = PaymentProperties.PrintCopiesEnum.BOTH;
            var terminals = GenerateTerminalLists(terminalID);
            const string description = "Real 2B";
            const string device = "MileLio";
            const string posVersion = "1.0";
            const string checkSum = "0";
            var cardOperation = CardOperationMethod;
            bool? lineItem = null;
            const string shops = null;
            const string tickets = null;
            return new PaymentProperties(subnetAcquirerId , amount , currency , null ,
                installments , description , device , posVersion , checkSum , null ,
                shops , printMethod , printCopied , terminals , tickets , cardOperation , lineItem ,
                null , null);
        }

        //Pide una anulacion de pago
        private void UndoPaymentRequest ( PaymentsResponse response ) {
            var subNetAcquirerId = GetSubnetAcquirerID();
            var cuit = GetCuit();
            TorterelApi.UndoPayment(cuit , response.PaymentData.PaymentId , subNetAcquirerId);
        }

        //Pide una anulacion de devolucion.
        private void UndoReversalRequest ( ReversalsResponse response ) {
            var subNetAcquirerId = GetSubnetAcquirerID();
            var cuit = GetCuit();
            ReversalsApi.UndoReversal(cuit , response.ReversalData.PaymentId, subNetAcquirerId);
        }
        
        //Formatea el monto sacandole los decimales, recibe el string de la respuesta de torterel
        private decimal FormatDecimalPaymentAmount ( string stringPaymentAmount ) {
            // Torterel sends amounts in cents with no separator; the last two digits are the
            // decimals. "150050" becomes "1500.50". A string shorter than two characters makes
            // Substring throw.
            var enterValue = stringPaymentAmount.Substring(0 , stringPaymentAmount.Length - 2);
            var decimalValue = stringPaymentAmount.Substring(stringPaymentAmount.Length - 2 , 2);
            stringPaymentAmount = enterValue + "." + decimalValue;
            var paymentAmount = decimal.Parse(stringPaymentAmount , CultureInfo.InvariantCulture);
            return paymentAmount;
        }

        //Formatea la cantidad de cuotas de un pago
        private int? GetInstallmentNumbers ( short installmentNumber ) {
            // Zero installments is sent as null. On the way back, a null installments number marks
            // the result as debit with Cuotas 0.
            return installmentNumber == 0 ? (int?) null : (int) installmentNumber;
        }

        //Genera la lista de terminales que participan de un pago
        private List<PaymentRequestDataTerminalsList> GenerateTerminalLists ( string terminalID ) {
            return new List<PaymentRequestDataTerminalsList> {
                new PaymentRequestDataTerminalsList(terminalID)
            };
        }
        //Genera la lista de terminales que participan de una anulacion
        private TerminalsList GenerateReversalTerminalLists(string terminalID)
        {
            return new TerminalsList
                   {
                       new Terminal(terminalID)
                   };
        }

        //Formatea el monto en centavos para mandar un pedido de pago a la terminal
        private string FormatStringPaymentAmount ( decimal amount ) {
            // The amount goes out in cents. "F" gives two decimals in the current culture, and the
            // code strips both "," and "." so it works whatever the decimal separator is. 1500.5m
            // gives "1500.50", which becomes "150050". A culture that also writes a group
            // separator with "F" would not be handled.
            return amount.ToString("F").Replace("," , "").Replace("." , "");
        }

        public static CreditValidatorBehaviour GetCreditValidatorBehaviour ( string[] parametros ) {
            return new CreditValidatorBehaviour {
                AllowReprintAnyTransaction = false ,
                AutomaticSelfPrintTransactions = true ,
                HasOwnGUI = false ,
                ImplementsReadCard = false ,
                RequiresPOSCode = true
            };
        }
    }
}
