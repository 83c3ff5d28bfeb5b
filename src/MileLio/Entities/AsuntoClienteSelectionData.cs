/*
 * Flat, serializable selection row for client matters. It holds client, contact, last invoice,
 * last event and seller fields as plain values. A few read-only properties turn them into display
 * text on each read: the client label, a joined phone string and the call frequency in days.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities {
    [Serializable]
    public class AsuntoClienteSelectionData : EntitySelectionData<AsuntoCliente> {

        public string ClienteRUT { get; set; }
        public long IDCliente { get; set; }
        public string ClienteNombre { get; set; }
        public string ClienteApellido { get; set; }
        public string ClienteEmpresa { get; set; }
        /// <summary>
        /// Name and surname are always joined by a space, and the company is appended after " | "
        /// only when it is not blank; e.g. A, B, C gives "A B | C", while A, B and an empty company
        /// gives "A B".
        /// </summary>
        public string Cliente {
            get {
                return ClienteNombre + " " + ClienteApellido +
                    (!StringUtils.IsNullOrWhiteSpace(ClienteEmpresa) ? " | " + ClienteEmpresa : "");
            }
        }

        public string Telefono2 { get; set; }
        public string Telefono1 { get; set; }
        /// <summary>
        /// Blank numbers are skipped. Telefono1 gets a " - " separator that is cut off again when
        /// nothing follows it, so 099 and 098 give "099 - 098", only 099 gives "099", and neither
        /// gives an empty string.
        /// </summary>
        public string Telefonos {
            get {
                string telefonos = "";
                if (!StringUtils.IsNullOrWhiteSpace(Telefono1))
                {
                    telefonos += Telefono1 + " - ";
                }
                if (!StringUtils.IsNullOrWhiteSpace(Telefono2))
                {
                    telefonos += Telefono2;
                }
                if (telefonos.EndsWith(" - "))
                {
                    telefonos = telefonos.Substring(0, telefonos.Length - 3);
                }
                return telefonos;
            }
        }

        public int? FrecuenciaLlamados { get; set; }
        /// <summary>
        /// Null gives an empty string; 15 gives "15 Días".
        /// </summary>
        public string FrecuenciaLlamadosStr {
            get {
                if (FrecuenciaLlamados == null)
                    return "";

                return string.Format("{0} Días", FrecuenciaLlamados);
            }
        }

        public DateTime? FechaEvento { get; set; }
        public string TipoEvento { get; set; }

        public DateTime? FechaUltimaFactura { get; set; }
        public DateTime? FechaUltimFechaUltimoEvento { get; set; }
        public long? IDAsuntoCliente { get; set; }
        public string UltimaAccion { get; set; }
        public string UltimoEventoDescripcion { get; set; }
        public string ClienteCondicionesFacturacion { get; set; }
        public decimal? TotalUltimaFactura { get; set; }
        
        public string Observaciones { get; set; }

        public long? IDUltimaFactura { get; set; }        

        //--------VENDEDOR-------------
        public long? IDVendedor { get; set; }
        public string Vendedor { get; set; }
    }

}
