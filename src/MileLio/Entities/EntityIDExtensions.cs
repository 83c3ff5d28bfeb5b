/*
 * Extension shortcuts that wrap either a raw long key or an entity in a new EntityID<T>, for any
 * ISTEntity type.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>EntityID of a key value or of an entity.</summary>
    public static class EntityIDExtensions
    {
        public static EntityID<T> CreateEntityID<T>(this long id) where T : ISTEntity
        {
            return new EntityID<T>(id);
        }

        public static EntityID<T> CreateEntityID<T>(this T entity) where T : ISTEntity
        {
            return new EntityID<T>(entity);
        }
    }
}
