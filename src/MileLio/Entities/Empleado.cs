/*
 * Holds the employee's stored state as a self-tracking entity that extends ClienteRetail. Each
 * scalar setter records the old value with the ChangeTracker and raises a property change. The
 * reference setters and the collection CollectionChanged handlers run the Fixup methods, which
 * update the other side of each relation, start tracking on related entities and record additions,
 * removals and original references. The collections are created on first read and hooked to their
 * fixup handlers at that moment. Replacing a whole collection is refused while tracking is on,
 * unless ManualPropertySet is set. GetHashCode, UserId and EsVendedorMayorista are small helpers
 * over the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using MileLio.Commons;
using MileLio.Commons.Utils;

namespace MileLio.Entities {
    #region Entities 
	#region Empleado
	[DataContract(IsReference = true)]
    [KnownType(typeof(TipoEmpleado))]
    [KnownType(typeof(SucursalEmpleadosFijos))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(VendedorMayorista))]
    [KnownType(typeof(Area))]
    [KnownType(typeof(ClienteMayorista))]
    [KnownType(typeof(SucursalEmpleadosVar))]
    [KnownType(typeof(EmpleadoLimitesUG))]
    public partial class Empleado: ClienteRetail, IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
    	#region Member Variables
        /// <summary>
        /// These are backing fields. The public setters compare against them before writing, so
        /// assigning the current value records nothing and raises no event.
        /// </summary>
        private long _numeroEmpleado;
        private bool _empleadoHabilitado;
        private decimal _limiteMesMonto;
        private int _limiteMesUnidades;
        private decimal _montoRestanteMes;
        private double _unidadesRestantesMes;
        private long _iDTipoEmpleado;
        private DateTime? _fechaInicioTrabajo;
        private DateTime? _fechaUltimoCambioPuesto;
        private TipoEmpleado _tipoEmpleado;
        private TrackableCollection<SucursalEmpleadosFijos> _empleadosFijos;
        private Usuario _user;
        private VendedorMayorista _vendedor;
        private TrackableCollection<Area> _areas;
        private TrackableCollection<ClienteMayorista> _clientesMayoristas;
        private TrackableCollection<SucursalEmpleadosVar> _empleadosVar;
        private TrackableCollection<EmpleadoLimitesUG> _eMPLEADO_LIMITES_UG;

        #endregion

        #region Scalar Properties
    
        [DataMember]
        public long NumeroEmpleado
        {
            get { return _numeroEmpleado; }
            // Every scalar setter below works the same way: check for equality, record the old
            // value, assign, then notify.
            set
            {
                if (_numeroEmpleado != value)
                {
                    // The original is recorded before the field is overwritten; reversing these
                    // two steps would record the new value as the original.
                    ChangeTracker.RecordOriginalValue("NumeroEmpleado", _numeroEmpleado);
                    _numeroEmpleado = value;
                    OnPropertyChanged("NumeroEmpleado");
                }
            }
        }

        [DataMember]
        public bool EmpleadoHabilitado
        {
            get { return _empleadoHabilitado; }
            set
            {
                if (_empleadoHabilitado != value)
                {
                    ChangeTracker.RecordOriginalValue("EmpleadoHabilitado", _empleadoHabilitado);
                    _empleadoHabilitado = value;
                    OnPropertyChanged("EmpleadoHabilitado");
                }
            }
        }

        [DataMember]
        public decimal LimiteMesMonto
        {
            get { return _limiteMesMonto; }
            set
            {
                if (_limiteMesMonto != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteMesMonto", _limiteMesMonto);
                    _limiteMesMonto = value;
                    OnPropertyChanged("LimiteMesMonto");
                }
            }
        }

        [DataMember]
        public int LimiteMesUnidades
        {
            get { return _limiteMesUnidades; }
            set
            {
                if (_limiteMesUnidades != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteMesUnidades", _limiteMesUnidades);
                    _limiteMesUnidades = value;
                    OnPropertyChanged("LimiteMesUnidades");
                }
            }
        }

        [DataMember]
        public decimal MontoRestanteMes
        {
            get { return _montoRestanteMes; }
            set
            {
                if (_montoRestanteMes != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoRestanteMes", _montoRestanteMes);
                    _montoRestanteMes = value;
                    OnPropertyChanged("MontoRestanteMes");
                }
            }
        }

        [DataMember]
        public double UnidadesRestantesMes
        {
            get { return _unidadesRestantesMes; }
            set
            {
                if (_unidadesRestantesMes != value)
                {
                    ChangeTracker.RecordOriginalValue("UnidadesRestantesMes", _unidadesRestantesMes);
                    _unidadesRestantesMes = value;
                    OnPropertyChanged("UnidadesRestantesMes");
                }
            }
        }

        [DataMember]
        public long IDTipoEmpleado
        {
            get { return _iDTipoEmpleado; }
            // When the ID changes, a loaded TipoEmpleado that carries a different ID is dropped,
            // so the key and the reference cannot disagree. While deserializing, the reference is
            // left alone.
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                    if (!IsDeserializing)
                    {
                        // For example, if TipoEmpleado has ID 3 and this is set to 5, TipoEmpleado
                        // becomes null, and its setter then removes this employee from the old
                        // type's Empleados. If this is set to 3, the reference is kept.
                        if (TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value)
                        {
                            TipoEmpleado = null;
                        }
                    }
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }

        [DataMember]
        public DateTime? FechaInicioTrabajo
        {
            get { return _fechaInicioTrabajo; }
            set
            {
                if (_fechaInicioTrabajo != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaInicioTrabajo", _fechaInicioTrabajo);
                    _fechaInicioTrabajo = value;
                    OnPropertyChanged("FechaInicioTrabajo");
                }
            }
        }

        [DataMember]
        public DateTime? FechaUltimoCambioPuesto
        {
            get { return _fechaUltimoCambioPuesto; }
            set
            {
                if (_fechaUltimoCambioPuesto != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaUltimoCambioPuesto", _fechaUltimoCambioPuesto);
                    _fechaUltimoCambioPuesto = value;
                    OnPropertyChanged("FechaUltimoCambioPuesto");
                }
            }
        }

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public TipoEmpleado TipoEmpleado
        {
            get 
            { 
                return _tipoEmpleado;
            }
            // When ManualPropertySet is true, only the field is written: previousValue stays null,
            // and no fixup or notification runs.
            set
            {
                if (!ReferenceEquals(_tipoEmpleado, value))
                {
                    TipoEmpleado previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoEmpleado;
                    }
                    _tipoEmpleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs before the notification, so listeners see both sides of
                        // the relation already updated.
                        FixupTipoEmpleado(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleado");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<SucursalEmpleadosFijos> EmpleadosFijos
        {
            // The lazy getter means this property never returns null. ClearNavigationProperties
            // and the fixups rely on that.
            get
            {
                if (_empleadosFijos == null)
                {
                    _empleadosFijos = new TrackableCollection<SucursalEmpleadosFijos>();
                    _empleadosFijos.CollectionChanged += FixupEmpleadosFijos;
                }
                return _empleadosFijos;
            }
            // Replacing the collection moves the CollectionChanged subscription from the old
            // instance to the new one. Items already in the new collection do not pass through
            // FixupEmpleadosFijos, so their Empleado is not set here.
            set
            {
                if (!ReferenceEquals(_empleadosFijos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_empleadosFijos != null)
                    {
                        _empleadosFijos.CollectionChanged -= FixupEmpleadosFijos;
                        // Unlike the other collections, EmpleadosFijos items are hooked to this
                        // entity's ObjectStateChanging through HandleCascadeDelete, so the
                        // handlers have to move along with the items.
                        foreach (var item in _empleadosFijos)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _empleadosFijos = value;
                    if (_empleadosFijos != null)
                    {
                        _empleadosFijos.CollectionChanged += FixupEmpleadosFijos;
                        foreach (var item in _empleadosFijos)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                    { 
                        OnNavigationPropertyChanged("EmpleadosFijos"); 
                    }
                }
            }
        }
    
        [DataMember]
        public Usuario User
        {
            get 
            { 
                return _user;
            }
            set
            {
                if (!ReferenceEquals(_user, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _user;
                    }
                    _user = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUser(previousValue);
                        OnNavigationPropertyChanged("User");
                    }
                }
            }
        }
    
        [DataMember]
        public VendedorMayorista Vendedor
        {
            get 
            { 
                return _vendedor;
            }
            set
            {
                if (!ReferenceEquals(_vendedor, value))
                {
                    VendedorMayorista previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _vendedor;
                    }
                    _vendedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupVendedor(previousValue);
                        OnNavigationPropertyChanged("Vendedor");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<Area> Areas
        {
            get
            {
                if (_areas == null)
                {
                    _areas = new TrackableCollection<Area>();
                    _areas.CollectionChanged += FixupAreas;
                }
                return _areas;
            }
            // This follows the same replacement rules as EmpleadosFijos, but with no
            // cascade-delete handlers to move.
            set
            {
                if (!ReferenceEquals(_areas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_areas != null)
                    {
                        _areas.CollectionChanged -= FixupAreas;
                    }
                    _areas = value;
                    if (_areas != null)
                    {
                        _areas.CollectionChanged += FixupAreas;
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                    { 
                        OnNavigationPropertyChanged("Areas"); 
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<ClienteMayorista> ClientesMayoristas
        {
            get
            {
                if (_clientesMayoristas == null)
                {
                    _clientesMayoristas = new TrackableCollection<ClienteMayorista>();
                    _clientesMayoristas.CollectionChanged += FixupClientesMayoristas;
                }
                return _clientesMayoristas;
            }
            // This follows the same replacement rules as Areas.
            set
            {
                if (!ReferenceEquals(_clientesMayoristas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_clientesMayoristas != null)
                    {
                        _clientesMayoristas.CollectionChanged -= FixupClientesMayoristas;
                    }
                    _clientesMayoristas = value;
                    if (_clientesMayoristas != null)
                    {
                        _clientesMayoristas.CollectionChanged += FixupClientesMayoristas;
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                    { 
                        OnNavigationPropertyChanged("ClientesMayoristas"); 
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<SucursalEmpleadosVar> EmpleadosVar
        {
            get
            {
                if (_empleadosVar == null)
                {
                    _empleadosVar = new TrackableCollection<SucursalEmpleadosVar>();
                    _empleadosVar.CollectionChanged += FixupEmpleadosVar;
                }
                return _empleadosVar;
            }
            // This follows the same replacement rules as Areas.
            set
            {
                if (!ReferenceEquals(_empleadosVar, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_empleadosVar != null)
                    {
                        _empleadosVar.CollectionChanged -= FixupEmpleadosVar;
                    }
                    _empleadosVar = value;
                    if (_empleadosVar != null)
                    {
                        _empleadosVar.CollectionChanged += FixupEmpleadosVar;
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                    { 
                        OnNavigationPropertyChanged("EmpleadosVar"); 
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<EmpleadoLimitesUG> EMPLEADO_LIMITES_UG
        {
            get
            {
                if (_eMPLEADO_LIMITES_UG == null)
                {
                    _eMPLEADO_LIMITES_UG = new TrackableCollection<EmpleadoLimitesUG>();
                    _eMPLEADO_LIMITES_UG.CollectionChanged += FixupEMPLEADO_LIMITES_UG;
                }
                return _eMPLEADO_LIMITES_UG;
            }
            // This follows the same replacement rules as Areas.
            set
            {
                if (!ReferenceEquals(_eMPLEADO_LIMITES_UG, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_eMPLEADO_LIMITES_UG != null)
                    {
                        _eMPLEADO_LIMITES_UG.CollectionChanged -= FixupEMPLEADO_LIMITES_UG;
                    }
                    _eMPLEADO_LIMITES_UG = value;
                    if (_eMPLEADO_LIMITES_UG != null)
                    {
                        _eMPLEADO_LIMITES_UG.CollectionChanged += FixupEMPLEADO_LIMITES_UG;
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                    { 
                        OnNavigationPropertyChanged("EMPLEADO_LIMITES_UG"); 
                    }
                }
            }
        }
        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// References are set to null through their setters, so their fixups detach this employee
        /// from the other side. The collections are read through their getters, which create empty
        /// ones if needed, so Clear is never called on null.
        /// </summary>
        protected override void ClearNavigationProperties()
        {
            base.ClearNavigationProperties();
    
            TipoEmpleado = null;
            EmpleadosFijos.Clear();
            User = null;
            Vendedor = null;
            Areas.Clear();
            ClientesMayoristas.Clear();
            EmpleadosVar.Clear();
            EMPLEADO_LIMITES_UG.Clear();
        }
    
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// This keeps TipoEmpleado.Empleados in step with the reference and copies the ID. If the
        /// reference returns to the recorded original, the original entry is removed; otherwise the
        /// previous reference is passed to RecordOriginalValue. Suppose the original is A and it is
        /// set to B: A is recorded. If it is set back to A, the entry is dropped and the reference
        /// no longer counts as changed.
        /// </summary>
        private void FixupTipoEmpleado(TipoEmpleado previousValue)
        {
            if (IsDeserializing) return;

            // The Contains checks stop the inverse list from gaining a duplicate, or losing an
            // entry that is not there, when fixups run more than once.
            if (previousValue != null && previousValue.Empleados.Contains(this))
            {
                previousValue.Empleados.Remove(this);
            }
    
            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.Empleados.Contains(this))
                {
                    TipoEmpleado.Empleados.Add(this);
                }
                // This goes through the IDTipoEmpleado setter. Because the IDs match, that
                // setter's mismatch check does not clear the reference again.
                IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado")
                    && ChangeTracker.OriginalValues["TipoEmpleado"] == TipoEmpleado)
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                }
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    // A related entity that is not yet tracked starts tracking here, so its own
                    // changes are captured too.
                    TipoEmpleado.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This is a one-to-one link: the previous user's Empleado is cleared only if it still
        /// points to this employee, so a user already moved to another employee keeps that link.
        /// </summary>
        private void FixupUser(Usuario previousValue)
        {
            if (IsDeserializing) return;

            if (previousValue != null && ReferenceEquals(previousValue.Empleado, this))
            {
                previousValue.Empleado = null;
            }
    
            if (User != null)
            {
                User.Empleado = this;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("User")
                    && ChangeTracker.OriginalValues["User"] == User)
                {
                    ChangeTracker.OriginalValues.Remove("User");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("User", previousValue);
                }
                if (User != null && !User.ChangeTracker.ChangeTrackingEnabled)
                {
                    User.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The cascade-delete handler is moved from the previous Vendedor to the new one before the
        /// deserialization check, so it is wired even while deserializing; everything after that
        /// check is skipped during deserialization.
        /// </summary>
        private void FixupVendedor(VendedorMayorista previousValue)
        {
            if (previousValue != null)
            {
                ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
            }

            if (Vendedor != null)
            {
                ChangeTracker.ObjectStateChanging += Vendedor.HandleCascadeDelete;
            }

            if (IsDeserializing) return;

            if (previousValue != null && ReferenceEquals(previousValue.Empleado, this))
            {
                previousValue.Empleado = null;
            }
    
            if (Vendedor != null)
            {
                Vendedor.Empleado = this;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vendedor")
                    && ChangeTracker.OriginalValues["Vendedor"] == Vendedor)
                {
                    ChangeTracker.OriginalValues.Remove("Vendedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Vendedor", previousValue);
                }
                if (Vendedor != null && !Vendedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Vendedor.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Added items get this employee as their Empleado and start tracking, and the addition is
        /// recorded. Removed items are detached only if they still point here, and the removal is
        /// recorded.
        /// </summary>
        private void FixupEmpleadosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;

            if (e.NewItems != null)
            {
                foreach (SucursalEmpleadosFijos item in e.NewItems)
                {
                    item.Empleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosFijos", item);
                    }
                    // The cascade-delete handler is attached whether or not tracking is enabled,
                    // which matches what the EmpleadosFijos setter does.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (SucursalEmpleadosFijos item in e.OldItems)
                {
                    if (ReferenceEquals(item.Empleado, this))
                    {
                        item.Empleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosFijos", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// This is many-to-many: it adds or removes this employee in each area's Empleados, with
        /// Contains guards so that repeated fixups do not add duplicates.
        /// </summary>
        private void FixupAreas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;

            if (e.NewItems != null)
            {
                foreach (Area item in e.NewItems)
                {
                    if (!item.Empleados.Contains(this))
                    {
                        item.Empleados.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Areas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Area item in e.OldItems)
                {
                    if (item.Empleados.Contains(this))
                    {
                        item.Empleados.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Areas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// In this relation the employee is the Vendedor of each ClienteMayorista, so adding a
        /// client sets its Vendedor to this employee.
        /// </summary>
        private void FixupClientesMayoristas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;

            if (e.NewItems != null)
            {
                foreach (ClienteMayorista item in e.NewItems)
                {
                    item.Vendedor = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ClientesMayoristas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ClienteMayorista item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vendedor, this))
                    {
                        item.Vendedor = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ClientesMayoristas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This has the same shape as FixupEmpleadosFijos but attaches no cascade-delete handlers.
        /// </summary>
        private void FixupEmpleadosVar(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;

            if (e.NewItems != null)
            {
                foreach (SucursalEmpleadosVar item in e.NewItems)
                {
                    item.Empleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosVar", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (SucursalEmpleadosVar item in e.OldItems)
                {
                    if (ReferenceEquals(item.Empleado, this))
                    {
                        item.Empleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosVar", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This has the same shape as FixupEmpleadosVar, applied to the EMPLEADO_LIMITES_UG items.
        /// </summary>
        private void FixupEMPLEADO_LIMITES_UG(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;

            if (e.NewItems != null)
            {
                foreach (EmpleadoLimitesUG item in e.NewItems)
                {
                    item.Empleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EMPLEADO_LIMITES_UG", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (EmpleadoLimitesUG item in e.OldItems)
                {
                    if (ReferenceEquals(item.Empleado, this))
                    {
                        item.Empleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EMPLEADO_LIMITES_UG", item);
                    }
                }
            }
        }

        #endregion
        #region Sobrecarga HashCode
        /// <summary>
        /// A saved entity (ID &gt; 0) hashes by its ID cast to int, so ID 42 gives 42. An ID of
        /// 4294967297 keeps only its low 32 bits in the default unchecked context, giving 1. An ID
        /// of 0 or less falls back to the base hash.
        /// </summary>
        public override int GetHashCode() {
            if (ID > 0) {
                return (int)ID;
            } else {
                return base.GetHashCode();
            }
        }
        #endregion

        #region User ID
        /// <summary>
        /// This returns the linked user's NombreUsuario, or an empty string when no User is set,
        /// never null.
        /// </summary>
        public string UserId {
            get { 
                if (User!=null) {
                    return User.NombreUsuario;
                } else {
                    return "";
                }
            }
        }
        #endregion

        #region Vendedor Mayorista
        /// <summary>
        /// This is true exactly when a VendedorMayorista reference is set.
        /// </summary>
        public bool EsVendedorMayorista {
            get {
                return (Vendedor != null);
            }
        }

        /// <summary>
        /// This assigns through the User setter, so FixupUser runs and the user's Empleado is
        /// pointed at this employee.
        /// </summary>
        public void SetUsuario(Usuario user) {
            this.User = user;
        }
        #endregion
    }
	#endregion
    #endregion
}
