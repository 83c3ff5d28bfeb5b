/*
 * Lists the three arqueo value kinds with their resource labels in matching order. A new kind must
 * be added to both arrays at the same index.
 */
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
    public class TipoValorArqueoLabelConverter : EnumLabelConverter
    {
        public static readonly TipoValorArqueo[] Values = new[] { TipoValorArqueo.MEDIO, TipoValorArqueo.MANUAL, TipoValorArqueo.Especial };

        private static readonly string[] labels = new[] { Enums.TipoValorArqueo_MEDIO, Enums.TipoValorArqueo_MANUAL, Enums.TipoValorArqueo_Especial };

        public override string[] Labels
        {
            get { return labels; }
        }
    }
}
