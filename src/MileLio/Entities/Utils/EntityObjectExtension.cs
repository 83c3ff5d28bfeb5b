/*
 * Deep-copies an Entity Framework EntityObject through reflection. Plain properties are assigned
 * from the source, and related collections are loaded and rebuilt from recursive clones of their
 * items. A thread-static list records each original key next to its new copy for one top-level
 * clone. A navigation property that points at an entity of the same type is then set to the copy
 * made during this clone rather than the original. A thread-static depth counter decides when that
 * list is created and when it is dropped.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Reflection;

namespace MileLio.Entities.Utils
{
    /// <summary>
    /// One entry for each object copied during a clone: the original's entity set and key, and the
    /// copy made from it. A later self-reference pointing at the same original uses it to find that
    /// copy.
    /// </summary>
    public class SelfReferencesTracking
    {
        public string EntitySetName;   
        public EntityObject NewEntityObject;
        public EntityKey OriginalKeys;   
    }
    public static class EntityObjectExtension
    {
        /// <summary>
        /// Per thread and renewed on each top-level call, so only copies made by the current clone
        /// are registered.
        /// </summary>
        [ThreadStatic]
        private static List<SelfReferencesTracking> _tracking;

        /// <summary>
        /// Nesting level of Clone calls on this thread. When it is 0, the next call is top-level
        /// and starts a fresh tracking list, and the list is dropped when the count returns to 0.
        /// </summary>
        [ThreadStatic]
        private static int _depth;
        
        /// <summary>
        /// Needs a public parameterless constructor on the runtime type and a non-null EntityKey on
        /// the source. Returns a new instance of the same runtime type.
        /// </summary>
        public static EntityObject Clone(this EntityObject entityObject)
        {
            Object newEntityObject = entityObject.GetType().GetConstructor(new Type[0]).Invoke(new object[0]);
            if (_depth == 0)
                _tracking = new List<SelfReferencesTracking>();
            // Registered before the properties are walked, so a nested clone whose self-reference
            // points back at this entity finds this copy.
            _tracking.Add(new SelfReferencesTracking
                              {
                                  EntitySetName = entityObject.EntityKey.EntitySetName,
                                  OriginalKeys = entityObject.EntityKey,
                                  NewEntityObject = (EntityObject) newEntityObject
                              });
            // Raised before any recursion so that nested calls reuse this same tracking list.
            _depth++;

            foreach (PropertyInfo myObjectProperty in entityObject.GetType().GetProperties())
            {
                // Each property is copied in its own try, so a failure is logged and leaves only
                // that property unset on the copy.
                try
                {
                    Object myPropertyValue = myObjectProperty.GetValue(entityObject, null);
                    PropertyInfo myProperty = myObjectProperty;
                    // Key properties are skipped, so the copy keeps whatever its constructor gives
                    // them. EntityKey and EntityState typed properties are skipped as well.
                    if (entityObject.EntityKey.EntityKeyValues.Where(x => x.Key == myProperty.Name).Count() == 0
                        && myObjectProperty.PropertyType != typeof (EntityKey)
                        && myObjectProperty.PropertyType != typeof (EntityState)
                        && myObjectProperty.PropertyType != typeof (EntityReference<>))
                    {
                        // Properties carrying the EDM navigation attribute go through the
                        // relationship branches; every other property is assigned directly below.
                        if (myObjectProperty.GetCustomAttributes(typeof (EdmRelationshipNavigationPropertyAttribute),
                                                                 false).Count() == 1)
                        {
                            //Veo si es de la misma entidad(Propiedad para navegacion = autorreferencia)
                            //Ej: Item.Item2
                            if (myPropertyValue.GetType() == entityObject.GetType())
                            {
                                // Same-type reference: searches tracking entries of the same
                                // entity set for an original key with a name and value pair that
                                // matches this entity's key. The copy found is assigned, or null
                                // if nothing matching was copied in this clone.
                                var selfRefrencedEntityObject =
                                    (EntityObject) myObjectProperty.GetValue(entityObject, null);
                                EntityObject newEntityObjectRefrence = null;
                                //Me fijo si la entidad existe en el arbol

                                foreach (var obj in from x in _tracking
                                                    where x.EntitySetName == selfRefrencedEntityObject.EntityKey.EntitySetName
                                                    select x)
                                {
                                    foreach (var metaData in selfRefrencedEntityObject.EntityKey.EntityKeyValues)
                                    {
                                        foreach (var objMetaData in obj.OriginalKeys.EntityKeyValues)
                                        {
                                            // Once a match is found, the remaining pairs are not
                                            // compared.
                                            if (newEntityObjectRefrence != null) //Ya encontre el valor
                                                break;

                                            if (objMetaData.Key == metaData.Key && Equals(objMetaData.Value, metaData.Value))
                                            {
                                                newEntityObjectRefrence = obj.NewEntityObject;
                                            }
                                        }
                                    }
                                    // Runs once for each tracking entry in the same set; after a
                                    // match, the later passes assign the same copy again.
                                    myObjectProperty.SetValue(newEntityObject, newEntityObjectRefrence, null);

                                }
                            }
                            else
                            {
                                // Only generic values whose first type argument differs from the
                                // entity's own type are rebuilt; any other value leaves the
                                // property unset.
                                if (myPropertyValue.GetType().IsGenericType
                                    && myPropertyValue.GetType().GetGenericArguments().First().FullName.Equals(entityObject.GetType().FullName) 
                                    == false)
                                {
                                    var relatedEnd = (RelatedEnd)
                                                     myObjectProperty.GetValue(entityObject, null);
                                    // Loads the related end through its context if needed, so all
                                    // related items can be enumerated.
                                    if (!relatedEnd.IsLoaded)
                                        relatedEnd.Load();

                                    // A new EntityCollection of the property's element type
                                    // receives a clone of each related item, and each clone shares
                                    // this clone's tracking list.
                                    var newList =
                                        Activator.CreateInstance(
                                            typeof (EntityCollection<>).MakeGenericType(
                                                new[] {myObjectProperty.PropertyType.GetGenericArguments()[0]}));
                                    
                                    foreach (var o in relatedEnd)
                                    {
                                        newList.GetType().GetMethod("Add").Invoke(newList,
                                                                                new object[]
                                                                                    {Clone((EntityObject) o)});
                                    }
                                    myObjectProperty.SetValue(newEntityObject, newList, null);
                                }
                            }
                        }
                        else
                        {
                            // Non-navigation properties get the source's value assigned as is.
                            myObjectProperty.SetValue(newEntityObject, myObjectProperty.GetValue(entityObject, null), null);
                        }
                    }
                }
                catch (InvalidCastException ex)
                {
                    // one-to-many navigation refrence
                    Commons.Utils.LogHelper.LogUnhandledException(ex);
                }
                catch (Exception ex)
                {
                    Commons.Utils.LogHelper.LogUnhandledException(ex);
                }
            }

            // Lowered on the way out, so the top-level call clears the list and the next top-level
            // clone on this thread starts fresh.
            _depth--;
            if (_depth == 0)
                _tracking = null;
            return (EntityObject)newEntityObject;
        }
    }
}
