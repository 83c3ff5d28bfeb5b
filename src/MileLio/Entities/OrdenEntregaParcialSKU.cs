/*
 * Holds one SKU line of a partial delivery as a self-tracking data-contract entity, with the same
 * scalar, key and navigation patterns as OrdenEntregaParcial. Scalar setters record originals and
 * mark the line Modified. The SKUEmpresa reference sets IDSKUEmpresa through FixupSKUEmpresa.
 * UnidadesFisicas is a lazily created TrackableCollection whose changes are mirrored into each
 * unit's EntregasParcialesOrden. Deserialization suspends the fixups and then enables tracking.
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
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(UnidadFisica))]
    public partial class OrdenEntregaParcialSKU : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDOrdenEntregaParcialSKU; } }
        public static string StaticIDPropertyName { get { return "IDOrdenEntregaParcialSKU"; } }
        public string IDPropertyName { get { return "IDOrdenEntregaParcialSKU"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDOrdenEntregaParcialSKU;
        /// <summary>
        /// Once tracking is on, the key may change only in the Added state. This is why CopyTo
        /// assigns it before adding a new line to a tracked delivery. For example, a tracked
        /// Unchanged line with key 40 throws when set to 41.
        /// </summary>
        [DataMember] public long IDOrdenEntregaParcialSKU { get { return _iDOrdenEntregaParcialSKU; } set { if (_iDOrdenEntregaParcialSKU != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDOrdenEntregaParcialSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDOrdenEntregaParcialSKU = value; OnPropertyChanged("IDOrdenEntregaParcialSKU"); } } }
        private double _cantEntregada;
        /// <summary>
        /// The quantities are doubles compared with !=, so only an exact difference counts as a
        /// change, and setting an equal value does nothing.
        /// </summary>
        [DataMember] public double CantEntregada { get { return _cantEntregada; } set { if (_cantEntregada != value) { ChangeTracker.RecordOriginalValue("CantEntregada", _cantEntregada); _cantEntregada = value; OnPropertyChanged("CantEntregada"); } } }
        private double _cantEstimada;
        [DataMember] public double CantEstimada { get { return _cantEstimada; } set { if (_cantEstimada != value) { ChangeTracker.RecordOriginalValue("CantEstimada", _cantEstimada); _cantEstimada = value; OnPropertyChanged("CantEstimada"); } } }
        private long _iDEntregaParcial;
        /// <summary>
        /// IDEntregaParcial is a plain scalar here: no navigation in this class is kept in step
        /// with it, and OrdenEntregaParcial.CopyTo does not write it.
        /// </summary>
        [DataMember] public long IDEntregaParcial { get { return _iDEntregaParcial; } set { if (_iDEntregaParcial != value) { ChangeTracker.RecordOriginalValue("IDEntregaParcial", _iDEntregaParcial); _iDEntregaParcial = value; OnPropertyChanged("IDEntregaParcial"); } } }
        private long _iDSKUEmpresa;
        /// <summary>
        /// With SKUEmpresa for SKU 3 loaded, setting IDSKUEmpresa to 8 first drops the reference
        /// and then stores 8. During deserialization the reference is kept. Setting 3 again, as
        /// FixupSKUEmpresa does, changes nothing.
        /// </summary>
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value) SKUEmpresa = null; _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private SKUEmpresa _sKUEmpresa;
        /// <summary>
        /// Compared by reference. The previous value feeds FixupSKUEmpresa, and both the fixup and
        /// the notification are skipped while ManualPropertySet is on.
        /// </summary>
        [DataMember] public SKUEmpresa SKUEmpresa { get { return _sKUEmpresa; } set { if (!ReferenceEquals(_sKUEmpresa, value)) { var previousValue = _sKUEmpresa; _sKUEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupSKUEmpresa(previousValue); OnNavigationPropertyChanged("SKUEmpresa"); } } } }
        private TrackableCollection<UnidadFisica> _unidadesFisicas;
        [DataMember] public TrackableCollection<UnidadFisica> UnidadesFisicas
        {
            // Created on first read and wired to FixupUnidadesFisicas, so adds and removes always
            // reach the handler.
            get { if (_unidadesFisicas == null) { _unidadesFisicas = new TrackableCollection<UnidadFisica>(); _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas; } return _unidadesFisicas; }
            // Replacing the collection is refused while tracking is on unless ManualPropertySet is
            // set. Items already in the new collection do not go through the handler.
            set { if (!ReferenceEquals(_unidadesFisicas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_unidadesFisicas != null) _unidadesFisicas.CollectionChanged -= FixupUnidadesFisicas; _unidadesFisicas = value; if (_unidadesFisicas != null) _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas; OnNavigationPropertyChanged("UnidadesFisicas"); } }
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
            // Same lazy tracker creation and event subscription as in OrdenEntregaParcial.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The subscription moves with the tracker, so a tracker assigned by deserialization
            // still drives the delete handling.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled after each deserialized line, so later edits are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Deleting the line nulls SKUEmpresa through its setter and empties UnidadesFisicas with
        /// Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() { SKUEmpresa = null; UnidadesFisicas.Clear(); }
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // Only the key is copied from the new SKUEmpresa. No inverse collection on SKUEmpresa
            // is updated here, and setting the reference to null keeps IDSKUEmpresa.
            if (SKUEmpresa != null) { IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting back the reference recorded as original removes the entry, which undoes
                // the change; any other change records the replaced reference.
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa)) ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                else ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) SKUEmpresa.StartTracking();
            }
        }
        private void FixupUnidadesFisicas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Units and lines link both ways. Each added unit gets this line in its
            // EntregasParcialesOrden unless the line is already there, and this happens even with
            // tracking off. With tracking on, the unit starts tracking and the addition is
            // recorded.
            if (e.NewItems != null) foreach (UnidadFisica item in e.NewItems) { if (!item.EntregasParcialesOrden.Contains(this)) item.EntregasParcialesOrden.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("UnidadesFisicas", item); } }
            // A removed unit drops this line from its EntregasParcialesOrden if present. The
            // removal is recorded only while tracking is on.
            if (e.OldItems != null) foreach (UnidadFisica item in e.OldItems) { if (item.EntregasParcialesOrden.Contains(this)) item.EntregasParcialesOrden.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesFisicas", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list is returned on each call.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
