/*
 * Carries one voucher exchange result as saleId, posId and nested SaleData.
 */
namespace APIsPagos.CalroFen.Model
{
    public class ResponseVoucherExchange
    {
        public int saleId { get; set; }
        public string posId { get; set; }
        public SaleData saleData { get; set; }
    }
}
