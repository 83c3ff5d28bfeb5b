/*
 * Keeps a shelving unit's data as a serializable self-tracking entity. Each scalar setter records
 * the old value in its ObjectChangeTracker and raises a change event. The key may only change
 * before tracking starts or while the entity is Added. The Pasillo reference and the Estantes and
 * Ubicaciones collections are kept in step by Fixup methods: setting Pasillo adds this unit to the
 * aisle's Estanterias and copies the aisle's key into IDPasillo, and adding a location points that
 * location back here. Fixups pause during data-contract deserialization, tracking is switched on
 * when it ends, and a move to Deleted drops every navigation.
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
    [KnownType(typeof(DepositoPasillo))]
    [KnownType(typeof(DepositoUbicacion))]
    public partial class DepositoEstanteria : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDepositoEstanteria; } }
        public static string StaticIDPropertyName { get { return "IDDepositoEstanteria"; } }
        public string IDPropertyName { get { return "IDDepositoEstanteria"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDDepositoEstanteria;
        /// <summary>
        /// Once tracking is on, changing the key throws unless the entity is still Added. Unlike
        /// other scalars, no original value is recorded for it, and assigning the current value
        /// does nothing.
        /// </summary>
        [DataMember] public long IDDepositoEstanteria { get { return _iDDepositoEstanteria; } set { if (_iDDepositoEstanteria != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDepositoEstanteria' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDepositoEstanteria = value; OnPropertyChanged("IDDepositoEstanteria"); } } }
        private TrackableCollection<DepositoEstante> _estantes;
        [DataMember] public TrackableCollection<DepositoEstante> Estantes
        {
            // Created on first read and subscribed to FixupEstantes, so adds and removes made
            // through this collection reach the tracker whenever tracking is on.
            get { if (_estantes == null) { _estantes = new TrackableCollection<DepositoEstante>(); _estantes.CollectionChanged += FixupEstantes; } return _estantes; }
            // Swapping in a whole collection throws while tracking is on, unless the tracker is in
            // manual-set mode. Otherwise the fixup handler moves from the old instance to the new
            // one, so only the current collection raises fixups.
            set { if (!ReferenceEquals(_estantes, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_estantes != null) _estantes.CollectionChanged -= FixupEstantes; _estantes = value; if (_estantes != null) _estantes.CollectionChanged += FixupEstantes; OnNavigationPropertyChanged("Estantes"); } }
        }
        private string _nombre;
        /// <summary>
        /// Every scalar setter has this shape: an equal value is ignored, the old value is recorded
        /// under the property's name before it is overwritten, and OnPropertyChanged then moves an
        /// Unchanged entity to Modified.
        /// </summary>
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private int _tLado;
        [DataMember] public int tLado { get { return _tLado; } set { if (_tLado != value) { ChangeTracker.RecordOriginalValue("tLado", _tLado); _tLado = value; OnPropertyChanged("tLado"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDPasillo;
        /// <summary>
        /// Changing the foreign key drops a loaded Pasillo whose key no longer matches. Example:
        /// Pasillo has IDDepositoPasillo 4 and IDPasillo is set to 9. Pasillo becomes null, which
        /// runs FixupPasillo and removes this unit from that aisle's Estanterias, and then 9 is
        /// stored. During deserialization the reference is left alone.
        /// </summary>
        [DataMember] public long IDPasillo { get { return _iDPasillo; } set { if (_iDPasillo != value) { ChangeTracker.RecordOriginalValue("IDPasillo", _iDPasillo); if (!IsDeserializing && Pasillo != null && Pasillo.IDDepositoPasillo != value) Pasillo = null; _iDPasillo = value; OnPropertyChanged("IDPasillo"); } } }
        private DepositoPasillo _pasillo;
        /// <summary>
        /// The field is written before FixupPasillo runs, so the fixup sees the new aisle. In
        /// manual-set mode only the field changes, with no fixup, no original value and no event.
        /// </summary>
        [DataMember] public DepositoPasillo Pasillo { get { return _pasillo; } set { if (!ReferenceEquals(_pasillo, value)) { var previousValue = _pasillo; _pasillo = value; if (!ChangeTracker.ManualPropertySet) { FixupPasillo(previousValue); OnNavigationPropertyChanged("Pasillo"); } } } }
        private TrackableCollection<DepositoUbicacion> _ubicaciones;
        [DataMember] public TrackableCollection<DepositoUbicacion> Ubicaciones
        {
            get { if (_ubicaciones == null) { _ubicaciones = new TrackableCollection<DepositoUbicacion>(); _ubicaciones.CollectionChanged += FixupUbicaciones; } return _ubicaciones; }
            set { if (!ReferenceEquals(_ubicaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_ubicaciones != null) _ubicaciones.CollectionChanged -= FixupUbicaciones; _ubicaciones = value; if (_ubicaciones != null) _ubicaciones.CollectionChanged += FixupUbicaciones; OnNavigationPropertyChanged("Ubicaciones"); } }
        }
        /// <summary>
        /// Not a data member: it casts tLado to and from Lado, so changes are tracked and
        /// serialized only as tLado. The cast does not check the number, so a tLado with no
        /// matching member comes back as that raw value.
        /// </summary>
        public Lado Lado { get { return (Lado)tLado; } set { tLado = (int)value; } }

        private int _orden;
        [DataMember] public int Orden { get { return _orden; } set { if (_orden != value) { ChangeTracker.RecordOriginalValue("Orden", _orden); _orden = value; OnPropertyChanged("Orden"); } } }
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
        /// Raises the event but leaves the state alone, since the fixups keep navigation history as
        /// original values and collection records.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Replacing the tracker, including when one is read from serialized data, moves the
            // state handler to the new tracker, so the Deleted hook follows whichever tracker is
            // current.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, every
        /// fixup and the IDPasillo reference check return early, so filling the graph from the
        /// stream is not recorded as changes and items are not added to the other ends a second
        /// time.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Setting Pasillo to null runs FixupPasillo, which removes this unit from the aisle's
        /// Estanterias and, under tracking, keeps the old aisle as the original value.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Estantes.Clear(); Pasillo = null; Ubicaciones.Clear(); }
        private void FixupEstantes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // For a new shelf, the handler starts its tracking if needed and records the addition.
            // Unlike FixupUbicaciones, it sets no reference on the item.
            if (e.NewItems != null) foreach (DepositoEstante item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Estantes", item); } }
            if (e.OldItems != null) foreach (DepositoEstante item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Estantes", item); }
        }
        private void FixupPasillo(DepositoPasillo previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Estanterias.Contains(this)) previousValue.Estanterias.Remove(this);
            // Copying the aisle's key runs the IDPasillo setter, which now sees a matching Pasillo
            // and keeps it.
            if (Pasillo != null) { if (!Pasillo.Estanterias.Contains(this)) Pasillo.Estanterias.Add(this); IDPasillo = Pasillo.IDDepositoPasillo; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the original aisle cancels the record. Example: A is replaced by B,
                // so A is recorded as the original. Setting A again finds A as the original and
                // removes the entry instead of recording B.
                if (ChangeTracker.OriginalValues.ContainsKey("Pasillo") && ReferenceEquals(ChangeTracker.OriginalValues["Pasillo"], Pasillo)) ChangeTracker.OriginalValues.Remove("Pasillo");
                else ChangeTracker.RecordOriginalValue("Pasillo", previousValue);
                if (Pasillo != null && !Pasillo.ChangeTracker.ChangeTrackingEnabled) Pasillo.StartTracking();
            }
        }
        private void FixupUbicaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (DepositoUbicacion item in e.NewItems) { item.Estanteria = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Ubicaciones", item); } }
            // A removed location is unlinked only if it still points here, so one already moved to
            // another unit keeps its new Estanteria.
            if (e.OldItems != null) foreach (DepositoUbicacion item in e.OldItems) { if (ReferenceEquals(item.Estanteria, this)) item.Estanteria = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Ubicaciones", item); }
        }
        #endregion

        /// <summary>
        /// Performs no checks and declares no unique constraints.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
