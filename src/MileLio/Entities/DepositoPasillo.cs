/*
 * Holds one DepositoPasillo row, with its scalar columns, a reference to its Deposito and two
 * child collections, and keeps both ends of those links and an ObjectChangeTracker in step. Each
 * scalar setter ignores an unchanged value, passes the old value to
 * ChangeTracker.RecordOriginalValue, stores the new one and calls OnPropertyChanged, which can
 * move the entity to Modified. Assigning Deposito, or editing Estanterias or Ubicaciones, runs a
 * fixup method that updates the other end of the link and records the change while tracking is
 * enabled. During data-contract deserialization IsDeserializing suppresses those fixups, and
 * OnDeserializedMethod switches tracking on once the graph is loaded.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer write object references, so the cycle this -&gt;
    /// Deposito -&gt; Pasillos -&gt; this serializes without endless recursion; the KnownType
    /// entries list the related entity types that can appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(DepositoEstanteria))]
    [KnownType(typeof(DepositoUbicacion))]
    public class DepositoPasillo : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing field shared by ID and IDDepositoPasillo; it is the only key column, as
        /// HasOnePropertyID reports.
        /// </summary>
        private long _iDDepositoPasillo;
        private string _nombre;
        private int _orden;
        private long _iDDeposito;
        private bool _activo;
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
        /// Compared by reference in its setter, so assigning a new array with the same bytes still
        /// counts as a change and is recorded.
        /// </summary>
        private byte[] _rowVersion;
        private bool _borrado;
        private Deposito _deposito;
        /// <summary>
        /// Both collection fields stay null until their getter first runs, which creates them with
        /// their fixup handler attached.
        /// </summary>
        private TrackableCollection<DepositoEstanteria> _estanterias;
        private TrackableCollection<DepositoUbicacion> _ubicaciones;

        #region Primitive Properties

        /// <summary>
        /// Read-only alias for the key, returning the same field as IDDepositoPasillo.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDDepositoPasillo; }
        }
        /// <summary>
        /// The static and instance members return the same key column name, so callers can use it
        /// with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDDepositoPasillo"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDDepositoPasillo"; }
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
        public long IDDepositoPasillo
        {
            get
            {
                return _iDDepositoPasillo;
            }
            set
            {
                if (_iDDepositoPasillo != value)
                {
                    // The key can change only while tracking is off or the entity is still Added;
                    // for example, a loaded entity whose tracking was switched on by
                    // OnDeserializedMethod and whose state is Unchanged throws on any new key
                    // value. No original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDepositoPasillo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDDepositoPasillo = value;
                    OnPropertyChanged("IDDepositoPasillo");
                }
            }
        }

        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                // Plain string comparison is by value, so assigning the same text records nothing,
                // raises no event and leaves the state unchanged.
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }

        [DataMember]
        public int Orden
        {
            get
            {
                return _orden;
            }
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

        [DataMember]
        public long IDDeposito
        {
            get
            {
                return _iDDeposito;
            }
            set
            {
                if (_iDDeposito != value)
                {
                    // The original value is recorded before the Deposito reference is checked, so
                    // it is kept even when the reference is cleared below.
                    ChangeTracker.RecordOriginalValue("IDDeposito", _iDDeposito);
                    // Skipped while deserializing, because Deposito may not have been filled yet
                    // and clearing it then would break the graph being built.
                    if (!IsDeserializing)
                    {
                        // Keeps key and reference consistent: with Deposito.IDDeposito = 5,
                        // setting IDDeposito = 7 sets Deposito to null (whose fixup takes this out
                        // of the old Pasillos), and only then stores 7. Setting 5 again leaves the
                        // reference alone.
                        if (this.Deposito != null && this.Deposito.IDDeposito != value)
                        {
                            this.Deposito = null;
                        }
                    }
                    _iDDeposito = value;
                    OnPropertyChanged("IDDeposito");
                }
            }
        }

        [DataMember]
        public bool Activo
        {
            get
            {
                return _activo;
            }
            set
            {
                if (_activo != value)
                {
                    ChangeTracker.RecordOriginalValue("Activo", _activo);
                    _activo = value;
                    OnPropertyChanged("Activo");
                }
            }
        }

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

        [DataMember]
        public System.DateTime FechaCreacion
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

        [DataMember]
        public long? UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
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
        public System.DateTime? FechaModificacion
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

        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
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

        [DataMember]
        public Deposito Deposito
        {
            get
            {
                return _deposito;
            }
            set
            {
                // When ManualPropertySet is true, only the field is replaced: previousValue stays
                // null and neither the fixup nor the notification runs.
                if (!ReferenceEquals(_deposito, value))
                {
                    Deposito previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _deposito;
                    }
                    // The field is stored before FixupDeposito runs, because the fixup reads the
                    // new value through the Deposito getter.
                    _deposito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDeposito(previousValue);
                        OnNavigationPropertyChanged("Deposito");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<DepositoEstanteria> Estanterias
        {
            get
            {
                // Lazy creation wires FixupEstanterias at once, so the first item added through
                // the getter already sets its Pasillo.
                if (_estanterias == null)
                {
                    _estanterias = new TrackableCollection<DepositoEstanteria>();
                    _estanterias.CollectionChanged += FixupEstanterias;
                }
                return _estanterias;
            }
            set
            {
                if (!ReferenceEquals(_estanterias, value))
                {
                    // A whole new collection may be assigned only while tracking is off or
                    // ManualPropertySet is true; otherwise items could join without their
                    // additions being recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    // The handler is moved from the old collection to the new one, so later edits
                    // to the old collection no longer reach this entity.
                    if (_estanterias != null)
                    {
                        _estanterias.CollectionChanged -= FixupEstanterias;
                    }
                    _estanterias = value;
                    if (_estanterias != null)
                    {
                        _estanterias.CollectionChanged += FixupEstanterias;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Estanterias");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<DepositoUbicacion> Ubicaciones
        {
            get
            {
                if (_ubicaciones == null)
                {
                    _ubicaciones = new TrackableCollection<DepositoUbicacion>();
                    _ubicaciones.CollectionChanged += FixupUbicaciones;
                }
                return _ubicaciones;
            }
            set
            {
                if (!ReferenceEquals(_ubicaciones, value))
                {
                    // Same rule as for Estanterias: replacing the collection is refused while
                    // tracking is on, unless ManualPropertySet is true.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_ubicaciones != null)
                    {
                        _ubicaciones.CollectionChanged -= FixupUbicaciones;
                    }
                    _ubicaciones = value;
                    if (_ubicaciones != null)
                    {
                        _ubicaciones.CollectionChanged += FixupUbicaciones;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Ubicaciones");
                    }
                }
            }
        }


        #endregion

        #region ChangeTracking

        /// <summary>
        /// Only Unchanged or Modified entities become Modified; an Added entity stays Added and a
        /// Deleted one stays Deleted, so editing a new row does not turn it into an update. The
        /// state is set whether or not tracking is enabled.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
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
        /// Navigation changes only raise the event and leave the state alone; the foreign key
        /// change that FixupDeposito makes through IDDeposito already goes through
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
        /// Implemented explicitly, so subscribers must reach the event through an
        /// INotifyPropertyChanged reference.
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
            // A tracker is created on first use and HandleObjectStateChanging is attached to it;
            // the setter moves that handler when the tracker is replaced, so the old tracker no
            // longer drives this entity.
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
        /// When the entity moves to Deleted it drops its navigation links, which takes it out of
        /// its Deposito's Pasillos and empties both child collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Internal handler for attaching to another entity's ObjectStateChanging event, so that
        /// entity's move to Deleted also marks this one deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; while set, the
        /// IDDeposito setter and all three fixup methods skip their link updates.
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
            // Tracking is switched on only after the whole graph is deserialized, so filling
            // properties and collections during loading is not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Deposito is cleared through its setter, so FixupDeposito runs; the collections are read
        /// through their getters, so an absent one is created empty before Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Deposito = null;
            this.Estanterias.Clear();
            this.Ubicaciones.Clear();
        }

        #region Association Fixup

        /// <summary>
        /// Brings both sides of the Deposito link in line after the reference changes, then records
        /// the change; previousValue is null when the setter ran with ManualPropertySet.
        /// </summary>
        private void FixupDeposito(Deposito previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Takes this entity out of the former parent's Pasillos, checking Contains first so a
            // missing entry triggers no removal.
            if (previousValue != null && previousValue.Pasillos.Contains(this))
            {
                previousValue.Pasillos.Remove(this);
            }

            if (Deposito != null)
            {
                // The Contains check stops a second copy of this entity in the new parent's
                // Pasillos.
                if (!Deposito.Pasillos.Contains(this))
                {
                    Deposito.Pasillos.Add(this);
                }
                // Copies the parent key through the IDDeposito setter; since the ids now match,
                // that setter leaves the reference alone.
                IDDeposito = Deposito.IDDeposito;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the original parent undoes the change: after A -> B records A, a
                // later B -> A finds A stored under "Deposito" and removes the entry. Any other
                // change records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Deposito")
                    && (ChangeTracker.OriginalValues["Deposito"] == Deposito))
                {
                    ChangeTracker.OriginalValues.Remove("Deposito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Deposito", previousValue);
                }
                // A parent attached to a tracked entity has tracking started, so its later changes
                // are recorded too.
                if (Deposito != null && !Deposito.ChangeTracker.ChangeTrackingEnabled)
                {
                    Deposito.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs on every change to Estanterias. Added items are pointed at this Pasillo, have
        /// tracking started if needed, and are recorded as additions; removed items are unlinked
        /// and recorded as removals.
        /// </summary>
        private void FixupEstanterias(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (DepositoEstanteria item in e.NewItems)
                {
                    item.Pasillo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Estanterias", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (DepositoEstanteria item in e.OldItems)
                {
                    // A removed item is unlinked only if it still points here, so one that has
                    // already been moved to another Pasillo keeps its new parent.
                    if (ReferenceEquals(item.Pasillo, this))
                    {
                        item.Pasillo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Estanterias", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as FixupEstanterias, applied to Ubicaciones under the name "Ubicaciones".
        /// </summary>
        private void FixupUbicaciones(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (DepositoUbicacion item in e.NewItems)
                {
                    item.Pasillo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Ubicaciones", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (DepositoUbicacion item in e.OldItems)
                {
                    if (ReferenceEquals(item.Pasillo, this))
                    {
                        item.Pasillo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Ubicaciones", item);
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// A saved entity hashes by its key (ID 42 gives 42), and one with ID 0 or below uses the
        /// object's default hash, so the hash changes once a positive key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        #region  ValidacionesDeNegocio

        // <summary>
        // Valida los datos del Pasillo.
        // </summary>
        /// <exception cref="InvalidPropertyValueException"/>
        public void Validate()
        {
            // The trimmed name goes back through the setter, so trimming a name that had spaces
            // records a change and raises PropertyChanged before the empty check runs.
            Nombre = Nombre.TrimOrEmpty();
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
        }

        /// <summary>
        /// Returns a single constraint that combines Nombre, Orden and Deposito, so only those
        /// three values together must be unique, not each alone.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> retList = new List<UniqueConstraint>();
            retList.Add(new UniqueConstraint<DepositoPasillo>(null,
                x => x.Nombre, x => x.Orden, x => x.Deposito));
            return retList;
        }

        #endregion

        /// <summary>
        /// Equality is decided by IsEntityEqual rather than by reference.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Returns Nombre as stored, which can be null until a value is assigned.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }
    }
}
