/*
 * Saves, deletes, opens and closes orders (Orden) and their partial deliveries, and passes branch
 * objective queries on to SucursalCommonMgr. Each public method opens its own context with
 * CreateNewContext, works only inside it, and rethrows any exception through BLExceptionHandler.
 * The two save methods load the stored graph, copy the caller's object onto it, let StockCommonMgr
 * apply stock effects against a snapshot taken beforehand, then commit with SaveChanges and copy
 * the stored state back onto the caller's object. Order and delivery deletions run stored
 * procedures; opening and closing an order go through StockCommonMgr.UpdateEstadoOrden.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using MileLio.Server.BL.Model.ReportsDTO;
using MileLio.Entities.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        public long SaveOrden(Orden ordenUI, bool esRemitoIngreso)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext(null))
                {
                    // ordenOriginal stays null for a new order, so StockCommonMgr.SaveOrden gets
                    // no prior state in that case.
                    Orden ordenDB = null;
                    Orden ordenOriginal = null;
                    if (ordenUI.IsNewEntity())
                    {
                        ordenDB = new Orden();
                    }
                    else
                    {
                        // Loads the SKUs with SKUEmpresa and the partial deliveries with Proveedor
                        // and SKUs, so CopyTo can compare the caller's child collections against
                        // what is stored.
                        ordenDB = ctx.EmptyOrdenSet.
                                    Include(x => x.SKUs.Select(s => s.SKUEmpresa)).
                                    Include(x => x.EntregasParciales.Select(e => e.Proveedor)).
                                    Include(x => x.EntregasParciales.Select(e => e.SKUs)).
                                    SingleOrDefault(x => x.IDOrden == ordenUI.ID);

                        if (ordenDB == null)
                        {
                            throw new EntityNotFoundException(typeof(Orden), ordenUI.ID);
                        }
                        // Snapshot taken before the caller's values overwrite ordenDB;
                        // StockCommonMgr gets it as the prior state.
                        ordenOriginal = new Orden();
                        ordenDB.CopyTo(ordenOriginal);
                    }
                    // The returned OrdenCloneReturn lists the SKUs, deliveries and delivery SKUs
                    // the copy added or removed; the lines after the stock call act on those
                    // lists.
                    OrdenCloneReturn clone = ordenUI.CopyTo(ordenDB);
                    ordenDB.StartTracking();
                    StockCommonMgr stockCMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Runs after the copy and tracking start, and before the child additions and
                    // deletions are applied to the context.
                    stockCMgr.SaveOrden(ordenDB, esRemitoIngreso, ordenOriginal, clone);

                    //GUARDO EL EFECTO EN EL COPIA EN LOS SKUS
                    clone.SKUsNuevos.ForEach(x => ctx.ApplyChanges(x));
                    clone.SKUsBorrados.ForEach(x => ctx.DeleteObject(x));
                    clone.EntregasNuevas.ForEach(x => ctx.ApplyChanges(x));
                    clone.EntregasBorradas.ForEach(x => ctx.DeleteObject(x));
                    clone.EntregaSKUsNuevos.ForEach(x => ctx.ApplyChanges(x));
                    clone.EntregaSKUsBorrados.ForEach(x => ctx.DeleteObject(x));
                    
                    // A single SaveChanges commits the order, its stock effects and every child
                    // change together.
                    ctx.SaveChanges();
                    
                    // Copies the saved state, including the IDs and values set during the save,
                    // back onto the caller's object.
                    ordenDB.CopyTo(ordenUI);

                    return ordenDB.IDOrden;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, ordenUI);
            }

        }

        /// <summary>
        /// Works only on a delivery that is already stored. It returns true when SaveChanges writes
        /// at least one row.
        /// </summary>
        public bool SaveOrdenEntregaParcial(OrdenEntregaParcial entregaUI)
        {
            try
            {
                bool saved = false;

                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    // Also loads the parent order's SKUs and the SKUs of its other deliveries,
                    // which the stock step may compare against.
                    OrdenEntregaParcial entregaDB = ctx.EmptyOrdenEntregaParcialSet
                        .Include(x => x.Orden.SKUs)
                        .Include(x => x.Orden.EntregasParciales.Select(e => e.SKUs))
                        .Include(x => x.SKUs.Select(s => s.SKUEmpresa))
                        .Where(x => x.IDOrdenEntregaParcial == entregaUI.ID)
                        .FirstOrDefault();
                    if (entregaDB == null)
                    {
                        throw new EntityNotFoundException(typeof(OrdenEntregaParcial), entregaUI.ID);
                    }
                    // Snapshot of the delivery before the caller's values are copied in, passed to
                    // StockCommonMgr as the prior state.
                    OrdenEntregaParcial clonOrden = new OrdenEntregaParcial();
                    entregaDB.CopyTo(clonOrden);

                    // ret.Item1 holds the entities to attach or update, and ret.Item2 the ones to
                    // delete.
                    var ret = entregaUI.CopyTo(entregaDB);

                    ret.Item1.ForEach(x => ctx.ApplyChanges(x));
                    ret.Item2.ForEach(x => ctx.DeleteObject(x));

                    //Se necesita hacerle un startTracking para saber cuanta stock aumentar y cuanto decreser en el reingreso
                    entregaDB.StartTracking();

                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.SaveOrdenEntregaParcial(entregaDB, clonOrden);

                    // If nothing changed, SaveChanges returns 0 and the method returns false, but
                    // the copy back still happens.
                    saved = ctx.SaveChanges() > 0;
                    entregaDB.CopyTo(entregaUI);
                }

                return saved;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, entregaUI);
            }
        }
        public void DeleteOrden(EntityID<Orden> ordenID)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    // Only the first remito that points at this order through IDOrdenAnulacion is
                    // unlinked.
                    Remito remito = ctx.EmptyRemitoSet.Where(x => x.IDOrdenAnulacion == ordenID.ID).FirstOrDefault();
                    if (remito != null)
                    {
                        remito.IDOrdenAnulacion = null;
                        // This save is a separate call from the stored procedure below, so the
                        // unlink is committed before the deletion runs.
                        ctx.SaveChanges();
                    }

                    // The second parameter is always true, so the procedure is always asked to use
                    // the original movement dates for its counter-movements.
                    ctx.ExecuteStoreProcedure("DeleteOrden", 30,
                        new StoredProcedureParameter("ID_ORDEN", ordenID.ID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("USAR_FECHA_MOVIMIENTOS_ORIGINALES_PARA_CONTRAMOVIMIENTOS", true, DbType.Boolean, true, ParameterDirection.Input)
                    );
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public bool CerrarOrden(EntityID<Orden> idOrden)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Passes true to close the order and returns the manager's result unchanged.
                    return mgr.UpdateEstadoOrden(idOrden, true);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        public bool AbrirOrden(EntityID<Orden> idOrden)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Same as CerrarOrden but passes false, which reopens the order.
                    return mgr.UpdateEstadoOrden(idOrden, false);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        public void DeleteEntregaParcialST(EntityID<OrdenEntregaParcial> idOrdenEntregaParcial)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    // Deletion is done entirely by the stored procedure, keyed only by the
                    // delivery ID.
                    ctx.ExecuteStoreProcedure("Delete_Entrega_Parcial", 30,
                    new StoredProcedureParameter("ID_ORDEN_ENTREGA_PARCIAL", idOrdenEntregaParcial.ID, DbType.Int64, false, ParameterDirection.Input)
                    );
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<RptObjetivoSucursal> GetObjetivosActualesSucursal(EntityID<Sucursal> sucursal, bool includeObjetivoDiario)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    // The manager is built with the facade's own Sucursal, while the branch to
                    // query comes from the sucursal argument.
                    SucursalCommonMgr mgr = new SucursalCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetObjetivosActualesSucursal(sucursal, includeObjetivoDiario);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<string> GetNombresObjetivos()
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    SucursalCommonMgr mgr = new SucursalCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The list comes back from the manager as is.
                    return mgr.GetNombresObjetivos();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
