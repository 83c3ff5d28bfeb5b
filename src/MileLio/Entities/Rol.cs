/*
 * Defines the role entity as a self-tracking object. Each non-key scalar setter hands the value
 * being replaced to an ObjectChangeTracker and marks the entity Modified. Five collection
 * properties keep both ends of their associations in step through CollectionChanged handlers. The
 * tracker is created lazily, and when the entity moves to Deleted its collections are emptied so
 * related items lose their link to it. DataContract callbacks suspend association fixup while a
 * graph is being deserialized, then switch tracking on. Validation, a uniqueness rule on Nombre,
 * hashing by ID and delegated equality are what persistence code gets through the ISTEntity side.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the DataContractSerializer write each object once and refer back to
    /// it by id, which lets the two-way links between a role and its related entities serialize
    /// without looping. The KnownType list names the element types of the five collections.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(PermisoSeguridad))]
    [KnownType(typeof(TipoMovimientoCaja))]
    [KnownType(typeof(Funcion))]
    [KnownType(typeof(ConsultaSQL))]
    [KnownType(typeof(TipoDocumento))]
    public class Rol: IObjectWithChangeTracker, INotifyPropertyChanged,ISTAuditableEntity,ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDRol for the ISTEntity contract; it reads the same backing field, so
        /// it changes whenever IDRol is set.
        /// </summary>
        [DataMember]
        public long ID { get { return _iDRol; } }

        /// <summary>
        /// StaticIDPropertyName use for get entity ID PropertyName, useful if you build fowards base on ISTEntity
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            // Matches the name of the key property IDRol; keep the two in step if the key property
            // is renamed.
            get { return "IDRol"; }
        }
        /// <summary>
        /// IDPropertyName use for get entity ID PropertyName, useful if you build fowards base on ISTEntity
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            // Instance counterpart of StaticIDPropertyName, returning the same string.
            get { return "IDRol"; }
        }
        /// <summary>
        /// IDPropertyName use for get entity ID StaticHasOnePropertyID, useful if you build fowards base on ISTEntity
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            // True because the key is the single property IDRol.
            get { return true; }
        }

        /// <summary>
        /// HasOnePropertyID use for get entity ID HasOnePropertyID, useful if you build fowards base on ISTEntity
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        /// <summary>
        /// The key setter records no original value. Once tracking is on, a different key is
        /// accepted only while the entity is Added, so a tracked Unchanged, Modified or Deleted
        /// role throws InvalidOperationException. Assigning the current value is a no-op and never
        /// throws.
        /// </summary>
        [DataMember]
        public long IDRol
        {
            get { return _iDRol; }
            set
            {
                if (_iDRol != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDRol' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDRol = value;
                    OnPropertyChanged("IDRol");
                }
            }
        }
        /// <summary>
        /// Starts at 0 until assigned; GetHashCode treats any value that is not positive as having
        /// no key yet.
        /// </summary>
        private long _iDRol;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Equal values skip recording and notification, so assigning the current value
                // leaves the entity's state untouched: setting Nombre from "Caja" to "Caja" does
                // nothing.
                if (_nombre != value)
                {
                    // The value is recorded before the field is overwritten, so the tracker is
                    // handed the value being replaced rather than the new one.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    // OnPropertyChanged is what moves an Unchanged role to Modified and raises
                    // PropertyChanged; the same three-step pattern (compare, record, notify)
                    // repeats in every scalar setter below.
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
                // DateTime equality compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and no change is recorded.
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
                // The lifted != on Nullable<long> treats null against null as equal and null
                // against 5 as different, so clearing a set value to null is recorded, while
                // clearing an already null value is not.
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
                // Same nullable comparison as UsrModificacion; null to 1.5 and 1.5 to null are
                // both recorded as changes.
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
                // String != compares contents, so assigning an equal string held in a different
                // instance is not treated as a change.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Byte arrays are compared by reference here. Assigning a fresh array with the
                // same bytes still records the old array and raises a change, while editing the
                // existing array in place does neither.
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
        public TrackableCollection<PermisoSeguridad> PermisosSeguridad
        {
            get
            {
                // The collection is created on first read, and the fixup handler is attached at
                // the same moment, so every later Add or Remove through this property gets
                // association fixup; the getter therefore never returns null.
                if (_permisosSeguridad == null)
                {
                    _permisosSeguridad = new TrackableCollection<PermisoSeguridad>();
                    _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad;
                }
                return _permisosSeguridad;
            }
            set
            {
                // Assigning the instance already held is a no-op.
                if (!ReferenceEquals(_permisosSeguridad, value))
                {
                    // While tracking is enabled, replacing the whole collection is allowed only
                    // when ManualPropertySet is on; otherwise this throws and the old collection
                    // stays.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is detached from the outgoing collection so later edits to it no
                    // longer touch this role.
                    if (_permisosSeguridad != null)
                    {
                        _permisosSeguridad.CollectionChanged -= FixupPermisosSeguridad;
                    }
                    // Items already inside the incoming collection get no fixup, because
                    // assignment raises no CollectionChanged; only later adds and removes are
                    // processed. Null is accepted, and the getter then replaces it with a new
                    // empty collection on next read.
                    _permisosSeguridad = value;
                    if (_permisosSeguridad != null)
                    {
                        _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad;
                    }
                    // Under ManualPropertySet the notification is suppressed; in either case the
                    // entity's state is not changed, since OnNavigationPropertyChanged never
                    // touches it.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PermisosSeguridad");
                    }
                }
            }
        }
        private TrackableCollection<PermisoSeguridad> _permisosSeguridad;
    
        /// <summary>
        /// Same lazy creation and replacement rules as PermisosSeguridad; its fixup handler sets
        /// RolAutoriza on each item.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoMovimientoCaja> TiposMovimientoCaja
        {
            get
            {
                if (_tiposMovimientoCaja == null)
                {
                    _tiposMovimientoCaja = new TrackableCollection<TipoMovimientoCaja>();
                    _tiposMovimientoCaja.CollectionChanged += FixupTiposMovimientoCaja;
                }
                return _tiposMovimientoCaja;
            }
            set
            {
                if (!ReferenceEquals(_tiposMovimientoCaja, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposMovimientoCaja != null)
                    {
                        _tiposMovimientoCaja.CollectionChanged -= FixupTiposMovimientoCaja;
                    }
                    _tiposMovimientoCaja = value;
                    if (_tiposMovimientoCaja != null)
                    {
                        _tiposMovimientoCaja.CollectionChanged += FixupTiposMovimientoCaja;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposMovimientoCaja");
                    }
                }
            }
        }
        private TrackableCollection<TipoMovimientoCaja> _tiposMovimientoCaja;
    
        /// <summary>
        /// Same rules as PermisosSeguridad, but this is a many-to-many link whose fixup edits each
        /// Funcion's Roles collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<Funcion> Funciones
        {
            get
            {
                if (_funciones == null)
                {
                    _funciones = new TrackableCollection<Funcion>();
                    _funciones.CollectionChanged += FixupFunciones;
                }
                return _funciones;
            }
            set
            {
                if (!ReferenceEquals(_funciones, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_funciones != null)
                    {
                        _funciones.CollectionChanged -= FixupFunciones;
                    }
                    _funciones = value;
                    if (_funciones != null)
                    {
                        _funciones.CollectionChanged += FixupFunciones;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Funciones");
                    }
                }
            }
        }
        private TrackableCollection<Funcion> _funciones;
    
        /// <summary>
        /// Same rules as Funciones; the fixup edits each ConsultaSQL's RolesAutorizados collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConsultaSQL> ConsultasSQL
        {
            get
            {
                if (_consultasSQL == null)
                {
                    _consultasSQL = new TrackableCollection<ConsultaSQL>();
                    _consultasSQL.CollectionChanged += FixupConsultasSQL;
                }
                return _consultasSQL;
            }
            set
            {
                if (!ReferenceEquals(_consultasSQL, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_consultasSQL != null)
                    {
                        _consultasSQL.CollectionChanged -= FixupConsultasSQL;
                    }
                    _consultasSQL = value;
                    if (_consultasSQL != null)
                    {
                        _consultasSQL.CollectionChanged += FixupConsultasSQL;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ConsultasSQL");
                    }
                }
            }
        }
        private TrackableCollection<ConsultaSQL> _consultasSQL;
    
        /// <summary>
        /// Same rules as Funciones; the fixup edits each TipoDocumento's RolesAutorizados
        /// collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoDocumento> Tipo_Documento
        {
            get
            {
                if (_tipo_Documento == null)
                {
                    _tipo_Documento = new TrackableCollection<TipoDocumento>();
                    _tipo_Documento.CollectionChanged += FixupTipo_Documento;
                }
                return _tipo_Documento;
            }
            set
            {
                if (!ReferenceEquals(_tipo_Documento, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tipo_Documento != null)
                    {
                        _tipo_Documento.CollectionChanged -= FixupTipo_Documento;
                    }
                    _tipo_Documento = value;
                    if (_tipo_Documento != null)
                    {
                        _tipo_Documento.CollectionChanged += FixupTipo_Documento;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Tipo_Documento");
                    }
                }
            }
        }
        private TrackableCollection<TipoDocumento> _tipo_Documento;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left as they are, so an edit neither turns a pending insert into
        /// an update nor revives a deleted role; any other state, including Unchanged, becomes
        /// Modified. The state is written even when ChangeTrackingEnabled is false.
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
        /// Raises PropertyChanged without touching State, so swapping a collection reference by
        /// itself does not make the role Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation: subscribers must attach through an
        /// INotifyPropertyChanged reference, and the private delegate below holds them.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created on first read and subscribed at once, so state transitions always reach
        /// HandleObjectStateChanging; as a DataMember it travels with the entity when serialized.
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
            // The setter moves the subscription: it unhooks the outgoing tracker, so that
            // tracker's state changes no longer clear this role's collections, then hooks the
            // incoming one. Null is accepted, and the next read creates a fresh tracker.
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
            // Only a transition to Deleted matters. Emptying the five collections lets the fixup
            // handlers drop each related item's link to this role.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Any other new state of the principal is ignored; only a move to Deleted cascades to
            // this role.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; all five fixup
        /// handlers return immediately while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are filled in, so items added to the collections while the graph
            // is rebuilt skip fixup. The serialized graph already carries both sides of each link,
            // and running fixup could record these items as new additions.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Once the graph is complete, tracking is switched on, so any edit after
            // deserialization is recorded; reading ChangeTracker here also creates a tracker if
            // none was deserialized.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each getter creates an empty collection if needed, so none of these calls meets null.
        /// Clearing relies on the collections' change notifications: items reported in OldItems are
        /// unlinked and recorded as removals by the fixup handlers, not by this method.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            PermisosSeguridad.Clear();
            TiposMovimientoCaja.Clear();
            Funciones.Clear();
            ConsultasSQL.Clear();
            Tipo_Documento.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps the single-valued side of the one-to-many link in step: each added permission
        /// points back at this role, and each removed one is released.
        /// </summary>
        private void FixupPermisosSeguridad(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PermisoSeguridad item in e.NewItems)
                {
                    // Assigned unconditionally, so adding a permission here moves it off any role
                    // it pointed to before.
                    item.Rol = this;
                    // Tracking spreads to new members: an untracked item added to a tracked role
                    // is started first, then the addition is recorded under "PermisosSeguridad",
                    // which must match the property name.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PermisosSeguridad", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PermisoSeguridad item in e.OldItems)
                {
                    // The item's Rol is cleared only if it still points here; an item already
                    // reassigned to another role keeps that link.
                    if (ReferenceEquals(item.Rol, this))
                    {
                        item.Rol = null;
                    }
                    // The removal is recorded whether or not the back reference was cleared.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PermisosSeguridad", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern as FixupPermisosSeguridad, with RolAutoriza as the item's back reference
        /// and "TiposMovimientoCaja" as the recorded property name.
        /// </summary>
        private void FixupTiposMovimientoCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoMovimientoCaja item in e.NewItems)
                {
                    item.RolAutoriza = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientoCaja", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoMovimientoCaja item in e.OldItems)
                {
                    if (ReferenceEquals(item.RolAutoriza, this))
                    {
                        item.RolAutoriza = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientoCaja", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Many-to-many fixup: the other side is a collection, so membership is checked before each
        /// add or remove instead of assigning a reference.
        /// </summary>
        private void FixupFunciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Funcion item in e.NewItems)
                {
                    // The Contains check avoids a second entry for this role in item.Roles when
                    // the other side already lists it, for example when the link was first made
                    // from the Funcion side.
                    if (!item.Roles.Contains(this))
                    {
                        item.Roles.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Funciones", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Funcion item in e.OldItems)
                {
                    // Removed only when present, so removing a Funcion that no longer lists this
                    // role leaves its Roles untouched; the removal is still recorded below.
                    if (item.Roles.Contains(this))
                    {
                        item.Roles.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Funciones", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same many-to-many pattern as FixupFunciones, applied to each ConsultaSQL's
        /// RolesAutorizados and recorded under "ConsultasSQL".
        /// </summary>
        private void FixupConsultasSQL(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConsultaSQL item in e.NewItems)
                {
                    if (!item.RolesAutorizados.Contains(this))
                    {
                        item.RolesAutorizados.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ConsultasSQL", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConsultaSQL item in e.OldItems)
                {
                    if (item.RolesAutorizados.Contains(this))
                    {
                        item.RolesAutorizados.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ConsultasSQL", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same many-to-many pattern as FixupFunciones, applied to each TipoDocumento's
        /// RolesAutorizados and recorded under "Tipo_Documento".
        /// </summary>
        private void FixupTipo_Documento(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoDocumento item in e.NewItems)
                {
                    if (!item.RolesAutorizados.Contains(this))
                    {
                        item.RolesAutorizados.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Tipo_Documento", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoDocumento item in e.OldItems)
                {
                    if (item.RolesAutorizados.Contains(this))
                    {
                        item.RolesAutorizados.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Tipo_Documento", item);
                    }
                }
            }
        }

        #endregion
    
        public override int GetHashCode()
        {
            // A positive ID hashes to the ID cast to int. ID 42 hashes to 42, and 4294967338 (2^32
            // + 42) also hashes to 42, because the cast in the default unchecked context keeps
            // only the low 32 bits. A role with ID 0 falls back to the inherited object hash.
            if (ID > 0)
                return (int)ID;
    
            return base.GetHashCode();
        }

        /// <summary>
        /// Validate data and props
        /// </summary>                
        public void Validate()
        {
            // Whatever StringUtils.TrimOrEmpty returns is written back through the Nombre setter,
            // so if it differs from the current value the old one is recorded and the role may
            // become Modified.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            
            // A null or empty name after that step throws InvalidPropertyValueException for
            // "Nombre"; no other property is checked.
            if (String.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }

        public override string ToString()
        {
            // Returns null while Nombre has not been set.
            return this.Nombre;
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> lstUniqueProps = new List<UniqueConstraint>();
            // A single UniqueConstraint over Nombre, built with null as its first argument.
            lstUniqueProps.Add(new UniqueConstraint<Rol>(null, x => x.Nombre));
            return lstUniqueProps;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated entirely to STEntityExtensions.IsEntityEqual; keep it
            // consistent with GetHashCode above, which hashes by ID.
            return STEntityExtensions.IsEntityEqual(this, o);            
        }
    }
}
