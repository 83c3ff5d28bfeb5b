/*
 * Holds one company's accounting settings as a self-tracking entity whose key is the company's own
 * ID, so it stands in a one-to-one identifying relationship with Empresa. Each scalar setter hands
 * the old value to ChangeTracker and then raises PropertyChanged, which also moves an Unchanged
 * entity to Modified. Assigning Empresa runs FixupEmpresa, which unlinks the previous company,
 * links the new one back to this object, copies its key and records the original reference. The
 * serialization callbacks turn that fixup off while fields are being filled and switch tracking on
 * once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so the
    /// Empresa.ConfiguracionContable back-reference to this object does not recurse endlessly;
    /// KnownType lets the serializer accept Empresa instances.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empresa))]
    public class ConfiguracionContableEmpresa : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// ID has no setter and mirrors IDEmpresa, so the key can only be changed through IDEmpresa
        /// or by assigning Empresa.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDEmpresa; }
        }
    
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDEmpresa"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDEmpresa"; }
        }
    
        /// <summary>
        /// True because the key is the single IDEmpresa column.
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
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    // Once the entity is tracked and not Added, the key is frozen; for example, an
                    // Unchanged entity with IDEmpresa 5 throws when set to 6.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // While deserializing, the key and the Empresa reference arrive in no fixed
                    // order, so the mismatch check is skipped to avoid dropping a reference that
                    // is still valid.
                    if (!IsDeserializing)
                    {
                        // A loaded Empresa whose key differs from the new value is cleared, so the
                        // key and the navigation never disagree; the Empresa setter then detaches
                        // this object from that company.
                        if (Empresa != null && Empresa.IDEmpresa != value)
                        {
                            Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }
        private long _iDEmpresa;
    
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // value from before the edit is what gets recorded; the other scalar setters
                    // follow the same order.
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
                // Lifted comparison on Nullable values: going from null to any value, or from a
                // value to null, counts as a change.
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
                // Arrays are compared by reference, so assigning a new array with identical bytes
                // still records a change and marks the entity Modified.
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
        public string NombreAuxiliarSucursales
        {
            get { return _nombreAuxiliarSucursales; }
            set
            {
                if (_nombreAuxiliarSucursales != value)
                {
                    ChangeTracker.RecordOriginalValue("NombreAuxiliarSucursales", _nombreAuxiliarSucursales);
                    _nombreAuxiliarSucursales = value;
                    OnPropertyChanged("NombreAuxiliarSucursales");
                }
            }
        }
        private string _nombreAuxiliarSucursales;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                // Only a different instance triggers the logic; assigning the same Empresa again
                // does nothing.
                if (!ReferenceEquals(_empresa, value))
                {
                    // On a tracked entity that is not Added, pointing at a company with a
                    // different key is rejected, which is why FixupEmpresa can later copy the key
                    // without tripping the IDEmpresa check; ManualPropertySet bypasses this test.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDEmpresa != value.IDEmpresa)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    Empresa previousValue = null;
                    // With ManualPropertySet only the field is written: no previous value is
                    // captured, no fixup runs and no event is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Added and Deleted entities keep their state, while Unchanged or Modified ones become
        /// Modified.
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
        /// Navigation changes only notify listeners and leave the state alone; FixupEmpresa records
        /// the original reference instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through an INotifyPropertyChanged
        /// reference.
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
                // The tracker is created lazily, and this handler is attached at that point so
                // that a later move to Deleted still clears the navigation.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the replaced tracker stops its state changes from clearing this
                // entity's navigation once a new tracker is in place.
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
        
        #region ChangeTracking Methods
        
        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            // On deletion the Empresa reference is cleared through its setter, which also removes
            // this object from Empresa.ConfiguracionContable.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity implements custom cascade delete behavior for Added and Modified entities.  To support this behavior, the function below is called instead of using the default behavior.
        
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            // Reacts only to a move to Deleted reported by the sender; any other state change
            // leaves this entity as it is.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        #endregion
    
        #region Serialization & Deserialization Methods (POCO only)
		
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Setters check this flag so that no fixup or key check acts on the half-built object.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Deserialized entities come out with tracking on, so edits made afterwards are
            // recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing {
            get;
            private set;
        }

        #endregion

        #endregion

        #region Association Fixup
        
        protected virtual void ClearNavigationProperties()
        {
            // Goes through the setter rather than the field so that FixupEmpresa unlinks the other
            // side.
            Empresa = null;
        }

        private void FixupEmpresa(Empresa previousValue)
        {
            // During deserialization both ends are restored by the serializer itself, so no
            // relinking is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old company is only detached if it still points at this object, so a company
            // already reassigned elsewhere is left untouched.
            if (previousValue != null && ReferenceEquals(previousValue.ConfiguracionContable, this))
            {
                previousValue.ConfiguracionContable = null;
            }

            if (Empresa != null)
            {
                // Links both directions and copies the company's key; the IDEmpresa setter then
                // sees a matching Empresa and keeps it.
                Empresa.ConfiguracionContable = this;
                IDEmpresa = Empresa.IDEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Object comparison here is by reference: moving from A to B and then back to A
                // finds A stored as the original and removes the entry, because the reference is
                // back where it started.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached company that is not yet tracking is started, so changes made
                // through it are also tracked.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        #endregion

        #region " Interfaces"

        public override int GetHashCode()
        {
            // A positive key is cast to int without a check, so a value above int.MaxValue wraps;
            // for example, 4294967297 hashes to 1. Unsaved entities with ID 0 use the object hash,
            // so the hash changes once a key is assigned.
            if (ID > 0)
                return (int) ID;
    
            return base.GetHashCode();
        }

        public void Validate()
        {
                      
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // No constraints are added, so the method returns null rather than an empty list.
            List<UniqueConstraint> uniqueConstraints = new List<UniqueConstraint>();

            return uniqueConstraints.Count == 0 ? null : uniqueConstraints;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #endregion
    }
}
