/*
 * Defines SKU, a product variant entity that tracks its own changes. Scalar setters record the old
 * value in an ObjectChangeTracker and mark the entity Modified. Navigation setters run fixup
 * methods that keep the other end of each association and the matching key field in step.
 * Collection properties are created on first read and hooked to fixup handlers that run on every
 * CollectionChanged. A flag set during deserialization stops all fixups until the object graph is
 * complete, and tracking is then switched on. On top of this sit display names built from category
 * values and size, value-based equality for unsaved SKUs, validation, and lookups for category
 * values and per-company records.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using System.ComponentModel;
using MileLio.Commons.Utils;
using System.Collections;
using System.Collections.Specialized;


namespace MileLio.Entities
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Talle))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(ValorCategoria))]
    [KnownType(typeof(Temporada))]
    public class SKU: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias over the same field as IDSKU, so it always equals IDSKU; GetHashCode and
        /// Equals key on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get
            { 
                return _iDSKU; 
            }
        }
    
        /// <summary>
        /// Name of the key property as a string, shared by every instance; it matches the IDSKU
        /// property below.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get
            { 
                return "IDSKU"; 
            }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get
            { 
                return "IDSKU"; 
            }
        }
    
        /// <summary>
        /// True because the key is the single column IDSKU rather than a composite.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get
            { 
                return true; 
            }
        }
    
        [DataMember]
        public bool HasOnePropertyID
        {
            get
            { 
                return true; 
            }
        }
    
        private long _iDSKU;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public long IDSKU
        {
            get
            {
                return _iDSKU;
            }
            // The key may be set freely while tracking is off or the entity is still Added; any
            // other change throws. Unlike the other scalars, no original value is recorded for the
            // key.
            set
            {
                if (_iDSKU != value)
                {
                    // Example: a SKU loaded as Unchanged with tracking on and IDSKU 12 throws when
                    // set to 13, but a new Added SKU can take any key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDSKU = value;
                    OnPropertyChanged("IDSKU");
                }
            }
        }
        private bool _contabilizaStock;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public bool ContabilizaStock
        {
            get
            {
                return _contabilizaStock;
            }
            // Every scalar setter follows this pattern: skip when unchanged, record the old value,
            // assign, then raise the change, which also moves the state to Modified.
            set
            {
                if (_contabilizaStock != value)
                {
                    ChangeTracker.RecordOriginalValue("ContabilizaStock", _contabilizaStock);
                    _contabilizaStock = value;
                    OnPropertyChanged("ContabilizaStock");
                }
            }
        }
        private Nullable<long> _iDTalle;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<long> IDTalle
        {
            get
            {
                return _iDTalle;
            }
            // Setting the foreign key to a value that disagrees with the loaded Talle drops that
            // navigation first, so key and reference never point at different rows.
            set
            {
                if (_iDTalle != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTalle", _iDTalle);
                    // While deserializing, the reference may not be attached yet, so the mismatch
                    // check is skipped to avoid clearing it.
                    if (!IsDeserializing)
                    {
                        // Example: Talle has IDTalle 5 and the key is set to 7. Talle = null runs
                        // FixupTalle, which sets IDTalle to null through this setter, raising an
                        // extra change. This outer call then overwrites the field with 7.
                        if (Talle != null && Talle.IDTalle != value)
                        {
                            Talle = null;
                        }
                    }
                    _iDTalle = value;
                    OnPropertyChanged("IDTalle");
                }
            }
        }
        private long _iDProducto;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public long IDProducto
        {
            get
            {
                return _iDProducto;
            }
            // Same pattern as IDTalle, but FixupProducto never writes a null key back, so clearing
            // Producto leaves this key unchanged.
            set
            {
                if (_iDProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProducto", _iDProducto);
                    if (!IsDeserializing)
                    {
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
        /// <summary>
        /// UsrCreacion, FechaCreacion, UsrModificacion and FechaModificacion hold audit data; these
        /// setters only track and notify and fill no values themselves.
        /// </summary>
        private long _usrCreacion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
        private DateTime _fechaCreacion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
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
        private Nullable<long> _usrModificacion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<long> UsrModificacion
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
        private Nullable<DateTime> _fechaModificacion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<System.DateTime> FechaModificacion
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
        /// <summary>
        /// Dato1 to Dato6 are untyped extra fields with no rules of their own.
        /// </summary>
        private Nullable<double> _dato1;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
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
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<double> Dato2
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
        private Nullable<double> _dato3;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<double> Dato3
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
        private string _dato4;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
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
        private string _dato5;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
        private string _dato6;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
        private byte[] _rowVersion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            // byte[] uses reference comparison, so a new array with the same bytes still counts as
            // a change and is recorded.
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
        /// <summary>
        /// Borrado is a plain tracked flag; nothing in this class filters on it.
        /// </summary>
        private bool _borrado;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
            set
            {
                if (_borrado != value)
                {
                    ChangeTracker.RecordOriginalValue("Borrado", _borrado);
                    _borrado = value;
                    OnPropertyChanged("Borrado");
                }
            }
        }
        private Nullable<long> _iDTemporada;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<long> IDTemporada
        {
            get
            {
                return _iDTemporada;
            }
            // Same pattern as IDTalle: a mismatching loaded Temporada is dropped, and its fixup
            // briefly sets this key to null before the final value is stored.
            set
            {
                if (_iDTemporada != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTemporada", _iDTemporada);
                    if (!IsDeserializing)
                    {
                        if (Temporada != null && Temporada.IDTemporada != value)
                        {
                            Temporada = null;
                        }
                    }
                    _iDTemporada = value;
                    OnPropertyChanged("IDTemporada");
                }
            }
        }
        private string _comentarios;
        [DataMemberAttribute()]
        public string Comentarios
        {
            get
            {
                return _comentarios;
            }
            set
            {
                if (_comentarios != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
                    _comentarios = value;
                    OnPropertyChanged("Comentarios");
                }
            }
        }

        #endregion


        #region Navigation Properties
    
        [DataMember]
        public Producto Producto
        {
            get
            {
                return _producto;
            }
            // When ManualPropertySet is on, only the field is assigned: no previous value is kept,
            // no fixup runs and no event is raised.
            set
            {
                if (!ReferenceEquals(_producto, value))
                {
                    Producto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _producto;
                    }
                    // The field must be assigned before FixupProducto, because the fixup reads the
                    // new value through the Producto property.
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
    
    	[DataMember]
    	public TrackableCollection<SKUEmpresa> SKUsEmpresa
    	{
    	    // Created on first read, so this getter never returns null. The CollectionChanged hook
    	    // is what makes Add and Remove run FixupSKUsEmpresa.
    	    get
    	    {
    	        if (_sKUsEmpresa == null)
    	        {
    	            _sKUsEmpresa = new TrackableCollection<SKUEmpresa>();
    	            _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
    	        }
    	        return _sKUsEmpresa;
    	    }
    	    // Swapping the whole collection is only allowed with tracking off or under
    	    // ManualPropertySet; otherwise it throws.
    	    set
    	    {
    	        if (!ReferenceEquals(_sKUsEmpresa, value))
    	        {
    	            if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
    	            {
    	                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
    	            }
    	            // Handlers move from the old collection to the new one, including each item's
    	            // cascade-delete subscription to this SKU's tracker. Replacing the collection
    	            // therefore does not run FixupSKUsEmpresa for its items.
    	            if (_sKUsEmpresa != null)
    	            {
    	                _sKUsEmpresa.CollectionChanged -= FixupSKUsEmpresa;
    	                foreach (var item in _sKUsEmpresa)
    	                {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    	                }
    	            }
    	            _sKUsEmpresa = value;
    	            if (_sKUsEmpresa != null)
    	            {
    	                _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
    	                foreach (var item in _sKUsEmpresa)
    	                {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    	                }
    	            }
    	            if (!ChangeTracker.ManualPropertySet)
    	            {
    	                OnNavigationPropertyChanged("SKUsEmpresa");
    	            }
    	        }
    	    }
    	}
    	private TrackableCollection<SKUEmpresa> _sKUsEmpresa;
    
        [DataMember]
        public Talle Talle
        {
            get
            {
                return _talle;
            }
            // Same flow as Producto: with ManualPropertySet on, only the field changes, with no
            // fixup or event.
            set
            {
                if (!ReferenceEquals(_talle, value))
                {
                    Talle previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _talle;
                    }
                    _talle = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTalle(previousValue);
                        OnNavigationPropertyChanged("Talle");
                    }
                }
            }
        }
        private Talle _talle;
    
    	[DataMember]
    	public TrackableCollection<Imagen> Imagenes
    	{
    	    // Created on first read and hooked to FixupImagenes, so Imagenes is never null when
    	    // read.
    	    get
    	    {
    	        if (_imagenes == null)
    	        {
    	            _imagenes = new TrackableCollection<Imagen>();
    	            _imagenes.CollectionChanged += FixupImagenes;
    	        }
    	        return _imagenes;
    	    }
    	    // Unlike SKUsEmpresa, images hold no cascade-delete subscription, so only the
    	    // CollectionChanged hook is moved.
    	    set
    	    {
    	        if (!ReferenceEquals(_imagenes, value))
    	        {
    	            if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
    	            {
    	                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
    	            }
    	            if (_imagenes != null)
    	            {
    	                _imagenes.CollectionChanged -= FixupImagenes;
    	            }
    	            _imagenes = value;
    	            if (_imagenes != null)
    	            {
    	                _imagenes.CollectionChanged += FixupImagenes;
    	            }
    	            if (!ChangeTracker.ManualPropertySet)
    	            {
    	                OnNavigationPropertyChanged("Imagenes");
    	            }
    	        }
    	    }
    	}
    	private TrackableCollection<Imagen> _imagenes;
    
    	[DataMember]
    	public TrackableCollection<ValorCategoria> Valores
    	{
    	    // Created on first read and hooked to FixupValores. Nombre, Equals and the category
    	    // lookups all depend on it never being null.
    	    get
    	    {
    	        if (_valores == null)
    	        {
    	            _valores = new TrackableCollection<ValorCategoria>();
    	            _valores.CollectionChanged += FixupValores;
    	        }
    	        return _valores;
    	    }
    	    // The setter has the same tracking rule as the other collections: it throws when
    	    // tracking is on unless ManualPropertySet is set.
    	    set
    	    {
    	        if (!ReferenceEquals(_valores, value))
    	        {
    	            if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
    	            {
    	                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
    	            }
    	            if (_valores != null)
    	            {
    	                _valores.CollectionChanged -= FixupValores;
    	            }
    	            _valores = value;
    	            if (_valores != null)
    	            {
    	                _valores.CollectionChanged += FixupValores;
    	            }
    	            if (!ChangeTracker.ManualPropertySet)
    	            {
    	                OnNavigationPropertyChanged("Valores");
    	            }
    	        }
    	    }
    	}
    	private TrackableCollection<ValorCategoria> _valores;
    
        [DataMember]
        public Temporada Temporada
        {
            get
            {
                return _temporada;
            }
            // Same flow as Producto and Talle, with FixupTemporada keeping IDTemporada in step.
            set
            {
                if (!ReferenceEquals(_temporada, value))
                {
                    Temporada previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _temporada;
                    }
                    _temporada = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTemporada(previousValue);
                        OnNavigationPropertyChanged("Temporada");
                    }
                }
            }
        }
        private Temporada _temporada;

        #endregion

        #region ChangeTracking
        /// <summary>
        /// Added and Deleted states are kept so that a change to a new or deleted entity does not
        /// turn it into an update. Unchanged or Modified becomes Modified.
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
        /// Navigation changes only notify listeners; the state change comes from the fixup and the
        /// key setters it calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
 		/// <summary>
 		/// Not serialized, so listeners do not travel with the entity and must subscribe again
 		/// after deserialization.
 		/// </summary>
 		[field: NonSerialized()]
    	private event PropertyChangedEventHandler _propertyChanged;
    	/// <summary>
    	/// The event is only reachable through the INotifyPropertyChanged interface; the private
    	/// field is what the raise methods call.
    	/// </summary>
    	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
    
    	private ObjectChangeTracker _changeTracker;
    	[DataMember]
    	public ObjectChangeTracker ChangeTracker
    	{
    	    // Created on first read, so property setters can always call ChangeTracker. Each
    	    // tracker, created or assigned, is hooked to HandleObjectStateChanging.
    	    get
    	    {
    	        if (_changeTracker == null)
    	        {
    	            _changeTracker = new ObjectChangeTracker();
    	            _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
    	        }
    	        return _changeTracker;
    	    }
    	    // The handler is moved from the old tracker to the new one, so only the current
    	    // tracker's state changes reach this SKU.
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
           	// Moving to Deleted detaches the SKU from all related objects through
           	// ClearNavigationProperties.
           	if (e.NewState == ObjectState.Deleted)
        	{
                ClearNavigationProperties();
    		}
        }
        
    	// This entity type is the dependent end in at least one association that performs cascade deletes.
    	// This event handler will process notifications that occur when the principal end is deleted.
    	internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    	{
    	    // Only a change to Deleted cascades; other state changes of the object whose tracker
    	    // raised the event are ignored.
    	    if(e.NewState == ObjectState.Deleted)
    	    {
    	        this.MarkAsDeleted();
    	    }
    	}

    	/// <summary>
    	/// True only between the OnDeserializing and OnDeserialized callbacks. Every fixup method
    	/// returns early while it is set.
    	/// </summary>
    	protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on only after the whole graph is rebuilt, so loading values is not
        /// recorded as edits.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
		    ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each step goes through a setter or Clear, so the fixups remove this SKU from the other
        /// ends. Clearing Talle and Temporada also nulls their keys, while IDProducto is kept.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Producto = null;
            SKUsEmpresa.Clear();
            Talle = null;
            Imagenes.Clear();
            Valores.Clear();
            Temporada = null;
        }

        #endregion

       

        #region Association Fixup
    
        /// <summary>
        /// Runs after the Producto field is assigned. It moves this SKU from the old product's SKUs
        /// to the new one's and copies the new product's key into IDProducto.
        /// </summary>
        private void FixupProducto(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks stop the two sides from adding or removing each other again,
            // which could otherwise loop back through the other end's own fixup.
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
            
            if (Producto != null)
            {
                if (!Producto.SKUs.Contains(this))
                {
                    Producto.SKUs.Add(this);
                }
                // The key is copied only when it differs, so a matching key raises no extra
                // change.
                if (IDProducto != Producto.IDProducto)
                {
                    IDProducto = Producto.IDProducto;
                }
            }
            // Undo bookkeeping: if the stored original equals the new value, the change has been
            // reverted and the entry is dropped; otherwise the previous value is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: product A is replaced by B, so A is recorded. B is then replaced by A,
                // the stored original equals the current value, and the entry is removed.
                if (ChangeTracker.OriginalValues.ContainsKey("Producto")
                    && (ChangeTracker.OriginalValues["Producto"] == Producto))
                {
                    ChangeTracker.OriginalValues.Remove("Producto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Producto", previousValue);
                }
                // A newly attached product that is not tracked yet starts tracking, so related
                // edits are recorded on both sides.
                if (Producto != null && !Producto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Producto.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// skipKeys lets a caller clear the reference without nulling IDTalle; the Talle setter
        /// never passes it, so clearing Talle there always nulls the key.
        /// </summary>
        private void FixupTalle(Talle previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
            
            if (Talle != null)
            {
                if (!Talle.SKUs.Contains(this))
                {
                    Talle.SKUs.Add(this);
                }
                if (IDTalle != Talle.IDTalle)
                {
                    IDTalle = Talle.IDTalle;
                }
            }
            else if (!skipKeys)
            {
                IDTalle = null;
            }
            // Same original-value bookkeeping as in FixupProducto, keyed on "Talle".
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Talle")
                    && (ChangeTracker.OriginalValues["Talle"] == Talle))
                {
                    ChangeTracker.OriginalValues.Remove("Talle");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Talle", previousValue);
                }
                if (Talle != null && !Talle.ChangeTracker.ChangeTrackingEnabled)
                {
                    Talle.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupTalle for Temporada: update both ends' collections, sync or null
        /// IDTemporada, then record originals.
        /// </summary>
        private void FixupTemporada(Temporada previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
            
            if (Temporada != null)
            {
                if (!Temporada.SKUs.Contains(this))
                {
                    Temporada.SKUs.Add(this);
                }
                if (IDTemporada != Temporada.IDTemporada)
                {
                    IDTemporada = Temporada.IDTemporada;
                }
            }
            else if (!skipKeys)
            {
                IDTemporada = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Temporada")
                    && (ChangeTracker.OriginalValues["Temporada"] == Temporada))
                {
                    ChangeTracker.OriginalValues.Remove("Temporada");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Temporada", previousValue);
                }
                if (Temporada != null && !Temporada.ChangeTracker.ChangeTrackingEnabled)
                {
                    Temporada.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Runs for each Add or Remove on SKUsEmpresa. Added items get their SKU set to this one
        /// and subscribe to this SKU's tracker for cascade deletes; removed items lose both.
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
                    // Setting item.SKU makes the child's own fixup see this SKU on its side of the
                    // link.
                    item.SKU = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUsEmpresa", item);
                    }
                    // The subscription happens even when tracking is off, so deleting this SKU
                    // later reaches its SKUEmpresa items through HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (SKUEmpresa item in e.OldItems)
                {
                    // Removed items are detached only if they still point at this SKU, so an item
                    // already moved to another SKU keeps its new parent.
                    if (ReferenceEquals(item.SKU, this))
                    {
                        item.SKU = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUsEmpresa", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        /// <summary>
        /// Images link many-to-many: adding or removing here mirrors the change in the image's own
        /// SKUs collection, guarded by Contains so neither side repeats it.
        /// </summary>
        private void FixupImagenes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
           
            if (e.NewItems != null)
            {
                foreach (Imagen item in e.NewItems)
                {
                    if (!item.SKUs.Contains(this))
                    {
                        item.SKUs.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Imagenes", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Imagen item in e.OldItems)
                {
                    if (item.SKUs.Contains(this))
                    {
                        item.SKUs.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Imagenes", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Category values also link many-to-many, with the same mirroring and recording as
        /// FixupImagenes under the "Valores" key.
        /// </summary>
        private void FixupValores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
           
            if (e.NewItems != null)
            {
                foreach (ValorCategoria item in e.NewItems)
                {
                    if (!item.SKUs.Contains(this))
                    {
                        item.SKUs.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Valores", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (ValorCategoria item in e.OldItems)
                {
                    if (item.SKUs.Contains(this))
                    {
                        item.SKUs.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Valores", item);
                    }
                }
            }
        }

        #endregion

        #region Overrided Methods

        /// <summary>
        /// A saved SKU hashes by its key, cast to int; the unchecked cast keeps only the low 32
        /// bits of larger keys. A SKU with key 0 or less uses the reference hash, so its hash
        /// changes once a positive key is assigned.
        /// </summary>
        public override Int32 GetHashCode()
        {
            if (ID > 0)
                return (Int32)ID;
            else
                return base.GetHashCode();
        }

        #endregion Overrided Methods

        #region Propiedades Calculadas

        /// <summary>
        /// Built from the SKU's own category values plus the size text; the product's values are
        /// not included.
        /// </summary>
        public string Nombre
        {
            get
            {
                return GetNombre(Valores.Select(x => x.Valor), Talle != null ? Talle.ToString() : null);
            }
        }

        /// <summary>
        /// Joins every category value with ", " and removes the trailing separator. Example: Rojo
        /// and Algodón give "Rojo, Algodón", and an empty collection gives "". Unlike GetNombre,
        /// "." is kept and the size is not added.
        /// </summary>
        public string CategoriasSKUString
        {
            get
            {
                IEnumerable<string> valoresSKU = Valores.Select(x => x.Valor);
                string nombre = "";
                if (valoresSKU != null)
                {
                    foreach (string categoria in valoresSKU)
                    {
                        nombre += categoria + ", ";
                    }
                }
                if (nombre.Length > 0)
                {
                    nombre = nombre.Substring(0,
                         nombre.Length - 2);
                }
                return nombre;
            }
        }

        /// <summary>
        /// Product-level values come first, then the SKU's values, then the size. It reads
        /// Producto.ValoresCategoria directly, so Producto must be loaded.
        /// </summary>
        public string FullNombre
        {
            get
            {
                return GetFullNombre(Valores.Select(x => x.Valor), Producto.ValoresCategoria.Select(x => x.Valor), Talle != null ? Talle.ToString() : null);
            }
        }

        /// <summary>
        /// Appends each value with ", ", skipping values equal to ".", then the size if it has
        /// text, and finally drops the last two characters.
        /// </summary>
        public static string GetNombre(IEnumerable<string> valoresSKU, string talle)
        {
            string nombre = "";
            if (valoresSKU != null)
            {
                foreach (string categoria in valoresSKU)
                {
                    // Example: values Rojo, ".", Algodón with size M build "Rojo, Algodón, M, ",
                    // which becomes "Rojo, Algodón, M".
                    nombre += !categoria.Equals(".") ? categoria + ", " : string.Empty;
                }
            }
            else
            {
                nombre = "[Valores]";
            }

            if (!string.IsNullOrWhiteSpace(talle))
            {
                nombre += talle + ", ";
            }
            if (nombre.Length > 0)
            {
                nombre = nombre.Substring(0,
                     nombre.Length - 2);
            }
            return nombre;
        }

        /// <summary>
        /// Same joining as GetNombre but with product values first. It does not skip "." and uses a
        /// bracketed placeholder for a null sequence.
        /// </summary>
        public static string GetFullNombre( IEnumerable<string> valoresSKU, IEnumerable<string> valoresProducto, string talle)
        {
            string nombre = "";
            if (valoresProducto != null)
            {
                foreach (string categoria in valoresProducto)
                {
                    nombre += categoria + ", ";
                }
            }
            else
            {
                nombre = "[Categorias Producto]" ;
            }
            if (valoresSKU != null)
            {
                foreach (string categoria in valoresSKU)
                {
                    nombre += categoria + ", ";
                }
            }
            else
            {
                nombre += "[Categorias SKU]";
            }
            // Example: product value Remera, SKU value Rojo and size L give "Remera, Rojo, L".
            if (!string.IsNullOrWhiteSpace(talle))
            {
                nombre += talle + ", ";
            }
            if (nombre.Length > 0)
            {
                nombre = nombre.Substring(0, 
                         nombre.Length - 2);
            }
            return nombre;
        }

        /// <summary>
        /// Getter de la variante del producto (color) en caso de productos con varias variantes
        /// </summary>
        public ValorCategoria Variante
        {
            // Returns the first category value in collection order, or null when the SKU has none.
            get
            {
                var valores = Valores;
                if (valores == null)
                {
                    return null;
                }
                return valores.FirstOrDefault();
            }
        }



        #endregion Propiedades Calculadas

        #region Equality
        /// <summary>
        /// When the other SKU has a positive ID, the comparison goes to IsEntityEqual. Otherwise
        /// SKUs match on size and category values. The branch depends on the argument's ID, not on
        /// this one's.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is SKU))
            {
                return false;
            }

            var sku = (SKU)o;
            if (sku.ID > 0)
            {
                return this.IsEntityEqual(o);
            }

            // The sizes must both be missing, or both present and equal.
            if (Talle != null && sku.Talle != null && !this.Talle.Equals(sku.Talle))
            {
                return false;
            }
            if ((Talle != null && sku.Talle == null) || (Talle == null && sku.Talle != null))
            {
                return false;
            }

            // Only checks that this SKU's values are all in the other's. Example: with the same
            // size, {Rojo} equals {Rojo, Azul}, but {Rojo, Azul} does not equal {Rojo}.
            foreach (var valor in this.Valores)
            {
                if (!sku.Valores.Contains(valor))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Display text is Nombre, so Descripcion and ToString change whenever values or size
        /// change.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }


        #region ISTEntity implementation

        /// <summary>
        /// A product is required either as a non-zero key or as a loaded reference; a size is
        /// required as a key or a reference.
        /// </summary>
        void ISTEntity.Validate()
        {
            if (IDProducto == 0 && Producto == null)
            {
                throw new InvalidPropertyValueException(this, "Producto");
            }
            if (IDTalle == null && Talle == null)
            {
                throw new InvalidPropertyValueException(this, "Talle");
            }
        }

        /// <summary>
        /// Returns null, so this entity declares no unique key constraints.
        /// </summary>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }

        #endregion ISTEntity implementation



        #region Valores de categoria

        public string Descripcion
        {
            get
            {
                return ToString();
            }
        }

        /// <summary>
        /// Shortcuts that use the SKU's own Producto as the fallback source of category values.
        /// </summary>
        public ValorCategoria GetValorCategoria(CategoriaProducto categoria)
        {
            return GetValorCategoria(categoria, Producto);
        }

        public ValorCategoria GetValorCategoria(EntityID<CategoriaProducto> categoria)
        {
            return GetValorCategoria(categoria, Producto);
        }

        /// <summary>
        /// A null category gives null; otherwise the lookup continues with the category's EntityID.
        /// </summary>
        public ValorCategoria GetValorCategoria(CategoriaProducto categoria, Producto producto)
        {
            if (categoria == null)
            {
                return null;
            }
            return GetValorCategoria(categoria.GetEntityID(), producto);
        }
        
        /// <summary>
        /// Searches the SKU's own values first and falls back to the product's values for the same
        /// category. Example: with no SKU value for the category, the product's value is returned.
        /// </summary>
        public ValorCategoria GetValorCategoria(EntityID<CategoriaProducto> categoria, Producto producto)
        {
            if (ReferenceEquals(categoria, null))
            {
                return null;
            }

            var valorProducto = Valores.Where(vc => categoria.ID == vc.IDCategoria).FirstOrDefault();

            if (valorProducto == null)
            {
                // The fallback reads producto.ValoresCategoria, so a null producto fails here when
                // the SKU has no value of its own.
                valorProducto = producto.ValoresCategoria.Where(vc => categoria.ID == vc.IDCategoria).FirstOrDefault();
            }
            return valorProducto;
        }

        /// <summary>
        /// Keeps at most one value per category: an equal value already present leaves Valores
        /// unchanged; a different one is removed before the new one is added.
        /// </summary>
        public void SetValorCategoria(ValorCategoria valorCategoria)
        {
            if (valorCategoria == null)
            {
                throw new ErrorDeProgramacionException(" llamado a SKU.SetValorCategoria con NULL");
            }
            if (valorCategoria.Categoria == null)
            {
                throw new ErrorDeProgramacionException(" llamado a SKU.SetValorCategoria con un valor sin categoría");
            }
            // The match may come from the product's values rather than this SKU's own, through the
            // fallback in GetValorCategoria.
            var valor = GetValorCategoria(valorCategoria.Categoria);
            if (valor != null)
            {
                if (valor.Equals(valorCategoria))
                {
                    return;
                }
                else
                {
                    Valores.Remove(valor);
                }
            }
            // Adding through Valores runs FixupValores, which links this SKU into the value's SKUs
            // and records the addition when tracking is on.
            Valores.Add(valorCategoria);
        }

        /// <summary>
        /// Obtiene el SKUEmpresa para un SKU y una empresa.
        /// </summary>
        public SKUEmpresa GetSKUEmpresa(long idEmpresa)
        {
            // Matches on the Empresa key returned by ReferenceID, and returns null when no record
            // exists for that company.
            return SKUsEmpresa.Where(x => x.ReferenceID(y => y.Empresa) == idEmpresa).FirstOrDefault();
        }
        #endregion Valores de categoria

    }
    
    #endregion

}
