/*
 * Holds one TipoEmpleado record whose scalar setters save the old value in the ObjectChangeTracker
 * and raise PropertyChanged, moving the entity to Modified. Ten navigation collections keep each
 * related item's inverse reference in step through CollectionChanged fixup handlers. The tracker
 * and every collection are created on first read, so a fresh or deserialized instance needs no
 * constructor setup. When the tracker reports a move to Deleted, all collections are cleared, and
 * items of two collections are subscribed to this entity's state changes. Serialization callbacks
 * suspend fixup while a graph is read and switch tracking on afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Runtime.Serialization;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference makes the DataContractSerializer write shared objects once and refer to them by
    /// id. A graph in which an Empleado points back to its TipoEmpleado therefore serializes
    /// without endless recursion and comes back as a single instance. The KnownType list names the
    /// entity types reachable through the navigation collections below. DataContractSerializer does
    /// not run constructors, which is why every member that needs setup creates it lazily on first
    /// read.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empleado))]
    [KnownType(typeof(SucursalEmpleadosFijos))]
    [KnownType(typeof(SucursalEmpleadosVar))]
    [KnownType(typeof(PromocionEnGrupo))]
    [KnownType(typeof(PromocionAplicada))]
    [KnownType(typeof(EntradaSalida))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(RecalculoComision))]
    [KnownType(typeof(CambioTipoEmpleado))]
    public class TipoEmpleado: IObjectWithChangeTracker, INotifyPropertyChanged
   	, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key. It reads the same backing field as IDTipoEmpleado, so the
        /// two never disagree. GetHashCode depends on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTipoEmpleado; }
        }

        /// <summary>
        /// Returns the key property's name as text without needing an instance. Nothing ties this
        /// literal to the property at compile time, so renaming IDTipoEmpleado means editing this
        /// string and the one in IDPropertyName by hand.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTipoEmpleado"; }
        }

        /// <summary>
        /// Instance form of the same literal as StaticIDPropertyName; both must change together.
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTipoEmpleado"; }
        }

        /// <summary>
        /// Reports true in static form, matching the single long key field this class holds.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }

        /// <summary>
        /// Instance form of StaticHasOnePropertyID; it returns the same constant.
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        /// <summary>
        /// Key property. Assigning the value it already holds is a no-op and never throws. A
        /// different value is accepted while tracking is off or while the entity is in the Added
        /// state, so a new row can still receive its key.
        /// </summary>
        [DataMember]
        public long IDTipoEmpleado
        {
            get { return _iDTipoEmpleado; }
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    // For a tracked entity in any state other than Added, such as Modified,
                    // changing the key throws before the field is touched, so the entity is left
                    // unchanged.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTipoEmpleado' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other setters, no original value is recorded for the key. With
                    // tracking enabled this line is reached only in the Added state, so
                    // OnPropertyChanged leaves the state at Added.
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }
        /// <summary>
        /// Defaults to 0 until assigned; GetHashCode treats any value of 0 or below as having no
        /// key yet.
        /// </summary>
        private long _iDTipoEmpleado;
    
        /// <summary>
        /// C# string inequality compares contents, so assigning an equal string held in another
        /// instance is ignored and records nothing.
        /// </summary>
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    // The old value is recorded before the field is overwritten, because
                    // afterwards it would be lost. For example, changing "A" to "B" records "A"
                    // under the key "Nombre".
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        /// <summary>
        /// Null until set. Validate rejects a null or empty value, and ToString returns this field
        /// as is.
        /// </summary>
        private string _nombre;
    
        /// <summary>
        /// Same pattern as Nombre, but Validate does not check it, so null or empty text passes
        /// validation in this class.
        /// </summary>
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
        /// Non-nullable, so it reads 0 until assigned. Writing 0 to a new instance is therefore a
        /// no-op and records nothing.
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
    
        /// <summary>
        /// Reads DateTime.MinValue until assigned. DateTime inequality compares ticks only, so a
        /// value that differs only in Kind counts as unchanged and is not recorded.
        /// </summary>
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
        /// Lifted != on Nullable&lt;long&gt; treats null and a value as different and two nulls as
        /// equal. Clearing a set user therefore records the old number, while assigning null over
        /// null does nothing.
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
    
        /// <summary>
        /// Same lifted comparison as UsrModificacion: null to a date, or a date to null, is a
        /// change; null to null is not.
        /// </summary>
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
        /// Nullable double compared with lifted !=. Setting 1.5 over 1.5 is a no-op, but setting
        /// 0.0 over null is a change, because null is not equal to 0.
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
    
        /// <summary>
        /// Same nullable double pattern as Dato1. The literal passed to RecordOriginalValue and
        /// OnPropertyChanged must match the property name.
        /// </summary>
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
    
        /// <summary>
        /// Same nullable double pattern as Dato1 and Dato2, recorded under "Dato3".
        /// </summary>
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
        /// Free-text counterpart of Dato1 to Dato3, compared by string contents.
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
    
        /// <summary>
        /// Same string pattern as Dato4, recorded under "Dato5".
        /// </summary>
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
    
        /// <summary>
        /// Same string pattern as Dato4, recorded under "Dato6".
        /// </summary>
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
        /// Arrays compare by reference here. A new array holding identical bytes counts as a change
        /// and records the old array, while bytes edited in place inside the current array are not
        /// detected.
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
        /// An ordinary scalar flag. Setting it goes through OnPropertyChanged like any other field
        /// and leaves the navigation collections alone, unlike a tracker move to Deleted, which
        /// clears them through HandleObjectStateChanging.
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
    
        /// <summary>
        /// Plain boolean following the same record-then-notify pattern; it defaults to false.
        /// </summary>
        [DataMember]
        public bool HabilitadoControlHorario
        {
            get { return _habilitadoControlHorario; }
            set
            {
                if (_habilitadoControlHorario != value)
                {
                    ChangeTracker.RecordOriginalValue("HabilitadoControlHorario", _habilitadoControlHorario);
                    _habilitadoControlHorario = value;
                    OnPropertyChanged("HabilitadoControlHorario");
                }
            }
        }
        private bool _habilitadoControlHorario;
    
        /// <summary>
        /// Plain boolean following the same pattern; it defaults to false.
        /// </summary>
        [DataMember]
        public bool PuedeSerVendedorFactura
        {
            get { return _puedeSerVendedorFactura; }
            set
            {
                if (_puedeSerVendedorFactura != value)
                {
                    ChangeTracker.RecordOriginalValue("PuedeSerVendedorFactura", _puedeSerVendedorFactura);
                    _puedeSerVendedorFactura = value;
                    OnPropertyChanged("PuedeSerVendedorFactura");
                }
            }
        }
        private bool _puedeSerVendedorFactura;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter never returns null: it builds an empty collection and hooks FixupEmpleados on
        /// first read, including after the setter stored null. FixupEmpleados points each added
        /// Empleado's TipoEmpleado at this entity.
        /// </summary>
        [DataMember]
        public TrackableCollection<Empleado> Empleados
        {
            get
            {
                if (_empleados == null)
                {
                    _empleados = new TrackableCollection<Empleado>();
                    _empleados.CollectionChanged += FixupEmpleados;
                }
                return _empleados;
            }
            set
            {
                // Reassigning the current instance returns at once, so the handler is never
                // subscribed twice to the same collection.
                if (!ReferenceEquals(_empleados, value))
                {
                    // Replacing the whole collection is refused on a tracked entity unless
                    // ManualPropertySet is on. Tracked code must add and remove items through the
                    // existing collection so each change passes through the fixup handler.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so later edits to
                    // the discarded collection no longer rewrite back-references on this entity's
                    // behalf.
                    if (_empleados != null)
                    {
                        _empleados.CollectionChanged -= FixupEmpleados;
                    }
                    // Items already in the assigned collection raise no CollectionChanged, so
                    // their TipoEmpleado is not set here; only later additions are fixed up.
                    _empleados = value;
                    if (_empleados != null)
                    {
                        _empleados.CollectionChanged += FixupEmpleados;
                    }
                    // With ManualPropertySet on, the replacement happens silently, with no
                    // PropertyChanged raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Empleados");
                    }
                }
            }
        }
        /// <summary>
        /// Null until first read or assignment; the getter fills it.
        /// </summary>
        private TrackableCollection<Empleado> _empleados;
    
        /// <summary>
        /// Same lazy getter and guarded setter as Empleados. FixupEmpleadosFijos sets TipoEmpleado
        /// on each SucursalEmpleadosFijos added.
        /// </summary>
        [DataMember]
        public TrackableCollection<SucursalEmpleadosFijos> EmpleadosFijos
        {
            get
            {
                if (_empleadosFijos == null)
                {
                    _empleadosFijos = new TrackableCollection<SucursalEmpleadosFijos>();
                    _empleadosFijos.CollectionChanged += FixupEmpleadosFijos;
                }
                return _empleadosFijos;
            }
            set
            {
                if (!ReferenceEquals(_empleadosFijos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_empleadosFijos != null)
                    {
                        _empleadosFijos.CollectionChanged -= FixupEmpleadosFijos;
                    }
                    _empleadosFijos = value;
                    if (_empleadosFijos != null)
                    {
                        _empleadosFijos.CollectionChanged += FixupEmpleadosFijos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EmpleadosFijos");
                    }
                }
            }
        }
        private TrackableCollection<SucursalEmpleadosFijos> _empleadosFijos;
    
        /// <summary>
        /// Same lazy getter and guarded setter as Empleados. FixupEmpleadosVar sets TipoEmpleado on
        /// each SucursalEmpleadosVar added.
        /// </summary>
        [DataMember]
        public TrackableCollection<SucursalEmpleadosVar> EmpleadosVar
        {
            get
            {
                if (_empleadosVar == null)
                {
                    _empleadosVar = new TrackableCollection<SucursalEmpleadosVar>();
                    _empleadosVar.CollectionChanged += FixupEmpleadosVar;
                }
                return _empleadosVar;
            }
            set
            {
                if (!ReferenceEquals(_empleadosVar, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_empleadosVar != null)
                    {
                        _empleadosVar.CollectionChanged -= FixupEmpleadosVar;
                    }
                    _empleadosVar = value;
                    if (_empleadosVar != null)
                    {
                        _empleadosVar.CollectionChanged += FixupEmpleadosVar;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EmpleadosVar");
                    }
                }
            }
        }
        private TrackableCollection<SucursalEmpleadosVar> _empleadosVar;
    
        /// <summary>
        /// Same lazy getter and guarded setter. FixupPromocionesEnGrupo sets TipoEmpleado on each
        /// PromocionEnGrupo added.
        /// </summary>
        [DataMember]
        public TrackableCollection<PromocionEnGrupo> PromocionesEnGrupo
        {
            get
            {
                if (_promocionesEnGrupo == null)
                {
                    _promocionesEnGrupo = new TrackableCollection<PromocionEnGrupo>();
                    _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo;
                }
                return _promocionesEnGrupo;
            }
            set
            {
                if (!ReferenceEquals(_promocionesEnGrupo, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_promocionesEnGrupo != null)
                    {
                        _promocionesEnGrupo.CollectionChanged -= FixupPromocionesEnGrupo;
                    }
                    _promocionesEnGrupo = value;
                    if (_promocionesEnGrupo != null)
                    {
                        _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesEnGrupo");
                    }
                }
            }
        }
        private TrackableCollection<PromocionEnGrupo> _promocionesEnGrupo;
    
        /// <summary>
        /// Same lazy getter and guarded setter. FixupPromocionesAplicadas sets TipoEmpleado on each
        /// PromocionAplicada added.
        /// </summary>
        [DataMember]
        public TrackableCollection<PromocionAplicada> PromocionesAplicadas
        {
            get
            {
                if (_promocionesAplicadas == null)
                {
                    _promocionesAplicadas = new TrackableCollection<PromocionAplicada>();
                    _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                }
                return _promocionesAplicadas;
            }
            set
            {
                if (!ReferenceEquals(_promocionesAplicadas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged -= FixupPromocionesAplicadas;
                    }
                    _promocionesAplicadas = value;
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesAplicadas");
                    }
                }
            }
        }
        private TrackableCollection<PromocionAplicada> _promocionesAplicadas;
    
        /// <summary>
        /// Same lazy getter and guarded setter. FixupEntradasSalidas sets TipoEmpleado on each
        /// EntradaSalida added.
        /// </summary>
        [DataMember]
        public TrackableCollection<EntradaSalida> EntradasSalidas
        {
            get
            {
                if (_entradasSalidas == null)
                {
                    _entradasSalidas = new TrackableCollection<EntradaSalida>();
                    _entradasSalidas.CollectionChanged += FixupEntradasSalidas;
                }
                return _entradasSalidas;
            }
            set
            {
                if (!ReferenceEquals(_entradasSalidas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_entradasSalidas != null)
                    {
                        _entradasSalidas.CollectionChanged -= FixupEntradasSalidas;
                    }
                    _entradasSalidas = value;
                    if (_entradasSalidas != null)
                    {
                        _entradasSalidas.CollectionChanged += FixupEntradasSalidas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EntradasSalidas");
                    }
                }
            }
        }
        private TrackableCollection<EntradaSalida> _entradasSalidas;
    
        /// <summary>
        /// Collection of Factura items. Its fixup writes the item's TipoEmpleadoVendedor rather
        /// than a TipoEmpleado property, so membership here is tied to that reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<Factura> Factura
        {
            get
            {
                if (_factura == null)
                {
                    _factura = new TrackableCollection<Factura>();
                    _factura.CollectionChanged += FixupFactura;
                }
                return _factura;
            }
            set
            {
                if (!ReferenceEquals(_factura, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_factura != null)
                    {
                        _factura.CollectionChanged -= FixupFactura;
                    }
                    _factura = value;
                    if (_factura != null)
                    {
                        _factura.CollectionChanged += FixupFactura;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        private TrackableCollection<Factura> _factura;
    
        /// <summary>
        /// Like the other collections, but membership also decides whether each RecalculoComision
        /// is subscribed to this entity's tracker state changes.
        /// </summary>
        [DataMember]
        public TrackableCollection<RecalculoComision> Recalculo_Comision
        {
            get
            {
                if (_recalculo_Comision == null)
                {
                    _recalculo_Comision = new TrackableCollection<RecalculoComision>();
                    _recalculo_Comision.CollectionChanged += FixupRecalculo_Comision;
                }
                return _recalculo_Comision;
            }
            set
            {
                if (!ReferenceEquals(_recalculo_Comision, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_recalculo_Comision != null)
                    {
                        _recalculo_Comision.CollectionChanged -= FixupRecalculo_Comision;
                        // Each old item's HandleCascadeDelete is unhooked from this entity's
                        // tracker, so items of a discarded collection no longer react when this
                        // entity changes state.
                        foreach (RecalculoComision entity in _recalculo_Comision)
                        {
                            ChangeTracker.ObjectStateChanging -= entity.HandleCascadeDelete;
                        }
                    }
                    _recalculo_Comision = value;
                    if (_recalculo_Comision != null)
                    {
                        _recalculo_Comision.CollectionChanged += FixupRecalculo_Comision;
                        // Items already in the new collection raise no CollectionChanged, so they
                        // are hooked here. Later additions are hooked by FixupRecalculo_Comision.
                        foreach (RecalculoComision entity in _recalculo_Comision)
                        {
                            ChangeTracker.ObjectStateChanging += entity.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Recalculo_Comision");
                    }
                }
            }
        }
        private TrackableCollection<RecalculoComision> _recalculo_Comision;
    
        /// <summary>
        /// Holds the CambioTipoEmpleado items whose TipoEmpleadoDesde is this entity. As with
        /// Recalculo_Comision, each member's HandleCascadeDelete is subscribed to this entity's
        /// tracker.
        /// </summary>
        [DataMember]
        public TrackableCollection<CambioTipoEmpleado> CambiosTipoEmpleadoDesde
        {
            get
            {
                if (_cambiosTipoEmpleadoDesde == null)
                {
                    _cambiosTipoEmpleadoDesde = new TrackableCollection<CambioTipoEmpleado>();
                    _cambiosTipoEmpleadoDesde.CollectionChanged += FixupCambiosTipoEmpleadoDesde;
                }
                return _cambiosTipoEmpleadoDesde;
            }
            set
            {
                if (!ReferenceEquals(_cambiosTipoEmpleadoDesde, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_cambiosTipoEmpleadoDesde != null)
                    {
                        _cambiosTipoEmpleadoDesde.CollectionChanged -= FixupCambiosTipoEmpleadoDesde;
                        // Unhook members of the outgoing collection from this entity's
                        // state-change event.
                        foreach (CambioTipoEmpleado entity in _cambiosTipoEmpleadoDesde)
                        {
                            ChangeTracker.ObjectStateChanging -= entity.HandleCascadeDelete;
                        }
                    }
                    _cambiosTipoEmpleadoDesde = value;
                    if (_cambiosTipoEmpleadoDesde != null)
                    {
                        _cambiosTipoEmpleadoDesde.CollectionChanged += FixupCambiosTipoEmpleadoDesde;
                        // Hook members already present in the assigned collection, since no add
                        // event will arrive for them.
                        foreach (CambioTipoEmpleado entity in _cambiosTipoEmpleadoDesde)
                        {
                            ChangeTracker.ObjectStateChanging += entity.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CambiosTipoEmpleadoDesde");
                    }
                }
            }
        }
        private TrackableCollection<CambioTipoEmpleado> _cambiosTipoEmpleadoDesde;
    
        /// <summary>
        /// Same item type as CambiosTipoEmpleadoDesde, but its fixup writes TipoEmpleadoHasta, and
        /// no HandleCascadeDelete subscriptions are made. One CambioTipoEmpleado can sit in the
        /// Desde collection of one TipoEmpleado and the Hasta collection of another.
        /// </summary>
        [DataMember]
        public TrackableCollection<CambioTipoEmpleado> CambiosTipoEmpleadoHasta
        {
            get
            {
                if (_cambiosTipoEmpleadoHasta == null)
                {
                    _cambiosTipoEmpleadoHasta = new TrackableCollection<CambioTipoEmpleado>();
                    _cambiosTipoEmpleadoHasta.CollectionChanged += FixupCambiosTipoEmpleadoHasta;
                }
                return _cambiosTipoEmpleadoHasta;
            }
            set
            {
                if (!ReferenceEquals(_cambiosTipoEmpleadoHasta, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_cambiosTipoEmpleadoHasta != null)
                    {
                        _cambiosTipoEmpleadoHasta.CollectionChanged -= FixupCambiosTipoEmpleadoHasta;
                    }
                    _cambiosTipoEmpleadoHasta = value;
                    if (_cambiosTipoEmpleadoHasta != null)
                    {
                        _cambiosTipoEmpleadoHasta.CollectionChanged += FixupCambiosTipoEmpleadoHasta;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CambiosTipoEmpleadoHasta");
                    }
                }
            }
        }
        private TrackableCollection<CambioTipoEmpleado> _cambiosTipoEmpleadoHasta;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Moves the tracker to Modified unless the entity is Added or Deleted: an Added entity
        /// stays Added and a Deleted one stays Deleted. This runs whether or not
        /// ChangeTrackingEnabled is set. Setters call it after assigning the field, so handlers
        /// read the new value.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers, only the state update above takes effect.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Raises PropertyChanged without touching State. Collection membership changes are logged
        /// separately by the fixup handlers through RecordAdditionToCollectionProperties and
        /// RecordRemovalFromCollectionProperties.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: the class exposes no public PropertyChanged, so
        /// subscribers such as data binding must go through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Null while nobody is subscribed, which both notification methods check before invoking.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Not initialized by the constructor; the ChangeTracker getter creates it.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Every setter reads this property, so the first property change creates a tracker and
        /// hooks HandleObjectStateChanging. Because it is a DataMember, a deserialized tracker
        /// arrives through the setter and is hooked the same way.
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
                // Unhooking the old tracker stops its later state changes from clearing this
                // entity's collections. Assigning null leaves no tracker, and the next read
                // creates a fresh one.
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
    
        /// <summary>
        /// Only a transition whose new state is Deleted matters; every other state is ignored.
        /// Deleting the entity therefore empties all ten navigation collections, and each resulting
        /// collection event goes through the matching fixup handler.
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
            // The sender is not consulted, and any new state other than Deleted is ignored. Being
            // internal, the method can be subscribed by other types in the assembly.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is true,
        /// every fixup handler returns immediately.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before the serializer assigns members. Collections filled from the stream then skip
        /// fixup, so back-references, tracking starts and recorded additions are not applied and
        /// the values read from the stream are kept.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// The flag is cleared before tracking is switched on, so an entity received through
        /// serialization records changes without any explicit StartTracking call.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each getter creates an empty collection when the field is null, so this never meets a
        /// null collection. The method is virtual, letting a derived type clear its own relations
        /// as well.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Empleados.Clear();
            EmpleadosFijos.Clear();
            EmpleadosVar.Clear();
            PromocionesEnGrupo.Clear();
            PromocionesAplicadas.Clear();
            EntradasSalidas.Clear();
            Factura.Clear();
            Recalculo_Comision.Clear();
            CambiosTipoEmpleadoDesde.Clear();
            CambiosTipoEmpleadoHasta.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps Empleados and each Empleado's TipoEmpleado in step. For a Replace, both lists are
        /// set and new items are handled before old ones. An event carrying neither list, such as a
        /// Reset, passes through with no effect.
        /// </summary>
        private void FixupEmpleados(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Empleado item in e.NewItems)
                {
                    // The back-reference is set first. Tracking is then started on the item only
                    // when this entity tracks and the item does not, so an untracked Empleado
                    // joining a tracked parent becomes tracked before its addition is recorded.
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Empleados", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Empleado item in e.OldItems)
                {
                    // The reference is cleared only if it still points here. If the item was
                    // already given another TipoEmpleado before leaving this collection, clearing
                    // it would undo that move.
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Empleados", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, applied to SucursalEmpleadosFijos and logged under
        /// "EmpleadosFijos".
        /// </summary>
        private void FixupEmpleadosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (SucursalEmpleadosFijos item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosFijos", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (SucursalEmpleadosFijos item in e.OldItems)
                {
                    // Clearing is skipped when the item already belongs to another TipoEmpleado.
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosFijos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, applied to SucursalEmpleadosVar and logged under
        /// "EmpleadosVar".
        /// </summary>
        private void FixupEmpleadosVar(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (SucursalEmpleadosVar item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmpleadosVar", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (SucursalEmpleadosVar item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmpleadosVar", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, applied to PromocionEnGrupo and logged under
        /// "PromocionesEnGrupo".
        /// </summary>
        private void FixupPromocionesEnGrupo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (PromocionEnGrupo item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesEnGrupo", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (PromocionEnGrupo item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesEnGrupo", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, applied to PromocionAplicada and logged under
        /// "PromocionesAplicadas".
        /// </summary>
        private void FixupPromocionesAplicadas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (PromocionAplicada item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesAplicadas", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (PromocionAplicada item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesAplicadas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, applied to EntradaSalida and logged under
        /// "EntradasSalidas".
        /// </summary>
        private void FixupEntradasSalidas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (EntradaSalida item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EntradasSalidas", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (EntradaSalida item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EntradasSalidas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, but the back-reference written and cleared is each Factura's
        /// TipoEmpleadoVendedor.
        /// </summary>
        private void FixupFactura(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    item.TipoEmpleadoVendedor = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Factura", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleadoVendedor, this))
                    {
                        item.TipoEmpleadoVendedor = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Factura", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupEmpleados, plus subscribing and unsubscribing each RecalculoComision's
        /// HandleCascadeDelete.
        /// </summary>
        private void FixupRecalculo_Comision(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (RecalculoComision item in e.NewItems)
                {
                    item.TipoEmpleado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Recalculo_Comision", item);
                    }
                    // This sits outside the tracking check, so it happens even while tracking is
                    // off. An item added twice is subscribed twice, and each removal takes off one
                    // subscription.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (RecalculoComision item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleado, this))
                    {
                        item.TipoEmpleado = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Recalculo_Comision", item);
                    }
                    // Removing the item stops it from hearing this entity's later state changes,
                    // whether or not tracking is enabled.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupRecalculo_Comision, writing TipoEmpleadoDesde and managing each item's
        /// HandleCascadeDelete subscription.
        /// </summary>
        private void FixupCambiosTipoEmpleadoDesde(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (CambioTipoEmpleado item in e.NewItems)
                {
                    item.TipoEmpleadoDesde = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CambiosTipoEmpleadoDesde", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CambioTipoEmpleado item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleadoDesde, this))
                    {
                        item.TipoEmpleadoDesde = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CambiosTipoEmpleadoDesde", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same flow as the Desde handler, but it writes TipoEmpleadoHasta and makes no cascade
        /// subscriptions.
        /// </summary>
        private void FixupCambiosTipoEmpleadoHasta(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (CambioTipoEmpleado item in e.NewItems)
                {
                    item.TipoEmpleadoHasta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CambiosTipoEmpleadoHasta", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (CambioTipoEmpleado item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoEmpleadoHasta, this))
                    {
                        item.TipoEmpleadoHasta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CambiosTipoEmpleadoHasta", item);
                    }
                }
            }
        }

        #endregion

       
        /// <summary>
        /// For a saved key, the key is the hash: ID 7 gives 7. In the default unchecked context, a
        /// key above int.MaxValue wraps: 4294967297 gives 1. An ID of 0 or below falls back to the
        /// identity hash, so the hash changes once a key is assigned, and an instance kept in a
        /// hash-based collection across that assignment would sit under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ID > 0 ? (int)ID : base.GetHashCode();
        }

        /// <summary>
        /// Performs no setup. The tracker, every collection and the event are created on first use,
        /// which also covers instances the serializer builds without calling constructors.
        /// </summary>
        public TipoEmpleado() : base()
        {

        }

        /// <summary>
        /// Throws on the first failure and otherwise changes nothing but Nombre.
        /// </summary>
        public void Validate()
        {
            // Assigns through the setter, so if TrimOrEmpty returns a different string, the old
            // name is recorded and the entity is marked Modified even when validation passes.
            Nombre = Commons.Utils.StringUtils.TrimOrEmpty(Nombre);
            // A null or empty result raises InvalidPropertyValueException naming "Nombre".
            if (string.IsNullOrEmpty(Nombre))
            {
                throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Nombre");
            }
        }

        /// <summary>
        /// Builds a new list on every call holding one constraint over Nombre. The null first
        /// argument is passed through unchanged.
        /// </summary>
        List<Commons.Utils.UniqueConstraint> Commons.Interfaces.ISTEntity.GetUniqueKeyProperties()
        {
            var uniqueConstraints = new List<Commons.Utils.UniqueConstraint>();
            uniqueConstraints.Add(new Commons.Utils.UniqueConstraint<TipoEmpleado>(null
                    , x => x.Nombre
                ));
            return uniqueConstraints;
        }

        /// <summary>
        /// Returns Nombre unchanged, which is null until a name has been set.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// Equality is delegated entirely to IsEntityEqual. Any change to it must stay consistent
        /// with GetHashCode, which hashes by ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    }
}
