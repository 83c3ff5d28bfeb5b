/*
 * Defines a serializable entity that links a user, a role and an optional management unit to an
 * entity identified by a type code and an ID. It tracks its own changes through an
 * ObjectChangeTracker. Setting a scalar records its original value and marks the object Modified.
 * Setting a reference runs a fixup that keeps the related object's PermisosSeguridad collection
 * and the matching key field in step. Deserialization callbacks stop fixups and reference clearing
 * while members are filled in, then turn tracking on. Validation and unique-key rules are exposed
 * through the ISTEntity interface.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace MileLio.Entities
{
	/// <summary>
	/// IsReference = true makes the serializer keep object identity, so the cycles between this
	/// object and the related objects' PermisosSeguridad collections can be serialized. The
	/// KnownType attributes declare the three related types.
	/// </summary>
	[DataContract(IsReference = true)]
    [KnownType(typeof(UnidadGestion))][KnownType(typeof(Rol))][KnownType(typeof(Usuario))]
    public class PermisoSeguridad : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDPermisoSeguridad, used by GetHashCode below.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return IDPermisoSeguridad; }
        }

        /// <summary>
        /// The static and instance versions return the same key property name, so callers can get
        /// it with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPermisoSeguridad"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPermisoSeguridad"; }
        }

        /// <summary>
        /// Both versions report true, meaning the key is the single property IDPermisoSeguridad.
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
        public long IDPermisoSeguridad
        {
            get { return _iDPermisoSeguridad; }
            set
            {
                if (_iDPermisoSeguridad != value)
                {
                    // The key can be changed while tracking is off or the object is still Added.
                    // Changing it on any other tracked state throws before the field is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property '" + "IDPermisoSeguridad" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPermisoSeguridad = value;
                    OnPropertyChanged("IDPermisoSeguridad");
                }
            }
        }
        private long _iDPermisoSeguridad;
    
        [DataMember]
        public Nullable<long> IDUnidadGestion
        {
            get { return _iDUnidadGestion; }
            set
            {
                if (_iDUnidadGestion != value)
                {
                    // The old value is passed to RecordOriginalValue before the field changes.
                    ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion);
                    // If a loaded UnidadGestion no longer matches the new key, the reference is
                    // dropped. Its fixup removes this object from the old unit's collection and
                    // sets IDUnidadGestion to null through a nested call. That null is then
                    // overwritten by the assignment below. For example, moving from 5 to 7 ends
                    // with 7 and no reference. The check is skipped while deserializing, because
                    // the reference may not be filled in yet.
                    if (!IsDeserializing && UnidadGestion != null && UnidadGestion.IDUnidadGestion != value)
                    {
                        UnidadGestion = null;
                    }
                    _iDUnidadGestion = value;
                    OnPropertyChanged("IDUnidadGestion");
                }
            }
        }
        private Nullable<long> _iDUnidadGestion;
    
        [DataMember]
        public long IDEntidad
        {
            get { return _iDEntidad; }
            set
            {
                if (_iDEntidad != value)
                {
                    // IDEntidad has no navigation reference here, so only the original value and
                    // the change notice are needed.
                    ChangeTracker.RecordOriginalValue("IDEntidad", _iDEntidad);
                    _iDEntidad = value;
                    OnPropertyChanged("IDEntidad");
                }
            }
        }
        private long _iDEntidad;
    
        [DataMember]
        public long IDUsuario
        {
            get { return _iDUsuario; }
            set
            {
                if (_iDUsuario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario);
                    // Same reference-dropping rule as IDUnidadGestion. However, FixupUsuario does
                    // not reset this key when the reference becomes null, so the new value is
                    // simply stored.
                    if (!IsDeserializing && Usuario != null && Usuario.IDUsuario != value)
                    {
                        Usuario = null;
                    }
                    _iDUsuario = value;
                    OnPropertyChanged("IDUsuario");
                }
            }
        }
        private long _iDUsuario;
    
        [DataMember]
        public long IDRol
        {
            get { return _iDRol; }
            set
            {
                if (_iDRol != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRol", _iDRol);
                    // A loaded Rol whose IDRol differs from the new value is detached first. Its
                    // fixup leaves IDRol unchanged, and the new value is stored after it.
                    if (!IsDeserializing && Rol != null && Rol.IDRol != value)
                    {
                        Rol = null;
                    }
                    _iDRol = value;
                    OnPropertyChanged("IDRol");
                }
            }
        }
        private long _iDRol;
    
        /// <summary>
        /// Type code behind the Entidad property near the end of the class. Together with IDEntidad
        /// it identifies the target entity.
        /// </summary>
        [DataMember]
        public int tEntidad
        {
            get { return _tEntidad; }
            // The setter is internal, so code outside the assembly changes this value through the
            // Entidad property.
            internal set
            {
                if (_tEntidad != value)
                {
                    ChangeTracker.RecordOriginalValue("tEntidad", _tEntidad);
                    _tEntidad = value;
                    OnPropertyChanged("tEntidad");
                }
            }
        }
        private int _tEntidad;
    
        /// <summary>
        /// The audit fields below follow the same pattern: on any real change, record the original
        /// value, assign, and notify, which marks the object Modified.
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
                // This compares array references, not contents. Assigning a new array with equal
                // bytes still counts as a change.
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
        public UnidadGestion UnidadGestion
        {
            get { return _unidadGestion; }
            set
            {
                // Reference equality means only a different instance counts as a change. An equal
                // but distinct object still runs the fixup.
                if (!ReferenceEquals(_unidadGestion, value))
                {
                    UnidadGestion previousValue = null;
                    // With ManualPropertySet true, only the field is assigned. No fixup,
                    // original-value record or change notice happens, so collections and keys are
                    // left as they are.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadGestion;
                    }
                    _unidadGestion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup gets the previous instance so it can remove this object from
                        // that instance's collection.
                        FixupUnidadGestion(previousValue);
                        OnNavigationPropertyChanged("UnidadGestion");
                    }
                }
            }
        }
        private UnidadGestion _unidadGestion;
    
        [DataMember]
        public Rol Rol
        {
            get { return _rol; }
            set
            {
                if (!ReferenceEquals(_rol, value))
                {
                    Rol previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _rol;
                    }
                    _rol = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same flow as UnidadGestion: assign the field, then fix up the
                        // collections and IDRol, then raise the change notice.
                        FixupRol(previousValue);
                        OnNavigationPropertyChanged("Rol");
                    }
                }
            }
        }
        private Rol _rol;
    
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuario;
                    }
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same flow for Usuario, which updates IDUsuario through FixupUsuario.
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;

        #endregion

        #region ChangeTracking

	    /// <summary>
	    /// Scalar changes move Unchanged or Modified objects to Modified. Added and Deleted are
	    /// kept, so a new object stays an insert and a deleted one stays a delete.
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
	    /// Reference changes only raise the notice and do not change state. The state changes
	    /// through the key setter that the fixup calls.
	    /// </summary>
	    protected virtual void OnNavigationPropertyChanged(String propertyName)
	    {
	        if (_propertyChanged != null)
	        {
	            _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
	        }
	    }

	    /// <summary>
	    /// The event is implemented explicitly over a private backing event, so subscribers must go
	    /// through INotifyPropertyChanged.
	    /// </summary>
	    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
	    {
	        add { _propertyChanged += value; }
	        remove { _propertyChanged -= value; }
	    }
	    private event PropertyChangedEventHandler _propertyChanged;

	    [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
		    // The tracker is created on first use and HandleObjectStateChanging is attached to it,
		    // so reading ChangeTracker never returns null.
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
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker can trigger ClearNavigationProperties.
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
        /// When this object moves to Deleted, all three references are cleared. Their fixups remove
        /// it from the related objects' collections.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
           if (e.NewState == ObjectState.Deleted)
            {
                 ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Declared internal and not attached by this class. When used as a handler on another
        /// tracker, it marks this object deleted once that tracker reports Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The fixups and the
        /// key setters' reference clearing check it.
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
    		// Tracking is turned on only after all members are in place, so the values just read
    		// are not recorded as changes.
    		ChangeTracker.ChangeTrackingEnabled = true;
        }
	
	    /// <summary>
	    /// Each assignment goes through its property setter, so the matching fixup runs unless
	    /// ManualPropertySet is on.
	    /// </summary>
	    protected virtual void ClearNavigationProperties()
        {
            UnidadGestion = null;
            Rol = null;
            Usuario = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// skipKeys is false by default and only affects the null case: when true, IDUnidadGestion
        /// is kept when the reference is cleared.
        /// </summary>
        private void FixupUnidadGestion(UnidadGestion previousValue, bool skipKeys = false)
        {
            // During deserialization, the collections and keys already come from the serialized
            // data, so no fixup is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removing this object from the previous unit's collection keeps that side from still
            // listing it.
            if (previousValue != null && previousValue.PermisosSeguridad.Contains(this))
            {
                previousValue.PermisosSeguridad.Remove(this);
            }
    
            if (UnidadGestion != null)
            {
                // The Contains check prevents a duplicate entry when this object is already in the
                // collection.
                if (!UnidadGestion.PermisosSeguridad.Contains(this))
                {
                    UnidadGestion.PermisosSeguridad.Add(this);
                }
                // The key is copied from the new reference. This goes through the IDUnidadGestion
                // setter, which records the original key and marks the object Modified.
                IDUnidadGestion = UnidadGestion.IDUnidadGestion;
            }
            else if (!skipKeys)
            {
                IDUnidadGestion = null;
            }

            // If the new reference equals the recorded original, the assignment undid an earlier
            // change, so the entry is removed. Otherwise the previous value is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion") && ChangeTracker.OriginalValues["UnidadGestion"] == UnidadGestion)
                {
                    ChangeTracker.OriginalValues.Remove("UnidadGestion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                }
                // A related object attached to a tracked one is switched to tracking as well, so
                // its own changes are recorded from here on.
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadGestion.StartTracking();
                }
            }
        }

        /// <summary>
        /// Like FixupUnidadGestion, but with no skipKeys option. Clearing Rol leaves IDRol at its
        /// last value because the key cannot be null.
        /// </summary>
        private void FixupRol(Rol previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PermisosSeguridad.Contains(this))
            {
                previousValue.PermisosSeguridad.Remove(this);
            }
    
            if (Rol != null)
            {
                if (!Rol.PermisosSeguridad.Contains(this))
                {
                    Rol.PermisosSeguridad.Add(this);
                }
                // Copies the key from the new Rol. The IDRol setter sees that Rol already has this
                // key and keeps the reference.
                IDRol = Rol.IDRol;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Rol") && ChangeTracker.OriginalValues["Rol"] == Rol)
                {
                    ChangeTracker.OriginalValues.Remove("Rol");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Rol", previousValue);
                }
                if (Rol != null && !Rol.ChangeTracker.ChangeTrackingEnabled)
                {
                    Rol.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupRol for Usuario and IDUsuario. IDUsuario is only updated when a
        /// Usuario is assigned.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PermisosSeguridad.Contains(this))
            {
                previousValue.PermisosSeguridad.Remove(this);
            }
    
            if (Usuario != null)
            {
                if (!Usuario.PermisosSeguridad.Contains(this))
                {
                    Usuario.PermisosSeguridad.Add(this);
                }
                IDUsuario = Usuario.IDUsuario;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ChangeTracker.OriginalValues["Usuario"] == Usuario)
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// A positive ID is used as the hash (ID 42 gives 42). Unsaved objects with ID 0 or less
        /// fall back to the base, per-instance hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// Obtiene o fija el tipo de entidad
        /// </summary>

        public Entidad Entidad
        {
            // Converts between the stored int code and the Entidad enum. Assigning Entidad goes
            // through the internal tEntidad setter, so the change is tracked.
            get { return (Entidad)tEntidad; }
            set { tEntidad = (int)value; }
        }
        
        /// <summary>
        /// Determina si el objeto es igual al objeto especificado.
        /// </summary>
        /// <param name="o">Objeto a comparar.</param>
        /// <returns>Valor booleano verdadero si el objeto especificado es igual a este objeto, en caso contrario, falso.</returns>
        public override bool Equals(object o)
        {
            // Equality is decided by the IsEntityEqual helper. It must stay consistent with
            // GetHashCode for use in collections.
            return this.IsEntityEqual(o);
        }
        /// <summary>
        /// Ejecuta las validaciones de la entidad.
        /// </summary>
        void ISTEntity.Validate()
        {
            // IDEntidad must be positive, so 0 or a negative value fails.
            if (this.IDEntidad <= 0)
            {
                throw new InvalidPropertyValueException(this, "IDEntidad");
            }
            // A user is accepted by key or by reference. Only a zero IDUsuario together with a
            // null Usuario throws.
            if (this.IDUsuario == 0 && this.Usuario == null)
            {
                throw new InvalidPropertyValueException(this, "Usuario");
            }
            // Same rule for the role: a non-zero IDRol or a set Rol is enough.
            if (this.IDRol == 0 && this.Rol == null)
            {
                throw new InvalidPropertyValueException(this, "Rol");
            }
        }
        /// <summary>
        /// Obtiene una lista con las llaves únicas de la entidad.
        /// </summary>
        /// <returns>Lista de objetos de tipo UniqueConstraint con las propiedades que forman la llave única</returns>
        /// <remarks>Es aconsejable hacer cache de la respuesta para mejorar el performance de operaciones subsecuentes.</remarks>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            List<UniqueConstraint> returnList = new List<UniqueConstraint>();
            // One constraint is built from Usuario, tEntidad, IDEntidad and Rol, with null as its
            // first argument. A new list is built on every call.
            returnList.Add(new UniqueConstraint<PermisoSeguridad>
            (
                null, x => x.Usuario, x => x.tEntidad, x => x.IDEntidad, x => x.Rol
            ));
            return returnList;
        }
    }
}
