using System;

namespace MileLio.Commons.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// Redondea un importe al múltiplo que indica el tipo de redondeo (al más cercano; ENTERO_ANTERIOR
        /// hacia abajo). Devuelve { importe redondeado, redondeado - importe }; NINGUNO lo deja igual.
        /// </summary>
        public static decimal[] RoundDecimal(decimal value, TipoRedondeo tipoRedondeo)
        {
            decimal multiplo;
            switch (tipoRedondeo)
            {
                case TipoRedondeo.CENTECIMAS: multiplo = 0.01m; break;
                case TipoRedondeo.MEDIAS_DECIMAS: multiplo = 0.05m; break;
                case TipoRedondeo.DECIMAS: multiplo = 0.1m; break;
                case TipoRedondeo.CUARTOS: multiplo = 0.25m; break;
                case TipoRedondeo.MEDIOS_ENTEROS: multiplo = 0.5m; break;
                case TipoRedondeo.ENTEROS:
                case TipoRedondeo.ENTERO_ANTERIOR: multiplo = 1m; break;
                case TipoRedondeo.DECENAS: multiplo = 10m; break;
                case TipoRedondeo.CENTENAS: multiplo = 100m; break;
                default: return new[] { value, 0m };
            }
            decimal veces = value / multiplo;
            decimal redondeado = (tipoRedondeo == TipoRedondeo.ENTERO_ANTERIOR ? Math.Floor(veces) : Math.Round(veces, MidpointRounding.AwayFromZero)) * multiplo;
            return new[] { redondeado, redondeado - value };
        }
    }
}
