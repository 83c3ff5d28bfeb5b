/*
 * Row model for an issued cheque in selection lists, holding its series, number, amount, payee,
 * bank, supplier and state. Derived properties give a combined series-number label, the effective
 * due date, whether payment is deferred, and the amount written out as text.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public class ChequeEmitidoSelectionData: EntitySelectionData<ChequeEmitido>
    {
        public short? DiasVencimiento;

        public bool Selected { get; set; }
        
        public string Serie { get; set; }        
        public long Numero { get; set; }
        
        public string MonedaCod { get; set; }

        public string PagueseA { get; set; }
        public DateTime? FechaPagoDiferido { get; set; }
        public bool IngresoManual { get; set; }
        public DateTime FechaEmision { get; set; }
        public long? IDMoneda { get; set; }
        public string MonedaSimbolo { get; set; }
        public EstadoChequeEmitido Estado { get; set; }        
        public long? IDProveedor { get; set; }
        public DateTime? FechaImpresion { get; set; }
        public string BancoNombre { get; set; }
        public long? IDBanco { get; set; }
        public decimal Importe { get; set; }
        public string Proveedor { get; set; }

        /// <summary>
        /// For example, Serie "A" and Numero 123 give "A-123". A null Serie gives "-123".
        /// </summary>
        public string SerieNumero { get { return string.Format("{0}-{1}", Serie, Numero); } }
        /// <summary>
        /// A deferred cheque falls due on FechaPagoDiferido; otherwise FechaEmision is used.
        /// </summary>
        public DateTime Vencimiento { get { return FechaPagoDiferido ?? FechaEmision; } }
        public bool PagoDiferido { get { return FechaPagoDiferido != null; } }
        /// <summary>
        /// Converts Importe to words through StringUtils.FromDecimalToText on every read.
        /// </summary>
        public string MontoAsText { get { return StringUtils.FromDecimalToText(Importe); } }
        public string ProveedorCod { get; set; }
    }
}
