/*
 * Serializable row for a loyalty card movement, holding the card, client, branch, currency and
 * source document plus the signed point amount and the balance. Its computed properties derive the
 * due-date countdown, the debit/credit split, the document label and the movement type text each
 * time they are read.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities {
    [Serializable]
    public class MovimientoFidelizacionSelectionData : EntitySelectionData<MovimientoFidelizacion> {

        /// <summary>
        /// Raw movement type code read by TipoMovimiento: 0 to 3 map to the four labels there, and
        /// any other value shows TIPO_MOV_NO_DEFINIDO.
        /// </summary>
        public int tTipoMovimiento;
        public MovimientoFidelizacionSelectionData() {
        }
        public long ID { get; set; }
        public string EmpresaNombre { get; set; }
        public string ClienteRUT { get; set; }
        public long IDCliente { get; set; }
        public string FullNombre { get; set; }        
        public DateTime Fecha { get; set; }
        public DateTime? FechaVencimiento { get; set; }
        /// <summary>
        /// Takes the whole-days part of the span from today's midnight, so an expiry 2 days 18
        /// hours ahead gives 2, a past expiry gives a negative count, and no expiry gives null.
        /// </summary>
        public int? DiasRestanteVencimiento {
            get {
                if (this.FechaVencimiento.HasValue)
                    return (FechaVencimiento.Value - DateTime.Today).Days;
                else
                    return null;
            }

        }
        public long? IDSucursal { get; set; }
        public string Sucursal { get; set; }
        public string Moneda { get; set; }
        public string MonedaSimbolo { get; set; }
        public string TipoDocumento { get; set; }
        public long? IDDocumento { get; set; }
        public string SerieDocumento { get; set; }
        public long? NroDocumento { get; set; }
        /// <summary>
        /// Shows "A - 123" for series A and number 123; it is empty whenever the number is null,
        /// even if a series is set.
        /// </summary>
        public string SerieNroDocumento {
            get { return NroDocumento != null ? (this.SerieDocumento + " - " + NroDocumento) : ""; }
        }

        public long IDTarjetaFidelizacion { get; set; }
        public long NroTarjetaFidelizacion { get; set; }
        public string NombreTarjetaFidelizacion { get; set; }
        public decimal? ImporteConversion { get; set; }        

        public decimal Puntos { get; set; }
        /// <summary>
        /// Puntos is split by sign without flipping it: -50 puts -50 in Debe and 0 in Haber, 30
        /// puts 30 in Haber and 0 in Debe, and zero gives 0 in both.
        /// </summary>
        public decimal Debe { get {
                if (Puntos < 0M) return Puntos; else return 0; } }
        public decimal Haber { get
            {
                if (Puntos > 0M) return  Puntos; else return 0;
            } }
        /// <summary>
        /// Stored as loaded, not recomputed from Debe and Haber.
        /// </summary>
        public decimal Saldo { get; set; }
        public string Observaciones { get; set; }
        public string TipoMovimiento {
            get {
                switch (tTipoMovimiento) {
                    case 0:
                        return "GENERACIÓN";
                    case 1:
                        return "CANJE";
                    case 2:
                        return "PUNTOS VENCIDOS";
                    case 3:
                        return "SALDO ANTERIOR";
                    default:
                        return "TIPO_MOV_NO_DEFINIDO";
                }
            }
        }
    }
}
