/*
 * Holds one answered question within a survey result. It stores the keys of the result, the
 * question, the chosen answer and an optional product, along with a free-text comment, audit
 * fields, and an object reference for each of those four links. Scalar setters compare the new
 * value with the old one, pass the old value to the change tracker, store the new one and raise
 * PropertyChanged, which also moves the tracker to Modified. Reference setters swap the field and
 * then run a Fixup method: it takes this object out of the old partner's collection, adds it to
 * the new partner's, copies the partner's key into the matching ID property and records the
 * previous reference. Deserialization callbacks suppress every fixup until the object is read,
 * then switch tracking on, and a move to Deleted nulls all four references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference makes DataContract serialization keep object identity, so a graph where this
    /// object and its partners point at each other round-trips without duplicates or endless
    /// nesting; the KnownType list names the partner types that may appear in that graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(EncuestaPregRespuesta))]
    [KnownType(typeof(EncuestaPregunta))]
    [KnownType(typeof(EncuestaResultado))]
    [KnownType(typeof(Producto))]
    public class EncuestaResultPreg : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        private long _iDEncResultPreg;
        private long _iDResultado;
        private long _iDPregunta;
        private long _iDRespuesta;
        /// <summary>
        /// Nullable because the product link is optional; FixupProducto sets it to null when
        /// Producto is cleared, while the other three keys keep their last value.
        /// </summary>
        private long? _iDProducto;
        private string _comentarios;
        private long _usrCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        /// <summary>
        /// Held as an array reference, and the setter compares references, so only assigning a
        /// different array counts as a change; editing bytes inside the current array records
        /// nothing.
        /// </summary>
        private byte[] _rowVersion;
        private DateTime _fechaCreacion;
        private EncuestaPregRespuesta _respuesta;
        private EncuestaPregunta _pregunta;
        private EncuestaResultado _resultado;
        private Producto _producto;

        /// <summary>
        /// Read-only alias of IDEncResultPreg, which GetHashCode uses.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return IDEncResultPreg; }
        }
    
        /// <summary>
        /// These four members describe the key to generic code: its name is always IDEncResultPreg
        /// and it is a single property, reachable from both static and instance context.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDEncResultPreg"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDEncResultPreg"; }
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
        public long IDEncResultPreg
        {
            get
            {
                return _iDEncResultPreg;
            }
            set
            {
                if (_iDEncResultPreg != value)
                {
                    // Once tracking is on, the key may change only while the object is in the
                    // Added state. For example, a tracked Modified object with key 7 throws on any
                    // new value, while an untracked one accepts it.
                    if ((ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added))
                    {
                        throw new InvalidOperationException("The property 'IDEncResultPreg' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDEncResultPreg = value;
                    OnPropertyChanged("IDEncResultPreg");
                }
            }
        }
    
        [DataMember]
        public long IDResultado
        {
            get
            {
                return _iDResultado;
            }
            set
            {
                if (_iDResultado != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // tracker sees the previous key rather than the new one.
                    ChangeTracker.RecordOriginalValue("IDResultado", _iDResultado);
                    // If a loaded Resultado has a different key, it is detached so that reference
                    // and key never disagree. For example, with Resultado.IDEncResultado 5,
                    // setting 9 nulls Resultado, whose fixup removes this object from that
                    // result's ResultadosPreguntas; the field then becomes 9. When FixupResultado
                    // itself calls this setter, the keys already match, so the reference stays and
                    // the calls do not loop.
                    if (!IsDeserializing && Resultado != null && Resultado.IDEncResultado != value)
                    {
                        Resultado = null;
                    }
                    _iDResultado = value;
                    OnPropertyChanged("IDResultado");
                }
            }
        }
    
        [DataMember]
        public long IDPregunta
        {
            get
            {
                return _iDPregunta;
            }
            set
            {
                if (_iDPregunta != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPregunta", _iDPregunta);
                    // Same detach rule as IDResultado, compared against Pregunta.IDEncPregunta.
                    if (!IsDeserializing && Pregunta != null && Pregunta.IDEncPregunta != value)
                    {
                        Pregunta = null;
                    }
                    _iDPregunta = value;
                    OnPropertyChanged("IDPregunta");
                }
            }
        }
    
        [DataMember]
        public long IDRespuesta
        {
            get
            {
                return _iDRespuesta;
            }
            set
            {
                if (_iDRespuesta != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRespuesta", _iDRespuesta);
                    // Same detach rule, compared against Respuesta.IDEncPregRespuesta.
                    if (!IsDeserializing && Respuesta != null && Respuesta.IDEncPregRespuesta != value)
                    {
                        Respuesta = null;
                    }
                    _iDRespuesta = value;
                    OnPropertyChanged("IDRespuesta");
                }
            }
        }
    
        [DataMember]
        public long? IDProducto
        {
            get
            {
                return _iDProducto;
            }
            set
            {
                if (_iDProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProducto", _iDProducto);
                    // Same detach rule for the optional product, comparing nullable keys.
                    if (!IsDeserializing && this.Producto != null && this.Producto.IDProducto != value)
                    {
                        this.Producto = null;
                    }
                    _iDProducto = value;
                    OnPropertyChanged("IDProducto");
                }
            }
        }
    
        [DataMember]
        public string Comentarios
        {
            get
            {
                return _comentarios;
            }
            set
            {
                // The string comparison checks contents, so assigning equal text records no change
                // and raises no event.
                if (_comentarios != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
                    _comentarios = value;
                    OnPropertyChanged("Comentarios");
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

        [DataMember]
        public EncuestaPregRespuesta Respuesta
        {
            get { return _respuesta; }
            set
            {
                // With ManualPropertySet on, only the field is swapped: there is no fixup, no
                // collection sync and no event, and previousValue stays null. Otherwise the
                // previous reference is captured before the store, so FixupRespuesta can take this
                // object out of it.
                if (!ReferenceEquals(_respuesta, value))
                {
                    var previousValue = default(EncuestaPregRespuesta);
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _respuesta;
                    }
                    _respuesta = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRespuesta(previousValue);
                        OnNavigationPropertyChanged("Respuesta");
                    }
                }
            }
        }
    
        [DataMember]
        public EncuestaPregunta Pregunta
        {
            get { return _pregunta; }
            set
            {
                // Same swap-then-fixup pattern as Respuesta.
                if (!ReferenceEquals(_pregunta, value))
                {
                    var previousValue = default(EncuestaPregunta);
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _pregunta;
                    }
                    _pregunta = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPregunta(previousValue);
                        OnNavigationPropertyChanged("Pregunta");
                    }
                }
            }
        }
    
        [DataMember]
        public EncuestaResultado Resultado
        {
            get { return _resultado; }
            set
            {
                // Same swap-then-fixup pattern as Respuesta.
                if (!ReferenceEquals(_resultado, value))
                {
                    var previousValue = default(EncuestaResultado);
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _resultado;
                    }
                    _resultado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupResultado(previousValue);
                        OnNavigationPropertyChanged("Resultado");
                    }
                }
            }
        }
    
        [DataMember]
        public Producto Producto
        {
            get { return _producto; }
            set
            {
                // Same swap-then-fixup pattern as Respuesta; its fixup can also null IDProducto.
                if (!ReferenceEquals(_producto, value))
                {
                    var previousValue = default(Producto);
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _producto;
                    }
                    _producto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProducto(previousValue);
                        OnNavigationPropertyChanged("Producto");
                    }
                }
            }
        }


        /// <summary>
        /// Any scalar change moves the tracker to Modified unless it is Added or Deleted. Those two
        /// states are kept, so a new object stays an insert and a deleted one stays deleted.
        /// Listeners are then notified through the explicitly implemented event.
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
        /// Reference changes notify listeners but leave the state alone. The state moves only when
        /// a fixup writes the matching key property through its setter.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers reach it through an
        /// INotifyPropertyChanged reference; both raise methods invoke the private field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;


        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging; every setter that changes
        /// a value reads it, so the object gets a tracker the first time it is modified. The setter
        /// moves the handler from the old tracker to the new one, so a tracker assigned by
        /// deserialization or by a caller still triggers cleanup on delete.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// On a move to Deleted, all four references are nulled, and through the fixups this object
        /// leaves the collections of its result, question, answer and product.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Meant to be attached to another object's ObjectStateChanging event, as
        /// EncuestaTipoPregunta does with its Respuestas items. When that object becomes Deleted,
        /// this one is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {        
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is set,
        /// fixups return at once and key setters never detach references, so members read in any
        /// order do not undo each other.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on only after the whole object is read, so restoring values is not
        /// itself recorded as changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Assigning through the properties rather than the fields is what runs each fixup; for
        /// Producto the fixup also sets IDProducto to null.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            Respuesta = null;
            Pregunta = null;
            Resultado = null;
            this.Producto = null;
        }
    
        /// <summary>
        /// Keeps both ends in step. This object leaves the old answer's ResultadosPreguntas and
        /// joins the new one's, where the Contains checks prevent a duplicate entry; IDRespuesta
        /// then copies the new answer's key. Setting Respuesta to null only detaches it, and
        /// IDRespuesta keeps its last value.
        /// </summary>
        private void FixupRespuesta(EncuestaPregRespuesta previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ResultadosPreguntas.Contains(this))
            {
                previousValue.ResultadosPreguntas.Remove(this);
            }

            if (Respuesta != null)
            {
                if (!Respuesta.ResultadosPreguntas.Contains(this))
                {
                    Respuesta.ResultadosPreguntas.Add(this);
                }
                IDRespuesta = Respuesta.IDEncPregRespuesta;
            }

            // Reverting counts as no change: if the stored original equals the current answer, the
            // entry is dropped; otherwise the previous answer is recorded. For example, with
            // original A, setting B records A, and setting back to A finds A equal to the current
            // value and removes the entry. A newly attached answer that is not yet tracking is
            // started, so its own edits are recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Respuesta")
                    && (ChangeTracker.OriginalValues["Respuesta"] == Respuesta))
                {
                    ChangeTracker.OriginalValues.Remove("Respuesta");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Respuesta", previousValue);
                }
                if (Respuesta != null && !Respuesta.ChangeTracker.ChangeTrackingEnabled)
                {
                    Respuesta.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupRespuesta, run against the question's Resultados collection and
        /// IDPregunta.
        /// </summary>
        private void FixupPregunta(EncuestaPregunta previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Resultados.Contains(this))
            {
                previousValue.Resultados.Remove(this);
            }

            if (Pregunta != null)
            {
                if (!Pregunta.Resultados.Contains(this))
                {
                    Pregunta.Resultados.Add(this);
                }
                IDPregunta = Pregunta.IDEncPregunta;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pregunta")
                    && (ChangeTracker.OriginalValues["Pregunta"] == Pregunta))
                {
                    ChangeTracker.OriginalValues.Remove("Pregunta");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pregunta", previousValue);
                }
                if (Pregunta != null && !Pregunta.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pregunta.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupRespuesta, run against the result's ResultadosPreguntas collection
        /// and IDResultado.
        /// </summary>
        private void FixupResultado(EncuestaResultado previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ResultadosPreguntas.Contains(this))
            {
                previousValue.ResultadosPreguntas.Remove(this);
            }

            if (Resultado != null)
            {
                if (!Resultado.ResultadosPreguntas.Contains(this))
                {
                    Resultado.ResultadosPreguntas.Add(this);
                }
                IDResultado = Resultado.IDEncResultado;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Resultado")
                    && (ChangeTracker.OriginalValues["Resultado"] == Resultado))
                {
                    ChangeTracker.OriginalValues.Remove("Resultado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Resultado", previousValue);
                }
                if (Resultado != null && !Resultado.ChangeTracker.ChangeTrackingEnabled)
                {
                    Resultado.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Unlike the other fixups, this one clears the key. With no product and skipKeys false,
        /// IDProducto becomes null, so Producto = null leaves no product key behind. The Producto
        /// setter calls it without skipKeys, so that path always clears.
        /// </summary>
        private void FixupProducto(Producto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ResultadosPreguntasEncuesta.Contains(this))
            {
                previousValue.ResultadosPreguntasEncuesta.Remove(this);
            }

            if (this.Producto != null)
            {
                if (!this.Producto.ResultadosPreguntasEncuesta.Contains(this))
                {
                    this.Producto.ResultadosPreguntasEncuesta.Add(this);
                }
                IDProducto = this.Producto.IDProducto;
            }
            else if (!skipKeys)
            {
                IDProducto = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Producto")
                    && (ChangeTracker.OriginalValues["Producto"] == this.Producto))
                {
                    ChangeTracker.OriginalValues.Remove("Producto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Producto", previousValue);
                }
                if (this.Producto != null && !this.Producto.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Producto.StartTracking();
                }
            }
        }

        /// <summary>
        /// Positive keys hash to themselves; for example, ID 42 gives 42, so separately loaded
        /// copies of the same row share a hash. An ID of 0 or less falls back to the default object
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)this.ID;
            return base.GetHashCode();
        }
    }
}
