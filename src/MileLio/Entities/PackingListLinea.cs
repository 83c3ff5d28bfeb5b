/*
 * Holds one packing-list line as a serializable, self-tracking entity that belongs to a Carton and
 * a Surtido through IDCarton and IDSurtido. Scalar setters record the previous value and call
 * OnPropertyChanged, and the two foreign-key setters detach a navigation whose key no longer
 * matches. Unlike the order classes, the fixups also keep the inverse collections,
 * Carton.PackingsListLineas and Surtido.PackingListLineas, in step. The line leaves the old
 * parent's collection and joins the new one before the key is copied. Deserialization skips all of
 * this and ends by enabling tracking.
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
    [KnownType(typeof(Carton))]
    [KnownType(typeof(Surtido))]
    public partial class PackingListLinea : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDPackingListLinea; } }
        public static string StaticIDPropertyName { get { return "IDPackingListLinea"; } }
        public string IDPropertyName { get { return "IDPackingListLinea"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDPackingListLinea;
        /// <summary>
        /// Once tracking is on, the key is fixed unless the line is Added, and no original value is
        /// kept for it.
        /// </summary>
        [DataMember] public long IDPackingListLinea { get { return _iDPackingListLinea; } set { if (_iDPackingListLinea != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDPackingListLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDPackingListLinea = value; OnPropertyChanged("IDPackingListLinea"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDCarton;
        /// <summary>
        /// Example: the line is in Carton A with IDCarton 4, and IDCarton is set to 6. The value 4
        /// is recorded and Carton becomes null, so FixupCarton removes the line from
        /// A.PackingsListLineas. Then 6 is stored. IDCarton is non-nullable, so the fixup does not
        /// reset it.
        /// </summary>
        [DataMember] public long IDCarton { get { return _iDCarton; } set { if (_iDCarton != value) { ChangeTracker.RecordOriginalValue("IDCarton", _iDCarton); if (!IsDeserializing && Carton != null && Carton.IDCarton != value) Carton = null; _iDCarton = value; OnPropertyChanged("IDCarton"); } } }
        private long _iDSurtido;
        [DataMember] public long IDSurtido { get { return _iDSurtido; } set { if (_iDSurtido != value) { ChangeTracker.RecordOriginalValue("IDSurtido", _iDSurtido); if (!IsDeserializing && Surtido != null && Surtido.IDSurtido != value) Surtido = null; _iDSurtido = value; OnPropertyChanged("IDSurtido"); } } }
        private Carton _carton;
        /// <summary>
        /// The reference is stored before FixupCarton, which compares the old and new cartons. With
        /// ManualPropertySet on, neither collection nor IDCarton is touched.
        /// </summary>
        [DataMember] public Carton Carton { get { return _carton; } set { if (!ReferenceEquals(_carton, value)) { var previousValue = _carton; _carton = value; if (!ChangeTracker.ManualPropertySet) { FixupCarton(previousValue); OnNavigationPropertyChanged("Carton"); } } } }
        private Surtido _surtido;
        [DataMember] public Surtido Surtido { get { return _surtido; } set { if (!ReferenceEquals(_surtido, value)) { var previousValue = _surtido; _surtido = value; if (!ChangeTracker.ManualPropertySet) { FixupSurtido(previousValue); OnNavigationPropertyChanged("Surtido"); } } } }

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
        /// When deserialization ends, fixups resume and tracking is enabled. Collection membership
        /// received with the line is kept as sent.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// On the move to Deleted both navigations become null, so the fixups take the line out of
        /// both parent collections. IDCarton and IDSurtido keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Carton = null; Surtido = null; }
        private void FixupCarton(Carton previousValue)
        {
            if (IsDeserializing) return;
            // Leaving the old carton first keeps the line in one carton at a time. The Contains
            // check turns the removal into a no-op when the line is already gone.
            if (previousValue != null && previousValue.PackingsListLineas.Contains(this)) previousValue.PackingsListLineas.Remove(this);
            // Contains keeps the line from being added twice, so running the fixup again for the
            // same carton leaves a single entry. IDCarton is copied afterwards, and its setter
            // keeps Carton because the keys match.
            if (Carton != null) { if (!Carton.PackingsListLineas.Contains(this)) Carton.PackingsListLineas.Add(this); IDCarton = Carton.IDCarton; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the carton stored as the original drops the entry instead of
                // recording the current one.
                if (ChangeTracker.OriginalValues.ContainsKey("Carton") && ReferenceEquals(ChangeTracker.OriginalValues["Carton"], Carton)) ChangeTracker.OriginalValues.Remove("Carton");
                else ChangeTracker.RecordOriginalValue("Carton", previousValue);
                if (Carton != null && !Carton.ChangeTracker.ChangeTrackingEnabled) Carton.StartTracking();
            }
        }
        private void FixupSurtido(Surtido previousValue)
        {
            if (IsDeserializing) return;
            // This follows the same order as FixupCarton: out of the previous Surtido's
            // PackingListLineas, then into the new one at most once, then IDSurtido is copied.
            if (previousValue != null && previousValue.PackingListLineas.Contains(this)) previousValue.PackingListLineas.Remove(this);
            if (Surtido != null) { if (!Surtido.PackingListLineas.Contains(this)) Surtido.PackingListLineas.Add(this); IDSurtido = Surtido.IDSurtido; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Surtido") && ReferenceEquals(ChangeTracker.OriginalValues["Surtido"], Surtido)) ChangeTracker.OriginalValues.Remove("Surtido");
                else ChangeTracker.RecordOriginalValue("Surtido", previousValue);
                if (Surtido != null && !Surtido.ChangeTracker.ChangeTrackingEnabled) Surtido.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// No unique constraints are declared for packing-list lines.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
