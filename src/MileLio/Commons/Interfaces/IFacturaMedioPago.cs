using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Medio de pago de una factura o recibo.
    /// </summary>
    public interface IFacturaMedioPago
    {
        TipoMPago TipoMPago { get; }
        string Descripcion { get; }
        string TipoMedioPagoDesc { get; }
        decimal Monto { get; }
        string MonedaSimbolo { get; }
        decimal ValorCotizacion { get; }
    }
}
