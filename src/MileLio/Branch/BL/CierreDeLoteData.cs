using System.Collections.Generic;

namespace MileLio.Branch.BL
{
    /// <summary>One batch-close record of the card terminal, as the CierreDeLoteReport prints it.</summary>
    public class CierreDeLoteData
    {
        public string BranchName { get; set; }
        public string RUT { get; set; }
        public string Direccion { get; set; }
        public string PrintDate { get; set; }
        public string TotalAmount { get; set; }
        public string PosId { get; set; }
        public string Aquirer { get; set; }
        public string Batch { get; set; }
        public string TransactionDate { get; set; }
        public List<CierreDeLoteTransData> TransData { get; set; }
    }

    /// <summary>Totals of one card brand inside a batch-close record.</summary>
    public class CierreDeLoteTransData
    {
        public string TotalAmount { get; set; }
        public string TotalTaxRefoundAmount { get; set; }
        public string TransactionsCount { get; set; }
        public string Issuer { get; set; }
    }
}
