/*
 * Holds one supply line of a work order, serialized by DataContract, which records its own changes
 * and keeps two-way links with its Orden, its SKUEmpresa and its consumed-supply items. Scalar
 * setters act only when the value differs: they record the old value with the change tracker,
 * store the new one, and call OnPropertyChanged, which marks the entity Modified unless it is
 * Added or Deleted. Setting a reference property runs a fixup that moves this entity from the old
 * parent's collection to the new one, copies the parent's key into the foreign key and records the
 * original reference. While deserializing, fixups are skipped and foreign-key setters leave
 * references alone; OnDeserializedMethod then turns tracking on. A change to the Deleted state
 * clears all navigation properties.
 */
namespace MileLio.Entities
{
    #region Usings

    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using MileLio.Commons.Interfaces;

    #endregion

    /// <summary>
    /// The Insumo de una orden de trabajo
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(OrdenInsumoConsumido))]
    [KnownType(typeof(SKUEmpresa))]
    public class OrdenInsumo : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Reads the same backing field as IDOrdenInsumo but has no setter, so any key change must
        /// go through IDOrdenInsumo and its tracking check.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDOrdenInsumo; }
        }
    
        /// <summary>
        /// The static and instance forms return the same key property name, so callers can get it
        /// with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
          get { return "IDOrdenInsumo"; }
        }
        [DataMember]
        public string IDPropertyName
        {
          get { return "IDOrdenInsumo"; }
        }
    
        /// <summary>
        /// The key is the single column IDOrdenInsumo; both forms return true for every instance.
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
        public long IDOrdenInsumo
        {
            get { return _iDOrdenInsumo; }
            // The key may change only while tracking is off or the entity is Added; otherwise this
            // throws. For example, a tracked Unchanged entity with key 5 set to 6 throws, while a
            // new Added entity accepts 6 and stays Added. No original value is recorded for the
            // key.
            set
            {
                if (_iDOrdenInsumo != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDOrdenInsumo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDOrdenInsumo = value;
                    OnPropertyChanged("IDOrdenInsumo");
                }
            }
        }
        private long _iDOrdenInsumo;
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                // Exact double comparison: only a different value is recorded, and the old value
                // is captured before it is overwritten so the tracker keeps the pre-change number.
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;
        [DataMember]
        public long IDOrden
        {
            get { return _iDOrden; }
            set
            {
                if (_iDOrden != value)
                {
                    ChangeTracker.RecordOriginalValue("IDOrden", _iDOrden);
                    // Outside deserialization, a loaded Orden whose key disagrees with the new
                    // value is dropped. For example, with Orden.IDOrden 10, setting IDOrden to 12
                    // sets Orden to null, which runs FixupOrden and removes this from that order's
                    // Insumos. During deserialization members may arrive in any order, so the
                    // reference is kept.
                    if (!this.IsDeserializing)
                    {
                        if (this.Orden != null && this.Orden.IDOrden != value)
                        {
                            this.Orden = null;
                        }
                    }
                    _iDOrden = value;
                    OnPropertyChanged("IDOrden");
                }
            }
        }
        private long _iDOrden;
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // Same rule as IDOrden: a loaded SKUEmpresa with a different key is detached
                    // unless deserialization is in progress.
                    if (!this.IsDeserializing)
                    {
                        if (this.SKUEmpresa != null && this.SKUEmpresa.IDSKUEmpresa != value)
                        {
                            this.SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            // Audit fields follow the plain scalar pattern: record the old value, store, then mark
            // Modified and notify.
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
        private System.DateTime _fechaCreacion;
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // Lifted nullable comparison: null against null counts as equal, so no change is
                // recorded or raised.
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
        private Nullable<System.DateTime> _fechaModificacion;
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Byte arrays are compared by reference, so assigning a new array with the same
                // contents still counts as a change and marks the entity Modified.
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
        public Orden Orden
        {
            get { return _orden; }
            set
            {
                // previousValue is kept before the overwrite so FixupOrden can detach this from
                // the old order. With ManualPropertySet true, only the field is stored: no fixup
                // and no notification.
                if (!ReferenceEquals(_orden, value))
                {
                    var previousValue = _orden;
                    _orden = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupOrden(previousValue);
                        OnNavigationPropertyChanged("Orden");
                    }
                }
            }
        }
        private Orden _orden;

        [DataMember]
        public TrackableCollection<OrdenInsumoConsumido> InsumosConsumidos
        {
            get
            {
                // Created on first read with the fixup handler attached, so items added through
                // the getter are linked back to this entity.
                if (_insumosConsumidos == null)
                {
                    _insumosConsumidos = new TrackableCollection<OrdenInsumoConsumido>();
                    _insumosConsumidos.CollectionChanged += FixupInsumosConsumidos;
                }
                return _insumosConsumidos;
            }
            set
            {
                if (!ReferenceEquals(_insumosConsumidos, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is true. The handler is moved from the old collection to
                    // the new one so the old collection stops fixing up this entity.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_insumosConsumidos != null)
                    {
                        _insumosConsumidos.CollectionChanged -= FixupInsumosConsumidos;
                    }
                    _insumosConsumidos = value;
                    if (_insumosConsumidos != null)
                    {
                        _insumosConsumidos.CollectionChanged += FixupInsumosConsumidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("InsumosConsumidos");
                    }
                }
            }
        }
        private TrackableCollection<OrdenInsumoConsumido> _insumosConsumidos;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = _sKUEmpresa;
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
        /// Added and Deleted states are kept; any other state becomes Modified before
        /// PropertyChanged is raised.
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
        /// Only raises the event and leaves the state unchanged; reference changes are recorded in
        /// OriginalValues by the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: subscribers reach the event only through an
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
            // Created on first read and subscribed to state changes. The setter moves the
            // subscription, so a replaced tracker no longer calls this entity's handler.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move to Deleted matters; the entity then releases its parent references and
            // its child collection.
            if (e.NewState == ObjectState.Deleted)
            {
                this.ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a Deleted transition of the principal is passed on through MarkAsDeleted; other
            // state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raised before DataContract deserialization fills the members; while the flag is set,
            // foreign-key setters and all three fixups do nothing.
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After deserialization the flag is cleared and tracking is enabled, so later edits to
            // a received entity are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Orden and SKUEmpresa are set to null, which runs their fixups. The InsumosConsumidos
        /// getter creates an empty collection if none exists, so Clear never hits null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Orden = null;
            this.InsumosConsumidos.Clear();
            this.SKUEmpresa = null;
        }
        #endregion

        #region Association Fixup
    
        private void FixupOrden(Orden previousValue)
        {
            if (IsDeserializing)
            {
                // This fixup will occur after all entities are fully materialized. 
                // To improve performance during materialization, no fixup is done as each entity is materialized.
                return;
            }
    
            // Detach from the previous order first, so this entity is never listed in two orders'
            // Insumos.
            if (previousValue != null && previousValue.Insumos.Contains(this))
            {
                previousValue.Insumos.Remove(this);
            }
    
            if (this.Orden != null)
            {
                // Add to the new order only if absent, then copy its key. The IDOrden setter then
                // sees a matching Orden.IDOrden and keeps the reference rather than nulling it.
                if (!this.Orden.Insumos.Contains(this))
                {
                    this.Orden.Insumos.Add(this);
                }
                if (this.IDOrden != this.Orden.IDOrden)
                {
                    this.IDOrden = this.Orden.IDOrden;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the recorded original, that entry is removed, since
                // nothing changed. For example, A to B records A; B back to A finds A in
                // OriginalValues and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Orden") 
                    && ChangeTracker.OriginalValues["Orden"] == this.Orden)
                {
                    ChangeTracker.OriginalValues.Remove("Orden");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Orden", previousValue);
                }
                // The new parent starts tracking too, so both ends of the link record changes.
                if (this.Orden != null && !this.Orden.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Orden.StartTracking();
                }
            }
        }
    
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                // This fixup will occur after all entities are fully materialized. 
                // To improve performance during materialization, no fixup is done as each entity is materialized.
                return;
            }
    
            // Mirrors FixupOrden using SKUEmpresa.InsumosOrden: detach from the old SKU, add to
            // the new one, copy its key, then record or cancel the original reference.
            if (previousValue != null && previousValue.InsumosOrden.Contains(this))
            {
                previousValue.InsumosOrden.Remove(this);
            }
    
            if (this.SKUEmpresa != null)
            {
                if (!this.SKUEmpresa.InsumosOrden.Contains(this))
                {
                    this.SKUEmpresa.InsumosOrden.Add(this);
                }
                if (this.IDSKUEmpresa != this.SKUEmpresa.IDSKUEmpresa)
                {
                    this.IDSKUEmpresa = this.SKUEmpresa.IDSKUEmpresa;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") 
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == this.SKUEmpresa)
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (this.SKUEmpresa != null && !this.SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.SKUEmpresa.StartTracking();
                }
            }
        }
    
        private void FixupInsumosConsumidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // This fixup will occur after all entities are fully materialized. 
                // To improve performance during materialization, no fixup is done as each entity is materialized.
                return;
            }
    
            // Each added item points its Insumo at this entity. When tracking is on, the item
            // starts tracking and the addition is recorded under InsumosConsumidos.
            if (e.NewItems != null)
            {
                foreach (OrdenInsumoConsumido item in e.NewItems)
                {
                    item.Insumo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("InsumosConsumidos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (OrdenInsumoConsumido item in e.OldItems)
                {
                    // A removed item is cleared only if it still points here, so an item already
                    // moved to another OrdenInsumo keeps its new parent. The removal is recorded
                    // when tracking is on.
                    if (ReferenceEquals(item.Insumo, this))
                    {
                        item.Insumo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("InsumosConsumidos", item);
                    }
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A positive key is used as the hash, cast to int. For example, ID 42 gives 42. An
            // entity with ID 0, not yet keyed, uses the default reference-based hash.
            if (this.ID > 0)
                return (int)this.ID;

            return base.GetHashCode();
        }
    }
}
