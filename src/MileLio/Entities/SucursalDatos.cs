/*
 * Holds the per-branch record that links to one Sucursal and an optional Usuario, and owns a
 * TrackableCollection of SucursalCostoFijo rows. It keeps each reference in step with its scalar
 * key. Reference setters run a Fixup method that copies the key, updates the opposite collection
 * where there is one, and records the previous value in the ObjectChangeTracker. The collection's
 * CollectionChanged event drives FixupCostosFijos, which points added rows at this record and
 * releases removed ones. Scalar setters record original values and mark the entity Modified, a
 * move to Deleted clears the navigations, and fixup is skipped while deserializing.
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
    // Per-branch data (person in charge and fixed costs) of a Sucursal.
    [DataContract(IsReference = true)]
    public partial class SucursalDatos : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDSucursalDatos; } }
        public static string StaticIDPropertyName { get { return "IDSucursalDatos"; } }
        public string IDPropertyName { get { return "IDSucursalDatos"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDSucursalDatos;
        /// <summary>
        /// The key is accepted only while the record is untracked or Added; a tracked record in any
        /// other state throws before the write.
        /// </summary>
        [DataMember] public long IDSucursalDatos { get { return _iDSucursalDatos; } set { if (_iDSucursalDatos != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDSucursalDatos' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDSucursalDatos = value; OnPropertyChanged("IDSucursalDatos"); } } }
        private long _iDSucursal;
        /// <summary>
        /// The old key is recorded first. A loaded Sucursal with a different IDSucursal is cleared,
        /// which removes this record from that Sucursal's Datos through FixupSucursal.
        /// </summary>
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value) Sucursal = null; _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private long? _iDUsuarioEncargado;
        /// <summary>
        /// Null means no person in charge. Example: with a loaded UsuarioEncargado whose IDUsuario
        /// is 3, setting 5 clears the reference. That fixup briefly sets the key to null, and then
        /// this setter writes 5.
        /// </summary>
        [DataMember] public long? IDUsuarioEncargado { get { return _iDUsuarioEncargado; } set { if (_iDUsuarioEncargado != value) { ChangeTracker.RecordOriginalValue("IDUsuarioEncargado", _iDUsuarioEncargado); if (!IsDeserializing && UsuarioEncargado != null && UsuarioEncargado.IDUsuario != value) UsuarioEncargado = null; _iDUsuarioEncargado = value; OnPropertyChanged("IDUsuarioEncargado"); } } }

        private Usuario _usuarioEncargado;
        /// <summary>
        /// Usuario is not given a back-collection here, so fixup only copies the key and records
        /// the old reference.
        /// </summary>
        [DataMember] public Usuario UsuarioEncargado { get { return _usuarioEncargado; } set { if (!ReferenceEquals(_usuarioEncargado, value)) { var previousValue = _usuarioEncargado; _usuarioEncargado = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioEncargado(previousValue); OnNavigationPropertyChanged("UsuarioEncargado"); } } } }
        private TrackableCollection<SucursalCostoFijo> _costosFijos;
        [DataMember] public TrackableCollection<SucursalCostoFijo> CostosFijos
        {
            // The collection is created on first read with FixupCostosFijos subscribed, so rows
            // added to a fresh collection are attached to this record.
            get { if (_costosFijos == null) { _costosFijos = new TrackableCollection<SucursalCostoFijo>(); _costosFijos.CollectionChanged += FixupCostosFijos; } return _costosFijos; }
            // Replacing the collection is refused while tracking is on unless ManualPropertySet is
            // set. The handler moves from the old collection to the new one, and rows already
            // inside the new collection are not fixed up.
            set { if (!ReferenceEquals(_costosFijos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_costosFijos != null) _costosFijos.CollectionChanged -= FixupCostosFijos; _costosFijos = value; if (_costosFijos != null) _costosFijos.CollectionChanged += FixupCostosFijos; OnNavigationPropertyChanged("CostosFijos"); } }
        }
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
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// This runs from HandleObjectStateChanging when the new state is Deleted, and it releases
        /// both references and empties CostosFijos.
        /// </summary>
        protected virtual void ClearNavigationProperties() { UsuarioEncargado = null; CostosFijos.Clear(); Sucursal = null; }
        private void FixupUsuarioEncargado(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // Unlike the other references, clearing UsuarioEncargado also sets IDUsuarioEncargado
            // to null, which the nullable key allows.
            if (UsuarioEncargado != null) { IDUsuarioEncargado = UsuarioEncargado.IDUsuario; }
            else if (!ChangeTracker.ManualPropertySet) IDUsuarioEncargado = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restoring the recorded original reference drops the entry; any other change
                // records the value it replaced.
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioEncargado") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioEncargado"], UsuarioEncargado)) ChangeTracker.OriginalValues.Remove("UsuarioEncargado");
                else ChangeTracker.RecordOriginalValue("UsuarioEncargado", previousValue);
                // An attached Usuario that is not yet tracked starts tracking.
                if (UsuarioEncargado != null && !UsuarioEncargado.ChangeTracker.ChangeTrackingEnabled) UsuarioEncargado.StartTracking();
            }
        }
        private void FixupCostosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added row is pointed at this record, and its own setter removes it from any
            // previous parent. When this record is tracked, the row starts tracking and the
            // addition is logged under CostosFijos.
            if (e.NewItems != null) foreach (SucursalCostoFijo item in e.NewItems) { item.SucursalDatos = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CostosFijos", item); } }
            // A removed row is detached only if it still points here, so a row already moved to
            // another parent keeps that link. The removal is logged only while tracking is on.
            if (e.OldItems != null) foreach (SucursalCostoFijo item in e.OldItems) { if (ReferenceEquals(item.SucursalDatos, this)) item.SucursalDatos = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CostosFijos", item); }
        }
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing) return;
            // This follows the same order as SucursalCostoFijo: the record leaves the old
            // Sucursal's Datos, joins the new one and then copies IDSucursal. The Contains checks
            // stop the re-entry from adding the record twice.
            if (previousValue != null && previousValue.Datos.Contains(this)) previousValue.Datos.Remove(this);
            if (Sucursal != null) { if (!Sucursal.Datos.Contains(this)) Sucursal.Datos.Add(this); IDSucursal = Sucursal.IDSucursal; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference set back to its recorded original stops counting as changed;
                // otherwise the replaced Sucursal is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal") && ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal)) ChangeTracker.OriginalValues.Remove("Sucursal");
                else ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                // A Sucursal that is not yet tracked starts tracking once it is linked here.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled) Sucursal.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// No unique constraints are declared; each call returns a new empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
