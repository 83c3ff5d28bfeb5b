/*
 * Keeps a row linking an Empleado to a UnidadGestion, with a UnidadesRestantesMes value and audit
 * fields, as a serializable self-tracking entity. Each reference setter stores the new object and
 * then runs a Fixup. The Fixup moves this row from the old owner's EMPLEADO_LIMITES_UG collection
 * to the new owner's, and copies the owner's key into IDEmpleado or IDUnidadGestion. The key
 * setters, in turn, drop a loaded reference whose key no longer matches. Fixups are skipped during
 * data-contract deserialization, tracking starts once it ends, and a move to Deleted nulls both
 * references.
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
    [KnownType(typeof(Empleado))]
    [KnownType(typeof(UnidadGestion))]
    public partial class EmpleadoLimitesUG : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDEmpleadoLimitesUG; } }
        public static string StaticIDPropertyName { get { return "IDEmpleadoLimitesUG"; } }
        public string IDPropertyName { get { return "IDEmpleadoLimitesUG"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDEmpleadoLimitesUG;
        /// <summary>
        /// Once tracking is on, changing the key throws unless the row is Added. No original value
        /// is recorded for it.
        /// </summary>
        [DataMember] public long IDEmpleadoLimitesUG { get { return _iDEmpleadoLimitesUG; } set { if (_iDEmpleadoLimitesUG != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDEmpleadoLimitesUG' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDEmpleadoLimitesUG = value; OnPropertyChanged("IDEmpleadoLimitesUG"); } } }
        private long _iDUnidadGestion;
        /// <summary>
        /// A loaded unit with a different key is dropped before the new value is stored. Example:
        /// UnidadGestion has IDUnidadGestion 5 and this is set to 7. UnidadGestion becomes null,
        /// FixupUnidadGestion takes the row out of that unit's EMPLEADO_LIMITES_UG, and 7 is
        /// stored. During deserialization the reference is kept.
        /// </summary>
        [DataMember] public long IDUnidadGestion { get { return _iDUnidadGestion; } set { if (_iDUnidadGestion != value) { ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion); if (!IsDeserializing && UnidadGestion != null && UnidadGestion.IDUnidadGestion != value) UnidadGestion = null; _iDUnidadGestion = value; OnPropertyChanged("IDUnidadGestion"); } } }
        private double _unidadesRestantesMes;
        /// <summary>
        /// Compared with !=, so only an exact difference is recorded. A NaN already stored never
        /// equals itself, so assigning NaN again records it again.
        /// </summary>
        [DataMember] public double UnidadesRestantesMes { get { return _unidadesRestantesMes; } set { if (_unidadesRestantesMes != value) { ChangeTracker.RecordOriginalValue("UnidadesRestantesMes", _unidadesRestantesMes); _unidadesRestantesMes = value; OnPropertyChanged("UnidadesRestantesMes"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDEmpleado;
        /// <summary>
        /// The employee's key is read from IDCliente, both here and in FixupEmpleado. A loaded
        /// Empleado with another IDCliente is dropped before the new value is stored, except during
        /// deserialization.
        /// </summary>
        [DataMember] public long IDEmpleado { get { return _iDEmpleado; } set { if (_iDEmpleado != value) { ChangeTracker.RecordOriginalValue("IDEmpleado", _iDEmpleado); if (!IsDeserializing && Empleado != null && Empleado.IDCliente != value) Empleado = null; _iDEmpleado = value; OnPropertyChanged("IDEmpleado"); } } }
        private Empleado _empleado;
        /// <summary>
        /// Writing the field before FixupEmpleado lets the fixup see the new employee. In
        /// manual-set mode, the fixup and the event are skipped.
        /// </summary>
        [DataMember] public Empleado Empleado { get { return _empleado; } set { if (!ReferenceEquals(_empleado, value)) { var previousValue = _empleado; _empleado = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpleado(previousValue); OnNavigationPropertyChanged("Empleado"); } } } }
        private UnidadGestion _unidadGestion;
        [DataMember] public UnidadGestion UnidadGestion { get { return _unidadGestion; } set { if (!ReferenceEquals(_unidadGestion, value)) { var previousValue = _unidadGestion; _unidadGestion = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadGestion(previousValue); OnNavigationPropertyChanged("UnidadGestion"); } } } }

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
            // Moving the handler keeps the Deleted hook on the current tracker, including one read
            // from serialized data.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on only after the object has been read, so later edits are recorded
        /// without a StartTracking call.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling both references runs both fixups, so the row leaves each owner's
        /// EMPLEADO_LIMITES_UG and, under tracking, the old owners are kept as original values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Empleado = null; UnidadGestion = null; }
        private void FixupEmpleado(Empleado previousValue)
        {
            if (IsDeserializing) return;
            // The row leaves the old employee's list before joining the new one. The Contains
            // checks keep it from being listed twice.
            if (previousValue != null && previousValue.EMPLEADO_LIMITES_UG.Contains(this)) previousValue.EMPLEADO_LIMITES_UG.Remove(this);
            // IDEmpleado is copied from IDCliente. Because Empleado already holds the new
            // employee, that setter finds a match and keeps the reference.
            if (Empleado != null) { if (!Empleado.EMPLEADO_LIMITES_UG.Contains(this)) Empleado.EMPLEADO_LIMITES_UG.Add(this); IDEmpleado = Empleado.IDCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original cancels the record. Example: employee E
                // replaced by F records E; setting E again finds it and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empleado") && ReferenceEquals(ChangeTracker.OriginalValues["Empleado"], Empleado)) ChangeTracker.OriginalValues.Remove("Empleado");
                else ChangeTracker.RecordOriginalValue("Empleado", previousValue);
                if (Empleado != null && !Empleado.ChangeTracker.ChangeTrackingEnabled) Empleado.StartTracking();
            }
        }
        private void FixupUnidadGestion(UnidadGestion previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.EMPLEADO_LIMITES_UG.Contains(this)) previousValue.EMPLEADO_LIMITES_UG.Remove(this);
            // Same steps for the unit, with IDUnidadGestion copied from the unit's own key.
            if (UnidadGestion != null) { if (!UnidadGestion.EMPLEADO_LIMITES_UG.Contains(this)) UnidadGestion.EMPLEADO_LIMITES_UG.Add(this); IDUnidadGestion = UnidadGestion.IDUnidadGestion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadGestion"], UnidadGestion)) ChangeTracker.OriginalValues.Remove("UnidadGestion");
                else ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled) UnidadGestion.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No checks are made, and no unique constraints are declared.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
