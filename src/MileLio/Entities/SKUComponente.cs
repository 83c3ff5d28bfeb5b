/*
 * Keeps a self-tracking record that links an SKUEmpresa to one of its component SKUEmpresa rows
 * with a quantity, serialized through DataContract. Scalar setters record the old value in the
 * ChangeTracker and call OnPropertyChanged. Foreign-key setters also drop a loaded navigation
 * whose key no longer matches. Navigation setters run a Fixup that copies the target's key into
 * the foreign key, records the previous reference as the original and starts tracking the target.
 * SKUEmpresa is paired with SKUEmpresa.Componentes, whose handler points it back here, while
 * Componente has no inverse collection in this code. While IsDeserializing is set, the fixups do
 * nothing until the whole graph has been read.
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
    [KnownType(typeof(SKUEmpresa))]
    public partial class SKUComponente : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSKUComponente; } }
        public static string StaticIDPropertyName { get { return "IDSKUComponente"; } }
        public string IDPropertyName { get { return "IDSKUComponente"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDSKUComponente;
        /// <summary>
        /// Only the key setter refuses a change: with tracking on and the entity in any state other
        /// than Added, a different value throws InvalidOperationException. It records no original
        /// value, but it still calls OnPropertyChanged, so an Unchanged entity that is not tracked
        /// becomes Modified.
        /// </summary>
        [DataMember] public long IDSKUComponente { get { return _iDSKUComponente; } set { if (_iDSKUComponente != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSKUComponente' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSKUComponente = value; OnPropertyChanged("IDSKUComponente"); } } }
        private double _cantidad;
        /// <summary>
        /// Cantidad is a double compared with !=, so writing the same number again records nothing.
        /// Writing NaN over NaN still counts as a change, because NaN is never equal to itself.
        /// </summary>
        [DataMember] public double Cantidad { get { return _cantidad; } set { if (_cantidad != value) { ChangeTracker.RecordOriginalValue("Cantidad", _cantidad); _cantidad = value; OnPropertyChanged("Cantidad"); } } }
        private long _iDComponente;
        /// <summary>
        /// IDComponente is the foreign key behind Componente. If the loaded Componente carries
        /// another key, the navigation is set to null first, which runs FixupComponente with the
        /// old reference, and only then is the new key stored. During deserialization the check is
        /// skipped, so key and navigation stay as they were sent.
        /// </summary>
        [DataMember] public long IDComponente { get { return _iDComponente; } set { if (_iDComponente != value) { ChangeTracker.RecordOriginalValue("IDComponente", _iDComponente); if (!IsDeserializing && Componente != null && Componente.IDSKUEmpresa != value) Componente = null; _iDComponente = value; OnPropertyChanged("IDComponente"); } } }
        private long _iDCompuesto;
        [DataMember] public long IDCompuesto { get { return _iDCompuesto; } set { if (_iDCompuesto != value) { ChangeTracker.RecordOriginalValue("IDCompuesto", _iDCompuesto); _iDCompuesto = value; OnPropertyChanged("IDCompuesto"); } } }
        private long _iDSKUEmpresaComponente;
        [DataMember] public long IDSKUEmpresaComponente { get { return _iDSKUEmpresaComponente; } set { if (_iDSKUEmpresaComponente != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresaComponente", _iDSKUEmpresaComponente); _iDSKUEmpresaComponente = value; OnPropertyChanged("IDSKUEmpresaComponente"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDSKUEmpresa;
        /// <summary>
        /// For example, with SKUEmpresa loaded at IDSKUEmpresa 5, writing 9 sets SKUEmpresa to
        /// null. Its fixup removes this row from the old parent's Componentes, and then 9 is
        /// stored. Writing 5 instead keeps the navigation.
        /// </summary>
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value) SKUEmpresa = null; _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private SKUEmpresa _sKUEmpresa;
        /// <summary>
        /// The setter compares by reference, so assigning the same object again does nothing. When
        /// ManualPropertySet is on, only the field is stored: no fixup and no notification, so the
        /// foreign key and the parent's collection are left unchanged.
        /// </summary>
        [DataMember] public SKUEmpresa SKUEmpresa { get { return _sKUEmpresa; } set { if (!ReferenceEquals(_sKUEmpresa, value)) { var previousValue = _sKUEmpresa; _sKUEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupSKUEmpresa(previousValue); OnNavigationPropertyChanged("SKUEmpresa"); } } } }
        private SKUEmpresa _componente;
        /// <summary>
        /// Componente follows the same pattern, but its fixup only updates IDComponente and does
        /// not touch any collection on the component side.
        /// </summary>
        [DataMember] public SKUEmpresa Componente { get { return _componente; } set { if (!ReferenceEquals(_componente, value)) { var previousValue = _componente; _componente = value; if (!ChangeTracker.ManualPropertySet) { FixupComponente(previousValue); OnNavigationPropertyChanged("Componente"); } } } }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes notify listeners without changing the state. The state moves only
        /// through the foreign-key setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first read and subscribed to its own state changes, so
            // every member that reads ChangeTracker can rely on it being present.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // When the tracker is replaced, for example by the serializer through DataMember, the
            // state-change subscription moves from the old instance to the new one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Once the graph has been read, tracking is switched on, so an entity received through
        /// DataContract serialization records later edits.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Setting both references to null runs each fixup with the old value. For SKUEmpresa, this
        /// removes the row from the parent's Componentes.
        /// </summary>
        protected virtual void ClearNavigationProperties() { SKUEmpresa = null; Componente = null; }
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // The old parent is unlinked before the new one is linked. The Contains checks end the
            // round trip with SKUEmpresa.FixupComponentes: that handler assigns SKUEmpresa back to
            // this object, finds the same reference already there, and stops.
            if (previousValue != null && previousValue.Componentes.Contains(this)) previousValue.Componentes.Remove(this);
            // The key is copied through the IDSKUEmpresa setter, which sees a matching navigation
            // and keeps it. Setting SKUEmpresa to null leaves IDSKUEmpresa as it was.
            if (SKUEmpresa != null) { if (!SKUEmpresa.Componentes.Contains(this)) SKUEmpresa.Componentes.Add(this); IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference goes back to the one recorded as original, that entry is
                // removed, so the tracker no longer reports a change. Otherwise the previous
                // reference is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa)) ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                else ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                // A parent that is not yet tracked starts tracking, so edits made through it are
                // recorded as well.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) SKUEmpresa.StartTracking();
            }
        }
        private void FixupComponente(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // Setting Componente to null leaves IDComponente unchanged. Only a non-null component
            // overwrites the key.
            if (Componente != null) { IDComponente = Componente.IDSKUEmpresa; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Componente") && ReferenceEquals(ChangeTracker.OriginalValues["Componente"], Componente)) ChangeTracker.OriginalValues.Remove("Componente");
                else ChangeTracker.RecordOriginalValue("Componente", previousValue);
                if (Componente != null && !Componente.ChangeTracker.ChangeTrackingEnabled) Componente.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
