using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// La moneda no tiene cotización en la sucursal.
    /// </summary>
    [Serializable]
    public class CotizacionMonedaNotFoundException : BusinessException
    {
        public CotizacionMonedaNotFoundException(string nombreMoneda, string nombreSucursal)
            : base(string.Format("No se encontró la cotización de la moneda {0} en la sucursal {1}.", nombreMoneda, nombreSucursal)) { }
    }
}
