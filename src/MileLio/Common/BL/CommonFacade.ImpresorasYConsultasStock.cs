/*
 * Exposes price, printer-mapping, document-type, currency and stock queries by handing each
 * request to a manager class: ProductoCommonMgr, ConfiguracionCommonMgr, FacturacionCommonMgr or
 * StockCommonMgr, all built with the same context, CallerUser, Empresa and Sucursal. Read methods
 * take an optional QueryHelper, pass it to GetContext and, in a finally block, give the same
 * helper and context to DisposeIfNeeded, so the pair decides where the context comes from and
 * whether it is released. ActivarListaDePrecios, AplanarListaPreciosExcecute, ImprimirVoucherTc
 * and GetMonedasByFilters take no helper; each opens its own context with CreateNewContext inside
 * a using block. Every method rethrows whatever exception BLExceptionHandler.HandleException
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities.Utils;
using System.Data;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.Model;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Newtonsoft.Json;
using System.Data.Entity.Core.Objects;
using Facebook;
using DevExpress.XtraReports.UI;
using FacturacionElectronica_Facturante;
using ZaltaRio;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Azure;
using Azure.Storage.Blobs.Models;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region FacturaSucursalMgr

        /// <summary>
        /// Returns the SKU prices restricted to the chosen price lists; the manager works on the
        /// context this facade provides, so all of its reads go through that one context.
        /// </summary>
        public List<SKUPrecioEdit> GetPreciosSKU(List<SKUEmpresaSelectionData> skus, List<EntityID<ListaPrecio>> selectedListas, QueryHelper qHelper = null)
        {
            // GetContext receives the caller's qHelper, and the same qHelper goes to
            // DisposeIfNeeded in the finally block, so both steps must keep using the same
            // variable.
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetPreciosSKU(skus, selectedListas);
            }
            catch (Exception ex)
            {
                // HandleException returns an exception rather than throwing one, so the throw here
                // is what the caller receives in place of the raw error.
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on both return and failure, so the context step is never skipped when the
                // manager throws.
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Overload that selects prices by a branch id rather than by an explicit set of price
        /// lists; the rest of the flow is the same as the list-based version.
        /// </summary>
        public List<SKUPrecioEdit> GetPreciosSKU(List<SKUEmpresaSelectionData> skus, long idSucursal, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetPreciosSKU(skus, idSucursal);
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
        /// Always uses a fresh context and saves it itself, so activating a list cannot be joined
        /// to a caller's unit of work through a QueryHelper.
        /// </summary>
        public void ActivarListaDePrecios(EntityID<ListaPrecio> idListaPrecio, bool activar)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.ActivarListaDePrecios(idListaPrecio, activar);
                    // Commits what the manager left pending in this context; if
                    // ActivarListaDePrecios throws, this line is skipped and the using block
                    // disposes the context without saving.
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }

        /// <summary>
        /// Works through the APLANAR_LISTA_PRECIOS stored procedure on a fresh context, with no
        /// SaveChanges afterwards, so any change is what the procedure itself writes to the
        /// database.
        /// </summary>
        public void AplanarListaPreciosExcecute(long idListaPreciosOrigen, long idListaPreciosDestino, bool quitarHerencia)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Passes the source list id as ID_LISTA_PRECIO_ACTUAL, the destination list id
                    // as ID_NUEVA_LISTA_PRECIO and quitarHerencia as a boolean, in that order, as
                    // named parameters of the procedure.
                    ctx.ExecuteStoreProcedure("APLANAR_LISTA_PRECIOS", 108000,
                        new StoredProcedureParameter("ID_LISTA_PRECIO_ACTUAL", idListaPreciosOrigen, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_NUEVA_LISTA_PRECIO", idListaPreciosDestino, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("QUITAR_HERENCIA", quitarHerencia, DbType.Boolean, false, ParameterDirection.Input)
                    );
                }
            }
            catch (Exception ex)
            {
                // Errors from the procedure call and from opening the context both end up here and
                // are translated the same way.
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region ConfiguracionCommonMgr
        /// <summary>
        /// Devuelve si se puede imprimir impresiones una factura en un POS
        /// </summary>
        /// <param name="reason">Devuelve un mensaje descriptivo en el motivo de la negativa</param>
        /// <param name="idPos"></param>
        /// <param name="qHelper"></param>
        /// <returns></returns>
        public bool CanPrint(TipoDocumento tipoDocumento, out string reason, long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The manager expects a typed id, so the raw POS number is wrapped in
                // EntityID<POS> before the call.
                return mgr.CanPrint(tipoDocumento, out reason, new EntityID<POS>(idPos));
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
        /// Asks the configuration manager whether the exchange ticket can be printed on the given
        /// POS; the raw long id is passed through unwrapped.
        /// </summary>
        public bool CanPrintTicketCambio(long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.CanPrintTicketCambio(idPos);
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
        /// Returns the local printer mapping that the configuration manager assigns to exchange
        /// tickets for this POS.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraTicketCambio(long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetMapeoImpresoraTicketCambio(idPos);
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
        /// Devuelve si se puede imprimir el voucher tarjeta de crédito
        /// </summary>
        /// <param name="idPos"></param>
        /// <param name="qHelper"></param>
        /// <returns></returns>
        public Boolean CanPrintVoucherTC(long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.CanPrintVoucherTC(idPos);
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
        /// Opens its own context and does not call SaveChanges, so it only persists what
        /// FacturacionCommonMgr.ImprimirVoucherTC saves on its own.
        /// </summary>
        public void ImprimirVoucherTc(IFactura factura, IFacturaMedioPagoTC medioPagoTC, long IDPos)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.ImprimirVoucherTC(factura, medioPagoTC, IDPos);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Loads the card payment line of a receipt through FacturacionCommonMgr on the shared or
        /// new context chosen by GetContext.
        /// </summary>
        public ReciboMedioPago GetMedioPagoTarjetaCreditoFromRecibo(EntityID<ReciboMedioPago> id, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetMedioPagoTarjetaCreditoFromRecibo(id);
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
        /// Returns the local printer mapping that the configuration manager assigns to card
        /// vouchers for this POS.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraVouchersTC(long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetMapeoImpresoraVouchersTC(idPos);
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
        /// Returns the local printer mapping that the configuration manager assigns to labels for
        /// this POS.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraEtiquetas(long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetMapeoImpresoraEtiquetas(idPos);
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
        /// Busca un MapeoImpresoaLocal dado un idTipoDocumento y un POS
        /// </summary>
        public MapeoImpresoraLocal FindMapeoImpresora(long idTipoDoc, long idPos, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(idTipoDoc), new EntityID<POS>(idPos));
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

        #region FacturacionCommonMgr
        /// <summary>
        /// Queries the context directly instead of going through a manager, reading only the
        /// document-type id of the given document.
        /// </summary>
        public EntityID<TipoDocumento> GetTipoDocumentoIDOfDocumento(EntityID<Documento> doc, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // The cast to long? makes FirstOrDefault yield null when no document matches;
                // without it a missing document with ID 42 would come back as 0 and look like a
                // valid type id.
                var tipoDoc = ctx.EmptyDocumentoSet.Where(x => x.IDDocumento == doc.ID).Select(x => (long?)x.IDTipoDocumento).FirstOrDefault();
                if (tipoDoc != null)
                {
                    // A matching document yields its type id wrapped as EntityID<TipoDocumento>.
                    return new EntityID<TipoDocumento>(tipoDoc.Value);
                }
                // Callers must handle a null result, which means the document id was not found.
                return null;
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

        #region Moneda
        /// <summary>
        /// Returns the local currency as determined by ConfiguracionCommonMgr.GetMonedaLocal.
        /// </summary>
        public Moneda GetMonedaLocal(QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetMonedaLocal();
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
        /// Always opens a new context; codigo and nombre are passed unchanged to the manager, which
        /// applies the filtering.
        /// </summary>
        public List<MonedaSelectionData> GetMonedasByFilters(string codigo, string nombre)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetMonedasByFilters(codigo, nombre);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region StockCommonMgr
        /// <summary>
        /// In this facade qHelper comes before idTipoMovimientoStock, while the manager takes
        /// idTipoMovimientoStock last and no helper, so callers that pass a movement type
        /// positionally must also pass qHelper or use named arguments.
        /// </summary>
        public List<MovimientoStockSelectionData> GetAllMovimientosDeStock(ProductoFilterParam productoFilter, bool incluirCategorias, EntityID<Sucursal> idSucursal, EntityID<Deposito> idDeposito, DateTime fechaDesde, DateTime fechaHasta, List<UnidadGestion> allUnidadesGestionFiltradas, bool usarHoras = false, QueryHelper qHelper = null, EntityID<TipoMovimientoStock> idTipoMovimientoStock = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // usarHoras, defaulting to false, is forwarded unchanged; how it affects the date
                // range is up to StockCommonMgr.
                return mgr.GetAllMovimientosDeStock(productoFilter, incluirCategorias, idSucursal, idDeposito, fechaDesde, fechaHasta, allUnidadesGestionFiltradas, usarHoras, idTipoMovimientoStock);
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
        /// Single-SKU overload: no product filter, category flag or movement-type filter, only the
        /// SKU, the warehouse, the date range and the management units.
        /// </summary>
        public List<MovimientoStockSelectionData> GetAllMovimientosDeStock(EntityID<SKUEmpresa> idSKUEmpresa, EntityID<Deposito> idDeposito, DateTime fechaDesde, DateTime fechaHasta, List<UnidadGestion> allUnidadesGestionFiltradas, bool usarHoras = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetAllMovimientosDeStock(idSKUEmpresa, idDeposito, fechaDesde, fechaHasta, allUnidadesGestionFiltradas, usarHoras);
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
        /// Returns every stock movement type that StockCommonMgr.GetAllTipoMovimientoStock
        /// provides, on the shared or new context.
        /// </summary>
        public List<TipoMovimientoStock> GetAllTipoMovimientoStock(QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetAllTipoMovimientoStock();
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
        /// Looks up stock for one company product in the given branch; calcularStockTeorico is
        /// passed through to decide whether the theoretical figure is computed.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockProducto(long idProductoEmpresa, bool calcularStockTeorico, EntityID<Sucursal> idSucursal, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetConsultaStockProducto(idProductoEmpresa, calcularStockTeorico, idSucursal);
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
        /// The optional filters default to all branches (null list), zero stock included and the
        /// current branch included, and each is forwarded as given.
        /// </summary>
        public Dictionary<long, StockSKUSucursales> GetFotoStockOtrasSucursales(List<EntityID<Producto>> idsProductos, List<long> idsSucursales = null, bool mostrarSoloMayorCero = false, bool incluirStockSucursalActual = true, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetFotoStockOtrasSucursales(idsProductos, idsSucursales, mostrarSoloMayorCero, incluirStockSucursalActual);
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
        /// If skuEmpresa is null, the manager still receives a one-element list holding null, so
        /// how a null item is handled depends on StockCommonMgr.
        /// </summary>
        public ConsultaStock GetConsultaStockSKUEmpresaEnDeposito(SKUEmpresa skuEmpresa, long idDeposito, bool calcularReservados, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                SKUEmpresaSelectionData skuEmpresaSelection = null;
                if (skuEmpresa != null)
                {
                    // Converts the entity into selection data with ProductoCommonMgr on the same
                    // context, so the conversion and the stock query share one context.
                    skuEmpresaSelection = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal).CreateSKUEmpresaSelectionDataFromEntity(skuEmpresa);
                }
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));

                // ignoreStockZero is fixed to false so a single SKU with zero stock still gets a
                // row; FirstOrDefault returns null if the manager returns nothing.
                return mgr.GetConsultaStockSKUEmpresaEnDeposito(new List<SKUEmpresaSelectionData>() { skuEmpresaSelection }, idDeposito, calcularReservados, false).FirstOrDefault();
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
        /// Same as the entity overload but takes ready-made selection data, so no conversion step
        /// is needed.
        /// </summary>
        public ConsultaStock GetConsultaStockSKUEmpresaEnDeposito(SKUEmpresaSelectionData skuEmpresa, long idDeposito, bool calcularReservados, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));

                return mgr.GetConsultaStockSKUEmpresaEnDeposito(new List<SKUEmpresaSelectionData>() { skuEmpresa }, idDeposito, calcularReservados, false).FirstOrDefault();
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
        /// List overload that, unlike the single-SKU ones, lets the caller drop zero-stock rows
        /// through ignoreStockZero.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUEmpresaEnDeposito(List<SKUEmpresaSelectionData> skusEmpresa, long idDeposito, bool calcularReservados, bool ignoreStockZero, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                return mgr.GetConsultaStockSKUEmpresaEnDeposito(skusEmpresa, idDeposito, calcularReservados, ignoreStockZero);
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
        /// Calcula cuánto stock real había en el producto en un determinado momento.
        /// </summary>
        /// <param name="skuEmpresa"></param>
        /// <param name="idDeposito"></param>
        /// <param name="fecha"></param>
        /// <returns></returns>
        public ConsultaStock GetStockRealAFecha(SKUEmpresa skuEmpresa, EntityID<Deposito> idDeposito, DateTime fecha, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                SKUEmpresaSelectionData skuEmpresaSelection = null;
                if (skuEmpresa != null)
                {
                    skuEmpresaSelection = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal).CreateSKUEmpresaSelectionDataFromEntity(skuEmpresa);
                }

                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                // This call leaves ignoreStockZero to the manager's own default rather than
                // setting it.
                return mgr.GetStocksRealAFecha(new List<SKUEmpresaSelectionData>() { skuEmpresaSelection }, idDeposito, fecha).FirstOrDefault();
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
        /// Calcula cuánto stock real había en cada producto en un determinado momento.
        /// El resultado va a ser una lista de los productos pasados como parámetro con el stock calculado.
        /// </summary>
        /// <param name="skusEmpresa"></param>
        /// <param name="idDeposito"></param>
        /// <param name="fecha"></param>
        /// <returns></returns>
        public List<ConsultaStock> GetStockRealAFecha(List<SKUEmpresa> skusEmpresa, EntityID<Deposito> idDeposito, DateTime fecha, bool ignoreStockZero, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                List<SKUEmpresaSelectionData> data = new List<SKUEmpresaSelectionData>();
                if (skusEmpresa != null)
                {
                    var mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Converts each entity in input order with one ProductoCommonMgr, so the
                    // selection list keeps the order of the entities.
                    skusEmpresa.ForEach(x => data.Add(mgr.CreateSKUEmpresaSelectionDataFromEntity(x)));
                }
                var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return stockMgr.GetStocksRealAFecha(data, idDeposito, fecha, ignoreStockZero);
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
        /// Single selection-data overload; the SKU is wrapped in a one-element list and the first
        /// result, or null, is returned.
        /// </summary>
        public ConsultaStock GetStockRealAFecha(SKUEmpresaSelectionData skuEmpresa, EntityID<Deposito> idDeposito, DateTime fecha, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                return mgr.GetStocksRealAFecha(new List<SKUEmpresaSelectionData>() { skuEmpresa }, idDeposito, fecha).FirstOrDefault();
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
        /// Calcula cuánto stock real había en cada producto en un determinado momento.
        /// El resultado va a ser una lista de los productos pasados como parámetro con el stock calculado.
        /// </summary>
        /// <param name="skusEmpresa"></param>
        /// <param name="idDeposito"></param>
        /// <param name="fecha"></param>
        /// <returns></returns>
        public List<ConsultaStock> GetStockRealAFecha(List<SKUEmpresaSelectionData> skusEmpresa, EntityID<Deposito> idDeposito, DateTime fecha, bool ignoreStockZero = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                return mgr.GetStocksRealAFecha(skusEmpresa, idDeposito, fecha, ignoreStockZero);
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
        /// Obtiene todos los SKUEmpresa y su stock en una determinada ubicación
        /// </summary>
        /// <returns></returns>
        public List<ConsultaStock> GetConsultaStockSKUsEmpresaEnUbicacion(ProductoFilterParam productoFilter, long idDepositoUbicacion, List<Calidad> calidadesFiltrar, List<UnidadGestion> allUnidadesGestionFiltradas, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var prodMgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // A location id of zero or less is rejected before any SKU query runs; the
                // exception goes through HandleException like any other error.
                if (idDepositoUbicacion <= 0)
                {
                    throw new ErrorDeProgramacionException($"No se paso el DepositoUbicación en {nameof(GetConsultaStockSKUEmpresaEnUbicacion)}");
                }
                // The SKU set comes from GetSKUsEmpresaByFilter with fixed true and false flags,
                // so callers cannot change those two options through this method.
                var sKUsEmpresaSelection = prodMgr.GetSKUsEmpresaByFilter(calidadesFiltrar, allUnidadesGestionFiltradas, true, false, productoFilter);
                var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return stockMgr.GetConsultaStockSKUEmpresaEnUbicacion(sKUsEmpresaSelection, idDepositoUbicacion);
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
        /// Same location query for SKUs the caller has already selected; the id check still runs
        /// first.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUEmpresaEnUbicacion(List<SKUEmpresaSelectionData> sKUsEmpresaSelection, long idDepositoUbicacion, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                if (idDepositoUbicacion <= 0)
                {
                    throw new ErrorDeProgramacionException($"No se paso el DepositoUbicación en {nameof(GetConsultaStockSKUEmpresaEnUbicacion)}");
                }
                var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return stockMgr.GetConsultaStockSKUEmpresaEnUbicacion(sKUsEmpresaSelection, idDepositoUbicacion);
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
        /// Needs a non-null entity; a null one raises ArgumentNullException, which HandleException
        /// then translates.
        /// </summary>
        public ConsultaStock GetConsultaStockSKUEmpresa(SKUEmpresa skuEmpresa, long idSucursal, bool calcularStockTeorico, QueryHelper qHelper = null, bool loadSkuData = true)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                if (skuEmpresa == null)
                {
                    throw new ArgumentNullException(nameof(skuEmpresa));
                }

                SKUEmpresaSelectionData skuEmpresaSelection;
                // With loadSkuData false, only the ID is filled in, avoiding a load when the stock
                // query needs nothing more than the identifier.
                if (loadSkuData)
                {
                    // With a helper the entity is converted on the helper's context; without one,
                    // GetSKUsEmpresaSelectionByIDSinCategorias loads the data by id through a
                    // separate facade call.
                    if (qHelper != null)
                    {
                        skuEmpresaSelection = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal).CreateSKUEmpresaSelectionDataFromEntity(skuEmpresa);
                    }
                    else
                    {
                        skuEmpresaSelection = GetSKUsEmpresaSelectionByIDSinCategorias(skuEmpresa.GetEntityID());
                    }
                }
                else
                {
                    skuEmpresaSelection = new SKUEmpresaSelectionData() { ID = skuEmpresa.ID };
                }
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                // Unlike the warehouse and date queries, this uses First, so an empty result
                // raises an exception instead of returning null.
                return mgr.GetConsultaStockSKUsEmpresa(new List<SKUEmpresaSelectionData>() { skuEmpresaSelection }, new List<long>() { idSucursal }, calcularStockTeorico).First();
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
        /// Selection-data overload; it also uses First, so an empty manager result becomes an error
        /// passed through HandleException.
        /// </summary>
        public ConsultaStock GetConsultaStockSKUEmpresa(SKUEmpresaSelectionData skuEmpresa, long idSucursal, bool calcularStockTeorico, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal)).GetConsultaStockSKUsEmpresa(new List<SKUEmpresaSelectionData>() { skuEmpresa }, new List<long>() { idSucursal }, calcularStockTeorico).First();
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
        /// Wraps the single branch id in a list because the manager's query accepts several
        /// branches.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUsEmpresa(List<SKUEmpresaSelectionData> skusEmpresa, long idSucursal, bool calcularStockTeorico, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = (new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal));
                return mgr.GetConsultaStockSKUsEmpresa(skusEmpresa, new List<long>() { idSucursal }, calcularStockTeorico);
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


        #endregion StockCommonMgr

    }
}
