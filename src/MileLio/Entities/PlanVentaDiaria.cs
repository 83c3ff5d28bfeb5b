/*
 * Defines a tracked daily sales plan row: nine nullable category value slots, a date, a branch ID,
 * two nullable decimal amounts and audit fields. Scalar setters skip equal values, record the old
 * value with the ObjectChangeTracker, store, and call OnPropertyChanged, which moves an Unchanged
 * row to Modified. There are no navigation collections, so no fixup runs, and clearing navigations
 * on delete does nothing. Two reflection helpers read and write a category slot by its number.
 * They go through the same tracked setters after CheckOrden has limited the number to 1 through 9.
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
    public partial class PlanVentaDiaria : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDPlanVentaDiaria; } }
        /// <summary>
        /// Static and instance members agree: one key property, IDPlanVentaDiaria, which ID also
        /// exposes.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDPlanVentaDiaria"; } }
        public string IDPropertyName { get { return "IDPlanVentaDiaria"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDPlanVentaDiaria;
        /// <summary>
        /// A tracked row can change its key only while Added. A loaded Unchanged row moving
        /// IDPlanVentaDiaria from 20 to 21 throws InvalidOperationException. Reassigning 20 returns
        /// before the check.
        /// </summary>
        [DataMember] public long IDPlanVentaDiaria { get { return _iDPlanVentaDiaria; } set { if (_iDPlanVentaDiaria != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDPlanVentaDiaria' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDPlanVentaDiaria = value; OnPropertyChanged("IDPlanVentaDiaria"); } } }
        private long? _iDValorCategoria1;
        /// <summary>
        /// The nine slots share one pattern and a name of IDValorCategoria followed by 1 to 9. The
        /// reflection helpers build these names, so renaming a slot breaks them at run time.
        /// </summary>
        [DataMember] public long? IDValorCategoria1 { get { return _iDValorCategoria1; } set { if (_iDValorCategoria1 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria1", _iDValorCategoria1); _iDValorCategoria1 = value; OnPropertyChanged("IDValorCategoria1"); } } }
        private long? _iDValorCategoria2;
        [DataMember] public long? IDValorCategoria2 { get { return _iDValorCategoria2; } set { if (_iDValorCategoria2 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria2", _iDValorCategoria2); _iDValorCategoria2 = value; OnPropertyChanged("IDValorCategoria2"); } } }
        private long? _iDValorCategoria3;
        [DataMember] public long? IDValorCategoria3 { get { return _iDValorCategoria3; } set { if (_iDValorCategoria3 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria3", _iDValorCategoria3); _iDValorCategoria3 = value; OnPropertyChanged("IDValorCategoria3"); } } }
        private long? _iDValorCategoria4;
        [DataMember] public long? IDValorCategoria4 { get { return _iDValorCategoria4; } set { if (_iDValorCategoria4 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria4", _iDValorCategoria4); _iDValorCategoria4 = value; OnPropertyChanged("IDValorCategoria4"); } } }
        private long? _iDValorCategoria5;
        [DataMember] public long? IDValorCategoria5 { get { return _iDValorCategoria5; } set { if (_iDValorCategoria5 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria5", _iDValorCategoria5); _iDValorCategoria5 = value; OnPropertyChanged("IDValorCategoria5"); } } }
        private long? _iDValorCategoria6;
        [DataMember] public long? IDValorCategoria6 { get { return _iDValorCategoria6; } set { if (_iDValorCategoria6 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria6", _iDValorCategoria6); _iDValorCategoria6 = value; OnPropertyChanged("IDValorCategoria6"); } } }
        private long? _iDValorCategoria7;
        [DataMember] public long? IDValorCategoria7 { get { return _iDValorCategoria7; } set { if (_iDValorCategoria7 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria7", _iDValorCategoria7); _iDValorCategoria7 = value; OnPropertyChanged("IDValorCategoria7"); } } }
        private long? _iDValorCategoria8;
        [DataMember] public long? IDValorCategoria8 { get { return _iDValorCategoria8; } set { if (_iDValorCategoria8 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria8", _iDValorCategoria8); _iDValorCategoria8 = value; OnPropertyChanged("IDValorCategoria8"); } } }
        private long? _iDValorCategoria9;
        [DataMember] public long? IDValorCategoria9 { get { return _iDValorCategoria9; } set { if (_iDValorCategoria9 != value) { ChangeTracker.RecordOriginalValue("IDValorCategoria9", _iDValorCategoria9); _iDValorCategoria9 = value; OnPropertyChanged("IDValorCategoria9"); } } }
        private DateTime _fECHA;
        /// <summary>
        /// Any change to FECHA is recorded, including a change to the time of day only, since
        /// DateTime compares the full value.
        /// </summary>
        [DataMember] public DateTime FECHA { get { return _fECHA; } set { if (_fECHA != value) { ChangeTracker.RecordOriginalValue("FECHA", _fECHA); _fECHA = value; OnPropertyChanged("FECHA"); } } }
        private decimal? _gANANCIA;
        /// <summary>
        /// Nullable decimal comparison is by value, so 5.0 replacing 5.00 counts as equal and
        /// records nothing. Null replacing a number counts as a change.
        /// </summary>
        [DataMember] public decimal? GANANCIA { get { return _gANANCIA; } set { if (_gANANCIA != value) { ChangeTracker.RecordOriginalValue("GANANCIA", _gANANCIA); _gANANCIA = value; OnPropertyChanged("GANANCIA"); } } }
        private long _iDSucursal;
        /// <summary>
        /// This field is not nullable, so an unset row carries 0 here.
        /// </summary>
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private decimal? _ventaIVAInc;
        [DataMember] public decimal? VentaIVAInc { get { return _ventaIVAInc; } set { if (_ventaIVAInc != value) { ChangeTracker.RecordOriginalValue("VentaIVAInc", _ventaIVAInc); _ventaIVAInc = value; OnPropertyChanged("VentaIVAInc"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }

        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are preserved, so editing a new row keeps it an insert and editing
            // a deleted row keeps it deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Hooking only the current tracker means a replaced tracker no longer reaches
            // HandleObjectStateChanging for this row.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// This is set and cleared by the two callbacks below. No code in this class reads it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is enabled after deserialization, so edits made later are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The row has no navigation properties, so a move to Deleted leaves nothing to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // The value of category slot orden (1 to 9).
        public long? GetIDValorCategoriaPorOrden(int orden)
        {
            // CheckOrden runs before the lookup, so an out-of-range number throws before any
            // reflection. For orden 3 the name becomes IDValorCategoria3 and that slot's value is
            // returned. A boxed null comes back as null.
            return (long?)typeof(PlanVentaDiaria).GetProperty("IDValorCategoria" + CheckOrden(orden)).GetValue(this, null);
        }
        public void SetIDValorCategoriaPorOrden(int orden, long? idValorCategoria)
        {
            // Writing goes through the slot's own setter. For example,
            // SetIDValorCategoriaPorOrden(2, 40) with a different current value records the old
            // one and marks the row Modified, exactly as a direct assignment would.
            typeof(PlanVentaDiaria).GetProperty("IDValorCategoria" + CheckOrden(orden)).SetValue(this, idValorCategoria, null);
        }
        private static int CheckOrden(int orden)
        {
            // Accepts only 1 to 9. An input of 0 or 10 throws ArgumentOutOfRangeException with
            // parameter name orden and the bad value attached.
            if (orden < 1 || orden > 9) throw new ArgumentOutOfRangeException("orden", orden, "1 a 9");
            return orden;
        }
    }
}
