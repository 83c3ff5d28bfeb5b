namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cálculo de la cuota de los vendedores. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoCalculoCuotaVendedores
    {
        RESERVA = 0,
        TOPE = 1
    }
}
