/*
 * Holds one survey result as a self-tracking entity. Setters for scalar keys and foreign keys pass
 * old values to the ObjectChangeTracker and mark the object Modified. The Encuesta, Sucursal,
 * Usuario and ResultadosPreguntas navigation properties use Fixup methods to keep both ends of
 * each association, and the matching foreign-key value, in step. While deserializing,
 * IsDeserializing suppresses those fixups; once the graph is loaded, change tracking is switched
 * on. When the tracker moves to Deleted, navigation properties are cleared, and child
 * EncuestaResultPreg items subscribed to this tracker mark themselves deleted as well.
 */
using MileLio.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the DataContractSerializer preserve object identity, so the cyclic
    /// graph (result to Encuesta to its Resultados and back to this result) serializes as
    /// references instead of recursing; the KnownType entries list the related entity types the
    /// serializer may meet in that graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Encuesta))]
    [KnownType(typeof(EncuestaResultPreg))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Usuario))]
    public class EncuestaResultado : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// ID is a read-only alias of IDEncResultado; the empty private setter lets the serializer
        /// treat it as a data member, and any incoming value for it is discarded on
        /// deserialization.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDEncResultado; }
            private set { }
        }
    
        /// <summary>
        /// The static and instance members return the same constants, so code can ask for the key
        /// property's name and whether the key has a single column with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDEncResultado"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDEncResultado"; } private set { } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } private set { } }
    
    
        [DataMember]
        public long IDEncResultado
        {
            get { return _iDEncResultado; }
            set
            {
                // The body runs only on a real change; with tracking on, the key can change only
                // while the object is Added, so an Unchanged or Modified result throws before the
                // field is touched.
                if (_iDEncResultado != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDEncResultado' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDEncResultado = value;
                    // Going through OnPropertyChanged means a key set on an Added entity leaves it
                    // Added, while an untracked one may still move to Modified.
                    OnPropertyChanged("IDEncResultado");
                }
            }
        }
        private long _iDEncResultado;
    
        [DataMember]
        public long IDEncuesta
        {
            get { return _iDEncuesta; }
            set
            {
                if (_iDEncuesta != value)
                {
                    // The old value is handed to the tracker before the field is overwritten, so
                    // the tracker sees the value from before this change.
                    ChangeTracker.RecordOriginalValue("IDEncuesta", _iDEncuesta);
                    if (!IsDeserializing)
                    {
                        // If the loaded Encuesta no longer matches the new key, the reference is
                        // dropped so navigation and key cannot disagree; FixupEncuesta then
                        // removes this result from that Encuesta's Resultados. This is skipped
                        // during deserialization because members may arrive in any order.
                        if (Encuesta != null && Encuesta.IDEncuesta != value)
                        {
                            Encuesta = null;
                        }
                    }
                    _iDEncuesta = value;
                    OnPropertyChanged("IDEncuesta");
                }
            }
        }
        private long _iDEncuesta;
    
        [DataMember]
        public long IDUsuario
        {
            get { return _iDUsuario; }
            set
            {
                if (_iDUsuario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario);
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDEncuesta: a Usuario whose IDUsuario differs from the
                        // new value is detached, which runs FixupUsuario on the old user.
                        if (Usuario != null && Usuario.IDUsuario != value)
                        {
                            Usuario = null;
                        }
                    }
                    _iDUsuario = value;
                    OnPropertyChanged("IDUsuario");
                }
            }
        }
        private long _iDUsuario;
    
        [DataMember]
        public Nullable<long> IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
                        // Clearing Sucursal here runs FixupSucursal, which itself sets IDSucursal
                        // to null through this setter before the outer call stores value. With an
                        // old key of 3 and a new key of 7, listeners see IDSucursal change to null
                        // and then to 7.
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private Nullable<long> _iDSucursal;
    
        [DataMember]
        public System.DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                // Fecha, Finalizada and the audit fields below only record the original value and
                // raise notification; they touch no association.
                if (_fecha != value)
                {
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private System.DateTime _fecha;
    
        [DataMember]
        public bool Finalizada
        {
            get { return _finalizada; }
            set
            {
                if (_finalizada != value)
                {
                    ChangeTracker.RecordOriginalValue("Finalizada", _finalizada);
                    _finalizada = value;
                    OnPropertyChanged("Finalizada");
                }
            }
        }
        private bool _finalizada;
    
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // bytes still records an original value and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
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

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Encuesta Encuesta
        {
            get { return _encuesta; }
            set
            {
                // previousValue is kept so FixupEncuesta can remove this result from the old
                // Encuesta's collection. With ManualPropertySet on, only the field is assigned and
                // no fixup or notification happens.
                if (!ReferenceEquals(_encuesta, value))
                {
                    var previousValue = _encuesta;
                    _encuesta = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEncuesta(previousValue);
                        OnNavigationPropertyChanged("Encuesta");
                    }
                }
            }
        }
        private Encuesta _encuesta;
    
        [DataMember]
        public TrackableCollection<EncuestaResultPreg> ResultadosPreguntas
        {
            get
            {
                // The collection is created lazily and wired to FixupResultadosPreguntas at once,
                // so every item added through it gets its back-reference and cascade subscription.
                if (_resultadosPreguntas == null)
                {
                    _resultadosPreguntas = new TrackableCollection<EncuestaResultPreg>();
                    _resultadosPreguntas.CollectionChanged += FixupResultadosPreguntas;
                }
                return _resultadosPreguntas;
            }
            set
            {
                if (!ReferenceEquals(_resultadosPreguntas, value))
                {
                    // The whole collection may not be replaced while tracking is on, unless the
                    // tracker is in manual set mode, because the tracker's collection bookkeeping
                    // is tied to the existing instance.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
            
                    // Handlers move with the collection: items of the old collection stop
                    // listening for this entity's deletion and items of the new one start, so only
                    // current children cascade-delete with this result.
                    if (_resultadosPreguntas != null)
                    {
                        _resultadosPreguntas.CollectionChanged -= FixupResultadosPreguntas;
                        foreach (var item in _resultadosPreguntas)
                        {
                            this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _resultadosPreguntas = value;
                    if (_resultadosPreguntas != null)
                    {
                        _resultadosPreguntas.CollectionChanged += FixupResultadosPreguntas;
                        foreach (var item in _resultadosPreguntas)
                        {
                            this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ResultadosPreguntas");
                    }
                }
            }
        }
        private TrackableCollection<EncuestaResultPreg> _resultadosPreguntas;
    
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                // Same pattern as Encuesta: the previous Sucursal is kept for FixupSucursal, which
                // also syncs or clears the nullable IDSucursal.
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;
    
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                // Same pattern again; FixupUsuario updates the user's ResultadosEncuesta
                // collection and IDUsuario.
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states are kept as they are; any other state becomes Modified, so
            // setting Fecha on a new, Added result leaves it Added.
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
        /// Navigation changes raise notification without changing State; the Fixup methods record
        /// them in OriginalValues instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface.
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
                // The tracker is created on first use and subscribed to at once, which lets the
                // entity react to its own deletion even if no tracker was ever assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker; 
            }
            set 
            {
                // Because ChangeTracker is a data member, deserialization assigns it through this
                // setter; moving the subscription keeps HandleObjectStateChanging attached to the
                // current tracker only.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On deletion the entity detaches from its parents and empties its child collection,
            // so related objects stop referring to it.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// IsDeserializing is set by the serialization callbacks below and checked by the key
        /// setters and every Fixup method.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is assigned, so the setters and fixups invoked during
            // deserialization leave the incoming graph's collections and keys as they were sent.
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is enabled only after all members are in place, so changes made after a
            // round trip are recorded while the loaded values themselves are not.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its property setter and runs its fixup; setting
            // Sucursal to null also clears IDSucursal, while the non-nullable IDEncuesta and
            // IDUsuario keep their values.
            Encuesta = null;
            ResultadosPreguntas.Clear();
            Sucursal = null;
            Usuario = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupEncuesta(Encuesta previousValue)
        {
            // Returns early during deserialization so membership in Resultados is not altered
            // while the graph is still being built.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this result from the old Encuesta's Resultados only if it is still listed
            // there.
            if (previousValue != null && previousValue.Resultados.Contains(this))
            {
                previousValue.Resultados.Remove(this);
            }
    
            if (Encuesta != null)
            {
                // The Contains check keeps the result from appearing twice when the Encuesta side
                // has already added it.
                if (!Encuesta.Resultados.Contains(this))
                {
                    Encuesta.Resultados.Add(this);
                }
                // The foreign key follows the new navigation value, so assigning an Encuesta with
                // IDEncuesta 12 sets IDEncuesta to 12 through its setter.
                if (IDEncuesta != Encuesta.IDEncuesta)
                {
                    IDEncuesta = Encuesta.IDEncuesta;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the value stored as original, the entry is
                // removed because nothing has changed. Example: Encuesta A is replaced by B, which
                // records A; setting A again finds A and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Encuesta")
                    && (ChangeTracker.OriginalValues["Encuesta"] == Encuesta))
                {
                    ChangeTracker.OriginalValues.Remove("Encuesta");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Encuesta", previousValue);
                }
                // A newly attached Encuesta starts tracking as well, so its later changes are
                // recorded alongside this entity's.
                if (Encuesta != null && !Encuesta.ChangeTracker.ChangeTrackingEnabled)
                {
                    Encuesta.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// skipKeys defaults to false and every call in this class uses that default, so a null
        /// Sucursal also clears IDSucursal.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {    
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ResultadosEncuestas.Contains(this))
            {
                previousValue.ResultadosEncuestas.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.ResultadosEncuestas.Contains(this))
                {
                    Sucursal.ResultadosEncuestas.Add(this);
                }
                // Only a non-null Sucursal copies its key; for example, assigning a Sucursal with
                // IDSucursal 4 sets IDSucursal to 4.
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
            else if (!skipKeys)
            {
                // Allowed only because IDSucursal is nullable; Encuesta and Usuario have no such
                // branch, and their keys keep the last value.
                IDSucursal = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupEncuesta for the user association, keeping ResultadosEncuesta, IDUsuario
        /// and the "Usuario" original value in step.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ResultadosEncuesta.Contains(this))
            {
                previousValue.ResultadosEncuesta.Remove(this);
            }
    
            if (Usuario != null)
            {
                if (!Usuario.ResultadosEncuesta.Contains(this))
                {
                    Usuario.ResultadosEncuesta.Add(this);
                }
                if (IDUsuario != Usuario.IDUsuario)
                {
                    IDUsuario = Usuario.IDUsuario;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario")
                    && (ChangeTracker.OriginalValues["Usuario"] == Usuario))
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }
    
        private void FixupResultadosPreguntas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added item is pointed back at this result, brought under tracking if
                // tracking is on, recorded as a collection addition, and subscribed to this
                // result's state changes for cascade delete.
                foreach (EncuestaResultPreg item in e.NewItems)
                {
                    item.Resultado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ResultadosPreguntas", item);
                    }
                    this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EncuestaResultPreg item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another result keeps its new parent.
                    if (ReferenceEquals(item.Resultado, this))
                    {
                        item.Resultado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ResultadosPreguntas", item);
                    }
                    // Unsubscribing stops a removed item from being deleted when this result is
                    // later deleted.
                    this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

        #region Hash
        
        public override int GetHashCode()
        {
            // A positive key is cast to int, so ID 5 hashes to 5, and under the default unchecked
            // context 4294967301 also hashes to 5. An unsaved entity with ID 0 falls back to the
            // reference hash, so its hash changes once a positive key is assigned.
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        #endregion
    }
}
