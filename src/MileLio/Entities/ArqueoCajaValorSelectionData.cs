/*
 * One counted line of a cash-box count, with theoretical and real amounts.
 * ArqueoCajaSelectionData.ValoresOrdenados orders these lines by TipoMedioPagoTipo and Nombre.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class ArqueoCajaValorSelectionData : EntitySelectionData<ArqueoValorCaja>
    {
        public TipoValorArqueo TipoValorArqueo { get; set; }
        public string TipoMedioPago { get; set; }
        public TipoMPago TipoMedioPagoTipo { get; set; }
        public string Moneda { get; set; }
        public decimal MontoTeorico { get; set; }
        public decimal MontoReal { get; set; }
        public string Nombre { get; set; }
    }
}
