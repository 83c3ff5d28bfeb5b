using System;

namespace MileLio.Commons.CreditValidations
{
    /// <summary>
    /// Base of the card validators (TransAct, LAPOS, PosNet, Torterel, MOC, ...). The constructor
    /// starts the device component; each validator builds its code mappings itself once its own
    /// fields are set. Dispose releases the component.
    /// </summary>
    public abstract class CreditValidator : IDisposable
    {
        protected CreditValidator(CreditValidatorConfig config)
        {
            InitComponent(config);
        }

        public abstract CreditValidatorResult ReadCard(CreditValidatorParams param);

        public abstract CreditValidatorResult DoQuery(CreditValidatorParams CreditValidatorParams, bool editable = false);

        public abstract bool ConfirmTransaction(string documentNumber, CreditValidatorResult queryResult);

        public abstract bool PrintTransaction();

        public abstract string DoCloseOfTransactions();

        protected abstract void InitComponent(CreditValidatorConfig config);

        protected abstract void ReleaseComponent();

        protected abstract void GenerateMapping();

        public void Dispose()
        {
            ReleaseComponent();
        }

        /// <summary>
        /// What the till may expect from a validator; each validator hides this with its own.
        /// </summary>
        public static CreditValidatorBehaviour GetCreditValidatorBehaviour(string[] parametros)
        {
            return new CreditValidatorBehaviour();
        }
    }
}
