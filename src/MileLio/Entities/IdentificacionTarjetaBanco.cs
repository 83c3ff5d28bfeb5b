/*
 * Self-tracking entity that ties a card BIN to a bank, a country and a credit card, keeping each
 * foreign-key id in step with its navigation reference. Scalar setters pass the old value to the
 * ObjectChangeTracker and raise OnPropertyChanged, which moves the tracker state to Modified
 * unless the entity is Added or Deleted. Navigation setters run a Fixup method that moves this
 * entity between the related objects' IdentificacionesTarjetaBanco collections, copies the related
 * id into the foreign-key property, and records or drops the original reference. While
 * data-contract deserialization runs, IsDeserializing suppresses fixup and id-driven clearing, and
 * tracking is switched on once deserialization ends. Validate trims and checks the required
 * values, and GetUniqueKeyProperties reports BINTarjeta as the unique key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, which the two-way links need:
    /// the entity sits in a related object's collection while also pointing back to it. The
    /// KnownType list covers the three related types reached through navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Banco))]
    [KnownType(typeof(Pais))]
    [KnownType(typeof(TarjetaCredito))]
    public class IdentificacionTarjetaBanco: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
        /// <summary>
        /// Reads the same backing field as IDIdentificacionTarjetaBanco, so both always report the
        /// same key.
        /// </summary>
        [DataMember]
        public long ID { get { return _iDIdentificacionTarjetaBanco; } }
        /// <summary>
        /// Gives the key property's name as a string, both statically and per instance, for code
        /// that addresses the key by name; the entity has a single key column.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDIdentificacionTarjetaBanco"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDIdentificacionTarjetaBanco"; } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        /// <summary>
        /// Key property. Assigning the current value is a no-op. A different value is only accepted
        /// when tracking is off or the state is Added; otherwise the setter throws before anything
        /// is changed.
        /// </summary>
        [DataMember]
        public long IDIdentificacionTarjetaBanco
        {
            get { return _iDIdentificacionTarjetaBanco; }
            set
            {
                if (_iDIdentificacionTarjetaBanco != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDIdentificacionTarjetaBanco' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDIdentificacionTarjetaBanco = value;
                    OnPropertyChanged("IDIdentificacionTarjetaBanco");
                }
            }
        }
        private long _iDIdentificacionTarjetaBanco;

        [DataMember]
        public string BINTarjeta
        {
            get { return _bINTarjeta; }
            set
            {
                if (_bINTarjeta != value)
                {
                    // The old value is passed to the tracker before the field is overwritten, so
                    // the tracker receives the pre-change value.
                    ChangeTracker.RecordOriginalValue("BINTarjeta", _bINTarjeta);
                    _bINTarjeta = value;
                    OnPropertyChanged("BINTarjeta");
                }
            }
        }
        private string _bINTarjeta;

        [DataMember]
        public int LargoNumero
        {
            get { return _largoNumero; }
            set
            {
                if (_largoNumero != value)
                {
                    ChangeTracker.RecordOriginalValue("LargoNumero", _largoNumero);
                    _largoNumero = value;
                    OnPropertyChanged("LargoNumero");
                }
            }
        }
        private int _largoNumero;

        /// <summary>
        /// Foreign key to the credit card. The setter also keeps the loaded TarjetaCredito
        /// consistent with the new id.
        /// </summary>
        [DataMember]
        public long IDTarjetaCredito
        {
            get { return _iDTarjetaCredito; }
            set
            {
                if (_iDTarjetaCredito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTarjetaCredito", _iDTarjetaCredito);
                    if (!IsDeserializing)
                    {
                        // A loaded card whose id differs from the new value is dropped. Example:
                        // the card with id 5 is attached and the id is set to 7, so the reference
                        // becomes null, which also removes this entity from that card's
                        // collection, and then the id becomes 7. While deserializing, this step is
                        // skipped so an incoming id cannot clear a reference that arrives in the
                        // same stream.
                        if (this.TarjetaCredito != null && this.TarjetaCredito.IDTarjetaCredito != value)
                        {
                            this.TarjetaCredito = null;
                        }
                    }
                    _iDTarjetaCredito = value;
                    OnPropertyChanged("IDTarjetaCredito");
                }
            }
        }
        private long _iDTarjetaCredito;

        [DataMember]
        public long IDBanco
        {
            get { return _iDBanco; }
            set
            {
                if (_iDBanco != value)
                {
                    ChangeTracker.RecordOriginalValue("IDBanco", _iDBanco);
                    if (!IsDeserializing)
                    {
                        // Same rule as for the credit card: a loaded Banco with a different id is
                        // detached before the new id is stored.
                        if (this.Banco != null && this.Banco.IDBanco != value)
                        {
                            this.Banco = null;
                        }
                    }
                    _iDBanco = value;
                    OnPropertyChanged("IDBanco");
                }
            }
        }
        private long _iDBanco;

        [DataMember]
        public long IDPais
        {
            get { return _iDPais; }
            set
            {
                if (_iDPais != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPais", _iDPais);
                    if (!IsDeserializing)
                    {
                        // Same rule for Pais: a mismatching loaded country is detached, except
                        // during deserialization.
                        if (this.Pais != null && this.Pais.IDPais != value)
                        {
                            this.Pais = null;
                        }
                    }
                    _iDPais = value;
                    OnPropertyChanged("IDPais");
                }
            }
        }
        private long _iDPais;

        /// <summary>
        /// Audit fields. They follow the same record-then-notify pattern, so setting them on an
        /// unchanged tracked entity also marks it Modified.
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
        public DateTime FechaCreacion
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
        private DateTime _fechaCreacion;

        [DataMember]
        public long? UsrModificacion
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
        private long? _usrModificacion;

        [DataMember]
        public DateTime? FechaModificacion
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
        private DateTime? _fechaModificacion;

        [DataMember]
        public double? Dato1
        {
            get { return _dato1; }
            set
            {
                // The lifted != on double? treats two nulls as equal and null versus a number as
                // different, so only a real change is recorded.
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
        public double? Dato2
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
        private double? _dato2;

        [DataMember]
        public double? Dato3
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
        private double? _dato3;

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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // bytes still records a change and raises notification.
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
        /// <summary>
        /// Navigation setter. When ManualPropertySet is on, only the field is assigned: no fixup,
        /// no collection update and no notification. Otherwise the old reference is handed to
        /// FixupBanco and then the change is announced.
        /// </summary>
        [DataMember]
        public Banco Banco
        {
            get { return _banco; }
            set
            {
                if (!ReferenceEquals(_banco, value))
                {
                    // The previous value is only needed for fixup, so it is left null when fixup
                    // will not run.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _banco;
                    _banco = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupBanco(previousValue);
                        OnNavigationPropertyChanged("Banco");
                    }
                }
            }
        }
        private Banco _banco;

        [DataMember]
        public Pais Pais
        {
            get { return _pais; }
            set
            {
                if (!ReferenceEquals(_pais, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _pais;
                    _pais = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPais(previousValue);
                        OnNavigationPropertyChanged("Pais");
                    }
                }
            }
        }
        private Pais _pais;

        [DataMember]
        public TarjetaCredito TarjetaCredito
        {
            get { return _tarjetaCredito; }
            set
            {
                if (!ReferenceEquals(_tarjetaCredito, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _tarjetaCredito;
                    _tarjetaCredito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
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
        /// State rule: Added stays Added, Deleted stays Deleted, and any other state becomes
        /// Modified. Listeners are notified afterwards, so they see the updated state.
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
        /// Unlike OnPropertyChanged, this does not touch the tracker state. A reference change only
        /// marks the entity Modified indirectly, when fixup changes the foreign-key value.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// The tracker is created lazily on first read. The setter moves the
        /// HandleObjectStateChanging subscription from the old tracker to the new one, so only the
        /// current tracker's transitions clear navigation properties; this also applies to a
        /// tracker assigned during deserialization.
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
        /// <summary>
        /// On a transition to Deleted, the three references are cleared. Through the setters and
        /// fixup, this removes the entity from the related collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Meant to be attached to another object's state-change event: when that object becomes
        /// Deleted, this entity is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Raised before members are read, so the id setters and fixup methods treat everything
        /// assigned during deserialization as raw data.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Once deserialization is done, fixup resumes and change tracking is enabled, so an entity
        /// received from serialization records edits immediately.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment runs the full navigation setter, so fixup runs for each relation unless
        /// ManualPropertySet is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Banco = null;
            this.Pais = null;
            this.TarjetaCredito = null;
        }
        #endregion

        #region Association Fixup
        /// <summary>
        /// Keeps both ends of the Banco association consistent and updates the tracker. It does
        /// nothing during deserialization.
        /// </summary>
        private void FixupBanco(Banco previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check before Remove and the one before Add keep the entity from being
            // removed twice or listed twice in a bank's collection.
            if (previousValue != null && previousValue.IdentificacionesTarjetaBanco.Contains(this))
            {
                previousValue.IdentificacionesTarjetaBanco.Remove(this);
            }
    
            if (this.Banco != null)
            {
                if (!this.Banco.IdentificacionesTarjetaBanco.Contains(this))
                {
                    this.Banco.IdentificacionesTarjetaBanco.Add(this);
                }

                // Copies the bank's id into the foreign key through its setter. The loaded Banco
                // already has that id, so the setter will not clear it; if the id differs, the
                // entity is marked Modified.
                IDBanco = this.Banco.IDBanco;
            }
            // Example: the original bank is A and it is set to B, so A is recorded as the original
            // "Banco". If it is later set back to A, the recorded original equals the current
            // reference, so the entry is removed because the relation is unchanged.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Banco")
                    && (ChangeTracker.OriginalValues["Banco"] == (object)this.Banco))
                {
                    ChangeTracker.OriginalValues.Remove("Banco");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Banco", previousValue);
                }
                // A newly attached bank that is not yet tracking starts tracking, so changes made
                // through this graph are captured on it too.
                if (this.Banco != null && !this.Banco.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Banco.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupBanco, applied to the Pais relation and the IDPais key.
        /// </summary>
        private void FixupPais(Pais previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.IdentificacionesTarjetaBanco.Contains(this))
            {
                previousValue.IdentificacionesTarjetaBanco.Remove(this);
            }
    
            if (this.Pais != null)
            {
                if (!this.Pais.IdentificacionesTarjetaBanco.Contains(this))
                {
                    this.Pais.IdentificacionesTarjetaBanco.Add(this);
                }

                // Goes through the IDPais setter; since Pais already holds the matching id, the
                // mismatch check in that setter leaves the reference in place.
                IDPais = this.Pais.IDPais;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pais")
                    && (ChangeTracker.OriginalValues["Pais"] == (object)this.Pais))
                {
                    ChangeTracker.OriginalValues.Remove("Pais");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pais", previousValue);
                }
                if (this.Pais != null && !this.Pais.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Pais.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupBanco, applied to the TarjetaCredito relation and the
        /// IDTarjetaCredito key.
        /// </summary>
        private void FixupTarjetaCredito(TarjetaCredito previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.IdentificacionesTarjetaBanco.Contains(this))
            {
                previousValue.IdentificacionesTarjetaBanco.Remove(this);
            }
    
            if (this.TarjetaCredito != null)
            {
                if (!this.TarjetaCredito.IdentificacionesTarjetaBanco.Contains(this))
                {
                    this.TarjetaCredito.IdentificacionesTarjetaBanco.Add(this);
                }

                IDTarjetaCredito = this.TarjetaCredito.IDTarjetaCredito;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCredito")
                    && (ChangeTracker.OriginalValues["TarjetaCredito"] == (object)this.TarjetaCredito))
                {
                    ChangeTracker.OriginalValues.Remove("TarjetaCredito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TarjetaCredito", previousValue);
                }
                // An attached card that is not yet tracking starts tracking here, as with Banco
                // and Pais.
                if (this.TarjetaCredito != null && !this.TarjetaCredito.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.TarjetaCredito.StartTracking();
                }
            }
        }
        #endregion

        /// <summary>
        /// A positive ID is used as the hash, cast to int (ID 42 gives 42), and larger values are
        /// truncated by the cast. Otherwise the base hash is used, so the value differs before and
        /// after a positive ID is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int) ID;
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: BIN, then Banco, then Pais,
        /// then TarjetaCredito.
        /// </summary>
        public void Validate()
        {
            // The trimmed BIN is written back through the setter, so trimming a padded value is
            // itself a tracked change.
            this.BINTarjeta = this.BINTarjeta.TrimOrEmpty();
            if (this.BINTarjeta.IsNullOrWhiteSpace()) throw new InvalidPropertyValueException(this, "BINTarjeta");
            // Each relation passes if either the id is non-zero or a reference is loaded. Example:
            // IDBanco 0 with a Banco attached passes, which covers a bank that has not been saved
            // yet.
            if (this.IDBanco == 0 && this.Banco == null) throw new InvalidPropertyValueException(this, "Banco");
            if (this.IDPais == 0 && this.Pais == null) throw new InvalidPropertyValueException(this, "Pais");
            if (this.IDTarjetaCredito == 0 && this.TarjetaCredito == null) throw new InvalidPropertyValueException(this, "TarjetaCredito");
        }
        
        /// <summary>
        /// Returns one constraint, covering BINTarjeta alone; no other property is part of a unique
        /// key.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var out_props = new List<UniqueConstraint>();
            out_props.Add(new UniqueConstraint<IdentificacionTarjetaBanco>(null, x=>x.BINTarjeta));
            return out_props;
        }

    }
}
