/*
 * A warehouse entity that records its own edits, keeps both ends of each relationship in step, and
 * cascades deletes to its locations. Scalar setters record the old value in the shared
 * ObjectChangeTracker and call OnPropertyChanged, which moves the state to Modified. Reference
 * setters and the collections' CollectionChanged events run the Fixup methods. These update the
 * other side's list or back-reference, copy foreign keys, and record additions and removals. The
 * lazily created tracker is the shared state: ChangeTrackingEnabled decides what gets recorded,
 * ManualPropertySet bypasses fixup, and ObjectStateChanging drives ClearNavigationProperties and
 * the location cascade. Serializer callbacks suspend fixup while an instance is read and turn
 * tracking on afterwards, while Validate, GetUniqueKeyProperties, Equals and GetHashCode supply
 * the identity and input rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Specialized;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// Warehouse entity that tracks its own changes so it can be sent across a service boundary and
    /// applied later. IsReference=true keeps the two-way links intact and shared instances single
    /// when the graph is serialized, because Deposito and Sucursal, Direccion and the child
    /// entities point back at each other. The KnownType list names every related type that can
    /// appear in that graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Direccion))]
    [KnownType(typeof(DepositoPasillo))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(Inventario))]
    [KnownType(typeof(PrestamoMercaderia))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(StockCierre))]
    [KnownType(typeof(StockSucursalLimite))]
    [KnownType(typeof(Pedido))]
    public class Deposito : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDDeposito, for generic code that reads the key under one name.
        /// </summary>
        [DataMember]
        public long ID
        {
            // Reads the same field as IDDeposito, so the two can never disagree. GetHashCode reads
            // the key through this alias.
            get { return _iDDeposito; }
        }

        /// <summary>
        /// Same string as IDPropertyName, but readable without an instance, for code that only has
        /// the type.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDDeposito"; }
        }
    
        /// <summary>
        /// Names the single key property. It has to match the IDDeposito property name.
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDDeposito"; }
        }
    
        /// <summary>
        /// Static twin of HasOnePropertyID. Both are fixed at true because the key is the single
        /// long IDDeposito.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
    
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        [DataMember]
        public long IDDeposito
        {
            get { return _iDDeposito; }
            set
            {
                // The equality check comes first, so assigning the current key is a no-op that
                // never throws. With key 10 on a tracked Unchanged entity, setting 10 returns
                // quietly, while setting 11 throws below.
                if (_iDDeposito != value)
                {
                    // Once tracking is on, the key may only change while the entity is still
                    // Added. Otherwise the tracked changes would point at a different row than the
                    // one loaded. No original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDeposito' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Reached while tracking is off or the entity is Added. An Added entity stays
                    // Added through OnPropertyChanged. An untracked Unchanged one still moves to
                    // Modified there.
                    _iDDeposito = value;
                    OnPropertyChanged("IDDeposito");
                }
            }
        }
        private long _iDDeposito;
    
        /// <summary>
        /// Codigo must be unique across all warehouses according to GetUniqueKeyProperties.
        /// Validate requires it to be non-empty and at most 45 characters after trimming.
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // String inequality compares contents ordinally, so assigning an equal string
                // records nothing. Null and the empty string count as different values.
                if (_codigo != value)
                {
                    // The old value is recorded before the field is overwritten, because after the
                    // assignment it is gone.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
        /// <summary>
        /// Nombre is the ToString result, half of the uniqueness rule scoped to one Sucursal, and
        /// the part after the slash in NombreConSucursal.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public bool EsLogico
        {
            get { return _esLogico; }
            set
            {
                if (_esLogico != value)
                {
                    ChangeTracker.RecordOriginalValue("EsLogico", _esLogico);
                    _esLogico = value;
                    OnPropertyChanged("EsLogico");
                }
            }
        }
        private bool _esLogico;
    
        /// <summary>
        /// Nullable foreign key of the address. Null means no address, and FixupDireccion rewrites
        /// it each time the Direccion reference changes.
        /// </summary>
        [DataMember]
        public long? IDDireccion
        {
            get { return _iDDireccion; }
            set
            {
                // Example: with IDDireccion 5 and address 5 loaded, setting 7 records 5 and then
                // clears Direccion. That fixup re-enters this setter with null, recording and
                // raising PropertyChanged for IDDireccion once. This call then stores 7 and raises
                // it a second time.
                if (_iDDireccion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDireccion", _iDDireccion);
                    // Drops the loaded Direccion when the new key no longer matches it, so the key
                    // and the object never disagree. Setting Direccion to null runs
                    // FixupDireccion, which itself writes null into this key first. The assignment
                    // below then overwrites that null with the requested value. This is skipped
                    // while deserializing, when key and object are restored as they were sent.
                    if (!IsDeserializing && Direccion != null && Direccion.IDDireccion!=value)
                    {
                        Direccion = null;
                    }
                    _iDDireccion = value;
                    OnPropertyChanged("IDDireccion");
                }
            }
        }
        private Nullable<long> _iDDireccion;
    
        /// <summary>
        /// Non-nullable key of the owning branch. Zero is the unset value, which Validate rejects
        /// unless a Sucursal object is attached.
        /// </summary>
        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // Same rule for Sucursal. FixupSucursal never resets IDSucursal, so the
                    // assignment below is the only write of the new key.
                    if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value)
                    {
                        Sucursal = null;
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private long _iDSucursal;
    
        /// <summary>
        /// Nullable key of the default location, matched against the location's
        /// IDDepositoUbicacion. FixupUbicacionDefault keeps it in step with UbicacionDefault.
        /// </summary>
        [DataMember]
        public long? IDUbicacionDefault
        {
            get { return _iDUbicacionDefault; }
            set
            {
                if (_iDUbicacionDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUbicacionDefault", _iDUbicacionDefault);
                    // Same rule for the default location, matched on its IDDepositoUbicacion.
                    if (!IsDeserializing && UbicacionDefault != null && UbicacionDefault.IDDepositoUbicacion != value)
                    {
                        UbicacionDefault = null;
                    }
                    _iDUbicacionDefault = value;
                    OnPropertyChanged("IDUbicacionDefault");
                }
            }
        }
        private Nullable<long> _iDUbicacionDefault;
    
        /// <summary>
        /// The four audit fields are ordinary tracked scalars. Nothing in this class fills them in.
        /// </summary>
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;
    
        [DataMember]
        public System.DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
            set
            {
                // DateTime inequality compares only the tick count and ignores Kind. Assigning the
                // same instant with a different Kind therefore records nothing and leaves the
                // state alone.
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private System.DateTime _fechaCreacion;
    
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private Nullable<long> _usrModificacion;
    
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion
        {
            get { return _fechaModificacion; }
            set
            {
                // Null and any date count as different, so clearing a set date is recorded like
                // any other change.
                if (_fechaModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaModificacion;
    
        /// <summary>
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 are strings. All six are tracked
        /// like the other scalars, and no other member in this class reads them.
        /// </summary>
        [DataMember]
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                // The nullable comparison treats two nulls as equal, but NaN never equals itself,
                // so assigning NaN always records a change.
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private Nullable<double> _dato1;
    
        [DataMember]
        public Nullable<double> Dato2
        {
            get { return _dato2; }
            set
            {
                // Same NaN rule as Dato1: assigning NaN always records a change, even when NaN is
                // already stored.
                if (_dato2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }
        private Nullable<double> _dato2;
    
        [DataMember]
        public Nullable<double> Dato3
        {
            get { return _dato3; }
            set
            {
                // Same nullable-double comparison as Dato1 and Dato2.
                if (_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        private Nullable<double> _dato3;
    
        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato4;
    
        [DataMember]
        public string Dato5
        {
            get { return _dato5; }
            set
            {
                if (_dato5 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato5", _dato5);
                    _dato5 = value;
                    OnPropertyChanged("Dato5");
                }
            }
        }
        private string _dato5;
    
        [DataMember]
        public string Dato6
        {
            get { return _dato6; }
            set
            {
                if (_dato6 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato6", _dato6);
                    _dato6 = value;
                    OnPropertyChanged("Dato6");
                }
            }
        }
        private string _dato6;
    
        /// <summary>
        /// RowVersion travels with the entity like the other DataMembers. This class only stores it
        /// and compares it by reference.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // The arrays are compared by reference, so a new array with identical bytes still
                // counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    // The array reference itself is stored. Changing bytes inside it later
                    // bypasses this setter, so no original is recorded and the state does not
                    // change.
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        /// <summary>
        /// This flag is separate from ObjectState.Deleted. Setting it is an ordinary scalar edit
        /// that moves Unchanged to Modified and does not run ClearNavigationProperties.
        /// </summary>
        [DataMember]
        public bool Borrado
        {
            get { return _borrado; }
            set
            {
                if (_borrado != value)
                {
                    ChangeTracker.RecordOriginalValue("Borrado", _borrado);
                    _borrado = value;
                    OnPropertyChanged("Borrado");
                }
            }
        }
        private bool _borrado;
    
        /// <summary>
        /// Defaults to false, because the constructor leaves it untouched.
        /// </summary>
        [DataMember]
        public bool DepositoConInterfazStock
        {
            get { return _depositoConInterfazStock; }
            set
            {
                if (_depositoConInterfazStock != value)
                {
                    ChangeTracker.RecordOriginalValue("DepositoConInterfazStock", _depositoConInterfazStock);
                    _depositoConInterfazStock = value;
                    OnPropertyChanged("DepositoConInterfazStock");
                }
            }
        }
        private bool _depositoConInterfazStock;
    
        /// <summary>
        /// The constructor sets this to true, so every new instance starts with EnvioWeb on and its
        /// tracker already created.
        /// </summary>
        [DataMember]
        public bool EnvioWeb
        {
            get { return _envioWeb; }
            set
            {
                if (_envioWeb != value)
                {
                    ChangeTracker.RecordOriginalValue("EnvioWeb", _envioWeb);
                    _envioWeb = value;
                    OnPropertyChanged("EnvioWeb");
                }
            }
        }
        private bool _envioWeb;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference to the address. Changing it runs FixupDireccion, which moves this warehouse
        /// between the addresses' Depositos lists, copies the key and records the previous address.
        /// </summary>
        [DataMember]
        public Direccion Direccion
        {
            get { return _direccion; }
            set
            {
                // References are compared, not Equals, so replacing the address with any other
                // instance always runs fixup, whatever IsEntityEqual would say.
                if (!ReferenceEquals(_direccion, value))
                {
                    Direccion previousValue = null;
                    // With ManualPropertySet on, only the field changes. There is no fixup of the
                    // address's Depositos, no key sync, no recorded original and no notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // previousValue stays null under ManualPropertySet. Only the fixup reads
                        // it, and the fixup is skipped in that mode.
                        previousValue = _direccion;
                    }
                    _direccion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDireccion(previousValue);
                        OnNavigationPropertyChanged("Direccion");
                    }
                }
            }
        }
        private Direccion _direccion;
    
        /// <summary>
        /// Aisles of this warehouse. Each item is bound back through DepositoPasillo.Deposito by
        /// FixupPasillos.
        /// </summary>
        [DataMember]
        public TrackableCollection<DepositoPasillo> Pasillos
        {
            get
            {
                // The property never returns null. A missing collection is created here and hooked
                // to its fixup, whereas reading _pasillos directly can give null or a collection
                // without the handler.
                if (_pasillos == null)
                {
                    _pasillos = new TrackableCollection<DepositoPasillo>();
                    _pasillos.CollectionChanged += FixupPasillos;
                }
                return _pasillos;
            }
            set
            {
                // Null can be assigned when the swap is allowed. The next read then builds a fresh
                // empty collection with the handler attached.
                if (!ReferenceEquals(_pasillos, value))
                {
                    // Swapping the whole collection is refused while tracking is on, since the
                    // tracker could not record which items were added or removed. Outside that
                    // case the fixup handler is moved to the new collection, so it is attached to
                    // exactly one instance.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_pasillos != null)
					{
						_pasillos.CollectionChanged -= FixupPasillos;
					}
                    _pasillos = value;
					if (_pasillos != null)
					{
						_pasillos.CollectionChanged += FixupPasillos;
					}
                    // Under ManualPropertySet the swap stays silent: no PropertyChanged is raised
                    // and nothing is recorded.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Pasillos");
                    }
                }
            }
        }
        private TrackableCollection<DepositoPasillo> _pasillos;
    
        /// <summary>
        /// Owning branch. FixupSucursal adds this warehouse to its Depositos and copies IDSucursal.
        /// It has no link to SucursalesDepositoVentas or SucursalesDepositoTransferencias.
        /// </summary>
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;
    
        /// <summary>
        /// Default location, linked through the location's DepositosUbicacionDefaults. The fixup
        /// never adds it to Ubicaciones, so this code does not require the default to be one of
        /// this warehouse's locations.
        /// </summary>
        [DataMember]
        public DepositoUbicacion UbicacionDefault
        {
            get { return _ubicacionDefault; }
            set
            {
                if (!ReferenceEquals(_ubicacionDefault, value))
                {
                    DepositoUbicacion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _ubicacionDefault;
                    }
                    _ubicacionDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUbicacionDefault(previousValue);
                        OnNavigationPropertyChanged("UbicacionDefault");
                    }
                }
            }
        }
        private DepositoUbicacion _ubicacionDefault;
    
        [DataMember]
        public TrackableCollection<DepositoUbicacion> Ubicaciones
        {
            get
            {
                // The lazily created list is empty, so no cascade handlers are subscribed here.
                // FixupUbicaciones adds one for each location as it arrives.
                if (_ubicaciones == null)
                {
                    _ubicaciones = new TrackableCollection<DepositoUbicacion>();
                    _ubicaciones.CollectionChanged += FixupUbicaciones;
                }
                return _ubicaciones;
            }
            set
            {
                if (!ReferenceEquals(_ubicaciones, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					// Each location subscribes to this warehouse's state changes to cascade
					// deletes. Replacing the collection moves those subscriptions too, so
					// locations in the old collection no longer follow this warehouse.
					if (_ubicaciones != null)
					{
						_ubicaciones.CollectionChanged -= FixupUbicaciones;
                        foreach (var item in _ubicaciones)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
					}
                    _ubicaciones = value;
					if (_ubicaciones != null)
					{
						_ubicaciones.CollectionChanged += FixupUbicaciones;
                        foreach (var item in _ubicaciones)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Ubicaciones");
                    }
                }
            }
        }
        private TrackableCollection<DepositoUbicacion> _ubicaciones;
    
        /// <summary>
        /// Inventories bound back through Inventario.Deposito. The setter follows the same swap
        /// rules as Pasillos.
        /// </summary>
        [DataMember]
        public TrackableCollection<Inventario> Inventarios
        {
            get
            {
                if (_inventarios == null)
                {
                    _inventarios = new TrackableCollection<Inventario>();
                    _inventarios.CollectionChanged += FixupInventarios;
                }
                return _inventarios;
            }
            set
            {
                if (!ReferenceEquals(_inventarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_inventarios != null)
					{
						_inventarios.CollectionChanged -= FixupInventarios;
					}
                    _inventarios = value;
					if (_inventarios != null)
					{
						_inventarios.CollectionChanged += FixupInventarios;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Inventarios");
                    }
                }
            }
        }
        private TrackableCollection<Inventario> _inventarios;
    
        /// <summary>
        /// Loans bound back through PrestamoMercaderia.DepositoOrigen, not through a Deposito
        /// property.
        /// </summary>
        [DataMember]
        public TrackableCollection<PrestamoMercaderia> PrestamosMercaderia
        {
            get
            {
                if (_prestamosMercaderia == null)
                {
                    _prestamosMercaderia = new TrackableCollection<PrestamoMercaderia>();
                    _prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia;
                }
                return _prestamosMercaderia;
            }
            set
            {
                if (!ReferenceEquals(_prestamosMercaderia, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_prestamosMercaderia != null)
					{
						_prestamosMercaderia.CollectionChanged -= FixupPrestamosMercaderia;
					}
                    _prestamosMercaderia = value;
					if (_prestamosMercaderia != null)
					{
						_prestamosMercaderia.CollectionChanged += FixupPrestamosMercaderia;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PrestamosMercaderia");
                    }
                }
            }
        }
        private TrackableCollection<PrestamoMercaderia> _prestamosMercaderia;
    
        /// <summary>
        /// Delivery notes arriving at this warehouse. A Remito whose origin and destination are
        /// both this warehouse sits in this list and in RemitosDepositoOrigen, each recorded under
        /// its own property name.
        /// </summary>
        [DataMember]
        public TrackableCollection<Remito> RemitosDepositoDestino
        {
            get
            {
                if (_remitosDepositoDestino == null)
                {
                    _remitosDepositoDestino = new TrackableCollection<Remito>();
                    _remitosDepositoDestino.CollectionChanged += FixupRemitosDepositoDestino;
                }
                return _remitosDepositoDestino;
            }
            set
            {
                if (!ReferenceEquals(_remitosDepositoDestino, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_remitosDepositoDestino != null)
					{
						_remitosDepositoDestino.CollectionChanged -= FixupRemitosDepositoDestino;
					}
                    _remitosDepositoDestino = value;
					if (_remitosDepositoDestino != null)
					{
						_remitosDepositoDestino.CollectionChanged += FixupRemitosDepositoDestino;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("RemitosDepositoDestino");
                    }
                }
            }
        }
        private TrackableCollection<Remito> _remitosDepositoDestino;
    
        /// <summary>
        /// Delivery notes leaving this warehouse, bound back through Remito.DepositoOrigen.
        /// </summary>
        [DataMember]
        public TrackableCollection<Remito> RemitosDepositoOrigen
        {
            get
            {
                if (_remitosDepositoOrigen == null)
                {
                    _remitosDepositoOrigen = new TrackableCollection<Remito>();
                    _remitosDepositoOrigen.CollectionChanged += FixupRemitosDepositoOrigen;
                }
                return _remitosDepositoOrigen;
            }
            set
            {
                if (!ReferenceEquals(_remitosDepositoOrigen, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_remitosDepositoOrigen != null)
					{
						_remitosDepositoOrigen.CollectionChanged -= FixupRemitosDepositoOrigen;
					}
                    _remitosDepositoOrigen = value;
					if (_remitosDepositoOrigen != null)
					{
						_remitosDepositoOrigen.CollectionChanged += FixupRemitosDepositoOrigen;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("RemitosDepositoOrigen");
                    }
                }
            }
        }
        private TrackableCollection<Remito> _remitosDepositoOrigen;
    
        /// <summary>
        /// Stock closings bound back through StockCierre.Deposito.
        /// </summary>
        [DataMember]
        public TrackableCollection<StockCierre> StocksCierres
        {
            get
            {
                if (_stocksCierres == null)
                {
                    _stocksCierres = new TrackableCollection<StockCierre>();
                    _stocksCierres.CollectionChanged += FixupStocksCierres;
                }
                return _stocksCierres;
            }
            set
            {
                if (!ReferenceEquals(_stocksCierres, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_stocksCierres != null)
					{
						_stocksCierres.CollectionChanged -= FixupStocksCierres;
					}
                    _stocksCierres = value;
					if (_stocksCierres != null)
					{
						_stocksCierres.CollectionChanged += FixupStocksCierres;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("StocksCierres");
                    }
                }
            }
        }
        private TrackableCollection<StockCierre> _stocksCierres;
    
        /// <summary>
        /// Branches that use this warehouse as DepositoVentas. A branch can appear here and also be
        /// the owning Sucursal, because the two links are independent.
        /// </summary>
        [DataMember]
        public TrackableCollection<Sucursal> SucursalesDepositoVentas
        {
            get
            {
                if (_sucursalesDepositoVentas == null)
                {
                    _sucursalesDepositoVentas = new TrackableCollection<Sucursal>();
                    _sucursalesDepositoVentas.CollectionChanged += FixupSucursalesDepositoVentas;
                }
                return _sucursalesDepositoVentas;
            }
            set
            {
                if (!ReferenceEquals(_sucursalesDepositoVentas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_sucursalesDepositoVentas != null)
					{
						_sucursalesDepositoVentas.CollectionChanged -= FixupSucursalesDepositoVentas;
					}
                    _sucursalesDepositoVentas = value;
					if (_sucursalesDepositoVentas != null)
					{
						_sucursalesDepositoVentas.CollectionChanged += FixupSucursalesDepositoVentas;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SucursalesDepositoVentas");
                    }
                }
            }
        }
        private TrackableCollection<Sucursal> _sucursalesDepositoVentas;
    
        /// <summary>
        /// Branches that use this warehouse as DepositoTransferencias. This is independent of
        /// SucursalesDepositoVentas, so one branch may appear in both.
        /// </summary>
        [DataMember]
        public TrackableCollection<Sucursal> SucursalesDepositoTransferencias
        {
            get
            {
                if (_sucursalesDepositoTransferencias == null)
                {
                    _sucursalesDepositoTransferencias = new TrackableCollection<Sucursal>();
                    _sucursalesDepositoTransferencias.CollectionChanged += FixupSucursalesDepositoTransferencias;
                }
                return _sucursalesDepositoTransferencias;
            }
            set
            {
                if (!ReferenceEquals(_sucursalesDepositoTransferencias, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_sucursalesDepositoTransferencias != null)
					{
						_sucursalesDepositoTransferencias.CollectionChanged -= FixupSucursalesDepositoTransferencias;
					}
                    _sucursalesDepositoTransferencias = value;
					if (_sucursalesDepositoTransferencias != null)
					{
						_sucursalesDepositoTransferencias.CollectionChanged += FixupSucursalesDepositoTransferencias;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SucursalesDepositoTransferencias");
                    }
                }
            }
        }
        private TrackableCollection<Sucursal> _sucursalesDepositoTransferencias;
    
        /// <summary>
        /// Limit rows bound back through StockSucursalLimite.Deposito. The property name is kept as
        /// it stands, because the tracker records changes under that exact string.
        /// </summary>
        [DataMember]
        public TrackableCollection<StockSucursalLimite> STOCK_SUCURSAL_LIMITE
        {
            get
            {
                if (_sTOCK_SUCURSAL_LIMITE == null)
                {
                    _sTOCK_SUCURSAL_LIMITE = new TrackableCollection<StockSucursalLimite>();
                    _sTOCK_SUCURSAL_LIMITE.CollectionChanged += FixupSTOCK_SUCURSAL_LIMITE;
                }
                return _sTOCK_SUCURSAL_LIMITE;
            }
            set
            {
                if (!ReferenceEquals(_sTOCK_SUCURSAL_LIMITE, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_sTOCK_SUCURSAL_LIMITE != null)
					{
						_sTOCK_SUCURSAL_LIMITE.CollectionChanged -= FixupSTOCK_SUCURSAL_LIMITE;
					}
                    _sTOCK_SUCURSAL_LIMITE = value;
					if (_sTOCK_SUCURSAL_LIMITE != null)
					{
						_sTOCK_SUCURSAL_LIMITE.CollectionChanged += FixupSTOCK_SUCURSAL_LIMITE;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("STOCK_SUCURSAL_LIMITE");
                    }
                }
            }
        }
        private TrackableCollection<StockSucursalLimite> _sTOCK_SUCURSAL_LIMITE;
    
        /// <summary>
        /// Orders whose destination is this warehouse, bound through Pedido.DepositoDestino.
        /// </summary>
        [DataMember]
        public TrackableCollection<Pedido> PedidosHaciaMi
        {
            get
            {
                if (_pedidosHaciaMi == null)
                {
                    _pedidosHaciaMi = new TrackableCollection<Pedido>();
                    _pedidosHaciaMi.CollectionChanged += FixupPedidosHaciaMi;
                }
                return _pedidosHaciaMi;
            }
            set
            {
                if (!ReferenceEquals(_pedidosHaciaMi, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_pedidosHaciaMi != null)
					{
						_pedidosHaciaMi.CollectionChanged -= FixupPedidosHaciaMi;
					}
                    _pedidosHaciaMi = value;
					if (_pedidosHaciaMi != null)
					{
						_pedidosHaciaMi.CollectionChanged += FixupPedidosHaciaMi;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PedidosHaciaMi");
                    }
                }
            }
        }
        private TrackableCollection<Pedido> _pedidosHaciaMi;
    
        /// <summary>
        /// Orders whose origin is this warehouse, bound through Pedido.DepositoOrigen. An order
        /// from and to the same warehouse would be listed in both collections.
        /// </summary>
        [DataMember]
        public TrackableCollection<Pedido> PedidosDesdeMi
        {
            get
            {
                if (_pedidosDesdeMi == null)
                {
                    _pedidosDesdeMi = new TrackableCollection<Pedido>();
                    _pedidosDesdeMi.CollectionChanged += FixupPedidosDesdeMi;
                }
                return _pedidosDesdeMi;
            }
            set
            {
                if (!ReferenceEquals(_pedidosDesdeMi, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

					if (_pedidosDesdeMi != null)
					{
						_pedidosDesdeMi.CollectionChanged -= FixupPedidosDesdeMi;
					}
                    _pedidosDesdeMi = value;
					if (_pedidosDesdeMi != null)
					{
						_pedidosDesdeMi.CollectionChanged += FixupPedidosDesdeMi;
					}
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PedidosDesdeMi");
                    }
                }
            }
        }
        private TrackableCollection<Pedido> _pedidosDesdeMi;

        #endregion

        /// <summary>
        /// Nullable key with no matching reference property in this class, so no fixup keeps
        /// anything in step with it.
        /// </summary>
        private long? _iDEmpleado;
        [DataMember] public long? IDEmpleado { get { return _iDEmpleado; } set { if (_iDEmpleado != value) { ChangeTracker.RecordOriginalValue("IDEmpleado", _iDEmpleado); _iDEmpleado = value; OnPropertyChanged("IDEmpleado"); } } }
        /// <summary>
        /// Integer store behind Uso. Only tUso is a DataMember, so the enum travels as its number.
        /// </summary>
        private int _tUso;
        [DataMember] public int tUso { get { return _tUso; } set { if (_tUso != value) { ChangeTracker.RecordOriginalValue("tUso", _tUso); _tUso = value; OnPropertyChanged("tUso"); } } }
        /// <summary>
        /// The casts have no range check, so an int with no named DepositoUsoType member passes
        /// through as it is. Writes go through tUso, so they are recorded and notified under the
        /// name "tUso", not "Uso".
        /// </summary>
        public DepositoUsoType Uso { get { return (DepositoUsoType)tUso; } set { tUso = (int)value; } }
        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change moves Unchanged to Modified. Added stays Added so the row is still
        /// inserted, and Deleted stays Deleted so the row is still removed. Navigation changes go
        /// through OnNavigationPropertyChanged and do not change the state.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // This check does not look at ChangeTrackingEnabled, so scalar edits move Unchanged to
            // Modified even before tracking starts.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised after the state update, so a listener that reads
            // ChangeTracker.State already sees Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Raises the same event as scalar edits but leaves State alone. Listeners can tell the two
        /// apart only by the property name.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Exposed only through the interface. Listeners are not serialized, so a deserialized copy
        /// starts with none.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add 
            { 
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        /// <summary>
        /// Private backing delegate. It is null until the first subscriber, hence the null checks
        /// before each raise.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Null until ChangeTracker is first read or the serializer assigns it.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // The tracker is created on first access and wired to this entity's delete
                    // handling. Any setter call, including those in the constructor, can cause
                    // this.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Null is accepted. The next read then creates a fresh tracker with the delete handler
            // attached.
            set
            {
                // Moves this entity's delete handler from the old tracker to the new one, so it is
                // never subscribed to both.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        /// <summary>
        /// Runs before the state becomes Deleted. It detaches every relationship, so related
        /// objects stop referring to this warehouse and the removals are recorded on each side.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move to Deleted matters. Changes to Modified or Added pass through without
            // touching any relationship.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Any other state the principal moves to is ignored, so only its deletion reaches this
            // entity.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. All
        /// Fixup methods return early while it is set, because the serialized graph already carries
        /// both ends of each relationship.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before reading any member. From then until
        /// OnDeserializedMethod, the key setters stop dropping mismatched references and every
        /// Fixup handler returns at once.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after the whole object has been read. Values restored
            // during deserialization are therefore not recorded as changes, but every edit
            // afterwards is.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading a collection property creates it if it was null, so this always works, even on
        /// collections that were never loaded. Each Clear goes through the collection's fixup
        /// handler, which nulls the child's back-reference only while it still points here.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // The three references go through their setters, so each runs its fixup and records
            // the previous object while tracking is on. Direccion and UbicacionDefault also null
            // their keys here, while IDSucursal keeps its value.
            Direccion = null;
            Pasillos.Clear();
            Sucursal = null;
            UbicacionDefault = null;
            Ubicaciones.Clear();
            Inventarios.Clear();
            PrestamosMercaderia.Clear();
            RemitosDepositoDestino.Clear();
            RemitosDepositoOrigen.Clear();
            StocksCierres.Clear();
            SucursalesDepositoVentas.Clear();
            SucursalesDepositoTransferencias.Clear();
            STOCK_SUCURSAL_LIMITE.Clear();
            PedidosHaciaMi.Clear();
            PedidosDesdeMi.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// skipKeys only matters when the address becomes null: if true, IDDireccion keeps its
        /// value. The Direccion setter passes only previousValue, so the key is cleared on that
        /// path.
        /// </summary>
        private void FixupDireccion(Direccion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches this warehouse from the previous address's Depositos before joining the new
            // one, so it is never listed under two addresses. The Contains checks keep the
            // collections free of duplicates. Endless back-and-forth fixup is stopped by the
            // ReferenceEquals guard in the Direccion setter: when the address's own fixup sets
            // Direccion back to this same instance, that setter does nothing.
            if (previousValue != null && previousValue.Depositos.Contains(this))
            {
                previousValue.Depositos.Remove(this);
            }
    
            if (Direccion != null)
            {
                if (!Direccion.Depositos.Contains(this))
                {
                    Direccion.Depositos.Add(this);
                }
                // Navigation wins over the key: the foreign key is copied from the attached
                // address. This goes through the IDDireccion setter, and that is the step that
                // marks the entity Modified. The navigation setter on its own does not.
                IDDireccion = Direccion.IDDireccion;
            }
            else if (!skipKeys)
            {
                // The key is cleared through its own setter, which records the old key and marks
                // the entity Modified.
                IDDireccion = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the address is set back to the value recorded as original, the entry is
                // dropped so the relationship no longer counts as changed. Otherwise the previous
                // value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion")
                    && ChangeTracker.OriginalValues["Direccion"] == Direccion)
                {
                    // Example: loaded with address A, changed to B and then back to A. The first
                    // change records A, and the second finds A recorded and drops the entry, so
                    // nothing about the address is reported.
                    ChangeTracker.OriginalValues.Remove("Direccion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                }
                // Starts tracking on a newly attached address that is not yet tracked, so its
                // later edits are captured in the same graph.
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Direccion.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Takes no skipKeys parameter, because this fixup never clears IDSucursal.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Depositos.Contains(this))
            {
                previousValue.Depositos.Remove(this);
            }
    
            // Unlike Direccion and UbicacionDefault, IDSucursal is not nullable and is never
            // reset. Setting Sucursal to null leaves the old IDSucursal in place, and Validate
            // then still accepts the entity on that key alone.
            if (Sucursal != null)
            {
                if (!Sucursal.Depositos.Contains(this))
                {
                    Sucursal.Depositos.Add(this);
                }
                // The branch's key is copied as it stands. An unsaved branch still at 0 puts 0
                // here, and Validate accepts that while the object stays attached.
                IDSucursal = Sucursal.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// skipKeys has the same meaning as in FixupDireccion, applied to IDUbicacionDefault.
        /// </summary>
        private void FixupUbicacionDefault(DepositoUbicacion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Same fixup as for the address, but on the location's DepositosUbicacionDefaults. The
            // key is copied from IDDepositoUbicacion.
            if (previousValue != null && previousValue.DepositosUbicacionDefaults.Contains(this))
            {
                previousValue.DepositosUbicacionDefaults.Remove(this);
            }
    
            if (UbicacionDefault != null)
            {
                if (!UbicacionDefault.DepositosUbicacionDefaults.Contains(this))
                {
                    UbicacionDefault.DepositosUbicacionDefaults.Add(this);
                }
                // Copies whatever key the location holds, including one not yet assigned by the
                // database.
                IDUbicacionDefault = UbicacionDefault.IDDepositoUbicacion;
            }
            else if (!skipKeys)
            {
                IDUbicacionDefault = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UbicacionDefault")
                    && ChangeTracker.OriginalValues["UbicacionDefault"] == UbicacionDefault)
                {
                    ChangeTracker.OriginalValues.Remove("UbicacionDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UbicacionDefault", previousValue);
                }
                if (UbicacionDefault != null && !UbicacionDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    UbicacionDefault.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs for every CollectionChanged raised by Pasillos. The sender is not read, so the
        /// handler always acts on this warehouse's own collection.
        /// </summary>
        private void FixupPasillos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Setting the child's back-reference triggers the child's own fixup. That fixup
                // finds this item already in Pasillos and does not add it again. A Replace event
                // carries both NewItems and OldItems, so both blocks can run for one change.
                foreach (DepositoPasillo item in e.NewItems)
                {
                    item.Deposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Starts tracking on the child before recording the addition, so the
                        // child's own later changes are also captured.
                        ChangeTracker.RecordAdditionToCollectionProperties("Pasillos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DepositoPasillo item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A child already
                    // moved to another warehouse keeps its new owner.
                    if (ReferenceEquals(item.Deposito, this))
                    {
                        item.Deposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the back-reference had already moved
                        // elsewhere, so the tracker still sees the item leave this collection.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Pasillos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove steps as FixupPasillos. It is the only collection fixup that also
        /// adds and removes a cascade-delete subscription for each item.
        /// </summary>
        private void FixupUbicaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DepositoUbicacion item in e.NewItems)
                {
                    item.Deposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Ubicaciones", item);
                    }
                    // The cascade subscription is made whether or not tracking is on, so deleting
                    // the warehouse cascades to every location in Ubicaciones. It is undone below
                    // when the location leaves the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DepositoUbicacion item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deposito, this))
                    {
                        item.Deposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Ubicaciones", item);
                    }
                    // Removing a delegate that was never subscribed does nothing in C#, so this
                    // line is harmless for a location that never got a handler.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPasillos, bound through Inventario.Deposito and recorded under
        /// "Inventarios".
        /// </summary>
        private void FixupInventarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Inventario item in e.NewItems)
                {
                    item.Deposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Inventarios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Inventario item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deposito, this))
                    {
                        item.Deposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Inventarios", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove steps as the other collection fixups, recorded under
        /// "PrestamosMercaderia".
        /// </summary>
        private void FixupPrestamosMercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PrestamoMercaderia item in e.NewItems)
                {
                    // Items in this collection are bound through their DepositoOrigen, not a
                    // Deposito property.
                    item.DepositoOrigen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PrestamosMercaderia", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PrestamoMercaderia item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoOrigen, this))
                    {
                        item.DepositoOrigen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PrestamosMercaderia", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// The recorded name matches the property, so the tracker keeps this list apart from
        /// RemitosDepositoOrigen although both hold Remito.
        /// </summary>
        private void FixupRemitosDepositoDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Remito item in e.NewItems)
                {
                    // RemitosDepositoDestino and RemitosDepositoOrigen hold the same type but bind
                    // to different back-references. Here an added Remito gets this warehouse as
                    // DepositoDestino.
                    item.DepositoDestino = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RemitosDepositoDestino", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Remito item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoDestino, this))
                    {
                        item.DepositoDestino = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RemitosDepositoDestino", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupRemitosDepositoDestino for the origin side.
        /// </summary>
        private void FixupRemitosDepositoOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Remito item in e.NewItems)
                {
                    // Here an added Remito gets this warehouse as DepositoOrigen.
                    item.DepositoOrigen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RemitosDepositoOrigen", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Remito item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoOrigen, this))
                    {
                        item.DepositoOrigen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RemitosDepositoOrigen", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPasillos, bound through StockCierre.Deposito.
        /// </summary>
        private void FixupStocksCierres(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (StockCierre item in e.NewItems)
                {
                    item.Deposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("StocksCierres", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (StockCierre item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deposito, this))
                    {
                        item.Deposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("StocksCierres", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as the other collection fixups, but the back-reference is
        /// Sucursal.DepositoVentas, so the added branch's own Depositos list is left alone.
        /// </summary>
        private void FixupSucursalesDepositoVentas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    // An added Sucursal gets this warehouse as its DepositoVentas. This is
                    // separate from the Sucursal that owns the warehouse.
                    item.DepositoVentas = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SucursalesDepositoVentas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoVentas, this))
                    {
                        item.DepositoVentas = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SucursalesDepositoVentas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupSucursalesDepositoVentas for the DepositoTransferencias link.
        /// </summary>
        private void FixupSucursalesDepositoTransferencias(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    // An added Sucursal gets this warehouse as its DepositoTransferencias.
                    item.DepositoTransferencias = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SucursalesDepositoTransferencias", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoTransferencias, this))
                    {
                        item.DepositoTransferencias = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SucursalesDepositoTransferencias", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPasillos, bound through StockSucursalLimite.Deposito and recorded
        /// under the property name as written.
        /// </summary>
        private void FixupSTOCK_SUCURSAL_LIMITE(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (StockSucursalLimite item in e.NewItems)
                {
                    item.Deposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("STOCK_SUCURSAL_LIMITE", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (StockSucursalLimite item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deposito, this))
                    {
                        item.Deposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("STOCK_SUCURSAL_LIMITE", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as the other collection fixups, recorded under "PedidosHaciaMi".
        /// </summary>
        private void FixupPedidosHaciaMi(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Pedido item in e.NewItems)
                {
                    // Orders toward this warehouse bind through DepositoDestino.
                    item.DepositoDestino = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PedidosHaciaMi", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Pedido item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoDestino, this))
                    {
                        item.DepositoDestino = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PedidosHaciaMi", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupPedidosHaciaMi for orders leaving this warehouse.
        /// </summary>
        private void FixupPedidosDesdeMi(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Pedido item in e.NewItems)
                {
                    // Orders from this warehouse bind through DepositoOrigen.
                    item.DepositoOrigen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PedidosDesdeMi", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Pedido item in e.OldItems)
                {
                    if (ReferenceEquals(item.DepositoOrigen, this))
                    {
                        item.DepositoOrigen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PedidosDesdeMi", item);
                    }
                }
            }
        }

        #endregion
    
        #region Serialization

        public override int GetHashCode()
        {
            // A saved entity hashes by its key, cast to int. In an unchecked context a key of
            // 4294967297 gives 1. An entity with no positive key uses the object's default hash.
            if (ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Values are set through the properties, so the change tracker is created here. EsLogico
        /// is already false, so its setter changes nothing. EnvioWeb goes from false to true and
        /// raises a change.
        /// </summary>
        public Deposito()
        {
            EsLogico = false;
            EnvioWeb = true;
        }

        /// <summary>
        /// Example: a branch named Centro and a warehouse named Principal give "Centro/Principal".
        /// With no branch attached, the null-conditional yields null, which concatenates as empty,
        /// so the result is "/Principal".
        /// </summary>
        public string NombreConSucursal { get { return Sucursal?.Nombre + "/" + Nombre; } }

        /// <summary>
        /// Declares two uniqueness rules: Nombre within one Sucursal, and Codigo across all
        /// warehouses.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // A new list is built on every call, so callers can change it without affecting later
            // calls.
            var ret = new List<UniqueConstraint>();
            // Rules are returned in this order: Sucursal with Nombre first, Codigo alone second.
            ret.Add(new UniqueConstraint<Deposito>(null, x => x.Sucursal, x => x.Nombre));
            ret.Add(new UniqueConstraint<Deposito>(null, x => x.Codigo));
            return ret;
        }

        /// <summary>
        /// Normalizes, then checks the required fields. The values are trimmed first so that the
        /// empty and length checks see what will be stored. The trim goes through the setters, so
        /// it can mark an Unchanged entity Modified.
        /// </summary>
        public void Validate()
        {
            // These writes happen before any check, so a call that throws below still leaves the
            // trimmed values stored and the state possibly Modified.
            Nombre = Nombre.TrimOrEmpty();
            Codigo = Codigo.TrimOrEmpty();
            // Checks run in a fixed order and stop at the first failure: Nombre empty, Nombre
            // length, Codigo empty, Codigo length, then the branch. A 46-character Codigo is
            // reported only once Nombre has passed.
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
            if (Nombre.Length > 300)
                throw new InvalidPropertyValueException(this, "Nombre", Nombre.Length, 250);
            if (string.IsNullOrEmpty(Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");
            if (Codigo.Length > 45)
                throw new InvalidPropertyValueException(this, "Codigo", Codigo.Length, 45);
            // Either a branch key or an attached Sucursal is enough. A Sucursal not yet saved can
            // still have key 0 while attached.
            if (IDSucursal == 0 && Sucursal == null)
                throw new InvalidPropertyValueException(this, "Sucursal");
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual. GetHashCode above has to stay consistent
            // with it for hashed collections to work.
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Returns null when Nombre has never been set.
            return Nombre;
        }
    }
}
