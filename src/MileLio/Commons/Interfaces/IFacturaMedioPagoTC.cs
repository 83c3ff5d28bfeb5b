namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Medio de pago con tarjeta, cuyo voucher se imprime.
    /// </summary>
    public interface IFacturaMedioPagoTC : IFacturaMedioPago
    {
    }
}
