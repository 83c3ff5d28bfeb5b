/*
 * Holds one cash-movement row as a change-tracked, serializable entity. Each scalar setter does
 * nothing when the new value equals the old one. Otherwise it records the old value in
 * ChangeTracker and calls OnPropertyChanged, which marks the entity Modified and then raises
 * PropertyChanged. The key setter instead refuses changes while tracking is on, unless the entity
 * is Added. ChangeTracker is created on first use and wired to HandleObjectStateChanging.
 * Deserialization turns tracking on once it finishes, and equality and hashing both rest on the
 * key.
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
    /// <summary>Row of the VW_Movimientos_Caja view: one cash movement of a register (payment, withdrawal, deposit), as the cash closing lists it.</summary>
    [DataContract(IsReference = true)]
    public partial class VW_Movimientos_Caja : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iD_Movimiento_Caja; } }
        /// <summary>
        /// Names the real key property rather than ID. The static and instance forms return the
        /// same string, so code with or without an instance finds the same column.
        /// </summary>
        public static string StaticIDPropertyName { get { return "ID_Movimiento_Caja"; } }
        public string IDPropertyName { get { return "ID_Movimiento_Caja"; } }
        /// <summary>
        /// True because the key is the single column ID_Movimiento_Caja, which ID also returns.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iD_Movimiento_Caja;
        /// <summary>
        /// Unlike the other setters, no original value is recorded here. With tracking enabled, a
        /// change throws InvalidOperationException unless the state is Added, so a row read as
        /// Unchanged keeps its key. Assigning the current value never throws, because the equality
        /// check comes first.
        /// </summary>
        [DataMember] public long ID_Movimiento_Caja { get { return _iD_Movimiento_Caja; } set { if (_iD_Movimiento_Caja != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'ID_Movimiento_Caja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iD_Movimiento_Caja = value; OnPropertyChanged("ID_Movimiento_Caja"); } } }
        private long _iD_Arqueo_Apertura;
        /// <summary>
        /// The same pattern as every tracked setter below: RecordOriginalValue runs before the
        /// field is overwritten, so the tracker keeps the pre-change value, and then
        /// OnPropertyChanged updates the state.
        /// </summary>
        [DataMember] public long ID_Arqueo_Apertura { get { return _iD_Arqueo_Apertura; } set { if (_iD_Arqueo_Apertura != value) { ChangeTracker.RecordOriginalValue("ID_Arqueo_Apertura", _iD_Arqueo_Apertura); _iD_Arqueo_Apertura = value; OnPropertyChanged("ID_Arqueo_Apertura"); } } }
        private long _iD_Caja;
        [DataMember] public long ID_Caja { get { return _iD_Caja; } set { if (_iD_Caja != value) { ChangeTracker.RecordOriginalValue("ID_Caja", _iD_Caja); _iD_Caja = value; OnPropertyChanged("ID_Caja"); } } }
        private DateTime _fecha_Hora;
        /// <summary>
        /// DateTime equality compares ticks only. A value that differs from the stored one only in
        /// Kind counts as equal, so it is neither stored nor recorded.
        /// </summary>
        [DataMember] public DateTime Fecha_Hora { get { return _fecha_Hora; } set { if (_fecha_Hora != value) { ChangeTracker.RecordOriginalValue("Fecha_Hora", _fecha_Hora); _fecha_Hora = value; OnPropertyChanged("Fecha_Hora"); } } }
        private long _iD_Tipo_Movimiento_Caja;
        [DataMember] public long ID_Tipo_Movimiento_Caja { get { return _iD_Tipo_Movimiento_Caja; } set { if (_iD_Tipo_Movimiento_Caja != value) { ChangeTracker.RecordOriginalValue("ID_Tipo_Movimiento_Caja", _iD_Tipo_Movimiento_Caja); _iD_Tipo_Movimiento_Caja = value; OnPropertyChanged("ID_Tipo_Movimiento_Caja"); } } }
        private string _tipo_Mov_Caja_Codigo;
        /// <summary>
        /// String != compares text, not references, so assigning equal text from another instance
        /// does not mark the row Modified. Null to empty string does count as a change.
        /// </summary>
        [DataMember] public string Tipo_Mov_Caja_Codigo { get { return _tipo_Mov_Caja_Codigo; } set { if (_tipo_Mov_Caja_Codigo != value) { ChangeTracker.RecordOriginalValue("Tipo_Mov_Caja_Codigo", _tipo_Mov_Caja_Codigo); _tipo_Mov_Caja_Codigo = value; OnPropertyChanged("Tipo_Mov_Caja_Codigo"); } } }
        private string _tipo_Mov_Caja_Nombre;
        [DataMember] public string Tipo_Mov_Caja_Nombre { get { return _tipo_Mov_Caja_Nombre; } set { if (_tipo_Mov_Caja_Nombre != value) { ChangeTracker.RecordOriginalValue("Tipo_Mov_Caja_Nombre", _tipo_Mov_Caja_Nombre); _tipo_Mov_Caja_Nombre = value; OnPropertyChanged("Tipo_Mov_Caja_Nombre"); } } }
        private long _iD_Tipo_Medio_Pago;
        [DataMember] public long ID_Tipo_Medio_Pago { get { return _iD_Tipo_Medio_Pago; } set { if (_iD_Tipo_Medio_Pago != value) { ChangeTracker.RecordOriginalValue("ID_Tipo_Medio_Pago", _iD_Tipo_Medio_Pago); _iD_Tipo_Medio_Pago = value; OnPropertyChanged("ID_Tipo_Medio_Pago"); } } }
        private string _tipo_Medio_Pago_Nombre;
        [DataMember] public string Tipo_Medio_Pago_Nombre { get { return _tipo_Medio_Pago_Nombre; } set { if (_tipo_Medio_Pago_Nombre != value) { ChangeTracker.RecordOriginalValue("Tipo_Medio_Pago_Nombre", _tipo_Medio_Pago_Nombre); _tipo_Medio_Pago_Nombre = value; OnPropertyChanged("Tipo_Medio_Pago_Nombre"); } } }
        private int _tipo_Medio_Pago_Medio_Pago;
        [DataMember] public int Tipo_Medio_Pago_Medio_Pago { get { return _tipo_Medio_Pago_Medio_Pago; } set { if (_tipo_Medio_Pago_Medio_Pago != value) { ChangeTracker.RecordOriginalValue("Tipo_Medio_Pago_Medio_Pago", _tipo_Medio_Pago_Medio_Pago); _tipo_Medio_Pago_Medio_Pago = value; OnPropertyChanged("Tipo_Medio_Pago_Medio_Pago"); } } }
        private long? _iD_Factura_Medio_Pago;
        /// <summary>
        /// The lifted != treats null and null as equal, but null and 0 as different. Changing null
        /// to 0 is therefore recorded, with null as the original value.
        /// </summary>
        [DataMember] public long? ID_Factura_Medio_Pago { get { return _iD_Factura_Medio_Pago; } set { if (_iD_Factura_Medio_Pago != value) { ChangeTracker.RecordOriginalValue("ID_Factura_Medio_Pago", _iD_Factura_Medio_Pago); _iD_Factura_Medio_Pago = value; OnPropertyChanged("ID_Factura_Medio_Pago"); } } }
        private long? _iD_Plan_Pagos;
        [DataMember] public long? ID_Plan_Pagos { get { return _iD_Plan_Pagos; } set { if (_iD_Plan_Pagos != value) { ChangeTracker.RecordOriginalValue("ID_Plan_Pagos", _iD_Plan_Pagos); _iD_Plan_Pagos = value; OnPropertyChanged("ID_Plan_Pagos"); } } }
        private long? _iD_Tipo_Documento_Vale;
        [DataMember] public long? ID_Tipo_Documento_Vale { get { return _iD_Tipo_Documento_Vale; } set { if (_iD_Tipo_Documento_Vale != value) { ChangeTracker.RecordOriginalValue("ID_Tipo_Documento_Vale", _iD_Tipo_Documento_Vale); _iD_Tipo_Documento_Vale = value; OnPropertyChanged("ID_Tipo_Documento_Vale"); } } }
        private long _iD_Moneda;
        [DataMember] public long ID_Moneda { get { return _iD_Moneda; } set { if (_iD_Moneda != value) { ChangeTracker.RecordOriginalValue("ID_Moneda", _iD_Moneda); _iD_Moneda = value; OnPropertyChanged("ID_Moneda"); } } }
        private string _moneda;
        [DataMember] public string Moneda { get { return _moneda; } set { if (_moneda != value) { ChangeTracker.RecordOriginalValue("Moneda", _moneda); _moneda = value; OnPropertyChanged("Moneda"); } } }
        private string _moneda_Simbolo;
        [DataMember] public string Moneda_Simbolo { get { return _moneda_Simbolo; } set { if (_moneda_Simbolo != value) { ChangeTracker.RecordOriginalValue("Moneda_Simbolo", _moneda_Simbolo); _moneda_Simbolo = value; OnPropertyChanged("Moneda_Simbolo"); } } }
        private decimal _cotizacion;
        /// <summary>
        /// Decimal != compares numeric value, not scale. Setting 1.00 over a stored 1.0 is a no-op,
        /// and the field keeps the 1.0 scale.
        /// </summary>
        [DataMember] public decimal Cotizacion { get { return _cotizacion; } set { if (_cotizacion != value) { ChangeTracker.RecordOriginalValue("Cotizacion", _cotizacion); _cotizacion = value; OnPropertyChanged("Cotizacion"); } } }
        private decimal _monto;
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private int _tSigno;
        /// <summary>
        /// Raw storage behind Signo. Write here or through Signo: both go through this setter and
        /// its tracking.
        /// </summary>
        [DataMember] public int tSigno { get { return _tSigno; } set { if (_tSigno != value) { ChangeTracker.RecordOriginalValue("tSigno", _tSigno); _tSigno = value; OnPropertyChanged("tSigno"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private string _tipo_Documento_Nombre;
        [DataMember] public string Tipo_Documento_Nombre { get { return _tipo_Documento_Nombre; } set { if (_tipo_Documento_Nombre != value) { ChangeTracker.RecordOriginalValue("Tipo_Documento_Nombre", _tipo_Documento_Nombre); _tipo_Documento_Nombre = value; OnPropertyChanged("Tipo_Documento_Nombre"); } } }
        private long? _documento_Numero;
        [DataMember] public long? Documento_Numero { get { return _documento_Numero; } set { if (_documento_Numero != value) { ChangeTracker.RecordOriginalValue("Documento_Numero", _documento_Numero); _documento_Numero = value; OnPropertyChanged("Documento_Numero"); } } }
        private string _documento_Serie;
        [DataMember] public string Documento_Serie { get { return _documento_Serie; } set { if (_documento_Serie != value) { ChangeTracker.RecordOriginalValue("Documento_Serie", _documento_Serie); _documento_Serie = value; OnPropertyChanged("Documento_Serie"); } } }
        private long? _numero_Pre_Imp;
        [DataMember] public long? Numero_Pre_Imp { get { return _numero_Pre_Imp; } set { if (_numero_Pre_Imp != value) { ChangeTracker.RecordOriginalValue("Numero_Pre_Imp", _numero_Pre_Imp); _numero_Pre_Imp = value; OnPropertyChanged("Numero_Pre_Imp"); } } }
        private string _serie_Pre_Imp;
        [DataMember] public string Serie_Pre_Imp { get { return _serie_Pre_Imp; } set { if (_serie_Pre_Imp != value) { ChangeTracker.RecordOriginalValue("Serie_Pre_Imp", _serie_Pre_Imp); _serie_Pre_Imp = value; OnPropertyChanged("Serie_Pre_Imp"); } } }
        private string _nro_Comprobante;
        [DataMember] public string Nro_Comprobante { get { return _nro_Comprobante; } set { if (_nro_Comprobante != value) { ChangeTracker.RecordOriginalValue("Nro_Comprobante", _nro_Comprobante); _nro_Comprobante = value; OnPropertyChanged("Nro_Comprobante"); } } }
        private string _tarjeta_Credito;
        [DataMember] public string Tarjeta_Credito { get { return _tarjeta_Credito; } set { if (_tarjeta_Credito != value) { ChangeTracker.RecordOriginalValue("Tarjeta_Credito", _tarjeta_Credito); _tarjeta_Credito = value; OnPropertyChanged("Tarjeta_Credito"); } } }
        private bool _manual;
        [DataMember] public bool Manual { get { return _manual; } set { if (_manual != value) { ChangeTracker.RecordOriginalValue("Manual", _manual); _manual = value; OnPropertyChanged("Manual"); } } }
        private string _reportGroup;
        [DataMember] public string ReportGroup { get { return _reportGroup; } set { if (_reportGroup != value) { ChangeTracker.RecordOriginalValue("ReportGroup", _reportGroup); _reportGroup = value; OnPropertyChanged("ReportGroup"); } } }
        /// <summary>
        /// Casts between the enum and tSigno without a range check, so tSigno 5 reads back as
        /// (Signo)5 whatever the members are. Setting Signo raises PropertyChanged with the name
        /// tSigno, not Signo.
        /// </summary>
        public Signo Signo { get { return (Signo)tSigno; } set { tSigno = (int)value; } }

        // Card data of the payment behind the movement, filled in memory after the query.
        public string TarjetaCreditoNroTicket { get; set; }
        /// <summary>
        /// These four auto-properties carry no DataMember and bypass the tracker.
        /// DataContractSerializer leaves them out, so they come back null after a round trip, and
        /// changing them does not mark the row Modified.
        /// </summary>
        public long? TarjetaCreditoNumero { get; set; }
        public bool? TarjetaCreditoAutorizacionManual { get; set; }
        public bool? TarjetaCreditoAutorizacionExterna { get; set; }
        #region ChangeTracking
        /// <summary>
        /// Explicit implementation, so handlers subscribe through an INotifyPropertyChanged
        /// reference. The backing event is private, and OnPropertyChanged and
        /// OnNavigationPropertyChanged are the only shown raisers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The state changes before the event fires, so handlers already see Modified. Keeping
            // Added avoids turning a pending insert into an update, and keeping Deleted keeps a
            // delete pending.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify and leave the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazy creation means every setter's ChangeTracker call finds a tracker, even on a
            // fresh instance. The handler is attached once, at creation.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Detaching from the old tracker first stops it from reaching this entity later.
            // Assigning null is allowed, and the next read builds a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Derived or partial
        /// code can use it to tell deserialization apart from normal edits.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Runs after all members are read, so assigned values are in place before tracking is
        /// switched on. If no tracker was deserialized, this read creates one.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Has nothing to clear in this class. Overrides get called whenever the tracker moves to
        /// Deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list on each call, so callers may add to it without affecting other calls.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Overridden together with GetHashCode, so hashed collections treat entities the way
        /// IsEntityEqual does.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
