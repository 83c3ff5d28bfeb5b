/*
 * Provides the server-side stock operations: maintaining stock movement types, building and
 * accepting internal orders between branches, auditing "hold" stock movements, and computing
 * per-SKU availability now and month by month. Every method works on the shared Context and the
 * caller, company and branch passed to the constructor. Most work is handed to shared managers
 * (StockCommonMgr, DocumentoCommonMgr, ProductoCommonMgr, GenericCommonMgr), each built on that
 * same Context. Order creation runs in two steps: the CreatePedidosFrom methods build unsaved
 * PedidoSelectionData groups, and SavePedidos then turns those groups into Pedido entities. Hold
 * auditing marks the original movement as audited and records balancing movements through
 * CreateMovimientosStock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.ParamObjects;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Business manager for stock. It holds no state beyond what ServerBLManager keeps, so each
    /// public call stands alone apart from the shared Context.
    /// </summary>
    internal class StockMgr : ServerBLManager
    {
        #region Constructors

        /// <summary>
        /// Passes the context and caller identity straight to the base class; the helper managers
        /// created later reuse these same four values.
        /// </summary>
        public StockMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Checks an edited movement type against its stored version before applying it to Context.
        /// A rejected edit throws BusinessException before ApplyChanges, so nothing from e is
        /// applied.
        /// </summary>
        public void SaveTipoMovimientoStock(TipoMovimientoStock e)
        {
            // The stored copy is read through a separate, freshly created empty context, so the
            // checks below compare against stored values and not against entities already tracked
            // by Context.
            var data = new GenericCommonMgr(CommonFacade.CreateEmptyContext(), CallerUser, Empresa, Sucursal)
                .GetObjectByID<TipoMovimientoStock>(e.ID);

            // For system-defined types, the eight listed fields must stay equal to the stored
            // values. Other fields may still change.
            if (e.InternoSistema)
            {
                var propsAChequear = new[]
                                     {
                                         "Nombre", "Prefijo", "AdmiteCancelacion",
                                         "CalculaImpuestos", "GeneraAsiento", "IDIImprimible",
                                         "CantViasImprimir", "CantLineasFormulario"
                                     };

                if (!STEntityExtensions.CompareTwoEntitiesByGivenEditablePrimitiveFields(data, e, propsAChequear))
                {
                    throw new BusinessException(ExceptionsMsgs.tipoMovimientoStockUpdateFail,
                                                ExceptionType.ERROR);
                }
            }

            // For an existing type, a change of Signo is allowed only while no movement uses the
            // type. New entities skip this check.
            if (!e.IsNewEntity() && !STEntityExtensions.CompareTwoEntitiesByGivenEditablePrimitiveFields(data, e, new[] {"Signo"}))
            {
                // Movements are matched on e.IDTipoMovimientoStock, while the stored copy above
                // was loaded by e.ID.
                var hayMovs = Context.MovimientoStockSet.Where(x => x.IDTipoMovimiento == e.IDTipoMovimientoStock).Any();

                if (hayMovs)
                {
                    throw new BusinessException(ExceptionsMsgs.MovimientoStock_UpdateSignoHavingMovimientos,
                                                ExceptionType.ERROR);
                }
            }

            Context.ApplyChanges(e);
        }

        /// <summary>
        /// System-defined types can never be deleted. Any other type is deleted through
        /// GenericCommonMgr on this same Context.
        /// </summary>
        public void DeleteTipoMovimientoStock(TipoMovimientoStock tipo)
        {
            if (tipo.InternoSistema)
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("tipoMovimientoStockDeleteFail"),
                                            ExceptionType.ERROR);
            }

            new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).DeleteObject(tipo);
        }

        /// <summary>
        /// Returns the types a user may pick for a manual movement: types that need no document and
        /// are not system-defined.
        /// </summary>
        public List<TipoMovimientoStock> GetAllTipoMovimientoStockParaMovimientoManual()
        {
            return Context.TipoMovimientoStockSet.Where(x => !x.RequiereDocumento && !x.InternoSistema).ToList();
        }

        /// <summary>
        /// Picks the types, without a required document, that are offered when auditing holds. true
        /// selects types whose tSigno is 1, and false selects those whose tSigno is 0.
        /// </summary>
        public List<TipoMovimientoStock> GetAllTipoMovimientoStockParaAuditoriaHold(bool confirmacionHold)
        {
            int signo = confirmacionHold ? 1 : 0;
            return Context.TipoMovimientoStockSet.Where(x => !x.RequiereDocumento && x.tSigno == signo).ToList();
        }

        /// <summary>
        /// Loads the system type with code RES_HOLD. First throws InvalidOperationException when no
        /// such type exists, and both hold-audit methods rely on this lookup.
        /// </summary>
        public TipoMovimientoStock GetTipoMovimientoResolucionDeHold()
        {
            return
                Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("RES_HOLD")).First();
        }

        /// <summary>
        /// Turns each selection group into a new Pedido with its lines, then passes it to
        /// StockCommonMgr.PreparePedidoForSave on the shared Context. This method issues no save of
        /// its own.
        /// </summary>
        public void SavePedidos(List<PedidoSelectionData> pedidos)
        {
            var pedidoCommonMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            foreach (var pedidoData in pedidos)
            {
                var pedido = new Pedido();

                pedido.IDSucursalOrigen = pedidoData.IDSucursalOrigen;
                pedido.IDSucursalDestino = pedidoData.IDSucursalDestino;
                pedido.IDTipoDocumento = pedidoData.IDTipoDocumento;
                pedido.IDDepositoDestino = pedidoData.IDDepositoDestino;
                pedido.FechaPedido = pedidoData.FechaPedido;
                pedido.Fechalimite = pedidoData.FechaLimite;
                pedido.IDDireccion = pedidoData.IDDireccion;
                pedido.IDCliente = pedidoData.IDCliente;
                pedido.EstadoPedido = pedidoData.EstadoPedido;

                // Each selection line becomes one PedidoSKU carrying the ordered quantity and the
                // SKU id.
                foreach (var lineaData in pedidoData.Lineas)
                {
                    var pedidoLinea = new PedidoSKU();

                    pedidoLinea.IDSKUEmpresa = lineaData.SKUEmpresa.ID;
                    pedidoLinea.CantidadPedida = lineaData.Cantidad;
                    pedidoLinea.IDSKUEmpresa = lineaData.IDSKUEmpresa;
                    pedido.SKUs.Add(pedidoLinea);
                }

                new StockCommonMgr(Context, CallerUser, Empresa, Sucursal).PreparePedidoForSave(pedido);
            }
        }

        /// <summary>
        /// Accepts the orders in list order with one shared StockCommonMgr. An exception on any
        /// order stops the loop, so later orders are not processed.
        /// </summary>
        public void AceptarPedidos(List<EntityID<Pedido>> idsPedidos)
        {
            var mgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);

            foreach (var idPedido in idsPedidos)
            {
                mgr.AceptarPedido(idPedido);
            }
        }

        /// <summary>
        /// Groups replenishment items into one order per destination branch, all shipped from the
        /// given origin. Each tuple is (SKU id, destination branch id, quantity). Returns null, not
        /// an empty list, when items is empty.
        /// </summary>
        public List<PedidoSelectionData> CreatePedidosFromReposicionLocales(EntityID<Sucursal> idSucursalOrigen,
                                                                            List<Tuple<long, long, double>> items)
        {
            if (idSucursalOrigen == null)
            {
                throw new ArgumentNullException("idSucursalOrigen");
            }

            if (!items.Any())
                return null;

            var pedidos = new List<PedidoSelectionData>();
            var mgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // Single throws when the origin branch is missing. The destination branches and SKUs
            // are loaded in bulk up front, so the loop only reads from dictionaries.
            var sucOrigen = Context.SucursalSet.Single(x => x.IDSucursal == idSucursalOrigen.ID);
            var idsSucursalesDestino = items.Select(x => x.Item2).Distinct().ToList();
            var sucursalesDestinoDict =
                Context.SucursalSet.Where(x => idsSucursalesDestino.Contains(x.IDSucursal))
                       .ToDictionary(x => x.IDSucursal);

            var filter = new ProductoFilterParam(items.Select(x => x.Item1).Distinct().ToList());
            var skuEmpresaDict = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                .GetSKUsEmpresaByFilter(null, null, true, false, filter).ToDictionary(x => x.ID);

            // Every order uses the system internal-order document type; First throws if that type
            // does not exist.
            var tipoDoc = Context.TipoDocumentoSet
                                 .Where(
                                     x =>
                                     x.InternoSistema && x.tTipo == (int) TipoDoc.PEDIDO &&
                                     x.Codigo == Enums.TipoDocumento_PedidoInterno_Code).First();

            foreach (var item in items)
            {
                var idSkuEmpresa = item.Item1;
                var idSucursalDestino = item.Item2;
                var cantidad = item.Item3;

                // Items with a zero or negative quantity, and items sent to the origin itself, are
                // skipped. For example, with origin 1, items (10,5,3), (11,5,2), (10,7,0) and
                // (12,1,4) give a single order to branch 5 with two lines.
                if (cantidad <= 0 || idSucursalOrigen.ID == idSucursalDestino)
                    continue;

                // The indexer throws KeyNotFoundException if a destination id was not found in
                // SucursalSet. The same holds below for a SKU id that the product filter did not
                // return.
                var sucDestino = sucursalesDestinoDict[idSucursalDestino];
                // Orders are grouped by destination only, so all items for one branch end up in
                // the same order.
                var pedido = pedidos.Where(x => x.IDSucursalDestino == sucDestino.IDSucursal).FirstOrDefault();

                if (pedido == null)
                {
                    pedido =
                        new PedidoSelectionData()
                            {
                                IDSucursalOrigen = sucOrigen.IDSucursal,
                                IDSucursalDestino = sucDestino.IDSucursal,
                                SucursalOrigen = sucOrigen.Nombre,
                                SucursalDestino = sucDestino.Nombre,
                                CodSucursalOrigen = sucOrigen.Codigo,
                                CodSucursalDestino = sucDestino.Codigo,
                                IDTipoDocumento = tipoDoc.ID,
                                TipoDocumentoNombre = tipoDoc.Nombre,
                                IDDireccion = sucDestino.Direccion.IDDireccion,
                                IDDepositoDestino = sucDestino.IDDepositoTransferencias
                            };

                    pedidos.Add(pedido);
                }

                var skuEmpresa = skuEmpresaDict[idSkuEmpresa];

                var linea = new PedidoSelectionData.PedidoLineaSelectionData()
                                {
                                    Pedido = pedido,
                                    SKUEmpresa = skuEmpresa,
                                    CodigoSKU = skuEmpresa.CodigoInterno,
                                    Cantidad = cantidad,
                                    IDSKUEmpresa = idSkuEmpresa,
                                };

                if (pedido.Lineas == null)
                {
                    pedido.Lineas = new List<PedidoSelectionData.PedidoLineaSelectionData>();
                }

                // Lineas is copied into a new list, extended by one line, and assigned back, so
                // each item rebuilds the order's line sequence.
                var lineasList = pedido.Lineas.ToList();
                lineasList.Add(linea);
                pedido.Lineas = lineasList;
            }

            return pedidos;
        }

        /// <summary>
        /// Builds orders for stock rotation, where each tuple is (SKU, origin branch, destination
        /// branch, quantity). Unlike replenishment, grouping uses the origin and destination pair,
        /// and no item is skipped for its quantity or for matching branches. Returns null when
        /// items is empty.
        /// </summary>
        public List<PedidoSelectionData> CreatePedidosFromRotacionStock(
            List<Tuple<EntityID<SKUEmpresa>, EntityID<Sucursal>, EntityID<Sucursal>, double>> items)
        {
            if (!items.Any())
                return null;

            var pedidos = new List<PedidoSelectionData>();
            // Origin and destination ids are combined and deduplicated so that one query loads
            // every branch involved.
            var IDsSucursales = items.Select(x => x.Item2.ID).ToList();
            IDsSucursales.AddRange(items.Select(x => x.Item3.ID).ToList());
            IDsSucursales = IDsSucursales.Distinct().ToList();
            var sucursalesDict = Context.SucursalSet
                                        .Where(x => IDsSucursales.Contains(x.IDSucursal))
                                        .ToDictionary(x => x.IDSucursal);

            var filter = new ProductoFilterParam(items.Select(x => x.Item1.ID).Distinct().ToList());
            var skuEmpresaDict = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                .GetSKUsEmpresaByFilter(null, null, true, false, filter).ToDictionary(x => x.ID);
            var mgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            foreach (var item in items)
            {
                long idSkuEmpresa = item.Item1.ID;
                // Despite their names, these two variables hold Sucursal entities, not ids. A
                // missing branch throws KeyNotFoundException.
                var idSucursalOrigen = sucursalesDict[item.Item2.ID];
                var idSucursalDestino = sucursalesDict[item.Item3.ID];
                double cantidad = item.Item4;


                var pedido = pedidos.Where(x => x.IDSucursalDestino == idSucursalDestino.ID
                                                && x.IDSucursalOrigen == idSucursalOrigen.ID).FirstOrDefault();

                // The internal-order document type is looked up inside the loop, once for each
                // item.
                var tipoDoc = Context.TipoDocumentoSet
                                     .Where(
                                         x =>
                                         x.InternoSistema && x.tTipo == (int) TipoDoc.PEDIDO &&
                                         x.Codigo == Enums.TipoDocumento_PedidoInterno_Code).First();

                if (pedido == null)
                {
                    pedido =
                        new PedidoSelectionData()
                            {
                                IDSucursalOrigen = idSucursalOrigen.IDSucursal,
                                IDSucursalDestino = idSucursalDestino.IDSucursal,
                                SucursalOrigen = idSucursalOrigen.Nombre,
                                SucursalDestino = idSucursalDestino.Nombre,
                                CodSucursalOrigen = idSucursalOrigen.Codigo,
                                CodSucursalDestino = idSucursalDestino.Codigo,

                                IDTipoDocumento = tipoDoc.ID,
                                TipoDocumentoNombre = tipoDoc.Nombre,
                                IDDireccion = idSucursalDestino.IDDireccion,
                                IDDepositoDestino = idSucursalDestino.IDDepositoTransferencias
                            };

                    pedidos.Add(pedido);
                }

                var skuEmpresa = skuEmpresaDict[idSkuEmpresa];

                var linea = new PedidoSelectionData.PedidoLineaSelectionData()
                                {
                                    Pedido = pedido,
                                    SKUEmpresa = skuEmpresa,
                                    CodigoSKU = skuEmpresa.CodigoInterno,
                                    Cantidad = cantidad,
                                    IDSKUEmpresa = idSkuEmpresa,
                                };

                if (pedido.Lineas == null)
                {
                    pedido.Lineas = new List<PedidoSelectionData.PedidoLineaSelectionData>();
                }

                // As in replenishment, the line list is copied, extended and assigned back for
                // each item.
                var lineasList = pedido.Lineas.ToList();
                lineasList.Add(linea);
                pedido.Lineas = lineasList;
            }

            return pedidos;
        }

        /// <summary>
        /// Thin delegate to StockCommonMgr for a SKU given by id. The overload below takes the SKU
        /// entity itself.
        /// </summary>
        public void CreateMovimientosStock(EntityID<SKUEmpresa> idSkuEmpresa,
                                           EntityID<TipoMovimientoStock> idTipoMovimientoStock,
                                           EntityID<DepositoUbicacion> idUubicacion, decimal cantidad,
                                           EntityID<Documento> idDdocumento, DateTime fechaMovimiento,
                                           string observaciones)
        {
            var mgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
            mgr.CreateMovimientosStock(idSkuEmpresa, idTipoMovimientoStock, idUubicacion, cantidad, idDdocumento,
                                       fechaMovimiento, observaciones);
        }

        public void CreateMovimientosStock(SKUEmpresa skuEmpresa,
                                   EntityID<TipoMovimientoStock> idTipoMovimientoStock,
                                   EntityID<DepositoUbicacion> idUubicacion, decimal cantidad,
                                   EntityID<Documento> idDdocumento, DateTime fechaMovimiento,
                                   string observaciones)
        {
            var mgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
            mgr.CreateMovimientosStock(skuEmpresa, idTipoMovimientoStock, idUubicacion, cantidad, idDdocumento,
                                       fechaMovimiento, observaciones);
        }

        /// <summary>
        /// Lists the unaudited hold movements of the caller's company, oldest first, projected to
        /// selection rows. The date range is inclusive, and the warehouse and product filters are
        /// optional.
        /// </summary>
        public List<MovimientoStockSelectionData> GetAllMovimientosHoldSinAuditar(DateTime? fechaDesde,
                                                                                  DateTime? fechaHasta,
                                                                                  EntityID<Deposito> idDeposito,
                                                                                  EntityID<ProductoEmpresa> idProducto)
        {
            // The optional bounds go through the floor/min and ceiling/max helpers before the
            // inclusive comparisons below.
            fechaDesde = fechaDesde.GetDateFloorOrMinDate();
            fechaHasta = fechaHasta.GetDateCeilingOrMaxDate();
            var tipoMovHold =
                new StockCommonMgr(Context, CallerUser, Empresa, Sucursal)
                    .GetTipoMovimientoHold();
            long idMovHold = tipoMovHold.IDTipoMovimientoStock;
            // A null id turns into -1, and a -1 disables that filter in the query through the "==
            // -1 ||" branch.
            long _idDeposito = idDeposito.GetIDOrMenos1IfNull();
            long _idProducto = idProducto.GetIDOrMenos1IfNull();

            return
                Context.EmptyMovimientoStockSet
                    .Where(mov =>
                           mov.Ubicacion.Deposito.Sucursal.IDEmpresa == Empresa.IDEmpresa &&
                           mov.Fecha >= fechaDesde && mov.Fecha <= fechaHasta &&
                           (_idDeposito == -1 || mov.Ubicacion.IDDeposito == _idDeposito) &&
                           (_idProducto == -1 || mov.SKUEmpresa.IDProductoEmpresa == _idProducto) &&
                           mov.IDTipoMovimiento == idMovHold &&
                           mov.Auditado == false)
                    .OrderBy(mov => mov.Fecha)
                    .Select(mov => new MovimientoStockSelectionData
                                       {
                                           ID = mov.IDMovimientoStock,
                                           IDSKUEmpresa = mov.IDSKUEmpresa,
                                           Fecha = mov.Fecha,
                                           TipoMovimiento = mov.TipoMovimiento.Nombre,
                                           Cantidad = (double) mov.Cantidad*(double) (mov.TipoMovimiento.tSigno == 1 ? 1 : -1),
                                           Pasillo = mov.Ubicacion.Pasillo.Nombre,
                                           Estanteria = mov.Ubicacion.Estanteria.Nombre,
                                           Lado = (int?)mov.Ubicacion.Estanteria.tLado ?? 0,
                                           Estante = mov.Ubicacion.Estante.Nombre,
                                           Usuario = mov.Usuario.NombreUsuario,
                                           DocumentoSerieInterna = mov.Documento.SerieInterna,
                                           DocumentoNumeroInterno = mov.Documento.NumeroInterno,
                                           DocumentoID = mov.Documento.IDDocumento,
                                           Observaciones = mov.Observaciones,
                                           SucursalNombre = mov.Ubicacion.Deposito.Sucursal.Nombre,
                                           SucursalCodigo = mov.Ubicacion.Deposito.Sucursal.Codigo,
                                           DepositoID = mov.Ubicacion.IDDeposito,
                                           DepositoNombre = mov.Ubicacion.Deposito.Nombre,
                                           DepositoCodigo = mov.Ubicacion.Deposito.Codigo,
                                           CodigoInternoSKU =
                                               mov.SKUEmpresa.CodigosBarras.FirstOrDefault(x => x.EsInterno)
                                                  .CodigoBarras,
                                           TipoDocumentoNombre =
                                               (mov.Documento != null
                                                    ? mov.Documento.TipoDocumento.Nombre
                                                    : null),
                                           TipoDocumentoID =
                                               (mov.Documento != null
                                                    ? (long?) mov.Documento.IDTipoDocumento
                                                    : null),
                                           tTipoDocumentoTipoDoc =
                                               (mov.Documento != null
                                                    ? (int?) mov.Documento.TipoDocumento.tTipo
                                                    : null),
                                           IDOrdenEntregaParcial = mov.IDEntregaParcial,
                                           IDOrden =
                                               (mov.IDEntregaParcial.HasValue
                                                    ? (long?) mov.OrdenEntregaParcial.IDOrden
                                                    : null),
                                           NroOrden =
                                               (mov.IDEntregaParcial.HasValue ? mov.OrdenEntregaParcial.Orden.NroOrdenProveedor : null),
                                           IDSucursal = mov.IDSucursal
                                       }
                        ).ToList();
        }

        /// <summary>
        /// Confirms a hold as a real shortage. It marks the hold as audited, records a resolution
        /// movement that balances the hold, and then records a movement of the chosen shortage type
        /// for the same SKU, location and quantity. Neither new movement has a document, and both
        /// are dated now.
        /// </summary>
        public void ConfirmarFaltanteHold(EntityID<MovimientoStock> idMovimientoHold,
                                          EntityID<TipoMovimientoStock> idTipoMovimientoFalta, string observaciones)
        {
            if (idMovimientoHold == null)
            {
                throw new ArgumentNullException("idMovimientoHold");
            }

            if (idTipoMovimientoFalta == null)
            {
                throw new ArgumentNullException("idTipoMovimientoFalta");
            }

            var movHold = Context.MovimientoStockSet.Single(x => x.IDMovimientoStock == idMovimientoHold.ID);
            var tipoMovimientoFalta = Context.TipoMovimientoStockSet.Single(x => x.IDTipoMovimientoStock == idTipoMovimientoFalta.ID);

            // Tracking starts before the hold is edited, and only after that are Auditado and
            // Observaciones changed.
            movHold.StartNulleableTracking();
            movHold.Auditado = true;
            // For example, the notes "X" with observaciones "roto" and a type named "Rotura"
            // become "X CONF: roto / Rotura". Null notes concatenate as an empty string.
            movHold.Observaciones = movHold.Observaciones + " CONF: " + observaciones + " / " + tipoMovimientoFalta.Nombre;

            var tipoMovResolucionHold = GetTipoMovimientoResolucionDeHold();
            // The resolution movement carries the combined notes built just above.
            this.CreateMovimientosStock(
                movHold.GetReferenceEntityID(x => x.SKUEmpresa),
                tipoMovResolucionHold.GetEntityID(),
                movHold.GetReferenceEntityID(x => x.Ubicacion), movHold.Cantidad, null, DateTime.Now,
                movHold.Observaciones);
            // The shortage movement carries only the caller's observaciones.
            this.CreateMovimientosStock(
                movHold.GetReferenceEntityID(x => x.SKUEmpresa),
                tipoMovimientoFalta.GetEntityID(),
                movHold.GetReferenceEntityID(x => x.Ubicacion), movHold.Cantidad, null, DateTime.Now,
                observaciones);
        }

        /// <summary>
        /// Rejects a hold. It marks the hold as audited and appends the caller's text after a
        /// space, then records only the resolution movement, with the caller's text as its notes,
        /// so no shortage movement is created.
        /// </summary>
        public void RechazarFaltanteHold(EntityID<MovimientoStock> idMovimientoHold, string observaciones)
        {
            if (idMovimientoHold == null)
            {
                throw new ArgumentNullException("idMovimientoHold");
            }

            var movHold = Context.MovimientoStockSet.Single(x => x.IDMovimientoStock == idMovimientoHold.ID);

            movHold.StartNulleableTracking();
            movHold.Auditado = true;
            movHold.Observaciones = movHold.Observaciones + " " + observaciones;

            var tipoMovResolucionHold = GetTipoMovimientoResolucionDeHold();
            this.CreateMovimientosStock(
                movHold.GetReferenceEntityID(x => x.SKUEmpresa),
                tipoMovResolucionHold.GetEntityID(),
                movHold.GetReferenceEntityID(x => x.Ubicacion), movHold.Cantidad, null, DateTime.Now,
                observaciones);
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Builds availability per SKU for one branch. Key 0 of Disponible holds the current
        /// figures, and keys 1 to 12 hold the month numbers of the coming months. A null or empty
        /// skus list returns an empty list, and any fechaDesde value throws
        /// NotImplementedException.
        /// </summary>
        internal List<SKUEmpresaDisponible> GetSKUsEmpresaDisponible(List<SKUEmpresaSelectionData> skus,
                                                                     EntityID<Sucursal> sucursal,
                                                                     DateTime? fechaDesde,
                                                                     DateTime fechaHasta)
        {
            if (sucursal == null)
            {
                throw new ArgumentNullException("sucursal");
            }

            if (skus == null || !skus.Any())
            {
                return new List<SKUEmpresaDisponible>();
            }

            if (fechaDesde != null)
            {
                throw new NotImplementedException("No se ha implementado sacar el disponible a una fecha distinta de hoy");
            }

            var stockMgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // The current stock query fills the key-0 slot for each SKU that has some nonzero
            // figure.
            var stockActual = stockMgr.GetConsultaStockSKUsEmpresa(skus, new List<long>() { sucursal.ID }, false, false, null, null, true, false, false, null);

            var res = new Dictionary<long, SKUEmpresaDisponible>(stockActual.Count);

            foreach (var sArti in stockActual)
            {
                // Rows whose figures are all zero are left out, so a SKU may first appear in a
                // later month or not at all.
                if (sArti.AreAllZero())
                    continue;

                var s = new SKUEmpresaDisponible()
                            {
                                SKUEmpresa = sArti.SKUEmpresaData,
                                StockActual = sArti.CantDeposito.GetValueOrDefault()
                            };

                // The current slot sums CantARemitir and CantEnTransitoRecibir, while the monthly
                // slots below sum CantPedida and CantEnTransitoRecibir instead.
                s.Disponible.Add(0, new DisponibleCant(sArti.CantARemitir + sArti.CantEnTransitoRecibir, sArti.CantARemitir, sArti.CantDisponibleTeorica));
                res.Add(sArti.IDSkuEmpresa, s);
            }

            DateTime dt2;
            // The end date is moved to its month's first day and then to that day's ceiling, so
            // the loop compares month starts against it.
            fechaHasta = fechaHasta.GetFirstDayOfMonth().GetDateCeiling();

            // Monthly queries start at the first day of next month. For example, a call made in
            // March starts at April 1 and steps one month at a time. It stops at the first month
            // start not below the adjusted end date, and never goes past twelve months.
            var primerMes = DateTimeUtil.GetDateFloor(DateTime.Now.GetFirstDayOfMonth()).AddMonths(1);
            for (DateTime dt = primerMes;
                 dt < fechaHasta && dt < primerMes.AddMonths(12);
                 dt = dt.AddMonths(1))
            {
                dt2 = dt;
                // Each query covers the window from dt2 to one month later, with the flag set to
                // true for a ranged query.
                var stock = stockMgr.GetConsultaStockSKUsEmpresa(skus, new List<long>() { sucursal.ID }, true, false, dt2, dt2.AddMonths(1), true, false, false, null);

                foreach (var sArti in stock)
                {
                    if (sArti.AreAllZero())
                        continue;

                    SKUEmpresaDisponible s;
                    res.TryGetValue(sArti.IDSkuEmpresa, out s);

                    // A SKU with no current slot gets its entry here, taking its stock figure from
                    // this monthly row.
                    if (s == null)
                    {
                        s = new SKUEmpresaDisponible() { SKUEmpresa = sArti.SKUEmpresaData, StockActual = sArti.CantDeposito.GetValueOrDefault() };
                        res.Add(sArti.IDSkuEmpresa, s);
                    }

                    // Keyed by dt2.Month. The loop covers at most twelve months, so each month
                    // number is used only once.
                    s.Disponible.Add(dt2.Month, new DisponibleCant(sArti.CantPedida + sArti.CantEnTransitoRecibir, sArti.CantARemitir, sArti.CantDisponibleTeorica));
                }
            }

            return res.Values.ToList();
        }

        #endregion Internal Methods
    }
}
