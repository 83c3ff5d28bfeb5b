using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace MileLio.Common.BL
{
    /// <summary>
    /// The built-in card voucher, bound to a list of one VoucherData; printed once for the
    /// customer (EsCliente true) and once for the merchant.
    /// </summary>
    public class VoucherTCReport : XtraReport
    {
        public Parameter EsCliente { get; } = new Parameter { Name = "EsCliente", Value = true };

        public VoucherTCReport()
        {
            Parameters.Add(EsCliente);
        }
    }
}
