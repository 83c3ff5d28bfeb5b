/*
 * Holds one payment-method type enabled for a company in a currency, optionally tied to a ledger
 * account, along with audit fields, generic data slots and a row version, and is serialized by
 * DataContract with object references preserved. Each scalar setter skips equal values, passes the
 * old value to the change tracker, stores the new one and calls OnPropertyChanged, which also
 * moves the tracker state to Modified. The foreign-key setters and the navigation setters keep
 * each other in line: a key that no longer matches the loaded object drops that object, and
 * setting an object runs a Fixup that moves this entity between the related objects' collections
 * and copies the related key back. While IsDeserializing is set, these cross-updates are skipped,
 * and tracking is switched on once deserialization finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// Tipos de medios de pago habilitados para una empresa y asociados a una determinada cuenta contable.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(TipoMedioPago))]
    public class TipoMedioPagoEmpresa : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Reads the backing field directly, so it always equals IDTipoMedioPagoEmpresa;
        /// GetHashCode depends on it.
        /// </summary>
        [DataMember]
        public long ID => _iDTipoMedioPagoEmpresa;

        /// <summary>
        /// The static and instance members in these pairs return the same constants, so callers can
        /// get the key name and the single-key flag with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName => "IDTipoMedioPagoEmpresa";

        [DataMember]
        public string IDPropertyName => "IDTipoMedioPagoEmpresa";

        [DataMember]
        public static bool StaticHasOnePropertyID => true;

        [DataMember]
        public bool HasOnePropertyID => true;



        [DataMember]
        public  long  IDTipoMedioPagoEmpresa
        {
            get
            {
                return _iDTipoMedioPagoEmpresa;
            }
            set
            {
                if (_iDTipoMedioPagoEmpresa != value)
                {
                    // The key can change only while tracking is off or the entity is Added; for
                    // example, setting 12 on a tracked Unchanged entity whose key is 10 throws.
                    // Unlike the other setters, no original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTipoMedioPagoEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTipoMedioPagoEmpresa = value;
                    OnPropertyChanged("IDTipoMedioPagoEmpresa");
                }
            }
        }
        private long _iDTipoMedioPagoEmpresa;
    
        [DataMember]
        public  long  IDTipoMedioPago
        {
            get
            {
                return _iDTipoMedioPago;
            }
            set
            {
                if (_iDTipoMedioPago != value)
                {
                    // The old value is recorded before the navigation check, and this happens
                    // during deserialization too.
                    ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago);
                    if (!IsDeserializing)
                    {
                        // If the loaded TipoMedioPago carries a different key, it is detached. Its
                        // Fixup leaves this key alone, so the value assigned next stands. For
                        // example, with TipoMedioPago ID 5 and a new value of 7, the navigation
                        // becomes null and the key becomes 7.
                        if (TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value)
                        {
                            TipoMedioPago = null;
                        }
                    }
                    _iDTipoMedioPago = value;
                    OnPropertyChanged("IDTipoMedioPago");
                }
            }
        }
        private long _iDTipoMedioPago;
    
        [DataMember]
        public  long  IDEmpresa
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
                        // Same rule as IDTipoMedioPago: a loaded Empresa with another key is
                        // dropped, and the new key is kept.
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
        private long _iDEmpresa;
    
        [DataMember]
        public  long  IDMoneda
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
                        // Same rule for Moneda: a mismatched loaded currency is detached before
                        // the new key is stored.
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _iDMoneda;
    
        [DataMember]
        public  Nullable<long>  IDCuentaContable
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
                        // Clearing CuentaContable here reenters this setter, because
                        // FixupCuentaContable writes null to the key. The value is then
                        // overwritten on the next line. Trace: key 3, new value 8; the navigation
                        // is cleared, the key briefly becomes null, then it becomes 8.
                        if (CuentaContable != null && CuentaContable.IDCuentaContable != value)
                        {
                            CuentaContable = null;
                        }
                    }
                    _iDCuentaContable = value;
                    OnPropertyChanged("IDCuentaContable");
                }
            }
        }
        private long? _iDCuentaContable;
    
        [DataMember]
        public  string  MensajeCobranza
        {
            get
            {
                return _mensajeCobranza;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string is not counted
                // as a change.
                if (_mensajeCobranza != value)
                {
                    ChangeTracker.RecordOriginalValue("MensajeCobranza", _mensajeCobranza);
                    _mensajeCobranza = value;
                    OnPropertyChanged("MensajeCobranza");
                }
            }
        }
        private string _mensajeCobranza;
    
        [DataMember]
        public  long  UsrCreacion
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
        public  System.DateTime  FechaCreacion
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
        private System.DateTime _fechaCreacion;
    
        [DataMember]
        public  Nullable<long>  UsrModificacion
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
        private long? _usrModificacion;
    
        [DataMember]
        public  Nullable<System.DateTime>  FechaModificacion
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
        private System.DateTime? _fechaModificacion;
    
        [DataMember]
        public  Nullable<double>  Dato1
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
        private double? _dato1;
    
        [DataMember]
        public  Nullable<double>  Dato2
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
        private double? _dato2;
    
        [DataMember]
        public  Nullable<double>  Dato3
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
        private double? _dato3;
    
        [DataMember]
        public  string  Dato4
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
        public  string  Dato5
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
        public  string  Dato6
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
    
        [DataMember]
        public  byte[]  RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays are compared by reference, so a new array with the same bytes still
                // counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        [DataMember]
        public  bool  RemesaAutomatica
        {
            get
            {
                return _remesaAutomatica;
            }
            set
            {
                if (_remesaAutomatica != value)
                {
                    ChangeTracker.RecordOriginalValue("RemesaAutomatica", _remesaAutomatica);
                    _remesaAutomatica = value;
                    OnPropertyChanged("RemesaAutomatica");
                }
            }
        }
        private bool _remesaAutomatica;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public  CuentaContable  CuentaContable
        {
            get
            {
                return _cuentaContable;
            }
            set
            {
                // Assigning the instance that is already held does nothing: no fixup and no
                // notification.
                if (!ReferenceEquals(_cuentaContable, value))
                {
                    var previousValue = _cuentaContable;
                    _cuentaContable = value;
                    // When the tracker reports ManualPropertySet, only the field changes. The
                    // inverse collections, the foreign key and the listeners are left untouched.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaContable(previousValue);
                        // The navigation notification does not change the tracker state. Any move
                        // to Modified comes from the key assignment made inside the Fixup.
                        OnNavigationPropertyChanged("CuentaContable");
                    }
                }
            }
        }
        private CuentaContable _cuentaContable;
    
        [DataMember]
        public  Empresa  Empresa
        {
            get
            {
                return _empresa;
            }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = _empresa;
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
    
        [DataMember]
        public  Moneda  Moneda
        {
            get
            {
                return _moneda;
            }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;
    
        [DataMember]
        public  TipoMedioPago  TipoMedioPago
        {
            get
            {
                return _tipoMedioPago;
            }
            set
            {
                if (!ReferenceEquals(_tipoMedioPago, value))
                {
                    var previousValue = _tipoMedioPago;
                    _tipoMedioPago = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoMedioPago(previousValue);
                        OnNavigationPropertyChanged("TipoMedioPago");
                    }
                }
            }
        }
        private TipoMedioPago _tipoMedioPago;

        /// <summary>
        /// Equality is delegated to IsEntityEqual; GetHashCode below is the hashing counterpart.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }   
    
        #endregion
    
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Added and Deleted stay as they are, and any other state becomes Modified. This check
        /// runs whether or not ChangeTrackingEnabled is set, and listeners are notified after the
        /// state update.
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
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface to attach handlers.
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
    
        #region ChangeTracking Methods
        
        /// <summary>
        /// Created on first read and hooked to HandleObjectStateChanging, so a change to Deleted
        /// always clears the navigations, even on a tracker nobody assigned.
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
            // Unhooks the old tracker before replacing it, so a discarded tracker can no longer
            // clear this entity's navigations. Assigning null lets the getter create a fresh
            // tracker later.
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
        /// Reacts only to Deleted. Clearing the navigations runs every Fixup, which removes this
        /// entity from the related objects' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Set only between the two serialization callbacks below. Key setters and Fixups read it
        /// to avoid cross-updates while object graphs are half-built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raised by the DataContract serializer before members are read, so the property
            // setters it calls skip the navigation fixups.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is enabled after every deserialization, whatever the serialized tracker
            // contained.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        // ReSharper disable once UnusedMember.Global
        // ReSharper disable once UnusedParameter.Global
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Any other new state is ignored; only Deleted marks this entity as deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment runs its Fixup. Only the ledger account's Fixup also clears its key
            // (IDCuentaContable becomes null); the other three long keys keep their values.
            CuentaContable = null;
            Empresa = null;
            Moneda = null;
            TipoMedioPago = null;
        }
        #endregion
    
        #region Association Fixup
        
        /// <summary>
        /// skipKeys only suppresses nulling IDCuentaContable when the account is removed. Within
        /// this class it is always called with its default of false.
        /// </summary>
        private void FixupCuentaContable(CuentaContable previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Removal is guarded by Contains, so a previous account that never listed this entity
            // is left unchanged.
            if (previousValue != null && previousValue.TiposMedioPagoEmpresa.Contains(this))
            {
                previousValue.TiposMedioPagoEmpresa.Remove(this);
            }
            if (CuentaContable != null)
            {
                if (!CuentaContable.TiposMedioPagoEmpresa.Contains(this))
                {
                    // The Contains check keeps the inverse collection free of duplicates when the
                    // link is set from both sides.
                    CuentaContable.TiposMedioPagoEmpresa.Add(this);
                }
                // Goes through the key setter, which records the original key. Because
                // CuentaContable now matches, it does not detach the navigation again.
                IDCuentaContable = CuentaContable.IDCuentaContable;
            }
            else if (!skipKeys)
            {
                IDCuentaContable = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the current account, the association is back
                // where it started and the entry is removed. Otherwise the previous account is
                // recorded. Example: A to B records A; then B to A finds A and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable")
                    && ChangeTracker.OriginalValues["CuentaContable"] == CuentaContable)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
                }
                // A related object that is not yet tracking is switched on, so changes to it are
                // captured from then on.
                if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContable.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Unlike the ledger-account Fixup, it has no null branch: setting Empresa to null keeps
        /// IDEmpresa as it was.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.TiposMedioPagoEmpresa.Contains(this))
            {
                previousValue.TiposMedioPagoEmpresa.Remove(this);
            }
            if (Empresa != null)
            {
                if (!Empresa.TiposMedioPagoEmpresa.Contains(this))
                {
                    Empresa.TiposMedioPagoEmpresa.Add(this);
                }
                // Copies the company key through the IDEmpresa setter; since the objects now
                // match, the navigation is kept.
                IDEmpresa = Empresa.IDEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value bookkeeping as for the ledger account: returning to the
                // original company removes the entry.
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
        /// Same steps as FixupEmpresa, on the currency's TiposMediosPagoEmpresa collection; a null
        /// currency leaves IDMoneda unchanged.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.TiposMediosPagoEmpresa.Contains(this))
            {
                previousValue.TiposMediosPagoEmpresa.Remove(this);
            }
            if (Moneda != null)
            {
                if (!Moneda.TiposMediosPagoEmpresa.Contains(this))
                {
                    Moneda.TiposMediosPagoEmpresa.Add(this);
                }
                // Writes the currency key through its setter, which records the previous key and
                // raises change notification.
                IDMoneda = Moneda.IDMoneda;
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
        /// Same steps for the payment-method type; a null value keeps IDTipoMedioPago.
        /// </summary>
        private void FixupTipoMedioPago(TipoMedioPago previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.TiposMediosPagoEmpresa.Contains(this))
            {
                previousValue.TiposMediosPagoEmpresa.Remove(this);
            }
            if (TipoMedioPago != null)
            {
                if (!TipoMedioPago.TiposMediosPagoEmpresa.Contains(this))
                {
                    TipoMedioPago.TiposMediosPagoEmpresa.Add(this);
                }
                // Copies the type's key through IDTipoMedioPago, whose mismatch check now passes,
                // so the navigation stays.
                IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago")
                    && ChangeTracker.OriginalValues["TipoMedioPago"] == TipoMedioPago)
                {
                    ChangeTracker.OriginalValues.Remove("TipoMedioPago");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
                }
                if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoMedioPago.StartTracking();
                }
            }
        }
        #endregion

        #endregion

        #region Validate
        /// <summary>
        /// Checks run in this order: TipoMedioPago, then Moneda, then Empresa. The first reference
        /// for which the helper yields no ID throws, naming that property. CuentaContable is not
        /// checked.
        /// </summary>
        public void Validate()
        {
            var idTipoMP = this.ReferenceNulleableID((TipoMedioPagoEmpresa x) => x.TipoMedioPago);
            if (!idTipoMP.HasValue)
            {
                throw new InvalidPropertyValueException(this, "TipoMedioPago");
            }

            var idMoneda = this.ReferenceNulleableID((TipoMedioPagoEmpresa x) => x.Moneda);
            if (!idMoneda.HasValue)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }

            var idEmpresa = this.ReferenceNulleableID((TipoMedioPagoEmpresa x) => x.Empresa);
            if (!idEmpresa.HasValue)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }
        }
        #endregion
    
        #region IObjectWithUniqueContraint Members

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> list = new List<UniqueConstraint>();
            // Declares one composite unique constraint: payment-method type, currency and company
            // together. The first argument is passed as null.
            list.Add(new UniqueConstraint<TipoMedioPagoEmpresa>(null, x => x.TipoMedioPago, x => x.Moneda, x => x.Empresa));
            return list;
        }
        #endregion

        #region Hashing
        /// <summary>
        /// A positive ID is cast to int, which in an unchecked context keeps the low 32 bits; for
        /// example, 4294967297 hashes to 1. An entity with ID 0 or less uses the default object
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;

            return base.GetHashCode();
        }
        #endregion
    }
}
