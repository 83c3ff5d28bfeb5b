using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Holds the entity's state, the first original value of each changed property, and logs of
    /// items added to or removed from collection navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        /// <summary>
        /// New trackers start Added with tracking off, so RecordOriginalValue stores nothing for
        /// new entities.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
        private bool _isDeserializing = false;
        private OriginalValuesDictionary _originalValues;
        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();

        public bool Temp = false;

        public bool ManualPropertySet { get; set; }

        /// <summary>
        /// This event will be called before an object state is changed and will contain
        /// the new state that the entity will enter when this method succeeds.
        /// </summary>
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        /// <summary>
        /// Called before the object state is changed, notifies interested parties that we are about to transtion
        /// to a new state.
        /// </summary>
        /// <param name="newState"></param>
        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            if (ObjectStateChanging != null)
            {
                ObjectStateChanging(this, new ObjectStateChangingEventArgs() { NewState = newState });
            }
        }

        /// <summary>
        /// The state that this object is in. By default all objects start in the added state.
        /// </summary>
        [DataMember]
        public ObjectState State
        {
            get
            {
                return _objectState;
            }
            set
            {
                // Assignments are silently ignored unless deserializing or tracking is on.
                // Handlers run before the field changes, so they still see the old state.
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }

        /// <summary>
        /// Not a data member, so the flag is false after deserialization until the entity's
        /// OnDeserialized handler turns it on.
        /// </summary>
        private bool _changeTrackingEnabled = false;
        /// <summary>
        /// Indicates whether or not change tracking is enabled. By default it is disabled until
        /// the object is constructed and materialized.
        /// </summary>
        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set { _changeTrackingEnabled = value; }
        }

        /// <summary>
        /// Objects removed from navigation properties that are a collection. Primarily used by Graph Diff
        /// </summary>
        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get
            {
                if (_objectsRemovedFromCollections == null)
                {
                    _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
                }
                return _objectsRemovedFromCollections;
            }
        }

        /// <summary>
        /// Original Values prior to change.
        /// </summary>
        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get
            {
                if (_originalValues == null)
                {
                    _originalValues = new OriginalValuesDictionary();
                }
                return _originalValues;
            }
        }

        private ExtendedPropertiesDictionary _extendedProperties;
        /// <summary>
        /// Extended property info, which can be used by Graph Diff for storing related information.
        /// </summary>
        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get
            {
                if (_extendedProperties == null)
                {
                    _extendedProperties = new ExtendedPropertiesDictionary();
                }
                return _extendedProperties;
            }
        }

        /// <summary>
        /// Objects added to navigation properties that are a collection. Primarily used by Graph Diff.
        /// </summary>
        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get
            {
                if (_objectsAddedToCollections == null)
                {
                    _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
                }
                return _objectsAddedToCollections;
            }
        }

        #region WCF Serialization Event Handlers
        /// <summary>
        /// Called by WCF prior to deserializing this instance.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // Lets the State setter accept the serialized value while tracking is still off.
            _isDeserializing = true;
        }

        /// <summary>
        /// Called by WCF after deserialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            _isDeserializing = false;
        }
        #endregion

        /// <summary>
        /// Accept changes, meaning transition the state to unchanged, clear original values, clear collection property changed logs, and
        /// enable change tracking.
        /// </summary>
        public void AcceptChanges()
        {
            // Handlers are notified, but the field is written directly, so Unchanged is stored
            // even when tracking was off.
            OnObjectStateChanging(ObjectState.Unchanged);
            OriginalValues.Clear();
            this.ObjectsAddedToCollectionProperties.Clear();
            this.ObjectsRemovedFromCollectionProperties.Clear();
            ChangeTrackingEnabled = true;
            _objectState = ObjectState.Unchanged;
        }

        /// <summary>
        /// Record the original value of a changing property (only the first change is stored).
        /// </summary>
        /// <param name="propertyName">Name of the scalar or reference property.</param>
        /// <param name="value">Original value before change.</param>
        internal void RecordOriginalValue(string propertyName, object value)
        {
            // Only the first change per property is kept. Nothing is recorded while tracking is
            // off or while the entity is Added.
            if (_changeTrackingEnabled && _objectState != ObjectState.Added && !OriginalValues.ContainsKey(propertyName))
            {
                OriginalValues[propertyName] = value;
            }
        }

        /// <summary>
        /// Record the addition of an object to a collection navigation property.
        /// </summary>
        /// <param name="propertyName">Name of the collection navigation property.</param>
        /// <param name="value">Object added.</param>
        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                // An add cancels a pending removal of the same item. Removing X and then adding X
                // leaves both logs empty for that property.
                if (this.ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName) &&
                    this.ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    // Because the HandleCascadeDelete event handler doesn't know the difference between
                    // an object that was deleted and and object that was added and then removed, we need
                    // to check here to ensure proper tracking occurs.
                    this.ObjectsRemovedFromCollectionProperties[propertyName].Remove(value);
                    // An empty list is dropped, so a missing key means "no pending change".
                    if (this.ObjectsRemovedFromCollectionProperties[propertyName].Count == 0)
                    {
                        this.ObjectsRemovedFromCollectionProperties.Remove(propertyName);
                    }
                }
                else
                {
                    if (!this.ObjectsAddedToCollectionProperties.ContainsKey(propertyName))
                    {
                        this.ObjectsAddedToCollectionProperties[propertyName] = new ObjectList();
                        this.ObjectsAddedToCollectionProperties[propertyName].Add(value);
                    }
                    else
                    {
                        this.ObjectsAddedToCollectionProperties[propertyName].Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Record the removal of an object from a collection navigation property.
        /// </summary>
        /// <param name="propertyName">Name of collection navigation property.</param>
        /// <param name="value">Object removed.</param>
        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                // A removal cancels a pending addition of the same item. An item added and then
                // removed leaves no trace.
                if (this.ObjectsAddedToCollectionProperties.ContainsKey(propertyName) &&
                    this.ObjectsAddedToCollectionProperties[propertyName].Contains(value))
                {
                    // Because the HandleCascadeDelete event handler doesn't know the difference between
                    // an object that was deleted and and object that was added and then removed, we need
                    // to check here to ensure proper tracking occurs.
                    this.ObjectsAddedToCollectionProperties[propertyName].Remove(value);
                    if (this.ObjectsAddedToCollectionProperties[propertyName].Count == 0)
                    {
                        this.ObjectsAddedToCollectionProperties.Remove(propertyName);
                    }
                }
                else
                {
                    if (!this.ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName))
                    {
                        this.ObjectsRemovedFromCollectionProperties[propertyName] = new ObjectList();
                        this.ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                    }
                    else if (!this.ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                    {
                        this.ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                    }
                }
            }
        }
    }
}
