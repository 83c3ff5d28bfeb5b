/*
 * Verifone variant that keeps all of LAPOSWrapperGeneric's behaviour and adds only a constructor.
 */
using MileLio.Commons.CreditValidations;

namespace MileLio.CreditValidation.LAPOS
{
    public class LAPOSWrapperVerifone : LAPOSWrapperGeneric
    {
        public LAPOSWrapperVerifone(MileLio.Commons.CreditValidations.CreditValidatorConfig config)
            : base(config)
        { }
    }
}
