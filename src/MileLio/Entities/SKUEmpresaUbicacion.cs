/*
 * Holds a Cantidad value with the keys of an SKU-company record and a deposit location, plus audit
 * fields, as a self-tracking entity that logs its own edits for a later save. Each scalar setter
 * records the old value in the ChangeTracker, then raises PropertyChanged through
 * OnPropertyChanged, which also moves the tracked state. The Ubicacion reference and the
 * IDUbicacion key are kept in step both ways: setting the reference copies its key and joins its
 * SKUsEmpresa collection, and setting a different key drops the reference. Deserialization
 * suspends this fixup, and tracking is turned on once it ends.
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
    public partial class SKUEmpresaUbicacion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSKUEmpresaUbicacion; } }
        public static string StaticIDPropertyName { get { return "IDSKUEmpresaUbicacion"; } }
        public string IDPropertyName { get { return "IDSKUEmpresaUbicacion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDSKUEmpresaUbicacion;
        /// <summary>
        /// The key setter records no original value, and while tracking is on it takes a new value
        /// only in the Added state: a tracked Unchanged entity with key 5 throws when set to 6, but
        /// a new one can take its stored key.
        /// </summary>
        [DataMember] public long IDSKUEmpresaUbicacion { get { return _iDSKUEmpresaUbicacion; } set { if (_iDSKUEmpresaUbicacion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSKUEmpresaUbicacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSKUEmpresaUbicacion = value; OnPropertyChanged("IDSKUEmpresaUbicacion"); } } }
        private double _cantidad;
        /// <summary>
        /// Every scalar setter keeps this order: an equal value returns at once with no event or
        /// state change; otherwise the old value is recorded before the field is assigned.
        /// </summary>
        [DataMember] public double Cantidad { get { return _cantidad; } set { if (_cantidad != value) { ChangeTracker.RecordOriginalValue("Cantidad", _cantidad); _cantidad = value; OnPropertyChanged("Cantidad"); } } }
        private long _iDSKUEmpresa;
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDUbicacion;
        /// <summary>
        /// A key that differs from the loaded Ubicacion's own key drops the reference: with
        /// IDDepositoUbicacion 7, setting IDUbicacion to 9 nulls Ubicacion, whose fixup takes this
        /// entity out of that location's SKUsEmpresa. During deserialization members can arrive in
        /// any order, so the check is skipped.
        /// </summary>
        [DataMember] public long IDUbicacion { get { return _iDUbicacion; } set { if (_iDUbicacion != value) { ChangeTracker.RecordOriginalValue("IDUbicacion", _iDUbicacion); if (!IsDeserializing && Ubicacion != null && Ubicacion.IDDepositoUbicacion != value) Ubicacion = null; _iDUbicacion = value; OnPropertyChanged("IDUbicacion"); } } }
        private DepositoUbicacion _ubicacion;
        /// <summary>
        /// Compared by reference, not Equals; while ManualPropertySet is on, only the field
        /// changes, with no fixup, no original value and no event.
        /// </summary>
        [DataMember] public DepositoUbicacion Ubicacion { get { return _ubicacion; } set { if (!ReferenceEquals(_ubicacion, value)) { var previousValue = _ubicacion; _ubicacion = value; if (!ChangeTracker.ManualPropertySet) { FixupUbicacion(previousValue); OnNavigationPropertyChanged("Ubicacion"); } } } }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises the event without touching the state; a navigation change reaches Modified only
        /// through the key setter that FixupUbicacion calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and subscribed once, so a move to Deleted reaches
            // HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The old tracker is unsubscribed first so its later state changes no longer clear
            // this entity's navigations; after null, the next read builds a new tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Goes through the setter, so the fixup also takes this entity out of the old location's
        /// collection.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Ubicacion = null; }
        private void FixupUbicacion(DepositoUbicacion previousValue)
        {
            if (IsDeserializing) return;
            // The Contains checks keep duplicates out of the collection and skip removing an
            // absent item.
            if (previousValue != null && previousValue.SKUsEmpresa.Contains(this)) previousValue.SKUsEmpresa.Remove(this);
            // IDUbicacion goes through its setter; the key now matches Ubicacion, so the reference
            // is kept while the key change is recorded.
            if (Ubicacion != null) { if (!Ubicacion.SKUsEmpresa.Contains(this)) Ubicacion.SKUsEmpresa.Add(this); IDUbicacion = Ubicacion.IDDepositoUbicacion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original cancels the record: original
                // A, set to B records A, set back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ubicacion") && ReferenceEquals(ChangeTracker.OriginalValues["Ubicacion"], Ubicacion)) ChangeTracker.OriginalValues.Remove("Ubicacion");
                else ChangeTracker.RecordOriginalValue("Ubicacion", previousValue);
                // The newly linked location starts tracking too, so its own edits are logged from
                // here.
                if (Ubicacion != null && !Ubicacion.ChangeTracker.ChangeTrackingEnabled) Ubicacion.StartTracking();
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
