/*
 * Partial ServerFacade methods that save product types, units, qualities, cash movement types,
 * unit conversions and branches, run quality transfers, and link payment plans and financial
 * promotions to branches. Each call works inside its own context, from CreateNewContext or, in one
 * case, GetContext. It either applies self-tracking entity changes straight to the context or
 * delegates to a manager (StockMgr, ProductoMgr, ConfiguracionMgr, SucursalMgr) built with
 * CallerUser, Empresa and Sucursal. Most saves then call SaveChanges and AcceptChanges. Every
 * exception is passed to BLExceptionHandler.HandleException, and whatever that returns is thrown
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
        /// <summary>
        /// Works in a context created for this call and disposed when the using block ends; the
        /// list comes entirely from StockMgr with the flag passed through unchanged.
        /// </summary>
        public List<TipoMovimientoStock> GetAllTipoMovimientoStockParaAuditoriaHold(bool confirmacionHold)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    StockMgr smgr = new StockMgr(context, CallerUser, Empresa, Sucursal);
                    return smgr.GetAllTipoMovimientoStockParaAuditoriaHold(confirmacionHold);
                }
            }
            catch (Exception ex)
            {
                // The caught exception is not rethrown as is; the object returned by the handler
                // is what reaches the caller.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<TipoMovimientoStock> GetAllTipoMovimientoStockParaMovimientoManual(QueryHelper qHelper)
        {
            // Unlike the other methods, the context is obtained through the query helper and is
            // not wrapped in using; the finally block hands both to DisposeIfNeeded on success and
            // on failure alike.
            MileLioEntities context = GetContext(qHelper); 
            try
            {
                StockMgr smgr = new StockMgr(context, CallerUser, Empresa, Sucursal);
                return smgr.GetAllTipoMovimientoStockParaMovimientoManual();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Saves a detached self-tracking entity: ApplyChanges replays its tracked state into the
        /// new context, SaveChanges writes it, and AcceptChanges then resets the caller's copy to
        /// Unchanged so a later save does not resend the same edits.
        /// </summary>
        public void SaveTipoProducto(TipoProducto e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.ApplyChanges(e); // TRAIGO A EDITAR 
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // Because AcceptChanges comes after SaveChanges, a failed save leaves the entity's
                // pending changes intact for a retry; the entity itself is also handed to the
                // handler.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void SaveUnidad(Unidad e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.ApplyChanges(e); // TRAIGO A EDITAR 
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Attaching the entity is left to ConfiguracionMgr instead of a direct ApplyChanges; the
        /// commit and the reset of the caller's tracker still happen here.
        /// </summary>
        public void SaveTipoMovimientoCaja(TipoMovimientoCaja tipo)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                { 
                    ConfiguracionMgr config = new ConfiguracionMgr(context, CallerUser, Empresa, Sucursal);
                    config.SaveTipoMovimientoCaja(tipo);
                    context.SaveChanges();
                    tipo.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, tipo);
            }
        }

        public void SaveCalidad(Calidad e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.ApplyChanges(e); // TRAIGO A EDITAR 
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// All the work is done by ProductoMgr in the shared context and committed by the single
        /// SaveChanges below; only IDs and values come in, so there is no entity to AcceptChanges.
        /// </summary>
        public void GenerarPasajeDeCalidad(EntityID<SKUEmpresa> idSKUEmpresaOrigen, EntityID<Calidad> idCalidadDestino, int cantidadAPasar, List<long> fallas, EntityID<DepositoUbicacion> idUbicacionMovimiento, string nuevoCodigoInterno)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    ProductoMgr pm = new ProductoMgr(context, CallerUser, Empresa, Sucursal);
                    pm.GenerarPasajeDeCalidad(idSKUEmpresaOrigen, idCalidadDestino, cantidadAPasar, fallas, idUbicacionMovimiento, nuevoCodigoInterno);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Crea una nueva calidad y el skuEmpresa correspondiente para el ProductoEmpresa indicado
        /// </summary>
        public bool CrearNuevaCalidad(EntityID<SKUEmpresa> sku, EntityID<ProductoEmpresa> productoEmpresaID, EntityID<Calidad> calidad)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    ProductoMgr pm = new ProductoMgr(context, CallerUser, Empresa, Sucursal);
                    // The manager's result is captured before SaveChanges; if the commit fails,
                    // the handler's exception is thrown and no value is returned.
                    bool resultado = pm.CrearNuevaCalidad(sku, productoEmpresaID, calidad);
                    context.SaveChanges();
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        public void SaveConversionUnidadList(List<ConversionUnidad> insert, List<ConversionUnidad> deleted)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // Deletions are registered first by marking each entity deleted and applying
                    // it, then inserts go through ConfiguracionMgr, and both are written by one
                    // SaveChanges. A null list for either argument fails inside the try and goes
                    // through the handler.
                    foreach (ConversionUnidad cu in deleted)
                    {
                        cu.MarkAsDeleted();
                        context.ApplyChanges(cu);
                    }

                    ConfiguracionMgr config = new ConfiguracionMgr(context, CallerUser, Empresa, Sucursal);
                    config.SaveConversionUnidadList(insert);
                    
                    context.SaveChanges();
                    // Only inserted items are reset with AcceptChanges; the deleted items keep
                    // their Deleted state.
                    insert.ForEach(x => x.AcceptChanges());
                   
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        #region Metodo Oficiales

        /// <summary>
        /// Guarda una sucursal
        /// </summary>
        public void SaveSucursal(Sucursal e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    //Inicia la transaccion
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();

                    // The connection is opened beforehand because BeginTransaction needs an open
                    // connection, and the state check avoids opening it twice. If SucursalMgr
                    // throws, Commit is skipped and the transaction is disposed uncommitted.
                    using (System.Data.Common.DbTransaction transaction = context.Connection.BeginTransaction())
                    {
                        SucursalMgr sucursalMgr = new SucursalMgr(context, CallerUser, Empresa, Sucursal);
                        sucursalMgr.SaveSucursal(e);

                        //Commit de la transaccion
                        transaction.Commit();
                        // The caller's entity is marked Unchanged only after the commit succeeds.
                        e.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveSucursalList(List<Sucursal> list)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                        // Only entities with pending changes are applied, yet every item in the
                        // list is reset afterwards; an empty list still reaches SaveChanges with
                        // nothing to write.
                        foreach (Sucursal s in list)
                            if (s.ChangeTracker.State != ObjectState.Unchanged) context.ApplyChanges(s);

                        context.SaveChanges();

                        list.ForEach(x=> x.AcceptChanges());
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Elimina una sucursal - solo la marca como borrada.
        /// </summary>
        public void DeleteSucursal(EntityID<Sucursal> sucursalEntityID)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // Everything the deletion involves is delegated to SucursalMgr; this method
                    // adds no SaveChanges of its own.
                    SucursalMgr sucursalMgr = new SucursalMgr(context, CallerUser, Empresa, Sucursal);
                    sucursalMgr.DeleteSucursal(sucursalEntityID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        } 

        public void RecoverSucursal(long sucursalID)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    SucursalMgr sucursalMgr = new SucursalMgr(context, CallerUser, Empresa, Sucursal);
                    // The raw ID is wrapped in an EntityID before being handed to the manager.
                    sucursalMgr.RecoverSucursal(new EntityID<Sucursal>(sucursalID));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion
     
        
        /// <summary>
        /// Adds the given payment plans to one branch or to every branch of a group, skipping plans
        /// a branch already has. When both are given, the group wins.
        /// </summary>
        public void SaveSucursalPlanPagos(Sucursal sucursal, GrupoSucursales grupo, List<PlanPagos> planes)
        {
            try
            {
                // An empty plan list returns without opening a context or validating the branch
                // and group arguments.
                if (planes.Any())
                {
                    using (MileLioEntities context = CreateNewContext())
                    {
                        if (grupo != null)
                        {
                            // The group is reloaded with its branches and their plans, so the
                            // incoming object supplies only its ID; First throws when the ID
                            // matches no row.
                            grupo = context.EmptyGrupoSucursalesSet.Include(x => x.Sucursales[0].PlanesPagos).Where(x => x.IDGrupoSucursales == grupo.ID).First();
                            var planesIDs = planes.Select(x => x.ID);
                            // The plans are reloaded in this context by ID, so the same tracked
                            // instances are linked to every branch.
                            planes = context.EmptyPlanPagosSet.Where(x => planesIDs.Contains(x.IDPlanPagos)).ToList();
           
                            foreach (Sucursal s in grupo.Sucursales)
                            {
                                s.StartNulleableTracking();
                                // This is a deferred query over the branch's own collection,
                                // re-evaluated on each Contains. Example: the branch has plan 5
                                // and planes holds 5 and 7, so only 7 is added.
                                var ids =  s.PlanesPagos.Select(x => x.ID);
                                foreach (PlanPagos p in planes)
                                {
                                    if (!ids.Contains(p.ID)) s.PlanesPagos.Add(p);
                                }
                                context.ApplyChanges(s);
                            }

                            context.SaveChanges();
                            // AcceptChanges runs on the reloaded branches, not on any object the
                            // caller holds.
                            grupo.Sucursales.ToList().ForEach(x=> x.AcceptChanges());
                        }
                        else if (sucursal != null)
                        {
                            // Same flow as the group case but for a single branch; First throws if
                            // the branch ID is not found.
                            sucursal = context.EmptySucursalSet.Include(x => x.PlanesPagos).Where(x => x.IDSucursal == sucursal.ID).First();
                            sucursal.StartNulleableTracking();
                            var planesIDs = planes.Select(x => x.ID);
                            planes = context.EmptyPlanPagosSet.Where(x => planesIDs.Contains(x.IDPlanPagos)).ToList();
                            var ids = sucursal.PlanesPagos.Select(x => x.ID);
                            foreach (PlanPagos p in planes)
                            {
                                if (!ids.Contains(p.ID)) sucursal.PlanesPagos.Add(p);
                            }

                            context.ApplyChanges(sucursal);

                            context.SaveChanges();
                            sucursal.AcceptChanges();
                        }
                        else
                        {
                            // Reached only when planes is non-empty and neither a group nor a
                            // branch was given.
                            throw new ArgumentNullException("sucursal o grupo");
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveSucursalPromociones(List<EntityID<Sucursal>> sucursales, List<EntityID<GrupoSucursales>> grupos, List<EntityID<PromocionFinanciera>> promos)
        {
            try
            {
                // An empty promotion list returns before the branch and group check, so it never
                // raises the missing-target error; a null list fails here and goes through the
                // handler.
                if (!promos.Any()) return;
                
                using (MileLioEntities context = CreateNewContext())
                {
                    //forzar inicializacion de lista
                    if (sucursales == null) sucursales = new List<EntityID<Sucursal>>();
                    if (grupos == null) grupos = new List<EntityID<GrupoSucursales>>();

                    // Null branch or group lists count as empty, so passing only nulls or empties
                    // is rejected.
                    if (!sucursales.Any() && !grupos.Any()) throw new ArgumentNullException("Debe ingresar al menos una Sucursal o Grupo");

                    // Null entries are skipped before taking IDs.
                    List<long> idsGrupos = grupos.Where(x => x != null).Select(x => x.ID).ToList();
                    List<long> idsSucursales = sucursales.Where(x => x != null).Select(x => x.ID).ToList();
                    List<long> promosIDs = promos.Where(x => x != null).Select(x => x.ID).ToList();

                    if (idsGrupos.Any())
                    {
                        // Expands the selected groups into their member branch IDs, which are
                        // merged with the directly chosen branches.
                        List<long> idsSGrupo = context.EmptyGrupoSucursalesSet.SelectMany(g => g.Sucursales, (g, s) => new { g, s }).Where(h => idsGrupos.Contains(h.g.IDGrupoSucursales)).Select(h => h.s.IDSucursal).Distinct().ToList();
                        idsSucursales.AddRange(idsSGrupo);
                    }

                    // Removes overlaps between the two sources. Example: branches {1,2} plus a
                    // group holding {2,3} gives {1,2,3}.
                    idsSucursales = idsSucursales.Distinct().ToList();

                    // Branches are loaded with both their plans and their promotions so existing
                    // links can be compared before anything is added.
                    var consucursal = context.EmptySucursalSet.Include(x => x.PlanesPagos).Include(x => x.PromocionesFinancieras).Where(x => idsSucursales.Contains(x.IDSucursal)).ToList();
                    var promoIns = context.EmptyPromocionFinancieraSet.Where(x => promosIDs.Contains(x.IDPromocionFinanciera)).ToList();

                    var idsPlanesPagoInvolucrados = promoIns.Select(x => x.IDPlanPagos).Distinct().ToList();
                    // Each promotion's payment plan is loaded once and keyed by IDPlanPagos for
                    // lookup inside the loop below.
                    var planesPagosADesplegar = context.PlanPagosSet.Where(x => idsPlanesPagoInvolucrados.Contains(x.IDPlanPagos)).ToDictionary(x => x.IDPlanPagos);

                    foreach (Sucursal s in consucursal)
                    {
                        s.StartNulleableTracking();
                        var promosIds = s.PromocionesFinancieras.Select(x => x.ID);
                        var planIds = s.PlanesPagos.Select(x => x.ID);
                        foreach (PromocionFinanciera p in promoIns)
                        {
                            // A promotion's plan is linked to the branch whenever it is missing,
                            // so each promotion added here arrives with its plan. planIds is
                            // deferred, so two promotions sharing plan 9 add it only once. The
                            // indexer throws if a promotion's plan row was not loaded.
                            if (!planIds.Contains(p.IDPlanPagos)) { s.PlanesPagos.Add(planesPagosADesplegar[p.IDPlanPagos]); }
                            if (!promosIds.Contains(p.ID)) s.PromocionesFinancieras.Add(p);
                        }

                        context.ApplyChanges(s);
                    }

                    context.SaveChanges();
                    // All branches are written in one SaveChanges, then the loaded instances are
                    // reset to Unchanged.
                    consucursal.ForEach(x=> x.AcceptChanges());
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
