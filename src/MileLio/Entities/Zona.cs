/*
 * Represents a zone record that tracks its own changes: a key IDZona, Nombre, Codigo, creation and
 * modification data, six generic Dato values, a RowVersion, a Borrado flag, and two child
 * collections, Sucursales and VendedoresMayoristas. Each scalar setter hands the old value to
 * ChangeTracker.RecordOriginalValue and then calls OnPropertyChanged, which sets the tracker state
 * to Modified unless it is Added or Deleted. Edits to either child collection run a fixup handler
 * that sets or clears each item's Zona back-reference and records the addition or removal.
 * Deserialization suspends that fixup and turns tracking on at the end, and Validate trims and
 * requires Nombre and Codigo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the DataContract serializer preserve object identity. A Zona shared
    /// by many Sucursal and VendedorMayorista items is therefore written once, and the cycles
    /// formed by their Zona back-references can be serialized. The KnownType attributes let those
    /// child types appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(VendedorMayorista))]
    public class Zona:
MileLio.Commons.Interfaces.ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity
    {

        #region Primitive Properties
    
        /// <summary>
        /// ID reads the same field as IDZona, so code using ID (including GetHashCode below) sees
        /// the key without a separate store.
        /// </summary>
        [DataMember]
        public long ID
        {
            get
            {
                return _iDZona;
            }
        }
        /// <summary>
        /// These report, both statically and per instance, that the key is the single property
        /// named IDZona.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDZona"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDZona"; } }
    
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true;} }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        private long _iDZona;
        [DataMember]
        public long IDZona
        {
            get
            {
                return _iDZona;
            }
            set
            {
                
                // The key may change only while tracking is disabled or while the entity is in the
                // Added state. For example, once tracking has started on a loaded Zona with IDZona
                // 5, assigning 6 throws, while assigning 5 again does nothing because of the
                // inequality check. Unlike the other setters, this one records no original value.
                if (_iDZona != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDZona' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDZona = value;
                    OnPropertyChanged("IDZona");
                }
            }
        }
        private string _nombre;
        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                if (_nombre != value)
                {
                    // The old value is recorded before the assignment, so the tracker keeps the
                    // value as it was before the change. Every scalar setter below follows the
                    // same order. A call with an equal value records nothing and raises nothing.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _codigo;
        [DataMember]
        public string Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private long _usrCreacion;
        [DataMember]
        public long UsrCreacion
        {
            get
            {
                return _usrCreacion;
            }
            set
            {
                if (_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private DateTime _fechaCreacion;
        [DataMember]
        public DateTime FechaCreacion
        {
            get
            {
                return _fechaCreacion;
            }
            set
            {
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private long? _usrModificacion;
        [DataMember]
        public long? UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                // For nullable properties the != comparison is lifted. Null against null counts as
                // equal and skips recording, while null against a value counts as a change.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private DateTime? _fechaModificacion;
        [DataMember]
        public DateTime? FechaModificacion
        {
            get
            {
                return _fechaModificacion;
            }
            set
            {
                if (_fechaModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private double? _dato1;
        [DataMember]
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private double? _dato2;
        [DataMember]
        public double? Dato2
        {
            get
            {
                return _dato2;
            }
            set
            {
                if (_dato2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }
        private double? _dato3;
        [DataMember]
        public double? Dato3
        {
            get
            {
                return _dato3;
            }
            set
            {
                if (_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        private string _dato4;
        [DataMember]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
            set
            {
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato5;
        [DataMember]
        public string Dato5
        {
            get
            {
                return _dato5;
            }
            set
            {
                if (_dato5 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato5", _dato5);
                    _dato5 = value;
                    OnPropertyChanged("Dato5");
                }
            }
        }
        private string _dato6;
        [DataMember]
        public string Dato6
        {
            get
            {
                return _dato6;
            }
            set
            {
                if (_dato6 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato6", _dato6);
                    _dato6 = value;
                    OnPropertyChanged("Dato6");
                }
            }
        }
        private byte[] _rowVersion;
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // For the byte array, != compares references, not contents. Assigning a new array
                // with identical bytes still records the old array and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private bool _borrado;
        [DataMember]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
            set
            {
                if (_borrado != value)
                {
                    ChangeTracker.RecordOriginalValue("Borrado", _borrado);
                    _borrado = value;
                    OnPropertyChanged("Borrado");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private TrackableCollection<Sucursal> _sucursales;
        [DataMember]
        public TrackableCollection<Sucursal> Sucursales
        {
            get
            {
                // The collection is created on first read and hooked to FixupSucursales
                // immediately, so items added before anything else has touched Sucursales are
                // still fixed up.
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<Sucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                if (!ReferenceEquals(_sucursales, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set. Swapping the instance would not go through the
                    // per-item recording that FixupSucursales performs on collection events.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old instance to the new one, so later edits of
                    // the old list no longer affect this Zona. Items already in the new collection
                    // raise no event and are not fixed up, so their Zona is left as it was.
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    // With ManualPropertySet the replacement raises nothing. Otherwise only
                    // PropertyChanged is raised, and the tracker state is left alone, because
                    // OnNavigationPropertyChanged does not touch it.
                    if(!ChangeTracker.ManualPropertySet)
                         OnNavigationPropertyChanged("Sucursales");
                }
            }
        }
        /// <summary>
        /// VendedoresMayoristas follows the same rules as Sucursales for lazy creation and
        /// replacement, with FixupVendedoresMayoristas as its handler.
        /// </summary>
        private TrackableCollection<VendedorMayorista> _vendedoresMayoristas;
        [DataMember]
        public TrackableCollection<VendedorMayorista> VendedoresMayoristas
        {
            get
            {
                if (_vendedoresMayoristas == null)
                {
                    _vendedoresMayoristas = new TrackableCollection<VendedorMayorista>();
                    _vendedoresMayoristas.CollectionChanged += FixupVendedoresMayoristas;
                }
                return _vendedoresMayoristas;
            }
            set
            {
                if (!ReferenceEquals(_vendedoresMayoristas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_vendedoresMayoristas != null)
                    {
                        _vendedoresMayoristas.CollectionChanged -= FixupVendedoresMayoristas;
                    }
                    _vendedoresMayoristas = value;
                    if (_vendedoresMayoristas != null)
                    {
                        _vendedoresMayoristas.CollectionChanged += FixupVendedoresMayoristas;
                    }
                    if(!ChangeTracker.ManualPropertySet)
                         OnNavigationPropertyChanged("VendedoresMayoristas");
                }
            }
        }


        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// The event is implemented explicitly over a private delegate, so subscribers must attach
        /// through the INotifyPropertyChanged interface. Both OnPropertyChanged and
        /// OnNavigationPropertyChanged raise it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar change moves any state other than Added or Deleted to Modified, whether or
            // not ChangeTrackingEnabled is set. A later edit therefore never overwrites an Added
            // or Deleted state.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily, so the first setter call or fixup creates it.
            // HandleObjectStateChanging is attached whenever a tracker is created or assigned.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // When another tracker is assigned, for example by the serializer through this
                // DataMember, the handler moves with it. State changes of the old tracker then no
                // longer clear this Zona's collections.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
        
    
        /// <summary>
        /// Handle the ObjectStateChanging event on the ChangeTracker class.
        /// We're using this event to track changes to the State property so we can clear out the navigation properties when the object is deleted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion
    
        #region Association Fixup
        /// <summary>
        /// Marks this object as deleted when the observed object is deleted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        #endregion
	
        #region Deserialization fixup logic
    
        /// <summary>
        /// This bool is used in the overridden deserialization hook method to mark that we are deserializing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// This method is called when this object is deserialized. It sets the IsDeserializing bool.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is true, both fixup handlers return at once. Collections filled by
            // the serializer therefore neither reassign Zona nor record additions.
            IsDeserializing = true;
        }
        /// <summary>
        /// This method is called after the deserialization has happened, and is used to clean up and set flags back to their normal values.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is switched on after every deserialization. From then on, a key change
            // outside the Added state throws, and so does a whole-collection replacement without
            // ManualPropertySet.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region ClearNavigationProperties

        /// <summary>
        /// Clear all collection navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Both getters create a collection if none exists, so this also works on a Zona whose
            // collections were never read.
            this.Sucursales.Clear();
            this.VendedoresMayoristas.Clear();
        }
    
    #endregion
    
        #region Collection Fixup
    
        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // One event can carry both lists, as when an item is replaced. The new Sucursal gets
            // Zona = this and, with tracking on, is recorded as added. The old one is handled in
            // the block below.
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    item.Zona = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An item added while this Zona is tracked begins tracking itself before
                        // its addition is recorded here.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }	
            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another Zona keeps its new parent. With tracking on, the
                    // removal is recorded in either case.
                    if(ReferenceEquals(item.Zona, this))
                    {
                        item.Zona = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same steps as FixupSucursales, for VendedorMayorista items and under the
        /// name VendedoresMayoristas.
        /// </summary>
        private void FixupVendedoresMayoristas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (VendedorMayorista item in e.NewItems)
                {
                    item.Zona = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("VendedoresMayoristas", item);
                    }
                }
            }	
            if (e.OldItems != null)
            {
                foreach (VendedorMayorista item in e.OldItems)
                {
                    if(ReferenceEquals(item.Zona, this))
                    {
                        item.Zona = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("VendedoresMayoristas", item);
                    }
                }
            }
        }

        #endregion
    
        #endregion

        public void Validate()
        {
            // The results of StringUtils.TrimOrEmpty are written back through the setters. A
            // changed value is recorded and marks the entity Modified, while an equal result
            // triggers nothing. Codigo is cleaned even when the Nombre check below then throws.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            Codigo = StringUtils.TrimOrEmpty(Codigo);
            // Nombre is checked before Codigo, so when both are empty the exception names Nombre.
            if (string.IsNullOrEmpty(Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre"); 
            }
            if (string.IsNullOrEmpty(Codigo))
            {
                throw new InvalidPropertyValueException(this, "Codigo");
            }

        }
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> listResult = new List<UniqueConstraint>();
            // Two constraints are returned, each over a single property, Codigo and then Nombre,
            // rather than one constraint over the pair. A new list is built on every call.
            listResult.Add(new UniqueConstraint<Zona>(null, x => x.Codigo));
            listResult.Add(new UniqueConstraint<Zona>(null, x => x.Nombre));
            return listResult;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual, while GetHashCode below is based on ID.
            return this.IsEntityEqual(o);
        }

        public override int GetHashCode()
        {
            // A positive ID is used as the hash; for example, ID 42 gives 42. The cast wraps
            // values above int.MaxValue in the default unchecked context. With an ID of 0 or less,
            // the reference-based hash is used, so a Zona's hash differs before and after it
            // receives a positive key.
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Null parts concatenate as empty text. For example, Codigo "N1" and Nombre "Norte"
            // give "N1 - Norte", and a Zona with neither gives " - ".
            return Codigo + " - " + Nombre;
        }
    }
}
