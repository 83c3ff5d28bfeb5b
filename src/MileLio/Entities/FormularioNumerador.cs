/*
 * A serializable self-tracking entity that keeps a named record tied to one Sucursal, along with
 * its scalar data and several child collections. Scalar setters pass the old value to the shared
 * ObjectChangeTracker and move the tracker to Modified. Navigation setters and collection handlers
 * keep both sides of each relationship in step, so setting Sucursal or adding a POS also updates
 * the other object. While data-contract deserialization runs, IsDeserializing turns the fixup
 * handlers off, and the after-deserialization callback turns change tracking on. Moving the
 * tracker to Deleted clears every navigation property, which detaches this object from related
 * entities through those same handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using System.ComponentModel;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity. This matters because Sucursal
    /// refers back to this object through its Impresoras collection, and without it that cycle
    /// could not be written. The KnownType entries list the related entity types the serializer
    /// must accept in this graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(AnulacionFormulario))]
    [KnownType(typeof(DocumentoFormulario))]
    [KnownType(typeof(DocumentoFormularioOtros))]
    public class FormularioNumerador: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        public const string TRANSACT_DOCS_NAME = "TRANSACT_DOCS";
        public const string TICKET_CAMBIO_NAME = "TICKET_CAMBIO";
        /// <summary>
        /// Defaults to true, so a new instance reports true until something sets it. Assigning true
        /// to a fresh object is not a change, and the setter records nothing.
        /// </summary>
        private bool _nroUnicoEmpresa = true;

        /// <summary>
        /// One field backs both ID and IDImpresora, so the two always read the same value.
        /// </summary>
        private Int64 _iDImpresora;
        private string _ultimaSerieImpresa;
        private Nullable<Int64> _ultimoNumeroImpreso;
        private string _nombre;
        private Int64 _iDSucursal;
        private Int64 _usrCreacion;
        private DateTime _fechaCreacion;
        private Nullable<Int64> _usrModificacion;
        private Nullable<DateTime> _fechaModificacion;
        private Nullable<double> _dato1;
        private Nullable<double> _dato2;
        private Nullable<double> _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private bool _internoSistema;
        private Sucursal _sucursal;
        private TrackableCollection<POS> _pOSsFacturas;
        private TrackableCollection<POS> _pOSsRemitos;
        private TrackableCollection<AnulacionFormulario> _anulaciones;
        private TrackableCollection<DocumentoFormulario> _documentosFormularios;
        private TrackableCollection<DocumentoFormularioOtros> _documentoFormularioOtros;
        private ObjectChangeTracker _changeTracker;

        #region MetadataProperties
        /// <summary>
        /// Read-only alias of the key. GetHashCode reads it.
        /// </summary>
        [DataMember]
        public Int64 ID
        {
            get { return _iDImpresora; }
        }
        /// <summary>
        /// Gives the key property's name without an instance. The string must match the IDImpresora
        /// property name, or code that looks the key up by name will miss it.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDImpresora"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDImpresora"; }
        }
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
        #endregion

        #region Scalar Properties
        #region IDImpresora
        /// <summary>
        /// This is the key. Unlike the other scalar setters, it records no original value.
        /// </summary>
        [DataMember]
        public Int64 IDImpresora
        {
            get { return _iDImpresora; }
            set
            {
                if(_iDImpresora != value)
                {
                    // A key change is allowed only while tracking is off or the object is still
                    // Added. For example, changing the key on a tracked Unchanged or Modified
                    // object throws, but changing it on a freshly added one does not.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDImpresora' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDImpresora = value;
                    OnPropertyChanged("IDImpresora");
                }
            }
        }
        #endregion
        #region UltimaSerieImpresa
        [DataMember]
        public string UltimaSerieImpresa
        {
            get { return _ultimaSerieImpresa; }
            set
            {
                // Strings are compared by value, so assigning an equal string is a no-op. Nothing
                // is recorded and no event is raised.
                if(_ultimaSerieImpresa != value)
                {
                    // The old value is passed to the tracker before the field is overwritten. The
                    // next line's OnPropertyChanged then moves the state to Modified unless it is
                    // Added or Deleted.
                    ChangeTracker.RecordOriginalValue("UltimaSerieImpresa", _ultimaSerieImpresa);
                    _ultimaSerieImpresa = value;
                    OnPropertyChanged("UltimaSerieImpresa");
                }
            }
        }
        #endregion
        #region UltimoNumeroImpreso
        [DataMember]
        public Nullable<Int64> UltimoNumeroImpreso
        {
            get { return _ultimoNumeroImpreso; }
            set
            {
                // Lifted nullable comparison: null to 5 counts as a change, while null to null and
                // 5 to 5 do not.
                if(_ultimoNumeroImpreso != value)
                {
                    ChangeTracker.RecordOriginalValue("UltimoNumeroImpreso", _ultimoNumeroImpreso);
                    _ultimoNumeroImpreso = value;
                    OnPropertyChanged("UltimoNumeroImpreso");
                }
            }
        }
        #endregion
        #region Nombre
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if(_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        #endregion
        #region IDSucursal
        [DataMember]
        public Int64 IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                // The old foreign key is passed to the tracker before any reference cleanup runs.
                if(_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // Skipped during deserialization, because members can arrive in any order
                    // there. Clearing Sucursal at that point could drop a reference that was just
                    // read.
                    if(!IsDeserializing)
                    {
                        // Keeps the key and the loaded reference in agreement. For example, if
                        // Sucursal.IDSucursal is 3 and this is set to 5, Sucursal becomes null,
                        // and FixupSucursal removes this from that Sucursal's Impresoras before
                        // _iDSucursal takes 5. Setting Sucursal to null does not write IDSucursal
                        // back, so this does not recurse.
                        if(this.Sucursal != null && this.Sucursal.IDSucursal != value)
                        {
                            this.Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        #endregion
        #region UsrCreacion
        [DataMember]
        public Int64 UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if(_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        #endregion
        #region FechaCreacion
        [DataMember]
        public DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
            set
            {
                if(_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        #endregion
        #region UsrModificacion
        [DataMember]
        public Nullable<Int64> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                if(_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        #endregion
        #region FechaModificacion
        [DataMember]
        public Nullable<DateTime> FechaModificacion
        {
            get { return _fechaModificacion; }
            set
            {
                if(_fechaModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        #endregion
        #region Dato1
        [DataMember]
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                if(_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        #endregion
        #region Dato2
        [DataMember]
        public Nullable<double> Dato2
        {
            get { return _dato2; }
            set
            {
                if(_dato2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }
        #endregion
        #region Dato3
        [DataMember]
        public Nullable<double> Dato3
        {
            get { return _dato3; }
            set
            {
                if(_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        #endregion
        #region Dato4
        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                if(_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        #endregion
        #region Dato5
        [DataMember]
        public string Dato5
        {
            get { return _dato5; }
            set
            {
                if(_dato5 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato5", _dato5);
                    _dato5 = value;
                    OnPropertyChanged("Dato5");
                }
            }
        }
        #endregion
        #region Dato6
        [DataMember]
        public string Dato6
        {
            get { return _dato6; }
            set
            {
                if(_dato6 != value)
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
        /// Byte arrays are compared by reference, not by contents. A new array holding the same
        /// bytes still counts as a change and is recorded.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                if(_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        #endregion
        #region InternoSistema
        [DataMember]
        public bool InternoSistema
        {
            get { return _internoSistema; }
            set
            {
                if(_internoSistema != value)
                {
                    ChangeTracker.RecordOriginalValue("InternoSistema", _internoSistema);
                    _internoSistema = value;
                    OnPropertyChanged("InternoSistema");
                }
            }
        }
        #endregion
        #region NroUnicoEmpresa
        [DataMember]
        public bool NroUnicoEmpresa
        {
            get { return _nroUnicoEmpresa; }
            set
            {
                if(_nroUnicoEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("NroUnicoEmpresa", _nroUnicoEmpresa);
                    _nroUnicoEmpresa = value;
                    OnPropertyChanged("NroUnicoEmpresa");
                }
            }
        }
        #endregion
        #endregion

        #region Navigation Properties
    
        #region Sucursal
        /// <summary>
        /// Setting this also updates the inverse side: this object is moved between the old and new
        /// Sucursal's Impresoras, and IDSucursal is copied from the new value.
        /// </summary>
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                // Compared by reference, so assigning an equal but distinct Sucursal instance
                // still runs the fixup.
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    // While ManualPropertySet is on, only the field changes. No inverse update, no
                    // original-value record and no notification take place. The previous value is
                    // captured only when the fixup will use it.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        // Navigation changes raise PropertyChanged without touching the tracker
                        // state. Their tracking is done through the original-value record in
                        // FixupSucursal.
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        #endregion

        #region POSsFacturas
        [DataMember]
        public TrackableCollection<POS> POSsFacturas
        {
            // Created on first read and subscribed at once, so even the first Add runs
            // FixupPOSsFacturas.
            get
            {
                if (_pOSsFacturas == null)
                {
                    _pOSsFacturas = new TrackableCollection<POS>();
                    _pOSsFacturas.CollectionChanged += FixupPOSsFacturas;
                }
                return _pOSsFacturas;
            }
            set
            {
                // Replacing the whole collection is refused while tracking is on, unless
                // ManualPropertySet is set. The handler is moved from the old collection to the
                // new one. Items already inside the new collection raise no CollectionChanged, so
                // they get no fixup.
                if (!ReferenceEquals(_pOSsFacturas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_pOSsFacturas != null)
                    {
                        _pOSsFacturas.CollectionChanged -= FixupPOSsFacturas;
                    }
                    _pOSsFacturas = value;
                    if (_pOSsFacturas != null)
                    {
                        _pOSsFacturas.CollectionChanged += FixupPOSsFacturas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("POSsFacturas");
                    }
                }
            }
        }
        #endregion

        #region POSsRemitos
        /// <summary>
        /// Same pattern as POSsFacturas. Here the fixup sets each POS's ImpresoraRemitos instead of
        /// ImpresoraFacturas.
        /// </summary>
        [DataMember]
        public TrackableCollection<POS> POSsRemitos
        {
            get
            {
                if (_pOSsRemitos == null)
                {
                    _pOSsRemitos = new TrackableCollection<POS>();
                    _pOSsRemitos.CollectionChanged += FixupPOSsRemitos;
                }
                return _pOSsRemitos;
            }
            set
            {
                if (!ReferenceEquals(_pOSsRemitos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_pOSsRemitos != null)
                    {
                        _pOSsRemitos.CollectionChanged -= FixupPOSsRemitos;
                    }
                    _pOSsRemitos = value;
                    if (_pOSsRemitos != null)
                    {
                        _pOSsRemitos.CollectionChanged += FixupPOSsRemitos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("POSsRemitos");
                    }
                }
            }
        }
        #endregion

        #region Anulaciones
        /// <summary>
        /// Same lazy creation and replacement rules as the POS collections. Its fixup sets each
        /// item's Formulario to this object.
        /// </summary>
        [DataMember]
        public TrackableCollection<AnulacionFormulario> Anulaciones
        {
            get
            {
                if (_anulaciones == null)
                {
                    _anulaciones = new TrackableCollection<AnulacionFormulario>();
                    _anulaciones.CollectionChanged += FixupAnulaciones;
                }
                return _anulaciones;
            }
            set
            {
                if (!ReferenceEquals(_anulaciones, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_anulaciones != null)
                    {
                        _anulaciones.CollectionChanged -= FixupAnulaciones;
                    }
                    _anulaciones = value;
                    if (_anulaciones != null)
                    {
                        _anulaciones.CollectionChanged += FixupAnulaciones;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Anulaciones");
                    }
                }
            }
        }
        #endregion

        #region DocumentosFormularios
        /// <summary>
        /// Same rules as Anulaciones. Added items get Formulario pointed at this object.
        /// </summary>
        [DataMember]
        public TrackableCollection<DocumentoFormulario> DocumentosFormularios
        {
            get
            {
                if (_documentosFormularios == null)
                {
                    _documentosFormularios = new TrackableCollection<DocumentoFormulario>();
                    _documentosFormularios.CollectionChanged += FixupDocumentosFormularios;
                }
                return _documentosFormularios;
            }
            set
            {
                if (!ReferenceEquals(_documentosFormularios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_documentosFormularios != null)
                    {
                        _documentosFormularios.CollectionChanged -= FixupDocumentosFormularios;
                    }
                    _documentosFormularios = value;
                    if (_documentosFormularios != null)
                    {
                        _documentosFormularios.CollectionChanged += FixupDocumentosFormularios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("DocumentosFormularios");
                    }
                }
            }
        }
        #endregion

        #region DocumentoFormularioOtros
        /// <summary>
        /// Same rules as the other collections. Its fixup sets each item's FormularioNumerador
        /// instead of a Formulario property.
        /// </summary>
        [DataMember]
        public TrackableCollection<DocumentoFormularioOtros> DocumentoFormularioOtros
        {
            get
            {
                if (_documentoFormularioOtros == null)
                {
                    _documentoFormularioOtros = new TrackableCollection<DocumentoFormularioOtros>();
                    _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros;
                }
                return _documentoFormularioOtros;
            }
            set
            {
                if (!ReferenceEquals(_documentoFormularioOtros, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_documentoFormularioOtros != null)
                    {
                        _documentoFormularioOtros.CollectionChanged -= FixupDocumentoFormularioOtros;
                    }
                    _documentoFormularioOtros = value;
                    if (_documentoFormularioOtros != null)
                    {
                        _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("DocumentoFormularioOtros");
                    }
                }
            }
        }
        #endregion

        #endregion

        #region ChangeTracking
    
        #region Property and Method used for Change Tracking
        /// <summary>
        /// State transitions: Unchanged or Modified becomes Modified, while Added and Deleted are
        /// kept. This way a new object stays an insert and a deleted one stays a delete after
        /// further edits.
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
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface. Add and remove forward to the private _propertyChanged event that both notify
        /// methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Created lazily and hooked to HandleObjectStateChanging. The setter moves that
        /// subscription, so a replaced tracker stops driving this object. After assigning null, the
        /// next read creates a fresh tracker.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get {
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set {
                if (_changeTracker != null) {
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
        /// Runs when the tracker's state is about to change. A move to Deleted detaches all
        /// relationships first, so the object being deleted is no longer referenced from
        /// Sucursal.Impresoras or from its child collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Not subscribed anywhere in this class. When attached to another entity's
        /// ObjectStateChanging, it makes that entity's deletion cascade to this one through
        /// MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the two serialization callbacks below. Every fixup method returns
        /// early while it is set, and the IDSucursal setter skips its reference check.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #region Deserialization Methods
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Deserialized objects come back with tracking switched on, so later edits are
            // recorded against the state they arrived with.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        /// <summary>
        /// Sucursal is cleared first, so FixupSucursal removes this from its Impresoras. Each
        /// collection is then cleared through its own instance, so any removal notification it
        /// raises reaches the matching fixup handler. A collection that was never read is created
        /// here just to be cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Sucursal = null;
            POSsFacturas.Clear();
            POSsRemitos.Clear();
            Anulaciones.Clear();
            DocumentosFormularios.Clear();
            this.DocumentoFormularioOtros.Clear();
        }
        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Runs after _sucursal has already been replaced. The Contains checks stop the inverse
        /// collection from gaining duplicates or failing on a missing entry.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Impresoras.Contains(this))
            {
                previousValue.Impresoras.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.Impresoras.Contains(this))
                {
                    Sucursal.Impresoras.Add(this);
                }
                // Copying the key last keeps IDSucursal equal to the new reference. Because the
                // IDs now match, the IDSucursal setter will not null Sucursal again.
                IDSucursal = Sucursal.IDSucursal;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reassigning the original reference cancels the change. For example, A to B
                // records A as the original, and a later B to A finds the stored A equal to the
                // current A, so the entry is removed instead of recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                // A newly linked Sucursal is put under tracking too, so edits on both ends are
                // recorded.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles Add, Remove and Replace alike, because it processes NewItems and OldItems
        /// independently. A Replace therefore attaches the new POS and detaches the old one.
        /// </summary>
        private void FixupPOSsFacturas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (POS item in e.NewItems)
                {
                    // The back-reference is set for every added item, whether or not tracking is
                    // on. Only the tracker bookkeeping below depends on ChangeTrackingEnabled.
                    item.ImpresoraFacturas = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("POSsFacturas", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (POS oldItem in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A POS that has
                    // already been moved to another instance keeps its new owner.
                    if (ReferenceEquals(oldItem.ImpresoraFacturas, this))
                    {
                        oldItem.ImpresoraFacturas = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("POSsFacturas", oldItem);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPOSsFacturas, applied to ImpresoraRemitos and recorded under
        /// "POSsRemitos". A POS can therefore sit in both collections with separate
        /// back-references.
        /// </summary>
        private void FixupPOSsRemitos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (POS item in e.NewItems)
                {
                    item.ImpresoraRemitos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("POSsRemitos", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (POS oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.ImpresoraRemitos, this))
                    {
                        oldItem.ImpresoraRemitos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("POSsRemitos", oldItem);
                    }
                }
            }
        }
    
        /// <summary>
        /// Attaches added items through Formulario and starts their tracking when this object is
        /// tracked. Removed items are detached only if they still point here.
        /// </summary>
        private void FixupAnulaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AnulacionFormulario item in e.NewItems)
                {
                    item.Formulario = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Anulaciones", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (AnulacionFormulario oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Formulario, this))
                    {
                        oldItem.Formulario = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Anulaciones", oldItem);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupAnulaciones for DocumentoFormulario items. The name recorded with the
        /// tracker must match the DocumentosFormularios property name.
        /// </summary>
        private void FixupDocumentosFormularios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DocumentoFormulario item in e.NewItems)
                {
                    item.Formulario = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DocumentosFormularios", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (DocumentoFormulario oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Formulario, this))
                    {
                        oldItem.Formulario = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DocumentosFormularios", oldItem);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, but the back-reference property is FormularioNumerador, and records go under
        /// "DocumentoFormularioOtros".
        /// </summary>
        private void FixupDocumentoFormularioOtros(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DocumentoFormularioOtros item in e.NewItems)
                {
                    item.FormularioNumerador = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DocumentoFormularioOtros", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (DocumentoFormularioOtros oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.FormularioNumerador, this))
                    {
                        oldItem.FormularioNumerador = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DocumentoFormularioOtros", oldItem);
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// A positive ID is narrowed to int, so IDs above the int range collide. For example,
        /// 4294967297 hashes as 1. An object without a positive ID uses the reference hash, so its
        /// hash changes once a positive ID is assigned. An instance put into a hashed collection
        /// before that point can no longer be found there afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// The getter narrows the Int64 value explicitly. Values outside the int range do not come
        /// through intact: they wrap or throw, depending on the overflow-check setting. The setter
        /// widens implicitly and goes through the tracked UltimoNumeroImpreso setter, so null stays
        /// null.
        /// </summary>
        public int? UltimoNumeroImpresoInt 
        {
            get { return (int?)UltimoNumeroImpreso; }
            set { UltimoNumeroImpreso = value; }
        }

        //Valida que todos los campos requeridos de un impresora entidad
        public void Validate()
        {
            // The trimmed value is assigned back through the setter, so trimming that alters the
            // name is recorded and marks the object Modified.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            // The check runs on the value after TrimOrEmpty has processed it, not on the raw
            // input.
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException((ISTEntity)this, "Nombre");
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniqueKeyProperties = new List<UniqueConstraint>();
            // Declares one uniqueness rule over the pair Sucursal and Nombre. The lambdas name the
            // members involved, and the first argument is passed as null.
            uniqueKeyProperties.Add(new UniqueConstraint<FormularioNumerador>(null, x => x.Sucursal, x => x.Nombre));
            return uniqueKeyProperties;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual and is paired with the ID-based GetHashCode
            // override above.
            return this.IsEntityEqual(o);
        }
        public override string ToString()
        {
            // Returns Nombre unchanged, so it can be null before Validate has run.
            return Nombre;
        }

        public string NombreWithSucursal
        {
            get
            {
                // Depends on the loaded reference, not on IDSucursal. For example, Nombre "Caja 1"
                // with Sucursal.Nombre "Centro" gives "Caja 1 (Centro)". When only the key is set,
                // the result is just "Caja 1".
                if (this.Sucursal != null)
                    return Nombre + " (" + this.Sucursal.Nombre + ")";
                return this.Nombre;
            }
        }
    }
}
