namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Signo de un movimiento. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum Signo
    {
        POSITIVO = 0,
        NEGATIVO = 1
    }
}
