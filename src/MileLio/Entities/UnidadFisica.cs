/*
 * UnidadFisica is a self-tracking entity that WCF can serialize. Each scalar setter hands the old
 * value to its ObjectChangeTracker and marks the entity Modified. Navigation setters and
 * collection-change handlers keep both ends of each relationship, and the matching foreign-key
 * fields, in step. The tracker is the shared state: its ChangeTrackingEnabled, State and
 * ManualPropertySet flags decide whether a setter throws, records or just assigns. Its
 * ObjectStateChanging event drives deletion, clearing this unit's relationships and cascading to
 * CartonsSKUs, InventariosSKUs and MoviminetosStock items. Deserialization must end in
 * OnDeserializedMethod, which closes the IsDeserializing window in which fixups are skipped and
 * turns tracking on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
namespace MileLio.Entities
{
    /// <summary>
    /// Serialized as a data contract with IsReference=true, so the serializer writes each instance
    /// once and emits references for repeats. That way the cycles formed by back references, such
    /// as this unit inside its Lote's UnidadesFisicas, serialize without endless recursion. The
    /// KnownType list registers the related entity types that appear in its navigation members.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(AsuntoCliente))]
    [KnownType(typeof(CartonSKUUF))]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(InventarioSKUUnidadFisica))]
    [KnownType(typeof(Lote))]
    [KnownType(typeof(MoviminetoStockUF))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(RemitoLineaUF))]
    [KnownType(typeof(ReservaMercaderiaSKU))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(FacturaLinea))]
    [KnownType(typeof(OrdenEntregaParcialSKU))]
    [KnownType(typeof(PrestamoMercaderia))]
    public class UnidadFisica : IObjectWithChangeTracker, INotifyPropertyChanged , ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Alias of the key, read by GetHashCode. It has a setter because the
        /// DataContractSerializer needs one on a DataMember property to read it back.
        /// </summary>
        [DataMember]
        public long ID
        {
            // ID is a read-only view of the key field. Its private setter ignores the value, so it
            // never goes through the key-change check.
            get { return _iDUnidadFisica; }
            private set { }
        }
    
        /// <summary>
        /// Fixed name of the key property. It matches the property IDUnidadFisica; renaming that
        /// property without changing this string breaks the match.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDUnidadFisica"; } }
    
        /// <summary>
        /// Instance counterpart of StaticIDPropertyName. The empty private setter lets the
        /// serializer accept this member on deserialization while discarding the incoming value, so
        /// the getter keeps returning the constant.
        /// </summary>
        [DataMember]
        public string IDPropertyName { get { return "IDUnidadFisica"; } private set { } }
    
        /// <summary>
        /// Reports a single-property key (IDUnidadFisica); the value is fixed to true.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; }}
    
        /// <summary>
        /// Instance form of StaticHasOnePropertyID. Like IDPropertyName, its setter exists for
        /// serialization and ignores what it is given.
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID { get { return true; } private set { } }
        /// <summary>
        /// Primary key. Unlike the other scalars, its old value is not passed to
        /// RecordOriginalValue, because a tracked entity past the Added state may not change it at
        /// all.
        /// </summary>
        [DataMember]
        public long IDUnidadFisica
        {
            get
            {
                return _iDUnidadFisica;
            }
            set
            {
                if (_iDUnidadFisica != value)
                {
                    // Key changes are refused once the entity is tracked and no longer new.
                    // Example: an entity that went through OnDeserializedMethod has tracking on.
                    // If its state is Unchanged or Modified, assigning a different IDUnidadFisica
                    // throws. A new entity in Added state, or one with tracking off, accepts the
                    // new key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDUnidadFisica' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDUnidadFisica = value;
                    OnPropertyChanged("IDUnidadFisica");
                }
            }
        }
        private long _iDUnidadFisica;
    
        /// <summary>
        /// The scalar setters below share one pattern. Assigning an equal value does nothing.
        /// Otherwise the old value goes to the change tracker before the field is overwritten, then
        /// OnPropertyChanged marks the entity Modified and notifies listeners. Recording must come
        /// first, because after the assignment the old value is gone.
        /// </summary>
        [DataMember]
        public long NumeroSerie
        {
            get
            {
                return _numeroSerie;
            }
            set
            {
                if (_numeroSerie != value)
                {
                    // The property name string passed here must match the property exactly, since
                    // the tracker keys its original values by that name.
                    ChangeTracker.RecordOriginalValue("NumeroSerie", _numeroSerie);
                    _numeroSerie = value;
                    OnPropertyChanged("NumeroSerie");
                }
            }
        }
        private long _numeroSerie;
    
        /// <summary>
        /// Nullable comparison: null against null is equal and causes no change. Null against a
        /// value, or two different values, counts as a change.
        /// </summary>
        [DataMember]
        public Nullable<long> RFID
        {
            get
            {
                return _rFID;
            }
            set
            {
                if (_rFID != value)
                {
                    ChangeTracker.RecordOriginalValue("RFID", _rFID);
                    _rFID = value;
                    OnPropertyChanged("RFID");
                }
            }
        }
        private Nullable<long> _rFID;
    
        /// <summary>
        /// Compared with != on double, so any numeric difference, even a rounding one, is recorded
        /// as a change. NaN never compares equal, so assigning NaN over NaN still records a value
        /// and notifies.
        /// </summary>
        [DataMember]
        public double StockRestante
        {
            get
            {
                return _stockRestante;
            }
            set
            {
                if (_stockRestante != value)
                {
                    ChangeTracker.RecordOriginalValue("StockRestante", _stockRestante);
                    _stockRestante = value;
                    OnPropertyChanged("StockRestante");
                }
            }
        }
        private double _stockRestante;
    
        /// <summary>
        /// Nullable double: null and 0 are different values here, so switching between them is
        /// tracked.
        /// </summary>
        [DataMember]
        public Nullable<double> StockInicial
        {
            get
            {
                return _stockInicial;
            }
            set
            {
                if (_stockInicial != value)
                {
                    ChangeTracker.RecordOriginalValue("StockInicial", _stockInicial);
                    _stockInicial = value;
                    OnPropertyChanged("StockInicial");
                }
            }
        }
        private Nullable<double> _stockInicial;
    
        /// <summary>
        /// Foreign key to SKUEmpresa, kept in step with the SKUEmpresa reference by this setter and
        /// by FixupSKUEmpresa.
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa
        {
            get
            {
                return _iDSKUEmpresa;
            }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // During deserialization the key and the reference are filled as separate
                    // members, so this check is skipped and neither one clears the other.
                    if (!IsDeserializing)
                    {
                        // A loaded parent with a different key no longer matches, so the reference
                        // is dropped. Its setter runs FixupSKUEmpresa, which removes this unit
                        // from the old parent's UnidadesFisicas. Example: with key 5 and an
                        // SKUEmpresa whose key is 5, assigning 7 records 5, sets SKUEmpresa to
                        // null, then stores 7. When FixupSKUEmpresa itself copies a parent's key
                        // into this property, the keys already match and the reference is kept.
                        if (this.SKUEmpresa != null && this.SKUEmpresa.IDSKUEmpresa != value)
                        {
                            this.SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;
    
        /// <summary>
        /// Same pattern as IDSKUEmpresa, but clearing Proveedor re-enters this setter. Example: key
        /// 5 with a Proveedor keyed 5, then IDProveedor = 7. The value 5 is recorded and Proveedor
        /// becomes null. FixupProveedor sees no reference and assigns null here, recording and
        /// notifying. Then the outer call stores 7.
        /// </summary>
        [DataMember]
        public Nullable<long> IDProveedor
        {
            get
            {
                return _iDProveedor;
            }
            set
            {
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    if (!IsDeserializing)
                    {
                        if (this.Proveedor != null && this.Proveedor.IDProveedor != value)
                        {
                            this.Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }
        private Nullable<long> _iDProveedor;
    
        /// <summary>
        /// Same flow as IDProveedor. Clearing a mismatched DepositoUbicacion briefly sets this key
        /// to null through FixupDepositoUbicacion before the new value is stored.
        /// </summary>
        [DataMember]
        public Nullable<long> IDDepositoUbicacion
        {
            get
            {
                return _iDDepositoUbicacion;
            }
            set
            {
                if (_iDDepositoUbicacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoUbicacion", _iDDepositoUbicacion);
                    if (!IsDeserializing)
                    {
                        if (this.DepositoUbicacion != null && this.DepositoUbicacion.IDDepositoUbicacion != value)
                        {
                            this.DepositoUbicacion = null;
                        }
                    }
                    _iDDepositoUbicacion = value;
                    OnPropertyChanged("IDDepositoUbicacion");
                }
            }
        }
        private Nullable<long> _iDDepositoUbicacion;
    
        /// <summary>
        /// Non-nullable, like IDSKUEmpresa. FixupLote does not write it when Lote becomes null, so
        /// dropping a mismatched Lote here leaves the key for this setter to overwrite.
        /// </summary>
        [DataMember]
        public long IDLote
        {
            get
            {
                return _iDLote;
            }
            set
            {
                if (_iDLote != value)
                {
                    ChangeTracker.RecordOriginalValue("IDLote", _iDLote);
                    if (!IsDeserializing)
                    {
                        if (this.Lote != null && this.Lote.IDLote != value)
                        {
                            this.Lote = null;
                        }
                    }
                    _iDLote = value;
                    OnPropertyChanged("IDLote");
                }
            }
        }
        private long _iDLote;
    
        /// <summary>
        /// UsrCreacion through FechaModificacion follow the plain scalar pattern; nothing in this
        /// class fills them automatically.
        /// </summary>
        [DataMember]
        public long UsrCreacion
        {
            get
            {
                return _usrCreacion;
            }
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
    
        /// <summary>
        /// DateTime equality compares ticks only. Two values that differ only in Kind compare equal
        /// and are not recorded as a change.
        /// </summary>
        [DataMember]
        public DateTime FechaCreacion
        {
            get
            {
                return _fechaCreacion;
            }
            set
            {
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private DateTime _fechaCreacion;
    
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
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
            get
            {
                return _fechaModificacion;
            }
            set
            {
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
        /// Dato1 to Dato6 follow the plain scalar pattern with no relationship to keep in step.
        /// </summary>
        [DataMember]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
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
            get
            {
                return _dato2;
            }
            set
            {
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
            get
            {
                return _dato3;
            }
            set
            {
                if (_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        private Nullable<double> _dato3;
    
        /// <summary>
        /// String != compares contents ordinally. Assigning an equal string held in a different
        /// instance is not a change.
        /// </summary>
        [DataMember]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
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
            get
            {
                return _dato5;
            }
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
            get
            {
                return _dato6;
            }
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
        /// byte[] != compares references, not contents. Assigning a new array with the same bytes
        /// still records the old array and marks the entity Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        /// <summary>
        /// Stored and tracked like any other scalar. Setting it only moves the state to Modified
        /// through OnPropertyChanged. It does not set ChangeTracker.State to Deleted or clear
        /// relationships the way HandleObjectStateChanging does.
        /// </summary>
        [DataMember]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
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
        
        #endregion
    
        #region Navigation Properties
    
        /// <summary>
        /// Collection navigation members share this shape. The getter creates an empty
        /// TrackableCollection on first read and hooks its fixup handler, so reading never returns
        /// null and every later Add or Remove runs the handler. The setter swaps the whole
        /// collection and moves the handler. It does not raise CollectionChanged for items already
        /// in the new collection, so assigning it does not set their back references.
        /// </summary>
        [DataMember]
        public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            get
            { 
                if (_asuntosCliente == null)
                {
                    _asuntosCliente = new TrackableCollection<AsuntoCliente>();
                    _asuntosCliente.CollectionChanged += FixupAsuntosCliente;
                }
                return _asuntosCliente;
            }
            set
            {
                // Assigning the same instance again is ignored, so the handler is not attached
                // twice.
                if (!ReferenceEquals(_asuntosCliente, value))
                {
                    // Replacing the collection is refused while tracking is on, unless
                    // ManualPropertySet is set on the tracker. In that mode the change
                    // notification below is also suppressed.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Detaching the handler from the old collection first means later edits to
                    // that collection no longer touch this unit.
                    if (_asuntosCliente != null)
                    {
                        _asuntosCliente.CollectionChanged -= FixupAsuntosCliente;
                    }
                    _asuntosCliente = value;
                    if (_asuntosCliente != null)
                    {
                        _asuntosCliente.CollectionChanged += FixupAsuntosCliente;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("AsuntosCliente");
                }
            }
        }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
    
        /// <summary>
        /// Items here, as in InventariosSKUs and MoviminetosStock, are tied to this unit's
        /// deletion. Besides the fixup handler, each item's HandleCascadeDelete is subscribed to
        /// this unit's tracker.
        /// </summary>
        [DataMember]
        public TrackableCollection<CartonSKUUF> CartonsSKUs
        {
            get
            { 
                if (_cartonsSKUs == null)
                {
                    _cartonsSKUs = new TrackableCollection<CartonSKUUF>();
                    _cartonsSKUs.CollectionChanged += FixupCartonsSKUs;
                }
                return _cartonsSKUs;
            }
            set
            {
                if (!ReferenceEquals(_cartonsSKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Each item of the outgoing collection is unsubscribed, so deleting this unit
                    // no longer deletes it. The incoming collection's items are subscribed below,
                    // which the fixup handler would not do for items already present.
                    if (_cartonsSKUs != null)
                    {
                        _cartonsSKUs.CollectionChanged -= FixupCartonsSKUs;
                        foreach (var item in _cartonsSKUs)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _cartonsSKUs = value;
                    if (_cartonsSKUs != null)
                    {
                        _cartonsSKUs.CollectionChanged += FixupCartonsSKUs;
                        foreach (var item in _cartonsSKUs)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("CartonsSKUs");
                }
            }
        }
        private TrackableCollection<CartonSKUUF> _cartonsSKUs;
    
        /// <summary>
        /// Reference navigation members share this shape. With ManualPropertySet on the tracker,
        /// only the field is assigned: previousValue is forced to null and neither the fixup nor
        /// the notification runs. Otherwise the fixup gets the old parent so it can move this unit
        /// out of that parent's UnidadesFisicas.
        /// </summary>
        [DataMember]
        public DepositoUbicacion DepositoUbicacion
        {
            get
            {
                return _depositoUbicacion;
            }
            set
            {
                if (!ReferenceEquals(_depositoUbicacion, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _depositoUbicacion;
                    _depositoUbicacion = value;
                    // The fixup runs after the field is written because it reads DepositoUbicacion
                    // to find the new parent and its key.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDepositoUbicacion(previousValue);
                        OnNavigationPropertyChanged("DepositoUbicacion");
                    }
                }
            }
        }
        private DepositoUbicacion _depositoUbicacion;
    
        /// <summary>
        /// Cascading collection, handled like CartonsSKUs.
        /// </summary>
        [DataMember]
        public TrackableCollection<InventarioSKUUnidadFisica> InventariosSKUs
        {
            get
            { 
                if (_inventariosSKUs == null)
                {
                    _inventariosSKUs = new TrackableCollection<InventarioSKUUnidadFisica>();
                    _inventariosSKUs.CollectionChanged += FixupInventariosSKUs;
                }
                return _inventariosSKUs;
            }
            set
            {
                if (!ReferenceEquals(_inventariosSKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_inventariosSKUs != null)
                    {
                        _inventariosSKUs.CollectionChanged -= FixupInventariosSKUs;
                        foreach (var item in _inventariosSKUs)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _inventariosSKUs = value;
                    if (_inventariosSKUs != null)
                    {
                        _inventariosSKUs.CollectionChanged += FixupInventariosSKUs;
                        foreach (var item in _inventariosSKUs)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("InventariosSKUs");
                }
            }
        }
        private TrackableCollection<InventarioSKUUnidadFisica> _inventariosSKUs;
    
        /// <summary>
        /// Reference to Lote. FixupLote copies Lote.IDLote into IDLote when a Lote is set, but
        /// leaves IDLote unchanged when the reference is set to null.
        /// </summary>
        [DataMember]
        public Lote Lote
        {
            get
            {
                return _lote;
            }
            set
            {
                if (!ReferenceEquals(_lote, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _lote;
                    _lote = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupLote(previousValue);
                        OnNavigationPropertyChanged("Lote");
                    }
                }
            }
        }
        private Lote _lote;
    
        /// <summary>
        /// Cascading collection, handled like CartonsSKUs.
        /// </summary>
        [DataMember]
        public TrackableCollection<MoviminetoStockUF> MoviminetosStock
        {
            get
            { 
                if (_moviminetosStock == null)
                {
                    _moviminetosStock = new TrackableCollection<MoviminetoStockUF>();
                    _moviminetosStock.CollectionChanged += FixupMoviminetosStock;
                }
                return _moviminetosStock;
            }
            set
            {
                if (!ReferenceEquals(_moviminetosStock, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_moviminetosStock != null)
                    {
                        _moviminetosStock.CollectionChanged -= FixupMoviminetosStock;
                        foreach (var item in _moviminetosStock)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _moviminetosStock = value;
                    if (_moviminetosStock != null)
                    {
                        _moviminetosStock.CollectionChanged += FixupMoviminetosStock;
                        foreach (var item in _moviminetosStock)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("MoviminetosStock");
                }
            }
        }
        private TrackableCollection<MoviminetoStockUF> _moviminetosStock;
    
        /// <summary>
        /// Reference to Proveedor. Setting it to null also sets IDProveedor to null through
        /// FixupProveedor.
        /// </summary>
        [DataMember]
        public Proveedor Proveedor
        {
            get
            {
                return _proveedor;
            }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _proveedor;
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }
        private Proveedor _proveedor;
    
        /// <summary>
        /// Non-cascading. Removing an item only clears its back reference and records the removal;
        /// the item is not marked deleted.
        /// </summary>
        [DataMember]
        public TrackableCollection<RemitoLineaUF> RemitosLineas
        {
            get
            { 
                if (_remitosLineas == null)
                {
                    _remitosLineas = new TrackableCollection<RemitoLineaUF>();
                    _remitosLineas.CollectionChanged += FixupRemitosLineas;
                }
                return _remitosLineas;
            }
            set
            {
                if (!ReferenceEquals(_remitosLineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_remitosLineas != null)
                    {
                        _remitosLineas.CollectionChanged -= FixupRemitosLineas;
                    }
                    _remitosLineas = value;
                    if (_remitosLineas != null)
                    {
                        _remitosLineas.CollectionChanged += FixupRemitosLineas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("RemitosLineas");
                }
            }
        }
        private TrackableCollection<RemitoLineaUF> _remitosLineas;
    
        /// <summary>
        /// Non-cascading collection, handled like RemitosLineas.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReservaMercaderiaSKU> ReservasMercaderiasSKUs
        {
            get
            { 
                if (_reservasMercaderiasSKUs == null)
                {
                    _reservasMercaderiasSKUs = new TrackableCollection<ReservaMercaderiaSKU>();
                    _reservasMercaderiasSKUs.CollectionChanged += FixupReservasMercaderiasSKUs;
                }
                return _reservasMercaderiasSKUs;
            }
            set
            {
                if (!ReferenceEquals(_reservasMercaderiasSKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_reservasMercaderiasSKUs != null)
                    {
                        _reservasMercaderiasSKUs.CollectionChanged -= FixupReservasMercaderiasSKUs;
                    }
                    _reservasMercaderiasSKUs = value;
                    if (_reservasMercaderiasSKUs != null)
                    {
                        _reservasMercaderiasSKUs.CollectionChanged += FixupReservasMercaderiasSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ReservasMercaderiasSKUs");
                }
            }
        }
        private TrackableCollection<ReservaMercaderiaSKU> _reservasMercaderiasSKUs;
    
        /// <summary>
        /// Reference to SKUEmpresa. As with Lote, the key is non-nullable and keeps its value when
        /// the reference is set to null.
        /// </summary>
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get
            {
                return _sKUEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sKUEmpresa;
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
    
        /// <summary>
        /// Many-to-many. FixupFacturasLineas mirrors each change into the item's UnidadesFisicas
        /// instead of setting a single back reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<FacturaLinea> FacturasLineas
        {
            get
            { 
                if (_facturasLineas == null)
                {
                    _facturasLineas = new TrackableCollection<FacturaLinea>();
                    _facturasLineas.CollectionChanged += FixupFacturasLineas;
                }
                return _facturasLineas;
            }
            set
            {
                if (!ReferenceEquals(_facturasLineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_facturasLineas != null)
                    {
                        _facturasLineas.CollectionChanged -= FixupFacturasLineas;
                    }
                    _facturasLineas = value;
                    if (_facturasLineas != null)
                    {
                        _facturasLineas.CollectionChanged += FixupFacturasLineas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("FacturasLineas");
                }
            }
        }
        private TrackableCollection<FacturaLinea> _facturasLineas;
    
        /// <summary>
        /// Many-to-many, handled like FacturasLineas.
        /// </summary>
        [DataMember]
        public TrackableCollection<OrdenEntregaParcialSKU> EntregasParcialesOrden
        {
            get
            { 
                if (_entregasParcialesOrden == null)
                {
                    _entregasParcialesOrden = new TrackableCollection<OrdenEntregaParcialSKU>();
                    _entregasParcialesOrden.CollectionChanged += FixupEntregasParcialesOrden;
                }
                return _entregasParcialesOrden;
            }
            set
            {
                if (!ReferenceEquals(_entregasParcialesOrden, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_entregasParcialesOrden != null)
                    {
                        _entregasParcialesOrden.CollectionChanged -= FixupEntregasParcialesOrden;
                    }
                    _entregasParcialesOrden = value;
                    if (_entregasParcialesOrden != null)
                    {
                        _entregasParcialesOrden.CollectionChanged += FixupEntregasParcialesOrden;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("EntregasParcialesOrden");
                }
            }
        }
        private TrackableCollection<OrdenEntregaParcialSKU> _entregasParcialesOrden;
    
        /// <summary>
        /// One-to-many with the back reference UnidadFisica, non-cascading like AsuntosCliente.
        /// </summary>
        [DataMember]
        public TrackableCollection<PrestamoMercaderia> Prestamo_Mercaderia
        {
            get
            { 
                if (_prestamo_Mercaderia == null)
                {
                    _prestamo_Mercaderia = new TrackableCollection<PrestamoMercaderia>();
                    _prestamo_Mercaderia.CollectionChanged += FixupPrestamo_Mercaderia;
                }
                return _prestamo_Mercaderia;
            }
            set
            {
                if (!ReferenceEquals(_prestamo_Mercaderia, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_prestamo_Mercaderia != null)
                    {
                        _prestamo_Mercaderia.CollectionChanged -= FixupPrestamo_Mercaderia;
                    }
                    _prestamo_Mercaderia = value;
                    if (_prestamo_Mercaderia != null)
                    {
                        _prestamo_Mercaderia.CollectionChanged += FixupPrestamo_Mercaderia;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Prestamo_Mercaderia");
                }
            }
        }
        private TrackableCollection<PrestamoMercaderia> _prestamo_Mercaderia;

        /// <summary>
        /// Called by the scalar setters. Any state other than Added or Deleted becomes Modified,
        /// whether or not tracking is enabled. Unchanged or Modified gives Modified, Added stays
        /// Added, and Deleted stays Deleted. Listeners run after the state change, so a handler
        /// reading ChangeTracker.State already sees the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes only notify and leave State alone. The relationship change is
        /// recorded by the fixup methods through OriginalValues and the collection records.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers reach the event through an INotifyPropertyChanged
        /// reference. Handlers are kept in the private _propertyChanged event, which both
        /// notification methods invoke after a null check.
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
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// The getter creates a tracker on first use and subscribes HandleObjectStateChanging, so
        /// setters can call ChangeTracker without a null check. The setter, which deserialization
        /// also uses, moves that subscription from the old tracker to the new one. After assigning
        /// null, the next read creates a fresh tracker.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Listens on this unit's own tracker. When the new state is Deleted, all relationships are
        /// cleared. This unhooks the unit from its parents and removes its children from its
        /// collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Handles some tracker's ObjectStateChanging event: when the entity raising it moves to
        /// Deleted, this unit is marked deleted too. Being internal, it can be attached by other
        /// classes in the assembly, the same way this class attaches its children's
        /// HandleCascadeDelete in FixupCartonsSKUs.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, every
        /// Fixup method returns at once and the foreign-key setters do not clear mismatched
        /// references.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Called by the serializer before any member is filled.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Called after all members are filled. From here on, assignments go through the fixups.
        /// Because tracking is switched on, the entity arrives tracked: scalar changes are
        /// recorded, and key changes are refused unless its state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each line goes through the public members. The reference setters therefore run their
        /// fixups, which remove this unit from each parent's UnidadesFisicas and null
        /// IDDepositoUbicacion and IDProveedor. IDLote and IDSKUEmpresa keep their values.
        /// Collections not yet created are created empty by their getters before Clear runs.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            AsuntosCliente.Clear();
            CartonsSKUs.Clear();
            this.DepositoUbicacion = null;
            InventariosSKUs.Clear();
            this.Lote = null;
            MoviminetosStock.Clear();
            this.Proveedor = null;
            RemitosLineas.Clear();
            ReservasMercaderiasSKUs.Clear();
            this.SKUEmpresa = null;
            FacturasLineas.Clear();
            EntregasParcialesOrden.Clear();
            Prestamo_Mercaderia.Clear();
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps the DepositoUbicacion relationship consistent from this side. It takes this unit
        /// out of the previous location's UnidadesFisicas, adds it to the new one's, copies the key
        /// and records the change. skipKeys is false for the call from the setter; when true, a
        /// null reference leaves IDDepositoUbicacion as it is.
        /// </summary>
        private void FixupDepositoUbicacion(DepositoUbicacion previousValue, bool skipKeys = false)
        {
            // Skipped during deserialization, when both sides of the relationship arrive already
            // linked.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guards keep the parent's collection from holding this unit twice. They
            // also skip a Remove on a collection that no longer holds it.
            if (previousValue != null && previousValue.UnidadesFisicas.Contains(this))
            {
                previousValue.UnidadesFisicas.Remove(this);
            }
    
            if (DepositoUbicacion != null)
            {
                if (!DepositoUbicacion.UnidadesFisicas.Contains(this))
                {
                    DepositoUbicacion.UnidadesFisicas.Add(this);
                }
                // This assignment goes through the IDDepositoUbicacion setter. The keys already
                // match, so that setter keeps the reference.
                IDDepositoUbicacion = DepositoUbicacion.IDDepositoUbicacion;
            }
            else if(!skipKeys)
            {
                IDDepositoUbicacion = null;
            }
    
            // Undo detection. If the tracker already holds an original value for this relationship
            // and it is the location now assigned, the relationship is back where it started and
            // the entry is dropped. Example: starting from location A, setting B passes A to
            // RecordOriginalValue. If A is the stored entry, setting A again removes it. Otherwise
            // previousValue is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoUbicacion") 
                    && ChangeTracker.OriginalValues["DepositoUbicacion"] == DepositoUbicacion)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoUbicacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoUbicacion", previousValue);
                }
                // A newly attached parent that is not yet tracked starts tracking, so its own
                // later changes are recorded as well.
                if (DepositoUbicacion != null && !DepositoUbicacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoUbicacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDepositoUbicacion, except that with no Lote the non-nullable IDLote
        /// is left as it was, and there is no skipKeys parameter.
        /// </summary>
        private void FixupLote(Lote previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.UnidadesFisicas.Contains(this))
            {
                previousValue.UnidadesFisicas.Remove(this);
            }
    
            if (Lote != null)
            {
                if (!Lote.UnidadesFisicas.Contains(this))
                {
                    Lote.UnidadesFisicas.Add(this);
                }
                IDLote = Lote.IDLote;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lote") 
                    && ChangeTracker.OriginalValues["Lote"] == Lote)
                {
                    ChangeTracker.OriginalValues.Remove("Lote");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lote", previousValue);
                }
                if (Lote != null && !Lote.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lote.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDepositoUbicacion, for Proveedor and the nullable IDProveedor,
        /// including the skipKeys option.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.UnidadesFisicas.Contains(this))
            {
                previousValue.UnidadesFisicas.Remove(this);
            }
    
            if (Proveedor != null)
            {
                if (!Proveedor.UnidadesFisicas.Contains(this))
                {
                    Proveedor.UnidadesFisicas.Add(this);
                }
                IDProveedor = Proveedor.IDProveedor;
            }
            else if(!skipKeys)
            {
                IDProveedor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") 
                    && ChangeTracker.OriginalValues["Proveedor"] == Proveedor)
                {
                    ChangeTracker.OriginalValues.Remove("Proveedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                }
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Proveedor.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLote, for SKUEmpresa and the non-nullable IDSKUEmpresa.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.UnidadesFisicas.Contains(this))
            {
                previousValue.UnidadesFisicas.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.UnidadesFisicas.Contains(this))
                {
                    SKUEmpresa.UnidadesFisicas.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") 
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa)
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles Add and Remove on AsuntosCliente. New items get this unit as their UnidadFisica,
        /// start tracking if needed, and are recorded as additions. A removed item loses its back
        /// reference only if it still points here, because an item moved to another unit keeps its
        /// new owner. The removal is recorded, but the item is not deleted.
        /// </summary>
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AsuntoCliente item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded only with tracking on. With tracking off the item is linked,
                        // but nothing is logged.
                        ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AsuntoCliente item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Like FixupAsuntosCliente, plus cascade delete: each added item's HandleCascadeDelete
        /// joins this unit's ObjectStateChanging, so deleting this unit deletes the item.
        /// </summary>
        private void FixupCartonsSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CartonSKUUF item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CartonsSKUs", item);
                    }
                    // Subscribed whatever the tracking flag, so the cascade also applies to items
                    // added while tracking is off.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CartonSKUUF item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CartonsSKUs", item);
                        // With tracking on, a removed item is marked deleted unless it is still in
                        // Added state, in which case it is only detached. Example: a loaded carton
                        // line removed from CartonsSKUs becomes Deleted; one that was just added
                        // and removed again is not marked.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {    
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribed in all cases, so a detached item is not deleted along with this
                    // unit later.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupCartonsSKUs, for InventariosSKUs: removing a tracked, non-Added
        /// item deletes it.
        /// </summary>
        private void FixupInventariosSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (InventarioSKUUnidadFisica item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("InventariosSKUs", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (InventarioSKUUnidadFisica item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("InventariosSKUs", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {    
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupCartonsSKUs, for MoviminetosStock.
        /// </summary>
        private void FixupMoviminetosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MoviminetoStockUF item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MoviminetosStock", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MoviminetoStockUF item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MoviminetosStock", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {    
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupAsuntosCliente, for RemitosLineas; removed items are detached, not
        /// deleted.
        /// </summary>
        private void FixupRemitosLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (RemitoLineaUF item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RemitosLineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (RemitoLineaUF item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RemitosLineas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupAsuntosCliente, for ReservasMercaderiasSKUs.
        /// </summary>
        private void FixupReservasMercaderiasSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ReservaMercaderiaSKU item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ReservasMercaderiasSKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ReservaMercaderiaSKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ReservasMercaderiasSKUs", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Many-to-many counterpart. Instead of setting a single back reference, this unit is added
        /// to or removed from each item's UnidadesFisicas. The Contains guards make the item's
        /// collection hold it once and skip a second removal. Additions and removals are recorded
        /// as in FixupAsuntosCliente, and removed items are not deleted.
        /// </summary>
        private void FixupFacturasLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FacturaLinea item in e.NewItems)
                {
                    if (!item.UnidadesFisicas.Contains(this))
                    {
                        item.UnidadesFisicas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasLineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FacturaLinea item in e.OldItems)
                {
                    if (item.UnidadesFisicas.Contains(this))
                    {
                        item.UnidadesFisicas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasLineas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupFacturasLineas, for EntregasParcialesOrden.
        /// </summary>
        private void FixupEntregasParcialesOrden(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (OrdenEntregaParcialSKU item in e.NewItems)
                {
                    if (!item.UnidadesFisicas.Contains(this))
                    {
                        item.UnidadesFisicas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EntregasParcialesOrden", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (OrdenEntregaParcialSKU item in e.OldItems)
                {
                    if (item.UnidadesFisicas.Contains(this))
                    {
                        item.UnidadesFisicas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EntregasParcialesOrden", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupAsuntosCliente, for Prestamo_Mercaderia.
        /// </summary>
        private void FixupPrestamo_Mercaderia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PrestamoMercaderia item in e.NewItems)
                {
                    item.UnidadFisica = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Prestamo_Mercaderia", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PrestamoMercaderia item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadFisica, this))
                    {
                        item.UnidadFisica = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Prestamo_Mercaderia", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Hashes by the key when it is positive, otherwise by the default object hash. Example: ID
        /// 42 hashes to 42, while a new unit with ID 0 uses its reference-based hash. In an
        /// unchecked context the cast keeps the low 32 bits, so keys 1 and 4294967297 hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) { return (int)ID; }
            else return base.GetHashCode();
        }
    }
}
