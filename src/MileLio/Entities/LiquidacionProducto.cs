/*
 * Defines two serializable entities, LiquidacionProducto and its child LiquidacionSKU, each
 * holding column values, references to related entities and its own ObjectChangeTracker. Every
 * scalar setter ignores an unchanged value. Otherwise it passes the old value to
 * RecordOriginalValue, stores the new one and raises PropertyChanged, which also moves a tracked
 * entity's State to Modified. Reference setters call a Fixup method that moves the entity between
 * the reverse collections of the old and new related objects and copies the related key into the
 * foreign-key property, while foreign-key setters drop a reference whose key no longer matches. A
 * LiquidacionProducto's SKUs collection and each LiquidacionSKU's LiquidacionProducto reference
 * are two sides of one link, and each side's fixup updates the other; all fixups pause during
 * data-contract deserialization, and tracking is switched on once an object has been read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Row holding foreign keys to a Liquidacion and a Producto, an optional Presupuesto and a
    /// collection of LiquidacionSKU children. IsReference=true makes the data-contract serializer
    /// write shared objects and cycles, such as parent to child and back, as references rather than
    /// copies. The KnownType entries let the related types appear in the serialized graph.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(Liquidacion))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(Producto))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LiquidacionSKU))]
    public class LiquidacionProducto : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity{
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDLiquidacionProducto, so generic code can read the key without
        /// knowing its property name; GetHashCode uses it.
        /// </summary>
        [DataMemberAttribute()]
        public long ID
        {
            get { return _iDLiquidacionProducto; }
        }
        
        /// <summary>
        /// Text of the key property's name, matching IDLiquidacionProducto below; the static and
        /// instance forms return the same string, so it is available with or without an instance.
        /// </summary>
        [DataMemberAttribute()]
        public static String StaticIDPropertyName
        {
            get { return "IDLiquidacionProducto"; }
        }
        
        [DataMemberAttribute()]
        public String IDPropertyName
        {
            get { return "IDLiquidacionProducto"; }
        }
        
        /// <summary>
        /// True because the key is the single IDLiquidacionProducto column.
        /// </summary>
        [DataMemberAttribute()]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        
        [DataMemberAttribute()]
        public bool HasOnePropertyID
        {
            get { return true; }
        }
    
        [DataMemberAttribute()]
        public long IDLiquidacionProducto
        {
            get
            {
                return _iDLiquidacionProducto;
            }
            set
            {
                // Comparing first means assigning the current value does nothing: no exception, no
                // notification and no state change.
                if (_iDLiquidacionProducto != value)
                {
                    // The key may change only while tracking is off or the entity is Added.
                    // Example: a tracked entity with key 7 that is not Added throws on assigning
                    // 8, while an Added entity takes 8 and only raises the change.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDLiquidacionProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDLiquidacionProducto = value;
                    // There is no RecordOriginalValue call here, because a tracked entity that is
                    // not Added never gets past the throw above.
                    OnPropertyChanged("IDLiquidacionProducto");
                }
            }
        }
        private long _iDLiquidacionProducto;
    
        [DataMemberAttribute()]
        public global::System.Nullable<decimal> Presupuesto
        {
            get
            {
                return _presupuesto;
            }
            set
            {
                // Lifted comparison on a nullable decimal: null to null is no change, but null to
                // 0 is a change.
                if (_presupuesto != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // tracker receives the value from before the edit.
                    ChangeTracker.RecordOriginalValue("Presupuesto", _presupuesto);
                    _presupuesto = value;
                    OnPropertyChanged("Presupuesto");
                }
            }
        }
        private global::System.Nullable<decimal> _presupuesto;
    
        [DataMemberAttribute()]
        public long IDProducto
        {
            get
            {
                return _iDProducto;
            }
            set
            {
                if (_iDProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProducto", _iDProducto);
                    // While deserializing, the reference check is skipped, so the key is stored
                    // exactly as read, whatever the Producto member holds at that moment.
                    if (!IsDeserializing)
                    {
                        // A loaded Producto with a different key would contradict the new foreign
                        // key, so it is dropped. Setting Producto to null runs FixupProducto,
                        // which removes this row from the old Producto's LiquidacionesProducto and
                        // leaves IDProducto alone. Example: Producto has key 3 and IDProducto is
                        // set to 5, so the reference is cleared and then 5 is stored.
                        if (Producto != null && Producto.IDProducto != value)
                        {
                            Producto = null;
                        }
                    }
                    _iDProducto = value;
                    OnPropertyChanged("IDProducto");
                }
            }
        }
        private long _iDProducto;
    
        [DataMemberAttribute()]
        public long IDLiquidacion
        {
            get
            {
                return _iDLiquidacion;
            }
            set
            {
                if (_iDLiquidacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDLiquidacion", _iDLiquidacion);
                    // Same rule as IDProducto: outside deserialization, a Liquidacion whose
                    // IDLiquidacion differs from the new value is detached before the value is
                    // stored.
                    if (!IsDeserializing)
                    {
                        if (Liquidacion != null && Liquidacion.IDLiquidacion != value)
                        {
                            Liquidacion = null;
                        }
                    }
                    _iDLiquidacion = value;
                    OnPropertyChanged("IDLiquidacion");
                }
            }
        }
        private long _iDLiquidacion;
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
        public global::System.DateTime FechaCreacion
        {
            get
            {
                return _fechaCreacion;
            }
            set
            {
                // DateTime equality compares ticks only, so assigning an equal moment with a
                // different Kind is treated as no change.
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private global::System.DateTime _fechaCreacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<long> UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                // Lifted comparison: switching between null and a number counts as a change, and
                // null to null does not.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private global::System.Nullable<long> _usrModificacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> FechaModificacion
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
        private global::System.Nullable<global::System.DateTime> _fechaModificacion;
    
        [DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Byte arrays are compared by reference here. A new array with identical bytes
                // still counts as a change and is recorded, while bytes changed inside the current
                // array are never seen by this setter.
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
        /// Parent reference, kept in step with IDLiquidacion and with the Liquidacion's Productos
        /// collection by FixupLiquidacion.
        /// </summary>
        [DataMemberAttribute()]
        public Liquidacion Liquidacion
        {
            get
            {
                return _liquidacion;
            }
            set
            {
                // Reference comparison, so assigning the object already held returns at once
                // without fixup or notification.
                if (!ReferenceEquals(_liquidacion, value))
                {
                    Liquidacion previousValue = null;
                    // With ManualPropertySet on, only the field is assigned: previousValue stays
                    // null, no fixup runs and no notification is raised, so collections and the
                    // foreign key are left untouched.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _liquidacion;
                    }
                    _liquidacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs after the field is updated because it reads Liquidacion
                        // for the new value and receives the old one as its argument.
                        FixupLiquidacion(previousValue);
                        OnNavigationPropertyChanged("Liquidacion");
                    }
                }
            }
        }
        private Liquidacion _liquidacion;
    
        [DataMemberAttribute()]
        public Producto Producto
        {
            get
            {
                return _producto;
            }
            set
            {
                if (!ReferenceEquals(_producto, value))
                {
                    Producto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _producto;
                    }
                    _producto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProducto(previousValue);
                        OnNavigationPropertyChanged("Producto");
                    }
                }
            }
        }
        private Producto _producto;
    
        [DataMemberAttribute()]
        public TrackableCollection<LiquidacionSKU> SKUs
        {
            get
            {
                // The collection is created and subscribed to FixupSKUs on first read, so SKUs
                // never returns null and every later add or remove is mirrored on the children.
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<LiquidacionSKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    // Replacing the whole collection raises no CollectionChanged, so FixupSKUs
                    // would record no additions or removals. For that reason it is refused while
                    // tracking is on, unless ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
            
                    // The handler moves from the old collection to the new one, so that edits to
                    // the discarded collection no longer touch this entity.
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
        private TrackableCollection<LiquidacionSKU> _sKUs;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// A scalar change keeps Added and Deleted as they are, so a new row stays new and a
        /// deleted one stays deleted; any other state becomes Modified. Listeners are notified
        /// after the state change.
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
        /// Reference and collection changes only notify listeners and leave State unchanged; they
        /// are tracked through OriginalValues and the collection records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so listeners must subscribe through an INotifyPropertyChanged
        /// reference; the backing event is private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Serialized as a data member of the entity. The getter creates a tracker lazily, and both
        /// getter and setter keep HandleObjectStateChanging subscribed to whichever tracker is
        /// current.
        /// </summary>
        [DataMemberAttribute()]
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
                // Unsubscribing from the replaced tracker stops its state changes from still
                // clearing this entity's references.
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
        /// When the entity is about to become Deleted, ClearNavigationProperties runs, and the
        /// fixups then take it out of the related collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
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
            // Only the transition to Deleted is acted on; other state changes of the principal are
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True between OnDeserializing and OnDeserialized. The foreign-key setters and all fixups
        /// check it, so members are read without relinking or clearing references.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // A deserialized entity always comes out with tracking enabled, so from then on the
            // key setter refuses changes unless State is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Setting both references to null runs their fixups, so this row leaves the Liquidacion's
        /// Productos and the Producto's LiquidacionesProducto. The SKUs getter guarantees there is
        /// a collection to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Liquidacion = null;
            Producto = null;
            SKUs.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// After Liquidacion changes, this keeps the old and new parents' Productos, the
        /// IDLiquidacion foreign key and the tracker's original value for the reference in step.
        /// </summary>
        private void FixupLiquidacion(Liquidacion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep the row at most once in each collection, even when the
            // fixup is reached again through the other side.
            if (previousValue != null && previousValue.Productos.Contains(this))
            {
                previousValue.Productos.Remove(this);
            }
    
            if (Liquidacion != null)
            {
                if (!Liquidacion.Productos.Contains(this))
                {
                    Liquidacion.Productos.Add(this);
                }
                // The value copied here equals the new parent's key, so the IDLiquidacion setter
                // finds no mismatch and keeps the reference just assigned. When Liquidacion
                // becomes null, the foreign key keeps its old value.
                IDLiquidacion = Liquidacion.IDLiquidacion;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference now equals the recorded original, the edit has been undone and
                // the entry is removed; otherwise the previous reference is passed to
                // RecordOriginalValue. Example: A to B records A, and B back to A finds A and
                // drops the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Liquidacion")
                    && ChangeTracker.OriginalValues["Liquidacion"] == Liquidacion)
                {
                    ChangeTracker.OriginalValues.Remove("Liquidacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Liquidacion", previousValue);
                }
                // A new parent that is not tracked yet gets StartTracking, so tracking spreads to
                // entities linked to a tracked one.
                if (Liquidacion != null && !Liquidacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Liquidacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLiquidacion, applied to the Producto reference, its
        /// LiquidacionesProducto collection and IDProducto.
        /// </summary>
        private void FixupProducto(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.LiquidacionesProducto.Contains(this))
            {
                previousValue.LiquidacionesProducto.Remove(this);
            }
    
            if (Producto != null)
            {
                if (!Producto.LiquidacionesProducto.Contains(this))
                {
                    Producto.LiquidacionesProducto.Add(this);
                }
                // The value equals Producto.IDProducto, so the IDProducto setter leaves the
                // reference in place. Example: assigning a Producto with key 5 sets IDProducto to
                // 5, records the old key and moves State to Modified unless it is Added or
                // Deleted.
                IDProducto = Producto.IDProducto;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Producto")
                    && ChangeTracker.OriginalValues["Producto"] == Producto)
                {
                    ChangeTracker.OriginalValues.Remove("Producto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Producto", previousValue);
                }
                if (Producto != null && !Producto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Producto.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors each change of SKUs on the children: added items get this entity as their
        /// LiquidacionProducto, removed items lose it, and with tracking on each addition or
        /// removal is recorded under the name "SKUs".
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (LiquidacionSKU item in e.NewItems)
                {
                    // Setting the child's reference runs its FixupLiquidacionProducto. Its
                    // Contains check stops the item from being added a second time, and it then
                    // copies this entity's key into the child's IDLiquidacionProducto.
                    item.LiquidacionProducto = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An untracked child added to a tracked parent starts tracking before the
                        // addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LiquidacionSKU item in e.OldItems)
                {
                    // The reference is cleared only if it still points here. Example:
                    // item.LiquidacionProducto = other removes the item from this SKUs through its
                    // fixup. By then the item already points to other, so it stays attached there.
                    if (ReferenceEquals(item.LiquidacionProducto, this))
                    {
                        item.LiquidacionProducto = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the item has already been moved to
                        // another parent.
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Once the key is positive it serves as the hash. In the default unchecked context the
        /// cast keeps the low 32 bits, so key 5 gives 5 and key 4294967301 also gives 5. A zero or
        /// negative key falls back to the default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }
    }
    

    /// <summary>
    /// Child row of a LiquidacionProducto holding a Precio, a foreign key to an SKUEmpresa,
    /// nullable numbers Dato1 to Dato3 and strings Dato4 to Dato6. Its LiquidacionProducto
    /// reference is the other side of the parent's SKUs collection, and IsReference keeps that
    /// cycle as references when serialized.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MileLio.Entities.LiquidacionProducto))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SKUEmpresa))]
    public class LiquidacionSKU : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity{
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDLiquidacionSKU, used by GetHashCode.
        /// </summary>
        [DataMemberAttribute()]
        public long ID
        {
            get { return _iDLiquidacionSKU; }
        }
        
        [DataMemberAttribute()]
        public static String StaticIDPropertyName
        {
            get { return "IDLiquidacionSKU"; }
        }
        
        [DataMemberAttribute()]
        public String IDPropertyName
        {
            get { return "IDLiquidacionSKU"; }
        }
        
        [DataMemberAttribute()]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        
        [DataMemberAttribute()]
        public bool HasOnePropertyID
        {
            get { return true; }
        }
    
        [DataMemberAttribute()]
        public long IDLiquidacionSKU
        {
            get
            {
                return _iDLiquidacionSKU;
            }
            set
            {
                if (_iDLiquidacionSKU != value)
                {
                    // Same key rule as on LiquidacionProducto: with tracking enabled, only an
                    // Added row may take a new key, and any other row gets
                    // InvalidOperationException.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDLiquidacionSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDLiquidacionSKU = value;
                    OnPropertyChanged("IDLiquidacionSKU");
                }
            }
        }
        private long _iDLiquidacionSKU;
    
        [DataMemberAttribute()]
        public decimal Precio
        {
            get
            {
                return _precio;
            }
            set
            {
                // Decimal comparison is by value, so 1.0 and 1.00 are equal and assigning one over
                // the other raises nothing.
                if (_precio != value)
                {
                    ChangeTracker.RecordOriginalValue("Precio", _precio);
                    _precio = value;
                    OnPropertyChanged("Precio");
                }
            }
        }
        private decimal _precio;
    
        [DataMemberAttribute()]
        public long IDLiquidacionProducto
        {
            get
            {
                return _iDLiquidacionProducto;
            }
            set
            {
                if (_iDLiquidacionProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDLiquidacionProducto", _iDLiquidacionProducto);
                    // Outside deserialization, a parent with a different key is detached first.
                    // That runs FixupLiquidacionProducto, which removes this row from the old
                    // parent's SKUs. The parent's FixupSKUs then finds the reference already null
                    // and at most records the removal.
                    if (!IsDeserializing)
                    {
                        if (LiquidacionProducto != null && LiquidacionProducto.IDLiquidacionProducto != value)
                        {
                            LiquidacionProducto = null;
                        }
                    }
                    _iDLiquidacionProducto = value;
                    OnPropertyChanged("IDLiquidacionProducto");
                }
            }
        }
        private long _iDLiquidacionProducto;
    
        [DataMemberAttribute()]
        public long IDSKUEmpresa
        {
            get
            {
                return _iDSKUEmpresa;
            }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // Same check for SKUEmpresa against IDSKUEmpresa before the new key is stored.
                    if (!IsDeserializing)
                    {
                        if (SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                        {
                            SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
        public global::System.DateTime FechaCreacion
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
        private global::System.DateTime _fechaCreacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<long> UsrModificacion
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
        private global::System.Nullable<long> _usrModificacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> FechaModificacion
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
        private global::System.Nullable<global::System.DateTime> _fechaModificacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // Lifted double comparison: NaN never equals itself, so assigning NaN over NaN
                // still records and notifies every time.
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private global::System.Nullable<double> _dato1;
    
        [DataMemberAttribute()]
        public global::System.Nullable<double> Dato2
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
        private global::System.Nullable<double> _dato2;
    
        [DataMemberAttribute()]
        public global::System.Nullable<double> Dato3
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
        private global::System.Nullable<double> _dato3;
    
        [DataMemberAttribute()]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
            set
            {
                // Strings compare by content, so an equal string from another source raises
                // nothing, while null and an empty string count as different.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato4;
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Same reference comparison of byte arrays as on LiquidacionProducto: a new array
                // always counts as a change.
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
        /// Parent reference; FixupLiquidacionProducto keeps it consistent with the parent's SKUs
        /// and with IDLiquidacionProducto.
        /// </summary>
        [DataMemberAttribute()]
        public LiquidacionProducto LiquidacionProducto
        {
            get
            {
                return _liquidacionProducto;
            }
            set
            {
                if (!ReferenceEquals(_liquidacionProducto, value))
                {
                    LiquidacionProducto previousValue = null;
                    // ManualPropertySet bypasses fixup and notification here just as on the
                    // parent's references.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _liquidacionProducto;
                    }
                    _liquidacionProducto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupLiquidacionProducto(previousValue);
                        OnNavigationPropertyChanged("LiquidacionProducto");
                    }
                }
            }
        }
        private LiquidacionProducto _liquidacionProducto;
    
        [DataMemberAttribute()]
        public SKUEmpresa SKUEmpresa
        {
            get
            {
                return _sKUEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    SKUEmpresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sKUEmpresa;
                    }
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Same state rule as the parent: Added and Deleted are kept, and any other state becomes
        /// Modified.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created lazily, and the HandleObjectStateChanging subscription moves with the tracker,
        /// as on LiquidacionProducto.
        /// </summary>
        [DataMemberAttribute()]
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
    
        /// <summary>
        /// Becoming Deleted clears both references, so the row leaves its parent's SKUs and the
        /// SKUEmpresa's Liquidaciones.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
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
        protected bool IsDeserializing { get; private set; }
        
        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Only references are cleared; this entity holds no collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            LiquidacionProducto = null;
            SKUEmpresa = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Counterpart of FixupSKUs. It moves the row between the old and new parents' SKUs, copies
        /// the parent key into IDLiquidacionProducto and records the original reference.
        /// </summary>
        private void FixupLiquidacionProducto(LiquidacionProducto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                // When this removal raises CollectionChanged, the old parent's FixupSKUs sees that
                // the field already holds the new value, so its ReferenceEquals check leaves the
                // new link alone.
                previousValue.SKUs.Remove(this);
            }
    
            if (LiquidacionProducto != null)
            {
                if (!LiquidacionProducto.SKUs.Contains(this))
                {
                    // When this add raises CollectionChanged, the new parent's FixupSKUs assigns
                    // the same parent back to LiquidacionProducto, and the ReferenceEquals check
                    // in the setter makes that a no-op.
                    LiquidacionProducto.SKUs.Add(this);
                }
                // The copied value equals the parent's key, so the IDLiquidacionProducto setter
                // keeps the reference just set.
                IDLiquidacionProducto = LiquidacionProducto.IDLiquidacionProducto;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo detection as on the parent: going back to the recorded original reference
                // drops the entry instead of recording another value.
                if (ChangeTracker.OriginalValues.ContainsKey("LiquidacionProducto")
                    && ChangeTracker.OriginalValues["LiquidacionProducto"] == LiquidacionProducto)
                {
                    ChangeTracker.OriginalValues.Remove("LiquidacionProducto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LiquidacionProducto", previousValue);
                }
                if (LiquidacionProducto != null && !LiquidacionProducto.ChangeTracker.ChangeTrackingEnabled)
                {
                    LiquidacionProducto.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for the SKUEmpresa reference, its Liquidaciones collection and IDSKUEmpresa.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Liquidaciones.Contains(this))
            {
                previousValue.Liquidaciones.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.Liquidaciones.Contains(this))
                {
                    SKUEmpresa.Liquidaciones.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa)
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                // An untracked SKUEmpresa linked to a tracked row is switched to tracking as well.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// Same hash rule as LiquidacionProducto, applied to IDLiquidacionSKU: a positive key gives
        /// its low 32 bits, and any other key falls back to the default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }
    }
}
