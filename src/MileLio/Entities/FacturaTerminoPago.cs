/*
 * Holds one line of an invoice's payment terms: amounts, a copy of the term's code and name, and
 * the audit fields. It has two references, TerminoPago and Moneda, each mirrored by a key. Every
 * scalar setter records the old value and calls OnPropertyChanged, which marks an Unchanged entity
 * Modified. Setting TerminoPago keeps the term's FacturaTerminosPagos collection in step and
 * copies its key. Setting Moneda copies only the key. IDFactura is a plain value with no reference
 * to sync. Deserialization skips all fixups and turns tracking on at the end.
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
    [KnownType(typeof(TerminoPago))]
    [KnownType(typeof(Moneda))]
    public partial class FacturaTerminoPago : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFacturaTerminoPago; } }
        public static string StaticIDPropertyName { get { return "IDFacturaTerminoPago"; } }
        public string IDPropertyName { get { return "IDFacturaTerminoPago"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFacturaTerminoPago;
        /// <summary>
        /// Once tracking is on, a key change is allowed only in the Added state; otherwise it
        /// throws and the field keeps its value.
        /// </summary>
        [DataMember] public long IDFacturaTerminoPago { get { return _iDFacturaTerminoPago; } set { if (_iDFacturaTerminoPago != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFacturaTerminoPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFacturaTerminoPago = value; OnPropertyChanged("IDFacturaTerminoPago"); } } }
        private string _descripcion;
        /// <summary>
        /// String != compares content, so assigning an equal string is a no-op. It neither records
        /// an original nor changes State.
        /// </summary>
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private long _iDMoneda;
        /// <summary>
        /// A key that no longer matches the loaded Moneda clears that reference, which runs
        /// FixupMoneda and records the earlier Moneda. Example: Moneda has IDMoneda 3 and 4 is
        /// assigned; Moneda becomes null and IDMoneda becomes 4.
        /// </summary>
        [DataMember] public long IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long _iDTerminoPago;
        /// <summary>
        /// Same pattern as IDMoneda. Clearing a mismatched TerminoPago also removes this line from
        /// that term's FacturaTerminosPagos collection, through FixupTerminoPago.
        /// </summary>
        [DataMember] public long IDTerminoPago { get { return _iDTerminoPago; } set { if (_iDTerminoPago != value) { ChangeTracker.RecordOriginalValue("IDTerminoPago", _iDTerminoPago); if (!IsDeserializing && TerminoPago != null && TerminoPago.IDTerminoPago != value) TerminoPago = null; _iDTerminoPago = value; OnPropertyChanged("IDTerminoPago"); } } }
        private decimal _monto;
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private decimal _valorCotizacion;
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private long _iDFactura;
        /// <summary>
        /// Has no reference to keep in step, so only the value is recorded and changed.
        /// </summary>
        [DataMember] public long IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura); _iDFactura = value; OnPropertyChanged("IDFactura"); } } }
        private string _terminoPagoCodigo;
        /// <summary>
        /// TerminoPagoCodigo and TerminoPagoNombre change only when assigned directly; the
        /// TerminoPago setter and its fixup do not touch them.
        /// </summary>
        [DataMember] public string TerminoPagoCodigo { get { return _terminoPagoCodigo; } set { if (_terminoPagoCodigo != value) { ChangeTracker.RecordOriginalValue("TerminoPagoCodigo", _terminoPagoCodigo); _terminoPagoCodigo = value; OnPropertyChanged("TerminoPagoCodigo"); } } }
        private string _terminoPagoNombre;
        [DataMember] public string TerminoPagoNombre { get { return _terminoPagoNombre; } set { if (_terminoPagoNombre != value) { ChangeTracker.RecordOriginalValue("TerminoPagoNombre", _terminoPagoNombre); _terminoPagoNombre = value; OnPropertyChanged("TerminoPagoNombre"); } } }
        private long _usrCreacion;
        /// <summary>
        /// The audit fields follow the same record-then-notify pattern as every other scalar, so
        /// writing them on an Unchanged entity marks it Modified.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// For long? the != is lifted. Null to null is no change, while null to a value, or a value
        /// to null, is a change.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private TerminoPago _terminoPago;
        /// <summary>
        /// With ManualPropertySet on, only the field changes and no fixup or event follows.
        /// Otherwise FixupTerminoPago runs, then PropertyChanged is raised without touching State.
        /// </summary>
        [DataMember] public TerminoPago TerminoPago { get { return _terminoPago; } set { if (!ReferenceEquals(_terminoPago, value)) { var previousValue = _terminoPago; _terminoPago = value; if (!ChangeTracker.ManualPropertySet) { FixupTerminoPago(previousValue); OnNavigationPropertyChanged("TerminoPago"); } } } }
        private Moneda _moneda;
        /// <summary>
        /// Works like the TerminoPago setter, but its fixup updates no collection on the Moneda
        /// side.
        /// </summary>
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }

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
            // Built on first use, so the key and scalar setters can record values on a fresh
            // object.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The handler moves from the old tracker to the new one, so a replaced tracker no
            // longer clears this entity's references.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// While this is true, FixupTerminoPago and FixupMoneda return at once. The key setters
        /// also skip the mismatch check, so restoring keys and references in any order drops
        /// nothing.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled only after all members are restored, so the restored values are not
        /// logged as edits.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Both references go through their setters. Clearing TerminoPago removes this line from
        /// the term's collection; clearing Moneda runs FixupMoneda, which leaves IDMoneda as it
        /// was.
        /// </summary>
        protected virtual void ClearNavigationProperties() { TerminoPago = null; Moneda = null; }
        private void FixupTerminoPago(TerminoPago previousValue)
        {
            if (IsDeserializing) return;
            // The line is detached from the old term before being attached to the new one, so it
            // is never listed under both.
            if (previousValue != null && previousValue.FacturaTerminosPagos.Contains(this)) previousValue.FacturaTerminosPagos.Remove(this);
            // Contains guards against a second entry. Copying IDTerminoPago afterwards matches the
            // new term, so the key setter keeps the reference.
            if (TerminoPago != null) { if (!TerminoPago.FacturaTerminosPagos.Contains(this)) TerminoPago.FacturaTerminosPagos.Add(this); IDTerminoPago = TerminoPago.IDTerminoPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the reference already held under "TerminoPago" removes that entry,
                // so undoing a change leaves nothing recorded; any other value records the
                // previous term.
                if (ChangeTracker.OriginalValues.ContainsKey("TerminoPago") && ReferenceEquals(ChangeTracker.OriginalValues["TerminoPago"], TerminoPago)) ChangeTracker.OriginalValues.Remove("TerminoPago");
                else ChangeTracker.RecordOriginalValue("TerminoPago", previousValue);
                if (TerminoPago != null && !TerminoPago.ChangeTracker.ChangeTrackingEnabled) TerminoPago.StartTracking();
            }
        }
        /// <summary>
        /// Copies the key from a non-null Moneda. A null Moneda leaves IDMoneda unchanged, because
        /// the key is a non-nullable long.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                // The newly linked Moneda starts tracking, so later edits to it are followed as
                // well.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list is built on each call, so this type reports no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
