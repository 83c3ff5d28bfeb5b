using System.Collections.Generic;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// An outside property of an invoice (coupon, loyalty card) as read by an IPropiedadExternaFacturaReader.
    /// </summary>
    public interface IPropiedadExternaFactura
    {
        string Propiedad { get; set; }
        bool Autorizado { get; set; }
        string Resultado { get; set; }
        long IDPropiedad { get; set; }
        Dictionary<string, string> DatosAdicionales { get; set; }
    }
}
