/*
 * Holds a stored file record with audit fields, a soft-delete flag and free data slots, and keeps
 * it in step with its EntidadArchivoAdjunto links through a self-tracking change tracker. Scalar
 * setters store the old value in ChangeTracker and then call OnPropertyChanged, which promotes an
 * unchanged entity to Modified. The AdjuntoEnEntidades collection is watched by
 * FixupAdjuntoEnEntidades. That handler sets each item's back-reference, records additions and
 * removals, and subscribes each item's HandleCascadeDelete to this entity's tracker, so deleting
 * the file reaches its links. During data-contract deserialization the IsDeserializing flag
 * suppresses the collection fixup, and tracking is switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(EntidadArchivoAdjunto))]
    public partial class Archivo : IObjectWithChangeTracker, INotifyPropertyChanged , ISTAuditableEntity , ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Reads the same backing field as IDArchivo and has no setter, so the key can only change
        /// through IDArchivo and its guard.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDArchivo; }
        }

        /// <summary>
        /// The static and instance members return the same key property name. Together with
        /// HasOnePropertyID, they tell callers that the key is the single property IDArchivo.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDArchivo"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDArchivo"; }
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
		
        /// <summary>
        /// An unchanged value returns early. Otherwise, with tracking on, a change is allowed only
        /// while the entity is Added: a tracked Unchanged file with IDArchivo 10 set to 11 throws.
        /// Unlike the other setters it records no original value, but it still goes through
        /// OnPropertyChanged.
        /// </summary>
        [DataMember]
        public long IDArchivo
        {
            get { return _iDArchivo; }
            set
            {
                if (_iDArchivo != value)
                {
                    // This the dependent and is in an add state so it can't be mutable
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDArchivo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    
                    _iDArchivo = value;
                    OnPropertyChanged("IDArchivo");
                }
            }
        }
        private long _iDArchivo;
    
        /// <summary>
        /// Each scalar setter follows the same pattern: it skips equal values, stores the previous
        /// value with RecordOriginalValue, and then assigns and calls OnPropertyChanged. Recording
        /// has to come before the assignment, because after it only the new value remains.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
        /// <summary>
        /// Nothing in this class ties Borrado to FechaBorrado; each is set and tracked on its own.
        /// </summary>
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
        private bool _borrado;
    
        [DataMember]
        public Nullable<System.DateTime> FechaBorrado
        {
            get { return _fechaBorrado; }
            set
            {
                if (_fechaBorrado != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaBorrado", _fechaBorrado);
                    _fechaBorrado = value;
                    OnPropertyChanged("FechaBorrado");
                }
            }
        }
        private Nullable<System.DateTime> _fechaBorrado;
    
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
        private long _usrCreacion;
    
        [DataMember]
        public System.DateTime FechaCreacion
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
        private System.DateTime _fechaCreacion;
    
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
        private Nullable<long> _usrModificacion;
    
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion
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
        private Nullable<System.DateTime> _fechaModificacion;
    
        /// <summary>
        /// The != on a byte array compares references, so assigning a new array with identical
        /// bytes still records an original value and marks the entity Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        /// <summary>
        /// Nullable comparison is lifted: setting null over null is a no-op, while null over 2.5
        /// counts as a change.
        /// </summary>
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
        private Nullable<double> _dato1;
    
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
        private Nullable<double> _dato2;
    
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
        private Nullable<double> _dato3;
    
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
        private string _dato4;
    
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
        private string _dato5;
    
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
        private string _dato6;

        #endregion
		#region Navigation Properties
		
        /// <summary>
        /// Creates the collection on first read and hooks FixupAdjuntoEnEntidades to it, so every
        /// later add or remove goes through the fixup.
        /// </summary>
        [DataMember]
        public TrackableCollection<EntidadArchivoAdjunto> AdjuntoEnEntidades
        {
            get
            {
                if (_adjuntoEnEntidades == null)
                {   
                    _adjuntoEnEntidades = new TrackableCollection<EntidadArchivoAdjunto>();
                    _adjuntoEnEntidades.CollectionChanged += FixupAdjuntoEnEntidades;
                }
                return _adjuntoEnEntidades;
            }
            // Replacing the whole collection is rejected while tracking is on, unless
            // ManualPropertySet is true. The old collection's handler and its items' cascade
            // subscriptions are removed before the swap, and the same wiring is made for the new
            // collection. The swap does not set back-references or record additions for the new
            // items.
            set
            {
                if (!ReferenceEquals(_adjuntoEnEntidades, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_adjuntoEnEntidades != null)
                    {
                        _adjuntoEnEntidades.CollectionChanged -= FixupAdjuntoEnEntidades;
                        foreach (EntidadArchivoAdjunto item in _adjuntoEnEntidades)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _adjuntoEnEntidades = value;
                    if (_adjuntoEnEntidades != null)
                    {
                        _adjuntoEnEntidades.CollectionChanged += FixupAdjuntoEnEntidades;
                        foreach (EntidadArchivoAdjunto item in _adjuntoEnEntidades)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("AdjuntoEnEntidades");
                }
            }
        }
        private TrackableCollection<EntidadArchivoAdjunto> _adjuntoEnEntidades;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// A scalar change promotes the entity to Modified unless it is Added or Deleted, so an
        /// Added entity stays Added and a Deleted one is not revived.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {

            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                 ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this,  new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes notify listeners without touching the state, so attaching or
        /// detaching links alone does not make the file Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// The event is implemented explicitly over a private delegate, so handlers attach through
        /// the INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on first read, so the setters never see a null tracker. Both the lazy path and
        /// the setter keep HandleObjectStateChanging subscribed to the current tracker only.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
        /// A move to Deleted empties AdjuntoEnEntidades; any other new state is ignored.
        /// </summary>
        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            // Only a change whose new state is Deleted cascades to this file; other transitions
            // are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod.
        /// FixupAdjuntoEnEntidades checks it, so collection contents filled by the serializer are
        /// not rewired or recorded as changes.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on after deserialization whatever its earlier setting, so an entity
        /// received through the serializer is tracked from then on.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            AdjuntoEnEntidades.Clear();
        }

        private void FixupAdjuntoEnEntidades(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EntidadArchivoAdjunto item in e.NewItems)
                {
                    // Setting the back-reference runs the item's Archivo setter and fixup. Because
                    // the item is already in this collection, the fixup does not add it again, and
                    // it copies this file's IDArchivo into the item. A tracked, non-Added item
                    // with a different IDArchivo makes that setter throw.
                    item.Archivo = this;
                    // With tracking on, an untracked item is started first, so the addition is
                    // recorded against a tracked entity.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AdjuntoEnEntidades", item);
                    }
                    // This subscription is made whether or not tracking is on, so deleting the
                    // file cascades to every item currently in the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EntidadArchivoAdjunto item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another file keeps its new owner.
                    if (ReferenceEquals(item.Archivo, this))
                    {
                        item.Archivo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AdjuntoEnEntidades", item);
                        // Removing an item that is not Added marks it deleted; an Added item is
                        // only taken out of the collection.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
    }

        #endregion
        /// <summary>
        /// Uses the key once it is positive, so IDArchivo 42 gives 42, while an unsaved file with
        /// ID 0 falls back to the base hash. The default unchecked cast keeps the low 32 bits, so
        /// 4294967338 also gives 42. The hash changes when a key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            return ID > 0 ? (int)ID : base.GetHashCode();
        }
    }
}




namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class Archivo
    {
        #region Constructores
    
        public Archivo()
        {
        }
    
        /// <summary>
        /// Assigns through the property setters, so every value goes through change recording and
        /// OnPropertyChanged. fechaSubido becomes FechaCreacion, path goes to Dato4 and ticks to
        /// Dato5, while IDArchivo and the user audit fields keep their defaults.
        /// </summary>
        public Archivo(string nombre, string descripcion, System.DateTime fechaSubido, bool borrado, 
                       DateTime? fechaBorrado, string path, string ticks)
        {
            this.Nombre = nombre;
            this.Descripcion = descripcion;
            this.FechaCreacion = fechaSubido;
            this.Borrado = borrado;
            this.FechaBorrado = fechaBorrado;
            this.Dato4 = path;
            this.Dato5 = ticks;
        }
        #endregion
    
        #region Metodos
	        /// <summary>
	        /// Returns a new empty list on each call, so no unique constraints are declared.
	        /// </summary>
	        public List<UniqueConstraint> GetUniqueKeyProperties()
                {
                    return new List<UniqueConstraint>
                    {
                        
                    };
                }

	        public void Validate()
                {
                }
        #endregion
    }

    partial class Archivo
    {
        /// <summary>
        /// Equality is delegated to IsEntityEqual; GetHashCode above is computed on its own and
        /// does not call it.
        /// </summary>
        public override bool Equals(object o)
        {
        	return this.IsEntityEqual(o);
        }


        /// <summary>
        /// Returns Nombre as is, which can be null.
        /// </summary>
        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
