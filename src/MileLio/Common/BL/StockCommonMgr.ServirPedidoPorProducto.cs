/*
 * Builds the rows of a screen that serves pending orders product by product: it finds pending
 * order lines for the current branch, works out how much of each is still to be sent, and attaches
 * the theoretical available stock. Order lines are first loaded as flat anonymous rows, then
 * turned into ServirPedidoPorProductoItemAux objects that get a text label and category values,
 * and finally grouped into ServirPedidoPorProductoItem rows. The order in which SKUs are resolved
 * depends on whether the filter holds anything besides the quality. Rows that share a label end up
 * sharing one list instance through their Group property.
 */
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Commons.Properties;

namespace MileLio.Common.BL
{
	public partial class StockCommonMgr : BLManager
	{
        /// <summary>
        /// Returns one row per combination of item label, destination client, branch, depot, order
        /// and client branch name; each row collects its matching order lines through AddSubItem.
        /// </summary>
        public List<ServirPedidoPorProductoItem> GetItemsForServirPedidoPorProducto(ProductoFilterParam filter, bool mostrarSuspendidosPorCredito, DateTime fechaLimitePosteriorA, DateTime? fechaStock, List<UnidadGestion> allUnidadesGestionFiltradas)
        {
            // The quality is required up front because every returned row takes filter.Calidad.ID.
            if (filter.Calidad == null)
                throw new BusinessException(ExceptionsMsgs.ServirPedidoPorProducto_FiltrarPorCalidad, ExceptionType.ERROR);

            // The limit date is passed through DateTimeUtil.GetDateCeiling before being compared
            // against each order's Fechalimite.
            fechaLimitePosteriorA = DateTimeUtil.GetDateCeiling(fechaLimitePosteriorA);

            List<ServirPedidoPorProductoItemAux> auxItems = new List<ServirPedidoPorProductoItemAux>();

            var allSkus = new List<SKUEmpresaSelectionData>();

            // Still a deferred query: a line qualifies when its order is PENDIENTE, originates at
            // this branch, has no deadline or one on or after the limit, and has no client, or the
            // flag is set, or the client is not suspended.
            var pedidosSkus = Context.EmptyPedidoSKUSet.Include(x => x.RemitoLineasAbastecidas).Where(pSku => pSku.Pedido.tEstado == (int)EstadoPedido.PENDIENTE &&
                                                                                                                                pSku.Pedido.IDSucursalOrigen == Sucursal.ID &&
                                                                                                                                (pSku.Pedido.Fechalimite == null || pSku.Pedido.Fechalimite >= fechaLimitePosteriorA) &&
                                                                                                                                (pSku.Pedido.Cliente == null || mostrarSuspendidosPorCredito || pSku.Pedido.Cliente.Suspendido == false));

            // With extra filter criteria, the matching SKUs are resolved first so that the order
            // query can be narrowed to their IDs.
            if (!filter.IsEmptyOnlyCalidad())
            {
                allSkus = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, true, false, filter, null, false, null);
                var idsSkusEmpres = allSkus.Select(x => x.ID);
                pedidosSkus = pedidosSkus.Where(x => idsSkusEmpres.Contains(x.IDSKUEmpresa));
            }

            // se puede hacer así porque solo como mucho 2 query más
            var pedidoSkus = pedidosSkus.Select(x => new { Pedido = x.Pedido, SucursalDestino = x.Pedido.SucursalDestino, 
                                                           DepositoDestino = x.Pedido.DepositoDestino.Nombre, Cliente = x.Pedido.Cliente, 
                                                           ClienteSucursal = x.Pedido.Direccion.DatosEmpresasDirecciones.FirstOrDefault().NombreSucursal,
                                                           IDSKUEmpresa = x.IDSKUEmpresa, 
                                                           IDPedidoSKU = x.IDPedidoProducto,
                                                           CantidadPendienteSinReservada = x.CantidadPedida - x.CantidadNoAbastecer - x.CantidadAbastecida,
                                                           CantidadEnRemitosNuevos = x.RemitoLineasAbastecidas.Where(rSku => rSku.Remito.tEstado == (int)EstadoRemito.NUEVO).Sum(rSku => (double?)rSku.CantidadEnviar) ?? 0 
                                                           }).ToList();

            // With only the quality set, the SKU IDs come from the orders themselves and are
            // appended to the caller's filter.IdsSKUsEmpresa before the SKUs are loaded.
            if (filter.IsEmptyOnlyCalidad())
            {
                var distinctIdsSkusEmpresas = pedidoSkus.Select(p => p.IDSKUEmpresa).Distinct().ToList();
                filter.IdsSKUsEmpresa.AddRange(distinctIdsSkusEmpresas);
                allSkus = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, true, false, filter, null, false, null);
            }

            #region Agrego los PedidoSku que van a estar en el datagrid con sus relacionados
            foreach (var pedidoSKU in pedidoSkus)
            {
                // A line whose SKU is absent from allSkus aborts the whole call, and a duplicated
                // SKU ID makes SingleOrDefault throw.
                var aSKUEmpresa = allSkus.SingleOrDefault(x => x.ID == pedidoSKU.IDSKUEmpresa);

                if (aSKUEmpresa == null)
                    throw new EntityNotFoundException(typeof(SKUEmpresa), pedidoSKU.IDSKUEmpresa);

                // The pending amount also subtracts what already sits in NUEVO dispatch notes; for
                // example, ordered 10, not to supply 2, supplied 3, in new notes 4 leaves 1.
                var aux = new ServirPedidoPorProductoItemAux
                {
                    SKUEmpresa = aSKUEmpresa,
                    Pedido = pedidoSKU.Pedido,
                    IDPedidoSKU = pedidoSKU.IDPedidoSKU,
                    SucursalDestino = pedidoSKU.SucursalDestino,
                    DepositoDestino = pedidoSKU.DepositoDestino,
                    ClienteDestino = pedidoSKU.Cliente as ClienteMayorista,
                    ClienteSucursal = pedidoSKU.ClienteSucursal, 
                    CantidadPendiente = pedidoSKU.CantidadPendienteSinReservada - pedidoSKU.CantidadEnRemitosNuevos
                };

                // Lines with nothing left to send, including negative results, are dropped and
                // never reach the stock query or the grouping.
                if (aux.CantidadPendiente > 0)
                {
                    auxItems.Add(aux);
                }
            }
            #endregion

            // Stock is queried once for the distinct SKUs of the kept lines, for the current
            // branch only, optionally as of fechaStock.
            var consultaStock = GetConsultaStockSKUsEmpresa(auxItems.Select(x => x.SKUEmpresa).Distinct().ToList(), new List<long> { Sucursal.ID }, 
                                                                fechaStock: fechaStock);

            // All structures are loaded into memory once so that the per-item loop below runs no
            // further queries.
            var allEstructuraUnidadGestion = Context.EstructuraUnidadGestionSet.ToList();

            #region Item
            foreach (var item in auxItems)
            {
                // Only structure entries of the SKU's management unit that define the SKU
                // contribute category values to the label.
                var filteredEstructuraUnidadGestions = allEstructuraUnidadGestion.Where(x => x.IDUnidadGestion == item.SKUEmpresa.IDUnidadGestion).ToList().Where(x => x.DefineSKU).ToList();

                item.Item = item.SKUEmpresa.ProductoCodigo;

                if (filteredEstructuraUnidadGestions.Any())
                {
                    foreach (var estructuraUnidadGestion in filteredEstructuraUnidadGestions)
                    {
                        var valorCategoria = item.SKUEmpresa.GetValorCategoria(estructuraUnidadGestion.IDCategoria);
                        item.ValoresCategoria.Add(valorCategoria);

                        // Category values are appended in the structure's list order; for example,
                        // code A1 with values Red and M and quality code 2 gives "A1 - Red - M
                        // (2)".
                        item.Item += " - " + valorCategoria.Valor;
                    }
                }
                item.Item += $" ({item.SKUEmpresa.CalidadCod})";

                // Single requires exactly one stock row per SKU, so a SKU missing from the stock
                // result throws here.
                item.Stock = consultaStock.Single(x => x.SKUEmpresaData.ID == item.SKUEmpresa.ID).CantDisponibleTeorica;
            }            
            #endregion


            List<ServirPedidoPorProductoItem> retItems = new List<ServirPedidoPorProductoItem>();

            #region Agrupo por item / cliente / sucursal
            // Lines from the same order with the same label fall into one group; a different
            // client branch name or depot splits them.
            var auxGroupedByItemClienteSucursal = auxItems.GroupBy(x => new { x.Item, Cliente = x.ClienteDestino, Sucursal = x.SucursalDestino, x.DepositoDestino, x.Pedido, x.ClienteSucursal });

            foreach (var group in auxGroupedByItemClienteSucursal)
            {
                ServirPedidoPorProductoItem servirPporItem = new ServirPedidoPorProductoItem
                {
                    Item = group.Key.Item,
                    IDCalidad = filter.Calidad.ID,
                    IDProducto = group.First().SKUEmpresa.IDProducto,
                    IDPedido = group.Key.Pedido.ID,
                    FechaPedido = group.Key.Pedido.FechaPedido,
                    FechaLimitePedido = group.Key.Pedido.Fechalimite,                    
                    ValoresCategoria = group.First().ValoresCategoria,
                    ClienteSucursal = group.Key.ClienteSucursal,
                    SuPedido = group.Key.Pedido.NroPedidoExterno
                };

                if (group.Key.Cliente != null)
                {
                    servirPporItem.ClienteDestinoID = group.Key.Cliente.ID;
                    // The client's company name is shown when present; otherwise the full name is
                    // used.
                    servirPporItem.ClienteDestinoNombre = StringUtils.IsNullOrWhiteSpace(group.Key.Cliente.EmpresaCliente) ? group.Key.Cliente.FullNombre : group.Key.Cliente.EmpresaCliente;
                    servirPporItem.ClienteDestinoPrioridad = group.Key.Cliente.PrioridadEntrega;
                    servirPporItem.ClienteDestinoSuspendido = group.Key.Cliente.Suspendido;

                    servirPporItem.TipoDocumentoRemitoClienteID = group.Key.Cliente.IDTipoDoc_RemitoDefault;
                }

                // Without a destination branch, the branch fields stay unset and the depot name is
                // left unset as well.
                if (group.Key.Sucursal != null)
                {
                    servirPporItem.SucursalDestinoEsConsignacion = group.Key.Sucursal.EsConsignacion;
                    servirPporItem.SucursalDestinoID = group.Key.Sucursal.ID;
                    servirPporItem.SucursalDestinoNombre = group.Key.Sucursal.Nombre;
                    servirPporItem.DepositoDestinoNombre = group.Key.DepositoDestino;
                    servirPporItem.SucursalDestinoPrioridad = group.Key.Sucursal.PrioridadEntrega;
                }

                foreach (var item in group)
                {
                    servirPporItem.AddSubItem(item);
                }
                
                retItems.Add(servirPporItem);                
            }
            #endregion

            // Me encargo de que todos los elementos del mismo item, tengan una referencia al mismo List ( de esta manera al realizar cambios se reflejan en todos los objetos )
            foreach (var grupo in retItems.GroupBy(x => x.Item))
            {
                // The list is materialized once per label and assigned to every member, so all of
                // them point to the same instance.
                var group = grupo.ToList();
                group.ForEach(x => x.Group = group);
            }

            return retItems;
        }

	}
}
