/*
 * Holds one fault record with a text, audit fields, an optional TipoFalla reference mirrored by a
 * nullable key, and a FallasSKUsEmpresa collection. Changing the collection runs
 * FixupFallasSKUsEmpresa, which points each added item at this record, starts tracking it and logs
 * the change; removed items are let go of only if they still point here. Setting TipoFalla copies
 * its key, or clears the key when set to null. Fixups are skipped during deserialization, and
 * tracking begins when it finishes.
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
    [KnownType(typeof(SKUEmpresaFalla))]
    public partial class FallaMercaderia : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFallaSKU; } }
        public static string StaticIDPropertyName { get { return "IDFallaSKU"; } }
        public string IDPropertyName { get { return "IDFallaSKU"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFallaSKU;
        /// <summary>
        /// A key change throws when tracking is on and the state is not Added, so a deserialized
        /// record keeps its ID.
        /// </summary>
        [DataMember] public long IDFallaSKU { get { return _iDFallaSKU; } set { if (_iDFallaSKU != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFallaSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFallaSKU = value; OnPropertyChanged("IDFallaSKU"); } } }
        private string _falla;
        /// <summary>
        /// The earlier text goes to RecordOriginalValue before it is replaced; an equal string does
        /// nothing.
        /// </summary>
        [DataMember] public string Falla { get { return _falla; } set { if (_falla != value) { ChangeTracker.RecordOriginalValue("Falla", _falla); _falla = value; OnPropertyChanged("Falla"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<SKUEmpresaFalla> _fallasSKUsEmpresa;
        [DataMember] public TrackableCollection<SKUEmpresaFalla> FallasSKUsEmpresa
        {
            // Created on first read and hooked to FixupFallasSKUsEmpresa, so items added to a
            // fresh object are linked back at once.
            get { if (_fallasSKUsEmpresa == null) { _fallasSKUsEmpresa = new TrackableCollection<SKUEmpresaFalla>(); _fallasSKUsEmpresa.CollectionChanged += FixupFallasSKUsEmpresa; } return _fallasSKUsEmpresa; }
            // While tracking is on, the collection can be replaced only with ManualPropertySet,
            // else it throws. The handler moves to the new collection so that later edits to it
            // are fixed up, and edits to the old one are not.
            set { if (!ReferenceEquals(_fallasSKUsEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_fallasSKUsEmpresa != null) _fallasSKUsEmpresa.CollectionChanged -= FixupFallasSKUsEmpresa; _fallasSKUsEmpresa = value; if (_fallasSKUsEmpresa != null) _fallasSKUsEmpresa.CollectionChanged += FixupFallasSKUsEmpresa; OnNavigationPropertyChanged("FallasSKUsEmpresa"); } }
        }

        private long? _iDTipoFalla;
        /// <summary>
        /// Comparing TipoFalla.IDTipoFalla with a long? counts null as different. Example:
        /// TipoFalla with IDTipoFalla 5 and the key set to null, or to 6, drops TipoFalla before
        /// the key changes.
        /// </summary>
        [DataMember] public long? IDTipoFalla { get { return _iDTipoFalla; } set { if (_iDTipoFalla != value) { ChangeTracker.RecordOriginalValue("IDTipoFalla", _iDTipoFalla); if (!IsDeserializing && TipoFalla != null && TipoFalla.IDTipoFalla != value) TipoFalla = null; _iDTipoFalla = value; OnPropertyChanged("IDTipoFalla"); } } }
        private TipoFalla _tipoFalla;
        /// <summary>
        /// With ManualPropertySet on, the field alone changes. Otherwise FixupTipoFalla runs, then
        /// PropertyChanged is raised without changing State.
        /// </summary>
        [DataMember] public TipoFalla TipoFalla { get { return _tipoFalla; } set { if (!ReferenceEquals(_tipoFalla, value)) { var previousValue = _tipoFalla; _tipoFalla = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoFalla(previousValue); OnNavigationPropertyChanged("TipoFalla"); } } } }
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
            // Lazily created so that setters and fixups never meet a null tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// Set only by the serialization callbacks below. It stops the fixups and the key-mismatch
        /// check while members arrive in arbitrary order.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Enables tracking only once every member is restored, so reading does not count as
        /// editing.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Clearing the collection goes through its change handler, and clearing TipoFalla goes
        /// through its setter, so each side is detached by the usual fixups.
        /// </summary>
        protected virtual void ClearNavigationProperties() { FallasSKUsEmpresa.Clear(); TipoFalla = null; }
        private void FixupFallasSKUsEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each new item is pointed at this record. If tracking is on, an untracked item starts
            // tracking first, then the addition is logged under "FallasSKUsEmpresa".
            if (e.NewItems != null) foreach (SKUEmpresaFalla item in e.NewItems) { item.FallaMercaderia = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("FallasSKUsEmpresa", item); } }
            // An item's back reference is cleared only while it still equals this record. An item
            // already moved to another record keeps its new owner, yet the removal is still logged
            // here.
            if (e.OldItems != null) foreach (SKUEmpresaFalla item in e.OldItems) { if (ReferenceEquals(item.FallaMercaderia, this)) item.FallaMercaderia = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("FallasSKUsEmpresa", item); }
        }
        private void FixupTipoFalla(TipoFalla previousValue)
        {
            if (IsDeserializing) return;
            // Because the key is nullable, clearing TipoFalla clears IDTipoFalla too. Example: a
            // TipoFalla with IDTipoFalla 5 sets the key to 5; setting TipoFalla to null then sets
            // the key to null.
            if (TipoFalla != null) { IDTipoFalla = TipoFalla.IDTipoFalla; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoFalla = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // When the reference returns to the one already held under "TipoFalla", that entry
                // is removed and the change vanishes; otherwise the previous TipoFalla is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoFalla") && ReferenceEquals(ChangeTracker.OriginalValues["TipoFalla"], TipoFalla)) ChangeTracker.OriginalValues.Remove("TipoFalla");
                else ChangeTracker.RecordOriginalValue("TipoFalla", previousValue);
                // The newly linked TipoFalla starts tracking too.
                if (TipoFalla != null && !TipoFalla.ChangeTracker.ChangeTrackingEnabled) TipoFalla.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new, empty list each time, so no unique constraint is reported.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
