/*
 * Holds one tracked record with its key, date, number, audit fields, spare Dato values, row
 * version and three user foreign keys, plus links to lines, packing-list lines, orders and three
 * users. Each scalar setter passes the old value to the shared ObjectChangeTracker and then calls
 * OnPropertyChanged, which marks the entity Modified unless it is Added or Deleted. Reference
 * setters and collection CollectionChanged handlers run Fixup methods that keep the other end of
 * each relationship and the matching foreign key in step, and they record additions, removals and
 * original references. While deserialization is running, the IsDeserializing flag turns all of
 * these fixups off; afterwards OnDeserializedMethod turns tracking on. When the tracker moves to
 * Deleted, every navigation link is cleared.
 */
using System;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so an object reached
    /// by more than one path (for example a Usuario that lists this entity back) is written once
    /// and referenced after that. The KnownType attributes name the related entity types the
    /// serializer must accept inside this graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(PackingListLinea))]
    [KnownType(typeof(SurtidoLinea))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(Pedido))]
    public class Surtido: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// A read-only mirror of IDSurtido. The private setter has an empty body, so any value
        /// written to ID, including one written during deserialization, is dropped, and ID always
        /// equals the current IDSurtido.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return IDSurtido; }
            private set { }
        }

        /// <summary>
        /// Gives the key property's name as a static value and as an instance value; both return
        /// the same literal as the IDSurtido property name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDSurtido"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDSurtido"; } private set { } }

        /// <summary>
        /// Reports that the key is the single property IDSurtido, both statically and per instance;
        /// the instance setter ignores its input.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } private set { } }


    
        /// <summary>
        /// The primary key. While tracking is enabled, it can change only when the state is Added;
        /// in any other tracked state a different value throws. Example: an entity loaded with
        /// tracking on and state Unchanged, IDSurtido 3, throws on set to 5, while a new Added
        /// entity accepts it. Unlike the other scalars, its old value is not sent to
        /// RecordOriginalValue.
        /// </summary>
        [DataMember]
        public long IDSurtido
        {
            get { return _iDSurtido; }
            set
            {
                if (_iDSurtido != value)
                {
                    // The check runs only when the value really differs, so assigning the same key
                    // is always allowed, even on a tracked entity.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSurtido' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDSurtido = value;
                    OnPropertyChanged("IDSurtido");
                }
            }
        }
        private long _iDSurtido;
    
        /// <summary>
        /// Same pattern as the other scalars: compare, pass the old value to the tracker before the
        /// field is overwritten so the pre-change value is what gets recorded, assign, then notify.
        /// Assigning an equal value does nothing, so it does not mark the entity Modified.
        /// </summary>
        [DataMember]
        public DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                if (_fecha != value)
                {
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private DateTime _fecha;
    
        [DataMember]
        public string Numero
        {
            get { return _numero; }
            set
            {
                // C# string != compares text, so assigning a different string instance with the
                // same characters counts as no change.
                if (_numero != value)
                {
                    ChangeTracker.RecordOriginalValue("Numero", _numero);
                    _numero = value;
                    OnPropertyChanged("Numero");
                }
            }
        }
        private string _numero;
    
        /// <summary>
        /// Foreign key to the assigned user. When it changes outside deserialization and a loaded
        /// UsuarioAsignado has a different IDUsuario, the reference is dropped so key and reference
        /// cannot disagree. Example: UsuarioAsignado has IDUsuario 7 and the key is set to 9, so
        /// UsuarioAsignado becomes null, its fixup removes this entity from user 7's
        /// SurtidosAsignados, and the field then becomes 9.
        /// </summary>
        [DataMember]
        public long IDUsuarioAsignado
        {
            get { return _iDUsuarioAsignado; }
            set
            {
                if (_iDUsuarioAsignado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioAsignado", _iDUsuarioAsignado);
                    // Skipped during deserialization, where members arrive in serializer order and
                    // the reference may not be set yet or may be set after the key.
                    if (!IsDeserializing)
                    {
                        if (UsuarioAsignado != null && UsuarioAsignado.IDUsuario != value)
                        {
                            UsuarioAsignado = null;
                        }
                    }
                    _iDUsuarioAsignado = value;
                    OnPropertyChanged("IDUsuarioAsignado");
                }
            }
        }
        private long _iDUsuarioAsignado;
    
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
        private DateTime _fechaCreacion;
    
        /// <summary>
        /// Lifted comparison on Nullable: null against 5 differs, null against null is equal, so
        /// clearing an already-null modifier is a no-op.
        /// </summary>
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
        private Nullable<DateTime> _fechaModificacion;
    
        /// <summary>
        /// Lifted != on Nullable&lt;double&gt; compares the values when both are present, and NaN
        /// != NaN is true. Assigning NaN over NaN therefore still records a value and raises a
        /// change.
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

        /// <summary>
        /// Optimistic-concurrency token. The byte arrays are compared by reference, not by content,
        /// so a new array with identical bytes still counts as a change and is recorded. The array
        /// passed in is stored as is.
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
        /// Foreign key to the first controller user. It is reconciled with UsuarioControlador1 the
        /// same way IDUsuarioAsignado is with UsuarioAsignado: a mismatching loaded reference is
        /// cleared before the new key is stored.
        /// </summary>
        [DataMember]
        public long IDUsuarioControlador1
        {
            get { return _iDUsuarioControlador1; }
            set
            {
                if (_iDUsuarioControlador1 != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioControlador1", _iDUsuarioControlador1);
                    if (!IsDeserializing)
                    {
                        if (UsuarioControlador1 != null && UsuarioControlador1.IDUsuario != value)
                        {
                            UsuarioControlador1 = null;
                        }
                    }
                    _iDUsuarioControlador1 = value;
                    OnPropertyChanged("IDUsuarioControlador1");
                }
            }
        }
        private long _iDUsuarioControlador1;
    
        /// <summary>
        /// Foreign key to the second controller user. A loaded UsuarioControlador2 with a different
        /// IDUsuario is cleared first, except during deserialization.
        /// </summary>
        [DataMember]
        public long IDUsuarioControlador2
        {
            get { return _iDUsuarioControlador2; }
            set
            {
                if (_iDUsuarioControlador2 != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioControlador2", _iDUsuarioControlador2);
                    if (!IsDeserializing)
                    {
                        if (UsuarioControlador2 != null && UsuarioControlador2.IDUsuario != value)
                        {
                            UsuarioControlador2 = null;
                        }
                    }
                    _iDUsuarioControlador2 = value;
                    OnPropertyChanged("IDUsuarioControlador2");
                }
            }
        }
        private long _iDUsuarioControlador2;

        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// Created on first read and hooked to FixupPackingListLineas, so Add and Remove through
        /// this collection set or clear each item's Surtido. Replacing the whole collection throws
        /// while tracking is on, unless the tracker is in ManualPropertySet mode. The old
        /// collection is unhooked so later edits to it no longer touch this entity. The items
        /// already in a new collection get no fixup, because the handler reacts only to later
        /// CollectionChanged events.
        /// </summary>
        [DataMember]
        public TrackableCollection<PackingListLinea> PackingListLineas
        {
            get
            {
                if (_packingListLineas == null)
                {
                    _packingListLineas = new TrackableCollection<PackingListLinea>();
                    _packingListLineas.CollectionChanged += FixupPackingListLineas;
                }
                return _packingListLineas;
            }
            set
            {
                if (!ReferenceEquals(_packingListLineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Null is accepted here; the next read of the getter then creates a fresh
                    // empty collection.
                    if (_packingListLineas != null)
                    {
                        _packingListLineas.CollectionChanged -= FixupPackingListLineas;
                    }
                    _packingListLineas = value;
                    if (_packingListLineas != null)
                    {
                        _packingListLineas.CollectionChanged += FixupPackingListLineas;
                    }
                    // In ManualPropertySet mode the swap happens without a notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PackingListLineas");
                    }
                }
            }
        }
        private TrackableCollection<PackingListLinea> _packingListLineas;
        
        /// <summary>
        /// Lines of this entity. Same lazy creation, replacement rule and handler swap as
        /// PackingListLineas, wired to FixupLineas.
        /// </summary>
        [DataMember]
        public TrackableCollection<SurtidoLinea> Lineas
        {
            get
            {
                if (_lineas == null)
                {
                    _lineas = new TrackableCollection<SurtidoLinea>();
                    _lineas.CollectionChanged += FixupLineas;
                }
                return _lineas;
            }
            set
            {
                if (!ReferenceEquals(_lineas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_lineas != null)
                    {
                        _lineas.CollectionChanged -= FixupLineas;
                    }
                    _lineas = value;
                    if (_lineas != null)
                    {
                        _lineas.CollectionChanged += FixupLineas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Lineas");
                    }
                }
            }
        }
        private TrackableCollection<SurtidoLinea> _lineas;
        
        /// <summary>
        /// Reference to the assigned user. The previous value is captured before the field changes
        /// so the fixup can detach this entity from the old user. In ManualPropertySet mode only
        /// the field changes: no fixup, no foreign-key update and no notification.
        /// </summary>
        [DataMember]
        public Usuario UsuarioAsignado
        {
            get { return _usuarioAsignado; }
            set
            {
                if (!ReferenceEquals(_usuarioAsignado, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuarioAsignado;
                    _usuarioAsignado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioAsignado(previousValue);
                        OnNavigationPropertyChanged("UsuarioAsignado");
                    }
                }
            }
        }
        private Usuario _usuarioAsignado;
        
        /// <summary>
        /// First controller user. It follows the same set, fixup and notify sequence as
        /// UsuarioAsignado, through FixupUsuarioControlador1.
        /// </summary>
        [DataMember]
        public Usuario UsuarioControlador1
        {
            get { return _usuarioControlador1; }
            set
            {
                if (!ReferenceEquals(_usuarioControlador1, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuarioControlador1;
                    _usuarioControlador1 = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioControlador1(previousValue);
                        OnNavigationPropertyChanged("UsuarioControlador1");
                    }
                }
            }
        }
        private Usuario _usuarioControlador1;
        
        /// <summary>
        /// Second controller user. It follows the same sequence through FixupUsuarioControlador2.
        /// </summary>
        [DataMember]
        public Usuario UsuarioControlador2
        {
            get { return _usuarioControlador2; }
            set
            {
                if (!ReferenceEquals(_usuarioControlador2, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuarioControlador2;
                    _usuarioControlador2 = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioControlador2(previousValue);
                        OnNavigationPropertyChanged("UsuarioControlador2");
                    }
                }
            }
        }
        private Usuario _usuarioControlador2;
        
        /// <summary>
        /// Orders linked many-to-many. Its fixup adds and removes this entity in each Pedido's own
        /// Surtidos collection instead of setting a single back-reference. Replacement rules are as
        /// for PackingListLineas.
        /// </summary>
        [DataMember]
        public TrackableCollection<Pedido> Pedidos
        {
            get
            {
                if (_pedidos == null)
                {
                    _pedidos = new TrackableCollection<Pedido>();
                    _pedidos.CollectionChanged += FixupPedidos;
                }
                return _pedidos;
            }
            set
            {
                if (!ReferenceEquals(_pedidos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged -= FixupPedidos;
                    }
                    _pedidos = value;
                    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged += FixupPedidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Pedidos");
                    }
                }
            }
        }
        private TrackableCollection<Pedido> _pedidos;

        #endregion
        #region ChangeTracking

        /// <summary>
        /// Used by scalar setters. It moves the state to Modified unless the entity is Added (a new
        /// row stays an insert) or Deleted (a delete is not turned back into an update), then
        /// raises PropertyChanged.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
               ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Used by navigation setters. It only raises PropertyChanged and leaves the state alone; a
        /// reference change reaches the state through the foreign-key setter that its fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so listeners must subscribe through an INotifyPropertyChanged
        /// reference; the handlers are stored in the private _propertyChanged event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on first access. Every setter reads it, so the first write creates it. Assigning
        /// a tracker moves the ObjectStateChanging subscription from the old one to the new one, so
        /// only the current tracker can trigger clearing on delete. Assigning null makes the next
        /// read create a fresh tracker.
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
        /// When the new state is Deleted, all navigation links are dropped, and their fixups remove
        /// this entity from users, orders and lines.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// When attached to another entity's ObjectStateChanging, it marks this entity deleted as
        /// soon as that entity's new state is Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// True only between the two serialization callbacks below; every fixup and foreign-key
        /// reconciliation checks it and stands down while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Runs before any member is populated, so the setters called by the serializer skip fixup.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After the graph is rebuilt, fixups are enabled again and tracking is switched on. From
        /// then on, a key change throws unless the state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Reference links are set to null through their public setters, so each runs its fixup and
        /// drops this entity from the user's matching collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            PackingListLineas.Clear();
            Lineas.Clear();
            UsuarioAsignado = null;
            UsuarioControlador1 = null;
            UsuarioControlador2 = null;
            Pedidos.Clear();
        }
    
        /// <summary>
        /// Keeps the assigned user's side and the foreign key in step after UsuarioAsignado
        /// changes. It removes this entity from the previous user's SurtidosAsignados, adds it to
        /// the new user's collection if it is not already there, and copies that user's IDUsuario
        /// into IDUsuarioAsignado. When a key already matches the user, that setter does not clear
        /// the reference again.
        /// </summary>
        private void FixupUsuarioAsignado(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks stop a second removal or a duplicate add when the other side of
            // the relationship has already done its part.
            if (previousValue != null && previousValue.SurtidosAsignados.Contains(this))
            {
                previousValue.SurtidosAsignados.Remove(this);
            }
    
            if (UsuarioAsignado != null)
            {
                if (!UsuarioAsignado.SurtidosAsignados.Contains(this))
                {
                    UsuarioAsignado.SurtidosAsignados.Add(this);
                }
                // Setting a null reference does not reset the foreign key, so clearing
                // UsuarioAsignado leaves IDUsuarioAsignado at its old number.
                IDUsuarioAsignado = UsuarioAsignado.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Note: The original value may be incidentally recorded based on the other half of the relationship
                // being changed first--e.g. posts.Add(post) will also record the change of post.Blog from
                // its original value to the post's entity key. When the blogs reference is changed afterwards the
                // original value of this reference will be restored in the next statement, and so the change
                // will revert.
                // Ignoring duplicate changes is what we want here since even though the end result of the
                // relationship is the same we still want to record that changing the blogs reference would
                // set the foreign key of Post and not the body.
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioAsignado")
                    && ChangeTracker.OriginalValues["UsuarioAsignado"] == UsuarioAsignado)
                {
                    // Example: the original user is A. Setting the reference to B records A;
                    // setting it back to A finds A stored and equal to the current reference, so
                    // the entry is removed and the net change disappears.
                    ChangeTracker.OriginalValues.Remove("UsuarioAsignado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioAsignado", previousValue);
                }
                // A newly linked user that was not being tracked starts tracking, so its own later
                // edits are recorded too.
                if (UsuarioAsignado != null && !UsuarioAsignado.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioAsignado.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupUsuarioAsignado for the first controller, using the user's
        /// SurtidosControlador1 collection and IDUsuarioControlador1.
        /// </summary>
        private void FixupUsuarioControlador1(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SurtidosControlador1.Contains(this))
            {
                previousValue.SurtidosControlador1.Remove(this);
            }
    
            if (UsuarioControlador1 != null)
            {
                if (!UsuarioControlador1.SurtidosControlador1.Contains(this))
                {
                    UsuarioControlador1.SurtidosControlador1.Add(this);
                }
                IDUsuarioControlador1 = UsuarioControlador1.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Note: The original value may be incidentally recorded based on the other half of the relationship
                // being changed first--e.g. posts.Add(post) will also record the change of post.Blog from
                // its original value to the post's entity key. When the blogs reference is changed afterwards the
                // original value of this reference will be restored in the next statement, and so the change
                // will revert.
                // Ignoring duplicate changes is what we want here since even though the end result of the
                // relationship is the same we still want to record that changing the blogs reference would
                // set the foreign key of Post and not the body.
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioControlador1")
                    && ChangeTracker.OriginalValues["UsuarioControlador1"] == UsuarioControlador1)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioControlador1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioControlador1", previousValue);
                }
                if (UsuarioControlador1 != null && !UsuarioControlador1.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioControlador1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for the second controller, using SurtidosControlador2 and
        /// IDUsuarioControlador2.
        /// </summary>
        private void FixupUsuarioControlador2(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SurtidosControlador2.Contains(this))
            {
                previousValue.SurtidosControlador2.Remove(this);
            }
    
            if (UsuarioControlador2 != null)
            {
                if (!UsuarioControlador2.SurtidosControlador2.Contains(this))
                {
                    UsuarioControlador2.SurtidosControlador2.Add(this);
                }
                IDUsuarioControlador2 = UsuarioControlador2.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Note: The original value may be incidentally recorded based on the other half of the relationship
                // being changed first--e.g. posts.Add(post) will also record the change of post.Blog from
                // its original value to the post's entity key. When the blogs reference is changed afterwards the
                // original value of this reference will be restored in the next statement, and so the change
                // will revert.
                // Ignoring duplicate changes is what we want here since even though the end result of the
                // relationship is the same we still want to record that changing the blogs reference would
                // set the foreign key of Post and not the body.
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioControlador2")
                    && ChangeTracker.OriginalValues["UsuarioControlador2"] == UsuarioControlador2)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioControlador2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioControlador2", previousValue);
                }
                if (UsuarioControlador2 != null && !UsuarioControlador2.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioControlador2.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handles CollectionChanged for PackingListLineas. Each added item points its Surtido at
        /// this entity; when tracking is on, the item is made to track and the addition is
        /// recorded. Each removed item has its Surtido cleared, and when tracking is on the removal
        /// is recorded.
        /// </summary>
        private void FixupPackingListLineas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PackingListLinea item in e.NewItems)
                {
                    item.Surtido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PackingListLineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PackingListLinea item in e.OldItems)
                {
                    // The item is detached only if it still points here. An item already moved to
                    // another owner keeps its new owner when it leaves this collection.
                    if (ReferenceEquals(item.Surtido, this))
                    {
                        item.Surtido = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PackingListLineas", item);
                    }
                }
            }
        }

        /// <summary>
        /// Handles CollectionChanged for Lineas, with the same steps as FixupPackingListLineas: set
        /// or clear each item's Surtido and record the addition or removal under "Lineas".
        /// </summary>
        private void FixupLineas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (SurtidoLinea item in e.NewItems)
                {
                    item.Surtido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Lineas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SurtidoLinea item in e.OldItems)
                {
                    if (ReferenceEquals(item.Surtido, this))
                    {
                        item.Surtido = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Lineas", item);
                    }
                }
            }
        }

        /// <summary>
        /// Handles CollectionChanged for Pedidos. Since the link is many-to-many, it mirrors each
        /// change in the order's own Surtidos collection; the Contains guards stop duplicates and
        /// repeated removals when the other side has already updated. Additions and removals are
        /// recorded under "Pedidos" while tracking is on.
        /// </summary>
        private void FixupPedidos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Pedido item in e.NewItems)
                {
                    if (!item.Surtidos.Contains(this))
                    {
                        item.Surtidos.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Pedido item in e.OldItems)
                {
                    if (item.Surtidos.Contains(this))
                    {
                        item.Surtidos.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item);
                    }
                }
            }
        }

        #endregion
        #region Equality / Hashcode

        /// <summary>
        /// Uses the key once it is positive, and the default object hash before that, so an unsaved
        /// entity hashes by identity. The long is cast to int, which keeps only the low 32 bits: ID
        /// 42 gives 42, while ID 4294967297 gives 1.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        #endregion
    }
}
