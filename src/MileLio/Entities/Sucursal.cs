/*
 * Holds one branch record: scalar columns, foreign-key IDs, single references to related entities,
 * and child or many-to-many collections, all kept consistent with each other and with a
 * per-instance ObjectChangeTracker. Scalar setters other than the key store the old value in the
 * tracker and then raise OnPropertyChanged, which moves an Unchanged entity to Modified. Reference
 * setters call a matching Fixup method that syncs the foreign-key ID, moves this branch between
 * the inverse collections on the old and new target, and records the original reference.
 * Collection properties subscribe a Fixup handler that sets back-references or inverse collections
 * and records additions and removals. While IsDeserializing is true the fixups do nothing;
 * OnDeserialized switches tracking on, and a move to Deleted clears every navigation.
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
    [KnownType(typeof(Caja))]
    [KnownType(typeof(CategoriaClienteRetailSucursal))]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(Direccion))]
    [KnownType(typeof(SucursalEmpleadosFijos))]
    [KnownType(typeof(SucursalEmpleadosVar))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Encuesta))]
    [KnownType(typeof(EntradaSalida))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(FormularioNumerador))]
    [KnownType(typeof(StockSucursalLimite))]
    [KnownType(typeof(ListaPrecioSucursal))]
    [KnownType(typeof(MovimientoFidelizacion))]
    [KnownType(typeof(MonedaCotizacion))]
    [KnownType(typeof(SucursalNumeradorDoc))]
    [KnownType(typeof(ObjetivoSucursal))]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(PromocionFinanciera))]
    [KnownType(typeof(PromocionesGrupo))]
    [KnownType(typeof(ReservaMercaderia))]
    [KnownType(typeof(ProductoRestriccion))]
    [KnownType(typeof(EncuestaResultado))]
    [KnownType(typeof(ResumenStockActual))]
    [KnownType(typeof(Zona))]
    public partial class Sucursal : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSucursal; } }
        /// <summary>
        /// The static and instance forms both return "IDSucursal", the name of the DataMember that
        /// ID also reads through _iDSucursal. If the key property is ever renamed, these strings
        /// must change with it, because they are plain literals that the compiler does not check
        /// against the property.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDSucursal"; } }
        public string IDPropertyName { get { return "IDSucursal"; } }
        /// <summary>
        /// True because the key is the single column IDSucursal; the instance HasOnePropertyID
        /// below returns the same answer so static and instance callers agree.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field shared by ID and IDSucursal, so reading either one always gives the same
        /// value.
        /// </summary>
        private long _iDSucursal;
        /// <summary>
        /// The key can only be changed while tracking is off or the tracker state is Added; in
        /// Unchanged, Modified or Deleted with tracking on, any different value throws
        /// InvalidOperationException before the field is touched. Assigning the current value does
        /// nothing, so it never throws. Unlike the other scalars, no original value is recorded for
        /// the key. The two-argument constructor goes through this setter too, so it can only throw
        /// if tracking was already enabled on that instance.
        /// </summary>
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private bool _borrado;
        /// <summary>
        /// Pattern used by the scalar setters below: the inequality check makes a repeated
        /// assignment of the same value a no-op, with no original recorded and no event;
        /// RecordOriginalValue runs before the field changes so the tracker receives the old value;
        /// OnPropertyChanged then marks the entity Modified unless it is Added or Deleted and
        /// notifies listeners.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private string _codigo;
        /// <summary>
        /// String != in C# compares by value, so assigning an equal string held in another instance
        /// is treated as no change, while null and an empty string count as different and are
        /// recorded.
        /// </summary>
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private string _codigoValidacionTC;
        /// <summary>
        /// Same scalar pattern as Codigo: old value recorded, field set, change raised, and only
        /// when the new string differs by value.
        /// </summary>
        [DataMember] public string CodigoValidacionTC { get { return _codigoValidacionTC; } set { if (_codigoValidacionTC != value) { ChangeTracker.RecordOriginalValue("CodigoValidacionTC", _codigoValidacionTC); _codigoValidacionTC = value; OnPropertyChanged("CodigoValidacionTC"); } } }
        private string _cont_Nro_Aux;
        /// <summary>
        /// Same scalar pattern; a switch between null and an empty string is a real change here and
        /// marks the entity Modified.
        /// </summary>
        [DataMember] public string Cont_Nro_Aux { get { return _cont_Nro_Aux; } set { if (_cont_Nro_Aux != value) { ChangeTracker.RecordOriginalValue("Cont_Nro_Aux", _cont_Nro_Aux); _cont_Nro_Aux = value; OnPropertyChanged("Cont_Nro_Aux"); } } }
        private string _cont_Nro_CC;
        /// <summary>
        /// Same scalar pattern as Cont_Nro_Aux.
        /// </summary>
        [DataMember] public string Cont_Nro_CC { get { return _cont_Nro_CC; } set { if (_cont_Nro_CC != value) { ChangeTracker.RecordOriginalValue("Cont_Nro_CC", _cont_Nro_CC); _cont_Nro_CC = value; OnPropertyChanged("Cont_Nro_CC"); } } }
        private bool _esConsignacion;
        /// <summary>
        /// Flag column with the scalar pattern; setting false on a new instance is a no-op because
        /// the field already defaults to false.
        /// </summary>
        [DataMember] public bool EsConsignacion { get { return _esConsignacion; } set { if (_esConsignacion != value) { ChangeTracker.RecordOriginalValue("EsConsignacion", _esConsignacion); _esConsignacion = value; OnPropertyChanged("EsConsignacion"); } } }
        private long? _iDDepositoTransferencias;
        /// <summary>
        /// Foreign key that must agree with the DepositoTransferencias reference. Trace with key 3,
        /// the loaded deposit's IDDeposito 3, and the value 7: the original 3 is recorded; the
        /// deposit's ID differs from 7, so the reference is set to null, whose fixup removes this
        /// branch from the old deposit's SucursalesDepositoTransferencias and, unless
        /// ManualPropertySet, reenters this setter with null; then this call finishes by storing 7.
        /// While deserializing the reference is left alone, because keys and references arrive in
        /// no fixed order.
        /// </summary>
        [DataMember] public long? IDDepositoTransferencias { get { return _iDDepositoTransferencias; } set { if (_iDDepositoTransferencias != value) { ChangeTracker.RecordOriginalValue("IDDepositoTransferencias", _iDDepositoTransferencias); if (!IsDeserializing && DepositoTransferencias != null && DepositoTransferencias.IDDeposito != value) DepositoTransferencias = null; _iDDepositoTransferencias = value; OnPropertyChanged("IDDepositoTransferencias"); } } }
        private long? _iDDepositoVentas;
        /// <summary>
        /// Same sync as IDDepositoTransferencias: a different ID drops a DepositoVentas reference
        /// that points elsewhere, whose fixup takes this branch out of that deposit's
        /// SucursalesDepositoVentas before the new ID is stored.
        /// </summary>
        [DataMember] public long? IDDepositoVentas { get { return _iDDepositoVentas; } set { if (_iDDepositoVentas != value) { ChangeTracker.RecordOriginalValue("IDDepositoVentas", _iDDepositoVentas); if (!IsDeserializing && DepositoVentas != null && DepositoVentas.IDDeposito != value) DepositoVentas = null; _iDDepositoVentas = value; OnPropertyChanged("IDDepositoVentas"); } } }
        private long _iDDireccion;
        /// <summary>
        /// Non-nullable key, so 0 is the empty value. A Direccion with a different ID is dropped,
        /// but FixupDireccion does not touch IDDireccion when the reference becomes null, so there
        /// is no reentry here and the new value simply replaces the old one.
        /// </summary>
        [DataMember] public long IDDireccion { get { return _iDDireccion; } set { if (_iDDireccion != value) { ChangeTracker.RecordOriginalValue("IDDireccion", _iDDireccion); if (!IsDeserializing && Direccion != null && Direccion.IDDireccion != value) Direccion = null; _iDDireccion = value; OnPropertyChanged("IDDireccion"); } } }
        private long _iDEmpresa;
        /// <summary>
        /// Same handling as IDDireccion: a mismatching Empresa is dropped, and dropping it leaves
        /// IDEmpresa for this setter to store.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); if (!IsDeserializing && Empresa != null && Empresa.IDEmpresa != value) Empresa = null; _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private string _mensajeImpresion;
        /// <summary>
        /// Plain text scalar with the recorded-original pattern.
        /// </summary>
        [DataMember] public string MensajeImpresion { get { return _mensajeImpresion; } set { if (_mensajeImpresion != value) { ChangeTracker.RecordOriginalValue("MensajeImpresion", _mensajeImpresion); _mensajeImpresion = value; OnPropertyChanged("MensajeImpresion"); } } }
        private string _nombre;
        /// <summary>
        /// Plain text scalar with the recorded-original pattern; the two-argument constructor fills
        /// it before the key.
        /// </summary>
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private bool _porZonaEntrega;
        /// <summary>
        /// Flag scalar with the recorded-original pattern.
        /// </summary>
        [DataMember] public bool PorZonaEntrega { get { return _porZonaEntrega; } set { if (_porZonaEntrega != value) { ChangeTracker.RecordOriginalValue("PorZonaEntrega", _porZonaEntrega); _porZonaEntrega = value; OnPropertyChanged("PorZonaEntrega"); } } }
        private string _prefijoNumeracion;
        /// <summary>
        /// Text scalar with the recorded-original pattern.
        /// </summary>
        [DataMember] public string PrefijoNumeracion { get { return _prefijoNumeracion; } set { if (_prefijoNumeracion != value) { ChangeTracker.RecordOriginalValue("PrefijoNumeracion", _prefijoNumeracion); _prefijoNumeracion = value; OnPropertyChanged("PrefijoNumeracion"); } } }
        private int? _prioridadEntrega;
        /// <summary>
        /// Nullable comparison is lifted, so null and 0 are different values: changing null to 0
        /// records null as the original and marks the entity Modified.
        /// </summary>
        [DataMember] public int? PrioridadEntrega { get { return _prioridadEntrega; } set { if (_prioridadEntrega != value) { ChangeTracker.RecordOriginalValue("PrioridadEntrega", _prioridadEntrega); _prioridadEntrega = value; OnPropertyChanged("PrioridadEntrega"); } } }
        private string _telefono1;
        [DataMember] public string Telefono1 { get { return _telefono1; } set { if (_telefono1 != value) { ChangeTracker.RecordOriginalValue("Telefono1", _telefono1); _telefono1 = value; OnPropertyChanged("Telefono1"); } } }
        /// <summary>
        /// Lazily created by the getter below, so the field stays null until the collection is
        /// first read or assigned.
        /// </summary>
        private TrackableCollection<TipoMedioPago> _tiposMediosPagoHabilitados;
        [DataMember] public TrackableCollection<TipoMedioPago> TiposMediosPagoHabilitados
        {
            // Reading never returns null: the first read creates an empty collection and
            // subscribes FixupTiposMediosPagoHabilitados, so later Add and Remove calls are
            // tracked. ClearNavigationProperties reads every such getter, so it creates any
            // collection not yet touched.
            get { if (_tiposMediosPagoHabilitados == null) { _tiposMediosPagoHabilitados = new TrackableCollection<TipoMedioPago>(); _tiposMediosPagoHabilitados.CollectionChanged += FixupTiposMediosPagoHabilitados; } return _tiposMediosPagoHabilitados; }
            // Replacing the whole collection is allowed only while tracking is off or
            // ManualPropertySet is true; otherwise it throws. The handler moves from the old
            // instance to the new one, so edits to the old one stop reaching this entity. Items
            // already inside the new collection get no fixup, because no change event fires for
            // them; only later additions and removals are processed. Navigation changes do not
            // alter the tracker state.
            set { if (!ReferenceEquals(_tiposMediosPagoHabilitados, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMediosPagoHabilitados != null) _tiposMediosPagoHabilitados.CollectionChanged -= FixupTiposMediosPagoHabilitados; _tiposMediosPagoHabilitados = value; if (_tiposMediosPagoHabilitados != null) _tiposMediosPagoHabilitados.CollectionChanged += FixupTiposMediosPagoHabilitados; OnNavigationPropertyChanged("TiposMediosPagoHabilitados"); } }
        }
        private string _telefono2;
        [DataMember] public string Telefono2 { get { return _telefono2; } set { if (_telefono2 != value) { ChangeTracker.RecordOriginalValue("Telefono2", _telefono2); _telefono2 = value; OnPropertyChanged("Telefono2"); } } }
        private decimal? _ubicacionLatitud;
        /// <summary>
        /// Nullable decimal with lifted comparison, so null and 0 are distinct values.
        /// </summary>
        [DataMember] public decimal? UbicacionLatitud { get { return _ubicacionLatitud; } set { if (_ubicacionLatitud != value) { ChangeTracker.RecordOriginalValue("UbicacionLatitud", _ubicacionLatitud); _ubicacionLatitud = value; OnPropertyChanged("UbicacionLatitud"); } } }
        private decimal? _ubicacionLongitud;
        /// <summary>
        /// Same as UbicacionLatitud: a null-to-value change is recorded and marks the entity
        /// Modified.
        /// </summary>
        [DataMember] public decimal? UbicacionLongitud { get { return _ubicacionLongitud; } set { if (_ubicacionLongitud != value) { ChangeTracker.RecordOriginalValue("UbicacionLongitud", _ubicacionLongitud); _ubicacionLongitud = value; OnPropertyChanged("UbicacionLongitud"); } } }
        private int _tTipoSucursal;
        /// <summary>
        /// Integer storage behind the TipoSucursal enum property; this is the member that is
        /// serialized and tracked, and the enum property reads and writes through it.
        /// </summary>
        [DataMember] public int tTipoSucursal { get { return _tTipoSucursal; } set { if (_tTipoSucursal != value) { ChangeTracker.RecordOriginalValue("tTipoSucursal", _tTipoSucursal); _tTipoSucursal = value; OnPropertyChanged("tTipoSucursal"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Audit field for ISTAuditableEntity; it uses the same recorded-original pattern, so
        /// filling it in marks an Unchanged entity Modified like any other column.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// DateTime comparison is by value, so reassigning the same instant is a no-op.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// Nullable audit field; going from null to a user ID is recorded as a change.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        /// <summary>
        /// Nullable audit timestamp with lifted comparison.
        /// </summary>
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDImagen;
        /// <summary>
        /// Key of the Imagen reference; a loaded Imagen with another IDImagen is dropped first, and
        /// FixupImagen with a null reference removes this branch from that image's Sucursales
        /// without touching IDImagen.
        /// </summary>
        [DataMember] public long IDImagen { get { return _iDImagen; } set { if (_iDImagen != value) { ChangeTracker.RecordOriginalValue("IDImagen", _iDImagen); if (!IsDeserializing && Imagen != null && Imagen.IDImagen != value) Imagen = null; _iDImagen = value; OnPropertyChanged("IDImagen"); } } }
        private long _iDImagenReportes;
        /// <summary>
        /// Same as IDImagen, for the ImagenReportes reference, whose inverse on Imagen is
        /// Sucursal1.
        /// </summary>
        [DataMember] public long IDImagenReportes { get { return _iDImagenReportes; } set { if (_iDImagenReportes != value) { ChangeTracker.RecordOriginalValue("IDImagenReportes", _iDImagenReportes); if (!IsDeserializing && ImagenReportes != null && ImagenReportes.IDImagen != value) ImagenReportes = null; _iDImagenReportes = value; OnPropertyChanged("IDImagenReportes"); } } }
        private long _iDZona;
        /// <summary>
        /// Same as IDImagen, for Zona; dropping the reference removes this branch from that zone's
        /// Sucursales.
        /// </summary>
        [DataMember] public long IDZona { get { return _iDZona; } set { if (_iDZona != value) { ChangeTracker.RecordOriginalValue("IDZona", _iDZona); if (!IsDeserializing && Zona != null && Zona.IDZona != value) Zona = null; _iDZona = value; OnPropertyChanged("IDZona"); } } }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
        [DataMember] public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            // One-to-many children; FixupAsuntosCliente points each added item's Sucursal at this
            // branch.
            get { if (_asuntosCliente == null) { _asuntosCliente = new TrackableCollection<AsuntoCliente>(); _asuntosCliente.CollectionChanged += FixupAsuntosCliente; } return _asuntosCliente; }
            set { if (!ReferenceEquals(_asuntosCliente, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_asuntosCliente != null) _asuntosCliente.CollectionChanged -= FixupAsuntosCliente; _asuntosCliente = value; if (_asuntosCliente != null) _asuntosCliente.CollectionChanged += FixupAsuntosCliente; OnNavigationPropertyChanged("AsuntosCliente"); } }
        }
        private TrackableCollection<Caja> _cajas;
        [DataMember] public TrackableCollection<Caja> Cajas
        {
            // Lazy creation and subscription as with the other collections; FixupCajas points each
            // added Caja at this branch.
            get { if (_cajas == null) { _cajas = new TrackableCollection<Caja>(); _cajas.CollectionChanged += FixupCajas; } return _cajas; }
            set { if (!ReferenceEquals(_cajas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cajas != null) _cajas.CollectionChanged -= FixupCajas; _cajas = value; if (_cajas != null) _cajas.CollectionChanged += FixupCajas; OnNavigationPropertyChanged("Cajas"); } }
        }
        private TrackableCollection<CategoriaClienteRetailSucursal> _categoriasClienteRetailSucursales;
        [DataMember] public TrackableCollection<CategoriaClienteRetailSucursal> CategoriasClienteRetailSucursales
        {
            // Lazy collection whose handler sets each item's Sucursal to this branch.
            get { if (_categoriasClienteRetailSucursales == null) { _categoriasClienteRetailSucursales = new TrackableCollection<CategoriaClienteRetailSucursal>(); _categoriasClienteRetailSucursales.CollectionChanged += FixupCategoriasClienteRetailSucursales; } return _categoriasClienteRetailSucursales; }
            set { if (!ReferenceEquals(_categoriasClienteRetailSucursales, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_categoriasClienteRetailSucursales != null) _categoriasClienteRetailSucursales.CollectionChanged -= FixupCategoriasClienteRetailSucursales; _categoriasClienteRetailSucursales = value; if (_categoriasClienteRetailSucursales != null) _categoriasClienteRetailSucursales.CollectionChanged += FixupCategoriasClienteRetailSucursales; OnNavigationPropertyChanged("CategoriasClienteRetailSucursales"); } }
        }
        private Deposito _depositoTransferencias;
        /// <summary>
        /// Changes are detected by reference, so a different object carrying the same IDDeposito
        /// still counts as a change. The old value is captured before assignment so
        /// FixupDepositoTransferencias can detach this branch from it. With ManualPropertySet only
        /// the field is set: no fixup, no key sync and no event.
        /// </summary>
        [DataMember] public Deposito DepositoTransferencias { get { return _depositoTransferencias; } set { if (!ReferenceEquals(_depositoTransferencias, value)) { var previousValue = _depositoTransferencias; _depositoTransferencias = value; if (!ChangeTracker.ManualPropertySet) { FixupDepositoTransferencias(previousValue); OnNavigationPropertyChanged("DepositoTransferencias"); } } } }
        private Deposito _depositoVentas;
        /// <summary>
        /// Same reference handling as DepositoTransferencias; the fixup keeps IDDepositoVentas and
        /// the deposit's SucursalesDepositoVentas in step.
        /// </summary>
        [DataMember] public Deposito DepositoVentas { get { return _depositoVentas; } set { if (!ReferenceEquals(_depositoVentas, value)) { var previousValue = _depositoVentas; _depositoVentas = value; if (!ChangeTracker.ManualPropertySet) { FixupDepositoVentas(previousValue); OnNavigationPropertyChanged("DepositoVentas"); } } } }
        private TrackableCollection<Deposito> _depositos;
        [DataMember] public TrackableCollection<Deposito> Depositos
        {
            // Deposits owned by this branch, linked back through each Deposito's Sucursal, which
            // is separate from the two single deposit references above.
            get { if (_depositos == null) { _depositos = new TrackableCollection<Deposito>(); _depositos.CollectionChanged += FixupDepositos; } return _depositos; }
            set { if (!ReferenceEquals(_depositos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_depositos != null) _depositos.CollectionChanged -= FixupDepositos; _depositos = value; if (_depositos != null) _depositos.CollectionChanged += FixupDepositos; OnNavigationPropertyChanged("Depositos"); } }
        }
        private Direccion _direccion;
        /// <summary>
        /// Reference setter pattern as DepositoTransferencias; FixupDireccion copies the address ID
        /// into IDDireccion only when the new reference is not null.
        /// </summary>
        [DataMember] public Direccion Direccion { get { return _direccion; } set { if (!ReferenceEquals(_direccion, value)) { var previousValue = _direccion; _direccion = value; if (!ChangeTracker.ManualPropertySet) { FixupDireccion(previousValue); OnNavigationPropertyChanged("Direccion"); } } } }
        private TrackableCollection<SucursalEmpleadosFijos> _empleadosFijos;
        [DataMember] public TrackableCollection<SucursalEmpleadosFijos> EmpleadosFijos
        {
            // One-to-many children; the handler sets each item's Sucursal to this branch.
            get { if (_empleadosFijos == null) { _empleadosFijos = new TrackableCollection<SucursalEmpleadosFijos>(); _empleadosFijos.CollectionChanged += FixupEmpleadosFijos; } return _empleadosFijos; }
            set { if (!ReferenceEquals(_empleadosFijos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_empleadosFijos != null) _empleadosFijos.CollectionChanged -= FixupEmpleadosFijos; _empleadosFijos = value; if (_empleadosFijos != null) _empleadosFijos.CollectionChanged += FixupEmpleadosFijos; OnNavigationPropertyChanged("EmpleadosFijos"); } }
        }
        private TrackableCollection<SucursalEmpleadosVar> _empleadosVar;
        [DataMember] public TrackableCollection<SucursalEmpleadosVar> EmpleadosVar
        {
            // Same as EmpleadosFijos, for SucursalEmpleadosVar items.
            get { if (_empleadosVar == null) { _empleadosVar = new TrackableCollection<SucursalEmpleadosVar>(); _empleadosVar.CollectionChanged += FixupEmpleadosVar; } return _empleadosVar; }
            set { if (!ReferenceEquals(_empleadosVar, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_empleadosVar != null) _empleadosVar.CollectionChanged -= FixupEmpleadosVar; _empleadosVar = value; if (_empleadosVar != null) _empleadosVar.CollectionChanged += FixupEmpleadosVar; OnNavigationPropertyChanged("EmpleadosVar"); } }
        }
        private Empresa _empresa;
        /// <summary>
        /// Reference setter pattern; FixupEmpresa updates IDEmpresa only for a non-null Empresa.
        /// </summary>
        [DataMember] public Empresa Empresa { get { return _empresa; } set { if (!ReferenceEquals(_empresa, value)) { var previousValue = _empresa; _empresa = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpresa(previousValue); OnNavigationPropertyChanged("Empresa"); } } } }
        private TrackableCollection<Encuesta> _encuestas;
        [DataMember] public TrackableCollection<Encuesta> Encuestas
        {
            // Many-to-many: the handler adds this branch to each survey's SucursalesDestino
            // instead of setting a single back-reference.
            get { if (_encuestas == null) { _encuestas = new TrackableCollection<Encuesta>(); _encuestas.CollectionChanged += FixupEncuestas; } return _encuestas; }
            set { if (!ReferenceEquals(_encuestas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_encuestas != null) _encuestas.CollectionChanged -= FixupEncuestas; _encuestas = value; if (_encuestas != null) _encuestas.CollectionChanged += FixupEncuestas; OnNavigationPropertyChanged("Encuestas"); } }
        }
        private TrackableCollection<EntradaSalida> _entradasSalidas;
        [DataMember] public TrackableCollection<EntradaSalida> EntradasSalidas
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_entradasSalidas == null) { _entradasSalidas = new TrackableCollection<EntradaSalida>(); _entradasSalidas.CollectionChanged += FixupEntradasSalidas; } return _entradasSalidas; }
            set { if (!ReferenceEquals(_entradasSalidas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_entradasSalidas != null) _entradasSalidas.CollectionChanged -= FixupEntradasSalidas; _entradasSalidas = value; if (_entradasSalidas != null) _entradasSalidas.CollectionChanged += FixupEntradasSalidas; OnNavigationPropertyChanged("EntradasSalidas"); } }
        }
        private Imagen _imagen;
        /// <summary>
        /// Reference setter pattern; FixupImagen keeps IDImagen and the image's Sucursales
        /// collection in step.
        /// </summary>
        [DataMember] public Imagen Imagen { get { return _imagen; } set { if (!ReferenceEquals(_imagen, value)) { var previousValue = _imagen; _imagen = value; if (!ChangeTracker.ManualPropertySet) { FixupImagen(previousValue); OnNavigationPropertyChanged("Imagen"); } } } }
        private Imagen _imagenReportes;
        /// <summary>
        /// Second reference to the same Imagen type; its inverse collection is Sucursal1, not
        /// Sucursales, so the two roles never share an inverse list.
        /// </summary>
        [DataMember] public Imagen ImagenReportes { get { return _imagenReportes; } set { if (!ReferenceEquals(_imagenReportes, value)) { var previousValue = _imagenReportes; _imagenReportes = value; if (!ChangeTracker.ManualPropertySet) { FixupImagenReportes(previousValue); OnNavigationPropertyChanged("ImagenReportes"); } } } }
        private TrackableCollection<FormularioNumerador> _impresoras;
        [DataMember] public TrackableCollection<FormularioNumerador> Impresoras
        {
            // Holds FormularioNumerador items; the handler sets each item's Sucursal to this
            // branch.
            get { if (_impresoras == null) { _impresoras = new TrackableCollection<FormularioNumerador>(); _impresoras.CollectionChanged += FixupImpresoras; } return _impresoras; }
            set { if (!ReferenceEquals(_impresoras, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_impresoras != null) _impresoras.CollectionChanged -= FixupImpresoras; _impresoras = value; if (_impresoras != null) _impresoras.CollectionChanged += FixupImpresoras; OnNavigationPropertyChanged("Impresoras"); } }
        }
        private TrackableCollection<StockSucursalLimite> _limitesStockDestino;
        [DataMember] public TrackableCollection<StockSucursalLimite> LimitesStockDestino
        {
            // StockSucursalLimite appears in two roles; this collection sets SucursalDestino, and
            // LimitesStockOrigen sets SucursalOrigen on the same type.
            get { if (_limitesStockDestino == null) { _limitesStockDestino = new TrackableCollection<StockSucursalLimite>(); _limitesStockDestino.CollectionChanged += FixupLimitesStockDestino; } return _limitesStockDestino; }
            set { if (!ReferenceEquals(_limitesStockDestino, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_limitesStockDestino != null) _limitesStockDestino.CollectionChanged -= FixupLimitesStockDestino; _limitesStockDestino = value; if (_limitesStockDestino != null) _limitesStockDestino.CollectionChanged += FixupLimitesStockDestino; OnNavigationPropertyChanged("LimitesStockDestino"); } }
        }
        private TrackableCollection<StockSucursalLimite> _limitesStockOrigen;
        [DataMember] public TrackableCollection<StockSucursalLimite> LimitesStockOrigen
        {
            // Origin role of StockSucursalLimite; its handler sets SucursalOrigen, so one limit
            // can sit in both collections of different branches.
            get { if (_limitesStockOrigen == null) { _limitesStockOrigen = new TrackableCollection<StockSucursalLimite>(); _limitesStockOrigen.CollectionChanged += FixupLimitesStockOrigen; } return _limitesStockOrigen; }
            set { if (!ReferenceEquals(_limitesStockOrigen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_limitesStockOrigen != null) _limitesStockOrigen.CollectionChanged -= FixupLimitesStockOrigen; _limitesStockOrigen = value; if (_limitesStockOrigen != null) _limitesStockOrigen.CollectionChanged += FixupLimitesStockOrigen; OnNavigationPropertyChanged("LimitesStockOrigen"); } }
        }
        private TrackableCollection<ListaPrecioSucursal> _listasPrecios;
        [DataMember] public TrackableCollection<ListaPrecioSucursal> ListasPrecios
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_listasPrecios == null) { _listasPrecios = new TrackableCollection<ListaPrecioSucursal>(); _listasPrecios.CollectionChanged += FixupListasPrecios; } return _listasPrecios; }
            set { if (!ReferenceEquals(_listasPrecios, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_listasPrecios != null) _listasPrecios.CollectionChanged -= FixupListasPrecios; _listasPrecios = value; if (_listasPrecios != null) _listasPrecios.CollectionChanged += FixupListasPrecios; OnNavigationPropertyChanged("ListasPrecios"); } }
        }
        private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION;
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION
        {
            // One-to-many children linked through each MovimientoFidelizacion's Sucursal; the
            // property name is used as-is in the tracking records.
            get { if (_mOVIMIENTO_FIDELIZACION == null) { _mOVIMIENTO_FIDELIZACION = new TrackableCollection<MovimientoFidelizacion>(); _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; } return _mOVIMIENTO_FIDELIZACION; }
            set { if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION; _mOVIMIENTO_FIDELIZACION = value; if (_mOVIMIENTO_FIDELIZACION != null) _mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION; OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION"); } }
        }
        private TrackableCollection<MonedaCotizacion> _monedasCotizaciones;
        [DataMember] public TrackableCollection<MonedaCotizacion> MonedasCotizaciones
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_monedasCotizaciones == null) { _monedasCotizaciones = new TrackableCollection<MonedaCotizacion>(); _monedasCotizaciones.CollectionChanged += FixupMonedasCotizaciones; } return _monedasCotizaciones; }
            set { if (!ReferenceEquals(_monedasCotizaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_monedasCotizaciones != null) _monedasCotizaciones.CollectionChanged -= FixupMonedasCotizaciones; _monedasCotizaciones = value; if (_monedasCotizaciones != null) _monedasCotizaciones.CollectionChanged += FixupMonedasCotizaciones; OnNavigationPropertyChanged("MonedasCotizaciones"); } }
        }
        private TrackableCollection<SucursalNumeradorDoc> _numeradoresDocumentos;
        [DataMember] public TrackableCollection<SucursalNumeradorDoc> NumeradoresDocumentos
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_numeradoresDocumentos == null) { _numeradoresDocumentos = new TrackableCollection<SucursalNumeradorDoc>(); _numeradoresDocumentos.CollectionChanged += FixupNumeradoresDocumentos; } return _numeradoresDocumentos; }
            set { if (!ReferenceEquals(_numeradoresDocumentos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_numeradoresDocumentos != null) _numeradoresDocumentos.CollectionChanged -= FixupNumeradoresDocumentos; _numeradoresDocumentos = value; if (_numeradoresDocumentos != null) _numeradoresDocumentos.CollectionChanged += FixupNumeradoresDocumentos; OnNavigationPropertyChanged("NumeradoresDocumentos"); } }
        }
        private TrackableCollection<ObjetivoSucursal> _objetivos;
        [DataMember] public TrackableCollection<ObjetivoSucursal> Objetivos
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_objetivos == null) { _objetivos = new TrackableCollection<ObjetivoSucursal>(); _objetivos.CollectionChanged += FixupObjetivos; } return _objetivos; }
            set { if (!ReferenceEquals(_objetivos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_objetivos != null) _objetivos.CollectionChanged -= FixupObjetivos; _objetivos = value; if (_objetivos != null) _objetivos.CollectionChanged += FixupObjetivos; OnNavigationPropertyChanged("Objetivos"); } }
        }
        private TrackableCollection<Orden> _ordenes;
        [DataMember] public TrackableCollection<Orden> Ordenes
        {
            // The handler sets each Orden's SucursalRecepcion, not a property named Sucursal.
            get { if (_ordenes == null) { _ordenes = new TrackableCollection<Orden>(); _ordenes.CollectionChanged += FixupOrdenes; } return _ordenes; }
            set { if (!ReferenceEquals(_ordenes, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_ordenes != null) _ordenes.CollectionChanged -= FixupOrdenes; _ordenes = value; if (_ordenes != null) _ordenes.CollectionChanged += FixupOrdenes; OnNavigationPropertyChanged("Ordenes"); } }
        }
        private TrackableCollection<POS> _pOSs;
        [DataMember] public TrackableCollection<POS> POSs
        {
            // One-to-many children linked through each POS's Sucursal.
            get { if (_pOSs == null) { _pOSs = new TrackableCollection<POS>(); _pOSs.CollectionChanged += FixupPOSs; } return _pOSs; }
            set { if (!ReferenceEquals(_pOSs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pOSs != null) _pOSs.CollectionChanged -= FixupPOSs; _pOSs = value; if (_pOSs != null) _pOSs.CollectionChanged += FixupPOSs; OnNavigationPropertyChanged("POSs"); } }
        }
        private TrackableCollection<Pedido> _pedidosDestino;
        [DataMember] public TrackableCollection<Pedido> PedidosDestino
        {
            // Pedido appears in two roles; this collection sets SucursalDestino and PedidosOrigen
            // sets SucursalOrigen.
            get { if (_pedidosDestino == null) { _pedidosDestino = new TrackableCollection<Pedido>(); _pedidosDestino.CollectionChanged += FixupPedidosDestino; } return _pedidosDestino; }
            set { if (!ReferenceEquals(_pedidosDestino, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedidosDestino != null) _pedidosDestino.CollectionChanged -= FixupPedidosDestino; _pedidosDestino = value; if (_pedidosDestino != null) _pedidosDestino.CollectionChanged += FixupPedidosDestino; OnNavigationPropertyChanged("PedidosDestino"); } }
        }
        private TrackableCollection<Pedido> _pedidosOrigen;
        [DataMember] public TrackableCollection<Pedido> PedidosOrigen
        {
            // Origin role of Pedido, linked through SucursalOrigen.
            get { if (_pedidosOrigen == null) { _pedidosOrigen = new TrackableCollection<Pedido>(); _pedidosOrigen.CollectionChanged += FixupPedidosOrigen; } return _pedidosOrigen; }
            set { if (!ReferenceEquals(_pedidosOrigen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedidosOrigen != null) _pedidosOrigen.CollectionChanged -= FixupPedidosOrigen; _pedidosOrigen = value; if (_pedidosOrigen != null) _pedidosOrigen.CollectionChanged += FixupPedidosOrigen; OnNavigationPropertyChanged("PedidosOrigen"); } }
        }
        private TrackableCollection<PlanPagos> _planesPagos;
        [DataMember] public TrackableCollection<PlanPagos> PlanesPagos
        {
            // Many-to-many: the handler adds this branch to each plan's Sucursales.
            get { if (_planesPagos == null) { _planesPagos = new TrackableCollection<PlanPagos>(); _planesPagos.CollectionChanged += FixupPlanesPagos; } return _planesPagos; }
            set { if (!ReferenceEquals(_planesPagos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_planesPagos != null) _planesPagos.CollectionChanged -= FixupPlanesPagos; _planesPagos = value; if (_planesPagos != null) _planesPagos.CollectionChanged += FixupPlanesPagos; OnNavigationPropertyChanged("PlanesPagos"); } }
        }
        private TrackableCollection<PromocionFinanciera> _promocionesFinancieras;
        [DataMember] public TrackableCollection<PromocionFinanciera> PromocionesFinancieras
        {
            // Many-to-many: the handler adds this branch to each promotion's Sucursales.
            get { if (_promocionesFinancieras == null) { _promocionesFinancieras = new TrackableCollection<PromocionFinanciera>(); _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras; } return _promocionesFinancieras; }
            set { if (!ReferenceEquals(_promocionesFinancieras, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesFinancieras != null) _promocionesFinancieras.CollectionChanged -= FixupPromocionesFinancieras; _promocionesFinancieras = value; if (_promocionesFinancieras != null) _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras; OnNavigationPropertyChanged("PromocionesFinancieras"); } }
        }
        private TrackableCollection<PromocionesGrupo> _promocionesGrupos;
        [DataMember] public TrackableCollection<PromocionesGrupo> PromocionesGrupos
        {
            // Many-to-many: the handler adds this branch to each group's Sucursales.
            get { if (_promocionesGrupos == null) { _promocionesGrupos = new TrackableCollection<PromocionesGrupo>(); _promocionesGrupos.CollectionChanged += FixupPromocionesGrupos; } return _promocionesGrupos; }
            set { if (!ReferenceEquals(_promocionesGrupos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesGrupos != null) _promocionesGrupos.CollectionChanged -= FixupPromocionesGrupos; _promocionesGrupos = value; if (_promocionesGrupos != null) _promocionesGrupos.CollectionChanged += FixupPromocionesGrupos; OnNavigationPropertyChanged("PromocionesGrupos"); } }
        }
        private TrackableCollection<ReservaMercaderia> _reservasMercaderiaDestino;
        [DataMember] public TrackableCollection<ReservaMercaderia> ReservasMercaderiaDestino
        {
            // ReservaMercaderia in its destination role, linked through SucursalDestino.
            get { if (_reservasMercaderiaDestino == null) { _reservasMercaderiaDestino = new TrackableCollection<ReservaMercaderia>(); _reservasMercaderiaDestino.CollectionChanged += FixupReservasMercaderiaDestino; } return _reservasMercaderiaDestino; }
            set { if (!ReferenceEquals(_reservasMercaderiaDestino, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderiaDestino != null) _reservasMercaderiaDestino.CollectionChanged -= FixupReservasMercaderiaDestino; _reservasMercaderiaDestino = value; if (_reservasMercaderiaDestino != null) _reservasMercaderiaDestino.CollectionChanged += FixupReservasMercaderiaDestino; OnNavigationPropertyChanged("ReservasMercaderiaDestino"); } }
        }
        private TrackableCollection<ReservaMercaderia> _reservasMercaderiaOrigen;
        [DataMember] public TrackableCollection<ReservaMercaderia> ReservasMercaderiaOrigen
        {
            // ReservaMercaderia in its origin role, linked through SucursalOrigen.
            get { if (_reservasMercaderiaOrigen == null) { _reservasMercaderiaOrigen = new TrackableCollection<ReservaMercaderia>(); _reservasMercaderiaOrigen.CollectionChanged += FixupReservasMercaderiaOrigen; } return _reservasMercaderiaOrigen; }
            set { if (!ReferenceEquals(_reservasMercaderiaOrigen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_reservasMercaderiaOrigen != null) _reservasMercaderiaOrigen.CollectionChanged -= FixupReservasMercaderiaOrigen; _reservasMercaderiaOrigen = value; if (_reservasMercaderiaOrigen != null) _reservasMercaderiaOrigen.CollectionChanged += FixupReservasMercaderiaOrigen; OnNavigationPropertyChanged("ReservasMercaderiaOrigen"); } }
        }
        private TrackableCollection<ProductoRestriccion> _restriccionesProductos;
        [DataMember] public TrackableCollection<ProductoRestriccion> RestriccionesProductos
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_restriccionesProductos == null) { _restriccionesProductos = new TrackableCollection<ProductoRestriccion>(); _restriccionesProductos.CollectionChanged += FixupRestriccionesProductos; } return _restriccionesProductos; }
            set { if (!ReferenceEquals(_restriccionesProductos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_restriccionesProductos != null) _restriccionesProductos.CollectionChanged -= FixupRestriccionesProductos; _restriccionesProductos = value; if (_restriccionesProductos != null) _restriccionesProductos.CollectionChanged += FixupRestriccionesProductos; OnNavigationPropertyChanged("RestriccionesProductos"); } }
        }
        private TrackableCollection<EncuestaResultado> _resultadosEncuestas;
        [DataMember] public TrackableCollection<EncuestaResultado> ResultadosEncuestas
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_resultadosEncuestas == null) { _resultadosEncuestas = new TrackableCollection<EncuestaResultado>(); _resultadosEncuestas.CollectionChanged += FixupResultadosEncuestas; } return _resultadosEncuestas; }
            set { if (!ReferenceEquals(_resultadosEncuestas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resultadosEncuestas != null) _resultadosEncuestas.CollectionChanged -= FixupResultadosEncuestas; _resultadosEncuestas = value; if (_resultadosEncuestas != null) _resultadosEncuestas.CollectionChanged += FixupResultadosEncuestas; OnNavigationPropertyChanged("ResultadosEncuestas"); } }
        }
        private TrackableCollection<ResumenStockActual> _resumenesStockActual;
        [DataMember] public TrackableCollection<ResumenStockActual> ResumenesStockActual
        {
            // One-to-many children linked through each item's Sucursal.
            get { if (_resumenesStockActual == null) { _resumenesStockActual = new TrackableCollection<ResumenStockActual>(); _resumenesStockActual.CollectionChanged += FixupResumenesStockActual; } return _resumenesStockActual; }
            set { if (!ReferenceEquals(_resumenesStockActual, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resumenesStockActual != null) _resumenesStockActual.CollectionChanged -= FixupResumenesStockActual; _resumenesStockActual = value; if (_resumenesStockActual != null) _resumenesStockActual.CollectionChanged += FixupResumenesStockActual; OnNavigationPropertyChanged("ResumenesStockActual"); } }
        }
        private Zona _zona;
        /// <summary>
        /// Reference setter pattern; FixupZona moves this branch between the zones' Sucursales
        /// collections and copies the zone ID into IDZona.
        /// </summary>
        [DataMember] public Zona Zona { get { return _zona; } set { if (!ReferenceEquals(_zona, value)) { var previousValue = _zona; _zona = value; if (!ChangeTracker.ManualPropertySet) { FixupZona(previousValue); OnNavigationPropertyChanged("Zona"); } } } }
        /// <summary>
        /// Not a DataMember, so only tTipoSucursal travels in serialization. Setting goes through
        /// the tTipoSucursal setter and is tracked like any scalar. The cast does not check range,
        /// so an integer with no matching enum member still converts both ways.
        /// </summary>
        public TipoSucursal TipoSucursal { get { return (TipoSucursal)tTipoSucursal; } set { tTipoSucursal = (int)value; } }

        private string _descripcionAbreviada;
        /// <summary>
        /// Text scalar with the recorded-original pattern.
        /// </summary>
        [DataMember] public string DescripcionAbreviada { get { return _descripcionAbreviada; } set { if (_descripcionAbreviada != value) { ChangeTracker.RecordOriginalValue("DescripcionAbreviada", _descripcionAbreviada); _descripcionAbreviada = value; OnPropertyChanged("DescripcionAbreviada"); } } }
        private TrackableCollection<Sucursal> _autorizaVales1;
        /// <summary>
        /// Self-referencing many-to-many: a branch added here gets this branch added to its
        /// AutorizaVales2, and the reverse handler checks Contains before adding, so the pair stops
        /// after one round.
        /// </summary>
        [DataMember] public TrackableCollection<Sucursal> AutorizaVales1
        {
            get { if (_autorizaVales1 == null) { _autorizaVales1 = new TrackableCollection<Sucursal>(); _autorizaVales1.CollectionChanged += FixupAutorizaVales1; } return _autorizaVales1; }
            set { if (!ReferenceEquals(_autorizaVales1, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_autorizaVales1 != null) _autorizaVales1.CollectionChanged -= FixupAutorizaVales1; _autorizaVales1 = value; if (_autorizaVales1 != null) _autorizaVales1.CollectionChanged += FixupAutorizaVales1; OnNavigationPropertyChanged("AutorizaVales1"); } }
        }
        private TrackableCollection<Sucursal> _autorizaVales2;
        /// <summary>
        /// Mirror of AutorizaVales1; additions here add this branch to the other branch's
        /// AutorizaVales1.
        /// </summary>
        [DataMember] public TrackableCollection<Sucursal> AutorizaVales2
        {
            get { if (_autorizaVales2 == null) { _autorizaVales2 = new TrackableCollection<Sucursal>(); _autorizaVales2.CollectionChanged += FixupAutorizaVales2; } return _autorizaVales2; }
            set { if (!ReferenceEquals(_autorizaVales2, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_autorizaVales2 != null) _autorizaVales2.CollectionChanged -= FixupAutorizaVales2; _autorizaVales2 = value; if (_autorizaVales2 != null) _autorizaVales2.CollectionChanged += FixupAutorizaVales2; OnNavigationPropertyChanged("AutorizaVales2"); } }
        }
        /// <summary>
        /// Does nothing: the change tracker and all collections are created lazily by their
        /// getters.
        /// </summary>
        public Sucursal() { }
        // A branch with only its name loaded, as POS(string, long).
        public Sucursal(string nombre, long idSucursal) : this() { Nombre = nombre; IDSucursal = idSucursal; }
        private TrackableCollection<GrupoSucursales> _gruposSucursales;
        /// <summary>
        /// Collection with tracking only; its handler sets no back-reference or inverse collection
        /// on GrupoSucursales.
        /// </summary>
        [DataMember] public TrackableCollection<GrupoSucursales> GruposSucursales
        {
            get { if (_gruposSucursales == null) { _gruposSucursales = new TrackableCollection<GrupoSucursales>(); _gruposSucursales.CollectionChanged += FixupGruposSucursales; } return _gruposSucursales; }
            set { if (!ReferenceEquals(_gruposSucursales, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_gruposSucursales != null) _gruposSucursales.CollectionChanged -= FixupGruposSucursales; _gruposSucursales = value; if (_gruposSucursales != null) _gruposSucursales.CollectionChanged += FixupGruposSucursales; OnNavigationPropertyChanged("GruposSucursales"); } }
        }
        private TrackableCollection<SucursalDatos> _datos;
        /// <summary>
        /// One-to-many children linked through each SucursalDatos item's Sucursal.
        /// </summary>
        [DataMember] public TrackableCollection<SucursalDatos> Datos
        {
            get { if (_datos == null) { _datos = new TrackableCollection<SucursalDatos>(); _datos.CollectionChanged += FixupDatos; } return _datos; }
            set { if (!ReferenceEquals(_datos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_datos != null) _datos.CollectionChanged -= FixupDatos; _datos = value; if (_datos != null) _datos.CollectionChanged += FixupDatos; OnNavigationPropertyChanged("Datos"); } }
        }
        #region ChangeTracking
        /// <summary>
        /// Explicit implementation, so subscribers must go through INotifyPropertyChanged; handlers
        /// are kept in the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        /// <summary>
        /// Shared by OnPropertyChanged and OnNavigationPropertyChanged; it is null until someone
        /// subscribes, hence the null checks before raising.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Raised after the state change, so listeners already see the entity as Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify; they leave the tracker state alone, because their effect
        /// is recorded through OriginalValues and the collection addition and removal records.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        /// <summary>
        /// Created lazily by the getter, so any tracked setter call creates a tracker if none
        /// exists yet.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The first read creates an ObjectChangeTracker and subscribes
            // HandleObjectStateChanging, so the Deleted handling is in place before any state can
            // be set.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Also used when the serializer assigns a deserialized tracker: the handler is moved
            // from the old tracker to the new one, so a later move to Deleted still clears
            // navigations. Assigning null detaches it, and the next read of the getter creates a
            // fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True between the serializer's deserializing and deserialized callbacks; every Fixup
        /// method and the foreign-key setters check it to skip syncing while the graph is only
        /// partly loaded.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Runs before any member is set, so the DataMember setters see IsDeserializing as true for
        /// the whole load.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// After loading, tracking is enabled, so from then on key changes throw unless the state
        /// is Added and collection edits are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// References are set to null through their setters, so each Fixup runs and removes this
        /// branch from the other side's inverse collection, and the nullable deposit keys become
        /// null unless ManualPropertySet; IDDireccion and IDEmpresa keep their values. Collections
        /// are emptied with Clear, and the getters create any that were never read.
        /// </summary>
        protected virtual void ClearNavigationProperties() { TiposMediosPagoHabilitados.Clear(); AsuntosCliente.Clear(); Cajas.Clear(); CategoriasClienteRetailSucursales.Clear(); DepositoTransferencias = null; DepositoVentas = null; Depositos.Clear(); Direccion = null; EmpleadosFijos.Clear(); EmpleadosVar.Clear(); Empresa = null; Encuestas.Clear(); EntradasSalidas.Clear(); Imagen = null; ImagenReportes = null; Impresoras.Clear(); LimitesStockDestino.Clear(); LimitesStockOrigen.Clear(); ListasPrecios.Clear(); MOVIMIENTO_FIDELIZACION.Clear(); MonedasCotizaciones.Clear(); NumeradoresDocumentos.Clear(); Objetivos.Clear(); Ordenes.Clear(); POSs.Clear(); PedidosDestino.Clear(); PedidosOrigen.Clear(); PlanesPagos.Clear(); PromocionesFinancieras.Clear(); PromocionesGrupos.Clear(); ReservasMercaderiaDestino.Clear(); ReservasMercaderiaOrigen.Clear(); RestriccionesProductos.Clear(); ResultadosEncuestas.Clear(); ResumenesStockActual.Clear(); Zona = null; AutorizaVales1.Clear(); AutorizaVales2.Clear(); GruposSucursales.Clear(); Datos.Clear(); }
        /// <summary>
        /// Handler for TiposMediosPagoHabilitados; it keeps no inverse link and only starts
        /// tracking items and records changes.
        /// </summary>
        private void FixupTiposMediosPagoHabilitados(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped while deserializing, so loaded contents are not reported as new additions.
            if (IsDeserializing) return;
            // A new item has tracking started if it lacks it, so its own later changes are
            // recorded, and the addition is stored under the property name
            // "TiposMediosPagoHabilitados". With tracking off nothing is recorded.
            if (e.NewItems != null) foreach (TipoMedioPago item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMediosPagoHabilitados", item); } }
            // Removals are recorded only while tracking is on; the item itself is not changed.
            if (e.OldItems != null) foreach (TipoMedioPago item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMediosPagoHabilitados", item); }
        }
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item's Sucursal is pointed at this branch before tracking, so the
            // back-reference is set even when tracking is off; recording happens only with
            // tracking on.
            if (e.NewItems != null) foreach (AsuntoCliente item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item); } }
            // The back-reference is cleared only if it still points here, so an item already moved
            // to another branch keeps its new owner.
            if (e.OldItems != null) foreach (AsuntoCliente item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item); }
        }
        private void FixupCajas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Caja item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Cajas", item); } }
            if (e.OldItems != null) foreach (Caja item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Cajas", item); }
        }
        private void FixupCategoriasClienteRetailSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (CategoriaClienteRetailSucursal item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CategoriasClienteRetailSucursales", item); } }
            if (e.OldItems != null) foreach (CategoriaClienteRetailSucursal item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CategoriasClienteRetailSucursales", item); }
        }
        /// <summary>
        /// Keeps DepositoTransferencias, IDDepositoTransferencias, the deposits'
        /// SucursalesDepositoTransferencias collections and the tracker in step after the reference
        /// changes.
        /// </summary>
        private void FixupDepositoTransferencias(Deposito previousValue)
        {
            if (IsDeserializing) return;
            // Detaches from the previous deposit first, so this branch is never listed under two
            // deposits at once.
            if (previousValue != null && previousValue.SucursalesDepositoTransferencias.Contains(this)) previousValue.SucursalesDepositoTransferencias.Remove(this);
            // Contains guards against a double entry when the deposit already lists this branch.
            // If the reference is null and ManualPropertySet is false, the nullable key is
            // cleared.
            if (DepositoTransferencias != null) { if (!DepositoTransferencias.SucursalesDepositoTransferencias.Contains(this)) DepositoTransferencias.SucursalesDepositoTransferencias.Add(this); IDDepositoTransferencias = DepositoTransferencias.IDDeposito; }
            else if (!ChangeTracker.ManualPropertySet) IDDepositoTransferencias = null;
            // Original-value bookkeeping applies only while tracking is on.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the current reference, the change was undone and the
                // entry is removed. Example: original A, set to B, so A is recorded; set back to
                // A, the entry holding A matches and is removed, leaving no recorded change.
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoTransferencias") && ReferenceEquals(ChangeTracker.OriginalValues["DepositoTransferencias"], DepositoTransferencias)) ChangeTracker.OriginalValues.Remove("DepositoTransferencias");
                else ChangeTracker.RecordOriginalValue("DepositoTransferencias", previousValue);
                // A newly referenced deposit is put under tracking so its own edits are recorded
                // too.
                if (DepositoTransferencias != null && !DepositoTransferencias.ChangeTracker.ChangeTrackingEnabled) DepositoTransferencias.StartTracking();
            }
        }
        /// <summary>
        /// Same steps as FixupDepositoTransferencias, for DepositoVentas and each deposit's
        /// SucursalesDepositoVentas.
        /// </summary>
        private void FixupDepositoVentas(Deposito previousValue)
        {
            if (IsDeserializing) return;
            // Detaches this branch from the previous sales deposit's list.
            if (previousValue != null && previousValue.SucursalesDepositoVentas.Contains(this)) previousValue.SucursalesDepositoVentas.Remove(this);
            // Adds this branch to the new deposit's list once, copies the deposit ID into
            // IDDepositoVentas, and clears the key for a null reference unless ManualPropertySet.
            if (DepositoVentas != null) { if (!DepositoVentas.SucursalesDepositoVentas.Contains(this)) DepositoVentas.SucursalesDepositoVentas.Add(this); IDDepositoVentas = DepositoVentas.IDDeposito; }
            else if (!ChangeTracker.ManualPropertySet) IDDepositoVentas = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // An undone change removes the original entry; otherwise the previous deposit is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoVentas") && ReferenceEquals(ChangeTracker.OriginalValues["DepositoVentas"], DepositoVentas)) ChangeTracker.OriginalValues.Remove("DepositoVentas");
                else ChangeTracker.RecordOriginalValue("DepositoVentas", previousValue);
                if (DepositoVentas != null && !DepositoVentas.ChangeTracker.ChangeTrackingEnabled) DepositoVentas.StartTracking();
            }
        }
        private void FixupDepositos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added Deposito gets this branch as its Sucursal; tracking and recording follow
            // only when enabled.
            if (e.NewItems != null) foreach (Deposito item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Depositos", item); } }
            // Clears the deposit's Sucursal only if it still points here.
            if (e.OldItems != null) foreach (Deposito item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Depositos", item); }
        }
        /// <summary>
        /// Unlike the deposit fixups, keeps no inverse collection on Direccion and does not clear
        /// IDDireccion for a null reference.
        /// </summary>
        private void FixupDireccion(Direccion previousValue)
        {
            if (IsDeserializing) return;
            // Copies the address ID into IDDireccion; through that setter the change is recorded
            // and can mark the entity Modified.
            if (Direccion != null) { IDDireccion = Direccion.IDDireccion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo check as the other references: restoring the recorded original removes
                // its entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion") && ReferenceEquals(ChangeTracker.OriginalValues["Direccion"], Direccion)) ChangeTracker.OriginalValues.Remove("Direccion");
                else ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled) Direccion.StartTracking();
            }
        }
        private void FixupEmpleadosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item's Sucursal is set to this branch, then tracked and recorded when
            // tracking is on.
            if (e.NewItems != null) foreach (SucursalEmpleadosFijos item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosFijos", item); } }
            if (e.OldItems != null) foreach (SucursalEmpleadosFijos item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosFijos", item); }
        }
        private void FixupEmpleadosVar(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same as FixupEmpleadosFijos, for SucursalEmpleadosVar items.
            if (e.NewItems != null) foreach (SucursalEmpleadosVar item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosVar", item); } }
            if (e.OldItems != null) foreach (SucursalEmpleadosVar item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosVar", item); }
        }
        /// <summary>
        /// Like FixupDireccion: syncs IDEmpresa for a non-null Empresa and keeps no inverse
        /// collection.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing) return;
            if (Empresa != null) { IDEmpresa = Empresa.IDEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the original Empresa removes its entry; any other change records the
                // previous one.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa") && ReferenceEquals(ChangeTracker.OriginalValues["Empresa"], Empresa)) ChangeTracker.OriginalValues.Remove("Empresa");
                else ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled) Empresa.StartTracking();
            }
        }
        private void FixupEncuestas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Many-to-many link: this branch is added to the survey's SucursalesDestino only if
            // missing, which stops the inverse handler from adding it back again.
            if (e.NewItems != null) foreach (Encuesta item in e.NewItems) { if (!item.SucursalesDestino.Contains(this)) item.SucursalesDestino.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Encuestas", item); } }
            // Removes this branch from the survey's SucursalesDestino if present, then records the
            // removal when tracking is on.
            if (e.OldItems != null) foreach (Encuesta item in e.OldItems) { if (item.SucursalesDestino.Contains(this)) item.SucursalesDestino.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Encuestas", item); }
        }
        private void FixupEntradasSalidas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item's Sucursal is set to this branch before tracking and recording.
            if (e.NewItems != null) foreach (EntradaSalida item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EntradasSalidas", item); } }
            if (e.OldItems != null) foreach (EntradaSalida item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EntradasSalidas", item); }
        }
        private void FixupImagen(Imagen previousValue)
        {
            if (IsDeserializing) return;
            // Detaches this branch from the previous image's Sucursales list.
            if (previousValue != null && previousValue.Sucursales.Contains(this)) previousValue.Sucursales.Remove(this);
            // Adds this branch to the new image's Sucursales once and copies its ID into IDImagen;
            // a null Imagen leaves IDImagen unchanged.
            if (Imagen != null) { if (!Imagen.Sucursales.Contains(this)) Imagen.Sucursales.Add(this); IDImagen = Imagen.IDImagen; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo check: restoring the original Imagen removes the recorded entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Imagen") && ReferenceEquals(ChangeTracker.OriginalValues["Imagen"], Imagen)) ChangeTracker.OriginalValues.Remove("Imagen");
                else ChangeTracker.RecordOriginalValue("Imagen", previousValue);
                if (Imagen != null && !Imagen.ChangeTracker.ChangeTrackingEnabled) Imagen.StartTracking();
            }
        }
        private void FixupImagenReportes(Imagen previousValue)
        {
            if (IsDeserializing) return;
            // Uses Sucursal1 as the inverse list, keeping the report-image role apart from
            // Imagen's Sucursales.
            if (previousValue != null && previousValue.Sucursal1.Contains(this)) previousValue.Sucursal1.Remove(this);
            // Adds this branch to the new report image's Sucursal1 once and copies its ID into
            // IDImagenReportes; a null reference leaves the key unchanged.
            if (ImagenReportes != null) { if (!ImagenReportes.Sucursal1.Contains(this)) ImagenReportes.Sucursal1.Add(this); IDImagenReportes = ImagenReportes.IDImagen; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImagenReportes") && ReferenceEquals(ChangeTracker.OriginalValues["ImagenReportes"], ImagenReportes)) ChangeTracker.OriginalValues.Remove("ImagenReportes");
                else ChangeTracker.RecordOriginalValue("ImagenReportes", previousValue);
                if (ImagenReportes != null && !ImagenReportes.ChangeTracker.ChangeTrackingEnabled) ImagenReportes.StartTracking();
            }
        }
        private void FixupImpresoras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added FormularioNumerador gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (FormularioNumerador item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Impresoras", item); } }
            if (e.OldItems != null) foreach (FormularioNumerador item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Impresoras", item); }
        }
        private void FixupLimitesStockDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets the destination role only; the item's SucursalOrigen is untouched.
            if (e.NewItems != null) foreach (StockSucursalLimite item in e.NewItems) { item.SucursalDestino = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("LimitesStockDestino", item); } }
            if (e.OldItems != null) foreach (StockSucursalLimite item in e.OldItems) { if (ReferenceEquals(item.SucursalDestino, this)) item.SucursalDestino = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("LimitesStockDestino", item); }
        }
        private void FixupLimitesStockOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets the origin role only; the item's SucursalDestino is untouched.
            if (e.NewItems != null) foreach (StockSucursalLimite item in e.NewItems) { item.SucursalOrigen = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("LimitesStockOrigen", item); } }
            if (e.OldItems != null) foreach (StockSucursalLimite item in e.OldItems) { if (ReferenceEquals(item.SucursalOrigen, this)) item.SucursalOrigen = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("LimitesStockOrigen", item); }
        }
        private void FixupListasPrecios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item's Sucursal is set to this branch.
            if (e.NewItems != null) foreach (ListaPrecioSucursal item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ListasPrecios", item); } }
            if (e.OldItems != null) foreach (ListaPrecioSucursal item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ListasPrecios", item); }
        }
        private void FixupMOVIMIENTO_FIDELIZACION(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added MovimientoFidelizacion gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION", item); }
        }
        private void FixupMonedasCotizaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added MonedaCotizacion gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (MonedaCotizacion item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MonedasCotizaciones", item); } }
            if (e.OldItems != null) foreach (MonedaCotizacion item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MonedasCotizaciones", item); }
        }
        private void FixupNumeradoresDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added SucursalNumeradorDoc gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (SucursalNumeradorDoc item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("NumeradoresDocumentos", item); } }
            if (e.OldItems != null) foreach (SucursalNumeradorDoc item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("NumeradoresDocumentos", item); }
        }
        private void FixupObjetivos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added ObjetivoSucursal gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (ObjetivoSucursal item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Objetivos", item); } }
            if (e.OldItems != null) foreach (ObjetivoSucursal item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Objetivos", item); }
        }
        private void FixupOrdenes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Links through SucursalRecepcion, so the order's reception branch becomes this one.
            if (e.NewItems != null) foreach (Orden item in e.NewItems) { item.SucursalRecepcion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Ordenes", item); } }
            // Clears SucursalRecepcion only if it still points here.
            if (e.OldItems != null) foreach (Orden item in e.OldItems) { if (ReferenceEquals(item.SucursalRecepcion, this)) item.SucursalRecepcion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Ordenes", item); }
        }
        private void FixupPOSs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added POS gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (POS item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("POSs", item); } }
            if (e.OldItems != null) foreach (POS item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("POSs", item); }
        }
        private void FixupPedidosDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets each Pedido's SucursalDestino to this branch.
            if (e.NewItems != null) foreach (Pedido item in e.NewItems) { item.SucursalDestino = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PedidosDestino", item); } }
            if (e.OldItems != null) foreach (Pedido item in e.OldItems) { if (ReferenceEquals(item.SucursalDestino, this)) item.SucursalDestino = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PedidosDestino", item); }
        }
        private void FixupPedidosOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets each Pedido's SucursalOrigen to this branch.
            if (e.NewItems != null) foreach (Pedido item in e.NewItems) { item.SucursalOrigen = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PedidosOrigen", item); } }
            if (e.OldItems != null) foreach (Pedido item in e.OldItems) { if (ReferenceEquals(item.SucursalOrigen, this)) item.SucursalOrigen = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PedidosOrigen", item); }
        }
        private void FixupPlanesPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Many-to-many: this branch is added to the plan's Sucursales only if missing, which
            // ends the mutual add.
            if (e.NewItems != null) foreach (PlanPagos item in e.NewItems) { if (!item.Sucursales.Contains(this)) item.Sucursales.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PlanesPagos", item); } }
            if (e.OldItems != null) foreach (PlanPagos item in e.OldItems) { if (item.Sucursales.Contains(this)) item.Sucursales.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PlanesPagos", item); }
        }
        private void FixupPromocionesFinancieras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same many-to-many handling through PromocionFinanciera.Sucursales.
            if (e.NewItems != null) foreach (PromocionFinanciera item in e.NewItems) { if (!item.Sucursales.Contains(this)) item.Sucursales.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesFinancieras", item); } }
            if (e.OldItems != null) foreach (PromocionFinanciera item in e.OldItems) { if (item.Sucursales.Contains(this)) item.Sucursales.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesFinancieras", item); }
        }
        private void FixupPromocionesGrupos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same many-to-many handling through PromocionesGrupo.Sucursales.
            if (e.NewItems != null) foreach (PromocionesGrupo item in e.NewItems) { if (!item.Sucursales.Contains(this)) item.Sucursales.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesGrupos", item); } }
            if (e.OldItems != null) foreach (PromocionesGrupo item in e.OldItems) { if (item.Sucursales.Contains(this)) item.Sucursales.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesGrupos", item); }
        }
        private void FixupReservasMercaderiaDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets each reservation's SucursalDestino to this branch.
            if (e.NewItems != null) foreach (ReservaMercaderia item in e.NewItems) { item.SucursalDestino = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderiaDestino", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderia item in e.OldItems) { if (ReferenceEquals(item.SucursalDestino, this)) item.SucursalDestino = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderiaDestino", item); }
        }
        private void FixupReservasMercaderiaOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets each reservation's SucursalOrigen to this branch.
            if (e.NewItems != null) foreach (ReservaMercaderia item in e.NewItems) { item.SucursalOrigen = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderiaOrigen", item); } }
            if (e.OldItems != null) foreach (ReservaMercaderia item in e.OldItems) { if (ReferenceEquals(item.SucursalOrigen, this)) item.SucursalOrigen = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderiaOrigen", item); }
        }
        private void FixupRestriccionesProductos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added ProductoRestriccion gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (ProductoRestriccion item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("RestriccionesProductos", item); } }
            if (e.OldItems != null) foreach (ProductoRestriccion item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("RestriccionesProductos", item); }
        }
        private void FixupResultadosEncuestas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added EncuestaResultado gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (EncuestaResultado item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResultadosEncuestas", item); } }
            if (e.OldItems != null) foreach (EncuestaResultado item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResultadosEncuestas", item); }
        }
        private void FixupResumenesStockActual(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added ResumenStockActual gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (ResumenStockActual item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResumenesStockActual", item); } }
            if (e.OldItems != null) foreach (ResumenStockActual item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResumenesStockActual", item); }
        }
        private void FixupZona(Zona previousValue)
        {
            if (IsDeserializing) return;
            // Detaches this branch from the previous zone's Sucursales list.
            if (previousValue != null && previousValue.Sucursales.Contains(this)) previousValue.Sucursales.Remove(this);
            // Adds this branch to the new zone's Sucursales once and copies the ID into IDZona; a
            // null Zona leaves IDZona unchanged.
            if (Zona != null) { if (!Zona.Sucursales.Contains(this)) Zona.Sucursales.Add(this); IDZona = Zona.IDZona; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the original Zona removes the recorded entry; otherwise the previous
                // zone is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Zona") && ReferenceEquals(ChangeTracker.OriginalValues["Zona"], Zona)) ChangeTracker.OriginalValues.Remove("Zona");
                else ChangeTracker.RecordOriginalValue("Zona", previousValue);
                if (Zona != null && !Zona.ChangeTracker.ChangeTrackingEnabled) Zona.StartTracking();
            }
        }
        private void FixupAutorizaVales1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Trace A.AutorizaVales1.Add(B): B.AutorizaVales2 lacks A, so A is added there, which
            // runs B's FixupAutorizaVales2; A.AutorizaVales1 already holds B, so nothing more is
            // added and each side records its own addition.
            if (e.NewItems != null) foreach (Sucursal item in e.NewItems) { if (!item.AutorizaVales2.Contains(this)) item.AutorizaVales2.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AutorizaVales1", item); } }
            // Removal mirrors addition: this branch is taken out of the other branch's
            // AutorizaVales2, whose handler finds nothing left to remove here.
            if (e.OldItems != null) foreach (Sucursal item in e.OldItems) { if (item.AutorizaVales2.Contains(this)) item.AutorizaVales2.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AutorizaVales1", item); }
        }
        private void FixupAutorizaVales2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Mirror of FixupAutorizaVales1: adds this branch to the other branch's AutorizaVales1
            // if it is missing.
            if (e.NewItems != null) foreach (Sucursal item in e.NewItems) { if (!item.AutorizaVales1.Contains(this)) item.AutorizaVales1.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AutorizaVales2", item); } }
            if (e.OldItems != null) foreach (Sucursal item in e.OldItems) { if (item.AutorizaVales1.Contains(this)) item.AutorizaVales1.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AutorizaVales2", item); }
        }
        private void FixupGruposSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // No back-reference or inverse collection is touched; added groups are only put under
            // tracking and recorded.
            if (e.NewItems != null) foreach (GrupoSucursales item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("GruposSucursales", item); } }
            if (e.OldItems != null) foreach (GrupoSucursales item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("GruposSucursales", item); }
        }
        private void FixupDatos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added SucursalDatos item gets this branch as its Sucursal.
            if (e.NewItems != null) foreach (SucursalDatos item in e.NewItems) { item.Sucursal = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Datos", item); } }
            if (e.OldItems != null) foreach (SucursalDatos item in e.OldItems) { if (ReferenceEquals(item.Sucursal, this)) item.Sucursal = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Datos", item); }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, and the hash below uses ID for stored entities
        /// (ID 42 hashes to 42) and the object hash when ID is 0 or less. Any Contains or Remove
        /// that compares with Equals, as List and Collection do, follows this rule instead of
        /// reference identity.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
