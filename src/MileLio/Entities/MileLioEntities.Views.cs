/*
 * Adds query properties to the MileLioEntities context. Each property is built on first read:
 * CreateObjectSet is called against a named entity set, and the result is cached in a private
 * field. Later reads return that same ObjectQuery instance, so composing on it never changes what
 * the next caller gets.
 */
namespace MileLio.Entities
{
    using System.Data.Entity.Core.Objects;

    /// <summary>
    /// The sets named after the store objects (views, CFE_DATA, CUPON_PROMO) and the underscore
    /// sets of derived types: no Include paths and no Borrado filter.
    /// </summary>
    public partial class MileLioEntities
    {
        /// <summary>
        /// The string passed to CreateObjectSet is the entity set name in the model's container,
        /// not the CLR type name. For example, the CFEData type is reached through the CFE_DATA
        /// set.
        /// </summary>
        public ObjectQuery<CFEData> EmptyCFE_DATA { get { return _qEmptyCFE_DATA ?? (_qEmptyCFE_DATA = CreateObjectSet<CFEData>("CFE_DATA")); } }
        /// <summary>
        /// Stays null until the property is first read. After that it holds the one query that
        /// every later read hands out.
        /// </summary>
        private ObjectQuery<CFEData> _qEmptyCFE_DATA;
        public ObjectQuery<CuponPromo> EmptyCUPON_PROMO { get { return _qEmptyCUPON_PROMO ?? (_qEmptyCUPON_PROMO = CreateObjectSet<CuponPromo>("CUPON_PROMO")); } }
        private ObjectQuery<CuponPromo> _qEmptyCUPON_PROMO;
        public ObjectQuery<ALL_SKU_INFO> ALL_SKU_INFO { get { return _qALL_SKU_INFO ?? (_qALL_SKU_INFO = CreateObjectSet<ALL_SKU_INFO>("ALL_SKU_INFO")); } }
        private ObjectQuery<ALL_SKU_INFO> _qALL_SKU_INFO;
        public ObjectQuery<VW_VENTAS_POR_DOCUMENTO> VW_VENTAS_POR_DOCUMENTO { get { return _qVW_VENTAS_POR_DOCUMENTO ?? (_qVW_VENTAS_POR_DOCUMENTO = CreateObjectSet<VW_VENTAS_POR_DOCUMENTO>("VW_VENTAS_POR_DOCUMENTO")); } }
        private ObjectQuery<VW_VENTAS_POR_DOCUMENTO> _qVW_VENTAS_POR_DOCUMENTO;
        public ObjectQuery<VW_Movimientos_Caja> VW_Movimientos_Caja { get { return _qVW_Movimientos_Caja ?? (_qVW_Movimientos_Caja = CreateObjectSet<VW_Movimientos_Caja>("VW_Movimientos_Caja")); } }
        private ObjectQuery<VW_Movimientos_Caja> _qVW_Movimientos_Caja;
        public ObjectQuery<VWFacturasCompra> VWFacturasCompra { get { return _qVWFacturasCompra ?? (_qVWFacturasCompra = CreateObjectSet<VWFacturasCompra>("VWFacturasCompra")); } }
        private ObjectQuery<VWFacturasCompra> _qVWFacturasCompra;
        /// <summary>
        /// This set is named AutorizacionSet, unlike the store-object names used above it.
        /// </summary>
        public ObjectQuery<Autorizacion> EmptyAutorizacion { get { return _qEmptyAutorizacion ?? (_qEmptyAutorizacion = CreateObjectSet<Autorizacion>("AutorizacionSet")); } }
        private ObjectQuery<Autorizacion> _qEmptyAutorizacion;
        /// <summary>
        /// A derived type has no set of its own. Instead, the base DocumentoSet is queried and
        /// narrowed with OfType, which yields an ObjectQuery of the derived type. Recibo, Factura
        /// and FacturaCompra each build and cache a separate query over that same base set.
        /// </summary>
        public ObjectQuery<Recibo> _EmptyRecibo { get { return _qEmptyRecibo ?? (_qEmptyRecibo = CreateObjectSet<Documento>("DocumentoSet").OfType<Recibo>()); } }
        private ObjectQuery<Recibo> _qEmptyRecibo;
        public ObjectQuery<Factura> _EmptyFactura { get { return _qEmptyFactura ?? (_qEmptyFactura = CreateObjectSet<Documento>("DocumentoSet").OfType<Factura>()); } }
        private ObjectQuery<Factura> _qEmptyFactura;
        public ObjectQuery<FacturaCompra> _EmptyFacturaCompra { get { return _qEmptyFacturaCompra ?? (_qEmptyFacturaCompra = CreateObjectSet<Documento>("DocumentoSet").OfType<FacturaCompra>()); } }
        private ObjectQuery<FacturaCompra> _qEmptyFacturaCompra;
        /// <summary>
        /// The three client subtypes follow the Documento pattern: ClienteSet narrowed by OfType,
        /// one cached query per subtype.
        /// </summary>
        public ObjectQuery<ClienteRetail> _EmptyClienteRetail { get { return _qEmptyClienteRetail ?? (_qEmptyClienteRetail = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteRetail>()); } }
        private ObjectQuery<ClienteRetail> _qEmptyClienteRetail;
        public ObjectQuery<ClienteMayorista> _EmptyClienteMayorista { get { return _qEmptyClienteMayorista ?? (_qEmptyClienteMayorista = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteMayorista>()); } }
        private ObjectQuery<ClienteMayorista> _qEmptyClienteMayorista;
        public ObjectQuery<ClienteFinalRetail> _EmptyClienteFinalRetail { get { return _qEmptyClienteFinalRetail ?? (_qEmptyClienteFinalRetail = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteFinalRetail>()); } }
        private ObjectQuery<ClienteFinalRetail> _qEmptyClienteFinalRetail;
    }
}
