/*
 * A CreditValidator that never becomes usable: InitComponent throws a CreditValidationException
 * saying the validator is not available, and each card operation throws NotSupportedException.
 * ReleaseComponent and GenerateMapping do nothing, so these overrides add no failure of their own
 * when an instance is cleaned up.
 */
using System;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions.CreditValidation;

namespace MileLio.CreditValidation.ResonanceITDWrapper
{
    /// <summary>
    /// The till can name the Resonance ITD validator, but no file of this code holds it: creating
    /// one says it is not available.
    /// </summary>
    public class ResonanceITDWrapper : CreditValidator
    {
        public ResonanceITDWrapper(CreditValidatorConfig config) : base(config) { }

        protected override void InitComponent(CreditValidatorConfig config)
        {
            throw new CreditValidationException("El validador de tarjetas Resonance ITD no está disponible en esta versión.");
        }

        public override CreditValidatorResult ReadCard(CreditValidatorParams param) { throw new NotSupportedException(); }
        public override CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false) { throw new NotSupportedException(); }
        public override bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult) { throw new NotSupportedException(); }
        public override bool PrintTransaction() { throw new NotSupportedException(); }
        public override string DoCloseOfTransactions() { throw new NotSupportedException(); }
        protected override void ReleaseComponent() { }
        protected override void GenerateMapping() { }
    }
}
