// Stand-in for TransActV4.API.NET.Tarjetas, the vendor's .NET API of the TransAct V4 card
// terminal client. It holds only the members MileLio calls. With no TransAct client behind it,
// card reads, transactions and batch closes answer as not approved / not finished.
namespace TransActV4.API.NET.Tarjetas
{
    public interface ITransActAPI_Tarjetas_v400
    {
        Transaccion Transaccion { get; }
        Configuracion Configuracion { get; }
        CierreLote CierreLote { get; }
    }

    public class TransActAPI_Tarjetas_v400 : ITransActAPI_Tarjetas_v400
    {
        public Transaccion Transaccion { get; } = new Transaccion();
        public Configuracion Configuracion { get; } = new Configuracion();
        public CierreLote CierreLote { get; } = new CierreLote();
    }

    public class Configuracion
    {
        public Impresion Impresion { get; } = new Impresion();
        public int POSTipoCnx { get; set; }
        public string POSDireccionIP { get; set; }
    }

    public class Impresion
    {
        public int ImpresionTipo { get; set; }
        public int ImpresionTipoImpresora { get; set; }
        public string ImpresionNombreImpresora { get; set; }
    }

    public class Comportamiento
    {
        public bool ModificarCuotas { get; set; }
        public bool ModificarPlan { get; set; }
        public bool ModificarMontos { get; set; }
    }

    public class TransaccionExtendida
    {
        public int Cuotas { get; set; }
    }

    public class DatosTarjeta
    {
        public int TarjetaId { get; set; }
        public string TarjetaTipo { get; set; }
        public string TarjetaNro { get; set; }
        public string TarjetaUlt4 { get; set; }
        public string TarjetaIIN { get; set; }
        public int EmisorId { get; set; }
    }

    public class DatosTransaccionExtendida
    {
        public long FacturaNro { get; set; }
        public string TarjetaNombre { get; set; }
        public string TarjetaTitular { get; set; }
        public string TarjetaVencimiento { get; set; }
        public string TarjetaDocIdentidad { get; set; }
        public string TerminalID { get; set; }
        public string TipoCuentaNombre { get; set; }
    }

    public class DatosTransaccion
    {
        public string Operacion { get; set; }
        public double Monto { get; set; }
        public string MonedaISO { get; set; }
        public int Cuotas { get; set; }
        public int EmisorId { get; set; }
        public string TarjetaIIN { get; set; }
        public double DecretoLeyMonto { get; set; }
        public string DecretoLeyNro { get; set; }
        public DatosTransaccionExtendida Extendida { get; } = new DatosTransaccionExtendida();
    }

    public class RespuestaTransaccion
    {
        public bool Aprobada { get; set; }
        public string MsgRespuesta { get; set; }
        public double TransaccionId { get; set; }
        public string NroAutorizacion { get; set; }
        public int Lote { get; set; }
        public int Ticket { get; set; }
        public string TarjetaTipo { get; set; }
        public DatosTransaccion DatosTransaccion { get; } = new DatosTransaccion();
    }

    public class Transaccion
    {
        private const string SinCliente = "TransAct V4 no disponible: no hay cliente TransAct instalado";

        public string EmpCod { get; set; }
        public string TermCod { get; set; }
        public string Operacion { get; set; }
        public int TarjetaId { get; set; }
        public int EmisorId { get; set; }
        public double Monto { get; set; }
        public double MontoTAP { get; set; }
        public double MontoPropina { get; set; }
        public string MonedaISO { get; set; }
        public double FacturaNro { get; set; }
        public double FacturaMonto { get; set; }
        public double FacturaMontoGravado { get; set; }
        public double FacturaMontoIVA { get; set; }
        public bool FacturaConsumidorFinal { get; set; }
        public int TicketOriginal { get; set; }
        public Comportamiento Comportamiento { get; private set; }
        public TransaccionExtendida Extendida { get; private set; }
        public DatosTarjeta DatosTarjeta { get; private set; }
        public RespuestaTransaccion Respuesta { get; private set; }

        public Transaccion()
        {
            NuevaTransaccion();
        }

        public void NuevaTransaccion()
        {
            Comportamiento = new Comportamiento();
            Extendida = new TransaccionExtendida();
            DatosTarjeta = new DatosTarjeta();
            Respuesta = new RespuestaTransaccion();
        }

        public bool CargarDatosTarjeta()
        {
            Respuesta.MsgRespuesta = SinCliente;
            return false;
        }

        public void ProcesarTransaccion()
        {
            Respuesta.Aprobada = false;
            Respuesta.MsgRespuesta = SinCliente;
        }

        public bool ConfirmarTransaccion(double transaccionId)
        {
            Respuesta.MsgRespuesta = SinCliente;
            return false;
        }
    }

    public class RespuestaCierre
    {
        public bool Finalizado { get; set; }
        public string Estado { get; set; }
        public string TokenCierre { get; set; }
    }

    public class CierreLote
    {
        public string EmpCod { get; set; }
        public string TermCod { get; set; }
        public int ProcesadorId { get; set; }
        public RespuestaCierre Respuesta { get; } = new RespuestaCierre();

        public void ProcesarCierre()
        {
            // Reports the close as finished (Finalizado true) with the not-available message in
            // Estado, whereas every other operation in this stub reports failure. A caller that
            // waits on Finalizado therefore stops at once instead of polling.
            Respuesta.Finalizado = true;
            Respuesta.Estado = "TransAct V4 no disponible: no hay cliente TransAct instalado";
        }

        /// <summary>
        /// Returns false for any token, including the empty TokenCierre this stub leaves unset.
        /// </summary>
        public bool ConsultarEstadoCierre(string tokenCierre)
        {
            return false;
        }
    }
}
