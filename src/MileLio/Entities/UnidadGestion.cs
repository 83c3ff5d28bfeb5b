/*
 * Holds one management unit as a serializable, self-tracking entity. Scalar setters pass the old
 * value to the ObjectChangeTracker and mark the entity Modified. Navigation setters and collection
 * CollectionChanged handlers keep both ends of each association, and the matching foreign-key
 * value, in step. Units form a tree through UnidadGestionPadre and SubUnidadesGestion, and several
 * members walk it: inherited structure lists climb to the root, EsHijaOIgual follows the parent
 * chain, and the SKU-filter methods push visibility flags down to the children. While
 * deserialization runs, IsDeserializing stops all rewiring, and when it ends change tracking is
 * switched on; Validate trims and checks fields before saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the DataContract serializer write each object once and refer back to
    /// it later. The graph below needs this, because every related entity, and every child in
    /// SubUnidadesGestion, points back at this unit. The KnownType list names the types that can
    /// appear in the navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ConfiguracionCodBarras))]
    [KnownType(typeof(EstructuraUnidadGestion))]
    [KnownType(typeof(Inventario))]
    [KnownType(typeof(PermisoSeguridad))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(TipoProducto))]
    [KnownType(typeof(Unidad))]
    [KnownType(typeof(UnidadGestion))]
    [KnownType(typeof(ConfiguracionContableUnidadGestion))]
    [KnownType(typeof(EmpleadoLimitesUG))]
    [KnownType(typeof(Impuesto))]
    public class UnidadGestion: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// ID and IDUnidadGestion read the same field. ID is the read-only form used by
        /// GetHashCode, while the name properties below report IDUnidadGestion as the single key
        /// property.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDUnidadGestion; }
        }
    
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDUnidadGestion"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDUnidadGestion"; }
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
        
        [DataMember]
        public long IDUnidadGestion
        {
            get { return _iDUnidadGestion; }
            set
            {
                // An unchanged value returns early, so no exception and no notification occur for
                // it.
                if (_iDUnidadGestion != value)
                {
                    // The key can change only while tracking is off or the entity is still Added.
                    // Unlike the other scalar setters, no original value is recorded for it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDUnidadGestion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
    
                    _iDUnidadGestion = value;
                    // The key goes through OnPropertyChanged too, which leaves an Added entity
                    // Added while still raising PropertyChanged.
                    OnPropertyChanged("IDUnidadGestion");
                }
            }
        }
        private long _iDUnidadGestion;
    
        [DataMember]
        public int Nivel
        {
            get { return _nivel; }
            set
            {
                // Every scalar setter below follows this shape. It does nothing when the value is
                // unchanged, passes the old value to RecordOriginalValue under the property name
                // before overwriting, then calls OnPropertyChanged, which marks the entity
                // Modified unless it is Added or Deleted. Assigning the same value again therefore
                // neither records nor notifies.
                if (_nivel != value)
                {
                    ChangeTracker.RecordOriginalValue("Nivel", _nivel);
                    _nivel = value;
                    OnPropertyChanged("Nivel");
                }
            }
        }
        private int _nivel;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Strings are compared with != by value, so an equal string built elsewhere is not
                // a change. Validate later rewrites this field through this same setter.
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
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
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
        public bool UsaTalles
        {
            get { return _usaTalles; }
            set
            {
                if (_usaTalles != value)
                {
                    ChangeTracker.RecordOriginalValue("UsaTalles", _usaTalles);
                    _usaTalles = value;
                    OnPropertyChanged("UsaTalles");
                }
            }
        }
        private bool _usaTalles;
    
        [DataMember]
        public bool EsAbstracta
        {
            get { return _esAbstracta; }
            set
            {
                if (_esAbstracta != value)
                {
                    ChangeTracker.RecordOriginalValue("EsAbstracta", _esAbstracta);
                    _esAbstracta = value;
                    OnPropertyChanged("EsAbstracta");
                }
            }
        }
        private bool _esAbstracta;
    
        /// <summary>
        /// The constructor sets this to 2 and Validate rejects anything below 1; LargoMaxTalle and
        /// LargoMaxCalidad share both rules.
        /// </summary>
        [DataMember]
        public int LargoMaxCodProd
        {
            get { return _largoMaxCodProd; }
            set
            {
                if (_largoMaxCodProd != value)
                {
                    ChangeTracker.RecordOriginalValue("LargoMaxCodProd", _largoMaxCodProd);
                    _largoMaxCodProd = value;
                    OnPropertyChanged("LargoMaxCodProd");
                }
            }
        }
        private int _largoMaxCodProd;
    
        [DataMember]
        public int LargoMaxTalle
        {
            get { return _largoMaxTalle; }
            set
            {
                if (_largoMaxTalle != value)
                {
                    ChangeTracker.RecordOriginalValue("LargoMaxTalle", _largoMaxTalle);
                    _largoMaxTalle = value;
                    OnPropertyChanged("LargoMaxTalle");
                }
            }
        }
        private int _largoMaxTalle;
    
        [DataMember]
        public int LargoMaxCalidad
        {
            get { return _largoMaxCalidad; }
            set
            {
                if (_largoMaxCalidad != value)
                {
                    ChangeTracker.RecordOriginalValue("LargoMaxCalidad", _largoMaxCalidad);
                    _largoMaxCalidad = value;
                    OnPropertyChanged("LargoMaxCalidad");
                }
            }
        }
        private int _largoMaxCalidad;
    
        /// <summary>
        /// Unlike the other three lengths, this one is not set by the constructor and not checked
        /// by Validate, so a new unit starts with 0 here.
        /// </summary>
        [DataMember]
        public int LargoMaxCodTemporada
        {
            get { return _largoMaxCodTemporada; }
            set
            {
                if (_largoMaxCodTemporada != value)
                {
                    ChangeTracker.RecordOriginalValue("LargoMaxCodTemporada", _largoMaxCodTemporada);
                    _largoMaxCodTemporada = value;
                    OnPropertyChanged("LargoMaxCodTemporada");
                }
            }
        }
        private int _largoMaxCodTemporada;
    
        [DataMember]
        public Nullable<long> IDUnidadGestionPadre
        {
            get { return _iDUnidadGestionPadre; }
            set
            {
                if (_iDUnidadGestionPadre != value)
                {
                    // The old key is recorded first, before any reconciliation with the loaded
                    // parent reference can change this property again.
                    ChangeTracker.RecordOriginalValue("IDUnidadGestionPadre", _iDUnidadGestionPadre);
                    // During deserialization the reference and the key arrive separately, so no
                    // reconciliation is attempted until IsDeserializing is cleared.
                    if (!IsDeserializing)
                    {
                        // Example: with parent unit 5 loaded and this key set to 7, the reference
                        // no longer matches and is cleared. That runs FixupUnidadGestionPadre,
                        // which removes this unit from unit 5's SubUnidadesGestion and writes null
                        // to this property in a nested call.
                        if (UnidadGestionPadre != null && UnidadGestionPadre.IDUnidadGestion != value)
                        {
                            UnidadGestionPadre = null;
                        }
                    }
                    // The field is written after the reference reset on purpose. Clearing the
                    // parent nulls this key through FixupUnidadGestionPadre, so writing last makes
                    // the requested 7 the final value rather than null.
                    _iDUnidadGestionPadre = value;
                    OnPropertyChanged("IDUnidadGestionPadre");
                }
            }
        }
        private Nullable<long> _iDUnidadGestionPadre;
    
        [DataMember]
        public long IDUnidadMedidaDefault
        {
            get { return _iDUnidadMedidaDefault; }
            set
            {
                if (_iDUnidadMedidaDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadMedidaDefault", _iDUnidadMedidaDefault);
                    // Same reconciliation as the parent key: a loaded Unidad whose IDUnidad
                    // differs is dropped. FixupUnidadMedidaDefault never writes the key when the
                    // reference becomes null, so the new value simply stays.
                    if (!IsDeserializing)
                    {
                        if (UnidadMedidaDefault != null && UnidadMedidaDefault.IDUnidad != value)
                        {
                            UnidadMedidaDefault = null;
                        }
                    }
                    _iDUnidadMedidaDefault = value;
                    OnPropertyChanged("IDUnidadMedidaDefault");
                }
            }
        }
        private long _iDUnidadMedidaDefault;
    
        [DataMember]
        public long IDTipoProductoDefault
        {
            get { return _iDTipoProductoDefault; }
            set
            {
                if (_iDTipoProductoDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoProductoDefault", _iDTipoProductoDefault);
                    // A TipoProductoDefault whose IDTipoProducto differs from the new key is
                    // dropped. As with the unit of measure, the fixup leaves this non-nullable key
                    // alone on null.
                    if (!IsDeserializing)
                    {
                        if (TipoProductoDefault != null && TipoProductoDefault.IDTipoProducto != value)
                        {
                            TipoProductoDefault = null;
                        }
                    }
                    _iDTipoProductoDefault = value;
                    OnPropertyChanged("IDTipoProductoDefault");
                }
            }
        }
        private long _iDTipoProductoDefault;
    
        /// <summary>
        /// UsrCreacion, FechaCreacion, UsrModificacion and FechaModificacion are plain tracked
        /// values; no member of this class assigns them.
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
    
        /// <summary>
        /// The lifted != on Nullable&lt;DateTime&gt; treats two nulls as equal and a null against
        /// any date as a change.
        /// </summary>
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
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 strings. For the doubles, the
        /// lifted != treats two nulls as equal and null against any number as a change.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // byte[] is compared by reference, so assigning a new array with the same bytes
                // still counts as a change and is recorded.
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
        public bool CodigoProducoAutomatico
        {
            get { return _codigoProducoAutomatico; }
            set
            {
                if (_codigoProducoAutomatico != value)
                {
                    ChangeTracker.RecordOriginalValue("CodigoProducoAutomatico", _codigoProducoAutomatico);
                    _codigoProducoAutomatico = value;
                    OnPropertyChanged("CodigoProducoAutomatico");
                }
            }
        }
        private bool _codigoProducoAutomatico;
    
        [DataMember]
        public Nullable<long> IDImpuestoDefault
        {
            get { return _iDImpuestoDefault; }
            set
            {
                // Mirrors IDUnidadGestionPadre. Dropping a mismatched ImpuestoDefault makes
                // FixupImpuestoDefault set this key to null, and the field write that follows
                // restores the requested value.
                if (_iDImpuestoDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpuestoDefault", _iDImpuestoDefault);
                    if (!IsDeserializing)
                    {
                        if (ImpuestoDefault != null && ImpuestoDefault.IDImpuesto != value)
                        {
                            ImpuestoDefault = null;
                        }
                    }
                    _iDImpuestoDefault = value;
                    OnPropertyChanged("IDImpuestoDefault");
                }
            }
        }
        private Nullable<long> _iDImpuestoDefault;

        #endregion

        #region Navigation Properties
        
        [DataMember]
        public TrackableCollection<ConfiguracionCodBarras> ConfiguracionesCodigosBarras
        {
            // The getter never returns null. The first read creates an empty collection and hooks
            // FixupConfiguracionesCodigosBarras, so items added through it get their
            // back-reference set; ClearNavigationProperties relies on this.
            get
            {
                if (_configuracionesCodigosBarras == null)
                {
                    _configuracionesCodigosBarras = new TrackableCollection<ConfiguracionCodBarras>();
                    _configuracionesCodigosBarras.CollectionChanged += FixupConfiguracionesCodigosBarras;
                }
                return _configuracionesCodigosBarras;
            }
            set
            {
                if (!ReferenceEquals(_configuracionesCodigosBarras, value))
                {
                    // Replacing the whole collection is refused while tracking is on unless
                    // ManualPropertySet is true, because a swap skips the addition and removal
                    // records the fixup keeps. With tracking on, change the contents through Add
                    // and Remove instead.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old instance to the new one. Items already in the
                    // new collection are not passed through the fixup, so their back-references
                    // stay as they were.
                    if (_configuracionesCodigosBarras != null)
                    {
                        _configuracionesCodigosBarras.CollectionChanged -= FixupConfiguracionesCodigosBarras;
                    }
                    _configuracionesCodigosBarras = value;
                    if (_configuracionesCodigosBarras != null)
                    {
                        _configuracionesCodigosBarras.CollectionChanged += FixupConfiguracionesCodigosBarras;
                    }
                    // In manual mode the swap raises no PropertyChanged.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ConfiguracionesCodigosBarras");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionCodBarras> _configuracionesCodigosBarras;
        
        [DataMember]
        public TrackableCollection<EstructuraUnidadGestion> EstructurasUnidadesGestion
        {
            get
            {
                // Lazily created like the other collections, with FixupEstructurasUnidadesGestion
                // attached so additions also subscribe cascade deletes.
                if (_estructurasUnidadesGestion == null)
                {
                    _estructurasUnidadesGestion = new TrackableCollection<EstructuraUnidadGestion>();
                    _estructurasUnidadesGestion.CollectionChanged += FixupEstructurasUnidadesGestion;
                }
                return _estructurasUnidadesGestion;
            }
            set
            {
                if (!ReferenceEquals(_estructurasUnidadesGestion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_estructurasUnidadesGestion != null)
                    {
                        _estructurasUnidadesGestion.CollectionChanged -= FixupEstructurasUnidadesGestion;
                        // Besides the CollectionChanged handler, each structure's
                        // HandleCascadeDelete is unsubscribed from this unit's state-change event
                        // here. It is then subscribed for every item of the new collection, so the
                        // cascade follows the collection being swapped in.
                        foreach (var item in _estructurasUnidadesGestion)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _estructurasUnidadesGestion = value;
                    if (_estructurasUnidadesGestion != null)
                    {
                        _estructurasUnidadesGestion.CollectionChanged += FixupEstructurasUnidadesGestion;
                        foreach (var item in _estructurasUnidadesGestion)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EstructurasUnidadesGestion");
                    }
                }
            }
        }
        private TrackableCollection<EstructuraUnidadGestion> _estructurasUnidadesGestion;
        
        [DataMember]
        public TrackableCollection<Inventario> Inventarios
        {
            get
            {
                // Same lazy creation and replacement rules as ConfiguracionesCodigosBarras, with
                // FixupInventarios as the handler.
                if (_inventarios == null)
                {
                    _inventarios = new TrackableCollection<Inventario>();
                    _inventarios.CollectionChanged += FixupInventarios;
                }
                return _inventarios;
            }
            set
            {
                if (!ReferenceEquals(_inventarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_inventarios != null)
                    {
                        _inventarios.CollectionChanged -= FixupInventarios;
                    }
                    _inventarios = value;
                    if (_inventarios != null)
                    {
                        _inventarios.CollectionChanged += FixupInventarios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Inventarios");
                    }
                }
            }
        }
        private TrackableCollection<Inventario> _inventarios;
        
        [DataMember]
        public TrackableCollection<PermisoSeguridad> PermisosSeguridad
        {
            get
            {
                // Same lazy creation and replacement rules, with FixupPermisosSeguridad setting
                // each item's UnidadGestion.
                if (_permisosSeguridad == null)
                {
                    _permisosSeguridad = new TrackableCollection<PermisoSeguridad>();
                    _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad;
                }
                return _permisosSeguridad;
            }
            set
            {
                if (!ReferenceEquals(_permisosSeguridad, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_permisosSeguridad != null)
                    {
                        _permisosSeguridad.CollectionChanged -= FixupPermisosSeguridad;
                    }
                    _permisosSeguridad = value;
                    if (_permisosSeguridad != null)
                    {
                        _permisosSeguridad.CollectionChanged += FixupPermisosSeguridad;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PermisosSeguridad");
                    }
                }
            }
        }
        private TrackableCollection<PermisoSeguridad> _permisosSeguridad;
        
        [DataMember]
        public TrackableCollection<Producto> Productos
        {
            get
            {
                // Same lazy creation and replacement rules, with FixupProductos setting each
                // item's UnidadGestion.
                if (_productos == null)
                {
                    _productos = new TrackableCollection<Producto>();
                    _productos.CollectionChanged += FixupProductos;
                }
                return _productos;
            }
            set
            {
                if (!ReferenceEquals(_productos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Productos");
                    }
                }
            }
        }
        private TrackableCollection<Producto> _productos;
        
        [DataMember]
        public TipoProducto TipoProductoDefault
        {
            get
            {
                return _tipoProductoDefault;
            }
            set
            {
                // Reference setters store the new object and, outside manual mode, run the
                // matching fixup with the previous value. The old TipoProducto then drops this
                // unit from UnidadesGestionTipoDefecto and the new one gains it. With
                // ManualPropertySet only the field changes: no fixup, no key update and no event.
                if (!ReferenceEquals(_tipoProductoDefault, value))
                {
                    // previousValue stays null in manual mode, which is harmless because the fixup
                    // that would read it is skipped as well.
                    TipoProducto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _tipoProductoDefault;
                    }
                    _tipoProductoDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoProductoDefault(previousValue);
                        OnNavigationPropertyChanged("TipoProductoDefault");
                    }
                }
            }
        }
        private TipoProducto _tipoProductoDefault;
        
        [DataMember]
        public Unidad UnidadMedidaDefault
        {
            get
            {
                return _unidadMedidaDefault;
            }
            set
            {
                // Same pattern for Unidad; FixupUnidadMedidaDefault keeps
                // Unidad.UnidadesGestionDefecto and IDUnidadMedidaDefault in step.
                if (!ReferenceEquals(_unidadMedidaDefault, value))
                {
                    Unidad previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadMedidaDefault;
                    }
                    _unidadMedidaDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadMedidaDefault(previousValue);
                        OnNavigationPropertyChanged("UnidadMedidaDefault");
                    }
                }
            }
        }
        private Unidad _unidadMedidaDefault;
        
        [DataMember]
        public TrackableCollection<UnidadGestion> SubUnidadesGestion
        {
            get
            {
                // Children of this unit in the tree. Adding a unit here sets its
                // UnidadGestionPadre to this unit through FixupSubUnidadesGestion, and removing it
                // clears that parent only if it still points here.
                if (_subUnidadesGestion == null)
                {
                    _subUnidadesGestion = new TrackableCollection<UnidadGestion>();
                    _subUnidadesGestion.CollectionChanged += FixupSubUnidadesGestion;
                }
                return _subUnidadesGestion;
            }
            set
            {
                if (!ReferenceEquals(_subUnidadesGestion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_subUnidadesGestion != null)
                    {
                        _subUnidadesGestion.CollectionChanged -= FixupSubUnidadesGestion;
                    }
                    _subUnidadesGestion = value;
                    if (_subUnidadesGestion != null)
                    {
                        _subUnidadesGestion.CollectionChanged += FixupSubUnidadesGestion;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SubUnidadesGestion");
                    }
                }
            }
        }
        private TrackableCollection<UnidadGestion> _subUnidadesGestion;
        
        [DataMember]
        public UnidadGestion UnidadGestionPadre
        {
            // Parent in the unit tree, null for a root. Setting it runs FixupUnidadGestionPadre,
            // which moves this unit between the parents' SubUnidadesGestion and copies or clears
            // IDUnidadGestionPadre. EsHijaOIgual and the inherited-structure lists follow this
            // reference upward.
            get
            {
                return _unidadGestionPadre;
            }
            set
            {
                // The ReferenceEquals check also ends the two-way fixup. When
                // FixupSubUnidadesGestion assigns a parent to an item that already has that
                // parent, nothing further happens.
                if (!ReferenceEquals(_unidadGestionPadre, value))
                {
                    UnidadGestion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadGestionPadre;
                    }
                    _unidadGestionPadre = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadGestionPadre(previousValue);
                        OnNavigationPropertyChanged("UnidadGestionPadre");
                    }
                }
            }
        }
        private UnidadGestion _unidadGestionPadre;
        
        [DataMember]
        public TrackableCollection<ConfiguracionContableUnidadGestion> Conf_Contable_UG
        {
            get
            {
                // Same lazy creation and replacement rules, with FixupConf_Contable_UG as the
                // handler.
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
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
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
        
        [DataMember]
        public TrackableCollection<EmpleadoLimitesUG> EMPLEADO_LIMITES_UG
        {
            get
            {
                // Same lazy creation and replacement rules, with FixupEMPLEADO_LIMITES_UG as the
                // handler.
                if (_eMPLEADO_LIMITES_UG == null)
                {
                    _eMPLEADO_LIMITES_UG = new TrackableCollection<EmpleadoLimitesUG>();
                    _eMPLEADO_LIMITES_UG.CollectionChanged += FixupEMPLEADO_LIMITES_UG;
                }
                return _eMPLEADO_LIMITES_UG;
            }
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
        private TrackableCollection<EmpleadoLimitesUG> _eMPLEADO_LIMITES_UG;
        
        [DataMember]
        public Impuesto ImpuestoDefault
        {
            get
            {
                return _impuestoDefault;
            }
            set
            {
                // Unlike TipoProductoDefault and UnidadMedidaDefault, the key behind this
                // reference is nullable, so clearing it also clears IDImpuestoDefault.
                if (!ReferenceEquals(_impuestoDefault, value))
                {
                    Impuesto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _impuestoDefault;
                    }
                    _impuestoDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpuestoDefault(previousValue);
                        OnNavigationPropertyChanged("ImpuestoDefault");
                    }
                }
            }
        }
        private Impuesto _impuestoDefault;
        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Only scalar setters call this. An entity in any state other than Added or Deleted
        /// becomes Modified, while Added and Deleted stay as they are, so editing a new or deleted
        /// entity does not turn it into Modified.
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
        /// Navigation changes raise PropertyChanged but leave ObjectState untouched. The
        /// association change itself is kept through OriginalValues or the collection add and
        /// remove records in the fixups.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so callers subscribe through an
        /// INotifyPropertyChanged reference; the handlers are kept in _propertyChanged.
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
            // The tracker is created on first read with HandleObjectStateChanging attached. Any
            // member that touches ChangeTracker, including every scalar setter and the
            // constructor, therefore brings a tracker into being.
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
                // Replacing the tracker moves only the deletion handler to the new instance.
                // HandleCascadeDelete subscriptions added for structures remain on the old
                // tracker's event.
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
            // When the new state is Deleted, every association is cleared, so related entities
            // drop their links to this unit through the setters and fixups.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Marks this unit itself deleted whenever the publishing entity reports Deleted; other
            // states are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The foreign-key
        /// setters and every fixup check it, so partly built objects are not rewired during
        /// loading.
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
            // Each deserialized instance starts with tracking on, so later changes are recorded.
            // It also means the collection properties can no longer be replaced outside manual
            // mode.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each Clear or null assignment goes through a collection handler or reference setter,
            // so the inverse side of every association is updated too. Setting UnidadGestionPadre
            // and ImpuestoDefault to null also nulls their keys, while the two non-nullable
            // default keys keep their values.
            ConfiguracionesCodigosBarras.Clear();
            EstructurasUnidadesGestion.Clear();
            Inventarios.Clear();
            PermisosSeguridad.Clear();
            Productos.Clear();
            TipoProductoDefault = null;
            UnidadMedidaDefault = null;
            SubUnidadesGestion.Clear();
            UnidadGestionPadre = null;
            Conf_Contable_UG.Clear();
            EMPLEADO_LIMITES_UG.Clear();
            ImpuestoDefault = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps TipoProductoDefault and TipoProducto.UnidadesGestionTipoDefecto in agreement and
        /// copies IDTipoProducto into the key. When the reference becomes null the key is not
        /// touched, since it is a non-nullable long.
        /// </summary>
        private void FixupTipoProductoDefault(TipoProducto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guards keep this unit from being removed when absent or listed twice in
            // the inverse collection.
            if (previousValue != null && previousValue.UnidadesGestionTipoDefecto.Contains(this))
            {
                previousValue.UnidadesGestionTipoDefecto.Remove(this);
            }
    
            if (TipoProductoDefault != null)
            {
                if (!TipoProductoDefault.UnidadesGestionTipoDefecto.Contains(this))
                {
                    TipoProductoDefault.UnidadesGestionTipoDefecto.Add(this);
                }
                IDTipoProductoDefault = TipoProductoDefault.IDTipoProducto;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the value stored under this key is the very object now assigned, the change
                // counts as undone and the entry is removed; otherwise previousValue is handed to
                // RecordOriginalValue. Example: a unit linked to A and set to B stores A, and
                // setting it back to A finds A stored and deletes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoProductoDefault")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["TipoProductoDefault"], TipoProductoDefault)))
                {
                    ChangeTracker.OriginalValues.Remove("TipoProductoDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoProductoDefault", previousValue);
                }
                // A newly linked entity that is not yet tracked starts tracking, so tracking
                // spreads through the graph from a tracked unit.
                if (TipoProductoDefault != null && !TipoProductoDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoProductoDefault.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupTipoProductoDefault, applied to Unidad.UnidadesGestionDefecto and
        /// IDUnidadMedidaDefault.
        /// </summary>
        private void FixupUnidadMedidaDefault(Unidad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.UnidadesGestionDefecto.Contains(this))
            {
                previousValue.UnidadesGestionDefecto.Remove(this);
            }
    
            if (UnidadMedidaDefault != null)
            {
                if (!UnidadMedidaDefault.UnidadesGestionDefecto.Contains(this))
                {
                    UnidadMedidaDefault.UnidadesGestionDefecto.Add(this);
                }
                IDUnidadMedidaDefault = UnidadMedidaDefault.IDUnidad;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadMedidaDefault")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["UnidadMedidaDefault"], UnidadMedidaDefault)))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadMedidaDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadMedidaDefault", previousValue);
                }
                if (UnidadMedidaDefault != null && !UnidadMedidaDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadMedidaDefault.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// skipKeys lets a caller keep IDUnidadGestionPadre when the reference becomes null. No
        /// call in this class passes true, so clearing the parent here always clears the key.
        /// </summary>
        private void FixupUnidadGestionPadre(UnidadGestion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Example: moving unit X from parent A to B removes X from A.SubUnidadesGestion and
            // adds it to B's. A's FixupSubUnidadesGestion then sees X among its old items but
            // leaves X's parent alone, because it already refers to B.
            if (previousValue != null && previousValue.SubUnidadesGestion.Contains(this))
            {
                previousValue.SubUnidadesGestion.Remove(this);
            }
    
            if (UnidadGestionPadre != null)
            {
                if (!UnidadGestionPadre.SubUnidadesGestion.Contains(this))
                {
                    UnidadGestionPadre.SubUnidadesGestion.Add(this);
                }
                // Copies the parent's current IDUnidadGestion. The key setter then finds the
                // loaded parent matching and keeps the reference.
                IDUnidadGestionPadre = UnidadGestionPadre.IDUnidadGestion;
            }
            else if (!skipKeys)
            {
                IDUnidadGestionPadre = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestionPadre")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["UnidadGestionPadre"], UnidadGestionPadre)))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadGestionPadre");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadGestionPadre", previousValue);
                }
                if (UnidadGestionPadre != null && !UnidadGestionPadre.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadGestionPadre.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupUnidadGestionPadre, applied to Impuesto.Unidad_Gestion and the
        /// nullable IDImpuestoDefault; skipKeys is never passed as true here either.
        /// </summary>
        private void FixupImpuestoDefault(Impuesto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Unidad_Gestion.Contains(this))
            {
                previousValue.Unidad_Gestion.Remove(this);
            }
    
            if (ImpuestoDefault != null)
            {
                if (!ImpuestoDefault.Unidad_Gestion.Contains(this))
                {
                    ImpuestoDefault.Unidad_Gestion.Add(this);
                }
                IDImpuestoDefault = ImpuestoDefault.IDImpuesto;
            }
            else if (!skipKeys)
            {
                IDImpuestoDefault = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoDefault")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["ImpuestoDefault"], ImpuestoDefault)))
                {
                    ChangeTracker.OriginalValues.Remove("ImpuestoDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpuestoDefault", previousValue);
                }
                if (ImpuestoDefault != null && !ImpuestoDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpuestoDefault.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs on every change to ConfiguracionesCodigosBarras. Added items get UnidadGestion set
        /// to this unit and, when this unit is tracked, start tracking and are recorded as
        /// additions. Removed items lose their back-reference only if it still points here, and are
        /// recorded as removals.
        /// </summary>
        private void FixupConfiguracionesCodigosBarras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionCodBarras item in e.NewItems)
                {
                    // Assigning the back-reference runs the item's own setter, which has to find
                    // this unit already in the collection for the two sides to stay consistent.
                    item.UnidadGestion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ConfiguracionesCodigosBarras", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionCodBarras item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ConfiguracionesCodigosBarras", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Besides the usual back-reference and tracking work, each added structure subscribes
        /// HandleCascadeDelete to this unit's state-change event, whether or not tracking is on.
        /// Each removed structure unsubscribes, so a structure follows this unit into Deleted only
        /// while it belongs to the collection.
        /// </summary>
        private void FixupEstructurasUnidadesGestion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.NewItems)
                {
                    item.UnidadGestion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EstructurasUnidadesGestion", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EstructurasUnidadesGestion", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling for Inventarios through each item's UnidadGestion.
        /// </summary>
        private void FixupInventarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Inventario item in e.NewItems)
                {
                    item.UnidadGestion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Inventarios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Inventario item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Inventarios", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling for PermisosSeguridad through each item's UnidadGestion.
        /// </summary>
        private void FixupPermisosSeguridad(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PermisoSeguridad item in e.NewItems)
                {
                    item.UnidadGestion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PermisosSeguridad", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PermisoSeguridad item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PermisosSeguridad", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling for Productos through each item's UnidadGestion.
        /// </summary>
        private void FixupProductos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    item.UnidadGestion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Producto item in e.OldItems)
                {
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }
    
        private void FixupSubUnidadesGestion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (UnidadGestion item in e.NewItems)
                {
                    // The back-reference here is UnidadGestionPadre, so adding a child runs that
                    // child's FixupUnidadGestionPadre. That call removes the child from any
                    // previous parent, finds it already in this collection, and only copies the
                    // key.
                    item.UnidadGestionPadre = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SubUnidadesGestion", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (UnidadGestion item in e.OldItems)
                {
                    // Cleared only when still pointing here, so a child that was already
                    // reassigned to another parent keeps it.
                    if (ReferenceEquals(item.UnidadGestionPadre, this))
                    {
                        item.UnidadGestionPadre = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SubUnidadesGestion", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling for Conf_Contable_UG through each item's UnidadGestion.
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
                    item.UnidadGestion = this;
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
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_UG", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling for EMPLEADO_LIMITES_UG through each item's UnidadGestion.
        /// </summary>
        private void FixupEMPLEADO_LIMITES_UG(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmpleadoLimitesUG item in e.NewItems)
                {
                    item.UnidadGestion = this;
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
                    if (ReferenceEquals(item.UnidadGestion, this))
                    {
                        item.UnidadGestion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EMPLEADO_LIMITES_UG", item);
                    }
                }
            }
        }

        #region extended cs

        #region Override

        public override int GetHashCode()
        {
            // Units with a positive ID hash by it, so two instances with ID 42 both hash to 42.
            // Units with ID 0 fall back to the object hash, so a unit placed in a hash set before
            // its ID is assigned hashes differently afterwards.
            return ID > 0 ? (int)ID : base.GetHashCode();
        }

        #endregion

        public ObservableCollection<CategoriaProducto> Categorias
        {
            get
            {
                // Built fresh on each read from EstructurasUnidadesGestion in collection order,
                // with one entry per structure and no de-duplication. Edits to the returned
                // collection do not reach the entity.
                ObservableCollection<CategoriaProducto> categorias = new ObservableCollection<CategoriaProducto>();
                EstructurasUnidadesGestion.ToList().ForEach(x => categorias.Add(x.Categoria));
                return categorias;
            }
        }

        public bool HasValores
        {
            get
            {
                // Returns true as soon as one structure reports HasValores; a unit with no
                // structures returns false.
                foreach (EstructuraUnidadGestion uG in this.EstructurasUnidadesGestion)
                {
                    if (uG.HasValores) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Shared buffer for both inherited-structure properties. Each read clears and refills it,
        /// so a list returned earlier by either property changes on the next read of either.
        /// </summary>
        private List<EstructuraUnidadGestion> _estructurasUnidadesGestionHeredadas;
        public List<EstructuraUnidadGestion>  EstructurasUnidadesGestionHeredadas
        {
            get
            {
                if (_estructurasUnidadesGestionHeredadas == null)
                {
                    _estructurasUnidadesGestionHeredadas = new List<EstructuraUnidadGestion>();
                }
                else
                {
                    _estructurasUnidadesGestionHeredadas.Clear();
                }
                // Starts from this unit with duplicates skipped, so each category appears once,
                // taken from the nearest unit in the chain that defines it.
                this.AddEstructurasUnidadGestionToList(this, false);

                return _estructurasUnidadesGestionHeredadas;
            }
        }

        /// <summary>
        /// Este método obtiene la lista de categorias de una unidad de gestión repetidas respecto a jerarquía superior
        /// </summary>
        public List<EstructuraUnidadGestion> EstructurasUnidadesGestionHeredadasRepetidas
        {
            get
            {
                if (_estructurasUnidadesGestionHeredadas == null)
                {
                    _estructurasUnidadesGestionHeredadas = new List<EstructuraUnidadGestion>();
                }
                else
                {
                    _estructurasUnidadesGestionHeredadas.Clear();
                }
                // Same walk, but every structure is kept, so a category defined at several levels
                // appears once per level.
                this.AddEstructurasUnidadGestionToList(this, true);

                return _estructurasUnidadesGestionHeredadas;
            }
        }


        /// <summary>
        /// Este metodo completa la lista de caracteristicas de uan unidad de gestion de manera recursiva
        /// </summary>
        /// <param name="unidadGestion">unidad de gestion a obtenerse las caracteristicas</param>
        /// <param name="addRepeted">si se añaden caracteristicas repetidas, respecto a jerarquía
        /// superior</param>
        private void AddEstructurasUnidadGestionToList(UnidadGestion unidadGestion, bool addRepeted)
        {
            //recorro las caracteristicas de la unidad de gestion por orden de despliegue y agrego a la lista las que correspondan
            foreach (EstructuraUnidadGestion estructura in unidadGestion.EstructurasUnidadesGestion.OrderBy(x => x.OrdenDespliegue))
            {
                // Example: child structures Color (order 1) and Talle (order 2), parent Talle (1)
                // and Marca (2). Without repeats the list is Color, child Talle, Marca; with
                // repeats it is Color, child Talle, parent Talle, Marca. Categories are compared
                // with Equals, and the check also drops a second structure for the same category
                // within one unit.
                var estructuraRepetida = _estructurasUnidadesGestionHeredadas.Where(est => est.Categoria.Equals(estructura.Categoria));
                if (addRepeted == false && estructuraRepetida.Count() == 0)
                {
                    _estructurasUnidadesGestionHeredadas.Add(estructura);
                }
                else if (addRepeted == true)
                {
                    _estructurasUnidadesGestionHeredadas.Add(estructura);
                }
            }
            // Recurses up the parent chain until a root, so each ancestor's structures come after
            // those of its descendants.
            if (unidadGestion.UnidadGestionPadre != null)
            {
                AddEstructurasUnidadGestionToList(unidadGestion.UnidadGestionPadre, addRepeted);
            }
        }

        /// <summary>
        /// Compares with Equals at each level, then climbs UnidadGestionPadre. Example: for C under
        /// B under A, C.EsHijaOIgual returns true for A, B and C and false for a sibling of B, and
        /// a root only matches itself.
        /// </summary>
        public bool EsHijaOIgual(UnidadGestion unidadGestion)
        {
            if (Equals(unidadGestion))
            {
                return true;
            }
            if (UnidadGestionPadre == null)
            {
                return false;
            }
            else
            {
                return UnidadGestionPadre.EsHijaOIgual(unidadGestion);
            }
        }

        // Propiedades para la aplicación del Filtro para la UG
        private bool _EnabledForSKUFilter = true;
        /// <summary>
        /// Plain flag with no change tracking or notification. It starts true and only
        /// SetEnabledForSKUFilter sets it false.
        /// </summary>
        public bool EnabledForSKUFilter
        {
            get { return _EnabledForSKUFilter; }
            set { _EnabledForSKUFilter = value; }
        }

        private bool _VisibleForSKUFilter = true;
        public bool VisibleForSKUFilter
        {
            get { return _VisibleForSKUFilter; }
            set {
                // Assigning cascades the same value to every descendant through
                // SubUnidadesGestion, recursively.
                _VisibleForSKUFilter = value;
                foreach (UnidadGestion item in this.SubUnidadesGestion)
                {
                    item.VisibleForSKUFilter = value;
                }
            }
        }

        /// <summary>
        /// Example: root A with children B and C, and an enabled list holding A and B. A becomes
        /// visible with all descendants, B is checked again and stays visible, and C is not listed,
        /// so it and its whole subtree turn invisible. An unlisted unit is hidden with its subtree
        /// even if a descendant is listed; Contains uses the Equals override.
        /// </summary>
        public void SetVisibilityForSKUFilter(List<UnidadGestion> unidadesGestionHabilitadas)
        {
            //Si no existen Unidades de Gestión habilitadas, no se aplica el filtro por esa variable
            if (StringUtils.IsEmpty(unidadesGestionHabilitadas)) return;
 
            //Si estoy entre las habilitadas, vuelvo mi visibilidad a true, con todos mis hijos
            if (unidadesGestionHabilitadas.Contains(this))
            {
                VisibleForSKUFilter = true;
                foreach (UnidadGestion item in this.SubUnidadesGestion)
                {
                    item.SetVisibilityForSKUFilter(unidadesGestionHabilitadas);
                }
            }
            else
            {
                VisibleForSKUFilter = false;
            }
        }

        /// <summary>
        /// Walks down from hidden units. A hidden unit whose direct child is visible becomes
        /// disabled but visible, so it still shows as the path to that child. Each child then runs
        /// the same step.
        /// </summary>
        public void SetEnabledForSKUFilter()
        {
            //Si soy visible, por necesidad mis hijos son visibles aún (ya que solo seleccioné uno para que sea visible
            if (this.VisibleForSKUFilter) return;

            foreach (UnidadGestion item in this.SubUnidadesGestion)
            {
                //Si alguno de mis hijos tiene visibilidad para el Filtro de SKU, mi enabled cambia
                if (item.VisibleForSKUFilter)
                {
                    this.EnabledForSKUFilter = false;
                    // Writes the field directly because the VisibleForSKUFilter setter would also
                    // make every child visible.
                    this._VisibleForSKUFilter = true;   //necesario para que los padres queden como visible                    
                }

                // The child's visibility is read before this recursive call, so a change the call
                // makes to the child is not seen by this unit.
                item.SetEnabledForSKUFilter();
            }
        }

        public void ResetVisibilityForSKUFilter()
        {
            // Goes through the setter, so the whole subtree becomes invisible; EnabledForSKUFilter
            // is left unchanged.
            this.VisibleForSKUFilter = false;
        }

        #endregion
        #endregion

        #region Constructor
        
        /// <summary>
        /// Sets the three lengths through their setters, so constructing a unit creates its
        /// ChangeTracker and passes each value through RecordOriginalValue and OnPropertyChanged.
        /// The defaults of 2 pass the [1..n] checks in Validate.
        /// </summary>
        public UnidadGestion()
        {
            LargoMaxCodProd = 2;
            LargoMaxCalidad = 2;
            LargoMaxTalle = 2;
        }
        #endregion

        #region IValidable
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Returns one constraint for Codigo and one for Nombre as separate entries rather than
            // a combined key; a new list is built on each call.
            List<UniqueConstraint> l = new List<UniqueConstraint>();
            l.Add(new UniqueConstraint<UnidadGestion>(null, x => x.Codigo));
            l.Add(new UniqueConstraint<UnidadGestion>(null, x => x.Nombre));
            return l;
        }

        public void Validate()
        {
            // Text fields are rewritten through their setters before any check. The length limits
            // therefore apply to the values returned by TrimOrEmpty, and the entity may be marked
            // Modified even when validation then throws.
            this.Nombre = StringUtils.TrimOrEmpty(this.Nombre);
            this.Codigo = StringUtils.TrimOrEmpty(this.Codigo);
            this.Descripcion = StringUtils.TrimOrEmpty(this.Descripcion);
            // Checks run in order and the first failure throws, so a unit with both Nombre and
            // Codigo empty reports only Nombre. Limits are Nombre 1 to 300 characters, Codigo 1 to
            // 100, and each of the three lengths at least 1.
            if (string.IsNullOrEmpty(this.Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
            if (this.Nombre.Length > 300)
                throw new InvalidPropertyValueException(this, "Nombre", this.Nombre.Length, 300);
            if (string.IsNullOrEmpty(this.Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");
            if (this.Codigo.Length > 100)
                throw new InvalidPropertyValueException(this, "Codigo", this.Codigo.Length, 100);
            if (this.LargoMaxCodProd <= 0)
                throw new InvalidPropertyValueException(this, "LargoMaxCodProd", this.LargoMaxCodProd, "[1..n]");
            if (this.LargoMaxCalidad <= 0)
                throw new InvalidPropertyValueException(this, "LargoMaxCalidad", this.LargoMaxCalidad, "[1..n]");
            if (this.LargoMaxTalle <= 0)
                throw new InvalidPropertyValueException(this, "LargoMaxTalle", this.LargoMaxTalle, "[1..n]");
        }
        #endregion

        #region ISTEntity

        public override bool Equals(Object o)
        {
            // Equality is delegated to IsEntityEqual; List.Contains in SetVisibilityForSKUFilter
            // and the check in EsHijaOIgual both go through this override.
            return this.IsEntityEqual(o);
        }

        #endregion

        #region ToString
        
        public override String ToString()
        {
            // Returns Nombre as stored, which can be null until a name is assigned.
            return Nombre;
        }
        #endregion
    }
}
