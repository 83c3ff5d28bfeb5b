/*
 * Represents one VWControlFormularios row as a tracked, serializable entity keyed by
 * IDVWControlFormularios, with audit columns for creation and last modification. Setters share one
 * sequence: skip equal values, record the previous value, store, and notify, with the notification
 * moving the tracker's state. The lazily built ObjectChangeTracker is the state shared by setters,
 * the state-change handler and the deserialization callbacks, and it travels in the serialized
 * data as a DataMember. Validation and the unique-key list are empty for this entity.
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
    public partial class VWControlFormularios : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDVWControlFormularios; } }
        public static string StaticIDPropertyName { get { return "IDVWControlFormularios"; } }
        public string IDPropertyName { get { return "IDVWControlFormularios"; } }
        /// <summary>
        /// Reported as true because the key is the single column named by StaticIDPropertyName.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field for the key; ID and IDVWControlFormularios both read it, so the two always
        /// agree.
        /// </summary>
        private long _iDVWControlFormularios;
        /// <summary>
        /// The key can move only while ChangeTrackingEnabled is false or the state is Added: an
        /// Added entity can go from 0 to 42, while a Modified one with tracking on throws and keeps
        /// its old key.
        /// </summary>
        [DataMember] public long IDVWControlFormularios { get { return _iDVWControlFormularios; } set { if (_iDVWControlFormularios != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDVWControlFormularios' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDVWControlFormularios = value; OnPropertyChanged("IDVWControlFormularios"); } } }
        private long _iDDocFormularioOAnulacion;
        /// <summary>
        /// Each scalar setter passes its own name as a string literal to RecordOriginalValue and
        /// OnPropertyChanged; a rename must update both literals or changes are reported under the
        /// old name.
        /// </summary>
        [DataMember] public long IDDocFormularioOAnulacion { get { return _iDDocFormularioOAnulacion; } set { if (_iDDocFormularioOAnulacion != value) { ChangeTracker.RecordOriginalValue("IDDocFormularioOAnulacion", _iDDocFormularioOAnulacion); _iDDocFormularioOAnulacion = value; OnPropertyChanged("IDDocFormularioOAnulacion"); } } }
        private string _tipoRegistro;
        [DataMember] public string TipoRegistro { get { return _tipoRegistro; } set { if (_tipoRegistro != value) { ChangeTracker.RecordOriginalValue("TipoRegistro", _tipoRegistro); _tipoRegistro = value; OnPropertyChanged("TipoRegistro"); } } }
        private DateTime? _fechaImpresion;
        /// <summary>
        /// For a nullable column, null and a value are unequal, so clearing FechaImpresion or
        /// setting it for the first time both record the prior value and notify; null over null
        /// does nothing.
        /// </summary>
        [DataMember] public DateTime? FechaImpresion { get { return _fechaImpresion; } set { if (_fechaImpresion != value) { ChangeTracker.RecordOriginalValue("FechaImpresion", _fechaImpresion); _fechaImpresion = value; OnPropertyChanged("FechaImpresion"); } } }
        private long _iDFormulario;
        [DataMember] public long IDFormulario { get { return _iDFormulario; } set { if (_iDFormulario != value) { ChangeTracker.RecordOriginalValue("IDFormulario", _iDFormulario); _iDFormulario = value; OnPropertyChanged("IDFormulario"); } } }
        private long _iDSucursal;
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private long _iD_Apertura_Caja;
        /// <summary>
        /// The underscored name is used as it stands in both string literals.
        /// </summary>
        [DataMember] public long ID_Apertura_Caja { get { return _iD_Apertura_Caja; } set { if (_iD_Apertura_Caja != value) { ChangeTracker.RecordOriginalValue("ID_Apertura_Caja", _iD_Apertura_Caja); _iD_Apertura_Caja = value; OnPropertyChanged("ID_Apertura_Caja"); } } }
        private long _numeroPreImpreso;
        [DataMember] public long NumeroPreImpreso { get { return _numeroPreImpreso; } set { if (_numeroPreImpreso != value) { ChangeTracker.RecordOriginalValue("NumeroPreImpreso", _numeroPreImpreso); _numeroPreImpreso = value; OnPropertyChanged("NumeroPreImpreso"); } } }
        private string _seriePreImpresa;
        [DataMember] public string SeriePreImpresa { get { return _seriePreImpresa; } set { if (_seriePreImpresa != value) { ChangeTracker.RecordOriginalValue("SeriePreImpresa", _seriePreImpresa); _seriePreImpresa = value; OnPropertyChanged("SeriePreImpresa"); } } }
        private long _iDTipoDocumento;
        [DataMember] public long IDTipoDocumento { get { return _iDTipoDocumento; } set { if (_iDTipoDocumento != value) { ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento); _iDTipoDocumento = value; OnPropertyChanged("IDTipoDocumento"); } } }
        private string _serieYNumeroPreImpreso;
        [DataMember] public string SerieYNumeroPreImpreso { get { return _serieYNumeroPreImpreso; } set { if (_serieYNumeroPreImpreso != value) { ChangeTracker.RecordOriginalValue("SerieYNumeroPreImpreso", _serieYNumeroPreImpreso); _serieYNumeroPreImpreso = value; OnPropertyChanged("SerieYNumeroPreImpreso"); } } }
        private string _serieYNumeroInterno;
        [DataMember] public string SerieYNumeroInterno { get { return _serieYNumeroInterno; } set { if (_serieYNumeroInterno != value) { ChangeTracker.RecordOriginalValue("SerieYNumeroInterno", _serieYNumeroInterno); _serieYNumeroInterno = value; OnPropertyChanged("SerieYNumeroInterno"); } } }
        private long? _numeroInterno;
        /// <summary>
        /// NumeroInterno is nullable while NumeroPreImpreso is not, so only the former can hold no
        /// value; NumeroPreImpreso reads 0 until assigned.
        /// </summary>
        [DataMember] public long? NumeroInterno { get { return _numeroInterno; } set { if (_numeroInterno != value) { ChangeTracker.RecordOriginalValue("NumeroInterno", _numeroInterno); _numeroInterno = value; OnPropertyChanged("NumeroInterno"); } } }
        private string _serieInterna;
        [DataMember] public string SerieInterna { get { return _serieInterna; } set { if (_serieInterna != value) { ChangeTracker.RecordOriginalValue("SerieInterna", _serieInterna); _serieInterna = value; OnPropertyChanged("SerieInterna"); } } }
        private long _usrCreacion;
        /// <summary>
        /// UsrCreacion and FechaCreacion are non-nullable and read 0 and DateTime.MinValue until
        /// set, while the modification pair stays null until assigned.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }

        #region ChangeTracking
        /// <summary>
        /// Explicitly implemented, so callers subscribe through an INotifyPropertyChanged
        /// reference; the private event has no DataMember, so subscribers are not serialized and a
        /// deserialized copy starts with none.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading ChangeTracker here creates the tracker if needed, so the first setter called
            // on a new object builds it before its state is checked.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Listeners run only when at least one is subscribed, synchronously on the setter's
            // thread, after the state change.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes notify listeners without touching ChangeTracker.State, unlike scalar
        /// changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unhooks the handler from the old tracker first so it no longer calls into this
            // entity; null is accepted, and the next read of ChangeTracker then makes a new one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// IsDeserializing is true only between this callback and the one below.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Empty list: no unique constraints are declared for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
