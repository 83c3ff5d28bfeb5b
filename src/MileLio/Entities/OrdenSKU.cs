/*
 * Defines the order-SKU entity as a self-tracking object serialized by data contract. Each non-key
 * scalar setter records the old value in the ObjectChangeTracker, and every scalar setter marks
 * the entity Modified unless it is Added or Deleted, then raises PropertyChanged. The Orden and
 * SKUEmpresa setters call fixup methods that keep the related object's child collection and the
 * matching foreign key in step and record the prior reference. Deserialization callbacks suspend
 * fixup while members are read and switch change tracking on afterwards.
 */
using System;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
using System.Runtime.Serialization;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    /// <summary>
    /// No documentation available for this entity.
    /// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(Orden))]
	[KnownType(typeof(SKUEmpresa))]
    public partial class OrdenSKU : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Fields
        /// <summary>
        /// Backing field for both IDOrdenSKU and the read-only ID.
        /// </summary>
        private long _iDOrdenSKU;
        /// <summary>
        /// Validate requires this value to be above zero.
        /// </summary>
        private double _cantidad;
        /// <summary>
        /// IDOrden and IDSKUEmpresa are foreign keys, and their setters drop a loaded navigation
        /// object whose own ID no longer matches.
        /// </summary>
        private long _iDOrden;
        private long _iDSKUEmpresa;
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
        /// <summary>
        /// The setter compares this array by reference, so assigning a new array with the same
        /// bytes still counts as a change.
        /// </summary>
        private byte[] _rowVersion;
        private decimal _precioUnitario;
        private Orden _orden;
        private SKUEmpresa _sKUEmpresa;
        /// <summary>
        /// Created on first access by the ChangeTracker getter, which also subscribes
        /// HandleObjectStateChanging.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        #endregion
	    #region Primitive Properties		
	    #region ID
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public long ID
        {
            // Reads the same field as IDOrdenSKU but has no setter, and GetHashCode relies on it.
            get { return _iDOrdenSKU; }
        }

	    #endregion	
		#region StaticIDPropertyName
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
	    public static string StaticIDPropertyName
	    {
	        // The static and instance name properties return the same string, the name of the
	        // single key property.
	        get { return "IDOrdenSKU"; }
	    }

	    #endregion	
		#region IDPropertyName
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
	    public string IDPropertyName
	    {
			get { return "IDOrdenSKU"; }
	    }

	    #endregion	
		#region StaticHasOnePropertyID
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
	    public static bool StaticHasOnePropertyID
	    {
	        // The key is made of one property, IDOrdenSKU, and the instance form below returns the
	        // same answer.
	        get { return true; }
	    }

	    #endregion	
		#region HasOnePropertyID
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
	    public bool HasOnePropertyID
	    {
			get { return true; }
	    }

	    #endregion	
		#region IDOrdenSKU
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public long IDOrdenSKU
        {
            // Any read of ChangeTracker, including the one in this setter, creates a tracker when
            // none exists yet.
            get { return _iDOrdenSKU; }
            set
            {
                if (_iDOrdenSKU != value)
                {
                    // A key change is refused while tracking is on, unless the state is Added.
                    // With tracking off, any value is accepted. Unlike the other scalar setters,
                    // no original value is recorded here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDOrdenSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDOrdenSKU = value;
                    OnPropertyChanged("IDOrdenSKU");
                }
            }
        }
	    #endregion	
		#region Cantidad
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                // Equal values return early, so assigning the current value neither records an
                // original value nor marks the entity Modified.
                if (_cantidad != value)
                {
                    // The original value is recorded before the field changes, so the tracker
                    // receives the pre-change value.
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }

	    #endregion	
		#region IDOrden
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public long IDOrden
        {
            get { return _iDOrden; }
            set
            {
                if (_iDOrden != value)
                {
                    ChangeTracker.RecordOriginalValue("IDOrden", _iDOrden);
                    // While IsDeserializing is true, this check is skipped and any Orden reference
                    // is kept as received.
                    if (!IsDeserializing)
                    {
                        // With Orden.IDOrden 5 and a new value of 7, Orden is cleared first. That
                        // runs FixupOrden, which removes this entity from the old order's SKUs.
                        // The key 7 is stored afterwards.
                        if (Orden != null && Orden.IDOrden != value)
                        {
                            Orden = null;
                        }
                    }
                    _iDOrden = value;
                    OnPropertyChanged("IDOrden");
                }
            }
        }

	    #endregion	
		#region IDSKUEmpresa
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    if (!IsDeserializing)
                    {
                        // Same rule as IDOrden. A mismatching SKUEmpresa is cleared, which removes
                        // this entity from its SKUsOrden before the new key is stored.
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

	    #endregion	
		#region UsrCreacion
	    /// <summary>
	    /// No documentation available for this property.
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

	    #endregion	
		#region FechaCreacion
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region UsrModificacion
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public long? UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // Nullable comparison: going from null to 3 counts as a change, and going from
                // null to null does not.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

	    #endregion	
		#region FechaModificacion
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region Dato1
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region Dato2
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region Dato3
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region Dato4
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                // Strings compare by value here, so assigning an equal string with a different
                // reference is ignored.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }

	    #endregion	
		#region Dato5
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region Dato6
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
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

	    #endregion	
		#region RowVersion
	    /// <summary>
	    /// No documentation available for this property.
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

	    #endregion	
		#region PrecioUnitario
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public decimal PrecioUnitario
        {
            get { return _precioUnitario; }
            set
            {
                // A decimal compares by numeric value, so 1.0m and 1.00m are treated as equal and
                // no change is recorded.
                if (_precioUnitario != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario);
                    _precioUnitario = value;
                    OnPropertyChanged("PrecioUnitario");
                }
            }
        }
	    #endregion
		#endregion
		#region Navigation Properties		
	    /// <summary>
	    /// No documentation available for this property.
	    /// </summary>
        [DataMember]
        public Orden Orden
        {
            get { return _orden; }
            set
            {
                // The comparison is by reference, so assigning a different Orden instance with the
                // same key still runs fixup.
                if (!ReferenceEquals(_orden, value))
                {
                    Orden previousValue = null;
                    // With ManualPropertySet on, the field is swapped without fixup or
                    // notification. The SKUs collections and IDOrden are left untouched.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _orden;
                    }
                    _orden = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, so listeners see the updated IDOrden
                        // and collections.
                        FixupOrden(previousValue);
                        OnNavigationPropertyChanged("Orden");
                    }
                }
            }
        }
        /// <summary>
        /// No documentation available for this property.
        /// </summary>
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                // Mirrors Orden, using SKUsOrden on the related object and IDSKUEmpresa as the
                // foreign key.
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


        #endregion
		#region ObjectState Management	    
        /// <summary>
        /// A scalar change moves an Unchanged or Modified entity to Modified. Added and Deleted
        /// states are kept, so a new or deleted entity is not turned into an update.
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
        /// The State is not touched here. A reference change marks the entity Modified only through
        /// the foreign-key assignment that fixup makes when the key differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The explicit interface implementation forwards subscriptions to the private event that
        /// both notification methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
        #region ChangeTracking
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazy creation subscribes the state handler once, so a deletion through this
                // tracker clears the navigation properties.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the previous tracker, so state changes on a tracker
                // no longer attached cannot clear this entity's references.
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

        // This method is called when the value of the ObjectState property of the ChangeTracker is changing. 
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Entering Deleted clears both references. Through fixup, this removes the entity from
            // Orden.SKUs and SKUEmpresa.SKUsOrden.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Meant to be subscribed to a related object's state changes. When that object becomes
        /// Deleted, this entity calls MarkAsDeleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
	    /// <summary>
	    /// True between OnDeserializingMethod and OnDeserializedMethod. The fixup methods and the
	    /// foreign-key setters skip their consistency work while it is set.
	    /// </summary>
	    protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after all members are read. If no tracker was
            // deserialized, reading ChangeTracker here creates one.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Assigning null through the public setters, rather than the fields, makes both fixups run
        /// and detach this entity from the related collections.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Orden = null;
            SKUEmpresa = null;
        }

        #endregion
        #region Association Fixup		
        private void FixupOrden(Orden previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The entity is detached from the old order first. The Contains check avoids removing
            // it twice when the collection side started the change.
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
    
            if (Orden != null)
            {
                // The Contains check prevents a duplicate entry when the order's collection
                // already holds this entity.
                if (!Orden.SKUs.Contains(this))
                {
                    Orden.SKUs.Add(this);
                }
                // Setting Orden with IDOrden 12 makes IDOrden 12, marked as a change if it
                // differed. Clearing Orden leaves IDOrden as it was.
                IDOrden = Orden.IDOrden;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {      
                // Going from A to B records A. Going back from B to A finds A stored, removes the
                // entry, and so leaves no recorded change for Orden.
                if (ChangeTracker.OriginalValues.ContainsKey("Orden") 
                    && ChangeTracker.OriginalValues["Orden"] == Orden)
                {
                    ChangeTracker.OriginalValues.Remove("Orden");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Orden", previousValue);
                }
                // A newly attached order that is not yet tracking is started, so its later changes
                // are tracked as well.
                if (Orden != null && !Orden.ChangeTracker.ChangeTrackingEnabled)
                {
                    Orden.StartTracking();
                }
            }
        }
    
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Same steps as FixupOrden, applied to SKUsOrden and IDSKUEmpresa.
            if (previousValue != null && previousValue.SKUsOrden.Contains(this))
            {
                previousValue.SKUsOrden.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.SKUsOrden.Contains(this))
                {
                    SKUEmpresa.SKUsOrden.Add(this);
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
                // Same as for Orden: an untracked SKUEmpresa starts tracking once it is attached
                // here.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
	    #endregion
		#region HashCode		
		public override int GetHashCode()
        {
            // A saved entity hashes by key, so ID 42 gives 42. The cast wraps large keys, so
            // 4294967297 gives 1. An entity with ID 0 uses the base hash, which changes once a key
            // is assigned.
            if (ID > 0)
                return (int)ID;

            return base.GetHashCode();
        }
        #endregion
    }
}
