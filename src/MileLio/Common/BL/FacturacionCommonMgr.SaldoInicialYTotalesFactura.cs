/*
 * Computes two kinds of figures for the billing manager: a cash box's opening balance from its
 * latest opening count, and every total, discount, tax and rounding field of an invoice.
 * GetSaldoInicialCaja reads the latest opening count before a date, filters its values and
 * converts foreign amounts to local currency with buy rates. CalculateFacturaTotals walks the
 * invoice lines once to build running sums, adds credit card surcharges, and then writes the
 * invoice's totals in a fixed order, because later fields are derived from earlier ones.
 * GetTipoRedondeoMonedaFactura picks the rounding mode that step uses, and three small lookups
 * fetch internal cash-movement types by code.
 */
#region
using System;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.Utils;
using MileLio.Entities;
#endregion

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {


        /// <summary>
        /// Returns the local-currency balance and the date of the opening count it came from;
        /// tipoMedioPago and moneda are optional filters, and only caja is required.
        /// </summary>
        public Tuple<decimal, DateTime> GetSaldoInicialCaja(DateTime? fechaDesde, EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> moneda, EntityID<Sucursal> sucursal, Caja caja)
        {
            if (caja == null)
            {
                throw new ArgumentNullException("caja");
            }


            // fechaDesde is replaced with DateTimeUtil's result, and the code below reads its
            // Value directly.
            fechaDesde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);

            // 1. Busco el último Arqueo editado de la caja, anterior a fechaDesde
            var ultimoArqueo = GetUltimoArqueoCajaAntesDeFecha(TipoArqueo.APERTURA_CAJA, caja.GetEntityID(), fechaDesde.Value);

            // Si no existe, devuelve el saldo inicial; fecha = primero de 1900 
            if (ultimoArqueo == null)
            {
                // With no opening count before the date, the balance is zero and the date is the
                // first of 1900.
                return new Tuple<decimal, DateTime>(0, new DateTime(1900, 01, 01));
            }

            // 2. Los valores del arqueo correspondientes a la moneda tipo de medio de pago / medio de pago y en caso de lo pasados en los parametros si fuera el caso
            var lstArqueoValor = ultimoArqueo.Valores.Where(x =>
                (x.TipoValorArqueo == TipoValorArqueo.MEDIO)
                && (tipoMedioPago == null || x.IDTipoMedioPago == tipoMedioPago.ID)
                && (moneda == null || x.IDMoneda == moneda.ID)
            ).ToList();


            var lstMonedas = lstArqueoValor.Select(x => x.Moneda).Distinct().ToList();
            // 3. Obtengo las cotizaciones de la moneda extranjera a la local
            var lstCotizaciones = GetCotizaciones(caja.IDSucursal, ultimoArqueo.Fecha);

            // 4. Convierto a la moneda local y sumo
            decimal monto = 0;
            foreach (var valor in lstArqueoValor)
            {
                // Local-currency amounts are added as they are; each other currency needs a
                // matching quote, because First throws when none is found.
                if (valor.IDMoneda == Empresa.IDMonedaLocal)
                {
                    monto += valor.MontoTeorico;
                }
                else
                {
                    var cotizacion = lstCotizaciones.Where(x => x.IDMoneda == valor.IDMoneda).First();
                    // Uses the buy rate; for example, 100 foreign units at Compra 40 add 4000 to
                    // monto.
                    monto += valor.MontoTeorico * cotizacion.Compra;
                }
            }

            return new Tuple<decimal, DateTime>(monto, ultimoArqueo.Fecha);
        }

        /// <summary>
        /// Finds the system-internal movement type with the payment-method compensation code and
        /// loads RolAutoriza with it; returns null when none exists.
        /// </summary>
        public TipoMovimientoCaja GetTipoMovimientoCajaCompensacionMedioPago()
        {
            return Context.EmptyTipoMovimientoCajaSet
                .Include(x => x.RolAutoriza)
                .Where(x => x.InternoSistema && x.Codigo == TipoMovimientoCaja_COMP_MEDIO_PAGO).FirstOrDefault();
        }

        /// <summary>
        /// Same lookup for the currency-compensation movement type; returns null when none exists.
        /// </summary>
        internal TipoMovimientoCaja GetTipoMovimientoCajaCompensacionMoneda()
        {
            return Context.EmptyTipoMovimientoCajaSet
            .Include(x => x.RolAutoriza)
            .Where(x => x.InternoSistema && x.Codigo == TipoMovimientoCaja_COMP_MONEDA).FirstOrDefault();
        }

        /// <summary>
        /// Same lookup for the transfer-between-cash-boxes movement type; returns null when none
        /// exists.
        /// </summary>
        internal TipoMovimientoCaja GetTipoMovimientoCajaTransferenciaEntreCajas()
        {
            return Context.EmptyTipoMovimientoCajaSet
                .Include(x => x.RolAutoriza)
                .Where(x => x.InternoSistema && x.Codigo == TipoMovimientoCaja_TRANSFERENCIA_ENTRE_CAJAS).FirstOrDefault();
        }

        /// <summary>
        /// Este metodo se llama en la venta y en el calculo de la devolucion_devvta desde el front, y en el BL Facturacion desde el sincronizador
        /// cuando carga la factura desde el CSV y luego calcula totales
        /// </summary>
        public void CalculateFacturaTotals(Factura factura, bool calculateMedioPagoVale = true)
        {
            // A null invoice is ignored. Otherwise every total field is overwritten, except
            // Redondeo, which keeps its value when no rounding mode applies.
            if (factura == null)
            {
                return;
            }

            // The invoice's own company comes first; the manager's Empresa is used only when the
            // invoice has none.
            Empresa empresa = factura.Empresa;
            if (empresa == null)
            {
                empresa = Empresa;
            }

            // VAT rate in percent; it is 0 when no company or VAT tax is available.
            double impuestoIVA = empresa != null && empresa.ImpuestoIVA != null ? empresa.ImpuestoIVA.Tasa : 0;


            // Taxes are calculated unless the document type turns them off; card-interest VAT and
            // the VAT share of rounding depend on this flag.
            bool impuesto = true;

            if (factura.TipoDocumento != null)
            {
                impuesto = factura.TipoDocumento.CalculaImpuestos;
            }

            ProductoCommonMgr prodMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            #region inicialización
            decimal montoSinImpuestos = 0;
            decimal montoTotalImpuestos = 0;
            decimal montoFinalSinImpuestos = 0;
            decimal montoTotalImpuestosExentos = 0;
            decimal descuentoPromoReglasSinIVATotal = 0;
            decimal descuentoPromoReglasIVAIncTotal = 0;
            decimal descuentoPromoFinancierasTotal = 0;
            decimal descuentoUsuarioSinIVATotal = 0;
            decimal montoInteresTarjetaReal = 0;
            decimal montoDescuentoPromoReglasIVAIncLineas = 0;
            decimal montoDescuentoReglasIVAIncLineas = 0;
            decimal montoDescuentoReglasSinIVALineas = 0;
            decimal DescuentoTotalPromoFinancierasIVAIncOtraMoneda = 0;
            #endregion
            // The currency ID is read from the Moneda navigation, with IDMoneda as the fallback;
            // both vale and card amounts are converted into it.
            EntityID<Moneda> monedaDocumento = factura.Moneda.GetEntityID();
            if (monedaDocumento == null)
            {
                monedaDocumento = new EntityID<Moneda>(factura.IDMoneda.Value);
            }


            // 1. itero por todas las líneas de producto
            decimal porDescuentoLinea = 0;

            if (calculateMedioPagoVale && factura.TotalPagoVales > 0)
            {
                // esto se hace solo cuando venden vales canjeados. 
                // Quiero que la promo del dto se calcule en las líneas y no le totales
                if (factura.ValeAutoGenerado != null && factura.DescuentoUsuarioYPromoReglas > 0 && !factura.Observaciones.Contains("<<DESCUENTO ENVIADO A LINEAS |"))
                {
                    // Keeps the combined user and promo percentage, then zeroes both document
                    // percentages so they are not applied a second time at document level.
                    porDescuentoLinea = factura.DescuentoUsuarioYPromoReglas;
                    factura.AddObservaciones(StringUtils.FormatString("<<DESCUENTO ENVIADO A LINEAS | Libre:{0}% y Promos:{1}%>>", factura.Descuento, factura.DescuentoPromoReglas));
                    factura.Descuento = 0;
                    factura.DescuentoPromoReglas = 0;
                }
            }

            // One pass over the lines fills every running sum; no total field is written until the
            // loop ends.
            foreach (IFacturaLinea linea in factura.LineasReales)
            {
                #region validaciones y casteos

                // Vale payment lines add their converted amounts and tax, then skip the discount
                // logic; they are skipped entirely when calculateMedioPagoVale is false.
                if (linea.IsValeMedioPago)
                {
                    if (calculateMedioPagoVale)
                    {
                        // monto en la moneda del documento  ------------------------------------------------------------------------------------
                        FacturaMedioPago medioPagoVale = linea as FacturaMedioPago;
                        EntityID<Moneda> idMonedaVale = medioPagoVale.Moneda.GetEntityID();


                        if (idMonedaVale == null)
                        {
                            idMonedaVale = new EntityID<Moneda>(medioPagoVale.IDMoneda.Value);
                        }

                        // The vale's VAT-exclusive amount is converted into the document currency
                        // before it is multiplied by the quantity.
                        decimal monto = prodMgr.ConvertPrecio(medioPagoVale.Vale.MontoSinIVA, idMonedaVale, monedaDocumento);
                        montoSinImpuestos += monto * (decimal)linea.Cantidad;

                        // monto en la moneda del documento con IVA  ------------------------------------------------------------------------------------
                        montoFinalSinImpuestos += prodMgr.ConvertPrecio(medioPagoVale.Vale.MontoIVAInc, idMonedaVale, monedaDocumento) * (decimal)linea.Cantidad;

                        // Le calculo los impuestos igual que a cualquier línea
                        decimal monto2 = monto * ((decimal)linea.Impuesto / 100) * (decimal)linea.Cantidad;
                        // Vale tax is added to both tax sums unchanged, so document discounts
                        // never reduce it.
                        montoTotalImpuestos += monto2;
                        montoTotalImpuestosExentos += monto2;
                    }
                    continue;
                }

                #endregion validaciones y casteos

                // Line amounts are rounded to two decimals before any discount is applied.
                decimal lineTotal = Math.Round(linea.ImporteLinea, 2);
                decimal lineTotalIVAIncl = Math.Round(linea.PrecioLineaImpuestoInc, 2);
                decimal descuentoPromoReglaIVAInc;
                decimal descuentoPromoReglasSinIVA;
                decimal descuentoPromocionalIVAInc;
                decimal descuentoPromocionalSinIVA;

                montoFinalSinImpuestos += lineTotalIVAIncl;

                if (!linea.IsValeAutoGenerado)
                {
                    if (!linea.IsVale)
                    {
                        linea.Descuento = Entities.Factura.MultipicarDescuentos(linea.Descuento, porDescuentoLinea);
                    }

                    //se calculan los descuentos de las prom de reglas dentro de la linea, para restarle al precio de la linea                   
                    descuentoPromoReglaIVAInc = lineTotalIVAIncl * ((decimal)linea.DescuentoPromoReglas / 100);
                    descuentoPromoReglasSinIVA = lineTotal * ((decimal)linea.DescuentoPromoReglas / 100);
                    descuentoPromocionalIVAInc = (lineTotalIVAIncl - descuentoPromoReglaIVAInc) * ((decimal)linea.Descuento / 100);
                    descuentoPromocionalSinIVA = (lineTotal - descuentoPromoReglasSinIVA) * ((decimal)linea.Descuento / 100);
                    montoDescuentoPromoReglasIVAIncLineas += descuentoPromoReglaIVAInc;
                    montoDescuentoReglasIVAIncLineas += descuentoPromocionalIVAInc;

                    // Continuing the example, the line ends at 104.31 incl. and 85.5 excl.
                    lineTotalIVAIncl = lineTotalIVAIncl - descuentoPromoReglaIVAInc - descuentoPromocionalIVAInc;

                    lineTotal = lineTotal - descuentoPromoReglasSinIVA - descuentoPromocionalSinIVA;

                    // Document-level promo and user discounts are worked out per line on the
                    // line-discounted amounts, so the document percentages compound with the line
                    // percentages.
                    descuentoPromoReglasIVAIncTotal += Math.Round(lineTotalIVAIncl * ((decimal)factura.DescuentoPromoReglas / 100), 2);
                    decimal temp = Math.Round(lineTotal * ((decimal)factura.DescuentoPromoReglas / 100), 4);
                    descuentoPromoReglasSinIVATotal += temp;
                    // Built from the VAT-inclusive line total despite its name; it is added to
                    // totalDescuentosIVAIncl1 further down.
                    montoDescuentoReglasSinIVALineas += lineTotalIVAIncl * (1 - ((decimal)factura.DescuentoPromoReglas / 100)) * ((decimal)factura.Descuento / 100);

                    decimal temp2 = lineTotal * (1 - ((decimal)factura.DescuentoPromoReglas / 100)) * ((decimal)factura.Descuento / 100);
                    descuentoUsuarioSinIVATotal += temp2;
                    // Holds the document-level VAT-exclusive discounts, and is later subtracted
                    // from montoSinImpuestos to get TotalNeto.
                    descuentoPromoFinancierasTotal += temp + temp2;
                }

                // TotalLinea gets the VAT-inclusive amount after line discounts, before document
                // discounts.
                linea.TotalLinea = lineTotalIVAIncl;

                //De este modo, voy deduciendo el total sin impuestos en cada linea
                decimal importeLineaSinIVA = lineTotalIVAIncl - lineTotal;
                montoTotalImpuestos += importeLineaSinIVA;
                //la diferencia debe ser multiplicada segun el descuento del documento (si existe)
                if (((factura.Descuento > 0 || factura.DescuentoPromoReglas > 0)) && !(linea.IsValeAutoGenerado))
                {
                    // Line tax is reduced by the combined document discount percentage, so 18.81
                    // with a 10% combined discount adds 16.929.
                    montoTotalImpuestosExentos += importeLineaSinIVA * (decimal)(1 - (factura.DescuentoUsuarioYPromoReglas / 100));
                }
                else
                {
                    montoTotalImpuestosExentos += importeLineaSinIVA;
                }

                montoSinImpuestos += lineTotal;
            }

            #region Tarjeta Credito
            // Recargo is reset so that running the calculation again does not add card interest
            // twice.
            factura.Recargo = 0;
            foreach (FacturaMedioPago fmp in factura.GetMediosPagoTarjeta())
            {
                // A temporary payment plan takes precedence over the card's saved plan.
                PlanPagos pp = fmp.PlanPagosTemp ?? fmp.TarjetaCreditoPlanPagos;

                if (pp.ImpuestoIvaInteres == null)
                {
                    throw new ErrorDeProgramacionException("No está cargado el ImpuestoIVAInteres del Plan de Pagos");
                }

                double tasaImpuestoInteresTC = pp.ImpuestoIvaInteres.Tasa;

                EntityID<Moneda> monedaIDFMP = fmp.Moneda.GetEntityID();
                if (monedaIDFMP == null)
                {
                    monedaIDFMP = new EntityID<Moneda>(fmp.IDMoneda.Value);
                }

                // Card discounts from each payment are converted to the document currency and
                // summed into the financial promo discount.
                DescuentoTotalPromoFinancierasIVAIncOtraMoneda += prodMgr.ConvertPrecio(fmp.TarjetaCreditoMontoDtoFactura ?? 0, monedaIDFMP, monedaDocumento);

                decimal montoAbsInteresCliente = prodMgr.ConvertPrecio(fmp.TarjetaCreditoMontoAbsInteresCliente, monedaIDFMP, monedaDocumento);
                montoAbsInteresCliente = Math.Round(montoAbsInteresCliente, 2);
                factura.Recargo += montoAbsInteresCliente;
                // Share of the VAT-inclusive interest that is VAT: at 22%, 1/1.22 × 0.22 ≈ 0.1803,
                // so 122 of interest carries 22 of tax.
                double tasaPorcRecuperacion = 1 / (1 + (tasaImpuestoInteresTC / 100)) * (tasaImpuestoInteresTC / 100);

                if (impuesto)
                    montoInteresTarjetaReal += montoAbsInteresCliente * (decimal)tasaPorcRecuperacion;
            }
            #endregion

            // With calculateMedioPagoVale true, no rounding mode is applied.
            TipoRedondeo tipoRedondeo = calculateMedioPagoVale ? TipoRedondeo.NINGUNO : GetTipoRedondeoMonedaFactura(factura);

            #region Totales

            factura.DescuentoTotalPromoReglasSinIVA = Math.Round(descuentoPromoReglasSinIVATotal, 2);
            factura.DescuentoTotalPromoReglasIVAInc = Math.Round(descuentoPromoReglasIVAIncTotal, 2);
            factura.DescuentoTotalPromoFinancierasIVAInc = Math.Round(DescuentoTotalPromoFinancierasIVAIncOtraMoneda, 2);

            factura.Monto = Math.Round(montoSinImpuestos, 2);
            // Small negative amounts above −0.9 are treated as zero.
            if (calculateMedioPagoVale && factura.Monto < 0 && factura.Monto > -0.9m)
            {
                factura.Monto = 0;
            }
            factura.DescuentoTotalUsuarioSinIVA = descuentoUsuarioSinIVATotal;

            // Discounts that come from lines and from document percentages; the financial and
            // points discounts are left out so montoAPagar excludes them.
            decimal totalDescuentosIVAIncl1 = montoDescuentoReglasSinIVALineas + factura.DescuentoTotalPromoReglasIVAInc +
                                              montoDescuentoPromoReglasIVAIncLineas +
                                              montoDescuentoReglasIVAIncLineas;
            decimal totalDescuentosIVAIncl2 = totalDescuentosIVAIncl1 + factura.DescuentoTotalPromoFinancierasIVAInc + (factura.DescuentoTotalPuntosIVAInc ?? 0);

            factura.TotalDescuentos = Math.Round(totalDescuentosIVAIncl2, 2);

            factura.TotalImpuestos = montoTotalImpuestosExentos;

            decimal montoAPagar = montoFinalSinImpuestos - totalDescuentosIVAIncl1;
            // With a rounding mode, element 1 becomes Redondeo; without one, the existing Redondeo
            // is added to element 0.
            decimal[] totalRedondeo = MathUtils.RoundDecimal(montoAPagar, tipoRedondeo);

            if (tipoRedondeo != TipoRedondeo.NINGUNO)
                factura.Redondeo = Math.Round(totalRedondeo[1], 2);
            else
                totalRedondeo[0] = totalRedondeo[0] + factura.Redondeo;

            // Financial and points discounts are taken from the rounded amount, and card surcharge
            // is added. Example: 1000 − (50 + 0) + 30 = 980.
            factura.TotalFinalIVAIncl = Math.Round(totalRedondeo[0], 2) - (factura.DescuentoTotalPromoFinancierasIVAInc + (factura.DescuentoTotalPuntosIVAInc ?? 0)) + factura.Recargo;

            if (factura.TotalFinalIVAIncl != 0)
            {
                // Points discount as a percentage of the total before financial and points
                // discounts and surcharge; it is then combined with the financial percentage to
                // scale tax down.
                decimal porcentajeDescuentoEnTotal2 = ((factura.DescuentoTotalPuntosIVAInc ?? 0) * 100) / (factura.TotalFinalIVAIncl + factura.DescuentoTotalPromoFinancierasIVAInc - factura.Recargo + (factura.DescuentoTotalPuntosIVAInc ?? 0));
                decimal porcentajeDescuentoEnTotal = Factura.MultipicarDescuentos((factura.DescuentoTotalPromoFinancierasIVAInc) / (factura.TotalFinalIVAIncl - factura.Recargo + factura.DescuentoTotalPromoFinancierasIVAInc) * 100, porcentajeDescuentoEnTotal2);

                factura.TotalImpuestos = factura.TotalImpuestos * (1 - (porcentajeDescuentoEnTotal / 100));
            }



            // Card-interest VAT is added after the proportional reduction so that it is not
            // discounted.
            factura.TotalImpuestos += montoInteresTarjetaReal;

            factura.TotalImpuestos = Math.Round(factura.TotalImpuestos, 2);

            //Calculo del monto sin iva de la promo financiera
            if (montoAPagar != 0)
            {
                decimal porcSinIVAPromoF = (montoAPagar - montoTotalImpuestosExentos) / montoAPagar;
                factura.DescuentoTotalPromoFinancierasSinIVA = Math.Round(factura.DescuentoTotalPromoFinancierasIVAInc * porcSinIVAPromoF, 2);

            }
            else
            {
                factura.DescuentoTotalPromoFinancierasSinIVA = Math.Round(factura.DescuentoTotalPromoFinancierasIVAInc / (1 + ((impuesto ? (decimal)impuestoIVA : 0) / 100)), 2);
            }


            // Points discount without VAT; it is 0 when the company VAT rate is 0.
            decimal temp3 = impuestoIVA == 0 ? 0 : (factura.DescuentoTotalPuntosIVAInc ?? 0) / (1 + ((decimal)impuestoIVA / 100));

            factura.TotalNeto = Math.Round((montoSinImpuestos - descuentoPromoFinancierasTotal - factura.DescuentoTotalPromoFinancierasSinIVA - temp3), 2);

            factura.TotalDescuentosSinIVA = Math.Round(descuentoPromoReglasSinIVATotal + descuentoUsuarioSinIVATotal + factura.DescuentoTotalPromoFinancierasSinIVA + temp3, 2);

            // On the vale path, the effective percentage compares the amount to pay, less
            // financial and points discounts, with Monto plus tax; it is only recomputed when
            // |Monto| exceeds 0.1.
            if (calculateMedioPagoVale)
            {
                if (Math.Abs(factura.Monto) > 0.1m)
                {
                    if (factura.Descuento == 0 && factura.DescuentoPromoReglas == 0 && factura.DescuentoTotalPromoFinancierasIVAInc == 0 && (factura.DescuentoTotalPuntosIVAInc ?? 0) == 0)
                    {
                        factura.DescuentoTotalPorcentaje = 0;
                    }
                    else
                    {
                        factura.DescuentoTotalPorcentaje = Math.Round((double)(1 - (montoAPagar - ((factura.DescuentoTotalPromoFinancierasIVAInc) + (factura.DescuentoTotalPuntosIVAInc ?? 0))) / (factura.Monto + montoTotalImpuestos)) * 100, 2);
                        // Results up to 102% are treated as 100%; higher values call
                        // SendMailToSupport and then throw a BusinessException.
                        if (factura.DescuentoTotalPorcentaje > 100 && factura.DescuentoTotalPorcentaje <= 102)
                        {
                            System.Windows.WindowExtensions.BreakIntoDebugger();
                            factura.DescuentoTotalPorcentaje = 100;
                        }
                        if (factura.DescuentoTotalPorcentaje > 100)
                        {
                            System.Windows.WindowExtensions.BreakIntoDebugger();

                            var ex = new BusinessException(StringUtils.FormatString("Error en calculo de descuentos: Descuento total = {0}", factura.DescuentoTotalPorcentaje), ExceptionType.ERROR);
                            MailUtils.SendMailToSupport(
                                StringUtils.FormatString("Factura.DescuentoTotalPorcentaje > 100 en línea 868 FacturacionCommonMgr. Descuento{0} ", factura.DescuentoTotalPorcentaje) + ex.StackTrace,
                                StringUtils.FormatString("Descuento > 100 en {0}", Sucursal.Nombre), true);

                            throw ex;
                        }
                    }
                }
            }
            else
            {
                decimal resultado = 1;
                // resultado is the share left after the financial discount, and it stays 1 when
                // the denominator would be zero.
                if ((factura.DescuentoTotalPromoFinancierasIVAInc + factura.TotalFinalIVAIncl) != 0)
                {
                    resultado = 1 - (factura.DescuentoTotalPromoFinancierasIVAInc / (factura.DescuentoTotalPromoFinancierasIVAInc + factura.TotalFinalIVAIncl));
                }

                // Compounds the three discounts: with resultado 0.95, a 10% user discount and 0%
                // promo, the result is (1 − 0.95 × 0.9) × 100 = 14.5.
                factura.DescuentoTotalPorcentaje = (double)(1 - (resultado * (1 - ((decimal)factura.Descuento / 100))) * (1 - ((decimal)factura.DescuentoPromoReglas / 100))) * 100;
                if (factura.DescuentoTotalPorcentaje > 100 && factura.DescuentoTotalPorcentaje <= 102)
                {
                    factura.DescuentoTotalPorcentaje = 100;
                }
            }

            factura.DescuentoTotalPorcentaje = Math.Round(factura.DescuentoTotalPorcentaje, 2);
            // Percentages under 0.1 are reported as zero.
            if (factura.DescuentoTotalPorcentaje < 0.1)
            {
                factura.DescuentoTotalPorcentaje = 0;
            }

            if (calculateMedioPagoVale)
            {
                // On the vale path, any negative total resets the main amounts to zero.
                if (factura.TotalFinalSinIVA < 0 || factura.TotalFinalIVAIncl < 0 || factura.TotalImpuestos < 0)
                {
                    factura.Monto = factura.TotalImpuestos = factura.Redondeo = factura.TotalNeto = factura.TotalFinalIVAIncl = 0;
                }
            }


            #endregion
            // A zero total with real lines gets the REDONDEO_WHEN_ZERO parameter added, read from
            // the branch, the company or else the first commercial group.
            if (factura.TotalFinalIVAIncl == 0 && factura.LineasReales.Count != 0)
            {
                ISTEntity entityConfig = (ISTEntity)this.Sucursal ?? this.Empresa ?? (ISTEntity)Context.EmptyGrupoComercialSet.First();
                decimal agregarRedondeo = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(entityConfig, ParametrosCodes.REDONDEO_WHEN_ZERO, true).GetDecimal();
                factura.Redondeo += agregarRedondeo;
                factura.TotalFinalIVAIncl = Math.Round(factura.TotalFinalIVAIncl + agregarRedondeo, 2);
            }
            // The VAT share of the rounding is added to tax: a Redondeo of 1.22 at 22% adds 0.22.
            if (factura.Redondeo != 0 & impuesto)
                factura.TotalImpuestos += factura.Redondeo * (1 - 1 / (1 + (decimal)impuestoIVA / 100));
        }


        /// <summary>
        /// Tipo de redondeo a aplicar según el documento, el cliente y la moneda de la factura
        /// </summary>      
        private TipoRedondeo GetTipoRedondeoMonedaFactura(Factura factura)
        {
            // Checks are made in order: delivery notes, one specific VersionApp value and clients
            // whose billing conditions contain the no-rounding marker all get NINGUNO.
            if (factura.TipoDocumento != null && factura.TipoDocumento.Tipo == TipoDoc.REMITO)
            {
                return TipoRedondeo.NINGUNO;
            }

            if (StringUtils.EqualsIgnoreCase(factura.VersionApp, "FenicioAPI"))
            {
                return TipoRedondeo.NINGUNO;
            }

            if (factura.Cliente != null && factura.Cliente.CondicionesFacturacion != null && factura.Cliente.CondicionesFacturacion.Contains("*NO_REDONDEAR*"))
            {
                return TipoRedondeo.NINGUNO;
            }

            // The currency's own rounding type is used, read from the database by IDMoneda when
            // the navigation is not loaded.
            if (factura.Moneda != null)
                return factura.Moneda.TipoRedondeo;
            return (TipoRedondeo)Context.EmptyMonedaSet.Where(x => x.IDMoneda == factura.IDMoneda).Select(x => x.tTipoRedondeo).First();
        }
    }
}
