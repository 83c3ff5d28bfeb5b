// Stand-in for TransActLibVS2010, the TransAct card terminal client library (a vendor COM
// component that drives the terminal). It holds only the members MileLio calls. With no terminal
// behind it, every operation answers as not approved, with a message that says so.
namespace TransActLibVS2010
{
    public class TransActLIB
    {
        private const string SinTerminal = "TransAct no disponible: no hay terminal conectada";

        public string DireccionIP { get; set; }
        public string RutaUDL { get; set; }
        public bool Imprime { get; set; }
        public int TipoImpresora { get; set; }
        public int ModeloImpresora { get; set; }
        public string NombreImpresora { get; set; }
        public int Copias { get; set; }
        public string RucComercio { get; set; }
        public string Comercio { get; set; }
        public string DirTel { get; set; }
        public string Empresa { get; set; }
        public string Deposito { get; set; }
        public string Caja { get; set; }
        public bool HabConfig { get; set; }
        public bool SiempreVisible { get; set; }
        public bool ModificarMonto { get; set; }
        public bool ModificarMoneda { get; set; }
        public bool ModificarOperacion { get; set; }
        public bool ModificarPlan { get; set; }
        public bool ModificarCuota { get; set; }
        public int TipoImpresion { get; set; }

        public int Operacion { get; set; }
        public decimal Monto { get; set; }
        public short Moneda { get; set; }
        public short Cuotas { get; set; }
        public int Plan { get; set; }
        public short IdTarjeta { get; set; }
        public string NroDocOriginal { get; set; }
        public string NroFanFold { get; set; }
        public int ConsumidorFinal { get; set; }

        public bool Aprobado { get; private set; }
        public string Respuesta { get; private set; }
        public string Autorizacion { get; private set; }
        public bool AutorizacionManual { get; private set; }
        public bool LecturaManual { get; private set; }
        public bool Debito { get; private set; }
        public string Tarjeta { get; private set; }
        public string NroTarjeta { get; private set; }
        public string Titular { get; private set; }
        public string Vencimiento { get; private set; }
        public string Lote { get; private set; }
        public string Ticket { get; private set; }
        public string CodComercio { get; private set; }
        public string IDTerminal { get; private set; }
        public string CI { get; private set; }
        public string BancoCodigo { get; private set; }
        public string DevIVATexto { get; private set; }
        public decimal MontoImp { get; private set; }
        public string MontoImpTexto { get; private set; }
        public string TipoCuenta { get; private set; }

        public void IniciarComponente() { }

        public void Liberar() { }

        public bool LeerTarjeta()
        {
            Respuesta = SinTerminal;
            return false;
        }

        public void RealizarConsulta()
        {
            Aprobado = false;
            Respuesta = SinTerminal;
        }

        public bool ConfirmarTransaccion(string documento)
        {
            Respuesta = SinTerminal;
            return false;
        }

        public bool ImprimirTransaccion()
        {
            // Prints nothing and returns false, whereas the library prints the voucher. Unlike the
            // other operations here, it leaves Respuesta as it was.
            return false;
        }

        public void ProcesarCierre()
        {
            Respuesta = SinTerminal;
        }
    }
}
