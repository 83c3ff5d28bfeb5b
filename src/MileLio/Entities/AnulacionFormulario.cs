/*
 * Holds one record with a comment, a timestamp, the original preprinted series and number, audit
 * fields, and three references (Formulario, MotivoReimpresionDocumento, POS), and tracks its own
 * changes. Scalar setters record the old value and call OnPropertyChanged, which marks the entity
 * Modified unless it is Added or Deleted. Navigation setters run a Fixup method that copies the
 * related key into its foreign-key property and records the previous reference. For Formulario and
 * POS the fixups also move this entity between the owners' collections, keeping both sides of the
 * link in step. Foreign-key setters drop a loaded reference whose key no longer matches, and
 * IsDeserializing suspends all of this until deserialization ends.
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
    [KnownType(typeof(FormularioNumerador))]
    [KnownType(typeof(MotivoReimpresionDocumento))]
    [KnownType(typeof(POS))]
    public partial class AnulacionFormulario : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDAnulacionFormulario; } }
        /// <summary>
        /// The static and instance members report the same single key property,
        /// IDAnulacionFormulario.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDAnulacionFormulario"; } }
        public string IDPropertyName { get { return "IDAnulacionFormulario"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDAnulacionFormulario;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; any other
        /// different value throws. Assigning the current value does nothing. No original value is
        /// recorded for the key.
        /// </summary>
        [DataMember] public long IDAnulacionFormulario { get { return _iDAnulacionFormulario; } set { if (_iDAnulacionFormulario != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDAnulacionFormulario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDAnulacionFormulario = value; OnPropertyChanged("IDAnulacionFormulario"); } } }
        private string _comentario;
        /// <summary>
        /// String comparison here is by value, so assigning an equal string is ignored, while null
        /// and an empty string count as different values.
        /// </summary>
        [DataMember] public string Comentario { get { return _comentario; } set { if (_comentario != value) { ChangeTracker.RecordOriginalValue("Comentario", _comentario); _comentario = value; OnPropertyChanged("Comentario"); } } }
        private DateTime _fechaHora;
        [DataMember] public DateTime FechaHora { get { return _fechaHora; } set { if (_fechaHora != value) { ChangeTracker.RecordOriginalValue("FechaHora", _fechaHora); _fechaHora = value; OnPropertyChanged("FechaHora"); } } }
        private long? _iDArqueoApertura;
        /// <summary>
        /// A nullable scalar with no navigation in this class: no reference is cleared when it
        /// changes.
        /// </summary>
        [DataMember] public long? IDArqueoApertura { get { return _iDArqueoApertura; } set { if (_iDArqueoApertura != value) { ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura); _iDArqueoApertura = value; OnPropertyChanged("IDArqueoApertura"); } } }
        private long? _iDFormulario;
        /// <summary>
        /// Nullable foreign key for Formulario. Before storing the value, a loaded Formulario whose
        /// IDImpresora no longer equals it is nulled, which runs FixupFormulario and takes this
        /// entity out of that Formulario's Anulaciones. Skipped while deserializing.
        /// </summary>
        [DataMember] public long? IDFormulario { get { return _iDFormulario; } set { if (_iDFormulario != value) { ChangeTracker.RecordOriginalValue("IDFormulario", _iDFormulario); if (!IsDeserializing && Formulario != null && Formulario.IDImpresora != value) Formulario = null; _iDFormulario = value; OnPropertyChanged("IDFormulario"); } } }
        private long _iDMotivoReimpresionDocumento;
        /// <summary>
        /// Foreign key for MotivoReimpresionDocumento; a loaded reason whose IDMotivoReimpDoc
        /// differs from the new value is dropped first.
        /// </summary>
        [DataMember] public long IDMotivoReimpresionDocumento { get { return _iDMotivoReimpresionDocumento; } set { if (_iDMotivoReimpresionDocumento != value) { ChangeTracker.RecordOriginalValue("IDMotivoReimpresionDocumento", _iDMotivoReimpresionDocumento); if (!IsDeserializing && MotivoReimpresionDocumento != null && MotivoReimpresionDocumento.IDMotivoReimpDoc != value) MotivoReimpresionDocumento = null; _iDMotivoReimpresionDocumento = value; OnPropertyChanged("IDMotivoReimpresionDocumento"); } } }
        private long _iDPOS;
        /// <summary>
        /// Foreign key for POS. A loaded POS with a different IDPOS is nulled first, which also
        /// removes this entity from that POS's AnulacionesFormularios.
        /// </summary>
        [DataMember] public long IDPOS { get { return _iDPOS; } set { if (_iDPOS != value) { ChangeTracker.RecordOriginalValue("IDPOS", _iDPOS); if (!IsDeserializing && POS != null && POS.IDPOS != value) POS = null; _iDPOS = value; OnPropertyChanged("IDPOS"); } } }
        private long _numeroPreImpOriginal;
        /// <summary>
        /// The original preprinted number and series are plain tracked scalars; nothing here ties
        /// them to Formulario.
        /// </summary>
        [DataMember] public long NumeroPreImpOriginal { get { return _numeroPreImpOriginal; } set { if (_numeroPreImpOriginal != value) { ChangeTracker.RecordOriginalValue("NumeroPreImpOriginal", _numeroPreImpOriginal); _numeroPreImpOriginal = value; OnPropertyChanged("NumeroPreImpOriginal"); } } }
        private string _seriePreImpOriginal;
        [DataMember] public string SeriePreImpOriginal { get { return _seriePreImpOriginal; } set { if (_seriePreImpOriginal != value) { ChangeTracker.RecordOriginalValue("SeriePreImpOriginal", _seriePreImpOriginal); _seriePreImpOriginal = value; OnPropertyChanged("SeriePreImpOriginal"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private FormularioNumerador _formulario;
        /// <summary>
        /// Change is decided by reference. With ManualPropertySet on, only the field is assigned
        /// and neither collection is touched.
        /// </summary>
        [DataMember] public FormularioNumerador Formulario { get { return _formulario; } set { if (!ReferenceEquals(_formulario, value)) { var previousValue = _formulario; _formulario = value; if (!ChangeTracker.ManualPropertySet) { FixupFormulario(previousValue); OnNavigationPropertyChanged("Formulario"); } } } }
        private MotivoReimpresionDocumento _motivoReimpresionDocumento;
        /// <summary>
        /// Follows the same pattern as Formulario, except that FixupMotivoReimpresionDocumento only
        /// copies the key and touches no collection.
        /// </summary>
        [DataMember] public MotivoReimpresionDocumento MotivoReimpresionDocumento { get { return _motivoReimpresionDocumento; } set { if (!ReferenceEquals(_motivoReimpresionDocumento, value)) { var previousValue = _motivoReimpresionDocumento; _motivoReimpresionDocumento = value; if (!ChangeTracker.ManualPropertySet) { FixupMotivoReimpresionDocumento(previousValue); OnNavigationPropertyChanged("MotivoReimpresionDocumento"); } } } }
        private POS _pOS;
        /// <summary>
        /// Same pattern as Formulario; FixupPOS also keeps POS.AnulacionesFormularios in step.
        /// </summary>
        [DataMember] public POS POS { get { return _pOS; } set { if (!ReferenceEquals(_pOS, value)) { var previousValue = _pOS; _pOS = value; if (!ChangeTracker.ManualPropertySet) { FixupPOS(previousValue); OnNavigationPropertyChanged("POS"); } } } }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Scalar changes set Modified only from Unchanged or Modified; an Added entity stays
            // Added so it is still inserted, and a Deleted one stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes raise PropertyChanged without touching State.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and subscribed to HandleObjectStateChanging, so the delete
            // handler is in place before any setter runs.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moving the subscription on replacement keeps the delete handler tied to the current
            // tracker only.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Turns tracking on after deserialization, so subsequent edits are recorded and key
        /// changes are refused unless Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each reference is nulled through its setter: FixupFormulario and FixupPOS remove this
        /// entity from the previous owners' collections, and every fixup records the old reference.
        /// IDFormulario keeps its value, since the fixups set keys only from a non-null reference.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Formulario = null; MotivoReimpresionDocumento = null; POS = null; }
        /// <summary>
        /// Updates both sides of the Formulario link, then records the change. Removal from the
        /// previous owner comes first so an entity moved from form A to form B ends up only in
        /// B.Anulaciones.
        /// </summary>
        private void FixupFormulario(FormularioNumerador previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Anulaciones.Contains(this)) previousValue.Anulaciones.Remove(this);
            // The Contains check keeps this entity from being added twice when the collection
            // already lists it. The key is then copied from Formulario.IDImpresora into
            // IDFormulario.
            if (Formulario != null) { if (!Formulario.Anulaciones.Contains(this)) Formulario.Anulaciones.Add(this); IDFormulario = Formulario.IDImpresora; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the tracker already holds the new reference as the original, the link has
                // returned to it and the entry is dropped; otherwise previousValue is recorded.
                // Example: A then B records A; going back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Formulario") && ReferenceEquals(ChangeTracker.OriginalValues["Formulario"], Formulario)) ChangeTracker.OriginalValues.Remove("Formulario");
                else ChangeTracker.RecordOriginalValue("Formulario", previousValue);
                // Tracking spreads to a newly attached Formulario so edits made to it are recorded
                // too.
                if (Formulario != null && !Formulario.ChangeTracker.ChangeTrackingEnabled) Formulario.StartTracking();
            }
        }
        /// <summary>
        /// One-sided fixup: copies IDMotivoReimpDoc into IDMotivoReimpresionDocumento and records
        /// the previous reference, without touching any collection on the reason entity.
        /// </summary>
        private void FixupMotivoReimpresionDocumento(MotivoReimpresionDocumento previousValue)
        {
            if (IsDeserializing) return;
            if (MotivoReimpresionDocumento != null) { IDMotivoReimpresionDocumento = MotivoReimpresionDocumento.IDMotivoReimpDoc; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("MotivoReimpresionDocumento") && ReferenceEquals(ChangeTracker.OriginalValues["MotivoReimpresionDocumento"], MotivoReimpresionDocumento)) ChangeTracker.OriginalValues.Remove("MotivoReimpresionDocumento");
                else ChangeTracker.RecordOriginalValue("MotivoReimpresionDocumento", previousValue);
                if (MotivoReimpresionDocumento != null && !MotivoReimpresionDocumento.ChangeTracker.ChangeTrackingEnabled) MotivoReimpresionDocumento.StartTracking();
            }
        }
        /// <summary>
        /// Moves this entity from the previous POS's AnulacionesFormularios to the new one's,
        /// copies IDPOS and records the change, in the same order as FixupFormulario.
        /// </summary>
        private void FixupPOS(POS previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.AnulacionesFormularios.Contains(this)) previousValue.AnulacionesFormularios.Remove(this);
            if (POS != null) { if (!POS.AnulacionesFormularios.Contains(this)) POS.AnulacionesFormularios.Add(this); IDPOS = POS.IDPOS; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("POS") && ReferenceEquals(ChangeTracker.OriginalValues["POS"], POS)) ChangeTracker.OriginalValues.Remove("POS");
                else ChangeTracker.RecordOriginalValue("POS", previousValue);
                if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled) POS.StartTracking();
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
