/*
 * Defines a change-tracked data-contract entity that links a product to an image through a
 * two-part key, IDProducto and IDImagen, with an optional link to a category value. Non-key scalar
 * setters skip equal values; otherwise they pass the old value to the ChangeTracker and call
 * OnPropertyChanged, which also moves the state to Modified unless it is Added or Deleted.
 * Navigation setters call Fixup methods that keep the related object's back-collection and this
 * entity's foreign key in step. Key setters, in turn, drop a navigation reference whose key no
 * longer matches. While deserializing, all of that fixup is skipped, and tracking is switched on
 * afterwards; when the tracker reports a change to Deleted, the three navigation references are
 * cleared.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;

    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so the cycles between this
    /// entity and the back-collections of Imagen, Producto and ValorCategoria are written as
    /// references rather than repeated. The KnownType entries name the related types carried in
    /// that graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(ValorCategoria))]
    public class ProductoImagen: IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        /// <summary>
        /// Backing fields; every public setter compares against these first, so assigning an equal
        /// value records nothing and raises no event.
        /// </summary>
        private long _iDProducto;
        private long _iDImagen;
        private Nullable<int> _nroImagen;
        private Nullable<long> _iDCategoriaVariante;
        private long _usrCreacion;
        private System.DateTime _fechaCreacion;
        private Nullable<long> _usrModificacion;
        private Nullable<System.DateTime> _fechaModificacion;
        private byte[] _rowVersion;
        private Nullable<double> _dato1;
        private Nullable<double> _dato2;
        private Nullable<double> _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        /// <summary>
        /// Navigation references; outside deserialization the Fixup methods copy these objects'
        /// keys into _iDImagen and _iDProducto, and copy the category's key into
        /// _iDCategoriaVariante.
        /// </summary>
        private Imagen _imagen;
        private Producto _producto;
        private ValorCategoria _categoriaVariante;
    
        [IgnoreDataMember]
        public long ID
        {
            get
            {
                // The key has two parts, so there is no single ID to return; callers can test
                // HasOnePropertyID, which is false here, to avoid this throw.
                throw new MileLio.Commons.Exceptions.ErrorDeProgramacionException("La entidad 'ProductoImagen' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'");
            }
        }

        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get
            {
                return false;
            }
        }

        public bool HasOnePropertyID
        {
            get
            {
                return false;
            }
        }

        public string IDPropertyName
        {
            get
            {
                throw new MileLio.Commons.Exceptions.ErrorDeProgramacionException("La entidad 'ProductoImagen' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'");
            }
        }

        [DataMember]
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
                    // A key part may change only while tracking is off or the entity is still
                    // Added; any other tracked state throws. Unlike the non-key setters, no
                    // original value is recorded here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        // A loaded Producto whose own key differs from the new value is dropped,
                        // and the Producto setter's fixup removes this entity from that product's
                        // Imagenes. For example, with Producto.IDProducto 5, setting IDProducto to
                        // 8 clears Producto, while setting it to 5 keeps it.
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

        [DataMember]
        public long IDImagen
        {
            get
            {
                return _iDImagen;
            }
            set
            {
                if (_iDImagen != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDImagen' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDProducto: an Imagen whose IDImagen differs from the
                        // new value is detached, which removes this entity from its
                        // ProductoImagenes.
                        if (Imagen != null && Imagen.IDImagen != value)
                        {
                            Imagen = null;
                        }
                    }
                    _iDImagen = value;
                    OnPropertyChanged("IDImagen");
                }
            }
        }

        [DataMember]
        public Nullable<int> NroImagen
        {
            get
            {
                return _nroImagen;
            }
            set
            {
                // The old value is copied first so it can be both compared and handed to the
                // tracker; lifted nullable comparison treats null and null as equal, but null and
                // 0 as different.
                Nullable<int> _nroImagenOriginal = _nroImagen;
                if (_nroImagenOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("NroImagen", _nroImagenOriginal);
                    _nroImagen = value;
                    OnPropertyChanged("NroImagen");
                }
            }
        }

        [DataMember]
        public Nullable<long> IDCategoriaVariante
        {
            get
            {
                return _iDCategoriaVariante;
            }
            set
            {
                Nullable<long> _iDCategoriaVarianteOriginal = _iDCategoriaVariante;
                if (_iDCategoriaVarianteOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCategoriaVariante", _iDCategoriaVarianteOriginal);
                    if (!IsDeserializing)
                    {
                        // A category whose key differs from the new value is detached. Example:
                        // changing 5 to 8 while category 5 is loaded clears CategoriaVariante, and
                        // FixupCategoriaVariante sets the key to null through this same setter;
                        // this outer call then stores 8, so the final key is 8.
                        if (CategoriaVariante != null && CategoriaVariante.IDValorCategoria != value)
                        {
                            CategoriaVariante = null;
                        }
                    }
                    _iDCategoriaVariante = value;
                    OnPropertyChanged("IDCategoriaVariante");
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

        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                Nullable<long> _usrModificacionOriginal = _usrModificacion;
                if (_usrModificacionOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacionOriginal);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

        [DataMember]
        public Nullable<System.DateTime> FechaModificacion
        {
            get
            {
                return _fechaModificacion;
            }
            set
            {
                Nullable<System.DateTime> _fechaModificacionOriginal = _fechaModificacion;
                if (_fechaModificacionOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacionOriginal);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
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
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still records the old array and raises a change.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        [DataMember]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                Nullable<double> _dato1Original = _dato1;
                if (_dato1Original != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1Original);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }

        [DataMember]
        public Nullable<double> Dato2
        {
            get
            {
                return _dato2;
            }
            set
            {
                Nullable<double> _dato2Original = _dato2;
                if (_dato2Original != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2Original);
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }

        [DataMember]
        public Nullable<double> Dato3
        {
            get
            {
                return _dato3;
            }
            set
            {
                Nullable<double> _dato3Original = _dato3;
                if (_dato3Original != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3Original);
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
                // Strings compare by value with this operator, so assigning equal text counts as
                // no change.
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
        public Imagen Imagen
        {
            get
            {
                return _imagen;
            }
            set
            {
                if(!ReferenceEquals(_imagen, value))
                {
                    // IDImagen is part of this entity's key, so a tracked entity that is not Added
                    // cannot be pointed at an Imagen with a different IDImagen. Null, and an
                    // object with the same key, pass this check, as does any value while
                    // ManualPropertySet is on.
                    if((!ChangeTracker.ManualPropertySet) && (ChangeTracker.ChangeTrackingEnabled) && (ChangeTracker.State != ObjectState.Added) && (value != null) && (IDImagen != value.IDImagen))
                    {
                        // This EntityReference is the Principal End of an Identifying Relationship 
                        // and cannot have its principal key changed unless the related object is in the Added state.
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    Imagen _imagenOldValue = null;
                    // When ManualPropertySet is on, only the field is stored. Back-collections,
                    // the key and the original values are left alone, and no event is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _imagenOldValue = _imagen;
                    }
                    _imagen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is assigned, because FixupImagen reads the
                        // new value through the getter and uses the old value only to detach from
                        // it.
                        FixupImagen(_imagenOldValue);
                        OnNavigationPropertyChanged("Imagen");
                    }
                }
            }
        }

        [DataMember]
        public Producto Producto
        {
            get
            {
                return _producto;
            }
            set
            {
                if(!ReferenceEquals(_producto, value))
                {
                    // Same identifying guard as Imagen. For example, a tracked Modified entity
                    // with IDProducto 5 throws if given a Producto whose IDProducto is 9, but
                    // accepts one whose IDProducto is 5.
                    if((!ChangeTracker.ManualPropertySet) && (ChangeTracker.ChangeTrackingEnabled) && (ChangeTracker.State != ObjectState.Added) && (value != null) && (IDProducto != value.IDProducto))
                    {
                        // This EntityReference is the Principal End of an Identifying Relationship 
                        // and cannot have its principal key changed unless the related object is in the Added state.
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    Producto _productoOldValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _productoOldValue = _producto;
                    }
                    _producto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupProducto copies the product's key into IDProducto; for a tracked
                        // entity that is not Added, the guard above makes that copy an equal
                        // value, so the key setter's own throw is not reached.
                        FixupProducto(_productoOldValue);
                        OnNavigationPropertyChanged("Producto");
                    }
                }
            }
        }

        [DataMember]
        public ValorCategoria CategoriaVariante
        {
            get
            {
                return _categoriaVariante;
            }
            set
            {
                if(!ReferenceEquals(_categoriaVariante, value))
                {
                    // There is no key guard here because IDCategoriaVariante is not part of the
                    // key, so the category can be swapped in any state.
                    ValorCategoria _categoriaVarianteOldValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _categoriaVarianteOldValue = _categoriaVariante;
                    }
                    _categoriaVariante = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCategoriaVariante(_categoriaVarianteOldValue);
                        OnNavigationPropertyChanged("CategoriaVariante");
                    }
                }
            }
        }
    
    	protected virtual void OnPropertyChanged(String propertyName)
    	{
    	    // An Added entity stays Added and a Deleted one stays Deleted; any other state becomes
    	    // Modified on the first real change.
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
    	/// Navigation changes raise the event only and leave the object state as it is; their
    	/// bookkeeping is done by the Fixup methods.
    	/// </summary>
    	protected virtual void OnNavigationPropertyChanged(string propertyName)
    	{
    	    if (_propertyChanged != null)
    	    {
    	        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    	    }
    	}

    	/// <summary>
    	/// The event is exposed only through the INotifyPropertyChanged interface and stored in the
    	/// private _propertyChanged event below, which both raising methods call.
    	/// </summary>
    	event System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    	{
    	    add 
    	    { 
    		    _propertyChanged += value;
    	    }
    	    remove 
    	    { 
    		    _propertyChanged -= value;
    	    }
    	}
    	private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
    	private ObjectChangeTracker _changeTracker;
    	[DataMember]
    	public ObjectChangeTracker ChangeTracker
    	{
            get
            {
                // The tracker is created on first access and hooked to HandleObjectStateChanging,
                // so even an entity that was never given a tracker reacts when its tracker reports
                // Deleted.
                if(_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            	return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the new one, so only the attached
                // tracker's state changes reach this entity. After a null assignment, the next
                // read creates a fresh tracker.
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
            // Only a change to Deleted matters; clearing goes through the navigation setters, so
            // fixup removes this entity from the related objects' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    		/// <summary>
    		/// Has the shape of an ObjectStateChanging handler; when the event's new state is
    		/// Deleted, it marks this entity deleted too, whatever the sender is.
    		/// </summary>
    		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    		{
    			if (e.NewState == ObjectState.Deleted)
    			{
                    this.MarkAsDeleted();
    			}
    		}
    	/// <summary>
    	/// True only between the serializer's OnDeserializing and OnDeserialized callbacks. While
    	/// it is set, key setters keep any loaded navigation reference and every Fixup method
    	/// returns at once, so the graph is rebuilt exactly as it was serialized.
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
    	    IsDeserializing = false;
                // Tracking is switched on once the object has been read, so changes made after
                // deserialization are tracked.
                ChangeTracker.ChangeTrackingEnabled = true;
    	}

        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter and fixup. The identifying guards do not
            // fire because the new value is null. Clearing CategoriaVariante also nulls
            // IDCategoriaVariante, while IDImagen and IDProducto keep their values.
            this.Imagen = null;
            this.Producto = null;
            CategoriaVariante = null;
        }

        private void FixupImagen(Imagen previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks avoid removing an entry that is absent and adding one that is
            // already present, so this entity appears at most once in each ProductoImagenes.
            if (previousValue != null && previousValue.ProductoImagenes.Contains(this))
            {
                previousValue.ProductoImagenes.Remove(this);
            }

            if (Imagen != null)
            {
                if (!Imagen.ProductoImagenes.Contains(this))
                {
                    Imagen.ProductoImagenes.Add(this);
                }
                // Copying the key goes through the IDImagen setter; its detach check compares
                // against this same Imagen, so the reference survives.
                IDImagen = Imagen.IDImagen;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: an entity loaded with Imagen A is set to B, so A is recorded as the
                // original. Setting it back to A finds the stored A equal to the current value and
                // removes the entry, leaving no pending relationship change.
                if (ChangeTracker.OriginalValues.ContainsKey("Imagen") 
                    && (ChangeTracker.OriginalValues["Imagen"] == Imagen))
                {
                    // Original dependent is now back to current state
                    ChangeTracker.OriginalValues.Remove("Imagen");
                }
                else
                {
                    // Changed dependent. Needs to be added to the graph.
                    ChangeTracker.RecordOriginalValue("Imagen", previousValue);
                }
                // StartTracking is called only on the newly referenced Imagen, and only when its
                // tracking is off; the previous Imagen's tracking is left as it was.
                if (Imagen != null && !Imagen.ChangeTracker.ChangeTrackingEnabled)
                {
                    Imagen.StartTracking();
                }
            }
        }
        /// <summary>
        /// Follows the same steps as FixupImagen against Producto.Imagenes and IDProducto. Setting
        /// Producto to null leaves IDProducto unchanged, since there is no branch that resets it.
        /// </summary>
        private void FixupProducto(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Imagenes.Contains(this))
            {
                previousValue.Imagenes.Remove(this);
            }

            if (Producto != null)
            {
                if (!Producto.Imagenes.Contains(this))
                {
                    Producto.Imagenes.Add(this);
                }
                IDProducto = Producto.IDProducto;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Producto") 
                    && (ChangeTracker.OriginalValues["Producto"] == Producto))
                {
                    // Original dependent is now back to current state
                    ChangeTracker.OriginalValues.Remove("Producto");
                }
                else
                {
                    // Changed dependent. Needs to be added to the graph.
                    ChangeTracker.RecordOriginalValue("Producto", previousValue);
                }
                if (Producto != null && !Producto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Producto.StartTracking();
                }
            }
        }
        /// <summary>
        /// skipKeys affects only the null case: with the default false, losing the category sets
        /// IDCategoriaVariante to null, while true keeps the old key.
        /// </summary>
        private void FixupCategoriaVariante(ValorCategoria previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Producto_Imagen.Contains(this))
            {
                previousValue.Producto_Imagen.Remove(this);
            }

            if (CategoriaVariante != null)
            {
                if (!CategoriaVariante.Producto_Imagen.Contains(this))
                {
                    CategoriaVariante.Producto_Imagen.Add(this);
                }

                // Example: assigning a ValorCategoria whose IDValorCategoria is 12 adds this
                // entity to its Producto_Imagen and sets IDCategoriaVariante to 12 through the
                // setter, which records the previous key as the original.
                IDCategoriaVariante = CategoriaVariante.IDValorCategoria;
            }
            else if (!skipKeys)
            {
                IDCategoriaVariante = default(Nullable<long>);
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CategoriaVariante") 
                    && (ChangeTracker.OriginalValues["CategoriaVariante"] == CategoriaVariante))
                {
                    // Original dependent is now back to current state
                    ChangeTracker.OriginalValues.Remove("CategoriaVariante");
                }
                else
                {
                    // Changed dependent. Needs to be added to the graph.
                    ChangeTracker.RecordOriginalValue("CategoriaVariante", previousValue);
                }
                if (CategoriaVariante != null && !CategoriaVariante.ChangeTracker.ChangeTrackingEnabled)
                {
                    CategoriaVariante.StartTracking();
                }
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	
        public ProductoImagen()
	    {
		// This assignment goes through the setter, so the lazy ChangeTracker getter creates the
		// tracker here.
		this.NroImagen = 0;	    
	    }
        
        public ProductoImagen(long idProducto, long idImagen)
	    {
		this.NroImagen = 0;	    
		// No Producto or Imagen is loaded yet, so the key setters' detach checks do nothing; only
		// their tracking-state guard applies.
		this.IDProducto = idProducto;
		this.IDImagen = idImagen;
	    }
	

		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			// A single unique constraint spans the Producto and Imagen references, so the
			// product-image pair is what must be unique.
			var ukProperties = new UniqueConstraint<ProductoImagen>(null, x => x.Producto, x => x.Imagen);
			return new List<UniqueConstraint> { ukProperties };
		}

			public void Validate()
			{
				// A relationship counts as present when either its key is non-zero or its object
				// is set, so a new pair whose related objects still have key 0 passes. Imagen is
				// checked first, so when both are missing the Imagen error is thrown.
				if (this.IDImagen == 0 && this.Imagen == null)
					throw new InvalidPropertyValueException(this, nameof(this.Imagen));
				if (this.IDProducto == 0 && this.Producto == null)
					throw new InvalidPropertyValueException(this, nameof(this.Producto));
			}

        public override bool Equals(object o2)
        {
            if (o2 == null)
            {
                return false;
            }
    
            // This test also accepts subclasses of ProductoImagen.
            if (!(o2 is ProductoImagen))
            {
                return false;
            }
    
            if (ReferenceEquals(this, o2))
            {
                return true;
            }
    
            ProductoImagen other = o2 as ProductoImagen;
    
            // Two instances that are not the same reference are compared by their key parts.
            // The other instance is equal only if both IDProducto and IDImagen are the same.
    
            // If either key part is zero, equality falls back to reference
            // identity, so such instances are equal only to themselves.
            if (this.IDProducto == 0 || this.IDImagen == 0)
            {
                return ReferenceEquals(this, o2);
            }
            else
            {
                // Only this instance's keys are tested for zero; if the other instance has a zero
                // key, it simply fails to match non-zero ones. Example: (5, 7) equals a separate
                // instance with (5, 7), but not one with (5, 8).
                return this.IDProducto == other.IDProducto && this.IDImagen == other.IDImagen;
            }
        }
    
        public override string ToString()
        {
            // With IDProducto 5 and IDImagen 7 this returns Producto: 5 Imagen: 7. with the
            // trailing period included.
            return $"Producto: {IDProducto} Imagen: {IDImagen}.";
        }
    }
}
