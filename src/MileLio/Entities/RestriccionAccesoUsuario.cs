/*
 * Access restriction entity that tracks its own changes and travels through DataContract
 * serialization. Each scalar setter does nothing when the value is unchanged. Otherwise it records
 * the old value in ChangeTracker, assigns, and raises OnPropertyChanged, which moves an Unchanged
 * entity to Modified. The Usuario reference and the IDUsuario key are kept in step by
 * FixupUsuario, which also maintains Usuario.RestriccionesAcceso and the original-value record for
 * the reference. IsDeserializing is raised for the length of deserialization so that fixup does
 * not rewrite members still arriving, and tracking is switched on once deserialization ends.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(Usuario))]
    public partial class RestriccionAccesoUsuario : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the single-column key. GetHashCode in the partial class depends on
        /// it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get
            {
                return _iDRestriccionAccesoUsuario;
            }
        }
    
        [DataMember]
        public static string StaticIDPropertyName
        {
            get
            {
                return "IDRestriccionAccesoUsuario";
            }
        }
    
        /// <summary>
        /// Names the key property; HasOnePropertyID being true tells callers that ID and this name
        /// can be used.
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            get
            {
                return "IDRestriccionAccesoUsuario";
            }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get
            {
                return true;
            }
        }
    
        [DataMember]
        public bool HasOnePropertyID
        {
            get
            {
                return true;
            }
        }
    
        [DataMember]
        public long IDRestriccionAccesoUsuario
        {
            get
            {
                return _iDRestriccionAccesoUsuario;
            }
            // Key setter: unlike the other scalars it records no original value. While tracked it
            // can only change in the Added state, and OnPropertyChanged leaves an Added entity
            // Added.
            set	
            {
                if (_iDRestriccionAccesoUsuario != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDRestriccionAccesoUsuario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDRestriccionAccesoUsuario = value;
                    OnPropertyChanged("IDRestriccionAccesoUsuario");
                }
            }
        }
        private long _iDRestriccionAccesoUsuario;
    
        [DataMember]
        public int tDia
        {
            get
            {
                return _tDia;
            }
            // Internal; code outside the assembly changes the day through Dia.
            internal set
            {
                if (_tDia != value)
                {
                    // The old value is recorded before the field is overwritten, so the tracker
                    // receives the pre-change value.
                    ChangeTracker.RecordOriginalValue("tDia", _tDia);
                    _tDia = value;
                    OnPropertyChanged("tDia");
                }
            }
        }
        private int _tDia;
    
        [DataMember]
        public bool Habilitado
        {
            get
            {
                return _habilitado;
            }
            set
            {
                if (_habilitado != value)
                {
                    ChangeTracker.RecordOriginalValue("Habilitado", _habilitado);
                    _habilitado = value;
                    OnPropertyChanged("Habilitado");
                }
            }
        }
        private bool _habilitado;
    
        [DataMember]
        public Nullable<DateTime> HoraEntrada
        {
            get
            {
                return _horaEntrada;
            }
            set
            {
                // Nullable comparison: null to a value, or a value to null, counts as a change;
                // null to null does not.
                if (_horaEntrada != value)
                {
                    ChangeTracker.RecordOriginalValue("HoraEntrada", _horaEntrada);
                    _horaEntrada = value;
                    OnPropertyChanged("HoraEntrada");
                }
            }
        }
        private Nullable<DateTime> _horaEntrada;
    
        [DataMember]
        public Nullable<DateTime> HoraSalida
        {
            get
            {
                return _horaSalida;
            }
            set
            {
                if (_horaSalida != value)
                {
                    ChangeTracker.RecordOriginalValue("HoraSalida", _horaSalida);
                    _horaSalida = value;
                    OnPropertyChanged("HoraSalida");
                }
            }
        }
        private Nullable<DateTime> _horaSalida;
    
        [DataMember]
        public long IDUsuario
        {
            get
            {
                return _iDUsuario;
            }
            // Changing the foreign key also keeps the loaded Usuario consistent with it.
            set
            {
                if (_iDUsuario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario);
                    // Skipped during deserialization because Usuario may already have been read
                    // in. Clearing it against a key that has not arrived yet would drop it.
                    if (!IsDeserializing)
                    {
                        // A loaded Usuario whose key differs from the new value is detached.
                        // Example: Usuario with IDUsuario 3, then IDUsuario = 8, so Usuario
                        // becomes null. The Usuario setter runs FixupUsuario, which takes this
                        // entity out of user 3's RestriccionesAcceso. Because Usuario is then
                        // null, the fixup leaves IDUsuario alone, and the new key is stored on the
                        // next line.
                        if (Usuario != null && Usuario.IDUsuario != value)
                        {
                            Usuario = null;
                        }
                    }
                    _iDUsuario = value;
                    OnPropertyChanged("IDUsuario");
                }
            }
        }
        private long _iDUsuario;
    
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
        public Byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            // Arrays compare by reference, so assigning a new array with the same bytes still
            // counts as a change and marks the entity Modified.
            set
            {
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private Byte[] _rowVersion;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Usuario Usuario
        {
            get
            {
                return _usuario;
            }
            // Compares by reference, so reassigning the same instance does nothing. With
            // ManualPropertySet only the field is written: no fixup, no event, no original-value
            // record.
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs before the notification, so listeners already see
                        // IDUsuario and the collections updated.
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;

        #endregion
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Added and Deleted are kept as they are: a new entity stays an insert and a deleted one
        /// stays a delete. Any other state becomes Modified.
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
        /// Does not touch State. A reference change marks the entity Modified only through the
        /// IDUsuario assignment in FixupUsuario, and only when the key actually differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface event forwarding to the private backing event. Subscribers are
        /// reachable only through INotifyPropertyChanged.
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
        #endregion
    
        #region ChangeTracking
    
        #region ChangeTrackingMembers
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        { 
            // Created lazily on first access, which every setter performs. The entity subscribes
            // to its state changes so that a move to Deleted clears navigation.
            get 
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            } 
            // Moves the subscription from the old tracker to the new one, so a replaced tracker no
            // longer calls back into this entity. Null is accepted; the next get then builds a
            // fresh tracker.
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
        private ObjectChangeTracker _changeTracker;
    
        #endregion
        #region ChangeTrackingMethods
    
        /// <summary>
        /// On the move to Deleted, the Usuario reference is dropped. Through the fixup this removes
        /// the entity from the user's RestriccionesAcceso and records the reference as an original
        /// value.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Same handler shape as ObjectStateChanging, for subscribing to another entity's tracker.
        /// When that entity becomes Deleted, this one is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. Scalar setters still
        /// record and notify in that window; only navigation fixup and key-driven detaching are
        /// suppressed.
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
            // The flag is cleared before tracking is enabled, so later changes go through full
            // fixup and are recorded. Reading ChangeTracker here creates a tracker if none was
            // deserialized.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Going through the Usuario setter rather than the field makes the fixup run.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Usuario = null;
        }

        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Brings both sides of the relationship and the key in line with the new Usuario, then
        /// updates the original-value record. It is called only from the Usuario setter, after the
        /// field has changed.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The previous user's collection loses this entity first, so a move between users
            // never leaves it in both collections.
            if (previousValue != null && previousValue.RestriccionesAcceso.Contains(this))
            {
                previousValue.RestriccionesAcceso.Remove(this);
            }
    
            if (Usuario != null)
            {
                // The Contains check keeps the collection free of duplicates when the other side
                // has already added this entity.
                if (!Usuario.RestriccionesAcceso.Contains(this))
                {
                    Usuario.RestriccionesAcceso.Add(this);
                }
                // Copies the principal's key through the IDUsuario setter, so the change is
                // recorded and the entity is marked Modified. Usuario already matches the new key,
                // so that setter does not detach it.
                if (IDUsuario != Usuario.IDUsuario)
                {
                    IDUsuario = Usuario.IDUsuario;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Assigning back the recorded original reference cancels the pending change
                // instead of recording another. Example: A to B records A; B to A then finds A
                // equal to the current value and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario")
                    && (ChangeTracker.OriginalValues["Usuario"] == (object)Usuario))
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                // A newly attached principal is put under tracking too, so later edits to it are
                // recorded as well.
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }

        #endregion
    }
}
