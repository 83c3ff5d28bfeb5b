namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Relleno de un ítem del código de barras. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum ConfigCodBarraTipoRelleno
    {
        NO_RELLENAR = 0,
        RELLENAR_DELANTE = 1,
        RELLENAR_FINAL = 2
    }
}
