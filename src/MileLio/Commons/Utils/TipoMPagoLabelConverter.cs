using System;
using System.Linq;
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Etiqueta de cada tipo de medio de pago (clave TipoMPago_X de Enums). Los valores no son
    /// correlativos: la etiqueta de un valor sin miembro es null.
    /// </summary>
    public class TipoMPagoLabelConverter : EnumLabelConverter
    {
        private static readonly string[] labels = BuildLabels();

        public override string[] Labels
        {
            get { return labels; }
        }

        private static string[] BuildLabels()
        {
            TipoMPago[] values = (TipoMPago[])Enum.GetValues(typeof(TipoMPago));
            string[] result = new string[values.Max(x => (int)x) + 1];
            foreach (TipoMPago v in values)
                result[(int)v] = Enums.ResourceManager.GetString("TipoMPago_" + v);
            return result;
        }
    }
}
