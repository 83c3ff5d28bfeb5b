/*
 * Builds stock snapshots per SKU and branch and lists stock movements. GetConsultaStockSKUsEmpresa
 * keeps one ConsultaStock per SKU in a per-branch table and fills it in three ways: it sums
 * per-deposit stock from GetStocksRealAFecha or GetConsultaStockSKUEmpresaEnDeposito, and, on
 * request, adds pending orders and remitos in transit. GetFotoStockOtrasSucursales calls it and
 * regroups the rows by SKU into StockSKUSucursales, one per SKU holding every branch.
 * GetAllMovimientosDeStockSinSKUData reads movements on its own and signs each quantity by its
 * movement type. All three read the manager's Context, Empresa and Sucursal.
 */
using MileLio.Common.BL.Model;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        /// <summary>
        /// One ConsultaStock per SKU and branch: the stock of the branch's deposits (only its sales
        /// deposit unless incluirOtrosDepositos), optionally the reservations, and with
        /// calcularStockTeorico the pending orders to receive (CantPedida) and to send (CantARemitir)
        /// whose limit date falls in [fechaDesde, fechaHasta), and the remitos in transit.
        /// With usarFechaHastaComoColumnaStockEnDeposito (or fechaStock) the deposit column is the
        /// real stock at that date.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUsEmpresa(List<SKUEmpresaSelectionData> skus, List<long> idsSucursales, bool calcularStockTeorico = false,
            bool reservados = false, DateTime? fechaDesde = null, DateTime? fechaHasta = null, bool ignoreStockZero = false,
            bool usarFechaHastaComoColumnaStockEnDeposito = false, bool paraoms = false, EntityID<OrdenWeb> IDOrdenWebNoTomar = null,
            bool incluirOtrosDepositos = true, DateTime? fechaStock = null)
        {
            var retorno = new List<ConsultaStock>();
            // A null skus means every SKU found in the deposits. An empty list returns an empty
            // result at once.
            if (skus != null && !skus.Any()) return retorno;
            // An explicit fechaStock wins. Otherwise the flag copies fechaHasta, and if fechaHasta
            // is null the live stock path is used.
            if (fechaStock == null && usarFechaHastaComoColumnaStockEnDeposito) fechaStock = fechaHasta;
            // A null idsSKUs leaves the order and transit queries unfiltered by SKU.
            List<long> idsSKUs = skus == null ? null : skus.Select(x => x.ID).Distinct().ToList();

            foreach (long idSucursal in idsSucursales)
            {
                // Single throws when the branch id does not exist, so every id in idsSucursales
                // must be a real branch.
                var sucursal = Context.EmptySucursalSet.Single(x => x.IDSucursal == idSucursal);
                // The sales-deposit restriction runs in memory after ToList, comparing each
                // deposit with sucursal.IDDepositoVentas.
                var depositos = Context.EmptyDepositoSet.Include(x => x.Sucursal).Where(x => x.IDSucursal == idSucursal).ToList()
                    .Where(x => incluirOtrosDepositos || x.IDDeposito == sucursal.IDDepositoVentas).ToList();
                // A new table is made per branch, so one branch's quantities never add into
                // another's rows.
                var table = new Dictionary<long, List<ConsultaStock>>();
                // With a SKU list, each distinct SKU gets a row up front, keeping the first entry
                // for a duplicated ID. The row goes into retorno at once, so SKUs with no stock
                // still appear.
                if (skus != null)
                    foreach (var s in skus.GroupBy(x => x.ID).Select(x => x.First()))
                    {
                        var cs = new ConsultaStock { SKUEmpresaData = s, Sucursal = sucursal };
                        retorno.Add(cs);
                        table.Add(s.ID, new List<ConsultaStock> { cs });
                    }

                foreach (var dep in depositos)
                {
                    var porDeposito = fechaStock != null
                        ? GetStocksRealAFecha(skus, dep.GetEntityID(), fechaStock.Value, ignoreStockZero)
                        : GetConsultaStockSKUEmpresaEnDeposito(skus, dep.ID, reservados, ignoreStockZero);
                    foreach (var d in porDeposito)
                    {
                        // The true argument lets a row be added for a SKU not yet in the table.
                        // When skus is null, this is how rows come to exist.
                        var cs = FindConsultaStockSucursal(table, d.IDSkuEmpresa, idSucursal, true);
                        cs.Sucursal = sucursal;
                        // Quantities add up across deposits. For example, 4 in the sales deposit
                        // and 6 in another give 10, or only 4 when incluirOtrosDepositos is false.
                        cs.CantDeposito += d.CantDeposito;
                        cs.CantReservada += d.CantReservada;
                    }
                }

                if (calcularStockTeorico)
                {
                    // Outstanding per order line is ordered minus not-to-supply minus supplied.
                    // For example, 10 − 2 − 3 leaves 5.
                    int pendiente = (int)EstadoPedido.PENDIENTE;
                    var pedidos = Context.EmptyPedidoSKUSet.Where(x => x.Pedido.tEstado == pendiente);
                    // The limit-date window is [fechaDesde, fechaHasta): an order due exactly at
                    // fechaHasta is left out.
                    if (fechaDesde != null) pedidos = pedidos.Where(x => x.Pedido.Fechalimite >= fechaDesde);
                    if (fechaHasta != null) pedidos = pedidos.Where(x => x.Pedido.Fechalimite < fechaHasta);
                    if (idsSKUs != null) pedidos = pedidos.Where(x => idsSKUs.Contains(x.IDSKUEmpresa));
                    // The same base query gives two sums, each run in the database. Orders into
                    // this branch add to CantPedida, and orders out of it add to CantARemitir.
                    var aRecibir = pedidos.Where(x => x.Pedido.IDSucursalDestino == idSucursal).GroupBy(x => x.IDSKUEmpresa)
                        .Select(g => new { g.Key, Cant = g.Sum(x => x.CantidadPedida - x.CantidadNoAbastecer - x.CantidadAbastecida) }).ToList();
                    var aRemitir = pedidos.Where(x => x.Pedido.IDSucursalOrigen == idSucursal).GroupBy(x => x.IDSKUEmpresa)
                        .Select(g => new { g.Key, Cant = g.Sum(x => x.CantidadPedida - x.CantidadNoAbastecer - x.CantidadAbastecida) }).ToList();
                    aRecibir.ForEach(x => FindConsultaStockSucursal(table, x.Key, idSucursal, true).CantPedida += x.Cant);
                    aRemitir.ForEach(x => FindConsultaStockSucursal(table, x.Key, idSucursal, true).CantARemitir += x.Cant);

                    // Only ENVIADO remito lines count as in transit, summed by CantidadEnviada.
                    // Destination-branch lines are to receive, and origin-branch lines are sent.
                    int enviado = (int)EstadoRemito.ENVIADO;
                    var transito = Context.EmptyRemitoLineaSet.Where(x => x.Remito.tEstado == enviado);
                    if (idsSKUs != null) transito = transito.Where(x => idsSKUs.Contains(x.IDSKUEmpresa));
                    var recibir = transito.Where(x => x.Remito.DepositoDestino.IDSucursal == idSucursal).GroupBy(x => x.IDSKUEmpresa)
                        .Select(g => new { g.Key, Cant = g.Sum(x => x.CantidadEnviada) }).ToList();
                    var enviada = transito.Where(x => x.Remito.DepositoOrigen.IDSucursal == idSucursal).GroupBy(x => x.IDSKUEmpresa)
                        .Select(g => new { g.Key, Cant = g.Sum(x => x.CantidadEnviada) }).ToList();
                    recibir.ForEach(x => FindConsultaStockSucursal(table, x.Key, idSucursal, true).CantEnTransitoRecibir += x.Cant);
                    enviada.ForEach(x => FindConsultaStockSucursal(table, x.Key, idSucursal, true).CantEnTransitoEnviada += x.Cant);
                }

                // Only without a SKU list are rows added here, after their branch is set. With a
                // list they were added at creation, and adding them again would duplicate them.
                if (skus == null)
                    foreach (var l in table.Values) { l.ForEach(x => x.Sucursal = sucursal); retorno.AddRange(l); }
            }

            foreach (var r in retorno) r.SetZeroIfMinValue();
            return retorno;
        }

        /// <summary>
        /// Stock of every SKU of the products, keyed by SKU, across the company's branches (or the
        /// given ones); the caller's branch is left out unless incluirStockSucursalActual, and SKUs
        /// without stock anywhere are left out with mostrarSoloMayorCero.
        /// </summary>
        public Dictionary<long, StockSKUSucursales> GetFotoStockOtrasSucursales(List<EntityID<Producto>> idsProductos, List<long> idsSucursales = null,
            bool mostrarSoloMayorCero = false, bool incluirStockSucursalActual = true)
        {
            // With no branch list, every branch of the company is used. The company comes from
            // Empresa, or from the current Sucursal when Empresa is null.
            if (idsSucursales == null)
            {
                long idEmpresa = Empresa != null ? Empresa.ID : Sucursal.IDEmpresa;
                idsSucursales = Context.EmptySucursalSet.Where(x => x.IDEmpresa == idEmpresa).Select(x => x.IDSucursal).ToList();
            }
            // With no current Sucursal there is no branch to exclude.
            if (!incluirStockSucursalActual && Sucursal != null)
                idsSucursales = idsSucursales.Where(x => x != Sucursal.ID).ToList();

            var retorno = new Dictionary<long, StockSKUSucursales>();
            var productos = idsProductos.Select(x => x.ID).Distinct().ToList();
            // No products, or no branches left after removing the current one, returns an empty
            // dictionary without querying.
            if (!productos.Any() || !idsSucursales.Any()) return retorno;

            foreach (var cs in GetConsultaStockSKUsEmpresa(productos, idsSucursales, false))
            {
                StockSKUSucursales s;
                // Each SKU gets one StockSKUSucursales whose SKUData comes from the first row
                // seen. Every branch's row is then merged into it.
                if (!retorno.TryGetValue(cs.IDSkuEmpresa, out s))
                    retorno.Add(cs.IDSkuEmpresa, s = new StockSKUSucursales { SKUData = cs.SKUEmpresaData });
                s.SetStockSucursal(cs);
            }

            // The filter builds a new dictionary with only the SKUs that have some non-zero stock.
            if (mostrarSoloMayorCero)
                retorno = retorno.Where(x => !x.Value.TodosLosStocksSonCero).ToDictionary(x => x.Key, x => x.Value);
            return retorno;
        }

        /// <summary>
        /// Stock movements of the branch (and deposit) between the dates, without the product data;
        /// idsSKUsEmpresa null means every SKU. Without usarHoras the dates are whole days.
        /// haveAnyFilter tells that a product filter was given (idsSKUsEmpresa then holds its SKUs).
        /// </summary>
        public List<MovimientoStockSelectionData> GetAllMovimientosDeStockSinSKUData(List<long> idsSKUsEmpresa, EntityID<Sucursal> idSucursal,
            EntityID<Deposito> idDeposito, DateTime fechaDesde, DateTime fechaHasta, bool usarHoras = false, bool haveAnyFilter = false,
            EntityID<TipoMovimientoStock> idTipoMovimientoStock = null)
        {
            // With usarHoras false, both dates are widened to their day bounds, so a whole last
            // day is taken in.
            if (!usarHoras)
            {
                fechaDesde = DateTimeUtil.GetDateFloor(fechaDesde);
                fechaHasta = DateTimeUtil.GetDateCeiling(fechaHasta);
            }
            // Both ends are inclusive.
            var q = Context.MovimientoStockSet.Where(x => x.Fecha >= fechaDesde && x.Fecha <= fechaHasta);
            if (idSucursal != null) q = q.Where(x => x.IDSucursal == idSucursal.ID);
            if (idDeposito != null) q = q.Where(x => x.Ubicacion.IDDeposito == idDeposito.ID);
            if (idTipoMovimientoStock != null) q = q.Where(x => x.IDTipoMovimiento == idTipoMovimientoStock.ID);
            // The SKU filter applies only when haveAnyFilter is true and the list is not null. A
            // list given with haveAnyFilter false is ignored.
            if (haveAnyFilter && idsSKUsEmpresa != null) q = q.Where(x => idsSKUsEmpresa.Contains(x.IDSKUEmpresa));

            // The anonymous projection runs in SQL, and the nullable casts let missing shelf or
            // document data arrive as null. The second Select runs in memory. A tSigno of 0 keeps
            // the quantity positive, and any other value negates it, so 5 with tSigno 1 becomes
            // −5. A null Lado becomes 0.
            return q.OrderBy(x => x.Fecha).Select(x => new
            {
                x.IDMovimientoStock, x.Fecha, x.IDSKUEmpresa, x.IDSucursal, x.Cantidad, x.TipoMovimiento.tSigno, x.Observaciones, x.IDEntregaParcial,
                TipoMovimiento = x.TipoMovimiento.Nombre, Usuario = x.Usuario.NombreUsuario,
                Pasillo = x.Ubicacion.Pasillo.Nombre, Estanteria = x.Ubicacion.Estanteria.Nombre, Lado = (int?)x.Ubicacion.Estanteria.tLado, Estante = x.Ubicacion.Estante.Nombre,
                x.Ubicacion.IDDeposito, DepositoNombre = x.Ubicacion.Deposito.Nombre, DepositoCodigo = x.Ubicacion.Deposito.Codigo,
                SucursalNombre = x.Ubicacion.Deposito.Sucursal.Nombre, SucursalCodigo = x.Ubicacion.Deposito.Sucursal.Codigo,
                x.IDDocumento, SerieInterna = x.Documento.SerieInterna, NumeroInterno = (long?)x.Documento.NumeroInterno,
                TipoDocumentoID = (long?)x.Documento.IDTipoDocumento, TipoDocumentoNombre = x.Documento.TipoDocumento.Nombre, TipoDoc = (int?)x.Documento.TipoDocumento.tTipo
            }).ToList().Select(x => new MovimientoStockSelectionData
            {
                ID = x.IDMovimientoStock, Fecha = x.Fecha, IDSKUEmpresa = x.IDSKUEmpresa, IDSucursal = x.IDSucursal,
                Cantidad = (double)x.Cantidad * (x.tSigno == 0 ? 1 : -1), TipoMovimiento = x.TipoMovimiento, Usuario = x.Usuario,
                Observaciones = x.Observaciones, IDOrdenEntregaParcial = x.IDEntregaParcial,
                Pasillo = x.Pasillo, Estanteria = x.Estanteria, Lado = x.Lado ?? 0, Estante = x.Estante,
                DepositoID = x.IDDeposito, DepositoNombre = x.DepositoNombre, DepositoCodigo = x.DepositoCodigo,
                SucursalNombre = x.SucursalNombre, SucursalCodigo = x.SucursalCodigo,
                DocumentoID = x.IDDocumento, DocumentoSerieInterna = x.SerieInterna, DocumentoNumeroInterno = x.NumeroInterno,
                TipoDocumentoID = x.TipoDocumentoID, TipoDocumentoNombre = x.TipoDocumentoNombre, tTipoDocumentoTipoDoc = x.TipoDoc
            }).ToList();
        }
    }
}
