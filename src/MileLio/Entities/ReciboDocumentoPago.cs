/*
 * Links a payment document to a receipt and records the discount, the amount paid, an exchange
 * value and audit fields. It uses the same self-tracking pattern: scalar setters record old values
 * and mark the entity Modified, and key setters drop a reference whose key no longer matches. The
 * two reference fixups keep DocumentoPago.PagoEnRecibos and Recibo.DocumentosPagos in step and
 * copy each side's IDDocumento into the matching key. Fixups are skipped while deserializing, and
 * tracking starts once deserialization ends.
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
    [KnownType(typeof(Documento))]
    [KnownType(typeof(Recibo))]
    public partial class ReciboDocumentoPago : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDReciboDocumentoPago; } }
        /// <summary>
        /// Both name properties return the key property's name as text and must change along with
        /// it.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDReciboDocumentoPago"; } }
        public string IDPropertyName { get { return "IDReciboDocumentoPago"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDReciboDocumentoPago;
        /// <summary>
        /// The key may change only while tracking is off or the entity is Added; otherwise the
        /// setter throws. It records no original value.
        /// </summary>
        [DataMember] public long IDReciboDocumentoPago { get { return _iDReciboDocumentoPago; } set { if (_iDReciboDocumentoPago != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDReciboDocumentoPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDReciboDocumentoPago = value; OnPropertyChanged("IDReciboDocumentoPago"); } } }
        private long _iDDocumentoPago;
        /// <summary>
        /// The key is compared with DocumentoPago.IDDocumento. Assigning 12 while the loaded
        /// document has 9 first nulls DocumentoPago, which removes this line from that document's
        /// PagoEnRecibos. The check is skipped while deserializing.
        /// </summary>
        [DataMember] public long IDDocumentoPago { get { return _iDDocumentoPago; } set { if (_iDDocumentoPago != value) { ChangeTracker.RecordOriginalValue("IDDocumentoPago", _iDDocumentoPago); if (!IsDeserializing && DocumentoPago != null && DocumentoPago.IDDocumento != value) DocumentoPago = null; _iDDocumentoPago = value; OnPropertyChanged("IDDocumentoPago"); } } }
        private long _iDRecibo;
        /// <summary>
        /// The receipt's key is also its IDDocumento, and the same drop rule applies.
        /// </summary>
        [DataMember] public long IDRecibo { get { return _iDRecibo; } set { if (_iDRecibo != value) { ChangeTracker.RecordOriginalValue("IDRecibo", _iDRecibo); if (!IsDeserializing && Recibo != null && Recibo.IDDocumento != value) Recibo = null; _iDRecibo = value; OnPropertyChanged("IDRecibo"); } } }
        private decimal _importeDescuento;
        /// <summary>
        /// The amounts have no range checks here and use the usual record-then-notify setter.
        /// </summary>
        [DataMember] public decimal ImporteDescuento { get { return _importeDescuento; } set { if (_importeDescuento != value) { ChangeTracker.RecordOriginalValue("ImporteDescuento", _importeDescuento); _importeDescuento = value; OnPropertyChanged("ImporteDescuento"); } } }
        private decimal _montoPago;
        [DataMember] public decimal MontoPago { get { return _montoPago; } set { if (_montoPago != value) { ChangeTracker.RecordOriginalValue("MontoPago", _montoPago); _montoPago = value; OnPropertyChanged("MontoPago"); } } }
        private decimal _valorCotizacion;
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private Documento _documentoPago;
        /// <summary>
        /// With ManualPropertySet, only the field is stored: there is no fixup, no key copy and no
        /// notification.
        /// </summary>
        [DataMember] public Documento DocumentoPago { get { return _documentoPago; } set { if (!ReferenceEquals(_documentoPago, value)) { var previousValue = _documentoPago; _documentoPago = value; if (!ChangeTracker.ManualPropertySet) { FixupDocumentoPago(previousValue); OnNavigationPropertyChanged("DocumentoPago"); } } } }
        private Recibo _recibo;
        /// <summary>
        /// Same as DocumentoPago; FixupRecibo moves this line between receipts' DocumentosPagos.
        /// </summary>
        [DataMember] public Recibo Recibo { get { return _recibo; } set { if (!ReferenceEquals(_recibo, value)) { var previousValue = _recibo; _recibo = value; if (!ChangeTracker.ManualPropertySet) { FixupRecibo(previousValue); OnNavigationPropertyChanged("Recibo"); } } } }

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
        /// Does not change State. A reference change marks Modified only through the key its fixup
        /// writes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first access and subscribed to ObjectStateChanging, so deletion can clear
            // references.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unsubscribes the old tracker before attaching the new one, so a discarded tracker
            // cannot clear this entity's references.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// While true, both fixups return at once and key setters skip their reference check.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on after deserialization.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Both references go through their setters, so the fixups detach this line from both
        /// owners' lists. The keys keep their last values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { DocumentoPago = null; Recibo = null; }
        private void FixupDocumentoPago(Documento previousValue)
        {
            if (IsDeserializing) return;
            // The line is removed from the old document's list first, so reassigning leaves it in
            // only one PagoEnRecibos.
            if (previousValue != null && previousValue.PagoEnRecibos.Contains(this)) previousValue.PagoEnRecibos.Remove(this);
            // Assigning a document with IDDocumento 40 adds this line to its PagoEnRecibos if it
            // is absent, then sets IDDocumentoPago to 40. That write records the old key and marks
            // the entity Modified.
            if (DocumentoPago != null) { if (!DocumentoPago.PagoEnRecibos.Contains(this)) DocumentoPago.PagoEnRecibos.Add(this); IDDocumentoPago = DocumentoPago.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reassigning the reference stored as the original removes the entry, so the
                // reference no longer counts as changed. Otherwise the previous reference goes to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("DocumentoPago") && ReferenceEquals(ChangeTracker.OriginalValues["DocumentoPago"], DocumentoPago)) ChangeTracker.OriginalValues.Remove("DocumentoPago");
                else ChangeTracker.RecordOriginalValue("DocumentoPago", previousValue);
                // The related document starts tracking so its own edits are recorded.
                if (DocumentoPago != null && !DocumentoPago.ChangeTracker.ChangeTrackingEnabled) DocumentoPago.StartTracking();
            }
        }
        private void FixupRecibo(Recibo previousValue)
        {
            if (IsDeserializing) return;
            // The line leaves the old receipt's DocumentosPagos before joining the new one.
            if (previousValue != null && previousValue.DocumentosPagos.Contains(this)) previousValue.DocumentosPagos.Remove(this);
            // The receipt's IDDocumento is copied into IDRecibo, for example 55 for a receipt
            // stored with that number.
            if (Recibo != null) { if (!Recibo.DocumentosPagos.Contains(this)) Recibo.DocumentosPagos.Add(this); IDRecibo = Recibo.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value rule as DocumentoPago, under the name "Recibo".
                if (ChangeTracker.OriginalValues.ContainsKey("Recibo") && ReferenceEquals(ChangeTracker.OriginalValues["Recibo"], Recibo)) ChangeTracker.OriginalValues.Remove("Recibo");
                else ChangeTracker.RecordOriginalValue("Recibo", previousValue);
                if (Recibo != null && !Recibo.ChangeTracker.ChangeTrackingEnabled) Recibo.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so no unique constraints are declared.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, and the ID-based hash below must agree with it.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
