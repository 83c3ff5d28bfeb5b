using MileLio.Commons.Utils;
using System.Collections.Generic;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Entidad self-tracking persistida por el contexto: su clave, su validación y sus claves únicas.
    /// </summary>
    public interface ISTEntity
    {
        long ID { get; }
        string IDPropertyName { get; }
        bool HasOnePropertyID { get; }

        /// <summary>Lanza una excepción de validación si la entidad no puede guardarse.</summary>
        void Validate();

        /// <summary>Propiedades que forman claves únicas (sin la clave primaria); null si no hay.</summary>
        List<UniqueConstraint> GetUniqueKeyProperties();
    }
}
