using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Reflection;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    public static class IDsHelper
    {
        /// <summary>
        /// Nullable ID helpers: -1 and 0 serve as "no ID" sentinels for code that needs a non-null
        /// long.
        /// </summary>
        public static long Menos1IfNull(this long? value) {
            return (value == null) ? -1 : (long)value;
        }
        public static long CeroIfNull(this long? value) {
            return (value == null) ? 0 : (long)value;
        }

        public static long IdOrMenos1IfNull(this ISTEntity entity) {
            if (entity == null)
                return -1;
            return entity.ID;
        }

        public static long? IdOrNull(this ISTEntity entity) {
            if (entity == null)
                return null;
            return entity.ID;
        }

        /// <summary>
        /// Treats both null and the -1 sentinel as no reference.
        /// </summary>
        public static bool IsNullOrMenos1(this long? id) {
            if (id == null)
                return true;
            if (id == -1)
                return true;
            return false;
        }


        /// <summary>
        /// Retorna el ID de una entidad referenciada por una propiedad. La entidad debe tener una propiedad que 
        /// tenga un nombre similar de la propiedad + ID.
        /// Si la entidad debe tener siempre ts un ID != NULL, debe usarse este método, como en:
        /// long idTasaIVA = entity.ReferenceId(e => e.TasaIVA) sin necesidad de hacer entity.TasaIVAID.ToNewID().
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static long ReferenceID<T, T2>(this T entity, Expression<Func<T, T2>> property)
            where T: ISTEntity
            where T2: ISTEntity {
            // Same lookup as ReferenceNulleableID, but a missing ID is a programming error here,
            // not a valid result.
            var result = ReferenceNulleableID(entity, property);
            if (result == null)
                throw new ErrorDeProgramacionException("Se llamo a ReferenceID en " + property.ParamAsString() + ", y el resultado es null. (para ids nulleables usar el ReferenceNulleableID).");
            return (long)result;
        }



        /// <summary>
        /// Retorna el ID de una entidad referenciada por una propiedad. La entidad debe tener una propiedad que 
        /// tenga un nombre similar de la propiedad + ID.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static long? ReferenceNulleableID<T, T2>(this T entity, Expression<Func<T, T2>> property)
            where T: ISTEntity
            where T2: ISTEntity
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            // A null property expression returns null instead of throwing, unlike a null entity.
            if (property == null)
                return null;

            var propertyString = property.ParamAsString();
            // Only direct properties are allowed, because the name is looked up as one property on
            // the entity's own type.
            if (propertyString.IndexOf(".") != -1)
                throw new ErrorDeProgramacionException("No se puede llamar al método ReferenceID<T> con propiedades indirectas");

            // A loaded reference wins; its ID is read directly. Reading the property throws if the
            // expression names no property of that type.
            var maybeReferenceEntity = entity.GetType().GetProperty(propertyString).GetValue(entity, null) as ISTEntity;
            if (maybeReferenceEntity != null)
                return maybeReferenceEntity.ID;

            // When the reference is not loaded, falls back to a property named "ID" plus the
            // reference name, e.g. IDTasaIVA for TasaIVA.
            var maybeReferenceIDProperty = entity.GetType().GetProperty("ID" + propertyString);
            if (maybeReferenceIDProperty != null) {
                var value = maybeReferenceIDProperty.GetValue(entity, null);
                if (value == null)
                    return null;
                // Converted to long so int and long ID properties both work.
                return Convert.ToInt64(value);
            }


            //método fallido "hasta el fondo de todo"
            throw new ErrorDeProgramacionException(
                string.Format("Se pidió el ReferenceID a la entidad {0} de la propiedad {1}, pero la entidad no tiene una propiedad ID{1}.",
                    entity.GetType().Name,
                    propertyString));
        }

        /// <summary>
        /// Null entities give a null EntityID instead of throwing.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static EntityID<T> GetEntityID<T>(this T entity)
            where T: ISTEntity {

            if (entity == null)
                return null;
            return new EntityID<T>(entity);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static long? GetIDOrNull<T>(this EntityID<T> id)
            where T: ISTEntity {
            if (id == null)
                return null;
            return id.ID;
        }
        [System.Diagnostics.DebuggerStepThrough]
        public static long GetIDOrMenos1IfNull<T>(this EntityID<T> id)
            where T: ISTEntity {
            if (id == null)
                return -1;
            return id.ID;
        }


        /// <summary>
        /// Builds a typed ID for the referenced entity, or null when it has none; errors from the
        /// lookup still propagate.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static EntityID<TResult> GetReferenceEntityID<T, TResult>(this T entity, Expression<Func<T, TResult>> property)
            where T: ISTEntity
            where TResult: ISTEntity {
            var id = ReferenceNulleableID(entity, property);
            if (id != null)
                return new EntityID<TResult>((long)id);
            return null;
        }

    }
}
