/*
 * Links one MovimientoStock to one UnidadFisica as a change-tracked, serializable entity whose
 * foreign keys and navigation references are kept in step. Assigning a navigation runs its Fixup
 * method, which moves this object from the old parent's collection to the new one, copies the
 * parent's key into the matching ID field and, while tracking is on, records the previous
 * reference as an original value. Assigning a foreign key that no longer matches the loaded parent
 * drops that reference first. Scalar setters record the old value in the lazily created
 * ChangeTracker before OnPropertyChanged marks the entity Modified, and fixups are skipped while
 * IsDeserializing is set.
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
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(UnidadFisica))]
    public partial class MoviminetoStockUF : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDMoviminetoStockUF; } }
        /// <summary>
        /// Must stay equal to IDPropertyName and to the real key property's name, because these
        /// plain strings are not checked by the compiler.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDMoviminetoStockUF"; } }
        public string IDPropertyName { get { return "IDMoviminetoStockUF"; } }
        /// <summary>
        /// Reports a single-column key, matching the one long key field below.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDMoviminetoStockUF;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; for any other
        /// tracked state a different value throws. Unlike the other setters it records no original
        /// value, and assigning the current value does nothing, so it neither throws nor raises an
        /// event.
        /// </summary>
        [DataMember] public long IDMoviminetoStockUF { get { return _iDMoviminetoStockUF; } set { if (_iDMoviminetoStockUF != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDMoviminetoStockUF' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDMoviminetoStockUF = value; OnPropertyChanged("IDMoviminetoStockUF"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Audit fields follow the common scalar pattern: compare, record the old value under the
        /// property's name, store, then call OnPropertyChanged; equal assignments do nothing.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDMovimientoStock;
        /// <summary>
        /// Outside deserialization, a loaded MovimientoStock whose own ID differs from the new
        /// value is set to null before the field changes, which runs FixupMovimientoStock and takes
        /// this row out of that movement's UnidadesFisicas. For example, with
        /// MovimientoStock.IDMovimientoStock = 5, assigning 7 drops the reference, while assigning
        /// 5 keeps it.
        /// </summary>
        [DataMember] public long IDMovimientoStock { get { return _iDMovimientoStock; } set { if (_iDMovimientoStock != value) { ChangeTracker.RecordOriginalValue("IDMovimientoStock", _iDMovimientoStock); if (!IsDeserializing && MovimientoStock != null && MovimientoStock.IDMovimientoStock != value) MovimientoStock = null; _iDMovimientoStock = value; OnPropertyChanged("IDMovimientoStock"); } } }
        private long _iDUnidadFisica;
        /// <summary>
        /// Same rule for IDUnidadFisica: a mismatching UnidadFisica is cleared first, so after this
        /// setter any remaining reference carries the new key.
        /// </summary>
        [DataMember] public long IDUnidadFisica { get { return _iDUnidadFisica; } set { if (_iDUnidadFisica != value) { ChangeTracker.RecordOriginalValue("IDUnidadFisica", _iDUnidadFisica); if (!IsDeserializing && UnidadFisica != null && UnidadFisica.IDUnidadFisica != value) UnidadFisica = null; _iDUnidadFisica = value; OnPropertyChanged("IDUnidadFisica"); } } }
        private MovimientoStock _movimientoStock;
        /// <summary>
        /// The field is written before the fixup so FixupMovimientoStock reads the new reference
        /// through the property. With ManualPropertySet on, only the field changes: no collection
        /// fixup, no original value and no event.
        /// </summary>
        [DataMember] public MovimientoStock MovimientoStock { get { return _movimientoStock; } set { if (!ReferenceEquals(_movimientoStock, value)) { var previousValue = _movimientoStock; _movimientoStock = value; if (!ChangeTracker.ManualPropertySet) { FixupMovimientoStock(previousValue); OnNavigationPropertyChanged("MovimientoStock"); } } } }
        private UnidadFisica _unidadFisica;
        /// <summary>
        /// Same pattern for UnidadFisica; its fixup keeps UnidadFisica.MoviminetosStock and
        /// IDUnidadFisica in step.
        /// </summary>
        [DataMember] public UnidadFisica UnidadFisica { get { return _unidadFisica; } set { if (!ReferenceEquals(_unidadFisica, value)) { var previousValue = _unidadFisica; _unidadFisica = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadFisica(previousValue); OnNavigationPropertyChanged("UnidadFisica"); } } } }
        /// <summary>
        /// Has the ObjectStateChanging handler signature: when the sender reports a move to
        /// Deleted, this entity is marked deleted too; any other new state is ignored.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        #region ChangeTracking
        /// <summary>
        /// Implemented explicitly, so handlers attach only through an INotifyPropertyChanged
        /// reference; scalar and navigation notifications both go out through _propertyChanged.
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
        /// Navigation changes raise the event but leave ChangeTracker.State alone; their history is
        /// kept in OriginalValues by the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and hooked to HandleObjectStateChanging, so every setter can
            // use ChangeTracker without a null check.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Replacing the tracker moves the state-change subscription from the old instance to
            // the new one; assigning null leaves the getter to build a fresh tracker on next
            // access.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// While IsDeserializing is set, the fixups and foreign-key setters skip their cross-object
        /// work; once the object is complete, tracking is switched on.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Goes through the navigation setters rather than the fields, so each null assignment runs
        /// its fixup and removes this row from the parent's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties() { MovimientoStock = null; UnidadFisica = null; }
        private void FixupMovimientoStock(MovimientoStock previousValue)
        {
            if (IsDeserializing) return;
            // Removes this row from the old movement's list only while it is still there.
            if (previousValue != null && previousValue.UnidadesFisicas.Contains(this)) previousValue.UnidadesFisicas.Remove(this);
            // Adds only when absent, so no duplicate entry appears, then copies the parent's key
            // through the IDMovimientoStock setter; because the IDs now match, that setter keeps
            // the reference.
            if (MovimientoStock != null) { if (!MovimientoStock.UnidadesFisicas.Contains(this)) MovimientoStock.UnidadesFisicas.Add(this); IDMovimientoStock = MovimientoStock.IDMovimientoStock; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original reference is the one just assigned, the change has been
                // undone and its entry is dropped; otherwise the previous reference is recorded.
                // Example: A to B records A, then B back to A finds A and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("MovimientoStock") && ReferenceEquals(ChangeTracker.OriginalValues["MovimientoStock"], MovimientoStock)) ChangeTracker.OriginalValues.Remove("MovimientoStock");
                else ChangeTracker.RecordOriginalValue("MovimientoStock", previousValue);
                // Calls StartTracking on a newly attached parent whose tracking is off.
                if (MovimientoStock != null && !MovimientoStock.ChangeTracker.ChangeTrackingEnabled) MovimientoStock.StartTracking();
            }
        }
        private void FixupUnidadFisica(UnidadFisica previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.MoviminetosStock.Contains(this)) previousValue.MoviminetosStock.Remove(this);
            // Mirror of the movement case: joins UnidadFisica.MoviminetosStock once and takes its
            // IDUnidadFisica.
            if (UnidadFisica != null) { if (!UnidadFisica.MoviminetosStock.Contains(this)) UnidadFisica.MoviminetosStock.Add(this); IDUnidadFisica = UnidadFisica.IDUnidadFisica; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo rule as for MovimientoStock, under the "UnidadFisica" entry.
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadFisica") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadFisica"], UnidadFisica)) ChangeTracker.OriginalValues.Remove("UnidadFisica");
                else ChangeTracker.RecordOriginalValue("UnidadFisica", previousValue);
                if (UnidadFisica != null && !UnidadFisica.ChangeTracker.ChangeTrackingEnabled) UnidadFisica.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Declares no unique constraints; each call returns a new empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension instead of reference identity.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
