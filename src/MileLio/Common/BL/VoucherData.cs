using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    /// <summary>
    /// What the card voucher prints: the invoice and its card payment.
    /// </summary>
    public class VoucherData
    {
        public IFactura Factura { get; private set; }
        public IFacturaMedioPagoTC MedioPago { get; private set; }

        public VoucherData(IFactura factura, IFacturaMedioPagoTC medioPago)
        {
            Factura = factura;
            MedioPago = medioPago;
        }
    }
}
