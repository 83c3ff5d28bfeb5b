/*
 * Selection row for a user, pairing the login name with the employee's first and last name.
 * ToString shows the full name.
 */
namespace MileLio.Entities
{
    public class UsuarioSelectionData:EntitySelectionData<Usuario>
    {
        public string NombreUsuario { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string NombreApellido { get { return Nombre + " " + Apellido; } }

        public override string ToString()
        {
            return NombreApellido;
        }

        /// <summary>
        /// Nombre and Apellido are read through entity.Empleado, so Empleado must be set on the
        /// entity or this throws.
        /// </summary>
        public override EntitySelectionData<Usuario> CreateSelectionDataFromEntity(Usuario entity)
        {
            return new UsuarioSelectionData
            {
                ID = entity.ID,
                NombreUsuario = entity.NombreUsuario,
                Nombre = entity.Empleado.Nombre,
                Apellido = entity.Empleado.Apellido
            };
        }
    }
}
