/*
 * Keeps one record with audit fields and a link to a VendedorMayorista, stored both as
 * IDVendedorMayorista and as the VendedorMayorista reference. Setting the reference runs
 * FixupVendedorMayorista, which moves this entity from the old target's Cuotas collection to the
 * new one's, copies the target's key into the ID and records the old reference; writing a
 * disagreeing ID drops the reference. HandleCascadeDelete marks this entity deleted when handed a
 * Deleted transition, and a move to Deleted through its own tracker clears the reference.
 * Deserialization bypasses the syncing and enables tracking when done.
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
    [KnownType(typeof(VendedorMayorista))]
    public partial class CuotaVendedorMayorista : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDCuotaVendedorMayorista; } }
        public static string StaticIDPropertyName { get { return "IDCuotaVendedorMayorista"; } }
        public string IDPropertyName { get { return "IDCuotaVendedorMayorista"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCuotaVendedorMayorista;
        /// <summary>
        /// Fixed once tracked unless Added; a same-value write returns before the check, so it
        /// never throws.
        /// </summary>
        [DataMember] public long IDCuotaVendedorMayorista { get { return _iDCuotaVendedorMayorista; } set { if (_iDCuotaVendedorMayorista != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDCuotaVendedorMayorista' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDCuotaVendedorMayorista = value; OnPropertyChanged("IDCuotaVendedorMayorista"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDVendedorMayorista;
        /// <summary>
        /// Order matters: the old ID is recorded before a mismatching reference is dropped. With a
        /// VendedorMayorista of key 4 attached, writing 8 nulls the reference, which through the
        /// fixup takes this entity out of that target's Cuotas.
        /// </summary>
        [DataMember] public long IDVendedorMayorista { get { return _iDVendedorMayorista; } set { if (_iDVendedorMayorista != value) { ChangeTracker.RecordOriginalValue("IDVendedorMayorista", _iDVendedorMayorista); if (!IsDeserializing && VendedorMayorista != null && VendedorMayorista.IDVendedorMayorista != value) VendedorMayorista = null; _iDVendedorMayorista = value; OnPropertyChanged("IDVendedorMayorista"); } } }
        private VendedorMayorista _vendedorMayorista;
        /// <summary>
        /// ManualPropertySet suppresses the fixup and notification entirely, so with it on, Cuotas
        /// and IDVendedorMayorista are not brought in step with the new reference.
        /// </summary>
        [DataMember] public VendedorMayorista VendedorMayorista { get { return _vendedorMayorista; } set { if (!ReferenceEquals(_vendedorMayorista, value)) { var previousValue = _vendedorMayorista; _vendedorMayorista = value; if (!ChangeTracker.ManualPropertySet) { FixupVendedorMayorista(previousValue); OnNavigationPropertyChanged("VendedorMayorista"); } } } }
        /// <summary>
        /// When handed a transition to Deleted, calls MarkAsDeleted on this entity; other states
        /// are ignored. Its signature matches the ObjectStateChanging event, so it can be attached
        /// to another tracker to carry a delete over to this entity.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The state change ignores ChangeTrackingEnabled, so even an untracked entity moves
            // from Unchanged to Modified on a scalar write.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Each tracker built here gets the handler once, so a move to Deleted clears the
            // VendedorMayorista reference.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling through the setter lets the fixup take this entity out of the previous target's
        /// Cuotas and record the old reference.
        /// </summary>
        protected virtual void ClearNavigationProperties() { VendedorMayorista = null; }
        private void FixupVendedorMayorista(VendedorMayorista previousValue)
        {
            // Skipped while deserializing, so both the collection and IDVendedorMayorista keep the
            // values just read.
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Cuotas.Contains(this)) previousValue.Cuotas.Remove(this);
            // Adding only when absent keeps Cuotas free of duplicates; the ID copy passes through
            // the ID setter without clearing the reference, since the keys match.
            if (VendedorMayorista != null) { if (!VendedorMayorista.Cuotas.Contains(this)) VendedorMayorista.Cuotas.Add(this); IDVendedorMayorista = VendedorMayorista.IDVendedorMayorista; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the one held as original removes the entry, so A
                // to B to A leaves none; otherwise previousValue is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("VendedorMayorista") && ReferenceEquals(ChangeTracker.OriginalValues["VendedorMayorista"], VendedorMayorista)) ChangeTracker.OriginalValues.Remove("VendedorMayorista");
                else ChangeTracker.RecordOriginalValue("VendedorMayorista", previousValue);
                // Starts tracking on a newly linked target that isn't tracked yet.
                if (VendedorMayorista != null && !VendedorMayorista.ChangeTracker.ChangeTrackingEnabled) VendedorMayorista.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality via IsEntityEqual must stay consistent with the ID-based hash.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
