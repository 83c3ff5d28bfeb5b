namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Sexo de una persona. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum Sexo
    {
        MASCULINO = 0,
        FEMENINO = 1,
        NOSELECCIONADO = 2
    }
}
