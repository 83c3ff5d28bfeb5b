/*
 * Connects the point-of-sale credit validator to a card terminal service through two service
 * clients: one for card reads and transactions, and one for batch close. Each remote step follows
 * the same shape. The caller starts a BackgroundWorker that posts a request and polls until the
 * service reports completion or 45 polls pass, while the calling thread waits in a modal
 * LecturaTarjetaPopUp that the completion handler closes. The worker fills the shared result or
 * RespConsulta fields, and any worker exception lands in errorWorker for the caller to rethrow.
 * ConfirmTransaction only reads the RespConsulta left by DoQuery, so DoQuery must run first on the
 * same instance.
 */
using MileLio.Common.Utils;
using MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference;
using MileLio.CreditValidation.TransactT4WS.TransactT4_TransaccionReference;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Threading;

namespace MileLio.CreditValidation.TransactT4WS
{
    /// <summary>
    /// Adapts the card terminal service to the CreditValidator base. The overrides supply card
    /// read, authorization, confirmation, batch close and code mapping, and the static
    /// GetCreditValidatorBehaviour reports its capabilities.
    /// </summary>
    public class TransactT4WSWrapper : CreditValidator
    {
        #region Variables Locales
        /// <summary>
        /// Client for card reads and transactions; it is created in InitComponent and used by
        /// LeerTarjeta and the confirm worker.
        /// </summary>
        private ITarjetasTransaccion_400 TransActWS;
        /// <summary>
        /// ReadCard and DoQuery share this one transaction request. DoQuery fills it before
        /// posting, and a value set by an earlier call stays until a later call overwrites it.
        /// </summary>
        private ITarjetasTransaccion_400Transaccion TransActTransaccion;
        /// <summary>
        /// Card-read request. Only its identity fields are set, once, in InitComponent, so every
        /// read sends the same request.
        /// </summary>
        private ITarjetasTransaccion_400ConsultaTarjeta ConsultaTarjeta;
        /// <summary>
        /// Holds the last transaction status returned by the service. The confirm worker writes it,
        /// then DoQuery reads it, and later ConfirmTransaction reads it again.
        /// </summary>
        ITarjetasTransaccion_400RespuestaConsultarTransaccion RespConsulta;
        /// <summary>
        /// Batch-close client and request; the request gets the same company, hash and terminal as
        /// the others, plus processor id 0.
        /// </summary>
        private ITarjetasCierre_400 TransactCierreWS;
        private ITarjetasCierre_400Cierre TransactTarjetasCierre;
        /// <summary>
        /// Static, so every instance shares it. Each operation replaces it with a fresh worker and
        /// wires the three handlers again.
        /// </summary>
        static private BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Card-read outcome; ReadCard resets it and the read worker fills it.
        /// </summary>
        private CreditValidatorResult result;
        /// <summary>
        /// Holds the exception from the last completed worker, or null. The completion handler sets
        /// it, and the caller rethrows it after the dialog closes.
        /// </summary>
        private Exception errorWorker;
        /// <summary>
        /// Reads and writes the untyped popup field. Casting null yields null, which the completion
        /// handler checks before setting DialogResult on success.
        /// </summary>
        private LecturaTarjetaPopUp popupMensaje { get { return (LecturaTarjetaPopUp)popup; } set { popup = value; } }
        // Held as object so the class loads where WPF is absent (the tests run under Mono).
        private object popup;

        /// <summary>
        /// Kept so that GenerateMapping can read ListaMapeos.
        /// </summary>
        CreditValidatorConfig creditConfig;

        /// <summary>
        /// Maps a local currency code, trimmed and upper-cased, to the service code; it is used
        /// when sending.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasKey { get; set; }
        /// <summary>
        /// Maps a service currency code to the local upper-case code; it is used to read responses.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasValue { get; set; }
        /// <summary>
        /// Maps a service card id, with a (D) suffix for debit, to the local upper-case card code.
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoValue { get; set; }
        /// <summary>
        /// Maps a local upper-case card code to a service card id string, which may end in (D).
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoKey { get; set; }
        /// <summary>
        /// Maps a service bank code to a local code. There is no reverse map, because banks are
        /// only read back from responses.
        /// </summary>
        public Dictionary<string, string> MapeoBancosValue { get; set; }

        #endregion
        /// <summary>
        /// Rejects an empty company or terminal setting with a warning, then builds the code maps.
        /// A duplicate mapping aborts construction.
        /// </summary>
        public TransactT4WSWrapper(CreditValidatorConfig config)
            : base(config)
        {
            if (config.Empresa.IsNullOrWhiteSpace())
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Empresa. Comuníquese con el administrador del sistema", ExceptionType.WARNING);
            }
            if (config.Caja.IsNullOrWhiteSpace())
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Caja (Código de Terminal). Comuníquese con el administrador del sistema",ExceptionType.WARNING);
            }
            creditConfig = config;
            GenerateMapping();
        }

        /// <summary>
        /// Creates both clients and their request objects, then splits the Caja setting into a
        /// terminal code and a hash. It copies these, with the company code, onto all three
        /// requests. Caja must hold exactly one '|': "T01 | K9" gives terminal T01 and hash K9,
        /// while "T01" or "a|b|c" is rejected. Any failure here, including that rejection, is
        /// rewrapped as a CreditValidationException that carries the original message.
        /// </summary>
        protected override void InitComponent(CreditValidatorConfig config)
        {
            try
            {
                TransActWS = new TarjetasTransaccion_400Client();
                TransActTransaccion = new ITarjetasTransaccion_400Transaccion();
                ConsultaTarjeta = new ITarjetasTransaccion_400ConsultaTarjeta();

                // The nested sections are created up front so that DoQuery can set Comportamiento
                // and Extendida fields directly.
                TransActTransaccion.Configuracion = new ITarjetasTransaccion_400Configuracion();
                TransActTransaccion.Comportamiento = new ITarjetasTransaccion_400Comportamiento();
                TransActTransaccion.Extendida = new ITarjetasTransaccion_400TransaccionExtendida();

                TransactCierreWS = new TarjetasCierre_400Client();
                TransactTarjetasCierre = new ITarjetasCierre_400Cierre();
                TransactTarjetasCierre.Configuracion = new ITarjetasCierre_400Configuracion();
                TransactTarjetasCierre.Comportamiento = new ITarjetasCierre_400Comportamiento();
                var parametrosTerminar = config.Caja.Split('|');
                if (parametrosTerminar.Length == 0 || parametrosTerminar.Length != 2)
                {
                    throw new BusinessException("Error de configuración de CAJA. Ingrese TERM_COD | HASH en el código de validación de TC en Mto sucursales: POS.", ExceptionType.WARNING);
                }
                var terminalCode = parametrosTerminar[0].Trim();
                var hash = parametrosTerminar[1].Trim();

                ConsultaTarjeta.EmpCod = config.Empresa;
                ConsultaTarjeta.EmpHASH = hash;
                ConsultaTarjeta.TermCod = terminalCode;

                TransActTransaccion.EmpCod = config.Empresa;
                TransActTransaccion.EmpHASH = hash;
                TransActTransaccion.TermCod = terminalCode;

                TransactTarjetasCierre.EmpCod = config.Empresa;
                TransactTarjetasCierre.EmpHASH = hash;
                TransactTarjetasCierre.TermCod = terminalCode;
                TransactTarjetasCierre.ProcesadorId = (int)0;

            }
            catch (Exception ex)
            {
                throw new CreditValidationException("Error al Iniciar el Cliente TransActT4. Compruebe que esté instalado adecuadamente." + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }

        /// <summary>
        /// Runs a card read on a worker while a modal dialog blocks this call. When called on the
        /// UI thread, the worker's progress and completion events are posted back to that thread.
        /// They run only once ShowDialog pumps messages, so popupMensaje is already assigned when
        /// they fire. Worker errors and other failures are wrapped with the prefix "Error al
        /// LeerTarjeta".
        /// </summary>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            try
            {
                result = new CreditValidatorResult();
                // A sale sends VTA, and refund and void both send DEV; any other operation keeps
                // the Operacion the request already had. The card read does not send this value,
                // but it stays on the shared request.
                switch (param.Operacion)
                {
                    case CreditValidatorParams.TipoOperacion.Venta:
                        TransActTransaccion.Operacion = "VTA";
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        TransActTransaccion.Operacion = "DEV";
                        break;
                    default:
                        break;
                }

                //Crea el background worker que se va a encargar de hacer la lectura de la tarjeta
                _backgroundWorker = new BackgroundWorker();
                _backgroundWorker.WorkerReportsProgress = true;
                _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
                _backgroundWorker.DoWork += _backgroundWorker_DoWorkReadCard;
                _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
                _backgroundWorker.RunWorkerAsync(param);

                popupMensaje = new LecturaTarjetaPopUp();
                popupMensaje.ShowDialog();
                // The error is rethrown here, after the dialog has closed, so that a worker
                // failure surfaces on the calling thread.
                if (errorWorker != null) throw errorWorker;

                return result;
            }
            catch (Exception ex)
            {
                throw new CreditValidationException("Error al LeerTarjeta" + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the transaction request from the parameters, and for a refund reads the card
        /// first. It then posts the transaction, polls for the result and maps the reply into a
        /// CreditValidatorResult. A reply that is not approved is returned, not thrown. The log
        /// text is gathered through the whole call and written in finally, so both success and
        /// failure leave an entry; the catch appends the error and rethrows with the original
        /// stack.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false)
        {
            string LOG_INICIO = "";

            try
            {
                CreditValidatorResult creditValidatorResult = new CreditValidatorResult();
                // Monto is rounded to cents and feeds both the log and the request. The three
                // invoice figures computed next are used only in the log; the request recomputes
                // them below without rounding.
                decimal Monto = Math.Round(CreditValidatorParams.Monto, 2);
                // Invoice figures are converted to the payment currency with the quote: a total of
                // 100.00 at a quote of 40.5 gives 4050.00.
                double FacturaMonto = (double)Math.Round(CreditValidatorParams.TotalFacturaIVAInc * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                double FacturaMontoGravado = (double)Math.Round(CreditValidatorParams.FacturaMontoGravado * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                double FacturaMontoIVA = (double)Math.Round((CreditValidatorParams.TotalFacturaIVAInc - CreditValidatorParams.TotalFacturaSinIVA) * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                LOG_INICIO = System.Environment.NewLine + System.Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: DO QUERY:", DateTime.Now) + System.Environment.NewLine +
                    "\tParámetros:" + System.Environment.NewLine +
                    "\t\tEditable = " + editable + System.Environment.NewLine +
                    "\t\tOperación = " + CreditValidatorParams.Operacion + System.Environment.NewLine +
                    "\t\tMonto = " + Monto + System.Environment.NewLine +
                    "\t\tMoneda = " + ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode) + System.Environment.NewLine +
                    "\t\tNro Doc Original = " + CreditValidatorParams.NroDocOriginal + System.Environment.NewLine +
                    "\t\tFacturaNro = " + GetNumberOnly(CreditValidatorParams.NroDGI) + System.Environment.NewLine +
                    "\t\tCuotas = " + CreditValidatorParams.Cuotas + System.Environment.NewLine +
                    "\t\tConsumidorFinal = " + CreditValidatorParams.ConsumidorFinal + System.Environment.NewLine +
                    "\t\tTarjeta = " + ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod) + System.Environment.NewLine +
                    "\t\tFacturaMonto = " + FacturaMonto + System.Environment.NewLine +
                    "\t\tFacturaMontoGravado = " + FacturaMontoGravado + System.Environment.NewLine +
                    "\t\tFacturaMontoIVA = " + FacturaMontoIVA;
                switch (CreditValidatorParams.Operacion)
                {
                    case CreditValidatorParams.TipoOperacion.Venta:
                        TransActTransaccion.Operacion = "VTA";
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        TransActTransaccion.Operacion = "DEV";
                        break;
                    default:
                        break;
                }
                TransActTransaccion.TarjetaId = 0;
                TransActTransaccion.EmisorId = 0;
                TransActTransaccion.Comportamiento.ModificarCuotas = editable;
                TransActTransaccion.Comportamiento.ModificarMontos = editable;
                // Amounts are sent in cents, with the tip split out. A Monto of 125.50 with a
                // Propina of 10.00 sends 11550 and 1000.
                TransActTransaccion.Monto = Convert.ToDouble((Monto - CreditValidatorParams.Propina) * 100);
                TransActTransaccion.MontoPropina = Convert.ToDouble(CreditValidatorParams.Propina * 100);
                TransActTransaccion.MonedaISO = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                TransActTransaccion.Extendida.Cuotas = (int)CreditValidatorParams.Cuotas;

                TransActTransaccion.FacturaNro = GetNumberOnly(CreditValidatorParams.NroDGI);
                // Invoice figures are sent in cents in the payment currency: a total of 100.00 at
                // quote 1 sends 10000. The IVA figure is the difference between the totals with
                // and without tax.
                TransActTransaccion.FacturaMonto = (double)CreditValidatorParams.TotalFacturaIVAInc * 100 * (double)CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP;
                TransActTransaccion.FacturaMontoGravado = (double)CreditValidatorParams.FacturaMontoGravado * 100 * (double)CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP;
                TransActTransaccion.FacturaMontoIVA = (double)(CreditValidatorParams.TotalFacturaIVAInc - CreditValidatorParams.TotalFacturaSinIVA) * 100 * (double)CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP;
                // An unknown consumer-final flag counts as true.
                TransActTransaccion.FacturaConsumidorFinal = CreditValidatorParams.ConsumidorFinal ?? true;



                // When editable, the terminal may change amounts and installments. A missing card
                // code leaves TarjetaId at 0, and a debit card is looked up under its code plus
                // (D). When not editable, card and currency are always mapped, so an unmapped code
                // throws, and the plain card code is used even for debit.
                if (editable)
                {
                    if (!CreditValidatorParams.MileLioMonedaCode.IsNullOrWhiteSpace())
                    {
                        TransActTransaccion.MonedaISO = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                    }
                    if (!CreditValidatorParams.TarjetaCod.IsNullOrWhiteSpace())
                    {
                        if (CreditValidatorParams.EsDebito)
                        {
                            TransActTransaccion.TarjetaId = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod + "(D)");
                        }
                        else
                        {
                            TransActTransaccion.TarjetaId = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                        }
                    }
                }
                else
                {
                    TransActTransaccion.MonedaISO = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                    TransActTransaccion.TarjetaId = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                }


                // Applies to refunds only; a void skips these checks and the extra read. A refund
                // needs the original document number and, when not editable, a nonzero installment
                // count.
                if (CreditValidatorParams.Operacion == CreditValidatorParams.TipoOperacion.Devolucion)
                {
                    if (string.IsNullOrEmpty(CreditValidatorParams.NroDocOriginal))
                    {
                        throw new CreditValidationException("No se ha ingresado el Numero de Documento");
                    }
                    if (!editable && CreditValidatorParams.Cuotas == 0)
                    {
                        throw new CreditValidationException("No se setearon las cuotas");
                    }
                    //esto siempre debería ir en la devolución
                    TransActTransaccion.TicketOriginal = Convert.ToInt32(CreditValidatorParams.NroTicketOriginal);
                    //realizo la devolución
                    _backgroundWorker = new BackgroundWorker();
                    _backgroundWorker.WorkerReportsProgress = true;
                    _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
                    _backgroundWorker.DoWork += _backgroundWorker_DoWorkDevolucionReadCard;
                    _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
                    _backgroundWorker.RunWorkerAsync(CreditValidatorParams);

                    popupMensaje = new LecturaTarjetaPopUp();
                    popupMensaje.ShowDialog();
                    // A failed read stops the refund before anything is posted.
                    if (errorWorker != null) throw errorWorker;
                }
                // A fresh empty response is set first. If posting returns a nonzero code other
                // than 9, DoQuery then reads an unapproved reply rather than an earlier one.
                RespConsulta = new ITarjetasTransaccion_400RespuestaConsultarTransaccion();
                _backgroundWorker = new BackgroundWorker();
                _backgroundWorker.WorkerReportsProgress = true;
                _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
                _backgroundWorker.DoWork += _backgroundWorker_DoWorkConfirmarTransaccion;
                _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
                _backgroundWorker.RunWorkerAsync(CreditValidatorParams);

                popupMensaje = new LecturaTarjetaPopUp();
                popupMensaje.ShowDialog();
                if (errorWorker != null) throw errorWorker;

                // For a rejected reply only these two fields are read. The mapping below assumes
                // that DatosTransaccion and Extendida are present.
                creditValidatorResult.Aprobado = RespConsulta.Aprobada;
                creditValidatorResult.Respuesta = RespConsulta.MsgRespuesta;

                if (creditValidatorResult.Aprobado)
                {

                    LOG_INICIO += System.Environment.NewLine +
                    "\t\tAprobado = " + RespConsulta.Aprobada + System.Environment.NewLine +
                    "\t\tLecturaManual = " + System.Environment.NewLine +
                    "\t\tAutorizacion = " + RespConsulta.NroAutorizacion + System.Environment.NewLine +
                    "\t\tAutorizacionManual = " + System.Environment.NewLine +
                    "\t\tTarjeta = " + System.Environment.NewLine +
                    "\t\tNroTarjeta = " + RespConsulta.DatosTransaccion.TarjetaNro + System.Environment.NewLine +
                    "\t\tTitular " + RespConsulta.DatosTransaccion.Extendida.TarjetaTitular + System.Environment.NewLine +
                    "\t\tVencimiento = " + RespConsulta.DatosTransaccion.Extendida.TarjetaVencimiento + System.Environment.NewLine +
                    "\t\tLote = " + RespConsulta.Lote + System.Environment.NewLine +
                    "\t\tTicket = " + RespConsulta.Ticket + System.Environment.NewLine +
                    "\t\tCodComercio = " + System.Environment.NewLine +
                    "\t\tIDTerminal = " + RespConsulta.DatosTransaccion.Extendida.TerminalID + System.Environment.NewLine +
                    "\t\tOperacion = " + RespConsulta.DatosTransaccion.Operacion + System.Environment.NewLine +
                    "\t\tDevIVAText = " + System.Environment.NewLine +
                    "\t\tDebito = " + (RespConsulta.TarjetaTipo == "DEB") + System.Environment.NewLine +
                    "\t\tCuotas = " + RespConsulta.DatosTransaccion.Cuotas + System.Environment.NewLine +
                    "\t\tMonto = " + RespConsulta.DatosTransaccion.Monto + System.Environment.NewLine +
                    "\t\tCI = " + RespConsulta.DatosTransaccion.Extendida.TarjetaDocIdentidad + System.Environment.NewLine +
                    "\t\tNroDocOriginal = " + RespConsulta.DatosTransaccion.Extendida.FacturaNro + System.Environment.NewLine +
                    "\t\tBancoCodigo = " + RespConsulta.DatosTransaccion.EmisorId + System.Environment.NewLine +
                    "\t\tRespuesta = " + RespConsulta.MsgRespuesta + System.Environment.NewLine;

                    creditValidatorResult.LecturaManual = false;
                    creditValidatorResult.NroAutorizacion = RespConsulta.NroAutorizacion;
                    creditValidatorResult.AutorizacionManual = false;
                    // Card and currency are translated through the reverse maps and throw if
                    // unmapped, while an unmapped bank becomes null. A DEB card type selects the
                    // debit key, so debit id 7 looks up "7(D)".
                    creditValidatorResult.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(RespConsulta.TarjetaId, RespConsulta.TarjetaTipo == "DEB");
                    creditValidatorResult.MileLioMonedaCode = ConvertToCodMonedaMilelio(RespConsulta.DatosTransaccion.MonedaISO);
                    creditValidatorResult.MileLioBancoCode = ConvertToCodBancoMilelio(RespConsulta.DatosTransaccion.EmisorId + "");
                    creditValidatorResult.Tarjeta = RespConsulta.DatosTransaccion.Extendida.TarjetaNombre;
                    creditValidatorResult.NroTarjeta = RespConsulta.DatosTransaccion.TarjetaNro;
                    creditValidatorResult.TitularTarjeta = RespConsulta.DatosTransaccion.Extendida.TarjetaTitular;
                    creditValidatorResult.VencimientoTarjeta = RespConsulta.DatosTransaccion.Extendida.TarjetaVencimiento;

                    creditValidatorResult.Lote = RespConsulta.Lote + "";
                    creditValidatorResult.NroTicket = RespConsulta.Ticket + "";
                    // An absent ticket number renders as an empty string and is stored as 0.
                    if (creditValidatorResult.NroTicket == "") { creditValidatorResult.NroTicket = "0"; }
                    creditValidatorResult.IDTerminal = RespConsulta.DatosTransaccion.Extendida.TerminalID;

                    // VTA gives a sale, DEV gives a refund, and any other code is treated as a
                    // void.
                    creditValidatorResult.Operacion = RespConsulta.DatosTransaccion.Operacion == "VTA" ? CreditValidatorParams.TipoOperacion.Venta :
                        RespConsulta.DatosTransaccion.Operacion == "DEV" ? CreditValidatorParams.TipoOperacion.Devolucion : CreditValidatorParams.TipoOperacion.Anulacion;
                    creditValidatorResult.EsDebito = RespConsulta.TarjetaTipo == "DEB";
                    creditValidatorResult.Cuotas = Convert.ToInt16(RespConsulta.DatosTransaccion.Cuotas);
                    // Service amounts are in cents, so 11550 becomes 115.50. The tax refund amount
                    // is made positive, so -350 gives 3.50.
                    creditValidatorResult.Monto = Convert.ToDecimal(RespConsulta.DatosTransaccion.Monto / 100d);
                    creditValidatorResult.DocumentoIdentidad = RespConsulta.DatosTransaccion.Extendida.TarjetaDocIdentidad;
                    creditValidatorResult.NroDocOriginal = RespConsulta.DatosTransaccion.Extendida.FacturaNro + "";
                    creditValidatorResult.TarjetaBin = RespConsulta.DatosTransaccion.TarjetaIIN;
                    creditValidatorResult.MontoReintegroImp = Math.Abs((decimal)RespConsulta.DatosTransaccion.DecretoLeyMonto / 100);
                    creditValidatorResult.TextoReintegroImp = "Ley " + RespConsulta.DatosTransaccion.DecretoLeyNro;
                    creditValidatorResult.TipoCuenta = RespConsulta.DatosTransaccion.Extendida.TipoCuentaNombre;
                    creditValidatorResult.Respuesta += "Transaccion Aprobada " + creditValidatorResult.NroAutorizacion + " Nro Tarjeta " + creditValidatorResult.NroTarjeta;
                    creditValidatorResult.Respuesta += " Cod. Comercio   IdTerminal " + creditValidatorResult.IDTerminal;
                }
                else
                {
                    LOG_INICIO += System.Environment.NewLine +
                    "\t\tAprobado = " + RespConsulta.Aprobada + System.Environment.NewLine +
                    "\t\tRespuesta = " + RespConsulta.MsgRespuesta + System.Environment.NewLine;
                }
                return creditValidatorResult;
            }
            catch (Exception ex)
            {
                LOG_INICIO += System.Environment.NewLine + "\tERROR: " + ex.Message + System.Environment.NewLine +
                    "\t\t" + ex.StackTrace;
                throw;
            }
            finally
            {
                LogAction(LOG_INICIO);
            }
        }


        /// <summary>
        /// Runs the batch close on a worker behind a modal dialog. ShowDialog returns true only
        /// when the completion handler set DialogResult to true, and it does so only when the
        /// worker ended without error. Any other outcome throws a generic message; errorWorker is
        /// not consulted here.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            //Crea el background worker que se va a encargar de hacer el Cierre de Lote
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            _backgroundWorker.DoWork += _backgroundWorker_DoWorkCierreLote;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
            _backgroundWorker.RunWorkerAsync();

            popupMensaje = new LecturaTarjetaPopUp();
            if (popupMensaje.ShowDialog() != true)
            {
                throw new CreditValidationException("Error al realizar el Cierre de Lote.");
            }

            return "Cierre Completado";
        }

        /// <summary>
        /// Todas las impresiones en TransAct se hacen por POINT (ya que hay un LogPrint de Transact también)
        /// </summary>
        public override bool PrintTransaction()
        {
            return true;
        }


        /// <summary>
        /// Makes no service call. It copies the message from the RespConsulta left by the last
        /// DoQuery on this instance, and on approval also copies the authorization and batch. It
        /// returns whether that reply was approved. documentNumber is only logged. If no DoQuery
        /// has run, RespConsulta is null, and the resulting error is logged and rethrown.
        /// </summary>
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {
            string LOG_INICIO = "";
            try
            {
                LOG_INICIO = System.Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: CONFIRM TRANSACTION:", DateTime.Now) + System.Environment.NewLine +
                    "\tParametros:" + System.Environment.NewLine +
                    "\t\tDocumentNumber = " + documentNumber;
                // The message is copied before the approval check, so it is set even for a
                // rejection.
                queryResult.Respuesta = RespConsulta.MsgRespuesta;
                //RespConsulta Ya está obtenido de la consulta (DoQuery)
                if (RespConsulta.Aprobada)
                {
                    queryResult.NroAutorizacion = RespConsulta.NroAutorizacion;
                    queryResult.Lote = RespConsulta.Lote.ToString();
                    LOG_INICIO += System.Environment.NewLine +
                        "\tRespuesta:" + RespConsulta.MsgRespuesta + System.Environment.NewLine +
                        "\t\tRetorno = true" + System.Environment.NewLine +
                        "\t\tAutorizacion = " + queryResult.NroAutorizacion + System.Environment.NewLine +
                        "\t\tLote = " + queryResult.Lote + System.Environment.NewLine +
                        "\t\tRespuesta = " + queryResult.Respuesta;
                }
                else
                {
                    LOG_INICIO += System.Environment.NewLine +
                    "\tRespuesta:" + RespConsulta.MsgRespuesta + System.Environment.NewLine +
                    "\t\tRetorno = false" + System.Environment.NewLine +
                    "\t\tRespuesta = " + queryResult.Respuesta;
                }
                return RespConsulta.Aprobada;
            }
            catch (Exception ex)
            {
                LOG_INICIO += System.Environment.NewLine + "\tERROR: " + ex.Message + System.Environment.NewLine +
                    "\t\t" + ex.StackTrace;
                throw;
            }
            finally
            {
                LogAction(LOG_INICIO);

            }
        }

        /// <summary>
        /// Releases nothing; the clients and requests stay as created.
        /// </summary>
        protected override void ReleaseComponent()
        {

        }

        #region Métodos Privados
        /// <summary>
        /// Builds the code maps from the configured mapping list. All codes are trimmed; local
        /// codes are upper-cased while external ones keep their case, and entries with an empty
        /// local code are skipped. A local code mapped twice makes Dictionary.Add throw an
        /// ArgumentException. An external code mapped twice raises a BusinessException that names
        /// both local codes. Card, currency and bank entries are checked independently.
        /// </summary>
        protected override void GenerateMapping()
        {
            MapeoMonedasKey = new Dictionary<string, string>();
            MapeoMonedasValue = new Dictionary<string, string>();
            MapeoBancosValue = new Dictionary<string, string>();
            MapeoTarjetasCreditoKey = new Dictionary<string, string>();
            MapeoTarjetasCreditoValue = new Dictionary<string, string>();

            foreach (IMapeoCodigosSistema mapCode in creditConfig.ListaMapeos)
            {
                string codExterno = StringUtils.TrimOrEmpty(mapCode.CodigoExterno);
                string codMileLio = StringUtils.TrimOrEmpty(mapCode.CodigoMileLio);
                if (!codMileLio.IsNullOrWhiteSpace())
                {
                    if (mapCode.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                    {
                        // External ids "5" and "5(D)" are different keys, which is how credit and
                        // debit variants of one service id map to separate local codes.
                        MapeoTarjetasCreditoKey.Add(codMileLio.ToUpper(), codExterno);

                        if (MapeoTarjetasCreditoValue.ContainsKey(codExterno))
                        {
                            throw new BusinessException(StringUtils.FormatString("El código {0} de la tarjeta {1} se encuentra repetido con el de {2}.", codExterno, codMileLio, MapeoTarjetasCreditoValue[codExterno]), ExceptionType.ERROR);
                        }
                        else
                        {
                            MapeoTarjetasCreditoValue.Add(codExterno, codMileLio.ToUpper());
                        }
                    }

                    if (mapCode.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                    {
                        MapeoMonedasKey.Add(codMileLio.ToUpper(), codExterno);
                        if (MapeoMonedasValue.ContainsKey(codExterno))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} de la moneda {1} ya es utilizado para la moneda {2}", codExterno, codMileLio, MapeoMonedasValue[codExterno]), ExceptionType.ERROR);
                        }
                        else
                        {
                            MapeoMonedasValue.Add(codExterno, codMileLio.ToUpper());
                        }
                    }
                    if (mapCode.Entidad == MapeCodigosSistemaTipoEntidad.BANCO)
                    {
                        if (MapeoBancosValue.ContainsKey(codExterno))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} del banco {1} ya es utilizado para el banco {2}", codExterno, codMileLio, MapeoBancosValue[codExterno]), ExceptionType.ERROR);
                        }
                        else
                        {
                            MapeoBancosValue.Add(codExterno, codMileLio.ToUpper());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims and upper-cases the code before lookup, so " usd " finds USD. An empty or unmapped
        /// code throws, with the normalized code in the message.
        /// </summary>
        private string ConvertFromMonedaMilelio(string MileLioMonedaCode)
        {
            MileLioMonedaCode = StringUtils.TrimOrEmpty(MileLioMonedaCode).ToUpper();
            if (MapeoMonedasKey.ContainsKey(MileLioMonedaCode))
            {
                return MapeoMonedasKey[MileLioMonedaCode];
            }
            else
            {
                throw new CreditValidationException("Moneda " + MileLioMonedaCode + " no definida.");
            }
        }

        /// <summary>
        /// This is the reverse of ConvertFromCodTarjetaMilelio. It builds the external key as "id"
        /// or "id(D)" and throws if no local code is mapped to it.
        /// </summary>
        private string ConvertToCodTarjetaMilelio(int idTarjeta, bool esDebito)
        {
            string cod = idTarjeta + "";
            if (esDebito) { cod += "(D)"; }
            if (MapeoTarjetasCreditoValue.ContainsKey(cod))
            {
                return MapeoTarjetasCreditoValue[cod];
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Tarjeta ID:" + idTarjeta + " en TransAct no definida en MileLio. Es débito: " + esDebito);
            }
        }

        /// <summary>
        /// Looks up the service ISO code exactly, with no trimming or case change; an unmapped code
        /// throws.
        /// </summary>
        private string ConvertToCodMonedaMilelio(string moneda)
        {
            if (MapeoMonedasValue.ContainsKey(moneda))
            {
                return MapeoMonedasValue[moneda];
            }
            else
            {
                throw new CreditValidationException("Moneda " + moneda + " no definida.");
            }
        }

        /// <summary>
        /// Returns null instead of throwing, so a missing bank mapping leaves the bank empty rather
        /// than failing the operation.
        /// </summary>
        private string ConvertToCodBancoMilelio(string banco)
        {
            if (MapeoBancosValue.ContainsKey(banco))
            {
                return MapeoBancosValue[banco];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Normalizes the local code, looks up the service id and removes (D) before parsing it as
        /// a short, so a mapping to "12(D)" returns 12. The debit flag is not returned; callers
        /// pick the debit entry by adding (D) to the local code. A value that is not a number, or
        /// is outside the short range, throws.
        /// </summary>
        private short ConvertFromCodTarjetaMilelio(string codTarjetaMilelio)
        {
            codTarjetaMilelio = StringUtils.TrimOrEmpty(codTarjetaMilelio).ToUpper();
            if (MapeoTarjetasCreditoKey.ContainsKey(codTarjetaMilelio))
            {
                string tr = MapeoTarjetasCreditoKey[codTarjetaMilelio];
                if (tr.EndsWith("(D)")) { tr = tr.Replace("(D)", ""); }
                short idTR;
                if (short.TryParse(tr, out idTR))
                {
                    return idTR;
                }
                else
                {
                    throw new CreditValidationException(string.Format("Codigo de tarjeta con errores al definirlo en el Mapeo de Códigos de Sistema.\nSe esperaba un número y se obtuvo string ({0})", tr));
                }
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Código de Tarjeta:" + codTarjetaMilelio + " en MileLio no definido en TransAct.");
            }
        }

        /// <summary>
        /// Starts a card read and polls it. The first status query runs right after posting, to
        /// catch errors early. It then waits the suggested seconds and polls up to 45 times,
        /// sleeping the suggested interval after each unfinished reply, and any nonzero response
        /// code throws. After 45 unfinished polls the last reply is returned as is, so callers
        /// check Resp_TransaccionFinalizada. With a 2 second start and a 1 second interval, the
        /// wait can reach about 47 seconds plus call time.
        /// </summary>
        private ITarjetasTransaccion_400RespuestaConsultarDatosTarjeta LeerTarjeta()
        {
            try
            {
                ITarjetasTransaccion_400RespuestaPostearConsultaDatosTarjeta postearResponse = TransActWS.PostearConsultaDatosTarjeta(ConsultaTarjeta);
                ITarjetasTransaccion_400RespuestaConsultarDatosTarjeta consultar = TransActWS.ConsultarDatosTarjeta(postearResponse.TokenNro);

                int counter = 0;
                int MAX_COUNT = 45;
                bool terminado = false;

                if (consultar.Resp_CodigoRespuesta != 0)
                {
                    throw new CreditValidationException("Error" + Environment.NewLine + "Información Adicional:" + consultar.Resp_MensajeError);
                }
                else
                {
                    // The service states how long to wait before the first real poll.
                    Thread.Sleep(postearResponse.TokenSegundosConsultar * 1000);

                    while (!terminado && counter != MAX_COUNT)
                    {
                        consultar = TransActWS.ConsultarDatosTarjeta(postearResponse.TokenNro);
                        if (consultar.Resp_CodigoRespuesta != 0)
                        {
                            throw new CreditValidationException("Error" + Environment.NewLine + "Información Adicional:" + consultar.Resp_MensajeError);
                        }
                        terminado = consultar.Resp_TransaccionFinalizada;
                        if (!terminado)
                        {
                            Thread.Sleep(consultar.Resp_TokenSegundosReConsultar * 1000);
                        }
                        counter++;
                    }
                }

                return consultar;

            }
            catch (Exception ex)
            {
                throw new CreditValidationException("Error al LeerTarjeta" + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }

        /// <summary>
        /// Extracts the invoice number. "1234" gives 1234, "A-1234" gives 1234 from the part after
        /// the single dash, and an empty value gives 0. Any other form, such as "A-B-12", sends a
        /// support mail and yields 0. Parsing uses the current culture.
        /// </summary>
        private double GetNumberOnly(string p)
        {
            if (p.IsNullOrWhiteSpace()) { return 0; }
            double num = 0;
            if (double.TryParse(p, out num)) { return num; }
            string[] splitted = p.Split("-".ToCharArray());
            if (splitted.Length == 2 && double.TryParse(splitted[1], out num))
            {
                return num;
            }
            else
            {
                //Manda un mail para no bloqueante
                MailUtils.SendMailToSupport(StringUtils.FormatString("No se pudo Obtener la parte numérica de {0}", p), "INFO: Numero de Factura en Transact: no se pudo obtener",true);
            }
            return 0;
        }
        /// <summary>
        /// Appends to one file per day under the TransAct subfolder of the logs folder, creating
        /// the folder when missing. The file name is TC_ followed by the current date in yyyyMMdd
        /// form. Callers start each entry with a newline, so appended entries stay separated.
        /// </summary>
        private static void LogAction(string msg)
        {

            string folder = ApplicationHelper.GetLogsFolder() + @"\" + "TransAct";
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            string fileName = string.Format("TC_{0:yyyyMMdd}.txt", DateTime.Now);
            System.IO.File.AppendAllText(folder + @"\" + fileName, msg);
        }
        #endregion
        #region Backgroundworker
        /// <summary>
        /// This runs on the UI thread once the worker ends. Closing the dialog is what lets the
        /// waiting ShowDialog call return, so Close sits in finally and runs even if setting
        /// DialogResult fails. An error in the worker is kept, and ReadCard and DoQuery throw it
        /// once the dialog has closed.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Overwritten on every completion, and null on success, so a previous failure does not
            // carry into a later call.
            errorWorker = e.Error;

            try
            {
                if (e.Error != null)
                {
                    try
                    {
                        popupMensaje.DialogResult = false;
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        if (popupMensaje != null)
                        {
                            popupMensaje.DialogResult = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // popupMensaje is assigned by ReadCard, DoQuery and DoCloseOfTransactions right
                // after they start the worker, before this handler can run on the UI thread.
                popupMensaje.Close();
            }
        }
        /// <summary>
        /// Runs on the UI thread and maps each stage to a dialog message: 10 when the card read
        /// starts, 30 when the transaction is posted, and 60 for batch close. A value of 90 clears
        /// the text, and other values are ignored.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            switch (e.ProgressPercentage)
            {
                case 10: popupMensaje.SetMessage(Mensajes.ProgressMessage_PasarTarjeta); break;
                case 30: popupMensaje.SetMessage(Mensajes.ProgressMessage_IntruccionesPOS); break;
                case 60: popupMensaje.SetMessage(Mensajes.ProgressMessage_CierreLote); break;
                case 90: popupMensaje.SetMessage(""); break;
                default: break;
            }
        }
        /// <summary>
        /// Reads the card and, when the read finished, fills result with the debit flag, the
        /// TarjetaUlt4 value, the IIN as BIN and the mapped bank, plus the caller's currency code.
        /// The card code is mapped only for a positive card id, and an unmapped id throws. An
        /// unfinished read sets ErrorInterno with the service message instead of throwing.
        /// Exceptions reach RunWorkerCompleted through e.Error.
        /// </summary>
        private void _backgroundWorker_DoWorkReadCard(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            var param = (CreditValidatorParams)e.Argument;
            try
            {
                worker.ReportProgress(10);
                var consultar = LeerTarjeta();

                if (consultar.Resp_TransaccionFinalizada)
                {
                    result.LecturaManual = false;
                    result.Aprobado = true;
                    result.EsDebito = consultar.TarjetaTipo == "DEB";

                    if (consultar.TarjetaId > 0)
                    {
                        result.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(consultar.TarjetaId, result.EsDebito);
                    }
                    result.MileLioMonedaCode = param.MileLioMonedaCode;
                    result.NroTarjeta = consultar.TarjetaUlt4;
                    string bancoCode = ConvertToCodBancoMilelio(consultar.TarjetaIIN);
                    result.MileLioBancoCode = bancoCode;
                    result.TarjetaBin = consultar.TarjetaIIN;
                }
                else
                {
                    result.ErrorInterno = true;
                    result.Respuesta = consultar.Resp_MensajeError;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only reports progress and reads the card. A finished read changes nothing, and an
        /// unfinished one marks result as an internal error with the service message.
        /// </summary>
        private void _backgroundWorker_DoWorkDevolucionReadCard(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            var param = (CreditValidatorParams)e.Argument;
            try
            {
                worker.ReportProgress(10);
                var consultar = LeerTarjeta();

                if (!consultar.Resp_TransaccionFinalizada)
                {
                    //Aquí no se rearman los campos de Tarjeta porque se usan para identificar la tarjeta original
                    result.ErrorInterno = true;
                    result.Respuesta = consultar.Resp_MensajeError;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts the prepared transaction, then after the initial wait polls its status into
        /// RespConsulta up to 45 times. Response code 9 cancels the token and always throws: the
        /// cancel's own error if the cancel fails, otherwise a cancelled message with the token.
        /// Any other nonzero code ends without polling. Poll replies are checked only for the
        /// finished flag, not for error codes.
        /// </summary>
        private void _backgroundWorker_DoWorkConfirmarTransaccion(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            var param = (CreditValidatorParams)e.Argument;
            try
            {
                worker.ReportProgress(30);

                ITarjetasTransaccion_400RespuestaPostearTransaccion postearTransaccion = TransActWS.PostearTransaccion(TransActTransaccion);

                if (postearTransaccion.Resp_CodigoRespuesta != 0)
                {
                    if (postearTransaccion.Resp_CodigoRespuesta == 9)
                    {
                        ITarjetasTransaccion_400RespuestaCancelarTransaccion consCanceUser = TransActWS.CancelarTransaccion(postearTransaccion.TokenNro);

                        if (consCanceUser.Resp_CodigoRespuesta != 0)
                        {
                            throw new CreditValidationException("Error" + Environment.NewLine + "Información Adicional:" + consCanceUser.Resp_MensajeError);
                        }
                        else
                        {
                            throw new CreditValidationException(" Transacción Cancelada" + Environment.NewLine + "Información Adicional:" + postearTransaccion.TokenNro);
                        }
                    }
                }
                else
                {
                    Thread.Sleep(postearTransaccion.TokenSegundosConsultar * 1000);

                    bool terminado = false;
                    int counter = 0;
                    int MAX_COUNT = 45;
                    while (!terminado && counter != MAX_COUNT)
                    {
                        // Each poll replaces RespConsulta, so after 45 unfinished replies DoQuery
                        // sees the last one.
                        RespConsulta = TransActWS.ConsultarTransaccion(postearTransaccion.TokenNro);

                        terminado = RespConsulta.Resp_TransaccionFinalizada;
                        if (!terminado)
                        {
                            Thread.Sleep(RespConsulta.Resp_TokenSegundosReConsultar * 1000);
                        }
                        counter++;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Batch close uses the same post-then-poll pattern with the same 45-attempt limit. The
        /// result is not inspected beyond the finished flag. DoCloseOfTransactions reports
        /// completion only if the worker ends without error; an unfinished close is an error.
        /// </summary>
        private void _backgroundWorker_DoWorkCierreLote(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                worker.ReportProgress(60);
                //el lote/Caja/terminal por el momento es Fijo (será pos BASE local) si es pos Móvil, se debe mapear la ciudad de la estación de trabajo también como LOTE

                ITarjetasCierre_400RespuestaPostearCierre posteoCierre = TransactCierreWS.PostearCierre(TransactTarjetasCierre);
                if (posteoCierre.Resp_CodigoRespuesta != 0)
                {
                    throw new CreditValidationException("Error" + Environment.NewLine + "Información Adicional:" + posteoCierre.Resp_MensajeError);
                }
                else
                {
                    var MaxSegurosEspera = posteoCierre.TokenSegundosConsultar;
                    // Seconds from the service become milliseconds for Thread.Sleep.
                    var milisegundosEspera = MaxSegurosEspera * 1000;
                    ITarjetasCierre_400RespuestaConsultarCierre responseCierre = new ITarjetasCierre_400RespuestaConsultarCierre();

                    Thread.Sleep(milisegundosEspera);

                    bool terminado = false;
                    int counter = 0;
                    int MAX_COUNT = 45;
                    while (!terminado && counter != MAX_COUNT)
                    {
                        responseCierre = TransactCierreWS.ConsultarCierre(posteoCierre.TokenNro);

                        terminado = responseCierre.Resp_CierreFinalizado;
                        if (!terminado)
                        {
                            Thread.Sleep(responseCierre.Resp_TokenSegundosReConsultar * 1000);
                        }
                        counter++;
                    }
                    if (!terminado)
                    {
                        throw new CreditValidationException("El Cierre de Lote no finalizó.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        /// <summary>
        /// Returns the capabilities reported to the caller. parametros is not read, so the result
        /// is the same for any input.
        /// </summary>
        public static CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            return new CreditValidatorBehaviour()
            {
                AllowReprintAnyTransaction = true,
                AutomaticSelfPrintTransactions = true,
                HasOwnGUI = true,
                ImplementsReadCard = true,
                RequiresPOSCode = true
            };
        }
    }
}
