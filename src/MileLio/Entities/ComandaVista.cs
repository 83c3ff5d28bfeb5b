/*
 * Holds one entity keyed by IDFactura, with a nullable WSTransID, that tracks its own changes.
 * Each property setter checks for a real change, then calls OnPropertyChanged, which moves the
 * shared ChangeTracker's state and raises PropertyChanged. The ChangeTracker is created on first
 * access and subscribed so that a Deleted transition clears navigations. Deserialization callbacks
 * set IsDeserializing around the load and turn tracking on once it ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    // The order (comanda) view row of a sale, keyed by its invoice; WSTransID is the web-service transaction of the order, null until confirmed.
    [DataContract(IsReference = true)]
    public partial class ComandaVista : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFactura; } }
        public static string StaticIDPropertyName { get { return "IDFactura"; } }
        public string IDPropertyName { get { return "IDFactura"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFactura;
        /// <summary>
        /// Assigning the current value does nothing; a different value throws once tracking is
        /// enabled and the state is anything other than Added, so keys are set before tracking or
        /// while new. No original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFactura' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFactura = value; OnPropertyChanged("IDFactura"); } } }
        private long? _wSTransID;
        /// <summary>
        /// The old value goes to RecordOriginalValue before being overwritten, so going from null
        /// to 5 records null.
        /// </summary>
        [DataMember] public long? WSTransID { get { return _wSTransID; } set { if (_wSTransID != value) { ChangeTracker.RecordOriginalValue("WSTransID", _wSTransID); _wSTransID = value; OnPropertyChanged("WSTransID"); } } }

        #region ChangeTracking
        /// <summary>
        /// The event is exposed only through the interface, so subscribers must cast to
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Unlike scalar changes, this raises the event without touching the tracked state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Any first read, including from a setter, creates the tracker and hooks the handler.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The old tracker is unhooked first, so its later state changes no longer clear
            // navigations; assigning null lets the getter create a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// If no tracker was deserialized, this call creates one before enabling tracking.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        protected virtual void ClearNavigationProperties() { }
        #endregion

        /// <summary>
        /// Performs no checks.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Returns an empty list, declaring no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
