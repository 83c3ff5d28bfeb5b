namespace MileLio.Commons.Utils
{
    /// <summary>
    /// The entity a system-code mapping is for. The values are the positions of the labels in
    /// MapeCodigosSistemaTipoEntidadLabelConverter; BINBancoTC is built in memory from the card
    /// BINs and is never stored.
    /// </summary>
    public enum MapeCodigosSistemaTipoEntidad
    {
        TARJETA_CREDITO = 0,
        TIPO_MEDIO_PAGO = 1,
        TIPO_DOCUMENTO = 2,
        MONEDA = 3,
        BANCO = 4,
        SUCURSAL = 5,
        MAPEO_RUBRO = 6,
        MOVIMIENTO_CAJA = 7,
        MOVIMIENTO_STOCK = 8,
        DEPOSITO = 9,
        BINBancoTC = 10,
        /// <summary>Cliente eventual de una venta contado / cuenta corriente (interfaces contables).</summary>
        EventualVtaContado = 11,
        EventualVtaCtaCte = 12,
        /// <summary>Códigos de entidad y de comprobante de las interfaces tras el cierre de caja.</summary>
        ENTIDAD = 13,
        COMPLEJO = 14
    }
}
