/*
 * Connects the application's card-payment flow to the TransAct T4 card library by implementing
 * CreditValidator over one shared ITransActAPI_Tarjetas_v400 client. The constructor checks the
 * company and terminal settings and builds code-translation dictionaries from the configured
 * mappings. InitComponent sets up the client's printing, behaviour, connection and terminal
 * identity. ReadCard, DoQuery and ConfirmTransaction then work on the same Transaccion object, so
 * each call can depend on response data left by the one before it. Every step appends a text trace
 * to a daily log file through LogAction.
 */
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using MileLio.Commons.Interfaces;
using MileLio.Common.Utils;

using TransActV4.API.NET.Tarjetas;

namespace MileLio.CreditValidation.TransactT4Api
{
    /// <summary>
    /// Translates the application's currency, card and bank codes to and from the provider's codes,
    /// and turns provider responses into CreditValidatorResult objects.
    /// </summary>
    public class TransactT4Wrapper : CreditValidator
    {
        /// <summary>
        /// Maps an upper-cased application currency code to the provider's currency code.
        /// ConvertFromMonedaMilelio uses it on the way out.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasKey { get; set; }
        /// <summary>
        /// Reverse currency map, from provider code to application code. ConvertToCodMonedaMilelio
        /// uses it to read the currency of a response; GenerateMapping rejects duplicate provider
        /// codes here.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasValue { get; set; }
        /// <summary>
        /// Reverse card map, from provider card id to upper-cased application code. Debit entries
        /// carry a "(D)" suffix on the provider side, for example "5(D)".
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoValue { get; set; }
        /// <summary>
        /// Maps an upper-cased application card code to the provider card id text, which may end in
        /// "(D)"; ConvertFromCodTarjetaMilelio strips that suffix before parsing.
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoKey { get; set; }
        /// <summary>
        /// Bank map from provider code to application code. No forward bank map exists; banks are
        /// only translated from provider responses.
        /// </summary>
        public Dictionary<string, string> MapeoBancosValue { get; set; }

        /// <summary>
        /// Single provider client used by every operation. Its Transaccion and CierreLote objects
        /// keep state between calls, so calls on one wrapper instance depend on each other's order.
        /// </summary>
        private ITransActAPI_Tarjetas_v400 TransActT4Tarjetas;
        /// <summary>
        /// Kept so GenerateMapping can read ListaMapeos.
        /// </summary>
        private CreditValidatorConfig creditConfig;

        /// <summary>
        /// Fails fast with a configuration BusinessException when the company or terminal code is
        /// blank. Otherwise it stores the config and builds the translation maps.
        /// </summary>
        public TransactT4Wrapper(CreditValidatorConfig config) : base(config)
        {
            if (config.Empresa.IsNullOrWhiteSpace())
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Empresa. Comuníquese con el administrador del sistema",
                                            ExceptionType.CONFIGURACION);
            }
            if (config.Caja.IsNullOrWhiteSpace())
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Caja (Código de Terminal). Comuníquese con el administrador del sistema",
                                            ExceptionType.CONFIGURACION);
            }
            // Must be assigned before GenerateMapping runs, because GenerateMapping reads
            // creditConfig.ListaMapeos.
            this.creditConfig = config;
            GenerateMapping();
        }

        /// <summary>
        /// Creates the provider client and applies the configuration. Any failure, including the
        /// BusinessException raised here for a malformed Caja value, is caught and rethrown as a
        /// CreditValidationException with the original message appended.
        /// </summary>
        protected override void InitComponent(CreditValidatorConfig config)
        {
            try
            {
                TransActT4Tarjetas = new TransActAPI_Tarjetas_v400();
                // Starts a fresh transaction on the new client before any of its properties are
                // set.
                TransActT4Tarjetas.Transaccion.NuevaTransaccion();
                // Print type depends only on ImrimirTransaccion. The printer type and name are set
                // only when printing is enabled.
                TransActT4Tarjetas.Configuracion.Impresion.ImpresionTipo = (config.ImrimirTransaccion) ? 0 : 9;
                if (config.ImrimirTransaccion)
                {
                    TransActT4Tarjetas.Configuracion.Impresion.ImpresionTipoImpresora = 0; // windows
                    TransActT4Tarjetas.Configuracion.Impresion.ImpresionNombreImpresora = config.NombreImpresora;
                }
                
                // These are defaults from the configuration. DoQuery overwrites ModificarCuotas
                // and ModificarMontos on each call, but ModificarPlan keeps this value.
                TransActT4Tarjetas.Transaccion.Comportamiento.ModificarCuotas = config.ModificarCuota;
                TransActT4Tarjetas.Transaccion.Comportamiento.ModificarPlan = config.ModificarPlan;
                TransActT4Tarjetas.Transaccion.Comportamiento.ModificarMontos = config.ModificarMonto;

                string[] datosConexion = config.Caja.RemoveAllWhiteSpace().Split('|');
                // More than one '|' (three or more parts) is rejected with a message explaining
                // the expected format.
                if (datosConexion.Length == 0 || datosConexion.Length > 2) throw new BusinessException("Error de configuración de CAJA. Ingrese TERM_COD | IP en"
                                                        + " el código de validación de TC en Mto sucursales: POS. "
                                                        + " Si esta configurado como BRIDGE (conexión USB) solo ingrese TERM_COD",
                                                        ExceptionType.CONFIGURACION);
                string cajaCod = datosConexion[0];
                
                // Two parts select a TCP/IP connection to the given address. One part selects the
                // bridge (USB) connection.
                if (datosConexion.Length == 2)
                {   //TCP/IP
                    TransActT4Tarjetas.Configuracion.POSTipoCnx = 1; //CNX_TIPO_TCP_IP
                    TransActT4Tarjetas.Configuracion.POSDireccionIP = datosConexion[1];
                }
                else if (datosConexion.Length == 1)
                {
                    TransActT4Tarjetas.Configuracion.POSTipoCnx = 0; //CNX_TIPO_BRIDGE
                }
                
                // The transaction and batch-close objects get the same company and terminal, so
                // batch closing applies to the terminal used for sales.
                TransActT4Tarjetas.Transaccion.EmpCod = config.Empresa;
                TransActT4Tarjetas.Transaccion.TermCod = cajaCod;

                TransActT4Tarjetas.CierreLote.EmpCod = config.Empresa;
                TransActT4Tarjetas.CierreLote.TermCod = cajaCod;
            }
            catch (Exception e)
            {
                // Wraps every setup failure, including a missing or badly installed provider
                // library, into one CreditValidationException.
                throw new CreditValidationException("Error al Iniciar el Cliente TransActT4. Compruebe que esté instalado adecuadamente." + Environment.NewLine + "Información Adicional:" + e.Message);
            }
        }

        protected override void ReleaseComponent()
        {
        }

        /// <summary>
        /// Asks the provider to close the pending batch and returns the provider's status text.
        /// Success comes either from an immediate "no pending closes" answer or from polling until
        /// the close is finalized.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            try
            {
                TransActT4Tarjetas.CierreLote.ProcesadorId = 0;
                TransActT4Tarjetas.CierreLote.ProcesarCierre();
                // A close that is already finalized on the first answer counts as success only
                // when the status text contains "NO HAY CIERRES PENDIENTES" (checked upper-cased).
                // Any other immediate final status is an error.
                if (TransActT4Tarjetas.CierreLote.Respuesta.Finalizado)
                {
                    //No hay Cierres Pendientes es OK en este caso
                    if (TransActT4Tarjetas.CierreLote.Respuesta.Estado.ToUpper().Contains("NO HAY CIERRES PENDIENTES"))
                    {
                        return TransActT4Tarjetas.CierreLote.Respuesta.Estado;
                    }
                    throw new CreditValidationException("Error Cerrando Lotes:  " + TransActT4Tarjetas.CierreLote.Respuesta.Estado);
                }

                // The token returned by ProcesarCierre identifies this close for the status
                // queries in the loop.
                string tokenCierre = TransActT4Tarjetas.CierreLote.Respuesta.TokenCierre;
                bool cierreOK = false;
                // Polls every 5 seconds until the provider reports Finalizado. Each query updates
                // Respuesta, and cierreOK holds the result of the most recent query.
                while (!TransActT4Tarjetas.CierreLote.Respuesta.Finalizado)
                {
                    System.Threading.Thread.Sleep(5000);
                    cierreOK = TransActT4Tarjetas.CierreLote.ConsultarEstadoCierre(tokenCierre);
                    if (TransActT4Tarjetas.CierreLote.Respuesta.Finalizado && !cierreOK)
                    {
                        throw new CreditValidationException("Error Cerrando Lotes:  " + TransActT4Tarjetas.CierreLote.Respuesta.Estado);
                    }
                }
                // Also covers the case where the loop ends with the last status query reporting
                // failure.
                if (!cierreOK)
                {
                    throw new CreditValidationException("Error Cerrando Lotes:  " + TransActT4Tarjetas.CierreLote.Respuesta.Estado);
                }

                return TransActT4Tarjetas.CierreLote.Respuesta.Estado;
            }
            catch (Exception ex)
            {
                // The errors thrown above are caught here too and wrapped again, so their text
                // ends up nested after "Información Adicional:".
                throw new CreditValidationException("Error Cerrando Lotes:" + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }
        
        /// <summary>
        /// Reads card data from the device without charging. It returns card type, application card
        /// and bank codes, last four digits and BIN on success. On failure it sets ErrorInterno and
        /// carries the provider's message.
        /// </summary>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            try
            {
                CreditValidatorResult result = new CreditValidatorResult();
                // Anulacion is sent to the provider as "DEV", the same as Devolucion.
                switch (param.Operacion)
                {
                    case CreditValidatorParams.TipoOperacion.Venta:
                        TransActT4Tarjetas.Transaccion.Operacion = "VTA";
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        TransActT4Tarjetas.Transaccion.Operacion = "DEV";
                        break;
                }
                //Transact T4 requiere que se pase el codigo de tarjeta, y el codigo de emisor (banco)
                TransActT4Tarjetas.Transaccion.TarjetaId = 0;
                // Card and issuer ids are reset to zero before reading, so the device identifies
                // the card instead of reusing values from an earlier call.
                TransActT4Tarjetas.Transaccion.EmisorId = 0;

                // Amounts go to the provider in cents. For example, 125.50 becomes 12550.
                TransActT4Tarjetas.Transaccion.Monto = (double)param.Monto * 100;
                TransActT4Tarjetas.Transaccion.MontoTAP = (double)param.Monto * 100;
                // A blank currency falls back to the application code "UYU", which must then exist
                // in MapeoMonedasKey or ConvertFromMonedaMilelio throws.
                if (param.MileLioMonedaCode.IsNullOrWhiteSpace())
                {
                    //Asumo que cuando viene en blanco es que estoy devolviendo carga TAP
                    TransActT4Tarjetas.Transaccion.MonedaISO = ConvertFromMonedaMilelio("UYU");
                }
                else
                {
                    TransActT4Tarjetas.Transaccion.MonedaISO = ConvertFromMonedaMilelio(param.MileLioMonedaCode);
                }

                // CargarDatosTarjeta's boolean result decides approval. The card details read
                // below come from Transaccion.DatosTarjeta, filled by this call.
                result.Aprobado = TransActT4Tarjetas.Transaccion.CargarDatosTarjeta();

                if (result.Aprobado)
                {
                    result.LecturaManual = false;
                    // Debit is detected from the card type "DEB". This flag also selects the "(D)"
                    // variant in the card lookup below.
                    result.EsDebito = TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaTipo == "DEB";
                    // The local card code is only looked up when the provider reports a positive
                    // card id. Otherwise MileLioTarjetaCode is left unset.
                    if (TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaId > 0)
                        result.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaId, result.EsDebito);
                    // Echoes the requested currency code unchanged, blank included, rather than
                    // translating the provider's currency back.
                    result.MileLioMonedaCode = param.MileLioMonedaCode;
                    result.NroTarjeta = TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaUlt4;

                    //Problemas con Bancos Codigos
                    result.MileLioBancoCode = ConvertToCodBancoMilelio(TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaIIN ?? "");
                    // The bank code above is looked up by the card's IIN. An IIN with no mapping
                    // leaves MileLioBancoCode null instead of throwing.
                    result.TarjetaBin = TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaIIN;

                    LogAction(Environment.NewLine +
                              string.Format("Lectura Tarjeta: {0}, BIN:{1} EmisorTransact: {2} BancoiPointCode {3} ",
                                             TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaId,
                                             TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaIIN,
                                             TransActT4Tarjetas.Transaccion.DatosTarjeta.EmisorId,
                                             result.MileLioBancoCode));
                }
                else
                {
                    // The provider message is passed back so the caller can show why the read
                    // failed.
                    result.ErrorInterno = true;
                    result.Respuesta = TransActT4Tarjetas.Transaccion.Respuesta.MsgRespuesta;
                }

                return result;
            }
            catch (Exception e)
            {
                throw new CreditValidationException("Error al LeerTarjeta" + Environment.NewLine + "Información Adicional:" + e.Message);
            }
        }

        /// <summary>
        /// Confirms the transaction last processed on the shared Transaccion object, so it must
        /// follow a DoQuery on this same instance. queryResult is updated in place with the
        /// response text and, on success, the authorization number and batch.
        /// </summary>
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {
            string log = "";
            try
            {
                log = Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: CONFIRM TRANSACTION:", DateTime.Now);
                log += Environment.NewLine + "\tParametros:";
                log += Environment.NewLine + "\t\tDocumentNumber = " + documentNumber;


                // The id comes from the response left by the previous ProcesarTransaccion, not
                // from documentNumber, which is only written to the log.
                double idTransaccion = TransActT4Tarjetas.Transaccion.Respuesta.TransaccionId;
                bool ok = TransActT4Tarjetas.Transaccion.ConfirmarTransaccion(idTransaccion);
                // The response message is copied whether or not confirmation succeeds.
                queryResult.Respuesta = this.TransActT4Tarjetas.Transaccion.Respuesta.MsgRespuesta;
                if (ok)
                {
                    queryResult.NroAutorizacion = TransActT4Tarjetas.Transaccion.Respuesta.NroAutorizacion;
                    queryResult.Lote = TransActT4Tarjetas.Transaccion.Respuesta.Lote.ToString();

                    log += Environment.NewLine + "\tRespuesta:";
                    log += Environment.NewLine + "\t\tRetorno = true";
                    log += Environment.NewLine + "\t\tAutorizacion = " + queryResult.NroAutorizacion;
                    log += Environment.NewLine + "\t\tLote = " + queryResult.Lote;
                    log += Environment.NewLine + "\t\tRespuesta = " + queryResult.Respuesta;
                }
                else
                {
                    log += Environment.NewLine + "\tRespuesta:";
                    log += Environment.NewLine + "\t\tRetorno = false";
                    log += Environment.NewLine + "\t\tRespuesta = " + queryResult.Respuesta;
                }
                return ok;
            }
            catch (Exception ex)
            {
                log += Environment.NewLine + "\tERROR: " + ex.Message + Environment.NewLine + "\t\t" + ex.StackTrace;
                // Rethrows with the original stack after recording the error in the log text.
                throw;
            }
            finally
            {
                // Writes the log in every case, including when an exception is propagating.
                LogAction(log);
            }
        }

        /// <summary>
        /// Builds and sends a sale or refund to the provider and maps the response into a new
        /// CreditValidatorResult. With editable set, the device may change installments and
        /// amounts, and currency or card are sent only when given. Without it, currency and card
        /// must both translate.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false)
        {
            string log = "";
            try
            {
                //El tema de los decimales da muchos problemas para setear , o '.'
                decimal montoImporteRedondeado = Math.Round(CreditValidatorParams.Monto, 2);
                // Invoice totals are converted with CotizacionConversionFacturaEnMonedaMP and
                // rounded to 2 decimals in decimal arithmetic before the cast to double. For
                // example, 1000 × 0.025 = 25.00.
                double MontoFacturaIVAIncRedondeado = (double)Math.Round(CreditValidatorParams.TotalFacturaIVAInc * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                double MontoFacturaGravadoRedondeado = (double)Math.Round(CreditValidatorParams.FacturaMontoGravado * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                // VAT is the difference between the totals with and without VAT, converted and
                // rounded. For example, (122 − 100) × 1 gives 22, which is later sent as 2200.
                double MontoFacturaIVARedondeado = (double)Math.Round((CreditValidatorParams.TotalFacturaIVAInc - CreditValidatorParams.TotalFacturaSinIVA) * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);

                log = Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: DO QUERY:", DateTime.Now);
                log += Environment.NewLine + "\tParámetros:";
                log += Environment.NewLine + "\t\tEditable = " + editable;
                log += Environment.NewLine + "\t\tOperación = " + CreditValidatorParams.Operacion;
                log += Environment.NewLine + "\t\tMonto = " + montoImporteRedondeado;
                // Building the log already performs the currency and card lookups. An unmapped
                // code therefore throws at this point, before anything is sent, even in editable
                // mode.
                log += Environment.NewLine + "\t\tMoneda = " + ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                log += Environment.NewLine + "\t\tNro Doc Original = " + CreditValidatorParams.NroDocOriginal;
                log += Environment.NewLine + "\t\tFacturaNro = " + GetNumberOnly(CreditValidatorParams.NroDGI);
                log += Environment.NewLine + "\t\tCuotas = " + CreditValidatorParams.Cuotas;
                log += Environment.NewLine + "\t\tConsumidorFinal = " + CreditValidatorParams.ConsumidorFinal;
                log += Environment.NewLine + "\t\tTarjeta = " + ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);

                log += Environment.NewLine + "\t\tFacturaMonto = " + MontoFacturaIVAIncRedondeado;
                log += Environment.NewLine + "\t\tFacturaMontoGravado = " + MontoFacturaGravadoRedondeado;
                log += Environment.NewLine + "\t\tFacturaMontoIVA = " + MontoFacturaIVARedondeado;

                switch (CreditValidatorParams.Operacion)
                {
                    case CreditValidatorParams.TipoOperacion.Venta:
                        TransActT4Tarjetas.Transaccion.Operacion = "VTA";
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        TransActT4Tarjetas.Transaccion.Operacion = "DEV";
                        break;
                }

                // Overrides the configured ModificarCuotas and ModificarMontos for this call only,
                // from the editable argument.
                TransActT4Tarjetas.Transaccion.Comportamiento.ModificarCuotas = editable;
                TransActT4Tarjetas.Transaccion.Comportamiento.ModificarMontos = editable;

                // The tip is subtracted from the rounded amount and sent separately, both in
                // cents. For example, Monto 113.456 and Propina 10 round to 113.46, giving Monto
                // 10346 and MontoPropina 1000.
                TransActT4Tarjetas.Transaccion.Monto = Convert.ToDouble((montoImporteRedondeado - CreditValidatorParams.Propina) * 100); // Monto sin Propina
                TransActT4Tarjetas.Transaccion.MontoPropina = Convert.ToDouble(CreditValidatorParams.Propina * 100);
                TransActT4Tarjetas.Transaccion.MontoTAP = Convert.ToDouble((montoImporteRedondeado - CreditValidatorParams.Propina) * 100); // Monto sin Propina

                // In editable mode a blank currency or card leaves the values already on the
                // shared Transaccion unchanged from the previous call.
                if (editable)
                {
                    if (!String.IsNullOrWhiteSpace(CreditValidatorParams.MileLioMonedaCode))
                        TransActT4Tarjetas.Transaccion.MonedaISO = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);

                    //Para primera carga, cargue la moneda, para segunda carga cargue la tarjeta
                    if (!String.IsNullOrWhiteSpace(CreditValidatorParams.TarjetaCod))
                    {
                        // The debit check uses TarjetaTipo from the previous response on the
                        // shared transaction, such as an earlier processing in the same flow.
                        if (this.TransActT4Tarjetas.Transaccion.Respuesta.TarjetaTipo == "DEB")
                        {
                            // For debit the application code is looked up with "(D)" appended, for
                            // example "VISA(D)". That key must exist in MapeoTarjetasCreditoKey,
                            // separate from the credit entry.
                            TransActT4Tarjetas.Transaccion.TarjetaId = (int)ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod + "(D)");
                        }
                        else
                        {
                            TransActT4Tarjetas.Transaccion.TarjetaId = (int)ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                        }
                    }
                }
                else
                {
                    // Outside editable mode currency and card are mandatory, and any unmapped code
                    // throws from the conversion helpers.
                    TransActT4Tarjetas.Transaccion.MonedaISO = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                    TransActT4Tarjetas.Transaccion.TarjetaId = (int)ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                }

                TransActT4Tarjetas.Transaccion.Extendida.Cuotas = (int)CreditValidatorParams.Cuotas;
                TransActT4Tarjetas.Transaccion.FacturaNro = GetNumberOnly(CreditValidatorParams.NroDGI);
                TransActT4Tarjetas.Transaccion.FacturaMonto = MontoFacturaIVAIncRedondeado * 100;
                TransActT4Tarjetas.Transaccion.FacturaMontoGravado = MontoFacturaGravadoRedondeado * 100;
                TransActT4Tarjetas.Transaccion.FacturaMontoIVA = MontoFacturaIVARedondeado * 100;
                // A null ConsumidorFinal is sent as true.
                TransActT4Tarjetas.Transaccion.FacturaConsumidorFinal = CreditValidatorParams.ConsumidorFinal == null ? true : CreditValidatorParams.ConsumidorFinal.Value;

                log += Environment.NewLine + "\tRetorno:";

                CreditValidatorResult result = new CreditValidatorResult();

                // Only Devolucion requires the original document and ticket. Anulacion goes
                // straight to processing.
                if (CreditValidatorParams.Operacion == CreditValidatorParams.TipoOperacion.Devolucion)
                {
                    if (string.IsNullOrEmpty(CreditValidatorParams.NroDocOriginal)) throw new CreditValidationException("No se ha ingresado el Numero de Documento");
                    // Installments are required for a non-editable refund only. In editable mode
                    // the device can set them.
                    if (!editable && CreditValidatorParams.Cuotas == 0) throw new CreditValidationException("No se setearon las cuotas");

                    // The original ticket number identifies the sale being refunded. The card is
                    // then read so the refund is charged to a card.
                    TransActT4Tarjetas.Transaccion.TicketOriginal = Convert.ToInt32(CreditValidatorParams.NroTicketOriginal);
                    TransActT4Tarjetas.Transaccion.CargarDatosTarjeta();
                }

                // Processes the transaction with everything set above. Approval and message are
                // read from Respuesta afterwards.
                TransActT4Tarjetas.Transaccion.ProcesarTransaccion();

                result.Aprobado = TransActT4Tarjetas.Transaccion.Respuesta.Aprobada;
                result.Respuesta = TransActT4Tarjetas.Transaccion.Respuesta.MsgRespuesta;
                //Si salio todo bien
                if (result.Aprobado)
                {
                    log += Environment.NewLine + "\t\tAprobado = " + TransActT4Tarjetas.Transaccion.Respuesta.Aprobada;
                    log += Environment.NewLine + "\t\tLecturaManual = ";
                    log += Environment.NewLine + "\t\tAutorizacion = " + TransActT4Tarjetas.Transaccion.Respuesta.NroAutorizacion;
                    log += Environment.NewLine + "\t\tAutorizacionManual = ";
                    log += Environment.NewLine + "\t\tTarjeta = ";
                    // Only the last 4 card digits reach the log. Holder name, expiry and identity
                    // document are fully masked. This masking applies only to the log text.
                    log += Environment.NewLine + "\t\tNroTarjeta = " + MaskForLog(TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaNro, 4);
                    log += Environment.NewLine + "\t\tTitular " + MaskForLog(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaTitular, 0);
                    log += Environment.NewLine + "\t\tVencimiento = " + MaskForLog(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaVencimiento, 0);
                    log += Environment.NewLine + "\t\tLote = " + TransActT4Tarjetas.Transaccion.Respuesta.Lote;
                    log += Environment.NewLine + "\t\tTicket = " + TransActT4Tarjetas.Transaccion.Respuesta.Ticket;
                    log += Environment.NewLine + "\t\tCodComercio = ";
                    log += Environment.NewLine + "\t\tIDTerminal = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TerminalID;
                    log += Environment.NewLine + "\t\tOperacion = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Operacion;
                    log += Environment.NewLine + "\t\tDevIVAText = ";
                    log += Environment.NewLine + "\t\tDebito = " + ((this.TransActT4Tarjetas.Transaccion.Respuesta.TarjetaTipo == "DEB") ? true : false);
                    log += Environment.NewLine + "\t\tCuotas = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Cuotas;
                    log += Environment.NewLine + "\t\tMonto = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Monto;
                    log += Environment.NewLine + "\t\tCI = " + MaskForLog(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaDocIdentidad, 0);
                    log += Environment.NewLine + "\t\tNroDocOriginal = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.FacturaNro;
                    log += Environment.NewLine + "\t\tBancoCodigo = " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.EmisorId;
                    log += Environment.NewLine + "\t\tRespuesta = " + TransActT4Tarjetas.Transaccion.Respuesta.MsgRespuesta;
                    log += Environment.NewLine;

                    result.LecturaManual = false;
                    result.NroAutorizacion = TransActT4Tarjetas.Transaccion.Respuesta.NroAutorizacion;
                    result.AutorizacionManual = false;
                    // Debit is taken from the response's card type, so the reverse lookup uses the
                    // "(D)" key for debit cards. An unmapped card throws
                    // TarjetaCreditoNotFoundException.
                    result.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaId, TransActT4Tarjetas.Transaccion.Respuesta.TarjetaTipo == "DEB");
                    result.MileLioMonedaCode = ConvertToCodMonedaMilelio(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.MonedaISO);
                    // The bank here is looked up by the issuer id as text, while ReadCard uses the
                    // IIN. Both go through MapeoBancosValue, and an unmapped key gives null.
                    result.MileLioBancoCode = ConvertToCodBancoMilelio(TransActT4Tarjetas.Transaccion.DatosTarjeta.EmisorId + "");
                    result.Tarjeta = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaNombre;
                    result.NroTarjeta = TransActT4Tarjetas.Transaccion.DatosTarjeta.TarjetaNro;
                    result.TitularTarjeta = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaTitular;
                    result.VencimientoTarjeta = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaVencimiento;
                    result.Lote = TransActT4Tarjetas.Transaccion.Respuesta.Lote.ToString();
                    result.NroTicket = TransActT4Tarjetas.Transaccion.Respuesta.Ticket.ToString();
                    // An empty ticket text is normalised to "0".
                    if (result.NroTicket == "") result.NroTicket = "0";  //Ver Incidencia 528
                    result.IDTerminal = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TerminalID;
                    // "VTA" maps to Venta, "DEV" to Devolucion, and any other provider operation
                    // to Anulacion.
                    result.Operacion = (TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Operacion == "VTA") ? CreditValidatorParams.TipoOperacion.Venta : (TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Operacion == "DEV") ? CreditValidatorParams.TipoOperacion.Devolucion : CreditValidatorParams.TipoOperacion.Anulacion;
                    result.EsDebito = (TransActT4Tarjetas.Transaccion.Respuesta.TarjetaTipo == "DEB") ? true : false;
                    result.Cuotas = Convert.ToInt16(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Cuotas);
                    // The provider amount is in cents and is divided by 100 to return to currency
                    // units.
                    result.Monto = Convert.ToDecimal(TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Monto / 100);
                    result.DocumentoIdentidad = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TarjetaDocIdentidad;
                    result.NroDocOriginal = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.FacturaNro.ToString();
                    result.TarjetaBin = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.TarjetaIIN;
                    // Reported in absolute value and converted from cents. For example, a
                    // DecretoLeyMonto of -1500 gives 15.00.
                    result.MontoReintegroImp = Math.Abs((decimal)TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.DecretoLeyMonto / 100m);
                    result.TextoReintegroImp = "Ley " + TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.DecretoLeyNro;
                    result.TipoCuenta = TransActT4Tarjetas.Transaccion.Respuesta.DatosTransaccion.Extendida.TipoCuentaNombre;
                    // Appends to the provider message already stored in Respuesta at the top of
                    // the method.
                    result.Respuesta = result.Respuesta + "Transaccion Aprobada " + result.NroAutorizacion + " Nro Tarjeta " + result.NroTarjeta;
                    result.Respuesta = result.Respuesta + " Cod. Comercio   IdTerminal " + result.IDTerminal;
                }
                else
                {
                    log += Environment.NewLine + "\t\tAprobado = " + TransActT4Tarjetas.Transaccion.Respuesta.Aprobada;
                    log += Environment.NewLine + "\t\tRespuesta = " + TransActT4Tarjetas.Transaccion.Respuesta.MsgRespuesta;
                    log += Environment.NewLine;
                }
                return result;
            }
            catch (Exception ex)
            {
                log += Environment.NewLine + "\tERROR: " + ex.Message + Environment.NewLine + "\t\t" + ex.StackTrace;
                throw;
            }
            finally
            {
                LogAction(log);
            }
        }

        /// <summary>
        /// Reports success without doing anything, since printing is configured on the device in
        /// InitComponent.
        /// </summary>
        public override bool PrintTransaction()
        {
            return true;
        }

        /// <summary>
        /// Rebuilds all five dictionaries from creditConfig.ListaMapeos. Both sides are trimmed,
        /// but only the application code is upper-cased.
        /// </summary>
        protected override void GenerateMapping()
        {
            MapeoMonedasKey = new Dictionary<string, string>();
            MapeoMonedasValue = new Dictionary<string, string>();
            MapeoBancosValue = new Dictionary<string, string>();
            MapeoTarjetasCreditoKey = new Dictionary<string, string>();
            MapeoTarjetasCreditoValue = new Dictionary<string, string>();

            foreach (IMapeoCodigosSistema mapeoCodigoSistema in creditConfig.ListaMapeos)
            {
                string codTransact = mapeoCodigoSistema.CodigoExterno.TrimOrEmpty();
                string codigoMileLioEnMayuscula = mapeoCodigoSistema.CodigoMileLio.TrimOrEmpty().ToUpper();
                // Entries with a blank application code are skipped for every entity type.
                if (!codigoMileLioEnMayuscula.IsNullOrWhiteSpace())
                {
                    if (mapeoCodigoSistema.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                    {
                        // A repeated application code makes Dictionary.Add throw ArgumentException
                        // here. A repeated provider code is reported below with a
                        // BusinessException naming both application codes.
                        MapeoTarjetasCreditoKey.Add(codigoMileLioEnMayuscula, codTransact); //Busquedas POR ESTE
                        if (MapeoTarjetasCreditoValue.ContainsKey(codTransact))
                        {
                            throw new BusinessException(StringUtils.FormatString("El código {0} de la tarjeta {1} se encuentra repetido con el de {2}.", codTransact, codigoMileLioEnMayuscula, MapeoTarjetasCreditoValue[codTransact]), ExceptionType.ERROR_TECNICO);
                        }
                        MapeoTarjetasCreditoValue.Add(codTransact, codigoMileLioEnMayuscula);        //Busquedas Inversas 
                    }

                    if (mapeoCodigoSistema.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                    {
                        MapeoMonedasKey.Add(codigoMileLioEnMayuscula, codTransact);              //Busquedas por este
                        if (MapeoMonedasValue.ContainsKey(codTransact))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} de la moneda {1} ya es utilizado para la moneda {2}", codTransact, codigoMileLioEnMayuscula, MapeoMonedasValue[codTransact]), ExceptionType.ERROR_TECNICO);
                        }
                        MapeoMonedasValue.Add(codTransact, codigoMileLioEnMayuscula);            //Busqueda por Moneda ISO del Result (Ej USD)
                    }

                    // Banks fill only the provider-to-application map, so several provider codes
                    // can point to one bank but not the reverse.
                    if (mapeoCodigoSistema.Entidad == MapeCodigosSistemaTipoEntidad.BANCO)
                    {
                        if (MapeoBancosValue.ContainsKey(codTransact))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} del banco {1} ya es utilizado para el banco {2}", codTransact, codigoMileLioEnMayuscula, MapeoBancosValue[codTransact]), ExceptionType.ERROR_TECNICO);
                        }
                        MapeoBancosValue.Add(codTransact, codigoMileLioEnMayuscula);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a provider card id into the application code. It appends "(D)" for debit, so id 5
        /// looks up "5" or "5(D)", and it throws TarjetaCreditoNotFoundException when the key is
        /// missing.
        /// </summary>
        private string ConvertToCodTarjetaMilelio(int idTarjeta, bool esDebito)
        {
            string tarjetaBuscada = idTarjeta.ToString();
            if (esDebito)
            {
                tarjetaBuscada += "(D)"; //D = Débito
            }
            if (MapeoTarjetasCreditoValue.ContainsKey(tarjetaBuscada))
            {
                return MapeoTarjetasCreditoValue[tarjetaBuscada];
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Tarjeta ID:" + idTarjeta.ToString() + " en TransAct no definida en MileLio. Es débito: " + esDebito.ToString());
            }
        }

        /// <summary>
        /// Turns an application card code into the provider's numeric id. The code is trimmed and
        /// upper-cased, any "(D)" is removed from the mapped value, and the rest is parsed as a
        /// short. For example, "visa" mapped to "12(D)" gives 12.
        /// </summary>
        private short ConvertFromCodTarjetaMilelio(string codTarjetaMilelio)
        {
            codTarjetaMilelio = codTarjetaMilelio.TrimOrEmpty().ToUpper();
            if (MapeoTarjetasCreditoKey.ContainsKey(codTarjetaMilelio))
            {
                string idTarjeta = MapeoTarjetasCreditoKey[codTarjetaMilelio];
                if (idTarjeta.EndsWith("(D)"))
                {
                    idTarjeta = idTarjeta.Replace("(D)", "");
                }
                short result;
                // A mapped value that is not a valid short after removing "(D)", such as "AB",
                // raises CreditValidationException.
                if (short.TryParse(idTarjeta, out result))
                {
                    return result;
                }
                else
                {
                    throw new CreditValidationException(String.Format("Codigo de tarjeta con errores al definirlo en el Mapeo de Códigos de Sistema.\nSe esperaba un número y se obtuvo string ({0})", idTarjeta));
                }
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Código de Tarjeta:" + codTarjetaMilelio + " en MileLio no definido en TransAct.");
            }
        }

        /// <summary>
        /// Trims and upper-cases the application currency before lookup, so " usd" finds "USD".
        /// Unmapped codes throw.
        /// </summary>
        private string ConvertFromMonedaMilelio(string MileLioMonedaCode)
        {
            MileLioMonedaCode = MileLioMonedaCode.TrimOrEmpty().ToUpper();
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
        /// The provider code from a response is used as-is, without trimming or upper-casing,
        /// because GenerateMapping does not upper-case provider codes.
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
        /// Upper-cases the provider bank code before lookup and returns null when it is not mapped,
        /// so a missing bank never fails the transaction.
        /// </summary>
        private string ConvertToCodBancoMilelio(string banco)
        {
            if (banco != null) banco = banco.ToUpper();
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
        /// Masks all but the last visibleChars characters with '*'. For example, "4509123456781234"
        /// with 4 gives twelve asterisks followed by "1234".
        /// </summary>
        private static string MaskForLog(object value, int visibleChars)
        {
            string text = Convert.ToString(value) ?? "";
            // Clamps to 0..length. A negative count masks everything, and a count larger than the
            // text shows the whole text.
            int shown = Math.Min(Math.Max(visibleChars, 0), text.Length);
            return new string('*', text.Length - shown) + text.Substring(text.Length - shown);
        }

        /// <summary>
        /// Appends the message to a per-day file in the TransAct subfolder of the logs folder,
        /// creating the folder if needed. Callers start messages with a newline to separate
        /// entries.
        /// </summary>
        private static void LogAction(string msg)
        {
            string LogFolder = ApplicationHelper.GetLogsFolder() + @"\TransAct";
            if (!System.IO.Directory.Exists(LogFolder)) System.IO.Directory.CreateDirectory(LogFolder);
            // One file per calendar day, for example TC_20240131.txt, named from the local date.
            string fileName = StringUtils.FormatString("TC_{0:yyyyMMdd}.txt", DateTime.Now);
            System.IO.File.AppendAllText(LogFolder + @"\" + fileName, msg);
        }

        /// <summary>
        /// Static capability description for this validator; the parametros argument is not read.
        /// </summary>
        public static CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            CreditValidatorBehaviour behaviour = new CreditValidatorBehaviour();

            behaviour.AllowReprintAnyTransaction = true;
            behaviour.AutomaticSelfPrintTransactions = true;
            behaviour.HasOwnGUI = true;
            behaviour.ImplementsReadCard = true;
            behaviour.RequiresPOSCode = true;

            return behaviour;
        }

        /// <summary>
        /// Extracts the invoice number as a double. A blank value gives 0, and a plain number is
        /// parsed directly. "A-1234" gives 1234 through its second dash part, and anything else
        /// gives 0.
        /// </summary>
        private double GetNumberOnly(string p)
        {
            if (p.IsNullOrWhiteSpace()) return 0;
            double r;
            if (Double.TryParse(p, out r)) return r;
            // Only exactly one dash is accepted. "A-B-12" splits into three parts and falls
            // through to the support mail.
            string[] datos = p.Split('-');
            if (datos.Length == 2 && Double.TryParse(datos[1], out r))
            {
                return r;
            }
            // Sends a support mail naming the value that could not be parsed. The transaction
            // continues with invoice number 0.
            MileLio.Common.Utils.MailUtils.SendMailToSupport(StringUtils.FormatString("No se pudo Obtener la parte numérica de {0}", p),
                                                        "INFO: Numero de Factura en Transact: no se pudo obtener",
                                                        true);
            return 0; //no se pudo, mando mail y 0
        }
    }
}
