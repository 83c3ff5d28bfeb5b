/*
 * Holds one external system's answer about an invoice property: the system, the property, whether
 * it was authorized, a result text, an optional discount and extra key-value data. A readable
 * system name is derived from the numeric ID and joined with the property into a key.
 */
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    public class PropiedadExternaFactura : IPropiedadExternaFactura
    {
        public long IDSistema { get; set; } //! CONTRATO CON Descuentos REGISTRO POR ID =1 SON GROUPON
        public string SistemaNombre 
        {
            get
            {
                if (IDSistema == 1) return "Groupon";
                if (IDSistema == 2) return "LaNacion";
                if (IDSistema == 3) return "ElPais";
                if (IDSistema == 4) return "FACEBOOK";
                if (IDSistema == 5) return "TA-PUNTO";
                if (IDSistema == 6) return "mileLio";
                // IDs outside 1 to 6 give an empty name, after pausing in an attached debugger.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

                return "";
            }
        }
        public string ImagenSistema { get; set; }
        public string Propiedad { get; set; }
        public bool Autorizado { get; set; }
        public string Resultado { get; set; }
        public decimal?  ImporteDescuento { get; set; }
        public long IDPropiedad { get; set; }
        public string Key { get
            {
                // For example, ID 1 with property "X" gives "Groupon.X". An unmapped ID gives
                // ".X", and a null Propiedad gives "Groupon.".
                return this.SistemaNombre + "." + this.Propiedad;    
            } }

        public System.Collections.Generic.Dictionary<string, string> DatosAdicionales { get; set; }
    }

}
