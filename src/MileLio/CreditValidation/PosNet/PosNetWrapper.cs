/*
 * Drives a card terminal through the IO.Swagger REST client (AllApi). It turns the till's sale,
 * void, card-read and batch-close calls into terminal requests, and the terminal's answers into
 * CreditValidatorResult objects. GenerateMapping fills dictionaries once from the configuration's
 * code mappings: card codes in both directions, and MileLio currency codes to external codes,
 * which are then turned into the terminal's currency values. ReadCard stores the terminal's card
 * abbreviation in CurrentPosNetCardCode, and DoQuery later maps it back to a MileLio code, falling
 * back to TarjetaCod when nothing is stored. When a request does not answer ResultCode -1,
 * GetLastTransaction is polled to learn the outcome, and many failure paths end by sending
 * ConfirmTransaction.
 */
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;





namespace MileLio.CreditValidation.PosNet
{
    public class PosNetWrapper : CreditValidator
    {
        /// <summary>
        /// Compared with the external code in CurrencyMapping to pick the terminal currency value
        /// 1; ConvertPosNetCurrencyToiPoint also uses it as a lookup key.
        /// </summary>
        private const string CODIGO_PESOS_DEFAULT = "32";
        /// <summary>
        /// Read only by ConvertPosNetCurrencyToiPoint, as the lookup key for any terminal currency
        /// other than _32.
        /// </summary>
        private const string CODIGO_DOLARES_DEFAULT = "840";

        private CreditValidatorConfig CreditConfig { get; set; }
        /// <summary>
        /// MileLio card code to external card code, filled by AddExtCard; when several mappings
        /// share a MileLio code, the first one is kept.
        /// </summary>
        private Dictionary<string, string> CardMapping { get; set; }
        /// <summary>
        /// MileLio currency code to external currency code; a repeated MileLio code makes
        /// GenerateMapping throw, since AddExtCurrency uses Add.
        /// </summary>
        private Dictionary<string, string> CurrencyMapping { get; set; }
        /// <summary>
        /// External card code of the card in play. ReadCard sets it from the terminal's
        /// CardAbbreviation; buy and void fill it from TarjetaCod only while it is empty. Nothing
        /// shown resets it, so a value once set carries over to later operations on the same
        /// instance.
        /// </summary>
        private string CurrentPosNetCardCode { get; set; }
        /// <summary>
        /// External card code to MileLio card code, the reverse of CardMapping; a repeated external
        /// code throws ArgumentException from Add.
        /// </summary>
        private Dictionary<string, string> ExternalCardMapping { get; set; }
        /// <summary>
        /// Every terminal request in the class goes through this one client instance.
        /// </summary>
        private AllApi RestAPI { get; set; }
        /// <summary>
        /// Set at the start of each buy and void from the caller's MainControl, and read by
        /// CheckCurrencyMappingMessage and ConvertPosNetCardCode for the wait cursor and message
        /// owner. A MainControl that is not a FrameworkElement stores null.
        /// </summary>
        private FrameworkElement MainWindow { get { return (FrameworkElement)mainWindow; } set { mainWindow = value; } }
        // Held as object so the class loads where WPF is absent (the tests run under Mono).
        private object mainWindow;
        /// <summary>
        /// External currency code to MileLio currency code, filled together with CurrencyMapping.
        /// </summary>
        private Dictionary<string, string> ExternalCurrencyMapping { get; set; }



        /// <summary>
        /// The dictionaries must exist before GenerateMapping runs, since it adds to them.
        /// CurrentPosNetCardCode starts empty, so a buy or void with no earlier ReadCard falls back
        /// to TarjetaCod.
        /// </summary>
        public PosNetWrapper(CreditValidatorConfig creditValidatorConfig) : base(creditValidatorConfig)
        {
            CreditConfig = creditValidatorConfig;

            CurrencyMapping = new Dictionary<string, string>();
            CardMapping = new Dictionary<string, string>();
            ExternalCardMapping = new Dictionary<string, string>();
            ExternalCurrencyMapping = new Dictionary<string, string>();

            CurrentPosNetCardCode = "";

            // The client is built from a default Configuration, so its connection settings are
            // whatever Configuration supplies by default.
            Configuration config = new Configuration();
            RestAPI = new AllApi(config);

            GenerateMapping();
        }

        /// <summary>
        /// Accepts host result codes 0, 11 and 85 as success. Any other code shows an information
        /// message and returns false: for 51 with errorMsg "X", the message is "Codigo devuelto por
        /// el dispositivo: 51", a line break, then "X". The wait cursor spans the check and is
        /// handed to the message, and main is cast to Window with as, so a control that is not a
        /// Window passes null.
        /// </summary>
        private bool HandleHostResultCodeFinancialRequest(int hostResultCode, UIElement main,string errorMsg ="")
        {
            using (var waitCursor = new WaitCursorHelper(main as FrameworkElement))
            {
                switch (hostResultCode)
                {
                    case 0: 
                    case 11: 
                    case 85: 
                        return true;
                    default:
                        var msg = string.Format("Codigo devuelto por el dispositivo: {0}\n", hostResultCode);
                        MessageHandler.ShowInformationMessage(main as Window,  msg + errorMsg, waitCursor);
                        return false;
                }
            }
        }


        /// <summary>
        /// Returns true only when the final ConfirmTransaction answers -1; the retry path below
        /// blocks the calling thread for at least 5 and at most 45 seconds.
        /// </summary>
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {
            var response = ConfirmTransactionProcedure();

            // A ResultCode other than -1 counts as not confirmed. GetLastTransaction is then polled
            // with a delay and a bounded number of attempts, and the transaction is confirmed once
            // more.
            if (response.ResultCode != -1)
            {
                GetLastTransactionResponse respGet;
                respGet = WaitUntilSuccesfulConnection();
                response = ConfirmTransactionProcedure();
            }
            return response.ResultCode == -1;
        }

        /// <summary>
        /// Sends BatchClose; when it does not answer -1, the same request is sent again and the
        /// last transaction is read, with neither answer checked. ConfirmTransaction follows
        /// whenever the first call returns, and the message returned is that of the first
        /// BatchClose. Client exceptions are not caught here.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            var request = new BatchCloseRequest ()
            {
                TransactionRequestType = BatchCloseRequest.TransactionRequestTypeEnum.BatchClose
            };

            var response = RestAPI.DoBatchClose(request);
            if(response.ResultCode != -1)
            {
                RestAPI.DoBatchClose(request);
                GetLastTransactionProcedure();
            }

            ConfirmTransactionProcedure();
            return response.ResultMessage;
        }

        /// <summary>
        /// Any operation other than Venta is treated as a void.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams validatorParams, bool editable = false)
        {
            if (validatorParams.Operacion == CreditValidatorParams.TipoOperacion.Venta)
               return BuyQueryResult(validatorParams);
            else 
               return VoidQueryResult(validatorParams);



        }

        #region Void

        /// <summary>
        /// Builds and sends a Void for the original ticket. A client exception is caught only to
        /// send ConfirmTransaction and, for one specific HResult, to show the currency-mapping
        /// message; it is then rethrown.
        /// </summary>
        private VoidResponse DoVoidProcedure(CreditValidatorParams validatorParams)
        {

            try
            {
                VoidRequest request = new VoidRequest();
                var resolutionMode = VoidRequest.TransactionResolutionModeEnum.Online;
                if (!validatorParams.Online)
                    resolutionMode = VoidRequest.TransactionResolutionModeEnum.Offline;

                request.TransactionRequestType = VoidRequest.TransactionRequestTypeEnum.Void;
                request.TransactionResolutionMode = resolutionMode;
                // ConvertCurrencyCodeToPosNet returns 0 for an unmapped currency, and that 0 is
                // cast into the enum and sent as is.
                request.TransactionCurrencyCode = (VoidRequest.TransactionCurrencyCodeEnum) ConvertCurrencyCodeToPosNet(validatorParams.MileLioMonedaCode);
                request.TransactionInstallments = (int) validatorParams.Cuotas;
                // Keeps the text after the first hyphen: "0001-4321" gives "4321". With no hyphen,
                // IndexOf gives -1, so Substring(0) sends the whole string.
                request.ReceiptNumber = CreditConfig.NroRegistroImpositivo.Substring(CreditConfig.NroRegistroImpositivo.IndexOf('-') + 1);
                // A void asks for three receipts: two merchant copies and one customer copy, in
                // that order.
                request.TicketsToPrint = new List<VoidRequest.TicketsToPrintEnum>
                {
                    VoidRequest.TicketsToPrintEnum.Merchant,
                    VoidRequest.TicketsToPrintEnum.Merchant,
                    VoidRequest.TicketsToPrintEnum.Customer
                };

                int ticketNumber = 0;
                // A missing or non-numeric original ticket number leaves ticketNumber at 0, which
                // is then sent as the ticket to void.
                int.TryParse(validatorParams.NroTicketOriginal, out ticketNumber);
                request.OriginalTicketNumber = ticketNumber;

                return RestAPI.DoVoid(request);
            }
            catch (Exception e)
            {
                // Sent before rethrowing, so ConfirmTransaction follows the void even when the
                // client call throws; an exception from this call replaces the original one.
                ConfirmTransactionProcedure();

                // Only an exception with this exact HResult shows the currency-mapping error; any
                // other is rethrown without a message.
                if (e.HResult == -2146232969)
                    CheckCurrencyMappingMessage(validatorParams.MileLioMonedaCode);

                throw e;
            }
        }

        /// <summary>
        /// Order matters: MainWindow is set before the void, so a message shown from
        /// DoVoidProcedure's catch and the wait cursor in ConvertPosNetCardCode use this caller's
        /// control.
        /// </summary>
        private CreditValidatorResult VoidQueryResult(CreditValidatorParams validatorParams)
        {
            
            MainWindow = validatorParams.MainControl as FrameworkElement;
            var response = DoVoidProcedure(validatorParams);

            if (StringUtils.IsNullOrEmpty(CurrentPosNetCardCode))
                CurrentPosNetCardCode = ConvertMileLioCardCode(validatorParams.TarjetaCod);



            // A ResultCode other than -1 means the void's outcome is unknown to the caller. The
            // last transaction is read back after reconnecting and becomes the result only if that
            // read succeeds and it voids this request's original ticket.
            if (response.ResultCode != -1)
            {
                GetLastTransactionResponse respGet;

                respGet = WaitUntilSuccesfulConnection();
                int ticketOriginal;
                // Parsed the same way as in DoVoidProcedure, so a non-numeric original ticket
                // compares as 0.
                int.TryParse(validatorParams.NroTicketOriginal, out ticketOriginal);

                if (respGet.ResultCode == -1 && respGet.OriginalTicketNumber == ticketOriginal)
                {
                    ConfirmTransactionProcedure();
                    // ConvertPosNetCardCode returns null for an unmapped code, and the result then
                    // carries a null MileLioTarjetaCode.
                    var cardCode = ConvertPosNetCardCode(CurrentPosNetCardCode);
                    return SendSuccessfulResponse(respGet, validatorParams, cardCode, true);
                }
                else
                {
                    ConfirmTransactionProcedure();
                    return SendFailedResponse(response.ResultMessage);
                }
            }
            else
            {
                // Unlike the buy path, no host message is passed, so a rejection shows only the
                // code.
                bool success = HandleHostResultCodeFinancialRequest((int)response.HostResultCode, validatorParams.MainControl);
                var cardCode = ConvertPosNetCardCode(CurrentPosNetCardCode);

                // On success nothing is confirmed here; only the failure branch sends
                // ConfirmTransaction.
                if (success)
                {
                    return SendSuccessfulResponse(response, validatorParams, cardCode, success);
                }
                else
                {
                    // The last transaction is read, but its answer is not used before confirming.
                    var getLastResp = GetLastTransactionProcedure();
                    ConfirmTransactionProcedure();

                    return SendFailedResponse(response.ResultMessage);
                }

            }
        }

        #endregion Void

        #region QueryResult

        /// <summary>
        /// Each of these four procedures sends a request carrying only its TransactionRequestType
        /// and returns the client's answer unchanged.
        /// </summary>
        private CurrenciesResponse CurrenciesProcedure()
        {
            CurrenciesRequest request = new CurrenciesRequest();
            request.TransactionRequestType = CurrenciesRequest.TransactionRequestTypeEnum.Currencies;


            return RestAPI.Currencies(request);
        }
        private PaymentMethodsResponse PaymentMethodsProcedure()
        {
            PaymentMethodsRequest request = new PaymentMethodsRequest();
            request.TransactionRequestType = PaymentMethodsRequest.TransactionRequestTypeEnum.PaymentMethods;

            return RestAPI.PaymentMethods(request);
        }
        private PaymentMethodDetailsResponse PaymentMethodDetailsProcedure()
        {
            PaymentMethodDetailsRequest request = new PaymentMethodDetailsRequest();
            request.TransactionRequestType = PaymentMethodDetailsRequest.TransactionRequestTypeEnum.PaymentMethodDetails;


            return RestAPI.PaymentMethodDetails(request);
        }
        private PlansResponse PlansProcedure()
        {
            PlansRequest request = new PlansRequest();
            request.TransactionRequestType = PlansRequest.TransactionRequestTypeEnum.Plans;


            return RestAPI.Plans(request);
        }

        /// <summary>
        /// Builds and sends a Buy. On a client exception, the last transaction is read and
        /// confirmed, the currency message is shown for one specific HResult, and the message is
        /// written to the console before rethrowing. An exception from either recovery call
        /// replaces the original one.
        /// </summary>
        private BuyResponse DoBuyProcedure(CreditValidatorParams validatorParams)
        {

            try
            {
                BuyRequest request = new BuyRequest();
                var resolutionMode = BuyRequest.TransactionResolutionModeEnum.Online;
                if (!validatorParams.Online)
                    resolutionMode = BuyRequest.TransactionResolutionModeEnum.Offline;

                request.TransactionRequestType = BuyRequest.TransactionRequestTypeEnum.Buy; //venta
                request.TransactionResolutionMode = resolutionMode;
                request.TransactionCurrencyCode = (BuyRequest.TransactionCurrencyCodeEnum)ConvertCurrencyCodeToPosNet( validatorParams.MileLioMonedaCode); // moneda
                // Math.Round with no mode rounds halves to even, so 10.125 becomes 10.12 and
                // 10.375 becomes 10.38; BuyQueryResult rounds Monto the same way when it compares
                // amounts.
                request.TransactionAmount = Math.Round(validatorParams.Monto, 2); //monto
                request.TransactionInstallments = (int)validatorParams.Cuotas; //cuotas
                // Same hyphen split as in DoVoidProcedure.
                request.ReceiptNumber = CreditConfig.NroRegistroImpositivo.Substring(CreditConfig.NroRegistroImpositivo.IndexOf('-') + 1); //recibo
                request.TicketsToPrint = new List<BuyRequest.TicketsToPrintEnum>
                {
                    BuyRequest.TicketsToPrintEnum.Merchant,
                    BuyRequest.TicketsToPrintEnum.Customer
                };
                return RestAPI.DoBuy(request);
            }
            catch (Exception e)
            {
                GetLastTransactionProcedure();
                ConfirmTransactionProcedure();

                if (e.HResult == -2146232969)
                    CheckCurrencyMappingMessage(validatorParams.MileLioMonedaCode);
                Console.WriteLine("[POSNET ERROR] " + e.Message);
                throw e;
            }
        }



        /// <summary>
        /// Maps a Buy, Void or GetLastTransaction answer into the same result fields; any other
        /// type gives null. TarjetaBin takes the first six characters of CardNumber, so a shorter
        /// card number makes Substring throw. The GetLastTransaction branch forces Aprobado to true
        /// and leaves ErrorInterno unset, whatever aprobado says. AutorizacionManual mirrors an
        /// offline request, and CodComercio comes from the configuration's Sucursal, not from the
        /// terminal.
        /// </summary>
        private CreditValidatorResult SendSuccessfulResponse(object apiresponse, CreditValidatorParams validatorParams, string ipointcode, bool aprobado)
        {
            if(apiresponse is BuyResponse)
            {
                var resp = (BuyResponse)apiresponse;
                return new CreditValidatorResult
                {
                    Aprobado = aprobado,
                    EsDebito = validatorParams.EsDebito,
                    Cuotas = (short)resp.TransactionInstallments,
                    NroTarjeta = resp.CardNumber,
                    TarjetaBin = resp.CardNumber.Substring(0, 6),
                    MileLioTarjetaCode = ipointcode,
                    NroAutorizacion = resp.HostAuthorizationCode,
                    Monto = (decimal)resp.TransactionAmount,
                    MileLioMonedaCode = validatorParams.MileLioMonedaCode,
                    IDTerminal = resp.TerminalIdentification,
                    NroTicket = resp.HostTicketNumber.ToString(),
                    Lote = resp.HostBatchNumber.ToString(),
                    AutorizacionManual = (!validatorParams.Online),
                    LecturaManual = false,
                    CodComercio = CreditConfig.Sucursal,
                    Respuesta = resp.ResultMessage,
                    ErrorInterno = !aprobado,
                };
            }
            else if(apiresponse is VoidResponse)
            {
                var resp = (VoidResponse)apiresponse;
                return new CreditValidatorResult
                {
                    Aprobado = aprobado,
                    EsDebito = validatorParams.EsDebito,
                    Cuotas = (short)resp.TransactionInstallments,
                    NroTarjeta = resp.CardNumber,
                    TarjetaBin = resp.CardNumber.Substring(0, 6),
                    MileLioTarjetaCode = ipointcode,
                    NroAutorizacion = resp.HostAuthorizationCode,
                    Monto = (decimal)resp.TransactionAmount,
                    MileLioMonedaCode = validatorParams.MileLioMonedaCode,
                    IDTerminal = resp.TerminalIdentification,
                    NroTicket = resp.HostTicketNumber.ToString(),
                    Lote = resp.HostBatchNumber.ToString(),
                    AutorizacionManual = (!validatorParams.Online),
                    LecturaManual = false,
                    CodComercio = CreditConfig.Sucursal,
                    Respuesta = resp.ResultMessage,
                    ErrorInterno = !aprobado,

                };
            }
            else if (apiresponse is GetLastTransactionResponse)
            {
                var resp = (GetLastTransactionResponse)apiresponse;
                return new CreditValidatorResult
                {
                    Aprobado = true,
                    EsDebito = validatorParams.EsDebito,
                    Cuotas = (short)resp.TransactionInstallments,
                    NroTarjeta = resp.CardNumber,
                    TarjetaBin = resp.CardNumber.Substring(0, 6),
                    MileLioTarjetaCode = ipointcode,
                    NroAutorizacion = resp.HostAuthorizationCode,
                    Monto = (decimal)resp.TransactionAmount,
                    MileLioMonedaCode = validatorParams.MileLioMonedaCode,
                    IDTerminal = resp.TerminalIdentification,
                    NroTicket = resp.HostTicketNumber.ToString(),
                    Lote = resp.HostBatchNumber.ToString(),
                    AutorizacionManual = (!validatorParams.Online),
                    LecturaManual = false,
                    CodComercio = CreditConfig.Sucursal,
                    Respuesta = resp.ResultMessage
                };
            }
            else
                return null;

        }
        /// <summary>
        /// Carries only the failure flags and message; card, amount and ticket fields keep their
        /// defaults.
        /// </summary>
        private CreditValidatorResult SendFailedResponse(string errormsg)
        {
            return new CreditValidatorResult
            {
                Aprobado = false,
                ErrorInterno = true,
                Respuesta = errormsg
            };
        }

        /// <summary>
        /// Uses the MainWindow stored by the last buy or void, not a control passed in.
        /// </summary>
        private void CheckCurrencyMappingMessage(string code)
        {
            using (var waitCursor = new WaitCursorHelper(MainWindow))
            {
                MessageHandler.ShowErrorMessage(MainWindow as Window, "No se encontró el mapeo de código de moneda " + code + " \nPor favor revisar la conversion de codigos entre sistemas", waitCursor);
            }
        }
        /// <summary>
        /// Retries once, with a fresh request, on any exception; an exception from the retry
        /// reaches the caller.
        /// </summary>
        private GetLastTransactionResponse GetLastTransactionProcedure()
        {
            try
            {
                GetLastTransactionRequest request = new GetLastTransactionRequest();
                request.TransactionRequestType = GetLastTransactionRequest.TransactionRequestTypeEnum.GetLastTransaction;
                return RestAPI.GetLastTransaction(request);
            }
            catch (Exception)
            {
                GetLastTransactionRequest request = new GetLastTransactionRequest();
                request.TransactionRequestType = GetLastTransactionRequest.TransactionRequestTypeEnum.GetLastTransaction;
                return RestAPI.GetLastTransaction(request);
            }
        }

        /// <summary>
        /// As in the void, MainWindow is set first, so messages raised during the buy use this
        /// caller's control.
        /// </summary>
        private CreditValidatorResult BuyQueryResult(CreditValidatorParams validatorParams)
        {

            MainWindow = validatorParams.MainControl as FrameworkElement;
            var response = DoBuyProcedure(validatorParams);

            // Same fallback as in the void. ConvertMileLioCardCode throws KeyNotFoundException
            // when TarjetaCod is not mapped.
            if (StringUtils.IsNullOrEmpty(CurrentPosNetCardCode))
                CurrentPosNetCardCode = ConvertMileLioCardCode(validatorParams.TarjetaCod);
                

            // As with the void, the purchase result is taken from GetLastTransaction when the
            // direct call did not succeed. A last transaction whose ResponseActions is "Refuse", or
            // whose amount or installments differ from this request, is still confirmed on the
            // terminal but is reported here as a failure.
            if (response.ResultCode != -1)
            {
                GetLastTransactionResponse respGet;

                respGet = WaitUntilSuccesfulConnection();
                var cardCode = ConvertPosNetCardCode(CurrentPosNetCardCode);

                if (respGet.ResultCode == -1)
                {
                    ConfirmTransactionProcedure();
                    // Example: a Monto of 250.004 rounds to 250.00, so a last transaction of
                    // 250.00 with the same installments passes, while 250.01 does not.
                    if(respGet.ResponseActions != "Refuse"
                        && (decimal)respGet.TransactionAmount == Math.Round(validatorParams.Monto, 2)
                        && (int)respGet.TransactionInstallments == (int)validatorParams.Cuotas)
                        return SendSuccessfulResponse(respGet, validatorParams, cardCode, true);
                }

                // The failure message comes from the original Buy answer, not from the polled
                // transaction. When the poll never reached -1, nothing is confirmed before
                // returning.
                return new CreditValidatorResult
                {
                    Aprobado = false,
                    ErrorInterno = true,
                    Respuesta = response.ResultMessage
                };
            }
            else
            {



                // Unlike the void, the host's own message is added to the code shown on a
                // rejection.
                bool success = HandleHostResultCodeFinancialRequest((int)response.HostResultCode, validatorParams.MainControl,response.HostResultMessage);
                var cardCode = ConvertPosNetCardCode(CurrentPosNetCardCode);

                if (success)
                {
                    // As with the void, a successful buy is not confirmed here.
                    return SendSuccessfulResponse(response, validatorParams, cardCode,success);
                }

                ConfirmTransactionProcedure();
                return new CreditValidatorResult
                {
                    Aprobado = false,
                    ErrorInterno = true,
                    Respuesta = response.ResultMessage
                };


            }
        }


        /// <summary>
        /// Waits 5 seconds and makes one call. While the answer is not -1, it retries at most four
        /// more times, sleeping 10 seconds after each. Worst case is five calls and 45 seconds of
        /// sleep, the last sleep coming after the final call. The last answer is returned even when
        /// it is still a failure, so callers must check ResultCode. The sleeps block the calling
        /// thread.
        /// </summary>
        private GetLastTransactionResponse WaitUntilSuccesfulConnection()
        {
            Thread.Sleep(5000);
            int reintentos = 0;
            GetLastTransactionResponse respGet = GetLastTransactionProcedure();
            while (respGet.ResultCode != -1 && reintentos != 4)
            {
                respGet = GetLastTransactionProcedure();
                Thread.Sleep(10000);
                reintentos++;
            }
            return respGet;
        }


        /// <summary>
        /// Returns true without contacting the terminal; receipts are requested through
        /// TicketsToPrint on each buy and void.
        /// </summary>
        public override bool PrintTransaction()
        {
            return true;
        }

        #endregion

        #region GetCard

        /// <summary>
        /// Lee la tarjeta del cliente y genera el objeto CreditValidatorResult correspondiente
        /// </summary>
        /// <returns>Estructura de datos de respuesta de lectura de tarjeta</returns>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            // Any code other than -1 goes to HandleFailedGetCard, which cancels the read and
            // confirms. That includes the 999 GetCardProcedure builds after an exception, so in
            // that case the cancel and confirm are sent twice.
            var response = GetCardProcedure(param);

            if (response.ResultCode == -1)
            {
                return SuccesfulGetCardResult(response, param);
            }
            else
            {
                return HandleFailedGetCard(response);
            }
        }



        /// <summary>
        /// The card read uses fixed values: amount 1, currency _32, ReadExpiration 120 and WaitTime
        /// 30, whatever the sale's amount and currency. The transaction type follows the operation:
        /// Buy for Venta, Void otherwise.
        /// </summary>
        private GetCardResponse GetCardProcedure(CreditValidatorParams param)
        {
            int amount = 1;

            try
            {
                GetCardRequest request = new GetCardRequest();

                var reqType = (param.Operacion == CreditValidatorParams.TipoOperacion.Venta ? GetCardRequest.TransactionTypeEnum.Buy : GetCardRequest.TransactionTypeEnum.Void);

                request.TransactionRequestType = GetCardRequest.TransactionRequestTypeEnum.GetCard;
                request.TransactionType = reqType;
                request.ReadExpiration = 120;
                request.TransactionAmount = amount;
                request.WaitTime = 30;
                request.TransactionCurrencyCode = GetCardRequest.TransactionCurrencyCodeEnum._32;

                var resp = RestAPI.GetCard(request);


                // Only this exact message triggers the retry. The read is cancelled and confirmed,
                // then a second GetCard is sent carrying only the request type, transaction type
                // and ReadExpiration, and its answer is returned unchecked.
                if (resp.ResultMessage != null && resp.ResultMessage == "Error transforming the request.")
                {
                    ConnectionTimeoutGetCard();
                    var request2 = new GetCardRequest();
                    request2.TransactionRequestType = GetCardRequest.TransactionRequestTypeEnum.GetCard;
                    request2.TransactionType = reqType;
                    request2.ReadExpiration = 120;

                    return RestAPI.GetCard(request2);

                }

                return resp;
            }
            catch (Exception)
            {
                // Any exception from the GetCard calls or the retry path cancels the read,
                // confirms, and returns a built answer with ResultCode 999, so the caller sees a
                // failure instead of an exception. An exception from the cancel or confirm here is
                // not caught.
                ConnectionTimeoutGetCard();
                return new GetCardResponse
                {
                    ResultCode = 999,
                    ResultMessage = "Max time lapse to process the incomming request was reached.Please, try again faster!"
                };
            }
        }

        /// <summary>
        /// CurrentPosNetCardCode is stored before any check, so a QR read or a failed mapping still
        /// leaves it set for the next buy or void. A QR read returns a result with only QRInput
        /// set. An unmapped card abbreviation or currency cancels the read and confirms, then
        /// returns a failure with its own message. Otherwise Aprobado is true, since ReadCard calls
        /// this only after ResultCode -1.
        /// </summary>
        private CreditValidatorResult SuccesfulGetCardResult(GetCardResponse response,CreditValidatorParams param)
        {
            this.CurrentPosNetCardCode = response.CardAbbreviation;
            try
            {
                if (response.CardInputMode == GetCardResponse.CardInputModeEnum.Q && response.CardInputModeDescription == GetCardResponse.CardInputModeDescriptionEnum.QR)
                    return new CreditValidatorResult { QRInput = true };

                var externalCard = ConvertPosNetCardCode(response.CardAbbreviation);

                if (externalCard == null)
                {
                    HandleFailedGetCard(response);
                    return SendFailedResponse("No se encontro el mapeo del código externo " + response.CardAbbreviation + " en mapeo de codigos externos");
                }

                if (ConvertCurrencyCodeToPosNet(param.MileLioMonedaCode) == 0)
                {
                    HandleFailedGetCard(response);
                    return SendFailedResponse("No se encontro el mapeo de la moneda " + param.MileLioMonedaCode + " en mapeo de codigos externos");
                }

                return new CreditValidatorResult
                {
                    Aprobado = response.ResultCode == -1,
                    MileLioTarjetaCode = externalCard,
                    TarjetaBin = response.CardNumber.Substring(0, 6),
                    NroTarjeta = response.CardNumber,
                    EsDebito = (response.CardType == GetCardResponse.CardTypeEnum.D),
                    MileLioMonedaCode = param.MileLioMonedaCode,
                    Cuotas = param.Cuotas,
                    LecturaManual = false,
                    TransactionId = param.TransactionId
                };
            } 
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Cancels the read before confirming; the result carries the terminal's ResultMessage,
        /// whatever caused the failure.
        /// </summary>
        private CreditValidatorResult HandleFailedGetCard(GetCardResponse response)
        {
            var output = new CreditValidatorResult();
            output.Aprobado = false;
            output.ErrorInterno = true;
            output.Respuesta = response.ResultMessage;

            var request = new CancelGetCardRequest();
            request.TransactionRequestType = CancelGetCardRequest.TransactionRequestTypeEnum.CancelGetCard;
            RestAPI.CancelGetCard(request);
            ConfirmTransactionProcedure();

            return output;

        }


        /// <summary>
        /// Same cancel-then-confirm sequence as HandleFailedGetCard, without building a result.
        /// </summary>
        private void ConnectionTimeoutGetCard()
        {
            var request = new CancelGetCardRequest();
            request.TransactionRequestType = CancelGetCardRequest.TransactionRequestTypeEnum.CancelGetCard;
            RestAPI.CancelGetCard(request);
            ConfirmTransactionProcedure();
        }
        #endregion QueryResult

        #region ConfirmTransaction

        /// <summary>
        /// Sends ConfirmTransaction with no other fields; its answer is discarded everywhere except
        /// in ConfirmTransaction.
        /// </summary>
        private ConfirmTransactionResponse ConfirmTransactionProcedure()
        {
            ConfirmTransactionRequest request = new ConfirmTransactionRequest();
            request.TransactionRequestType = ConfirmTransactionRequest.TransactionRequestTypeEnum.ConfirmTransaction;


            return RestAPI.ConfirmTransaction(request);
        }

        /// <summary>
        /// Returns 0 when the MileLio currency has no mapping, 1 when it maps to
        /// CODIGO_PESOS_DEFAULT, and 2 for any other mapped value. For example, a currency mapped
        /// to "32" gives 1, and one mapped to "840" gives 2. Callers cast the number into the
        /// request's currency enum, and SuccesfulGetCardResult treats 0 as a missing mapping.
        /// </summary>
        private int ConvertCurrencyCodeToPosNet(string mileLioCurrency)
        {
            if (!CurrencyMapping.ContainsKey(mileLioCurrency))
            {
                return 0;
            }
            else
            {
                if (CurrencyMapping[mileLioCurrency] == CODIGO_PESOS_DEFAULT)
                {
                    return 1; //ARS
                }
                else {
                    return 2; //USD
                }
            }
        }

        /// <summary>
        /// Looks up CurrencyMapping with "32" for _32 and "840" for anything else; the indexer
        /// throws KeyNotFoundException when that key is absent.
        /// </summary>
        private string ConvertPosNetCurrencyToiPoint(BuyRequest.TransactionCurrencyCodeEnum posNetCurrency)
        {
            string code = CODIGO_DOLARES_DEFAULT; 
            if (posNetCurrency == BuyRequest.TransactionCurrencyCodeEnum._32)
            {
                code = CODIGO_PESOS_DEFAULT; //pesos
            }
            
            return CurrencyMapping[code];
        }

        /// <summary>
        /// Returns the MileLio card code for an external code, or null when it is unmapped; the
        /// wait cursor spans only the lookup.
        /// </summary>
        private string ConvertPosNetCardCode(string posNetCardCode)
        {

            using (new WaitCursorHelper(MainWindow))
            {

                if (ExternalCardMapping.ContainsKey(posNetCardCode))
                {
                    return ExternalCardMapping[posNetCardCode];
                } else
                {
                    return null;
                }

                
            }
        }

        /// <summary>
        /// Despite the parameter name, the argument is a MileLio code and the result is the
        /// external code; an unmapped code throws KeyNotFoundException from the indexer.
        /// </summary>
        private string ConvertMileLioCardCode(string posNetCardCode)
        {
            return CardMapping[posNetCardCode];
        }

        #endregion

        /// <summary>
        /// Both codes are trimmed, so " VI " and "VI" map alike, and a null code throws from Trim.
        /// An entry of any other entity type is ignored. Calling this a second time on the same
        /// instance makes the Adds throw on keys already present.
        /// </summary>
        protected override void GenerateMapping()
        {
            foreach (IMapeoCodigosSistema mapeo in this.CreditConfig.ListaMapeos)
            {
                var mileLioCode = mapeo.CodigoMileLio.Trim();
                var externalCode = mapeo.CodigoExterno.Trim();

                if (mapeo.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                {
                    
                    AddExtCard(mileLioCode,externalCode);

                }
                else if (mapeo.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                {
                    AddExtCurrency(mileLioCode, externalCode);
                }
            }
        }

        /// <summary>
        /// The first argument receives the MileLio code from GenerateMapping and the second the
        /// external code; Add throws ArgumentException on a repeated key in either dictionary.
        /// </summary>
        private void AddExtCurrency(string extcurrency, string extipoint)
        {
            CurrencyMapping.Add(extcurrency, extipoint);
            ExternalCurrencyMapping.Add(extipoint, extcurrency);
        }

        /// <summary>
        /// The first argument receives the MileLio code. A repeated MileLio code is skipped for
        /// CardMapping, but a repeated external code throws from ExternalCardMapping.Add.
        /// </summary>
        private void AddExtCard(string extcard, string ipointcard)
        {
            if(!CardMapping.ContainsKey(extcard)) CardMapping.Add(extcard, ipointcard);
            ExternalCardMapping.Add(ipointcard, extcard);
        }



        /// <summary>
        /// Empty: all setup happens in the constructor.
        /// </summary>
        protected override void InitComponent(CreditValidatorConfig CreditValidatorConfig)
        {
            
        }

        /// <summary>
        /// Empty: no cleanup is done here.
        /// </summary>
        protected override void ReleaseComponent()
        {
            
        }

        /// <summary>
        /// Devuelvo el comportamiento de este validador
        /// </summary>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public static new CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            // Returns the same flags whatever parametros holds. ImplementsReadCard matches the
            // ReadCard override, and AutomaticSelfPrintTransactions matches the receipts requested
            // by each buy and void.
            return new CreditValidatorBehaviour
            {
                AllowReprintAnyTransaction = false,
                AutomaticSelfPrintTransactions = true,
                HasOwnGUI = false,
                ImplementsReadCard = true,
                RequiresPOSCode = true
            };
        }
    }
}
