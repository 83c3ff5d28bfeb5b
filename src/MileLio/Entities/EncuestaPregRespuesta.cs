/*
 * A survey answer entity that records its own edits: each stored setter hands the old value to its
 * ObjectChangeTracker and raises PropertyChanged. The IDTipoPregunta key and the TipoPregunta
 * reference are kept in step, and the answer is kept in TipoPregunta.Respuestas. Items in
 * ResultadosPreguntas are kept pointing back at this answer. The Fixup methods do that work and
 * stand aside while IsDeserializing is true; tracking is switched on once deserialization ends.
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
    [KnownType(typeof(EncuestaResultPreg))]
    [KnownType(typeof(EncuestaTipoPregunta))]
    public partial class EncuestaPregRespuesta : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDEncPregRespuesta; } }
        /// <summary>
        /// The instance and static forms return the same name, that of the IDEncPregRespuesta
        /// property below, whose field ID returns.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDEncPregRespuesta"; } }
        public string IDPropertyName { get { return "IDEncPregRespuesta"; } }
        /// <summary>
        /// True in both forms: the key is that one property, not a combination of several.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDEncPregRespuesta;
        /// <summary>
        /// The key may change only while tracking is off or the answer is still Added; otherwise
        /// the setter throws before touching the field. Unlike the other scalars it records no
        /// original value, but OnPropertyChanged still runs.
        /// </summary>
        [DataMember] public long IDEncPregRespuesta { get { return _iDEncPregRespuesta; } set { if (_iDEncPregRespuesta != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDEncPregRespuesta' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDEncPregRespuesta = value; OnPropertyChanged("IDEncPregRespuesta"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The setter shape used by every scalar here: an equal value returns at once; otherwise
        /// the old value goes to RecordOriginalValue before the field is overwritten, and
        /// OnPropertyChanged then updates the state and notifies.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDTipoPregunta;
        /// <summary>
        /// A loaded TipoPregunta that carries another key is dropped first, so the reference and
        /// the key never disagree. Example: TipoPregunta has IDEncTipoPregunta 3 and the key is set
        /// to 5. TipoPregunta = null runs FixupTipoPregunta, which takes this answer out of type
        /// 3's Respuestas, and then the field becomes 5. While deserializing, the reference is left
        /// alone.
        /// </summary>
        [DataMember] public long IDTipoPregunta { get { return _iDTipoPregunta; } set { if (_iDTipoPregunta != value) { ChangeTracker.RecordOriginalValue("IDTipoPregunta", _iDTipoPregunta); if (!IsDeserializing && TipoPregunta != null && TipoPregunta.IDEncTipoPregunta != value) TipoPregunta = null; _iDTipoPregunta = value; OnPropertyChanged("IDTipoPregunta"); } } }
        private TrackableCollection<EncuestaResultPreg> _resultadosPreguntas;
        [DataMember] public TrackableCollection<EncuestaResultPreg> ResultadosPreguntas
        {
            // Created on first read with FixupResultadosPreguntas attached, so every result added
            // through this getter gets its Respuesta set.
            get { if (_resultadosPreguntas == null) { _resultadosPreguntas = new TrackableCollection<EncuestaResultPreg>(); _resultadosPreguntas.CollectionChanged += FixupResultadosPreguntas; } return _resultadosPreguntas; }
            // Swapping the whole collection is refused while tracking is on, unless
            // ManualPropertySet. The handler moves from the old instance to the new one. Results
            // already inside the new one raise no add event, so their Respuesta is not set here.
            set { if (!ReferenceEquals(_resultadosPreguntas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_resultadosPreguntas != null) _resultadosPreguntas.CollectionChanged -= FixupResultadosPreguntas; _resultadosPreguntas = value; if (_resultadosPreguntas != null) _resultadosPreguntas.CollectionChanged += FixupResultadosPreguntas; OnNavigationPropertyChanged("ResultadosPreguntas"); } }
        }
        private EncuestaTipoPregunta _tipoPregunta;
        /// <summary>
        /// Only a different object counts as a change. Under ManualPropertySet the reference is
        /// stored bare, with no fixup, no key copy and no notice.
        /// </summary>
        [DataMember] public EncuestaTipoPregunta TipoPregunta { get { return _tipoPregunta; } set { if (!ReferenceEquals(_tipoPregunta, value)) { var previousValue = _tipoPregunta; _tipoPregunta = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoPregunta(previousValue); OnNavigationPropertyChanged("TipoPregunta"); } } } }
        /// <summary>
        /// Written as an ObjectStateChanging handler for another tracker: when that tracker moves
        /// to Deleted, this answer is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // The notice goes out after the state update, so handlers already see the new state.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes notify but leave the state as it is; the Fixup methods keep their
        /// original values instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The old tracker is unhooked before the new one is hooked, so only the current
            // tracker can clear this answer's navigations on delete.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The key setter and
        /// both Fixup methods test it, so the incoming graph stays as it was serialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Ending deserialization turns tracking on, and builds a tracker through the getter if
        /// none arrived.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// TipoPregunta is cleared through its setter, so FixupTipoPregunta removes this answer
        /// from the type's Respuestas.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ResultadosPreguntas.Clear(); TipoPregunta = null; }
        private void FixupResultadosPreguntas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added result gets Respuesta = this. While tracking is on, a result that is not
            // yet tracked starts tracking, and the addition is recorded under ResultadosPreguntas.
            if (e.NewItems != null) foreach (EncuestaResultPreg item in e.NewItems) { item.Respuesta = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ResultadosPreguntas", item); } }
            // A removed result loses its Respuesta only if it still points here, so a result
            // already moved to another answer keeps its new owner.
            if (e.OldItems != null) foreach (EncuestaResultPreg item in e.OldItems) { if (ReferenceEquals(item.Respuesta, this)) item.Respuesta = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ResultadosPreguntas", item); }
        }
        private void FixupTipoPregunta(EncuestaTipoPregunta previousValue)
        {
            if (IsDeserializing) return;
            // The Contains checks keep the answer from being listed twice in a type's Respuestas,
            // and keep it from being removed from a list that lacks it.
            if (previousValue != null && previousValue.Respuestas.Contains(this)) previousValue.Respuestas.Remove(this);
            // The key is copied through the IDTipoPregunta setter after the reference is stored;
            // both now match, so that setter keeps the reference.
            if (TipoPregunta != null) { if (!TipoPregunta.Respuestas.Contains(this)) TipoPregunta.Respuestas.Add(this); IDTipoPregunta = TipoPregunta.IDEncTipoPregunta; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original cancels the record. Example: changing type A
                // to B records A; changing back to A finds A stored and removes the entry, so the
                // reference no longer counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoPregunta") && ReferenceEquals(ChangeTracker.OriginalValues["TipoPregunta"], TipoPregunta)) ChangeTracker.OriginalValues.Remove("TipoPregunta");
                else ChangeTracker.RecordOriginalValue("TipoPregunta", previousValue);
                if (TipoPregunta != null && !TipoPregunta.ChangeTracker.ChangeTrackingEnabled) TipoPregunta.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// No unique constraints are declared: each call returns a new empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
