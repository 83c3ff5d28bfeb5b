/*
 * Gives the display labels for EstadoPrestamo: labels[i] is the text of Values[i], and each enum
 * value equals its position, so Prestado (0) reads labels[0].
 */
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
    public class EstadoPrestamoLabelConverter : EnumLabelConverter
    {
        public static readonly EstadoPrestamo[] Values = new[] { EstadoPrestamo.Prestado, EstadoPrestamo.DevueltoParcialmente, EstadoPrestamo.Devuelto };

        private static readonly string[] labels = new[] { Enums.EstadoPrestamo_Prestado, Enums.EstadoPrestamo_DevueltoParcialmente, Enums.EstadoPrestamo_Devuelto };

        public override string[] Labels
        {
            get { return labels; }
        }
    }
}
