/*
 * Defines a serializable line entity that tracks its own changes: each scalar setter passes the
 * old value to an ObjectChangeTracker and raises a notification that marks the object Modified,
 * while the key refuses changes once tracking is on unless the object is Added. Four references
 * (Carton, DepositoUbicacion, SKUEmpresa, Surtido) are kept in step in both directions. Setting a
 * reference runs a Fixup method that moves the line between the related objects' collections and
 * copies the related key into the matching foreign key. Setting a foreign key that disagrees with
 * a loaded reference drops that reference. Data-contract callbacks raise IsDeserializing so none
 * of this syncing runs while the serializer fills members, and they switch tracking on when it
 * finishes.
 */
namespace MileLio.Entities
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons.Interfaces;

    /// <summary>
    /// IsReference = true makes the serializer write shared objects once and refer back to them,
    /// which the two-way links need: a line points to its Carton, and that Carton's SurtidosLineas
    /// holds the line again. The KnownType list names the types that can appear behind the
    /// navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Carton))]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Surtido))]
    public class SurtidoLinea: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only view of the key, backed by the same field as IDSurtidoLinea, so the two always
        /// agree.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDSurtidoLinea; }
        }
    
        /// <summary>
        /// Static copy of the key property name, for callers that have the type but no instance; it
        /// matches the instance IDPropertyName.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDSurtidoLinea"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDSurtidoLinea"; }
        }
    
        /// <summary>
        /// True because the key is the single long IDSurtidoLinea, not a composite of several
        /// properties.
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
        public long IDSurtidoLinea
        {
            get { return _iDSurtidoLinea; }
            set
            {
                // Writing the current value again is a no-op: nothing is checked, recorded or
                // raised.
                if (_iDSurtidoLinea != value)
                {
                    // Key rule: once tracking is on, the key may change only while the object is
                    // Added. For example, a line loaded as Unchanged with key 12 throws when set
                    // to 13, but a new line in the Added state may take any value. Unlike the
                    // other setters, no original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSurtidoLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDSurtidoLinea = value;
                    OnPropertyChanged("IDSurtidoLinea");
                }
            }
        }
        private long _iDSurtidoLinea;
    
        [DataMember]
        public int Orden
        {
            get { return _orden; }
            set
            {
                if (_orden != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // tracker sees the value being replaced. OnPropertyChanged then moves the
                    // state to Modified unless the object is Added or Deleted.
                    ChangeTracker.RecordOriginalValue("Orden", _orden);
                    _orden = value;
                    OnPropertyChanged("Orden");
                }
            }
        }
        private int _orden;
    
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                // Plain double comparison: NaN never equals NaN, so assigning NaN over NaN still
                // records and raises a change.
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;
    
        [DataMember]
        public double? CantidadConfirmadas
        {
            get { return _cantidadConfirmadas; }
            set
            {
                // The lifted != treats two nulls as equal and null versus a number as different,
                // so clearing a value counts as a change.
                if (_cantidadConfirmadas != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadConfirmadas", _cantidadConfirmadas);
                    _cantidadConfirmadas = value;
                    OnPropertyChanged("CantidadConfirmadas");
                }
            }
        }
        private Nullable<double> _cantidadConfirmadas;
    
        [DataMember]
        public long? IDCarton
        {
            get { return _iDCarton; }
            set
            {
                if (_iDCarton != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCarton", _iDCarton);
                    // While deserializing, the key and the Carton reference arrive in no fixed
                    // order, so the mismatch check is skipped there to keep a reference that was
                    // already filled in.
                    if (!IsDeserializing)
                    {
                        // A loaded Carton whose key differs from the new value is dropped. Traced:
                        // Carton with IDCarton 5 is loaded and IDCarton is set to 7. Carton = null
                        // runs FixupCarton, which sets IDCarton to null through this same setter
                        // (the field still holds 5). Control then returns here, and the field is
                        // set to 7.
                        if (Carton != null && Carton.IDCarton != value)
                        {
                            Carton = null;
                        }
                    }
                    _iDCarton = value;
                    OnPropertyChanged("IDCarton");
                }
            }
        }
        private Nullable<long> _iDCarton;
    
        [DataMember]
        public long? IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    if (!IsDeserializing)
                    {
                        // Same rule as IDCarton: a loaded SKUEmpresa with a different key is
                        // cleared, and its fixup nulls the key before this setter writes the new
                        // value.
                        if (SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                        {
                            SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private Nullable<long> _iDSKUEmpresa;
    
        [DataMember]
        public long IDDepositoUbicacion
        {
            get { return _iDDepositoUbicacion; }
            set
            {
                if (_iDDepositoUbicacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoUbicacion", _iDDepositoUbicacion);
                    if (!IsDeserializing)
                    {
                        // The key is a non-nullable long, and FixupDepositoUbicacion leaves it
                        // alone when the reference becomes null. Clearing a loaded location with
                        // key 3 to set 9 therefore detaches the line from that location's
                        // collection and then writes 9, with no null in between.
                        if (DepositoUbicacion != null && DepositoUbicacion.IDDepositoUbicacion != value)
                        {
                            DepositoUbicacion = null;
                        }
                    }
                    _iDDepositoUbicacion = value;
                    OnPropertyChanged("IDDepositoUbicacion");
                }
            }
        }
        private long _iDDepositoUbicacion;
    
        /// <summary>
        /// Audit fields, apparently required by ISTAuditableEntity, tracked like any other scalar.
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
                // Arrays are compared by reference, so a new array with the same bytes still
                // counts as a change and is recorded.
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
        public long IDSurtido
        {
            get { return _iDSurtido; }
            set
            {
                if (_iDSurtido != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSurtido", _iDSurtido);
                    // Same rule as IDDepositoUbicacion: a loaded Surtido with another key is
                    // dropped, and the non-nullable key is then simply overwritten.
                    if (!IsDeserializing)
                    {
                        if (Surtido != null && Surtido.IDSurtido != value)
                        {
                            Surtido = null;
                        }
                    }
                    _iDSurtido = value;
                    OnPropertyChanged("IDSurtido");
                }
            }
        }
        private long _iDSurtido;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Carton Carton
        {
            get { return _carton; }
            set
            {
                // Only a different instance counts as a change. An equal but separate Carton
                // object still goes through the fixup.
                if (!ReferenceEquals(_carton, value))
                {
                    // With ManualPropertySet on, only the field is assigned: no previous value is
                    // kept, no fixup runs and no event is raised. The caller then handles both
                    // sides of the link and the foreign key.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _carton;
                    _carton = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The setter passes skipKeys false, so setting Carton to null also sets
                        // IDCarton to null.
                        FixupCarton(previousValue, false);
                        OnNavigationPropertyChanged("Carton");
                    }
                }
            }
        }
        private Carton _carton;
    
        [DataMember]
        public DepositoUbicacion DepositoUbicacion
        {
            get { return _depositoUbicacion; }
            set
            {
                if (!ReferenceEquals(_depositoUbicacion, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _depositoUbicacion;
                    _depositoUbicacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup detaches the line from the old location's SurtidosLineas,
                        // attaches it to the new one and copies its key. Clearing the reference
                        // leaves IDDepositoUbicacion unchanged.
                        FixupDepositoUbicacion(previousValue);
                        OnNavigationPropertyChanged("DepositoUbicacion");
                    }
                }
            }
        }
        private DepositoUbicacion _depositoUbicacion;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sKUEmpresa;
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Passing false means clearing SKUEmpresa also nulls IDSKUEmpresa.
                        FixupSKUEmpresa(previousValue, false);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
    
        [DataMember]
        public Surtido Surtido
        {
            get { return _surtido; }
            set
            {
                if (!ReferenceEquals(_surtido, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _surtido;
                    _surtido = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup moves the line between the Lineas collections of the old and
                        // new Surtido and copies IDSurtido. A null reference leaves the key as it
                        // was.
                        FixupSurtido(previousValue);
                        OnNavigationPropertyChanged("Surtido");
                    }
                }
            }
        }
        private Surtido _surtido;

        #endregion

        #region ChangeTracking
    
        #region Change Tracking Methods
        
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar change turns Unchanged into Modified, whether or not
            // ChangeTrackingEnabled is on. Added and Deleted are kept, because a new or removed
            // row must stay insert or delete.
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
        /// Navigation changes only notify listeners and leave the state alone. The related fixup
        /// records the relationship change in OriginalValues, and the foreign-key setter marks the
        /// scalar change.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion
    
        #region INotifyPropertyChanged Members
   
        /// <summary>
        /// Explicit implementation: handlers can be attached only through an INotifyPropertyChanged
        /// reference, and they go to the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        
        #endregion

        #region IObjectWithChangeTracker Members
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily, so the tracker is never null when read. The new tracker is
                // subscribed right away, so state changes reach HandleObjectStateChanging from the
                // start.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing from the outgoing tracker before subscribing to the new one keeps
                // a single subscription, so a replaced tracker no longer clears this line's
                // references. Assigning null is allowed, and the next read creates a fresh
                // tracker.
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
        private ObjectChangeTracker _changeTracker;

        #endregion

        #region Private Helpers
    
        //Mejora del ChangeTracker de los elementos que se eliminan en cascade - Objects Itself.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted clears all four references. Each setter then runs its fixup,
            // removing this line from the related SurtidosLineas and Lineas collections and
            // nulling IDCarton and IDSKUEmpresa.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Event handler to wire to another object's tracker: when that object reports Deleted,
            // this line is marked deleted too, so the delete cascades.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is true,
        /// foreign-key setters keep mismatched references and every Fixup method returns at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raised before any member is filled so that setters invoked by the serializer do not
            // start syncing half-built objects.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Deserialized lines come back with tracking switched on, so later edits are recorded
            // and key changes are refused unless the state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
    
        #endregion

        #region ComplexTypes
        #endregion

        #region NavigationProperty Helpers
    
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter, so unless ManualPropertySet is on, each
            // fixup runs and removes this line from the related collection.
            this.Carton = null;
            this.DepositoUbicacion = null;
            this.SKUEmpresa = null;
            this.Surtido = null;
        }
        /// <summary>
            /// This method is an implementation of the "Fixup" process which ensures the context is aware of any relationship changes 
            /// by the add/removal of items to/from collections or the setting of references to/from this type.
            /// </summary>
            /// <param name="previousValue">This is the previous instance that was related to this instance before the property change set this instance.</param>
            /// <param name="skipKeys">Whether or not to skip the setting of the corresponding foreign-key properties.</param>
        
        private void FixupCarton(Carton previousValue, bool skipKeys = false)
        {
            // The serializer rebuilds both sides of each link itself, so touching collections or
            // keys here would duplicate or break that work.
            if (IsDeserializing)
            {
                return;
            }
            
            // Contains guards make the fixup safe to re-enter. When the collection side started
            // the change, the line is already present and is not removed or added twice.
            if (previousValue != null && previousValue.SurtidosLineas.Contains(this))
            {
                previousValue.SurtidosLineas.Remove(this);
            }
        
            if (Carton != null)
            {
                if (!Carton.SurtidosLineas.Contains(this))
                {
                    Carton.SurtidosLineas.Add(this);
                }
                // Copies the related key so IDCarton matches the reference. This goes through the
                // IDCarton setter, where the reference now agrees with the key and is not cleared.
                IDCarton = Carton.IDCarton;
            }
            else if (!skipKeys)
            {
                IDCarton = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference goes back to the value first recorded as original, the entry is
                // removed and the relationship no longer counts as changed. For example, moving
                // from carton A to B records A, and moving back to A deletes that entry. Otherwise
                // the previous value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Carton")
                    && ChangeTracker.OriginalValues["Carton"] == Carton)
                {
                    ChangeTracker.OriginalValues.Remove("Carton");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Carton", previousValue);
                }
                // A related object that is not yet tracking starts tracking once it is attached,
                // so its later edits are recorded too.
                if (Carton != null && !Carton.ChangeTracker.ChangeTrackingEnabled)
                {
                    Carton.StartTracking();
                }
            }
        }
        /// <summary>
            /// This method is an implementation of the "Fixup" process which ensures the context is aware of any relationship changes 
            /// by the add/removal of items to/from collections or the setting of references to/from this type.
            /// </summary>
            /// <param name="previousValue">This is the previous instance that was related to this instance before the property change set this instance.</param>
        
        private void FixupDepositoUbicacion(DepositoUbicacion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // Same detach and attach as FixupCarton, using the location's SurtidosLineas
            // collection.
            if (previousValue != null && previousValue.SurtidosLineas.Contains(this))
            {
                previousValue.SurtidosLineas.Remove(this);
            }
        
            // No else branch here: when the reference becomes null the non-nullable
            // IDDepositoUbicacion keeps its last value.
            if (DepositoUbicacion != null)
            {
                if (!DepositoUbicacion.SurtidosLineas.Contains(this))
                {
                    DepositoUbicacion.SurtidosLineas.Add(this);
                }
                IDDepositoUbicacion = DepositoUbicacion.IDDepositoUbicacion;
            }
        
            // Same revert handling as for Carton: returning to the originally recorded location
            // removes the OriginalValues entry, and any other change records the previous value.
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
            /// This method is an implementation of the "Fixup" process which ensures the context is aware of any relationship changes 
            /// by the add/removal of items to/from collections or the setting of references to/from this type.
            /// </summary>
            /// <param name="previousValue">This is the previous instance that was related to this instance before the property change set this instance.</param>
            /// <param name="skipKeys">Whether or not to skip the setting of the corresponding foreign-key properties.</param>
        
        private void FixupSKUEmpresa(SKUEmpresa previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // Follows FixupCarton step by step, using SKUEmpresa.SurtidosLineas and the nullable
            // IDSKUEmpresa.
            if (previousValue != null && previousValue.SurtidosLineas.Contains(this))
            {
                previousValue.SurtidosLineas.Remove(this);
            }
        
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.SurtidosLineas.Contains(this))
                {
                    SKUEmpresa.SurtidosLineas.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            else if (!skipKeys)
            {
                IDSKUEmpresa = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa)
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
        /// <summary>
            /// This method is an implementation of the "Fixup" process which ensures the context is aware of any relationship changes 
            /// by the add/removal of items to/from collections or the setting of references to/from this type.
            /// </summary>
            /// <param name="previousValue">This is the previous instance that was related to this instance before the property change set this instance.</param>
        
        private void FixupSurtido(Surtido previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // The parent Surtido holds its lines in Lineas rather than SurtidosLineas, so this
            // moves the line between two Lineas collections.
            if (previousValue != null && previousValue.Lineas.Contains(this))
            {
                previousValue.Lineas.Remove(this);
            }
        
            if (Surtido != null)
            {
                if (!Surtido.Lineas.Contains(this))
                {
                    Surtido.Lineas.Add(this);
                }
                // Copying the key goes through the IDSurtido setter, where the reference and key
                // now agree and nothing is cleared. A null Surtido leaves IDSurtido unchanged.
                IDSurtido = Surtido.IDSurtido;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Surtido")
                    && ChangeTracker.OriginalValues["Surtido"] == Surtido)
                {
                    ChangeTracker.OriginalValues.Remove("Surtido");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Surtido", previousValue);
                }
                // A parent attached while not tracking starts tracking here, like the other
                // related objects.
                if (Surtido != null && !Surtido.ChangeTracker.ChangeTrackingEnabled)
                {
                    Surtido.StartTracking();
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A saved line with a positive key hashes by its key, cast to int. For example, ID 42
            // gives 42, and in the default unchecked context only the low 32 bits are kept. A line
            // with key 0 or less uses the object's default hash, so a new line's hash changes once
            // it gets a positive key.
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }
    }

}
