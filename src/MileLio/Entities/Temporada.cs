/*
 * Represents a season record as a self-tracking entity. It holds scalar fields, a key and four
 * child collections: price lists, products, SKUs and orders. Each scalar setter ignores unchanged
 * values, records the previous value with the ObjectChangeTracker, then marks the entity Modified
 * and raises PropertyChanged. The child collections are created lazily and wired to fixup
 * handlers, which keep each child's Temporada back-reference in step and record additions and
 * removals with the tracker. A Deleted state change clears the children, and the fixup handlers
 * stay idle while the serializer fills the object; tracking is switched on once deserialization
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the DataContractSerializer write shared objects as references, so
    /// the cycle between this entity and its children's Temporada back-references serializes
    /// without endless nesting.
    /// </summary>
    [DataContract(IsReference = true)]
    // Do not change these 'KnownType'.
    [KnownType(typeof (ListaPrecio))]
    [KnownType(typeof (Producto))]
    [KnownType(typeof (SKU))]
    [KnownType(typeof (Pedido))]
    public class Temporada : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing field for both the read-only ID and the key property IDTemporada; GetHashCode
        /// reads it through ID.
        /// </summary>
        private long _iDTemporada;
        private string _nombre;
        private string _codigo;
        private long _usrCreacion;
        private System.DateTime _fechaCreacion;
        private long? _usrModificacion;
        private System.DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        /// <summary>
        /// Concurrency token; its setter compares array references, not contents.
        /// </summary>
        private byte[] _rowVersion;
        private bool _activo;
        /// <summary>
        /// The four collection fields stay null until their getter or setter first runs; the getter
        /// guarantees callers never see null.
        /// </summary>
        private TrackableCollection<ListaPrecio> _listasPrecios;
        private TrackableCollection<Producto> _productos;
        private TrackableCollection<SKU> _sKUs;
        private TrackableCollection<Pedido> _pedido;

        /// <summary>
        /// Read-only alias of IDTemporada with no setter, so generic code can read the key without
        /// going through the change-tracking checks.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTemporada; }
        }

        /// <summary>
        /// Both name properties return the literal key property name, and it must match the
        /// IDTemporada property if that is renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTemporada"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTemporada"; }
        }

        /// <summary>
        /// The key is a single column, so the static and instance flags both return true.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }

        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        [DataMember]
        public long IDTemporada
        {
            get { return _iDTemporada; }
            // Key setter: when the value differs, a change is allowed only while tracking is off
            // or the entity is still Added; for example, a tracked Unchanged entity with key 5 set
            // to 6 throws InvalidOperationException.
            set
            {
                if (_iDTemporada != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "IDTemporada" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // The key change is not passed to RecordOriginalValue, unlike the other scalar
                    // properties.
                    _iDTemporada = value;
                    OnPropertyChanged("IDTemporada");
                }
            }
        }

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Strings compare by value, so assigning an equal string records nothing and does
                // not raise PropertyChanged or mark the entity Modified.
                if (_nombre != value)
                {
                    // The original value must be recorded before the field is overwritten so the
                    // tracker keeps the value the entity had before the edit; OnPropertyChanged
                    // then updates the state.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }

        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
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

        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                // Same record-then-assign-then-notify sequence as Nombre, applied to the creating
                // user's id.
                if (_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }

        [DataMember]
        public System.DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
            set
            {
                // DateTime equality compares ticks, so reassigning the same instant is a no-op.
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }

        [DataMember]
        public long? UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // Lifted nullable comparison: null and 0 count as different, so going from null to
                // 0 records an original value and marks the entity Modified.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

        [DataMember]
        public System.DateTime? FechaModificacion
        {
            get { return _fechaModificacion; }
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

        [DataMember]
        public double? Dato1
        {
            get { return _dato1; }
            set
            {
                // The three double? fields and the three string fields below follow the same
                // guarded pattern with no range or format checks.
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }

        [DataMember]
        public double? Dato2
        {
            get { return _dato2; }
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

        [DataMember]
        public double? Dato3
        {
            get { return _dato3; }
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

        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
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

        [DataMember]
        public string Dato5
        {
            get { return _dato5; }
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

        [DataMember]
        public string Dato6
        {
            get { return _dato6; }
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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // A new array with the same bytes is a different reference, so it still records an
                // original value and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        [DataMember]
        public bool Activo
        {
            get { return _activo; }
            set
            {
                // Activo starts true from the constructor; ActivoString turns it into display
                // text.
                if (_activo != value)
                {
                    ChangeTracker.RecordOriginalValue("Activo", _activo);
                    _activo = value;
                    OnPropertyChanged("Activo");
                }
            }
        }

        [DataMember]
        public TrackableCollection<ListaPrecio> ListasPrecios
        {
            // Lazy creation subscribes FixupListasPrecios at the same moment, so every later Add
            // or Remove on the returned collection goes through the fixup handler.
            get
            {
                if (_listasPrecios == null)
                {
                    _listasPrecios = new TrackableCollection<ListaPrecio>();
                    _listasPrecios.CollectionChanged += FixupListasPrecios;
                }
                return _listasPrecios;
            }
            set
            {
                // Assigning the same instance again is ignored, so handlers are not detached and
                // reattached.
                if (!ReferenceEquals(_listasPrecios, value))
                {
                    // Replacing the whole collection is rejected while tracking is on, unless the
                    // tracker's ManualPropertySet flag allows it, because swapping the instance
                    // would bypass the recorded additions and removals.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unhooked so later edits to it no longer change this
                    // entity's children or tracker.
                    if (_listasPrecios != null)
                    {
                        _listasPrecios.CollectionChanged -= FixupListasPrecios;
                    }
                    _listasPrecios = value;
                    if (_listasPrecios != null)
                    {
                        _listasPrecios.CollectionChanged += FixupListasPrecios;
                    }
                    // Navigation changes only raise PropertyChanged through
                    // OnNavigationPropertyChanged, which leaves the entity state alone.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ListasPrecios");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<Producto> Productos
        {
            // Same lazy-create and handler wiring as ListasPrecios, feeding FixupProductos.
            get
            {
                if (_productos == null)
                {
                    _productos = new TrackableCollection<Producto>();
                    _productos.CollectionChanged += FixupProductos;
                }
                return _productos;
            }
            set
            {
                // Same replacement rules as ListasPrecios: rejected while tracking is on unless
                // ManualPropertySet, old handler removed, new one attached.
                if (!ReferenceEquals(_productos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Productos");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<SKU> SKUs
        {
            // Lazily created and wired to FixupSKUs.
            get
            {
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<SKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                // Same replacement rules as the other collection setters.
                if (!ReferenceEquals(_sKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<Pedido> Pedido
        {
            // Lazily created and wired to FixupPedido; the singular name is used verbatim as the
            // property name recorded with the tracker.
            get
            {
                if (_pedido == null)
                {
                    _pedido = new TrackableCollection<Pedido>();
                    _pedido.CollectionChanged += FixupPedido;
                }
                return _pedido;
            }
            set
            {
                // Same replacement rules as the other collection setters.
                if (!ReferenceEquals(_pedido, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_pedido != null)
                    {
                        _pedido.CollectionChanged -= FixupPedido;
                    }
                    _pedido = value;
                    if (_pedido != null)
                    {
                        _pedido.CollectionChanged += FixupPedido;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Pedido");
                    }
                }
            }
        }

        /// <summary>
        /// Only Unchanged and Modified become Modified; Added and Deleted are kept so a new entity
        /// is still inserted and a deleted one still removed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged without touching ChangeTracker.State, since swapping a collection
        /// instance is not a scalar edit.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit interface implementation, so subscribers must cast to INotifyPropertyChanged to
        /// attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        #endregion

        /// <summary>
        /// Backing field for the tracker; it is null until first read or explicitly set.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Creating the tracker on first access lets setters call ChangeTracker freely, and
                // the ObjectStateChanging subscription is made at the same time.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }

            // Moves the state-change subscription from the old tracker to the new one; setting
            // null leaves the field null, and the next get builds a fresh tracker.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Runs before a state change; on a move to Deleted it empties all four child collections
        /// so the children are detached through the fixup handlers.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Has the shape of an ObjectStateChanging handler; wired to another object's tracker, it
        /// marks this entity deleted whenever that object is being deleted, which cascades the
        /// delete.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks; the
        /// fixup handlers check it to stay idle while members are filled.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Called by the serializer before any member is filled, so collection additions made
        /// during loading skip the fixup logic.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After loading, tracking is switched on, so every deserialized instance starts tracked
        /// and records later edits.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual so derived types can clear further navigation properties; it is called from
        /// HandleObjectStateChanging on deletion.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ListasPrecios.Clear();
            Productos.Clear();
            SKUs.Clear();
            Pedido.Clear();
        }

        /// <summary>
        /// While deserializing nothing is done, because the serializer restores back-references
        /// itself.
        /// </summary>
        private void FixupListasPrecios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                // The cast in foreach throws InvalidCastException if an item of another type
                // reaches the collection.
                foreach (ListaPrecio item in e.NewItems)
                {
                    // Added children point back to this season, and if this entity is tracked,
                    // untracked children start tracking before the addition is recorded so both
                    // sides record changes.
                    item.Temporada = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ListasPrecios", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (ListaPrecio item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here; a child already
                    // moved to another season keeps its new parent.
                    if (ReferenceEquals(item.Temporada, this))
                    {
                        item.Temporada = null;
                    }
                    // Removals are recorded only while this entity is tracked, matching how
                    // additions are recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ListasPrecios", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup as FixupListasPrecios for products: set the back-reference on add, clear it
        /// on remove if it still points here, and record both with the tracker under "Productos".
        /// </summary>
        private void FixupProductos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    item.Temporada = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Producto item in e.OldItems)
                {
                    if (ReferenceEquals(item.Temporada, this))
                    {
                        item.Temporada = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup for SKUs, recorded under "SKUs".
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (SKU item in e.NewItems)
                {
                    item.Temporada = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (SKU item in e.OldItems)
                {
                    if (ReferenceEquals(item.Temporada, this))
                    {
                        item.Temporada = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup for orders, recorded under "Pedido".
        /// </summary>
        private void FixupPedido(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Pedido item in e.NewItems)
                {
                    item.Temporada = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Pedido", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Pedido item in e.OldItems)
                {
                    if (ReferenceEquals(item.Temporada, this))
                    {
                        item.Temporada = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Pedido", item);
                    }
                }
            }
        }

        /// <summary>
        /// A positive key is cast to int; in the default unchecked context large values wrap, for
        /// example ID 4294967297 gives 1. A key of zero or less falls back to the reference-based
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Goes through the Activo setter, so the change tracker is created and OnPropertyChanged
        /// runs during construction.
        /// </summary>
        public Temporada()
        {
            Activo = true;
        }

        /// <summary>
        /// Nombre is reassigned through its setter with the TrimOrEmpty result, so a changed value
        /// is recorded as an edit before the null-or-empty check throws
        /// InvalidPropertyValueException naming "Nombre".
        /// </summary>
        public void Validate()
        {
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            if (String.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }

        /// <summary>
        /// Returns Nombre unchanged, which may be null before Validate runs.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// Two separate one-property constraints, so Codigo and Nombre must each be unique on their
        /// own, not as a pair; both pass null as the first argument.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> constraints = new List<UniqueConstraint>();
            constraints.Add(new UniqueConstraint<Temporada>(null, x => x.Codigo));
            constraints.Add(new UniqueConstraint<Temporada>(null, x => x.Nombre));
            return constraints;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual, and GetHashCode is overridden alongside it.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Picks one of two resource strings from EntitiesFields based on Activo.
        /// </summary>
        public string ActivoString
        {
            get { return Activo ? EntitiesFields.Temporada_Activa : EntitiesFields.Temporada_Inactiva; }
        }
    }
}
