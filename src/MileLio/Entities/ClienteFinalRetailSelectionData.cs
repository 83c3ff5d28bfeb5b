/*
 * Selection row for a retail end customer, adding name, identity document, tax number, phones and
 * birth data to the shared client fields. Derived properties build the full name, a joined phone
 * string and an age in years from the birth date. ToString returns the full name.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public class ClienteFinalRetailSelectionData : ClienteSelectionData<ClienteFinalRetail>
    {
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string DocumentoIdentidad { get; set; }
        public long IDTipoDocumentoIdentidad { get; set; }
        public string TipoDocumentoIdentidad { get; set; }
        
        public string ClasificacionClienteRetail { get; set; }
        public string EmpresaCliente { get; set; }
        public string NumeroRegistroImpositivo { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        /// <summary>
        /// Null parts become empty strings, so a missing Apellido leaves a trailing space after
        /// Nombre.
        /// </summary>
        public string NombreApellido { get { return Nombre + " " + Apellido; } }
        public string Telefonos
        {
            get
            {
                // Joins the phones with " - ". For example, "099" and "2400" give "099 - 2400",
                // and two blanks give an empty string.
                string result = "";
                if (!Telefono1.IsNullOrWhiteSpace())
                {
                    result = result + Telefono1 + " - ";
                }
                if (!Telefono2.IsNullOrWhiteSpace())
                {
                    result += Telefono2;
                }
                // Cuts the separator left when only Telefono1 was added, so a lone "099" comes
                // back as "099".
                if (result.EndsWith(" - "))
                {
                    result = result.Substring(0, result.Length - 3);
                }
                return result;
            }
        }

        public string Celular { get; set; }
        public DateTime? FechaNacimiento { get; set; }
        public Sexo Sexo { get; set; }
        
        /// <summary>
        /// A null FechaNacimiento gives null. Otherwise the age is the days elapsed divided by 365
        /// and truncated. Leap days make 40 years span 14610 days, so the value reaches 40 about
        /// ten days before the birthday.
        /// </summary>
        public int? Edad { get { if (FechaNacimiento == null) { return null; } return (int)((DateTime.Today - FechaNacimiento.Value).TotalDays / 365); } }

        public string Notas { get; set; }

        public override string ToString()
        {
            return NombreApellido;
        }

        public ClienteEstadoAvisos EstadoAvisos { get; set; }
    }
}
