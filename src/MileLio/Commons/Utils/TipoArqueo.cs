namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de arqueo de caja. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoArqueo
    {
        APERTURA_CAJA = 0,
        CIERRE_CAJA = 1,
        VISTO = 2,
        CIEGO = 3
    }
}
