/*
 * Keeps an order entity's fields, foreign keys and related entities consistent under change
 * tracking. Each scalar setter does nothing on an equal value; otherwise it records the old value
 * with ChangeTracker and raises OnPropertyChanged. A key setter drops a loaded reference whose ID
 * disagrees with the new key, while a reference setter runs a Fixup method that moves this order
 * between the related entities' inverse collections, copies the related ID into the key, records
 * the original reference and starts tracking the new related entity. Collection properties are
 * created on first read and wired to CollectionChanged handlers that set back-references, record
 * additions and removals, and, for SKUs, subscribe each line to ObjectStateChanging. Every fixup
 * does nothing while IsDeserializing is true, and reference setters skip their fixup while
 * ManualPropertySet is on.
 */
namespace MileLio.Entities
{
    using Commons.Interfaces;
    using Commons.Utils;
    using Commons.Exceptions.Validation;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(Direccion))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(PedidoSKU))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(VendedorMayorista))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(Surtido))]
    [KnownType(typeof(Temporada))]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(Usuario))]
    public partial class Pedido : Documento, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Scalar setters share one rule: assigning an equal value does nothing, so no original
        /// value is recorded and no PropertyChanged is raised. Otherwise the old value is recorded
        /// before the field changes.
        /// </summary>
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                // String != compares text, not instances, so assigning an equal string held in
                // another object is a no-op, while null and an empty string count as different
                // values.
                if (_descripcion != value)
                {
                    // The old value must be recorded before the field is overwritten; swapping
                    // these two statements would hand the tracker the new text as the original.
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    // Raised only after the field holds the new value, so a PropertyChanged
                    // handler that reads Descripcion sees the updated text.
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
        /// <summary>
        /// Only the raw int is a DataMember. The EstadoPedido wrapper in Pedido.Calculados.cs
        /// carries no DataMember attribute, so the state crosses the wire as this number and is
        /// cast back on read.
        /// </summary>
        [DataMember]
        public int tEstado
        {
            get { return _tEstado; }
            // The setter is internal. Code outside the assembly changes the state through the
            // public EstadoPedido wrapper, which casts the enum to int.
            internal set
            {
                // Example: assigning EstadoPedido the state it already holds casts to the same
                // int, so nothing is recorded and no event fires.
                if (_tEstado != value)
                {
                    ChangeTracker.RecordOriginalValue("tEstado", _tEstado);
                    _tEstado = value;
                    OnPropertyChanged("tEstado");
                }
            }
        }
        private int _tEstado;
    
        [DataMember]
        public Nullable<System.DateTime> FechaPedido
        {
            get { return _fechaPedido; }
            set
            {
                // The lifted comparison treats two nulls as equal and a null against any date as a
                // change. Two dates are equal when their ticks match, since DateTime equality
                // ignores Kind.
                if (_fechaPedido != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaPedido", _fechaPedido);
                    _fechaPedido = value;
                    OnPropertyChanged("FechaPedido");
                }
            }
        }
        private Nullable<System.DateTime> _fechaPedido;
    
        [DataMember]
        public long IDSucursalOrigen
        {
            get { return _iDSucursalOrigen; }
            set
            {
                // A plain long comparison. A new order holds 0 here, which Validate in
                // Pedido.Calculados.cs treats as no origin key unless SucursalOrigen is loaded.
                if (_iDSucursalOrigen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalOrigen", _iDSucursalOrigen);
                    // Foreign-key setters drop a loaded navigation whose key disagrees with the
                    // new value, so the key and the reference never point at different rows.
                    // During deserialization the key and reference are filled one at a time, so
                    // the check is skipped then.
                    if (!IsDeserializing)
                    {
                        // Example: SucursalOrigen is loaded with IDSucursal 5 and the key is set
                        // to 7. The IDs differ, so the reference is dropped and the key then
                        // becomes 7.
                        if (SucursalOrigen != null && SucursalOrigen.IDSucursal != value)
                        {
                            // Clearing SucursalOrigen runs FixupSucursalOrigen. That fixup only
                            // detaches this order from the old branch's PedidosOrigen and leaves
                            // the non-nullable key alone.
                            SucursalOrigen = null;
                        }
                    }
                    // FixupSucursalOrigen does not write the key when the reference becomes null,
                    // so the field still holds the old ID at this point and this assignment is
                    // what changes it.
                    _iDSucursalOrigen = value;
                    // Raised even when the reference was dropped above; unless ManualPropertySet
                    // is on, the SucursalOrigen notification from its own setter has already fired
                    // by then.
                    OnPropertyChanged("IDSucursalOrigen");
                }
            }
        }
        private long _iDSucursalOrigen;
    
        [DataMember]
        public Nullable<long> IDSucursalDestino
        {
            get { return _iDSucursalDestino; }
            set
            {
                // Compares long? values: null to 3 or 3 to null counts as a change, null to null
                // does not.
                if (_iDSucursalDestino != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalDestino", _iDSucursalDestino);
                    if (!IsDeserializing)
                    {
                        // IDSucursal is compared with a long?, so assigning null always counts as
                        // a mismatch and drops a loaded SucursalDestino.
                        if (SucursalDestino != null && SucursalDestino.IDSucursal != value)
                        {
                            // Trace: SucursalDestino with IDSucursal 4 is loaded and the key is
                            // set to 9. Clearing the reference runs FixupSucursalDestino, which
                            // re-enters this setter with null; that inner call records 4 again as
                            // the original, stores null and raises PropertyChanged. Control then
                            // returns here, and the assignment below stores 9 with a second event.
                            SucursalDestino = null;
                        }
                    }
                    // This must stay after the navigation clear above. Clearing SucursalDestino
                    // runs its fixup, which writes IDSucursalDestino = null through this same
                    // setter, and this assignment then overwrites that null with the incoming
                    // value.
                    _iDSucursalDestino = value;
                    OnPropertyChanged("IDSucursalDestino");
                }
            }
        }
        private Nullable<long> _iDSucursalDestino;
    
        [DataMember]
        public Nullable<System.DateTime> Fechalimite
        {
            get { return _fechalimite; }
            set
            {
                // Same no-op rule as FechaPedido: null to null is ignored and two dates are
                // compared by ticks.
                if (_fechalimite != value)
                {
                    ChangeTracker.RecordOriginalValue("Fechalimite", _fechalimite);
                    _fechalimite = value;
                    OnPropertyChanged("Fechalimite");
                }
            }
        }
        private Nullable<System.DateTime> _fechalimite;
    
        /// <summary>
        /// Held as a nullable double. The Prioridad wrapper in Pedido.Calculados.cs casts it to and
        /// from the enum.
        /// </summary>
        [DataMember]
        public Nullable<double> tPrioridad
        {
            get { return _tPrioridad; }
            // Internal like the tEstado setter, so outside the assembly the priority changes only
            // through the Prioridad wrapper, which casts the enum to double.
            internal set
            {
                // Compared as double?; the wrapper casts enum values to whole numbers, so
                // assigning the same priority again compares equal and is ignored.
                if (_tPrioridad != value)
                {
                    ChangeTracker.RecordOriginalValue("tPrioridad", _tPrioridad);
                    _tPrioridad = value;
                    OnPropertyChanged("tPrioridad");
                }
            }
        }
        private Nullable<double> _tPrioridad;
    
        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        // Same ordering as the other nullable keys: clearing Cliente nulls
                        // IDCliente through its fixup, and the assignment below restores the new
                        // value.
                        if (Cliente != null && Cliente.IDCliente != value)
                        {
                            // Example: Cliente with IDCliente 12 is loaded and IDCliente is set to
                            // null. 12 differs from null, so Cliente is dropped, FixupCliente
                            // removes this order from that customer's Pedidos, and the key ends as
                            // null.
                            Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private Nullable<long> _iDCliente;
    
        [DataMember]
        public Nullable<long> IDVendedorMayorista
        {
            get { return _iDVendedorMayorista; }
            set
            {
                if (_iDVendedorMayorista != value)
                {
                    ChangeTracker.RecordOriginalValue("IDVendedorMayorista", _iDVendedorMayorista);
                    if (!IsDeserializing)
                    {
                        // Checked against VendedorMayorista.IDVendedorMayorista. Clearing the
                        // reference runs FixupVendedorMayorista, which nulls the key through this
                        // setter before the assignment below stores the incoming value.
                        if (VendedorMayorista != null && VendedorMayorista.IDVendedorMayorista != value)
                        {
                            VendedorMayorista = null;
                        }
                    }
                    _iDVendedorMayorista = value;
                    OnPropertyChanged("IDVendedorMayorista");
                }
            }
        }
        private Nullable<long> _iDVendedorMayorista;
    
        [DataMember]
        public long IDDireccion
        {
            get { return _iDDireccion; }
            set
            {
                if (_iDDireccion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDireccion", _iDDireccion);
                    if (!IsDeserializing)
                    {
                        // Example: Direccion 20 is loaded and IDDireccion is set to 21. The
                        // reference is dropped and the key becomes 21; setting the key back to 20
                        // later does not reload Direccion, since no key setter ever assigns a
                        // reference.
                        if (Direccion != null && Direccion.IDDireccion != value)
                        {
                            // Direccion is cleared on a mismatch, but FixupDireccion never resets
                            // IDDireccion, because that key is a non-nullable long.
                            Direccion = null;
                        }
                    }
                    _iDDireccion = value;
                    OnPropertyChanged("IDDireccion");
                }
            }
        }
        private long _iDDireccion;
    
        [DataMember]
        public Nullable<long> IDProveedor
        {
            get { return _iDProveedor; }
            set
            {
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    if (!IsDeserializing)
                    {
                        // A supplier whose IDProveedor differs from the new key is dropped;
                        // FixupProveedor then removes this order from its Pedidos and nulls
                        // IDProveedor before the assignment below stores the new value.
                        if (Proveedor != null && Proveedor.IDProveedor != value)
                        {
                            Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }
        private Nullable<long> _iDProveedor;
    
        [DataMember]
        public string MailNotificaciones
        {
            get { return _mailNotificaciones; }
            set
            {
                if (_mailNotificaciones != value)
                {
                    ChangeTracker.RecordOriginalValue("MailNotificaciones", _mailNotificaciones);
                    _mailNotificaciones = value;
                    OnPropertyChanged("MailNotificaciones");
                }
            }
        }
        private string _mailNotificaciones;
    
        [DataMember]
        public Nullable<bool> CreadoEnDestino
        {
            get { return _creadoEnDestino; }
            set
            {
                // Three states are distinct: null, true and false. Going from null to false is a
                // change and is recorded.
                if (_creadoEnDestino != value)
                {
                    ChangeTracker.RecordOriginalValue("CreadoEnDestino", _creadoEnDestino);
                    _creadoEnDestino = value;
                    OnPropertyChanged("CreadoEnDestino");
                }
            }
        }
        private Nullable<bool> _creadoEnDestino;
    
        [DataMember]
        public Nullable<long> IDTemporada
        {
            get { return _iDTemporada; }
            set
            {
                if (_iDTemporada != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTemporada", _iDTemporada);
                    if (!IsDeserializing)
                    {
                        if (Temporada != null && Temporada.IDTemporada != value)
                        {
                            // Clearing Temporada runs FixupTemporada, which takes this order out
                            // of Temporada.Pedido and nulls IDTemporada through this setter; the
                            // assignment below then stores the incoming value.
                            Temporada = null;
                        }
                    }
                    _iDTemporada = value;
                    OnPropertyChanged("IDTemporada");
                }
            }
        }
        private Nullable<long> _iDTemporada;
    
        [DataMember]
        public string NroPedidoExterno
        {
            get { return _nroPedidoExterno; }
            set
            {
                if (_nroPedidoExterno != value)
                {
                    ChangeTracker.RecordOriginalValue("NroPedidoExterno", _nroPedidoExterno);
                    _nroPedidoExterno = value;
                    OnPropertyChanged("NroPedidoExterno");
                }
            }
        }
        private string _nroPedidoExterno;

        [DataMember]
        public Nullable<long> IDDepositoOrigen
        {
            get { return _iDDepositoOrigen; }
            set
            {
                if (_iDDepositoOrigen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoOrigen", _iDDepositoOrigen);
                    if (!IsDeserializing)
                    {
                        // Only DepositoOrigen is compared and dropped here. If the same Deposito
                        // is also loaded as DepositoDestino, that reference is left in place.
                        if (DepositoOrigen != null && DepositoOrigen.IDDeposito != value)
                        {
                            DepositoOrigen = null;
                        }
                    }
                    _iDDepositoOrigen = value;
                    OnPropertyChanged("IDDepositoOrigen");
                }
            }
        }
        private Nullable<long> _iDDepositoOrigen;
    
        [DataMember]
        public Nullable<long> IDDepositoDestino
        {
            get { return _iDDepositoDestino; }
            set
            {
                if (_iDDepositoDestino != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoDestino", _iDDepositoDestino);
                    if (!IsDeserializing)
                    {
                        // Mirrors IDDepositoOrigen: a DepositoDestino whose IDDeposito differs is
                        // dropped, and FixupDepositoDestino removes this order from its
                        // PedidosHaciaMi.
                        if (DepositoDestino != null && DepositoDestino.IDDeposito != value)
                        {
                            DepositoDestino = null;
                        }
                    }
                    _iDDepositoDestino = value;
                    OnPropertyChanged("IDDepositoDestino");
                }
            }
        }
        private Nullable<long> _iDDepositoDestino;

        [DataMember]
        public Nullable<long> IDUsuarioPicking
        {
            get { return _iDUsuarioPicking; }
            set
            {
                if (_iDUsuarioPicking != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioPicking", _iDUsuarioPicking);
                    if (!IsDeserializing)
                    {
                        // The user is matched on IDUsuario. Dropping it runs FixupUsuarioPicking,
                        // which removes this order from that user's Pedido collection and nulls
                        // the key before the assignment below.
                        if (UsuarioPicking != null && UsuarioPicking.IDUsuario != value)
                        {
                            UsuarioPicking = null;
                        }
                    }
                    _iDUsuarioPicking = value;
                    OnPropertyChanged("IDUsuarioPicking");
                }
            }
        }
        private Nullable<long> _iDUsuarioPicking;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                // This is a reference comparison. Assigning an equal but distinct instance still
                // counts as a change and runs the fixup.
                if (!ReferenceEquals(_cliente, value))
                {
                    // The old reference is kept so the fixup can take this order out of the
                    // previous customer's Pedidos and record that customer as the original value.
                    var previousValue = _cliente;
                    // The field changes before the fixup runs, because the fixup reads the new
                    // customer through the Cliente getter; in the reverse order it would still see
                    // the old one.
                    _cliente = value;
                    // With ManualPropertySet on, only the field changes. The inverse collection,
                    // the foreign key, the original values and the notification are left to
                    // whoever set the flag.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        // Raised after the fixup, so a handler already sees IDCliente and the
                        // customer's Pedidos updated.
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
        private Cliente _cliente;
    
        [DataMember]
        public Direccion Direccion
        {
            get { return _direccion; }
            set
            {
                if (!ReferenceEquals(_direccion, value))
                {
                    var previousValue = _direccion;
                    _direccion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Example: assigning a Direccion whose IDDireccion is 30 adds this order
                        // to that address's Pedidos and writes 30 through the key setter. That
                        // setter finds the loaded Direccion matching 30, so it keeps the
                        // reference.
                        FixupDireccion(previousValue);
                        OnNavigationPropertyChanged("Direccion");
                    }
                }
            }
        }
        private Direccion _direccion;
    
        [DataMember]
        public TrackableCollection<Factura> Facturas
        {
            get
            {
                // The collection is created on first read and hooked to FixupFacturas immediately,
                // so items added through the getter always get their Pedido set.
                if (_facturas == null)
                {
                    _facturas = new TrackableCollection<Factura>();
                    _facturas.CollectionChanged += FixupFacturas;
                }
                return _facturas;
            }
            set
            {
                if (!ReferenceEquals(_facturas, value))
                {
                    // Add and remove are recorded per item by the CollectionChanged handler, and
                    // replacing the whole collection raises no such event. So replacement is
                    // refused while tracking is on, unless ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        // Example: with tracking on, assigning any other list here throws, even an
                        // empty one. Changes have to go through Add and Remove on the existing
                        // collection, which FixupFacturas records item by item.
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // The handler moves from the old collection to the new one. Items already
                    // inside the new collection raise no CollectionChanged, so their Pedido is not
                    // set by this setter.
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged -= FixupFacturas;
                    }
                    // Null is accepted here; the next read of Facturas then builds a new empty
                    // collection through the getter.
                    _facturas = value;
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged += FixupFacturas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Facturas");
                    }
                }
            }
        }
        private TrackableCollection<Factura> _facturas;
    
        [DataMember]
        public TrackableCollection<PedidoSKU> SKUs
        {
            get
            {
                if (_sKUs == null)
                {
                    // The hooked FixupSKUs also subscribes each added line's HandleCascadeDelete,
                    // so lines added through this getter are never left unsubscribed.
                    _sKUs = new TrackableCollection<PedidoSKU>();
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

                    // Each line's HandleCascadeDelete listens to this order's ObjectStateChanging.
                    // On replacement the old lines are unsubscribed and the new ones subscribed,
                    // matching what FixupSKUs does per add and remove.
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                        // The loop runs over the old collection while _sKUs still points at it;
                        // once the field is replaced, those lines could no longer be reached for
                        // unsubscribing.
                        foreach (var item in _sKUs)
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                        // Lines already in the new collection are subscribed here, but, as with
                        // Facturas, their Pedido back-reference is not set and no addition is
                        // recorded for them.
                        foreach (var item in _sKUs)
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
        private TrackableCollection<PedidoSKU> _sKUs;
    
        [DataMember]
        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    var previousValue = _proveedor;
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupProveedor moves this order between the suppliers' Pedidos and
                        // copies IDProveedor, nulling it when the supplier is cleared.
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }
        private Proveedor _proveedor;
    
        [DataMember]
        public Sucursal SucursalDestino
        {
            get { return _sucursalDestino; }
            set
            {
                if (!ReferenceEquals(_sucursalDestino, value))
                {
                    var previousValue = _sucursalDestino;
                    _sucursalDestino = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Example: assigning a Sucursal with IDSucursal 8 adds this order to its
                        // PedidosDestino and sets IDSucursalDestino to 8. Validate in
                        // Pedido.Calculados.cs later rejects the order if a Cliente reference is
                        // also loaded.
                        FixupSucursalDestino(previousValue);
                        OnNavigationPropertyChanged("SucursalDestino");
                    }
                }
            }
        }
        private Sucursal _sucursalDestino;
    
        [DataMember]
        public Sucursal SucursalOrigen
        {
            get { return _sucursalOrigen; }
            set
            {
                if (!ReferenceEquals(_sucursalOrigen, value))
                {
                    var previousValue = _sucursalOrigen;
                    _sucursalOrigen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // One Sucursal instance may be set as both origin and destination; it then
                        // lists this order in both PedidosOrigen and PedidosDestino, since each
                        // role has its own collection.
                        FixupSucursalOrigen(previousValue);
                        OnNavigationPropertyChanged("SucursalOrigen");
                    }
                }
            }
        }
        private Sucursal _sucursalOrigen;
    
        [DataMember]
        public VendedorMayorista VendedorMayorista
        {
            get { return _vendedorMayorista; }
            set
            {
                if (!ReferenceEquals(_vendedorMayorista, value))
                {
                    var previousValue = _vendedorMayorista;
                    _vendedorMayorista = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupVendedorMayorista keeps VendedorMayorista.Pedidos and
                        // IDVendedorMayorista in step with this reference.
                        FixupVendedorMayorista(previousValue);
                        OnNavigationPropertyChanged("VendedorMayorista");
                    }
                }
            }
        }
        private VendedorMayorista _vendedorMayorista;
    
        [DataMember]
        public TrackableCollection<Remito> Remitos
        {
            get
            {
                if (_remitos == null)
                {
                    _remitos = new TrackableCollection<Remito>();
                    _remitos.CollectionChanged += FixupRemitos;
                }
                return _remitos;
            }
            set
            {
                if (!ReferenceEquals(_remitos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // Only the CollectionChanged handler moves here; unlike SKUs, no per-item
                    // subscription is held for Remitos.
                    if (_remitos != null)
                    {
                        _remitos.CollectionChanged -= FixupRemitos;
                    }
                    // Items already in the new collection keep whatever Pedido they had, since
                    // FixupRemitos runs only on later adds and removes.
                    _remitos = value;
                    if (_remitos != null)
                    {
                        _remitos.CollectionChanged += FixupRemitos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Remitos");
                    }
                }
            }
        }
        private TrackableCollection<Remito> _remitos;
    
        [DataMember]
        public TrackableCollection<Surtido> Surtidos
        {
            get
            {
                if (_surtidos == null)
                {
                    _surtidos = new TrackableCollection<Surtido>();
                    _surtidos.CollectionChanged += FixupSurtidos;
                }
                return _surtidos;
            }
            set
            {
                if (!ReferenceEquals(_surtidos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // Surtidos already inside a replacement collection are not added to their own
                    // Pedidos, since FixupSurtidos runs only on later changes.
                    if (_surtidos != null)
                    {
                        _surtidos.CollectionChanged -= FixupSurtidos;
                    }
                    _surtidos = value;
                    if (_surtidos != null)
                    {
                        _surtidos.CollectionChanged += FixupSurtidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Surtidos");
                    }
                }
            }
        }
        private TrackableCollection<Surtido> _surtidos;
    
        [DataMember]
        public Temporada Temporada
        {
            get { return _temporada; }
            set
            {
                if (!ReferenceEquals(_temporada, value))
                {
                    var previousValue = _temporada;
                    _temporada = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Temporada's inverse collection is named Pedido; FixupTemporada adds this
                        // order there and copies IDTemporada.
                        FixupTemporada(previousValue);
                        OnNavigationPropertyChanged("Temporada");
                    }
                }
            }
        }
        private Temporada _temporada;
    
        [DataMember]
        public Deposito DepositoDestino
        {
            get { return _depositoDestino; }
            set
            {
                if (!ReferenceEquals(_depositoDestino, value))
                {
                    var previousValue = _depositoDestino;
                    _depositoDestino = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupDepositoDestino works on the warehouse's PedidosHaciaMi collection
                        // and copies IDDeposito into IDDepositoDestino.
                        FixupDepositoDestino(previousValue);
                        OnNavigationPropertyChanged("DepositoDestino");
                    }
                }
            }
        }
        private Deposito _depositoDestino;
    
        [DataMember]
        public Deposito DepositoOrigen
        {
            get { return _depositoOrigen; }
            set
            {
                if (!ReferenceEquals(_depositoOrigen, value))
                {
                    var previousValue = _depositoOrigen;
                    _depositoOrigen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupDepositoOrigen works on PedidosDesdeMi, so one Deposito can hold
                        // this order once per role.
                        FixupDepositoOrigen(previousValue);
                        OnNavigationPropertyChanged("DepositoOrigen");
                    }
                }
            }
        }
        private Deposito _depositoOrigen;
    
        [DataMember]
        public Usuario UsuarioPicking
        {
            get { return _usuarioPicking; }
            set
            {
                if (!ReferenceEquals(_usuarioPicking, value))
                {
                    var previousValue = _usuarioPicking;
                    _usuarioPicking = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupUsuarioPicking adds this order to the user's Pedido collection and
                        // copies IDUsuario into IDUsuarioPicking.
                        FixupUsuarioPicking(previousValue);
                        OnNavigationPropertyChanged("UsuarioPicking");
                    }
                }
            }
        }
        private Usuario _usuarioPicking;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// The base part is cleared first. Each assignment and Clear goes through the normal
        /// setters and handlers, so this order is also removed from the inverse collections, and
        /// foreign keys are nulled where the fixup allows it.
        /// </summary>
        protected override void ClearNavigationProperties()
        {
            base.ClearNavigationProperties();
            // Clearing Cliente, Proveedor, SucursalDestino, VendedorMayorista, Temporada, both
            // Depositos and UsuarioPicking also nulls their keys through the fixups, while
            // Direccion and SucursalOrigen keep their keys. A reference that is already null runs
            // no fixup at all, so its key is left as it is.
            Cliente = null;
            Direccion = null;
            // The getter builds the collection if it is still null, so Clear never meets a null
            // field.
            Facturas.Clear();
            SKUs.Clear();
            Proveedor = null;
            SucursalDestino = null;
            SucursalOrigen = null;
            VendedorMayorista = null;
            Remitos.Clear();
            Surtidos.Clear();
            Temporada = null;
            DepositoDestino = null;
            DepositoOrigen = null;
            UsuarioPicking = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends and the key in step. It detaches this order from the old customer's
        /// Pedidos, attaches it to the new one, and copies the customer's key. When Cliente becomes
        /// null, IDCliente is nulled unless skipKeys is true.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            // While deserializing nothing is changed: inverse collections, keys and original
            // values are left exactly as the stream fills them.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep this order from being added twice, or removed when absent,
            // if the inverse side is already in the target state.
            if (previousValue != null && previousValue.Pedidos.Contains(this))
            {
                previousValue.Pedidos.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.Pedidos.Contains(this))
                {
                    Cliente.Pedidos.Add(this);
                }
                // Goes through the key setter; because Cliente already holds the same ID, that
                // setter's mismatch check keeps the reference and only records and stores the key
                // if it changed.
                IDCliente = Cliente.IDCliente;
            }
            else if (!skipKeys)
            {
                // The Cliente setter passes no skipKeys, so clearing Cliente through the property,
                // with fixups active, nulls IDCliente.
                IDCliente = null;
            }

            // If the reference returns to the value recorded as original, the entry is dropped so
            // the property no longer reads as changed. Otherwise the previous reference is
            // recorded. The == on the dictionary value is object identity.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: tracking is on and the order was read with customer A. Setting B makes
                // previousValue A, which is recorded. Setting A again finds the stored entry, if
                // it is A, equal to the current Cliente and deletes it, so only a net change stays
                // on record.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                // A newly attached parent is put under tracking, so later edits to it are also
                // recorded.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// There is no skipKeys parameter here. Clearing Direccion never touches IDDireccion,
        /// because that key cannot be null.
        /// </summary>
        private void FixupDireccion(Direccion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedidos.Contains(this))
            {
                previousValue.Pedidos.Remove(this);
            }
    
            if (Direccion != null)
            {
                if (!Direccion.Pedidos.Contains(this))
                {
                    Direccion.Pedidos.Add(this);
                }
                IDDireccion = Direccion.IDDireccion;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion")
                    && ChangeTracker.OriginalValues["Direccion"] == Direccion)
                {
                    ChangeTracker.OriginalValues.Remove("Direccion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                }
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Direccion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles Proveedor the way FixupCliente handles Cliente: the old and new suppliers'
        /// Pedidos are updated, IDProveedor is copied or, unless skipKeys, nulled, then
        /// original-value bookkeeping runs and the new supplier starts tracking.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedidos.Contains(this))
            {
                previousValue.Pedidos.Remove(this);
            }
    
            if (Proveedor != null)
            {
                if (!Proveedor.Pedidos.Contains(this))
                {
                    Proveedor.Pedidos.Add(this);
                }
                IDProveedor = Proveedor.IDProveedor;
            }
            else if (!skipKeys)
            {
                IDProveedor = null;
            }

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
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Proveedor.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for the destination branch, with IDSucursal copied into
        /// IDSucursalDestino and the key nulled on clear unless skipKeys.
        /// </summary>
        private void FixupSucursalDestino(Sucursal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Sucursal keeps separate inverse collections: PedidosDestino for the destination role
            // and PedidosOrigen for the origin role. Mixing them would list the order under the
            // wrong role.
            if (previousValue != null && previousValue.PedidosDestino.Contains(this))
            {
                previousValue.PedidosDestino.Remove(this);
            }
    
            if (SucursalDestino != null)
            {
                if (!SucursalDestino.PedidosDestino.Contains(this))
                {
                    SucursalDestino.PedidosDestino.Add(this);
                }
                // Example: a Sucursal with IDSucursal 6 sets IDSucursalDestino to 6 through the
                // key setter, which keeps the reference because the IDs match.
                IDSucursalDestino = SucursalDestino.IDSucursal;
            }
            else if (!skipKeys)
            {
                IDSucursalDestino = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalDestino")
                    && ChangeTracker.OriginalValues["SucursalDestino"] == SucursalDestino)
                {
                    ChangeTracker.OriginalValues.Remove("SucursalDestino");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalDestino", previousValue);
                }
                if (SucursalDestino != null && !SucursalDestino.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalDestino.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Like Direccion, clearing SucursalOrigen leaves the non-nullable IDSucursalOrigen
        /// unchanged.
        /// </summary>
        private void FixupSucursalOrigen(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PedidosOrigen.Contains(this))
            {
                previousValue.PedidosOrigen.Remove(this);
            }
    
            if (SucursalOrigen != null)
            {
                if (!SucursalOrigen.PedidosOrigen.Contains(this))
                {
                    SucursalOrigen.PedidosOrigen.Add(this);
                }
                // Copies IDSucursal through the key setter; with the new reference already in
                // place, the setter's mismatch check does not clear it.
                IDSucursalOrigen = SucursalOrigen.IDSucursal;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalOrigen")
                    && ChangeTracker.OriginalValues["SucursalOrigen"] == SucursalOrigen)
                {
                    ChangeTracker.OriginalValues.Remove("SucursalOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalOrigen", previousValue);
                }
                if (SucursalOrigen != null && !SucursalOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalOrigen.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for VendedorMayorista: its Pedidos collection and
        /// IDVendedorMayorista are kept in step, and the key is nulled on clear unless skipKeys.
        /// </summary>
        private void FixupVendedorMayorista(VendedorMayorista previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedidos.Contains(this))
            {
                previousValue.Pedidos.Remove(this);
            }
    
            if (VendedorMayorista != null)
            {
                if (!VendedorMayorista.Pedidos.Contains(this))
                {
                    VendedorMayorista.Pedidos.Add(this);
                }
                IDVendedorMayorista = VendedorMayorista.IDVendedorMayorista;
            }
            else if (!skipKeys)
            {
                IDVendedorMayorista = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("VendedorMayorista")
                    && ChangeTracker.OriginalValues["VendedorMayorista"] == VendedorMayorista)
                {
                    ChangeTracker.OriginalValues.Remove("VendedorMayorista");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("VendedorMayorista", previousValue);
                }
                if (VendedorMayorista != null && !VendedorMayorista.ChangeTracker.ChangeTrackingEnabled)
                {
                    VendedorMayorista.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente, except that Temporada's inverse collection is the one named
        /// Pedido.
        /// </summary>
        private void FixupTemporada(Temporada previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedido.Contains(this))
            {
                previousValue.Pedido.Remove(this);
            }
    
            if (Temporada != null)
            {
                if (!Temporada.Pedido.Contains(this))
                {
                    Temporada.Pedido.Add(this);
                }
                IDTemporada = Temporada.IDTemporada;
            }
            else if (!skipKeys)
            {
                IDTemporada = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Temporada")
                    && ChangeTracker.OriginalValues["Temporada"] == Temporada)
                {
                    ChangeTracker.OriginalValues.Remove("Temporada");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Temporada", previousValue);
                }
                if (Temporada != null && !Temporada.ChangeTracker.ChangeTrackingEnabled)
                {
                    Temporada.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCliente for the destination warehouse, copying IDDeposito into
        /// IDDepositoDestino and nulling it on clear unless skipKeys.
        /// </summary>
        private void FixupDepositoDestino(Deposito previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Deposito has one collection per role: PedidosHaciaMi for the destination warehouse,
            // PedidosDesdeMi for the origin warehouse.
            if (previousValue != null && previousValue.PedidosHaciaMi.Contains(this))
            {
                previousValue.PedidosHaciaMi.Remove(this);
            }
    
            if (DepositoDestino != null)
            {
                if (!DepositoDestino.PedidosHaciaMi.Contains(this))
                {
                    DepositoDestino.PedidosHaciaMi.Add(this);
                }
                IDDepositoDestino = DepositoDestino.IDDeposito;
            }
            else if (!skipKeys)
            {
                IDDepositoDestino = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoDestino")
                    && ChangeTracker.OriginalValues["DepositoDestino"] == DepositoDestino)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoDestino");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoDestino", previousValue);
                }
                if (DepositoDestino != null && !DepositoDestino.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoDestino.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Origin-warehouse counterpart of FixupDepositoDestino, working on PedidosDesdeMi and
        /// IDDepositoOrigen.
        /// </summary>
        private void FixupDepositoOrigen(Deposito previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PedidosDesdeMi.Contains(this))
            {
                previousValue.PedidosDesdeMi.Remove(this);
            }
    
            if (DepositoOrigen != null)
            {
                if (!DepositoOrigen.PedidosDesdeMi.Contains(this))
                {
                    DepositoOrigen.PedidosDesdeMi.Add(this);
                }
                IDDepositoOrigen = DepositoOrigen.IDDeposito;
            }
            else if (!skipKeys)
            {
                IDDepositoOrigen = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoOrigen")
                    && ChangeTracker.OriginalValues["DepositoOrigen"] == DepositoOrigen)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoOrigen", previousValue);
                }
                if (DepositoOrigen != null && !DepositoOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoOrigen.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCliente for the picking user: Usuario.Pedido is the inverse
        /// collection and IDUsuario is copied into IDUsuarioPicking.
        /// </summary>
        private void FixupUsuarioPicking(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Pedido.Contains(this))
            {
                previousValue.Pedido.Remove(this);
            }
    
            if (UsuarioPicking != null)
            {
                if (!UsuarioPicking.Pedido.Contains(this))
                {
                    UsuarioPicking.Pedido.Add(this);
                }
                IDUsuarioPicking = UsuarioPicking.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioPicking = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioPicking")
                    && ChangeTracker.OriginalValues["UsuarioPicking"] == UsuarioPicking)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioPicking");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioPicking", previousValue);
                }
                if (UsuarioPicking != null && !UsuarioPicking.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioPicking.StartTracking();
                }
            }
        }

        /// <summary>
        /// Added invoices are pointed back at this order. With tracking on, they start tracking and
        /// are recorded as additions. Removed invoices are recorded as removals.
        /// </summary>
        private void FixupFacturas(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, items enter the collection without back-references being set or
            // tracking records being written.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    // Assigned for every added invoice, whatever order it pointed to before.
                    item.Pedido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded after StartTracking, so the invoice is already tracking its own
                        // changes when it is logged as an addition.
                        ChangeTracker.RecordAdditionToCollectionProperties("Facturas", item);
                    }
                }
            }
    
            // A Replace event carries both lists, so the new item is linked above and the replaced
            // one unlinked here. A Reset event carries neither list, so it changes nothing in this
            // handler.
            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. The item may
                    // already have been moved to another order, and that link must survive.
                    if (ReferenceEquals(item.Pedido, this))
                    {
                        item.Pedido = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the back-reference was left alone
                        // because it pointed to another order.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Facturas", item);
                    }
                }
            }
        }
    
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PedidoSKU item in e.NewItems)
                {
                    item.Pedido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                    // These lines subscribe and unsubscribe whether or not tracking is enabled. A
                    // line removed without unsubscribing would still react to this order's state
                    // changes.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PedidoSKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.Pedido, this))
                    {
                        item.Pedido = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                    // Event subscription is a delegate add, so a line added twice is subscribed
                    // twice and each removal here takes off one subscription.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupRemitos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Remito item in e.NewItems)
                {
                    // Added Remitos follow the same rules as Facturas: the back-reference is set,
                    // tracking is started and the addition is recorded.
                    item.Pedido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Remitos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Remito item in e.OldItems)
                {
                    if (ReferenceEquals(item.Pedido, this))
                    {
                        item.Pedido = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Remitos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Surtido is many-to-many. Instead of setting a single back-reference, this order is added
        /// to or removed from item.Pedidos.
        /// </summary>
        private void FixupSurtidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Surtido item in e.NewItems)
                {
                    // The Contains check keeps this order from appearing twice in item.Pedidos
                    // when that side was already updated.
                    if (!item.Pedidos.Contains(this))
                    {
                        item.Pedidos.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Surtidos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Surtido item in e.OldItems)
                {
                    // This order is removed from item.Pedidos only if listed there; the removal
                    // from Surtidos is recorded either way.
                    if (item.Pedidos.Contains(this))
                    {
                        item.Pedidos.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Surtidos", item);
                    }
                }
            }
        }

        #endregion
    
    }
}
