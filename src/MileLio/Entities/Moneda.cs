/*
 * Represents a currency record as a self-tracking entity. Scalar setters log original values and
 * move the state to Modified through OnPropertyChanged. Twenty-one child collections keep their
 * children's back-references in step through CollectionChanged handlers, each created lazily by
 * its getter, which also hooks its Fixup handler. The handlers do nothing while IsDeserializing is
 * true, and OnDeserializedMethod then turns tracking on; a move to Deleted empties every
 * collection. The KnownType list names each collection's element type, and IsReference lets the
 * serializer keep shared instances and cycles such as currency to document to currency.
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
    [KnownType(typeof(ConfContableEmpresaGen))]
    [KnownType(typeof(ConfiguracionContableVale))]
    [KnownType(typeof(ConfiguracionContableTarjetaCredito))]
    [KnownType(typeof(Costo))]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(CajaFondoFijo))]
    [KnownType(typeof(ImpuestoEmpresa))]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(MovimientoFidelizacion))]
    [KnownType(typeof(MonedaCotizacion))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(PrecioCompetencia))]
    [KnownType(typeof(PrecioProveedor))]
    [KnownType(typeof(PrestamoMercaderia))]
    [KnownType(typeof(ReciboMedioPago))]
    [KnownType(typeof(SaldosCalculado))]
    [KnownType(typeof(ConfiguracionMenuPOS))]
    [KnownType(typeof(TipoMedioPagoEmpresa))]
    [KnownType(typeof(TipoMovimientoCajaEmpresa))]
    public partial class Moneda : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDMoneda; } }
        /// <summary>
        /// IDPropertyName and its static twin both return the literal IDMoneda. Keep both matching
        /// the key property if it is ever renamed.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDMoneda"; } }
        public string IDPropertyName { get { return "IDMoneda"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        /// <summary>
        /// A true value here means the key is that one property, not a composite.
        /// </summary>
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// ID reads this field directly, bypassing the setter's key checks.
        /// </summary>
        private long _iDMoneda;
        /// <summary>
        /// The key can be assigned freely on an untracked or Added currency. On a tracked currency
        /// in any other state, a different value throws InvalidOperationException and the old key
        /// stays. No original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDMoneda' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private string _codigo;
        /// <summary>
        /// String setters use value equality, so assigning an equal string held in another instance
        /// records nothing and leaves the state as it was.
        /// </summary>
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private string _simbolo;
        [DataMember] public string Simbolo { get { return _simbolo; } set { if (_simbolo != value) { ChangeTracker.RecordOriginalValue("Simbolo", _simbolo); _simbolo = value; OnPropertyChanged("Simbolo"); } } }
        /// <summary>
        /// Raw int storage of the rounding mode. Only this int is a DataMember; TipoRedondeo
        /// further down is an unserialized cast over it.
        /// </summary>
        private int _tTipoRedondeo;
        [DataMember] public int tTipoRedondeo { get { return _tTipoRedondeo; } set { if (_tTipoRedondeo != value) { ChangeTracker.RecordOriginalValue("tTipoRedondeo", _tTipoRedondeo); _tTipoRedondeo = value; OnPropertyChanged("tTipoRedondeo"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Audit fields use the same record-then-notify path. Stamping UsrCreacion or FechaCreacion
        /// on an Unchanged currency therefore marks it Modified.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// For nullable audit values, null to null is no change, and null to a value records null
        /// as the original.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        /// <summary>
        /// Every collection below follows this shape. The getter creates the collection on first
        /// read and attaches its Fixup handler, so reading a navigation that was never loaded
        /// yields an empty collection, not null.
        /// </summary>
        private TrackableCollection<ConfContableEmpresaGen> _conf_Contable_Empresa_Gen;
        [DataMember] public TrackableCollection<ConfContableEmpresaGen> Conf_Contable_Empresa_Gen
        {
            get { if (_conf_Contable_Empresa_Gen == null) { _conf_Contable_Empresa_Gen = new TrackableCollection<ConfContableEmpresaGen>(); _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen; } return _conf_Contable_Empresa_Gen; }
            // Replacing the whole collection throws while tracking is on, unless ManualPropertySet
            // is set. Otherwise the handler moves from the old collection to the new one, so later
            // edits to the detached old collection no longer touch this currency's children.
            // Assigning null leaves the field null, and the next read of the getter creates a
            // fresh empty collection.
            set { if (!ReferenceEquals(_conf_Contable_Empresa_Gen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conf_Contable_Empresa_Gen != null) _conf_Contable_Empresa_Gen.CollectionChanged -= FixupConf_Contable_Empresa_Gen; _conf_Contable_Empresa_Gen = value; if (_conf_Contable_Empresa_Gen != null) _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen; OnNavigationPropertyChanged("Conf_Contable_Empresa_Gen"); } }
        }
        /// <summary>
        /// Vale configurations point back to this currency through their Moneda reference, set and
        /// cleared by FixupConf_Contable_Vale.
        /// </summary>
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale;
        [DataMember] public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale
        {
            get { if (_conf_Contable_Vale == null) { _conf_Contable_Vale = new TrackableCollection<ConfiguracionContableVale>(); _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; } return _conf_Contable_Vale; }
            set { if (!ReferenceEquals(_conf_Contable_Vale, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged -= FixupConf_Contable_Vale; _conf_Contable_Vale = value; if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; OnNavigationPropertyChanged("Conf_Contable_Vale"); } }
        }
        /// <summary>
        /// Credit-card configuration items also link back through Moneda.
        /// </summary>
        private TrackableCollection<ConfiguracionContableTarjetaCredito> _configuracionesContablesTarjetaCredito;
        [DataMember] public TrackableCollection<ConfiguracionContableTarjetaCredito> ConfiguracionesContablesTarjetaCredito
        {
            get { if (_configuracionesContablesTarjetaCredito == null) { _configuracionesContablesTarjetaCredito = new TrackableCollection<ConfiguracionContableTarjetaCredito>(); _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito; } return _configuracionesContablesTarjetaCredito; }
            set { if (!ReferenceEquals(_configuracionesContablesTarjetaCredito, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_configuracionesContablesTarjetaCredito != null) _configuracionesContablesTarjetaCredito.CollectionChanged -= FixupConfiguracionesContablesTarjetaCredito; _configuracionesContablesTarjetaCredito = value; if (_configuracionesContablesTarjetaCredito != null) _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito; OnNavigationPropertyChanged("ConfiguracionesContablesTarjetaCredito"); } }
        }
        /// <summary>
        /// Costo appears in two collections. Costo_SKU links through UltimaCompraMoneda, while
        /// CostosSKUs links through Moneda, so one Costo may be in both under different roles.
        /// </summary>
        private TrackableCollection<Costo> _costo_SKU;
        [DataMember] public TrackableCollection<Costo> Costo_SKU
        {
            get { if (_costo_SKU == null) { _costo_SKU = new TrackableCollection<Costo>(); _costo_SKU.CollectionChanged += FixupCosto_SKU; } return _costo_SKU; }
            set { if (!ReferenceEquals(_costo_SKU, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_costo_SKU != null) _costo_SKU.CollectionChanged -= FixupCosto_SKU; _costo_SKU = value; if (_costo_SKU != null) _costo_SKU.CollectionChanged += FixupCosto_SKU; OnNavigationPropertyChanged("Costo_SKU"); } }
        }
        /// <summary>
        /// The second Costo collection. Its handler writes Costo.Moneda and never touches
        /// UltimaCompraMoneda.
        /// </summary>
        private TrackableCollection<Costo> _costosSKUs;
        [DataMember] public TrackableCollection<Costo> CostosSKUs
        {
            get { if (_costosSKUs == null) { _costosSKUs = new TrackableCollection<Costo>(); _costosSKUs.CollectionChanged += FixupCostosSKUs; } return _costosSKUs; }
            set { if (!ReferenceEquals(_costosSKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_costosSKUs != null) _costosSKUs.CollectionChanged -= FixupCostosSKUs; _costosSKUs = value; if (_costosSKUs != null) _costosSKUs.CollectionChanged += FixupCostosSKUs; OnNavigationPropertyChanged("CostosSKUs"); } }
        }
        /// <summary>
        /// The element type is the Documento base, so documents of any derived type can be added
        /// here and receive this currency through Moneda.
        /// </summary>
        private TrackableCollection<Documento> _documentos;
        [DataMember] public TrackableCollection<Documento> Documentos
        {
            get { if (_documentos == null) { _documentos = new TrackableCollection<Documento>(); _documentos.CollectionChanged += FixupDocumentos; } return _documentos; }
            set { if (!ReferenceEquals(_documentos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentos != null) _documentos.CollectionChanged -= FixupDocumentos; _documentos = value; if (_documentos != null) _documentos.CollectionChanged += FixupDocumentos; OnNavigationPropertyChanged("Documentos"); } }
        }
        /// <summary>
        /// CajaFondoFijo items link back through Moneda, handled by FixupFondosFijos.
        /// </summary>
        private TrackableCollection<CajaFondoFijo> _fondosFijos;
        [DataMember] public TrackableCollection<CajaFondoFijo> FondosFijos
        {
            get { if (_fondosFijos == null) { _fondosFijos = new TrackableCollection<CajaFondoFijo>(); _fondosFijos.CollectionChanged += FixupFondosFijos; } return _fondosFijos; }
            set { if (!ReferenceEquals(_fondosFijos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_fondosFijos != null) _fondosFijos.CollectionChanged -= FixupFondosFijos; _fondosFijos = value; if (_fondosFijos != null) _fondosFijos.CollectionChanged += FixupFondosFijos; OnNavigationPropertyChanged("FondosFijos"); } }
        }
        /// <summary>
        /// ImpuestoEmpresa items take this currency as their Moneda when added.
        /// </summary>
        private TrackableCollection<ImpuestoEmpresa> _impuestosEmpresa;
        [DataMember] public TrackableCollection<ImpuestoEmpresa> ImpuestosEmpresa
        {
            get { if (_impuestosEmpresa == null) { _impuestosEmpresa = new TrackableCollection<ImpuestoEmpresa>(); _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa; } return _impuestosEmpresa; }
            set { if (!ReferenceEquals(_impuestosEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_impuestosEmpresa != null) _impuestosEmpresa.CollectionChanged -= FixupImpuestosEmpresa; _impuestosEmpresa = value; if (_impuestosEmpresa != null) _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa; OnNavigationPropertyChanged("ImpuestosEmpresa"); } }
        }
        /// <summary>
        /// ListaPrecio items take this currency as Moneda. Those lists are in turn parents of
        /// ModificacionPrecioSKU rows through their own collection.
        /// </summary>
        private TrackableCollection<ListaPrecio> _listasPrecios;
        [DataMember] public TrackableCollection<ListaPrecio> ListasPrecios
        {
            get { if (_listasPrecios == null) { _listasPrecios = new TrackableCollection<ListaPrecio>(); _listasPrecios.CollectionChanged += FixupListasPrecios; } return _listasPrecios; }
            set { if (!ReferenceEquals(_listasPrecios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_listasPrecios != null) _listasPrecios.CollectionChanged -= FixupListasPrecios; _listasPrecios = value; if (_listasPrecios != null) _listasPrecios.CollectionChanged += FixupListasPrecios; OnNavigationPropertyChanged("ListasPrecios"); } }
        }
        /// <summary>
        /// MovimientoFidelizacion items link back through Moneda.
        /// </summary>
        private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION;
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION
        {
            get { if (_mOVIMIENTO_FIDELIZACION == null) { _mOVIMIENTO_FIDELIZACION = new TrackableCollection<MovimientoFidelizacion>(); _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; } return _mOVIMIENTO_FIDELIZACION; }
            set { if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION; _mOVIMIENTO_FIDELIZACION = value; if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION"); } }
        }
        /// <summary>
        /// MonedaCotizacion items link back through Moneda, so each one added here refers to this
        /// currency.
        /// </summary>
        private TrackableCollection<MonedaCotizacion> _monedasCotizaciones;
        [DataMember] public TrackableCollection<MonedaCotizacion> MonedasCotizaciones
        {
            get { if (_monedasCotizaciones == null) { _monedasCotizaciones = new TrackableCollection<MonedaCotizacion>(); _monedasCotizaciones.CollectionChanged += FixupMonedasCotizaciones; } return _monedasCotizaciones; }
            set { if (!ReferenceEquals(_monedasCotizaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_monedasCotizaciones != null) _monedasCotizaciones.CollectionChanged -= FixupMonedasCotizaciones; _monedasCotizaciones = value; if (_monedasCotizaciones != null) _monedasCotizaciones.CollectionChanged += FixupMonedasCotizaciones; OnNavigationPropertyChanged("MonedasCotizaciones"); } }
        }
        /// <summary>
        /// MovimientoCaja items link back through Moneda.
        /// </summary>
        private TrackableCollection<MovimientoCaja> _movimientosCaja;
        [DataMember] public TrackableCollection<MovimientoCaja> MovimientosCaja
        {
            get { if (_movimientosCaja == null) { _movimientosCaja = new TrackableCollection<MovimientoCaja>(); _movimientosCaja.CollectionChanged += FixupMovimientosCaja; } return _movimientosCaja; }
            set { if (!ReferenceEquals(_movimientosCaja, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosCaja != null) _movimientosCaja.CollectionChanged -= FixupMovimientosCaja; _movimientosCaja = value; if (_movimientosCaja != null) _movimientosCaja.CollectionChanged += FixupMovimientosCaja; OnNavigationPropertyChanged("MovimientosCaja"); } }
        }
        /// <summary>
        /// POS items link back through MonedaFacturacionDefault rather than Moneda, so adding or
        /// removing a POS here touches only that reference.
        /// </summary>
        private TrackableCollection<POS> _pOSs;
        [DataMember] public TrackableCollection<POS> POSs
        {
            get { if (_pOSs == null) { _pOSs = new TrackableCollection<POS>(); _pOSs.CollectionChanged += FixupPOSs; } return _pOSs; }
            set { if (!ReferenceEquals(_pOSs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pOSs != null) _pOSs.CollectionChanged -= FixupPOSs; _pOSs = value; if (_pOSs != null) _pOSs.CollectionChanged += FixupPOSs; OnNavigationPropertyChanged("POSs"); } }
        }
        /// <summary>
        /// PrecioCompetencia items link back through Moneda.
        /// </summary>
        private TrackableCollection<PrecioCompetencia> _preciosCompetenciaSKUs;
        [DataMember] public TrackableCollection<PrecioCompetencia> PreciosCompetenciaSKUs
        {
            get { if (_preciosCompetenciaSKUs == null) { _preciosCompetenciaSKUs = new TrackableCollection<PrecioCompetencia>(); _preciosCompetenciaSKUs.CollectionChanged += FixupPreciosCompetenciaSKUs; } return _preciosCompetenciaSKUs; }
            set { if (!ReferenceEquals(_preciosCompetenciaSKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_preciosCompetenciaSKUs != null) _preciosCompetenciaSKUs.CollectionChanged -= FixupPreciosCompetenciaSKUs; _preciosCompetenciaSKUs = value; if (_preciosCompetenciaSKUs != null) _preciosCompetenciaSKUs.CollectionChanged += FixupPreciosCompetenciaSKUs; OnNavigationPropertyChanged("PreciosCompetenciaSKUs"); } }
        }
        /// <summary>
        /// PrecioProveedor items link back through Moneda.
        /// </summary>
        private TrackableCollection<PrecioProveedor> _preciosProveedoresSKU;
        [DataMember] public TrackableCollection<PrecioProveedor> PreciosProveedoresSKU
        {
            get { if (_preciosProveedoresSKU == null) { _preciosProveedoresSKU = new TrackableCollection<PrecioProveedor>(); _preciosProveedoresSKU.CollectionChanged += FixupPreciosProveedoresSKU; } return _preciosProveedoresSKU; }
            set { if (!ReferenceEquals(_preciosProveedoresSKU, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_preciosProveedoresSKU != null) _preciosProveedoresSKU.CollectionChanged -= FixupPreciosProveedoresSKU; _preciosProveedoresSKU = value; if (_preciosProveedoresSKU != null) _preciosProveedoresSKU.CollectionChanged += FixupPreciosProveedoresSKU; OnNavigationPropertyChanged("PreciosProveedoresSKU"); } }
        }
        /// <summary>
        /// PrestamoMercaderia items link back through Moneda.
        /// </summary>
        private TrackableCollection<PrestamoMercaderia> _prestamo_Mercaderia;
        [DataMember] public TrackableCollection<PrestamoMercaderia> Prestamo_Mercaderia
        {
            get { if (_prestamo_Mercaderia == null) { _prestamo_Mercaderia = new TrackableCollection<PrestamoMercaderia>(); _prestamo_Mercaderia.CollectionChanged += FixupPrestamo_Mercaderia; } return _prestamo_Mercaderia; }
            set { if (!ReferenceEquals(_prestamo_Mercaderia, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_prestamo_Mercaderia != null) _prestamo_Mercaderia.CollectionChanged -= FixupPrestamo_Mercaderia; _prestamo_Mercaderia = value; if (_prestamo_Mercaderia != null) _prestamo_Mercaderia.CollectionChanged += FixupPrestamo_Mercaderia; OnNavigationPropertyChanged("Prestamo_Mercaderia"); } }
        }
        /// <summary>
        /// ReciboMedioPago items link back through Moneda.
        /// </summary>
        private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago;
        [DataMember] public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago
        {
            get { if (_recibo_Medio_Pago == null) { _recibo_Medio_Pago = new TrackableCollection<ReciboMedioPago>(); _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago; } return _recibo_Medio_Pago; }
            set { if (!ReferenceEquals(_recibo_Medio_Pago, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibo_Medio_Pago != null) _recibo_Medio_Pago.CollectionChanged -= FixupRecibo_Medio_Pago; _recibo_Medio_Pago = value; if (_recibo_Medio_Pago != null) _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago; OnNavigationPropertyChanged("Recibo_Medio_Pago"); } }
        }
        /// <summary>
        /// SaldosCalculado items link back through Moneda.
        /// </summary>
        private TrackableCollection<SaldosCalculado> _sALDOS_CALCULADOS;
        [DataMember] public TrackableCollection<SaldosCalculado> SALDOS_CALCULADOS
        {
            get { if (_sALDOS_CALCULADOS == null) { _sALDOS_CALCULADOS = new TrackableCollection<SaldosCalculado>(); _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; } return _sALDOS_CALCULADOS; }
            set { if (!ReferenceEquals(_sALDOS_CALCULADOS, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged -= FixupSALDOS_CALCULADOS; _sALDOS_CALCULADOS = value; if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; OnNavigationPropertyChanged("SALDOS_CALCULADOS"); } }
        }
        /// <summary>
        /// The property name differs from its element type: it holds ConfiguracionMenuPOS items,
        /// and additions and removals are logged under the name TiposDocumentosUsuarios.
        /// </summary>
        private TrackableCollection<ConfiguracionMenuPOS> _tiposDocumentosUsuarios;
        [DataMember] public TrackableCollection<ConfiguracionMenuPOS> TiposDocumentosUsuarios
        {
            get { if (_tiposDocumentosUsuarios == null) { _tiposDocumentosUsuarios = new TrackableCollection<ConfiguracionMenuPOS>(); _tiposDocumentosUsuarios.CollectionChanged += FixupTiposDocumentosUsuarios; } return _tiposDocumentosUsuarios; }
            set { if (!ReferenceEquals(_tiposDocumentosUsuarios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposDocumentosUsuarios != null) _tiposDocumentosUsuarios.CollectionChanged -= FixupTiposDocumentosUsuarios; _tiposDocumentosUsuarios = value; if (_tiposDocumentosUsuarios != null) _tiposDocumentosUsuarios.CollectionChanged += FixupTiposDocumentosUsuarios; OnNavigationPropertyChanged("TiposDocumentosUsuarios"); } }
        }
        /// <summary>
        /// TipoMedioPagoEmpresa items link back through Moneda.
        /// </summary>
        private TrackableCollection<TipoMedioPagoEmpresa> _tiposMediosPagoEmpresa;
        [DataMember] public TrackableCollection<TipoMedioPagoEmpresa> TiposMediosPagoEmpresa
        {
            get { if (_tiposMediosPagoEmpresa == null) { _tiposMediosPagoEmpresa = new TrackableCollection<TipoMedioPagoEmpresa>(); _tiposMediosPagoEmpresa.CollectionChanged += FixupTiposMediosPagoEmpresa; } return _tiposMediosPagoEmpresa; }
            set { if (!ReferenceEquals(_tiposMediosPagoEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMediosPagoEmpresa != null) _tiposMediosPagoEmpresa.CollectionChanged -= FixupTiposMediosPagoEmpresa; _tiposMediosPagoEmpresa = value; if (_tiposMediosPagoEmpresa != null) _tiposMediosPagoEmpresa.CollectionChanged += FixupTiposMediosPagoEmpresa; OnNavigationPropertyChanged("TiposMediosPagoEmpresa"); } }
        }
        /// <summary>
        /// TipoMovimientoCajaEmpresa items link back through Moneda.
        /// </summary>
        private TrackableCollection<TipoMovimientoCajaEmpresa> _tiposMovimientosCajaEmpresa;
        [DataMember] public TrackableCollection<TipoMovimientoCajaEmpresa> TiposMovimientosCajaEmpresa
        {
            get { if (_tiposMovimientosCajaEmpresa == null) { _tiposMovimientosCajaEmpresa = new TrackableCollection<TipoMovimientoCajaEmpresa>(); _tiposMovimientosCajaEmpresa.CollectionChanged += FixupTiposMovimientosCajaEmpresa; } return _tiposMovimientosCajaEmpresa; }
            set { if (!ReferenceEquals(_tiposMovimientosCajaEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMovimientosCajaEmpresa != null) _tiposMovimientosCajaEmpresa.CollectionChanged -= FixupTiposMovimientosCajaEmpresa; _tiposMovimientosCajaEmpresa = value; if (_tiposMovimientosCajaEmpresa != null) _tiposMovimientosCajaEmpresa.CollectionChanged += FixupTiposMovimientosCajaEmpresa; OnNavigationPropertyChanged("TiposMovimientosCajaEmpresa"); } }
        }
        /// <summary>
        /// A typed view over tTipoRedondeo with no field of its own. Setting it writes the int
        /// through the tracked setter, where change recording and the Modified state happen. The
        /// cast does not check the value, so an int without a matching enum member comes back as an
        /// undefined TipoRedondeo value.
        /// </summary>
        public TipoRedondeo TipoRedondeo { get { return (TipoRedondeo)tTipoRedondeo; } set { tTipoRedondeo = (int)value; } }

        #region ChangeTracking
        /// <summary>
        /// PropertyChanged exists only through the interface, so subscribers must go through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Without the Deleted check, editing a deleted currency would turn it back into
            // Modified. Without the Added check, an insert would become an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Collection changes only notify. Their bookkeeping is done by the
        /// Record*CollectionProperties calls in the Fixup handlers.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read, so the tracker exists before any setter calls
            // RecordOriginalValue on a new currency.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Swapping trackers moves the state subscription as well, so a discarded tracker can
            // no longer clear this currency's collections.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// While this is true, every Fixup handler returns at once. The collections filled by the
        /// serializer then neither rewrite the children's back-references nor log additions.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Clears the flag and enables tracking once all members are set, so only changes made
        /// afterwards are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Runs when the tracker moves to Deleted and empties all twenty-one collections. Each
        /// Clear goes through its getter, so a collection that was never read is first created
        /// empty and then cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Conf_Contable_Empresa_Gen.Clear(); Conf_Contable_Vale.Clear(); ConfiguracionesContablesTarjetaCredito.Clear(); Costo_SKU.Clear(); CostosSKUs.Clear(); Documentos.Clear(); FondosFijos.Clear(); ImpuestosEmpresa.Clear(); ListasPrecios.Clear(); MOVIMIENTO_FIDELIZACION.Clear(); MonedasCotizaciones.Clear(); MovimientosCaja.Clear(); POSs.Clear(); PreciosCompetenciaSKUs.Clear(); PreciosProveedoresSKU.Clear(); Prestamo_Mercaderia.Clear(); Recibo_Medio_Pago.Clear(); SALDOS_CALCULADOS.Clear(); TiposDocumentosUsuarios.Clear(); TiposMediosPagoEmpresa.Clear(); TiposMovimientosCajaEmpresa.Clear(); }
        private void FixupConf_Contable_Empresa_Gen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item gets this currency as its back-reference. With tracking on, an item
            // not yet tracked starts tracking first, and then the addition is logged under the
            // collection's property name.
            if (e.NewItems != null) foreach (ConfContableEmpresaGen item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Empresa_Gen", item); } }
            // A removed item loses its reference only if it still points here. Example: a
            // configuration moved from currency A to B is already on B when A's removal arrives,
            // so A leaves it alone. The removal is logged with tracking on either way.
            if (e.OldItems != null) foreach (ConfContableEmpresaGen item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Empresa_Gen", item); }
        }
        private void FixupConf_Contable_Vale(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The deserialization check comes first in every handler, before NewItems or OldItems
            // are read.
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ConfiguracionContableVale item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale", item); } }
            if (e.OldItems != null) foreach (ConfiguracionContableVale item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale", item); }
        }
        private void FixupConfiguracionesContablesTarjetaCredito(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Adds and removals are handled separately, and either list may be null. An event with
            // only NewItems skips the removal loop entirely.
            if (e.NewItems != null) foreach (ConfiguracionContableTarjetaCredito item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesContablesTarjetaCredito", item); } }
            if (e.OldItems != null) foreach (ConfiguracionContableTarjetaCredito item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesContablesTarjetaCredito", item); }
        }
        private void FixupCosto_SKU(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Costo_SKU's handler writes UltimaCompraMoneda on add, and on removal clears it only
            // when it still refers to this currency.
            if (e.NewItems != null) foreach (Costo item in e.NewItems) { item.UltimaCompraMoneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Costo_SKU", item); } }
            if (e.OldItems != null) foreach (Costo item in e.OldItems) { if (ReferenceEquals(item.UltimaCompraMoneda, this)) item.UltimaCompraMoneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Costo_SKU", item); }
        }
        private void FixupCostosSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // CostosSKUs works through Costo.Moneda instead, so the two Costo handlers touch
            // different references on the same item.
            if (e.NewItems != null) foreach (Costo item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CostosSKUs", item); } }
            if (e.OldItems != null) foreach (Costo item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CostosSKUs", item); }
        }
        private void FixupDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Starting tracking on an added document before recording the addition means the
            // document's own later edits are captured too.
            if (e.NewItems != null) foreach (Documento item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Documentos", item); } }
            if (e.OldItems != null) foreach (Documento item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Documentos", item); }
        }
        private void FixupFondosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // When an event carries both NewItems and OldItems, new items are wired first and old
            // ones released after. Replacing fund X with Y at one index sets Y.Moneda to this
            // currency, then clears X.Moneda if it still points here.
            if (e.NewItems != null) foreach (CajaFondoFijo item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("FondosFijos", item); } }
            if (e.OldItems != null) foreach (CajaFondoFijo item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("FondosFijos", item); }
        }
        private void FixupImpuestosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Items that already track their changes are not restarted. Only the collection
            // addition is recorded for them.
            if (e.NewItems != null) foreach (ImpuestoEmpresa item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ImpuestosEmpresa", item); } }
            if (e.OldItems != null) foreach (ImpuestoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ImpuestosEmpresa", item); }
        }
        private void FixupListasPrecios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Adding a price list here sets its Moneda, so a list moved from another currency now
            // points to this one. The removal on the other currency then finds a different
            // reference and leaves it.
            if (e.NewItems != null) foreach (ListaPrecio item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ListasPrecios", item); } }
            if (e.OldItems != null) foreach (ListaPrecio item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ListasPrecios", item); }
        }
        private void FixupMOVIMIENTO_FIDELIZACION(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Logged under MOVIMIENTO_FIDELIZACION, the exact property name, as every handler uses
            // its own property's name.
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION", item); }
        }
        private void FixupMonedasCotizaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // With tracking off, rates added here still get their Moneda set, but nothing is
            // recorded and no rate starts tracking.
            if (e.NewItems != null) foreach (MonedaCotizacion item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MonedasCotizaciones", item); } }
            if (e.OldItems != null) foreach (MonedaCotizacion item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MonedasCotizaciones", item); }
        }
        private void FixupMovimientosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same wiring for cash movements: set Moneda on add, clear it on removal only if
            // unchanged.
            if (e.NewItems != null) foreach (MovimientoCaja item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosCaja", item); } }
            if (e.OldItems != null) foreach (MovimientoCaja item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosCaja", item); }
        }
        private void FixupPOSs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // POS items use MonedaFacturacionDefault on both sides of the handler: set on add, and
            // cleared on removal only when still equal to this currency.
            if (e.NewItems != null) foreach (POS item in e.NewItems) { item.MonedaFacturacionDefault = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("POSs", item); } }
            if (e.OldItems != null) foreach (POS item in e.OldItems) { if (ReferenceEquals(item.MonedaFacturacionDefault, this)) item.MonedaFacturacionDefault = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("POSs", item); }
        }
        private void FixupPreciosCompetenciaSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Competitor price items take Moneda on add. The removal check uses ReferenceEquals,
            // so only this exact instance counts, not an equal-by-ID copy.
            if (e.NewItems != null) foreach (PrecioCompetencia item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PreciosCompetenciaSKUs", item); } }
            if (e.OldItems != null) foreach (PrecioCompetencia item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PreciosCompetenciaSKUs", item); }
        }
        private void FixupPreciosProveedoresSKU(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Supplier price items follow the same add-then-track order as the other handlers.
            if (e.NewItems != null) foreach (PrecioProveedor item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PreciosProveedoresSKU", item); } }
            if (e.OldItems != null) foreach (PrecioProveedor item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PreciosProveedoresSKU", item); }
        }
        private void FixupPrestamo_Mercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // PrestamoMercaderia additions and removals are logged under Prestamo_Mercaderia.
            if (e.NewItems != null) foreach (PrestamoMercaderia item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Prestamo_Mercaderia", item); } }
            if (e.OldItems != null) foreach (PrestamoMercaderia item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Prestamo_Mercaderia", item); }
        }
        private void FixupRecibo_Medio_Pago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // ReciboMedioPago items take this currency on add. A removal from a tracked currency
            // is logged even if the item had already moved elsewhere.
            if (e.NewItems != null) foreach (ReciboMedioPago item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago", item); } }
            if (e.OldItems != null) foreach (ReciboMedioPago item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item); }
        }
        private void FixupSALDOS_CALCULADOS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // SaldosCalculado items are wired the same way, logged under SALDOS_CALCULADOS.
            if (e.NewItems != null) foreach (SaldosCalculado item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SALDOS_CALCULADOS", item); } }
            if (e.OldItems != null) foreach (SaldosCalculado item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SALDOS_CALCULADOS", item); }
        }
        private void FixupTiposDocumentosUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // The logged string matches the property name TiposDocumentosUsuarios, not the
            // ConfiguracionMenuPOS element type.
            if (e.NewItems != null) foreach (ConfiguracionMenuPOS item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentosUsuarios", item); } }
            if (e.OldItems != null) foreach (ConfiguracionMenuPOS item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentosUsuarios", item); }
        }
        private void FixupTiposMediosPagoEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // TipoMedioPagoEmpresa items take Moneda on add and lose it on removal only when it
            // still refers here.
            if (e.NewItems != null) foreach (TipoMedioPagoEmpresa item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMediosPagoEmpresa", item); } }
            if (e.OldItems != null) foreach (TipoMedioPagoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMediosPagoEmpresa", item); }
        }
        private void FixupTiposMovimientosCajaEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // The last handler mirrors the rest for TipoMovimientoCajaEmpresa, logged under
            // TiposMovimientosCajaEmpresa.
            if (e.NewItems != null) foreach (TipoMovimientoCajaEmpresa item in e.NewItems) { item.Moneda = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientosCajaEmpresa", item); } }
            if (e.OldItems != null) foreach (TipoMovimientoCajaEmpresa item in e.OldItems) { if (ReferenceEquals(item.Moneda, this)) item.Moneda = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientosCajaEmpresa", item); }
        }
        #endregion

        /// <summary>
        /// Validate checks nothing, and GetUniqueKeyProperties reports no unique constraints for
        /// currencies.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality goes through the IsEntityEqual extension, while hashing below depends only on
        /// the ID.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        /// <summary>
        /// Each call wraps this currency in a new EntityID&lt;Moneda&gt;.
        /// </summary>
        public EntityID<Moneda> GetRefEntityID() { return new EntityID<Moneda>(this); }
    }
}
