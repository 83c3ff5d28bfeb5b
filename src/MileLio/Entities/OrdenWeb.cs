/*
 * Holds a web order as a serializable, self-tracking entity. It carries the key IDOrdenWeb, scalar
 * columns, foreign keys to a Factura and to two Sucursal records, and a collection of
 * OrdenWebLinea lines. Scalar setters record the previous value in ChangeTracker (the key
 * excepted) and call OnPropertyChanged. Navigation setters hand off to Fixup methods, which copy
 * the related key into the matching ID, keep OriginalValues in step and start tracking on the
 * attached object. The three ID setters that have a navigation drop it when its key no longer
 * matches, and while IsDeserializing is set all of these cross-updates are skipped.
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
    [KnownType(typeof(Factura))]
    [KnownType(typeof(OrdenWebLinea))]
    [KnownType(typeof(Sucursal))]
    public partial class OrdenWeb : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDOrdenWeb; } }
        public static string StaticIDPropertyName { get { return "IDOrdenWeb"; } }
        public string IDPropertyName { get { return "IDOrdenWeb"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDOrdenWeb;
        /// <summary>
        /// Once tracking is on, a key change throws InvalidOperationException unless the entity is
        /// still Added. No original value is kept for the key, but OnPropertyChanged still runs.
        /// </summary>
        [DataMember] public long IDOrdenWeb { get { return _iDOrdenWeb; } set { if (_iDOrdenWeb != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDOrdenWeb' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDOrdenWeb = value; OnPropertyChanged("IDOrdenWeb"); } } }
        private string _estadoString;
        /// <summary>
        /// The same pattern runs through the scalar setters below. An equal value returns at once,
        /// so nothing is recorded and the state is kept. Otherwise the old value is recorded before
        /// the field is overwritten.
        /// </summary>
        [DataMember] public string EstadoString { get { return _estadoString; } set { if (_estadoString != value) { ChangeTracker.RecordOriginalValue("EstadoString", _estadoString); _estadoString = value; OnPropertyChanged("EstadoString"); } } }
        private bool _facturado;
        [DataMember] public bool Facturado { get { return _facturado; } set { if (_facturado != value) { ChangeTracker.RecordOriginalValue("Facturado", _facturado); _facturado = value; OnPropertyChanged("Facturado"); } } }
        private long _iDFactura;
        /// <summary>
        /// If a loaded Factura has an IDDocumento that differs from the new value, Factura is set
        /// to null first, which runs FixupFactura. The new ID is stored after that. During
        /// deserialization the navigation is left alone, so each member is stored as received.
        /// </summary>
        [DataMember] public long IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura); if (!IsDeserializing && Factura != null && Factura.IDDocumento != value) Factura = null; _iDFactura = value; OnPropertyChanged("IDFactura"); } } }
        private long? _iDRemitoFinal;
        [DataMember] public long? IDRemitoFinal { get { return _iDRemitoFinal; } set { if (_iDRemitoFinal != value) { ChangeTracker.RecordOriginalValue("IDRemitoFinal", _iDRemitoFinal); _iDRemitoFinal = value; OnPropertyChanged("IDRemitoFinal"); } } }
        private long? _iDSucursalFacturacion;
        [DataMember] public long? IDSucursalFacturacion { get { return _iDSucursalFacturacion; } set { if (_iDSucursalFacturacion != value) { ChangeTracker.RecordOriginalValue("IDSucursalFacturacion", _iDSucursalFacturacion); if (!IsDeserializing && SucursalFacturacion != null && SucursalFacturacion.IDSucursal != value) SucursalFacturacion = null; _iDSucursalFacturacion = value; OnPropertyChanged("IDSucursalFacturacion"); } } }
        private long? _iDSucursalRetiro;
        /// <summary>
        /// Example: SucursalRetiro holds IDSucursal 3 and IDSucursalRetiro is set to 5. The value 3
        /// is recorded and SucursalRetiro is nulled. FixupSucursalRetiro then sets IDSucursalRetiro
        /// to null through this same setter, which finds no navigation and stores null. Back here
        /// the field is overwritten with 5 and OnPropertyChanged fires again, so the result is 5.
        /// </summary>
        [DataMember] public long? IDSucursalRetiro { get { return _iDSucursalRetiro; } set { if (_iDSucursalRetiro != value) { ChangeTracker.RecordOriginalValue("IDSucursalRetiro", _iDSucursalRetiro); if (!IsDeserializing && SucursalRetiro != null && SucursalRetiro.IDSucursal != value) SucursalRetiro = null; _iDSucursalRetiro = value; OnPropertyChanged("IDSucursalRetiro"); } } }
        private string _numeroTracking;
        [DataMember] public string NumeroTracking { get { return _numeroTracking; } set { if (_numeroTracking != value) { ChangeTracker.RecordOriginalValue("NumeroTracking", _numeroTracking); _numeroTracking = value; OnPropertyChanged("NumeroTracking"); } } }
        private string _observacion;
        [DataMember] public string Observacion { get { return _observacion; } set { if (_observacion != value) { ChangeTracker.RecordOriginalValue("Observacion", _observacion); _observacion = value; OnPropertyChanged("Observacion"); } } }
        private int _estado;
        [DataMember] public int Estado { get { return _estado; } set { if (_estado != value) { ChangeTracker.RecordOriginalValue("Estado", _estado); _estado = value; OnPropertyChanged("Estado"); } } }
        private int _tipoPickup;
        [DataMember] public int TipoPickup { get { return _tipoPickup; } set { if (_tipoPickup != value) { ChangeTracker.RecordOriginalValue("TipoPickup", _tipoPickup); _tipoPickup = value; OnPropertyChanged("TipoPickup"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private Factura _factura;
        /// <summary>
        /// Only a different instance counts as a change. The field is assigned before FixupFactura
        /// so the fixup reads the new value. This setter never calls OnPropertyChanged, so the
        /// entity turns Modified only if the IDFactura copy in the fixup changes a value. With
        /// ManualPropertySet on, only the reference is stored.
        /// </summary>
        [DataMember] public Factura Factura { get { return _factura; } set { if (!ReferenceEquals(_factura, value)) { var previousValue = _factura; _factura = value; if (!ChangeTracker.ManualPropertySet) { FixupFactura(previousValue); OnNavigationPropertyChanged("Factura"); } } } }
        private TrackableCollection<OrdenWebLinea> _ordenWebLineas;
        [DataMember] public TrackableCollection<OrdenWebLinea> OrdenWebLineas
        {
            // The collection is created on first read and wired to FixupOrdenWebLineas. The getter
            // therefore never returns null, and adds and removes on it reach the fixup.
            get { if (_ordenWebLineas == null) { _ordenWebLineas = new TrackableCollection<OrdenWebLinea>(); _ordenWebLineas.CollectionChanged += FixupOrdenWebLineas; } return _ordenWebLineas; }
            // Replacing the whole collection throws while tracking is on, unless ManualPropertySet
            // is set. The handler moves from the old collection to the new one. Items already in
            // the new collection are not passed through the fixup.
            set { if (!ReferenceEquals(_ordenWebLineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_ordenWebLineas != null) _ordenWebLineas.CollectionChanged -= FixupOrdenWebLineas; _ordenWebLineas = value; if (_ordenWebLineas != null) _ordenWebLineas.CollectionChanged += FixupOrdenWebLineas; OnNavigationPropertyChanged("OrdenWebLineas"); } }
        }
        private Sucursal _sucursalFacturacion;
        [DataMember] public Sucursal SucursalFacturacion { get { return _sucursalFacturacion; } set { if (!ReferenceEquals(_sucursalFacturacion, value)) { var previousValue = _sucursalFacturacion; _sucursalFacturacion = value; if (!ChangeTracker.ManualPropertySet) { FixupSucursalFacturacion(previousValue); OnNavigationPropertyChanged("SucursalFacturacion"); } } } }
        private Sucursal _sucursalRetiro;
        [DataMember] public Sucursal SucursalRetiro { get { return _sucursalRetiro; } set { if (!ReferenceEquals(_sucursalRetiro, value)) { var previousValue = _sucursalRetiro; _sucursalRetiro = value; if (!ChangeTracker.ManualPropertySet) { FixupSucursalRetiro(previousValue); OnNavigationPropertyChanged("SucursalRetiro"); } } } }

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
        /// Unlike OnPropertyChanged, this leaves ChangeTracker.State untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // An assigned tracker, for example one filled in by the serializer for this
            // DataMember, is unhooked from the old instance and hooked on the new one. After null
            // is assigned, the next read creates a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// The DataContract serializer calls this before members are read. The flag makes the
        /// fixups and the foreign-key setters skip their cross-updates.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on here, so a deserialized order records changes without a call to
        /// StartTracking.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// This runs on the move to Deleted, and each null goes through its setter and fixup.
        /// IDFactura and IDSucursalFacturacion keep their values, while IDSucursalRetiro becomes
        /// null.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Factura = null; OrdenWebLineas.Clear(); SucursalFacturacion = null; SucursalRetiro = null; }
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing) return;
            // The IDFactura setter does not undo this assignment, because it clears Factura only
            // when the keys differ, and here they match. A null Factura leaves IDFactura
            // unchanged.
            if (Factura != null) { IDFactura = Factura.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: Factura A is replaced by B, so A is recorded as the original. Setting A
                // again finds A stored, deletes the entry and leaves no pending change for
                // Factura.
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ReferenceEquals(ChangeTracker.OriginalValues["Factura"], Factura)) ChangeTracker.OriginalValues.Remove("Factura");
                else ChangeTracker.RecordOriginalValue("Factura", previousValue);
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled) Factura.StartTracking();
            }
        }
        private void FixupOrdenWebLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // With tracking on, each added line starts tracking if needed and is recorded as an
            // addition. With tracking off, additions are not recorded. The line's own OrdenWeb and
            // IDOrdenWeb are not set here.
            if (e.NewItems != null) foreach (OrdenWebLinea item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("OrdenWebLineas", item); } }
            if (e.OldItems != null) foreach (OrdenWebLinea item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("OrdenWebLineas", item); }
        }
        private void FixupSucursalFacturacion(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            if (SucursalFacturacion != null) { IDSucursalFacturacion = SucursalFacturacion.IDSucursal; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalFacturacion") && ReferenceEquals(ChangeTracker.OriginalValues["SucursalFacturacion"], SucursalFacturacion)) ChangeTracker.OriginalValues.Remove("SucursalFacturacion");
                else ChangeTracker.RecordOriginalValue("SucursalFacturacion", previousValue);
                if (SucursalFacturacion != null && !SucursalFacturacion.ChangeTracker.ChangeTrackingEnabled) SucursalFacturacion.StartTracking();
            }
        }
        private void FixupSucursalRetiro(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            // Unlike the other two navigations, a null SucursalRetiro also clears IDSucursalRetiro
            // unless ManualPropertySet is on.
            if (SucursalRetiro != null) { IDSucursalRetiro = SucursalRetiro.IDSucursal; }
            else if (!ChangeTracker.ManualPropertySet) IDSucursalRetiro = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalRetiro") && ReferenceEquals(ChangeTracker.OriginalValues["SucursalRetiro"], SucursalRetiro)) ChangeTracker.OriginalValues.Remove("SucursalRetiro");
                else ChangeTracker.RecordOriginalValue("SucursalRetiro", previousValue);
                if (SucursalRetiro != null && !SucursalRetiro.ChangeTracker.ChangeTrackingEnabled) SucursalRetiro.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
