/*
 * Moves delivery notes (remitos) through their lifecycle: filling them from an order request,
 * confirming them, handing out their stock and sending them. CrearRemitoDePedidoPorProductoItem
 * reuses an open NUEVO remito found by GetPrimerRemitoAbiertoDePedido, or creates one, then adds
 * one line per size with a non-zero quantity. ConfirmarRemito moves NUEVO to CONFIRMADO and
 * charges an employee client's monthly limits. EntregarRemito moves CONFIRMADO to SURTIDO and
 * builds stock movements from the chosen locations, and EnviarRemito moves SURTIDO on to ENVIADO
 * or RECEPCIONADO_SIN_DIF. Each step checks both the in-memory state and the state stored in the
 * database, and records its changes on the shared Context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Data;
using System.Linq;
using System.Data.Entity;

using MileLio.Entities;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Interfaces;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        #region Public methods

        /// <summary>
        /// Si existe un Remito abierto para el mismo pedido y deposito lo usa, si no crea uno nuevo. 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="tipoDoc"></param>
        /// <param name="depositoOrigen"></param>
        public void CrearRemitoDePedidoPorProductoItem(ServirPedidoPorProductoItem item
            , EntityID<TipoDocumento> tipoDoc
            , EntityID<Deposito> depositoOrigen)
        {
            if (tipoDoc == null)
            {
                throw new ArgumentNullException("tipoDoc");
            }
            if (depositoOrigen == null)
            {
                throw new ArgumentNullException("depositoOrigen");
            }

            var idPedido = item.IDPedido;
            
            // Only remitos still under their form's line cap (or with a cap of zero) are returned,
            // so a reused remito has room for at least one more line.
            var remito = GetPrimerRemitoAbiertoDePedido(tipoDoc, depositoOrigen, idPedido);

            // Si no existe uno abierto, lo creamos
            if (remito == null)
            {
                // A new remito goes through SaveRemito before any line is added to it.
                remito = this.CrearRemitoDePedido(new EntityID<Pedido>(item.IDPedido), tipoDoc, depositoOrigen, false);

                var commMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);
                commMgr.SaveRemito(remito);
            }

            // Each size key in Talles picks its quantity from Cantidades; sizes whose quantity is
            // zero add no line.
            foreach (var talle in item.Talles)
            {
                var cantidad = item.Cantidades[talle.Key];
                if (cantidad != 0)
                {
                    // Candidate SKUs are limited to the remito's company, the item's product and
                    // quality, and this size; the includes load the values that GetValorCategoria
                    // reads below.
                    var skuList = Context.EmptySKUEmpresaSet
                       .Include(x => x.SKU.Valores)
                       .Include(x => x.SKU.Producto.ValoresCategoria)
                       .Where(x => x.IDEmpresa == remito.IDEmpresa)
                       .Where(x => x.SKU.IDProducto == item.IDProducto
                           && x.IDCalidad == item.IDCalidad
                           && x.SKU.IDTalle == talle.Key)
                       .ToList();

                    SKUEmpresa sku = null;
                    // A single candidate is taken as is, without comparing category values.
                    if (skuList.Count == 1)
                    {
                        sku = skuList.First();
                    }
                    else
                    {
                        // With several candidates, the first one whose category values match every
                        // entry of item.ValoresCategoria wins; if ValoresCategoria is empty, the
                        // first candidate matches.
                        foreach (var s in skuList)
                        {
                            bool match = true;
                            foreach (var col in item.ValoresCategoria)
                            {
                                var valcat = s.SKU.GetValorCategoria(new EntityID<CategoriaProducto>(col.IDCategoria.Value));
                                if (valcat == null || valcat.IDValorCategoria != col.IDValor)
                                {
                                    match = false;
                                    break;
                                }
                            }
                            if (match)
                            {
                                sku = s;
                                break;
                            }
                        }
                    }

                    // Reached when no SKU exists for this size or none of several candidates
                    // matches the category values.
                    if (sku == null)
                    {
                        throw new ErrorDeProgramacionException("El SKUEmpresa nunca puede ser null aca.");
                    }

                    // When the document type is not loaded, it is read here so the line cap below
                    // can be checked.
                    if (remito.TipoDocumento == null)
                    {
                        // Single throws if the document type id matches no row or more than one
                        // row.
                        remito.TipoDocumento = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == tipoDoc.ID).Single();
                    }

                    // Roll printing has no line cap; otherwise a full form starts a fresh remito.
                    // With CantLineasFormulario 20 and 20 lines already present, this line goes to
                    // a new remito and later sizes keep filling that new one.
                    if (!remito.TipoDocumento.ImpresionEnRollo && remito.Lineas.Count >= remito.TipoDocumento.CantLineasFormulario)
                    {
                        remito = this.CrearRemitoDePedido(new EntityID<Pedido>(item.IDPedido), tipoDoc, depositoOrigen, false);

                        var commMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);
                        commMgr.SaveRemito(remito);
                    }

                    // IDsPedidoSKU is indexed by the SKUEmpresa id, tying the line to the order
                    // SKU it supplies.
                    var remitoLinea = new RemitoLinea
                    {
                        IDSKUEmpresa = sku.ID,
                        CantidadEnviar = cantidad,
                        IDPedidoSKUAbastece = item.IDsPedidoSKU[sku.ID],
                        EsSaldo = sku.EsSaldo,
                    };

                    // The line is also added to Lineas so the next size's cap check counts it.
                    Context.ApplyChanges(remitoLinea);
                    remito.Lineas.Add(remitoLinea);
                }
            }
        }        

        #endregion

        #region Private methods

        /// <summary>
        /// Finds an open remito that can still take lines: state NUEVO, same order, document type
        /// and origin deposit, and fewer lines than the form allows (zero means unlimited). With no
        /// ordering, which of several matches comes back is left to the database; null means none.
        /// </summary>
        internal Remito GetPrimerRemitoAbiertoDePedido(EntityID<TipoDocumento> tipoDoc,
           EntityID<Deposito> depositoOrigen, long idPedido)
        {
           return Context.EmptyRemitoSet.Include(x => x.TipoDocumento).Where(x => x.IDPedido == idPedido 
                && x.tEstado == (int)EstadoRemito.NUEVO
                && (x.TipoDocumento.CantLineasFormulario == 0 || x.Lineas.Count() < x.TipoDocumento.CantLineasFormulario)
                && x.IDTipoDocumento == tipoDoc.ID
                && x.IDDepositoOrigen == depositoOrigen.ID)
                .FirstOrDefault();
        }
        /// <summary>
        /// Las relaciones anidadas del remito siempre son creadas.
        /// </summary>
        /// <param name="remito"></param>
        /// <param name="controlarSincronizacion">passed by the facade (false on the main server connection); the remito holds no synchronization state to check.</param>
        public void ConfirmarRemito(Remito remito, bool enviarNotificacion = true, bool controlarSincronizacion = true)
        {
            // A saved remito gets its navigation properties loaded and its state read from the
            // database. A new one is taken as NUEVO.
            int estado;
            if (!remito.IsNewEntity())
            {
                Context.LoadPropertiesIfNull(remito, x => x.Lineas);
                Context.LoadPropertiesIfNull(remito, x => x.Pedido);
                Context.LoadPropertiesIfNull(remito, x => x.DepositoOrigen);
                Context.LoadPropertiesIfNull(remito, x => x.DepositoDestino);
                Context.LoadPropertiesIfNull(remito, x => x.Cliente);

                estado = Context.EmptyRemitoSet.Where(x => x.IDDocumento == remito.IDDocumento).Select(x => x.tEstado).First();
            }
            else
            {
                estado = (int)EstadoRemito.NUEVO;
            }

            // Both the in-memory state and the stored state must be NUEVO. This rejects a remito
            // that was already confirmed through another copy of the entity.
            if (remito.EstadoRemito != EstadoRemito.NUEVO || estado != (int)EstadoRemito.NUEVO)
            {
                throw new BusinessException(Messages.Remito_Confirmacion_RemitoAlreadyConfmirado, ExceptionType.ERROR);
            }

            // A destination address is required before confirming.
            if (remito.IDDireccionDestino == null)
            {
                throw new BusinessException("!!! No se puede Confirmar un Remito sin Dirección de Destino.", ExceptionType.ERROR);
            }

            // For an employee client, the remito total is converted into the company currency and
            // checked against the monthly amount left, and its units against the monthly units
            // left. Both are then reduced. For example, 1000 left and a total converting to 300
            // leaves 700.
            if (remito.Cliente is Empleado)
            {
                var empleado = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetEmpleadoByID(remito.Cliente.IDCliente);

                if (empleado.MontoRestanteMes < new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(remito.TotalIvaInc,
                    IDsHelper.GetReferenceEntityID<Remito, Moneda>(remito, x => x.Moneda),
                    Empresa.Moneda.GetEntityID(),
                    false)
                    )
                    throw new BusinessException(Messages.Facturacion_LimiteEmpleadoMes_MonedaLocal, ExceptionType.ERROR);
                if (empleado.UnidadesRestantesMes < remito.TotalArticulosEnviar)
                    throw new BusinessException(Messages.Facturacion_LimiteEmpleadoMes_Unidades, ExceptionType.ERROR);

                //actualizo los limites generales restantes de este mes
                empleado.UnidadesRestantesMes = empleado.UnidadesRestantesMes - remito.TotalArticulosEnviar;
                // The conversion is computed again with the same arguments as the check above.
                empleado.MontoRestanteMes = empleado.MontoRestanteMes - new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(remito.TotalIvaInc,
                    IDsHelper.GetReferenceEntityID<Remito, Moneda>(remito, x => x.Moneda),
                    Empresa.Moneda.GetEntityID(),
                    false);

                //actualizo los limites por unidad de gestion restantes de este mes
                foreach (var linea in remito.Lineas)
                {
                    // The product of each line is loaded so its management unit (IDUnidadGestion)
                    // is reachable below.
                    Context.LoadPropertiesIfNull(linea, x => x.SKUEmpresa.ProductoEmpresa.Producto);
                }
                foreach (var lim in empleado.EMPLEADO_LIMITES_UG)
                {
                    // Each per-unit limit drops by the summed CantidadEnviar of lines whose
                    // product is in that unit, and a unit with no lines drops by 0. For example, a
                    // limit of 10 with lines of 3 and 4 becomes 3. These limits are not checked
                    // before being reduced.
                    var estaLinea = from x in remito.Lineas where x.SKUEmpresa.ProductoEmpresa.Producto.IDUnidadGestion == lim.IDUnidadGestion select x;
                    lim.UnidadesRestantesMes -= estaLinea.Sum(x => x.CantidadEnviar);
                    Context.ApplyChanges(lim);
                }

                Context.ApplyChanges(empleado);
            }

            // State, confirming user and date are set only after every check has passed.
            remito.EstadoRemito = EstadoRemito.CONFIRMADO;
            remito.IDUsuarioConfirmacion = CallerUser.IDUsuario;
            remito.FechaConfirmado = CommonFacade.FechaActual();

            var commMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // The remito is saved before the optional notification is created for it.
            commMgr.SaveRemito(remito);

            if (enviarNotificacion)
            {
                //agrego la notificación de que este remito fue generado
                var notifMgr = new NotificacionesCommonMgr(Context, CallerUser, Empresa, Sucursal);
                notifMgr.CreateNotificacionRemitoConfirmado(remito);
            }
        }
        
        /// <summary>
        /// Each tuple in ubicaciones pairs a location id (Item1) with a remito line id (Item2).
        /// Every line needs an entry, or the lookup below fails on a null tuple.
        /// </summary>
        public void EntregarRemito(Remito remito, List<Tuple<long,long>> ubicaciones, EntityID<Usuario> idUsuarioEntrega)
        {
            if (remito.IsNewEntity())
                throw new ErrorDeProgramacionException("El remito debe estar guardado antes de Entregarlo. El confirmar Remito debió haber hecho SaveChanges al crear la notificación");
            if (ubicaciones == null)
                throw new ArgumentNullException("ubicaciones");

            // Both helper managers share this Context and caller.
            var gm = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal);
            var notMgr = new NotificacionesCommonMgr(Context, CallerUser, Empresa, Sucursal);

            var now = CommonFacade.FechaActual();

            if (!remito.IsNewEntity())
                Context.LoadPropertiesIfNull(remito, x => x.Lineas);
            Context.LoadPropertiesIfNull(remito, x => x.TipoDocumento);
            Context.LoadPropertiesIfNull(remito, x => x.DepositoOrigen);
            Context.LoadPropertiesIfNull(remito, x => x.DepositoDestino);
            Context.LoadPropertiesIfNull(remito, x => x.Cliente);

            // All referenced locations are loaded in one query and then matched to lines in
            // memory.
            var idsUbic = ubicaciones.Select(x => x.Item1);
            var ubic = Context.DepositoUbicacionSet.Where(x => idsUbic.Contains(x.IDDepositoUbicacion)).ToList();

            // The remito must be CONFIRMADO both in memory and in the database.
            var statusRemito = Context.EmptyRemitoSet.Where(x => x.IDDocumento == remito.IDDocumento).Select(x => x.tEstado).First();
            if (remito.EstadoRemito != EstadoRemito.CONFIRMADO || statusRemito != (int)EstadoRemito.CONFIRMADO)
                throw new BusinessException(String.Format(Messages.Remito_Entrega_InvalidEstado, EstadoRemito.CONFIRMADO), ExceptionType.ERROR);

            //cambiamos el estado y grabamos
            remito.EstadoRemito = EstadoRemito.SURTIDO;
            remito.FechaEntregado = now;
            // The delivering user falls back to the caller when no id is given.
            remito.IDUsuarioSalida = idUsuarioEntrega.GetIDOrNull() ?? CallerUser.IDUsuario;

            //Actualizamos el stock (que sale del depósito de origen)
            List<MovimientoStock> movs = new List<MovimientoStock>(remito.Lineas.Count);
            foreach (var linea in remito.Lineas)
            {
                // Finds this line's tuple by line id, then the loaded location with that tuple's
                // location id.
                var du = ubic.Find(x => x.ID == ubicaciones.Find(y => y.Item2.Equals(linea.ID)).Item1);

                // A line's quantity is split. The found part leaves stock as an exit movement and
                // the not-found part goes on hold. Sending 10 with 3 not found gives an exit of 7
                // and a hold of 3. With everything not found, no exit movement is made.
                if (linea.CantidadEnviar > linea.CantidadNoEncontrada)
                {

                    var movStock = new MovimientoStock
                    {
                        Cantidad = (decimal)(linea.CantidadEnviar - linea.CantidadNoEncontrada),
                        IDSKUEmpresa = linea.ReferenceID(x => x.SKUEmpresa),
                        IDTipoMovimiento = remito.TipoDocumento.IDTipoMovimientoStockSalida.Value,
                        IDDocumento = remito.ID,
                        Fecha = now,
                        IDRemitoLinea = linea.ID,
                        IDUbicacion = du.ID,
                        IDUsrResponsable = CallerUser.ID,
                        IDSucursal = remito.DepositoOrigen.IDSucursal
                    };
                    // The location must belong to the origin deposit. The check runs before the
                    // movement is queued, so the error stops the whole call.
                    if (!du.Deposito.Equals(remito.DepositoOrigen))
                        throw new ErrorDeProgramacionException("Las ubicaciones de las lineas deben pertenecer al deposito de origen");
                    movs.Add(movStock);
                }
                if (linea.CantidadNoEncontrada > 0)
                {

                    // Not-found goods are moved under the hold movement type, and each hold raises
                    // its own notification.
                    var mov = new MovimientoStock
                    {
                        Cantidad = (decimal)linea.CantidadNoEncontrada,
                        IDSKUEmpresa = linea.ReferenceID(x => x.SKUEmpresa),
                        IDTipoMovimiento = GetTipoMovimientoHold().ID,
                        IDDocumento = remito.IDDocumento,
                        Fecha = now,
                        IDRemitoLinea = linea.ID,
                        IDUbicacion = du.ID,
                        IDUsrResponsable = CallerUser.ID,
                        IDSucursal = remito.DepositoOrigen.IDSucursal
                    };
                    movs.Add(mov);
                    notMgr.CreateNotificacionMercaderiaEnHold(mov);
                }
            }
            // Movements are created in one call only after every line has passed its checks.
            CreateMovimientosStock(movs);
            

            //Cerrado notificación de remito a confirmar entregar.
            var notifEntrega = notMgr.FindNotificaciones(TipoNotificacion.RemitosAImprimirEntregar,
                EntidadNotificacion.Remito, remito.ID).FirstOrDefault();
            // Closes the pending print/deliver notification for this remito, if one exists.
            if (notifEntrega != null)
            {
                notMgr.CerrarNotificacion(notifEntrega.ID, null);
            }

            //Agregado notificación de aviso de remito a enviar.
            notMgr.CreateNotificacionEnviarRemito(remito.ID);
            
            // The changed remito is applied to the Context after all movements and notifications
            // are set up.
            Context.ApplyChanges(remito);
        }

        /// <summary>
        /// Sends a delivered (SURTIDO) remito, stamping the send time and a default arrival date.
        /// </summary>
        public void EnviarRemito(Remito remito)
        {
            if (remito == null)
                throw new ArgumentNullException("remito");

            if (remito.IsNewEntity())
                throw new ErrorDeProgramacionException("No se puede Enviar un Remito NUEVO, debe ya estar en la base de datos para crea la notificación de Envio.");

            // The send time is set before the state check, so a rejected call still leaves it
            // changed in memory.
            remito.FechaEnviar = DateTime.Now;

            if (!remito.FechaEstimadaArribo.HasValue)
            {
                // Without an estimated arrival date, the next day is used.
                remito.FechaEstimadaArribo = DateTime.Today.AddDays(1);
            }

            var estado = Context.EmptyRemitoSet.Where(x => x.IDDocumento == remito.IDDocumento).Select(x => x.tEstado).First();
            // Requires SURTIDO in memory and in the database, and reports the stored state in the
            // message.
            if (remito.EstadoRemito != EstadoRemito.SURTIDO || estado != (int)EstadoRemito.SURTIDO)
                throw new BusinessException(String.Format(Messages.Remito_Envio_InvalidEstado, (EstadoRemito)estado), ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(remito, x => x.DepositoDestino);

            // Without a destination client, the remito waits in ENVIADO for reception. With a
            // client, it counts as received without differences at once.
            if (remito.IDCliente == null) //Si no tiene cliente de destino.
            {
                remito.EstadoRemito = EstadoRemito.ENVIADO;
            }
            else //si tiene cliente de destino
            {
                remito.EstadoRemito = EstadoRemito.RECEPCIONADO_SIN_DIF;
                //paso las cantidades enviadas a recibidas.
                Context.LoadPropertiesIfNull(remito, x => x.Lineas);
                foreach (var linea in remito.Lineas)
                {
                    // Sent quantities are copied to received quantities, so no difference is
                    // recorded.
                    linea.CantidadRecibida = linea.CantidadEnviada;
                }
            }                                 

            var notifMgr = new NotificacionesCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // Closes the open receive-goods notification for this remito, if any.
            var notif = notifMgr.FindNotificaciones(TipoNotificacion.ARecibirMercaderia, EntidadNotificacion.Remito, remito.ID).FirstOrDefault();
            if (notif != null)
            {
                notifMgr.CerrarNotificacion(notif.ID, null);
            }

            //creamos la notificación de remito enviado a suc correspondiente.
            notifMgr.CreateNotificacionRemitoEnviado(remito.ID);

            // The remito's new state and dates are applied to the Context after the sent
            // notification is created.
            Context.ApplyChanges(remito);
        }

        #endregion

    }
}
