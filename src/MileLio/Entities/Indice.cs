/*
 * Holds one named Indice record with audit fields, three numeric and three text data slots, a
 * row-version array and a collection of IndiceValor children, and tracks its own changes so it can
 * travel as a serializable object. Each scalar setter skips values that have not changed, passes
 * the old value to ChangeTracker before overwriting it, and then calls OnPropertyChanged, which
 * sets the state to Modified and raises PropertyChanged. Adding to or removing from Valores runs
 * FixupValores, which sets or clears each child's Indice back-reference and records the change on
 * the tracker. Deserialization suspends that fixup and turns tracking on when it finishes.
 */
namespace MileLio.Entities
{
    using System;
    using System.Data.Entity;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// KnownType lets the data contract serializer accept IndiceValor objects reached through
    /// Valores. IsReference=true writes each shared object once and refers back to it, which the
    /// two-way link between an Indice and its children needs in order to serialize without looping.
    /// </summary>
    [KnownType(typeof(IndiceValor))]
    [DataContract(IsReference=true)]
    public class Indice: IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key field that returns the same value as IDIndice.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDIndice; }
        }
    
        /// <summary>
        /// The static and instance members give the key property name and a true single-key flag,
        /// so code can find the key with or without an instance. The string must keep matching the
        /// name of the key property.
        /// </summary>
        [DataMember()]
        public static string StaticIDPropertyName { get { return "IDIndice"; } }
        [DataMember()]
        public string IDPropertyName { get { return "IDIndice"; } }
        [DataMember()]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember()]
        public bool HasOnePropertyID { get { return true; } }
        [DataMember()]
        public long IDIndice
        {
            get
            {
                return _iDIndice;
            }
            set
            {
                // An equal value returns early, so assigning the current key neither checks the
                // tracker nor raises a change.
                if (_iDIndice != value)
                {
                    // The key may change only while tracking is off or the entity is Added. For
                    // example, a tracked entity in the Unchanged state throws when IDIndice goes
                    // from 7 to 8, while a tracked Added entity accepts the change.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDIndice' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other scalars, the key setter records no original value before
                    // overwriting.
                    _iDIndice = value;
                    OnPropertyChanged("IDIndice");
                }
            }
        }
        private long _iDIndice;
    
        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                // Comparing first keeps a no-op assignment from recording an original value or
                // marking the entity Modified. Strings compare by content, so a new string with
                // the same characters counts as no change.
                if (_nombre != value)
                {
                    // The original has to be captured before the field is overwritten, or the
                    // tracker would receive the new value as the old one.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public string Descripcion
        {
            get
            {
                return _descripcion;
            }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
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
                // Nullable comparison treats null as different from any value, so null to 5 is a
                // change and null to null is not.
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
                // NaN never equals NaN, so assigning NaN when the value is already NaN still
                // records an original value and raises a change.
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
                // Arrays compare by reference here. A fresh array with the same bytes counts as a
                // change, while editing the current array in place goes unnoticed.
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
        /// The collection is created on first read with FixupValores attached, so child
        /// back-references stay in step even when Valores was never assigned.
        /// </summary>
        [DataMember]
        public TrackableCollection<IndiceValor> Valores
        {
            get
            {
                if (_valores == null)
                {
                    _valores = new TrackableCollection<IndiceValor>();
                    _valores.CollectionChanged += FixupValores;
                }
                return _valores;
            }
            set
            {
                if (!ReferenceEquals(_valores, value))
                {
                    // The whole collection may be replaced only while tracking is off or
                    // ManualPropertySet is on. Otherwise, edits must go through the existing
                    // collection so that each item passes through FixupValores.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so later edits to
                    // the discarded collection no longer touch this entity's children or tracker.
                    // Items already in the new collection are not fixed up by the swap.
                    if (_valores != null)
                    {
                        _valores.CollectionChanged -= FixupValores;
                    }
                    _valores = value;
                    if (_valores != null)
                    {
                        _valores.CollectionChanged += FixupValores;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Valores");
                    }
                }
            }
        }
        private TrackableCollection<IndiceValor> _valores;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Any scalar change turns an Unchanged or Modified entity into Modified, while Added and
        /// Deleted entities keep their state. The event fires after the state is set, so handlers
        /// already see the new state.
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
        /// Navigation changes only raise the event and leave the entity's state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so callers subscribe through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        
        #endregion
        
        #region IObjectWithChangeTracker
    
        /// <summary>
        /// The tracker is created on first access, so the first setter call creates it. The setter
        /// moves the HandleObjectStateChanging subscription to a replacement tracker, so an old
        /// tracker can no longer clear this entity's children.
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
    
        /// <summary>
        /// Only a move to Deleted has an effect here: the entity empties Valores. Other new states
        /// are ignored.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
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
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// While this is true, FixupValores returns at once, so children that arrive during
        /// deserialization are not relinked or recorded.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The serializer calls this before it sets any members, so the flag is raised before
        /// Valores is filled.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After the members are set, the flag drops and tracking is switched on. A deserialized
        /// entity is then tracked, and its key setter throws unless its state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading Valores creates an empty collection if none exists, so this call never meets a
        /// null collection.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            Valores.Clear();
        }

        #endregion
    
        #endregion
        
        #region Association Fixup
    
        /// <summary>
        /// Each new item gets its Indice set to this. That setter calls back into
        /// IndiceValor.FixupIndice, which finds the item already in Valores and does not add it
        /// again. With tracking on, an untracked child starts tracking before its addition is
        /// recorded, so its later edits are tracked as well.
        /// </summary>
        private void FixupValores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (IndiceValor item in e.NewItems)
                {
                    item.Indice = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Valores", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (IndiceValor item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item that
                    // has already moved to another Indice keeps its new owner.
                    if (ReferenceEquals(item.Indice, this))
                    {
                        item.Indice = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Valores", item);
                    }
                }
            }
        }

        #endregion
        #region Hash & ID
        /// <summary>
        /// A positive ID is used as the hash, so an ID of 42 gives 42. A zero or negative ID falls
        /// back to the reference-based hash, so the hash of a new entity changes once it receives a
        /// positive key.
        /// </summary>
        public override int GetHashCode()
        {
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
