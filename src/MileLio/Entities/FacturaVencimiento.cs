/*
 * Each FacturaVencimiento is one installment of an invoice: its amount, the amount paid so far,
 * due and settlement dates, audit fields and links to its Factura, issuing Sucursal and the
 * receipt payments in PagoEnRecibo. Validate checks the business rules before saving and stamps
 * FechaSaldado once the installment is fully paid. The calculated properties derive the pending
 * amount and days late from those fields. Each scalar setter records the old value with the
 * ObjectChangeTracker and moves the entity to Modified through OnPropertyChanged. Navigation
 * setters run Fixup methods that keep foreign keys and the inverse collections in step. While
 * DataContract deserialization runs, IsDeserializing suppresses those fixups, and
 * OnDeserializedMethod then turns tracking on.
 */
namespace MileLio.Entities
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    using Entities;
    
    /// <summary>
    /// The KnownType attributes let the serializer handle the related entity types reachable
    /// through the navigation properties, and IsReference keeps shared references as one object
    /// instead of copies.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Entities.ReciboVencimientoPago))]
    public class FacturaVencimiento : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Metodos ISTEntity
    
        /// <summary>
        /// Throws InvalidPropertyValueException at the first rule broken, so the checks run in a
        /// fixed order. It can also change the entity, because a fully paid installment gets
        /// FechaSaldado set as a side effect.
        /// </summary>
        public void Validate()
        {
            // Either the key or the navigation object is enough. A Factura that has not been saved
            // yet still has IDFactura 0 but is attached by reference.
            if (IDFactura == 0 && Factura == null)
                throw new InvalidPropertyValueException(this, "Factura");
            // Monto 
            if (Monto < 0)
                throw new InvalidPropertyValueException(this, "Monto", Monto, ">= 0");
            // Cuota
            if (Cuota > this.TotalCuotas)
                throw new InvalidPropertyValueException(this, "Cuota", Cuota, StringUtils.FormatString("< Total Cuotas: {0}", TotalCuotas));
            // MontoPago 
            if (MontoPago > Monto)
                throw new InvalidPropertyValueException(this, "MontoPago", MontoPago, StringUtils.FormatString("<= Monto: {0:C2}", Monto));
            // Together with the check above, this keeps MontoPago in the range 0..Monto, so the
            // equality test further down means exactly "fully paid".
            if (MontoPago < 0)
                throw new InvalidPropertyValueException(this, "MontoPago", MontoPago, ">= 0");
            // IDSucursalEmision
            if (IDSucursalEmision == 0 && Sucursal == null)
                throw new InvalidPropertyValueException(this, "Sucursal");
            // A settlement date with money still owing is rejected. Example: Monto 100, MontoPago
            // 80, FechaSaldado set gives PendientePago true, so this throws.
            if (FechaSaldado != null && PendientePago)
                throw new InvalidPropertyValueException(this, "FechaSaldado", FechaSaldado, "-- El MontoPago no está actualizado, Vencimiento PENDIENTE --");
            // Setear FechaSaldado Si está pago
            if (MontoPago == Monto && FechaSaldado == null)
            {
                // This runs only after the consistency check above, so an installment whose
                // payment reaches Monto without a date gets today's date. A date that is already
                // set is left unchanged.
                FechaSaldado = DateTime.Today;
            }
        }

        /// <summary>
        /// Returns an empty list, so callers that check uniqueness find no constraint to enforce
        /// for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // FacturaVencimiento no tiene claves únicas, es una composición y toda su tabla tiene también una restricción FK
            return new List<UniqueConstraint>();
        }

        #endregion

        #region Propiedades calculadas

        /// <summary>
        /// True while part of the amount is unpaid. Example: Monto 100, MontoPago 40 gives true.
        /// Once MontoPago reaches 100 it is false.
        /// </summary>
        public bool PendientePago
        {
            get { return Monto > MontoPago; }
        }

        /// <summary>
        /// Same inputs as PendientePago. Monto 100 and MontoPago 40 give 60 still owed. It is zero
        /// when fully paid.
        /// </summary>
        public decimal ImportePendiente
        {
            get { return Monto - MontoPago; }
        }

        /// <summary>
        /// Shows the installment as "current/total". Cuota 2 and TotalCuotas 6 give "2/6".
        /// </summary>
        public string NroCuotaString
        {
            get { return StringUtils.FormatString("{0}/{1}", Cuota, TotalCuotas); }
        }


        /// <summary>
        /// Static, so callers can compute days late from raw values without an entity. A settled
        /// installment always counts as 0 days late.
        /// </summary>
        public static int CalcularDiasAtrasoActual(DateTime? fechaSaldado, DateTime FechaVencimiento)
        {
            if (fechaSaldado == null)
            {
                // Today is taken at midnight, but FechaVencimiento keeps any time part it has. A
                // due date of the 10th and today the 15th gives 5.0 days.
                double diasAtraso = (DateTime.Now.Date - FechaVencimiento).TotalDays;
                // Not yet due gives a negative difference, which is clamped to 0 instead of
                // reporting negative lateness.
                if (diasAtraso < 0)
                    return 0;
                return (int)Math.Truncate(diasAtraso);
            }
            // Any non-null settlement date ends the lateness count, whatever the amounts.
            return 0;
        }

        /// <summary>
        /// Genera la cantidad de días de atraso que tiene el documento
        /// </summary>
        public int DiasAtrasoActual
        {
            // Feeds the instance's own settlement and due dates into the static calculation, so
            // both give the same result.
            get { return CalcularDiasAtrasoActual(FechaSaldado, FechaVencimiento); }
        }

        /// <summary>
        /// Null until the installment is settled. After that it is the whole number of days between
        /// due date and settlement, and it is negative when paid early. Example: due the 10th and
        /// settled the 7th gives -3.
        /// </summary>
        public int? DiasPagoAtrasado
        {
            get
            {
                if (FechaSaldado == null)
                    return null;
                // Truncation drops partial days: 2.9 days becomes 2.
                return (int)Math.Truncate((FechaSaldado.Value - FechaVencimiento).TotalDays);
            }
        }

        /// <summary>
        /// Days to charge late interest for. When FechaGeneracionDeMora is set, counting restarts
        /// from that date instead of from the due date.
        /// </summary>
        public int DiasAtrasadoParaGenerarMora
        {
            get
            {
                // Only an unsettled, overdue installment can produce a positive value. Otherwise
                // the result is 0.
                if (this.DiasAtrasoActual > 0)
                {
                    // Example: due the 1st, interest last generated the 10th, today the 15th gives
                    // 5. With no generation date it gives 14.
                    DateTime fechaGenMora = FechaGeneracionDeMora ?? FechaVencimiento;
                    return (int)Math.Truncate((DateTime.Now.Date - fechaGenMora).TotalDays);
                }
                return 0;
            }
        }

        public override string ToString()
        {
            // Uses the loaded Factura's own text when the navigation is present, and falls back to
            // the numeric foreign key when only IDFactura is known.
            return string.Format("{0:C2} Doc: {1}. Cuota {2}", Monto, (Factura != null) ? Factura.ToString() : IDFactura.ToString(), NroCuotaString);
        }

        /// <summary>
        /// Amount signed by document type: a return document makes it negative, so Monto 100 gives
        /// -100. Without a loaded Factura the type is unknown and the amount stays positive.
        /// </summary>
        public decimal MontoConSigno
        {
            get
            {
                if (Factura != null)
                    return Monto * (Factura.TipoDocumentoEsDevolucion ? -1 : 1);
                return Monto;
            }
        }

        #endregion

        #region Identificador

        /// <summary>
        /// Generic identifier exposed through ISTEntity. It reads the same backing field as
        /// IDFacturaVencimiento.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDFacturaVencimiento; }
        }

        /// <summary>
        /// Static key name, so code can look up the key column without an instance. It matches the
        /// instance IDPropertyName.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDFacturaVencimiento"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDFacturaVencimiento"; }
        }

        /// <summary>
        /// Both flags report a single-column key, so callers can treat ID as the whole identity.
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
        /// Primary key. Unlike the other scalar properties, no original value is recorded for it.
        /// </summary>
        [DataMember]
        public long IDFacturaVencimiento
        {
            get { return _iDFacturaVencimiento; }
            set
            {
                if (_iDFacturaVencimiento != value)
                {
                    // A key may change only while tracking is off or the entity is still Added.
                    // Once tracked in any other state, a new value throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDFacturaVencimiento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDFacturaVencimiento = value;
                    OnPropertyChanged("IDFacturaVencimiento");
                }
            }
        }
        /// <summary>
        /// Shared by ID and IDFacturaVencimiento.
        /// </summary>
        private long _iDFacturaVencimiento;

        /// <summary>
        /// Foreign key to the invoice. Changing it to a value that disagrees with the loaded
        /// Factura drops that navigation, so key and reference never point at different invoices.
        /// </summary>
        [DataMember]
        public long IDFactura
        {
            get { return _iDFactura; }
            set
            {
                if (_iDFactura != value)
                {
                    // The old key is recorded before the navigation is possibly cleared, so the
                    // tracker still sees the value that existed before this change.
                    ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura);
                    // Skipped during deserialization, so a Factura already read from the stream is
                    // not discarded when its key arrives.
                    if (!IsDeserializing)
                    {
                        // When FixupFactura copies Factura.IDDocumento here, the values match and
                        // the reference is kept.
                        if (Factura != null && Factura.IDDocumento != value)
                        {
                            Factura = null;
                        }
                    }
                    _iDFactura = value;
                    OnPropertyChanged("IDFactura");
                }
            }
        }
        private long _iDFactura;

        /// <summary>
        /// Installment number. Validate checks it against TotalCuotas.
        /// </summary>
        [DataMember]
        public int Cuota
        {
            get { return _cuota; }
            set
            {
                if (_cuota != value)
                {
                    ChangeTracker.RecordOriginalValue("Cuota", _cuota);
                    _cuota = value;
                    OnPropertyChanged("Cuota");
                }
            }
        }
        private int _cuota;

        [DataMember]
        public int TotalCuotas
        {
            get { return _totalCuotas; }
            set
            {
                if (_totalCuotas != value)
                {
                    ChangeTracker.RecordOriginalValue("TotalCuotas", _totalCuotas);
                    _totalCuotas = value;
                    OnPropertyChanged("TotalCuotas");
                }
            }
        }
        private int _totalCuotas;

        /// <summary>
        /// Installment amount. Validate requires it to be non-negative and uses it as the upper
        /// bound for MontoPago.
        /// </summary>
        [DataMember]
        public decimal Monto
        {
            get { return _monto; }
            set
            {
                if (_monto != value)
                {
                    ChangeTracker.RecordOriginalValue("Monto", _monto);
                    _monto = value;
                    OnPropertyChanged("Monto");
                }
            }
        }
        private decimal _monto;

        /// <summary>
        /// Amount paid so far. Reaching Monto is what lets Validate stamp FechaSaldado.
        /// </summary>
        [DataMember]
        public decimal MontoPago
        {
            get { return _montoPago; }
            set
            {
                if (_montoPago != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoPago", _montoPago);
                    _montoPago = value;
                    OnPropertyChanged("MontoPago");
                }
            }
        }
        private decimal _montoPago;

        /// <summary>
        /// Due date. All lateness calculations measure from here.
        /// </summary>
        [DataMember]
        public DateTime FechaVencimiento
        {
            get { return _fechaVencimiento; }
            set
            {
                if (_fechaVencimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaVencimiento", _fechaVencimiento);
                    _fechaVencimiento = value;
                    OnPropertyChanged("FechaVencimiento");
                }
            }
        }
        private DateTime _fechaVencimiento;

        /// <summary>
        /// When set, it replaces FechaVencimiento as the start date in DiasAtrasadoParaGenerarMora.
        /// </summary>
        [DataMember]
        public DateTime? FechaGeneracionDeMora
        {
            get { return _fechaGeneracionDeMora; }
            set
            {
                if (_fechaGeneracionDeMora != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaGeneracionDeMora", _fechaGeneracionDeMora);
                    _fechaGeneracionDeMora = value;
                    OnPropertyChanged("FechaGeneracionDeMora");
                }
            }
        }
        private DateTime? _fechaGeneracionDeMora;

        /// <summary>
        /// Foreign key to the issuing branch. It follows the same rule as IDFactura: a mismatch
        /// with the loaded Sucursal clears the navigation, except during deserialization.
        /// </summary>
        [DataMember]
        public long IDSucursalEmision
        {
            get { return _iDSucursalEmision; }
            set
            {
                if (_iDSucursalEmision != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalEmision", _iDSucursalEmision);
                    if (!IsDeserializing)
                    {
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursalEmision = value;
                    OnPropertyChanged("IDSucursalEmision");
                }
            }
        }
        private long _iDSucursalEmision;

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

        /// <summary>
        /// For a byte array, != compares references, so assigning a new array with identical
        /// contents still records a change and marks the entity Modified.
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
        /// Dato1 through Dato6 are generic numeric and text slots. Each is tracked like every other
        /// scalar.
        /// </summary>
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

        /// <summary>
        /// Settlement date. Validate rejects it while money is still pending and sets it when
        /// payment completes.
        /// </summary>
        [DataMember]
        public DateTime? FechaSaldado
        {
            get { return _fechaSaldado; }
            set
            {
                if (_fechaSaldado != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaSaldado", _fechaSaldado);
                    _fechaSaldado = value;
                    OnPropertyChanged("FechaSaldado");
                }
            }
        }
        private DateTime? _fechaSaldado;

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
        /// New instances start active for replication.
        /// </summary>
        private bool _activeForReplication = true;

        #endregion

        #region Propiedades de navegación

        /// <summary>
        /// Reference to the owning invoice. The setter compares by reference, so assigning an equal
        /// but different object still runs the fixup.
        /// </summary>
        [DataMember]
        public Factura Factura
        {
            get { return _factura; }
            set
            {
                if (!ReferenceEquals(_factura, value))
                {
                    Factura previousValue = null;
                    // With ManualPropertySet, only the field is assigned: no fixup, no key copy
                    // and no notification. With it off, the previous value is kept for the fixup.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _factura;
                    }
                    _factura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFactura(previousValue);
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        private Factura _factura;

        /// <summary>
        /// Same pattern as Factura, except FixupSucursal only copies the key. It maintains no
        /// inverse collection.
        /// </summary>
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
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
        /// Payments from receipts applied to this installment. Every add or remove raises
        /// CollectionChanged, which runs FixupPagoEnRecibo.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboVencimientoPago> PagoEnRecibo
        {
            get
            {
                // Created on first read, so reading never returns null. The handler is attached at
                // the same time.
                if (_pagoEnRecibo == null)
                {
                    _pagoEnRecibo = new TrackableCollection<ReciboVencimientoPago>();
                    _pagoEnRecibo.CollectionChanged += FixupPagoEnRecibo;
                }
                return _pagoEnRecibo;
            }
            set
            {
                if (!ReferenceEquals(_pagoEnRecibo, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off or
                    // during a manual property set. Otherwise it throws, because item-level
                    // additions and removals would go unrecorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so the old
                    // collection no longer drives fixups on this entity.
                    if (_pagoEnRecibo != null)
                    {
                        _pagoEnRecibo.CollectionChanged -= FixupPagoEnRecibo;
                    }
                    _pagoEnRecibo = value;
                    if (_pagoEnRecibo != null)
                    {
                        _pagoEnRecibo.CollectionChanged += FixupPagoEnRecibo;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PagoEnRecibo");
                    }
                }
            }
        }
        private TrackableCollection<ReciboVencimientoPago> _pagoEnRecibo;

        #endregion

        #region Seguimiento de cambios

        /// <summary>
        /// Every scalar setter ends here. Added and Deleted entities keep their state. Any other
        /// state, such as Unchanged, becomes Modified.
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
        /// Navigation changes only notify listeners and leave the object state untouched.
        /// Relationship changes are recorded through the tracker's original values and collection
        /// records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created lazily on first access. The getter and setter both keep
        /// HandleObjectStateChanging attached only to the current tracker, so a replaced tracker no
        /// longer calls into this entity.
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
        /// When this entity is about to become Deleted, its relationships are cut first.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Meant to be attached to a parent's state-change event. When the sender moves to Deleted,
        /// this entity is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Set only by the two serialization callbacks. Setters and fixups read it to avoid
        /// rewiring relationships on half-built objects.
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
            // Tracking is turned on only after every member has been read, so rebuilding the
            // object records no spurious changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting each reference to null runs its fixup, which for Factura removes this entity
        /// from the invoice's Vencimientos. Clearing the collection goes through the same
        /// CollectionChanged handler.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Factura = null;
            Sucursal = null;
            PagoEnRecibo.Clear();
        }

        #endregion

        #region Asociaciones

        /// <summary>
        /// Keeps the invoice's Vencimientos collection, the IDFactura key and the tracker in step
        /// after the Factura reference changes.
        /// </summary>
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Detaches from the previous invoice's collection first, so the entity is listed under
            // one invoice at most.
            if (previousValue != null && previousValue.Vencimientos.Contains(this))
            {
                previousValue.Vencimientos.Remove(this);
            }

            if (Factura != null)
            {
                if (!Factura.Vencimientos.Contains(this))
                {
                    Factura.Vencimientos.Add(this);
                }
                // Copies the key through the IDFactura setter. Because the values now match, that
                // setter keeps the Factura reference.
                IDFactura = Factura.IDDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // When the reference returns to its recorded original value, the entry is dropped,
                // so the relationship no longer counts as changed. Otherwise the previous value is
                // passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Factura")
                    && (ChangeTracker.OriginalValues["Factura"] == Factura))
                {
                    ChangeTracker.OriginalValues.Remove("Factura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Factura", previousValue);
                }
                // A newly attached invoice that is not yet tracked starts tracking, so it joins
                // the same change set.
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled)
                {
                    Factura.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same fixup as FixupFactura, except there is no inverse collection to maintain. Only the
        /// key and the original-value bookkeeping are updated.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Assigning null leaves IDSucursalEmision as it was. Only a non-null Sucursal
            // overwrites the key.
            if (Sucursal != null)
            {
                IDSucursalEmision = Sucursal.IDSucursal;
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
        /// Keeps each receipt payment's Vencimiento pointing at this installment as items enter or
        /// leave PagoEnRecibo, and records those changes when tracking is on.
        /// </summary>
        private void FixupPagoEnRecibo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ReciboVencimientoPago item in e.NewItems)
                {
                    // Added items are re-pointed at this installment. Untracked items start
                    // tracking before the addition is recorded.
                    item.Vencimiento = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PagoEnRecibo", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboVencimientoPago item in e.OldItems)
                {
                    // A removed item is unlinked only if it still points here, so an item already
                    // moved to another installment keeps its new owner.
                    if (ReferenceEquals(item.Vencimiento, this))
                    {
                        item.Vencimiento = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PagoEnRecibo", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Positive IDs hash to the key itself: ID 42 gives 42. An unsaved entity with ID 0 falls
        /// back to the object's default hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }
    }
}
