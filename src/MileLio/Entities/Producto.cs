/*
 * Holds one product record as a self-tracking entity that can be serialized with its related
 * objects and keeps both sides of each relationship in step. Each scalar setter stores the old
 * value in the shared ChangeTracker before overwriting it, then raises a change that moves the
 * state to Modified. Each foreign-key setter drops a loaded navigation whose key no longer
 * matches. Each navigation setter and collection handler runs a Fixup method that updates the
 * other side and copies the key back. While IsDeserializing is set, every fixup is skipped, and
 * once deserialization ends, tracking is switched on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(CurvaTalles))]
    [KnownType(typeof(Encuesta))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(ProductoImagen))]
    [KnownType(typeof(LiquidacionProducto))]
    [KnownType(typeof(Mailing))]
    [KnownType(typeof(ProductoEmpresa))]
    [KnownType(typeof(ProductoRelacionado))]
    [KnownType(typeof(ProductoRestriccion))]
    [KnownType(typeof(EncuestaResultPreg))]
    [KnownType(typeof(SKU))]
    [KnownType(typeof(TalleriaProducto))]
    [KnownType(typeof(Temporada))]
    [KnownType(typeof(UnidadGestion))]
    [KnownType(typeof(ValorCategoria))]
    public partial class Producto : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDProducto; } }
        /// <summary>
        /// Returns the literal property name of the key, so code that looks the key up by name
        /// finds IDProducto, while ID above reads the same backing field directly.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDProducto"; } }
        public string IDPropertyName { get { return "IDProducto"; } }
        /// <summary>
        /// Both the static and the instance flag report a single-column key, and each of them is a
        /// constant true.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field shared by ID and IDProducto, so both always report the same value.
        /// </summary>
        private long _iDProducto;
        /// <summary>
        /// The key may change only while tracking is off or the state is Added; otherwise the
        /// setter throws before any field is touched. For example, with tracking on and State
        /// Added, 0 → 15 is accepted, but with State Unchanged the same assignment throws. Unlike
        /// other scalars, no original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDProducto { get { return _iDProducto; } set { if (_iDProducto != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDProducto = value; OnPropertyChanged("IDProducto"); } } }
        private bool _borrado;
        /// <summary>
        /// Scalar pattern used by every plain field below: assigning an equal value returns at
        /// once, so nothing is recorded or raised. RecordOriginalValue runs before the field is
        /// overwritten so the tracker receives the old value, and OnPropertyChanged then updates
        /// the state.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private bool _cambiarPrecio;
        [DataMember] public bool CambiarPrecio { get { return _cambiarPrecio; } set { if (_cambiarPrecio != value) { ChangeTracker.RecordOriginalValue("CambiarPrecio", _cambiarPrecio); _cambiarPrecio = value; OnPropertyChanged("CambiarPrecio"); } } }
        private string _codigoInterno;
        /// <summary>
        /// String != in C# compares contents, so assigning "A1" over an existing "A1" is a no-op
        /// even when the two strings are different instances.
        /// </summary>
        [DataMember] public string CodigoInterno { get { return _codigoInterno; } set { if (_codigoInterno != value) { ChangeTracker.RecordOriginalValue("CodigoInterno", _codigoInterno); _codigoInterno = value; OnPropertyChanged("CodigoInterno"); } } }
        private bool _contabilizaStockDefecto;
        [DataMember] public bool ContabilizaStockDefecto { get { return _contabilizaStockDefecto; } set { if (_contabilizaStockDefecto != value) { ChangeTracker.RecordOriginalValue("ContabilizaStockDefecto", _contabilizaStockDefecto); _contabilizaStockDefecto = value; OnPropertyChanged("ContabilizaStockDefecto"); } } }
        private bool _habilitadoCanalesWeb;
        [DataMember] public bool HabilitadoCanalesWeb { get { return _habilitadoCanalesWeb; } set { if (_habilitadoCanalesWeb != value) { ChangeTracker.RecordOriginalValue("HabilitadoCanalesWeb", _habilitadoCanalesWeb); _habilitadoCanalesWeb = value; OnPropertyChanged("HabilitadoCanalesWeb"); } } }
        private long _iDImagenPrincipal;
        /// <summary>
        /// Foreign-key pattern: if the loaded ImagenPrincipal has a different IDImagen, the
        /// navigation is cleared first, which runs FixupImagenPrincipal and removes this product
        /// from that image's ProductosImagenPrincipal. That fixup leaves the ID alone when the
        /// navigation is null, so the new value is then stored. The comparison is skipped while
        /// IsDeserializing is set, so the order in which the serializer fills IDs and navigations
        /// cannot null a navigation.
        /// </summary>
        [DataMember] public long IDImagenPrincipal { get { return _iDImagenPrincipal; } set { if (_iDImagenPrincipal != value) { ChangeTracker.RecordOriginalValue("IDImagenPrincipal", _iDImagenPrincipal); if (!IsDeserializing && ImagenPrincipal != null && ImagenPrincipal.IDImagen != value) ImagenPrincipal = null; _iDImagenPrincipal = value; OnPropertyChanged("IDImagenPrincipal"); } } }
        private long _iDTalleria;
        /// <summary>
        /// Compares against Talleria.IDTalleria of the TalleriaProducto navigation; clearing
        /// Talleria does not reset this non-nullable key.
        /// </summary>
        [DataMember] public long IDTalleria { get { return _iDTalleria; } set { if (_iDTalleria != value) { ChangeTracker.RecordOriginalValue("IDTalleria", _iDTalleria); if (!IsDeserializing && Talleria != null && Talleria.IDTalleria != value) Talleria = null; _iDTalleria = value; OnPropertyChanged("IDTalleria"); } } }
        private long? _iDTemporada;
        /// <summary>
        /// Nullable key: the lifted != is true when exactly one side is null, so assigning null
        /// drops any loaded Temporada. Clearing Temporada makes FixupTemporada set IDTemporada to
        /// null re-entrantly, so for 5 → 8 the inner call stores null and the outer call then
        /// stores 8. OnPropertyChanged and RecordOriginalValue each run twice.
        /// </summary>
        [DataMember] public long? IDTemporada { get { return _iDTemporada; } set { if (_iDTemporada != value) { ChangeTracker.RecordOriginalValue("IDTemporada", _iDTemporada); if (!IsDeserializing && Temporada != null && Temporada.IDTemporada != value) Temporada = null; _iDTemporada = value; OnPropertyChanged("IDTemporada"); } } }
        private long _iDUnidadGestion;
        /// <summary>
        /// Same key/navigation pairing as IDTalleria; FixupUnidadGestion has no null branch, so the
        /// long keeps its last value when the navigation is removed.
        /// </summary>
        [DataMember] public long IDUnidadGestion { get { return _iDUnidadGestion; } set { if (_iDUnidadGestion != value) { ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion); if (!IsDeserializing && UnidadGestion != null && UnidadGestion.IDUnidadGestion != value) UnidadGestion = null; _iDUnidadGestion = value; OnPropertyChanged("IDUnidadGestion"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private bool _requiereTalle;
        [DataMember] public bool RequiereTalle { get { return _requiereTalle; } set { if (_requiereTalle != value) { ChangeTracker.RecordOriginalValue("RequiereTalle", _requiereTalle); _requiereTalle = value; OnPropertyChanged("RequiereTalle"); } } }
        private long? _rubroInterfazShopping;
        /// <summary>
        /// Plain nullable scalar with no navigation, so only the original-value record and the
        /// state change apply.
        /// </summary>
        [DataMember] public long? RubroInterfazShopping { get { return _rubroInterfazShopping; } set { if (_rubroInterfazShopping != value) { ChangeTracker.RecordOriginalValue("RubroInterfazShopping", _rubroInterfazShopping); _rubroInterfazShopping = value; OnPropertyChanged("RubroInterfazShopping"); } } }
        private bool _temporadaANivelProducto;
        [DataMember] public bool TemporadaANivelProducto { get { return _temporadaANivelProducto; } set { if (_temporadaANivelProducto != value) { ChangeTracker.RecordOriginalValue("TemporadaANivelProducto", _temporadaANivelProducto); _temporadaANivelProducto = value; OnPropertyChanged("TemporadaANivelProducto"); } } }
        private bool _usaLote;
        [DataMember] public bool UsaLote { get { return _usaLote; } set { if (_usaLote != value) { ChangeTracker.RecordOriginalValue("UsaLote", _usaLote); _usaLote = value; OnPropertyChanged("UsaLote"); } } }
        private bool _cambiarDescripcion;
        [DataMember] public bool CambiarDescripcion { get { return _cambiarDescripcion; } set { if (_cambiarDescripcion != value) { ChangeTracker.RecordOriginalValue("CambiarDescripcion", _cambiarDescripcion); _cambiarDescripcion = value; OnPropertyChanged("CambiarDescripcion"); } } }
        private string _codigoGTINEFactura;
        [DataMember] public string CodigoGTINEFactura { get { return _codigoGTINEFactura; } set { if (_codigoGTINEFactura != value) { ChangeTracker.RecordOriginalValue("CodigoGTINEFactura", _codigoGTINEFactura); _codigoGTINEFactura = value; OnPropertyChanged("CodigoGTINEFactura"); } } }
        private string _codigoOrigen;
        [DataMember] public string CodigoOrigen { get { return _codigoOrigen; } set { if (_codigoOrigen != value) { ChangeTracker.RecordOriginalValue("CodigoOrigen", _codigoOrigen); _codigoOrigen = value; OnPropertyChanged("CodigoOrigen"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private string _temporadaString;
        [DataMember] public string TemporadaString { get { return _temporadaString; } set { if (_temporadaString != value) { ChangeTracker.RecordOriginalValue("TemporadaString", _temporadaString); _temporadaString = value; OnPropertyChanged("TemporadaString"); } } }
        private long _iDUnidadMedida;
        /// <summary>
        /// Three keys below point at the same Unidad type but through separate navigations, and
        /// each compares against Unidad.IDUnidad of its own navigation only.
        /// </summary>
        [DataMember] public long IDUnidadMedida { get { return _iDUnidadMedida; } set { if (_iDUnidadMedida != value) { ChangeTracker.RecordOriginalValue("IDUnidadMedida", _iDUnidadMedida); if (!IsDeserializing && UnidadMedida != null && UnidadMedida.IDUnidad != value) UnidadMedida = null; _iDUnidadMedida = value; OnPropertyChanged("IDUnidadMedida"); } } }
        private long _iDUnidadStockDefecto;
        [DataMember] public long IDUnidadStockDefecto { get { return _iDUnidadStockDefecto; } set { if (_iDUnidadStockDefecto != value) { ChangeTracker.RecordOriginalValue("IDUnidadStockDefecto", _iDUnidadStockDefecto); if (!IsDeserializing && UnidadStockDefecto != null && UnidadStockDefecto.IDUnidad != value) UnidadStockDefecto = null; _iDUnidadStockDefecto = value; OnPropertyChanged("IDUnidadStockDefecto"); } } }
        private long _iDUnidadVtaDefecto;
        [DataMember] public long IDUnidadVtaDefecto { get { return _iDUnidadVtaDefecto; } set { if (_iDUnidadVtaDefecto != value) { ChangeTracker.RecordOriginalValue("IDUnidadVtaDefecto", _iDUnidadVtaDefecto); if (!IsDeserializing && UnidadVtaDefecto != null && UnidadVtaDefecto.IDUnidad != value) UnidadVtaDefecto = null; _iDUnidadVtaDefecto = value; OnPropertyChanged("IDUnidadVtaDefecto"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Audit fields required by ISTAuditableEntity: the creation pair is non-nullable and the
        /// modification pair nullable. They are tracked like any other scalar, so assigning them
        /// also moves an Unchanged entity to Modified.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDCurvaTalles;
        /// <summary>
        /// Clearing IDCurvaTalles to null drops a loaded CurvaTalles, but clearing CurvaTalles does
        /// not null this key, because FixupCurvaTalles has no null branch.
        /// </summary>
        [DataMember] public long? IDCurvaTalles { get { return _iDCurvaTalles; } set { if (_iDCurvaTalles != value) { ChangeTracker.RecordOriginalValue("IDCurvaTalles", _iDCurvaTalles); if (!IsDeserializing && CurvaTalles != null && CurvaTalles.IDCurvaTalles != value) CurvaTalles = null; _iDCurvaTalles = value; OnPropertyChanged("IDCurvaTalles"); } } }
        private CurvaTalles _curvaTalles;
        /// <summary>
        /// Reference-navigation pattern: change is judged by ReferenceEquals, so a different
        /// instance with the same key still counts as a change. previousValue is captured before
        /// the field swap and handed to the fixup. When ChangeTracker.ManualPropertySet is true,
        /// only the field is swapped, with no fixup and no notification.
        /// </summary>
        [DataMember] public CurvaTalles CurvaTalles { get { return _curvaTalles; } set { if (!ReferenceEquals(_curvaTalles, value)) { var previousValue = _curvaTalles; _curvaTalles = value; if (!ChangeTracker.ManualPropertySet) { FixupCurvaTalles(previousValue); OnNavigationPropertyChanged("CurvaTalles"); } } } }
        private TrackableCollection<Encuesta> _encuestas;
        /// <summary>
        /// Many-to-many collection: items link back through their own Productos collection rather
        /// than through a single reference.
        /// </summary>
        [DataMember] public TrackableCollection<Encuesta> Encuestas
        {
            // Lazy getter: the collection and its FixupEncuestas subscription are created together
            // on first read, so callers never get null and the handler is attached exactly once
            // per instance.
            get { if (_encuestas == null) { _encuestas = new TrackableCollection<Encuesta>(); _encuestas.CollectionChanged += FixupEncuestas; } return _encuestas; }
            // Replacing the whole collection is refused while tracking is on unless
            // ManualPropertySet is set. The old collection is unsubscribed, so its later edits no
            // longer reach this entity. Items already in the new collection are not fixed up on
            // assignment, only later adds and removes. Assigning null is accepted, and the next
            // read creates a fresh empty collection.
            set { if (!ReferenceEquals(_encuestas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_encuestas != null) _encuestas.CollectionChanged -= FixupEncuestas; _encuestas = value; if (_encuestas != null) _encuestas.CollectionChanged += FixupEncuestas; OnNavigationPropertyChanged("Encuestas"); } }
        }
        private Imagen _imagenPrincipal;
        /// <summary>
        /// Points at an Imagen whose inverse is ProductosImagenPrincipal, a separate relation from
        /// the ProductoImagen rows in Imagenes.
        /// </summary>
        [DataMember] public Imagen ImagenPrincipal { get { return _imagenPrincipal; } set { if (!ReferenceEquals(_imagenPrincipal, value)) { var previousValue = _imagenPrincipal; _imagenPrincipal = value; if (!ChangeTracker.ManualPropertySet) { FixupImagenPrincipal(previousValue); OnNavigationPropertyChanged("ImagenPrincipal"); } } } }
        private TrackableCollection<ProductoImagen> _imagenes;
        /// <summary>
        /// One-to-many collection: each ProductoImagen has a single Producto reference, which
        /// FixupImagenes sets to this entity on add.
        /// </summary>
        [DataMember] public TrackableCollection<ProductoImagen> Imagenes
        {
            get { if (_imagenes == null) { _imagenes = new TrackableCollection<ProductoImagen>(); _imagenes.CollectionChanged += FixupImagenes; } return _imagenes; }
            set { if (!ReferenceEquals(_imagenes, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_imagenes != null) _imagenes.CollectionChanged -= FixupImagenes; _imagenes = value; if (_imagenes != null) _imagenes.CollectionChanged += FixupImagenes; OnNavigationPropertyChanged("Imagenes"); } }
        }
        private TrackableCollection<LiquidacionProducto> _liquidacionesProducto;
        /// <summary>
        /// Same one-to-many shape as Imagenes, with LiquidacionProducto.Producto as the back
        /// reference.
        /// </summary>
        [DataMember] public TrackableCollection<LiquidacionProducto> LiquidacionesProducto
        {
            get { if (_liquidacionesProducto == null) { _liquidacionesProducto = new TrackableCollection<LiquidacionProducto>(); _liquidacionesProducto.CollectionChanged += FixupLiquidacionesProducto; } return _liquidacionesProducto; }
            set { if (!ReferenceEquals(_liquidacionesProducto, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_liquidacionesProducto != null) _liquidacionesProducto.CollectionChanged -= FixupLiquidacionesProducto; _liquidacionesProducto = value; if (_liquidacionesProducto != null) _liquidacionesProducto.CollectionChanged += FixupLiquidacionesProducto; OnNavigationPropertyChanged("LiquidacionesProducto"); } }
        }
        private TrackableCollection<Mailing> _mailings;
        /// <summary>
        /// Many-to-many like Encuestas: the back link is Mailing.Productos.
        /// </summary>
        [DataMember] public TrackableCollection<Mailing> Mailings
        {
            get { if (_mailings == null) { _mailings = new TrackableCollection<Mailing>(); _mailings.CollectionChanged += FixupMailings; } return _mailings; }
            set { if (!ReferenceEquals(_mailings, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mailings != null) _mailings.CollectionChanged -= FixupMailings; _mailings = value; if (_mailings != null) _mailings.CollectionChanged += FixupMailings; OnNavigationPropertyChanged("Mailings"); } }
        }
        private TrackableCollection<ProductoEmpresa> _productosEmpresa;
        /// <summary>
        /// One-to-many with ProductoEmpresa.Producto as the back reference.
        /// </summary>
        [DataMember] public TrackableCollection<ProductoEmpresa> ProductosEmpresa
        {
            get { if (_productosEmpresa == null) { _productosEmpresa = new TrackableCollection<ProductoEmpresa>(); _productosEmpresa.CollectionChanged += FixupProductosEmpresa; } return _productosEmpresa; }
            set { if (!ReferenceEquals(_productosEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_productosEmpresa != null) _productosEmpresa.CollectionChanged -= FixupProductosEmpresa; _productosEmpresa = value; if (_productosEmpresa != null) _productosEmpresa.CollectionChanged += FixupProductosEmpresa; OnNavigationPropertyChanged("ProductosEmpresa"); } }
        }
        private TrackableCollection<ProductoRelacionado> _productosRelacionadosDestino;
        /// <summary>
        /// Both this collection and ProductosRelacionadosOrigen hold ProductoRelacionado rows; this
        /// one owns rows whose ProductoDestino is this product.
        /// </summary>
        [DataMember] public TrackableCollection<ProductoRelacionado> ProductosRelacionadosDestino
        {
            get { if (_productosRelacionadosDestino == null) { _productosRelacionadosDestino = new TrackableCollection<ProductoRelacionado>(); _productosRelacionadosDestino.CollectionChanged += FixupProductosRelacionadosDestino; } return _productosRelacionadosDestino; }
            set { if (!ReferenceEquals(_productosRelacionadosDestino, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_productosRelacionadosDestino != null) _productosRelacionadosDestino.CollectionChanged -= FixupProductosRelacionadosDestino; _productosRelacionadosDestino = value; if (_productosRelacionadosDestino != null) _productosRelacionadosDestino.CollectionChanged += FixupProductosRelacionadosDestino; OnNavigationPropertyChanged("ProductosRelacionadosDestino"); } }
        }
        private TrackableCollection<ProductoRelacionado> _productosRelacionadosOrigen;
        /// <summary>
        /// Holds the rows whose ProductoOrigen is this product, so a row relating a product to
        /// itself can sit in both collections.
        /// </summary>
        [DataMember] public TrackableCollection<ProductoRelacionado> ProductosRelacionadosOrigen
        {
            get { if (_productosRelacionadosOrigen == null) { _productosRelacionadosOrigen = new TrackableCollection<ProductoRelacionado>(); _productosRelacionadosOrigen.CollectionChanged += FixupProductosRelacionadosOrigen; } return _productosRelacionadosOrigen; }
            set { if (!ReferenceEquals(_productosRelacionadosOrigen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_productosRelacionadosOrigen != null) _productosRelacionadosOrigen.CollectionChanged -= FixupProductosRelacionadosOrigen; _productosRelacionadosOrigen = value; if (_productosRelacionadosOrigen != null) _productosRelacionadosOrigen.CollectionChanged += FixupProductosRelacionadosOrigen; OnNavigationPropertyChanged("ProductosRelacionadosOrigen"); } }
        }
        private TrackableCollection<ProductoRestriccion> _restricciones;
        /// <summary>
        /// One-to-many with ProductoRestriccion.Producto as the back reference.
        /// </summary>
        [DataMember] public TrackableCollection<ProductoRestriccion> Restricciones
        {
            get { if (_restricciones == null) { _restricciones = new TrackableCollection<ProductoRestriccion>(); _restricciones.CollectionChanged += FixupRestricciones; } return _restricciones; }
            set { if (!ReferenceEquals(_restricciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_restricciones != null) _restricciones.CollectionChanged -= FixupRestricciones; _restricciones = value; if (_restricciones != null) _restricciones.CollectionChanged += FixupRestricciones; OnNavigationPropertyChanged("Restricciones"); } }
        }
        private TrackableCollection<EncuestaResultPreg> _resultadosPreguntasEncuesta;
        /// <summary>
        /// One-to-many with EncuestaResultPreg.Producto as the back reference.
        /// </summary>
        [DataMember] public TrackableCollection<EncuestaResultPreg> ResultadosPreguntasEncuesta
        {
            get { if (_resultadosPreguntasEncuesta == null) { _resultadosPreguntasEncuesta = new TrackableCollection<EncuestaResultPreg>(); _resultadosPreguntasEncuesta.CollectionChanged += FixupResultadosPreguntasEncuesta; } return _resultadosPreguntasEncuesta; }
            set { if (!ReferenceEquals(_resultadosPreguntasEncuesta, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resultadosPreguntasEncuesta != null) _resultadosPreguntasEncuesta.CollectionChanged -= FixupResultadosPreguntasEncuesta; _resultadosPreguntasEncuesta = value; if (_resultadosPreguntasEncuesta != null) _resultadosPreguntasEncuesta.CollectionChanged += FixupResultadosPreguntasEncuesta; OnNavigationPropertyChanged("ResultadosPreguntasEncuesta"); } }
        }
        private TrackableCollection<SKU> _sKUs;
        /// <summary>
        /// One-to-many with SKU.Producto as the back reference.
        /// </summary>
        [DataMember] public TrackableCollection<SKU> SKUs
        {
            get { if (_sKUs == null) { _sKUs = new TrackableCollection<SKU>(); _sKUs.CollectionChanged += FixupSKUs; } return _sKUs; }
            set { if (!ReferenceEquals(_sKUs, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sKUs != null) _sKUs.CollectionChanged -= FixupSKUs; _sKUs = value; if (_sKUs != null) _sKUs.CollectionChanged += FixupSKUs; OnNavigationPropertyChanged("SKUs"); } }
        }
        private TalleriaProducto _talleria;
        [DataMember] public TalleriaProducto Talleria { get { return _talleria; } set { if (!ReferenceEquals(_talleria, value)) { var previousValue = _talleria; _talleria = value; if (!ChangeTracker.ManualPropertySet) { FixupTalleria(previousValue); OnNavigationPropertyChanged("Talleria"); } } } }
        private Temporada _temporada;
        [DataMember] public Temporada Temporada { get { return _temporada; } set { if (!ReferenceEquals(_temporada, value)) { var previousValue = _temporada; _temporada = value; if (!ChangeTracker.ManualPropertySet) { FixupTemporada(previousValue); OnNavigationPropertyChanged("Temporada"); } } } }
        private UnidadGestion _unidadGestion;
        [DataMember] public UnidadGestion UnidadGestion { get { return _unidadGestion; } set { if (!ReferenceEquals(_unidadGestion, value)) { var previousValue = _unidadGestion; _unidadGestion = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadGestion(previousValue); OnNavigationPropertyChanged("UnidadGestion"); } } } }
        private TrackableCollection<ValorCategoria> _valoresCategoria;
        /// <summary>
        /// Many-to-many like Encuestas: the back link is ValorCategoria.Productos.
        /// </summary>
        [DataMember] public TrackableCollection<ValorCategoria> ValoresCategoria
        {
            get { if (_valoresCategoria == null) { _valoresCategoria = new TrackableCollection<ValorCategoria>(); _valoresCategoria.CollectionChanged += FixupValoresCategoria; } return _valoresCategoria; }
            set { if (!ReferenceEquals(_valoresCategoria, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_valoresCategoria != null) _valoresCategoria.CollectionChanged -= FixupValoresCategoria; _valoresCategoria = value; if (_valoresCategoria != null) _valoresCategoria.CollectionChanged += FixupValoresCategoria; OnNavigationPropertyChanged("ValoresCategoria"); } }
        }

        private long? _iDProductoSustituto;
        /// <summary>
        /// Self-referencing key compared against the substitute's IDProducto. As with IDTemporada,
        /// replacing a mismatched value passes through null inside FixupProductoSustituto before
        /// the new value is stored.
        /// </summary>
        [DataMember] public long? IDProductoSustituto { get { return _iDProductoSustituto; } set { if (_iDProductoSustituto != value) { ChangeTracker.RecordOriginalValue("IDProductoSustituto", _iDProductoSustituto); if (!IsDeserializing && ProductoSustituto != null && ProductoSustituto.IDProducto != value) ProductoSustituto = null; _iDProductoSustituto = value; OnPropertyChanged("IDProductoSustituto"); } } }
        private long? _iDTipoProducto;
        /// <summary>
        /// Nullable key for TipoProducto with the same drop-then-null re-entry as IDTemporada.
        /// </summary>
        [DataMember] public long? IDTipoProducto { get { return _iDTipoProducto; } set { if (_iDTipoProducto != value) { ChangeTracker.RecordOriginalValue("IDTipoProducto", _iDTipoProducto); if (!IsDeserializing && TipoProducto != null && TipoProducto.IDTipoProducto != value) TipoProducto = null; _iDTipoProducto = value; OnPropertyChanged("IDTipoProducto"); } } }
        private Producto _productoSustituto;
        /// <summary>
        /// Navigation to another Producto with no inverse collection, so FixupProductoSustituto
        /// only syncs the key and the tracker.
        /// </summary>
        [DataMember] public Producto ProductoSustituto { get { return _productoSustituto; } set { if (!ReferenceEquals(_productoSustituto, value)) { var previousValue = _productoSustituto; _productoSustituto = value; if (!ChangeTracker.ManualPropertySet) { FixupProductoSustituto(previousValue); OnNavigationPropertyChanged("ProductoSustituto"); } } } }
        private TipoProducto _tipoProducto;
        [DataMember] public TipoProducto TipoProducto { get { return _tipoProducto; } set { if (!ReferenceEquals(_tipoProducto, value)) { var previousValue = _tipoProducto; _tipoProducto = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoProducto(previousValue); OnNavigationPropertyChanged("TipoProducto"); } } } }
        private Unidad _unidadMedida;
        /// <summary>
        /// The three Unidad navigations have no inverse collection on Unidad, and their fixups only
        /// copy IDUnidad into the matching key.
        /// </summary>
        [DataMember] public Unidad UnidadMedida { get { return _unidadMedida; } set { if (!ReferenceEquals(_unidadMedida, value)) { var previousValue = _unidadMedida; _unidadMedida = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadMedida(previousValue); OnNavigationPropertyChanged("UnidadMedida"); } } } }
        private Unidad _unidadStockDefecto;
        [DataMember] public Unidad UnidadStockDefecto { get { return _unidadStockDefecto; } set { if (!ReferenceEquals(_unidadStockDefecto, value)) { var previousValue = _unidadStockDefecto; _unidadStockDefecto = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadStockDefecto(previousValue); OnNavigationPropertyChanged("UnidadStockDefecto"); } } } }
        private Unidad _unidadVtaDefecto;
        [DataMember] public Unidad UnidadVtaDefecto { get { return _unidadVtaDefecto; } set { if (!ReferenceEquals(_unidadVtaDefecto, value)) { var previousValue = _unidadVtaDefecto; _unidadVtaDefecto = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadVtaDefecto(previousValue); OnNavigationPropertyChanged("UnidadVtaDefecto"); } } } }
        #region ChangeTracking
        /// <summary>
        /// Explicit interface event: subscribers must go through an INotifyPropertyChanged
        /// reference, and all of them land on the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Raised after the state update, so a handler already sees Modified when an Unchanged
            // entity was edited.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes leave the state alone; the state moves only through the key
        /// assignments that the fixups make, which go through OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Serialized with the entity, so its state and recorded values travel with it. Every
        /// setter reads it, so the getter's lazy creation guarantees a tracker exists before the
        /// first change.
        /// </summary>
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The state-change handler is attached once, when the tracker is created.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Swapping trackers moves the handler from the old one to the new one. Assigning null
            // is allowed, and the next read builds a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, every
        /// Fixup method returns at once and key setters skip the navigation comparison, so related
        /// objects arrive without this entity adding itself to them again.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// The flag is cleared before tracking is enabled, so any edit after deserialization is
        /// both fixed up and tracked. From this point, changing IDProducto throws unless the state
        /// is Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Reference navigations are set to null, which runs each fixup and removes this product
        /// from the old target's inverse collection, while collections are cleared in place. The
        /// getters create any collection not yet read, so Clear always has an object to act on.
        /// </summary>
        protected virtual void ClearNavigationProperties() { CurvaTalles = null; Encuestas.Clear(); ImagenPrincipal = null; Imagenes.Clear(); LiquidacionesProducto.Clear(); Mailings.Clear(); ProductosEmpresa.Clear(); ProductosRelacionadosDestino.Clear(); ProductosRelacionadosOrigen.Clear(); Restricciones.Clear(); ResultadosPreguntasEncuesta.Clear(); SKUs.Clear(); Talleria = null; Temporada = null; UnidadGestion = null; ValoresCategoria.Clear(); ProductoSustituto = null; TipoProducto = null; UnidadMedida = null; UnidadStockDefecto = null; UnidadVtaDefecto = null; }
        /// <summary>
        /// Keeps CurvaTalles.Productos and IDCurvaTalles in step with the navigation, then updates
        /// the tracker. The same steps, with different names, repeat in FixupImagenPrincipal,
        /// FixupTalleria, FixupTemporada and FixupUnidadGestion.
        /// </summary>
        private void FixupCurvaTalles(CurvaTalles previousValue)
        {
            if (IsDeserializing) return;
            // The Contains check means a previous target that has already dropped this product is
            // left alone.
            if (previousValue != null && previousValue.Productos.Contains(this)) previousValue.Productos.Remove(this);
            // Adds this product to the new target only if it is absent, then copies the key.
            // Because the copied key equals the navigation's own key, the FK setter's mismatch
            // check keeps the navigation.
            if (CurvaTalles != null) { if (!CurvaTalles.Productos.Contains(this)) CurvaTalles.Productos.Add(this); IDCurvaTalles = CurvaTalles.IDCurvaTalles; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the very object now assigned, the navigation is back
                // to its starting point and the entry is removed; otherwise previousValue is
                // recorded. Example: A → B records A; then B → A finds A recorded and current, so
                // the entry is dropped.
                if (ChangeTracker.OriginalValues.ContainsKey("CurvaTalles") && ReferenceEquals(ChangeTracker.OriginalValues["CurvaTalles"], CurvaTalles)) ChangeTracker.OriginalValues.Remove("CurvaTalles");
                else ChangeTracker.RecordOriginalValue("CurvaTalles", previousValue);
                // A newly linked object that is not yet tracking is started, so tracking spreads
                // across the graph as objects are attached.
                if (CurvaTalles != null && !CurvaTalles.ChangeTracker.ChangeTrackingEnabled) CurvaTalles.StartTracking();
            }
        }
        /// <summary>
        /// Collection handler for the many-to-many Encuestas link; it handles NewItems and OldItems
        /// separately, and either list may be null for a given event.
        /// </summary>
        private void FixupEncuestas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added survey gets this product in its Productos unless it is already there.
            // Under tracking, the item is started before the addition is recorded, so the recorded
            // item is already tracking.
            if (e.NewItems != null) foreach (Encuesta item in e.NewItems) { if (!item.Productos.Contains(this)) item.Productos.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Encuestas", item); } }
            // Removal unlinks this product from the survey's Productos and records the removal
            // only while tracking is on.
            if (e.OldItems != null) foreach (Encuesta item in e.OldItems) { if (item.Productos.Contains(this)) item.Productos.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Encuestas", item); }
        }
        /// <summary>
        /// Same steps as FixupCurvaTalles, applied to Imagen.ProductosImagenPrincipal and IDImagen.
        /// </summary>
        private void FixupImagenPrincipal(Imagen previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ProductosImagenPrincipal.Contains(this)) previousValue.ProductosImagenPrincipal.Remove(this);
            if (ImagenPrincipal != null) { if (!ImagenPrincipal.ProductosImagenPrincipal.Contains(this)) ImagenPrincipal.ProductosImagenPrincipal.Add(this); IDImagenPrincipal = ImagenPrincipal.IDImagen; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImagenPrincipal") && ReferenceEquals(ChangeTracker.OriginalValues["ImagenPrincipal"], ImagenPrincipal)) ChangeTracker.OriginalValues.Remove("ImagenPrincipal");
                else ChangeTracker.RecordOriginalValue("ImagenPrincipal", previousValue);
                if (ImagenPrincipal != null && !ImagenPrincipal.ChangeTracker.ChangeTrackingEnabled) ImagenPrincipal.StartTracking();
            }
        }
        /// <summary>
        /// One-to-many handler: adding sets item.Producto to this product. Removing nulls
        /// item.Producto only if it still points here, so a row already moved to another product
        /// keeps its new owner.
        /// </summary>
        private void FixupImagenes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoImagen item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Imagenes", item); } }
            if (e.OldItems != null) foreach (ProductoImagen item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Imagenes", item); }
        }
        /// <summary>
        /// Same one-to-many steps as FixupImagenes, for LiquidacionProducto.
        /// </summary>
        private void FixupLiquidacionesProducto(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (LiquidacionProducto item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("LiquidacionesProducto", item); } }
            if (e.OldItems != null) foreach (LiquidacionProducto item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("LiquidacionesProducto", item); }
        }
        /// <summary>
        /// Same many-to-many steps as FixupEncuestas, for Mailing.Productos.
        /// </summary>
        private void FixupMailings(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Mailing item in e.NewItems) { if (!item.Productos.Contains(this)) item.Productos.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Mailings", item); } }
            if (e.OldItems != null) foreach (Mailing item in e.OldItems) { if (item.Productos.Contains(this)) item.Productos.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Mailings", item); }
        }
        /// <summary>
        /// Same one-to-many steps as FixupImagenes, for ProductoEmpresa.
        /// </summary>
        private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoEmpresa item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresa", item); } }
            if (e.OldItems != null) foreach (ProductoEmpresa item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item); }
        }
        /// <summary>
        /// Sets or clears ProductoDestino on each row, leaving ProductoOrigen untouched.
        /// </summary>
        private void FixupProductosRelacionadosDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoRelacionado item in e.NewItems) { item.ProductoDestino = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ProductosRelacionadosDestino", item); } }
            if (e.OldItems != null) foreach (ProductoRelacionado item in e.OldItems) { if (ReferenceEquals(item.ProductoDestino, this)) item.ProductoDestino = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ProductosRelacionadosDestino", item); }
        }
        /// <summary>
        /// Mirror of the Destino handler, acting on ProductoOrigen.
        /// </summary>
        private void FixupProductosRelacionadosOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoRelacionado item in e.NewItems) { item.ProductoOrigen = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ProductosRelacionadosOrigen", item); } }
            if (e.OldItems != null) foreach (ProductoRelacionado item in e.OldItems) { if (ReferenceEquals(item.ProductoOrigen, this)) item.ProductoOrigen = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ProductosRelacionadosOrigen", item); }
        }
        /// <summary>
        /// Same one-to-many steps as FixupImagenes, for ProductoRestriccion.
        /// </summary>
        private void FixupRestricciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoRestriccion item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Restricciones", item); } }
            if (e.OldItems != null) foreach (ProductoRestriccion item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Restricciones", item); }
        }
        /// <summary>
        /// Same one-to-many steps as FixupImagenes, for EncuestaResultPreg.
        /// </summary>
        private void FixupResultadosPreguntasEncuesta(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (EncuestaResultPreg item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResultadosPreguntasEncuesta", item); } }
            if (e.OldItems != null) foreach (EncuestaResultPreg item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResultadosPreguntasEncuesta", item); }
        }
        /// <summary>
        /// Same one-to-many steps as FixupImagenes, for SKU.
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (SKU item in e.NewItems) { item.Producto = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item); } }
            if (e.OldItems != null) foreach (SKU item in e.OldItems) { if (ReferenceEquals(item.Producto, this)) item.Producto = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item); }
        }
        /// <summary>
        /// Syncs TalleriaProducto.Productos and IDTalleria. When Talleria becomes null, IDTalleria
        /// keeps its old value.
        /// </summary>
        private void FixupTalleria(TalleriaProducto previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Productos.Contains(this)) previousValue.Productos.Remove(this);
            if (Talleria != null) { if (!Talleria.Productos.Contains(this)) Talleria.Productos.Add(this); IDTalleria = Talleria.IDTalleria; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Talleria") && ReferenceEquals(ChangeTracker.OriginalValues["Talleria"], Talleria)) ChangeTracker.OriginalValues.Remove("Talleria");
                else ChangeTracker.RecordOriginalValue("Talleria", previousValue);
                if (Talleria != null && !Talleria.ChangeTracker.ChangeTrackingEnabled) Talleria.StartTracking();
            }
        }
        private void FixupTemporada(Temporada previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Productos.Contains(this)) previousValue.Productos.Remove(this);
            // Besides the shared steps, this fixup and the two below null the nullable key when
            // the navigation is cleared, unless ManualPropertySet is on.
            if (Temporada != null) { if (!Temporada.Productos.Contains(this)) Temporada.Productos.Add(this); IDTemporada = Temporada.IDTemporada; }
            else if (!ChangeTracker.ManualPropertySet) IDTemporada = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Temporada") && ReferenceEquals(ChangeTracker.OriginalValues["Temporada"], Temporada)) ChangeTracker.OriginalValues.Remove("Temporada");
                else ChangeTracker.RecordOriginalValue("Temporada", previousValue);
                if (Temporada != null && !Temporada.ChangeTracker.ChangeTrackingEnabled) Temporada.StartTracking();
            }
        }
        private void FixupUnidadGestion(UnidadGestion previousValue)
        {
            if (IsDeserializing) return;
            // Syncs UnidadGestion.Productos and IDUnidadGestion; there is no null branch, since
            // the key is a non-nullable long.
            if (previousValue != null && previousValue.Productos.Contains(this)) previousValue.Productos.Remove(this);
            if (UnidadGestion != null) { if (!UnidadGestion.Productos.Contains(this)) UnidadGestion.Productos.Add(this); IDUnidadGestion = UnidadGestion.IDUnidadGestion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadGestion"], UnidadGestion)) ChangeTracker.OriginalValues.Remove("UnidadGestion");
                else ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled) UnidadGestion.StartTracking();
            }
        }
        /// <summary>
        /// Same many-to-many steps as FixupEncuestas, for ValorCategoria.Productos.
        /// </summary>
        private void FixupValoresCategoria(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ValorCategoria item in e.NewItems) { if (!item.Productos.Contains(this)) item.Productos.Add(this); if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ValoresCategoria", item); } }
            if (e.OldItems != null) foreach (ValorCategoria item in e.OldItems) { if (item.Productos.Contains(this)) item.Productos.Remove(this); if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ValoresCategoria", item); }
        }
        private void FixupProductoSustituto(Producto previousValue)
        {
            if (IsDeserializing) return;
            // With no inverse collection, only the key is synced. Assigning a substitute copies
            // its IDProducto, and clearing it sets IDProductoSustituto to null.
            if (ProductoSustituto != null) { IDProductoSustituto = ProductoSustituto.IDProducto; }
            else if (!ChangeTracker.ManualPropertySet) IDProductoSustituto = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoSustituto") && ReferenceEquals(ChangeTracker.OriginalValues["ProductoSustituto"], ProductoSustituto)) ChangeTracker.OriginalValues.Remove("ProductoSustituto");
                else ChangeTracker.RecordOriginalValue("ProductoSustituto", previousValue);
                if (ProductoSustituto != null && !ProductoSustituto.ChangeTracker.ChangeTrackingEnabled) ProductoSustituto.StartTracking();
            }
        }
        private void FixupTipoProducto(TipoProducto previousValue)
        {
            if (IsDeserializing) return;
            // Copies TipoProducto.IDTipoProducto into the key, or nulls the key when the
            // navigation is cleared.
            if (TipoProducto != null) { IDTipoProducto = TipoProducto.IDTipoProducto; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoProducto = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoProducto") && ReferenceEquals(ChangeTracker.OriginalValues["TipoProducto"], TipoProducto)) ChangeTracker.OriginalValues.Remove("TipoProducto");
                else ChangeTracker.RecordOriginalValue("TipoProducto", previousValue);
                if (TipoProducto != null && !TipoProducto.ChangeTracker.ChangeTrackingEnabled) TipoProducto.StartTracking();
            }
        }
        private void FixupUnidadMedida(Unidad previousValue)
        {
            if (IsDeserializing) return;
            // Copies IDUnidad when a unit is assigned; clearing the navigation leaves the
            // non-nullable key as it was. The two fixups below follow the same pattern.
            if (UnidadMedida != null) { IDUnidadMedida = UnidadMedida.IDUnidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadMedida") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadMedida"], UnidadMedida)) ChangeTracker.OriginalValues.Remove("UnidadMedida");
                else ChangeTracker.RecordOriginalValue("UnidadMedida", previousValue);
                if (UnidadMedida != null && !UnidadMedida.ChangeTracker.ChangeTrackingEnabled) UnidadMedida.StartTracking();
            }
        }
        private void FixupUnidadStockDefecto(Unidad previousValue)
        {
            if (IsDeserializing) return;
            if (UnidadStockDefecto != null) { IDUnidadStockDefecto = UnidadStockDefecto.IDUnidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadStockDefecto") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadStockDefecto"], UnidadStockDefecto)) ChangeTracker.OriginalValues.Remove("UnidadStockDefecto");
                else ChangeTracker.RecordOriginalValue("UnidadStockDefecto", previousValue);
                if (UnidadStockDefecto != null && !UnidadStockDefecto.ChangeTracker.ChangeTrackingEnabled) UnidadStockDefecto.StartTracking();
            }
        }
        private void FixupUnidadVtaDefecto(Unidad previousValue)
        {
            if (IsDeserializing) return;
            if (UnidadVtaDefecto != null) { IDUnidadVtaDefecto = UnidadVtaDefecto.IDUnidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadVtaDefecto") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadVtaDefecto"], UnidadVtaDefecto)) ChangeTracker.OriginalValues.Remove("UnidadVtaDefecto");
                else ChangeTracker.RecordOriginalValue("UnidadVtaDefecto", previousValue);
                if (UnidadVtaDefecto != null && !UnidadVtaDefecto.ChangeTracker.ChangeTrackingEnabled) UnidadVtaDefecto.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, so any change there must stay consistent with
        /// the ID-based GetHashCode that follows.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
