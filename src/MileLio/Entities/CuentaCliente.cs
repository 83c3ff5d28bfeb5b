/*
 * Keeps one record with an IdentificadorExterno string, an IDCliente, audit fields, and a link to
 * a SistemaExterno held both as IDSistemaExterno and as the SistemaExterno reference. Scalar
 * setters record the old value and mark the entity Modified. The reference setter runs
 * FixupSistemaExterno, which moves this entity between the CuentasClientes collections of the old
 * and new targets, copies the target's key into IDSistemaExterno and records the old reference for
 * the tracker. Writing an ID that disagrees with the attached reference drops the reference
 * instead. During deserialization both sides skip this syncing, and tracking is switched on when
 * it ends.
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
    [KnownType(typeof(SistemaExterno))]
    public partial class CuentaCliente : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDCuentaCliente; } }
        /// <summary>
        /// The literal must match the key property's name; these strings don't follow a rename of
        /// IDCuentaCliente.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDCuentaCliente"; } }
        public string IDPropertyName { get { return "IDCuentaCliente"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCuentaCliente;
        /// <summary>
        /// Throws on a change while tracking is on and the state isn't Added; no original value is
        /// recorded for the key.
        /// </summary>
        [DataMember] public long IDCuentaCliente { get { return _iDCuentaCliente; } set { if (_iDCuentaCliente != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDCuentaCliente' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDCuentaCliente = value; OnPropertyChanged("IDCuentaCliente"); } } }
        private string _identificadorExterno;
        /// <summary>
        /// String != compares contents, so an equal string from another instance is skipped and
        /// records nothing.
        /// </summary>
        [DataMember] public string IdentificadorExterno { get { return _identificadorExterno; } set { if (_identificadorExterno != value) { ChangeTracker.RecordOriginalValue("IdentificadorExterno", _identificadorExterno); _identificadorExterno = value; OnPropertyChanged("IdentificadorExterno"); } } }
        private long _iDCliente;
        [DataMember] public long IDCliente { get { return _iDCliente; } set { if (_iDCliente != value) { ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente); _iDCliente = value; OnPropertyChanged("IDCliente"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDSistemaExterno;
        /// <summary>
        /// The old ID is recorded, then a reference whose key disagrees is dropped, then the field
        /// is stored: with a SistemaExterno of key 7 attached, writing 9 clears the reference,
        /// which removes this entity from that target's CuentasClientes, while writing 7 keeps it.
        /// The check is skipped during deserialization so restoring the ID never clears the
        /// reference restored alongside it.
        /// </summary>
        [DataMember] public long IDSistemaExterno { get { return _iDSistemaExterno; } set { if (_iDSistemaExterno != value) { ChangeTracker.RecordOriginalValue("IDSistemaExterno", _iDSistemaExterno); if (!IsDeserializing && SistemaExterno != null && SistemaExterno.IDSistemaExterno != value) SistemaExterno = null; _iDSistemaExterno = value; OnPropertyChanged("IDSistemaExterno"); } } }
        private SistemaExterno _sistemaExterno;
        /// <summary>
        /// Compared by reference; the previous value is captured before assignment so the fixup can
        /// detach from it. With ManualPropertySet on, only the field changes: no collection sync,
        /// no ID copy, no notification.
        /// </summary>
        [DataMember] public SistemaExterno SistemaExterno { get { return _sistemaExterno; } set { if (!ReferenceEquals(_sistemaExterno, value)) { var previousValue = _sistemaExterno; _sistemaExterno = value; if (!ChangeTracker.ManualPropertySet) { FixupSistemaExterno(previousValue); OnNavigationPropertyChanged("SistemaExterno"); } } } }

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
        /// Goes through the setter, so unless ManualPropertySet is on, the fixup removes this
        /// entity from the old target's CuentasClientes.
        /// </summary>
        protected virtual void ClearNavigationProperties() { SistemaExterno = null; }
        private void FixupSistemaExterno(SistemaExterno previousValue)
        {
            // During deserialization neither the collections, the ID nor the original values are
            // touched.
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.CuentasClientes.Contains(this)) previousValue.CuentasClientes.Remove(this);
            // The Contains check keeps the entity from being added twice. Copying the key runs the
            // ID setter, which records the old ID and marks the entity Modified; it does not clear
            // the reference because the keys now agree.
            if (SistemaExterno != null) { if (!SistemaExterno.CuentasClientes.Contains(this)) SistemaExterno.CuentasClientes.Add(this); IDSistemaExterno = SistemaExterno.IDSistemaExterno; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference set back to the recorded original cancels the entry, so A to B to A
                // leaves nothing pending for SistemaExterno; any other change hands the previous
                // reference to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("SistemaExterno") && ReferenceEquals(ChangeTracker.OriginalValues["SistemaExterno"], SistemaExterno)) ChangeTracker.OriginalValues.Remove("SistemaExterno");
                else ChangeTracker.RecordOriginalValue("SistemaExterno", previousValue);
                // A newly linked target that is not tracking yet is started, so both ends of the
                // link are tracked.
                if (SistemaExterno != null && !SistemaExterno.ChangeTracker.ChangeTrackingEnabled) SistemaExterno.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality comes from IsEntityEqual and hashing from a positive ID; keep the two
        /// consistent.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
