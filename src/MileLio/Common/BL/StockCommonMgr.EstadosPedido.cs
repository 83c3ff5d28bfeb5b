/*
 * Builds internal replenishment orders from pull requests and moves existing orders and delivery
 * notes through their states on the shared Context. Most state methods follow the same steps:
 * validate the id, load the entity, check the current state, set the new one, then call
 * Context.ApplyChanges. The order paths shown are NUEVO to CONFIRMADO_SOLICITANTE to PENDIENTE,
 * PENDIENTE to REMITIDO and back, PENDIENTE to CANCELADO, and CANCELADO back to PENDIENTE.
 * Accepting, confirming and cancelling also create notifications through NotificacionesCommonMgr
 * after the state change, so the notification sees the updated entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        /// <summary>
        /// Groups pull items into PedidoSelectionData orders, one series per destination branch,
        /// each capped at cantLineasPorPedido lines. Each tuple is read as (SKU id, destination
        /// branch id, quantity, destination deposit id). Nothing is saved; the caller gets unsaved
        /// selection data. For example, with a cap of 2 and three valid items for branch 5, the
        /// result has two orders for branch 5, with 2 lines and 1 line.
        /// </summary>
        public List<PedidoSelectionData> CreatePedidosFromPedidosPull(long idSucursalOrigen, List<Tuple<long, long, double, long>> items,
                                                int cantLineasPorPedido)
        {
            // An empty input returns null. Input whose items are all filtered out returns an empty
            // list instead.
            if (items.Any() == false) {
                return null;
            }

            //Creo una lista donde voy a guardar todos los pedidos
           var listaAPedidos = new List<PedidoSelectionData>(); 
            var managerDoc = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            // Single throws unless exactly one branch has this id, so an unknown origin fails
            // before any order is built.
            var sucOrigen = Context.SucursalSet.Single(x => x.IDSucursal == idSucursalOrigen);

            // The distinct destination ids are collected up front so that branches and deposits
            // load in one query each, instead of once per item.
            var idsSucursalesDestino = items.Select(x => x.Item2)
                                        .Distinct().ToList();
            var idsDepositosDestino = items.Select(x => x.Item4)
                                        .Distinct().ToList();

            var diccionarioSucDestino = Context.SucursalSet.Where(x => idsSucursalesDestino.Contains(x.IDSucursal))
                                                .ToDictionary(x => x.IDSucursal);
            var diccionarioDepositosDestino = Context.EmptyDepositoSet.Where(x => idsDepositosDestino.Contains(x.IDDeposito))
                                                .ToDictionary(x => x.IDDeposito);

            var parametrosFiltroProd = new ProductoFilterParam(items.Select(x => x.Item1)
                                            .Distinct().ToList());

            // Only active SKUs are loaded. An item whose SKU is inactive or missing makes the
            // dictionary lookup below throw KeyNotFoundException.
            var diccionarioSKU = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal)
                                        .GetSKUsEmpresaByFilter(
                                                onlyActives: true,
                                                filter: parametrosFiltroProd)
                                        .ToDictionary(x => x.ID);

            // First throws if no system-internal order type with this code exists. Every generated
            // order uses this one type.
            var tipoDocPedidoInterno = Context.TipoDocumentoSet
                                        .Where(
                                            x => x.InternoSistema == true
                                            && x.tTipo == ((int)TipoDoc.PEDIDO)
                                            && x.Codigo == Enums.TipoDocumento_PedidoInterno_Code)
                                        .First();

            foreach (var itemCsv in items)
            {
                var idSKU = itemCsv.Item1;
                var idSSDestino = itemCsv.Item2;
                var qtySolicitado = itemCsv.Item3;
                var idDepDestino = itemCsv.Item4;

                // Items with zero or negative quantity, and items whose destination is the origin
                // branch itself, are dropped without error.
                if (qtySolicitado <= 0 || idSucursalOrigen == idSSDestino) {
                    continue;
                }

                // Branch and deposit lookups use the indexer, so an id that was not found in the
                // database throws here.
                var sucDestino = diccionarioSucDestino[idSSDestino];
                var depDestino = diccionarioDepositosDestino[idDepDestino];
                
                //busco el último pedido que siga a mi destino (si hay)
                var pedidoEnCurso = listaAPedidos.Where(x => x.IDSucursalDestino == sucDestino.IDSucursal)
                                                    .LastOrDefault();

                // Only the most recent order for the destination is reused. The check is an
                // equality, so with a cap of zero or less, an order that already has one line
                // never counts as full and takes every later line.
                if (pedidoEnCurso == null || pedidoEnCurso.Lineas.Count() == cantLineasPorPedido) //Pedido vacío o lleno
                {
                    // The deposit name comes from the item that opens the order. Later items added
                    // to the same order can have a different deposit id, and it is not recorded on
                    // the order.
                    var nuevoPedido = new PedidoSelectionData()
                    {
                        IDSucursalOrigen = sucOrigen.IDSucursal,
                        IDSucursalDestino = sucDestino.IDSucursal,
                        SucursalOrigen = sucOrigen.Nombre,
                        SucursalDestino = sucDestino.Nombre,
                        CodSucursalOrigen = sucOrigen.Codigo,
                        CodSucursalDestino = sucDestino.Codigo,
                        IDTipoDocumento = tipoDocPedidoInterno.ID,
                        TipoDocumentoNombre = tipoDocPedidoInterno.Nombre,
                        SucursalDepositoDestino = depDestino.Nombre,
                        IDDireccion = sucDestino.Direccion.IDDireccion,
                        Descripcion = "* REPOSICIÓN *",
                    };
                    pedidoEnCurso = nuevoPedido;
                    // The new order is added to the result at once, so the destination search
                    // above finds it for the next item.
                    listaAPedidos.Add(nuevoPedido);
                }

                var sku = diccionarioSKU[idSKU];
                var pedidoLinea = new PedidoSelectionData.PedidoLineaSelectionData()
                {
                    Pedido = pedidoEnCurso,
                    SKUEmpresa = sku,
                    CodigoSKU = sku.CodigoInterno,
                    Cantidad = qtySolicitado,
                    IDSKUEmpresa = idSKU,
                };

                // A newly created order has no lines yet. Initializing them here keeps the ToList
                // below from working on null.
                if (pedidoEnCurso.Lineas == null) {
                    pedidoEnCurso.Lineas = new List<PedidoSelectionData.PedidoLineaSelectionData>();
                }

                // Lineas is rebuilt as a new list with the line appended and then assigned back.
                // The updated count is then visible to the full-order check on the next item.
                var lineasPedEnc = pedidoEnCurso.Lineas.ToList();
                lineasPedEnc.Add(pedidoLinea);
                pedidoEnCurso.Lineas = lineasPedEnc;
            }

            return listaAPedidos;
        }

        /// <summary>
        /// Deletes an order in any state. Its Formularios are loaded together with it before the
        /// delete is registered on the Context.
        /// </summary>
        public void BorrarPedido(EntityID<Pedido> pedidoID)
        {
            var pedido = Context.EmptyPedidoSet
                               .Include(x => x.Formularios)
                               .Where(x => x.IDDocumento == pedidoID.ID)
                               .FirstOrDefault();
            // FirstOrDefault is used here, so an unknown id is reported as EntityNotFoundException
            // rather than a LINQ error.
            if (pedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), pedidoID.ID);
            }

            Context.DeleteObject(pedido);

        }

        /// <summary>
        /// Moves an order to PENDIENTE from either NUEVO or CONFIRMADO_SOLICITANTE, then creates a
        /// confirmed-order notification. Accepting both starting states lets
        /// ConfirmarPedidoPorSolicitante call it right after it sets CONFIRMADO_SOLICITANTE.
        /// </summary>
        public void AceptarPedido(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            // An id of zero means the order has not been saved yet, so there is nothing stored to
            // accept.
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede confirmar un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            if (ePedido.EstadoPedido != EstadoPedido.NUEVO && ePedido.EstadoPedido != EstadoPedido.CONFIRMADO_SOLICITANTE) {
                throw new BusinessException(string.Format(Messages.Pedido_AceptarPedido_InvalidEstado, ePedido.EstadoPedido), 
                                            ExceptionType.VALIDATION);
            }
            ePedido.EstadoPedido = EstadoPedido.PENDIENTE;
            Context.ApplyChanges(ePedido);

            var managerNotif = new NotificacionesCommonMgr(this.Context, this.CallerUser,
                                                      this.Empresa, this.Sucursal);
            // The notification is created after ApplyChanges, so it is built from the order
            // already marked PENDIENTE.
            managerNotif.CreateNotificacionPedidoConfirmado(ePedido);

        }
        /// <summary>
        /// Turns a delivery note back into NUEVO and returns the updated entity. It is refused when
        /// the note is already NUEVO, when its state is later than SURTIDO, or once it has a print
        /// date.
        /// </summary>
        public Remito VolverRemitoAEstadoAnterior(EntityID<Remito> idRemito)
        {
            if (idRemito == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idRemito.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede des-confirmar un remito nuevo.");
            }

            var eRemito = Context.EmptyRemitoSet.SingleOrDefault(x => x.IDDocumento == idRemito.ID);

            if (eRemito == null) {
                throw new EntityNotFoundException(typeof(Remito), idRemito.ID);
            }

            if (eRemito.EstadoRemito == EstadoRemito.NUEVO) {
                throw new ErrorDeProgramacionException("El Remito ya es un PRE-REMITO.");
            }

            // This compares enum values by their order, so every state declared after SURTIDO is
            // rejected, and SURTIDO itself and earlier non-NUEVO states are allowed.
            if (eRemito.EstadoRemito > EstadoRemito.SURTIDO) {
                throw new BusinessException(string.Format(Messages.Remito_DesconfirmarRemito_InvalidEstado, eRemito.EstadoRemito),
                                            ExceptionType.VALIDATION);
            }

            // A printed note keeps its state. Any non-null FechaImpresion blocks the change,
            // whatever the current state is.
            if(eRemito.FechaImpresion != null)
                    throw new BusinessException( StringUtils.FormatString("No es posible modificar el estado de un Remito Impreso. Fecha Impresión {0}", eRemito.FechaImpresion),
                                            ExceptionType.VALIDATION);

            eRemito.EstadoRemito = EstadoRemito.NUEVO;
            Context.ApplyChanges(eRemito);

            return eRemito;
        }
        /// <summary>
        /// Takes an order back to PENDIENTE. An order already in PENDIENTE is left unchanged with
        /// no exception.
        /// </summary>
        public void VolverPedidoAEstadoAnterior(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede des-confirmar un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);

            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            //Si ya está en Pendiente no tengo que hacer nada. Sino, veo si estaba
            //"Confirmado" o Aceptado y actualizo el estado.
            if (ePedido.EstadoPedido == EstadoPedido.PENDIENTE) {
                return;
            }

            if (ePedido.EstadoPedido == EstadoPedido.PENDIENTE) {
                throw new BusinessException(string.Format(Messages.Pedido_DesconfirmarPedido_InvalidEstado, ePedido.EstadoPedido),
                                            ExceptionType.VALIDATION);
            }


            // Past the early return the state is never PENDIENTE, so this expression always
            // assigns PENDIENTE.
            ePedido.EstadoPedido = ePedido.EstadoPedido == EstadoPedido.PENDIENTE ? EstadoPedido.CONFIRMADO_SOLICITANTE : EstadoPedido.PENDIENTE;
            Context.ApplyChanges(ePedido);
        }

        /// <summary>
        /// The requesting side confirms a NUEVO order. The order is then either accepted at once or
        /// left for the other branch to accept after it is notified.
        /// </summary>
        public void ConfirmarPedidoPorSolicitante(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede confirmar un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);

            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            if (ePedido.EstadoPedido != EstadoPedido.NUEVO) {
                throw new BusinessException(string.Format(Messages.Pedido_Confirmacion_InvalidEstado, ePedido.EstadoPedido),
                                            ExceptionType.VALIDATION);
            }

            //Primero: Cambio el estado
            ePedido.EstadoPedido = EstadoPedido.CONFIRMADO_SOLICITANTE;
            // The state is applied before the branch below, so the accept path finds
            // CONFIRMADO_SOLICITANTE, which AceptarPedido permits.
            Context.ApplyChanges<Pedido>(ePedido);
            
            //Si sucursal origen es la actual ó Cliente, confirmo y aceptado y Notif y salgo del método
            // sino, mando notificaciones de confirmado para que la otra suc acepte
            if ((this.Sucursal != null && this.Sucursal.ID == ePedido.IDSucursalOrigen)||
                ePedido.IDCliente != null)
            {
                // When the current branch is the origin, or the order belongs to a client, no
                // second party needs to accept it. AceptarPedido then moves it to PENDIENTE and
                // sends the notification itself, so the else branch must not send a second one.
                AceptarPedido(idPedido);
            }
            else
            {
                var managerNotif = new NotificacionesCommonMgr(this.Context, this.CallerUser,
                                                         this.Empresa, this.Sucursal);
                managerNotif.CreateNotificacionPedidoConfirmado(ePedido);
            }
        }

        /// <summary>
        /// Sets the picking user on an order without checking the order state or whether the user
        /// exists. An id of zero is rejected with ArgumentNullException.
        /// </summary>
        public void AsignarUsuarioPickingPedido(long idPedido, long idUsuarioPicking)
        {
            if (idPedido == 0) {
                throw new ArgumentNullException("idPedido");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido);
            }

            ePedido.IDUsuarioPicking = idUsuarioPicking;
            Context.ApplyChanges(ePedido);
        }

        /// <summary>
        /// Reassigns the origin branch and deposit of several orders in one call. Ids that match no
        /// order are skipped without error, and state is not checked.
        /// </summary>
        public void AsignarSucursalYDepositoPedido(List<long> lstIdPedido, long idSucursal, long idDeposito) {
            // Both a null list and an empty list are rejected with the same exception.
            if ((lstIdPedido == null) || (lstIdPedido.Count() == 0)) {
                throw new ArgumentNullException("lstIdPedido");
            }

            var ePedido = Context.EmptyPedidoSet.Where(x => lstIdPedido.Contains(x.IDDocumento))
                                                .ToList();
            foreach(var pedido in ePedido) {
                pedido.IDSucursalOrigen = idSucursal;
                pedido.IDDepositoOrigen = idDeposito;
                Context.ApplyChanges(pedido);
            }


        }

        /// <summary>
        /// Clears the picking user by setting IDUsuarioPicking to null. It works on an order in any
        /// state, and on one that has no picking user.
        /// </summary>
        public void DesasignarUsuarioPickingPedido(long idPedido)
        {
            if (idPedido == 0) {
                throw new ArgumentNullException("idPedido");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido);
            }

            ePedido.IDUsuarioPicking = null;
            Context.ApplyChanges(ePedido);
        }

        /// <summary>
        /// Overwrites Descripcion with the given text, which can be null or empty. This replaces
        /// values such as the "* REPOSICIÓN *" label set when orders are generated.
        /// </summary>
        public void ModificarObservacionPedido(long idPedido, string observaciones)
        {
            if (idPedido == 0) {
                throw new ArgumentNullException("idPedido");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido);
            }

            ePedido.Descripcion = observaciones; 
            Context.ApplyChanges(ePedido);
        }

        /// <summary>
        /// Reopens an order: REMITIDO or CANCELADO go back to PENDIENTE. Calling it on an order
        /// already in PENDIENTE does nothing, so repeated calls are harmless.
        /// </summary>
        public void AbrirPedido(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede abrir un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            if (ePedido.EstadoPedido == EstadoPedido.PENDIENTE) {
                return;
            }

            // Every other state, including NUEVO and CONFIRMADO_SOLICITANTE, is rejected, so
            // orders that were never accepted cannot be opened this way.
            if (ePedido.EstadoPedido != EstadoPedido.REMITIDO && ePedido.EstadoPedido != EstadoPedido.CANCELADO)
            {
                throw new BusinessException(string.Format(Messages.Pedido_AbrirPedido_InvalidEstado,
                    ePedido.EstadoPedido),
                                            ExceptionType.VALIDATION);
            }
            ePedido.EstadoPedido = EstadoPedido.PENDIENTE;
            Context.ApplyChanges(ePedido);
        }
        
        /// <summary>
        /// Closes a PENDIENTE order as REMITIDO. It mirrors AbrirPedido: an order already in
        /// REMITIDO returns quietly, and any other state throws.
        /// </summary>
        public void CerrarPedido(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede cerrar un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            if (ePedido.EstadoPedido == EstadoPedido.REMITIDO) {
                return;
            }

            if (ePedido.EstadoPedido != EstadoPedido.PENDIENTE)
            {
                throw new BusinessException(string.Format(Messages.Pedido_CerrarPedido_InvalidEstado, 
                    ePedido.EstadoPedido),
                                            ExceptionType.VALIDATION);
            }
            ePedido.EstadoPedido = EstadoPedido.REMITIDO;
            Context.ApplyChanges(ePedido);
        }

        /// <summary>
        /// Unlike the other state methods, this one works on the Pedido instance it is given and
        /// does not reload it by id. The state check therefore uses the caller's copy, and saving
        /// goes through SavePedido instead of ApplyChanges.
        /// </summary>
        public void ReactivarPedido(Pedido pedido)
        {
            if (pedido == null) {
                throw new ArgumentNullException("pedido");
            }

            if (pedido.EstadoPedido != EstadoPedido.CANCELADO)
            {
                throw new BusinessException(string.Format(Messages.Pedido_Reactivacion_InvalidEstado,
                    pedido.EstadoPedido),
                                            ExceptionType.VALIDATION);
            }

            // The state is changed before SavePedido is called, so the save includes the new
            // PENDIENTE state.
            pedido.EstadoPedido = EstadoPedido.PENDIENTE;

            SavePedido(pedido);
        }

        /// <summary>
        /// Only PENDIENTE orders can be cancelled. After the state is applied, a cancellation
        /// notification is created, so that AbrirPedido or ReactivarPedido can later bring the
        /// order back.
        /// </summary>
        public void CancelarPedido(EntityID<Pedido> idPedido)
        {
            if (idPedido == null) {
                throw new ArgumentNullException("idPedido");
            }
            if (idPedido.ID == 0) {
                throw new ErrorDeProgramacionException("No se puede Cancelar un pedido nuevo.");
            }

            var ePedido = Context.EmptyPedidoSet.SingleOrDefault(x => x.IDDocumento == idPedido.ID);
            if (ePedido == null) {
                throw new EntityNotFoundException(typeof(Pedido), idPedido.ID);
            }

            if (ePedido.EstadoPedido != EstadoPedido.PENDIENTE) {
                // This message is built inline rather than taken from Messages, unlike the other
                // state errors in this class.
                throw new BusinessException($"No es posible CANCELAR un pedido con estado {ePedido.EstadoPedido}",
                                            ExceptionType.VALIDATION);
            }
            ePedido.EstadoPedido = EstadoPedido.CANCELADO;
            Context.ApplyChanges(ePedido);

            var managerNotif = new NotificacionesCommonMgr(this.Context, this.CallerUser,
                                                      this.Empresa, this.Sucursal);
            // The cancellation notification is sent for the entity already marked CANCELADO.
            managerNotif.CreateNotificacionPedidoCancelado(ePedido);
        }
    }
}
