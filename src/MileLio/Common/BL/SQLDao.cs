using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Stock queries of the branch stock lookup (StockCommonMgr.StockSucursalesYReservas), run on a context over the
    /// configured connection (CommonFacade.ConnectionString). idEmpleado is the logged-in employee:
    /// the dispatch-note queries leave out deposits kept by another employee.
    /// </summary>
    public class SQLDao
    {
        private static readonly SQLDao instance = new SQLDao();
        public static SQLDao Instance { get { return instance; } }

        /// <summary>
        /// Per SKU and branch: the stock in the locations of the given deposits, and what dispatch
        /// notes from those deposits still hold (in the given states; by default NUEVO and CONFIRMADO).
        /// </summary>
        public List<StockCantidadActualyComprometido> BuscarStockCantidadActualyComprometido(List<long> idsSKUsEmpresa, List<long> idsDepositos,
            List<int> estadosReembolsoDevolucionStockOrigen = null)
        {
            var estados = estadosReembolsoDevolucionStockOrigen ?? new List<int> { (int)EstadoRemito.NUEVO, (int)EstadoRemito.CONFIRMADO };
            using (var context = CommonFacade.CreateEmptyContext())
            {
                var actual = context.EmptySKUEmpresaUbicacionSet
                    .Where(x => idsSKUsEmpresa.Contains(x.IDSKUEmpresa) && idsDepositos.Contains(x.Ubicacion.IDDeposito))
                    .GroupBy(x => new { x.IDSKUEmpresa, x.Ubicacion.Deposito.IDSucursal })
                    .Select(g => new { g.Key.IDSKUEmpresa, g.Key.IDSucursal, Cantidad = g.Sum(x => x.Cantidad) }).ToList();
                var comprometido = context.EmptyRemitoLineaSet
                    .Where(x => idsSKUsEmpresa.Contains(x.IDSKUEmpresa) && idsDepositos.Contains(x.Remito.IDDepositoOrigen) && estados.Contains(x.Remito.tEstado))
                    .GroupBy(x => new { x.IDSKUEmpresa, x.Remito.DepositoOrigen.IDSucursal })
                    .Select(g => new { g.Key.IDSKUEmpresa, g.Key.IDSucursal, Cantidad = g.Sum(x => x.CantidadEnviar) }).ToList();
                var ids = actual.Select(x => x.IDSKUEmpresa).Union(comprometido.Select(x => x.IDSKUEmpresa)).ToList();
                var info = context.ALL_SKU_INFO.Where(x => ids.Contains(x.ID_SKU_Empresa)).ToList();

                return ids.Select(id =>
                {
                    var sku = info.FirstOrDefault(x => x.ID_SKU_Empresa == id);
                    var stock = new StockCantidadActualyComprometido { IDSKUEmpresa = id };
                    if (sku != null)
                    {
                        stock.CodigoSku = sku.Codigo_Interno;
                        stock.EAN = sku.Codigo_Barras;
                        stock.DescripcionSku = sku.Descripcion;
                    }
                    actual.Where(x => x.IDSKUEmpresa == id).ToList().ForEach(x => stock.Actual[x.IDSucursal] = x.Cantidad);
                    comprometido.Where(x => x.IDSKUEmpresa == id).ToList().ForEach(x => stock.Comprometido[x.IDSucursal] = x.Cantidad);
                    return stock;
                }).ToList();
            }
        }

        /// <summary>Quantities still to send on dispatch notes in the given states, at the origin branch.</summary>
        public List<StockSKUSucursal> ConsultaStockSKUReservado(long idEmpleado, int[] estados)
        {
            using (var context = CommonFacade.CreateEmptyContext())
                return LineasRemito(context, idEmpleado, estados).Select(x => new StockSKUSucursal
                {
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    IDSucursal = x.Remito.DepositoOrigen.IDSucursal,
                    CantEnviar = x.CantidadEnviar,
                    tEstado = x.Remito.tEstado,
                    TienePedido = x.Remito.IDPedido != null
                }).ToList();
        }

        /// <summary>Same as ConsultaStockSKUReservado, for the notes that are sent in transit.</summary>
        public List<StockSKUSucursal> ConsultaStockEnviosEnTransito(long idEmpleado, int[] estados)
        {
            return ConsultaStockSKUReservado(idEmpleado, estados);
        }

        /// <summary>Quantities sent on dispatch notes in transit (ENVIADO), at the origin branch.</summary>
        public List<StockSKUSucursal> StockRemitosEnTransito(long idEmpleado)
        {
            using (var context = CommonFacade.CreateEmptyContext())
                return LineasRemito(context, idEmpleado, new[] { (int)EstadoRemito.ENVIADO }).Select(x => new StockSKUSucursal
                {
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    IDSucursal = x.Remito.DepositoOrigen.IDSucursal,
                    CantEnviar = x.CantidadEnviada
                }).ToList();
        }

        /// <summary>Quantities sent on dispatch notes in the given states, at the destination branch.</summary>
        public List<StockSKUSucursal> EnvioMercaderiaEnTransito(long idEmpleado, int[] estados)
        {
            using (var context = CommonFacade.CreateEmptyContext())
                return LineasRemito(context, idEmpleado, estados).Where(x => x.Remito.IDDepositoDestino != null).Select(x => new StockSKUSucursal
                {
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    IDSucursalDestino = x.Remito.DepositoDestino.IDSucursal,
                    CantEnviar = x.CantidadEnviada
                }).ToList();
        }

        /// <summary>Goods that standing reservations (ReservaMercaderia.Vigente) hold at their origin branch.</summary>
        public List<StockSKUSucursal> StockOrigenReservado(long idEmpleado)
        {
            using (var context = CommonFacade.CreateEmptyContext())
                return context.EmptyReservaMercaderiaSet.Where(x => x.Vigente && x.IDSucursalOrigen != null)
                    .SelectMany(x => x.SKUs.Select(s => new StockSKUSucursal { IDSKUEmpresa = s.IDSKUEmpresa, IDSucursal = x.IDSucursalOrigen.Value, Cantidad = s.Cantidad }))
                    .ToList();
        }

        /// <summary>Quantities on suspended export invoices, at the invoice's branch.</summary>
        public List<StockSKUSucursal> StockExportableComprometido(long idEmpleado)
        {
            int exportacion = (int)ModoTipoDocumento.ModoExportacion, exportacionElectronica = (int)ModoTipoDocumento.ModoExportacionElectronica;
            using (var context = CommonFacade.CreateEmptyContext())
                return context.EmptyFacturaLineaSet
                    .Where(x => x.Factura.Suspendida && (x.Factura.TipoDocumento.tModo == exportacion || x.Factura.TipoDocumento.tModo == exportacionElectronica))
                    .Select(x => new StockSKUSucursal { IDSKUEmpresa = x.IDSKUEmpresa, IDSucursal = x.Factura.IDSucursal, Cantidad = x.Cantidad })
                    .ToList();
        }

        private static IQueryable<RemitoLinea> LineasRemito(MileLioEntities context, long idEmpleado, int[] estados)
        {
            return context.EmptyRemitoLineaSet.Where(x => estados.Contains(x.Remito.tEstado)
                && (x.Remito.DepositoOrigen.IDEmpleado == null || x.Remito.DepositoOrigen.IDEmpleado == idEmpleado));
        }
    }

    /// <summary>A quantity of one SKU at one branch (or sent to one, IDSucursalDestino), as SQLDao reads it.</summary>
    public class StockSKUSucursal
    {
        public long IDSKUEmpresa { get; set; }
        public long IDSucursal { get; set; }
        public long IDSucursalDestino { get; set; }
        public double Cantidad { get; set; }
        public double CantEnviar { get; set; }
        public int tEstado { get; set; }
        public bool TienePedido { get; set; }
    }

    /// <summary>
    /// Stock of one SKU per branch. StockSinAsignar and PiezasXCaja have no column in this model
    /// and stay empty.
    /// </summary>
    public class StockCantidadActualyComprometido
    {
        public long IDSKUEmpresa { get; set; }
        public string CodigoSku { get; set; }
        public string EAN { get; set; }
        public string DescripcionSku { get; set; }
        public string StockSinAsignar { get; set; }
        public double PiezasXCaja { get; set; }
        public Dictionary<long, double> Actual = new Dictionary<long, double>();
        public Dictionary<long, double> Comprometido = new Dictionary<long, double>();

        public IEnumerable<long> IDsSucursales { get { return Actual.Keys.Union(Comprometido.Keys); } }

        /// <summary>The branch's stock less what it has committed.</summary>
        public double SaldoDisponible(long idSucursal)
        {
            double actual, comprometido;
            Actual.TryGetValue(idSucursal, out actual);
            Comprometido.TryGetValue(idSucursal, out comprometido);
            return actual - comprometido;
        }
    }
}
