using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// No hay una entidad del tipo dado con el id buscado.
    /// </summary>
    [Serializable]
    public class EntityNotFoundException : BusinessException
    {
        public Type EntityType { get; private set; }

        public long EntityID { get; private set; }

        public EntityNotFoundException(Type entityType, long entityID)
            : base(string.Format("No se encontró {0} con ID {1}.", entityType.Name, entityID))
        {
            EntityType = entityType;
            EntityID = entityID;
        }
    }
}
