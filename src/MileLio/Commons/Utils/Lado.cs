namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Lado (derecha o izquierda). El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum Lado
    {
        DERECHA = 0,
        IZQUIERDA = 1
    }
}
