/*
 * Represents a TipoMovimientoCaja entity that tracks its own changes and keeps its related
 * entities in step. Each primitive setter records the old value in ChangeTracker and calls
 * OnPropertyChanged, which moves the state to Modified unless it is Added or Deleted. The
 * reference navigations RolAutoriza and UsuarioAutoriza stay aligned with their key properties
 * through their setters and the FixupRolAutoriza and FixupUsuarioAutoriza methods, which also
 * update the inverse collection on the Rol or Usuario. The four child collections are created on
 * first read and wired to fixup handlers that set or clear each child's back-reference and record
 * additions and removals. While DataContract deserialization runs, IsDeserializing suppresses all
 * fixup, and a move to the Deleted state clears every navigation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the DataContract serializer write shared objects once and refer to
    /// them afterwards. This lets cyclic graphs serialize, for example this entity to its
    /// RolAutoriza and back through that role's TiposMovimientoCaja. The KnownType list names the
    /// related entity types that can appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(Rol))]
    [KnownType(typeof(TipoDocumento))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(TipoMovimientoCajaEmpresa))]
    [KnownType(typeof(ArqueoValorCaja))]
    public class TipoMovimientoCaja: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Propiedades de negocio
        /// <summary>
        /// El signo indica el número por el que se multiplica el importe del
        /// movimiento para que este sea + ó -.
        /// </summary>
        public Signo Signo
        {
            // The getter casts the stored integer to the enum. The setter goes through tSigno, so
            // the original value is recorded and the change notification is raised under the name
            // "tSigno", never "Signo". This property is the public way to write the sign, because
            // tSigno's setter is internal.
            get { return (Signo) tSigno; }
            set { tSigno = (int) value; }
        }
        /// <summary>
        /// Normalises and then checks the two required text fields, throwing
        /// InvalidPropertyValueException for the first one that is empty after
        /// StringUtils.TrimOrEmpty.
        /// </summary>
        public void Validate()
        {
            // The values are written back through the tracked setters. A Validate call that
            // changes the text therefore records the old value and can move the entity to
            // Modified. If the result equals the current string, the setter does nothing.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            Codigo = StringUtils.TrimOrEmpty(Codigo);
            // Nombre is checked before Codigo, so when both are empty the exception names Nombre.
            if(string.IsNullOrEmpty(Nombre)) throw new InvalidPropertyValueException(this, "Nombre");
            if(string.IsNullOrEmpty(Codigo)) throw new InvalidPropertyValueException(this, "Codigo");
        }
        /// <summary>
        /// Builds a new list on every call with two separate constraints, one over Codigo alone and
        /// one over Nombre alone, rather than a single constraint covering both properties.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var list = new List<UniqueConstraint>();
            list.Add(new UniqueConstraint<TipoMovimientoCaja>(null, x => x.Codigo));
            list.Add(new UniqueConstraint<TipoMovimientoCaja>(null, x => x.Nombre));
            return list;
        }
        #endregion Propiedades de negocio

        #region Métodos
        /// <summary>
        /// C# string concatenation treats null as empty. With Codigo "01" and Nombre null, the
        /// result is "01 - ".
        /// </summary>
        public override string ToString()
        {
            return Codigo + " - " + Nombre;
        }
        /// <summary>
        /// Equality is delegated entirely to the IsEntityEqual extension. GetHashCode below must
        /// stay consistent with whatever that method compares.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
        /// <summary>
        /// A positive key is used directly as the hash, for example ID 42 gives 42. The cast to int
        /// keeps only the low 32 bits, so ID 4294967338 also gives 42. Entities with key 0 or a
        /// negative key fall back to the object-identity hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0L) return (int) ID;
            return base.GetHashCode();
        }
        #endregion

        #region Propiedades de identificación
        /// <summary>
        /// A read-only mirror of IDTipoMovimientoCaja that exposes the key under a common name. It
        /// has no setter, so the key can only be changed through IDTipoMovimientoCaja.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTipoMovimientoCaja; }
        }
        /// <summary>
        /// The static and instance forms return the same literal, which must match the name of the
        /// key property IDTipoMovimientoCaja. Renaming that property requires updating both
        /// strings.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTipoMovimientoCaja"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTipoMovimientoCaja"; }
        }
        /// <summary>
        /// Both forms report true because the key consists of the single property
        /// IDTipoMovimientoCaja.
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
        #endregion

        #region Propiedades primitivas
        /// <summary>
        /// Primary key setter. Unlike the other primitive setters, it does not record an original
        /// value; it only raises the change through OnPropertyChanged.
        /// </summary>
        [DataMember]
        public long IDTipoMovimientoCaja
        {
            get { return _iDTipoMovimientoCaja; }
            set
            {
                if (_iDTipoMovimientoCaja != value)
                {
                    // Once tracking is on, the key may change only while the entity is in the
                    // Added state. Changing it for an Unchanged, Modified or Deleted entity
                    // throws. With tracking off, any value is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTipoMovimientoCaja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTipoMovimientoCaja = value;
                    OnPropertyChanged("IDTipoMovimientoCaja");
                }
            }
        }
        private long _iDTipoMovimientoCaja;

        /// <summary>
        /// Every primitive setter here follows the same order: compare, record the old value under
        /// the property's name, store, then call OnPropertyChanged. Assigning an equal value skips
        /// all three, so it neither records anything nor changes the state.
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // For strings, != compares text, so assigning a different instance with the same
                // characters is not treated as a change.
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;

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
        public bool InternoSistema
        {
            get { return _internoSistema; }
            set
            {
                if (_internoSistema != value)
                {
                    ChangeTracker.RecordOriginalValue("InternoSistema", _internoSistema);
                    _internoSistema = value;
                    OnPropertyChanged("InternoSistema");
                }
            }
        }
        private bool _internoSistema;

        [DataMember]
        public bool RequiereDescripcion
        {
            get { return _requiereDescripcion; }
            set
            {
                if (_requiereDescripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("RequiereDescripcion", _requiereDescripcion);
                    _requiereDescripcion = value;
                    OnPropertyChanged("RequiereDescripcion");
                }
            }
        }
        private bool _requiereDescripcion;

        /// <summary>
        /// The raw storage behind Signo. Its setter is internal, so code outside the assembly
        /// writes the sign through the Signo enum property.
        /// </summary>
        [DataMember]
        public int tSigno
        {
            get { return _tSigno; }
            internal set
            {
                if (_tSigno != value)
                {
                    ChangeTracker.RecordOriginalValue("tSigno", _tSigno);
                    _tSigno = value;
                    OnPropertyChanged("tSigno");
                }
            }
        }
        private int _tSigno;

        /// <summary>
        /// Foreign key for UsuarioAutoriza. Changing it to a value that disagrees with an already
        /// loaded UsuarioAutoriza drops that navigation before the new key is stored.
        /// </summary>
        [DataMember]
        public long? IDUsuarioAutoriza
        {
            get { return _iDUsuarioAutoriza; }
            set
            {
                if (_iDUsuarioAutoriza != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioAutoriza", _iDUsuarioAutoriza);
                    // Skipped during deserialization, because members arrive in an arbitrary order
                    // and the navigation may not be set yet or may be set later to match.
                    if (!IsDeserializing)
                    {
                        // Trace: the key is 5, UsuarioAutoriza has IDUsuario 5, and the key is set
                        // to 7. UsuarioAutoriza = null runs FixupUsuarioAutoriza, which removes
                        // this entity from that user's collection and sets the key to null through
                        // this same setter. Then _iDUsuarioAutoriza is set to 7, so the final key
                        // is 7 with no navigation.
                        if (UsuarioAutoriza != null && UsuarioAutoriza.IDUsuario != value)
                        {
                            UsuarioAutoriza = null;
                        }
                    }
                    _iDUsuarioAutoriza = value;
                    OnPropertyChanged("IDUsuarioAutoriza");
                }
            }
        }
        private long? _iDUsuarioAutoriza;

        /// <summary>
        /// Foreign key for RolAutoriza. It applies the same rule as IDUsuarioAutoriza: a value that
        /// differs from the loaded role's IDRol first clears RolAutoriza, which runs
        /// FixupRolAutoriza, and only then is the new key stored.
        /// </summary>
        [DataMember]
        public long? IDRolAutoriza
        {
            get { return _iDRolAutoriza; }
            set
            {
                if (_iDRolAutoriza != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRolAutoriza", _iDRolAutoriza);
                    if (!IsDeserializing)
                    {
                        if (RolAutoriza != null && RolAutoriza.IDRol != value)
                        {
                            RolAutoriza = null;
                        }
                    }
                    _iDRolAutoriza = value;
                    OnPropertyChanged("IDRolAutoriza");
                }
            }
        }
        private long? _iDRolAutoriza;

        /// <summary>
        /// This property and the next three are audit fields for ISTAuditableEntity. They are plain
        /// tracked values, and nothing in this class fills them in.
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
        public long? UsrModificacion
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
        private long? _usrModificacion;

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
        private DateTime? _fechaModificacion;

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
        private double? _dato1;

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
        private double? _dato2;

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
        private double? _dato3;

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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // For a byte array, != compares references. Assigning a new array with identical
                // bytes still counts as a change, records the old array and marks the entity
                // Modified.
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
        /// Setting this flag is an ordinary property change. OnPropertyChanged moves the state to
        /// Modified, not Deleted, so HandleObjectStateChanging is not triggered and no navigation
        /// is cleared.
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
        public bool HabilitadoMovimientoManual
        {
            get { return _habilitadoMovimientoManual; }
            set
            {
                if (_habilitadoMovimientoManual != value)
                {
                    ChangeTracker.RecordOriginalValue("HabilitadoMovimientoManual", _habilitadoMovimientoManual);
                    _habilitadoMovimientoManual = value;
                    OnPropertyChanged("HabilitadoMovimientoManual");
                }
            }
        }
        private bool _habilitadoMovimientoManual;

        [DataMember]
        public bool EsDeposito
        {
            get { return _esDeposito; }
            set
            {
                if (_esDeposito != value)
                {
                    ChangeTracker.RecordOriginalValue("EsDeposito", _esDeposito);
                    _esDeposito = value;
                    OnPropertyChanged("EsDeposito");
                }
            }
        }
        private bool _esDeposito;

        [DataMember]
        public bool RequiereAutorizacion
        {
            get { return _requiereAutorizacion; }
            set
            {
                if (_requiereAutorizacion != value)
                {
                    ChangeTracker.RecordOriginalValue("RequiereAutorizacion", _requiereAutorizacion);
                    _requiereAutorizacion = value;
                    OnPropertyChanged("RequiereAutorizacion");
                }
            }
        }
        private bool _requiereAutorizacion;
        #endregion

        #region Propiedades de navegación
        /// <summary>
        /// Created on first read and subscribed to FixupMovimientosCaja. Every later Add or Remove
        /// on the collection therefore updates the child's TipoMovimientoCaja and the change log.
        /// </summary>
        [DataMember]
        public TrackableCollection<MovimientoCaja> MovimientosCaja
        {
            get
            {
                if (_movimientosCaja == null)
                {
                    _movimientosCaja = new TrackableCollection<MovimientoCaja>();
                    _movimientosCaja.CollectionChanged += FixupMovimientosCaja;
                }
                return _movimientosCaja;
            }
            set
            {
                if (!ReferenceEquals(_movimientosCaja, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set. The items already in a replacement collection do
                    // not go through the fixup handler.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one. Otherwise
                    // changes to the discarded collection would still run fixup against this
                    // entity.
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged -= FixupMovimientosCaja;
                    }
                    _movimientosCaja = value;
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged += FixupMovimientosCaja;
                    }
                    // A notification is raised only when the property is not being set manually.
                    // OnNavigationPropertyChanged does not change the tracking state.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MovimientosCaja");
                    }
                }
            }
        }
        private TrackableCollection<MovimientoCaja> _movimientosCaja;

        /// <summary>
        /// Reference navigation to the authorizing role. When ManualPropertySet is on, only the
        /// field is stored: no fixup runs, no key is copied and no notification is raised.
        /// </summary>
        [DataMember]
        public Rol RolAutoriza
        {
            get { return _rolAutoriza; }
            set
            {
                if (!ReferenceEquals(_rolAutoriza, value))
                {
                    // previousValue stays null in manual mode. It is captured only when
                    // FixupRolAutoriza will run and needs it to remove this entity from the old
                    // role's collection.
                    Rol previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _rolAutoriza;
                    }
                    // The field is assigned before the fixup runs. When FixupRolAutoriza then sets
                    // IDRolAutoriza, the key setter sees a matching IDRol and does not null this
                    // navigation again.
                    _rolAutoriza = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRolAutoriza(previousValue);
                        OnNavigationPropertyChanged("RolAutoriza");
                    }
                }
            }
        }
        private Rol _rolAutoriza;

        /// <summary>
        /// Same lazy creation, replacement rule and handler rewiring as MovimientosCaja, using
        /// FixupTiposDocumentos.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoDocumento> TiposDocumentos
        {
            get
            {
                if (_tiposDocumentos == null)
                {
                    _tiposDocumentos = new TrackableCollection<TipoDocumento>();
                    _tiposDocumentos.CollectionChanged += FixupTiposDocumentos;
                }
                return _tiposDocumentos;
            }
            set
            {
                if (!ReferenceEquals(_tiposDocumentos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposDocumentos != null)
                    {
                        _tiposDocumentos.CollectionChanged -= FixupTiposDocumentos;
                    }
                    _tiposDocumentos = value;
                    if (_tiposDocumentos != null)
                    {
                        _tiposDocumentos.CollectionChanged += FixupTiposDocumentos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposDocumentos");
                    }
                }
            }
        }
        private TrackableCollection<TipoDocumento> _tiposDocumentos;

        /// <summary>
        /// Reference navigation to the authorizing user. It works like RolAutoriza, with
        /// FixupUsuarioAutoriza keeping IDUsuarioAutoriza and the user's TiposMovimientosCaja in
        /// step.
        /// </summary>
        [DataMember]
        public Usuario UsuarioAutoriza
        {
            get { return _usuarioAutoriza; }
            set
            {
                if (!ReferenceEquals(_usuarioAutoriza, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuarioAutoriza;
                    }
                    _usuarioAutoriza = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioAutoriza(previousValue);
                        OnNavigationPropertyChanged("UsuarioAutoriza");
                    }
                }
            }
        }
        private Usuario _usuarioAutoriza;

        /// <summary>
        /// Same pattern as MovimientosCaja, wired to FixupTiposMovimientosCajaEmpresa.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoMovimientoCajaEmpresa> TiposMovimientosCajaEmpresa
        {
            get
            {
                if (_tiposMovimientosCajaEmpresa == null)
                {
                    _tiposMovimientosCajaEmpresa = new TrackableCollection<TipoMovimientoCajaEmpresa>();
                    _tiposMovimientosCajaEmpresa.CollectionChanged += FixupTiposMovimientosCajaEmpresa;
                }
                return _tiposMovimientosCajaEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_tiposMovimientosCajaEmpresa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposMovimientosCajaEmpresa != null)
                    {
                        _tiposMovimientosCajaEmpresa.CollectionChanged -= FixupTiposMovimientosCajaEmpresa;
                    }
                    _tiposMovimientosCajaEmpresa = value;
                    if (_tiposMovimientosCajaEmpresa != null)
                    {
                        _tiposMovimientosCajaEmpresa.CollectionChanged += FixupTiposMovimientosCajaEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposMovimientosCajaEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<TipoMovimientoCajaEmpresa> _tiposMovimientosCajaEmpresa;

        /// <summary>
        /// Same pattern as MovimientosCaja, wired to FixupValoresArqueosCaja. Its children point
        /// back through TipoMovCajaManual rather than TipoMovimientoCaja.
        /// </summary>
        [DataMember]
        public TrackableCollection<ArqueoValorCaja> ValoresArqueosCaja
        {
            get
            {
                if (_valoresArqueosCaja == null)
                {
                    _valoresArqueosCaja = new TrackableCollection<ArqueoValorCaja>();
                    _valoresArqueosCaja.CollectionChanged += FixupValoresArqueosCaja;
                }
                return _valoresArqueosCaja;
            }
            set
            {
                if (!ReferenceEquals(_valoresArqueosCaja, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_valoresArqueosCaja != null)
                    {
                        _valoresArqueosCaja.CollectionChanged -= FixupValoresArqueosCaja;
                    }
                    _valoresArqueosCaja = value;
                    if (_valoresArqueosCaja != null)
                    {
                        _valoresArqueosCaja.CollectionChanged += FixupValoresArqueosCaja;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ValoresArqueosCaja");
                    }
                }
            }
        }
        private TrackableCollection<ArqueoValorCaja> _valoresArqueosCaja;
        #endregion

        #region Seguimiento de cambios
        /// <summary>
        /// Used by the primitive setters. An Unchanged entity becomes Modified. Added and Deleted
        /// entities keep their state, so editing a new entity does not turn it into an update. The
        /// event fires afterwards, once the state is already updated.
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
        /// Used by the navigation setters. It only raises the event and leaves ChangeTracker.State
        /// as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is exposed only through the INotifyPropertyChanged interface. Subscribers must
        /// hold the entity as that interface to attach handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created on first read so it is never null for the setters above. The new tracker is
        /// subscribed to HandleObjectStateChanging so that moving to Deleted clears the
        /// navigations.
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
            // A replacement tracker takes over the subscription and the old one loses it.
            // Assigning null leaves no tracker until the next read creates a fresh one.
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
        /// When the state is about to become Deleted, every navigation is emptied. Related entities
        /// therefore drop their links to this one before the deletion is recorded.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Has the signature of an ObjectStateChanging handler, so it can be attached to another
        /// entity's tracker. When that tracker moves to Deleted, this entity is marked deleted too.
        /// Nothing in this class attaches it.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Every fixup method
        /// and the key setters check it to avoid acting on a half-built graph.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are read. It clears the flag and switches tracking on, so edits
        /// made after deserialization are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Collections are cleared through their CollectionChanged handlers, which clear each
        /// child's back-reference. The reference navigations are set to null through their setters,
        /// which run the fixups and set their key properties to null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            MovimientosCaja.Clear();
            RolAutoriza = null;
            TiposDocumentos.Clear();
            UsuarioAutoriza = null;
            TiposMovimientosCajaEmpresa.Clear();
            ValoresArqueosCaja.Clear();
        }
        #endregion

        #region Corrección de asociaciones
        /// <summary>
        /// Keeps both sides of the role link consistent and records the change. The optional
        /// skipKeys argument lets a caller leave IDRolAutoriza untouched when the role becomes
        /// null.
        /// </summary>
        private void FixupRolAutoriza(Rol previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks on both sides make the method safe to repeat without removing or
            // adding this entity twice.
            if (previousValue != null && previousValue.TiposMovimientoCaja.Contains(this))
            {
                previousValue.TiposMovimientoCaja.Remove(this);
            }
            if (RolAutoriza != null)
            {
                if (!RolAutoriza.TiposMovimientoCaja.Contains(this))
                {
                    RolAutoriza.TiposMovimientoCaja.Add(this);
                }
                // Copying the key goes through the IDRolAutoriza setter. It records the old key
                // and marks this entity Modified, but it does not clear the navigation, because
                // the IDs now match.
                IDRolAutoriza = RolAutoriza.IDRol;
            }
            else if (!skipKeys)
            {
                IDRolAutoriza = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // This step records or reverts the original role. For example, changing role A to
                // B records A as the original. Changing back to A finds the stored A equal to the
                // current value and removes the entry, so the reference no longer appears changed.
                if (ChangeTracker.OriginalValues.ContainsKey("RolAutoriza")
                    && ChangeTracker.OriginalValues["RolAutoriza"] == RolAutoriza)
                {
                    ChangeTracker.OriginalValues.Remove("RolAutoriza");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RolAutoriza", previousValue);
                }
                // A newly attached role that is not yet tracked starts tracking, so later changes
                // to it are recorded as well.
                if (RolAutoriza != null && !RolAutoriza.ChangeTracker.ChangeTrackingEnabled)
                {
                    RolAutoriza.StartTracking();
                }
            }
        }

        /// <summary>
        /// The user-side counterpart of FixupRolAutoriza. It removes this entity from the previous
        /// user's TiposMovimientosCaja, adds it to the new user's, copies or nulls
        /// IDUsuarioAutoriza, and records or reverts the original UsuarioAutoriza in the same way.
        /// </summary>
        private void FixupUsuarioAutoriza(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.TiposMovimientosCaja.Contains(this))
            {
                previousValue.TiposMovimientosCaja.Remove(this);
            }
            if (UsuarioAutoriza != null)
            {
                if (!UsuarioAutoriza.TiposMovimientosCaja.Contains(this))
                {
                    UsuarioAutoriza.TiposMovimientosCaja.Add(this);
                }
                IDUsuarioAutoriza = UsuarioAutoriza.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioAutoriza = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioAutoriza")
                    && ChangeTracker.OriginalValues["UsuarioAutoriza"] == UsuarioAutoriza)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioAutoriza");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioAutoriza", previousValue);
                }
                if (UsuarioAutoriza != null && !UsuarioAutoriza.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioAutoriza.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handles changes to MovimientosCaja. New items are pointed at this entity and logged as
        /// additions. Removed items are detached and logged as removals. Both branches run for an
        /// event that carries NewItems and OldItems together.
        /// </summary>
        private void FixupMovimientosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (MovimientoCaja item in e.NewItems)
                {
                    // Setting the child's back-reference happens whether tracking is on or not.
                    // Tracking and logging happen only when this entity tracks changes.
                    item.TipoMovimientoCaja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MovimientosCaja", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (MovimientoCaja item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. An item that has
                    // already been moved to another TipoMovimientoCaja keeps its new parent.
                    if (ReferenceEquals(item.TipoMovimientoCaja, this))
                    {
                        item.TipoMovimientoCaja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosCaja", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove handling as FixupMovimientosCaja, applied to TipoDocumento children
        /// and logged under "TiposDocumentos".
        /// </summary>
        private void FixupTiposDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (TipoDocumento item in e.NewItems)
                {
                    item.TipoMovimientoCaja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentos", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (TipoDocumento item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoMovimientoCaja, this))
                    {
                        item.TipoMovimientoCaja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentos", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove handling as FixupMovimientosCaja, applied to
        /// TipoMovimientoCajaEmpresa children and logged under "TiposMovimientosCajaEmpresa".
        /// </summary>
        private void FixupTiposMovimientosCajaEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (TipoMovimientoCajaEmpresa item in e.NewItems)
                {
                    item.TipoMovimientoCaja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposMovimientosCajaEmpresa", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (TipoMovimientoCajaEmpresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoMovimientoCaja, this))
                    {
                        item.TipoMovimientoCaja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposMovimientosCajaEmpresa", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same handling for ArqueoValorCaja children. The back-reference set and cleared here is
        /// TipoMovCajaManual, and the log key is "ValoresArqueosCaja".
        /// </summary>
        private void FixupValoresArqueosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ArqueoValorCaja item in e.NewItems)
                {
                    item.TipoMovCajaManual = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ValoresArqueosCaja", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (ArqueoValorCaja item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoMovCajaManual, this))
                    {
                        item.TipoMovCajaManual = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ValoresArqueosCaja", item);
                    }
                }
            }
        }
        #endregion
    }
}
