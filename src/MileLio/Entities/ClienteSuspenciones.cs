/*
 * Holds a record tied to one Cliente, with a Borrado flag and creation and modification audit
 * fields, as a root self-tracking entity that carries its own tracking plumbing. It has a lazily
 * created ObjectChangeTracker, a private PropertyChanged event, and a deserialization flag that
 * silences FixupCliente. Scalar changes move an Unchanged record to Modified, navigation changes
 * only notify, and switching to Deleted drops the Cliente reference. Equality goes through
 * IsEntityEqual and hashing through the stored key.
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
    public partial class ClienteSuspenciones : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDClienteSuspenciones; } }
        /// <summary>
        /// These strings must match the key property's name, IDClienteSuspenciones, exactly; the
        /// static and instance forms return the same value.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDClienteSuspenciones"; } }
        public string IDPropertyName { get { return "IDClienteSuspenciones"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDClienteSuspenciones;
        /// <summary>
        /// The key never records an original value. Once tracking is on it can change only in the
        /// Added state; an Unchanged, Modified or Deleted record throws.
        /// </summary>
        [DataMember] public long IDClienteSuspenciones { get { return _iDClienteSuspenciones; } set { if (_iDClienteSuspenciones != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDClienteSuspenciones' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDClienteSuspenciones = value; OnPropertyChanged("IDClienteSuspenciones"); } } }
        private bool _borrado;
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private long _iDCliente;
        /// <summary>
        /// A loaded Cliente with a different ID is dropped, except during deserialization.
        /// FixupCliente never writes this key when Cliente is null, so the new value is stored
        /// once.
        /// </summary>
        [DataMember] public long IDCliente { get { return _iDCliente; } set { if (_iDCliente != value) { ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente); if (!IsDeserializing && Cliente != null && Cliente.IDCliente != value) Cliente = null; _iDCliente = value; OnPropertyChanged("IDCliente"); } } }
        private Cliente _cliente;
        [DataMember] public Cliente Cliente { get { return _cliente; } set { if (!ReferenceEquals(_cliente, value)) { var previousValue = _cliente; _cliente = value; if (!ChangeTracker.ManualPropertySet) { FixupCliente(previousValue); OnNavigationPropertyChanged("Cliente"); } } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }

        #region ChangeTracking
        /// <summary>
        /// Subscribers attach through the INotifyPropertyChanged interface only. The private
        /// backing event lets OnPropertyChanged and OnNavigationPropertyChanged raise it.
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
        /// Navigation changes notify listeners but leave ObjectState as it is. When the key value
        /// differs, the key assignment made by FixupCliente goes through OnPropertyChanged and
        /// marks the record Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and hooked to HandleObjectStateChanging. The setter moves
            // that hook whenever a tracker is assigned, for example by the serializer, so a
            // replaced tracker stops calling into this entity.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// The serializer callbacks bracket deserialization, so key setters keep navigations and
        /// FixupCliente returns early. Once the object is complete, tracking is switched on so
        /// later edits are recorded.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Virtual so a subclass can release more references. Here it nulls Cliente through its
        /// setter, which runs FixupCliente.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Cliente = null; }
        /// <summary>
        /// Cliente keeps no list of these records, so only the key and tracking state are
        /// synchronized. A cleared Cliente leaves IDCliente as it was.
        /// </summary>
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing) return;
            if (Cliente != null) { IDCliente = Cliente.IDCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reassigning the originally recorded Cliente cancels the change by removing the
                // entry; any other change passes the previous reference, possibly null, to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente") && ReferenceEquals(ChangeTracker.OriginalValues["Cliente"], Cliente)) ChangeTracker.OriginalValues.Remove("Cliente");
                else ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled) Cliente.StartTracking();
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
