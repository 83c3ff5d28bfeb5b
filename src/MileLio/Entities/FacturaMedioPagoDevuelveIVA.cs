/*
 * Holds one record tied to a Factura in two ways: the IDFactura key and the Factura reference. The
 * code keeps these in step with the invoice's MediosPagoDevuelveIVA collection. Setting the
 * reference runs FixupFactura, which moves this record between collections, copies IDDocumento
 * into IDFactura and passes the earlier reference to the ChangeTracker. Setting a key that differs
 * from the loaded invoice drops that reference. Fixups are skipped while deserializing, and
 * tracking is switched on once that ends; from then on the key can change only in the Added state.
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
    // A payment of the invoice that gives back VAT.
    [DataContract(IsReference = true)]
    public partial class FacturaMedioPagoDevuelveIVA : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFacturaMedioPagoDevuelveIVA; } }
        public static string StaticIDPropertyName { get { return "IDFacturaMedioPagoDevuelveIVA"; } }
        public string IDPropertyName { get { return "IDFacturaMedioPagoDevuelveIVA"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFacturaMedioPagoDevuelveIVA;
        /// <summary>
        /// Key guard. Once tracking is on, only an Added entity may take a new ID. An Unchanged one
        /// that came from deserialization throws here, before the field changes. A new object that
        /// is not yet tracked accepts any value.
        /// </summary>
        [DataMember] public long IDFacturaMedioPagoDevuelveIVA { get { return _iDFacturaMedioPagoDevuelveIVA; } set { if (_iDFacturaMedioPagoDevuelveIVA != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFacturaMedioPagoDevuelveIVA' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFacturaMedioPagoDevuelveIVA = value; OnPropertyChanged("IDFacturaMedioPagoDevuelveIVA"); } } }
        private long _iDFactura;
        /// <summary>
        /// The old value goes to RecordOriginalValue before the field is overwritten. If the loaded
        /// Factura has a different IDDocumento, the reference is cleared first, which runs
        /// FixupFactura and takes this record out of that invoice's collection. When FixupFactura
        /// itself copies IDDocumento here the values already match, so nothing is cleared and the
        /// two setters do not loop.
        /// </summary>
        [DataMember] public long IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura); if (!IsDeserializing && Factura != null && Factura.IDDocumento != value) Factura = null; _iDFactura = value; OnPropertyChanged("IDFactura"); } } }

        private Factura _factura;
        /// <summary>
        /// With ManualPropertySet on, only the field is replaced: no collection sync, no key copy,
        /// no recording and no event. The reference change by itself leaves State alone; Modified
        /// comes from the IDFactura change the fixup makes when the key differs.
        /// </summary>
        [DataMember] public Factura Factura { get { return _factura; } set { if (!ReferenceEquals(_factura, value)) { var previousValue = _factura; _factura = value; if (!ChangeTracker.ManualPropertySet) { FixupFactura(previousValue); OnNavigationPropertyChanged("Factura"); } } } }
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
            // Created and subscribed on first access, so every setter that calls ChangeTracker
            // always finds a tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The old tracker is unsubscribed before the new one is subscribed, so this entity
            // hears state changes from the current tracker only.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True from the OnDeserializing callback to the OnDeserialized one. The fixups return
        /// early in that window, since both ends of each link arrive in the serialized data.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking starts only after the whole object has been read, so the values restored during
        /// reading are not recorded as changes.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Goes through the setter, so FixupFactura still detaches this record from the old
        /// invoice's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Factura = null; }
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing) return;
            // The record leaves the old invoice before it joins the new one, so a move from A to B
            // never leaves it in both collections.
            if (previousValue != null && previousValue.MediosPagoDevuelveIVA.Contains(this)) previousValue.MediosPagoDevuelveIVA.Remove(this);
            // The Contains check stops the record from appearing twice in the collection.
            if (Factura != null) { if (!Factura.MediosPagoDevuelveIVA.Contains(this)) Factura.MediosPagoDevuelveIVA.Add(this); IDFactura = Factura.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the tracker holds invoice A under "Factura" and the reference returns
                // to A; the entry is removed and the link counts as unchanged. Any other change
                // passes the previous reference to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ReferenceEquals(ChangeTracker.OriginalValues["Factura"], Factura)) ChangeTracker.OriginalValues.Remove("Factura");
                else ChangeTracker.RecordOriginalValue("Factura", previousValue);
                // The newly linked invoice is made to track too, so changes across the linked
                // objects are followed together.
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled) Factura.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so a caller can change the result without
        /// affecting the entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
