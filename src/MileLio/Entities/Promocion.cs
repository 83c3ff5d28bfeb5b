/*
 * Stores one promotion rule belonging to an Empresa as a self-tracking DataContract entity, and
 * exposes its condition, per-each and action texts through IPromoRule. Scalar setters skip equal
 * values, record the old value and mark the entity Modified. The int columns
 * tTipoPromocionComision and tTipoComision are also readable and writable as enums through cast
 * wrappers. Setting Empresa copies its key into IDEmpresa. The two collections are created lazily,
 * and on each add or remove their fixup handlers start tracking on the items and record the
 * change; items of PromocionesAplicadas are also pointed back at this promotion. A move to Deleted
 * clears Empresa and both collections.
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
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(PromocionAplicada))]
    public partial class Promocion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, IPromoRule
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDPromocion; } }
        /// <summary>
        /// Static copy of the key column name, so the key can be found from the type.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDPromocion"; } }
        public string IDPropertyName { get { return "IDPromocion"; } }
        /// <summary>
        /// Reports that the key is the single property IDPromocion.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDPromocion;
        /// <summary>
        /// Renumbering a tracked promotion throws unless it is Added. For example, a tracked
        /// Unchanged promotion 5 cannot become 6, while a new Added promotion can be given any ID
        /// before it is stored.
        /// </summary>
        [DataMember] public long IDPromocion { get { return _iDPromocion; } set { if (_iDPromocion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDPromocion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDPromocion = value; OnPropertyChanged("IDPromocion"); } } }
        private string _color;
        /// <summary>
        /// Strings compare by value, so assigning equal text records nothing, while null and the
        /// empty string differ and do count as a change.
        /// </summary>
        [DataMember] public string Color { get { return _color; } set { if (_color != value) { ChangeTracker.RecordOriginalValue("Color", _color); _color = value; OnPropertyChanged("Color"); } } }
        private long _iDEmpresa;
        /// <summary>
        /// A new key that differs from the attached Empresa's IDEmpresa drops the Empresa reference
        /// first, outside deserialization, so the key and the reference never point at different
        /// companies. For example, Empresa 2 attached and key set to 9 leaves Empresa null and the
        /// key 9.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); if (!IsDeserializing && Empresa != null && Empresa.IDEmpresa != value) Empresa = null; _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private string _textoCondicion;
        /// <summary>
        /// The condition text handed to the rules engine through IPromoRule.ConditionText.
        /// </summary>
        [DataMember] public string TextoCondicion { get { return _textoCondicion; } set { if (_textoCondicion != value) { ChangeTracker.RecordOriginalValue("TextoCondicion", _textoCondicion); _textoCondicion = value; OnPropertyChanged("TextoCondicion"); } } }
        private bool _habilitada;
        /// <summary>
        /// Stored as an independent flag; nothing here derives it from IsVigente or from any date.
        /// </summary>
        [DataMember] public bool Habilitada { get { return _habilitada; } set { if (_habilitada != value) { ChangeTracker.RecordOriginalValue("Habilitada", _habilitada); _habilitada = value; OnPropertyChanged("Habilitada"); } } }
        private bool _isVigente;
        /// <summary>
        /// Stored as an independent flag, set only through this setter and not computed from other
        /// fields.
        /// </summary>
        [DataMember] public bool IsVigente { get { return _isVigente; } set { if (_isVigente != value) { ChangeTracker.RecordOriginalValue("IsVigente", _isVigente); _isVigente = value; OnPropertyChanged("IsVigente"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private string _textoAccion;
        [DataMember] public string TextoAccion { get { return _textoAccion; } set { if (_textoAccion != value) { ChangeTracker.RecordOriginalValue("TextoAccion", _textoAccion); _textoAccion = value; OnPropertyChanged("TextoAccion"); } } }
        private string _textoCADA;
        /// <summary>
        /// Text returned by IPromoRule.ForEachText.
        /// </summary>
        [DataMember] public string TextoCADA { get { return _textoCADA; } set { if (_textoCADA != value) { ChangeTracker.RecordOriginalValue("TextoCADA", _textoCADA); _textoCADA = value; OnPropertyChanged("TextoCADA"); } } }
        private int _tTipoPromocionComision;
        /// <summary>
        /// Raw int behind the TipoPromocionComision wrapper below; writing either one records the
        /// change under this name.
        /// </summary>
        [DataMember] public int tTipoPromocionComision { get { return _tTipoPromocionComision; } set { if (_tTipoPromocionComision != value) { ChangeTracker.RecordOriginalValue("tTipoPromocionComision", _tTipoPromocionComision); _tTipoPromocionComision = value; OnPropertyChanged("tTipoPromocionComision"); } } }
        private int _tTipoComision;
        /// <summary>
        /// Raw int behind the TipoComision wrapper; changes through the wrapper are recorded under
        /// this name.
        /// </summary>
        [DataMember] public int tTipoComision { get { return _tTipoComision; } set { if (_tTipoComision != value) { ChangeTracker.RecordOriginalValue("tTipoComision", _tTipoComision); _tTipoComision = value; OnPropertyChanged("tTipoComision"); } } }
        private string _mensajePantalla;
        [DataMember] public string MensajePantalla { get { return _mensajePantalla; } set { if (_mensajePantalla != value) { ChangeTracker.RecordOriginalValue("MensajePantalla", _mensajePantalla); _mensajePantalla = value; OnPropertyChanged("MensajePantalla"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private Empresa _empresa;
        /// <summary>
        /// Reassigning the same Empresa does nothing. With ManualPropertySet on, only the field
        /// changes and neither FixupEmpresa nor the notification runs.
        /// </summary>
        [DataMember] public Empresa Empresa { get { return _empresa; } set { if (!ReferenceEquals(_empresa, value)) { var previousValue = _empresa; _empresa = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpresa(previousValue); OnNavigationPropertyChanged("Empresa"); } } } }
        private TrackableCollection<PromocionAplicada> _promocionesAplicadas;
        [DataMember] public TrackableCollection<PromocionAplicada> PromocionesAplicadas
        {
            // Created on first read and hooked to FixupPromocionesAplicadas, so adding to the
            // collection of a brand-new promotion already sets each item's back-reference.
            get { if (_promocionesAplicadas == null) { _promocionesAplicadas = new TrackableCollection<PromocionAplicada>(); _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas; } return _promocionesAplicadas; }
            // Replacing the collection throws while tracking is on unless ManualPropertySet is
            // set. Items already inside an assigned collection are not fixed up, because only
            // later changes raise CollectionChanged.
            set { if (!ReferenceEquals(_promocionesAplicadas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesAplicadas != null) _promocionesAplicadas.CollectionChanged -= FixupPromocionesAplicadas; _promocionesAplicadas = value; if (_promocionesAplicadas != null) _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas; OnNavigationPropertyChanged("PromocionesAplicadas"); } }
        }
        private TrackableCollection<PromocionEnGrupo> _promocionesEnGrupo;
        [DataMember] public TrackableCollection<PromocionEnGrupo> PromocionesEnGrupo
        {
            // Created on first read and wired to FixupPromocionesEnGrupo, so later additions start
            // tracking on the items and are recorded.
            get { if (_promocionesEnGrupo == null) { _promocionesEnGrupo = new TrackableCollection<PromocionEnGrupo>(); _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo; } return _promocionesEnGrupo; }
            // Same replacement rules as PromocionesAplicadas; the handler moves from the old
            // collection to the new one.
            set { if (!ReferenceEquals(_promocionesEnGrupo, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesEnGrupo != null) _promocionesEnGrupo.CollectionChanged -= FixupPromocionesEnGrupo; _promocionesEnGrupo = value; if (_promocionesEnGrupo != null) _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo; OnNavigationPropertyChanged("PromocionesEnGrupo"); } }
        }
        /// <summary>
        /// A plain cast both ways. Setting the enum writes its int through the tracked
        /// tTipoPromocionComision setter, and reading returns whatever int is stored, even one with
        /// no named member.
        /// </summary>
        public TipoPromocionComision TipoPromocionComision { get { return (TipoPromocionComision)tTipoPromocionComision; } set { tTipoPromocionComision = (int)value; } }
        // The rules engine reads the condition, the FOREACH text and the action of the promotion.
        string IPromoRule.ConditionText { get { return TextoCondicion; } }
        string IPromoRule.ForEachText { get { return TextoCADA; } }
        string IPromoRule.ActionText { get { return TextoAccion; } }
        /// <summary>
        /// Cast wrapper over tTipoComision; for example, assigning a member writes its underlying
        /// int and marks the entity Modified if that int differs.
        /// </summary>
        public TipoReglaComision TipoComision { get { return (TipoReglaComision)tTipoComision; } set { tTipoComision = (int)value; } }

        private string _descripcion;
        /// <summary>
        /// Tracked like the other strings, but not exposed through IPromoRule.
        /// </summary>
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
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
        /// Notifies listeners of a navigation change without touching the entity state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazy creation ensures every setter finds a tracker that already reacts to Deleted.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unhooks the old tracker before adopting a new one, so a replaced tracker cannot
            // clear this promotion's navigations.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking begins only after deserialization completes, so the restored values and
        /// collection contents are not recorded as changes.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Runs when the tracker moves to Deleted. Empresa is set to null, then both collections
        /// are emptied through their own Clear, so any CollectionChanged events they raise reach
        /// the fixup handlers.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Empresa = null; PromocionesAplicadas.Clear(); PromocionesEnGrupo.Clear(); }
        private void FixupEmpresa(Empresa previousValue)
        {
            // During deserialization nothing is adjusted; the key and the reference are restored
            // as received.
            if (IsDeserializing) return;
            // Only the foreign key is copied here; no collection on Empresa is updated.
            if (Empresa != null) { IDEmpresa = Empresa.IDEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the originally recorded Empresa drops the pending entry instead of
                // recording another. For example, E1 to E2 records E1, and E2 back to E1 removes
                // it.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa") && ReferenceEquals(ChangeTracker.OriginalValues["Empresa"], Empresa)) ChangeTracker.OriginalValues.Remove("Empresa");
                else ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                // A newly attached Empresa that is not yet tracking starts tracking.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled) Empresa.StartTracking();
            }
        }
        private void FixupPromocionesAplicadas(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection edits made by the serializer are not treated as user changes.
            if (IsDeserializing) return;
            // Each added item is pointed at this promotion, which runs that item's own Promocion
            // setter. With tracking on, an untracked item starts tracking before the addition is
            // recorded. For example, adding a new PromocionAplicada to a tracked promotion leaves
            // it tracked and listed under PromocionesAplicadas in this tracker.
            if (e.NewItems != null) foreach (PromocionAplicada item in e.NewItems) { item.Promocion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesAplicadas", item); } }
            // A removed item loses its back-reference only if it still points here, so an item
            // already moved to another promotion keeps its new owner. The removal is recorded only
            // while tracking is on.
            if (e.OldItems != null) foreach (PromocionAplicada item in e.OldItems) { if (ReferenceEquals(item.Promocion, this)) item.Promocion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesAplicadas", item); }
        }
        private void FixupPromocionesEnGrupo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Items here get no back-reference; only tracking is started and the addition
            // recorded, and only while this promotion is tracking.
            if (e.NewItems != null) foreach (PromocionEnGrupo item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesEnGrupo", item); } }
            // Removals are recorded only while tracking is on; the removed items themselves are
            // left unchanged.
            if (e.OldItems != null) foreach (PromocionEnGrupo item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesEnGrupo", item); }
        }
        #endregion

        /// <summary>
        /// No validation rules and no unique key constraints are declared for promotions.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension rather than reference identity.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
