/*
 * Represents one employee fixed to a branch with an employee type, and keeps itself consistent for
 * self-tracking serialization. Scalar setters record the old value in the ObjectChangeTracker, and
 * OnPropertyChanged turns an Unchanged entity into Modified. Navigation setters call a Fixup
 * method that moves this entity between the related objects' EmpleadosFijos collections and copies
 * their key into the matching foreign-key field. While IsDeserializing is set, that syncing is
 * skipped; when deserialization finishes, tracking is switched on. Moving to the Deleted state
 * clears every navigation property, which detaches the entity from its parents.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

#endregion

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so this entity can sit in its
    /// parents' EmpleadosFijos collections and also point back to them without infinite recursion;
    /// the KnownType entries cover the three navigation types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empleado))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TipoEmpleado))]
    public class SucursalEmpleadosFijos : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity, ICloneable
    {
        private long _iDSucursalEmplFijos;
        private long _iDSucursal;
        private long _iDEmpleado;
        private string _comentarios;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private byte[] _rowVersion;
        private long _iDTipoEmpleado;
        private DateTime? _fechaComienzoCargo;
        private Empleado _empleado;
        private Sucursal _sucursal;
        private TipoEmpleado _tipoEmpleado;

        #region ISTEntity Members

        /// <summary>
        /// Returns the same backing field as IDSucursalEmplFijos; GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDSucursalEmplFijos; }
        }

        /// <summary>
        /// Static and instance forms return the same key property name, so callers can get it with
        /// or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDSucursalEmplFijos"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDSucursalEmplFijos"; }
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

        #region Primitive Properties

        [DataMember]
        public long IDSucursalEmplFijos
        {
            get { return _iDSucursalEmplFijos; }
            set
            {
                if (_iDSucursalEmplFijos != value)
                {
                    // A key change throws unless tracking is off or the entity is still Added;
                    // unlike the other setters, no original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSucursalEmplFijos' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDSucursalEmplFijos = value;
                    OnPropertyChanged("IDSucursalEmplFijos");
                }
            }
        }

        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    // The pre-change value is recorded before the field is overwritten so the
                    // tracker can report what was loaded.
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // While deserializing, members arrive independently, so the navigation object
                    // must not be discarded just because the ID was read in a different order.
                    if (!IsDeserializing)
                    {
                        // Keeps the ID and the navigation from disagreeing: with
                        // Sucursal.IDSucursal = 5, setting 7 nulls Sucursal (and its fixup removes
                        // this entity from that branch's collection), while setting 5 leaves it
                        // attached.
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

        [DataMember]
        public long IDEmpleado
        {
            get { return _iDEmpleado; }
            set
            {
                if (_iDEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpleado", _iDEmpleado);
                    if (!IsDeserializing)
                    {
                        // The match is checked against Empleado.IDCliente, the same value
                        // FixupEmpleado copies into IDEmpleado.
                        if (Empleado != null && Empleado.IDCliente != value)
                        {
                            Empleado = null;
                        }
                    }
                    _iDEmpleado = value;
                    OnPropertyChanged("IDEmpleado");
                }
            }
        }

        [DataMember]
        public string Comentarios
        {
            get { return _comentarios; }
            set
            {
                // String inequality compares contents, so assigning an equal string records
                // nothing and raises no event.
                if (_comentarios != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
                    _comentarios = value;
                    OnPropertyChanged("Comentarios");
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

        [DataMember]
        public long? UsrModificacion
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

        [DataMember]
        public DateTime? FechaModificacion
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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        [DataMember]
        public long IDTipoEmpleado
        {
            get { return _iDTipoEmpleado; }
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                    if (!IsDeserializing)
                    {
                        // Same rule as IDSucursal: a loaded TipoEmpleado whose IDTipoEmpleado
                        // differs from the new value is dropped.
                        if (TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value)
                        {
                            TipoEmpleado = null;
                        }
                    }
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }

        [DataMember]
        public DateTime? FechaComienzoCargo
        {
            get { return _fechaComienzoCargo; }
            set
            {
                if (_fechaComienzoCargo != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaComienzoCargo", _fechaComienzoCargo);
                    _fechaComienzoCargo = value;
                    OnPropertyChanged("FechaComienzoCargo");
                }
            }
        }

        #endregion

        #region Navigation Properties

        [DataMember]
        public Empleado Empleado
        {
            get { return _empleado; }
            set
            {
                // Reference comparison: assigning the same instance again does nothing, even if
                // another instance would be equal by Equals.
                if (!ReferenceEquals(_empleado, value))
                {
                    // With ManualPropertySet on, only the field is assigned; no fixup, no
                    // collection change and no event happen, and previousValue is not needed.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _empleado;
                    _empleado = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification so listeners see the collections and
                        // IDEmpleado already updated.
                        FixupEmpleado(previousValue);

                        OnNavigationPropertyChanged("Empleado");
                    }
                }
            }
        }

        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    // Same pattern as Empleado, applied to the branch.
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

        [DataMember]
        public TipoEmpleado TipoEmpleado
        {
            get { return _tipoEmpleado; }
            set
            {
                if (!ReferenceEquals(_tipoEmpleado, value))
                {
                    // Same pattern as Empleado, applied to the employee type.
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

        #endregion

        #region Change Tracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new or deleted entity does not
            // turn it into an update; only other states become Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Unlike OnPropertyChanged this does not touch the state; a navigation change marks the
        /// entity Modified only when its fixup changes a foreign-key value.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Declared explicitly, so handlers can only be attached through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily on first access and hooked to HandleObjectStateChanging, so every
            // setter can use ChangeTracker without a null check.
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
                // The handler is moved from the old tracker to the new one so a replaced tracker
                // can no longer clear this entity's navigation properties.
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

        /// <summary>
        /// When this entity becomes Deleted, its links are dropped so it is removed from the
        /// parents' EmpleadosFijos collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Meant to be attached to another object's state event: when that sender turns Deleted,
        /// this entity is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #region Deserialization Methods

        /// <summary>
        /// Set by the serialization callbacks; setters and fixups check it to avoid syncing
        /// half-restored data.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after all members are restored, so the deserialization setters
            // did not record original values as if they were edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Navigation Property Change Handlers

        /// <summary>
        /// Each assignment goes through its setter, so the fixups run and the original values are
        /// recorded.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Empleado = null;
            Sucursal = null;
            TipoEmpleado = null;
        }
        
        private void FixupEmpleado(Empleado previousValue)
        {
            // During deserialization the serializer restores both sides of the relationship
            // itself, so no collection or ID syncing is done here.
            if (IsDeserializing)
            {
                return;
            }

            // Detaches this entity from the employee it was linked to before.
            if (previousValue != null && previousValue.EmpleadosFijos.Contains(this))
            {
                previousValue.EmpleadosFijos.Remove(this);
            }

            if (Empleado != null)
            {
                // The Contains check keeps the entity from being added twice to the same
                // collection.
                if (!Empleado.EmpleadosFijos.Contains(this))
                {
                    Empleado.EmpleadosFijos.Add(this);
                }

                // IDEmpleado takes the employee's IDCliente; since the values now match, the
                // IDEmpleado setter does not null the navigation again.
                IDEmpleado = Empleado.IDCliente;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original cancels the change: going A to B records A,
                // then going B back to A finds A stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empleado")
                     && (ChangeTracker.OriginalValues["Empleado"]
                          == Empleado))
                {
                    ChangeTracker.OriginalValues.Remove("Empleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empleado", previousValue);
                }
                // A newly attached employee starts tracking too, so edits to it are recorded.
                if (Empleado != null && !Empleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empleado.StartTracking();
                }
            }
        }

        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Same detach, attach and key-copy steps as FixupEmpleado, using the branch's
            // IDSucursal.
            if (previousValue != null && previousValue.EmpleadosFijos.Contains(this))
            {
                previousValue.EmpleadosFijos.Remove(this);
            }

            if (Sucursal != null)
            {
                if (!Sucursal.EmpleadosFijos.Contains(this))
                {
                    Sucursal.EmpleadosFijos.Add(this);
                }

                IDSucursal = Sucursal.IDSucursal;
            }

            // Same original-value bookkeeping as for Empleado, stored under "Sucursal".
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                     && (ChangeTracker.OriginalValues["Sucursal"]
                          == Sucursal))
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

        private void FixupTipoEmpleado(TipoEmpleado previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Same steps as FixupEmpleado, copying TipoEmpleado.IDTipoEmpleado into
            // IDTipoEmpleado.
            if (previousValue != null && previousValue.EmpleadosFijos.Contains(this))
            {
                previousValue.EmpleadosFijos.Remove(this);
            }

            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.EmpleadosFijos.Contains(this))
                {
                    TipoEmpleado.EmpleadosFijos.Add(this);
                }

                IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
            }

            // Original value stored under "TipoEmpleado", removed again when the type returns to
            // the recorded one.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado")
                     && (ChangeTracker.OriginalValues["TipoEmpleado"]
                          == TipoEmpleado))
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

        #endregion

        public override int GetHashCode()
        {
            // A stored key is used directly as the hash, e.g. ID 42 gives 42; an entity with ID 0
            // or less falls back to the reference-based hash.
            if (ID > 0)
            {
                return (int)ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        public void Validate()
        {
            // Comentarios is normalised with TrimOrEmpty before any check, so the entity is
            // changed even when validation then throws.
            Comentarios = Comentarios.TrimOrEmpty();

            // An employee is required either as a key or as an attached object; only when both are
            // missing does validation throw, naming "Empleado".
            if (IDEmpleado == 0 && Empleado == null)
                throw new InvalidPropertyValueException(this, "Empleado");
        }


        /// <summary>
        /// Declares one uniqueness rule over the pair of branch and employee IDCliente, so the same
        /// employee should appear once per branch.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniqueConstraints = new List<UniqueConstraint>()
            {
                new UniqueConstraint<SucursalEmpleadosFijos>(null, x => x.Sucursal, x => x.Empleado.IDCliente)
            };
            return uniqueConstraints;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to the IsEntityEqual extension, paired with the ID-based
            // GetHashCode above.
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Without an employee only the comment is shown; otherwise "comment: name", e.g.
            // "Encargado: Ana Pérez".
            if(Empleado == null)
                return Comentarios;
            return Comentarios + ": " + Empleado.NombreApellido;
        }

        public object Clone()
        {
            // Only the comment and the Empleado and TipoEmpleado references are copied; key,
            // Sucursal, audit fields and RowVersion stay at their defaults. Assigning the
            // navigations runs their fixups, so the clone joins the same EmpleadosFijos
            // collections and takes their IDs.
            return new SucursalEmpleadosFijos()
            {
                Comentarios = this.Comentarios,
                Empleado = this.Empleado,
                TipoEmpleado = this.TipoEmpleado
            };
        }
    }
}
