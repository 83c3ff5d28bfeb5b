/*
 * Holds a CodigoBarras string tied to one SKUEmpresa and optionally one Proveedor, as a root
 * self-tracking entity with a lazy ObjectChangeTracker, a private PropertyChanged event and a
 * deserialization flag. Setting Proveedor keeps that supplier's CodigosBarras in step and the
 * nullable IDProveedor in sync. SKUEmpresa has no inverse list, and its key survives clearing.
 * Moving to Deleted nulls both references, and equality and hashing follow the stored key.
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
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(SKUEmpresa))]
    public partial class CodigoBarra : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDCodigoBarra; } }
        /// <summary>
        /// Both name properties must match the key property's name, IDCodigoBarra, exactly.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDCodigoBarra"; } }
        public string IDPropertyName { get { return "IDCodigoBarra"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCodigoBarra;
        /// <summary>
        /// The key never records an original value, and once tracking is on only an Added entity
        /// may change it; any other state throws.
        /// </summary>
        [DataMember] public long IDCodigoBarra { get { return _iDCodigoBarra; } set { if (_iDCodigoBarra != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDCodigoBarra' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDCodigoBarra = value; OnPropertyChanged("IDCodigoBarra"); } } }
        private string _codigoBarras;
        /// <summary>
        /// Equal strings are skipped; otherwise the old value is recorded before the field changes
        /// and the state moves to Modified.
        /// </summary>
        [DataMember] public string CodigoBarras { get { return _codigoBarras; } set { if (_codigoBarras != value) { ChangeTracker.RecordOriginalValue("CodigoBarras", _codigoBarras); _codigoBarras = value; OnPropertyChanged("CodigoBarras"); } } }
        private bool _esInterno;
        [DataMember] public bool EsInterno { get { return _esInterno; } set { if (_esInterno != value) { ChangeTracker.RecordOriginalValue("EsInterno", _esInterno); _esInterno = value; OnPropertyChanged("EsInterno"); } } }
        private long? _iDProveedor;
        /// <summary>
        /// Dropping a mismatched Proveedor runs FixupProveedor, which removes this code from that
        /// supplier's CodigosBarras and nulls IDProveedor through this setter before the new value
        /// lands: 4 to 6 goes 4, null, 6.
        /// </summary>
        [DataMember] public long? IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private long _iDSKUEmpresa;
        /// <summary>
        /// Non-nullable: a loaded SKUEmpresa with another ID is dropped, but FixupSKUEmpresa never
        /// writes the key on null, so the value is stored once.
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
        private Proveedor _proveedor;
        /// <summary>
        /// Compared by reference. With ManualPropertySet on, only the field changes, and neither
        /// CodigosBarras nor IDProveedor is touched.
        /// </summary>
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }
        private SKUEmpresa _sKUEmpresa;
        [DataMember] public SKUEmpresa SKUEmpresa { get { return _sKUEmpresa; } set { if (!ReferenceEquals(_sKUEmpresa, value)) { var previousValue = _sKUEmpresa; _sKUEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupSKUEmpresa(previousValue); OnNavigationPropertyChanged("SKUEmpresa"); } } } }

        #region ChangeTracking
        /// <summary>
        /// Listeners subscribe only through the interface; the private event is what
        /// OnPropertyChanged and OnNavigationPropertyChanged raise.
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
        /// Raises the notification without touching ObjectState; a state change comes only from the
        /// key assignment inside a Fixup method when the key differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access with the Deleted hook attached. The setter moves the hook
            // when a tracker is assigned, as happens when this DataMember is deserialized.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// The serializer sets IsDeserializing before member values arrive, so key setters keep
        /// navigations and both Fixup methods return early. Tracking starts once the object is
        /// complete.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulls through the setters, so FixupProveedor removes this code from the supplier's list
        /// and clears IDProveedor. IDSKUEmpresa keeps its value.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Proveedor = null; SKUEmpresa = null; }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // Leave the old supplier's CodigosBarras before joining the new one. The Contains
            // checks stop a double add and a remove of an entry already gone.
            if (previousValue != null && previousValue.CodigosBarras.Contains(this)) previousValue.CodigosBarras.Remove(this);
            if (Proveedor != null) { if (!Proveedor.CodigosBarras.Contains(this)) Proveedor.CodigosBarras.Add(this); IDProveedor = Proveedor.IDProveedor; }
            else if (!ChangeTracker.ManualPropertySet) IDProveedor = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reassigning the reference that was originally recorded cancels the change by
                // removing the entry. Any other change passes the previous supplier, possibly
                // null, to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        /// <summary>
        /// SKUEmpresa keeps no list of codes, so only IDSKUEmpresa and tracking are maintained, and
        /// the key is copied only when a SKUEmpresa is set.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            if (SKUEmpresa != null) { IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa)) ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                else ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                // An SKUEmpresa attached to a tracked code gets tracking switched on if it was
                // off.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) SKUEmpresa.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so no uniqueness constraints are declared.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
