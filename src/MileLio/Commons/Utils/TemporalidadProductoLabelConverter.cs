/*
 * Values and Labels list the three temporalidades in the same order, so the value and label at one
 * index belong together. A new value must go into both arrays at the same position.
 */
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
    public class TemporalidadProductoLabelConverter : EnumLabelConverter
    {
        public static readonly TemporalidadProducto[] Values = new[] { TemporalidadProducto.MODA_CONTINUO, TemporalidadProducto.BASICO, TemporalidadProducto.MODA };

        private static readonly string[] labels = new[] { Enums.TemporalidadProducto_MODA_CONTINUO, Enums.TemporalidadProducto_BASICO, Enums.TemporalidadProducto_MODA };

        public override string[] Labels
        {
            get { return labels; }
        }
    }
}
