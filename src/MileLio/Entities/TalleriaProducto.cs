/*
 * Models a named grouping with a description, creation and modification audit fields, three
 * numeric and three text data slots and a row version, serializable as a data contract. Each
 * non-key scalar setter records the prior value on an ObjectChangeTracker, assigns, then calls
 * OnPropertyChanged, which moves the tracker to Modified unless it is Added or Deleted and raises
 * PropertyChanged. Two lazily created navigation collections, Productos and Talles, are wired to
 * fixup handlers that update the other side of each association and record additions and removals
 * while tracking is on. Deserialization raises a flag that suppresses fixup until OnDeserialized
 * clears it and turns tracking on. Equality, hashing and validation rest on IDTalleria and a
 * non-empty Nombre.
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
    /// IsReference = true makes the serializer write repeated objects as references, so the links
    /// among this entity, Producto and Talle do not nest endlessly; the KnownType attributes let
    /// both related types appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(Talle))]
    public class TalleriaProducto : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias that returns the same backing field as IDTalleria, so the two always
        /// agree.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTalleria; }
        }

        /// <summary>
        /// The static and instance name properties both return "IDTalleria", the key property's
        /// name, and the two HasOnePropertyID properties both report a single-property key.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTalleria"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTalleria"; }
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
        public long IDTalleria
        {
            get { return _iDTalleria; }
            set
            {
                // The inequality check comes first, so assigning the current value is a no-op even
                // for a tracked entity.
                if (_iDTalleria != value)
                {
                    // The key may change only while tracking is off or the entity is Added; with
                    // an ID of 5, tracking on and state Unchanged, setting 7 throws, while setting
                    // 5 passes silently. Unlike the other setters, no original value is recorded
                    // for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTalleria' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTalleria = value;
                    OnPropertyChanged("IDTalleria");
                }
            }
        }
        private long _iDTalleria;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // String != compares by value, so assigning an equal string records nothing,
                // raises no event and leaves the state alone.
                if (_nombre != value)
                {
                    // The original value is recorded before the field is overwritten; reversing
                    // these two lines would store the new value as the original.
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
            get { return _descripcion; }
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
                // Nullable comparison treats null and any number as different and two nulls as
                // equal, so moving between null and a user id counts as a change.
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
                // Arrays are compared by reference here, so a new array with identical bytes still
                // counts as a change, is recorded and marks the entity Modified.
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
        public TrackableCollection<Producto> Productos
        {
            get
            {
                // The getter never returns null; the fixup handler is attached as soon as the
                // collection is created, so every later add or remove is seen.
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
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is raised on the tracker.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is detached from the old collection before the swap, so edits to
                    // a collection no longer held here stop updating this entity; it is then
                    // attached to the new one.
                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    // Navigation changes raise PropertyChanged through
                    // OnNavigationPropertyChanged, which, unlike OnPropertyChanged, leaves the
                    // tracker's state as it is.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Productos");
                    }
                }
            }
        }
        private TrackableCollection<Producto> _productos;
    
        [DataMember]
        public TrackableCollection<Talle> Talles
        {
            get
            {
                // Same lazy creation and handler wiring as Productos, but for the many-to-many
                // link to Talle.
                if (_talles == null)
                {
                    _talles = new TrackableCollection<Talle>();
                    _talles.CollectionChanged += FixupTalles;
                }
                return _talles;
            }
            set
            {
                if (!ReferenceEquals(_talles, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_talles != null)
                    {
                        _talles.CollectionChanged -= FixupTalles;
                    }
                    _talles = value;
                    if (_talles != null)
                    {
                        _talles.CollectionChanged += FixupTalles;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Talles");
                    }
                }
            }
        }
        private TrackableCollection<Talle> _talles;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added entity stays Added and a Deleted one stays Deleted; any other state becomes
            // Modified on a scalar change.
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
        /// Explicit interface implementation, so subscribers reach the event only through an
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
                // Created on first access, so any setter call made before a tracker is assigned
                // creates a default tracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moving the ObjectStateChanging subscription with the tracker ensures only the
            // current tracker's state changes reach HandleObjectStateChanging.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the state is about to become Deleted, both navigation collections are emptied
            // through ClearNavigationProperties.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Marks this entity deleted when a principal it depends on reports a change to the
            // Deleted state.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before the serializer fills members, so FixupProductos and FixupTalles return at
            // once while collections are populated from the stream.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after the whole object is read, so an entity received
            // through serialization is tracked from then on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            Productos.Clear();
            Talles.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupProductos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Skipping fixup here keeps deserialization from rewriting back-references or
            // recording additions for items that were already part of the stored graph.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    // Each Producto holds a single Talleria reference, so adding it here points
                    // that reference back at this entity.
                    item.Talleria = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Untracked products are started on tracking before the addition is
                        // recorded, so the related item joins tracking together with this entity.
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
                    // The back-reference is cleared only if it still points here, so a product
                    // already reassigned to another TalleriaProducto keeps its new owner.
                    if (ReferenceEquals(item.Talleria, this))
                    {
                        item.Talleria = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }

        private void FixupTalles(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Talle item in e.NewItems)
                {
                    // Talle keeps its own TalleriasProducto collection; the Contains check keeps
                    // this entity from being added there twice.
                    if (!item.TalleriasProducto.Contains(this))
                    {
                        item.TalleriasProducto.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Talles", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Talle item in e.OldItems)
                {
                    // Removing from the Talle side mirrors the add; the Contains check means an
                    // item no longer linked there is just recorded as removed.
                    if (item.TalleriasProducto.Contains(this))
                    {
                        item.TalleriasProducto.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Talles", item);
                    }
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A positive ID is cast to int as the hash, so ID 42 hashes to 42; an ID of 0 or below
            // falls back to the object's reference-based hash, so the hash differs before and
            // after a positive ID is assigned.
            if (ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }

        public void Validate()
        {
            // The result of TrimOrEmpty is assigned back through the Nombre setter, so if it
            // differs from the current value it is recorded and marks the entity Modified like any
            // edit; a null or empty result then throws InvalidPropertyValueException naming
            // Nombre.
            Nombre = Nombre.TrimOrEmpty();
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }

        public override string ToString()
        {
            // Returns Nombre as is, which can be null until a value is assigned.
            return Nombre;
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var ret = new List<UniqueConstraint>();
            // Declares Nombre as this entity's unique key, expressed as a lambda over the
            // property.
            ret.Add(new UniqueConstraint<TalleriaProducto>(null, x => x.Nombre));
            return ret;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual while GetHashCode is computed here from ID; a
            // change to either must keep entities that compare equal hashing to the same value.
            return this.IsEntityEqual(o);
        }
    }
}
