namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de tarjeta (TarjetaCredito.tTipo).
    /// </summary>
    public enum TipoTarjeta
    {
        CREDITO = 0,
        DEBITO = 1
    }
}
