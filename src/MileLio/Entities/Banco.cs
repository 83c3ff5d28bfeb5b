/*
 * Holds a bank as a self-tracking entity, with one reference to its Pais and four child
 * collections. These are card identifications, financial promotions, and two ReciboMedioPago
 * collections that point back through different properties, TarjetaCreditoBanco and ChequeBanco.
 * Scalar setters record old values and mark the bank Modified. Each collection is created on first
 * read and wired to a fixup handler that sets or clears the child's back-reference and, while
 * tracking, records additions and removals. Deserialization turns fixups off and then tracking on;
 * the Deleted state clears the collections and drops Pais.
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
    [KnownType(typeof(IdentificacionTarjetaBanco))]
    [KnownType(typeof(PromocionFinanciera))]
    [KnownType(typeof(ReciboMedioPago))]
    [KnownType(typeof(Pais))]
    public partial class Banco : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDBanco; } }
        public static string StaticIDPropertyName { get { return "IDBanco"; } }
        public string IDPropertyName { get { return "IDBanco"; } }
        /// <summary>
        /// True because IDBanco alone is the key.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDBanco;
        /// <summary>
        /// The key may be set only while untracked or Added. With tracking on and State Unchanged,
        /// changing it throws InvalidOperationException and leaves the value unchanged.
        /// </summary>
        [DataMember] public long IDBanco { get { return _iDBanco; } set { if (_iDBanco != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDBanco' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDBanco = value; OnPropertyChanged("IDBanco"); } } }
        private bool _borrado;
        /// <summary>
        /// Stored and tracked like any other scalar; nothing in this class reads it.
        /// </summary>
        [DataMember] public bool Borrado { get { return _borrado; } set { if (_borrado != value) { ChangeTracker.RecordOriginalValue("Borrado", _borrado); _borrado = value; OnPropertyChanged("Borrado"); } } }
        private long _iDPais;
        /// <summary>
        /// An ID that differs from the attached Pais's ID sets Pais to null before storing. For
        /// example, with Pais 3 attached, assigning 4 leaves Pais null and IDPais 4. The check is
        /// skipped while deserializing.
        /// </summary>
        [DataMember] public long IDPais { get { return _iDPais; } set { if (_iDPais != value) { ChangeTracker.RecordOriginalValue("IDPais", _iDPais); if (!IsDeserializing && Pais != null && Pais.IDPais != value) Pais = null; _iDPais = value; OnPropertyChanged("IDPais"); } } }
        private Pais _pais;
        /// <summary>
        /// Compared by reference. With ManualPropertySet on, the field changes without fixup, ID
        /// copy or notification.
        /// </summary>
        [DataMember] public Pais Pais { get { return _pais; } set { if (!ReferenceEquals(_pais, value)) { var previousValue = _pais; _pais = value; if (!ChangeTracker.ManualPropertySet) { FixupPais(previousValue); OnNavigationPropertyChanged("Pais"); } } } }
        private string _nombre;
        /// <summary>
        /// Equal text, compared by content, is not recorded; any other change records the old value
        /// and marks the bank Modified unless it is Added or Deleted.
        /// </summary>
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        private string _codigo;
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Audit fields use the same tracked setters, so setting them on an Unchanged bank moves it
        /// to Modified.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TrackableCollection<IdentificacionTarjetaBanco> _identificacionesTarjetaBanco;
        [DataMember] public TrackableCollection<IdentificacionTarjetaBanco> IdentificacionesTarjetaBanco
        {
            // Created on first read with the fixup attached, so children added before any
            // assignment are still linked back.
            get { if (_identificacionesTarjetaBanco == null) { _identificacionesTarjetaBanco = new TrackableCollection<IdentificacionTarjetaBanco>(); _identificacionesTarjetaBanco.CollectionChanged += FixupIdentificacionesTarjetaBanco; } return _identificacionesTarjetaBanco; }
            // Replacing the whole collection is allowed only while tracking is off or
            // ManualPropertySet is on; otherwise it throws. The handler moves to the new
            // collection, but items already in it get no fixup, because assignment raises no
            // CollectionChanged for them.
            set { if (!ReferenceEquals(_identificacionesTarjetaBanco, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_identificacionesTarjetaBanco != null) _identificacionesTarjetaBanco.CollectionChanged -= FixupIdentificacionesTarjetaBanco; _identificacionesTarjetaBanco = value; if (_identificacionesTarjetaBanco != null) _identificacionesTarjetaBanco.CollectionChanged += FixupIdentificacionesTarjetaBanco; OnNavigationPropertyChanged("IdentificacionesTarjetaBanco"); } }
        }
        private TrackableCollection<PromocionFinanciera> _promocionesFinancieras;
        [DataMember] public TrackableCollection<PromocionFinanciera> PromocionesFinancieras
        {
            // Same lazy creation and handler wiring as IdentificacionesTarjetaBanco, for
            // PromocionFinanciera children.
            get { if (_promocionesFinancieras == null) { _promocionesFinancieras = new TrackableCollection<PromocionFinanciera>(); _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras; } return _promocionesFinancieras; }
            // Same replacement rule: it throws while tracking is on unless ManualPropertySet is
            // set.
            set { if (!ReferenceEquals(_promocionesFinancieras, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesFinancieras != null) _promocionesFinancieras.CollectionChanged -= FixupPromocionesFinancieras; _promocionesFinancieras = value; if (_promocionesFinancieras != null) _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras; OnNavigationPropertyChanged("PromocionesFinancieras"); } }
        }
        private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago;
        [DataMember] public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago
        {
            // Children here are linked back through ReciboMedioPago.TarjetaCreditoBanco.
            get { if (_recibo_Medio_Pago == null) { _recibo_Medio_Pago = new TrackableCollection<ReciboMedioPago>(); _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago; } return _recibo_Medio_Pago; }
            set { if (!ReferenceEquals(_recibo_Medio_Pago, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibo_Medio_Pago != null) _recibo_Medio_Pago.CollectionChanged -= FixupRecibo_Medio_Pago; _recibo_Medio_Pago = value; if (_recibo_Medio_Pago != null) _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago; OnNavigationPropertyChanged("Recibo_Medio_Pago"); } }
        }
        private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago1;
        [DataMember] public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago1
        {
            // Same ReciboMedioPago type as Recibo_Medio_Pago, but linked through ChequeBanco, so
            // adding a receipt here sets ChequeBanco and leaves TarjetaCreditoBanco alone.
            get { if (_recibo_Medio_Pago1 == null) { _recibo_Medio_Pago1 = new TrackableCollection<ReciboMedioPago>(); _recibo_Medio_Pago1.CollectionChanged += FixupRecibo_Medio_Pago1; } return _recibo_Medio_Pago1; }
            // Replacement follows the same rule as the other collections; the handler is moved to
            // the new instance.
            set { if (!ReferenceEquals(_recibo_Medio_Pago1, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibo_Medio_Pago1 != null) _recibo_Medio_Pago1.CollectionChanged -= FixupRecibo_Medio_Pago1; _recibo_Medio_Pago1 = value; if (_recibo_Medio_Pago1 != null) _recibo_Medio_Pago1.CollectionChanged += FixupRecibo_Medio_Pago1; OnNavigationPropertyChanged("Recibo_Medio_Pago1"); } }
        }

        #region ChangeTracking
        /// <summary>
        /// Explicit implementation over a private event; listeners attach through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Leaves State alone. Only FixupPais's copy into IDPais can mark the bank Modified, and
        /// only when the ID differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazily created, so the setters and collection handlers always find a tracker; each
            // created tracker gets HandleObjectStateChanging.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moving the subscription keeps Deleted handling on the current tracker only,
            // including one restored by deserialization.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the deserialization callbacks; while set, IDPais skips its mismatch
        /// check and every fixup handler returns at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled after deserialization whatever the tracker held.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Clearing goes through each collection, so whatever change events it raises reach the
        /// fixup handlers below. Pais is then set to null, which records the old reference while
        /// tracking; IDPais keeps its value.
        /// </summary>
        protected virtual void ClearNavigationProperties() { IdentificacionesTarjetaBanco.Clear(); PromocionesFinancieras.Clear(); Recibo_Medio_Pago.Clear(); Recibo_Medio_Pago1.Clear(); Pais = null; }
        private void FixupIdentificacionesTarjetaBanco(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, added or removed items are neither relinked nor recorded.
            if (IsDeserializing) return;
            // Each new child gets this bank as Banco even with tracking off. Only with tracking on
            // is the child made to track and the addition recorded under the collection's name.
            if (e.NewItems != null) foreach (IdentificacionTarjetaBanco item in e.NewItems) { item.Banco = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("IdentificacionesTarjetaBanco", item); } }
            // A removed child loses its Banco only if it still points to this bank, so a child
            // already pointing to another bank keeps that reference. The removal is recorded only
            // while tracking.
            if (e.OldItems != null) foreach (IdentificacionTarjetaBanco item in e.OldItems) { if (ReferenceEquals(item.Banco, this)) item.Banco = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("IdentificacionesTarjetaBanco", item); }
        }
        private void FixupPromocionesFinancieras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same handling for PromocionFinanciera.Banco: new items are linked, and with tracking
            // on they are made to track and the addition is recorded.
            if (e.NewItems != null) foreach (PromocionFinanciera item in e.NewItems) { item.Banco = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesFinancieras", item); } }
            // A removed promotion is unlinked only if its Banco is still this bank.
            if (e.OldItems != null) foreach (PromocionFinanciera item in e.OldItems) { if (ReferenceEquals(item.Banco, this)) item.Banco = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesFinancieras", item); }
        }
        private void FixupRecibo_Medio_Pago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Links receipts through TarjetaCreditoBanco, recording additions under
            // Recibo_Medio_Pago while tracking.
            if (e.NewItems != null) foreach (ReciboMedioPago item in e.NewItems) { item.TarjetaCreditoBanco = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago", item); } }
            // Clears TarjetaCreditoBanco only when it still refers to this bank.
            if (e.OldItems != null) foreach (ReciboMedioPago item in e.OldItems) { if (ReferenceEquals(item.TarjetaCreditoBanco, this)) item.TarjetaCreditoBanco = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item); }
        }
        private void FixupRecibo_Medio_Pago1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Links receipts through ChequeBanco, recording under Recibo_Medio_Pago1, so the two
            // receipt collections never write the other's property.
            if (e.NewItems != null) foreach (ReciboMedioPago item in e.NewItems) { item.ChequeBanco = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago1", item); } }
            // Clears ChequeBanco only when it still refers to this bank.
            if (e.OldItems != null) foreach (ReciboMedioPago item in e.OldItems) { if (ReferenceEquals(item.ChequeBanco, this)) item.ChequeBanco = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago1", item); }
        }
        private void FixupPais(Pais previousValue)
        {
            if (IsDeserializing) return;
            // Pais has no collection to update here; only IDPais is copied, through its tracked
            // setter.
            if (Pais != null) { IDPais = Pais.IDPais; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original Pais drops the entry. For example, A to B
                // records A, and B back to A removes it; any other change records the previous
                // Pais.
                if (ChangeTracker.OriginalValues.ContainsKey("Pais") && ReferenceEquals(ChangeTracker.OriginalValues["Pais"], Pais)) ChangeTracker.OriginalValues.Remove("Pais");
                else ChangeTracker.RecordOriginalValue("Pais", previousValue);
                // A newly attached Pais starts tracking when the bank is tracked, so its later
                // edits are recorded.
                if (Pais != null && !Pais.ChangeTracker.ChangeTrackingEnabled) Pais.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No validation rules or unique keys; a new empty list is returned on each call.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality goes through IsEntityEqual. The hash below switches from the reference hash to
        /// ID once ID becomes positive, so one object's hash changes at that point.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
