/*
 * Holds one Inventario record as a serializable entity that records its own edits. Each scalar
 * setter skips unchanged values, passes the old value to the ChangeTracker, raises PropertyChanged
 * and moves the entity to Modified. Each reference setter runs a Fixup method, which keeps the
 * matching ID property and the other side's Inventarios or SKUs collection in line with the new
 * reference. Both paths share the lazily built ObjectChangeTracker and the IsDeserializing flag:
 * while that flag is set, fixups and foreign-key cleanup are skipped, and once deserialization
 * ends tracking is switched on. On top of these sit EstadoInventario over tEstado, EsParcial over
 * Dato6, and Validate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so cycles such as a Deposito
    /// whose Inventarios list points back to this object serialize as references and not as endless
    /// copies; the KnownType list names the related types that can appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(InventarioSKU))]
    [KnownType(typeof(UnidadGestion))]
    [KnownType(typeof(Usuario))]
    public class Inventario : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing fields. Each one is written only inside its own property, or by the lazy
        /// creation in SKUs and ChangeTracker, so every change made in this class goes through the
        /// tracking and notification code.
        /// </summary>
        private long _iDInventario;
        private int _tEstado;
        private System.DateTime _fechaInicio;
        private Nullable<System.DateTime> _fechaFin;
        private long _iDUsuarioResponsable;
        private Nullable<long> _iDUnidadGestion;
        private Nullable<long> _iDDeposito;
        private Nullable<long> _iDDepositoUbicacion;
        private long _usrCreacion;
        private System.DateTime _fechaCreacion;
        private Nullable<long> _usrModificacion;
        private Nullable<System.DateTime> _fechaModificacion;
        private Nullable<double> _dato1;
        private Nullable<double> _dato2;
        private Nullable<double> _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private string _filtros;
        private Deposito _deposito;
        private DepositoUbicacion _depositoUbicacion;
        private TrackableCollection<InventarioSKU> _sKUs;
        private UnidadGestion _unidadGestion;
        private Usuario _usuarioResponsable;

        /// <summary>
        /// The empty private setter exists only so the serializer sees a read/write member. A value
        /// read into it is discarded, and ID always reflects _iDInventario.
        /// </summary>
        [DataMember]
        public long ID { get { return _iDInventario;} private set { } }
    
        [DataMember]
        public static string StaticIDPropertyName {get{return "IDInventario";} }
    
        /// <summary>
        /// Returns the name of the single key property, and HasOnePropertyID reports true, because
        /// the key is the one column IDInventario.
        /// </summary>
        [DataMember]
        public string IDPropertyName {get{return "IDInventario";} private set { } }
   
        [DataMember]
        public static bool StaticHasOnePropertyID{ get{return true;} }
    
        [DataMember]
        public bool HasOnePropertyID{ get{return true;} private set { } }

        [DataMember]
        public long IDInventario
        {
            get
            {
                return _iDInventario;
            }
            set
            {
                // Key guard: once tracking is on, the key can change only while the state is
                // Added. For example, setting 10 over 5 on an Unchanged, tracked entity throws,
                // while the same call before tracking starts or on a new Added entity succeeds.
                if (_iDInventario != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDInventario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDInventario = value;
                    OnPropertyChanged("IDInventario");
                }
            }
        }
        /// <summary>
        /// The setter is internal, so code outside this assembly changes the state only through
        /// EstadoInventario.
        /// </summary>
        [DataMember]
        public int tEstado
        {
            get
            {
                return _tEstado;
            }
            internal set
            {
                if (_tEstado != value)
                {
                    // The pre-change value is handed to the tracker before the field is
                    // overwritten, so the tracker sees the old value and not the new one.
                    ChangeTracker.RecordOriginalValue("tEstado", _tEstado);
                    this._tEstado = value;
                    OnPropertyChanged("tEstado");
                }
            }
        }
        [DataMember]
        public System.DateTime FechaInicio
        {
            get
            {
                return _fechaInicio;
            }
            set
            {
                if (_fechaInicio != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaInicio", _fechaInicio);
                    this._fechaInicio = value;
                    OnPropertyChanged("FechaInicio");
                }
            }
        }
        [DataMember]
        public Nullable<System.DateTime> FechaFin
        {
            get
            {
                return _fechaFin;
            }
            set
            {
                if (_fechaFin != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaFin", _fechaFin);
                    this._fechaFin = value;
                    OnPropertyChanged("FechaFin");
                }
            }
        }
        [DataMember]
        public long IDUsuarioResponsable
        {
            get
            {
                return _iDUsuarioResponsable;
            }
            set
            {
                if (_iDUsuarioResponsable != value)
                {
                    // The old key is recorded first. If a loaded UsuarioResponsable no longer
                    // matches the new key, it is then dropped so the reference and the ID cannot
                    // disagree. Example: the user has IDUsuario 5 and the property is set to 7, so
                    // UsuarioResponsable becomes null. FixupUsuarioResponsable leaves the ID alone
                    // when the reference is null, and the field then becomes 7.
                    ChangeTracker.RecordOriginalValue("IDUsuarioResponsable", _iDUsuarioResponsable);
                    // During deserialization, members arrive in no fixed order, so a key arriving
                    // before or after its reference must not wipe that reference out.
                    if (!IsDeserializing)
                    {
                        if (this.UsuarioResponsable != null && this.UsuarioResponsable.IDUsuario != value)
                        {
                            this.UsuarioResponsable = null;
                        }
                    }
                    this._iDUsuarioResponsable = value;
                    OnPropertyChanged("IDUsuarioResponsable");
                }
            }
        }
        [DataMember]
        public Nullable<long> IDUnidadGestion
        {
            get
            {
                return _iDUnidadGestion;
            }
            set
            {
                if (_iDUnidadGestion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion);
                    if (!IsDeserializing)
                    {
                        if (this.UnidadGestion != null && this.UnidadGestion.IDUnidadGestion != value)
                        {
                            this.UnidadGestion = null;
                        }
                    }
                    this._iDUnidadGestion = value;
                    OnPropertyChanged("IDUnidadGestion");
                }
            }
        }
        [DataMember]
        public Nullable<long> IDDeposito
        {
            get
            {
                return _iDDeposito;
            }
            set
            {
                // Traced example: Deposito has IDDeposito 3 and the value 7 is assigned. Setting
                // Deposito to null runs FixupDeposito, which calls this setter again with null;
                // that inner call sees 3 versus null, records the change and stores null. Back in
                // the outer call, the field is set to 7 and notified.
                if (_iDDeposito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDeposito", _iDDeposito);
                    if (!IsDeserializing)
                    {
                        if (this.Deposito != null && this.Deposito.IDDeposito != value)
                        {
                            this.Deposito = null;
                        }
                    }
                    this._iDDeposito = value;
                    OnPropertyChanged("IDDeposito");
                }
            }
        }
        [DataMember]
        public Nullable<long> IDDepositoUbicacion
        {
            get
            {
                return _iDDepositoUbicacion;
            }
            set
            {
                if (_iDDepositoUbicacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoUbicacion", _iDDepositoUbicacion);
                    if (!IsDeserializing)
                    {
                        if (this.DepositoUbicacion != null && this.DepositoUbicacion.IDDepositoUbicacion != value)
                        {
                            this.DepositoUbicacion = null;
                        }
                    }
                    this._iDDepositoUbicacion = value;
                    OnPropertyChanged("IDDepositoUbicacion");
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
                    this._usrCreacion = value;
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
                    this._fechaCreacion = value;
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
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    this._usrModificacion = value;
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
                if (_fechaModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    this._fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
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
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    this._dato1 = value;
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
                if (_dato2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                    this._dato2 = value;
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
                if (_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    this._dato3 = value;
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
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    this._dato4 = value;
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
                    this._dato5 = value;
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
                    this._dato6 = value;
                    OnPropertyChanged("Dato6");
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
                // byte[] is compared by reference, so assigning a new array with the same bytes
                // still counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    this._rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        [DataMember]
        public string Filtros
        {
            get
            {
                return _filtros;
            }
            set
            {
                if (_filtros != value)
                {
                    ChangeTracker.RecordOriginalValue("Filtros", _filtros);
                    this._filtros = value;
                    OnPropertyChanged("Filtros");
                }
            }
        }
        [DataMember]
        public Deposito Deposito
        {
            get
            {
                return _deposito;
            }
            set
            {
                // Reference comparison: assigning the same Deposito instance again does nothing,
                // even if its data differ.
                if (!ReferenceEquals(_deposito, value))
                {
                    Deposito previousValue = null;
                    // While ManualPropertySet is true, only the field is assigned: no fixup, no
                    // tracking and no notification take place.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _deposito;
                    }
                    _deposito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The previous value is needed so FixupDeposito can take this entity out
                        // of the old Deposito's Inventarios list.
                        FixupDeposito(previousValue);
                        OnNavigationPropertyChanged("Deposito");
                    }
                }
            }
        }
        [DataMember]
        public DepositoUbicacion DepositoUbicacion
        {
            get
            {
                return _depositoUbicacion;
            }
            set
            {
                if (!ReferenceEquals(_depositoUbicacion, value))
                {
                    DepositoUbicacion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _depositoUbicacion;
                    }
                    _depositoUbicacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDepositoUbicacion(previousValue);
                        OnNavigationPropertyChanged("DepositoUbicacion");
                    }
                }
            }
        }
        [DataMember]
        public TrackableCollection<InventarioSKU> SKUs
        {
            get
            {
                // The collection is created on first read and is always wired to FixupSKUs, so
                // items added through it are linked back to this Inventario.
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<InventarioSKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    // With tracking on, swapping the whole collection is refused unless
                    // ManualPropertySet is true; changes must then go through Add and Remove so
                    // that FixupSKUs can record them.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so edits to a
                    // replaced collection no longer reach FixupSKUs.
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
        [DataMember]
        public UnidadGestion UnidadGestion
        {
            get
            {
                return _unidadGestion;
            }
            set
            {
                if (!ReferenceEquals(_unidadGestion, value))
                {
                    UnidadGestion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadGestion;
                    }
                    _unidadGestion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadGestion(previousValue);
                        OnNavigationPropertyChanged("UnidadGestion");
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Deposito, but FixupUsuarioResponsable has no inverse collection to keep
        /// in line; it only copies the key.
        /// </summary>
        [DataMember]
        public Usuario UsuarioResponsable
        {
            get
            {
                return _usuarioResponsable;
            }
            set
            {
                if (!ReferenceEquals(_usuarioResponsable, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuarioResponsable;
                    }
                    _usuarioResponsable = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioResponsable(previousValue);
                        OnNavigationPropertyChanged("UsuarioResponsable");
                    }
                }
            }
        }

        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change turns Unchanged or Modified into Modified. Added and Deleted are kept,
        /// so a new entity stays an insert and a deleted one stays a delete.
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
        /// Reference changes only raise the event and leave the state alone; the Fixup methods
        /// record them in OriginalValues instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface to attach.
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
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and subscribed to HandleObjectStateChanging, so even a
                // tracker that was never assigned reacts to deletion.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Swapping trackers moves the single subscription. Setting null leaves no tracker, and
            // the next read builds a fresh one.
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

        /// <summary>
        /// When the tracker switches to Deleted, all references and SKUs are detached before the
        /// state change completes.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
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
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the ID setters and
        /// every Fixup method check it.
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
            // Tracking is turned on only after every member has been read, so the values as loaded
            // are treated as the baseline and not as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each null assignment runs its Fixup method, which removes this entity from the related
        /// Inventarios lists and sets the nullable ID properties to null. IDUsuarioResponsable
        /// keeps its value, because FixupUsuarioResponsable does not reset it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Deposito = null;
            this.DepositoUbicacion = null;
            // Clearing goes through the collection, so FixupSKUs can unlink the items that the
            // Clear call reports.
            this.SKUs.Clear();
            this.UnidadGestion = null;
            this.UsuarioResponsable = null;
        }
    
        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps both sides consistent after Deposito changes. With skipKeys false, which is the
        /// default and what the Deposito setter uses, a null reference also sets IDDeposito to
        /// null.
        /// </summary>
        private void FixupDeposito(Deposito previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removing from the old side first stops one Inventario from being listed under two
            // Depositos.
            if (previousValue != null && previousValue.Inventarios.Contains(this))
            {
                previousValue.Inventarios.Remove(this);
            }
    
            if (Deposito != null)
            {
                if (!Deposito.Inventarios.Contains(this))
                {
                    Deposito.Inventarios.Add(this);
                }
                // The ID is copied through the property, so it is recorded and notified. Because
                // the IDs now match, the IDDeposito setter does not clear the reference it was
                // just given.
                IDDeposito = Deposito.IDDeposito;
            }
            else if (!skipKeys)
            {
                IDDeposito = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the change has been undone
                // and the entry is dropped. Otherwise the previous reference is handed to the
                // tracker as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Deposito")
                    && ChangeTracker.OriginalValues["Deposito"] == Deposito)
                {
                    ChangeTracker.OriginalValues.Remove("Deposito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Deposito", previousValue);
                }
                // A related entity that is not yet tracked starts tracking here, so it joins the
                // graph in the same tracked state as this one.
                if (Deposito != null && !Deposito.ChangeTracker.ChangeTrackingEnabled)
                {
                    Deposito.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDeposito, applied to DepositoUbicacion, its Inventarios list and
        /// IDDepositoUbicacion.
        /// </summary>
        private void FixupDepositoUbicacion(DepositoUbicacion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Inventarios.Contains(this))
            {
                previousValue.Inventarios.Remove(this);
            }
    
            if (DepositoUbicacion != null)
            {
                if (!DepositoUbicacion.Inventarios.Contains(this))
                {
                    DepositoUbicacion.Inventarios.Add(this);
                }
                IDDepositoUbicacion = DepositoUbicacion.IDDepositoUbicacion;
            }
            else if (!skipKeys)
            {
                IDDepositoUbicacion = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoUbicacion")
                    && ChangeTracker.OriginalValues["DepositoUbicacion"] == DepositoUbicacion)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoUbicacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoUbicacion", previousValue);
                }
                if (DepositoUbicacion != null && !DepositoUbicacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoUbicacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDeposito, applied to UnidadGestion, its Inventarios list and
        /// IDUnidadGestion.
        /// </summary>
        private void FixupUnidadGestion(UnidadGestion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Inventarios.Contains(this))
            {
                previousValue.Inventarios.Remove(this);
            }
    
            if (UnidadGestion != null)
            {
                if (!UnidadGestion.Inventarios.Contains(this))
                {
                    UnidadGestion.Inventarios.Add(this);
                }
                IDUnidadGestion = UnidadGestion.IDUnidadGestion;
            }
            else if (!skipKeys)
            {
                IDUnidadGestion = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion")
                    && ChangeTracker.OriginalValues["UnidadGestion"] == UnidadGestion)
                {
                    ChangeTracker.OriginalValues.Remove("UnidadGestion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                }
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadGestion.StartTracking();
                }
            }
        }
    
        private void FixupUsuarioResponsable(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The key is copied only when a user is set. A null reference leaves
            // IDUsuarioResponsable unchanged, so Validate can still pass on the ID alone.
            if (UsuarioResponsable != null)
            {
                IDUsuarioResponsable = UsuarioResponsable.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioResponsable")
                    && ChangeTracker.OriginalValues["UsuarioResponsable"] == UsuarioResponsable)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioResponsable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioResponsable", previousValue);
                }
                if (UsuarioResponsable != null && !UsuarioResponsable.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioResponsable.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs for every change to SKUs. Each added item is pointed at this Inventario and
        /// recorded as an addition; each removed item is recorded as a removal.
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (InventarioSKU item in e.NewItems)
                {
                    // The back-reference is set through the item's own property, so any fixup
                    // defined on InventarioSKU runs as well.
                    item.Inventario = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (InventarioSKU item in e.OldItems)
                {
                    // The item is detached only if it still points here, so an item that has
                    // already been moved to another Inventario keeps its new parent.
                    if (ReferenceEquals(item.Inventario, this))
                    {
                        item.Inventario = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }
    
        #endregion

        /// <summary>
        /// A saved entity hashes by its ID, truncated to int: ID 42 gives 42. An entity with an ID
        /// of 0 or less falls back to the per-object hash, so two unsaved instances usually hash
        /// differently.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID > 0 ? (int)this.ID : base.GetHashCode();
        }

        /// <summary>
        /// A plain cast in both directions: an int in tEstado that matches no EstadoInventario
        /// member still comes back as that numeric value, with no error.
        /// </summary>
        public EstadoInventario EstadoInventario
        {
            get { return (EstadoInventario)this.tEstado; }
            set { this.tEstado = (int)value; }
        }	

        /// <summary>
        /// Requires either a nonzero IDUsuarioResponsable or a loaded UsuarioResponsable.
        /// </summary>
        public void Validate()
        {
            // Example: a new Inventario with ID 0 and no user throws; with only UsuarioResponsable
            // set, or only IDUsuarioResponsable 12 set, it passes.
            if (this.IDUsuarioResponsable == 0 && this.UsuarioResponsable == null)
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "UsuarioResponsable");
            }		
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must handle null.
        /// </summary>
        public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual; GetHashCode above is overridden alongside it.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        private const string STR_INV_PARCIAL = "PARCIAL";
        private const string STR_INV_TOTAL = "TOTAL";

        /// <summary>
        /// The partial flag is stored as text in Dato6: true writes PARCIAL, false writes TOTAL.
        /// Reading true requires the comparison to match PARCIAL, so TOTAL or a null Dato6 reads
        /// back as false.
        /// </summary>
        public bool EsParcial
        {
            get
            {
                return EsInventarioParcial(Dato6);
            }
            set
            {
                Dato6 = (value) ? STR_INV_PARCIAL : STR_INV_TOTAL;
            }
        }

        /// <summary>
        /// Internal and static, so other code in this assembly can test a raw Dato6 value without
        /// loading an Inventario.
        /// </summary>
        internal static bool EsInventarioParcial(string _Dato6)
        {
            return StringUtils.EqualsIgnoreCaseTrimmed(_Dato6, STR_INV_PARCIAL);
        }
    }
}
