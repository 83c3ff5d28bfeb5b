namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Fiscal receipt types (the CFE type codes kept in CFE_DATA.TipoCFE).
    /// </summary>
    public class TipoComprobanteFiscal
    {
        /// <summary>
        /// Argentine receipts signed by CAE (50xx) or CAEA (51xx), see CFEData.ConvertTipoCFECodToDesc.
        /// </summary>
        public enum eTipoCFE
        {
            CAE_eFactura = 5001,
            CAE_NotaCreditoEfactura = 5003,
            CAE_eTicket = 5006,
            CAE_NotaCreditoE_Ticket = 5008,
            CAEA_eFactura = 5101,
            CAEA_NotadeCreditoeFactura = 5103,
            CAEA_eTicket = 5106,
            CAEA_NotaCreditoE_Ticket = 5108
        }
    }
}
