using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Crea la información para imprimir el arqueo de cierre de caja
        /// </summary>
        /// <param name="arqueoID">ID del arqueo a imprimir</param>
        public CierreDeCajaData CreateCierreCajaDataForPrintArqueo(EntityID<ArqueoCaja> arqueoID)
        {
            // The ID wrapper is required; only its ID value is used to find the arqueo.
            if (arqueoID == null) { throw new System.ArgumentNullException("arqueoID"); }
            //Preload Monedas and Tipos de Medio de Pago
            Context.EmptyMonedaSet.ToList();
            // Loading every currency and payment-type entity into the context lets navigation
            // properties such as vArq.Moneda and valorArqueo.TipoMedioPago resolve from already
            // tracked entities later on, without a separate load per value.
            Context.EmptyTipoMedioPagoSet.ToList();
            //Obtengo el Arqueo
            ArqueoCaja arqueo = Context.ArqueoCajaSet
                .Include(x => x.Valores)
                .Include(x => x.AperturaCaja)
                .Include(x => x.AperturaCaja.Valores)
                .FirstOrDefault(x => x.IDArqueoCaja == arqueoID.ID);
            // Loads the payment plan and credit card behind the count's values, so that
            // TarjetaNombre can be read when valoresArqueados is built further down.
            Context.LoadPropertiesIfNull(arqueo, x => x.Valores.ToList()[0].PlanPagos.TarjetaCredito);
            // An unknown ID ends here with EntityNotFoundException naming the ArqueoCaja type and
            // the requested ID.
            if (arqueo == null) { throw new EntityNotFoundException(typeof(ArqueoCaja), arqueoID.ID); }
            // The caja's POS list loaded below is needed to build idsPosCaja for the voided-form
            // query.
            Context.LoadPropertiesIfNull(arqueo.AperturaCaja, x => x.Usuario.Empleado);
            Context.LoadPropertiesIfNull(arqueo, x => x.Caja.Sucursal);
            Context.LoadPropertiesIfNull(arqueo, x => x.Caja.POSs);
            //Obtengo Movimientos Caja.
            List<VW_Movimientos_Caja> movimientosCaja = new List<VW_Movimientos_Caja>();

            // An opening count takes its movements straight from the view: only those tied to
            // itself as opening and dated no later than the count itself.
            if (arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA)
            {
                //En el solo vienen estos movimientos.
                movimientosCaja = Context.VW_Movimientos_Caja.Where(x => x.ID_Arqueo_Apertura == arqueo.ID && x.Fecha_Hora <= arqueo.Fecha).ToList();
            }
            else
            {
                // Every other kind of count reads the movements of its related opening through the
                // shared filter method, with only the opening ID given as a filter.
                movimientosCaja = GetMovimientosCajaByFilter(null, null, null, null, null, null, null, arqueo.AperturaCaja.GetEntityID(), true);
                if (arqueo.TipoArqueo == TipoArqueo.VISTO || arqueo.TipoArqueo == TipoArqueo.VISTO)
                {
                    // For VISTO counts the list is cut at the count's own timestamp, so later
                    // movements of the same opening are left out; closing counts keep them all.
                    movimientosCaja = movimientosCaja.Where(x => x.Fecha_Hora <= arqueo.Fecha).ToList();
                }
                //Modificación para agregar los recibos de anulación de documento.
                long[] idsPosCaja = arqueo.Caja.POSs.Select(x => x.IDPOS).ToArray();
                // Voided forms of this opening, on POS devices of this caja, become synthetic "AN"
                // rows in group "2 - Recaudado". The void reason is shown as the payment-method
                // name, and the original pre-printed series and number are kept.
                Context.EmptyAnulacionFormularioSet
                    .Include(x => x.MotivoReimpresionDocumento)
                    .Where(x => x.IDArqueoApertura == arqueo.AperturaCaja.ID && idsPosCaja.Contains(x.IDPOS)).ToList()
                    .ForEach(x => movimientosCaja.Add(new VW_Movimientos_Caja
                        {
                            Fecha_Hora = x.FechaHora,
                            Descripcion = x.Comentario,
                            Tipo_Medio_Pago_Nombre = x.MotivoReimpresionDocumento.Motivo,
                            Tipo_Mov_Caja_Codigo = "AN",
                            Tipo_Mov_Caja_Nombre = "ANULACION",
                            Numero_Pre_Imp = x.NumeroPreImpOriginal,
                            Serie_Pre_Imp = x.SeriePreImpOriginal,
                            ReportGroup = "2 - Recaudado",
                        }));
                //Modificación para agregar los Vales auto generados.
                var valeTickets = Context.EmptyFacturaSet
                    .Where(x => x.IDArqueoApertura == arqueo.IDAperturaCaja && x.ValeAutoGenerado != null)
                    .Select(x => new
                        {
                            Monto = x.ValeAutoGenerado.MontoIVAInc,
                            MonedaSimbolo = x.ValeAutoGenerado.Moneda.Simbolo,
                            TipoDoc = x.ValeAutoGenerado.TipoDocumento.Nombre,
                            FechaHora = x.FechaDocumento,
                            Descripcion = x.ValeAutoGenerado.Comentarios,
                            SerieInterna = x.ValeAutoGenerado.SerieInterna,
                            NumeroInterno = x.ValeAutoGenerado.NumeroInterno,
                            NumeroPreImp = x.Formularios.Take(1).Select(y => y.NumeroPreImp).FirstOrDefault(),
                            SeriePreImp = x.Formularios.Take(1).Select(y => y.SeriePreImp).FirstOrDefault()
                        })
                    .ToList();
                // First() throws if no payment type of kind Vale exists, so that type must be
                // configured for any non-opening count.
                string tipoMPValeNombre = Context.EmptyTipoMedioPagoSet.Where(x => x.tMedioPago == (int)TipoMPago.Vale).Select(x => x.Nombre).First();
                valeTickets.ForEach(x => movimientosCaja.Add(new VW_Movimientos_Caja
                    {
                        Fecha_Hora = x.FechaHora,
                        Descripcion = "{0} {1:0,0.00}".FormatString(x.MonedaSimbolo, x.Monto),
                        Tipo_Medio_Pago_Nombre = tipoMPValeNombre,
                        Tipo_Mov_Caja_Codigo = "VALEAUTO",
                        Tipo_Mov_Caja_Nombre = "AUTOGENERADO",
                        Tipo_Documento_Nombre = x.TipoDoc,
                        Documento_Numero = x.NumeroInterno,
                        Documento_Serie = x.SerieInterna,
                        Numero_Pre_Imp = x.NumeroPreImp,
                        Serie_Pre_Imp = x.SeriePreImp,
                        ReportGroup = "2 - Recaudado",
                    }));
            }

            // These lists stay empty unless the count is a closing one, and are passed to the
            // model either way.
            List<CierreCajaControlFormularioData> controlFormularios = new List<CierreCajaControlFormularioData>();
            List<CierreCajaResumenIVAData> resumenIVA = new List<CierreCajaResumenIVAData>();
            List<CierreCajaResumenVentaData> resumenVentaCredito = new List<CierreCajaResumenVentaData>();
            List<CierreCajaResumenVentaData> resumenVentaContado = new List<CierreCajaResumenVentaData>();
            List<CierreCajaResumenVentaData> resumenRecibos = new List<CierreCajaResumenVentaData>();
            // Currency entities keyed by IDMoneda; every invoice or receipt currency used below
            // must be present here or the indexer throws.
            var monedas = Context.EmptyMonedaSet.ToDictionary(x => x.IDMoneda);
            //Se completa con la información de los documentos si es cierre
            if (arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
            {
                // All form numerators and document types are loaded into memory once and searched
                // in the loop, instead of queried per group.
                List<FormularioNumerador> formularios = Context.EmptyFormularioNumeradorSet.ToList();
                List<TipoDocumento> tiposDoc = Context.EmptyTipoDocumentoSet.ToList();
                // Form-control rows of this opening that carry a pre-printed number greater than
                // zero, grouped per form.
                foreach (var form in Context.VWControlFormulariosSet
                                  .Where(x => x.ID_Apertura_Caja == arqueo.AperturaCaja.ID)
                                  .Where(x => x.NumeroPreImpreso > 0)
                                  .ToList()
                                  .GroupBy(x => x.IDFormulario))
                {
                    // Groups whose form ID has no matching numerator are skipped entirely, and no
                    // summary rows are produced for them.
                    var f = formularios.Where(x => x.ID == form.Key).FirstOrDefault();
                    if (f != null)
                    {
                        ///Filtro por Formularios
                        var formsXFormulario = form.OrderBy(x => x.SerieYNumeroPreImpreso).ToList();
                        // Sorting by the combined pre-printed series and number makes the first
                        // and last element the printed range of this form, e.g. rows A-101, A-102,
                        // A-107 give A-101 to A-107.
                        var firstForm = formsXFormulario.First();
                        var lastForm = formsXFormulario.Last();
                        var cRow = new CierreCajaControlFormularioData()
                        {
                            Formulario = f.Nombre,
                            FirstSerie = firstForm.SeriePreImpresa,
                            FirstNumero = firstForm.NumeroPreImpreso,
                            LastSerie = lastForm.SeriePreImpresa,
                            LastNumero = lastForm.NumeroPreImpreso
                        };
                        //Filtro Anulados
                        var formsXDoctoAnulados = new CierreCajaControlFormularioDataTipoDoc
                            {
                                TipoDocumento = "ANULADOS",
                                Vias = 1,
                                SerieDesde = "---",
                                SerieHasta = "---",
                                TotalDocumentos = formsXFormulario.Where(x => x.TipoRegistro == TipoRegistroControl.Anulado).Count()
                            };
                        // The "ANULADOS" row always comes first in the form's document list. It
                        // counts rows marked Anulado, with "---" in place of a series range.
                        cRow.Documentos.Add(formsXDoctoAnulados);
                        //Filtro por Tipo de Documento
                        foreach (var formTipoDoc in form.GroupBy(x => x.IDTipoDocumento))
                        {
                            // Document-type groups with no matching TipoDocumento are left out of
                            // the form's rows.
                            var tDoc = tiposDoc.Where(x => x.ID == formTipoDoc.Key).FirstOrDefault();
                            if (tDoc != null)
                            {
                                // The internal range spans every row of the type, but
                                // TotalDocumentos counts only Generado and AnuladoDesdeGenerado
                                // rows. For example, rows 10 to 15 with one plain Anulado show 10
                                // to 15 and a total of 5.
                                var formsXTDoc = formTipoDoc.OrderBy(x => x.SerieYNumeroInterno).ToList();
                                var firstFormTipoDoc = formsXTDoc.First();
                                var lastFormTipoDoc = formsXTDoc.Last();
                                cRow.Documentos.Add(new CierreCajaControlFormularioDataTipoDoc
                                {
                                    TipoDocumento = tDoc.Nombre,
                                    Vias = tDoc.CantViasImprimir,
                                    SerieDesde = firstFormTipoDoc.SerieInterna,
                                    NumeroDesde = firstFormTipoDoc.NumeroInterno,
                                    SerieHasta = lastFormTipoDoc.SerieInterna,
                                    NumeroHasta = lastFormTipoDoc.NumeroInterno,
                                    TotalDocumentos = formsXTDoc
                                        .Where(x => x.TipoRegistro == TipoRegistroControl.Generado || x.TipoRegistro == TipoRegistroControl.AnuladoDesdeGenerado)
                                        .Count()
                                });
                            }
                        }
                        // The VAT and sales summaries below are computed inside this per-form
                        // loop, and each pass assigns them again from the same opening's invoices.
                        controlFormularios.Add(cRow);

                        /*******************'  REPORTE IVA  *******************/
                        double tasaIVA = Context.EmptyImpuestoSet.Where(x => x.IDImpuesto == Empresa.IDImpuestoIVA).Select(x => x.Tasa).First();
                        // Non-suspended invoices of the opening, reduced to the fields needed for
                        // the sums below.
                        var facturasDelArqueo = Context.EmptyFacturaSet.Where(x => x.IDArqueoApertura == arqueo.IDAperturaCaja && !x.Suspendida)
                                        .Select(x => new
                                            {
                                                x.TotalImpuestos,
                                                x.TotalFinalIVAIncl,
                                                x.IDMoneda,
                                                x.TipoDocumento.EsDevolucion,
                                                x.TipoDocumento.EsContado
                                            })
                                        .ToList();
                        // Per currency, returns count negatively. An invoice of 122 with 22 tax
                        // adds 100 gravada and 22 IVA, while a return with the same figures
                        // subtracts them. x.Key.Value requires every invoice to carry a currency.
                        resumenIVA = facturasDelArqueo.GroupBy(x => x.IDMoneda)
                            .Select(x => new CierreCajaResumenIVAData
                                {
                                    Moneda = monedas[x.Key.Value],
                                    Tasa = (decimal)tasaIVA,
                                    VentaGravada = x.Sum(y => (y.TotalFinalIVAIncl - y.TotalImpuestos) * (y.EsDevolucion ? -1 : 1)),
                                    IVA = x.Sum(y => y.TotalImpuestos * (y.EsDevolucion ? -1 : 1))
                                })
                            .ToList();
                        // If any currency's IVA differs from VentaGravada times the rate by more
                        // than one unit, the whole VAT summary is emptied. With a rate of 22 and
                        // gravada 1000, IVA 220.5 is kept, while IVA 222 (difference 2) clears it.
                        if (resumenIVA.Any(x => System.Math.Abs(x.VentaGravada * (x.Tasa / 100) - x.IVA) > decimal.One))
                        {
                            // This clears the VAT summary only; the credit and cash summaries
                            // below are still filled.
                            resumenIVA = new List<CierreCajaResumenIVAData>();
                        }
                        /*******************'  REPORTE VENTAS CREDITO  *******************/
                        resumenVentaCredito = facturasDelArqueo.Where(x => !x.EsContado).GroupBy(x => x.IDMoneda)
                            .Select(x => new CierreCajaResumenVentaData
                                {
                                    Moneda = monedas[x.Key.Value],
                                    Tasa = (decimal)tasaIVA,
                                    VentaGravada = x.Sum(y => (y.TotalFinalIVAIncl - y.TotalImpuestos) * (y.EsDevolucion ? -1 : 1)),
                                    IVA = x.Sum(y => y.TotalImpuestos * (y.EsDevolucion ? -1 : 1))
                                })
                            .ToList();
                        /*******************'  REPORTE VENTAS CONTADO  *******************/
                        resumenVentaContado = facturasDelArqueo.Where(x => x.EsContado).GroupBy(x => x.IDMoneda)
                            .Select(x => new CierreCajaResumenVentaData
                                {
                                    Moneda = monedas[x.Key.Value],
                                    Tasa = (decimal)tasaIVA,
                                    VentaGravada = x.Sum(y => (y.TotalFinalIVAIncl - y.TotalImpuestos) * (y.EsDevolucion ? -1 : 1)),
                                    IVA = x.Sum(y => y.TotalImpuestos * (y.EsDevolucion ? -1 : 1))
                                })
                            .ToList();
                    }
                }
                /*******************'  REPORTE RECIBOS  *******************/
                //Recibos
                resumenRecibos = Context.EmptyReciboSet.Where(x => x.IDArqueoApertura == arqueo.IDAperturaCaja)
                        .Select(x => new { x.MontoTotal, x.IDMoneda }).ToList()
                        .GroupBy(x => x.IDMoneda)
                        .Select(x => new CierreCajaResumenVentaData
                            {
                                Moneda = monedas[x.Key.Value],
                                Tasa = decimal.Zero,
                                VentaGravada = x.Sum(y => y.MontoTotal),
                                IVA = decimal.Zero
                            })
                        .ToList();
            }
            //Se Carga el modelo
            CierreDeCajaData ret = new CierreDeCajaData();
            // The model carries the entity itself, not a copy, with the includes and loads made
            // above.
            ret.CierreActual = arqueo;
            ret.AperturaActual = arqueo.AperturaCaja;
            ret.Movimientos = movimientosCaja;
            ret.ControlFormulatrios = controlFormularios;
            ret.ResumenIVA = resumenIVA;
            // The local currency comes from a configuration manager built on the same context,
            // user, company and branch.
            ret.MonedaLocal = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetMonedaLocal();
            // The label converter is called with null target type, parameter and culture, so only
            // the enum value drives the text.
            ret.TipoArqueoTxt = ((MileLio.Commons.Utils.TipoArqueoLabelConverter)new MileLio.Commons.Utils.TipoArqueoLabelConverter()).Convert(
                arqueo.TipoArqueo,
                null,
                null,
                null
                ).ToString();
            // The two flags are mutually exclusive, and both are false for VISTO counts.
            ret.IsApertura = arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA;
            ret.IsCierre = arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA;
            ret.ResumenVentaCredito = resumenVentaCredito;
            ret.ResumenVentaContado = resumenVentaContado;
            ret.ResumenRecibos = resumenRecibos;
            // The previous count's label is set only when there is an opening to read it from;
            // otherwise TipoArqueoAntTxt keeps its default.
            if (arqueo.AperturaCaja != null)
            {
                ret.TipoArqueoAntTxt = ((MileLio.Commons.Utils.TipoArqueoLabelConverter)new MileLio.Commons.Utils.TipoArqueoLabelConverter()).Convert(
                                            arqueo.AperturaCaja.TipoArqueo,
                                            null,
                                            null,
                                            null
                                            ).ToString();
            }
            // The branch comes from the loaded caja's Sucursal reference when available. Otherwise
            // the caja ID is read from the arqueo and its IDSucursal is queried.
            long idSucursal = 0;
            if (arqueo.Caja != null && IDsHelper.ReferenceNulleableID(arqueo.Caja, x => x.Sucursal).HasValue)
            {
                idSucursal = IDsHelper.ReferenceID(arqueo.Caja, x => x.Sucursal);
            }
            else
            {
                long? idCaja = IDsHelper.ReferenceNulleableID(arqueo, x => x.Caja);
                // A count with no caja at all cannot resolve a branch, so this throws
                // ArgumentNullException.
                if (!idCaja.HasValue) { throw new System.ArgumentNullException("arqueo.Caja"); }
                idSucursal = Context.EmptyCajaSet.Where(x => x.IDCaja == idCaja).Select(x => x.IDSucursal).First();
            }
            // Exchange rates of that branch at the count's date; this list is also extended below
            // for currencies without a rate.
            ret.Cotizaciones = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetCotizaciones(idSucursal, arqueo.Fecha);
            List<CierreDeCajaValorArqueado> valoresArqueados = new List<CierreDeCajaValorArqueado>();
            // Each counted value maps to one report row: MontoTeorico as Recaudado and MontoReal
            // as Rendido. The card name is null when the value has no payment plan.
            foreach (var vArq in arqueo.Valores)
            {
                valoresArqueados.Add(new CierreDeCajaValorArqueado
                {
                    Moneda = vArq.Moneda.Nombre,
                    Diferencia = vArq.Diferencia,
                    DiferenciaML = vArq.DiferenciaML,
                    Recaudado = vArq.MontoTeorico,
                    Rendido = vArq.MontoReal,
                    RendidoML = vArq.MontoRealML,
                    NombreValorArqueo = vArq.Nombre,
                    TarjetaNombre = vArq.PlanPagos == null ? null : vArq.PlanPagos.TarjetaCredito.Nombre
                });
            }
            #region Modificacion para sacar las movimientos de caja que salieron de la apertura de caja
            // For counts other than openings, the opening's values are shown as movements and
            // taken out of the collected amounts.
            if (arqueo.AperturaCaja != null && arqueo.TipoArqueo != TipoArqueo.APERTURA_CAJA)
            {
                // Loads the opening values' payment plans and cards, so that TarjetaNombre can be
                // read for them below.
                Context.LoadPropertiesIfNull(arqueo, x => x.AperturaCaja.Valores.ToList()[0].PlanPagos.TarjetaCredito);
                foreach (var valorArqueo in arqueo.AperturaCaja.Valores)
                {
                    // A currency with no rate for that date gets a 1:1 rate. It is also appended
                    // to ret.Cotizaciones, so the report lists it and the movement gets Cotizacion
                    // 1.
                    MonedaCotizacion cotiz = ret.Cotizaciones.Where(x => x.IDMoneda == valorArqueo.IDMoneda).FirstOrDefault();
                    if (cotiz == null)
                    {
                        cotiz = new MonedaCotizacion { Moneda = valorArqueo.Moneda, Compra = 1, Venta = 1 };
                        ret.Cotizaciones.Add(cotiz);
                    }
                    // Opening values without a payment type appear as "Comprobante" with medio de
                    // pago -1, so they cannot match the Vale rule in the grouping loop below.
                    movimientosCaja.Add(new VW_Movimientos_Caja
                        {
                            Moneda = valorArqueo.Moneda.Nombre,
                            Moneda_Simbolo = valorArqueo.Moneda.Simbolo,
                            ID_Moneda = valorArqueo.Moneda.IDMoneda,
                            Monto = valorArqueo.MontoReal,
                            Fecha_Hora = valorArqueo.ArqueoCaja.Fecha,
                            Tipo_Medio_Pago_Nombre = valorArqueo.TipoMedioPago != null ? valorArqueo.TipoMedioPago.Nombre : "Comprobante",
                            Tipo_Medio_Pago_Medio_Pago = valorArqueo.TipoMedioPago != null ? (int)valorArqueo.TipoMedioPago.TipoMPago : -1,
                            Descripcion = valorArqueo.ArqueoCaja.Comentarios,
                            Tipo_Mov_Caja_Codigo = "AP",
                            Tipo_Mov_Caja_Nombre = "Apertura",
                            Cotizacion = cotiz.Compra,
                            ReportGroup = "1 - Apertura"
                        });
                    #region Modificación para setear en 0 el recaudado de apertura. O en otras palabras es una REPOSICIÓN
                    // Opening values are matched to counted values by currency name and value
                    // name; the first match wins.
                    var valorArqueado = valoresArqueados.Where(x =>
                            x.Moneda == valorArqueo.Moneda.Nombre &&
                            x.NombreValorArqueo == valorArqueo.Nombre)
                            .FirstOrDefault();
                    // With no matching counted row, a row is added that holds only the opening
                    // amount, as a negative Recaudado with zero differences.
                    if (valorArqueado == null)
                    {
                        valorArqueado = new CierreDeCajaValorArqueado
                        {
                            Moneda = valorArqueo.Moneda.Nombre,
                            NombreValorArqueo = valorArqueo.Nombre,
                            RendidoApertura = valorArqueo.MontoReal,
                            Recaudado = -valorArqueo.MontoReal,
                            Diferencia = 0,
                            DiferenciaML = 0,
                            TarjetaNombre = valorArqueo.PlanPagos == null ? null : valorArqueo.PlanPagos.TarjetaCredito.Nombre
                        };
                        valoresArqueados.Add(valorArqueado);
                    }
                    else
                    {
                        // For example, 1500 collected in pesos with 500 rendered at opening
                        // becomes Recaudado 1000 and RendidoApertura 500.
                        valorArqueado.Recaudado -= valorArqueo.MontoReal;
                        valorArqueado.RendidoApertura += valorArqueo.MontoReal;
                    }
                    #endregion
                }
            }
            #region Actualizo ReportGroup para que salgan como corresponde en el reporte.
            // The rules apply in order and the first match wins: remittance, cash difference,
            // voucher, manual, then card. The branches can overwrite groups set earlier, such as
            // "1 - Apertura" on a voucher-type opening value.
            foreach (var mov in movimientosCaja)
            {
                if (mov.Tipo_Mov_Caja_Codigo == TipoMovimientoCaja_REMESA)
                {
                    mov.ReportGroup = "4 - Remesas";
                }
                else if (mov.Tipo_Mov_Caja_Codigo == TipoMovimientoCaja_DIF_CAJA)
                {
                    mov.ReportGroup = "5 - Diferencias de Caja";
                }
                else if (mov.Tipo_Medio_Pago_Medio_Pago == (int)TipoMPago.Vale)
                {
                    mov.ReportGroup = "2.1 - Vales Recibidos";
                }
                else if (mov.Manual)
                {
                    mov.ReportGroup = "3 - Otros Movimientos";
                }
                else if (!string.IsNullOrWhiteSpace(mov.Tarjeta_Credito))
                {
                    // A card movement whose authorization flags match none of the three cases
                    // keeps the group it already had, or falls to the default below.
                    if (mov.TarjetaCreditoAutorizacionManual == true)
                    {
                        mov.ReportGroup = "2.4 - Recaudado Tarjetas Manuales";
                    }
                    else if (mov.TarjetaCreditoAutorizacionExterna == true)
                    {
                        mov.ReportGroup = "2.2 - Recaudado Tarjetas Externas";
                    }
                    else if (mov.TarjetaCreditoAutorizacionExterna == false)
                    {
                        mov.ReportGroup = "2.3 - Recaudado Tarjetas Integradas";
                    }
                }
                // Only rows still without a group get the default, so the synthetic "AN",
                // "VALEAUTO" and "AP" rows keep their preset groups unless a rule above matched.
                if (string.IsNullOrWhiteSpace(mov.ReportGroup)) { mov.ReportGroup = "2 - Recaudado Efectivo, Cheques y Externos"; }
            }
            #endregion
            #endregion
            #region Modificación para calcular correctamente el resumen de TC
            // The card summary is built from the counted values after the opening was subtracted,
            // not from the movements.
            List<CierreCajaResumenTC> resumenTC = new List<CierreCajaResumenTC>();
            var valoresTC = valoresArqueados.Where(x => !string.IsNullOrWhiteSpace(x.TarjetaNombre));
            if (valoresTC.Any())
            {
                // One summary line per card and currency pair, summing every counted row with that
                // card name.
                var l2 = valoresTC.GroupBy(x => new { x.TarjetaNombre, x.Moneda });//Agrupo por tarjeta y moneda
                if (l2.Any())
                {
                    foreach (var itg in l2)
                    {
                        // Resumen is the net collected amount: a card with 300 collected and 100
                        // opening gives 200.
                        decimal arq = itg.Sum(x => x.Recaudado);//Obtengo el monto recaudado
                        decimal art = itg.Sum(x => x.Rendido);//Obtengo el monto rendido
                        resumenTC.Add(new CierreCajaResumenTC
                        {
                            Tarjeta = itg.Key.TarjetaNombre,
                            Moneda = itg.Key.Moneda,
                            Rendido = art,
                            Resumen = arq
                        });
                    }
                }
            }
            #endregion
            // The card summary list may be empty when no counted value has a card name.
            ret.ResumenTC = resumenTC;
            // The cash payment type's name is used to split the counted values by
            // NombreValorArqueo.
            string tipoMedioPagoEfectivo = GetTipoMedioPagoEfectivo().Nombre;
            var ve = valoresArqueados.Where(x => x.NombreValorArqueo == tipoMedioPagoEfectivo).ToList();
            var vo = valoresArqueados.Where(x => x.NombreValorArqueo != tipoMedioPagoEfectivo).OrderBy(x => x.NombreValorArqueo).ToList();
            // Cash rows come first in their existing order, then every other value sorted by name.
            ret.ValoresArqueados.AddRange(ve);
            ret.ValoresArqueados.AddRange(vo);
            return ret;
        }
    }
}
