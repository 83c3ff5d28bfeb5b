/*
 * Models an order as a self-tracking entity. Every scalar setter records the previous value in the
 * ObjectChangeTracker and raises PropertyChanged, which also moves the tracker to Modified unless
 * the entity is Added or Deleted. Reference and collection navigation properties keep both ends of
 * each relation in step through the Fixup methods. Those methods also write the foreign-key fields
 * and log added items, removed items and original references. Deserialization suspends all fixup
 * through IsDeserializing and switches tracking on when it ends. CopyTo pushes this order's
 * fields, SKUs and partial deliveries onto another instance and reports in an OrdenCloneReturn
 * which children it created and which it removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so the cycles this
    /// graph contains serialize without endless recursion. An example is this order inside its
    /// Proveedor's Ordenes collection, which points back here. The KnownType list names every
    /// related type that can appear in that graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(OrdenEntregaParcial))]
    [KnownType(typeof(OrdenInsumo))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(OrdenSKU))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(FacturaCompra))]
    [KnownType(typeof(Remito))]
    public class Orden : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias over the same backing field as IDOrden. Equals, GetHashCode and ToString
        /// all read it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDOrden; }
        }
    
        /// <summary>
        /// Both the static and the instance name return the key property name, so code holding only
        /// the type or only an object gets the same answer.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDOrden"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDOrden"; }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
    
        /// <summary>
        /// The key is the single property IDOrden, never a composite.
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }
    
        /// <summary>
        /// Primary key. Once tracking is on and the state is anything but Added, assigning a
        /// different value throws. For example, an order loaded with IDOrden 12 and then set to 13
        /// fails, while a new Added order may take any value.
        /// </summary>
        [DataMember]
        public long IDOrden
        {
            get { return _iDOrden; }
            set
            {
                // The equality check comes first, so writing the current ID back is a no-op even
                // on a tracked, unchanged entity.
                if (_iDOrden != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDOrden' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDOrden = value;
                    OnPropertyChanged("IDOrden");
                }
            }
        }
        private long _iDOrden;
    
        [DataMember]
        public System.DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                if (_fecha != value)
                {
                    // The old value is recorded before the field is overwritten. After the
                    // assignment the pre-change value would be lost, and the tracker could only
                    // store the new one.
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private System.DateTime _fecha;
    
        [DataMember]
        public Nullable<System.DateTime> Entregacompletaest
        {
            get { return _entregacompletaest; }
            set
            {
                // Nullable comparison is lifted, so null compared with null counts as unchanged,
                // and null compared with a date counts as a change.
                if (_entregacompletaest != value)
                {
                    ChangeTracker.RecordOriginalValue("Entregacompletaest", _entregacompletaest);
                    _entregacompletaest = value;
                    OnPropertyChanged("Entregacompletaest");
                }
            }
        }
        private Nullable<System.DateTime> _entregacompletaest;
    
        /// <summary>
        /// Raw integer form of TipoOrden, which is what gets serialized. Outside the assembly it
        /// can only be written through the TipoOrden enum property.
        /// </summary>
        [DataMember]
        public int tTipoOrden
        {
            get { return _tTipoOrden; }
            internal set
            {
                if (_tTipoOrden != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoOrden", _tTipoOrden);
                    _tTipoOrden = value;
                    OnPropertyChanged("tTipoOrden");
                }
            }
        }
        private int _tTipoOrden;
    
        [DataMember]
        public Nullable<long> IDProveedor
        {
            get { return _iDProveedor; }
            set
            {
                // Setting the key when a Proveedor object is attached with a different ID drops
                // that object, so key and reference cannot disagree. For example, with Proveedor
                // ID 7 attached and IDProveedor set to 9, clearing Proveedor runs FixupProveedor.
                // That fixup briefly writes null here through a nested call, and then this setter
                // assigns 9 as the final value.
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    // During deserialization the reference may not be filled in yet, so the
                    // mismatch test is skipped and both values are kept as read.
                    if (!IsDeserializing)
                    {
                        if (this.Proveedor != null && this.Proveedor.IDProveedor != value)
                        {
                            this.Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }
        private Nullable<long> _iDProveedor;
    
        [DataMember]
        public bool Finalizada
        {
            get { return _finalizada; }
            set
            {
                if (_finalizada != value)
                {
                    ChangeTracker.RecordOriginalValue("Finalizada", _finalizada);
                    _finalizada = value;
                    OnPropertyChanged("Finalizada");
                }
            }
        }
        private bool _finalizada;
    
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
                // Arrays compare by reference. Assigning a new array with identical bytes still
                // records an original value and raises PropertyChanged.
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
        public string NroOrdenProveedor
        {
            get { return _nroOrdenProveedor; }
            set
            {
                if (_nroOrdenProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("NroOrdenProveedor", _nroOrdenProveedor);
                    _nroOrdenProveedor = value;
                    OnPropertyChanged("NroOrdenProveedor");
                }
            }
        }
        private string _nroOrdenProveedor;
    
        /// <summary>
        /// Non-nullable key. Unlike IDProveedor and IDCliente, it keeps its last value when
        /// SucursalRecepcion is cleared.
        /// </summary>
        [DataMember]
        public long IDSucursalRecepcion
        {
            get { return _iDSucursalRecepcion; }
            set
            {
                if (_iDSucursalRecepcion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalRecepcion", _iDSucursalRecepcion);
                    if (!IsDeserializing)
                    {
                        if (this.SucursalRecepcion != null && this.SucursalRecepcion.IDSucursal != value)
                        {
                            this.SucursalRecepcion = null;
                        }
                    }
                    _iDSucursalRecepcion = value;
                    OnPropertyChanged("IDSucursalRecepcion");
                }
            }
        }
        private long _iDSucursalRecepcion;
    
        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                // Same rule as IDProveedor: a differing key detaches the attached Cliente object
                // before the new value is stored.
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        if (this.Cliente != null && this.Cliente.IDCliente != value)
                        {
                            this.Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private Nullable<long> _iDCliente;
    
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

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Created on first read, with the fixup handler attached. That way an item added to a
        /// collection that was never assigned is still wired to this order.
        /// </summary>
        [DataMember]
        public TrackableCollection<OrdenEntregaParcial> EntregasParciales
        {
            get
            {
                if (_entregasParciales == null)
                {
                    _entregasParciales = new TrackableCollection<OrdenEntregaParcial>();
                    _entregasParciales.CollectionChanged += FixupEntregasParciales;
                }
                return _entregasParciales;
            }
            set
            {
                // Reassigning the same instance does nothing, so handlers are never attached
                // twice.
                if (!ReferenceEquals(_entregasParciales, value))
                {
                    // Replacing a whole collection is refused while tracking is on, because the
                    // replacement would bypass the per-item fixup and change logging. It is only
                    // allowed when ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so changes to a
                    // discarded collection no longer reach this order.
                    if (_entregasParciales != null)
                    {
                        _entregasParciales.CollectionChanged -= FixupEntregasParciales;
                    }
                    _entregasParciales = value;
                    if (_entregasParciales != null)
                    {
                        _entregasParciales.CollectionChanged += FixupEntregasParciales;
                    }
                    // With ManualPropertySet on, the swap is silent and no PropertyChanged is
                    // raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EntregasParciales");
                    }
                }
            }
        }
        private TrackableCollection<OrdenEntregaParcial> _entregasParciales;
    
        [DataMember]
        public TrackableCollection<OrdenInsumo> Insumos
        {
            get
            {
                if (_insumos == null)
                {
                    _insumos = new TrackableCollection<OrdenInsumo>();
                    _insumos.CollectionChanged += FixupInsumos;
                }
                return _insumos;
            }
            set
            {
                // Besides moving the CollectionChanged handler, this setter also moves each
                // insumo's HandleCascadeDelete subscription on this order's tracker. Insumos in
                // the old collection stop following this order's deletion, and those in the new
                // one start.
                if (!ReferenceEquals(_insumos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_insumos != null)
                    {
                        _insumos.CollectionChanged -= FixupInsumos;
                        foreach (OrdenInsumo item in _insumos)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _insumos = value;
                    if (_insumos != null)
                    {
                        _insumos.CollectionChanged += FixupInsumos;
                        foreach (OrdenInsumo item in _insumos)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Insumos");
                    }
                }
            }
        }
        private TrackableCollection<OrdenInsumo> _insumos;
    
        /// <summary>
        /// Assigning a different Proveedor runs FixupProveedor, which updates both sides and
        /// IDProveedor, unless ManualPropertySet is on. In that case only the field is stored, with
        /// no fixup and no notification.
        /// </summary>
        [DataMember]
        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    Proveedor previousValue = null;
                    // The old value is captured only when fixup will run. On the manual path it
                    // stays null and is never used.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _proveedor;
                    }
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }
        private Proveedor _proveedor;
    
        [DataMember]
        public TrackableCollection<OrdenSKU> SKUs
        {
            get
            {
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<OrdenSKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
        private TrackableCollection<OrdenSKU> _sKUs;
    
        /// <summary>
        /// Same pattern as Proveedor, with fixup through FixupSucursalRecepcion, which keeps
        /// IDSucursalRecepcion in step.
        /// </summary>
        [DataMember]
        public Sucursal SucursalRecepcion
        {
            get { return _sucursalRecepcion; }
            set
            {
                if (!ReferenceEquals(_sucursalRecepcion, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursalRecepcion;
                    }
                    _sucursalRecepcion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursalRecepcion(previousValue);
                        OnNavigationPropertyChanged("SucursalRecepcion");
                    }
                }
            }
        }
        private Sucursal _sucursalRecepcion;
    
        /// <summary>
        /// Same pattern as Proveedor. On the Cliente side the back collection is called Orden.
        /// </summary>
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    Cliente previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cliente;
                    }
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
        private Cliente _cliente;
    
        [DataMember]
        public TrackableCollection<FacturaCompra> FacturasCompra
        {
            get
            {
                if (_facturasCompra == null)
                {
                    _facturasCompra = new TrackableCollection<FacturaCompra>();
                    _facturasCompra.CollectionChanged += FixupFacturasCompra;
                }
                return _facturasCompra;
            }
            set
            {
                if (!ReferenceEquals(_facturasCompra, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_facturasCompra != null)
                    {
                        _facturasCompra.CollectionChanged -= FixupFacturasCompra;
                    }
                    _facturasCompra = value;
                    if (_facturasCompra != null)
                    {
                        _facturasCompra.CollectionChanged += FixupFacturasCompra;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FacturasCompra");
                    }
                }
            }
        }
        private TrackableCollection<FacturaCompra> _facturasCompra;
    
        /// <summary>
        /// The items here point back through Remito.OrdenAnulacion, not through an Orden property,
        /// and FixupRemitoQueAnula keeps that reference in step.
        /// </summary>
        [DataMember]
        public TrackableCollection<Remito> RemitoQueAnula
        {
            get
            {
                if (_remitoQueAnula == null)
                {
                    _remitoQueAnula = new TrackableCollection<Remito>();
                    _remitoQueAnula.CollectionChanged += FixupRemitoQueAnula;
                }
                return _remitoQueAnula;
            }
            set
            {
                if (!ReferenceEquals(_remitoQueAnula, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_remitoQueAnula != null)
                    {
                        _remitoQueAnula.CollectionChanged -= FixupRemitoQueAnula;
                    }
                    _remitoQueAnula = value;
                    if (_remitoQueAnula != null)
                    {
                        _remitoQueAnula.CollectionChanged += FixupRemitoQueAnula;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("RemitoQueAnula");
                    }
                }
            }
        }
        private TrackableCollection<Remito> _remitoQueAnula;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Raised by every scalar setter. An unchanged entity becomes Modified. Added and Deleted
        /// are left as they are, so a new or deleted order keeps its pending operation.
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
        /// Navigation changes only notify listeners and leave the tracker state untouched. Relation
        /// changes are logged separately by the Fixup methods.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created lazily on first read, with HandleObjectStateChanging attached. Other members
        /// call ChangeTracker freely, so the getter never returns null unless null was assigned.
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
                // The deletion handler moves to the new tracker, so a replaced tracker no longer
                // drives ClearNavigationProperties.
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
        /// When this order is about to become Deleted, every relation is cut, so other entities no
        /// longer reference it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Attached by a related entity to that entity's tracker. This order is marked deleted when
        /// that entity is deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Every Fixup method
        /// and every key-mismatch check in the setters returns early while it is set.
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
            // Tracking is switched on after deserialization, so changes made to a received copy
            // are recorded. Reading ChangeTracker here creates one if none was deserialized.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Collections are cleared in place rather than replaced, because their setters throw while
        /// tracking is on. Reference properties go through their setters, so the Fixup methods
        /// remove this order from the other ends and null IDProveedor and IDCliente.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            EntregasParciales.Clear();
            Insumos.Clear();
            Proveedor = null;
            SKUs.Clear();
            SucursalRecepcion = null;
            Cliente = null;
            FacturasCompra.Clear();
            RemitoQueAnula.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the Proveedor relation consistent after the reference changes. It removes this
        /// order from the old provider's Ordenes, adds it to the new one's, syncs IDProveedor and
        /// logs the original reference. With skipKeys true, a null Proveedor leaves IDProveedor
        /// untouched.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks avoid duplicate adds and pointless removes if the other side has
            // already been updated.
            if (previousValue != null && previousValue.Ordenes.Contains(this))
            {
                previousValue.Ordenes.Remove(this);
            }
    
            if (Proveedor != null)
            {
                if (!Proveedor.Ordenes.Contains(this))
                {
                    Proveedor.Ordenes.Add(this);
                }
                // The key follows the object. Because the attached provider now has the same ID,
                // the IDProveedor setter does not clear the reference again.
                IDProveedor = Proveedor.IDProveedor;
            }
            else if (!skipKeys)
            {
                IDProveedor = null;
            }
    
            // Undo-aware logging. Trace: the original is A and A becomes B, so the key is absent
            // and A is recorded. When B goes back to A, the stored original equals the current
            // value, so the record is removed and the relation no longer counts as changed.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor")
                    && ChangeTracker.OriginalValues["Proveedor"] == Proveedor)
                {
                    ChangeTracker.OriginalValues.Remove("Proveedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                }
                // A provider attached to a tracked order is made tracked as well, so its own
                // changes are recorded.
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Proveedor.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupProveedor, except there is no null branch. IDSucursalRecepcion cannot
        /// be null, so clearing the reference keeps the old key.
        /// </summary>
        private void FixupSucursalRecepcion(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Ordenes.Contains(this))
            {
                previousValue.Ordenes.Remove(this);
            }
    
            if (SucursalRecepcion != null)
            {
                if (!SucursalRecepcion.Ordenes.Contains(this))
                {
                    SucursalRecepcion.Ordenes.Add(this);
                }
                IDSucursalRecepcion = SucursalRecepcion.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalRecepcion")
                    && ChangeTracker.OriginalValues["SucursalRecepcion"] == SucursalRecepcion)
                {
                    ChangeTracker.OriginalValues.Remove("SucursalRecepcion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalRecepcion", previousValue);
                }
                if (SucursalRecepcion != null && !SucursalRecepcion.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalRecepcion.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupProveedor, applied to Cliente, its Orden collection and IDCliente.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Orden.Contains(this))
            {
                previousValue.Orden.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.Orden.Contains(this))
                {
                    Cliente.Orden.Add(this);
                }
                IDCliente = Cliente.IDCliente;
            }
            else if (!skipKeys)
            {
                IDCliente = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs on every change to EntregasParciales. Added items get their Orden set to this order
        /// and, when tracking is on, are made tracked and logged as additions. Removed items are
        /// logged as removals.
        /// </summary>
        private void FixupEntregasParciales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (OrdenEntregaParcial item in e.NewItems)
                {
                    item.Orden = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EntregasParciales", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (OrdenEntregaParcial item in e.OldItems)
                {
                    // A removed item's Orden is only cleared if it still points here. An item
                    // already moved to another order keeps its new owner.
                    if (ReferenceEquals(item.Orden, this))
                    {
                        item.Orden = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EntregasParciales", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern as FixupEntregasParciales. In addition, each added insumo subscribes to
        /// this order's state changes so that deleting the order cascades to it. That subscription
        /// is made whether tracking is on or off.
        /// </summary>
        private void FixupInsumos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (OrdenInsumo item in e.NewItems)
                {
                    item.Orden = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Insumos", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (OrdenInsumo item in e.OldItems)
                {
                    if (ReferenceEquals(item.Orden, this))
                    {
                        item.Orden = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Insumos", item);
                    }
                    // Unsubscribing on removal ensures that an insumo taken out of the order is
                    // not deleted along with it later.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        /// <summary>
        /// Same add and remove handling as FixupEntregasParciales, logged under "SKUs".
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (OrdenSKU item in e.NewItems)
                {
                    item.Orden = this;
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
    
            if (e.OldItems != null)
            {
                foreach (OrdenSKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.Orden, this))
                    {
                        item.Orden = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same add and remove handling as FixupEntregasParciales, logged under "FacturasCompra".
        /// </summary>
        private void FixupFacturasCompra(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (FacturaCompra item in e.NewItems)
                {
                    item.Orden = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasCompra", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FacturaCompra item in e.OldItems)
                {
                    if (ReferenceEquals(item.Orden, this))
                    {
                        item.Orden = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasCompra", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern, but the back reference on each Remito is OrdenAnulacion.
        /// </summary>
        private void FixupRemitoQueAnula(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Remito item in e.NewItems)
                {
                    item.OrdenAnulacion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RemitoQueAnula", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Remito item in e.OldItems)
                {
                    if (ReferenceEquals(item.OrdenAnulacion, this))
                    {
                        item.OrdenAnulacion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RemitoQueAnula", item);
                    }
                }
            }
        }

        #endregion
        #region Validation

        /// <summary>
        /// An order needs at least one counterpart. It throws a ValidationException when
        /// ReferenceNulleableID yields null for both Proveedor and Cliente, and passes if either
        /// one is present.
        /// </summary>
        public void Validate()
        {
            if (this.ReferenceNulleableID(x => x.Proveedor) == null && this.ReferenceNulleableID(x => x.Cliente) == null)
            {
                throw new ValidationException(this, "La Orden debe tener un Proveedor o un Cliente");
            }
        }

        #endregion
        /// <summary>
        /// No unique keys besides the ID are declared, and callers receive null rather than an
        /// empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// long.ToString never returns null, so the result is just the digits of the ID, for
        /// example "42", or "0" for an unsaved order.
        /// </summary>
        public override string ToString()
        {
            return this.ID.ToString() ?? "";
        }

        /// <summary>
        /// Merges this order onto destino. It first copies every scalar field, then reconciles the
        /// SKUs and the partial deliveries child by child, creating, reusing or deleting children
        /// in destino. The returned OrdenCloneReturn lists new and deleted children, including the
        /// SKUs of partial deliveries.
        /// </summary>
        public OrdenCloneReturn CopyTo(Orden destino)
        {
            if (destino == null)
            {
                throw new ArgumentNullException("destino");
            }

            OrdenCloneReturn ocr = new OrdenCloneReturn();

            destino.Dato1 = this.Dato1;
            destino.Dato2 = this.Dato2;
            destino.Dato3 = this.Dato3;
            destino.Dato4 = this.Dato4;
            destino.Dato5 = this.Dato5;
            destino.Dato6 = this.Dato6;
            destino.Entregacompletaest = this.Entregacompletaest;
            destino.Fecha = this.Fecha;
            destino.FechaCreacion = this.FechaCreacion;
            destino.FechaModificacion = this.FechaModificacion;
            destino.Finalizada = this.Finalizada;
            // Copying the key goes through the IDOrden rule, so it throws if destino is tracked,
            // not Added, and holds a different ID.
            destino.IDOrden = this.IDOrden;
            // If destino has a Proveedor object with another ID, this assignment detaches it, and
            // the same applies to IDCliente and IDSucursalRecepcion below.
            destino.IDProveedor = this.IDProveedor;
            destino.IDCliente = this.IDCliente;
            destino.IDSucursalRecepcion = this.IDSucursalRecepcion;
            destino.NroOrdenProveedor = this.NroOrdenProveedor;
            destino.RowVersion = this.RowVersion;
            // Goes through the enum wrapper, which writes tTipoOrden, so the change is recorded
            // like any other scalar.
            destino.TipoOrden = this.TipoOrden;
            destino.UsrCreacion = this.UsrCreacion;
            destino.UsrModificacion = this.UsrModificacion;
            destino.Comentarios = this.Comentarios;

            // Each source SKU is paired with a child of destino, which may be new or existing, and
            // then copied into it through OrdenSKU.CopyTo.
            foreach (OrdenSKU o in this.SKUs)
            {
                OrdenSKU hijo = null;
                // Source SKUs that IsNewEntity reports as new always get a fresh child, which is
                // also listed in SKUsNuevos.
                if (o.IsNewEntity())
                {
                    hijo = new OrdenSKU();
                    destino.SKUs.Add(hijo);
                    ocr.SKUsNuevos.Add(hijo);
                }
                else
                {
                    // Matching is first by ID. SingleOrDefault throws if destino holds two SKUs
                    // with that ID. The fallback match by IDSKUEmpresa takes the first hit.
                    hijo = destino.SKUs.SingleOrDefault(x => x.ID == o.ID);

                    if (hijo == null)
                        hijo = destino.SKUs.FirstOrDefault(x => x.IDSKUEmpresa == o.IDSKUEmpresa);

                    // An existing source SKU that finds no counterpart gets a fresh child, but
                    // this child is not added to SKUsNuevos.
                    if (hijo == null)
                    {
                        hijo = new OrdenSKU();
                        destino.SKUs.Add(hijo);
                    }
                }

                o.CopyTo(hijo);
            }

            // Any destino SKU with a nonzero ID that no source SKU shares is deleted. For example,
            // with destino IDs {3, 5, 0} and source IDs {3}, only 5 is listed. Fresh children with
            // ID 0 are never listed.
            ocr.SKUsBorrados =
                destino
                .SKUs
                .Where(x => x.ID != 0 && !SKUs.Select(y => y.ID).Contains(x.ID))
                .ToList();
            // ToList made a separate list, so removing from destino.SKUs while walking it does not
            // disturb the enumeration.
            ocr.SKUsBorrados
                .ForEach(x => destino.SKUs.RemoveWithDelete(x));

            // Partial deliveries follow the SKU rules, except that an existing delivery is matched
            // only by ID, with no second key.
            foreach (OrdenEntregaParcial o in this.EntregasParciales)
            {
                OrdenEntregaParcial hijo = null;
                if (o.IsNewEntity())
                {
                    hijo = new OrdenEntregaParcial();
                    destino.EntregasParciales.Add(hijo);
                    ocr.EntregasNuevas.Add(hijo);
                }
                else
                {
                    hijo = destino.EntregasParciales.SingleOrDefault(x => x.ID == o.ID);

                    if (hijo == null)
                    {
                        hijo = new OrdenEntregaParcial();
                        destino.EntregasParciales.Add(hijo);
                    }
                }

                // The delivery's own CopyTo returns its new SKUs as Item1 and its deleted SKUs as
                // Item2, which are merged into the order-level lists.
                var sons = o.CopyTo(hijo);
                ocr.EntregaSKUsNuevos.AddRange(sons.Item1);
                ocr.EntregaSKUsBorrados.AddRange(sons.Item2);
            }

            // Deliveries in destino with a nonzero ID that is missing from the source are removed,
            // by the same rule as the SKUs.
            ocr.EntregasBorradas = destino
                .EntregasParciales
                .Where(x => x.ID != 0 && !this.EntregasParciales.Select(y => y.ID).Contains(x.ID))
                .ToList();

            // The SKUs of each removed delivery are gathered before RemoveWithDelete runs, so they
            // are read while the delivery is still attached to destino.
            foreach (OrdenEntregaParcial oep in ocr.EntregasBorradas)
                ocr.EntregaSKUsBorrados.AddRange(oep.SKUs);

            ocr.EntregasBorradas
                .ForEach(x => destino.EntregasParciales.RemoveWithDelete(x));

            return ocr;
        }

        /// <summary>
        /// A straight cast in both directions. An integer with no matching TipoOrden member is
        /// still returned as an enum value, not rejected.
        /// </summary>
        public TipoOrden TipoOrden
        {
            get { return (TipoOrden)tTipoOrden; }
            set { tTipoOrden = (int)value; }
        }

        /// <summary>
        /// A saved order hashes by its ID, for example ID 42 gives 42. An ID of 0 or less falls
        /// back to the per-object hash. The cast to int keeps only the low 32 bits of larger IDs.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }
    }
}
