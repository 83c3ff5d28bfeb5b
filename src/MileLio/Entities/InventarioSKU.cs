/*
 * Self-tracking entity for one counted line of an Inventario. It holds counted and expected
 * quantities, a sector breakdown string, audit fields and two links: a parent Inventario and an
 * optional SKUEmpresa. Each link is kept twice, as a navigation reference and as a foreign key,
 * and the setters keep the pair consistent. Assigning a navigation runs its Fixup method, which
 * copies the key and, for Inventario, updates the parent's SKUs collection. Assigning a key that
 * disagrees with the loaded navigation drops that navigation. ManualPropertySet turns this fixup
 * off, and IsDeserializing suppresses it while the serializer fills fields.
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
    [KnownType(typeof(Inventario))]
    [KnownType(typeof(SKUEmpresa))]
    public partial class InventarioSKU : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDInventarioSKU; } }
        public static string StaticIDPropertyName { get { return "IDInventarioSKU"; } }
        public string IDPropertyName { get { return "IDInventarioSKU"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDInventarioSKU;
        /// <summary>
        /// Key changes are allowed only before tracking starts or while Added, and no original
        /// value is recorded for the key.
        /// </summary>
        [DataMember] public long IDInventarioSKU { get { return _iDInventarioSKU; } set { if (_iDInventarioSKU != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDInventarioSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDInventarioSKU = value; OnPropertyChanged("IDInventarioSKU"); } } }
        private double _cantidadContada;
        [DataMember] public double CantidadContada { get { return _cantidadContada; } set { if (_cantidadContada != value) { ChangeTracker.RecordOriginalValue("CantidadContada", _cantidadContada); _cantidadContada = value; OnPropertyChanged("CantidadContada"); } } }
        private double _cantidadTeorica;
        /// <summary>
        /// Quantities are doubles compared with !=, so any difference in value, however small,
        /// counts as a change and marks the entity Modified.
        /// </summary>
        [DataMember] public double CantidadTeorica { get { return _cantidadTeorica; } set { if (_cantidadTeorica != value) { ChangeTracker.RecordOriginalValue("CantidadTeorica", _cantidadTeorica); _cantidadTeorica = value; OnPropertyChanged("CantidadTeorica"); } } }
        private string _cantidadesSectores;
        [DataMember] public string CantidadesSectores { get { return _cantidadesSectores; } set { if (_cantidadesSectores != value) { ChangeTracker.RecordOriginalValue("CantidadesSectores", _cantidadesSectores); _cantidadesSectores = value; OnPropertyChanged("CantidadesSectores"); } } }
        private long _iDSKUempresa;
        /// <summary>
        /// IDSKUempresa is a separate plain long. No fixup reads or writes it, so it does not
        /// follow the SKUEmpresa navigation, which is tied to IDSKUEmpresa below.
        /// </summary>
        [DataMember] public long IDSKUempresa { get { return _iDSKUempresa; } set { if (_iDSKUempresa != value) { ChangeTracker.RecordOriginalValue("IDSKUempresa", _iDSKUempresa); _iDSKUempresa = value; OnPropertyChanged("IDSKUempresa"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long _iDInventario;
        /// <summary>
        /// Example: Inventario is loaded with IDInventario 7, and IDInventario is set to 9.
        /// Inventario is first set to null, whose fixup removes this row from that Inventario's
        /// SKUs, and only then is 9 stored. Setting a key that matches keeps the navigation.
        /// </summary>
        [DataMember] public long IDInventario { get { return _iDInventario; } set { if (_iDInventario != value) { ChangeTracker.RecordOriginalValue("IDInventario", _iDInventario); if (!IsDeserializing && Inventario != null && Inventario.IDInventario != value) Inventario = null; _iDInventario = value; OnPropertyChanged("IDInventario"); } } }
        private long? _iDSKUEmpresa;
        /// <summary>
        /// Example: the key goes from 3 to 4 while a loaded SKUEmpresa has key 3. Nulling the
        /// navigation runs FixupSKUEmpresa, which itself sets IDSKUEmpresa to null through this
        /// setter. Afterwards this setter stores 4, so two IDSKUEmpresa notifications are raised.
        /// </summary>
        [DataMember] public long? IDSKUEmpresa { get { return _iDSKUEmpresa; } set { if (_iDSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa); if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value) SKUEmpresa = null; _iDSKUEmpresa = value; OnPropertyChanged("IDSKUEmpresa"); } } }
        private Inventario _inventario;
        /// <summary>
        /// Only references are compared, so assigning an equal but distinct Inventario object still
        /// counts as a change. With ManualPropertySet on, the field is stored without fixup or
        /// notification.
        /// </summary>
        [DataMember] public Inventario Inventario { get { return _inventario; } set { if (!ReferenceEquals(_inventario, value)) { var previousValue = _inventario; _inventario = value; if (!ChangeTracker.ManualPropertySet) { FixupInventario(previousValue); OnNavigationPropertyChanged("Inventario"); } } } }
        private SKUEmpresa _sKUEmpresa;
        [DataMember] public SKUEmpresa SKUEmpresa { get { return _sKUEmpresa; } set { if (!ReferenceEquals(_sKUEmpresa, value)) { var previousValue = _sKUEmpresa; _sKUEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupSKUEmpresa(previousValue); OnNavigationPropertyChanged("SKUEmpresa"); } } } }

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
        /// Nulling both links through their setters on deletion removes this row from its
        /// Inventario's SKUs. Unless ManualPropertySet is on, it also resets IDSKUEmpresa to null.
        /// IDInventario keeps its last value.
        /// </summary>
        protected virtual void ClearNavigationProperties() { Inventario = null; SKUEmpresa = null; }
        private void FixupInventario(Inventario previousValue)
        {
            // During deserialization, fixup is skipped entirely, leaving collections and keys
            // exactly as loaded.
            if (IsDeserializing) return;
            // The Contains checks turn the remove and add into no-ops when the collection already
            // reflects the move.
            if (previousValue != null && previousValue.SKUs.Contains(this)) previousValue.SKUs.Remove(this);
            // The key is copied through the IDInventario setter, which finds the navigation
            // already matching and so keeps it. A null Inventario leaves IDInventario unchanged.
            if (Inventario != null) { if (!Inventario.SKUs.Contains(this)) Inventario.SKUs.Add(this); IDInventario = Inventario.IDInventario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the link is back where it
                // began and the entry is dropped. For example, A to B records A, then B back to A
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Inventario") && ReferenceEquals(ChangeTracker.OriginalValues["Inventario"], Inventario)) ChangeTracker.OriginalValues.Remove("Inventario");
                else ChangeTracker.RecordOriginalValue("Inventario", previousValue);
                // The new parent is brought under tracking so its own changes are recorded as
                // well.
                if (Inventario != null && !Inventario.ChangeTracker.ChangeTrackingEnabled) Inventario.StartTracking();
            }
        }
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing) return;
            // No collection on SKUEmpresa is touched here. Only the nullable key is synced: it is
            // copied when a SKUEmpresa is set and nulled when cleared.
            if (SKUEmpresa != null) { IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa; }
            else if (!ChangeTracker.ManualPropertySet) IDSKUEmpresa = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["SKUEmpresa"], SKUEmpresa)) ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                else ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled) SKUEmpresa.StartTracking();
            }
        }
        #endregion

        public void Validate() { }
        /// <summary>
        /// An empty list, not null, reports no unique constraints.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
