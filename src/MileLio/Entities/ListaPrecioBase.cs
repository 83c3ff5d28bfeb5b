/*
 * Defines a change-tracked, serializable entity keyed by IDListaPrecioBase. It links to one parent
 * ListaPrecio through both a foreign-key number and a navigation reference, and it owns a
 * collection of ListaPrecio children whose ListaBase points back to it. Scalar setters record the
 * old value in the ObjectChangeTracker and go through OnPropertyChanged, which moves the state to
 * Modified. Navigation setters and collection events run the Fixup methods, which keep both ends
 * of each link and the foreign key in step. While deserialization runs, those fixups are skipped,
 * and tracking starts once it ends. Moving to Deleted clears both navigations.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    [DataContract(IsReference=true)]
    [KnownType(typeof(ListaPrecio))]
    public class ListaPrecioBase: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
    
    #region Primitive Properties
    
            /// <summary>
            /// Read-only alias of IDListaPrecioBase, so code working through ISTEntity can read the
            /// key without knowing its property name.
            /// </summary>
            [DataMember]
            public long ID
            {
                get { return _iDListaPrecioBase; }
            }
            /// <summary>
            /// Reports the key's property name and that the key is a single column, both as a
            /// static and as an instance member, for callers with or without an instance.
            /// </summary>
            [DataMember]
            public static string StaticIDPropertyName
            {
                get { return "IDListaPrecioBase"; }
            }
            [DataMember]
            public string IDPropertyName
            {
                get { return "IDListaPrecioBase"; }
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
    		public long IDListaPrecioBase
    		{
    			get { return _iDListaPrecioBase; }
    			// The key may change freely before tracking starts or while the entity is Added;
    			// after that, any different value throws. No original value is recorded for the
    			// key, unlike the other scalar properties.
    			set
    			{
    				if (_iDListaPrecioBase != value)
    				{
    					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
    					{
                            throw new InvalidOperationException("The property 'IDListaPrecioBase' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
    					_iDListaPrecioBase = value;
    					OnPropertyChanged("IDListaPrecioBase");
                    }
                }
            }
    		[DataMember]
    		public long IDListaPrecio
    		{
    			get { return _iDListaPrecio; }
    			// A new foreign key that disagrees with the loaded ListaPrecio drops that
    			// reference, so the reference and the number cannot disagree. For example,
    			// ListaPrecio 7 is loaded and this is set to 9: ListaPrecio becomes null and its
    			// fixup detaches this entry from list 7. During deserialization the reference is
    			// left alone because it may not be populated yet.
    			set
    			{
    				if (_iDListaPrecio != value)
    				{
                        ChangeTracker.RecordOriginalValue("IDListaPrecio", _iDListaPrecio);
                        if (!IsDeserializing)
                        {
                            if (ListaPrecio != null && ListaPrecio.IDListaPrecio != value)
                            {
                                ListaPrecio = null;
                            }
                        }
    					_iDListaPrecio = value;
    					OnPropertyChanged("IDListaPrecio");
                    }
                }
            }
    		[DataMember]
    		public long UsrCreacion
    		{
    			get { return _usrCreacion; }
    			// Audit and data setters follow one pattern: skip equal values, record the old
    			// value, store, then raise the change. Raising the change marks the entity
    			// Modified unless it is Added or Deleted.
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
    		[DataMember]
    		public System.DateTime? FechaModificacion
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
    		[DataMember]
    		public double? Dato1
    		{
    			get { return _dato1; }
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
    		[DataMember]
    		public byte[] RowVersion
    		{
    			get { return _rowVersion; }
    			// The comparison here is by array reference, so assigning a new array with
    			// identical bytes still records an original value and marks the entity Modified.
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
    		public ListaPrecio ListaPrecio
    		{
    			get { return _listaPrecio; }
    			// Navigation fixup and its notification run only when ManualPropertySet is false.
    			// With it set, only the field is assigned, and no back-reference, foreign key or
    			// original value is touched.
    			set
    			{
                    if (!ReferenceEquals(_listaPrecio, value))
                    {
                        var previousValue = _listaPrecio;
                        _listaPrecio = value;
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            FixupListaPrecio(previousValue);
                            OnNavigationPropertyChanged("ListaPrecio");
                        }
                    }
                }
            }
    		[DataMember]
    		public TrackableCollection<ListaPrecio> ListasPrecioHijas
    		{
    			// Created lazily with the fixup handler already attached, so items added to the
    			// returned collection are wired to this entity.
    			get
                {
                    if (_listasPrecioHijas == null)
                    {
                        _listasPrecioHijas = new TrackableCollection<ListaPrecio>();
                        _listasPrecioHijas.CollectionChanged += FixupListasPrecioHijas;
                    }

                    return _listasPrecioHijas;
                }
                // Replacing the whole collection is refused while tracking is on unless
                // ManualPropertySet is true. The handler is moved from the old collection to the
                // new one so only the current collection drives fixups. Items already in the new
                // collection raise no add event, so they get no ListaBase fixup here.
                set
    			{
                    if (!ReferenceEquals(_listasPrecioHijas, value))
                    {
                        if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }

                        if (_listasPrecioHijas != null)
                        {
                            _listasPrecioHijas.CollectionChanged -= FixupListasPrecioHijas;
                        }

                        _listasPrecioHijas = value;

                        if (_listasPrecioHijas != null)
                        {
                            _listasPrecioHijas.CollectionChanged += FixupListasPrecioHijas;
                        }

                        if (!ChangeTracker.ManualPropertySet)
                        {
                            OnNavigationPropertyChanged("ListasPrecioHijas");
                        }
                    }
                }
            }

    #endregion
    
            /// <summary>
            /// The base entries of this base's list and of its ancestors (ListaPrecio.SecuenciaPadres): the chain a price
            /// is looked up along, nearest first.
            /// </summary>
            public IEnumerable<ListaPrecioBase> ListasRelacionadas
            {
                // Yields an empty sequence when no parent list is loaded. Otherwise it walks the
                // parent's SecuenciaPadres and skips any list without a ListaBase.
                get { return ListaPrecio == null ? new ListaPrecioBase[0] : ListaPrecio.SecuenciaPadres.Where(x => x.ListaBase != null).Select(x => x.ListaBase); }
            }

    #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept as they are, because an Added or Deleted entity must not be
        /// turned into an update.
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
        /// Unlike OnPropertyChanged, this leaves the object state unchanged. Navigation changes are
        /// instead tracked through the original values and the collection records made in the
        /// fixups.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Marked NonSerialized so subscribers are not carried through serialization; a
        /// deserialized copy starts with none.
        /// </summary>
        [field: NonSerialized]
        event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily, with the state-change handler attached on creation. A tracker
            // assigned later has the handler moved onto it, so cascade clearing follows whichever
            // tracker is current.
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
        /// Entering Deleted clears both navigations. Their fixups then detach this entry from its
        /// parent's ListasHijas, and any children pointing back to it have their ListaBase cleared.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// This method is called when the context is propagated from parent entities,
        /// including when the last child is removed as a result of marking children as Deleted
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // The deletion is passed on only when the sender's new state is Deleted; other state
            // changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. Fixups and the
        /// foreign-key setter check it so that references are not rewired while the object graph is
        /// only partly restored.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clears the flag first, then enables tracking, so later edits are recorded as real
            // changes.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // Setting ListaPrecio to null runs its fixup, and clearing the collection goes through
            // the collection handler, so both sides of each link are updated.
            ListaPrecio = null;
            ListasPrecioHijas.Clear();
        }
    
    #endregion
    
    #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the parent link consistent. It removes this entry from the old
        /// parent's ListasHijas, adds it to the new parent's list once, and copies the parent's
        /// IDListaPrecio into the foreign key.
        /// </summary>
        private void FixupListaPrecio(ListaPrecio previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ListasHijas.Contains(this))
            {
                previousValue.ListasHijas.Remove(this);
            }
            if (ListaPrecio != null)
            {
                if (!ListaPrecio.ListasHijas.Contains(this))
                {
                    ListaPrecio.ListasHijas.Add(this);
                }
                if (IDListaPrecio != ListaPrecio.IDListaPrecio)
                {
                    IDListaPrecio = ListaPrecio.IDListaPrecio;
                }
            }
            // If the reference is returned to the value already stored as original, that record is
            // dropped, because the link is back to its starting point. Otherwise the previous
            // value is recorded. A new parent is made to track too, so changes on both ends are
            // recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio")
                    && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecio"], ListaPrecio))
                {
                    ChangeTracker.OriginalValues.Remove("ListaPrecio");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                }
                if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled)
                {
                    ListaPrecio.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Added children get this entry as their ListaBase and are made to track, and the addition
        /// is recorded. Removed children are detached only if they still point here, so a child
        /// already moved to another base keeps its new link. Each removal is recorded while
        /// tracking.
        /// </summary>
        private void FixupListasPrecioHijas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ListaPrecio item in e.NewItems)
                {
                    item.ListaBase = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("ListasPrecioHijas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ListaPrecio item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaBase, this))
                    {
                        item.ListaBase = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ListasPrecioHijas", item);
                    }
                }
            }
        }
    
    #endregion

        
        #region Instance Fields
        private long _iDListaPrecioBase;
        private long _iDListaPrecio;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private ListaPrecio _listaPrecio;
        private TrackableCollection<ListaPrecio>  _listasPrecioHijas;
        private ObjectChangeTracker _changeTracker;
        #endregion

        #region ISTEntity
        /// <summary>
        /// Saved entities hash by key, for example ID 42 gives 42. Unsaved ones, with ID 0 or less,
        /// fall back to the reference-based hash.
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
        /// <summary>
        /// Either a nonzero foreign key or a loaded parent reference is enough. Only when both are
        /// missing does it throw, naming ListaPrecio as the invalid property.
        /// </summary>
        public void Validate()
        {
            if (IDListaPrecio == 0 && (ListaPrecio == null))
            {throw new InvalidPropertyValueException(this, "ListaPrecio");}

        }
        /// <summary>
        /// Returns null rather than an empty list: this entity declares no unique-key groups.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        { return null; }
        public override bool Equals(object obj)
        {
            return this.IsEntityEqual(obj);
        }
        /// <summary>
        /// Shows the parent list's text, or an empty string when no parent is loaded.
        /// </summary>
        public override string ToString()
        {
            if (ListaPrecio != null)
                return ListaPrecio.ToString();
            else return "";
        }
        #endregion
    }

}
