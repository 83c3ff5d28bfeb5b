namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Acción de un tipo de remito. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum AccionTipoRemito
    {
        ENVIAR = 0,
        ENTREGAR = 1
    }
}
