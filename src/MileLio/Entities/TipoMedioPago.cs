/*
 * Holds one payment-method type as an entity that tracks its own changes, can be serialized and
 * raises PropertyChanged notifications. Each scalar setter ignores an unchanged value. Otherwise
 * it hands the old value to ChangeTracker, stores the new one and calls OnPropertyChanged, which
 * marks the entity Modified. The navigation members keep both sides of their relations consistent
 * through fixup methods: the TipoMedioPagoEmpresa collection and the reference to another
 * TipoMedioPago used at remittance, which is tied to the IDTipoMedioDePagoRemesa key.
 * Serialization callbacks switch fixups off while data is being read and turn tracking on
 * afterwards. Validate, GetUniqueKeyProperties, Equals and GetHashCode supply the checks and
 * identity rules used elsewhere.
 */
namespace MileLio.Entities
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using MileLio.Commons.Utils;
    using MileLio.Commons.Interfaces;
    using System.Data.Entity.Core.Objects;
    using MileLio.Commons.Exceptions.Validation;
    /// <summary>
    /// IsReference makes the data-contract serializer keep object identity, so cycles serialize as
    /// references instead of recursing forever. Examples are a TipoMedioPagoEmpresa pointing back
    /// to this entity, or an entity that names itself as its remittance type. The KnownType entries
    /// declare the related types the serializer may meet.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(TipoMedioPagoEmpresa))]
    [KnownType(typeof(TipoMedioPago))]
    public class TipoMedioPago: IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        // Code of the payment type of the customer current account.
        public const string CTACTECLI_PAGO = "CTACTECLI_PAGO";

        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the same field as IDTipoMedioPago. It bypasses the key-change guard
        /// and raises no notification, and GetHashCode reads it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTipoMedioPago; }
        }
        #region IDTipoMedioPago

        /// <summary>
        /// Returns the same name as IDPropertyName, so code that only has the type, not an
        /// instance, can find the key property name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName => "IDTipoMedioPago";

        [DataMember]
        public string IDPropertyName => "IDTipoMedioPago";

        /// <summary>
        /// Key property. Unlike the other scalars, changing it records no original value.
        /// </summary>
        [DataMember]
        public long IDTipoMedioPago
        {
            get
            {
                return _iDTipoMedioPago;
            }
            set
            {
                if (_iDTipoMedioPago != value)
                {
                    // A key can be changed only while tracking is off or while the entity is
                    // Added. For example, a new Added entity can receive its generated key, but a
                    // tracked Unchanged entity with key 7 throws if it is set to 8.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException(
                            "The property 'IDTipoMedioPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTipoMedioPago = value;
                    OnPropertyChanged("IDTipoMedioPago");
                }
            }
        }
        private long _iDTipoMedioPago;

        #endregion
        #region HasOnePropertyID

        /// <summary>
        /// Both the static and the instance flag return true: the key is the single property
        /// IDTipoMedioPago.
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
        #endregion
        #region Nombre

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Shared setter pattern used by every scalar below. Equal values are ignored, so
                // reassigning a value never marks the entity Modified. The old value is recorded
                // before the field is overwritten so the tracker gets the value being replaced.
                // Notification comes last so listeners read the new value.
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        #endregion
        #region tMedioPago

        /// <summary>
        /// Raw integer behind the TipoMPago enum property. The setter is internal, so code outside
        /// the assembly changes it through TipoMPago.
        /// </summary>
        [DataMember]
        public int tMedioPago
        {
            get { return _tMedioPago; }
            internal set
            {
                if (_tMedioPago != value)
                {
                    ChangeTracker.RecordOriginalValue("tMedioPago", _tMedioPago);
                    _tMedioPago = value;
                    OnPropertyChanged("tMedioPago");
                }
            }
        }
        private int _tMedioPago;
    
        #endregion
        #region Codigo

        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
        #endregion
        #region Descripcion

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
    
        #endregion
        #region UsrCreacion

        /// <summary>
        /// The creation audit fields are non-nullable, while UsrModificacion and FechaModificacion
        /// are nullable and may stay null when no modification has been recorded.
        /// </summary>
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
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;
    
        #endregion
        #region FechaCreacion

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
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private System.DateTime _fechaCreacion;
    
        #endregion
        #region UsrModificacion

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
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private Nullable<long> _usrModificacion;
    
        #endregion
        #region FechaModificacion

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
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaModificacion;
    
        #endregion
        #region Dato1

        /// <summary>
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 are strings. This class gives
        /// them no rules of its own and tracks them like every other scalar.
        /// </summary>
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
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private Nullable<double> _dato1;
    
        #endregion
        #region Dato2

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
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }
        private Nullable<double> _dato2;
    
        #endregion
        #region Dato3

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
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        private Nullable<double> _dato3;
    
        #endregion
        #region Dato4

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
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato4;
    
        #endregion
        #region Dato5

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
                    _dato5 = value;
                    OnPropertyChanged("Dato5");
                }
            }
        }
        private string _dato5;
    
        #endregion
        #region Dato6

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
                    _dato6 = value;
                    OnPropertyChanged("Dato6");
                }
            }
        }
        private string _dato6;
    
        #endregion
        #region RowVersion

        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // For a byte array, != compares references, not contents. Assigning a new array
                // with identical bytes still counts as a change and marks the entity Modified.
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
        #region Borrado

        [DataMember]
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
        private bool _borrado;
        #endregion
        #region HabilitadoCobranza

        [DataMember]
        public bool HabilitadoCobranza
        {
            get { return _habilitadoCobranza; }
            set
            {
                if (_habilitadoCobranza != value)
                {
                    ChangeTracker.RecordOriginalValue("HabilitadoCobranza", _habilitadoCobranza);
                    _habilitadoCobranza = value;
                    OnPropertyChanged("HabilitadoCobranza");
                }
            }
        }
        private bool _habilitadoCobranza;

        #endregion
        #region EsDepositable

        [DataMember]
        public bool EsDepositable
        {
            get
            {
                return _esDepositable;
            }
            set
            {
                if (_esDepositable != value)
                {
                    ChangeTracker.RecordOriginalValue("EsDepositable", _esDepositable);
                    _esDepositable = value;
                    OnPropertyChanged("EsDepositable");
                }
            }
        }
        private bool _esDepositable;

        #endregion
        #region CierreCajaNegativo

        [DataMember]
        public bool CierreCajaNegativo
        {
            get
            {
                return _cierreCajaNegativo;
            }
            set
            {
                if (_cierreCajaNegativo != value)
                {
                    ChangeTracker.RecordOriginalValue("CierreCajaNegativo", _cierreCajaNegativo);
                    _cierreCajaNegativo = value;
                    OnPropertyChanged("CierreCajaNegativo");
                }
            }
        }
        private bool _cierreCajaNegativo;

        #endregion
        #region SolicitarEnArqueo

        [DataMember]
        public bool SolicitarEnArqueo
        {
            get
            {
                return _solicitarEnArqueo;
            }
            set
            {
                if (_solicitarEnArqueo != value)
                {
                    ChangeTracker.RecordOriginalValue("SolicitarEnArqueo", _solicitarEnArqueo);
                    _solicitarEnArqueo = value;
                    OnPropertyChanged("SolicitarEnArqueo");
                }
            }
        }
        private bool _solicitarEnArqueo;

        #endregion
        #region IDTipoMedioDePagoRemesa

        /// <summary>
        /// Foreign key of the remittance payment type, kept in step with the
        /// TipoDeMedioDePagoAlRemesar reference.
        /// </summary>
        [DataMember]
        public Nullable<long> IDTipoMedioDePagoRemesa
        {
            get
            {
                return _iDTipoMedioDePagoRemesa;
            }
            set
            {
                if (_iDTipoMedioDePagoRemesa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoMedioDePagoRemesa", _iDTipoMedioDePagoRemesa);
                    // During deserialization, members arrive in no fixed order, so the reference
                    // is left alone. Otherwise a key read after the reference could wipe it out.
                    if (!IsDeserializing)
                    {
                        // Worked case: the reference points to an entity with ID 3 and the key is
                        // set to 5. Clearing the reference runs its fixup, which sets this key to
                        // null through this same setter. The outer call then goes on and stores 5.
                        // The result is key 5 with no reference loaded. Setting the key to 3 keeps
                        // the reference.
                        if (TipoDeMedioDePagoAlRemesar != null && TipoDeMedioDePagoAlRemesar.IDTipoMedioPago !=
                                value)
                        {
                            TipoDeMedioDePagoAlRemesar = null;
                        }
                    }
                    _iDTipoMedioDePagoRemesa = value;
                    OnPropertyChanged("IDTipoMedioDePagoRemesa");
                }
            }
        }
        private Nullable<long> _iDTipoMedioDePagoRemesa;

        #endregion
        #region ModificarCobranzaCajaCerrada
        [DataMember]
        public bool ModificarCobranzaCajaCerrada
        {
            get
            {
                return _modificarCobranzaCajaCerrada;
            }
            set
            {
                if (_modificarCobranzaCajaCerrada != value)
                {
                    ChangeTracker.RecordOriginalValue("ModificarCobranzaCajaCerrada", _modificarCobranzaCajaCerrada);
                    _modificarCobranzaCajaCerrada = value;
                    OnPropertyChanged("ModificarCobranzaCajaCerrada");
                }
            }
        }
        private bool _modificarCobranzaCajaCerrada;
        #endregion
        #region DiasParaCobro
        /// <summary>
        /// The constructor sets this to 0, not null, so only explicit assignment makes it null.
        /// </summary>
        [DataMember]
        public Nullable<int> DiasParaCobro
        {
            get
            {
                return _diasParaCobro;
            }
            set
            {
                if (_diasParaCobro != value)
                {
                    ChangeTracker.RecordOriginalValue("DiasParaCobro", _diasParaCobro);
                    _diasParaCobro = value;
                    OnPropertyChanged("DiasParaCobro");
                }
            }
        }
        private Nullable<int> _diasParaCobro;
        #endregion
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Created on first read with the fixup handler attached, so the getter never returns null
        /// and items added to it are wired back to this entity.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoMedioPagoEmpresa> TiposMediosPagoEmpresa
        {
            get
            {
                if (_tiposMediosPagoEmpresa == null)
                {
                    _tiposMediosPagoEmpresa = new TrackableCollection<TipoMedioPagoEmpresa>();
                    _tiposMediosPagoEmpresa.CollectionChanged += FixupTiposMediosPagoEmpresa;
                }
                return _tiposMediosPagoEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_tiposMediosPagoEmpresa, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so only the
                    // current collection drives fixups. Items in the old collection keep whatever
                    // back-reference they had.
                    if (_tiposMediosPagoEmpresa != null)
                    {
                        _tiposMediosPagoEmpresa.CollectionChanged -= FixupTiposMediosPagoEmpresa;
                    }
                    _tiposMediosPagoEmpresa = value;
                    if (_tiposMediosPagoEmpresa != null)
                    {
                        _tiposMediosPagoEmpresa.CollectionChanged += FixupTiposMediosPagoEmpresa;
                    }
                    // A navigation change only raises the notification; it does not move the
                    // entity to Modified.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposMediosPagoEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<TipoMedioPagoEmpresa> _tiposMediosPagoEmpresa;

        /// <summary>
        /// Reference to another TipoMedioPago, possibly this one. Its key is mirrored in
        /// IDTipoMedioDePagoRemesa.
        /// </summary>
        [DataMember]
        public TipoMedioPago TipoDeMedioDePagoAlRemesar
        {
            get
            {
                return _tipoDeMedioDePagoAlRemesar;
            }
            set
            {
                if (!ReferenceEquals(_tipoDeMedioDePagoAlRemesar, value))
                {
                    // The field is assigned before the fixup runs, because the fixup reads the new
                    // value from the property and needs the old one passed in.
                    var previousValue = _tipoDeMedioDePagoAlRemesar;
                    _tipoDeMedioDePagoAlRemesar = value;
                    // With ManualPropertySet, neither the fixup nor the notification runs, so the
                    // key and the original-value bookkeeping are left for the caller to set.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDeMedioDePagoAlRemesar(previousValue);
                        OnNavigationPropertyChanged("TipoDeMedioDePagoAlRemesar");
                    }
                }
            }
        }
        private TipoMedioPago _tipoDeMedioDePagoAlRemesar;
    
        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept as they are: an Added entity must still be inserted
        /// and a Deleted one removed. Any other state becomes Modified. This happens regardless of
        /// ChangeTrackingEnabled.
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
        /// Explicit interface implementation, so subscribers must attach through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created on first access with the state-change handler attached. Every setter goes
        /// through here, so touching any property creates a tracker.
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
                // The handler is moved to the new tracker so the entity listens only to the
                // tracker it holds. Setting null detaches it, and the next read creates a fresh
                // tracker.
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
            // On a move to Deleted, relations are cut before the state changes. Clearing the
            // collection lets its fixup null each item's back-reference, and nulling the reference
            // sets the remittance key to null through its fixup.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    	#region Association Fixup
    
        /// <summary>
        /// Shaped as an ObjectStateChanging handler. When it is attached to a tracker whose object
        /// moves to Deleted, this entity is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is set,
        /// both fixups return early and the remittance key setter keeps the reference.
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
            // The flag is cleared before tracking is enabled, so fixups work again for every
            // change made after the object has been received.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        protected virtual void ClearNavigationProperties()
        {
            // The collection is cleared first, then the reference. Each step goes through the
            // normal fixups and original-value recording.
            TiposMediosPagoEmpresa.Clear();
    
            TipoDeMedioDePagoAlRemesar = null;
        }

        // Uses navigation properties
        private void FixupTipoDeMedioDePagoAlRemesar(TipoMedioPago previousValue, bool skipKeys = false)
        {
            // Fixups are skipped during deserialization, because related objects and keys are
            // being restored as they were sent.
            if (IsDeserializing)
            {
                return;
            }
    
            // The key always follows the reference. A non-null reference copies its ID. A null
            // reference nulls the key unless skipKeys is true; the setter at 625 uses the default
            // false.
            if (this.TipoDeMedioDePagoAlRemesar != null)
            {
                this.IDTipoMedioDePagoRemesa = this.TipoDeMedioDePagoAlRemesar.IDTipoMedioPago;
            }
            else if (!skipKeys)
            {
                this.IDTipoMedioDePagoRemesa = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original reference deletes that entry, so the tracker
                // sees no net change. For example, with A recorded, setting B and then A again
                // removes the entry. Any other change records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDeMedioDePagoAlRemesar") && (ChangeTracker.OriginalValues["TipoDeMedioDePagoAlRemesar"] == this.TipoDeMedioDePagoAlRemesar))
                {
                    ChangeTracker.OriginalValues.Remove("TipoDeMedioDePagoAlRemesar");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDeMedioDePagoAlRemesar", previousValue);
                }
                // The newly referenced entity starts tracking too, so its own later changes are
                // recorded as well.
                if (this.TipoDeMedioDePagoAlRemesar != null && !this.TipoDeMedioDePagoAlRemesar.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.TipoDeMedioDePagoAlRemesar.StartTracking();
                }
            }
        }

        // Uses navigation properties
        private void FixupTiposMediosPagoEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            // No relation fixup while deserializing, since both sides of each relation arrive in
            // the serialized data.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added item is pointed back at this entity. When this entity tracks changes,
                // the item starts tracking and its addition is recorded.
                foreach (TipoMedioPagoEmpresa item in e.NewItems)
                {
                    item.TipoMedioPago = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposMediosPagoEmpresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoMedioPagoEmpresa item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. An item already
                    // moved to another TipoMedioPago keeps its new owner, and its removal from
                    // this collection is still recorded.
                    if (ReferenceEquals(item.TipoMedioPago, this))
                    {
                        item.TipoMedioPago = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposMediosPagoEmpresa", item);
                    }
                }
            }
        }
        #endregion

        public override int GetHashCode()
        {
            // A positive ID gives the hash code through an unchecked cast, so only the low 32 bits
            // count. For example, ID 4294967297 hashes to 1. An ID of zero or less uses the
            // reference hash, so an entity's hash code changes when it receives a positive ID.
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Defaults go through the normal setters, so the first assignment creates the tracker and
        /// raises notifications. The defaults are Efectivo as the payment kind, HabilitadoCobranza
        /// true and DiasParaCobro 0.
        /// </summary>
        public TipoMedioPago()
        {
            TipoMPago = TipoMPago.Efectivo;
            HabilitadoCobranza = true;
            DiasParaCobro = 0;
        }

        /// <summary>
        /// Casts without a range check both ways. An integer outside the enum comes back as an
        /// undefined enum value rather than failing.
        /// </summary>
        public TipoMPago TipoMPago
        {
            get { return (TipoMPago)this.tMedioPago; }
            set { this.tMedioPago = (int)value; }
        }

        public void Validate()
        {
            // Trimmed values are written back through the setters. If whitespace is removed, that
            // is recorded as a change and can mark the entity Modified even when validation then
            // fails.
            Nombre = Nombre.TrimOrEmpty();
            Codigo = Codigo.TrimOrEmpty();
            // Codigo is checked before Nombre, so when both are blank the exception names Codigo.
            // For example, "  " trims to empty and fails.
            if (string.IsNullOrEmpty(Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Two separate constraints: Codigo must be unique by itself and Nombre must be unique
            // by itself, not only as a pair.
            var list = new List<UniqueConstraint>();
            list.Add(new UniqueConstraint<TipoMedioPago>(null, x => x.Codigo));
            list.Add(new UniqueConstraint<TipoMedioPago>(null, x => x.Nombre));
            return list;
        }
        public override string ToString()
        {
            // Code first, then name. For example, Codigo "EF" and Nombre "Cash" give "EF - Cash".
            // A null part leaves that side empty.
            return Codigo + " - " + Nombre;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to the IsEntityEqual extension, while GetHashCode above works
            // from ID on its own.
            return this.IsEntityEqual(o);
        }
    }
}
