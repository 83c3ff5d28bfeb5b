/*
 * Holds a financial promotion that links a payment plan to an optional bank, with its validity
 * dates, amount range, interest-absorption shares, discounts and weekday availability. Each scalar
 * setter records the old value in the ObjectChangeTracker and calls OnPropertyChanged, which marks
 * the object Modified. Reference setters run Fixup methods that keep the other side's collection
 * in step and copy the foreign key. Collection properties subscribe to CollectionChanged so that
 * adding or removing an item updates that item's side. While deserializing, all fixup is
 * suppressed, and tracking starts once deserialization ends. Validate normalizes and checks values
 * before saving, and the computed properties derive interest shares, day maps and validity checks
 * from the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the data contract serializer write shared objects once and refer
    /// back to them, so cycles can round-trip without endless recursion; the KnownType list names
    /// the related entity types that can appear in the graph, such as a bank whose collection
    /// points back here.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Banco))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(FacturaMedioPago))]
    [KnownType(typeof(PromocionEnGrupo))]
    [KnownType(typeof(ReciboMedioPago))]
    public class PromocionFinanciera : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
        /// <summary>
        /// Read-only alias over the same field as IDPromocionFinanciera, exposed for the generic
        /// entity interfaces; GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPromocionFinanciera; }
        }

        /// <summary>
        /// Returns the key property's name as text, so it must match the IDPromocionFinanciera
        /// property exactly if that property is ever renamed.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPromocionFinanciera"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPromocionFinanciera"; }
        }

        /// <summary>
        /// Reports that the key is a single column; the instance HasOnePropertyID below returns the
        /// same value.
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
        public long IDPromocionFinanciera
        {
            get { return _iDPromocionFinanciera; }
            set
            {
                // A setter with an equal value returns early, so no state change or notification
                // happens.
                if (_iDPromocionFinanciera != value)
                {
                    // A key may change only while tracking is off or the object is still Added.
                    // For example, after deserialization turns tracking on, an Unchanged promotion
                    // with ID 7 throws if you set it to 8.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPromocionFinanciera' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPromocionFinanciera = value;
                    OnPropertyChanged("IDPromocionFinanciera");
                }
            }
        }
        private long _iDPromocionFinanciera;

        /// <summary>
        /// Foreign key to the payment plan. Its setter records the old key, and drops the PlanPagos
        /// reference when that reference points at a different plan id, so the key and the
        /// reference never disagree.
        /// </summary>
        [DataMember]
        public long IDPlanPagos
        {
            get { return _iDPlanPagos; }
            set
            {
                if (_iDPlanPagos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPlanPagos", _iDPlanPagos);
                    // Skipped during deserialization because members arrive in no set order, and
                    // clearing the reference then would discard a plan that was just restored.
                    if (!IsDeserializing)
                    {
                        if (PlanPagos != null && PlanPagos.IDPlanPagos != value)
                        {
                            PlanPagos = null;
                        }
                    }
                    _iDPlanPagos = value;
                    OnPropertyChanged("IDPlanPagos");
                }
            }
        }
        private long _iDPlanPagos;

        /// <summary>
        /// Nullable foreign key, so a promotion may have no bank; its setter clears Banco the same
        /// way IDPlanPagos clears PlanPagos.
        /// </summary>
        [DataMember]
        public Nullable<long> IDBanco
        {
            get { return _iDBanco; }
            set
            {
                if (_iDBanco != value)
                {
                    ChangeTracker.RecordOriginalValue("IDBanco", _iDBanco);
                    if (!IsDeserializing)
                    {
                        if (Banco != null && Banco.IDBanco != value)
                        {
                            Banco = null;
                        }
                    }
                    _iDBanco = value;
                    OnPropertyChanged("IDBanco");
                }
            }
        }
        private Nullable<long> _iDBanco;

        /// <summary>
        /// Plain scalar setters share one pattern: compare, record the original value, assign, then
        /// call OnPropertyChanged, which moves an Unchanged object to Modified.
        /// </summary>
        [DataMember]
        public Nullable<int> DiasParaCobro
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
        private Nullable<int> _diasParaCobro;

        /// <summary>
        /// Share of the plan's interest absorbed by the bank, in percent. Validate requires it and
        /// the company share to be both set or both null, each within 0..100, and summing to at
        /// most 100.
        /// </summary>
        [DataMember]
        public Nullable<double> PorcentajeInteresAbsorcionBanco
        {
            get { return _porcentajeInteresAbsorcionBanco; }
            set
            {
                if (_porcentajeInteresAbsorcionBanco != value)
                {
                    ChangeTracker.RecordOriginalValue("PorcentajeInteresAbsorcionBanco", _porcentajeInteresAbsorcionBanco);
                    _porcentajeInteresAbsorcionBanco = value;
                    OnPropertyChanged("PorcentajeInteresAbsorcionBanco");
                }
            }
        }
        private Nullable<double> _porcentajeInteresAbsorcionBanco;

        /// <summary>
        /// Company share of the plan interest, in percent; together with the bank share it fixes
        /// the client share returned by PorcentajeInteresAbsorcionCliente.
        /// </summary>
        [DataMember]
        public Nullable<double> PorcentajeInteresAbsorcionEmpresa
        {
            get { return _porcentajeInteresAbsorcionEmpresa; }
            set
            {
                if (_porcentajeInteresAbsorcionEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("PorcentajeInteresAbsorcionEmpresa", _porcentajeInteresAbsorcionEmpresa);
                    _porcentajeInteresAbsorcionEmpresa = value;
                    OnPropertyChanged("PorcentajeInteresAbsorcionEmpresa");
                }
            }
        }
        private Nullable<double> _porcentajeInteresAbsorcionEmpresa;

        /// <summary>
        /// Start of validity. For new entities, Validate rejects a start more than half a day
        /// earlier than now.
        /// </summary>
        [DataMember]
        public DateTime VigenciaDesde
        {
            get { return _vigenciaDesde; }
            set
            {
                if (_vigenciaDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaDesde", _vigenciaDesde);
                    _vigenciaDesde = value;
                    OnPropertyChanged("VigenciaDesde");
                }
            }
        }
        private DateTime _vigenciaDesde;

        /// <summary>
        /// End of validity; null means open-ended for IsVigente and IsVigenteAFuturo.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> VigenciaHasta
        {
            get { return _vigenciaHasta; }
            set
            {
                if (_vigenciaHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaHasta", _vigenciaHasta);
                    _vigenciaHasta = value;
                    OnPropertyChanged("VigenciaHasta");
                }
            }
        }
        private Nullable<DateTime> _vigenciaHasta;

        /// <summary>
        /// Invoice discount in percent. Validate keeps it within 0..100, turns 0 into null, and
        /// forbids it alongside DescuentoEstadoCuenta.
        /// </summary>
        [DataMember]
        public Nullable<double> DescuentoEnFactura
        {
            get { return _descuentoEnFactura; }
            set
            {
                if (_descuentoEnFactura != value)
                {
                    ChangeTracker.RecordOriginalValue("DescuentoEnFactura", _descuentoEnFactura);
                    _descuentoEnFactura = value;
                    OnPropertyChanged("DescuentoEnFactura");
                }
            }
        }
        private Nullable<double> _descuentoEnFactura;

        /// <summary>
        /// Promotion absorption percentage. Validate clears it when neither discount is set, and
        /// PorcentajeAbosrcionPromoBanco returns its complement to 100.
        /// </summary>
        [DataMember]
        public Nullable<double> PorcentajeAbosrcionPromo
        {
            get { return _porcentajeAbosrcionPromo; }
            set
            {
                if (_porcentajeAbosrcionPromo != value)
                {
                    ChangeTracker.RecordOriginalValue("PorcentajeAbosrcionPromo", _porcentajeAbosrcionPromo);
                    _porcentajeAbosrcionPromo = value;
                    OnPropertyChanged("PorcentajeAbosrcionPromo");
                }
            }
        }
        private Nullable<double> _porcentajeAbosrcionPromo;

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
        /// byte[] is compared by reference here, so assigning a new array with the same bytes still
        /// counts as a change and is recorded.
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
        /// Account-statement discount in percent. It is held to the same 0..100 range and
        /// zero-to-null rule as DescuentoEnFactura, and only one of the two may be set.
        /// </summary>
        [DataMember]
        public Nullable<double> DescuentoEstadoCuenta
        {
            get { return _descuentoEstadoCuenta; }
            set
            {
                if (_descuentoEstadoCuenta != value)
                {
                    ChangeTracker.RecordOriginalValue("DescuentoEstadoCuenta", _descuentoEstadoCuenta);
                    _descuentoEstadoCuenta = value;
                    OnPropertyChanged("DescuentoEstadoCuenta");
                }
            }
        }
        private Nullable<double> _descuentoEstadoCuenta;

        /// <summary>
        /// One flag per weekday. Validate demands at least one true, and Disponible and
        /// DisponibleTrue expose them keyed by DayOfWeek.
        /// </summary>
        [DataMember]
        public bool DisponibleDomingo
        {
            get { return _disponibleDomingo; }
            set
            {
                if (_disponibleDomingo != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleDomingo", _disponibleDomingo);
                    _disponibleDomingo = value;
                    OnPropertyChanged("DisponibleDomingo");
                }
            }
        }
        private bool _disponibleDomingo;

        [DataMember]
        public bool DisponibleLunes
        {
            get { return _disponibleLunes; }
            set
            {
                if (_disponibleLunes != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleLunes", _disponibleLunes);
                    _disponibleLunes = value;
                    OnPropertyChanged("DisponibleLunes");
                }
            }
        }
        private bool _disponibleLunes;

        [DataMember]
        public bool DisponibleMartes
        {
            get { return _disponibleMartes; }
            set
            {
                if (_disponibleMartes != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleMartes", _disponibleMartes);
                    _disponibleMartes = value;
                    OnPropertyChanged("DisponibleMartes");
                }
            }
        }
        private bool _disponibleMartes;

        [DataMember]
        public bool DisponibleMiercoles
        {
            get { return _disponibleMiercoles; }
            set
            {
                if (_disponibleMiercoles != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleMiercoles", _disponibleMiercoles);
                    _disponibleMiercoles = value;
                    OnPropertyChanged("DisponibleMiercoles");
                }
            }
        }
        private bool _disponibleMiercoles;

        [DataMember]
        public bool DisponibleJueves
        {
            get { return _disponibleJueves; }
            set
            {
                if (_disponibleJueves != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleJueves", _disponibleJueves);
                    _disponibleJueves = value;
                    OnPropertyChanged("DisponibleJueves");
                }
            }
        }
        private bool _disponibleJueves;

        [DataMember]
        public bool DisponibleViernes
        {
            get { return _disponibleViernes; }
            set
            {
                if (_disponibleViernes != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleViernes", _disponibleViernes);
                    _disponibleViernes = value;
                    OnPropertyChanged("DisponibleViernes");
                }
            }
        }
        private bool _disponibleViernes;

        [DataMember]
        public bool DisponibleSabado
        {
            get { return _disponibleSabado; }
            set
            {
                if (_disponibleSabado != value)
                {
                    ChangeTracker.RecordOriginalValue("DisponibleSabado", _disponibleSabado);
                    _disponibleSabado = value;
                    OnPropertyChanged("DisponibleSabado");
                }
            }
        }
        private bool _disponibleSabado;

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

        /// <summary>
        /// Lower bound of the payment amount. When null, IsEnableForPay falls back to the plan's
        /// ImporteDesde and then to 0; when set, Validate requires it to be &gt;= 0 and not above
        /// ImporteHasta.
        /// </summary>
        [DataMember]
        public Nullable<decimal> ImporteDesde
        {
            get { return _importeDesde; }
            set
            {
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
        /// Upper bound of the payment amount. When null, IsEnableForPay falls back to the plan's
        /// ImporteHasta and then to decimal.MaxValue; when set, Validate requires it to be &gt; 0.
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
        /// Optional cap; when present, Validate requires it to be strictly positive.
        /// </summary>
        [DataMember]
        public Nullable<decimal> TopeReintegro
        {
            get { return _topeReintegro; }
            set
            {
                if (_topeReintegro != value)
                {
                    ChangeTracker.RecordOriginalValue("TopeReintegro", _topeReintegro);
                    _topeReintegro = value;
                    OnPropertyChanged("TopeReintegro");
                }
            }
        }
        private Nullable<decimal> _topeReintegro;

        /// <summary>
        /// Bank reference. When ManualPropertySet is on, only the field changes: the inverse
        /// collection, the IDBanco key and the notification are all left alone.
        /// </summary>
        [DataMember]
        public Banco Banco
        {
            get
            {
                return _banco;
            }
            set
            {
                // Comparing by reference makes reassigning the same bank a no-op, which ends any
                // round trip that comes back through the bank's own collection handling.
                if (!ReferenceEquals(_banco, value))
                {
                    var previousValue = _banco;
                    _banco = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupBanco(previousValue);
                        OnNavigationPropertyChanged("Banco");
                    }
                }
            }
        }
        private Banco _banco;

        /// <summary>
        /// Plan reference, handled like Banco; FixupPlanPagos copies the plan's key into
        /// IDPlanPagos.
        /// </summary>
        [DataMember]
        public PlanPagos PlanPagos
        {
            get
            {
                return _planPagos;
            }
            set
            {
                if (!ReferenceEquals(_planPagos, value))
                {
                    var previousValue = _planPagos;
                    _planPagos = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPlanPagos(previousValue);
                        OnNavigationPropertyChanged("PlanPagos");
                    }
                }
            }
        }
        private PlanPagos _planPagos;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Created on first read and hooked to FixupSucursales, so a caller always gets a live
        /// collection. The setter is refused while tracking is on unless ManualPropertySet is set,
        /// and it moves the handler from the old collection to the new one. Items already in an
        /// assigned collection do not pass through the fixup handler.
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
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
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
        /// Invoice payment lines that point at this promotion through
        /// TarjetaCreditoPromocionFinanciera. It is lazily created and replaceable under the same
        /// rules as Sucursales.
        /// </summary>
        [DataMember]
        public TrackableCollection<FacturaMedioPago> FacturasMedioPago
        {
            get
            {
                if (_facturasMedioPago == null)
                {
                    _facturasMedioPago = new TrackableCollection<FacturaMedioPago>();
                    _facturasMedioPago.CollectionChanged += FixupFacturasMedioPago;
                }
                return _facturasMedioPago;
            }
            set
            {
                if (!ReferenceEquals(_facturasMedioPago, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_facturasMedioPago != null)
                    {
                        _facturasMedioPago.CollectionChanged -= FixupFacturasMedioPago;
                    }
                    _facturasMedioPago = value;
                    if (_facturasMedioPago != null)
                    {
                        _facturasMedioPago.CollectionChanged += FixupFacturasMedioPago;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FacturasMedioPago");
                    }
                }
            }
        }
        private TrackableCollection<FacturaMedioPago> _facturasMedioPago;

        /// <summary>
        /// Many-to-many link with PromocionEnGrupo, mirrored on the item side in
        /// PromocionesFinancieraDeshabilita.
        /// </summary>
        [DataMember]
        public TrackableCollection<PromocionEnGrupo> PromocionesDesahbilita
        {
            get
            {
                if (_promocionesDesahbilita == null)
                {
                    _promocionesDesahbilita = new TrackableCollection<PromocionEnGrupo>();
                    _promocionesDesahbilita.CollectionChanged += FixupPromocionesDesahbilita;
                }
                return _promocionesDesahbilita;
            }
            set
            {
                if (!ReferenceEquals(_promocionesDesahbilita, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_promocionesDesahbilita != null)
                    {
                        _promocionesDesahbilita.CollectionChanged -= FixupPromocionesDesahbilita;
                    }
                    _promocionesDesahbilita = value;
                    if (_promocionesDesahbilita != null)
                    {
                        _promocionesDesahbilita.CollectionChanged += FixupPromocionesDesahbilita;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesDesahbilita");
                    }
                }
            }
        }
        private TrackableCollection<PromocionEnGrupo> _promocionesDesahbilita;

        /// <summary>
        /// Receipt payment lines; this is the one-to-many side of
        /// ReciboMedioPago.TarjetaCreditoPromocionFinanciera, kept in step by
        /// FixupRecibo_Medio_Pago.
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
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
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

        #region Change Tracking

        /// <summary>
        /// Added and Deleted states are kept, so that editing a new or deleted object does not turn
        /// it into Modified; any other state becomes Modified before listeners hear of the change.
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
        /// Navigation changes only notify listeners; their effect on state is captured through the
        /// original values and collection records that the Fixup methods write.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards subscriptions to the private event both
        /// notification helpers raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created lazily and subscribed to HandleObjectStateChanging. The setter moves that
        /// subscription, so an assigned tracker still clears navigations on delete and a replaced
        /// one no longer does.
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
        /// When the object is about to become Deleted, its references and collections are emptied,
        /// so related entities stop listing it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Has the ObjectStateChanging handler signature, so it can be attached to another tracker;
        /// when that sender moves to Deleted, this promotion is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #region Serialization & Deserialization

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; key setters and all
        /// Fixup methods check it to avoid half-built graph updates.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before the serializer fills any members, so setters run during member restoration
        /// skip fixup.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After all members are in place, fixup is re-enabled and tracking turned on, so later
        /// edits to a deserialized promotion are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Goes through the properties, not the fields: setting Banco and PlanPagos to null runs
        /// their fixups, which remove this object from those entities' collections, and each
        /// collection getter creates an empty collection if none existed before Clear is called.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Banco = null;
            PlanPagos = null;

            Sucursales.Clear();
            FacturasMedioPago.Clear();
            PromocionesDesahbilita.Clear();
            Recibo_Medio_Pago.Clear();
        }

        #endregion

        /// <summary>
        /// Keeps the bank link consistent in four steps: detach from the previous bank's list,
        /// attach to the new bank's list, copy or clear the key, then record the change. skipKeys
        /// only affects the null case, where it leaves IDBanco as it was; the Banco setter uses the
        /// default of false.
        /// </summary>
        private void FixupBanco(Banco previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks guard against a double add or remove when the bank's own
            // handling has already updated its list.
            if (previousValue != null && previousValue.PromocionesFinancieras.Contains(this))
            {
                previousValue.PromocionesFinancieras.Remove(this);
            }

            if (Banco != null)
            {
                if (!Banco.PromocionesFinancieras.Contains(this))
                {
                    Banco.PromocionesFinancieras.Add(this);
                }

                // Going through the IDBanco setter is harmless here, because Banco.IDBanco equals
                // the value being assigned, so that setter keeps the reference instead of clearing
                // it.
                IDBanco = Banco.IDBanco;
            }
            else if (!skipKeys)
            {
                IDBanco = null;
            }

            // Setting the bank back to the one held in OriginalValues removes the entry, so the
            // net change disappears. For example, changing A to B records "Banco" = A, and then
            // setting it back to A finds A and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Banco") && (ChangeTracker.OriginalValues["Banco"] == Banco))
                {
                    ChangeTracker.OriginalValues.Remove("Banco");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Banco", previousValue);
                }
                // A newly attached bank is put under tracking too, so its own later changes are
                // captured along with this one.
                if (Banco != null && !Banco.ChangeTracker.ChangeTrackingEnabled)
                {
                    Banco.StartTracking();
                }
            }
        }

        /// <summary>
        /// Works like FixupBanco, except that a null plan leaves IDPlanPagos unchanged, since that
        /// key is not nullable.
        /// </summary>
        private void FixupPlanPagos(PlanPagos previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.PromocionesFinancieras.Contains(this))
            {
                previousValue.PromocionesFinancieras.Remove(this);
            }

            if (PlanPagos != null)
            {
                if (!PlanPagos.PromocionesFinancieras.Contains(this))
                {
                    PlanPagos.PromocionesFinancieras.Add(this);
                }

                IDPlanPagos = PlanPagos.IDPlanPagos;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("PlanPagos") && (ChangeTracker.OriginalValues["PlanPagos"] == PlanPagos))
                {
                    ChangeTracker.OriginalValues.Remove("PlanPagos");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PlanPagos", previousValue);
                }
                if (PlanPagos != null && !PlanPagos.ChangeTracker.ChangeTrackingEnabled)
                {
                    PlanPagos.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors each added branch by adding this promotion to its PromocionesFinancieras, and
        /// each removed branch by taking it out. The Contains checks stop duplicates and loops when
        /// the branch side runs its own fixup in turn. With tracking on, every addition and removal
        /// is recorded under "Sucursales", and added branches start tracking.
        /// </summary>
        private void FixupSucursales(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    if (!item.PromocionesFinancieras.Contains(this))
                    {
                        item.PromocionesFinancieras.Add(this);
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
                    if (item.PromocionesFinancieras.Contains(this))
                    {
                        item.PromocionesFinancieras.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }

        /// <summary>
        /// One-to-many fixup: an added line is pointed at this promotion. A removed line is
        /// unlinked only while it still points here, so a line already moved to another promotion
        /// keeps its new owner.
        /// </summary>
        private void FixupFacturasMedioPago(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (FacturaMedioPago item in e.NewItems)
                {
                    item.TarjetaCreditoPromocionFinanciera = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasMedioPago", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FacturaMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCreditoPromocionFinanciera, this))
                    {
                        item.TarjetaCreditoPromocionFinanciera = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasMedioPago", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same many-to-many scheme as FixupSucursales, mirrored through
        /// PromocionEnGrupo.PromocionesFinancieraDeshabilita and recorded under
        /// "PromocionesDesahbilita".
        /// </summary>
        private void FixupPromocionesDesahbilita(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (PromocionEnGrupo item in e.NewItems)
                {
                    if (!item.PromocionesFinancieraDeshabilita.Contains(this))
                    {
                        item.PromocionesFinancieraDeshabilita.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesDesahbilita", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionEnGrupo item in e.OldItems)
                {
                    if (item.PromocionesFinancieraDeshabilita.Contains(this))
                    {
                        item.PromocionesFinancieraDeshabilita.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesDesahbilita", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same one-to-many scheme as FixupFacturasMedioPago, applied to receipt payment lines and
        /// recorded under "Recibo_Medio_Pago".
        /// </summary>
        private void FixupRecibo_Medio_Pago(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (ReciboMedioPago item in e.NewItems)
                {
                    item.TarjetaCreditoPromocionFinanciera = this;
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
                    if (ReferenceEquals(item.TarjetaCreditoPromocionFinanciera, this))
                    {
                        item.TarjetaCreditoPromocionFinanciera = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item);
                    }
                }
            }
        }
        /// <summary>
        /// A saved entity hashes by its ID cast to int, so ID 42 gives 42. An entity with no
        /// positive ID falls back to object identity, so its hash differs before and after an ID is
        /// assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)ID;
            return base.GetHashCode();
        }

        public PromocionFinanciera()
        {

        }

        /// <summary>
        /// Checks run in order and the first failure throws InvalidPropertyValueException.
        /// Normalizing steps change properties as they go, so a trimmed Nombre or a nulled zero
        /// discount stays in place even when a later check throws.
        /// </summary>
        public void Validate()
        {
            // Nombre is normalized through StringUtils.TrimOrEmpty and written back before the
            // empty check, so a name made only of spaces is rejected.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            if (string.IsNullOrEmpty(Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }

            // Lifted comparison: a null VigenciaHasta makes it false, so open-ended promotions
            // pass.
            if (VigenciaDesde > VigenciaHasta)
            {
                throw new InvalidPropertyValueException(this, "Vigencia");
            }
            // Allows up to 12 hours in the past. With now at 10:00, a start of 00:00 today becomes
            // 12:00 and passes, while a start of 20:00 yesterday becomes 08:00 and throws.
            if (this.IsNewEntity())
            {
                if (VigenciaDesde.AddDays(0.5) < DateTime.Now)
                {
                    throw new InvalidPropertyValueException(this, "VigenciaDesde", VigenciaDesde, "> " + DateTime.Now);
                }
            }

            // Either the key or the reference is enough, since an unsaved plan may still have key
            // 0.
            if (this.IDPlanPagos == 0 && this.PlanPagos == null)
            {
                throw new InvalidPropertyValueException(this, "PlanPagos");
            }

            // If either bound is null, the lifted comparison is false and the order check is
            // skipped.
            if (ImporteDesde > ImporteHasta)
            {
                throw new InvalidPropertyValueException(this, "ImporteHasta", ImporteHasta, " > " + ImporteDesde);
            }
            if (ImporteDesde != null && ImporteDesde < 0)
            {
                throw new InvalidPropertyValueException(this, "ImporteDesde", ImporteDesde, ">= 0");
            }
            if (ImporteHasta != null && ImporteHasta <= 0)
            {
                throw new InvalidPropertyValueException(this, "ImporteHasta", ImporteHasta, "> 0");
            }
            if (TopeReintegro != null && TopeReintegro <= 0)
            {
                throw new InvalidPropertyValueException(this, "TopeReintegro", TopeReintegro, "> 0");
            }
            // Both-or-neither rule: a lone bank share throws on the empty company field, and the
            // next check covers the reverse case.
            if (PorcentajeInteresAbsorcionBanco != null && PorcentajeInteresAbsorcionEmpresa == null)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionEmpresa");
            }
            if (PorcentajeInteresAbsorcionEmpresa != null && PorcentajeInteresAbsorcionBanco == null)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionBanco");
            }

            // Null shares compare false and pass; only set values outside 0..100 are rejected.
            if (PorcentajeInteresAbsorcionBanco < 0 || PorcentajeInteresAbsorcionBanco > 100)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionBanco", PorcentajeInteresAbsorcionBanco, "[0..100]");
            }

            if (PorcentajeInteresAbsorcionEmpresa < 0 || PorcentajeInteresAbsorcionEmpresa > 100)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionEmpresa", PorcentajeInteresAbsorcionEmpresa, "[0..100]");
            }

            // The client share becomes negative when the bank and company shares add up to more
            // than 100. For example, 60 + 50 gives -10 and throws, with the sum 110 shown in the
            // message.
            if (PorcentajeInteresAbsorcionCliente < 0)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeInteresAbsorcionCliente", PorcentajeInteresAbsorcionCliente, "Suma Absorción Intereses (" + (PorcentajeInteresAbsorcionBanco + PorcentajeInteresAbsorcionEmpresa) + ") <= 100%");
            }

            if (DescuentoEnFactura < 0 || DescuentoEnFactura > 100)
            {
                throw new InvalidPropertyValueException(this, "DescuentoEnFactura", DescuentoEnFactura, "[0..100]");
            }

            if (DescuentoEstadoCuenta < 0 || DescuentoEstadoCuenta > 100)
            {
                throw new InvalidPropertyValueException(this, "DescuentoEstadoCuenta", DescuentoEstadoCuenta, "[0..100]");
            }

            if (PorcentajeAbosrcionPromo < 0 || PorcentajeAbosrcionPromo > 100)
            {
                throw new InvalidPropertyValueException(this, "PorcentajeAbosrcionPromo", PorcentajeAbosrcionPromo, "[0..100]");
            }

            //aseguro que 0% DescuentoEstadoCuenta sea null
            if (DescuentoEstadoCuenta == 0)
            {
                this.DescuentoEstadoCuenta = null;
            }

            //aseguro que 0% DescuentoEnFactura sea null
            if (DescuentoEnFactura == 0)
            {
                this.DescuentoEnFactura = null;
            }

            //control de aplicación de valores para descuentos y absorción de promo
            if (DescuentoEstadoCuenta != null && DescuentoEnFactura != null)
            {
                throw new InvalidPropertyValueException(this, "DescuentoEnFactura", DescuentoEnFactura, "No puede ingresar un descuento en factura y en estado de cuenta");
            }

            // With no discount of either kind, any promotion absorption percentage left over is
            // meaningless and is cleared.
            if (DescuentoEnFactura == null && DescuentoEstadoCuenta == null)
            {
                this.PorcentajeAbosrcionPromo = null;
            }

            // Reads the backing fields directly; the promotion must be available on at least one
            // weekday.
            if (!_disponibleDomingo && !_disponibleLunes && !_disponibleMartes && !_disponibleMiercoles && !_disponibleJueves && !_disponibleViernes && !_disponibleSabado)
            {
                throw new InvalidPropertyValueException(this, "Disponible");
            }
        }

        /// <summary>
        /// Declares that Nombre, PlanPagos and VigenciaDesde together must be unique across
        /// promotions.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniqueConstraints = new List<UniqueConstraint>();

            uniqueConstraints.Add(new UniqueConstraint<PromocionFinanciera>(null, x => x.Nombre, x => x.PlanPagos, x => x.VigenciaDesde));
            return uniqueConstraints;
        }

        /// <summary>
        /// Complement of PorcentajeAbosrcionPromo when a positive discount exists: 30 gives 70, and
        /// null gives 100. With no positive discount it returns null.
        /// </summary>
        public double? PorcentajeAbosrcionPromoBanco
        {
            get
            {
                if (DescuentoEnFactura > 0 || DescuentoEstadoCuenta > 0)
                {
                    return 100 - PorcentajeAbosrcionPromo.GetValueOrDefault();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Missing shares count as 0: a bank share of 20 and a company share of 30 give 50, and
        /// both null give 100. Validate treats a negative result as an error.
        /// </summary>
        public double PorcentajeInteresAbsorcionCliente
        {
            get
            {
                return 100 - PorcentajeInteresAbsorcionBanco.GetValueOrDefault() - PorcentajeInteresAbsorcionEmpresa.GetValueOrDefault();
            }
        }

        /// <summary>
        /// With no plan the result is 0. With no bank share, the plan's own InteresPagaCliente is
        /// used. Otherwise the plan interest is scaled by the client share: Interes 12 with 25 and
        /// 25 absorbed gives 12 * 50 / 100 = 6.
        /// </summary>
        public double InteresPagaCliente
        {
            get
            {
                if (this.PlanPagos == null)
                {
                    return 0;
                }
                if (PorcentajeInteresAbsorcionBanco == null)
                {
                    return PlanPagos.InteresPagaCliente;
                }
                return PlanPagos.Interes * PorcentajeInteresAbsorcionCliente / 100;
            }
        }

        /// <summary>
        /// Builds a new map of all seven days on every read, so changing the returned dictionary
        /// does not change the entity.
        /// </summary>
        public Dictionary<DayOfWeek, bool> Disponible
        {
            get
            {
                return new Dictionary<DayOfWeek, bool>() {
            { DayOfWeek.Sunday, DisponibleDomingo },
            { DayOfWeek.Monday, DisponibleLunes },
            { DayOfWeek.Tuesday, DisponibleMartes },
            { DayOfWeek.Wednesday, DisponibleMiercoles },
            { DayOfWeek.Thursday, DisponibleJueves },
            { DayOfWeek.Friday, DisponibleViernes },
            { DayOfWeek.Saturday, DisponibleSabado }
            }; }
        }

        /// <summary>
        /// Holds only the available days, so every value is true and the key set lists the days the
        /// promotion applies.
        /// </summary>
        public Dictionary<DayOfWeek, bool> DisponibleTrue
        {
            get
            {
                var dic = new Dictionary<DayOfWeek, bool>();

                if (DisponibleDomingo) dic.Add(DayOfWeek.Sunday, DisponibleDomingo);
                if (DisponibleLunes) dic.Add(DayOfWeek.Monday, DisponibleLunes);
                if (DisponibleMartes) dic.Add(DayOfWeek.Tuesday, DisponibleMartes);
                if (DisponibleMiercoles) dic.Add(DayOfWeek.Wednesday, DisponibleMiercoles);
                if (DisponibleJueves) dic.Add(DayOfWeek.Thursday, DisponibleJueves);
                if (DisponibleViernes) dic.Add(DayOfWeek.Friday, DisponibleViernes);
                if (DisponibleSabado) dic.Add(DayOfWeek.Saturday, DisponibleSabado);

                return dic;
            }
        }

        /// <summary>
        /// A promotion with no plan shows the resource text for a new promotion; otherwise it shows
        /// the plan's TarjetaCuotas followed by the name.
        /// </summary>
        public override string ToString()
        {
            if (this.PlanPagos == null) return Messages.PromocionFinanciera_NuevaPromocion;
            return string.Format("{0} {1}", this.PlanPagos.TarjetaCuotas, Nombre);
        }

        /// <summary>
        /// Equality is left to the IsEntityEqual extension and is paired with the ID-based
        /// GetHashCode above.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Both ends are inclusive and compared against the current time of day, so a VigenciaHasta
        /// set at midnight stops matching right after that midnight.
        /// </summary>
        public bool IsVigente
        {
            get
            {
                return this.VigenciaDesde <= DateTime.Now && (VigenciaHasta == null || VigenciaHasta.Value >= DateTime.Now);
            }
        }

        /// <summary>
        /// Looks only at the end date, so a promotion that has not started yet still counts; with
        /// no end date it is always true.
        /// </summary>
        public bool IsVigenteAFuturo
        {
            get
            {
                if (VigenciaHasta != null)
                {
                    return (VigenciaHasta > DateTime.Now);
                }
                else return true;
            }
        }

        /// <summary>
        /// Own bounds take priority over the plan's, with 0 and decimal.MaxValue as the final
        /// defaults, and both ends are inclusive. Own 500 as the top plus plan 100 as the bottom
        /// gives [100, 500]: 500 passes and 501 fails. PlanPagos is read only when an own bound is
        /// null.
        /// </summary>
        public bool IsEnableForPay(decimal importePago)
        {
            decimal limSupIntervalo = ImporteDesde ?? this.PlanPagos.ImporteDesde ?? 0m;
            decimal limInfIntervalo = ImporteHasta ?? this.PlanPagos.ImporteHasta ?? decimal.MaxValue;

            return importePago >= limSupIntervalo && importePago <= limInfIntervalo;
        }

        /// <summary>
        /// Has no DataMember attribute and no change tracking, so it is neither serialized nor
        /// recorded.
        /// </summary>
        public int CuotasAux { get; set; }

        public bool IsUsed { get; set; }

        /// <summary>
        /// Display text that joins the name and start date with " / ", using the current culture's
        /// default DateTime format.
        /// </summary>
        public String NombreFechaVigenciaDesde { get { return string.Format("{0} / {1}", Nombre, VigenciaDesde); } }


        /// <summary>
        /// Converts between the company percentage and absolute interest points of the plan. With
        /// Interes 12, a share of 25 gives 3, and setting 3 stores 25. The setter does nothing when
        /// the plan interest is not positive, which avoids dividing by zero.
        /// </summary>
        public double InteresAbsEmpresa
        {
            get {
                if (PorcentajeInteresAbsorcionEmpresa == null || PorcentajeInteresAbsorcionEmpresa == 0)
                    return 0;
                return (PorcentajeInteresAbsorcionEmpresa.Value * PlanPagos.Interes) / 100;
            }
            set { if (PlanPagos.Interes > 0) PorcentajeInteresAbsorcionEmpresa = (value *100)/ PlanPagos.Interes ; }
        }

        /// <summary>
        /// Bank counterpart of InteresAbsEmpresa with the same conversion: with Interes 12, a share
        /// of 50 gives 6. The getter reads PlanPagos only when the share is nonzero.
        /// </summary>
        public double InteresAbsBanco
        {
            get
            {
                if (PorcentajeInteresAbsorcionBanco == null || PorcentajeInteresAbsorcionBanco == 0)
                    return 0;
                return (PorcentajeInteresAbsorcionBanco.Value * PlanPagos.Interes) / 100;
            }
            set { if (PlanPagos.Interes > 0) PorcentajeInteresAbsorcionBanco = (value * 100) / PlanPagos.Interes; }
        }
        /// <summary>
        /// Branch names sorted alphabetically and joined by the Flatten extension with " | "
        /// between them.
        /// </summary>
        public string SucursalesAplicadasNames
        {
            get { return Sucursales.Select(x => x.Nombre).OrderBy(x => x).Flatten(" | "); }
        }
    }
}
