/*
 * Holds one conversion record between a source Unidad and a target Unidad: a factor in Conversion,
 * audit fields, spare Dato values and a row version, all serializable as a data contract. Every
 * scalar setter follows the same path: skip if unchanged, record the old value in the
 * ObjectChangeTracker, then call OnPropertyChanged, which moves the state to Modified and raises
 * PropertyChanged. The two navigation setters run fixup methods that keep each Unidad's
 * back-collection and the matching foreign key in step. An IsDeserializing flag, set and cleared
 * by the serialization callbacks, holds back that fixup while members are being filled. A switch
 * to the Deleted state clears both navigation properties.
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
    /// IsReference lets the serializer keep shared references and the cycle between this object and
    /// the Unidad collections that hold it; KnownType lets Unidad instances appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Unidad))]
    public class ConversionUnidad : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias over the same backing field as IDConversionUnidad, so it always matches
        /// the key.
        /// </summary>
        [DataMember]
        public long ID
        {
            get
            {
                return _iDConversionUnidad;
            }
        }
    
        /// <summary>
        /// The string must match the key property's name, IDConversionUnidad; renaming one without
        /// the other breaks anything that looks the key up by this name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDConversionUnidad"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDConversionUnidad"; }
        }
    
        /// <summary>
        /// True because the key is the single IDConversionUnidad column.
        /// </summary>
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
    
        private long _iDConversionUnidad;
    
        /// <summary>
        /// Key property: it can be changed freely before tracking starts or while the object is
        /// Added, and is locked after that.
        /// </summary>
        [DataMember]
        public long IDConversionUnidad
        {
            get
            {
                return _iDConversionUnidad;
            }
            set
            {
                if (_iDConversionUnidad != value)
                {
                    // Example: on a tracked object in state Unchanged, assigning 5 when the key is
                    // 3 throws, and the field keeps 3.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConversionUnidad' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConversionUnidad = value;
                    OnPropertyChanged("IDConversionUnidad");
                }
            }
        }
    
        private long _iDUnidadOrigen;
    
        [DataMember]
        public long IDUnidadOrigen
        {
            get
            {
                return _iDUnidadOrigen;
            }
            set
            {
                // The equality check stops repeated assignments from recording an original value
                // or marking the object Modified.
                if (_iDUnidadOrigen != value)
                {
                    // The old value is recorded before the field changes, so the tracker keeps the
                    // value from before the edit.
                    ChangeTracker.RecordOriginalValue("IDUnidadOrigen", _iDUnidadOrigen);
                    // While deserializing, the navigation property may already hold the object
                    // that is still being filled, so it is left alone and the key is only stored.
                    if (!IsDeserializing)
                    {
                        // Example: UnidadOrigen has IDUnidad 7 and the key is set to 9; the
                        // reference is set to null, which also removes this object from the old
                        // Unidad's collection, and then 9 is stored.
                        if (UnidadOrigen != null && UnidadOrigen.IDUnidad != value)
                        {
                            UnidadOrigen = null;
                        }
                    }
                    _iDUnidadOrigen = value;
                    OnPropertyChanged("IDUnidadOrigen");
                }
            }
        }
    
        private long _iDUnidadDestino;
    
        [DataMember]
        public long IDUnidadDestino
        {
            get
            {
                return _iDUnidadDestino;
            }
            set
            {
                if (_iDUnidadDestino != value)
                {
                    // Mirrors IDUnidadOrigen: record the old key, drop a UnidadDestino whose
                    // IDUnidad no longer matches, then store and notify.
                    ChangeTracker.RecordOriginalValue("IDUnidadDestino", _iDUnidadDestino);
                    if (!IsDeserializing)
                    {
                        if (UnidadDestino != null && UnidadDestino.IDUnidad != value)
                        {
                            UnidadDestino = null;
                        }
                    }
                    _iDUnidadDestino = value;
                    OnPropertyChanged("IDUnidadDestino");
                }
            }
        }
    
        private double _conversion;
    
        /// <summary>
        /// The factor is stored as given; no range or zero check is made here.
        /// </summary>
        [DataMember]
        public double Conversion
        {
            get
            {
                return _conversion;
            }
            set
            {
                if (_conversion != value)
                {
                    ChangeTracker.RecordOriginalValue("Conversion", _conversion);
                    _conversion = value;
                    OnPropertyChanged("Conversion");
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
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
    
        private System.DateTime _fechaCreacion;
    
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
    
        private Nullable<long> _usrModificacion;
    
        /// <summary>
        /// Nullable values use lifted comparison, so assigning null over null counts as no change
        /// and records nothing.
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
    
        private Nullable<System.DateTime> _fechaModificacion;
    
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
    
        private Nullable<double> _dato1;
    
        /// <summary>
        /// The Dato members share the scalar pattern: they are tracked and notified but not read
        /// anywhere else in this class.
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

        #endregion

        #region Navigation Properties
    
        private Unidad _unidadDestino;

        /// <summary>
        /// Reference comparison decides whether anything happens, so assigning the same Unidad
        /// instance again does nothing.
        /// </summary>
        [DataMember]
        public Unidad UnidadDestino
        {
            get { return _unidadDestino; }
            set
            {
                if (!ReferenceEquals(_unidadDestino, value))
                {
                    // With ManualPropertySet on, only the field changes: no fixup, no original
                    // value and no event, and previousValue is not kept.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _unidadDestino;
                    _unidadDestino = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the event, so listeners see the collections and
                        // IDUnidadDestino already updated.
                        FixupUnidadDestino(previousValue);
                        OnNavigationPropertyChanged("UnidadDestino");
                    }
                }
            }
        }

        private Unidad _unidadOrigen;

        [DataMember]
        public Unidad UnidadOrigen
        {
            get { return _unidadOrigen; }
            // Same flow as UnidadDestino, using FixupUnidadOrigen and the
            // ConversionesUnidadesOrigen collection.
            set
            {
                if (!ReferenceEquals(_unidadOrigen, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _unidadOrigen;
                    _unidadOrigen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadOrigen(previousValue);
                        OnNavigationPropertyChanged("UnidadOrigen");
                    }
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Runs after every scalar change. Added and Deleted are kept as they are because those
        /// states already decide how the object is saved.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Example: an Unchanged object becomes Modified after its first edit, while an Added
            // one stays Added.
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
        /// Navigation changes raise the event but leave the state as it is; the foreign-key setters
        /// called during fixup are what mark the object Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation backed by a private event, so handlers can only be attached
        /// through the INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The getter creates a tracker on first use, so ChangeTracker is never null when read, and
        /// each new tracker gets the delete handler attached.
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
                // The handler is moved from the old tracker to the new one, so a replaced tracker
                // can no longer clear this object's navigation properties; a null value is allowed
                // and the next read creates a fresh tracker.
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
        /// On a move to Deleted, both references are set to null, and through fixup this object
        /// leaves both Unidad collections before deletion.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Has the ObjectStateChanging handler shape; when the sender's new state is Deleted, this
        /// object is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the UnidadDestino link consistent and records the change in the
        /// original values.
        /// </summary>
        private void FixupUnidadDestino(Unidad previousValue)
        {
            // During deserialization the collections and keys come from the stream, so fixing them
            // up here would work on half-built objects.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep the collections free of duplicates and stop the add or
            // remove from running twice when the Unidad side starts the change.
            if (previousValue != null && previousValue.ConversionesUnidadesDestino.Contains(this))
            {
                previousValue.ConversionesUnidadesDestino.Remove(this);
            }
    
            if (UnidadDestino != null)
            {
                if (!UnidadDestino.ConversionesUnidadesDestino.Contains(this))
                {
                    UnidadDestino.ConversionesUnidadesDestino.Add(this);
                }
                // This goes through the IDUnidadDestino setter, which records and notifies; its
                // mismatch check finds matching IDs, so it does not clear the reference again.
                IDUnidadDestino = UnidadDestino.IDUnidad;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the stored original, the link has gone back to where
                // it started, so the entry is removed rather than recorded. Example: A is replaced
                // by B (A recorded), then set back to A (entry removed).
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadDestino")
                    && (ChangeTracker.OriginalValues["UnidadDestino"] == UnidadDestino))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadDestino");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadDestino", previousValue);
                }
                // A newly linked Unidad that is not yet tracking has tracking started, so later
                // edits to it are recorded too.
                if (UnidadDestino != null && !UnidadDestino.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadDestino.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupUnidadDestino for the source side, using ConversionesUnidadesOrigen and
        /// IDUnidadOrigen.
        /// </summary>
        private void FixupUnidadOrigen(Unidad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ConversionesUnidadesOrigen.Contains(this))
            {
                previousValue.ConversionesUnidadesOrigen.Remove(this);
            }
    
            if (UnidadOrigen != null)
            {
                if (!UnidadOrigen.ConversionesUnidadesOrigen.Contains(this))
                {
                    UnidadOrigen.ConversionesUnidadesOrigen.Add(this);
                }
                IDUnidadOrigen = UnidadOrigen.IDUnidad;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadOrigen")
                    && (ChangeTracker.OriginalValues["UnidadOrigen"] == UnidadOrigen))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadOrigen", previousValue);
                }
                if (UnidadOrigen != null && !UnidadOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadOrigen.StartTracking();
                }
            }
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// Runs before any member is filled, so every setter used by the serializer sees
        /// IsDeserializing as true.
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
            // Tracking is turned on only after all members are set, so filling the object from the
            // stream records no original values.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
    
        #region Navigation Property Change Tracking
    
        /// <summary>
        /// Each assignment goes through the navigation setter, so fixup removes this object from
        /// both Unidad collections.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            UnidadDestino = null;
            UnidadOrigen = null;
        }

        #endregion

        #region IObjectsWithID

        /// <summary>
        /// Saved objects hash by key. Example: ID 42 gives 42; unsaved objects with ID 0 use the
        /// base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)this.ID;

            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// A link counts as present if either its foreign key is non-zero or its navigation object
        /// is set. The source side is checked first, so when both are missing only "UnidadOrigen"
        /// is reported.
        /// </summary>
        public void Validate()
        {
            if(IDUnidadOrigen == 0 && (UnidadOrigen == null))
                throw new InvalidPropertyValueException(this, "UnidadOrigen");

            if(IDUnidadDestino == 0 && (UnidadDestino == null))
                throw new InvalidPropertyValueException(this, "UnidadDestino");
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var uniqueConstraints = new List<UniqueConstraint>();

            // One constraint over the pair of source and target IDUnidad values, read through the
            // navigation properties, so both must be loaded for it to be evaluated.
            uniqueConstraints.Add(new UniqueConstraint<ConversionUnidad>(null, x => x.UnidadOrigen.IDUnidad, x => x.UnidadDestino.IDUnidad));

            return uniqueConstraints;
        }

        /// <summary>
        /// Equality is delegated to the shared IsEntityEqual helper.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // A null side becomes an empty string through string concatenation, so with both links
            // unset the result is " --> ".
            return UnidadOrigen?.ToString() + " --> " + UnidadDestino?.ToString();
        }
    }
}
