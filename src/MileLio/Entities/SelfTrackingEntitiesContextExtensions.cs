using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// Moves the changes recorded by the self-tracking entities of a graph into an ObjectContext,
    /// so SaveChanges writes them.
    /// </summary>
    public static class SelfTrackingEntitiesContextExtensions
    {
        /// <summary>
        /// Name of the entity set that holds the entity's type (or its nearest mapped base type).
        /// </summary>
        public static string GetEntitySetName(this ISTEntity entity, ObjectContext context)
        {
            return entity.GetType().Name.GetEntitySetName(context);
        }

        /// <summary>
        /// Name of the entity set of the container that holds the named entity type or one of its
        /// base types; null when the type is not in the model.
        /// </summary>
        public static string GetEntitySetName(this string entityTypeName, ObjectContext context)
        {
            EntityContainer container = context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, DataSpace.CSpace);
            EdmType type = context.MetadataWorkspace.GetItems<EntityType>(DataSpace.CSpace).FirstOrDefault(t => t.Name == entityTypeName);
            for (; type != null; type = type.BaseType)
            {
                EntitySetBase set = container.BaseEntitySets.FirstOrDefault(s => s.ElementType == type);
                if (set != null)
                    return set.Name;
            }
            return null;
        }

        /// <summary>
        /// Keeps in the tracker's ExtendedProperties the keys of the references that are not based
        /// on a foreign key property, so they survive while the related entity is not loaded.
        /// </summary>
        public static void StoreReferenceKeyValues(this ObjectContext context, IObjectWithChangeTracker entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            RelationshipManager manager;
            if (!context.ObjectStateManager.TryGetRelationshipManager(entity, out manager))
                return;
            foreach (EntityReference reference in manager.GetAllRelatedEnds().OfType<EntityReference>())
            {
                if (!IsForeignKey(reference) && reference.EntityKey != null)
                    entity.ChangeTracker.ExtendedProperties[ReferenceKeyName(reference)] = reference.EntityKey;
            }
        }

        /// <summary>
        /// Attaches the graph of the entity to the context and gives every entity, and every
        /// relationship that is not a foreign key, the state its change tracker recorded.
        /// </summary>
        public static void ApplyChanges<TEntity>(this ObjectContext context, string entitySetName, TEntity entity) where TEntity : IObjectWithChangeTracker
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (entity == null)
                throw new ArgumentNullException("entity");

            context.MetadataWorkspace.LoadFromAssembly(entity.GetType().Assembly);
            List<IObjectWithChangeTracker> graph = new List<IObjectWithChangeTracker>();
            Collect(context, entity, graph, new HashSet<object>(new ReferenceComparer()));

            ObjectStateEntry entry;
            HashSet<object> tracked = new HashSet<object>(new ReferenceComparer());
            foreach (IObjectWithChangeTracker item in graph)
            {
                if (context.ObjectStateManager.TryGetObjectStateEntry(item, out entry))
                {
                    tracked.Add(item);
                    continue;
                }
                string setName = ReferenceEquals(item, entity) ? entitySetName : item.GetType().Name.GetEntitySetName(context);
                if (setName != null)
                    context.AddObject(setName, item);
            }

            // Deletions last, so their dependents already hold their own states.
            foreach (IObjectWithChangeTracker item in graph.OrderBy(x => x.ChangeTracker.State == ObjectState.Deleted ? 1 : 0))
            {
                if (!context.ObjectStateManager.TryGetObjectStateEntry(item, out entry))
                    continue;
                ObjectState state = item.ChangeTracker.State;
                // An entity this context has already inserted (applied again before the caller
                // accepts its changes) keeps its stored state.
                if (state == ObjectState.Added && entry.State != EntityState.Added && !entry.EntityKey.IsTemporary)
                    continue;
                // Likewise one it has already updated (or loaded): SaveChanges detects its later changes itself.
                if (state == ObjectState.Modified && entry.State == EntityState.Unchanged && tracked.Contains(item))
                    continue;
                if (state == ObjectState.Added)
                {
                    if (entry.State != EntityState.Added)
                        context.ObjectStateManager.ChangeObjectState(item, EntityState.Added);
                    continue;
                }
                if (entry.State != EntityState.Unchanged)
                    context.ObjectStateManager.ChangeObjectState(item, EntityState.Unchanged);
                if (state == ObjectState.Modified)
                    context.ObjectStateManager.ChangeObjectState(item, EntityState.Modified);
                if (state != ObjectState.Unchanged)
                    ApplyOriginalValues(entry, item);
                RestoreReferenceKeys(context, item);
                if (state == ObjectState.Deleted)
                    context.ObjectStateManager.ChangeObjectState(item, EntityState.Deleted);
            }

            foreach (IObjectWithChangeTracker item in graph)
                ApplyRelationshipChanges(context, item, tracked);
        }

        private static void Collect(ObjectContext context, IObjectWithChangeTracker entity, List<IObjectWithChangeTracker> graph, HashSet<object> visited)
        {
            if (!visited.Add(entity))
                return;
            graph.Add(entity);
            List<object> related = new List<object>();
            foreach (NavigationProperty navigation in NavigationProperties(context, entity.GetType()))
            {
                object value = entity.GetType().GetProperty(navigation.Name).GetValue(entity, null);
                if (value is IEnumerable)
                    related.AddRange(((IEnumerable)value).Cast<object>());
                else if (value != null)
                    related.Add(value);
            }
            // Items taken out of a collection (deleted lines) are no longer reachable otherwise.
            foreach (ObjectList removed in entity.ChangeTracker.ObjectsRemovedFromCollectionProperties.Values)
                related.AddRange(removed);
            foreach (IObjectWithChangeTracker item in related.OfType<IObjectWithChangeTracker>())
                Collect(context, item, graph, visited);
        }

        private static IEnumerable<NavigationProperty> NavigationProperties(ObjectContext context, Type clrType)
        {
            EntityType type;
            if (!context.MetadataWorkspace.TryGetItem<EntityType>(clrType.FullName, DataSpace.OSpace, out type))
                return Enumerable.Empty<NavigationProperty>();
            // The conceptual type tells which associations have foreign key properties.
            return ((EntityType)context.MetadataWorkspace.GetEdmSpaceType(type)).NavigationProperties;
        }

        /// <summary>
        /// Gives the entry the scalar values the entity had when it was loaded, so concurrency
        /// checks compare against them.
        /// </summary>
        private static void ApplyOriginalValues(ObjectStateEntry entry, IObjectWithChangeTracker entity)
        {
            if (entity.ChangeTracker.OriginalValues.Count == 0)
                return;
            OriginalValueRecord original = entry.GetUpdatableOriginalValues();
            HashSet<string> names = new HashSet<string>(entry.CurrentValues.DataRecordInfo.FieldMetadata.Select(f => f.FieldType.Name));
            foreach (KeyValuePair<string, object> value in entity.ChangeTracker.OriginalValues)
            {
                if (names.Contains(value.Key) && !(value.Value is IObjectWithChangeTracker) && !entry.EntityKey.EntityKeyValues.Any(k => k.Key == value.Key))
                    original.SetValue(original.GetOrdinal(value.Key), value.Value ?? DBNull.Value);
            }
        }

        private static void RestoreReferenceKeys(ObjectContext context, IObjectWithChangeTracker entity)
        {
            RelationshipManager manager;
            if (entity.ChangeTracker.ExtendedProperties.Count == 0 || !context.ObjectStateManager.TryGetRelationshipManager(entity, out manager))
                return;
            object key;
            foreach (EntityReference reference in manager.GetAllRelatedEnds().OfType<EntityReference>())
            {
                if (!IsForeignKey(reference) && reference.EntityKey == null && entity.ChangeTracker.ExtendedProperties.TryGetValue(ReferenceKeyName(reference), out key))
                    reference.EntityKey = (EntityKey)key;
            }
        }

        /// <summary>
        /// Relationships without a foreign key property are saved by state: those logged as added
        /// stay Added, those logged as removed become Deleted, and the rest between stored entities
        /// are Unchanged.
        /// </summary>
        private static void ApplyRelationshipChanges(ObjectContext context, IObjectWithChangeTracker entity, HashSet<object> tracked)
        {
            ObjectStateEntry entry;
            if (!context.ObjectStateManager.TryGetObjectStateEntry(entity, out entry) || entry.State == EntityState.Deleted)
                return;
            ObjectChangeTracker tracker = entity.ChangeTracker;
            foreach (NavigationProperty navigation in NavigationProperties(context, entity.GetType()))
            {
                if (IsForeignKey(navigation))
                    continue;
                if (navigation.ToEndMember.RelationshipMultiplicity != RelationshipMultiplicity.Many)
                {
                    // A reference without a foreign key, between stored entities and not changed, is Unchanged.
                    object value = entity.GetType().GetProperty(navigation.Name).GetValue(entity, null);
                    ObjectStateEntry other;
                    if (value != null && entry.State != EntityState.Added && !tracker.OriginalValues.ContainsKey(navigation.Name)
                        && context.ObjectStateManager.TryGetObjectStateEntry(value, out other) && other.State != EntityState.Added && other.State != EntityState.Deleted)
                        context.ObjectStateManager.ChangeRelationshipState(entity, value, navigation.Name, EntityState.Unchanged);
                    continue;
                }
                ObjectList added;
                tracker.ObjectsAddedToCollectionProperties.TryGetValue(navigation.Name, out added);
                IEnumerable items = (IEnumerable)entity.GetType().GetProperty(navigation.Name).GetValue(entity, null) ?? new object[0];
                foreach (object item in items)
                {
                    ObjectStateEntry target;
                    if (!context.ObjectStateManager.TryGetObjectStateEntry(item, out target) || target.State == EntityState.Deleted)
                        continue;
                    bool isNew = entry.State == EntityState.Added || target.State == EntityState.Added || (added != null && added.Contains(item)) || AddedByOtherEnd(context, navigation, item, entity);
                    // A logged link this context already holds unchanged (saved by an earlier pass,
                    // applied again before the caller accepts its changes) keeps its stored state.
                    if (isNew && entry.State != EntityState.Added && target.State != EntityState.Added && HoldsLinkUnchanged(context, navigation, entry, target))
                        continue;
                    context.ObjectStateManager.ChangeRelationshipState(entity, item, navigation.Name, isNew ? EntityState.Added : EntityState.Unchanged);
                }
                ObjectList removed;
                if (entry.State != EntityState.Added && tracker.ObjectsRemovedFromCollectionProperties.TryGetValue(navigation.Name, out removed))
                {
                    foreach (object item in removed)
                    {
                        ObjectStateEntry target;
                        // A logged removal between entities this context already held, whose link it no longer
                        // holds, was deleted by an earlier pass (applied again before the caller accepts its changes).
                        if (context.ObjectStateManager.TryGetObjectStateEntry(item, out target) && target.State != EntityState.Added
                            && !(tracked.Contains(entity) && tracked.Contains(item) && !HoldsLinkUnchanged(context, navigation, entry, target)))
                            context.ObjectStateManager.ChangeRelationshipState(entity, item, navigation.Name, EntityState.Deleted);
                    }
                }
            }
        }

        private static bool HoldsLinkUnchanged(ObjectContext context, NavigationProperty navigation, ObjectStateEntry entry, ObjectStateEntry target)
        {
            return context.ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged).Any(r => r.IsRelationship && r.EntitySet.ElementType == navigation.RelationshipType
                && entry.EntityKey.Equals(r.CurrentValues[navigation.FromEndMember.Name]) && target.EntityKey.Equals(r.CurrentValues[navigation.ToEndMember.Name]));
        }

        // A link of two collections may have been logged as added by the other end only (Sucursal.PlanesPagos.Add(plan)).
        private static bool AddedByOtherEnd(ObjectContext context, NavigationProperty navigation, object item, object entity)
        {
            NavigationProperty inverse = NavigationProperties(context, item.GetType()).FirstOrDefault(n => n.RelationshipType == navigation.RelationshipType && n.FromEndMember == navigation.ToEndMember);
            ObjectList added;
            return inverse != null && ((IObjectWithChangeTracker)item).ChangeTracker.ObjectsAddedToCollectionProperties.TryGetValue(inverse.Name, out added) && added.Contains(entity);
        }

        private static bool IsForeignKey(NavigationProperty navigation)
        {
            return ((AssociationType)navigation.RelationshipType).IsForeignKey;
        }

        private static bool IsForeignKey(RelatedEnd end)
        {
            return ((AssociationType)end.RelationshipSet.ElementType).IsForeignKey;
        }

        private static string ReferenceKeyName(RelatedEnd end)
        {
            return end.RelationshipName + "." + end.TargetRoleName;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
            int IEqualityComparer<object>.GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
