/*
 * Holds one value of an Indice for an Empresa and a FechaMes, with the same audit fields, data
 * slots and row version as Indice, and tracks its own changes. Scalar setters record the old value
 * and mark the entity Modified. The IDIndice and IDEmpresa foreign-key setters also drop a
 * navigation reference whose key no longer matches the new value. Setting Indice or Empresa runs a
 * fixup that moves this object between the parents' child collections, copies the parent's key
 * into the foreign key, and records the previous parent as the original value. Fixups are skipped
 * while deserializing, and tracking starts once deserialization ends.
 */
namespace MileLio.Entities
{
    using System;
    using System.Data.Entity;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// The KnownType entries let the serializer accept Empresa and Indice objects through the
    /// navigation properties. IsReference=true keeps the parent/child cycles as references rather
    /// than repeated copies.
    /// </summary>
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Indice))]
    [DataContract(IsReference=true)]
    public class IndiceValor: IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity
    {
        #region Primitive Properties
    
        [DataMember]
        public long ID
        {
            get { return _iDIndiceValor; }
        }
    
        [DataMember()]
        public static string StaticIDPropertyName { get { return "IDIndiceValor"; } }
        [DataMember()]
        public string IDPropertyName { get { return "IDIndiceValor"; } }
        [DataMember()]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember()]
        public bool HasOnePropertyID { get { return true; } }
        [DataMember()]
        public long IDIndiceValor
        {
            get
            {
                return _iDIndiceValor;
            }
            set
            {
                if (_iDIndiceValor != value)
                {
                    // The key may change only while tracking is off or the entity is Added. A
                    // tracked Unchanged entity throws on any new value, and no original value is
                    // recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDIndiceValor' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDIndiceValor = value;
                    OnPropertyChanged("IDIndiceValor");
                }
            }
        }
        private long _iDIndiceValor;
    
        [DataMember]
        public long IDIndice
        {
            get
            {
                return _iDIndice;
            }
            set
            {
                if (_iDIndice != value)
                {
                    // The original is recorded before the navigation check, so a foreign-key edit
                    // is tracked even when it also drops the navigation.
                    ChangeTracker.RecordOriginalValue("IDIndice", _iDIndice);
                    // During deserialization the key and the navigation are being filled in, so
                    // neither is allowed to reset the other.
                    if (!IsDeserializing)
                    {
                        // When Indice is at IDIndice 3, setting IDIndice to 4 first sets Indice to
                        // null. Its fixup removes this object from the old Indice's Valores, and
                        // only then is 4 stored. A matching key, such as the one FixupIndice
                        // copies in, leaves the navigation alone.
                        if (Indice != null && Indice.IDIndice != value)
                        {
                            Indice = null;
                        }
                    }
                    _iDIndice = value;
                    OnPropertyChanged("IDIndice");
                }
            }
        }
        private long _iDIndice;
    
        [DataMember]
        public decimal Valor
        {
            get
            {
                return _valor;
            }
            set
            {
                // Decimal equality ignores scale, so 1.0m and 1.00m are equal and assigning one
                // over the other records nothing.
                if (_valor != value)
                {
                    ChangeTracker.RecordOriginalValue("Valor", _valor);
                    _valor = value;
                    OnPropertyChanged("Valor");
                }
            }
        }
        private decimal _valor;
    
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
                        // This follows the same rule as IDIndice, checked against
                        // Empresa.IDEmpresa: an Empresa with a different key is detached before
                        // the new key is stored.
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
        public System.DateTime FechaMes
        {
            get
            {
                return _fechaMes;
            }
            set
            {
                // DateTime equality compares ticks only, so two values with the same ticks but a
                // different Kind count as no change.
                if (_fechaMes != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaMes", _fechaMes);
                    _fechaMes = value;
                    OnPropertyChanged("FechaMes");
                }
            }
        }
        private System.DateTime _fechaMes;
    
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
        public System.DateTime FechaCreacion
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
        public Nullable<long> UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                // Nullable comparison treats null as different from any value, so clearing or
                // first setting the modifier is a change.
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
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // NaN never equals NaN, so assigning NaN over NaN still records an original value
                // and raises a change.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays compare by reference, so a fresh array with identical bytes counts as a
                // change, while an in-place edit does not.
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
        public Empresa Empresa
        {
            get
            {
                return _empresa;
            }
            set
            {
                // Assigning the same reference returns early, so reassigning the current Empresa
                // runs no fixup.
                if (!ReferenceEquals(_empresa, value))
                {
                    Empresa previousValue = null;
                    // With ManualPropertySet on, the field is stored bare: no previous value is
                    // kept, no fixup runs and no event fires.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs after the field is updated because it reads Empresa as
                        // the new parent.
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
    
        [DataMember]
        public Indice Indice
        {
            get
            {
                return _indice;
            }
            set
            {
                if (!ReferenceEquals(_indice, value))
                {
                    Indice previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _indice;
                    }
                    _indice = value;
                    // As with Empresa, the fixup runs only outside ManualPropertySet, and it reads
                    // the already updated Indice as the new parent.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupIndice(previousValue);
                        OnNavigationPropertyChanged("Indice");
                    }
                }
            }
        }
        private Indice _indice;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
    
        protected virtual void OnPropertyChanged(String propertyName)
        {  
            // Scalar changes turn Unchanged into Modified, while Added and Deleted are kept. The
            // event fires after the state has been set.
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
        /// Navigation changes raise the event without touching the entity's state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        
        #endregion
        
        #region IObjectWithChangeTracker
    
        /// <summary>
        /// The tracker is created on first access. Replacing it moves the HandleObjectStateChanging
        /// subscription to the new tracker.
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
    
        #endregion
        
        #region ChangeTramcking Methods
    
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted detaches the entity from both parents, and other states are
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
            
        // This entity type is the dependent end in at least one association that performs cascade deletes. 
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// While this is true, both fixups return at once, so navigation values arriving from the
        /// serializer do not edit collections or foreign keys.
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
            // Once members are set, the flag drops and tracking turns on, so later edits to a
            // deserialized entity are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting each navigation to null runs its fixup, which removes this object from that
        /// parent's collection. IDEmpresa and IDIndice keep their values, because the fixups copy
        /// keys only from a non-null parent.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            Empresa = null;
            Indice = null;
        }

        #endregion
    
        #endregion
        
        #region Association Fixup
    
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // This object leaves the previous Empresa's ValoresIndice only if it is still listed
            // there.
            if (previousValue != null && previousValue.ValoresIndice.Contains(this))
            {
                previousValue.ValoresIndice.Remove(this);
            }
    
            if (Empresa != null)
            {
                // The Contains check keeps this object from appearing twice in ValoresIndice.
                if (!Empresa.ValoresIndice.Contains(this))
                {
                    Empresa.ValoresIndice.Add(this);
                }
                // The key is copied through the IDEmpresa setter, whose mismatch check sees equal
                // keys and keeps Empresa set.
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new Empresa is the recorded original, the entity has been set back, so
                // the entry is dropped; otherwise the previous Empresa is recorded. For example, A
                // to B records A, and then B back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && ChangeTracker.OriginalValues["Empresa"] == Empresa)
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached Empresa that is not yet tracked starts tracking, so its own
                // edits are recorded as well.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
    
        private void FixupIndice(Indice previousValue)
        {
            // Returning during deserialization avoids editing Valores while the serializer is
            // still building it.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Valores.Contains(this))
            {
                previousValue.Valores.Remove(this);
            }
    
            if (Indice != null)
            {
                if (!Indice.Valores.Contains(this))
                {
                    // Adding here raises FixupValores on the Indice, which sets Indice to this
                    // again. That is the same reference, so the setter returns without looping,
                    // and the Contains check stops a second add.
                    Indice.Valores.Add(this);
                }
                // Copying goes through the IDIndice setter, which sees matching keys and leaves
                // Indice attached.
                IDIndice = Indice.IDIndice;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting Indice back to its recorded original drops the entry, and any other
                // change records the previous Indice.
                if (ChangeTracker.OriginalValues.ContainsKey("Indice")
                    && ChangeTracker.OriginalValues["Indice"] == Indice)
                {
                    ChangeTracker.OriginalValues.Remove("Indice");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Indice", previousValue);
                }
                // A newly attached Indice that is not yet tracked starts tracking along with this
                // object.
                if (Indice != null && !Indice.ChangeTracker.ChangeTrackingEnabled)
                {
                    Indice.StartTracking();
                }
            }
        }

        #endregion
        #region Hash & ID
        public override int GetHashCode()
        {
            // A positive ID becomes the hash, so an ID of 42 gives 42. Otherwise the
            // reference-based hash is used, so the hash changes once the entity receives a
            // positive key.
            if (ID > 0)
            {
                return (int)ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }
        #endregion
    }
}
