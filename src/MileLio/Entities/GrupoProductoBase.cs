/*
 * Holds a product grouping base with a name and the Grupos list of its GrupoProducto groups, with
 * self-tracking change recording. The list is the parent side of a two-way link: FixupGrupos sets
 * each added group's GrupoProductoBase to this base and clears it on removal, and the group's own
 * fixup then keeps its key and original values in step. The list is created on first read, cannot
 * be replaced while tracking is on, and is cleared when the entity moves to Deleted.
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
    // A kind of product grouping; its groups (GrupoProducto) hold SKUs for a period.
    [DataContract(IsReference = true)]
    public partial class GrupoProductoBase : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDGrupoProductoBase; } }
        public static string StaticIDPropertyName { get { return "IDGrupoProductoBase"; } }
        public string IDPropertyName { get { return "IDGrupoProductoBase"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDGrupoProductoBase;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; otherwise any
        /// different value throws.
        /// </summary>
        [DataMember] public long IDGrupoProductoBase { get { return _iDGrupoProductoBase; } set { if (_iDGrupoProductoBase != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDGrupoProductoBase' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDGrupoProductoBase = value; OnPropertyChanged("IDGrupoProductoBase"); } } }
        private string _nombre;
        /// <summary>
        /// An equal name is ignored; otherwise the old one goes to RecordOriginalValue first.
        /// </summary>
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }

        private TrackableCollection<GrupoProducto> _grupos;
        [DataMember] public TrackableCollection<GrupoProducto> Grupos
        {
            // Created on first read and wired to FixupGrupos.
            get { if (_grupos == null) { _grupos = new TrackableCollection<GrupoProducto>(); _grupos.CollectionChanged += FixupGrupos; } return _grupos; }
            // Replacing the list is refused while tracking is on unless ManualPropertySet is set;
            // groups already in the new list do not get their reference set.
            set { if (!ReferenceEquals(_grupos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_grupos != null) _grupos.CollectionChanged -= FixupGrupos; _grupos = value; if (_grupos != null) _grupos.CollectionChanged += FixupGrupos; OnNavigationPropertyChanged("Grupos"); } }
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
        /// Tracking is on after deserialization, so Grupos can no longer be replaced and the key is
        /// fixed unless Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        protected virtual void ClearNavigationProperties() { Grupos.Clear(); }
        private void FixupGrupos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Adding group g sets g.GrupoProductoBase to this base. g's fixup removes it from its
            // former base's Grupos, finds it already here so adds nothing, and copies this ID into
            // g's key. With tracking on, an untracked g starts tracking and the addition is
            // recorded.
            if (e.NewItems != null) foreach (GrupoProducto item in e.NewItems) { item.GrupoProductoBase = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Grupos", item); } }
            // A group is cleared only if it still points here: when g moves to another base, its
            // reference already holds the new base by the time this removal arrives, and clearing
            // it would undo the move.
            if (e.OldItems != null) foreach (GrupoProducto item in e.OldItems) { if (ReferenceEquals(item.GrupoProductoBase, this)) item.GrupoProductoBase = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Grupos", item); }
        }
        #endregion

        public void Validate() { }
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
