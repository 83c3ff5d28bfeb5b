/*
 * Tests BranchFacade.GetCreditValidatorBehaviour, which turns the VALIDADOR_TX_CREDITO
 * list-of-values parameter and the RUTA_ARCH_CONECION_VAL_TC text parameter into a
 * CreditValidatorBehaviour. The facade is created with FormatterServices.GetUninitializedObject,
 * so no constructor runs and every field keeps its default. The tests can only do this because the
 * method reads nothing but its arguments. Param builds bare parameter instances; each test then
 * sets a value where it needs one.
 */
using System.Runtime.Serialization;
using MileLio.Branch.BL;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    public class FacadesTests
    {
        /// <summary>
        /// Builds a parameter instance whose definition carries only a code and a type; Valor and
        /// ValorPrimitivo stay unset until a test fills them.
        /// </summary>
        private static ParametroInst Param(string codigo, TipoParametro tipo) => new ParametroInst { Parametro = new Parametro { Codigo = codigo, TipoParametro = tipo } };

        [Fact]
        public void CreditValidatorBehaviour_RefusesParametersGivenInTheWrongPlace()
        {
            // The facade's constructors log in against the database; this rule reads only its arguments.
            var facade = (BranchFacade)FormatterServices.GetUninitializedObject(typeof(BranchFacade));
            var validador = Param(ParametrosCodes.VALIDADOR_TX_CREDITO, TipoParametro.LOV);
            var ruta = Param(ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC, TipoParametro.Texto);

            // The two arguments are swapped, so the route parameter sits where the validator is
            // expected and is refused by its code; Record.Exception captures the error so its
            // message can be inspected.
            var e = Record.Exception(() => facade.GetCreditValidatorBehaviour(ruta, validador));
            Assert.Contains("en lugar de VALIDADOR_TX_CREDITO", e.Message);
        }
        [Fact]
        public void CreditValidatorParameterSelectsTheValidatorBehaviour()
        {
            WpfInMemory.Hook();
            var facade = (BranchFacade)FormatterServices.GetUninitializedObject(typeof(BranchFacade));
            var ruta = Param(ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC, TipoParametro.Texto);
            ruta.ValorPrimitivo = "COM1;9600";
            // Local helper that builds a fresh validator parameter for each code and always pairs
            // it with the same route parameter, so only the chosen value changes between calls.
            CreditValidatorBehaviour Comportamiento(string codigo)
            {
                var validador = Param(ParametrosCodes.VALIDADOR_TX_CREDITO, TipoParametro.LOV);
                validador.Valor = new ParametroValor { Codigo = codigo };
                return facade.GetCreditValidatorBehaviour(validador, ruta);
            }

            // Torterel has no GUI of its own and does not allow reprinting any transaction.
            var torterel = Comportamiento(ParametrosValues.VALIDADOR_TX_CREDITO_Torterel);
            Assert.False(torterel.HasOwnGUI);
            Assert.False(torterel.AllowReprintAnyTransaction);
            // TransAct brings its own GUI and does not print transactions by itself automatically.
            var transAct = Comportamiento(ParametrosValues.VALIDADOR_TX_CREDITO_TransAct);
            Assert.True(transAct.HasOwnGUI);
            Assert.False(transAct.AutomaticSelfPrintTransactions);
            // The NONE value yields no behaviour at all and is refused with a BusinessException.
            Assert.Throws<BusinessException>(() => Comportamiento(ParametrosValues.VALIDADOR_TX_CREDITO_NONE));
        }
    }
}
