/*
 * Holds one accounting account record, its owning Empresa and many collections of configuration,
 * tax, product and payment entities that point back to it, and keeps both sides of each link and
 * its own change record in step. Scalar setters store the old value with ChangeTracker, then call
 * OnPropertyChanged, which moves the entity to Modified unless it is Added or Deleted. Adding to
 * or removing from a collection runs its Fixup handler: the handler sets or clears the item's
 * back-reference, starts tracking the item and logs the change. Setting Empresa runs FixupEmpresa,
 * which moves the entity between the owners' Cuenta_Contable lists and copies the owner's key into
 * IDEmpresa. While the serializer rebuilds the graph, IsDeserializing turns these fixups off.
 * Validate, GetUniqueKeyProperties, Equals and GetHashCode supply the checks and identity that the
 * rest of the program relies on.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq;

namespace MileLio.Entities
{
    /// <summary>
    /// The KnownType list names every related entity type reachable through the navigation
    /// properties, so the data contract serializer can accept those types when they appear inside a
    /// serialized graph of accounts.
    /// </summary>
    [DataContract(IsReference = true)] // IsReference support recursion for serializer
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(ConfiguracionContableTarjetaCredito))]
    [KnownType(typeof(ConfiguracionContableUnidadGestion))]
    [KnownType(typeof(ImpuestoEmpresa))]
    [KnownType(typeof(TipoMovimientoCajaEmpresa))]
    [KnownType(typeof(TipoMedioPagoEmpresa))]
    [KnownType(typeof(ConfiguracionContableVale))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(ConfContableEmpresaGen))]
    public class CuentaContable : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
        /// <summary>
        /// Read-only alias of the key field, with the same value as IDCuentaContable, so that
        /// generic code can read the key of any entity through one property name.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDCuentaContable; }
        }

        /// <summary>
        /// Gives the name of the key property as a string, both statically and per instance
        /// (IDPropertyName below), for code that builds queries or key lookups by property name
        /// rather than by type.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDCuentaContable"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDCuentaContable"; }
        }

        /// <summary>
        /// True in both the static and the instance form, which marks the key as a single column
        /// (IDCuentaContable) rather than a composite key.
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
        
        /// <summary>
        /// Primary key. Unlike the other scalar setters, it does not store an original value,
        /// because a key may only change before the entity is saved.
        /// </summary>
        [DataMember]
        public long IDCuentaContable
        {
            get { return _iDCuentaContable; }
            set
            {
                if (_iDCuentaContable != value)
                {
                    // Example: an account loaded from the store has tracking on and state
                    // Unchanged, so assigning a new key throws; a new account in the Added state,
                    // or one that is not tracked, accepts the new value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCuentaContable' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                                
                    _iDCuentaContable = value;
                    // This still goes through OnPropertyChanged, but an Added entity keeps Added,
                    // so changing the key of a new account does not turn it into Modified.
                    OnPropertyChanged("IDCuentaContable");
                }
            }
        }
        private long _iDCuentaContable;

        /// <summary>
        /// Every scalar setter from here on follows the same steps: compare, store the old value,
        /// assign, notify. A maintainer adding a column should copy these steps in the same order.
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // The equality check keeps repeated assignments of the same text from storing an
                // original value and from marking an Unchanged entity as Modified.
                if (_codigo != value)
                {
                    // The old value must be stored before the field is overwritten; if the
                    // assignment came first, the tracker would keep the new value as the original
                    // and the change would be lost.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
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
        /// For DateTime the comparison uses value equality, so assigning the same date and time
        /// again is ignored and leaves the state alone.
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
        /// Comparing nullable values: null against null counts as equal and is ignored, while 5
        /// against null or null against 5 counts as a change and is stored.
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
        /// Dato1 to Dato3 hold nullable doubles and Dato4 to Dato6 hold strings. They take part in
        /// tracking like every other column, and the rest of the class does not read them.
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
        /// For a byte array, != compares references, not bytes, so assigning a new array whose
        /// contents match the current one still counts as a change and stores the old array.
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
        /// Setting this flag only stores the value and marks the entity Modified through
        /// OnPropertyChanged; it does not move the tracker to the Deleted state or clear any
        /// navigation property.
        /// </summary>
        [DataMember]
        public bool Borrado
        {
            get { return _borrado; }
            set
            {
                if (_borrado != value)
                {
                    ChangeTracker.RecordOriginalValue("Borrado", _borrado);
                    _borrado = value;
                    OnPropertyChanged("Borrado");
                }
            }
        }
        private bool _borrado;
    
        [DataMember]
        public string NumeroAuxiliar
        {
            get { return _numeroAuxiliar; }
            set
            {
                if (_numeroAuxiliar != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroAuxiliar", _numeroAuxiliar);
                    _numeroAuxiliar = value;
                    OnPropertyChanged("NumeroAuxiliar");
                }
            }
        }
        private string _numeroAuxiliar;
    
        [DataMember]
        public string NumeroCentroCostos
        {
            get { return _numeroCentroCostos; }
            set
            {
                if (_numeroCentroCostos != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroCentroCostos", _numeroCentroCostos);
                    _numeroCentroCostos = value;
                    OnPropertyChanged("NumeroCentroCostos");
                }
            }
        }
        private string _numeroCentroCostos;
    
        [DataMember]
        public string NombreAuxiliar
        {
            get { return _nombreAuxiliar; }
            set
            {
                if (_nombreAuxiliar != value)
                {
                    ChangeTracker.RecordOriginalValue("NombreAuxiliar", _nombreAuxiliar);
                    _nombreAuxiliar = value;
                    OnPropertyChanged("NombreAuxiliar");
                }
            }
        }
        private string _nombreAuxiliar;
    
        [DataMember]
        public bool MuevePorAuxSucursal
        {
            get { return _muevePorAuxSucursal; }
            set
            {
                if (_muevePorAuxSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("MuevePorAuxSucursal", _muevePorAuxSucursal);
                    _muevePorAuxSucursal = value;
                    OnPropertyChanged("MuevePorAuxSucursal");
                }
            }
        }
        private bool _muevePorAuxSucursal;
    
        [DataMember]
        public bool MuevePorCCSucursal
        {
            get { return _muevePorCCSucursal; }
            set
            {
                if (_muevePorCCSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("MuevePorCCSucursal", _muevePorCCSucursal);
                    _muevePorCCSucursal = value;
                    OnPropertyChanged("MuevePorCCSucursal");
                }
            }
        }
        private bool _muevePorCCSucursal;
    
        /// <summary>
        /// Foreign key to the owning Empresa. FixupEmpresa also writes it when a new Empresa object
        /// is assigned, so it can change either directly or as a side effect of assigning Empresa.
        /// </summary>
        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    // The old key is stored first, because the code below may clear Empresa, and
                    // that records another original value through FixupEmpresa.
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // While the serializer fills fields, the key and the Empresa object can arrive
                    // in either order, so the two are not compared until deserialization is over.
                    if (!IsDeserializing)
                    {
                        // Example: Empresa is loaded with IDEmpresa 7 and the key is set to 9.
                        // Empresa becomes null, FixupEmpresa removes this account from the old
                        // owner's Cuenta_Contable, and the field then becomes 9. When FixupEmpresa
                        // itself writes the key, the IDs match and Empresa stays.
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
        public bool NetearCuenta
        {
            get { return _netearCuenta; }
            set
            {
                if (_netearCuenta != value)
                {
                    ChangeTracker.RecordOriginalValue("NetearCuenta", _netearCuenta);
                    _netearCuenta = value;
                    OnPropertyChanged("NetearCuenta");
                }
            }
        }
        private bool _netearCuenta;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Accounts used as the sales account of products. Adding a product here sets its
        /// CuentaContableVentas to this account. The other collection properties follow the same
        /// get and set steps, described here once.
        /// </summary>
        [DataMember]
        public TrackableCollection<ProductoEmpresa> ProductosEmpresaCuentaVenta
        {
            get
            {
                // The collection is created on first read and its handler is attached at the same
                // time, so callers never get null, and items added to a new collection are fixed
                // up like any others.
                if (_productosEmpresaCuentaVenta == null)
                {
                    _productosEmpresaCuentaVenta = new TrackableCollection<ProductoEmpresa>();
                    _productosEmpresaCuentaVenta.CollectionChanged += FixupProductosEmpresaCuentaVenta;
                }
                return _productosEmpresaCuentaVenta;
            }
            set
            {
                if (!ReferenceEquals(_productosEmpresaCuentaVenta, value))
                {
                    // The collection may not be replaced while tracking is on, unless the tracker
                    // is in manual-set mode, because a new collection arriving this way would skip
                    // the per-item fixups and the recorded additions.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    // The handler is detached from the old collection so that later edits to that
                    // collection no longer change this account or its change record.
                    if (_productosEmpresaCuentaVenta != null)
                    {
                        _productosEmpresaCuentaVenta.CollectionChanged -= FixupProductosEmpresaCuentaVenta;
                    }
    	    		_productosEmpresaCuentaVenta = value;
                    // Replacing the collection does not run the fixup for items already inside the
                    // new collection; only later Add and Remove events on it reach the handler.
                    if (_productosEmpresaCuentaVenta != null)
                    {
                        _productosEmpresaCuentaVenta.CollectionChanged += FixupProductosEmpresaCuentaVenta;
                    }
                    // Notification is skipped in manual-set mode. OnNavigationPropertyChanged
                    // never changes the object state, so swapping a collection does not by itself
                    // make the account Modified.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductosEmpresaCuentaVenta");
                    }
                }
            }
        }
        private TrackableCollection<ProductoEmpresa> _productosEmpresaCuentaVenta;
    
        /// <summary>
        /// Products that use this account as their stock account; the fixup keeps each item's
        /// CuentaContableStock pointing here.
        /// </summary>
        [DataMember]
        public TrackableCollection<ProductoEmpresa> ProductosEmpresaCuentaStock
        {
            get
            {
                if (_productosEmpresaCuentaStock == null)
                {
                    _productosEmpresaCuentaStock = new TrackableCollection<ProductoEmpresa>();
                    _productosEmpresaCuentaStock.CollectionChanged += FixupProductosEmpresaCuentaStock;
                }
                return _productosEmpresaCuentaStock;
            }
            set
            {
                if (!ReferenceEquals(_productosEmpresaCuentaStock, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_productosEmpresaCuentaStock != null)
                    {
                        _productosEmpresaCuentaStock.CollectionChanged -= FixupProductosEmpresaCuentaStock;
                    }
    	    		_productosEmpresaCuentaStock = value;
                    if (_productosEmpresaCuentaStock != null)
                    {
                        _productosEmpresaCuentaStock.CollectionChanged += FixupProductosEmpresaCuentaStock;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductosEmpresaCuentaStock");
                    }
                }
            }
        }
        private TrackableCollection<ProductoEmpresa> _productosEmpresaCuentaStock;
    
        /// <summary>
        /// Credit card accounting configurations linked through their CuentaContable property.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableTarjetaCredito> ConfiguracionesContablesTarjetaCredito
        {
            get
            {
                if (_configuracionesContablesTarjetaCredito == null)
                {
                    _configuracionesContablesTarjetaCredito = new TrackableCollection<ConfiguracionContableTarjetaCredito>();
                    _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito;
                }
                return _configuracionesContablesTarjetaCredito;
            }
            set
            {
                if (!ReferenceEquals(_configuracionesContablesTarjetaCredito, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_configuracionesContablesTarjetaCredito != null)
                    {
                        _configuracionesContablesTarjetaCredito.CollectionChanged -= FixupConfiguracionesContablesTarjetaCredito;
                    }
    	    		_configuracionesContablesTarjetaCredito = value;
                    if (_configuracionesContablesTarjetaCredito != null)
                    {
                        _configuracionesContablesTarjetaCredito.CollectionChanged += FixupConfiguracionesContablesTarjetaCredito;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ConfiguracionesContablesTarjetaCredito");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableTarjetaCredito> _configuracionesContablesTarjetaCredito;
    
        /// <summary>
        /// Management unit configurations linked through CuentaContable. Other collections of the
        /// same item type link through different properties, so each collection tracks a separate
        /// relation.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableUnidadGestion> ConfiguracionesContablesUnidadGestion
        {
            get
            {
                if (_configuracionesContablesUnidadGestion == null)
                {
                    _configuracionesContablesUnidadGestion = new TrackableCollection<ConfiguracionContableUnidadGestion>();
                    _configuracionesContablesUnidadGestion.CollectionChanged += FixupConfiguracionesContablesUnidadGestion;
                }
                return _configuracionesContablesUnidadGestion;
            }
            set
            {
                if (!ReferenceEquals(_configuracionesContablesUnidadGestion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_configuracionesContablesUnidadGestion != null)
                    {
                        _configuracionesContablesUnidadGestion.CollectionChanged -= FixupConfiguracionesContablesUnidadGestion;
                    }
    	    		_configuracionesContablesUnidadGestion = value;
                    if (_configuracionesContablesUnidadGestion != null)
                    {
                        _configuracionesContablesUnidadGestion.CollectionChanged += FixupConfiguracionesContablesUnidadGestion;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ConfiguracionesContablesUnidadGestion");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableUnidadGestion> _configuracionesContablesUnidadGestion;
    
        /// <summary>
        /// Company taxes linked through their CuentaContable property; Impuesto_Empresa further
        /// down links the same type through CuentaContableCompras.
        /// </summary>
        [DataMember]
        public TrackableCollection<ImpuestoEmpresa> ImpuestosEmpresa
        {
            get
            {
                if (_impuestosEmpresa == null)
                {
                    _impuestosEmpresa = new TrackableCollection<ImpuestoEmpresa>();
                    _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa;
                }
                return _impuestosEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_impuestosEmpresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_impuestosEmpresa != null)
                    {
                        _impuestosEmpresa.CollectionChanged -= FixupImpuestosEmpresa;
                    }
    	    		_impuestosEmpresa = value;
                    if (_impuestosEmpresa != null)
                    {
                        _impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ImpuestosEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<ImpuestoEmpresa> _impuestosEmpresa;
    
        /// <summary>
        /// Cash movement types linked through their CuentaContable property.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoMovimientoCajaEmpresa> TiposMovimientoCajaEmpresa
        {
            get
            {
                if (_tiposMovimientoCajaEmpresa == null)
                {
                    _tiposMovimientoCajaEmpresa = new TrackableCollection<TipoMovimientoCajaEmpresa>();
                    _tiposMovimientoCajaEmpresa.CollectionChanged += FixupTiposMovimientoCajaEmpresa;
                }
                return _tiposMovimientoCajaEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_tiposMovimientoCajaEmpresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_tiposMovimientoCajaEmpresa != null)
                    {
                        _tiposMovimientoCajaEmpresa.CollectionChanged -= FixupTiposMovimientoCajaEmpresa;
                    }
    	    		_tiposMovimientoCajaEmpresa = value;
                    if (_tiposMovimientoCajaEmpresa != null)
                    {
                        _tiposMovimientoCajaEmpresa.CollectionChanged += FixupTiposMovimientoCajaEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposMovimientoCajaEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<TipoMovimientoCajaEmpresa> _tiposMovimientoCajaEmpresa;
    
        /// <summary>
        /// Payment method types linked through their CuentaContable property.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoMedioPagoEmpresa> TiposMedioPagoEmpresa
        {
            get
            {
                if (_tiposMedioPagoEmpresa == null)
                {
                    _tiposMedioPagoEmpresa = new TrackableCollection<TipoMedioPagoEmpresa>();
                    _tiposMedioPagoEmpresa.CollectionChanged += FixupTiposMedioPagoEmpresa;
                }
                return _tiposMedioPagoEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_tiposMedioPagoEmpresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_tiposMedioPagoEmpresa != null)
                    {
                        _tiposMedioPagoEmpresa.CollectionChanged -= FixupTiposMedioPagoEmpresa;
                    }
    	    		_tiposMedioPagoEmpresa = value;
                    if (_tiposMedioPagoEmpresa != null)
                    {
                        _tiposMedioPagoEmpresa.CollectionChanged += FixupTiposMedioPagoEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposMedioPagoEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<TipoMedioPagoEmpresa> _tiposMedioPagoEmpresa;
    
        /// <summary>
        /// Voucher configurations whose CuentaCobro is this account. Conf_Contable_Vale1 and
        /// Conf_Contable_Vale11 hold the same type for CuentaEmision and CuentaDescuentos.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale
        {
            get
            {
                if (_conf_Contable_Vale == null)
                {
                    _conf_Contable_Vale = new TrackableCollection<ConfiguracionContableVale>();
                    _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale;
                }
                return _conf_Contable_Vale;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_Vale, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_Vale != null)
                    {
                        _conf_Contable_Vale.CollectionChanged -= FixupConf_Contable_Vale;
                    }
    	    		_conf_Contable_Vale = value;
                    if (_conf_Contable_Vale != null)
                    {
                        _conf_Contable_Vale.CollectionChanged += FixupConf_Contable_Vale;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_Vale");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale;
    
        /// <summary>
        /// Voucher configurations whose CuentaEmision is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale1
        {
            get
            {
                if (_conf_Contable_Vale1 == null)
                {
                    _conf_Contable_Vale1 = new TrackableCollection<ConfiguracionContableVale>();
                    _conf_Contable_Vale1.CollectionChanged += FixupConf_Contable_Vale1;
                }
                return _conf_Contable_Vale1;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_Vale1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_Vale1 != null)
                    {
                        _conf_Contable_Vale1.CollectionChanged -= FixupConf_Contable_Vale1;
                    }
    	    		_conf_Contable_Vale1 = value;
                    if (_conf_Contable_Vale1 != null)
                    {
                        _conf_Contable_Vale1.CollectionChanged += FixupConf_Contable_Vale1;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_Vale1");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale1;
    
        /// <summary>
        /// Owning company. Setting it, unless in manual-set mode, updates Cuenta_Contable on both
        /// the old and the new Empresa and copies the new owner's key into IDEmpresa.
        /// </summary>
        [DataMember]
        public Empresa Empresa
        {
            get 
            { 
                return _empresa; 
            }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    // The old owner is kept before the field changes, so FixupEmpresa can remove
                    // this account from its list and store it as the original value.
                    var previousValue = _empresa;
                    _empresa = value;
                    // In manual-set mode only the reference is stored: the owner lists, IDEmpresa
                    // and the change record are left unchanged, and the caller must keep them
                    // consistent.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
    
        /// <summary>
        /// Management unit configurations whose CuentaDescuentos is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableUnidadGestion> Conf_Contable_UG1
        {
            get
            {
                if (_conf_Contable_UG1 == null)
                {
                    _conf_Contable_UG1 = new TrackableCollection<ConfiguracionContableUnidadGestion>();
                    _conf_Contable_UG1.CollectionChanged += FixupConf_Contable_UG1;
                }
                return _conf_Contable_UG1;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_UG1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_UG1 != null)
                    {
                        _conf_Contable_UG1.CollectionChanged -= FixupConf_Contable_UG1;
                    }
    	    		_conf_Contable_UG1 = value;
                    if (_conf_Contable_UG1 != null)
                    {
                        _conf_Contable_UG1.CollectionChanged += FixupConf_Contable_UG1;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_UG1");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableUnidadGestion> _conf_Contable_UG1;
    
        /// <summary>
        /// Company general accounting configurations linked through their CuentaContable property.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfContableEmpresaGen> Conf_Contable_Empresa_Gen
        {
            get
            {
                if (_conf_Contable_Empresa_Gen == null)
                {
                    _conf_Contable_Empresa_Gen = new TrackableCollection<ConfContableEmpresaGen>();
                    _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen;
                }
                return _conf_Contable_Empresa_Gen;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_Empresa_Gen, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_Empresa_Gen != null)
                    {
                        _conf_Contable_Empresa_Gen.CollectionChanged -= FixupConf_Contable_Empresa_Gen;
                    }
    	    		_conf_Contable_Empresa_Gen = value;
                    if (_conf_Contable_Empresa_Gen != null)
                    {
                        _conf_Contable_Empresa_Gen.CollectionChanged += FixupConf_Contable_Empresa_Gen;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_Empresa_Gen");
                    }
                }
            }
        }
        private TrackableCollection<ConfContableEmpresaGen> _conf_Contable_Empresa_Gen;
    
        /// <summary>
        /// Voucher configurations whose CuentaDescuentos is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableVale> Conf_Contable_Vale11
        {
            get
            {
                if (_conf_Contable_Vale11 == null)
                {
                    _conf_Contable_Vale11 = new TrackableCollection<ConfiguracionContableVale>();
                    _conf_Contable_Vale11.CollectionChanged += FixupConf_Contable_Vale11;
                }
                return _conf_Contable_Vale11;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_Vale11, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_Vale11 != null)
                    {
                        _conf_Contable_Vale11.CollectionChanged -= FixupConf_Contable_Vale11;
                    }
    	    		_conf_Contable_Vale11 = value;
                    if (_conf_Contable_Vale11 != null)
                    {
                        _conf_Contable_Vale11.CollectionChanged += FixupConf_Contable_Vale11;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_Vale11");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableVale> _conf_Contable_Vale11;
    
        /// <summary>
        /// Management unit configurations whose CuentaDescuentosCompras is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableUnidadGestion> Conf_Contable_UG
        {
            get
            {
                if (_conf_Contable_UG == null)
                {
                    _conf_Contable_UG = new TrackableCollection<ConfiguracionContableUnidadGestion>();
                    _conf_Contable_UG.CollectionChanged += FixupConf_Contable_UG;
                }
                return _conf_Contable_UG;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_UG, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_UG != null)
                    {
                        _conf_Contable_UG.CollectionChanged -= FixupConf_Contable_UG;
                    }
    	    		_conf_Contable_UG = value;
                    if (_conf_Contable_UG != null)
                    {
                        _conf_Contable_UG.CollectionChanged += FixupConf_Contable_UG;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_UG");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableUnidadGestion> _conf_Contable_UG;
    
        /// <summary>
        /// Management unit configurations whose CuentaContableCompras is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionContableUnidadGestion> Conf_Contable_UG11
        {
            get
            {
                if (_conf_Contable_UG11 == null)
                {
                    _conf_Contable_UG11 = new TrackableCollection<ConfiguracionContableUnidadGestion>();
                    _conf_Contable_UG11.CollectionChanged += FixupConf_Contable_UG11;
                }
                return _conf_Contable_UG11;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_UG11, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_conf_Contable_UG11 != null)
                    {
                        _conf_Contable_UG11.CollectionChanged -= FixupConf_Contable_UG11;
                    }
    	    		_conf_Contable_UG11 = value;
                    if (_conf_Contable_UG11 != null)
                    {
                        _conf_Contable_UG11.CollectionChanged += FixupConf_Contable_UG11;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_UG11");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableUnidadGestion> _conf_Contable_UG11;
    
        /// <summary>
        /// Company taxes whose CuentaContableCompras is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ImpuestoEmpresa> Impuesto_Empresa
        {
            get
            {
                if (_impuesto_Empresa == null)
                {
                    _impuesto_Empresa = new TrackableCollection<ImpuestoEmpresa>();
                    _impuesto_Empresa.CollectionChanged += FixupImpuesto_Empresa;
                }
                return _impuesto_Empresa;
            }
            set
            {
                if (!ReferenceEquals(_impuesto_Empresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_impuesto_Empresa != null)
                    {
                        _impuesto_Empresa.CollectionChanged -= FixupImpuesto_Empresa;
                    }
    	    		_impuesto_Empresa = value;
                    if (_impuesto_Empresa != null)
                    {
                        _impuesto_Empresa.CollectionChanged += FixupImpuesto_Empresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Impuesto_Empresa");
                    }
                }
            }
        }
        private TrackableCollection<ImpuestoEmpresa> _impuesto_Empresa;
    
        /// <summary>
        /// Products whose CuentaContableDtoVentas is this account.
        /// </summary>
        [DataMember]
        public TrackableCollection<ProductoEmpresa> ProductosEmpresaCuentaDtoVenta
        {
            get
            {
                if (_productosEmpresaCuentaDtoVenta == null)
                {
                    _productosEmpresaCuentaDtoVenta = new TrackableCollection<ProductoEmpresa>();
                    _productosEmpresaCuentaDtoVenta.CollectionChanged += FixupProductosEmpresaCuentaDtoVenta;
                }
                return _productosEmpresaCuentaDtoVenta;
            }
            set
            {
                if (!ReferenceEquals(_productosEmpresaCuentaDtoVenta, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");}
                    if (_productosEmpresaCuentaDtoVenta != null)
                    {
                        _productosEmpresaCuentaDtoVenta.CollectionChanged -= FixupProductosEmpresaCuentaDtoVenta;
                    }
    	    		_productosEmpresaCuentaDtoVenta = value;
                    if (_productosEmpresaCuentaDtoVenta != null)
                    {
                        _productosEmpresaCuentaDtoVenta.CollectionChanged += FixupProductosEmpresaCuentaDtoVenta;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductosEmpresaCuentaDtoVenta");
                    }
                }
            }
        }
        private TrackableCollection<ProductoEmpresa> _productosEmpresaCuentaDtoVenta;

        #endregion
        #region ChangeTracking
        #region ChangeTracking methods

        /// <summary>
        /// Called by every scalar setter. It changes the state first and then notifies listeners,
        /// so a listener that reads ChangeTracker.State already sees the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Example: Unchanged becomes Modified, and Modified stays Modified. Added and Deleted
            // are kept, so editing a new or deleted account does not change how it is saved. This
            // runs even when ChangeTrackingEnabled is false.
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
        /// Used for navigation changes. It only raises PropertyChanged, because changes to
        /// relations are recorded through the change tracker's collection and original-value logs,
        /// not through the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation, so subscribers must go through the INotifyPropertyChanged
        /// interface; the backing event below is what both notify methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Serialized with the entity, so a graph sent across the wire carries its states and
        /// original values with it.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read, and the delete handler is attached at creation, so every
                // tracker this entity uses gets HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // When the tracker is replaced, the handler moves from the old tracker to the new one,
            // so a discarded tracker's state changes no longer clear this entity's relations.
            // Setting it to null makes the next read create a fresh tracker.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the entity moves to Deleted, all of its links are dropped, so the related items
            // stop pointing at it and the removals are recorded.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // The state change being handled belongs to the principal that raised the event, not
            // to this account; when that principal becomes Deleted, this account is marked deleted
            // too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// True only between the two serialization callbacks below. While it is true, every fixup
        /// and the Empresa check in the IDEmpresa setter return early, so the graph is rebuilt
        /// exactly as serialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are filled in.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after deserialization, so edits made after receiving an
            // entity are recorded. From then on, replacing a collection property outside
            // manual-set mode throws.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading each property creates any missing collection first, so Clear never sees null.
        /// The fixup handlers reset back-references only for items that the collection reports in
        /// OldItems.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ProductosEmpresaCuentaVenta.Clear();
            ProductosEmpresaCuentaStock.Clear();
            ConfiguracionesContablesTarjetaCredito.Clear();
            ConfiguracionesContablesUnidadGestion.Clear();
            ImpuestosEmpresa.Clear();
            TiposMovimientoCajaEmpresa.Clear();
            TiposMedioPagoEmpresa.Clear();
            Conf_Contable_Vale.Clear();
            Conf_Contable_Vale1.Clear();
            // Goes through the Empresa setter, so, unless in manual-set mode, FixupEmpresa removes
            // this account from the company's Cuenta_Contable and stores the company as the
            // original value.
            Empresa = null;
            Conf_Contable_UG1.Clear();
            Conf_Contable_Empresa_Gen.Clear();
            Conf_Contable_Vale11.Clear();
            Conf_Contable_UG.Clear();
            Conf_Contable_UG11.Clear();
            Impuesto_Empresa.Clear();
            ProductosEmpresaCuentaDtoVenta.Clear();
        }

        /// <summary>
        /// Keeps the two sides of the account-company link in step after Empresa changes, and
        /// records the change so that reverting to the first company leaves no trace.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            // During deserialization the owner's list already holds this account, and the key is
            // already set, so nothing is touched.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps a removal from running when the old owner's list no longer
            // holds this account.
            if (previousValue != null && previousValue.Cuenta_Contable.Contains(this))
            {
                previousValue.Cuenta_Contable.Remove(this);
            }
    
            if (Empresa != null)
            {
                // The Contains check keeps the account from appearing twice in the new owner's
                // list, for example when the list was filled first and Empresa was set afterwards.
                if (!Empresa.Cuenta_Contable.Contains(this))
                {
                    Empresa.Cuenta_Contable.Add(this);
                }
                // This assignment goes back through the IDEmpresa setter; because the IDs now
                // match, that setter keeps Empresa and only records and reports the key change.
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the company changes from A to B, so A is stored as the original value.
                // Changing back from B to A finds A already stored and equal to the current
                // company, so the entry is removed instead of adding a new one.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A company newly linked to a tracked account starts tracking too, so its later
                // edits are recorded as well.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handles every add and remove on ProductosEmpresaCuentaVenta. The other collection
        /// handlers below follow the same steps and differ only in the item type and the
        /// back-reference they set.
        /// </summary>
        private void FixupProductosEmpresaCuentaVenta(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Several items can arrive in one event, and each is handled separately. The
                // back-reference is set even when tracking is off, so the link in memory stays
                // correct either way.
                foreach (ProductoEmpresa item in e.NewItems)
                {
                    item.CuentaContableVentas = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A product added to a tracked account starts tracking before the addition
                        // is recorded, so its own later edits are recorded as well.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded under the collection's name, so the saving code
                        // knows which relation gained the item.
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresaCuentaVenta", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ProductoEmpresa item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points at this account. A
                    // product that has already been assigned to another account therefore keeps
                    // that link when it leaves this collection.
                    if (ReferenceEquals(item.CuentaContableVentas, this))
                    {
                        item.CuentaContableVentas = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded even when the back-reference was already pointing
                        // elsewhere, because the item did leave this collection.
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresaCuentaVenta", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps, with each product's CuentaContableStock set to this account or cleared.
        /// </summary>
        private void FixupProductosEmpresaCuentaStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ProductoEmpresa item in e.NewItems)
                {
                    item.CuentaContableStock = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresaCuentaStock", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ProductoEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContableStock, this))
                    {
                        item.CuentaContableStock = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresaCuentaStock", item);
                    }
                }
            }
        }
        /// <summary>
        /// Same steps for credit card configurations, through their CuentaContable property.
        /// </summary>
        private void FixupConfiguracionesContablesTarjetaCredito(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableTarjetaCredito item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesContablesTarjetaCredito", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableTarjetaCredito item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesContablesTarjetaCredito", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for management unit configurations, through their CuentaContable property.
        /// </summary>
        private void FixupConfiguracionesContablesUnidadGestion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesContablesUnidadGestion", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesContablesUnidadGestion", item);
                    }
                }
            }
        }
        /// <summary>
        /// Same steps for company taxes, through their CuentaContable property.
        /// </summary>
        private void FixupImpuestosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ImpuestoEmpresa item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ImpuestosEmpresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ImpuestoEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ImpuestosEmpresa", item);
                    }
                }
            }
        }
        /// <summary>
        /// Same steps for cash movement types, through their CuentaContable property.
        /// </summary>
        private void FixupTiposMovimientoCajaEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoMovimientoCajaEmpresa item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientoCajaEmpresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoMovimientoCajaEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientoCajaEmpresa", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for payment method types, through their CuentaContable property.
        /// </summary>
        private void FixupTiposMedioPagoEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoMedioPagoEmpresa item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposMedioPagoEmpresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoMedioPagoEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposMedioPagoEmpresa", item);
                    }
                }
            }
        }
        /// <summary>
        /// Same steps for voucher configurations, through their CuentaCobro property.
        /// </summary>
        private void FixupConf_Contable_Vale(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableVale item in e.NewItems)
                {
                    item.CuentaCobro = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableVale item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaCobro, this))
                    {
                        item.CuentaCobro = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for voucher configurations, through their CuentaEmision property.
        /// </summary>
        private void FixupConf_Contable_Vale1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableVale item in e.NewItems)
                {
                    item.CuentaEmision = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableVale item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaEmision, this))
                    {
                        item.CuentaEmision = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale1", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for management unit configurations, through their CuentaDescuentos property.
        /// </summary>
        private void FixupConf_Contable_UG1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.NewItems)
                {
                    item.CuentaDescuentos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_UG1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaDescuentos, this))
                    {
                        item.CuentaDescuentos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_UG1", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for company general configurations, through their CuentaContable property.
        /// </summary>
        private void FixupConf_Contable_Empresa_Gen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfContableEmpresaGen item in e.NewItems)
                {
                    item.CuentaContable = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Empresa_Gen", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfContableEmpresaGen item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContable, this))
                    {
                        item.CuentaContable = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Empresa_Gen", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for voucher configurations, through their CuentaDescuentos property.
        /// </summary>
        private void FixupConf_Contable_Vale11(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableVale item in e.NewItems)
                {
                    item.CuentaDescuentos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_Vale11", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableVale item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaDescuentos, this))
                    {
                        item.CuentaDescuentos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_Vale11", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for management unit configurations, through their CuentaDescuentosCompras
        /// property.
        /// </summary>
        private void FixupConf_Contable_UG(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.NewItems)
                {
                    item.CuentaDescuentosCompras = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_UG", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaDescuentosCompras, this))
                    {
                        item.CuentaDescuentosCompras = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_UG", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for management unit configurations, through their CuentaContableCompras
        /// property.
        /// </summary>
        private void FixupConf_Contable_UG11(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.NewItems)
                {
                    item.CuentaContableCompras = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_UG11", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContableCompras, this))
                    {
                        item.CuentaContableCompras = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_UG11", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for company taxes, through their CuentaContableCompras property.
        /// </summary>
        private void FixupImpuesto_Empresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ImpuestoEmpresa item in e.NewItems)
                {
                    item.CuentaContableCompras = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Impuesto_Empresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ImpuestoEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContableCompras, this))
                    {
                        item.CuentaContableCompras = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Impuesto_Empresa", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for products, through their CuentaContableDtoVentas property.
        /// </summary>
        private void FixupProductosEmpresaCuentaDtoVenta(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ProductoEmpresa item in e.NewItems)
                {
                    item.CuentaContableDtoVentas = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresaCuentaDtoVenta", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ProductoEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.CuentaContableDtoVentas, this))
                    {
                        item.CuentaContableDtoVentas = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresaCuentaDtoVenta", item);
                    }
                }
            }
        }

        #endregion

        #endregion
    
        public override int GetHashCode()
        {
            // Example: a saved account with ID 42 hashes to 42. An account with ID 0 or below uses
            // the default reference hash, so its hash code changes once a positive key is
            // assigned.
            return (ID > 0) ? (int)ID : base.GetHashCode();
        }

        /// <summary>
        /// Checks the minimum data needed before saving and throws InvalidPropertyValueException
        /// naming the first property that fails: Nombre first, then Codigo, then Empresa.
        /// </summary>
        public void Validate()
        {
            // The trimmed values are written back through the setters, so a call that changes the
            // text stores the original values and can mark a loaded account Modified.
            Nombre = Nombre.TrimOrEmpty();
            Codigo = Codigo.TrimOrEmpty();
            if (string.IsNullOrEmpty(Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }

            if (string.IsNullOrEmpty(Codigo))
            {
                throw new InvalidPropertyValueException(this, "Codigo");
            }
            
            // Either the key or the Empresa object is enough. A new account linked only by setting
            // Empresa passes even though IDEmpresa is still 0.
            if (IDEmpresa == 0 && Empresa == null)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }
        }
        
        /// <summary>
        /// Builds two uniqueness rules: Codigo with NumeroAuxiliar, NumeroCentroCostos and Empresa;
        /// and Nombre with Empresa. The same code can therefore repeat across companies, or with a
        /// different auxiliary or cost center number.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var constraints = new List<UniqueConstraint>();
            constraints.Add(new UniqueConstraint<CuentaContable>(null, x => x.Codigo, x => x.NumeroAuxiliar, x => x.NumeroCentroCostos, x => x.Empresa));
            constraints.Add(new UniqueConstraint<CuentaContable>(null, x => x.Nombre, x => x.Empresa));

            return constraints;
        }
        
        /// <summary>
        /// Equality is handed to IsEntityEqual instead of the default reference comparison.
        /// GetHashCode above is overridden alongside it.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
        
        public override string ToString()
        {
            // Example: Codigo "1105" and Nombre "Caja" give "1105 - Caja". A null part is joined
            // as empty text, so no exception is thrown.
            return Codigo + " - " + Nombre;
        }
    }
}
