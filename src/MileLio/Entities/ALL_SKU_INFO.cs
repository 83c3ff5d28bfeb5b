/*
 * Holds one row of a read view that joins a company SKU with its product, management unit,
 * quality, size, barcode, season, tax rate and status flags. The row is serialized by DataContract
 * and tracks its own changes. A setter ignores a value equal to the current one. Otherwise it
 * records the old value, or for the key checks that the change is allowed, then stores the value
 * and calls OnPropertyChanged, which marks the row Modified and notifies listeners. The tracker is
 * created lazily, and tracking is switched on when deserialization completes.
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
    /// <summary>Row of the ALL_SKU_INFO view: one SKU of a company with its product, quality, size and one of its barcodes, for searches.</summary>
    [DataContract(IsReference = true)]
    public partial class ALL_SKU_INFO : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iD_SKU_Empresa; } }
        /// <summary>
        /// StaticIDPropertyName and IDPropertyName both name ID_SKU_Empresa, the single key column
        /// that ID returns.
        /// </summary>
        public static string StaticIDPropertyName { get { return "ID_SKU_Empresa"; } }
        public string IDPropertyName { get { return "ID_SKU_Empresa"; } }
        /// <summary>
        /// True in both forms, because the key is one property, not a composite.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field of the key. The ID getter reads it directly, without going through the
        /// setter's checks.
        /// </summary>
        private long _iD_SKU_Empresa;
        /// <summary>
        /// The key may change only while tracking is off or the row is Added. A tracked Unchanged
        /// or Modified row throws InvalidOperationException. No original value is recorded for the
        /// key, and assigning the same value does nothing and never throws.
        /// </summary>
        [DataMember] public long ID_SKU_Empresa { get { return _iD_SKU_Empresa; } set { if (_iD_SKU_Empresa != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'ID_SKU_Empresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iD_SKU_Empresa = value; OnPropertyChanged("ID_SKU_Empresa"); } } }
        private long _iD_SKU;
        /// <summary>
        /// Non-key setters record the old value before overwriting it, because it would be lost
        /// after the assignment. An equal value skips both the record and the state change.
        /// </summary>
        [DataMember] public long ID_SKU { get { return _iD_SKU; } set { if (_iD_SKU != value) { ChangeTracker.RecordOriginalValue("ID_SKU", _iD_SKU); _iD_SKU = value; OnPropertyChanged("ID_SKU"); } } }
        private long _iD_Calidad;
        [DataMember] public long ID_Calidad { get { return _iD_Calidad; } set { if (_iD_Calidad != value) { ChangeTracker.RecordOriginalValue("ID_Calidad", _iD_Calidad); _iD_Calidad = value; OnPropertyChanged("ID_Calidad"); } } }
        private long _iD_Producto;
        [DataMember] public long ID_Producto { get { return _iD_Producto; } set { if (_iD_Producto != value) { ChangeTracker.RecordOriginalValue("ID_Producto", _iD_Producto); _iD_Producto = value; OnPropertyChanged("ID_Producto"); } } }
        private long _iD_Producto_Empresa;
        [DataMember] public long ID_Producto_Empresa { get { return _iD_Producto_Empresa; } set { if (_iD_Producto_Empresa != value) { ChangeTracker.RecordOriginalValue("ID_Producto_Empresa", _iD_Producto_Empresa); _iD_Producto_Empresa = value; OnPropertyChanged("ID_Producto_Empresa"); } } }
        private string _nombre_Producto;
        /// <summary>
        /// String properties compare by value, so assigning an equal string from another instance
        /// leaves the row Unchanged.
        /// </summary>
        [DataMember] public string Nombre_Producto { get { return _nombre_Producto; } set { if (_nombre_Producto != value) { ChangeTracker.RecordOriginalValue("Nombre_Producto", _nombre_Producto); _nombre_Producto = value; OnPropertyChanged("Nombre_Producto"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private long _iD_Unidad_Gestion;
        [DataMember] public long ID_Unidad_Gestion { get { return _iD_Unidad_Gestion; } set { if (_iD_Unidad_Gestion != value) { ChangeTracker.RecordOriginalValue("ID_Unidad_Gestion", _iD_Unidad_Gestion); _iD_Unidad_Gestion = value; OnPropertyChanged("ID_Unidad_Gestion"); } } }
        private string _unidad_Gestion_Nombre;
        [DataMember] public string Unidad_Gestion_Nombre { get { return _unidad_Gestion_Nombre; } set { if (_unidad_Gestion_Nombre != value) { ChangeTracker.RecordOriginalValue("Unidad_Gestion_Nombre", _unidad_Gestion_Nombre); _unidad_Gestion_Nombre = value; OnPropertyChanged("Unidad_Gestion_Nombre"); } } }
        private string _codigo_Interno;
        [DataMember] public string Codigo_Interno { get { return _codigo_Interno; } set { if (_codigo_Interno != value) { ChangeTracker.RecordOriginalValue("Codigo_Interno", _codigo_Interno); _codigo_Interno = value; OnPropertyChanged("Codigo_Interno"); } } }
        private string _cALIDAD_COD;
        [DataMember] public string CALIDAD_COD { get { return _cALIDAD_COD; } set { if (_cALIDAD_COD != value) { ChangeTracker.RecordOriginalValue("CALIDAD_COD", _cALIDAD_COD); _cALIDAD_COD = value; OnPropertyChanged("CALIDAD_COD"); } } }
        private string _calidad_Nombre;
        [DataMember] public string Calidad_Nombre { get { return _calidad_Nombre; } set { if (_calidad_Nombre != value) { ChangeTracker.RecordOriginalValue("Calidad_Nombre", _calidad_Nombre); _calidad_Nombre = value; OnPropertyChanged("Calidad_Nombre"); } } }
        private long _iD_Talle;
        [DataMember] public long ID_Talle { get { return _iD_Talle; } set { if (_iD_Talle != value) { ChangeTracker.RecordOriginalValue("ID_Talle", _iD_Talle); _iD_Talle = value; OnPropertyChanged("ID_Talle"); } } }
        private bool _es_Saldo;
        [DataMember] public bool Es_Saldo { get { return _es_Saldo; } set { if (_es_Saldo != value) { ChangeTracker.RecordOriginalValue("Es_Saldo", _es_Saldo); _es_Saldo = value; OnPropertyChanged("Es_Saldo"); } } }
        private bool _a_Liquidar;
        [DataMember] public bool A_Liquidar { get { return _a_Liquidar; } set { if (_a_Liquidar != value) { ChangeTracker.RecordOriginalValue("A_Liquidar", _a_Liquidar); _a_Liquidar = value; OnPropertyChanged("A_Liquidar"); } } }
        private bool _saldo_Nivel_Producto;
        [DataMember] public bool Saldo_Nivel_Producto { get { return _saldo_Nivel_Producto; } set { if (_saldo_Nivel_Producto != value) { ChangeTracker.RecordOriginalValue("Saldo_Nivel_Producto", _saldo_Nivel_Producto); _saldo_Nivel_Producto = value; OnPropertyChanged("Saldo_Nivel_Producto"); } } }
        private string _codigo_Barras;
        [DataMember] public string Codigo_Barras { get { return _codigo_Barras; } set { if (_codigo_Barras != value) { ChangeTracker.RecordOriginalValue("Codigo_Barras", _codigo_Barras); _codigo_Barras = value; OnPropertyChanged("Codigo_Barras"); } } }
        private long _iD_Codigo_Barra;
        [DataMember] public long ID_Codigo_Barra { get { return _iD_Codigo_Barra; } set { if (_iD_Codigo_Barra != value) { ChangeTracker.RecordOriginalValue("ID_Codigo_Barra", _iD_Codigo_Barra); _iD_Codigo_Barra = value; OnPropertyChanged("ID_Codigo_Barra"); } } }
        private bool _cOD_BARRA_ES_INTERNO;
        [DataMember] public bool COD_BARRA_ES_INTERNO { get { return _cOD_BARRA_ES_INTERNO; } set { if (_cOD_BARRA_ES_INTERNO != value) { ChangeTracker.RecordOriginalValue("COD_BARRA_ES_INTERNO", _cOD_BARRA_ES_INTERNO); _cOD_BARRA_ES_INTERNO = value; OnPropertyChanged("COD_BARRA_ES_INTERNO"); } } }
        private string _tEMPORADA_NOMBRE;
        [DataMember] public string TEMPORADA_NOMBRE { get { return _tEMPORADA_NOMBRE; } set { if (_tEMPORADA_NOMBRE != value) { ChangeTracker.RecordOriginalValue("TEMPORADA_NOMBRE", _tEMPORADA_NOMBRE); _tEMPORADA_NOMBRE = value; OnPropertyChanged("TEMPORADA_NOMBRE"); } } }
        private long? _iD_Temporada;
        /// <summary>
        /// Nullable comparisons are lifted: null to a value, or a value to null, counts as a
        /// change, while null to null does not.
        /// </summary>
        [DataMember] public long? ID_Temporada { get { return _iD_Temporada; } set { if (_iD_Temporada != value) { ChangeTracker.RecordOriginalValue("ID_Temporada", _iD_Temporada); _iD_Temporada = value; OnPropertyChanged("ID_Temporada"); } } }
        private double _impuesto_Tasa;
        [DataMember] public double Impuesto_Tasa { get { return _impuesto_Tasa; } set { if (_impuesto_Tasa != value) { ChangeTracker.RecordOriginalValue("Impuesto_Tasa", _impuesto_Tasa); _impuesto_Tasa = value; OnPropertyChanged("Impuesto_Tasa"); } } }
        private long? _iD_Imagen_Principal;
        [DataMember] public long? ID_Imagen_Principal { get { return _iD_Imagen_Principal; } set { if (_iD_Imagen_Principal != value) { ChangeTracker.RecordOriginalValue("ID_Imagen_Principal", _iD_Imagen_Principal); _iD_Imagen_Principal = value; OnPropertyChanged("ID_Imagen_Principal"); } } }
        private bool _importado;
        [DataMember] public bool Importado { get { return _importado; } set { if (_importado != value) { ChangeTracker.RecordOriginalValue("Importado", _importado); _importado = value; OnPropertyChanged("Importado"); } } }
        private bool _tAG_ON;
        [DataMember] public bool TAG_ON { get { return _tAG_ON; } set { if (_tAG_ON != value) { ChangeTracker.RecordOriginalValue("TAG_ON", _tAG_ON); _tAG_ON = value; OnPropertyChanged("TAG_ON"); } } }
        private int _estado;
        [DataMember] public int Estado { get { return _estado; } set { if (_estado != value) { ChangeTracker.RecordOriginalValue("Estado", _estado); _estado = value; OnPropertyChanged("Estado"); } } }
        private int _tTemporalidad;
        [DataMember] public int tTemporalidad { get { return _tTemporalidad; } set { if (_tTemporalidad != value) { ChangeTracker.RecordOriginalValue("tTemporalidad", _tTemporalidad); _tTemporalidad = value; OnPropertyChanged("tTemporalidad"); } } }
        private DateTime? _fecha_Inicio_Venta;
        [DataMember] public DateTime? Fecha_Inicio_Venta { get { return _fecha_Inicio_Venta; } set { if (_fecha_Inicio_Venta != value) { ChangeTracker.RecordOriginalValue("Fecha_Inicio_Venta", _fecha_Inicio_Venta); _fecha_Inicio_Venta = value; OnPropertyChanged("Fecha_Inicio_Venta"); } } }
        private long? _iD_PROVEEDOR;
        [DataMember] public long? ID_PROVEEDOR { get { return _iD_PROVEEDOR; } set { if (_iD_PROVEEDOR != value) { ChangeTracker.RecordOriginalValue("ID_PROVEEDOR", _iD_PROVEEDOR); _iD_PROVEEDOR = value; OnPropertyChanged("ID_PROVEEDOR"); } } }
        private long? _iD_Tipo_Producto;
        [DataMember] public long? ID_Tipo_Producto { get { return _iD_Tipo_Producto; } set { if (_iD_Tipo_Producto != value) { ChangeTracker.RecordOriginalValue("ID_Tipo_Producto", _iD_Tipo_Producto); _iD_Tipo_Producto = value; OnPropertyChanged("ID_Tipo_Producto"); } } }
        private bool _activo;
        [DataMember] public bool Activo { get { return _activo; } set { if (_activo != value) { ChangeTracker.RecordOriginalValue("Activo", _activo); _activo = value; OnPropertyChanged("Activo"); } } }
        private bool _borrado_Producto;
        [DataMember] public bool Borrado_Producto { get { return _borrado_Producto; } set { if (_borrado_Producto != value) { ChangeTracker.RecordOriginalValue("Borrado_Producto", _borrado_Producto); _borrado_Producto = value; OnPropertyChanged("Borrado_Producto"); } } }
        private bool _borrado_SKU_EMPRESA;
        [DataMember] public bool Borrado_SKU_EMPRESA { get { return _borrado_SKU_EMPRESA; } set { if (_borrado_SKU_EMPRESA != value) { ChangeTracker.RecordOriginalValue("Borrado_SKU_EMPRESA", _borrado_SKU_EMPRESA); _borrado_SKU_EMPRESA = value; OnPropertyChanged("Borrado_SKU_EMPRESA"); } } }
        private bool _estadistica_Reportes;
        [DataMember] public bool Estadistica_Reportes { get { return _estadistica_Reportes; } set { if (_estadistica_Reportes != value) { ChangeTracker.RecordOriginalValue("Estadistica_Reportes", _estadistica_Reportes); _estadistica_Reportes = value; OnPropertyChanged("Estadistica_Reportes"); } } }

        private long _iD_Empresa;
        [DataMember] public long ID_Empresa { get { return _iD_Empresa; } set { if (_iD_Empresa != value) { ChangeTracker.RecordOriginalValue("ID_Empresa", _iD_Empresa); _iD_Empresa = value; OnPropertyChanged("ID_Empresa"); } } }
        #region ChangeTracking
        /// <summary>
        /// Handlers added through INotifyPropertyChanged go into the private _propertyChanged
        /// event, which is the event the On*Changed methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The state moves even when nobody listens. A row that is already Added or Deleted
            // keeps that state, so a pending insert or delete is not turned into an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Listeners are notified after the state change, so a handler that reads
            // ChangeTracker.State already sees Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify listeners and leave the tracking state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// The tracker is a DataMember, so it is serialized together with the row's columns.
        /// </summary>
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first read and subscribed at once, so every access,
            // including one from a setter, finds a tracker wired to HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Replacing the tracker unsubscribes the old one first, so a discarded tracker can no
            // longer clear this row's navigations. Null is accepted, and the next get then creates
            // a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on once deserialization completes. From then on a received row
        /// records original values and refuses key changes unless it is Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Empty because this row declares no navigation properties to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        /// <summary>
        /// No validation rules and no unique constraints are declared for this row.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, and GetHashCode below has to agree with it for
        /// hashed collections to work.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
