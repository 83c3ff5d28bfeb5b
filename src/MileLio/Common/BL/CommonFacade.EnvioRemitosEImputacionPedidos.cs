/*
 * Facade methods for remitos and pedidos: loading remitos with their related data, sending,
 * delivering, deleting and importing remitos, and assigning, annotating, cancelling and saving
 * pedidos. Most methods create their own MileLioEntities context, hand it to a StockCommonMgr or
 * DocumentoCommonMgr, and call SaveChanges once that work is done, so all changes made in one call
 * are saved together. Methods that accept a QueryHelper use the caller's context instead and leave
 * its lifetime to DisposeIfNeeded or to the caller. Exceptions are routed through
 * BLExceptionHandler.HandleException and whatever it returns is rethrown, except in the two
 * GetRemito methods.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Remitos

        /// <summary>
        /// Obtiene un Remito con todas sus propiedades cargadas y listo para ser editado
        /// </summary>
        /// <param name="remitoID">El id del remito a obtener</param>
        /// <param name="qHelper">QueryHelper con el context existente</param>
        public Remito GetRemitoForEdit(EntityID<Remito> remitoID, QueryHelper qHelper)
        {
            // The method never creates a context of its own; it works only on the caller's
            // context, so the remito and everything preloaded below stay attached to it for
            // editing.
            if(qHelper == null)
            {
                throw new ErrorDeProgramacionException("Se debe pasar un query helper a 'GetRemitoForEdit'");
            }

            // This context is not disposed here; the caller that owns the QueryHelper keeps it
            // alive for as long as the returned remito is being edited.
            MileLioEntities ctx = qHelper.GetContext();

            //precargo el remito
            Remito remito = ctx.EmptyRemitoSet
                .Include(x => x.DepositoOrigen.UbicacionDefault)
                .Include(x => x.DepositoDestino.UbicacionDefault)
                .Include(x => x.TipoDocumento)
                .Include(x => x.UsuarioRecepcion)
                .Include(x => x.UsuarioSalida)
                .Include(x => x.UsuarioConfirmacion)
                .Where(x => x.IDDocumento == remitoID.ID).SingleOrDefault();
            // SingleOrDefault gives null when no remito has that ID and throws if more than one
            // row matches.
            if (remito == null)
            {
                return null; //siempre es mejor devolver null que devolver una excepcion diciendo que no exite
            }

            //precargo caches que usan en el remito
            ctx.EmptyCalidadSet.ToList();
            // The results of these three ToList calls are discarded; they only load every Calidad,
            // Talle and Impuesto row into the context, so the remito's references to them are
            // filled from memory instead of by separate queries.
            ctx.EmptyTalleSet.ToList();
            ctx.EmptyImpuestoSet.ToList();

            //Remito LINEAS
            List<RemitoLinea> lstRemitoLinea = ctx.EmptyRemitoLineaSet
                      .Include(x => x.PedidoSKUAbastece)
                      .Include(x => x.Remito)
                      .Include(x => x.RemitoLineaUnidadFisica)
                      .Include(x => x.SKUEmpresa.Costo).Where(x => x.IDRemito == remitoID.ID).ToList();

            //Precargo datos necesarios
            remito.LoadPropertiesIfNull(ctx, x => x.Sucursal,
                                             x => x.Cliente,
                                             x => x.DireccionDestino,
                                             x => x.DepositoDestino.Sucursal,
                                             x => x.Pedido.Cliente);

            // ID sets for batch preloading are taken from the lines' SKUEmpresa, which the Include
            // on SKUEmpresa.Costo has already loaded. Distinct keeps the IN lists short: three
            // lines of the same SKU yield one IDSKU.
            List<SKUEmpresa> lstSKUEmpresa = (from x in lstRemitoLinea select x.SKUEmpresa).ToList();
            List<long> idsSKUEmpresa = (from x in lstSKUEmpresa select x.IDSKUEmpresa).Distinct().ToList();
            List<long> idsSKUs = (from x in lstSKUEmpresa select x.IDSKU).Distinct().ToList();
            List<long> idsProductosEmpresa = (from x in lstSKUEmpresa select x.IDProductoEmpresa).Distinct().ToList();
            // Like the cache loads above, these queries are run only to fill the context, so bar
            // codes, SKU values and product properties reached from each line are resolved without
            // a query per line.
            ctx.EmptyCodigoBarraSet.Where(x => idsSKUEmpresa.Contains(x.IDSKUEmpresa)).ToList();
            ctx._EmptySKUSet.Include(x => x.Valores).Where(x => idsSKUs.Contains(x.IDSKU)).ToList();
            ctx._EmptyProductoEmpresaSet.Include(x => x.Propiedades).Include(x => x.Producto.ValoresCategoria).Where(x => idsProductosEmpresa.Contains(x.IDProductoEmpresa)).ToList();

            // pedidos
            var idsPedidosAbastece = (from x in lstRemitoLinea where x.PedidoSKUAbastece != null select x.PedidoSKUAbastece.IDPedido).Distinct().ToList();
            // The query is skipped when no line has a PedidoSKUAbastece, so an empty Contains list
            // is never sent to the database.
            if (idsPedidosAbastece.Any())
            {
                ctx.EmptyPedidoSet.Where(x => idsPedidosAbastece.Contains(x.IDDocumento)).ToList();
            }

            // The remito is returned with its lines and related entities already tracked by the
            // caller's context.
            return remito;
        }

        /// <summary>
        /// Uses a context of its own that is disposed on return, so callers get only the data
        /// loaded inside this using block. IDs that do not exist are silently left out of the
        /// result.
        /// </summary>
        public List<Remito> GetRemitos(List<long> lstRemitoID)
        {
            using (MileLioEntities ctx = CreateNewContext())
            {
                List<Remito> lstRemitos = ctx.EmptyRemitoSet
                    .Include(x => x.DepositoOrigen.UbicacionDefault)
                    .Include(x => x.DepositoDestino.UbicacionDefault)
                    .Include(x => x.TipoDocumento)
                    .Where(x => lstRemitoID.Contains(x.IDDocumento)).ToList();

                // ToList never returns null, so in practice only the empty-result case leads to
                // the null return.
                if (lstRemitos == null || lstRemitos.Count == 0)
                {
                    return null; //siempre es mejor devolver null que devolver una excepcion diciendo que no exite
                }

                //precargo caches que usan en el remito
                ctx.EmptyCalidadSet.ToList();
                ctx.EmptyTalleSet.ToList();
                ctx.EmptyImpuestoSet.ToList();

                //Remito LINEAS
                ctx.EmptyRemitoLineaSet
                          .Include(x => x.Remito)
                          .Include(x => x.RemitoLineaUnidadFisica)
                    .Include(x => x.SKUEmpresa.CodigosBarras).Where(x => lstRemitoID.Contains(x.IDRemito)).ToList();
                // The RemitoLinea query before this loop discards its result; it loads the lines
                // of every requested remito, with their bar codes, into the context so each
                // remito's line collection is filled. Only Sucursal and DepositoDestino.Sucursal
                // are then loaded per remito.
                foreach (Remito remito in lstRemitos)
                {
                    remito.LoadPropertiesIfNull(ctx, x => x.Sucursal,
                                                     x => x.DepositoDestino.Sucursal);
                }

                // Unlike EnviarRemitos, no check compares the number found with the number
                // requested, so the list can be shorter than lstRemitoID.
                return lstRemitos;
            }
        }
        /// <summary>
        /// este method cambia el estado de los remitos a Enviado
        /// Solo cambia de un estado a otro si la reglas de negocio entre los estados lo permite
        /// </summary>
        /// <param name="remitos">Lista de IDEnityID</param>
        /// <param name="comentarios">Descripcion e informacion. si esta en null no actualiza</param>
        public void EnviarRemitos(List<EntityID<Remito>> remitos, string comentarios, bool paraOMS=false)
        {
            try
            {
                // An empty list is rejected in the same way as null, and this
                // ArgumentNullException also passes through the handler in the catch below.
                if (remitos == null || !remitos.Any())
                {
                    throw new ArgumentNullException("remitos");
                }

                // One context serves every remito in the list, so the single SaveChanges at the
                // end stores all sends together or none of them.
                using (MileLioEntities ctx = CreateNewContext())
                {
                    long[] idsRemitos = remitos.Select(x => x.ID).ToArray();

                    //Traigo el remito, casi la mejor forma
                    List<Remito> lstRemitos = ctx.EmptyRemitoSet
                        .Include(x => x.DepositoDestino)
                        .Where(x => idsRemitos.Contains(x.IDDocumento)).ToList();

                    // Repeated IDs also trip this check: input [5, 5] yields two requested but
                    // only one loaded, so the whole operation is cancelled.
                    if (remitos.Count != lstRemitos.Count)
                    {
                        throw new ErrorDeProgramacionException("Hay Remitos que no se pudieron obtener de la base de datos. Revise consistencia de los datos. Se cancelará la operación");
                    }

                    // Take(10) caps how many numbers go into the message: with 25 unprinted
                    // remitos only the first 10 are listed. The query is deferred and runs again
                    // for Any and for Flatten.
                    var strRemitosNoImpreso = lstRemitos.Where(x => !x.FechaImpresion.HasValue).Take(10).Select(x => x.SerieYNroInterno);
                    // When paraOMS is true, unprinted remitos are allowed through and the print
                    // check is skipped.
                    if (strRemitosNoImpreso.Any() && !paraOMS)
                    {
                        throw new BusinessException(StringUtils.FormatString("Existen Remitos No Impresos, debe imprimir estos remitos para poder realizar el Envío {0}.", strRemitosNoImpreso.Flatten(",")), ExceptionType.WARNING);
                    }

                    foreach (var remito in lstRemitos)
                    {
                        //Antes dejo un comentario al remito
                        if (!comentarios.IsNullOrWhiteSpace())
                        {
                            // Comments are appended rather than replacing text: Descripcion "A"
                            // with comentarios "B" becomes "A - B". When comentarios is null or
                            // whitespace, the description is left unchanged.
                            if (remito.Descripcion == null)
                            {
                                remito.Descripcion = comentarios;
                            }
                            else
                            {
                                remito.Descripcion = remito.Descripcion + " - " + comentarios;
                            }
                        }

                        // Envío el remito
                        StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                        // A new StockCommonMgr is built per remito on the shared context; what
                        // EnviarRemito changes is only tracked until the SaveChanges below.
                        mgr.EnviarRemito(remito);
                    }
                    // If EnviarRemito throws for any remito, this line is not reached and none of
                    // the sends or added comments are saved.
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the argument and consistency checks above, is passed
                // to the handler, and the exception it returns is thrown.
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// este method cambia el estado de los remitos a Entregado
        /// Solo cambia de un estado a otro si la reglas de negocio entre los estados lo permite
        /// </summary>
        /// <param name="remitos">Lista de IDEnityID</param>
        /// <param name="idUsuarioEntrega">El usuario que realiza la entrega del remito</param>
        public void EntregarRemitos(List<EntityID<Remito>> remitos, EntityID<Usuario> idUsuarioEntrega)
        {
            try
            {
                if (remitos == null || !remitos.Any())
                {
                    throw new ArgumentNullException("remitos");
                }
                // This context is used only to check that every requested remito exists, with the
                // same duplicate rule as EnviarRemitos, and it is disposed before any delivery
                // starts.
                using (MileLioEntities ctx = CreateNewContext())
                {
                    long[] idsRemitos = remitos.Select(x => x.ID).ToArray();

                    //Traigo el remito, casi la mejor forma
                    List<Remito> lstRemitos = ctx.EmptyRemitoSet
                        .Include(x => x.DepositoDestino)
                        .Where(x => idsRemitos.Contains(x.IDDocumento)).ToList();

                    if (remitos.Count != lstRemitos.Count)
                    {
                        throw new ErrorDeProgramacionException("Hay Remitos que no se pudieron obtener de la base de datos. Revise consistencia de los datos. Se cancelará la operación");
                    }
                }
                // Remitos are delivered one at a time in input order, each passing null as the
                // second argument; the loop stops at the first exception.
                foreach (var idremito in remitos)
                {
                    EntregarRemito(idremito, null, idUsuarioEntrega);
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }


        #endregion

        #region Pedidos

        public List<PedidoSKU> GetUnidadesPendienteCliente(Cliente cliente, QueryHelper qHelper = null)
        {
            // ctx comes from the QueryHelper when one is given; the finally block passes both to
            // DisposeIfNeeded, which decides whether this call should release the context.
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return mgr.GetUnidadesPendienteCliente(cliente);

            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
        /// <summary>
        /// Borra un remito y deja el stock en su lugar
        /// </summary>
        /// <param name="remitoID">El id del remito a borrar</param>
        /// <param name="idUsuarioAutorizacion">El id del usuario que autoriza el borrado</param>
        /// <param name="solosucursalorigen">si true solo validar desde stock sucursalorigen</param>
        public void BorrarRemito(EntityID<Remito> remitoID, EntityID<Usuario> idUsuarioAutorizacion, bool solosucursalorigen = true, QueryHelper qHelper = null, bool useMainConnectionString = false)
        {
            // The context is obtained before the argument check, so the finally block still runs
            // DisposeIfNeeded when remitoID is null.
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                if (remitoID == null)
                {
                    throw new ArgumentNullException("remitoID");
                }

                // When requested, ctx is replaced by a new context on the main server's connection
                // string; that new context is the one used for the delete, the save and the
                // DisposeIfNeeded call in finally.
                if (useMainConnectionString)
                {
                    string connection = GetMainServerConnectionString();
                    ctx = CreateNewContext(connection);
                }
                var mgr = new StockCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                // By default solosucursalorigen is true, so validation uses only the origin
                // branch's stock unless the caller passes false.
                mgr.BorrarRemito(remitoID, idUsuarioAutorizacion, solosucursalorigen);
                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                // The Remito type name is passed to the handler together with the exception.
                throw BL.Utils.BLExceptionHandler.HandleException(ex, typeof(Remito).Name);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        #endregion

        #region Importacion de Remitos

        public List<long> ImportRemitos(List<RemitoSelectionData> remitosToImport, EstadoRemito estadoADejarRemitos,
            EntityID<TipoDocumento> tipoDocumento)
        {
            try
            {
                List<long> idRemitos = null;
                // Only ENVIADO is accepted; any other state throws NotImplementedException, which
                // the outer catch routes through the handler.
                if (estadoADejarRemitos != EstadoRemito.ENVIADO)
                {
                    throw new NotImplementedException("No se ha implementado generar remitos en un estado diferente a ENVIADO");
                }
                using (MileLioEntities ctx = CreateNewContext())
                {
                    #region Abro Conexion
                    // The connection is opened explicitly so that a transaction can be started on
                    // it, and both SaveChanges calls below then run inside that one transaction.
                    if (ctx.Connection.State != System.Data.ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }
                    #endregion

                    using (DbTransaction trans = ctx.Connection.BeginTransaction())
                    {
                        DocumentoCommonMgr docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                        // Both managers share the same context. Because of the guard above, the
                        // conditional on the import call always asks for CONFIRMADO, and the
                        // remitos reach ENVIADO only in the second phase.
                        var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);


                        // Me creo los remitos
#pragma warning disable 612
                        List<Remito> remitos = mgr.ImportRemitos(remitosToImport, estadoADejarRemitos == EstadoRemito.ENVIADO ? EstadoRemito.CONFIRMADO : estadoADejarRemitos, tipoDocumento);
#pragma warning restore 612

                        //Me Guardo los remitos
                        foreach (Remito remito in remitos)
                        {
                            #region log

                            LogHelper.LogMessage(StringUtils.FormatString("Importación de Remitos - Save Remito {0}", remito.SerieYNroInterno));

                            #endregion
                            // Each imported remito is saved through DocumentoCommonMgr, with a log
                            // line before and after, so a slow or failing remito can be found in
                            // the log.
                            docMgr.SaveRemito(remito);
                            #region log

                            LogHelper.LogMessage(StringUtils.FormatString("Importación de Remitos - Fin Save Remito {0}", remito.SerieYNroInterno));

                            #endregion

                        }
                        #region log

                        LogHelper.LogMessage("Importación de Remitos - Inicio SaveChanges 1");

                        #endregion
                        // The first SaveChanges writes the remitos so they get their database IDs,
                        // which are read just below.
                        ctx.SaveChanges();
                        #region log

                        LogHelper.LogMessage("Importación de Remitos - Fin SaveChanges 1");

                        #endregion
                        
                        // IDs are collected after the first save and before sending, in the same
                        // order as the list from the import.
                        idRemitos = remitos.Select(x => x.ID).ToList();
                        //me doy vuelta los remitos
                        if (estadoADejarRemitos == EstadoRemito.ENVIADO)
                        {
                            // Each CONFIRMADO remito is now sent, and the second SaveChanges
                            // stores these state changes in the same transaction.
                            foreach (Remito remito in remitos)
                            {
                                #region log

                                LogHelper.LogMessage(StringUtils.FormatString("Importación de Remitos - ENVIAR Remito {0}", remito.SerieYNroInterno));

                                #endregion
                                mgr.EnviarRemito(remito);
                                #region log

                                LogHelper.LogMessage(StringUtils.FormatString("Importación de Remitos - Fin ENVIAR Remito {0}", remito.SerieYNroInterno));

                                #endregion
                            }
                            #region log

                            LogHelper.LogMessage("Importación de Remitos - Inicio SaveChanges 2");

                            #endregion
                            ctx.SaveChanges();
                            #region log

                            LogHelper.LogMessage("Importación de Remitos - Fin SaveChanges 2");

                            #endregion
                        }
                        // The commit comes only after both saves; if anything throws earlier, the
                        // transaction is disposed without a commit, so neither the created remitos
                        // nor their sends are kept.
                        trans.Commit();
                    }
                }
                // idRemitos stays null only when an exception is thrown, and in that case this
                // line is never reached.
                return idRemitos;
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Imputacion de pedidos

        /// <summary>
        /// All listed pedidos get the given branch and warehouse through one StockCommonMgr call,
        /// and the assignments are saved together.
        /// </summary>
        public void AsignarSucursalYDepositoPedido(List<long> lstIdPedido, long idSucursal, long idDeposito)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AsignarSucursalYDepositoPedido(lstIdPedido, idSucursal, idDeposito);

                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The assignment is saved only if AsignarUsuarioPickingPedido returns without throwing;
        /// errors reach the handler together with the Pedido type name.
        /// </summary>
        public void AsingarUsuarioPickingPedido(long idPedido, long idUsuarioPicking)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.AsignarUsuarioPickingPedido(idPedido, idUsuarioPicking);

                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// Same pattern as the assignment above: the manager changes the pedido in the context and
        /// SaveChanges stores the change.
        /// </summary>
        public void DesasingarUsuarioPickingPedido(long idPedido)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.DesasignarUsuarioPickingPedido(idPedido);

                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        /// <summary>
        /// The observation is written by the manager and saved in this call's own context.
        /// </summary>
        public void ModificarObservacionPedido(long idPedido, string obs)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.ModificarObservacionPedido(idPedido, obs);

                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        public void CancelarPedidosProducto(string codProducto, bool cancelarSucursales, bool cancelarClientes)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The cancellation runs entirely in the stored procedure and is given the
                    // product code and the two flags as input parameters; no entities are changed,
                    // so no SaveChanges follows.
                    var cmd = ctx.ExecuteStoreProcedure("CANCELAR_PEDIDOS_PRODUCTO", 
                        108000,
                        new Entities.Utils.StoredProcedureParameter("cod_producto", codProducto, System.Data.DbType.String, false, System.Data.ParameterDirection.Input),
                        new Entities.Utils.StoredProcedureParameter("CANCELAR_SUCURSALES", cancelarSucursales, System.Data.DbType.Boolean, false, System.Data.ParameterDirection.Input),
                        new Entities.Utils.StoredProcedureParameter("CANCELAR_CLIENTES", cancelarClientes, System.Data.DbType.Boolean, false, System.Data.ParameterDirection.Input)
                        );

                    try
                    {
                        // Exceptions raised while running the procedure are caught and discarded
                        // here, so only failures in building the command reach the outer handler.
                        cmd.ExecuteReader();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Creacion y modificacion de Pedidos Abastece

        /// <summary>
        /// All pedidos in the list are handled by one manager call and saved with a single
        /// SaveChanges.
        /// </summary>
        public void SavePedidos(List<PedidoSelectionData> pedidos)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    mgr.SavePedidos(pedidos);

                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Uses CreateEmptyContext and never calls SaveChanges: it only builds PedidoSelectionData
        /// from the item tuples, grouped by cantLineasPorPedido, for a later call such as
        /// SavePedidos to store.
        /// </summary>
        public List<PedidoSelectionData> CreatePedidosFromPedidosPull(long SucursalOrigen, List<Tuple<long, long, double, long>> items, int cantLineasPorPedido)
        {
            try
            {
                using (MileLioEntities ctx = CreateEmptyContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The result is returned from inside the using block, so the context is
                    // disposed as soon as the manager returns.
                    return mgr.CreatePedidosFromPedidosPull(SucursalOrigen, items, cantLineasPorPedido);
                }
            }
            catch (Exception ex)
            {
                throw BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion
    }
}
