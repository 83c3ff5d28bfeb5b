namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// CalroFen payment with benefit vouchers. The customer redeems the vouchers in the app against
    /// the same POS order, so charging, refunding and cancelling go exactly as for the QR
    /// payment; only the till's choice of payment differs (CALROFEN_VALES).
    /// </summary>
    public class CalroFenVales : CalroFen
    {
        public CalroFenVales(ApiPagosParams param)
            : base(param)
        {
        }
    }
}
