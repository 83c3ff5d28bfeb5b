/*
 * Holds a size curve that owns a set of CurvaTallesItem rows and is linked to many Producto
 * records, and keeps both sides of those links in step while it tracks changes. Scalar setters
 * pass the old value to the shared ObjectChangeTracker and then call OnPropertyChanged, which
 * moves an unchanged curve to Modified. Adding to or removing from Items or Productos raises
 * CollectionChanged. The fixup handlers then set or clear the child's back reference and record
 * the addition or removal. Each member of Items is subscribed to this tracker's
 * ObjectStateChanging, so deleting the curve marks its items deleted. During data-contract
 * deserialization all fixup is suspended, and tracking is switched on once deserialization ends.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer write a shared object once and refer back to it. The
    /// cycle from curve to item and back to curve needs this. The KnownType entries let the child
    /// types travel inside this graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CurvaTallesItem))]
	[KnownType(typeof(Producto))]
    public class CurvaTalles : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Returns the same field as IDCurvaTalles, read-only, under the common entity key name;
        /// GetHashCode below uses it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDCurvaTalles; }
        }

        /// <summary>
        /// The key's property name is a fixed string, so it has to be kept in step with the
        /// IDCurvaTalles property if that property is renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDCurvaTalles"; }
        }

        /// <summary>
        /// Instance twin of StaticIDPropertyName, for callers that hold an object rather than the
        /// type.
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDCurvaTalles"; }
        }

        /// <summary>
        /// True because the key is the single property IDCurvaTalles, unlike CurvaTallesItem, whose
        /// key is a pair.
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

        [DataMember]
        public long IDCurvaTalles
        {
            get { return _iDCurvaTalles; }
            set
            {
                if (_iDCurvaTalles != value)
                {
                    // Once tracking is on, a key change is refused unless the curve is still in
                    // the Added state; an untracked curve can take any key. No original value is
                    // recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'IDCurvaTalles' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _iDCurvaTalles = value;
                    OnPropertyChanged("IDCurvaTalles");
                }
            }
        }
        private long _iDCurvaTalles;

        /// <summary>
        /// Every scalar setter from here on follows one pattern: skip when the value is equal, pass
        /// the old value to RecordOriginalValue, store the new one, then call OnPropertyChanged.
        /// Assigning the current value leaves the state untouched.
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
        public Nullable<DateTime> FechaModificacion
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
        private Nullable<DateTime> _fechaModificacion;

        [DataMember]
        public Nullable<double> Dato1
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
                // This compares array references, so assigning a new array with the same bytes
                // still records an original value and marks the curve Modified.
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
        public TrackableCollection<CurvaTallesItem> Items
        {
            get
            {
                // Created on first read with FixupItems already attached, so reading Items never
                // returns null.
                if (_items == null)
                {
                    _items = new TrackableCollection<CurvaTallesItem>();
                    _items.CollectionChanged += FixupItems;
                }
                return _items;
            }
            set
            {
                if (!ReferenceEquals(_items, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off or the
                    // tracker is in manual property set mode. Otherwise children must be added and
                    // removed one by one, so that fixup records each change.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // Old members lose their cascade-delete subscription and new members gain it.
                    // Only the items in the current collection follow the curve into the Deleted
                    // state.
                    if (_items != null)
                    {
                        _items.CollectionChanged -= FixupItems;
                        foreach (var item in _items)
                        {
                           ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _items = value;
                    if (_items != null)
                    {
                        _items.CollectionChanged += FixupItems;
                        foreach (var item in _items)
                        {
                           ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // In manual property set mode the swap raises no PropertyChanged.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Items");
                    }
                }
            }
        }
        private TrackableCollection<CurvaTallesItem> _items;

        /// <summary>
        /// Unlike Items, products are never subscribed for cascade delete, so deleting the curve
        /// does not mark its products deleted.
        /// </summary>
        [DataMember]
        public TrackableCollection<Producto> Productos
        {
            get
            {
                if (_productos == null)
                {
                    _productos = new TrackableCollection<Producto>();
                    _productos.CollectionChanged += FixupProductos;
                }
                return _productos;
            }
            set
            {
                if (!ReferenceEquals(_productos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Productos");
                    }
                }
            }
        }
        private TrackableCollection<Producto> _productos;

        #endregion

        #region ChangeTracking

        #region Methods

        /// <summary>
        /// This method is called when is detected that changes are made to the object.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so a new curve stays new and a deleted one
            // stays deleted; any other state becomes Modified.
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
        /// Only notifies listeners. A changed reference or collection does not change the curve's
        /// own state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so a subscriber has to go through an INotifyPropertyChanged
        /// reference to attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region Tracking Properties

        /// <summary>
        /// Created lazily on first access, so every setter can use it without a null check. The
        /// setter moves the HandleObjectStateChanging subscription from the old tracker to the new
        /// one.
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

        #endregion

        #region ChangeTracking Methods

        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            // When this curve enters Deleted, ClearNavigationProperties empties both collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Used as a handler on another object's ObjectStateChanging: when that object moves to
        /// Deleted, MarkAsDeleted is called on this curve.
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
        /// Set for the span of data-contract deserialization. The fixup handlers check it, so
        /// members filled in from the stream do not run back-reference and recording logic on a
        /// half-built graph.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Tracking starts here, so changes made after a trip through serialization are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            Items.Clear();
            Productos.Clear();
        }

        #endregion

        #endregion

        #region Association Fixup

        /// <summary>
        /// Runs on every change to Items. Setting item.CurvaTalles runs the item's own fixup, which
        /// finds the item already in Items and does not add it again. That Contains check is what
        /// keeps the two sides from recursing into each other.
        /// </summary>
        private void FixupItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (CurvaTallesItem item in e.NewItems)
                {
                    item.CurvaTalles = this;

                    // An item that joins a tracked curve starts tracking too, and the addition is
                    // recorded under the name Items.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Items", item);
                    }
                    // Subscribed whether or not tracking is on, so the cascade to Deleted holds
                    // either way.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (CurvaTallesItem item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. An item that has
                    // already moved to another curve keeps its new parent.
                    if (ReferenceEquals(item.CurvaTalles, this))
                    {
                        item.CurvaTalles = null;
                    }

                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Items", item);
                        // An item still in Added is just dropped. Any other removed item is marked
                        // deleted, because IDCurvaTalles is part of its key and it cannot keep
                        // that key without this curve.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Works like FixupItems, except that a removed product is only recorded as removed, never
        /// marked deleted, and no cascade subscription is made.
        /// </summary>
        private void FixupProductos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    item.CurvaTalles = this;

                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Producto item in e.OldItems)
                {
                    if (ReferenceEquals(item.CurvaTalles, this))
                    {
                        item.CurvaTalles = null;
                    }

                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// A saved curve hashes by its ID; an unsaved one (ID 0 or less) uses the reference hash.
        /// The cast keeps the low 32 bits, so ID 4294967297 hashes as 1.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID>0)
                return (int)this.ID;
            return base.GetHashCode();
        }


		/// <summary>
		/// Performs no checks.
		/// </summary>
		public void Validate()
		{
		                   
		}

        /// <summary>
        /// Returns null rather than an empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties(){
            return null;  
        }

        /// <summary>
        /// Joins the items' texts with ", " and then cuts the trailing separator: items "S" and "M"
        /// give "S, M, " and then "S, M". With no items the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            string str = String.Empty;
            foreach (var item in this.Items)
            {
                str += item.ToString() + ", ";  
            }
            if (str.Length > 0)
                str = str.Substring(0,str.Length-2);
            return str;
           
        }

        public override bool Equals(object obj)
        {
            return this.IsEntityEqual(obj);
        }
    }
}
