/*
 * Holds a self-tracking SKUEmpresa record and builds display names for such records. The record
 * carries its key, scalar fields, eight references (quality, company, lot, product, SKU, cost and
 * two units) and 24 collections of related rows. Scalar setters record the old value and mark the
 * entity Modified. Foreign-key setters drop a loaded reference whose key no longer matches.
 * Reference setters run a Fixup that copies the key, maintains the inverse collection where one
 * exists, records the original reference and starts tracking the target. Collections are created
 * lazily with a CollectionChanged handler that records additions and removals, starts tracking
 * added items and, for most collections, sets each item's SKUEmpresa back to this object. While
 * IsDeserializing is set, every fixup returns early.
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
    [KnownType(typeof(Calidad))]
    [KnownType(typeof(CodigoBarra))]
    [KnownType(typeof(CartonSKU))]
    [KnownType(typeof(SKUComponente))]
    [KnownType(typeof(Costo))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(FacturaLinea))]
    [KnownType(typeof(SKUEmpresaFalla))]
    [KnownType(typeof(OrdenInsumo))]
    [KnownType(typeof(LiquidacionSKU))]
    [KnownType(typeof(Lote))]
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(PedidoSKU))]
    [KnownType(typeof(PrecioCompetencia))]
    [KnownType(typeof(PrecioProveedor))]
    [KnownType(typeof(PrestamoMercaderia))]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(PropiedadProducto))]
    [KnownType(typeof(ReservaMercaderiaSKU))]
    [KnownType(typeof(ResumenStockActual))]
    [KnownType(typeof(SKU))]
    [KnownType(typeof(OrdenSKU))]
    [KnownType(typeof(StockCierreSKU))]
    [KnownType(typeof(SurtidoLinea))]
    [KnownType(typeof(Unidad))]
    [KnownType(typeof(UnidadFisica))]
    [KnownType(typeof(Inventario))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(Sucursal))]
    public partial class SKUEmpresa : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSKUEmpresa; } }
        /// <summary>
        /// StaticIDPropertyName and IDPropertyName must both name the key property, IDSKUEmpresa.
        /// Changing one without the other makes static and instance lookups disagree.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDSKUEmpresa"; } }
        public string IDPropertyName { get { return "IDSKUEmpresa"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDSKUEmpresa;
        /// <summary>
        /// With tracking on and the entity in any state other than Added, a new key throws
        /// InvalidOperationException. So keys are assigned before StartTracking or while the entity
        /// is still Added. The setter records no original value, but it does call
        /// OnPropertyChanged.
        /// </summary>
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSKUEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private bool _borrado;
        /// <summary>
        /// Borrado and EsSaldo are plain flags: they record the old value and move an Unchanged
        /// entity to Modified, with no effect on any navigation.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        // The internal bar code is the one of CodigosBarras marked EsInterno.
        public CodigoBarra CodigoInterno { get { return CodigosBarras.FirstOrDefault(x => x.EsInterno); } }
        private TrackableCollection<CodigoBarra> _codigosBarras;
        [DataMember] public TrackableCollection<CodigoBarra> CodigosBarras
        {
            // The collection is built on first read and subscribed to FixupCodigosBarras at once,
            // so items added through this getter are always seen by the handler. The same lazy
            // pattern is used by every collection below. This also means CodigoInterno creates an
            // empty collection when it is read and returns null when no item has EsInterno set.
            get { if (_codigosBarras == null) { _codigosBarras = new TrackableCollection<CodigoBarra>(); _codigosBarras.CollectionChanged += FixupCodigosBarras; } return _codigosBarras; }
            // Replacing a whole collection throws while tracking is on, unless ManualPropertySet
            // is set. The handler is moved from the old instance to the new one, but items already
            // in the new collection raise no CollectionChanged, so they get no back-reference and
            // no tracking record.
            set { if (!ReferenceEquals(_codigosBarras, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_codigosBarras != null) _codigosBarras.CollectionChanged -= FixupCodigosBarras; _codigosBarras = value; if (_codigosBarras != null) _codigosBarras.CollectionChanged += FixupCodigosBarras; OnNavigationPropertyChanged("CodigosBarras"); } }
        }
        private bool _esSaldo;
        [DataMember] public bool EsSaldo { get { return _esSaldo; } set { if (_esSaldo != value) { ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo); _esSaldo = value; OnPropertyChanged("EsSaldo"); } } }
        private long _iDCalidad;
        /// <summary>
        /// IDCalidad is the foreign key behind Calidad. If the loaded Calidad has another
        /// IDCalidad, Calidad is set to null before the new key is stored, and its fixup records
        /// the old reference as original. During deserialization the check is skipped.
        /// </summary>
        [DataMember] public long IDCalidad { get { return _iDCalidad; } set { if (_iDCalidad != value) { ChangeTracker.RecordOriginalValue("IDCalidad", _iDCalidad); if (!IsDeserializing && Calidad != null && Calidad.IDCalidad != value) Calidad = null; _iDCalidad = value; OnPropertyChanged("IDCalidad"); } } }
        private long _iDEmpresa;
        /// <summary>
        /// Company and product keys follow the same rule: a mismatching loaded Empresa or
        /// ProductoEmpresa is dropped before the key changes. For ProductoEmpresa, dropping it also
        /// removes this row from the product's SKUsEmpresa.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); if (!IsDeserializing && Empresa != null && Empresa.IDEmpresa != value) Empresa = null; _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private long? _iDLote;
        /// <summary>
        /// IDLote is nullable, and the check compares a long to a long?. So clearing IDLote to null
        /// while a Lote is loaded also drops the Lote, because a loaded key never equals null.
        /// </summary>
        [DataMember] public long? IDLote { get { return _iDLote; } set { if (_iDLote != value) { ChangeTracker.RecordOriginalValue("IDLote", _iDLote); if (!IsDeserializing && Lote != null && Lote.IDLote != value) Lote = null; _iDLote = value; OnPropertyChanged("IDLote"); } } }
        private long _iDProductoEmpresa;
        [DataMember] public long IDProductoEmpresa { get { return _iDProductoEmpresa; } set { if (_iDProductoEmpresa != value) { ChangeTracker.RecordOriginalValue("IDProductoEmpresa", _iDProductoEmpresa); if (!IsDeserializing && ProductoEmpresa != null && ProductoEmpresa.IDProductoEmpresa != value) ProductoEmpresa = null; _iDProductoEmpresa = value; OnPropertyChanged("IDProductoEmpresa"); } } }
        private long _iDSKU;
        /// <summary>
        /// With an SKU loaded at IDSKU 3, writing 8 sets SKU to null. FixupSKU then takes this row
        /// out of that SKU's SKUsEmpresa before 8 is stored.
        /// </summary>
        [DataMember] public long IDSKU { get { return _iDSKU; } set { if (_iDSKU != value) { ChangeTracker.RecordOriginalValue("IDSKU", _iDSKU); if (!IsDeserializing && SKU != null && SKU.IDSKU != value) SKU = null; _iDSKU = value; OnPropertyChanged("IDSKU"); } } }
        private long _iDUnidadStock;
        /// <summary>
        /// UnidadStock and UnidadVentas both reference Unidad and both compare against IDUnidad.
        /// Each key checks only its own navigation, so changing IDUnidadStock never touches
        /// UnidadVentas.
        /// </summary>
        [DataMember] public long IDUnidadStock { get { return _iDUnidadStock; } set { if (_iDUnidadStock != value) { ChangeTracker.RecordOriginalValue("IDUnidadStock", _iDUnidadStock); if (!IsDeserializing && UnidadStock != null && UnidadStock.IDUnidad != value) UnidadStock = null; _iDUnidadStock = value; OnPropertyChanged("IDUnidadStock"); } } }
        private long _iDUnidadVentas;
        [DataMember] public long IDUnidadVentas { get { return _iDUnidadVentas; } set { if (_iDUnidadVentas != value) { ChangeTracker.RecordOriginalValue("IDUnidadVentas", _iDUnidadVentas); if (!IsDeserializing && UnidadVentas != null && UnidadVentas.IDUnidad != value) UnidadVentas = null; _iDUnidadVentas = value; OnPropertyChanged("IDUnidadVentas"); } } }
        private string _entregasParciales;
        /// <summary>
        /// For a string, != compares content, so assigning an equal string held in another instance
        /// records no change.
        /// </summary>
        [DataMember] public string EntregasParciales { get { return _entregasParciales; } set { if (_entregasParciales != value) { ChangeTracker.RecordOriginalValue("EntregasParciales", _entregasParciales); _entregasParciales = value; OnPropertyChanged("EntregasParciales"); } } }
        private int _tEstadoSKU;
        /// <summary>
        /// tEstadoSKU stores the raw integer that EstadoSKU exposes as an enum. Writing through
        /// either one runs this setter and its change tracking.
        /// </summary>
        [DataMember] public int tEstadoSKU { get { return _tEstadoSKU; } set { if (_tEstadoSKU != value) { ChangeTracker.RecordOriginalValue("tEstadoSKU", _tEstadoSKU); _tEstadoSKU = value; OnPropertyChanged("tEstadoSKU"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDCosto;
        /// <summary>
        /// IDCosto is nullable like IDLote. A loaded Costo with a different IDCosto is set to null
        /// first, and its fixup removes this row from that cost's SKUsEmpresa.
        /// </summary>
        [DataMember] public long? IDCosto { get { return _iDCosto; } set { if (_iDCosto != value) { ChangeTracker.RecordOriginalValue("IDCosto", _iDCosto); if (!IsDeserializing && Costo != null && Costo.IDCosto != value) Costo = null; _iDCosto = value; OnPropertyChanged("IDCosto"); } } }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
        [DataMember] public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            get { if (_asuntosCliente == null) { _asuntosCliente = new TrackableCollection<AsuntoCliente>(); _asuntosCliente.CollectionChanged += FixupAsuntosCliente; } return _asuntosCliente; }
            set { if (!ReferenceEquals(_asuntosCliente, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_asuntosCliente != null) _asuntosCliente.CollectionChanged -= FixupAsuntosCliente; _asuntosCliente = value; if (_asuntosCliente != null) _asuntosCliente.CollectionChanged += FixupAsuntosCliente; OnNavigationPropertyChanged("AsuntosCliente"); } }
        }
        private Calidad _calidad;
        /// <summary>
        /// Reference setters compare by reference and skip the fixup when ManualPropertySet is on.
        /// When the fixup does run, it rewrites IDCalidad from the new Calidad, and that write
        /// moves the entity to Modified.
        /// </summary>
        [DataMember] public Calidad Calidad { get { return _calidad; } set { if (!ReferenceEquals(_calidad, value)) { var previousValue = _calidad; _calidad = value; if (!ChangeTracker.ManualPropertySet) { FixupCalidad(previousValue); OnNavigationPropertyChanged("Calidad"); } } } }
        private TrackableCollection<CartonSKU> _cartonsSKUs;
        [DataMember] public TrackableCollection<CartonSKU> CartonsSKUs
        {
            get { if (_cartonsSKUs == null) { _cartonsSKUs = new TrackableCollection<CartonSKU>(); _cartonsSKUs.CollectionChanged += FixupCartonsSKUs; } return _cartonsSKUs; }
            set { if (!ReferenceEquals(_cartonsSKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cartonsSKUs != null) _cartonsSKUs.CollectionChanged -= FixupCartonsSKUs; _cartonsSKUs = value; if (_cartonsSKUs != null) _cartonsSKUs.CollectionChanged += FixupCartonsSKUs; OnNavigationPropertyChanged("CartonsSKUs"); } }
        }
        private TrackableCollection<SKUComponente> _componentes;
        [DataMember] public TrackableCollection<SKUComponente> Componentes
        {
            // Componentes holds SKUComponente rows whose SKUEmpresa is this record.
            // FixupComponentes keeps that pairing on both sides, while SKUComponente.Componente is
            // not linked to any collection here.
            get { if (_componentes == null) { _componentes = new TrackableCollection<SKUComponente>(); _componentes.CollectionChanged += FixupComponentes; } return _componentes; }
            set { if (!ReferenceEquals(_componentes, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_componentes != null) _componentes.CollectionChanged -= FixupComponentes; _componentes = value; if (_componentes != null) _componentes.CollectionChanged += FixupComponentes; OnNavigationPropertyChanged("Componentes"); } }
        }
        private Costo _costo;
        /// <summary>
        /// Costo is one of three references, along with ProductoEmpresa and SKU, whose fixups also
        /// keep the target's SKUsEmpresa collection in step with this record.
        /// </summary>
        [DataMember] public Costo Costo { get { return _costo; } set { if (!ReferenceEquals(_costo, value)) { var previousValue = _costo; _costo = value; if (!ChangeTracker.ManualPropertySet) { FixupCosto(previousValue); OnNavigationPropertyChanged("Costo"); } } } }
        private Empresa _empresa;
        [DataMember] public Empresa Empresa { get { return _empresa; } set { if (!ReferenceEquals(_empresa, value)) { var previousValue = _empresa; _empresa = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpresa(previousValue); OnNavigationPropertyChanged("Empresa"); } } } }
        private TrackableCollection<FacturaLinea> _facturasLineas;
        [DataMember] public TrackableCollection<FacturaLinea> FacturasLineas
        {
            get { if (_facturasLineas == null) { _facturasLineas = new TrackableCollection<FacturaLinea>(); _facturasLineas.CollectionChanged += FixupFacturasLineas; } return _facturasLineas; }
            set { if (!ReferenceEquals(_facturasLineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_facturasLineas != null) _facturasLineas.CollectionChanged -= FixupFacturasLineas; _facturasLineas = value; if (_facturasLineas != null) _facturasLineas.CollectionChanged += FixupFacturasLineas; OnNavigationPropertyChanged("FacturasLineas"); } }
        }
        private TrackableCollection<SKUEmpresaFalla> _fallas;
        [DataMember] public TrackableCollection<SKUEmpresaFalla> Fallas
        {
            get { if (_fallas == null) { _fallas = new TrackableCollection<SKUEmpresaFalla>(); _fallas.CollectionChanged += FixupFallas; } return _fallas; }
            set { if (!ReferenceEquals(_fallas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_fallas != null) _fallas.CollectionChanged -= FixupFallas; _fallas = value; if (_fallas != null) _fallas.CollectionChanged += FixupFallas; OnNavigationPropertyChanged("Fallas"); } }
        }
        private TrackableCollection<OrdenInsumo> _insumosOrden;
        [DataMember] public TrackableCollection<OrdenInsumo> InsumosOrden
        {
            get { if (_insumosOrden == null) { _insumosOrden = new TrackableCollection<OrdenInsumo>(); _insumosOrden.CollectionChanged += FixupInsumosOrden; } return _insumosOrden; }
            set { if (!ReferenceEquals(_insumosOrden, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_insumosOrden != null) _insumosOrden.CollectionChanged -= FixupInsumosOrden; _insumosOrden = value; if (_insumosOrden != null) _insumosOrden.CollectionChanged += FixupInsumosOrden; OnNavigationPropertyChanged("InsumosOrden"); } }
        }
        private TrackableCollection<LiquidacionSKU> _liquidaciones;
        [DataMember] public TrackableCollection<LiquidacionSKU> Liquidaciones
        {
            get { if (_liquidaciones == null) { _liquidaciones = new TrackableCollection<LiquidacionSKU>(); _liquidaciones.CollectionChanged += FixupLiquidaciones; } return _liquidaciones; }
            set { if (!ReferenceEquals(_liquidaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_liquidaciones != null) _liquidaciones.CollectionChanged -= FixupLiquidaciones; _liquidaciones = value; if (_liquidaciones != null) _liquidaciones.CollectionChanged += FixupLiquidaciones; OnNavigationPropertyChanged("Liquidaciones"); } }
        }
        private Lote _lote;
        [DataMember] public Lote Lote { get { return _lote; } set { if (!ReferenceEquals(_lote, value)) { var previousValue = _lote; _lote = value; if (!ChangeTracker.ManualPropertySet) { FixupLote(previousValue); OnNavigationPropertyChanged("Lote"); } } } }
        private TrackableCollection<MovimientoStock> _movimientosStock;
        [DataMember] public TrackableCollection<MovimientoStock> MovimientosStock
        {
            get { if (_movimientosStock == null) { _movimientosStock = new TrackableCollection<MovimientoStock>(); _movimientosStock.CollectionChanged += FixupMovimientosStock; } return _movimientosStock; }
            set { if (!ReferenceEquals(_movimientosStock, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosStock != null) _movimientosStock.CollectionChanged -= FixupMovimientosStock; _movimientosStock = value; if (_movimientosStock != null) _movimientosStock.CollectionChanged += FixupMovimientosStock; OnNavigationPropertyChanged("MovimientosStock"); } }
        }
        private TrackableCollection<PedidoSKU> _pedidos;
        [DataMember] public TrackableCollection<PedidoSKU> Pedidos
        {
            get { if (_pedidos == null) { _pedidos = new TrackableCollection<PedidoSKU>(); _pedidos.CollectionChanged += FixupPedidos; } return _pedidos; }
            set { if (!ReferenceEquals(_pedidos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedidos != null) _pedidos.CollectionChanged -= FixupPedidos; _pedidos = value; if (_pedidos != null) _pedidos.CollectionChanged += FixupPedidos; OnNavigationPropertyChanged("Pedidos"); } }
        }
        private TrackableCollection<PrecioCompetencia> _preciosCompetencia;
        [DataMember] public TrackableCollection<PrecioCompetencia> PreciosCompetencia
        {
            get { if (_preciosCompetencia == null) { _preciosCompetencia = new TrackableCollection<PrecioCompetencia>(); _preciosCompetencia.CollectionChanged += FixupPreciosCompetencia; } return _preciosCompetencia; }
            set { if (!ReferenceEquals(_preciosCompetencia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_preciosCompetencia != null) _preciosCompetencia.CollectionChanged -= FixupPreciosCompetencia; _preciosCompetencia = value; if (_preciosCompetencia != null) _preciosCompetencia.CollectionChanged += FixupPreciosCompetencia; OnNavigationPropertyChanged("PreciosCompetencia"); } }
        }
        private TrackableCollection<PrecioProveedor> _preciosProveedores;
        [DataMember] public TrackableCollection<PrecioProveedor> PreciosProveedores
        {
            get { if (_preciosProveedores == null) { _preciosProveedores = new TrackableCollection<PrecioProveedor>(); _preciosProveedores.CollectionChanged += FixupPreciosProveedores; } return _preciosProveedores; }
            set { if (!ReferenceEquals(_preciosProveedores, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_preciosProveedores != null) _preciosProveedores.CollectionChanged -= FixupPreciosProveedores; _preciosProveedores = value; if (_preciosProveedores != null) _preciosProveedores.CollectionChanged += FixupPreciosProveedores; OnNavigationPropertyChanged("PreciosProveedores"); } }
        }
        private TrackableCollection<PrestamoMercaderia> _prestamosMercaderia;
        [DataMember] public TrackableCollection<PrestamoMercaderia> PrestamosMercaderia
        {
            get { if (_prestamosMercaderia == null) { _prestamosMercaderia = new TrackableCollection<PrestamoMercaderia>(); _prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia; } return _prestamosMercaderia; }
            set { if (!ReferenceEquals(_prestamosMercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_prestamosMercaderia != null) _prestamosMercaderia.CollectionChanged -= FixupPrestamosMercaderia; _prestamosMercaderia = value; if (_prestamosMercaderia != null) _prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia; OnNavigationPropertyChanged("PrestamosMercaderia"); } }
        }
        private ProductoEmpresa _productoEmpresa;
        [DataMember] public ProductoEmpresa ProductoEmpresa { get { return _productoEmpresa; } set { if (!ReferenceEquals(_productoEmpresa, value)) { var previousValue = _productoEmpresa; _productoEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupProductoEmpresa(previousValue); OnNavigationPropertyChanged("ProductoEmpresa"); } } } }
        private TrackableCollection<PropiedadProducto> _propiedades;
        [DataMember] public TrackableCollection<PropiedadProducto> Propiedades
        {
            get { if (_propiedades == null) { _propiedades = new TrackableCollection<PropiedadProducto>(); _propiedades.CollectionChanged += FixupPropiedades; } return _propiedades; }
            set { if (!ReferenceEquals(_propiedades, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_propiedades != null) _propiedades.CollectionChanged -= FixupPropiedades; _propiedades = value; if (_propiedades != null) _propiedades.CollectionChanged += FixupPropiedades; OnNavigationPropertyChanged("Propiedades"); } }
        }
        private TrackableCollection<ReservaMercaderiaSKU> _reservasMercaderia;
        [DataMember] public TrackableCollection<ReservaMercaderiaSKU> ReservasMercaderia
        {
            get { if (_reservasMercaderia == null) { _reservasMercaderia = new TrackableCollection<ReservaMercaderiaSKU>(); _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; } return _reservasMercaderia; }
            set { if (!ReferenceEquals(_reservasMercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged -= FixupReservasMercaderia; _reservasMercaderia = value; if (_reservasMercaderia != null) _reservasMercaderia.CollectionChanged += FixupReservasMercaderia; OnNavigationPropertyChanged("ReservasMercaderia"); } }
        }
        private TrackableCollection<ResumenStockActual> _resumenesStockActual;
        [DataMember] public TrackableCollection<ResumenStockActual> ResumenesStockActual
        {
            get { if (_resumenesStockActual == null) { _resumenesStockActual = new TrackableCollection<ResumenStockActual>(); _resumenesStockActual.CollectionChanged += FixupResumenesStockActual; } return _resumenesStockActual; }
            set { if (!ReferenceEquals(_resumenesStockActual, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resumenesStockActual != null) _resumenesStockActual.CollectionChanged -= FixupResumenesStockActual; _resumenesStockActual = value; if (_resumenesStockActual != null) _resumenesStockActual.CollectionChanged += FixupResumenesStockActual; OnNavigationPropertyChanged("ResumenesStockActual"); } }
        }
        private SKU _sKU;
        /// <summary>
        /// SKU is required by GetValorCategoria, which reads it without a null check.
        /// </summary>
        [DataMember] public SKU SKU { get { return _sKU; } set { if (!ReferenceEquals(_sKU, value)) { var previousValue = _sKU; _sKU = value; if (!ChangeTracker.ManualPropertySet) { FixupSKU(previousValue); OnNavigationPropertyChanged("SKU"); } } } }
        private TrackableCollection<OrdenSKU> _sKUsOrden;
        [DataMember] public TrackableCollection<OrdenSKU> SKUsOrden
        {
            get { if (_sKUsOrden == null) { _sKUsOrden = new TrackableCollection<OrdenSKU>(); _sKUsOrden.CollectionChanged += FixupSKUsOrden; } return _sKUsOrden; }
            set { if (!ReferenceEquals(_sKUsOrden, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sKUsOrden != null) _sKUsOrden.CollectionChanged -= FixupSKUsOrden; _sKUsOrden = value; if (_sKUsOrden != null) _sKUsOrden.CollectionChanged += FixupSKUsOrden; OnNavigationPropertyChanged("SKUsOrden"); } }
        }
        private TrackableCollection<StockCierreSKU> _stockCierres;
        [DataMember] public TrackableCollection<StockCierreSKU> StockCierres
        {
            get { if (_stockCierres == null) { _stockCierres = new TrackableCollection<StockCierreSKU>(); _stockCierres.CollectionChanged += FixupStockCierres; } return _stockCierres; }
            set { if (!ReferenceEquals(_stockCierres, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_stockCierres != null) _stockCierres.CollectionChanged -= FixupStockCierres; _stockCierres = value; if (_stockCierres != null) _stockCierres.CollectionChanged += FixupStockCierres; OnNavigationPropertyChanged("StockCierres"); } }
        }
        private TrackableCollection<SurtidoLinea> _surtidosLineas;
        [DataMember] public TrackableCollection<SurtidoLinea> SurtidosLineas
        {
            get { if (_surtidosLineas == null) { _surtidosLineas = new TrackableCollection<SurtidoLinea>(); _surtidosLineas.CollectionChanged += FixupSurtidosLineas; } return _surtidosLineas; }
            set { if (!ReferenceEquals(_surtidosLineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_surtidosLineas != null) _surtidosLineas.CollectionChanged -= FixupSurtidosLineas; _surtidosLineas = value; if (_surtidosLineas != null) _surtidosLineas.CollectionChanged += FixupSurtidosLineas; OnNavigationPropertyChanged("SurtidosLineas"); } }
        }
        private Unidad _unidadVentas;
        [DataMember] public Unidad UnidadVentas { get { return _unidadVentas; } set { if (!ReferenceEquals(_unidadVentas, value)) { var previousValue = _unidadVentas; _unidadVentas = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadVentas(previousValue); OnNavigationPropertyChanged("UnidadVentas"); } } } }
        private TrackableCollection<UnidadFisica> _unidadesFisicas;
        [DataMember] public TrackableCollection<UnidadFisica> UnidadesFisicas
        {
            get { if (_unidadesFisicas == null) { _unidadesFisicas = new TrackableCollection<UnidadFisica>(); _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas; } return _unidadesFisicas; }
            set { if (!ReferenceEquals(_unidadesFisicas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_unidadesFisicas != null) _unidadesFisicas.CollectionChanged -= FixupUnidadesFisicas; _unidadesFisicas = value; if (_unidadesFisicas != null) _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas; OnNavigationPropertyChanged("UnidadesFisicas"); } }
        }
        private TrackableCollection<Inventario> _inventarios;
        [DataMember] public TrackableCollection<Inventario> Inventarios
        {
            get { if (_inventarios == null) { _inventarios = new TrackableCollection<Inventario>(); _inventarios.CollectionChanged += FixupInventarios; } return _inventarios; }
            set { if (!ReferenceEquals(_inventarios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_inventarios != null) _inventarios.CollectionChanged -= FixupInventarios; _inventarios = value; if (_inventarios != null) _inventarios.CollectionChanged += FixupInventarios; OnNavigationPropertyChanged("Inventarios"); } }
        }
        private TrackableCollection<RemitoLinea> _remitosLineas;
        [DataMember] public TrackableCollection<RemitoLinea> RemitosLineas
        {
            get { if (_remitosLineas == null) { _remitosLineas = new TrackableCollection<RemitoLinea>(); _remitosLineas.CollectionChanged += FixupRemitosLineas; } return _remitosLineas; }
            set { if (!ReferenceEquals(_remitosLineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_remitosLineas != null) _remitosLineas.CollectionChanged -= FixupRemitosLineas; _remitosLineas = value; if (_remitosLineas != null) _remitosLineas.CollectionChanged += FixupRemitosLineas; OnNavigationPropertyChanged("RemitosLineas"); } }
        }
        private TrackableCollection<SKUSucursal> _sucursales;
        [DataMember] public TrackableCollection<SKUSucursal> Sucursales
        {
            get { if (_sucursales == null) { _sucursales = new TrackableCollection<SKUSucursal>(); _sucursales.CollectionChanged += FixupSucursales; } return _sucursales; }
            set { if (!ReferenceEquals(_sucursales, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sucursales != null) _sucursales.CollectionChanged -= FixupSucursales; _sucursales = value; if (_sucursales != null) _sucursales.CollectionChanged += FixupSucursales; OnNavigationPropertyChanged("Sucursales"); } }
        }
        /// <summary>
        /// When the sender's state changes to Deleted, this record is marked deleted through
        /// MarkAsDeleted. Any other state change is ignored.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }
        /// <summary>
        /// The cast is not checked: an integer outside the defined EstadoSKU values passes through
        /// unchanged in both directions.
        /// </summary>
        public EstadoSKU EstadoSKU { get { return (EstadoSKU)tEstadoSKU; } set { tEstadoSKU = (int)value; } }

        private TrackableCollection<PrecioSKU> _precios;
        [DataMember] public TrackableCollection<PrecioSKU> Precios
        {
            get { if (_precios == null) { _precios = new TrackableCollection<PrecioSKU>(); _precios.CollectionChanged += FixupPrecios; } return _precios; }
            set { if (!ReferenceEquals(_precios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_precios != null) _precios.CollectionChanged -= FixupPrecios; _precios = value; if (_precios != null) _precios.CollectionChanged += FixupPrecios; OnNavigationPropertyChanged("Precios"); } }
        }
        private Unidad _unidadStock;
        [DataMember] public Unidad UnidadStock { get { return _unidadStock; } set { if (!ReferenceEquals(_unidadStock, value)) { var previousValue = _unidadStock; _unidadStock = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadStock(previousValue); OnNavigationPropertyChanged("UnidadStock"); } } } }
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
        /// Navigation and collection replacements notify listeners but do not change the entity's
        /// state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and subscribed to its own state changes, so the
            // Deleted transition always reaches HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // When the serializer or a caller installs another tracker, the subscription moves
            // along with it, so the old tracker stops triggering ClearNavigationProperties on this
            // record.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Set before any DataMember is assigned. The foreign-key setters and every Fixup check it,
        /// so the graph is rebuilt exactly as serialized, without key rewrites or duplicate
        /// collection entries.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking starts once the whole record has been read, so later edits of a received entity
        /// are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each collection is emptied with Clear and each reference is set to null, which runs its
        /// fixup with the old value. For Costo, ProductoEmpresa and SKU, that removes this row from
        /// the target's SKUsEmpresa.
        /// </summary>
        protected virtual void ClearNavigationProperties() { CodigosBarras.Clear(); AsuntosCliente.Clear(); Calidad = null; CartonsSKUs.Clear(); Componentes.Clear(); Costo = null; Empresa = null; FacturasLineas.Clear(); Fallas.Clear(); InsumosOrden.Clear(); Liquidaciones.Clear(); Lote = null; MovimientosStock.Clear(); Pedidos.Clear(); PreciosCompetencia.Clear(); PreciosProveedores.Clear(); PrestamosMercaderia.Clear(); ProductoEmpresa = null; Propiedades.Clear(); ReservasMercaderia.Clear(); ResumenesStockActual.Clear(); SKU = null; SKUsOrden.Clear(); StockCierres.Clear(); SurtidosLineas.Clear(); UnidadVentas = null; UnidadesFisicas.Clear(); Inventarios.Clear(); RemitosLineas.Clear(); Sucursales.Clear(); Precios.Clear(); UnidadStock = null; }
        private void FixupCodigosBarras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Bar codes get no back-reference here. Each added item starts tracking if needed, and
            // the addition is recorded under CodigosBarras, but only while this record's tracking
            // is on.
            if (e.NewItems != null) foreach (CodigoBarra item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CodigosBarras", item); } }
            // Removals are recorded only while tracking is on. An event with neither NewItems nor
            // OldItems, such as a Reset, records nothing at all.
            if (e.OldItems != null) foreach (CodigoBarra item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CodigosBarras", item); }
        }
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Adding a row assigns its SKUEmpresa to this record. That setter's own fixup finds
            // the row already in the collection and stops, so there is no loop.
            if (e.NewItems != null) foreach (AsuntoCliente item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item); } }
            // A removed row loses its back-reference only if it still points here. A row already
            // moved to another SKUEmpresa keeps its new parent.
            if (e.OldItems != null) foreach (AsuntoCliente item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item); }
        }
        private void FixupCalidad(Calidad previousValue)
        {
            if (IsDeserializing) return;
            // Only a non-null Calidad overwrites IDCalidad. Setting Calidad to null keeps the
            // previous key value.
            if (Calidad != null) { IDCalidad = Calidad.IDCalidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // For example, if Calidad A is recorded as original, switching to B and back to A
                // removes the entry, so the tracker reports no change for Calidad. Switching to B
                // records A, the previous value.
                if (ChangeTracker.OriginalValues.ContainsKey("Calidad") && ReferenceEquals(ChangeTracker.OriginalValues["Calidad"], Calidad)) ChangeTracker.OriginalValues.Remove("Calidad");
                else ChangeTracker.RecordOriginalValue("Calidad", previousValue);
                // A quality that is not yet tracked starts tracking when it is attached.
                if (Calidad != null && !Calidad.ChangeTracker.ChangeTrackingEnabled) Calidad.StartTracking();
            }
        }
        private void FixupCartonsSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Cartons follow the AsuntosCliente pattern: each added row's SKUEmpresa is set to
            // this record and each removed row is released only if it still points here.
            if (e.NewItems != null) foreach (CartonSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CartonsSKUs", item); } }
            if (e.OldItems != null) foreach (CartonSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CartonsSKUs", item); }
        }
        private void FixupComponentes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // For an SKUComponente, assigning SKUEmpresa runs FixupSKUEmpresa on the row. The
            // Contains check there stops it from adding the row to this collection a second time.
            if (e.NewItems != null) foreach (SKUComponente item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Componentes", item); } }
            // On removal, FixupSKUEmpresa on the row finds it already gone from this collection,
            // so Remove is not called again.
            if (e.OldItems != null) foreach (SKUComponente item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Componentes", item); }
        }
        private void FixupCosto(Costo previousValue)
        {
            if (IsDeserializing) return;
            // The old cost is unlinked first. The Contains checks stop the round trip through the
            // cost's SKUsEmpresa handler from adding this row twice.
            if (previousValue != null && previousValue.SKUsEmpresa.Contains(this)) previousValue.SKUsEmpresa.Remove(this);
            // Copying IDCosto runs its setter, which finds a matching Costo and keeps it.
            if (Costo != null) { if (!Costo.SKUsEmpresa.Contains(this)) Costo.SKUsEmpresa.Add(this); IDCosto = Costo.IDCosto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Costo") && ReferenceEquals(ChangeTracker.OriginalValues["Costo"], Costo)) ChangeTracker.OriginalValues.Remove("Costo");
                else ChangeTracker.RecordOriginalValue("Costo", previousValue);
                if (Costo != null && !Costo.ChangeTracker.ChangeTrackingEnabled) Costo.StartTracking();
            }
        }
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing) return;
            // Empresa has no inverse collection here. Only IDEmpresa is copied, and a null Empresa
            // leaves the key as it was.
            if (Empresa != null) { IDEmpresa = Empresa.IDEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa") && ReferenceEquals(ChangeTracker.OriginalValues["Empresa"], Empresa)) ChangeTracker.OriginalValues.Remove("Empresa");
                else ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled) Empresa.StartTracking();
            }
        }
        private void FixupFacturasLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Invoice lines, faults, order inputs and settlement rows all follow the same handler:
            // set the back-reference on addition, clear it on removal only when it still points
            // here, and track both.
            if (e.NewItems != null) foreach (FacturaLinea item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("FacturasLineas", item); } }
            if (e.OldItems != null) foreach (FacturaLinea item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("FacturasLineas", item); }
        }
        private void FixupFallas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SKUEmpresaFalla item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Fallas", item); } }
            if (e.OldItems != null) foreach (SKUEmpresaFalla item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Fallas", item); }
        }
        private void FixupInsumosOrden(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (OrdenInsumo item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("InsumosOrden", item); } }
            if (e.OldItems != null) foreach (OrdenInsumo item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("InsumosOrden", item); }
        }
        private void FixupLiquidaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (LiquidacionSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Liquidaciones", item); } }
            if (e.OldItems != null) foreach (LiquidacionSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Liquidaciones", item); }
        }
        private void FixupLote(Lote previousValue)
        {
            if (IsDeserializing) return;
            // Lote only updates the key. Assigning null keeps IDLote, so detaching the object
            // without clearing IDLote leaves the row pointing at the same lot.
            if (Lote != null) { IDLote = Lote.IDLote; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lote") && ReferenceEquals(ChangeTracker.OriginalValues["Lote"], Lote)) ChangeTracker.OriginalValues.Remove("Lote");
                else ChangeTracker.RecordOriginalValue("Lote", previousValue);
                if (Lote != null && !Lote.ChangeTracker.ChangeTrackingEnabled) Lote.StartTracking();
            }
        }
        private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Stock movements, orders, competitor prices and supplier prices each use their own
            // property name in the tracker, which is the key RecordAdditionToCollectionProperties
            // and RecordRemovalFromCollectionProperties store them under.
            if (e.NewItems != null) foreach (MovimientoStock item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item); } }
            if (e.OldItems != null) foreach (MovimientoStock item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item); }
        }
        private void FixupPedidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PedidoSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item); } }
            if (e.OldItems != null) foreach (PedidoSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item); }
        }
        private void FixupPreciosCompetencia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PrecioCompetencia item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PreciosCompetencia", item); } }
            if (e.OldItems != null) foreach (PrecioCompetencia item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PreciosCompetencia", item); }
        }
        private void FixupPreciosProveedores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PrecioProveedor item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PreciosProveedores", item); } }
            if (e.OldItems != null) foreach (PrecioProveedor item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PreciosProveedores", item); }
        }
        private void FixupPrestamosMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PrestamoMercaderia item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PrestamosMercaderia", item); } }
            if (e.OldItems != null) foreach (PrestamoMercaderia item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PrestamosMercaderia", item); }
        }
        private void FixupProductoEmpresa(ProductoEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // Same unlink-then-link order as FixupCosto, applied to the product's SKUsEmpresa,
            // followed by copying IDProductoEmpresa.
            if (previousValue != null && previousValue.SKUsEmpresa.Contains(this)) previousValue.SKUsEmpresa.Remove(this);
            if (ProductoEmpresa != null) { if (!ProductoEmpresa.SKUsEmpresa.Contains(this)) ProductoEmpresa.SKUsEmpresa.Add(this); IDProductoEmpresa = ProductoEmpresa.IDProductoEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["ProductoEmpresa"], ProductoEmpresa)) ChangeTracker.OriginalValues.Remove("ProductoEmpresa");
                else ChangeTracker.RecordOriginalValue("ProductoEmpresa", previousValue);
                if (ProductoEmpresa != null && !ProductoEmpresa.ChangeTracker.ChangeTrackingEnabled) ProductoEmpresa.StartTracking();
            }
        }
        private void FixupPropiedades(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Propiedades is many-to-many: instead of a single back-reference, this record is
            // added to the property's SKUsEmpresa. The Contains check keeps the property's own
            // handler from adding it twice.
            if (e.NewItems != null) foreach (PropiedadProducto item in e.NewItems) { if (!item.SKUsEmpresa.Contains(this)) item.SKUsEmpresa.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Propiedades", item); } }
            // The record is taken out of the property's SKUsEmpresa only if it is still there,
            // which also ends the round trip when the removal started on the other side.
            if (e.OldItems != null) foreach (PropiedadProducto item in e.OldItems) { if (item.SKUsEmpresa.Contains(this)) item.SKUsEmpresa.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Propiedades", item); }
        }
        private void FixupReservasMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Reservations and stock summaries set and clear SKUEmpresa like the other one-to-many
            // collections.
            if (e.NewItems != null) foreach (ReservaMercaderiaSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderia", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderiaSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderia", item); }
        }
        private void FixupResumenesStockActual(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ResumenStockActual item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResumenesStockActual", item); } }
            if (e.OldItems != null) foreach (ResumenStockActual item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResumenesStockActual", item); }
        }
        private void FixupSKU(SKU previousValue)
        {
            if (IsDeserializing) return;
            // With SKU changing from S1 to S2, this row leaves S1.SKUsEmpresa, joins
            // S2.SKUsEmpresa, IDSKU takes S2's key, and S1 is recorded as the original SKU.
            if (previousValue != null && previousValue.SKUsEmpresa.Contains(this)) previousValue.SKUsEmpresa.Remove(this);
            if (SKU != null) { if (!SKU.SKUsEmpresa.Contains(this)) SKU.SKUsEmpresa.Add(this); IDSKU = SKU.IDSKU; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKU") && ReferenceEquals(ChangeTracker.OriginalValues["SKU"], SKU)) ChangeTracker.OriginalValues.Remove("SKU");
                else ChangeTracker.RecordOriginalValue("SKU", previousValue);
                if (SKU != null && !SKU.ChangeTracker.ChangeTrackingEnabled) SKU.StartTracking();
            }
        }
        private void FixupSKUsOrden(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Order rows, stock closings, assortment lines and physical units also point back
            // through SKUEmpresa, so they are handled like AsuntosCliente.
            if (e.NewItems != null) foreach (OrdenSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SKUsOrden", item); } }
            if (e.OldItems != null) foreach (OrdenSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SKUsOrden", item); }
        }
        private void FixupStockCierres(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (StockCierreSKU item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("StockCierres", item); } }
            if (e.OldItems != null) foreach (StockCierreSKU item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("StockCierres", item); }
        }
        private void FixupSurtidosLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SurtidoLinea item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SurtidosLineas", item); } }
            if (e.OldItems != null) foreach (SurtidoLinea item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SurtidosLineas", item); }
        }
        private void FixupUnidadVentas(Unidad previousValue)
        {
            if (IsDeserializing) return;
            // The sales unit only sets IDUnidadVentas from IDUnidad. UnidadStock uses the same
            // Unidad type but its own key and original-value entry.
            if (UnidadVentas != null) { IDUnidadVentas = UnidadVentas.IDUnidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadVentas") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadVentas"], UnidadVentas)) ChangeTracker.OriginalValues.Remove("UnidadVentas");
                else ChangeTracker.RecordOriginalValue("UnidadVentas", previousValue);
                if (UnidadVentas != null && !UnidadVentas.ChangeTracker.ChangeTrackingEnabled) UnidadVentas.StartTracking();
            }
        }
        private void FixupUnidadesFisicas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (UnidadFisica item in e.NewItems) { item.SKUEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("UnidadesFisicas", item); } }
            if (e.OldItems != null) foreach (UnidadFisica item in e.OldItems) { if (ReferenceEquals(item.SKUEmpresa, this)) item.SKUEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesFisicas", item); }
        }
        private void FixupInventarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Inventarios, RemitosLineas, Sucursales and Precios set no back-reference on their
            // items. They only start tracking added items and record additions and removals, and
            // only while this record's tracking is on.
            if (e.NewItems != null) foreach (Inventario item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Inventarios", item); } }
            if (e.OldItems != null) foreach (Inventario item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Inventarios", item); }
        }
        private void FixupRemitosLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (RemitoLinea item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("RemitosLineas", item); } }
            if (e.OldItems != null) foreach (RemitoLinea item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("RemitosLineas", item); }
        }
        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SKUSucursal item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item); } }
            if (e.OldItems != null) foreach (SKUSucursal item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item); }
        }
        private void FixupPrecios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // A price removed from Precios keeps whatever reference it holds to this record. Only
            // the tracker learns of the removal.
            if (e.NewItems != null) foreach (PrecioSKU item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Precios", item); } }
            if (e.OldItems != null) foreach (PrecioSKU item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Precios", item); }
        }
        private void FixupUnidadStock(Unidad previousValue)
        {
            if (IsDeserializing) return;
            // As with UnidadVentas, a null unit leaves IDUnidadStock unchanged.
            if (UnidadStock != null) { IDUnidadStock = UnidadStock.IDUnidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadStock") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadStock"], UnidadStock)) ChangeTracker.OriginalValues.Remove("UnidadStock");
                else ChangeTracker.RecordOriginalValue("UnidadStock", previousValue);
                if (UnidadStock != null && !UnidadStock.ChangeTracker.ChangeTrackingEnabled) UnidadStock.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Validate has an empty body, and GetUniqueKeyProperties returns a new empty list on every
        /// call, so callers may modify it without affecting this record.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // The SKU's value for the category, or the product's when the SKU has none.
        public ValorCategoria GetValorCategoria(CategoriaProducto categoria) { return SKU.GetValorCategoria(categoria); }
        // The quality, then the SKU name (values and size, SKU.GetNombre), then "Saldo" for a remnant.
        public static string GetNombre(string calidad, IEnumerable<string> valoresSKU, string talle, bool esSaldo)
        {
            // For example, quality "Primera", an SKU name "Rojo, M" and esSaldo true give
            // "Primera, Rojo, M, Saldo".
            return ConNombreCalidadYSaldo(calidad, SKU.GetNombre(valoresSKU, talle), esSaldo);
        }
        // As GetNombre, with the product's values before the SKU's (SKU.GetFullNombre).
        public static string GetFullNombre(string calidad, IEnumerable<string> valoresSKU, IEnumerable<string> valoresProducto, string talle, bool esSaldo)
        {
            // Only the SKU part differs from GetNombre. The quality and the "Saldo" suffix are
            // added the same way.
            return ConNombreCalidadYSaldo(calidad, SKU.GetFullNombre(valoresSKU, valoresProducto, talle), esSaldo);
        }
        private static string ConNombreCalidadYSaldo(string calidad, string nombre, bool esSaldo)
        {
            // A null, empty or whitespace quality leaves the name unchanged. A quality with an
            // empty name stands alone, with no leading comma.
            if (!string.IsNullOrWhiteSpace(calidad)) nombre = string.IsNullOrEmpty(nombre) ? calidad : calidad + ", " + nombre;
            // The suffix is added even to a null name: null with esSaldo true gives ", Saldo".
            return esSaldo ? nombre + ", Saldo" : nombre;
        }
    }
}
