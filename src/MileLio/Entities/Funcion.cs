/*
 * Holds one function record with a name, an EnRol flag, audit stamps, a parent FuncionAgrupador
 * and a many-to-many Roles list, in the self-tracking style: the setters feed a lazily created
 * ObjectChangeTracker. Scalar setters pass the old value to the tracker and go through
 * OnPropertyChanged. The FuncionAgrupador reference and the Roles collection go through fixup
 * methods that mirror each change into the other side's Funciones collection and keep
 * IDFuncionAgrupador in step with the reference. While a data-contract deserialization runs,
 * IsDeserializing turns those fixups off, and when it ends tracking is switched on. IsReference
 * keeps shared and circular references as single objects in the serialized graph.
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
    [KnownType(typeof(FuncionAgrupador))]
    [KnownType(typeof(Rol))]
    public partial class Funcion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFuncion; } }
        /// <summary>
        /// Each static and instance pair returns the same constant, so the key name and the
        /// single-key answer can be read with or without an instance.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDFuncion"; } }
        public string IDPropertyName { get { return "IDFuncion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFuncion;
        /// <summary>
        /// The key may change only while tracking is off or the entity is in the Added state;
        /// otherwise any different value throws. Unlike the other scalars it hands no original
        /// value to the tracker, though OnPropertyChanged still runs.
        /// </summary>
        [DataMember] public long IDFuncion { get { return _iDFuncion; } set { if (_iDFuncion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFuncion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFuncion = value; OnPropertyChanged("IDFuncion"); } } }
        private bool _enRol;
        /// <summary>
        /// Each scalar setter does nothing for an equal value; otherwise the old value goes to
        /// RecordOriginalValue before it is overwritten, and OnPropertyChanged runs after.
        /// </summary>
        [DataMember] public bool EnRol { get { return _enRol; } set { if (_enRol != value) { ChangeTracker.RecordOriginalValue("EnRol", _enRol); _enRol = value; OnPropertyChanged("EnRol"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDFuncionAgrupador;
        /// <summary>
        /// When the loaded FuncionAgrupador carries a different ID than the new value, the
        /// reference is dropped first so it cannot contradict the key, and its fixup takes this
        /// entity out of the old parent's Funciones. Example: parent has ID 3 and the key is set to
        /// 7, so FuncionAgrupador ends null and the key is 7. This is skipped while deserializing,
        /// when the serializer may set the key before the reference.
        /// </summary>
        [DataMember] public long IDFuncionAgrupador { get { return _iDFuncionAgrupador; } set { if (_iDFuncionAgrupador != value) { ChangeTracker.RecordOriginalValue("IDFuncionAgrupador", _iDFuncionAgrupador); if (!IsDeserializing && FuncionAgrupador != null && FuncionAgrupador.IDFuncionAgrupador != value) FuncionAgrupador = null; _iDFuncionAgrupador = value; OnPropertyChanged("IDFuncionAgrupador"); } } }
        private FuncionAgrupador _funcionAgrupador;
        /// <summary>
        /// Compared by reference, so an equal but distinct instance still counts as a change. With
        /// ManualPropertySet the field is stored with no fixup and no event.
        /// </summary>
        [DataMember] public FuncionAgrupador FuncionAgrupador { get { return _funcionAgrupador; } set { if (!ReferenceEquals(_funcionAgrupador, value)) { var previousValue = _funcionAgrupador; _funcionAgrupador = value; if (!ChangeTracker.ManualPropertySet) { FixupFuncionAgrupador(previousValue); OnNavigationPropertyChanged("FuncionAgrupador"); } } } }
        private TrackableCollection<Rol> _roles;
        [DataMember] public TrackableCollection<Rol> Roles
        {
            // Created on first read and wired to FixupRoles, so each later change to the list is
            // mirrored.
            get { if (_roles == null) { _roles = new TrackableCollection<Rol>(); _roles.CollectionChanged += FixupRoles; } return _roles; }
            // Replacing the whole list is refused while tracking is on unless ManualPropertySet is
            // set. The handler moves from the old list to the new one, and items already in the
            // new list get no fixup.
            set { if (!ReferenceEquals(_roles, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_roles != null) _roles.CollectionChanged -= FixupRoles; _roles = value; if (_roles != null) _roles.CollectionChanged += FixupRoles; OnNavigationPropertyChanged("Roles"); } }
        }

        #region ChangeTracking
        /// <summary>
        /// Handlers added through INotifyPropertyChanged land on the private event, which both
        /// notify methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading ChangeTracker here creates a tracker if the entity had none.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes raise the event but leave the state alone; they are recorded through
        /// original values and collection records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and hooked to HandleObjectStateChanging, so a move to Deleted
            // clears the navigations.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // A replacement tracker takes over the hook and the old one is unhooked, so only the
            // current tracker can clear navigations.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// An entity read from a data contract comes back with tracking on, so from then on its key
        /// is fixed unless Added and Roles cannot be replaced.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The reference is cleared through its property so FixupFuncionAgrupador detaches this
        /// entity from the parent's Funciones.
        /// </summary>
        protected virtual void ClearNavigationProperties() { FuncionAgrupador = null; Roles.Clear(); }
        private void FixupFuncionAgrupador(FuncionAgrupador previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Funciones.Contains(this)) previousValue.Funciones.Remove(this);
            // The Contains checks keep this entity from being listed twice. Copying the parent's
            // ID through the key setter does not drop the reference again, since the IDs now
            // match.
            if (FuncionAgrupador != null) { if (!FuncionAgrupador.Funciones.Contains(this)) FuncionAgrupador.Funciones.Add(this); IDFuncionAgrupador = FuncionAgrupador.IDFuncionAgrupador; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference comes back to the value first recorded, the entry is removed so
                // the navigation no longer counts as changed. Example: A to B records A; B back to
                // A finds A recorded and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("FuncionAgrupador") && ReferenceEquals(ChangeTracker.OriginalValues["FuncionAgrupador"], FuncionAgrupador)) ChangeTracker.OriginalValues.Remove("FuncionAgrupador");
                else ChangeTracker.RecordOriginalValue("FuncionAgrupador", previousValue);
                // A parent linked to a tracked entity starts tracking too.
                if (FuncionAgrupador != null && !FuncionAgrupador.ChangeTracker.ChangeTrackingEnabled) FuncionAgrupador.StartTracking();
            }
        }
        private void FixupRoles(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added role gets this entity in its Funciones; with tracking on, the role starts
            // tracking if needed and is recorded as added to Roles.
            if (e.NewItems != null) foreach (Rol item in e.NewItems) { if (!item.Funciones.Contains(this)) item.Funciones.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Roles", item); } }
            // Each removed role loses this entity from its Funciones and, with tracking on, is
            // recorded as removed from Roles.
            if (e.OldItems != null) foreach (Rol item in e.OldItems) { if (item.Funciones.Contains(this)) item.Funciones.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Roles", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list on each call: no unique constraint is declared, and Validate above
        /// checks nothing.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // Tells the bound views that EnRol is to be read again (see FuncionAgrupador.RaiseEnRol).
        public void RaiseEnRol() { OnPropertyChanged("EnRol"); }
    }
}
