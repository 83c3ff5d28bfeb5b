/*
 * Self-tracking entity for a barcode configuration that links one Empresa and one UnidadGestion
 * and owns a collection of ConfiguracionCodBarrasItem. Scalar setters record the old value in the
 * ObjectChangeTracker and mark the object Modified. Navigation setters and the Items collection
 * handler keep foreign-key ids, the parents' ConfiguracionesCodigosBarras collections and each
 * item's back reference in step. While DataContract deserialization runs, IsDeserializing
 * suppresses these fixups, and tracking is switched on once it ends. OrderedItems is a view of
 * Items sorted by Posicion, and AddItem, RemoveItem and ItemMoved raise its change notification.
 */
namespace MileLio.Entities
{
    using System;
    using System.Linq;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    using MileLio.Commons.Utils;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;

    /// <summary>
    /// IsReference = true makes the serializer write each object once and refer back to it, which
    /// the cycles between this entity, its items and the parents' inverse collections require.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(ConfiguracionCodBarrasItem))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(UnidadGestion))]
    public class ConfiguracionCodBarras : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Key field, returned both by IDConfigCodBarras and by the read-only ID used in
        /// GetHashCode.
        /// </summary>
        private long _iDConfigCodBarras;
        private long _iDUnidadGestion;
        private long _iDEmpresa;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private Nullable<long> _usrModificacion;
        private Nullable<DateTime> _fechaModificacion;
        private Nullable<double> _dato1;
        private Nullable<double> _dato2;
        private Nullable<double> _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private bool _ignorarCodCalidadInicial;
        private TrackableCollection<ConfiguracionCodBarrasItem> _items;
        private Empresa _empresa;
        private UnidadGestion _unidadGestion;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public long ID
        {
            get { return _iDConfigCodBarras; }
        }

        /// <summary>
        /// Both name properties return the key property's name as text, so they must match the
        /// IDConfigCodBarras property if it is renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDConfigCodBarras"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDConfigCodBarras"; }
        }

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
        public long IDConfigCodBarras
        {
            get { return _iDConfigCodBarras; }
            set
            {
                if (_iDConfigCodBarras != value)
                {
                    // Once tracking is on, the key may only change in the Added state; on a
                    // deserialized, Unchanged object, assigning a different key throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfigCodBarras' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfigCodBarras = value;
                    OnPropertyChanged("IDConfigCodBarras");
                }
            }
        }

        [DataMember]
        public long IDUnidadGestion
        {
            get { return _iDUnidadGestion; }
            set
            {
                if (_iDUnidadGestion != value)
                {
                    // The old value is recorded before assignment so the tracker holds the value
                    // from before the change.
                    ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion);
                    // Outside deserialization, a loaded UnidadGestion whose id differs from the
                    // new value is dropped so reference and id cannot disagree. When
                    // FixupUnidadGestion copies the parent's id here, the ids already match, so
                    // this branch does not run and there is no loop.
                    if (!IsDeserializing)
                    {
                        if (UnidadGestion != null && UnidadGestion.IDUnidadGestion != value)
                        {
                            UnidadGestion = null;
                        }
                    }
                    _iDUnidadGestion = value;
                    OnPropertyChanged("IDUnidadGestion");
                }
            }
        }

        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // Same rule as IDUnidadGestion: an Empresa with a different id is cleared,
                    // which removes this entity from that Empresa's collection through
                    // FixupEmpresa.
                    if (!IsDeserializing)
                    {
                        if (Empresa != null && Empresa.IDEmpresa != value)
                        {
                            Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }

        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    // Each scalar setter below follows one order: skip if equal, record the
                    // original, assign, then notify, which also marks the object Modified.
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }

        [DataMember]
        public DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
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

        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

        [DataMember]
        public Nullable<DateTime> FechaModificacion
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
        public Nullable<double> Dato1
        {
            get { return _dato1; }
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

        [DataMember]
        public Nullable<double> Dato2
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
        public Nullable<double> Dato3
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
                // The comparison is by array reference, so assigning a new array with the same
                // bytes still counts as a change and records an original value.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        [DataMember]
        public bool IgnorarCodCalidadInicial
        {
            get { return _ignorarCodCalidadInicial; }
            set
            {
                if (_ignorarCodCalidadInicial != value)
                {
                    ChangeTracker.RecordOriginalValue("IgnorarCodCalidadInicial", _ignorarCodCalidadInicial);
                    _ignorarCodCalidadInicial = value;
                    OnPropertyChanged("IgnorarCodCalidadInicial");
                }
            }
        }

        [DataMember]
        public TrackableCollection<ConfiguracionCodBarrasItem> Items
        {
            get
            {
                // Created lazily and hooked to FixupItems at once, so items added through the
                // getter are linked back even before any setter runs.
                if (_items == null)
                {
                    _items = new TrackableCollection<ConfiguracionCodBarrasItem>();
                    _items.CollectionChanged += FixupItems;
                }
                return _items;
            }
            set
            {
                if (!ReferenceEquals(_items, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_items != null)
                    {
                        // The old collection is unhooked so its later changes no longer touch this
                        // entity.
                        _items.CollectionChanged -= FixupItems;
                    }
                    _items = value;
                    if (_items != null)
                    {
                        _items.CollectionChanged += FixupItems;
                    }
                    // With ManualPropertySet the swap is silent: no notification is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Items");
                    }
                }
            }
        }

        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    // With ManualPropertySet the field is assigned with no inverse fixup and no
                    // notification; otherwise the previous parent is passed to FixupEmpresa so it
                    // can be detached.
                    Empresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }

        [DataMember]
        public UnidadGestion UnidadGestion
        {
            get { return _unidadGestion; }
            set
            {
                if (!ReferenceEquals(_unidadGestion, value))
                {
                    UnidadGestion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadGestion;
                    }
                    _unidadGestion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadGestion(previousValue);
                        OnNavigationPropertyChanged("UnidadGestion");
                    }
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, so a new row stays an insert and a deleted
            // row stays a delete; any other state becomes Modified.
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
        /// Unlike OnPropertyChanged, this leaves State untouched; navigation changes are recorded
        /// by the Fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation that forwards to the private event, so handlers can only be
        /// attached through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A lazily created tracker is hooked to HandleObjectStateChanging; the setter
                // moves that subscription from the old tracker to the new one.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted clears Items, Empresa and UnidadGestion, whose setters and fixups
            // detach this entity from its parents.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // When this handler is subscribed to another tracker's ObjectStateChanging, that
            // object becoming Deleted marks this entity deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While set, id setters skip clearing references and every Fixup method returns early,
            // because the serializer fills members in its own order.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // A deserialized entity starts tracked, which from then on also makes the key
            // read-only unless the state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Items are cleared first, then both parents are set to null, running their fixups to
            // remove this entity from the parents' collections.
            Items.Clear();
            Empresa = null;
            UnidadGestion = null;
        }

        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks make this idempotent: if the parent's side already added or
            // removed this entity, nothing is duplicated or removed twice.
            if (previousValue != null && previousValue.ConfiguracionesCodigosBarras.Contains(this))
            {
                previousValue.ConfiguracionesCodigosBarras.Remove(this);
            }

            if (Empresa != null)
            {
                if (!Empresa.ConfiguracionesCodigosBarras.Contains(this))
                {
                    Empresa.ConfiguracionesCodigosBarras.Add(this);
                }

                // Setting a parent copies its id here; setting null leaves IDEmpresa unchanged.
                IDEmpresa = Empresa.IDEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original removes the entry, since
                // nothing changed. Example: A to B records A; B back to A finds A stored and
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached parent starts tracking so its own later changes are captured as
                // well.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        private void FixupUnidadGestion(UnidadGestion previousValue)
        {
            // Mirrors FixupEmpresa for UnidadGestion: returns during deserialization, moves this
            // entity between the parents' collections, copies the id and records or clears the
            // original reference.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ConfiguracionesCodigosBarras.Contains(this))
            {
                previousValue.ConfiguracionesCodigosBarras.Remove(this);
            }

            if (UnidadGestion != null)
            {
                if (!UnidadGestion.ConfiguracionesCodigosBarras.Contains(this))
                {
                    UnidadGestion.ConfiguracionesCodigosBarras.Add(this);
                }

                IDUnidadGestion = UnidadGestion.IDUnidadGestion;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion")
                    && (ChangeTracker.OriginalValues["UnidadGestion"] == UnidadGestion))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadGestion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
                }
                if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadGestion.StartTracking();
                }
            }
        }

        private void FixupItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ConfiguracionCodBarrasItem item in e.NewItems)
                {
                    // Every added item is pointed back at this configuration. While tracking is
                    // on, the item's own tracking is started and the addition is recorded under
                    // "Items".
                    item.ConfiguracionCodBarras = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Items", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ConfiguracionCodBarrasItem item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so an item
                    // already moved to another configuration keeps its new owner.
                    if (ReferenceEquals(item.ConfiguracionCodBarras, this))
                    {
                        item.ConfiguracionCodBarras = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Items", item);
                    }
                }
            }
        }

        /// <summary>
        /// One instance created by the constructor and reused: each read clears it and refills it
        /// from Items sorted by Posicion, so bindings get Add notifications and holders of the
        /// reference see the new order after every read.
        /// </summary>
        ObservableCollection<ConfiguracionCodBarrasItem> _OrderedItems;
        public ObservableCollection<ConfiguracionCodBarrasItem> OrderedItems
        {
            get
            {
                _OrderedItems.Clear();
                // OrderBy is stable: Posicion 3, 1, 2 gives 1, 2, 3, and items with equal Posicion
                // keep their order in Items.
                Items.OrderBy(x => x.Posicion).ToList().ForEach(x => _OrderedItems.Add(x));
                return _OrderedItems;
            }
        }

        public ConfiguracionCodBarras()
            : base()
        {
            // The getter uses this field without a null check, so it must exist before
            // OrderedItems is read.
            _OrderedItems = new ObservableCollection<ConfiguracionCodBarrasItem>();
        }

        public void Validate()
        {
            // A parent counts as set if either its id is nonzero or the reference is present, so a
            // parent that has no id yet is accepted through the reference alone.
            if (IDEmpresa == 0 && Empresa == null)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }
            if (IDUnidadGestion == 0 && UnidadGestion == null)
            {
                throw new InvalidPropertyValueException(this, "UnidadGestion");
            }
            // At least one item is required; the exception carries "[1..n]" as the allowed count.
            if (!Items.Any())
            {
                throw new InvalidPropertyValueException(this, "Items", "[1..n]");
            }
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Returns null, not an empty list, so callers get no unique-key constraints from this
            // entity.
            return null;
        }

        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                //negative hashcode will never match positive id-s which leads to some bugs so this is solution here
                int code = (int)this.ID;
                return code;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        public override string ToString()
        {
            // The ?. operators turn a missing parent into empty text: with UnidadGestion "UG",
            // Empresa "E" and 3 items this gives "UG - E (3)"; with no UnidadGestion, " - E (3)".
            return UnidadGestion?.ToString() + " - " + Empresa?.ToString() + " (" + Items.Count.ToString() + ")";
        }

        public void AddItem(ConfiguracionCodBarrasItem item)
        {
            // Adding through Items runs FixupItems; the OrderedItems notification then tells
            // bindings to re-read the sorted view, and also marks the entity Modified unless it is
            // Added or Deleted.
            Items.Add(item);
            OnPropertyChanged("OrderedItems");
        }
        public void RemoveItem(ConfiguracionCodBarrasItem item) 
        { 
            // After the removal the same OrderedItems notification is raised, with the same effect
            // on State as in AddItem.
            Items.RemoveWithDelete(item);
            OnPropertyChanged("OrderedItems");
        }
        public void ItemMoved()
        {
            // Leaves Items unchanged and only raises the OrderedItems notification, so a binding
            // reads the getter again and re-sorts by the current Posicion values.
            OnPropertyChanged("OrderedItems");
        }
    }
}
