/*
 * Defines a change-tracked carton entity whose properties report edits both to its own
 * ObjectChangeTracker and to INotifyPropertyChanged listeners. Every writable scalar setter except
 * the IDCarton key skips equal values, records the old value and assigns the new one, then calls
 * OnPropertyChanged, which moves the tracker to Modified unless it is Added or Deleted. Setting
 * DepositoUbicacion, Remito or TipoCarton runs a Fixup method. That method moves this carton
 * between the parents' Cartons collections and copies the parent's key into the matching
 * foreign-key property. The four child collections use CollectionChanged handlers to point each
 * item's Carton back here. All fixups are skipped between the OnDeserializing and OnDeserialized
 * callbacks, and tracking is switched on when deserialization ends; when the tracker moves to
 * Deleted, the carton clears its references and collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so the cycle
    /// carton → Remito → Cartons → carton is written once with references instead of being expanded
    /// without end; the KnownType list names the related types that can appear in the serialized
    /// graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(DepositoUbicacion))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(CartonSKU))]
    [KnownType(typeof(TipoCarton))]
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(PackingListLinea))]
    [KnownType(typeof(SurtidoLinea))]
    public class Carton : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the IDCarton key; GetHashCode reads the key through this property.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDCarton; }
        }
        
        /// <summary>
        /// Both the static and instance forms report the key property name as "IDCarton", and the
        /// HasOnePropertyID pair reports true, so callers can treat the key as this single
        /// property.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDCarton"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDCarton"; } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        
        /// <summary>
        /// Primary key. Unlike the other scalars, it records no original value. A change is
        /// rejected only while tracking is enabled and the state is not Added: a freshly created
        /// carton in Added state may be renumbered, but a tracked Unchanged or Modified one throws.
        /// </summary>
        [DataMember]
        public long IDCarton
        {
            get { return _iDCarton; }
            set
            {
                if (_iDCarton != value)
                {
                    // Both conditions must hold to throw, so with tracking disabled, for example
                    // during deserialization before OnDeserializedMethod runs, any key value can
                    // be assigned.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCarton' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCarton = value;
                    OnPropertyChanged("IDCarton");
                }
            }
        }
        private long _iDCarton;
    
        /// <summary>
        /// The old value is captured before the field is overwritten, so the tracker sees the value
        /// that held before this edit. The inequality check means assigning the same string again
        /// records nothing and does not mark the entity Modified.
        /// </summary>
        [DataMember]
        public string Numero
        {
            get { return _numero; }
            set
            {
                if (_numero != value)
                {
                    ChangeTracker.RecordOriginalValue("Numero", _numero);
                    _numero = value;
                    OnPropertyChanged("Numero");
                }
            }
        }
        private string _numero;
    
        [DataMember]
        public string CodigoBarras
        {
            get { return _codigoBarras; }
            set
            {
                if (_codigoBarras != value)
                {
                    ChangeTracker.RecordOriginalValue("CodigoBarras", _codigoBarras);
                    _codigoBarras = value;
                    OnPropertyChanged("CodigoBarras");
                }
            }
        }
        private string _codigoBarras;
    
        /// <summary>
        /// Nullable comparison is lifted: null versus null counts as equal and causes no change,
        /// while null versus 0.0 counts as different and is recorded.
        /// </summary>
        [DataMember]
        public Nullable<double> Peso
        {
            get { return _peso; }
            set
            {
                if (_peso != value)
                {
                    ChangeTracker.RecordOriginalValue("Peso", _peso);
                    _peso = value;
                    OnPropertyChanged("Peso");
                }
            }
        }
        private Nullable<double> _peso;
    
        /// <summary>
        /// Toggling this flag goes through the same record-then-notify path, so flipping it on an
        /// Unchanged carton marks it Modified.
        /// </summary>
        [DataMember]
        public bool Abierta
        {
            get { return _abierta; }
            set
            {
                if (_abierta != value)
                {
                    ChangeTracker.RecordOriginalValue("Abierta", _abierta);
                    _abierta = value;
                    OnPropertyChanged("Abierta");
                }
            }
        }
        private bool _abierta;
    
        /// <summary>
        /// Foreign key to the Remito. Outside deserialization, a new value that disagrees with the
        /// loaded Remito's IDDocumento drops that reference first. For example, with
        /// Remito.IDDocumento = 5, assigning 7 sets Remito to null, FixupRemito takes the carton
        /// out of that remito's Cartons, and only then is 7 stored.
        /// </summary>
        [DataMember]
        public long IDRemito
        {
            get { return _iDRemito; }
            set
            {
                if (_iDRemito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRemito", _iDRemito);
                    // While deserializing, the key and the reference are both being restored from
                    // the stream, so they are kept exactly as read rather than reconciled against
                    // each other.
                    if (!IsDeserializing)
                    {
                        if (Remito != null && Remito.IDDocumento != value)
                        {
                            Remito = null;
                        }
                    }
                    _iDRemito = value;
                    OnPropertyChanged("IDRemito");
                }
            }
        }
        private long _iDRemito;
    
        /// <summary>
        /// Same pattern as IDRemito: a value that disagrees with the loaded DepositoUbicacion's
        /// IDDepositoUbicacion clears the reference, which detaches this carton from that
        /// location's Cartons before the new key is stored.
        /// </summary>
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
        /// Same pattern as IDRemito: a mismatching key clears TipoCarton, and through its fixup
        /// removes the carton from the old type's Cartons collection.
        /// </summary>
        [DataMember]
        public long IDTipoCarton
        {
            get { return _iDTipoCarton; }
            set
            {
                if (_iDTipoCarton != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoCarton", _iDTipoCarton);
                    if (!IsDeserializing)
                    {
                        if (TipoCarton != null && TipoCarton.IDTipoCarton != value)
                        {
                            TipoCarton = null;
                        }
                    }
                    _iDTipoCarton = value;
                    OnPropertyChanged("IDTipoCarton");
                }
            }
        }
        private long _iDTipoCarton;
    
        /// <summary>
        /// Creation user, recorded and notified like any other scalar; no setter in this class
        /// fills it in automatically.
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
    
        /// <summary>
        /// As a non-nullable DateTime this holds default(DateTime), DateTime.MinValue, until
        /// something assigns it.
        /// </summary>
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
        /// Modification user and date are nullable, so null means no value has been set; changing
        /// null to a value, or back, is recorded like any other edit.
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
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 are strings; string != compares
        /// content, so an equal but distinct string instance is not treated as a change.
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
        /// byte[] != compares references, not contents, so assigning a new array with identical
        /// bytes still records the old array and marks the entity Modified.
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
        /// Reference to the location. When ManualPropertySet is true, only the field is assigned:
        /// previousValue stays null, and no fixup or notification runs. Otherwise the old reference
        /// is kept so FixupDepositoUbicacion can detach from it and sync the key.
        /// </summary>
        [DataMember]
        public DepositoUbicacion DepositoUbicacion
        {
            get { return _depositoUbicacion; }
            set
            {
                // Reference identity is used, so assigning the same instance again is a no-op even
                // if a different instance with equal data would compare equal.
                if (!ReferenceEquals(_depositoUbicacion, value))
                {
                    DepositoUbicacion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _depositoUbicacion;
                    }
                    _depositoUbicacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDepositoUbicacion(previousValue);
                        OnNavigationPropertyChanged("DepositoUbicacion");
                    }
                }
            }
        }
        private DepositoUbicacion _depositoUbicacion;
    
        /// <summary>
        /// Same flow as DepositoUbicacion: outside ManualPropertySet, FixupRemito moves the carton
        /// between remitos' Cartons collections and copies IDDocumento into IDRemito.
        /// </summary>
        [DataMember]
        public Remito Remito
        {
            get { return _remito; }
            set
            {
                if (!ReferenceEquals(_remito, value))
                {
                    Remito previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _remito;
                    }
                    _remito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRemito(previousValue);
                        OnNavigationPropertyChanged("Remito");
                    }
                }
            }
        }
        private Remito _remito;
    
        /// <summary>
        /// The getter creates the collection lazily and always hooks FixupCartonsSKU. Replacing it
        /// throws while tracking is enabled, unless ManualPropertySet is on. A replacement moves
        /// the collection handler and each item's cascade-delete subscription to the new
        /// collection. Swapping the reference raises no CollectionChanged, so items in the new
        /// collection do not get Carton set here.
        /// </summary>
        [DataMember]
        public TrackableCollection<CartonSKU> CartonsSKU
        {
            get
            {
                if (_cartonsSKU == null)
                {
                    _cartonsSKU = new TrackableCollection<CartonSKU>();
                    _cartonsSKU.CollectionChanged += FixupCartonsSKU;
                }
                return _cartonsSKU;
            }
            set
            {
                if (!ReferenceEquals(_cartonsSKU, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_cartonsSKU != null)
                    {
                        _cartonsSKU.CollectionChanged -= FixupCartonsSKU;
                        foreach (var item in _cartonsSKU)
                        {
                            // Without this, items of the discarded collection would still be
                            // marked deleted when this carton is deleted.
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _cartonsSKU = value;
                    if (_cartonsSKU != null)
                    {
                        _cartonsSKU.CollectionChanged += FixupCartonsSKU;
                        foreach (var item in _cartonsSKU)
                        {
                            // Each CartonSKU of the new collection is subscribed to this carton's
                            // tracker, so a move to Deleted here cascades to it through
                            // HandleCascadeDelete.
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CartonsSKU");
                    }
                }
            }
        }
        private TrackableCollection<CartonSKU> _cartonsSKU;
    
        /// <summary>
        /// Same flow as DepositoUbicacion: FixupTipoCarton keeps TipoCarton.Cartons and
        /// IDTipoCarton in step with the new reference.
        /// </summary>
        [DataMember]
        public TipoCarton TipoCarton
        {
            get { return _tipoCarton; }
            set
            {
                if (!ReferenceEquals(_tipoCarton, value))
                {
                    TipoCarton previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoCarton;
                    }
                    _tipoCarton = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoCarton(previousValue);
                        OnNavigationPropertyChanged("TipoCarton");
                    }
                }
            }
        }
        private TipoCarton _tipoCarton;
    
        /// <summary>
        /// Same lazy creation and replacement rules as CartonsSKU, but no cascade-delete
        /// subscriptions are made, so stock movements are not marked deleted when the carton is.
        /// </summary>
        [DataMember]
        public TrackableCollection<MovimientoStock> MovimientosStock
        {
            get
            {
                if (_movimientosStock == null)
                {
                    _movimientosStock = new TrackableCollection<MovimientoStock>();
                    _movimientosStock.CollectionChanged += FixupMovimientosStock;
                }
                return _movimientosStock;
            }
            set
            {
                if (!ReferenceEquals(_movimientosStock, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_movimientosStock != null)
                    {
                        _movimientosStock.CollectionChanged -= FixupMovimientosStock;
                    }
                    _movimientosStock = value;
                    if (_movimientosStock != null)
                    {
                        _movimientosStock.CollectionChanged += FixupMovimientosStock;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MovimientosStock");
                    }
                }
            }
        }
        private TrackableCollection<MovimientoStock> _movimientosStock;
    
        /// <summary>
        /// Same rules as MovimientosStock: lazily created, replaceable only with tracking off or
        /// ManualPropertySet, and no cascade delete.
        /// </summary>
        [DataMember]
        public TrackableCollection<PackingListLinea> PackingsListLineas
        {
            get
            {
                if (_packingsListLineas == null)
                {
                    _packingsListLineas = new TrackableCollection<PackingListLinea>();
                    _packingsListLineas.CollectionChanged += FixupPackingsListLineas;
                }
                return _packingsListLineas;
            }
            set
            {
                if (!ReferenceEquals(_packingsListLineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_packingsListLineas != null)
                    {
                        _packingsListLineas.CollectionChanged -= FixupPackingsListLineas;
                    }
                    _packingsListLineas = value;
                    if (_packingsListLineas != null)
                    {
                        _packingsListLineas.CollectionChanged += FixupPackingsListLineas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PackingsListLineas");
                    }
                }
            }
        }
        private TrackableCollection<PackingListLinea> _packingsListLineas;
    
        /// <summary>
        /// Same rules as MovimientosStock; FixupSurtidosLineas keeps each line's Carton pointing
        /// here.
        /// </summary>
        [DataMember]
        public TrackableCollection<SurtidoLinea> SurtidosLineas
        {
            get
            {
                if (_surtidosLineas == null)
                {
                    _surtidosLineas = new TrackableCollection<SurtidoLinea>();
                    _surtidosLineas.CollectionChanged += FixupSurtidosLineas;
                }
                return _surtidosLineas;
            }
            set
            {
                if (!ReferenceEquals(_surtidosLineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_surtidosLineas != null)
                    {
                        _surtidosLineas.CollectionChanged -= FixupSurtidosLineas;
                    }
                    _surtidosLineas = value;
                    if (_surtidosLineas != null)
                    {
                        _surtidosLineas.CollectionChanged += FixupSurtidosLineas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SurtidosLineas");
                    }
                }
            }
        }
        private TrackableCollection<SurtidoLinea> _surtidosLineas;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar setter. Unchanged becomes Modified, while Added and Deleted are
        /// left alone, so a new carton whose fields are filled in stays Added. The event is raised
        /// after the state update, so listeners already see the new state.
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
        /// Unlike OnPropertyChanged, this leaves the tracker state untouched; a reference change
        /// reaches Modified only through the foreign-key setter called by its fixup. For example,
        /// setting Remito to one with a different IDDocumento changes IDRemito, and that marks the
        /// carton Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit implementation, so the event is reachable only through an
        /// INotifyPropertyChanged reference; subscribers are stored in the private _propertyChanged
        /// delegate.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is created lazily, so reading it never returns null unless null was assigned
        /// explicitly. Replacing the tracker moves the HandleObjectStateChanging subscription from
        /// the old instance to the new one.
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
        /// Runs before the tracker moves to a new state; only a move to Deleted acts, unlinking the
        /// carton from all related entities.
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
            // This handler is subscribed to a principal's tracker, so only that principal's move
            // to Deleted propagates here; other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While set, every
        /// Fixup method returns at once and the foreign-key setters leave the references alone,
        /// because the serializer assigns properties one by one while the rest of the graph is
        /// still partly built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Clearing the flag first re-enables fixups. Tracking is then turned on for every
        /// deserialized carton, so later edits are recorded and key changes are guarded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// The references are set to null through their setters, so each Fixup method removes this
        /// carton from the previous parent's Cartons collection. The collections are cleared
        /// through their getters, which create them first if absent.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            DepositoUbicacion = null;
            Remito = null;
            CartonsSKU.Clear();
            TipoCarton = null;
            MovimientosStock.Clear();
            PackingsListLineas.Clear();
            SurtidosLineas.Clear();
        }

        #endregion
        #region Association Fixup


        /// <summary>
        /// Skipped during deserialization. Otherwise it detaches the carton from the previous
        /// location's Cartons and adds it to the new one only if it is absent, which avoids
        /// duplicates. With tracking on, it records the original reference; if the carton is set
        /// back to the recorded original, the entry is removed instead.
        /// </summary>
        private void FixupDepositoUbicacion(DepositoUbicacion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Cartons.Contains(this))
            {
                previousValue.Cartons.Remove(this);
            }
    
            if (DepositoUbicacion != null)
            {
                if (!DepositoUbicacion.Cartons.Contains(this))
                {
                    DepositoUbicacion.Cartons.Add(this);
                }
                // The key is copied after linking, and because it now equals
                // DepositoUbicacion.IDDepositoUbicacion, the foreign-key setter's mismatch check
                // does not null the reference it came from.
                IDDepositoUbicacion = DepositoUbicacion.IDDepositoUbicacion;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reference comparison on the stored object. Example: starting from A, setting B
                // records A; setting A again finds the stored A equal to the current value and
                // removes the entry, so no pending reference change remains.
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoUbicacion")
                    && ChangeTracker.OriginalValues["DepositoUbicacion"] == DepositoUbicacion)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoUbicacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoUbicacion", previousValue);
                }
                // A newly attached location that is not yet tracking is started here, so its later
                // changes are recorded alongside this carton's.
                if (DepositoUbicacion != null && !DepositoUbicacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoUbicacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDepositoUbicacion for the Remito reference, with the key taken from
        /// Remito.IDDocumento.
        /// </summary>
        private void FixupRemito(Remito previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Cartons.Contains(this))
            {
                previousValue.Cartons.Remove(this);
            }
    
            if (Remito != null)
            {
                if (!Remito.Cartons.Contains(this))
                {
                    Remito.Cartons.Add(this);
                }
                // The copied key matches Remito.IDDocumento, so the IDRemito setter keeps the
                // Remito reference instead of clearing it.
                IDRemito = Remito.IDDocumento;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Remito")
                    && ChangeTracker.OriginalValues["Remito"] == Remito)
                {
                    ChangeTracker.OriginalValues.Remove("Remito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Remito", previousValue);
                }
                if (Remito != null && !Remito.ChangeTracker.ChangeTrackingEnabled)
                {
                    Remito.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupDepositoUbicacion for TipoCarton, copying TipoCarton.IDTipoCarton
        /// into the foreign key.
        /// </summary>
        private void FixupTipoCarton(TipoCarton previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Cartons.Contains(this))
            {
                previousValue.Cartons.Remove(this);
            }
    
            if (TipoCarton != null)
            {
                if (!TipoCarton.Cartons.Contains(this))
                {
                    TipoCarton.Cartons.Add(this);
                }
                IDTipoCarton = TipoCarton.IDTipoCarton;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoCarton")
                    && ChangeTracker.OriginalValues["TipoCarton"] == TipoCarton)
                {
                    ChangeTracker.OriginalValues.Remove("TipoCarton");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoCarton", previousValue);
                }
                if (TipoCarton != null && !TipoCarton.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoCarton.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles adds and removes on CartonsSKU. Added items are pointed at this carton, tracked
        /// and recorded as additions, and subscribed for cascade delete. Removed items are unlinked
        /// and, with tracking on, recorded as removals; any item not in Added state is also marked
        /// deleted, so removing a SKU line from a tracked carton deletes it.
        /// </summary>
        private void FixupCartonsSKU(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CartonSKU item in e.NewItems)
                {
                    // Each added item's Carton is set to this instance even if the item came from
                    // another carton, so the item ends up referring to the collection it was added
                    // to.
                    item.Carton = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CartonsSKU", item);
                    }
                    // This subscription runs whether or not tracking is enabled, so a later move
                    // of this carton to Deleted marks the item deleted as well.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CartonSKU item in e.OldItems)
                {
                    // The item's Carton is cleared only if it still points here; if it was moved
                    // by assigning its Carton to another carton, clearing it would undo that move.
                    if (ReferenceEquals(item.Carton, this))
                    {
                        item.Carton = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CartonsSKU", item);
                        // An item still in Added state is only recorded as removed and not marked
                        // deleted.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same add handling as FixupCartonsSKU, but without cascade-delete subscriptions. Removed
        /// movements are only unlinked and recorded as removals; they are never marked deleted.
        /// </summary>
        private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MovimientoStock item in e.NewItems)
                {
                    item.Carton = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MovimientoStock item in e.OldItems)
                {
                    if (ReferenceEquals(item.Carton, this))
                    {
                        item.Carton = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same logic as FixupMovimientosStock for packing-list lines: added lines point back here,
        /// and removed lines are only unlinked and recorded.
        /// </summary>
        private void FixupPackingsListLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PackingListLinea item in e.NewItems)
                {
                    item.Carton = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PackingsListLineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PackingListLinea item in e.OldItems)
                {
                    if (ReferenceEquals(item.Carton, this))
                    {
                        item.Carton = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PackingsListLineas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same logic as FixupMovimientosStock for the SurtidosLineas collection.
        /// </summary>
        private void FixupSurtidosLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (SurtidoLinea item in e.NewItems)
                {
                    item.Carton = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SurtidosLineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SurtidoLinea item in e.OldItems)
                {
                    if (ReferenceEquals(item.Carton, this))
                    {
                        item.Carton = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SurtidosLineas", item);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// A positive key gives the key cast to int, so ID 42 hashes to 42. A zero or negative key
        /// falls back to the reference-based hash, so the value differs before and after a key is
        /// assigned.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.ID > 0) ? (int)this.ID : base.GetHashCode();
        }
    }
}
