/*
 * Carries the results of an invoicing operation back to the caller: the change due in cash and in
 * vouchers, the points generated and used, the loyalty card, and any credit note generated
 * automatically.
 */
using MileLio.Entities;

namespace MileLio.Common.BL.ParamObjects
{
    public class ReturnFacturacion
    {
        public decimal VueltoEfectivoEnMonedaFactura { get; set; }
        public decimal VueltoValeEnMonedaFactura { get; set; }
        public decimal PuntosGenerados { get; set; }
        public decimal PuntosUsados { get; set; }
        public string TarjetaFidelizacion { get; set; }
        public Factura NotaDeCreditoAutoGeneradaPorNegativos { get; set; }
    }
}
