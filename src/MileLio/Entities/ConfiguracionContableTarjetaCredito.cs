/*
 * Holds one configuration record that ties a credit card, an accounting account, a company and a
 * currency together by key, along with audit fields and six extra data slots, as a self-tracking
 * serializable entity. Scalar setters record the old value in ChangeTracker and then raise
 * PropertyChanged, which also moves an unchanged entity to Modified. Foreign-key setters drop a
 * navigation reference whose key no longer matches. Navigation setters run a fixup that keeps the
 * related object's back-collection in step and copies its key into the matching ID property. Fixup
 * is skipped while IsDeserializing is set, and Validate and GetUniqueKeyProperties state the rules
 * for references and uniqueness.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Spatial;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using DataAnnotations = System.ComponentModel.DataAnnotations;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Utils;

    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so the cycles this
    /// entity forms with the related objects' collections can be written. The KnownType list names
    /// the four types reachable through the navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(TarjetaCredito))]
    public class ConfiguracionContableTarjetaCredito : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias that returns the same backing field as
        /// IDConfiguracionContableTarjetaCredito. GetHashCode reads it.
        /// </summary>
        [DataMember]
        public long ID 
        {
            get { return _iDConfiguracionContableTarjetaCredito; }
        }
    
        /// <summary>
        /// Gets the name of the field that represents the ID of the entity
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDConfiguracionContableTarjetaCredito"; } }

        /// <summary>
        /// Gets the name of the field that represents the ID of the entity
        /// </summary>
        [DataMember]
        public string IDPropertyName { get { return ConfiguracionContableTarjetaCredito.StaticIDPropertyName; } } 
    
        /// <summary>
        /// Indicates whether the entity has a single property that represents the entity's ID
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }

        /// <summary>
        /// Indicates whether the entity has a single property that represents the entity's ID
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
    
        [DataMember]
        public long IDConfiguracionContableTarjetaCredito
        {
            get { return _iDConfiguracionContableTarjetaCredito; }
            set
            {
                // Equal values return early, so assigning the current key never throws or raises a
                // notification.
                if (_iDConfiguracionContableTarjetaCredito != value)
                {
                    // The key can change only when tracking is off or the entity is in the Added
                    // state. For example, a tracked entity in the Unchanged or Modified state
                    // throws here, while a new Added one may take any key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfiguracionContableTarjetaCredito' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfiguracionContableTarjetaCredito = value;
                    // Routed through OnPropertyChanged, which leaves Added alone, so setting the
                    // key of a new entity keeps it Added.
                    OnPropertyChanged("IDConfiguracionContableTarjetaCredito");
                }
            }
        }
        private long _iDConfiguracionContableTarjetaCredito;
    
        [DataMember]
        public long IDTarjetaCredito
        {
            get { return _iDTarjetaCredito; }
            set
            {
                if (_iDTarjetaCredito != value)
                {
                    // The old key is passed to the tracker before it is overwritten, so the
                    // recorded value is the pre-change one.
                    ChangeTracker.RecordOriginalValue("IDTarjetaCredito", _iDTarjetaCredito);
                    // While the serializer is filling fields, the consistency check is skipped and
                    // values are kept as they are read.
                    if (!IsDeserializing)
                    {
                        // Clears the reference when it points at a different card. For example,
                        // with a card whose key is 7 loaded and value 9 assigned, TarjetaCredito
                        // becomes null, its fixup removes this entity from card 7's collection,
                        // and then the key becomes 9.
                        if (TarjetaCredito != null && TarjetaCredito.IDTarjetaCredito != value)
                        {
                            TarjetaCredito = null;
                        }
                    }
                    _iDTarjetaCredito = value;
                    OnPropertyChanged("IDTarjetaCredito");
                }
            }
        }
        private long _iDTarjetaCredito;
    
        [DataMember]
        public long IDCuentaContable
        {
            get { return _iDCuentaContable; }
            set
            {
                if (_iDCuentaContable != value)
                {
                    // Same sequence as IDTarjetaCredito: record the old value, drop a mismatching
                    // CuentaContable reference, store, notify.
                    ChangeTracker.RecordOriginalValue("IDCuentaContable", _iDCuentaContable);
                    if (!IsDeserializing)
                    {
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
        private long _iDCuentaContable;
    
        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    // Same sequence for the company key and the Empresa reference.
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
        private long _iDEmpresa;
    
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    // Same sequence for the currency key and the Moneda reference.
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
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
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    // Audit fields have no navigation counterpart, so they only record the old
                    // value, store and notify.
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;
    
        [DataMember]
        public global::System.DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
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
        private global::System.DateTime _fechaCreacion;
    
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // Nullable comparison is lifted, so null against null counts as equal and raises
                // nothing, while null against a value counts as a change.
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
        public Nullable<global::System.DateTime> FechaModificacion
        {
            get { return _fechaModificacion; }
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
        private Nullable<global::System.DateTime> _fechaModificacion;
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                // Dato1 to Dato6 follow the record-then-notify pattern with no reference handling.
                // Assigning the same number or null again is a no-op.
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
                // String != compares contents, so assigning an equal string built elsewhere is not
                // treated as a change.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Array != compares references, so a new array with identical bytes still counts
                // as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;

        #endregion

    
        #region Navigation Properties
    
        [DataMember]
        public CuentaContable CuentaContable
        {
            get { return _cuentaContable; }
            set
            {
                // Reference comparison, so an equal-but-distinct instance is still treated as a
                // new value.
                if (!ReferenceEquals(_cuentaContable, value))
                {
                    // When the tracker's ManualPropertySet is true, only the field is assigned:
                    // there is no fixup and no notification, and previousValue stays null.
                    var previousValue = !ChangeTracker.ManualPropertySet ? _cuentaContable : null; 
                    _cuentaContable = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, so listeners see IDCuentaContable
                        // and the related collection already updated.
                        FixupCuentaContable(previousValue);
                        OnNavigationPropertyChanged("CuentaContable");
                    }
                }
            }
        }
        private CuentaContable _cuentaContable;
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet ? _empresa : null; 
                    _empresa = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        // Same order for Empresa: fixup first, then notification.
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet ? _moneda : null; 
                    _moneda = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        // Same order for Moneda: fixup first, then notification.
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;
        [DataMember]
        public TarjetaCredito TarjetaCredito
        {
            get { return _tarjetaCredito; }
            set
            {
                if (!ReferenceEquals(_tarjetaCredito, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet ? _tarjetaCredito : null; 
                    _tarjetaCredito = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        // Same order for TarjetaCredito: fixup first, then notification.
                        FixupTarjetaCredito(previousValue);
                        OnNavigationPropertyChanged("TarjetaCredito");
                    }
                }
            }
        }
        private TarjetaCredito _tarjetaCredito;

        #endregion


        #region ChangeTracking
    
        /// <summary>
        /// Every scalar change goes through here. Added and Deleted keep their state, and any other
        /// state becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The state is changed without checking ChangeTrackingEnabled, so even untracked
            // changes mark the entity Modified.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes only notify. The state change comes from the foreign-key setter that
        /// fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation, so subscribers must go through the INotifyPropertyChanged
        /// interface. Handlers are stored in the private _propertyChanged event.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Created lazily on first access, so code that reads ChangeTracker never gets null.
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
            // Replacing the tracker moves the state-changing subscription, so only the current
            // tracker's Deleted transition clears this entity's references.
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
        /// On a move to Deleted, every navigation reference is cleared. Each setter's fixup then
        /// takes this entity out of the related objects' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted on the sender cascades here. Other state changes are
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Set only between the two serialization callbacks below. Fixup methods and foreign-key
        /// setters check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clearing the flag first lets later setter calls run fixup again. Tracking is then
            // turned on, so every deserialized instance starts out tracked.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter, so each runs its fixup and notification unless
        /// ManualPropertySet is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CuentaContable = null;
            Empresa = null;
            Moneda = null;
            TarjetaCredito = null;
        }
    
        /// <summary>
        /// Keeps both ends of the account association consistent after CuentaContable changes. It
        /// detaches from the old account, attaches to the new one, copies its key, and updates the
        /// original-value record.
        /// </summary>
        private void FixupCuentaContable(CuentaContable previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps Remove from running when the old account's collection no
            // longer holds this entity.
            if (previousValue != null && previousValue.ConfiguracionesContablesTarjetaCredito.Contains(this))
            {
                previousValue.ConfiguracionesContablesTarjetaCredito.Remove(this);
            }
    
            if (CuentaContable != null)
            {
                // Adding only when absent avoids duplicates when the other end already added this
                // entity.
                if (!CuentaContable.ConfiguracionesContablesTarjetaCredito.Contains(this))
                {
                    CuentaContable.ConfiguracionesContablesTarjetaCredito.Add(this);
                }
                // Runs the IDCuentaContable setter. Because the key matches the new reference, the
                // reference is kept and only a differing key is recorded and notified. When the
                // reference is set to null, the old key is left in place.
                IDCuentaContable = CuentaContable.IDCuentaContable;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares references. Going back to the value recorded as original
                // removes the entry, so the association no longer counts as changed. For example,
                // after A, then B, then back to A, the entry is dropped.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable")
                    && (ChangeTracker.OriginalValues["CuentaContable"] == CuentaContable))
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContable");
                }
                else
                {
                    // Otherwise the replaced reference is recorded. previousValue is null when
                    // ManualPropertySet was on.
                    ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
                }
                // A newly linked account that is not being tracked is started, so changes made
                // through the association are tracked too.
                if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContable.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same fixup for the company association, using Empresa's
        /// ConfiguracionesContablesTarjetaCredito collection and copying its key into IDEmpresa.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ConfiguracionesContablesTarjetaCredito.Contains(this))
            {
                previousValue.ConfiguracionesContablesTarjetaCredito.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.ConfiguracionesContablesTarjetaCredito.Contains(this))
                {
                    Empresa.ConfiguracionesContablesTarjetaCredito.Add(this);
                }
                IDEmpresa = Empresa.IDEmpresa;
            }
            // Original-value handling as for CuentaContable: going back to the recorded company
            // drops the entry, and any other change records the previous company.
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
        /// Same fixup for the currency association, using Moneda's collection and copying IDMoneda.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ConfiguracionesContablesTarjetaCredito.Contains(this))
            {
                previousValue.ConfiguracionesContablesTarjetaCredito.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.ConfiguracionesContablesTarjetaCredito.Contains(this))
                {
                    Moneda.ConfiguracionesContablesTarjetaCredito.Add(this);
                }
                IDMoneda = Moneda.IDMoneda;
            }
            // Going back to the recorded currency drops its entry. Otherwise the replaced currency
            // is recorded and the new one is started if untracked.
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
        /// Same fixup for the card association. The back-collection on TarjetaCredito is
        /// Conf_Contable_TC rather than the name used by the other three types.
        /// </summary>
        private void FixupTarjetaCredito(TarjetaCredito previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Conf_Contable_TC.Contains(this))
            {
                previousValue.Conf_Contable_TC.Remove(this);
            }
    
            if (TarjetaCredito != null)
            {
                if (!TarjetaCredito.Conf_Contable_TC.Contains(this))
                {
                    TarjetaCredito.Conf_Contable_TC.Add(this);
                }
                // The card's key is copied only when a card is set. Clearing the reference leaves
                // IDTarjetaCredito at its last value.
                IDTarjetaCredito = TarjetaCredito.IDTarjetaCredito;
            }
            // Going back to the recorded card removes the entry. Otherwise the previous card is
            // recorded, and an untracked new card is started.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCredito")
                    && (ChangeTracker.OriginalValues["TarjetaCredito"] == TarjetaCredito))
                {
                    ChangeTracker.OriginalValues.Remove("TarjetaCredito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TarjetaCredito", previousValue);
                }
                if (TarjetaCredito != null && !TarjetaCredito.ChangeTracker.ChangeTrackingEnabled)
                {
                    TarjetaCredito.StartTracking();
                }
            }
        }

        #endregion

        #region DC Extensions

        /// <summary>
        /// A positive key is the hash. For example, ID 42 hashes to 42. Zero or negative keys fall
        /// back to the object hash, so an entity hashed before it receives a key hashes differently
        /// afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            return base.GetHashCode();
        }
        #endregion

        #region Validaciones

        /// <summary>
        /// Checks the card, currency, company and account references in that order and throws
        /// InvalidPropertyValueException naming the first one for which ReferenceNulleableID
        /// returns null. Later checks do not run after a failure.
        /// </summary>
        public void Validate()
        {
            if (this.ReferenceNulleableID<ConfiguracionContableTarjetaCredito, TarjetaCredito>(x => x.TarjetaCredito) == null)
            {
                throw new InvalidPropertyValueException(this, "TarjetaCredito");
            }

            if (this.ReferenceNulleableID<ConfiguracionContableTarjetaCredito, Moneda>(x => x.Moneda) == null)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }

            if (this.ReferenceNulleableID<ConfiguracionContableTarjetaCredito, Empresa>(x => x.Empresa) == null)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }

            if (this.ReferenceNulleableID<ConfiguracionContableTarjetaCredito, CuentaContable>(x => x.CuentaContable) == null)
            {
                throw new InvalidPropertyValueException(this, "CuentaContable");
            }

        }

        /// <summary>
        /// Returns a single constraint whose members are the TarjetaCredito, Moneda and Empresa
        /// references. CuentaContable is not part of it, and the first constructor argument is
        /// null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> sortedAtributesList = new List<UniqueConstraint>();

            sortedAtributesList.Add(new UniqueConstraint<ConfiguracionContableTarjetaCredito>(null,
                                                                    x => x.TarjetaCredito 
                                                                    , x => x.Moneda 
                                                                    , x => x.Empresa ));
            return sortedAtributesList;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual. GetHashCode above is based on ID, so objects
        /// that compare equal should share a key for hashing to stay consistent.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #endregion

    }
    
}
