using System.Collections.Generic;

namespace MercadoPago
{
    /// <summary>
    /// Body of an in-store QR order; property names are the JSON keys.
    /// </summary>
    public class OrdenMercadoPago
    {
        public string user_id { get; set; }
        public string external_id { get; set; }
        public string external_reference { get; set; }
        public List<ItemMercadoPago> items { get; set; }
    }

    public class ItemMercadoPago
    {
        public string title { get; set; }
        public string currency_id { get; set; }
        public double unit_price { get; set; }
        public int quantity { get; set; }
        public string description { get; set; }
        public string picture_url { get; set; }
    }
}
