/*
 * Holds a postal address as a serializable self-tracking entity that other rows point at:
 * DatosEmpresaDireccion, Deposito and Pedido through Direccion, and EnvioVenta twice, through
 * DireccionEnvio and DireccionFacturacion. Scalar setters record old values in the
 * ObjectChangeTracker and mark the entity Modified. Each of the five collections is watched by its
 * own Fixup handler, which points added items back at this address and unlinks removed ones that
 * still point here. Fixups pause during data-contract deserialization, after which tracking is
 * switched on. A move to Deleted empties every collection, and Clone copies the address values
 * into a fresh, unlinked instance.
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
    [KnownType(typeof(DatosEmpresaDireccion))]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(EnvioVenta))]
    [KnownType(typeof(Pedido))]
    public partial class Direccion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDireccion; } }
        /// <summary>
        /// The static and instance members report the same single key property, so the metadata can
        /// be read with or without an instance.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDDireccion"; } }
        public string IDPropertyName { get { return "IDDireccion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDDireccion;
        /// <summary>
        /// Once tracking is on, the key can be set only while the entity is Added; in any other
        /// state the setter throws. No original value is kept for the key.
        /// </summary>
        [DataMember] public long IDDireccion { get { return _iDDireccion; } set { if (_iDDireccion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDireccion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDireccion = value; OnPropertyChanged("IDDireccion"); } } }
        private string _apartamento;
        /// <summary>
        /// Each text field follows one pattern: an equal value is ignored, otherwise the old value
        /// is recorded before the write and OnPropertyChanged may move the entity to Modified. Null
        /// and an empty string count as different values.
        /// </summary>
        [DataMember] public string Apartamento { get { return _apartamento; } set { if (_apartamento != value) { ChangeTracker.RecordOriginalValue("Apartamento", _apartamento); _apartamento = value; OnPropertyChanged("Apartamento"); } } }
        private string _calle;
        [DataMember] public string Calle { get { return _calle; } set { if (_calle != value) { ChangeTracker.RecordOriginalValue("Calle", _calle); _calle = value; OnPropertyChanged("Calle"); } } }
        private string _ciudad;
        [DataMember] public string Ciudad { get { return _ciudad; } set { if (_ciudad != value) { ChangeTracker.RecordOriginalValue("Ciudad", _ciudad); _ciudad = value; OnPropertyChanged("Ciudad"); } } }
        private string _codigoPostal;
        [DataMember] public string CodigoPostal { get { return _codigoPostal; } set { if (_codigoPostal != value) { ChangeTracker.RecordOriginalValue("CodigoPostal", _codigoPostal); _codigoPostal = value; OnPropertyChanged("CodigoPostal"); } } }
        private string _estado;
        [DataMember] public string Estado { get { return _estado; } set { if (_estado != value) { ChangeTracker.RecordOriginalValue("Estado", _estado); _estado = value; OnPropertyChanged("Estado"); } } }
        private bool _isEmpty;
        [DataMember] public bool IsEmpty { get { return _isEmpty; } set { if (_isEmpty != value) { ChangeTracker.RecordOriginalValue("IsEmpty", _isEmpty); _isEmpty = value; OnPropertyChanged("IsEmpty"); } } }
        private string _localidad;
        [DataMember] public string Localidad { get { return _localidad; } set { if (_localidad != value) { ChangeTracker.RecordOriginalValue("Localidad", _localidad); _localidad = value; OnPropertyChanged("Localidad"); } } }
        private string _numero;
        [DataMember] public string Numero { get { return _numero; } set { if (_numero != value) { ChangeTracker.RecordOriginalValue("Numero", _numero); _numero = value; OnPropertyChanged("Numero"); } } }
        private string _direccionCorta;
        [DataMember] public string DireccionCorta { get { return _direccionCorta; } set { if (_direccionCorta != value) { ChangeTracker.RecordOriginalValue("DireccionCorta", _direccionCorta); _direccionCorta = value; OnPropertyChanged("DireccionCorta"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<DatosEmpresaDireccion> _datosEmpresasDirecciones;
        [DataMember] public TrackableCollection<DatosEmpresaDireccion> DatosEmpresasDirecciones
        {
            // Created on first read with FixupDatosEmpresasDirecciones attached, so the collection
            // is never null and each later add or remove goes through the fixup.
            get { if (_datosEmpresasDirecciones == null) { _datosEmpresasDirecciones = new TrackableCollection<DatosEmpresaDireccion>(); _datosEmpresasDirecciones.CollectionChanged += FixupDatosEmpresasDirecciones; } return _datosEmpresasDirecciones; }
            // Replacing the collection is refused under tracking unless the tracker is in
            // manual-set mode. The handler is moved so the old instance stops driving fixups. The
            // other four collection setters follow the same rule.
            set { if (!ReferenceEquals(_datosEmpresasDirecciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_datosEmpresasDirecciones != null) _datosEmpresasDirecciones.CollectionChanged -= FixupDatosEmpresasDirecciones; _datosEmpresasDirecciones = value; if (_datosEmpresasDirecciones != null) _datosEmpresasDirecciones.CollectionChanged += FixupDatosEmpresasDirecciones; OnNavigationPropertyChanged("DatosEmpresasDirecciones"); } }
        }
        private TrackableCollection<Deposito> _depositos;
        [DataMember] public TrackableCollection<Deposito> Depositos
        {
            get { if (_depositos == null) { _depositos = new TrackableCollection<Deposito>(); _depositos.CollectionChanged += FixupDepositos; } return _depositos; }
            set { if (!ReferenceEquals(_depositos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_depositos != null) _depositos.CollectionChanged -= FixupDepositos; _depositos = value; if (_depositos != null) _depositos.CollectionChanged += FixupDepositos; OnNavigationPropertyChanged("Depositos"); } }
        }
        private TrackableCollection<EnvioVenta> _enviosVentas;
        /// <summary>
        /// Holds the EnvioVenta rows whose DireccionEnvio is this address.
        /// </summary>
        [DataMember] public TrackableCollection<EnvioVenta> EnviosVentas
        {
            get { if (_enviosVentas == null) { _enviosVentas = new TrackableCollection<EnvioVenta>(); _enviosVentas.CollectionChanged += FixupEnviosVentas; } return _enviosVentas; }
            set { if (!ReferenceEquals(_enviosVentas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_enviosVentas != null) _enviosVentas.CollectionChanged -= FixupEnviosVentas; _enviosVentas = value; if (_enviosVentas != null) _enviosVentas.CollectionChanged += FixupEnviosVentas; OnNavigationPropertyChanged("EnviosVentas"); } }
        }
        private TrackableCollection<EnvioVenta> _enviosVentasFacturacion;
        /// <summary>
        /// The same EnvioVenta type appears a second time, through DireccionFacturacion. The two
        /// links are independent, so one shipment can sit in both collections of one address, or in
        /// one collection each of two addresses.
        /// </summary>
        [DataMember] public TrackableCollection<EnvioVenta> EnviosVentasFacturacion
        {
            get { if (_enviosVentasFacturacion == null) { _enviosVentasFacturacion = new TrackableCollection<EnvioVenta>(); _enviosVentasFacturacion.CollectionChanged += FixupEnviosVentasFacturacion; } return _enviosVentasFacturacion; }
            set { if (!ReferenceEquals(_enviosVentasFacturacion, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_enviosVentasFacturacion != null) _enviosVentasFacturacion.CollectionChanged -= FixupEnviosVentasFacturacion; _enviosVentasFacturacion = value; if (_enviosVentasFacturacion != null) _enviosVentasFacturacion.CollectionChanged += FixupEnviosVentasFacturacion; OnNavigationPropertyChanged("EnviosVentasFacturacion"); } }
        }
        private string _pais;
        [DataMember] public string Pais { get { return _pais; } set { if (_pais != value) { ChangeTracker.RecordOriginalValue("Pais", _pais); _pais = value; OnPropertyChanged("Pais"); } } }
        private TrackableCollection<Pedido> _pedidos;
        [DataMember] public TrackableCollection<Pedido> Pedidos
        {
            get { if (_pedidos == null) { _pedidos = new TrackableCollection<Pedido>(); _pedidos.CollectionChanged += FixupPedidos; } return _pedidos; }
            set { if (!ReferenceEquals(_pedidos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_pedidos != null) _pedidos.CollectionChanged -= FixupPedidos; _pedidos = value; if (_pedidos != null) _pedidos.CollectionChanged += FixupPedidos; OnNavigationPropertyChanged("Pedidos"); } }
        }

        #region ChangeTracking
        /// <summary>
        /// Implemented explicitly over a private event, so outside code can subscribe but only this
        /// class raises it.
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
        /// Collection and reference changes raise the event but keep the state. Their history lives
        /// in the tracker's collection records and original values.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and wired to HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moving the handler keeps the Deleted hook on whichever tracker is current, including
            // one set during deserialization.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// Set only from OnDeserializingMethod to OnDeserializedMethod. While it is true, the five
        /// fixups return at once, so items read from the stream are neither linked back a second
        /// time nor recorded as additions.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is turned on once the object has been read, so later edits to a deserialized
        /// address are recorded without a StartTracking call.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Runs when the entity moves to Deleted and empties all five collections, so the address
        /// no longer lists any dependent rows.
        /// </summary>
        protected virtual void ClearNavigationProperties() { DatosEmpresasDirecciones.Clear(); Depositos.Clear(); EnviosVentas.Clear(); EnviosVentasFacturacion.Clear(); Pedidos.Clear(); }
        private void FixupDatosEmpresasDirecciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // An added row gets Direccion set to this address before tracking starts on it, so
            // both ends agree even when tracking is off. With tracking on, the addition is
            // recorded under the collection's name.
            if (e.NewItems != null) foreach (DatosEmpresaDireccion item in e.NewItems) { item.Direccion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("DatosEmpresasDirecciones", item); } }
            // A removed row loses its Direccion only if it still points here, so a row already
            // moved to another address keeps that address. The removal is recorded only while
            // tracking is on.
            if (e.OldItems != null) foreach (DatosEmpresaDireccion item in e.OldItems) { if (ReferenceEquals(item.Direccion, this)) item.Direccion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("DatosEmpresasDirecciones", item); }
        }
        private void FixupDepositos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same steps for Deposito rows, through their Direccion reference.
            if (e.NewItems != null) foreach (Deposito item in e.NewItems) { item.Direccion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Depositos", item); } }
            if (e.OldItems != null) foreach (Deposito item in e.OldItems) { if (ReferenceEquals(item.Direccion, this)) item.Direccion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Depositos", item); }
        }
        private void FixupEnviosVentas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Delivery shipments are linked through DireccionEnvio, and their DireccionFacturacion
            // is left untouched.
            if (e.NewItems != null) foreach (EnvioVenta item in e.NewItems) { item.DireccionEnvio = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EnviosVentas", item); } }
            if (e.OldItems != null) foreach (EnvioVenta item in e.OldItems) { if (ReferenceEquals(item.DireccionEnvio, this)) item.DireccionEnvio = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EnviosVentas", item); }
        }
        private void FixupEnviosVentasFacturacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Billing shipments are linked through DireccionFacturacion and keep their
            // DireccionEnvio, so one EnvioVenta can point to two different addresses.
            if (e.NewItems != null) foreach (EnvioVenta item in e.NewItems) { item.DireccionFacturacion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("EnviosVentasFacturacion", item); } }
            // Only the billing reference is cleared, and only if it still points here.
            if (e.OldItems != null) foreach (EnvioVenta item in e.OldItems) { if (ReferenceEquals(item.DireccionFacturacion, this)) item.DireccionFacturacion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("EnviosVentasFacturacion", item); }
        }
        private void FixupPedidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Pedido rows are linked through their Direccion reference, in the same way as
            // deposits.
            if (e.NewItems != null) foreach (Pedido item in e.NewItems) { item.Direccion = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item); } }
            if (e.OldItems != null) foreach (Pedido item in e.OldItems) { if (ReferenceEquals(item.Direccion, this)) item.Direccion = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item); }
        }
        #endregion

        /// <summary>
        /// No checks are made here.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on every call.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // A new address with the same values; no key and no links.
        public Direccion Clone()
        {
            // Only the ten scalar values are copied. The key, the audit fields UsrCreacion,
            // FechaCreacion, UsrModificacion and FechaModificacion, and all five collections stay
            // at their defaults.
            return new Direccion { Apartamento = Apartamento, Calle = Calle, Ciudad = Ciudad, CodigoPostal = CodigoPostal, Estado = Estado, IsEmpty = IsEmpty,
                Localidad = Localidad, Numero = Numero, DireccionCorta = DireccionCorta, Pais = Pais };
        }
    }
}
