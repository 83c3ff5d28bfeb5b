namespace MileLio.Commons.CreditValidations
{
    /// <summary>
    /// What a validator does by itself, so the till knows what it must do around it.
    /// </summary>
    public class CreditValidatorBehaviour
    {
        public bool AllowReprintAnyTransaction { get; set; }
        public bool AutomaticSelfPrintTransactions { get; set; }
        public bool HasOwnGUI { get; set; }
        public bool ImplementsReadCard { get; set; }
        public bool RequiresPOSCode { get; set; }
    }
}
