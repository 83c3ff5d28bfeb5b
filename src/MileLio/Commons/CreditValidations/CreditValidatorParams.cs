using System;
using System.Windows;

namespace MileLio.Commons.CreditValidations
{
    /// <summary>
    /// One card operation as the till asks it from a validator.
    /// </summary>
    public class CreditValidatorParams
    {
        public enum TipoOperacion { Venta, Devolucion, Anulacion }

        public TipoOperacion Operacion { get; set; }
        public decimal Monto { get; set; }
        public decimal Propina { get; set; }
        public string MileLioMonedaCode { get; set; }
        public string TarjetaCod { get; set; }
        public bool EsDebito { get; set; }
        public short Cuotas { get; set; }
        public bool Online { get; set; }

        public string NroDocumento { get; set; }
        public string NroDGI { get; set; }
        public bool? ConsumidorFinal { get; set; }
        public decimal TotalFacturaIVAInc { get; set; }
        public decimal TotalFacturaSinIVA { get; set; }
        public decimal FacturaMontoGravado { get; set; }
        public decimal CotizacionConversionFacturaEnMonedaMP { get; set; }

        public string NroDocOriginal { get; set; }
        public DateTime FechaDocOriginal { get; set; }
        public string NroTicketOriginal { get; set; }
        /// <summary>
        /// The host's id of the original payment, for a refund (Torterel).
        /// </summary>
        public string PaymentID { get; set; }
        public string TransactionId { get; set; }

        /// <summary>
        /// The till's window, over which a validator shows its own messages and popups.
        /// </summary>
        public UIElement MainControl { get { return (UIElement)mainControl; } set { mainControl = value; } }
        // Held as object so the class loads where WPF is absent (the tests run under Mono).
        private object mainControl;
    }
}
