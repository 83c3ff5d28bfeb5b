/*
 * Selection row for a wholesale client, carrying code, legal name, tax and accounting numbers, an
 * address and billing terms on top of the shared client fields. NombreApellido returns Nombre
 * unchanged, and Telefonos joins the two phone numbers. ToString gives "Nombre (RazonSocial)".
 */
using System;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class ClienteMayoristaSelectionData : ClienteSelectionData<ClienteMayorista>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string NombreApellido { get { return Nombre; } }
        public string Telefono2 { get; set; }
        public string Telefono1 { get; set; }
        public string Telefonos
        {
            get 
            { 
                // Same joining rule as the retail row: "099" and "2400" give "099 - 2400", a lone
                // Telefono1 loses its trailing separator, and two blanks give "".
                string result="";
                if(!Telefono1.IsNullOrWhiteSpace())
                {
                    result = result + Telefono1 + " - " ;
                }
                if (!Telefono2.IsNullOrWhiteSpace())
                {
                    result +=  Telefono2 ;
                }
                if(result.EndsWith(" - "))
                {
                    result = result.Substring(0, result.Length-3);
                }
                return result;
            }
        }
        public string ClasificacionClienteRetail { get; set; }
        public string RazonSocial { get; set; }
        public string NumeroRegistroImpositivo { get; set; }
        public string NumeroClienteContabilidad { get; set; }

        public DireccionSelectionData Direccion { get; set; }

        public string CondicionesFacturacion { get; set; }
        public string TerminoPagoDefault { get; set; }

        public override string ToString()
        {
            // A null RazonSocial still leaves the parentheses, for example "Norte ()".
            return Nombre + " (" + RazonSocial + ")";
        }
    }
}
