/*
 * Holds one cash count with dates, totals, comments, an audit state and a count type. It links to
 * a Caja, two users, an optional opening count of the same type (AperturaCaja), and four child
 * collections. Scalar setters record old values and mark the entity Modified unless it is Added or
 * Deleted. Reference setters run Fixup methods that copy keys into foreign-key properties, update
 * the Caja side of its link, and record previous references. Collection fixups, driven by
 * CollectionChanged, point each added child back here and record additions and removals.
 * Foreign-key setters drop references whose key no longer matches, and IsDeserializing suspends
 * every fixup until deserialization completes and tracking is switched on.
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
    [KnownType(typeof(Caja))]
    [KnownType(typeof(DocumentoFormularioOtros))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(Recibo))]
    [KnownType(typeof(ArqueoValorCaja))]
    public partial class ArqueoCaja : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDArqueoCaja; } }
        /// <summary>
        /// The static and instance members report the same single key property, IDArqueoCaja.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDArqueoCaja"; } }
        public string IDPropertyName { get { return "IDArqueoCaja"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDArqueoCaja;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; otherwise a
        /// different value throws. Assigning the current value does nothing. The key's old value is
        /// never recorded.
        /// </summary>
        [DataMember] public long IDArqueoCaja { get { return _iDArqueoCaja; } set { if (_iDArqueoCaja != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDArqueoCaja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDArqueoCaja = value; OnPropertyChanged("IDArqueoCaja"); } } }
        private bool _activeForReplication;
        /// <summary>
        /// A plain tracked flag: changing it records the old value and marks the entity Modified
        /// like any other scalar.
        /// </summary>
        [DataMember] public bool ActiveForReplication { get { return _activeForReplication; } set { if (_activeForReplication != value) { ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication); _activeForReplication = value; OnPropertyChanged("ActiveForReplication"); } } }
        private ArqueoCaja _aperturaCaja;
        /// <summary>
        /// Reference to another ArqueoCaja. Change is decided by reference; with ManualPropertySet
        /// on, only the field is assigned, and IDAperturaCaja and OriginalValues are left as they
        /// were.
        /// </summary>
        [DataMember] public ArqueoCaja AperturaCaja { get { return _aperturaCaja; } set { if (!ReferenceEquals(_aperturaCaja, value)) { var previousValue = _aperturaCaja; _aperturaCaja = value; if (!ChangeTracker.ManualPropertySet) { FixupAperturaCaja(previousValue); OnNavigationPropertyChanged("AperturaCaja"); } } } }
        private string _comentarios;
        [DataMember] public string Comentarios { get { return _comentarios; } set { if (_comentarios != value) { ChangeTracker.RecordOriginalValue("Comentarios", _comentarios); _comentarios = value; OnPropertyChanged("Comentarios"); } } }
        private string _comentariosAuditoría;
        /// <summary>
        /// The property name includes an accented letter, and the same string keys its original
        /// value; a rename must keep the two in step.
        /// </summary>
        [DataMember] public string ComentariosAuditoría { get { return _comentariosAuditoría; } set { if (_comentariosAuditoría != value) { ChangeTracker.RecordOriginalValue("ComentariosAuditoría", _comentariosAuditoría); _comentariosAuditoría = value; OnPropertyChanged("ComentariosAuditoría"); } } }
        private string _comentariosEntrega;
        [DataMember] public string ComentariosEntrega { get { return _comentariosEntrega; } set { if (_comentariosEntrega != value) { ChangeTracker.RecordOriginalValue("ComentariosEntrega", _comentariosEntrega); _comentariosEntrega = value; OnPropertyChanged("ComentariosEntrega"); } } }
        private DateTime _fecha;
        [DataMember] public DateTime Fecha { get { return _fecha; } set { if (_fecha != value) { ChangeTracker.RecordOriginalValue("Fecha", _fecha); _fecha = value; OnPropertyChanged("Fecha"); } } }
        private DateTime? _fechaEntrega;
        [DataMember] public DateTime? FechaEntrega { get { return _fechaEntrega; } set { if (_fechaEntrega != value) { ChangeTracker.RecordOriginalValue("FechaEntrega", _fechaEntrega); _fechaEntrega = value; OnPropertyChanged("FechaEntrega"); } } }
        private DateTime? _fechaPasajeContabilidad;
        [DataMember] public DateTime? FechaPasajeContabilidad { get { return _fechaPasajeContabilidad; } set { if (_fechaPasajeContabilidad != value) { ChangeTracker.RecordOriginalValue("FechaPasajeContabilidad", _fechaPasajeContabilidad); _fechaPasajeContabilidad = value; OnPropertyChanged("FechaPasajeContabilidad"); } } }
        private long? _iDAperturaCaja;
        /// <summary>
        /// Nullable foreign key for AperturaCaja. Trace setting 7 while AperturaCaja.IDArqueoCaja
        /// is 5: AperturaCaja is nulled, and FixupAperturaCaja sets IDAperturaCaja to null through
        /// this same setter. Control then returns here, and the field ends up 7 with no reference
        /// loaded.
        /// </summary>
        [DataMember] public long? IDAperturaCaja { get { return _iDAperturaCaja; } set { if (_iDAperturaCaja != value) { ChangeTracker.RecordOriginalValue("IDAperturaCaja", _iDAperturaCaja); if (!IsDeserializing && AperturaCaja != null && AperturaCaja.IDArqueoCaja != value) AperturaCaja = null; _iDAperturaCaja = value; OnPropertyChanged("IDAperturaCaja"); } } }
        private long _iDCaja;
        /// <summary>
        /// Foreign key for Caja. A loaded Caja with a different IDCaja is nulled first, which
        /// removes this count from that Caja's ArqueosCaja; the new value is then stored.
        /// </summary>
        [DataMember] public long IDCaja { get { return _iDCaja; } set { if (_iDCaja != value) { ChangeTracker.RecordOriginalValue("IDCaja", _iDCaja); if (!IsDeserializing && Caja != null && Caja.IDCaja != value) Caja = null; _iDCaja = value; OnPropertyChanged("IDCaja"); } } }
        private long? _iDUsuarioAuditoria;
        /// <summary>
        /// Nullable foreign key for UsuarioAuditoria; a loaded user whose IDUsuario differs is
        /// dropped first, and FixupUsuarioAuditoria then nulls this key before the outer setter
        /// stores the new value.
        /// </summary>
        [DataMember] public long? IDUsuarioAuditoria { get { return _iDUsuarioAuditoria; } set { if (_iDUsuarioAuditoria != value) { ChangeTracker.RecordOriginalValue("IDUsuarioAuditoria", _iDUsuarioAuditoria); if (!IsDeserializing && UsuarioAuditoria != null && UsuarioAuditoria.IDUsuario != value) UsuarioAuditoria = null; _iDUsuarioAuditoria = value; OnPropertyChanged("IDUsuarioAuditoria"); } } }
        private Usuario _usuarioAuditoria;
        /// <summary>
        /// Change is decided by reference; when ManualPropertySet is off, FixupUsuarioAuditoria
        /// keeps IDUsuarioAuditoria in step and records the previous user.
        /// </summary>
        [DataMember] public Usuario UsuarioAuditoria { get { return _usuarioAuditoria; } set { if (!ReferenceEquals(_usuarioAuditoria, value)) { var previousValue = _usuarioAuditoria; _usuarioAuditoria = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioAuditoria(previousValue); OnNavigationPropertyChanged("UsuarioAuditoria"); } } } }
        private long _iDUsuarioResponsable;
        /// <summary>
        /// Foreign key for the Usuario navigation, whose property name differs from this one. A
        /// mismatch with Usuario.IDUsuario clears Usuario, and FixupUsuario copies
        /// Usuario.IDUsuario back into this property.
        /// </summary>
        [DataMember] public long IDUsuarioResponsable { get { return _iDUsuarioResponsable; } set { if (_iDUsuarioResponsable != value) { ChangeTracker.RecordOriginalValue("IDUsuarioResponsable", _iDUsuarioResponsable); if (!IsDeserializing && Usuario != null && Usuario.IDUsuario != value) Usuario = null; _iDUsuarioResponsable = value; OnPropertyChanged("IDUsuarioResponsable"); } } }
        private decimal _montoDiferencia;
        /// <summary>
        /// Decimal amounts compare by value, so 10.0 and 10.00 count as equal and assigning one
        /// over the other records no change.
        /// </summary>
        [DataMember] public decimal MontoDiferencia { get { return _montoDiferencia; } set { if (_montoDiferencia != value) { ChangeTracker.RecordOriginalValue("MontoDiferencia", _montoDiferencia); _montoDiferencia = value; OnPropertyChanged("MontoDiferencia"); } } }
        private long _numeroInterno;
        [DataMember] public long NumeroInterno { get { return _numeroInterno; } set { if (_numeroInterno != value) { ChangeTracker.RecordOriginalValue("NumeroInterno", _numeroInterno); _numeroInterno = value; OnPropertyChanged("NumeroInterno"); } } }
        private string _serieInterna;
        [DataMember] public string SerieInterna { get { return _serieInterna; } set { if (_serieInterna != value) { ChangeTracker.RecordOriginalValue("SerieInterna", _serieInterna); _serieInterna = value; OnPropertyChanged("SerieInterna"); } } }
        private decimal _totalVentasML;
        [DataMember] public decimal TotalVentasML { get { return _totalVentasML; } set { if (_totalVentasML != value) { ChangeTracker.RecordOriginalValue("TotalVentasML", _totalVentasML); _totalVentasML = value; OnPropertyChanged("TotalVentasML"); } } }
        private int _tEstadoAuditoria;
        /// <summary>
        /// Integer store behind EstadoAuditoria; this is the value that is serialized and tracked.
        /// </summary>
        [DataMember] public int tEstadoAuditoria { get { return _tEstadoAuditoria; } set { if (_tEstadoAuditoria != value) { ChangeTracker.RecordOriginalValue("tEstadoAuditoria", _tEstadoAuditoria); _tEstadoAuditoria = value; OnPropertyChanged("tEstadoAuditoria"); } } }
        private int _tTipoArqueo;
        /// <summary>
        /// Integer store behind TipoArqueo; the typed property below reads and writes through it.
        /// </summary>
        [DataMember] public int tTipoArqueo { get { return _tTipoArqueo; } set { if (_tTipoArqueo != value) { ChangeTracker.RecordOriginalValue("tTipoArqueo", _tTipoArqueo); _tTipoArqueo = value; OnPropertyChanged("tTipoArqueo"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private Caja _caja;
        /// <summary>
        /// Change is decided by reference; unless ManualPropertySet is on, FixupCaja updates both
        /// Caja.ArqueosCaja lists and IDCaja.
        /// </summary>
        [DataMember] public Caja Caja { get { return _caja; } set { if (!ReferenceEquals(_caja, value)) { var previousValue = _caja; _caja = value; if (!ChangeTracker.ManualPropertySet) { FixupCaja(previousValue); OnNavigationPropertyChanged("Caja"); } } } }
        private TrackableCollection<DocumentoFormularioOtros> _documentoFormularioOtros;
        [DataMember] public TrackableCollection<DocumentoFormularioOtros> DocumentoFormularioOtros
        {
            // Created on first read with FixupDocumentoFormularioOtros attached, so items added to
            // the collection get their back-reference and tracking.
            get { if (_documentoFormularioOtros == null) { _documentoFormularioOtros = new TrackableCollection<DocumentoFormularioOtros>(); _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; } return _documentoFormularioOtros; }
            // Replacing the whole collection is allowed only while tracking is off or
            // ManualPropertySet is on; otherwise it throws. The handler moves from the old
            // collection to the new one, but items already in either are not fixed up, because
            // only CollectionChanged events reach the fixup.
            set { if (!ReferenceEquals(_documentoFormularioOtros, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged -= FixupDocumentoFormularioOtros; _documentoFormularioOtros = value; if (_documentoFormularioOtros != null) _documentoFormularioOtros.CollectionChanged += FixupDocumentoFormularioOtros; OnNavigationPropertyChanged("DocumentoFormularioOtros"); } }
        }
        private TrackableCollection<MovimientoCaja> _movimientosApertura;
        [DataMember] public TrackableCollection<MovimientoCaja> MovimientosApertura
        {
            // Created on first read with FixupMovimientosApertura attached.
            get { if (_movimientosApertura == null) { _movimientosApertura = new TrackableCollection<MovimientoCaja>(); _movimientosApertura.CollectionChanged += FixupMovimientosApertura; } return _movimientosApertura; }
            // Same replacement rule as DocumentoFormularioOtros: it throws while tracking is on
            // unless ManualPropertySet is set, and existing items are not fixed up.
            set { if (!ReferenceEquals(_movimientosApertura, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosApertura != null) _movimientosApertura.CollectionChanged -= FixupMovimientosApertura; _movimientosApertura = value; if (_movimientosApertura != null) _movimientosApertura.CollectionChanged += FixupMovimientosApertura; OnNavigationPropertyChanged("MovimientosApertura"); } }
        }
        private TrackableCollection<Recibo> _recibos;
        [DataMember] public TrackableCollection<Recibo> Recibos
        {
            // Created on first read with FixupRecibos attached.
            get { if (_recibos == null) { _recibos = new TrackableCollection<Recibo>(); _recibos.CollectionChanged += FixupRecibos; } return _recibos; }
            // Same replacement rule as the other collections; the CollectionChanged handler moves
            // to the new instance.
            set { if (!ReferenceEquals(_recibos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibos != null) _recibos.CollectionChanged -= FixupRecibos; _recibos = value; if (_recibos != null) _recibos.CollectionChanged += FixupRecibos; OnNavigationPropertyChanged("Recibos"); } }
        }
        private TrackableCollection<ArqueoValorCaja> _valores;
        [DataMember] public TrackableCollection<ArqueoValorCaja> Valores
        {
            // Created on first read with FixupValores attached; items added here get ArqueoCaja,
            // not ArqueoApertura, pointed back.
            get { if (_valores == null) { _valores = new TrackableCollection<ArqueoValorCaja>(); _valores.CollectionChanged += FixupValores; } return _valores; }
            // Same replacement rule as the other collections: replacing throws while tracking is
            // on unless ManualPropertySet is set.
            set { if (!ReferenceEquals(_valores, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_valores != null) _valores.CollectionChanged -= FixupValores; _valores = value; if (_valores != null) _valores.CollectionChanged += FixupValores; OnNavigationPropertyChanged("Valores"); } }
        }
        /// <summary>
        /// Typed view over tEstadoAuditoria that is not itself a DataMember. Writes go through
        /// tEstadoAuditoria, so they are tracked. The cast accepts any int, including values the
        /// enum does not name.
        /// </summary>
        public EstadoAuditoria EstadoAuditoria { get { return (EstadoAuditoria)tEstadoAuditoria; } set { tEstadoAuditoria = (int)value; } }
        /// <summary>
        /// Typed view over tTipoArqueo with the same rules: not serialized, writes tracked through
        /// the int, and any int cast through unchecked.
        /// </summary>
        public TipoArqueo TipoArqueo { get { return (TipoArqueo)tTipoArqueo; } set { tTipoArqueo = (int)value; } }

        private Usuario _usuario;
        /// <summary>
        /// The responsible user. FixupUsuario writes its IDUsuario into IDUsuarioResponsable, not
        /// into a property named after Usuario.
        /// </summary>
        [DataMember] public Usuario Usuario { get { return _usuario; } set { if (!ReferenceEquals(_usuario, value)) { var previousValue = _usuario; _usuario = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuario(previousValue); OnNavigationPropertyChanged("Usuario"); } } } }
        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Scalar changes set Modified only from Unchanged or Modified, so an Added count stays
            // Added and a Deleted one stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Reference and collection replacements raise PropertyChanged without changing State.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and subscribed to HandleObjectStateChanging, so the delete
            // handler exists before any setter uses the tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Replacing the tracker moves the subscription, so only the current tracker triggers
            // ClearNavigationProperties.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Turns tracking on after deserialization; from then on, collection replacement and key
        /// changes throw unless allowed.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// References are nulled through their setters, so FixupAperturaCaja and
        /// FixupUsuarioAuditoria also null IDAperturaCaja and IDUsuarioAuditoria, while IDCaja and
        /// IDUsuarioResponsable keep their values. FixupCaja takes this count out of the old Caja's
        /// ArqueosCaja. The four child collections are emptied.
        /// </summary>
        protected virtual void ClearNavigationProperties() { AperturaCaja = null; Caja = null; DocumentoFormularioOtros.Clear(); MovimientosApertura.Clear(); Recibos.Clear(); Valores.Clear(); Usuario = null; UsuarioAuditoria = null; }
        /// <summary>
        /// Keeps the nullable IDAperturaCaja in step with AperturaCaja and records the previous
        /// reference for tracking.
        /// </summary>
        private void FixupAperturaCaja(ArqueoCaja previousValue)
        {
            if (IsDeserializing) return;
            // A non-null reference copies its key. A null reference clears the key unless
            // ManualPropertySet is on. Example: AperturaCaja with IDArqueoCaja 12 sets 12; setting
            // AperturaCaja to null then sets null.
            if (AperturaCaja != null) { IDAperturaCaja = AperturaCaja.IDArqueoCaja; }
            else if (!ChangeTracker.ManualPropertySet) IDAperturaCaja = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the tracker already holds the new reference as the original, the link has
                // returned to it and the entry is removed; otherwise previousValue is recorded.
                // Example: A then B records A; going back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("AperturaCaja") && ReferenceEquals(ChangeTracker.OriginalValues["AperturaCaja"], AperturaCaja)) ChangeTracker.OriginalValues.Remove("AperturaCaja");
                else ChangeTracker.RecordOriginalValue("AperturaCaja", previousValue);
                // A newly attached opening count starts tracking too, so edits to it are recorded.
                if (AperturaCaja != null && !AperturaCaja.ChangeTracker.ChangeTrackingEnabled) AperturaCaja.StartTracking();
            }
        }
        /// <summary>
        /// Keeps both sides of the Caja link in step, then records the change.
        /// </summary>
        private void FixupCaja(Caja previousValue)
        {
            if (IsDeserializing) return;
            // Removal from the previous Caja comes first, so a count moved from Caja A to Caja B
            // ends up listed only in B.ArqueosCaja.
            if (previousValue != null && previousValue.ArqueosCaja.Contains(this)) previousValue.ArqueosCaja.Remove(this);
            // The Contains check keeps this count from being added twice. The key is copied into
            // IDCaja. A null Caja leaves IDCaja as it was, since the key is not nullable.
            if (Caja != null) { if (!Caja.ArqueosCaja.Contains(this)) Caja.ArqueosCaja.Add(this); IDCaja = Caja.IDCaja; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value rule as AperturaCaja: returning to the recorded reference
                // drops the entry, and any other change records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Caja") && ReferenceEquals(ChangeTracker.OriginalValues["Caja"], Caja)) ChangeTracker.OriginalValues.Remove("Caja");
                else ChangeTracker.RecordOriginalValue("Caja", previousValue);
                if (Caja != null && !Caja.ChangeTracker.ChangeTrackingEnabled) Caja.StartTracking();
            }
        }
        /// <summary>
        /// Runs on every CollectionChanged event of DocumentoFormularioOtros, and does nothing
        /// while deserializing.
        /// </summary>
        private void FixupDocumentoFormularioOtros(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added item gets ArqueoApertura pointed back here. With tracking on, the item
            // starts tracking if needed and the addition is recorded under the collection's name.
            if (e.NewItems != null) foreach (DocumentoFormularioOtros item in e.NewItems) { item.ArqueoApertura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("DocumentoFormularioOtros", item); } }
            // A removed item loses its back-reference only if ArqueoApertura still points here, so
            // an item already moved to another count keeps its new owner. With tracking on, the
            // removal is recorded either way.
            if (e.OldItems != null) foreach (DocumentoFormularioOtros item in e.OldItems) { if (ReferenceEquals(item.ArqueoApertura, this)) item.ArqueoApertura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("DocumentoFormularioOtros", item); }
        }
        /// <summary>
        /// Same steps as FixupDocumentoFormularioOtros for MovimientoCaja items: set ArqueoApertura
        /// on add, clear it on remove only if it still points here, and record both while tracking.
        /// </summary>
        private void FixupMovimientosApertura(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (MovimientoCaja item in e.NewItems) { item.ArqueoApertura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosApertura", item); } }
            if (e.OldItems != null) foreach (MovimientoCaja item in e.OldItems) { if (ReferenceEquals(item.ArqueoApertura, this)) item.ArqueoApertura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosApertura", item); }
        }
        /// <summary>
        /// Same steps for Recibo items, linked back through ArqueoApertura and recorded under the
        /// name Recibos.
        /// </summary>
        private void FixupRecibos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Recibo item in e.NewItems) { item.ArqueoApertura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Recibos", item); } }
            if (e.OldItems != null) foreach (Recibo item in e.OldItems) { if (ReferenceEquals(item.ArqueoApertura, this)) item.ArqueoApertura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Recibos", item); }
        }
        /// <summary>
        /// Same steps for ArqueoValorCaja items, linked back through ArqueoCaja rather than
        /// ArqueoApertura and recorded under the name Valores.
        /// </summary>
        private void FixupValores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ArqueoValorCaja item in e.NewItems) { item.ArqueoCaja = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Valores", item); } }
            if (e.OldItems != null) foreach (ArqueoValorCaja item in e.OldItems) { if (ReferenceEquals(item.ArqueoCaja, this)) item.ArqueoCaja = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Valores", item); }
        }
        /// <summary>
        /// Copies Usuario.IDUsuario into IDUsuarioResponsable when a user is set. A null user
        /// leaves IDUsuarioResponsable unchanged, since that key is not nullable. The previous
        /// reference is recorded as for the other references.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // Writing the key goes through the IDUsuarioResponsable setter, which records its
            // original value and marks the entity Modified.
            if (Usuario != null) { IDUsuarioResponsable = Usuario.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ReferenceEquals(ChangeTracker.OriginalValues["Usuario"], Usuario)) ChangeTracker.OriginalValues.Remove("Usuario");
                else ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                // A newly attached user starts tracking too, so later edits to it are recorded.
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled) Usuario.StartTracking();
            }
        }
        /// <summary>
        /// Mirrors FixupAperturaCaja for the nullable audit user. Setting a user copies its
        /// IDUsuario; setting null clears IDUsuarioAuditoria unless ManualPropertySet is on.
        /// </summary>
        private void FixupUsuarioAuditoria(Usuario previousValue)
        {
            if (IsDeserializing) return;
            if (UsuarioAuditoria != null) { IDUsuarioAuditoria = UsuarioAuditoria.IDUsuario; }
            else if (!ChangeTracker.ManualPropertySet) IDUsuarioAuditoria = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original user drops the entry; any other change
                // records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioAuditoria") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioAuditoria"], UsuarioAuditoria)) ChangeTracker.OriginalValues.Remove("UsuarioAuditoria");
                else ChangeTracker.RecordOriginalValue("UsuarioAuditoria", previousValue);
                if (UsuarioAuditoria != null && !UsuarioAuditoria.ChangeTracker.ChangeTrackingEnabled) UsuarioAuditoria.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list on each call, so no unique key is declared for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
