/*
 * Defines a goods-reservation entity that tracks its own changes and serializes through data
 * contracts. Each scalar setter hands the old value to ChangeTracker, stores the new one and calls
 * OnPropertyChanged, which moves an Unchanged or Modified entity to Modified. Each navigation
 * setter calls a Fixup method that keeps the other side's collection and the matching foreign-key
 * property in step. The SKUs collection raises FixupSKUs on each add or remove, which links the
 * child and hooks it to this tracker's cascade delete. While deserializing, the foreign-key checks
 * and all fixups are skipped; tracking is switched on only once deserialization ends.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons.Interfaces;
    
    /// <summary>
    /// IsReference makes the serializer write each object once and refer back to it. This matters
    /// because the reservation and its Cliente, Remito, Sucursal and SKU objects point at each
    /// other through both navigation and inverse collections. The KnownType list names the types
    /// reachable through those navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(ReservaMercaderiaSKU))]
    [KnownType(typeof(Sucursal))]
    public class ReservaMercaderia : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias that returns the same backing field as IDReservaMercaderia, so both
        /// always report the same key.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDReservaMercaderia; }
        }
    
        /// <summary>
        /// The string must match the key property's actual name, because it is handed out as text
        /// for code that looks the key up by name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDReservaMercaderia"; } }
    
        [DataMember]
        public string IDPropertyName { get { return "IDReservaMercaderia"; } }
    
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
    
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        [DataMember]
        public long IDReservaMercaderia
        {
            get { return _iDReservaMercaderia; }
            set
            {
                // The equality check runs first, so assigning the current key again never throws,
                // even while tracked.
                if (_iDReservaMercaderia != value)
                {
                    // Once tracking is on, the key may change only in the Added state. For
                    // example, a tracked Unchanged entity with key 5 throws when set to 6. The key
                    // setter never calls RecordOriginalValue, unlike the other properties.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDReservaMercaderia' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDReservaMercaderia = value;
                    OnPropertyChanged("IDReservaMercaderia");
                }
            }
        }
        private long _iDReservaMercaderia;
    
        [DataMember]
        public System.DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                // Assigning an equal value returns early: no original value is recorded, no event
                // is raised and the state does not change.
                if (_fecha != value)
                {
                    // The old value must be recorded before the field is overwritten; reversing
                    // these two lines would record the new value as the original.
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private System.DateTime _fecha;
    
        [DataMember]
        public string Comentarios
        {
            get { return _comentarios; }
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
        private string _comentarios;
    
        [DataMember]
        public bool Vigente
        {
            get { return _vigente; }
            set
            {
                if (_vigente != value)
                {
                    ChangeTracker.RecordOriginalValue("Vigente", _vigente);
                    _vigente = value;
                    OnPropertyChanged("Vigente");
                }
            }
        }
        private bool _vigente;
    
        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                // Nullable comparison: null to null counts as equal, and null to 5 counts as a
                // change.
                if (_iDCliente != value)
                {
                    // The original is recorded before the navigation check below, and that check
                    // can run this setter again recursively.
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    // While deserializing, the navigation property may not be filled in yet, so
                    // comparing it with the key could drop a reference that is valid.
                    if (!IsDeserializing)
                    {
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
        public long IDSucursalDestino
        {
            get { return _iDSucursalDestino; }
            set
            {
                if (_iDSucursalDestino != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalDestino", _iDSucursalDestino);
                    if (!IsDeserializing)
                    {
                        // Clearing SucursalDestino here does not touch the key, because
                        // FixupSucursalDestino never writes the key when the branch is null.
                        // Setting 9 while the destination has ID 4 therefore just drops the
                        // object, and then 9 is stored.
                        if (SucursalDestino != null && SucursalDestino.IDSucursal != value)
                        {
                            SucursalDestino = null;
                        }
                    }
                    _iDSucursalDestino = value;
                    OnPropertyChanged("IDSucursalDestino");
                }
            }
        }
        private long _iDSucursalDestino;
    
        [DataMember]
        public Nullable<long> IDSucursalOrigen
        {
            get { return _iDSucursalOrigen; }
            set
            {
                if (_iDSucursalOrigen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalOrigen", _iDSucursalOrigen);
                    if (!IsDeserializing)
                    {
                        if (SucursalOrigen != null && SucursalOrigen.IDSucursal != value)
                        {
                            SucursalOrigen = null;
                        }
                    }
                    _iDSucursalOrigen = value;
                    OnPropertyChanged("IDSucursalOrigen");
                }
            }
        }
        private Nullable<long> _iDSucursalOrigen;
    
        [DataMember]
        public Nullable<long> IDRemito
        {
            get { return _iDRemito; }
            set
            {
                if (_iDRemito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRemito", _iDRemito);
                    if (!IsDeserializing)
                    {
                        // The Remito key is compared against the remito's IDDocumento, not against
                        // a property named after the remito.
                        if (Remito != null && Remito.IDDocumento != value)
                        {
                            Remito = null;
                        }
                    }
                    _iDRemito = value;
                    OnPropertyChanged("IDRemito");
                }
            }
        }
        private Nullable<long> _iDRemito;
    
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                // The creation and modification audit fields go through the same
                // record-then-notify path, so changing them also marks the entity Modified.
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
    
        /// <summary>
        /// Dato1 through Dato6 follow the plain scalar pattern with no link to other objects.
        /// </summary>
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference, so assigning a new array with identical bytes
                // still counts as a change and records the old array.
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
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                // Navigation changes are detected by object identity, not by key, so a different
                // instance with the same ID still triggers fixup.
                if (!ReferenceEquals(_cliente, value))
                {
                    Cliente previousValue = null;
                    // When ManualPropertySet is on, only the field is assigned. There is no fixup,
                    // no original-value entry and no event, so the inverse collection and
                    // IDCliente stay as they were.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cliente;
                    }
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is assigned, because FixupCliente reads the
                        // new value through the Cliente property.
                        FixupCliente(previousValue);
                        // OnNavigationPropertyChanged only raises the event; any state change
                        // comes from the key setter that the fixup calls.
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
        private Cliente _cliente;
    
        [DataMember]
        public Remito Remito
        {
            get { return _remito; }
            set
            {
                if (!ReferenceEquals(_remito, value))
                {
                    Remito previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _remito;
                    }
                    _remito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same pattern as Cliente; FixupRemito copies the remito's IDDocumento
                        // into IDRemito.
                        FixupRemito(previousValue);
                        OnNavigationPropertyChanged("Remito");
                    }
                }
            }
        }
        private Remito _remito;
    
        [DataMember]
        public TrackableCollection<ReservaMercaderiaSKU> SKUs
        {
            get
            {
                // The collection is created lazily and hooked to FixupSKUs, so adding or removing
                // items through this getter always runs the child fixup.
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<ReservaMercaderiaSKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    // Replacing the whole collection is allowed only when tracking is off or
                    // ManualPropertySet is on, such as while values are applied directly.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Cascade-delete hooks move from the old items to the new ones. Otherwise,
                    // deleting this entity would still mark the detached items deleted and miss
                    // the new ones.
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                        foreach (var item in _sKUs)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                        foreach (var item in _sKUs)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet) {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
        private TrackableCollection<ReservaMercaderiaSKU> _sKUs;
    
        [DataMember]
        public Sucursal SucursalDestino
        {
            get { return _sucursalDestino; }
            set
            {
                if (!ReferenceEquals(_sucursalDestino, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursalDestino;
                    }
                    _sucursalDestino = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupSucursalDestino updates the inverse collection
                        // ReservasMercaderiaDestino; the origin below uses
                        // ReservasMercaderiaOrigen.
                        FixupSucursalDestino(previousValue);
                        OnNavigationPropertyChanged("SucursalDestino");
                    }
                }
            }
        }
        private Sucursal _sucursalDestino;
    
        [DataMember]
        public Sucursal SucursalOrigen
        {
            get { return _sucursalOrigen; }
            set
            {
                if (!ReferenceEquals(_sucursalOrigen, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursalOrigen;
                    }
                    _sucursalOrigen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursalOrigen(previousValue);
                        OnNavigationPropertyChanged("SucursalOrigen");
                    }
                }
            }
        }
        private Sucursal _sucursalOrigen;

        #endregion
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new or deleted entity does not
            // turn it into an update. Unchanged and Modified both end up Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The handler is raised after the state change, so listeners already see the Modified
            // state.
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
        /// Explicit interface implementation over a private event, so subscribers must go through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// The field-targeted attribute keeps the delegate list, and so every subscriber, out of
        /// serialization.
        /// </summary>
        [field: NonSerializedAttribute]
        private event PropertyChangedEventHandler _propertyChanged;
    
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access. Because the scalar setters all read ChangeTracker, a
                // new entity gets a tracker with its delete handler hooked the first time any
                // property is set.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the delete handler off the old tracker, so only the
                // current tracker can clear this entity's navigation properties.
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
        /// On a move to Deleted, all navigation properties are cleared, so the entity is detached
        /// from its client, remito, branches and SKUs.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Hooked to another tracker's ObjectStateChanging in the same way this file hooks each
        /// SKU's handler to this tracker. When that tracker reports Deleted, this entity is marked
        /// deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Shared flag read by the key setters and by every Fixup method; it is true only between
        /// the two serialization callbacks below.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so the setters that the serializer runs skip the key
            // and navigation reconciliation.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after all members are in place, so the values just read are not
            // recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Each assignment goes through its setter, so fixups remove this entity from each inverse
        /// collection. Nullable keys become null, while IDSucursalDestino keeps its value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Cliente = null;
            Remito = null;
            SKUs.Clear();
            SucursalDestino = null;
            SucursalOrigen = null;
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps Cliente, IDCliente and the client's ReservasMercaderia consistent, then updates
        /// the original-value bookkeeping. If skipKeys is true, clearing Cliente leaves IDCliente
        /// as it was; the setter calls this method with the default false.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            // During deserialization both ends are being rebuilt from the stream, so no collection
            // edits or key copies are done.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks on both sides stop duplicate entries and stop re-entrant fixups
            // from looping.
            if (previousValue != null && previousValue.ReservasMercaderia.Contains(this))
            {
                previousValue.ReservasMercaderia.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.ReservasMercaderia.Contains(this))
                {
                    Cliente.ReservasMercaderia.Add(this);
                }
                IDCliente = Cliente.IDCliente;
            } 
            else if (!skipKeys)
            {
                IDCliente = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restores the clean state when a change is reverted. For example, with Cliente A,
                // setting B records A; setting A again finds the stored original equal to the
                // current value and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                // A client attached to a tracked reservation is made to track too, so its later
                // edits are recorded.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente, with IDRemito taken from the remito's IDDocumento.
        /// </summary>
        private void FixupRemito(Remito previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ReservasMercaderia.Contains(this))
            {
                previousValue.ReservasMercaderia.Remove(this);
            }
    
            if (Remito != null)
            {
                if (!Remito.ReservasMercaderia.Contains(this))
                {
                    Remito.ReservasMercaderia.Add(this);
                }
                IDRemito = Remito.IDDocumento;
            } 
            else if (!skipKeys)
            {
                IDRemito = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Remito")
                    && ChangeTracker.OriginalValues["Remito"] == Remito)
                {
                    ChangeTracker.OriginalValues.Remove("Remito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Remito", previousValue);
                }
                if (Remito != null && !Remito.ChangeTracker.ChangeTrackingEnabled)
                {
                    Remito.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// There is no skipKeys parameter and no else branch. Setting the destination to null
        /// leaves IDSucursalDestino unchanged, because that key is a non-nullable long.
        /// </summary>
        private void FixupSucursalDestino(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ReservasMercaderiaDestino.Contains(this))
            {
                previousValue.ReservasMercaderiaDestino.Remove(this);
            }
    
            if (SucursalDestino != null)
            {
                if (!SucursalDestino.ReservasMercaderiaDestino.Contains(this))
                {
                    SucursalDestino.ReservasMercaderiaDestino.Add(this);
                }
                // Copying through the setter marks the entity Modified when the ID differs.
                IDSucursalDestino = SucursalDestino.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalDestino")
                    && ChangeTracker.OriginalValues["SucursalDestino"] == SucursalDestino)
                {
                    ChangeTracker.OriginalValues.Remove("SucursalDestino");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalDestino", previousValue);
                }
                if (SucursalDestino != null && !SucursalDestino.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalDestino.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for the origin branch and its ReservasMercaderiaOrigen
        /// collection. Here the key is nullable and is cleared when the origin is removed and
        /// skipKeys is false.
        /// </summary>
        private void FixupSucursalOrigen(Sucursal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ReservasMercaderiaOrigen.Contains(this))
            {
                previousValue.ReservasMercaderiaOrigen.Remove(this);
            }
    
            if (SucursalOrigen != null)
            {
                if (!SucursalOrigen.ReservasMercaderiaOrigen.Contains(this))
                {
                    SucursalOrigen.ReservasMercaderiaOrigen.Add(this);
                }
                IDSucursalOrigen = SucursalOrigen.IDSucursal;
            } 
            else if (!skipKeys)
            {
                IDSucursalOrigen = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalOrigen")
                    && ChangeTracker.OriginalValues["SucursalOrigen"] == SucursalOrigen)
                {
                    ChangeTracker.OriginalValues.Remove("SucursalOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalOrigen", previousValue);
                }
                if (SucursalOrigen != null && !SucursalOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalOrigen.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs for every change to SKUs. Added items are pointed back at this reservation, and
        /// removed items are released only if they still point here.
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ReservaMercaderiaSKU item in e.NewItems)
                {
                    // Setting the back-reference on the child links the child to this reservation;
                    // it runs whether or not tracking is enabled.
                    item.ReservaMercaderia = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A child added to a tracked parent starts tracking, so its own changes
                        // are also recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                    // Subscribed regardless of tracking, so deleting this reservation marks each
                    // current SKU deleted through its HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ReservaMercaderiaSKU item in e.OldItems)
                {
                    // The item may already have been moved to another reservation before leaving
                    // this collection; in that case its reference is left alone.
                    if (ReferenceEquals(item.ReservaMercaderia, this))
                    {
                        item.ReservaMercaderia = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                    // Unhooking stops a later delete of this reservation from cascading to a child
                    // it no longer owns.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // Saved entities with a positive ID hash by their key, truncated to int, so ID 42
            // gives 42 and ID 4294967297 gives 1. Unsaved entities with ID 0 use the default
            // reference hash, so the hash changes once an ID is assigned.
            if (ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }
    }
}
