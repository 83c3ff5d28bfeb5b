/*
 * Holds a change-tracked record with a key, a code, a name and audit fields, plus three
 * collections: two of ConversionUnidad and one of UnidadGestion. The two ConversionUnidad
 * collections differ only in which end each item is tied to: items in ConversionesUnidadesDestino
 * get UnidadDestino set to this unit, items in ConversionesUnidadesOrigen get UnidadOrigen. Each
 * collection has its own handler that sets or clears the item's back-reference and records the
 * change under the collection's name when tracking is on. Moving to Deleted empties all three, and
 * deserialization suspends the handlers.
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
    [KnownType(typeof(ConversionUnidad))]
    [KnownType(typeof(UnidadGestion))]
    public partial class Unidad : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDUnidad; } }
        public static string StaticIDPropertyName { get { return "IDUnidad"; } }
        public string IDPropertyName { get { return "IDUnidad"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDUnidad;
        /// <summary>
        /// The key may change only while untracked or Added; otherwise an InvalidOperationException
        /// is thrown and nothing is stored.
        /// </summary>
        [DataMember] public long IDUnidad { get { return _iDUnidad; } set { if (_iDUnidad != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDUnidad' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDUnidad = value; OnPropertyChanged("IDUnidad"); } } }
        private string _codigo;
        /// <summary>
        /// Code and name follow the scalar pattern: the old value is recorded, the new one stored,
        /// and a tracked Unchanged entity becomes Modified. Example: Codigo "A" to "B" records "A".
        /// </summary>
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        /// <summary>
        /// Items here are conversions whose UnidadDestino is this unit; their handler is
        /// FixupConversionesUnidadesDestino, not the Origen one.
        /// </summary>
        private TrackableCollection<ConversionUnidad> _conversionesUnidadesDestino;
        [DataMember] public TrackableCollection<ConversionUnidad> ConversionesUnidadesDestino
        {
            // Created with its handler on first read, so outside deserialization additions made
            // through this property get their back-reference set.
            get { if (_conversionesUnidadesDestino == null) { _conversionesUnidadesDestino = new TrackableCollection<ConversionUnidad>(); _conversionesUnidadesDestino.CollectionChanged += FixupConversionesUnidadesDestino; } return _conversionesUnidadesDestino; }
            // Replacing the collection while tracking is on throws unless ManualPropertySet is
            // set; the handler follows to the new collection, and its existing items get no
            // back-reference update since only later events reach the handler.
            set { if (!ReferenceEquals(_conversionesUnidadesDestino, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conversionesUnidadesDestino != null) _conversionesUnidadesDestino.CollectionChanged -= FixupConversionesUnidadesDestino; _conversionesUnidadesDestino = value; if (_conversionesUnidadesDestino != null) _conversionesUnidadesDestino.CollectionChanged += FixupConversionesUnidadesDestino; OnNavigationPropertyChanged("ConversionesUnidadesDestino"); } }
        }
        private TrackableCollection<ConversionUnidad> _conversionesUnidadesOrigen;
        /// <summary>
        /// Same lazy creation and replacement rule as the Destino collection, but wired to
        /// FixupConversionesUnidadesOrigen; swapping the two handlers would set the wrong end of
        /// each conversion.
        /// </summary>
        [DataMember] public TrackableCollection<ConversionUnidad> ConversionesUnidadesOrigen
        {
            get { if (_conversionesUnidadesOrigen == null) { _conversionesUnidadesOrigen = new TrackableCollection<ConversionUnidad>(); _conversionesUnidadesOrigen.CollectionChanged += FixupConversionesUnidadesOrigen; } return _conversionesUnidadesOrigen; }
            set { if (!ReferenceEquals(_conversionesUnidadesOrigen, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_conversionesUnidadesOrigen != null) _conversionesUnidadesOrigen.CollectionChanged -= FixupConversionesUnidadesOrigen; _conversionesUnidadesOrigen = value; if (_conversionesUnidadesOrigen != null) _conversionesUnidadesOrigen.CollectionChanged += FixupConversionesUnidadesOrigen; OnNavigationPropertyChanged("ConversionesUnidadesOrigen"); } }
        }
        private TrackableCollection<UnidadGestion> _unidadesGestionDefecto;
        /// <summary>
        /// Items here take this unit as UnidadMedidaDefault through FixupUnidadesGestionDefecto.
        /// </summary>
        [DataMember] public TrackableCollection<UnidadGestion> UnidadesGestionDefecto
        {
            get { if (_unidadesGestionDefecto == null) { _unidadesGestionDefecto = new TrackableCollection<UnidadGestion>(); _unidadesGestionDefecto.CollectionChanged += FixupUnidadesGestionDefecto; } return _unidadesGestionDefecto; }
            set { if (!ReferenceEquals(_unidadesGestionDefecto, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_unidadesGestionDefecto != null) _unidadesGestionDefecto.CollectionChanged -= FixupUnidadesGestionDefecto; _unidadesGestionDefecto = value; if (_unidadesGestionDefecto != null) _unidadesGestionDefecto.CollectionChanged += FixupUnidadesGestionDefecto; OnNavigationPropertyChanged("UnidadesGestionDefecto"); } }
        }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled only after all members, the three collections included, have been
        /// read.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Empties every collection so a deleted unit keeps no references to its conversions or
        /// UnidadGestion items.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ConversionesUnidadesDestino.Clear(); ConversionesUnidadesOrigen.Clear(); UnidadesGestionDefecto.Clear(); }
        private void FixupConversionesUnidadesDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, the handler returns at once, so items read from the stream are
            // neither re-pointed nor recorded.
            if (IsDeserializing) return;
            // Each added conversion gets this unit as UnidadDestino; under tracking an untracked
            // item is started and the addition recorded. Example: adding c to unit u's Destino
            // collection sets c.UnidadDestino to u.
            if (e.NewItems != null) foreach (ConversionUnidad item in e.NewItems) { item.UnidadDestino = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ConversionesUnidadesDestino", item); } }
            // A removed conversion is cleared only if its UnidadDestino is still this unit, so one
            // already pointing at another unit keeps it; the removal is recorded when tracking is
            // on.
            if (e.OldItems != null) foreach (ConversionUnidad item in e.OldItems) { if (ReferenceEquals(item.UnidadDestino, this)) item.UnidadDestino = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ConversionesUnidadesDestino", item); }
        }
        /// <summary>
        /// Mirror of the Destino handler for the other end of a conversion.
        /// </summary>
        private void FixupConversionesUnidadesOrigen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Added conversions get this unit as UnidadOrigen. A conversion added to both of this
            // unit's collections ends with this unit on both ends, since each handler sets only
            // its own side.
            if (e.NewItems != null) foreach (ConversionUnidad item in e.NewItems) { item.UnidadOrigen = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ConversionesUnidadesOrigen", item); } }
            // Clears UnidadOrigen only when it still points here, leaving UnidadDestino untouched.
            // Example: removing c from u's Origen collection while c.UnidadOrigen is v leaves v in
            // place.
            if (e.OldItems != null) foreach (ConversionUnidad item in e.OldItems) { if (ReferenceEquals(item.UnidadOrigen, this)) item.UnidadOrigen = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ConversionesUnidadesOrigen", item); }
        }
        private void FixupUnidadesGestionDefecto(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Returns early while deserializing, like the other two handlers.
            if (IsDeserializing) return;
            // Each added UnidadGestion gets this unit as UnidadMedidaDefault; under tracking the
            // item is started if needed and recorded as added.
            if (e.NewItems != null) foreach (UnidadGestion item in e.NewItems) { item.UnidadMedidaDefault = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("UnidadesGestionDefecto", item); } }
            // A removed item loses UnidadMedidaDefault only if that still refers to this unit; the
            // removal is recorded under tracking.
            if (e.OldItems != null) foreach (UnidadGestion item in e.OldItems) { if (ReferenceEquals(item.UnidadMedidaDefault, this)) item.UnidadMedidaDefault = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesGestionDefecto", item); }
        }
        #endregion

        /// <summary>
        /// Validate checks nothing here, so empty Codigo or Nombre values pass.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// No unique constraint is declared; each call returns a new, empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual and must stay consistent with GetHashCode below.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
