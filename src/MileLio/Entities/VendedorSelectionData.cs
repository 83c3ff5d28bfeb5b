/*
 * Selection row for a salesperson, keyed on the Usuario entity and carrying login name, names,
 * employee type and number.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class VendedorSelectionData : EntitySelectionData<Usuario>
    {
        public string NombreUsuario { get; set; } 
        public string Nombre { get; set; } 
        public string Apellido { get; set; } 
        public string TipoEmpleado { get; set; } 
        public long NumeroEmpleado { get; set; } 


    }
}
