/*
 * Holds Numero, Serie, Importe, PagueseA, several dates, the tEstado code, the audit fields and
 * three related entities, Proveedor, Moneda and Banco, as a self-tracking entity that keeps each
 * navigation in step with its key. Setting a navigation copies its key into IDProveedor, IDMoneda
 * or IDBanco and records the previous reference with the ChangeTracker. Setting IDProveedor or
 * IDMoneda to a value that differs from the loaded navigation's key drops that navigation first.
 * Only the Proveedor relation has two sides: its fixup moves this entity between the old and new
 * Proveedor's ChequesEmitidos. All fixups are skipped during deserialization, and a move to
 * Deleted sets the three navigations to null.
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
    [KnownType(typeof(Proveedor))]
    public partial class ChequeEmitido : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDChequeEmitido; } }
        /// <summary>
        /// Both name strings must match IDChequeEmitido exactly.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDChequeEmitido"; } }
        public string IDPropertyName { get { return "IDChequeEmitido"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDChequeEmitido;
        /// <summary>
        /// Changing the key throws while tracking is on and the state is not Added. No original
        /// value is recorded for it.
        /// </summary>
        [DataMember] public long IDChequeEmitido { get { return _iDChequeEmitido; } set { if (_iDChequeEmitido != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDChequeEmitido' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDChequeEmitido = value; OnPropertyChanged("IDChequeEmitido"); } } }
        private long _iDBanco;
        /// <summary>
        /// Changing IDBanco does not touch a loaded Banco; only FixupBanco writes IDBanco from the
        /// navigation.
        /// </summary>
        [DataMember] public long IDBanco { get { return _iDBanco; } set { if (_iDBanco != value) { ChangeTracker.RecordOriginalValue("IDBanco", _iDBanco); _iDBanco = value; OnPropertyChanged("IDBanco"); } } }
        private long _numero;
        [DataMember] public long Numero { get { return _numero; } set { if (_numero != value) { ChangeTracker.RecordOriginalValue("Numero", _numero); _numero = value; OnPropertyChanged("Numero"); } } }
        private int _tEstado;
        /// <summary>
        /// tEstado is the serialized integer behind Estado. Writes through Estado arrive here and
        /// are tracked like any other scalar.
        /// </summary>
        [DataMember] public int tEstado { get { return _tEstado; } set { if (_tEstado != value) { ChangeTracker.RecordOriginalValue("tEstado", _tEstado); _tEstado = value; OnPropertyChanged("tEstado"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDProveedor;
        /// <summary>
        /// The old value is recorded first. Then, if a loaded Proveedor has a different key, it is
        /// dropped. For example, with Proveedor 5 loaded, setting IDProveedor to 9 sets Proveedor
        /// to null, FixupProveedor removes this entity from Proveedor 5's ChequesEmitidos and
        /// leaves the key alone, and then 9 is stored. During deserialization the Proveedor check
        /// is skipped.
        /// </summary>
        [DataMember] public long IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private Proveedor _proveedor;
        /// <summary>
        /// The comparison is by reference, so assigning the same object does nothing. When
        /// ManualPropertySet is on, the field changes but the fixup and notification are skipped,
        /// so IDProveedor and the collections stay as they were.
        /// </summary>
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }
        /// <summary>
        /// Estado is not a DataMember, so only tEstado is serialized. The enum value carries the
        /// same number as tEstado.
        /// </summary>
        public EstadoChequeEmitido Estado { get { return (EstadoChequeEmitido)tEstado; } set { tEstado = (int)value; } }

        private string _serie;
        [DataMember] public string Serie { get { return _serie; } set { if (_serie != value) { ChangeTracker.RecordOriginalValue("Serie", _serie); _serie = value; OnPropertyChanged("Serie"); } } }
        private long? _iDMoneda;
        /// <summary>
        /// This follows the same guard as IDProveedor. With Moneda 2 loaded, setting IDMoneda to 4
        /// sets Moneda to null; FixupMoneda then briefly sets IDMoneda to null through this setter,
        /// and the outer call finally stores 4. Setting null also drops a loaded Moneda.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private string _pagueseA;
        [DataMember] public string PagueseA { get { return _pagueseA; } set { if (_pagueseA != value) { ChangeTracker.RecordOriginalValue("PagueseA", _pagueseA); _pagueseA = value; OnPropertyChanged("PagueseA"); } } }
        private decimal _importe;
        [DataMember] public decimal Importe { get { return _importe; } set { if (_importe != value) { ChangeTracker.RecordOriginalValue("Importe", _importe); _importe = value; OnPropertyChanged("Importe"); } } }
        private DateTime _fechaEmision;
        [DataMember] public DateTime FechaEmision { get { return _fechaEmision; } set { if (_fechaEmision != value) { ChangeTracker.RecordOriginalValue("FechaEmision", _fechaEmision); _fechaEmision = value; OnPropertyChanged("FechaEmision"); } } }
        private DateTime? _fechaPagoDiferido;
        [DataMember] public DateTime? FechaPagoDiferido { get { return _fechaPagoDiferido; } set { if (_fechaPagoDiferido != value) { ChangeTracker.RecordOriginalValue("FechaPagoDiferido", _fechaPagoDiferido); _fechaPagoDiferido = value; OnPropertyChanged("FechaPagoDiferido"); } } }
        private DateTime? _fechaImpresion;
        [DataMember] public DateTime? FechaImpresion { get { return _fechaImpresion; } set { if (_fechaImpresion != value) { ChangeTracker.RecordOriginalValue("FechaImpresion", _fechaImpresion); _fechaImpresion = value; OnPropertyChanged("FechaImpresion"); } } }
        private bool _ingresoManual;
        [DataMember] public bool IngresoManual { get { return _ingresoManual; } set { if (_ingresoManual != value) { ChangeTracker.RecordOriginalValue("IngresoManual", _ingresoManual); _ingresoManual = value; OnPropertyChanged("IngresoManual"); } } }
        private Moneda _moneda;
        /// <summary>
        /// When ManualPropertySet is on, the field changes but FixupMoneda and the notification are
        /// skipped, leaving IDMoneda untouched.
        /// </summary>
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }
        private Banco _banco;
        /// <summary>
        /// The same reference check and ManualPropertySet gate as the other navigations, with
        /// FixupBanco writing IDBanco.
        /// </summary>
        [DataMember] public Banco Banco { get { return _banco; } set { if (!ReferenceEquals(_banco, value)) { var previousValue = _banco; _banco = value; if (!ChangeTracker.ManualPropertySet) { FixupBanco(previousValue); OnNavigationPropertyChanged("Banco"); } } } }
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
        /// <summary>
        /// While this is true, the IDProveedor and IDMoneda setters keep loaded navigations, and
        /// every fixup returns early.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking starts only after the whole graph has been read, so the keys and navigations
        /// delivered by the stream are not recorded as edits.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Runs as the state turns to Deleted. Nulling Proveedor removes this entity from that
        /// Proveedor's ChequesEmitidos, and nulling Moneda clears IDMoneda. IDProveedor and IDBanco
        /// keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Proveedor = null; Moneda = null; Banco = null; }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // Leaving the old Proveedor: the Contains check means Remove is called only when this
            // entity is actually in that list.
            if (previousValue != null && previousValue.ChequesEmitidos.Contains(this)) previousValue.ChequesEmitidos.Remove(this);
            // Joining the new Proveedor: the Contains check keeps this entity from being listed
            // twice. Copying the key makes IDProveedor equal to Proveedor.IDProveedor, so the
            // guard in the IDProveedor setter does not drop Proveedor again.
            if (Proveedor != null) { if (!Proveedor.ChequesEmitidos.Contains(this)) Proveedor.ChequesEmitidos.Add(this); IDProveedor = Proveedor.IDProveedor; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the same reference as the new value, the edit is a
                // revert. Setting Proveedor from A to B and back to A removes the entry instead of
                // recording B.
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                // A newly attached Proveedor that is not yet tracked starts tracking, so its own
                // changes are recorded alongside this entity's.
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            // Setting Moneda copies its key. Clearing Moneda sets IDMoneda to null, which is
            // possible because the key is nullable.
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            else if (!ChangeTracker.ManualPropertySet) IDMoneda = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // As with Proveedor, going back to the recorded original reference removes the
                // entry rather than recording a new one.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        private void FixupBanco(Banco previousValue)
        {
            if (IsDeserializing) return;
            // IDBanco is not nullable, so clearing Banco leaves the last key in place. With Banco
            // 3 assigned and then set to null, IDBanco stays 3.
            if (Banco != null) { IDBanco = Banco.IDBanco; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Banco") && ReferenceEquals(ChangeTracker.OriginalValues["Banco"], Banco)) ChangeTracker.OriginalValues.Remove("Banco");
                else ChangeTracker.RecordOriginalValue("Banco", previousValue);
                // Starts tracking on a newly attached Banco that is not tracked yet.
                if (Banco != null && !Banco.ChangeTracker.ChangeTrackingEnabled) Banco.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Validate does nothing, and GetUniqueKeyProperties returns a new empty list on each call.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
