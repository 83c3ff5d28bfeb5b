/*
 * Represents one company row as a self-tracking entity serialized through DataContract, with
 * scalar columns, foreign-key ids each paired with a reference navigation, and many child
 * collections. Scalar setters record the old value on the shared ChangeTracker and raise
 * PropertyChanged, and a scalar change also moves the state to Modified. Assigning a reference or
 * editing a collection runs a Fixup method. That method writes the matching id, updates the link
 * on the other object, keeps original values and collection edits on the tracker, and starts
 * tracking on attached entities. Fixups return early while IsDeserializing is set, and
 * OnDeserializedMethod then turns tracking on.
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
    [KnownType(typeof(ConfiguracionContableEmpresa))]
    [KnownType(typeof(ConfiguracionCodBarras))]
    [KnownType(typeof(ConfiguracionContableTarjetaCredito))]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(GrupoComercial))]
    [KnownType(typeof(PromocionesGrupo))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(Impuesto))]
    [KnownType(typeof(ImpuestoEmpresa))]
    [KnownType(typeof(Liquidacion))]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(MovimientoFidelizacion))]
    [KnownType(typeof(Mailing))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(SaldosCalculado))]
    [KnownType(typeof(SistemaExterno))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TarjetaFidelizacion))]
    [KnownType(typeof(TerminoPago))]
    [KnownType(typeof(TerminoPagoEmpresa))]
    [KnownType(typeof(TipoMedioPagoEmpresa))]
    [KnownType(typeof(TipoMovimientoCajaEmpresa))]
    [KnownType(typeof(IndiceValor))]
    [KnownType(typeof(VariableNegocio))]
    public partial class Empresa : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDEmpresa; } }
        /// <summary>
        /// Both the static and the instance form return "IDEmpresa", the name of the backing key
        /// property rather than "ID", so the name reported with or without an instance is the same.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDEmpresa"; } }
        public string IDPropertyName { get { return "IDEmpresa"; } }
        /// <summary>
        /// The key is the single property IDEmpresa, and both forms answer true so the static and
        /// instance answers never disagree.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Holds 0 on a new entity. GetHashCode treats 0 and negative values as having no stored
        /// key and falls back to the reference hash.
        /// </summary>
        private long _iDEmpresa;
        /// <summary>
        /// The key may be written freely while tracking is off or the entity is Added. Once tracked
        /// in any other state, a different value throws InvalidOperationException, and an equal
        /// value returns before the check. Unlike other scalars, no original value is recorded.
        /// OnPropertyChanged still runs, so with tracking off an Unchanged entity becomes Modified.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private string _codigoValidacionTC;
        /// <summary>
        /// Scalar setters share one pattern: skip an equal value, hand the old value to
        /// RecordOriginalValue before overwriting, then call OnPropertyChanged. Strings compare by
        /// value, so assigning "ABC" over an existing "ABC" records nothing, raises no event and
        /// leaves the state as it was.
        /// </summary>
        [DataMember] public string CodigoValidacionTC { get { return _codigoValidacionTC; } set { if (_codigoValidacionTC != value) { ChangeTracker.RecordOriginalValue("CodigoValidacionTC", _codigoValidacionTC); _codigoValidacionTC = value; OnPropertyChanged("CodigoValidacionTC"); } } }
        private long? _iDImpuestoIVA;
        /// <summary>
        /// Foreign-key setters with a paired navigation also drop that navigation when it points at
        /// a different row, except during deserialization, when members arrive in any order. Trace
        /// with ImpuestoIVA at IDImpuesto 5 and IDImpuestoIVA set to 7: the old 5 is recorded and
        /// ImpuestoIVA is set to null. Its fixup unlinks this company and sets IDImpuestoIVA to
        /// null through this same setter, and the outer call then stores 7. Setting 5 while the
        /// linked tax already has 5 leaves the navigation in place.
        /// </summary>
        [DataMember] public long? IDImpuestoIVA { get { return _iDImpuestoIVA; } set { if (_iDImpuestoIVA != value) { ChangeTracker.RecordOriginalValue("IDImpuestoIVA", _iDImpuestoIVA); if (!IsDeserializing && ImpuestoIVA != null && ImpuestoIVA.IDImpuesto != value) ImpuestoIVA = null; _iDImpuestoIVA = value; OnPropertyChanged("IDImpuestoIVA"); } } }
        private long? _iDMonedaLocal;
        /// <summary>
        /// A nullable id with no navigation in this class, so a change only records, stores and
        /// notifies. Moving between null and a number counts as a change.
        /// </summary>
        [DataMember] public long? IDMonedaLocal { get { return _iDMonedaLocal; } set { if (_iDMonedaLocal != value) { ChangeTracker.RecordOriginalValue("IDMonedaLocal", _iDMonedaLocal); _iDMonedaLocal = value; OnPropertyChanged("IDMonedaLocal"); } } }
        private long _iDPais;
        /// <summary>
        /// A non-nullable id with no paired navigation. A new entity holds 0 until it is assigned.
        /// </summary>
        [DataMember] public long IDPais { get { return _iDPais; } set { if (_iDPais != value) { ChangeTracker.RecordOriginalValue("IDPais", _iDPais); _iDPais = value; OnPropertyChanged("IDPais"); } } }
        private long? _implGadgetCotizaciones;
        /// <summary>
        /// A nullable value on the plain scalar pattern. Switching between null and a number marks
        /// an Unchanged entity Modified, and re-assigning the same number does nothing.
        /// </summary>
        [DataMember] public long? ImplGadgetCotizaciones { get { return _implGadgetCotizaciones; } set { if (_implGadgetCotizaciones != value) { ChangeTracker.RecordOriginalValue("ImplGadgetCotizaciones", _implGadgetCotizaciones); _implGadgetCotizaciones = value; OnPropertyChanged("ImplGadgetCotizaciones"); } } }
        private string _nombre;
        /// <summary>
        /// Null and the empty string compare as different, so replacing one with the other is
        /// recorded as a change and notified.
        /// </summary>
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private string _nroRegImpositivo;
        /// <summary>
        /// No length or format rule is applied here; any string, null included, is stored as given.
        /// </summary>
        [DataMember] public string NroRegImpositivo { get { return _nroRegImpositivo; } set { if (_nroRegImpositivo != value) { ChangeTracker.RecordOriginalValue("NroRegImpositivo", _nroRegImpositivo); _nroRegImpositivo = value; OnPropertyChanged("NroRegImpositivo"); } } }
        private string _razonSocial;
        [DataMember] public string RazonSocial { get { return _razonSocial; } set { if (_razonSocial != value) { ChangeTracker.RecordOriginalValue("RazonSocial", _razonSocial); _razonSocial = value; OnPropertyChanged("RazonSocial"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The audit columns required by ISTAuditableEntity use the ordinary scalar setter, and
        /// this class never assigns them itself.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// A non-nullable DateTime, so a new entity carries DateTime.MinValue until set. DateTime
        /// equality compares ticks only, so a value with equal ticks but a different Kind is
        /// treated as unchanged and not recorded.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// Nullable here while UsrCreacion is not, so an entity that was never modified can keep
        /// both modification fields null.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDConfiguracionContable;
        /// <summary>
        /// Paired with ConfiguracionContable, whose IDEmpresa is the number compared here, and
        /// assigning any other number drops that navigation. FixupConfiguracionContable writes this
        /// id from that same IDEmpresa, so both paths leave the two sides agreeing.
        /// </summary>
        [DataMember] public long IDConfiguracionContable { get { return _iDConfiguracionContable; } set { if (_iDConfiguracionContable != value) { ChangeTracker.RecordOriginalValue("IDConfiguracionContable", _iDConfiguracionContable); if (!IsDeserializing && ConfiguracionContable != null && ConfiguracionContable.IDEmpresa != value) ConfiguracionContable = null; _iDConfiguracionContable = value; OnPropertyChanged("IDConfiguracionContable"); } } }
        private long? _iDGrupoComercial;
        /// <summary>
        /// The nullable key for GrupoComercial. Assigning null while a group with a non-null
        /// IDGrupoComercial is linked clears the link, because the two no longer match.
        /// </summary>
        [DataMember] public long? IDGrupoComercial { get { return _iDGrupoComercial; } set { if (_iDGrupoComercial != value) { ChangeTracker.RecordOriginalValue("IDGrupoComercial", _iDGrupoComercial); if (!IsDeserializing && GrupoComercial != null && GrupoComercial.IDGrupoComercial != value) GrupoComercial = null; _iDGrupoComercial = value; OnPropertyChanged("IDGrupoComercial"); } } }
        private long _iDImagen;
        /// <summary>
        /// The non-nullable key for Imagen. FixupImagen writes it only when an image is assigned,
        /// so removing the image leaves the last number in place; for example, 12 stays 12 after
        /// Imagen is set to null.
        /// </summary>
        [DataMember] public long IDImagen { get { return _iDImagen; } set { if (_iDImagen != value) { ChangeTracker.RecordOriginalValue("IDImagen", _iDImagen); if (!IsDeserializing && Imagen != null && Imagen.IDImagen != value) Imagen = null; _iDImagen = value; OnPropertyChanged("IDImagen"); } } }
        private long _iDListaPrecioValuacionSaldos;
        /// <summary>
        /// Compared against the list's IDListaPrecio. Clearing ListaPrecioValuacionSaldos keeps the
        /// old number here, because this id cannot be null.
        /// </summary>
        [DataMember] public long IDListaPrecioValuacionSaldos { get { return _iDListaPrecioValuacionSaldos; } set { if (_iDListaPrecioValuacionSaldos != value) { ChangeTracker.RecordOriginalValue("IDListaPrecioValuacionSaldos", _iDListaPrecioValuacionSaldos); if (!IsDeserializing && ListaPrecioValuacionSaldos != null && ListaPrecioValuacionSaldos.IDListaPrecio != value) ListaPrecioValuacionSaldos = null; _iDListaPrecioValuacionSaldos = value; OnPropertyChanged("IDListaPrecioValuacionSaldos"); } } }
        private long? _iDMoneda;
        /// <summary>
        /// The nullable key tied to Moneda, unlike IDMonedaLocal. FixupMoneda sets it to null when
        /// Moneda is cleared and to Moneda.IDMoneda when one is assigned.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long _iDTerminoPagoDefault;
        /// <summary>
        /// Compared with TerminoPagoDefault.IDTerminoPago. Like IDImagen, it is non-nullable and
        /// keeps its value when the navigation is removed.
        /// </summary>
        [DataMember] public long IDTerminoPagoDefault { get { return _iDTerminoPagoDefault; } set { if (_iDTerminoPagoDefault != value) { ChangeTracker.RecordOriginalValue("IDTerminoPagoDefault", _iDTerminoPagoDefault); if (!IsDeserializing && TerminoPagoDefault != null && TerminoPagoDefault.IDTerminoPago != value) TerminoPagoDefault = null; _iDTerminoPagoDefault = value; OnPropertyChanged("IDTerminoPagoDefault"); } } }
        private TrackableCollection<ConfContableEmpresaGen> _conf_Contable_Empresa_Gen;
        /// <summary>
        /// The child collections all share this shape: created on first read with their fixup
        /// handler attached, and replaceable only under the rules in the setter.
        /// </summary>
        [DataMember] public TrackableCollection<ConfContableEmpresaGen> Conf_Contable_Empresa_Gen
        {
            // Because of lazy creation, reading the property never returns null. Subscribing at
            // creation means every item added afterwards passes through
            // FixupConf_Contable_Empresa_Gen.
            get { if (_conf_Contable_Empresa_Gen == null) { _conf_Contable_Empresa_Gen = new TrackableCollection<ConfContableEmpresaGen>(); _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen; } return _conf_Contable_Empresa_Gen; }
            // Replacing the whole collection throws while tracking is on, unless ManualPropertySet
            // is true. The handler moves from the old instance to the new one, so edits to a
            // dropped collection no longer reach this entity. Items already in the new collection
            // get no fixup, because assigning it raises no CollectionChanged. Null is accepted,
            // and the getter builds an empty collection on the next read.
            set { if (!ReferenceEquals(_conf_Contable_Empresa_Gen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conf_Contable_Empresa_Gen != null) _conf_Contable_Empresa_Gen.CollectionChanged -= FixupConf_Contable_Empresa_Gen; _conf_Contable_Empresa_Gen = value; if (_conf_Contable_Empresa_Gen != null) _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen; OnNavigationPropertyChanged("Conf_Contable_Empresa_Gen"); } }
        }
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale;
        [DataMember] public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale
        {
            get { if (_conf_Contable_Vale == null) { _conf_Contable_Vale = new TrackableCollection<ConfiguracionContableVale>(); _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; } return _conf_Contable_Vale; }
            set { if (!ReferenceEquals(_conf_Contable_Vale, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged -= FixupConf_Contable_Vale; _conf_Contable_Vale = value; if (_conf_Contable_Vale != null) _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale; OnNavigationPropertyChanged("Conf_Contable_Vale"); } }
        }
        private ConfiguracionContableEmpresa _configuracionContable;
        /// <summary>
        /// The field is written first. Unless ManualPropertySet is true, FixupConfiguracionContable
        /// then receives the previous value and the change is announced without touching the
        /// tracker state. With ManualPropertySet on, only the field changes: no id update, no
        /// back-link and no event.
        /// </summary>
        [DataMember] public ConfiguracionContableEmpresa ConfiguracionContable { get { return _configuracionContable; } set { if (!ReferenceEquals(_configuracionContable, value)) { var previousValue = _configuracionContable; _configuracionContable = value; if (!ChangeTracker.ManualPropertySet) { FixupConfiguracionContable(previousValue); OnNavigationPropertyChanged("ConfiguracionContable"); } } } }
        private TrackableCollection<ConfiguracionCodBarras> _configuracionesCodigosBarras;
        [DataMember] public TrackableCollection<ConfiguracionCodBarras> ConfiguracionesCodigosBarras
        {
            get { if (_configuracionesCodigosBarras == null) { _configuracionesCodigosBarras = new TrackableCollection<ConfiguracionCodBarras>(); _configuracionesCodigosBarras.CollectionChanged += FixupConfiguracionesCodigosBarras; } return _configuracionesCodigosBarras; }
            set { if (!ReferenceEquals(_configuracionesCodigosBarras, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_configuracionesCodigosBarras != null) _configuracionesCodigosBarras.CollectionChanged -= FixupConfiguracionesCodigosBarras; _configuracionesCodigosBarras = value; if (_configuracionesCodigosBarras != null) _configuracionesCodigosBarras.CollectionChanged += FixupConfiguracionesCodigosBarras; OnNavigationPropertyChanged("ConfiguracionesCodigosBarras"); } }
        }
        private TrackableCollection<ConfiguracionContableTarjetaCredito> _configuracionesContablesTarjetaCredito;
        [DataMember] public TrackableCollection<ConfiguracionContableTarjetaCredito> ConfiguracionesContablesTarjetaCredito
        {
            get { if (_configuracionesContablesTarjetaCredito == null) { _configuracionesContablesTarjetaCredito = new TrackableCollection<ConfiguracionContableTarjetaCredito>(); _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito; } return _configuracionesContablesTarjetaCredito; }
            set { if (!ReferenceEquals(_configuracionesContablesTarjetaCredito, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_configuracionesContablesTarjetaCredito != null) _configuracionesContablesTarjetaCredito.CollectionChanged -= FixupConfiguracionesContablesTarjetaCredito; _configuracionesContablesTarjetaCredito = value; if (_configuracionesContablesTarjetaCredito != null) _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito; OnNavigationPropertyChanged("ConfiguracionesContablesTarjetaCredito"); } }
        }
        private TrackableCollection<CuentaContable> _cuenta_Contable;
        [DataMember] public TrackableCollection<CuentaContable> Cuenta_Contable
        {
            get { if (_cuenta_Contable == null) { _cuenta_Contable = new TrackableCollection<CuentaContable>(); _cuenta_Contable.CollectionChanged += FixupCuenta_Contable; } return _cuenta_Contable; }
            set { if (!ReferenceEquals(_cuenta_Contable, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cuenta_Contable != null) _cuenta_Contable.CollectionChanged -= FixupCuenta_Contable; _cuenta_Contable = value; if (_cuenta_Contable != null) _cuenta_Contable.CollectionChanged += FixupCuenta_Contable; OnNavigationPropertyChanged("Cuenta_Contable"); } }
        }
        private TrackableCollection<Documento> _documentos;
        [DataMember] public TrackableCollection<Documento> Documentos
        {
            get { if (_documentos == null) { _documentos = new TrackableCollection<Documento>(); _documentos.CollectionChanged += FixupDocumentos; } return _documentos; }
            set { if (!ReferenceEquals(_documentos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentos != null) _documentos.CollectionChanged -= FixupDocumentos; _documentos = value; if (_documentos != null) _documentos.CollectionChanged += FixupDocumentos; OnNavigationPropertyChanged("Documentos"); } }
        }
        private GrupoComercial _grupoComercial;
        /// <summary>
        /// The field holds the new group before FixupGrupoComercial writes IDGrupoComercial. The id
        /// setter therefore sees a matching group and keeps the navigation instead of clearing it.
        /// </summary>
        [DataMember] public GrupoComercial GrupoComercial { get { return _grupoComercial; } set { if (!ReferenceEquals(_grupoComercial, value)) { var previousValue = _grupoComercial; _grupoComercial = value; if (!ChangeTracker.ManualPropertySet) { FixupGrupoComercial(previousValue); OnNavigationPropertyChanged("GrupoComercial"); } } } }
        private TrackableCollection<PromocionesGrupo> _gruposPromociones;
        [DataMember] public TrackableCollection<PromocionesGrupo> GruposPromociones
        {
            get { if (_gruposPromociones == null) { _gruposPromociones = new TrackableCollection<PromocionesGrupo>(); _gruposPromociones.CollectionChanged += FixupGruposPromociones; } return _gruposPromociones; }
            set { if (!ReferenceEquals(_gruposPromociones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_gruposPromociones != null) _gruposPromociones.CollectionChanged -= FixupGruposPromociones; _gruposPromociones = value; if (_gruposPromociones != null) _gruposPromociones.CollectionChanged += FixupGruposPromociones; OnNavigationPropertyChanged("GruposPromociones"); } }
        }
        private Imagen _imagen;
        /// <summary>
        /// An image can be shared. Its Empresas collection lists the companies pointing to it, and
        /// FixupImagen moves this company between those collections when the reference changes.
        /// </summary>
        [DataMember] public Imagen Imagen { get { return _imagen; } set { if (!ReferenceEquals(_imagen, value)) { var previousValue = _imagen; _imagen = value; if (!ChangeTracker.ManualPropertySet) { FixupImagen(previousValue); OnNavigationPropertyChanged("Imagen"); } } } }
        private Impuesto _impuestoIVA;
        /// <summary>
        /// Linked like Imagen but through Impuesto.Empresas. The id written is IDImpuesto, into the
        /// nullable IDImpuestoIVA, so clearing the tax also nulls that id.
        /// </summary>
        [DataMember] public Impuesto ImpuestoIVA { get { return _impuestoIVA; } set { if (!ReferenceEquals(_impuestoIVA, value)) { var previousValue = _impuestoIVA; _impuestoIVA = value; if (!ChangeTracker.ManualPropertySet) { FixupImpuestoIVA(previousValue); OnNavigationPropertyChanged("ImpuestoIVA"); } } } }
        private TrackableCollection<ImpuestoEmpresa> _impuestosEmpresa;
        [DataMember] public TrackableCollection<ImpuestoEmpresa> ImpuestosEmpresa
        {
            get { if (_impuestosEmpresa == null) { _impuestosEmpresa = new TrackableCollection<ImpuestoEmpresa>(); _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa; } return _impuestosEmpresa; }
            set { if (!ReferenceEquals(_impuestosEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_impuestosEmpresa != null) _impuestosEmpresa.CollectionChanged -= FixupImpuestosEmpresa; _impuestosEmpresa = value; if (_impuestosEmpresa != null) _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa; OnNavigationPropertyChanged("ImpuestosEmpresa"); } }
        }
        private TrackableCollection<Liquidacion> _liquidaciones;
        [DataMember] public TrackableCollection<Liquidacion> Liquidaciones
        {
            get { if (_liquidaciones == null) { _liquidaciones = new TrackableCollection<Liquidacion>(); _liquidaciones.CollectionChanged += FixupLiquidaciones; } return _liquidaciones; }
            set { if (!ReferenceEquals(_liquidaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_liquidaciones != null) _liquidaciones.CollectionChanged -= FixupLiquidaciones; _liquidaciones = value; if (_liquidaciones != null) _liquidaciones.CollectionChanged += FixupLiquidaciones; OnNavigationPropertyChanged("Liquidaciones"); } }
        }
        private ListaPrecio _listaPrecioValuacionSaldos;
        /// <summary>
        /// The one ListaPrecio held by reference; its fixup uses the list's Empresas collection.
        /// Lista_Precio1 and Lista_Precio2 reach the same type through Empresa and Empresas1
        /// instead.
        /// </summary>
        [DataMember] public ListaPrecio ListaPrecioValuacionSaldos { get { return _listaPrecioValuacionSaldos; } set { if (!ReferenceEquals(_listaPrecioValuacionSaldos, value)) { var previousValue = _listaPrecioValuacionSaldos; _listaPrecioValuacionSaldos = value; if (!ChangeTracker.ManualPropertySet) { FixupListaPrecioValuacionSaldos(previousValue); OnNavigationPropertyChanged("ListaPrecioValuacionSaldos"); } } } }
        private TrackableCollection<ListaPrecio> _lista_Precio1;
        /// <summary>
        /// Lists added here get their Empresa reference set to this company, so each list in this
        /// collection has a single owner.
        /// </summary>
        [DataMember] public TrackableCollection<ListaPrecio> Lista_Precio1
        {
            get { if (_lista_Precio1 == null) { _lista_Precio1 = new TrackableCollection<ListaPrecio>(); _lista_Precio1.CollectionChanged += FixupLista_Precio1; } return _lista_Precio1; }
            set { if (!ReferenceEquals(_lista_Precio1, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_lista_Precio1 != null) _lista_Precio1.CollectionChanged -= FixupLista_Precio1; _lista_Precio1 = value; if (_lista_Precio1 != null) _lista_Precio1.CollectionChanged += FixupLista_Precio1; OnNavigationPropertyChanged("Lista_Precio1"); } }
        }
        private TrackableCollection<ListaPrecio> _lista_Precio2;
        /// <summary>
        /// Each list added here gets this company in its Empresas1 collection rather than a single
        /// reference, so a list can belong to several companies at once.
        /// </summary>
        [DataMember] public TrackableCollection<ListaPrecio> Lista_Precio2
        {
            get { if (_lista_Precio2 == null) { _lista_Precio2 = new TrackableCollection<ListaPrecio>(); _lista_Precio2.CollectionChanged += FixupLista_Precio2; } return _lista_Precio2; }
            set { if (!ReferenceEquals(_lista_Precio2, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_lista_Precio2 != null) _lista_Precio2.CollectionChanged -= FixupLista_Precio2; _lista_Precio2 = value; if (_lista_Precio2 != null) _lista_Precio2.CollectionChanged += FixupLista_Precio2; OnNavigationPropertyChanged("Lista_Precio2"); } }
        }
        private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION;
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION
        {
            get { if (_mOVIMIENTO_FIDELIZACION == null) { _mOVIMIENTO_FIDELIZACION = new TrackableCollection<MovimientoFidelizacion>(); _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; } return _mOVIMIENTO_FIDELIZACION; }
            set { if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION; _mOVIMIENTO_FIDELIZACION = value; if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION"); } }
        }
        private TrackableCollection<Mailing> _mailings;
        [DataMember] public TrackableCollection<Mailing> Mailings
        {
            get { if (_mailings == null) { _mailings = new TrackableCollection<Mailing>(); _mailings.CollectionChanged += FixupMailings; } return _mailings; }
            set { if (!ReferenceEquals(_mailings, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mailings != null) _mailings.CollectionChanged -= FixupMailings; _mailings = value; if (_mailings != null) _mailings.CollectionChanged += FixupMailings; OnNavigationPropertyChanged("Mailings"); } }
        }
        private Moneda _moneda;
        /// <summary>
        /// FixupMoneda writes only IDMoneda; no collection on the currency is updated when this
        /// reference changes.
        /// </summary>
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }
        private TrackableCollection<PlanPagos> _planesPagos;
        [DataMember] public TrackableCollection<PlanPagos> PlanesPagos
        {
            get { if (_planesPagos == null) { _planesPagos = new TrackableCollection<PlanPagos>(); _planesPagos.CollectionChanged += FixupPlanesPagos; } return _planesPagos; }
            set { if (!ReferenceEquals(_planesPagos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_planesPagos != null) _planesPagos.CollectionChanged -= FixupPlanesPagos; _planesPagos = value; if (_planesPagos != null) _planesPagos.CollectionChanged += FixupPlanesPagos; OnNavigationPropertyChanged("PlanesPagos"); } }
        }
        private TrackableCollection<ProductoEmpresa> _productosEmpresa;
        [DataMember] public TrackableCollection<ProductoEmpresa> ProductosEmpresa
        {
            get { if (_productosEmpresa == null) { _productosEmpresa = new TrackableCollection<ProductoEmpresa>(); _productosEmpresa.CollectionChanged += FixupProductosEmpresa; } return _productosEmpresa; }
            set { if (!ReferenceEquals(_productosEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_productosEmpresa != null) _productosEmpresa.CollectionChanged -= FixupProductosEmpresa; _productosEmpresa = value; if (_productosEmpresa != null) _productosEmpresa.CollectionChanged += FixupProductosEmpresa; OnNavigationPropertyChanged("ProductosEmpresa"); } }
        }
        private TrackableCollection<Proveedor> _proveedor;
        [DataMember] public TrackableCollection<Proveedor> Proveedor
        {
            get { if (_proveedor == null) { _proveedor = new TrackableCollection<Proveedor>(); _proveedor.CollectionChanged += FixupProveedor; } return _proveedor; }
            set { if (!ReferenceEquals(_proveedor, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_proveedor != null) _proveedor.CollectionChanged -= FixupProveedor; _proveedor = value; if (_proveedor != null) _proveedor.CollectionChanged += FixupProveedor; OnNavigationPropertyChanged("Proveedor"); } }
        }
        private TrackableCollection<SaldosCalculado> _sALDOS_CALCULADOS;
        [DataMember] public TrackableCollection<SaldosCalculado> SALDOS_CALCULADOS
        {
            get { if (_sALDOS_CALCULADOS == null) { _sALDOS_CALCULADOS = new TrackableCollection<SaldosCalculado>(); _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; } return _sALDOS_CALCULADOS; }
            set { if (!ReferenceEquals(_sALDOS_CALCULADOS, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged -= FixupSALDOS_CALCULADOS; _sALDOS_CALCULADOS = value; if (_sALDOS_CALCULADOS != null) _sALDOS_CALCULADOS.CollectionChanged += FixupSALDOS_CALCULADOS; OnNavigationPropertyChanged("SALDOS_CALCULADOS"); } }
        }
        private TrackableCollection<SistemaExterno> _sistemasExternos;
        [DataMember] public TrackableCollection<SistemaExterno> SistemasExternos
        {
            get { if (_sistemasExternos == null) { _sistemasExternos = new TrackableCollection<SistemaExterno>(); _sistemasExternos.CollectionChanged += FixupSistemasExternos; } return _sistemasExternos; }
            set { if (!ReferenceEquals(_sistemasExternos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sistemasExternos != null) _sistemasExternos.CollectionChanged -= FixupSistemasExternos; _sistemasExternos = value; if (_sistemasExternos != null) _sistemasExternos.CollectionChanged += FixupSistemasExternos; OnNavigationPropertyChanged("SistemasExternos"); } }
        }
        private TrackableCollection<Sucursal> _sucursales;
        /// <summary>
        /// Adding or removing a Sucursal here changes only this company's tracker entries; this
        /// class does not modify the branch object.
        /// </summary>
        [DataMember] public TrackableCollection<Sucursal> Sucursales
        {
            get { if (_sucursales == null) { _sucursales = new TrackableCollection<Sucursal>(); _sucursales.CollectionChanged += FixupSucursales; } return _sucursales; }
            set { if (!ReferenceEquals(_sucursales, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sucursales != null) _sucursales.CollectionChanged -= FixupSucursales; _sucursales = value; if (_sucursales != null) _sucursales.CollectionChanged += FixupSucursales; OnNavigationPropertyChanged("Sucursales"); } }
        }
        private TrackableCollection<TarjetaFidelizacion> _tarjetasFidelizacion;
        [DataMember] public TrackableCollection<TarjetaFidelizacion> TarjetasFidelizacion
        {
            get { if (_tarjetasFidelizacion == null) { _tarjetasFidelizacion = new TrackableCollection<TarjetaFidelizacion>(); _tarjetasFidelizacion.CollectionChanged += FixupTarjetasFidelizacion; } return _tarjetasFidelizacion; }
            set { if (!ReferenceEquals(_tarjetasFidelizacion, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tarjetasFidelizacion != null) _tarjetasFidelizacion.CollectionChanged -= FixupTarjetasFidelizacion; _tarjetasFidelizacion = value; if (_tarjetasFidelizacion != null) _tarjetasFidelizacion.CollectionChanged += FixupTarjetasFidelizacion; OnNavigationPropertyChanged("TarjetasFidelizacion"); } }
        }
        private TerminoPago _terminoPagoDefault;
        /// <summary>
        /// A payment term can be the default of several companies, listed in its EmpresasDefault
        /// collection. TerminosPagos below holds TerminoPagoEmpresa rows instead.
        /// </summary>
        [DataMember] public TerminoPago TerminoPagoDefault { get { return _terminoPagoDefault; } set { if (!ReferenceEquals(_terminoPagoDefault, value)) { var previousValue = _terminoPagoDefault; _terminoPagoDefault = value; if (!ChangeTracker.ManualPropertySet) { FixupTerminoPagoDefault(previousValue); OnNavigationPropertyChanged("TerminoPagoDefault"); } } } }
        private TrackableCollection<TerminoPagoEmpresa> _terminosPagos;
        [DataMember] public TrackableCollection<TerminoPagoEmpresa> TerminosPagos
        {
            get { if (_terminosPagos == null) { _terminosPagos = new TrackableCollection<TerminoPagoEmpresa>(); _terminosPagos.CollectionChanged += FixupTerminosPagos; } return _terminosPagos; }
            set { if (!ReferenceEquals(_terminosPagos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_terminosPagos != null) _terminosPagos.CollectionChanged -= FixupTerminosPagos; _terminosPagos = value; if (_terminosPagos != null) _terminosPagos.CollectionChanged += FixupTerminosPagos; OnNavigationPropertyChanged("TerminosPagos"); } }
        }
        private TrackableCollection<TipoMedioPagoEmpresa> _tiposMedioPagoEmpresa;
        [DataMember] public TrackableCollection<TipoMedioPagoEmpresa> TiposMedioPagoEmpresa
        {
            get { if (_tiposMedioPagoEmpresa == null) { _tiposMedioPagoEmpresa = new TrackableCollection<TipoMedioPagoEmpresa>(); _tiposMedioPagoEmpresa.CollectionChanged += FixupTiposMedioPagoEmpresa; } return _tiposMedioPagoEmpresa; }
            set { if (!ReferenceEquals(_tiposMedioPagoEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMedioPagoEmpresa != null) _tiposMedioPagoEmpresa.CollectionChanged -= FixupTiposMedioPagoEmpresa; _tiposMedioPagoEmpresa = value; if (_tiposMedioPagoEmpresa != null) _tiposMedioPagoEmpresa.CollectionChanged += FixupTiposMedioPagoEmpresa; OnNavigationPropertyChanged("TiposMedioPagoEmpresa"); } }
        }
        private TrackableCollection<TipoMovimientoCajaEmpresa> _tiposMovimientoCajaEmpresa;
        [DataMember] public TrackableCollection<TipoMovimientoCajaEmpresa> TiposMovimientoCajaEmpresa
        {
            get { if (_tiposMovimientoCajaEmpresa == null) { _tiposMovimientoCajaEmpresa = new TrackableCollection<TipoMovimientoCajaEmpresa>(); _tiposMovimientoCajaEmpresa.CollectionChanged += FixupTiposMovimientoCajaEmpresa; } return _tiposMovimientoCajaEmpresa; }
            set { if (!ReferenceEquals(_tiposMovimientoCajaEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMovimientoCajaEmpresa != null) _tiposMovimientoCajaEmpresa.CollectionChanged -= FixupTiposMovimientoCajaEmpresa; _tiposMovimientoCajaEmpresa = value; if (_tiposMovimientoCajaEmpresa != null) _tiposMovimientoCajaEmpresa.CollectionChanged += FixupTiposMovimientoCajaEmpresa; OnNavigationPropertyChanged("TiposMovimientoCajaEmpresa"); } }
        }
        private TrackableCollection<IndiceValor> _valoresIndice;
        [DataMember] public TrackableCollection<IndiceValor> ValoresIndice
        {
            get { if (_valoresIndice == null) { _valoresIndice = new TrackableCollection<IndiceValor>(); _valoresIndice.CollectionChanged += FixupValoresIndice; } return _valoresIndice; }
            set { if (!ReferenceEquals(_valoresIndice, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_valoresIndice != null) _valoresIndice.CollectionChanged -= FixupValoresIndice; _valoresIndice = value; if (_valoresIndice != null) _valoresIndice.CollectionChanged += FixupValoresIndice; OnNavigationPropertyChanged("ValoresIndice"); } }
        }
        private TrackableCollection<VariableNegocio> _variablesNegocio;
        [DataMember] public TrackableCollection<VariableNegocio> VariablesNegocio
        {
            get { if (_variablesNegocio == null) { _variablesNegocio = new TrackableCollection<VariableNegocio>(); _variablesNegocio.CollectionChanged += FixupVariablesNegocio; } return _variablesNegocio; }
            set { if (!ReferenceEquals(_variablesNegocio, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_variablesNegocio != null) _variablesNegocio.CollectionChanged -= FixupVariablesNegocio; _variablesNegocio = value; if (_variablesNegocio != null) _variablesNegocio.CollectionChanged += FixupVariablesNegocio; OnNavigationPropertyChanged("VariablesNegocio"); } }
        }

        private long? _iDDireccion;
        /// <summary>
        /// The nullable key for Direccion. It is cleared together with the navigation, the same way
        /// IDMoneda is.
        /// </summary>
        [DataMember] public long? IDDireccion { get { return _iDDireccion; } set { if (_iDDireccion != value) { ChangeTracker.RecordOriginalValue("IDDireccion", _iDDireccion); if (!IsDeserializing && Direccion != null && Direccion.IDDireccion != value) Direccion = null; _iDDireccion = value; OnPropertyChanged("IDDireccion"); } } }
        private Direccion _direccion;
        /// <summary>
        /// FixupDireccion writes IDDireccion and touches no collection on the address, so the
        /// address does not list the companies that use it.
        /// </summary>
        [DataMember] public Direccion Direccion { get { return _direccion; } set { if (!ReferenceEquals(_direccion, value)) { var previousValue = _direccion; _direccion = value; if (!ChangeTracker.ManualPropertySet) { FixupDireccion(previousValue); OnNavigationPropertyChanged("Direccion"); } } } }
        #region ChangeTracking
        /// <summary>
        /// The event is reachable only through the INotifyPropertyChanged interface, so subscribers
        /// must go through that interface. Add and remove forward to the private event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        /// <summary>
        /// Raised by both OnPropertyChanged and OnNavigationPropertyChanged, and null while nobody
        /// is subscribed.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Foreign-key ids go through scalar setters, so a navigation change marks the entity
            // Modified as well. For example, assigning Moneda on an Unchanged company sets
            // IDMoneda, whose setter calls this method.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // The state is updated before subscribers are told, so a handler that reads
            // ChangeTracker.State already sees Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation and collection changes only notify listeners. The state moves only when a
        /// fixup writes a foreign-key id through a scalar setter.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Serialized with the entity, so its state and recorded values travel along with the data.
        /// </summary>
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first use with HandleObjectStateChanging already subscribed, so a tracker
            // nobody assigned explicitly still reacts to the Deleted state.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Assigning a tracker moves the subscription, so the previous tracker can no longer
            // clear this entity's navigations. Null is accepted, and the getter builds a new
            // tracker on the next read.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is true,
        /// every fixup returns at once and foreign-key setters keep their navigations, so a
        /// half-read graph is not rewired.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Runs before any member is read, so the setters called by the serializer already see
        /// IsDeserializing.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Runs after all members are read: it clears the flag and then enables tracking. As a
        /// result, edits made afterwards go to the tracker, while the values just read were
        /// assigned with fixups suppressed.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Empties each child collection and sets each reference navigation to null. The reference
        /// setters run their fixups here, so this company leaves Imagen.Empresas,
        /// Impuesto.Empresas, ListaPrecio.Empresas and TerminoPago.EmpresasDefault. Nullable ids
        /// such as IDMoneda and IDGrupoComercial become null, while non-nullable ids such as
        /// IDImagen keep their numbers. Collections are emptied through Clear, so what each
        /// collection fixup sees depends on the event TrackableCollection raises for it.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Conf_Contable_Empresa_Gen.Clear(); Conf_Contable_Vale.Clear(); ConfiguracionContable = null; ConfiguracionesCodigosBarras.Clear(); ConfiguracionesContablesTarjetaCredito.Clear(); Cuenta_Contable.Clear(); Documentos.Clear(); GrupoComercial = null; GruposPromociones.Clear(); Imagen = null; ImpuestoIVA = null; ImpuestosEmpresa.Clear(); Liquidaciones.Clear(); ListaPrecioValuacionSaldos = null; Lista_Precio1.Clear(); Lista_Precio2.Clear(); MOVIMIENTO_FIDELIZACION.Clear(); Mailings.Clear(); Moneda = null; PlanesPagos.Clear(); ProductosEmpresa.Clear(); Proveedor.Clear(); SALDOS_CALCULADOS.Clear(); SistemasExternos.Clear(); Sucursales.Clear(); TarjetasFidelizacion.Clear(); TerminoPagoDefault = null; TerminosPagos.Clear(); TiposMedioPagoEmpresa.Clear(); TiposMovimientoCajaEmpresa.Clear(); ValoresIndice.Clear(); VariablesNegocio.Clear(); Direccion = null; }
        /// <summary>
        /// One-to-many child fixup. For each added item it sets the item's Empresa to this company,
        /// starts tracking on the item if needed and records the addition. For each removed item it
        /// clears Empresa only if it still points here, then records the removal. Most collection
        /// fixups below repeat this shape under their own property name.
        /// </summary>
        private void FixupConf_Contable_Empresa_Gen(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Returns before touching any item or the tracker while the graph is being read.
            if (IsDeserializing) return;
            // The item starts tracking before the addition is recorded, so it is tracked by the
            // time the parent's tracker lists it. When the parent is not tracking, only the
            // back-reference is set.
            if (e.NewItems != null) foreach (ConfContableEmpresaGen item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Empresa_Gen", item); } }
            // Additions are handled before removals. The ReferenceEquals guard leaves alone a
            // child that already points at another company, so only links to this company are cut.
            if (e.OldItems != null) foreach (ConfContableEmpresaGen item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Empresa_Gen", item); }
        }
        /// <summary>
        /// The name passed to the tracker is the same text used for this collection in
        /// OnNavigationPropertyChanged, so additions and removals are filed under the property they
        /// came from.
        /// </summary>
        private void FixupConf_Contable_Vale(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ConfiguracionContableVale item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale", item); } }
            if (e.OldItems != null) foreach (ConfiguracionContableVale item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale", item); }
        }
        /// <summary>
        /// Reference fixup for the accounting configuration. It unlinks the previous configuration
        /// if that one still points here, links the new one back to this company, copies its
        /// IDEmpresa into IDConfiguracionContable, and updates original values and tracking.
        /// </summary>
        private void FixupConfiguracionContable(ConfiguracionContableEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // Only the back-reference is cleared, and only when it still names this company, so a
            // configuration already given to another company keeps that owner.
            if (previousValue != null && ReferenceEquals(previousValue.Empresa, this)) previousValue.Empresa = null;
            // When ConfiguracionContable is null nothing is written, and the non-nullable
            // IDConfiguracionContable keeps its last value.
            if (ConfiguracionContable != null) { ConfiguracionContable.Empresa = this; IDConfiguracionContable = ConfiguracionContable.IDEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Detects a return to the original. Set configuration A, then B, then A again: if
                // the entry kept under "ConfiguracionContable" is A when A comes back, the entry
                // is removed and the navigation no longer counts as changed. Any other assignment
                // passes previousValue to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("ConfiguracionContable") && ReferenceEquals(ChangeTracker.OriginalValues["ConfiguracionContable"], ConfiguracionContable)) ChangeTracker.OriginalValues.Remove("ConfiguracionContable");
                else ChangeTracker.RecordOriginalValue("ConfiguracionContable", previousValue);
                // Starts tracking on a newly linked configuration that is not yet tracking, so its
                // own later edits go through its tracker too.
                if (ConfiguracionContable != null && !ConfiguracionContable.ChangeTracker.ChangeTrackingEnabled) ConfiguracionContable.StartTracking();
            }
        }
        private void FixupConfiguracionesCodigosBarras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ConfiguracionCodBarras item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesCodigosBarras", item); } }
            if (e.OldItems != null) foreach (ConfiguracionCodBarras item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesCodigosBarras", item); }
        }
        /// <summary>
        /// Card accounting settings follow the one-to-many pattern: each added setting is owned by
        /// this company through its Empresa reference.
        /// </summary>
        private void FixupConfiguracionesContablesTarjetaCredito(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ConfiguracionContableTarjetaCredito item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesContablesTarjetaCredito", item); } }
            if (e.OldItems != null) foreach (ConfiguracionContableTarjetaCredito item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesContablesTarjetaCredito", item); }
        }
        private void FixupCuenta_Contable(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (CuentaContable item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Cuenta_Contable", item); } }
            if (e.OldItems != null) foreach (CuentaContable item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Cuenta_Contable", item); }
        }
        /// <summary>
        /// Example of the guard: adding a document to company B's Documentos sets its Empresa to B.
        /// If it is later removed from company A's Documentos, the guard sees B and leaves Empresa
        /// as it is.
        /// </summary>
        private void FixupDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Documento item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Documentos", item); } }
            if (e.OldItems != null) foreach (Documento item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Documentos", item); }
        }
        /// <summary>
        /// Writes only the key and the tracker data. No collection on the group is updated and no
        /// back-reference is set on it.
        /// </summary>
        private void FixupGrupoComercial(GrupoComercial previousValue)
        {
            if (IsDeserializing) return;
            // A null group sets the nullable IDGrupoComercial to null, unless ManualPropertySet is
            // on, in which case the id is left alone.
            if (GrupoComercial != null) { IDGrupoComercial = GrupoComercial.IDGrupoComercial; }
            else if (!ChangeTracker.ManualPropertySet) IDGrupoComercial = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("GrupoComercial") && ReferenceEquals(ChangeTracker.OriginalValues["GrupoComercial"], GrupoComercial)) ChangeTracker.OriginalValues.Remove("GrupoComercial");
                else ChangeTracker.RecordOriginalValue("GrupoComercial", previousValue);
                if (GrupoComercial != null && !GrupoComercial.ChangeTracker.ChangeTrackingEnabled) GrupoComercial.StartTracking();
            }
        }
        /// <summary>
        /// A Reset notification carries null NewItems and OldItems, so it passes both null checks
        /// and changes nothing here.
        /// </summary>
        private void FixupGruposPromociones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PromocionesGrupo item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("GruposPromociones", item); } }
            if (e.OldItems != null) foreach (PromocionesGrupo item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("GruposPromociones", item); }
        }
        /// <summary>
        /// Keeps a many-companies-to-one-image link in step on both sides: this company leaves the
        /// old image's Empresas and joins the new one's, then IDImagen takes the image's key.
        /// </summary>
        private void FixupImagen(Imagen previousValue)
        {
            if (IsDeserializing) return;
            // The Contains check makes this a no-op when the previous image no longer lists this
            // company.
            if (previousValue != null && previousValue.Empresas.Contains(this)) previousValue.Empresas.Remove(this);
            // Adding only when missing keeps the company from appearing twice in Empresas when it
            // is already listed there.
            if (Imagen != null) { if (!Imagen.Empresas.Contains(this)) Imagen.Empresas.Add(this); IDImagen = Imagen.IDImagen; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Imagen") && ReferenceEquals(ChangeTracker.OriginalValues["Imagen"], Imagen)) ChangeTracker.OriginalValues.Remove("Imagen");
                else ChangeTracker.RecordOriginalValue("Imagen", previousValue);
                if (Imagen != null && !Imagen.ChangeTracker.ChangeTrackingEnabled) Imagen.StartTracking();
            }
        }
        /// <summary>
        /// Example: switching from tax 5 to tax 8 removes this company from tax 5's Empresas, adds
        /// it to tax 8's and sets IDImpuestoIVA to 8. The id setter keeps the navigation, because 8
        /// matches. Clearing the tax removes it from the old list and sets IDImpuestoIVA to null.
        /// </summary>
        private void FixupImpuestoIVA(Impuesto previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Empresas.Contains(this)) previousValue.Empresas.Remove(this);
            // The null branch is skipped while ManualPropertySet is on, leaving IDImpuestoIVA as
            // it was.
            if (ImpuestoIVA != null) { if (!ImpuestoIVA.Empresas.Contains(this)) ImpuestoIVA.Empresas.Add(this); IDImpuestoIVA = ImpuestoIVA.IDImpuesto; }
            else if (!ChangeTracker.ManualPropertySet) IDImpuestoIVA = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoIVA") && ReferenceEquals(ChangeTracker.OriginalValues["ImpuestoIVA"], ImpuestoIVA)) ChangeTracker.OriginalValues.Remove("ImpuestoIVA");
                else ChangeTracker.RecordOriginalValue("ImpuestoIVA", previousValue);
                if (ImpuestoIVA != null && !ImpuestoIVA.ChangeTracker.ChangeTrackingEnabled) ImpuestoIVA.StartTracking();
            }
        }
        /// <summary>
        /// These ImpuestoEmpresa rows each belong to this company through their Empresa reference.
        /// They are kept apart from ImpuestoIVA, which links to a shared Impuesto.
        /// </summary>
        private void FixupImpuestosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ImpuestoEmpresa item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ImpuestosEmpresa", item); } }
            if (e.OldItems != null) foreach (ImpuestoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ImpuestosEmpresa", item); }
        }
        /// <summary>
        /// With tracking off, added children are linked but neither started nor recorded by this
        /// handler.
        /// </summary>
        private void FixupLiquidaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Liquidacion item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Liquidaciones", item); } }
            if (e.OldItems != null) foreach (Liquidacion item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Liquidaciones", item); }
        }
        /// <summary>
        /// Same two-sided update as FixupImagen, through the list's Empresas collection and
        /// IDListaPrecio.
        /// </summary>
        private void FixupListaPrecioValuacionSaldos(ListaPrecio previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Empresas.Contains(this)) previousValue.Empresas.Remove(this);
            // When the list is null, IDListaPrecioValuacionSaldos is left unchanged because it
            // cannot hold null.
            if (ListaPrecioValuacionSaldos != null) { if (!ListaPrecioValuacionSaldos.Empresas.Contains(this)) ListaPrecioValuacionSaldos.Empresas.Add(this); IDListaPrecioValuacionSaldos = ListaPrecioValuacionSaldos.IDListaPrecio; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecioValuacionSaldos") && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecioValuacionSaldos"], ListaPrecioValuacionSaldos)) ChangeTracker.OriginalValues.Remove("ListaPrecioValuacionSaldos");
                else ChangeTracker.RecordOriginalValue("ListaPrecioValuacionSaldos", previousValue);
                if (ListaPrecioValuacionSaldos != null && !ListaPrecioValuacionSaldos.ChangeTracker.ChangeTrackingEnabled) ListaPrecioValuacionSaldos.StartTracking();
            }
        }
        /// <summary>
        /// This collection owns its lists through ListaPrecio.Empresa, a different link from both
        /// Lista_Precio2 and ListaPrecioValuacionSaldos.
        /// </summary>
        private void FixupLista_Precio1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ListaPrecio item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Lista_Precio1", item); } }
            if (e.OldItems != null) foreach (ListaPrecio item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Lista_Precio1", item); }
        }
        /// <summary>
        /// Many-to-many fixup. Instead of setting a single reference, it keeps this company in each
        /// list's Empresas1 collection.
        /// </summary>
        private void FixupLista_Precio2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // The company is added to Empresas1 only if it is not already there, so this side
            // never enters the same pair twice.
            if (e.NewItems != null) foreach (ListaPrecio item in e.NewItems) { if (!item.Empresas1.Contains(this)) item.Empresas1.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Lista_Precio2", item); } }
            // This company is taken out of the list's Empresas1 only if present. The removal is
            // recorded whenever tracking is on, whether or not it was listed.
            if (e.OldItems != null) foreach (ListaPrecio item in e.OldItems) { if (item.Empresas1.Contains(this)) item.Empresas1.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Lista_Precio2", item); }
        }
        /// <summary>
        /// Loyalty movements are owned through their Empresa reference; removing one here detaches
        /// it only if it still names this company.
        /// </summary>
        private void FixupMOVIMIENTO_FIDELIZACION(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION", item); }
        }
        private void FixupMailings(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Mailing item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Mailings", item); } }
            if (e.OldItems != null) foreach (Mailing item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Mailings", item); }
        }
        /// <summary>
        /// Writes IDMoneda from the assigned currency, or nulls it when the currency is cleared and
        /// ManualPropertySet is off. No list on the currency is touched.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            else if (!ChangeTracker.ManualPropertySet) IDMoneda = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        /// <summary>
        /// Payment plans follow the one-to-many pattern, and each is recorded under "PlanesPagos"
        /// when tracking is on.
        /// </summary>
        private void FixupPlanesPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (PlanPagos item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PlanesPagos", item); } }
            if (e.OldItems != null) foreach (PlanPagos item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PlanesPagos", item); }
        }
        /// <summary>
        /// ProductoEmpresa rows are per-company entries owned through Empresa, so a product row
        /// moved into this collection is re-pointed at this company.
        /// </summary>
        private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoEmpresa item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresa", item); } }
            if (e.OldItems != null) foreach (ProductoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item); }
        }
        /// <summary>
        /// Although the property name is singular, it is a collection of suppliers, each owned by
        /// this company through its Empresa reference.
        /// </summary>
        private void FixupProveedor(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Proveedor item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Proveedor", item); } }
            if (e.OldItems != null) foreach (Proveedor item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Proveedor", item); }
        }
        /// <summary>
        /// Calculated balances are attached the same way: Empresa is set to this company, and the
        /// item is started and recorded when tracking is on.
        /// </summary>
        private void FixupSALDOS_CALCULADOS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SaldosCalculado item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SALDOS_CALCULADOS", item); } }
            if (e.OldItems != null) foreach (SaldosCalculado item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SALDOS_CALCULADOS", item); }
        }
        /// <summary>
        /// External systems are linked one-to-many; removal clears Empresa only when it still
        /// refers to this company.
        /// </summary>
        private void FixupSistemasExternos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SistemaExterno item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SistemasExternos", item); } }
            if (e.OldItems != null) foreach (SistemaExterno item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SistemasExternos", item); }
        }
        /// <summary>
        /// Unlike the other collection fixups, no reference on the branch is set or cleared. Only
        /// tracking is started and the edit recorded.
        /// </summary>
        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // With tracking off, adding a branch has no effect beyond the collection itself.
            if (e.NewItems != null) foreach (Sucursal item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item); } }
            // Removal is only recorded on the tracker. The branch object keeps whatever links it
            // already had.
            if (e.OldItems != null) foreach (Sucursal item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item); }
        }
        private void FixupTarjetasFidelizacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (TarjetaFidelizacion item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TarjetasFidelizacion", item); } }
            if (e.OldItems != null) foreach (TarjetaFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TarjetasFidelizacion", item); }
        }
        /// <summary>
        /// Moves this company between the EmpresasDefault collections of the old and new payment
        /// term, then copies IDTerminoPago into IDTerminoPagoDefault.
        /// </summary>
        private void FixupTerminoPagoDefault(TerminoPago previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.EmpresasDefault.Contains(this)) previousValue.EmpresasDefault.Remove(this);
            // With no default term, nothing is written, and IDTerminoPagoDefault keeps its last
            // number because it is non-nullable.
            if (TerminoPagoDefault != null) { if (!TerminoPagoDefault.EmpresasDefault.Contains(this)) TerminoPagoDefault.EmpresasDefault.Add(this); IDTerminoPagoDefault = TerminoPagoDefault.IDTerminoPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TerminoPagoDefault") && ReferenceEquals(ChangeTracker.OriginalValues["TerminoPagoDefault"], TerminoPagoDefault)) ChangeTracker.OriginalValues.Remove("TerminoPagoDefault");
                else ChangeTracker.RecordOriginalValue("TerminoPagoDefault", previousValue);
                if (TerminoPagoDefault != null && !TerminoPagoDefault.ChangeTracker.ChangeTrackingEnabled) TerminoPagoDefault.StartTracking();
            }
        }
        /// <summary>
        /// TerminoPagoEmpresa rows are owned through Empresa. This list is separate from
        /// TerminoPagoDefault, which names a single shared TerminoPago.
        /// </summary>
        private void FixupTerminosPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (TerminoPagoEmpresa item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TerminosPagos", item); } }
            if (e.OldItems != null) foreach (TerminoPagoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TerminosPagos", item); }
        }
        /// <summary>
        /// Payment-method rows follow the one-to-many pattern and are recorded under
        /// "TiposMedioPagoEmpresa".
        /// </summary>
        private void FixupTiposMedioPagoEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (TipoMedioPagoEmpresa item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMedioPagoEmpresa", item); } }
            if (e.OldItems != null) foreach (TipoMedioPagoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMedioPagoEmpresa", item); }
        }
        /// <summary>
        /// Cash-movement types are attached with Empresa set to this company, and a removal is
        /// recorded even if the guard leaves the reference alone.
        /// </summary>
        private void FixupTiposMovimientoCajaEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (TipoMovimientoCajaEmpresa item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientoCajaEmpresa", item); } }
            if (e.OldItems != null) foreach (TipoMovimientoCajaEmpresa item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientoCajaEmpresa", item); }
        }
        /// <summary>
        /// Index values are owned through Empresa, and tracking starts on each new value while this
        /// company is tracking.
        /// </summary>
        private void FixupValoresIndice(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (IndiceValor item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ValoresIndice", item); } }
            if (e.OldItems != null) foreach (IndiceValor item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ValoresIndice", item); }
        }
        /// <summary>
        /// Business variables follow the same pattern, so re-adding a variable moved from another
        /// company points it back here.
        /// </summary>
        private void FixupVariablesNegocio(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (VariableNegocio item in e.NewItems) { item.Empresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("VariablesNegocio", item); } }
            if (e.OldItems != null) foreach (VariableNegocio item in e.OldItems) { if (ReferenceEquals(item.Empresa, this)) item.Empresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("VariablesNegocio", item); }
        }
        /// <summary>
        /// Writes IDDireccion from the address, or nulls it when the address is removed and
        /// ManualPropertySet is off. Original values and tracking are then handled as in the other
        /// reference fixups.
        /// </summary>
        private void FixupDireccion(Direccion previousValue)
        {
            if (IsDeserializing) return;
            // The address's own IDDireccion is copied, so after the fixup the id setter sees a
            // match and keeps Direccion.
            if (Direccion != null) { IDDireccion = Direccion.IDDireccion; }
            else if (!ChangeTracker.ManualPropertySet) IDDireccion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion") && ReferenceEquals(ChangeTracker.OriginalValues["Direccion"], Direccion)) ChangeTracker.OriginalValues.Remove("Direccion");
                else ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled) Direccion.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Returns without inspecting any property.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Builds a new empty list on each call, so this entity declares no unique-key constraints,
        /// and callers may change the returned list without affecting later calls.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is decided by IsEntityEqual. The hash switches from the reference hash to the
        /// ID once ID becomes positive; for example, an ID going from 0 to 42 changes the hash to
        /// 42. An entity stored in a hash-based set before it gets its key therefore hashes
        /// differently afterwards.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
