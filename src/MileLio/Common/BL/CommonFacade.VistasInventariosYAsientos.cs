  /*
   * Business-layer facade operations for saved SQL-query views, per-user grid layouts, billing and
   * cash-closing hooks, inventories, accounting entries (asientos), payment-method and cheque
   * queries, and promotion groups. Nearly every method opens its own context with CreateNewContext
   * and disposes it when the call ends. Each method either reads or changes entities on that
   * context directly, or builds a manager from the context plus this facade's CallerUser, Empresa
   * and Sucursal and forwards the call. Most methods catch every exception and rethrow what
   * BLExceptionHandler.HandleException returns. The category column builder caches its text in the
   * shared _CodigosColumnsStringForConsultaSQL field.
   */
  using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using System.Data.Common;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Database methods

        #region Categorias
        /// <summary>
        /// Builds a SQL select-list fragment with one line per product category that has at least
        /// one EstructurasUnidadGestion, in the form "COD_CAT_{id} [{Codigo}_cod], " plus a line
        /// break. The first non-blank result is kept in _CodigosColumnsStringForConsultaSQL and
        /// returned on later calls without querying again. For example, category 5 with code "A"
        /// yields "COD_CAT_5 [A_cod]".
        /// </summary>
        private static string GetCategoriaCodigosColumnsStringForConsultaSQL(MileLioEntities ctx)
        {
            var sb = new System.Text.StringBuilder();
            // Only a null or blank cache triggers the query. When no category qualifies, the cache
            // is set to "", so the query runs again on the next call.
            if (StringUtils.IsNullOrWhiteSpace(_CodigosColumnsStringForConsultaSQL))
            {
                var l = ctx.EmptyCategoriaProductoSet
                .Where(x => x.EstructurasUnidadGestion.Any())
                .Select(x => new { x.IDCategoriaProducto, x.Codigo })
                .ToList();
                foreach (var i in l)
                {
                    // Any "]" in the code is doubled so the code stays inside the bracketed alias.
                    // For example, "A]B" becomes "[A]]B_cod]".
                    sb.Append(StringUtils.FormatString("COD_CAT_{0} [{1}_cod], \r\n", i.IDCategoriaProducto, i.Codigo?.Replace("]", "]]")));
                }
                // Every appended entry is much longer than three characters, so once anything was
                // appended the Remove below stays in range.
                if (sb.Length > 1)
                {
                    // Drops the last three characters: the space and the line break after the
                    // final entry.
                    _CodigosColumnsStringForConsultaSQL = sb.ToString().Remove(sb.Length - 3, 3);
                }
                else
                {
                    _CodigosColumnsStringForConsultaSQL = "";
                }
            }
            return _CodigosColumnsStringForConsultaSQL;
        }
        #endregion

        #region Consultas SQL

        /// <summary>
        /// Guarda la vista en la BD.
        /// Si la vista es null, se inserta una nueva vista.
        /// Si la vista no es null, se actualiza con los datos enviados.
        /// </summary>
        public ConsultaSQLView SaveConsultaSQLView(ConsultaSQL consulta, ConsultaSQLView view, string layout, string nombreView, TipoViewConsultaSQL tipoView)
        {
            // Inserts a new view under the given query when view is null; otherwise it overwrites
            // the name, layout and type of the passed view. In both cases it saves and returns the
            // same instance it worked on.
            try
            {
                // This check sits inside the try, so the ArgumentNullException is also passed
                // through HandleException before it reaches the caller.
                if (consulta == null)
                {
                    throw new ArgumentNullException(nameof(consulta));
                }

                using (var context = this.CreateNewContext())
                {
                    if (view == null)
                    {
                        view = new ConsultaSQLView();
                        view.Layout = layout;
                        view.Nombre = nombreView;
                        view.TipoView = tipoView;
                        // The new view is attached through the parent's Views collection, and the
                        // whole consulta graph is applied, so the insert carries its link to the
                        // query.
                        consulta.Views.Add(view);
                        context.ApplyChanges(consulta);
                    }
                    else
                    {
                        // Tracking is started before the properties are assigned, so the three
                        // assignments below are recorded as modifications that ApplyChanges can
                        // send to the database.
                        view.StartTracking();
                        view.Nombre = nombreView;
                        view.Layout = layout;
                        view.TipoView = tipoView;
                    }

                    // Runs in both branches. In the insert branch the view was already applied as
                    // part of consulta, and applying it again leaves it in the same graph.
                    context.ApplyChanges(view);
                    context.SaveChanges();

                    // Resets change tracking on the caller's objects after a successful save, so a
                    // later save with these same instances does not repeat the insert or update.
                    consulta.AcceptChanges();
                    consulta.Views.ToList().ForEach(x => x.AcceptChanges());

                    return view;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Deletes
        
        /// <summary>
        /// Deletes the query whose IDConsultaSQL equals entity.ID, loading a fresh instance instead
        /// of attaching the caller's object. An ID that does not exist is ignored without error.
        /// </summary>
        public void DeleteConsultaSQL(ConsultaSQL entity)
        {
            // This null check is outside the try, so this ArgumentNullException reaches the caller
            // without going through HandleException.
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var instance = context.EmptyConsultaSQLSet.FirstOrDefault(x => x.IDConsultaSQL == entity.ID);
                    if (instance == null)
                    {
                        // no existe, ok, no hago nada
                        return;
                    }
                    context.DeleteObject(instance);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Same delete pattern, keyed by viewID.ID. A view that is already gone is treated as
        /// success.
        /// </summary>
        public void DeleteConsultaSQLView(EntityID<ConsultaSQLView> viewID)
        {
            if (viewID == null) throw new ArgumentNullException(nameof(viewID));
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var instance = context.EmptyConsultaSQLViewSet.FirstOrDefault(x => x.IDConsultaSQLView == viewID.ID);
                    if (instance == null)
                    {
                        // no existe, ok, no hago nada
                        return;
                    }
                    context.DeleteObject(instance);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Casos de Uso Grid

        /// <summary>
        /// Returns the layouts stored for one grid screen that the user created, plus all public
        /// ones from any user.
        /// </summary>
        public List<CasoUsoGridView> GetAllCasosDeUsoGridView(long idUsuario, string nombrePantallaGrilla)
        {
            try
            {
                if (nombrePantallaGrilla == null) throw new ArgumentNullException(nameof(nombrePantallaGrilla));

                // The screen name is upper-cased here, and SaveCasoUsoGridView upper-cases it when
                // it stores it, so a call with "clientes" matches a row saved as "Clientes".
                nombrePantallaGrilla = nombrePantallaGrilla.ToUpper();

                using (var context = CreateNewContext())
                {
                    return context.CasoUsoGridViewSet
                        .Where(x => x.NombrePantallaGrilla.Equals(nombrePantallaGrilla) && (x.UsrCreacion == idUsuario || x.Publica))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Inserts a new grid layout when entity is null; otherwise it updates an existing one. The
        /// update changes only the layout and the modification user and date. Name, screen and
        /// visibility stay as they were, and visibility has its own method. An ID that is not found
        /// changes nothing, but SaveChanges still runs.
        /// </summary>
        public void SaveCasoUsoGridView(EntityID<CasoUsoGridView> entity, string nombrePantallaGrilla, string nombreVista, bool esPublica, string layout, long idUsuario)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    if (entity == null)
                    {

                        // nombrePantallaGrilla must be non-null here, because ToUpper on null
                        // throws, and that exception is wrapped by the catch below.
                        var caso = new CasoUsoGridView
                        {
                            NombrePantallaGrilla = nombrePantallaGrilla.ToUpper(),
                            NombreVista = nombreVista,
                            Publica = esPublica,
                            Layout = layout,
                            UsrCreacion = idUsuario,
                            FechaCreacion = DateTime.Now
                        };

                        context.ApplyChanges(caso);


                    }
                    else
                    {
                        var caso = context.CasoUsoGridViewSet.Where(x => x.IDCasoUsoGridView == entity.ID).FirstOrDefault();
                        if (caso != null)
                        {
                            caso.Layout = layout;
                            caso.UsrModificacion = idUsuario;
                            caso.FechaModificacion = DateTime.Now;
                            context.ApplyChanges(caso);
                        }
                    }

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Deletes by IDCasoUsoGridView. A row that is missing is silently skipped, as in the other
        /// deletes.
        /// </summary>
        public void DeleteCasoUsoGridView(CasoUsoGridView entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var instance = context.EmptyCasoUsoGridViewSet.FirstOrDefault(x => x.IDCasoUsoGridView == entity.ID);
                    if (instance == null)
                    {
                        // no existe, ok, no hago nada
                        return;
                    }
                    context.DeleteObject(instance);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Only flips Publica for one layout and returns quietly when the ID does not exist. There
        /// is no try/catch here, so exceptions reach the caller as they were thrown.
        /// </summary>
        public void UpdateCasoUsoGridViewVisibilidad(long idCasoUsoGridView, bool esPublica)
        {
            using (var context = this.CreateNewContext())
            {
                var caso = context.CasoUsoGridViewSet.Where(x => x.IDCasoUsoGridView == idCasoUsoGridView).FirstOrDefault();
                if (caso != null)
                {
                    caso.Publica = esPublica;
                }
                else
                {
                    return;
                }

                context.ApplyChanges(caso);
                context.SaveChanges();
            }
        }

        #endregion

        #region Facturación

        /// <summary>
        /// Hands the invoice to FacturacionCommonMgr on a fresh context and returns its string
        /// result. The facade itself calls no SaveChanges, so any persistence depends on the
        /// manager.
        /// </summary>
        public string ExecuteAfterFactura(FacturaSelectionData factura, bool isRollbackFactura = false)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.ExecuteAfterFactura(factura, isRollbackFactura, true);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Forwards the annulment of a form to DocumentoCommonMgr and returns the manager's string
        /// unchanged.
        /// </summary>
        public string ExecuteAfterAnulacionFormulario(AnulacionFormularioSelectionData anulacion)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new DocumentoCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.ExecuteAfterAnulacionFormulario(anulacion);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Runs the manager's post-cash-closing step for one ArqueoCaja. The facade does not call
        /// SaveChanges afterwards.
        /// </summary>
        public void ExecuteAfterCierreCaja(EntityID<ArqueoCaja> cierre)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    mgr.ExecuteAfterCierreCaja(cierre);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Configuracion

        /// <summary>
        /// The IShopping instance is obtained while the context is open, and the context is
        /// disposed as soon as this method returns.
        /// </summary>
        public IShopping GetInterfazShopping(string codeName)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new ConfiguracionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetInterfazShopping(codeName);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Inventarios

        /// <summary>
        /// Returns the IDs the stock manager reports for open partial inventories of a deposit.
        /// idInventarioAIgnorar is passed through so the inventory being edited can be excluded.
        /// </summary>
        public List<long> GetArticulosEnInventariosParcialesAbiertos(EntityID<Deposito> idDeposito, long? idInventarioAIgnorar)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetArticulosEnInventariosParcialesAbiertos(idDeposito, idInventarioAIgnorar);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// The manager only stages the inventory and its lines on the context. This method then
        /// saves and calls AcceptChanges on e, in that order, so e is marked unchanged only after
        /// the save succeeds.
        /// </summary>
        public void SaveInventarioNoFinalizado(Inventario e, List<InventarioSKUSelectionData> lineas)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    mgr.SaveInventarioNoFinalizado(e, lineas);

                    context.SaveChanges();
                    e.AcceptChanges();

                }
            }
            catch (Exception ex)
            {
                // The entity is given to the handler together with the exception, which lets the
                // handler relate the error to e.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        /// <summary>
        /// Read-only query forwarded to StockCommonMgr with the caller's filters. The result list
        /// is produced before the context is disposed.
        /// </summary>
        public List<InventarioSelectionData> GetInventariosByFilter(string usuario, EntityID<Sucursal> idSucursal, EntityID<Deposito> idDeposito, bool soloNoFinalizados)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetInventariosByFilter(usuario, idSucursal, idDeposito, soloNoFinalizados);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public List<InventarioSKUSelectionData> GetInvetarioSKUs(EntityID<Inventario> idInventario)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetInventarioSKUs(idInventario);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Forwards the check for a total inventory that is still not finalized in the given
        /// deposit.
        /// </summary>
        public bool ExisteInventarioTotalNoFinalizado(EntityID<Deposito> deposito)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.ExisteInventarioTotalNoFinalizado(deposito);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// The manager applies the differences and comments to the context. The single SaveChanges
        /// afterwards stores all of them together.
        /// </summary>
        public void RegularizarInventario(EntityID<Inventario> inventario, List<InventarioSKUSelectionData> diferencias, string comentarios)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new StockCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    mgr.RegularizarInventario(inventario, diferencias, comentarios);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Unlike the other deletes here, a missing inventory is an error: EntityNotFoundException
        /// is thrown and goes through HandleException.
        /// </summary>
        public void DeleteInventario(EntityID<Inventario> inventario)
        {
            try
            {
                if (inventario == null) throw new ArgumentNullException(nameof(inventario));
                using (var context = CreateNewContext())
                {
                    var instance = context.EmptyInventarioSet.Where(x => x.IDInventario == inventario.ID).FirstOrDefault();
                    if (instance == null)
                    {
                        throw new EntityNotFoundException(typeof(Inventario), inventario.ID);
                    }

                    context.DeleteObject(instance);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Asientos

        /// <summary>
        /// Generates the entries for one cash closing, always forcing regeneration, with no
        /// specific document and false as the last flag. The result is true only when the manager
        /// returns a tuple whose first item is 1. For example, (1, 3, "ok") gives true, while null
        /// or (0, 0, "...") gives false.
        /// </summary>
        public bool GenerarAsiento(EntityID<ArqueoCaja> idArqueoCierreDeCaja, string outputDir, 
                                    string logfile, bool actualizarFechaPasajeContabilidad, char fieldSeparator, 
                                    bool incluirFilaRotulos, int maxDifRedondeoInternoAutomatico)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var test = new AsientosMgr(context, this.CallerUser, this.Empresa, this.Sucursal);

                    var output = test.GenerarAsientos(idArqueoCierreDeCaja, true, outputDir, logfile, actualizarFechaPasajeContabilidad, fieldSeparator, incluirFilaRotulos, maxDifRedondeoInternoAutomatico, null, false);
                    return output == null ? false : output.Item1 == 1;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Same generation for one closing, but the caller chooses regeneration and an optional
        /// single document, and gets the manager's full tuple back.
        /// </summary>
        public Tuple<int, int, string> GenerarAsientos(EntityID<ArqueoCaja> idArqueo, bool forzarRegeneracion, string outputDir, string logFile, bool actualizarFechaPasajeContabilidad, char fieldSeparator, bool incluirFiltaRotulos, int maxDifRedondeoInternoAutomatico, long? idDocumentoAGenerar)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var test = new AsientosMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return test.GenerarAsientos(idArqueo, forzarRegeneracion, outputDir, logFile, actualizarFechaPasajeContabilidad, fieldSeparator, incluirFiltaRotulos, maxDifRedondeoInternoAutomatico, idDocumentoAGenerar, false);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Company-wide overload that passes an optional date and the eliminarAsientosVacios flag
        /// on to the manager, and returns the manager's tuple as it is.
        /// </summary>
        public Tuple<int, int, string> GenerarAsientos(EntityID<Empresa> idEmpresa, DateTime? fechaProcesar, bool forzarRegeneracion, string outputDir, string logFile, bool actualizarFechaPasajeContabilidad, char fieldSeparator, bool incluirFilaRotulos, int maxDifRedondeoInternoAutomatico, bool eliminarAsientosVacios)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var test = new AsientosMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return test.GenerarAsientos(idEmpresa, fechaProcesar, forzarRegeneracion, outputDir, logFile, actualizarFechaPasajeContabilidad, fieldSeparator, incluirFilaRotulos, maxDifRedondeoInternoAutomatico, eliminarAsientosVacios);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Clears FechaPasajeContabilidad so the closing appears again as not yet passed to
        /// accounting. A missing closing throws EntityNotFoundException.
        /// </summary>
        public void MarcarAsientoPendienteGeneracion(EntityID<ArqueoCaja> arqueo)
        {
            try
            {
                if (arqueo == null) throw new ArgumentNullException(nameof(arqueo));

                using (var context = CreateNewContext())
                {
                    var instance = context.ArqueoCajaSet.Where(x => x.IDArqueoCaja == arqueo.ID).FirstOrDefault();
                    if (instance == null)
                    {
                        throw new EntityNotFoundException(typeof(ArqueoCaja), arqueo.ID);
                    }
                    // No ApplyChanges is used. The change on the instance loaded by this context
                    // is what SaveChanges writes.
                    instance.FechaPasajeContabilidad = null;
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion
        #region Promociones
        /// <summary>
        /// The manager takes tarjeta after incluirVales, so the argument order differs from this
        /// method's own signature. Both trailing flags are false here, while the promotions query
        /// passes its own filter and true in those places.
        /// </summary>
        public List<ConsultaMediosPagoData> ConsultaMediosPago(DateTime FechaDesde,DateTime FechaHasta, EntityID<Sucursal> sucursal, EntityID<Caja> caja, EntityID<Cliente> cliente, EntityID<TarjetaCredito> tarjeta, EntityID<ArqueoCaja> aperturaID, bool incluirVales, List<string> selectedPromocionesFinancieras, EntityID<TipoMedioPago> tipoMedioPago)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.ConsultaMediosPago(FechaDesde, FechaHasta, sucursal, caja, cliente,   aperturaID, incluirVales, tarjeta, selectedPromocionesFinancieras, false, false, tipoMedioPago);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

        }

        /// <summary>
        /// Same manager query as ConsultaMediosPago, but cliente is fixed to null, vouchers are
        /// excluded, and there is no payment-type filter. SoloPendientesDevolverIVA goes in the
        /// tenth position and true in the eleventh.
        /// </summary>
        public List<ConsultaMediosPagoData> ConsultaMediosPagoPromociones(DateTime FechaDesde, DateTime FechaHasta, EntityID<Sucursal> sucursal, EntityID<Caja> caja, EntityID<TarjetaCredito> tarjeta, EntityID<ArqueoCaja> aperturaID, List<string> selectedPromocionesFinancieras, bool SoloPendientesDevolverIVA)
        {
           
            try
            {
                
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.ConsultaMediosPago(FechaDesde, FechaHasta, sucursal, caja, null, aperturaID, false, tarjeta, selectedPromocionesFinancieras, SoloPendientesDevolverIVA, true, null);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Método para validar si hay Devoluciones IVA Promo pendientes.
        /// </summary>
        /// <param name="aperturaID">Apertura.</param>
        /// <returns>True si hay, false, NO</returns>
        public bool ExistenDevolucionesIVAPromoPendientes(EntityID<ArqueoCaja> aperturaID)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    // The whole check is done by FacturacionCommonMgr for the given opening.
                    return mgr.ExistenDevolucionesIVAPromoPendientes(aperturaID);                    
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region ChequesRecibidos
        /// <summary>
        /// Cheque query forwarded to the billing manager. A null filter is passed through as it is,
        /// so its meaning is decided by the manager.
        /// </summary>
        public List<ConsultaMediosPagoData> GetChequesRecibidos(DateTime fechaDesde, DateTime fechaHasta, EntityID<Caja> idCaja, EntityID<Moneda> idMoneda, EntityID<Cliente> idCliente)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetChequesRecibidos(fechaDesde, fechaHasta, idCaja, idMoneda, idCliente);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion
        
        #region PromocionesMgr
        /// <summary>
        /// Busca la promoción en la sucursal, sino lo busca en la mariz.
        /// Busca por tipo de grupo de la sucursal.
        /// </summary>
        public PromocionesGrupo GetGrupoPromocionesSucursal(Sucursal sucursal)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var mgr = new PromocionesCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    // The lookup order described above is carried out entirely by
                    // PromocionesCommonMgr.
                    return mgr.GetGrupoPromocionesSucursal(sucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Loads promotion-group rows with the promotion and the three disabled-item collections
        /// loaded together. It can reuse a context supplied through qHelper instead of always
        /// creating one.
        /// </summary>
        public List<PromocionEnGrupo> GetPromocionesEnGrupo(QueryHelper qHelper = null)
        {
            // This call is outside the try, so a failure while getting the context is not wrapped
            // by HandleException, and the finally block is never reached.
            MileLioEntities context = this.GetContext(qHelper);

            try
            { 
                // When Empresa is set, only promotions of that company are returned. When it is
                // null, the rows of every company are returned.
                if (this.Empresa != null)
                {
                    return context.EmptyPromocionEnGrupoSet
                    .Include(x => x.Promocion)
                    .Include(x => x.PlanesPagosDeshabilita)
                    .Include(x => x.PromocionesDeshabilita)
                    .Include(x => x.PromocionesFinancieraDeshabilita)
                    .Where(x => x.Promocion.IDEmpresa == this.Empresa.ID)
                    .ToList();
                }
                return context.EmptyPromocionEnGrupoSet
                .Include(x => x.Promocion)
                .Include(x => x.PlanesPagosDeshabilita)
                .Include(x => x.PromocionesDeshabilita)
                .Include(x => x.PromocionesFinancieraDeshabilita)
                .ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on success and on failure alike. DisposeIfNeeded receives qHelper, so it
                // can tell a context this call owns from one the caller still needs.
                DisposeIfNeeded(qHelper, context);
            }
        }

        #endregion

        #endregion

    }


}
