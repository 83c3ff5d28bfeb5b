using MileLio.Commons.Interfaces;
using System;
using System.Diagnostics;

namespace MileLio.Commons.Utils
{
    /// <summary> Objeto que me sirve para representar un ID sin retornar explicitamente el objeto </summary>
    /// <typeparam name="T">Tipo de entidad para asegurar que estoy comparando manzanas con manzanas</typeparam>
    public class EntityID<T> where T : ISTEntity
    {
        public Int64 ID { get; set; }

        [DebuggerStepThrough]
        public EntityID(Int64 id)
        {
            ID = id;
        }

        [DebuggerStepThrough]
        public EntityID(ISTEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            ID = entity.ID;
        }

        /// <summary>The ID of a T with that key: (EntityID&lt;T&gt;)id.</summary>
        public static explicit operator EntityID<T>(Int64 id)
        {
            return new EntityID<T>(id);
        }

        /// <summary>
        /// Equal only to another EntityID of the same T with the same ID. IDs of different entity
        /// types never compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var entityID = (obj as EntityID<T>);

            if (entityID == null)
                return false;

            return this.ID == entityID.ID;
        }

        public override int GetHashCode()
        {
            if (ID == 0)
                return 0;

            // The ID is truncated to int, so different IDs may share a hash. Equals still tells
            // them apart.
            return (int)ID;
        }

        public override string ToString()
        {
            return typeof(T).Name + "[" + ID.ToString() + "]";
        }
    }
}
