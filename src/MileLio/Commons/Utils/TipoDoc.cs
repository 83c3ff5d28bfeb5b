namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Clase de documento. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoDoc
    {
        FACTURA = 0,
        REMITO = 1,
        VALE = 2,
        PEDIDO = 3,
        HOJA_RUTA = 4,
        OTROS = 5,
        RECIBO = 6,
        FACTURA_COMPRA = 7,
        RECIBO_COMPRA = 8
    }
}
