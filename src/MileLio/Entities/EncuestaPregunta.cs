/*
 * A survey question entity that records its own edits, with stored setters passing old values to
 * its ObjectChangeTracker. It hangs under two parents, Encuesta and TipoPregunta. Their keys,
 * IDEncuesta and IDTipoPregunta, are kept matching the references, and each parent's Preguntas
 * collection is kept holding this question. Each item in Resultados gets its Pregunta pointed
 * here. The Fixup methods do this, stand aside while IsDeserializing is true, and record original
 * references for the tracker.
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
    [KnownType(typeof(Encuesta))]
    [KnownType(typeof(EncuestaResultPreg))]
    [KnownType(typeof(EncuestaTipoPregunta))]
    public partial class EncuestaPregunta : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDEncPregunta; } }
        /// <summary>
        /// Both forms name IDEncPregunta, the property whose field ID reads.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDEncPregunta"; } }
        public string IDPropertyName { get { return "IDEncPregunta"; } }
        /// <summary>
        /// The key is that single property.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDEncPregunta;
        /// <summary>
        /// Changing the key throws once tracking is on, unless the question is still Added. No
        /// original value is kept for the key.
        /// </summary>
        [DataMember] public long IDEncPregunta { get { return _iDEncPregunta; } set { if (_iDEncPregunta != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDEncPregunta' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDEncPregunta = value; OnPropertyChanged("IDEncPregunta"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Each scalar setter ignores an equal value. Otherwise it reports the old value before
        /// storing the new one, so RecordOriginalValue sees what was there.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDEncuesta;
        /// <summary>
        /// A loaded Encuesta whose IDEncuesta differs is set to null first, and FixupEncuesta then
        /// takes this question out of that survey's Preguntas. Example: a question in survey 4 has
        /// its key set to 9. It is removed from survey 4's Preguntas, the field becomes 9, and
        /// Encuesta stays null until it is assigned. Skipped while deserializing.
        /// </summary>
        [DataMember] public long IDEncuesta { get { return _iDEncuesta; } set { if (_iDEncuesta != value) { ChangeTracker.RecordOriginalValue("IDEncuesta", _iDEncuesta); if (!IsDeserializing && Encuesta != null && Encuesta.IDEncuesta != value) Encuesta = null; _iDEncuesta = value; OnPropertyChanged("IDEncuesta"); } } }
        private long _iDTipoPregunta;
        /// <summary>
        /// The same rule holds for the question type: a loaded TipoPregunta with another
        /// IDEncTipoPregunta is dropped before the key changes.
        /// </summary>
        [DataMember] public long IDTipoPregunta { get { return _iDTipoPregunta; } set { if (_iDTipoPregunta != value) { ChangeTracker.RecordOriginalValue("IDTipoPregunta", _iDTipoPregunta); if (!IsDeserializing && TipoPregunta != null && TipoPregunta.IDEncTipoPregunta != value) TipoPregunta = null; _iDTipoPregunta = value; OnPropertyChanged("IDTipoPregunta"); } } }
        private Encuesta _encuesta;
        /// <summary>
        /// Only a different object counts as a change. Under ManualPropertySet the reference is
        /// stored with no fixup, key copy or notice, so IDEncuesta can then differ from it.
        /// </summary>
        [DataMember] public Encuesta Encuesta { get { return _encuesta; } set { if (!ReferenceEquals(_encuesta, value)) { var previousValue = _encuesta; _encuesta = value; if (!ChangeTracker.ManualPropertySet) { FixupEncuesta(previousValue); OnNavigationPropertyChanged("Encuesta"); } } } }
        private TrackableCollection<EncuestaResultPreg> _resultados;
        [DataMember] public TrackableCollection<EncuestaResultPreg> Resultados
        {
            // Created on first read with FixupResultados attached; each result added through it
            // gets its Pregunta set.
            get { if (_resultados == null) { _resultados = new TrackableCollection<EncuestaResultPreg>(); _resultados.CollectionChanged += FixupResultados; } return _resultados; }
            // Replacing the collection throws while tracking is on, unless ManualPropertySet.
            // Results already in the new collection raise no add event, so their Pregunta is not
            // set here.
            set { if (!ReferenceEquals(_resultados, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resultados != null) _resultados.CollectionChanged -= FixupResultados; _resultados = value; if (_resultados != null) _resultados.CollectionChanged += FixupResultados; OnNavigationPropertyChanged("Resultados"); } }
        }
        private EncuestaTipoPregunta _tipoPregunta;
        [DataMember] public EncuestaTipoPregunta TipoPregunta { get { return _tipoPregunta; } set { if (!ReferenceEquals(_tipoPregunta, value)) { var previousValue = _tipoPregunta; _tipoPregunta = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoPregunta(previousValue); OnNavigationPropertyChanged("TipoPregunta"); } } } }
        /// <summary>
        /// An ObjectStateChanging handler for another tracker: a move to Deleted there marks this
        /// question deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Handlers are told after the state update.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation notices leave the state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moves the state hook from the old tracker to the new one, so a replaced tracker no
            // longer clears this question's navigations.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// Set only inside the deserialization callbacks. It stops both key setters from dropping
        /// references and every Fixup method from running.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Deserialization ends with tracking on, and the getter builds a tracker if none was sent.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Encuesta and TipoPregunta are cleared through their setters, so their fixups take this
        /// question out of each parent's Preguntas.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Encuesta = null; Resultados.Clear(); TipoPregunta = null; }
        private void FixupEncuesta(Encuesta previousValue)
        {
            if (IsDeserializing) return;
            // The question leaves the old survey's Preguntas only when it is there, and joins the
            // new one's only when absent, so it is never listed twice.
            if (previousValue != null && previousValue.Preguntas.Contains(this)) previousValue.Preguntas.Remove(this);
            // The key is copied after the reference is stored, so the IDEncuesta setter finds them
            // matching and keeps the reference.
            if (Encuesta != null) { if (!Encuesta.Preguntas.Contains(this)) Encuesta.Preguntas.Add(this); IDEncuesta = Encuesta.IDEncuesta; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the original cancels the record. Example: changing survey A to B
                // stores A; going back to A finds A stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Encuesta") && ReferenceEquals(ChangeTracker.OriginalValues["Encuesta"], Encuesta)) ChangeTracker.OriginalValues.Remove("Encuesta");
                else ChangeTracker.RecordOriginalValue("Encuesta", previousValue);
                // A newly referenced survey starts tracking if it was not, so its own edits are
                // recorded too.
                if (Encuesta != null && !Encuesta.ChangeTracker.ChangeTrackingEnabled) Encuesta.StartTracking();
            }
        }
        private void FixupResultados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each new result gets Pregunta = this. While tracking is on, the result is made to
            // track and the addition is recorded under Resultados.
            if (e.NewItems != null) foreach (EncuestaResultPreg item in e.NewItems) { item.Pregunta = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Resultados", item); } }
            // A removed result's Pregunta is cleared only if it still names this question.
            if (e.OldItems != null) foreach (EncuestaResultPreg item in e.OldItems) { if (ReferenceEquals(item.Pregunta, this)) item.Pregunta = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Resultados", item); }
        }
        private void FixupTipoPregunta(EncuestaTipoPregunta previousValue)
        {
            if (IsDeserializing) return;
            // The question type keeps its questions in Preguntas, the same name the survey uses.
            if (previousValue != null && previousValue.Preguntas.Contains(this)) previousValue.Preguntas.Remove(this);
            if (TipoPregunta != null) { if (!TipoPregunta.Preguntas.Contains(this)) TipoPregunta.Preguntas.Add(this); IDTipoPregunta = TipoPregunta.IDEncTipoPregunta; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value rule as for Encuesta, kept under the name TipoPregunta.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoPregunta") && ReferenceEquals(ChangeTracker.OriginalValues["TipoPregunta"], TipoPregunta)) ChangeTracker.OriginalValues.Remove("TipoPregunta");
                else ChangeTracker.RecordOriginalValue("TipoPregunta", previousValue);
                if (TipoPregunta != null && !TipoPregunta.ChangeTracker.ChangeTrackingEnabled) TipoPregunta.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Declares no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
