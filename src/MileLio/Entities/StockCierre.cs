/*
 * Holds two change-tracked data-contract entities: StockCierre, which refers to one Deposito and
 * owns a collection of StockCierreSKU lines, and StockCierreSKU, which refers back to its
 * StockCierre and to one SKUEmpresa. Each scalar setter passes the old value to the
 * ObjectChangeTracker, stores the new value, and then calls OnPropertyChanged. That call moves any
 * object that is not Added or Deleted to Modified and raises PropertyChanged. Navigation setters
 * and the SKUs CollectionChanged handler run Fixup methods that keep both ends of each association
 * and the matching foreign-key field in step. Fixups are skipped while IsDeserializing is set, and
 * tracking starts once deserialization ends.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(StockCierreSKU))]
    public partial class StockCierre : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only view of the key field _iDStockCierre, which GetHashCode uses; writes must go
        /// through IDStockCierre so that the key guard applies.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDStockCierre; }
        }
        /// <summary>
        /// The compiler does not tie this string to the property, so renaming IDStockCierre leaves
        /// the returned text unchanged.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDStockCierre"; } }
        /// <summary>
        /// Instance counterpart of StaticIDPropertyName, returning the same text.
        /// </summary>
        [DataMember]
        public string IDPropertyName { get { return "IDStockCierre"; } }
        /// <summary>
        /// Both flags return true, matching the single key field IDStockCierre.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        /// <summary>
        /// Key setter; unlike the other scalar setters, it records no original value, and it
        /// rejects a real change once tracking is on and the object is not Added.
        /// </summary>
        [DataMember]
        public long IDStockCierre
        {
            get { return _iDStockCierre; }
            set
            {
                // Assigning the current value is a no-op, so re-setting the same key never throws,
                // even on a tracked Unchanged object.
                if (_iDStockCierre != value)
                {
                    // Example: a tracked object in state Unchanged with key 5 throws when set to
                    // 6, while an untracked object, or one still Added, accepts 6.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDStockCierre' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDStockCierre = value;
                    // For an Added object, OnPropertyChanged leaves the state as Added and only
                    // raises the notification.
                    OnPropertyChanged("IDStockCierre");
                }
            }
        }
        private long _iDStockCierre;

        /// <summary>
        /// Plain scalar pattern used by the properties below: compare, record the old value,
        /// assign, notify. The record step must come before the assignment, or the tracker would
        /// receive the new value as the original.
        /// </summary>
        [DataMember]
        public System.DateTime FechaCierre
        {
            get { return _fechaCierre; }
            set
            {
                if (_fechaCierre != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCierre", _fechaCierre);
                    _fechaCierre = value;
                    OnPropertyChanged("FechaCierre");
                }
            }
        }
        private System.DateTime _fechaCierre;

        /// <summary>
        /// Foreign key to Deposito; it can disagree with a loaded Deposito reference, and the
        /// setter resolves that by dropping the reference.
        /// </summary>
        [DataMember]
        public long IDDeposito
        {
            get { return _iDDeposito; }
            set
            {
                if (_iDDeposito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDeposito", _iDDeposito);
                    // During deserialization the reference is left alone, so reading the key
                    // cannot discard a Deposito the serializer has already assigned.
                    if (!IsDeserializing)
                    {
                        // Example: Deposito holds IDDeposito 3 and the key is set to 7. The
                        // reference becomes null first, and its fixup removes this object from
                        // that Deposito's StocksCierres; then the field becomes 7. A Deposito that
                        // already holds 7 is kept.
                        if (Deposito != null && Deposito.IDDeposito != value)
                        {
                            Deposito = null;
                        }
                    }
                    _iDDeposito = value;
                    OnPropertyChanged("IDDeposito");
                }
            }
        }
        private long _iDDeposito;

        /// <summary>
        /// String != compares contents, so assigning equal text records nothing and raises no
        /// event.
        /// </summary>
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

        /// <summary>
        /// Nullable comparisons are lifted: null to null is a no-op, while null to a number, or
        /// back, is recorded and marks the object Modified.
        /// </summary>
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
        /// With Nullable&lt;double&gt;, NaN compares unequal to itself, so assigning NaN again
        /// records and notifies every time.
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

        /// <summary>
        /// Dato4 to Dato6 are plain tracked strings with the same compare-record-assign-notify
        /// steps as Comentarios.
        /// </summary>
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

        /// <summary>
        /// byte[] != compares references, not contents, so assigning a new array with identical
        /// bytes still records the old array and marks the object Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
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
        private byte[] _rowVersion;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference setter; identity, not the overridden Equals, decides whether anything changed,
        /// so a distinct but equal Deposito instance is treated as a swap.
        /// </summary>
        [DataMember]
        public Deposito Deposito
        {
            get { return _deposito; }
            set
            {
                if (!ReferenceEquals(_deposito, value))
                {
                    Deposito previousValue = null;
                    // With ManualPropertySet on, the field is swapped silently: previousValue
                    // stays null, and no fixup or PropertyChanged runs, so IDDeposito and the
                    // inverse collection are left as they were.
                    if (!ChangeTracker.ManualPropertySet)
                    	previousValue = _deposito;
                    _deposito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    	// Fixup runs before the notification, so listeners already see IDDeposito
                    	// and StocksCierres updated.
                    	FixupDeposito(previousValue);
                        // A navigation change raises PropertyChanged without moving the state;
                        // only the key change made by the fixup goes through OnPropertyChanged.
                        OnNavigationPropertyChanged("Deposito");
                    }
                }
            }
        }
        private Deposito _deposito;

        /// <summary>
        /// The getter never returns null: the first read creates an empty collection and hooks
        /// FixupSKUs to it.
        /// </summary>
        [DataMember]
        public TrackableCollection<StockCierreSKU> SKUs
        {
            get
            {
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<StockCierreSKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off or
                    // ManualPropertySet is on; with tracking on, items must be added or removed
                    // one by one so that each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    // The handler moves from the old collection to the new one. Items already
                    // inside the new collection get no fixup, because assigning it raises no
                    // CollectionChanged.
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    // As with Deposito, a manual set raises no notification.
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("SKUs");
                }
            }
        }
        private TrackableCollection<StockCierreSKU> _sKUs;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change moves an object in any state other than Added or Deleted to Modified;
        /// Added and Deleted are kept as they are.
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
        /// Raises PropertyChanged only, leaving the tracker state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface event, so subscribers must attach through INotifyPropertyChanged;
        /// both raise methods fire the private backing event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Created on first read, which every setter triggers, and subscribed to
        /// ObjectStateChanging so that deletion clears references.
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
            // The subscription moves to the replacement tracker. Setting null is allowed, and the
            // next read then creates and subscribes a fresh tracker.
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

        /// <summary>
        /// When the tracker reports a change to Deleted, ClearNavigationProperties detaches this
        /// object from its Deposito and empties SKUs.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Has the ObjectStateChanging signature so it can be attached to another object's tracker;
        /// when that object goes to Deleted, this one is passed to MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
               this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; while set, the key
        /// setter keeps loaded references and both fixup methods return at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before reading members, so the setters it drives skip
        /// association fixup.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Called after members are read; it clears the flag and turns tracking on, so later
        /// changes to a received object are recorded.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting Deposito to null runs FixupDeposito, removing this object from the old
        /// Deposito's StocksCierres. SKUs.Clear goes through the getter, so an unread collection is
        /// created first and then cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Deposito = null;
            SKUs.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps the association consistent after a reference swap: it leaves the old
        /// StocksCierres, joins the new one, copies the new key into IDDeposito and records the
        /// swap. A null new value leaves IDDeposito at its last value.
        /// </summary>
        private void FixupDeposito(Deposito previousValue)
        {
            // Skipped during deserialization, because the serializer restores both ends and the
            // key fields itself.
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks make these edits harmless to repeat when the inverse collection
            // already reflects the change.
            if (previousValue != null && previousValue.StocksCierres.Contains(this))
            {
                previousValue.StocksCierres.Remove(this);
            }
    
            if (Deposito != null)
            {
                if (!Deposito.StocksCierres.Contains(this))
                {
                    Deposito.StocksCierres.Add(this);
                }
                // This goes through the IDDeposito setter; Deposito.IDDeposito now equals the
                // value, so that setter keeps the reference. Example: a new Deposito with key 4
                // while IDDeposito is 2 sets IDDeposito to 4 and records 2.
                if (IDDeposito != Deposito.IDDeposito)
                {
                    IDDeposito = Deposito.IDDeposito;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the recorded original removes the entry, so a swap
                // from A to B and back to A leaves no pending change for Deposito. Otherwise the
                // previous reference is passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Deposito")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Deposito"], Deposito))
                {
                    ChangeTracker.OriginalValues.Remove("Deposito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Deposito", previousValue);
                }
                // A related Deposito that is not yet tracking is started, so its own changes are
                // recorded as well.
                if (Deposito != null && !Deposito.ChangeTracker.ChangeTrackingEnabled)
                {
                    Deposito.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every CollectionChanged of SKUs and keeps each line's StockCierre reference
        /// matching its membership.
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (StockCierreSKU item in e.NewItems)
                {
                    // Setting item.StockCierre runs the line's FixupStockCierre, which finds the
                    // item already in SKUs, adds nothing, and copies IDStockCierre onto the line.
                    item.StockCierre = this;
                    // Additions are recorded only while this object is tracking; an untracked line
                    // is started first.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
                        
            // Removals mirror additions: the line is detached, and the removal is recorded when
            // tracking is on.
            if (e.OldItems != null)
            {
                foreach (StockCierreSKU item in e.OldItems)
                {
                    // A removed line is detached only if it still points here. If it was moved to
                    // another StockCierre, which is what removed it, that newer reference is kept.
                    if (ReferenceEquals(item.StockCierre, this))
                    {
                        item.StockCierre = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }

        #endregion

        #region Entity Support

        /// <summary>
        /// Saved entities hash by key and others by reference, so the hash changes when a positive
        /// key is first assigned. The int cast keeps the low 32 bits in an unchecked context, so
        /// 4294967297 hashes like 1.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Only the Deposito link is checked, and either side satisfies it. Example: IDDeposito 0
        /// with an unsaved Deposito attached passes; IDDeposito 0 with no Deposito throws, naming
        /// Deposito.
        /// </summary>
        public void Validate()
        {
            if (IDDeposito == 0 && Deposito == null)
            {
                throw new InvalidPropertyValueException(this, "Deposito");
            }
        }

        /// <summary>
        /// Returns null rather than an empty list, so this entity declares no unique-key
        /// constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Equality is left to STEntityExtensions.IsEntityEqual; the setters use ReferenceEquals,
        /// so their change checks do not depend on it.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(StockCierre))]
    [KnownType(typeof(SKUEmpresa))]
    public partial class StockCierreSKU : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Foreign key to SKUEmpresa. Outside deserialization, a loaded SKUEmpresa whose own key
        /// differs from the new value is dropped first, and that fixup removes this line from its
        /// StockCierres.
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // Left alone while deserializing, so reading the key cannot discard a
                    // reference the serializer has already assigned.
                    if (!IsDeserializing)
                    {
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
        private long _iDSKUEmpresa;

        /// <summary>
        /// Tracked independently; this class never copies the parent's FechaCierre onto the line.
        /// </summary>
        [DataMember]
        public System.DateTime FechaCierre
        {
            get { return _fechaCierre; }
            set
            {
                if (_fechaCierre != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCierre", _fechaCierre);
                    _fechaCierre = value;
                    OnPropertyChanged("FechaCierre");
                }
            }
        }
        private System.DateTime _fechaCierre;

        /// <summary>
        /// double != is true for NaN against NaN, so assigning NaN records and notifies every time;
        /// equal amounts are otherwise a no-op.
        /// </summary>
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;

        /// <summary>
        /// Foreign key to the owning StockCierre. A mismatch with the loaded parent sets
        /// StockCierre to null, whose fixup removes the line from the parent's SKUs, and that
        /// removal runs the parent's FixupSKUs.
        /// </summary>
        [DataMember]
        public long IDStockCierre
        {
            get { return _iDStockCierre; }
            set
            {
                if (_iDStockCierre != value)
                {
                    ChangeTracker.RecordOriginalValue("IDStockCierre", _iDStockCierre);
                    if (!IsDeserializing)
                    {
                        // Example: the parent has key 9 and the value 12 arrives; the parent
                        // reference is dropped before the field becomes 12.
                        if (StockCierre != null && StockCierre.IDStockCierre != value)
                        {
                            StockCierre = null;
                        }
                    }
                    _iDStockCierre = value;
                    OnPropertyChanged("IDStockCierre");
                }
            }
        }
        private long _iDStockCierre;

        /// <summary>
        /// The audit and extra fields below follow the same compare-record-assign-notify steps as
        /// the parent's.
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

        /// <summary>
        /// As on the parent, nullable doubles compare lifted, and NaN is never equal to itself.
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

        /// <summary>
        /// Compared by array reference, so a fresh array with the same bytes counts as a change.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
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
        private byte[] _rowVersion;

        /// <summary>
        /// Read-only view of _iDStockCierreSKU, used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDStockCierreSKU; }
        }
        /// <summary>
        /// Plain text not tied to the property by the compiler; the flags below report a single key
        /// field.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDStockCierreSKU"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDStockCierreSKU"; } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        /// <summary>
        /// Same key guard as the parent: a real change throws once tracking is on unless the line
        /// is Added, and no original value is recorded.
        /// </summary>
        [DataMember]
        public long IDStockCierreSKU
        {
            get { return _iDStockCierreSKU; }
            set
            {
                if (_iDStockCierreSKU != value)
                {
                    // Example: a tracked Unchanged line with key 3 throws when given 4; an Added
                    // line accepts it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDStockCierreSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDStockCierreSKU = value;
                    OnPropertyChanged("IDStockCierreSKU");
                }
            }
        }
        private long _iDStockCierreSKU;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference to the product entity; identity decides change, and a manual set skips fixup
        /// and notification.
        /// </summary>
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    SKUEmpresa previousValue = null;
                    // previousValue stays null under ManualPropertySet, because no fixup will use
                    // it.
                    if (!ChangeTracker.ManualPropertySet)
                    	previousValue = _sKUEmpresa;
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    	FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;

        /// <summary>
        /// Setting this from either side converges: the fixup adds the line to the new parent's
        /// SKUs, that add's FixupSKUs sets StockCierre back to the same parent, and ReferenceEquals
        /// makes that second set a no-op.
        /// </summary>
        [DataMember]
        public StockCierre StockCierre
        {
            get { return _stockCierre; }
            set
            {
                if (!ReferenceEquals(_stockCierre, value))
                {
                    StockCierre previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    	previousValue = _stockCierre;
                    _stockCierre = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    	// Fixup runs before the notification, so listeners see SKUs and
                    	// IDStockCierre already updated.
                    	FixupStockCierre(previousValue);
                        OnNavigationPropertyChanged("StockCierre");
                    }
                }
            }
        }
        private StockCierre _stockCierre;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Scalar changes move any state other than Added or Deleted to Modified, then raise the
        /// event.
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
        /// Navigation changes notify without changing state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface event backed by the private _propertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Lazily created and subscribed to ObjectStateChanging; the setter moves the subscription,
        /// and a null value is replaced on the next read.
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// A change to Deleted clears both references through ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// For attaching to another object's ObjectStateChanging; when that object goes to Deleted,
        /// this line is passed to MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
               this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Set only while the serializer is reading this line; the fixups and key setters check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Clearing the flag before enabling tracking means later setter calls run full fixup and
        /// recording.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each null assignment runs its fixup, removing the line from SKUEmpresa.StockCierres and
        /// from the parent's SKUs; both ID fields keep their last values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            SKUEmpresa = null;
            StockCierre = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Moves the line from the old SKUEmpresa's StockCierres to the new one's, copies the new
        /// key into IDSKUEmpresa, and records the swap; a null new value leaves the key unchanged.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Contains checks keep these inverse edits from adding or removing twice.
            if (previousValue != null && previousValue.StockCierres.Contains(this))
            {
                previousValue.StockCierres.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.StockCierres.Contains(this))
                {
                    SKUEmpresa.StockCierres.Add(this);
                }
                // The IDSKUEmpresa setter sees a matching SKUEmpresa key and keeps the reference.
                // Example: a new SKUEmpresa with key 8 while the field holds 0 sets it to 8.
                if (IDSKUEmpresa != SKUEmpresa.IDSKUEmpresa)
                {
                    IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
                }
            }

            // Returning to the recorded original reference drops the entry; any other swap records
            // previousValue, and an untracked new SKUEmpresa is started.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                // Starts tracking on the related object so that its changes are recorded too.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Moves the line between parents' SKUs, copies the parent key into IDStockCierre and
        /// records the swap. The parent's FixupSKUs runs from the Add and Remove calls here.
        /// </summary>
        private void FixupStockCierre(StockCierre previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Removing from the old parent runs its FixupSKUs. The line already points elsewhere,
            // so that handler leaves the new reference in place and only records the removal.
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
    
            if (StockCierre != null)
            {
                if (!StockCierre.SKUs.Contains(this))
                {
                    StockCierre.SKUs.Add(this);
                }
                if (IDStockCierre != StockCierre.IDStockCierre)
                {
                    IDStockCierre = StockCierre.IDStockCierre;
                }
            }

            // A swap back to the recorded original clears the pending entry; otherwise the
            // previous parent is recorded, and an untracked parent is started.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("StockCierre")
                    && ReferenceEquals(ChangeTracker.OriginalValues["StockCierre"], StockCierre))
                {
                    ChangeTracker.OriginalValues.Remove("StockCierre");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("StockCierre", previousValue);
                }
                if (StockCierre != null && !StockCierre.ChangeTracker.ChangeTrackingEnabled)
                {
                    StockCierre.StartTracking();
                }
            }
        }

        #endregion

        #region Entity Support

        /// <summary>
        /// Key-based hash for saved lines (key above 0) and reference hash otherwise; only the low
        /// 32 bits of the key are used.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Both links are checked in order, so a line missing both throws for SKUEmpresa first.
        /// Either the key or the reference satisfies each check.
        /// </summary>
        public void Validate()
        {
            if (IDSKUEmpresa == 0 && SKUEmpresa == null)
            {
                throw new InvalidPropertyValueException(this, "SKUEmpresa");
            }
            if (IDStockCierre == 0 && StockCierre == null)
            {
                throw new InvalidPropertyValueException(this, "StockCierre");
            }
        }

        /// <summary>
        /// Returns null, so no unique-key constraints are declared for lines.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Equality comes from STEntityExtensions.IsEntityEqual, while the setters rely only on
        /// ReferenceEquals.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        #endregion
    }

    #endregion
}
