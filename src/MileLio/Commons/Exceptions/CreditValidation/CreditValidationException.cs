namespace MileLio.Commons.Exceptions.CreditValidation
{
    /// <summary>
    /// A card validator failed: the device, its service or a code mapping.
    /// </summary>
    public class CreditValidationException : BusinessException
    {
        public CreditValidationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A card code has no mapping between the validator and MileLio.
    /// </summary>
    public class TarjetaCreditoNotFoundException : CreditValidationException
    {
        public TarjetaCreditoNotFoundException(string message)
            : base(message)
        {
        }
    }
}
