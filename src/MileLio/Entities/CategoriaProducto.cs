/*
 * Defines a serializable, self-tracking product category entity that can form a parent/child tree
 * and that owns collections of barcode configuration items, management-unit structures, category
 * values and daily sales plan configs. Each scalar setter skips equal values, records the old
 * value in the ObjectChangeTracker and then calls OnPropertyChanged, which moves the state to
 * Modified unless the object is Added or Deleted. Navigation collections are created on first read
 * and wired to Fixup handlers. While tracking is enabled, these handlers set each item's
 * back-reference, start tracking on the item and record additions and removals. The
 * deserialization callbacks raise IsDeserializing so that fixup is suspended, then switch tracking
 * on when deserialization ends. A move to Deleted clears the navigation properties, and items of
 * Valores and PLAN_VENTA_DIARIA_CONFIG have their HandleCascadeDelete subscribed to this object's
 * tracker.
 */
namespace MileLio.Entities
{
    using MileLio.Commons.Utils;
    using MileLio.Commons.Exceptions.Validation;
    using System.Runtime.Serialization;
    using System;
    using System.Collections.Generic;
    [DataContract(IsReference=true)]
    [KnownType(typeof(CategoriaProducto))]
    [KnownType(typeof(ConfiguracionCodBarrasItem))]
    [KnownType(typeof(EstructuraUnidadGestion))]
    [KnownType(typeof(PlanVentaDiariaConfig))]
    [KnownType(typeof(ValorCategoria))]
    public partial class CategoriaProducto : IObjectWithChangeTracker, MileLio.Commons.Interfaces.ISTAuditableEntity, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Read-only alias of the key IDCategoriaProducto, which GetHashCode also uses.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDCategoriaProducto; }
        }
    
        /// <summary>
        /// Gives the key's property name without an instance and returns the same text as
        /// IDPropertyName, so the two must be kept in step if the key is renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDCategoriaProducto"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDCategoriaProducto"; }
        }
    
        /// <summary>
        /// True because the key is the single property IDCategoriaProducto; the instance form below
        /// returns the same value.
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
        /// <summary>
        /// Primary key. It can only be changed while tracking is off or the object is Added;
        /// otherwise the setter throws before the field is touched. Unlike the other scalars, no
        /// original value is recorded for it.
        /// </summary>
        [DataMember]
        public long IDCategoriaProducto
        {
            get { return _iDCategoriaProducto; }
            set
            {
                // An assignment of the current value is a no-op, so it neither raises an event nor
                // changes the state.
                if (_iDCategoriaProducto != value)
                {
                    // Example: a loaded entity with tracking on and state Unchanged throws here,
                    // while a new Added entity may still receive its ID from the store.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCategoriaProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCategoriaProducto = value;
                    OnPropertyChanged("IDCategoriaProducto");
                }
            }
        }
        private long _iDCategoriaProducto;
    
        /// <summary>
        /// Codigo is one of the two unique keys that GetUniqueKeyProperties lists, and Validate
        /// trims it and requires it to be non-empty.
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    // The old value is recorded before it is overwritten so that the tracker keeps
                    // the value the store last saw; string != compares contents, not references.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        /// <summary>
        /// Foreign key to the parent category, kept consistent with the CategoriaPadre reference.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCatProdpadre
        {
            get { return _iDCatProdpadre; }
            set
            {
                if (_iDCatProdpadre != value)
                {
                    // The old key is recorded before any reference fixup, so the first recorded
                    // value is the pre-change key.
                    ChangeTracker.RecordOriginalValue("IDCatProdpadre", _iDCatProdpadre);
                    // While deserializing, the key and the reference arrive in no fixed order, so
                    // the consistency check is skipped and the parent is not dropped.
                    if (!IsDeserializing)
                    {
                        // A loaded parent whose key differs from the new value is detached. With a
                        // long? operand, a null value also differs from any parent key.
                        if (CategoriaPadre != null && CategoriaPadre.IDCategoriaProducto != value)
                        {
                            // Nulling the reference runs FixupCategoriaPadre, which removes this
                            // object from the old parent's children and writes null to this
                            // property through a nested set. Example: the parent has ID 5 and the
                            // key is set to 7. The nested set stores null, and then the next line
                            // overwrites it with 7. This is why the field is assigned only after
                            // the reference is cleared.
                            CategoriaPadre = null;
                        }
                    }
                    _iDCatProdpadre = value;
                    OnPropertyChanged("IDCatProdpadre");
                }
            }
        }
        private Nullable<long> _iDCatProdpadre;
    
        /// <summary>
        /// Digit count for the category; the constructor in the partial class starts it at 2.
        /// </summary>
        [DataMember]
        public int CantidadDigitos
        {
            get { return _cantidadDigitos; }
            set
            {
                if (_cantidadDigitos != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadDigitos", _cantidadDigitos);
                    _cantidadDigitos = value;
                    OnPropertyChanged("CantidadDigitos");
                }
            }
        }
        private int _cantidadDigitos;
    
        /// <summary>
        /// The creation and modification audit fields use the same record-then-notify pattern as
        /// every other scalar.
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
        public bool EsNumerico
        {
            get { return _esNumerico; }
            set
            {
                if (_esNumerico != value)
                {
                    ChangeTracker.RecordOriginalValue("EsNumerico", _esNumerico);
                    _esNumerico = value;
                    OnPropertyChanged("EsNumerico");
                }
            }
        }
        private bool _esNumerico;
    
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
        private Nullable<double> _dato1;
    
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
        private Nullable<double> _dato2;
    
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
        private Nullable<double> _dato3;
    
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
    
        /// <summary>
        /// Concurrency token. The byte[] values are compared by reference, so assigning a new array
        /// with identical contents still counts as a change and is recorded.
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
    
        /// <summary>
        /// Soft-delete flag. TieneHijasActivas counts children whose flag is false.
        /// </summary>
        [DataMember]
        public bool Borrado
        {
            get { return _borrado; }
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
        private bool _borrado;
    
        /// <summary>
        /// Nothing in this class reads this flag; GetUniqueKeyProperties lists Codigo as unique
        /// whatever its value.
        /// </summary>
        [DataMember]
        public bool PermiteRepetirCodigos
        {
            get { return _permiteRepetirCodigos; }
            set
            {
                if (_permiteRepetirCodigos != value)
                {
                    ChangeTracker.RecordOriginalValue("PermiteRepetirCodigos", _permiteRepetirCodigos);
                    _permiteRepetirCodigos = value;
                    OnPropertyChanged("PermiteRepetirCodigos");
                }
            }
        }
        private bool _permiteRepetirCodigos;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Child categories, the inverse of CategoriaPadre. The getter never returns null and
        /// creates an empty collection with its fixup handler attached, so even the first Add is
        /// fixed up.
        /// </summary>
        [DataMember]
        public TrackableCollection<CategoriaProducto> CategoriasHijas
        {
            get
            {
                if (_categoriasHijas == null)
                {
                    _categoriasHijas = new TrackableCollection<CategoriaProducto>();
                    _categoriasHijas.CollectionChanged += FixupCategoriasHijas;
                }
                return _categoriasHijas;
            }
            set
            {
                if (!ReferenceEquals(_categoriasHijas, value))
                {
                    // The whole collection can only be replaced when tracking is off or a manual
                    // property set is in progress; during tracking, changes must go through Add
                    // and Remove so that they are recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the " + "FixupChangeTrackingCollection" + " when ChangeTracking is enabled");
                    }
                    if (_categoriasHijas != null)
                    {
                        // The handler is detached from the old collection so that later edits to
                        // it no longer change this object.
                        _categoriasHijas.CollectionChanged -= FixupCategoriasHijas;
                    }
                    _categoriasHijas = value;
                    // Items already in the new collection get no fixup here, because the handler
                    // only reacts to later changes. A null value is allowed, and the next read
                    // then creates a fresh empty collection.
                    if (_categoriasHijas != null)
                    {
                        _categoriasHijas.CollectionChanged += FixupCategoriasHijas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("CategoriasHijas");
                }
            }
        }
        private TrackableCollection<CategoriaProducto> _categoriasHijas;
    
        /// <summary>
        /// Parent category, compared by reference identity. During a manual property set only the
        /// field is stored, with no fixup and no notification.
        /// </summary>
        [DataMember]
        public CategoriaProducto CategoriaPadre
        {
            get { return _categoriaPadre; }
            set
            {
                if (!ReferenceEquals(_categoriaPadre, value))
                {
                    // The previous parent is captured only when fixup will run, because
                    // FixupCategoriaPadre needs it to remove this object from the old parent's
                    // children.
                    CategoriaProducto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _categoriaPadre;
                    }
                    _categoriaPadre = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCategoriaPadre(previousValue);
                        OnNavigationPropertyChanged("CategoriaPadre");
                    }
                }
            }
        }
        private CategoriaProducto _categoriaPadre;
    
        /// <summary>
        /// Barcode configuration items owned by this category. They use the same lazy-create and
        /// replace rules as CategoriasHijas.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionCodBarrasItem> ConfiguracionesCodBarrasItems
        {
            get
            {
                if (_configuracionesCodBarrasItems == null)
                {
                    _configuracionesCodBarrasItems = new TrackableCollection<ConfiguracionCodBarrasItem>();
                    _configuracionesCodBarrasItems.CollectionChanged += FixupConfiguracionesCodBarrasItems;
                }
                return _configuracionesCodBarrasItems;
            }
            set
            {
                if (!ReferenceEquals(_configuracionesCodBarrasItems, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the " + "FixupChangeTrackingCollection" + " when ChangeTracking is enabled");
                    }
                    if (_configuracionesCodBarrasItems != null)
                    {
                        _configuracionesCodBarrasItems.CollectionChanged -= FixupConfiguracionesCodBarrasItems;
                    }
                    _configuracionesCodBarrasItems = value;
                    if (_configuracionesCodBarrasItems != null)
                    {
                        _configuracionesCodBarrasItems.CollectionChanged += FixupConfiguracionesCodBarrasItems;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ConfiguracionesCodBarrasItems");
                }
            }
        }
        private TrackableCollection<ConfiguracionCodBarrasItem> _configuracionesCodBarrasItems;
    
        /// <summary>
        /// Management-unit structures for this category. They use the same lazy-create and replace
        /// rules as CategoriasHijas.
        /// </summary>
        [DataMember]
        public TrackableCollection<EstructuraUnidadGestion> EstructurasUnidadGestion
        {
            get
            {
                if (_estructurasUnidadGestion == null)
                {
                    _estructurasUnidadGestion = new TrackableCollection<EstructuraUnidadGestion>();
                    _estructurasUnidadGestion.CollectionChanged += FixupEstructurasUnidadGestion;
                }
                return _estructurasUnidadGestion;
            }
            set
            {
                if (!ReferenceEquals(_estructurasUnidadGestion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the " + "FixupChangeTrackingCollection" + " when ChangeTracking is enabled");
                    }
                    if (_estructurasUnidadGestion != null)
                    {
                        _estructurasUnidadGestion.CollectionChanged -= FixupEstructurasUnidadGestion;
                    }
                    _estructurasUnidadGestion = value;
                    if (_estructurasUnidadGestion != null)
                    {
                        _estructurasUnidadGestion.CollectionChanged += FixupEstructurasUnidadGestion;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("EstructurasUnidadGestion");
                }
            }
        }
        private TrackableCollection<EstructuraUnidadGestion> _estructurasUnidadGestion;
    
        /// <summary>
        /// Values of this category. Besides swapping the collection handler, the setter moves the
        /// cascade-delete subscriptions, so that only items in the current collection are marked
        /// deleted with this object.
        /// </summary>
        [DataMember]
        public TrackableCollection<ValorCategoria> Valores
        {
            get
            {
                if (_valores == null)
                {
                    _valores = new TrackableCollection<ValorCategoria>();
                    _valores.CollectionChanged += FixupValores;
                }
                return _valores;
            }
            set
            {
                if (!ReferenceEquals(_valores, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the " + "FixupChangeTrackingCollection" + " when ChangeTracking is enabled");
                    }
                    if (_valores != null)
                    {
                        _valores.CollectionChanged -= FixupValores;
                        foreach (ValorCategoria existingItem in _valores)
                        {
                            // Each old item is unsubscribed from this object's state changes so
                            // that it no longer follows a deletion of this category.
                            ChangeTracker.ObjectStateChanging -= existingItem.HandleCascadeDelete;
                        }
                    }
                    _valores = value;
                    if (_valores != null)
                    {
                        _valores.CollectionChanged += FixupValores;
                        foreach (ValorCategoria newItem in _valores)
                        {
                            // Each item of the new collection is subscribed, because the fixup
                            // handler only subscribes items that are added later.
                            ChangeTracker.ObjectStateChanging += newItem.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Valores");
                }
            }
        }
        private TrackableCollection<ValorCategoria> _valores;
    
        /// <summary>
        /// Daily sales plan configs. They are handled like Valores, including the transfer of
        /// cascade-delete subscriptions when the collection is replaced.
        /// </summary>
        [DataMember]
        public TrackableCollection<PlanVentaDiariaConfig> PLAN_VENTA_DIARIA_CONFIG
        {
            get
            {
                if (_pLAN_VENTA_DIARIA_CONFIG == null)
                {
                    _pLAN_VENTA_DIARIA_CONFIG = new TrackableCollection<PlanVentaDiariaConfig>();
                    _pLAN_VENTA_DIARIA_CONFIG.CollectionChanged += FixupPLAN_VENTA_DIARIA_CONFIG;
                }
                return _pLAN_VENTA_DIARIA_CONFIG;
            }
            set
            {
                if (!ReferenceEquals(_pLAN_VENTA_DIARIA_CONFIG, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the " + "FixupChangeTrackingCollection" + " when ChangeTracking is enabled");
                    }
                    if (_pLAN_VENTA_DIARIA_CONFIG != null)
                    {
                        _pLAN_VENTA_DIARIA_CONFIG.CollectionChanged -= FixupPLAN_VENTA_DIARIA_CONFIG;
                        foreach (PlanVentaDiariaConfig existingItem in _pLAN_VENTA_DIARIA_CONFIG)
                        {
                            ChangeTracker.ObjectStateChanging -= existingItem.HandleCascadeDelete;
                        }
                    }
                    _pLAN_VENTA_DIARIA_CONFIG = value;
                    if (_pLAN_VENTA_DIARIA_CONFIG != null)
                    {
                        _pLAN_VENTA_DIARIA_CONFIG.CollectionChanged += FixupPLAN_VENTA_DIARIA_CONFIG;
                        foreach (PlanVentaDiariaConfig newItem in _pLAN_VENTA_DIARIA_CONFIG)
                        {
                            ChangeTracker.ObjectStateChanging += newItem.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("PLAN_VENTA_DIARIA_CONFIG");
                }
            }
        }
        private TrackableCollection<PlanVentaDiariaConfig> _pLAN_VENTA_DIARIA_CONFIG;

        #endregion
        #region Change Tracking
        /// <summary>
        /// Called by every scalar setter. Added stays Added so that the pending insert is kept, and
        /// Deleted stays Deleted; any other state becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes raise the event but leave the state alone; they are captured instead
        /// through the tracker's original-value and collection records in the fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The event is implemented explicitly, so subscribers reach it through an
        /// INotifyPropertyChanged reference rather than through CategoriaProducto.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging, so any state change,
        /// including one made through a freshly created tracker, reaches this object.
        /// </summary>
        [DataMember]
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
                // Replacing the tracker moves the deletion subscription from the old tracker to
                // the new one. A null value is allowed, and the next read then creates a new
                // tracker.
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
    
        /// <summary>
        /// On a move to Deleted, every navigation link is cleared so that related objects drop
        /// their references to this one.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// The mirror role. It is subscribed to a parent's tracker and calls MarkAsDeleted on this
        /// object when that tracker moves to Deleted. Nothing in this class subscribes a
        /// CategoriaProducto's own handler.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the two serialization callbacks below. Every fixup method and the
        /// IDCatProdpadre consistency check return early while it is set.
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
            // After deserialization the object always comes back with tracking enabled, whatever
            // its setting was before serialization.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Each Clear goes through the collection fixups, and setting CategoriaPadre to null runs
        /// FixupCategoriaPadre, which also clears IDCatProdpadre.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CategoriasHijas.Clear();
            CategoriaPadre = null;
            ConfiguracionesCodBarrasItems.Clear();
            EstructurasUnidadGestion.Clear();
            Valores.Clear();
            PLAN_VENTA_DIARIA_CONFIG.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the parent link and the foreign key consistent after CategoriaPadre
        /// changes. With skipKeys true, a null parent leaves IDCatProdpadre as it is; the only call
        /// in this class uses the default false.
        /// </summary>
        private void FixupCategoriaPadre(CategoriaProducto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The Contains test avoids a second removal when the old parent's collection has
            // already let go of this object.
            if (previousValue != null && previousValue.CategoriasHijas.Contains(this))
            {
                previousValue.CategoriasHijas.Remove(this);
            }
            if (CategoriaPadre != null)
            {
                // The Contains test prevents duplicates and ends the mutual recursion. Adding runs
                // the parent's FixupCategoriasHijas, which assigns this same parent back to
                // CategoriaPadre, and the setter's reference check then makes that a no-op.
                if (!CategoriaPadre.CategoriasHijas.Contains(this))
                {
                    CategoriaPadre.CategoriasHijas.Add(this);
                }
                // The key is copied from the parent. Example: a parent with IDCategoriaProducto 12
                // gives IDCatProdpadre 12, and an unsaved parent with key 0 gives 0.
                IDCatProdpadre = CategoriaPadre.IDCategoriaProducto;
            }
            else if (!skipKeys)
            {
                IDCatProdpadre = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // When the parent is set back to the one recorded as original, the entry is
                // dropped, so an undone change leaves no trace. Otherwise the previous parent is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("CategoriaPadre")
                    && (ChangeTracker.OriginalValues["CategoriaPadre"] == CategoriaPadre))
                {
                    ChangeTracker.OriginalValues.Remove("CategoriaPadre");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CategoriaPadre", previousValue);
                }
                // A parent that is not yet tracked starts tracking here, so that it joins the
                // tracked graph together with its child.
                if (CategoriaPadre != null && !CategoriaPadre.ChangeTracker.ChangeTrackingEnabled)
                {
                    CategoriaPadre.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps the children's CategoriaPadre in step with this collection. Setting
        /// item.CategoriaPadre runs the child's own fixup, which updates its IDCatProdpadre and
        /// removes it from any former parent.
        /// </summary>
        private void FixupCategoriasHijas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (CategoriaProducto item in e.NewItems)
                {
                    item.CategoriaPadre = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An untracked child starts tracking before the addition is recorded, so
                        // that the tracked graph stays whole.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CategoriasHijas", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (CategoriaProducto item in e.OldItems)
                {
                    // Only a back-reference that still points here is cleared; a child that has
                    // already moved to another parent keeps its new parent.
                    if (ReferenceEquals(item.CategoriaPadre, this))
                    {
                        item.CategoriaPadre = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CategoriasHijas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Keeps each barcode item's Categoria in step with this collection and records additions
        /// and removals while tracking is on.
        /// </summary>
        private void FixupConfiguracionesCodBarrasItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ConfiguracionCodBarrasItem item in e.NewItems)
                {
                    item.Categoria = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesCodBarrasItems", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (ConfiguracionCodBarrasItem item in e.OldItems)
                {
                    if (ReferenceEquals(item.Categoria, this))
                    {
                        item.Categoria = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesCodBarrasItems", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Keeps each structure's Categoria in step with this collection and records additions and
        /// removals while tracking is on.
        /// </summary>
        private void FixupEstructurasUnidadGestion(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.NewItems)
                {
                    item.Categoria = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EstructurasUnidadGestion", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.Categoria, this))
                    {
                        item.Categoria = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EstructurasUnidadGestion", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Keeps each value's Categoria in step and also manages the cascade-delete subscriptions.
        /// </summary>
        private void FixupValores(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ValorCategoria item in e.NewItems)
                {
                    item.Categoria = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Valores", item);
                    }
                    // The subscription is made whether or not tracking is on, so a value added
                    // before tracking starts still follows this category into Deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (ValorCategoria item in e.OldItems)
                {
                    if (ReferenceEquals(item.Categoria, this))
                    {
                        item.Categoria = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Valores", item);
                    }
                    // A removed value is unsubscribed, so deleting this category no longer deletes
                    // it.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Works like FixupValores, except that the item's back-reference is named
        /// Categoria_Producto.
        /// </summary>
        private void FixupPLAN_VENTA_DIARIA_CONFIG(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (PlanVentaDiariaConfig item in e.NewItems)
                {
                    item.Categoria_Producto = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PLAN_VENTA_DIARIA_CONFIG", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (PlanVentaDiariaConfig item in e.OldItems)
                {
                    if (ReferenceEquals(item.Categoria_Producto, this))
                    {
                        item.Categoria_Producto = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PLAN_VENTA_DIARIA_CONFIG", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        #endregion
    
        /// <summary>
        /// A positive ID is cast to int in an unchecked context. Example: 5000000000 gives
        /// 705032704. An unsaved entity with ID 0 or below uses the reference hash instead, so its
        /// hash changes once it receives a key.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns two separate constraints, one on Nombre and one on Codigo, which makes each of
        /// them unique on its own rather than as a pair.
        /// </summary>
        public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            List<MileLio.Commons.Utils.UniqueConstraint> resultList = new List<MileLio.Commons.Utils.UniqueConstraint>();
            resultList.Add(new MileLio.Commons.Utils.UniqueConstraint<CategoriaProducto>(null, (x => x.Nombre)));
            resultList.Add(new MileLio.Commons.Utils.UniqueConstraint<CategoriaProducto>(null, (x => x.Codigo)));
            return resultList;
        }
        /// <summary>
        /// Both names are normalized through StringUtils.TrimOrEmpty before they are checked.
        /// Because the values go through the setters, a changed value is recorded and raises
        /// PropertyChanged. Nombre is checked first, so when both are empty the exception names
        /// Nombre.
        /// </summary>
        public void Validate()
        {
            this.Nombre = StringUtils.TrimOrEmpty(this.Nombre);
            this.Codigo = StringUtils.TrimOrEmpty(this.Codigo);
            if (string.IsNullOrEmpty(this.Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }
            if (string.IsNullOrEmpty(this.Codigo))
            {
                throw new InvalidPropertyValueException(this, "Codigo");
            }
        }
        /// <summary>
        /// Equality is delegated to STEntityExtensions.IsEntityEqual, while GetHashCode is based on
        /// ID; changes to either must stay consistent with the other.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }
        /// <summary>
        /// Returns Nombre as it is, which can be null on an instance that has not been validated.
        /// </summary>
        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
