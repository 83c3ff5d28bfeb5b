/*
 * Holds one partial delivery of an order as a serializable, self-tracking entity. Each scalar
 * setter hands the replaced value to its ObjectChangeTracker and marks the entity Modified. Each
 * navigation setter runs a Fixup method that keeps the related entity's inverse collection and the
 * matching foreign-key property in step. The collection navigations are lazily created
 * TrackableCollections whose CollectionChanged events drive the same bookkeeping for each item.
 * During data-contract deserialization the IsDeserializing flag suspends fixups and foreign-key
 * clearing, and OnDeserialized turns tracking on afterwards. CopyTo pushes this instance's fields
 * and SKU lines onto another instance, reusing destination lines where it can.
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
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(OrdenEntregaParcialSKU))]
    public partial class OrdenEntregaParcial : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDOrdenEntregaParcial; } }
        /// <summary>
        /// StaticIDPropertyName and IDPropertyName both name the single key property, and the
        /// HasOnePropertyID pair says the key is not composite.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDOrdenEntregaParcial"; } }
        public string IDPropertyName { get { return "IDOrdenEntregaParcial"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDOrdenEntregaParcial;
        /// <summary>
        /// Once tracking is on, the key may change only while the entity is Added. For example, a
        /// tracked Unchanged delivery with key 12 throws when set to 13. An untracked object, or a
        /// set to the same value, passes. No original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDOrdenEntregaParcial { get { return _iDOrdenEntregaParcial; } set { if (_iDOrdenEntregaParcial != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDOrdenEntregaParcial' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDOrdenEntregaParcial = value; OnPropertyChanged("IDOrdenEntregaParcial"); } } }
        private string _comentarios;
        /// <summary>
        /// Every scalar setter follows this pattern. On an actual change it passes the current
        /// value to RecordOriginalValue before assigning, so the tracker receives the value being
        /// replaced. OnPropertyChanged then adjusts the state and raises PropertyChanged. Setting
        /// the same value again does nothing.
        /// </summary>
        [DataMember] public string Comentarios { get { return _comentarios; } set { if (_comentarios != value) { ChangeTracker.RecordOriginalValue("Comentarios", _comentarios); _comentarios = value; OnPropertyChanged("Comentarios"); } } }
        private DateTime _fechaEstimadaEntrega;
        [DataMember] public DateTime FechaEstimadaEntrega { get { return _fechaEstimadaEntrega; } set { if (_fechaEstimadaEntrega != value) { ChangeTracker.RecordOriginalValue("FechaEstimadaEntrega", _fechaEstimadaEntrega); _fechaEstimadaEntrega = value; OnPropertyChanged("FechaEstimadaEntrega"); } } }
        private DateTime _fechaRecepcionReal;
        [DataMember] public DateTime FechaRecepcionReal { get { return _fechaRecepcionReal; } set { if (_fechaRecepcionReal != value) { ChangeTracker.RecordOriginalValue("FechaRecepcionReal", _fechaRecepcionReal); _fechaRecepcionReal = value; OnPropertyChanged("FechaRecepcionReal"); } } }
        private string _nroDocProveedor;
        [DataMember] public string NroDocProveedor { get { return _nroDocProveedor; } set { if (_nroDocProveedor != value) { ChangeTracker.RecordOriginalValue("NroDocProveedor", _nroDocProveedor); _nroDocProveedor = value; OnPropertyChanged("NroDocProveedor"); } } }
        private DateTime? _fechaDocProveedor;
        /// <summary>
        /// For DateTime? the != is lifted: null to null is no change, while null to a date, or a
        /// date to null, is a change.
        /// </summary>
        [DataMember] public DateTime? FechaDocProveedor { get { return _fechaDocProveedor; } set { if (_fechaDocProveedor != value) { ChangeTracker.RecordOriginalValue("FechaDocProveedor", _fechaDocProveedor); _fechaDocProveedor = value; OnPropertyChanged("FechaDocProveedor"); } } }
        private long? _iDFacturaCompraTerceros;
        [DataMember] public long? IDFacturaCompraTerceros { get { return _iDFacturaCompraTerceros; } set { if (_iDFacturaCompraTerceros != value) { ChangeTracker.RecordOriginalValue("IDFacturaCompraTerceros", _iDFacturaCompraTerceros); _iDFacturaCompraTerceros = value; OnPropertyChanged("IDFacturaCompraTerceros"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDDepositoUbicacionIngreso;
        /// <summary>
        /// A foreign key that contradicts the loaded DepositoUbicacionIngreso drops that navigation
        /// first, which runs its fixup, so reference and key do not disagree. The check is skipped
        /// while deserializing, so values read from the stream are kept as they arrive. Setting the
        /// ID the navigation already has, as FixupDepositoUbicacionIngreso does, leaves the
        /// navigation in place.
        /// </summary>
        [DataMember] public long? IDDepositoUbicacionIngreso { get { return _iDDepositoUbicacionIngreso; } set { if (_iDDepositoUbicacionIngreso != value) { ChangeTracker.RecordOriginalValue("IDDepositoUbicacionIngreso", _iDDepositoUbicacionIngreso); if (!IsDeserializing && DepositoUbicacionIngreso != null && DepositoUbicacionIngreso.IDDepositoUbicacion != value) DepositoUbicacionIngreso = null; _iDDepositoUbicacionIngreso = value; OnPropertyChanged("IDDepositoUbicacionIngreso"); } } }
        private long _iDOrden;
        /// <summary>
        /// Same rule, checked against Orden.IDOrden. With Orden holding ID 4, setting IDOrden to 5
        /// first sets Orden to null, whose fixup removes this delivery from that order's
        /// EntregasParciales; then 5 is stored.
        /// </summary>
        [DataMember] public long IDOrden { get { return _iDOrden; } set { if (_iDOrden != value) { ChangeTracker.RecordOriginalValue("IDOrden", _iDOrden); if (!IsDeserializing && Orden != null && Orden.IDOrden != value) Orden = null; _iDOrden = value; OnPropertyChanged("IDOrden"); } } }
        private long _iDProveedor;
        /// <summary>
        /// Same rule, checked against Proveedor.IDProveedor.
        /// </summary>
        [DataMember] public long IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private DepositoUbicacion _depositoUbicacionIngreso;
        /// <summary>
        /// Navigation setters compare by reference and keep the previous value for the fixup. When
        /// ChangeTracker.ManualPropertySet is on, they skip both the fixup and the notification, so
        /// the reference is stored without touching the inverse side or the foreign key.
        /// </summary>
        [DataMember] public DepositoUbicacion DepositoUbicacionIngreso { get { return _depositoUbicacionIngreso; } set { if (!ReferenceEquals(_depositoUbicacionIngreso, value)) { var previousValue = _depositoUbicacionIngreso; _depositoUbicacionIngreso = value; if (!ChangeTracker.ManualPropertySet) { FixupDepositoUbicacionIngreso(previousValue); OnNavigationPropertyChanged("DepositoUbicacionIngreso"); } } } }
        private TrackableCollection<MovimientoStock> _movimientosStock;
        [DataMember] public TrackableCollection<MovimientoStock> MovimientosStock
        {
            // The collection is created on first read and wired to FixupMovimientosStock, so
            // reading the property never yields null and every later add or remove runs the fixup.
            get { if (_movimientosStock == null) { _movimientosStock = new TrackableCollection<MovimientoStock>(); _movimientosStock.CollectionChanged += FixupMovimientosStock; } return _movimientosStock; }
            // Replacing the whole collection is refused while tracking is on, unless
            // ManualPropertySet is set. Otherwise the handler moves from the old collection to the
            // new one. Items already in the assigned collection do not pass through
            // FixupMovimientosStock, because assignment raises no CollectionChanged.
            set { if (!ReferenceEquals(_movimientosStock, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosStock != null) _movimientosStock.CollectionChanged -= FixupMovimientosStock; _movimientosStock = value; if (_movimientosStock != null) _movimientosStock.CollectionChanged += FixupMovimientosStock; OnNavigationPropertyChanged("MovimientosStock"); } }
        }
        private Orden _orden;
        [DataMember] public Orden Orden { get { return _orden; } set { if (!ReferenceEquals(_orden, value)) { var previousValue = _orden; _orden = value; if (!ChangeTracker.ManualPropertySet) { FixupOrden(previousValue); OnNavigationPropertyChanged("Orden"); } } } }
        private Proveedor _proveedor;
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }
        private TrackableCollection<OrdenEntregaParcialSKU> _sKUs;
        [DataMember] public TrackableCollection<OrdenEntregaParcialSKU> SKUs
        {
            // Same lazy creation and replacement rules as MovimientosStock, with FixupSKUs as the
            // handler.
            get { if (_sKUs == null) { _sKUs = new TrackableCollection<OrdenEntregaParcialSKU>(); _sKUs.CollectionChanged += FixupSKUs; } return _sKUs; }
            set { if (!ReferenceEquals(_sKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sKUs != null) _sKUs.CollectionChanged -= FixupSKUs; _sKUs = value; if (_sKUs != null) _sKUs.CollectionChanged += FixupSKUs; OnNavigationPropertyChanged("SKUs"); } }
        }

        #region ChangeTracking
        /// <summary>
        /// The interface event is implemented explicitly over a private field, so the class can
        /// raise it from both OnPropertyChanged and OnNavigationPropertyChanged.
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
        /// Navigation changes raise PropertyChanged without touching the state; the reference
        /// change is kept in OriginalValues by the fixup instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and subscribed to ObjectStateChanging, so a move to
            // Deleted reaches HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Assigning a tracker, as deserialization does, moves the subscription from the old
            // tracker to the new one. After null is assigned, the getter creates a fresh tracker
            // on the next read.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// The flag is set before any data member is read. Every fixup and foreign-key check tests
        /// it, so the partly built graph is stored as serialized.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Clears the flag and enables tracking, so edits made after deserialization are recorded.
        /// An instance built with new stays untracked until something turns tracking on.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling each reference runs its fixup, which removes this delivery from the related
        /// entity's inverse collection. The two collections are emptied with Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() { DepositoUbicacionIngreso = null; MovimientosStock.Clear(); Orden = null; Proveedor = null; SKUs.Clear(); }
        private void FixupDepositoUbicacionIngreso(DepositoUbicacion previousValue)
        {
            if (IsDeserializing) return;
            // Unlinks this delivery from the previous location's OrdenesEntregaParcialIngreso,
            // then links it to the new one. The Contains checks avoid a duplicate or missing-entry
            // removal when the other side already reflects the change.
            if (previousValue != null && previousValue.OrdenesEntregaParcialIngreso.Contains(this)) previousValue.OrdenesEntregaParcialIngreso.Remove(this);
            // The key is copied from the new location; the ID setter finds it matches and keeps
            // the navigation. Setting the navigation to null leaves IDDepositoUbicacionIngreso as
            // it was.
            if (DepositoUbicacionIngreso != null) { if (!DepositoUbicacionIngreso.OrdenesEntregaParcialIngreso.Contains(this)) DepositoUbicacionIngreso.OrdenesEntregaParcialIngreso.Add(this); IDDepositoUbicacionIngreso = DepositoUbicacionIngreso.IDDepositoUbicacion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the change counts as undone
                // and the entry is removed; otherwise the replaced reference is recorded. Example:
                // replacing A with B records A, and setting A back finds A stored and drops the
                // entry.
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoUbicacionIngreso") && ReferenceEquals(ChangeTracker.OriginalValues["DepositoUbicacionIngreso"], DepositoUbicacionIngreso)) ChangeTracker.OriginalValues.Remove("DepositoUbicacionIngreso");
                else ChangeTracker.RecordOriginalValue("DepositoUbicacionIngreso", previousValue);
                // A newly linked location starts tracking too, so edits made to it through this
                // graph are recorded.
                if (DepositoUbicacionIngreso != null && !DepositoUbicacionIngreso.ChangeTracker.ChangeTrackingEnabled) DepositoUbicacionIngreso.StartTracking();
            }
        }
        private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added movement gets its back-reference set to this delivery. With tracking on,
            // the movement is made tracked and the addition is recorded under MovimientosStock.
            if (e.NewItems != null) foreach (MovimientoStock item in e.NewItems) { item.OrdenEntregaParcial = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item); } }
            // A removed movement loses its back-reference only if it still points here, so a
            // movement already given to another delivery keeps its new owner.
            if (e.OldItems != null) foreach (MovimientoStock item in e.OldItems) { if (ReferenceEquals(item.OrdenEntregaParcial, this)) item.OrdenEntregaParcial = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item); }
        }
        private void FixupOrden(Orden previousValue)
        {
            if (IsDeserializing) return;
            // Same steps as FixupDepositoUbicacionIngreso, applied to Orden.EntregasParciales and
            // IDOrden.
            if (previousValue != null && previousValue.EntregasParciales.Contains(this)) previousValue.EntregasParciales.Remove(this);
            if (Orden != null) { if (!Orden.EntregasParciales.Contains(this)) Orden.EntregasParciales.Add(this); IDOrden = Orden.IDOrden; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Orden") && ReferenceEquals(ChangeTracker.OriginalValues["Orden"], Orden)) ChangeTracker.OriginalValues.Remove("Orden");
                else ChangeTracker.RecordOriginalValue("Orden", previousValue);
                if (Orden != null && !Orden.ChangeTracker.ChangeTrackingEnabled) Orden.StartTracking();
            }
        }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // Same steps, applied to Proveedor.EntregasParcialesOrden and IDProveedor.
            if (previousValue != null && previousValue.EntregasParcialesOrden.Contains(this)) previousValue.EntregasParcialesOrden.Remove(this);
            if (Proveedor != null) { if (!Proveedor.EntregasParcialesOrden.Contains(this)) Proveedor.EntregasParcialesOrden.Add(this); IDProveedor = Proveedor.IDProveedor; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Unlike FixupMovimientosStock, added lines get no back-reference here. The handler
            // only starts their tracking and records the addition, and it does nothing when
            // tracking is off.
            if (e.NewItems != null) foreach (OrdenEntregaParcialSKU item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item); } }
            // Removals are only recorded, and only while tracking is on.
            if (e.OldItems != null) foreach (OrdenEntregaParcialSKU item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list is returned on each call.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        /// <summary>
        /// Copies the delivery's fields onto destino and reconciles its lines as Orden.CopyTo does
        /// with the order's: a new source line gets a new destination line, an existing one is
        /// matched by ID, then by SKU, and destination lines missing from the source are deleted.
        /// Returns the lines created (Item1) and deleted (Item2).
        /// </summary>
        public Tuple<List<OrdenEntregaParcialSKU>, List<OrdenEntregaParcialSKU>> CopyTo(OrdenEntregaParcial destino)
        {
            // A null destination throws before any field is touched.
            if (destino == null) throw new ArgumentNullException("destino");
            var nuevos = new List<OrdenEntregaParcialSKU>();
            // The key is copied first. A tracked destino that is not Added and has a different key
            // throws here, before anything else changes.
            destino.IDOrdenEntregaParcial = this.IDOrdenEntregaParcial;
            destino.Comentarios = this.Comentarios;
            destino.FechaEstimadaEntrega = this.FechaEstimadaEntrega;
            destino.FechaRecepcionReal = this.FechaRecepcionReal;
            destino.NroDocProveedor = this.NroDocProveedor;
            destino.FechaDocProveedor = this.FechaDocProveedor;
            destino.IDFacturaCompraTerceros = this.IDFacturaCompraTerceros;
            // Foreign keys are copied, not references. A destino whose DepositoUbicacionIngreso or
            // Proveedor points to a different ID loses that navigation through the ID setter.
            destino.IDDepositoUbicacionIngreso = this.IDDepositoUbicacionIngreso;
            destino.IDProveedor = this.IDProveedor;
            destino.UsrCreacion = this.UsrCreacion;
            destino.FechaCreacion = this.FechaCreacion;
            destino.UsrModificacion = this.UsrModificacion;
            destino.FechaModificacion = this.FechaModificacion;
            foreach (OrdenEntregaParcialSKU o in this.SKUs)
            {
                OrdenEntregaParcialSKU hijo = o.IsNewEntity() ? null
                    : destino.SKUs.SingleOrDefault(x => x.ID == o.ID) ?? destino.SKUs.FirstOrDefault(x => x.IDSKUEmpresa == o.IDSKUEmpresa);
                if (hijo == null)
                {
                    // The ID is set before the line joins destino.SKUs, while the line is still
                    // untracked. Once FixupSKUs starts tracking it, a key change would be refused
                    // unless the line were Added.
                    hijo = new OrdenEntregaParcialSKU();
                    // A copy of a stored line (the original kept for comparison) keeps its ID.
                    if (!o.IsNewEntity()) hijo.IDOrdenEntregaParcialSKU = o.IDOrdenEntregaParcialSKU;
                    destino.SKUs.Add(hijo);
                    // Only copies of new source lines go into the created list. A stored line
                    // copied in because destino lacked it is added but not reported.
                    if (o.IsNewEntity()) nuevos.Add(hijo);
                }
                // Values are written through the setters, so a tracked destination line records
                // originals and becomes Modified only for fields that differ.
                hijo.CantEntregada = o.CantEntregada;
                hijo.CantEstimada = o.CantEstimada;
                hijo.IDSKUEmpresa = o.IDSKUEmpresa;
                hijo.UsrCreacion = o.UsrCreacion;
                hijo.FechaCreacion = o.FechaCreacion;
                hijo.UsrModificacion = o.UsrModificacion;
                hijo.FechaModificacion = o.FechaModificacion;
            }
            // Destination lines with a nonzero ID that is absent from the source are collected
            // first; ToList keeps the query from running while the collection changes. Example:
            // source IDs {5, 0} and destination IDs {5, 9, 0} give {9}, and a line with ID 0
            // always stays.
            var borrados = destino.SKUs.Where(x => x.ID != 0 && !this.SKUs.Select(y => y.ID).Contains(x.ID)).ToList();
            // Each collected line is removed through RemoveWithDelete and also returned as Item2.
            borrados.ForEach(x => destino.SKUs.RemoveWithDelete(x));
            return Tuple.Create(nuevos, borrados);
        }
    }
}
