/*
 * Describes one package of a shipment document and builds its printed texts. BultoString gives
 * "BULTO 2 de 5" for NumeroBulto 2 and Total 5, and CodigoBarra joins IdRemito and NumeroBulto,
 * e.g. "381-2".
 */
namespace MileLio.Entities
{
    public class BultoData
    {
        public long Total { get; set; }
        public long NumeroBulto { get; set; }
        public string BultoString
        {
            get
            {
                return $"BULTO {NumeroBulto} de {Total}";
            }
        }
        public string CodigoBarra
        {
            get
            {
                return $"{IdRemito}-{NumeroBulto}";
            }
        }
        public string Origen { get; set; }
        public string Destino { get; set; }
        public string Serie { get; set; }
        public long Numero { get; set; }
        public long IdRemito { get; set; }
        public string TipoDocumento { get; set; }
        public string RemitoString
        {
            get
            {
                // TipoDocumento must not be null because ToUpper is called on it; e.g. "remito",
                // "A" and 15 give "REMITO SALIDA A-15".
                return string.Format("{0} SALIDA {1}-{2}", TipoDocumento.ToUpper(), Serie, Numero);
            }
        }
    }
}
