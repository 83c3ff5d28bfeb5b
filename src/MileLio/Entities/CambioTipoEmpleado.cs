/*
 * Defines a self-tracking entity that records one change between two TipoEmpleado references
 * (Desde and Hasta), with a day count, an optional Sucursal, audit fields, a row version and six
 * free data slots. Every scalar setter records the old value in the ObjectChangeTracker and calls
 * OnPropertyChanged, which moves an unchanged entity to Modified. Navigation setters run a Fixup
 * method that keeps the matching key in step, updates the inverse collections on TipoEmpleado, and
 * records the previous reference as an original value. While deserializing, key setters and fixups
 * skip that linking, and OnDeserializedMethod turns tracking on afterwards. Deleting the entity
 * clears its navigation properties, and deleting the linked Sucursal cascades a MarkAsDeleted onto
 * this entity.
 */
namespace MileLio.Entities
{
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions.Validation;
    /// <summary>
    /// Marked IsReference so the serializer keeps shared references and cycles, such as a
    /// TipoEmpleado whose collections point back to this entity, as one object each; the KnownType
    /// attributes list the related entity types the serializer may meet in the navigation
    /// properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MileLio.Entities.TipoEmpleado))]
    [KnownType(typeof(MileLio.Entities.Sucursal))]
    public class CambioTipoEmpleado : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {

        #region Primitive Properties

        /// <summary>
        /// There are no comments for ID in the schema.
        /// </summary>
        [DataMember]
        public long ID
        {
            // Read-only mirror of IDCambioTipoEmpleado, so generic code can read the key without
            // knowing its property name.
            get { return _iDCambioTipoEmpleado; }
        }
    
        /// <summary>
        /// Names the key property as a string, for code that looks the key up by name; it must
        /// match the IDCambioTipoEmpleado property below.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDCambioTipoEmpleado"; } }
        [DataMember]
        public string IDPropertyName => StaticIDPropertyName;
        /// <summary>
        /// True because the key is the single column IDCambioTipoEmpleado.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID => StaticHasOnePropertyID;

        private long _iDCambioTipoEmpleado;
        /// <summary>
        /// There are no comments for IDCambioTipoEmpleado in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public long IDCambioTipoEmpleado
        {
            get
            {
                return _iDCambioTipoEmpleado;
            }
            set
            {
                if (_iDCambioTipoEmpleado != value)
                {
                    // The key may only change while tracking is off or the entity is still Added;
                    // once it is tracked as Unchanged, Modified or Deleted, any new value throws
                    // instead of being stored.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'IDCambioTipoEmpleado\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCambioTipoEmpleado = value;
                    OnPropertyChanged("IDCambioTipoEmpleado");
                }
            }
        }

        private long _iDTipoEmpleadoDesde;
        /// <summary>
        /// There are no comments for IDTipoEmpleadoDesde in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public long IDTipoEmpleadoDesde
        {
            get
            {
                return _iDTipoEmpleadoDesde;
            }
            set
            {
                if (_iDTipoEmpleadoDesde != value)
                {
                    // The old value is recorded before anything else so the tracker can still
                    // restore or compare it after the nested navigation clearing below.
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleadoDesde", _iDTipoEmpleadoDesde);
                    if (!IsDeserializing)
                    {
                        // A loaded TipoEmpleadoDesde whose own ID disagrees with the new key is
                        // dropped so the reference and the key never contradict each other;
                        // clearing it also removes this entity from that TipoEmpleado's
                        // CambiosTipoEmpleadoDesde collection through the fixup.
                        if (TipoEmpleadoDesde != null && TipoEmpleadoDesde.IDTipoEmpleado != value)
                        {
                            TipoEmpleadoDesde = null;
                        }
                    }
                    // Assigned only after the navigation is cleared, because clearing the
                    // navigation does not rewrite this key, so the new value is what remains.
                    _iDTipoEmpleadoDesde = value;
                    OnPropertyChanged("IDTipoEmpleadoDesde");
                }
            }
        }

        private long _iDTipoEmpleadoHasta;
        /// <summary>
        /// There are no comments for IDTipoEmpleadoHasta in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public long IDTipoEmpleadoHasta
        {
            get
            {
                return _iDTipoEmpleadoHasta;
            }
            set
            {
                if (_iDTipoEmpleadoHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleadoHasta", _iDTipoEmpleadoHasta);
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDTipoEmpleadoDesde: a reference with a different
                        // IDTipoEmpleado is cleared before the key is stored.
                        if (TipoEmpleadoHasta != null && TipoEmpleadoHasta.IDTipoEmpleado != value)
                        {
                            TipoEmpleadoHasta = null;
                        }
                    }
                    _iDTipoEmpleadoHasta = value;
                    OnPropertyChanged("IDTipoEmpleadoHasta");
                }
            }
        }

        private int _diasCambio;
        /// <summary>
        /// There are no comments for DiasCambio in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public int DiasCambio
        {
            get
            {
                return _diasCambio;
            }
            set
            {
                if (_diasCambio != value)
                {
                    ChangeTracker.RecordOriginalValue("DiasCambio", _diasCambio);
                    _diasCambio = value;
                    OnPropertyChanged("DiasCambio");
                }
            }
        }

        private Nullable<long> _iDSucursal;
        /// <summary>
        /// There are no comments for IDSucursal in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<long> IDSucursal
        {
            get
            {
                return _iDSucursal;
            }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
                        // Clearing Sucursal here re-enters this setter through FixupSucursal,
                        // which sets IDSucursal to null; for a Sucursal with ID 3 and a new value
                        // 7, the nested call stores null, then the outer call continues and stores
                        // 7.
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    // This assignment must stay after the clearing above, or the nested null
                    // written by FixupSucursal would be the final value.
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }

        private bool _tipoSucursal;
        /// <summary>
        /// There are no comments for TipoSucursal in the schema.
        /// </summary>
        [DataMemberAttribute()]
        public bool TipoSucursal
        {
            get
            {
                return _tipoSucursal;
            }
            set
            {
                if (_tipoSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("TipoSucursal", _tipoSucursal);
                    _tipoSucursal = value;
                    OnPropertyChanged("TipoSucursal");
                }
            }
        }

        private long _usrCreacion;
        /// <summary>
        /// Identifica al usuario que creo el registro.
        /// </summary>
        [DataMemberAttribute()]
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

        private DateTime _fechaCreacion;
        /// <summary>
        /// Fecha y hora de creacion del registro.
        /// </summary>
        [DataMemberAttribute()]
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

        private Nullable<long> _usrModificacion;
        /// <summary>
        /// Identifica al usuario que modifico el registro.
        /// </summary>
        [DataMemberAttribute()]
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

        private Nullable<System.DateTime> _fechaModificacion;
        /// <summary>
        /// Fecha y hora de modificacion del registro.
        /// </summary>
        [DataMemberAttribute()]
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

        private byte[] _rowVersion;
        /// <summary>
        /// columna para control de concurrencia.
        /// </summary>
        [DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays are compared by reference, so assigning a new array with the same bytes
                // still records an original value and raises a change.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        private Nullable<double> _dato1;
        [DataMemberAttribute()]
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

        private Nullable<double> _dato2;
        [DataMemberAttribute()]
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

        private Nullable<double> _dato3;
        [DataMemberAttribute()]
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

        private string _dato4;
        [DataMemberAttribute()]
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

        private string _dato5;
        [DataMemberAttribute()]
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

        private string _dato6;
        [DataMemberAttribute()]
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

        #endregion

        #region Navigation Properties
    
        private TipoEmpleado _tipoEmpleadoDesde;
        [DataMemberAttribute()]
        public TipoEmpleado TipoEmpleadoDesde
        {
            get { return _tipoEmpleadoDesde; }
            set
            {
                // Reference comparison, so assigning the same object again does nothing, while a
                // different object with equal data still runs the fixup.
                if (!ReferenceEquals(_tipoEmpleadoDesde, value))
                {
                    TipoEmpleado previousValue = null;
                    // With ManualPropertySet on, only the backing field is written: no previous
                    // value is kept, no fixup runs and no notification is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoEmpleadoDesde;
                    }
                    _tipoEmpleadoDesde = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleadoDesde(previousValue);
                        // Raised after the fixup, so listeners see the key and the inverse
                        // collections already updated.
                        OnNavigationPropertyChanged("TipoEmpleadoDesde");
                    }
                }
            }
        }
    
        private TipoEmpleado _tipoEmpleadoHasta;
        [DataMemberAttribute()]
        public TipoEmpleado TipoEmpleadoHasta
        {
            get { return _tipoEmpleadoHasta; }
            set
            {
                if (!ReferenceEquals(_tipoEmpleadoHasta, value))
                {
                    TipoEmpleado previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoEmpleadoHasta;
                    }
                    _tipoEmpleadoHasta = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleadoHasta(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleadoHasta");
                    }
                }
            }
        }
    
        private Sucursal _sucursal;
        [DataMemberAttribute()]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }

        #endregion

        #region Change Tracking
    
        #region Property Change
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, since an insert or delete still has to be
            // sent whatever else changed; Unchanged or Modified entities end up Modified.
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
        /// Implement this method to receive event notifications when property values change.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            // Unlike OnPropertyChanged this does not touch the object state; a reference change
            // marks the entity Modified only through the key setter that the fixup calls.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface to attach handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region ChangeTracking

        private ObjectChangeTracker _changeTracker;

        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access and hooked to HandleObjectStateChanging, so any
                // entity that reads ChangeTracker gets a tracker that clears navigations on
                // delete.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the old tracker before replacing it, so only the current
                // tracker drives HandleObjectStateChanging and a discarded tracker can no longer
                // clear this entity's navigations.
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
            // Only the move to Deleted matters; other state changes leave the graph as it is.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Since this entity supports Force flag delete, this function is provided to allow navigation properties to be cleared.
        /// This function is called when the ObjectState of an object changes to Deleted, or when the EntityKey of an object changes.
        /// If overriden, make sure to call base.ClearNavigationProperties() to perform fixup logic.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment runs its fixup: the TipoEmpleado collections drop this entity, and
            // clearing Sucursal unhooks the cascade handler and, outside deserialization, sets
            // IDSucursal to null, while the two TipoEmpleado keys keep their values.
            TipoEmpleadoDesde = null;
            TipoEmpleadoHasta = null;
            Sucursal = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupTipoEmpleadoDesde(TipoEmpleado previousValue)
        {
            // During deserialization the serializer restores both ends of the relationship itself,
            // so linking here would add entries or overwrite keys mid-read.
            if (IsDeserializing)
            {
                return;
            }
        
            // The Contains check before Remove and before Add keeps the inverse collection free of
            // duplicates and keeps repeated fixups from changing it again.
            if (previousValue != null && previousValue.CambiosTipoEmpleadoDesde.Contains(this))
            {
                previousValue.CambiosTipoEmpleadoDesde.Remove(this);
            }
    
            if (TipoEmpleadoDesde != null)
            {
                if (!TipoEmpleadoDesde.CambiosTipoEmpleadoDesde.Contains(this))
                {
                    TipoEmpleadoDesde.CambiosTipoEmpleadoDesde.Add(this);
                }
                // Copies the related key onto this entity; through the key setter this also
                // records the old key and marks the entity Modified when the ID differs.
                IDTipoEmpleadoDesde = TipoEmpleadoDesde.IDTipoEmpleado;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the one first recorded as original, the entry is
                // removed because the change has been undone; otherwise the previous reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleadoDesde")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["TipoEmpleadoDesde"], TipoEmpleadoDesde)))
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleadoDesde");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleadoDesde", previousValue);
                }
                // A related TipoEmpleado that is not yet tracking is started, so changes made
                // through this link are tracked on both sides.
                if (TipoEmpleadoDesde != null && !TipoEmpleadoDesde.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleadoDesde.StartTracking();
                }
            }
        }
    
        private void FixupTipoEmpleadoHasta(TipoEmpleado previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // Mirrors FixupTipoEmpleadoDesde for the Hasta side, using the
            // CambiosTipoEmpleadoHasta collection instead.
            if (previousValue != null && previousValue.CambiosTipoEmpleadoHasta.Contains(this))
            {
                previousValue.CambiosTipoEmpleadoHasta.Remove(this);
            }
    
            if (TipoEmpleadoHasta != null)
            {
                if (!TipoEmpleadoHasta.CambiosTipoEmpleadoHasta.Contains(this))
                {
                    TipoEmpleadoHasta.CambiosTipoEmpleadoHasta.Add(this);
                }
                IDTipoEmpleadoHasta = TipoEmpleadoHasta.IDTipoEmpleado;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleadoHasta")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["TipoEmpleadoHasta"], TipoEmpleadoHasta)))
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleadoHasta");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleadoHasta", previousValue);
                }
                if (TipoEmpleadoHasta != null && !TipoEmpleadoHasta.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleadoHasta.StartTracking();
                }
            }
        }
    
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {
            // The cascade handler is moved from the old Sucursal to the new one before the
            // deserialization check, so a deserialized entity still follows deletes of its
            // Sucursal.
            if (previousValue != null)
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
        
            if (Sucursal != null)
                Sucursal.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
        
            if (IsDeserializing)
            {
                return;
            }
        
            // Unlike the TipoEmpleado fixups, no collection on Sucursal is updated here; only the
            // key is kept in step.
            if (Sucursal != null)
            {
                IDSucursal = Sucursal.IDSucursal;
            }
            else if (!skipKeys)
            {
                // A null Sucursal also clears the key unless skipKeys is true, in which case
                // IDSucursal keeps its current value.
                IDSucursal = null;
            }

            // Same original-value handling as the TipoEmpleado fixups: reverting to the recorded
            // reference drops the entry, any other change records the previous Sucursal.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal))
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
    
        #endregion
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Runs when the linked Sucursal's tracker moves to Deleted, so this change record is
            // marked as deleted along with it.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Set only by the two serialization callbacks below; setters and fixups read it to skip
        /// relationship linking while the object is half-built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Called by the serializer before any member is read, so every setter that runs during
            // deserialization sees the flag.
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after the read, so values restored by the serializer count
            // as the starting point and later edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region IsEqual

        /// <summary>
        /// Overriden. Proporciona el código hash para esta instancia.
        /// </summary>
        public override int GetHashCode()
        {
            // Saved entities hash by key, for example ID 5 gives 5; values above int.MaxValue keep
            // only their low 32 bits, so 4294967301 also gives 5; with ID 0 or below, the object's
            // default hash is used.
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        #endregion

        //id método auxiliar para obtener/preparar constraints/índices de manera programática
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var uniqueConstraints = new List<UniqueConstraint>();
            // One unique constraint over the pair of TipoEmpleado references plus IDSucursal, so
            // for a given Sucursal each Desde and Hasta combination is meant to appear once.
            uniqueConstraints.Add(new UniqueConstraint<CambioTipoEmpleado>(null,
                    x => x.TipoEmpleadoDesde,
                    x => x.TipoEmpleadoHasta
                    , x => x.IDSucursal
                ));
            return uniqueConstraints;
        }

        public void Validate()
        {
            // Either the key or the reference must be set, so a new entity linked only through
            // TipoEmpleadoDesde, with the key still 0, passes.
            if (IDTipoEmpleadoDesde == 0 && TipoEmpleadoDesde == null)
                throw new InvalidPropertyValueException(this, nameof(TipoEmpleadoDesde));
            // A zero day count is rejected; negative values are not checked here.
            if (DiasCambio == 0)
                throw new InvalidPropertyValueException(this, nameof(DiasCambio));
            if (IDSucursal == 0 && !IDSucursal.HasValue)
                throw new InvalidPropertyValueException(this, nameof(Sucursal));
            // Rejects a change whose two ends resolve to the same ID, as returned by
            // IDsHelper.GetReferenceEntityID for each reference and compared with object.Equals;
            // the exception carries TipoEmpleadoDesde and the rule text.
            if (object.Equals(IDsHelper.GetReferenceEntityID(this, x => x.TipoEmpleadoDesde), IDsHelper.GetReferenceEntityID(this, x => x.TipoEmpleadoHasta)))
                throw new InvalidPropertyValueException(this, nameof(TipoEmpleadoHasta), this.TipoEmpleadoDesde, "TipoEmpleadoDesde <> TipoEmpleadoHasta");
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual; GetHashCode above uses the key and should stay
        /// consistent with it.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }

        public override string ToString()
        {
            // Null references print as empty text, and a null IDSucursal prints as empty too, so
            // with DiasCambio 30 and no Sucursal the text ends with "(30)(SUC: )".
            return $"{TipoEmpleadoDesde?.ToString()} --> {TipoEmpleadoHasta?.ToString()} ({DiasCambio.ToString()})(SUC: {IDSucursal.ToString()})";
        }
    }
}
