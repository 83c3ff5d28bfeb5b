/*
 * Describes a kind of survey question with its Tipo text and audit fields, and owns two
 * collections: the answers and the questions of that kind. Scalar properties follow a compare,
 * record, store and notify pattern, and PropertyChanged moves the tracker to Modified. Each
 * collection is built on first read and watched through CollectionChanged. That handler points
 * each added item's TipoPregunta back here, starts tracking it and records the addition, and
 * reverses this for removed items. Each answer's HandleCascadeDelete is also subscribed to this
 * object's ObjectStateChanging, and a move to Deleted empties both collections.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference preserves identity when answers and questions refer back to this object in a
    /// serialized graph; the KnownType list names those two types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(EncuestaPregRespuesta))]
    [KnownType(typeof(EncuestaPregunta))]
    public class EncuestaTipoPregunta : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        private long _iDEncTipoPregunta;
        private string _tipo;
        private long _usrCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        /// <summary>
        /// Held as an array reference, and the setter compares references, so only assigning a
        /// different array counts as a change.
        /// </summary>
        private byte[] _rowVersion;
        private DateTime _fechaCreacion;
        /// <summary>
        /// Both collections start null and are created by their getters on first read, so the
        /// getters never return null, though the setters accept null.
        /// </summary>
        private TrackableCollection<EncuestaPregRespuesta> _respuestas;
        private TrackableCollection<EncuestaPregunta> _preguntas;

        /// <summary>
        /// Read-only alias of IDEncTipoPregunta, which GetHashCode uses.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return IDEncTipoPregunta; }
        }
    
        /// <summary>
        /// These four members tell generic code that the key is the single property
        /// IDEncTipoPregunta.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDEncTipoPregunta"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDEncTipoPregunta"; }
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


        [DataMember]
        public long IDEncTipoPregunta
        {
            get
            {
                return _iDEncTipoPregunta;
            }
            set
            {
                if (_iDEncTipoPregunta != value)
                {
                    // Once tracking is on, the key may change only while the object is in the
                    // Added state; otherwise any new value throws.
                    if ((ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added))
                    {
                        throw new InvalidOperationException("The property 'IDEncTipoPregunta' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDEncTipoPregunta = value;
                    OnPropertyChanged("IDEncTipoPregunta");
                }
            }
        }
    
        [DataMember]
        public string Tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                if (_tipo != value)
                {
                    // The old text goes to the tracker before the field is overwritten, and equal
                    // text records nothing.
                    ChangeTracker.RecordOriginalValue("Tipo", _tipo);
                    _tipo = value;
                    OnPropertyChanged("Tipo");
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
        public TrackableCollection<EncuestaPregRespuesta> Respuestas
        {
            get
            {
                // The handler is attached at creation, so items added through this property reach
                // FixupRespuestas.
                if (_respuestas == null)
                {
                    _respuestas = new TrackableCollection<EncuestaPregRespuesta>();
                    _respuestas.CollectionChanged += FixupRespuestas;
                }
                return _respuestas;
            }
            set
            {
                if (!ReferenceEquals(_respuestas, value))
                {
                    // Swapping the whole collection is allowed only while tracking is off or
                    // ManualPropertySet is on, so tracked membership changes go through Add and
                    // Remove. Items of the outgoing collection lose their cascade subscription and
                    // items of the incoming one gain it. Incoming items do not pass through
                    // FixupRespuestas, so their TipoPregunta is not set here.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_respuestas != null)
                    {
                        _respuestas.CollectionChanged -= FixupRespuestas;
                        foreach (var item in _respuestas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _respuestas = value;
                    if (_respuestas != null)
                    {
                        _respuestas.CollectionChanged += FixupRespuestas;
                        foreach (var item in _respuestas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Respuestas");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<EncuestaPregunta> Preguntas
        {
            get
            {
                if (_preguntas == null)
                {
                    _preguntas = new TrackableCollection<EncuestaPregunta>();
                    _preguntas.CollectionChanged += FixupPreguntas;
                }
                return _preguntas;
            }
            set
            {
                if (!ReferenceEquals(_preguntas, value))
                {
                    // Same guard and handler swap as Respuestas, but only the CollectionChanged
                    // handler moves, because questions carry no cascade subscription.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_preguntas != null)
                    {
                        _preguntas.CollectionChanged -= FixupPreguntas;
                    }
                    _preguntas = value;
                    if (_preguntas != null)
                    {
                        _preguntas.CollectionChanged += FixupPreguntas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Preguntas");
                    }
                }
            }
        }
    

        /// <summary>
        /// Any scalar change moves the tracker to Modified unless it is Added or Deleted, then
        /// notifies listeners.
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
        /// Collection replacements notify listeners without changing the tracked state.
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


        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging. The setter moves that
        /// handler from the old tracker to the new one, and the cascade subscriptions of answers
        /// are made against whichever tracker is current at the time.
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
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// On a move to Deleted, both collections are emptied through ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// When the object this is attached to becomes Deleted, this one is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {        
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the deserialization callbacks; while it is set, both collection
        /// handlers return at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking starts only after the object is read, so restored membership is not recorded as
        /// additions.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties() {
            Respuestas.Clear();
            Preguntas.Clear();
        }
    
        private void FixupRespuestas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // For each added answer, the back-reference is set, tracking is started if the item is
            // not already tracking, and the addition is recorded; recording and starting happen
            // only while this object is tracking.
            if (e.NewItems != null)
            {
                foreach (EncuestaPregRespuesta item in e.NewItems)
                {
                    item.TipoPregunta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Respuestas", item);
                    }
                    // Subscribed whether or not tracking is on, so an answer added before tracking
                    // starts still follows this object into Deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (EncuestaPregRespuesta item in e.OldItems)
                {
                    // Cleared only if the answer still points here, so an answer already moved to
                    // another type keeps its new owner.
                    if (ReferenceEquals(item.TipoPregunta, this))
                    {
                        item.TipoPregunta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Respuestas", item);
                    }
                    // Unsubscribed so that a removed answer is no longer marked deleted along with
                    // this object.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupRespuestas for questions, except that no cascade-delete subscription
        /// is made or removed.
        /// </summary>
        private void FixupPreguntas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (EncuestaPregunta item in e.NewItems)
                {
                    item.TipoPregunta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Preguntas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (EncuestaPregunta item in e.OldItems)
                {
                    // Cleared only if the question still points here.
                    if (ReferenceEquals(item.TipoPregunta, this))
                    {
                        item.TipoPregunta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Preguntas", item);
                    }
                }
            }
        }

        /// <summary>
        /// Positive keys hash to themselves, for example ID 3 gives 3; an ID of 0 or less falls
        /// back to the default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)this.ID;
            return base.GetHashCode();
        }
    }
}
