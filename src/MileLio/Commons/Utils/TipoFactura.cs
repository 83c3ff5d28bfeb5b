namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de factura (Factura.tTipoFactura).
    /// </summary>
    public enum TipoFactura
    {
        Normal = 0,
        Contado = 1,
        Credito = 2,
        Interno = 3,
        Venta = 4
    }
}
