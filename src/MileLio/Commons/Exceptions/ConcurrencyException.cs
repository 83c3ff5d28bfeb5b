/*
 * Builds the conflict message from one template that names the entity type. The two shorter
 * constructors feed the one taking a name, and that one falls back to "la entidad" on null. The
 * type is always ERROR, the base default.
 */
using System;
using MileLio.Commons.Interfaces;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// Otro usuario modificó los datos que se intentaban guardar (conflicto de concurrencia optimista).
    /// </summary>
    [Serializable]
    public class ConcurrencyException : BusinessException
    {
        const string MENSAJE = "Los datos de {0} fueron modificados por otro usuario. Vuelva a cargarlos e intente nuevamente.";

        public ConcurrencyException(Exception innerException)
            : this("la entidad", innerException) { }

        /// <summary>
        /// The runtime class name is used, so an entity of class Cliente gives "Los datos de
        /// Cliente fueron modificados...".
        /// </summary>
        public ConcurrencyException(ISTEntity entity, Exception innerException)
            : this(entity == null ? "la entidad" : entity.GetType().Name, innerException) { }

        public ConcurrencyException(string entityTypeName, Exception innerException)
            : base(string.Format(MENSAJE, entityTypeName ?? "la entidad"), innerException) { }
    }
}
