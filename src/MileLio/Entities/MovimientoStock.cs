/*
 * Models one stock movement: a signed quantity of a company SKU at a deposit location, with its
 * movement type and responsible user, and optional links to a remito line, document, carton and
 * partial delivery. It is a serializable data-contract entity that tracks its own changes. Scalar
 * setters hand the old value to ChangeTracker and call OnPropertyChanged, which moves the state to
 * Modified. Navigation setters run Fixup methods that keep the related entity's MovimientosStock
 * collection in step, copy the related key into the foreign-key property and record the original
 * reference. While IsDeserializing is set, all of that fixup is skipped; the end of
 * deserialization switches tracking on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so the cycles
    /// built by fixup (this entity inside a related entity's MovimientosStock and pointing back to
    /// it) can be written and read. The KnownType list names the types the serializer may meet
    /// behind the navigation members.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Carton))]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(RemitoLinea))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(TipoMovimientoStock))]
    [KnownType(typeof(MoviminetoStockUF))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(OrdenInsumoConsumido))]
    [KnownType(typeof(OrdenEntregaParcial))]
    public class MovimientoStock : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only mirror of the key field, used by GetHashCode; it has no setter, so the key can
        /// only be changed through IDMovimientoStock.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDMovimientoStock; }
        }

        /// <summary>
        /// Gives the key property's name without an instance; it returns the same string as
        /// IDPropertyName, so the two must be kept equal.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDMovimientoStock"; } }

        [DataMember]
        public string IDPropertyName { get { return "IDMovimientoStock"; } }

        /// <summary>
        /// The key is the single column IDMovimientoStock; HasOnePropertyID below gives the same
        /// answer per instance.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }

        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Primary key. Unlike the other scalars, it gives no old value to RecordOriginalValue
        /// before the change.
        /// </summary>
        [DataMember]
        public long IDMovimientoStock
        {
            get
            {
                return _iDMovimientoStock;
            }
            set
            {
                // The equality guard makes assigning the current value a no-op, so no event is
                // raised and the state is not changed.
                if (_iDMovimientoStock != value)
                {
                    // A key may change only while tracking is off or the entity is Added. A
                    // loaded, tracked entity in Unchanged state going from 5 to 6 throws here; a
                    // new entity in Added state accepts it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDMovimientoStock' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDMovimientoStock = value;
                    OnPropertyChanged("IDMovimientoStock");
                }
            }
        }
        private long _iDMovimientoStock;
    
        /// <summary>
        /// The date of the movement. It follows the plain scalar pattern with no foreign-key
        /// handling.
        /// </summary>
        [DataMember]
        public DateTime Fecha
        {
            get
            {
                return _fecha;
            }
            set
            {
                if (_fecha != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // tracker receives the pre-change value. OnPropertyChanged then marks the
                    // entity Modified unless it is Added or Deleted.
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private DateTime _fecha;
    
        /// <summary>
        /// Required foreign key to SKUEmpresa, a non-nullable long, so 0 means unset, which
        /// Validate rejects unless the navigation is loaded.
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
                    // The clearing below is skipped during deserialization, so a navigation
                    // already read from the stream is not dropped while the key members are still
                    // being filled in.
                    if (!IsDeserializing)
                    {
                        // If the loaded SKUEmpresa has a different key, the reference is cleared
                        // so that the key and the reference never disagree. Clearing runs
                        // FixupSKUEmpresa, which removes this movement from the old SKU's
                        // MovimientosStock and leaves the key alone, because the reference is now
                        // null.
                        if (SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                        {
                            SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;
    
        /// <summary>
        /// Unsigned amount of the movement; the direction comes from the movement type through
        /// CantidadSigno.
        /// </summary>
        [DataMember]
        public decimal Cantidad
        {
            get
            {
                return _cantidad;
            }
            set
            {
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private decimal _cantidad;
    
        /// <summary>
        /// Required foreign key to the deposit location; a mismatching Ubicacion is dropped the
        /// same way as for IDSKUEmpresa.
        /// </summary>
        [DataMember]
        public long IDUbicacion
        {
            get
            {
                return _iDUbicacion;
            }
            set
            {
                if (_iDUbicacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUbicacion", _iDUbicacion);
                    if (!IsDeserializing)
                    {
                        if (Ubicacion != null && Ubicacion.IDDepositoUbicacion != value)
                        {
                            Ubicacion = null;
                        }
                    }
                    _iDUbicacion = value;
                    OnPropertyChanged("IDUbicacion");
                }
            }
        }
        private long _iDUbicacion;
    
        /// <summary>
        /// Required foreign key to the movement type. Clearing TipoMovimiento here means
        /// CantidadSigno throws until a type is loaded again.
        /// </summary>
        [DataMember]
        public long IDTipoMovimiento
        {
            get
            {
                return _iDTipoMovimiento;
            }
            set
            {
                if (_iDTipoMovimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoMovimiento", _iDTipoMovimiento);
                    if (!IsDeserializing)
                    {
                        if (TipoMovimiento != null && TipoMovimiento.IDTipoMovimientoStock != value)
                        {
                            TipoMovimiento = null;
                        }
                    }
                    _iDTipoMovimiento = value;
                    OnPropertyChanged("IDTipoMovimiento");
                }
            }
        }
        private long _iDTipoMovimiento;
    
        /// <summary>
        /// Required key of the responsible user, paired with the Usuario navigation; a mismatch
        /// clears Usuario.
        /// </summary>
        [DataMember]
        public long IDUsrResponsable
        {
            get
            {
                return _iDUsrResponsable;
            }
            set
            {
                if (_iDUsrResponsable != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsrResponsable", _iDUsrResponsable);
                    if (!IsDeserializing)
                    {
                        if (Usuario != null && Usuario.IDUsuario != value)
                        {
                            Usuario = null;
                        }
                    }
                    _iDUsrResponsable = value;
                    OnPropertyChanged("IDUsrResponsable");
                }
            }
        }
        private long _iDUsrResponsable;
    
        /// <summary>
        /// Optional foreign key. The comparison with the loaded RemitoLinea's key uses lifted
        /// nullable comparison, so setting null while a line is loaded counts as a mismatch and
        /// clears the line.
        /// </summary>
        [DataMember]
        public Nullable<long> IDRemitoLinea
        {
            get
            {
                return _iDRemitoLinea;
            }
            set
            {
                if (_iDRemitoLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRemitoLinea", _iDRemitoLinea);
                    if (!IsDeserializing)
                    {
                        if (RemitoLinea != null && RemitoLinea.IDRemitoLinea != value)
                        {
                            RemitoLinea = null;
                        }
                    }
                    _iDRemitoLinea = value;
                    OnPropertyChanged("IDRemitoLinea");
                }
            }
        }
        private Nullable<long> _iDRemitoLinea;
    
        /// <summary>
        /// Optional foreign key to Documento, with the same mismatch-clearing rule as
        /// IDRemitoLinea.
        /// </summary>
        [DataMember]
        public Nullable<long> IDDocumento
        {
            get
            {
                return _iDDocumento;
            }
            set
            {
                if (_iDDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumento", _iDDocumento);
                    if (!IsDeserializing)
                    {
                        if (Documento != null && Documento.IDDocumento != value)
                        {
                            Documento = null;
                        }
                    }
                    _iDDocumento = value;
                    OnPropertyChanged("IDDocumento");
                }
            }
        }
        private Nullable<long> _iDDocumento;
    
        /// <summary>
        /// Optional foreign key to Carton.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCarton
        {
            get
            {
                return _iDCarton;
            }
            set
            {
                if (_iDCarton != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCarton", _iDCarton);
                    if (!IsDeserializing)
                    {
                        // Example with Carton 5 loaded and IDCarton set to 7: Carton = null runs
                        // FixupCarton. With skipKeys false, that calls this setter with null,
                        // which sets the field to null. Control then returns here and the field is
                        // set to 7, so the final key is 7 and the carton is detached.
                        if (Carton != null && Carton.IDCarton != value)
                        {
                            Carton = null;
                        }
                    }
                    _iDCarton = value;
                    OnPropertyChanged("IDCarton");
                }
            }
        }
        private Nullable<long> _iDCarton;
    
        /// <summary>
        /// Free-text note, tracked like any scalar; string comparison is by value, so reassigning
        /// equal text records nothing.
        /// </summary>
        [DataMember]
        public string Observaciones
        {
            get
            {
                return _observaciones;
            }
            set
            {
                if (_observaciones != value)
                {
                    ChangeTracker.RecordOriginalValue("Observaciones", _observaciones);
                    _observaciones = value;
                    OnPropertyChanged("Observaciones");
                }
            }
        }
        private string _observaciones;
    
        /// <summary>
        /// Flag that the constructor initialises to false; plain tracked scalar.
        /// </summary>
        [DataMember]
        public bool Auditado
        {
            get
            {
                return _auditado;
            }
            set
            {
                if (_auditado != value)
                {
                    ChangeTracker.RecordOriginalValue("Auditado", _auditado);
                    _auditado = value;
                    OnPropertyChanged("Auditado");
                }
            }
        }
        private bool _auditado;
    
        /// <summary>
        /// Creation and modification fields are plain tracked scalars; nothing in this class fills
        /// them in.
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
    
        /// <summary>
        /// Nullable modifier id; null and a value compare as different, so going from null to a
        /// value is recorded as a change.
        /// </summary>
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
        /// Dato1 to Dato6 are generic slots with no key logic: three nullable doubles and three
        /// strings, each recorded and notified on change.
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
        /// The array is compared by reference, so assigning a new array with the same bytes still
        /// counts as a change, records the old array and marks the entity Modified.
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
        /// Optional key to OrdenEntregaParcial. A mismatching loaded order is dropped, and
        /// FixupOrdenEntregaParcial nulls this key before the assignment below writes the new
        /// value.
        /// </summary>
        [DataMember]
        public long? IDEntregaParcial
        {
            get
            {
                return _iDEntregaParcial;
            }
            set
            {
                if (_iDEntregaParcial != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEntregaParcial", _iDEntregaParcial);
                    if (!IsDeserializing)
                    {
                        if (OrdenEntregaParcial != null && OrdenEntregaParcial.IDOrdenEntregaParcial != value)
                        {
                            OrdenEntregaParcial = null;
                        }
                    }
                    _iDEntregaParcial = value;
                    OnPropertyChanged("IDEntregaParcial");
                }
            }
        }
        private long? _iDEntregaParcial;
    
        /// <summary>
        /// Branch id with no navigation property; only the raw value exists, and Validate rejects
        /// 0.
        /// </summary>
        [DataMember]
        public long IDSucursal
        {
            get
            {
                return _iDSucursal;
            }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private long _iDSucursal;

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// Reference navigation; the change check uses object identity, not Equals.
        /// </summary>
        [DataMember]
        public Carton Carton
        {
            get
            {
                return _carton;
            }
            set
            {
                if (!ReferenceEquals(_carton, value))
                {
                    var previousValue = _carton;
                    _carton = value;
                    // When the tracker's ManualPropertySet is true, only the field changes: no
                    // inverse-collection update, no key copy and no notification. Otherwise the
                    // fixup runs first, so listeners see a consistent key.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCarton(previousValue);
                        OnNavigationPropertyChanged("Carton");
                    }
                }
            }
        }
        private Carton _carton;
    
        /// <summary>
        /// Required navigation to the location; its fixup copies IDDepositoUbicacion into
        /// IDUbicacion but never clears the key when set to null.
        /// </summary>
        [DataMember]
        public DepositoUbicacion Ubicacion
        {
            get
            {
                return _ubicacion;
            }
            set
            {
                if (!ReferenceEquals(_ubicacion, value))
                {
                    var previousValue = _ubicacion;
                    _ubicacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUbicacion(previousValue);
                        OnNavigationPropertyChanged("Ubicacion");
                    }
                }
            }
        }
        private DepositoUbicacion _ubicacion;
    
        /// <summary>
        /// Optional navigation to Documento; setting null also nulls IDDocumento through
        /// FixupDocumento.
        /// </summary>
        [DataMember]
        public Documento Documento
        {
            get
            {
                return _documento;
            }
            set
            {
                if (!ReferenceEquals(_documento, value))
                {
                    var previousValue = _documento;
                    _documento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDocumento(previousValue);
                        OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }
        private Documento _documento;
    
        /// <summary>
        /// Optional navigation to the remito line, kept in step with IDRemitoLinea through
        /// FixupRemitoLinea.
        /// </summary>
        [DataMember]
        public RemitoLinea RemitoLinea
        {
            get
            {
                return _remitoLinea;
            }
            set
            {
                if (!ReferenceEquals(_remitoLinea, value))
                {
                    var previousValue = _remitoLinea;
                    _remitoLinea = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRemitoLinea(previousValue);
                        OnNavigationPropertyChanged("RemitoLinea");
                    }
                }
            }
        }
        private RemitoLinea _remitoLinea;
    
        /// <summary>
        /// Required navigation to the SKU; ToString and Validate both fall back to IDSKUEmpresa
        /// when this is null.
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
                    var previousValue = _sKUEmpresa;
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
        /// Movement type; CantidadSigno needs it loaded, because it reads the type's Signo.
        /// </summary>
        [DataMember]
        public TipoMovimientoStock TipoMovimiento
        {
            get
            {
                return _tipoMovimiento;
            }
            set
            {
                if (!ReferenceEquals(_tipoMovimiento, value))
                {
                    var previousValue = _tipoMovimiento;
                    _tipoMovimiento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoMovimiento(previousValue);
                        OnNavigationPropertyChanged("TipoMovimiento");
                    }
                }
            }
        }
        private TipoMovimientoStock _tipoMovimiento;
    
        /// <summary>
        /// Child collection created lazily, so reading it never gives null; its CollectionChanged
        /// event is wired to FixupUnidadesFisicas on creation.
        /// </summary>
        [DataMember]
        public TrackableCollection<MoviminetoStockUF> UnidadesFisicas
        {
            get
            {
                if (_unidadesFisicas == null)
                {
                    _unidadesFisicas = new TrackableCollection<MoviminetoStockUF>();
                    _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
                }
                return _unidadesFisicas;
            }
            set
            {
                if (!ReferenceEquals(_unidadesFisicas, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless the
                    // tracker is applying values itself through ManualPropertySet.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    // Each item of the outgoing collection has its cascade-delete handler removed
                    // from this tracker, and each item of the incoming one gets it added.
                    // Replacing the collection raises no CollectionChanged, so the items'
                    // MovimientoStock back-references are not set here.
                    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged -= FixupUnidadesFisicas;
                        foreach(var item in _unidadesFisicas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _unidadesFisicas = value;
                    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
                        foreach (var item in _unidadesFisicas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("UnidadesFisicas");
                }
            }
        }
        private TrackableCollection<MoviminetoStockUF> _unidadesFisicas;
    
        /// <summary>
        /// Responsible user; unlike the other references, its fixup keeps no collection on the
        /// Usuario side.
        /// </summary>
        [DataMember]
        public Usuario Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;
    
        /// <summary>
        /// Lazily created collection of consumed inputs, wired to FixupOrdenesInsumosConsumidos.
        /// Unlike UnidadesFisicas, it sets up no cascade delete.
        /// </summary>
        [DataMember]
        public TrackableCollection<OrdenInsumoConsumido> OrdenesInsumosConsumidos
        {
            get
            {
                if (_ordenesInsumosConsumidos == null)
                {
                    _ordenesInsumosConsumidos = new TrackableCollection<OrdenInsumoConsumido>();
                    _ordenesInsumosConsumidos.CollectionChanged += FixupOrdenesInsumosConsumidos;
                }
                return _ordenesInsumosConsumidos;
            }
            set
            {
                if (!ReferenceEquals(_ordenesInsumosConsumidos, value))
                {
                    // The same guard as UnidadesFisicas: the collection cannot be swapped while
                    // tracking is on, except through ManualPropertySet.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_ordenesInsumosConsumidos != null)
                    {
                        _ordenesInsumosConsumidos.CollectionChanged -= FixupOrdenesInsumosConsumidos;
                    }
                    _ordenesInsumosConsumidos = value;
                    if (_ordenesInsumosConsumidos != null)
                    {
                        _ordenesInsumosConsumidos.CollectionChanged += FixupOrdenesInsumosConsumidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("OrdenesInsumosConsumidos");
                }
            }
        }
        private TrackableCollection<OrdenInsumoConsumido> _ordenesInsumosConsumidos;
    
        /// <summary>
        /// Optional partial-delivery order, kept in step with IDEntregaParcial by
        /// FixupOrdenEntregaParcial.
        /// </summary>
        [DataMember]
        public OrdenEntregaParcial OrdenEntregaParcial
        {
            get
            {
                return _ordenEntregaParcial;
            }
            set
            {
                if (!ReferenceEquals(_ordenEntregaParcial, value))
                {
                    var previousValue = _ordenEntregaParcial;
                    _ordenEntregaParcial = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupOrdenEntregaParcial(previousValue);
                        OnNavigationPropertyChanged("OrdenEntregaParcial");
                    }
                }
            }
        }
        private OrdenEntregaParcial _ordenEntregaParcial;

        #endregion


        #region ChangeTracking
    
        /// <summary>
        /// Scalar changes mark the entity Modified unless it is Added or Deleted: Unchanged becomes
        /// Modified, while Added stays Added so the row is still inserted. The event is raised
        /// after the state change.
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
        /// Only notifies; the state change for a reference swap comes from the key setter that the
        /// fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface implementation, so subscribers must go through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is created on first access and wired to HandleObjectStateChanging. Nearly
        /// every setter reads it, so it always exists once any property changes.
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
                // Moving the subscription from the old tracker to the new one keeps the delete
                // handler attached to whichever tracker the entity currently holds.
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

        /// <summary>
        /// Just before the state becomes Deleted, all links are cleared, so the fixups remove this
        /// movement from related entities' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Subscribed to another entity's tracker by that entity's code; when that entity turns
        /// Deleted, this movement is marked Deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Every fixup and
        /// every key-mismatch check returns early while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Entities arriving through serialization come back with tracking switched on, so later
        /// edits are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment runs its fixup. The nullable keys (IDCarton, IDDocumento, IDRemitoLinea,
        /// IDEntregaParcial) become null, while the required keys keep their values because their
        /// fixups leave the key untouched on null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Carton = null;
            Ubicacion = null;
            Documento = null;
            RemitoLinea = null;
            SKUEmpresa = null;
            TipoMovimiento = null;
            UnidadesFisicas.Clear();
            Usuario = null;
            OrdenesInsumosConsumidos.Clear();
            OrdenEntregaParcial = null;
        }
    
        #endregion


        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the Carton link consistent. It removes this movement from the
        /// previous carton's collection, adds it to the new one once, copies the carton key, and
        /// nulls the key on detach unless skipKeys is set.
        /// </summary>
        private void FixupCarton(Carton previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (Carton != null)
            {
                if (!Carton.MovimientosStock.Contains(this))
                {
                    Carton.MovimientosStock.Add(this);
                }
                IDCarton = Carton.IDCarton;
            }
            else if (!skipKeys)
            {
                IDCarton = null;
            }
    
            // Original-value bookkeeping: if the stored original equals the current carton, the
            // change has been undone and the entry is dropped. Example: original A, set to B
            // records A; set back to A finds A stored and removes it. A related carton not yet
            // tracked starts tracking.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Carton") 
                    && (ChangeTracker.OriginalValues["Carton"] == Carton))
                {
                    ChangeTracker.OriginalValues.Remove("Carton");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Carton", previousValue);
                }
                if (Carton != null && !Carton.ChangeTracker.ChangeTrackingEnabled)
                {
                    Carton.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupCarton, but the key is required, so setting Ubicacion to null
        /// leaves IDUbicacion unchanged.
        /// </summary>
        private void FixupUbicacion(DepositoUbicacion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (Ubicacion != null)
            {
                if (!Ubicacion.MovimientosStock.Contains(this))
                {
                    Ubicacion.MovimientosStock.Add(this);
                }
                IDUbicacion = Ubicacion.IDDepositoUbicacion;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ubicacion") 
                    && (ChangeTracker.OriginalValues["Ubicacion"] == Ubicacion))
                {
                    ChangeTracker.OriginalValues.Remove("Ubicacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ubicacion", previousValue);
                }
                if (Ubicacion != null && !Ubicacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ubicacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupCarton for the optional Documento link, including nulling IDDocumento on
        /// detach unless skipKeys is set.
        /// </summary>
        private void FixupDocumento(Documento previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (Documento != null)
            {
                if (!Documento.MovimientosStock.Contains(this))
                {
                    Documento.MovimientosStock.Add(this);
                }
                IDDocumento = Documento.IDDocumento;
            }
            else if (!skipKeys)
            {
                IDDocumento = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Documento") 
                    && (ChangeTracker.OriginalValues["Documento"] == Documento))
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                if (Documento != null && !Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    Documento.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupCarton for the optional remito line, nulling IDRemitoLinea on detach unless
        /// skipKeys is set.
        /// </summary>
        private void FixupRemitoLinea(RemitoLinea previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (RemitoLinea != null)
            {
                if (!RemitoLinea.MovimientosStock.Contains(this))
                {
                    RemitoLinea.MovimientosStock.Add(this);
                }
                IDRemitoLinea = RemitoLinea.IDRemitoLinea;
            }
            else if (!skipKeys)
            {
                IDRemitoLinea = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RemitoLinea") 
                    && (ChangeTracker.OriginalValues["RemitoLinea"] == RemitoLinea))
                {
                    ChangeTracker.OriginalValues.Remove("RemitoLinea");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RemitoLinea", previousValue);
                }
                if (RemitoLinea != null && !RemitoLinea.ChangeTracker.ChangeTrackingEnabled)
                {
                    RemitoLinea.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Required-key variant: it updates the MovimientosStock collections of the old and new SKU
        /// and copies the key only when a SKU is set.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.MovimientosStock.Contains(this))
                {
                    SKUEmpresa.MovimientosStock.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") 
                    && (ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa))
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
        /// Required-key variant for the movement type; the key is copied from
        /// IDTipoMovimientoStock, and a null type leaves IDTipoMovimiento as it was.
        /// </summary>
        private void FixupTipoMovimiento(TipoMovimientoStock previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (TipoMovimiento != null)
            {
                if (!TipoMovimiento.MovimientosStock.Contains(this))
                {
                    TipoMovimiento.MovimientosStock.Add(this);
                }
                IDTipoMovimiento = TipoMovimiento.IDTipoMovimientoStock;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimiento") 
                    && (ChangeTracker.OriginalValues["TipoMovimiento"] == TipoMovimiento))
                {
                    ChangeTracker.OriginalValues.Remove("TipoMovimiento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoMovimiento", previousValue);
                }
                if (TipoMovimiento != null && !TipoMovimiento.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoMovimiento.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// One-sided link: no collection on Usuario is updated; it only copies IDUsuario into
        /// IDUsrResponsable and records the original reference.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Usuario != null)
            {
                IDUsrResponsable = Usuario.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") 
                    && (ChangeTracker.OriginalValues["Usuario"] == Usuario))
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupCarton for the optional partial delivery, writing IDOrdenEntregaParcial
        /// into IDEntregaParcial or nulling it on detach.
        /// </summary>
        private void FixupOrdenEntregaParcial(OrdenEntregaParcial previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MovimientosStock.Contains(this))
            {
                previousValue.MovimientosStock.Remove(this);
            }
    
            if (OrdenEntregaParcial != null)
            {
                if (!OrdenEntregaParcial.MovimientosStock.Contains(this))
                {
                    OrdenEntregaParcial.MovimientosStock.Add(this);
                }
                IDEntregaParcial = OrdenEntregaParcial.IDOrdenEntregaParcial;
            }
            else if (!skipKeys)
            {
                IDEntregaParcial = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("OrdenEntregaParcial") 
                    && (ChangeTracker.OriginalValues["OrdenEntregaParcial"] == OrdenEntregaParcial))
                {
                    ChangeTracker.OriginalValues.Remove("OrdenEntregaParcial");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("OrdenEntregaParcial", previousValue);
                }
                if (OrdenEntregaParcial != null && !OrdenEntregaParcial.ChangeTracker.ChangeTrackingEnabled)
                {
                    OrdenEntregaParcial.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps the child collection and each child's back-reference in step whenever items are
        /// added or removed.
        /// </summary>
        private void FixupUnidadesFisicas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if ((e.NewItems != null))
            {
                foreach (MoviminetoStockUF item in e.NewItems)
                {
                    // Each added item points back here and, with tracking on, starts tracking
                    // itself and is recorded as an addition to UnidadesFisicas.
                    item.MovimientoStock = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("UnidadesFisicas", item);
                    }
                    // The cascade hook is attached whether or not tracking is on, so deleting this
                    // movement later also deletes the child.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if ((e.OldItems != null))
            {
                foreach (MoviminetoStockUF item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another movement is not detached from it.
                    if (ReferenceEquals(item.MovimientoStock, this))
                    {
                        item.MovimientoStock = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesFisicas", item);
                        // A removed child that was already stored is marked Deleted; one still in
                        // Added state has no stored row, so it is only dropped.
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
        /// Same add and remove handling as FixupUnidadesFisicas, but removed consumed inputs are
        /// only unlinked and recorded, never marked Deleted, and no cascade hook is attached.
        /// </summary>
        private void FixupOrdenesInsumosConsumidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if ((e.NewItems != null))
            {
                foreach (OrdenInsumoConsumido item in e.NewItems)
                {
                    item.MovimientoStock = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("OrdenesInsumosConsumidos", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (OrdenInsumoConsumido item in e.OldItems)
                {
                    if (ReferenceEquals(item.MovimientoStock, this))
                    {
                        item.MovimientoStock = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("OrdenesInsumosConsumidos", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A positive ID is cast to int in an unchecked context: ID 42 hashes to 42, while
        /// 4294967338 also wraps to 42. With ID 0 the object's default hash is used, so the hash
        /// changes once a key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }

        #region Campos Calculados

        /// <summary>
        /// Signed quantity: any sign other than Signo.POSITIVO negates it, so Cantidad 3 under a
        /// non-positive type gives -3. A set IDTipoMovimiento is not enough; the TipoMovimiento
        /// object must be loaded or this throws.
        /// </summary>
        public decimal CantidadSigno
        {
            get
            {
                if (TipoMovimiento == null)
                    throw new ErrorDeProgramacionException("No se puede llamar a CantidadSigno del MovimientoStock sin cargar el TipoMovimiento");

                if (TipoMovimiento.Signo != Signo.POSITIVO)
                    return -Cantidad;
                else
                    return Cantidad;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Auditado already defaults to false, so this assignment hits the equality guard and
        /// neither records a change nor touches ChangeTracker.
        /// </summary>
        public MovimientoStock()
        {
            this.Auditado = false;
        }

        #endregion

        #region Validations

        /// <summary>
        /// Each required link passes with either a non-zero key or a loaded navigation. A new
        /// related entity whose key is still 0 therefore passes through its reference. Checks run
        /// in order, so the first missing link names the exception.
        /// </summary>
        public void Validate()
        {
            if (IDTipoMovimiento == 0 && TipoMovimiento == null)
                throw new InvalidPropertyValueException(this, "TipoMovimiento");
            if (IDUbicacion == 0 && Ubicacion == null)
                throw new InvalidPropertyValueException(this, "Ubicacion");
            if (IDSKUEmpresa == 0 && SKUEmpresa == null)
                throw new InvalidPropertyValueException(this, "SKUEmpresa");
            if (IDSucursal == 0)
                throw new InvalidPropertyValueException(this, "Sucursal");
        }

        /// <summary>
        /// Returns null rather than an empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            //en esta tabla no hay ninguna clave única además del pk.
            return null;
        }
        #endregion

        /// <summary>
        /// Equality is delegated to STEntityExtensions.IsEntityEqual; GetHashCode above is the
        /// matching hash.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        /// <summary>
        /// Each part falls back from the loaded entity to the raw key to a placeholder. Example: no
        /// navigations loaded, IDSKUEmpresa 17, IDTipoMovimiento 3, Cantidad 5, IDUbicacion 9 gives
        /// "[ID_SKU_EMP:17] Tipo_Mov:3 :5  @ ID_UBICACION: 9".
        /// </summary>
        public override string ToString()
        {
            return String.Format("[{0}] {1} :{2}  @ {3}"
                , SKUEmpresa != null && SKUEmpresa.CodigoInterno != null ? SKUEmpresa.CodigoInterno.ToString() : (IDSKUEmpresa != 0 ? "ID_SKU_EMP:" + IDSKUEmpresa.ToString() : "SIN SKU")
                , TipoMovimiento != null ? TipoMovimiento.Nombre : (IDTipoMovimiento != 0 ? "Tipo_Mov:" + IDTipoMovimiento.ToString() : "SIN TIPO MOVIMIENTO")
                , Cantidad
                , Ubicacion != null ? Ubicacion.ToString() : (IDUbicacion != 0 ? "ID_UBICACION: " + IDUbicacion.ToString() : "SIN UBICACION"));
        }
    }
}
