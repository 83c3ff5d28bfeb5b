/*
 * Selection row for an employee, built on the shared client fields and adding employee number,
 * names, zone, linked user, photo and identity document. Derived properties give the full name,
 * whether a VendedorMayorista is attached, the user name, and a thumbnail that reports one-byte
 * arrays as absent.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class EmpleadoSelectionData:ClienteSelectionData<Empleado>
    {
        public long NumeroEmpleado { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string NombreApellido { get { return Nombre + " " + Apellido; } }
        /// <summary>
        /// True whenever Vendedor is set; nothing else is checked.
        /// </summary>
        public bool EsVendedorMayorista { get { return Vendedor != null; } }
        public VendedorMayorista Vendedor { get; set; }
        public string NombreZona { get; set; }
        public Usuario User { get; set; }
        /// <summary>
        /// Gives an empty string, not null, when no User is linked.
        /// </summary>
        public string UserId { get { if (User == null) { return ""; } return User.NombreUsuario; } }
        public string TipoEmpleado { get; set; }
        public string ClasificacionClienteRetail { get; set; }

        public bool EmpleadoHabilitado { get; set; }

        /// <summary>
        /// Private auto-property behind Thumbnail. The setter stores the array exactly as given.
        /// </summary>
        private byte[] _thumbnail { get; set; }
        public byte[] Thumbnail 
        { 
            get 
            { 
                // Both a null array and a one-byte array are reported as null, so a single-byte
                // value reads as no image.
                if(_thumbnail==null)
                {
                    return null;
                }
                else if (_thumbnail.Length==1)
                {
                    return null; 
                }

                return _thumbnail; 
            } 
            set
            {
                _thumbnail = value;
            }
        }
        public long? IDFoto { get; set; }

        public string DocumentoIdentidad { get; set; }
        public long IDTipoDocumentoIdentidad { get; set; }
        public string TipoDocumentoIdentidad { get; set; }
    }
}
