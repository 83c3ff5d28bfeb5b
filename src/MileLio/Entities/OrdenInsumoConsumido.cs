/*
 * Records one consumed input of an order as a self-tracking data-contract entity that links an
 * OrdenInsumo to a MovimientoStock. Its two foreign keys and two references are kept in step both
 * ways. A key that disagrees with the loaded reference drops the reference, and assigning a
 * reference copies its key and moves this record between the inverse collections InsumosConsumidos
 * and OrdenesInsumosConsumidos. Original values go to the ObjectChangeTracker, and deserialization
 * suspends all fixups before tracking is enabled.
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
    [KnownType(typeof(OrdenInsumo))]
    [KnownType(typeof(MovimientoStock))]
    public partial class OrdenInsumoConsumido : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDOrdenInsumoConsumido; } }
        public static string StaticIDPropertyName { get { return "IDOrdenInsumoConsumido"; } }
        public string IDPropertyName { get { return "IDOrdenInsumoConsumido"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDOrdenInsumoConsumido;
        /// <summary>
        /// The key may change only while untracked or Added. For example, a tracked Modified record
        /// with key 15 throws when set to 16.
        /// </summary>
        [DataMember] public long IDOrdenInsumoConsumido { get { return _iDOrdenInsumoConsumido; } set { if (_iDOrdenInsumoConsumido != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDOrdenInsumoConsumido' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDOrdenInsumoConsumido = value; OnPropertyChanged("IDOrdenInsumoConsumido"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The audit fields follow the scalar pattern: on a real change the replaced value is
        /// recorded, then the state is moved to Modified unless the record is Added or Deleted.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDInsumo;
        /// <summary>
        /// IDInsumo is checked against Insumo.IDOrdenInsumo, the key of the OrdenInsumo. Example:
        /// with an Insumo of key 6 loaded, setting IDInsumo to 2 drops Insumo, whose fixup removes
        /// this record from its InsumosConsumidos; then 2 is stored.
        /// </summary>
        [DataMember] public long IDInsumo { get { return _iDInsumo; } set { if (_iDInsumo != value) { ChangeTracker.RecordOriginalValue("IDInsumo", _iDInsumo); if (!IsDeserializing && Insumo != null && Insumo.IDOrdenInsumo != value) Insumo = null; _iDInsumo = value; OnPropertyChanged("IDInsumo"); } } }
        private long _iDMovimientoStock;
        /// <summary>
        /// Same rule, checked against MovimientoStock.IDMovimientoStock, and skipped while
        /// deserializing.
        /// </summary>
        [DataMember] public long IDMovimientoStock { get { return _iDMovimientoStock; } set { if (_iDMovimientoStock != value) { ChangeTracker.RecordOriginalValue("IDMovimientoStock", _iDMovimientoStock); if (!IsDeserializing && MovimientoStock != null && MovimientoStock.IDMovimientoStock != value) MovimientoStock = null; _iDMovimientoStock = value; OnPropertyChanged("IDMovimientoStock"); } } }
        private OrdenInsumo _insumo;
        /// <summary>
        /// Compared by reference. The old value goes to FixupInsumo unless ManualPropertySet is on,
        /// in which case only the field changes.
        /// </summary>
        [DataMember] public OrdenInsumo Insumo { get { return _insumo; } set { if (!ReferenceEquals(_insumo, value)) { var previousValue = _insumo; _insumo = value; if (!ChangeTracker.ManualPropertySet) { FixupInsumo(previousValue); OnNavigationPropertyChanged("Insumo"); } } } }
        private MovimientoStock _movimientoStock;
        /// <summary>
        /// Same pattern, with FixupMovimientoStock as the fixup.
        /// </summary>
        [DataMember] public MovimientoStock MovimientoStock { get { return _movimientoStock; } set { if (!ReferenceEquals(_movimientoStock, value)) { var previousValue = _movimientoStock; _movimientoStock = value; if (!ChangeTracker.ManualPropertySet) { FixupMovimientoStock(previousValue); OnNavigationPropertyChanged("MovimientoStock"); } } } }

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
        /// Reference changes raise PropertyChanged but leave the state alone; the fixups record
        /// them in OriginalValues instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created lazily and subscribed, so a move to Deleted reaches
            // HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Assigning a tracker moves the subscription from the old one to the new one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is turned on once deserialization of this record ends.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// On deletion both references are set to null. Unless ManualPropertySet is on, their
        /// fixups take this record out of both inverse collections.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Insumo = null; MovimientoStock = null; }
        private void FixupInsumo(OrdenInsumo previousValue)
        {
            if (IsDeserializing) return;
            // The Contains checks keep the inverse collection InsumosConsumidos free of duplicates
            // and skip a removal that has already happened.
            if (previousValue != null && previousValue.InsumosConsumidos.Contains(this)) previousValue.InsumosConsumidos.Remove(this);
            // Copies the key from the new input. The IDInsumo setter then finds it equal to
            // Insumo.IDOrdenInsumo and keeps the reference, while a null reference leaves IDInsumo
            // unchanged.
            if (Insumo != null) { if (!Insumo.InsumosConsumidos.Contains(this)) Insumo.InsumosConsumidos.Add(this); IDInsumo = Insumo.IDOrdenInsumo; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the recorded original reference removes the entry; any other change
                // records the replaced reference.
                if (ChangeTracker.OriginalValues.ContainsKey("Insumo") && ReferenceEquals(ChangeTracker.OriginalValues["Insumo"], Insumo)) ChangeTracker.OriginalValues.Remove("Insumo");
                else ChangeTracker.RecordOriginalValue("Insumo", previousValue);
                // A newly linked input starts tracking, so its own later edits are recorded.
                if (Insumo != null && !Insumo.ChangeTracker.ChangeTrackingEnabled) Insumo.StartTracking();
            }
        }
        private void FixupMovimientoStock(MovimientoStock previousValue)
        {
            if (IsDeserializing) return;
            // Same steps as FixupInsumo, applied to MovimientoStock.OrdenesInsumosConsumidos.
            if (previousValue != null && previousValue.OrdenesInsumosConsumidos.Contains(this)) previousValue.OrdenesInsumosConsumidos.Remove(this);
            // The key comes from the movement. The IDMovimientoStock setter sees a match and keeps
            // the reference.
            if (MovimientoStock != null) { if (!MovimientoStock.OrdenesInsumosConsumidos.Contains(this)) MovimientoStock.OrdenesInsumosConsumidos.Add(this); IDMovimientoStock = MovimientoStock.IDMovimientoStock; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: a movement changed from M1 to M2 records M1, and a change back to M1
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("MovimientoStock") && ReferenceEquals(ChangeTracker.OriginalValues["MovimientoStock"], MovimientoStock)) ChangeTracker.OriginalValues.Remove("MovimientoStock");
                else ChangeTracker.RecordOriginalValue("MovimientoStock", previousValue);
                // A linked movement that is not yet tracked starts tracking here.
                if (MovimientoStock != null && !MovimientoStock.ChangeTracker.ChangeTrackingEnabled) MovimientoStock.StartTracking();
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
