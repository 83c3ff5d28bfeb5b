/*
 * Holds a TipoDocumento record: many boolean, integer and string settings, integer codes also
 * exposed as enums, audit fields, single references to an Imagen, a TipoMovimientoCaja, two
 * TipoMovimientoStock and two other TipoDocumento, and several dependent collections. Scalar
 * setters record the old value in the ObjectChangeTracker and mark the entity Modified through
 * OnPropertyChanged. Each foreign-key setter drops a loaded reference whose key no longer matches,
 * and each reference setter calls a Fixup method that copies the key back, keeps the other side's
 * collection in step where there is one, and records the original reference. Collection fixups set
 * or clear the back-link on added and removed items. While IsDeserializing is true every fixup
 * returns at once; the load then enables tracking.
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
    [KnownType(typeof(ConfiguracionContableVale))]
    [KnownType(typeof(DocumentoFormularioOtros))]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(Rol))]
    [KnownType(typeof(SucursalNumeradorDoc))]
    [KnownType(typeof(TipoMovimientoCaja))]
    [KnownType(typeof(TipoMovimientoStock))]
    [KnownType(typeof(ConfiguracionMenuPOS))]
    public partial class TipoDocumento : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDTipoDocumento; } }
        public static string StaticIDPropertyName { get { return "IDTipoDocumento"; } }
        public string IDPropertyName { get { return "IDTipoDocumento"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDTipoDocumento;
        /// <summary>
        /// Key changes are refused once tracking is on and the state is anything but Added; a
        /// loaded, tracked record cannot be renumbered, a newly added one can.
        /// FixupTipoDocContraDoc and FixupTipoDocGeneracionVale copy this key into the referring
        /// TipoDocumento.
        /// </summary>
        [DataMember] public long IDTipoDocumento { get { return _iDTipoDocumento; } set { if (_iDTipoDocumento != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDTipoDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDTipoDocumento = value; OnPropertyChanged("IDTipoDocumento"); } } }
        private bool _admiteCancelacion;
        /// <summary>
        /// Every scalar below follows this shape: unequal values only, the old value goes to
        /// RecordOriginalValue under the property's name before the field changes, and
        /// OnPropertyChanged then marks the entity Modified. Setting a flag to the value it already
        /// has does nothing.
        /// </summary>
        [DataMember] public bool AdmiteCancelacion { get { return _admiteCancelacion; } set { if (_admiteCancelacion != value) { ChangeTracker.RecordOriginalValue("AdmiteCancelacion", _admiteCancelacion); _admiteCancelacion = value; OnPropertyChanged("AdmiteCancelacion"); } } }
        private bool _calculaImpuestos;
        [DataMember] public bool CalculaImpuestos { get { return _calculaImpuestos; } set { if (_calculaImpuestos != value) { ChangeTracker.RecordOriginalValue("CalculaImpuestos", _calculaImpuestos); _calculaImpuestos = value; OnPropertyChanged("CalculaImpuestos"); } } }
        private int _cantLineasFormulario;
        /// <summary>
        /// Plain int with no range check here; zero and negatives are stored as given.
        /// </summary>
        [DataMember] public int CantLineasFormulario { get { return _cantLineasFormulario; } set { if (_cantLineasFormulario != value) { ChangeTracker.RecordOriginalValue("CantLineasFormulario", _cantLineasFormulario); _cantLineasFormulario = value; OnPropertyChanged("CantLineasFormulario"); } } }
        private int _cantViasImprimir;
        [DataMember] public int CantViasImprimir { get { return _cantViasImprimir; } set { if (_cantViasImprimir != value) { ChangeTracker.RecordOriginalValue("CantViasImprimir", _cantViasImprimir); _cantViasImprimir = value; OnPropertyChanged("CantViasImprimir"); } } }
        private string _codigo;
        /// <summary>
        /// Strings compare by value, so assigning an equal string is a no-op, but null and an empty
        /// string count as different and are recorded as a change.
        /// </summary>
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private bool _esCFE;
        [DataMember] public bool EsCFE { get { return _esCFE; } set { if (_esCFE != value) { ChangeTracker.RecordOriginalValue("EsCFE", _esCFE); _esCFE = value; OnPropertyChanged("EsCFE"); } } }
        private bool _esContado;
        [DataMember] public bool EsContado { get { return _esContado; } set { if (_esContado != value) { ChangeTracker.RecordOriginalValue("EsContado", _esContado); _esContado = value; OnPropertyChanged("EsContado"); } } }
        private bool _esCredito;
        [DataMember] public bool EsCredito { get { return _esCredito; } set { if (_esCredito != value) { ChangeTracker.RecordOriginalValue("EsCredito", _esCredito); _esCredito = value; OnPropertyChanged("EsCredito"); } } }
        private bool _esDevolucion;
        [DataMember] public bool EsDevolucion { get { return _esDevolucion; } set { if (_esDevolucion != value) { ChangeTracker.RecordOriginalValue("EsDevolucion", _esDevolucion); _esDevolucion = value; OnPropertyChanged("EsDevolucion"); } } }
        private bool _fiscal;
        [DataMember] public bool Fiscal { get { return _fiscal; } set { if (_fiscal != value) { ChangeTracker.RecordOriginalValue("Fiscal", _fiscal); _fiscal = value; OnPropertyChanged("Fiscal"); } } }
        private bool _generaAsiento;
        [DataMember] public bool GeneraAsiento { get { return _generaAsiento; } set { if (_generaAsiento != value) { ChangeTracker.RecordOriginalValue("GeneraAsiento", _generaAsiento); _generaAsiento = value; OnPropertyChanged("GeneraAsiento"); } } }
        private long? _iDImagenMenu;
        /// <summary>
        /// Foreign key to an Imagen. If a loaded ImagenMenu has a different IDImagen, the reference
        /// is dropped first and only then is the field written: with ImagenMenu.IDImagen 7 and a
        /// new value 9, ImagenMenu = null runs FixupImagenMenu, which sets this property to null in
        /// a nested call, and the outer setter then stores 9, so the key ends as 9 with no image
        /// attached. Swapping the last two steps would leave the key null. The IsDeserializing test
        /// stops a load from dropping references as keys arrive.
        /// </summary>
        [DataMember] public long? IDImagenMenu { get { return _iDImagenMenu; } set { if (_iDImagenMenu != value) { ChangeTracker.RecordOriginalValue("IDImagenMenu", _iDImagenMenu); if (!IsDeserializing && ImagenMenu != null && ImagenMenu.IDImagen != value) ImagenMenu = null; _iDImagenMenu = value; OnPropertyChanged("IDImagenMenu"); } } }
        private long? _iDTipoMovimientoCaja;
        /// <summary>
        /// Same drop-then-write rule against TipoMovimientoCaja.IDTipoMovimientoCaja; nulling the
        /// reference runs FixupTipoMovimientoCaja, which also removes this from that type's
        /// TiposDocumentos.
        /// </summary>
        [DataMember] public long? IDTipoMovimientoCaja { get { return _iDTipoMovimientoCaja; } set { if (_iDTipoMovimientoCaja != value) { ChangeTracker.RecordOriginalValue("IDTipoMovimientoCaja", _iDTipoMovimientoCaja); if (!IsDeserializing && TipoMovimientoCaja != null && TipoMovimientoCaja.IDTipoMovimientoCaja != value) TipoMovimientoCaja = null; _iDTipoMovimientoCaja = value; OnPropertyChanged("IDTipoMovimientoCaja"); } } }
        private long? _iDTipoMovimientoStockEntrada;
        /// <summary>
        /// Compared with IDTipoMovimientoStock of the entry reference only; the exit key has its
        /// own reference of the same class, so the two can point to different TipoMovimientoStock
        /// records.
        /// </summary>
        [DataMember] public long? IDTipoMovimientoStockEntrada { get { return _iDTipoMovimientoStockEntrada; } set { if (_iDTipoMovimientoStockEntrada != value) { ChangeTracker.RecordOriginalValue("IDTipoMovimientoStockEntrada", _iDTipoMovimientoStockEntrada); if (!IsDeserializing && TipoMovimientoStockEntrada != null && TipoMovimientoStockEntrada.IDTipoMovimientoStock != value) TipoMovimientoStockEntrada = null; _iDTipoMovimientoStockEntrada = value; OnPropertyChanged("IDTipoMovimientoStockEntrada"); } } }
        private long? _iDTipoMovimientoStockSalida;
        /// <summary>
        /// Mirror of the entry key for TipoMovimientoStockSalida; a mismatch drops only the exit
        /// reference.
        /// </summary>
        [DataMember] public long? IDTipoMovimientoStockSalida { get { return _iDTipoMovimientoStockSalida; } set { if (_iDTipoMovimientoStockSalida != value) { ChangeTracker.RecordOriginalValue("IDTipoMovimientoStockSalida", _iDTipoMovimientoStockSalida); if (!IsDeserializing && TipoMovimientoStockSalida != null && TipoMovimientoStockSalida.IDTipoMovimientoStock != value) TipoMovimientoStockSalida = null; _iDTipoMovimientoStockSalida = value; OnPropertyChanged("IDTipoMovimientoStockSalida"); } } }
        private bool _impresionEnRollo;
        [DataMember] public bool ImpresionEnRollo { get { return _impresionEnRollo; } set { if (_impresionEnRollo != value) { ChangeTracker.RecordOriginalValue("ImpresionEnRollo", _impresionEnRollo); _impresionEnRollo = value; OnPropertyChanged("ImpresionEnRollo"); } } }
        private bool _internoSistema;
        [DataMember] public bool InternoSistema { get { return _internoSistema; } set { if (_internoSistema != value) { ChangeTracker.RecordOriginalValue("InternoSistema", _internoSistema); _internoSistema = value; OnPropertyChanged("InternoSistema"); } } }
        private bool _manual;
        [DataMember] public bool Manual { get { return _manual; } set { if (_manual != value) { ChangeTracker.RecordOriginalValue("Manual", _manual); _manual = value; OnPropertyChanged("Manual"); } } }
        private bool _mueveStock;
        [DataMember] public bool MueveStock { get { return _mueveStock; } set { if (_mueveStock != value) { ChangeTracker.RecordOriginalValue("MueveStock", _mueveStock); _mueveStock = value; OnPropertyChanged("MueveStock"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private bool _preImpresoCorrelativo;
        [DataMember] public bool PreImpresoCorrelativo { get { return _preImpresoCorrelativo; } set { if (_preImpresoCorrelativo != value) { ChangeTracker.RecordOriginalValue("PreImpresoCorrelativo", _preImpresoCorrelativo); _preImpresoCorrelativo = value; OnPropertyChanged("PreImpresoCorrelativo"); } } }
        private string _prefijo;
        [DataMember] public string Prefijo { get { return _prefijo; } set { if (_prefijo != value) { ChangeTracker.RecordOriginalValue("Prefijo", _prefijo); _prefijo = value; OnPropertyChanged("Prefijo"); } } }
        private bool _requiereFactura;
        [DataMember] public bool RequiereFactura { get { return _requiereFactura; } set { if (_requiereFactura != value) { ChangeTracker.RecordOriginalValue("RequiereFactura", _requiereFactura); _requiereFactura = value; OnPropertyChanged("RequiereFactura"); } } }
        private string _textoVias;
        [DataMember] public string TextoVias { get { return _textoVias; } set { if (_textoVias != value) { ChangeTracker.RecordOriginalValue("TextoVias", _textoVias); _textoVias = value; OnPropertyChanged("TextoVias"); } } }
        private string _types;
        /// <summary>
        /// Free-form string stored and tracked like the others; nothing in this class parses it.
        /// </summary>
        [DataMember] public string Types { get { return _types; } set { if (_types != value) { ChangeTracker.RecordOriginalValue("Types", _types); _types = value; OnPropertyChanged("Types"); } } }
        private int _tModo;
        /// <summary>
        /// Raw integer behind the Modo property; this is the serialized and tracked value, while
        /// Modo only casts it.
        /// </summary>
        [DataMember] public int tModo { get { return _tModo; } set { if (_tModo != value) { ChangeTracker.RecordOriginalValue("tModo", _tModo); _tModo = value; OnPropertyChanged("tModo"); } } }
        private int _tTipo;
        /// <summary>
        /// Raw integer behind Tipo, handled the same way.
        /// </summary>
        [DataMember] public int tTipo { get { return _tTipo; } set { if (_tTipo != value) { ChangeTracker.RecordOriginalValue("tTipo", _tTipo); _tTipo = value; OnPropertyChanged("tTipo"); } } }
        private bool _borrado;
        /// <summary>
        /// Tracked boolean; this class never reads it, and setting it moves the state to Modified,
        /// not to Deleted.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private int _diasVencimiento;
        [DataMember] public int DiasVencimiento { get { return _diasVencimiento; } set { if (_diasVencimiento != value) { ChangeTracker.RecordOriginalValue("DiasVencimiento", _diasVencimiento); _diasVencimiento = value; OnPropertyChanged("DiasVencimiento"); } } }
        private int _tCondicionIVA;
        /// <summary>
        /// Raw integer behind CondicionIVA; changes made through the enum land here and are tracked
        /// like any scalar.
        /// </summary>
        [DataMember] public int tCondicionIVA { get { return _tCondicionIVA; } set { if (_tCondicionIVA != value) { ChangeTracker.RecordOriginalValue("tCondicionIVA", _tCondicionIVA); _tCondicionIVA = value; OnPropertyChanged("tCondicionIVA"); } } }
        private int _tModoImpresion;
        /// <summary>
        /// Raw integer behind ModoImpresion.
        /// </summary>
        [DataMember] public int tModoImpresion { get { return _tModoImpresion; } set { if (_tModoImpresion != value) { ChangeTracker.RecordOriginalValue("tModoImpresion", _tModoImpresion); _tModoImpresion = value; OnPropertyChanged("tModoImpresion"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDTipoDocContraDoc;
        /// <summary>
        /// Foreign key to another TipoDocumento; a loaded TipoDocContraDoc whose IDTipoDocumento
        /// differs is dropped before the new key is stored, in the same order as IDImagenMenu.
        /// </summary>
        [DataMember] public long? IDTipoDocContraDoc { get { return _iDTipoDocContraDoc; } set { if (_iDTipoDocContraDoc != value) { ChangeTracker.RecordOriginalValue("IDTipoDocContraDoc", _iDTipoDocContraDoc); if (!IsDeserializing && TipoDocContraDoc != null && TipoDocContraDoc.IDTipoDocumento != value) TipoDocContraDoc = null; _iDTipoDocContraDoc = value; OnPropertyChanged("IDTipoDocContraDoc"); } } }
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale;
        [DataMember] public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale
        {
            // Built on first read with FixupConf_Contable_Vale attached, so the getter never
            // returns null and later adds and removes reach the fixup; the other collection
            // getters in this class follow the same pattern.
            get { if (_conf_Contable_Vale == null) { _conf_Contable_Vale = new TrackableCollection<ConfiguracionContableVale>(); _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; } return _conf_Contable_Vale; }
            // Swapping the collection object is allowed only while tracking is off or
            // ManualPropertySet is on; the handler moves to the new collection, and items already
            // inside it raise no event, so this assignment does not set their back-references.
            set { if (!ReferenceEquals(_conf_Contable_Vale, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged -= FixupConf_Contable_Vale; _conf_Contable_Vale = value; if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; OnNavigationPropertyChanged("Conf_Contable_Vale"); } }
        }
        private TrackableCollection<DocumentoFormularioOtros> _documentoFormularioOtros;
        [DataMember] public TrackableCollection<DocumentoFormularioOtros> DocumentoFormularioOtros
        {
            get { if (_documentoFormularioOtros == null) { _documentoFormularioOtros = new TrackableCollection<DocumentoFormularioOtros>(); _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; } return _documentoFormularioOtros; }
            set { if (!ReferenceEquals(_documentoFormularioOtros, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged -= FixupDocumentoFormularioOtros; _documentoFormularioOtros = value; if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; OnNavigationPropertyChanged("DocumentoFormularioOtros"); } }
        }
        private TrackableCollection<Documento> _documentos;
        [DataMember] public TrackableCollection<Documento> Documentos
        {
            get { if (_documentos == null) { _documentos = new TrackableCollection<Documento>(); _documentos.CollectionChanged += FixupDocumentos; } return _documentos; }
            set { if (!ReferenceEquals(_documentos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentos != null) _documentos.CollectionChanged -= FixupDocumentos; _documentos = value; if (_documentos != null) _documentos.CollectionChanged += FixupDocumentos; OnNavigationPropertyChanged("Documentos"); } }
        }
        private Imagen _imagenMenu;
        /// <summary>
        /// previousValue is taken before the field is overwritten so FixupImagenMenu can detach
        /// this from the old image's TiposDocumento. Assigning the same instance does nothing; with
        /// ManualPropertySet on, only the field changes, with no key copy, inverse update or
        /// notification.
        /// </summary>
        [DataMember] public Imagen ImagenMenu { get { return _imagenMenu; } set { if (!ReferenceEquals(_imagenMenu, value)) { var previousValue = _imagenMenu; _imagenMenu = value; if (!ChangeTracker.ManualPropertySet) { FixupImagenMenu(previousValue); OnNavigationPropertyChanged("ImagenMenu"); } } } }
        private TrackableCollection<MovimientoCaja> _movimiento_Caja;
        [DataMember] public TrackableCollection<MovimientoCaja> Movimiento_Caja
        {
            get { if (_movimiento_Caja == null) { _movimiento_Caja = new TrackableCollection<MovimientoCaja>(); _movimiento_Caja.CollectionChanged += FixupMovimiento_Caja; } return _movimiento_Caja; }
            set { if (!ReferenceEquals(_movimiento_Caja, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimiento_Caja != null) _movimiento_Caja.CollectionChanged -= FixupMovimiento_Caja; _movimiento_Caja = value; if (_movimiento_Caja != null) _movimiento_Caja.CollectionChanged += FixupMovimiento_Caja; OnNavigationPropertyChanged("Movimiento_Caja"); } }
        }
        private TrackableCollection<POS> _pOSs;
        [DataMember] public TrackableCollection<POS> POSs
        {
            // Items here link back through their TipoDocumentoFacturacionDefault property;
            // FixupPOSs sets and clears that link.
            get { if (_pOSs == null) { _pOSs = new TrackableCollection<POS>(); _pOSs.CollectionChanged += FixupPOSs; } return _pOSs; }
            set { if (!ReferenceEquals(_pOSs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pOSs != null) _pOSs.CollectionChanged -= FixupPOSs; _pOSs = value; if (_pOSs != null) _pOSs.CollectionChanged += FixupPOSs; OnNavigationPropertyChanged("POSs"); } }
        }
        private TrackableCollection<Rol> _rolesAutorizados;
        [DataMember] public TrackableCollection<Rol> RolesAutorizados
        {
            // Many-to-many: each Rol holds this type in its own Tipo_Documento collection, and
            // FixupRolesAutorizados keeps both collections in step.
            get { if (_rolesAutorizados == null) { _rolesAutorizados = new TrackableCollection<Rol>(); _rolesAutorizados.CollectionChanged += FixupRolesAutorizados; } return _rolesAutorizados; }
            set { if (!ReferenceEquals(_rolesAutorizados, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_rolesAutorizados != null) _rolesAutorizados.CollectionChanged -= FixupRolesAutorizados; _rolesAutorizados = value; if (_rolesAutorizados != null) _rolesAutorizados.CollectionChanged += FixupRolesAutorizados; OnNavigationPropertyChanged("RolesAutorizados"); } }
        }
        private TrackableCollection<SucursalNumeradorDoc> _sucursalesNumeradoresDocumentos;
        [DataMember] public TrackableCollection<SucursalNumeradorDoc> SucursalesNumeradoresDocumentos
        {
            get { if (_sucursalesNumeradoresDocumentos == null) { _sucursalesNumeradoresDocumentos = new TrackableCollection<SucursalNumeradorDoc>(); _sucursalesNumeradoresDocumentos.CollectionChanged += FixupSucursalesNumeradoresDocumentos; } return _sucursalesNumeradoresDocumentos; }
            set { if (!ReferenceEquals(_sucursalesNumeradoresDocumentos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sucursalesNumeradoresDocumentos != null) _sucursalesNumeradoresDocumentos.CollectionChanged -= FixupSucursalesNumeradoresDocumentos; _sucursalesNumeradoresDocumentos = value; if (_sucursalesNumeradoresDocumentos != null) _sucursalesNumeradoresDocumentos.CollectionChanged += FixupSucursalesNumeradoresDocumentos; OnNavigationPropertyChanged("SucursalesNumeradoresDocumentos"); } }
        }
        private TipoDocumento _tipoDocContraDoc;
        /// <summary>
        /// Reference to another TipoDocumento. Its fixup copies the key into IDTipoDocContraDoc but
        /// has no inverse collection to update on the other side.
        /// </summary>
        [DataMember] public TipoDocumento TipoDocContraDoc { get { return _tipoDocContraDoc; } set { if (!ReferenceEquals(_tipoDocContraDoc, value)) { var previousValue = _tipoDocContraDoc; _tipoDocContraDoc = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoDocContraDoc(previousValue); OnNavigationPropertyChanged("TipoDocContraDoc"); } } } }
        private TipoMovimientoCaja _tipoMovimientoCaja;
        /// <summary>
        /// Same setter shape as ImagenMenu; FixupTipoMovimientoCaja moves this between the old and
        /// new type's TiposDocumentos.
        /// </summary>
        [DataMember] public TipoMovimientoCaja TipoMovimientoCaja { get { return _tipoMovimientoCaja; } set { if (!ReferenceEquals(_tipoMovimientoCaja, value)) { var previousValue = _tipoMovimientoCaja; _tipoMovimientoCaja = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMovimientoCaja(previousValue); OnNavigationPropertyChanged("TipoMovimientoCaja"); } } } }
        private TipoMovimientoStock _tipoMovimientoStockEntrada;
        /// <summary>
        /// Entry and exit are separate references of the same class with separate inverse
        /// collections, TiposDocumentosEntrada and TiposDocumentosSalida, so one
        /// TipoMovimientoStock can hold this type in both.
        /// </summary>
        [DataMember] public TipoMovimientoStock TipoMovimientoStockEntrada { get { return _tipoMovimientoStockEntrada; } set { if (!ReferenceEquals(_tipoMovimientoStockEntrada, value)) { var previousValue = _tipoMovimientoStockEntrada; _tipoMovimientoStockEntrada = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMovimientoStockEntrada(previousValue); OnNavigationPropertyChanged("TipoMovimientoStockEntrada"); } } } }
        private TipoMovimientoStock _tipoMovimientoStockSalida;
        [DataMember] public TipoMovimientoStock TipoMovimientoStockSalida { get { return _tipoMovimientoStockSalida; } set { if (!ReferenceEquals(_tipoMovimientoStockSalida, value)) { var previousValue = _tipoMovimientoStockSalida; _tipoMovimientoStockSalida = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMovimientoStockSalida(previousValue); OnNavigationPropertyChanged("TipoMovimientoStockSalida"); } } } }
        private TrackableCollection<ConfiguracionMenuPOS> _tiposDocumentosUsuarios;
        [DataMember] public TrackableCollection<ConfiguracionMenuPOS> TiposDocumentosUsuarios
        {
            // Items link back through their TipoDocumento property, not a property named after
            // this collection.
            get { if (_tiposDocumentosUsuarios == null) { _tiposDocumentosUsuarios = new TrackableCollection<ConfiguracionMenuPOS>(); _tiposDocumentosUsuarios.CollectionChanged += FixupTiposDocumentosUsuarios; } return _tiposDocumentosUsuarios; }
            set { if (!ReferenceEquals(_tiposDocumentosUsuarios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposDocumentosUsuarios != null) _tiposDocumentosUsuarios.CollectionChanged -= FixupTiposDocumentosUsuarios; _tiposDocumentosUsuarios = value; if (_tiposDocumentosUsuarios != null) _tiposDocumentosUsuarios.CollectionChanged += FixupTiposDocumentosUsuarios; OnNavigationPropertyChanged("TiposDocumentosUsuarios"); } }
        }
        /// <summary>
        /// No DataMember, so it is not serialized on its own; the set goes through the tracked
        /// integer setter, and the get casts without checking, so an integer outside the enum's
        /// defined members comes back as an undefined enum value.
        /// </summary>
        public CondicionIVA CondicionIVA { get { return (CondicionIVA)tCondicionIVA; } set { tCondicionIVA = (int)value; } }
        /// <summary>
        /// Same unchecked cast-through wrapper over tModo.
        /// </summary>
        public ModoTipoDocumento Modo { get { return (ModoTipoDocumento)tModo; } set { tModo = (int)value; } }
        /// <summary>
        /// Wrapper over tModoImpresion, same rules.
        /// </summary>
        public ModoImpresion ModoImpresion { get { return (ModoImpresion)tModoImpresion; } set { tModoImpresion = (int)value; } }
        /// <summary>
        /// Wrapper over tTipo with the same unchecked cast.
        /// </summary>
        public TipoDoc Tipo { get { return (TipoDoc)tTipo; } set { tTipo = (int)value; } }

        private long? _iDTipoDocGeneracionVale;
        /// <summary>
        /// Second self-reference key, with the same drop-then-write rule against
        /// TipoDocGeneracionVale.IDTipoDocumento.
        /// </summary>
        [DataMember] public long? IDTipoDocGeneracionVale { get { return _iDTipoDocGeneracionVale; } set { if (_iDTipoDocGeneracionVale != value) { ChangeTracker.RecordOriginalValue("IDTipoDocGeneracionVale", _iDTipoDocGeneracionVale); if (!IsDeserializing && TipoDocGeneracionVale != null && TipoDocGeneracionVale.IDTipoDocumento != value) TipoDocGeneracionVale = null; _iDTipoDocGeneracionVale = value; OnPropertyChanged("IDTipoDocGeneracionVale"); } } }
        private TipoDocumento _tipoDocGeneracionVale;
        /// <summary>
        /// Same setter shape as TipoDocContraDoc; FixupTipoDocGeneracionVale copies the key and
        /// records the original reference, with no inverse collection.
        /// </summary>
        [DataMember] public TipoDocumento TipoDocGeneracionVale { get { return _tipoDocGeneracionVale; } set { if (!ReferenceEquals(_tipoDocGeneracionVale, value)) { var previousValue = _tipoDocGeneracionVale; _tipoDocGeneracionVale = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoDocGeneracionVale(previousValue); OnNavigationPropertyChanged("TipoDocGeneracionVale"); } } } }
        #region ChangeTracking
        /// <summary>
        /// Listeners subscribe only through INotifyPropertyChanged, since the backing event is
        /// private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A new record stays Added and a deleted one stays Deleted even if a field is written
            // after the state change; only other states become Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes raise PropertyChanged without touching the tracker state; their
        /// recording is done by the Fixup methods through original values and collection additions
        /// or removals.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first use and subscribed to ObjectStateChanging here, so the first setter
            // that reads ChangeTracker also wires HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Rewires the state-change subscription when a tracker is assigned, such as the
            // serialized tracker read back with the entity.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Set before members are read; every Fixup method in this class returns at once while it
        /// is true, so references and collections arriving from the stream are neither cross-linked
        /// nor logged.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Runs after all members are in place; turning tracking on here records changes made after
        /// the load, but nothing done during it.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Drops every collection and reference when the entity moves to Deleted. Each reference is
        /// nulled through its setter, so its Fixup runs unless ManualPropertySet is on: for
        /// ImagenMenu, TipoMovimientoCaja and both stock types this takes the entity out of the old
        /// parent's inverse collection, and for ImagenMenu, TipoMovimientoCaja and both
        /// TipoDocumento references it also nulls the foreign key.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Conf_Contable_Vale.Clear(); DocumentoFormularioOtros.Clear(); Documentos.Clear(); ImagenMenu = null; Movimiento_Caja.Clear(); POSs.Clear(); RolesAutorizados.Clear(); SucursalesNumeradoresDocumentos.Clear(); TipoDocContraDoc = null; TipoMovimientoCaja = null; TipoMovimientoStockEntrada = null; TipoMovimientoStockSalida = null; TiposDocumentosUsuarios.Clear(); TipoDocGeneracionVale = null; }
        private void FixupConf_Contable_Vale(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // An added item is given this as its TipoDocumento; with tracking on, an untracked
            // item starts tracking so its own edits are recorded, and the addition is logged under
            // the collection's property name.
            if (e.NewItems != null) foreach (ConfiguracionContableVale item in e.NewItems) { item.TipoDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale", item); } }
            // The ReferenceEquals check detaches a removed item only if it still points here; an
            // item already reassigned elsewhere keeps that link. The removal is logged only while
            // tracking is on.
            if (e.OldItems != null) foreach (ConfiguracionContableVale item in e.OldItems) { if (ReferenceEquals(item.TipoDocumento, this)) item.TipoDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale", item); }
        }
        private void FixupDocumentoFormularioOtros(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Form items link back through TipoDocumento and are logged under
            // "DocumentoFormularioOtros".
            if (e.NewItems != null) foreach (DocumentoFormularioOtros item in e.NewItems) { item.TipoDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("DocumentoFormularioOtros", item); } }
            if (e.OldItems != null) foreach (DocumentoFormularioOtros item in e.OldItems) { if (ReferenceEquals(item.TipoDocumento, this)) item.TipoDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("DocumentoFormularioOtros", item); }
        }
        private void FixupDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Documents of this type link back through TipoDocumento; the handler sets that link
            // on add and logs it when tracking is on.
            if (e.NewItems != null) foreach (Documento item in e.NewItems) { item.TipoDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Documentos", item); } }
            if (e.OldItems != null) foreach (Documento item in e.OldItems) { if (ReferenceEquals(item.TipoDocumento, this)) item.TipoDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Documentos", item); }
        }
        private void FixupImagenMenu(Imagen previousValue)
        {
            // Returns during deserialization, so no inverse collection, key or original value is
            // touched while the object is loading.
            if (IsDeserializing) return;
            // The Contains checks keep each image's TiposDocumento free of duplicates and make the
            // call harmless when the other side has already changed.
            if (previousValue != null && previousValue.TiposDocumento.Contains(this)) previousValue.TiposDocumento.Remove(this);
            // Copies the image key back. Trace: setting ImagenMenu to an image with IDImagen 7
            // adds this to its TiposDocumento and calls the IDImagenMenu setter with 7, which
            // finds ImagenMenu.IDImagen equal to 7 and so keeps the reference; clearing ImagenMenu
            // instead sets IDImagenMenu to null.
            if (ImagenMenu != null) { if (!ImagenMenu.TiposDocumento.Contains(this)) ImagenMenu.TiposDocumento.Add(this); IDImagenMenu = ImagenMenu.IDImagen; }
            else if (!ChangeTracker.ManualPropertySet) IDImagenMenu = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo detection: if the recorded original is the very reference now set, the
                // change has been reverted and the entry is removed; otherwise previousValue is
                // recorded. Example: image A replaced by B records A, and putting A back then
                // finds A recorded and deletes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ImagenMenu") && ReferenceEquals(ChangeTracker.OriginalValues["ImagenMenu"], ImagenMenu)) ChangeTracker.OriginalValues.Remove("ImagenMenu");
                else ChangeTracker.RecordOriginalValue("ImagenMenu", previousValue);
                // A newly attached image starts tracking so its later edits are recorded too.
                if (ImagenMenu != null && !ImagenMenu.ChangeTracker.ChangeTrackingEnabled) ImagenMenu.StartTracking();
            }
        }
        private void FixupMovimiento_Caja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Movement items link back through TipoDocVale, so adding one here sets that property
            // to this and removing one clears it only if it still points here.
            if (e.NewItems != null) foreach (MovimientoCaja item in e.NewItems) { item.TipoDocVale = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Movimiento_Caja", item); } }
            if (e.OldItems != null) foreach (MovimientoCaja item in e.OldItems) { if (ReferenceEquals(item.TipoDocVale, this)) item.TipoDocVale = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Movimiento_Caja", item); }
        }
        private void FixupPOSs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // A POS joins by having TipoDocumentoFacturacionDefault set to this, and on removal
            // loses that link only if it has not been changed since.
            if (e.NewItems != null) foreach (POS item in e.NewItems) { item.TipoDocumentoFacturacionDefault = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("POSs", item); } }
            if (e.OldItems != null) foreach (POS item in e.OldItems) { if (ReferenceEquals(item.TipoDocumentoFacturacionDefault, this)) item.TipoDocumentoFacturacionDefault = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("POSs", item); }
        }
        private void FixupRolesAutorizados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // No single back-reference here: this type is added to the role's Tipo_Documento if
            // absent, and with tracking on the role starts tracking and the addition is logged as
            // usual.
            if (e.NewItems != null) foreach (Rol item in e.NewItems) { if (!item.Tipo_Documento.Contains(this)) item.Tipo_Documento.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("RolesAutorizados", item); } }
            // A removed role drops this type from its Tipo_Documento when present, which keeps the
            // many-to-many link symmetric.
            if (e.OldItems != null) foreach (Rol item in e.OldItems) { if (item.Tipo_Documento.Contains(this)) item.Tipo_Documento.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("RolesAutorizados", item); }
        }
        private void FixupSucursalesNumeradoresDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Numbering entries link back through TipoDocumento and are handled like the other
            // one-to-many collections.
            if (e.NewItems != null) foreach (SucursalNumeradorDoc item in e.NewItems) { item.TipoDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SucursalesNumeradoresDocumentos", item); } }
            if (e.OldItems != null) foreach (SucursalNumeradorDoc item in e.OldItems) { if (ReferenceEquals(item.TipoDocumento, this)) item.TipoDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SucursalesNumeradoresDocumentos", item); }
        }
        private void FixupTipoDocContraDoc(TipoDocumento previousValue)
        {
            if (IsDeserializing) return;
            // The other TipoDocumento gets no collection entry for this one; only the key is
            // copied, and clearing the reference nulls IDTipoDocContraDoc.
            if (TipoDocContraDoc != null) { IDTipoDocContraDoc = TipoDocContraDoc.IDTipoDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoDocContraDoc = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo check as for ImagenMenu, keyed by "TipoDocContraDoc".
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocContraDoc") && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocContraDoc"], TipoDocContraDoc)) ChangeTracker.OriginalValues.Remove("TipoDocContraDoc");
                else ChangeTracker.RecordOriginalValue("TipoDocContraDoc", previousValue);
                // The referenced document type starts tracking when attached, so its own edits are
                // recorded as well.
                if (TipoDocContraDoc != null && !TipoDocContraDoc.ChangeTracker.ChangeTrackingEnabled) TipoDocContraDoc.StartTracking();
            }
        }
        private void FixupTipoMovimientoCaja(TipoMovimientoCaja previousValue)
        {
            if (IsDeserializing) return;
            // Detaches from the previous type's TiposDocumentos before attaching to the new one,
            // so this never appears under both.
            if (previousValue != null && previousValue.TiposDocumentos.Contains(this)) previousValue.TiposDocumentos.Remove(this);
            // The copied key passes through the IDTipoMovimientoCaja setter, which keeps the
            // reference because the IDs now match.
            if (TipoMovimientoCaja != null) { if (!TipoMovimientoCaja.TiposDocumentos.Contains(this)) TipoMovimientoCaja.TiposDocumentos.Add(this); IDTipoMovimientoCaja = TipoMovimientoCaja.IDTipoMovimientoCaja; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoMovimientoCaja = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original removes the entry instead of recording a
                // second change.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimientoCaja") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMovimientoCaja"], TipoMovimientoCaja)) ChangeTracker.OriginalValues.Remove("TipoMovimientoCaja");
                else ChangeTracker.RecordOriginalValue("TipoMovimientoCaja", previousValue);
                if (TipoMovimientoCaja != null && !TipoMovimientoCaja.ChangeTracker.ChangeTrackingEnabled) TipoMovimientoCaja.StartTracking();
            }
        }
        private void FixupTipoMovimientoStockEntrada(TipoMovimientoStock previousValue)
        {
            if (IsDeserializing) return;
            // Entry side: only TiposDocumentosEntrada of the old and new stock types is changed;
            // the exit collection belongs to FixupTipoMovimientoStockSalida.
            if (previousValue != null && previousValue.TiposDocumentosEntrada.Contains(this)) previousValue.TiposDocumentosEntrada.Remove(this);
            // Adds this to the new stock type's entry collection when missing and copies its
            // IDTipoMovimientoStock into IDTipoMovimientoStockEntrada.
            if (TipoMovimientoStockEntrada != null) { if (!TipoMovimientoStockEntrada.TiposDocumentosEntrada.Contains(this)) TipoMovimientoStockEntrada.TiposDocumentosEntrada.Add(this); IDTipoMovimientoStockEntrada = TipoMovimientoStockEntrada.IDTipoMovimientoStock; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo check for the entry reference, kept apart from the exit one under its own
                // key.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimientoStockEntrada") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMovimientoStockEntrada"], TipoMovimientoStockEntrada)) ChangeTracker.OriginalValues.Remove("TipoMovimientoStockEntrada");
                else ChangeTracker.RecordOriginalValue("TipoMovimientoStockEntrada", previousValue);
                if (TipoMovimientoStockEntrada != null && !TipoMovimientoStockEntrada.ChangeTracker.ChangeTrackingEnabled) TipoMovimientoStockEntrada.StartTracking();
            }
        }
        private void FixupTipoMovimientoStockSalida(TipoMovimientoStock previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.TiposDocumentosSalida.Contains(this)) previousValue.TiposDocumentosSalida.Remove(this);
            // Exit-side counterpart, touching only TiposDocumentosSalida and
            // IDTipoMovimientoStockSalida.
            if (TipoMovimientoStockSalida != null) { if (!TipoMovimientoStockSalida.TiposDocumentosSalida.Contains(this)) TipoMovimientoStockSalida.TiposDocumentosSalida.Add(this); IDTipoMovimientoStockSalida = TipoMovimientoStockSalida.IDTipoMovimientoStock; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimientoStockSalida") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMovimientoStockSalida"], TipoMovimientoStockSalida)) ChangeTracker.OriginalValues.Remove("TipoMovimientoStockSalida");
                else ChangeTracker.RecordOriginalValue("TipoMovimientoStockSalida", previousValue);
                // The exit stock type starts tracking when attached, if it was not already.
                if (TipoMovimientoStockSalida != null && !TipoMovimientoStockSalida.ChangeTracker.ChangeTrackingEnabled) TipoMovimientoStockSalida.StartTracking();
            }
        }
        private void FixupTiposDocumentosUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Configuration items link back through TipoDocumento; removal clears that link only
            // when it still points here.
            if (e.NewItems != null) foreach (ConfiguracionMenuPOS item in e.NewItems) { item.TipoDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentosUsuarios", item); } }
            if (e.OldItems != null) foreach (ConfiguracionMenuPOS item in e.OldItems) { if (ReferenceEquals(item.TipoDocumento, this)) item.TipoDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentosUsuarios", item); }
        }
        private void FixupTipoDocGeneracionVale(TipoDocumento previousValue)
        {
            if (IsDeserializing) return;
            // Copies the other document type's key into IDTipoDocGeneracionVale; that setter then
            // keeps the reference since the IDs agree.
            if (TipoDocGeneracionVale != null) { IDTipoDocGeneracionVale = TipoDocGeneracionVale.IDTipoDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoDocGeneracionVale = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocGeneracionVale") && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocGeneracionVale"], TipoDocGeneracionVale)) ChangeTracker.OriginalValues.Remove("TipoDocGeneracionVale");
                else ChangeTracker.RecordOriginalValue("TipoDocGeneracionVale", previousValue);
                // Reading ChangeTracker on the attached type creates its tracker if needed before
                // tracking starts.
                if (TipoDocGeneracionVale != null && !TipoDocGeneracionVale.ChangeTracker.ChangeTrackingEnabled) TipoDocGeneracionVale.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A fresh empty list on each call: no unique-key constraints are declared for
        /// TipoDocumento.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is decided by the IsEntityEqual extension; the hash below depends on ID.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
