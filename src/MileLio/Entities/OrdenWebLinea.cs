/*
 * Holds one line of a web order as a serializable, self-tracking entity, linked to its OrdenWeb
 * through IDOrdenWeb and to a Sucursal through IDSucursal. Scalar setters record the previous
 * value in ChangeTracker and call OnPropertyChanged, and the two foreign-key setters drop a
 * navigation whose key no longer matches. Navigation setters run FixupOrdenWeb or FixupSucursal,
 * which copy the related key in, keep OriginalValues in step and start tracking on the attached
 * object. Neither fixup changes the order's OrdenWebLineas collection. Deserialization suppresses
 * all cross-updates and ends by enabling tracking.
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
    [KnownType(typeof(OrdenWeb))]
    [KnownType(typeof(Sucursal))]
    public partial class OrdenWebLinea : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDOrdenWebLinea; } }
        public static string StaticIDPropertyName { get { return "IDOrdenWebLinea"; } }
        public string IDPropertyName { get { return "IDOrdenWebLinea"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDOrdenWebLinea;
        /// <summary>
        /// Once tracking is on, a key change throws unless the line is Added. No original value is
        /// kept for the key.
        /// </summary>
        [DataMember] public long IDOrdenWebLinea { get { return _iDOrdenWebLinea; } set { if (_iDOrdenWebLinea != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDOrdenWebLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDOrdenWebLinea = value; OnPropertyChanged("IDOrdenWebLinea"); } } }
        private bool? _alertado;
        /// <summary>
        /// The nullable flags and quantity compare with lifted !=, so a change from null to false,
        /// or from false to null, counts as a change and is recorded.
        /// </summary>
        [DataMember] public bool? Alertado { get { return _alertado; } set { if (_alertado != value) { ChangeTracker.RecordOriginalValue("Alertado", _alertado); _alertado = value; OnPropertyChanged("Alertado"); } } }
        private int? _cantidad;
        [DataMember] public int? Cantidad { get { return _cantidad; } set { if (_cantidad != value) { ChangeTracker.RecordOriginalValue("Cantidad", _cantidad); _cantidad = value; OnPropertyChanged("Cantidad"); } } }
        private string _dato4;
        [DataMember] public string Dato4 { get { return _dato4; } set { if (_dato4 != value) { ChangeTracker.RecordOriginalValue("Dato4", _dato4); _dato4 = value; OnPropertyChanged("Dato4"); } } }
        private decimal? _distanciaPickup;
        [DataMember] public decimal? DistanciaPickup { get { return _distanciaPickup; } set { if (_distanciaPickup != value) { ChangeTracker.RecordOriginalValue("DistanciaPickup", _distanciaPickup); _distanciaPickup = value; OnPropertyChanged("DistanciaPickup"); } } }
        private long _iDOrdenWeb;
        /// <summary>
        /// If a loaded OrdenWeb has an IDOrdenWeb that differs from the new value, it is detached
        /// first, which runs FixupOrdenWeb. IDOrdenWeb is non-nullable, so detaching never resets
        /// it, and the new value is stored afterwards.
        /// </summary>
        [DataMember] public long IDOrdenWeb { get { return _iDOrdenWeb; } set { if (_iDOrdenWeb != value) { ChangeTracker.RecordOriginalValue("IDOrdenWeb", _iDOrdenWeb); if (!IsDeserializing && OrdenWeb != null && OrdenWeb.IDOrdenWeb != value) OrdenWeb = null; _iDOrdenWeb = value; OnPropertyChanged("IDOrdenWeb"); } } }
        private long _iDSKUEmpresa;
        [DataMember] public long IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private long? _iDSucursalOrigen;
        [DataMember] public long? IDSucursalOrigen { get { return _iDSucursalOrigen; } set { if (_iDSucursalOrigen != value) { ChangeTracker.RecordOriginalValue("IDSucursalOrigen", _iDSucursalOrigen); _iDSucursalOrigen = value; OnPropertyChanged("IDSucursalOrigen"); } } }
        private string _ordenLineaComentario;
        [DataMember] public string OrdenLineaComentario { get { return _ordenLineaComentario; } set { if (_ordenLineaComentario != value) { ChangeTracker.RecordOriginalValue("OrdenLineaComentario", _ordenLineaComentario); _ordenLineaComentario = value; OnPropertyChanged("OrdenLineaComentario"); } } }
        private bool? _requiereAtencion;
        [DataMember] public bool? RequiereAtencion { get { return _requiereAtencion; } set { if (_requiereAtencion != value) { ChangeTracker.RecordOriginalValue("RequiereAtencion", _requiereAtencion); _requiereAtencion = value; OnPropertyChanged("RequiereAtencion"); } } }
        private bool? _reservado;
        [DataMember] public bool? Reservado { get { return _reservado; } set { if (_reservado != value) { ChangeTracker.RecordOriginalValue("Reservado", _reservado); _reservado = value; OnPropertyChanged("Reservado"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDSucursal;
        /// <summary>
        /// Example: Sucursal is loaded with IDSucursal 7 and IDSucursal is set to 9. The value 7 is
        /// recorded and Sucursal becomes null. FixupSucursal sets IDSucursal to null through this
        /// setter, which stores null. Back here 9 overwrites the field and OnPropertyChanged fires
        /// again, leaving 9. Setting null with a Sucursal loaded follows the same path and ends at
        /// null.
        /// </summary>
        [DataMember] public long? IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value) Sucursal = null; _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private long? _iDRemito;
        [DataMember] public long? IDRemito { get { return _iDRemito; } set { if (_iDRemito != value) { ChangeTracker.RecordOriginalValue("IDRemito", _iDRemito); _iDRemito = value; OnPropertyChanged("IDRemito"); } } }
        private OrdenWeb _ordenWeb;
        /// <summary>
        /// The reference is stored before FixupOrdenWeb so the fixup sees the new order. The swap
        /// raises PropertyChanged, but state changes only through the IDOrdenWeb copy. Under
        /// ManualPropertySet only the reference is stored.
        /// </summary>
        [DataMember] public OrdenWeb OrdenWeb { get { return _ordenWeb; } set { if (!ReferenceEquals(_ordenWeb, value)) { var previousValue = _ordenWeb; _ordenWeb = value; if (!ChangeTracker.ManualPropertySet) { FixupOrdenWeb(previousValue); OnNavigationPropertyChanged("OrdenWeb"); } } } }
        private Sucursal _sucursal;
        [DataMember] public Sucursal Sucursal { get { return _sucursal; } set { if (!ReferenceEquals(_sucursal, value)) { var previousValue = _sucursal; _sucursal = value; if (!ChangeTracker.ManualPropertySet) { FixupSucursal(previousValue); OnNavigationPropertyChanged("Sucursal"); } } } }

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
            // The tracker is built on first use and hooked to HandleObjectStateChanging, so
            // marking the line Deleted clears its navigations.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// This is set before the serializer fills members. It makes both fixups and both
        /// foreign-key setters skip their cross-updates, so each incoming value is stored as
        /// received.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Clearing the flag and enabling tracking here means a line received through serialization
        /// records changes at once.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// This is called on the move to Deleted. Setting Sucursal to null also nulls IDSucursal
        /// through FixupSucursal, while IDOrdenWeb keeps its value. Each drop goes through the
        /// usual original-value bookkeeping.
        /// </summary>
        protected virtual void ClearNavigationProperties() { OrdenWeb = null; Sucursal = null; }
        private void FixupOrdenWeb(OrdenWeb previousValue)
        {
            if (IsDeserializing) return;
            // The IDOrdenWeb setter leaves OrdenWeb in place here because the keys now match. A
            // null OrdenWeb leaves IDOrdenWeb unchanged.
            if (OrdenWeb != null) { IDOrdenWeb = OrdenWeb.IDOrdenWeb; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: OrdenWeb A is swapped for B, so A is recorded. Swapping back to A finds
                // A as the original and removes the entry, so no change is pending for this
                // navigation.
                if (ChangeTracker.OriginalValues.ContainsKey("OrdenWeb") && ReferenceEquals(ChangeTracker.OriginalValues["OrdenWeb"], OrdenWeb)) ChangeTracker.OriginalValues.Remove("OrdenWeb");
                else ChangeTracker.RecordOriginalValue("OrdenWeb", previousValue);
                if (OrdenWeb != null && !OrdenWeb.ChangeTracker.ChangeTrackingEnabled) OrdenWeb.StartTracking();
            }
        }
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            // A null Sucursal also clears IDSucursal unless ManualPropertySet is on.
            if (Sucursal != null) { IDSucursal = Sucursal.IDSucursal; }
            else if (!ChangeTracker.ManualPropertySet) IDSucursal = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal") && ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal)) ChangeTracker.OriginalValues.Remove("Sucursal");
                else ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled) Sucursal.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// This line declares no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
