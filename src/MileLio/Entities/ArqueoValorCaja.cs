/*
 * An entity that holds one counted value of a cash count. It stores theoretical and real amounts
 * in its own currency and in ML, together with keys and references to ArqueoCaja, PlanPagos,
 * TipoMovimientoCaja, Moneda, TipoMedioPago and TipoDocumento. Scalar setters other than the key
 * record the old value in ChangeTracker and call OnPropertyChanged. Navigation setters run a Fixup
 * method that copies the related ID, keeps the inverse collection in step where one exists,
 * records the original reference and starts tracking on the related entity. IsDeserializing
 * suppresses reconciliation while a data-contract stream is read, and OnDeserializedMethod turns
 * tracking on afterwards.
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
    [KnownType(typeof(ArqueoCaja))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(TipoMovimientoCaja))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(TipoMedioPago))]
    [KnownType(typeof(TipoDocumento))]
    public partial class ArqueoValorCaja : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDArqueoValorCaja; } }
        /// <summary>
        /// The static and instance pairs return the same literals, so a rename of the key property
        /// must change both members of each pair.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDArqueoValorCaja"; } }
        public string IDPropertyName { get { return "IDArqueoValorCaja"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDArqueoValorCaja;
        /// <summary>
        /// The key setter records no original value. Once tracking is enabled and the state is not
        /// Added, any different value throws, while assigning the current value is a no-op because
        /// of the inequality check.
        /// </summary>
        [DataMember] public long IDArqueoValorCaja { get { return _iDArqueoValorCaja; } set { if (_iDArqueoValorCaja != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDArqueoValorCaja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDArqueoValorCaja = value; OnPropertyChanged("IDArqueoValorCaja"); } } }
        private long _iDMoneda;
        /// <summary>
        /// A loaded Moneda whose IDMoneda differs from the new key is dropped before the key is
        /// stored, so reference and key never disagree. For example, with Moneda.IDMoneda = 3,
        /// setting IDMoneda = 5 nulls Moneda (FixupMoneda leaves the ID alone on null) and then
        /// stores 5. The check is skipped while deserializing because the reference may be read
        /// before or after the key.
        /// </summary>
        [DataMember] public long IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long? _iDPlanPagos;
        /// <summary>
        /// Same reconciliation as IDMoneda, applied to a nullable key and the PlanPagos reference.
        /// </summary>
        [DataMember] public long? IDPlanPagos { get { return _iDPlanPagos; } set { if (_iDPlanPagos != value) { ChangeTracker.RecordOriginalValue("IDPlanPagos", _iDPlanPagos); if (!IsDeserializing && PlanPagos != null && PlanPagos.IDPlanPagos != value) PlanPagos = null; _iDPlanPagos = value; OnPropertyChanged("IDPlanPagos"); } } }
        private long? _iDTipoDocVale;
        [DataMember] public long? IDTipoDocVale { get { return _iDTipoDocVale; } set { if (_iDTipoDocVale != value) { ChangeTracker.RecordOriginalValue("IDTipoDocVale", _iDTipoDocVale); if (!IsDeserializing && TipoDocVale != null && TipoDocVale.IDTipoDocumento != value) TipoDocVale = null; _iDTipoDocVale = value; OnPropertyChanged("IDTipoDocVale"); } } }
        private TipoDocumento _tipoDocVale;
        /// <summary>
        /// References are compared by identity, not Equals. With ManualPropertySet on, only the
        /// field changes: no fixup, no key copy and no notification.
        /// </summary>
        [DataMember] public TipoDocumento TipoDocVale { get { return _tipoDocVale; } set { if (!ReferenceEquals(_tipoDocVale, value)) { var previousValue = _tipoDocVale; _tipoDocVale = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoDocVale(previousValue); OnNavigationPropertyChanged("TipoDocVale"); } } } }
        private long? _iDTipoMedioPago;
        [DataMember] public long? IDTipoMedioPago { get { return _iDTipoMedioPago; } set { if (_iDTipoMedioPago != value) { ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago); if (!IsDeserializing && TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value) TipoMedioPago = null; _iDTipoMedioPago = value; OnPropertyChanged("IDTipoMedioPago"); } } }
        private long? _iDTipoMovCajaManual;
        [DataMember] public long? IDTipoMovCajaManual { get { return _iDTipoMovCajaManual; } set { if (_iDTipoMovCajaManual != value) { ChangeTracker.RecordOriginalValue("IDTipoMovCajaManual", _iDTipoMovCajaManual); if (!IsDeserializing && TipoMovCajaManual != null && TipoMovCajaManual.IDTipoMovimientoCaja != value) TipoMovCajaManual = null; _iDTipoMovCajaManual = value; OnPropertyChanged("IDTipoMovCajaManual"); } } }
        private long _iDValorCaja;
        /// <summary>
        /// IDValorCaja has no reference in this class, so only the scalar value is tracked.
        /// </summary>
        [DataMember] public long IDValorCaja { get { return _iDValorCaja; } set { if (_iDValorCaja != value) { ChangeTracker.RecordOriginalValue("IDValorCaja", _iDValorCaja); _iDValorCaja = value; OnPropertyChanged("IDValorCaja"); } } }
        private decimal _montoReal;
        [DataMember] public decimal MontoReal { get { return _montoReal; } set { if (_montoReal != value) { ChangeTracker.RecordOriginalValue("MontoReal", _montoReal); _montoReal = value; OnPropertyChanged("MontoReal"); } } }
        private decimal _montoRealML;
        [DataMember] public decimal MontoRealML { get { return _montoRealML; } set { if (_montoRealML != value) { ChangeTracker.RecordOriginalValue("MontoRealML", _montoRealML); _montoRealML = value; OnPropertyChanged("MontoRealML"); } } }
        private decimal _montoTeorico;
        [DataMember] public decimal MontoTeorico { get { return _montoTeorico; } set { if (_montoTeorico != value) { ChangeTracker.RecordOriginalValue("MontoTeorico", _montoTeorico); _montoTeorico = value; OnPropertyChanged("MontoTeorico"); } } }
        private decimal _montoTeoricoML;
        [DataMember] public decimal MontoTeoricoML { get { return _montoTeoricoML; } set { if (_montoTeoricoML != value) { ChangeTracker.RecordOriginalValue("MontoTeoricoML", _montoTeoricoML); _montoTeoricoML = value; OnPropertyChanged("MontoTeoricoML"); } } }
        private string _nombre;
        [DataMember] public string Nombre { get { return _nombre; } set { if (_nombre != value) { ChangeTracker.RecordOriginalValue("Nombre", _nombre); _nombre = value; OnPropertyChanged("Nombre"); } } }
        /// <summary>
        /// Computed on every read, not serialized and never announced through PropertyChanged. For
        /// example, MontoReal 100 and MontoTeorico 120 give -20, so a negative result means less
        /// was counted than expected.
        /// </summary>
        public decimal Diferencia { get { return MontoReal - MontoTeorico; } }
        /// <summary>
        /// Same subtraction over the ML pair. It is independent of Diferencia, so the two can
        /// differ in sign if the ML amounts were filled separately.
        /// </summary>
        public decimal DiferenciaML { get { return MontoRealML - MontoTeoricoML; } }
        private int _tTipoValorArqueo;
        /// <summary>
        /// Storage behind TipoValorArqueo. Tracking and notifications carry the name
        /// "tTipoValorArqueo" even when the change is made through the enum.
        /// </summary>
        [DataMember] public int tTipoValorArqueo { get { return _tTipoValorArqueo; } set { if (_tTipoValorArqueo != value) { ChangeTracker.RecordOriginalValue("tTipoValorArqueo", _tTipoValorArqueo); _tTipoValorArqueo = value; OnPropertyChanged("tTipoValorArqueo"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// DateTime inequality compares ticks only, so assigning the same instant with a different
        /// Kind is not treated as a change.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDArqueoCaja;
        /// <summary>
        /// This key is not nullable, so clearing ArqueoCaja leaves the last IDArqueoCaja in place.
        /// </summary>
        [DataMember] public long IDArqueoCaja { get { return _iDArqueoCaja; } set { if (_iDArqueoCaja != value) { ChangeTracker.RecordOriginalValue("IDArqueoCaja", _iDArqueoCaja); if (!IsDeserializing && ArqueoCaja != null && ArqueoCaja.IDArqueoCaja != value) ArqueoCaja = null; _iDArqueoCaja = value; OnPropertyChanged("IDArqueoCaja"); } } }
        private ArqueoCaja _arqueoCaja;
        /// <summary>
        /// FixupArqueoCaja runs after the field is assigned. Its copy of the parent's ID therefore
        /// meets a matching reference in the IDArqueoCaja setter and does not clear it again.
        /// </summary>
        [DataMember] public ArqueoCaja ArqueoCaja { get { return _arqueoCaja; } set { if (!ReferenceEquals(_arqueoCaja, value)) { var previousValue = _arqueoCaja; _arqueoCaja = value; if (!ChangeTracker.ManualPropertySet) { FixupArqueoCaja(previousValue); OnNavigationPropertyChanged("ArqueoCaja"); } } } }
        private PlanPagos _planPagos;
        [DataMember] public PlanPagos PlanPagos { get { return _planPagos; } set { if (!ReferenceEquals(_planPagos, value)) { var previousValue = _planPagos; _planPagos = value; if (!ChangeTracker.ManualPropertySet) { FixupPlanPagos(previousValue); OnNavigationPropertyChanged("PlanPagos"); } } } }
        private TipoMovimientoCaja _tipoMovCajaManual;
        [DataMember] public TipoMovimientoCaja TipoMovCajaManual { get { return _tipoMovCajaManual; } set { if (!ReferenceEquals(_tipoMovCajaManual, value)) { var previousValue = _tipoMovCajaManual; _tipoMovCajaManual = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMovCajaManual(previousValue); OnNavigationPropertyChanged("TipoMovCajaManual"); } } } }
        private Moneda _moneda;
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }
        private TipoMedioPago _tipoMedioPago;
        [DataMember] public TipoMedioPago TipoMedioPago { get { return _tipoMedioPago; } set { if (!ReferenceEquals(_tipoMedioPago, value)) { var previousValue = _tipoMedioPago; _tipoMedioPago = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMedioPago(previousValue); OnNavigationPropertyChanged("TipoMedioPago"); } } } }
        /// <summary>
        /// The casts do not validate, so an int with no matching enum member passes through
        /// unchanged in both directions.
        /// </summary>
        public TipoValorArqueo TipoValorArqueo { get { return (TipoValorArqueo)tTipoValorArqueo; } set { tTipoValorArqueo = (int)value; } }

        #region ChangeTracking
        /// <summary>
        /// Handlers attach to a private event, so only this class can raise it.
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
        /// Unlike OnPropertyChanged, this does not set Modified. A reference change is recorded
        /// only through the Fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created lazily on first access and subscribed at once, so even a fresh entity clears
            // its references when it is marked Deleted.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unsubscribing from the old tracker before the swap stops a replaced tracker from
            // clearing this entity's references. Null is accepted, and the next get then creates a
            // new tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Between these two callbacks, key setters keep their references and Fixup methods return
        /// early, so members can be read in any order.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Reading ChangeTracker here creates a tracker if none was deserialized, so a deserialized
        /// entity always ends with tracking enabled.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each null goes through its setter, so the fixups remove this entity from the inverse
        /// collections. PlanPagos, TipoMedioPago and TipoDocVale also null their keys unless
        /// ManualPropertySet is on. IDArqueoCaja, IDMoneda and IDTipoMovCajaManual keep their
        /// values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ArqueoCaja = null; PlanPagos = null; TipoMovCajaManual = null; Moneda = null; TipoMedioPago = null; TipoDocVale = null; }
        private void FixupArqueoCaja(ArqueoCaja previousValue)
        {
            if (IsDeserializing) return;
            // Detaching from the old parent first stops one value from being listed under two
            // counts.
            if (previousValue != null && previousValue.Valores.Contains(this)) previousValue.Valores.Remove(this);
            // The Contains check stops a duplicate entry when the parent's collection fixup has
            // already added this entity.
            if (ArqueoCaja != null) { if (!ArqueoCaja.Valores.Contains(this)) ArqueoCaja.Valores.Add(this); IDArqueoCaja = ArqueoCaja.IDArqueoCaja; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original reference drops the entry instead of
                // recording again. For example, A→B records A, and then B→A removes the
                // "ArqueoCaja" entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ArqueoCaja") && ReferenceEquals(ChangeTracker.OriginalValues["ArqueoCaja"], ArqueoCaja)) ChangeTracker.OriginalValues.Remove("ArqueoCaja");
                else ChangeTracker.RecordOriginalValue("ArqueoCaja", previousValue);
                // A related entity that is not yet tracked starts tracking, so its later changes
                // are recorded too.
                if (ArqueoCaja != null && !ArqueoCaja.ChangeTracker.ChangeTrackingEnabled) ArqueoCaja.StartTracking();
            }
        }
        private void FixupPlanPagos(PlanPagos previousValue)
        {
            if (IsDeserializing) return;
            // PlanPagos exposes the inverse set as ValoresArqueosCaja, so detach and attach work
            // as they do for ArqueoCaja.Valores.
            if (previousValue != null && previousValue.ValoresArqueosCaja.Contains(this)) previousValue.ValoresArqueosCaja.Remove(this);
            if (PlanPagos != null) { if (!PlanPagos.ValoresArqueosCaja.Contains(this)) PlanPagos.ValoresArqueosCaja.Add(this); IDPlanPagos = PlanPagos.IDPlanPagos; }
            else if (!ChangeTracker.ManualPropertySet) IDPlanPagos = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("PlanPagos") && ReferenceEquals(ChangeTracker.OriginalValues["PlanPagos"], PlanPagos)) ChangeTracker.OriginalValues.Remove("PlanPagos");
                else ChangeTracker.RecordOriginalValue("PlanPagos", previousValue);
                if (PlanPagos != null && !PlanPagos.ChangeTracker.ChangeTrackingEnabled) PlanPagos.StartTracking();
            }
        }
        private void FixupTipoMovCajaManual(TipoMovimientoCaja previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ValoresArqueosCaja.Contains(this)) previousValue.ValoresArqueosCaja.Remove(this);
            // Clearing this reference does not null IDTipoMovCajaManual, even though the key is
            // nullable. The old key stays until it is set directly.
            if (TipoMovCajaManual != null) { if (!TipoMovCajaManual.ValoresArqueosCaja.Contains(this)) TipoMovCajaManual.ValoresArqueosCaja.Add(this); IDTipoMovCajaManual = TipoMovCajaManual.IDTipoMovimientoCaja; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovCajaManual") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMovCajaManual"], TipoMovCajaManual)) ChangeTracker.OriginalValues.Remove("TipoMovCajaManual");
                else ChangeTracker.RecordOriginalValue("TipoMovCajaManual", previousValue);
                if (TipoMovCajaManual != null && !TipoMovCajaManual.ChangeTracker.ChangeTrackingEnabled) TipoMovCajaManual.StartTracking();
            }
        }
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            // Moneda has no inverse collection here. IDMoneda is copied only when a currency is
            // set and stays as it was when the reference is cleared.
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                // The original-value handling matches the other fixups: reverting to the recorded
                // Moneda erases the entry.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        private void FixupTipoMedioPago(TipoMedioPago previousValue)
        {
            if (IsDeserializing) return;
            // Only the key is synchronized; no collection on TipoMedioPago is touched.
            if (TipoMedioPago != null) { IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoMedioPago = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMedioPago"], TipoMedioPago)) ChangeTracker.OriginalValues.Remove("TipoMedioPago");
                else ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
                if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled) TipoMedioPago.StartTracking();
            }
        }
        private void FixupTipoDocVale(TipoDocumento previousValue)
        {
            if (IsDeserializing) return;
            // The voucher type's key is read from IDTipoDocumento and stored in IDTipoDocVale.
            if (TipoDocVale != null) { IDTipoDocVale = TipoDocVale.IDTipoDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDTipoDocVale = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocVale") && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocVale"], TipoDocVale)) ChangeTracker.OriginalValues.Remove("TipoDocVale");
                else ChangeTracker.RecordOriginalValue("TipoDocVale", previousValue);
                // Tracking is started on the referenced document type only when it is not already
                // enabled.
                if (TipoDocVale != null && !TipoDocVale.ChangeTracker.ChangeTrackingEnabled) TipoDocVale.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list is returned on each call, so no unique-key constraints are reported for
        /// this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
