/*
 * Holds a product group tied to one GrupoProductoBase by both the IDGrupoProductoBase key and the
 * GrupoProductoBase reference, plus a one-way SKUsEmpresa list, with self-tracking change
 * recording. Setting the reference runs FixupGrupoProductoBase, which moves this group between the
 * bases' Grupos lists, copies the base ID into the key and keeps the original reference for the
 * tracker. Setting a key that disagrees with the loaded base drops the reference.
 * GrupoProductoBase's own fixup sets this reference when a group is added to its Grupos, so either
 * side can be edited. Fixups are off during deserialization, after which tracking is on.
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
    // A group of SKUs of a grouping base, valid from FechaDesde to FechaHasta (open when null).
    [DataContract(IsReference = true)]
    public partial class GrupoProducto : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDGrupoProducto; } }
        public static string StaticIDPropertyName { get { return "IDGrupoProducto"; } }
        public string IDPropertyName { get { return "IDGrupoProducto"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDGrupoProducto;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; otherwise any
        /// different value throws. No original value is recorded for it.
        /// </summary>
        [DataMember] public long IDGrupoProducto { get { return _iDGrupoProducto; } set { if (_iDGrupoProducto != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDGrupoProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDGrupoProducto = value; OnPropertyChanged("IDGrupoProducto"); } } }
        private long _iDGrupoProductoBase;
        /// <summary>
        /// Example: base loaded with ID 5 and the key set to 9, so the reference is nulled, its
        /// fixup takes this group out of that base's Grupos, and the key becomes 9. Setting 5 keeps
        /// the reference. Skipped while deserializing.
        /// </summary>
        [DataMember] public long IDGrupoProductoBase { get { return _iDGrupoProductoBase; } set { if (_iDGrupoProductoBase != value) { ChangeTracker.RecordOriginalValue("IDGrupoProductoBase", _iDGrupoProductoBase); if (!IsDeserializing && GrupoProductoBase != null && GrupoProductoBase.IDGrupoProductoBase != value) GrupoProductoBase = null; _iDGrupoProductoBase = value; OnPropertyChanged("IDGrupoProductoBase"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private DateTime _fechaDesde;
        /// <summary>
        /// Equal values are ignored; otherwise the old value goes to RecordOriginalValue before the
        /// field changes, then OnPropertyChanged runs.
        /// </summary>
        [DataMember] public DateTime FechaDesde { get { return _fechaDesde; } set { if (_fechaDesde != value) { ChangeTracker.RecordOriginalValue("FechaDesde", _fechaDesde); _fechaDesde = value; OnPropertyChanged("FechaDesde"); } } }
        private DateTime? _fechaHasta;
        /// <summary>
        /// A null FechaHasta differs from any date, so setting or clearing the end date is
        /// recorded.
        /// </summary>
        [DataMember] public DateTime? FechaHasta { get { return _fechaHasta; } set { if (_fechaHasta != value) { ChangeTracker.RecordOriginalValue("FechaHasta", _fechaHasta); _fechaHasta = value; OnPropertyChanged("FechaHasta"); } } }

        private GrupoProductoBase _grupoProductoBase;
        /// <summary>
        /// Compared by reference; with ManualPropertySet the field is stored with no fixup and no
        /// event.
        /// </summary>
        [DataMember] public GrupoProductoBase GrupoProductoBase { get { return _grupoProductoBase; } set { if (!ReferenceEquals(_grupoProductoBase, value)) { var previousValue = _grupoProductoBase; _grupoProductoBase = value; if (!ChangeTracker.ManualPropertySet) { FixupGrupoProductoBase(previousValue); OnNavigationPropertyChanged("GrupoProductoBase"); } } } }
        private TrackableCollection<SKUEmpresa> _sKUsEmpresa;
        [DataMember] public TrackableCollection<SKUEmpresa> SKUsEmpresa
        {
            // Created on first read and wired to FixupSKUsEmpresa.
            get { if (_sKUsEmpresa == null) { _sKUsEmpresa = new TrackableCollection<SKUEmpresa>(); _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa; } return _sKUsEmpresa; }
            // Replacing the list is refused while tracking is on unless ManualPropertySet is set;
            // items already in the new list are not recorded.
            set { if (!ReferenceEquals(_sKUsEmpresa, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_sKUsEmpresa != null) _sKUsEmpresa.CollectionChanged -= FixupSKUsEmpresa; _sKUsEmpresa = value; if (_sKUsEmpresa != null) _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa; OnNavigationPropertyChanged("SKUsEmpresa"); } }
        }
        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading ChangeTracker creates one if missing; Added and Deleted entities keep their
            // state.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes leave the state alone; original values and collection records carry
        /// them.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The state hook moves from the old tracker to the new one.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on once the graph is read, fixing the key unless Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The base is cleared through its property so FixupGrupoProductoBase takes this group out
        /// of the base's Grupos.
        /// </summary>
        protected virtual void ClearNavigationProperties() { GrupoProductoBase = null; SKUsEmpresa.Clear(); }
        private void FixupGrupoProductoBase(GrupoProductoBase previousValue)
        {
            if (IsDeserializing) return;
            // The removal reaches the old base's FixupGrupos, which leaves this reference alone
            // because it already holds the new base.
            if (previousValue != null && previousValue.Grupos.Contains(this)) previousValue.Grupos.Remove(this);
            // The Contains check stops a second add when the base's own FixupGrupos started this
            // set. Copying the ID keeps IDGrupoProductoBase equal to the base's ID without
            // dropping the reference, since they now match.
            if (GrupoProductoBase != null) { if (!GrupoProductoBase.Grupos.Contains(this)) GrupoProductoBase.Grupos.Add(this); IDGrupoProductoBase = GrupoProductoBase.IDGrupoProductoBase; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the first recorded base removes the entry: A to B records A, and B
                // back to A finds A and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("GrupoProductoBase") && ReferenceEquals(ChangeTracker.OriginalValues["GrupoProductoBase"], GrupoProductoBase)) ChangeTracker.OriginalValues.Remove("GrupoProductoBase");
                else ChangeTracker.RecordOriginalValue("GrupoProductoBase", previousValue);
                // A base linked to a tracked group starts tracking too.
                if (GrupoProductoBase != null && !GrupoProductoBase.ChangeTracker.ChangeTrackingEnabled) GrupoProductoBase.StartTracking();
            }
        }
        private void FixupSKUsEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // One-way list: added SKUs get no back reference; with tracking on they start tracking
            // if needed and are recorded.
            if (e.NewItems != null) foreach (SKUEmpresa item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("SKUsEmpresa", item); } }
            // Removed SKUs are recorded only while tracking is on.
            if (e.OldItems != null) foreach (SKUEmpresa item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("SKUsEmpresa", item); }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list on each call; Validate above checks nothing.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// GetHashCode below truncates the long ID in the default unchecked context, so ID
        /// 4294967297 hashes like ID 1.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
