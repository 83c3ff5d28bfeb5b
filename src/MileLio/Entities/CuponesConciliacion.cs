/*
 * Holds one conciliation coupon, with scalar values, foreign-key ids and three references
 * (ReciboMedioPago, TarjetaCredito, Moneda) that are kept in step with each other. Every scalar
 * setter records the old value in the ChangeTracker and then calls OnPropertyChanged, which can
 * move the entity to Modified. A reference setter calls a Fixup method that copies the related id
 * into the matching key field, updates the related object's CuponesConciliacion collection where
 * one exists, and records or clears the original reference. While deserializing, IsDeserializing
 * stops both the fixups and the clearing of references driven by key fields, because related
 * objects may not be complete yet.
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
    [KnownType(typeof(ReciboMedioPago))]
    [KnownType(typeof(TarjetaCredito))]
    [KnownType(typeof(Moneda))]
    public partial class CuponesConciliacion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDCuponesConciliacion; } }
        /// <summary>
        /// The static and instance forms return the same string, and it names the key property
        /// declared below.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDCuponesConciliacion"; } }
        public string IDPropertyName { get { return "IDCuponesConciliacion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCuponesConciliacion;
        /// <summary>
        /// Once tracking is on, the key can only change while the entity is Added, so an entity
        /// loaded as Unchanged throws on any new id. An untracked or Added entity takes the value
        /// and, through OnPropertyChanged, stays Added or becomes Modified.
        /// </summary>
        [DataMember] public long IDCuponesConciliacion { get { return _iDCuponesConciliacion; } set { if (_iDCuponesConciliacion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDCuponesConciliacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDCuponesConciliacion = value; OnPropertyChanged("IDCuponesConciliacion"); } } }
        private int? _cuotas;
        /// <summary>
        /// Every scalar setter follows this order: skip if the value is equal, record the old
        /// value, assign, then notify. Setting the same value again records nothing and leaves the
        /// state as it is.
        /// </summary>
        [DataMember] public int? Cuotas { get { return _cuotas; } set { if (_cuotas != value) { ChangeTracker.RecordOriginalValue("Cuotas", _cuotas); _cuotas = value; OnPropertyChanged("Cuotas"); } } }
        private DateTime? _fecha;
        [DataMember] public DateTime? Fecha { get { return _fecha; } set { if (_fecha != value) { ChangeTracker.RecordOriginalValue("Fecha", _fecha); _fecha = value; OnPropertyChanged("Fecha"); } } }
        private long? _iDFacturaMedioPago;
        [DataMember] public long? IDFacturaMedioPago { get { return _iDFacturaMedioPago; } set { if (_iDFacturaMedioPago != value) { ChangeTracker.RecordOriginalValue("IDFacturaMedioPago", _iDFacturaMedioPago); _iDFacturaMedioPago = value; OnPropertyChanged("IDFacturaMedioPago"); } } }
        private long? _iDMoneda;
        /// <summary>
        /// A key that no longer matches the loaded Moneda drops that reference. For example, with
        /// Moneda.IDMoneda 3, setting 5 sets Moneda to null, FixupMoneda then sets IDMoneda to null
        /// in a nested call, and the outer setter finally stores 5. The key ends at 5 and the
        /// reference at null.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long? _iDReciboMedioPago;
        /// <summary>
        /// Same key-to-reference rule as IDMoneda, applied to ReciboMedioPago; the nested fixup
        /// also removes this coupon from the old recibo's collection.
        /// </summary>
        [DataMember] public long? IDReciboMedioPago { get { return _iDReciboMedioPago; } set { if (_iDReciboMedioPago != value) { ChangeTracker.RecordOriginalValue("IDReciboMedioPago", _iDReciboMedioPago); if (!IsDeserializing && ReciboMedioPago != null && ReciboMedioPago.IDReciboMedioPago != value) ReciboMedioPago = null; _iDReciboMedioPago = value; OnPropertyChanged("IDReciboMedioPago"); } } }
        private long? _iDTarjetaCredito;
        /// <summary>
        /// Same rule again for TarjetaCredito and its CuponesConciliacion collection.
        /// </summary>
        [DataMember] public long? IDTarjetaCredito { get { return _iDTarjetaCredito; } set { if (_iDTarjetaCredito != value) { ChangeTracker.RecordOriginalValue("IDTarjetaCredito", _iDTarjetaCredito); if (!IsDeserializing && TarjetaCredito != null && TarjetaCredito.IDTarjetaCredito != value) TarjetaCredito = null; _iDTarjetaCredito = value; OnPropertyChanged("IDTarjetaCredito"); } } }
        private bool _modified;
        [DataMember] public bool Modified { get { return _modified; } set { if (_modified != value) { ChangeTracker.RecordOriginalValue("Modified", _modified); _modified = value; OnPropertyChanged("Modified"); } } }
        private string _monedaCodigo;
        [DataMember] public string MonedaCodigo { get { return _monedaCodigo; } set { if (_monedaCodigo != value) { ChangeTracker.RecordOriginalValue("MonedaCodigo", _monedaCodigo); _monedaCodigo = value; OnPropertyChanged("MonedaCodigo"); } } }
        private decimal? _monto;
        [DataMember] public decimal? Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private string _nroTarjeta;
        [DataMember] public string NroTarjeta { get { return _nroTarjeta; } set { if (_nroTarjeta != value) { ChangeTracker.RecordOriginalValue("NroTarjeta", _nroTarjeta); _nroTarjeta = value; OnPropertyChanged("NroTarjeta"); } } }
        private string _tarjetaBin;
        [DataMember] public string TarjetaBin { get { return _tarjetaBin; } set { if (_tarjetaBin != value) { ChangeTracker.RecordOriginalValue("TarjetaBin", _tarjetaBin); _tarjetaBin = value; OnPropertyChanged("TarjetaBin"); } } }
        private string _tarjetaCodigo;
        [DataMember] public string TarjetaCodigo { get { return _tarjetaCodigo; } set { if (_tarjetaCodigo != value) { ChangeTracker.RecordOriginalValue("TarjetaCodigo", _tarjetaCodigo); _tarjetaCodigo = value; OnPropertyChanged("TarjetaCodigo"); } } }
        private int _tTipoCupon;
        /// <summary>
        /// Raw stored int behind the TipoCupon enum wrapper below; change tracking is recorded
        /// under this name, not the enum's.
        /// </summary>
        [DataMember] public int tTipoCupon { get { return _tTipoCupon; } set { if (_tTipoCupon != value) { ChangeTracker.RecordOriginalValue("tTipoCupon", _tTipoCupon); _tTipoCupon = value; OnPropertyChanged("tTipoCupon"); } } }
        private string _autorizacion;
        [DataMember] public string Autorizacion { get { return _autorizacion; } set { if (_autorizacion != value) { ChangeTracker.RecordOriginalValue("Autorizacion", _autorizacion); _autorizacion = value; OnPropertyChanged("Autorizacion"); } } }
        private string _sucursal;
        [DataMember] public string Sucursal { get { return _sucursal; } set { if (_sucursal != value) { ChangeTracker.RecordOriginalValue("Sucursal", _sucursal); _sucursal = value; OnPropertyChanged("Sucursal"); } } }
        private string _archivoImportacion;
        [DataMember] public string ArchivoImportacion { get { return _archivoImportacion; } set { if (_archivoImportacion != value) { ChangeTracker.RecordOriginalValue("ArchivoImportacion", _archivoImportacion); _archivoImportacion = value; OnPropertyChanged("ArchivoImportacion"); } } }
        private string _comentarios;
        [DataMember] public string Comentarios { get { return _comentarios; } set { if (_comentarios != value) { ChangeTracker.RecordOriginalValue("Comentarios", _comentarios); _comentarios = value; OnPropertyChanged("Comentarios"); } } }
        private long? _iDFacturaOReciboMP;
        [DataMember] public long? IDFacturaOReciboMP { get { return _iDFacturaOReciboMP; } set { if (_iDFacturaOReciboMP != value) { ChangeTracker.RecordOriginalValue("IDFacturaOReciboMP", _iDFacturaOReciboMP); _iDFacturaOReciboMP = value; OnPropertyChanged("IDFacturaOReciboMP"); } } }
        private long? _iDUsuarioConciliacion;
        [DataMember] public long? IDUsuarioConciliacion { get { return _iDUsuarioConciliacion; } set { if (_iDUsuarioConciliacion != value) { ChangeTracker.RecordOriginalValue("IDUsuarioConciliacion", _iDUsuarioConciliacion); _iDUsuarioConciliacion = value; OnPropertyChanged("IDUsuarioConciliacion"); } } }
        private int _tTipoConciliacion;
        [DataMember] public int tTipoConciliacion { get { return _tTipoConciliacion; } set { if (_tTipoConciliacion != value) { ChangeTracker.RecordOriginalValue("tTipoConciliacion", _tTipoConciliacion); _tTipoConciliacion = value; OnPropertyChanged("tTipoConciliacion"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private ReciboMedioPago _reciboMedioPago;
        /// <summary>
        /// The setter compares by reference, so an equal but different object still counts as a
        /// change. When ManualPropertySet is on, only the field is assigned, with no fixup, no key
        /// copy and no notification.
        /// </summary>
        [DataMember] public ReciboMedioPago ReciboMedioPago { get { return _reciboMedioPago; } set { if (!ReferenceEquals(_reciboMedioPago, value)) { var previousValue = _reciboMedioPago; _reciboMedioPago = value; if (!ChangeTracker.ManualPropertySet) { FixupReciboMedioPago(previousValue); OnNavigationPropertyChanged("ReciboMedioPago"); } } } }
        private TarjetaCredito _tarjetaCredito;
        [DataMember] public TarjetaCredito TarjetaCredito { get { return _tarjetaCredito; } set { if (!ReferenceEquals(_tarjetaCredito, value)) { var previousValue = _tarjetaCredito; _tarjetaCredito = value; if (!ChangeTracker.ManualPropertySet) { FixupTarjetaCredito(previousValue); OnNavigationPropertyChanged("TarjetaCredito"); } } } }
        private Moneda _moneda;
        /// <summary>
        /// Moneda has no collection back to coupons, so its fixup only syncs IDMoneda and the
        /// original value.
        /// </summary>
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }
        /// <summary>
        /// Plain casts in both directions, so an int with no matching enum member is passed through
        /// unchanged; writing goes through the tracked tTipoCupon setter.
        /// </summary>
        public TipoCuponCredito TipoCupon { get { return (TipoCuponCredito)tTipoCupon; } set { tTipoCupon = (int)value; } }
        /// <summary>
        /// Same cast wrapper over tTipoConciliacion.
        /// </summary>
        public TipoConciliacion TipoConciliacion { get { return (TipoConciliacion)tTipoConciliacion; } set { tTipoConciliacion = (int)value; } }

        #region ChangeTracking
        /// <summary>
        /// The event is reachable only through INotifyPropertyChanged, so callers must cast to that
        /// interface to subscribe.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Handlers are raised after the state update, so they already see Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Reference and collection changes notify listeners but do not change the state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and hooked to HandleObjectStateChanging, so every path that
            // reads ChangeTracker has a tracker that can clear references on delete.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moves the handler from the old tracker to the new one, so only the assigned
            // tracker's state changes reach this entity. Null is accepted, and the next read then
            // creates a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Set before the serializer fills members, so setters and fixups skip cross-object work
        /// during that time.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Deserialized entities come back with tracking switched on.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each assignment goes through its setter and fixup, so the coupon leaves its recibo's and
        /// tarjeta's collections. With ManualPropertySet off, the three nullable keys are set to
        /// null.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ReciboMedioPago = null; TarjetaCredito = null; Moneda = null; }
        private void FixupReciboMedioPago(ReciboMedioPago previousValue)
        {
            // During deserialization, links are rebuilt from serialized data instead.
            if (IsDeserializing) return;
            // Keeps the old recibo's collection from still listing this coupon.
            if (previousValue != null && previousValue.CuponesConciliacion.Contains(this)) previousValue.CuponesConciliacion.Remove(this);
            // The Contains check avoids a duplicate entry when the collection side already added
            // this coupon. The key is copied from the new recibo, so its setter sees a matching id
            // and leaves the reference alone.
            if (ReciboMedioPago != null) { if (!ReciboMedioPago.CuponesConciliacion.Contains(this)) ReciboMedioPago.CuponesConciliacion.Add(this); IDReciboMedioPago = ReciboMedioPago.IDReciboMedioPago; }
            else if (!ChangeTracker.ManualPropertySet) IDReciboMedioPago = null;
            // Without tracking, no original value is kept and related objects are not started.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the reference first recorded drops the entry, so a set followed by
                // a revert leaves no pending reference change; otherwise the previous reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("ReciboMedioPago") && ReferenceEquals(ChangeTracker.OriginalValues["ReciboMedioPago"], ReciboMedioPago)) ChangeTracker.OriginalValues.Remove("ReciboMedioPago");
                else ChangeTracker.RecordOriginalValue("ReciboMedioPago", previousValue);
                // Tracking spreads to the newly linked recibo so that its changes are recorded
                // too.
                if (ReciboMedioPago != null && !ReciboMedioPago.ChangeTracker.ChangeTrackingEnabled) ReciboMedioPago.StartTracking();
            }
        }
        private void FixupTarjetaCredito(TarjetaCredito previousValue)
        {
            if (IsDeserializing) return;
            // Same steps as FixupReciboMedioPago, applied to the old and new tarjeta's
            // CuponesConciliacion collections.
            if (previousValue != null && previousValue.CuponesConciliacion.Contains(this)) previousValue.CuponesConciliacion.Remove(this);
            if (TarjetaCredito != null) { if (!TarjetaCredito.CuponesConciliacion.Contains(this)) TarjetaCredito.CuponesConciliacion.Add(this); IDTarjetaCredito = TarjetaCredito.IDTarjetaCredito; }
            else if (!ChangeTracker.ManualPropertySet) IDTarjetaCredito = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCredito") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaCredito"], TarjetaCredito)) ChangeTracker.OriginalValues.Remove("TarjetaCredito");
                else ChangeTracker.RecordOriginalValue("TarjetaCredito", previousValue);
                // Starts tracking on a newly linked tarjeta that is not tracked yet.
                if (TarjetaCredito != null && !TarjetaCredito.ChangeTracker.ChangeTrackingEnabled) TarjetaCredito.StartTracking();
            }
        }
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            // No inverse collection is touched; only the key is copied from the new Moneda.
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            else if (!ChangeTracker.ManualPropertySet) IDMoneda = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value rule as the other fixups: reverting to the first recorded
                // Moneda removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so this entity declares no unique-key
        /// constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // Copies the coupon's values onto destino (its key stays).
        public void CopyTo(CuponesConciliacion destino) { EntityCopy.CopyScalars(this, destino); }
    }
}
