/*
 * Exposes stock, cash register, document, exchange rate, printer mapping, form and permission
 * operations as a thin layer over StockCommonMgr, FacturacionCommonMgr, DocumentoCommonMgr,
 * ConfiguracionCommonMgr and SeguridadCommonMgr, with a few document edits done directly on the
 * entity sets. Most methods build a manager around a MileLioEntities context plus the facade's
 * CallerUser, Empresa and Sucursal, delegate to it, and rethrow failures as whatever
 * BLExceptionHandler.HandleException returns. Methods that accept a QueryHelper get their context
 * from GetContext and hand it to DisposeIfNeeded in finally, so a caller can share one context
 * across calls. The other methods open their own context in a using block. Where a method calls
 * SaveChanges, it does so once after every change, so an exception before that point saves nothing
 * from that context.
 */
using MileLio.Common.BL.Model;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Clase comun a Commons_Bl. Se usa para cualquier utilidad y/o metodo que deba estar en commons_com
    /// y puede ser usada por varias interfaces(POS para el momento)
    /// </summary>
    public partial class CommonFacade
    {
        #region stock
        /// <summary>
        /// Delegates to StockCommonMgr with the product and branch ids. The context comes from
        /// GetContext(qHelper) and goes back to DisposeIfNeeded with the same qHelper in finally,
        /// so it is released on both success and failure.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUsEmpresa(List<long> idsProductos, List<long> idsSucursales, bool calcularStockTeorico, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetConsultaStockSKUsEmpresa(idsProductos, idsSucursales, calcularStockTeorico);
            }
            catch (Exception ex)
            {
                // HandleException returns the exception to throw, so callers receive whatever it
                // maps ex to rather than the original exception.
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Overload that takes SKU selection data instead of raw ids. It is virtual, so a derived
        /// facade can replace it. The optional date range, zero-stock and OMS flags default to off
        /// or null and are passed straight through.
        /// </summary>
        public virtual List<ConsultaStock> GetConsultaStockSKUsEmpresa(List<SKUEmpresaSelectionData> skusEmpresa, List<long> idsSucursales, bool calcularStockTeorico, DateTime? fechaDesde = null, DateTime? fechaHasta = null, bool ignoreStockZero = false, bool usarFechaHastaComoColumnaStockEnDeposito = false, QueryHelper qHelper = null, bool paraoms = false,
                                                                       EntityID<OrdenWeb> IDOrdenWebNoTomar = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The literal false in the fourth position is fixed by this overload, so callers
                // cannot set that manager argument from here. Because of it, fechaDesde and the
                // later arguments sit one place to the right of where they appear in this method's
                // signature, and qHelper is not forwarded at all; keep that shift in mind when
                // adding parameters.
                return mgr.GetConsultaStockSKUsEmpresa(skusEmpresa, idsSucursales, calcularStockTeorico, false, fechaDesde, fechaHasta, ignoreStockZero, usarFechaHastaComoColumnaStockEnDeposito, paraoms, IDOrdenWebNoTomar);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// The origin, destination and date filters are nullable and are forwarded unchanged along
        /// with includeConfirmado. qHelper is used only to obtain the context.
        /// </summary>
        public List<SKUsARecibirSelectionData> GetSKUsPendientesRecibir(long? idSucursalOrigen, long? idSucursalDestio, DateTime? fechaDesde, bool includeConfirmado, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetSKUsPendientesRecibir(idSucursalOrigen, idSucursalDestio, fechaDesde, includeConfirmado);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Devuelvo un diccionario con la sucursal y cantidad de  stock actual
        /// Se usa en lista precio/apertura caja para mostrar stock 
        /// </summary>
        /// <param name="idSkuEmpresa"></param>
        /// <param name="qHelper"></param>
        /// <returns></returns>
        public Dictionary<Sucursal, int> GetCantidadActualEnSucursales(long idSkuEmpresa, QueryHelper qHelper = null)
        {
            // Starts empty and is replaced by the query result, so an empty dictionary comes back
            // when the SKU has no stock summary rows.
            Dictionary<Sucursal, int> sucursalesCantidad = new Dictionary<Sucursal, int>();

            // Like the other queries, a context shared through a QueryHelper is left open for the
            // caller, and only a context created here is disposed.
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // Filters stock summary rows to the SKU, joins each row to its branch by
                // IDSucursal, and keys the result by the Sucursal entity, with CantActual cast to
                // int. Zero quantities are not filtered out. Example: rows (branch 1, 12) and
                // (branch 4, 0) give two entries, 12 and 0. ToDictionary throws ArgumentException
                // if two rows yield the same Sucursal key. This method has no catch, so that
                // error, or any query error, reaches the caller without passing through
                // BLExceptionHandler.
                sucursalesCantidad = ctx.EmptyResumenStockActualSet
                                      .Where(x => x.IDSKUEmpresa == idSkuEmpresa)
                                      .Join(ctx.EmptySucursalSet,
                                            resact => resact.IDSucursal,
                                            suc => suc.IDSucursal,
                                           (resact, suc) => new { Cantidad = (int)resact.CantActual, Sucursal = suc })
                                         .ToDictionary(z => z.Sucursal,
                                                  z => z.Cantidad);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }

            return sucursalesCantidad;
        }

        /// <summary>
        /// Obtengo el ultimo cierre stock del deposito parametro
        /// </summary>
        /// <param name="idDeposito"></param>
        /// <param name="includeSKUs"></param>
        /// <param name="qHelper"></param>
        /// <returns></returns>
        public StockCierre GetUltimoCierreStock(long idDeposito, bool includeSKUs, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // Forwards the depot id and the includeSKUs flag unchanged; the context handling
                // matches the other QueryHelper methods.
                return mgr.GetUltimoCierreStock(idDeposito, includeSKUs);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
        #endregion

        #region caja
        /// <summary>
        /// Prints the Z closing for the given arqueo on the named system printer, using a context
        /// opened and disposed here. No SaveChanges follows the manager call, unlike
        /// AuditarArqueoCaja and UpdateMovimientoCaja.
        /// </summary>
        public void PrintCierreZEPL(EntityID<ArqueoCaja> idArqueo, string nombreImpresoraSistema)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.PrintCierreZEPL(idArqueo, nombreImpresoraSistema);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Finds the last cash closing of the POS's accumulating register. qHelper has no default
        /// value, so every caller must pass one, even if it is null.
        /// </summary>
        public ArqueoCaja GetUltimoCierreCaja(QueryHelper qHelper)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // The guard runs inside try, so the BusinessException with PosWithoutCaja also
                // goes through HandleException, and the finally block still releases the context.
                if (Pos.CajaAcumula == null)
                    throw new BusinessException(ExceptionsMsgs.PosWithoutCaja, ExceptionType.ERROR);

                FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // DateTime.Now is read once per call, so only closings dated before that local
                // moment qualify. The Caja id is built from Pos.CajaAcumula, which the guard above
                // ensures is not null.
                return mgr.GetUltimoArqueoCajaAntesDeFecha(TipoArqueo.CIERRE_CAJA, IDsHelper.GetEntityID<Caja>(Pos.CajaAcumula), DateTime.Now);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Every filter is forwarded to the manager in the same order. isForEntregaCaja defaults to
        /// false.
        /// </summary>
        public List<ArqueoCajaSelectionData> GetArqueosCaja(EntityID<ArqueoCaja> id, Sucursal sucursal, Caja caja, DateTime fechaDesde, DateTime fechaHasta, Usuario usuario, TipoArqueo? tipo, bool isForEntregaCaja = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetArqueosCaja(id, sucursal, caja, fechaDesde, fechaHasta, usuario, tipo, isForEntregaCaja);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Finds the closing that matches an opening, given the opening's arqueo id.
        /// </summary>
        public ArqueoCaja GetCierreCajaByAperturaCaja(EntityID<ArqueoCaja> arqueoID, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetCierreCajaByAperturaCaja(arqueoID);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// The audit runs on a fresh context: the manager applies the new state and the comments,
        /// and SaveChanges commits them in one step.
        /// </summary>
        public void AuditarArqueoCaja(EntityID<ArqueoCaja> arqueoID, EstadoAuditoria nuevoEstado, string comentarios)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AuditarArqueoCaja(arqueoID, nuevoEstado, comentarios);
                    // SaveChanges comes after the manager call, so if the manager throws, nothing
                    // from this context is saved and the using block disposes it.
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Changes a cash movement's date and time on a fresh context and saves it in the same
        /// call.
        /// </summary>
        public void UpdateMovimientoCaja(EntityID<MovimientoCaja> IDMovimientoCaja, DateTime FechaHoraMovimiento)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.UpdateMovimientoCaja(IDMovimientoCaja, FechaHoraMovimiento);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region documentos
        /// <summary>
        /// The document edits below share one pattern: check the id for null, load the row by id in
        /// a new context, throw EntityNotFoundException when it is absent, set one or two fields,
        /// then save.
        /// </summary>
        public void ModificarObservacionesFactura(EntityID<Factura> idFactura, string obs)
        {
            try
            {
                // This check sits inside try, so the ArgumentNullException also passes through
                // HandleException before reaching the caller.
                if (idFactura == null)
                    throw new ArgumentNullException("idFactura");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // FirstOrDefault returns null when no invoice has that IDDocumento, and the
                    // next check turns that into EntityNotFoundException carrying the type and the
                    // id.
                    Factura factura = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idFactura.ID).FirstOrDefault();
                    if (factura == null)
                        throw new EntityNotFoundException(typeof(Factura), idFactura.ID);

                    // obs overwrites the previous observations as given; no check is made on its
                    // value.
                    factura.Observaciones = obs;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarVendedor(EntityID<Factura> idFactura, Usuario vendedor)
        {
            try
            {
                if (idFactura == null)
                    throw new ArgumentNullException("idFactura");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    Factura factura = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idFactura.ID).FirstOrDefault();
                    if (factura == null)
                        throw new EntityNotFoundException(typeof(Factura), idFactura.ID);

                    // Only idFactura is checked. vendedor is dereferenced for its ID, so a null
                    // vendedor raises NullReferenceException, which goes through HandleException
                    // like any other error.
                    factura.IDVendedor = vendedor.ID;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void RechazarEFactura(EntityID<Factura> idFactura)
        {
            try
            {
                if (idFactura == null)
                    throw new ArgumentNullException("idFactura");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The rejection is stored on the CFEData row with the same IDDocumento, not on
                    // the Factura itself. When no such row exists, the not-found error still names
                    // Factura as the type.
                    CFEData cfe = ctx.EmptyCFE_DATA.Where(x => x.IDDocumento == idFactura.ID).FirstOrDefault();
                    if (cfe == null)
                        throw new EntityNotFoundException(typeof(Factura), idFactura.ID);

                    // The state is set without reading the current one, so calling this again
                    // leaves the row RECHAZADO.
                    cfe.Estado = EstadoCFE.RECHAZADO;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarMensajeFactura(EntityID<Factura> idFactura, string mensaje)
        {
            try
            {
                if (idFactura == null)
                    throw new ArgumentNullException("idFactura");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    Factura factura = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idFactura.ID).FirstOrDefault();
                    if (factura == null)
                        throw new EntityNotFoundException(typeof(Factura), idFactura.ID);

                    // mensaje overwrites the invoice's previous message as given.
                    factura.Mensaje = mensaje;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarNombreReporte(EntityID<ReporteLayout> idReporte, string nombreAModificar)
        {
            try
            {
                if (idReporte == null)
                    throw new ArgumentNullException("idReporte");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Same pattern as the invoice edits, but on ReporteLayoutSet and keyed by
                    // IDReporteLayout instead of a document id.
                    ReporteLayout reporte = ctx.ReporteLayoutSet.Where(x => x.IDReporteLayout == idReporte.ID).FirstOrDefault();
                    if (reporte == null)
                        throw new EntityNotFoundException(typeof(ReporteLayout), idReporte.ID);

                    reporte.Nombre = nombreAModificar;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarObservacionesFacturaCompra(EntityID<FacturaCompra> idFactura, string obs)
        {
            try
            {
                if (idFactura == null)
                    throw new ArgumentNullException("idFactura");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Purchase invoices live in their own set, EmptyFacturaCompraSet, so a sales
                    // invoice id finds nothing here and raises EntityNotFoundException for
                    // FacturaCompra.
                    FacturaCompra factura = ctx.EmptyFacturaCompraSet.Where(x => x.IDDocumento == idFactura.ID).FirstOrDefault();
                    if (factura == null)
                        throw new EntityNotFoundException(typeof(FacturaCompra), idFactura.ID);

                    factura.Observaciones = obs;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarObservacionesRecibo(EntityID<Recibo> idRecibo, string obs)
        {
            try
            {
                if (idRecibo == null)
                    throw new ArgumentNullException("idRecibo");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Receipts are looked up by IDDocumento in EmptyReciboSet; a missing receipt
                    // raises EntityNotFoundException for Recibo.
                    Recibo recibo = ctx.EmptyReciboSet.Where(x => x.IDDocumento == idRecibo.ID).FirstOrDefault();
                    if (recibo == null)
                        throw new EntityNotFoundException(typeof(Recibo), idRecibo.ID);

                    recibo.Observaciones = obs;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void ModificarNroDocumento(EntityID<Documento> idDocumento, string serie, long nro)
        {
            try
            {
                if (idDocumento == null)
                    throw new ArgumentNullException("idDocumento");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    Documento documento = ctx.EmptyDocumentoSet.Where(x => x.IDDocumento == idDocumento.ID).FirstOrDefault();
                    if (documento == null)
                        throw new EntityNotFoundException(typeof(Documento), idDocumento.ID);

                    // Series and number are assigned together and written by a single SaveChanges,
                    // so both change in the same save. No uniqueness check on the new pair is made
                    // here.
                    documento.SerieInterna = serie;
                    documento.NumeroInterno = nro;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region cotizaciones
        /// <summary>
        /// Returns the arqueo id and DateTime pair that the manager gives for the current cash
        /// opening of the POS passed in.
        /// </summary>
        public Tuple<EntityID<ArqueoCaja>, DateTime> GetAperturaCajaActual(POS POS)
        {
            try
            {
                // The argument is used, not the facade's own Pos, and null is rejected before any
                // context is opened.
                if (POS == null)
                    throw new ArgumentNullException("POS");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetAperturaCajaActual(POS);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<MonedaCotizacion> GetCotizacionesActuales()
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // When the facade has no Sucursal, -1 is passed as the branch id instead of
                    // dereferencing null.
                    return mgr.GetCotizacionesActuales(Sucursal != null ? Sucursal.IDSucursal : -1L);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public MonedaCotizacion GetCotizacionMoneda(EntityID<Moneda> moneda, DateTime fechaConversion)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The branch comes from the facade's Sucursal, converted by IDsHelper, and the
                    // rate is looked up for fechaConversion.
                    return mgr.GetCotizacionMoneda(IDsHelper.GetEntityID<Sucursal>(Sucursal), moneda, fechaConversion);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public CotizacionInterbancaria GetCotizacionInterbancariaUSD(DateTime fechaConversion)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The currency id is fixed in code and the final argument is always false, so
                    // callers choose only the date.
                    return mgr.GetCotizacionInterbancaria(new EntityID<Moneda>(3L), fechaConversion, false);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region impresoras
        /// <summary>
        /// Saves the local printer mapping for a POS through ConfiguracionCommonMgr. No SaveChanges
        /// appears here, unlike the form methods.
        /// </summary>
        public void SaveMapeoImpresoraLocal(List<MapeoImpresoraLocal> mapa, EntityID<POS> idPos)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.SaveMapeoImpresoraLocal(mapa, idPos);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// idSucursal is optional and is forwarded as null when omitted.
        /// </summary>
        public List<MapeoImpresoraLocal> GetMapeoImpresoraLocal(EntityID<POS> idPos, EntityID<Sucursal> idSucursal = null)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetMapeoImpresoraLocal(idPos, idSucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Checks the printer configuration of a POS, optionally against a mapping the caller
        /// supplies, and returns the manager's list of mappings.
        /// </summary>
        public List<MapeoImpresoraLocal> CheckConfiguracionImpresoras(EntityID<POS> idPos, List<MapeoImpresoraLocal> mapa = null)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.CheckConfiguracionImpresoras(idPos, mapa);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region formularios
        /// <summary>
        /// Persists a FormularioNumerador in three steps. ApplyChanges attaches e's pending changes
        /// to a fresh context, SaveChanges writes them, and AcceptChanges then clears e's change
        /// state.
        /// </summary>
        public void SaveFormularioNumerador(FormularioNumerador e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    // AcceptChanges runs only after a successful save, so a failure leaves e with
                    // its pending changes still recorded.
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // e is also passed to HandleException, unlike in the other methods, so the handler
                // receives the entity along with the error.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Voids pre-printed forms in the given series from numeroPreImpresoDesde to
        /// NumeroPreImpresoHasta. The motive, POS, opening and the two flags go to
        /// DocumentoCommonMgr unchanged.
        /// </summary>
        public void AnularFormulario(DateTime fecha, string seriePreImpresa, long numeroPreImpresoDesde, long NumeroPreImpresoHasta, EntityID<MotivoReimpresionDocumento> motivo, EntityID<FormularioNumerador> formulario, EntityID<POS> pos, string comentarios, EntityID<ArqueoCaja> aperturaCaja, bool useGivenApertura, bool llamarInterfazShopping)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AnularFormulario(fecha, seriePreImpresa, numeroPreImpresoDesde, NumeroPreImpresoHasta, motivo, formulario, pos, comentarios, aperturaCaja, useGivenApertura, llamarInterfazShopping);
                    // SaveChanges commits everything the manager staged, in one call after the
                    // manager returns.
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Looks up the numerator for a pre-printed series and number on a context opened and
        /// disposed here.
        /// </summary>
        public FormularioNumerador GetFormularioNumerador(string seriePreImpresa, long numeroPreImpreso)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetFormularioNumerador(seriePreImpresa, numeroPreImpreso);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// All filters are nullable and are forwarded to the manager's GetReimpresionesDocumentos
        /// unchanged.
        /// </summary>
        public List<ReimprecionDocumentosSelectionData> GetReimprecionesdocumentos(DateTime? fechaDesde, DateTime? fechaHasta, long? idSucursal, long? idPOS, long? idTipoDoc)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetReimpresionesDocumentos(fechaDesde, fechaHasta, idSucursal, idPOS, idTipoDoc);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Lists form voidings filtered by an optional date range and by branch and POS ids, all
        /// forwarded unchanged.
        /// </summary>
        public List<AnulacionFormularioSelectionData> GetAnulacionesFormularios(DateTime? fechaDesde, DateTime? fechaHasta, EntityID<Sucursal> sucursalID, EntityID<POS> posID)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetAnulacionesFormularios(fechaDesde, fechaHasta, sucursalID, posID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Seguridad
        /// <summary>
        /// Checks a permission for the user given by idUsuario. The two true flags and the trailing
        /// null are fixed by this facade and are shared with the overload below.
        /// </summary>
        public bool UsuarioTienePermiso(string nombrePermiso, ISTEntity entidadFisica, long idUsuario, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.UsuarioTienePermiso(nombrePermiso, entidadFisica, true, true, idUsuario, null);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Indica si el usuario tiene el permiso recibido, usando la lista de permisos
        /// recibida por parametro para no estar recalculando todo.
        /// </summary>
        /// <param name="nombrePermiso"></param>
        /// <param name="entidadFisica"></param>
        /// <param name="permisos"></param>
        /// <returns></returns>
        public bool UsuarioTienePermiso(string nombrePermiso, ISTEntity entidadFisica, List<PermisoFuncionUsuario> permisos)
        {
            // This overload takes no QueryHelper, so each call opens and disposes its own context,
            // even though the caller supplies the permission list.
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Same fixed flags as the idUsuario overload, with the caller's permisos list
                    // in place of the user id.
                    return mgr.UsuarioTienePermiso(nombrePermiso, entidadFisica, true, true, permisos, null);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

        }
        #endregion Seguridad

    }
}
