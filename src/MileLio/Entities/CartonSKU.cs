using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities {
    /// <summary>
    /// Entidad Carton SKU, tiene los siguientes campos:
    /// IDCarton (long): id del carton
    /// IDSKUEmpresa (long): id del SKU empresa
    /// Cantidad (double): cantidad de SKUs por carton
    /// UsrCreacion (long): usuario que creo el carton SKU
    /// FechaCreacion (DateTime): fecha en que se creo el carton SKU
    /// UsrModificacion (long): usuario que realizo alguna modificacion al carton SKU
    /// FechaModificacion (DateTime): fecha en que el carton SKU tuvo alguna modificacion
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Carton))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(CartonSKUUF))]
    public class CartonSKU : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CartonSKU() {
        }

        #region Properties
        #region Primitive Properties
        /// <summary>
        /// Campo que sirve como llave primaria de la tabla Carton SKU (tiene campo compuesto), por lo tanto no implementa esta prop
        /// </summary>
        [IgnoreDataMember]
        public long ID {get { throw new ErrorDeProgramacionException("La entidad 'CartonSKU' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); } }

        /// <summary>
        /// Indica si la entidad tiene un campo único de ID. CartonSKU tiene campo compuesto, retorna FALSE
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return false; } }

        /// <summary>
        /// Indica si la entidad tiene un campo único de ID. CartonSKU tiene campo compuesto, retorna FALSE
        /// </summary>
        public bool HasOnePropertyID { get { return false; } }

        /// <summary>
        /// Nombre del campo ID de la entidad. CartonSKU tiene campo compuesto, retorna error de programacion
        /// </summary>
        public string IDPropertyName { get { throw new ErrorDeProgramacionException("La entidad 'CartonSKU' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); } }

        /// <summary>
        /// Id del carton al que se refiere este objeto intermedio
        /// </summary>
        [DataMember]
        public long IDCarton {
            get {
                return _iDCarton;
            }
            set {
                if (_iDCarton != value) {
                    // The key may change only while tracking is off or the row is still Added;
                    // once the row exists, changing IDCarton would point the tracked changes at a
                    // different row, so it throws instead.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new System.InvalidOperationException("The property 'IDCarton' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    // The loaded Carton is dropped when its ID no longer matches, so the
                    // navigation and the key never disagree; this is skipped during
                    // deserialization because members arrive in no fixed order and the related
                    // object may not be set yet.
                    if (!IsDeserializing) {
                        if (this.Carton != null && this.Carton.IDCarton != value) {
                            this.Carton = null;
                        }
                    }
                    _iDCarton = value;
                    OnPropertyChanged("IDCarton");
                }
            }
        }
        private long _iDCarton;

        /// <summary>
        /// Id del SKU de la empresa al que se refiere este objeto intermedio
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa {
            get {
                return _iDSKUEmpresa;
            }
            set {
                if (_iDSKUEmpresa != value) {
                    // Same key rule as IDCarton: this is the other half of the composite key, so
                    // it is fixed once the entity is tracked and no longer Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new System.InvalidOperationException("The property 'IDSKUEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    // A loaded SKUEmpresa with a different ID is detached so the key and the
                    // navigation stay consistent; skipped while deserializing for the same reason
                    // as IDCarton.
                    if (!IsDeserializing) {
                        if (this.SKUEmpresa != null && this.SKUEmpresa.IDSKUEmpresa != value) {
                            this.SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;

        /// <summary>
        /// Cantidad de SKUs en este carton
        /// </summary>
        [DataMember]
        public double Cantidad {
            get {
                return _cantidad;
            }
            set {
                if (_cantidad != value) {
                    // The value before the first change is kept as the original, so a later save
                    // can tell what the row held; the equality check above means setting the same
                    // value records nothing and leaves the state unchanged.
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;

        /// <summary>
        /// Id de usuario que creó la instancia de este objeto
        /// </summary>
        [DataMember]
        public long UsrCreacion {
            get {
                return _usrCreacion;
            }
            set {
                if (_usrCreacion != value) {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;

        /// <summary>
        /// Fecha en la cual se creó la instancia de este objeto
        /// </summary>
        [DataMember]
        public System.DateTime FechaCreacion {
            get {
                return _fechaCreacion;
            }
            set {
                if (_fechaCreacion != value) {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private System.DateTime _fechaCreacion;

        /// <summary>
        /// Id de usuario que modificó última vez este objeto
        /// </summary>
        [DataMember]
        public Nullable<long> UsrModificacion {
            get {
                return _usrModificacion;
            }
            set {
                if (_usrModificacion != value) {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private Nullable<long> _usrModificacion;

        /// <summary>
        /// Fecha en la cual que modificó última vez esta instancia de este objeto
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion {
            get {
                return _fechaModificacion;
            }
            set {
                if (_fechaModificacion != value) {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaModificacion;

        /// <summary>
        /// Campo utilizado para los bloqueos optimigistas 
        /// </summary>
        [DataMember]
        public byte[] RowVersion {
            get {
                return _rowVersion;
            }
            set {
                // This compares array references, not contents, so assigning a new array with the
                // same bytes still counts as a change and marks the entity Modified.
                if (_rowVersion != value) {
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
        /// Relación con Carton
        /// </summary>
        [DataMember]
        public Carton Carton {
            get {  
                return _carton;
            }
            set {
                if (!ReferenceEquals(_carton, value)) {
                    // Once tracked and not Added, a new Carton is accepted only if it has the same
                    // IDCarton, because the carton is part of this row's key. ManualPropertySet
                    // bypasses the check so the tracker can restore values without triggering
                    // fixup.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null) {
                        if (IDCarton != value.IDCarton) {
                            throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    // With ManualPropertySet the previous value is not needed, since fixup and
                    // notification are skipped entirely in that mode.
                    var previousValue = ChangeTracker.ManualPropertySet?null:this._carton;
                    this._carton = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the change event so listeners see the inverse
                        // collection and IDCarton already updated.
                        FixupCarton(previousValue);
                        OnNavigationPropertyChanged("Carton");
                    }
                }
            }
        }
        private Carton _carton;

        /// <summary>
        /// Relación con el SKU de la Empresa
        /// </summary>
        [DataMember]
        public SKUEmpresa SKUEmpresa {
            get {  
                return _sKUEmpresa;
            }
            set {
                if (!ReferenceEquals(_sKUEmpresa, value)) {
                    // Same identifying-relationship rule as Carton: a different SKUEmpresa is
                    // allowed only while the row is Added or untracked.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null) {
                        if (IDSKUEmpresa != value.IDSKUEmpresa) {
                            throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = ChangeTracker.ManualPropertySet?null:this._sKUEmpresa;
                    this._sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;

        /// <summary>
        /// Relación con la unidades físicas a las que pertenece este SKU en este carton (relación intermedia)
        /// </summary>
        [DataMember]
        public TrackableCollection<CartonSKUUF> CartonSKUsUFs {
            get {
                // The collection is created lazily and the fixup handler is attached right away,
                // so items added through the getter always get their back-reference and tracking
                // set.
                if (_cartonSKUsUFs == null) {
                    _cartonSKUsUFs = new TrackableCollection<CartonSKUUF>();
                    _cartonSKUsUFs.CollectionChanged += FixupCartonSKUsUFs;
                }
                return _cartonSKUsUFs;
            }
            set {
                if (!ReferenceEquals(_cartonSKUsUFs, value)) {
                    // Swapping the whole collection while tracking would lose the recorded
                    // additions and removals, so it is allowed only when tracking is off or the
                    // tracker sets it itself.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_cartonSKUsUFs != null) {
                        _cartonSKUsUFs.CollectionChanged -= FixupCartonSKUsUFs;
                        // Cascade-delete handlers are moved from the old items to the new ones, so
                        // only the current children are marked deleted when this entity is
                        // deleted.
                        foreach (var existingCartonSKUsUF in _cartonSKUsUFs) {
                            ChangeTracker.ObjectStateChanging -= existingCartonSKUsUF.HandleCascadeDelete;
                        }
                    }
                    _cartonSKUsUFs = value;
                    if (_cartonSKUsUFs != null) {
                        _cartonSKUsUFs.CollectionChanged += FixupCartonSKUsUFs;
                        foreach (var newCartonSKUsUF in _cartonSKUsUFs) {
                            ChangeTracker.ObjectStateChanging += newCartonSKUsUF.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet) {
                        OnNavigationPropertyChanged("CartonSKUsUFs");
                    }
                }
            }
        }
        private TrackableCollection<CartonSKUUF> _cartonSKUsUFs;
        #endregion
        #endregion
        #region Change Tracking

        /// <summary>
        /// Se dispara cuando hay algun cambio en el tracker de propiedades
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            // A property change moves an Unchanged entity to Modified, but never downgrades Added
            // or Deleted; an Added row must still be inserted, and a Deleted row must still be
            // removed.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Se dispara cuando hay algun cambio en el navigation property
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            // Navigation changes only raise the event and do not mark the entity Modified; the
            // relationship change is recorded by the fixup methods instead.
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
    		add { _propertyChanged += value; }
    		remove { _propertyChanged -= value; }
    	}
    	event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Instancia de objeto que realiza tracking de propiedades
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker {
            get {
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    // The state-change handler is attached when the tracker is first created, so
                    // deletion always clears navigations even if no tracker was ever assigned.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set {
                // When the tracker is replaced, as happens on deserialization, the handler is
                // moved to the new tracker so it is not lost and not attached twice.
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Controlador de limpieza de campos de navegación cuando el objeto se convierte en borrado
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                // Clearing the navigations on delete removes this row from the inverse collections
                // of Carton and SKUEmpresa and cascades to its children through the collection
                // fixup.
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Borra lo que está seteado por default debido a cascade delete. Este método es llamado cuando el objeto es marcado como borrado
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                // Registered on the parent's tracker, so deleting the parent marks this dependent
                // row as deleted as well.
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Método usado por EntityFramework para saber en donde hay un proceso de deserializacion
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Método que se dispara cuando DataContractSerializer comienza a deserializar el objeto en memoria
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) {
            IsDeserializing = true;
        }

        /// <summary>
        /// Método que se dispara cuando DataContractSerializer termina el proceso de deserializar el objeto en memoria
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) {
            IsDeserializing = false;
            // Tracking is turned on only after every member has been read, so the values set
            // during deserialization are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Limpia las propiedades de navegación
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            Carton = null;
            SKUEmpresa = null;
            // Clearing the children raises removals that mark each non-Added CartonSKUUF as
            // deleted in the collection fixup.
            CartonSKUsUFs.Clear();
        }
        #endregion
        #region Association Fixup
        /// <summary>
        /// Hace un fixup en los campos de navegación y los ID si los objetos relacionados con este cambiaron
        /// </summary>
        private void FixupCarton(Carton previousValue) {
            // During deserialization both ends of the relationship are filled in by the
            // serializer, so fixup would add duplicate entries or record false changes.
            if (IsDeserializing) {
                return;
            }

            // Removes this row from the old carton first, so it never appears in two cartons'
            // CartonsSKU at once.
            if (previousValue != null && previousValue.CartonsSKU.Contains(this)) {
                previousValue.CartonsSKU.Remove(this);
            }

            if (Carton != null) {
                if (!Carton.CartonsSKU.Contains(this)) {
                    Carton.CartonsSKU.Add(this);
                }
                // The key follows the new carton; this goes through the IDCarton setter, which
                // does not clear Carton again because the IDs now match.
                if (IDCarton != Carton.IDCarton) {
                    IDCarton = Carton.IDCarton;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled) {
                // If the navigation returns to the value originally recorded, the entry is removed
                // so the relationship no longer counts as changed; otherwise the first previous
                // value is kept.
                if (ChangeTracker.OriginalValues.ContainsKey("Carton") 
                    && ChangeTracker.OriginalValues["Carton"] == Carton) {
                    ChangeTracker.OriginalValues.Remove("Carton");
                }
                else {
                    ChangeTracker.RecordOriginalValue("Carton", previousValue);
                }
                // A related object attached while this entity is tracked starts tracking too, so
                // its own changes are not lost.
                if (Carton != null && !Carton.ChangeTracker.ChangeTrackingEnabled) {
                    Carton.StartTracking();
                }
            }
        }
        /// <summary>
        /// Hace un fixup en los campos de navegación y los ID si los objetos relacionados con este cambiaron
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue) {
            if (IsDeserializing) {
                return;
            }

            // Same fixup as Carton, for the SKUEmpresa side: leave the old inverse collection,
            // join the new one, then align IDSKUEmpresa.
            if (previousValue != null && previousValue.CartonsSKUs.Contains(this)) {
                previousValue.CartonsSKUs.Remove(this);
            }

            if (SKUEmpresa != null) {
                if (!SKUEmpresa.CartonsSKUs.Contains(this)) {
                    SKUEmpresa.CartonsSKUs.Add(this);
                }
                if (IDSKUEmpresa != SKUEmpresa.IDSKUEmpresa) {
                    IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled) {
                // Setting SKUEmpresa back to its recorded original removes the entry, so an A→B→A
                // sequence leaves no change.
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") 
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa) {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) {
                    SKUEmpresa.StartTracking();
                }
            }
        }
        /// <summary>
        /// Hace un fixup de los datos de tracking
        /// </summary>
        private void FixupCartonSKUsUFs(object sender, NotifyCollectionChangedEventArgs e) {
            if (IsDeserializing) {
                return;
            }

            if (e.NewItems != null) {
                foreach (CartonSKUUF item in e.NewItems) {
                    // Each added item gets this entity as parent; its own fixup sees it is already
                    // in this collection and does not add it again.
                    item.CartonSKU = this;
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) {
                            // Items added while this entity is tracked must be tracked as well, or
                            // their keys and values would not be sent on save.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CartonSKUsUFs", item);
                    }
                    // The item is subscribed for cascade delete whether or not tracking is on, so
                    // a delete of this entity always reaches it.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null) {
                foreach (CartonSKUUF item in e.OldItems) {
                    // The back-reference is cleared only if it still points here, so an item that
                    // was already moved to another CartonSKU keeps its new parent.
                    if (ReferenceEquals(item.CartonSKU, this)) {
                        item.CartonSKU = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CartonSKUsUFs", item);
                        // A removed item that was already saved is marked Deleted; an Added one
                        // was never stored, so it is just recorded as removed without a delete.
                        if (item.ChangeTracker.State != ObjectState.Added) {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        #endregion

        /// <summary>
        /// Devuelve el hashcode del objeto
        /// </summary>
        /// <returns>Hashcode del objeto</returns>
        public override int GetHashCode() {
            // Hashing stays per-instance rather than key-based, so changing a key value on an
            // Added entity does not move it inside a hash set or dictionary it is already in.
            return base.GetHashCode();
        }

        /// <summary>
        /// Sobre-escritura del metodo Equals teniendo en cuenta que siempre estamos trabajando con proxies del EntityFramework
        /// </summary>
        public override bool Equals(object o) {
            var entity = o as CartonSKU;
            if (entity == null) {
                return false;
            }
            // Equality is per-instance, matching GetHashCode, so distinct instances never
            // compare equal even when their IDCarton and IDSKUEmpresa coincide.
            return ReferenceEquals(this, entity);
        }
    }

    /// <summary>
    /// Entidad Carton SKU UF, tiene los siguientes campos:
    /// IDCarton (long): id del carton
    /// IDSKUEmpresa (long): id del SKU empresa
    /// IDUnidadFisica (long): id de la unidad fisica
    /// UsrCreacion (long): usuario que creo el carton SKU
    /// FechaCreacion (DateTime): fecha en que se creo el carton SKU
    /// UsrModificacion (long): usuario que realizo alguna modificacion al carton SKU
    /// FechaModificacion (DateTime): fecha en que el carton SKU tuvo alguna modificacion
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CartonSKU))]
    [KnownType(typeof(UnidadFisica))]
    public class CartonSKUUF : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CartonSKUUF() {
        }

        #region Properties
        #region Primitive Properties
        /// <summary>
        /// Campo que sirve como llave primaria de la tabla Carton SKU CartonSKUUF (tiene campo compuesto), por lo tanto no implementa esta prop
        /// </summary>
        [IgnoreDataMember]
        public long ID {get { throw new ErrorDeProgramacionException("La entidad 'CartonSKUUF' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); } }

        /// <summary>
        /// Indica si la entidad tiene un campo único de ID. CartonSKUUF tiene campo compuesto, retorna FALSE
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return false; } }

        /// <summary>
        /// Indica si la entidad tiene un campo único de ID. CartonSKUUF tiene campo compuesto, retorna FALSE
        /// </summary>
        public bool HasOnePropertyID { get { return false; } }

        /// <summary>
        /// Nombre del campo ID de la entidad. CartonSKUUF tiene campo compuesto, retorna error de programacion
        /// </summary>
        public string IDPropertyName { get { throw new ErrorDeProgramacionException("La entidad 'CartonSKUUF' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); } }

        /// <summary>
        /// Id de la unidad fisica a la que esta relacionada este objeto
        /// </summary>
        [DataMember]
        public long IDUnidadFisica {
            get {
                return _iDUnidadFisica;
            }
            set {
                if (_iDUnidadFisica != value) {
                    // IDUnidadFisica is one of three key parts; it can be changed only while
                    // untracked or Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new System.InvalidOperationException("The property 'IDUnidadFisica' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    if (!IsDeserializing) {
                        // A loaded UnidadFisica with another ID is dropped so the key and
                        // navigation agree; skipped while deserializing.
                        if (this.UnidadFisica != null && this.UnidadFisica.IDUnidadFisica != value) {
                            this.UnidadFisica = null;
                        }
                    }
                    _iDUnidadFisica = value;
                    OnPropertyChanged("IDUnidadFisica");
                }
            }
        }
        private long _iDUnidadFisica;

        /// <summary>
        /// Id del carton al que se refiere este objeto intermedio
        /// </summary>
        [DataMember]
        public long IDCarton {
            get {
                return _iDCarton;
            }
            set {
                if (_iDCarton != value) {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new System.InvalidOperationException("The property 'IDCarton' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    // IDCarton is also half of the parent CartonSKU's key, so a mismatch detaches
                    // the whole CartonSKU navigation rather than only the carton.
                    if (!IsDeserializing) {
                        if (this.CartonSKU != null && this.CartonSKU.IDCarton != value) {
                            this.CartonSKU = null;
                        }
                    }
                    _iDCarton = value;
                    OnPropertyChanged("IDCarton");
                }
            }
        }
        private long _iDCarton;

        /// <summary>
        /// Id del SKU de la empresa al que se refiere este objeto intermedio
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa {
            get {
                return _iDSKUEmpresa;
            }
            set {
                if (_iDSKUEmpresa != value) {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new System.InvalidOperationException("The property 'IDSKUEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    if (!IsDeserializing) {
                        // A mismatch on either part of the parent key detaches CartonSKU; for
                        // example, changing IDSKUEmpresa from 5 to 6 while the parent has 5 sets
                        // CartonSKU to null.
                        if (this.CartonSKU != null && this.CartonSKU.IDSKUEmpresa != value) {
                            this.CartonSKU = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;

        /// <summary>
        /// Id de usuario que creó la instancia de este objeto
        /// </summary>
        [DataMember]
        public long UsrCreacion {
            get {
                return _usrCreacion;
            }
            set {
                if (_usrCreacion != value) {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;

        /// <summary>
        /// Fecha en la cual se creó la instancia de este objeto
        /// </summary>
        [DataMember]
        public System.DateTime FechaCreacion {
            get {
                return _fechaCreacion;
            }
            set {
                if (_fechaCreacion != value) {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private System.DateTime _fechaCreacion;

        /// <summary>
        /// Id de usuario que modificó última vez este objeto
        /// </summary>
        [DataMember]
        public Nullable<long> UsrModificacion {
            get {
                return _usrModificacion;
            }
            set {
                if (_usrModificacion != value) {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private Nullable<long> _usrModificacion;

        /// <summary>
        /// Fecha en la cual que modificó última vez esta instancia de este objeto
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion {
            get {
                return _fechaModificacion;
            }
            set {
                if (_fechaModificacion != value) {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaModificacion;

        /// <summary>
        /// Campo utilizado para los bloqueos optimigistas 
        /// </summary>
        [DataMember]
        public byte[] RowVersion {
            get {
                return _rowVersion;
            }
            set {
                if (_rowVersion != value) {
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
        /// Relación con CartonSKU
        /// </summary>
        [DataMember]
        public CartonSKU CartonSKU {
            get {  
                return _cartonSKU;
            }
            set {
                if (!ReferenceEquals(_cartonSKU, value)) {
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null) {
                        // The parent is identified by two keys, so both IDCarton and IDSKUEmpresa
                        // must match the new CartonSKU once this row is tracked and not Added.
                        if (IDCarton != value.IDCarton
                            || IDSKUEmpresa != value.IDSKUEmpresa) {
                            throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = ChangeTracker.ManualPropertySet?null:this._cartonSKU;
                    this._cartonSKU = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCartonSKU(previousValue);
                        OnNavigationPropertyChanged("CartonSKU");
                    }
                }
            }
        }
        private CartonSKU _cartonSKU;

        /// <summary>
        /// Relación con UnidadFisica
        /// </summary>
        [DataMember]
        public UnidadFisica UnidadFisica {
            get {  
                return _unidadFisica;
            }
            set {
                if (!ReferenceEquals(_unidadFisica, value)) {
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null) {
                        // UnidadFisica is part of this row's key, so after the row exists it can
                        // only be replaced by an object with the same IDUnidadFisica.
                        if (IDUnidadFisica != value.IDUnidadFisica) {
                            throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = ChangeTracker.ManualPropertySet?null:this._unidadFisica;
                    this._unidadFisica = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadFisica(previousValue);
                        OnNavigationPropertyChanged("UnidadFisica");
                    }
                }
            }
        }
        private UnidadFisica _unidadFisica;
        #endregion
        #endregion
        #region Change Tracking

        /// <summary>
        /// Se dispara cuando hay algun cambio en el tracker de propiedades
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Se dispara cuando hay algun cambio en el navigation property
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
    		add { _propertyChanged += value; }
    		remove { _propertyChanged -= value; }
    	}
    	event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Instancia de objeto que realiza tracking de propiedades
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker {
            get {
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set {
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Controlador de limpieza de campos de navegación cuando el objeto se convierte en borrado
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Borra lo que está seteado por default debido a cascade delete. Este método es llamado cuando el objeto es marcado como borrado
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Método usado por EntityFramework para saber en donde hay un proceso de deserializacion
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Método que se dispara cuando DataContractSerializer comienza a deserializar el objeto en memoria
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) {
            IsDeserializing = true;
        }

        /// <summary>
        /// Método que se dispara cuando DataContractSerializer termina el proceso de deserializar el objeto en memoria
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Limpia las propiedades de navegación
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            CartonSKU = null;
            // There is no child collection here, so deletion only leaves the parent CartonSKU and
            // the UnidadFisica inverse collections.
            UnidadFisica = null;
        }
        #endregion
        #region Association Fixup
        /// <summary>
        /// Hace un fixup en los campos de navegación y los ID si los objetos relacionados con este cambiaron
        /// </summary>
        private void FixupCartonSKU(CartonSKU previousValue) {
            if (IsDeserializing) {
                return;
            }

            // The row leaves the old parent's collection first; that removal raises the parent's
            // fixup, which marks the row Deleted if it was already saved.
            if (previousValue != null && previousValue.CartonSKUsUFs.Contains(this)) {
                previousValue.CartonSKUsUFs.Remove(this);
            }

            if (CartonSKU != null) {
                if (!CartonSKU.CartonSKUsUFs.Contains(this)) {
                    CartonSKU.CartonSKUsUFs.Add(this);
                }
                // Both parent key parts are copied in turn; each goes through its setter, and each
                // keeps CartonSKU because the IDs now match.
                if (IDCarton != CartonSKU.IDCarton) {
                    IDCarton = CartonSKU.IDCarton;
                }
                if (IDSKUEmpresa != CartonSKU.IDSKUEmpresa) {
                    IDSKUEmpresa = CartonSKU.IDSKUEmpresa;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled) {
                if (ChangeTracker.OriginalValues.ContainsKey("CartonSKU") 
                    && ChangeTracker.OriginalValues["CartonSKU"] == CartonSKU) {
                    ChangeTracker.OriginalValues.Remove("CartonSKU");
                }
                else {
                    ChangeTracker.RecordOriginalValue("CartonSKU", previousValue);
                }
                if (CartonSKU != null && !CartonSKU.ChangeTracker.ChangeTrackingEnabled) {
                    CartonSKU.StartTracking();
                }
            }
        }
        /// <summary>
        /// Hace un fixup en los campos de navegación y los ID si los objetos relacionados con este cambiaron
        /// </summary>
        private void FixupUnidadFisica(UnidadFisica previousValue) {
            if (IsDeserializing) {
                return;
            }

            // Keeps UnidadFisica.CartonsSKUs in step with this navigation, so a row is listed
            // under exactly one physical unit.
            if (previousValue != null && previousValue.CartonsSKUs.Contains(this)) {
                previousValue.CartonsSKUs.Remove(this);
            }

            if (UnidadFisica != null) {
                if (!UnidadFisica.CartonsSKUs.Contains(this)) {
                    UnidadFisica.CartonsSKUs.Add(this);
                }
                // Copies the unit's ID into the key; done after joining the collection so the
                // setter does not clear the just-assigned navigation.
                if (IDUnidadFisica != UnidadFisica.IDUnidadFisica) {
                    IDUnidadFisica = UnidadFisica.IDUnidadFisica;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled) {
                // Returning to the recorded original UnidadFisica erases the recorded change
                // instead of adding a second one.
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadFisica") 
                    && ChangeTracker.OriginalValues["UnidadFisica"] == UnidadFisica) {
                    ChangeTracker.OriginalValues.Remove("UnidadFisica");
                }
                else {
                    ChangeTracker.RecordOriginalValue("UnidadFisica", previousValue);
                }
                if (UnidadFisica != null && !UnidadFisica.ChangeTracker.ChangeTrackingEnabled) {
                    UnidadFisica.StartTracking();
                }
            }
        }
        #endregion

        /// <summary>
        /// Devuelve el hashcode del objeto
        /// </summary>
        /// <returns>Hashcode del objeto</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sobre-escritura del metodo Equals teniendo en cuenta que siempre estamos trabajando con proxies del EntityFramework
        /// </summary>
        public override bool Equals(object o) {
            var entity = o as CartonSKUUF;
            if (entity == null) {
                return false;
            }
            // Equality is per-instance, matching the hash codes that come from the base object,
            // so distinct instances never compare equal even with the same key parts.
            return ReferenceEquals(this, entity);
        }
    }
}
