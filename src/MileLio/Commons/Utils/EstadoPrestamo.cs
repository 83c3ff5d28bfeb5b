namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de un préstamo de mercadería (PrestamoMercaderia.tEstado). El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum EstadoPrestamo
    {
        Prestado = 0,
        DevueltoParcialmente = 1,
        Devuelto = 2
    }
}
