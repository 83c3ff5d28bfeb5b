using System;
using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// What a signer returns for a signed document: the series and number it got (from
    /// RetornoPrintFactura) and the CAE data that CFE_DATA keeps.
    /// </summary>
    public class RetornoFirmaFactura : RetornoPrintFactura
    {
        public long NumeroAutorizacionCAE { get; set; }
        public string CodSeguridad { get; set; }
        public DateTime? Vencimiento_CAE { get; set; }
        public long Inicio_CAE { get; set; }
        public long Fin_CAE { get; set; }
        public DateTime? Hora_Firmado { get; set; }
        public string URL_QR { get; set; }
        public string XML_GENERADO { get; set; }
        public int TipoCFE { get; set; }
        public EstadoCFE Estado { get; set; }
    }
}
