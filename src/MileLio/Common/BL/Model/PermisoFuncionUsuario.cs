/*
 * Carries one permission row: a user's access to a function, given by ID and name, on an entity,
 * with an optional IDUnidadGestion.
 */
using MileLio.Entities;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL.Model
{
    public class PermisoFuncionUsuario
    {
        public long IDUsuario { get; set; }
        public long? IDUnidadGestion { get; set; }
        public long IDEntidad { get; set; }
        public Entidad Entidad { get; set; }
        public long IDFuncion { get; set; }
        public string NombreFuncion { get; set; }
    }
}
