/*
 * Self-tracking entity that ties a POS, a TipoDocumento and a Moneda together with an Orden value,
 * and is serialized through DataContract. Scalar setters pass the old value to the
 * ObjectChangeTracker and then call OnPropertyChanged, which moves an unchanged entity to
 * Modified. Foreign-key setters also null out a loaded navigation object whose key no longer
 * matches. Navigation setters call a Fixup method that moves this object between the related
 * entities' collections, copies the related key into the foreign-key property and records the
 * original reference. Between the serializer's OnDeserializing and OnDeserialized callbacks, the
 * IsDeserializing flag suppresses those fixups.
 */
#pragma warning disable 1591

namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Utils;
    using MileLio.Entities;
    using System.Linq.Expressions;

    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so the cycle entity → POS →
    /// its collection → entity is written once instead of recursing; the KnownType list names the
    /// related types that travel in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(TipoDocumento))]
    public class ConfiguracionMenuPOS : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Returns the same backing field as IDConfiguracionMenuPOS, giving generic code a uniform
        /// key; GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID 
        { 
            get { return _iDConfiguracionMenuPOS; } 
        } 

        /// <summary>
        /// The static and instance forms hard-code the key property's name, so code holding only
        /// the type or only an instance can find the key by name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDConfiguracionMenuPOS"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDConfiguracionMenuPOS"; } }

        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        [DataMember]
        public long IDConfiguracionMenuPOS
        {
            get { return _iDConfiguracionMenuPOS; }
            set
            {
                // An equal value skips everything, so assigning the current key again never
                // throws, even on a tracked entity.
                if (_iDConfiguracionMenuPOS != value)
                {
                    // Once tracking is on, the key may change only while the state is Added; for
                    // example, setting 6 on a tracked Unchanged entity whose key is 5 throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfiguracionMenuPOS' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfiguracionMenuPOS = value;
                    OnPropertyChanged("IDConfiguracionMenuPOS");
                }
            }
        }
        private long _iDConfiguracionMenuPOS;
    
        [DataMember]
        public long IDPOS
        {
            get { return _iDPOS; }
            set
            {
                if (_iDPOS != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so it can
                    // still be read as the original.
                    ChangeTracker.RecordOriginalValue("IDPOS", _iDPOS);
                    // During deserialization, members arrive in any order, so a POS already set
                    // must not be cleared against a foreign key that is still being filled in.
                    if (!IsDeserializing)
                    {
                        // A loaded POS whose IDPOS differs from the new key is dropped, so the
                        // reference and the key never disagree; that assignment runs FixupPOS,
                        // which removes this entity from the old POS's collection.
                        if (POS != null && POS.IDPOS != value)
                        {
                            POS = null;
                        }
                    }
                    _iDPOS = value;
                    OnPropertyChanged("IDPOS");
                }
            }
        }
        private long _iDPOS;
    
        [DataMember]
        public long IDTipoDocumento
        {
            get { return _iDTipoDocumento; }
            set
            {
                if (_iDTipoDocumento != value)
                {
                    // Same pattern as IDPOS: record the original value, then drop a TipoDocumento
                    // whose key no longer matches.
                    ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento);
                    if (!IsDeserializing)
                    {
                        if (TipoDocumento != null && TipoDocumento.IDTipoDocumento != value)
                        {
                            TipoDocumento = null;
                        }
                    }
                    _iDTipoDocumento = value;
                    OnPropertyChanged("IDTipoDocumento");
                }
            }
        }
        private long _iDTipoDocumento;
    
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    // Same pattern for the currency: a Moneda with a different IDMoneda is set to
                    // null through its setter, so its fixup runs.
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
                    // The audit fields have no navigation to keep in step; they only record the
                    // original value and raise the change.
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
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with the same
                // bytes still counts as a change and marks the entity Modified.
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
        public int Orden
        {
            get { return _orden; }
            set
            {
                if (_orden != value)
                {
                    // Orden follows the plain scalar pattern: record the original value, assign
                    // it, then notify.
                    ChangeTracker.RecordOriginalValue("Orden", _orden);
                    _orden = value;
                    OnPropertyChanged("Orden");
                }
            }
        }
        private int _orden;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                // The check uses ReferenceEquals, not the overridden Equals, so swapping in a
                // different instance with the same key still runs the fixup.
                if (!ReferenceEquals(_moneda, value))
                {
                    // With ManualPropertySet on, only the field is assigned: no fixup, no key copy
                    // and no notification, so previousValue is never used.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _moneda;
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
        public POS POS
        {
            get { return _pOS; }
            set
            {
                if (!ReferenceEquals(_pOS, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _pOS;
                    _pOS = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPOS(previousValue);
                        OnNavigationPropertyChanged("POS");
                    }
                }
            }
        }
        private POS _pOS;
    
        [DataMember]
        public TipoDocumento TipoDocumento
        {
            get { return _tipoDocumento; }
            set
            {
                if (!ReferenceEquals(_tipoDocumento, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _tipoDocumento;
                    _tipoDocumento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDocumento(previousValue);
                        OnNavigationPropertyChanged("TipoDocumento");
                    }
                }
            }
        }
        private TipoDocumento _tipoDocumento;

        #endregion

        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged becomes Modified, while Added and Deleted are kept; navigation changes go
            // through OnNavigationPropertyChanged, which leaves the state alone.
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
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and the state handler is attached right
                // away, so even a freshly built entity reacts when it is marked Deleted.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker before the new one is stored, so a
                // replaced tracker no longer triggers ClearNavigationProperties on this entity.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Moving to Deleted clears all three references; each setter's fixup then removes this
            // entity from the related collections.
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
                // Runs when the principal end this handler is subscribed to reports the Deleted
                // state, passing the deletion down to this dependent entity.
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks; the
        /// foreign-key setters and the Fixup methods check it.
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
            IsDeserializing = false;
    
            // Tracking is switched on only after the whole object has been read, so filling in
            // members during deserialization records no original values.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter, so the fixups and notifications run unless
            // ManualPropertySet is on.
            Moneda = null;
            POS = null;
            TipoDocumento = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupMoneda(Moneda previousValue)
        {
            // During deserialization, the related collections and keys arrive on their own, so no
            // fixup is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // The entity first leaves the previous currency's TiposDocumentosUsuarios collection,
            // so it is listed under one currency at most.
            if (previousValue != null && previousValue.TiposDocumentosUsuarios.Contains(this))
            {
                previousValue.TiposDocumentosUsuarios.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.TiposDocumentosUsuarios.Contains(this))
                {
                    Moneda.TiposDocumentosUsuarios.Add(this);
                }
                // _moneda is already the new object when this runs, so the IDMoneda setter's
                // mismatch check sees matching keys and keeps the reference. Moving from a Moneda
                // with key 1 to one with key 2 removes this entity from the first collection, adds
                // it to the second and sets IDMoneda to 2.
                if (IDMoneda != Moneda.IDMoneda)
                {
                    IDMoneda = Moneda.IDMoneda;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the one stored as original, the entry is
                // removed, so the association no longer counts as changed; any other value is
                // recorded as original.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda))
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                // A newly attached Moneda that is not yet tracked has tracking started, so the
                // related object is tracked along with this entity.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
    
        private void FixupPOS(POS previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Same steps as FixupMoneda, but the POS side keeps this entity in
            // TiposDocumentoUsuarios.
            if (previousValue != null && previousValue.TiposDocumentoUsuarios.Contains(this))
            {
                previousValue.TiposDocumentoUsuarios.Remove(this);
            }
    
            if (POS != null)
            {
                if (!POS.TiposDocumentoUsuarios.Contains(this))
                {
                    POS.TiposDocumentoUsuarios.Add(this);
                }
                // The key is copied after the collection update; the IDPOS setter then finds
                // matching keys and does not null POS again.
                if (IDPOS != POS.IDPOS)
                {
                    IDPOS = POS.IDPOS;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting POS back to its recorded original reference removes the entry instead of
                // recording a new one.
                if (ChangeTracker.OriginalValues.ContainsKey("POS")
                    && ReferenceEquals(ChangeTracker.OriginalValues["POS"], POS))
                {
                    ChangeTracker.OriginalValues.Remove("POS");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("POS", previousValue);
                }
                if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled)
                {
                    POS.StartTracking();
                }
            }
        }
    
        private void FixupTipoDocumento(TipoDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Same steps for the document type, using TipoDocumento's TiposDocumentosUsuarios
            // collection.
            if (previousValue != null && previousValue.TiposDocumentosUsuarios.Contains(this))
            {
                previousValue.TiposDocumentosUsuarios.Remove(this);
            }
    
            if (TipoDocumento != null)
            {
                if (!TipoDocumento.TiposDocumentosUsuarios.Contains(this))
                {
                    TipoDocumento.TiposDocumentosUsuarios.Add(this);
                }
                if (IDTipoDocumento != TipoDocumento.IDTipoDocumento)
                {
                    IDTipoDocumento = TipoDocumento.IDTipoDocumento;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the original, the entry is removed; otherwise
                // the previous value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocumento")
                    && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocumento"], TipoDocumento))
                {
                    ChangeTracker.OriginalValues.Remove("TipoDocumento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDocumento", previousValue);
                }
                if (TipoDocumento != null && !TipoDocumento.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoDocumento.StartTracking();
                }
            }
        }

        #endregion

        #region custom partial code... manual-files\BaseExtensions.ST.cs

        public override int GetHashCode()
        {
            // A positive key is cast to int, so the key 42 hashes to 42; in an unchecked context,
            // keys above int.MaxValue wrap, so 4294967297 hashes to 1. An entity without a key
            // uses the reference-based hash, so its hash differs before and after the key is
            // assigned.
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        public void Validate()
        {
            // Each reference is satisfied by a non-zero key or a loaded object. The checks run in
            // the order TipoDocumento, POS, Moneda, and the first failure throws. For example,
            // IDPOS 0 with POS null throws for "POS" even if a Moneda is set.
            if (this.IDTipoDocumento == 0 && this.TipoDocumento == null)
                throw new InvalidPropertyValueException(this, "TipoDocumento");

            if (this.IDPOS == 0 && this.POS == null)
                throw new InvalidPropertyValueException(this, "POS");

            if (this.IDMoneda == 0 && this.Moneda == null)
                throw new InvalidPropertyValueException(this, "Moneda");
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var uniqueKey = new List<UniqueConstraint>();

            // Declares one uniqueness rule over the combination of TipoDocumento, POS and Moneda,
            // so the same three references may not appear on two rows.
            uniqueKey.Add(new UniqueConstraint<ConfiguracionMenuPOS>(null, x => x.TipoDocumento, x => x.POS, x => x.Moneda));

            return uniqueKey;
        }
        #endregion

        #region custom partial code... manual-files\EntityExtensions.ST.cs

        public override string ToString()
        {
            // A missing reference yields null, which concatenation treats as empty text; with only
            // POS loaded, the result is the POS text followed by ":  - ".
            return this.POS?.ToString() + ": " + this.TipoDocumento?.ToString() + " - " + this.Moneda?.ToString();
        }

        public override bool Equals(object o)
        {
            // Equality is decided by STEntityExtensions.IsEntityEqual rather than by reference,
            // while the navigation setters still compare by reference.
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        #endregion
    }
}
