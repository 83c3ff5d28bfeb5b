/*
 * Searches the current company's orders (pedidos) with optional filters and converts each into
 * PedidoSelectionData. The query is built step by step. Header relations are always eagerly
 * loaded, and line relations only with incluirLineas. Each non-null filter adds a Where, and all
 * filters must hold together. Results are sorted by FechaPedido, newest first, in the database,
 * then materialized, and each entity goes through CreateSelectionDataFromEntity.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr
    {
        /// <summary>
        /// Orders matching every filter given (null: not applied), newest first. Cancelled orders
        /// and orders the requester has not accepted yet (NUEVO) are left out unless asked for;
        /// dates are order dates, limits the orders' limit dates. With incluirLineas the SKUs come
        /// with each order.
        /// </summary>
        public List<PedidoSelectionData> GetPedidosByFilter(EntityID<Pedido> idPedido, EntityID<Sucursal> idSucursalOrigen, EntityID<Sucursal> idSucursalDestino,
            EntityID<ClienteMayorista> idClienteMayorista, EstadoPedido? estado, DateTime? desde, DateTime? hasta, DateTime? limiteDesde, DateTime? limiteHasta,
            bool mostrarCancelados, string nroPedidoExterno, bool mostrarPedidosSinAceptarPorSolicitante, EntityID<Temporada> idTemporada, bool incluirLineas)
        {
            IQueryable<Pedido> q = Context.EmptyPedidoSet
                .Include(x => x.TipoDocumento).Include(x => x.SucursalOrigen).Include(x => x.SucursalDestino)
                .Include(x => x.Direccion).Include(x => x.Cliente);
            // Each SKU path (barcodes, quality, product, tax, size) adds joins, so these are
            // loaded only when lines are requested.
            if (incluirLineas)
                q = q.Include(x => x.SKUs.Select(s => s.SKUEmpresa.CodigosBarras))
                     .Include(x => x.SKUs.Select(s => s.SKUEmpresa.Calidad))
                     .Include(x => x.SKUs.Select(s => s.SKUEmpresa.ProductoEmpresa.Producto))
                     .Include(x => x.SKUs.Select(s => s.SKUEmpresa.ProductoEmpresa.Impuesto))
                     .Include(x => x.SKUs.Select(s => s.SKUEmpresa.SKU.Talle));

            long idEmpresa = Empresa.ID;
            q = q.Where(x => x.IDEmpresa == idEmpresa);
            // Each id is copied to a local before use in the lambda. A null filter adds no
            // condition.
            if (idPedido != null) { long id = idPedido.ID; q = q.Where(x => x.IDDocumento == id); }
            if (idSucursalOrigen != null) { long id = idSucursalOrigen.ID; q = q.Where(x => x.IDSucursalOrigen == id); }
            if (idSucursalDestino != null) { long id = idSucursalDestino.ID; q = q.Where(x => x.IDSucursalDestino == id); }
            if (idClienteMayorista != null) { long id = idClienteMayorista.ID; q = q.Where(x => x.IDCliente == id); }
            if (estado.HasValue) { int e = (int)estado.Value; q = q.Where(x => x.tEstado == e); }
            if (desde.HasValue) { var d = desde.Value; q = q.Where(x => x.FechaPedido >= d); }
            // Both upper bounds are inclusive. A hasta at midnight still drops orders placed later
            // that day, because their time is after it.
            if (hasta.HasValue) { var h = hasta.Value; q = q.Where(x => x.FechaPedido <= h); }
            if (limiteDesde.HasValue) { var d = limiteDesde.Value; q = q.Where(x => x.Fechalimite >= d); }
            if (limiteHasta.HasValue) { var h = limiteHasta.Value; q = q.Where(x => x.Fechalimite <= h); }
            // These exclusions apply even when estado is given. For example, estado CANCELADO with
            // mostrarCancelados false returns nothing.
            if (!mostrarCancelados) { int c = (int)EstadoPedido.CANCELADO; q = q.Where(x => x.tEstado != c); }
            if (!mostrarPedidosSinAceptarPorSolicitante) { int n = (int)EstadoPedido.NUEVO; q = q.Where(x => x.tEstado != n); }
            // The external number must match exactly. A blank or whitespace value applies no
            // filter.
            if (!string.IsNullOrWhiteSpace(nroPedidoExterno)) q = q.Where(x => x.NroPedidoExterno == nroPedidoExterno);
            if (idTemporada != null) { long id = idTemporada.ID; q = q.Where(x => x.IDTemporada == id); }

            // Conversion happens after ToList, in memory. The cast turns the result of
            // CreateSelectionDataFromEntity back into PedidoSelectionData.
            return q.OrderByDescending(x => x.FechaPedido).ToList()
                .Select(x => (PedidoSelectionData)new PedidoSelectionData().CreateSelectionDataFromEntity(x)).ToList();
        }
    }
}
