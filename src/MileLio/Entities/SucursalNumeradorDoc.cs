/*
 * Holds one numbering row, a SerieInt and NumeroInt pair tied to a Sucursal and a TipoDocumento,
 * as an entity that tracks its own changes. Scalar setters hand the old value to ChangeTracker and
 * mark the object Modified through OnPropertyChanged. Navigation setters run a fixup that keeps
 * the other side's collection and the matching ID property in step. While deserialization runs,
 * IsDeserializing turns those fixups off, and OnDeserializedMethod then switches tracking on.
 * Validate, GetUniqueKeyProperties, Equals and GetHashCode supply the entity rules used by the
 * wider STEntity code.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Linq;
    using System.Linq.Expressions;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Utils;

    /// <summary>
    /// IsReference=true keeps object identity in the serialized graph, so the cycle this entity →
    /// Sucursal → NumeradoresDocumentos → this entity is written once instead of looping; the
    /// KnownType attributes name the navigation property types for the serializer.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TipoDocumento))]
    public class SucursalNumeradorDoc : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing field shared by ID and IDNumeradorSucursal, so both always return the same key.
        /// </summary>
        private long _iDNumeradorSucursal;
        private long _iDTipoDocumento;
        private long _iDSucursal;
        private bool _esTemporal;
        private string _serieInt;
        private long _numeroInt;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private byte[] _rowVersion;
        private Sucursal _sucursal;
        private TipoDocumento _tipoDocumento;

        #region Primitive Properties
    
        [DataMember]
        public long ID
        {
            get { return _iDNumeradorSucursal; }
        }
    
        /// <summary>
        /// The returned name must match the IDNumeradorSucursal property, so renaming that property
        /// means changing this string and IDPropertyName too.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDNumeradorSucursal"; } }

        [DataMember]
        public string IDPropertyName { get { return "IDNumeradorSucursal"; } }

        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }

        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        [DataMember]
        public long IDNumeradorSucursal
        {
            get
            {
                return _iDNumeradorSucursal;
            }
            set
            {
                // Key guard: with tracking enabled, any state other than Added makes a real change
                // throw. Setting the same value is a no-op and never throws, and before tracking
                // starts the key can be set freely.
                if (_iDNumeradorSucursal != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDNumeradorSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDNumeradorSucursal = value;
                    OnPropertyChanged("IDNumeradorSucursal");
                }
            }
        }
    
        [DataMember]
        public long IDTipoDocumento
        {
            get
            {
                return _iDTipoDocumento;
            }
            set
            {
                if (_iDTipoDocumento != value)
                {
                    // The old value is recorded before the field changes. A TipoDocumento object
                    // whose IDTipoDocumento differs from the new value is then dropped, and its
                    // setter's fixup removes this entity from that object's collection.
                    ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento);
                    // Skipped while deserializing, because the referenced TipoDocumento may not be
                    // fully restored yet and comparing against its ID could wrongly null a valid
                    // reference.
                    if (!IsDeserializing)
                    {
                        // When FixupTipoDocumento itself sets IDTipoDocumento =
                        // TipoDocumento.IDTipoDocumento, this comparison is false, so the
                        // reference survives and there is no recursion.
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
                    // Same pattern as IDTipoDocumento: record, drop a mismatched Sucursal unless
                    // deserializing, then store and mark Modified.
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
        /// EsTemporal is one of the three members of the unique key in GetUniqueKeyProperties, and
        /// only code inside the class can assign it.
        /// </summary>
        [DataMember]
        public bool EsTemporal
        {
            get
            {
                return _esTemporal;
            }
            private set
            {
                if (_esTemporal != value)
                {
                    ChangeTracker.RecordOriginalValue("EsTemporal", _esTemporal);
                    _esTemporal = value;
                    OnPropertyChanged("EsTemporal");
                }
            }
        }
    
        [DataMember]
        public string SerieInt
        {
            get
            {
                return _serieInt;
            }
            set
            {
                if (_serieInt != value)
                {
                    ChangeTracker.RecordOriginalValue("SerieInt", _serieInt);
                    _serieInt = value;
                    OnPropertyChanged("SerieInt");
                }
            }
        }
    
        [DataMember]
        public long NumeroInt
        {
            get
            {
                return _numeroInt;
            }
            set
            {
                if (_numeroInt != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroInt", _numeroInt);
                    _numeroInt = value;
                    OnPropertyChanged("NumeroInt");
                }
            }
        }
    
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
    
        /// <summary>
        /// Lifted comparison on long?: null against 5 counts as a change, while null against null
        /// does not.
        /// </summary>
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
        /// The check compares array references, not contents, so assigning a new array with
        /// identical bytes still records the old value and marks the entity Modified.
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

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Sucursal Sucursal
        {
            get
            {
                return _sucursal;
            }
            set
            {
                // Reference comparison, not the overridden Equals, so a different Sucursal
                // instance with the same entity identity still runs the fixup.
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    // While ManualPropertySet is true, only the field is assigned: previousValue
                    // stays null, no fixup runs, and no notification is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        // Raising this event does not change State; the entity becomes Modified
                        // only if the fixup alters IDSucursal.
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
    
        [DataMember]
        public TipoDocumento TipoDocumento
        {
            get
            {
                return _tipoDocumento;
            }
            set
            {
                if (!ReferenceEquals(_tipoDocumento, value))
                {
                    TipoDocumento previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoDocumento;
                    }
                    _tipoDocumento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDocumento(previousValue);
                        OnNavigationPropertyChanged("TipoDocumento");
                    }
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, because those states already decide what happens to the
            // row; any other state becomes Modified. This happens even when ChangeTrackingEnabled
            // is false.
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
        /// Explicit interface implementation, so subscribers must go through an
        /// INotifyPropertyChanged reference; both OnPropertyChanged and OnNavigationPropertyChanged
        /// raise _propertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily, so every setter can use ChangeTracker without a null check, and it
            // is subscribed to state changes on creation.
            get 
            {
                if(_changeTracker == null)
                {   
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the ObjectStateChanging subscription from the old tracker to the new one.
            // Assigning null is allowed, but the next get then creates a fresh tracker.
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
        /// When the entity moves to Deleted, clearing both navigations runs their fixups, which
        /// take this entity out of the Sucursal and TipoDocumento collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Reads only e.NewState and ignores sender: a Deleted state on whatever raised the event
        /// marks this entity deleted through MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Clears the flag before enabling tracking, so setters called after this point run their
        /// normal fixup again. This also creates a tracker if none was deserialized.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
		
        protected virtual void ClearNavigationProperties()
        {
            Sucursal = null;
            TipoDocumento = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Runs after _sucursal is already replaced, so Sucursal is the new value and previousValue
        /// is the old one.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches from the old Sucursal first, so the entity never sits in two
            // NumeradoresDocumentos collections at once.
            if (previousValue != null && previousValue.NumeradoresDocumentos.Contains(this))
            {
                previousValue.NumeradoresDocumentos.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.NumeradoresDocumentos.Contains(this))
                {
                    Sucursal.NumeradoresDocumentos.Add(this);
                }
                // Copies the key through the IDSucursal setter, which records the original
                // IDSucursal and marks Modified; the setter's mismatch check then passes, so
                // Sucursal is kept.
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Assigning back the originally recorded reference removes the entry instead of
                // recording again. For example, A→B records "Sucursal"=A, and B→A then finds A
                // stored and removes the key.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                // A newly attached Sucursal whose tracker is off gets StartTracking, so both ends
                // of the relation are tracked together.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupSucursal for TipoDocumento and its SucursalesNumeradoresDocumentos
        /// collection, including the undo of a round-trip assignment.
        /// </summary>
        private void FixupTipoDocumento(TipoDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SucursalesNumeradoresDocumentos.Contains(this))
            {
                previousValue.SucursalesNumeradoresDocumentos.Remove(this);
            }
    
            if (TipoDocumento != null)
            {
                if (!TipoDocumento.SucursalesNumeradoresDocumentos.Contains(this))
                {
                    TipoDocumento.SucursalesNumeradoresDocumentos.Add(this);
                }
                if (IDTipoDocumento != TipoDocumento.IDTipoDocumento)
                {
                    IDTipoDocumento = TipoDocumento.IDTipoDocumento;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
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
    
        #region Dynamic STEntity Settings

        /// <summary>
        /// A positive ID is cast to int, wrapping in an unchecked context: ID 5 gives 5, and ID
        /// 4294967301 also gives 5. Zero or negative falls back to the reference hash, so the hash
        /// changes once an ID is first assigned.
        /// </summary>
        public override  int  GetHashCode() 
        {
            if (ID > 0)
            {
                return (int)ID;
            }
 
            return base.GetHashCode();
        }

        /// <summary>
        /// The first failing check throws. A reference counts when either the ID is non-zero or the
        /// navigation object is set, so a new Sucursal with ID 0 passes. SerieInt must be neither
        /// null nor empty; NumeroInt is not checked.
        /// </summary>
        public void Validate()
        {
            if (IDSucursal == 0 && Sucursal == null)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }

            if (IDTipoDocumento == 0 && TipoDocumento == null)
            {
                throw new InvalidPropertyValueException(this, "TipoDocumento");
            }

            if (string.IsNullOrEmpty(SerieInt))
            {
                throw new InvalidPropertyValueException(this, "SerieInt");
            }
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var returnValue = new List<UniqueConstraint>();

            // One constraint over Sucursal, TipoDocumento and EsTemporal together; the first
            // argument is passed as null.
            returnValue.Add(new UniqueConstraint<SucursalNumeradorDoc>(
                null, x => x.Sucursal, x => x.TipoDocumento,x => x.EsTemporal));

            return returnValue;
        }

        public override string ToString()
        {
            // Formatting of the SerieInt and NumeroInt pair is delegated to
            // Documento.GetSerieYNumero.
            return Documento.GetSerieYNumero(SerieInt, NumeroInt);
        }

        public override bool Equals(object obj)
        {
            // Equality comes from IsEntityEqual while GetHashCode relies on ID, so a change to
            // either must keep the two consistent for hash-based collections.
            return this.IsEntityEqual(obj);
        }
        #endregion
    }
}
