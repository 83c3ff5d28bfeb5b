/*
 * AsuntoCliente is a serializable entity that records its own changes, with scalar fields, foreign
 * keys into eight related entities and a collection of AsuntoClienteEvento children. Each setter
 * sends its change through the lazily created ChangeTracker, which keeps original values and moves
 * the state to Modified. Setting a navigation property runs a fixup method. That method updates
 * the related object's inverse collection, copies its key into the matching foreign-key property
 * and records the old reference. Changing a foreign key in turn drops a loaded navigation that no
 * longer matches. An IsDeserializing flag switches off this mutual fixup while a serialized graph
 * is rebuilt, and turns tracking on when rebuilding ends.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MileLio.Entities;

namespace MileLio.Entities
{
    #region Generated

    /// <summary>
    /// The KnownType list names every related entity type reachable through the navigation
    /// properties. The serializer needs it to resolve those members when it rebuilds the graph.
    /// IsReference = true keeps shared instances and cycles intact, for example a Cliente that
    /// holds this object in its AsuntosCliente collection while this object points back to it.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MileLio.Entities.Area))]
    [KnownType(typeof(MileLio.Entities.TipoAsuntoCliente))]
    [KnownType(typeof(MileLio.Entities.UnidadFisica))]
    [KnownType(typeof(MileLio.Entities.Cliente))]
    [KnownType(typeof(MileLio.Entities.Factura))]
    [KnownType(typeof(MileLio.Entities.SKUEmpresa))]
    [KnownType(typeof(MileLio.Entities.Sucursal))]
    [KnownType(typeof(MileLio.Entities.Usuario))]
    [KnownType(typeof(MileLio.Entities.AsuntoClienteEvento))]
    public class AsuntoCliente : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key, read through the shared entity interfaces and by
        /// GetHashCode. It returns the same field as IDAsuntoCliente, so it always matches that
        /// property.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDAsuntoCliente; }
        }
    
        /// <summary>
        /// The static and instance forms return the same key property name, so callers can find the
        /// key with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDAsuntoCliente"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDAsuntoCliente"; } }
    
        /// <summary>
        /// Both forms report that the key is the single column IDAsuntoCliente and not a composite
        /// key.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        [DataMember]
        public long IDAsuntoCliente
        {
            get { return _iDAsuntoCliente; }
            set
            {
                if (_iDAsuntoCliente != value)
                {
                    // Once tracking is on, the key can only change while the object is Added. A
                    // tracked Unchanged or Modified object with key 10 throws if set to 11. If
                    // tracking is off, or the object is Added, the new value is taken and the
                    // change is notified.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDAsuntoCliente' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDAsuntoCliente = value;
                    OnPropertyChanged("IDAsuntoCliente");
                }
            }
        }
        private long _iDAsuntoCliente;
    
        [DataMember]
        public string Comentarios
        {
            get { return _comentarios; }
            set
            {
                // Every scalar setter follows the same order. It compares with the current value
                // so that reassigning an equal value does nothing. It hands the old value to the
                // tracker before the field is overwritten. Then OnPropertyChanged may mark the
                // object Modified.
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
    
        /// <summary>
        /// The setter is internal, so code outside the assembly changes the state through
        /// EstadoAsuntoCliente, which casts the enum to and from this integer.
        /// </summary>
        [DataMember]
        public int tEstado
        {
            get { return _tEstado; }
            internal set
            {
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
        public Nullable<System.DateTime> Vigencia
        {
            get { return _vigencia; }
            set
            {
                if (_vigencia != value)
                {
                    ChangeTracker.RecordOriginalValue("Vigencia", _vigencia);
                    _vigencia = value;
                    OnPropertyChanged("Vigencia");
                }
            }
        }
        private Nullable<System.DateTime> _vigencia;
    
        [DataMember]
        public Nullable<long> IDUsuarioResponsable
        {
            get { return _iDUsuarioResponsable; }
            set
            {
                if (_iDUsuarioResponsable != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioResponsable", _iDUsuarioResponsable);
                    // A loaded UsuarioResponsable whose key differs from the new value is dropped
                    // so the reference and the key cannot disagree. Example: key 5 with a loaded
                    // user 5, set to 7. The old value 5 is recorded, then UsuarioResponsable is
                    // set to null. Its fixup sets IDUsuarioResponsable to null through this same
                    // setter. Control then returns here and the field is set to 7. The check is
                    // skipped while deserializing so that a graph arriving with both values set
                    // stays as sent.
                    if (!IsDeserializing && UsuarioResponsable != null && UsuarioResponsable.IDUsuario != value)
                    {
                        UsuarioResponsable = null;
                    }
                    _iDUsuarioResponsable = value;
                    OnPropertyChanged("IDUsuarioResponsable");
                }
            }
        }
        private Nullable<long> _iDUsuarioResponsable;
    
        [DataMember]
        public long IDTipoAsuntoCliente
        {
            get { return _iDTipoAsuntoCliente; }
            set
            {
                if (_iDTipoAsuntoCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoAsuntoCliente", _iDTipoAsuntoCliente);
                    // Same mismatch rule as the other foreign keys. FixupTipoAsuntoCliente never
                    // writes to this non-nullable key when the reference becomes null, so clearing
                    // the reference leaves the new value to be assigned unchanged.
                    if (!IsDeserializing && TipoAsuntoCliente != null && TipoAsuntoCliente.IDTipoAsuntoCliente != value)
                    {
                        TipoAsuntoCliente = null;
                    }
                    _iDTipoAsuntoCliente = value;
                    OnPropertyChanged("IDTipoAsuntoCliente");
                }
            }
        }
        private long _iDTipoAsuntoCliente;
    
        [DataMember]
        public long IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    // The reference is cleared only when one is loaded and its IDCliente differs.
                    // Setting the key to the value the loaded Cliente already has keeps that
                    // reference.
                    if (!IsDeserializing && Cliente != null && Cliente.IDCliente != value)
                    {
                        Cliente = null;
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private long _iDCliente;
    
        [DataMember]
        public long IDArea
        {
            get { return _iDArea; }
            set
            {
                if (_iDArea != value)
                {
                    ChangeTracker.RecordOriginalValue("IDArea", _iDArea);
                    // This setter is also called from FixupArea, with Area.IDArea as the value.
                    // Area then already matches, so the condition is false and the new reference
                    // survives.
                    if (!IsDeserializing && Area != null && Area.IDArea != value)
                    {
                        Area = null;
                    }
                    _iDArea = value;
                    OnPropertyChanged("IDArea");
                }
            }
        }
        private long _iDArea;
    
        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // Clearing Sucursal here runs FixupSucursal, which removes this object from
                    // that Sucursal's AsuntosCliente collection before the new key is stored.
                    if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value)
                    {
                        Sucursal = null;
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private long _iDSucursal;
    
        [DataMember]
        public Nullable<long> IDUnidadFisica
        {
            get { return _iDUnidadFisica; }
            set
            {
                if (_iDUnidadFisica != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadFisica", _iDUnidadFisica);
                    // Assigning null when a UnidadFisica is loaded also clears the reference,
                    // because null never equals that entity's key.
                    if (!IsDeserializing && UnidadFisica != null && UnidadFisica.IDUnidadFisica != value)
                    {
                        UnidadFisica = null;
                    }
                    _iDUnidadFisica = value;
                    OnPropertyChanged("IDUnidadFisica");
                }
            }
        }
        private Nullable<long> _iDUnidadFisica;
    
        [DataMember]
        public Nullable<long> IDFactura
        {
            get { return _iDFactura; }
            set
            {
                if (_iDFactura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura);
                    // The matching key on Factura is IDDocumento, not a property named IDFactura.
                    // Both FixupFactura and this check read IDDocumento.
                    if (!IsDeserializing && Factura != null && Factura.IDDocumento != value)
                    {
                        Factura = null;
                    }
                    _iDFactura = value;
                    OnPropertyChanged("IDFactura");
                }
            }
        }
        private Nullable<long> _iDFactura;
    
        [DataMember]
        public Nullable<long> IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // Same pattern as the other nullable foreign keys. Setting the key to null
                    // drops a loaded SKUEmpresa, and its fixup then writes null back through this
                    // setter.
                    if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                    {
                        SKUEmpresa = null;
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private Nullable<long> _iDSKUEmpresa;
    
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            // The audit values UsrCreacion, FechaCreacion, UsrModificacion and FechaModificacion
            // are plain tracked values. Nothing in this class fills them in.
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
                // The generic Dato1 to Dato6 values carry no rules of their own beyond the usual
                // compare, record and notify sequence.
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
                // Arrays are compared by reference here. Assigning a new array with the same bytes
                // still counts as a change, is recorded, and can mark the object Modified.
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
    
        [DataMember]
        public Area Area
        {
            get { return _area; }
            set
            {
                // Reference comparison means that assigning the same instance again does no fixup
                // and raises no event.
                if (!ReferenceEquals(_area, value))
                {
                    Area previousValue = null;
                    // When the tracker reports ManualPropertySet, only the field is stored. No
                    // fixup runs and no notification is sent, so the inverse collection, the
                    // foreign key and the recorded original stay as the caller arranges them.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _area;
                    }
                    _area = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupArea(previousValue);
                        // The object's state is not changed here. A real change shows up through
                        // the foreign key that the fixup copied, whose setter calls
                        // OnPropertyChanged.
                        OnNavigationPropertyChanged("Area");
                    }
                }
            }
        }
        private Area _area;
    
        [DataMember]
        public TipoAsuntoCliente TipoAsuntoCliente
        {
            get { return _tipoAsuntoCliente; }
            set
            {
                // Same sequence as Area. The previous reference is captured first because the
                // fixup needs it to remove this object from the old TipoAsuntoCliente's
                // collection.
                if (!ReferenceEquals(_tipoAsuntoCliente, value))
                {
                    TipoAsuntoCliente previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoAsuntoCliente;
                    }
                    _tipoAsuntoCliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoAsuntoCliente(previousValue);
                        OnNavigationPropertyChanged("TipoAsuntoCliente");
                    }
                }
            }
        }
        private TipoAsuntoCliente _tipoAsuntoCliente;
    
        [DataMember]
        public UnidadFisica UnidadFisica
        {
            get { return _unidadFisica; }
            set
            {
                // UnidadFisica is one of the nullable associations. Setting it to null also clears
                // IDUnidadFisica through FixupUnidadFisica.
                if (!ReferenceEquals(_unidadFisica, value))
                {
                    UnidadFisica previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadFisica;
                    }
                    _unidadFisica = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadFisica(previousValue);
                        OnNavigationPropertyChanged("UnidadFisica");
                    }
                }
            }
        }
        private UnidadFisica _unidadFisica;
    
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                // Cliente is a required association. Setting it to null detaches the reference but
                // leaves IDCliente at its last value.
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
        public Factura Factura
        {
            get { return _factura; }
            set
            {
                // Setting Factura to null clears IDFactura, because the fixup runs with skipKeys
                // left false.
                if (!ReferenceEquals(_factura, value))
                {
                    Factura previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _factura;
                    }
                    _factura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFactura(previousValue);
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        private Factura _factura;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                // Nullable association. Its fixup writes SKUEmpresa.IDSKUEmpresa into the key, or
                // null when the reference is cleared.
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    SKUEmpresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sKUEmpresa;
                    }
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
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                // Required association. Its fixup updates IDSucursal only when a Sucursal is
                // assigned.
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;
    
        [DataMember]
        public Usuario UsuarioResponsable
        {
            get { return _usuarioResponsable; }
            set
            {
                // The related type is Usuario, whose inverse collection is AsuntosCliente. The key
                // copied from it is IDUsuario.
                if (!ReferenceEquals(_usuarioResponsable, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuarioResponsable;
                    }
                    _usuarioResponsable = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioResponsable(previousValue);
                        OnNavigationPropertyChanged("UsuarioResponsable");
                    }
                }
            }
        }
        private Usuario _usuarioResponsable;
    
        [DataMember]
        public TrackableCollection<AsuntoClienteEvento> AsuntosClienteEventos
        {
            // The collection is created on first read and the fixup handler is attached at once.
            // Items added through this getter therefore always get their back reference set.
            get
            {
                if (_asuntosClienteEventos == null)
                {
                    _asuntosClienteEventos = new TrackableCollection<AsuntoClienteEvento>();
                    _asuntosClienteEventos.CollectionChanged += FixupAsuntosClienteEventos;
                }
                return _asuntosClienteEventos;
            }
            set
            {
                if (!ReferenceEquals(_asuntosClienteEventos, value))
                {
                    // Replacing the whole collection is refused while tracking is on and no manual
                    // set is in progress. Items must be added and removed one at a time so that
                    // each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler is moved from the old collection to the new one. Otherwise the
                    // old collection would keep changing this object, and the new one would not
                    // trigger fixup.
                    if (_asuntosClienteEventos != null)
                    {
                        _asuntosClienteEventos.CollectionChanged -= FixupAsuntosClienteEventos;
                    }
                    _asuntosClienteEventos = value;
                    if (_asuntosClienteEventos != null)
                    {
                        _asuntosClienteEventos.CollectionChanged += FixupAsuntosClienteEventos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("AsuntosClienteEventos");
                    }
                }
            }
        }
        private TrackableCollection<AsuntoClienteEvento> _asuntosClienteEventos;

        #endregion

        #region ChangeTracking
        #pragma warning disable 0067
    
        /// <summary>
        /// Added and Deleted states are kept. An added object stays Added after edits, and a
        /// deleted one is not revived to Modified. Any other state becomes Modified before
        /// listeners are notified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// This raises the event without touching the object's state, unlike OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The interface event is implemented explicitly over a private delegate, so listeners
        /// subscribe through INotifyPropertyChanged. Both raise methods check that delegate for
        /// null.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #pragma warning restore 0067
        
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first use. Any setter, including the one the constructor
            // calls, can reach it without setup, and the state-change handler is attached at that
            // moment.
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
                // When a tracker is replaced, the handler is detached from the old one and
                // attached to the new one, so only the current tracker can clear the navigation
                // properties.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On deletion, every reference and the child collection are cleared before the state
            // changes. This removes the object from the related entities' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // This runs on state changes of a principal object. It is internal and subscribed
            // elsewhere, and it only reacts when that principal's new state is Deleted.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// While true, all fixup methods and the foreign-key mismatch checks do nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // The flag is set before any member is read from the stream. Setters that run during
            // deserialization then store values without rewiring the graph.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on only after the whole object has been read, so values set while
            // loading are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each reference is set through its public setter so its fixup runs. For the nullable
        /// associations (UnidadFisica, Factura, SKUEmpresa, UsuarioResponsable) that also clears
        /// the foreign key. The required keys IDArea, IDTipoAsuntoCliente, IDCliente and IDSucursal
        /// keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Area = null;
            TipoAsuntoCliente = null;
            UnidadFisica = null;
            Cliente = null;
            Factura = null;
            SKUEmpresa = null;
            Sucursal = null;
            UsuarioResponsable = null;
            // Clear goes through the collection, so FixupAsuntosClienteEventos receives the
            // resulting CollectionChanged notification.
            AsuntosClienteEventos.Clear();
        }
        #endregion
	
        #region Association Fixup
    
        private void FixupArea(Area previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check guards the removal, so a previous Area that has already dropped
            // this object is left alone.
            if (previousValue != null && previousValue.AsuntosClientes.Contains(this))
            {
                previousValue.AsuntosClientes.Remove(this);
            }
    
            if (Area != null)
            {
                // The add is guarded, so assigning from either side of the association never
                // duplicates this object in Area.AsuntosClientes.
                if (!Area.AsuntosClientes.Contains(this))
                {
                    Area.AsuntosClientes.Add(this);
                }
    
                // This goes through the IDArea setter, which records the old key and marks the
                // object Modified when the value actually changes.
                IDArea = Area.IDArea;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the recorded original, that entry is removed
                // instead of kept. Example: Area A is replaced by B, so A is recorded. Setting A
                // again finds the original equal to A and removes the entry. Any other change
                // records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Area") && ChangeTracker.OriginalValues["Area"] == Area)
                {
                    ChangeTracker.OriginalValues.Remove("Area");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Area", previousValue);
                }
                // A newly attached Area that is not yet being tracked is started, so later edits
                // to it are recorded too.
                if (Area != null && !Area.ChangeTracker.ChangeTrackingEnabled)
                {
                    Area.StartTracking();
                }
            }
        }

        private void FixupTipoAsuntoCliente(TipoAsuntoCliente previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Required association. Unlike the nullable fixups, nothing is written to
            // IDTipoAsuntoCliente when the reference is null.
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (TipoAsuntoCliente != null)
            {
                if (!TipoAsuntoCliente.AsuntosCliente.Contains(this))
                {
                    TipoAsuntoCliente.AsuntosCliente.Add(this);
                }
    
                IDTipoAsuntoCliente = TipoAsuntoCliente.IDTipoAsuntoCliente;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoAsuntoCliente") && ChangeTracker.OriginalValues["TipoAsuntoCliente"] == TipoAsuntoCliente)
                {
                    ChangeTracker.OriginalValues.Remove("TipoAsuntoCliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoAsuntoCliente", previousValue);
                }
                if (TipoAsuntoCliente != null && !TipoAsuntoCliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoAsuntoCliente.StartTracking();
                }
            }
        }

        /// <summary>
        /// When skipKeys is true, clearing the reference keeps IDUnidadFisica. Every call shown
        /// uses the default false.
        /// </summary>
        private void FixupUnidadFisica(UnidadFisica previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (UnidadFisica != null)
            {
                if (!UnidadFisica.AsuntosCliente.Contains(this))
                {
                    UnidadFisica.AsuntosCliente.Add(this);
                }
    
                IDUnidadFisica = UnidadFisica.IDUnidadFisica;
            }
            else if (!skipKeys)
            {
                // With no UnidadFisica, the nullable key is cleared as well, so the key never
                // points at an entity the reference has let go of.
                IDUnidadFisica = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadFisica") && ChangeTracker.OriginalValues["UnidadFisica"] == UnidadFisica)
                {
                    ChangeTracker.OriginalValues.Remove("UnidadFisica");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadFisica", previousValue);
                }
                if (UnidadFisica != null && !UnidadFisica.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadFisica.StartTracking();
                }
            }
        }

        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removal from the old Cliente's collection comes before the add to the new one.
            // Moving from one Cliente to another therefore leaves this object in only one of them.
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.AsuntosCliente.Contains(this))
                {
                    Cliente.AsuntosCliente.Add(this);
                }
    
                // Only an assigned Cliente updates the key. A null Cliente keeps the last
                // IDCliente.
                IDCliente = Cliente.IDCliente;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente") && ChangeTracker.OriginalValues["Cliente"] == Cliente)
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
        /// Follows the nullable pattern, with skipKeys controlling whether a null Factura also
        /// clears IDFactura.
        /// </summary>
        private void FixupFactura(Factura previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (Factura != null)
            {
                if (!Factura.AsuntosCliente.Contains(this))
                {
                    Factura.AsuntosCliente.Add(this);
                }
    
                // The key comes from Factura.IDDocumento. The IDFactura setter then finds it
                // matches the loaded Factura and keeps the reference.
                IDFactura = Factura.IDDocumento;
            }
            else if (!skipKeys)
            {
                IDFactura = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ChangeTracker.OriginalValues["Factura"] == Factura)
                {
                    ChangeTracker.OriginalValues.Remove("Factura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Factura", previousValue);
                }
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled)
                {
                    Factura.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same nullable pattern for SKUEmpresa, with the key taken from SKUEmpresa.IDSKUEmpresa.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.AsuntosCliente.Contains(this))
                {
                    SKUEmpresa.AsuntosCliente.Add(this);
                }
    
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            else if (!skipKeys)
            {
                IDSKUEmpresa = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa)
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
        /// Required association. IDSucursal is written only when a Sucursal is assigned.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.AsuntosCliente.Contains(this))
                {
                    Sucursal.AsuntosCliente.Add(this);
                }
    
                IDSucursal = Sucursal.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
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
        /// Nullable pattern for UsuarioResponsable. With skipKeys false, a null reference writes
        /// null through the IDUsuarioResponsable setter.
        /// </summary>
        private void FixupUsuarioResponsable(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AsuntosCliente.Contains(this))
            {
                previousValue.AsuntosCliente.Remove(this);
            }
    
            if (UsuarioResponsable != null)
            {
                if (!UsuarioResponsable.AsuntosCliente.Contains(this))
                {
                    UsuarioResponsable.AsuntosCliente.Add(this);
                }
    
                // The key is read from IDUsuario. It has a different name from the foreign key but
                // holds the same value.
                IDUsuarioResponsable = UsuarioResponsable.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioResponsable = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioResponsable") && ChangeTracker.OriginalValues["UsuarioResponsable"] == UsuarioResponsable)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioResponsable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioResponsable", previousValue);
                }
                if (UsuarioResponsable != null && !UsuarioResponsable.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioResponsable.StartTracking();
                }
            }
        }

        private void FixupAsuntosClienteEventos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // Don't do fixup when deserializing, since we need to maintain the 'same' object graph.
                return;
            }
    
            // Each added event gets this object as its parent. When tracking is on, the event is
            // also started and the addition is recorded under AsuntosClienteEventos.
            if (e.NewItems != null)
            {
                foreach (AsuntoClienteEvento item in e.NewItems)
                {
                    // Setting the child's AsuntoCliente keeps both sides of the association in
                    // step, whichever collection the item was added through.
                    item.AsuntoCliente = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AsuntosClienteEventos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AsuntoClienteEvento item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. An event already
                    // moved to another AsuntoCliente keeps its new parent.
                    if (ReferenceEquals(item.AsuntoCliente, this))
                    {
                        item.AsuntoCliente = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded only while tracking is on, mirroring the record
                        // made for additions.
                        ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosClienteEventos", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Positive IDs act as their own hash code, for example ID 42 hashes to 42. Without a
        /// positive ID, the object hash is used. The hash of an instance therefore differs before
        /// and after a positive key is set. Cast to int in an unchecked context, IDs above
        /// int.MaxValue wrap around.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)ID;
            return base.GetHashCode();
        }



        /// <summary>
        /// constructor: sets the estado to pendiente
        /// </summary>
        public AsuntoCliente()
        {
            // The assignment goes through the tEstado setter and therefore through the tracker. If
            // Pendiente's numeric value equals the field's default of 0, the comparison finds no
            // change and nothing is recorded.
            EstadoAsuntoCliente = EstadoAsuntoCliente.Pendiente;
        }

        /// <summary>
        /// Gets or sets the Estado property using a shared enum type
        /// The estado is stored as an integer
        /// </summary>
        public EstadoAsuntoCliente EstadoAsuntoCliente
        {
            // No range check is made. Any integer stored in tEstado is returned cast to the enum,
            // even one that matches no named member.
            get { return (EstadoAsuntoCliente)tEstado; }
            set { tEstado = (int)value; }
        }


        /// <summary>
        /// Trims the texts and sets the default area when none is given
        /// </summary>
        public void Validate()
        {
            // Each text field is reassigned through its setter, so a changed result is recorded
            // and can mark the object Modified.
            Descripcion = StringUtils.TrimOrEmpty(Descripcion);
            Comentarios = StringUtils.TrimOrEmpty(Comentarios);

            // Both the key and the reference are checked. A loaded Area whose key has not been
            // copied yet is not overwritten. Because Area is null here, the IDArea setter clears
            // nothing.
            if(IDArea == 0 && Area == null) //area por default
            {
                IDArea = 1;
            }
        }

        /// <summary>
        /// Callers receive null, not an empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    }

    #endregion
}
