/*
 * Receives stock-transfer remitos into their destination warehouse and later settles any quantity
 * differences found when they arrive. RecepcionarRemito checks the remito's state and the chosen
 * location, books one stock entry per line when the destination warehouse has no stock interface,
 * closes the pending-reception notification and sets a received-with-differences or
 * received-without-differences state. RecepcionarRemitoCompleto loads a remito, marks every line
 * as fully received, finds the destination's default location and delegates to RecepcionarRemito.
 * ResolverDiferenciasRemito applies a chosen action to each differing line: it either queues
 * adjustment movements or builds, saves and confirms follow-up remitos through
 * GenerarAbonoFaltaRemito and GenerarRemitoDeSobra. These three require a transaction already open
 * on the shared Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Properties;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.Model;
using System.Data.Entity.Core.Objects;
using MileLio.Commons.Interfaces;
using System.Data.Entity.SqlServer;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {

        #region Remitos
        /// <summary>
        /// Validates and receives an existing remito at the given location, and changes the remito
        /// entity in memory. It never saves the remito itself; RecepcionarRemitoCompleto calls
        /// ApplyChanges afterwards. With paraOMS set, the state checks are skipped, but the
        /// location must still belong to the destination warehouse.
        /// </summary>
        public void RecepcionarRemito(Remito remito, EntityID<DepositoUbicacion> idDepositoUbicacion, EntityID<Usuario> idUsuarioRecepcion, bool paraOMS = false)
        {
            if (idDepositoUbicacion == null)
            {
                throw new ArgumentNullException("idDepositoUbicacion");
            }

            if (remito.IsNewEntity())
            {
                throw new ErrorDeProgramacionException("No se puede llamar a RecepcionarRemito con un remito nuevo.");
            }

            #region PRE-CONDICIONES
            // The location is read by ID so that its Deposito can be compared with the remito's
            // destination below.
            var ubicacionParaRecepcion = Context.DepositoUbicacionSet.Where(x => x.IDDepositoUbicacion == idDepositoUbicacion.ID).FirstOrDefault();
            // Each navigation is loaded only when still null. The later steps read Lineas,
            // DepositoDestino and TipoDocumento, so they must be loaded before the loop and the
            // movement construction.
            this.Context.LoadPropertiesIfNull(remito, x => x.Lineas);
            this.Context.LoadPropertiesIfNull(remito, x => x.Pedido);
            this.Context.LoadPropertiesIfNull(remito, x => x.DepositoOrigen);
            this.Context.LoadPropertiesIfNull(remito, x => x.DepositoDestino);
            this.Context.LoadPropertiesIfNull(remito, x => x.TipoDocumento);

            // Only the state column is read back from the database, independent of the tracked
            // entity. First throws if no row has this IDDocumento.
            var estadoRemito = Context.EmptyRemitoSet.Where(x => x.IDDocumento == remito.IDDocumento).Select(x => x.tEstado).First();


            // Both the in-memory state and the state re-read from the database must be Enviado,
            // so a stale entity cannot slip through; paraOMS skips this check entirely.
            if ((remito.EstadoRemito != EstadoRemito.ENVIADO || estadoRemito != (int)EstadoRemito.ENVIADO) && !paraOMS)
            {
                // The message shows the database state cast back to the enum, not the in-memory
                // one.
                throw new BusinessException(string.Format(Messages.Remito_Recepcion_InvalidEstado, (EstadoRemito)estadoRemito), ExceptionType.ERROR);
            }

            // Rejects a location whose warehouse is not the remito's destination warehouse.
            if (!ubicacionParaRecepcion.Deposito.Equals(remito.DepositoDestino))
            {
                throw new BusinessException(string.Format(Messages.Remito_Recepcion_UbicacionNoPerteneceADeposito, ubicacionParaRecepcion, remito.DepositoDestino), ExceptionType.ERROR);
            }
            #endregion



            // One timestamp is taken so that FechaRecibido and every movement's Fecha carry the
            // same value.
            var fechaActual = CommonFacade.FechaActual();
            remito.FechaRecibido = fechaActual;
            // When GetIDOrNull yields null, the calling user is recorded as the receiver.
            remito.IDUsuarioRecepcion = idUsuarioRecepcion.GetIDOrNull() ?? CallerUser.ID;

            // Lines whose received quantity differs from the sent quantity. Whether this list is
            // empty decides the final state.
            List<RemitoLinea> lineasConDiferencias = new List<RemitoLinea>();
            // The capacity is preset to the number of lines, since at most one movement is built
            // per line.
            var movimientos = new List<MovimientoStock>(remito.Lineas.Count);
            
            

            // Se crean los movimientos de stocks con la ubicación seleccionada
            if (!remito.DepositoDestino.DepositoConInterfazStock)
            {
                // When the destination warehouse has a stock interface, this loop does not run. No
                // movements are created, lineasConDiferencias stays empty, and the remito ends as
                // RECEPCIONADO_SIN_DIF.
                foreach (var remitoLinea in remito.Lineas)
                {
                    // Each entry uses the received quantity (cast to decimal), the entry movement
                    // type configured on the document type, and the selected location. The .Value
                    // throws InvalidOperationException if the document type has no entry movement
                    // type.
                    var movimiento = new MovimientoStock
                    {
                        Cantidad = (decimal)remitoLinea.CantidadRecibida,
                        IDSKUEmpresa = remitoLinea.IDSKUEmpresa,
                        IDTipoMovimiento = remito.TipoDocumento.IDTipoMovimientoStockEntrada.Value,
                        IDDocumento = remito.ID,
                        Fecha = fechaActual,
                        IDRemitoLinea = remitoLinea.ID,
                        IDUbicacion = ubicacionParaRecepcion.ID,
                        IDUsrResponsable = CallerUser.ID,
                        IDSucursal = remito.DepositoDestino.IDSucursal,

                    };

                    // A line with no ID yet (null or 0) is attached through the navigation
                    // property instead, so the movement still refers to that line object.
                    if (movimiento.IDRemitoLinea == null || movimiento.IDRemitoLinea == 0)
                    {
                        movimiento.RemitoLinea = remitoLinea;
                    }

                    if (ubicacionParaRecepcion.Deposito != remito.DepositoDestino)
                    {
                        throw new ErrorDeProgramacionException("Las ubicaciones de las líneas deben pertenecer al deposito de destino");
                    }
                    movimientos.Add(movimiento);

                    // Example: sent 10, received 8, so the line is recorded here and the remito
                    // becomes RECEPCIONADO_CON_DIF. Sent 10 and received 10 adds nothing.
                    if (remitoLinea.CantidadRecibida != remitoLinea.CantidadEnviada)
                        lineasConDiferencias.Add(remitoLinea);
                }
            }
            
            // This is called even when the list is empty, for example with a stock-interface
            // warehouse.
            CreateMovimientosStock(movimientos);

            // The notification manager shares this manager's Context, user, company and branch.
            var notif = new NotificacionesCommonMgr(this.Context, CallerUser, Empresa, Sucursal);

            //Cierro la notificacion de remito no recepcionado.
            var recepcionNot = notif.FindNotificaciones(TipoNotificacion.Informacion, EntidadNotificacion.Remito, entidadId: remito.ID).FirstOrDefault();
            // Only the first matching Informacion notification for this remito is closed; any
            // others stay open.
            if (recepcionNot != null)
                notif.CerrarNotificacion(recepcionNot.ID, null);

            // RECEPCIONADO_CON_DIF is the only state that ResolverDiferenciasRemito accepts later.
            if (lineasConDiferencias.Count > 0)
            {
                //Notificar diferencia de remito
                notif.CreateNotificacionRemitoRecepcionadoConDiferencias(remito);

                //Actualiza estado de remito
                remito.EstadoRemito = EstadoRemito.RECEPCIONADO_CON_DIF;
            }
            else
            {
                //Actualiza estado de remito
                remito.EstadoRemito = EstadoRemito.RECEPCIONADO_SIN_DIF;
            }

        }

        /// <summary>
        /// Receives a remito by ID with every line counted as fully received, at the destination
        /// warehouse's default location, then applies the changes to the context.
        /// </summary>
        internal void RecepcionarRemitoCompleto(EntityID<Remito> remitoID, EntityID<Usuario> idUsuarioRecepcion, bool paraOMS = false)
        {
            if (remitoID == null)
            {
                throw new ArgumentNullException("remitoID");
            }

            // Only the lines are eagerly included; RecepcionarRemito loads the other navigations
            // it needs.
            var remito = Context.EmptyRemitoSet.Include(x => x.Lineas).Where(x => x.IDDocumento == remitoID.ID).FirstOrDefault();//note: no cargo la ubicacion ya que no es necesraio priorisarlo, la ubicacion se carga en RecepcionarRemito

            if (remito == null)
            {
                // An unknown ID fails here before any quantity is touched.
                throw new EntityNotFoundException(typeof(Remito), remitoID.ID);
            }

            foreach (var l in remito.Lineas)
            {
                // Because the received quantity equals the sent quantity, RecepcionarRemito finds
                // no differing lines. Example: sent 4, received set to 4, so the remito ends
                // RECEPCIONADO_SIN_DIF.
                l.CantidadRecibida = l.CantidadEnviada;//note: Se recepciona la misma cantidad que lo enviado.
            }

            // Only the default location ID is projected. A missing warehouse and a warehouse
            // without a default both give null and raise the same error.
            var idUbicacion = Context.EmptyDepositoSet.Where(x => x.IDDeposito == remito.IDDepositoDestino).Select(x => x.IDUbicacionDefault).FirstOrDefault();
            if (idUbicacion == null)
            {
                throw new BusinessException("No se definió la ubicación DEFAULT para el Depósito {0}".FormatString(remito.IDDepositoDestino), ExceptionType.ERROR_TECNICO);
            }

            // paraOMS is passed through, so OMS callers also skip the state check.
            this.RecepcionarRemito(remito, new EntityID<DepositoUbicacion>(idUbicacion.Value), idUsuarioRecepcion, paraOMS);
            // ApplyChanges runs after reception so that the received quantities, dates and state
            // changed in memory reach the context.
            Context.ApplyChanges(remito);
        }
        /// <summary>
        /// Settles a shortfall by posting the missing quantity as a stock movement at the
        /// destination's default location, with releaseStock set. It then creates a return remito
        /// from the destination back to the origin for that quantity, and saves, confirms and
        /// delivers it. ResolverDiferenciasRemito passes its negative adjustment type as
        /// movAjustePositivo. Example: sent 10, received 7, so both the movement and the return
        /// line carry 3.
        /// </summary>
        private void GenerarAbonoFaltaRemito(DateTime fechaActual, Remito remito, TipoMovimientoStock movAjustePositivo, RemitoLinea linea)
        {
            #region Abono de stock desde ajustes
            CreateMovimientosStock(new MovimientoStock
            {
                Cantidad = (decimal)(linea.CantidadEnviada - linea.CantidadRecibida),
                IDSKUEmpresa = linea.IDSKUEmpresa,
                IDTipoMovimiento = movAjustePositivo.ID,
                IDDocumento = remito.ID,
                Fecha = fechaActual,
                IDRemitoLinea = linea.ID,
                IDUbicacion = remito.DepositoDestino.IDUbicacionDefault.Value,
                IDSucursal = remito.DepositoDestino.IDSucursal,
                IDUsrResponsable = CallerUser.ID,
                Observaciones = string.Format(Messages.Dif_Remito_Generarcion_Abono, linea.Remito.SerieYNroInterno)
            }, releaseStock: true);
            #endregion
            #region Remito de abono - Enviado a deposito
            // Origin and destination are swapped relative to the original remito, so the goods
            // travel back.
            var remitoDeAbono = new Remito
            {
                Cliente = remito.Cliente, //Se informa el mismo cliente por no tener info del real/original
                DepositoDestino = remito.DepositoOrigen,
                DepositoOrigen = remito.DepositoDestino,
                Descripcion = string.Format(Messages.Dif_Remito_Generarcion_Abono, linea.Remito.SerieYNroInterno),
                IDEmpresa = remito.DepositoDestino.Sucursal.IDEmpresa,
                Sucursal = remito.DepositoDestino.Sucursal,
                TipoDocumento = remito.TipoDocumento
            };
            // The return line copies the SKU, physical unit and EsSaldo flag from the original
            // line.
            remitoDeAbono.Lineas.Add(new RemitoLinea
            {
                CantidadEnviar = Math.Abs(linea.CantidadEnviada - linea.CantidadRecibida),
                SKUEmpresa = linea.SKUEmpresa,
                RemitoLineaUnidadFisica = linea.RemitoLineaUnidadFisica,
                EsSaldo = linea.EsSaldo
            });
            // The transaction check comes before any SaveChanges, so the return remito's saves and
            // confirmation commit or fail together with the caller's work.
            if (!this.Context.IsTransactionStarted())
            {
                throw new ErrorDeProgramacionException("Se debió iniciar una transacción antes de llamar a GenerarAbonoFaltaRemito");
            }

            new DocumentoCommonMgr(this.Context, CallerUser, Empresa, Sucursal).SaveRemito(remitoDeAbono);
            // The return remito and its line are saved here so they have database IDs before
            // confirmation. EntregarRemito below needs the line's ID.
            this.Context.SaveChanges();
            ConfirmarRemito(remitoDeAbono, true);
            this.Context.SaveChanges();
            // Delivery is given a single pair: the destination's default location ID and the ID of
            // the only line on the return remito.
            EntregarRemito(remitoDeAbono, new List<Tuple<long, long>> {new Tuple<long, long>(remito.DepositoDestino.IDUbicacionDefault.Value, remitoDeAbono.Lineas.First().ID) }, null);
            #endregion
        }
        /// <summary>
        /// Settles a surplus by creating a new remito in the same direction as the original for the
        /// extra quantity, then saving and confirming it, without delivering it. Example: sent 5,
        /// received 8, so the new line carries 3.
        /// </summary>
        private void GenerarRemitoDeSobra(Remito remito, RemitoLinea linea)
        {
            var remitoDeSobra = new Remito
            {
                Cliente = remito.Cliente, //Se informa el mismo cliente por no tener info del real/original
                DepositoDestino = remito.DepositoDestino,
                DepositoOrigen = remito.DepositoOrigen,
                Descripcion = string.Format(Messages.Dif_Remito_Reenvio, linea.Remito.SerieYNroInterno),
                IDEmpresa = remito.DepositoOrigen.Sucursal.IDEmpresa,
                Sucursal = remito.DepositoOrigen.Sucursal,
                TipoDocumento = remito.TipoDocumento
            };
            // Math.Abs makes the surplus positive, since received minus sent is the larger value
            // here.
            remitoDeSobra.Lineas.Add(new RemitoLinea
            {
                CantidadEnviar = Math.Abs(linea.CantidadRecibida - linea.CantidadEnviada),
                SKUEmpresa = linea.SKUEmpresa,
                RemitoLineaUnidadFisica = linea.RemitoLineaUnidadFisica,
                EsSaldo = linea.EsSaldo
            });
            new DocumentoCommonMgr(this.Context, CallerUser, Empresa, Sucursal).SaveRemito(remitoDeSobra);
            if (!this.Context.IsTransactionStarted())
            {
                throw new ErrorDeProgramacionException("Se debió iniciar una transacción antes de llamar a GenerarRemitoDeSobra");
            }
            // The new remito is saved before ConfirmarRemito and saved again afterwards, the same
            // order GenerarAbonoFaltaRemito uses.
            this.Context.SaveChanges();
            ConfirmarRemito(remitoDeSobra, true);
            this.Context.SaveChanges();
        }
        /// <summary>
        /// Applies one resolution per differing line of a remito received with differences, then
        /// marks it RESUELTO, closes the action-required notification and records a summary
        /// notification. Each entry in acciones is matched to a line by Linea.Equals. Lines whose
        /// sent and received quantities are equal enter neither branch of the loop.
        /// </summary>
        public void ResolverDiferenciasRemito(Remito remito, List<ArticuloRemito> acciones)
        {

            if (remito == null)
            {
                throw new ArgumentNullException("remito");
            }

            if (remito.IsNewEntity())
            {
                throw new ErrorDeProgramacionException("No se pueden resolver diferencias de un remito nuevo");
            }
            // Each helper called below saves changes several times, so the caller must already
            // hold a transaction.
            if (!this.Context.IsTransactionStarted())
            {
                throw new ErrorDeProgramacionException("Se debió iniciar una transacción antes de llamar a ResolverDiferenciasRemito");
            }


            var fechaActual = CommonFacade.FechaActual();
            this.Context.LoadPropertiesIfNull(remito, x => x.Lineas);
            // One query fetches the SKUs of every line instead of one query per line.
            var idsSkuEmpresa = remito.Lineas.Select(x => x.IDSKUEmpresa).ToList();
            var skusEmpresa = Context.EmptySKUEmpresaSet.Where(x => idsSkuEmpresa.Contains(x.IDSKUEmpresa)).ToList();


            this.Context.LoadPropertiesIfNull(remito, x => x.Pedido);

            // Both warehouses are loaded with their Sucursal, because the generated remitos take
            // IDEmpresa and IDSucursal from them.
            this.Context.LoadPropertiesIfNull(remito, x => x.DepositoOrigen.Sucursal);
            this.Context.LoadPropertiesIfNull(remito, x => x.DepositoDestino.Sucursal);
            this.Context.LoadPropertiesIfNull(remito, x => x.TipoDocumento);
            // Only a remito in state RECEPCIONADO_CON_DIF can be resolved; any other state throws.
            if (remito.EstadoRemito != EstadoRemito.RECEPCIONADO_CON_DIF)
            {
                throw new BusinessException(string.Format(Messages.Remito_ResolucionDiferencias_InvalidEstado, EstadoRemito.RECEPCIONADO_SIN_DIF), ExceptionType.ERROR);
            }
            // The flag selects the adjustment type: false gives the positive one and true the
            // negative one. The positive type is used for surpluses and the negative for
            // shortfalls.
            var movimientoStockAjustePositivo = GetTipoMovimientoAjusteDeStockDifRemito(false);
            var movimientoStockAjusteNegativo = GetTipoMovimientoAjusteDeStockDifRemito(true);
            var genericMgr = new GenericCommonMgr(base.Context, CallerUser, this.Empresa, this.Sucursal);
            var movimientosStock = new List<MovimientoStock>();
            foreach (var linea in remito.Lineas)
            {
                // A line with a non-zero difference must come with an action.
                var accion = acciones.Find(x => x.Linea.Equals(linea)).AccionDiferencia;
                if (linea.Diferencia != 0 && accion == null)
                {
                    throw new ErrorDeProgramacionException("La acción no puede ser null cuando la diferencia es " + linea.Diferencia);
                }
                // Shortfall case: more was sent than was received.
                if (linea.CantidadEnviada > linea.CantidadRecibida)
                {
                    //Flujos de faltantes
                    switch (accion)
                    {
                        case ArticuloRemito.AccionesDiferenciasRemito.GENERAR_ABONO_FALTA:
                            {
                                GenerarAbonoFaltaRemito(fechaActual, remito, movimientoStockAjusteNegativo, linea);
                                break;
                            }
                        case ArticuloRemito.AccionesDiferenciasRemito.GENERAR_ABONO_Y_ENVIAR:
                            {
                                // Besides the return remito, a resend remito is built by IDs in
                                // the original direction for the missing quantity, saved and
                                // confirmed, but not delivered.
                                GenerarAbonoFaltaRemito(fechaActual, remito, movimientoStockAjusteNegativo, linea);
                                #region Remito de reenvio - Enviar a cliente/empresa lo faltante
                                var remitoDeReenvio = new Remito
                                {
                                    IDCliente = remito.IDCliente, //Se informa el mismo cliente por no tener info del real/original
                                    IDDepositoDestino = remito.IDDepositoDestino,
                                    IDDepositoOrigen = remito.IDDepositoOrigen,
                                    Descripcion = string.Format(Messages.Dif_Remito_Reenvio, linea.Remito.SerieYNroInterno),
                                    IDEmpresa = remito.DepositoOrigen.Sucursal.IDEmpresa,
                                    IDSucursal = remito.DepositoOrigen.IDSucursal,
                                    IDTipoDocumento = remito.IDTipoDocumento    
                                };
                                remitoDeReenvio.Lineas.Add(new RemitoLinea
                                {
                                    CantidadEnviar = Math.Abs(linea.CantidadEnviada - linea.CantidadRecibida),
                                    IDSKUEmpresa = linea.IDSKUEmpresa,
                                    RemitoLineaUnidadFisica = linea.RemitoLineaUnidadFisica,
                                    EsSaldo = linea.EsSaldo
                                });
                                new DocumentoCommonMgr(base.Context, CallerUser, this.Empresa, base.Sucursal).SaveRemito(remitoDeReenvio);
                                this.Context.SaveChanges();
                                ConfirmarRemito(remitoDeReenvio, true);
                                #endregion
                                break;
                            }
                        case ArticuloRemito.AccionesDiferenciasRemito.RECHAZAR_FALTA:
                            {
                                // The adjustment is only queued here. All queued movements are
                                // posted together after the loop. Example: sent 10, received 7, so
                                // the quantity is 3 at the destination's default location.
                                movimientosStock.Add(new MovimientoStock
                                {
                                    Cantidad = (decimal)(linea.CantidadEnviada - linea.CantidadRecibida),
                                    IDSKUEmpresa = linea.IDSKUEmpresa,
                                    IDTipoMovimiento = movimientoStockAjusteNegativo.ID,
                                    IDDocumento = remito.ID,
                                    Fecha = fechaActual,
                                    IDRemitoLinea = linea.ID,
                                    IDUbicacion = remito.DepositoDestino.IDUbicacionDefault.Value,
                                    IDSucursal =remito.DepositoDestino.IDSucursal,
                                    IDUsrResponsable = CallerUser.ID,
                                    Observaciones = Messages.Dif_Remito_Rechazo_Falta
                                });
                                break;
                            }
                        // Any action that is not a shortfall action ends up here, such as a
                        // surplus action on a shortfall line.
                        default:
                            throw new ErrorDeProgramacionException("ACCION: " + accion + " en ID_Remito_Linea " + linea.ID);
                    }

                }
                else if (linea.CantidadEnviada < linea.CantidadRecibida)
                {
                    //Flujos de sobrantes
                    switch (accion)
                    {
                        // The surplus branch covers lines where more was received than was sent.
                        case ArticuloRemito.AccionesDiferenciasRemito.GENERAR_REMITO_SOBRA:
                            {
                                GenerarRemitoDeSobra(remito, linea);
                                break;
                            }
                        case ArticuloRemito.AccionesDiferenciasRemito.DEVOLVER_MERCADERIA:
                            {
                                // A surplus remito is created first, and then a second remito
                                // sends the same quantity from the destination back to the origin.
                                GenerarRemitoDeSobra(remito, linea);
                                #region Remito de devolución de mercadería - Control de Calidad
                                //Invierto parametros de origen y destino para devolver mercaderia 
                                var remitoDevolucion = new Remito
                                {
                                    IDCliente = remito.IDCliente, //Se informa el mismo cliente por no tener info del real/original
                                    IDDepositoDestino = remito.IDDepositoOrigen,
                                    IDDepositoOrigen = remito.IDDepositoDestino.CeroIfNull(),
                                    Descripcion = string.Format(Messages.Dif_Remito_Devolucion_Mercaderia, linea.Remito.SerieYNroInterno),
                                    IDEmpresa = remito.DepositoDestino.Sucursal.IDEmpresa,
                                    IDSucursal = remito.DepositoDestino.IDSucursal,
                                    TipoDocumento = remito.TipoDocumento
                                };
                                remitoDevolucion.Lineas.Add(new RemitoLinea
                                {
                                    CantidadEnviar = Math.Abs(linea.CantidadEnviada - linea.CantidadRecibida),
                                    IDSKUEmpresa = linea.SKUEmpresa.ID,
                                    RemitoLineaUnidadFisica = linea.RemitoLineaUnidadFisica,
                                    EsSaldo = linea.EsSaldo
                                });
                                new DocumentoCommonMgr(base.Context, CallerUser, this.Empresa, Sucursal).SaveRemito(remitoDevolucion);

                                this.Context.SaveChanges();
                                ConfirmarRemito(remitoDevolucion, true);
                                #endregion
                                break;
                            }
                        case ArticuloRemito.AccionesDiferenciasRemito.RECHAZAR_SOBRANTE:
                            {
                                // The surplus is queued as a positive adjustment. If the
                                // destination has no default location, GetValueOrDefault gives
                                // location 0.
                                movimientosStock.Add(new MovimientoStock
                                {
                                    Cantidad = (decimal)(linea.CantidadRecibida - linea.CantidadEnviada),
                                    IDSKUEmpresa = linea.SKUEmpresa.ID,
                                    IDTipoMovimiento = movimientoStockAjustePositivo.ID,
                                    IDDocumento = remito.ID,
                                    Fecha = fechaActual,
                                    IDRemitoLinea = linea.ID,
                                    IDUbicacion = remito.DepositoDestino.IDUbicacionDefault.GetValueOrDefault(),
                                    IDSucursal = remito.DepositoDestino.IDSucursal,
                                    IDUsrResponsable = CallerUser.ID,
                                    Observaciones = Messages.Dif_Remito_Rechazo_Sobrante
                                });
                                break;
                            }
                        default:
                            // Any shortfall action on a surplus line raises this error, as in the
                            // shortfall branch.
                            throw new ErrorDeProgramacionException("ACCION: " + accion + " en ID_Remito_Linea " + linea.ID);
                    }
                }
            }

            // A single call posts all the adjustments queued by the RECHAZAR cases; the list may
            // be empty.
            CreateMovimientosStock(movimientosStock);
            remito.EstadoRemito = EstadoRemito.RESUELTO;

            //Cierro la notificacion de remito con diferencias
            var notif = new NotificacionesCommonMgr(this.Context, CallerUser, Empresa, Sucursal);
            // Only the first AccionRequerida notification for this remito is closed.
            var diferenciasListo = notif.FindNotificaciones(TipoNotificacion.AccionRequerida, EntidadNotificacion.Remito, entidadId: remito.ID).FirstOrDefault();
            if (diferenciasListo != null)
                new NotificacionesCommonMgr(this.Context, CallerUser, Empresa, Sucursal).CerrarNotificacion(diferenciasListo.ID, null);

            var accionesStr = "";
            var converter = new AccionesDiferenciasRemitoLabelConverter();
            // The summary is built as label(absolute difference) followed by " | " for each action
            // on a line with a non-zero difference. Example: actions X with difference -3 and Y
            // with difference 2 give "X(3) | Y(2) | ".
            acciones.Where(x=>x.Linea.Diferencia!=0).ToList().ForEach(x => accionesStr += converter.Convert(x.AccionDiferencia, null, null, null) + "(" + Math.Abs(x.Linea.Diferencia) + ") | ");
            var last = accionesStr.LastIndexOf("|");
            // This removes only the final '|' character, so "X(3) | Y(2) | " becomes "X(3) | Y(2)
            // ". An empty summary gives -1 and is left unchanged.
            if (last > 0)
            {
                accionesStr = accionesStr.Remove(last, 1);
            }
            notif.CreateNotificacionDiferenciasRemitoResultas(remito, accionesStr);
            // The new state and the line changes are applied to the context last, after the
            // notifications.
            Context.ApplyChanges(remito);
        }

        #endregion

    }

}
