/*
 * Holds one cost record: a cost value, a financial cost, optional percentages and validity date,
 * audit fields, a company key, and links to a currency, a last-purchase invoice and a
 * last-purchase currency, plus collections of SKUEmpresa and ProductoEmpresa that point back to
 * it. Every scalar setter ignores an equal value, hands the old value to the ObjectChangeTracker,
 * then raises PropertyChanged through OnPropertyChanged, which also moves the tracker to Modified
 * unless the entity is Added or Deleted. Navigation setters and collection CollectionChanged
 * handlers run Fixup methods that keep both sides of each relationship and the matching key in
 * step and record original references. While data contract deserialization runs, IsDeserializing
 * suppresses every fixup and every key-driven reference clearing, and tracking is switched on when
 * it ends. When the tracker reports a move to Deleted, all navigation properties are cleared,
 * detaching the entity from its related objects.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer write references instead of copies, which this graph
    /// needs because Moneda and FacturaCompra hold collections pointing back at this Costo; the
    /// KnownType entries let those related types appear inside the serialized graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(FacturaCompra))]
    public class Costo: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
        /// <summary>
        /// Backing field shared by ID and IDCosto, so both always report the same key value.
        /// </summary>
        private long _iDCosto;
        [DataMember]
        public long ID {
            get { return _iDCosto; }
        }
        [DataMember]
        public static string StaticIDPropertyName {
            get { return "IDCosto"; }
        }
        [DataMember]
        public string IDPropertyName {
            get { return "IDCosto"; }
    }
        [DataMember]
        public static bool StaticHasOnePropertyID {
            get { return true; }
        }
        [DataMember]
        public bool HasOnePropertyID {
            get { return true; }
        }
        [DataMember]
        public long IDCosto
        {
             get { return _iDCosto; }
             set
              { 
               if (_iDCosto != value) 
                  {
                     // A key change is refused once tracking is on and the entity is in any state
                     // but Added; with tracking off, or for an Added entity, the key can be set
                     // freely.
                     if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added){
                            throw new InvalidOperationException("The property 'IDCosto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                      }
                            _iDCosto = value; 
                          // For an Added entity this goes through OnPropertyChanged, which keeps
                          // the state Added instead of turning it into Modified.
                          OnPropertyChanged("IDCosto");
                  }
                }
        }
        
        private decimal _costoValor;
        [DataMember]
        public decimal CostoValor
        {
             get { return _costoValor; }
             set
              { 
               // Every scalar setter has this shape: an equal value exits early, so nothing is
               // recorded and no event fires; otherwise the old value is handed to the tracker
               // before the field is overwritten, because after the assignment it would be lost.
               if (_costoValor != value) 
                  {
                     ChangeTracker.RecordOriginalValue("CostoValor",  _costoValor);
                            _costoValor = value; 
                          OnPropertyChanged("CostoValor");
                  }
                }
        }
        
        private decimal _costoFinanciero;
        [DataMember]
        public decimal CostoFinanciero
        {
             get { return _costoFinanciero; }
             set
              { 
               if (_costoFinanciero != value) 
                  {
                     ChangeTracker.RecordOriginalValue("CostoFinanciero",  _costoFinanciero);
                            _costoFinanciero = value; 
                          OnPropertyChanged("CostoFinanciero");
                  }
                }
        }
        
        private double? _porcetajeCostoSegunda;
        [DataMember]
        public double? PorcetajeCostoSegunda
        {
             get { return _porcetajeCostoSegunda; }
             set
              { 
               // Lifted nullable comparison: null and 0 count as different, so the constructor's
               // assignment of 0 is a real change that is recorded and raised.
               if (_porcetajeCostoSegunda != value) 
                  {
                     ChangeTracker.RecordOriginalValue("PorcetajeCostoSegunda",  _porcetajeCostoSegunda);
                            _porcetajeCostoSegunda = value; 
                          OnPropertyChanged("PorcetajeCostoSegunda");
                  }
                }
        }
        
        private double? _porcentajePrevisionObs;
        [DataMember]
        public double? PorcentajePrevisionObs
        {
             get { return _porcentajePrevisionObs; }
             set
              { 
               if (_porcentajePrevisionObs != value) 
                  {
                     ChangeTracker.RecordOriginalValue("PorcentajePrevisionObs",  _porcentajePrevisionObs);
                            _porcentajePrevisionObs = value; 
                          OnPropertyChanged("PorcentajePrevisionObs");
                  }
                }
        }
        
        private DateTime? _vigencia;
        [DataMember]
        public DateTime? Vigencia
        {
             get { return _vigencia; }
             set
              { 
               if (_vigencia != value) 
                  {
                     ChangeTracker.RecordOriginalValue("Vigencia",  _vigencia);
                            _vigencia = value; 
                          OnPropertyChanged("Vigencia");
                  }
                }
        }
        
        private long _iDMoneda;
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                // Example: Moneda is loaded with IDMoneda 3 and IDMoneda is set to 5; Moneda is
                // set to null, FixupMoneda removes this Costo from that currency's CostosSKUs, and
                // then _iDMoneda becomes 5.
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    // Skipped while deserializing so that reading a key cannot discard a reference
                    // read from the same payload.
                    if (!IsDeserializing)
                    {
                        if (this.Moneda != null && this.Moneda.IDMoneda != value)
                        {
                            // FixupMoneda does not write IDMoneda when Moneda is null, so clearing
                            // the reference here does not re-enter this setter.
                            this.Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        
        private long _usrCreacion;
        [DataMember]
        public long UsrCreacion
        {
             get { return _usrCreacion; }
             set
              { 
               if (_usrCreacion != value) 
                  {
                     ChangeTracker.RecordOriginalValue("UsrCreacion",  _usrCreacion);
                            _usrCreacion = value; 
                          OnPropertyChanged("UsrCreacion");
                  }
                }
        }
        
        private DateTime _fechaCreacion;
        [DataMember]
        public DateTime FechaCreacion
        {
             get { return _fechaCreacion; }
             set
              { 
               if (_fechaCreacion != value) 
                  {
                     ChangeTracker.RecordOriginalValue("FechaCreacion",  _fechaCreacion);
                            _fechaCreacion = value; 
                          OnPropertyChanged("FechaCreacion");
                  }
                }
        }
        
        private long? _usrModificacion;
        [DataMember]
        public long? UsrModificacion
        {
             get { return _usrModificacion; }
             set
              { 
               if (_usrModificacion != value) 
                  {
                     ChangeTracker.RecordOriginalValue("UsrModificacion",  _usrModificacion);
                            _usrModificacion = value; 
                          OnPropertyChanged("UsrModificacion");
                  }
                }
        }
        
        private DateTime? _fechaModificacion;
        [DataMember]
        public DateTime? FechaModificacion
        {
             get { return _fechaModificacion; }
             set
              { 
               if (_fechaModificacion != value) 
                  {
                     ChangeTracker.RecordOriginalValue("FechaModificacion",  _fechaModificacion);
                            _fechaModificacion = value; 
                          OnPropertyChanged("FechaModificacion");
                  }
                }
        }
        
        private double? _dato1;
        [DataMember]
        public double? Dato1
        {
             get { return _dato1; }
             set
              { 
               if (_dato1 != value) 
                  {
                     ChangeTracker.RecordOriginalValue("Dato1",  _dato1);
                            _dato1 = value; 
                          OnPropertyChanged("Dato1");
                  }
                }
        }
        
        private double? _dato2;
        [DataMember]
        public double? Dato2
        {
             get { return _dato2; }
             set
              { 
               if (_dato2 != value) 
                  {
                     ChangeTracker.RecordOriginalValue("Dato2",  _dato2);
                            _dato2 = value; 
                          OnPropertyChanged("Dato2");
                  }
                }
        }
        
        private double? _dato3;
        [DataMember]
        public double? Dato3
        {
             get { return _dato3; }
             set
              { 
               if (_dato3 != value) 
                  {
                     ChangeTracker.RecordOriginalValue("Dato3",  _dato3);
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
                // Strings compare by value here, so assigning an equal string with a different
                // reference records nothing.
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
                // Arrays compare by reference, so assigning a new array with identical bytes still
                // counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        
        private long _iDEmpresa;
        [DataMember]
        public long IDEmpresa
        {
             get { return _iDEmpresa; }
             set
              { 
               if (_iDEmpresa != value) 
                  {
                     ChangeTracker.RecordOriginalValue("IDEmpresa",  _iDEmpresa);
                            _iDEmpresa = value; 
                          OnPropertyChanged("IDEmpresa");
                  }
                }
        }
        
        private decimal? _ultimaCompraCosto;
        [DataMember]
        public decimal? UltimaCompraCosto
        {
             get { return _ultimaCompraCosto; }
             set
              { 
               if (_ultimaCompraCosto != value) 
                  {
                     ChangeTracker.RecordOriginalValue("UltimaCompraCosto",  _ultimaCompraCosto);
                            _ultimaCompraCosto = value; 
                          OnPropertyChanged("UltimaCompraCosto");
                  }
                }
        }
        
        private long? _ultimaCompraIDMoneda;
        [DataMember]
        public long? UltimaCompraIDMoneda
        {
            get { return _ultimaCompraIDMoneda; }
            set
            {
                if (_ultimaCompraIDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("UltimaCompraIDMoneda", _ultimaCompraIDMoneda);
                    if (!IsDeserializing)
                    {
                        // Clearing UltimaCompraMoneda runs FixupUltimaCompraMoneda, which sets
                        // UltimaCompraIDMoneda to null through this same setter before the outer
                        // assignment; e.g. going from 3 to 5 raises a change to null first and
                        // then the change to 5, and the old value 3 is handed to the tracker
                        // twice.
                        if (UltimaCompraMoneda != null && UltimaCompraMoneda.IDMoneda != value)
                        {
                            UltimaCompraMoneda = null;
                        }
                    }
                    _ultimaCompraIDMoneda = value;
                    OnPropertyChanged("UltimaCompraIDMoneda");
                }
            }
        }
        
        private long? _ultimaCompraIDDocumento;
        [DataMember]
        public long? UltimaCompraIDDocumento
        {
            get { return _ultimaCompraIDDocumento; }
            set
            {
                if (_ultimaCompraIDDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("UltimaCompraIDDocumento", _ultimaCompraIDDocumento);
                    if (!IsDeserializing)
                    {
                        // Same nesting as the currency key: clearing the invoice reference makes
                        // its fixup set this key to null before the new document key is stored.
                        if (UltimaCompraDocumento != null && UltimaCompraDocumento.IDDocumento != value)
                        {
                            UltimaCompraDocumento = null;
                        }
                    }
                    _ultimaCompraIDDocumento = value;
                    OnPropertyChanged("UltimaCompraIDDocumento");
                }
            }
        }
        #endregion
        #region Navigation Properties
        
        private Moneda _moneda;
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                // Reference comparison, so assigning another instance that represents the same
                // currency still counts as a change.
                if (!ReferenceEquals(_moneda, value))
                {
                       // With ManualPropertySet true the setter only stores the reference: no
                       // previous value, no fixup, no notification, so the inverse collection and
                       // IDMoneda are left as they were.
                       var previousValue = ChangeTracker.ManualPropertySet ? null : _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }

        private TrackableCollection<SKUEmpresa> _sKUsEmpresa;
        [DataMember]
        public TrackableCollection<SKUEmpresa> SKUsEmpresa
        {
            get
            {
                // Created on first read and hooked to FixupSKUsEmpresa at once, so the getter
                // never returns null and every later add or remove passes through the fixup.
                if (_sKUsEmpresa == null)
                {
                    _sKUsEmpresa = new TrackableCollection<SKUEmpresa>();
                    _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                }
                return _sKUsEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_sKUsEmpresa, value))
                {
                    // Replacing the whole collection is allowed only with tracking off or during a
                    // manual set; while tracking, items must be added to or removed from the
                    // existing collection so each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sKUsEmpresa != null)
                    {
                        // The handler moves from the old collection to the new one, so edits to
                        // the discarded collection stop affecting this entity; items already
                        // inside the new collection get no fixup because no CollectionChanged is
                        // raised for them.
                        _sKUsEmpresa.CollectionChanged -= FixupSKUsEmpresa;
                    }
                    _sKUsEmpresa = value;
                    if (_sKUsEmpresa != null)
                    {
                        _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUsEmpresa");
                    }
                }
            }
        }

        private TrackableCollection<ProductoEmpresa> _productosEmpresa;
        [DataMember]
        public TrackableCollection<ProductoEmpresa> ProductosEmpresa
        {
            get
            {
                if (_productosEmpresa == null)
                {
                    _productosEmpresa = new TrackableCollection<ProductoEmpresa>();
                    _productosEmpresa.CollectionChanged += FixupProductosEmpresa;
                }
                return _productosEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_productosEmpresa, value))
                {
                    // Same guard as SKUsEmpresa: a tracked entity only accepts item-level changes
                    // to this collection.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_productosEmpresa != null)
                    {
                        _productosEmpresa.CollectionChanged -= FixupProductosEmpresa;
                    }
                    _productosEmpresa = value;
                    if (_productosEmpresa != null)
                    {
                        _productosEmpresa.CollectionChanged += FixupProductosEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductosEmpresa");
                    }
                }
            }
        }

        private FacturaCompra _ultimaCompraDocumento;
        [DataMember]
        public FacturaCompra UltimaCompraDocumento
        {
            get { return _ultimaCompraDocumento; }
            set
            {
                if (!ReferenceEquals(_ultimaCompraDocumento, value))
                {
                       // Manual sets skip the fixup, so UltimaCompraIDDocumento and the invoice's
                       // CostosUltimaCompra keep their previous contents.
                       var previousValue = ChangeTracker.ManualPropertySet ? null : _ultimaCompraDocumento;
                    _ultimaCompraDocumento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUltimaCompraDocumento(previousValue);
                        OnNavigationPropertyChanged("UltimaCompraDocumento");
                    }
                }
            }
        }

        private Moneda _ultimaCompraMoneda;
        [DataMember]
        public Moneda UltimaCompraMoneda
        {
            get { return _ultimaCompraMoneda; }
            set
            {
                if (!ReferenceEquals(_ultimaCompraMoneda, value))
                {
                       // Same pattern as Moneda, but for the second currency relationship, whose
                       // fixup also nulls UltimaCompraIDMoneda when the reference is cleared.
                       var previousValue = ChangeTracker.ManualPropertySet ? null : _ultimaCompraMoneda;
                    _ultimaCompraMoneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUltimaCompraMoneda(previousValue);
                        OnNavigationPropertyChanged("UltimaCompraMoneda");
                    }
                }
            }
        }
        #endregion
        protected virtual void OnPropertyChanged(string propertyName)
             {
                          // Any state other than Added or Deleted becomes Modified, so a new
                          // entity stays Added and a deleted one stays Deleted after a scalar
                          // change.
                          if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                          {
                                  ChangeTracker.State = ObjectState.Modified;
                          }
                          if (_propertyChanged != null)
                            {
                                   _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                             }
             }
    
             protected virtual void OnNavigationPropertyChanged(String propertyName)
             {
                          // Navigation changes only raise the event and leave State alone; their
                          // changes are recorded as original values and collection additions or
                          // removals inside the fixups.
                          if (_propertyChanged != null)
                          {
                              _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                          }
             }

        
        /// <summary>
        /// Explicit implementation: subscribers must reach the event through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
        add {_propertyChanged += value;}
        remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
        get
        {
         // Created lazily and subscribed on creation; the setter moves the subscription to the
         // replacement tracker, so deletion is always detected on whichever tracker is current.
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

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
           // Raised by the serializer before members are read; all Fixup methods and the key
           // setters check this flag.
           IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
           // Clearing the flag before enabling tracking means later edits run the full fixups; the
           // ChangeTracker getter creates a tracker here if the payload carried none.
           IsDeserializing = false;
           ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
                // Only a move to Deleted reacts; every other state change passes through
                // untouched.
                if (e.NewState == ObjectState.Deleted)
                       {
                        ClearNavigationProperties();
                    }
        }

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
                    // The signature matches ObjectStateChanging, so it can be attached to another
                    // entity's tracker; when that entity moves to Deleted this Costo is marked
                    // deleted as well through MarkAsDeleted.
                    if (e.NewState == ObjectState.Deleted)
                    {
                        this.MarkAsDeleted();
                    }
        }
    
protected virtual void ClearNavigationProperties()
    {
        // The references are cleared through their setters, so their fixups remove this Costo from
        // the inverse collections of both currencies and the invoice; UltimaCompraIDDocumento and
        // UltimaCompraIDMoneda become null, while IDMoneda keeps its value because FixupMoneda
        // never resets it.
        this.Moneda = null;
        // The collections are emptied in place rather than replaced, which their setters would
        // refuse while tracking is on.
        SKUsEmpresa.Clear();
        ProductosEmpresa.Clear();
        UltimaCompraDocumento = null;
        UltimaCompraMoneda = null;
    }
    

        // Moneda  
        private void FixupMoneda(Moneda previousValue)
        {
            // Returns early so relationships read from a payload are taken as they stand, without
            // adding or removing entries on either side.
            if (IsDeserializing)
            {
                return;
            }
            // Detaches this Costo from the currency it was linked to before, so that currency no
            // longer lists it.
            if (previousValue != null && previousValue.CostosSKUs.Contains(this))
            {
              previousValue.CostosSKUs.Remove(this);
            }
            if (Moneda != null)
            {
                // The Contains check keeps a single entry even if the new currency already lists
                // this Costo.
                if (!Moneda.CostosSKUs.Contains(this))
                {
                    Moneda.CostosSKUs.Add(this);
                }
                // The key is copied from the reference; with no else branch, clearing Moneda
                // leaves IDMoneda at its last value.
                IDMoneda = Moneda.IDMoneda;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: switching Moneda from A to B records A; switching back to A finds A
                // stored under "Moneda" and removes the entry, so a round trip leaves no recorded
                // change for this reference.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ChangeTracker.OriginalValues["Moneda"] == Moneda)
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    // A linked currency that is not yet tracking is started, so its own later
                    // edits are recorded too.
                    Moneda.StartTracking();
                }
            }
        }
        // UltimaCompraDocumento  
        private void FixupUltimaCompraDocumento(FacturaCompra previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.CostosUltimaCompra.Contains(this))
            {
              previousValue.CostosUltimaCompra.Remove(this);
            }
            // When the reference is null the key is nulled unless skipKeys is true; each call in
            // this class leaves skipKeys at its default false, so clearing the invoice always
            // clears UltimaCompraIDDocumento.
            if (UltimaCompraDocumento != null)
            {
                if (!UltimaCompraDocumento.CostosUltimaCompra.Contains(this))
                {
                    UltimaCompraDocumento.CostosUltimaCompra.Add(this);
                }
                UltimaCompraIDDocumento = UltimaCompraDocumento.IDDocumento;
            }
            else if (!skipKeys)
            {
                UltimaCompraIDDocumento = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same round-trip rule as for Moneda: returning to the originally recorded invoice
                // removes the stored original value.
                if (ChangeTracker.OriginalValues.ContainsKey("UltimaCompraDocumento")
                    && ChangeTracker.OriginalValues["UltimaCompraDocumento"] == UltimaCompraDocumento)
                {
                    ChangeTracker.OriginalValues.Remove("UltimaCompraDocumento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UltimaCompraDocumento", previousValue);
                }
                if (UltimaCompraDocumento != null && !UltimaCompraDocumento.ChangeTracker.ChangeTrackingEnabled)
                {
                    UltimaCompraDocumento.StartTracking();
                }
            }
        }
        // UltimaCompraMoneda  
        private void FixupUltimaCompraMoneda(Moneda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Uses Moneda.Costo_SKU, a different collection from CostosSKUs, so one currency can
            // hold this Costo in both roles without one relationship removing it from the other.
            if (previousValue != null && previousValue.Costo_SKU.Contains(this))
            {
              previousValue.Costo_SKU.Remove(this);
            }
            if (UltimaCompraMoneda != null)
            {
                if (!UltimaCompraMoneda.Costo_SKU.Contains(this))
                {
                    UltimaCompraMoneda.Costo_SKU.Add(this);
                }
                // Assigning the key here goes through the key setter, whose reference check finds
                // a matching IDMoneda and leaves the reference in place.
                UltimaCompraIDMoneda = UltimaCompraMoneda.IDMoneda;
            }
            else if (!skipKeys)
            {
                UltimaCompraIDMoneda = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UltimaCompraMoneda")
                    && ChangeTracker.OriginalValues["UltimaCompraMoneda"] == UltimaCompraMoneda)
                {
                    ChangeTracker.OriginalValues.Remove("UltimaCompraMoneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UltimaCompraMoneda", previousValue);
                }
                if (UltimaCompraMoneda != null && !UltimaCompraMoneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    UltimaCompraMoneda.StartTracking();
                }
            }
        }
        // SKUsEmpresa  
        private void FixupSKUsEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (MileLio.Entities.SKUEmpresa item in e.NewItems)
                {
                    // Assigning the child's Costo runs that entity's own setter, so an item added
                    // here takes this Costo as its owner even if it pointed to another one.
                    item.Costo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded only while this entity is tracking; the item is
                        // started first so its own changes are recorded from then on.
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (MileLio.Entities.SKUEmpresa item in e.OldItems)
                {
                    // The back reference is cleared only while it still points here, so an item
                    // moved into another Costo's collection keeps its new owner.
                    if (ReferenceEquals(item.Costo, this))
                    {
                        item.Costo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
        }
        // ProductosEmpresa  
        private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (MileLio.Entities.ProductoEmpresa item in e.NewItems)
                {
                    // Same handling as SKUsEmpresa for ProductoEmpresa items: new items take this
                    // Costo as owner and are started when tracking is on.
                    item.Costo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresa", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (MileLio.Entities.ProductoEmpresa item in e.OldItems)
                {
                    // Again only clears the back reference that still points at this Costo.
                    if (ReferenceEquals(item.Costo, this))
                    {
                        item.Costo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item);
                    }
                }
            }
        }

        public override int GetHashCode()
        {
            // A saved entity hashes by its key cast to int, e.g. ID 42 gives 42, and the cast
            // keeps the low 32 bits, so ID 4294967297 gives 1; an entity with ID 0 hashes by
            // identity, and the hash switches to the ID once a positive key is assigned.
            if (ID > 0)
            {
                return (int)ID;
            }
            else
            {
                return base.GetHashCode();
            }

        }

        public Costo()
        {
                    // Set through the setters, so the tracker is created here and the change from
                    // null to 0 is handed to it and raised through OnPropertyChanged.
                    PorcentajePrevisionObs = 0;
                    PorcetajeCostoSegunda = 0;
        }
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Returns null rather than an empty list, so callers must treat null as no unique
            // constraints.
            return null;
        }

        public void Validate()
        {
            // The currency is checked first and is satisfied by either a non-zero key or a loaded
            // reference; the company needs a non-zero IDEmpresa, so negative keys pass both
            // checks.
            if (this.IDMoneda == 0 && this.Moneda == null)
                throw new InvalidPropertyValueException(this, "Moneda");
            if (this.IDEmpresa == 0) throw new InvalidPropertyValueException(this,"Empresa");
        }
        public override bool Equals(object o)
        {
            // Equality is delegated to STEntityExtensions.IsEntityEqual, which GetHashCode must
            // stay consistent with.
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        public override string ToString()
        {
            // Needs the currency reference loaded: with only IDMoneda set the result is empty;
            // e.g. Simbolo "US$" and CostoValor 12.5 give "US$ 12.5", the number formatted with
            // the current culture.
            if (this.Moneda != null)
                return this.Moneda.Simbolo + " " + this.CostoValor;
            return string.Empty;
        }
    }
}
