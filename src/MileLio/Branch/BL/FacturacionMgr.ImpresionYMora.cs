/*
 * Builds a cash invoice that charges late-payment interest on chosen overdue installments, and
 * prints change tickets, credit-card vouchers, a printer test and a batch-closing report for the
 * current point of sale. CreateFacturaForMora loads the installments, requires an open cash
 * register, reads branch parameters for the interest article and the annual rate, adds one line
 * per installment, computes totals, attaches one payment term for the full total and passes the
 * invoice to CreateFactura. The printing methods find a printer mapping for the current POS. They
 * then either call a custom Imprimible or load a stored report layout into a DevExpress
 * XtraReport. All changes are registered on the shared Context through ApplyChanges and are not
 * saved here.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Reports.Documentos;
using MileLio.Common.Utils;


namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Returns an invoice with one interest line per installment in VencimientosIds. It throws
        /// when none of the ids match a row or when no cash register is open for this POS.
        /// </summary>
        internal Factura CreateFacturaForMora(EntityID<Cliente> cliente, EntityID<Moneda> moneda, 
                                                                EntityID<TipoDocumento> tipoDocumento, EntityID<TerminoPago> terminoPago, 
                                                                EntityID<Usuario> idUsuarioVendedor, List<long> VencimientosIds)
        {
            // The second argument names the token in the SQL text where the id list is passed in,
            // so only the listed FacturaVencimiento rows are loaded.
            var vencimientos = Context.ExecuteStoreQuery<FacturaVencimiento>("select * from Transactional.FacturaVencimiento WHERE IDFacturaVencimiento IN (<VencimientosIds>)",
                                                                                "<VencimientosIds>",VencimientosIds).ToList();

            // An empty result stops the method before any invoice is built. The message quotes the
            // client id, although the query filters only by installment id.
            if (!vencimientos.Any())
                throw new ErrorDeProgramacionException("No existe ningun Vencimiento para el IDCliente: " + cliente.ID.ToString());

            // Item1 of the returned opening is used below as the register opening the invoice and
            // its records belong to.
            var aperturaCaja = new FacturacionCommonMgr(Context, this.CallerUser, base.Empresa, base.Sucursal).GetAperturaCajaActual(this.Pos);

            if (aperturaCaja == null)
            {
                throw new BusinessException(ExceptionsMsgs.AnulacionFactura_CajaCerrada, ExceptionType.WARNING);
            }


            // The invoice is a cash (Contado) sale dated and due today, has no price list and
            // names the calling user as cashier.
            Factura factura = new Factura 
                            { 
                                IDArqueoApertura = aperturaCaja.Item1.ID, 
                                IDCliente = cliente.ID, 
                                IDListaPrecio = null, 
                                FechaDocumento = CommonFacade.FechaActual(), 
                                FechaVencimiento = CommonFacade.FechaActual(), 
                                IDCajero = CallerUser.ID,
                                IDMoneda = moneda.ID,
                                IDEmpresa = Empresa.IDEmpresa, 
                                IDPOS = Pos.ID,
                                IDSucursal = Sucursal.ID,  
                                IDTipoDocumento = tipoDocumento.ID, 
                                IDVendedor = idUsuarioVendedor.ID, 
                                IDImpuestoIVA = Empresa.IDImpuestoIVA, 
                                IngresoManual = false, 
                                Mensaje = null, 
                                Suspendida = false, 
                                TipoFactura = TipoFactura.Contado
                            };

            if (vencimientos.Any())
            {
                var confMgr = new ConfiguracionCommonMgr(Context, this.CallerUser, Empresa, Sucursal);
                // The parameter holds the barcode of the article billed on every interest line. A
                // missing or blank value throws.
                ParametroInst pinst = confMgr.GetValorParametro(Sucursal, ParametrosCodes.ART_FACTURAR_POR_MORA, true);
                if (pinst == null || StringUtils.IsNullOrWhiteSpace(pinst.GetString()))
                    throw new BusinessException("No se definió el parámetro 'ART_FACTURAR_POR_MORA'", ExceptionType.ERROR);

                var prodMgr = new ProductoCommonMgr(Context, this.CallerUser, Empresa, Sucursal);
                // Only the first SKU found for that barcode is used. If none is found, the method
                // throws.
                var skus = prodMgr.GetSKUsEmpresaByCodigoBarras(new List<string>() { pinst.GetString() }, null, null, null, true, false, false);
                var sku = skus.FirstOrDefault();

                if (null == sku)
                {
                    throw new BusinessException("No se encontro el artículo con Código de Barras: " + pinst.GetString(), ExceptionType.ERROR);
                }

                decimal tasaMoraAnual = 0;
                ParametroInst paramTasaMora = null;
                // The rate parameter depends on the currency. The local-currency rate applies when
                // the invoice currency equals the company currency, otherwise the foreign-currency
                // rate applies. Either one missing throws.
                if (Empresa.Moneda.ID == moneda.ID)
                {
                    paramTasaMora = confMgr.GetValorParametro(Sucursal, ParametrosCodes.TASA_MORA_MONEDA_LOCAL, true);
                    if (paramTasaMora == null)
                        throw new BusinessException("No se definió el parámetro 'TASA_MORA_MONEDA_LOCAL'", ExceptionType.ERROR);
                }
                else
                {
                    paramTasaMora = confMgr.GetValorParametro(Sucursal, ParametrosCodes.TASA_MORA_MONEDA_EXTRANJERA, true);
                    if (paramTasaMora == null)
                        throw new BusinessException("No se definió el parámetro 'TASA_MORA_MONEDA_EXTRANJERA'", ExceptionType.ERROR);
                }

                // The parameter is an annual percentage, for example 36 for 36% a year.
                tasaMoraAnual = paramTasaMora.GetDecimal();


                foreach (var vto in vencimientos)
                {
                    // Simple daily interest on a 365-day year, with no rounding. With 1000
                    // pending, a 36% rate and 10 days late: 1000 × (36/100/365) × 10 ≈ 9.863.
                    var tasaMoraTotal = ((vto.ImportePendiente) * (tasaMoraAnual/100/365))* vto.DiasAtrasadoParaGenerarMora;
             

                    // The visible line text shows the installment number and the days charged. The
                    // Comentario set below keeps the installment's previous interest-generation
                    // date.
                    string comentario = string.Format("Mora Vencimiento {0} , {1} Días", vto.NroCuotaString, vto.DiasAtrasadoParaGenerarMora);
                    // Quantity is 1, so the interest amount is both the tax-included unit price
                    // and the line total. The tax rate and tax id come from the article's product.
                    FacturaLinea lineaTasaMora = new FacturaLinea()
                        {
                            Cantidad = 1,
                            Comentario = vto.FechaGeneracionDeMora.ToString() ?? "",
                            IDSKUEmpresa = sku.ID,
                            IDUnidadVenta = sku.UnidadVentas.ID,
                            Impuesto = (decimal)sku.ProductoEmpresa.Impuesto.Tasa,
                            IDImpuestoIVA = sku.ProductoEmpresa.IDImpuesto,
                            PrecioManual = false,
                            PrecioUnitarioImpuestoInc = tasaMoraTotal,
                            TextoLinea = comentario,
                            CostoSKU = null,
                            TotalLinea = tasaMoraTotal,
                            StockActual = 0,
                            SKUEmpresa = sku
                        };

                    factura.Lineas.Add(lineaTasaMora);
                    // Today is stamped only after the line has copied the previous date into
                    // Comentario. This records when interest was last generated for the
                    // installment.
                    vto.FechaGeneracionDeMora = DateTime.Today;
                    Context.ApplyChanges(vto);
                }
            }



            // Totals must be computed before the payment term is built, because the term's amount
            // is TotalFinalIVAIncl.
            new FacturacionCommonMgr(Context, this.CallerUser, base.Empresa, base.Sucursal).CalculateFacturaTotals(factura, true);

            var term = Context.EmptyTerminoPagoSet.Where(x => x.IDTerminoPago == terminoPago.ID).FirstOrDefault();

            // A single payment term in the invoice currency covers the whole tax-included total.
            FacturaTerminoPago ftp = new FacturaTerminoPago
            {
                IDMoneda = factura.IDMoneda.Value,
                Monto = factura.TotalFinalIVAIncl,
                IDTerminoPago = terminoPago.ID,
                Descripcion = ""
            };

            Context.ApplyChanges(ftp);
            factura.TerminosPago.Add(ftp);

            // The invoice is registered through this manager's CreateFactura and then marked on
            // the Context. The caller receives the same instance.
            this.CreateFactura(factura, null, null, 0, 0, false, null);
            
            Context.ApplyChanges(factura);

            return factura;
        }


        #region Impresion

        /// <summary>
        /// Prints change tickets for a finished invoice. The invoice must exist, must not be
        /// suspended and must already have a print date, and a register must be open. numeroTickets
        /// is used only when imprimir1PorArticulo is false.
        /// </summary>
        public void ImprimirTicketCambio(EntityID<Factura> facturaID, bool imprimir1PorArticulo, int? numeroTickets = 1)
        {
            if (facturaID == null)
                throw new ArgumentNullException("factura");

            var docMgr = new DocumentoCommonMgr(Context, this.CallerUser, Empresa, Sucursal);
            TipoDocumento tipoDoc = docMgr.GetTipoDocumentoInterno(Enums.TipoDocumento_TicketCambio_Code);

            var aperturaCaja = GetAperturaCajaActual();

            if (aperturaCaja == null)
                throw new BusinessException(Messages.MovimientoCaja_CajaCerrada, ExceptionType.WARNING);

            FacturacionCommonMgr facCommonMgr = new FacturacionCommonMgr(Context, this.CallerUser, Empresa, Sucursal);
            var factura = facCommonMgr.GetFactura(facturaID);
            if (factura.Suspendida)
                throw new BusinessException(Messages.Impresion_TicketCambio_FacturaSuspendida, ExceptionType.VALIDATION);
            if (!factura.FechaImpresion.HasValue)
                throw new BusinessException(Messages.Impresion_TicketCambio_FacturaTemporal, ExceptionType.VALIDATION);

            var confMgr = new ConfiguracionCommonMgr(Context, this.CallerUser, Empresa, Sucursal);

            var esImpreMapeada = true;
            // The mapping for the change-ticket type is tried first. If it is missing, the mapping
            // for type id -1000 is used, and esImpreMapeada becomes false so no preprinted form
            // number is drawn.
            var mapeoImpresoras = confMgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(tipoDoc.ID), this.Pos.GetEntityID());
            if (mapeoImpresoras == null)
            {
                mapeoImpresoras = confMgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-1000), this.Pos.GetEntityID());
                esImpreMapeada = false;
            }
            // When neither mapping exists, the method returns without printing and without an
            // error.
            if (mapeoImpresoras != null)
            {

                // Header and footer parameters are both required once a printer is mapped. A
                // missing parameter throws a validation error.
                var paramHeader = confMgr.GetValorParametro(this.Sucursal, ParametrosCodes.TICKET_CAMBIO_HEADER,
                                                                    true);
                var paramFooter = confMgr.GetValorParametro(this.Sucursal, ParametrosCodes.TICKET_CAMBIO_FOOTER,
                                                                    true);

                if (paramHeader == null)
                    throw new BusinessException(Messages.Impresion_TicketCambio_ParamHEADER_NoDefinido, ExceptionType.VALIDATION);
                if (paramFooter == null)
                    throw new BusinessException(Messages.Impresion_TicketCambio_ParamFOOTER_NoDefinido, ExceptionType.VALIDATION);

                Imprimible imprimible = null;
                DevExpress.XtraReports.UI.XtraReport printer = null;

                // A custom mapping prints through an Imprimible loaded by its implementation key.
                // Otherwise the stored layout is loaded into a report that is reused for every
                // ticket.
                if (mapeoImpresoras.IsImpresionCustomizada)
                {
                    imprimible = docMgr.GetImprimible(mapeoImpresoras.ImplImprimible.Value);
                    if (imprimible == null)
                        throw new BusinessException("Error al cargar la impresión customizada: " +
                                                    mapeoImpresoras.ImplImprimible.Value +
                                                    ". Actualice las extensiones y reinicie la aplicación.\nSi el error persiste comuníquese con soporte",
                                                    ExceptionType.ERROR);
                }
                else
                {
                    var li = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeoImpresoras.IDReporteLayout).FirstOrDefault();
                    printer = new DevExpress.XtraReports.UI.XtraReport();
                    MileLio.Reports.ReportsUtils.LoadLayout(li.Layout, printer);
                }


                string Header = paramHeader.GetString();
                string Footer = paramFooter.GetString();

                // Header and footer text is split on '#' into printed lines, and empty pieces are
                // dropped. For example, "A##B" gives two lines, "A" and "B".
                List<string> lineasHeader = null; if (Header != null) lineasHeader = Header.Split(new[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                List<string> lineasFooter = null; if (Footer != null) lineasFooter = Footer.Split(new[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();

                // Voucher lines of every kind and lines with zero or negative quantity never
                // appear on a change ticket.
                List<IFacturaLinea> lineasReales = factura.LineasReales.Where(x => !x.IsVale && !x.IsValeAutoGenerado && !x.IsValeMedioPago && x.Cantidad > 0).ToList();

                SerieNumero nroFormulario = null;
                if (tipoDoc != null)
                {
                    if (esImpreMapeada)
                    {
                        // One preprinted form number is drawn per call. The same number is written
                        // on every form record created below.
                        nroFormulario = docMgr.GetSiguienteNumeroPreimpreso(new EntityID<FormularioNumerador>(mapeoImpresoras.IDImpresoraVirtual.Value), true, true);
                    }
                }

                if (imprimir1PorArticulo)
                {
                    // In per-article mode, SKUs whose barcode is internal and that are not marked
                    // for report statistics are excluded, matched by barcode against each line's
                    // CodigoSKU.
                    List<Int64?> idsSkuEmpresa = factura.Lineas.Select(x => x.IDSKUEmpresa).Distinct().ToList();

                    List<string> skusNoImprimir = Context.ALL_SKU_INFO.Where(
                        x =>
                        idsSkuEmpresa.Contains(x.ID_SKU_Empresa) && x.Estadistica_Reportes == false &&
                        x.COD_BARRA_ES_INTERNO == true).Select(x => x.Codigo_Barras).ToList();

                    List<IFacturaLinea> filtrados =
                        lineasReales.Where(x => !skusNoImprimir.Contains(x.CodigoSKU)).ToList();

                    foreach (var linea in filtrados)
                    {
                        // One ticket is printed per unit, so a line with quantity 3 prints three
                        // single-line tickets.
                        for (int i = 0; i < linea.Cantidad; i++)
                        {
                            List<IFacturaLinea> lista = new List<IFacturaLinea>();
                            lista.Add(linea);

                            // Every printed ticket draws its own document number for the
                            // change-ticket type at this branch.
                            SerieNumero nroTicket = docMgr.GetNextNumeroTipoDocumento(new EntityID<TipoDocumento>(tipoDoc.ID), new EntityID<Sucursal>(this.Sucursal.ID));

                            if (mapeoImpresoras.IsImpresionCustomizada)
                            {
                                imprimible.PrintTicketCambio(factura, lista, lineasHeader, lineasFooter, mapeoImpresoras.GetParamsImpresora(), nroTicket.ToString());
                            }
                            else
                            {
                                printer.DataSource = new List<FacturaSelectionData>() { factura };
                                // Before rendering, the invoice's Lineas is replaced with the
                                // one-line list. Once the loop ends, the in-memory invoice holds
                                // only the last line printed.
                                factura.Lineas = lista.Cast<FacturaSelectionData.FacturaLineaSelectionData>().ToList();
                                printer.CreateDocument();
                                printer.Print(mapeoImpresoras.NombreImpresoraSistema);
                            }

                            if (nroFormulario != null)
                            {
                                // Each ticket gets a record that links the invoice, the preprinted
                                // form number, the ticket number and the register opening.
                                var docFormulario = new DocumentoFormularioOtros()
                                {
                                    IDTipoDocumento = tipoDoc.ID,
                                    IDCliente = factura.IDCliente,
                                    Detalle = factura.SerieYNroInterno,
                                    IDSucursal = this.Sucursal.ID,
                                    IDPos = this.Pos.ID,
                                    IDFormularioNumerador = mapeoImpresoras.IDImpresoraVirtual.Value,
                                    FormularioSerie = nroFormulario.Serie,
                                    FormularioNumero = nroFormulario.Numero,
                                    DocumentoSerie = nroTicket.Serie,
                                    DocumentoNumero = nroTicket.Numero,
                                    IDArqueoApertura = aperturaCaja.Item1.ID
                                };
                                Context.ApplyChanges(docFormulario);
                            }
                        }
                    }
                }
                else
                {
                    // numeroTickets is nullable. When it is null the comparison is false and no
                    // ticket is printed.
                    for (int i = 0; i < numeroTickets; i++)
                    {


                        SerieNumero nroTicket = docMgr.GetNextNumeroTipoDocumento(new EntityID<TipoDocumento>(tipoDoc.ID), new EntityID<Sucursal>(this.Sucursal.ID));

                        if (mapeoImpresoras.IsImpresionCustomizada)
                        {
                            // imprime ticket de cambio
                            imprimible.PrintTicketCambio(factura, lineasReales, lineasHeader, lineasFooter, mapeoImpresoras.GetParamsImpresora(), nroTicket.ToString());
                        }
                        else
                        {	
                            // imprime ticket de cambio
                            printer.DataSource = new List<FacturaSelectionData>() { factura };
                            // In this mode the layout prints from the whole invoice, one copy per
                            // iteration.
                            printer.CreateDocument();
                            printer.Print(mapeoImpresoras.NombreImpresoraSistema);
                        }
                        if (nroFormulario != null)
                        {
                            var docFormulario = new DocumentoFormularioOtros()
                            {
                                IDTipoDocumento = tipoDoc.ID,
                                IDCliente = factura.IDCliente,
                                Detalle = factura.SerieYNroInterno,
                                IDSucursal = this.Sucursal.ID,
                                IDPos = this.Pos.ID,
                                IDFormularioNumerador = mapeoImpresoras.IDImpresoraVirtual.Value,
                                FormularioSerie = nroFormulario.Serie,
                                FormularioNumero = nroFormulario.Numero,
                                DocumentoSerie = nroTicket.Serie,
                                DocumentoNumero = nroTicket.Numero,
                                IDArqueoApertura = aperturaCaja.Item1.ID
                            };
                            Context.ApplyChanges(docFormulario);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints a credit-card voucher on the POS's voucher printer. A custom mapping with no
        /// matching Imprimible sends a mail to support and then throws.
        /// </summary>
        internal void ImprimirVoucherTC(IFactura factura, IFacturaMedioPagoTC medioPagoTC)
        {
            var confMgr = new ConfiguracionCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
            var mapeoImpresoras = confMgr.GetMapeoImpresoraVouchersTC(this.Pos.ID);


            Imprimible imprimible;
            if (mapeoImpresoras.IsImpresionCustomizada)
            {
                var documentoMgr = new DocumentoCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
                imprimible = documentoMgr.GetImprimible(mapeoImpresoras.ImplImprimible.Value);
                if (imprimible == null)
                {
                    MileLio.Common.Utils.MailUtils.SendMailToSupport("No se encontró el IMPRIMIBLE para el " + mapeoImpresoras.ImplImprimible.Value, StringUtils.FormatString("Imprimible not found {0}",Sucursal.Nombre), true);

                    throw new BusinessException("Error al cargar la impresión customizada: " +
                                                mapeoImpresoras.ImplImprimible.Value +
                                                ". Actualice las extensiones y reinicie la aplicación.\nSi el error persiste comuníquese con soporte",
                                                ExceptionType.ERROR);
                }

                imprimible.PrintVoucherTC(factura, medioPagoTC, mapeoImpresoras.GetParamsImpresora());
            }
            else
            {
                // Without a custom printable, the built-in voucher report prints two copies from
                // the same data.
                var voucherData = new VoucherData(factura, medioPagoTC);

                var voucher = new VoucherTCReport() { ShowPrintMarginsWarning = false };
                voucher.DataSource = new List<VoucherData>() { voucherData };
                
                // The first copy is printed with EsCliente true and the second with it false. Each
                // needs its own CreateDocument so the report reflects the flag.
                voucher.EsCliente.Value = true;
                voucher.CreateDocument();
                voucher.Print(mapeoImpresoras.NombreImpresoraSistema);

                voucher.EsCliente.Value = false;
                voucher.CreateDocument();
                voucher.Print(mapeoImpresoras.NombreImpresoraSistema);
            }
        }

        /// <summary>
        /// Sends a test print to the change-ticket printer, using the same fallback to mapping
        /// -1000. Unlike ImprimirTicketCambio, a missing mapping throws a warning here.
        /// </summary>
        internal void PrintTest()
        {
            var confMgr = new ConfiguracionCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
										var docMgr = new DocumentoCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);

										TipoDocumento tipoDoc = docMgr.GetTipoDocumentoInterno(Enums.TipoDocumento_TicketCambio_Code);
            MapeoImpresoraLocal mapeo =  confMgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(tipoDoc.ID), this.Pos.GetEntityID());
            if (mapeo == null)
            {
                mapeo = confMgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-1000), this.Pos.GetEntityID());
            }

            if (mapeo != null)
            {
                // The test goes through the custom printable, or through the stored layout when
                // the mapping is layout-based.
                if (mapeo.IsImpresionCustomizada)
                {
                    Imprimible imprimible = docMgr.GetImprimible(mapeo.ImplImprimible.Value);
                    if (imprimible == null)
                        throw new BusinessException("Error al cargar la impresión customizada: " +
                                                    mapeo.ImplImprimible.Value +
                                                    ". Actualice las extensiones y reinicie la aplicación.\nSi el error persiste comuníquese con soporte",
                                                    ExceptionType.ERROR);
                    imprimible.PrintTest(mapeo.NombreImpresoraSistema);
                }
                else
                {
                    // For a layout-based mapping, the stored layout itself is printed as the test,
                    // with no data source.
                    var li = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeo.IDReporteLayout).FirstOrDefault();
                    var printer = new DevExpress.XtraReports.UI.XtraReport();
                    MileLio.Reports.ReportsUtils.LoadLayout(li.Layout, printer);
                    printer.CreateDocument();
                    printer.Print(mapeo.NombreImpresoraSistema);
                }
            }
            else
                throw new BusinessException("No hay una impresora de Ticket de Cambio configurada para realizar la prueba de Impresión", ExceptionType.WARNING);

        }

        /// <summary>
        /// Prints the batch-closing report on the printer mapped for card vouchers. The raw data
        /// string becomes the report's data source through CreateCierreDeLoteDatasource.
        /// </summary>
        internal void ImprimirCierreDeLote(string data)
        {
            var confMgr = new ConfiguracionCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
            var mapeoImpresoras = confMgr.GetMapeoImpresoraVouchersTC(this.Pos.ID);

            
            var report = new CierreDeLoteReport();
            var ds = this.CreateCierreDeLoteDatasource(data);
            report.DataSource = ds;
            report.CreateDocument();
            report.Print(mapeoImpresoras.NombreImpresoraSistema);
        }

        #endregion
    }
}
