/*
 * Holds one configuration row that is linked to a CategoriaProducto and carries an Orden value. It
 * is a self-tracking DataContract entity that records its own changes. Each scalar setter ignores
 * an equal value; otherwise it records the old value in the ObjectChangeTracker, stores the new
 * one and calls OnPropertyChanged, which marks the entity Modified and notifies listeners.
 * Assigning Categoria_Producto runs FixupCategoria_Producto, which moves this entity between the
 * categories' PLAN_VENTA_DIARIA_CONFIG collections, copies the category key into
 * IDCategoria_Producto and records the old reference. That fixup is skipped while deserializing,
 * and tracking is switched on once deserialization ends.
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
    [KnownType(typeof(CategoriaProducto))]
    public partial class PlanVentaDiariaConfig : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDPlanVentaDiariaConfig; } }
        /// <summary>
        /// Static copy of IDPropertyName, so the key column name can be read from the type without
        /// creating an instance.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDPlanVentaDiariaConfig"; } }
        public string IDPropertyName { get { return "IDPlanVentaDiariaConfig"; } }
        /// <summary>
        /// True reports a key made of the single property named above rather than a composite key.
        /// </summary>
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDPlanVentaDiariaConfig;
        /// <summary>
        /// The key can be assigned freely before tracking starts or while the entity is Added. With
        /// tracking on in any other state, a different value throws. For example, a tracked
        /// Unchanged entity with key 7 cannot be set to 8, while an Added one can, and it stays
        /// Added. No original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDPlanVentaDiariaConfig { get { return _iDPlanVentaDiariaConfig; } set { if (_iDPlanVentaDiariaConfig != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDPlanVentaDiariaConfig' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDPlanVentaDiariaConfig = value; OnPropertyChanged("IDPlanVentaDiariaConfig"); } } }
        private long _iDCategoriaProducto;
        /// <summary>
        /// A plain tracked scalar with no link to Categoria_Producto. The navigation fixup writes
        /// IDCategoria_Producto, not this property.
        /// </summary>
        [DataMember] public long IDCategoriaProducto { get { return _iDCategoriaProducto; } set { if (_iDCategoriaProducto != value) { ChangeTracker.RecordOriginalValue("IDCategoriaProducto", _iDCategoriaProducto); _iDCategoriaProducto = value; OnPropertyChanged("IDCategoriaProducto"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDCategoria_Producto;
        /// <summary>
        /// Outside deserialization, a new key that differs from the attached category's
        /// IDCategoriaProducto first drops the navigation so key and reference cannot disagree. For
        /// example, with category 3 attached, setting 4 nulls Categoria_Producto, whose fixup
        /// removes this entity from category 3's collection. When the fixup itself writes the key,
        /// the IDs already match and the reference is kept.
        /// </summary>
        [DataMember] public long IDCategoria_Producto { get { return _iDCategoria_Producto; } set { if (_iDCategoria_Producto != value) { ChangeTracker.RecordOriginalValue("IDCategoria_Producto", _iDCategoria_Producto); if (!IsDeserializing && Categoria_Producto != null && Categoria_Producto.IDCategoriaProducto != value) Categoria_Producto = null; _iDCategoria_Producto = value; OnPropertyChanged("IDCategoria_Producto"); } } }
        private CategoriaProducto _categoria_Producto;
        /// <summary>
        /// The reference comparison makes reassigning the same instance a no-op. With
        /// ManualPropertySet on, only the field changes: no collection fixup, no key copy and no
        /// notification.
        /// </summary>
        [DataMember] public CategoriaProducto Categoria_Producto { get { return _categoria_Producto; } set { if (!ReferenceEquals(_categoria_Producto, value)) { var previousValue = _categoria_Producto; _categoria_Producto = value; if (!ChangeTracker.ManualPropertySet) { FixupCategoria_Producto(previousValue); OnNavigationPropertyChanged("Categoria_Producto"); } } } }
        /// <summary>
        /// When subscribed to another object's ObjectStateChanging event, a move of that object to
        /// Deleted marks this entity deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        private int _orden;
        [DataMember] public int Orden { get { return _orden; } set { if (_orden != value) { ChangeTracker.RecordOriginalValue("Orden", _orden); _orden = value; OnPropertyChanged("Orden"); } } }
        #region ChangeTracking
        /// <summary>
        /// Explicit interface event backed by the private field, so listeners subscribe through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes notify listeners but leave the state alone; the fixup methods record
        /// them as original values instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and wired to HandleObjectStateChanging, so setters
            // that run before any tracker is assigned still have one.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unhooks the previous tracker before storing the new one, so a discarded tracker can
            // no longer clear this entity's navigations.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Turns tracking on after deserialization, so an entity that has just been received
        /// records every later change.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        protected virtual void ClearNavigationProperties() { Categoria_Producto = null; }
        private void FixupCategoria_Producto(CategoriaProducto previousValue)
        {
            // While deserializing, fields are filled as they arrive, so no collection, key or
            // original value is touched.
            if (IsDeserializing) return;
            // The Contains check makes a repeated fixup harmless when this entity has already left
            // the old category's collection.
            if (previousValue != null && previousValue.PLAN_VENTA_DIARIA_CONFIG.Contains(this)) previousValue.PLAN_VENTA_DIARIA_CONFIG.Remove(this);
            // Joins the new category's collection once, then copies its key through the
            // IDCategoria_Producto setter; since the IDs now match, that setter keeps the
            // reference.
            if (Categoria_Producto != null) { if (!Categoria_Producto.PLAN_VENTA_DIARIA_CONFIG.Contains(this)) Categoria_Producto.PLAN_VENTA_DIARIA_CONFIG.Add(this); IDCategoria_Producto = Categoria_Producto.IDCategoriaProducto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original cancels the pending change
                // instead of recording a new one. For example, A to B records A; then B to A
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Categoria_Producto") && ReferenceEquals(ChangeTracker.OriginalValues["Categoria_Producto"], Categoria_Producto)) ChangeTracker.OriginalValues.Remove("Categoria_Producto");
                else ChangeTracker.RecordOriginalValue("Categoria_Producto", previousValue);
                // A newly attached category that is not yet tracking starts tracking, so its own
                // later changes are recorded too.
                if (Categoria_Producto != null && !Categoria_Producto.ChangeTracker.ChangeTrackingEnabled) Categoria_Producto.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// No validation rules and no unique key constraints are declared for this entity.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// Equality is decided by the IsEntityEqual extension, not by reference.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
