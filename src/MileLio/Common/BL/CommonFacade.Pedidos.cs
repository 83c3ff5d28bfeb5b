/*
 * Runs the order (Pedido) operations of the business facade, plus one delivery-note (Remito)
 * reversal and a few order queries. Each method opens its own context with CreateNewContext and
 * builds a StockCommonMgr from CallerUser, Empresa and Sucursal, which does the business work. The
 * state-changing methods then call SaveChanges once, so each call is a separate unit of work. The
 * save, copy and reactivate methods first copy the UI order onto a context-side entity with CopyTo
 * and apply the resulting changes to the context. Any exception is passed to
 * BLExceptionHandler.HandleException, and the exception it returns is thrown.
 */
using System;
using System.Collections.Generic;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Linq;
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using MileLio.Commons;
using MileLio.Entities.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Saves a copy of the given order as a new document and returns it; a new (unsaved) UI
        /// object also takes the new keys and is marked unchanged.
        /// </summary>
        public Pedido ReplicarPedido(Pedido pedidoUI)
        {
            // The argument check sits inside the try, so an ArgumentNullException is also passed
            // through BLExceptionHandler like any other failure.
            try
            {
                if (pedidoUI == null) throw new ArgumentNullException("pedidoUI");

                using (var ctx = CreateNewContext())
                {
                    var pedidoToSave = new Pedido();
                    // CopyTo returns a triple: Item1 holds objects given to ApplyChanges, Item2
                    // holds objects deleted from the context, and Item3 is one optional object
                    // that is applied only when it is not null.
                    var changedProductos = pedidoUI.CopyTo(pedidoToSave);
                    changedProductos.Item1.ForEach(x => { ctx.ApplyChanges(x); });
                    changedProductos.Item2.ForEach(x => { ctx.DeleteObject(x); });
                    if (changedProductos.Item3 != null) ctx.ApplyChanges(changedProductos.Item3);

                    // The copy does not keep the source's internal numbering: the series is set to
                    // "TEMP" and the number to 0. The external number gets a prefix, so "P-15"
                    // becomes "Copia de P-15".
                    pedidoToSave.SerieInterna = "TEMP";
                    pedidoToSave.NumeroInterno = 0;
                    pedidoToSave.NroPedidoExterno = StringUtils.FormatString("Copia de {0}", pedidoUI.NroPedidoExterno);

                    var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager works on the same context before SaveChanges, so its changes and
                    // the copied order are written in that single save.
                    stockMgr.SavePedido(pedidoToSave);                    
                 
                    ctx.SaveChanges();

                    // IsNewEntity is checked after SaveChanges and before AcceptChanges, so it
                    // still reflects the UI object's state from before the save. A stored UI
                    // order stays as it was: only a new one becomes the saved copy.
                    if (!pedidoUI.IsNewEntity())
                        return pedidoToSave;
                    pedidoUI.IDDocumento = pedidoToSave.IDDocumento;

                    foreach (var item in pedidoToSave.SKUs)
                    {
                        // Only UI lines with ID 0 are matched, by IDSKUEmpresa. If several such
                        // lines share an IDSKUEmpresa, FirstOrDefault gives each saved line only
                        // the first one found.
                        var productoEnBaseADatos = pedidoUI.SKUs.Where(x => x.ID == 0L && x.IDSKUEmpresa == item.IDSKUEmpresa).FirstOrDefault();
                        if (productoEnBaseADatos != null)
                        {
                            productoEnBaseADatos.IDPedidoProducto = item.ID;
                            productoEnBaseADatos.FechaCreacion = item.FechaCreacion;
                        }
                    }
                    // AcceptChanges comes after the keys and creation dates are copied in, so the
                    // UI order is marked unchanged while already holding its stored identifiers.
                    pedidoUI.AcceptChanges();

                    return pedidoToSave;
                }
            }
            catch (Exception e)
            {
                // The UI order is passed to the handler along with the exception, and the
                // exception the handler returns is thrown.
                throw BLExceptionHandler.HandleException(e, pedidoUI);
            }
        }

        /// <summary>
        /// Inserts a new order or updates a stored one from the UI object, then writes the
        /// generated keys back into the UI object and marks it unchanged.
        /// </summary>
        public void SavePedido(Pedido pedidoUI)
        {
            try
            {
                if (pedidoUI == null) throw new ArgumentNullException("pedidoUI");

                using (var ctx = CreateNewContext())
                {
                    Pedido pedidoToSave = null;

                    // A new UI order gets a fresh entity. A stored one is loaded with its SKUs
                    // included, so CopyTo can work against the existing lines. Single throws if no
                    // row, or more than one row, has that IDDocumento.
                    if (pedidoUI.IsNewEntity())
                        pedidoToSave = new Pedido();
                    else
                        pedidoToSave = ctx.EmptyPedidoSet.Include(x => x.SKUs).Single(x => x.IDDocumento == pedidoUI.IDDocumento);
                    
                    // Totals are recalculated on the UI object before CopyTo, so the saved entity
                    // carries the updated figures.
                    pedidoUI.CalularTotales();

                    var changedProductos = pedidoUI.CopyTo(pedidoToSave);
                    changedProductos.Item1.ForEach(x => { ctx.ApplyChanges(x); });
                    changedProductos.Item2.ForEach(x => { ctx.DeleteObject(x); });
                    if (changedProductos.Item3 != null) ctx.ApplyChanges(changedProductos.Item3);

                    var stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    stockMgr.SavePedido(pedidoToSave);

                    ctx.SaveChanges();

                    // IsNewEntity is checked after SaveChanges but before the UI object is
                    // changed, so it still tells whether this was an insert. Only then is the
                    // generated IDDocumento copied back.
                    if (pedidoUI.IsNewEntity()) pedidoUI.IDDocumento = pedidoToSave.IDDocumento;

                    // Same write-back as in ReplicarPedido: each saved line's ID and FechaCreacion
                    // go to the matching unsaved UI line, found by IDSKUEmpresa.
                    foreach (var item in pedidoToSave.SKUs)
                    {
                        var productoEnBaseADatos = pedidoUI.SKUs.Where(x => x.ID == 0L && x.IDSKUEmpresa == item.IDSKUEmpresa).FirstOrDefault();
                        if (productoEnBaseADatos != null)
                        {
                            productoEnBaseADatos.IDPedidoProducto = item.ID;
                            productoEnBaseADatos.FechaCreacion = item.FechaCreacion;
                        }
                    }

                    pedidoUI.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, pedidoUI);
            }
        
        }
        /// <summary>
        /// Deletion is done by the manager on the context, and it takes effect only when
        /// SaveChanges succeeds.
        /// </summary>
        public void BorrarPedido(EntityID<Pedido> pedidoID)
        {
            try
            {
                if (pedidoID == null) throw new ArgumentNullException("pedidoID");

                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.BorrarPedido(pedidoID);

                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Remito).Name);
            }
        }


        /// <summary>
        /// Unlike the save methods, the state-change methods that take idPedido do not check it for
        /// null: the value goes to the manager as it is.
        /// </summary>
        public void ConfirmarPedidoPorSolicitante(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.ConfirmarPedidoPorSolicitante(idPedido);

                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Acceptance runs in the manager, and SaveChanges writes it in the same context.
        /// </summary>
        public void AceptarPedido(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AceptarPedido(idPedido);

                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// The manager reverts the order's state, and nothing is written unless SaveChanges
        /// completes.
        /// </summary>
        public void VolverPedidoAEstadoAnterior(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.VolverPedidoAEstadoAnterior(idPedido);

                    ctx.SaveChanges();

                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }
        /// <summary>
        /// Opening is delegated to the manager and persisted with SaveChanges.
        /// </summary>
        public void AbrirPedido(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AbrirPedido(idPedido);

                    ctx.SaveChanges();

                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }
        /// <summary>
        /// Closing is delegated to the manager and persisted with SaveChanges.
        /// </summary>
        public void CerrarPedido(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.CerrarPedido(idPedido);

                    ctx.SaveChanges();

                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Reverts a delivery note's state and, when the note belongs to an order, has the database
        /// update that order's state.
        /// </summary>
        public void VolverRemitoAEstadoAnterior(EntityID<Remito> idRemito)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    var rem = mgr.VolverRemitoAEstadoAnterior(idRemito);

                    ctx.SaveChanges();

                    // The stored procedure runs after SaveChanges, so it works on the reverted
                    // note as stored. It is skipped when the note has no IDPedido, and it receives
                    // the order ID as an Int64 input parameter.
                    if (rem.IDPedido != null)
                        ctx.ExecuteStoreProcedure("SP_UPDATE_ESTADO_PEDIDO", 30, new StoredProcedureParameter("ID_PEDIDO", rem.IDPedido.Value, DbType.Int64,false,ParameterDirection.Input));
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Cancellation is delegated to the manager and persisted with SaveChanges.
        /// </summary>
        public void CancelarPedido(EntityID<Pedido> idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.CancelarPedido(idPedido);

                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Applies the UI edits to the stored order, lets the manager reactivate it, then refreshes
        /// the UI object from the saved entity. New orders are rejected because there is no stored
        /// row to reactivate.
        /// </summary>
        public void ReactivarPedido(Pedido pedidoUI)
        {
            try
            {
                if (pedidoUI == null) throw new ArgumentNullException("pedidoUI");
                if (pedidoUI.IsNewEntity()) throw new ErrorDeProgramacionException("No se puede reactivar un pedido nuevo.");

                using (var ctx = CreateNewContext())
                {
                    // The order is loaded with its SKUs included, as in SavePedido, so CopyTo
                    // works against the stored lines.
                    var pedidoToSave = ctx.EmptyPedidoSet.Include(x => x.SKUs).Single(x => x.IDDocumento == pedidoUI.IDDocumento);
                    if (pedidoToSave == null) throw new EntityNotFoundException(typeof(Remito), pedidoUI.ID);

                    var changedProductos = pedidoUI.CopyTo(pedidoToSave);
                    changedProductos.Item1.ForEach(x => { ctx.ApplyChanges(x); });
                    changedProductos.Item2.ForEach(x => { ctx.DeleteObject(x); });
                    if (changedProductos.Item3 != null) ctx.ApplyChanges(changedProductos.Item3);

                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager receives the context-side entity after the UI changes have been
                    // applied to it, so reactivation works on the edited data.
                    mgr.ReactivarPedido(pedidoToSave);

                    ctx.SaveChanges();

                    // After the save, a projection re-reads the numbering, print date and IDPOS
                    // from the database. These values overwrite the entity's in-memory copies, so
                    // the UI object receives the stored values rather than the ones it sent.
                    var data = ctx.EmptyPedidoSet.Where(x => x.IDDocumento == pedidoToSave.ID)
                        .Select(x => new { x.NumeroInterno, x.SerieInterna, x.FechaImpresion, x.IDPOS }).First();

                    pedidoToSave.SerieInterna = data.SerieInterna;
                    pedidoToSave.NumeroInterno = data.NumeroInterno;
                    pedidoToSave.FechaImpresion = data.FechaImpresion;
                    pedidoToSave.IDPOS = data.IDPOS;

                    // CopyTo now runs from the entity to the UI object, the reverse of the earlier
                    // call. This method does not call AcceptChanges on the UI object.
                    pedidoToSave.CopyTo(pedidoUI);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Read-only query: there is no SaveChanges. Every filter goes to the manager unchanged,
        /// plus a trailing argument that is always true here.
        /// </summary>
        public List<PedidoSelectionData> GetPedidosByFilter(EntityID<Pedido> idPedido,
        EntityID<Sucursal> idSucursalOrigen,
        EntityID<Sucursal> idSucursalDestino,
        EntityID<ClienteMayorista> idClienteMayorista,
        EstadoPedido? estado,
        DateTime? desde,
        DateTime? hasta,
        DateTime? limiteDesde,
        DateTime? limiteHasta,
        bool mostrarCancelados,
        string NroPedidoExterno,
        bool mostrarPedidosSinAceptarPorSolicitante,
        EntityID<Temporada> idTemporada)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetPedidosByFilter(idPedido, idSucursalOrigen, idSucursalDestino, idClienteMayorista, estado, desde, hasta, limiteDesde, limiteHasta,
                        mostrarCancelados, NroPedidoExterno, mostrarPedidosSinAceptarPorSolicitante, idTemporada,true);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }


        /// <summary>
        /// Read-only pass-through to the manager; the context is disposed when the list is
        /// returned.
        /// </summary>
        public List<ServirPedidoPorProductoItem> GetItemsForServirPedidoPorProducto(ProductoFilterParam filter,
            bool mostrarSuspendidosPorCredito, DateTime fechaLimitePosteriorA, DateTime? fechaStock, List<UnidadGestion> allUnidadesGestionFiltradas)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetItemsForServirPedidoPorProducto(filter, mostrarSuspendidosPorCredito, fechaLimitePosteriorA, fechaStock,allUnidadesGestionFiltradas);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Read-only pass-through. The Remito is returned after its context is disposed, so
        /// anything not already loaded in it cannot be fetched through that context.
        /// </summary>
        public Remito GetPrimerRemitoAbiertoDePedido(EntityID<TipoDocumento> tipoDoc, EntityID<Deposito> depositoOrigen, long idPedido)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetPrimerRemitoAbiertoDePedido(tipoDoc, depositoOrigen, idPedido);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
    }
}
