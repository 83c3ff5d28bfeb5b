/*
 * Keeps one payment line of a purchase invoice as a serializable, self-tracking entity: amount,
 * exchange rate, audit stamps, cheque fields, a payment-kind code and links to the invoice,
 * currency and payment type. Scalar setters skip equal values, hand the old value to the change
 * tracker, store the new one and call OnPropertyChanged. Navigation setters run a Fixup method
 * that copies the related key into the foreign-key field, keeps the invoice's MediosPago in step
 * and records or undoes the original reference. Foreign-key setters drop a loaded navigation whose
 * key no longer matches. Deserialization suspends both directions of syncing.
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
    [KnownType(typeof(FacturaCompra))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(TipoMedioPago))]
    public partial class FacturaCompraMedioPago : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, IFacturaMedioPago
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFacturaCompraMedioPago; } }
        public static string StaticIDPropertyName { get { return "IDFacturaCompraMedioPago"; } }
        /// <summary>
        /// Both the static and the instance name are string literals of the key property, so
        /// renaming IDFacturaCompraMedioPago means editing them too.
        /// </summary>
        public string IDPropertyName { get { return "IDFacturaCompraMedioPago"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFacturaCompraMedioPago;
        /// <summary>
        /// The key can change only while tracking is off or the entity is Added. A line loaded as
        /// Unchanged with tracking on throws when its key goes from 5 to 6. Unlike the other
        /// scalars, it records no original value.
        /// </summary>
        [DataMember] public long IDFacturaCompraMedioPago { get { return _iDFacturaCompraMedioPago; } set { if (_iDFacturaCompraMedioPago != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFacturaCompraMedioPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFacturaCompraMedioPago = value; OnPropertyChanged("IDFacturaCompraMedioPago"); } } }
        private long _iDFacturaCompra;
        /// <summary>
        /// With invoice 10 loaded, setting 11 first nulls FacturaCompra, whose fixup takes this
        /// line out of invoice 10's MediosPago, and only then stores 11. The check is skipped while
        /// deserializing, when key and navigation arrive separately.
        /// </summary>
        [DataMember] public long IDFacturaCompra { get { return _iDFacturaCompra; } set { if (_iDFacturaCompra != value) { ChangeTracker.RecordOriginalValue("IDFacturaCompra", _iDFacturaCompra); if (!IsDeserializing && FacturaCompra != null && FacturaCompra.IDDocumento != value) FacturaCompra = null; _iDFacturaCompra = value; OnPropertyChanged("IDFacturaCompra"); } } }
        private long _iDTipoMedioPago;
        [DataMember] public long IDTipoMedioPago { get { return _iDTipoMedioPago; } set { if (_iDTipoMedioPago != value) { ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago); if (!IsDeserializing && TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value) TipoMedioPago = null; _iDTipoMedioPago = value; OnPropertyChanged("IDTipoMedioPago"); } } }
        private decimal _monto;
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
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
        private long? _iDMoneda;
        /// <summary>
        /// Detaching re-enters this setter. With IDMoneda 3 and currency 3 loaded, setting 4 nulls
        /// Moneda, and FixupMoneda writes null through here. Control then returns and stores 4, so
        /// the result is 4 after two change events.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long? _chequeIDBanco;
        [DataMember] public long? ChequeIDBanco { get { return _chequeIDBanco; } set { if (_chequeIDBanco != value) { ChangeTracker.RecordOriginalValue("ChequeIDBanco", _chequeIDBanco); _chequeIDBanco = value; OnPropertyChanged("ChequeIDBanco"); } } }
        private string _chequeNumero;
        [DataMember] public string ChequeNumero { get { return _chequeNumero; } set { if (_chequeNumero != value) { ChangeTracker.RecordOriginalValue("ChequeNumero", _chequeNumero); _chequeNumero = value; OnPropertyChanged("ChequeNumero"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private int _tTipoMPago;
        [DataMember] public int tTipoMPago { get { return _tTipoMPago; } set { if (_tTipoMPago != value) { ChangeTracker.RecordOriginalValue("tTipoMPago", _tTipoMPago); _tTipoMPago = value; OnPropertyChanged("tTipoMPago"); } } }
        /// <summary>
        /// The casts check no range, so a stored int with no TipoMPago member reads back as an
        /// unnamed value; setting goes through tTipoMPago, so it is tracked and notified.
        /// </summary>
        public TipoMPago TipoMPago { get { return (TipoMPago)tTipoMPago; } set { tTipoMPago = (int)value; } }
        /// <summary>
        /// Null whenever TipoMedioPago is not loaded, even with IDTipoMedioPago set; no event is
        /// raised under this name when the navigation changes.
        /// </summary>
        public string TipoMedioPagoDesc { get { return TipoMedioPago != null ? TipoMedioPago.Nombre : null; } }
        public string MonedaSimbolo { get { return Moneda != null ? Moneda.Simbolo : null; } }
        private FacturaCompra _facturaCompra;
        /// <summary>
        /// Compares by reference, so a distinct copy of the same invoice counts as a change. With
        /// ManualPropertySet on, only the field is written: no fixup and no event, so key,
        /// MediosPago and original values stay as they were.
        /// </summary>
        [DataMember] public FacturaCompra FacturaCompra { get { return _facturaCompra; } set { if (!ReferenceEquals(_facturaCompra, value)) { var previousValue = _facturaCompra; _facturaCompra = value; if (!ChangeTracker.ManualPropertySet) { FixupFacturaCompra(previousValue); OnNavigationPropertyChanged("FacturaCompra"); } } } }
        private Moneda _moneda;
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }

        private TipoMedioPago _tipoMedioPago;
        [DataMember] public TipoMedioPago TipoMedioPago { get { return _tipoMedioPago; } set { if (!ReferenceEquals(_tipoMedioPago, value)) { var previousValue = _tipoMedioPago; _tipoMedioPago = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMedioPago(previousValue); OnNavigationPropertyChanged("TipoMedioPago"); } } } }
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
        /// Leaves the state alone. A navigation change marks the entity Modified only through the
        /// foreign-key setter its fixup calls, and only if that key differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and subscribed to deletion handling, so setters and fixups can
            // read ChangeTracker without a null check.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moves the subscription to the new tracker, so only the current one's switch to
            // Deleted clears navigations; after assigning null, the next read builds a fresh
            // tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Raised before members are read and lowered afterwards. In between, foreign-key setters
        /// keep their navigations and fixups return at once, so values stay as they were in the
        /// stream; tracking is then enabled on the restored instance.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulling through the setters runs each fixup: the line leaves its invoice's MediosPago,
        /// and IDMoneda becomes null unless ManualPropertySet is on. IDFacturaCompra and
        /// IDTipoMedioPago keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { FacturaCompra = null; Moneda = null; TipoMedioPago = null; }
        private void FixupFacturaCompra(FacturaCompra previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.MediosPago.Contains(this)) previousValue.MediosPago.Remove(this);
            // The Contains guards keep the line in MediosPago at most once, even when the invoice
            // side added it first; then IDFacturaCompra takes the invoice's IDDocumento through
            // its tracked setter.
            if (FacturaCompra != null) { if (!FacturaCompra.MediosPago.Contains(this)) FacturaCompra.MediosPago.Add(this); IDFacturaCompra = FacturaCompra.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the original back undoes the record. With A as the original, setting B
                // records A; setting A again finds A stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaCompra") && ReferenceEquals(ChangeTracker.OriginalValues["FacturaCompra"], FacturaCompra)) ChangeTracker.OriginalValues.Remove("FacturaCompra");
                else ChangeTracker.RecordOriginalValue("FacturaCompra", previousValue);
                if (FacturaCompra != null && !FacturaCompra.ChangeTracker.ChangeTrackingEnabled) FacturaCompra.StartTracking();
            }
        }
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            // Only this fixup also clears the key when the navigation becomes null; the currency
            // keeps no collection of lines, so no inverse side is updated.
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            else if (!ChangeTracker.ManualPropertySet) IDMoneda = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        private void FixupTipoMedioPago(TipoMedioPago previousValue)
        {
            if (IsDeserializing) return;
            // A null type leaves IDTipoMedioPago unchanged, as the long key has no null to take.
            if (TipoMedioPago != null) { IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMedioPago"], TipoMedioPago)) ChangeTracker.OriginalValues.Remove("TipoMedioPago");
                else ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
                if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled) TipoMedioPago.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No checks run, and no unique constraints are declared: each call builds a new empty
        /// list.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
