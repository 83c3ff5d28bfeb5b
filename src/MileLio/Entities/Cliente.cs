/*
 * Represents a customer as a self-tracking entity that derived client types, such as the listed
 * ClienteRetail and ClienteMayorista, can extend. Ordinary scalar setters record original values
 * and mark the client Modified. Reference setters run Fixup methods that copy keys, keep
 * CategoriaClienteRetail.Clientes in step and record original references. Most child lists have a
 * handler that points each added item's Cliente at this client and unlinks removed ones, Mailings
 * mirrors a many-to-many Clientes list instead, and all of them log changes to the tracker.
 * IsDeserializing silences every fixup while the serializer rebuilds the graph, and
 * OnDeserializedMethod enables tracking afterwards.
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
    [KnownType(typeof(AsuntoCliente))]
    [KnownType(typeof(CuponPromo))]
    [KnownType(typeof(DocumentoFormularioOtros))]
    [KnownType(typeof(MovimientoFidelizacion))]
    [KnownType(typeof(Mailing))]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(PrestamoMercaderia))]
    [KnownType(typeof(Recibo))]
    [KnownType(typeof(ReservaMercaderia))]
    [KnownType(typeof(SaldosCalculado))]
    [KnownType(typeof(Vale))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(CategoriaClienteRetail))]
    [KnownType(typeof(ClienteMayorista))]
    [KnownType(typeof(ClienteRetail))]
    public partial class Cliente : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDCliente; } }
        /// <summary>
        /// Must equal the key property name IDCliente letter for letter. Being a string, it is not
        /// updated when the property is renamed.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDCliente"; } }
        public string IDPropertyName { get { return "IDCliente"; } }
        /// <summary>
        /// True: the client is keyed by the single long IDCliente, which ID also returns.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCliente;
        /// <summary>
        /// Key rule: changes are accepted only while tracking is off or the client is Added. For
        /// example, a tracked Unchanged client with IDCliente 5 throws InvalidOperationException on
        /// a set to 6 and keeps 5. The key is also never stored among original values.
        /// </summary>
        [DataMember] public long IDCliente { get { return _iDCliente; } set { if (_iDCliente != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDCliente' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDCliente = value; OnPropertyChanged("IDCliente"); } } }
        private string _email;
        /// <summary>
        /// All ordinary scalar setters share one order: skip an equal value, hand the outgoing
        /// value to RecordOriginalValue under the property's name, store, then notify, which moves
        /// an Unchanged client to Modified.
        /// </summary>
        [DataMember] public string Email { get { return _email; } set { if (_email != value) { ChangeTracker.RecordOriginalValue("Email", _email); _email = value; OnPropertyChanged("Email"); } } }
        private string _empresaCliente;
        [DataMember] public string EmpresaCliente { get { return _empresaCliente; } set { if (_empresaCliente != value) { ChangeTracker.RecordOriginalValue("EmpresaCliente", _empresaCliente); _empresaCliente = value; OnPropertyChanged("EmpresaCliente"); } } }
        private string _fullNombre;
        /// <summary>
        /// Stored independently of Nombre; neither setter updates the other.
        /// </summary>
        [DataMember] public string FullNombre { get { return _fullNombre; } set { if (_fullNombre != value) { ChangeTracker.RecordOriginalValue("FullNombre", _fullNombre); _fullNombre = value; OnPropertyChanged("FullNombre"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private string _numeroRegistroImpositivo;
        [DataMember] public string NumeroRegistroImpositivo { get { return _numeroRegistroImpositivo; } set { if (_numeroRegistroImpositivo != value) { ChangeTracker.RecordOriginalValue("NumeroRegistroImpositivo", _numeroRegistroImpositivo); _numeroRegistroImpositivo = value; OnPropertyChanged("NumeroRegistroImpositivo"); } } }
        private int _tEstadoAvisos;
        /// <summary>
        /// Stored form of EstadoAvisos. The enum property reads and writes through this setter, so
        /// a change made through the enum is tracked and announced under the name tEstadoAvisos,
        /// not EstadoAvisos.
        /// </summary>
        [DataMember] public int tEstadoAvisos { get { return _tEstadoAvisos; } set { if (_tEstadoAvisos != value) { ChangeTracker.RecordOriginalValue("tEstadoAvisos", _tEstadoAvisos); _tEstadoAvisos = value; OnPropertyChanged("tEstadoAvisos"); } } }
        private bool _borrado;
        /// <summary>
        /// A plain tracked flag. Setting it changes only this field and State, not the Deleted
        /// state that clears references.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private string _fax;
        [DataMember] public string Fax { get { return _fax; } set { if (_fax != value) { ChangeTracker.RecordOriginalValue("Fax", _fax); _fax = value; OnPropertyChanged("Fax"); } } }
        private long _iDEmpresa;
        /// <summary>
        /// Non-nullable key with a reference. Setting a number other than the loaded Empresa's
        /// clears Empresa, and because FixupEmpresa leaves the key alone when Empresa is null, the
        /// number passed in stands. For example, with Empresa 3 loaded, setting 4 makes Empresa
        /// null and leaves IDEmpresa at 4.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); if (!IsDeserializing && Empresa != null && Empresa.IDEmpresa != value) Empresa = null; _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private long? _iDSucursalCreacion;
        /// <summary>
        /// Nullable key, so the nested reset does run. With SucursalCreacion 2 loaded, setting 9
        /// clears the reference, FixupSucursalCreacion writes null back through this setter, and
        /// then this call stores 9. The client ends with key 9 and no reference, and both writes
        /// are passed to RecordOriginalValue.
        /// </summary>
        [DataMember] public long? IDSucursalCreacion { get { return _iDSucursalCreacion; } set { if (_iDSucursalCreacion != value) { ChangeTracker.RecordOriginalValue("IDSucursalCreacion", _iDSucursalCreacion); if (!IsDeserializing && SucursalCreacion != null && SucursalCreacion.IDSucursal != value) SucursalCreacion = null; _iDSucursalCreacion = value; OnPropertyChanged("IDSucursalCreacion"); } } }
        private string _notas;
        [DataMember] public string Notas { get { return _notas; } set { if (_notas != value) { ChangeTracker.RecordOriginalValue("Notas", _notas); _notas = value; OnPropertyChanged("Notas"); } } }
        private string _telefono1;
        [DataMember] public string Telefono1 { get { return _telefono1; } set { if (_telefono1 != value) { ChangeTracker.RecordOriginalValue("Telefono1", _telefono1); _telefono1 = value; OnPropertyChanged("Telefono1"); } } }
        private string _telefono2;
        [DataMember] public string Telefono2 { get { return _telefono2; } set { if (_telefono2 != value) { ChangeTracker.RecordOriginalValue("Telefono2", _telefono2); _telefono2 = value; OnPropertyChanged("Telefono2"); } } }
        // The category the customer actually has (rules read it as Factura.Cliente.CategoriaClienteReal).
        public CategoriaClienteRetail CategoriaClienteReal { get { return CategoriaCliente; } }
        private double _categoriaClienteRetailDescuento;
        /// <summary>
        /// Compared with != on a double, so a NaN discount is never equal to itself and re-setting
        /// NaN records and announces a change each time.
        /// </summary>
        [DataMember] public double CategoriaClienteRetailDescuento { get { return _categoriaClienteRetailDescuento; } set { if (_categoriaClienteRetailDescuento != value) { ChangeTracker.RecordOriginalValue("CategoriaClienteRetailDescuento", _categoriaClienteRetailDescuento); _categoriaClienteRetailDescuento = value; OnPropertyChanged("CategoriaClienteRetailDescuento"); } } }
        private string _dato6;
        [DataMember] public string Dato6 { get { return _dato6; } set { if (_dato6 != value) { ChangeTracker.RecordOriginalValue("Dato6", _dato6); _dato6 = value; OnPropertyChanged("Dato6"); } } }
        private long _iDCategoriaCliente;
        /// <summary>
        /// Checked against CategoriaCliente.IDCategoriaClienteRetail. On a mismatch, clearing the
        /// reference also takes this client out of that category's Clientes list, while this
        /// non-nullable key keeps the new number.
        /// </summary>
        [DataMember] public long IDCategoriaCliente { get { return _iDCategoriaCliente; } set { if (_iDCategoriaCliente != value) { ChangeTracker.RecordOriginalValue("IDCategoriaCliente", _iDCategoriaCliente); if (!IsDeserializing && CategoriaCliente != null && CategoriaCliente.IDCategoriaClienteRetail != value) CategoriaCliente = null; _iDCategoriaCliente = value; OnPropertyChanged("IDCategoriaCliente"); } } }
        private string _condicionesFacturacion;
        [DataMember] public string CondicionesFacturacion { get { return _condicionesFacturacion; } set { if (_condicionesFacturacion != value) { ChangeTracker.RecordOriginalValue("CondicionesFacturacion", _condicionesFacturacion); _condicionesFacturacion = value; OnPropertyChanged("CondicionesFacturacion"); } } }
        private bool _suspendido;
        [DataMember] public bool Suspendido { get { return _suspendido; } set { if (_suspendido != value) { ChangeTracker.RecordOriginalValue("Suspendido", _suspendido); _suspendido = value; OnPropertyChanged("Suspendido"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// FechaCreacion and UsrCreacion cannot be null, so before assignment they read
        /// DateTime.MinValue and 0, while the modification pair starts as null.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDCategoriaClienteRetailListaPrecios;
        /// <summary>
        /// Checked against ListaPrecio.IDListaPrecio. As with IDSucursalCreacion, a mismatch clears
        /// the reference and the nullable key ends at the value passed in.
        /// </summary>
        [DataMember] public long? IDCategoriaClienteRetailListaPrecios { get { return _iDCategoriaClienteRetailListaPrecios; } set { if (_iDCategoriaClienteRetailListaPrecios != value) { ChangeTracker.RecordOriginalValue("IDCategoriaClienteRetailListaPrecios", _iDCategoriaClienteRetailListaPrecios); if (!IsDeserializing && CategoriaClienteRetailListaPrecios != null && CategoriaClienteRetailListaPrecios.IDListaPrecio != value) CategoriaClienteRetailListaPrecios = null; _iDCategoriaClienteRetailListaPrecios = value; OnPropertyChanged("IDCategoriaClienteRetailListaPrecios"); } } }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
        [DataMember] public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            // Built on first read with its fixup already attached, so even a first Add through
            // this getter links the item to this client and, under tracking, logs it.
            get { if (_asuntosCliente == null) { _asuntosCliente = new TrackableCollection<AsuntoCliente>(); _asuntosCliente.CollectionChanged += FixupAsuntosCliente; } return _asuntosCliente; }
            // Swapping the whole list is refused while tracking is on unless ManualPropertySet is
            // set, because items already in a new list raise no change event and so would never be
            // linked or logged. When allowed, the handler moves from the old list to the new one
            // and only a navigation notification is raised.
            set { if (!ReferenceEquals(_asuntosCliente, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_asuntosCliente != null) _asuntosCliente.CollectionChanged -= FixupAsuntosCliente; _asuntosCliente = value; if (_asuntosCliente != null) _asuntosCliente.CollectionChanged += FixupAsuntosCliente; OnNavigationPropertyChanged("AsuntosCliente"); } }
        }
        private TrackableCollection<CuponPromo> _cUPON_PROMO;
        [DataMember] public TrackableCollection<CuponPromo> CUPON_PROMO
        {
            get { if (_cUPON_PROMO == null) { _cUPON_PROMO = new TrackableCollection<CuponPromo>(); _cUPON_PROMO.CollectionChanged += FixupCUPON_PROMO; } return _cUPON_PROMO; }
            // As with every child list here, assignment is blocked under tracking, so under
            // tracking CUPON_PROMO is changed by adding to and removing from the existing
            // collection.
            set { if (!ReferenceEquals(_cUPON_PROMO, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cUPON_PROMO != null) _cUPON_PROMO.CollectionChanged -= FixupCUPON_PROMO; _cUPON_PROMO = value; if (_cUPON_PROMO != null) _cUPON_PROMO.CollectionChanged += FixupCUPON_PROMO; OnNavigationPropertyChanged("CUPON_PROMO"); } }
        }
        private TrackableCollection<DocumentoFormularioOtros> _documentoFormularioOtros;
        [DataMember] public TrackableCollection<DocumentoFormularioOtros> DocumentoFormularioOtros
        {
            // Shares its name with its item type. The getter hooks FixupDocumentoFormularioOtros,
            // which sets each added document's Cliente.
            get { if (_documentoFormularioOtros == null) { _documentoFormularioOtros = new TrackableCollection<DocumentoFormularioOtros>(); _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; } return _documentoFormularioOtros; }
            set { if (!ReferenceEquals(_documentoFormularioOtros, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged -= FixupDocumentoFormularioOtros; _documentoFormularioOtros = value; if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; OnNavigationPropertyChanged("DocumentoFormularioOtros"); } }
        }
        private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION;
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION
        {
            get { if (_mOVIMIENTO_FIDELIZACION == null) { _mOVIMIENTO_FIDELIZACION = new TrackableCollection<MovimientoFidelizacion>(); _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; } return _mOVIMIENTO_FIDELIZACION; }
            set { if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION; _mOVIMIENTO_FIDELIZACION = value; if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION"); } }
        }
        private TrackableCollection<Mailing> _mailings;
        /// <summary>
        /// Many-to-many link: instead of a single Cliente reference, each Mailing keeps its own
        /// Clientes list, which FixupMailings mirrors.
        /// </summary>
        [DataMember] public TrackableCollection<Mailing> Mailings
        {
            get { if (_mailings == null) { _mailings = new TrackableCollection<Mailing>(); _mailings.CollectionChanged += FixupMailings; } return _mailings; }
            set { if (!ReferenceEquals(_mailings, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mailings != null) _mailings.CollectionChanged -= FixupMailings; _mailings = value; if (_mailings != null) _mailings.CollectionChanged += FixupMailings; OnNavigationPropertyChanged("Mailings"); } }
        }
        private TrackableCollection<Orden> _orden;
        /// <summary>
        /// Named in the singular but holds many Orden items; FixupOrden sets each one's Cliente.
        /// </summary>
        [DataMember] public TrackableCollection<Orden> Orden
        {
            get { if (_orden == null) { _orden = new TrackableCollection<Orden>(); _orden.CollectionChanged += FixupOrden; } return _orden; }
            set { if (!ReferenceEquals(_orden, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_orden != null) _orden.CollectionChanged -= FixupOrden; _orden = value; if (_orden != null) _orden.CollectionChanged += FixupOrden; OnNavigationPropertyChanged("Orden"); } }
        }
        private TrackableCollection<Pedido> _pedidos;
        [DataMember] public TrackableCollection<Pedido> Pedidos
        {
            get { if (_pedidos == null) { _pedidos = new TrackableCollection<Pedido>(); _pedidos.CollectionChanged += FixupPedidos; } return _pedidos; }
            set { if (!ReferenceEquals(_pedidos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedidos != null) _pedidos.CollectionChanged -= FixupPedidos; _pedidos = value; if (_pedidos != null) _pedidos.CollectionChanged += FixupPedidos; OnNavigationPropertyChanged("Pedidos"); } }
        }
        private TrackableCollection<PrestamoMercaderia> _prestamosMercaderia;
        [DataMember] public TrackableCollection<PrestamoMercaderia> PrestamosMercaderia
        {
            get { if (_prestamosMercaderia == null) { _prestamosMercaderia = new TrackableCollection<PrestamoMercaderia>(); _prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia; } return _prestamosMercaderia; }
            set { if (!ReferenceEquals(_prestamosMercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_prestamosMercaderia != null) _prestamosMercaderia.CollectionChanged -= FixupPrestamosMercaderia; _prestamosMercaderia = value; if (_prestamosMercaderia != null) _prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia; OnNavigationPropertyChanged("PrestamosMercaderia"); } }
        }
        private TrackableCollection<Recibo> _recibos;
        [DataMember] public TrackableCollection<Recibo> Recibos
        {
            get { if (_recibos == null) { _recibos = new TrackableCollection<Recibo>(); _recibos.CollectionChanged += FixupRecibos; } return _recibos; }
            set { if (!ReferenceEquals(_recibos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibos != null) _recibos.CollectionChanged -= FixupRecibos; _recibos = value; if (_recibos != null) _recibos.CollectionChanged += FixupRecibos; OnNavigationPropertyChanged("Recibos"); } }
        }
        private TrackableCollection<ReservaMercaderia> _reservasMercaderia;
        [DataMember] public TrackableCollection<ReservaMercaderia> ReservasMercaderia
        {
            get { if (_reservasMercaderia == null) { _reservasMercaderia = new TrackableCollection<ReservaMercaderia>(); _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; } return _reservasMercaderia; }
            set { if (!ReferenceEquals(_reservasMercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged -= FixupReservasMercaderia; _reservasMercaderia = value; if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; OnNavigationPropertyChanged("ReservasMercaderia"); } }
        }
        private TrackableCollection<SaldosCalculado> _sALDOS_CALCULADOS;
        [DataMember] public TrackableCollection<SaldosCalculado> SALDOS_CALCULADOS
        {
            get { if (_sALDOS_CALCULADOS == null) { _sALDOS_CALCULADOS = new TrackableCollection<SaldosCalculado>(); _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; } return _sALDOS_CALCULADOS; }
            set { if (!ReferenceEquals(_sALDOS_CALCULADOS, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged -= FixupSALDOS_CALCULADOS; _sALDOS_CALCULADOS = value; if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; OnNavigationPropertyChanged("SALDOS_CALCULADOS"); } }
        }
        private TrackableCollection<Vale> _vales;
        [DataMember] public TrackableCollection<Vale> Vales
        {
            get { if (_vales == null) { _vales = new TrackableCollection<Vale>(); _vales.CollectionChanged += FixupVales; } return _vales; }
            set { if (!ReferenceEquals(_vales, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_vales != null) _vales.CollectionChanged -= FixupVales; _vales = value; if (_vales != null) _vales.CollectionChanged += FixupVales; OnNavigationPropertyChanged("Vales"); } }
        }
        private Sucursal _sucursalCreacion;
        /// <summary>
        /// Reference setters store the new object first and, unless ManualPropertySet is on, run
        /// the fixup with the previous one and notify. With ManualPropertySet on, only the field
        /// changes, and the key, inverse list and tracker are left as they were.
        /// </summary>
        [DataMember] public Sucursal SucursalCreacion { get { return _sucursalCreacion; } set { if (!ReferenceEquals(_sucursalCreacion, value)) { var previousValue = _sucursalCreacion; _sucursalCreacion = value; if (!ChangeTracker.ManualPropertySet) { FixupSucursalCreacion(previousValue); OnNavigationPropertyChanged("SucursalCreacion"); } } } }
        private Empresa _empresa;
        /// <summary>
        /// Has no inverse list on Empresa; FixupEmpresa only copies IDEmpresa and records the
        /// original reference.
        /// </summary>
        [DataMember] public Empresa Empresa { get { return _empresa; } set { if (!ReferenceEquals(_empresa, value)) { var previousValue = _empresa; _empresa = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpresa(previousValue); OnNavigationPropertyChanged("Empresa"); } } } }
        private ListaPrecio _categoriaClienteRetailListaPrecios;
        /// <summary>
        /// Points at a ListaPrecio. Its fixup copies IDListaPrecio into
        /// IDCategoriaClienteRetailListaPrecios and touches no list on the price list.
        /// </summary>
        [DataMember] public ListaPrecio CategoriaClienteRetailListaPrecios { get { return _categoriaClienteRetailListaPrecios; } set { if (!ReferenceEquals(_categoriaClienteRetailListaPrecios, value)) { var previousValue = _categoriaClienteRetailListaPrecios; _categoriaClienteRetailListaPrecios = value; if (!ChangeTracker.ManualPropertySet) { FixupCategoriaClienteRetailListaPrecios(previousValue); OnNavigationPropertyChanged("CategoriaClienteRetailListaPrecios"); } } } }
        private CategoriaClienteRetail _categoriaCliente;
        /// <summary>
        /// The only single reference here with an inverse list: FixupCategoriaCliente moves this
        /// client between categories' Clientes lists.
        /// </summary>
        [DataMember] public CategoriaClienteRetail CategoriaCliente { get { return _categoriaCliente; } set { if (!ReferenceEquals(_categoriaCliente, value)) { var previousValue = _categoriaCliente; _categoriaCliente = value; if (!ChangeTracker.ManualPropertySet) { FixupCategoriaCliente(previousValue); OnNavigationPropertyChanged("CategoriaCliente"); } } } }
        /// <summary>
        /// Casts the stored int with no range check, so a stored number that matches no
        /// ClienteEstadoAvisos member comes back as that bare number. Writes go through
        /// tEstadoAvisos and are tracked there.
        /// </summary>
        public ClienteEstadoAvisos EstadoAvisos { get { return (ClienteEstadoAvisos)tEstadoAvisos; } set { tEstadoAvisos = (int)value; } }
        // The address printed for the client; each kind of client keeps it in its own place.
        public virtual Direccion GetDireccion() { return null; }

        private TrackableCollection<CuentaCliente> _cuentasSistExterno;
        /// <summary>
        /// Tracked only: FixupCuentasSistExterno sets no back-reference on CuentaCliente, so an
        /// account belongs to this client solely by sitting in this list.
        /// </summary>
        [DataMember] public TrackableCollection<CuentaCliente> CuentasSistExterno
        {
            get { if (_cuentasSistExterno == null) { _cuentasSistExterno = new TrackableCollection<CuentaCliente>(); _cuentasSistExterno.CollectionChanged += FixupCuentasSistExterno; } return _cuentasSistExterno; }
            set { if (!ReferenceEquals(_cuentasSistExterno, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cuentasSistExterno != null) _cuentasSistExterno.CollectionChanged -= FixupCuentasSistExterno; _cuentasSistExterno = value; if (_cuentasSistExterno != null) _cuentasSistExterno.CollectionChanged += FixupCuentasSistExterno; OnNavigationPropertyChanged("CuentasSistExterno"); } }
        }
        #region ChangeTracking
        /// <summary>
        /// The interface event is wired to a private delegate, so outside code subscribes through
        /// INotifyPropertyChanged and both notify methods raise that delegate.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // For example, changing Telefono1 on an Unchanged client makes it Modified, while an
            // Added client stays Added and a Deleted one stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Leaves State alone. A reference change marks the client Modified only through the key
        /// setter its fixup calls, and the collection fixups set no property of this client.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazily created and hooked to state changes. Every setter above reads ChangeTracker,
            // so one exists before any property is first set.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moves the Deleted handler to the incoming tracker so the replaced tracker no longer
            // reaches this client. Null leaves the field empty until the next read creates a new
            // one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks, and
        /// every fixup and mismatch check reads it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// The serializer calls this before reading members, so the key setters and fixups run in
        /// their quiet mode for the whole read.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Enables tracking once every member has been read, so later edits to a deserialized
        /// client are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Empties every child list and nulls all four references through their setters. Unless
        /// ManualPropertySet is on, FixupCategoriaCliente thereby drops this client from its
        /// category's Clientes, and IDSucursalCreacion and IDCategoriaClienteRetailListaPrecios
        /// become null. IDEmpresa and IDCategoriaCliente keep their numbers because their fixups
        /// never reset a non-nullable key.
        /// </summary>
        protected virtual void ClearNavigationProperties() { AsuntosCliente.Clear(); CUPON_PROMO.Clear(); DocumentoFormularioOtros.Clear(); MOVIMIENTO_FIDELIZACION.Clear(); Mailings.Clear(); Orden.Clear(); Pedidos.Clear(); PrestamosMercaderia.Clear(); Recibos.Clear(); ReservasMercaderia.Clear(); SALDOS_CALCULADOS.Clear(); Vales.Clear(); SucursalCreacion = null; Empresa = null; CategoriaClienteRetailListaPrecios = null; CategoriaCliente = null; CuentasSistExterno.Clear(); }
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipping while deserializing keeps items read into the list from having their
            // Cliente rewritten or being logged as new additions.
            if (IsDeserializing) return;
            // Each added item is pointed at this client. Under tracking, an item that is not yet
            // tracked starts tracking first and is then logged as an addition under the list's
            // name, which must equal the property name AsuntosCliente.
            if (e.NewItems != null) foreach (AsuntoCliente item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item); } }
            // ReferenceEquals makes removal clear Cliente only if it still points here, so an item
            // already reassigned to another client keeps that client. Under tracking, the removal
            // is logged either way.
            if (e.OldItems != null) foreach (AsuntoCliente item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item); }
        }
        private void FixupCUPON_PROMO(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Coupons use the same add and remove steps, and the CUPON_PROMO name passed to the
            // tracker must keep matching the property name.
            if (e.NewItems != null) foreach (CuponPromo item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CUPON_PROMO", item); } }
            if (e.OldItems != null) foreach (CuponPromo item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CUPON_PROMO", item); }
        }
        private void FixupDocumentoFormularioOtros(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Documents are linked as in FixupAsuntosCliente; removing one whose Cliente already
            // points elsewhere only logs the removal.
            if (e.NewItems != null) foreach (DocumentoFormularioOtros item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("DocumentoFormularioOtros", item); } }
            if (e.OldItems != null) foreach (DocumentoFormularioOtros item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("DocumentoFormularioOtros", item); }
        }
        private void FixupMOVIMIENTO_FIDELIZACION(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION", item); }
        }
        private void FixupMailings(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // A Mailing can hold many clients, so this client is added to the mailing's Clientes
            // only when absent, which keeps it from appearing twice. The mailing is then tracked
            // and logged like any other item.
            if (e.NewItems != null) foreach (Mailing item in e.NewItems) { if (!item.Clientes.Contains(this)) item.Clientes.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Mailings", item); } }
            // Removal takes this client out of the mailing's Clientes only if present; the Mailing
            // object itself stays and only the link is dropped.
            if (e.OldItems != null) foreach (Mailing item in e.OldItems) { if (item.Clientes.Contains(this)) item.Clientes.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Mailings", item); }
        }
        private void FixupOrden(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Orden item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Orden", item); } }
            if (e.OldItems != null) foreach (Orden item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Orden", item); }
        }
        private void FixupPedidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Pedido item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item); } }
            if (e.OldItems != null) foreach (Pedido item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item); }
        }
        private void FixupPrestamosMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PrestamoMercaderia item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PrestamosMercaderia", item); } }
            if (e.OldItems != null) foreach (PrestamoMercaderia item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PrestamosMercaderia", item); }
        }
        private void FixupRecibos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Recibo item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Recibos", item); } }
            if (e.OldItems != null) foreach (Recibo item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Recibos", item); }
        }
        private void FixupReservasMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ReservaMercaderia item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderia", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderia item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderia", item); }
        }
        private void FixupSALDOS_CALCULADOS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SaldosCalculado item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SALDOS_CALCULADOS", item); } }
            if (e.OldItems != null) foreach (SaldosCalculado item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SALDOS_CALCULADOS", item); }
        }
        private void FixupVales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Vale item in e.NewItems) { item.Cliente = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Vales", item); } }
            if (e.OldItems != null) foreach (Vale item in e.OldItems) { if (ReferenceEquals(item.Cliente, this)) item.Cliente = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Vales", item); }
        }
        private void FixupSucursalCreacion(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            // Copies IDSucursal from the new branch or, when the branch is cleared, nulls the
            // nullable key. This fixup updates no list on Sucursal.
            if (SucursalCreacion != null) { IDSucursalCreacion = SucursalCreacion.IDSucursal; }
            else if (!ChangeTracker.ManualPropertySet) IDSucursalCreacion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo check: changing SucursalCreacion from A to B records A. Setting A back
                // finds A both stored and current, so the entry is dropped and the reference no
                // longer counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalCreacion") && ReferenceEquals(ChangeTracker.OriginalValues["SucursalCreacion"], SucursalCreacion)) ChangeTracker.OriginalValues.Remove("SucursalCreacion");
                else ChangeTracker.RecordOriginalValue("SucursalCreacion", previousValue);
                // A branch attached while untracked is put under tracking, so its own later edits
                // are recorded.
                if (SucursalCreacion != null && !SucursalCreacion.ChangeTracker.ChangeTrackingEnabled) SucursalCreacion.StartTracking();
            }
        }
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing) return;
            // Only copies the key when an Empresa is set; clearing Empresa leaves IDEmpresa
            // unchanged, since a long cannot hold null.
            if (Empresa != null) { IDEmpresa = Empresa.IDEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa") && ReferenceEquals(ChangeTracker.OriginalValues["Empresa"], Empresa)) ChangeTracker.OriginalValues.Remove("Empresa");
                else ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled) Empresa.StartTracking();
            }
        }
        private void FixupCategoriaClienteRetailListaPrecios(ListaPrecio previousValue)
        {
            if (IsDeserializing) return;
            // Same as the branch link: IDListaPrecio is copied from the price list, or the
            // nullable key is nulled when the list is cleared.
            if (CategoriaClienteRetailListaPrecios != null) { IDCategoriaClienteRetailListaPrecios = CategoriaClienteRetailListaPrecios.IDListaPrecio; }
            else if (!ChangeTracker.ManualPropertySet) IDCategoriaClienteRetailListaPrecios = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo check as the other references: a price list set back to its recorded
                // original removes the entry instead of being recorded again.
                if (ChangeTracker.OriginalValues.ContainsKey("CategoriaClienteRetailListaPrecios") && ReferenceEquals(ChangeTracker.OriginalValues["CategoriaClienteRetailListaPrecios"], CategoriaClienteRetailListaPrecios)) ChangeTracker.OriginalValues.Remove("CategoriaClienteRetailListaPrecios");
                else ChangeTracker.RecordOriginalValue("CategoriaClienteRetailListaPrecios", previousValue);
                if (CategoriaClienteRetailListaPrecios != null && !CategoriaClienteRetailListaPrecios.ChangeTracker.ChangeTrackingEnabled) CategoriaClienteRetailListaPrecios.StartTracking();
            }
        }
        private void FixupCategoriaCliente(CategoriaClienteRetail previousValue)
        {
            if (IsDeserializing) return;
            // Leaves the old category first, so moving a client from category A to B leaves it
            // only in B.Clientes. The Contains checks keep a client from being listed twice and
            // skip removing one that is not there.
            if (previousValue != null && previousValue.Clientes.Contains(this)) previousValue.Clientes.Remove(this);
            // Copies IDCategoriaClienteRetail only when a category is set; when the category is
            // cleared, the non-nullable IDCategoriaCliente keeps its number.
            if (CategoriaCliente != null) { if (!CategoriaCliente.Clientes.Contains(this)) CategoriaCliente.Clientes.Add(this); IDCategoriaCliente = CategoriaCliente.IDCategoriaClienteRetail; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CategoriaCliente") && ReferenceEquals(ChangeTracker.OriginalValues["CategoriaCliente"], CategoriaCliente)) ChangeTracker.OriginalValues.Remove("CategoriaCliente");
                else ChangeTracker.RecordOriginalValue("CategoriaCliente", previousValue);
                if (CategoriaCliente != null && !CategoriaCliente.ChangeTracker.ChangeTrackingEnabled) CategoriaCliente.StartTracking();
            }
        }
        private void FixupCuentasSistExterno(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // No back-reference is set: an added account is only brought under tracking and logged
            // as an addition, and nothing is done at all while tracking is off.
            if (e.NewItems != null) foreach (CuentaCliente item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CuentasSistExterno", item); } }
            // Removals are likewise only logged, and only while tracking is on.
            if (e.OldItems != null) foreach (CuentaCliente item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CuentasSistExterno", item); }
        }
        #endregion

        /// <summary>
        /// Empty and virtual: the base client accepts any values, and a derived client type may
        /// override it to add checks.
        /// </summary>
        public virtual void Validate() { }
        /// <summary>
        /// Returns a new empty list per call, so no unique constraints are declared and callers may
        /// change the result freely; derived types can override it.
        /// </summary>
        public virtual List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Delegates to IsEntityEqual, and the ID-based GetHashCode below must agree with it. Since
        /// the hash changes once a positive IDCliente is set, a new client should not be kept in a
        /// hashed set while it gets its key.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // Properties of the client read from outside systems (e.g. Facebook) when it is loaded; not saved.
        private List<PropiedadExternaFactura> _propiedadesExternas;
        /// <summary>
        /// Created on first use. It is private and carries no DataMember, so it is neither
        /// serialized nor seen by the change tracker, and only the two methods below reach it.
        /// </summary>
        private List<PropiedadExternaFactura> PropiedadesExternas { get { return _propiedadesExternas ?? (_propiedadesExternas = new List<PropiedadExternaFactura>()); } }
        // A property counts as present when one of the same system and name is held.
        public bool ContainsPropiedadExterna(PropiedadExternaFactura propiedad)
        {
            // Matches on IDSistema and Propiedad, not identity; for example, a new object with the
            // same system and property name counts as present. A null argument returns false when
            // the list is empty, because Any runs no comparison, but throws NullReferenceException
            // once the list has entries.
            return PropiedadesExternas.Any(x => x.IDSistema == propiedad.IDSistema && x.Propiedad == propiedad.Propiedad);
        }
        /// <summary>
        /// Adds without any match check, so the same system and property can be held twice unless
        /// the caller checks ContainsPropiedadExterna first.
        /// </summary>
        public void AddPropiedadExterna(PropiedadExternaFactura propiedad) { PropiedadesExternas.Add(propiedad); }
    }
}
