/*
 * Creates, confirms, re-routes, deletes and reconciles remitos against the database for the
 * business layer. Each public method opens its own MileLioEntities context and hands the stock and
 * document rules to StockCommonMgr or DocumentoCommonMgr, built from the caller's user, company
 * and branch. Create, confirm-by-object and resolve-differences open the connection and wrap their
 * writes in one explicit transaction. Destination changes and deletion are left wholly to stored
 * procedures. Every exception is passed through BLExceptionHandler.HandleException, and whatever
 * it returns is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using System.Data;
using System.Data.Entity;
using MileLio.Entities.Utils;
using MileLio.Commons.Properties;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Remitos

        /// <summary>
        /// Builds a remito that is already confirmed for an existing pedido and saves it in one
        /// transaction. The pedido is reloaded by its ID, an origin deposit is chosen, and the
        /// saved entity is returned.
        /// </summary>
        public Remito CrearRemitoDePedido(Pedido pedidoUI, EntityID<TipoDocumento> tipoDocID)
        {
            try
            {
                // Both arguments are checked before any context or connection is opened, so a null
                // argument costs no database work.
                if (pedidoUI == null)
                    throw new ArgumentNullException("pedidoUI");
                if (tipoDocID == null)
                    throw new ArgumentNullException("tipoDocID");

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The connection is opened by hand so that BeginTransaction can run on it, and
                    // so the later SaveChanges on this context goes through the same connection
                    // and transaction.
                    if (ctx.Connection.State != ConnectionState.Open)
                        ctx.Connection.Open();

                    using (var tranx = ctx.Connection.BeginTransaction())
                    {
                        // The two branches and the origin branch's deposits are loaded eagerly,
                        // because the fallback below reads SucursalOrigen.Depositos and error
                        // messages read SucursalOrigen.Nombre.
                        Pedido pedidoToDespachar = GetEmptyObjectByID
                            <Pedido>(
                            pedidoUI.ID,
                            propertiesAsIncludes: true,
                            properties: new Expression<Func<Pedido, object>>[]
                            {
                                x => x.SucursalDestino, 
                                x => x.SucursalOrigen,
                                x => x.SucursalOrigen.Depositos
                            });

                        // The pedido's own DepositoOrigen wins when it is set. Otherwise the first
                        // deposit not marked Borrado is used: with deposits [A (Borrado), B, C], B
                        // is used. If every deposit is Borrado or there are none, a
                        // BusinessException naming the origin branch is thrown.
                        var depositoOrigen = pedidoToDespachar.DepositoOrigen 
                            ?? pedidoToDespachar.SucursalOrigen.Depositos.Where(x => !x.Borrado).FirstOrDefault();
                        if (depositoOrigen == null)
                            throw new BusinessException(string.Format(ExceptionsMsgs.SucursalSinDepositos, pedidoToDespachar.SucursalOrigen.Nombre), ExceptionType.ERROR);

                        var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                        // confirm: true asks the stock manager to create the remito in its
                        // confirmed state, so no separate ConfirmarRemito call follows.
                        var remito = stockMgr.CrearRemitoDePedido(
                            pedidoToDespachar.GetEntityID(),
                            tipoDocID,
                            depositoOrigen.GetEntityID(), confirm: true);

                        var docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                        // SaveRemito and SaveChanges both run before Commit. If either throws, the
                        // transaction is disposed without commit, so the remito is not persisted.
                        docMgr.SaveRemito(remito);
                        ctx.SaveChanges();

                        tranx.Commit();

                        return remito;
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Creates a remito for a single pedido item from an explicit origin deposit, then
        /// recalculates the pedido's state. No null checks are made here, and no explicit
        /// transaction is opened.
        /// </summary>
        public void CrearRemitoDePedidoPorProductoItem(Common.BL.ParamObjects.ServirPedidoPorProductoItem item, EntityID<TipoDocumento> tipodoc, EntityID<Deposito> depositoOrigen)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    stockMgr.CrearRemitoDePedidoPorProductoItem(item, tipodoc, depositoOrigen);                    
                    ctx.SaveChanges();
                    // The state procedure runs after SaveChanges so it sees the rows just written,
                    // using item.IDPedido as its only input.
                    ctx.ExecuteStoreProcedure("SP_UPDATE_ESTADO_PEDIDO", 30,
                       new StoredProcedureParameter("ID_PEDIDO", item.IDPedido, DbType.Int64, false, ParameterDirection.Input));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Moves a remito from one branch and deposit code (the Mal pair) to another (the Bien
        /// pair) entirely inside Change_Remito_Destination. forzarCambio is sent as the procedure's
        /// forzar_cambio_aunque_no_sea_Manual flag, and any rejection by the procedure surfaces
        /// through the exception handler.
        /// </summary>
        public void ChangeRemitoDestination(EntityID<Remito> RemitoID, EntityID<Sucursal> SucursalIDMal, EntityID<Sucursal> SucursalIDBien, string CodDepositoMal, string CodDepositoBien, bool forzarCambio)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ctx.ExecuteStoreProcedure("Change_Remito_Destination", 30,
                        new StoredProcedureParameter("ID_REMITO", RemitoID.ID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_SUCURSAL_MAL", SucursalIDMal.ID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_SUCURSAL_BIEN", SucursalIDBien.ID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("Codigo_Deposito_Mal", CodDepositoMal, DbType.String, false, ParameterDirection.Input),
                        new StoredProcedureParameter("Codigo_Deposito_Bien", CodDepositoBien, DbType.String, false, ParameterDirection.Input),
                        new StoredProcedureParameter("forzar_cambio_aunque_no_sea_Manual", forzarCambio, DbType.Boolean, false, ParameterDirection.Input));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes a remito through the Delete_Remito procedure. The three flags are passed
        /// unchanged as its IGNORE_IMPRESION, IGNORE_RECEPCION and CONTROLADA_SINCRONIZACION
        /// inputs.
        /// </summary>
        public void DeleteRemito(EntityID<Remito> RemitoID, bool ignore_Impresion, bool ignore_Recepcion, bool controla_Sincronizacion)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ctx.ExecuteStoreProcedure("Delete_Remito", 160,
                        new StoredProcedureParameter("ID_REMITO", RemitoID.ID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("IGNORE_IMPRESION", ignore_Impresion, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("IGNORE_RECEPCION", ignore_Recepcion, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("CONTROLADA_SINCRONIZACION", controla_Sincronizacion, DbType.Boolean, false, ParameterDirection.Input));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Saves the caller's edits to an existing remito, confirms it, refreshes the related
        /// pedido's state, then writes the database-assigned numbering back into remitoUI. All
        /// writes run in one transaction.
        /// </summary>
        public void ConfirmarRemito(Remito remitoUI, bool useMainServerConnection = false)
        {
            try
            {
                if (remitoUI == null)
                    throw new ArgumentNullException("remitoUI");

                // Confirmation needs a stored row to load, so an unsaved entity is rejected as a
                // programming error rather than a business error.
                if (remitoUI.IsNewEntity())
                    throw new ErrorDeProgramacionException("No se puede confirmar un remito nuevo.");

                string mainSrvCnnString = null;
                // A connection string is fetched only when useMainServerConnection is true;
                // otherwise null is passed to CreateNewContext.
                if (useMainServerConnection)
                    mainSrvCnnString = GetMainServerConnectionString();

                using (MileLioEntities ctx = CreateNewContext(mainSrvCnnString))
                {
                    if (ctx.Connection.State != ConnectionState.Open)
                        ctx.Connection.Open();

                    using (var tranx = ctx.Connection.BeginTransaction())
                    {
                        // The stored remito is reloaded by IDDocumento with its lines and document
                        // type, so that the UI copy's changes are merged onto tracked entities.
                        Remito remitoToSave = ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                                                .Include(x => x.TipoDocumento)
                                                                .SingleOrDefault(x => x.IDDocumento == remitoUI.IDDocumento);
                        if (remitoToSave == null)
                            throw new EntityNotFoundException(typeof(Remito), remitoUI.ID);

                        // CopyTo returns what must be persisted: Item1 entities get ApplyChanges,
                        // Item2 entities are deleted, and Item3, when not null, also gets
                        // ApplyChanges.
                        var changesInfo = remitoUI.CopyTo(remitoToSave);
                        changesInfo.Item1.ForEach(x => ctx.ApplyChanges(x));
                        changesInfo.Item2.ForEach(x => ctx.DeleteObject(x));

                        if (changesInfo.Item3 != null)                        
                            ctx.ApplyChanges(changesInfo.Item3);

                        //confirmo el remito
                        var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                        // The synchronization check is skipped when working on the main server
                        // connection and done otherwise.
                        stockMgr.ConfirmarRemito(remitoToSave, controlarSincronizacion: !useMainServerConnection);
                        ctx.SaveChanges();

                        // A remito with no IDPedido has no pedido whose state needs recalculating.
                        if (remitoToSave.IDPedido.HasValue)
                        {
                            ctx.ExecuteStoreProcedure("SP_UPDATE_ESTADO_PEDIDO", 30,
                                new StoredProcedureParameter("ID_PEDIDO", remitoToSave.IDPedido.Value, DbType.Int64, false, ParameterDirection.Input));
                        }

                        // The commit comes before the read below, so that read returns the
                        // committed values.
                        tranx.Commit();

                        //traigo los datos asignados por la BD
                        var result = ctx.EmptyRemitoSet.Where(x => x.IDDocumento == remitoToSave.ID)
                                                        .Select(x => new
                                                        {
                                                            NumeroInterno = x.NumeroInterno,
                                                            SerieInterna = x.SerieInterna,
                                                            FechaImpresion = x.FechaImpresion,
                                                            IDPOS = x.IDPOS
                                                        }).First();
                        // These values are copied onto the tracked entity so the CopyTo below
                        // carries them back into the caller's object.
                        remitoToSave.SerieInterna = result.SerieInterna;
                        remitoToSave.NumeroInterno = result.NumeroInterno;
                        remitoToSave.FechaImpresion = result.FechaImpresion;
                        remitoToSave.IDPOS = result.IDPOS;

                        // The change tuple returned by this CopyTo is not used; the call only
                        // refreshes remitoUI.
                        remitoToSave.CopyTo(remitoUI);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one passes the UI entity itself to the handler.
                throw BLExceptionHandler.HandleException(ex, remitoUI);
            }
        }

        /// <summary>
        /// Confirms a remito known only by ID, with the synchronization check always on.
        /// SaveChanges and the pedido-state procedure run as separate steps on one context, without
        /// an explicit transaction.
        /// </summary>
        public void ConfirmarRemito(EntityID<Remito> remitoID)
        {
            try
            {
                if (remitoID == null)
                    throw new ArgumentNullException("remitoID");

                using (MileLioEntities ctx = CreateNewContext())
                {                    
                    Remito remito = ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                                      .Include(x => x.TipoDocumento)
                                                      .SingleOrDefault(x => x.IDDocumento == remitoID.ID);
                    if (remito == null)
                        throw new EntityNotFoundException(typeof(Remito), remitoID.ID);

                    var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                    stockMgr.ConfirmarRemito(remito, controlarSincronizacion: true);
                    ctx.SaveChanges();                    

                    if (remito.IDPedido.HasValue)
                    {
                        ctx.ExecuteStoreProcedure("SP_UPDATE_ESTADO_PEDIDO", 30,
                            new StoredProcedureParameter("ID_PEDIDO", remito.IDPedido.Value, DbType.Int64, false, ParameterDirection.Input));
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Remito).Name);
            }
        }

        /// <summary>
        /// Saves the caller's edits to a remito and applies the chosen actions for its line
        /// differences in one transaction, then writes the database-assigned numbering back into
        /// remitoUI.
        /// </summary>
        public void ResolverDiferenciasRemito(Remito remitoUI, List<Model.ArticuloRemito> acciones)
        {
            try
            {
                if (remitoUI == null)
                    throw new ArgumentNullException("remitoUI");

                if (remitoUI.IsNewEntity())
                    throw new ErrorDeProgramacionException("No se puede resolver diferencias de un remito nuevo.");

                // Every action whose line has a nonzero Diferencia must carry an AccionDiferencia.
                // A line with Diferencia 3 and no action stops the call here, while a line with
                // Diferencia 0 and no action passes.
                if (acciones.Where(x => !x.AccionDiferencia.HasValue && x.Linea.Diferencia != 0).Any())
                    throw new BusinessException(ExceptionsMsgs.ResolverDiferenciaRemito_DiferenciaSinResolver, ExceptionType.ERROR);

                using (MileLioEntities ctx = CreateNewContext())
                {
                    if (ctx.Connection.State != ConnectionState.Open)
                        ctx.Connection.Open();

                    using (var tranx = ctx.Connection.BeginTransaction())
                    {
                        // Only the lines are included here, not TipoDocumento as in
                        // ConfirmarRemito.
                        Remito remitoToSave = ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                                                .SingleOrDefault(x => x.IDDocumento == remitoUI.IDDocumento);
                        if (remitoToSave == null)
                            throw new EntityNotFoundException(typeof(Remito), remitoUI.ID);

                        var changesInfo = remitoUI.CopyTo(remitoToSave);
                        changesInfo.Item1.ForEach(x => ctx.ApplyChanges(x));
                        changesInfo.Item2.ForEach(x => ctx.DeleteObject(x));

                        if (changesInfo.Item3 != null)
                            ctx.ApplyChanges(changesInfo.Item3);

                        var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                        // The stock manager receives the full actions list, including entries
                        // whose difference is zero.
                        stockMgr.ResolverDiferenciasRemito(remitoToSave, acciones);
                        ctx.SaveChanges();

                        tranx.Commit();

                        //traigo los datos asignados por la BD
                        var result = ctx.EmptyRemitoSet.Where(x => x.IDDocumento == remitoToSave.ID)
                                                        .Select(x => new
                                                        {
                                                            NumeroInterno = x.NumeroInterno,
                                                            SerieInterna = x.SerieInterna,
                                                            FechaImpresion = x.FechaImpresion,
                                                            IDPOS = x.IDPOS
                                                        }).First();
                        remitoToSave.SerieInterna = result.SerieInterna;
                        remitoToSave.NumeroInterno = result.NumeroInterno;
                        remitoToSave.FechaImpresion = result.FechaImpresion;
                        remitoToSave.IDPOS = result.IDPOS;

                        // This returns SerieInterna, NumeroInterno, FechaImpresion and IDPOS,
                        // along with the merged state, to the caller's object.
                        remitoToSave.CopyTo(remitoUI);
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Remito).Name);
            }
        }
        #endregion
    }

}
