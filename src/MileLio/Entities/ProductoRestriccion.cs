/*
 * Holds one restriction row: its own key, a required product id, optional branch and client ids,
 * audit columns and a row version, plus three navigation references that are kept in step with
 * those ids. Setting a navigation property runs its Fixup method, which moves this entity between
 * the related objects' collections and copies the related key into the matching id property. Each
 * id or audit setter hands the old value to the ObjectChangeTracker and marks the entity Modified
 * unless it is Added or Deleted. While the entity is being deserialized, the id setters and the
 * Fixup methods skip reference syncing, and tracking is switched on when deserialization ends.
 */
using MileLio.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Permite indicar una restricción para la venta de un producto en una sucursal/cliente específicos
    /// </summary>
    [DataContract(IsReference = true), KnownType(typeof(ClienteMayorista)), KnownType(typeof(Producto)), KnownType(typeof(Sucursal))]
    public class ProductoRestriccion : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Reads the same backing field as IDProdRestriccion, so it always matches the key as set
        /// through that property.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDProdRestriccion; }
        }
    
        /// <summary>
        /// Static and instance members return the same key property name, so callers can get the
        /// name with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDProdRestriccion"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDProdRestriccion"; }
        }

        /// <summary>
        /// Both report a single-property key; composite-key entities in this model return false
        /// here instead.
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
        public long IDProdRestriccion
        {
            get { return _iDProdRestriccion; }
            set
            {
                if (_iDProdRestriccion != value)
                {
                    // The key can change only while tracking is off or the entity is Added. For
                    // example, a tracked Unchanged entity with key 5 throws when set to 6, but
                    // setting it to 5 again never reaches this check, because the outer comparison
                    // filters out equal values.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDProdRestriccion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _iDProdRestriccion = value;
                    OnPropertyChanged("IDProdRestriccion");
                }
            }
        }
        private long _iDProdRestriccion;

    
        [DataMember]
        public long IDProducto
        {
            get { return _iDProducto; }
            set
            {
                if (_iDProducto != value)
                {
                    // Unlike the key, the product id may change on a tracked entity; the old value
                    // is recorded before it is overwritten.
                    ChangeTracker.RecordOriginalValue("IDProducto", _iDProducto);
                    // The reference check is skipped during deserialization, so restoring values
                    // from a stream does not clear a reference that has already been restored.
                    if (!IsDeserializing)
                    {
                        // Dropping a loaded product whose id no longer matches keeps the reference
                        // and the id from disagreeing; the null assignment runs FixupProducto,
                        // which removes this entity from the old product's Restricciones.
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

    
        [DataMember]
        public Nullable<long> IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
                        // Nullable comparison: setting IDSucursal to null while a branch is loaded
                        // also counts as a mismatch, so the branch reference is cleared.
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private Nullable<long> _iDSucursal;

        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        // Same rule as the branch: a null or different client id detaches the
                        // loaded ClienteMayorista.
                        if (ClienteMayorista != null && ClienteMayorista.IDCliente != value)
                        {
                            ClienteMayorista = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private Nullable<long> _iDCliente;

    
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    // The audit fields are ordinary tracked scalars: each real change records the
                    // old value and goes through OnPropertyChanged.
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
                // Byte arrays are compared by reference, so assigning a new array with identical
                // bytes still counts as a change and is recorded.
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
    	/// Navigation setters compare by reference. When ManualPropertySet is true only the field
    	/// is stored; no fixup, no original value and no event.
    	/// </summary>
    	[DataMember]
        public ClienteMayorista ClienteMayorista
        {
            get { return _clienteMayorista; }
            set
            {
                if (!ReferenceEquals(_clienteMayorista, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _clienteMayorista;
                    _clienteMayorista = value;
                    if ((ChangeTracker.ManualPropertySet == false))
                    {
                        FixupClienteMayorista(previousValue);
                        OnNavigationPropertyChanged("ClienteMayorista");
                    }
                }
            }
        }
        private ClienteMayorista _clienteMayorista;

    	/// <summary>
    	/// Producto is the only navigation whose key is non-nullable, so its fixup has no branch
    	/// that resets the id when the reference is cleared.
    	/// </summary>
    	[DataMember]
        public Producto Producto
        {
            get { return _producto; }
            set
            {
                if (!ReferenceEquals(_producto, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _producto;
                    _producto = value;
                    if ((ChangeTracker.ManualPropertySet == false))
                    {
                        FixupProducto(previousValue);
                        OnNavigationPropertyChanged("Producto");
                    }
                }
            }
        }
        private Producto _producto;

    	[DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
                    _sucursal = value;
                    if ((ChangeTracker.ManualPropertySet == false))
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Aplica cualquier tipo de cambio en la colección de la entidad
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Si el objeto no es nuevo, ni está marcado para ser eliminado, se actualiza
            // su estado a modificado.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                // Every state other than Added or Deleted becomes Modified; a new entity stays
                // Added and a deleted one stays Deleted.
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Raises the property change event for a specified navigation property. This method will <b>not</b> trigger change tracking.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Changes to navigation properties raise the event without touching the state. Any
            // state change comes from the id setter that the fixup calls.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit implementation: handlers can subscribe only through an INotifyPropertyChanged
        /// reference, and they are stored in the private event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion
        
        /// <summary>
        /// Optional ChangeTracker class that manages the state of the object and the state of the child collections.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and subscribed on first access, so every setter above
            // can use ChangeTracker without a null check.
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
                // Unsubscribing from the old tracker stops a replaced tracker from calling back
                // into this entity. Assigning null leaves the field empty, so the next read
                // creates a fresh tracker.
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
        /// Handles the event that the object's state changes.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Entering Deleted clears all three navigations. Through the fixups, this removes the
            // entity from the related collections and nulls IDCliente and IDSucursal, but leaves
            // IDProducto as it was.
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
                // Wired to a principal's state change, so deleting that principal also marks this
                // restriction deleted.
                this.MarkAsDeleted();
            }
        }
    
        #region Serialization

        /// <summary>
        /// Indicates if this entity is in the process of being deserialized.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the IsDeserializing property to true when the entity begins deserializing.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Sets the IsDeserializing property to false once the entity has completed deserializing.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // After deserialization, tracking is enabled whatever state it was in before, so later
            // edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
        #endregion
        #region Association Fixup

        /// <summary>
        /// Nulls out any exposed navigation properties that represent associations in which
        /// this entity is the unprincipled end (for example, this entity is the child in a one-to-many
        /// parent-child assocation). Any previous associations referenced by these properties
        /// will not know that this entity has changed. This method is intended to be called
        /// just before an entity is deleted; at this time, we can safely assume that the
        /// entity will not change again and we would like to avoid the overhead of tracking
        /// changes that will never matter again.
        /// </summary>
        /// <remarks>
        /// This method should be overridden by derived entities to clear their own navigation
        /// properties.
        /// </remarks>
        protected virtual void ClearNavigationProperties()
        {
            ClienteMayorista = null;
            Producto = null;
            Sucursal = null;
        }

        /// <summary>
        /// skipKeys lets a caller clear the reference without nulling IDCliente. The setter above
        /// calls this method without the argument, so there it is false.
        /// </summary>
        private void FixupClienteMayorista(ClienteMayorista previousValue, bool skipKeys=false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep this entity in each client's collection at most once, even
            // if the fixup is entered again for the same pair.
            if (previousValue != null && previousValue.ProductosRestricciones.Contains(this))
            {
                previousValue.ProductosRestricciones.Remove(this);
            }

            if (ClienteMayorista != null) 
            {
                if (!ClienteMayorista.ProductosRestricciones.Contains(this))
                {
                    ClienteMayorista.ProductosRestricciones.Add(this);
                }
                // Copying the key goes through the IDCliente setter, which records and marks the
                // change. Because the ids now match, that setter's clearing branch does not fire.
                IDCliente = ClienteMayorista.IDCliente;
            }
            else if (!skipKeys)
            {
                IDCliente = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares references to the stored object. Example: the original
                // client is A; setting B records A; setting A again finds A stored and removes the
                // entry, so no change remains.
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteMayorista")
                    && (ClienteMayorista == ChangeTracker.OriginalValues["ClienteMayorista"]))
                {
                    ChangeTracker.OriginalValues.Remove("ClienteMayorista");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ClienteMayorista", previousValue);
                }
                // A related entity attached while this one is tracked is started tracking too, so
                // its own changes are not missed.
                if (ClienteMayorista != null && !ClienteMayorista.ChangeTracker.ChangeTrackingEnabled)
                {
                    ClienteMayorista.StartTracking();
                }
            }
        }
    
        private void FixupProducto(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Restricciones.Contains(this))
            {
                previousValue.Restricciones.Remove(this);
            }

            if (Producto != null) 
            {
                if (!Producto.Restricciones.Contains(this))
                {
                    Producto.Restricciones.Add(this);
                }
                // Only set when a product is present; clearing Producto keeps the last IDProducto.
                IDProducto = Producto.IDProducto;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Producto")
                    && (Producto == ChangeTracker.OriginalValues["Producto"]))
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
        /// Mirrors the client fixup for the branch side, including the optional skipKeys that keeps
        /// IDSucursal when the reference is cleared.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.RestriccionesProductos.Contains(this))
            {
                previousValue.RestriccionesProductos.Remove(this);
            }

            if (Sucursal != null) 
            {
                if (!Sucursal.RestriccionesProductos.Contains(this))
                {
                    Sucursal.RestriccionesProductos.Add(this);
                }
                // Assigning through the IDSucursal setter keeps key and reference equal, so the
                // mismatch branch in that setter stays idle.
                IDSucursal = Sucursal.IDSucursal;
            }
            else if (!skipKeys)
            {
                IDSucursal = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same toggle-back rule as the client: returning to the originally recorded branch
                // object drops the stored original value.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (Sucursal == ChangeTracker.OriginalValues["Sucursal"]))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// Retrieves the hash code for the current instance of <see cref="ProductoRestriccion"/>
        /// </summary>
        /// <returns>A hash code for the current specified instance of type <see cref="ProductoRestriccion"/></returns>
        public override int GetHashCode()
        {
            // A positive key is used directly, narrowed to int. For example, ID 42 hashes to 42,
            // and in the default unchecked context 4294967297 keeps its low 32 bits and hashes to
            // 1.
            if (ID > 0)
                return (int)ID;

            // Entities with key zero or below use the default reference-based hash of the object.
            return base.GetHashCode();
        }
    }
}
