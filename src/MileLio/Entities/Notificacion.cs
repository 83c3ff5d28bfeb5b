/*
 * Represents a change-tracked notification with scalar fields, an optional Area reference and a
 * TrackableCollection of NotificacionAccion rows, plus a static helper that shortens a message for
 * display. Setting Area runs FixupArea, which moves this notification between Area.Notificaciones
 * lists and copies the key into IDArea; changes to Acciones reach FixupAcciones, which points
 * added items back here and clears the back-reference of removed ones. Both fixups, and the
 * foreign-key setter's mismatch check, are skipped while IsDeserializing is set. Scalar setters
 * record the old value in the ChangeTracker, created on first use, before marking the entity
 * Modified.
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
    [KnownType(typeof(Area))]
    public partial class Notificacion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDNotificacion; } }
        public static string StaticIDPropertyName { get { return "IDNotificacion"; } }
        public string IDPropertyName { get { return "IDNotificacion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDNotificacion;
        /// <summary>
        /// Key setter: a different value throws while tracking is on and the entity is not Added;
        /// no original value is recorded for it.
        /// </summary>
        [DataMember] public long IDNotificacion { get { return _iDNotificacion; } set { if (_iDNotificacion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDNotificacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDNotificacion = value; OnPropertyChanged("IDNotificacion"); } } }
        private TrackableCollection<NotificacionAccion> _acciones;
        [DataMember] public TrackableCollection<NotificacionAccion> Acciones
        {
            // Built on first read and wired to FixupAcciones, so changes made through the
            // collection reach the fixup without a separate setup step.
            get { if (_acciones == null) { _acciones = new TrackableCollection<NotificacionAccion>(); _acciones.CollectionChanged += FixupAcciones; } return _acciones; }
            // Replacing the whole collection throws while tracking is on unless ManualPropertySet
            // is set. The handler moves from the old collection to the new one; items already
            // inside the new collection are not fixed up, since no change event fires for them.
            set { if (!ReferenceEquals(_acciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_acciones != null) _acciones.CollectionChanged -= FixupAcciones; _acciones = value; if (_acciones != null) _acciones.CollectionChanged += FixupAcciones; OnNavigationPropertyChanged("Acciones"); } }
        }
        private string _mensaje;
        [DataMember] public string Mensaje { get { return _mensaje; } set { if (_mensaje != value) { ChangeTracker.RecordOriginalValue("Mensaje", _mensaje); _mensaje = value; OnPropertyChanged("Mensaje"); } } }
        private DateTime? _fechaLimite;
        [DataMember] public DateTime? FechaLimite { get { return _fechaLimite; } set { if (_fechaLimite != value) { ChangeTracker.RecordOriginalValue("FechaLimite", _fechaLimite); _fechaLimite = value; OnPropertyChanged("FechaLimite"); } } }
        private long _iDEntidad;
        [DataMember] public long IDEntidad { get { return _iDEntidad; } set { if (_iDEntidad != value) { ChangeTracker.RecordOriginalValue("IDEntidad", _iDEntidad); _iDEntidad = value; OnPropertyChanged("IDEntidad"); } } }
        private int _tEntidad;
        [DataMember] public int tEntidad { get { return _tEntidad; } set { if (_tEntidad != value) { ChangeTracker.RecordOriginalValue("tEntidad", _tEntidad); _tEntidad = value; OnPropertyChanged("tEntidad"); } } }
        private long _iDEmpresa;
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private long? _iDSucursalDestino;
        [DataMember] public long? IDSucursalDestino { get { return _iDSucursalDestino; } set { if (_iDSucursalDestino != value) { ChangeTracker.RecordOriginalValue("IDSucursalDestino", _iDSucursalDestino); _iDSucursalDestino = value; OnPropertyChanged("IDSucursalDestino"); } } }
        private long _iDSucursalOrigen;
        [DataMember] public long IDSucursalOrigen { get { return _iDSucursalOrigen; } set { if (_iDSucursalOrigen != value) { ChangeTracker.RecordOriginalValue("IDSucursalOrigen", _iDSucursalOrigen); _iDSucursalOrigen = value; OnPropertyChanged("IDSucursalOrigen"); } } }
        private long? _iDUsuarioAsignado;
        [DataMember] public long? IDUsuarioAsignado { get { return _iDUsuarioAsignado; } set { if (_iDUsuarioAsignado != value) { ChangeTracker.RecordOriginalValue("IDUsuarioAsignado", _iDUsuarioAsignado); _iDUsuarioAsignado = value; OnPropertyChanged("IDUsuarioAsignado"); } } }
        private string _titulo;
        [DataMember] public string Titulo { get { return _titulo; } set { if (_titulo != value) { ChangeTracker.RecordOriginalValue("Titulo", _titulo); _titulo = value; OnPropertyChanged("Titulo"); } } }
        private int? _tEstadoNotificacion;
        [DataMember] public int? tEstadoNotificacion { get { return _tEstadoNotificacion; } set { if (_tEstadoNotificacion != value) { ChangeTracker.RecordOriginalValue("tEstadoNotificacion", _tEstadoNotificacion); _tEstadoNotificacion = value; OnPropertyChanged("tEstadoNotificacion"); } } }
        private int? _tTipoNotificacion;
        [DataMember] public int? tTipoNotificacion { get { return _tTipoNotificacion; } set { if (_tTipoNotificacion != value) { ChangeTracker.RecordOriginalValue("tTipoNotificacion", _tTipoNotificacion); _tTipoNotificacion = value; OnPropertyChanged("tTipoNotificacion"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDArea;
        /// <summary>
        /// Nullable foreign key. Assigning null also clears a loaded Area, because Area.IDArea is a
        /// long and never equals null; a different number clears it too, while the matching number
        /// keeps it. The reference is cleared before the field is stored.
        /// </summary>
        [DataMember] public long? IDArea { get { return _iDArea; } set { if (_iDArea != value) { ChangeTracker.RecordOriginalValue("IDArea", _iDArea); if (!IsDeserializing && Area != null && Area.IDArea != value) Area = null; _iDArea = value; OnPropertyChanged("IDArea"); } } }
        private Area _area;
        /// <summary>
        /// Field first, then FixupArea and the event; with ManualPropertySet on, only the field
        /// changes.
        /// </summary>
        [DataMember] public Area Area { get { return _area; } set { if (!ReferenceEquals(_area, value)) { var previousValue = _area; _area = value; if (!ChangeTracker.ManualPropertySet) { FixupArea(previousValue); OnNavigationPropertyChanged("Area"); } } } }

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
            // Lazy creation means the first property set on a new notification also creates its
            // tracker and the Deleted subscription.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Once deserialization ends, fixups run again and tracking is switched on.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Acciones is emptied in place rather than replaced, because the Acciones setter throws
        /// while tracking is on; Area = null goes through the setter and runs FixupArea.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Acciones.Clear(); Area = null; }
        private void FixupAcciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added action is pointed here through its Notificacion setter, which also sets
            // its IDNotificacion; since the item is already in Acciones, its own fixup does not
            // add it again. With tracking on, an untracked item is started and the addition is
            // recorded under "Acciones".
            if (e.NewItems != null) foreach (NotificacionAccion item in e.NewItems) { item.Notificacion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Acciones", item); } }
            // A removed action loses its back-reference only if it still points here, so an action
            // already moved to another notification keeps its new parent. The removal is recorded
            // whenever tracking is on.
            if (e.OldItems != null) foreach (NotificacionAccion item in e.OldItems) { if (ReferenceEquals(item.Notificacion, this)) item.Notificacion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Acciones", item); }
        }
        private void FixupArea(Area previousValue)
        {
            if (IsDeserializing) return;
            // Leaves the old area's Notificaciones only if still listed there.
            if (previousValue != null && previousValue.Notificaciones.Contains(this)) previousValue.Notificaciones.Remove(this);
            // Joins the new area's list once, then copies its key into IDArea; the IDArea setter
            // keeps Area because the IDs now match.
            if (Area != null) { if (!Area.Notificaciones.Contains(this)) Area.Notificaciones.Add(this); IDArea = Area.IDArea; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // An assignment that restores the recorded original Area removes the entry; any
                // other change records the reference it replaced.
                if (ChangeTracker.OriginalValues.ContainsKey("Area") && ReferenceEquals(ChangeTracker.OriginalValues["Area"], Area)) ChangeTracker.OriginalValues.Remove("Area");
                else ChangeTracker.RecordOriginalValue("Area", previousValue);
                // Calls StartTracking on a newly attached Area whose tracking is off.
                if (Area != null && !Area.ChangeTracker.ChangeTrackingEnabled) Area.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        /// <summary>
        /// Maximum number of characters kept from the first line by GetShortDescription before
        /// "..." is appended.
        /// </summary>
        public const int LargoDescripcionCorta = 100;
        // The message's first line, cut to LargoDescripcionCorta characters with "..." when longer.
        public static string GetShortDescription(string mensaje)
        {
            // Null and empty input give an empty string rather than throwing.
            if (string.IsNullOrEmpty(mensaje)) return string.Empty;
            // Splits on CR and LF and drops empty pieces, so CRLF pairs and blank leading lines
            // are skipped; a message made only of line breaks gives an empty line.
            string linea = mensaje.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
            // The ellipsis is added when the line is cut or when the trimmed message is longer
            // than the line, meaning more text follows. Examples: "Hola\nmundo" gives "Hola..."; a
            // 150-character single line gives its first 100 characters plus "..."; "Hola" stays
            // "Hola".
            return linea.Length > LargoDescripcionCorta || linea.Length < mensaje.Trim().Length
                ? (linea.Length > LargoDescripcionCorta ? linea.Substring(0, LargoDescripcionCorta) : linea) + "..." : linea;
        }
    }
}
