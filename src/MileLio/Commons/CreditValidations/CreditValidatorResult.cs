/*
 * Carries a validator's answer back to the till: whether the host approved, the card as read, and
 * the host's transaction data. Operacion, Monto, Cuotas, NroDocOriginal and TransactionId repeat
 * fields of CreditValidatorParams, so a result can be read without its request. It holds only
 * settable properties and has no logic. Any member a validator leaves unset keeps its default of
 * false, null or zero.
 */
namespace MileLio.Commons.CreditValidations
{
    /// <summary>
    /// What a validator answers: approval, the card read and the host's transaction data.
    /// </summary>
    public class CreditValidatorResult
    {
        /// <summary>
        /// A false Aprobado does not say why by itself; ErrorInterno separates a failure before any
        /// host answer from a decline.
        /// </summary>
        public bool Aprobado { get; set; }
        /// <summary>
        /// The validator failed before the host answered (device, connection or mapping).
        /// </summary>
        public bool ErrorInterno { get; set; }
        public string Respuesta { get; set; }
        public string CodRespuesta { get; set; }
        public CreditValidatorParams.TipoOperacion Operacion { get; set; }

        public bool LecturaManual { get; set; }
        public bool QRInput { get; set; }
        public string Tarjeta { get; set; }
        public string NroTarjeta { get; set; }
        public string TarjetaBin { get; set; }
        public string TitularTarjeta { get; set; }
        public string VencimientoTarjeta { get; set; }
        public string DocumentoIdentidad { get; set; }
        public bool EsDebito { get; set; }
        public string TipoCuenta { get; set; }
        public string MileLioTarjetaCode { get; set; }
        public string MileLioMonedaCode { get; set; }
        public string MileLioBancoCode { get; set; }

        public decimal Monto { get; set; }
        public short Cuotas { get; set; }
        public string NroAutorizacion { get; set; }
        public bool AutorizacionManual { get; set; }
        public string Lote { get; set; }
        public string NroTicket { get; set; }
        public string NroDocOriginal { get; set; }
        public string CodComercio { get; set; }
        public string IDTerminal { get; set; }
        public string TransactionId { get; set; }

        public string DevIVATexto { get; set; }
        public decimal MontoReintegroImp { get; set; }
        public string TextoReintegroImp { get; set; }
    }
}
