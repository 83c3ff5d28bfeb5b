/*
 * Holds one line of a remito as a change-tracked entity that can be serialized with DataContract.
 * It carries scalar quantities, prices and audit fields, three single references
 * (PedidoSKUAbastece, Remito, SKUEmpresa) each paired with a foreign-key ID, and two child
 * collections. Every scalar setter records the old value in ChangeTracker before assigning, then
 * calls OnPropertyChanged, which moves an Unchanged line to Modified. Reference setters and
 * collection events run Fixup methods that keep each ID and its navigation in step, record
 * original references and start tracking on related entities. While deserialization runs,
 * IsDeserializing switches the fixups off, and tracking is turned on once it ends.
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
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(PedidoSKU))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(ReservaMercaderiaSKU))]
    [KnownType(typeof(SKUEmpresa))]
    public partial class RemitoLinea : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDRemitoLinea; } }
        /// <summary>
        /// Both name forms return the key property that ID reads, and HasOnePropertyID reports that
        /// the key is one single property.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDRemitoLinea"; } }
        public string IDPropertyName { get { return "IDRemitoLinea"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDRemitoLinea;
        /// <summary>
        /// While tracking is off or the line is Added, the key can be set freely. In any other
        /// tracked state, a different value throws, while the same value passes because the
        /// inequality check runs first. Unlike the other scalars, no original value is recorded for
        /// the key.
        /// </summary>
        [DataMember] public long IDRemitoLinea { get { return _iDRemitoLinea; } set { if (_iDRemitoLinea != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDRemitoLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDRemitoLinea = value; OnPropertyChanged("IDRemitoLinea"); } } }
        private double _cantidadEnviada;
        /// <summary>
        /// This setter pattern repeats for every scalar below. An equal value returns with no side
        /// effects. Otherwise the old value goes to RecordOriginalValue before the field changes,
        /// so setting CantidadEnviada from 5 to 7 records 5. OnPropertyChanged then marks the line
        /// Modified and notifies subscribers.
        /// </summary>
        [DataMember] public double CantidadEnviada { get { return _cantidadEnviada; } set { if (_cantidadEnviada != value) { ChangeTracker.RecordOriginalValue("CantidadEnviada", _cantidadEnviada); _cantidadEnviada = value; OnPropertyChanged("CantidadEnviada"); } } }
        private double _cantidadEnviar;
        [DataMember] public double CantidadEnviar { get { return _cantidadEnviar; } set { if (_cantidadEnviar != value) { ChangeTracker.RecordOriginalValue("CantidadEnviar", _cantidadEnviar); _cantidadEnviar = value; OnPropertyChanged("CantidadEnviar"); } } }
        private double _cantidadNoEncontrada;
        [DataMember] public double CantidadNoEncontrada { get { return _cantidadNoEncontrada; } set { if (_cantidadNoEncontrada != value) { ChangeTracker.RecordOriginalValue("CantidadNoEncontrada", _cantidadNoEncontrada); _cantidadNoEncontrada = value; OnPropertyChanged("CantidadNoEncontrada"); } } }
        private double _cantidadRecibida;
        [DataMember] public double CantidadRecibida { get { return _cantidadRecibida; } set { if (_cantidadRecibida != value) { ChangeTracker.RecordOriginalValue("CantidadRecibida", _cantidadRecibida); _cantidadRecibida = value; OnPropertyChanged("CantidadRecibida"); } } }
        private string _comentario;
        [DataMember] public string Comentario { get { return _comentario; } set { if (_comentario != value) { ChangeTracker.RecordOriginalValue("Comentario", _comentario); _comentario = value; OnPropertyChanged("Comentario"); } } }
        private decimal _costoSKU;
        [DataMember] public decimal CostoSKU { get { return _costoSKU; } set { if (_costoSKU != value) { ChangeTracker.RecordOriginalValue("CostoSKU", _costoSKU); _costoSKU = value; OnPropertyChanged("CostoSKU"); } } }
        private decimal _descuento1;
        [DataMember] public decimal Descuento1 { get { return _descuento1; } set { if (_descuento1 != value) { ChangeTracker.RecordOriginalValue("Descuento1", _descuento1); _descuento1 = value; OnPropertyChanged("Descuento1"); } } }
        private decimal _descuento2;
        [DataMember] public decimal Descuento2 { get { return _descuento2; } set { if (_descuento2 != value) { ChangeTracker.RecordOriginalValue("Descuento2", _descuento2); _descuento2 = value; OnPropertyChanged("Descuento2"); } } }
        private int _diferencia;
        [DataMember] public int Diferencia { get { return _diferencia; } set { if (_diferencia != value) { ChangeTracker.RecordOriginalValue("Diferencia", _diferencia); _diferencia = value; OnPropertyChanged("Diferencia"); } } }
        private bool _esSaldo;
        [DataMember] public bool EsSaldo { get { return _esSaldo; } set { if (_esSaldo != value) { ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo); _esSaldo = value; OnPropertyChanged("EsSaldo"); } } }
        private long? _iDPedidoSKUAbastece;
        /// <summary>
        /// A foreign key that disagrees with the loaded PedidoSKUAbastece (compared with its
        /// IDPedidoProducto) drops that reference first, and that fixup takes this line out of the
        /// old pedido's RemitoLineasAbastecidas. For example, a reference keyed 10 and a new value
        /// of 12 nulls the reference, then stores 12. During deserialization the reference is left
        /// alone while the graph is still being built.
        /// </summary>
        [DataMember] public long? IDPedidoSKUAbastece { get { return _iDPedidoSKUAbastece; } set { if (_iDPedidoSKUAbastece != value) { ChangeTracker.RecordOriginalValue("IDPedidoSKUAbastece", _iDPedidoSKUAbastece); if (!IsDeserializing && PedidoSKUAbastece != null && PedidoSKUAbastece.IDPedidoProducto != value) PedidoSKUAbastece = null; _iDPedidoSKUAbastece = value; OnPropertyChanged("IDPedidoSKUAbastece"); } } }
        private long _iDRemito;
        /// <summary>
        /// The same rule is checked against Remito.IDDocumento; nulling Remito here only runs
        /// FixupRemito's bookkeeping, since Remito has no inverse collection updated from this
        /// class.
        /// </summary>
        [DataMember] public long IDRemito { get { return _iDRemito; } set { if (_iDRemito != value) { ChangeTracker.RecordOriginalValue("IDRemito", _iDRemito); if (!IsDeserializing && Remito != null && Remito.IDDocumento != value) Remito = null; _iDRemito = value; OnPropertyChanged("IDRemito"); } } }
        private long _iDSKUEmpresa;
        /// <summary>
        /// The same rule, checked against SKUEmpresa.IDSKUEmpresa.
        /// </summary>
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value) SKUEmpresa = null; _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private decimal _impuestos;
        [DataMember] public decimal Impuestos { get { return _impuestos; } set { if (_impuestos != value) { ChangeTracker.RecordOriginalValue("Impuestos", _impuestos); _impuestos = value; OnPropertyChanged("Impuestos"); } } }
        private bool _precioManual;
        [DataMember] public bool PrecioManual { get { return _precioManual; } set { if (_precioManual != value) { ChangeTracker.RecordOriginalValue("PrecioManual", _precioManual); _precioManual = value; OnPropertyChanged("PrecioManual"); } } }
        private decimal _precioUnitario;
        [DataMember] public decimal PrecioUnitario { get { return _precioUnitario; } set { if (_precioUnitario != value) { ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario); _precioUnitario = value; OnPropertyChanged("PrecioUnitario"); } } }
        private decimal _precioUnitarioLista;
        [DataMember] public decimal PrecioUnitarioLista { get { return _precioUnitarioLista; } set { if (_precioUnitarioLista != value) { ChangeTracker.RecordOriginalValue("PrecioUnitarioLista", _precioUnitarioLista); _precioUnitarioLista = value; OnPropertyChanged("PrecioUnitarioLista"); } } }
        private string _remitoLineaUnidadFisica;
        [DataMember] public string RemitoLineaUnidadFisica { get { return _remitoLineaUnidadFisica; } set { if (_remitoLineaUnidadFisica != value) { ChangeTracker.RecordOriginalValue("RemitoLineaUnidadFisica", _remitoLineaUnidadFisica); _remitoLineaUnidadFisica = value; OnPropertyChanged("RemitoLineaUnidadFisica"); } } }
        private string _textoLote;
        [DataMember] public string TextoLote { get { return _textoLote; } set { if (_textoLote != value) { ChangeTracker.RecordOriginalValue("TextoLote", _textoLote); _textoLote = value; OnPropertyChanged("TextoLote"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<MovimientoStock> _movimientosStock;
        [DataMember] public TrackableCollection<MovimientoStock> MovimientosStock
        {
            // The collection is created on first read and hooked to FixupMovimientosStock, so
            // reads never return null and every later add or remove runs the fixup.
            get { if (_movimientosStock == null) { _movimientosStock = new TrackableCollection<MovimientoStock>(); _movimientosStock.CollectionChanged += FixupMovimientosStock; } return _movimientosStock; }
            // Replacing the whole collection throws while tracking is on, unless ManualPropertySet
            // is set; otherwise the handler moves from the old collection to the new one. Items
            // already in the new collection get no fixup, because only later changes raise
            // CollectionChanged, and the swap does not mark the line Modified.
            set { if (!ReferenceEquals(_movimientosStock, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosStock != null) _movimientosStock.CollectionChanged -= FixupMovimientosStock; _movimientosStock = value; if (_movimientosStock != null) _movimientosStock.CollectionChanged += FixupMovimientosStock; OnNavigationPropertyChanged("MovimientosStock"); } }
        }
        private PedidoSKU _pedidoSKUAbastece;
        /// <summary>
        /// The previous reference is kept so the fixup can detach from it and record it as the
        /// original. With ManualPropertySet on, only the field changes: no ID sync, no notification
        /// and no bookkeeping.
        /// </summary>
        [DataMember] public PedidoSKU PedidoSKUAbastece { get { return _pedidoSKUAbastece; } set { if (!ReferenceEquals(_pedidoSKUAbastece, value)) { var previousValue = _pedidoSKUAbastece; _pedidoSKUAbastece = value; if (!ChangeTracker.ManualPropertySet) { FixupPedidoSKUAbastece(previousValue); OnNavigationPropertyChanged("PedidoSKUAbastece"); } } } }
        private Remito _remito;
        [DataMember] public Remito Remito { get { return _remito; } set { if (!ReferenceEquals(_remito, value)) { var previousValue = _remito; _remito = value; if (!ChangeTracker.ManualPropertySet) { FixupRemito(previousValue); OnNavigationPropertyChanged("Remito"); } } } }
        private TrackableCollection<ReservaMercaderiaSKU> _reservasMercaderiaSKUs;
        [DataMember] public TrackableCollection<ReservaMercaderiaSKU> ReservasMercaderiaSKUs
        {
            // Same lazy creation as MovimientosStock, hooked to FixupReservasMercaderiaSKUs.
            get { if (_reservasMercaderiaSKUs == null) { _reservasMercaderiaSKUs = new TrackableCollection<ReservaMercaderiaSKU>(); _reservasMercaderiaSKUs.CollectionChanged += FixupReservasMercaderiaSKUs; } return _reservasMercaderiaSKUs; }
            set { if (!ReferenceEquals(_reservasMercaderiaSKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderiaSKUs != null) _reservasMercaderiaSKUs.CollectionChanged -= FixupReservasMercaderiaSKUs; _reservasMercaderiaSKUs = value; if (_reservasMercaderiaSKUs != null) _reservasMercaderiaSKUs.CollectionChanged += FixupReservasMercaderiaSKUs; OnNavigationPropertyChanged("ReservasMercaderiaSKUs"); } }
        }
        private SKUEmpresa _sKUEmpresa;
        /// <summary>
        /// Same pattern as Remito, with FixupSKUEmpresa syncing IDSKUEmpresa.
        /// </summary>
        [DataMember] public SKUEmpresa SKUEmpresa { get { return _sKUEmpresa; } set { if (!ReferenceEquals(_sKUEmpresa, value)) { var previousValue = _sKUEmpresa; _sKUEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupSKUEmpresa(previousValue); OnNavigationPropertyChanged("SKUEmpresa"); } } } }

        #region ChangeTracking
        /// <summary>
        /// This is an explicit interface event backed by a private field, so handlers attach only
        /// through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Deleted stays Deleted, so editing a deleted line does not bring it back as Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify. The state change for them comes from the foreign-key
        /// setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily with the delete handler attached. The setter moves
            // that subscription when another tracker is assigned, such as one restored by
            // deserialization.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// This stays true only between the two serialization callbacks below, and the FK setters
        /// and Fixup methods check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// After deserialization tracking is switched on, so a received line starts tracked and its
        /// key becomes fixed unless its state is Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling each reference runs its Fixup, so PedidoSKUAbastece's collection loses this line
        /// and the old references are recorded as originals.
        /// </summary>
        protected virtual void ClearNavigationProperties() { MovimientosStock.Clear(); PedidoSKUAbastece = null; Remito = null; ReservasMercaderiaSKUs.Clear(); SKUEmpresa = null; }
        private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added movement gets this line as its RemitoLinea. Under tracking, an untracked
            // movement starts tracking and the addition is recorded under the collection's name.
            if (e.NewItems != null) foreach (MovimientoStock item in e.NewItems) { item.RemitoLinea = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item); } }
            // A removed movement's back-reference is cleared only if it still points here, so an
            // item already moved to another line keeps its new parent.
            if (e.OldItems != null) foreach (MovimientoStock item in e.OldItems) { if (ReferenceEquals(item.RemitoLinea, this)) item.RemitoLinea = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item); }
        }
        private void FixupPedidoSKUAbastece(PedidoSKU previousValue)
        {
            if (IsDeserializing) return;
            // Detaching from the old pedido comes first. The Contains checks keep each collection
            // from holding this line twice, for example when the other side has already added it.
            if (previousValue != null && previousValue.RemitoLineasAbastecidas.Contains(this)) previousValue.RemitoLineasAbastecidas.Remove(this);
            // Joining the new pedido copies its IDPedidoProducto into the foreign key through the
            // setter, which marks the line Modified. The setter keeps the reference because the
            // keys now match.
            if (PedidoSKUAbastece != null) { if (!PedidoSKUAbastece.RemitoLineasAbastecidas.Contains(this)) PedidoSKUAbastece.RemitoLineasAbastecidas.Add(this); IDPedidoSKUAbastece = PedidoSKUAbastece.IDPedidoProducto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the recorded original, the entry is removed, so A to
                // B to A leaves no original for PedidoSKUAbastece; otherwise the old reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("PedidoSKUAbastece") && ReferenceEquals(ChangeTracker.OriginalValues["PedidoSKUAbastece"], PedidoSKUAbastece)) ChangeTracker.OriginalValues.Remove("PedidoSKUAbastece");
                else ChangeTracker.RecordOriginalValue("PedidoSKUAbastece", previousValue);
                // A newly referenced pedido starts tracking so its own changes are captured too.
                if (PedidoSKUAbastece != null && !PedidoSKUAbastece.ChangeTracker.ChangeTrackingEnabled) PedidoSKUAbastece.StartTracking();
            }
        }
        private void FixupRemito(Remito previousValue)
        {
            if (IsDeserializing) return;
            // Only the foreign key is copied, from IDDocumento. Setting Remito to null leaves
            // IDRemito as it was.
            if (Remito != null) { IDRemito = Remito.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same revert check as in FixupPedidoSKUAbastece: returning to the original Remito
                // removes its recorded entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Remito") && ReferenceEquals(ChangeTracker.OriginalValues["Remito"], Remito)) ChangeTracker.OriginalValues.Remove("Remito");
                else ChangeTracker.RecordOriginalValue("Remito", previousValue);
                if (Remito != null && !Remito.ChangeTracker.ChangeTrackingEnabled) Remito.StartTracking();
            }
        }
        private void FixupReservasMercaderiaSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same steps as FixupMovimientosStock, recorded under ReservasMercaderiaSKUs.
            if (e.NewItems != null) foreach (ReservaMercaderiaSKU item in e.NewItems) { item.RemitoLinea = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderiaSKUs", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderiaSKU item in e.OldItems) { if (ReferenceEquals(item.RemitoLinea, this)) item.RemitoLinea = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderiaSKUs", item); }
        }
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // This copies IDSKUEmpresa from the new reference; a null reference keeps the old
            // foreign key.
            if (SKUEmpresa != null) { IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa)) ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                else ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) SKUEmpresa.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No checks are made, so Validate accepts every state.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Each call returns a new empty list, so no unique constraints are declared beyond the
        /// key.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, while GetHashCode below follows ID, so ID 42
        /// hashes to 42.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
