/*
 * Adapts the TransActLIB terminal component to the CreditValidator contract. The constructor
 * rejects incomplete company, branch and register settings and builds two-way code maps.
 * InitComponent configures and starts the component, and ReadCard, DoQuery, ConfirmTransaction,
 * DoCloseOfTransactions and PrintTransaction then drive it. Card and currency codes pass through
 * the maps in both directions: internal codes become the terminal's numeric ids before a query,
 * and the ids it reports become internal codes in the result. The component instance is shared
 * state, and properties set in one call stay on it for later calls. DoQuery and ConfirmTransaction
 * append a text log to a daily file in a finally block, whether the call succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using TransActLibVS2010;
using MileLio.Common.Utils;


namespace MileLio.CreditValidation.TransAct
{
    public class TransActWrapper : CreditValidator
    {
        /// <summary>
        /// Terminal component instance. It is null until InitComponent runs and null again after
        /// ReleaseComponent, so every operation method depends on InitComponent having run first.
        /// </summary>
        private TransActLIB ISOTransAct;


        /// <summary>
        /// Configuration kept from the constructor; GenerateMapping reads its ListaMapeos.
        /// </summary>
        private CreditValidatorConfig creditConfig;

        /// <summary>
        /// Currency map from upper-cased internal code to the external terminal code as text.
        /// ConvertFromMonedaMilelio parses the value to a short.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasKey { get; set; }
        /// <summary>
        /// Reverse currency map from external code text to upper-cased internal code, read by
        /// ConvertToCodMonedaMilelio.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasValue { get; set; }
        /// <summary>
        /// Card map from external id text to upper-cased internal code. Debit ids carry the "(D)"
        /// suffix, and the map is read when the terminal reports a card.
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoValue { get; set; }
        /// <summary>
        /// Card map from upper-cased internal code to external id text, read by
        /// ConvertFromCodTarjetaMilelio.
        /// </summary>
        public Dictionary<string, string> MapeoTarjetasCreditoKey { get; set; }

        /// <summary>
        /// A blank Empresa, Sucursal or Caja throws a warning-level BusinessException before the
        /// config is stored, so no maps are built for an incomplete setup.
        /// </summary>
        public TransActWrapper(CreditValidatorConfig config) : base(config)
        {
            if (StringUtils.IsNullOrWhiteSpace(config.Empresa))
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Empresa. Comuníquese con el administrador del sistema", ExceptionType.WARNING);
            }
            if (StringUtils.IsNullOrWhiteSpace(config.Sucursal))
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Sucursal. Comuníquese con el administrador del sistema", ExceptionType.WARNING);
            }
            if (StringUtils.IsNullOrWhiteSpace(config.Caja))
            {
                throw new BusinessException("No está configurado el código de validación T.C. para la Caja. Comuníquese con el administrador del sistema", ExceptionType.WARNING);
            }
            // Must be assigned before GenerateMapping, which reads ListaMapeos from this field.
            creditConfig = config;

            GenerateMapping();
        }
        
        /// <summary>
        /// Both maps are rebuilt from scratch each time. Entries with an empty MileLio code are
        /// skipped, and entries for other entity types are ignored.
        /// </summary>
        protected override void GenerateMapping()
        {
            MapeoMonedasKey = new Dictionary<string, string>();
            MapeoMonedasValue = new Dictionary<string, string>();

            MapeoTarjetasCreditoKey = new Dictionary<string, string>();
            MapeoTarjetasCreditoValue = new Dictionary<string, string>();

            foreach (IMapeoCodigosSistema mapeoCodigosSistema in creditConfig.ListaMapeos)
            {
                // External codes are trimmed but keep their case, so lookups on them are exact.
                // Only the internal side is upper-cased.
                string external = StringUtils.TrimOrEmpty(mapeoCodigosSistema.CodigoExterno);
                string milelio = StringUtils.TrimOrEmpty(mapeoCodigosSistema.CodigoMileLio);
                if (!StringUtils.IsNullOrWhiteSpace(milelio))
                {
                    //Validacion tipos de Tarjeta
                    if (mapeoCodigosSistema.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                    {
                        // MileLio codes are stored upper-cased so lookups ignore case. This Add
                        // runs before the duplicate check, so a repeated MileLio card code fails
                        // here with the dictionary's own exception rather than the
                        // BusinessException below.
                        MapeoTarjetasCreditoKey.Add(milelio.ToUpper(), external);
                        // A terminal code may map to only one MileLio card. A second mapping to
                        // the same external code stops the whole setup.
                        if (MapeoTarjetasCreditoValue.ContainsKey(external))
                        {
                            // Example: internal VISA and VISAELECTRON both mapped to external 4
                            // throw on the second entry, with a message naming 4, VISAELECTRON and
                            // VISA.
                            throw new BusinessException(StringUtils.FormatString("El código {0} de la tarjeta {1} se encuentra repetido con el de {2}.",
                                                            external, milelio, MapeoTarjetasCreditoValue[external]), ExceptionType.ERROR);
                        }
                        MapeoTarjetasCreditoValue.Add(external, milelio.ToUpper());
                    }

                    //Validacion tipos de Moneda
                    if (mapeoCodigosSistema.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                    {
                        // Currency mappings follow the same rules as cards: MileLio codes are
                        // upper-cased, and each external code may be used only once.
                        MapeoMonedasKey.Add(milelio.ToUpper(), external);
                        if (MapeoMonedasValue.ContainsKey(external))
                        {
                            throw new BusinessException(StringUtils.FormatString("El codigo {0} de la moneda {1} ya es utilizado para la moneda {2}",
                                                            external, milelio, MapeoMonedasValue[external]), ExceptionType.ERROR);
                        }
                        MapeoMonedasValue.Add(external, milelio.ToUpper());
                    }
                }
            }

        }

        /// <summary>
        /// Turns an internal currency code into the terminal's numeric code. The input is trimmed
        /// and upper-cased to match the stored keys, so "usd " looks up "USD"; a mapped value "2"
        /// returns 2. An unknown code, or a mapped value that is not a 16-bit integer, throws
        /// CreditValidationException.
        /// </summary>
        private short ConvertFromMonedaMilelio(string MileLioMonedaCode)
        {
            MileLioMonedaCode = StringUtils.TrimOrEmpty(MileLioMonedaCode).ToUpper();
            if (MapeoMonedasKey.ContainsKey(MileLioMonedaCode))
            {
                short codMonedaTransAct;
                if (Int16.TryParse(MapeoMonedasKey[MileLioMonedaCode], out codMonedaTransAct))
                {
                    return codMonedaTransAct;
                }
                throw new CreditValidationException(string.Format("Código de Moneda con errores al definirla en el Mapeo de Códigos de Sistema\n.Se esperaba un número y se obtuvo string ({0}).", MileLioMonedaCode));
            }
            else
            {
                throw new CreditValidationException("Moneda " + MileLioMonedaCode + " no definida.");
            }
        }

        /// <summary>
        /// Looks up the decimal text of the short, so an external code stored as "02" is never
        /// found for 2. Only codes written without leading zeros match.
        /// </summary>
        private string ConvertToCodMonedaMilelio(short moneda)
        {
            if (MapeoMonedasValue.ContainsKey(moneda.ToString()))
            {
                return MapeoMonedasValue[moneda.ToString()];
            }
            else
            {
                throw new CreditValidationException("Moneda " + moneda.ToString() + " no definida.");
            }
        }


        /// <summary>
        /// Turns a terminal card id back into an internal code. An unknown id throws
        /// TarjetaCreditoNotFoundException, a different type from the currency errors.
        /// </summary>
        private string ConvertToCodTarjetaMilelio(short idTarjeta, bool esDebito)
        {
            string key = idTarjeta.ToString();
            if (esDebito)
            {
                // A debit card uses the same terminal id as its credit card plus the "(D)" suffix.
                // For example, id 5 as debit looks up the key "5(D)", so credit and debit can map
                // to different MileLio cards.
                key += "(D)";
            }
            if (MapeoTarjetasCreditoValue.ContainsKey(key))
            {
                return MapeoTarjetasCreditoValue[key];
            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Tarjeta ID:" + idTarjeta.ToString() + " en TransAct no definida en MileLio. Es débito: " + esDebito.ToString());
            }
        }

        /// <summary>
        /// Turns an internal card code into the terminal id. In DoQuery a debit card passes its
        /// code plus "(D)", so "visa" becomes "VISA(D)"; if that maps to external "5(D)", the
        /// suffix is dropped and 5 is returned.
        /// </summary>
        private short ConvertFromCodTarjetaMilelio(string codTarjetaMilelio)
        {
            codTarjetaMilelio = StringUtils.TrimOrEmpty(codTarjetaMilelio).ToUpper();
            if (MapeoTarjetasCreditoKey.ContainsKey(codTarjetaMilelio))
            {
                string key = MapeoTarjetasCreditoKey[codTarjetaMilelio];
                // Only a trailing suffix triggers the removal, but Replace then strips every "(D)"
                // in the text.
                if (key.EndsWith("(D)"))
                {
                    key = key.Replace("(D)", "");
                }
                short codTarjetaTransAct;
                if (Int16.TryParse(key, out codTarjetaTransAct))
                {
                    return codTarjetaTransAct;
                }
                throw new CreditValidationException(string.Format("Codigo de tarjeta con errores al definirlo en el Mapeo de Códigos de Sistema.\nSe esperaba un número y se obtuvo string ({0})", key));

            }
            else
            {
                throw new TarjetaCreditoNotFoundException("Código de Tarjeta:" + codTarjetaMilelio + " en MileLio no definido en TransAct.");
            }
        }

        /// <summary>
        /// Copies the configuration onto a new component and calls IniciarComponente last, after
        /// every property is set. Any failure, including a component that cannot be created, is
        /// rethrown as CreditValidationException carrying only the inner message.
        /// </summary>
        protected override void InitComponent(CreditValidatorConfig config)
        {
            try
            {
                ISOTransAct = new TransActLIB();
                ISOTransAct.DireccionIP = config.DireccionIPServidorCentral;
                ISOTransAct.RutaUDL = config.ParametrosWrapper;
                ISOTransAct.Imprime = config.ImrimirTransaccion;
                // Printer settings are applied only when printing is enabled; otherwise the
                // component keeps its own values for them.
                if (config.ImrimirTransaccion)
                {
                    // Printer enums become the numeric codes the component takes. A value not
                    // listed in a switch leaves that property unset.
                    switch (config.TipoImpresora)
                    {
                        case CreditValidatorConfig.TipoConexionImpresora.LPT1:
                            ISOTransAct.TipoImpresora = 0;
                            break;
                        case CreditValidatorConfig.TipoConexionImpresora.USB:
                            ISOTransAct.TipoImpresora = 1;
                            break;
                        case CreditValidatorConfig.TipoConexionImpresora.Windows:
                            ISOTransAct.TipoImpresora = 2;
                            break;
                    }
                    switch (config.ModeloImpresora)
                    {
                        case CreditValidatorConfig.ModeloFisicoImpresora.MP80F:
                            ISOTransAct.ModeloImpresora = 1;
                            break;
                        case CreditValidatorConfig.ModeloFisicoImpresora.MP80F35:
                            ISOTransAct.ModeloImpresora = 2;
                            break;
                        case CreditValidatorConfig.ModeloFisicoImpresora.ACRPlus:
                            ISOTransAct.ModeloImpresora = 10;
                            break;
                    }
                    ISOTransAct.NombreImpresora = config.NombreImpresora;
                    ISOTransAct.Copias = config.CopiasImpresion;
                    ISOTransAct.RucComercio = config.NroRegistroImpositivo;
                    ISOTransAct.Comercio = config.NombreComercio;
                    ISOTransAct.DirTel = config.DirTelImpresion;
                }
                // These three were checked as non-blank in the constructor. Sucursal goes to the
                // component's Deposito property.
                ISOTransAct.Empresa = config.Empresa;
                ISOTransAct.Deposito = config.Sucursal;
                ISOTransAct.Caja = config.Caja;
                ISOTransAct.HabConfig = false;
                ISOTransAct.SiempreVisible = true;

                ISOTransAct.ModificarMonto = config.ModificarMonto;
                ISOTransAct.ModificarMoneda = config.ModificarMoneda;
                ISOTransAct.ModificarOperacion = config.ModificarOperacion;
                ISOTransAct.ModificarPlan = config.ModificarPlan;
                ISOTransAct.ModificarCuota = config.ModificarPlan;

                ISOTransAct.IniciarComponente();
            }
            catch (Exception ex)
            {
                throw new CreditValidationException("Error al Iniciar el Cliente TransAct. Compruebe que esté instalado adecuadamente." + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }

        /// <summary>
        /// Liberar runs before the field is cleared. After this, every operation needs
        /// InitComponent again.
        /// </summary>
        protected override void ReleaseComponent()
        {
            ISOTransAct.Liberar();
            ISOTransAct = null;
        }

        /// <summary>
        /// Runs the close on the component and returns its Respuesta text as the result.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            ISOTransAct.ProcesarCierre();
            return ISOTransAct.Respuesta;
        }


        /// <summary>
        /// Reads a card through the component and maps the reported card id and currency back to
        /// internal codes. Every exception, including an unmapped card or currency, is rethrown as
        /// CreditValidationException, so TarjetaCreditoNotFoundException does not reach the caller
        /// as its own type.
        /// </summary>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            try
            {
                CreditValidatorResult retValue = new CreditValidatorResult();
                retValue.Aprobado = ISOTransAct.LeerTarjeta();
                if (this.ISOTransAct == null)
                {
                    retValue.ErrorInterno = true;
                    return retValue;
                }
                else
                {
                    retValue.LecturaManual = ISOTransAct.LecturaManual;
                    retValue.EsDebito = ISOTransAct.Debito;
                    // A card id of zero or less is not mapped, and MileLioTarjetaCode then stays
                    // unset.
                    if (ISOTransAct.IdTarjeta > 0)
                    {
                        retValue.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(ISOTransAct.IdTarjeta, ISOTransAct.Debito);
                    }
                    // The currency is converted without a guard, so a currency missing from the
                    // maps makes the whole read fail.
                    retValue.MileLioMonedaCode = ConvertToCodMonedaMilelio(ISOTransAct.Moneda);
                    retValue.Tarjeta = ISOTransAct.Tarjeta;
                    retValue.NroTarjeta = ISOTransAct.NroTarjeta;
                    retValue.TitularTarjeta = ISOTransAct.Titular;
                    retValue.VencimientoTarjeta = ISOTransAct.Vencimiento;
                    retValue.Respuesta = ISOTransAct.Respuesta;
                    retValue.MileLioBancoCode = null;
                    retValue.TarjetaBin = "";
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                throw new CreditValidationException("Error al LeerTarjeta" + Environment.NewLine + "Información Adicional:" + ex.Message);
            }

        }

        /// <summary>
        /// Sets up a sale or a refund on the component, runs RealizarConsulta, and copies the
        /// outcome into a CreditValidatorResult. With editable false, the currency and card codes
        /// must both map. With editable true, blank codes leave the component's current values in
        /// place. The log grows through every step and is written in finally, so a failed query
        /// still records its parameters and the error.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false)
        {

            string log = "";
            try
            {
                // Rounded to two decimals before it is logged and sent. Math.Round on a decimal
                // rounds halves to even, so 10.005 becomes 10.00 and 10.015 becomes 10.02.
                decimal monto = Math.Round(CreditValidatorParams.Monto, 2);


                #region Log

                // Each log entry begins with a newline and a timestamp header, which keeps entries
                // apart in the daily file.
                log = Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: DO QUERY:", DateTime.Now) + Environment.NewLine;
                log += "	Parámetros:" + Environment.NewLine;
                log += "		Editable = " + editable.ToString() + Environment.NewLine;
                log += "		Operación = " + CreditValidatorParams.Operacion.ToString() + Environment.NewLine;
                log += "		Monto = " + monto.ToString() + Environment.NewLine;
                // These conversions run while the log is built. A non-empty unmapped currency or
                // card therefore throws before any value reaches the terminal, and the catch block
                // below records the error.
                log += "		Moneda = " + (string.IsNullOrWhiteSpace(CreditValidatorParams.MileLioMonedaCode) ? "" : ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode).ToString()) + Environment.NewLine;
                log += "		Nro Doc Original = " + CreditValidatorParams.NroDocOriginal + Environment.NewLine;
                log += "		Nro Fanfold = " + CreditValidatorParams.NroDGI + Environment.NewLine;
                log += "		Cuotas = " + CreditValidatorParams.Cuotas.ToString() + Environment.NewLine;
                log += "		ConsumidorFinal = " + CreditValidatorParams.ConsumidorFinal + Environment.NewLine;
                log += "		Tarjeta = " + (string.IsNullOrWhiteSpace(CreditValidatorParams.TarjetaCod) ? "" : ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod).ToString());
                #endregion

                // Venta sends 0, and Devolucion and Anulacion both send 1. Any other value leaves
                // Operacion as an earlier call set it.
                switch (CreditValidatorParams.Operacion)
                {
                    case CreditValidatorParams.TipoOperacion.Venta:
                        ISOTransAct.Operacion = 0;
                        break;
                    case CreditValidatorParams.TipoOperacion.Devolucion:
                    case CreditValidatorParams.TipoOperacion.Anulacion:
                        ISOTransAct.Operacion = 1;
                        break;
                }

                // This reads back the property just set. A refund or cancellation therefore needs
                // the original document number and, unless editable, a non-zero installment count.
                if (ISOTransAct.Operacion == 1) //Devolucion
                {
                    if (string.IsNullOrEmpty(CreditValidatorParams.NroDocOriginal))
                    {
                        throw new CreditValidationException("No se ha ingresado el Numero de Documento");
                    }
                    if (!editable && CreditValidatorParams.Cuotas == 0)
                    {
                        throw new CreditValidationException("No se setearon las cuotas");
                    }
                    ISOTransAct.NroDocOriginal = CreditValidatorParams.NroDocOriginal;
                    // ModificarMonto is set again right after this block, so for a refund only
                    // ModificarCuota changes from the value InitComponent set.
                    ISOTransAct.ModificarMonto = editable;
                    ISOTransAct.ModificarCuota = editable;
                }
                ISOTransAct.Monto = monto;
                ISOTransAct.ModificarMonto = editable;
                if (editable)
                {
                    if (!string.IsNullOrWhiteSpace(CreditValidatorParams.MileLioMonedaCode))
                    {
                        ISOTransAct.Moneda = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                    }
                    if (!string.IsNullOrWhiteSpace(CreditValidatorParams.TarjetaCod))
                    {
                        // Debito is read from the component before this query runs, so it reflects
                        // the component's state from an earlier card read.
                        if (ISOTransAct.Debito)
                        {
                            ISOTransAct.IdTarjeta = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod + "(D)");
                        }
                        else
                        {
                            ISOTransAct.IdTarjeta = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                        }
                    }
                }
                else
                {
                    // Blank codes are not checked here. GenerateMapping never stores an empty key,
                    // so a blank currency or card code always throws at its lookup.
                    ISOTransAct.Moneda = ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode);
                    ISOTransAct.IdTarjeta = ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod);
                }
                ISOTransAct.Cuotas = CreditValidatorParams.Cuotas;

                ISOTransAct.Plan = 0;

                // A null ConsumidorFinal leaves the component's value unchanged; true sends 1 and
                // false sends 2.
                if (CreditValidatorParams.ConsumidorFinal != null)
                {

                    ISOTransAct.ConsumidorFinal = CreditValidatorParams.ConsumidorFinal.Value ? 1 : 2;
                }

                ISOTransAct.TipoImpresion = 1;
                // The fiscal number goes through GetNumberOnly, which may keep only the part after
                // a dash.
                ISOTransAct.NroFanFold = GetNumberOnly(CreditValidatorParams.NroDGI);

                ISOTransAct.RealizarConsulta();

                log += Environment.NewLine + "	Retorno:";

                var retValue = new CreditValidatorResult();

                if (this.ISOTransAct == null)
                {
                    log += Environment.NewLine + "		Error Interno";
                    retValue.ErrorInterno = true;
                    return retValue;
                }

                #region Aprobado - OK
                // Only an approved query fills the result. A rejection returns Aprobado false, and
                // the terminal's Respuesta goes only to the log.
                retValue.Aprobado = ISOTransAct.Aprobado;
                if (retValue.Aprobado)
                {
                    // The log shows the card number masked by MaskCardNumber, while the result
                    // keeps the full number.
                    log += Environment.NewLine + "		Aprobado = " + ISOTransAct.Aprobado.ToString() +
                            Environment.NewLine + "		LecturaManual = " + ISOTransAct.LecturaManual.ToString() +
                            Environment.NewLine + "		Autorizacion = " + ISOTransAct.Autorizacion +
                            Environment.NewLine + "		AutorizacionManual = " + ISOTransAct.AutorizacionManual.ToString() +
                            Environment.NewLine + "		Tarjeta = " + ISOTransAct.Tarjeta +
                            Environment.NewLine + "		NroTarjeta = " + MaskCardNumber(ISOTransAct.NroTarjeta) +
                            Environment.NewLine + "		Titular " + ISOTransAct.Titular +
                            Environment.NewLine + "		Vencimiento = " + ISOTransAct.Vencimiento +
                            Environment.NewLine + "		Lote = " + ISOTransAct.Lote +
                            Environment.NewLine + "		Ticket = " + ISOTransAct.Ticket +
                            Environment.NewLine + "		CodComercio = " + ISOTransAct.CodComercio +
                            Environment.NewLine + "		IDTerminal = " + ISOTransAct.IDTerminal +
                            Environment.NewLine + "		Operacion = " + (ISOTransAct.Operacion == 0 ? "Venta" : (ISOTransAct.Operacion == 1 ? "Anulación" : "-")) +
                            Environment.NewLine + "		DevIVAText = " + ISOTransAct.DevIVATexto +
                            Environment.NewLine + "		Debito = " + ISOTransAct.Debito.ToString() +
                            Environment.NewLine + "		Cuotas = " + ISOTransAct.Cuotas.ToString() +
                            Environment.NewLine + "		Monto = " + ISOTransAct.Monto.ToString() +
                            Environment.NewLine + "		CI = " + ISOTransAct.CI +
                            Environment.NewLine + "		NroDocOriginal = " + ISOTransAct.NroDocOriginal +
                            Environment.NewLine + "		BancoCodigo = " + ISOTransAct.BancoCodigo +
                            Environment.NewLine + "		Respuesta = " + ISOTransAct.Respuesta + Environment.NewLine;

                    retValue.LecturaManual = ISOTransAct.LecturaManual;
                    retValue.NroAutorizacion = ISOTransAct.Autorizacion;
                    retValue.AutorizacionManual = ISOTransAct.AutorizacionManual;
                    // This conversion has no zero check, unlike the one in ReadCard. An approved
                    // result whose id is not in the map throws, and the catch block logs the error
                    // and rethrows it.
                    retValue.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(ISOTransAct.IdTarjeta, ISOTransAct.Debito);
                    retValue.MileLioMonedaCode = ConvertToCodMonedaMilelio(ISOTransAct.Moneda);
                    retValue.Tarjeta = ISOTransAct.Tarjeta;
                    retValue.NroTarjeta = ISOTransAct.NroTarjeta;
                    retValue.TitularTarjeta = ISOTransAct.Titular;
                    retValue.VencimientoTarjeta = ISOTransAct.Vencimiento;
                    retValue.Lote = ISOTransAct.Lote;
                    retValue.NroTicket = ISOTransAct.Ticket;
                    // An empty ticket is stored as "0". A null ticket stays null, because it does
                    // not equal the empty string.
                    if (retValue.NroTicket == "")
                    {
                        retValue.NroTicket = "0";
                    }
                    retValue.CodComercio = ISOTransAct.CodComercio;
                    retValue.IDTerminal = ISOTransAct.IDTerminal;
                    // Cast from the number the component reports, so the result holds the
                    // TipoOperacion member with that numeric value. Whether the request was a
                    // Devolucion or an Anulacion is not carried over.
                    retValue.Operacion = (CreditValidatorParams.TipoOperacion)ISOTransAct.Operacion;
                    retValue.DevIVATexto = ISOTransAct.DevIVATexto;
                    retValue.EsDebito = ISOTransAct.Debito;
                    retValue.Cuotas = ISOTransAct.Cuotas;
                    retValue.Monto = ISOTransAct.Monto;
                    retValue.DocumentoIdentidad = ISOTransAct.CI;
                    retValue.MileLioBancoCode = null;
                    retValue.NroDocOriginal = ISOTransAct.NroDocOriginal;
                    retValue.TarjetaBin = "";
                    // The tax refund amount is stored as an absolute value, so -12.50 from the
                    // component becomes 12.50.
                    retValue.MontoReintegroImp = Math.Abs(ISOTransAct.MontoImp);
                    retValue.TextoReintegroImp = ISOTransAct.MontoImpTexto;
                    retValue.TipoCuenta = ISOTransAct.TipoCuenta;
                    retValue.Respuesta = ISOTransAct.Respuesta;
                    // The approval summary is appended directly after the component's text, with
                    // no separator.
                    retValue.Respuesta += "Transaccion Aprobada " + ISOTransAct.Autorizacion + " Nro Tarjeta " + ISOTransAct.NroTarjeta;
                    retValue.Respuesta += " Cod. Comercio " + ISOTransAct.CodComercio + " IdTerminal " + ISOTransAct.IDTerminal;
                }
                #endregion
                #region Aprobado - Error
                else
                {
                    log += Environment.NewLine + "		Aprobado = " + ISOTransAct.Aprobado.ToString() + Environment.NewLine + "		Respuesta = " + ISOTransAct.Respuesta + Environment.NewLine;
                }
                #endregion

                return retValue;
            }
            catch (Exception ex)
            {
                // The error and stack trace join the log before the rethrow. A bare throw keeps
                // the original stack trace for the caller.
                log += Environment.NewLine + "	" + "ERROR: " + ex.Message + Environment.NewLine + "		" + ex.StackTrace;
                throw;
            }
            finally
            {
                // If LogAction throws here, that exception replaces the result or exception from
                // the try block.
                LogAction(log);
            }


        }

        /// <summary>
        /// Keeps the last four characters and replaces the rest with asterisks, so
        /// "1234567890123456" becomes twelve asterisks followed by "3456". Null, empty, and strings
        /// of four or fewer characters come back unchanged.
        /// </summary>
        private static string MaskCardNumber(string nroTarjeta)
        {
            if (string.IsNullOrEmpty(nroTarjeta) || nroTarjeta.Length <= 4)
            {
                return nroTarjeta;
            }
            return new string('*', nroTarjeta.Length - 4) + nroTarjeta.Substring(nroTarjeta.Length - 4);
        }

        /// <summary>
        /// Returns the input as is when it is blank or already parses as an Int64. Otherwise, if it
        /// splits on "-" into exactly two parts and the second part is numeric, returns that part:
        /// "A-1234" gives "1234". "A-B-1234" or "A-X" are returned unchanged after a support mail.
        /// </summary>
        private string GetNumberOnly(string p)
        {
            if (StringUtils.IsNullOrWhiteSpace(p))
            {
                return p;
            }
            long result;
            if (Int64.TryParse(p, out result))
            {
                return p;
            }
            string[] arr = p.Split('-');
            if (arr.Length == 2 && Int64.TryParse(arr[1], out result))
            {
                return arr[1];
            }


            // A mail is sent on every failed extraction, and the original value still goes on to
            // the component.
            MailUtils.SendMailToSupport(
                StringUtils.FormatString("No se pudo Obtener la parte numérica de {0}", p),
                "INFO: Numero de Factura en Transact: no se pudo obtener", true);

            return p;
        }

        /// <summary>
        /// Confirms the current query on the component under documentNumber and writes the
        /// authorization, batch and response back into queryResult, so the caller's object changes.
        /// On false, only Respuesta is updated. As in DoQuery, the log is written in finally and
        /// errors are rethrown unchanged.
        /// </summary>
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {

            string log = "";
            try
            {
                #region Log

                log = Environment.NewLine + StringUtils.FormatString("{0:dd/MM/yyyy HH:mm:ss}: CONFIRM TRANSACTION:", DateTime.Now) + Environment.NewLine +
                      "	Parametros:" + Environment.NewLine +
                      "		DocumentNumber = " + documentNumber;

                #endregion
                if (ISOTransAct.ConfirmarTransaccion(documentNumber))
                {
                    queryResult.NroAutorizacion = ISOTransAct.Autorizacion;
                    queryResult.Lote = ISOTransAct.Lote;
                    queryResult.Respuesta = ISOTransAct.Respuesta;
                    log += Environment.NewLine + "	Respuesta:" + Environment.NewLine +
                           "		Retorno = true" + Environment.NewLine +
                           "		Autorizacion = " + ISOTransAct.Autorizacion + Environment.NewLine +
                           "		Lote = " + ISOTransAct.Lote + Environment.NewLine +
                           "		Respuesta = " + ISOTransAct.Respuesta;
                    return true;
                }
                queryResult.Respuesta = ISOTransAct.Respuesta;
                log += Environment.NewLine + "	Respuesta:" + Environment.NewLine +
                           "		Retorno = false" + Environment.NewLine +
                           "		Respuesta = " + ISOTransAct.Respuesta;
                return false;


            }
            catch (Exception ex)
            {
                log += Environment.NewLine + "	" + "ERROR: " + ex.Message + Environment.NewLine + "		" + ex.StackTrace;
                throw;

            }
            finally
            {
                LogAction(log);
            }

        }

        /// <summary>
        /// Returns the component's own print result; nothing is logged here.
        /// </summary>
        public override bool PrintTransaction()
        {
            return ISOTransAct.ImprimirTransaccion();
        }

        /// <summary>
        /// Appends to one file per day, named TC_ with the yyyyMMdd date, under a TransAct
        /// subfolder of the logs folder; the folder is created on first use. Each message starts
        /// with its own newline, so consecutive calls stay on separate lines.
        /// </summary>
        static void LogAction(string msg)
        {

            string folder = ApplicationHelper.GetLogsFolder() + "\\TransAct";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string fileName = StringUtils.FormatString("TC_{0:yyyyMMdd}.txt", DateTime.Now);
            File.AppendAllText(folder + "\\" + fileName, msg);
        }

        /// <summary>
        /// Each call returns a new instance with the same fixed flags, for example HasOwnGUI and
        /// ImplementsReadCard set to true and AutomaticSelfPrintTransactions set to false.
        /// </summary>
        public static CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            return new CreditValidatorBehaviour()
            {
                AllowReprintAnyTransaction = true,
                AutomaticSelfPrintTransactions = false,
                HasOwnGUI = true,
                ImplementsReadCard = true,
                RequiresPOSCode = true
            };
        }
    }
}
