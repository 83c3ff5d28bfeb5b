using System.IO;
using System.Xml.Serialization;

namespace MileLio.Common.BL
{
    /// <summary>
    /// A deleted receipt as its cash movements keep it (MovimientoCaja.Dato6), for the accounting
    /// entries. Two of them are the same receipt moved the same way when client, currency, series,
    /// number and direction match.
    /// </summary>
    public class ReciboXML
    {
        public long IDCliente { get; set; }
        public long IDMoneda { get; set; }
        public string SerieInterna { get; set; }
        public long NumeroInterno { get; set; }
        public decimal MontoTotal { get; set; }

        [XmlIgnore]
        public decimal ValorCotizacion { get; set; }

        [XmlIgnore]
        public bool EsMovimientoEliminacion { get; set; }

        public static ReciboXML XmlDeserializeFromString(string xml)
        {
            using (var reader = new StringReader(xml))
                return (ReciboXML)new XmlSerializer(typeof(ReciboXML)).Deserialize(reader);
        }

        public override bool Equals(object obj)
        {
            var o = obj as ReciboXML;
            return o != null && o.IDCliente == IDCliente && o.IDMoneda == IDMoneda && o.SerieInterna == SerieInterna
                && o.NumeroInterno == NumeroInterno && o.EsMovimientoEliminacion == EsMovimientoEliminacion;
        }

        public override int GetHashCode()
        {
            return NumeroInterno.GetHashCode() ^ IDCliente.GetHashCode();
        }
    }
}
