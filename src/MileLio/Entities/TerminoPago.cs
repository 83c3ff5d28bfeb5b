/*
 * Represents a payment term as a serializable entity that tracks its own changes. Each scalar
 * setter records the old value with its ObjectChangeTracker, then OnPropertyChanged marks the
 * entity Modified and raises PropertyChanged. Four navigation collections are created lazily and
 * wired to Fixup handlers, which keep each child's back reference pointing at this term and record
 * additions and removals while tracking is on. Validation trims and checks the name fields, the
 * instalment count and the cash percentage. DiasEntreCuotas derives the spacing between
 * instalments from the day count, and deserialization suspends the fixups and switches tracking on
 * once it ends.
 */
namespace MileLio.Entities
{
    using MileLio.Commons;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;

    using System;
    using System.Collections.Generic;

    using System.ComponentModel;
    using System.Runtime.Serialization;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;

    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity. The cycles
    /// formed when children point back at this term through TerminoPago or TerminoPagoDefault are
    /// then written once and restored as shared references. The known types list the element types
    /// carried by the four collections.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(FacturaTerminoPago))]
    [KnownType(typeof(TerminoPagoEmpresa))]
    [KnownType(typeof(ClienteMayorista))]
    [KnownType(typeof(Empresa))]
    public class TerminoPago: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {

        /// <summary>
        /// Backs both ID and IDTerminoPago, so the two always return the same key.
        /// </summary>
        private long _iDTerminoPago;
        private string _codigo;
        private string _nombre;
        private int _cantidadVencimientos;
        /// <summary>
        /// Day count used by DiasEntreCuotas; the value -1 is the monthly marker read and written
        /// by EsMensualidades.
        /// </summary>
        private int _diasVencimientoFactura;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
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
        /// <summary>
        /// Percentage that Validate keeps within 0 to 100 inclusive, so both 0 and 100 pass and
        /// 100.5 or -1 throw.
        /// </summary>
        private double _ptajePagoContado;
        /// <summary>
        /// All four collection fields start null and are filled in by their getters on first read
        /// or by their setters.
        /// </summary>
        private TrackableCollection<FacturaTerminoPago> _facturaTerminosPagos;
        private TrackableCollection<TerminoPagoEmpresa> _empresas;
        private TrackableCollection<ClienteMayorista> _clientesMayoristasDefault;
        private TrackableCollection<Empresa> _empresasDefault;

        /// <summary>
        /// The setters are used instead of the fields so the defaults pass through change tracking.
        /// Without them both ints would be 0 and DiasEntreCuotas would divide by zero; with 1 and 1
        /// it returns 1.
        /// </summary>
        public TerminoPago()
        {
            CantidadVencimientos = 1;
            DiasVencimientoFactura = 1;
        }

        /// <summary>
        /// Rounded average of days per instalment, recomputed on each read and never stored in a
        /// field.
        /// </summary>
        public int DiasEntreCuotas
        {
            get
            {
                // Decimal division keeps the fraction, and Math.Round(decimal, 0) rounds halves to
                // the even number. So 30 days over 4 instalments gives 7.5, which becomes 8, and
                // 45 over 2 gives 22.5, which becomes 22. In monthly mode the day count is -1, so
                // 1 instalment gives -1. A CantidadVencimientos of 0 throws DivideByZeroException;
                // Validate rejects values below 1.
                return (int)Math.Round((decimal)this.DiasVencimientoFactura / this.CantidadVencimientos, 0);
            }
        }

        /// <summary>
        /// True si los pagos corresponden con el primer o ultimo dia del mes.
        /// </summary>
        public bool EsMensualidades
        {
            // Only -1 marks monthly mode; 0 or any other value reads as false.
            get { return DiasVencimientoFactura == -1; }
            // Setting true stores -1. Setting false keeps the current day count, so a term already
            // at -1 stays monthly until DiasVencimientoFactura is given another value directly.
            set { DiasVencimientoFactura = value ? -1 : DiasVencimientoFactura; }
        }

        /// <summary>
        /// Explicit interface member, reachable only through an ISTEntity reference. Checks run in
        /// order and the first failure throws, so a term with an empty Codigo and a zero instalment
        /// count reports only Codigo.
        /// </summary>
        void ISTEntity.Validate()
        {
            // Trimming happens before the checks so a name of only spaces becomes empty and fails
            // below. The trimmed text is written back through the setters, which records a change
            // whenever trimming altered it.
            Codigo = StringUtils.TrimOrEmpty(Codigo);
            Nombre = StringUtils.TrimOrEmpty(Nombre);

            if (StringUtils.IsNullOrWhiteSpace(Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");

            if (StringUtils.IsNullOrWhiteSpace(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");

            // Guards the divisor in DiasEntreCuotas; a count of 0 or below is rejected here.
            if (CantidadVencimientos < 1)
                throw new InvalidPropertyValueException(this, "CantidadVencimientos");

            // Ptaje pago contado
            if (PtajePagoContado > 100 || PtajePagoContado < 0)
                throw new InvalidPropertyValueException(this, "PtajePagoContado", "[0..100]");
        }

        /// <summary>
        /// Returns two single-property constraints, so Codigo and Nombre are each checked for
        /// uniqueness on their own rather than only as a pair. A new list is built on each call.
        /// </summary>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            List<UniqueConstraint> constraints = new List<UniqueConstraint>();

            constraints.Add(new UniqueConstraint<TerminoPago>(null, x => x.Codigo));
            constraints.Add(new UniqueConstraint<TerminoPago>(null, x => x.Nombre));

            return constraints;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual; GetHashCode at the end of the class is
        /// overridden alongside it.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Returns the raw Nombre, which can be null or untrimmed before Validate has run.
        /// </summary>
        public override string ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// Read-only view of the same field as IDTerminoPago. It has no setter, so key changes go
        /// only through IDTerminoPago and its tracking check.
        /// </summary>
        [DataMember]
        public long ID
        {
            get
            {
                return _iDTerminoPago;
            }
        }

        /// <summary>
        /// Name of the key property, given both statically and per instance; the text has to stay
        /// equal to the IDTerminoPago property name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTerminoPago"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTerminoPago"; }
        }

        /// <summary>
        /// Both flags report a single-property key, IDTerminoPago, matching the single name
        /// returned above.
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


        [DataMember]
        public long IDTerminoPago
        {
            get
            {
                return _iDTerminoPago;
            }
            set
            {
                // Assigning the current value is ignored, so it never throws and raises no event.
                if (_iDTerminoPago != value)
                {
                    // A key may change only while tracking is off or while the entity is still
                    // Added; changing it on a tracked entity in any other state throws. Unlike the
                    // other setters, this one records no original value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDTerminoPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTerminoPago = value;
                    OnPropertyChanged("IDTerminoPago");
                }
            }
        }

        [DataMember]
        public string Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                // Each scalar setter follows the same order: skip when unchanged, record the old
                // value, store the new one, then notify. Recording comes first because the old
                // value is gone once the field is overwritten.
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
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
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }

        /// <summary>
        /// Validate requires at least 1, but the setter itself accepts any int, including 0.
        /// </summary>
        [DataMember]
        public int CantidadVencimientos
        {
            get
            {
                return _cantidadVencimientos;
            }
            set
            {
                if (_cantidadVencimientos != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadVencimientos", _cantidadVencimientos);
                    _cantidadVencimientos = value;
                    OnPropertyChanged("CantidadVencimientos");
                }
            }
        }

        /// <summary>
        /// Positive values are days; -1 is the monthly marker.
        /// </summary>
        [DataMember]
        public int DiasVencimientoFactura
        {
            get
            {
                return _diasVencimientoFactura;
            }
            set
            {
                if (_diasVencimientoFactura != value)
                {
                    ChangeTracker.RecordOriginalValue("DiasVencimientoFactura", _diasVencimientoFactura);
                    _diasVencimientoFactura = value;
                    OnPropertyChanged("DiasVencimientoFactura");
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

        /// <summary>
        /// Nullable comparison: assigning null over null, or 2.5 over 2.5, is no change and records
        /// nothing.
        /// </summary>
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
        public double PtajePagoContado
        {
            get
            {
                return _ptajePagoContado;
            }
            set
            {
                if (_ptajePagoContado != value)
                {
                    ChangeTracker.RecordOriginalValue("PtajePagoContado", _ptajePagoContado);
                    _ptajePagoContado = value;
                    OnPropertyChanged("PtajePagoContado");
                }
            }
        }

        /// <summary>
        /// Each navigation collection follows the same pattern as this one. The getter creates an
        /// empty collection on first read and hooks the fixup handler, so reading it never yields
        /// null.
        /// </summary>
        [DataMember]
        public TrackableCollection<FacturaTerminoPago> FacturaTerminosPagos
        {
            get
            {
                if (_facturaTerminosPagos == null)
                {
                    _facturaTerminosPagos = new TrackableCollection<FacturaTerminoPago>();
                    _facturaTerminosPagos.CollectionChanged += FixupFacturaTerminosPagos;
                }
                return _facturaTerminosPagos;
            }
            set
            {
                // Replacing the collection object is allowed only while tracking is off or during
                // a manual property set; otherwise it throws.
                if (!ReferenceEquals(_facturaTerminosPagos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // The handler is moved from the old collection to the new one, so later
                    // changes in the detached collection no longer reach this entity. Items
                    // already inside the new collection are not fixed up, because assigning it
                    // raises no CollectionChanged event for them.
                    if (_facturaTerminosPagos != null)
                    {
                        _facturaTerminosPagos.CollectionChanged -= FixupFacturaTerminosPagos;
                    }
                    _facturaTerminosPagos = value;
                    // Assigning null is accepted; the next read of the getter then creates a fresh
                    // empty collection.
                    if (_facturaTerminosPagos != null)
                    {
                        _facturaTerminosPagos.CollectionChanged += FixupFacturaTerminosPagos;
                    }
                    // During a manual property set the change notification is skipped.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FacturaTerminosPagos");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<TerminoPagoEmpresa> Empresas
        {
            get
            {
                if (_empresas == null)
                {
                    _empresas = new TrackableCollection<TerminoPagoEmpresa>();
                    _empresas.CollectionChanged += FixupEmpresas;
                }
                return _empresas;
            }
            set
            {
                if (!ReferenceEquals(_empresas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged -= FixupEmpresas;
                    }
                    _empresas = value;
                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged += FixupEmpresas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Empresas");
                    }
                }
            }
        }

        /// <summary>
        /// Children in this collection point back through TerminoPagoDefault, not TerminoPago.
        /// </summary>
        [DataMember]
        public TrackableCollection<ClienteMayorista> ClientesMayoristasDefault
        {
            get
            {
                if (_clientesMayoristasDefault == null)
                {
                    _clientesMayoristasDefault = new TrackableCollection<ClienteMayorista>();
                    _clientesMayoristasDefault.CollectionChanged += FixupClientesMayoristasDefault;
                }
                return _clientesMayoristasDefault;
            }
            set
            {
                if (!ReferenceEquals(_clientesMayoristasDefault, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_clientesMayoristasDefault != null)
                    {
                        _clientesMayoristasDefault.CollectionChanged -= FixupClientesMayoristasDefault;
                    }
                    _clientesMayoristasDefault = value;
                    if (_clientesMayoristasDefault != null)
                    {
                        _clientesMayoristasDefault.CollectionChanged += FixupClientesMayoristasDefault;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ClientesMayoristasDefault");
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as ClientesMayoristasDefault, with Empresa items pointing back through
        /// TerminoPagoDefault.
        /// </summary>
        [DataMember]
        public TrackableCollection<Empresa> EmpresasDefault
        {
            get
            {
                if (_empresasDefault == null)
                {
                    _empresasDefault = new TrackableCollection<Empresa>();
                    _empresasDefault.CollectionChanged += FixupEmpresasDefault;
                }
                return _empresasDefault;
            }
            set
            {
                if (!ReferenceEquals(_empresasDefault, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_empresasDefault != null)
                    {
                        _empresasDefault.CollectionChanged -= FixupEmpresasDefault;
                    }
                    _empresasDefault = value;
                    if (_empresasDefault != null)
                    {
                        _empresasDefault.CollectionChanged += FixupEmpresasDefault;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("EmpresasDefault");
                    }
                }
            }
        }

        /// <summary>
        /// Shared by every scalar setter. An Added or Deleted state is kept, and any other state
        /// becomes Modified, even while tracking is off.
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
        /// Used when a collection object is replaced. Unlike OnPropertyChanged, it leaves the
        /// tracker state alone, since collection contents are recorded item by item in the fixup
        /// handlers.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicitly implemented, so subscribers must go through an INotifyPropertyChanged
        /// reference; it forwards to the private event declared below.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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

        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Created lazily on first use, so every setter call, including those from the constructor,
        /// has a tracker. Whichever tracker is attached, HandleObjectStateChanging is hooked to it.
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
                // Unhooking the old tracker first keeps a replaced tracker from clearing this
                // entity's collections when it later turns Deleted. Setting null is allowed; the
                // next read then creates a fresh tracker.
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
        /// When this entity's tracker is about to move to Deleted, ClearNavigationProperties
        /// empties all four collections, detaching the related children before the state change
        /// completes.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// When the event it handles reports the new state Deleted, this entity is marked deleted
        /// as well, so a delete elsewhere can cascade to it.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The fixup handlers
        /// read it and stand aside while the serializer fills the collections.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after every deserialization, so a deserialized entity
            // records later edits without a separate StartTracking call.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual, so a subclass can extend the clearing; it is called from
        /// HandleObjectStateChanging when this entity moves to Deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FacturaTerminosPagos.Clear();

            Empresas.Clear();

            ClientesMayoristasDefault.Clear();

            EmpresasDefault.Clear();

        }

        /// <summary>
        /// Keeps both sides of the relation in step when FacturaTerminosPagos changes. The
        /// deserializing guard avoids rewriting back references and recording additions while the
        /// serializer rebuilds the graph.
        /// </summary>
        private void FixupFacturaTerminosPagos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                // Every added child is pointed at this term. If this entity tracks, the addition
                // is recorded under the collection's property name.
                foreach (FacturaTerminoPago item in e.NewItems)
                {
                    item.TerminoPago = this;
                    // StartTracking is called only for children not yet tracking, so an already
                    // tracked child keeps its current state.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturaTerminosPagos", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FacturaTerminoPago oldItem in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so a child
                    // already moved to another term keeps its new owner.
                    if (ReferenceEquals(oldItem.TerminoPago, this))
                    {
                        oldItem.TerminoPago = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturaTerminosPagos", oldItem);
                    }
                }
            }
        }
        /// <summary>
        /// Same fixup for Empresas, setting TerminoPago on each TerminoPagoEmpresa added and
        /// clearing it on each removed one that still points here.
        /// </summary>
        private void FixupEmpresas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (TerminoPagoEmpresa item in e.NewItems)
                {
                    item.TerminoPago = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Empresas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (TerminoPagoEmpresa oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.TerminoPago, this))
                    {
                        oldItem.TerminoPago = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Empresas", oldItem);
                    }
                }
            }
        }
        /// <summary>
        /// Same fixup for ClientesMayoristasDefault, but the back reference on each
        /// ClienteMayorista is TerminoPagoDefault.
        /// </summary>
        private void FixupClientesMayoristasDefault(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ClienteMayorista item in e.NewItems)
                {
                    item.TerminoPagoDefault = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ClientesMayoristasDefault", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ClienteMayorista oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.TerminoPagoDefault, this))
                    {
                        oldItem.TerminoPagoDefault = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ClientesMayoristasDefault", oldItem);
                    }
                }
            }
        }
        /// <summary>
        /// Same fixup for EmpresasDefault, through Empresa.TerminoPagoDefault; removed items are
        /// recorded under "EmpresasDefault".
        /// </summary>
        private void FixupEmpresasDefault(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Empresa item in e.NewItems)
                {
                    item.TerminoPagoDefault = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmpresasDefault", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Empresa oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.TerminoPagoDefault, this))
                    {
                        oldItem.TerminoPagoDefault = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmpresasDefault", oldItem);
                    }
                }
            }
        }

        /// <summary>
        /// A saved entity hashes by its ID cast to int, and one with ID 0 or below uses the
        /// object's identity hash. For example, ID 42 hashes to 42. An ID above int.MaxValue wraps
        /// in the default unchecked cast, so 4294967338 also hashes to 42.
        /// </summary>
        public override int GetHashCode()
        {
            return ID > 0 ? (int)ID : base.GetHashCode();
        }
    }
}
