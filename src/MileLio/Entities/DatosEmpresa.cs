/*
 * Holds company data with one Contacto reference and two child collections, Direcciones and
 * Proveedores, kept in step with their inverse sides. Scalar setters record old values and mark
 * the entity Modified. The Contacto setter syncs IDContacto and the contacto's DatosEmpresas
 * collection. Collection fixups point each added child back at this entity, and release removed
 * children only if they still point here. Both collections are created lazily with their handler
 * attached, and they can be replaced only while tracking is off or ManualPropertySet is on.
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
    [KnownType(typeof(DatosEmpresaContacto))]
    [KnownType(typeof(DatosEmpresaDireccion))]
    [KnownType(typeof(Proveedor))]
    public partial class DatosEmpresa : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDatosEmpresa; } }
        public static string StaticIDPropertyName { get { return "IDDatosEmpresa"; } }
        public string IDPropertyName { get { return "IDDatosEmpresa"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDDatosEmpresa;
        /// <summary>
        /// The key is frozen after tracking starts, unless the entity is Added; changing it then
        /// throws InvalidOperationException.
        /// </summary>
        [DataMember] public long IDDatosEmpresa { get { return _iDDatosEmpresa; } set { if (_iDDatosEmpresa != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDatosEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDatosEmpresa = value; OnPropertyChanged("IDDatosEmpresa"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDContacto;
        /// <summary>
        /// IDContacto is not nullable, so a mismatching id drops the Contacto reference but the key
        /// itself can never become null.
        /// </summary>
        [DataMember] public long IDContacto { get { return _iDContacto; } set { if (_iDContacto != value) { ChangeTracker.RecordOriginalValue("IDContacto", _iDContacto); if (!IsDeserializing && Contacto != null && Contacto.IDContacto != value) Contacto = null; _iDContacto = value; OnPropertyChanged("IDContacto"); } } }
        private DatosEmpresaContacto _contacto;
        /// <summary>
        /// Compared by reference; when ManualPropertySet is on, only the field changes and
        /// FixupContacto and the notification are skipped.
        /// </summary>
        [DataMember] public DatosEmpresaContacto Contacto { get { return _contacto; } set { if (!ReferenceEquals(_contacto, value)) { var previousValue = _contacto; _contacto = value; if (!ChangeTracker.ManualPropertySet) { FixupContacto(previousValue); OnNavigationPropertyChanged("Contacto"); } } } }
        private TrackableCollection<DatosEmpresaDireccion> _direcciones;
        [DataMember] public TrackableCollection<DatosEmpresaDireccion> Direcciones
        {
            // Lazy creation hooks FixupDirecciones at once, so items added to a fresh collection
            // already get their back-reference.
            get { if (_direcciones == null) { _direcciones = new TrackableCollection<DatosEmpresaDireccion>(); _direcciones.CollectionChanged += FixupDirecciones; } return _direcciones; }
            // Replacing the collection is refused while tracking is on, unless ManualPropertySet
            // is set. Otherwise the handler moves from the old collection to the new one, and the
            // new one's items are not fixed up.
            set { if (!ReferenceEquals(_direcciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_direcciones != null) _direcciones.CollectionChanged -= FixupDirecciones; _direcciones = value; if (_direcciones != null) _direcciones.CollectionChanged += FixupDirecciones; OnNavigationPropertyChanged("Direcciones"); } }
        }
        private TrackableCollection<Proveedor> _proveedores;
        [DataMember] public TrackableCollection<Proveedor> Proveedores
        {
            get { if (_proveedores == null) { _proveedores = new TrackableCollection<Proveedor>(); _proveedores.CollectionChanged += FixupProveedores; } return _proveedores; }
            // Same replace rule as Direcciones, with FixupProveedores moved to the new collection.
            set { if (!ReferenceEquals(_proveedores, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_proveedores != null) _proveedores.CollectionChanged -= FixupProveedores; _proveedores = value; if (_proveedores != null) _proveedores.CollectionChanged += FixupProveedores; OnNavigationPropertyChanged("Proveedores"); } }
        }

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
            // Lazy tracker creation, hooked to HandleObjectStateChanging so that a move to Deleted
            // clears the references.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Turns tracking on after deserialization, so later edits are recorded.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Contacto = null leaves IDContacto as it was, because FixupContacto has no branch for a
        /// null reference. Clear acts through the collections themselves.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Contacto = null; Direcciones.Clear(); Proveedores.Clear(); }
        private void FixupContacto(DatosEmpresaContacto previousValue)
        {
            if (IsDeserializing) return;
            // Removes this company from the previous contacto's DatosEmpresas so that both sides
            // agree.
            if (previousValue != null && previousValue.DatosEmpresas.Contains(this)) previousValue.DatosEmpresas.Remove(this);
            // There is no else branch, so setting Contacto to null leaves IDContacto at its last
            // value.
            if (Contacto != null) { if (!Contacto.DatosEmpresas.Contains(this)) Contacto.DatosEmpresas.Add(this); IDContacto = Contacto.IDContacto; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the first recorded Contacto drops the pending entry; any other
                // change records the previous contacto.
                if (ChangeTracker.OriginalValues.ContainsKey("Contacto") && ReferenceEquals(ChangeTracker.OriginalValues["Contacto"], Contacto)) ChangeTracker.OriginalValues.Remove("Contacto");
                else ChangeTracker.RecordOriginalValue("Contacto", previousValue);
                if (Contacto != null && !Contacto.ChangeTracker.ChangeTrackingEnabled) Contacto.StartTracking();
            }
        }
        private void FixupDirecciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each new address points back here. With tracking on, an untracked address is
            // started, and the addition is recorded under the collection name "Direcciones".
            if (e.NewItems != null) foreach (DatosEmpresaDireccion item in e.NewItems) { item.DatosEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Direcciones", item); } }
            // The back-reference is cleared only if it still points here, so an address already
            // moved to another company keeps its new owner. The removal is still recorded.
            if (e.OldItems != null) foreach (DatosEmpresaDireccion item in e.OldItems) { if (ReferenceEquals(item.DatosEmpresa, this)) item.DatosEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Direcciones", item); }
        }
        private void FixupProveedores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same handling as Direcciones: each added Proveedor gets DatosEmpresa set to this,
            // and is started and recorded when tracking is on.
            if (e.NewItems != null) foreach (Proveedor item in e.NewItems) { item.DatosEmpresa = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Proveedores", item); } }
            // Releases the proveedor only if it still points here, and records the removal under
            // "Proveedores".
            if (e.OldItems != null) foreach (Proveedor item in e.OldItems) { if (ReferenceEquals(item.DatosEmpresa, this)) item.DatosEmpresa = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Proveedores", item); }
        }
        #endregion

        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
