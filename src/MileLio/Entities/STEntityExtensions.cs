using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    public static class STEntityExtensions
    {
        /// <summary>
        /// Pone el seguimiento en una propiedad que es un ISTEntity que se sabe que puede ser nulo
        /// </summary>
        /// <param name="entity"></param>
        public static void StartNulleableTracking(this ISTEntity entity)
        {
            // A null entity is ignored, so optional navigation properties can be passed without
            // checking first.
            if (entity != null)
                (entity as IObjectWithChangeTracker).StartTracking();
        }

        /// <summary>
        /// Quita el seguimiento en una propiedad que es un ISTEntity que se sabe que puede ser nulo
        /// </summary>
        /// <param name="entity"></param>
        public static void StopNulleableTracking(this ISTEntity entity)
        {
            if (entity != null)
                (entity as IObjectWithChangeTracker).StopTracking();
        }

        /// <summary>
        /// Pone el seguimiento en una colección (entities)
        /// </summary>
        /// <param name="collection">La colección de entities</param>
        public static void StartCollectionTrackings<T>(this IEnumerable<T> collection) where T : ISTEntity
        {
            // ToList takes a snapshot first, so starting tracking cannot disturb the enumeration
            // of the source collection.
            if (collection != null)
                collection.ToList().ForEach(x => { x.StartNulleableTracking(); });
        }

        /// <summary>
        /// Quita el seguimiento en una colección (entities)
        /// </summary>
        /// <param name="collection">La colección de entities</param>
        public static void StopCollectionTrackings<T>(this IEnumerable<T> collection) where T : ISTEntity
        {
            if (collection != null)
                collection.ToList().ForEach(x => { x.StopNulleableTracking(); });
        }

        /// <summary>
        /// Pone el seguimiento a los selectores especificados
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity">La entidad propietaria de la propiedad</param>
        /// <param name="selectors">Selectores con expresiones lambda</param>
        public static void StartTrackings<TEntity>(this TEntity entity, params Expression<Func<TEntity, Object>>[] selectors) where TEntity : ISTEntity
        {
            // A null entity or null selector array does nothing, and the entity itself is not
            // tracked either in that case.
            if ((selectors != null) && (entity != null))
            {
                (entity as IObjectWithChangeTracker).StartTracking();

                foreach (var selector in selectors)
                {
                    // Body.ToString() of a lambda like x => x.Prop gives "x.Prop"; dropping the
                    // parameter name and the following dot leaves "Prop".
                    var selectorBody = selector.Body.ToString().Substring(selector.Parameters[0].Name.Length + 1);
                    // Any remaining dot means a nested path such as Parent.Child, which
                    // GetProperty cannot resolve by name, so it is rejected instead of failing
                    // later.
                    if (selectorBody.IndexOf(".") != -1)
                        throw new ErrorDeProgramacionException("No se puede llamar a StartTrackings con expresiones indirectas");
                    // GetProperty returns null for an unknown name, which throws here; a null
                    // property value matches neither branch below and is skipped.
                    var instancePropertySelector = entity.GetType().GetProperty(selectorBody).GetValue(entity, null);
                    // The ISTEntity test must come first, otherwise an entity that is also
                    // enumerable would be walked as a collection instead of tracked itself.
                    if (instancePropertySelector is ISTEntity)
                        (instancePropertySelector as IObjectWithChangeTracker).StartTracking();
                    else if (instancePropertySelector is IEnumerable)
                        foreach (var objValue in (instancePropertySelector as IEnumerable))
                            (objValue as IObjectWithChangeTracker).StartTracking();
                }
            }
        }

        /// <summary>
        /// Quita el seguimiento a los selectores especificados
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity">La entidad propietaria de la propiedad</param>
        /// <param name="selectors">Selectores con expresiones lambda</param>
        public static void StopTrackings<TEntity>(this TEntity entity, params Expression<Func<TEntity, Object>>[] selectors) where TEntity : ISTEntity
        {
            if ((selectors != null)&&(entity!=null))
            {
                (entity as IObjectWithChangeTracker).StopTracking();

                foreach (var selector in selectors)
                {
                    // Same rule as in StartTrackings: "x.Prop" becomes
                    // "Prop".
                    var selectorBody = selector.Body.ToString().Substring(selector.Parameters[0].Name.Length + 1);
                    if (selectorBody.IndexOf(".") != -1)
                        throw new ErrorDeProgramacionException("No se puede llamar a StopTrackings con expresiones indirectas");
                    var instancePropertySelector = entity.GetType().GetProperty(selectorBody).GetValue(entity, null);
                    if (instancePropertySelector is ISTEntity)
                        (instancePropertySelector as IObjectWithChangeTracker).StopTracking();
                    else if (instancePropertySelector is IEnumerable)
                        foreach (var objValue in (instancePropertySelector as IEnumerable))
                            (objValue as IObjectWithChangeTracker).StopTracking();
                }
            }
        }

        public static bool IsEntityEqual(this ISTEntity o1, Object o2)
        {
            // This type test also returns false when o2 is null, so the null check below never
            // decides the result.
            if (!(o2 is ISTEntity))
                return false;
            if (o2 == null || o1.GetType() != o2.GetType())
                return false;

            var idO1 = o1.ID;
            var idO2 = (o2 as ISTEntity).ID;
            // Si la entidad es nueva (id <= 0)
            if (idO1 <= 0)
                return (o1 == o2);

            // Saved entities of the same runtime type are equal by ID, even when they are
            // different instances.
            return idO1 == idO2;
        }

        /// <summary>
        /// Compara dos entities por los campos primitivos que no se pueden modificar según el parámetro
        /// </summary>
        /// <param name="originalEntity">Entity está en bd</param>
        /// <param name="editedEntity">Entity sobre la que hay modificaciones</param>
        /// <param name="properties">propiedades modificables o de solo lectura según el parámetro modificable</param>
        /// <param name="modificable">Si las propiedades(properties) se pueden modificar o son solo para leer</param>
        /// <returns></returns>
        private static bool CompareTwoEntitiesByGivenPrimitiveFields(ISTEntity originalEntity, ISTEntity editedEntity, string[] properties, bool modificable)
        {
            if ((originalEntity != null) && (editedEntity != null))
            {
                foreach (PropertyInfo prop in editedEntity.GetType().GetProperties())
                {
                    // Only primitive types are compared, so string, decimal, DateTime and nullable
                    // properties are never checked; RowVersion is excluded by name.
                    if ((prop.PropertyType.IsPrimitive) && (prop.Name != "RowVersion")) // No miro el RowVersion              
                        if ((modificable && !properties.Contains(prop.Name)) || ((!modificable) && (properties.Contains(prop.Name))))
                        {
                            var valuePropEditedEntity = prop.GetValue(editedEntity, null);
                            var valuePropOriginalEntitiy = prop.GetValue(originalEntity, null);

                            // Both null counts as equal; only one null counts as different.
                            if ((valuePropEditedEntity != null) && (valuePropOriginalEntitiy != null))
                            {
                                if (!valuePropEditedEntity.Equals(valuePropOriginalEntitiy))
                                    return false;
                            }
                            else if ((valuePropEditedEntity != null) || (valuePropOriginalEntitiy != null))
                                return false;
                        }
                }
                // True means no checked field differs between the two entities.
                return true;
            }

            // A null on either side is reported as a mismatch, not as equal.
            return false;
        }

        /// <summary>
        /// Compara dos entities por los campos primitivos que no están entre los editables especificados en el parámetro
        /// </summary>
        /// <param name="original">Entity está en bd</param >
        /// <param name="edited">Entity sobre la que hay modificaciones</param>
        /// <param name="modificableProperties">propiedades que se pueden modificar</param>
        /// <returns></returns>
        public static bool CompareTwoEntitiesByGivenEditablePrimitiveFields(ISTEntity original, ISTEntity edited, string[] modificableProperties)
        {
            return CompareTwoEntitiesByGivenPrimitiveFields(original, edited, modificableProperties, true);
        }


        /// <summary>
        /// Compara dos entities por los campos primitivos readonly especificados en el parámetro
        /// </summary>
        /// <param name="original">Entity está en bd</param >
        /// <param name="edited">Entity sobre la que hay modificaciones</param>
        /// <param name="readonlyProperties">propiedades que son solo para leer</param>
        /// <returns></returns>
        public static bool CompareTwoEntitiesByGivenReadonlyPrimitiveFields(ISTEntity original, ISTEntity edited, string[] readonlyProperties)
        {
            return CompareTwoEntitiesByGivenPrimitiveFields(original, edited, readonlyProperties, false);
        }

        /// <summary>
        /// Devuelve si la entidad es nueva (no está dada de alta aún en base de datos)
        /// </summary>
        /// <param name="entity">La entidad a mirar</param>
        /// <returns>true si la entidad es nueva</returns>
        public static bool IsNewEntity(this ISTEntity entity)
        {
            // Zero and negative IDs both count as not yet stored in the database.
            return (entity.ID <= 0);
        }

        /// <summary>
        /// Devuelve el nombre de la propiedad static que hace de clave
        /// </summary>
        /// <param name="entityType">Tipo de la entidad a mirar</param>
        /// <returns>El nombre de la propiedad que es la clave</returns>
        public static string GetStaticEntityIDPropertyName(this Type entityType)
        {
            var baseType = entityType;
            // Walks up to the class just below object, so the static property must be declared on
            // the root entity class; an interface or object itself passed in would break this
            // loop.
            while (baseType.BaseType != typeof(object))
                baseType = baseType.BaseType;

            var piStaticProperty = baseType.GetProperty("StaticIDPropertyName");
            if (piStaticProperty == null)
                throw new ErrorDeProgramacionException("La entidad " + entityType.Name + " no tiene la propiedad 'StaticIDPropertyName' porque no tiene una única clave.");
            // Static property, so no instance is needed; a non-string value comes back as null.
            return (piStaticProperty.GetValue(null, null) as string);
        }
    }
}
