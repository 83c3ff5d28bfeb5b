/*
 * Exposes server operations for financial promotions and payment plans, branch targets, saved SQL
 * queries, clock-in and clock-out records, business variables, discount control and auditing,
 * commissions, promotion groups, stock limits, external system code mappings and the last product
 * import process id. Write methods open a fresh context in a using block, apply self-tracking
 * entities or delegate to a manager, then commit with one SaveChanges call. Read methods take a
 * QueryHelper, obtain the context through GetContext and release it in finally through
 * DisposeIfNeeded. Every method passes any exception through BLExceptionHandler.HandleException
 * and throws what it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using MileLio.Commons.Utils;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
 
        #region PromocionesFinancieras

        /// <summary>
        /// Deletes a financial promotion after detaching it from every branch that references it,
        /// so each link is removed before the row itself is deleted.
        /// </summary>
        public void DeletePromocionFinanciera(EntityID<PromocionFinanciera> promocion)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // Single throws when no promotion has this ID, and the handler below then
                    // rethrows it; Include loads the branches so the loop has the links to remove.
                    PromocionFinanciera promocionFin = ctx.EmptyPromocionFinancieraSet.Include(x => x.Sucursales).Single(x => x.IDPromocionFinanciera == promocion.ID);
                    // ToList takes a snapshot of the branches, so the loop does not depend on a
                    // collection that RemoveWithDelete shrinks on each pass.
                    foreach (Sucursal suc in promocionFin.Sucursales.ToList())
                    {
                        // Tracking must be on before the removal, so that the branch records the
                        // removed link and ApplyChanges can pass it to the context.
                        suc.StartTracking();
                        suc.PromocionesFinancieras.RemoveWithDelete(promocionFin);
                        ctx.ApplyChanges(suc);
                    }
                    // The link removals and the promotion delete are committed together by the
                    // single SaveChanges that follows.
                    ctx.DeleteObject(promocionFin);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Any persisting of the marks is left to ConfiguracionMgr; this wrapper only supplies a
        /// fresh context with the caller, company and branch, and disposes it afterwards.
        /// </summary>
        public void SetIsUsedMarkToPromocionesFinancieras(IEnumerable<PromocionFinanciera> promociones)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var configMgr = new ConfiguracionMgr (ctx, CallerUser, Empresa, Sucursal);
                    configMgr.SetIsUsedMarkToPromocionesFinancieras(promociones);
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same shape as the financial promotion variant, but for payment plans; the manager does
        /// the work and any saving.
        /// </summary>
        public void SetIsUsedMarkToPlanPagos(IEnumerable<PlanPagos> planes)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    var configMgr = new ConfiguracionMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    configMgr.SetIsUsedMarkToPlanPagos(planes);
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns one tuple per card and bank with its list of plans and promotions; the flag asks
        /// the manager to include ones whose validity starts later.
        /// </summary>
        public List<Tuple<TarjetaCredito, Banco, List<object>>> GetPlanesYPromosHabilitadasSucursal(EntityID<Sucursal> idSucursal, bool incluirVigentesAFuturo, QueryHelper qHelper)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var configMgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return configMgr.GetPlanesYPromosHabilitadasSucursal(idSucursal, incluirVigentesAFuturo);
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // The context may belong to the caller through qHelper, so disposal is left to
                // DisposeIfNeeded, not to a using block.
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        #endregion PromocionesFinancieras

        /// <summary>
        /// Monthly and periodic targets are applied to one context and saved in a single
        /// SaveChanges call, so both lists are committed together; a null list throws inside the
        /// try and reaches the handler.
        /// </summary>
        public void SaveObjetivosSucursal(List<ObjetivoSucursal> objetivosMensuales, List<ObjetivoSucursal> objetivosPeriodicos)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    objetivosMensuales.ForEach(x => ctx.ApplyChanges(x));
                    objetivosPeriodicos.ForEach(x => ctx.ApplyChanges(x));
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Filters targets by code, description and the given branches; includeObjetivoDiario is
        /// passed through to the manager unchanged.
        /// </summary>
        public List<Model.ReportsDTO.RptObjetivoSucursal> GetObjetivosSucursales(string codigoObjetivo, string descripcionObjetivo, EntityID<Sucursal>[] sucursales, bool includeObjetivoDiario)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var sucMgr = new SucursalCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return sucMgr.GetObjetivosSucursales(codigoObjetivo, descripcionObjetivo, sucursales, includeObjetivoDiario);
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Saves a stored SQL query together with its parameters, then marks the client copies as
        /// unchanged.
        /// </summary>
        public void SaveConsultaSQL(ConsultaSQL e)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    // AcceptChanges runs only after SaveChanges succeeds, so on failure the entity
                    // and its parameters keep their pending changes; passing e to the handler
                    // gives it the entity that failed.
                    e.AcceptChanges();
                    e.Parametros.ToList().ForEach(x =>
                    {
                        x.AcceptChanges();
                    });
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex, e);
            }
        }
        /// <summary>
        /// Records an entry and exit for a user at a branch; the manager builds the record and this
        /// method commits it.
        /// </summary>
        public void SaveEntrada(EntityID<Usuario> usuario, EntityID<Sucursal> sucursal, DateTime horaEntrada, DateTime horaSalida, EntityID<TipoEmpleado> idTipoEmpleado, string ComentariosRegistro)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.SaveEntradaSalida(usuario, sucursal, horaEntrada, horaSalida, idTipoEmpleado, ComentariosRegistro);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// cantidadRegistros is passed to the manager as the number of recent records to return.
        /// </summary>
        public List<EntradaSalida> GetUltimosRegistrosEntradaSalida(EntityID<Usuario> usuario, EntityID<Sucursal> sucursal, int cantidadRegistros, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                return mgr.GetUltimosRegistrosEntradaSalida(usuario, sucursal, cantidadRegistros);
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
        /// Sets the exit time and comments on an existing entry record, then commits.
        /// </summary>
        public void SaveSalida(EntityID<EntradaSalida> registroEntrada, DateTime horaSalida, string ComentariosRegistro)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                    mgr.SaveSalida(registroEntrada, horaSalida, ComentariosRegistro);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void EliminarEntradaSalida(EntityID<EntradaSalida> registroEntrada)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                    mgr.EliminarEntradaSalida(registroEntrada);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns every stored value for the named business variable, read through the context
        /// from qHelper.
        /// </summary>
        public List<VariableNegocio> GetValoresVariablesNegocio(string nombre, QueryHelper qHelper)
        {
            var ctx = GetContext(qHelper);
            try
            {
                ConfiguracionMgr mgr = new ConfiguracionMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                return mgr.GetValoresVariablesNegocio(nombre);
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
        /// Deleted values are marked and applied first, then the new or changed ones, and one
        /// SaveChanges commits them all together.
        /// </summary>
        public void SaveValoresVariableNegocio(List<VariableNegocio> valores, List<VariableNegocio> deleted)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    foreach (VariableNegocio vd in deleted)
                    {
                        // MarkAsDeleted sets the self-tracking state, so ApplyChanges turns the
                        // object into a delete in the context.
                        vd.MarkAsDeleted();
                        ctx.ApplyChanges(vd);
                    }
                    foreach (VariableNegocio v in valores)
                    {
                        ctx.ApplyChanges(v);
                    }
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes every value of a business variable whose name matches ignoring case.
        /// </summary>
        public void DeleteVariableNegocio(string nombre)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // Both sides are upper-cased, so "iva" matches rows named "IVA" and "Iva"
                    // alike; when nothing matches the list is empty and SaveChanges has nothing to
                    // write.
                    List<MileLio.Entities.VariableNegocio> victims = ctx.EmptyVariableNegocioSet.Where(x => x.Nombre.ToUpper() == nombre.ToUpper()).ToList();
                    foreach (MileLio.Entities.VariableNegocio victim in victims)
                    {
                        ctx.DeleteObject(victim);
                    }
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #region ControlDesucnetos
        /// <summary>
        /// The three with-flags choose which kinds of discount to report: user-entered, promotion
        /// or card discounts; soloPendientesAuditar limits the result to documents still awaiting
        /// audit.
        /// </summary>
        public List<ParamObjects.ControlDescuentosPorDocumento> GetDocumentosForControlDescuentos(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, bool soloPendientesAuditar, bool withDescuentoUsuario, bool withDescuentoPromos, bool withDescuentosTarjetas, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                DocumentoMgr dm = new DocumentoMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                return dm.GetDocumentosForControlDescuentos(sucursalID, fechaDesde, fechaHasta, soloPendientesAuditar, withDescuentoUsuario, withDescuentoPromos, withDescuentosTarjetas);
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
        #region AUDITORIA

        /// <summary>
        /// Sets or clears the audit mark on a document's discount control according to auditar,
        /// then commits.
        /// </summary>
        public void AuditarControlDescuento(EntityID<Documento> documento, bool auditar)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    var dm = new DocumentoMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    dm.AuditarControlDescuento(documento, auditar);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion  AUDITORIA


        #region ControlDesucnetos Articulos
        /// <summary>
        /// Article-level version of the discount control query; it has no card discount or
        /// pending-audit filter.
        /// </summary>
        public List<ParamObjects.ControlDescuentosPorArticulos> GetArticulosForControlArticulos(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, bool withDescuentoUsuario, bool withDescuentoPromos, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                DocumentoMgr dm = new DocumentoMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                return dm.GetArticulosForControlArticulos(sucursalID, fechaDesde, fechaHasta, withDescuentoUsuario, withDescuentoPromos);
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

        #endregion ControlDesucnetos Articulos
        #endregion Control Descuentos

        #region Comisiones

        /// <summary>
        /// Lists generated commissions for a branch and date range, optionally narrowed to one
        /// seller and employee type; comisionesRecalculadas is passed to FacturacionMgr unchanged.
        /// </summary>
        public List<ParamObjects.ComisionGeneradas> GetComisionesGeneradas(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, EntityID<Usuario> usuarioVendedorID, long? idTipoEmpleado, bool comisionesRecalculadas, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                FacturacionMgr fm = new FacturacionMgr(ctx, CallerUser, this.Empresa, this.Sucursal);
                return fm.GetComisionesGeneradas(sucursalID, fechaDesde, fechaHasta, usuarioVendedorID, idTipoEmpleado, comisionesRecalculadas);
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

        #endregion Comisiones

        /// <summary>
        /// The manager performs the delete in the context and this method commits it.
        /// </summary>
        public void DeletePromocion(EntityID<Promocion> idPromocion)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var promoMgr = new PromocionesCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    promoMgr.DeletePromocion(idPromocion);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Same flow as DeletePromocion, for a promotion group.
        /// </summary>
        public void DeletePromocionesGrupo(EntityID<PromocionesGrupo> entityID)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var promoMgr = new PromocionesCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    promoMgr.DeletePromocionesGrupo(entityID);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Returns the company's sales promotion groups with their branches loaded.
        /// </summary>
        public List<PromocionesGrupo> GetAllPromocionesGrupo(QueryHelper qHelper)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // FilterEmpresaAndBorrados(Empresa) restricts the groups to the current company,
                // and only groups of type Ventas are kept.
                List<PromocionesGrupo> promocionesGrupo = ctx.EmptyPromocionesGrupoSet.FilterEmpresaAndBorrados(Empresa).Include(x => x.Sucursales).Where(x => x.tTipoPromocionComision == (int)TipoPromocionComision.Ventas).ToList();
                List<Promocion> promos = ctx.EmptyPromocionSet.ToList();
                List<PromocionEnGrupo> pgs = ctx.EmptyPromocionEnGrupoSet.Include(x => x.PromocionesDeshabilita).ToList();

                List<PlanPagos> planesPagos = ctx.EmptyPlanPagosSet.Include(x => x.PromocionesDeshabilita).Where(x => x.PromocionesDeshabilita.Any()).ToList();
                List<PromocionFinanciera> pfs = ctx.EmptyPromocionFinancieraSet.Include(x => x.PromocionesDesahbilita).Where(x => x.PromocionesDesahbilita.Any()).ToList();

                return promocionesGrupo;
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Lists financial promotions still valid today or later, optionally also those that
        /// disable some promotion.
        /// </summary>
        public List<PromocionFinanciera> GetPromocionesFinancierasVigentesFuturoODeshabilitanAlgunaPromocionGrupo(QueryHelper qHelper, bool incluirInactivas = true)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // DateTime.Today is midnight of the current day, so an end date stored at
                // midnight today is still kept for the whole of that day.
                DateTime hoy = DateTime.Today;
                List<PromocionFinanciera> res = null;
                // With incluirInactivas true, a promotion is also kept when it disables at least
                // one promotion: one that ended yesterday and disables a group promotion stays in
                // the list, while one that ended yesterday and disables nothing is dropped.
                if (incluirInactivas)
                {
                    res = ctx.EmptyPromocionFinancieraSet.Where(
                    p => (p.PromocionesDesahbilita.Any() || (p.VigenciaHasta == null || p.VigenciaHasta >= hoy))).OrderBy(x => x.Nombre).ToList();
                }
                else
                {
                    // Only those with no end date or an end date from today on are kept. Both
                    // branches sort by Nombre.
                    res = ctx.EmptyPromocionFinancieraSet.Where(
                    p => p.VigenciaHasta == null || p.VigenciaHasta >= hoy).OrderBy(x => x.Nombre).ToList();

                }
                return res;
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


        /// <summary>
        /// Returns the stock limits set for the given branch through SucursalMgr.
        /// </summary>
        public List< StockSucursalLimite> GetAllLimitesStockSucursal(EntityID<Sucursal> sucursal, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                var suMgr = new SucursalMgr(ctx, CallerUser, Empresa, Sucursal);
                return suMgr.GetAllLimitesStockSucursal(sucursal);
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
        /// Saves an external system and resets its tracked state to unchanged once the save has
        /// succeeded; on failure the entity is passed to the handler.
        /// </summary>
        public void SaveSistemaExterno(SistemaExterno sistemaExterno)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    ctx.ApplyChanges(sistemaExterno);
                    ctx.SaveChanges();
                    sistemaExterno.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex, sistemaExterno);
            }
        }

        /// <summary>
        /// Code mappings to remove are marked deleted and applied before the manager handles the
        /// new ones, and one SaveChanges commits both.
        /// </summary>
        public void SaveMapeoCodigosSistemaList(List<MapeoCodigosSistema> insert, List<MapeoCodigosSistema> deleted)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    foreach (MapeoCodigosSistema d in deleted)
                    {
                        d.MarkAsDeleted();
                        ctx.ApplyChanges(d);
                    }
                    ConfiguracionMgr cm = new ConfiguracionMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    cm.SaveMapeoCodigosSistemaList(insert);
                    ctx.SaveChanges();
                    // Only the inserted mappings are reset to unchanged after a successful save.
                    insert.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the highest process id found in the three product load and price update staging
        /// tables, or 0 when none has any.
        /// </summary>
        public long GetImportProductosLastProcessID()
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // Each inner MAX yields NULL on an empty table and the outer MAX ignores
                    // NULLs; with maxima 5, NULL and 7 the union holds 5, NULL and 7 and the
                    // result is 7.
                    string sql = @"SELECT MAX(PROCESS_ID) Process_ID  FROM 
                        (Select MAX(PROCESS_ID) Process_ID FROM __Load_Productos_Entry 
                        UNION 
                        Select MAX(Process_ID) Process_ID  FROM [__Load_Productos_Log] 
                        UNION 
                        Select MAX(Process_ID) Process_ID  FROM [__Update_precios_Productos_Entry] 
                        ) tab_a ";

                    long? result = ctx.ExecuteStoreQuery<long?>(sql, new object[] {}).FirstOrDefault();
                    // When all three tables are empty the outer MAX is NULL and FirstOrDefault
                    // gives null, which is reported as 0.
                    if (!result.HasValue) return 0;
                    return result.Value;
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
