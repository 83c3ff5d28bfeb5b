namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado civil de una persona. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoCivil
    {
        CASADO = 0,
        SOLTERO = 1
    }
}
