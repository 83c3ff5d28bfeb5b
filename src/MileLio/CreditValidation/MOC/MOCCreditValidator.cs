/*
 * Translates payment card and currency codes between MileLio and an external processor's numeric
 * codes, and answers the validator operations with fixed approval data instead of calling a
 * device. The constructor stores the config and then builds four lookup dictionaries from its
 * mapping list: two for cards and two for currencies, each pair holding both directions. ReadCard,
 * DoQuery and ConfirmTransaction fill results through these lookups, so a configuration that lacks
 * external card 1 or currency 1 makes them throw. DoQuery and ConfirmTransaction build a text
 * trace and append it to a daily log file in a finally block, on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;

namespace MileLio.CreditValidation.MOC
{
    public class MOCCreditValidator : CreditValidator
    {
        /// <summary>
        /// Kept here because GenerateMapping reads ListaMapeos from this field rather than from a
        /// constructor argument.
        /// </summary>
        CreditValidatorConfig creditConfig = null;

        public MOCCreditValidator(CreditValidatorConfig config) : base(config)
        {
            // Must be assigned before GenerateMapping runs on the next line, or reading
            // ListaMapeos there would throw a NullReferenceException.
            this.creditConfig = config;
            GenerateMapping();
        }

        /// <summary>
        /// The Key dictionaries map an uppercased MileLio code to the external code, and the Value
        /// dictionaries map the external code back to the uppercased MileLio code. The setters are
        /// public, so replacing a dictionary after construction changes every later lookup.
        /// </summary>
        public Dictionary<string, string> MapeoMonedasKey { get; set; }
        public Dictionary<string, string> MapeoMonedasValue { get; set; }
        public Dictionary<string, string> MapeoTarjetasCreditoValue { get; set; }
        public Dictionary<string, string> MapeoTarjetasCreditoKey { get; set; }


        /// <summary>
        /// Lookup is ordinal and case-sensitive against keys stored uppercased, so "abc" misses a
        /// mapping made for "ABC" and throws "no definida". For ABC mapped to "2" the result is 2.
        /// A mapped value of "X1", or "40000" (outside the Int16 range), fails TryParse and throws
        /// the format exception.
        /// </summary>
        private short ConvertFromMonedaMilelio(string MileLioMonedaCode)
        {
            if (MapeoMonedasKey.ContainsKey(MileLioMonedaCode))
            {
                short result;
                if (Int16.TryParse(MapeoMonedasKey[MileLioMonedaCode], out result))
                {
                    return result;
                }
                else
                {
                    throw new CreditValidationException($"Código de Moneda con errores al definirla en el Mapeo de Códigos de Sistema\n.Se esperaba un número y se obtuvo string ({MileLioMonedaCode}).");
                }
            }
            throw new CreditValidationException("Moneda " + MileLioMonedaCode + " no definida.");
        }

        /// <summary>
        /// The key is built with short.ToString, so an external code stored as "01" never matches
        /// moneda 1 and the call throws.
        /// </summary>
        private string ConvertToCodMonedaMilelio(short moneda)
        {
            if (MapeoMonedasValue.ContainsKey(moneda.ToString()))
            {
                return MapeoMonedasValue[moneda.ToString()];
            }
            throw new CreditValidationException("Moneda " + moneda.ToString() + " no definida.");
        }

        /// <summary>
        /// Debit and credit cards with the same external id are told apart by a "(D)" suffix on the
        /// mapped code. For example, id 5 with esDebito true looks up "5(D)", while id 5 with false
        /// looks up "5".
        /// </summary>
        private string ConvertToCodTarjetaMilelio(short idTarjeta, bool esDebito)
        {
            string idT = idTarjeta.ToString();
            if (esDebito)
            {
                idT += "(D)";
            }
            if (MapeoTarjetasCreditoValue.ContainsKey(idT))
            {
                return MapeoTarjetasCreditoValue[idT];
            }
            throw new TarjetaCreditoNotFoundException("Tarjeta ID:" + idTarjeta.ToString() + "en TransAct no definida en MileLio");
        }

        /// <summary>
        /// This is the reverse of ConvertToCodTarjetaMilelio. The "(D)" suffix is stripped before
        /// parsing, so "5(D)" and "5" both return 5, and the debit flag is not returned to the
        /// caller.
        /// </summary>
        private short ConvertFromCodTarjetaMilelio(string codTarjetaMilelio)
        {
            if (MapeoTarjetasCreditoKey.ContainsKey(codTarjetaMilelio))
            {
                string codT = MapeoTarjetasCreditoKey[codTarjetaMilelio];
                if (codT.EndsWith("(D)")) // Es Débito
                {
                    codT = codT.Replace("(D)", "");
                }
                short result;
                if (Int16.TryParse(codT, out result))
                {
                    return result;
                }
                throw new CreditValidationException($"Codigo de tarjeta con errores al definirlo en el Mapeo de Códigos de Sistema. Se esperaba un número y se obtuvo string {codT}.");
            }
            throw new TarjetaCreditoNotFoundException("Código de Tarjeta:" + codTarjetaMilelio + " en MileLio no definido en TransAct.");
        }

        /// <summary>
        /// Rebuilds all four dictionaries from scratch. Entries with a blank MileLio code are
        /// skipped, and entries of any other entity type are ignored. A MileLio code repeated
        /// within one entity makes Dictionary.Add throw ArgumentException, and a repeated external
        /// code throws the BusinessException below.
        /// </summary>
        protected override void GenerateMapping()
        {
            MapeoMonedasKey = new Dictionary<string, string>();
            MapeoMonedasValue = new Dictionary<string, string>();
            MapeoTarjetasCreditoValue = new Dictionary<string, string>();
            MapeoTarjetasCreditoKey = new Dictionary<string, string>();
            foreach (IMapeoCodigosSistema parMapeo in this.creditConfig.ListaMapeos)
            {
                if (!parMapeo.CodigoMileLio.IsNullOrWhiteSpace())
                {
                    if (parMapeo.Entidad == MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO)
                    {
                        MapeoTarjetasCreditoKey.Add(parMapeo.CodigoMileLio.ToUpper(), parMapeo.CodigoExterno);
                        // The processor code must map back to a single till card, otherwise
                        // ConvertToCodTarjetaMilelio would be ambiguous.
                        if (MapeoTarjetasCreditoValue.ContainsKey(parMapeo.CodigoExterno))
                        {
                            throw new BusinessException($"El código {parMapeo.CodigoExterno} de la tarjeta {parMapeo.CodigoMileLio} se encuentra " +
                                                        $"repetido con el de {MapeoTarjetasCreditoValue[parMapeo.CodigoExterno]}.", ExceptionType.ERROR);
                        }
                        MapeoTarjetasCreditoValue.Add(parMapeo.CodigoExterno, parMapeo.CodigoMileLio.ToUpper());
                    }
                    if (parMapeo.Entidad == MapeCodigosSistemaTipoEntidad.MONEDA)
                    {
                        MapeoMonedasKey.Add(parMapeo.CodigoMileLio.ToUpper(), parMapeo.CodigoExterno);
                        // The processor code must map back to a single till currency for
                        // ConvertToCodMonedaMilelio.
                        if (MapeoMonedasValue.ContainsKey(parMapeo.CodigoExterno))
                        {
                            throw new BusinessException($"El codigo {parMapeo.CodigoExterno} de la moneda {parMapeo.CodigoMileLio} ya es utilizado " +
                                                        $"para la moneda {MapeoMonedasValue[parMapeo.CodigoExterno]}", ExceptionType.ERROR);
                        }
                        MapeoMonedasValue.Add(parMapeo.CodigoExterno, parMapeo.CodigoMileLio.ToUpper());
                    }
                }
            }
        }

        /// <summary>
        /// Returns a fixed closing message without doing any work.
        /// </summary>
        public override string DoCloseOfTransactions()
        {
            return "Cierre Correcto";
        }

        /// <summary>
        /// Every field is a constant except the card and currency codes, which come from the
        /// mappings for external credit card 1 and currency 1.
        /// </summary>
        public override CreditValidatorResult ReadCard(CreditValidatorParams param)
        {
            try
            {
                var respuesta = new CreditValidatorResult()
                {
                    Aprobado = true,
                    Respuesta = "Aprobado",
                    LecturaManual = true,
                    MileLioTarjetaCode = ConvertToCodTarjetaMilelio(1, false),
                    MileLioMonedaCode = ConvertToCodMonedaMilelio(1),
                    Tarjeta = "VISA",
                    NroTarjeta = "************1234",
                    TitularTarjeta = "MOC TEST",
                    VencimientoTarjeta = "10/12",
                    MileLioBancoCode = "SANTANDER_UY",
                    EsDebito = true
                };
                return respuesta;

            }
            catch (Exception ex)
            {
                // Any failure, including a missing mapping, is rethrown as a
                // CreditValidationException that carries only the original message text.
                throw new CreditValidationException("Error al LeerTarjeta" + Environment.NewLine + "Información Adicional:" + ex.Message);
            }
        }

        /// <summary>
        /// Amounts are rounded to two decimals with Math.Round's default banker's rounding, so
        /// 1.005 becomes 1.00. The invoice figures are converted with the quotation rate: a total
        /// of 100 with 82 before tax at a rate of 2 gives FacturaMonto 200 and FacturaIva 36.
        /// </summary>
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false)
        {
            string msg = "";
            try
            {
                decimal Monto = Math.Round(CreditValidatorParams.Monto, 2);
                Double FacturaMonto = (double)Math.Round(CreditValidatorParams.TotalFacturaIVAInc * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                Double FacturaSinIva = (double)Math.Round(CreditValidatorParams.FacturaMontoGravado * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);
                Double FacturaIva = (double)Math.Round((CreditValidatorParams.TotalFacturaIVAInc - CreditValidatorParams.TotalFacturaSinIVA)
                                                     * CreditValidatorParams.CotizacionConversionFacturaEnMonedaMP, 2);

                // Building this trace calls the currency, card and invoice-number conversions, so
                // an unmapped code throws here, before any result exists. If the exception comes
                // from the decimal arithmetic above, msg is still empty and the log gets only the
                // error lines.
                msg = Environment.NewLine +
                      $"{DateTime.Now:dd/MM/yyyy HH:mm:ss}: DO QUERY:" + Environment.NewLine +
                      "\tParámetros:" + Environment.NewLine +
                      "\t\tEditable = " + editable.ToString() + Environment.NewLine +
                      "\t\tOperación = " + CreditValidatorParams.Operacion.ToString() + Environment.NewLine +
                      "\t\tMonto = " + Monto.ToString() + Environment.NewLine +
                      "\t\tMoneda = " + ConvertFromMonedaMilelio(CreditValidatorParams.MileLioMonedaCode).ToString() + Environment.NewLine +
                      "\t\tNro Doc Original = " + CreditValidatorParams.NroDocOriginal + Environment.NewLine +
                      "\t\tFacturaNro = " + GetNumberOnly(CreditValidatorParams.NroDGI).ToString() + Environment.NewLine +
                      "\t\tCuotas = " + CreditValidatorParams.Cuotas.ToString() + Environment.NewLine +
                      "\t\tConsumidorFinal = " + CreditValidatorParams.ConsumidorFinal.ToString() + Environment.NewLine +
                      "\t\tTarjeta = " + ConvertFromCodTarjetaMilelio(CreditValidatorParams.TarjetaCod).ToString() + Environment.NewLine +
                      "\t\tFacturaMonto = " + FacturaMonto.ToString() + Environment.NewLine +
                      "\t\tFacturaMontoGravado = " + FacturaSinIva.ToString() + Environment.NewLine +
                      "\t\tFacturaMontoIVA = " + FacturaIva.ToString();


                // Approval is fixed at true, so the block below always fills the result.
                var aprobado = true;

                var respuesta = new CreditValidatorResult();
                respuesta.Aprobado = aprobado;
                if (respuesta.Aprobado)
                {
                    respuesta.LecturaManual = true;
                    respuesta.NroAutorizacion = "123";
                    respuesta.AutorizacionManual = false;
                    respuesta.MileLioTarjetaCode = ConvertToCodTarjetaMilelio(1, false);
                    respuesta.MileLioMonedaCode = ConvertToCodMonedaMilelio(1);
                    respuesta.Tarjeta = "VISA";
                    respuesta.NroTarjeta = "************1234";
                    respuesta.TitularTarjeta = "MOC TEST";
                    respuesta.VencimientoTarjeta = "10/12";
                    respuesta.EsDebito = false;
                    respuesta.Lote = "123";
                    respuesta.NroTicket = "6545";
                    respuesta.CodComercio = "XX3216";
                    respuesta.IDTerminal = "123";
                    respuesta.Cuotas = CreditValidatorParams.Cuotas;
                    // Monto is returned as passed in, unrounded, while MontoReintegroImp uses the
                    // rounded value. For example, 100.00 * 0.18M gives 18.0000.
                    respuesta.Monto = CreditValidatorParams.Monto;
                    respuesta.DocumentoIdentidad = "3.658.251-2";
                    respuesta.MileLioBancoCode = "SANTANDER_UY";
                    respuesta.DevIVATexto = "APLICA Dev. IVA-Ley 19210|SIN No. Factura NO Dev. IVA";
                    respuesta.MontoReintegroImp = Monto * 0.18M;
                    respuesta.TextoReintegroImp = "Desc.Ley.18910";
                    respuesta.TipoCuenta = "C.A. $";


                    respuesta.Respuesta = "OK";
                    respuesta.Respuesta += "Transaccion Aprobada " + respuesta.NroAutorizacion + " Nro Tarjeta " + respuesta.NroTarjeta;
                    respuesta.Respuesta += " Cod. Comercio " + respuesta.CodComercio + " IdTerminal " + respuesta.IDTerminal;
                }
                return respuesta;
            }
            catch (Exception ex)
            {
                msg += Environment.NewLine + "\tERROR: " + ex.Message + Environment.NewLine + "\t\t" + ex.StackTrace;
                // A bare throw keeps the original stack trace. The finally block still runs, so
                // the logged trace includes this error text.
                throw;
            }
            finally
            {
                // An IO failure while logging, raised from this finally block, replaces any
                // exception that is being rethrown.
                LogAction(msg);
            }
        }
        /// <summary>
        /// Writes the authorization, lote and response onto the queryResult object it is given, so
        /// the caller sees the changes on its own instance. A null queryResult throws, and the
        /// error is logged and rethrown.
        /// </summary>
        public override Boolean ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult)
        {
            string msg = "";
            try
            {
                msg = Environment.NewLine +
                      $"{DateTime.Now:dd/MM/yyyy HH:mm:ss}: CONFIRM TRANSACTION:" + Environment.NewLine +
                      "\tParametros:" + Environment.NewLine +
                      "\t\tDocumentNumber = " + documentNumber;

                // Fixed at true, so the confirmed branch is taken and the method returns true.
                var respConfirmar = true;
                if (respConfirmar)
                {
                    queryResult.NroAutorizacion = "AUT-35448";
                    queryResult.Lote = "123";
                    queryResult.Respuesta = "CONFIRMADO";
                    msg += Environment.NewLine + "\tRespuesta:" + Environment.NewLine +
                        "\t\tRetorno = true" + Environment.NewLine +
                        "\t\tAutorizacion = " + queryResult.NroAutorizacion + Environment.NewLine +
                        "\t\tLote = " + queryResult.Lote + Environment.NewLine +
                        "\t\tRespuesta = " + queryResult.Respuesta;
                    return true;
                }
                else
                {
                    queryResult.Respuesta = "NO CONFIRMADA";
                    msg += Environment.NewLine + "\tRespuesta:" + Environment.NewLine +
                        "\t\tRetorno = false" + Environment.NewLine +
                        "\t\tRespuesta = " + queryResult.Respuesta;

                    return false;
                }
            }
            catch (Exception ex)
            {
                msg += Environment.NewLine + "\tERROR: " + ex.Message + Environment.NewLine + "\t\t" + ex.StackTrace;
                throw;
            }
            finally
            {
                LogAction(msg);
            }
        }

        /// <summary>
        /// Reports success without printing anything.
        /// </summary>
        public override Boolean PrintTransaction()
        {
            return true;
        }

        /// <summary>
        /// Appends to one file per day under the TransAct subfolder of the logs folder, named TC_
        /// plus the date in yyyyMMdd form. The folder is created on first use. Entries are
        /// separated only by the newline that each msg starts with.
        /// </summary>
        private static void LogAction(string msg)
        {
            string folder = ApplicationHelper.GetLogsFolder() + @"\TransAct";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string textoExtra = $"TC_{DateTime.Now:yyyyMMdd}.txt";

            File.AppendAllText(folder + @"\" + textoExtra, msg);
        }

        protected override void InitComponent(CreditValidatorConfig CreditValidatorConfig)
        {
        }


        /// <summary>
        /// Returns 0 for null or blank input without sending mail. Otherwise it tries the whole
        /// text and then the part after a single hyphen: "1234" gives 1234 and "A-123" gives 123.
        /// "A-B-1" has three parts, so it sends a support mail and returns 0. double.TryParse
        /// follows the current culture.
        /// </summary>
        private double GetNumberOnly(string p)
        {
            if (p.IsNullOrWhiteSpace())
            {
                return 0;
            }
            double value;
            if (double.TryParse(p, out value))
            {
                return value;
            }
            else
            {
                var partes = p.Split('-');
                if (partes.Length == 2)
                {
                    if (double.TryParse(partes[1], out value))
                    {
                        return value;
                    }
                }
                Common.Utils.MailUtils.SendMailToSupport($"No se pudo Obtener la parte numérica de {p}",
                                                         "INFO: Numero de Factura en Transact: no se pudo obtener", true);
            }
            return 0;
        }

        protected override void ReleaseComponent()
        {
        }

        /// <summary>
        /// Returns the same fixed set of behaviour flags on every call.
        /// </summary>
        public static CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            CreditValidatorBehaviour comportamiento = new CreditValidatorBehaviour();

            comportamiento.AllowReprintAnyTransaction = true;
            comportamiento.AutomaticSelfPrintTransactions = false;
            comportamiento.HasOwnGUI = true;
            comportamiento.ImplementsReadCard = true;
            comportamiento.RequiresPOSCode = true;
            return comportamiento;
        }
    }
}
