/*
 * Holds a shelf with a name, an Orden value, audit fields and a collection of DepositoUbicacion
 * items that point back to it through their Estante reference. Scalar setters record the old value
 * and move an Unchanged entity to Modified. The collection is created lazily with FixupUbicaciones
 * attached, and that handler sets or clears each item's Estante. The handler also starts tracking
 * on new items and records additions and removals. During deserialization the fixup is skipped,
 * and afterwards tracking is switched on.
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
    [KnownType(typeof(DepositoUbicacion))]
    public partial class DepositoEstante : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDepositoEstante; } }
        public static string StaticIDPropertyName { get { return "IDDepositoEstante"; } }
        public string IDPropertyName { get { return "IDDepositoEstante"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDDepositoEstante;
        /// <summary>
        /// The key can change only while the entity is untracked or Added; otherwise
        /// InvalidOperationException is thrown.
        /// </summary>
        [DataMember] public long IDDepositoEstante { get { return _iDDepositoEstante; } set { if (_iDDepositoEstante != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDepositoEstante' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDepositoEstante = value; OnPropertyChanged("IDDepositoEstante"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<DepositoUbicacion> _ubicaciones;
        [DataMember] public TrackableCollection<DepositoUbicacion> Ubicaciones
        {
            // Created on first read with FixupUbicaciones attached, so even an empty shelf's
            // collection keeps items linked.
            get { if (_ubicaciones == null) { _ubicaciones = new TrackableCollection<DepositoUbicacion>(); _ubicaciones.CollectionChanged += FixupUbicaciones; } return _ubicaciones; }
            // Throws if the whole collection is swapped while tracking is on and ManualPropertySet
            // is off. A permitted swap moves the handler, but items already in the new collection
            // get no fixup.
            set { if (!ReferenceEquals(_ubicaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_ubicaciones != null) _ubicaciones.CollectionChanged -= FixupUbicaciones; _ubicaciones = value; if (_ubicaciones != null) _ubicaciones.CollectionChanged += FixupUbicaciones; OnNavigationPropertyChanged("Ubicaciones"); } }
        }

        private int _orden;
        /// <summary>
        /// Tracked like the other scalars; no range or uniqueness is checked here.
        /// </summary>
        [DataMember] public int Orden { get { return _orden; } set { if (_orden != value) { ChangeTracker.RecordOriginalValue("Orden", _orden); _orden = value; OnPropertyChanged("Orden"); } } }
        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted states survive a scalar change; any other state becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazy creation ties the new tracker to HandleObjectStateChanging, so a move to
            // Deleted empties Ubicaciones.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Ends the deserialization window and enables tracking for later edits.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The only reference here is the collection, so clearing it is the whole release.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Ubicaciones.Clear(); }
        private void FixupUbicaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added location gets Estante set to this. With tracking on, an untracked
            // location is started and the addition is recorded under "Ubicaciones".
            if (e.NewItems != null) foreach (DepositoUbicacion item in e.NewItems) { item.Estante = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Ubicaciones", item); } }
            // Estante is cleared only if it still points to this shelf, so a location moved to
            // another shelf keeps it. The removal is recorded when tracking is on.
            if (e.OldItems != null) foreach (DepositoUbicacion item in e.OldItems) { if (ReferenceEquals(item.Estante, this)) item.Estante = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Ubicaciones", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A fresh empty list on every call, so no unique constraints are declared for shelves.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
