namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MileLio.Commons;
    using System.Collections;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Utils;
    using System.Windows;
    using MileLio.Entities;
    using MileLio.Commons.Properties;
    using MileLio.Commons.Interfaces;

    /// <summary>
    /// Invoice summary that also serves as IFactura and IFacturaSelectionData. Lines, payments and
    /// due dates live in the lists declared further down and are read by most derived properties.
    /// The constructor makes those lists empty rather than null, so the properties work on a fresh
    /// instance. CreateSelectionDataFromEntity fills a new instance; it does not change the one it
    /// is called on.
    /// </summary>
    public class FacturaSelectionData : DocumentoSelectionData<Factura>, IFacturaSelectionData, IFactura
    {
        const int CIFRAS_REDONDEO = 2;

        #region Pagos de Cliente    

        /// <summary>
        /// The customer's open documents, filled by other code. Each of the four summaries below
        /// returns null or 0 when this is null or empty. Entries without a Vencimiento are left out
        /// of every summary except TotalMontoACuentaCliente.
        /// </summary>
        public List<PagoFacturaSelectionData> FacturasClientePendientesPago { get; set; }

        /// <summary>
        /// Returns null, not an empty list, when there are no pending documents. Otherwise it keeps
        /// only entries whose due date has zero days of delay, which means not yet overdue.
        /// </summary>
        public List<PagoFacturaSelectionData> AllVencimientosAVencerCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                {
                    return null;
                }

                // ToList materializes the filter, so the caller gets a snapshot that later changes
                // to FacturasClientePendientesPago do not affect.
                return FacturasClientePendientesPago.Where(x => x.Vencimiento != null && x.Vencimiento.DiasAtrasoActual == 0).ToList();
            }
        }

        /// <summary>
        /// Overdue debt: the signed pending amounts of entries with at least one day of delay. An
        /// entry whose ImportePendienteConSigno is null counts as 0. For example, entries with 5
        /// and 0 days late and pending 300 and 200 give 300.
        /// </summary>
        public decimal TotalMontoVencidoCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                {
                    return 0;
                }

                return FacturasClientePendientesPago.Where(x => x.Vencimiento != null && x.Vencimiento.DiasAtrasoActual > 0).ToList().SumIfAny(x => x.Data.ImportePendienteConSigno == null ? 0 : x.Data.ImportePendienteConSigno.Value);
            }
        }

        /// <summary>
        /// Mirror of TotalMontoVencidoCliente for entries with zero days of delay. With the same
        /// 300 and 200 example it gives 200.
        /// </summary>
        public decimal TotalMontoAVencerCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                {
                    return 0;
                }

                return FacturasClientePendientesPago.Where(x => x.Vencimiento != null && x.Vencimiento.DiasAtrasoActual == 0).ToList().SumIfAny(x => x.Data.ImportePendienteConSigno == null ? 0 : x.Data.ImportePendienteConSigno.Value);
            }
        }

        /// <summary>
        /// On-account balance: entries with no due date whose TipoRegistro is exactly "RECIBO". The
        /// match is case-sensitive, and an entry with a null TipoRegistro throws. Signed pending
        /// amounts are summed, with null counting as 0.
        /// </summary>
        public decimal TotalMontoACuentaCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                {
                    return 0;
                }

                return FacturasClientePendientesPago.Where(x => x.Vencimiento == null && x.TipoRegistro.Equals("RECIBO")).ToList().SumIfAny(x => x.Data.ImportePendienteConSigno == null ? 0 : x.Data.ImportePendienteConSigno.Value);
            }
        }
        #endregion

        /// <summary>
        /// Exposes the instance itself as a property value.
        /// </summary>
        public FacturaSelectionData Self
        {
            get { return this; }
        }

        /// <summary>
        /// Set from TipoDocumento.Manual during conversion. Estado treats a manual document as
        /// finalized even without a print date.
        /// </summary>
        public bool Manual { get; set; }

        /// <summary>
        /// Cash opening identifier copied from the entity as is.
        /// </summary>
        public long? IDArqueoApertura { get; set; }

        /// <summary>
        /// Tax registration number. ClienteRUT reads and writes this same field, and
        /// ClienteResponsabilidadFiscalArg and TipoDocumentoArgentinaLetra depend on whether it has
        /// text.
        /// </summary>
        public string NumRegImpositivo { get; set; }

        public bool Suspendida { get; set; }

        public string Direccion { get; set; }
    
        public string ClienteNombre { get; set; }

        /// <summary>
        /// Fiscal category text chosen only by whether ClienteRUT has non-blank text.
        /// ClienteCondicionIVA is not consulted. A customer with a number gets the
        /// registered-taxpayer label; anyone else is treated as final consumer.
        /// </summary>
        public string ClienteResponsabilidadFiscalArg
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(this.ClienteRUT))
                {
                    return "IVA Responsable Inscripto";
                }
                else
                {
                    return "Consumidor Final";
                }
            }
        }

        public string ClienteEmpresa { get; set; }

        public string ClienteRetailApellido { get; set; }

        /// <summary>
        /// Display name of the customer. A non-blank company name takes precedence. Otherwise it
        /// joins first name and retail surname with a space, so two null parts give a single space.
        /// </summary>
        public string Cliente
        {
            get
            {
                if (!ClienteEmpresa.IsNullOrWhiteSpace())
                {
                    return ClienteEmpresa;
                }
                return ClienteNombre + " " + ClienteRetailApellido;
            }
        }

        /// <summary>
        /// Overrides the base address with the invoice's own Direccion field.
        /// </summary>
        public override string ClienteDireccion
        {
            get { return this.Direccion; }
        }

        public long? ClienteIDTipoDocIdentidad { get; set; }

        public string VendedorNombreUsuario { get; set; }

        public string VendedorApellido { get; set; }

        public long VendedorNumero { get; set; }

        public long IDVendedor { get; set; }

        public long? IDImagenVendedor { get; set; }

        public byte[] ThumbnailVendedor { get; set; }


        public long CajeroNumero { get; set; }

        public string CajeroNombre { get; set; }

        public string CajeroApellido { get; set; }

        /// <summary>
        /// Plain concatenation with a space. Null parts become empty, so the result is never null.
        /// </summary>
        public string CajeroNombreApellido
        {
            get { return this.CajeroNombre + " " + this.CajeroApellido; }
        }

        /// <summary>
        /// Suspendida is checked first, so a suspended invoice reports suspended even if it was
        /// printed. Otherwise a manual document type or any print date means finalized, and
        /// anything else is not finalized. The labels come from EntitiesFields.
        /// </summary>
        public string Estado
        {
            get
            {
                if (Suspendida)
                {
                    return EntitiesFields.Facturacion_FacturaEstadoSuspendida;
                }

                if (Manual || FechaImpresion != null)
                {
                    return EntitiesFields.Facturacion_FacturaEstadoFinalizada;
                }
                else
                {
                    return EntitiesFields.Facturacion_FacturaEstadoNoFinalizada;
                }
            }
        }

        /// <summary>
        /// Payment description for printing. When there are payments: all cash gives the cash
        /// label; a single credit card gives card name plus installment count; a single other-type
        /// payment gives its type description; any other single payment gives its type label;
        /// several payments give the voucher, combined-with-voucher or combined label. When there
        /// are no payments it lists the names of the payment terms joined by ", ", or returns "".
        /// </summary>
        public string FormaPago
        {
            get
            {
                if (AllMediosPago.Any())
                {
                    if (AllMediosPago.All(x => x.TipoMedioPago == TipoMPago.Efectivo))
                    {
                        // The label converter is called directly, outside any binding, with null
                        // target type, parameter and culture, and its result is turned into text.
                        return new TipoMPagoLabelConverter().Convert(TipoMPago.Efectivo, null, null, null).ToString();
                    }

                    // Reached only when the payments are not all cash, so a single payment here is
                    // never cash.
                    if (AllMediosPago.Count() == 1)
                    {
                        var mp = AllMediosPago.First();

                        if (mp.TipoMedioPago == TipoMPago.TarjetaCredito)
                        {
                            // For example, a card named N with CuotasPlan 3 yields "N 3".
                            return mp.TarjetaNombre + " " + mp.CuotasPlan;
                        }
                        else if (mp.TipoMedioPago == TipoMPago.OtroMedioPago)
                        {
                            return mp.TipoMedioPagoDesc;
                        }

                        return new TipoMPagoLabelConverter().Convert(mp.TipoMedioPago, null, null, null).ToString();

                    }
                    else
                    {
                        // Several payments: this voucher-only test comes before the mixed-voucher
                        // test, so the plain voucher label wins when it holds.
                        if (AllMediosPago.Where(x => Monto > 0.5M).All(x => x.TipoMedioPago == TipoMPago.Vale))
                        {
                            return new TipoMPagoLabelConverter().Convert(TipoMPago.Vale, null, null, null).ToString();
                        }

                        if (AllMediosPago.Any(x => x.TipoMedioPago == TipoMPago.Vale))
                        {
                            return EntitiesFields.Factura_MedioPagoCombinadoVale;
                        }

                        return EntitiesFields.Factura_MedioPagoCombinado;
                    }
                }
                else
                {
                    // The credit path: with no payments recorded, the payment terms describe how
                    // the invoice will be paid.
                    if (TerminosPago != null && TerminosPago.Any())
                    {
                        // Flatten joins the term names with the given separator, so terms A and B
                        // give "A, B".
                        return TerminosPago.Select(x => x.TerminoPagoNombre).Flatten(", ");
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// Discount value from the entity. DescuentoUsuarioYPromoReglas combines it with
        /// DescuentoPromoReglas, and DescuentoOrMontoMenosTotalNeto returns it when there are no
        /// vouchers.
        /// </summary>
        public Double Descuento { get; set; }

        /// <summary>
        /// Overall discount percentage. GetTotalIVA and GetTotalMontoGravado scale line totals by
        /// (1 - this/100), so 10 keeps 90% of each line.
        /// </summary>
        public Double DescuentoTotalPorcentaje { get; set; }

        public Double DescuentoPromoReglas { get; set; }

        public decimal DescuentoTotalPromoFinancierasIVAInc { get; set; }

        public decimal DescuentoTotalPromoReglasIVAInc { get; set; }

        public decimal DescuentoTotalPromoReglasSinIVA { get; set; }

        public decimal DescuentoTotalUsuarioSinIVA { get; set; }

        /// <summary>
        /// Gross amount. MontoMenosTotalNeto subtracts TotalNeto from it.
        /// </summary>
        public decimal Monto { get; set; }

        public decimal TotalDescuentos { get; set; }

        public decimal TotalDescuentosSinIVA { get; set; }

        public decimal TotalImpuestos { get; set; }

        /// <summary>
        /// Rounding adjustment, already part of TotalFinalIVAIncl. TotalSinRedondear removes it,
        /// and the VAT and taxable splits place it at the company rate.
        /// </summary>
        public decimal Redondeo { get; set; }

        /// <summary>
        /// Surcharge. DtoTarjetas takes it out of its base, and the VAT and taxable splits add it
        /// at the company rate.
        /// </summary>
        public decimal Recargo { get; set; }

        /// <summary>
        /// Final total with tax. Most signed, converted and percentage properties start from this
        /// value.
        /// </summary>
        public decimal TotalFinalIVAIncl { get; set; }


        public decimal TotalPuntos { get; set; }

        /// <summary>
        /// Null means a cash sale (see EsContado). A value, even 0, marks a credit sale with that
        /// unsigned amount still owed.
        /// </summary>
        public decimal? ImportePendiente { get; set; }

        public DateTime? UltimaReimpresion { get; set; }

        public string Observaciones { get; set; }

        public string Mensaje { get; set; }

        public int POSNumero { get; set; }

        public string CajaAcumulaNombre { get; set; }

        public long? IDCajaAcumula { get; set; }

        public string TarjetaFidelizacionNombre { get; set; }

        public decimal TarjetaFidelizacionPuntos { get; set; }

        /// <summary>
        /// The cast truncates toward zero, so 12.9 points shows as 12.
        /// </summary>
        public int TarjetaFidelizacionPuntosInt
        {
            get { return (int)TarjetaFidelizacionPuntos; }
        }

        public DateTime? TarjetaFidelizacionVencimientoPuntos { get; set; }

        public bool EsReimpresion { get; set; }

        public string IntervencionInterfaz { get; set; }

        public decimal TotalNeto { get; set; }

        /// <summary>
        /// Text form of the final total, produced by StringUtils.FromDecimalToText.
        /// TotalFinalEnLetras returns the same text.
        /// </summary>
        public string MontoTotalAsText
        {
            get
            {
                return StringUtils.FromDecimalToText(TotalFinalIVAIncl);
            }
        }

        /// <summary>
        /// Installment text for the printout. Null when there are fewer than two due dates. It
        /// first shows a down payment: the MontoPago of every due date settled on the same calendar
        /// day as FechaDocumento. It then lists pending installments grouped by equal amount.
        /// </summary>
        public string InfoCuotas
        {
            get
            {
                if (Vencimientos == null || Vencimientos.Count <= 1)
                {
                    return null;
                }

                var ret = "";

                // GetDateFloor drops the time on both sides, so a due date settled at any hour of
                // the document's day counts as part of the down payment.
                var entrega = (from x in Vencimientos
                               where x.FechaSaldado.HasValue &&
                                     x.FechaSaldado.Value.GetDateFloor().CompareTo(FechaDocumento.GetDateFloor()) ==
                                     0
                               select x).Sum(y => y.MontoPago);

                // The down payment line appears only when that sum is positive. The "Pendiente:"
                // header is always added, even if nothing is pending.
                ret += (entrega > 0 ? string.Format("Entrega:\r\n {0}{1:#,#.##}", MonedaSimbolo, entrega) + Environment.NewLine : "") +
                        "Pendiente:" + Environment.NewLine;

                // Groups unpaid due dates by identical ImportePendiente and appends one line per
                // group onto ret. For example, three at 100 and one at 50 give "3 cuotas de $100"
                // and "1 cuotas de $50", in order of first appearance.
                ret = Vencimientos.Where(x => x.ImportePendiente > 0)
                                .GroupBy(y => y.ImportePendiente)
                                .Select(z =>
                                        string.Format("{0} cuotas de {1}{2:#,#.##}", z.Count(), MonedaSimbolo,
                                                      z.First().ImportePendiente)).ToList().Aggregate(ret, (current, f) => current +(f + Environment.NewLine));

                return ret;
            }
        }

        /// <summary>
        /// Cash versus credit depends only on whether ImportePendiente is null, not on its value.
        /// </summary>
        public bool EsContado
        {
            get { return ImportePendiente == null; }
        }

        /// <summary>
        /// True when at least one due date has a positive DiasAtrasoActual. False with no due
        /// dates.
        /// </summary>
        public bool FacturaAtrasada
        {
            get
            {
                var ret = false;
                if (Vencimientos != null && Vencimientos.Any())
                {
                    ret = Vencimientos.Any(x => x.DiasAtrasoActual > 0);
                }
                return ret;
            }
        }

        /// <summary>
        /// Largest delay among the due dates. A credit invoice with no due dates counts days
        /// elapsed since FechaDocumento against the local clock (document issued 10 days ago gives
        /// 10). A cash invoice gives 0.
        /// </summary>
        public int MaxDiasAtrasoActual
        {
            get
            {
                if (Vencimientos == null || !Vencimientos.Any())
                {
                    if (!EsContado)
                    {
                        return DateTime.Now.Subtract(FechaDocumento).Days;
                    }
                    else
                    {
                        return 0;
                    }
                }
                return Vencimientos.Max(x => x.DiasAtrasoActual);
            }
        }

        /// <summary>
        /// Earliest due date among the unpaid ones (null FechaSaldado). Null when there are no due
        /// dates at all.
        /// </summary>
        public DateTime? ProximoVencimiento
        {
            get
            {
                return Vencimientos != null && Vencimientos.Any() ? Vencimientos.Where(x => x.FechaSaldado == null).MinIfAny(x=>x.FechaVencimiento) : (DateTime?)null;
            }
        }

        /// <summary>
        /// Amount actually paid, signed. Cash sales return the full signed total. Credit sales
        /// return total minus pending: a total of 1000 with 400 pending gives 600, or -600 when the
        /// movement sign is negative. ImportePendiente.Value is safe here because EsContado was
        /// false.
        /// </summary>
        public decimal ImportePagoConSigno
        {
            get
            {
                if (EsContado)
                {
                    return TotalFinalIVAIncConSigno;
                }
                else
                {
                    return ((TotalFinalIVAIncl - ImportePendiente.Value) * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1));
                }
            }
        }

        /// <summary>
        /// Total before the rounding adjustment: 100.02 with Redondeo 0.02 gives 100.00.
        /// </summary>
        public decimal TotalSinRedondear { get { return this.TotalFinalIVAIncl - this.Redondeo; } }

        /// <summary>
        /// Signed total without tax: signed total with tax minus signed tax.
        /// </summary>
        public decimal TotalFinalSinIVAConSigno { get { return this.TotalFinalIVAIncConSigno - TotalImpuestosConSigno; } }

        /// <summary>
        /// Signed net total minus the amount taxed at rate 0. The 0% part takes its sign from
        /// TipoDocumentoEsDevolucion, while the net part uses the cash movement sign. For example,
        /// net 1000 with 200 at 0% on a sale gives 800.
        /// </summary>
        public decimal MontoGravadoConSigno
        {
            get { return (TotalFinalIVAIncConSigno - TotalImpuestosConSigno) - GetTotalMontoGravado(0.0M) * (decimal)(TipoDocumentoEsDevolucion ? -1 : 1); }
        }

        /// <summary>
        /// Keeps null for cash sales; otherwise it applies the same movement sign as the other
        /// signed amounts.
        /// </summary>
        public decimal? ImportePendienteConSigno
        {
            get { return ImportePendiente == null ? null : (decimal?)(ImportePendiente * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1)); }
        }

        /// <summary>
        /// Every ConSigno property in this class uses the same rule: multiply by -1 when
        /// TipoDocumentoTipoMovimientoCajaSigno is NEGATIVO, otherwise by 1. A 500 total on a
        /// negative-movement document gives -500.
        /// </summary>
        public decimal TotalFinalIVAIncConSigno
        {
            get { return TotalFinalIVAIncl * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal TotalNetoConSigno
        {
            get { return TotalNeto * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }


        #region Argentina
        /// <summary>
        /// Alias that reads and writes NumRegImpositivo, so either name sees the other's changes.
        /// </summary>
        public string ClienteRUT
        {
            get
            {
                return NumRegImpositivo;
            }
            set
            {
                NumRegImpositivo = value;
            }
        }
        #endregion Argentina

        public decimal TotalImpuestosConSigno
        {
            get { return TotalImpuestos * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal DescuentoTotalPromoReglasSinIVAConSigno
        {
            get { return DescuentoTotalPromoReglasSinIVA * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal DescuentoTotalPromoReglasIVAIncConSigno
        {
            get { return DescuentoTotalPromoReglasIVAInc * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal DescuentoTotalUsuarioSinIVAConSigno
        {
            get { return DescuentoTotalUsuarioSinIVA * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal DescuentoTotalPromoFinancierasIVAIncConSigno
        {
            get { return DescuentoTotalPromoFinancierasIVAInc * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal MontoConSigno
        {
            get { return Monto * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal TotalDescuentosConSigno
        {
            get { return TotalDescuentos * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal RedondeoConSigno
        {
            get { return Redondeo * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public decimal RecargoConSigno
        {
            get { return Recargo * (decimal)(TipoDocumentoTipoMovimientoCajaSigno == Signo.NEGATIVO ? -1 : 1); }
        }

        public override int CantLineas
        {
            get
            {
                return this.Lineas.Count();
            }
        }

        /// <summary>
        /// Sum of product line quantities as a double. Vouchers are not counted.
        /// </summary>
        public double TotalArticulos
        {
            get
            {
                if (Lineas.Any())
                {
                    return Lineas.Sum(x => x.Cantidad);
                }
                else return 0.0;
            }
        }

        /// <summary>
        /// Unlike the monetary signed values, this one flips sign on TipoDocumentoEsDevolucion and
        /// not on the cash movement sign.
        /// </summary>
        public double TotalArticulosConSigno
        {
            get { return TotalArticulos * (this.TipoDocumentoEsDevolucion ? -1 : 1); }
        }

        public string FacturaAnulacionSerieInterna { get; set; }

        public long? FacturaAnulacionNumeroInterno { get; set; }

        /// <summary>
        /// Formatted series and number of the cancelling invoice, built by Factura.GetSerieYNumero.
        /// Null when no number was set, whatever the series.
        /// </summary>
        public string NroFacturaAnulacion
        {
            get
            {
                if (FacturaAnulacionNumeroInterno != null)
                {
                    return Factura.GetSerieYNumero(this.FacturaAnulacionSerieInterna, this.FacturaAnulacionNumeroInterno.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The conversion does not fill this property; it copies only the cancelling invoice's
        /// series and number.
        /// </summary>
        public FacturaSelectionData FacturaAnulacion { get; set; }

        public string OrdenCompraCliente { get; set; }

        /// <summary>
        /// Starts every collection empty, except TerminosPago, so CantLineas, TotalArticulos and
        /// LineasReales work before any data is assigned. TerminosPago stays null until assigned,
        /// and FormaPago checks for that.
        /// </summary>
        public FacturaSelectionData()
        {
            _Lineas = new List<FacturaLineaSelectionData>();
            Lineas = new List<FacturaLineaSelectionData>();

            _AllMediosPago = new List<FacturaMedioPagoSelectionData>();
            AllMediosPago = new List<FacturaMedioPagoSelectionData>();

            Vencimientos = new List<FacturaVencimientoSelectionData>();
        }

        public CondicionIVA TipoDocumentoCondicionIVA { get; set; }

        public CondicionIVA ClienteCondicionIVA { get; set; }


        /// <summary>
        /// Set to an empty list by the constructor. The conversion fills Lineas instead and leaves
        /// this one as is.
        /// </summary>
        public IEnumerable<FacturaLineaSelectionData> _Lineas { get; set; }

        public List<FacturaLineaSelectionData> Lineas { get; set; }

        /// <summary>
        /// Staging sequence set by the conversion; AllMediosPago is then built as a list from it.
        /// The properties in this class read only AllMediosPago.
        /// </summary>
        public IEnumerable<FacturaMedioPagoSelectionData> _AllMediosPago { get; set; }

        public IEnumerable<FacturaTerminoPagoSelectionData> TerminosPago { get; set; }

        /// <summary>
        /// All payments, voucher and non-voucher. Most payment properties read this list and assume
        /// it is not null.
        /// </summary>
        public List<FacturaMedioPagoSelectionData> AllMediosPago { get; set; }

        public List<FacturaVencimientoSelectionData> Vencimientos { get; set; }

        /// <summary>
        /// Payments other than vouchers, filtered by TipoMedioPago. Null when AllMediosPago is
        /// null. The filter is lazy and reflects the list when enumerated.
        /// </summary>
        public IEnumerable<FacturaMedioPagoSelectionData> MediosPagoSinVale
        {
            get
            {
                if (AllMediosPago != null)
                {
                    return AllMediosPago.Where(x => x.TipoMedioPago != TipoMPago.Vale);
                }
                return null;
            }
        }

        /// <summary>
        /// Voucher payments chosen by TipoMedioPago, not by ValeID. Null when AllMediosPago is
        /// null.
        /// </summary>
        public IEnumerable<FacturaMedioPagoSelectionData> MediosPagoVale
        {
            get
            {
                if (AllMediosPago != null)
                {
                    return AllMediosPago.Where(x => x.TipoMedioPago == TipoMPago.Vale);
                }
                return null;
            }
        }

        /// <summary>
        /// False when the payment list is null or holds no voucher payment.
        /// </summary>
        public bool HasMedioPagoVale
        {
            get
            {
                if (AllMediosPago != null)
                {
                    return AllMediosPago.Where(x => x.TipoMedioPago == TipoMPago.Vale).Any();
                }
                return false;
            }
        }

        public FacturaLineaSelectionData ValeVendido { get; set; }
        public FacturaLineaSelectionData ValeAutoGenerado { get; set; }

        public List<IFacturaLinea> LineasReales
        {
            get
            {
                var _LineasReales = new List<IFacturaLinea>();

                Lineas.ToList().ForEach(x => _LineasReales.Add(x));

                if (ValeVendido != null)
                {
                    _LineasReales.Add(ValeVendido);
                }

                if (ValeAutoGenerado != null)
                {
                    _LineasReales.Add(ValeAutoGenerado);
                }

                foreach (var v in AllMediosPago)
                {
                    if (v.TipoMedioPago == TipoMPago.Vale)
                    {
                        _LineasReales.Add(v);
                    }
                }
                return _LineasReales;
            }
        }

        /// <summary>
        /// The combined discount percentage from
        /// DescuentoUsuarioYPromoReglasYPromosFinancierasYPuntos, converted to double.
        /// </summary>
        public double DescuentoTotalPorcentajeSinConsiderarVales
        {
            get { return (double)DescuentoUsuarioYPromoReglasYPromosFinancierasYPuntos; }
        }

        /// <summary>
        /// Card promotion discount as a percentage of the total before that discount, rounded to 8
        /// decimals. The base is total + points discount - surcharge + card discount. For example,
        /// total 900 with card discount 100 and nothing else gives 100 / 1000 * 100 = 10. A base of
        /// zero or less returns 0.
        /// </summary>
        public decimal DtoTarjetas
        {
            get
            {
                if ((TotalFinalIVAIncl + (DescuentoTotalPuntosIVAInc ?? 0) - Recargo + DescuentoTotalPromoFinancierasIVAInc) > (decimal)0.0)
                    return Math.Round(DescuentoTotalPromoFinancierasIVAInc /
                      (TotalFinalIVAIncl + (DescuentoTotalPuntosIVAInc ?? 0)  - Recargo + DescuentoTotalPromoFinancierasIVAInc) * 100, 8);
                else
                    return 0.0M;
            }
        }

        /// <summary>
        /// Points discount as a percentage of total + voucher payments + points discount, rounded
        /// to 8 decimals. For example, total 800 with no vouchers and 200 points gives 20. It
        /// returns 0 when there is no points discount and 100 when that base is exactly zero.
        /// </summary>
        public decimal DtoPuntosSinConsiderarVales
        {
            get
            {
                if (DescuentoTotalPuntosIVAInc == null || DescuentoTotalPuntosIVAInc.Value == 0.0M)
                    return 0.0M;
                else
                {
                    if ((TotalFinalIVAIncl + SumaPagosVales()) + DescuentoTotalPuntosIVAInc.Value == 0.0M)
                        return 100.0M;
                    else
                        return Math.Round(DescuentoTotalPuntosIVAInc.Value /
                        ((TotalFinalIVAIncl + SumaPagosVales()) + DescuentoTotalPuntosIVAInc.Value) * 100, 8);
                }
            }
        }

        /// <summary>
        /// Adds the Monto of the voucher payments. Needs AllMediosPago to be non-null, because
        /// MediosPagoVale returns null otherwise.
        /// </summary>
        private decimal SumaPagosVales()
        {
            return MediosPagoVale.SumIfAny(x => x.Monto);
        }

       
        /// <summary>
        /// Combines the user and rule discount, the card percentage and the points percentage into
        /// one figure through Factura.MultipicarDescuentos.
        /// </summary>
        public decimal DescuentoUsuarioYPromoReglasYPromosFinancierasYPuntos
        {
            get
            {
                return Factura.MultipicarDescuentos(DescuentoUsuarioYPromoReglas, DtoTarjetas, DtoPuntosSinConsiderarVales);
            }
        }

        /// <summary>
        /// Kept for existing callers; it computes exactly what the newer property does, including
        /// points.
        /// </summary>
        [Obsolete("DescuentoUsuarioYPromoReglasYPromosFinancieras no se debe usar más.  Usar DescuentoUsuarioYPromoReglasYPromosFinancierasYPuntos.")]
        public decimal DescuentoUsuarioYPromoReglasYPromosFinancieras
        {
            get
            {
                return Factura.MultipicarDescuentos(DescuentoUsuarioYPromoReglas, DtoTarjetas, DtoPuntosSinConsiderarVales);
            }
        }

        /// <summary>
        /// Sums PrecioUnitario times quantity over LineasReales, so voucher payments with quantity
        /// -1 subtract their pre-tax price.
        /// </summary>
        public decimal SumaImporteLineasSinDtoSinIVA
        {
            get
            {
                return LineasReales.SumIfAny(x => x.PrecioUnitario * (decimal)x.Cantidad);
            }
        }

        /// <summary>
        /// Sums TotalLinea over LineasReales; negative voucher payment lines reduce it.
        /// </summary>
        public decimal SumaPreciosLineasConDtoIvaInc
        {
            get
            {
                return LineasReales.SumIfAny(x => x.TotalLinea);
            }
        }

        /// <summary>
        /// Combines the invoice's user discount and promotion rule discount through
        /// Factura.MultipicarDescuentos.
        /// </summary>
        public decimal DescuentoUsuarioYPromoReglas
        {
            get
            {
                return Factura.MultipicarDescuentos((decimal)Descuento, (decimal)DescuentoPromoReglas);
            }
        }

        public override string ToString()
        {
            return "Factura: " + SerieYNroInterno + " Articulos: " + TotalArticulos;
        }

        public decimal GetTotalRecargoAbsEmpresa()
        {
            throw new NotImplementedException("TarjetaCreditoMontoAbsInteresEmpresa no está más en VW_FACTURAS");
        }

        /// <summary>
        /// Credit card interest on non-voucher payments. Payments without an interest value are
        /// skipped, and none gives 0 through SumIfAny.
        /// </summary>
        public decimal GetTotalInteresesPlanesPago()
        {
            return MediosPagoSinVale.Where(x => x.TarjetaCreditoMontoInteres.HasValue).ToList().SumIfAny(x => x.TarjetaCreditoMontoInteres.Value);
        }

        #region Conversion
        /// <summary>
        /// Builds a new instance from the entity and leaves this one unchanged. TipoDocumento and
        /// Moneda are checked and throw ArgumentNullException. The other navigations it reads must
        /// already be loaded: Vendedor, Cajero.Empleado, POS.CajaAcumula, Sucursal.Direccion,
        /// Empresa, each line's SKUEmpresa.Calidad, and each payment's TipoMedioPago and Moneda. It
        /// does not check them.
        /// </summary>
        public override EntitySelectionData<Factura> CreateSelectionDataFromEntity(Factura f)
        {
            if (f.TipoDocumento == null)
                throw new ArgumentNullException("Factura.TipoDocumento");

            if (f.Moneda == null)
                throw new ArgumentNullException("Factura.Moneda");

            // Reads the first form for pre-printed series and number, null when there is none.
            // Manual and TipoDocumentoEsManual both come from TipoDocumento.Manual.
            // ClienteTipoDocIdentidad falls back to "". Lines are built with IsValeAutoGenerado
            // false and no parent Factura. TerminosPago is a lazy projection without ToList, so
            // each enumeration builds new term objects. Both vouchers become lines with quantity
            // 1.
            FacturaSelectionData ret = new FacturaSelectionData
                {
                    IDMoneda = f.Moneda.ID,
                    IDTipoDocumento = f.IDTipoDocumento,
                    Moneda = f.Moneda.Nombre,
                    MonedaSimbolo = f.Moneda.Simbolo,
                    NumeroPreImpresoFormVia1 = f.Formularios.FirstOrDefault() == null ? (long?)null : f.Formularios.FirstOrDefault().NumeroPreImp,
                    SeriePreImpresaFormVia1 = f.Formularios.FirstOrDefault() != null ? f.Formularios.FirstOrDefault().SeriePreImp : null,
                    TipoDocumentoEsDevolucion = f.TipoDocumento.EsDevolucion,
                    TipoDocumentoModo = f.TipoDocumento.Modo,
                    TipoDocumentoNombre = f.TipoDocumento.Nombre,
                    TipoDocumentoEsManual = f.TipoDocumento.Manual,
                    SerieInterna = f.SerieInterna,
                    NumeroInterno = f.NumeroInterno,
                    IDCliente = f.IDCliente,
                    ClienteNombre = f.Cliente != null ? f.Cliente.Nombre : null,
                    ClienteTipoDocIdentidad = ((f.ClienteRetail != null && f.ClienteRetail.TipoDocIdentidad != null) ? f.ClienteRetail.TipoDocIdentidad.Nombre : ""),
                    ClienteEmpresa = f.Cliente != null ? f.Cliente.EmpresaCliente : null,
                    ClienteMayCodigo = f.ClienteMayorista != null ? f.ClienteMayorista.Codigo : null,
                    FechaImpresion = f.FechaImpresion,
                    ID = f.IDDocumento,
                    IDArqueoApertura = f.IDArqueoApertura,
                    VersionApp = f.VersionApp,
                    Manual = f.TipoDocumento.Manual,
                    Direccion = f.Direccion,
                    ClienteNroDocumento = f.ClienteNroDocumento,
                    ClienteRetailApellido = f.ClienteRetailApellido,
                    ClienteIDTipoDocIdentidad = f.ClienteIDTipoDocIdentidad,
                    ClienteCondicionIVA = f.ClienteCondicionIVA,
                    TipoDocumentoCondicionIVA = f.TipoDocumentoCondicionIVA,
                    FechaDocumento = f.FechaDocumento,
                    IDSucursal = f.IDSucursalFactura,
                    SucursalNombre = f.SucursalNombre,
                    Descuento = f.Descuento,
                    DescuentoPromoReglas = f.DescuentoPromoReglas,
                    DescuentoTotalPorcentaje = f.DescuentoTotalPorcentaje,
                    DescuentoTotalPromoFinancierasIVAInc = f.DescuentoTotalPromoFinancierasIVAInc,
                    DescuentoTotalPromoReglasIVAInc = f.DescuentoTotalPromoReglasIVAInc,
                    DescuentoTotalPromoReglasSinIVA = f.DescuentoTotalPromoReglasSinIVA,
                    DescuentoTotalUsuarioSinIVA = f.DescuentoTotalUsuarioSinIVA,
                    Monto = f.Monto,
                    TotalImpuestos = f.TotalImpuestos,
                    TotalDescuentos = f.TotalDescuentos,
                    TotalDescuentosSinIVA = f.TotalDescuentosSinIVA,
                    TotalFinalIVAIncl = f.TotalFinalIVAIncl,
                    ImportePendiente = f.ImportePendiente, 
                    TotalNeto = f.TotalNeto,
                    Redondeo = f.Redondeo,
                    Recargo = f.Recargo,
                    VendedorNombreUsuario = f.Vendedor.NombreUsuario,
                    UltimaReimpresion = f.UltimaReimpresion,
                    Observaciones = f.Observaciones,
                    OrdenCompraCliente = f.OrdenCompraCliente,
                    Suspendida = f.Suspendida,
                    NumRegImpositivo = f.NumRegImpositivo,
                    Mensaje = f.Mensaje,
                    EmpresaNombre = f.EmpresaNombre,
                    NroRegImpositivoSucursal = f.NroRegImpositivoSucursal,
                    CajeroNumero = f.CajeroNumero,
                    CajeroNombre = f.Cajero.Empleado.Nombre,
                    CajeroApellido = f.Cajero.Empleado.Apellido,
                    IDVendedor = f.IDVendedor,
                    VendedorNumero = f.VendedorNumero,
                    VendedorApellido = f.Vendedor.Empleado.Apellido,
                    POSNumero = f.POSNumero,
                    CajaAcumulaNombre = f.POS.CajaAcumula.NombreCaja, 
                    IDCajaAcumula = f.POS.IDCajaAcumula,
                    TarjetaFidelizacionNombre = f.TarjetaFidelizacionNombre,
                    TarjetaFidelizacionPuntos = f.TarjetaFidelizacionPuntos,
                    TarjetaFidelizacionVencimientoPuntos = f.TarjetaFidelizacionVencimientoPuntos,
                    EsReimpresion = f.EsReimpresion,
                    SucursalDireccionEstado = f.Sucursal.Direccion.Estado,
                    SucursalDireccionCiudad = f.Sucursal.Direccion.Ciudad,
                    SucursalDireccionLocalidad = f.Sucursal.Direccion.Localidad,
                    SucursalDireccionCalle = f.Sucursal.Direccion.Calle,
                    SucursalDireccionNumero = f.Sucursal.Direccion.Numero,
                    SucursalDireccionApto = f.Sucursal.Direccion.Apartamento,
                    SucursalCodigoValidacionTC = f.Sucursal.CodigoValidacionTC,
                    SucursalNroRegistroImpositivo = f.Empresa.NroRegImpositivo,
                    SucursalTelefono1 = f.Sucursal.Telefono1,
                    SucursalTelefono2 = f.Sucursal.Telefono2,
                    FacturaAnulacionSerieInterna = f.FacturaAnulacion != null ? f.FacturaAnulacion.SerieInterna : null,
                    FacturaAnulacionNumeroInterno = f.FacturaAnulacion != null ? f.FacturaAnulacion.NumeroInterno : (long?)null,
                    ValorCotizacion = f.ValorCotizacion,
                    FactorPuntosGeneradosPromociones = f.FactorPuntosGeneradosPromociones,
                    ExpoClausulaVenta = f.ExpoClausulaVenta,
                    ExpoViaTransporte = f.ExpoViaTransporte,
                    ExpoModoVenta = f.ExpoModoVenta,
                    Lineas = f.Lineas.Select(x => new FacturaLineaSelectionData
                    {
                        ID = x.IDFacturaLinea,
                        IDFactura = f.IDDocumento,
                        Cantidad = x.Cantidad,
                        CalidadSKU =  x.SKUEmpresa.Calidad.Nombre,
                        CodigoSKU = x.CodigoSKU,
                        NombreProducto = x.NombreProducto, 
                        CodigoInternoProducto = x.CodigoProducto,  
                        Talle = x.Talle,
                        TotalLinea = x.TotalLinea,
                        TextoLinea = x.TextoLinea,
                        EsSaldoSKU = x.EsSaldo,
                        TextoLote = x.TextoLote,
                        Comentario = x.Comentario,
                        PrecioUnitario = x.PrecioUnitario,
                        Descuento = x.Descuento,
                        DescuentoPromoReglas = x.DescuentoPromoReglas,
                        IDFacturaOrigenVenta = x.IDFacturaOrigenVenta,
                        IsValeAutoGenerado = false,
                        CambiarPrecio = x.CambiarPrecio,
                        CambiarDescripcion = x.CambiarDescripcion,
                        Impuesto = x.Impuesto,
                        FactorPuntosGeneradosPromociones = x.FactorPuntosGeneradosPromociones,
                        CodigoEscaneado = x.CodigoEscaneado,
                        IDSKUEmpresa = x.IDSKUEmpresa,
                    }).ToList(),

                    _AllMediosPago = f.MediosPago.Select(x =>
                    {
                        // Voucher fields default to zero when the payment has no voucher. ValeID 0
                        // then makes IsValeMedioPago false and sets Cantidad to -1. A voucher
                        // payment gets PrecioUnitario from the voucher's pre-tax amount and
                        // Impuesto from its rate, so TotalLinea rebuilds the voucher amount with
                        // tax.
                        var ret1 = new FacturaMedioPagoSelectionData
                        {
                            ID = x.IDFacturaMediopago,
                            IDFactura = f.IDDocumento,
                            TipoMedioPago = x.TipoMedioPago.TipoMPago,
                            TipoMedioPagoDesc = x.TipoMedioPago.Nombre,
                            Moneda = x.Moneda.Nombre,
                            MonedaSimbolo = x.MonedaSimbolo,
                            MonedaCodigo = x.MonedaCodigo,
                            Monto = x.Monto,
                            Detalle = x.Descripcion,
                            PrecioUnitarioImpuestoInc = x.Vale != null ? x.Vale.MontoIVAInc : 0.0M,
                            PrecioUnitario = x.Vale != null ? x.Vale.MontoSinIVA : 0.0M,
                            ValeID = x.Vale != null ? x.Vale.ID : 0,
                            Impuesto = x.Vale != null ? x.Vale.Impuesto : 0.0M,
                            TarjetaCreditoAutorizacionExterna = x.TarjetaCreditoAutorizacionExterna,
                            TarjetaCreditoAutorizacionManual = x.TarjetaCreditoAutorizacionManual,
                            Lote = x.TarjetaCreditoLote.ToString() ?? "",
                            NroAutorizacion = x.TarjetaCreditoAutorizacion,
                            NroDocumentoIdentidadCliente = x.TarjetaCreditoDocIdentidad,
                            NroTarjetaCredito = x.TarjetaCreditoNumero.ToString() ?? "",
                            NumeroTicket = x.TarjetaCreditoNroTicket,
                            TitularTarjeta = x.TarjetaCreditoTitular,
                            CuotasPlan = x.TarjetaCreditoCuotas,
                            TarjetaCreditoCodigo = x.TarjetaCreditoCodigo,
                            TarjetaCreditoEsDebito = x.TarjetaCreditoEsDebito,
                            TarjetaNombre = x.TarjetaCreditoNombre,
                            ValorCotizacion = x.ValorCotizacion,
                            TarjetaCreditoCodComercio = x.TarjetaCreditoCodComercio,
                            FechaCreacion = x.FechaCreacion
                        };
                        return ret1;
                    }).ToList(),

                    TerminosPago = f.TerminosPago.Select(x =>
                        new FacturaTerminoPagoSelectionData()
                        {
                            ID = x.IDTerminoPago,
                            IDFactura = f.IDDocumento,
                            Descripcion = x.Descripcion,
                            IDMoneda = x.Moneda.ID,
                            IDTerminoPago = x.TerminoPago.ID,
                            MonedaNombre = x.Moneda.Nombre,
                            MonedaSimbolo = x.Moneda.Simbolo,
                            Monto = x.Monto,
                            TerminoPagoCodigo = x.TerminoPagoCodigo,
                            TerminoPagoNombre = x.TerminoPagoNombre,
                            ValorCotizacion = x.ValorCotizacion
                        }),

                    ValeAutoGenerado = f.ValeAutoGenerado == null ? null : new FacturaLineaSelectionData
                    {
                        ID = f.ValeAutoGenerado.ID,
                        IDFactura = f.IDDocumento,
                        IsVale = true,
                        IsValeAutoGenerado = true,
                        Cantidad = 1.0,
                        NombreProducto = f.ValeAutoGenerado.TipoDocumentoNombre,
                        SerieInternaVale = f.ValeAutoGenerado.SerieInterna,
                        NumeroInternoVale = f.ValeAutoGenerado.NumeroInterno,
                        TotalLinea = f.ValeAutoGenerado.MontoIVAInc,
                        ValeVencimiento = f.ValeAutoGenerado.Vencimiento,
                        ValeMonedaNombre = f.ValeAutoGenerado.Moneda.Nombre,
                        ValeMonedaSimbolo = f.ValeAutoGenerado.MonedaSimbolo,
                        PrecioUnitario = f.ValeAutoGenerado.MontoSinIVA,
                        Impuesto = f.ValeAutoGenerado.Impuesto,
                        ValeModoImpersion = f.ValeAutoGenerado.TipoDocumento.ModoImpresion,
                        CodigoEscaneado = null,
                    },

                    ValeVendido = f.ValeVendido == null ? null : new FacturaLineaSelectionData
                    {
                        ID = f.ValeVendido.ID,
                        IDFactura = f.IDDocumento,
                        IsVale = true,
                        Cantidad = 1.0,
                        NombreProducto = f.ValeVendido.TipoDocumentoNombre,
                        SerieInternaVale = f.ValeVendido.SerieInterna,
                        NumeroInternoVale = f.ValeVendido.NumeroInterno,
                        TotalLinea = f.ValeVendido.MontoIVAInc,
                        ValeVencimiento = f.ValeVendido.Vencimiento,
                        ValeMonedaNombre = f.ValeVendido.Moneda.Nombre,
                        ValeMonedaSimbolo = f.ValeVendido.MonedaSimbolo,
                        PrecioUnitario = f.ValeVendido.MontoSinIVA,
                        Impuesto = f.ValeVendido.Impuesto,
                        ValeModoImpersion = f.ValeVendido.TipoDocumento.ModoImpresion,
                        ValeComentarios = f.ValeVendido.Comentarios,
                        CodigoEscaneado = null,
                    }
                
                  


                };


            // Copies the staged payments into the list that the rest of the class reads. Without
            // this step AllMediosPago would hold only the empty list from the constructor.
            ret.AllMediosPago = ret._AllMediosPago.ToList();

            return ret;
        }

       
        /// <summary>
        /// Same as ID.
        /// </summary>
        public long Referencia
        {
            get { return this.ID; }
        }

        public string ClienteString
        {
            get { return Cliente; }
        }

        public bool HasValeAutoGenerado
        {
            get { return ValeAutoGenerado != null; }
        }

        public string ValeAutogeneradoSimboloMoneda
        {
            get { return HasValeAutoGenerado ? this.MonedaSimbolo : ""; }
        }

        public decimal ValeAutogeneradoMonto
        {
            get { return HasValeAutoGenerado ? this.ValeAutoGenerado.TotalLinea : 0; }
        }

        public bool HasValeVendido
        {
            get { return ValeVendido != null; }
        }

        /// <summary>
        /// Invoice currency symbol when a voucher was sold, "" otherwise.
        /// </summary>
        public string ValeVendidoSimboloMoneda
        {
            get { return HasValeVendido ? this.MonedaSimbolo : ""; }
        }

        public decimal ValeVendidoMonto
        {
            get { return HasValeVendido ? this.ValeVendido.TotalLinea : 0; }
        }

        /// <summary>
        /// True when the loyalty card name has non-blank text.
        /// </summary>
        public bool HasTarjetaFidelizacion
        {
            get { return TarjetaFidelizacionNombre.IsNullOrWhiteSpace() == false; }
        }

        public string MonedaNombre
        {
            get { return this.Moneda; }
        }

        public string MonedaCodigo { get; set; }


        
        /// <summary>
        /// Non-voucher payments as an interface list. Needs AllMediosPago to be non-null.
        /// </summary>
        public List<IFacturaMedioPago> IFacturaMediosPagoSinVales
        {
            get
            {
                return this.MediosPagoSinVale.Cast<IFacturaMedioPago>().ToList();
            }
        }

        /// <summary>
        /// Casts each payment term to the interface. With the conversion's lazy projection, every
        /// call builds fresh term objects.
        /// </summary>
        public List<IFacturaTerminoPago> IFacturaTerminosPagos
        {
            get
            {
                return this.TerminosPago.Cast<IFacturaTerminoPago>().ToList();
            }
        }

        public long IDSucursal { get; set; }

        public string SucursalTelefono1 { get; set; }

        public string SucursalTelefono2 { get; set; }

        /// <summary>
        /// Joins the branch phones with " - ". Both present gives "A - B", only the first gives "A"
        /// once the trailing separator is removed, only the second gives "B", none gives "".
        /// </summary>
        public string SucursalTelefonos
        {
            get
            {
                string st = "";
                if (String.IsNullOrWhiteSpace(SucursalTelefono1) == false)
                    st = st + SucursalTelefono1 + " - ";
                if (String.IsNullOrWhiteSpace(SucursalTelefono2) == false)
                    st = st + SucursalTelefono2;
                if (st.EndsWith(" - "))
                    st = st.Replace(" - ", "");
                return st;
            }
        }

        public string SucursalNroRegistroImpositivo { get; set; }

        public string SucursalCodigoValidacionTC { get; set; }

        public string ValeVendidoComentarios
        {
            get { return ValeVendido != null ? ValeVendido.ValeComentarios : null; }
        }

        public long? ValeAutogeneradoID
        {
            get { return ValeAutoGenerado != null ? ((long?)ValeAutoGenerado.ID) : (long?)null; }
        }

        public long? ValeVendidoID
        {
            get { return ValeVendido != null ? ((long?)ValeVendido.ID) : (long?)null; }
        }

        /// <summary>
        /// Exchange rate applied by the ML totals below.
        /// </summary>
        public decimal ValorCotizacion { get; set; }

        public long ImpuestoEmpresaID { get; set; }

        /// <summary>
        /// Company tax rate. GetTotalIVA and GetTotalMontoGravado compare it with the requested
        /// rate to decide where surcharge and rounding go.
        /// </summary>
        public double ImpuestoEmpresaTasa { get; set; }

        public bool HasValeAutogeneradoOrMedioPago
        {
            get { return HasValeAutoGenerado || AllMediosPago.Any(x => x.TipoMedioPago == TipoMPago.Vale); }
        }

        public decimal MontoMenosTotalNeto
        {
            get { return Monto - TotalNeto; }
        }

        /// <summary>
        /// With vouchers involved it returns Monto - TotalNeto, for example 1000 - 880 = 120.
        /// Otherwise it returns the Descuento field as decimal.
        /// </summary>
        public decimal DescuentoOrMontoMenosTotalNeto
        {
            get
            {
                if (HasValeAutogeneradoOrMedioPago)
                {
                    return Monto - TotalNeto;
                }
                else
                {
                    return (decimal)Descuento;
                }
            }
        }

        public long? IDCliente { get; set; }

        

        public double FactorPuntosGeneradosPromociones { get; set; }



        #region Descuentos

        /// <summary>
        /// VAT for one rate. It adds the included tax of every real line at that rate and scales
        /// the sum by (1 - DescuentoTotalPorcentaje/100). At the company rate it also adds the tax
        /// share of the surcharge and of the rounding. It rounds to 2 decimals. When every line
        /// uses this rate, or there are no lines, the stored TotalImpuestos replaces the computed
        /// value. A negative result becomes 0.
        /// </summary>
        public decimal GetTotalIVA(decimal ptajeImpuesto)
        {
            var result = LineasReales.Where(x => x.Impuesto == ptajeImpuesto).ToList().SumIfAny(x => x.TotalImpuesto) * (1.0M - (decimal)(this.DescuentoTotalPorcentaje / 100));

            // Tax share of a surcharge that already includes tax: for rate 22 and Recargo 122,
            // 0.22 * 122 / 1.22 = 22.
            if (ptajeImpuesto == (decimal)ImpuestoEmpresaTasa && this.Recargo != 0)
            {
                /*¡OJO SE ESTÁ METIENDO EL RECARGO DENTRO DE IVA! NO HAY QUE OLVIDAR QUE ESTA FUNCIÓN SE LLAMA "GET TOTAL IVA"*/
                result += ptajeImpuesto / 100 * this.Recargo / (1 + ptajeImpuesto / 100);
            }


            // Same extraction for the rounding adjustment: rate 22 and Redondeo 1.22 add 0.22.
            if (ptajeImpuesto == (decimal)ImpuestoEmpresaTasa && this.Redondeo != 0)
            {
                // ¡OJO SE ESTÁ METIENDO EL REDONDEO DENTRO DE IVA! NO HAY QUE OLVIDAR QUE ESTA FUNCIÓN SE LLAMA "GET TOTAL IVA"
                result += ptajeImpuesto / 100 * this.Redondeo / (1 + ptajeImpuesto / 100);
            }

            // Rounded before the comparison below, so a gap of more than 0.5 between the rounded
            // value and the stored total triggers the debugger break.
            result = Math.Round(result, 2);

            // INICIO: Return del total IVA correcto
            if (!LineasReales.Any(x => x.Impuesto != ptajeImpuesto))
            {
                // The debugger break only helps diagnose a mismatch. TotalImpuestos is used either
                // way.
                if (Math.Abs(result - TotalImpuestos) > 0.5M)
                {
                    WindowExtensions.BreakIntoDebugger();
                }
                result = TotalImpuestos;
            }
            // FIN:Return del total IVA correcto

            if (result < 0)
            {
                // Clamped to zero before the diagnostic break, so callers never receive negative
                // VAT from this method.
                result = 0;
                WindowExtensions.BreakIntoDebugger();
            }


            return result;
        }

        #endregion

       

        /// <summary>
        /// Taxable base for one rate: line totals minus their included tax, scaled by the overall
        /// discount. The company rate also receives surcharge and rounding without their tax share.
        /// The result is rounded to 2 decimals. When all lines share this rate it is replaced by
        /// the absolute signed net total, and a negative result becomes 0.
        /// </summary>
        public decimal GetTotalMontoGravado(decimal ptajeImpuesto)
        {
            var result = LineasReales.Where(x => x.Impuesto == ptajeImpuesto).ToList().SumIfAny(x => x.TotalLinea - x.TotalImpuesto) * (1.0M - (decimal)(this.DescuentoTotalPorcentaje / 100));


            if (ptajeImpuesto == (decimal)ImpuestoEmpresaTasa && this.Recargo != 0)
            {
                // Net part of a surcharge that includes tax: 122 at rate 22 gives 122 / 1.22 =
                // 100.
                result += this.Recargo / (1 + ptajeImpuesto / 100);
            }


            if (ptajeImpuesto == (decimal)ImpuestoEmpresaTasa && this.Redondeo != 0)
            {
                result += this.Redondeo / (1 + ptajeImpuesto / 100);
            }

            // Rounded before the 0.5 tolerance check, matching GetTotalIVA.
            result = Math.Round(result, 2);

            if (!LineasReales.Any(x => x.Impuesto != ptajeImpuesto))
            {
                if (Math.Abs(result - Math.Abs(TotalFinalSinIVAConSigno)) > 0.5M)
                {
                    WindowExtensions.BreakIntoDebugger();
                }
                // Math.Abs keeps this positive for negative-movement documents, so the taxable
                // base is always reported unsigned.
                result = Math.Abs(TotalFinalSinIVAConSigno);

            }
            if (result < 0)
            {
                result = 0;
                WindowExtensions.BreakIntoDebugger();
            }

            return result;
        }

        /// <summary>
        /// Signed total with tax multiplied by ValorCotizacion: -500 at a rate of 40 gives -20000.
        /// </summary>
        public decimal TotalFinalIVAIncConSignoML
        {
            get { return TotalFinalIVAIncConSigno * ValorCotizacion; }
        }

        /// <summary>
        /// Signed net total multiplied by ValorCotizacion, like the total above.
        /// </summary>
        public decimal TotalNetoConSignoML
        {
            get { return TotalNetoConSigno * this.ValorCotizacion; }
        }

        /// <summary>
        /// Printable lines with product lines merged. Lines sharing product code, unit price,
        /// discount and rule discount become one line with summed quantity and total; other fields
        /// come from the first line. Groups whose code is "TXT" (any case, trimmed) stay separate.
        /// Voucher lines and voucher payments are then appended as in LineasReales.
        /// </summary>
        public List<IFacturaLinea> LineasRealesAgrupadasPorProducto
        {
            get
            {
                var items = new List<IFacturaLinea>();

                // Anonymous-type keys compare by value, so two lines match only when all four
                // fields are equal.
                foreach (var i in Lineas.GroupBy(x => new { x.CodigoInternoProducto, x.PrecioUnitario, x.Descuento, x.DescuentoPromoReglas }).ToList())
                {
                    if (i.Count() == 1)
                    {
                        items.Add(i.First());
                    }
                    else if (i.Key.CodigoInternoProducto.EqualsIgnoreCaseTrimmed("TXT"))
                    {
                        items.AddRange(i.ToList());
                    }
                    else
                    {
                        // The merged line reuses the first line's ID, so it is not a stored line
                        // of its own.
                        var linea = i.First();

                        var nuevalinea = new FacturaLineaSelectionData
                        {
                            ID = linea.ID,
                            IDFactura = linea.IDFactura,
                            Factura = linea.Factura,
                            Cantidad = i.Sum(x => x.Cantidad),
                            CalidadSKU = linea.CalidadSKU,
                            CodigoSKU = linea.CodigoSKU,
                            CodigoInternoProducto = linea.CodigoInternoProducto,
                            NombreProducto = linea.NombreProducto,
                            ValeMonedaNombre = linea.ValeMonedaNombre,
                            ValeMonedaSimbolo = linea.ValeMonedaSimbolo,
                            Talle = linea.Talle,
                            TotalLinea = i.Sum(x => x.TotalLinea),
                            TextoLinea = linea.TextoLinea.Substring(0, linea.TextoLinea.IndexOf("-") + 1) + " " + linea.NombreProducto,
                            EsSaldoSKU = linea.EsSaldoSKU,
                            TextoLote = linea.TextoLote,
                            Comentario = linea.Comentario,
                            PrecioUnitario = linea.PrecioUnitario,
                            Descuento = linea.Descuento,
                            DescuentoPromoReglas = linea.DescuentoPromoReglas,
                            IDFacturaOrigenVenta = linea.IDFacturaOrigenVenta,
                            IsValeAutoGenerado = linea.IsValeAutoGenerado, 
                            CambiarPrecio = linea.CambiarPrecio,
                            CambiarDescripcion = linea.CambiarDescripcion,
                            Impuesto = linea.Impuesto,
                            FactorPuntosGeneradosPromociones = linea.FactorPuntosGeneradosPromociones,
                            CodigoEscaneado = linea.CodigoEscaneado,
                            IDSKUEmpresa = linea.IDSKUEmpresa,
                        };
                        // The merged TextoLinea keeps the text up to and including the first "-"
                        // plus a space and the product name, so "A1-old" with name Shirt gives
                        // "A1- Shirt". Without a dash it becomes " Shirt".
                        items.Add(nuevalinea);
                    }
                }

                // Vouchers are added after the grouping loop, so they are never merged with
                // product lines.
                if (ValeVendido != null)
                {
                    items.Add(ValeVendido);
                }

                if (ValeAutoGenerado != null)
                {

                    items.Add(ValeAutoGenerado);
                }

                foreach (var v in AllMediosPago)
                {
                    if (v.TipoMedioPago == TipoMPago.Vale)
                    {
                        items.Add(v);
                    }
                }


                return items;
            }

        }

        public CFEDataSelectionData CFEData { get; set; }

        /// <summary>
        /// CFE type from CFEData, or 0 when there is none.
        /// </summary>
        public int TipoDocCFE
        {
            get
            {
                return CFEData != null ? CFEData.TipoCFE : 0;
            }
        }

        public byte? ExpoModoVenta { get; set; }
        public byte? ExpoViaTransporte { get; set; }
        public string ExpoClausulaVenta { get; set; }
        public byte[] LogoSucursal { get; set; }
        public string ClienteTelefonos { get; set; }
        public DireccionSelectionData ClienteFullDireccion { get; set; }
        public decimal? DescuentoTotalPuntosIVAInc { get; set; }


        #region Argentina y CFE

        /// <summary>
        /// Letter "A" when ClienteRUT has text, "B" otherwise, the same test as
        /// ClienteResponsabilidadFiscalArg.
        /// </summary>
        public string TipoDocumentoArgentinaLetra
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(this.ClienteRUT))
                {
                    return "A";
                }
                else
                {
                    return "B";
                }
            }
        }

        public string TotalFinalEnLetras
        {
            get
            {
                return StringUtils.FromDecimalToText(TotalFinalIVAIncl);
            }
        }

        /// <summary>
        /// Chosen only by TipoDocumentoEsDevolucion: returns are credit notes, everything else is
        /// an invoice.
        /// </summary>
        public string TipoDocCFEArgentina
        {
            get
            {
                return ((!TipoDocumentoEsDevolucion) ? "FACTURA" : "NOTA DE CRÉDITO");
            }
        }

        public string SucursalVentaNombre { get; set; }
        public long? IDSucursalVenta { get; set; }
        public EnvioVentaSelectionData EnvioVenta { get; set; }
        public string CanalVenta { get; set; }
        /// <summary>
        /// Read-only alias of CanalVenta.
        /// </summary>
        public string CanalVentaNombre { get { return this.CanalVenta; } }
        public decimal? TarjetaFidelizacionTasaConversionPuntosML { get; set; }
        public decimal? TarjetaFidelizacionTasaConversionMLPuntos { get; set; }
        public decimal? CotizacionUSD { get; set; }
        public DateTime? PeriodoFacturacion { get; set; }
        #endregion


        #endregion Conversion

        #region FacturaLineaData
        public class FacturaLineaSelectionData : EntitySelectionData<FacturaLinea>, IFacturaLinea
        {
            public FacturaSelectionData Factura { get; set; }

            public long IDFactura { get; set; }

            public bool IsVale { get; set; }

            public bool IsValeAutoGenerado { get; set; }

            /// <summary>
            /// Always false for this class; voucher payments are FacturaMedioPagoSelectionData.
            /// </summary>
            public bool IsValeMedioPago { get { return false; } }

            public string NombreProducto { get; set; }

            public long? IDImagenProducto { get; set; }

            public byte[] ThumbnailProducto { get; set; }


            public string CalidadSKU { get; set; }

            private string _Talle;

            /// <summary>
            /// Null stays null. Other values are trimmed, and at most two trailing dashes are
            /// removed: " 42-- " becomes "42". The trim happens only once, so "M -" becomes "M "
            /// with the space kept.
            /// </summary>
            public string Talle
            {
                get { return _Talle; }
                set
                {
                    if (value == null)
                    {
                        _Talle = null;
                        return;
                    }
                    var s = value.Trim();

                    if (s.EndsWith("-"))
                        s = s.Substring(0, s.Length - 1);

                    if (s.EndsWith("-"))
                        s = s.Substring(0, s.Length - 1);

                    _Talle = s;
                }
            }

            public IEnumerable<string> Valores { get; set; }

            public string NombreSKU
            {
                get
                {
                    if (!IsVale)
                    {
                        return SKUEmpresa.GetNombre(CalidadSKU, Valores, Talle == null ? null : Talle.ToString(), EsSaldoSKU);
                    }

                    if (IsValeAutoGenerado)
                    {
                        return NombreProducto + " " + SerieInternaVale + "-" + NumeroInternoVale + ". Ref: " + ID + ". (" + EntitiesFields.Vale_AutoGenerado_Nombre + ")";
                    }

                    return "";

                }
            }

            private string _CodigoSKU;

            /// <summary>
            /// Vouchers always report "VALE". A value assigned while IsVale is true is dropped, and
            /// it stays missing if IsVale later becomes false, so set IsVale after the code.
            /// </summary>
            public string CodigoSKU
            {
                get
                {
                    return !this.IsVale ? _CodigoSKU : "VALE";
                }
                set
                {
                    if (!this.IsVale)
                    {
                        _CodigoSKU = value;
                    }
                }
            }

            public List<CodigoBarraSelectionData> CodigosBarrasAdicionales { get; set; }

            /// <summary>
            /// numero is 1-based and must be at least 1. With no extra barcodes it returns
            /// CodigoSKU. When numero is larger than the number of extras, it returns the last
            /// extra that differs from CodigoSKU, or CodigoSKU if none differs. Otherwise it
            /// returns the extra at numero - 1. For example, two extras and numero 3 take the
            /// fallback.
            /// </summary>
            public string GetCodigoBarrasAdicionales(int numero)
            {
                if (CodigosBarrasAdicionales == null || CodigosBarrasAdicionales.Count == 0)
                    return CodigoSKU;

                if (CodigosBarrasAdicionales.Count < numero)
                {
                    var otros = CodigosBarrasAdicionales.Where(x => x.CodigoBarras.Equals(CodigoSKU) == false).ToList();
                    return otros.Count > 0 ? otros[otros.Count - 1].CodigoBarras : CodigoSKU;
                }
                else
                {
                    return CodigosBarrasAdicionales[numero - 1].CodigoBarras;
                }
            }

            public string SerieInternaVale { get; set; }

            public string CodigoGTIN { get; set; }

            public long NumeroInternoVale { get; set; }

            public double Cantidad { get; set; }

            public decimal TotalLinea { get; set; }

            public bool EsSaldoSKU { get; set; }

            public string TextoLote { get; set; }

            private string _TextoLinea;

            public string TextoLinea
            {
                get
                {
                    if (IsVale)
                    {
                        if (IsValeAutoGenerado)
                        {
                            return NombreProducto + " " + Documento.GetSerieYNumero(SerieInternaVale, NumeroInternoVale) + ". Ref: " + ID + ". (" + EntitiesFields.Vale_AutoGenerado_Nombre + ")";
                        }
                        else
                        {
                            return NombreProducto + " " + Documento.GetSerieYNumero(SerieInternaVale, NumeroInternoVale) + ". Ref:" + ID;
                        }
                    }
                    else
                    {
                        return _TextoLinea;
                    }
                }
                set
                {
                    _TextoLinea = value;
                }
            }

            public decimal PrecioUnitario { get; set; }

            /// <summary>
            /// Derived from the pre-tax price and rate. The setter throws
            /// ErrorDeProgramacionException, so only PrecioUnitario and Impuesto can be assigned.
            /// </summary>
            public decimal PrecioUnitarioImpuestoInc
            {
                get
                {
                    return PrecioUnitario + MontoImpuesto;
                }
                set
                {
                    throw new ErrorDeProgramacionException("no se puede llamar al set de PrecioUnitarioImpuestoInc en FacturaLineaSelectionData");
                }
            }


            /// <summary>
            /// Tax on one unit: price 100 at rate 22 gives 22.
            /// </summary>
            decimal MontoImpuesto
            {
                get
                {
                    return PrecioUnitario * (Impuesto / 100);
                }
            }

            /// <summary>
            /// Unit price with tax times quantity: (100 + 22) * 2 = 244.
            /// </summary>
            public decimal PrecioLineaImpuestoInc
            {
                get
                {
                    return decimal.Multiply(PrecioUnitario + MontoImpuesto, (decimal)Cantidad);
                }
            }

            public decimal ImporteLinea
            {
                get
                {
                    return decimal.Multiply(PrecioUnitario, (decimal)Cantidad);
                }
            }

            /// <summary>
            /// Pre-tax line amount reduced by the combined discount percentage: 200 with a combined
            /// 10 gives 180.
            /// </summary>
            public decimal ImporteLineaDescIncludios
            {
                get
                {
                    return decimal.Multiply(ImporteLinea, (1 - DescuentoUsuarioYPromoReglas / 100));
                }
            }

            public decimal Descuento { get; set; }

            public Double DescuentoPromoReglas { get; set; }

            public long? IDFacturaOrigenVenta { get; set; }

            public bool CambiarPrecio { get; set; }

            public bool CambiarDescripcion { get; set; }

            public Decimal Impuesto { get; set; }

            public Decimal ImpuestoInterno { get; set; }

            public int Index { get; set; }

            public DateTime? ValeVencimiento { get; set; }

            public string ValeMonedaNombre { get; set; }

            public string ValeMonedaSimbolo { get; set; }

            public ModoImpresion ValeModoImpersion { get; set; }


            public int ValeModoImpresionInt
            {
                get
                {
                    return (int)ValeModoImpersion;
                }
            }

            /// <summary>
            /// Taken from the parent Factura, or "" when none is linked. Lines built by the
            /// conversion have no parent, so they return "".
            /// </summary>
            public string MonedaSimbolo
            {
                get
                {
                    if (this.Factura != null)
                    {
                        return Factura.MonedaSimbolo;
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            public string ValeComentarios { get; set; }

            /// <summary>
            /// Tax already included in TotalLinea: 122 at rate 22 gives 122 - 122 / 1.22 = 22. Rate
            /// 0 returns 0 without dividing.
            /// </summary>
            public decimal TotalImpuesto
            {
                get
                {
                    if (this.Impuesto == 0.0M)
                    {
                        return 0.0M;
                    }
                    else
                        return TotalLinea - (TotalLinea / (decimal)((1.0M + ((Impuesto) / 100.0M))));
                }
            }

            public decimal DescuentoUsuarioYPromoReglas
            {
                get
                {
                    return MileLio.Entities.Factura.MultipicarDescuentos(this.Descuento, (decimal)DescuentoPromoReglas);
                }
            }

            public double FactorPuntosGeneradosPromociones { get; set; }

            /// <summary>
            /// Debug text with total rounded to 4 decimals and tax to 2.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} Tot: ${1:N2} IVA:({2:N0}%) {3:N2}", CodigoSKU, Math.Round(TotalLinea, 4), Impuesto, Math.Round(TotalImpuesto, 2));
            }

            public string Comentario { get; set; }

            public string CodigoEscaneado { get; set; }

            public string CodigoInternoProducto { get; set; }

            public string CodigoProducto
            {
                get
                {
                    return CodigoInternoProducto;
                }
            }

            public long? IDSKUEmpresa { get; set; }

            public double Descuento3 { get; set; }

            public string CodigoImpuesto { get; set; }

            public string CodigoRubroShopping { get; set; }
        }

        /// <summary>
        /// Plain data for one payment term of the invoice; FormaPago uses TerminoPagoNombre when
        /// there are no payments.
        /// </summary>
        public class FacturaTerminoPagoSelectionData : EntitySelectionData<FacturaTerminoPago>, IFacturaTerminoPago
        {
            public FacturaSelectionData Factura { get; set; }

            public long IDFactura { get; set; }

            public decimal Monto { get; set; }

            public long IDTerminoPago { get; set; }

            public string TerminoPagoCodigo { get; set; }

            public string TerminoPagoNombre { get; set; }

            public long IDMoneda { get; set; }

            public string MonedaNombre { get; set; }

            public string MonedaSimbolo { get; set; }

            public string Descripcion { get; set; }

            public decimal ValorCotizacion { get; set; }
        }

        /// <summary>
        /// A payment, and also an IFacturaLinea so voucher payments can join line lists and sums.
        /// Line-only members return fixed values, and most of their setters throw
        /// ErrorDeProgramacionException. IsValeAutoGenerado silently ignores assignments.
        /// TotalLinea comes from PrecioUnitario, Impuesto and Cantidad, not from Monto.
        /// </summary>
        public class FacturaMedioPagoSelectionData
            : EntitySelectionData<FacturaMedioPago>, IFacturaLinea, IFacturaMedioPago
        {
            public FacturaSelectionData Factura { get; set; }

            public long IDFactura { get; set; }

            public TipoMPago TipoMedioPago { get; set; }

            public string Moneda { get; set; }

            public string MonedaCodigo { get; set; }

            public decimal Monto { get; set; }

            public string Detalle { get; set; }

            /// <summary>
            /// Voucher cancellation text built from labels, ValeID and Detalle.
            /// </summary>
            public string TextoLinea
            {
                get
                {
                    return "(" + EntitiesFields.Vale_MedioPago_Cancelacion + ") " + EntitiesFields.Property_ReferenciaShort + ": " + this.ValeID + " Nro.: " + Detalle;
                }
            }

            public string TextoLote
            {
                get
                {
                    return null;
                }
            }

            public string Comentario
            {
                get { return null; }
            }

            /// <summary>
            /// Voucher status here depends on a positive ValeID, while LineasReales and
            /// MediosPagoVale pick vouchers by TipoMedioPago.
            /// </summary>
            public bool IsVale
            {
                get
                {
                    return IsValeMedioPago;
                }
            }

            public bool IsValeMedioPago
            {
                get
                {
                    return ValeID > 0;
                }
            }

            /// <summary>
            /// Always false; assignments are accepted and discarded so interface callers do not
            /// fail.
            /// </summary>
            public bool IsValeAutoGenerado
            {
                get
                {
                    return false;
                }
                set
                {

                }
            }

            public string CodigoGTIN { get; set; }

            public long ValeID { get; set; }

            public decimal PrecioUnitario { get; set; }

            public decimal PrecioUnitarioImpuestoInc { get; set; }

            public Decimal Impuesto { get; set; }

            decimal MontoImpuesto
            {
                get
                {
                    return PrecioUnitario * (Impuesto / 100);
                }

            }

            /// <summary>
            /// The sign that turns a voucher payment into a line. It gives +1 only for a voucher
            /// payment with negative Monto and -1 in every other case, so a normal voucher payment
            /// subtracts from line sums.
            /// </summary>
            public double Cantidad
            {
                get
                {
                    if (this.IsValeMedioPago && this.Monto < 0.0M)
                    {
                        return 1.0;
                    }
                    else
                    {
                        return -1.0;
                    }
                }
                set
                {
                    throw new ErrorDeProgramacionException(string.Format("No se puede llamar al Set {0} de FacturaMedioPago.", "Cantidad"));
                }
            }

            /// <summary>
            /// A payment carries no line discount: 0 is returned and setting it throws.
            /// </summary>
            public decimal Descuento
            {
                get
                {
                    return 0.0M;
                }
                set
                {
                    throw new ErrorDeProgramacionException(string.Format("No se puede llamar al Set {0} de FacturaMedioPago.", "Descuento"));
                }
            }

            public Double DescuentoPromoReglas
            {
                get
                {
                    return 0.0;
                }
                set
                {
                    throw new ErrorDeProgramacionException(string.Format("No se puede llamar al Set {0} de FacturaMedioPago.", "DescuentoPromoReglas"));
                }
            }

            public decimal PrecioLineaImpuestoInc
            {
                get
                {
                    return decimal.Multiply(PrecioUnitario + MontoImpuesto, (decimal)Cantidad);
                }
            }

            public decimal ImporteLinea
            {
                get
                {
                    return decimal.Multiply(PrecioUnitario, (decimal)Cantidad);
                }
            }

            public decimal ImporteLineaDescIncludios
            {
                get
                {
                    return ImporteLinea;
                }
            }

            /// <summary>
            /// Line total derived from price, tax and Cantidad: PrecioUnitario 100 at rate 22 with
            /// positive Monto gives (100 + 22) * -1 = -122.
            /// </summary>
            public decimal TotalLinea
            {
                get
                {
                    return PrecioLineaImpuestoInc;
                }
                set
                {
                    throw new ErrorDeProgramacionException(string.Format("No se puede llamar al Set {0} de FacturaMedioPago.", "TotalLinea"));
                }
            }


            /// <summary>
            /// Payments have no source sale; null is returned and setting it throws.
            /// </summary>
            public long? IDFacturaOrigenVenta
            {
                get
                {
                    return null;
                }
                set
                {
                    throw new ErrorDeProgramacionException(string.Format("No se puede llamar al Set {0} de FacturaMedioPago.", "IDFacturaOrigenVenta"));
                }
            }

            public int Index { get; set; }

            public bool CambiarPrecio
            {
                get
                {
                    return false;
                }
            }

            public bool CambiarDescripcion
            {
                get
                {
                    return false;
                }
            }

            public bool EsTarjetaCredito
            {
                get { return this.TipoMedioPago == TipoMPago.TarjetaCredito; }
            }

            public bool EsTarjetaFidelizacion
            {
                get { return this.TipoMedioPago == TipoMPago.TarjetaFidelizacion; }
            }

            public string Descripcion { get { return Detalle; } }

            public decimal ValorCotizacion { get; set; }

            public string TipoMedioPagoDesc { get; set; }

            public string TipoMedioPagoCodigo { get; set; }

            public string MonedaSimbolo { get; set; }

            public string NroTarjetaCredito { get; set; }

            public bool? TarjetaCreditoAutorizacionExterna { get; set; }

            public bool? TarjetaCreditoAutorizacionManual { get; set; }

            public decimal? TarjetaCreditoMontoInteres { get; set; }

            /// <summary>
            /// Voucher type text, only for credit cards, from the external and manual authorization
            /// flags via FacturaMedioPago.GetTipoVoucherTC; "" for other types.
            /// </summary>
            public string TipoAutorizacion
            {
                get
                {
                    if (this.TipoMedioPago == TipoMPago.TarjetaCredito)
                    {
                        return FacturaMedioPago.GetTipoVoucherTC(this.TarjetaCreditoAutorizacionExterna, this.TarjetaCreditoAutorizacionManual);
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            public string NroAutorizacion { get; set; }

            public string Lote { get; set; }

            public string NroDocumentoIdentidadCliente { get; set; }

            public string TitularTarjeta { get; set; }

            public string NumeroTicket { get; set; }

            public string TarjetaNombre { get; set; }


            public string TarjetaCreditoCodigo { get; set; }

            public string TarjetaCreditoCodComercio { get; set; }

            public int CuotasPlan { get; set; }

            public String Talle { get; set; }

            /// <summary>
            /// "VALE" for voucher payments (positive ValeID), "N/A" otherwise. CodigoProducto uses
            /// the same rule.
            /// </summary>
            public string CodigoSKU
            {
                get
                {
                    if (this.IsValeMedioPago)
                    {
                        return "VALE";
                    }
                    else
                    {
                        return "N/A";
                    }
                }
            }

            public string NombreProducto { get; set; }

            public string CodigoProducto
            {
                get
                {
                    if (this.IsValeMedioPago)
                    {
                        return "VALE";
                    }
                    else
                    {
                        return "N/A";
                    }
                }
            }

            public int TarjetaCreditoCuotas
            {
                get { return this.CuotasPlan; }
            }

           

            public TipoMPago TipoMPago
            {
                get { return TipoMedioPago; }
            }

            /// <summary>
            /// Same extraction as product lines, applied to a usually negative TotalLinea: -122 at
            /// 22 gives -22, so voucher tax also subtracts.
            /// </summary>
            public decimal TotalImpuesto
            {
                get
                {
                    if (this.Impuesto == 0.0M)
                    {
                        return 0.0M;
                    }
                    else
                        return TotalLinea - (TotalLinea / (decimal)((1.0M + ((Impuesto) / 100.0M))));
                }
            }

            public decimal DescuentoUsuarioYPromoReglas
            {
                get
                {
                    return MileLio.Entities.Factura.MultipicarDescuentos(this.Descuento, (decimal)DescuentoPromoReglas);
                }
            }

            /// <summary>
            /// Fixed factor of 1.0 for every payment.
            /// </summary>
            public double FactorPuntosGeneradosPromociones
            {
                get
                {
                    return 1.0;
                }
            }

            public override string ToString()
            {
                return string.Format("Medio Pago {0} Tot: ${1} IVA:({2}%) {3}", CodigoSKU, TotalLinea, Impuesto, TotalImpuesto);
            }

            public bool TarjetaCreditoEsDebito { get; set; }

            public DateTime FechaCreacion { get; set; }

            /// <summary>
            /// Fixed tax code for every payment, whatever its rate.
            /// </summary>
            public string CodigoImpuesto
            {
                get
                {
                    return "EMPRESA_DEFAULT";
                }
            }


            public string CodigoRubroShopping { get; set; }

            /// <summary>
            /// Ignores numero and always returns CodigoSKU.
            /// </summary>
            public string GetCodigoBarrasAdicionales(int numero)
            {
                return CodigoSKU;
            }
        }

        #endregion

        /// <summary>General document type the electronic signer sends (invoice or credit note).</summary>
        public enum TipoDocumento { Factura = 1, NotaCredito = 2 }

        /// <summary>Document type by receiver: 1 with a tax registration number, 3 without.</summary>
        public enum SubTipoDocumento { eFactura = 1, eTicket = 3 }
    }
}
