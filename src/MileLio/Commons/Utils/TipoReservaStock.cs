namespace MileLio.Commons.Utils
{
    /// <summary>
    /// What a stock reservation at the origin branch is for (StockCommonMgr.ReservarStockOrigenProductosPorSucursal).
    /// </summary>
    public enum TipoReservaStock
    {
        Remito = 0,
        Export = 1,
        PedidoCompra = 2,
        ExportReserva = 3
    }
}
