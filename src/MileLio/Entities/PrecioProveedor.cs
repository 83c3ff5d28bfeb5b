/*
 * Holds one PrecioProveedor row: a Costo and a Fecha linked by foreign keys to a ProductoEmpresa,
 * a Proveedor, a Moneda and an optional SKUEmpresa, plus audit columns, three numeric and three
 * text Dato fields, and a RowVersion. Each scalar setter ignores an unchanged value, hands the old
 * value to the ObjectChangeTracker, stores the new one and calls OnPropertyChanged, which can move
 * the entity to Modified. Each navigation setter runs a Fixup method that keeps both sides of the
 * relationship and the matching foreign key in step. Each foreign-key setter drops a loaded
 * navigation whose key no longer matches. Deserialization callbacks hold off that fixup until the
 * whole graph is read, and then turn tracking on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps object identity during serialization, so the cycle between this entity and
    /// the related entities' collections that hold it can be written and read back. The KnownType
    /// entries let the serializer accept the four related types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(SKUEmpresa))]
    public class PrecioProveedor : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Exposes the key under a common name for code that works through the shared entity
        /// interfaces. GetHashCode reads it too.
        /// </summary>
        [DataMember]
        public long ID
        { 
            get {  
                return this.IDPrecioProveedor; 
            }
        }
    
        /// <summary>
        /// Names the key property as a string, for code that builds queries or lookups by property
        /// name without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        { 
            get { return "IDPrecioProveedor"; }
        }
        
        [DataMember]
        public string IDPropertyName
        { 
            get { return "IDPrecioProveedor"; }
        }
        
        /// <summary>
        /// True means the key is the single column IDPrecioProveedor. The instance member below
        /// gives the same answer.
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
    
        private long _iDPrecioProveedor;
        [DataMember]
        public long IDPrecioProveedor
        {
            get { return _iDPrecioProveedor; }
            // Unlike the other scalar setters, this one records no original value, because the key
            // is not meant to change on a tracked entity.
            set
            {
                if (_iDPrecioProveedor != value)
                {
                    // A new key is accepted while tracking is off or the entity is still Added. On
                    // an Unchanged, Modified or Deleted tracked entity, any change throws before
                    // the field is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPrecioProveedor' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPrecioProveedor = value;
                    OnPropertyChanged("IDPrecioProveedor");
                }
            }
        }
        private decimal _costo;
        [DataMember]
        public decimal Costo
        {
            get { return _costo; }
            set
            {
                // The tracker is given the old value before the field is overwritten. Swapping
                // these two lines would record the new value as the original.
                if (_costo != value)
                {
                    ChangeTracker.RecordOriginalValue("Costo", _costo);
                    _costo = value;
                    OnPropertyChanged("Costo");
                }
            }
        }
        private DateTime _fecha;
        [DataMember]
        public DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                if (_fecha != value)
                {
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private long _iDProductoEmpresa;
        [DataMember]
        public long IDProductoEmpresa
        {
            get { return _iDProductoEmpresa; }
            set
            {
                if (_iDProductoEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProductoEmpresa", _iDProductoEmpresa);
                    // While deserializing, the key and the navigation arrive separately in no
                    // fixed order, so the mismatch check is skipped to keep a navigation that has
                    // already been read.
                    if (!IsDeserializing)
                    {
                        // A loaded ProductoEmpresa with a different key is detached. Setting it to
                        // null runs FixupProductoEmpresa, which removes this entity from that
                        // object's PreciosProveedores.
                        if (ProductoEmpresa != null && ProductoEmpresa.IDProductoEmpresa != value)
                        {
                            ProductoEmpresa = null;
                        }
                    }
                    _iDProductoEmpresa = value;
                    OnPropertyChanged("IDProductoEmpresa");
                }
            }
        }
        private long _iDProveedor;
        [DataMember]
        public long IDProveedor
        {
            get { return _iDProveedor; }
            set
            {
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    if (!IsDeserializing)
                    {
                        if (Proveedor != null && Proveedor.IDProveedor != value)
                        {
                            Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }
        private Nullable<long> _iDSKUEmpresa;
        [DataMember]
        public Nullable<long> IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                // The comparison on Nullable<long> is lifted: null against null counts as equal,
                // and null against 5 counts as a change.
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    if (!IsDeserializing)
                    {
                        // Example: with SKUEmpresa loaded with ID 3 and the value 7 assigned,
                        // SKUEmpresa becomes null. FixupSKUEmpresa then sets IDSKUEmpresa to null
                        // through this same setter. Control then returns here, and the next line
                        // stores 7, so the final value is 7.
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
        private long _iDMoneda;
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
                        // Unlike FixupSKUEmpresa, FixupMoneda leaves IDMoneda alone when the
                        // navigation becomes null, so assigning 7 while a Moneda with ID 3 is
                        // loaded simply detaches it and stores 7.
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _usrCreacion;
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                // The audit columns UsrCreacion, FechaCreacion, UsrModificacion and
                // FechaModificacion are plain tracked values. Nothing in this class fills them in.
                if (_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private DateTime _fechaCreacion;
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
        private Nullable<long> _usrModificacion;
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
        private Nullable<DateTime> _fechaModificacion;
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
        private Nullable<double> _dato1;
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
        private Nullable<double> _dato2;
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
        private Nullable<double> _dato3;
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
        private string _dato4;
        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                // The string != operator compares contents, so assigning an equal string held in
                // another instance records nothing and raises no event.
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
        private string _dato6;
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
        private byte[] _rowVersion;
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference, so a new byte[] with the same bytes still
                // counts as a change and moves the entity to Modified.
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
    
        private Moneda _moneda;
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                // Navigations are compared by reference, not by Equals, so a different instance
                // with the same ID is still treated as a new related entity.
                if (!ReferenceEquals(_moneda, value))
                {
                    // The previous value is kept only when fixup will run. Under ManualPropertySet
                    // it is dropped, because the relationship is being rebuilt from outside.
                    var previousValue = ChangeTracker.ManualPropertySet ? null: _moneda;
                    _moneda = value;
                    // With ManualPropertySet on, only the field is assigned: no collection update,
                    // no foreign-key copy, no original value and no event.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private ProductoEmpresa _productoEmpresa;
        [DataMember]
        public ProductoEmpresa ProductoEmpresa
        {
            get { return _productoEmpresa; }
            set
            {
                if (!ReferenceEquals(_productoEmpresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null: _productoEmpresa;
                    _productoEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProductoEmpresa(previousValue);
                        OnNavigationPropertyChanged("ProductoEmpresa");
                    }
                }
            }
        }
        private Proveedor _proveedor;
        [DataMember]
        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null: _proveedor;
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null: _sKUEmpresa;
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        #region  INotifyPropertyChanged Members
    
        /// <summary>
        /// The state change comes before the event, so a handler already sees Modified. Added and
        /// Deleted are kept as they are, because an inserted or deleted row must stay one.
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
        /// Navigation changes only raise the event and leave the state alone. The state can still
        /// change when the fixup copies a new key into the foreign-key property.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference to attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first use and subscribed at once, so any setter can call
            // ChangeTracker without a null check.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler is moved from the old tracker to the new one, so a replaced tracker no
            // longer clears this entity's navigations. Null is accepted, and the getter then
            // creates a fresh tracker on the next read.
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
    
        /// <summary>
        /// When the tracker moves to Deleted, the navigations are cleared. Their fixups remove this
        /// entity from the related collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// The sender is ignored. Any Deleted transition reported to this handler marks this entity
        /// deleted through MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the two serialization callbacks below. The foreign-key setters and the
        /// Fixup methods read it to stay passive while data is being read.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Once the graph is complete, tracking is always turned on, whatever state it had before
        /// serialization.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment goes through its setter, so each of the four fixups runs in turn unless
        /// ManualPropertySet is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Moneda = null;
            ProductoEmpresa = null;
            Proveedor = null;
            SKUEmpresa = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps Moneda, its PreciosProveedoresSKU collection and IDMoneda consistent after the
        /// navigation changes, then updates the original-value record.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            // During deserialization the collections and keys come from the stream, so nothing is
            // changed here.
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks keep this entity from being removed twice or added twice when
            // the other side's collection has already been updated.
            if (previousValue != null && previousValue.PreciosProveedoresSKU.Contains(this))
            {
                previousValue.PreciosProveedoresSKU.Remove(this);
            }
            if (Moneda != null)
            {
                if (!Moneda.PreciosProveedoresSKU.Contains(this))
                {
                    Moneda.PreciosProveedoresSKU.Add(this);
                }
                // Copying the key goes through the IDMoneda setter, so a changed key is recorded
                // and can mark this entity Modified.
                IDMoneda = Moneda.IDMoneda;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the very object now assigned, the change has been
                // undone, so the entry is removed instead of keeping a no-op change. Example: A is
                // replaced by B and then by A again.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda))
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                // A related entity attached here starts tracking too, so later changes to it are
                // recorded.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps as FixupMoneda, for ProductoEmpresa, its PreciosProveedores collection and
        /// IDProductoEmpresa.
        /// </summary>
        private void FixupProductoEmpresa(ProductoEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.PreciosProveedores.Contains(this))
            {
                previousValue.PreciosProveedores.Remove(this);
            }
            if (ProductoEmpresa != null)
            {
                if (!ProductoEmpresa.PreciosProveedores.Contains(this))
                {
                    ProductoEmpresa.PreciosProveedores.Add(this);
                }
                IDProductoEmpresa = ProductoEmpresa.IDProductoEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoEmpresa")
                    && ReferenceEquals(ChangeTracker.OriginalValues["ProductoEmpresa"], ProductoEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("ProductoEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ProductoEmpresa", previousValue);
                }
                if (ProductoEmpresa != null && !ProductoEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    ProductoEmpresa.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps as FixupMoneda, for Proveedor, its PreciosProveedoresSKUs collection and
        /// IDProveedor.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.PreciosProveedoresSKUs.Contains(this))
            {
                previousValue.PreciosProveedoresSKUs.Remove(this);
            }
            if (Proveedor != null)
            {
                if (!Proveedor.PreciosProveedoresSKUs.Contains(this))
                {
                    Proveedor.PreciosProveedoresSKUs.Add(this);
                }
                IDProveedor = Proveedor.IDProveedor;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor))
                {
                    ChangeTracker.OriginalValues.Remove("Proveedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                }
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Proveedor.StartTracking();
                }
            }
        }
        /// <summary>
        /// The only optional relationship here: when the navigation becomes null, the nullable key
        /// is cleared as well, unless skipKeys is true. The navigation setter uses the default
        /// false.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.PreciosProveedores.Contains(this))
            {
                previousValue.PreciosProveedores.Remove(this);
            }
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.PreciosProveedores.Contains(this))
                {
                    SKUEmpresa.PreciosProveedores.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            else if (!skipKeys)
            {
                // This assignment re-enters the IDSKUEmpresa setter. SKUEmpresa is already null at
                // this point, so that setter does not recurse back into this method.
                IDSKUEmpresa = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }

        #endregion
    	/// <summary>
    	/// A positive ID is cast to int. For example, ID 42 gives 42. A new entity with ID 0 uses
    	/// the base object hash, so its hash changes once a key is assigned.
    	/// </summary>
    	public override int GetHashCode()
    	{
    		if(ID > 0) {
    			return (int)this.ID;
    		} else {
    			return base.GetHashCode ();
    		}
    	} 

        /// <summary>
        /// Returns null instead of a list of UniqueConstraint.
        /// </summary>
        public List<Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Throws InvalidPropertyValueException for the first rule that fails, in the order Costo,
        /// Proveedor, Moneda. A negative Costo passes, and only exactly 0 fails.
        /// </summary>
        public void Validate()
        {
            if (Costo == 0 )
            {
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Costo");
            }

            var __fecha_ = Fecha;

            // Either the key or a loaded navigation is enough. With IDProveedor 0 and a new
            // Proveedor attached, the check passes before the key is known.
            if (IDProveedor == 0 && Proveedor == null)
            {
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Proveedor");
            }

            // SKUEmpresa and ProductoEmpresa are not checked here.
            if (IDMoneda == 0 && Moneda == null)
            {
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Moneda");
            }
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual, while GetHashCode above is based on ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Shows the Costo formatted with the current culture's decimal rules.
        /// </summary>
        public override string ToString()
        {
            return this.Costo.ToString();
        }
    }
}
