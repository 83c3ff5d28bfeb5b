/*
 * Keeps one user record as a serializable self-tracking entity. Scalar setters record the old
 * value in the ObjectChangeTracker and raise a change that moves the state to Modified. The
 * Empleado and Foto references and every collection navigation route changes through a Fixup
 * method, which sets the inverse side on the related entity and records the change. Data contract
 * serialization carries the fields, the collections and the tracker itself; while it runs every
 * Fixup is skipped, and when it ends tracking is switched on. Moving the tracker to Deleted
 * empties every navigation.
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
    [KnownType(typeof(Empleado))]
    [KnownType(typeof(Encuesta))]
    [KnownType(typeof(EntradaSalida))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(GadgetWindowUsuario))]
    [KnownType(typeof(GadgetUsuario))]
    [KnownType(typeof(ListaPrecioUsrsAut))]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(PermisoSeguridad))]
    [KnownType(typeof(RestriccionAccesoUsuario))]
    [KnownType(typeof(EncuestaResultado))]
    [KnownType(typeof(Surtido))]
    [KnownType(typeof(TipoMovimientoCaja))]
    [KnownType(typeof(Vale))]
    public partial class Usuario : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDUsuario; } }
        public static string StaticIDPropertyName { get { return "IDUsuario"; } }
        public string IDPropertyName { get { return "IDUsuario"; } }
        /// <summary>
        /// The key is the single IDUsuario column, so both HasOnePropertyID members report true and
        /// both IDPropertyName members name that column.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field for the key: ID and IDUsuario both read it, and GetHashCode uses it once
        /// it is positive.
        /// </summary>
        private long _iDUsuario;
        /// <summary>
        /// Unlike the other scalars, the key records no original value. It can change freely while
        /// tracking is off or while the entity is Added. For a tracked entity in any other state, a
        /// different value throws InvalidOperationException before anything is written. Assigning
        /// the value it already holds does nothing and raises nothing.
        /// </summary>
        [DataMember] public long IDUsuario { get { return _iDUsuario; } set { if (_iDUsuario != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDUsuario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDUsuario = value; OnPropertyChanged("IDUsuario"); } } }
        private string _nombreUsuario;
        /// <summary>
        /// Scalar pattern shared by the setters below. An equal value is ignored. Otherwise the old
        /// value goes to RecordOriginalValue before the field is overwritten, and OnPropertyChanged
        /// then marks the entity Modified unless it is Added or Deleted. The recording has to come
        /// before the assignment, because afterwards the field would already hold the new value.
        /// </summary>
        [DataMember] public string NombreUsuario { get { return _nombreUsuario; } set { if (_nombreUsuario != value) { ChangeTracker.RecordOriginalValue("NombreUsuario", _nombreUsuario); _nombreUsuario = value; OnPropertyChanged("NombreUsuario"); } } }
        private string _password;
        /// <summary>
        /// Stored and serialized exactly as assigned. Strings compare by value here, so assigning
        /// the same text again does not mark the entity Modified.
        /// </summary>
        [DataMember] public string Password { get { return _password; } set { if (_password != value) { ChangeTracker.RecordOriginalValue("Password", _password); _password = value; OnPropertyChanged("Password"); } } }
        private string _codigoBarras;
        [DataMember] public string CodigoBarras { get { return _codigoBarras; } set { if (_codigoBarras != value) { ChangeTracker.RecordOriginalValue("CodigoBarras", _codigoBarras); _codigoBarras = value; OnPropertyChanged("CodigoBarras"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Creation audit pair: UsrCreacion and FechaCreacion are non-nullable, so a fresh entity
        /// holds 0 and DateTime.MinValue until they are set.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// The modification audit pair is nullable. The lifted != on long? and DateTime? treats
        /// null and a value as different, so clearing a set value still records the original and
        /// marks the entity Modified.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDEmpleado;
        /// <summary>
        /// Foreign key to Empleado. Outside deserialization, if an attached Empleado has an
        /// IDCliente that differs from the new id, the reference is dropped first, which runs
        /// FixupEmpleado with the old employee. Example: Empleado.IDCliente is 7 and IDEmpleado is
        /// set to 9, so Empleado becomes null and the field becomes 9; setting 7 instead keeps the
        /// reference. FixupEmpleado writes this key from IDCliente itself, so that write never
        /// drops the reference it has just set.
        /// </summary>
        [DataMember] public long IDEmpleado { get { return _iDEmpleado; } set { if (_iDEmpleado != value) { ChangeTracker.RecordOriginalValue("IDEmpleado", _iDEmpleado); if (!IsDeserializing && Empleado != null && Empleado.IDCliente != value) Empleado = null; _iDEmpleado = value; OnPropertyChanged("IDEmpleado"); } } }
        private long? _iDFoto;
        /// <summary>
        /// Same pattern for the photo key, checked against Foto.IDImagen. The IsDeserializing guard
        /// lets the serializer write the key while the Foto reference is already in place without
        /// dropping it.
        /// </summary>
        [DataMember] public long? IDFoto { get { return _iDFoto; } set { if (_iDFoto != value) { ChangeTracker.RecordOriginalValue("IDFoto", _iDFoto); if (!IsDeserializing && Foto != null && Foto.IDImagen != value) Foto = null; _iDFoto = value; OnPropertyChanged("IDFoto"); } } }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
        [DataMember] public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            // Lazy creation: the first read builds an empty collection and hooks
            // FixupAsuntosCliente. Reads therefore never return null, and every later Add or
            // Remove reaches the fixup. Each collection below follows this pattern with its own
            // handler.
            get { if (_asuntosCliente == null) { _asuntosCliente = new TrackableCollection<AsuntoCliente>(); _asuntosCliente.CollectionChanged += FixupAsuntosCliente; } return _asuntosCliente; }
            // Replacing the whole collection is allowed only while tracking is off or
            // ManualPropertySet is on; otherwise it throws. The handler moves from the old
            // instance to the new one, so edits to the detached collection no longer touch this
            // user. Items already in the new collection get no fixup. The change raises only a
            // navigation notification, which leaves the entity state as it was.
            set { if (!ReferenceEquals(_asuntosCliente, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_asuntosCliente != null) _asuntosCliente.CollectionChanged -= FixupAsuntosCliente; _asuntosCliente = value; if (_asuntosCliente != null) _asuntosCliente.CollectionChanged += FixupAsuntosCliente; OnNavigationPropertyChanged("AsuntosCliente"); } }
        }
        private Empleado _empleado;
        /// <summary>
        /// Reference setter: a different instance is stored first, so FixupEmpleado sees the new
        /// value in Empleado and the old one as previousValue. With ManualPropertySet on, only the
        /// field changes: there is no inverse fixup, no original value and no notification.
        /// </summary>
        [DataMember] public Empleado Empleado { get { return _empleado; } set { if (!ReferenceEquals(_empleado, value)) { var previousValue = _empleado; _empleado = value; if (!ChangeTracker.ManualPropertySet) { FixupEmpleado(previousValue); OnNavigationPropertyChanged("Empleado"); } } } }
        private TrackableCollection<Encuesta> _encuestas;
        [DataMember] public TrackableCollection<Encuesta> Encuestas
        {
            get { if (_encuestas == null) { _encuestas = new TrackableCollection<Encuesta>(); _encuestas.CollectionChanged += FixupEncuestas; } return _encuestas; }
            set { if (!ReferenceEquals(_encuestas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_encuestas != null) _encuestas.CollectionChanged -= FixupEncuestas; _encuestas = value; if (_encuestas != null) _encuestas.CollectionChanged += FixupEncuestas; OnNavigationPropertyChanged("Encuestas"); } }
        }
        private TrackableCollection<EntradaSalida> _entradasSalidas;
        [DataMember] public TrackableCollection<EntradaSalida> EntradasSalidas
        {
            get { if (_entradasSalidas == null) { _entradasSalidas = new TrackableCollection<EntradaSalida>(); _entradasSalidas.CollectionChanged += FixupEntradasSalidas; } return _entradasSalidas; }
            set { if (!ReferenceEquals(_entradasSalidas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_entradasSalidas != null) _entradasSalidas.CollectionChanged -= FixupEntradasSalidas; _entradasSalidas = value; if (_entradasSalidas != null) _entradasSalidas.CollectionChanged += FixupEntradasSalidas; OnNavigationPropertyChanged("EntradasSalidas"); } }
        }
        private Imagen _foto;
        /// <summary>
        /// Works like Empleado, except that the inverse side is the image's Usuarios collection
        /// instead of a single reference.
        /// </summary>
        [DataMember] public Imagen Foto { get { return _foto; } set { if (!ReferenceEquals(_foto, value)) { var previousValue = _foto; _foto = value; if (!ChangeTracker.ManualPropertySet) { FixupFoto(previousValue); OnNavigationPropertyChanged("Foto"); } } } }
        private TrackableCollection<GadgetWindowUsuario> _gadgetWindows;
        [DataMember] public TrackableCollection<GadgetWindowUsuario> GadgetWindows
        {
            get { if (_gadgetWindows == null) { _gadgetWindows = new TrackableCollection<GadgetWindowUsuario>(); _gadgetWindows.CollectionChanged += FixupGadgetWindows; } return _gadgetWindows; }
            set { if (!ReferenceEquals(_gadgetWindows, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_gadgetWindows != null) _gadgetWindows.CollectionChanged -= FixupGadgetWindows; _gadgetWindows = value; if (_gadgetWindows != null) _gadgetWindows.CollectionChanged += FixupGadgetWindows; OnNavigationPropertyChanged("GadgetWindows"); } }
        }
        private TrackableCollection<GadgetUsuario> _gadgets;
        [DataMember] public TrackableCollection<GadgetUsuario> Gadgets
        {
            get { if (_gadgets == null) { _gadgets = new TrackableCollection<GadgetUsuario>(); _gadgets.CollectionChanged += FixupGadgets; } return _gadgets; }
            set { if (!ReferenceEquals(_gadgets, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_gadgets != null) _gadgets.CollectionChanged -= FixupGadgets; _gadgets = value; if (_gadgets != null) _gadgets.CollectionChanged += FixupGadgets; OnNavigationPropertyChanged("Gadgets"); } }
        }
        private TrackableCollection<ListaPrecioUsrsAut> _listasPrecioAutoriza;
        [DataMember] public TrackableCollection<ListaPrecioUsrsAut> ListasPrecioAutoriza
        {
            get { if (_listasPrecioAutoriza == null) { _listasPrecioAutoriza = new TrackableCollection<ListaPrecioUsrsAut>(); _listasPrecioAutoriza.CollectionChanged += FixupListasPrecioAutoriza; } return _listasPrecioAutoriza; }
            set { if (!ReferenceEquals(_listasPrecioAutoriza, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_listasPrecioAutoriza != null) _listasPrecioAutoriza.CollectionChanged -= FixupListasPrecioAutoriza; _listasPrecioAutoriza = value; if (_listasPrecioAutoriza != null) _listasPrecioAutoriza.CollectionChanged += FixupListasPrecioAutoriza; OnNavigationPropertyChanged("ListasPrecioAutoriza"); } }
        }
        private TrackableCollection<Pedido> _pedido;
        /// <summary>
        /// Items in this collection point back through UsuarioPicking, not Usuario, as FixupPedido
        /// shows.
        /// </summary>
        [DataMember] public TrackableCollection<Pedido> Pedido
        {
            get { if (_pedido == null) { _pedido = new TrackableCollection<Pedido>(); _pedido.CollectionChanged += FixupPedido; } return _pedido; }
            set { if (!ReferenceEquals(_pedido, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedido != null) _pedido.CollectionChanged -= FixupPedido; _pedido = value; if (_pedido != null) _pedido.CollectionChanged += FixupPedido; OnNavigationPropertyChanged("Pedido"); } }
        }
        private TrackableCollection<PermisoSeguridad> _permisosSeguridad;
        [DataMember] public TrackableCollection<PermisoSeguridad> PermisosSeguridad
        {
            get { if (_permisosSeguridad == null) { _permisosSeguridad = new TrackableCollection<PermisoSeguridad>(); _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad; } return _permisosSeguridad; }
            set { if (!ReferenceEquals(_permisosSeguridad, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_permisosSeguridad != null) _permisosSeguridad.CollectionChanged -= FixupPermisosSeguridad; _permisosSeguridad = value; if (_permisosSeguridad != null) _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad; OnNavigationPropertyChanged("PermisosSeguridad"); } }
        }
        private TrackableCollection<RestriccionAccesoUsuario> _restriccionesAcceso;
        [DataMember] public TrackableCollection<RestriccionAccesoUsuario> RestriccionesAcceso
        {
            get { if (_restriccionesAcceso == null) { _restriccionesAcceso = new TrackableCollection<RestriccionAccesoUsuario>(); _restriccionesAcceso.CollectionChanged += FixupRestriccionesAcceso; } return _restriccionesAcceso; }
            set { if (!ReferenceEquals(_restriccionesAcceso, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_restriccionesAcceso != null) _restriccionesAcceso.CollectionChanged -= FixupRestriccionesAcceso; _restriccionesAcceso = value; if (_restriccionesAcceso != null) _restriccionesAcceso.CollectionChanged += FixupRestriccionesAcceso; OnNavigationPropertyChanged("RestriccionesAcceso"); } }
        }
        private TrackableCollection<EncuestaResultado> _resultadosEncuesta;
        [DataMember] public TrackableCollection<EncuestaResultado> ResultadosEncuesta
        {
            get { if (_resultadosEncuesta == null) { _resultadosEncuesta = new TrackableCollection<EncuestaResultado>(); _resultadosEncuesta.CollectionChanged += FixupResultadosEncuesta; } return _resultadosEncuesta; }
            set { if (!ReferenceEquals(_resultadosEncuesta, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resultadosEncuesta != null) _resultadosEncuesta.CollectionChanged -= FixupResultadosEncuesta; _resultadosEncuesta = value; if (_resultadosEncuesta != null) _resultadosEncuesta.CollectionChanged += FixupResultadosEncuesta; OnNavigationPropertyChanged("ResultadosEncuesta"); } }
        }
        private TrackableCollection<Surtido> _surtidosAsignados;
        [DataMember] public TrackableCollection<Surtido> SurtidosAsignados
        {
            get { if (_surtidosAsignados == null) { _surtidosAsignados = new TrackableCollection<Surtido>(); _surtidosAsignados.CollectionChanged += FixupSurtidosAsignados; } return _surtidosAsignados; }
            set { if (!ReferenceEquals(_surtidosAsignados, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_surtidosAsignados != null) _surtidosAsignados.CollectionChanged -= FixupSurtidosAsignados; _surtidosAsignados = value; if (_surtidosAsignados != null) _surtidosAsignados.CollectionChanged += FixupSurtidosAsignados; OnNavigationPropertyChanged("SurtidosAsignados"); } }
        }
        private TrackableCollection<Surtido> _surtidosControlador1;
        /// <summary>
        /// Surtido sits in three collections, and each one is tied to its own inverse reference:
        /// UsuarioAsignado, UsuarioControlador1 or UsuarioControlador2. Adding a Surtido to one of
        /// them therefore leaves its links for the other two untouched.
        /// </summary>
        [DataMember] public TrackableCollection<Surtido> SurtidosControlador1
        {
            get { if (_surtidosControlador1 == null) { _surtidosControlador1 = new TrackableCollection<Surtido>(); _surtidosControlador1.CollectionChanged += FixupSurtidosControlador1; } return _surtidosControlador1; }
            set { if (!ReferenceEquals(_surtidosControlador1, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_surtidosControlador1 != null) _surtidosControlador1.CollectionChanged -= FixupSurtidosControlador1; _surtidosControlador1 = value; if (_surtidosControlador1 != null) _surtidosControlador1.CollectionChanged += FixupSurtidosControlador1; OnNavigationPropertyChanged("SurtidosControlador1"); } }
        }
        private TrackableCollection<Surtido> _surtidosControlador2;
        [DataMember] public TrackableCollection<Surtido> SurtidosControlador2
        {
            get { if (_surtidosControlador2 == null) { _surtidosControlador2 = new TrackableCollection<Surtido>(); _surtidosControlador2.CollectionChanged += FixupSurtidosControlador2; } return _surtidosControlador2; }
            set { if (!ReferenceEquals(_surtidosControlador2, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_surtidosControlador2 != null) _surtidosControlador2.CollectionChanged -= FixupSurtidosControlador2; _surtidosControlador2 = value; if (_surtidosControlador2 != null) _surtidosControlador2.CollectionChanged += FixupSurtidosControlador2; OnNavigationPropertyChanged("SurtidosControlador2"); } }
        }
        private TrackableCollection<TipoMovimientoCaja> _tiposMovimientosCaja;
        [DataMember] public TrackableCollection<TipoMovimientoCaja> TiposMovimientosCaja
        {
            get { if (_tiposMovimientosCaja == null) { _tiposMovimientosCaja = new TrackableCollection<TipoMovimientoCaja>(); _tiposMovimientosCaja.CollectionChanged += FixupTiposMovimientosCaja; } return _tiposMovimientosCaja; }
            set { if (!ReferenceEquals(_tiposMovimientosCaja, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tiposMovimientosCaja != null) _tiposMovimientosCaja.CollectionChanged -= FixupTiposMovimientosCaja; _tiposMovimientosCaja = value; if (_tiposMovimientosCaja != null) _tiposMovimientosCaja.CollectionChanged += FixupTiposMovimientosCaja; OnNavigationPropertyChanged("TiposMovimientosCaja"); } }
        }
        private TrackableCollection<Vale> _valesCancelacion;
        [DataMember] public TrackableCollection<Vale> ValesCancelacion
        {
            get { if (_valesCancelacion == null) { _valesCancelacion = new TrackableCollection<Vale>(); _valesCancelacion.CollectionChanged += FixupValesCancelacion; } return _valesCancelacion; }
            set { if (!ReferenceEquals(_valesCancelacion, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_valesCancelacion != null) _valesCancelacion.CollectionChanged -= FixupValesCancelacion; _valesCancelacion = value; if (_valesCancelacion != null) _valesCancelacion.CollectionChanged += FixupValesCancelacion; OnNavigationPropertyChanged("ValesCancelacion"); } }
        }

        #region ChangeTracking
        /// <summary>
        /// Explicit interface event: subscribers attach through INotifyPropertyChanged, and the
        /// private event below holds them for OnPropertyChanged and OnNavigationPropertyChanged to
        /// raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The state moves to Modified before subscribers are told, so a handler that reads
            // ChangeTracker.State already sees it. Example: Unchanged becomes Modified, while
            // Added stays Added and Deleted stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify and never touch the state. The Fixup methods record them
        /// as collection additions, removals or original values instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Serialized with the entity, so the state, original values and recorded collection
        /// changes travel with the user.
        /// </summary>
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // A lazily created tracker is subscribed to ObjectStateChanging so that a move to
            // Deleted can clear the navigations.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // A tracker assigned here, for example by the serializer, replaces the current one.
            // The handler is unhooked from the old tracker and hooked to the new one, so only the
            // current tracker can trigger ClearNavigationProperties. Assigning null leaves no
            // tracker, and the next read of ChangeTracker builds a fresh one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. Every
        /// Fixup method and the IDEmpleado and IDFoto reference checks consult it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Runs before any member is read. Setters and collection events fired while the serializer
        /// fills the object therefore skip their fixups and record nothing.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Runs after all members are read, so references the serializer set directly were never
        /// fixed up or recorded as changes. Tracking is then switched on for every deserialized
        /// user, whatever the serialized tracker carried.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Called when the state changes to Deleted. Setting Empleado and Foto to null goes through
        /// their setters, so FixupEmpleado and FixupFoto detach this user from the old employee and
        /// image. Each Clear goes through its collection, whose change event reaches the matching
        /// Fixup handler. Those handlers act only on NewItems and OldItems, so an event that
        /// carries neither leaves the items' back-references as they were.
        /// </summary>
        protected virtual void ClearNavigationProperties() { AsuntosCliente.Clear(); Empleado = null; Encuestas.Clear(); EntradasSalidas.Clear(); Foto = null; GadgetWindows.Clear(); Gadgets.Clear(); ListasPrecioAutoriza.Clear(); Pedido.Clear(); PermisosSeguridad.Clear(); RestriccionesAcceso.Clear(); ResultadosEncuesta.Clear(); SurtidosAsignados.Clear(); SurtidosControlador1.Clear(); SurtidosControlador2.Clear(); TiposMovimientosCaja.Clear(); ValesCancelacion.Clear(); }
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped while deserializing, so items read from the stream keep the references they
            // carried and nothing is recorded.
            if (IsDeserializing) return;
            // Each added item gets this user as UsuarioResponsable. With tracking on, an item that
            // is not tracked yet starts tracking before the addition is recorded, so its later
            // edits are captured too. Example: adding an untracked AsuntoCliente to a tracked user
            // sets its back-reference, starts its tracker and records it under AsuntosCliente.
            if (e.NewItems != null) foreach (AsuntoCliente item in e.NewItems) { item.UsuarioResponsable = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item); } }
            // A removed item is detached only if it still points at this user, so an item already
            // given to another user keeps that user. The removal is recorded whenever tracking is
            // on, even when the back-reference was left alone.
            if (e.OldItems != null) foreach (AsuntoCliente item in e.OldItems) { if (ReferenceEquals(item.UsuarioResponsable, this)) item.UsuarioResponsable = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item); }
        }
        private void FixupEmpleado(Empleado previousValue)
        {
            if (IsDeserializing) return;
            // The old employee loses its User only if it still points at this user, so an employee
            // already linked to another user stays linked.
            if (previousValue != null && ReferenceEquals(previousValue.User, this)) previousValue.User = null;
            // The back-reference and the foreign key follow the new employee. IDEmpleado is taken
            // from Empleado.IDCliente, which the IDEmpleado setter then finds equal, so the
            // reference survives. Setting Empleado to null leaves IDEmpleado at its last value,
            // because a long cannot be cleared.
            if (Empleado != null) { Empleado.User = this; IDEmpleado = Empleado.IDCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original-value bookkeeping: if the recorded original is the very instance now
                // assigned, the reference is back where it started and the entry is removed;
                // otherwise previousValue is recorded. Example: replacing A with B records A, and
                // assigning A again removes that entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empleado") && ReferenceEquals(ChangeTracker.OriginalValues["Empleado"], Empleado)) ChangeTracker.OriginalValues.Remove("Empleado");
                else ChangeTracker.RecordOriginalValue("Empleado", previousValue);
                // A newly assigned employee that is not tracked yet starts tracking, so its own
                // changes are captured alongside this user's.
                if (Empleado != null && !Empleado.ChangeTracker.ChangeTrackingEnabled) Empleado.StartTracking();
            }
        }
        private void FixupEncuestas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Many-to-many: the survey's Usuarios list receives this user, and the Contains check
            // keeps it from being added twice. Tracking and recording follow the same steps as the
            // one-to-many fixups.
            if (e.NewItems != null) foreach (Encuesta item in e.NewItems) { if (!item.Usuarios.Contains(this)) item.Usuarios.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Encuestas", item); } }
            // This user is removed from item.Usuarios only if it is there. The removal from
            // Encuestas is recorded whenever tracking is on.
            if (e.OldItems != null) foreach (Encuesta item in e.OldItems) { if (item.Usuarios.Contains(this)) item.Usuarios.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Encuestas", item); }
        }
        private void FixupEntradasSalidas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same one-to-many fixup, with EntradaSalida pointing back through Usuario.
            if (e.NewItems != null) foreach (EntradaSalida item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EntradasSalidas", item); } }
            if (e.OldItems != null) foreach (EntradaSalida item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EntradasSalidas", item); }
        }
        private void FixupFoto(Imagen previousValue)
        {
            if (IsDeserializing) return;
            // An image has no single back-reference, so this user is taken out of the old image's
            // Usuarios list if present.
            if (previousValue != null && previousValue.Usuarios.Contains(this)) previousValue.Usuarios.Remove(this);
            // This user is added once to the new image's Usuarios, and IDFoto is copied from
            // IDImagen only while a Foto is set; clearing Foto keeps the last IDFoto.
            if (Foto != null) { if (!Foto.Usuarios.Contains(this)) Foto.Usuarios.Add(this); IDFoto = Foto.IDImagen; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value rule as for Empleado, under the key Foto: going back to the
                // recorded image removes the entry, and any other change records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Foto") && ReferenceEquals(ChangeTracker.OriginalValues["Foto"], Foto)) ChangeTracker.OriginalValues.Remove("Foto");
                else ChangeTracker.RecordOriginalValue("Foto", previousValue);
                // A newly assigned image that is not tracked yet starts tracking here.
                if (Foto != null && !Foto.ChangeTracker.ChangeTrackingEnabled) Foto.StartTracking();
            }
        }
        private void FixupGadgetWindows(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Window items point back through Usuario; otherwise this follows the AsuntosCliente
            // fixup step for step.
            if (e.NewItems != null) foreach (GadgetWindowUsuario item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("GadgetWindows", item); } }
            if (e.OldItems != null) foreach (GadgetWindowUsuario item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("GadgetWindows", item); }
        }
        private void FixupGadgets(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Gadget items point back through Usuario and are tracked and recorded under Gadgets.
            if (e.NewItems != null) foreach (GadgetUsuario item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Gadgets", item); } }
            if (e.OldItems != null) foreach (GadgetUsuario item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Gadgets", item); }
        }
        private void FixupListasPrecioAutoriza(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Price-list authorisation items point back through Usuario and are recorded under
            // ListasPrecioAutoriza.
            if (e.NewItems != null) foreach (ListaPrecioUsrsAut item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ListasPrecioAutoriza", item); } }
            if (e.OldItems != null) foreach (ListaPrecioUsrsAut item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ListasPrecioAutoriza", item); }
        }
        private void FixupPedido(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Pedido items are attached through UsuarioPicking; removal clears UsuarioPicking only
            // while it still refers to this user.
            if (e.NewItems != null) foreach (Pedido item in e.NewItems) { item.UsuarioPicking = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Pedido", item); } }
            if (e.OldItems != null) foreach (Pedido item in e.OldItems) { if (ReferenceEquals(item.UsuarioPicking, this)) item.UsuarioPicking = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Pedido", item); }
        }
        private void FixupPermisosSeguridad(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Permission items point back through Usuario and are recorded under
            // PermisosSeguridad.
            if (e.NewItems != null) foreach (PermisoSeguridad item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PermisosSeguridad", item); } }
            if (e.OldItems != null) foreach (PermisoSeguridad item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PermisosSeguridad", item); }
        }
        private void FixupRestriccionesAcceso(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Access restriction items point back through Usuario and are recorded under
            // RestriccionesAcceso.
            if (e.NewItems != null) foreach (RestriccionAccesoUsuario item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("RestriccionesAcceso", item); } }
            if (e.OldItems != null) foreach (RestriccionAccesoUsuario item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("RestriccionesAcceso", item); }
        }
        private void FixupResultadosEncuesta(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Survey result items point back through Usuario and are recorded under
            // ResultadosEncuesta.
            if (e.NewItems != null) foreach (EncuestaResultado item in e.NewItems) { item.Usuario = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResultadosEncuesta", item); } }
            if (e.OldItems != null) foreach (EncuestaResultado item in e.OldItems) { if (ReferenceEquals(item.Usuario, this)) item.Usuario = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResultadosEncuesta", item); }
        }
        private void FixupSurtidosAsignados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets UsuarioAsignado only, so the Surtido's two controller references are not
            // changed by this collection.
            if (e.NewItems != null) foreach (Surtido item in e.NewItems) { item.UsuarioAsignado = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SurtidosAsignados", item); } }
            if (e.OldItems != null) foreach (Surtido item in e.OldItems) { if (ReferenceEquals(item.UsuarioAsignado, this)) item.UsuarioAsignado = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SurtidosAsignados", item); }
        }
        private void FixupSurtidosControlador1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets UsuarioControlador1 only; the recorded collection name keeps it apart from the
            // other two Surtido collections.
            if (e.NewItems != null) foreach (Surtido item in e.NewItems) { item.UsuarioControlador1 = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SurtidosControlador1", item); } }
            if (e.OldItems != null) foreach (Surtido item in e.OldItems) { if (ReferenceEquals(item.UsuarioControlador1, this)) item.UsuarioControlador1 = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SurtidosControlador1", item); }
        }
        private void FixupSurtidosControlador2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets UsuarioControlador2 only, and removal clears it only while it still refers to
            // this user.
            if (e.NewItems != null) foreach (Surtido item in e.NewItems) { item.UsuarioControlador2 = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SurtidosControlador2", item); } }
            if (e.OldItems != null) foreach (Surtido item in e.OldItems) { if (ReferenceEquals(item.UsuarioControlador2, this)) item.UsuarioControlador2 = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SurtidosControlador2", item); }
        }
        private void FixupTiposMovimientosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Cash movement types are attached through UsuarioAutoriza.
            if (e.NewItems != null) foreach (TipoMovimientoCaja item in e.NewItems) { item.UsuarioAutoriza = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientosCaja", item); } }
            if (e.OldItems != null) foreach (TipoMovimientoCaja item in e.OldItems) { if (ReferenceEquals(item.UsuarioAutoriza, this)) item.UsuarioAutoriza = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientosCaja", item); }
        }
        private void FixupValesCancelacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Vales are attached through UsuarioCancelacion; removal clears it only while it still
            // refers to this user.
            if (e.NewItems != null) foreach (Vale item in e.NewItems) { item.UsuarioCancelacion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ValesCancelacion", item); } }
            if (e.OldItems != null) foreach (Vale item in e.OldItems) { if (ReferenceEquals(item.UsuarioCancelacion, this)) item.UsuarioCancelacion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ValesCancelacion", item); }
        }
        #endregion

        /// <summary>
        /// The body is empty, so validation passes for any field values.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so no unique constraint is declared for users and
        /// a caller can change the list without affecting later calls.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual instead of reference identity; GetHashCode below
        /// is overridden to go with it.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
