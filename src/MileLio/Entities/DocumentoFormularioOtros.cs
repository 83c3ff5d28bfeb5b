/*
 * Holds one tracked record with a key, scalar columns, foreign keys and six navigation references,
 * and keeps them consistent as values change. Each non-key scalar setter acts only when the value
 * really changes: it records the old value in the ObjectChangeTracker and calls OnPropertyChanged,
 * which marks the entity Modified unless it is Added or Deleted. Foreign-key setters detach a
 * navigation whose own key no longer matches. Navigation setters call a Fixup method that moves
 * this entity between the related objects' collections (Sucursal excepted), copies the related key
 * back, and records or drops original values. IsDeserializing suspends this synchronization during
 * data-contract deserialization, and moving to Deleted clears every navigation.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(ArqueoCaja))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(FormularioNumerador))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TipoDocumento))]
    [KnownType(typeof(POS))]
    public partial class DocumentoFormularioOtros : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias of the key field, so ID and IDDocumentoFormularioOtros always return the
        /// same value. GetHashCode uses this alias.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDDocumentoFormularioOtros; }
        }

        /// <summary>
        /// The static and instance name properties return the same key column name, and the
        /// HasOnePropertyID pair always returns true, describing a key made of one property.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDDocumentoFormularioOtros"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDDocumentoFormularioOtros"; }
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

        [DataMember]
        public long IDDocumentoFormularioOtros
        {
            get { return _iDDocumentoFormularioOtros; }
            set
            {
                if (_iDDocumentoFormularioOtros != value)
                {
                    // The key can't change while tracking is on unless the entity is Added. With
                    // tracking off, or for an Added entity, the new value is stored. Unlike the
                    // other setters, this one records no original value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDocumentoFormularioOtros' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDDocumentoFormularioOtros = value;
                    OnPropertyChanged("IDDocumentoFormularioOtros");
                }
            }
        }
        private long _iDDocumentoFormularioOtros;

        [DataMember]
        public long IDTipoDocumento
        {
            get { return _iDTipoDocumento; }
            set
            {
                if (_iDTipoDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento);
                    // Outside deserialization, a loaded TipoDocumento whose own key differs from
                    // the new value is detached first, so the navigation never points at another
                    // record than the key. Example: TipoDocumento has key 5 and 7 is assigned.
                    // TipoDocumento becomes null, FixupTipoDocumento removes this entity from its
                    // collection, and then the field becomes 7. While deserializing, the check is
                    // skipped so that restored members are taken as read.
                    if (!IsDeserializing)
                    {
                        if (TipoDocumento != null && TipoDocumento.IDTipoDocumento != value)
                        {
                            TipoDocumento = null;
                        }
                    }
                    _iDTipoDocumento = value;
                    OnPropertyChanged("IDTipoDocumento");
                }
            }
        }
        private long _iDTipoDocumento;

        [DataMember]
        public int Cantidad
        {
            get { return _cantidad; }
            set
            {
                // Assigning an equal value has no effect: no original value is recorded, no
                // notification is raised and the state does not change.
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private int _cantidad;

        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        // Clearing Cliente runs FixupCliente. Because the new Cliente is null,
                        // that method sets IDCliente to null through this same setter, and the
                        // outer assignment below then overwrites it with the requested value.
                        // Example: Cliente with key 5 is attached and 7 is assigned. Cliente
                        // becomes null, IDCliente briefly becomes null, then becomes 7. The
                        // comparisons use lifted nullable semantics, so null against any number
                        // counts as a change.
                        if (Cliente != null && Cliente.IDCliente != value)
                        {
                            Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private Nullable<long> _iDCliente;

        [DataMember]
        public string Detalle
        {
            get { return _detalle; }
            set
            {
                if (_detalle != value)
                {
                    ChangeTracker.RecordOriginalValue("Detalle", _detalle);
                    _detalle = value;
                    OnPropertyChanged("Detalle");
                }
            }
        }
        private string _detalle;

        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
                        // Same rule as the other foreign keys: a Sucursal with a different
                        // IDSucursal is detached before the new key is stored.
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private long _iDSucursal;

        [DataMember]
        public long IDFormularioNumerador
        {
            get { return _iDFormularioNumerador; }
            set
            {
                if (_iDFormularioNumerador != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFormularioNumerador", _iDFormularioNumerador);
                    if (!IsDeserializing)
                    {
                        // The related FormularioNumerador is matched on its IDImpresora value,
                        // which is the same property FixupFormularioNumerador copies back into
                        // this key.
                        if (FormularioNumerador != null && FormularioNumerador.IDImpresora != value)
                        {
                            FormularioNumerador = null;
                        }
                    }
                    _iDFormularioNumerador = value;
                    OnPropertyChanged("IDFormularioNumerador");
                }
            }
        }
        private long _iDFormularioNumerador;

        [DataMember]
        public string FormularioSerie
        {
            get { return _formularioSerie; }
            set
            {
                if (_formularioSerie != value)
                {
                    ChangeTracker.RecordOriginalValue("FormularioSerie", _formularioSerie);
                    _formularioSerie = value;
                    OnPropertyChanged("FormularioSerie");
                }
            }
        }
        private string _formularioSerie;

        [DataMember]
        public long FormularioNumero
        {
            get { return _formularioNumero; }
            set
            {
                if (_formularioNumero != value)
                {
                    ChangeTracker.RecordOriginalValue("FormularioNumero", _formularioNumero);
                    _formularioNumero = value;
                    OnPropertyChanged("FormularioNumero");
                }
            }
        }
        private long _formularioNumero;

        [DataMember]
        public string DocumentoSerie
        {
            get { return _documentoSerie; }
            set
            {
                if (_documentoSerie != value)
                {
                    ChangeTracker.RecordOriginalValue("DocumentoSerie", _documentoSerie);
                    _documentoSerie = value;
                    OnPropertyChanged("DocumentoSerie");
                }
            }
        }
        private string _documentoSerie;

        [DataMember]
        public long DocumentoNumero
        {
            get { return _documentoNumero; }
            set
            {
                if (_documentoNumero != value)
                {
                    ChangeTracker.RecordOriginalValue("DocumentoNumero", _documentoNumero);
                    _documentoNumero = value;
                    OnPropertyChanged("DocumentoNumero");
                }
            }
        }
        private long _documentoNumero;

        [DataMember]
        public bool ActiveForReplication
        {
            // The backing field is declared in the other part of this partial class, with an
            // initializer of true.
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }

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
        public long IDArqueoApertura
        {
            get { return _iDArqueoApertura; }
            set
            {
                if (_iDArqueoApertura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura);
                    if (!IsDeserializing)
                    {
                        // ArqueoApertura is matched on IDArqueoCaja, and a mismatch detaches it
                        // before the new key is stored.
                        if (ArqueoApertura != null && ArqueoApertura.IDArqueoCaja != value)
                        {
                            ArqueoApertura = null;
                        }
                    }
                    _iDArqueoApertura = value;
                    OnPropertyChanged("IDArqueoApertura");
                }
            }
        }
        private long _iDArqueoApertura;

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
        private DateTime _fechaCreacion;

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
        public Nullable<DateTime> FechaModificacion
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
        private Nullable<DateTime> _fechaModificacion;

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // The array is compared by reference, so assigning a new array with the same bytes
                // still counts as a change and is recorded.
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
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                // Nullable doubles compare with lifted operators, so replacing null with 0.0 is a
                // change. Because NaN never equals itself, assigning NaN over NaN records a change
                // every time.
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

        [DataMember]
        public long IDPos
        {
            get { return _iDPos; }
            set
            {
                if (_iDPos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPos", _iDPos);
                    if (!IsDeserializing)
                    {
                        // Matched against POS.IDPOS. A mismatch detaches the POS before the new
                        // key is stored.
                        if (POS != null && POS.IDPOS != value)
                        {
                            POS = null;
                        }
                    }
                    _iDPos = value;
                    OnPropertyChanged("IDPos");
                }
            }
        }
        private long _iDPos;

        #endregion

        #region Navigation Properties

        [DataMember]
        public ArqueoCaja ArqueoApertura
        {
            get { return _arqueoApertura; }
            set
            {
                // References are compared, not contents, so assigning the same instance does
                // nothing, while a different instance with equal data still runs the fixup.
                if (!ReferenceEquals(_arqueoApertura, value))
                {
                    // With ManualPropertySet on, the field is replaced with no fixup and no
                    // notification. Otherwise the old reference is kept, so the fixup can remove
                    // this entity from its collection and record it as the original value.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _arqueoApertura;
                    // The field is assigned before the fixup. When the fixup copies the related
                    // key into IDArqueoApertura, that setter then finds a matching navigation and
                    // does not clear it again.
                    _arqueoApertura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupArqueoApertura(previousValue);
                        OnNavigationPropertyChanged("ArqueoApertura");
                    }
                }
            }
        }
        private ArqueoCaja _arqueoApertura;

        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _cliente;
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
        private Cliente _cliente;

        [DataMember]
        public FormularioNumerador FormularioNumerador
        {
            get { return _formularioNumerador; }
            set
            {
                if (!ReferenceEquals(_formularioNumerador, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _formularioNumerador;
                    _formularioNumerador = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFormularioNumerador(previousValue);
                        OnNavigationPropertyChanged("FormularioNumerador");
                    }
                }
            }
        }
        private FormularioNumerador _formularioNumerador;

        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
                    // For Sucursal the fixup copies only the key and handles original values; no
                    // collection on the Sucursal side is touched.
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;

        [DataMember]
        public TipoDocumento TipoDocumento
        {
            get { return _tipoDocumento; }
            set
            {
                if (!ReferenceEquals(_tipoDocumento, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _tipoDocumento;
                    _tipoDocumento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDocumento(previousValue);
                        OnNavigationPropertyChanged("TipoDocumento");
                    }
                }
            }
        }
        private TipoDocumento _tipoDocumento;

        [DataMember]
        public POS POS
        {
            get { return _pOS; }
            set
            {
                if (!ReferenceEquals(_pOS, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _pOS;
                    _pOS = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPOS(previousValue);
                        OnNavigationPropertyChanged("POS");
                    }
                }
            }
        }
        private POS _pOS;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Any primitive change moves an entity in a state other than Added or Deleted to
            // Modified, while Added and Deleted entities keep their state.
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
        /// Unlike OnPropertyChanged, this leaves ChangeTracker.State untouched. For references, the
        /// fixup methods do the tracking work by recording original values.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so handlers can be attached only through an
        /// INotifyPropertyChanged reference. Both notification methods raise the private event
        /// behind it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access and hooked to its own state-change
                // event. This lets code touch ChangeTracker at any time, including from the
                // constructor and after data-contract deserialization, which runs no constructors
                // or field initializers.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked before the swap, so a replaced tracker that moves to
                // Deleted no longer clears this entity's navigations. Assigning null leaves no
                // subscription until the getter creates a fresh tracker.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Runs when the state is changing to Deleted and clears every navigation reference.
            // Through the fixups, this removes the entity from the related collections that hold
            // it.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Works only where this method is attached to another tracker's ObjectStateChanging
            // event. When that tracker moves to Deleted, this entity is marked deleted as well;
            // other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The foreign-key
        /// setters and every Fixup method check it and skip relationship synchronization while
        /// members are restored.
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
            // Tracking is switched on after each deserialization, so changes made to a received
            // entity are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its navigation setter and fixup, unless
            // ManualPropertySet is on. The entity leaves the related collections, and with
            // tracking on the old references are recorded as original values. The key fields keep
            // their values, except IDCliente, which FixupCliente sets to null.
            ArqueoApertura = null;
            Cliente = null;
            FormularioNumerador = null;
            Sucursal = null;
            TipoDocumento = null;
            POS = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Called from the ArqueoApertura setter after the field already holds the new value.
        /// previousValue is null when no reference was set before or when ManualPropertySet was on.
        /// </summary>
        private void FixupArqueoApertura(ArqueoCaja previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Removing the entity from the old owner first keeps a reassigned entity from sitting
            // in two collections at once. The Contains checks keep it from being removed or added
            // twice.
            if (previousValue != null && previousValue.DocumentoFormularioOtros.Contains(this))
            {
                previousValue.DocumentoFormularioOtros.Remove(this);
            }

            if (ArqueoApertura != null)
            {
                if (!ArqueoApertura.DocumentoFormularioOtros.Contains(this))
                {
                    ArqueoApertura.DocumentoFormularioOtros.Add(this);
                }

                // The related key is copied through the IDArqueoApertura setter, so the change is
                // recorded and notified. When the navigation is set to null, the key keeps its
                // last value.
                IDArqueoApertura = ArqueoApertura.IDArqueoCaja;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the new reference, the change has been undone and
                // the entry is dropped. Otherwise the previous reference is recorded. Example:
                // replacing A with B records A; setting A back finds A as the original and removes
                // the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ArqueoApertura")
                    && (ChangeTracker.OriginalValues["ArqueoApertura"] == ArqueoApertura))
                {
                    ChangeTracker.OriginalValues.Remove("ArqueoApertura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ArqueoApertura", previousValue);
                }
                // A newly attached related entity whose tracking is off has StartTracking called
                // on it, so its later changes are recorded too.
                if (ArqueoApertura != null && !ArqueoApertura.ChangeTracker.ChangeTrackingEnabled)
                {
                    ArqueoApertura.StartTracking();
                }
            }
        }

        /// <summary>
        /// skipKeys affects only the null case: when it is true, clearing Cliente leaves IDCliente
        /// as it is. The navigation setter calls this method with the default, false.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.DocumentoFormularioOtros.Contains(this))
            {
                previousValue.DocumentoFormularioOtros.Remove(this);
            }

            if (Cliente != null)
            {
                if (!Cliente.DocumentoFormularioOtros.Contains(this))
                {
                    Cliente.DocumentoFormularioOtros.Add(this);
                }

                IDCliente = Cliente.IDCliente;
            }
            else if (!skipKeys)
            {
                // IDCliente is nullable, so unlike the other references, clearing Cliente also
                // clears its key through the IDCliente setter.
                IDCliente = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && (ChangeTracker.OriginalValues["Cliente"] == Cliente))
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }

        private void FixupFormularioNumerador(FormularioNumerador previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.DocumentoFormularioOtros.Contains(this))
            {
                previousValue.DocumentoFormularioOtros.Remove(this);
            }

            if (FormularioNumerador != null)
            {
                if (!FormularioNumerador.DocumentoFormularioOtros.Contains(this))
                {
                    FormularioNumerador.DocumentoFormularioOtros.Add(this);
                }

                // The key comes from IDImpresora, the value the IDFormularioNumerador setter
                // compares against, so the navigation is kept.
                IDFormularioNumerador = FormularioNumerador.IDImpresora;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FormularioNumerador")
                    && (ChangeTracker.OriginalValues["FormularioNumerador"] == FormularioNumerador))
                {
                    ChangeTracker.OriginalValues.Remove("FormularioNumerador");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FormularioNumerador", previousValue);
                }
                if (FormularioNumerador != null && !FormularioNumerador.ChangeTracker.ChangeTrackingEnabled)
                {
                    FormularioNumerador.StartTracking();
                }
            }
        }

        /// <summary>
        /// No back-collection is kept on the Sucursal side. previousValue is used only for the
        /// original-value record.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Sucursal != null)
            {
                IDSucursal = Sucursal.IDSucursal;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }

        private void FixupTipoDocumento(TipoDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.DocumentoFormularioOtros.Contains(this))
            {
                previousValue.DocumentoFormularioOtros.Remove(this);
            }

            // Clearing TipoDocumento leaves IDTipoDocumento unchanged, so Validate still passes
            // its TipoDocumento check while that key is nonzero.
            if (TipoDocumento != null)
            {
                if (!TipoDocumento.DocumentoFormularioOtros.Contains(this))
                {
                    TipoDocumento.DocumentoFormularioOtros.Add(this);
                }

                IDTipoDocumento = TipoDocumento.IDTipoDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocumento")
                    && (ChangeTracker.OriginalValues["TipoDocumento"] == TipoDocumento))
                {
                    ChangeTracker.OriginalValues.Remove("TipoDocumento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDocumento", previousValue);
                }
                if (TipoDocumento != null && !TipoDocumento.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoDocumento.StartTracking();
                }
            }
        }

        private void FixupPOS(POS previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The POS side exposes its collection as DOCUMENTO_FORMULARIO_OTROS; the steps are the
            // same as in the other fixups.
            if (previousValue != null && previousValue.DOCUMENTO_FORMULARIO_OTROS.Contains(this))
            {
                previousValue.DOCUMENTO_FORMULARIO_OTROS.Remove(this);
            }

            if (POS != null)
            {
                if (!POS.DOCUMENTO_FORMULARIO_OTROS.Contains(this))
                {
                    POS.DOCUMENTO_FORMULARIO_OTROS.Add(this);
                }

                // POS.IDPOS is copied through the IDPos setter, which then sees a matching POS and
                // keeps it.
                IDPos = POS.IDPOS;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("POS")
                    && (ChangeTracker.OriginalValues["POS"] == POS))
                {
                    ChangeTracker.OriginalValues.Remove("POS");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("POS", previousValue);
                }
                if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled)
                {
                    POS.StartTracking();
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A positive key gives the key itself as the hash: ID 42 gives 42. The narrowing cast
            // keeps only the low 32 bits, so under the default unchecked conversion 4294967297
            // gives 1.
            if (ID > 0)
            {
                return (int)ID;
            }
            // A key of 0 or less falls back to object's reference-based hash, so an entity's hash
            // changes once it receives a positive key.
            return base.GetHashCode();
        }
    }
}
