using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Reflection;

namespace MileLio.Entities.Utils
{
    public class SelfReferencesTracking
    {
        public string EntitySetName;   
        public EntityObject NewEntityObject;
        public EntityKey OriginalKeys;   
    }
    public static class EntityObjectExtension
    {
        /// <summary>
        /// Static and never cleared, so every clone ever made stays registered and is shared by all
        /// threads; self-references may resolve to a copy from an earlier call.
        /// </summary>
        private static readonly List<SelfReferencesTracking> _tracking = new List<SelfReferencesTracking>();
        
        public static EntityObject Clone(this EntityObject entityObject)
        {
            // Needs a public parameterless constructor, otherwise GetConstructor returns null and
            // Invoke throws before anything is tracked.
            Object newEntityObject = entityObject.GetType().GetConstructor(new Type[0]).Invoke(new object[0]);
            // Registered before copying properties so a self-reference met further down the tree
            // can find this new copy.
            _tracking.Add(new SelfReferencesTracking
                              {
                                  EntitySetName = entityObject.EntityKey.EntitySetName,
                                  OriginalKeys = entityObject.EntityKey,
                                  NewEntityObject = (EntityObject) newEntityObject
                              });

            foreach (PropertyInfo myObjectProperty in entityObject.GetType().GetProperties())
            {
                try
                {
                    Object myPropertyValue = myObjectProperty.GetValue(entityObject, null);
                    PropertyInfo myProperty = myObjectProperty;
                    // Key properties are skipped, so the copy gets no key values and can be added
                    // as a new row.
                    if (entityObject.EntityKey.EntityKeyValues.Where(x => x.Key == myProperty.Name).Count() == 0
                        && myObjectProperty.PropertyType != typeof (EntityKey)
                        && myObjectProperty.PropertyType != typeof (EntityState)
                        && myObjectProperty.PropertyType != typeof (EntityReference<>))
                    {
                        if (myObjectProperty.GetCustomAttributes(typeof (EdmRelationshipNavigationPropertyAttribute),
                                                                 false).Count() == 1)
                        {
                            //Veo si es de la misma entidad(Propiedad para navegacion = autorreferencia)
                            //Ej: Item.Item2
                            if (myPropertyValue.GetType() == entityObject.GetType())
                            {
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
                                            // Stops at the first tracked copy whose key value
                                            // matches; with composite keys one matching key part
                                            // is enough.
                                            if (newEntityObjectRefrence != null) //Ya encontre el valor
                                                break;

                                            if (objMetaData.Key == metaData.Key && Equals(objMetaData.Value, metaData.Value))
                                            {
                                                newEntityObjectRefrence = obj.NewEntityObject;
                                            }
                                        }
                                    }
                                    // This runs once per tracked entry of the same set, so a later
                                    // entry with no match can overwrite an earlier match with
                                    // null.
                                    myObjectProperty.SetValue(newEntityObject, newEntityObjectRefrence, null);

                                }
                            }
                            else
                            {
                                // Only generic values whose type argument differs from the cloned
                                // type are copied here; collections are loaded from the database
                                // first if needed.
                                if (myPropertyValue.GetType().IsGenericType
                                    && myPropertyValue.GetType().GetGenericArguments().First().FullName.Equals(entityObject.GetType().FullName) 
                                    == false)
                                {
                                    var relatedEnd = (RelatedEnd)
                                                     myObjectProperty.GetValue(entityObject, null);
                                    if (!relatedEnd.IsLoaded)
                                        relatedEnd.Load();

                                    var newList =
                                        Activator.CreateInstance(
                                            typeof (EntityCollection<>).MakeGenericType(
                                                new[] {myObjectProperty.PropertyType.GetGenericArguments()[0]}));
                                    
                                    foreach (var o in relatedEnd)
                                    {
                                        // Each related child is cloned recursively, so the whole
                                        // loaded graph under this entity is copied.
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
                            // Plain scalar values are copied as is; reference-type values are
                            // shared with the original.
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
                    // Any failing property is logged and skipped, so the clone may be partial
                    // without the caller knowing.
                    Commons.Utils.LogHelper.LogUnhandledException(ex);
                }
            }

            return (EntityObject)newEntityObject;
        }
    }
}
