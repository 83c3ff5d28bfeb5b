/*
 * Records an authorization given at a POS as a self-tracking entity. It holds the entity type and
 * ID it concerns, two user IDs, the texts, and creation, modification and audit fields. Scalar
 * setters record old values and mark the entity Modified. The POS navigation runs FixupPOS, which
 * moves this record between POS.Autorizacions collections and copies IDPOS. EntityTemp is not a
 * DataMember, so it is neither serialized nor tracked. Fixups are off during deserialization,
 * tracking is on afterwards, and the Deleted state releases POS.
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
    [KnownType(typeof(POS))]
    public partial class Autorizacion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDAutorizacion; } }
        public static string StaticIDPropertyName { get { return "IDAutorizacion"; } }
        public string IDPropertyName { get { return "IDAutorizacion"; } }
        /// <summary>
        /// True because IDAutorizacion alone is the key.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDAutorizacion;
        /// <summary>
        /// The key can be assigned while untracked or Added. With tracking on and State Unchanged
        /// or Modified, any different value throws and the field keeps its old value; no original
        /// value is recorded.
        /// </summary>
        [DataMember] public long IDAutorizacion { get { return _iDAutorizacion; } set { if (_iDAutorizacion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDAutorizacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDAutorizacion = value; OnPropertyChanged("IDAutorizacion"); } } }
        // The entity the authorization is about, kept in memory until it is saved; SaveAutorizacion copies its ID to IDEntidad.
        public ISTEntity EntityTemp { get; set; }
        /// <summary>
        /// A bare ID with no navigation or fixup: setting it only records the old value and marks
        /// the entity Modified.
        /// </summary>
        private long _iDEntidad;
        /// <summary>
        /// Because EntityTemp is not serialized, this ID and EntityName are what survive a round
        /// trip of the link.
        /// </summary>
        [DataMember] public long IDEntidad { get { return _iDEntidad; } set { if (_iDEntidad != value) { ChangeTracker.RecordOriginalValue("IDEntidad", _iDEntidad); _iDEntidad = value; OnPropertyChanged("IDEntidad"); } } }
        // The entity type the authorization is bound to ("Factura", "FacturaLinea"), the user who authorized the action and the one logged in at the POS, and the texts shown and typed.
        private string _entityName;
        /// <summary>
        /// Strings are compared with !=, which compares content, so assigning equal text in a new
        /// string instance records nothing.
        /// </summary>
        [DataMember] public string EntityName { get { return _entityName; } set { if (_entityName != value) { ChangeTracker.RecordOriginalValue("EntityName", _entityName); _entityName = value; OnPropertyChanged("EntityName"); } } }
        private long _iDUsuarioAutorizaAccion;
        /// <summary>
        /// Plain user IDs without navigations; unlike IDPOS, changing them never clears a
        /// reference.
        /// </summary>
        [DataMember] public long IDUsuarioAutorizaAccion { get { return _iDUsuarioAutorizaAccion; } set { if (_iDUsuarioAutorizaAccion != value) { ChangeTracker.RecordOriginalValue("IDUsuarioAutorizaAccion", _iDUsuarioAutorizaAccion); _iDUsuarioAutorizaAccion = value; OnPropertyChanged("IDUsuarioAutorizaAccion"); } } }
        private long _iDUsuarioAutorizaSistema;
        [DataMember] public long IDUsuarioAutorizaSistema { get { return _iDUsuarioAutorizaSistema; } set { if (_iDUsuarioAutorizaSistema != value) { ChangeTracker.RecordOriginalValue("IDUsuarioAutorizaSistema", _iDUsuarioAutorizaSistema); _iDUsuarioAutorizaSistema = value; OnPropertyChanged("IDUsuarioAutorizaSistema"); } } }
        private string _textoAutorizacion;
        /// <summary>
        /// Both texts are tracked separately, so editing only the typed text leaves the shown
        /// text's original untouched.
        /// </summary>
        [DataMember] public string TextoAutorizacion { get { return _textoAutorizacion; } set { if (_textoAutorizacion != value) { ChangeTracker.RecordOriginalValue("TextoAutorizacion", _textoAutorizacion); _textoAutorizacion = value; OnPropertyChanged("TextoAutorizacion"); } } }
        private string _textoAutorizacionUsuario;
        [DataMember] public string TextoAutorizacionUsuario { get { return _textoAutorizacionUsuario; } set { if (_textoAutorizacionUsuario != value) { ChangeTracker.RecordOriginalValue("TextoAutorizacionUsuario", _textoAutorizacionUsuario); _textoAutorizacionUsuario = value; OnPropertyChanged("TextoAutorizacionUsuario"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The audit fields use the same tracked setters, so filling them on an Unchanged record
        /// also moves it to Modified.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDPOS;
        /// <summary>
        /// If the attached POS has another ID, POS is set to null first, which takes this record
        /// out of that POS's Autorizacions. For example, with POS 2 attached, setting IDPOS to 5
        /// leaves POS null and IDPOS 5. This check is skipped during deserialization.
        /// </summary>
        [DataMember] public long IDPOS { get { return _iDPOS; } set { if (_iDPOS != value) { ChangeTracker.RecordOriginalValue("IDPOS", _iDPOS); if (!IsDeserializing && POS != null && POS.IDPOS != value) POS = null; _iDPOS = value; OnPropertyChanged("IDPOS"); } } }
        private POS _pOS;
        /// <summary>
        /// Inside this class POS names the property, so POS.IDPOS and POS.Autorizacions read the
        /// attached instance. Reassigning the same instance does nothing; with ManualPropertySet
        /// on, only the field is set.
        /// </summary>
        [DataMember] public POS POS { get { return _pOS; } set { if (!ReferenceEquals(_pOS, value)) { var previousValue = _pOS; _pOS = value; if (!ChangeTracker.ManualPropertySet) { FixupPOS(previousValue); OnNavigationPropertyChanged("POS"); } } } }

        private string _comentariosAuditoria;
        [DataMember] public string ComentariosAuditoria { get { return _comentariosAuditoria; } set { if (_comentariosAuditoria != value) { ChangeTracker.RecordOriginalValue("ComentariosAuditoria", _comentariosAuditoria); _comentariosAuditoria = value; OnPropertyChanged("ComentariosAuditoria"); } } }
        private int _estadoAuditoria;
        /// <summary>
        /// A bare int with no enum wrapper here; it starts at 0, while IDUsuarioAuditoria starts
        /// null.
        /// </summary>
        [DataMember] public int EstadoAuditoria { get { return _estadoAuditoria; } set { if (_estadoAuditoria != value) { ChangeTracker.RecordOriginalValue("EstadoAuditoria", _estadoAuditoria); _estadoAuditoria = value; OnPropertyChanged("EstadoAuditoria"); } } }
        private long? _iDUsuarioAuditoria;
        [DataMember] public long? IDUsuarioAuditoria { get { return _iDUsuarioAuditoria; } set { if (_iDUsuarioAuditoria != value) { ChangeTracker.RecordOriginalValue("IDUsuarioAuditoria", _iDUsuarioAuditoria); _iDUsuarioAuditoria = value; OnPropertyChanged("IDUsuarioAuditoria"); } } }
        #region ChangeTracking
        /// <summary>
        /// Explicit implementation over a private event; subscribers reach it through
        /// INotifyPropertyChanged.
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
        /// Does not touch State. A POS change marks the entity Modified only when FixupPOS's copy
        /// changes IDPOS.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazily created, so setters running before a tracker is assigned still have one; the
            // handler is attached to each tracker created here.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moving the subscription keeps Deleted handling tied to whichever tracker is current,
            // including one set by deserialization.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// While true, IDPOS skips its mismatch check and FixupPOS returns at once, so the order in
        /// which members are read does not matter.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled once deserialization completes, whatever state the serialized
        /// tracker carried.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Only POS is released; IDPOS keeps its value, and FixupPOS removes this record from the
        /// old POS's Autorizacions.
        /// </summary>
        protected virtual void ClearNavigationProperties() { POS = null; }
        private void FixupPOS(POS previousValue)
        {
            if (IsDeserializing) return;
            // The old POS loses this record before the new one gains it. The Contains guards stop
            // a second add or remove when the collection has already been updated.
            if (previousValue != null && previousValue.Autorizacions.Contains(this)) previousValue.Autorizacions.Remove(this);
            // Copying IDPOS goes through its setter, so a differing ID is recorded and marks the
            // entity Modified.
            if (POS != null) { if (!POS.Autorizacions.Contains(this)) POS.Autorizacions.Add(this); IDPOS = POS.IDPOS; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original reference drops the entry. For example, POS
                // A to B records A, and B back to A removes it; any other change records the
                // previous POS.
                if (ChangeTracker.OriginalValues.ContainsKey("POS") && ReferenceEquals(ChangeTracker.OriginalValues["POS"], POS)) ChangeTracker.OriginalValues.Remove("POS");
                else ChangeTracker.RecordOriginalValue("POS", previousValue);
                // A newly attached POS starts tracking if this record is tracked, so later edits
                // on the POS are recorded.
                if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled) POS.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No validation rules and no unique keys; each call returns a fresh empty list.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality goes through IsEntityEqual. The hash below switches from the reference hash to
        /// ID once ID becomes positive, so one object's hash changes at that point.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // The display name of an entity type, from EntitiesFields.
        public static string GetEntityDisplayName(string entity) { return ResourceHelper.GetEntytyDisplayName(entity); }
    }
}
