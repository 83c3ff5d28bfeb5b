/*
 * Self-tracking data-contract entity for a single entry/exit record tied to a Sucursal, a Usuario
 * and an optional TipoEmpleado. Each scalar setter records the old value in ChangeTracker and then
 * raises OnPropertyChanged, which moves the entity to Modified. Foreign-key setters drop a loaded
 * navigation object whose ID no longer matches. Navigation setters run a Fixup method that keeps
 * the related object's EntradasSalidas collection, the foreign key and the tracked original values
 * in step. IsDeserializing, set by the serializer callbacks, turns that fixup logic off while
 * members arrive, and tracking is switched on once deserialization ends.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(TipoEmpleado))]
    public partial class EntradaSalida : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias that returns the same backing field as IDEntradaSalida, so both always
        /// agree.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDEntradaSalida; }
        }

        /// <summary>
        /// Returns the key property's name as a literal string; it must be kept in step with the
        /// IDEntradaSalida property name if that property is renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDEntradaSalida"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDEntradaSalida"; }
        }

        /// <summary>
        /// True because the key is the single IDEntradaSalida column; the instance property below
        /// returns the same answer.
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

        /// <summary>
        /// The key can be assigned freely while tracking is off or the entity is Added. For
        /// example, once tracking is on and the state is Unchanged or Modified, assigning a
        /// different ID throws, while assigning the same ID is ignored by the equality check.
        /// </summary>
        [DataMember]
        public long IDEntradaSalida
        {
            get { return _iDEntradaSalida; }
            set
            {
                if (_iDEntradaSalida != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDEntradaSalida' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDEntradaSalida = value;
                    OnPropertyChanged("IDEntradaSalida");
                }
            }
        }
        private long _iDEntradaSalida;

        /// <summary>
        /// Like the other scalar setters, the old value is recorded before the field is overwritten
        /// so the tracker keeps the pre-change value. Validate in the partial file overwrites this
        /// with Entrada.
        /// </summary>
        [DataMember]
        public DateTime FechaHora
        {
            get { return _fechaHora; }
            set
            {
                if (_fechaHora != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaHora", _fechaHora);
                    _fechaHora = value;
                    OnPropertyChanged("FechaHora");
                }
            }
        }
        private DateTime _fechaHora;

        /// <summary>
        /// A loaded Sucursal whose ID differs from the new key is set to null so the reference and
        /// the key cannot disagree. That assignment runs FixupSucursal, which leaves the key alone
        /// when the navigation is null, so the new value written next is kept. The check is skipped
        /// during deserialization because members can arrive in any order.
        /// </summary>
        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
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
        private long _iDSucursal;

        /// <summary>
        /// Same rule as IDSucursal: a loaded Usuario with a different IDUsuario is detached before
        /// the new key is stored, except while deserializing.
        /// </summary>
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

        /// <summary>
        /// Audit column; it uses the same record-then-notify pattern as the other scalar
        /// properties, with no validation here.
        /// </summary>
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
        /// Comparison uses lifted nullable equality, so changing between null and a value counts as
        /// a change, while null to null does not.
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

        /// <summary>
        /// String inequality compares contents, so assigning an equal string built elsewhere does
        /// not mark the entity Modified.
        /// </summary>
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
        /// Arrays are compared by reference, so assigning a new array with identical bytes still
        /// records an original value and marks the entity Modified.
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
        /// The backing field is declared, with an initial value of true, in the other partial file.
        /// </summary>
        [DataMember]
        public bool ActiveForReplication
        {
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }

        /// <summary>
        /// If a loaded TipoEmpleado has a different ID, clearing it runs FixupTipoEmpleado, which
        /// writes null back through this setter before the outer setter stores the new value. For
        /// example, changing 5 to 7 with TipoEmpleado 5 loaded detaches it, briefly sets null, then
        /// stores 7. Setting null likewise detaches the object, since its non-null ID differs.
        /// </summary>
        [DataMember]
        public Nullable<long> IDTipoEmpleado
        {
            get { return _iDTipoEmpleado; }
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                    if (!IsDeserializing)
                    {
                        if (TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value)
                        {
                            TipoEmpleado = null;
                        }
                    }
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }
        private Nullable<long> _iDTipoEmpleado;

        /// <summary>
        /// Only change tracking happens here; the 500-character limit is enforced in Validate.
        /// </summary>
        [DataMember]
        public string ComentariosRegistro
        {
            get { return _comentariosRegistro; }
            set
            {
                if (_comentariosRegistro != value)
                {
                    ChangeTracker.RecordOriginalValue("ComentariosRegistro", _comentariosRegistro);
                    _comentariosRegistro = value;
                    OnPropertyChanged("ComentariosRegistro");
                }
            }
        }
        private string _comentariosRegistro;

        [DataMember]
        public string ComentariosAuditoria
        {
            get { return _comentariosAuditoria; }
            set
            {
                if (_comentariosAuditoria != value)
                {
                    ChangeTracker.RecordOriginalValue("ComentariosAuditoria", _comentariosAuditoria);
                    _comentariosAuditoria = value;
                    OnPropertyChanged("ComentariosAuditoria");
                }
            }
        }
        private string _comentariosAuditoria;

        /// <summary>
        /// Validate requires Salida to be at or after this value and copies it into FechaHora.
        /// </summary>
        [DataMember]
        public DateTime Entrada
        {
            get { return _entrada; }
            set
            {
                if (_entrada != value)
                {
                    ChangeTracker.RecordOriginalValue("Entrada", _entrada);
                    _entrada = value;
                    OnPropertyChanged("Entrada");
                }
            }
        }
        private DateTime _entrada;

        /// <summary>
        /// Null means the record is still open; Cerrada and the worked-time properties depend on
        /// that.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> Salida
        {
            get { return _salida; }
            set
            {
                if (_salida != value)
                {
                    ChangeTracker.RecordOriginalValue("Salida", _salida);
                    _salida = value;
                    OnPropertyChanged("Salida");
                }
            }
        }
        private Nullable<DateTime> _salida;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// ReferenceEquals means a different instance with the same data still counts as a change.
        /// When ManualPropertySet is on, only the field is replaced: no fixup, no original value
        /// and no notification.
        /// </summary>
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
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

        /// <summary>
        /// Same setter pattern as Sucursal; FixupUsuario copies the new user's IDUsuario into the
        /// key.
        /// </summary>
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuario;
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

        /// <summary>
        /// Same setter pattern as Sucursal, but because the key is nullable, clearing this
        /// reference also clears IDTipoEmpleado.
        /// </summary>
        [DataMember]
        public TipoEmpleado TipoEmpleado
        {
            get { return _tipoEmpleado; }
            set
            {
                if (!ReferenceEquals(_tipoEmpleado, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _tipoEmpleado;
                    _tipoEmpleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleado(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleado");
                    }
                }
            }
        }
        private TipoEmpleado _tipoEmpleado;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Added and Deleted are kept, so a new entity stays an insert and a deleted one stays a
        /// delete. Any other state, such as Unchanged, becomes Modified. The event is raised after
        /// the state change.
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
        /// Unlike OnPropertyChanged, this does not change the state; reference changes are tracked
        /// through the original values recorded in the fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created on first access, so it is never null when read. The setter moves the
        /// state-changing subscription to the new tracker, so a replaced tracker no longer triggers
        /// this entity's cleanup.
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

        /// <summary>
        /// Moving to Deleted detaches all three references; each assignment goes through its
        /// setter, so fixup removes this record from the related objects' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the principal's move to Deleted cascades; any other state change of the
            // principal is ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Set only by the serializer callbacks below; the key setters and fixup methods check it
        /// to suspend cross-object updates.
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
            // The flag is cleared before tracking starts, so later assignments run the normal
            // fixup. A deserialized entity always resumes tracking, whatever it was doing before
            // serialization.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Assigning null to Sucursal and Usuario leaves IDSucursal and IDUsuario unchanged,
        /// because their fixups only copy a key when a navigation is set, while clearing
        /// TipoEmpleado also nulls IDTipoEmpleado.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Sucursal = null;
            Usuario = null;
            TipoEmpleado = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Steps run in order: detach from the previous branch's collection, attach to the new one
        /// without duplicating, copy its key, then update tracking. If the stored original equals
        /// the new branch, the entry is removed: with original S1, moving to S2 records S1, and
        /// moving back to S1 deletes the entry. A newly linked branch that is not tracking is
        /// started so its own changes are recorded.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.EntradasSalidas.Contains(this))
            {
                previousValue.EntradasSalidas.Remove(this);
            }

            if (Sucursal != null)
            {
                if (!Sucursal.EntradasSalidas.Contains(this))
                {
                    Sucursal.EntradasSalidas.Add(this);
                }

                // Goes through the IDSucursal setter; because Sucursal already matches the key,
                // that setter does not detach it again.
                IDSucursal = Sucursal.IDSucursal;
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
        /// Same steps as FixupSucursal. A new Usuario whose IDUsuario is still 0 leaves the key at
        /// 0, which Validate accepts because the object itself is attached.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.EntradasSalidas.Contains(this))
            {
                previousValue.EntradasSalidas.Remove(this);
            }

            if (Usuario != null)
            {
                if (!Usuario.EntradasSalidas.Contains(this))
                {
                    Usuario.EntradasSalidas.Add(this);
                }

                IDUsuario = Usuario.IDUsuario;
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

        /// <summary>
        /// When skipKeys is true and the reference is cleared, IDTipoEmpleado keeps its current
        /// value instead of being set to null.
        /// </summary>
        private void FixupTipoEmpleado(TipoEmpleado previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.EntradasSalidas.Contains(this))
            {
                previousValue.EntradasSalidas.Remove(this);
            }

            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.EntradasSalidas.Contains(this))
                {
                    TipoEmpleado.EntradasSalidas.Add(this);
                }

                IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
            }
            else if (!skipKeys)
            {
                // This nulling is what lets IDTipoEmpleado serve as the signal EsRegistroFalta
                // reads in the partial file.
                IDTipoEmpleado = null;
            }

            // Original-value handling and starting tracking on the new object follow the same
            // rules as FixupSucursal.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado")
                    && (ChangeTracker.OriginalValues["TipoEmpleado"] == TipoEmpleado))
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                }
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleado.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// Saved records hash by ID cast to int, which keeps only the low 32 bits: 4294967297
        /// hashes to 1. Records with ID 0 or below fall back to the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)ID;
            return base.GetHashCode();
        }
    }
}
