/*
 * Models one tax configuration linking a tax, a company, a currency and two ledger accounts, as a
 * serializable entity that tracks its own changes. Each scalar setter records the old value with
 * the shared ObjectChangeTracker and raises PropertyChanged. Each foreign-key setter also drops a
 * related object whose key no longer matches. Setting a navigation property runs a Fixup method
 * that moves this entity between the related objects' collections, copies the related key into the
 * foreign-key field and records the previous reference. During data-contract deserialization an
 * IsDeserializing flag turns off that fixup, and change tracking is switched on once
 * deserialization has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using System.Linq.Expressions;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps object identity when serialized, so the cycle between this entity and the
    /// related objects' collections that hold it can be written out. The KnownType attributes list
    /// the four related types reachable from its navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Impuesto))]
    [KnownType(typeof(Moneda))]
    public class ImpuestoEmpresa: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    	/// <summary>
    	/// Backing field for the key, exposed both through the read-only ID and through
    	/// IDImpuestoEmpresa.
    	/// </summary>
    	private long _iDImpuestoEmpresa;
        [DataMember]
        public long ID
        {
            get { return _iDImpuestoEmpresa; }
        }
    
        /// <summary>
        /// The static and instance members below return the same key name and the same single-key
        /// flag, so callers can read them with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
	        get{
                return "IDImpuestoEmpresa";
	        }
        }
    
        [DataMember]
        public string IDPropertyName
        {
	        get{
                return "IDImpuestoEmpresa";
	        }
        }

        [DataMember]
        public static bool StaticHasOnePropertyID
        {
	        get{
                return true;
	        }
        }
    
        [DataMember]
        public bool HasOnePropertyID
        {
	        get{
                return true;
	        }
        }
    
    	/// <summary>
    	/// Key property: it may be changed freely while tracking is off, or while the entity is in
    	/// the Added state.
    	/// </summary>
    	[DataMember]
        public long IDImpuestoEmpresa
        {
            get
            {
                return _iDImpuestoEmpresa;
            }
            set
            {
                if (_iDImpuestoEmpresa != value)
                {
                    // Once the entity is tracked in any state other than Added, changing the key
                    // throws before the field is touched, so no change event is raised.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "IDImpuestoEmpresa" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
    
                    _iDImpuestoEmpresa = value;
                    OnPropertyChanged("IDImpuestoEmpresa");
                }
            }
        }
        private long _iDImpuesto;
    	[DataMember]
        public long IDImpuesto
        {
            get
            {
                return _iDImpuesto;
            }
            set
            {
                if (_iDImpuesto != value)
                {
                    // The old key value is passed to the tracker before the field is overwritten,
                    // so it is captured even when the related object is cleared below.
                    ChangeTracker.RecordOriginalValue("IDImpuesto", _iDImpuesto);
                    // While deserializing, related objects may arrive before or after the key, so
                    // the two are not compared.
                    if (!IsDeserializing)
                    {
                        // A loaded Impuesto whose key differs from the new value is set to null;
                        // its fixup then removes this entity from that tax's collection. Example:
                        // Impuesto has key 5 and IDImpuesto is set to 7, so Impuesto becomes null
                        // and the field becomes 7.
                        if (this.Impuesto != null && this.Impuesto.IDImpuesto != value)
                        {
                            this.Impuesto = null;
                        }
                    }
                    _iDImpuesto = value;
                    OnPropertyChanged("IDImpuesto");
                }
            }
        }
        private long _iDEmpresa;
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
                        // Same rule as IDImpuesto: a loaded Empresa with a different key is
                        // detached.
                        if (this.Empresa != null && this.Empresa.IDEmpresa != value)
                        {
                            this.Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }
        private long _iDMoneda;
    	[DataMember]
        public long IDMoneda
        {
            get
            {
                return _iDMoneda;
            }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
                        // A loaded Moneda with a different key is detached so reference and key
                        // never disagree.
                        if (this.Moneda != null && this.Moneda.IDMoneda != value)
                        {
                            this.Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _iDCuentaContable;
    	[DataMember]
        public long IDCuentaContable
        {
            get
            {
                return _iDCuentaContable;
            }
            set
            {
                if (_iDCuentaContable != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContable", _iDCuentaContable);
                    if (!IsDeserializing)
                    {
                        // A loaded CuentaContable with a different key is detached before the new
                        // key is stored.
                        if (this.CuentaContable != null && this.CuentaContable.IDCuentaContable != value)
                        {
                            this.CuentaContable = null;
                        }
                    }
                    _iDCuentaContable = value;
                    OnPropertyChanged("IDCuentaContable");
                }
            }
        }
        /// <summary>
        /// The audit and Dato fields below only record the old value and notify; they touch no
        /// related object.
        /// </summary>
        private long _usrCreacion;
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
        private DateTime _fechaCreacion;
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
        /// <summary>
        /// For Nullable fields the != compares with lifted semantics: null against null counts as
        /// equal, null against any value as a change.
        /// </summary>
        private Nullable<long> _usrModificacion;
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
        private Nullable<DateTime> _fechaModificacion;
    	[DataMember]
        public Nullable<DateTime> FechaModificacion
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
        /// Dato1 to Dato3 are nullable doubles, Dato4 to Dato6 strings; the code gives them no
        /// meaning beyond storage and tracking.
        /// </summary>
        private Nullable<double> _dato1;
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
        private Nullable<double> _dato2;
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
        private Nullable<double> _dato3;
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
        /// <summary>
        /// Strings compare by value here, so assigning an equal string raises no change.
        /// </summary>
        private string _dato4;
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
        private string _dato5;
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
        private string _dato6;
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
        /// Arrays compare by reference, so assigning a new array with the same bytes still counts
        /// as a change and is recorded.
        /// </summary>
        private byte[] _rowVersion;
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
        /// Optional key for the second ledger account; unlike the four required keys it can be
        /// null.
        /// </summary>
        private Nullable<long> _iDCuentaContableCompra;
    	[DataMember]
        public Nullable<long> IDCuentaContableCompra
        {
            get
            {
                return _iDCuentaContableCompra;
            }
            set
            {
                if (_iDCuentaContableCompra != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContableCompra", _iDCuentaContableCompra);
                    if (!IsDeserializing)
                    {
                        // A long? compared with the related long key: a null value never equals
                        // it, so clearing this key also detaches CuentaContableCompras. That null
                        // assignment makes the fixup write null into this key (the field still
                        // holds the old value), so the setter runs once more nested; afterwards
                        // the outer setter stores the requested value.
                        if (CuentaContableCompras != null && CuentaContableCompras.IDCuentaContable != value)
                        {
                            CuentaContableCompras = null;
                        }
                    }
                    _iDCuentaContableCompra = value;
                    OnPropertyChanged("IDCuentaContableCompra");
                }
            }
        }
        #endregion
    	#region Navigation Properties
    
        /// <summary>
        /// Navigation properties: each setter only acts when the reference actually changes.
        /// </summary>
        private CuentaContable _cuentaContable;
        [DataMember]
        public CuentaContable CuentaContable
        {
            get
            {
                return _cuentaContable;
            }
            set
            {
                // ReferenceEquals means a different instance with the same key still counts as a
                // change and triggers fixup.
                if (!ReferenceEquals(_cuentaContable, value))
                {
                    CuentaContable previousValue = null;
                    // When ManualPropertySet is on, the reference is just stored: no previous
                    // value is kept, no collections or keys are updated and no event is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cuentaContable;
                    }
                    _cuentaContable = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is assigned because it reads the property to
                        // find the new related object.
                        FixupCuentaContable(previousValue);
                        OnNavigationPropertyChanged("CuentaContable");
                    }
                }
            }
        }
        private Empresa _empresa;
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
                    Empresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same pattern as CuentaContable: store, then fix up collections and key,
                        // then notify.
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Impuesto _impuesto;
        [DataMember]
        public Impuesto Impuesto
        {
            get
            {
                return _impuesto;
            }
            set
            {
                if (!ReferenceEquals(_impuesto, value))
                {
                    Impuesto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _impuesto;
                    }
                    _impuesto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup keeps Impuesto.ImpuestosEmpresa and IDImpuesto in step with the
                        // new reference.
                        FixupImpuesto(previousValue);
                        OnNavigationPropertyChanged("Impuesto");
                    }
                }
            }
        }
        private Moneda _moneda;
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
                    Moneda previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _moneda;
                    }
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup keeps Moneda.ImpuestosEmpresa and IDMoneda in step with the new
                        // reference.
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private CuentaContable _cuentaContableCompras;
        [DataMember]
        public CuentaContable CuentaContableCompras
        {
            get
            {
                return _cuentaContableCompras;
            }
            set
            {
                if (!ReferenceEquals(_cuentaContableCompras, value))
                {
                    CuentaContable previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cuentaContableCompras;
                    }
                    _cuentaContableCompras = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup for the second account uses a different collection on
                        // CuentaContable than the first account does.
                        FixupCuentaContableCompras(previousValue);
                        OnNavigationPropertyChanged("CuentaContableCompras");
                    }
                }
            }
        }
        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Raised by scalar setters: marks an Unchanged or Modified entity as Modified, but leaves
        /// Added and Deleted entities in their state.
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
        /// Navigation changes only notify listeners; they do not change the tracking state
        /// themselves, though the key update done by fixup may.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface event backed by the private event, so listeners attach only through
        /// INotifyPropertyChanged.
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
        /// <summary>
        /// Created on first read so the getter never returns null and the state-changing handler is
        /// always attached.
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
                // Swapping trackers moves the handler from the old one to the new one, so a
                // replaced tracker no longer drives this entity.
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
        /// When the entity is about to be marked Deleted, every reference is cleared; each fixup
        /// then removes it from the related collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Internal handler with the same event signature: when the object it is attached to moves
        /// to Deleted, this entity is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        #endregion
        #region Deserialization Methods
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; fixups and
        /// foreign-key setters check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any data member is assigned, so incoming keys and references are stored
            // as they arrive without fixup.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is enabled only after every member has been read, so the deserialized
            // values are not recorded as changes.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through the navigation setter, so unless ManualPropertySet is on,
        /// each one runs its fixup and notification.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CuentaContable = null;
            Empresa = null;
            Impuesto = null;
            Moneda = null;
            CuentaContableCompras = null;
        }
        #endregion
        #region Association Fixup
        
        /// <summary>
        /// Keeps both sides of the CuentaContable link consistent after the reference changes;
        /// previousValue is null when ManualPropertySet was on.
        /// </summary>
        private void FixupCuentaContable(CuentaContable previousValue)
        {
            // Skipped while deserializing because the serializer restores both sides of the link
            // itself.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks avoid duplicate entries and make the call harmless if the
            // collection was already updated.
            if (previousValue != null && previousValue.ImpuestosEmpresa.Contains(this))
            {
                previousValue.ImpuestosEmpresa.Remove(this);
            }
    
            if (CuentaContable != null)
            {
                if (!CuentaContable.ImpuestosEmpresa.Contains(this))
                {
                    CuentaContable.ImpuestosEmpresa.Add(this);
                }
                // Writing the key goes through its setter; since the related object's key matches,
                // that setter keeps the reference instead of clearing it.
                if (IDCuentaContable != CuentaContable.IDCuentaContable)
                {
                    IDCuentaContable = CuentaContable.IDCuentaContable;
                }
            }
    
            // Original references are kept only while tracking is on.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the current reference, the change has been
                // undone, so the entry is removed; otherwise the previous reference is recorded.
                // Example: A replaced by B records A; setting A back finds A and removes the
                // entry.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable")
                    && (ChangeTracker.OriginalValues["CuentaContable"] == CuentaContable))
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
                }
                // A related object that is not yet tracked starts tracking, so it is followed
                // along with this entity.
                if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContable.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupCuentaContable for the Empresa link and its ImpuestosEmpresa
        /// collection.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ImpuestosEmpresa.Contains(this))
            {
                previousValue.ImpuestosEmpresa.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.ImpuestosEmpresa.Contains(this))
                {
                    Empresa.ImpuestosEmpresa.Add(this);
                }
                // Only a non-null Empresa updates IDEmpresa; clearing the reference leaves the
                // required key as it was.
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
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
        /// Same steps for the Impuesto link; the key copy into IDImpuesto leaves the reference in
        /// place because the keys then match.
        /// </summary>
        private void FixupImpuesto(Impuesto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ImpuestosEmpresa.Contains(this))
            {
                previousValue.ImpuestosEmpresa.Remove(this);
            }
    
            if (Impuesto != null)
            {
                if (!Impuesto.ImpuestosEmpresa.Contains(this))
                {
                    Impuesto.ImpuestosEmpresa.Add(this);
                }
                if (IDImpuesto != Impuesto.IDImpuesto)
                {
                    IDImpuesto = Impuesto.IDImpuesto;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Impuesto")
                    && (ChangeTracker.OriginalValues["Impuesto"] == Impuesto))
                {
                    ChangeTracker.OriginalValues.Remove("Impuesto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Impuesto", previousValue);
                }
                if (Impuesto != null && !Impuesto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Impuesto.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps for the Moneda link and IDMoneda.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ImpuestosEmpresa.Contains(this))
            {
                previousValue.ImpuestosEmpresa.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.ImpuestosEmpresa.Contains(this))
                {
                    Moneda.ImpuestosEmpresa.Add(this);
                }
                if (IDMoneda != Moneda.IDMoneda)
                {
                    IDMoneda = Moneda.IDMoneda;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && (ChangeTracker.OriginalValues["Moneda"] == Moneda))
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
        /// Fixup for the optional purchase account, using the Impuesto_Empresa collection; skipKeys
        /// is false for every call made here.
        /// </summary>
        private void FixupCuentaContableCompras(CuentaContable previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Impuesto_Empresa.Contains(this))
            {
                previousValue.Impuesto_Empresa.Remove(this);
            }
    
            if (CuentaContableCompras != null)
            {
                if (!CuentaContableCompras.Impuesto_Empresa.Contains(this))
                {
                    CuentaContableCompras.Impuesto_Empresa.Add(this);
                }
                // Both sides of the comparison are lifted to long?, so a null key always differs
                // and gets the account's key.
                if (IDCuentaContableCompra != CuentaContableCompras.IDCuentaContable)
                {
                    IDCuentaContableCompra = CuentaContableCompras.IDCuentaContable;
                }
            }
            else if(!skipKeys)
            {
                // Only this optional key is reset when its reference is cleared; the four required
                // keys keep their values.
                IDCuentaContableCompra = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContableCompras")
                    && (ChangeTracker.OriginalValues["CuentaContableCompras"] == CuentaContableCompras))
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContableCompras");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContableCompras", previousValue);
                }
                if (CuentaContableCompras != null && !CuentaContableCompras.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContableCompras.StartTracking();
                }
            }
        }
        #endregion
    
        /// <summary>
        /// Positive keys are truncated to int (a key of 4294967297 gives 1); for 0 or negative keys
        /// the object-based hash is used, so the result changes once a positive key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            { 
                return (int)ID;
            } else
            {
                return base.GetHashCode();
            }
        }
        /// <summary>
        /// Checks the four required references in the order Impuesto, Moneda, Empresa,
        /// CuentaContable and throws for the first one the helper reports as null;
        /// CuentaContableCompras is not checked.
        /// </summary>
        public void Validate()
        {
            if (IDsHelper.ReferenceNulleableID(this, x => x.Impuesto) == null)
            {
                throw new InvalidPropertyValueException(this, "Impuesto");
            }
            if (IDsHelper.ReferenceNulleableID(this, x => x.Moneda) == null)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }
            if (IDsHelper.ReferenceNulleableID(this, x => x.Empresa) == null)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }
            if (IDsHelper.ReferenceNulleableID(this, x => x.CuentaContable) == null)
            {
                throw new InvalidPropertyValueException(this, "CuentaContable");
            }
        }
        
        /// <summary>
        /// Returns one constraint covering the combination of Impuesto, Moneda and Empresa.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> constraints = new List<UniqueConstraint>();
            constraints.Add(new UniqueConstraint<ImpuestoEmpresa>(null, x => x.Impuesto, x => x.Moneda, x => x.Empresa));
            return constraints;
        }
        // Metodo para poder comparar si dos entidades son iguales
        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual; GetHashCode above is overridden alongside
            // it.
            return this.IsEntityEqual(o);
        }
    }
}
