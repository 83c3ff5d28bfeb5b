using System;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Entidad con datos de auditoría, completados por el contexto al guardar.
    /// </summary>
    public interface ISTAuditableEntity
    {
        long UsrCreacion { get; set; }
        DateTime FechaCreacion { get; set; }
        long? UsrModificacion { get; set; }
        DateTime? FechaModificacion { get; set; }
    }
}
