/*
 * Prints fiscal receipts, credit notes, non-fiscal exchange tickets and gift vouchers, and runs
 * status queries, reports and closures on a fiscal printer for the Imprimible contract. Each
 * operation gets its own printer wrapper from ImpresoraFiscalFactory using the access parameters,
 * and disposes it when the operation ends. PrintFactura is the main path. It builds the trailer,
 * checks the tax-ID rules and chooses the receipt type, then loads customer data and opens the
 * document. It prints lines with sales first and returns or vouchers after, adds rounding and
 * surcharge, reports a general discount adjustment, prints payments, closes the document and reads
 * the new number from a status request. Most other members cancel any open document first and then
 * issue a single printer command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Hasar;
using hfl.argentina;
using Hasar_Funcs = hfl.argentina.Hasar_Funcs;

namespace MileLio.ImpresionFiscal
{
    /// <summary>
    /// Stateless apart from two constants, so every call opens its own printer connection through
    /// the factory and nothing carries over between calls.
    /// </summary>
    public class ImpresionFiscal : Imprimible
    {
        /// <summary>
        /// PrintFactura compares this against TotalFinalIVAIncl, and also against the positive
        /// lines plus |Redondeo| plus |Recargo|. At or above it, a document with no customer data
        /// still gets a generic consumer customer loaded.
        /// </summary>
        const int MAX_MONTO_SIN_CLIENTE = 5000;
        /// <summary>
        /// Decimal places used with Math.Round on unit prices, line discounts and voucher amounts
        /// before they are sent to the printer.
        /// </summary>
        const int CIFRAS_REDONDEO = 2;


        #region CONSTRUCTORES
        public ImpresionFiscal()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Reads a printer status and picks the last number for the document kind and IVA condition
        /// through GetNumeroComprobante. Serie is nroPos left-padded to four digits, so 7 becomes
        /// "0007". Errors from the status request or from parsing the number propagate to the
        /// caller.
        /// </summary>
        public override RetornoPrintFactura GetLastPrintedDocument(
            CondicionIVA condicionIVA,
            bool esDevolucion,
            Int64 nroPos,
            ParametrosAccesoImpresora impFiscal
            )
        {

            Hasar.StatusResponse status = StatusRequest(impFiscal);
            RetornoPrintFactura ret = new RetornoPrintFactura();

            long numero = GetNumeroComprobante(status, esDevolucion, condicionIVA);

            ret.Numero = numero.ToString() ?? "";
            ret.Serie = nroPos.ToString().PadLeft(4, '0');

            return ret;

        }

        /// <summary>
        /// Returns the constant 3 as the id of this printing implementation.
        /// </summary>
        public override Int64 GetImprimibleID()
        {
            return 3;
        }

        public override String GetDisplayName()
        {
            return "Impresión Fiscal";
        }

        /// <summary>
        /// True tells callers that PrintFactura returns the number the printer assigned to the
        /// document.
        /// </summary>
        public override bool PrintFacturaRetornaNroFactura
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Exposes a single integer property labelled "Display [0/1/2]".
        /// </summary>
        public override List<Tuple<string, ImprimibleCustomPropertyType>> GetCustomizableProperties()
        {
            return (new List<Tuple<string, ImprimibleCustomPropertyType>>()
            { 
                new Tuple<string, ImprimibleCustomPropertyType>("Display [0/1/2]", ImprimibleCustomPropertyType.Integer),
            });
        }

        public override void SetCustomizableProperties(List<Tuple<string, string>> properties)
        {
        }


        /// <summary>
        /// Order of steps: compose the trailer, validate, open the wrapper, cancel any open
        /// document, set the trailer, load the customer and any original invoice number, open the
        /// document, print items, rounding, surcharge and discounts, print payments, then close and
        /// read the status. Any exception raised after the validations reaches the caller as a
        /// BusinessException.
        /// </summary>
        public override RetornoPrintFactura PrintFactura(
            IFactura factura, 
            Int32 numeroVia,
            string textoVia,
            List<string> footer, 
            long nroPos, 
            ParametrosAccesoImpresora impFiscal
            )
        {
            // A null footer becomes empty so the Wrap call further down has a list to work on.
            if(footer == null)
                footer = new List<string>();

            // The trailer is built in this order: interest notice, invoice reference, seller, the
            // invoice message wrapped at 40 columns with '#', and then the caller's footer wrapped
            // at 40 columns.
            var lista = new List<string>();

            decimal interesesPlan = factura.GetTotalInteresesPlanesPago();
            // The interest notice appears only when plan interest is positive and there is no
            // surcharge. The amount uses the current culture's currency format with two decimals.
            if (interesesPlan > 0m && factura.Recargo == 0m)
                lista.Add(string.Format("** INTERES BONIFICADO {0:C2} **", interesesPlan));

            lista.Add(StringUtils.FormatString("Ref fact: {0}", factura.Referencia));
            lista.Add(StringUtils.FormatString("Vend: {0} {1}", factura.VendedorNumero, factura.VendedorNombreUsuario));
            if (!string.IsNullOrWhiteSpace(factura.Mensaje))
                lista.AddRange(factura.Mensaje.Wrap(40, '#'));
            lista.AddRange(footer.Wrap(40));

            // From here on footer refers to the composed trailer, which SetTrailer sends to the
            // printer after the open document is cancelled.
            footer = lista;

            #region Validaciones importantes de las Propiedades del Documento

            // A credit note must name the invoice it cancels, because that number is later passed
            // to CargarNroFacturaOriginal before the document opens.
            if (factura.TipoDocumentoEsDevolucion && StringUtils.IsNullOrWhiteSpace(factura.NroFacturaAnulacion))
                throw new ErrorDeProgramacionException("Se debe indicar en número de factura que anula en las notas de crédito.");
            #endregion
            #region Verificar si la factura actual tiene IVAs negativos (posible)
            // This check runs before any printer connection is made, so a rejected invoice leaves
            // no document started on the printer.
            if (HayIvaNegativo(factura))
            {
                throw new BusinessException("Error en factura fiscal. "
                                + "No puede realizar devoluciones con valores de IVA los cuales resulten negativos.\n"
                                + "Elimine esta factura, luego realice una Nota de Crédito por las devoluciones "
                                + "y una Factura por la Venta.",
                                ExceptionType.ERROR);
            }
            #endregion

            // Every exception from here on, including the BusinessExceptions thrown inside, is
            // caught below and rewrapped with a printer-error message.
            try
            {
                LogHelper.LogFacturacionMessage("Inicio: ImpresoraFiscalFactory.CreateInstance");
                // The wrapper is disposed when the using block ends, which includes the return
                // statements further down.
                using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
                {
                    LogHelper.LogFacturacionMessage("Fin: ImpresoraFiscalFactory.CreateInstance");
                    // Any document left open is cancelled first, and the trailer is reset before
                    // the new one is set, so the printer starts from a clean state.
                    impr.CancelarDocumentoAbierto();
                    LogHelper.LogFacturacionMessage("ImpresoraFiscal. Fin Cancelar Documentos Abiertos");
                    impr.InicializarTrailer();
                    impr.SetTrailer(footer);

                    // The type decided here is used for both AbrirDocumento and CerrarDocumento,
                    // so the document is opened and closed as the same kind.
                    var type = GetTipoComprobanteFacturaAEmitir(factura);

                    // A document for a RespInscripto must carry NumRegImpositivo.
                    if (
                        factura.TipoDocumentoCondicionIVA == CondicionIVA.RespInscripto 
                        && StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo)
                        )
                    {
                        throw new ErrorDeProgramacionException(
                            "No se controló ingreso el numero de registro impositivo en un documento a Resp. Inscripto");
                    }

                    // A document for any other condition must not carry a non-blank
                    // NumRegImpositivo.
                    if (
                        factura.TipoDocumentoCondicionIVA != CondicionIVA.RespInscripto
                        && factura.NumRegImpositivo != null
                        && !StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo)
                        )
                    {
                        throw new ErrorDeProgramacionException(
                            "No se puede ingresar el número de registro impositivo en un documento a NO Resp. Inscripto");
                    }

                    // Customer data is loaded whenever the invoice has a customer name or a tax
                    // number. Without either, the else branch decides whether to load the generic
                    // consumer.
                    if (!StringUtils.IsNullOrWhiteSpace(factura.ClienteString) || !StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo)) /* CUIT o DNI, y NumeroCliente es para controlar NC/ND o clientes que no tienen un nro válido de doc id */
                    {
                        // The initial choice is CUIT with NumRegImpositivo when a tax number
                        // exists. Otherwise it is DNI with ClienteNroDocumento.
                        var tipoDoc = StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo)
                            ? HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoDNI
                            : HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoCUIT;

                        var numeroID = StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo) ? factura.ClienteNroDocumento : factura.NumRegImpositivo;

                        //Saco espacios guiones y barras de los numeros
                        if (numeroID != null)
                            numeroID = StringUtils.ToUniversalCharacters(StringUtils.QuitSpaces_Dots_Dash(numeroID)).Replace("/", ""); 

                        // With no tax number, a cleaned number that still contains non-digits, or
                        // ClienteTipoDocIdentidad equal to "PASAPORTE" (trimmed,
                        // case-insensitive), is sent as a passport. For example, "AB123456"
                        // becomes TipoPasaporte.
                        if (StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo) && numeroID != null)
                        {
                            if (!StringUtils.IsDigitsOnly(numeroID) || StringUtils.EqualsIgnoreCaseTrimmed(factura.ClienteTipoDocIdentidad, "PASAPORTE"))
                                tipoDoc = HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoPasaporte;
                        }

                        // Assigned further down, after the document type and number have been
                        // settled.
                        HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente tipoResp;
                        if (tipoDoc == HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoCUIT)
                        {
                            // Only CUIT numbers are checked. When the check fails, its message is
                            // raised as a BusinessException, before the document is opened.
                            var result = NumRegImpositivoUtils.ValidarCUIT(numeroID);
                            if (!result.IsValid)
                                throw new BusinessException(result.Message, ExceptionType.ERROR);
                        }

                        // A customer with a name but no document number is sent as passport number
                        // "1", so CargarDatosCliente always receives a number.
                        if (numeroID == null && tipoDoc == HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoDNI)
                        {
                            tipoDoc = HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoPasaporte;
                            numeroID = "1";
                        }

                        // The responsibility depends only on whether a tax number is present:
                        // ResponsableInscripto with one, ConsumidorFinal without.
                        tipoResp = StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo) ?
                        HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.ConsumidorFinal :
                        HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.ResponsableInscripto;

                        // The name is converted with ToFiscalCharacters, and a null Direccion is
                        // sent as "-".
                        impr.CargarDatosCliente(
                            factura.ClienteString.ToFiscalCharacters(),
                            numeroID,
                            tipoResp,
                            tipoDoc,
                            factura.Direccion ?? "-"
                            );
                    }
                    else
                    {
                        // Gross sum of positive lines before discounts. It is used so that a large
                        // sale brought under the limit by discounts still gets a customer.
                        decimal sumaArticulosPositivosSinDtos = SumaArticulosPositivosSinDtos(factura);

                        if (
                            factura.TipoDocumentoEsDevolucion
                            || factura.TotalFinalIVAIncl >= MAX_MONTO_SIN_CLIENTE
                            || (sumaArticulosPositivosSinDtos
                                + Math.Abs(factura.Redondeo)
                                + Math.Abs(factura.Recargo) 
                               ) >= MAX_MONTO_SIN_CLIENTE
                            )
                        {
                            impr.CargarDatosCliente(
                                "C.Final",
                                "1",
                                HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.ConsumidorFinal,
                                HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoDNI,
                                "-"
                                );
                        }

                    }
                    // The original invoice number must be loaded before AbrirDocumento for credit
                    // notes.
                    if (factura.TipoDocumentoEsDevolucion)
                    {
                        impr.CargarNroFacturaOriginal(factura.NroFacturaAnulacion);
                    }


                    // The document is opened only after the customer data and the original number
                    // have been loaded, as the preceding calls require.
                    impr.AbrirDocumento(type);
                    LogHelper.LogFacturacionMessage("ImpresoraFiscal: DocumentoAbierto");

                    // Sorting by Cantidad descending puts every positive-quantity sale before the
                    // negative returns and vouchers. The loop relies on that order to insert
                    // rounding and surcharge at the boundary.
                    var lineasOrdenadas = OrdenarLineasFactura_PrimeroVentas_LuegoDevoluciones(factura);

                    // Makes sure ImprimirRedondeoYRecargos runs exactly once. It runs before the
                    // first negative-quantity line, or after the loop when there is none.
                    var huboIncrementosPrecios = false;
                    /* Necesario para el dto. comercial */
                    var facturaTieneValesDevolYDtoGral = FacturaTieneValesDevolucionesYDescuentoGeneral(factura);
                    // Starts at minus the invoice's total discount. Printed line discounts are
                    // added to it and voucher discount shares are subtracted, so what remains goes
                    // out as one general adjustment. Example: TotalDescuentos 100 and line
                    // discounts 70 give -30, printed as 30.
                    decimal acum_descuentos_lineas = -1 * (factura.TotalDescuentos);

                    // One default text-attribute object serves all fiscal text lines printed
                    // inside the item loop.
                    var atrib = new Hasar_Funcs.AtributosDeTexto();


                    foreach (var linea in lineasOrdenadas)
                    {
                        // The first line with negative quantity marks the end of the sales in the
                        // sorted list. Rounding and surcharge are printed here, before any
                        // bonuses.
                        if (!huboIncrementosPrecios && ((linea.Cantidad < 0)))
                        {
                            huboIncrementosPrecios = true;
                            ImprimirRedondeoYRecargos(factura, impr);
                        }
                        string textoLinea = "";
                        textoLinea = linea.TextoLinea;
                        // For voucher payment lines, the text becomes "<ValeID> PAGO VALE", with
                        // ValeID read by reflection from a property of that name on the line's
                        // runtime type.
                        if (linea.IsValeMedioPago)
                        {
                            textoLinea = StringUtils.FormatString("{0} PAGO VALE", linea.GetType().GetProperty("ValeID").GetValue(linea, null));
                        }
                        else if (linea.IsValeAutoGenerado || linea.IsVale)
                        {
                            // For voucher lines, a fiscal text "<ID> (*)" is printed first, and
                            // the product name becomes the description. A null ID prints as "
                            // (*)".
                            string idVale = linea.GetType().GetProperty("ID").GetValue(linea, null)?.ToString() ?? "";
                            string textoVale = string.Format("{0} (*)", idVale);
                            impr.ImprimirTextoFiscal(atrib, textoVale);
                            textoLinea = linea.NombreProducto;
                        }
                        // An empty description falls back to the SKU so the printer always
                        // receives text.
                        if (StringUtils.IsNullOrWhiteSpace(textoLinea))
                        {
                            textoLinea = linea.CodigoSKU;
                        }
                        // Quantities below -1 are prefixed with the quantity, so -3 gives "[-3]
                        // name". A quantity of -1 gets no prefix.
                        if (linea.Cantidad < -1)
                        {
                            textoLinea = "[" + linea.Cantidad.ToString() + "] " + textoLinea;
                        }
                        // Non-negative quantities are printed as items. Negative ones go to the
                        // else branch and are printed as bonuses.
                        if (linea.Cantidad >= 0)
                        {
                            // On 2G printers, the description (with the SKU text removed) and an
                            // optional "S/N:" lot line are printed as fiscal text, and the item
                            // itself carries the SKU as its description. Other printers get the
                            // description directly on the item.
                            if (impr.EsImpresora2G())
                            {
                                impr.ImprimirTextoFiscal(atrib, textoLinea.Replace(linea.CodigoSKU, ""));
                                if (!StringUtils.IsNullOrWhiteSpace(linea.TextoLote))
                                {
                                    impr.ImprimirTextoFiscal(atrib, StringUtils.FormatString("S/N: {0}", linea.TextoLote));
                                }
                                // The unit price including tax is rounded to two decimals and made
                                // positive, while the quantity is passed unchanged.
                                impr.ImprimirItem(linea.CodigoSKU, linea.Cantidad, Math.Abs(Math.Round((Double)linea.PrecioUnitarioImpuestoInc, CIFRAS_REDONDEO)), (double)linea.Impuesto, HasarImpresoraFiscalRG3561.ModosDeMonto.ModoSumaMonto, HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal, linea.CodigoSKU);
                                
                            }else{
                                impr.ImprimirItem(textoLinea, linea.Cantidad, Math.Abs(Math.Round((Double)linea.PrecioUnitarioImpuestoInc, CIFRAS_REDONDEO)), (double)linea.Impuesto, HasarImpresoraFiscalRG3561.ModosDeMonto.ModoSumaMonto, HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal, linea.CodigoSKU);
                                
                            }

                            // The discount amount is the rounded unit price times quantity minus
                            // TotalLinea. Example: 10.004 rounds to 10.00, times 3 gives 30.00;
                            // with TotalLinea 27.00 the amount is 3.00, labelled "Dto 10.00%" when
                            // the percentage is 10.
                            if (linea.DescuentoUsuarioYPromoReglas > 0)
                            {
                                decimal montoDesc = (decimal)(Math.Round((Double)linea.PrecioUnitarioImpuestoInc, CIFRAS_REDONDEO) * linea.Cantidad)
                                                        - linea.TotalLinea;
                                // If the printer rejects the discount for any reason, it is
                                // retried once with 0.01 less and the label suffix "FX". A second
                                // failure propagates to the outer catch.
                                try
                                {
                                    impr.ImprimirDescuentoItem(
                                        StringUtils.FormatString("Dto {0:0.00}%",
                                        linea.DescuentoUsuarioYPromoReglas),
                                        Math.Abs(Math.Round((double)montoDesc, CIFRAS_REDONDEO)),
                                        HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal
                                        );
                                }
                                catch
                                {
                                    impr.ImprimirDescuentoItem(
                                    StringUtils.FormatString("Dto {0:0.00}% FX",
                                    linea.DescuentoUsuarioYPromoReglas),
                                    Math.Abs(Math.Round((double)montoDesc - 0.01, CIFRAS_REDONDEO)),
                                    HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal
                                    );
                                }
                                // The full rounded discount is accumulated, even when the retry
                                // printed 0.01 less.
                                acum_descuentos_lineas += Math.Round(montoDesc, 2);
                            }
                        }
                        else
                        { //Vales de Pago y Devoluciones
                            // Return and voucher lines are printed as a positive bonus equal to
                            // |TotalLinea| rounded to two decimals.
                            Double montoVale = Math.Abs(Math.Round((Double)linea.TotalLinea, CIFRAS_REDONDEO));
                            // When the invoice has a general discount together with returns and
                            // vouchers, a non-payment voucher loses its share of the general
                            // discount. Example: TotalLinea -200 and 10% give 20. That 20 is taken
                            // from the accumulator, and the voucher prints 200 - 20 = 180.
                            if (facturaTieneValesDevolYDtoGral && !linea.IsValeMedioPago)
                            {
                                /* Como Hasar sólo tiene un campo de Dto. General, es necesario descontar
                                 * a este acumulado el descuento de las líneas de Vales de devolución.
                                 */
                                double montoDescuentoValesDevolucion = (Double)linea.TotalLinea
                                        * (factura.DescuentoTotalPorcentajeSinConsiderarVales / 100)
                                        * -1;
                                acum_descuentos_lineas -= (decimal)montoDescuentoValesDevolucion;
                                // The line's own discount is also removed from the accumulator:
                                // PrecioLineaImpuestoInc × percentage/100 × -1 is subtracted.
                                acum_descuentos_lineas -= linea.PrecioLineaImpuestoInc
                                        * (linea.DescuentoUsuarioYPromoReglas / 100)
                                        * -1;
                                montoVale -= montoDescuentoValesDevolucion;
                            }
                            else
                            {
                                // Only the line's own discount share is removed here. With
                                // PrecioLineaImpuestoInc 100 at 5%, the value is -5, so
                                // subtracting it raises the accumulator by 5.
                                decimal dtoAcumVale = linea.PrecioLineaImpuestoInc
                                                        * (linea.DescuentoUsuarioYPromoReglas / 100)
                                                        * -1;
                                acum_descuentos_lineas -= dtoAcumVale;
                            }

                            // Amounts that are zero in practice (under 0.001) are skipped, so no
                            // bonus line is sent.
                            if (Math.Abs(montoVale) > .001)
                            {
                                try
                                {
                                    impr.ImprimirBonificacionRecargosEnvases(textoLinea, montoVale, (double)linea.Impuesto, HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal, "7790001001030", HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA.BonificacionIVA);

                                }
                                catch (hfl.argentina.HasarException hasarEx)
                                {
                                    // When the printer reports negative VAT or a zero amount, the
                                    // bonus is retried once with 0.05 less. Any other printer
                                    // exception is rethrown.
                                    if (hasarEx.Message.Contains("ARITHMETIC_NEGATIVE_VAT") || hasarEx.Message.Contains("ARITHMETIC_ZERO_AMOUNT"))
                                    {
                                        impr.ImprimirBonificacionRecargosEnvases(textoLinea
                                                                         , montoVale - .05
                                                                         , (double)linea.Impuesto
                                                                         , HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal
                                                                         , "7790001001030"
                                                                         , HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA.BonificacionIVA
                                                                        );
                                    }
                                    else
                                        throw hasarEx;
                                }
                                

                            }


                        }

                    }

                    // With no negative-quantity lines, rounding and surcharge go after all the
                    // sales.
                    if (!huboIncrementosPrecios)
                    {
                        huboIncrementosPrecios = true;
                        ImprimirRedondeoYRecargos(factura, impr);
                    }

                    // The accumulator is rounded to cents, and an adjustment is reported only when
                    // its absolute value is at least 0.01.
                    acum_descuentos_lineas = Math.Round(acum_descuentos_lineas, 2);
                    /* Informo Descuento no considerando Vales de Devolución*/
                    if (Math.Abs(acum_descuentos_lineas) >= .01M)
                    {
                        // When the total is zero or consists only of rounding, the accumulator is
                        // snapped to nearby values. Within 0.1 of the next integer up it takes the
                        // ceiling; then, within 0.1 above an integer, it takes the floor; then,
                        // within 0.6 of TotalDescuentos, it takes that value. Example: -29.95
                        // becomes -30, which matches a TotalDescuentos of 30.
                        if (factura.TotalFinalIVAIncl == factura.Redondeo || factura.TotalFinalIVAIncl == 0)
                        {
                            var importeAparenteError = Math.Abs(Math.Ceiling(acum_descuentos_lineas) - acum_descuentos_lineas);
                            if (importeAparenteError < .1M && importeAparenteError > 0)
                                acum_descuentos_lineas = Math.Ceiling(acum_descuentos_lineas);
                            importeAparenteError = Math.Abs(Math.Floor(acum_descuentos_lineas) - acum_descuentos_lineas);
                            if (importeAparenteError < .1M && importeAparenteError > 0)
                                acum_descuentos_lineas = Math.Floor(acum_descuentos_lineas);

                            importeAparenteError = Math.Abs(factura.TotalDescuentos - Math.Abs(acum_descuentos_lineas));
                            if (importeAparenteError < .6M && importeAparenteError > 0)
                                acum_descuentos_lineas = factura.TotalDescuentos;  
                        }

                        // Snapping can bring the value to zero. For example, -0.05 takes the
                        // ceiling 0, and then no adjustment is printed.
                        if (acum_descuentos_lineas != 0)
                            impr.ImpimirDtoGeneralAjuste(
                                StringUtils.FormatString("Dto s/prod {0:0.00}%",
                                    factura.DescuentoTotalPorcentajeSinConsiderarVales),
                            (Double)Math.Abs(acum_descuentos_lineas),
                            HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal
                            );
                    }

                    // Counts the payments printed so far, so the last tender line the printer
                    // allows (MAX_TOTAL_TENDER_LINES) can be kept for a combined entry.
                    int numPago = 0;

                    // Non-voucher payments are taken largest first, and negative amounts are not
                    // printed. Because of the sorting, all non-negative payments come before the
                    // negatives, so numPago equals the current position in the sorted list.
                    foreach (var mpago in factura.IFacturaMediosPagoSinVales.OrderByDescending(x => x.Monto).ToList())
                    {
                        if (mpago.Monto >= 0)
                        {
                            string lpar = "";
                            // A payment in a currency other than the invoice's gets its symbol
                            // appended in parentheses.
                            if (mpago.MonedaSimbolo != factura.MonedaSimbolo)
                            {
                                lpar = " (" + mpago.MonedaSimbolo + ")";
                            }

                            // When this payment would use the last tender line, it and every later
                            // one are summed as "OTROS" (except those whose description starts
                            // with "VUELTO"), and the loop stops. Example: with a limit of 4 and
                            // five payments, three are printed and the fourth and fifth are
                            // combined.
                            if (numPago + 1 == impr.MAX_TOTAL_TENDER_LINES)
                            {
                                decimal totalOtros = 0;
                                var mediosPago = factura.IFacturaMediosPagoSinVales.OrderByDescending(x => x.Monto).ToList();
                                for(int ctr = numPago; ctr < mediosPago.Count; ctr++)
                                {
                                    if (!mediosPago[ctr].Descripcion.ToUpper().StartsWith("VUELTO"))
                                    {
                                        // Each payment is converted to the invoice currency as
                                        // Monto × ValorCotizacion / invoice ValorCotizacion. For
                                        // example, 10 at rate 1000 with an invoice rate of 1 gives
                                        // 10000.
                                        totalOtros += mediosPago[ctr].Monto * mediosPago[ctr].ValorCotizacion /
                                            factura.ValorCotizacion;
                                    }
                                }
                                impr.ImprimirPago("OTROS" + lpar, (double)totalOtros, HasarImpresoraFiscalRG3561.ModosDePago.Pagar);
                                break;
                            }

                            var nombreMP = "";
                            // Chooses the printed label from the payment type: credit card uses
                            // the type description, cash and other methods use the payment
                            // description, and current account and the default combine both.
                            switch (mpago.TipoMPago)
                            {
                                case MileLio.Commons.Utils.TipoMPago.TarjetaCredito: 
                                    nombreMP = mpago.TipoMedioPagoDesc;
                                    break;
                                case MileLio.Commons.Utils.TipoMPago.OtroMedioPago:
                                    nombreMP = mpago.Descripcion;
                                    break;
                                case MileLio.Commons.Utils.TipoMPago.CuentaCorriente:
                                    nombreMP = mpago.TipoMedioPagoDesc + " " + mpago.Descripcion;
                                    break;
                                case MileLio.Commons.Utils.TipoMPago.EfectivoExt:
                                    nombreMP = mpago.Descripcion;
                                    break;
                                case MileLio.Commons.Utils.TipoMPago.Efectivo:
                                    nombreMP = mpago.Descripcion;
                                    break;
                                default:
                                    nombreMP = mpago.TipoMedioPagoDesc + " " + mpago.Descripcion;
                                    break;
                            }
                            impr.ImprimirPago(nombreMP + lpar, (double)(mpago.Monto * mpago.ValorCotizacion / factura.ValorCotizacion), HasarImpresoraFiscalRG3561.ModosDePago.Pagar);
                            numPago++;
                        }
                    }

                    LogHelper.LogFacturacionMessage("ImpresoraFiscal Inicio Cierre Documento");
                    // The document is closed with the same receipt type it was opened with.
                    impr.CerrarDocumento(type);
                    LogHelper.LogFacturacionMessage("ImpresoraFiscal Fin: Cierre Documento");

                    // The status is read after closing. A true Item1 is reported as an error;
                    // otherwise the last number for the document kind and IVA condition is
                    // returned as the printer's string.
                    var response = impr.StatusRequest();
                    LogHelper.LogFacturacionMessage("ImpresoraFiscal StatusRequest Obtenido");
                    Hasar.StatusResponse status = response.Item2;
                    if (response.Item1)
                        throw new BusinessException("Error en la Impresora Fiscal: " + response.Item2.ErrorImpresora.ToString(), ExceptionType.ERROR);

                    if (!factura.TipoDocumentoEsDevolucion)
                    {
                        if (factura.TipoDocumentoCondicionIVA == CondicionIVA.RespInscripto)
                        {
                            return new RetornoPrintFactura() { Numero = status.UltimaFacturaA, Serie = nroPos.ToString().PadLeft(4, '0') };
                        }
                        else
                        {
                            return new RetornoPrintFactura() { Numero = status.UltimaFacturaB, Serie = nroPos.ToString().PadLeft(4, '0') };
                        }
                    }
                    else
                    {
                        //Es devolución
                        if (factura.TipoDocumentoCondicionIVA == CondicionIVA.RespInscripto)
                        {
                            return new RetornoPrintFactura() { Numero = status.UltimaNCA, Serie = nroPos.ToString().PadLeft(4, '0') };
                        }
                        else
                        {
                            return new RetornoPrintFactura() { Numero = status.UltimaNCB, Serie = nroPos.ToString().PadLeft(4, '0') };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Error en la respuesta de la impresora fiscal"))
                {
                    throw new BusinessException(
                            "Error en la comunicación con la impresora Fiscal.\nCompruebe que está encendida, con papel y conectada al PC",
                            MileLio.Commons.Exceptions.ExceptionType.ERROR);
                }
                else
                    throw new BusinessException("Error en la Impresora Fiscal" + Environment.NewLine + ex.Message, ex, MileLio.Commons.Exceptions.ExceptionType.ERROR);

            }
        }

        /// <summary>
        /// Delegates to UltimoComprobanteImpresoOK.
        /// </summary>
        public override bool LastDocumentPrintedOK(ParametrosAccesoImpresora impFiscal)
        {
            return UltimoComprobanteImpresoOK(impFiscal);
        }

        /// <summary>
        /// Returns true when the status request succeeds. Otherwise the exception from
        /// StatusRequest reaches the caller.
        /// </summary>
        public override bool GetStatus(ParametrosAccesoImpresora impFiscal)
        {
            StatusRequest(impFiscal);
            return true;
        }

        /// <summary>
        /// Maps document kind and IVA condition to one of four receipt types: RespInscripto gives
        /// the A variants, every other condition gives the B variants, and returns give credit
        /// notes.
        /// </summary>
        private HasarImpresoraFiscalRG3561.TiposComprobante GetTipoComprobanteFacturaAEmitir(IFactura factura){
            if (!factura.TipoDocumentoEsDevolucion){
                if (factura.TipoDocumentoCondicionIVA == CondicionIVA.RespInscripto){
                    return HasarImpresoraFiscalRG3561.TiposComprobante.TiqueFacturaA;
                }else{
                    return HasarImpresoraFiscalRG3561.TiposComprobante.TiqueFacturaB;
                }
            }else{
                if (factura.TipoDocumentoCondicionIVA == CondicionIVA.RespInscripto){
                    return HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoA;
                }else{
                    return HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoB;
                }
            }
        }


        /// <summary>
        /// Sums PrecioLineaImpuestoInc over the lines with positive quantity. Discounts are not
        /// subtracted, and the result is 0 when there are no such lines.
        /// </summary>
        private decimal SumaArticulosPositivosSinDtos(IFactura factura)
        {
            return factura.LineasReales
                                  .Where(l => l.Cantidad > 0)
                                  .Sum(x => x.PrecioLineaImpuestoInc);
        }

        /// <summary>
        /// Opens a wrapper and returns its status. An error is raised only when Item1 is true and
        /// ErrorImpresora is non-zero. Any inner exception, including that BusinessException, comes
        /// back as a plain Exception with a connectivity prefix and the original message.
        /// </summary>
        public Hasar.StatusResponse StatusRequest(
            ParametrosAccesoImpresora impFiscal
            )
        {
            try
            {
                using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
                {
                    try
                    {
                        var response = impr.StatusRequest();
                        var status = response.Item2;
                        if (response.Item1 && status.ErrorImpresora != 0)
                            throw new BusinessException(StringUtils.FormatString("Error en impresora Fiscal: {0}", status.ErrorImpresora), ExceptionType.ERROR);

                        return status;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error en la comunicación con la impresora Fiscal. Compruebe que esté encendida y conectada correctamente. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads status and init data and checks them against the configuration. The serial number
        /// must match the configured one ignoring case, the point of sale must equal nroPos, and
        /// the firmware version must be at least 3.02. Returns the status together with the init
        /// data.
        /// </summary>
        public Tuple<StatusResponse, InitDataResponse> GetInitData(Int64 nroPos,
            MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal
            )
        {

            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    Tuple<bool, StatusResponse> tupleStatusIsError = null;
                    InitDataResponse initData = null;
                    string printerVersion = null;

                    tupleStatusIsError = impr.StatusRequest();

                    try
                    {
                        initData = impr.GetInitData();
                    }
                    catch
                    {
                        // If the init data cannot be read, the printer error code from the status
                        // read just before is reported.
                        throw new BusinessException(String.Format("Error en la impresora Fiscal: {0}", tupleStatusIsError.Item2.ErrorImpresora), ExceptionType.ERROR);
                    }

                    if (!initData.NumeroSerie.ToUpper().Equals(impFiscal.PrinterNroSerie.ToUpper()))
                    {
                        throw new BusinessException(
                            StringUtils.FormatString("El número de serie de la impresora ({0}) no concuerda con el configurado ({1})", initData.NumeroSerie, impFiscal.PrinterNroSerie),
                            ExceptionType.ERROR);

                    }

                    if (initData.PuntoVenta != nroPos)
                    {
                        throw new BusinessException(
                            StringUtils.FormatString("El número de Punto de Venta de la impresora ({0}) no concuerda con el número de POS ({1})", initData.PuntoVenta, nroPos),
                            ExceptionType.ERROR);

                    }

                    string ultDigitosVersion = "";
                    // The version check uses the last five characters, with ',' turned into '.'
                    // and 'A' removed, parsed as en-US. Example: "...3,01A" becomes "3.01", which
                    // is below 3.02 and fails. Any failure while reading the version is swallowed,
                    // which leaves the string empty and skips the check.
                    try
                    {
                        printerVersion = impr.GetPrinterVersion();
                        if(StringUtils.IsNullOrEmpty(  printerVersion))
                            throw new BusinessException("Error al obtener la versión de la impresora fiscal.", ExceptionType.ERROR);
                        ultDigitosVersion = printerVersion.Substring(printerVersion.Length - 5).Replace(',', '.');
                    }
                    catch
                    {
                    }

                    ultDigitosVersion = ultDigitosVersion.Replace("A", "");
                    Double printerVersionNum;
                    var estiloNumero = NumberStyles.Float | NumberStyles.AllowTrailingSign | NumberStyles.AllowParentheses | NumberStyles.AllowCurrencySymbol;
                    if (!StringUtils.IsNullOrEmpty(ultDigitosVersion) && Double.TryParse(ultDigitosVersion, estiloNumero, CultureInfo.GetCultureInfo("en-US"), out printerVersionNum))
                        if (printerVersionNum < 3.02)
                            throw new BusinessException(StringUtils.FormatString("La version de la impresora debe ser mayor a 3.02. Actual {0}", printerVersion), ExceptionType.ERROR);

                    return new Tuple<StatusResponse, InitDataResponse>(tupleStatusIsError.Item2, initData);
                }
                catch (Exception ex)
                {
                     throw ex;
                }
            }
        }

        /// <summary>
        /// Opens a wrapper and returns the printer's date and time. Errors propagate.
        /// </summary>
        public DateTime? GetDateTime(MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    return impr.GetDateTime();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Opens a wrapper and returns the printer's available Z-closure capacity. Errors
        /// propagate.
        /// </summary>
        public int? GetCierresZDisponibles_HistoryCapacity(MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    return impr.GetCierresZDisponibles_HistoryCapacity();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Reports whether any tax rate ends with a negative tax total after the general discount
        /// is applied to non-voucher lines. Example at one rate: sales tax 10 with a 10% discount
        /// gives 9; a voucher tax of -12 then gives -3, so the result is true.
        /// </summary>
        public static bool HayIvaNegativo(IFactura factura)
        {
            //Si no hay IVAs distintos, no hay nada que controlar.
            if (factura.LineasReales.Select(x => x.Impuesto).Distinct().Count() == 1)
                return false;

            // The inner grouping by rate and voucher flag scales only the sales by (1 -
            // percentage/100). The outer grouping sums both parts per rate, and a rate counts as
            // negative when its total rounds below zero.
            var importesPorTasa = (from gLinSegunValeO_Vta in (from l in factura.LineasReales
                                                               group l by new
                                                               {
                                                                   Tasa = l.Impuesto,
                                                                   EsVale = l.IsVale || l.IsValeAutoGenerado || l.IsValeMedioPago
                                                               } into g
                                                               select new
                                                               {
                                                                   Tasa = g.Key.Tasa,
                                                                   Importe = g.Sum(x => (Double)x.TotalImpuesto *
                                                                        (g.Key.EsVale ? 1 : (1 - (factura.DescuentoTotalPorcentajeSinConsiderarVales / 100)))
                                                                   )
                                                               }).ToList()
                                   group gLinSegunValeO_Vta by gLinSegunValeO_Vta.Tasa into gporTasa
                                   select new
                                   {
                                       Tasa = gporTasa.Key,
                                       Importe = gporTasa.Sum(x => x.Importe)
                                   }
                                  ).ToList()
                                  .Where(x => Math.Round(x.Importe, 2) < 0)
                                  .ToList();

            // With no lines at all, the rate check above does not return early, but the grouping
            // is empty, so false is returned here.
            if (importesPorTasa.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Opens a wrapper and issues the printer's ConfigureForNotSelfPrint command. Errors
        /// propagate.
        /// </summary>
        public void ConfigureForNotSelfPrint(
            MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal
            )
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    impr.ConfigureForNotSelfPrint();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }


        /// <summary>
        /// The last document counts as printed when there is no reported error, it was not
        /// cancelled, and no document is still open.
        /// </summary>
        public bool UltimoComprobanteImpresoOK(MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    var response = impr.StatusRequest();
                    var status = response.Item2;
                    if (response.Item1 && status.ErrorImpresora != 0)
                        throw new BusinessException(StringUtils.FormatString("Error en impresora Fiscal: {0}", status.ErrorImpresora), ExceptionType.ERROR);

                    return !status.UltimoDocCancelado && !status.DocumentoAbierto;

                }
                catch (Exception ex)
                {
                    // A failed printer response, recognised by its message text, is replaced with
                    // a connectivity message. Other exceptions are rethrown.
                    if (ex.Message.Contains("Error en la respuesta de la impresora"))
                        throw new Exception("Error en la comunicación con la impresora Fiscal. Compruebe que esté encendida y conectada correctamente.");
                    throw ex;
                }
            }
        }


        /// <summary>
        /// True only when the general discount percentage is positive and the invoice has both some
        /// negative-quantity line and some voucher line. These need not be the same line.
        /// </summary>
        private bool FacturaTieneValesDevolucionesYDescuentoGeneral(IFactura factura)
        {
            if (factura.DescuentoTotalPorcentaje > 0)
            {
                return factura.LineasReales.Where(x => x.Cantidad < 0).Any()
                            && factura.LineasReales.Where(x => x.IsVale || x.IsValeAutoGenerado || x.IsValeMedioPago).Any();
            }
            return false;
        }

        /// <summary>
        /// Prints a non-fiscal exchange ticket on a wrapper the caller has already opened. It
        /// prints the centered header, the date, reference, document, seller, and a
        /// quantity-and-product list, then a barcode. The trailer is set from the invoice message
        /// and footer, each wrapped at 40 columns.
        /// </summary>
        private void PrintTicketDeCambioPrivate(ImpresoraFiscalWrapper impr,
            IFactura factura,
            List<string> header,
            List<string> footer,
            List<IFacturaLinea> lineasFacturas,
            bool useCantidad)
        {
            impr.AbrirDocumentoNoFiscal(HasarImpresoraFiscalRG3561.TiposComprobante.GenericoNoFiscal);
            impr.InicializarTrailer();

            var atribEncab = new Hasar_Funcs.AtributosDeTexto();
            var atribCentrado = new Hasar_Funcs.AtributosDeTexto();
            atribCentrado.setCentrado(true);
            if (header != null)
                foreach (var encabStr in header)
                    impr.ImprimirTextoNoFiscal(encabStr, atribCentrado);

            var lista = new List<string>();
            if (!string.IsNullOrWhiteSpace(factura.Mensaje))
                lista.AddRange(factura.Mensaje.Wrap(40, '#'));
            lista.AddRange(footer.Wrap(40));
            footer = lista;
            impr.SetTrailer(footer);

            // The date comes from the local clock at print time, not from the invoice.
            impr.ImprimirTextoNoFiscal(StringUtils.FormatString("FECHA: {0:dd/MM/yyyy HH:mm}", DateTime.Now), atribEncab);
            impr.ImprimirTextoNoFiscal(StringUtils.FormatString("REF: {0}", factura.Referencia), atribCentrado);
            impr.ImprimirTextoNoFiscal(StringUtils.FormatString("{0}: {1}", factura.TipoDocumentoNombre.ToUpper(), factura.SerieYNroInterno), atribEncab);
            impr.ImprimirTextoNoFiscal(StringUtils.FormatString("VEND: {0} {1}", factura.VendedorNumero, factura.VendedorNombreUsuario), atribEncab);
            impr.ImprimirTextoNoFiscal("CANT".PadRight(5) + "PRODUCTO", atribEncab);
            foreach (var linea in lineasFacturas)
            {
                // Returned and voucher lines (quantity zero or less) are left off the exchange
                // ticket.
                if (linea.Cantidad <= 0)
                    continue;
                
                // With useCantidad false, every line shows 1; the one caller in this class passes
                // true.
                double cant = useCantidad ? linea.Cantidad : 1;

                // Layout: a space, the quantity padded to four characters, then SKU-dash-name, cut
                // to 40 characters. Quantity 2, SKU "A1" and name "Gorra" give " 2   A1-Gorra".
                var detArticulo = " " + cant.ToString().PadRight(4) + linea.CodigoSKU + "-" + linea.NombreProducto;
                if (detArticulo.Length > 40)
                    detArticulo = detArticulo.Substring(0, 40);

                impr.ImprimirTextoNoFiscal(detArticulo, atribEncab);

            }
            try
            {
                // The reference is left-padded with zeros to 11 characters, so 12345 becomes
                // "00000012345". A barcode failure is ignored so the ticket still closes.
                impr.CargarCodigoBarras((factura.Referencia.ToString() ?? "").PadLeft(11, '0'));
            }
            catch
            {
            }

            impr.CerrarDocumentoNoFiscal();
        }

        /// <summary>
        /// Rounding is printed as a one-unit item and the surcharge as a surcharge operation, both
        /// at the company tax rate. Each is printed only when it rounds to 0.01 or more, so
        /// negative values are not printed here.
        /// </summary>
        private void ImprimirRedondeoYRecargos(IFactura factura, ImpresoraFiscalWrapper impr)
        {
            double ivaEmpresa = factura.ImpuestoEmpresaTasa;
            if (Math.Round(factura.Redondeo, 2) >= .01M)
                impr.ImprimirItem(
                    "REDONDEO",
                    1.00,
                    Math.Round((Double)factura.Redondeo, 2),
                    ivaEmpresa,
                    HasarImpresoraFiscalRG3561.ModosDeMonto.ModoSumaMonto,
                    HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal,
                    "7790001001139"
            );


            if (Math.Round(factura.Recargo, 2) >= .01M)
                impr.ImprimirBonificacionRecargosEnvases("RECARGO",
                                            (Double)Math.Round(factura.Recargo, 2),
                                            ivaEmpresa,
                                            HasarImpresoraFiscalRG3561.ModosDePrecio.ModoPrecioTotal,
                                            "7790001001047",
                                            HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA.RecargoIVA
                            );
        }

        /// <summary>
        /// Sorts by quantity descending, then by line total descending. PrintFactura relies on this
        /// to place sales before returns and vouchers.
        /// </summary>
        private List<IFacturaLinea> OrdenarLineasFactura_PrimeroVentas_LuegoDevoluciones(IFactura factura)
        {
            return factura.LineasReales.OrderByDescending(x => x.Cantidad).ThenByDescending(x => x.TotalLinea).ToList();
        }

        /// <summary>
        /// Chooses the last A or B invoice or credit-note number from the status and parses it.
        /// Int64.Parse throws when the text is null, empty or not numeric.
        /// </summary>
        public static long GetNumeroComprobante(StatusResponse status, bool esDevolucion, CondicionIVA condicionIVA)
        {
            string nroDoc = "";

            if (!esDevolucion)
            {
                if (condicionIVA == CondicionIVA.RespInscripto)
                {
                    nroDoc = status.UltimaFacturaA; 
                }
                else
                {
                    nroDoc = status.UltimaFacturaB; 
                }
            }
            else
            {
                if (condicionIVA == CondicionIVA.RespInscripto)
                {
                    nroDoc = status.UltimaNCA; 
                }
                else
                {
                    nroDoc = status.UltimaNCB; 
                }
            }

            return Int64.Parse(nroDoc);
        }

        /// <summary>
        /// A failure while cancelling the open document is ignored, so the reprint is always
        /// attempted. Reprint errors propagate.
        /// </summary>
        public override void ReimprimirUtimoDocumento(MileLio.Commons.Interfaces.ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    impr.CancelarDocumentoAbierto();
                }
                catch
                {
                }
                try
                {
                    impr.ImprimirUltimoDocumento();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Prints the Z reports for a date range after cancelling any open document. Cancel
        /// failures are ignored; report errors propagate.
        /// </summary>
        public override void PrintInformeAuditoriaFecha(DateTime desde, DateTime hasta, bool datosGlobales, ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    impr.CancelarDocumentoAbierto();
                }
                catch
                {
                }
                try
                {
                    impr.ReportarZetasPorFecha(desde, hasta, datosGlobales);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Prints the Z reports for a range of closure numbers, with the same cancel-then-report
        /// handling as the date version.
        /// </summary>
        public override void PrintInformeAuditoriaNumero(Int16 zInicial, Int16 zFinal, bool datosGlobales, ParametrosAccesoImpresora impFiscal)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    impr.CancelarDocumentoAbierto();
                }
                catch
                {
                }
                try
                {
                    impr.ReportarZetasPorNumero(zInicial, zFinal, datosGlobales);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Cancels any open document, then prints the exchange ticket with the real quantities.
        /// Errors propagate.
        /// </summary>
        public override void PrintTicketCambio(IFactura factura,
            List<IFacturaLinea> lineasFactura,
            List<string> header, 
            List<string> footer,
            ParametrosAccesoImpresora impFiscal,
            string numeroTicket
            )
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
            {
                try
                {
                    impr.CancelarDocumentoAbierto();
                    PrintTicketDeCambioPrivate(impr, factura, header, footer, lineasFactura, true);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }


        /// <summary>
        /// Resets the trailer, then runs a Z closure when cierreZ is true and an X report
        /// otherwise.
        /// </summary>
        public override void RealizarCierre(bool cierreZ, Int64 nroPos, ParametrosAccesoImpresora impFiscal)
        {
            try
            {
                using (var impr = ImpresoraFiscalFactory.CreateInstance(impFiscal))
                {
                    impr.InicializarTrailer();
                    impr.RealizarCierre(cierreZ ? HasarImpresoraFiscalRG3561.TipoReporte.ReporteZ : HasarImpresoraFiscalRG3561.TipoReporte.ReporteX);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prints a gift voucher as a non-fiscal document. It shows company and branch, title,
        /// document number, expiry, issue date, recipient, the amount, optional comments, a barcode
        /// and the reference, then closes the document.
        /// </summary>
        public override void PrintVale(IVale vale, ParametrosAccesoImpresora accesoAImpresora)
        {
            using (var impr = ImpresoraFiscalFactory.CreateInstance(accesoAImpresora))
            {
                try
                {
                    impr.CancelarDocumentoAbierto();
                    impr.AbrirDocumentoNoFiscal(HasarImpresoraFiscalRG3561.TiposComprobante.GenericoNoFiscal);
                    impr.InicializarTrailer();

                    var atribSimple = new Hasar_Funcs.AtributosDeTexto();
                    var atribCentrado = new Hasar_Funcs.AtributosDeTexto();
                    var atribEncab = new Hasar_Funcs.AtributosDeTexto();
                    var atribNormal = new Hasar_Funcs.AtributosDeTexto();
                    // The five attribute sets are: atribSimple left at defaults;
                    // atribNegrita_DobleAncho_Centr centered; atribNormal centered and bold;
                    // atribEncab bold, double width and centered; atribCentrado centered and
                    // double width.
                    var atribNegrita_DobleAncho_Centr = new Hasar_Funcs.AtributosDeTexto();

                    atribNegrita_DobleAncho_Centr.setCentrado(true);
                    atribNormal.setCentrado(true);
                    atribNormal.setNegrita(true);
                    atribEncab.setNegrita(true);
                    atribEncab.setDobleAncho(true);
                    atribEncab.setCentrado(true);
                    atribCentrado.setCentrado(true);
                    atribCentrado.setDobleAncho(true);

                    impr.ImprimirTextoNoFiscal(vale.EmpresaNombre, atribNormal);
                    impr.ImprimirTextoNoFiscal(vale.SucursalNombre, atribNegrita_DobleAncho_Centr);
                    impr.ImprimirTextoNoFiscal("VALE OBSEQUIO", atribCentrado);
                    impr.ImprimirTextoNoFiscal(vale.TipoDocumentoNombre + "   " + vale.SerieYNroInterno, atribSimple);
                    // Vencimiento must have a value, because .Value throws
                    // InvalidOperationException when it is null. Dates use the current culture's
                    // short format.
                    impr.ImprimirTextoNoFiscal("Vencimiento: " + vale.Vencimiento.Value.ToShortDateString(), atribSimple);
                    impr.ImprimirTextoNoFiscal("Emisión: " + vale.FechaDocumento.ToShortDateString(), atribSimple);
                    impr.ImprimirTextoNoFiscal("Emitido para: " + vale.ClienteString, atribSimple);
                    // The amount line uses the voucher's currency symbol and the current culture's
                    // number format, in the bold double-width header style.
                    impr.ImprimirTextoNoFiscal(vale.MonedaSimbolo + " " + vale.MontoIVAInc.ToString(), atribEncab);
                    if (!StringUtils.IsNullOrWhiteSpace(vale.Comentarios))
                        impr.ImprimirTextoNoFiscal(vale.Comentarios, atribNormal);
                    try
                    {
                        // Same barcode rule as the exchange ticket: the reference is zero-padded
                        // to 11 characters and failures are ignored. The reference is also printed
                        // as text so it can be read by eye.
                        impr.CargarCodigoBarras((vale.Referencia.ToString() ?? "").PadLeft(11, '0'));
                    }
                    catch
                    {
                    }
                    impr.ImprimirTextoNoFiscal(string.Format("** {0} **", vale.Referencia), atribNormal);

                    impr.CerrarDocumentoNoFiscal();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }
    }
}
