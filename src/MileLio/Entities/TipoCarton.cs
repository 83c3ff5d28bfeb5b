/*
 * Keeps a TipoCarton record with its audit fields and the Carton rows that refer to it, and
 * records each change in an ObjectChangeTracker. Scalar setters save the previous value before
 * writing, then OnPropertyChanged marks the entity Modified. Adding a Carton to Cartons makes
 * FixupCartons point its TipoCarton here and, with tracking on, log the addition; removing one
 * undoes the link. A move to Deleted empties Cartons, and the serialization callbacks hold fixups
 * off during a load and enable tracking afterwards.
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
    [DataContract(IsReference = true)]
    [KnownType(typeof(Carton))]
    public partial class TipoCarton : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDTipoCarton; } }
        public static string StaticIDPropertyName { get { return "IDTipoCarton"; } }
        public string IDPropertyName { get { return "IDTipoCarton"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDTipoCarton;
        /// <summary>
        /// Throws when tracking is on and the state is not Added; before tracking starts, or while
        /// Added, the key can be set freely. Equal values skip the check, so reassigning the
        /// current key never throws.
        /// </summary>
        [DataMember] public long IDTipoCarton { get { return _iDTipoCarton; } set { if (_iDTipoCarton != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDTipoCarton' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDTipoCarton = value; OnPropertyChanged("IDTipoCarton"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The previous value reaches RecordOriginalValue before the field changes; equal values
        /// skip both recording and notification.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<Carton> _cartons;
        [DataMember] public TrackableCollection<Carton> Cartons
        {
            // Lazy creation hooks FixupCartons immediately, so Cartons is never null and every
            // later change reaches the fixup.
            get { if (_cartons == null) { _cartons = new TrackableCollection<Carton>(); _cartons.CollectionChanged += FixupCartons; } return _cartons; }
            // Replacement throws while tracking is on unless ManualPropertySet is set. The handler
            // is moved to the new collection; items already in it raise no event, so they are not
            // linked back here by this assignment.
            set { if (!ReferenceEquals(_cartons, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cartons != null) _cartons.CollectionChanged -= FixupCartons; _cartons = value; if (_cartons != null) _cartons.CollectionChanged += FixupCartons; OnNavigationPropertyChanged("Cartons"); } }
        }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unsubscribes from the outgoing tracker and subscribes to the incoming one, so state
            // changes on a tracker read from a stream still reach this entity.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// While IsDeserializing is true FixupCartons returns immediately, so cartons placed by the
        /// serializer are not relinked or logged as additions.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking switches on only after the whole object is read, so changes from this point on
        /// are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Runs when the state moves to Deleted and empties Cartons.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Cartons.Clear(); }
        private void FixupCartons(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each new carton gets this as its TipoCarton; with tracking on, a carton not yet
            // tracked starts tracking and the addition is recorded under "Cartons".
            if (e.NewItems != null) foreach (Carton item in e.NewItems) { item.TipoCarton = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Cartons", item); } }
            // A removed carton's TipoCarton is nulled only if it still refers to this object, so a
            // carton already given another TipoCarton keeps it; the removal is recorded when
            // tracking is on.
            if (e.OldItems != null) foreach (Carton item in e.OldItems) { if (ReferenceEquals(item.TipoCarton, this)) item.TipoCarton = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Cartons", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list each time, so TipoCarton declares no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
