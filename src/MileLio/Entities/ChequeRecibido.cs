/*
 * Represents one received cheque as a self-tracking entity. Non-key scalar setters record the old
 * value in the ChangeTracker and raise notification. Reference setters store the new object and
 * call a Fixup method, which copies the related key, keeps the movement's or receipt's
 * Cheque_Recibido list in step and records the original reference. Key setters that meet a loaded
 * reference with a different number null it, so the key and the reference cannot disagree. While
 * IsDeserializing is set every fixup is skipped, OnDeserializedMethod enables tracking once the
 * graph is read, and a move to Deleted nulls all three references.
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
    [KnownType(typeof(FacturaMedioPago))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(ReciboMedioPago))]
    public partial class ChequeRecibido : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDChequeRecibido; } }
        /// <summary>
        /// The key name is kept as a plain string in both the static and the instance form. If the
        /// IDChequeRecibido property is ever renamed, both strings must be edited by hand to stay
        /// equal to it.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDChequeRecibido"; } }
        public string IDPropertyName { get { return "IDChequeRecibido"; } }
        /// <summary>
        /// True because the cheque is keyed by the single long IDChequeRecibido, which ID also
        /// returns.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDChequeRecibido;
        /// <summary>
        /// The key setter records no original value and refuses changes once tracking is on, unless
        /// the cheque is still Added. For example, a tracked Unchanged cheque with key 10 throws
        /// InvalidOperationException on a set to 11 and keeps 10, while an untracked or Added
        /// cheque takes the new key.
        /// </summary>
        [DataMember] public long IDChequeRecibido { get { return _iDChequeRecibido; } set { if (_iDChequeRecibido != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDChequeRecibido' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDChequeRecibido = value; OnPropertyChanged("IDChequeRecibido"); } } }
        private string _chequeCodigoAutorizacion;
        /// <summary>
        /// Every non-key scalar setter runs the same steps: ignore an equal value, record the
        /// outgoing value under the property's name, store, then call OnPropertyChanged. The name
        /// string is how the tracker files the old value, so it must match the property name.
        /// </summary>
        [DataMember] public string ChequeCodigoAutorizacion { get { return _chequeCodigoAutorizacion; } set { if (_chequeCodigoAutorizacion != value) { ChangeTracker.RecordOriginalValue("ChequeCodigoAutorizacion", _chequeCodigoAutorizacion); _chequeCodigoAutorizacion = value; OnPropertyChanged("ChequeCodigoAutorizacion"); } } }
        private DateTime? _chequeFecha;
        /// <summary>
        /// On a nullable DateTime, != treats null to null as no change and null to any date as a
        /// change, so clearing an already empty date records nothing.
        /// </summary>
        [DataMember] public DateTime? ChequeFecha { get { return _chequeFecha; } set { if (_chequeFecha != value) { ChangeTracker.RecordOriginalValue("ChequeFecha", _chequeFecha); _chequeFecha = value; OnPropertyChanged("ChequeFecha"); } } }
        private long? _chequeIDBanco;
        [DataMember] public long? ChequeIDBanco { get { return _chequeIDBanco; } set { if (_chequeIDBanco != value) { ChangeTracker.RecordOriginalValue("ChequeIDBanco", _chequeIDBanco); _chequeIDBanco = value; OnPropertyChanged("ChequeIDBanco"); } } }
        private string _chequeNumero;
        [DataMember] public string ChequeNumero { get { return _chequeNumero; } set { if (_chequeNumero != value) { ChangeTracker.RecordOriginalValue("ChequeNumero", _chequeNumero); _chequeNumero = value; OnPropertyChanged("ChequeNumero"); } } }
        private string _chequeSerie;
        [DataMember] public string ChequeSerie { get { return _chequeSerie; } set { if (_chequeSerie != value) { ChangeTracker.RecordOriginalValue("ChequeSerie", _chequeSerie); _chequeSerie = value; OnPropertyChanged("ChequeSerie"); } } }
        private string _chequeTitular;
        [DataMember] public string ChequeTitular { get { return _chequeTitular; } set { if (_chequeTitular != value) { ChangeTracker.RecordOriginalValue("ChequeTitular", _chequeTitular); _chequeTitular = value; OnPropertyChanged("ChequeTitular"); } } }
        private string _dato4;
        [DataMember] public string Dato4 { get { return _dato4; } set { if (_dato4 != value) { ChangeTracker.RecordOriginalValue("Dato4", _dato4); _dato4 = value; OnPropertyChanged("Dato4"); } } }
        private DateTime? _fechaDeposito;
        [DataMember] public DateTime? FechaDeposito { get { return _fechaDeposito; } set { if (_fechaDeposito != value) { ChangeTracker.RecordOriginalValue("FechaDeposito", _fechaDeposito); _fechaDeposito = value; OnPropertyChanged("FechaDeposito"); } } }
        private long? _iDFacturaCompra;
        /// <summary>
        /// IDFacturaCompra, IDFacturaMedioPago, IDMovimientoCaja and IDReciboMedioPago have no
        /// reference property on this class, so setting them only changes and tracks the number.
        /// The keys that do have references are the Recepcion and Deposito ones below.
        /// </summary>
        [DataMember] public long? IDFacturaCompra { get { return _iDFacturaCompra; } set { if (_iDFacturaCompra != value) { ChangeTracker.RecordOriginalValue("IDFacturaCompra", _iDFacturaCompra); _iDFacturaCompra = value; OnPropertyChanged("IDFacturaCompra"); } } }
        private long? _iDFacturaMedioPago;
        [DataMember] public long? IDFacturaMedioPago { get { return _iDFacturaMedioPago; } set { if (_iDFacturaMedioPago != value) { ChangeTracker.RecordOriginalValue("IDFacturaMedioPago", _iDFacturaMedioPago); _iDFacturaMedioPago = value; OnPropertyChanged("IDFacturaMedioPago"); } } }
        private long? _iDMovimientoCaja;
        [DataMember] public long? IDMovimientoCaja { get { return _iDMovimientoCaja; } set { if (_iDMovimientoCaja != value) { ChangeTracker.RecordOriginalValue("IDMovimientoCaja", _iDMovimientoCaja); _iDMovimientoCaja = value; OnPropertyChanged("IDMovimientoCaja"); } } }
        private long? _iDReciboMedioPago;
        [DataMember] public long? IDReciboMedioPago { get { return _iDReciboMedioPago; } set { if (_iDReciboMedioPago != value) { ChangeTracker.RecordOriginalValue("IDReciboMedioPago", _iDReciboMedioPago); _iDReciboMedioPago = value; OnPropertyChanged("IDReciboMedioPago"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// FechaCreacion and UsrCreacion are non-nullable, so until assigned they hold
        /// DateTime.MinValue and 0, while the modification pair stays null.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDFacturaMedioPagoRecepcion;
        /// <summary>
        /// Trace: with FacturaMedioPagoRecepcion loaded under key 5, setting 7 first clears the
        /// reference. Its fixup writes null back through this setter, which stores null, and then
        /// this outer call stores 7. The result is key 7, no reference, and the entity marked
        /// Modified unless it is Added or Deleted. The IsDeserializing check keeps the serializer,
        /// which may set the key after the reference, from dropping the reference it has just read.
        /// </summary>
        [DataMember] public long? IDFacturaMedioPagoRecepcion { get { return _iDFacturaMedioPagoRecepcion; } set { if (_iDFacturaMedioPagoRecepcion != value) { ChangeTracker.RecordOriginalValue("IDFacturaMedioPagoRecepcion", _iDFacturaMedioPagoRecepcion); if (!IsDeserializing && FacturaMedioPagoRecepcion != null && FacturaMedioPagoRecepcion.IDFacturaMediopago != value) FacturaMedioPagoRecepcion = null; _iDFacturaMedioPagoRecepcion = value; OnPropertyChanged("IDFacturaMedioPagoRecepcion"); } } }
        private long _iDMovimientoCajaDeposito;
        /// <summary>
        /// The key is a non-nullable long, so FixupMovimientoCajaDeposito never resets it when the
        /// reference is cleared. Clearing a mismatched MovimientoCajaDeposito does remove this
        /// cheque from that movement's Cheque_Recibido before the new number is stored.
        /// </summary>
        [DataMember] public long IDMovimientoCajaDeposito { get { return _iDMovimientoCajaDeposito; } set { if (_iDMovimientoCajaDeposito != value) { ChangeTracker.RecordOriginalValue("IDMovimientoCajaDeposito", _iDMovimientoCajaDeposito); if (!IsDeserializing && MovimientoCajaDeposito != null && MovimientoCajaDeposito.IDMovimientoCaja != value) MovimientoCajaDeposito = null; _iDMovimientoCajaDeposito = value; OnPropertyChanged("IDMovimientoCajaDeposito"); } } }
        private long _iDReciboMedioPagoRecepcion;
        /// <summary>
        /// Same sequence as the movement key, checked against
        /// ReciboMedioPagoRecepcion.IDReciboMedioPago. The old receipt loses this cheque from its
        /// Cheque_Recibido when the numbers differ.
        /// </summary>
        [DataMember] public long IDReciboMedioPagoRecepcion { get { return _iDReciboMedioPagoRecepcion; } set { if (_iDReciboMedioPagoRecepcion != value) { ChangeTracker.RecordOriginalValue("IDReciboMedioPagoRecepcion", _iDReciboMedioPagoRecepcion); if (!IsDeserializing && ReciboMedioPagoRecepcion != null && ReciboMedioPagoRecepcion.IDReciboMedioPago != value) ReciboMedioPagoRecepcion = null; _iDReciboMedioPagoRecepcion = value; OnPropertyChanged("IDReciboMedioPagoRecepcion"); } } }
        private FacturaMedioPago _facturaMedioPagoRecepcion;
        /// <summary>
        /// Reference setters compare by identity, store the new object before anything else, then
        /// call the fixup with the previous one. When ManualPropertySet is on only the field
        /// changes: no key copy, no inverse list update and no notification.
        /// </summary>
        [DataMember] public FacturaMedioPago FacturaMedioPagoRecepcion { get { return _facturaMedioPagoRecepcion; } set { if (!ReferenceEquals(_facturaMedioPagoRecepcion, value)) { var previousValue = _facturaMedioPagoRecepcion; _facturaMedioPagoRecepcion = value; if (!ChangeTracker.ManualPropertySet) { FixupFacturaMedioPagoRecepcion(previousValue); OnNavigationPropertyChanged("FacturaMedioPagoRecepcion"); } } } }
        private MovimientoCaja _movimientoCajaDeposito;
        [DataMember] public MovimientoCaja MovimientoCajaDeposito { get { return _movimientoCajaDeposito; } set { if (!ReferenceEquals(_movimientoCajaDeposito, value)) { var previousValue = _movimientoCajaDeposito; _movimientoCajaDeposito = value; if (!ChangeTracker.ManualPropertySet) { FixupMovimientoCajaDeposito(previousValue); OnNavigationPropertyChanged("MovimientoCajaDeposito"); } } } }
        private ReciboMedioPago _reciboMedioPagoRecepcion;
        [DataMember] public ReciboMedioPago ReciboMedioPagoRecepcion { get { return _reciboMedioPagoRecepcion; } set { if (!ReferenceEquals(_reciboMedioPagoRecepcion, value)) { var previousValue = _reciboMedioPagoRecepcion; _reciboMedioPagoRecepcion = value; if (!ChangeTracker.ManualPropertySet) { FixupReciboMedioPagoRecepcion(previousValue); OnNavigationPropertyChanged("ReciboMedioPagoRecepcion"); } } } }

        #region ChangeTracking
        /// <summary>
        /// Handlers attach only through the INotifyPropertyChanged interface, and both notify
        /// methods raise the private delegate behind it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // For example, editing ChequeNumero on an Unchanged cheque makes it Modified, while an
            // Added cheque stays Added and a Deleted one stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises the event without touching State. A reference change still marks the cheque
        /// Modified when its fixup changes the matching key property.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Made on first read and hooked to state changes. Every setter above touches
            // ChangeTracker, so none of them meets a null tracker.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Moves the state-change handler to the incoming tracker so the replaced one stops
            // calling into this cheque. Assigning null leaves the field empty until the next read
            // builds a new tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The key setters and
        /// fixups read it so that references stay as the serializer sets them.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is turned on only after every member has been read, so changes made to a
        /// deserialized cheque afterwards are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Nulls each reference through its setter, so unless ManualPropertySet is on, the fixups
        /// also take this cheque out of the movement's and receipt's Cheque_Recibido lists and null
        /// the nullable FacturaMedioPagoRecepcion key. The two long keys keep their numbers.
        /// </summary>
        protected virtual void ClearNavigationProperties() { FacturaMedioPagoRecepcion = null; MovimientoCajaDeposito = null; ReciboMedioPagoRecepcion = null; }
        private void FixupFacturaMedioPagoRecepcion(FacturaMedioPago previousValue)
        {
            if (IsDeserializing) return;
            // Copies the key of the new reference, or nulls the key when the reference is cleared.
            // This fixup touches no list on FacturaMedioPago.
            if (FacturaMedioPagoRecepcion != null) { IDFacturaMedioPagoRecepcion = FacturaMedioPagoRecepcion.IDFacturaMediopago; }
            else if (!ChangeTracker.ManualPropertySet) IDFacturaMedioPagoRecepcion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo detection: if the reference was A, setting B records A as original. Setting
                // A again finds A stored and equal to the current value, so the entry is removed
                // and the link no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaMedioPagoRecepcion") && ReferenceEquals(ChangeTracker.OriginalValues["FacturaMedioPagoRecepcion"], FacturaMedioPagoRecepcion)) ChangeTracker.OriginalValues.Remove("FacturaMedioPagoRecepcion");
                else ChangeTracker.RecordOriginalValue("FacturaMedioPagoRecepcion", previousValue);
                // A related object attached while untracked is brought under tracking, so its own
                // later edits are recorded.
                if (FacturaMedioPagoRecepcion != null && !FacturaMedioPagoRecepcion.ChangeTracker.ChangeTrackingEnabled) FacturaMedioPagoRecepcion.StartTracking();
            }
        }
        private void FixupMovimientoCajaDeposito(MovimientoCaja previousValue)
        {
            if (IsDeserializing) return;
            // Leaving the old movement first means a move from movement A to B leaves the cheque
            // listed only in B.Cheque_Recibido.
            if (previousValue != null && previousValue.Cheque_Recibido.Contains(this)) previousValue.Cheque_Recibido.Remove(this);
            // The Contains guard keeps the cheque from being listed twice, and the key is copied
            // only when a movement is set.
            if (MovimientoCajaDeposito != null) { if (!MovimientoCajaDeposito.Cheque_Recibido.Contains(this)) MovimientoCajaDeposito.Cheque_Recibido.Add(this); IDMovimientoCajaDeposito = MovimientoCajaDeposito.IDMovimientoCaja; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("MovimientoCajaDeposito") && ReferenceEquals(ChangeTracker.OriginalValues["MovimientoCajaDeposito"], MovimientoCajaDeposito)) ChangeTracker.OriginalValues.Remove("MovimientoCajaDeposito");
                else ChangeTracker.RecordOriginalValue("MovimientoCajaDeposito", previousValue);
                if (MovimientoCajaDeposito != null && !MovimientoCajaDeposito.ChangeTracker.ChangeTrackingEnabled) MovimientoCajaDeposito.StartTracking();
            }
        }
        private void FixupReciboMedioPagoRecepcion(ReciboMedioPago previousValue)
        {
            if (IsDeserializing) return;
            // The receipt link works like the movement link: the cheque leaves the old receipt's
            // Cheque_Recibido, joins the new one's once, and then the key is copied from
            // IDReciboMedioPago.
            if (previousValue != null && previousValue.Cheque_Recibido.Contains(this)) previousValue.Cheque_Recibido.Remove(this);
            if (ReciboMedioPagoRecepcion != null) { if (!ReciboMedioPagoRecepcion.Cheque_Recibido.Contains(this)) ReciboMedioPagoRecepcion.Cheque_Recibido.Add(this); IDReciboMedioPagoRecepcion = ReciboMedioPagoRecepcion.IDReciboMedioPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ReciboMedioPagoRecepcion") && ReferenceEquals(ChangeTracker.OriginalValues["ReciboMedioPagoRecepcion"], ReciboMedioPagoRecepcion)) ChangeTracker.OriginalValues.Remove("ReciboMedioPagoRecepcion");
                else ChangeTracker.RecordOriginalValue("ReciboMedioPagoRecepcion", previousValue);
                if (ReciboMedioPagoRecepcion != null && !ReciboMedioPagoRecepcion.ChangeTracker.ChangeTrackingEnabled) ReciboMedioPagoRecepcion.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Performs no checks, so any combination of field values passes.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Returns a new empty list on each call, so the cheque declares no unique constraints and
        /// a caller may add to the list without affecting later calls.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is delegated to IsEntityEqual, and GetHashCode below has to stay consistent
        /// with it. Because the hash switches from reference to ID once a positive key is set, a
        /// new cheque should not sit in a hashed set while it gets its key.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
