/*
 * Holds extra data for one Documento, with change tracking and DataContract serialization, and
 * shares that Documento's key IDDocumento. Scalar setters act only on a real change: they pass the
 * old value to ChangeTracker.RecordOriginalValue, store the new one and call OnPropertyChanged,
 * which moves a tracked entity to Modified. The Documento navigation is kept in step by
 * FixupDocumento, which points Documento.DatosSecundarios back at this entity and copies the key.
 * The deserialization callbacks suspend those fixups and then enable tracking. A change of state
 * to Deleted clears the navigation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using System.ComponentModel.DataAnnotations;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;


namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer write each object once and refer to it after that.
    /// This lets the cycle between this entity and Documento.DatosSecundarios be serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Documento))]
    public class DocumentoDatosSecundarios : IObjectWithChangeTracker
        , System.ComponentModel.INotifyPropertyChanged
        , MileLio.Commons.Interfaces.ISTAuditableEntity
        , MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
        private long _iDDocumento;
        /// <summary>
        /// ID is a read-only view of the same field as IDDocumento, so it always equals
        /// IDDocumento. GetHashCode reads it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDDocumento; }
        }
    
        /// <summary>
        /// The name of the key property. The static and instance accessors below return this same
        /// constant.
        /// </summary>
        private const string _nameOfIDProperty = "IDDocumento";
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return _nameOfIDProperty; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return _nameOfIDProperty; }
        }

        /// <summary>
        /// Marks the key as a single property. Both accessors return this constant.
        /// </summary>
        private const bool _hasOnePropertyID = true;
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return _hasOnePropertyID; }
        }
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return _hasOnePropertyID; }
        }

        [DataMember]
        public long IDDocumento
        {
            get
            {
                return _iDDocumento;
            }
            set
            {
                // IDDocumento is both this entity's key and the link to Documento. Unlike the
                // other scalar setters, it does not call RecordOriginalValue before it changes.
                if (_iDDocumento != value)
                {
                    // The key may change only when tracking is off or the state is Added. For
                    // example, a tracked entity in the Modified state throws here, while a new
                    // entity in the Added state does not.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // This is skipped during deserialization, so the key and the Documento
                    // reference, which the serializer fills in separately, do not undo each other.
                    if (!IsDeserializing)
                    {
                        // A key that no longer matches the linked Documento drops the link. The
                        // Documento setter then runs FixupDocumento, which releases the old
                        // Documento's DatosSecundarios.
                        if (this.Documento != null && this.Documento.IDDocumento != value)
                        {
                            this.Documento = null;
                        }
                    }
                    _iDDocumento = value;
                    this.OnPropertyChanged("IDDocumento");
                }
            }
        }
        private string _lugarEntrega;
        [DataMember]
        public string LugarEntrega
        {
            get
            {
                return _lugarEntrega;
            }
            set
            {
                // Strings compare by value, so setting the same text again records nothing and
                // leaves the state as it is. When the text differs, the old value is recorded
                // before the field is overwritten.
                if (_lugarEntrega != value)
                {
                    ChangeTracker.RecordOriginalValue("LugarEntrega", _lugarEntrega);
                    _lugarEntrega = value;
                    this.OnPropertyChanged("LugarEntrega");
                }
            }
        }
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
                    this.OnPropertyChanged("UsrCreacion");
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
                    this.OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private long? _usrModificacion;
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
                    this.OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private DateTime? _fechaModificacion;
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
                    this.OnPropertyChanged("FechaModificacion");
                }
            }
        }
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
                // Arrays compare by reference. A new array holding the same bytes still counts as
                // a change and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    this.OnPropertyChanged("RowVersion");
                }
            }
        }
        private double? _dato1;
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
                    this.OnPropertyChanged("Dato1");
                }
            }
        }
        private double? _dato2;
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
                    this.OnPropertyChanged("Dato2");
                }
            }
        }
        private double? _dato3;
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
                    this.OnPropertyChanged("Dato3");
                }
            }
        }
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
                    this.OnPropertyChanged("Dato4");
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
                    this.OnPropertyChanged("Dato5");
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
                    this.OnPropertyChanged("Dato6");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private Documento _documento;
        [DataMember]
        public Documento Documento
        {
            get
            {
                return _documento;
            }
            set
            {
                // The comparison is by reference, so assigning a different Documento instance that
                // has the same key still runs the fixup.
                if (!ReferenceEquals(_documento, value))
                {
                    // Because the relationship is identifying, a tracked entity that is not Added
                    // may only point at a Documento with its own IDDocumento. Setting null is
                    // always allowed, and ClearNavigationProperties relies on this. When
                    // ManualPropertySet is on, the check is not made.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && this.IDDocumento != value.IDDocumento)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = this._documento;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _documento;
                    }
                    _documento = value;
                    // When ManualPropertySet is on, only the field changes. No back-reference, key
                    // copy, original value or PropertyChanged event follows.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    FixupDocumento(previousValue);
                    OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept. Editing LugarEntrega on a new entity leaves it Added,
            // while editing an Unchanged one makes it Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Navigation changes raise PropertyChanged but leave the tracking state alone.
        /// FixupDocumento handles their original values instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers attach through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, so this getter never returns null, even after the
                // setter has been given null. The deletion handler is attached when the tracker is
                // created.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the new one, so only the current
                // tracker's state changes reach HandleObjectStateChanging.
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
            // Moving to Deleted sets Documento to null. FixupDocumento then removes this entity
            // from its Documento's DatosSecundarios.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a Deleted notification from the sender is acted on. Every other state change is
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        // This property is used to prevent wiping out navigation properties when the object is being deserialized.
        // If it has already been set it is left alone
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// This flag is true for the whole time the serializer fills the object. It makes
        /// FixupDocumento return early and stops IDDocumento from clearing Documento.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // From here on, the key guard in IDDocumento, the Documento guard and the
            // original-value handling in FixupDocumento all apply to later edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }	
    
        /// <summary>
        /// Documento is the only navigation, and it is cleared through its setter so that the usual
        /// fixup runs.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Documento = null;
        }
    
        private void FixupDocumento(Documento previousValue)
        {
            // While deserializing, the back-references, the key copy and the original values are
            // all left as the serializer sets them.
            if (IsDeserializing) return;

            

            // The old Documento is released only if it still points here, so a DatosSecundarios it
            // received since then is not wiped.
            if (previousValue != null && ReferenceEquals(previousValue.DatosSecundarios, this))
            {
                previousValue.DatosSecundarios = null;
            }
            if (this.Documento != null)
            {
                this.Documento.DatosSecundarios = this;
                // The Documento setter has already ensured that, for a tracked entity that is not
                // Added, the keys already match. In that case this assignment changes nothing and
                // cannot throw.
                this.IDDocumento = this.Documento.IDDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new current reference, the change has been
                // undone and the entry is removed. Any other change records the previous
                // reference.
                if (ChangeTracker.OriginalValues.ContainsKey("Documento")
                    && (ChangeTracker.OriginalValues["Documento"] == this.Documento))
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                // A newly linked Documento that is not being tracked yet is started, so later
                // edits to it are tracked too.
                if (this.Documento != null && !this.Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Documento.StartTracking();
                }
            }
        }

        #endregion
        /// <summary>
        /// A positive ID is used as the hash, cast to int in an unchecked context, so the low 32
        /// bits are kept. For example, 5 gives 5, and 4294967301 gives 5 as well. An ID of zero or
        /// less falls back to the hash of the reference.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID>0)
                return (int)this.ID;
            else
                return base.GetHashCode();            
        }

        #region Miembros de ISTEntity

        /// <summary>
        /// Validate performs no checks, so every state passes. GetUniqueKeyProperties returns null,
        /// not an empty list.
        /// </summary>
        public void Validate()
        {
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }
        

        #endregion

        #region Miembros de ISTEntity

        /// <summary>
        /// Equality is left to the IsEntityEqual extension.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = this.IsEntityEqual(obj);
            return ret;
        }

        #endregion

        /// <summary>
        /// IDDocumento 12 with LugarEntrega "Norte" gives "Doc: 12 - Lugar Entrega Norte". A null
        /// LugarEntrega prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Doc: {0} - Lugar Entrega {1}"
                , this.IDDocumento, this.LugarEntrega);
        }

    }
}
