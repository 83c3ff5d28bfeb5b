/*
 * Holds one event of an AsuntoCliente as a self-tracking entity. Scalar setters store the old
 * value in ChangeTracker and raise OnPropertyChanged, which marks the entity Modified. The
 * AsuntoCliente and Usuario navigations run fixup methods that copy their IDs into the foreign-key
 * fields, and for AsuntoCliente also move this event between AsuntosClienteEventos collections.
 * Setting a foreign-key ID that no longer matches the attached navigation drops that navigation.
 * Data-contract deserialization turns fixups off until it ends and then switches tracking on, and
 * a move to Deleted clears both navigations.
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
    [KnownType(typeof(AsuntoCliente))]
    [KnownType(typeof(Usuario))]
    public partial class AsuntoClienteEvento : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDAsuntoClienteEvento; } }
        public static string StaticIDPropertyName { get { return "IDAsuntoClienteEvento"; } }
        public string IDPropertyName { get { return "IDAsuntoClienteEvento"; } }
        /// <summary>
        /// The key is the single IDAsuntoClienteEvento column, so ID can expose that field directly
        /// as a long.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDAsuntoClienteEvento;
        /// <summary>
        /// The key can change only while tracking is off or the entity is Added. For example, with
        /// tracking on and State Unchanged, assigning 5 over 3 throws InvalidOperationException and
        /// the field stays 3. The key's old value is never recorded in ChangeTracker.
        /// </summary>
        [DataMember] public long IDAsuntoClienteEvento { get { return _iDAsuntoClienteEvento; } set { if (_iDAsuntoClienteEvento != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDAsuntoClienteEvento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDAsuntoClienteEvento = value; OnPropertyChanged("IDAsuntoClienteEvento"); } } }
        private bool _cerrarAsunto;
        /// <summary>
        /// Every scalar setter uses the same order: compare, record the old value, store the new
        /// one, then notify. Assigning an equal value does nothing, so it neither records a value
        /// nor changes State.
        /// </summary>
        [DataMember] public bool CerrarAsunto { get { return _cerrarAsunto; } set { if (_cerrarAsunto != value) { ChangeTracker.RecordOriginalValue("CerrarAsunto", _cerrarAsunto); _cerrarAsunto = value; OnPropertyChanged("CerrarAsunto"); } } }
        private DateTime? _fecha;
        [DataMember] public DateTime? Fecha { get { return _fecha; } set { if (_fecha != value) { ChangeTracker.RecordOriginalValue("Fecha", _fecha); _fecha = value; OnPropertyChanged("Fecha"); } } }
        private long _iDUsuario;
        /// <summary>
        /// If the attached Usuario has another ID, the navigation is dropped before the new ID is
        /// stored. For example, with Usuario having IDUsuario 7, assigning 9 sets Usuario to null,
        /// which records the old reference, and then stores 9. This check is skipped during
        /// deserialization.
        /// </summary>
        [DataMember] public long IDUsuario { get { return _iDUsuario; } set { if (_iDUsuario != value) { ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario); if (!IsDeserializing && Usuario != null && Usuario.IDUsuario != value) Usuario = null; _iDUsuario = value; OnPropertyChanged("IDUsuario"); } } }
        private Usuario _usuario;
        /// <summary>
        /// Compares references, not Equals, so a different instance of the same user still runs the
        /// fixup. With ManualPropertySet on, only the field changes: no fixup, no ID copy and no
        /// notification.
        /// </summary>
        [DataMember] public Usuario Usuario { get { return _usuario; } set { if (!ReferenceEquals(_usuario, value)) { var previousValue = _usuario; _usuario = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuario(previousValue); OnNavigationPropertyChanged("Usuario"); } } } }
        private string _respuesta;
        [DataMember] public string Respuesta { get { return _respuesta; } set { if (_respuesta != value) { ChangeTracker.RecordOriginalValue("Respuesta", _respuesta); _respuesta = value; OnPropertyChanged("Respuesta"); } } }
        private int _tEstadoAsuntoCliente;
        /// <summary>
        /// The raw int behind EstadoAsuntoCliente; this value is the one serialized and tracked.
        /// </summary>
        [DataMember] public int tEstadoAsuntoCliente { get { return _tEstadoAsuntoCliente; } set { if (_tEstadoAsuntoCliente != value) { ChangeTracker.RecordOriginalValue("tEstadoAsuntoCliente", _tEstadoAsuntoCliente); _tEstadoAsuntoCliente = value; OnPropertyChanged("tEstadoAsuntoCliente"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDAsuntoCliente;
        /// <summary>
        /// Same rule as IDUsuario: an ID that differs from the attached AsuntoCliente drops that
        /// navigation. Through FixupAsuntoCliente, that also removes this event from the old
        /// parent's AsuntosClienteEventos.
        /// </summary>
        [DataMember] public long IDAsuntoCliente { get { return _iDAsuntoCliente; } set { if (_iDAsuntoCliente != value) { ChangeTracker.RecordOriginalValue("IDAsuntoCliente", _iDAsuntoCliente); if (!IsDeserializing && AsuntoCliente != null && AsuntoCliente.IDAsuntoCliente != value) AsuntoCliente = null; _iDAsuntoCliente = value; OnPropertyChanged("IDAsuntoCliente"); } } }
        private AsuntoCliente _asuntoCliente;
        [DataMember] public AsuntoCliente AsuntoCliente { get { return _asuntoCliente; } set { if (!ReferenceEquals(_asuntoCliente, value)) { var previousValue = _asuntoCliente; _asuntoCliente = value; if (!ChangeTracker.ManualPropertySet) { FixupAsuntoCliente(previousValue); OnNavigationPropertyChanged("AsuntoCliente"); } } } }
        /// <summary>
        /// Not a DataMember: it only casts the stored int. Setting it goes through
        /// tEstadoAsuntoCliente, so tracking and notification happen there. An int with no matching
        /// enum member is still returned, as a plain cast value.
        /// </summary>
        public EstadoAsuntoCliente EstadoAsuntoCliente { get { return (EstadoAsuntoCliente)tEstadoAsuntoCliente; } set { tEstadoAsuntoCliente = (int)value; } }

        #region ChangeTracking
        /// <summary>
        /// Implemented explicitly over a private event, so listeners subscribe through the
        /// INotifyPropertyChanged interface.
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
        /// Navigation changes notify listeners but leave State alone. A new reference marks the
        /// entity Modified only when the fixup's ID copy actually changes the foreign key.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read, so the setters can use it before any tracker is assigned.
            // Every tracker created here gets HandleObjectStateChanging attached.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Swapping the tracker moves the state-change subscription, so only the current
            // tracker, such as one restored by deserialization, drives ClearNavigationProperties.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is set, the
        /// ID-mismatch checks and all fixups are skipped.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// After deserialization, tracking is switched on whatever the deserialized tracker held.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Setting each navigation to null runs its fixup, so this event leaves its AsuntoCliente's
        /// collection and the old references are recorded. IDAsuntoCliente and IDUsuario keep their
        /// values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { AsuntoCliente = null; Usuario = null; }
        private void FixupAsuntoCliente(AsuntoCliente previousValue)
        {
            if (IsDeserializing) return;
            // Removes this event from the old parent first, then adds it to the new one; the
            // Contains checks skip an add or remove already done. The new parent's ID then goes
            // through the IDAsuntoCliente setter, which records the old ID and marks the entity
            // Modified when the ID differs.
            if (previousValue != null && previousValue.AsuntosClienteEventos.Contains(this)) previousValue.AsuntosClienteEventos.Remove(this);
            if (AsuntoCliente != null) { if (!AsuntoCliente.AsuntosClienteEventos.Contains(this)) AsuntoCliente.AsuntosClienteEventos.Add(this); IDAsuntoCliente = AsuntoCliente.IDAsuntoCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the originally recorded reference cancels the pending change. For
                // example, A to B records A, and B back to A removes the entry, so the relation no
                // longer counts as changed. Any other move records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("AsuntoCliente") && ReferenceEquals(ChangeTracker.OriginalValues["AsuntoCliente"], AsuntoCliente)) ChangeTracker.OriginalValues.Remove("AsuntoCliente");
                else ChangeTracker.RecordOriginalValue("AsuntoCliente", previousValue);
                // A parent attached to a tracked event starts tracking too, so its own later edits
                // are recorded.
                if (AsuntoCliente != null && !AsuntoCliente.ChangeTracker.ChangeTrackingEnabled) AsuntoCliente.StartTracking();
            }
        }
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // Usuario has no collection to update here, only IDUsuario is copied. Setting Usuario
            // to null leaves IDUsuario as it was.
            if (Usuario != null) { IDUsuario = Usuario.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ReferenceEquals(ChangeTracker.OriginalValues["Usuario"], Usuario)) ChangeTracker.OriginalValues.Remove("Usuario");
                else ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled) Usuario.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// There are no validation rules and no unique keys; GetUniqueKeyProperties returns a new
        /// empty list on each call.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality goes through IsEntityEqual. The hash below changes for one object once its ID
        /// goes from 0 to a positive value, for example from the reference hash to 42 when ID
        /// becomes 42.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
