/*
 * A self-tracking entity that links a price list (ListaPrecio) to a branch (Sucursal), with a
 * validity range, a search order, audit fields and spare data columns. Each scalar setter ignores
 * unchanged values, records the old value in the ObjectChangeTracker, then calls
 * OnPropertyChanged, which moves any state other than Added or Deleted to Modified. The navigation
 * setters run a fixup. It keeps the other side's collection (ListaPrecio.Sucursales,
 * Sucursal.ListasPrecios) and the matching foreign key in step, and it records the previous
 * reference as an original value. While data-contract deserialization runs, IsDeserializing turns
 * off fixup and the clearing of references when a key changes; OnDeserialized then turns tracking
 * on.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(Sucursal))]

    public partial class ListaPrecioSucursal : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        /// <summary>
        /// Backing fields for the data-member properties. The setters write them only after
        /// recording the prior value, so a direct field write skips change tracking, state changes
        /// and notification.
        /// </summary>
        private long _iDListaPrecioSucursal;
        private DateTime _vigenciaDesde;
        private DateTime? _vigenciaHasta;
        private long _iDListaPrecio;
        private long _iDSucursal;
        private int _ordenbusqueda;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private ListaPrecio _listaPrecio;
        private Sucursal _sucursal;

        #region ISTAuditEntity

        /// <summary>
        /// Mirrors the key, and GetHashCode reads it; it has no setter, so the key is only changed
        /// through IDListaPrecioSucursal.
        /// </summary>
        [DataMember]
        public long ID { get { return IDListaPrecioSucursal ; } }
        /// <summary>
        /// The static and instance forms return the same key property name, so it can be read with
        /// or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDListaPrecioSucursal"; } }
        [DataMember]        
        public string IDPropertyName { get { return "IDListaPrecioSucursal"; } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]        
        public bool HasOnePropertyID { get { return true; } }

        #endregion

        #region Primitive Properties
    
        [DataMember]
        public long IDListaPrecioSucursal
        {
            get { return _iDListaPrecioSucursal; }
            set
            {
                // The key setter records no original value, unlike the other scalar setters; it
                // only guards the change and raises notification.
                if (_iDListaPrecioSucursal != value)
                {
                    // A key change is allowed only while tracking is off or the entity is Added;
                    // changing it on a tracked entity in any other state throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDListaPrecioSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDListaPrecioSucursal = value;
                    OnPropertyChanged("IDListaPrecioSucursal");
                }
            }
        }
    
        [DataMember]
        public System.DateTime VigenciaDesde
        {
            get { return _vigenciaDesde; }
            set
            {
                // Because of this check, assigning the current value again records nothing and
                // leaves the tracking state as it is.
                if (_vigenciaDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaDesde", _vigenciaDesde);
                    _vigenciaDesde = value;
                    OnPropertyChanged("VigenciaDesde");
                }
            }
        }
    
        [DataMember]
        public Nullable<System.DateTime> VigenciaHasta
        {
            get { return _vigenciaHasta; }
            set
            {
                // The lifted != treats null against a value as a change and two nulls as equal.
                if (_vigenciaHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaHasta", _vigenciaHasta);
                    _vigenciaHasta = value;
                    OnPropertyChanged("VigenciaHasta");
                }
            }
        }
    
        [DataMember]
        public long IDListaPrecio
        {
            get { return _iDListaPrecio; }
            set
            {
                if (_iDListaPrecio != value)
                {
                    ChangeTracker.RecordOriginalValue("IDListaPrecio", _iDListaPrecio);
                    // Outside deserialization, a loaded ListaPrecio whose key differs from the new
                    // one is detached first. That runs FixupListaPrecio with a null reference,
                    // which removes this entity from the old list's Sucursales and does not write
                    // IDListaPrecio back, so nothing recurses.
                    if (!IsDeserializing)
                    {
                        if (ListaPrecio != null && ListaPrecio.IDListaPrecio != value)
                        {
                            ListaPrecio = null;
                        }
                    }
                    _iDListaPrecio = value;
                    OnPropertyChanged("IDListaPrecio");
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
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // Same rule as IDListaPrecio: a Sucursal whose IDSucursal no longer matches is
                    // cleared before the new key is stored.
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
    
        [DataMember]
        public int Ordenbusqueda
        {
            get { return _ordenbusqueda; }
            set
            {
                if (_ordenbusqueda != value)
                {
                    ChangeTracker.RecordOriginalValue("Ordenbusqueda", _ordenbusqueda);
                    _ordenbusqueda = value;
                    OnPropertyChanged("Ordenbusqueda");
                }
            }
        }
    
        /// <summary>
        /// The audit fields go through the same tracking as data fields, so setting them also moves
        /// an Unchanged or Modified entity to Modified.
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
    
        /// <summary>
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 are strings. The string !=
        /// compares text by value, so assigning an equal string built elsewhere counts as no
        /// change.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // For byte[], != compares references, so assigning a new array with identical
                // contents still counts as a change and is recorded.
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
    
        [DataMember]
        public ListaPrecio ListaPrecio
        {
            get { return _listaPrecio; }
            set
            {
                // References are compared by identity, so a different instance with the same key
                // still counts as a change and runs fixup.
                if (!ReferenceEquals(_listaPrecio, value))
                {
                    // When ManualPropertySet is on, only the field is written. No previous value
                    // is kept, and no fixup or notification runs.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _listaPrecio;
                    _listaPrecio = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupListaPrecio(previousValue);
                        OnNavigationPropertyChanged("ListaPrecio");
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

        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept as they are, so an entity that is new or being removed does
        /// not turn into Modified when a property is edited.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Navigation changes only raise the event and leave the state alone; the fixup methods
        /// record them as original values instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion

        #region INotifyPropertyChanged Members    
        
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit interface implementation: subscribers must reach PropertyChanged through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        #region Change Tracking

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed at once, so every property
                // setter can use ChangeTracker without a null check.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }

            set
            {
                // Unhooks the old tracker before replacing it, so only the current tracker's state
                // changes reach this entity. Assigning null is allowed; the next get creates a
                // fresh tracker.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When this entity moves to Deleted, both references are set to null, and the fixups
            // then take it out of the parents' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Matches the ObjectStateChangingEventArgs handler shape, so it can be hooked to another
        /// object's state changes; when that object moves to Deleted, this entity is marked deleted
        /// as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Raised before members are read, so property setters run during deserialization see
        /// IsDeserializing and skip fixup and reference clearing.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is switched on for every deserialized instance, so edits made after receipt
            // are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting the references through their properties, rather than the fields, is what runs
        /// the collection fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ListaPrecio = null;
            Sucursal = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps the link to a ListaPrecio consistent on both sides after the reference changes: it
        /// updates the collections, copies the key and records the change.
        /// </summary>
        private void FixupListaPrecio(ListaPrecio previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked first so an entity that is not in the old collection is not
            // removed twice.
            if (previousValue != null && previousValue.Sucursales.Contains(this))
            {
                previousValue.Sucursales.Remove(this);
            }
    
            if (ListaPrecio != null)
            {
                if (!ListaPrecio.Sucursales.Contains(this))
                {
                    ListaPrecio.Sucursales.Add(this);
                }
                // The key is copied through the IDListaPrecio setter. ListaPrecio already holds
                // that key, so the setter's mismatch check does not clear the reference again.
                if (IDListaPrecio != ListaPrecio.IDListaPrecio)
                {
                    IDListaPrecio = ListaPrecio.IDListaPrecio;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original removes the entry, so the change no longer
                // shows. For example, A to B records A with no entry yet; then B to A finds A
                // stored and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio")
                    && (ChangeTracker.OriginalValues["ListaPrecio"] == ListaPrecio))
                {
                    ChangeTracker.OriginalValues.Remove("ListaPrecio");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                }
                // A list attached to a tracked entity starts tracking as well, so its own changes
                // are recorded.
                if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled)
                {
                    ListaPrecio.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupListaPrecio for the Sucursal side and its ListasPrecios collection.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ListasPrecios.Contains(this))
            {
                previousValue.ListasPrecios.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.ListasPrecios.Contains(this))
                {
                    Sucursal.ListasPrecios.Add(this);
                }
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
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

        public override int GetHashCode()
        {
            // A positive ID is cast to int, which keeps the low 32 bits in the default unchecked
            // context. An unsaved entity with ID 0 uses the reference hash, so the hash changes
            // once a positive key is assigned.
            return ID > 0 ? (int)ID : base.GetHashCode();
        }
    }
}
