using System;

namespace MileLio.Entities
{
    public static class ObjectWithChangeTrackerExtensions
    {
        /// <summary>
        /// Mark an entity as deleted.
        /// </summary>
        /// <typeparam name="T">Entity type that implements IObjectWithChangeTracker.</typeparam>
        /// <param name="trackingItem">Reference to tracking item.</param>
        /// <returns>Reference to tracking item.</returns>
        public static T MarkAsDeleted<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            // Tracking is enabled first because the State setter ignores assignments while
            // tracking is off. The same order holds in every Mark method.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            // The tracker raises ObjectStateChanging before storing Deleted. That detaches the
            // entity's navigation properties and cascades Deleted to any entities hooked to it.
            trackingItem.ChangeTracker.State = ObjectState.Deleted;

            return trackingItem;
        }

        /// <summary>
        /// Mark an entity as added.
        /// </summary>
        /// <typeparam name="T">Entity type that implements IObjectWithChangeTracker.</typeparam>
        /// <param name="trackingItem">Reference to tracking item.</param>
        /// <returns>Reference to tracking item.</returns>
        public static T MarkAsAdded<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            // Added makes RecordOriginalValue store nothing from now on.
            trackingItem.ChangeTracker.State = ObjectState.Added;

            return trackingItem;
        }

        /// <summary>
        /// Mark an entity as modified.
        /// </summary>
        /// <typeparam name="T">Entity type that implements IObjectWithChangeTracker.</typeparam>
        /// <param name="trackingItem">Reference to tracking item.</param>
        /// <returns>Reference to tracking item.</returns>
        public static T MarkAsModified<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Modified;

            return trackingItem;
        }

        /// <summary>
        /// Mark an entity as unchanged.
        /// </summary>
        /// <typeparam name="T">Entity type that implements IObjectWithChangeTracker.</typeparam>
        /// <param name="trackingItem">Reference to tracking item.</param>
        /// <returns>Reference to tracking item.</returns>
        public static T MarkAsUnchanged<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Unchanged;

            return trackingItem;
        }

        /// <summary>
        /// Enable change tracking for this item.
        /// </summary>
        /// <param name="trackingItem">Reference to tracking item.</param>
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Stop change tracking.
        /// </summary>
        /// <param name="trackingItem">Reference to tracking item.</param>
        public static void StopTracking(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            // The current state is kept. Later state assignments and original values are ignored
            // until tracking is enabled again.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = false;
        }

        /// <summary>
        /// Mark the tracking item as unchanged, clear original values, and reset object and navigation property collection changes.
        /// </summary>
        /// <param name="trackingItem">Reference to tracking item.</param>
        public static void AcceptChanges(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }

            // Besides resetting the state and logs, this also turns tracking on.
            trackingItem.ChangeTracker.AcceptChanges();
        }
    }
}
