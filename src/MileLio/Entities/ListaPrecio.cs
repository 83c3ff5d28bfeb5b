/*
 * Holds one price list as a self-tracking entity, with its scalar columns, its foreign keys and
 * its navigations to related entities. Every scalar setter stores the value only on a real change,
 * records the old value in the shared ObjectChangeTracker, and calls OnPropertyChanged. Setting a
 * reference navigation runs a Fixup method that keeps the inverse collection and the foreign key
 * in step. Lazily created collections route CollectionChanged to handlers that set or clear each
 * item's back-reference and record additions and removals. While IsDeserializing is true these
 * fixups are skipped, and change tracking is switched on once deserialization finishes. The rest
 * adds enum views over int columns, "R,G,B" colour conversion, the ancestor chain, price selection
 * rows and validation.
 */
namespace MileLio.Entities {
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    using MileLio.Commons.Exceptions.Validation;

    /// <summary>
    /// IsReference = true makes the DataContract serializer keep object identity, so the
    /// back-references created by the fixups are written once rather than followed in a loop. Each
    /// KnownType names a type that can appear in this graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CategoriaClienteRetail))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(ListaPrecioBase))]
    [KnownType(typeof(ListaPrecioSucursal))]
    [KnownType(typeof(ListaPrecioUsrsAut))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(Temporada))]
    [KnownType(typeof(ModificacionPrecioSKU))]
    [KnownType(typeof(PrecioSKU))]
    [KnownType(typeof(CategoriaClienteRetailSucursal))]
    [KnownType(typeof(ClienteMayorista))]
    public class ListaPrecio : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity 
    {
        /// <summary>
        /// Backs both ID and IDListaPrecio, so the two always return the same key.
        /// </summary>
        private long _iDListaPrecio;
        private string _nombre;
        private string _descripcion;
        private long _iDEmpresa;
        /// <summary>
        /// These three ints and the nullable one below back the enum properties near the end of the
        /// class. Their setters are internal, so outside callers go through EstadoListaPrecios,
        /// TipoListaPrecios, TipoPreciosLista and TipoRedondeo.
        /// </summary>
        private int _tEstado;
        private int _tTipoLista;
        private int? _tTipoPrecios;
        private int _tTipoRedondeo;

        /// <summary>
        /// Both colours are kept as decimal "R,G,B" text, which MediaColorFuente and
        /// MediaColorFondo convert to and from System.Windows.Media.Color.
        /// </summary>
        private string _colorFuente;
        private string _colorFondo;

        /// <summary>
        /// Nullable because a list may have no base link. FixupListaBase sets it back to null when
        /// ListaBase is cleared, unlike the non-nullable keys below.
        /// </summary>
        private long? _iDListaBase;
        private long _iDMoneda;
        private long _iDTemporada;
        private long _usrCreacion;
        private System.DateTime _fechaCreacion;
        private long? _usrModificacion;
        private System.DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private bool _borrado;
        /// <summary>
        /// Defaults to true here, and the constructor sets it to true again through the property,
        /// which also raises change notification.
        /// </summary>
        private bool _activeForReplication = true;

        /// <summary>
        /// Starts false as a field default. The constructor then sets Activa to true, so new
        /// instances are active.
        /// </summary>
        private bool _activa;

        #region Primitive Properties

        /// <summary>
        /// Read-only alias of the key. GetHashCode uses it to decide between a key-based hash and
        /// the identity hash.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDListaPrecio; }
        }
    
        /// <summary>
        /// Returns the key property's name as text, the same value as the instance IDPropertyName,
        /// but readable without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDListaPrecio"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDListaPrecio"; }
        }

        /// <summary>
        /// States that the key is a single property, IDListaPrecio, and not a composite.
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
        /// The key setter records no original value. A different value is refused with
        /// InvalidOperationException while tracking is on and the state is anything but Added.
        /// Writing the value it already holds is always a no-op.
        /// </summary>
        [DataMember]
        public long IDListaPrecio
        {
            get
            {
                return _iDListaPrecio;
            }
            set
            {
                if (_iDListaPrecio != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDListaPrecio' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    
                    _iDListaPrecio = value;
                    OnPropertyChanged("IDListaPrecio");
                }
            }
        }
        /// <summary>
        /// Every scalar setter follows this pattern. An unchanged value does nothing. Otherwise the
        /// old value goes to the tracker first, then the field changes, then OnPropertyChanged
        /// raises the event and marks the entity Modified unless it is Added or Deleted.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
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

        [DataMember]
        public string Descripcion
        {
            get
            {
                return _descripcion;
            }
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

        /// <summary>
        /// Foreign key for Empresa. If the attached Empresa carries a different IDEmpresa, the
        /// navigation is cleared so the reference and the key cannot disagree. For example, with
        /// Empresa.IDEmpresa 5, setting 7 nulls Empresa, whose fixup removes this list from that
        /// Empresa's Lista_Precio1. IDEmpresa then becomes 7.
        /// </summary>
        [DataMember]
        public long IDEmpresa
        {
            get
            {
                return _iDEmpresa;
            }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // The comparison is skipped while IsDeserializing is true, so a navigation
                    // that arrives in the same payload is not dropped while members are still
                    // being filled in.
                    if (!IsDeserializing)
                    {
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

        /// <summary>
        /// Internal set: outside this assembly the state is changed only through
        /// EstadoListaPrecios, which casts to and from this int.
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

        [DataMember]
        public int tTipoLista
        {
            get { return _tTipoLista; }
            internal set
            {
                if (_tTipoLista != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoLista", _tTipoLista);
                    _tTipoLista = value;
                    OnPropertyChanged("tTipoLista");
                }
            }
        }

        /// <summary>
        /// Nullable in storage, but the TipoPreciosLista getter reads .Value, so it throws
        /// InvalidOperationException while this is null. The constructor sets it to COMUN, so it is
        /// non-null from the start.
        /// </summary>
        [DataMember]
        public int? tTipoPrecios
        {
            get { return _tTipoPrecios; }
            internal set
            {
                if (_tTipoPrecios != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoPrecios", _tTipoPrecios);
                    _tTipoPrecios = value;
                    OnPropertyChanged("tTipoPrecios");
                }
            }
        }

        [DataMember]
        public int tTipoRedondeo
        {
            get { return _tTipoRedondeo; }
            internal set
            {
                if (_tTipoRedondeo != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoRedondeo", _tTipoRedondeo);
                    _tTipoRedondeo = value;
                    OnPropertyChanged("tTipoRedondeo");
                }
            }
        }
        

        /// <summary>
        /// Written by the MediaColorFuente setter as "R,G,B". Assigning text directly must keep
        /// that shape, or the MediaColorFuente getter fails to parse it.
        /// </summary>
        [DataMember]
        public string ColorFuente
        {
            get
            {
                return this._colorFuente;
            }

            set
            {
                if (this._colorFuente != value)
                {
                    this.ChangeTracker.RecordOriginalValue("ColorFuente", this._colorFuente);
                    this._colorFuente = value;
                    this.OnPropertyChanged("ColorFuente");
                }
            }
        }

        [DataMember]
        public string ColorFondo
        {
            get
            {
                return this._colorFondo;
            }

            set
            {
                if (this._colorFondo != value)
                {
                    this.ChangeTracker.RecordOriginalValue("ColorFondo", this._colorFondo);
                    this._colorFondo = value;
                    this.OnPropertyChanged("ColorFondo");
                }
            }
        }
        

        /// <summary>
        /// Clearing a mismatched ListaBase runs FixupListaBase, which writes IDListaBase = null
        /// from inside this setter. Example: with key 3 and ListaBase key 3, setting 8 nulls
        /// ListaBase, the nested call stores null and raises IDListaBase, then this call stores 8.
        /// PropertyChanged therefore fires twice for IDListaBase.
        /// </summary>
        [DataMember]
        public long? IDListaBase
        {
            get { return _iDListaBase; }
            set
            {
                if(_iDListaBase != value)
                {
                    ChangeTracker.RecordOriginalValue("IDListaBase", _iDListaBase);
                    if (!IsDeserializing)
                    {
                        if (ListaBase != null && ListaBase.IDListaPrecioBase != value)
                        {
                            ListaBase = null;
                        }
                    }
                    _iDListaBase = value;
                    OnPropertyChanged("IDListaBase");
                }
            }
        }

        // The list that takes this one's place when it stops being current.
        private long? _iDListaPrecioFutura;
        /// <summary>
        /// Same key-to-navigation rule as IDListaBase. A mismatched ListaPrecioFutura is nulled,
        /// and its fixup briefly writes null here before value is stored.
        /// </summary>
        [DataMember] public long? IDListaPrecioFutura { get { return _iDListaPrecioFutura; } set { if (_iDListaPrecioFutura != value) { ChangeTracker.RecordOriginalValue("IDListaPrecioFutura", _iDListaPrecioFutura); if (!IsDeserializing && ListaPrecioFutura != null && ListaPrecioFutura.IDListaPrecio != value) ListaPrecioFutura = null; _iDListaPrecioFutura = value; OnPropertyChanged("IDListaPrecioFutura"); } } }
        private ListaPrecio _listaPrecioFutura;
        /// <summary>
        /// Self-reference to another ListaPrecio. On a real change, FixupListaPrecioFutura and the
        /// notification run only when ManualPropertySet is false. Its fixup copies the key and
        /// keeps original values, but adds this list to no collection on the other list.
        /// </summary>
        [DataMember] public ListaPrecio ListaPrecioFutura { get { return _listaPrecioFutura; } set { if (!ReferenceEquals(_listaPrecioFutura, value)) { var previousValue = _listaPrecioFutura; _listaPrecioFutura = value; if (!ChangeTracker.ManualPropertySet) { FixupListaPrecioFutura(previousValue); OnNavigationPropertyChanged("ListaPrecioFutura"); } } } }

        /// <summary>
        /// Same pattern as IDEmpresa: a Moneda navigation with another key is cleared, which
        /// removes this list from that Moneda's ListasPrecios before the new key is stored.
        /// </summary>
        [DataMember]
        public long IDMoneda
        {
            get
            {
                return _iDMoneda;
            }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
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

        /// <summary>
        /// Same pattern as IDEmpresa, for Temporada and its ListasPrecios collection.
        /// </summary>
        [DataMember]
        public long IDTemporada
        {
            get
            {
                return _iDTemporada;
            }
            set
            {
                if (_iDTemporada != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTemporada", _iDTemporada);
                    if (!IsDeserializing)
                    {
                        if (Temporada != null && Temporada.IDTemporada != value)
                        {
                            Temporada = null;
                        }
                    }
                    _iDTemporada = value;
                    OnPropertyChanged("IDTemporada");
                }
            }
        }


        /// <summary>
        /// The creation and modification audit columns are plain tracked scalars. Nothing in this
        /// class fills them in.
        /// </summary>
        [DataMember]
        public long UsrCreacion
        {
            get
            {
                return _usrCreacion;
            }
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
            get
            {
                return _fechaCreacion;
            }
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
        public long? UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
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
        public System.DateTime? FechaModificacion
        {
            get
            {
                return _fechaModificacion;
            }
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

        [DataMember]
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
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
        public double? Dato2
        {
            get
            {
                return _dato2;
            }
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
        public double? Dato3
        {
            get
            {
                return _dato3;
            }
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
            get
            {
                return _dato4;
            }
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
            get
            {
                return _dato5;
            }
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
            get
            {
                return _dato6;
            }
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

        /// <summary>
        /// Arrays compare by reference here, so assigning a new array with the same bytes still
        /// counts as a change and is recorded.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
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
    
        [DataMember]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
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

        /// <summary>
        /// Tracked like any scalar. Its true default comes from the field initializer and the
        /// constructor.
        /// </summary>
        [DataMember]
        public bool ActiveForReplication
        {
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }

        [DataMember]
        public bool Activa
        {
            get { return _activa; }
            set
            {
                if (_activa != value)
                {
                    ChangeTracker.RecordOriginalValue("Activa", _activa);
                    _activa = value;
                    OnPropertyChanged("Activa");
                }
            }
        }
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Every collection navigation follows this pattern. The getter creates an empty
        /// TrackableCollection on first read, so reading never yields null. A null assigned through
        /// the setter is replaced by a new empty collection on the next read.
        /// </summary>
        [DataMember]
        public TrackableCollection<CategoriaClienteRetail> CategoriasClientesRetail
        {
            get
            {
                if (_categoriasClientesRetail == null)
                {
                    _categoriasClientesRetail = new TrackableCollection<CategoriaClienteRetail>();
                    _categoriasClientesRetail.CollectionChanged += FixupCategoriasClientesRetail;
                }
                return _categoriasClientesRetail;
            }
            set
            {
                if (!ReferenceEquals(_categoriasClientesRetail, value))
                {
                    // The whole collection instance can be swapped only when tracking is off or
                    // ManualPropertySet is on. Otherwise the setter throws, and callers must add
                    // or remove items instead.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    // The fixup handler moves from the old instance to the new one. Items already
                    // inside the new instance raise no CollectionChanged, so their back-references
                    // are not set by this swap.
                    if (_categoriasClientesRetail != null)
                    {
                        _categoriasClientesRetail.CollectionChanged -= FixupCategoriasClientesRetail;
                    }
                    _categoriasClientesRetail = value;
                    if (_categoriasClientesRetail != null)
                    {
                        _categoriasClientesRetail.CollectionChanged += FixupCategoriasClientesRetail;
                    }
                    // Under ManualPropertySet the swap is silent: no PropertyChanged is raised.
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("CategoriasClientesRetail");
                }
            }
        }
        private TrackableCollection<CategoriaClienteRetail> _categoriasClientesRetail;
    
        /// <summary>
        /// Items here are Empresa rows whose ListaPrecioValuacionSaldos points at this list.
        /// FixupEmpresas sets and clears that reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<Empresa> Empresas
        {
            get
            {
                if (_empresas == null)
                {
                    _empresas = new TrackableCollection<Empresa>();
                    _empresas.CollectionChanged += FixupEmpresas;
                }
                return _empresas;
            }
            set
            {
                if (!ReferenceEquals(_empresas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged -= FixupEmpresas;
                    }
                    _empresas = value;
                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged += FixupEmpresas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Empresas");
                }
            }
        }
        private TrackableCollection<Empresa> _empresas;
    
        /// <summary>
        /// Reference navigation. On a real change the setter stores the new object, then runs
        /// FixupEmpresa with the old one. FixupEmpresa updates both Lista_Precio1 collections and
        /// copies IDEmpresa. OnNavigationPropertyChanged does not change the tracker state.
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
                    // Under ManualPropertySet the previous value is not kept and no fixup runs, so
                    // only the field changes. The inverse collection and IDEmpresa are left as
                    // they were.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _empresa;
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
    
        [DataMember]
        public TrackableCollection<Factura> Facturas
        {
            get
            {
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
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged -= FixupFacturas;
                    }
                    _facturas = value;
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged += FixupFacturas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Facturas");
                }
            }
        }
        private TrackableCollection<Factura> _facturas;
    
        /// <summary>
        /// Links in which this list is the parent. Each ListaPrecioBase added here gets ListaPrecio
        /// = this. ListaBase, by contrast, is this list's own link up to its parent.
        /// </summary>
        [DataMember]
        public TrackableCollection<ListaPrecioBase> ListasHijas
        {
            get
            {
                if (_listasHijas == null)
                {
                    _listasHijas = new TrackableCollection<ListaPrecioBase>();
                    _listasHijas.CollectionChanged += FixupListasHijas;
                }
                return _listasHijas;
            }
            set
            {
                if (!ReferenceEquals(_listasHijas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_listasHijas != null)
                    {
                        _listasHijas.CollectionChanged -= FixupListasHijas;
                    }
                    _listasHijas = value;
                    if (_listasHijas != null)
                    {
                        _listasHijas.CollectionChanged += FixupListasHijas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ListasHijas");
                }
            }
        }
        private TrackableCollection<ListaPrecioBase> _listasHijas;
    
        /// <summary>
        /// This list's link to its parent. SecuenciaPadres climbs through ListaBase.ListaPrecio,
        /// and FixupListaBase keeps ListaBase.ListasPrecioHijas and IDListaBase in step.
        /// </summary>
        [DataMember]
        public ListaPrecioBase ListaBase
        {
            get
            {
                return _listaBase;
            }
            set
            {
                if (!ReferenceEquals(_listaBase, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _listaBase;
                    _listaBase = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupListaBase(previousValue);
                        OnNavigationPropertyChanged("ListaBase");
                    }
                }
            }
        }
        private ListaPrecioBase _listaBase;
    
        /// <summary>
        /// Branch assignments of this list. Precios reads them to mark every price row Vigente or
        /// NoVigente.
        /// </summary>
        [DataMember]
        public TrackableCollection<ListaPrecioSucursal> Sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<ListaPrecioSucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                if (!ReferenceEquals(_sucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Sucursales");
                }
            }
        }
        private TrackableCollection<ListaPrecioSucursal> _sucursales;
    
        /// <summary>
        /// Besides the usual fixup, each item here has its HandleCascadeDelete subscribed to this
        /// list's ChangeTracker.ObjectStateChanging. Its state handler can then react when this
        /// list's state changes.
        /// </summary>
        [DataMember]
        public TrackableCollection<ListaPrecioUsrsAut> UsuariosAutorizacion
        {
            get
            {
                if (_usuariosAutorizacion == null)
                {
                    _usuariosAutorizacion = new TrackableCollection<ListaPrecioUsrsAut>();
                    _usuariosAutorizacion.CollectionChanged += FixupUsuariosAutorizacion;
                }
                return _usuariosAutorizacion;
            }
            set
            {
                if (!ReferenceEquals(_usuariosAutorizacion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_usuariosAutorizacion != null)
                    {
                        _usuariosAutorizacion.CollectionChanged -= FixupUsuariosAutorizacion;
                        // Before the instance is replaced, every old item is unsubscribed from
                        // this tracker so it no longer reacts to this list's state changes.
                        foreach (var item in _usuariosAutorizacion)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _usuariosAutorizacion = value;
                    if (_usuariosAutorizacion != null)
                    {
                        _usuariosAutorizacion.CollectionChanged += FixupUsuariosAutorizacion;
                        // Items already in the new collection are subscribed here, because adding
                        // them earlier raised no CollectionChanged on this list.
                        foreach (var item in _usuariosAutorizacion)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("UsuariosAutorizacion");
                }
            }
        }
        private TrackableCollection<ListaPrecioUsrsAut> _usuariosAutorizacion;
    
        [DataMember]
        public Moneda Moneda
        {
            get
            {
                return _moneda;
            }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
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
        private Moneda _moneda;
    
        [DataMember]
        public Temporada Temporada
        {
            get
            {
                return _temporada;
            }
            set
            {
                if (!ReferenceEquals(_temporada, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _temporada;
                    _temporada = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTemporada(previousValue);
                        OnNavigationPropertyChanged("Temporada");
                    }
                }
            }
        }
        private Temporada _temporada;
    
        [DataMember]
        public TrackableCollection<ModificacionPrecioSKU> ModificacionesPreciosSKU
        {
            get
            {
                if (_modificacionesPreciosSKU == null)
                {
                    _modificacionesPreciosSKU = new TrackableCollection<ModificacionPrecioSKU>();
                    _modificacionesPreciosSKU.CollectionChanged += FixupModificacionesPreciosSKU;
                }
                return _modificacionesPreciosSKU;
            }
            set
            {
                if (!ReferenceEquals(_modificacionesPreciosSKU, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_modificacionesPreciosSKU != null)
                    {
                        _modificacionesPreciosSKU.CollectionChanged -= FixupModificacionesPreciosSKU;
                    }
                    _modificacionesPreciosSKU = value;
                    if (_modificacionesPreciosSKU != null)
                    {
                        _modificacionesPreciosSKU.CollectionChanged += FixupModificacionesPreciosSKU;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ModificacionesPreciosSKU");
                }
            }
        }
        private TrackableCollection<ModificacionPrecioSKU> _modificacionesPreciosSKU;
    
        [DataMember]
        public TrackableCollection<PrecioSKU> PreciosSKUs
        {
            get
            {
                if (_preciosSKUs == null)
                {
                    _preciosSKUs = new TrackableCollection<PrecioSKU>();
                    _preciosSKUs.CollectionChanged += FixupPreciosSKUs;
                }
                return _preciosSKUs;
            }
            set
            {
                if (!ReferenceEquals(_preciosSKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_preciosSKUs != null)
                    {
                        _preciosSKUs.CollectionChanged -= FixupPreciosSKUs;
                    }
                    _preciosSKUs = value;
                    if (_preciosSKUs != null)
                    {
                        _preciosSKUs.CollectionChanged += FixupPreciosSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("PreciosSKUs");
                }
            }
        }
        private TrackableCollection<PrecioSKU> _preciosSKUs;
    
        /// <summary>
        /// Second Empresa collection. Its inverse on Empresa is the collection Lista_Precio2, not a
        /// single reference, so FixupEmpresas1 adds and removes this list there.
        /// </summary>
        [DataMember]
        public TrackableCollection<Empresa> Empresas1
        {
            get
            {
                if (_empresas1 == null)
                {
                    _empresas1 = new TrackableCollection<Empresa>();
                    _empresas1.CollectionChanged += FixupEmpresas1;
                }
                return _empresas1;
            }
            set
            {
                if (!ReferenceEquals(_empresas1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_empresas1 != null)
                    {
                        _empresas1.CollectionChanged -= FixupEmpresas1;
                    }
                    _empresas1 = value;
                    if (_empresas1 != null)
                    {
                        _empresas1.CollectionChanged += FixupEmpresas1;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Empresas1");
                }
            }
        }
        private TrackableCollection<Empresa> _empresas1;
    
        [DataMember]
        public TrackableCollection<CategoriaClienteRetailSucursal> CategoriasClienteRetailSucursales
        {
            get
            {
                if (_categoriasClienteRetailSucursales == null)
                {
                    _categoriasClienteRetailSucursales = new TrackableCollection<CategoriaClienteRetailSucursal>();
                    _categoriasClienteRetailSucursales.CollectionChanged += FixupCategoriasClienteRetailSucursales;
                }
                return _categoriasClienteRetailSucursales;
            }
            set
            {
                if (!ReferenceEquals(_categoriasClienteRetailSucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_categoriasClienteRetailSucursales != null)
                    {
                        _categoriasClienteRetailSucursales.CollectionChanged -= FixupCategoriasClienteRetailSucursales;
                    }
                    _categoriasClienteRetailSucursales = value;
                    if (_categoriasClienteRetailSucursales != null)
                    {
                        _categoriasClienteRetailSucursales.CollectionChanged += FixupCategoriasClienteRetailSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("CategoriasClienteRetailSucursales");
                }
            }
        }
        private TrackableCollection<CategoriaClienteRetailSucursal> _categoriasClienteRetailSucursales;
    
        /// <summary>
        /// The back-reference on ClienteMayorista is the property named ListaPrecios, which
        /// FixupClientesMayoristas sets to this list or null.
        /// </summary>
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
            set
            {
                if (!ReferenceEquals(_clientesMayoristas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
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
                        OnNavigationPropertyChanged("ClientesMayoristas");
                }
            }
        }
        private TrackableCollection<ClienteMayorista> _clientesMayoristas;
    
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar setter. Unchanged or Modified entities become Modified. Added
        /// stays Added and Deleted stays Deleted, so editing a new or deleted entity never turns it
        /// into an update.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Navigation changes only notify. Their tracking is done by the Fixup methods through
        /// OriginalValues and the collection records, not by switching state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers attach through an INotifyPropertyChanged
        /// reference. Both notification helpers raise the private event below.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Created lazily with HandleObjectStateChanging attached, so any property access,
        /// including those in the constructor, has a tracker to record into.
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

            // Replacing the tracker moves only HandleObjectStateChanging. HandleCascadeDelete
            // subscriptions added for UsuariosAutorizacion stay on the tracker that was current
            // when they were added.
            set
            {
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
    
        /// <summary>
        /// When a move to Deleted is announced, every navigation is cleared. The references are
        /// nulled through their setters, so their fixups detach this list from the other side.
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
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. All Fixup methods return
        /// at once while it is set, and the key setters skip their mismatch checks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The DataContract serializer calls this before any member is read, so every setter it
        /// calls afterwards sees IsDeserializing = true.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Called after all members are read. Clearing the flag comes first, and then tracking is
        /// switched on, so later edits are recorded. Back-references skipped during deserialization
        /// are not rebuilt here.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Called from HandleObjectStateChanging when a move to Deleted is announced. The
        /// references are set to null through their setters, so FixupEmpresa, FixupListaBase,
        /// FixupMoneda, FixupTemporada and FixupListaPrecioFutura run for each.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CategoriasClientesRetail.Clear();
            Empresas.Clear();
            Empresa = null;
            Facturas.Clear();
            ListasHijas.Clear();
            ListaBase = null;
            Sucursales.Clear();
            // Items taken out of UsuariosAutorizacion pass through FixupUsuariosAutorizacion. With
            // tracking on, that handler marks each one deleted unless it is still Added.
            UsuariosAutorizacion.Clear();
            Moneda = null;
            Temporada = null;
            ModificacionesPreciosSKU.Clear();
            PreciosSKUs.Clear();
            Empresas1.Clear();
            CategoriasClienteRetailSucursales.Clear();
            ClientesMayoristas.Clear();
            ListaPrecioFutura = null;
        }
    
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the Empresa link consistent in both directions. It removes this list from the old
        /// Empresa's Lista_Precio1, adds it to the new one's if absent, and copies the key. A null
        /// Empresa leaves IDEmpresa unchanged, because that key is not nullable.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guards keep this list from appearing twice in Lista_Precio1 when the
            // fixup runs more than once for the same link.
            if (previousValue != null && previousValue.Lista_Precio1.Contains(this))
            {
                previousValue.Lista_Precio1.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.Lista_Precio1.Contains(this))
                {
                    Empresa.Lista_Precio1.Add(this);
                }
                // Copying the key goes through the IDEmpresa setter. Its mismatch check finds
                // matching keys and so does not clear Empresa again.
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting a reference back to its recorded original drops the record instead of
                // storing a new one. Example: Empresa A is changed to B, and A is recorded. When
                // it is changed back to A, the stored A equals the current Empresa, so the entry
                // is removed.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached related entity starts tracking too, so changes made to it
                // through this graph are recorded.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps only IDListaPrecioFutura and the original values in step. No inverse collection
        /// exists for this link. Clearing the reference also clears the key, unless
        /// ManualPropertySet is on.
        /// </summary>
        private void FixupListaPrecioFutura(ListaPrecio previousValue)
        {
            if (IsDeserializing) return;
            if (ListaPrecioFutura != null) { IDListaPrecioFutura = ListaPrecioFutura.IDListaPrecio; }
            else if (!ChangeTracker.ManualPropertySet) IDListaPrecioFutura = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Uses ReferenceEquals to detect a return to the recorded original. In that case
                // the entry is removed rather than a new one being recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecioFutura") && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecioFutura"], ListaPrecioFutura)) ChangeTracker.OriginalValues.Remove("ListaPrecioFutura");
                else ChangeTracker.RecordOriginalValue("ListaPrecioFutura", previousValue);
                if (ListaPrecioFutura != null && !ListaPrecioFutura.ChangeTracker.ChangeTrackingEnabled) ListaPrecioFutura.StartTracking();
            }
        }

        /// <summary>
        /// Like FixupEmpresa, but for ListaBase.ListasPrecioHijas. With skipKeys true, clearing
        /// ListaBase leaves IDListaBase untouched. Every call shown here passes the default false.
        /// </summary>
        private void FixupListaBase(ListaPrecioBase previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ListasPrecioHijas.Contains(this))
            {
                previousValue.ListasPrecioHijas.Remove(this);
            }
    
            if (ListaBase != null)
            {
                if (!ListaBase.ListasPrecioHijas.Contains(this))
                {
                    ListaBase.ListasPrecioHijas.Add(this);
                }
                IDListaBase = ListaBase.IDListaPrecioBase;
            }
            else if (!skipKeys)
            {
                // IDListaBase is nullable, so dropping the base link also drops the key. The
                // IDEmpresa, IDMoneda and IDTemporada keys keep their value instead.
                IDListaBase = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaBase")
                    && (ChangeTracker.OriginalValues["ListaBase"] == ListaBase))
                {
                    ChangeTracker.OriginalValues.Remove("ListaBase");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ListaBase", previousValue);
                }
                if (ListaBase != null && !ListaBase.ChangeTracker.ChangeTrackingEnabled)
                {
                    ListaBase.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupEmpresa, using Moneda.ListasPrecios as the inverse collection and
        /// IDMoneda as the key.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ListasPrecios.Contains(this))
            {
                previousValue.ListasPrecios.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.ListasPrecios.Contains(this))
                {
                    Moneda.ListasPrecios.Add(this);
                }
                IDMoneda = Moneda.IDMoneda;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && (ChangeTracker.OriginalValues["Moneda"] == Moneda))
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupEmpresa, using Temporada.ListasPrecios as the inverse collection and
        /// IDTemporada as the key.
        /// </summary>
        private void FixupTemporada(Temporada previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ListasPrecios.Contains(this))
            {
                previousValue.ListasPrecios.Remove(this);
            }
    
            if (Temporada != null)
            {
                if (!Temporada.ListasPrecios.Contains(this))
                {
                    Temporada.ListasPrecios.Add(this);
                }
                IDTemporada = Temporada.IDTemporada;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Temporada")
                    && (ChangeTracker.OriginalValues["Temporada"] == Temporada))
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
        /// Every collection fixup below follows this pattern. Each added item gets its
        /// back-reference set to this list, and with tracking on it starts tracking and the
        /// addition is recorded. Each removed item is detached and, with tracking on, the removal
        /// is recorded.
        /// </summary>
        private void FixupCategoriasClientesRetail(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CategoriaClienteRetail item in e.NewItems)
                {
                    // The item's own ListaPrecio setter handles its side of the link. This line
                    // only makes sure the item points here.
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("CategoriasClientesRetail", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CategoriaClienteRetail item in e.OldItems)
                {
                    // An item whose reference already points at another list is left alone, for
                    // example when the removal came from reassigning it. Nulling it would undo the
                    // move.
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CategoriasClientesRetail", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern, except the back-reference on Empresa is ListaPrecioValuacionSaldos.
        /// </summary>
        private void FixupEmpresas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Empresa item in e.NewItems)
                {
                    item.ListaPrecioValuacionSaldos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("Empresas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Empresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecioValuacionSaldos, this))
                    {
                        item.ListaPrecioValuacionSaldos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Empresas", item);
                    }
                }
            }
        }
    
        private void FixupFacturas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("Facturas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Facturas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern: ListaPrecioBase rows added here become links whose parent list is this
        /// one.
        /// </summary>
        private void FixupListasHijas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ListaPrecioBase item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("ListasHijas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ListaPrecioBase item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ListasHijas", item);
                    }
                }
            }
        }
    
        private void FixupSucursales(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ListaPrecioSucursal item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ListaPrecioSucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Adds two rules to the common pattern: each added item joins this tracker's
        /// ObjectStateChanging, and a removed item is marked deleted.
        /// </summary>
        private void FixupUsuariosAutorizacion(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ListaPrecioUsrsAut item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("UsuariosAutorizacion", item);
                    }
                    // Subscribed whether or not tracking is on, so cascade handling does not
                    // depend on the tracking flag.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ListaPrecioUsrsAut item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("UsuariosAutorizacion", item);
                        // With tracking on, an item removed from this list is marked deleted. An
                        // Added item was never saved and is just dropped.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribed in every case, so a removed item no longer reacts to this
                    // list's state changes.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupModificacionesPreciosSKU(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ModificacionPrecioSKU item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("ModificacionesPreciosSKU", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ModificacionPrecioSKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ModificacionesPreciosSKU", item);
                    }
                }
            }
        }
    
        private void FixupPreciosSKUs(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PrecioSKU item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("PreciosSKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PrecioSKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PreciosSKUs", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Both ends are collections. This handler adds or removes this list in the item's
        /// Lista_Precio2 instead of setting a single reference.
        /// </summary>
        private void FixupEmpresas1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Empresa item in e.NewItems)
                {
                    // The Contains checks prevent a second entry when Lista_Precio2 already holds
                    // this list. They also stop a failed removal when it does not.
                    if (!item.Lista_Precio2.Contains(this))
                    {
                        item.Lista_Precio2.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("Empresas1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Empresa item in e.OldItems)
                {
                    if (item.Lista_Precio2.Contains(this))
                    {
                        item.Lista_Precio2.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Empresas1", item);
                    }
                }
            }
        }
    
        private void FixupCategoriasClienteRetailSucursales(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CategoriaClienteRetailSucursal item in e.NewItems)
                {
                    item.ListaPrecio = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
    
                        ChangeTracker.RecordAdditionToCollectionProperties("CategoriasClienteRetailSucursales", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CategoriaClienteRetailSucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.ListaPrecio, this))
                    {
                        item.ListaPrecio = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CategoriasClienteRetailSucursales", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern, except the back-reference on ClienteMayorista is named ListaPrecios.
        /// </summary>
        private void FixupClientesMayoristas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ClienteMayorista item in e.NewItems)
                {
                    item.ListaPrecios = this;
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
                    if (ReferenceEquals(item.ListaPrecios, this))
                    {
                        item.ListaPrecios = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ClientesMayoristas", item);
                    }
                }
            }
        }    

        #endregion

        /// <summary>
        /// Saved entities hash by key, and unsaved ones (ID 0 or negative) by object identity. Key
        /// 42 hashes to 42. Key 5000000000 is truncated by the cast to its low 32 bits, 705032704.
        /// The hash changes when a key is assigned, so an entity added to a hash set before saving
        /// cannot be found there afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }
        
        #region Enums

        /// <summary>
        /// Plain casts in both directions: any stored int is returned as this enum type, defined
        /// member or not. Writes go through the internal tEstado setter and its change tracking.
        /// </summary>
        public EstadoListaPrecios EstadoListaPrecios
        {
            get { return (EstadoListaPrecios)tEstado; }
            set { tEstado = (int) value; }
        }

        public TipoListaPrecios TipoListaPrecios
        {
            get { return (TipoListaPrecios)tTipoLista; }
            set { tTipoLista =(int) value; }
        }

        public TipoPreciosLista TipoPreciosLista
        {
            // Throws InvalidOperationException if tTipoPrecios is null. Validate reads this
            // property, so such an entity fails validation with that exception rather than with
            // InvalidPropertyValueException.
            get { return (TipoPreciosLista)tTipoPrecios.Value; }
            set { tTipoPrecios = (int) value; }
        }

        public TipoRedondeo TipoRedondeo
        {
            get { return (TipoRedondeo)tTipoRedondeo; }
            set { tTipoRedondeo = (int) value; }
        }
        #endregion

        /// <summary>
        /// Defaults are assigned through the properties, so each one runs the tracked setter. This
        /// first access also creates the ChangeTracker.
        /// </summary>
        public ListaPrecio()
        {
            EstadoListaPrecios = EstadoListaPrecios.Abierta;
            TipoListaPrecios = TipoListaPrecios.PUBLICO;
            TipoPreciosLista = TipoPreciosLista.COMUN;
            TipoRedondeo = TipoRedondeo.NINGUNO;
            // Through the colour setters this stores ColorFondo = "255,255,255" and ColorFuente =
            // "0,0,0".
            MediaColorFondo = System.Windows.Media.Colors.White;
            MediaColorFuente = System.Windows.Media.Colors.Black;

            ActiveForReplication = true;
            Activa = true;
        }
        

        /// <summary>
        /// The list's SKU prices (PreciosSKUs) as selection rows. A list price holds for every branch (no IDSucursal); it is
        /// in force while the list is assigned to a branch in force, or has no branch assignment yet, and not in force
        /// otherwise (a future list).
        /// </summary>
        public IEnumerable<PrecioSKUSelectionData> Precios
        {
            get
            {
                // Worked cases: with no branch assignment every row is Vigente. With two
                // assignments where neither is Vigente, every row is NoVigente. The state is fixed
                // when the getter is called, while the Select below runs later.
                var estado = !Sucursales.Any() || Sucursales.Any(x => x.Vigente) ? ConfiguracionEstadoPrecio.Vigente : ConfiguracionEstadoPrecio.NoVigente;
                // The Select is deferred, so each enumeration builds new row objects from
                // PreciosSKUs as it stands then. OriginalPrecio and OriginalPorcentaje start equal
                // to Precio and Porcentaje.
                return PreciosSKUs.Select(p => new PrecioSKUSelectionData
                {
                    ID = p.IDPrecioSKU, IDListaPrecio = IDListaPrecio, IDSKUEmpresa = p.IDSKUEmpresa, Precio = p.Precio, OriginalPrecio = p.Precio,
                    Porcentaje = p.Porcentaje, OriginalPorcentaje = p.Porcentaje, Estado = estado
                });
            }
        }

        // Listas de precios de todos los ancestros
        public List<ListaPrecio> SecuenciaPadres
        {
            // Builds the chain starting with this list and moving towards the root. Example: if
            // C's base link points to list B, and B's points to A, which has none, the result is
            // [C, B, A].
            get 
            {
                List<ListaPrecio> lpPadres = new List<ListaPrecio>();
                
                ListaPrecio Lista = this;

                // The loop ends only when a ListaBase or its ListaPrecio is null, so the parent
                // links must not form a cycle.
                while (Lista != null)
                {
                    lpPadres.Add(Lista);
                    if (Lista.ListaBase != null)
                        Lista = Lista.ListaBase.ListaPrecio;
                    else
                        Lista = null;
                }

                return lpPadres;
            }
        }

        /// <summary>
        /// Equality is delegated to the ISTEntity implementation, reached through an interface
        /// cast. GetHashCode above is based on ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return ((ISTEntity)this).IsEntityEqual(o);
        }

        /// <summary>
        /// Shows the name, and returns null if Nombre has not been set.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// The first rule broken throws InvalidPropertyValueException naming the property. The
        /// order is: Nombre empty, Nombre longer than 300, Moneda, Empresa, Temporada, then
        /// ListaBase for percentage lists.
        /// </summary>
        void ISTEntity.Validate()
        {
            // Normalising goes through the tracked setters, so trimming a name that had spaces
            // around it counts as a change before any check runs.
            Nombre = Nombre.TrimOrEmpty();
            Descripcion = Descripcion.TrimOrEmpty();

            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
            // The limit applies after trimming, so a 302-character name made of 300 characters
            // with one space at each end passes.
            if(Nombre.Length > 300)
                throw new InvalidPropertyValueException(this, "Nombre", Nombre.Length, 300);
            
            // Each reference passes with either a nonzero key or an attached object, so a related
            // entity not yet saved (key 0) is accepted through its navigation.
            if(IDMoneda == 0 && Moneda == null)
                throw new InvalidPropertyValueException(this, "Moneda");
            if (IDEmpresa == 0 && Empresa == null)
                throw new InvalidPropertyValueException(this, "Empresa");
            if(IDTemporada == 0 && Temporada == null)
                throw new InvalidPropertyValueException(this, "Temporada");
            
            // Percentage lists need the ListaBase object itself. An IDListaBase value without the
            // navigation loaded still fails.
            if(TipoPreciosLista == TipoPreciosLista.PORCENTAJE && ListaBase == null)
                throw new InvalidPropertyValueException(this, "ListaBase");
        }

        /// <summary>
        /// Returns null rather than an empty list: this entity declares no unique key constraints.
        /// </summary>
        List <UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Converts the stored "R,G,B" text. When ColorFondo is null it returns black rather than
        /// the white the constructor stores.
        /// </summary>
        public System.Windows.Media.Color MediaColorFondo 
        {
            get
            {
                if (ColorFondo == null)
                    return System.Windows.Media.Color.FromRgb(0, 0, 0);

                // Empty entries are dropped, and the first three parts are parsed as bytes, so
                // "255,128,0" gives (255,128,0). Fewer than three parts throws
                // IndexOutOfRangeException, a part above 255 throws OverflowException, and
                // non-numeric text throws FormatException.
                string[] col = ColorFondo.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
                return System.Windows.Media.Color.FromRgb(Convert.ToByte(col[0]), Convert.ToByte(col[1]), Convert.ToByte(col[2]));
            }
            set
            {
                // Only R, G and B are kept. A translucent colour therefore reads back opaque,
                // since FromRgb sets alpha to 255. MediaColorFondo is raised on every set, even
                // when the text did not change.
                ColorFondo = value.R.ToString() + "," + value.G.ToString() + "," + value.B.ToString();
                OnPropertyChanged("MediaColorFondo");
            }
        }

        /// <summary>
        /// Same conversion as MediaColorFondo, over ColorFuente. A null value also reads back as
        /// black.
        /// </summary>
        public System.Windows.Media.Color MediaColorFuente
        {
            get
            {
                if (ColorFuente == null)
                    return System.Windows.Media.Color.FromRgb(0, 0, 0);

                string[] col = ColorFuente.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                return System.Windows.Media.Color.FromRgb(Convert.ToByte(col[0]), Convert.ToByte(col[1]), Convert.ToByte(col[2]));
            }
            set
            {
                ColorFuente = value.R.ToString() + "," + value.G.ToString() + "," + value.B.ToString();
                OnPropertyChanged("MediaColorFuente");
            }
        }
    }
}
