/*
 * Defines a change-tracked entity holding a code, up to three text values, an order number, audit
 * fields, spare data fields and a row version, plus three collections that link it to
 * CurvaTallesItem, SKU and TalleriaProducto objects. Each scalar setter ignores an unchanged
 * value. Otherwise it hands the old value to ChangeTracker and calls OnPropertyChanged, which
 * moves the object to Modified unless it is Added or Deleted. Adding to or removing from a
 * collection runs the matching Fixup handler, which keeps each item's link back to this object and
 * logs the change while tracking is on. When this object moves to Deleted, its collections are
 * cleared and its CurvaTallesItems are marked deleted too. Equality, hashing, ordering and the
 * display name are built from the key, Orden and the three values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <Description> 
    /// Entidad de recurso
    /// </Description>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CurvaTallesItem))]
    [KnownType(typeof(SKU))]
    [KnownType(typeof(TalleriaProducto))]
    public class Talle : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity, IComparable
    {
        // Constructor

        public Talle()
        {
        }

        // Nombre de la propiedad que identifica unívocamente a la instancia de la clase

        [DataMember]
        public long ID
        {
            // ID reads the same field as IDTalle, so it is a read-only view of the key and always
            // matches IDTalle.
            get { return _iDTalle; }
        }

        /// <summary>
        /// The key's property name appears as both a static and an instance member, and both return
        /// the name of IDTalle. The two HasOnePropertyID members likewise both report a
        /// single-property key.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDTalle"; } }

        [DataMember]
        public string IDPropertyName { get { return "IDTalle"; } }

        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }

        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        // Propiedades

        private long _iDTalle;
        [DataMember]
        public long IDTalle
        {
            get { return _iDTalle; }
            set
            {
                // Assigning the current value does nothing, so re-setting an unchanged key never
                // hits the check below, even on a tracked object.
                if (_iDTalle != value)
                {
                    // The key may change only while tracking is off or the object is still Added.
                    // Unlike the other setters, no original value is recorded, but
                    // OnPropertyChanged still runs and can move the object to Modified.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTalle' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTalle = value;
                    OnPropertyChanged("IDTalle");
                }
            }
        }


        private string _codigo;
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    // The value being replaced is handed to the tracker before it is overwritten,
                    // so the tracker can still see it after the change. The same record, assign,
                    // notify order is used by every scalar setter below.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }


        private string _valor1;
        [DataMember]
        public string Valor1
        {
            get { return _valor1; }
            set
            {
                if (_valor1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Valor1", _valor1);
                    _valor1 = value;
                    OnPropertyChanged("Valor1");
                }
            }
        }


        private string _valor2;
        [DataMember]
        public string Valor2
        {
            get { return _valor2; }
            set
            {
                if (_valor2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Valor2", _valor2);
                    _valor2 = value;
                    OnPropertyChanged("Valor2");
                }
            }
        }


        private string _valor3;
        [DataMember]
        public string Valor3
        {
            get { return _valor3; }
            set
            {
                if (_valor3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Valor3", _valor3);
                    _valor3 = value;
                    OnPropertyChanged("Valor3");
                }
            }
        }


        /// <summary>
        /// Orden is the first thing CompareTo looks at, so changing it moves the object within any
        /// ordering built on CompareTo.
        /// </summary>
        private int _orden;
        [DataMember]
        public int Orden
        {
            get { return _orden; }
            set
            {
                if (_orden != value)
                {
                    ChangeTracker.RecordOriginalValue("Orden", _orden);
                    _orden = value;
                    OnPropertyChanged("Orden");
                }
            }
        }


        private long _usrCreacion;
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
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


        private long? _usrModificacion;
        [DataMember]
        public long? UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // The lifted != on a nullable treats null to null as no change, but null to 5 or 5
                // to null as a change that is recorded.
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


        private double? _dato1;
        [DataMember]
        public double? Dato1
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


        private double? _dato2;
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


        private double? _dato3;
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


        private string _dato4;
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


        private string _dato5;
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


        private string _dato6;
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


        private byte[] _rowVersion;
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with the same
                // bytes still counts as a change and is recorded.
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
            get { return _borrado; }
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


        // Relaciones de navegación

        private TrackableCollection<CurvaTallesItem> _curvaTallesItems;
        [DataMember]
        public TrackableCollection<CurvaTallesItem> CurvaTallesItems
        {
            get
            {
                // The collection is created lazily, and its fixup handler is attached at the same
                // moment. Items added through the getter, before any setter call, therefore still
                // get their back link and tracking.
                if (_curvaTallesItems == null)
                {
                    _curvaTallesItems = new TrackableCollection<CurvaTallesItem>();
                    _curvaTallesItems.CollectionChanged += FixupCurvaTallesItems;
                }
                return _curvaTallesItems;
            }
            set
            {
                if (!ReferenceEquals(_curvaTallesItems, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless the
                    // tracker's ManualPropertySet flag allows it. Items already inside a new
                    // collection raise no CollectionChanged, so no fixup runs for them.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_curvaTallesItems != null)
                    {
                        _curvaTallesItems.CollectionChanged -= FixupCurvaTallesItems;
                        // Detaching each old item's cascade handler from this tracker means that a
                        // later delete of this object no longer marks those items deleted.
                        foreach (var item in _curvaTallesItems)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _curvaTallesItems = value;
                    if (_curvaTallesItems != null)
                    {
                        _curvaTallesItems.CollectionChanged += FixupCurvaTallesItems;
                        foreach (var item in _curvaTallesItems)
                        {
                            // Every item in the new collection gets its cascade handler on this
                            // object's tracker, which matches what FixupCurvaTallesItems does for
                            // items added one by one.
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // When ManualPropertySet is true, the swap happens without a change
                    // notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CurvaTallesItems");
                    }
                }
            }
        }

        private TrackableCollection<SKU> _sKUs;
        [DataMember]
        public TrackableCollection<SKU> SKUs
        {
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
                // Unlike CurvaTallesItems, no cascade handlers are moved here, so SKUs are not
                // marked deleted when this object is deleted.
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

        private TrackableCollection<TalleriaProducto> _talleriasProducto;
        [DataMember]
        public TrackableCollection<TalleriaProducto> TalleriasProducto
        {
            get
            {
                if (_talleriasProducto == null)
                {
                    _talleriasProducto = new TrackableCollection<TalleriaProducto>();
                    _talleriasProducto.CollectionChanged += FixupTalleriasProducto;
                }
                return _talleriasProducto;
            }
            set
            {
                // Same replacement rules as the other collections. Only the CollectionChanged
                // handler is moved, with no per-item cascade wiring.
                if (!ReferenceEquals(_talleriasProducto, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_talleriasProducto != null)
                    {
                        _talleriasProducto.CollectionChanged -= FixupTalleriasProducto;
                    }
                    _talleriasProducto = value;
                    if (_talleriasProducto != null)
                    {
                        _talleriasProducto.CollectionChanged += FixupTalleriasProducto;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TalleriasProducto");
                    }
                }
            }
        }


        // Changes-tracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified. A new object stays Added and
            // a deleted one stays Deleted after an edit.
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
        /// Navigation changes only raise the event and leave ChangeTracker.State untouched, unlike
        /// OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// PropertyChanged is implemented explicitly and backed by a private event, so callers
        /// subscribe through the INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;


        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access, and this object's delete handler is
                // subscribed at once. Setter and fixup code that reads ChangeTracker therefore
                // never sees null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves only HandleObjectStateChanging. Cascade handlers that
                // items attached to the previous tracker stay on it.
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
            // Only a move to Deleted reacts. Clearing the navigation collections then runs through
            // their CollectionChanged handlers.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // Eventos
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // This lets another object's tracker call in here, so this instance is marked deleted
            // when that object moves to Deleted.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// The flag is true only between the OnDeserializing and OnDeserialized callbacks. While it
        /// is true, every Fixup handler returns early, so collections filled by the serializer are
        /// not re-linked or logged as changes.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;

            // A deserialized object comes back with tracking switched on. Later edits are
            // recorded, and replacing a collection through its setter throws unless
            // ManualPropertySet is set.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // The three collections are cleared in turn. All of them go through the ordinary
            // collection path, so each clear reaches its own fixup handler.
            CurvaTallesItems.Clear();
            SKUs.Clear();
            TalleriasProducto.Clear();
        }


        // Fixup-navigation-properties

        private void FixupCurvaTallesItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (CurvaTallesItem item in e.NewItems)
                {
                    // The back reference is set for every added item, whether or not tracking is
                    // on.
                    item.Talle = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A tracked parent starts tracking an untracked child before logging it. A
                        // child added to a parent with tracking off is left as it is.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CurvaTallesItems", item);
                    }
                    // The cascade subscription is made regardless of tracking, so deleting this
                    // object always reaches the items currently in the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (CurvaTallesItem item in e.OldItems)
                {
                    // The back link is cleared only if it still points here. An item already moved
                    // to another parent keeps its new link.
                    if (ReferenceEquals(item.Talle, this))
                    {
                        item.Talle = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CurvaTallesItems", item);
                        // A removed item that was never saved (Added) is only dropped. Any other
                        // removed item is marked deleted, so removal from this collection deletes
                        // it.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    } 
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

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
                    // SKUs get the same back link and tracking as curve items, but their removal
                    // below only logs the change and does not delete them.
                    item.Talle = this;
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
                    if (ReferenceEquals(item.Talle, this))
                    {
                        item.Talle = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    } 
                }
            }
        }

        private void FixupTalleriasProducto(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (TalleriaProducto item in e.NewItems)
                {
                    // On this many-to-many link, the Contains check keeps this object from being
                    // added to item.Talles a second time when that side already lists it.
                    if (!item.Talles.Contains(this))
                    {
                        item.Talles.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TalleriasProducto", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (TalleriaProducto item in e.OldItems)
                {
                    // Removal is mirrored on the other side only when this object is still listed
                    // there.
                    if (item.Talles.Contains(this))
                    {
                        item.Talles.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TalleriasProducto", item);
                    } 
                }
            }
        }

        /// <summary>
        /// The hash uses ID, Valor1, Valor2 and Valor3, so changing any of them while the object
        /// sits in a hash set or dictionary moves it to the wrong bucket.
        /// </summary>
        public override int GetHashCode()
        {
            // A positive key is used directly as the hash, so ID 5 hashes to 5. The cast to int is
            // unchecked, so keys above int.MaxValue wrap. Without a key, the hash comes from the
            // three values that Equals compares.
            if (this.ID > 0)
                return (int)this.ID;
            else return (this.Valor1 + "|" + this.Valor2 + "|" + this.Valor3).GetHashCode();
        }

        public override bool Equals(object o)
        {

            var other = o as Talle;
            if (other == null) return false;
            // The branch depends only on this object's key. With no positive key, two sizes "M",
            // null, null are equal whatever the other side's key is, and null and "" count as
            // different values.
            if (this.IDTalle <= 0)
                return ((this.Valor1 == other.Valor1) && (this.Valor2 == other.Valor2) && (this.Valor3==other.Valor3) );
            else return this.IsEntityEqual(o);

        }

        void ISTEntity.Validate()
        {
            // Each text value goes through TrimOrEmpty and is written back through its setter. Any
            // change this makes is recorded by the tracker and can mark the object Modified.
            this.Codigo = this.Codigo.TrimOrEmpty();
            this.Valor1 = this.Valor1.TrimOrEmpty();
            this.Valor2 = this.Valor2.TrimOrEmpty();
            this.Valor3 = this.Valor3.TrimOrEmpty();


            if (string.IsNullOrEmpty(this.Codigo)) throw new InvalidPropertyValueException(this, "Codigo");
            if (string.IsNullOrEmpty(this.Valor1)) throw new InvalidPropertyValueException(this, "Valor1");
            // CantValores counts from the highest non-empty value, so Valor1 "S", Valor2 "",
            // Valor3 "X" gives 3 and throws here for the gap in Valor2.
            if (this.CantValores > 1 && string.IsNullOrEmpty(this.Valor2)) throw new InvalidPropertyValueException(this, "Valor2");
            if (this.CantValores > 2 && string.IsNullOrEmpty(this.Valor3)) throw new InvalidPropertyValueException(this, "Valor3");
        }

        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            var constraints = new List<UniqueConstraint>();
            // One uniqueness rule is declared, and it is on Codigo alone. The three values
            // themselves may repeat across instances.
            constraints.Add(new UniqueConstraint<Talle>(null, t => t.Codigo));

            return constraints;
        }

        #region IComparable Members

        /// <summary>
        /// Implementa el metodo de la interface IComparable
        /// Compara dos instancias de Talle
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Talle)
            {
                Talle temp = (Talle)obj;

                if (temp == null)
                    return -1;

                // Sizes are ordered by Orden first. For example, Orden 2 against Orden 5 gives a
                // negative result.
                var result = this.Orden.CompareTo(temp.Orden);

                // A tie on Orden between instances that are not Equal returns -1. Only instances
                // that Equals accepts compare as 0.
                if (result == 0 && !this.Equals(temp))
                    result = -1;

                return result;
            }
            else
            {
                // Anything that is not a Talle, null included, sorts before this instance, which
                // returns 1.
                return 1;
            }
        }

        #endregion

        public override string ToString()
        {
            // The display text is the Nombre built below.
            return this.Nombre;
        }

        public string Nombre
        {
            get
            {
                string nombre = Valor1;
                // Parts are joined with "-": "38" and "40" give "38-40". Because CantValores
                // follows the highest non-empty value, Valor1 "38" with an empty Valor2 and Valor3
                // "L" gives "38--L".
                if (this.CantValores >= 2)
                    nombre += "-" + Valor2;
                if (this.CantValores == 3)
                    nombre += "-" + Valor3;

                return nombre;
            }
        }

        /// <summary>
        /// Devuelve la cantidad de valores utilizados para la definicion del talle, va de 1 a 3
        /// </summary>
        public int CantValores
        {
            get
            {
                // The checks run from Valor3 down to Valor1, so the result is the position of the
                // last non-empty value, not a count of filled values. All three empty gives 0.
                if (!string.IsNullOrEmpty(Valor3)) return 3;
                if (!string.IsNullOrEmpty(Valor2)) return 2;
                if (!string.IsNullOrEmpty(Valor1)) return 1;
                return 0;
            }
        }


    }
}
