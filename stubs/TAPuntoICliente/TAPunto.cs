// Stand-in for TAPuntoICliente.TAPunto, the client component of the TA-Punto loyalty card reader:
// it reads the card and asks the TA-Punto server for the holder and the discount. It holds only the
// members MileLio calls. With no device behind it, the card on the reader is TarjetaEnLector and
// the cards the server knows are Tarjetas; an unknown or missing card is not read.
using System.Collections.Generic;

namespace TAPuntoICliente
{
    public class TAPunto
    {
        public enum COMP_PROCESA { COMP_PROCESA_CREDITO }

        public class Tarjeta
        {
            public long BandaTarjetaId;
            public decimal PorcDesc;
            public string Titular;
            public string CI;
        }

        public static long? TarjetaEnLector;
        public static readonly List<Tarjeta> Tarjetas = new List<Tarjeta>();

        public bool Componente { get; set; }
        public COMP_PROCESA ComProcesa { get; set; }
        public string Empresa { get; set; }
        public string Caja { get; set; }
        public string Deposito { get; set; }
        public string DireccionIP { get; set; }
        public bool HabConfig { get; set; }
        public bool Imprime { get; set; }

        public long BandaTarjetaId { get; private set; }
        public decimal PorcDesc { get; private set; }
        public string Titular { get; private set; }
        public string CI { get; private set; }

        public bool LeerTarjeta()
        {
            var t = Tarjetas.Find(x => x.BandaTarjetaId == TarjetaEnLector);
            if (t == null)
                return false;
            BandaTarjetaId = t.BandaTarjetaId;
            PorcDesc = t.PorcDesc;
            Titular = t.Titular;
            CI = t.CI;
            return true;
        }

        public void Liberar()
        {
        }
    }
}
