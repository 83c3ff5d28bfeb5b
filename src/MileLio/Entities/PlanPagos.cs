/*
 * Represents a card installment plan as a self-tracking entity. Each scalar setter records the old
 * value in ChangeTracker, stores the new one and raises PropertyChanged, which also moves an
 * unchanged or modified object to Modified. Reference setters call a Fixup method that keeps the
 * other side's PlanesPagos list and the matching foreign key in step. Each collection property
 * hooks a CollectionChanged handler that links or unlinks items and records the change.
 * Deserialization callbacks suspend all fixup work until the graph is rebuilt, then switch
 * tracking on. Validate and IsEnableForPay apply the plan's business rules.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MileLio.Commons;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;

#endregion

namespace MileLio.Entities
{
    /// <summary>
    /// The KnownType list lets the DataContract serializer accept the related entity types
    /// reachable from the navigation properties. IsReference = true writes a shared object once and
    /// refers to it afterwards, so the two-way links between a plan and its card, company, tax and
    /// collections can round-trip without looping.
    /// </summary>
    [KnownType(typeof (Empresa))]
    [KnownType(typeof (Impuesto))]
    [KnownType(typeof (TarjetaCredito))]
    [KnownType(typeof (PromocionFinanciera))]
    [KnownType(typeof (Sucursal))]
    [KnownType(typeof (ArqueoValorCaja))]
    [KnownType(typeof (FacturaMedioPago))]
    [KnownType(typeof (MovimientoCaja))]
    [KnownType(typeof (PromocionEnGrupo))]
    [KnownType(typeof (ReciboMedioPago))]
    [DataContract(IsReference = true)]
    public class PlanPagos : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias of the key used by the generic entity contract. It reads the same
        /// backing field as IDPlanPagos, so it changes whenever the key is set.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPlanPagos; }
        }

        /// <summary>
        /// Key property name as a string, available without an instance. It returns the same text
        /// as the instance member IDPropertyName below.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPlanPagos"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPlanPagos"; }
        }

        /// <summary>
        /// This member and HasOnePropertyID both return true. They tell callers the key is the
        /// single property IDPlanPagos rather than a composite.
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
        public long IDPlanPagos
        {
            get { return _iDPlanPagos; }
            set
            {
                if (_iDPlanPagos != value)
                {
                    // Key guard: once tracking is on, the key may change only while the object is
                    // still in the Added state. A tracked plan in any other state throws instead
                    // of quietly pointing at a different row. Unlike the other scalar setters, no
                    // original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException(
                            "The property 'IDPlanPagos' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPlanPagos = value;
                    OnPropertyChanged("IDPlanPagos");
                }
            }
        }

        private long _iDPlanPagos;

        [DataMember]
        public int Cuotas
        {
            get { return _cuotas; }
            set
            {
                if (_cuotas != value)
                {
                    // Pattern shared by every scalar property: an equal value is ignored, so
                    // re-assigning the same value does not mark the object modified. Otherwise the
                    // old value goes to ChangeTracker before the field changes, and
                    // OnPropertyChanged then updates the state and notifies listeners.
                    ChangeTracker.RecordOriginalValue("Cuotas", _cuotas);
                    _cuotas = value;
                    OnPropertyChanged("Cuotas");
                }
            }
        }

        /// <summary>
        /// Installment count. The constructor starts it at 1, and Validate accepts 1 to 100.
        /// </summary>
        private int _cuotas;

        /// <summary>
        /// Lower bound of the amount band tested by IsEnableForPay. A null value means no lower
        /// bound and is treated as 0 there.
        /// </summary>
        [DataMember]
        public Nullable<decimal> ImporteDesde
        {
            get { return _importeDesde; }
            set
            {
                // Nullable comparison: null and any value are unequal, so switching between null
                // and 0 counts as a change and is recorded.
                if (_importeDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteDesde", _importeDesde);
                    _importeDesde = value;
                    OnPropertyChanged("ImporteDesde");
                }
            }
        }

        private Nullable<decimal> _importeDesde;

        /// <summary>
        /// Upper bound of the amount band. A null value means no upper bound and is treated as
        /// decimal.MaxValue by IsEnableForPay.
        /// </summary>
        [DataMember]
        public Nullable<decimal> ImporteHasta
        {
            get { return _importeHasta; }
            set
            {
                if (_importeHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteHasta", _importeHasta);
                    _importeHasta = value;
                    OnPropertyChanged("ImporteHasta");
                }
            }
        }

        private Nullable<decimal> _importeHasta;

        /// <summary>
        /// Interest rate. Validate requires it to be non-negative, and InteresPagaCliente scales it
        /// by the client's share.
        /// </summary>
        [DataMember]
        public double Interes
        {
            get { return _interes; }
            set
            {
                if (_interes != value)
                {
                    ChangeTracker.RecordOriginalValue("Interes", _interes);
                    _interes = value;
                    OnPropertyChanged("Interes");
                }
            }
        }

        private double _interes;

        [DataMember]
        public long IDTarjetaCredito
        {
            get { return _iDTarjetaCredito; }
            set
            {
                if (_iDTarjetaCredito != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTarjetaCredito", _iDTarjetaCredito);
                    // When the key moves to a card other than the loaded TarjetaCredito, the
                    // reference is dropped so key and object cannot disagree. Setting
                    // TarjetaCredito to null runs FixupTarjetaCredito, which removes this plan
                    // from the old card's PlanesPagos. During deserialization this is skipped,
                    // because the key and the reference are restored separately and both must be
                    // kept.
                    if (!IsDeserializing)
                    {
                        // Only a mismatch clears the reference; assigning the card's own ID keeps
                        // it. Example: card 5 is loaded and IDTarjetaCredito is set to 7.
                        // TarjetaCredito becomes null, then the field becomes 7.
                        if (TarjetaCredito != null && TarjetaCredito.IDTarjetaCredito != value)
                        {
                            TarjetaCredito = null;
                        }
                    }
                    // The field is written after the reference is cleared. FixupTarjetaCredito
                    // copies an ID only when the new reference is non-null, so it cannot overwrite
                    // the value being set here.
                    _iDTarjetaCredito = value;
                    OnPropertyChanged("IDTarjetaCredito");
                }
            }
        }

        private long _iDTarjetaCredito;

        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // Same key-versus-reference rule as IDTarjetaCredito, applied to Empresa and
                    // compared against the company's IDEmpresa.
                    if (!IsDeserializing)
                    {
                        if (Empresa != null && Empresa.IDEmpresa != value)
                        {
                            Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }

        private long _iDEmpresa;

        [DataMember]
        public long IDImpuestoIvaInteres
        {
            get { return _iDImpuestoIvaInteres; }
            set
            {
                if (_iDImpuestoIvaInteres != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpuestoIvaInteres", _iDImpuestoIvaInteres);
                    // Same rule for the tax, compared against its IDImpuesto. Validate accepts the
                    // plan if either this ID is non-zero or the ImpuestoIvaInteres reference is
                    // set.
                    if (!IsDeserializing)
                    {
                        if (ImpuestoIvaInteres != null && ImpuestoIvaInteres.IDImpuesto != value)
                        {
                            ImpuestoIvaInteres = null;
                        }
                    }
                    _iDImpuestoIvaInteres = value;
                    OnPropertyChanged("IDImpuestoIvaInteres");
                }
            }
        }

        private long _iDImpuestoIvaInteres;

        /// <summary>
        /// Audit fields for creation and modification user and date. Nothing in this class assigns
        /// them; they are stored and change-tracked like any other scalar.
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
        /// Dato1 to Dato6 are extra values, three numeric and three text. This class applies no
        /// rule to them.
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
        /// The setter compares arrays by reference. Assigning a new array with identical bytes
        /// therefore still counts as a change and is recorded.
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
        /// No code in this class reads Borrado or MostrarComoPromo; they are stored and tracked
        /// like any other scalar.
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
        public bool MostrarComoPromo
        {
            get { return _mostrarComoPromo; }
            set
            {
                if (_mostrarComoPromo != value)
                {
                    ChangeTracker.RecordOriginalValue("MostrarComoPromo", _mostrarComoPromo);
                    _mostrarComoPromo = value;
                    OnPropertyChanged("MostrarComoPromo");
                }
            }
        }

        private bool _mostrarComoPromo;

        /// <summary>
        /// Share of the interest absorbed by the bank. Together with the company's share, it
        /// determines what is left for the client in PorcentajeInteresAbsorcionCliente. Validate
        /// keeps each share in 0..100 and their sum at most 100.
        /// </summary>
        [DataMember]
        public double PorcentajeInteresAbsorcionBanco
        {
            get { return _porcentajeInteresAbsorcionBanco; }
            set
            {
                if (_porcentajeInteresAbsorcionBanco != value)
                {
                    ChangeTracker.RecordOriginalValue("PorcentajeInteresAbsorcionBanco",
                        _porcentajeInteresAbsorcionBanco);
                    _porcentajeInteresAbsorcionBanco = value;
                    OnPropertyChanged("PorcentajeInteresAbsorcionBanco");
                }
            }
        }

        private double _porcentajeInteresAbsorcionBanco;

        [DataMember]
        public double PorcentajeInteresAbsorcionEmpresa
        {
            get { return _porcentajeInteresAbsorcionEmpresa; }
            set
            {
                if (_porcentajeInteresAbsorcionEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("PorcentajeInteresAbsorcionEmpresa",
                        _porcentajeInteresAbsorcionEmpresa);
                    _porcentajeInteresAbsorcionEmpresa = value;
                    OnPropertyChanged("PorcentajeInteresAbsorcionEmpresa");
                }
            }
        }

        private double _porcentajeInteresAbsorcionEmpresa;

        [DataMember]
        public int DiasParaCobro
        {
            get { return _diasParaCobro; }
            set
            {
                if (_diasParaCobro != value)
                {
                    ChangeTracker.RecordOriginalValue("DiasParaCobro", _diasParaCobro);
                    _diasParaCobro = value;
                    OnPropertyChanged("DiasParaCobro");
                }
            }
        }

        private int _diasParaCobro;

        /// <summary>
        /// Validate requires this value to lie in 0..100 inclusive.
        /// </summary>
        [DataMember]
        public decimal Arancel
        {
            get { return _arancel; }
            set
            {
                if (_arancel != value)
                {
                    ChangeTracker.RecordOriginalValue("Arancel", _arancel);
                    _arancel = value;
                    OnPropertyChanged("Arancel");
                }
            }
        }

        private Decimal _arancel;

        /// <summary>
        /// Validate overwrites this value with TarjetaCuotas before checking it. Any name set by a
        /// caller is replaced each time the plan is validated.
        /// </summary>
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

        #endregion

        #region Navigation Properties

        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                // Reference setters compare by reference, so assigning an equal but distinct
                // object still counts as a change. When ManualPropertySet is on, only the field is
                // written: no fixup, no original value and no notification. The other side and the
                // key are then left to the caller.
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = _empresa;
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs after the field is written. It reads Empresa for the new
                        // value and receives the old one as its argument.
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }

        private Empresa _empresa;

        [DataMember]
        public Impuesto ImpuestoIvaInteres
        {
            get { return _impuestoIvaInteres; }
            set
            {
                if (!ReferenceEquals(_impuestoIvaInteres, value))
                {
                    var previousValue = _impuestoIvaInteres;
                    _impuestoIvaInteres = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same flow as Empresa. FixupImpuestoIvaInteres links the plan into the
                        // tax's PlanesPagos and copies the tax key into IDImpuestoIvaInteres.
                        FixupImpuestoIvaInteres(previousValue);
                        OnNavigationPropertyChanged("ImpuestoIvaInteres");
                    }
                }
            }
        }

        private Impuesto _impuestoIvaInteres;

        [DataMember]
        public TarjetaCredito TarjetaCredito
        {
            get { return _tarjetaCredito; }
            set
            {
                if (!ReferenceEquals(_tarjetaCredito, value))
                {
                    var previousValue = _tarjetaCredito;
                    _tarjetaCredito = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Same flow as Empresa. FixupTarjetaCredito links the plan into the card's
                        // PlanesPagos and copies the card key into IDTarjetaCredito.
                        FixupTarjetaCredito(previousValue);
                        OnNavigationPropertyChanged("TarjetaCredito");
                    }
                }
            }
        }

        private TarjetaCredito _tarjetaCredito;

        [DataMember]
        public TrackableCollection<PromocionFinanciera> PromocionesFinancieras
        {
            get
            {
                // Each collection is created on first read and hooked to its fixup handler at
                // once. Reading the property on a fresh object therefore does not return null, and
                // every later Add or Remove on it is linked back.
                if (_promocionesFinancieras == null)
                {
                    _promocionesFinancieras = new TrackableCollection<PromocionFinanciera>();
                    _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras;
                }
                return _promocionesFinancieras;
            }
            set
            {
                if (!ReferenceEquals(_promocionesFinancieras, value))
                {
                    // Replacing a whole collection is refused while tracking is on, unless
                    // ManualPropertySet is set. The swap raises no per-item CollectionChanged
                    // events, so no additions or removals would be recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_promocionesFinancieras != null)
                    {
                        // The handler is detached from the old collection before the new one is
                        // hooked. Edits to the replaced collection then no longer link items to
                        // this plan; only the current collection drives fixups.
                        _promocionesFinancieras.CollectionChanged -= FixupPromocionesFinancieras;
                    }
                    _promocionesFinancieras = value;
                    if (_promocionesFinancieras != null)
                    {
                        _promocionesFinancieras.CollectionChanged += FixupPromocionesFinancieras;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesFinancieras");
                    }
                }
            }
        }

        private TrackableCollection<PromocionFinanciera> _promocionesFinancieras;

        /// <summary>
        /// Many-to-many link. Its handler mirrors changes into each branch's own PlanesPagos list
        /// instead of setting a single owner.
        /// </summary>
        [DataMember]
        public TrackableCollection<Sucursal> Sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<Sucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                if (!ReferenceEquals(_sucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Sucursales");
                    }
                }
            }
        }

        private TrackableCollection<Sucursal> _sucursales;

        /// <summary>
        /// One-to-many link. Its handler sets or clears each item's PlanPagos reference.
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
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

        /// <summary>
        /// Items here point back through their TarjetaCreditoPlanPagos reference rather than
        /// PlanPagos.
        /// </summary>
        [DataMember]
        public TrackableCollection<FacturaMedioPago> FacturasMediosPago
        {
            get
            {
                if (_facturasMediosPago == null)
                {
                    _facturasMediosPago = new TrackableCollection<FacturaMedioPago>();
                    _facturasMediosPago.CollectionChanged += FixupFacturasMediosPago;
                }
                return _facturasMediosPago;
            }
            set
            {
                if (!ReferenceEquals(_facturasMediosPago, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_facturasMediosPago != null)
                    {
                        _facturasMediosPago.CollectionChanged -= FixupFacturasMediosPago;
                    }
                    _facturasMediosPago = value;
                    if (_facturasMediosPago != null)
                    {
                        _facturasMediosPago.CollectionChanged += FixupFacturasMediosPago;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FacturasMediosPago");
                    }
                }
            }
        }

        private TrackableCollection<FacturaMedioPago> _facturasMediosPago;

        /// <summary>
        /// One-to-many link. Its handler sets or clears each movement's PlanPagos reference.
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged -= FixupMovimientosCaja;
                    }
                    _movimientosCaja = value;
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged += FixupMovimientosCaja;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MovimientosCaja");
                    }
                }
            }
        }

        private TrackableCollection<MovimientoCaja> _movimientosCaja;

        /// <summary>
        /// Many-to-many link kept in step with each group promotion's PlanesPagosDeshabilita list.
        /// </summary>
        [DataMember]
        public TrackableCollection<PromocionEnGrupo> PromocionesDeshabilita
        {
            get
            {
                if (_promocionesDeshabilita == null)
                {
                    _promocionesDeshabilita = new TrackableCollection<PromocionEnGrupo>();
                    _promocionesDeshabilita.CollectionChanged += FixupPromocionesDeshabilita;
                }
                return _promocionesDeshabilita;
            }
            set
            {
                if (!ReferenceEquals(_promocionesDeshabilita, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_promocionesDeshabilita != null)
                    {
                        _promocionesDeshabilita.CollectionChanged -= FixupPromocionesDeshabilita;
                    }
                    _promocionesDeshabilita = value;
                    if (_promocionesDeshabilita != null)
                    {
                        _promocionesDeshabilita.CollectionChanged += FixupPromocionesDeshabilita;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesDeshabilita");
                    }
                }
            }
        }

        private TrackableCollection<PromocionEnGrupo> _promocionesDeshabilita;

        /// <summary>
        /// Like FacturasMediosPago, receipt items point back through TarjetaCreditoPlanPagos.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago
        {
            get
            {
                if (_recibo_Medio_Pago == null)
                {
                    _recibo_Medio_Pago = new TrackableCollection<ReciboMedioPago>();
                    _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;
                }
                return _recibo_Medio_Pago;
            }
            set
            {
                if (!ReferenceEquals(_recibo_Medio_Pago, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!ChangeTracker.ManualPropertySet)
                        {
                            throw new InvalidOperationException(
                                "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                    }
                    if (_recibo_Medio_Pago != null)
                    {
                        _recibo_Medio_Pago.CollectionChanged -= FixupRecibo_Medio_Pago;
                    }
                    _recibo_Medio_Pago = value;
                    if (_recibo_Medio_Pago != null)
                    {
                        _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Recibo_Medio_Pago");
                    }
                }
            }
        }

        private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago;

        #endregion		

        #region ChangeTracking

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar change moves the object to Modified, except from Added or Deleted. Those
            // states are kept so a new object is still inserted and a deleted one is still
            // removed. The event is raised after the state update, so listeners already see the
            // new state.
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
        /// Navigation changes only notify listeners and leave ObjectState alone. The reference
        /// change is recorded through OriginalValues by the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through
        /// INotifyPropertyChanged. Handlers are kept in the private _propertyChanged event used by
        /// both raise methods.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region ObjectState Management

        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, with the state-changing handler attached. Every
                // setter reads ChangeTracker, so the first assignment, such as the constructor's
                // Cuotas = 1, creates it.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the subscription, so only the current tracker's
                // transition to Deleted clears navigation properties. Null is accepted, and the
                // next read then creates a fresh tracker.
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

        #endregion

        /// <summary>
        ///     Handles the object state changing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectStateChangingEventArgs" /> instance containing the event data.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted detaches this plan from its company, tax and card and empties its
            // collections. It does this through the normal setters, so the removals go through the
            // usual fixup and recording.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        ///     Handles the cascade delete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectStateChangingEventArgs" /> instance containing the event data.</param>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // For use as a handler on another object's state event. When that object goes to
                // Deleted, this plan is marked deleted as well through MarkAsDeleted.
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The foreign key
        /// setters and every fixup check it, so members restored one by one do not clear or rewire
        /// links while the graph is still being rebuilt.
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
            // Tracking is switched on once deserialization ends. A plan received over the wire
            // records changes from that point without the caller having to start it.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // References are cleared through their setters, so each is also removed from the other
            // side's PlanesPagos. The foreign key fields keep their values, because the fixups
            // copy an ID only when the new reference is non-null.
            Empresa = null;
            ImpuestoIvaInteres = null;
            TarjetaCredito = null;
            PromocionesFinancieras.Clear();
            Sucursales.Clear();
            ValoresArqueosCaja.Clear();
            FacturasMediosPago.Clear();
            MovimientosCaja.Clear();
            PromocionesDeshabilita.Clear();
            Recibo_Medio_Pago.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The plan leaves the previous company's PlanesPagos before joining the new one. It is
            // therefore listed under only the company it currently references.
            if (previousValue != null && previousValue.PlanesPagos.Contains(this))
            {
                previousValue.PlanesPagos.Remove(this);
            }

            if (Empresa != null)
            {
                // The Contains guard avoids a second entry when the company's list already holds
                // this plan.
                if (!Empresa.PlanesPagos.Contains(this))
                {
                    Empresa.PlanesPagos.Add(this);
                }
                // The key follows the reference. A null reference leaves IDEmpresa unchanged.
                IDEmpresa = Empresa.IDEmpresa;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the change is treated as
                // undone and the entry is dropped; otherwise the previous company is recorded.
                // Example: A to B records A, then B back to A finds A recorded and removes the
                // entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached company starts tracking, so its own later changes are recorded
                // as well.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        private void FixupImpuestoIvaInteres(Impuesto previousValue)
        {
            // Same steps as FixupEmpresa, applied to the tax reference. The tax's IDImpuesto is
            // copied into IDImpuestoIvaInteres.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.PlanesPagos.Contains(this))
            {
                previousValue.PlanesPagos.Remove(this);
            }

            if (ImpuestoIvaInteres != null)
            {
                if (!ImpuestoIvaInteres.PlanesPagos.Contains(this))
                {
                    ImpuestoIvaInteres.PlanesPagos.Add(this);
                }
                IDImpuestoIvaInteres = ImpuestoIvaInteres.IDImpuesto;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoIvaInteres")
                    && (ChangeTracker.OriginalValues["ImpuestoIvaInteres"] == ImpuestoIvaInteres))
                {
                    ChangeTracker.OriginalValues.Remove("ImpuestoIvaInteres");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpuestoIvaInteres", previousValue);
                }
                if (ImpuestoIvaInteres != null && !ImpuestoIvaInteres.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpuestoIvaInteres.StartTracking();
                }
            }
        }

        private void FixupTarjetaCredito(TarjetaCredito previousValue)
        {
            // Same steps as FixupEmpresa, applied to the card reference. The card's
            // IDTarjetaCredito is copied into this plan's key field.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.PlanesPagos.Contains(this))
            {
                previousValue.PlanesPagos.Remove(this);
            }

            if (TarjetaCredito != null)
            {
                if (!TarjetaCredito.PlanesPagos.Contains(this))
                {
                    TarjetaCredito.PlanesPagos.Add(this);
                }
                IDTarjetaCredito = TarjetaCredito.IDTarjetaCredito;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCredito")
                    && (ChangeTracker.OriginalValues["TarjetaCredito"] == TarjetaCredito))
                {
                    ChangeTracker.OriginalValues.Remove("TarjetaCredito");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TarjetaCredito", previousValue);
                }
                if (TarjetaCredito != null && !TarjetaCredito.ChangeTracker.ChangeTrackingEnabled)
                {
                    TarjetaCredito.StartTracking();
                }
            }
        }

        private void FixupPromocionesFinancieras(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // NewItems and OldItems are handled in turn, so a replace event links the incoming
            // promotion and unlinks the outgoing one. Each added item gets this plan as owner.
            // With tracking on, an untracked item starts tracking and the addition is recorded
            // under the collection name.
            if (e.NewItems != null)
            {
                foreach (PromocionFinanciera item in e.NewItems)
                {
                    item.PlanPagos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesFinancieras", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionFinanciera item in e.OldItems)
                {
                    // On removal, the back reference is cleared only if it still points here. An
                    // item already moved to another plan keeps its new owner.
                    if (ReferenceEquals(item.PlanPagos, this))
                    {
                        item.PlanPagos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesFinancieras", item);
                    }
                }
            }
        }

        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    // Many-to-many: this plan is added to the branch's own PlanesPagos list
                    // instead of being set as a single owner. The Contains guard prevents a
                    // duplicate entry.
                    if (!item.PlanesPagos.Contains(this))
                    {
                        item.PlanesPagos.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    // Removal mirrors the addition: the plan leaves the branch's list if present,
                    // and the removal is recorded when tracking is on.
                    if (item.PlanesPagos.Contains(this))
                    {
                        item.PlanesPagos.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }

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
                    // Same owner-linking steps as FixupPromocionesFinancieras, applied to the cash
                    // count values.
                    item.PlanPagos = this;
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
                    if (ReferenceEquals(item.PlanPagos, this))
                    {
                        item.PlanPagos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ValoresArqueosCaja", item);
                    }
                }
            }
        }

        private void FixupFacturasMediosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (FacturaMedioPago item in e.NewItems)
                {
                    // Same steps as the other one-to-many fixups, but the back reference is
                    // TarjetaCreditoPlanPagos.
                    item.TarjetaCreditoPlanPagos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasMediosPago", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FacturaMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCreditoPlanPagos, this))
                    {
                        item.TarjetaCreditoPlanPagos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasMediosPago", item);
                    }
                }
            }
        }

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
                    // Same owner-linking steps as FixupPromocionesFinancieras, applied to cash
                    // movements.
                    item.PlanPagos = this;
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
                    if (ReferenceEquals(item.PlanPagos, this))
                    {
                        item.PlanPagos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosCaja", item);
                    }
                }
            }
        }

        private void FixupPromocionesDeshabilita(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (PromocionEnGrupo item in e.NewItems)
                {
                    // Many-to-many with group promotions: the plan is added to, or removed from,
                    // the promotion's PlanesPagosDeshabilita list, guarded by Contains.
                    if (!item.PlanesPagosDeshabilita.Contains(this))
                    {
                        item.PlanesPagosDeshabilita.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesDeshabilita", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionEnGrupo item in e.OldItems)
                {
                    if (item.PlanesPagosDeshabilita.Contains(this))
                    {
                        item.PlanesPagosDeshabilita.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesDeshabilita", item);
                    }
                }
            }
        }

        private void FixupRecibo_Medio_Pago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ReciboMedioPago item in e.NewItems)
                {
                    // Same steps as FixupFacturasMediosPago, applied to receipt payment items.
                    item.TarjetaCreditoPlanPagos = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCreditoPlanPagos, this))
                    {
                        item.TarjetaCreditoPlanPagos = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item);
                    }
                }
            }
        }

        public override int GetHashCode()
        {
            // The key is used once assigned: ID 42 hashes to 42. An unsaved plan with ID 0 falls
            // back to the default object hash.
            if (ID > 0)
            {
                return (int) ID;
            }
            return base.GetHashCode();
        }

        #endregion

        #region ISTEntity Members

        public void Validate()
		{
		    // Nombre is rebuilt from the card name and installment count: a card named Oro with
		    // Cuotas 3 gives "Oro 3". With no TarjetaCredito loaded, TarjetaCuotas is "", so
		    // validation fails on Nombre even if a name had been set.
		    Nombre = TarjetaCuotas;
		    Nombre = Nombre.TrimOrEmpty();
            if (string.IsNullOrEmpty(Nombre))
		        throw new InvalidPropertyValueException(this, "Nombre");

		    // The tax may be supplied either by ID or by object. Only when both are missing does
		    // validation fail.
		    if (IDImpuestoIvaInteres == 0 && ImpuestoIvaInteres == null)
                throw new InvalidPropertyValueException(this, "ImpuestoIvaInteres");

            if (Cuotas <= 0 || Cuotas > 100)
                throw new InvalidPropertyValueException(this, "Cuotas", Cuotas, "[1..100]");

            // Lifted comparison on nullables: if either bound is null, the test is false and this
            // check passes. Example: Desde 500 with Hasta 200 fails and is reported against
            // ImporteHasta.
            if (ImporteDesde > ImporteHasta)
                throw new InvalidPropertyValueException(this, "ImporteHasta", ImporteHasta, ">"+ ImporteDesde);

            // A lower bound of 0 is allowed, but an upper bound of 0 is rejected by the next
            // check.
            if (ImporteDesde != null && ImporteDesde < 0)
                throw new InvalidPropertyValueException(this, "ImporteDesde", ImporteDesde, ">= 0");
            if (ImporteHasta != null && ImporteHasta <= 0)
                throw new InvalidPropertyValueException(this, "ImporteHasta", ImporteHasta, "> 0");

            // Each absorption share is checked on its own here. Their sum is checked last through
            // the client share.
            if (PorcentajeInteresAbsorcionBanco < 0 || PorcentajeInteresAbsorcionBanco > 100)
		        throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionBanco", PorcentajeInteresAbsorcionBanco, "[0..100]");

            if (PorcentajeInteresAbsorcionEmpresa < 0 || PorcentajeInteresAbsorcionEmpresa > 100)
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionEmpresa", PorcentajeInteresAbsorcionEmpresa, "[0..100]");

            if (Interes < 0)
                throw new InvalidPropertyValueException(this, "Interes", Interes, ">=0");

            if ((Arancel < 0) || (Arancel > 100))
                throw new InvalidPropertyValueException(this, "Arancel", Arancel, "[0..100]");


            // The sum check works through the derived client share. Bank 60 plus company 50 leaves
            // the client -10, so it throws and the message shows the sum 110. Bank 60 plus company
            // 40 leaves 0 and passes.
            if (PorcentajeInteresAbsorcionCliente < 0)
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionCliente",
                    PorcentajeInteresAbsorcionCliente, "Suma Absorción Intereses (" + (PorcentajeInteresAbsorcionBanco + PorcentajeInteresAbsorcionEmpresa) + ") <= 100%");
        }

        #region UniqueConstraints

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // A single uniqueness rule: no two plans may share installment count, card and
            // company. The null first argument is cast to String to select the overload that takes
            // a string there.
            var tmpUniques = new List<UniqueConstraint>
            {
                new UniqueConstraint<PlanPagos>((String) null,
                    x => x.Cuotas,
                    x => x.TarjetaCredito,
                    x => x.Empresa)
            };

            return tmpUniques;
        }

        #endregion

        #endregion
        public double PorcentajeInteresAbsorcionCliente
        {
            // Computed on each read and neither serialized nor tracked. Bank 30 and company 50
            // leave the client 20.
            get { return 100 - PorcentajeInteresAbsorcionBanco - PorcentajeInteresAbsorcionEmpresa; }
        }

        public double InteresPagaCliente
        {
            // Interest borne by the client. Interes 12 with a client share of 20 gives 12*20/100 =
            // 2.4.
            get { return Interes*PorcentajeInteresAbsorcionCliente/100; }
        }


        public PlanPagos()
        {
            // Cuotas goes through its setter because 1 differs from the default 0, so the value is
            // tracked and PropertyChanged is raised. Interes = 0 equals the default, so that
            // setter does nothing.
            Cuotas = 1;
            Interes = 0;
        }

        #region IComparable

        public int CompareTo(object obj)
        {
            // A null argument or an object that is not a PlanPagos returns -1.
            var pp = obj as PlanPagos;
            if (pp != null)
            {
                // With no card object loaded, only the card IDs are compared and Cuotas is
                // ignored. Otherwise cards are compared first, then installment counts.
                if (TarjetaCredito == null)
                    return IDTarjetaCredito.CompareTo(pp.IDTarjetaCredito);

                var cmp = TarjetaCredito.CompareTo(pp.TarjetaCredito);
                if (cmp != 0) return cmp;
                return Cuotas.CompareTo(pp.Cuotas);

            }
            return -1;
        }

        #endregion

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual.
            return this.IsEntityEqual(o);
        }

        public override String ToString()
        {
            const String SEPARATOR = " ";

            // With no card, the text reads "Tarjeta: NULL" followed by the count and the plural
            // resource label.
            if (TarjetaCredito == null)
                return "Tarjeta: NULL " + Cuotas + " " + EntitiesFields.Property_Cuotas;

            // With exactly one installment, the singular resource label is used: card code, " - ",
            // then "1" and the label.
            if (Cuotas == 1)
                return TarjetaCredito.Codigo + " - " + Cuotas + SEPARATOR + EntitiesFields.Property_Cuota ;


            return TarjetaCredito.Codigo + " - " + Cuotas + SEPARATOR + EntitiesFields.Property_Cuotas;
        }

        public string TarjetaCuotas
        {
            get
            {
                // Returns the card name, a space and the installment count, or "" when no card is
                // loaded. Validate copies this value into Nombre.
                if (TarjetaCredito != null)
                {
                    return TarjetaCredito.Nombre + " " + Cuotas;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Plain auto-property without DataMember, so it is neither serialized nor change-tracked.
        /// </summary>
        public bool IsUsed { get; set; }


        public bool IsEnableForPay(decimal importePago)
        {
            // Both bounds are inclusive, and a missing bound leaves that side open. With Desde 100
            // and Hasta null, payments of 100 and 5000 pass but 99.99 fails.
            return (importePago >= (ImporteDesde ?? 0)) && (importePago <= (ImporteHasta ?? decimal.MaxValue));
        }



    }
}
