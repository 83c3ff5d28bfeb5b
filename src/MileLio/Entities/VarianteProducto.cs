/*
 * Links two Producto navigations, ProductoFinal and Hijo, to their foreign keys IDProductoFinal
 * and IDHijo, and keeps each pair in step. Setting a key drops a loaded navigation whose
 * IDProducto differs. Setting a navigation runs its Fixup method, which copies the product's
 * IDProducto into the key, records the previous navigation with the tracker, and starts tracking
 * the attached product. While the serializer is filling the object, both directions are skipped,
 * because keys and navigations arrive from the payload in no fixed order. Scalar changes mark the
 * entity Modified through OnPropertyChanged, as in the other entities.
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
    // A variant: the product Hijo is a variant of the final product ProductoFinal.
    [DataContract(IsReference = true)]
    public partial class VarianteProducto : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDVarianteProducto; } }
        public static string StaticIDPropertyName { get { return "IDVarianteProducto"; } }
        public string IDPropertyName { get { return "IDVarianteProducto"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDVarianteProducto;
        /// <summary>
        /// The same key guard applies as for the other keys: once tracking is on, a change is
        /// allowed only in the Added state.
        /// </summary>
        [DataMember] public long IDVarianteProducto { get { return _iDVarianteProducto; } set { if (_iDVarianteProducto != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDVarianteProducto' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDVarianteProducto = value; OnPropertyChanged("IDVarianteProducto"); } } }
        private long _iDProductoFinal;
        /// <summary>
        /// A loaded ProductoFinal with a different IDProducto is dropped before the new key is
        /// stored. Example: the navigation has IDProducto 7 and the key is set to 9, so
        /// ProductoFinal becomes null and the key becomes 9. When FixupProductoFinal sets the key
        /// to the navigation's own IDProducto, the values match and the navigation is kept.
        /// </summary>
        [DataMember] public long IDProductoFinal { get { return _iDProductoFinal; } set { if (_iDProductoFinal != value) { ChangeTracker.RecordOriginalValue("IDProductoFinal", _iDProductoFinal); if (!IsDeserializing && ProductoFinal != null && ProductoFinal.IDProducto != value) ProductoFinal = null; _iDProductoFinal = value; OnPropertyChanged("IDProductoFinal"); } } }
        private long _iDHijo;
        [DataMember] public long IDHijo { get { return _iDHijo; } set { if (_iDHijo != value) { ChangeTracker.RecordOriginalValue("IDHijo", _iDHijo); if (!IsDeserializing && Hijo != null && Hijo.IDProducto != value) Hijo = null; _iDHijo = value; OnPropertyChanged("IDHijo"); } } }

        private Producto _productoFinal;
        /// <summary>
        /// Navigations compare by reference, not by key. When the tracker's ManualPropertySet is
        /// true, only the field is assigned: the key, the original values and the notification are
        /// all left alone.
        /// </summary>
        [DataMember] public Producto ProductoFinal { get { return _productoFinal; } set { if (!ReferenceEquals(_productoFinal, value)) { var previousValue = _productoFinal; _productoFinal = value; if (!ChangeTracker.ManualPropertySet) { FixupProductoFinal(previousValue); OnNavigationPropertyChanged("ProductoFinal"); } } } }
        private Producto _hijo;
        [DataMember] public Producto Hijo { get { return _hijo; } set { if (!ReferenceEquals(_hijo, value)) { var previousValue = _hijo; _hijo = value; if (!ChangeTracker.ManualPropertySet) { FixupHijo(previousValue); OnNavigationPropertyChanged("Hijo"); } } } }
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
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Both navigations are cleared through their setters, so each fixup runs and records the
        /// product that was removed.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ProductoFinal = null; Hijo = null; }
        private void FixupProductoFinal(Producto previousValue)
        {
            // During deserialization, the key and the navigation both come from the payload, so
            // nothing is copied or recorded here.
            if (IsDeserializing) return;
            // The key is copied only when a product is attached. Setting the navigation to null
            // leaves IDProductoFinal at its last value.
            if (ProductoFinal != null) { IDProductoFinal = ProductoFinal.IDProducto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the navigation is set back to the product already recorded as its original,
                // the record is removed, so the reference counts as unchanged again. Any other
                // change records previousValue under "ProductoFinal".
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoFinal") && ReferenceEquals(ChangeTracker.OriginalValues["ProductoFinal"], ProductoFinal)) ChangeTracker.OriginalValues.Remove("ProductoFinal");
                else ChangeTracker.RecordOriginalValue("ProductoFinal", previousValue);
                // A newly attached product that is not yet tracked starts tracking, so its own
                // changes are followed together with this variant.
                if (ProductoFinal != null && !ProductoFinal.ChangeTracker.ChangeTrackingEnabled) ProductoFinal.StartTracking();
            }
        }
        private void FixupHijo(Producto previousValue)
        {
            if (IsDeserializing) return;
            // This mirrors FixupProductoFinal for Hijo: it copies the key, undoes or records the
            // original reference, and starts tracking the attached product.
            if (Hijo != null) { IDHijo = Hijo.IDProducto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Hijo") && ReferenceEquals(ChangeTracker.OriginalValues["Hijo"], Hijo)) ChangeTracker.OriginalValues.Remove("Hijo");
                else ChangeTracker.RecordOriginalValue("Hijo", previousValue);
                if (Hijo != null && !Hijo.ChangeTracker.ChangeTrackingEnabled) Hijo.StartTracking();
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
