namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Destinos permitidos de un tipo de remito. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoDocumentoRemitoDestino
    {
        SOLO_A_CLIENTE = 0,
        SOLO_A_SUCURSALES = 1,
        SOLO_SUCURSALES_CONSIGNACION = 2,
        TODAS_LAS_SUCURSALES = 3,
        NO_FILTRAR = 4
    }
}
