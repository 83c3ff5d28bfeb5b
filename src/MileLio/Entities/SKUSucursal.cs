/*
 * Holds PuntoPedido, StockMaximo and StockMinimo values for an SKU-company record at a branch,
 * plus audit fields, as a self-tracking entity that logs its own edits for a later save. Each
 * scalar setter records the old value in the ChangeTracker and raises PropertyChanged through
 * OnPropertyChanged, which also moves the tracked state. The Sucursal reference and the IDSucursal
 * key are kept in step: setting the reference copies its key, and setting a different key drops
 * the reference. Deserialization suspends this fixup, and tracking is turned on once it ends.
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
    public partial class SKUSucursal : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSKUSucursal; } }
        public static string StaticIDPropertyName { get { return "IDSKUSucursal"; } }
        public string IDPropertyName { get { return "IDSKUSucursal"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDSKUSucursal;
        /// <summary>
        /// No original value is recorded for the key, and while tracking is on it changes only in
        /// the Added state; a tracked Unchanged entity throws InvalidOperationException instead.
        /// </summary>
        [DataMember] public long IDSKUSucursal { get { return _iDSKUSucursal; } set { if (_iDSKUSucursal != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSKUSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSKUSucursal = value; OnPropertyChanged("IDSKUSucursal"); } } }
        private long _iDSKUEmpresa;
        /// <summary>
        /// An equal value returns at once, so repeating a set neither logs an original value nor
        /// moves the state to Modified.
        /// </summary>
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private long _iDSucursal;
        /// <summary>
        /// A key that differs from the loaded Sucursal's own key drops the reference: with
        /// Sucursal.IDSucursal 3, setting IDSucursal to 4 nulls Sucursal, and its fixup records the
        /// old Sucursal as the original; during deserialization members can arrive in any order, so
        /// the check is skipped.
        /// </summary>
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value) Sucursal = null; _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private double _puntoPedido;
        /// <summary>
        /// The doubles compare with !=, so a change of any size counts; NaN never equals itself, so
        /// setting NaN over NaN records and raises again each time.
        /// </summary>
        [DataMember] public double PuntoPedido { get { return _puntoPedido; } set { if (_puntoPedido != value) { ChangeTracker.RecordOriginalValue("PuntoPedido", _puntoPedido); _puntoPedido = value; OnPropertyChanged("PuntoPedido"); } } }
        private double _stockMaximo;
        [DataMember] public double StockMaximo { get { return _stockMaximo; } set { if (_stockMaximo != value) { ChangeTracker.RecordOriginalValue("StockMaximo", _stockMaximo); _stockMaximo = value; OnPropertyChanged("StockMaximo"); } } }
        private double _stockMinimo;
        [DataMember] public double StockMinimo { get { return _stockMinimo; } set { if (_stockMinimo != value) { ChangeTracker.RecordOriginalValue("StockMinimo", _stockMinimo); _stockMinimo = value; OnPropertyChanged("StockMinimo"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }

        private Sucursal _sucursal;
        /// <summary>
        /// Compared by reference, not Equals; while ManualPropertySet is on, only the field
        /// changes, with no fixup, no original value and no event.
        /// </summary>
        [DataMember] public Sucursal Sucursal { get { return _sucursal; } set { if (!ReferenceEquals(_sucursal, value)) { var previousValue = _sucursal; _sucursal = value; if (!ChangeTracker.ManualPropertySet) { FixupSucursal(previousValue); OnNavigationPropertyChanged("Sucursal"); } } } }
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
        /// through the IDSucursal setter that FixupSucursal calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and subscribed once, so a move to Deleted reaches
            // HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The old tracker is unsubscribed first so its later state changes no longer clear
            // this entity's navigation; after null, the next read builds a new tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on after every deserialization, so edits made on the receiving side
        /// are logged.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Goes through the setter, so FixupSucursal records the dropped Sucursal as an original
        /// value.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Sucursal = null; }
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            // IDSucursal goes through its setter; the key now matches Sucursal, so the reference
            // is kept while the key change is recorded.
            if (Sucursal != null) { IDSucursal = Sucursal.IDSucursal; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original cancels the record: original
                // A, set to B records A, set back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal") && ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal)) ChangeTracker.OriginalValues.Remove("Sucursal");
                else ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                // The newly linked Sucursal starts tracking too, so its own edits are logged from
                // here.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled) Sucursal.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list on each call, so no unique key is declared for this type.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
