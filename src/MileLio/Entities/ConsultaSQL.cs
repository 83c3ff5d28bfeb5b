/*
 * Holds one stored SQL query with its text, metadata, audit fields, parameters, views and the
 * roles allowed to use it, as a self-tracking entity. Each scalar setter ignores equal values.
 * Otherwise it hands the old value to ChangeTracker.RecordOriginalValue, stores the new one and
 * calls OnPropertyChanged, which marks the entity Modified. The three collections are created on
 * first access and wired to fixup handlers. These handlers keep the other side of each
 * relationship in step and, while tracking is on, log additions and removals. During
 * deserialization, IsDeserializing turns those handlers off, and tracking is switched on once the
 * object is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the data contract serializer write each shared object once and refer
    /// back to it, so cycles such as a parameter pointing back to its query can be serialized; the
    /// KnownType entries let the serializer accept those element types inside the collections.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ConsultaSQLParam))]
    [KnownType(typeof(ConsultaSQLView))]
    [KnownType(typeof(Rol))]
    public class ConsultaSQL : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
        /// <summary>
        /// Reads the same backing field as IDConsultaSQL, so it has no setter of its own; key
        /// changes must go through IDConsultaSQL and its tracking rule.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDConsultaSQL; }
        }
        
        /// <summary>
        /// Key property name as text, shared by the type-level and instance-level accessors so both
        /// report the same name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDConsultaSQL"; }
        }
        
        [DataMember]
        public string IDPropertyName
        {
            get { return StaticIDPropertyName; }
        }
        
        /// <summary>
        /// The key is a single property, IDConsultaSQL, so callers can treat ID as the whole key.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return StaticHasOnePropertyID; }
        }
        
        /// <summary>
        /// Key setter; assigning the value it already holds does nothing, even on a tracked entity.
        /// </summary>
        [DataMember]
        public long IDConsultaSQL
        {
            get { return _iDConsultaSQL; }
            set
            {
                if (_iDConsultaSQL != value)
                {
                    // A key may change only while tracking is off or the entity is Added; e.g. an
                    // Unchanged tracked entity going from 5 to 6 throws here, before the field is
                    // touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConsultaSQL' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConsultaSQL = value;
                    OnPropertyChanged("IDConsultaSQL");
                }
            }
        }
        private long _iDConsultaSQL;
    
        /// <summary>
        /// Same pattern as every scalar property below: compare, record the old value, assign, then
        /// notify, which also moves the state to Modified.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // String != compares contents, so assigning equal text records nothing and leaves
                // the state unchanged.
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
        [DataMember]
        public string Query
        {
            get { return _query; }
            set
            {
                if (_query != value)
                {
                    ChangeTracker.RecordOriginalValue("Query", _query);
                    _query = value;
                    OnPropertyChanged("Query");
                }
            }
        }
        private string _query;
    
        /// <summary>
        /// Audit field for the creating user; it is recorded like any other field, with no special
        /// protection.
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
    
        /// <summary>
        /// The lifted != on Nullable&lt;long&gt; treats null and any number as different, so null
        /// to 0 counts as a change, while null to null does not.
        /// </summary>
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
        /// Arrays are compared by reference, so assigning a new array with identical bytes still
        /// records the old array and marks the entity Modified.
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
    
        [DataMember]
        public bool HabilitadaSales
        {
            get { return _habilitadaSales; }
            set
            {
                if (_habilitadaSales != value)
                {
                    ChangeTracker.RecordOriginalValue("HabilitadaSales", _habilitadaSales);
                    _habilitadaSales = value;
                    OnPropertyChanged("HabilitadaSales");
                }
            }
        }
        private bool _habilitadaSales;
    
        [DataMember]
        public string Grupo
        {
            get { return _grupo; }
            set
            {
                if (_grupo != value)
                {
                    ChangeTracker.RecordOriginalValue("Grupo", _grupo);
                    _grupo = value;
                    OnPropertyChanged("Grupo");
                }
            }
        }
        private string _grupo;
    
        [DataMember]
        public string SubGrupo
        {
            get { return _subGrupo; }
            set
            {
                if (_subGrupo != value)
                {
                    ChangeTracker.RecordOriginalValue("SubGrupo", _subGrupo);
                    _subGrupo = value;
                    OnPropertyChanged("SubGrupo");
                }
            }
        }
        private string _subGrupo;
    
        [DataMember]
        public bool EsPrincipal
        {
            get { return _esPrincipal; }
            set
            {
                if (_esPrincipal != value)
                {
                    ChangeTracker.RecordOriginalValue("EsPrincipal", _esPrincipal);
                    _esPrincipal = value;
                    OnPropertyChanged("EsPrincipal");
                }
            }
        }
        private bool _esPrincipal;
    
        [DataMember]
        public bool EsReadonly
        {
            get { return _esReadonly; }
            set
            {
                if (_esReadonly != value)
                {
                    ChangeTracker.RecordOriginalValue("EsReadonly", _esReadonly);
                    _esReadonly = value;
                    OnPropertyChanged("EsReadonly");
                }
            }
        }
        private bool _esReadonly;
    
        [DataMember]
        public Nullable<int> IDInternoR2B
        {
            get { return _iDInternoR2B; }
            set
            {
                if (_iDInternoR2B != value)
                {
                    ChangeTracker.RecordOriginalValue("IDInternoR2B", _iDInternoR2B);
                    _iDInternoR2B = value;
                    OnPropertyChanged("IDInternoR2B");
                }
            }
        }
        private Nullable<int> _iDInternoR2B;
    
        [DataMember]
        public bool TipoConexionServidor
        {
            get { return _tipoConexionServidor; }
            set
            {
                if (_tipoConexionServidor != value)
                {
                    ChangeTracker.RecordOriginalValue("TipoConexionServidor", _tipoConexionServidor);
                    _tipoConexionServidor = value;
                    OnPropertyChanged("TipoConexionServidor");
                }
            }
        }
        private bool _tipoConexionServidor;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The getter creates an empty collection on first read and hooks FixupParametros to it, so
        /// items added to it at once get their back reference set.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConsultaSQLParam> Parametros
        {
            get
            {
                if (_parametros == null)
                {
                    _parametros = new TrackableCollection<ConsultaSQLParam>();
                    _parametros.CollectionChanged += FixupParametros;
                }
                return _parametros;
            }
            set
            {
                if (!ReferenceEquals(_parametros, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so edits to the
                    // discarded collection no longer touch this entity.
                    if (_parametros != null)
                    {
                        _parametros.CollectionChanged -= FixupParametros;
                    }
                    _parametros = value;
                    // Items already inside the new collection raise no CollectionChanged, so they
                    // get no back reference or tracking record from this swap.
                    if (_parametros != null)
                    {
                        _parametros.CollectionChanged += FixupParametros;
                    }
                    // Uses OnNavigationPropertyChanged, which raises the event without changing
                    // the object state.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Parametros");
                    }
                }
            }
        }
        private TrackableCollection<ConsultaSQLParam> _parametros;
    
        /// <summary>
        /// Same lazy creation and replacement rules as Parametros, wired to FixupViews.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConsultaSQLView> Views
        {
            get
            {
                if (_views == null)
                {
                    _views = new TrackableCollection<ConsultaSQLView>();
                    _views.CollectionChanged += FixupViews;
                }
                return _views;
            }
            set
            {
                if (!ReferenceEquals(_views, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_views != null)
                    {
                        _views.CollectionChanged -= FixupViews;
                    }
                    _views = value;
                    if (_views != null)
                    {
                        _views.CollectionChanged += FixupViews;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Views");
                    }
                }
            }
        }
        private TrackableCollection<ConsultaSQLView> _views;
    
        /// <summary>
        /// Many-to-many side of the link with Rol; FixupRolesAutorizados keeps each role's
        /// ConsultasSQL collection in step with this one.
        /// </summary>
        [DataMember]
        public TrackableCollection<Rol> RolesAutorizados
        {
            get
            {
                if (_rolesAutorizados == null)
                {
                    _rolesAutorizados = new TrackableCollection<Rol>();
                    _rolesAutorizados.CollectionChanged += FixupRolesAutorizados;
                }
                return _rolesAutorizados;
            }
            set
            {
                if (!ReferenceEquals(_rolesAutorizados, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_rolesAutorizados != null)
                    {
                        _rolesAutorizados.CollectionChanged -= FixupRolesAutorizados;
                    }
                    _rolesAutorizados = value;
                    if (_rolesAutorizados != null)
                    {
                        _rolesAutorizados.CollectionChanged += FixupRolesAutorizados;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("RolesAutorizados");
                    }
                }
            }
        }
        private TrackableCollection<Rol> _rolesAutorizados;

        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Unchanged or Modified becomes Modified. Added stays Added and Deleted stays Deleted, so
        /// a new entity is still inserted and a deleted one is not revived. Listeners are notified
        /// after the state change.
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
        /// Navigation changes raise the event only; collection changes are logged by the fixup
        /// handlers instead of by marking the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface; the private event stores the handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region IObjectWithChangeTracker Members
    
        /// <summary>
        /// Created lazily with HandleObjectStateChanging attached; the setter moves that handler
        /// from the old tracker to the new one, so a tracker assigned during deserialization is
        /// also hooked.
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
    
        #endregion
    
        #region ChangeTracking Methods
        
        /// <summary>
        /// When this entity's tracker moves to Deleted, all three collections are emptied through
        /// ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Handler meant for another object's ObjectStateChanging event: when that object turns
        /// Deleted, this entity is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; the fixup handlers
        /// check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Set before members are filled in, so collections rebuilt by the serializer do not
        /// trigger fixups or log additions that never happened.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After rebuilding, tracking is turned on, so any deserialized instance starts out
        /// tracked.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Clears Parametros, then Views, then RolesAutorizados; each Clear goes through the
        /// collection's own change notification.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Parametros.Clear();
            Views.Clear();
            RolesAutorizados.Clear();
        }
    
        #endregion
    
        /// <summary>
        /// For added items it sets the back reference. If this entity is tracked, it also starts
        /// tracking the item when needed and logs the addition under "Parametros".
        /// </summary>
        private void FixupParametros(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ConsultaSQLParam item in e.NewItems)
                {
                    item.ConsultaSQL = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A newly added untracked item is made tracked, so later edits to it are
                        // recorded as well.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Parametros", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (ConsultaSQLParam item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here; a parameter
                    // already moved to another query keeps its new parent.
                    if (ReferenceEquals(item.ConsultaSQL, this))
                    {
                        item.ConsultaSQL = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Parametros", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupParametros, applied to ConsultaSQLView items and logged under
        /// "Views".
        /// </summary>
        private void FixupViews(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ConsultaSQLView item in e.NewItems)
                {
                    item.ConsultaSQL = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Views", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (ConsultaSQLView item in e.OldItems)
                {
                    if (ReferenceEquals(item.ConsultaSQL, this))
                    {
                        item.ConsultaSQL = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Views", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Keeps both sides of the many-to-many link in step. The Contains checks stop a role from
        /// listing this query twice and skip removal when the role no longer lists it.
        /// </summary>
        private void FixupRolesAutorizados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Rol item in e.NewItems)
                {
                    if (!item.ConsultasSQL.Contains(this))
                    {
                        item.ConsultasSQL.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RolesAutorizados", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Rol item in e.OldItems)
                {
                    if (item.ConsultasSQL.Contains(this))
                    {
                        item.ConsultasSQL.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RolesAutorizados", item);
                    }
                }
            }
        }

        #endregion

        #region Extensions
    
        /// <summary>
        /// A saved entity hashes by its key, e.g. ID 42 gives 42; with ID 0 or below it falls back
        /// to the object's default hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)ID;
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Nombre is trimmed through its own setter, so a trim that changes the text is recorded as
        /// a change. For example "  Ventas " becomes "Ventas", while "   " ends up empty and throws
        /// for the "Nombre" property.
        /// </summary>
        public void Validate()
        {
            Nombre = Nombre.TrimOrEmpty();
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }
    
        /// <summary>
        /// Returns null rather than a list, so callers receive no unique-key definitions for this
        /// entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }
    
        #endregion
     
        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension, paired with the key-based
        /// GetHashCode above.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    
        /// <summary>
        /// Shows the query by name; returns null when Nombre has not been set.
        /// </summary>
        public override String ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// Nothing is set up here; the tracker and the three collections are created on first
        /// access to their properties.
        /// </summary>
        public ConsultaSQL()
        {
        }

        public const string NOW = "NOW";

        /// <summary>
        /// Key-column names and function-style texts kept as string constants for use elsewhere.
        /// </summary>
        public const string EMPRESA = "IDEmpresa";
        public const string SUCURSAL = "IDSucursal";
        public const string POS = "IDPOS";
        public const string USUARIO = "IDUsuario";
        public const string CATEGORIA_VALORES = "GetCategoriaValores()";
        public const string CATEGORIA_CODIGO = "GetCategoriaCodigos()";
        /// <summary>
        /// Group names offered for the Grupo property.
        /// </summary>
        public const string GRUPO_VENTAS = "Ventas";
        public const string GRUPO_STOCK = "Stock";
        public const string GRUPO_ADMINISTRACION = "Administración";
        public const string GRUPO_AUDITORIA = "Auditoría";
        public const string GRUPO_RECURSOS_HUMANOS = "Recursos Humanos";
        public const string GRUPO_IDICADORES = "Indicadores";
        public const string GRUPO_INTERFACES = "Interfaces";
        public const string GRUPO_OTROS = "Otros";

        /// <summary>
        /// The eight group constants in display order, from Ventas to Otros.
        /// </summary>
        public static List<string> GRUPOS = new List<string>()
        {GRUPO_VENTAS, GRUPO_STOCK, GRUPO_ADMINISTRACION, GRUPO_AUDITORIA, GRUPO_RECURSOS_HUMANOS, GRUPO_IDICADORES, GRUPO_INTERFACES, GRUPO_OTROS
        };
    }
}
