/*
 * Holds one row of per-document sales totals as an entity that can be tracked for changes and
 * serialized as a data contract. Every scalar setter follows the same path. It returns early on an
 * equal value, passes the old value to ChangeTracker.RecordOriginalValue, assigns the field, and
 * then calls OnPropertyChanged, which marks the entity Modified and notifies subscribers. The
 * tracker is created on first access and always carries this entity's ObjectStateChanging handler.
 * Deserialization ends with tracking switched on. The key ID_Documento is guarded, there are no
 * navigations, and validation and unique-key lists are empty.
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
    /// <summary>Row of the VW_VENTAS_POR_DOCUMENTO view: the sales totals of one document, in its currency and in local currency (ML).</summary>
    [DataContract(IsReference = true)]
    public partial class VW_VENTAS_POR_DOCUMENTO : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iD_Documento; } }
        public static string StaticIDPropertyName { get { return "ID_Documento"; } }
        /// <summary>
        /// The instance members give the same answers as the static ones, so code holding only an
        /// ISTEntity reference can read the key name and arity.
        /// </summary>
        public string IDPropertyName { get { return "ID_Documento"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iD_Documento;
        /// <summary>
        /// The key setter records no original value. It throws once tracking is on, unless the
        /// state is Added. Example: with tracking on and state Unchanged, changing 5 to 6 throws,
        /// while assigning 5 again returns before the check. Set the key before tracking starts, or
        /// while the entity is Added.
        /// </summary>
        [DataMember] public long ID_Documento { get { return _iD_Documento; } set { if (_iD_Documento != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'ID_Documento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iD_Documento = value; OnPropertyChanged("ID_Documento"); } } }
        private DateTime _fecha_Documento;
        /// <summary>
        /// Because of the equality guard, reassigning the current date neither records an original
        /// value nor moves the entity to Modified.
        /// </summary>
        [DataMember] public DateTime Fecha_Documento { get { return _fecha_Documento; } set { if (_fecha_Documento != value) { ChangeTracker.RecordOriginalValue("Fecha_Documento", _fecha_Documento); _fecha_Documento = value; OnPropertyChanged("Fecha_Documento"); } } }
        private long _id_Empresa;
        [DataMember] public long id_Empresa { get { return _id_Empresa; } set { if (_id_Empresa != value) { ChangeTracker.RecordOriginalValue("id_Empresa", _id_Empresa); _id_Empresa = value; OnPropertyChanged("id_Empresa"); } } }
        private long _id_sucursal;
        [DataMember] public long id_sucursal { get { return _id_sucursal; } set { if (_id_sucursal != value) { ChangeTracker.RecordOriginalValue("id_sucursal", _id_sucursal); _id_sucursal = value; OnPropertyChanged("id_sucursal"); } } }
        private string _sucursal;
        [DataMember] public string Sucursal { get { return _sucursal; } set { if (_sucursal != value) { ChangeTracker.RecordOriginalValue("Sucursal", _sucursal); _sucursal = value; OnPropertyChanged("Sucursal"); } } }
        private string _sucursal_Codigo;
        [DataMember] public string Sucursal_Codigo { get { return _sucursal_Codigo; } set { if (_sucursal_Codigo != value) { ChangeTracker.RecordOriginalValue("Sucursal_Codigo", _sucursal_Codigo); _sucursal_Codigo = value; OnPropertyChanged("Sucursal_Codigo"); } } }
        private long _iD_Moneda;
        [DataMember] public long ID_Moneda { get { return _iD_Moneda; } set { if (_iD_Moneda != value) { ChangeTracker.RecordOriginalValue("ID_Moneda", _iD_Moneda); _iD_Moneda = value; OnPropertyChanged("ID_Moneda"); } } }
        private string _moneda;
        [DataMember] public string Moneda { get { return _moneda; } set { if (_moneda != value) { ChangeTracker.RecordOriginalValue("Moneda", _moneda); _moneda = value; OnPropertyChanged("Moneda"); } } }
        private string _moneda_Nombre;
        [DataMember] public string Moneda_Nombre { get { return _moneda_Nombre; } set { if (_moneda_Nombre != value) { ChangeTracker.RecordOriginalValue("Moneda_Nombre", _moneda_Nombre); _moneda_Nombre = value; OnPropertyChanged("Moneda_Nombre"); } } }
        private long _iD_Empleado_Vendedor;
        [DataMember] public long ID_Empleado_Vendedor { get { return _iD_Empleado_Vendedor; } set { if (_iD_Empleado_Vendedor != value) { ChangeTracker.RecordOriginalValue("ID_Empleado_Vendedor", _iD_Empleado_Vendedor); _iD_Empleado_Vendedor = value; OnPropertyChanged("ID_Empleado_Vendedor"); } } }
        /// <summary>
        /// The comparison is C#'s lifted != on decimal?, so null and null count as equal. A change
        /// from null to 0 does count, and it is recorded and marks the entity Modified.
        /// </summary>
        private decimal? _total_Final_Iva_Incl;
        [DataMember] public decimal? Total_Final_Iva_Incl { get { return _total_Final_Iva_Incl; } set { if (_total_Final_Iva_Incl != value) { ChangeTracker.RecordOriginalValue("Total_Final_Iva_Incl", _total_Final_Iva_Incl); _total_Final_Iva_Incl = value; OnPropertyChanged("Total_Final_Iva_Incl"); } } }
        private decimal? _total_Sin_IVA;
        [DataMember] public decimal? Total_Sin_IVA { get { return _total_Sin_IVA; } set { if (_total_Sin_IVA != value) { ChangeTracker.RecordOriginalValue("Total_Sin_IVA", _total_Sin_IVA); _total_Sin_IVA = value; OnPropertyChanged("Total_Sin_IVA"); } } }
        private decimal? _total_Final_Iva_Incl_ML;
        [DataMember] public decimal? Total_Final_Iva_Incl_ML { get { return _total_Final_Iva_Incl_ML; } set { if (_total_Final_Iva_Incl_ML != value) { ChangeTracker.RecordOriginalValue("Total_Final_Iva_Incl_ML", _total_Final_Iva_Incl_ML); _total_Final_Iva_Incl_ML = value; OnPropertyChanged("Total_Final_Iva_Incl_ML"); } } }
        private decimal? _total_Sin_IVA_ML;
        [DataMember] public decimal? Total_Sin_IVA_ML { get { return _total_Sin_IVA_ML; } set { if (_total_Sin_IVA_ML != value) { ChangeTracker.RecordOriginalValue("Total_Sin_IVA_ML", _total_Sin_IVA_ML); _total_Sin_IVA_ML = value; OnPropertyChanged("Total_Sin_IVA_ML"); } } }
        private double? _unidades;
        [DataMember] public double? Unidades { get { return _unidades; } set { if (_unidades != value) { ChangeTracker.RecordOriginalValue("Unidades", _unidades); _unidades = value; OnPropertyChanged("Unidades"); } } }

        #region ChangeTracking
        /// <summary>
        /// The event is implemented explicitly and forwards to the private handler. Subscribers
        /// therefore reach it only through an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // The event is raised after the state update, so a handler that reads
            // ChangeTracker.State already sees Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify and leave the state untouched. This entity has no
        /// navigations to report.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily, and any getter call creates it, even one made from
            // inside a setter. The handler is attached at that moment, so it is attached exactly
            // once.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The handler is unhooked from the old tracker before the new one is hooked. Otherwise
            // a discarded tracker could still clear this entity's navigations. Assigning null is
            // allowed, and the next get then builds a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// The serializer callbacks below turn this on and off. It is true only while the
        /// DataContractSerializer is filling the object.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Tracking is switched on after deserialization. From then on, changing ID_Documento
        /// throws unless the state is Added.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The class has no navigation properties, so a move to Deleted has nothing to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        /// <summary>
        /// No field rules are checked, so Validate never rejects a row.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// Each call returns a new, empty list, so no unique constraint is checked for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
