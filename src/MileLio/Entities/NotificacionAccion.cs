/*
 * Holds one action recorded against a Notificacion, as a change-tracked, serializable child with a
 * single parent reference. Setting Notificacion runs FixupNotificacion, which moves this action
 * from the old parent's Acciones to the new one, copies the parent's key into IDNotificacion and,
 * under tracking, records the replaced reference; setting IDNotificacion to a key that does not
 * match the loaded parent drops that reference first. The parent's FixupAcciones calls back into
 * the Notificacion setter, and the Contains checks plus the setter's reference comparison stop the
 * pair from adding the same action twice. Scalar setters log old values in the lazily built
 * ChangeTracker and then mark the entity Modified.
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
    /// <summary>An action taken on a notification (listed through AccionNotificacionSelectionData).</summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Notificacion))]
    public partial class NotificacionAccion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDNotificacionAccion; } }
        public static string StaticIDPropertyName { get { return "IDNotificacionAccion"; } }
        public string IDPropertyName { get { return "IDNotificacionAccion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDNotificacionAccion;
        /// <summary>
        /// Key setter: changing it throws while tracking is on unless the action is Added, and it
        /// records no original value.
        /// </summary>
        [DataMember] public long IDNotificacionAccion { get { return _iDNotificacionAccion; } set { if (_iDNotificacionAccion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDNotificacionAccion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDNotificacionAccion = value; OnPropertyChanged("IDNotificacionAccion"); } } }
        private int _tTipoAccion;
        /// <summary>
        /// Stored as a plain int; the setter applies no range check.
        /// </summary>
        [DataMember] public int tTipoAccion { get { return _tTipoAccion; } set { if (_tTipoAccion != value) { ChangeTracker.RecordOriginalValue("tTipoAccion", _tTipoAccion); _tTipoAccion = value; OnPropertyChanged("tTipoAccion"); } } }
        private string _comentarios;
        [DataMember] public string Comentarios { get { return _comentarios; } set { if (_comentarios != value) { ChangeTracker.RecordOriginalValue("Comentarios", _comentarios); _comentarios = value; OnPropertyChanged("Comentarios"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDNotificacion;
        /// <summary>
        /// Outside deserialization, a loaded Notificacion whose IDNotificacion differs from the new
        /// value is cleared before the field is stored, removing this action from that parent's
        /// Acciones. With a parent keyed 3, assigning 4 drops it; assigning 3 keeps it.
        /// </summary>
        [DataMember] public long IDNotificacion { get { return _iDNotificacion; } set { if (_iDNotificacion != value) { ChangeTracker.RecordOriginalValue("IDNotificacion", _iDNotificacion); if (!IsDeserializing && Notificacion != null && Notificacion.IDNotificacion != value) Notificacion = null; _iDNotificacion = value; OnPropertyChanged("IDNotificacion"); } } }
        private Notificacion _notificacion;
        /// <summary>
        /// Writing the field before the fixup lets FixupNotificacion read the new parent; when the
        /// parent's FixupAcciones sets the same reference back, the reference check ends the call
        /// at once.
        /// </summary>
        [DataMember] public Notificacion Notificacion { get { return _notificacion; } set { if (!ReferenceEquals(_notificacion, value)) { var previousValue = _notificacion; _notificacion = value; if (!ChangeTracker.ManualPropertySet) { FixupNotificacion(previousValue); OnNavigationPropertyChanged("Notificacion"); } } } }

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
            // Created lazily and subscribed to HandleObjectStateChanging, so a move to Deleted
            // clears the parent link.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// After deserialization, fixups resume and tracking is enabled for this action.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Dropping the only navigation runs FixupNotificacion, so a deleted action leaves its
        /// parent's Acciones.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Notificacion = null; }
        private void FixupNotificacion(Notificacion previousValue)
        {
            if (IsDeserializing) return;
            // Leaves the previous parent's Acciones only if still present, which also raises that
            // collection's fixup for the removal.
            if (previousValue != null && previousValue.Acciones.Contains(this)) previousValue.Acciones.Remove(this);
            // Joins the new parent's Acciones once and copies its key; the IDNotificacion setter
            // then finds matching IDs and keeps the reference.
            if (Notificacion != null) { if (!Notificacion.Acciones.Contains(this)) Notificacion.Acciones.Add(this); IDNotificacion = Notificacion.IDNotificacion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the recorded original parent removes the "Notificacion" entry;
                // otherwise the replaced parent is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Notificacion") && ReferenceEquals(ChangeTracker.OriginalValues["Notificacion"], Notificacion)) ChangeTracker.OriginalValues.Remove("Notificacion");
                else ChangeTracker.RecordOriginalValue("Notificacion", previousValue);
                // Calls StartTracking on the new parent when its tracking is off.
                if (Notificacion != null && !Notificacion.ChangeTracker.ChangeTrackingEnabled) Notificacion.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// No unique constraints; a fresh empty list each call.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality goes through IsEntityEqual, not reference identity.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
