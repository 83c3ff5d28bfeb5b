/*
 * A self-tracking entity holding a name/value pair, audit fields and six extra data slots, linked
 * many-to-many to ProductoEmpresa and SKUEmpresa. Each scalar setter records the old value on the
 * ObjectChangeTracker and then calls OnPropertyChanged, which moves the state to Modified unless
 * it is Added or Deleted. Both navigation collections are created on demand and wired to fixup
 * handlers. These handlers copy each addition or removal into the item's own Propiedades
 * collection and record it on the tracker while tracking is on. Deserialization turns fixup off
 * through IsDeserializing and turns tracking on at the end, and a move to Deleted empties both
 * collections.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;

    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the cycles
    /// between this entity and the items in its two collections can be written and read back. The
    /// KnownType attributes let it resolve the element types of those collections.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(SKUEmpresa))]
    public class PropiedadProducto : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Single key field, exposed through both ID and IDPropiedadProducto.
        /// </summary>
        private long _iDPropiedadProducto;
        private string _nombre;
        private string _valor;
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
        private TrackableCollection<ProductoEmpresa> _productosEmpresa;
        private TrackableCollection<SKUEmpresa> _sKUsEmpresa;

        #region Primitive Properties
        /// <summary>
        /// Read-only alias of the key, used by GetHashCode and ToString.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPropiedadProducto; }
        }

        /// <summary>
        /// Returns the key property's name as text, with no instance needed; it must stay equal to
        /// IDPropertyName and to the name passed to OnPropertyChanged by the key setter.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPropiedadProducto"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPropiedadProducto"; }
        }

        /// <summary>
        /// True because the key is the single IDPropiedadProducto property; the instance version
        /// below must agree.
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
        #endregion Primitive Properties


        #region Primitive Properties

        [DataMember]
        public long IDPropiedadProducto
        {
            get
            {
                return _iDPropiedadProducto;
            }
            set
            {
                // Assigning the current key is a no-op, even on a tracked entity in a state other
                // than Added.
                if (_iDPropiedadProducto != value)
                {
                    // The key may change only while tracking is off or the entity is Added. Unlike
                    // the other setters, no original value is recorded for it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPropiedadProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                        // If tracking is off and the state is not Added or Deleted,
                        // OnPropertyChanged still marks the entity Modified.
                        _iDPropiedadProducto = value;
                        OnPropertyChanged("IDPropiedadProducto");
                 }
            }
        }

        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                // String != compares text by value, so assigning equal text records nothing and
                // raises no event.
                if (_nombre != value)
                {
                        // The old value is recorded before the field is overwritten; reversing
                        // these two lines would record the new value as the original.
                        ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                        _nombre = value;
                        OnPropertyChanged("Nombre");
                }
            }
        }

        [DataMember]
        public string Valor
        {
            get
            {
                return _valor;
            }
            set
            {
                if (_valor != value)
                {
                        ChangeTracker.RecordOriginalValue("Valor", _valor);
                        _valor = value;
                        OnPropertyChanged("Valor");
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
                // DateTime equality compares ticks only, so a value that differs from the stored
                // one only in Kind counts as unchanged.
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
            get
            {
                return _usrModificacion;
            }
            set
            {
                // Nullable comparison treats null and null as equal and null versus any value as
                // different, so clearing the field counts as a change.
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
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // With a nullable double, NaN != NaN is true, so assigning NaN over a stored NaN
                // records and raises the change each time.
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
                        OnPropertyChanged("Dato3");
                }
            }
        }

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

        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays compare by reference: a new array with the same bytes counts as a change,
                // while editing the stored array in place records nothing.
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
        public TrackableCollection<ProductoEmpresa> ProductosEmpresa
        {
            get
            {
                // Created on the first read and hooked to the fixup handler, so the getter never
                // returns null, even after the property has been set to null.
                if (_productosEmpresa == null)
                {
                    _productosEmpresa = new TrackableCollection<ProductoEmpresa>();
                    _productosEmpresa.CollectionChanged += FixupProductosEmpresa;
                }
                return _productosEmpresa;
            }
            set
            {
                // Assigning the same instance does nothing. The items of a newly assigned
                // collection are not fixed up here, because only later changes to it raise
                // CollectionChanged.
                if (!ReferenceEquals(_productosEmpresa, value))
                {
                    // A collection may be swapped only while tracking is off or while the
                    // tracker's ManualPropertySet flag is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_productosEmpresa != null)
                    {
                        // Unhook the old collection so that later edits to it no longer run fixup
                        // against this entity.
                        _productosEmpresa.CollectionChanged -= FixupProductosEmpresa;
                    }
                    _productosEmpresa = value;
                    if (_productosEmpresa != null)
                    {
                        _productosEmpresa.CollectionChanged += FixupProductosEmpresa;
                    }
                    // This only raises a notification. Collection membership is recorded item by
                    // item in the fixup handler, not through the entity state.
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ProductosEmpresa");
                }
            }
        }

        [DataMember]
        public TrackableCollection<SKUEmpresa> SKUsEmpresa
        {
            get
            {
                // Same lazy creation and hookup as ProductosEmpresa.
                if (_sKUsEmpresa == null)
                {
                    _sKUsEmpresa = new TrackableCollection<SKUEmpresa>();
                    _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                }
                return _sKUsEmpresa;
            }
            set
            {
                // Same replacement rules as ProductosEmpresa: same instance is a no-op, and
                // replacement is allowed only with tracking off or ManualPropertySet on.
                if (!ReferenceEquals(_sKUsEmpresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sKUsEmpresa != null)
                    {
                        _sKUsEmpresa.CollectionChanged -= FixupSKUsEmpresa;
                    }
                    _sKUsEmpresa = value;
                    if (_sKUsEmpresa != null)
                    {
                        _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("SKUsEmpresa");
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified, even with tracking off.
            // Added stays Added, so a new row edited before saving remains an insert.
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
        /// Leaves the state untouched, unlike OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
               _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation that forwards to the private event, so subscribers must go
        /// through the INotifyPropertyChanged interface.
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
            // Created on demand and subscribed at once, so HandleObjectStateChanging always
            // watches the current tracker.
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
                // Moving the subscription along with the tracker stops an old tracker's state
                // changes from clearing this entity's collections.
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
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move to Deleted clears the collections. The clear goes through the fixup
            // handlers, which unlink the items reported as removed and, while tracking, record
            // each removal.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        
        // This entity type is the dependent end in at least one association that performs cascade deletes. 
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a principal moving to Deleted cascades here; its other state changes leave this
            // entity alone.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The fixup handlers
        /// return early in that window, so collections filled by the serializer are not copied to
        /// the other end or recorded as additions.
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
            // The flag is cleared before tracking is enabled, so edits made after this point run
            // fixup and are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Reading the properties first creates any missing collection, so this never meets a
            // null collection.
            ProductosEmpresa.Clear();
            SKUsEmpresa.Clear();
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps ProductosEmpresa and each item's Propiedades collection in step, and records
        /// membership changes on this tracker.
        /// </summary>
        private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (e.NewItems != null)
            {
                foreach (ProductoEmpresa item in e.NewItems)
                {
                    // The Contains check skips the copy when the link already exists, so a
                    // repeated notification does not add this entity twice.
                    if (!item.Propiedades.Contains(this))
                    {
                        item.Propiedades.Add(this);
                    }
    
                    // A tracked entity starts tracking on each item it takes in, so the graph is
                    // tracked as a whole. The addition is recorded even when the reverse link
                    // already existed.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresa", item);
                    }
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (ProductoEmpresa item in e.OldItems)
                {
                    // Unlink from the other end only when the link is present; the removal is
                    // recorded whenever tracking is on.
                    if (item.Propiedades.Contains(this))
                    {
                        item.Propiedades.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item);
                    }
                }
            }
        }
        /// <summary>
        /// Same logic as FixupProductosEmpresa for SKUEmpresa items; the two handlers should change
        /// together.
        /// </summary>
        private void FixupSKUsEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (e.NewItems != null)
            {
                foreach (SKUEmpresa item in e.NewItems)
                {
                    if (!item.Propiedades.Contains(this))
                    {
                        item.Propiedades.Add(this);
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (SKUEmpresa item in e.OldItems)
                {
                    if (item.Propiedades.Contains(this))
                    {
                        item.Propiedades.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
        }

        #endregion

        #region ISTEntity

        public override int GetHashCode()
        {
            // A positive key is cast to int without overflow checks, so 4294967297 hashes to 1. A
            // new entity with ID 0 uses the reference hash, and assigning the key later changes
            // the hash. Such an entity should not sit in a hash-based set or dictionary while its
            // key is assigned.
            if (ID > 0)
                return (int)ID;

            return base.GetHashCode();
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must test for null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public void Validate()
        {
            // The trimmed values are written back through the setters, so trimming that changes a
            // value goes through change tracking and can mark the entity Modified.
            Nombre = Nombre.TrimOrEmpty();
            Valor = Valor.TrimOrEmpty();

            // Nombre is checked first, so when both values are empty the exception names Nombre.
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this as ISTEntity, "Nombre");

            if (string.IsNullOrEmpty(Valor))
                throw new InvalidPropertyValueException(this as ISTEntity, "Valor");
         }

        public override bool Equals(object o)
        {
            // Equality is handed to IsEntityEqual, while GetHashCode above goes by ID; the two
            // must stay consistent for hashing to work.
            return this.IsEntityEqual(o);
        }

        #endregion

        public override string ToString()
        {
            // The detailed form appears only with a debugger attached. Reading ProductosEmpresa
            // here creates the collection if it is missing.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                long prodID = 0;
                // prodID stays 0 when no ProductoEmpresa is linked; with exactly one, its ID is
                // shown.
                if (ProductosEmpresa.Count == 1)
                    prodID = ProductosEmpresa[0].ID;
                // With more than one linked ProductoEmpresa, execution stops in the attached
                // debugger before the text is returned.
                if(ProductosEmpresa.Count > 1)
                    System.Diagnostics.Debugger.Break();
                return "ID Prop:{0}. Prod_Empresa:{1}. {2} - {3}".FormatString(this.ID, prodID, this.Nombre, this.Valor);
            }
            // Plain form, name and value joined by " - ": Nombre "Color" and Valor "Rojo" give
            // "Color - Rojo".
            return String.Format("{0} - {1}", this.Nombre, this.Valor);
        }
        public string Info
        {
            get
            {
                // In the format, "/" is replaced by the current culture's date separator, so the
                // text varies by culture. Day and month always have two digits and the year four.
                return "Fecha: " + FechaCreacion.ToString("dd/MM/yyyy") + " / Valor: " + Valor;
            }
        }

    }
}
