/*
 * Models a survey entity that records its own edits: each primitive setter stores the previous
 * value in an ObjectChangeTracker and marks the entity Modified, and the five collection
 * properties keep both ends of each relationship in step through CollectionChanged handlers.
 * Question and result items point back through their Encuesta property and are hooked to this
 * survey's state changes, so they follow it into deletion. Product, branch and user collections
 * are many-to-many and are mirrored into each item's Encuestas collection. When the tracker
 * reports a move to Deleted, all five collections are cleared. The fixup handlers stand aside
 * during data-contract deserialization, and tracking is switched on once it finishes.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// KnownType lists the related entity types the data-contract serializer may find in the
    /// navigation collections. IsReference = true keeps object identity, so a survey reached from
    /// both a question and a product is written once and comes back as a single instance.
    /// </summary>
    [KnownType(typeof(EncuestaPregunta))]
    [KnownType(typeof(EncuestaResultado))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Usuario))]
    [DataContract(IsReference = true)]
    public class Encuesta : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        /// <summary>
        /// Key backing field, read by both IDEncuesta and the read-only ID.
        /// </summary>
        private long _iDEncuesta;
        private bool _porProducto;
        private string _nombre;
        private string _descripcion;
        private DateTime _fecha;
        private long _usrCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        /// <summary>
        /// Held as an array, so the setter compares it by reference: assigning a new array with
        /// identical bytes still counts as a change and records the old array.
        /// </summary>
        private byte[] _rowVersion;
        private DateTime _fechaCreacion;
        /// <summary>
        /// The five collection fields start null. Their getters create them on first read and
        /// attach the matching Fixup handler at that point.
        /// </summary>
        private TrackableCollection<EncuestaPregunta> _preguntas;
        private TrackableCollection<EncuestaResultado> _resultados;
        private TrackableCollection<Producto> _productos;
        private TrackableCollection<Sucursal> _sucursalesDestino;
        private TrackableCollection<Usuario> _usuarios;
        /// <summary>
        /// Created on first read of ChangeTracker. Every setter and handler goes through that
        /// property, so none of them sees null, even after the property has been set to null.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Same value as IDEncuesta under a general name. It is read-only, so it never touches
        /// change tracking.
        /// </summary>
        [DataMember]
        public long ID => _iDEncuesta;

        /// <summary>
        /// The static and instance variants report the same key property name, so a caller with
        /// only the type, or with an instance, can look up the key by name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName => "IDEncuesta";

        [DataMember]
        public string IDPropertyName => "IDEncuesta";

        /// <summary>
        /// True because the key is the single IDEncuesta value, not a composite.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID => true;

        [DataMember]
        public bool HasOnePropertyID => true;

        #region Primitive Properties

        /// <summary>
        /// Unlike the other primitive setters, this one records no original value. While tracking
        /// is on, the key may only change in the Added state; any other tracked state throws.
        /// </summary>
        [DataMember]
        public long IDEncuesta
        {
            get { return _iDEncuesta; }
            set
            {
                // Assigning the current value skips the whole block, so it never throws, even on a
                // tracked entity.
                if (_iDEncuesta != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException(
                            "The property 'IDEncuesta' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _iDEncuesta = value;
                    // OnPropertyChanged leaves an Added entity in Added, so a new survey can be
                    // given its key without becoming Modified.
                    OnPropertyChanged("IDEncuesta");
                }
            }
        }

        [DataMember]
        public bool PorProducto
        {
            get { return _porProducto; }
            set
            {
                if (_porProducto != value)
                {
                    // Records before assigning, so the tracker receives the previous value. For
                    // example, going from false to true passes false under the name "PorProducto".
                    ChangeTracker.RecordOriginalValue("PorProducto", _porProducto);
                    _porProducto = value;
                    OnPropertyChanged("PorProducto");
                }
            }
        }

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // For strings, != compares text. Assigning an equal string from elsewhere is
                // therefore a no-op: nothing is recorded and the state does not change.
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }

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

        [DataMember]
        public DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                // DateTime values compare by ticks and kind, so setting the same moment again
                // records nothing.
                if (_fecha != value)
                {
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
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
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }

        [DataMember]
        public long? UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                // Lifted comparison on the nullable: null to 5 counts as a change, null to null
                // does not.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Reference comparison, as noted on the field: only assigning the very same array
                // instance is skipped.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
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

        #endregion

        #region Navigation Properties

        /// <summary>
        /// The getter never returns null. The first read creates an empty collection with
        /// FixupPreguntas attached, so callers can add to it directly.
        /// </summary>
        [DataMember]
        public TrackableCollection<EncuestaPregunta> Preguntas
        {
            get
            {
                if (_preguntas == null)
                {
                    _preguntas = new TrackableCollection<EncuestaPregunta>();
                    _preguntas.CollectionChanged += FixupPreguntas;
                }
                return _preguntas;
            }
            set
            {
                if (!ReferenceEquals(_preguntas, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set. A swap raises no CollectionChanged for the new
                    // items, so they would get neither back-reference fixup nor change records.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhooks the old collection and every old item's cascade-delete handler
                    // first, so questions that are no longer attached are not marked deleted with
                    // this survey.
                    if (_preguntas != null)
                    {
                        _preguntas.CollectionChanged -= FixupPreguntas;
                        foreach (EncuestaPregunta item in _preguntas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _preguntas = value;
                    // Items already inside the new collection raise no CollectionChanged, so their
                    // cascade-delete handlers are subscribed here directly.
                    if (_preguntas != null)
                    {
                        _preguntas.CollectionChanged += FixupPreguntas;
                        foreach (EncuestaPregunta item in _preguntas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // While ManualPropertySet is on, no notification is raised.
                    // OnNavigationPropertyChanged never changes the entity's state in any case.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Preguntas");
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as Preguntas, including moving the results' cascade-delete subscriptions
        /// when the collection is swapped.
        /// </summary>
        [DataMember]
        public TrackableCollection<EncuestaResultado> Resultados
        {
            get
            {
                if (_resultados == null)
                {
                    _resultados = new TrackableCollection<EncuestaResultado>();
                    _resultados.CollectionChanged += FixupResultados;
                }
                return _resultados;
            }
            set
            {
                if (!ReferenceEquals(_resultados, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_resultados != null)
                    {
                        _resultados.CollectionChanged -= FixupResultados;
                        foreach (EncuestaResultado item in _resultados)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _resultados = value;
                    if (_resultados != null)
                    {
                        _resultados.CollectionChanged += FixupResultados;
                        foreach (EncuestaResultado item in _resultados)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Resultados");
                    }
                }
            }
        }

        /// <summary>
        /// Many-to-many: the getter and setter only attach and move FixupProductos. No
        /// cascade-delete subscription is made, so products are linked and unlinked but never
        /// marked deleted with the survey.
        /// </summary>
        [DataMember]
        public TrackableCollection<Producto> Productos
        {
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

        /// <summary>
        /// Same many-to-many pattern as Productos, with FixupSucursalesDestino as the handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<Sucursal> SucursalesDestino
        {
            get
            {
                if (_sucursalesDestino == null)
                {
                    _sucursalesDestino = new TrackableCollection<Sucursal>();
                    _sucursalesDestino.CollectionChanged += FixupSucursalesDestino;
                }
                return _sucursalesDestino;
            }
            set
            {
                if (!ReferenceEquals(_sucursalesDestino, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sucursalesDestino != null)
                    {
                        _sucursalesDestino.CollectionChanged -= FixupSucursalesDestino;
                    }
                    _sucursalesDestino = value;
                    if (_sucursalesDestino != null)
                    {
                        _sucursalesDestino.CollectionChanged += FixupSucursalesDestino;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SucursalesDestino");
                    }
                }
            }
        }

        /// <summary>
        /// Same many-to-many pattern as Productos, with FixupUsuarios as the handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<Usuario> Usuarios
        {
            get
            {
                if (_usuarios == null)
                {
                    _usuarios = new TrackableCollection<Usuario>();
                    _usuarios.CollectionChanged += FixupUsuarios;
                }
                return _usuarios;
            }
            set
            {
                if (!ReferenceEquals(_usuarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_usuarios != null)
                    {
                        _usuarios.CollectionChanged -= FixupUsuarios;
                    }
                    _usuarios = value;
                    if (_usuarios != null)
                    {
                        _usuarios.CollectionChanged += FixupUsuarios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Usuarios");
                    }
                }
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Any state other than Added or Deleted becomes Modified. For example, editing Nombre on
        /// an Unchanged survey makes it Modified, editing it on a new Added survey leaves it Added,
        /// and a Deleted survey stays Deleted.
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
        /// Raises PropertyChanged only and leaves the state alone. Relationship changes are
        /// recorded per item by the fixup handlers instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The explicit interface event forwards to the private field, so subscribers can attach
        /// only through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// ObjectChangeTracker is itself a DataMember, so the tracked state and recorded values
        /// travel with the entity when it is serialized.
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
            // Moves HandleObjectStateChanging from the old tracker to the new one, so only the
            // current tracker can trigger ClearNavigationProperties. Cascade-delete subscriptions
            // made for questions and results stay on the old tracker.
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
        /// Subscribed to this entity's own tracker. Only a new state of Deleted matters, and then
        /// every relationship collection is emptied.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #region Association Fixup

        /// <summary>
        /// Has the ObjectStateChanging signature. When the raising tracker's new state is Deleted,
        /// this survey calls MarkAsDeleted on itself; any other state is ignored.
        /// </summary>
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Every Fixup handler
        /// returns at once while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before the serializer fills members. Collections restored from the stream therefore
        /// skip back-reference fixup, tracking start-up and change records, because the stream
        /// already carries both sides of each link.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        /// <summary>
        /// Clears the flag before enabling tracking. Edits and collection changes made after
        /// deserialization go through the full fixup path and are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual, so a derived entity can clear further relationships. Each Clear goes through
        /// that collection's own CollectionChanged handling, and order matters only to the handlers
        /// it triggers.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Preguntas.Clear();
            Resultados.Clear();
            Productos.Clear();
            SucursalesDestino.Clear();
            Usuarios.Clear();
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps each question's Encuesta pointing at this survey and keeps the question hooked to
        /// this survey's state changes, recording additions and removals under "Preguntas" while
        /// tracking is on.
        /// </summary>
        private void FixupPreguntas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // NewItems is null for notifications that carry no added items, so the null check
            // skips them.
            if (e.NewItems != null)
            {
                foreach (EncuestaPregunta item in e.NewItems)
                {
                    // Sets the back-reference for every added question, whether or not tracking is
                    // on.
                    item.Encuesta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An untracked question added to a tracked survey starts tracking before
                        // it is recorded, so both sides end up tracked.
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Preguntas", item);
                    }
                    // Subscribed regardless of tracking, so deleting this survey will call each
                    // question's HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (EncuestaPregunta item in e.OldItems)
                {
                    // Clears the back-reference only if it still points here. A question that was
                    // already moved to another survey keeps its new owner.
                    if (ReferenceEquals(item.Encuesta, this))
                    {
                        item.Encuesta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Preguntas", item);
                    }
                    // Unsubscribes so a removed question is not marked deleted along with this
                    // survey.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Same steps as FixupPreguntas for results, recorded under "Resultados".
        /// </summary>
        private void FixupResultados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (EncuestaResultado item in e.NewItems)
                {
                    item.Encuesta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Resultados", item);
                    }
                    // As with questions, results are tied to this survey's state changes and
                    // follow it into deletion.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (EncuestaResultado item in e.OldItems)
                {
                    if (ReferenceEquals(item.Encuesta, this))
                    {
                        item.Encuesta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Resultados", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Mirrors each product into or out of the product's own Encuestas collection, and records
        /// the link change under "Productos" while tracking is on. It sets up no cascade delete.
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
                    // The Contains check keeps item.Encuestas from gaining a second copy of this
                    // survey when the product already lists it.
                    if (!item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // The Contains check means removing a product that does not list this survey
                    // leaves its Encuestas unchanged.
                    if (item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same many-to-many steps as FixupProductos for branches, recorded under
        /// "SucursalesDestino".
        /// </summary>
        private void FixupSucursalesDestino(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    if (!item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SucursalesDestino", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    if (item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SucursalesDestino", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same many-to-many steps as FixupProductos for users, recorded under "Usuarios".
        /// </summary>
        private void FixupUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Usuario item in e.NewItems)
                {
                    if (!item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Usuarios", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Usuario item in e.OldItems)
                {
                    if (item.Encuestas.Contains(this))
                    {
                        item.Encuestas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Usuarios", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Hashes by key once the key is positive, so two instances with the same ID share a hash.
        /// For example, ID 42 gives 42, while a new survey with ID 0 falls back to the
        /// reference-based base hash. In an unchecked context the cast keeps the low 32 bits, so ID
        /// 4294967297 hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }

            return base.GetHashCode();
        }
    }
}
