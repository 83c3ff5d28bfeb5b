/*
 * Holds one promotion's place inside a promotion group: its commission figures, audit fields, an
 * order value, and three lists of things it disables, which are payment plans, financial
 * promotions and other group entries. Scalar setters store the old value in ChangeTracker and mark
 * the entity Modified. Key setters drop a loaded reference whose key no longer matches. Reference
 * and list changes go through the Fixup methods, which copy keys, keep the other side's lists in
 * step where one exists, and start tracking on related entities. While deserializing, every fixup
 * is suspended, and tracking is switched on once deserialization ends.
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
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(Promocion))]
    [KnownType(typeof(PromocionFinanciera))]
    [KnownType(typeof(PromocionesGrupo))]
    [KnownType(typeof(TipoEmpleado))]
    public partial class PromocionEnGrupo : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, IComsRule
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDPromocionEnGrupo; } }
        /// <summary>
        /// Both name properties return the key property's name as text, so renaming
        /// IDPromocionEnGrupo means changing both strings.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDPromocionEnGrupo"; } }
        public string IDPropertyName { get { return "IDPromocionEnGrupo"; } }
        /// <summary>
        /// The key has a single column, so ID alone identifies an entry.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDPromocionEnGrupo;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; a tracked
        /// Unchanged or Modified entity throws. Unlike the other scalars, it records no original
        /// value.
        /// </summary>
        [DataMember] public long IDPromocionEnGrupo { get { return _iDPromocionEnGrupo; } set { if (_iDPromocionEnGrupo != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDPromocionEnGrupo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDPromocionEnGrupo = value; OnPropertyChanged("IDPromocionEnGrupo"); } } }
        private double _comision;
        /// <summary>
        /// Scalar setters share this shape. An equal value does nothing. Otherwise the old value is
        /// recorded under the property's name, the new value is stored, and OnPropertyChanged marks
        /// the state Modified.
        /// </summary>
        [DataMember] public double Comision { get { return _comision; } set { if (_comision != value) { ChangeTracker.RecordOriginalValue("Comision", _comision); _comision = value; OnPropertyChanged("Comision"); } } }
        private long _iDPromocion;
        /// <summary>
        /// A key that disagrees with the loaded Promocion drops the reference. With
        /// Promocion.IDPromocion at 5, assigning 7 nulls Promocion and then stores 7.
        /// FixupPromocion writes the matching key, so it never triggers this drop. The check is
        /// skipped while deserializing.
        /// </summary>
        [DataMember] public long IDPromocion { get { return _iDPromocion; } set { if (_iDPromocion != value) { ChangeTracker.RecordOriginalValue("IDPromocion", _iDPromocion); if (!IsDeserializing && Promocion != null && Promocion.IDPromocion != value) Promocion = null; _iDPromocion = value; OnPropertyChanged("IDPromocion"); } } }
        private long _iDPromocionesGrupo;
        /// <summary>
        /// The same rule applies to the group. Clearing PromocionesGrupo through its setter also
        /// removes this entry from the old group's PromocionesEnGrupo.
        /// </summary>
        [DataMember] public long IDPromocionesGrupo { get { return _iDPromocionesGrupo; } set { if (_iDPromocionesGrupo != value) { ChangeTracker.RecordOriginalValue("IDPromocionesGrupo", _iDPromocionesGrupo); if (!IsDeserializing && PromocionesGrupo != null && PromocionesGrupo.IDPromocionesGrupo != value) PromocionesGrupo = null; _iDPromocionesGrupo = value; OnPropertyChanged("IDPromocionesGrupo"); } } }
        private long? _iDTipoEmpleado;
        /// <summary>
        /// This key is nullable. A key that no longer matches the loaded TipoEmpleado drops that
        /// reference in the same way.
        /// </summary>
        [DataMember] public long? IDTipoEmpleado { get { return _iDTipoEmpleado; } set { if (_iDTipoEmpleado != value) { ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado); if (!IsDeserializing && TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value) TipoEmpleado = null; _iDTipoEmpleado = value; OnPropertyChanged("IDTipoEmpleado"); } } }
        private decimal _ptajeComision;
        [DataMember] public decimal PtajeComision { get { return _ptajeComision; } set { if (_ptajeComision != value) { ChangeTracker.RecordOriginalValue("PtajeComision", _ptajeComision); _ptajeComision = value; OnPropertyChanged("PtajeComision"); } } }
        private double _ptajePagaTercero;
        [DataMember] public double PtajePagaTercero { get { return _ptajePagaTercero; } set { if (_ptajePagaTercero != value) { ChangeTracker.RecordOriginalValue("PtajePagaTercero", _ptajePagaTercero); _ptajePagaTercero = value; OnPropertyChanged("PtajePagaTercero"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private int _orden;
        [DataMember] public int Orden { get { return _orden; } set { if (_orden != value) { ChangeTracker.RecordOriginalValue("Orden", _orden); _orden = value; OnPropertyChanged("Orden"); } } }
        private TrackableCollection<PlanPagos> _planesPagosDeshabilita;
        [DataMember] public TrackableCollection<PlanPagos> PlanesPagosDeshabilita
        {
            // Created on first read and hooked to FixupPlanesPagosDeshabilita, so the getter never
            // returns null and each Add or Remove goes through the fixup.
            get { if (_planesPagosDeshabilita == null) { _planesPagosDeshabilita = new TrackableCollection<PlanPagos>(); _planesPagosDeshabilita.CollectionChanged += FixupPlanesPagosDeshabilita; } return _planesPagosDeshabilita; }
            // Replacing the whole list throws while tracking is on, unless ManualPropertySet is
            // set. The handler moves from the old list to the new one, so the old list stops
            // syncing this entity.
            set { if (!ReferenceEquals(_planesPagosDeshabilita, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_planesPagosDeshabilita != null) _planesPagosDeshabilita.CollectionChanged -= FixupPlanesPagosDeshabilita; _planesPagosDeshabilita = value; if (_planesPagosDeshabilita != null) _planesPagosDeshabilita.CollectionChanged += FixupPlanesPagosDeshabilita; OnNavigationPropertyChanged("PlanesPagosDeshabilita"); } }
        }
        private Promocion _promocion;
        /// <summary>
        /// With ManualPropertySet, only the field changes: there is no fixup, no key copy and no
        /// notification. Otherwise FixupPromocion gets the previous reference so it can be recorded
        /// as the original.
        /// </summary>
        [DataMember] public Promocion Promocion { get { return _promocion; } set { if (!ReferenceEquals(_promocion, value)) { var previousValue = _promocion; _promocion = value; if (!ChangeTracker.ManualPropertySet) { FixupPromocion(previousValue); OnNavigationPropertyChanged("Promocion"); } } } }
        private TrackableCollection<PromocionFinanciera> _promocionesFinancieraDeshabilita;
        [DataMember] public TrackableCollection<PromocionFinanciera> PromocionesFinancieraDeshabilita
        {
            // Same lazy creation as PlanesPagosDeshabilita, wired to
            // FixupPromocionesFinancieraDeshabilita.
            get { if (_promocionesFinancieraDeshabilita == null) { _promocionesFinancieraDeshabilita = new TrackableCollection<PromocionFinanciera>(); _promocionesFinancieraDeshabilita.CollectionChanged += FixupPromocionesFinancieraDeshabilita; } return _promocionesFinancieraDeshabilita; }
            set { if (!ReferenceEquals(_promocionesFinancieraDeshabilita, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesFinancieraDeshabilita != null) _promocionesFinancieraDeshabilita.CollectionChanged -= FixupPromocionesFinancieraDeshabilita; _promocionesFinancieraDeshabilita = value; if (_promocionesFinancieraDeshabilita != null) _promocionesFinancieraDeshabilita.CollectionChanged += FixupPromocionesFinancieraDeshabilita; OnNavigationPropertyChanged("PromocionesFinancieraDeshabilita"); } }
        }
        private PromocionesGrupo _promocionesGrupo;
        /// <summary>
        /// Same shape as Promocion. FixupPromocionesGrupo moves this entry from the old group's
        /// list to the new one.
        /// </summary>
        [DataMember] public PromocionesGrupo PromocionesGrupo { get { return _promocionesGrupo; } set { if (!ReferenceEquals(_promocionesGrupo, value)) { var previousValue = _promocionesGrupo; _promocionesGrupo = value; if (!ChangeTracker.ManualPropertySet) { FixupPromocionesGrupo(previousValue); OnNavigationPropertyChanged("PromocionesGrupo"); } } } }
        private TipoEmpleado _tipoEmpleado;
        [DataMember] public TipoEmpleado TipoEmpleado { get { return _tipoEmpleado; } set { if (!ReferenceEquals(_tipoEmpleado, value)) { var previousValue = _tipoEmpleado; _tipoEmpleado = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoEmpleado(previousValue); OnNavigationPropertyChanged("TipoEmpleado"); } } } }

        private TrackableCollection<PromocionEnGrupo> _promocionesDeshabilita;
        [DataMember] public TrackableCollection<PromocionEnGrupo> PromocionesDeshabilita
        {
            // Lists other group entries. Its fixup only handles tracking and changes nothing on
            // the listed entries.
            get { if (_promocionesDeshabilita == null) { _promocionesDeshabilita = new TrackableCollection<PromocionEnGrupo>(); _promocionesDeshabilita.CollectionChanged += FixupPromocionesDeshabilita; } return _promocionesDeshabilita; }
            set { if (!ReferenceEquals(_promocionesDeshabilita, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesDeshabilita != null) _promocionesDeshabilita.CollectionChanged -= FixupPromocionesDeshabilita; _promocionesDeshabilita = value; if (_promocionesDeshabilita != null) _promocionesDeshabilita.CollectionChanged += FixupPromocionesDeshabilita; OnNavigationPropertyChanged("PromocionesDeshabilita"); } }
        }
        // As a commission rule the group entry pays its own commission under its promotion's name and condition.
        decimal IComsRule.Comision { get { return (decimal)Comision; } }
        /// <summary>
        /// Both names come from Promocion and are null whenever it is not loaded, even if
        /// IDPromocion is set.
        /// </summary>
        string IComsRule.Nombre { get { return Promocion != null ? Promocion.Nombre : null; } }
        string IComsRule.TextoRegla { get { return Promocion != null ? Promocion.TextoCondicion : null; } }
        #region ChangeTracking
        /// <summary>
        /// Implemented explicitly, so handlers attach only through an INotifyPropertyChanged
        /// reference. Both notifying methods raise through _propertyChanged.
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
        /// Does not touch State. A reference change marks Modified only when its fixup writes a new
        /// key through a scalar setter.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and subscribed to ObjectStateChanging, so even a first read
            // of State yields a working tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The replaced tracker is unsubscribed, so its state changes no longer clear this
            // entity's references. After assigning null, the next read creates a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// While true, each Fixup method returns at once and key setters skip their reference
        /// check, so members can be restored in any order.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// A deserialized entity comes back with tracking switched on.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// References are nulled through their setters. Unless ManualPropertySet is on, the group
        /// and employee-type fixups remove this entry from their PromocionesEnGrupo, and
        /// IDTipoEmpleado becomes null.
        /// </summary>
        protected virtual void ClearNavigationProperties() { PlanesPagosDeshabilita.Clear(); Promocion = null; PromocionesFinancieraDeshabilita.Clear(); PromocionesGrupo = null; TipoEmpleado = null; PromocionesDeshabilita.Clear(); }
        private void FixupPlanesPagosDeshabilita(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added plan gets this entry in its PromocionesDeshabilita unless it is already
            // there, so a pair is never listed twice. With tracking on, an untracked plan starts
            // tracking and the addition is logged under "PlanesPagosDeshabilita".
            if (e.NewItems != null) foreach (PlanPagos item in e.NewItems) { if (!item.PromocionesDeshabilita.Contains(this)) item.PromocionesDeshabilita.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PlanesPagosDeshabilita", item); } }
            // Removal mirrors addition. The removal is logged whether or not the plan still listed
            // this entry.
            if (e.OldItems != null) foreach (PlanPagos item in e.OldItems) { if (item.PromocionesDeshabilita.Contains(this)) item.PromocionesDeshabilita.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PlanesPagosDeshabilita", item); }
        }
        private void FixupPromocion(Promocion previousValue)
        {
            if (IsDeserializing) return;
            // Only the key is copied; no list on Promocion is updated. The IDPromocion setter
            // records the old key and marks the entity Modified. Clearing Promocion leaves
            // IDPromocion unchanged.
            if (Promocion != null) { IDPromocion = Promocion.IDPromocion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going A, then B, then back to A finds A stored as the original, so the entry is
                // removed and the reference stops counting as changed. Otherwise the previous
                // reference is passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Promocion") && ReferenceEquals(ChangeTracker.OriginalValues["Promocion"], Promocion)) ChangeTracker.OriginalValues.Remove("Promocion");
                else ChangeTracker.RecordOriginalValue("Promocion", previousValue);
                // The newly referenced entity starts tracking so its own later edits are recorded.
                if (Promocion != null && !Promocion.ChangeTracker.ChangeTrackingEnabled) Promocion.StartTracking();
            }
        }
        private void FixupPromocionesFinancieraDeshabilita(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same sync as the plans, against each financial promotion's PromocionesDesahbilita,
            // logged as "PromocionesFinancieraDeshabilita".
            if (e.NewItems != null) foreach (PromocionFinanciera item in e.NewItems) { if (!item.PromocionesDesahbilita.Contains(this)) item.PromocionesDesahbilita.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesFinancieraDeshabilita", item); } }
            if (e.OldItems != null) foreach (PromocionFinanciera item in e.OldItems) { if (item.PromocionesDesahbilita.Contains(this)) item.PromocionesDesahbilita.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesFinancieraDeshabilita", item); }
        }
        private void FixupPromocionesGrupo(PromocionesGrupo previousValue)
        {
            if (IsDeserializing) return;
            // The entry is removed from the old group before it is added to the new one, so after
            // a move it sits only in the new group's list.
            if (previousValue != null && previousValue.PromocionesEnGrupo.Contains(this)) previousValue.PromocionesEnGrupo.Remove(this);
            // The group's key is copied next. A group not yet stored, with IDPromocionesGrupo 0,
            // gives this entry key 0 until it is reassigned.
            if (PromocionesGrupo != null) { if (!PromocionesGrupo.PromocionesEnGrupo.Contains(this)) PromocionesGrupo.PromocionesEnGrupo.Add(this); IDPromocionesGrupo = PromocionesGrupo.IDPromocionesGrupo; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("PromocionesGrupo") && ReferenceEquals(ChangeTracker.OriginalValues["PromocionesGrupo"], PromocionesGrupo)) ChangeTracker.OriginalValues.Remove("PromocionesGrupo");
                else ChangeTracker.RecordOriginalValue("PromocionesGrupo", previousValue);
                if (PromocionesGrupo != null && !PromocionesGrupo.ChangeTracker.ChangeTrackingEnabled) PromocionesGrupo.StartTracking();
            }
        }
        private void FixupTipoEmpleado(TipoEmpleado previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.PromocionesEnGrupo.Contains(this)) previousValue.PromocionesEnGrupo.Remove(this);
            // Same move between employee types' PromocionesEnGrupo lists, followed by copying the
            // key.
            if (TipoEmpleado != null) { if (!TipoEmpleado.PromocionesEnGrupo.Contains(this)) TipoEmpleado.PromocionesEnGrupo.Add(this); IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoEmpleado = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado") && ReferenceEquals(ChangeTracker.OriginalValues["TipoEmpleado"], TipoEmpleado)) ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                else ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled) TipoEmpleado.StartTracking();
            }
        }
        private void FixupPromocionesDeshabilita(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // There is no inverse list here. Added entries only start tracking and are logged
            // under "PromocionesDeshabilita".
            if (e.NewItems != null) foreach (PromocionEnGrupo item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesDeshabilita", item); } }
            // Removal is logged only; the removed entry itself is not changed.
            if (e.OldItems != null) foreach (PromocionEnGrupo item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesDeshabilita", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so no unique constraints are declared.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, and GetHashCode below has to agree with it for
        /// hashed collections to work.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
