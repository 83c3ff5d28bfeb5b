/*
 * Holds a document's lines, cartons and stock reservations, and links it to deposits, clients, an
 * order, an invoice, a supplier, an address and users, tracking its own changes as they happen.
 * Each stored scalar setter records the old value with ChangeTracker before storing the new one
 * and raising OnPropertyChanged, and most key setters also drop a linked object whose key no
 * longer matches. Setting a reference runs its Fixup method, which copies the key, keeps the other
 * side's collection in step where one exists, and records original values while tracking is on.
 * Adding to or removing from a collection runs its Fixup handler, which sets or clears the item's
 * back-reference. Every fixup returns at once while IsDeserializing is set, and CopyTo merges this
 * instance into another and reports which lines to save, which to delete and whether a new address
 * needs storing.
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
    [KnownType(typeof(Carton))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(ClienteMayorista))]
    [KnownType(typeof(ClienteRetail))]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(Direccion))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(ReservaMercaderia))]
    public partial class Remito : Documento
    {
        private int? _bultos;
        /// <summary>
        /// Pattern shared by every stored scalar below: an equal value does nothing, otherwise the
        /// old value goes to ChangeTracker.RecordOriginalValue under the property's own name before
        /// the field is overwritten and OnPropertyChanged fires. Nullable values compare with the
        /// lifted operator, so null to null counts as no change and raises no event.
        /// </summary>
        [DataMember] public int? Bultos { get { return _bultos; } set { if (_bultos != value) { ChangeTracker.RecordOriginalValue("Bultos", _bultos); _bultos = value; OnPropertyChanged("Bultos"); } } }
        private bool? _creadoEnDestino;
        [DataMember] public bool? CreadoEnDestino { get { return _creadoEnDestino; } set { if (_creadoEnDestino != value) { ChangeTracker.RecordOriginalValue("CreadoEnDestino", _creadoEnDestino); _creadoEnDestino = value; OnPropertyChanged("CreadoEnDestino"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private DateTime? _fechaConfirmado;
        [DataMember] public DateTime? FechaConfirmado { get { return _fechaConfirmado; } set { if (_fechaConfirmado != value) { ChangeTracker.RecordOriginalValue("FechaConfirmado", _fechaConfirmado); _fechaConfirmado = value; OnPropertyChanged("FechaConfirmado"); } } }
        private DateTime? _fechaEntregado;
        [DataMember] public DateTime? FechaEntregado { get { return _fechaEntregado; } set { if (_fechaEntregado != value) { ChangeTracker.RecordOriginalValue("FechaEntregado", _fechaEntregado); _fechaEntregado = value; OnPropertyChanged("FechaEntregado"); } } }
        private DateTime? _fechaEnviar;
        [DataMember] public DateTime? FechaEnviar { get { return _fechaEnviar; } set { if (_fechaEnviar != value) { ChangeTracker.RecordOriginalValue("FechaEnviar", _fechaEnviar); _fechaEnviar = value; OnPropertyChanged("FechaEnviar"); } } }
        private DateTime? _fechaEstimadaArribo;
        [DataMember] public DateTime? FechaEstimadaArribo { get { return _fechaEstimadaArribo; } set { if (_fechaEstimadaArribo != value) { ChangeTracker.RecordOriginalValue("FechaEstimadaArribo", _fechaEstimadaArribo); _fechaEstimadaArribo = value; OnPropertyChanged("FechaEstimadaArribo"); } } }
        private DateTime? _fechaRecibido;
        [DataMember] public DateTime? FechaRecibido { get { return _fechaRecibido; } set { if (_fechaRecibido != value) { ChangeTracker.RecordOriginalValue("FechaRecibido", _fechaRecibido); _fechaRecibido = value; OnPropertyChanged("FechaRecibido"); } } }
        private long? _iDArqueoApertura;
        /// <summary>
        /// Plain key with no linked object in this class, so changing it detaches nothing and no
        /// fixup ever writes it.
        /// </summary>
        [DataMember] public long? IDArqueoApertura { get { return _iDArqueoApertura; } set { if (_iDArqueoApertura != value) { ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura); _iDArqueoApertura = value; OnPropertyChanged("IDArqueoApertura"); } } }
        private long? _iDCliente;
        /// <summary>
        /// Key setter pattern: after recording the old key, and only outside deserialization, a
        /// loaded Cliente whose IDCliente differs from the new key is detached by setting Cliente
        /// to null. That assignment runs FixupCliente, which, unless ManualPropertySet is on, sets
        /// IDCliente to null through this same setter; the outer call then stores the new value. So
        /// with old key 5 and new key 8 the key ends at 8 and Cliente at null. A Cliente whose ID
        /// already equals the new key is kept.
        /// </summary>
        [DataMember] public long? IDCliente { get { return _iDCliente; } set { if (_iDCliente != value) { ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente); if (!IsDeserializing && Cliente != null && Cliente.IDCliente != value) Cliente = null; _iDCliente = value; OnPropertyChanged("IDCliente"); } } }
        private long? _iDDepositoDestino;
        [DataMember] public long? IDDepositoDestino { get { return _iDDepositoDestino; } set { if (_iDDepositoDestino != value) { ChangeTracker.RecordOriginalValue("IDDepositoDestino", _iDDepositoDestino); if (!IsDeserializing && DepositoDestino != null && DepositoDestino.IDDeposito != value) DepositoDestino = null; _iDDepositoDestino = value; OnPropertyChanged("IDDepositoDestino"); } } }
        private long _iDDepositoOrigen;
        /// <summary>
        /// Non-nullable: a new instance starts at 0 and the key has no null state.
        /// </summary>
        [DataMember] public long IDDepositoOrigen { get { return _iDDepositoOrigen; } set { if (_iDDepositoOrigen != value) { ChangeTracker.RecordOriginalValue("IDDepositoOrigen", _iDDepositoOrigen); if (!IsDeserializing && DepositoOrigen != null && DepositoOrigen.IDDeposito != value) DepositoOrigen = null; _iDDepositoOrigen = value; OnPropertyChanged("IDDepositoOrigen"); } } }
        private long? _iDDireccionDestino;
        [DataMember] public long? IDDireccionDestino { get { return _iDDireccionDestino; } set { if (_iDDireccionDestino != value) { ChangeTracker.RecordOriginalValue("IDDireccionDestino", _iDDireccionDestino); if (!IsDeserializing && DireccionDestino != null && DireccionDestino.IDDireccion != value) DireccionDestino = null; _iDDireccionDestino = value; OnPropertyChanged("IDDireccionDestino"); } } }
        private long? _iDFactura;
        /// <summary>
        /// The linked invoice is keyed by its IDDocumento, so that is the value this setter
        /// compares against.
        /// </summary>
        [DataMember] public long? IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura); if (!IsDeserializing && Factura != null && Factura.IDDocumento != value) Factura = null; _iDFactura = value; OnPropertyChanged("IDFactura"); } } }
        private long? _iDOrdenAnulacion;
        [DataMember] public long? IDOrdenAnulacion { get { return _iDOrdenAnulacion; } set { if (_iDOrdenAnulacion != value) { ChangeTracker.RecordOriginalValue("IDOrdenAnulacion", _iDOrdenAnulacion); if (!IsDeserializing && OrdenAnulacion != null && OrdenAnulacion.IDOrden != value) OrdenAnulacion = null; _iDOrdenAnulacion = value; OnPropertyChanged("IDOrdenAnulacion"); } } }
        private long? _iDPedido;
        [DataMember] public long? IDPedido { get { return _iDPedido; } set { if (_iDPedido != value) { ChangeTracker.RecordOriginalValue("IDPedido", _iDPedido); if (!IsDeserializing && Pedido != null && Pedido.IDDocumento != value) Pedido = null; _iDPedido = value; OnPropertyChanged("IDPedido"); } } }
        private long? _iDUsuarioConfirmacion;
        [DataMember] public long? IDUsuarioConfirmacion { get { return _iDUsuarioConfirmacion; } set { if (_iDUsuarioConfirmacion != value) { ChangeTracker.RecordOriginalValue("IDUsuarioConfirmacion", _iDUsuarioConfirmacion); if (!IsDeserializing && UsuarioConfirmacion != null && UsuarioConfirmacion.IDUsuario != value) UsuarioConfirmacion = null; _iDUsuarioConfirmacion = value; OnPropertyChanged("IDUsuarioConfirmacion"); } } }
        private long? _iDUsuarioRecepcion;
        /// <summary>
        /// Unlike IDUsuarioConfirmacion, this setter and IDUsuarioSalida's leave the matching
        /// Usuario reference alone, so the key can change without detaching UsuarioRecepcion.
        /// </summary>
        [DataMember] public long? IDUsuarioRecepcion { get { return _iDUsuarioRecepcion; } set { if (_iDUsuarioRecepcion != value) { ChangeTracker.RecordOriginalValue("IDUsuarioRecepcion", _iDUsuarioRecepcion); _iDUsuarioRecepcion = value; OnPropertyChanged("IDUsuarioRecepcion"); } } }
        private long? _iDUsuarioSalida;
        [DataMember] public long? IDUsuarioSalida { get { return _iDUsuarioSalida; } set { if (_iDUsuarioSalida != value) { ChangeTracker.RecordOriginalValue("IDUsuarioSalida", _iDUsuarioSalida); _iDUsuarioSalida = value; OnPropertyChanged("IDUsuarioSalida"); } } }
        private TrackableCollection<RemitoLinea> _lineas;
        [DataMember] public TrackableCollection<RemitoLinea> Lineas
        {
            // Created on first read and wired to FixupLineas at once, so callers can add without a
            // null check and every addition or removal reaches the fixup.
            // ClearNavigationProperties, TotalArticulosEnviar and CopyTo rely on this getter never
            // returning null.
            get { if (_lineas == null) { _lineas = new TrackableCollection<RemitoLinea>(); _lineas.CollectionChanged += FixupLineas; } return _lineas; }
            // Replacing the whole collection throws InvalidOperationException while change
            // tracking is on, unless ManualPropertySet is set. Otherwise the handler moves from
            // the old collection to the new one, so only the current collection drives
            // FixupLineas. Items already in the assigned collection are not fixed up, since
            // assigning it raises no CollectionChanged for them.
            set { if (!ReferenceEquals(_lineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_lineas != null) _lineas.CollectionChanged -= FixupLineas; _lineas = value; if (_lineas != null) _lineas.CollectionChanged += FixupLineas; OnNavigationPropertyChanged("Lineas"); } }
        }
        private bool _recepcionado;
        [DataMember] public bool Recepcionado { get { return _recepcionado; } set { if (_recepcionado != value) { ChangeTracker.RecordOriginalValue("Recepcionado", _recepcionado); _recepcionado = value; OnPropertyChanged("Recepcionado"); } } }
        /// <summary>
        /// Not a DataMember and never stored: recomputed on each read as the sum of CantidadEnviar
        /// over Lineas. For example, lines sending 2.5 and 3 give 5.5, and an empty Lineas gives 0.
        /// This class raises no change notice for it.
        /// </summary>
        public double TotalArticulosEnviar { get { return Lineas.Sum(x => x.CantidadEnviar); } }
        private decimal _totalIvaInc;
        [DataMember] public decimal TotalIvaInc { get { return _totalIvaInc; } set { if (_totalIvaInc != value) { ChangeTracker.RecordOriginalValue("TotalIvaInc", _totalIvaInc); _totalIvaInc = value; OnPropertyChanged("TotalIvaInc"); } } }
        private int _tEstado;
        /// <summary>
        /// Raw state code; EstadoRemito reads and writes this field as an enum, so writing either
        /// one changes the other.
        /// </summary>
        [DataMember] public int tEstado { get { return _tEstado; } set { if (_tEstado != value) { ChangeTracker.RecordOriginalValue("tEstado", _tEstado); _tEstado = value; OnPropertyChanged("tEstado"); } } }
        private Direccion _direccionDestino;
        /// <summary>
        /// Pattern shared by every single-object link below: the check is by reference, not
        /// equality, and the previous object is kept for the fixup. Only when ManualPropertySet is
        /// off do the fixup and the navigation change notice run; with it on, only the field
        /// changes, leaving the key, the tracker and any inverse collection as they were.
        /// </summary>
        [DataMember] public Direccion DireccionDestino { get { return _direccionDestino; } set { if (!ReferenceEquals(_direccionDestino, value)) { var previousValue = _direccionDestino; _direccionDestino = value; if (!ChangeTracker.ManualPropertySet) { FixupDireccionDestino(previousValue); OnNavigationPropertyChanged("DireccionDestino"); } } } }
        private int _tEstadoRemito;
        /// <summary>
        /// Separate from tEstado: EstadoRemito neither reads nor writes this field, so the two
        /// codes can hold different values.
        /// </summary>
        [DataMember] public int tEstadoRemito { get { return _tEstadoRemito; } set { if (_tEstadoRemito != value) { ChangeTracker.RecordOriginalValue("tEstadoRemito", _tEstadoRemito); _tEstadoRemito = value; OnPropertyChanged("tEstadoRemito"); } } }
        private long? _iDClienteMayorista;
        /// <summary>
        /// A wholesale client is matched on its IDCliente, as are the retail client and Cliente.
        /// Nothing here ties the three keys together, so more than one can be set at once.
        /// </summary>
        [DataMember] public long? IDClienteMayorista { get { return _iDClienteMayorista; } set { if (_iDClienteMayorista != value) { ChangeTracker.RecordOriginalValue("IDClienteMayorista", _iDClienteMayorista); if (!IsDeserializing && ClienteMayorista != null && ClienteMayorista.IDCliente != value) ClienteMayorista = null; _iDClienteMayorista = value; OnPropertyChanged("IDClienteMayorista"); } } }
        private long? _iDClienteRetail;
        [DataMember] public long? IDClienteRetail { get { return _iDClienteRetail; } set { if (_iDClienteRetail != value) { ChangeTracker.RecordOriginalValue("IDClienteRetail", _iDClienteRetail); if (!IsDeserializing && ClienteRetail != null && ClienteRetail.IDCliente != value) ClienteRetail = null; _iDClienteRetail = value; OnPropertyChanged("IDClienteRetail"); } } }
        private long? _iDProveedor;
        [DataMember] public long? IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private TrackableCollection<Carton> _cartons;
        [DataMember] public TrackableCollection<Carton> Cartons
        {
            // Same lazy creation and replacement rule as Lineas, wired to FixupCartons.
            get { if (_cartons == null) { _cartons = new TrackableCollection<Carton>(); _cartons.CollectionChanged += FixupCartons; } return _cartons; }
            set { if (!ReferenceEquals(_cartons, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cartons != null) _cartons.CollectionChanged -= FixupCartons; _cartons = value; if (_cartons != null) _cartons.CollectionChanged += FixupCartons; OnNavigationPropertyChanged("Cartons"); } }
        }
        private Cliente _cliente;
        [DataMember] public Cliente Cliente { get { return _cliente; } set { if (!ReferenceEquals(_cliente, value)) { var previousValue = _cliente; _cliente = value; if (!ChangeTracker.ManualPropertySet) { FixupCliente(previousValue); OnNavigationPropertyChanged("Cliente"); } } } }
        private ClienteMayorista _clienteMayorista;
        [DataMember] public ClienteMayorista ClienteMayorista { get { return _clienteMayorista; } set { if (!ReferenceEquals(_clienteMayorista, value)) { var previousValue = _clienteMayorista; _clienteMayorista = value; if (!ChangeTracker.ManualPropertySet) { FixupClienteMayorista(previousValue); OnNavigationPropertyChanged("ClienteMayorista"); } } } }
        private ClienteRetail _clienteRetail;
        [DataMember] public ClienteRetail ClienteRetail { get { return _clienteRetail; } set { if (!ReferenceEquals(_clienteRetail, value)) { var previousValue = _clienteRetail; _clienteRetail = value; if (!ChangeTracker.ManualPropertySet) { FixupClienteRetail(previousValue); OnNavigationPropertyChanged("ClienteRetail"); } } } }
        private Deposito _depositoDestino;
        [DataMember] public Deposito DepositoDestino { get { return _depositoDestino; } set { if (!ReferenceEquals(_depositoDestino, value)) { var previousValue = _depositoDestino; _depositoDestino = value; if (!ChangeTracker.ManualPropertySet) { FixupDepositoDestino(previousValue); OnNavigationPropertyChanged("DepositoDestino"); } } } }
        private Deposito _depositoOrigen;
        [DataMember] public Deposito DepositoOrigen { get { return _depositoOrigen; } set { if (!ReferenceEquals(_depositoOrigen, value)) { var previousValue = _depositoOrigen; _depositoOrigen = value; if (!ChangeTracker.ManualPropertySet) { FixupDepositoOrigen(previousValue); OnNavigationPropertyChanged("DepositoOrigen"); } } } }
        private Factura _factura;
        [DataMember] public Factura Factura { get { return _factura; } set { if (!ReferenceEquals(_factura, value)) { var previousValue = _factura; _factura = value; if (!ChangeTracker.ManualPropertySet) { FixupFactura(previousValue); OnNavigationPropertyChanged("Factura"); } } } }
        private long? _iDOrdenWeb;
        /// <summary>
        /// Plain value with no navigation object here; no fixup ever writes it and changing it
        /// detaches nothing.
        /// </summary>
        [DataMember] public long? IDOrdenWeb { get { return _iDOrdenWeb; } set { if (_iDOrdenWeb != value) { ChangeTracker.RecordOriginalValue("IDOrdenWeb", _iDOrdenWeb); _iDOrdenWeb = value; OnPropertyChanged("IDOrdenWeb"); } } }
        private Orden _ordenAnulacion;
        [DataMember] public Orden OrdenAnulacion { get { return _ordenAnulacion; } set { if (!ReferenceEquals(_ordenAnulacion, value)) { var previousValue = _ordenAnulacion; _ordenAnulacion = value; if (!ChangeTracker.ManualPropertySet) { FixupOrdenAnulacion(previousValue); OnNavigationPropertyChanged("OrdenAnulacion"); } } } }
        private Pedido _pedido;
        [DataMember] public Pedido Pedido { get { return _pedido; } set { if (!ReferenceEquals(_pedido, value)) { var previousValue = _pedido; _pedido = value; if (!ChangeTracker.ManualPropertySet) { FixupPedido(previousValue); OnNavigationPropertyChanged("Pedido"); } } } }
        private Proveedor _proveedor;
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }
        private TrackableCollection<ReservaMercaderia> _reservasMercaderia;
        [DataMember] public TrackableCollection<ReservaMercaderia> ReservasMercaderia
        {
            // Same lazy creation and replacement rule as Lineas, wired to FixupReservasMercaderia.
            get { if (_reservasMercaderia == null) { _reservasMercaderia = new TrackableCollection<ReservaMercaderia>(); _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; } return _reservasMercaderia; }
            set { if (!ReferenceEquals(_reservasMercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged -= FixupReservasMercaderia; _reservasMercaderia = value; if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; OnNavigationPropertyChanged("ReservasMercaderia"); } }
        }
        /// <summary>
        /// Enum view over tEstado, not serialized on its own. The cast checks nothing, so a tEstado
        /// with no matching EstadoRemito member comes back as an unnamed enum value.
        /// </summary>
        public EstadoRemito EstadoRemito { get { return (EstadoRemito)tEstado; } set { tEstado = (int)value; } }

        private Usuario _usuarioRecepcion;
        /// <summary>
        /// UsuarioRecepcion, UsuarioSalida and UsuarioConfirmacion are separate links, each with
        /// its own key and fixup, and they may point at the same Usuario.
        /// </summary>
        [DataMember] public Usuario UsuarioRecepcion { get { return _usuarioRecepcion; } set { if (!ReferenceEquals(_usuarioRecepcion, value)) { var previousValue = _usuarioRecepcion; _usuarioRecepcion = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioRecepcion(previousValue); OnNavigationPropertyChanged("UsuarioRecepcion"); } } } }
        private Usuario _usuarioSalida;
        [DataMember] public Usuario UsuarioSalida { get { return _usuarioSalida; } set { if (!ReferenceEquals(_usuarioSalida, value)) { var previousValue = _usuarioSalida; _usuarioSalida = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioSalida(previousValue); OnNavigationPropertyChanged("UsuarioSalida"); } } } }
        private Usuario _usuarioConfirmacion;
        [DataMember] public Usuario UsuarioConfirmacion { get { return _usuarioConfirmacion; } set { if (!ReferenceEquals(_usuarioConfirmacion, value)) { var previousValue = _usuarioConfirmacion; _usuarioConfirmacion = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioConfirmacion(previousValue); OnNavigationPropertyChanged("UsuarioConfirmacion"); } } } }
        #region ChangeTracking
        /// <summary>
        /// The base part runs first. Each reference is then set to null through its setter, so its
        /// fixup runs: when ManualPropertySet is off, the nullable keys whose fixups have a null
        /// branch are reset and this note leaves the inverse collections. Collections are emptied
        /// with Clear rather than replaced, which keeps their fixup handlers attached and avoids
        /// the replacement exception.
        /// </summary>
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties(); DireccionDestino = null; Lineas.Clear(); Cartons.Clear(); Cliente = null; ClienteMayorista = null; ClienteRetail = null; DepositoDestino = null; DepositoOrigen = null; Factura = null; OrdenAnulacion = null; Pedido = null; Proveedor = null; ReservasMercaderia.Clear(); UsuarioRecepcion = null; UsuarioSalida = null; UsuarioConfirmacion = null; }
        private void FixupDireccionDestino(Direccion previousValue)
        {
            // Key and reference are both data members, so during deserialization each arrives on
            // its own and no syncing, inverse update or tracking entry is made.
            if (IsDeserializing) return;
            // The key follows the reference; a null reference clears the key only when
            // ManualPropertySet is off.
            if (DireccionDestino != null) { IDDireccionDestino = DireccionDestino.IDDireccion; }
            else if (!ChangeTracker.ManualPropertySet) IDDireccionDestino = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Bookkeeping shared by every reference fixup. If the recorded original is this
                // very object, the link is back where it started and its entry is dropped;
                // otherwise the previous object is recorded. For example, A to B records A, then B
                // to A finds A recorded and removes the entry. The newly linked object starts
                // tracking so its own changes are recorded too.
                if (ChangeTracker.OriginalValues.ContainsKey("DireccionDestino") && ReferenceEquals(ChangeTracker.OriginalValues["DireccionDestino"], DireccionDestino)) ChangeTracker.OriginalValues.Remove("DireccionDestino");
                else ChangeTracker.RecordOriginalValue("DireccionDestino", previousValue);
                if (DireccionDestino != null && !DireccionDestino.ChangeTracker.ChangeTrackingEnabled) DireccionDestino.StartTracking();
            }
        }
        private void FixupLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added line is pointed back at this note through item.Remito, even when tracking
            // is off. While this note is tracked, the line also starts tracking and the addition
            // is recorded under "Lineas".
            if (e.NewItems != null) foreach (RemitoLinea item in e.NewItems) { item.Remito = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Lineas", item); } }
            // A removed line loses its back-reference only if it still points here, so a line
            // already moved to another note keeps its new owner. The removal is recorded only
            // while tracking is on.
            if (e.OldItems != null) foreach (RemitoLinea item in e.OldItems) { if (ReferenceEquals(item.Remito, this)) item.Remito = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Lineas", item); }
        }
        private void FixupCartons(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same handling as FixupLineas for cartons, recorded under "Cartons".
            if (e.NewItems != null) foreach (Carton item in e.NewItems) { item.Remito = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Cartons", item); } }
            if (e.OldItems != null) foreach (Carton item in e.OldItems) { if (ReferenceEquals(item.Remito, this)) item.Remito = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Cartons", item); }
        }
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing) return;
            if (Cliente != null) { IDCliente = Cliente.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDCliente = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente") && ReferenceEquals(ChangeTracker.OriginalValues["Cliente"], Cliente)) ChangeTracker.OriginalValues.Remove("Cliente");
                else ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled) Cliente.StartTracking();
            }
        }
        private void FixupClienteMayorista(ClienteMayorista previousValue)
        {
            if (IsDeserializing) return;
            // The wholesale client's IDCliente becomes IDClienteMayorista; FixupClienteRetail does
            // the same for IDClienteRetail.
            if (ClienteMayorista != null) { IDClienteMayorista = ClienteMayorista.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDClienteMayorista = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteMayorista") && ReferenceEquals(ChangeTracker.OriginalValues["ClienteMayorista"], ClienteMayorista)) ChangeTracker.OriginalValues.Remove("ClienteMayorista");
                else ChangeTracker.RecordOriginalValue("ClienteMayorista", previousValue);
                if (ClienteMayorista != null && !ClienteMayorista.ChangeTracker.ChangeTrackingEnabled) ClienteMayorista.StartTracking();
            }
        }
        private void FixupClienteRetail(ClienteRetail previousValue)
        {
            if (IsDeserializing) return;
            if (ClienteRetail != null) { IDClienteRetail = ClienteRetail.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDClienteRetail = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteRetail") && ReferenceEquals(ChangeTracker.OriginalValues["ClienteRetail"], ClienteRetail)) ChangeTracker.OriginalValues.Remove("ClienteRetail");
                else ChangeTracker.RecordOriginalValue("ClienteRetail", previousValue);
                if (ClienteRetail != null && !ClienteRetail.ChangeTracker.ChangeTrackingEnabled) ClienteRetail.StartTracking();
            }
        }
        private void FixupDepositoDestino(Deposito previousValue)
        {
            if (IsDeserializing) return;
            // Keeps the deposit's RemitosDepositoDestino in step: this note leaves the previous
            // deposit's list and joins the new one's. The Contains checks prevent a second entry
            // and make each step a no-op when the list already reflects the change.
            if (previousValue != null && previousValue.RemitosDepositoDestino.Contains(this)) previousValue.RemitosDepositoDestino.Remove(this);
            if (DepositoDestino != null) { if (!DepositoDestino.RemitosDepositoDestino.Contains(this)) DepositoDestino.RemitosDepositoDestino.Add(this); IDDepositoDestino = DepositoDestino.IDDeposito; }
            else if (!ChangeTracker.ManualPropertySet) IDDepositoDestino = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoDestino") && ReferenceEquals(ChangeTracker.OriginalValues["DepositoDestino"], DepositoDestino)) ChangeTracker.OriginalValues.Remove("DepositoDestino");
                else ChangeTracker.RecordOriginalValue("DepositoDestino", previousValue);
                if (DepositoDestino != null && !DepositoDestino.ChangeTracker.ChangeTrackingEnabled) DepositoDestino.StartTracking();
            }
        }
        private void FixupDepositoOrigen(Deposito previousValue)
        {
            if (IsDeserializing) return;
            // Same inverse upkeep as FixupDepositoDestino, applied to RemitosDepositoOrigen.
            if (previousValue != null && previousValue.RemitosDepositoOrigen.Contains(this)) previousValue.RemitosDepositoOrigen.Remove(this);
            // No null branch follows: IDDepositoOrigen is non-nullable, so setting DepositoOrigen
            // to null leaves the last key in place.
            if (DepositoOrigen != null) { if (!DepositoOrigen.RemitosDepositoOrigen.Contains(this)) DepositoOrigen.RemitosDepositoOrigen.Add(this); IDDepositoOrigen = DepositoOrigen.IDDeposito; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoOrigen") && ReferenceEquals(ChangeTracker.OriginalValues["DepositoOrigen"], DepositoOrigen)) ChangeTracker.OriginalValues.Remove("DepositoOrigen");
                else ChangeTracker.RecordOriginalValue("DepositoOrigen", previousValue);
                if (DepositoOrigen != null && !DepositoOrigen.ChangeTracker.ChangeTrackingEnabled) DepositoOrigen.StartTracking();
            }
        }
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing) return;
            // The key is copied only when an invoice is set; setting Factura to null leaves
            // IDFactura as it was, and no inverse collection is kept for invoices here.
            if (Factura != null) { IDFactura = Factura.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ReferenceEquals(ChangeTracker.OriginalValues["Factura"], Factura)) ChangeTracker.OriginalValues.Remove("Factura");
                else ChangeTracker.RecordOriginalValue("Factura", previousValue);
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled) Factura.StartTracking();
            }
        }
        private void FixupOrdenAnulacion(Orden previousValue)
        {
            if (IsDeserializing) return;
            // Keeps the order's RemitoQueAnula in step, with the same Contains checks as the
            // deposit fixups. Clearing OrdenAnulacion leaves IDOrdenAnulacion unchanged.
            if (previousValue != null && previousValue.RemitoQueAnula.Contains(this)) previousValue.RemitoQueAnula.Remove(this);
            if (OrdenAnulacion != null) { if (!OrdenAnulacion.RemitoQueAnula.Contains(this)) OrdenAnulacion.RemitoQueAnula.Add(this); IDOrdenAnulacion = OrdenAnulacion.IDOrden; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("OrdenAnulacion") && ReferenceEquals(ChangeTracker.OriginalValues["OrdenAnulacion"], OrdenAnulacion)) ChangeTracker.OriginalValues.Remove("OrdenAnulacion");
                else ChangeTracker.RecordOriginalValue("OrdenAnulacion", previousValue);
                if (OrdenAnulacion != null && !OrdenAnulacion.ChangeTracker.ChangeTrackingEnabled) OrdenAnulacion.StartTracking();
            }
        }
        private void FixupPedido(Pedido previousValue)
        {
            if (IsDeserializing) return;
            // Keeps Pedido.Remitos in step. Unlike OrdenAnulacion, clearing Pedido also clears
            // IDPedido unless ManualPropertySet is on.
            if (previousValue != null && previousValue.Remitos.Contains(this)) previousValue.Remitos.Remove(this);
            if (Pedido != null) { if (!Pedido.Remitos.Contains(this)) Pedido.Remitos.Add(this); IDPedido = Pedido.IDDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDPedido = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pedido") && ReferenceEquals(ChangeTracker.OriginalValues["Pedido"], Pedido)) ChangeTracker.OriginalValues.Remove("Pedido");
                else ChangeTracker.RecordOriginalValue("Pedido", previousValue);
                if (Pedido != null && !Pedido.ChangeTracker.ChangeTrackingEnabled) Pedido.StartTracking();
            }
        }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // Keeps Proveedor.Remitos in step. There is no null branch, so clearing Proveedor
            // leaves IDProveedor unchanged.
            if (previousValue != null && previousValue.Remitos.Contains(this)) previousValue.Remitos.Remove(this);
            if (Proveedor != null) { if (!Proveedor.Remitos.Contains(this)) Proveedor.Remitos.Add(this); IDProveedor = Proveedor.IDProveedor; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        private void FixupReservasMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same handling as FixupLineas for stock reservations, recorded under
            // "ReservasMercaderia".
            if (e.NewItems != null) foreach (ReservaMercaderia item in e.NewItems) { item.Remito = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderia", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderia item in e.OldItems) { if (ReferenceEquals(item.Remito, this)) item.Remito = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderia", item); }
        }
        private void FixupUsuarioRecepcion(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // The user's ID is copied only when a user is set. Clearing UsuarioRecepcion leaves
            // IDUsuarioRecepcion, whereas the fixups for UsuarioSalida and UsuarioConfirmacion
            // reset their keys.
            if (UsuarioRecepcion != null) { IDUsuarioRecepcion = UsuarioRecepcion.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioRecepcion") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioRecepcion"], UsuarioRecepcion)) ChangeTracker.OriginalValues.Remove("UsuarioRecepcion");
                else ChangeTracker.RecordOriginalValue("UsuarioRecepcion", previousValue);
                if (UsuarioRecepcion != null && !UsuarioRecepcion.ChangeTracker.ChangeTrackingEnabled) UsuarioRecepcion.StartTracking();
            }
        }
        private void FixupUsuarioSalida(Usuario previousValue)
        {
            if (IsDeserializing) return;
            if (UsuarioSalida != null) { IDUsuarioSalida = UsuarioSalida.IDUsuario; }
            else if (!ChangeTracker.ManualPropertySet) IDUsuarioSalida = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioSalida") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioSalida"], UsuarioSalida)) ChangeTracker.OriginalValues.Remove("UsuarioSalida");
                else ChangeTracker.RecordOriginalValue("UsuarioSalida", previousValue);
                if (UsuarioSalida != null && !UsuarioSalida.ChangeTracker.ChangeTrackingEnabled) UsuarioSalida.StartTracking();
            }
        }
        private void FixupUsuarioConfirmacion(Usuario previousValue)
        {
            if (IsDeserializing) return;
            if (UsuarioConfirmacion != null) { IDUsuarioConfirmacion = UsuarioConfirmacion.IDUsuario; }
            else if (!ChangeTracker.ManualPropertySet) IDUsuarioConfirmacion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioConfirmacion") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioConfirmacion"], UsuarioConfirmacion)) ChangeTracker.OriginalValues.Remove("UsuarioConfirmacion");
                else ChangeTracker.RecordOriginalValue("UsuarioConfirmacion", previousValue);
                if (UsuarioConfirmacion != null && !UsuarioConfirmacion.ChangeTracker.ChangeTrackingEnabled) UsuarioConfirmacion.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Adds no checks of its own, so validation is whatever the Documento base performs.
        /// </summary>
        public override void Validate() { base.Validate(); }

        /// <summary>
        /// Copies the note's values onto destino and reconciles its lines as Pedido.CopyTo does: a
        /// new source line gets a new destination line, an existing one is matched by ID, then by
        /// SKU; destination lines missing from the source are taken out. Returns the destination
        /// lines to apply (created or updated), the lines taken out (to delete), and the delivery
        /// address when it is a new one.
        /// </summary>
        public Tuple<List<RemitoLinea>, List<RemitoLinea>, Direccion> CopyTo(Remito destino)
        {
            // Fails on a null target before anything in it is touched.
            if (destino == null) throw new ArgumentNullException("destino");
            // The note's own values are copied first; the lines are reconciled by the loop below,
            // and DireccionDestino is assigned explicitly afterwards.
            EntityCopy.CopyScalars(this, destino);
            // The stored note's ID reaches the caller's copy (equal IDs leave a stored destino as it is).
            destino.IDDocumento = this.IDDocumento;
            // Collects one destination line per source line, in source order, whether it was
            // reused or newly created.
            var aplicar = new List<RemitoLinea>();
            foreach (RemitoLinea linea in this.Lineas)
            {
                RemitoLinea hijo = linea.IsNewEntity() ? null
                    : destino.Lineas.SingleOrDefault(x => x.ID == linea.ID) ?? destino.Lineas.FirstOrDefault(x => x.IDSKUEmpresa == linea.IDSKUEmpresa);
                // Adding to destino.Lineas runs destino's FixupLineas, so the new line already
                // points at destino before its values are copied.
                if (hijo == null) { hijo = new RemitoLinea(); destino.Lineas.Add(hijo); }
                EntityCopy.CopyScalars(linea, hijo);
                // Set after the copy, so the line's IDRemito is destino's document ID whatever the
                // copy wrote there.
                hijo.IDRemito = destino.IDDocumento;
                aplicar.Add(hijo);
            }
            // Only lines with a non-zero ID missing from the source IDs are taken out; for
            // example, source IDs {7, 8} against destination IDs {7, 9, 0} removes only 9. ToList
            // materializes the list first, so the removals below do not modify Lineas while the
            // query is still reading it.
            var borrados = destino.Lineas.Where(x => x.ID != 0 && !this.Lineas.Select(y => y.ID).Contains(x.ID)).ToList();
            // Each removal runs destino's FixupLineas, which detaches the line if it still points
            // at destino and, while tracking, records it as removed.
            borrados.ForEach(x => destino.Lineas.Remove(x));
            // Both notes now share one address object. Destino's fixup copies its IDDireccion into
            // destino.IDDireccionDestino, or, for null, clears that key unless ManualPropertySet
            // is on.
            destino.DireccionDestino = this.DireccionDestino;
            // The third item is this note's address only when IsNewEntity reports it as new; an
            // existing or missing address gives null.
            return Tuple.Create(aplicar, borrados, DireccionDestino != null && DireccionDestino.IsNewEntity() ? DireccionDestino : null);
        }
    }
}
