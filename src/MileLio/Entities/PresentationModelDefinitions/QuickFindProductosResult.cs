/*
 * One product row from a quick search: price and its currency text, name, code, product and
 * company-product identifiers, and an image either as bytes or as a URL.
 */
namespace MileLio.Entities.PresentationModelDefinitions {
    public class QuickFindProductosResult
    {
        public decimal Precio { get; set; }

        public string Nombre { get; set; }

        public string Codigo { get; set; }

        public string PrecioMoneda { get; set; }

        public long IDProductoEmpresa { get; set; }

        public byte[] Imagen { get; set; }

        public string ImageURL { get; set; }

        public long IDProducto { get; set; }
    }
}
