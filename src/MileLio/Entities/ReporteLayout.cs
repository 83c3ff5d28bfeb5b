/*
 * Stores a named report layout, optionally tied to a Usuario, as a change-tracked, serializable
 * entity. Tracked scalar setters record the old value and mark the entity Modified, and the
 * Usuario reference and its IDUsuario key are kept in step through FixupUsuario. TipoReporte is an
 * untracked view over the stored tTipo number. DesdeBD is a plain serialized flag outside change
 * tracking, which GetReporteLayout sets before handing back the same instance as an
 * IReporteLayout.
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
    [KnownType(typeof(Usuario))]
    public partial class ReporteLayout : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, IReporteLayout
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDReporteLayout; } }
        public static string StaticIDPropertyName { get { return "IDReporteLayout"; } }
        public string IDPropertyName { get { return "IDReporteLayout"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDReporteLayout;
        /// <summary>
        /// The key can change only while tracking is off or the state is Added; otherwise a
        /// different value throws. No original value is recorded for it.
        /// </summary>
        [DataMember] public long IDReporteLayout { get { return _iDReporteLayout; } set { if (_iDReporteLayout != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDReporteLayout' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDReporteLayout = value; OnPropertyChanged("IDReporteLayout"); } } }
        private long? _iDUsuario;
        /// <summary>
        /// A value that differs from the loaded Usuario's IDUsuario drops that reference before
        /// storing the new key. Setting null with a Usuario loaded also drops it, since null
        /// differs from any IDUsuario.
        /// </summary>
        [DataMember] public long? IDUsuario { get { return _iDUsuario; } set { if (_iDUsuario != value) { ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario); if (!IsDeserializing && Usuario != null && Usuario.IDUsuario != value) Usuario = null; _iDUsuario = value; OnPropertyChanged("IDUsuario"); } } }
        private string _layout;
        [DataMember] public string Layout { get { return _layout; } set { if (_layout != value) { ChangeTracker.RecordOriginalValue("Layout", _layout); _layout = value; OnPropertyChanged("Layout"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private long _tTipo;
        /// <summary>
        /// This is the stored number behind TipoReporte, tracked like the other scalars.
        /// </summary>
        [DataMember] public long tTipo { get { return _tTipo; } set { if (_tTipo != value) { ChangeTracker.RecordOriginalValue("tTipo", _tTipo); _tTipo = value; OnPropertyChanged("tTipo"); } } }
        /// <summary>
        /// The getter narrows tTipo to int and casts it to the enum, so a stored 2 reads as
        /// (TipoReporte)2. The setter goes through tTipo, so changing TipoReporte is recorded and
        /// marks the entity Modified.
        /// </summary>
        public TipoReporte TipoReporte { get { return (TipoReporte)(int)tTipo; } set { tTipo = (int)value; } }
        private bool? _elemVerifAut;
        [DataMember] public bool? ElemVerifAut { get { return _elemVerifAut; } set { if (_elemVerifAut != value) { ChangeTracker.RecordOriginalValue("ElemVerifAut", _elemVerifAut); _elemVerifAut = value; OnPropertyChanged("ElemVerifAut"); } } }
        private bool? _soloPublico;
        /// <summary>
        /// Null is kept apart from false here, because the inequality check on bool? treats them as
        /// different values.
        /// </summary>
        [DataMember] public bool? SoloPublico { get { return _soloPublico; } set { if (_soloPublico != value) { ChangeTracker.RecordOriginalValue("SoloPublico", _soloPublico); _soloPublico = value; OnPropertyChanged("SoloPublico"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private Usuario _usuario;
        /// <summary>
        /// With ManualPropertySet on, only the field changes; otherwise FixupUsuario syncs
        /// IDUsuario and subscribers are notified.
        /// </summary>
        [DataMember] public Usuario Usuario { get { return _usuario; } set { if (!ReferenceEquals(_usuario, value)) { var previousValue = _usuario; _usuario = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuario(previousValue); OnNavigationPropertyChanged("Usuario"); } } } }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Deleted and Added are kept; only other states become Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily with the delete handler; the setter moves that handler
            // to a newly assigned tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Once deserialized, the layout is tracked, so its key can no longer change unless it is
        /// Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling Usuario runs FixupUsuario, which records the previous user as the original.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Usuario = null; }
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // Usuario has no inverse collection updated here; only IDUsuario is copied. A null
            // reference leaves IDUsuario as it was.
            if (Usuario != null) { IDUsuario = Usuario.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original user removes the entry; otherwise the
                // previous user is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ReferenceEquals(ChangeTracker.OriginalValues["Usuario"], Usuario)) ChangeTracker.OriginalValues.Remove("Usuario");
                else ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                // The newly referenced user starts tracking so its own changes are captured.
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled) Usuario.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Each call returns a new empty list, so no unique constraints are declared beyond the
        /// key.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, while GetHashCode below uses ID once it is
        /// positive, so ID 7 hashes to 7.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // Copies the layout's values onto destino (its key stays).
        // True when the layout comes from the database rather than from a built-in report class.
        [DataMember] public bool DesdeBD { get; set; }
        // The stored layout as a report of the list: it is marked as coming from the database.
        public IReporteLayout GetReporteLayout() { DesdeBD = true; return this; }
        /// <summary>
        /// All the copying is done by EntityCopy.CopyScalars, with this layout as source and
        /// destino as target; the method adds nothing of its own.
        /// </summary>
        public void CopyTo(ReporteLayout destino) { EntityCopy.CopyScalars(this, destino); }
    }
}
