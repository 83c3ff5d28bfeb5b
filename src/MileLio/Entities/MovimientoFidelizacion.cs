/*
 * Holds one points movement record: the customer, a loyalty record, a date, a points amount, the
 * company, an optional branch, an optional conversion amount and currency, an optional linked
 * document, audit fields and six free extra values. Every scalar setter ignores unchanged values,
 * passes the old value to the change tracker and raises a notification that moves the tracker to
 * Modified unless it is Added or Deleted. Foreign-key setters drop an attached related object
 * whose key no longer matches. Navigation setters run a Fixup method that moves this object
 * between the old and new parent's collection, copies the parent's key into the foreign key and
 * records the original reference. While data-contract deserialization runs, IsDeserializing turns
 * off this syncing, and tracking is switched on once deserialization ends.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true lets the serializer write shared objects once and rebuild cycles, such as
    /// this movement appearing again inside its Cliente's collection; the KnownType list covers
    /// every related entity type reachable through the navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(FidelizacionCliente))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Factura))]
    public class MovimientoFidelizacion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
    
    
        /// <summary>
        /// Backing fields. Setters compare against these before touching the tracker, so assigning
        /// the current value does nothing.
        /// </summary>
        private long _iDMovimientoFidelizacion;
        private long _iDCliente;
        private long _iDFidelizacionCliente;
        private DateTime _fecha;
        private decimal _puntos;
        private long _iDEmpresa;
        private long? _iDSucursal;
        private decimal? _importeConversion;
        private long? _iDMonedaConversion;
        private string _observaciones;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private byte[] _rowVersion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private long? _iDDocumento;
        private int _tTipoMovimiento;
        /// <summary>
        /// Navigation references. The Fixup methods keep each one in sync with its key field above:
        /// Cliente with _iDCliente, Moneda with _iDMonedaConversion, Factura with _iDDocumento, and
        /// so on.
        /// </summary>
        private Cliente _cliente;
        private Empresa _empresa;
        private FidelizacionCliente _fidelizacionCliente;
        private Moneda _moneda;
        private Sucursal _sucursal;
        private Factura _factura;
    
        /// <summary>
        /// Checks run in order and throw on the first failure, so only one bad property is
        /// reported. A customer or loyalty record counts as present if either its key is non-zero
        /// or the object is attached, which lets a new parent with key 0 pass.
        /// </summary>
        public virtual void Validate()
        {
            if (IDCliente == 0 && Cliente == null)
                throw new InvalidPropertyValueException(this, "Cliente");
            if (IDFidelizacionCliente == 0 && FidelizacionCliente == null)
                throw new InvalidPropertyValueException(this, "FidelizacionCliente");
            // The limit moves with the current day. An unset Fecha, which holds DateTime's default
            // value, is always far older than 100 years and is rejected.
            if (Fecha < DateTime.Today.AddYears(-100))
                throw new InvalidPropertyValueException(this, "Fecha");
        }
    
        /// <summary>
        /// Builds a new empty list on every call, so any uniqueness check finds no constraints for
        /// this entity beyond its key.
        /// </summary>
        public virtual List<UniqueConstraint> GetUniqueKeyProperties()
        {
             List<UniqueConstraint> constraints = new List<UniqueConstraint>();
            return constraints;
        }
    
    
        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension. GetHashCode below is based on ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    
        /// <summary>
        /// When Cliente is not loaded, the text falls back to the key, e.g. "Cliente42". In .NET
        /// custom numeric formatting, #,#0.## gives digit grouping and at most two decimals, so
        /// 1234.5 shows as 1,234.5 and 1234 as 1,234 under a culture that groups with commas.
        /// </summary>
        public override string ToString()
        {
            return StringUtils.FormatString("{0} {1:dd/MM/yy} {2:#,#0.##} Puntos",
            this.Cliente != null ? this.Cliente.FullNombre : "Cliente" + this.IDCliente,
            this.Fecha,
            this.Puntos);
        }
    
        /// <summary>
        /// Read-only alias of the key field. GetHashCode uses it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDMovimientoFidelizacion; }
        }
    
        /// <summary>
        /// The static and instance pairs below give the same key name and single-key flag, so
        /// callers can ask with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDMovimientoFidelizacion"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDMovimientoFidelizacion"; }
        }
    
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
    
        /// <summary>
        /// Primary key. Unlike the other scalars, it does not record an original value.
        /// </summary>
        [DataMember]
        public long IDMovimientoFidelizacion
        {
            get
            {
                return _iDMovimientoFidelizacion;
            }
            set
            {
                if (_iDMovimientoFidelizacion != value)
                {
                    // The key can change only while tracking is off or the entity is in the Added
                    // state. Any other change throws, but assigning the same value is a no-op and
                    // does not throw.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDMovimientoFidelizacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDMovimientoFidelizacion = value;
                    OnPropertyChanged("IDMovimientoFidelizacion");
                }
            }
        }
    
        /// <summary>
        /// Foreign key to Cliente.
        /// </summary>
        [DataMember]
        public long IDCliente
        {
            get
            {
                return _iDCliente;
            }
            set
            {
                if (_iDCliente != value)
                {
                    // The old key is recorded before anything else, so the original value stays
                    // the key before the change.
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        // Example: Cliente with IDCliente 5 is attached and 7 is assigned. Cliente
                        // is set to null, which runs FixupCliente and removes this movement from
                        // that customer's collection, and then the field becomes 7. FixupCliente
                        // has no branch that resets this non-nullable key, so the new value
                        // survives.
                        if (Cliente != null && Cliente.IDCliente != value)
                        {
                            Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
    
        /// <summary>
        /// Foreign key to FidelizacionCliente. It follows the same record,
        /// clear-mismatched-reference, store and notify steps as IDCliente.
        /// </summary>
        [DataMember]
        public long IDFidelizacionCliente
        {
            get
            {
                return _iDFidelizacionCliente;
            }
            set
            {
                if (_iDFidelizacionCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFidelizacionCliente", _iDFidelizacionCliente);
                    if (!IsDeserializing)
                    {
                        if (FidelizacionCliente != null && FidelizacionCliente.IDFidelizacionCliente != value)
                        {
                            FidelizacionCliente = null;
                        }
                    }
                    _iDFidelizacionCliente = value;
                    OnPropertyChanged("IDFidelizacionCliente");
                }
            }
        }
    
        /// <summary>
        /// A plain tracked scalar: record the old value, store, notify. Puntos and the remaining
        /// non-key scalars follow the same pattern.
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
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
    
        [DataMember]
        public decimal Puntos
        {
            get
            {
                return _puntos;
            }
            set
            {
                if (_puntos != value)
                {
                    ChangeTracker.RecordOriginalValue("Puntos", _puntos);
                    _puntos = value;
                    OnPropertyChanged("Puntos");
                }
            }
        }
    
        /// <summary>
        /// Foreign key to Empresa. A mismatch detaches the loaded Empresa before the new key is
        /// stored.
        /// </summary>
        [DataMember]
        public long IDEmpresa
        {
            get
            {
                return _iDEmpresa;
            }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    if (!IsDeserializing)
                    {
                        if (Empresa != null && Empresa.IDEmpresa != value)
                        {
                            Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }
    
        /// <summary>
        /// Nullable key to Sucursal. Example: 3 is stored, Sucursal 3 is attached and 9 is
        /// assigned. Clearing Sucursal runs FixupSucursal, which assigns IDSucursal = null, so this
        /// setter re-enters once and notifies, then the outer call stores 9 and notifies again.
        /// Assigning null takes the same path and ends null.
        /// </summary>
        [DataMember]
        public long? IDSucursal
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
                    if (!IsDeserializing)
                    {
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
    
        /// <summary>
        /// Lifted comparison on decimal?: null and 0 are different values, so switching between
        /// them is recorded as a change.
        /// </summary>
        [DataMember]
        public decimal? ImporteConversion
        {
            get
            {
                return _importeConversion;
            }
            set
            {
                if (_importeConversion != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteConversion", _importeConversion);
                    _importeConversion = value;
                    OnPropertyChanged("ImporteConversion");
                }
            }
        }
    
        /// <summary>
        /// Key for the Moneda navigation. The property names differ, and the match is checked
        /// against Moneda.IDMoneda. As with IDSucursal, clearing Moneda re-enters this setter
        /// through FixupMoneda.
        /// </summary>
        [DataMember]
        public long? IDMonedaConversion
        {
            get
            {
                return _iDMonedaConversion;
            }
            set
            {
                if (_iDMonedaConversion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMonedaConversion", _iDMonedaConversion);
                    if (!IsDeserializing)
                    {
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMonedaConversion = value;
                    OnPropertyChanged("IDMonedaConversion");
                }
            }
        }
    
        /// <summary>
        /// C# string != compares contents, so assigning an equal string from another instance is
        /// not recorded as a change.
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
    
        /// <summary>
        /// Audit fields are tracked like any other scalar. Nothing in this class fills them in.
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
    
        [DataMember]
        public long? UsrModificacion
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
    
        [DataMember]
        public DateTime? FechaModificacion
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
    
        /// <summary>
        /// byte[] != compares references, not contents. Assigning a new array with identical bytes
        /// still records an original value and marks the entity Modified.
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
    
        /// <summary>
        /// Extra value with no rule in this class. For double?, NaN != NaN is true, so assigning
        /// NaN again counts as a change every time.
        /// </summary>
        [DataMember]
        public double? Dato1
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
    
        [DataMember]
        public double? Dato2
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
    
        [DataMember]
        public double? Dato3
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
    
        /// <summary>
        /// Free text extra value. Like Observaciones, it uses content comparison.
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
    
        /// <summary>
        /// Key for the Factura navigation, checked against Factura.IDDocumento. It re-enters
        /// through FixupFactura in the same way as IDSucursal.
        /// </summary>
        [DataMember]
        public long? IDDocumento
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
                        if (Factura != null && Factura.IDDocumento != value)
                        {
                            Factura = null;
                        }
                    }
                    _iDDocumento = value;
                    OnPropertyChanged("IDDocumento");
                }
            }
        }
    
        /// <summary>
        /// A plain int with no range check here. Validate does not inspect it either.
        /// </summary>
        [DataMember]
        public int tTipoMovimiento
        {
            get
            {
                return _tTipoMovimiento;
            }
            set
            {
                if (_tTipoMovimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoMovimiento", _tTipoMovimiento);
                    _tTipoMovimiento = value;
                    OnPropertyChanged("tTipoMovimiento");
                }
            }
        }
    
        /// <summary>
        /// Navigation setters compare by reference, so a different object with the same key still
        /// counts as a change. When ManualPropertySet is on, only the field is stored: the previous
        /// value is discarded and no fixup or notification runs.
        /// </summary>
        [DataMember]
        public Cliente Cliente
        {
            get
            {
                return _cliente;
            }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Cliente) : _cliente;
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern as Cliente. FixupEmpresa syncs IDEmpresa and the company's collection.
        /// </summary>
        [DataMember]
        public Empresa Empresa
        {
            get
            {
                return _empresa;
            }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Empresa) : _empresa;
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern. FixupFidelizacionCliente syncs IDFidelizacionCliente.
        /// </summary>
        [DataMember]
        public FidelizacionCliente FidelizacionCliente
        {
            get
            {
                return _fidelizacionCliente;
            }
            set
            {
                if (!ReferenceEquals(_fidelizacionCliente, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(FidelizacionCliente) : _fidelizacionCliente;
                    _fidelizacionCliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFidelizacionCliente(previousValue);
                        OnNavigationPropertyChanged("FidelizacionCliente");
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern. FixupMoneda also nulls IDMonedaConversion when Moneda is cleared.
        /// </summary>
        [DataMember]
        public Moneda Moneda
        {
            get
            {
                return _moneda;
            }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Moneda) : _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern. FixupSucursal also nulls IDSucursal when Sucursal is cleared.
        /// </summary>
        [DataMember]
        public Sucursal Sucursal
        {
            get
            {
                return _sucursal;
            }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Sucursal) : _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern. FixupFactura works on Factura's MOVIMIENTO_FIDELIZACION1 collection and
        /// nulls IDDocumento on clear.
        /// </summary>
        [DataMember]
        public Factura Factura
        {
            get
            {
                return _factura;
            }
            set
            {
                if (!ReferenceEquals(_factura, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Factura) : _factura;
                    _factura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFactura(previousValue);
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        /// <summary>
        /// Scalar changes move Unchanged or Modified to Modified and leave Added and Deleted as
        /// they are. Reading ChangeTracker here creates the tracker if none exists yet.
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
        /// Raises the event without touching the state. Any state change from a new reference comes
        /// through the key setter that the Fixup method calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface implementation: subscribers must go through an INotifyPropertyChanged
        /// reference to add or remove handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Created on first read and hooked to HandleObjectStateChanging. The setter moves that
        /// subscription from the old tracker to the new one. Assigning null leaves the field null
        /// until the next read builds a fresh tracker.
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
        /// Moving to Deleted clears every navigation property. Each Fixup then removes this
        /// movement from its former parents' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Has the signature of an ObjectStateChanging handler, but this class never subscribes it
        /// itself. When the raising object moves to Deleted, this movement is marked deleted as
        /// well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Set before the serializer populates members, so the key setters keep loaded references
        /// and the Fixup methods return early. Without this, keys and references arriving in any
        /// order would clear or rewire each other.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After all members are read, syncing is allowed again and tracking is switched on, so
        /// later edits on a deserialized copy are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter and Fixup. The optional keys IDMonedaConversion,
        /// IDSucursal and IDDocumento become null. The non-nullable IDCliente, IDEmpresa and
        /// IDFidelizacionCliente keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Cliente = null;
            Empresa = null;
            FidelizacionCliente = null;
            Moneda = null;
            Sucursal = null;
            Factura = null;
        }
    
        /// <summary>
        /// Steps, in order: leave the old customer's collection, join the new one without
        /// duplicating, then copy its key through the IDCliente setter. Because that key now
        /// matches, the setter does not clear Cliente again.
        /// </summary>
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.MOVIMIENTO_FIDELIZACION.Contains(this))
                {
                    Cliente.MOVIMIENTO_FIDELIZACION.Add(this);
                }
                IDCliente = Cliente.IDCliente;
            }
    
            // Original-value bookkeeping for the reference. If the reference is set back to the
            // recorded original, the entry is removed. Otherwise previousValue is recorded. So
            // assigning A, then B, then A again removes the "Cliente" entry when it held A.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                // A newly attached customer that is not yet tracking is started, so edits made
                // through the graph are recorded.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for Empresa. A null Empresa leaves IDEmpresa unchanged.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.MOVIMIENTO_FIDELIZACION.Contains(this))
                {
                    Empresa.MOVIMIENTO_FIDELIZACION.Add(this);
                }
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && ChangeTracker.OriginalValues["Empresa"] == Empresa)
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for FidelizacionCliente. A null reference leaves the key
        /// unchanged.
        /// </summary>
        private void FixupFidelizacionCliente(FidelizacionCliente previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION.Remove(this);
            }
    
            if (FidelizacionCliente != null)
            {
                if (!FidelizacionCliente.MOVIMIENTO_FIDELIZACION.Contains(this))
                {
                    FidelizacionCliente.MOVIMIENTO_FIDELIZACION.Add(this);
                }
                IDFidelizacionCliente = FidelizacionCliente.IDFidelizacionCliente;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FidelizacionCliente")
                    && ChangeTracker.OriginalValues["FidelizacionCliente"] == FidelizacionCliente)
                {
                    ChangeTracker.OriginalValues.Remove("FidelizacionCliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FidelizacionCliente", previousValue);
                }
                if (FidelizacionCliente != null && !FidelizacionCliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    FidelizacionCliente.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Unlike the three fixups above, a null Moneda with skipKeys left false also nulls
        /// IDMonedaConversion, because that key is nullable.
        /// </summary>
        private void FixupMoneda(Moneda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.MOVIMIENTO_FIDELIZACION.Contains(this))
                {
                    Moneda.MOVIMIENTO_FIDELIZACION.Add(this);
                }
                IDMonedaConversion = Moneda.IDMoneda;
            }
            else if (!skipKeys)
            {
                IDMonedaConversion = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ChangeTracker.OriginalValues["Moneda"] == Moneda)
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same as FixupMoneda for Sucursal and IDSucursal, including clearing the key on null when
        /// skipKeys is false.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.MOVIMIENTO_FIDELIZACION.Contains(this))
                {
                    Sucursal.MOVIMIENTO_FIDELIZACION.Add(this);
                }
                IDSucursal = Sucursal.IDSucursal;
            }
            else if (!skipKeys)
            {
                IDSucursal = null;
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
        /// Same as FixupMoneda, but it uses Factura's MOVIMIENTO_FIDELIZACION1 collection and the
        /// IDDocumento key.
        /// </summary>
        private void FixupFactura(Factura previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MOVIMIENTO_FIDELIZACION1.Contains(this))
            {
                previousValue.MOVIMIENTO_FIDELIZACION1.Remove(this);
            }
    
            if (Factura != null)
            {
                if (!Factura.MOVIMIENTO_FIDELIZACION1.Contains(this))
                {
                    Factura.MOVIMIENTO_FIDELIZACION1.Add(this);
                }
                IDDocumento = Factura.IDDocumento;
            }
            else if (!skipKeys)
            {
                IDDocumento = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Factura")
                    && ChangeTracker.OriginalValues["Factura"] == Factura)
                {
                    ChangeTracker.OriginalValues.Remove("Factura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Factura", previousValue);
                }
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled)
                {
                    Factura.StartTracking();
                }
            }
        }

        /// <summary>
        /// A positive key is cast to int. In an unchecked context, keys above int.MaxValue wrap,
        /// e.g. 4294967297 gives 1. A key of zero or below falls back to the reference-based hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }

            return base.GetHashCode();
        }
    }
}
