/*
 * Holds one accounting configuration row as a self-tracking entity: scalar foreign keys and audit
 * fields, plus seven navigation references to a Calidad, four CuentaContable rows, an Impuesto and
 * a UnidadGestion. Scalar setters record the previous value in the ObjectChangeTracker and raise
 * notification, which marks the entity Modified. Foreign key setters drop a loaded navigation
 * whose key no longer matches. Navigation setters run a Fixup method that copies the related key
 * into the foreign key, keeps the inverse collection on the related entity in step, records the
 * original reference and starts tracking on the related entity. Between the deserialization
 * callbacks these checks and fixups are skipped, and moving to Deleted clears every navigation.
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
    [KnownType(typeof(Calidad))]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Impuesto))]
    [KnownType(typeof(UnidadGestion))]
    public partial class ConfiguracionContableUnidadGestion : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDConfiguracionContableUnidadGestion; } }
        /// <summary>
        /// The key is the single property IDConfiguracionContableUnidadGestion, so the static and
        /// instance forms return the same name and HasOnePropertyID is true in both.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDConfiguracionContableUnidadGestion"; } }
        public string IDPropertyName { get { return "IDConfiguracionContableUnidadGestion"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDConfiguracionContableUnidadGestion;
        /// <summary>
        /// Unlike other scalars, the key records no original value; it throws if tracking is on and
        /// the state is anything but Added, so an Unchanged or Modified tracked row can never be
        /// moved to another key.
        /// </summary>
        [DataMember] public long IDConfiguracionContableUnidadGestion { get { return _iDConfiguracionContableUnidadGestion; } set { if (_iDConfiguracionContableUnidadGestion != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDConfiguracionContableUnidadGestion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDConfiguracionContableUnidadGestion = value; OnPropertyChanged("IDConfiguracionContableUnidadGestion"); } } }
        private bool _esSaldo;
        /// <summary>
        /// Plain scalar pattern: the equality check means assigning the current value records
        /// nothing, raises nothing and leaves the state as it is.
        /// </summary>
        [DataMember] public bool EsSaldo { get { return _esSaldo; } set { if (_esSaldo != value) { ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo); _esSaldo = value; OnPropertyChanged("EsSaldo"); } } }
        private long _iDCalidad;
        /// <summary>
        /// If a loaded Calidad carries another key, the reference is set to null so key and
        /// navigation never disagree; FixupCalidad with a null Calidad leaves this key untouched,
        /// and the new value is stored afterwards. During deserialization the two arrive separately
        /// from the stream and are not compared.
        /// </summary>
        [DataMember] public long IDCalidad { get { return _iDCalidad; } set { if (_iDCalidad != value) { ChangeTracker.RecordOriginalValue("IDCalidad", _iDCalidad); if (!IsDeserializing && Calidad != null && Calidad.IDCalidad != value) Calidad = null; _iDCalidad = value; OnPropertyChanged("IDCalidad"); } } }
        private long _iDImpuestoIVA;
        /// <summary>
        /// Same rule as IDCalidad, compared against ImpuestoIVA.IDImpuesto.
        /// </summary>
        [DataMember] public long IDImpuestoIVA { get { return _iDImpuestoIVA; } set { if (_iDImpuestoIVA != value) { ChangeTracker.RecordOriginalValue("IDImpuestoIVA", _iDImpuestoIVA); if (!IsDeserializing && ImpuestoIVA != null && ImpuestoIVA.IDImpuesto != value) ImpuestoIVA = null; _iDImpuestoIVA = value; OnPropertyChanged("IDImpuestoIVA"); } } }
        private long _iDUnidadGestion;
        /// <summary>
        /// Same rule, compared against UnidadGestion.IDUnidadGestion.
        /// </summary>
        [DataMember] public long IDUnidadGestion { get { return _iDUnidadGestion; } set { if (_iDUnidadGestion != value) { ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion); if (!IsDeserializing && UnidadGestion != null && UnidadGestion.IDUnidadGestion != value) UnidadGestion = null; _iDUnidadGestion = value; OnPropertyChanged("IDUnidadGestion"); } } }
        private long _iDEmpresa;
        /// <summary>
        /// No navigation belongs to IDEmpresa here, so there is no reference to drop.
        /// </summary>
        [DataMember] public long IDEmpresa { get { return _iDEmpresa; } set { if (_iDEmpresa != value) { ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa); _iDEmpresa = value; OnPropertyChanged("IDEmpresa"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        /// <summary>
        /// DateTime equality compares ticks only, so a value that differs just in Kind is not
        /// recorded as a change.
        /// </summary>
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        /// <summary>
        /// Nullable comparison: null to a value or a value to null counts as a change and is
        /// recorded.
        /// </summary>
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDCuentaContable;
        /// <summary>
        /// Four keys point at CuentaContable rows; each is compared with the IDCuentaContable of
        /// its own navigation, here CuentaContable.
        /// </summary>
        [DataMember] public long IDCuentaContable { get { return _iDCuentaContable; } set { if (_iDCuentaContable != value) { ChangeTracker.RecordOriginalValue("IDCuentaContable", _iDCuentaContable); if (!IsDeserializing && CuentaContable != null && CuentaContable.IDCuentaContable != value) CuentaContable = null; _iDCuentaContable = value; OnPropertyChanged("IDCuentaContable"); } } }
        private long _iDCuentaContableCompras;
        /// <summary>
        /// Compared with CuentaContableCompras.IDCuentaContable.
        /// </summary>
        [DataMember] public long IDCuentaContableCompras { get { return _iDCuentaContableCompras; } set { if (_iDCuentaContableCompras != value) { ChangeTracker.RecordOriginalValue("IDCuentaContableCompras", _iDCuentaContableCompras); if (!IsDeserializing && CuentaContableCompras != null && CuentaContableCompras.IDCuentaContable != value) CuentaContableCompras = null; _iDCuentaContableCompras = value; OnPropertyChanged("IDCuentaContableCompras"); } } }
        private long _iDCuentaDescuentos;
        /// <summary>
        /// Compared with CuentaDescuentos.IDCuentaContable.
        /// </summary>
        [DataMember] public long IDCuentaDescuentos { get { return _iDCuentaDescuentos; } set { if (_iDCuentaDescuentos != value) { ChangeTracker.RecordOriginalValue("IDCuentaDescuentos", _iDCuentaDescuentos); if (!IsDeserializing && CuentaDescuentos != null && CuentaDescuentos.IDCuentaContable != value) CuentaDescuentos = null; _iDCuentaDescuentos = value; OnPropertyChanged("IDCuentaDescuentos"); } } }
        private long _iDCuentaDescuentosCompras;
        /// <summary>
        /// Compared with CuentaDescuentosCompras.IDCuentaContable.
        /// </summary>
        [DataMember] public long IDCuentaDescuentosCompras { get { return _iDCuentaDescuentosCompras; } set { if (_iDCuentaDescuentosCompras != value) { ChangeTracker.RecordOriginalValue("IDCuentaDescuentosCompras", _iDCuentaDescuentosCompras); if (!IsDeserializing && CuentaDescuentosCompras != null && CuentaDescuentosCompras.IDCuentaContable != value) CuentaDescuentosCompras = null; _iDCuentaDescuentosCompras = value; OnPropertyChanged("IDCuentaDescuentosCompras"); } } }
        private Calidad _calidad;
        /// <summary>
        /// ReferenceEquals, not the overridden Equals, so another instance of the same row still
        /// counts as a change and runs the fixup. With ManualPropertySet only the field changes: no
        /// key copy, no collection edit, no notification.
        /// </summary>
        [DataMember] public Calidad Calidad { get { return _calidad; } set { if (!ReferenceEquals(_calidad, value)) { var previousValue = _calidad; _calidad = value; if (!ChangeTracker.ManualPropertySet) { FixupCalidad(previousValue); OnNavigationPropertyChanged("Calidad"); } } } }
        private CuentaContable _cuentaContable;
        /// <summary>
        /// The fixup moves this configuration from the old account's
        /// ConfiguracionesContablesUnidadGestion into the new one's.
        /// </summary>
        [DataMember] public CuentaContable CuentaContable { get { return _cuentaContable; } set { if (!ReferenceEquals(_cuentaContable, value)) { var previousValue = _cuentaContable; _cuentaContable = value; if (!ChangeTracker.ManualPropertySet) { FixupCuentaContable(previousValue); OnNavigationPropertyChanged("CuentaContable"); } } } }
        private CuentaContable _cuentaContableCompras;
        /// <summary>
        /// Inverse collection is Conf_Contable_UG11 on CuentaContable.
        /// </summary>
        [DataMember] public CuentaContable CuentaContableCompras { get { return _cuentaContableCompras; } set { if (!ReferenceEquals(_cuentaContableCompras, value)) { var previousValue = _cuentaContableCompras; _cuentaContableCompras = value; if (!ChangeTracker.ManualPropertySet) { FixupCuentaContableCompras(previousValue); OnNavigationPropertyChanged("CuentaContableCompras"); } } } }
        private CuentaContable _cuentaDescuentos;
        /// <summary>
        /// Inverse collection is Conf_Contable_UG1 on CuentaContable.
        /// </summary>
        [DataMember] public CuentaContable CuentaDescuentos { get { return _cuentaDescuentos; } set { if (!ReferenceEquals(_cuentaDescuentos, value)) { var previousValue = _cuentaDescuentos; _cuentaDescuentos = value; if (!ChangeTracker.ManualPropertySet) { FixupCuentaDescuentos(previousValue); OnNavigationPropertyChanged("CuentaDescuentos"); } } } }
        private CuentaContable _cuentaDescuentosCompras;
        /// <summary>
        /// Inverse collection is Conf_Contable_UG on CuentaContable.
        /// </summary>
        [DataMember] public CuentaContable CuentaDescuentosCompras { get { return _cuentaDescuentosCompras; } set { if (!ReferenceEquals(_cuentaDescuentosCompras, value)) { var previousValue = _cuentaDescuentosCompras; _cuentaDescuentosCompras = value; if (!ChangeTracker.ManualPropertySet) { FixupCuentaDescuentosCompras(previousValue); OnNavigationPropertyChanged("CuentaDescuentosCompras"); } } } }
        private Impuesto _impuestoIVA;
        /// <summary>
        /// Inverse collection is Conf_Contable_UG on Impuesto.
        /// </summary>
        [DataMember] public Impuesto ImpuestoIVA { get { return _impuestoIVA; } set { if (!ReferenceEquals(_impuestoIVA, value)) { var previousValue = _impuestoIVA; _impuestoIVA = value; if (!ChangeTracker.ManualPropertySet) { FixupImpuestoIVA(previousValue); OnNavigationPropertyChanged("ImpuestoIVA"); } } } }
        private UnidadGestion _unidadGestion;
        /// <summary>
        /// Inverse collection is Conf_Contable_UG on UnidadGestion.
        /// </summary>
        [DataMember] public UnidadGestion UnidadGestion { get { return _unidadGestion; } set { if (!ReferenceEquals(_unidadGestion, value)) { var previousValue = _unidadGestion; _unidadGestion = value; if (!ChangeTracker.ManualPropertySet) { FixupUnidadGestion(previousValue); OnNavigationPropertyChanged("UnidadGestion"); } } } }

        #region ChangeTracking
        /// <summary>
        /// The public interface event forwards to a private one, so handlers are added and removed
        /// only through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Handlers run after the state update, so one that reads ChangeTracker.State already
            // sees Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes notify without touching the state; their original reference is
        /// recorded by the fixup instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read, which any tracked setter triggers, and subscribed at once so
            // a move to Deleted clears the navigations.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The handler moves from the old tracker to the new one, so a replaced tracker, such
            // as the one set when this DataMember is deserialized, no longer drives this entity.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the key checks and
        /// every fixup test it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on only once the whole object is read, so the values set from the
        /// stream are not recorded as changes.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each assignment goes through its setter, so unless ManualPropertySet is on, the fixups
        /// take this entity out of the related collections and record the originals; the foreign
        /// key scalars keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Calidad = null; CuentaContable = null; CuentaContableCompras = null; CuentaDescuentos = null; CuentaDescuentosCompras = null; ImpuestoIVA = null; UnidadGestion = null; }
        /// <summary>
        /// Calidad exposes no inverse collection here, so this fixup only copies the key and
        /// handles tracking.
        /// </summary>
        private void FixupCalidad(Calidad previousValue)
        {
            // While deserializing nothing is copied or recorded; the stream restores both sides as
            // they were.
            if (IsDeserializing) return;
            // Goes through the IDCalidad setter; since the value equals Calidad.IDCalidad, the
            // reference is not dropped again.
            if (Calidad != null) { IDCalidad = Calidad.IDCalidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting back the recorded original cancels the change: A to B records A, then B
                // to A finds A and removes the entry instead of recording B.
                if (ChangeTracker.OriginalValues.ContainsKey("Calidad") && ReferenceEquals(ChangeTracker.OriginalValues["Calidad"], Calidad)) ChangeTracker.OriginalValues.Remove("Calidad");
                else ChangeTracker.RecordOriginalValue("Calidad", previousValue);
                // The related entity starts recording its own changes once it is attached here.
                if (Calidad != null && !Calidad.ChangeTracker.ChangeTrackingEnabled) Calidad.StartTracking();
            }
        }
        /// <summary>
        /// Same steps as FixupCalidad, plus the inverse collection
        /// ConfiguracionesContablesUnidadGestion on CuentaContable.
        /// </summary>
        private void FixupCuentaContable(CuentaContable previousValue)
        {
            if (IsDeserializing) return;
            // Removal from the previous account comes first, so the entity is never in two
            // accounts' collections for this role.
            if (previousValue != null && previousValue.ConfiguracionesContablesUnidadGestion.Contains(this)) previousValue.ConfiguracionesContablesUnidadGestion.Remove(this);
            // The Contains check stops a duplicate when the collection side already added this
            // entity; the key is copied after the collection is updated.
            if (CuentaContable != null) { if (!CuentaContable.ConfiguracionesContablesUnidadGestion.Contains(this)) CuentaContable.ConfiguracionesContablesUnidadGestion.Add(this); IDCuentaContable = CuentaContable.IDCuentaContable; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original value rule as in FixupCalidad: returning to the recorded reference
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable") && ReferenceEquals(ChangeTracker.OriginalValues["CuentaContable"], CuentaContable)) ChangeTracker.OriginalValues.Remove("CuentaContable");
                else ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
                if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled) CuentaContable.StartTracking();
            }
        }
        /// <summary>
        /// Same steps as FixupCuentaContable, with Conf_Contable_UG11 and the key
        /// IDCuentaContableCompras.
        /// </summary>
        private void FixupCuentaContableCompras(CuentaContable previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Conf_Contable_UG11.Contains(this)) previousValue.Conf_Contable_UG11.Remove(this);
            if (CuentaContableCompras != null) { if (!CuentaContableCompras.Conf_Contable_UG11.Contains(this)) CuentaContableCompras.Conf_Contable_UG11.Add(this); IDCuentaContableCompras = CuentaContableCompras.IDCuentaContable; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContableCompras") && ReferenceEquals(ChangeTracker.OriginalValues["CuentaContableCompras"], CuentaContableCompras)) ChangeTracker.OriginalValues.Remove("CuentaContableCompras");
                else ChangeTracker.RecordOriginalValue("CuentaContableCompras", previousValue);
                if (CuentaContableCompras != null && !CuentaContableCompras.ChangeTracker.ChangeTrackingEnabled) CuentaContableCompras.StartTracking();
            }
        }
        /// <summary>
        /// Same steps, with Conf_Contable_UG1 on CuentaContable and the key IDCuentaDescuentos.
        /// </summary>
        private void FixupCuentaDescuentos(CuentaContable previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Conf_Contable_UG1.Contains(this)) previousValue.Conf_Contable_UG1.Remove(this);
            if (CuentaDescuentos != null) { if (!CuentaDescuentos.Conf_Contable_UG1.Contains(this)) CuentaDescuentos.Conf_Contable_UG1.Add(this); IDCuentaDescuentos = CuentaDescuentos.IDCuentaContable; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaDescuentos") && ReferenceEquals(ChangeTracker.OriginalValues["CuentaDescuentos"], CuentaDescuentos)) ChangeTracker.OriginalValues.Remove("CuentaDescuentos");
                else ChangeTracker.RecordOriginalValue("CuentaDescuentos", previousValue);
                if (CuentaDescuentos != null && !CuentaDescuentos.ChangeTracker.ChangeTrackingEnabled) CuentaDescuentos.StartTracking();
            }
        }
        /// <summary>
        /// Same steps, with Conf_Contable_UG on CuentaContable and the key
        /// IDCuentaDescuentosCompras.
        /// </summary>
        private void FixupCuentaDescuentosCompras(CuentaContable previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Conf_Contable_UG.Contains(this)) previousValue.Conf_Contable_UG.Remove(this);
            if (CuentaDescuentosCompras != null) { if (!CuentaDescuentosCompras.Conf_Contable_UG.Contains(this)) CuentaDescuentosCompras.Conf_Contable_UG.Add(this); IDCuentaDescuentosCompras = CuentaDescuentosCompras.IDCuentaContable; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaDescuentosCompras") && ReferenceEquals(ChangeTracker.OriginalValues["CuentaDescuentosCompras"], CuentaDescuentosCompras)) ChangeTracker.OriginalValues.Remove("CuentaDescuentosCompras");
                else ChangeTracker.RecordOriginalValue("CuentaDescuentosCompras", previousValue);
                if (CuentaDescuentosCompras != null && !CuentaDescuentosCompras.ChangeTracker.ChangeTrackingEnabled) CuentaDescuentosCompras.StartTracking();
            }
        }
        /// <summary>
        /// Same steps, with Conf_Contable_UG on Impuesto and the key IDImpuestoIVA taken from
        /// IDImpuesto.
        /// </summary>
        private void FixupImpuestoIVA(Impuesto previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Conf_Contable_UG.Contains(this)) previousValue.Conf_Contable_UG.Remove(this);
            if (ImpuestoIVA != null) { if (!ImpuestoIVA.Conf_Contable_UG.Contains(this)) ImpuestoIVA.Conf_Contable_UG.Add(this); IDImpuestoIVA = ImpuestoIVA.IDImpuesto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoIVA") && ReferenceEquals(ChangeTracker.OriginalValues["ImpuestoIVA"], ImpuestoIVA)) ChangeTracker.OriginalValues.Remove("ImpuestoIVA");
                else ChangeTracker.RecordOriginalValue("ImpuestoIVA", previousValue);
                if (ImpuestoIVA != null && !ImpuestoIVA.ChangeTracker.ChangeTrackingEnabled) ImpuestoIVA.StartTracking();
            }
        }
        /// <summary>
        /// Same steps, with Conf_Contable_UG on UnidadGestion and the key IDUnidadGestion.
        /// </summary>
        private void FixupUnidadGestion(UnidadGestion previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Conf_Contable_UG.Contains(this)) previousValue.Conf_Contable_UG.Remove(this);
            if (UnidadGestion != null) { if (!UnidadGestion.Conf_Contable_UG.Contains(this)) UnidadGestion.Conf_Contable_UG.Add(this); IDUnidadGestion = UnidadGestion.IDUnidadGestion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion") && ReferenceEquals(ChangeTracker.OriginalValues["UnidadGestion"], UnidadGestion)) ChangeTracker.OriginalValues.Remove("UnidadGestion");
                else ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled) UnidadGestion.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No rules are checked; it never throws.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Declares no unique constraints, returning a new empty list on each call.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality comes from the IsEntityEqual extension; GetHashCode below has to agree with it
        /// for hashed collections.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
