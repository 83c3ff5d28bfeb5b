/*
 * Holds one buy and sell quote (Compra, Venta) for a Fecha, tied to a Moneda and a Sucursal and
 * referenced by a collection of FacturaMedioPago items, as a self-tracking, serializable entity.
 * Each scalar setter records the old value in the ObjectChangeTracker and then calls
 * OnPropertyChanged, which moves an unchanged entity to Modified. The navigation setters run fixup
 * methods that keep the foreign key IDs and the other side's collections in step with the object
 * references. An IsDeserializing flag turns that fixup off until deserialization ends, and then
 * tracking is switched on. A move to the Deleted state clears every navigation property.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps object identity during serialization, so a back-reference such as the
    /// related Moneda's MonedasCotizaciones holding this quote is written as a reference rather
    /// than followed into an endless cycle.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MileLio.Entities.FacturaMedioPago))]
    [KnownType(typeof(MileLio.Entities.Moneda))]
    [KnownType(typeof(MileLio.Entities.Sucursal))]
    public class MonedaCotizacion : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key field, used by the generic ID-based members below such as
        /// GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDMonedaCotizacion; }
        }
    
        [DataMember]
        public static string StaticIDPropertyName 
        { 
            get { return "IDMonedaCotizacion"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDMonedaCotizacion"; }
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
    
        /// <summary>
        /// Key backing field; ID and IDMonedaCotizacion both read it.
        /// </summary>
        private long _iDMonedaCotizacion;
        [DataMember]
        public long IDMonedaCotizacion
        {
            get { return _iDMonedaCotizacion; }
            set
            {
                if (_iDMonedaCotizacion != value)
                {
                    // A key may only change while tracking is off or the entity is still Added;
                    // for an Unchanged or Modified entity the key must stay as it was loaded.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDMonedaCotizacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
            
                    _iDMonedaCotizacion = value;
                    OnPropertyChanged("IDMonedaCotizacion");
                }
            }
        }
    
        private System.DateTime _fecha;
        [DataMember]
        public System.DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                if (_fecha != value)
                {
                    // The old value is stored before the field is overwritten, so the tracker can
                    // keep what was loaded rather than the new value.
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
            
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
    
        private decimal _compra;
        [DataMember]
        public decimal Compra
        {
            get { return _compra; }
            set
            {
                if (_compra != value)
                {
                    ChangeTracker.RecordOriginalValue("Compra", _compra);
            
                    _compra = value;
                    OnPropertyChanged("Compra");
                }
            }
        }
    
        private decimal _venta;
        [DataMember]
        public decimal Venta
        {
            get { return _venta; }
            set
            {
                if (_venta != value)
                {
                    ChangeTracker.RecordOriginalValue("Venta", _venta);
            
                    _venta = value;
                    OnPropertyChanged("Venta");
                }
            }
        }
    
        /// <summary>
        /// Foreign key to Moneda, kept in step with the Moneda reference by this setter and by
        /// FixupMoneda.
        /// </summary>
        private long _iDMoneda;
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    // While deserializing, the reference is left alone because members arrive in
                    // no set order and Moneda may not be filled in yet.
                    if (!IsDeserializing)
                    {
                        // A Moneda whose own ID differs from the new key would contradict it, so
                        // the reference is dropped. For example, with Moneda.IDMoneda = 3 and a
                        // new value of 7, Moneda becomes null; setting it to 3 again keeps it.
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
    
        private long _iDSucursal;
        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // Same rule as for IDMoneda: a loaded Sucursal that disagrees with the new key
                    // is detached, except during deserialization.
                    if (!IsDeserializing)
                    {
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
    
        /// <summary>
        /// UsrCreacion through FechaModificacion are audit values; this class only stores and
        /// tracks them and never fills them itself.
        /// </summary>
        private long _usrCreacion;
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
    
        private System.DateTime _fechaCreacion;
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
    
        /// <summary>
        /// The nullable audit fields stay null until some caller sets them.
        /// </summary>
        private Nullable<long> _usrModificacion;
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
    
        private Nullable<System.DateTime> _fechaModificacion;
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
    
        private Nullable<double> _dato1;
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
    
        private Nullable<double> _dato2;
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
    
        private Nullable<double> _dato3;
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
    
        private string _dato4;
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
    
        private string _dato5;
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
    
        private string _dato6;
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
    
        private byte[] _rowVersion;
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // The comparison is by reference, so assigning a new array with the same bytes
                // still counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
            
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
    
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Lazily created collection; its CollectionChanged event is what drives
        /// FixupFacturasMediosPago.
        /// </summary>
        private TrackableCollection<FacturaMedioPago> _facturasMediosPago;
        [DataMember]
        public TrackableCollection<FacturaMedioPago> FacturasMediosPago
        {
            get
            {
                // The handler is attached when the collection is created, so items added through
                // the getter are fixed up from the first use.
                if (_facturasMediosPago == null)
                {
                    _facturasMediosPago = new TrackableCollection<FacturaMedioPago>();
                    _facturasMediosPago.CollectionChanged += FixupFacturasMediosPago;
                }
                return _facturasMediosPago;
            }
            set
            {
                if (!ReferenceEquals(_facturasMediosPago, value))
                {
                    // Swapping the whole collection is refused while tracking is on, unless the
                    // tracker is applying values itself through ManualPropertySet.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so changes to a
                    // collection no longer held here run no fixup.
                    if (_facturasMediosPago != null)
                    {
                        _facturasMediosPago.CollectionChanged -= FixupFacturasMediosPago;
                    }
                    _facturasMediosPago = value;
                    if (_facturasMediosPago != null)
                    {
                        _facturasMediosPago.CollectionChanged += FixupFacturasMediosPago;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("FacturasMediosPago");
                }
            }
        }
    
        private Moneda _moneda;
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    Moneda previousValue = null;
                    // With ManualPropertySet on, the reference is only stored: previousValue stays
                    // null and no fixup or notification runs.
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _moneda;
                    }
                    _moneda = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        // FixupMoneda needs both the new value, already in _moneda, and the old
                        // one, to move this quote between the two Moneda collections.
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
    
        private Sucursal _sucursal;
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    // Same pattern as Moneda: plain assignment under ManualPropertySet, otherwise
                    // fixup and then notification.
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
    
        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Called by every scalar setter after the field is written. Unchanged or Modified becomes
        /// Modified; Added and Deleted are kept, so a new or removed entity is never turned into an
        /// update.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if(this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes only notify listeners and leave the state alone; their tracking goes
        /// through original values and collection records in the fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation over a private event, so subscribers attach through the
        /// INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        #region IObjectWithChangeTracker
    
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazily created so every access path, including the setters above, always finds a
                // tracker with the state-change handler attached.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the replaced tracker to the new one, so only the
                // tracker in use can trigger the delete cleanup.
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
            // Only a move to Deleted matters here; it runs before the state changes, while the
            // navigation references are still set.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity supports internal change tracking for primitive properties and navigation properties.
        // Serialization of the entity will not force loading of related entities.
        // To include related entities, add the corresponding property to KnownTypes. For example:
        // [KnownType(typeof(RelatedEntity))]
        // Also consider using the Include extension method to return related entities.
        #region ChangeTracking Methods
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Internal handler for another entity's state change: when that entity becomes
            // Deleted, this quote is marked deleted as well, carrying the delete down.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the ID setters and all
        /// three fixup methods check it.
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
            IsDeserializing = false;
            // Tracking is switched on only after all members are restored, so the deserialized
            // values are not themselves recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Setting Moneda and Sucursal to null goes through their setters, so FixupMoneda and
            // FixupSucursal remove this quote from the old owners' MonedasCotizaciones.
            FacturasMediosPago.Clear();
            Moneda = null;
            Sucursal = null;
        }
    
        #endregion
    
        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides consistent after Moneda changes. It takes this quote out of the old
        /// Moneda's collection, adds it to the new one, copies the new Moneda's ID into IDMoneda
        /// and updates the tracker's original value for "Moneda".
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make the fixup safe to re-enter when the other side's collection
            // handler calls back into this entity.
            if (previousValue != null && previousValue.MonedasCotizaciones.Contains(this))
            {
                previousValue.MonedasCotizaciones.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.MonedasCotizaciones.Contains(this))
                {
                    Moneda.MonedasCotizaciones.Add(this);
                }
                if (IDMoneda != Moneda.IDMoneda)
                {
                    // This goes back through the IDMoneda setter. That setter sees Moneda.IDMoneda
                    // equal to the new value, so it keeps the reference and does not undo the
                    // assignment.
                    IDMoneda = Moneda.IDMoneda;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the current value, the reference was set back to
                // what it was, so the entry is removed and no change remains. Otherwise the
                // previous value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ChangeTracker.OriginalValues["Moneda"] == Moneda)
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                // A related Moneda that is not yet tracked starts tracking here, so later changes
                // made through the graph are recorded on both ends.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupMoneda for Sucursal, IDSucursal and the "Sucursal" original value.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MonedasCotizaciones.Contains(this))
            {
                previousValue.MonedasCotizaciones.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.MonedasCotizaciones.Contains(this))
                {
                    Sucursal.MonedasCotizaciones.Add(this);
                }
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    // Runs through the IDSucursal setter, which keeps Sucursal because its
                    // IDSucursal now equals the new value.
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting Sucursal back to its recorded original removes the entry instead of
                // recording it a second time.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal") && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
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
    
        /// <summary>
        /// Handles changes to the FacturasMediosPago collection: added items point their Cotizacion
        /// here, removed items are detached, and the tracker records both when tracking is on.
        /// </summary>
        private void FixupFacturasMediosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FacturaMedioPago item in e.NewItems)
                {
                    // The item's Cotizacion setter belongs to FacturaMedioPago; it is what links
                    // each item to this quote from its side.
                    item.Cotizacion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // An untracked item is started first, so the addition recorded next
                            // and the item's later changes are both kept.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasMediosPago", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FacturaMedioPago item in e.OldItems)
                {
                    // Cotizacion is cleared only if it still points here; an item that was already
                    // moved to another quote keeps its new link.
                    if (ReferenceEquals(item.Cotizacion, this))
                    {
                        item.Cotizacion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasMediosPago", item);
                    }
                }
            }
        }
        #endregion

        #region Methods
    
        /// <summary>
        /// If the Entity has an ID (PK) set, return it as a hashcode.
        /// Otherwise, fallback to the basic function.
        /// </summary>
        public override int GetHashCode()
        {
            // A saved entity hashes by key: ID 42 gives 42. The cast keeps only the low 32 bits,
            // so two large IDs can share a hash, which Equals still tells apart. With no ID (0 or
            // less) the object's default hash is used.
            if (this.ID > 0)
                return (int)this.ID;
            return base.GetHashCode();
        }
    
        /// <summary>
        /// Any custom validation that should occur before we save, instead of when
        /// we are setting a property
        /// i.e., if your entity has a start and end date, and you want to make sure that
        /// the start date is not beyond the end date, this is a more appropriate place to do so.
        /// </summary>
        public void Validate()
        {
            // A link counts as present if either the foreign key or the reference is set, so a new
            // Moneda whose ID is still 0 passes. Moneda is checked first, so when both links are
            // missing only Moneda is reported.
            if(this.IDMoneda == 0 && this.Moneda == null)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }
            if(this.IDSucursal == 0 && this.Sucursal == null)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }
        }
        /// <summary>
        /// Gets the properties that represent a unique key, along with a description
        /// of that subset
        /// </summary>
        /// <returns>A collection of UniqueConstraints that represent subsets of unique
        /// attributes that make it unique</returns>
        public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            // One constraint is returned: the combination of Sucursal, Moneda and Fecha, with null
            // given as the constraint's first argument.
            List<MileLio.Commons.Utils.UniqueConstraint> uniqueKeys = new List<MileLio.Commons.Utils.UniqueConstraint>();
            uniqueKeys.Add(
                new MileLio.Commons.Utils.UniqueConstraint<MonedaCotizacion>(
                    null,
                    x => x.Sucursal,
                    x => x.Moneda,
                    x => x.Fecha)
                );
            return uniqueKeys;
        }
    
        #endregion
    
        public override string ToString()
        {
            // Prints Sucursal, Moneda, the symbol, then buy and sell. When Moneda is null, "$$" is
            // printed in place of the symbol and the Moneda slot is empty; a null Sucursal
            // likewise prints as empty.
            return string.Format("{0}/{1} ({2}): {3} - {4}", Sucursal, Moneda, Moneda == null? "$$" : Moneda.Simbolo, Compra, Venta);
        }
    
        /// <summary>
        /// Returns true if the specified object is equal to this object.
        /// The definition of equal is that the objects are of same type, where
        /// applicable, the IDs are equal, OR... they are the same object.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            // Equality is left to the shared IsEntityEqual helper, so Equals and the ID-based
            // GetHashCode above must be changed together.
            return this.IsEntityEqual(o);
        }
        
    }
}
