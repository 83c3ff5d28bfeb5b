/*
 * Holds one line of a Pedido as a self-tracking, data-contract entity: requested, reserved,
 * supplied and not-to-supply quantities, prices and discounts, audit fields, a link to one Pedido
 * and one SKUEmpresa, and a collection of RemitoLinea lines. Each scalar setter records the old
 * value in the ChangeTracker and calls OnPropertyChanged, which marks the object Modified unless
 * it is Added or Deleted. Navigation setters run fixup methods that keep both ends of each
 * relationship and the foreign-key ids in step. During deserialization all fixup is skipped, and
 * tracking is turned on once it finishes. Computed members derive pending quantities, line totals
 * and barcodes from the stored values.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.ComponentModel;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so the cycle between this line
    /// and the Pedido.SKUs collection that holds it is written once instead of looping; the
    /// KnownType entries let the linked entity types be resolved during deserialization.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(RemitoLinea))]
    public class PedidoSKU : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
        
        /// <summary>
        /// Read-only alias of the key field, used by GetHashCode below.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPedidoProducto; }
        }
    
        [DataMember]
        public static String StaticIDPropertyName
        {
            get { return "IDPedidoProducto"; }
        }
    
        [DataMember]
        public String IDPropertyName
        {
            get { return "IDPedidoProducto"; }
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
        /// Primary key; unlike the other scalar setters it records no original value, because a key
        /// change is only allowed before tracking starts or while the object is still Added.
        /// </summary>
        [DataMember]
        public long IDPedidoProducto
        {
            get
            { return _iDPedidoProducto; }
            set
            {
                if (_iDPedidoProducto != value)
                {
                    // For example, once a loaded, tracked line is in the Unchanged or Modified
                    // state, assigning a new key throws here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPedidoProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPedidoProducto = value;
                    OnPropertyChanged("IDPedidoProducto");
                }
            }
        }
        private long _iDPedidoProducto;
    
        [DataMember]
        public double CantidadPedida
        {
            get
            { return _cantidadPedida; }
            set
            {
                // The equality check means an assignment of the same value records nothing and
                // leaves the tracking state untouched; the same pattern repeats in every scalar
                // setter below.
                if (_cantidadPedida != value)
                {
                    // The original value must be recorded before the field is overwritten,
                    // otherwise the tracker would see the new value as the original.
                    ChangeTracker.RecordOriginalValue("CantidadPedida", _cantidadPedida);
                    _cantidadPedida = value;
                    OnPropertyChanged("CantidadPedida");
                }
            }
        }
        private double _cantidadPedida;
    
        [DataMember]
        public double CantidadReservadaDB
        {
            get
            { return _cantidadReservadaDB; }
            set
            {
                if (_cantidadReservadaDB != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadReservadaDB", _cantidadReservadaDB);
                    _cantidadReservadaDB = value;
                    OnPropertyChanged("CantidadReservadaDB");
                }
            }
        }
        private double _cantidadReservadaDB;
    
        [DataMember]
        public double CantidadAbastecida
        {
            get
            { return _cantidadAbastecida; }
            set
            {
                if (_cantidadAbastecida != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadAbastecida", _cantidadAbastecida);
                    _cantidadAbastecida = value;
                    OnPropertyChanged("CantidadAbastecida");
                }
            }
        }
        private double _cantidadAbastecida;
    
        [DataMember]
        public double CantidadNoAbastecer
        {
            get
            { return _cantidadNoAbastecer; }
            set
            {
                if (_cantidadNoAbastecer != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadNoAbastecer", _cantidadNoAbastecer);
                    _cantidadNoAbastecer = value;
                    OnPropertyChanged("CantidadNoAbastecer");
                }
            }
        }
        private double _cantidadNoAbastecer;
    
        [DataMember]
        public long IDSKUEmpresa
        {
            get
            { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // While deserializing, both the id and the navigation object come from the
                    // stream and must not clear each other, so this consistency check is skipped.
                    if (!IsDeserializing)
                    {
                        // If the loaded SKUEmpresa has another id, the navigation is dropped so
                        // the object and the id cannot disagree; setting it to null runs
                        // FixupSKUEmpresa, which removes this line from the old object's Pedidos.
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
    
        [DataMember]
        public long IDPedido
        {
            get
            { return _iDPedido; }
            set
            {
                if (_iDPedido != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPedido", _iDPedido);
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDSKUEmpresa: a Pedido whose IDDocumento differs from
                        // the new id is detached, which removes this line from its SKUs
                        // collection.
                        if (Pedido != null && Pedido.IDDocumento != value)
                        {
                            Pedido = null;
                        }
                    }
                    _iDPedido = value;
                    OnPropertyChanged("IDPedido");
                }
            }
        }
        private long _iDPedido;
    
        [DataMember]
        public bool Vigente
        {
            get
            { return _vigente; }
            set
            {
                if (_vigente != value)
                {
                    ChangeTracker.RecordOriginalValue("Vigente", _vigente);
                    _vigente = value;
                    OnPropertyChanged("Vigente");
                }
            }
        }
        private bool _vigente;
    
        [DataMember]
        public long UsrCreacion
        {
            get
            { return _usrCreacion; }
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
        public DateTime FechaCreacion
        {
            get
            { return _fechaCreacion; }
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
        private DateTime _fechaCreacion;
    
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get
            { return _usrModificacion; }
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
        public Nullable<DateTime> FechaModificacion
        {
            get
            { return _fechaModificacion; }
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
        private Nullable<DateTime> _fechaModificacion;
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get
            { return _dato1; }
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
            { return _dato2; }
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
            { return _dato3; }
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
        public String Dato4
        {
            get
            { return _dato4; }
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
        private String _dato4;
    
        [DataMember]
        public String Dato5
        {
            get
            { return _dato5; }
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
        private String _dato5;
    
        [DataMember]
        public String Dato6
        {
            get
            { return _dato6; }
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
        private String _dato6;
    
        [DataMember]
        public byte[] RowVersion
        {
            get
            { return _rowVersion; }
            set
            {
                // byte[] is compared by reference here, so assigning any new array counts as a
                // change even when its contents are equal.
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
        public bool EsSaldo
        {
            get
            { return _esSaldo; }
            set
            {
                if (_esSaldo != value)
                {
                    ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo);
                    _esSaldo = value;
                    OnPropertyChanged("EsSaldo");
                }
            }
        }
        private bool _esSaldo;
    
        [DataMember]
        public decimal PrecioUnitario
        {
            get
            { return _precioUnitario; }
            set
            {
                if (_precioUnitario != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario);
                    _precioUnitario = value;
                    OnPropertyChanged("PrecioUnitario");
                }
            }
        }
        private decimal _precioUnitario;
    
        [DataMember]
        public double Descuento1
        {
            get
            { return _descuento1; }
            set
            {
                if (_descuento1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Descuento1", _descuento1);
                    _descuento1 = value;
                    OnPropertyChanged("Descuento1");
                }
            }
        }
        private double _descuento1;
    
        [DataMember]
        public double Descuento2
        {
            get
            { return _descuento2; }
            set
            {
                if (_descuento2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Descuento2", _descuento2);
                    _descuento2 = value;
                    OnPropertyChanged("Descuento2");
                }
            }
        }
        private double _descuento2;
    
        [DataMember]
        public decimal ImporteLinea
        {
            get
            { return _importeLinea; }
            set
            {
                if (_importeLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteLinea", _importeLinea);
                    _importeLinea = value;
                    OnPropertyChanged("ImporteLinea");
                }
            }
        }
        private decimal _importeLinea;
    
        [DataMember]
        public decimal Total_Linea
        {
            get
            { return _total_Linea; }
            set
            {
                if (_total_Linea != value)
                {
                    ChangeTracker.RecordOriginalValue("Total_Linea", _total_Linea);
                    _total_Linea = value;
                    OnPropertyChanged("Total_Linea");
                }
            }
        }
        private decimal _total_Linea;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Pedido Pedido
        {
            get
            { return _pedido; }
            set
            {
                // Only a different instance triggers work; reassigning the same Pedido does
                // nothing.
                if (!ReferenceEquals(_pedido, value))
                {
                    var previousValue = _pedido;
                    _pedido = value;
                    // When ManualPropertySet is on, only the field is set: no fixup of the other
                    // end, no original-value bookkeeping and no change notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPedido(previousValue);
                    OnNavigationPropertyChanged("Pedido");
                }
                }
            }
        }
        private Pedido _pedido;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get
            { return _sKUEmpresa; }
            set
            {
                // Mirrors the Pedido setter; the fixup moves this line between SKUEmpresa.Pedidos
                // collections and copies the id.
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = _sKUEmpresa;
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
    
        [DataMember]
        public TrackableCollection<RemitoLinea> RemitoLineasAbastecidas
        {
            // The collection is created on first read and the fixup handler is attached at once,
            // so items added to it from outside are always linked back to this line.
            get
            {
                if (_remitoLineasAbastecidas == null)
                {
                    _remitoLineasAbastecidas = new TrackableCollection<RemitoLinea>();
                    _remitoLineasAbastecidas.CollectionChanged += FixupRemitoLineasAbastecidas;
                }
                return _remitoLineasAbastecidas;
            }
            set
            {
                if (!ReferenceEquals(_remitoLineasAbastecidas, value))
                {
                    // Swapping the whole collection is refused while tracking is on unless
                    // ManualPropertySet is set, because the tracker records additions and removals
                    // per item and a wholesale replacement would bypass that.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    // The handler is moved from the old collection to the new one so that edits to
                    // a detached collection no longer change this object.
                    if (_remitoLineasAbastecidas != null)
                    {
                        _remitoLineasAbastecidas.CollectionChanged -= FixupRemitoLineasAbastecidas;
                    }
                    _remitoLineasAbastecidas = value;
                    if (_remitoLineasAbastecidas != null)
                    {
                        _remitoLineasAbastecidas.CollectionChanged += FixupRemitoLineasAbastecidas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("RemitoLineasAbastecidas");
                }
            }
        }
        private TrackableCollection<RemitoLinea> _remitoLineasAbastecidas;

        #endregion

        #region ChangeTracking
        
        /// <summary>
        /// Scalar changes move an Unchanged object to Modified; Added and Deleted are kept because
        /// they already tell the persistence layer what to do with the row.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName) {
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
        /// Navigation changes only notify listeners; they do not change the object's state, since
        /// the relationship change is recorded through original values in the fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly so the event is reachable only through the INotifyPropertyChanged
        /// interface and is raised via the private _propertyChanged field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily, so reading ChangeTracker on a new instance creates
            // one and wires the delete handler.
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
                // Replacing the tracker moves the ObjectStateChanging subscription, so only the
                // current tracker can trigger ClearNavigationProperties.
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
        /// When the object is about to become Deleted, its links are cut so the related Pedido,
        /// SKUEmpresa and RemitoLinea objects no longer reference it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Meant to be subscribed to another object's ObjectStateChanging event: when that object
        /// moves to Deleted, this line is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; the id setters and
        /// all three fixup methods check it to leave the incoming graph as it is.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on only after the whole object has been read, so values set by the
        /// serializer are not recorded as changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter, so the fixups detach this line from Pedido.SKUs
        /// and SKUEmpresa.Pedidos, and clearing the collection runs FixupRemitoLineasAbastecidas
        /// for the removed lines.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Pedido = null;
            SKUEmpresa = null;
            RemitoLineasAbastecidas.Clear();
        }

        #endregion

        #region Association Fixup
        
        /// <summary>
        /// Keeps the two ends of the Pedido link consistent: removes this line from the previous
        /// Pedido's SKUs, adds it to the new one's, and copies Pedido.IDDocumento into IDPedido.
        /// </summary>
        private void FixupPedido(Pedido previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }
    
            if (Pedido != null)
            {
                if (!Pedido.SKUs.Contains(this))
                {
                    Pedido.SKUs.Add(this);
                }
                // Setting IDPedido here does not loop back, because its setter only clears Pedido
                // when the ids differ and at this point they are equal.
                if (IDPedido != Pedido.IDDocumento)
                {
                    IDPedido = Pedido.IDDocumento;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the current Pedido equals the recorded original, the link has been set back
                // to where it started, so the entry is removed and the relationship no longer
                // counts as changed; otherwise the previous value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Pedido")
                    && (ChangeTracker.OriginalValues["Pedido"] == Pedido))
                {
                    ChangeTracker.OriginalValues.Remove("Pedido");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pedido", previousValue);
                }
                // A newly linked Pedido that is not yet tracked starts tracking too, so changes
                // across the graph are captured consistently.
                if (Pedido != null && !Pedido.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pedido.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPedido for the SKUEmpresa link: leave the old Pedidos collection,
        /// join the new one, copy IDSKUEmpresa, and update the original-value entry.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedidos.Contains(this))
            {
                previousValue.Pedidos.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.Pedidos.Contains(this))
                {
                    SKUEmpresa.Pedidos.Add(this);
                }
                if (IDSKUEmpresa != SKUEmpresa.IDSKUEmpresa)
                {
                    IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && (ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change of RemitoLineasAbastecidas and sets each line's back reference
        /// PedidoSKUAbastece to match membership in the collection.
        /// </summary>
        private void FixupRemitoLineasAbastecidas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added line is pointed at this object; when tracking is on, the line is made
                // tracked and the addition is recorded in the tracker.
                foreach (RemitoLinea item in e.NewItems)
                {
                    item.PedidoSKUAbastece = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RemitoLineasAbastecidas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (RemitoLinea item in e.OldItems)
                {
                    // A removed line is cleared only if it still points here, so a line already
                    // moved to another PedidoSKU keeps its new reference.
                    if (ReferenceEquals(item.PedidoSKUAbastece, this))
                    {
                        item.PedidoSKUAbastece = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RemitoLineasAbastecidas", item);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Once ID is positive the hash comes from the key; before that it falls back to the
        /// reference hash, so the hash of an unsaved instance changes when it receives a key.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// Checks run in this order, and the first failure throws: either IDSKUEmpresa or the
        /// SKUEmpresa object must be present, then either IDPedido or Pedido, then CantidadPedida
        /// must be above zero. For example, IDPedido = 0 with Pedido null fails on "Pedido", and
        /// CantidadPedida = 0 fails on "CantidadPedida".
        /// </summary>
        void ISTEntity.Validate()
        {
            if (this.IDSKUEmpresa == 0L && this.SKUEmpresa == null)
                throw new InvalidPropertyValueException(this, "SKUEmpresa");
            if (this.IDPedido == 0L && this.Pedido == null)
                throw new InvalidPropertyValueException(this, "Pedido");
            if (this.CantidadPedida <= 0)
                throw new InvalidPropertyValueException(this, "CantidadPedida", this.CantidadPedida, ">0");
        }

        /// <summary>
        /// Returns null, declaring no unique-key list for this entity.
        /// </summary>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// The backing fields already default to 0, so these setters find no change and neither
        /// create a tracker nor mark the object Modified.
        /// </summary>
        public PedidoSKU()
        {
            this.CantidadPedida = 0;
            this.CantidadReservadaDB = 0;
            this.CantidadAbastecida = 0;
            this.CantidadNoAbastecer = 0;
        }

        /// <summary>
        /// Quantity still to supply after also subtracting what NUEVO remitos have reserved,
        /// floored at 0. Example: Pedida 10, NoAbastecer 2, Abastecida 3 gives 5 without the
        /// reservation; with 7 reserved it gives max(5 - 7, 0) = 0.
        /// </summary>
        public double CantidadPendiente
        {
            get
            {
                return System.Math.Max(CantidadPendienteSinReservada - CantidadReservada, 0);
            }
        }

        /// <summary>
        /// Pedida minus NoAbastecer minus Abastecida, never negative; for example 10 - 2 - 3 = 5,
        /// and 4 - 2 - 3 gives 0 rather than -1.
        /// </summary>
        public double CantidadPendienteSinReservada
        {
            get
            {
                return System.Math.Max(CantidadPedida - CantidadNoAbastecer - CantidadAbastecida, 0);
            }
        }

        /// <summary>
        /// Equality is delegated to the IsEntityEqual helper, while GetHashCode above is based on
        /// ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Computed on every read from the loaded RemitoLineasAbastecidas rather than from the
        /// stored CantidadReservadaDB; each line's Remito must be loaded. Example: lines sending 4
        /// and 3 under NUEVO remitos and one sending 5 under another state give 7.
        /// </summary>
        public double CantidadReservada
        {
            get
            {
                double ret = 0;
                foreach (RemitoLinea rl in RemitoLineasAbastecidas)
                {
                    if (rl.Remito.EstadoRemito == EstadoRemito.NUEVO)
                        ret += rl.CantidadEnviar;
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns the two branch names joined as "origin --&gt; destination", or an empty string
        /// when Pedido or either branch is missing.
        /// </summary>
        public string PedidoSucursalOrigenYDestnio
        {
            get
            {
                if (this.Pedido != null && this.Pedido.SucursalOrigen != null && this.Pedido.SucursalDestino != null)
                    return this.Pedido.SucursalOrigen.Nombre + " --> " + this.Pedido.SucursalDestino.Nombre;
                else
                    return "";
            }
        }

        /// <summary>
        /// Plain property without DataMember, so it is neither serialized nor change-tracked; the
        /// same applies to the other computed members below.
        /// </summary>
        public int StockActual { get; set; }

        /// <summary>
        /// Copies scalar values into another instance through its setters, so the destination
        /// records the changes in its own tracker. UsrCreacion, UsrModificacion, RowVersion and the
        /// navigation objects are not copied, and the destination must accept a key change
        /// (untracked or Added), or the IDPedidoProducto assignment throws.
        /// </summary>
        public void CopyTo(PedidoSKU destino)
        {
            if (destino == null)
                throw new ArgumentNullException("destino");
            destino.IDPedidoProducto = this.IDPedidoProducto;
            destino.CantidadAbastecida = this.CantidadAbastecida;
            destino.CantidadNoAbastecer = this.CantidadNoAbastecer;
            destino.CantidadPedida = this.CantidadPedida;
            destino.CantidadReservadaDB = this.CantidadReservadaDB;
            destino.Dato1 = this.Dato1;
            destino.Dato2 = this.Dato2;
            destino.Dato3 = this.Dato3;
            destino.Dato4 = this.Dato4;
            destino.Dato5 = this.Dato5;
            destino.Dato6 = this.Dato6;
            destino.FechaCreacion = this.FechaCreacion;
            destino.FechaModificacion = this.FechaModificacion;
            destino.EsSaldo = this.EsSaldo;
            // The ids are taken through ReferenceID using the navigation objects rather than
            // copied straight from IDPedido and IDSKUEmpresa.
            destino.IDPedido = this.ReferenceID(x => x.Pedido);
            destino.IDSKUEmpresa = this.ReferenceID(x => x.SKUEmpresa);
            destino.Vigente = this.Vigente;
            destino.PrecioUnitario = this.PrecioUnitario;
            destino.Total_Linea = this.Total_Linea;
            destino.ImporteLinea = this.ImporteLinea;
            destino.Descuento1 = this.Descuento1;
            destino.Descuento2 = this.Descuento2;
        }

        /// <summary>
        /// ImporteLinea is PrecioUnitario times (1 minus the combined discount from
        /// Factura.MultipicarDescuentos) times CantidadPedida, rounded to 4 decimals. Example:
        /// price 100, quantity 3, a combined discount of 0.1 gives 270.0000; with a Tasa of 21
        /// Total_Linea becomes round(270 * 1.21, 2) = 326.70.
        /// </summary>
        public void CalularTotales()
        {
            this.ImporteLinea = decimal.Round(this.PrecioUnitario * (1 - Factura.MultipicarDescuentos((decimal)this.Descuento1, (decimal)this.Descuento2)) * (decimal)this.CantidadPedida, 4);
            // When no tax rate is reachable, Total_Linea is left unchanged instead of being reset.
            if (this.SKUEmpresa?.ProductoEmpresa?.Impuesto != null)
                this.Total_Linea = decimal.Round(this.ImporteLinea * (1 + (decimal)this.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa / 100), 2);
        }

        /// <summary>
        /// Unlike CalularTotales, this requires SKUEmpresa, its ProductoEmpresa and the Impuesto to
        /// be present, and it does not round. Example: price 100 at a Tasa of 21 gives 121.
        /// </summary>
        public decimal PrecioIvaInc
        {
            get
            {
                return this.PrecioUnitario * (1 + (decimal)this.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa / 100);
            }
        }

        /// <summary>
        /// Si no es null, contiene los códigos de barras para las copias 2...n
        /// para las copias extra de Códigos de barras adicionales
        /// Si la cantidad de códigos de barras es menor que la cantidad de copias, el último se repite
        /// </summary>
        public List<CodigoBarraSelectionData> CodigosBarrasAdicionales
        {
            get;set;
        }
        /// <summary>
        /// numero is 1-based and must be at least 1. With no extra codes, the SKU's internal
        /// barcode is returned; within range, entry numero - 1 is returned.
        /// </summary>
        public string GetCodigoBarrasAdicionales(int numero)
        {
            if (CodigosBarrasAdicionales == null || CodigosBarrasAdicionales.Count == 0)
                return this.SKUEmpresa.CodigoInterno.CodigoBarras;
            // Past the end of the list, the last entry that differs from the internal barcode is
            // repeated; only when every entry equals it is the plain last entry used. Example:
            // codes [A, B] with numero 5 returns B, or A if B is the internal barcode.
            if (CodigosBarrasAdicionales.Count < numero)
            {
                var adicionales = CodigosBarrasAdicionales.Where(x => !x.CodigoBarras.Equals(this.SKUEmpresa.CodigoInterno.CodigoBarras)).ToList();
                return adicionales.Count > 0 ? adicionales[adicionales.Count - 1].CodigoBarras : CodigosBarrasAdicionales[CodigosBarrasAdicionales.Count - 1].CodigoBarras;
            }
            return CodigosBarrasAdicionales[numero - 1].CodigoBarras;
        }
    }
}
