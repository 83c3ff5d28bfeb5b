using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Representa la relación entre un producto de origen y un producto derivado
    /// </summary>
    [DataContract(IsReference = true), KnownType(typeof(Producto))]
    public class ProductoRelacionado : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Composite key entity: it has no single ID, so reading ID always throws. Callers must
        /// check HasOnePropertyID first, and it is false here.
        /// </summary>
        [IgnoreDataMember]
        public long ID
        {
            get { throw new ErrorDeProgramacionException("La entidad 'ProductoRelacionado' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); }
        }

        /// <summary>
        /// Static counterpart of HasOnePropertyID, so callers can learn the key shape without an
        /// instance.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return false; }
        }

        public bool HasOnePropertyID
        {
            get { return false; }
        }

        /// <summary>
        /// Like ID, this always throws, because no single property names the key.
        /// </summary>
        public string IDPropertyName
        {
            get { throw new ErrorDeProgramacionException("La entidad 'ProductoRelacionado' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); }
        }

        [DataMember]
        public long IDProductoOrigen
        {
            get { return _iDProductoOrigen; }
            set
            {
                // Setting the same value is a no-op, so state does not become Modified and no
                // event fires.
                if (_iDProductoOrigen != value)
                {
                    // Key values may only change while the entity is untracked or Added. Changing
                    // the key of a persisted row would point it at a different row.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDProductoOrigen' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // During deserialization the navigation property may arrive before or after
                    // the key, so it must not be cleared here.
                    if (!IsDeserializing)
                    {
                        // This drops a loaded ProductoOrigen whose IDProducto no longer matches
                        // the key, so the key and the reference cannot disagree.
                        if (ProductoOrigen != null && ProductoOrigen.IDProducto != value)
                        {
                            ProductoOrigen = null;
                        }
                    }
                    // No original value is recorded here, because key changes are only allowed
                    // before tracking or while Added.
                    _iDProductoOrigen = value;
                    OnPropertyChanged("IDProductoOrigen");
                }
            }
        }
        private long _iDProductoOrigen;

        /// <summary>
        /// The second half of the composite key. It follows the same rules as IDProductoOrigen.
        /// </summary>
        [DataMember]
        public long IDProductoDestino
        {
            get { return _iDProductoDestino; }
            set
            {
                if (_iDProductoDestino != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDProductoDestino' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        // This drops ProductoDestino when it no longer matches the new key.
                        if (ProductoDestino != null && ProductoDestino.IDProducto != value)
                        {
                            ProductoDestino = null;
                        }
                    }
                    _iDProductoDestino = value;
                    OnPropertyChanged("IDProductoDestino");
                }
            }
        }
        private long _iDProductoDestino;

        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    // The previous value is stored before it is overwritten, so the tracker can
                    // send the original value with the change set.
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
        private Nullable<System.DateTime> _fechaModificacion;

        /// <summary>
        /// This is the concurrency token. The comparison is by reference, so a new array with the
        /// same bytes still counts as a change.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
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
        private byte[] _rowVersion;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Producto ProductoOrigen
        {
            get { return _productoOrigen; }
            set
            {
                // Only a different instance triggers fixup. Assigning an equal but distinct
                // Producto still counts as a change.
                if (!ReferenceEquals(_productoOrigen, value))
                {
                    // ManualPropertySet lets the tracker restore references without validation or
                    // fixup.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it becomes an IsIndependent relationship and can be changed.
                        if (value != null && IDProductoOrigen != value.IDProducto)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    // When the property is set manually, no previous value is kept, so fixup never
                    // detaches from the old product.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _productoOrigen;
                    _productoOrigen = value;
                    // Fixup and the event are skipped during manual sets, so restoring state does
                    // not cascade into collections.
                    if ((ChangeTracker.ManualPropertySet == false))
                    {
                        FixupProductoOrigen(previousValue);
                        OnNavigationPropertyChanged("ProductoOrigen");
                    }
                }
            }
        }
        private Producto _productoOrigen;

        [DataMember]
        public Producto ProductoDestino
        {
            get { return _productoDestino; }
            set
            {
                if (!ReferenceEquals(_productoDestino, value))
                {
                    // Same identifying-relationship rule as ProductoOrigen, applied to the
                    // destination key.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        // This the dependent end of an identifying relationship, so the principal end cannot be changed if it is already set,
                        // otherwise it becomes an IsIndependent relationship and can be changed.
                        if (value != null && IDProductoDestino != value.IDProducto)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    // Under a manual set the old Producto is left out of fixup.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _productoDestino;
                    _productoDestino = value;
                    if ((ChangeTracker.ManualPropertySet == false))
                    {
                        FixupProductoDestino(previousValue);
                        OnNavigationPropertyChanged("ProductoDestino");
                    }
                }
            }
        }
        private Producto _productoDestino;
     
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
                // Added and Deleted take priority over Modified. Otherwise a new row could be sent
                // as an update, or a deleted row brought back.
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
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// A private backing event with explicit interface wiring keeps PropertyChanged off the
        /// public surface of the class.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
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
            // The tracker is created lazily, so it is never null when read. The state-change
            // handler is attached once, at creation.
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
                // Unhooking the old tracker first stops a replaced tracker from still clearing
                // this entity's navigation on delete.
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
        /// Handles the event that the object's state changes.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Navigation is cleared on the move to Deleted, so the entity leaves both products'
            // collections.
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
                // The dependent end follows its principal into the Deleted state.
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
            // While this is true, the key setters and the fixup methods skip all navigation
            // synchronization.
            IsDeserializing = true;
        }

        /// <summary>
        /// Sets the IsDeserializing property to false once the entity has completed deserializing.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after deserialization completes, so loading values is
            // not recorded as changes.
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
            // Each assignment goes through the setter, so fixup removes this entity from the old
            // product's collection.
            ProductoOrigen = null;
            ProductoDestino = null;
        }

        private void FixupProductoOrigen(Producto previousValue)
        {
            // Graphs being deserialized already carry consistent collections, so fixup here would
            // record spurious changes.
            if (IsDeserializing)
            {
                return;
            }

            // Contains is checked first so the inverse collection never gets duplicates, and
            // removing an absent item is avoided.
            if (previousValue != null && previousValue.ProductosRelacionadosOrigen.Contains(this))
            {
                previousValue.ProductosRelacionadosOrigen.Remove(this);
            }

            if (ProductoOrigen != null)
            {
                if (!ProductoOrigen.ProductosRelacionadosOrigen.Contains(this))
                {
                    ProductoOrigen.ProductosRelacionadosOrigen.Add(this);
                }
                // The key is synced from the principal. This re-enters the key setter, which is
                // harmless because the values match.
                IDProductoOrigen = ProductoOrigen.IDProducto;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original cancels the change rather
                // than stacking another original.
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoOrigen")
                    && (ProductoOrigen == ChangeTracker.OriginalValues["ProductoOrigen"]))
                {
                    ChangeTracker.OriginalValues.Remove("ProductoOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ProductoOrigen", previousValue);
                }
                // The principal joins tracking, so later edits to it are captured in the same
                // graph.
                if (ProductoOrigen != null && !ProductoOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    ProductoOrigen.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupProductoOrigen for the destination side and its
        /// ProductosRelacionadosDestino collection.
        /// </summary>
        private void FixupProductoDestino(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ProductosRelacionadosDestino.Contains(this))
            {
                previousValue.ProductosRelacionadosDestino.Remove(this);
            }

            if (ProductoDestino != null)
            {
                if (!ProductoDestino.ProductosRelacionadosDestino.Contains(this))
                {
                    ProductoDestino.ProductosRelacionadosDestino.Add(this);
                }
                IDProductoDestino = ProductoDestino.IDProducto;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoDestino")
                    && (ProductoDestino == ChangeTracker.OriginalValues["ProductoDestino"]))
                {
                    ChangeTracker.OriginalValues.Remove("ProductoDestino");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ProductoDestino", previousValue);
                }
                if (ProductoDestino != null && !ProductoDestino.ChangeTracker.ChangeTrackingEnabled)
                {
                    ProductoDestino.StartTracking();
                }
            }
        }
    
        #endregion
        /// <summary>
        /// Retrieves the hash code for the current instance of <see cref="ProductoRelacionado"/>
        /// </summary>
        public override int GetHashCode()
        {
            // Identity hash, which stays consistent with the reference check that Equals finally
            // applies.
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares all the values of the current instance with the specified type instance <see cref="ProductoRelacionado"/> and indicates if are equals
        /// </summary>
        /// <param name="o"></param>
        public override bool Equals(object o)
        {
            // The is-check also rejects null, which makes the null test below redundant.
            if (!(o is ISTEntity))
            {
                return false;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            // The product checks can only return false. Any true result still needs the same
            // instance.
            if (this.ProductoDestino != null && !this.ProductoDestino.Equals((o as ProductoRelacionado).ProductoDestino))
                return false;

            if (this.ProductoOrigen != null && !this.ProductoOrigen.Equals((o as ProductoRelacionado).ProductoOrigen))
                return false;

            return ReferenceEquals(this, o);
        }

        #region Validaciones

        /// <summary>
        /// Verifica que el estado de la entidad se encuentre apta para la
        /// persistencia en la base de datos
        /// </summary>
        void ISTEntity.Validate()
        {
            // Descripcion is normalized before checking, so a description of only whitespace fails
            // as empty.
            this.Descripcion = this.Descripcion.TrimOrEmpty();

            // A product is required either as a key value or as a reference. A key of 0 with no
            // reference means it was never set.
            if (this.IDProductoDestino == 0 && this.ProductoDestino == null)
                throw new InvalidPropertyValueException(this, "ProductoDestino");

            if (this.IDProductoOrigen == 0 && this.ProductoOrigen == null)
                throw new InvalidPropertyValueException(this, "ProductoOrigen");

            if (string.IsNullOrEmpty(this.Descripcion))
                throw new InvalidPropertyValueException(this, "Descripcion");

            // A product may not be related to itself. This compares only when both references are
            // loaded, not by raw IDs.
            if (this.ProductoOrigen != null && this.ProductoOrigen.Equals(this.ProductoDestino))
                throw new InvalidPropertyValueException(this, "ProductoDestino", this.ProductoDestino);            
        }

        /// <summary>
        /// Devuelve la lista de las propiedades que forman una llave única
        /// en la base de datos.
        /// NOTA: No incluye la llave primaria implícitamente
        /// </summary>
        /// <returns></returns>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            // The pair (origin, destination) must be unique. The expressions go through the
            // navigation properties, so those must be loaded.
            return new List<UniqueConstraint>
                {
                    new UniqueConstraint<ProductoRelacionado>(null, x => x.ProductoOrigen.IDProducto, x=>x.ProductoDestino.IDProducto)
                };
        }

        public override string ToString()
        {
            // The null-conditional calls leave a missing product as an empty string.
            return Descripcion     + ": " + ProductoOrigen?.ToString() + " --> " + ProductoDestino?.ToString();
        }

        #endregion
    }    
}
