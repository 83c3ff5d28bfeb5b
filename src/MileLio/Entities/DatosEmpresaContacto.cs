/*
 * Holds a company contact as a self-tracking entity. Each scalar setter logs the old value with
 * the change tracker and raises PropertyChanged, and OnPropertyChanged sets the state to Modified
 * unless it is Added or Deleted. The DatosEmpresas collection is created on first read and wired
 * to FixupDatosEmpresas. That fixup points each added item's Contacto back at this object and logs
 * additions and removals with the tracker. The tracker is also created on first access; its
 * state-change event empties the collection when the object becomes Deleted. During data-contract
 * deserialization the fixup is skipped, and tracking is switched on once it ends.
 */
namespace MileLio.Entities
{
using System;
using System.Collections.Generic;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Specialized;

    /// <summary>
    /// IsReference=true makes the data-contract serializer keep object identity, so a contact and
    /// the DatosEmpresa items pointing back at it travel as one graph rather than as repeated
    /// copies. KnownType lets those items be deserialized.
    /// </summary>
    [KnownType(typeof(DatosEmpresa))]
    [DataContract(IsReference=true)]
    public class DatosEmpresaContacto : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key: it returns _iDContacto, the same field the IDContacto setter
        /// writes, so the two can never disagree.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDContacto; }
        }
    	
        /// <summary>
        /// The static and the instance name members both return the literal "IDContacto", matching
        /// the key property below. Renaming that property does not change these strings; they have
        /// to be edited by hand.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDContacto"; }
        }
    	
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDContacto"; }
        }
    	
        /// <summary>
        /// Both flags report a single-property key, which is consistent with ID reading IDContacto
        /// directly.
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
        /// <summary>
        /// The key changes freely while tracking is off or the object is Added; otherwise any
        /// different value throws before the field is touched. Unlike the other setters, no
        /// original value is recorded. Example: a tracked, Unchanged contact loaded with IDContacto
        /// 10 throws when set to 11. A new, Added contact can go from 0 to 11 and stays Added.
        /// </summary>
        [DataMember]
        public long IDContacto
        {
            get
            {
                return _iDContacto;
            }
            set
            {
                if (_iDContacto != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDContacto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDContacto = value;
                    OnPropertyChanged("IDContacto");
                }
            }
        }
        private long _iDContacto;
    
        /// <summary>
        /// Every scalar property below follows the same pattern. An equal value does nothing.
        /// Otherwise the previous value goes to RecordOriginalValue before the field is
        /// overwritten, and OnPropertyChanged then updates the state and notifies listeners.
        /// Strings compare by value, so assigning an equal string is a no-op.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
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
        public string Apellido
        {
            get
            {
                return _apellido;
            }
            set
            {
                if (_apellido != value)
                {
                    ChangeTracker.RecordOriginalValue("Apellido", _apellido);
                    _apellido = value;
                    OnPropertyChanged("Apellido");
                }
            }
        }
        private string _apellido;
    
        [DataMember]
        public string Cargo
        {
            get
            {
                return _cargo;
            }
            set
            {
                if (_cargo != value)
                {
                    ChangeTracker.RecordOriginalValue("Cargo", _cargo);
                    _cargo = value;
                    OnPropertyChanged("Cargo");
                }
            }
        }
        private string _cargo;
    
        [DataMember]
        public string EMail
        {
            get
            {
                return _eMail;
            }
            set
            {
                if (_eMail != value)
                {
                    ChangeTracker.RecordOriginalValue("EMail", _eMail);
                    _eMail = value;
                    OnPropertyChanged("EMail");
                }
            }
        }
        private string _eMail;
    
        [DataMember]
        public string Telefono
        {
            get
            {
                return _telefono;
            }
            set
            {
                if (_telefono != value)
                {
                    ChangeTracker.RecordOriginalValue("Telefono", _telefono);
                    _telefono = value;
                    OnPropertyChanged("Telefono");
                }
            }
        }
        private string _telefono;
    
        [DataMember]
        public string Celular
        {
            get
            {
                return _celular;
            }
            set
            {
                if (_celular != value)
                {
                    ChangeTracker.RecordOriginalValue("Celular", _celular);
                    _celular = value;
                    OnPropertyChanged("Celular");
                }
            }
        }
        private string _celular;
    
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
    
        /// <summary>
        /// For the Nullable properties, null to null counts as equal and is skipped, while null to
        /// a value, or a value to null, counts as a change.
        /// </summary>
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
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // Lifted double comparison treats NaN as unequal to itself, so assigning NaN when
                // NaN is already stored still records a change and raises the notification.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still counts as a change and marks the object Modified.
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
    
        /// <summary>
        /// Even a plain read on a fresh object allocates the collection and hooks
        /// FixupDatosEmpresas, so every later add or remove goes through the fixup.
        /// </summary>
        [DataMember]
        public MileLio.Entities.TrackableCollection<DatosEmpresa> DatosEmpresas
        {
            get
            {
                if (_datosEmpresas == null)
                {
                    _datosEmpresas = new MileLio.Entities.TrackableCollection<MileLio.Entities.DatosEmpresa>();
                    _datosEmpresas.CollectionChanged += FixupDatosEmpresas;
                }
                return _datosEmpresas;
            }
            set
            {
                // Replacing the collection is refused while tracking is on, unless
                // ManualPropertySet is set. The fixup handler moves from the old collection to the
                // new one, so the old collection stops updating this object. Items already in the
                // new collection never pass through the fixup, because only later
                // CollectionChanged events reach it.
                if (!ReferenceEquals(_datosEmpresas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_datosEmpresas != null)
                    {
                        _datosEmpresas.CollectionChanged -= FixupDatosEmpresas;
                    }
                    _datosEmpresas = value;
                    if (_datosEmpresas != null)
                    {
                        _datosEmpresas.CollectionChanged += FixupDatosEmpresas;
                    }
                    // Under ManualPropertySet the swap is silent and raises no PropertyChanged.
                    if (!ChangeTracker.ManualPropertySet){
                        OnNavigationPropertyChanged("DatosEmpresas");
                    }
                }
            }
        }
        private MileLio.Entities.TrackableCollection<MileLio.Entities.DatosEmpresa> _datosEmpresas;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept as they are, so an edit neither turns a new object into an
        /// update nor undoes a delete; any other state becomes Modified. Listeners run after the
        /// state change, so they already see the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted){
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes notify listeners but leave ChangeTracker.State as it is; collection
        /// changes are logged through the tracker's addition and removal records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface implementation: subscribers attach through INotifyPropertyChanged and
        /// end up on the private _propertyChanged event, which both notify methods raise.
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
    
        /// <summary>
        /// Created on first access, so the first setter call above also creates it. The setter
        /// moves the ObjectStateChanging subscription to the new tracker, so a replaced tracker no
        /// longer reaches HandleObjectStateChanging. Setting null leaves no tracker until the next
        /// read creates a fresh one.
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
    
        /// <summary>
        /// When the object is about to become Deleted, the DatosEmpresas collection is emptied.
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
        /// True only between the OnDeserializing and OnDeserialized callbacks. FixupDatosEmpresas
        /// checks it so that filling the collection from the wire does not rewrite back-references
        /// or log additions.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        /// <summary>
        /// Tracking is turned on after every deserialization, so an object received this way
        /// records later edits with no further call.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            DatosEmpresas.Clear();
        }

        private void FixupDatosEmpresas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Each added item gets its Contacto set to this contact. With tracking on, an
            // untracked item is started and the addition is logged under "DatosEmpresas", so the
            // child joins this contact's tracked graph.
            if (e.NewItems != null)
            {
                foreach (DatosEmpresa item in e.NewItems)
                {
                    item.Contacto = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DatosEmpresas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (DatosEmpresa item in e.OldItems)
                {
                    // Contacto is cleared only when it still points here. An item that was already
                    // moved to another contact is therefore not detached from that contact; only
                    // the removal is logged.
                    if (ReferenceEquals(item.Contacto, this))
                    {
                        item.Contacto = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DatosEmpresas", item);
                    }
                }
            }
        }

        #endregion

#region Custom Code

        /// <summary>
        /// A saved contact (ID &gt; 0) hashes to its key cast to int; for example, ID 42 gives 42.
        /// Objects with ID 0 or below fall back to the reference-based hash, so unsaved instances
        /// hash by identity.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }
        /// <summary>
        /// Valida la entidad
        /// </summary>
        public void Validate()
        {
        }
        /// <summary>
        /// Returns null rather than an empty list, which declares no unique constraints; callers
        /// have to accept null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

#endregion
    }
}
