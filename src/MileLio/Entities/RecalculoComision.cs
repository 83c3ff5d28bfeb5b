/*
 * Holds one serializable record with its own key, optional links to a branch, a user and an
 * employee type, a date range, audit stamps, a row version and six free data slots, together with
 * the list of invoices tied to it. Every scalar setter hands the old value to the change tracker
 * and then calls OnPropertyChanged, which moves the state to Modified and notifies listeners.
 * Every reference setter runs a Fixup method that copies the related key, records the original
 * reference and, for the branch and the user, subscribes this record to the related object's
 * delete notifications. The Facturas collection goes through FixupFacturas in the same way. While
 * deserialization runs, IsDeserializing holds back most of this syncing, and OnDeserializedMethod
 * turns change tracking on once all members are filled.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    
    /// <summary>
    /// IsReference = true makes the DataContractSerializer keep object identity, so a graph where
    /// each Factura points back to this record serializes each object once instead of looping; the
    /// KnownType entries list the related types that can appear in that graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TipoEmpleado))]
    [KnownType(typeof(Usuario))]
    public class RecalculoComision : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        [DataMember]
        public long ID 
        {
            // Returns the same backing field as IDRecalculoComision, giving a read-only view of
            // the key.
            get { return _iDRecalculoComision; }
        }
    
        [DataMember]
        public static string StaticIDPropertyName 
        {
            // Gives the name of the key property, so code can find the key by name with no
            // instance at hand; the instance property below returns the same text.
            get { return "IDRecalculoComision"; }
        }
    
        [DataMember]
        public string IDPropertyName 
        {
            get { return "IDRecalculoComision"; }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID 
        {
            // True because the key is the single column IDRecalculoComision.
            get { return true; }
        }
    
        [DataMember]
        public bool HasOnePropertyID 
        {
            get { return true; }
        }
    
        [DataMember]
        public long IDRecalculoComision 
        {
            get { return _iDRecalculoComision; }
            set 
            {
                if (_iDRecalculoComision != value)
                {
                    // The key may change only while tracking is off or the record is still Added.
                    // A loaded, tracked record in state Unchanged throws here when given a new key
                    // such as 5, because the stored row is found by the old key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDRecalculoComision' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDRecalculoComision = value;
                    OnPropertyChanged("IDRecalculoComision");
                }
            }
        }
        private long _iDRecalculoComision;
    
        [DataMember]
        public Nullable<long> IDSucursal 
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value)
                    {
                        Sucursal = null;
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private Nullable<long> _iDSucursal;
    
        [DataMember]
        public Nullable<long> IDUsuarioVendedor 
        {
            get { return _iDUsuarioVendedor; }
            set
            {
                if (_iDUsuarioVendedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioVendedor", _iDUsuarioVendedor);
                    // Matches IDUsuarioVendedor against Usuario.IDUsuario. The key names differ,
                    // but this works the same way as the branch check above.
                    if (!IsDeserializing && Usuario != null && Usuario.IDUsuario != value)
                    {
                        Usuario = null;
                    }
                    _iDUsuarioVendedor = value;
                    OnPropertyChanged("IDUsuarioVendedor");
                }
            }
        }
        private Nullable<long> _iDUsuarioVendedor;
    
        [DataMember]
        public Nullable<long> IDTipoEmpleado 
        {
            get { return _iDTipoEmpleado; }
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                    // Clearing TipoEmpleado here also removes this record from that type's
                    // Recalculo_Comision collection, through FixupTipoEmpleado.
                    if (!IsDeserializing && TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value)
                    {
                        TipoEmpleado = null;
                    }
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }
        private Nullable<long> _iDTipoEmpleado;
    
        [DataMember]
        public System.DateTime FechaDesde 
        {
            get { return _fechaDesde; }
            set 
            {
                // DateTime compares by value, so setting the same instant again records nothing
                // and leaves the state alone.
                if (_fechaDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaDesde", _fechaDesde);
                    _fechaDesde = value;
                    OnPropertyChanged("FechaDesde");
                }
            }
        }
        private System.DateTime _fechaDesde;
    
        [DataMember]
        public System.DateTime FechaHasta 
        {
            get { return _fechaHasta; }
            set 
            {
                if (_fechaHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaHasta", _fechaHasta);
                    _fechaHasta = value;
                    OnPropertyChanged("FechaHasta");
                }
            }
        }
        private System.DateTime _fechaHasta;
    
        [DataMember]
        public long UsrCreacion 
        {
            get { return _usrCreacion; }
            set 
            {
                // The audit fields are plain tracked scalars. Nothing in this class fills them
                // itself.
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
                // Byte arrays compare by reference, so assigning a new array with the same bytes
                // still counts as a change and marks the record Modified.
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
                // Nullable comparison treats null as equal to null, so setting null again does
                // nothing. A NaN never equals itself, so each NaN assignment counts as a change.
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
                // String != compares text, so a different string instance with the same characters
                // is not a change.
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

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public TrackableCollection<Factura> Facturas
        {
            get
            {
                // The collection is created on first read and hooked to FixupFacturas right away,
                // so every Add or Remove on it updates the Factura's back reference and the
                // tracker.
                if (_facturas == null)
                {
                    _facturas = new TrackableCollection<Factura>();
                    _facturas.CollectionChanged += FixupFacturas;
                }
                return _facturas;
            }
            set
            {
                if (!ReferenceEquals(_facturas, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off or
                    // ManualPropertySet is on, because the swap bypasses the per-item recording in
                    // FixupFacturas.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged -= FixupFacturas;
                        // The cascade-delete subscriptions move from the old items to the new
                        // ones, so only the items currently held are marked deleted with this
                        // record. Items in the new collection do not get their back reference set
                        // here.
                        foreach (var item in _facturas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _facturas = value;
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged += FixupFacturas;
                        foreach (var item in _facturas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // In manual mode the swap is silent and raises no notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Facturas");
                    }
                }
            }
        }
        private TrackableCollection<Factura> _facturas;
    
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                // Assigning the same instance is a no-op, so no fixup or event repeats.
                if (!ReferenceEquals(_sucursal, value))
                {
                    // In manual mode the reference is stored raw. The fixup is skipped, so the
                    // key, the original value and the cascade wiring stay as they were.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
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
        public TipoEmpleado TipoEmpleado
        {
            get { return _tipoEmpleado; }
            set
            {
                if (!ReferenceEquals(_tipoEmpleado, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _tipoEmpleado;
                    _tipoEmpleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleado(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleado");
                    }
                }
            }
        }
        private TipoEmpleado _tipoEmpleado;
    
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added record stays Added, so it is still inserted and not updated, and a Deleted
            // one stays Deleted. Any other state becomes Modified.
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
        /// Reference changes notify listeners but do not touch the state, since the key setters
        /// they trigger already mark the record Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, so the first setter call or state check makes
                // one. HandleObjectStateChanging is attached so a move to Deleted is seen here.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker, for example during deserialization, moves the delete
                // handler to the new instance. Without this step, a later delete would not clear
                // the references.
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
    
        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            // On a move to Deleted, all references and the invoice list are cleared, detaching
            // this record from related objects.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            // Sucursal and Usuario subscribe this handler to their trackers in their Fixup
            // methods, and this record subscribes each Factura's handler to its own tracker. When
            // the principal moves to Deleted, this object calls MarkAsDeleted on itself.
            // TipoEmpleado never subscribes it.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is filled, so the setters and the Fixup methods skip key
            // syncing while the graph is only partly built.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts once all members are in, so a record received from the other side
            // records its next change at once.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each null assignment runs its Fixup with skipKeys false, which nulls the matching
            // foreign key and records the original reference.
            Facturas.Clear();
            Sucursal = null;
            TipoEmpleado = null;
            Usuario = null;
        }
        #endregion
        #region Association Fixup
    
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {
            // The delete subscription moves from the old branch to the new one before the
            // deserialization check. Graphs received from the other side therefore still cascade
            // even though key syncing is skipped.
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (Sucursal != null)
            {
                Sucursal.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
                return;
            }
    
            if (Sucursal != null)
            {
                IDSucursal = Sucursal.IDSucursal;
            }
            else if (!skipKeys)
            {
                IDSucursal = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original removes the entry, so the change is
                // forgotten. For example, with original A, setting B records A, and setting A
                // again finds A equal to the current value and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                // A newly attached branch that is not yet tracked starts tracking here, so its own
                // changes are recorded too.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
    
        private void FixupTipoEmpleado(TipoEmpleado previousValue, bool skipKeys = false)
        {
            // This method returns before doing anything during deserialization, so both collection
            // syncing and key syncing wait until the graph is complete.
            if (IsDeserializing)
            {
                return;
            }
    
            // Keeps the other side's Recalculo_Comision collection matching this reference. The
            // Contains checks stop duplicates and stop the collection's own fixup from looping
            // back into this setter.
            if (previousValue != null && previousValue.Recalculo_Comision.Contains(this))
            {
                previousValue.Recalculo_Comision.Remove(this);
            }
    
            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.Recalculo_Comision.Contains(this))
                {
                    TipoEmpleado.Recalculo_Comision.Add(this);
                }
                // Copies the type's key, which runs the IDTipoEmpleado setter. That setter finds
                // the keys equal, so it leaves the reference in place.
                IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
            }
            else if (!skipKeys)
            {
                IDTipoEmpleado = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado")
                    && ChangeTracker.OriginalValues["TipoEmpleado"] == TipoEmpleado)
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                }
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleado.StartTracking();
                }
            }
        }
    
        private void FixupUsuario(Usuario previousValue, bool skipKeys = false)
        {
            // Works like FixupSucursal, except that the key copied is Usuario.IDUsuario into
            // IDUsuarioVendedor.
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (Usuario != null)
            {
                Usuario.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
                return;
            }
    
            if (Usuario != null)
            {
                IDUsuarioVendedor = Usuario.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioVendedor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario")
                    && ChangeTracker.OriginalValues["Usuario"] == Usuario)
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
    
        private void FixupFacturas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Added items are skipped during deserialization, because each Factura brings its own
            // back reference in the serialized graph.
            if (IsDeserializing)
            {
                return;
            }
    
            // A change that reports neither new nor old items, such as a reset, passes through
            // both branches and does nothing.
            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    // Sets the back reference so the Factura side points here. If tracking is on,
                    // the item starts tracking and its addition is recorded under Facturas.
                    item.RecalculoComision = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Facturas", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so an item
                    // already moved to another record keeps its new owner.
                    if (ReferenceEquals(item.RecalculoComision, this))
                    {
                        item.RecalculoComision = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Facturas", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    
        /// <summary>
        /// Returns the List of Properties that form a constraint for uniqueness in the table this Entity Type maps to.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Builds a new empty list on each call, so callers see no uniqueness rule besides the
            // key.
            var uniqueConstraints = new List<UniqueConstraint>();
    
            return uniqueConstraints;
        }
    
        /// <summary>
        /// Validate this object.
        /// </summary>
        public void Validate()
        {
    
            return;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    
        public override Int32 GetHashCode()
        {
            // A positive key is cast to int with the usual unchecked wrap, so ID 42 gives 42 and
            // ID 4294967297 gives 1. Unsaved records with ID 0 fall back to the reference hash, so
            // the hash changes once a key is assigned. A record should not sit in a hashed set
            // across that change.
            if (this.ID > 0)
            {
                return (int)this.ID;
            }

            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Uses the current culture's date format. A null IDSucursal prints as empty text, so
            // the result then ends with a space.
            return FechaDesde.ToString() + " " + IDSucursal.ToString();
        }
    }
}
