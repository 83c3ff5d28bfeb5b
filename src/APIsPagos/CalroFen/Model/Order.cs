namespace APIsPagos.CalroFen.Model
{
    /// <summary>
    /// Body of a new QR order; property names are the JSON keys.
    /// </summary>
    public class Order
    {
        public int amount { get; set; }
        public int currencyId { get; set; }
        public string orderReference { get; set; }
        public string posId { get; set; }
    }

    public class ResponseCreateOrder
    {
        public long OrderId { get; set; }
    }

    /// <summary>
    /// State of an order: 1 pending scan, 2 scanned, 3 cancelled, 4 in progress, 5 paid (the sale
    /// link then holds the sale id).
    /// </summary>
    public class ResponseConfirmacionPago
    {
        public int state { get; set; }
        public Links links { get; set; }
    }

    public class Links
    {
        public Link sale { get; set; }
    }

    public class Link
    {
        public string href { get; set; }
    }

    public class RequestDevolucionOrden
    {
        public string posRefundId { get; set; }
        public string refundReference { get; set; }
    }

    public class InvoiceData
    {
        public string invoice { get; set; }
    }

    /// <summary>
    /// The sale a voucher exchange made; none of its fields are read.
    /// </summary>
    public class SaleData
    {
    }
}
