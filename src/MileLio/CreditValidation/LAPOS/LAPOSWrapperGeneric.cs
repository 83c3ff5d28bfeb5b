/*
 * Drives a LAPOS payment terminal over a serial port for the shared CreditValidator contract,
 * covering sales, voids, refunds, batch close and ticket printing. The constructor checks the
 * branch code, reads the port from the wrapper parameter file and builds two-way code maps between
 * MileLio and terminal codes for cards and currencies. Every later call depends on these maps and
 * on comPort. DoQuery shows a progress popup and calls RealizarVenta or RealizarAnulacion. When
 * the terminal reports a timeout, it loops to retry online or to fall back to offline. Each
 * terminal operation opens its own VPIDisposableWrapper through CreateInstance, and DoQuery
 * appends a trace to a daily log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Path = System.IO.Path;
using vpiCSharpWrapper;


namespace MileLio.CreditValidation.LAPOS
{
    public class LAPOSWrapperGeneric : CreditValidator
    {
        /// <summary>
        /// Numero de puerto con el que se comunica con el LAPOS
        /// </summary>
        private int comPort;

        private Dictionary<string, string> mapeoMonedasKey;        // key: codigo de la moneda de MileLio; value: codigo del comercio
        /// <summary>
        /// The setter swaps the whole dictionary, and nothing keeps it in step with
        /// MapeoMonedasValue. GenerateMapping replaces it with a new dictionary whenever it runs.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasKey
        {
            get { return mapeoMonedasKey; }
            set { mapeoMonedasKey = value; }
        }

        private Dictionary<string, string> mapeoMonedasValue;        // key: codigo del comercio; value: codigo de la moneda de MileLio
        public Dictionary<string, string> MapeoMonedasValue
        {
            get { return mapeoMonedasValue; }
            set { mapeoMonedasValue = value; }
        }


        private Dictionary<string, string> mapeoTarjetasCreditoValue;        // key: codigo del comercio; value: codigo de la tarjeta de MileLio
        public Dictionary<string, string> MapeoTarjetasCreditoValue
        {
            get { return mapeoTarjetasCreditoValue; }
            set { mapeoTarjetasCreditoValue = value; }
        }

        private Dictionary<string, string> mapeoTarjetasCreditoKey;        // key: codigo de la tarjeta de MileLio; value: codigo del comercio
        public Dictionary<string, string> MapeoTarjetasCreditoKey
        {
            get { return mapeoTarjetasCreditoKey; }
            set { mapeoTarjetasCreditoKey = value; }
        }

        /// <summary>
        /// Assigned in the constructor before ReadConfigFile and GenerateMapping, which both read
        /// it.
        /// </summary>
        private CreditValidatorConfig configData = null;

        /// <summary>
        /// Velocidad de comunicación en baudios, según el manual es esta.
        /// </summary>
        private const ushort speeed = 19200;
        /// <summary>
        /// Tamaño del byte, según el manual es este.
        /// </summary>
        private const ushort byteSize = 8;
        /// <summary>
        /// Paridad, según el manual es esta.
        /// </summary>
        private const char paridad = 'N';
        /// <summary>
        /// Bit de parada, según el manual es este.
        /// </summary>
        private const ushort bitParada = 1;


        /// <summary>
        /// A blank Sucursal is rejected first, because it is sent to the terminal on sales and
        /// refunds and returned as CodComercio. configData must be assigned before ReadConfigFile
        /// and GenerateMapping run, since both read it.
        /// </summary>
        public LAPOSWrapperGeneric(CreditValidatorConfig config)
            : base(config)
        {
            if (StringUtils.IsNullOrWhiteSpace(config.Sucursal))
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Sucursal (Código de Comercio). Comuníquese con el administrador del sistema", ExceptionType.ERROR);
            }

            this.configData = config;
            ReadConfigFile();
            GenerateMapping();
        }

        private void ReadConfigFile()
        {
            // The path comes from configData.ParametrosWrapper. Each non-blank line whose first
            // character is not # must be a KEY=VALUE pair.
            var lines = File.ReadAllLines(configData.ParametrosWrapper);
            foreach (var line in lines)
            {
                if (!StringUtils.IsNullOrWhiteSpace(line))
                {
                    if (!line.StartsWith("#"))
                    {
                        // All whitespace is removed before splitting at the first =, and both
                        // parts are then upper-cased. So "Puerto = com 3" gives param PUERTO and
                        // valor COM3.
                        var lineNospaces = StringUtils.RemoveAllWhiteSpace(line);
                        var param = lineNospaces.Substring(0, lineNospaces.IndexOf("=")).Trim().ToUpper();
                        var valor = lineNospaces.Substring(lineNospaces.IndexOf("=") + 1).Trim().ToUpper();

                        // Four spellings are accepted for the port key. Any other key aborts
                        // construction with a BusinessException.
                        if (param == "PUERTO" || param == "COMPORT" || param == "COM_PORT" || param == "PORT")
                        {
                            // The COM prefix is optional, so COM3 and 3 both give comPort 3. If
                            // the file has no port line, comPort keeps 0 and CreateInstance opens
                            // COM0.
                            if (!int.TryParse(valor.Replace("COM", ""), out this.comPort))
                            {
                                throw new BusinessException(String.Format("Error en archivo de configuración {0}. Formato de Número de puerto inválido ({1})", configData.ParametrosWrapper, valor), ExceptionType.ERROR);
                            }
                        }
                        else
                        {
                            throw new BusinessException(String.Format("Error en archivo de configuración {0}. No se reconoce la configuración \"{1}\"", configData.ParametrosWrapper, param), ExceptionType.ERROR);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Codes are trimmed and upper-cased on both sides, which makes every later lookup
        /// case-insensitive. Entries with an empty MileLio code are skipped.
        /// </summary>
        protected override void GenerateMapping()
        {
            // Fresh dictionaries are created on each call, so running it again discards earlier
            // mappings, including any set through the public setters.
            mapeoMonedasKey = new Dictionary<string, string>();
            mapeoMonedasValue = new Dictionary<string, string>();
            mapeoTarjetasCreditoKey = new Dictionary<string, string>();
            mapeoTarjetasCreditoValue = new Dictionary<string, string>();

            foreach (IMapeoCodigosSistema mapeo in configData.ListaMapeos)
            {
                string key = StringUtils.TrimOrEmpty(mapeo.CodigoExterno).ToUpper();
                string value = StringUtils.TrimOrEmpty(mapeo.CodigoMileLio).ToUpper();

                if (!StringUtils.IsNullOrWhiteSpace(value))
                {
                    // Mappings for entities other than TARJETA_CREDITO and MONEDA fail both checks
                    // and are ignored.
                    if (mapeo.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                    {
                        // A repeated MileLio code makes Add throw ArgumentException, not
                        // BusinessException. The Key dictionary is filled before the duplicate
                        // check, so it may hold one entry more than Value when the exception is
                        // raised.
                        mapeoTarjetasCreditoKey.Add(value.ToUpper(), key);
                        // Two MileLio cards cannot share one terminal code, or the reverse lookup
                        // would be ambiguous.
                        if (mapeoTarjetasCreditoValue.ContainsKey(key))
                        {
                            throw new BusinessException(StringUtils.FormatString("El código {0} de la tarjeta {1} se encuentra repetido con el de {2}.", key, value, mapeoTarjetasCreditoValue[key]), ExceptionType.VALIDATION);
                        }
                        else
                        {
                            mapeoTarjetasCreditoValue.Add(key, value.ToUpper());
                        }

                    }
                    if (mapeo.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                    {
                        // As with cards, a repeated MileLio currency code makes Add throw
                        // ArgumentException before the reverse check runs.
                        mapeoMonedasKey.Add(value.ToUpper(), key);
                        // The same rule applies to currencies: each terminal code may map back to
                        // only one MileLio currency.
                        if (mapeoMonedasValue.ContainsKey(key))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} de la moneda {1} ya es utilizado para la moneda {2}", key, value, mapeoMonedasValue[key]), ExceptionType.VALIDATION);
                        }
                        else
                        {
                            mapeoMonedasValue.Add(key, value.ToUpper());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Translates a MileLio currency code to the terminal code through mapeoMonedasKey;
        /// upper-casing matches how GenerateMapping stored the keys. Unlike
        /// ConvertFromCodTarjetaMilelio it does not trim, so a code with a trailing space is not
        /// found and raises CreditValidationException.
        /// </summary>
        private string ConvertFromMonedaMilelio(string MileLioMonedaCode)
        {
            string code = MileLioMonedaCode.ToUpper();
            if (mapeoMonedasKey.ContainsKey(code))
            {
                return mapeoMonedasKey[code];
            }
            throw new CreditValidationException("Moneda " + MileLioMonedaCode + " no definida.");
        }

        /// <summary>
        /// Reverse lookup from a terminal currency code to the MileLio code through
        /// mapeoMonedasValue. An unknown code raises CreditValidationException.
        /// </summary>
        private string ConvertToCodMonedaMilelio(string moneda)
        {
            moneda = moneda.ToUpper();

            if (mapeoMonedasValue.ContainsKey(moneda))
            {
                return mapeoMonedasValue[moneda];
            }

            throw new CreditValidationException("Moneda " + moneda + " no definida.");

        }

        /// <summary>
        /// Looks up the terminal card id as given, then retries with the suffix (D) appended. For
        /// id X1 with only X1(D) mapped, the first lookup misses and the second returns the MileLio
        /// code. If both miss, TarjetaCreditoNotFoundException is thrown.
        /// </summary>
        protected string ConvertToCodTarjetaMilelio(string idTarjeta)
        {
            string id = idTarjeta.ToUpper();

            if (mapeoTarjetasCreditoValue.ContainsKey(id))
            {
                return mapeoTarjetasCreditoValue[id];
            }

            id = id + "(D)";

            if (mapeoTarjetasCreditoValue.ContainsKey(id))
            {
                return mapeoTarjetasCreditoValue[id];
            }

            throw new TarjetaCreditoNotFoundException("Tarjeta ID:" + idTarjeta + "en TransAct no definida en MileLio");
        }

        /// <summary>
        /// Trims and upper-cases the MileLio code, then returns the mapped terminal code with a
        /// trailing (D) removed, so a mapping to X1(D) yields X1. ConvertToCodTarjetaMilelio undoes
        /// this by trying X1 and then X1(D).
        /// </summary>
        protected string ConvertFromCodTarjetaMilelio(string codTarjetaMilelio)
        {
            codTarjetaMilelio = StringUtils.TrimOrEmpty(codTarjetaMilelio).ToUpper();

            if (mapeoTarjetasCreditoKey.ContainsKey(codTarjetaMilelio))
            {
                string res = mapeoTarjetasCreditoKey[codTarjetaMilelio];

                if (res.EndsWith("(D)"))
                {
                    res = res.Replace("(D)", "");
                }

                return res;
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Código de Tarjeta:" + codTarjetaMilelio + " en MileLio no definido en LaPOS.");
            }
        }

        /// <summary>
        /// No connection is kept between calls, because each operation opens and disposes its own
        /// wrapper through CreateInstance. So there is nothing to set up here or in
        /// ReleaseComponent.
        /// </summary>
        protected override void InitComponent(CreditValidatorConfig config)
        {
        }

        protected override void ReleaseComponent()
        {
        }

        /// <summary>
        /// Runs the terminal's batch close and returns the name of the vpiReturn value rather than
        /// a bool, for example approved.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            using (var wr = CreateInstance())
            {
                vpiFunctions.vpiReturn res = wr.Instance.BatchCloseWrapper();
                return res.ToString();
            }
        }
    

        /// <summary>
        /// Card reading outside a transaction is not offered, which matches ImplementsReadCard
        /// being false in GetCreditValidatorBehaviour.
        /// </summary>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both argument checks run before the popup exists and outside the try block, so a missing
        /// argument opens no popup and writes no log entry.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false)
        {
            string trace = "";

            if (CreditValidatorParams == null)
            {
                throw new ArgumentNullException("CreditValidatorParams");
            }

            if (CreditValidatorParams.MainControl == null)
            {
                throw new ArgumentNullException("CreditValidatorParams.MainControl");
            }

            // The popup opens before the try block, and the finally block closes it and detaches
            // the child on every exit path, exceptions included.
            PopupNonTopmost popup = new PopupNonTopmost();
            ValidacionFinancieraPopup val = new ValidacionFinancieraPopup(CreditValidatorParams.MileLioMonedaCode, CreditValidatorParams.Monto, CreditValidatorParams.Cuotas, CreditValidatorParams.Online);

            popup.Child = val;
            popup.PlacementTarget = CreditValidatorParams.MainControl;
            popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            popup.StaysOpen = true;
            popup.IsTopmost = true;                 // Si no esta la propiedad a verdadero, en las operaciones locales, se va atras
            popup.PopupAnimation = PopupAnimation.None;
            popup.AllowsTransparency = true;
            popup.IsOpen = true;
            popup.MinHeight = popup.MinWidth = 400;
            popup.Visibility = Visibility.Visible;

            // Forces a layout pass so the popup is measured and arranged before the synchronous
            // terminal call starts.
            CreditValidatorParams.MainControl.UpdateLayout();


            try
            {
                // Rounded only for the trace, and Math.Round on decimal rounds halves to even:
                // 10.005 logs as 10.00 and 10.015 as 10.02. The terminal calls still receive the
                // unrounded data.Monto.
                decimal monto = System.Math.Round(CreditValidatorParams.Monto, 2);

                // Building the trace runs both code conversions. An unmapped currency or card
                // therefore throws here, before any terminal call, and the catch block still
                // records the error.
                trace += Environment.NewLine
                    + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: DO QUERY:", DateTime.Now)
                    + Environment.NewLine + "\tParametros:"
                    + Environment.NewLine + "\t\tEditable = " + editable.ToString()
                    + Environment.NewLine + "\t\tOperacion = " + CreditValidatorParams.Operacion.ToString()
                    + Environment.NewLine + "\t\tMonto = " + monto.ToString()
                    + Environment.NewLine + "\t\tMoneda = " + ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode)
                    + Environment.NewLine + "\t\tNro Doc Original = " + CreditValidatorParams.NroDocOriginal
                    + Environment.NewLine + "\t\tCuotas = " + CreditValidatorParams.Cuotas.ToString()
                    + Environment.NewLine + "\t\tTarjeta = " + ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);

                // A local copy, so switching to offline during retries leaves the caller's
                // parameters unchanged.
                bool online = CreditValidatorParams.Online;

                // Each pass refreshes the popup's offline notice and repeats the whole operation.
                // The loop ends only through return or an exception.
                while (true)
                {
                    val.SetOnline(online);
                    CreditValidatorParams.MainControl.UpdateLayout();

                    Tuple<CreditValidatorResult, bool> res = null;

                    switch(CreditValidatorParams.Operacion)
                    {
                        case CreditValidatorParams.TipoOperacion.Venta:
                            res = RealizarVenta(CreditValidatorParams, online);
                            break;
                        case CreditValidatorParams.TipoOperacion.Anulacion:
                        case CreditValidatorParams.TipoOperacion.Devolucion:
                            res = RealizarAnulacion(CreditValidatorParams, CreditValidatorParams.Operacion, online);
                            break;
                    }

                    // Item2 is true only when the terminal returned errotimeout. Any other
                    // outcome, approved or not, is returned at once.
                    if (res.Item2)
                    {
                        var msgRes = MessageHandler.ShowConfirmationMessageCancel(
                            @"¿Error de comunicación, desea realizar la operación Off-line?"
                            , leftButtonText: "Reintentar On-Line"
                            , rightButtonText: "Off-Line"
                            );

                        // YES retries in the current mode and NO retries offline. For CANCEL and
                        // any other answer, break leaves only the switch, so control reaches the
                        // return and the timed-out result is returned with Aprobado false.
                        switch (msgRes)
                        {
                            case MessageConfirmationResult.YES:
                                continue;
                            case MessageConfirmationResult.NO:
                                online = false;
                                continue;
                            case MessageConfirmationResult.CANCEL:
                            default:
                                break;
                        }
                    }
                    CreditValidatorResult retorno = res.Item1;
                    trace += Environment.NewLine + "\tRetorno:";

                    return retorno;
                }
            }
            catch (Exception e)
            {
                // The message and stack trace reach the daily log through the finally block, and
                // the exception is rethrown unchanged.
                trace += Environment.NewLine + "\tERROR: " + e.Message + Environment.NewLine + "\t\t" + e.StackTrace;
                throw;
            }
            finally
            {
                // Logging runs on success and failure alike, before the popup is closed.
                LAPOSWrapperGeneric.LogAction(trace);
                if (popup != null)
                {
                    popup.IsOpen = false;
                    popup.Child = null;
                }
            }
        }

        /// <summary>
        /// Sends a purchase to the terminal and maps its answer into a CreditValidatorResult. The
        /// tuple's boolean tells DoQuery whether the terminal timed out, which is what triggers the
        /// retry prompt.
        /// </summary>
        private Tuple<CreditValidatorResult, bool> RealizarVenta(CreditValidatorParams data, bool online)
        {
            using (var wr = CreateInstance())
            {
                var res = wr.Instance.PurchaseWrapper(data.Monto
                    , data.NroDocumento
                    , data.Cuotas
                    , ConvertFromCodTarjetaMilelio(data.TarjetaCod)
                    , "1"
                    , 0
                    , configData.Sucursal
                    , configData.NombreComercio
                    , configData.NroRegistroImpositivo
                    , online
                    );

                CreditValidatorResult retorno = new CreditValidatorResult();

                // Terminal output fields are copied only on approved; the card comes back as
                // panFirst6 and panLast4.
                if (res.Item1 == vpiFunctions.vpiReturn.approved)
                {
                    retorno.Aprobado = true;
                    retorno.NroAutorizacion = res.Item2.authCode;
                    retorno.NroTicket = res.Item2.ticketNumber;
                    retorno.CodRespuesta = res.Item2.hostRespCode;
                    retorno.Lote = res.Item2.batchNumber;
                    retorno.TitularTarjeta = res.Item2.customerName;
                    retorno.IDTerminal = res.Item2.terminalID;
                    retorno.Respuesta = res.Item2.hostMessage;

                    // This is based on the local online value, so a user switch to offline inside
                    // DoQuery is reflected here.
                    retorno.AutorizacionManual = !online;
                    retorno.CodComercio = configData.Sucursal;
                    retorno.Cuotas = data.Cuotas;
                    retorno.DevIVATexto = "";
                    retorno.DocumentoIdentidad = "";
                    retorno.EsDebito = data.EsDebito;
                    retorno.MileLioMonedaCode = data.MileLioMonedaCode;
                    retorno.MileLioTarjetaCode = data.TarjetaCod;
                    retorno.LecturaManual = false;
                    retorno.Monto = data.Monto;
                    retorno.NroTarjeta = res.Item2.panLast4;
                    retorno.TarjetaBin = res.Item2.panFirst6;
                }
                else
                {
                    // For any other result only Aprobado and Respuesta are set, and Respuesta
                    // holds the vpiReturn name, so a timeout reads errotimeout.
                    retorno.Aprobado = false;
                    retorno.Respuesta = res.Item1.ToString();
                }

                return new Tuple<CreditValidatorResult, bool>(retorno, res.Item1 == vpiFunctions.vpiReturn.errotimeout);
            }
        }

        /// <summary>
        /// Voids and refunds share this path. A void identifies the sale only by its original
        /// ticket number and passes no amount or online flag. A refund resends amount, instalments,
        /// card, original ticket and date, together with the online flag.
        /// </summary>
        private Tuple<CreditValidatorResult, bool> RealizarAnulacion(CreditValidatorParams data, CreditValidatorParams.TipoOperacion tipoOperacion, bool online)
        {
            using (var wr = CreateInstance())
            {
                Tuple<vpiFunctions.vpiReturn, vpiFunctions.vpiTrxOut_t> res;

                switch (tipoOperacion)
                {
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        res = wr.Instance.VoidWrapper(data.NroTicketOriginal, ConvertFromCodTarjetaMilelio(data.TarjetaCod), configData.NombreComercio, configData.NroRegistroImpositivo);
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                        res = wr.Instance.RefundWrapper(data.Monto, data.NroDocumento, data.Cuotas, ConvertFromCodTarjetaMilelio(data.TarjetaCod), "1", configData.Sucursal, configData.NombreComercio, configData.NroRegistroImpositivo, online, data.NroTicketOriginal, data.FechaDocOriginal);
                        break;
                    default:
                        // DoQuery only passes Anulacion or Devolucion, so this is reached only by
                        // another caller passing a different operation.
                        throw new ErrorDeProgramacionException("Mal definido el tipo de operación al RealizarAnulación: " + tipoOperacion.ToString());
                }

                CreditValidatorResult retorno = new CreditValidatorResult();

                if (res.Item1 == vpiFunctions.vpiReturn.approved)
                {
                    retorno.Aprobado = true;
                    retorno.NroAutorizacion = res.Item2.authCode;
                    retorno.NroTicket = res.Item2.ticketNumber;
                    retorno.CodRespuesta = res.Item2.hostRespCode;
                    retorno.Lote = res.Item2.batchNumber;
                    retorno.TitularTarjeta = res.Item2.customerName;
                    retorno.IDTerminal = res.Item2.terminalID;
                    retorno.Respuesta = res.Item2.hostMessage;

                    // AutorizacionManual follows the online flag even for voids, although
                    // VoidWrapper is not given that flag.
                    retorno.AutorizacionManual = !online;
                    retorno.CodComercio = configData.Sucursal;
                    retorno.Cuotas = data.Cuotas;
                    retorno.DevIVATexto = "";
                    retorno.DocumentoIdentidad = "";
                    retorno.EsDebito = data.EsDebito;
                    retorno.MileLioMonedaCode = data.MileLioMonedaCode;
                    retorno.MileLioTarjetaCode = data.TarjetaCod;
                    retorno.LecturaManual = false;
                    retorno.Monto = data.Monto;
                    retorno.NroTarjeta = res.Item2.panLast4;
                    retorno.TarjetaBin = res.Item2.panFirst6;
                }
                else
                {
                    retorno.Aprobado = false;
                    retorno.Respuesta = res.Item1.ToString();
                }

                return new Tuple<CreditValidatorResult, bool>(retorno, res.Item1 == vpiFunctions.vpiReturn.errotimeout);
            }
        }

        /// <summary>
        /// No confirmation exchange with the terminal takes place, and every call reports success.
        /// </summary>
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {
            return true;
        }


        /// <summary>
        /// Asks the terminal to print a ticket and returns true only for approved; any other
        /// vpiReturn gives false.
        /// </summary>
        public override bool PrintTransaction()
        {
            using (var wr = CreateInstance())
            {
                var res = wr.Instance.PrintTicketWrapper();

                if (res == vpiFunctions.vpiReturn.approved)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the port name from comPort, so 3 gives COM3, and uses fixed settings of 19200
        /// baud, 8 data bits, no parity and 1 stop bit. Callers dispose the result, as each one
        /// here does with using.
        /// </summary>
        private VPIDisposableWrapper CreateInstance()
        {
            return new VPIDisposableWrapper("COM" + comPort, LAPOSWrapperGeneric.speeed, LAPOSWrapperGeneric.byteSize, LAPOSWrapperGeneric.paridad, LAPOSWrapperGeneric.bitParada);
        }

        /// <summary>
        /// Appends to one file per day in the LAPOS subfolder of the logs folder, named TC_
        /// followed by the date as yyyyMMdd. The folder is created on first use, and each trace
        /// starts with a newline, which keeps entries apart.
        /// </summary>
        private static void LogAction(string msg)
        {
            string folder = Path.Combine(ApplicationHelper.GetLogsFolder(), "LAPOS");

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string fileName = "TC_" + StringUtils.FormatString("{0:yyyyMMdd}.txt", DateTime.Now);

            File.AppendAllText(Path.Combine(folder, fileName), msg);
        }

        /// <summary>
        /// The new modifier hides the base class's static method of the same name. parametros is
        /// not read, so every call returns the same flags, with AutomaticSelfPrintTransactions the
        /// only one set to true.
        /// </summary>
        public static new CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            var res = new CreditValidatorBehaviour();
            res.AllowReprintAnyTransaction = false;
            res.AutomaticSelfPrintTransactions = true;
            res.HasOwnGUI = false;
            res.ImplementsReadCard = false;
            res.RequiresPOSCode = false;

            return res;
        }
    }
} // namespace
