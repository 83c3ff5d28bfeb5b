/*
 * Holds a change-tracked record with audit fields, a foreign key IDProveedor with its Proveedor
 * navigation, and a HojasRuta collection whose items point back through Transporte. Key and
 * navigation are kept in step from both sides: setting Proveedor runs FixupProveedor, which moves
 * this transport between providers' Transportes collections and copies the key, while setting
 * IDProveedor to a different key drops a loaded Proveedor. Collection edits go through
 * FixupHojasRuta. Entering the Deleted state clears both navigations, and both handlers are
 * suspended while deserializing.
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
    [KnownType(typeof(HojaRuta))]
    [KnownType(typeof(Proveedor))]
    public partial class Transporte : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDTransporte; } }
        public static string StaticIDPropertyName { get { return "IDTransporte"; } }
        public string IDPropertyName { get { return "IDTransporte"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDTransporte;
        /// <summary>
        /// Changing the key throws while tracking is on unless the entity is Added; no original
        /// value is kept for it.
        /// </summary>
        [DataMember] public long IDTransporte { get { return _iDTransporte; } set { if (_iDTransporte != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDTransporte' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDTransporte = value; OnPropertyChanged("IDTransporte"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDProveedor;
        /// <summary>
        /// The old key is recorded first. If a loaded Proveedor has a different key it is dropped,
        /// which through FixupProveedor removes this transport from that provider's Transportes.
        /// Example: Proveedor has IDProveedor 3; setting 5 sets Proveedor to null, then stores 5,
        /// while setting 3 again is skipped by the equality check. The drop is off during
        /// deserialization, so the key and the navigation can be read in either order.
        /// </summary>
        [DataMember] public long IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private TrackableCollection<HojaRuta> _hojasRuta;
        [DataMember] public TrackableCollection<HojaRuta> HojasRuta
        {
            get { if (_hojasRuta == null) { _hojasRuta = new TrackableCollection<HojaRuta>(); _hojasRuta.CollectionChanged += FixupHojasRuta; } return _hojasRuta; }
            // Replacing the whole collection is refused under tracking unless ManualPropertySet is
            // on; the handler moves to the new collection, whose existing items get no
            // back-reference update.
            set { if (!ReferenceEquals(_hojasRuta, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_hojasRuta != null) _hojasRuta.CollectionChanged -= FixupHojasRuta; _hojasRuta = value; if (_hojasRuta != null) _hojasRuta.CollectionChanged += FixupHojasRuta; OnNavigationPropertyChanged("HojasRuta"); } }
        }
        private Proveedor _proveedor;
        /// <summary>
        /// With ManualPropertySet on, only the field changes: no FixupProveedor, no recorded
        /// original and no notification. Otherwise FixupProveedor runs with the previous value
        /// before listeners are told. Assigning the same instance again is a no-op because of the
        /// reference check.
        /// </summary>
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }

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
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Setting Proveedor to null here goes through FixupProveedor, so the transport also leaves
        /// the old provider's Transportes, and the old provider is recorded as original when
        /// tracking is on.
        /// </summary>
        protected virtual void ClearNavigationProperties() { HojasRuta.Clear(); Proveedor = null; }
        private void FixupHojasRuta(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped during deserialization, so items read from the stream are not re-pointed or
            // recorded.
            if (IsDeserializing) return;
            // Each added HojaRuta gets this transport as its Transporte; under tracking an
            // untracked item is started before the addition is recorded.
            if (e.NewItems != null) foreach (HojaRuta item in e.NewItems) { item.Transporte = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("HojasRuta", item); } }
            // Only an item still pointing at this transport is cleared, so one already moved to
            // another transport keeps it; the removal is recorded when tracking is on.
            if (e.OldItems != null) foreach (HojaRuta item in e.OldItems) { if (ReferenceEquals(item.Transporte, this)) item.Transporte = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("HojasRuta", item); }
        }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // The Contains checks here and below keep a repeated run for the same pair from
            // removing or adding twice.
            if (previousValue != null && previousValue.Transportes.Contains(this)) previousValue.Transportes.Remove(this);
            // The key is copied from the new provider; the IDProveedor setter then sees equal keys
            // and keeps the navigation. Example: assigning a provider with IDProveedor 8 sets
            // IDProveedor to 8. Assigning null leaves the key unchanged.
            if (Proveedor != null) { if (!Proveedor.Transportes.Contains(this)) Proveedor.Transportes.Add(this); IDProveedor = Proveedor.IDProveedor; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original provider is the one now assigned, the change has been
                // undone and the entry is removed; otherwise the previous provider is recorded.
                // Example: A replaced by B records A, then assigning A again removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                // A provider attached to a tracked transport starts tracking too if it was not
                // already.
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
