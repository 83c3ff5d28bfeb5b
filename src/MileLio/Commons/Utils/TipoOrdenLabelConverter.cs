/*
 * Lists both TipoOrden values beside their resource labels in matching order, so a value and its
 * label share one index in the two arrays.
 */
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
    public class TipoOrdenLabelConverter : EnumLabelConverter
    {
        public static readonly TipoOrden[] Values = new[] { TipoOrden.ORDEN, TipoOrden.REMITO_INGRESO };

        private static readonly string[] labels = new[] { Enums.TipoOrden_ORDEN, Enums.TipoOrden_REMITO_INGRESO };

        public override string[] Labels
        {
            get { return labels; }
        }
    }
}
