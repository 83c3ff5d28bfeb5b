/*
 * Keeps one payment of an invoice (Factura) as a serializable, self-tracking entity. Its cash,
 * cheque, card, external-document, voucher and loyalty-card fields sit in one flat row, linked to
 * banks, exchange rate, currency, payment plan, financial promotion, loyalty record, payment type,
 * vouchers, cash movements, reconciliation coupons and two invoices. Scalar setters feed the
 * change tracker and OnPropertyChanged. Reference setters run Fixup methods that copy keys, keep
 * inverse collections in step and record or undo original references. Collection properties are
 * wired to handlers that set back references and log additions and removals. Deserialization
 * suspends all syncing, and Clone copies a payment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Banco))]
    [KnownType(typeof(MonedaCotizacion))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(PromocionFinanciera))]
    [KnownType(typeof(FidelizacionCliente))]
    [KnownType(typeof(TipoMedioPago))]
    [KnownType(typeof(Vale))]
    [KnownType(typeof(CuponesConciliacion))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(Factura))]
    public partial class FacturaMedioPago : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, IFacturaMedioPagoTC
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDFacturaMediopago; } }
        public static string StaticIDPropertyName { get { return "IDFacturaMediopago"; } }
        /// <summary>
        /// Must stay identical to the property name, lowercase p in Mediopago included, or a lookup
        /// by this string finds nothing.
        /// </summary>
        public string IDPropertyName { get { return "IDFacturaMediopago"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDFacturaMediopago;
        /// <summary>
        /// A key change throws once tracking is on and the state is anything but Added. For
        /// example, a payment loaded with key 40 and tracking on is Unchanged, so setting 41
        /// throws. A payment that is Added, or untracked, can take 41, and OnPropertyChanged then
        /// runs as for any field. No original value is recorded for the key.
        /// </summary>
        [DataMember] public long IDFacturaMediopago { get { return _iDFacturaMediopago; } set { if (_iDFacturaMediopago != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDFacturaMediopago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDFacturaMediopago = value; OnPropertyChanged("IDFacturaMediopago"); } } }
        private string _chequeCodigoAutorizacion;
        /// <summary>
        /// Every scalar below follows this pattern: return when equal, pass the old value to
        /// RecordOriginalValue, store the new one, then call OnPropertyChanged. Strings compare by
        /// content, so assigning an equal string raises nothing.
        /// </summary>
        [DataMember] public string ChequeCodigoAutorizacion { get { return _chequeCodigoAutorizacion; } set { if (_chequeCodigoAutorizacion != value) { ChangeTracker.RecordOriginalValue("ChequeCodigoAutorizacion", _chequeCodigoAutorizacion); _chequeCodigoAutorizacion = value; OnPropertyChanged("ChequeCodigoAutorizacion"); } } }
        private DateTime? _chequeFecha;
        /// <summary>
        /// Nullable dates compare with lifted !=: going from null to a date or back counts as a
        /// change and is recorded, while two equal dates raise nothing.
        /// </summary>
        [DataMember] public DateTime? ChequeFecha { get { return _chequeFecha; } set { if (_chequeFecha != value) { ChangeTracker.RecordOriginalValue("ChequeFecha", _chequeFecha); _chequeFecha = value; OnPropertyChanged("ChequeFecha"); } } }
        private string _chequeNumero;
        [DataMember] public string ChequeNumero { get { return _chequeNumero; } set { if (_chequeNumero != value) { ChangeTracker.RecordOriginalValue("ChequeNumero", _chequeNumero); _chequeNumero = value; OnPropertyChanged("ChequeNumero"); } } }
        private string _chequeSerie;
        [DataMember] public string ChequeSerie { get { return _chequeSerie; } set { if (_chequeSerie != value) { ChangeTracker.RecordOriginalValue("ChequeSerie", _chequeSerie); _chequeSerie = value; OnPropertyChanged("ChequeSerie"); } } }
        private string _chequeTitular;
        [DataMember] public string ChequeTitular { get { return _chequeTitular; } set { if (_chequeTitular != value) { ChangeTracker.RecordOriginalValue("ChequeTitular", _chequeTitular); _chequeTitular = value; OnPropertyChanged("ChequeTitular"); } } }
        private TrackableCollection<ChequeRecibido> _cheque_Recibido;
        /// <summary>
        /// Although a collection, it is handled like a scalar. There is no lazy creation, so the
        /// getter can return null, and no CollectionChanged handler is attached. Only swapping the
        /// whole collection goes through the tracker.
        /// </summary>
        [DataMember] public TrackableCollection<ChequeRecibido> Cheque_Recibido { get { return _cheque_Recibido; } set { if (_cheque_Recibido != value) { ChangeTracker.RecordOriginalValue("Cheque_Recibido", _cheque_Recibido); _cheque_Recibido = value; OnPropertyChanged("Cheque_Recibido"); } } }
        private double? _dato1;
        /// <summary>
        /// Nullable doubles compare with lifted !=, so assigning null over a set value counts as a
        /// change. So does assigning NaN over NaN, since NaN never equals itself.
        /// </summary>
        [DataMember] public double? Dato1 { get { return _dato1; } set { if (_dato1 != value) { ChangeTracker.RecordOriginalValue("Dato1", _dato1); _dato1 = value; OnPropertyChanged("Dato1"); } } }
        private double? _dato2;
        [DataMember] public double? Dato2 { get { return _dato2; } set { if (_dato2 != value) { ChangeTracker.RecordOriginalValue("Dato2", _dato2); _dato2 = value; OnPropertyChanged("Dato2"); } } }
        private double? _dato3;
        [DataMember] public double? Dato3 { get { return _dato3; } set { if (_dato3 != value) { ChangeTracker.RecordOriginalValue("Dato3", _dato3); _dato3 = value; OnPropertyChanged("Dato3"); } } }
        private string _dato4;
        [DataMember] public string Dato4 { get { return _dato4; } set { if (_dato4 != value) { ChangeTracker.RecordOriginalValue("Dato4", _dato4); _dato4 = value; OnPropertyChanged("Dato4"); } } }
        private string _dato5;
        [DataMember] public string Dato5 { get { return _dato5; } set { if (_dato5 != value) { ChangeTracker.RecordOriginalValue("Dato5", _dato5); _dato5 = value; OnPropertyChanged("Dato5"); } } }
        private string _dato6;
        [DataMember] public string Dato6 { get { return _dato6; } set { if (_dato6 != value) { ChangeTracker.RecordOriginalValue("Dato6", _dato6); _dato6 = value; OnPropertyChanged("Dato6"); } } }
        private string _descripcion;
        [DataMember] public string Descripcion { get { return _descripcion; } set { if (_descripcion != value) { ChangeTracker.RecordOriginalValue("Descripcion", _descripcion); _descripcion = value; OnPropertyChanged("Descripcion"); } } }
        private string _efectivoComentarios;
        [DataMember] public string EfectivoComentarios { get { return _efectivoComentarios; } set { if (_efectivoComentarios != value) { ChangeTracker.RecordOriginalValue("EfectivoComentarios", _efectivoComentarios); _efectivoComentarios = value; OnPropertyChanged("EfectivoComentarios"); } } }
        private string _externoComentarios;
        [DataMember] public string ExternoComentarios { get { return _externoComentarios; } set { if (_externoComentarios != value) { ChangeTracker.RecordOriginalValue("ExternoComentarios", _externoComentarios); _externoComentarios = value; OnPropertyChanged("ExternoComentarios"); } } }
        private string _externoNumero;
        [DataMember] public string ExternoNumero { get { return _externoNumero; } set { if (_externoNumero != value) { ChangeTracker.RecordOriginalValue("ExternoNumero", _externoNumero); _externoNumero = value; OnPropertyChanged("ExternoNumero"); } } }
        private DateTime? _externoVencimiento;
        [DataMember] public DateTime? ExternoVencimiento { get { return _externoVencimiento; } set { if (_externoVencimiento != value) { ChangeTracker.RecordOriginalValue("ExternoVencimiento", _externoVencimiento); _externoVencimiento = value; OnPropertyChanged("ExternoVencimiento"); } } }
        private long? _iDChequeBanco;
        /// <summary>
        /// With bank 4 loaded as ChequeBanco, setting 5 nulls the navigation before storing 5.
        /// FixupChequeBanco keeps no inverse collection and does not clear this key, so only the
        /// navigation goes.
        /// </summary>
        [DataMember] public long? IDChequeBanco { get { return _iDChequeBanco; } set { if (_iDChequeBanco != value) { ChangeTracker.RecordOriginalValue("IDChequeBanco", _iDChequeBanco); if (!IsDeserializing && ChequeBanco != null && ChequeBanco.IDBanco != value) ChequeBanco = null; _iDChequeBanco = value; OnPropertyChanged("IDChequeBanco"); } } }
        private long? _iDCotizacion;
        /// <summary>
        /// A mismatch detaches Cotizacion. With exchange rate 7 loaded, setting 8 nulls it,
        /// FixupCotizacion takes this payment out of rate 7's FacturasMediosPago, and then 8 is
        /// stored. Setting null detaches any loaded rate with a numeric key, since no number equals
        /// null.
        /// </summary>
        [DataMember] public long? IDCotizacion { get { return _iDCotizacion; } set { if (_iDCotizacion != value) { ChangeTracker.RecordOriginalValue("IDCotizacion", _iDCotizacion); if (!IsDeserializing && Cotizacion != null && Cotizacion.IDMonedaCotizacion != value) Cotizacion = null; _iDCotizacion = value; OnPropertyChanged("IDCotizacion"); } } }
        private long _iDFactura;
        /// <summary>
        /// Same detach rule for Factura; being a long, the key is never cleared by FixupFactura.
        /// </summary>
        [DataMember] public long IDFactura { get { return _iDFactura; } set { if (_iDFactura != value) { ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura); if (!IsDeserializing && Factura != null && Factura.IDDocumento != value) Factura = null; _iDFactura = value; OnPropertyChanged("IDFactura"); } } }
        private long? _iDMoneda;
        /// <summary>
        /// Detaching re-enters this setter. With currency 2 loaded and 9 assigned, Moneda becomes
        /// null, and FixupMoneda writes IDMoneda = null through here while Moneda is already null,
        /// so that inner call detaches nothing. Then 9 is stored, leaving 9 after two change events
        /// and two calls to RecordOriginalValue.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value) Moneda = null; _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private long? _iDTarjetaCreditoPromocion;
        /// <summary>
        /// A plain tracked number with no navigation: nothing links it to
        /// IDTarjetaCreditoPromocionFinanciera or TarjetaCreditoPromocionFinanciera.
        /// </summary>
        [DataMember] public long? IDTarjetaCreditoPromocion { get { return _iDTarjetaCreditoPromocion; } set { if (_iDTarjetaCreditoPromocion != value) { ChangeTracker.RecordOriginalValue("IDTarjetaCreditoPromocion", _iDTarjetaCreditoPromocion); _iDTarjetaCreditoPromocion = value; OnPropertyChanged("IDTarjetaCreditoPromocion"); } } }
        private long? _iDTipoMedioPago;
        [DataMember] public long? IDTipoMedioPago { get { return _iDTipoMedioPago; } set { if (_iDTipoMedioPago != value) { ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago); if (!IsDeserializing && TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value) TipoMedioPago = null; _iDTipoMedioPago = value; OnPropertyChanged("IDTipoMedioPago"); } } }
        private bool _isValeViaConsulta;
        [DataMember] public bool IsValeViaConsulta { get { return _isValeViaConsulta; } set { if (_isValeViaConsulta != value) { ChangeTracker.RecordOriginalValue("IsValeViaConsulta", _isValeViaConsulta); _isValeViaConsulta = value; OnPropertyChanged("IsValeViaConsulta"); } } }
        private decimal _monto;
        /// <summary>
        /// Amounts compare by value, so re-assigning 100.00 over 100 is no change, since decimal
        /// equality ignores trailing zeros.
        /// </summary>
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        // Plan chosen on screen before the payment is saved; CalculateFacturaTotals prefers it to TarjetaCreditoPlanPagos.
        public PlanPagos PlanPagosTemp { get; set; }
        private string _tarjetaCreditoAutorizacion;
        [DataMember] public string TarjetaCreditoAutorizacion { get { return _tarjetaCreditoAutorizacion; } set { if (_tarjetaCreditoAutorizacion != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacion", _tarjetaCreditoAutorizacion); _tarjetaCreditoAutorizacion = value; OnPropertyChanged("TarjetaCreditoAutorizacion"); } } }
        private bool? _tarjetaCreditoAutorizacionExterna;
        [DataMember] public bool? TarjetaCreditoAutorizacionExterna { get { return _tarjetaCreditoAutorizacionExterna; } set { if (_tarjetaCreditoAutorizacionExterna != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacionExterna", _tarjetaCreditoAutorizacionExterna); _tarjetaCreditoAutorizacionExterna = value; OnPropertyChanged("TarjetaCreditoAutorizacionExterna"); } } }
        private bool? _tarjetaCreditoAutorizacionManual;
        [DataMember] public bool? TarjetaCreditoAutorizacionManual { get { return _tarjetaCreditoAutorizacionManual; } set { if (_tarjetaCreditoAutorizacionManual != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacionManual", _tarjetaCreditoAutorizacionManual); _tarjetaCreditoAutorizacionManual = value; OnPropertyChanged("TarjetaCreditoAutorizacionManual"); } } }
        private string _tarjetaCreditoBIN;
        [DataMember] public string TarjetaCreditoBIN { get { return _tarjetaCreditoBIN; } set { if (_tarjetaCreditoBIN != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoBIN", _tarjetaCreditoBIN); _tarjetaCreditoBIN = value; OnPropertyChanged("TarjetaCreditoBIN"); } } }
        private string _tarjetaCreditoCodComercio;
        [DataMember] public string TarjetaCreditoCodComercio { get { return _tarjetaCreditoCodComercio; } set { if (_tarjetaCreditoCodComercio != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoCodComercio", _tarjetaCreditoCodComercio); _tarjetaCreditoCodComercio = value; OnPropertyChanged("TarjetaCreditoCodComercio"); } } }
        private string _tarjetaCreditoDevIVATexto;
        [DataMember] public string TarjetaCreditoDevIVATexto { get { return _tarjetaCreditoDevIVATexto; } set { if (_tarjetaCreditoDevIVATexto != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoDevIVATexto", _tarjetaCreditoDevIVATexto); _tarjetaCreditoDevIVATexto = value; OnPropertyChanged("TarjetaCreditoDevIVATexto"); } } }
        private string _tarjetaCreditoDocIdentidad;
        [DataMember] public string TarjetaCreditoDocIdentidad { get { return _tarjetaCreditoDocIdentidad; } set { if (_tarjetaCreditoDocIdentidad != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoDocIdentidad", _tarjetaCreditoDocIdentidad); _tarjetaCreditoDocIdentidad = value; OnPropertyChanged("TarjetaCreditoDocIdentidad"); } } }
        private string _tarjetaCreditoDocTransact;
        [DataMember] public string TarjetaCreditoDocTransact { get { return _tarjetaCreditoDocTransact; } set { if (_tarjetaCreditoDocTransact != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoDocTransact", _tarjetaCreditoDocTransact); _tarjetaCreditoDocTransact = value; OnPropertyChanged("TarjetaCreditoDocTransact"); } } }
        private bool? _tarjetaCreditoEsDevolucion;
        [DataMember] public bool? TarjetaCreditoEsDevolucion { get { return _tarjetaCreditoEsDevolucion; } set { if (_tarjetaCreditoEsDevolucion != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoEsDevolucion", _tarjetaCreditoEsDevolucion); _tarjetaCreditoEsDevolucion = value; OnPropertyChanged("TarjetaCreditoEsDevolucion"); } } }
        private DateTime? _tarjetaCreditoFechaCobro;
        [DataMember] public DateTime? TarjetaCreditoFechaCobro { get { return _tarjetaCreditoFechaCobro; } set { if (_tarjetaCreditoFechaCobro != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoFechaCobro", _tarjetaCreditoFechaCobro); _tarjetaCreditoFechaCobro = value; OnPropertyChanged("TarjetaCreditoFechaCobro"); } } }
        private DateTime? _tarjetaCreditoFechaDevuelto;
        [DataMember] public DateTime? TarjetaCreditoFechaDevuelto { get { return _tarjetaCreditoFechaDevuelto; } set { if (_tarjetaCreditoFechaDevuelto != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoFechaDevuelto", _tarjetaCreditoFechaDevuelto); _tarjetaCreditoFechaDevuelto = value; OnPropertyChanged("TarjetaCreditoFechaDevuelto"); } } }
        private string _tarjetaCreditoIDTerminal;
        [DataMember] public string TarjetaCreditoIDTerminal { get { return _tarjetaCreditoIDTerminal; } set { if (_tarjetaCreditoIDTerminal != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoIDTerminal", _tarjetaCreditoIDTerminal); _tarjetaCreditoIDTerminal = value; OnPropertyChanged("TarjetaCreditoIDTerminal"); } } }
        private bool? _tarjetaCreditoLecturaManual;
        [DataMember] public bool? TarjetaCreditoLecturaManual { get { return _tarjetaCreditoLecturaManual; } set { if (_tarjetaCreditoLecturaManual != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoLecturaManual", _tarjetaCreditoLecturaManual); _tarjetaCreditoLecturaManual = value; OnPropertyChanged("TarjetaCreditoLecturaManual"); } } }
        private int? _tarjetaCreditoLote;
        [DataMember] public int? TarjetaCreditoLote { get { return _tarjetaCreditoLote; } set { if (_tarjetaCreditoLote != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoLote", _tarjetaCreditoLote); _tarjetaCreditoLote = value; OnPropertyChanged("TarjetaCreditoLote"); } } }
        private decimal? _tarjetaCreditoMontoAbsInteresBanco;
        [DataMember] public decimal? TarjetaCreditoMontoAbsInteresBanco { get { return _tarjetaCreditoMontoAbsInteresBanco; } set { if (_tarjetaCreditoMontoAbsInteresBanco != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoAbsInteresBanco", _tarjetaCreditoMontoAbsInteresBanco); _tarjetaCreditoMontoAbsInteresBanco = value; OnPropertyChanged("TarjetaCreditoMontoAbsInteresBanco"); } } }
        private decimal _tarjetaCreditoMontoAbsInteresCliente;
        /// <summary>
        /// Unlike the nullable card amounts around it, this one is a plain decimal, so an unset
        /// value reads as 0, not null.
        /// </summary>
        [DataMember] public decimal TarjetaCreditoMontoAbsInteresCliente { get { return _tarjetaCreditoMontoAbsInteresCliente; } set { if (_tarjetaCreditoMontoAbsInteresCliente != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoAbsInteresCliente", _tarjetaCreditoMontoAbsInteresCliente); _tarjetaCreditoMontoAbsInteresCliente = value; OnPropertyChanged("TarjetaCreditoMontoAbsInteresCliente"); } } }
        private decimal? _tarjetaCreditoMontoAbsInteresEmpresa;
        [DataMember] public decimal? TarjetaCreditoMontoAbsInteresEmpresa { get { return _tarjetaCreditoMontoAbsInteresEmpresa; } set { if (_tarjetaCreditoMontoAbsInteresEmpresa != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoAbsInteresEmpresa", _tarjetaCreditoMontoAbsInteresEmpresa); _tarjetaCreditoMontoAbsInteresEmpresa = value; OnPropertyChanged("TarjetaCreditoMontoAbsInteresEmpresa"); } } }
        private decimal? _tarjetaCreditoMontoArancel;
        [DataMember] public decimal? TarjetaCreditoMontoArancel { get { return _tarjetaCreditoMontoArancel; } set { if (_tarjetaCreditoMontoArancel != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoArancel", _tarjetaCreditoMontoArancel); _tarjetaCreditoMontoArancel = value; OnPropertyChanged("TarjetaCreditoMontoArancel"); } } }
        private decimal? _tarjetaCreditoMontoDtoEstadoCta;
        [DataMember] public decimal? TarjetaCreditoMontoDtoEstadoCta { get { return _tarjetaCreditoMontoDtoEstadoCta; } set { if (_tarjetaCreditoMontoDtoEstadoCta != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoDtoEstadoCta", _tarjetaCreditoMontoDtoEstadoCta); _tarjetaCreditoMontoDtoEstadoCta = value; OnPropertyChanged("TarjetaCreditoMontoDtoEstadoCta"); } } }
        private decimal? _tarjetaCreditoMontoDtoFactura;
        [DataMember] public decimal? TarjetaCreditoMontoDtoFactura { get { return _tarjetaCreditoMontoDtoFactura; } set { if (_tarjetaCreditoMontoDtoFactura != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoDtoFactura", _tarjetaCreditoMontoDtoFactura); _tarjetaCreditoMontoDtoFactura = value; OnPropertyChanged("TarjetaCreditoMontoDtoFactura"); } } }
        private decimal? _tarjetaCreditoMontoInteres;
        [DataMember] public decimal? TarjetaCreditoMontoInteres { get { return _tarjetaCreditoMontoInteres; } set { if (_tarjetaCreditoMontoInteres != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoInteres", _tarjetaCreditoMontoInteres); _tarjetaCreditoMontoInteres = value; OnPropertyChanged("TarjetaCreditoMontoInteres"); } } }
        private decimal? _tarjetaCreditoMontoReintegroImp;
        [DataMember] public decimal? TarjetaCreditoMontoReintegroImp { get { return _tarjetaCreditoMontoReintegroImp; } set { if (_tarjetaCreditoMontoReintegroImp != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoReintegroImp", _tarjetaCreditoMontoReintegroImp); _tarjetaCreditoMontoReintegroImp = value; OnPropertyChanged("TarjetaCreditoMontoReintegroImp"); } } }
        private string _tarjetaCreditoNroTicket;
        [DataMember] public string TarjetaCreditoNroTicket { get { return _tarjetaCreditoNroTicket; } set { if (_tarjetaCreditoNroTicket != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoNroTicket", _tarjetaCreditoNroTicket); _tarjetaCreditoNroTicket = value; OnPropertyChanged("TarjetaCreditoNroTicket"); } } }
        private long? _tarjetaCreditoNumero;
        [DataMember] public long? TarjetaCreditoNumero { get { return _tarjetaCreditoNumero; } set { if (_tarjetaCreditoNumero != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoNumero", _tarjetaCreditoNumero); _tarjetaCreditoNumero = value; OnPropertyChanged("TarjetaCreditoNumero"); } } }
        private string _tarjetaCreditoTextoReintegroImp;
        [DataMember] public string TarjetaCreditoTextoReintegroImp { get { return _tarjetaCreditoTextoReintegroImp; } set { if (_tarjetaCreditoTextoReintegroImp != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoTextoReintegroImp", _tarjetaCreditoTextoReintegroImp); _tarjetaCreditoTextoReintegroImp = value; OnPropertyChanged("TarjetaCreditoTextoReintegroImp"); } } }
        private string _tarjetaCreditoTipoCuenta;
        [DataMember] public string TarjetaCreditoTipoCuenta { get { return _tarjetaCreditoTipoCuenta; } set { if (_tarjetaCreditoTipoCuenta != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoTipoCuenta", _tarjetaCreditoTipoCuenta); _tarjetaCreditoTipoCuenta = value; OnPropertyChanged("TarjetaCreditoTipoCuenta"); } } }
        private int? _tTarjetaCreditoTipoTarjeta;
        [DataMember] public int? tTarjetaCreditoTipoTarjeta { get { return _tTarjetaCreditoTipoTarjeta; } set { if (_tTarjetaCreditoTipoTarjeta != value) { ChangeTracker.RecordOriginalValue("tTarjetaCreditoTipoTarjeta", _tTarjetaCreditoTipoTarjeta); _tTarjetaCreditoTipoTarjeta = value; OnPropertyChanged("tTarjetaCreditoTipoTarjeta"); } } }
        /// <summary>
        /// Reading maps a null stored code to 0 before the cast, so null and 0 give the same
        /// TipoTarjeta. Writing always stores a number, so after any assignment the column is no
        /// longer null. Neither cast checks the range.
        /// </summary>
        public TipoTarjeta TarjetaCreditoTipoTarjeta { get { return (TipoTarjeta)tTarjetaCreditoTipoTarjeta.GetValueOrDefault(); } set { tTarjetaCreditoTipoTarjeta = (int)value; } }
        private string _tarjetaCreditoTitular;
        [DataMember] public string TarjetaCreditoTitular { get { return _tarjetaCreditoTitular; } set { if (_tarjetaCreditoTitular != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoTitular", _tarjetaCreditoTitular); _tarjetaCreditoTitular = value; OnPropertyChanged("TarjetaCreditoTitular"); } } }
        private string _tarjetaCreditoVencimiento;
        [DataMember] public string TarjetaCreditoVencimiento { get { return _tarjetaCreditoVencimiento; } set { if (_tarjetaCreditoVencimiento != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoVencimiento", _tarjetaCreditoVencimiento); _tarjetaCreditoVencimiento = value; OnPropertyChanged("TarjetaCreditoVencimiento"); } } }
        private long? _tarjetaFidIDFidelizacionCliente;
        /// <summary>
        /// A tracked number separate from IDTarjetaFidFidelizacionCliente; only the latter is tied
        /// to the TarjetaFidFidelizacionCliente navigation and its fixup.
        /// </summary>
        [DataMember] public long? TarjetaFidIDFidelizacionCliente { get { return _tarjetaFidIDFidelizacionCliente; } set { if (_tarjetaFidIDFidelizacionCliente != value) { ChangeTracker.RecordOriginalValue("TarjetaFidIDFidelizacionCliente", _tarjetaFidIDFidelizacionCliente); _tarjetaFidIDFidelizacionCliente = value; OnPropertyChanged("TarjetaFidIDFidelizacionCliente"); } } }
        private long? _valeIDDocumento;
        /// <summary>
        /// Also a plain number, not synced with IDVale or the Vale navigation.
        /// </summary>
        [DataMember] public long? ValeIDDocumento { get { return _valeIDDocumento; } set { if (_valeIDDocumento != value) { ChangeTracker.RecordOriginalValue("ValeIDDocumento", _valeIDDocumento); _valeIDDocumento = value; OnPropertyChanged("ValeIDDocumento"); } } }
        private Vale _valeTemp;
        /// <summary>
        /// Held like a scalar: setting it runs no fixup, touches no inverse collection and sets no
        /// key, unlike Vale. It is still a DataMember, so it travels with the payment.
        /// </summary>
        [DataMember] public Vale ValeTemp { get { return _valeTemp; } set { if (_valeTemp != value) { ChangeTracker.RecordOriginalValue("ValeTemp", _valeTemp); _valeTemp = value; OnPropertyChanged("ValeTemp"); } } }
        private decimal _valorCotizacion;
        /// <summary>
        /// Stored on the payment itself; no code here reads it from, or writes it to, the
        /// Cotizacion navigation.
        /// </summary>
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private bool _isVale;
        [DataMember] public bool IsVale { get { return _isVale; } set { if (_isVale != value) { ChangeTracker.RecordOriginalValue("IsVale", _isVale); _isVale = value; OnPropertyChanged("IsVale"); } } }
        private string _monedaCodigo;
        /// <summary>
        /// Stored text, separate from the Moneda navigation; MonedaSimbolo reads the loaded
        /// currency instead.
        /// </summary>
        [DataMember] public string MonedaCodigo { get { return _monedaCodigo; } set { if (_monedaCodigo != value) { ChangeTracker.RecordOriginalValue("MonedaCodigo", _monedaCodigo); _monedaCodigo = value; OnPropertyChanged("MonedaCodigo"); } } }
        private string _tarjetaCreditoCodigo;
        [DataMember] public string TarjetaCreditoCodigo { get { return _tarjetaCreditoCodigo; } set { if (_tarjetaCreditoCodigo != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoCodigo", _tarjetaCreditoCodigo); _tarjetaCreditoCodigo = value; OnPropertyChanged("TarjetaCreditoCodigo"); } } }
        private int _tarjetaCreditoCuotas;
        [DataMember] public int TarjetaCreditoCuotas { get { return _tarjetaCreditoCuotas; } set { if (_tarjetaCreditoCuotas != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoCuotas", _tarjetaCreditoCuotas); _tarjetaCreditoCuotas = value; OnPropertyChanged("TarjetaCreditoCuotas"); } } }
        private bool _tarjetaCreditoEsDebito;
        [DataMember] public bool TarjetaCreditoEsDebito { get { return _tarjetaCreditoEsDebito; } set { if (_tarjetaCreditoEsDebito != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoEsDebito", _tarjetaCreditoEsDebito); _tarjetaCreditoEsDebito = value; OnPropertyChanged("TarjetaCreditoEsDebito"); } } }
        private string _tarjetaCreditoIDDocDevIVAPromo;
        [DataMember] public string TarjetaCreditoIDDocDevIVAPromo { get { return _tarjetaCreditoIDDocDevIVAPromo; } set { if (_tarjetaCreditoIDDocDevIVAPromo != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoIDDocDevIVAPromo", _tarjetaCreditoIDDocDevIVAPromo); _tarjetaCreditoIDDocDevIVAPromo = value; OnPropertyChanged("TarjetaCreditoIDDocDevIVAPromo"); } } }
        private string _tarjetaCreditoNombre;
        [DataMember] public string TarjetaCreditoNombre { get { return _tarjetaCreditoNombre; } set { if (_tarjetaCreditoNombre != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoNombre", _tarjetaCreditoNombre); _tarjetaCreditoNombre = value; OnPropertyChanged("TarjetaCreditoNombre"); } } }
        private string _tarjetaCreditoNroDGI;
        [DataMember] public string TarjetaCreditoNroDGI { get { return _tarjetaCreditoNroDGI; } set { if (_tarjetaCreditoNroDGI != value) { ChangeTracker.RecordOriginalValue("TarjetaCreditoNroDGI", _tarjetaCreditoNroDGI); _tarjetaCreditoNroDGI = value; OnPropertyChanged("TarjetaCreditoNroDGI"); } } }
        private int _tTipoMPago;
        /// <summary>
        /// The raw code behind TipoMPago, tracked and notified like any scalar.
        /// </summary>
        [DataMember] public int tTipoMPago { get { return _tTipoMPago; } set { if (_tTipoMPago != value) { ChangeTracker.RecordOriginalValue("tTipoMPago", _tTipoMPago); _tTipoMPago = value; OnPropertyChanged("tTipoMPago"); } } }
        private long _usrCreacion;
        /// <summary>
        /// Creation stamps are non-nullable and modification stamps nullable, so a row never
        /// modified can carry no modification stamp. All four are tracked like ordinary fields.
        /// </summary>
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        private long? _iDTarjetaCreditoBanco;
        /// <summary>
        /// The card bank's key, independent of IDChequeBanco although both point to a Banco. A
        /// mismatch drops TarjetaCreditoBanco, whose fixup then writes null back here unless
        /// ManualPropertySet is on, before the new value is stored.
        /// </summary>
        [DataMember] public long? IDTarjetaCreditoBanco { get { return _iDTarjetaCreditoBanco; } set { if (_iDTarjetaCreditoBanco != value) { ChangeTracker.RecordOriginalValue("IDTarjetaCreditoBanco", _iDTarjetaCreditoBanco); if (!IsDeserializing && TarjetaCreditoBanco != null && TarjetaCreditoBanco.IDBanco != value) TarjetaCreditoBanco = null; _iDTarjetaCreditoBanco = value; OnPropertyChanged("IDTarjetaCreditoBanco"); } } }
        private long? _iDTarjetaCreditoPlanPagos;
        /// <summary>
        /// With plan 3 loaded and 6 assigned, TarjetaCreditoPlanPagos is nulled first, which
        /// removes this payment from plan 3's FacturasMediosPago; the key ends as 6.
        /// </summary>
        [DataMember] public long? IDTarjetaCreditoPlanPagos { get { return _iDTarjetaCreditoPlanPagos; } set { if (_iDTarjetaCreditoPlanPagos != value) { ChangeTracker.RecordOriginalValue("IDTarjetaCreditoPlanPagos", _iDTarjetaCreditoPlanPagos); if (!IsDeserializing && TarjetaCreditoPlanPagos != null && TarjetaCreditoPlanPagos.IDPlanPagos != value) TarjetaCreditoPlanPagos = null; _iDTarjetaCreditoPlanPagos = value; OnPropertyChanged("IDTarjetaCreditoPlanPagos"); } } }
        private long? _iDTarjetaCreditoPromocionFinanciera;
        /// <summary>
        /// Same detach rule; the promotion's inverse collection is FacturasMedioPago, with singular
        /// Medio, unlike the plan's FacturasMediosPago.
        /// </summary>
        [DataMember] public long? IDTarjetaCreditoPromocionFinanciera { get { return _iDTarjetaCreditoPromocionFinanciera; } set { if (_iDTarjetaCreditoPromocionFinanciera != value) { ChangeTracker.RecordOriginalValue("IDTarjetaCreditoPromocionFinanciera", _iDTarjetaCreditoPromocionFinanciera); if (!IsDeserializing && TarjetaCreditoPromocionFinanciera != null && TarjetaCreditoPromocionFinanciera.IDPromocionFinanciera != value) TarjetaCreditoPromocionFinanciera = null; _iDTarjetaCreditoPromocionFinanciera = value; OnPropertyChanged("IDTarjetaCreditoPromocionFinanciera"); } } }
        private long? _iDTarjetaFidFidelizacionCliente;
        /// <summary>
        /// Detaches a loyalty record whose IDFidelizacionCliente differs, removing this payment
        /// from its FacturasMedioPago before the new key is stored.
        /// </summary>
        [DataMember] public long? IDTarjetaFidFidelizacionCliente { get { return _iDTarjetaFidFidelizacionCliente; } set { if (_iDTarjetaFidFidelizacionCliente != value) { ChangeTracker.RecordOriginalValue("IDTarjetaFidFidelizacionCliente", _iDTarjetaFidFidelizacionCliente); if (!IsDeserializing && TarjetaFidFidelizacionCliente != null && TarjetaFidFidelizacionCliente.IDFidelizacionCliente != value) TarjetaFidFidelizacionCliente = null; _iDTarjetaFidFidelizacionCliente = value; OnPropertyChanged("IDTarjetaFidFidelizacionCliente"); } } }
        private long? _iDVale;
        /// <summary>
        /// Matches against the voucher's IDDocumento; detaching takes this payment out of the old
        /// voucher's FacturaMediosPagoUso.
        /// </summary>
        [DataMember] public long? IDVale { get { return _iDVale; } set { if (_iDVale != value) { ChangeTracker.RecordOriginalValue("IDVale", _iDVale); if (!IsDeserializing && Vale != null && Vale.IDDocumento != value) Vale = null; _iDVale = value; OnPropertyChanged("IDVale"); } } }
        private long? _iDDocDevolucionIVAPromo;
        /// <summary>
        /// Holds the key of a second Factura, separate from IDFactura. A mismatch drops
        /// DocDevolucionIVAPromo, whose fixup writes null back here unless ManualPropertySet is on.
        /// </summary>
        [DataMember] public long? IDDocDevolucionIVAPromo { get { return _iDDocDevolucionIVAPromo; } set { if (_iDDocDevolucionIVAPromo != value) { ChangeTracker.RecordOriginalValue("IDDocDevolucionIVAPromo", _iDDocDevolucionIVAPromo); if (!IsDeserializing && DocDevolucionIVAPromo != null && DocDevolucionIVAPromo.IDDocumento != value) DocDevolucionIVAPromo = null; _iDDocDevolucionIVAPromo = value; OnPropertyChanged("IDDocDevolucionIVAPromo"); } } }
        private Banco _chequeBanco;
        /// <summary>
        /// Every reference property follows this shape: compare by reference, keep the old value,
        /// store the new one and, unless ManualPropertySet is on, run its Fixup with the old value
        /// and raise the event. Assigning the same Banco instance again returns at once, while a
        /// different instance with the same IDBanco runs the whole fixup. Under ManualPropertySet
        /// only the field changes, leaving keys, inverse collections and original values to the
        /// caller.
        /// </summary>
        [DataMember] public Banco ChequeBanco { get { return _chequeBanco; } set { if (!ReferenceEquals(_chequeBanco, value)) { var previousValue = _chequeBanco; _chequeBanco = value; if (!ChangeTracker.ManualPropertySet) { FixupChequeBanco(previousValue); OnNavigationPropertyChanged("ChequeBanco"); } } } }
        private MonedaCotizacion _cotizacion;
        [DataMember] public MonedaCotizacion Cotizacion { get { return _cotizacion; } set { if (!ReferenceEquals(_cotizacion, value)) { var previousValue = _cotizacion; _cotizacion = value; if (!ChangeTracker.ManualPropertySet) { FixupCotizacion(previousValue); OnNavigationPropertyChanged("Cotizacion"); } } } }
        private Moneda _moneda;
        [DataMember] public Moneda Moneda { get { return _moneda; } set { if (!ReferenceEquals(_moneda, value)) { var previousValue = _moneda; _moneda = value; if (!ChangeTracker.ManualPropertySet) { FixupMoneda(previousValue); OnNavigationPropertyChanged("Moneda"); } } } }
        private TrackableCollection<MovimientoCaja> _movimientoCaja;
        [DataMember] public TrackableCollection<MovimientoCaja> MovimientoCaja
        {
            // Created on first read with FixupMovimientoCaja attached, so Add and Remove on the
            // returned collection always reach the handler.
            get { if (_movimientoCaja == null) { _movimientoCaja = new TrackableCollection<MovimientoCaja>(); _movimientoCaja.CollectionChanged += FixupMovimientoCaja; } return _movimientoCaja; }
            // Replacing the collection throws when tracking is on and ManualPropertySet is off.
            // When allowed, the handler moves to the new collection, but items already inside get
            // no back reference; only later adds and removes go through FixupMovimientoCaja.
            set { if (!ReferenceEquals(_movimientoCaja, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientoCaja != null) _movimientoCaja.CollectionChanged -= FixupMovimientoCaja; _movimientoCaja = value; if (_movimientoCaja != null) _movimientoCaja.CollectionChanged += FixupMovimientoCaja; OnNavigationPropertyChanged("MovimientoCaja"); } }
        }
        private Banco _tarjetaCreditoBanco;
        [DataMember] public Banco TarjetaCreditoBanco { get { return _tarjetaCreditoBanco; } set { if (!ReferenceEquals(_tarjetaCreditoBanco, value)) { var previousValue = _tarjetaCreditoBanco; _tarjetaCreditoBanco = value; if (!ChangeTracker.ManualPropertySet) { FixupTarjetaCreditoBanco(previousValue); OnNavigationPropertyChanged("TarjetaCreditoBanco"); } } } }
        private PlanPagos _tarjetaCreditoPlanPagos;
        /// <summary>
        /// Changing the plan runs FixupTarjetaCreditoPlanPagos, which updates the plans'
        /// FacturasMediosPago. Through IDTarjetaCreditoPlanPagos, it also marks this payment
        /// Modified when the key differs.
        /// </summary>
        [DataMember] public PlanPagos TarjetaCreditoPlanPagos { get { return _tarjetaCreditoPlanPagos; } set { if (!ReferenceEquals(_tarjetaCreditoPlanPagos, value)) { var previousValue = _tarjetaCreditoPlanPagos; _tarjetaCreditoPlanPagos = value; if (!ChangeTracker.ManualPropertySet) { FixupTarjetaCreditoPlanPagos(previousValue); OnNavigationPropertyChanged("TarjetaCreditoPlanPagos"); } } } }
        private PromocionFinanciera _tarjetaCreditoPromocionFinanciera;
        /// <summary>
        /// Promotion changes flow through FixupTarjetaCreditoPromocionFinanciera, not through
        /// IDTarjetaCreditoPromocion, which stays a standalone number.
        /// </summary>
        [DataMember] public PromocionFinanciera TarjetaCreditoPromocionFinanciera { get { return _tarjetaCreditoPromocionFinanciera; } set { if (!ReferenceEquals(_tarjetaCreditoPromocionFinanciera, value)) { var previousValue = _tarjetaCreditoPromocionFinanciera; _tarjetaCreditoPromocionFinanciera = value; if (!ChangeTracker.ManualPropertySet) { FixupTarjetaCreditoPromocionFinanciera(previousValue); OnNavigationPropertyChanged("TarjetaCreditoPromocionFinanciera"); } } } }
        private FidelizacionCliente _tarjetaFidFidelizacionCliente;
        [DataMember] public FidelizacionCliente TarjetaFidFidelizacionCliente { get { return _tarjetaFidFidelizacionCliente; } set { if (!ReferenceEquals(_tarjetaFidFidelizacionCliente, value)) { var previousValue = _tarjetaFidFidelizacionCliente; _tarjetaFidFidelizacionCliente = value; if (!ChangeTracker.ManualPropertySet) { FixupTarjetaFidFidelizacionCliente(previousValue); OnNavigationPropertyChanged("TarjetaFidFidelizacionCliente"); } } } }
        private TipoMedioPago _tipoMedioPago;
        /// <summary>
        /// Drives TipoMedioPagoDesc, but setting it raises an event only under the name
        /// TipoMedioPago.
        /// </summary>
        [DataMember] public TipoMedioPago TipoMedioPago { get { return _tipoMedioPago; } set { if (!ReferenceEquals(_tipoMedioPago, value)) { var previousValue = _tipoMedioPago; _tipoMedioPago = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoMedioPago(previousValue); OnNavigationPropertyChanged("TipoMedioPago"); } } } }
        private Vale _vale;
        /// <summary>
        /// Vale and ValesUso run opposite ways: setting Vale adds this payment to the voucher's
        /// FacturaMediosPagoUso, while adding to ValesUso sets each voucher's FacturaMedioPagoUso
        /// to this payment.
        /// </summary>
        [DataMember] public Vale Vale { get { return _vale; } set { if (!ReferenceEquals(_vale, value)) { var previousValue = _vale; _vale = value; if (!ChangeTracker.ManualPropertySet) { FixupVale(previousValue); OnNavigationPropertyChanged("Vale"); } } } }
        private TrackableCollection<Vale> _valesUso;
        [DataMember] public TrackableCollection<Vale> ValesUso
        {
            get { if (_valesUso == null) { _valesUso = new TrackableCollection<Vale>(); _valesUso.CollectionChanged += FixupValesUso; } return _valesUso; }
            // Same replacement rule as MovimientoCaja: it throws under active tracking without
            // ManualPropertySet, and vouchers in a swapped-in collection get no back reference.
            set { if (!ReferenceEquals(_valesUso, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_valesUso != null) _valesUso.CollectionChanged -= FixupValesUso; _valesUso = value; if (_valesUso != null) _valesUso.CollectionChanged += FixupValesUso; OnNavigationPropertyChanged("ValesUso"); } }
        }
        private Factura _docDevolucionIVAPromo;
        /// <summary>
        /// Both DocDevolucionIVAPromo and Factura hold a Factura, but only DocDevolucionIVAPromo
        /// has a nullable key, so only it clears its key when set to null.
        /// </summary>
        [DataMember] public Factura DocDevolucionIVAPromo { get { return _docDevolucionIVAPromo; } set { if (!ReferenceEquals(_docDevolucionIVAPromo, value)) { var previousValue = _docDevolucionIVAPromo; _docDevolucionIVAPromo = value; if (!ChangeTracker.ManualPropertySet) { FixupDocDevolucionIVAPromo(previousValue); OnNavigationPropertyChanged("DocDevolucionIVAPromo"); } } } }
        private Factura _factura;
        /// <summary>
        /// Assigning an invoice copies its IDDocumento into IDFactura; FixupFactura changes no
        /// collection on the invoice.
        /// </summary>
        [DataMember] public Factura Factura { get { return _factura; } set { if (!ReferenceEquals(_factura, value)) { var previousValue = _factura; _factura = value; if (!ChangeTracker.ManualPropertySet) { FixupFactura(previousValue); OnNavigationPropertyChanged("Factura"); } } } }
        /// <summary>
        /// Casts without range checks in both directions; writing goes through tTipoMPago, so it is
        /// tracked and notified.
        /// </summary>
        public TipoMPago TipoMPago { get { return (TipoMPago)tTipoMPago; } set { tTipoMPago = (int)value; } }
        // IFacturaMedioPago: names shown on printed documents.
        public string TipoMedioPagoDesc { get { return TipoMedioPago != null ? TipoMedioPago.Nombre : null; } }
        /// <summary>
        /// Like TipoMedioPagoDesc, null when the navigation is not loaded even if its key is set;
        /// no event is raised under this name when Moneda changes.
        /// </summary>
        public string MonedaSimbolo { get { return Moneda != null ? Moneda.Simbolo : null; } }

        private TrackableCollection<CuponesConciliacion> _cuponesConciliacion;
        [DataMember] public TrackableCollection<CuponesConciliacion> CuponesConciliacion
        {
            // Lazy and wired to FixupCuponesConciliacion. That handler only starts tracking and
            // logs changes, setting no back reference on the coupons.
            get { if (_cuponesConciliacion == null) { _cuponesConciliacion = new TrackableCollection<CuponesConciliacion>(); _cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion; } return _cuponesConciliacion; }
            // Same replacement rule as the other collections: it throws under active tracking
            // unless ManualPropertySet is on.
            set { if (!ReferenceEquals(_cuponesConciliacion, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_cuponesConciliacion != null) _cuponesConciliacion.CollectionChanged -= FixupCuponesConciliacion; _cuponesConciliacion = value; if (_cuponesConciliacion != null) _cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion; OnNavigationPropertyChanged("CuponesConciliacion"); } }
        }
        #region ChangeTracking
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Navigation changes only notify. The state turns Modified only through a foreign-key
        /// setter that a fixup calls with a different value.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Created on first read and hooked to HandleObjectStateChanging, so setters, fixups
            // and collection handlers can read ChangeTracker without a null check.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Unhooks the old tracker before hooking the new one, so a replaced tracker's later
            // state changes no longer clear this payment's navigations.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// IsDeserializing is on only between these two callbacks. During that time, foreign-key
        /// setters keep their navigations, and every Fixup and collection handler returns at once.
        /// Items added to collections then get no back reference and no tracking record.
        /// </summary>
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Enabling tracking here means every deserialized payment arrives tracked. Its key is then
        /// fixed unless its state is Added, and its collection properties can no longer be swapped
        /// without ManualPropertySet.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Each null goes through its setter and fixup. The payment leaves the inverse collections
        /// of the exchange rate, plan, promotion, loyalty record and voucher, and the keys of
        /// Moneda, TarjetaCreditoBanco and DocDevolucionIVAPromo turn null unless ManualPropertySet
        /// is on. The three collections, created by their getters if absent, are emptied with
        /// Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties() { ChequeBanco = null; Cotizacion = null; Moneda = null; MovimientoCaja.Clear(); TarjetaCreditoBanco = null; TarjetaCreditoPlanPagos = null; TarjetaCreditoPromocionFinanciera = null; TarjetaFidFidelizacionCliente = null; TipoMedioPago = null; Vale = null; ValesUso.Clear(); DocDevolucionIVAPromo = null; Factura = null; CuponesConciliacion.Clear(); }
        private void FixupChequeBanco(Banco previousValue)
        {
            // Every Fixup starts with this guard, so during deserialization the stream's keys,
            // references and inverse collections are left exactly as read.
            if (IsDeserializing) return;
            // Copies the bank key only when a bank is set. Clearing ChequeBanco leaves
            // IDChequeBanco as it was, and no list of payments is kept on the bank side.
            if (ChequeBanco != null) { IDChequeBanco = ChequeBanco.IDBanco; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ChequeBanco") && ReferenceEquals(ChangeTracker.OriginalValues["ChequeBanco"], ChequeBanco)) ChangeTracker.OriginalValues.Remove("ChequeBanco");
                else ChangeTracker.RecordOriginalValue("ChequeBanco", previousValue);
                if (ChequeBanco != null && !ChequeBanco.ChangeTracker.ChangeTrackingEnabled) ChequeBanco.StartTracking();
            }
        }
        private void FixupCotizacion(MonedaCotizacion previousValue)
        {
            if (IsDeserializing) return;
            // The old rate loses this payment and the new one gains it once; the Contains guard
            // avoids a duplicate when the rate's side already added it.
            if (previousValue != null && previousValue.FacturasMediosPago.Contains(this)) previousValue.FacturasMediosPago.Remove(this);
            // The key is written through IDCotizacion's setter, which finds the just-set
            // Cotizacion matching and so keeps it.
            if (Cotizacion != null) { if (!Cotizacion.FacturasMediosPago.Contains(this)) Cotizacion.FacturasMediosPago.Add(this); IDCotizacion = Cotizacion.IDMonedaCotizacion; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undoes the record when the original comes back. With rate A as the original,
                // moving to B records A, and moving back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Cotizacion") && ReferenceEquals(ChangeTracker.OriginalValues["Cotizacion"], Cotizacion)) ChangeTracker.OriginalValues.Remove("Cotizacion");
                else ChangeTracker.RecordOriginalValue("Cotizacion", previousValue);
                // A rate whose tracking is off gets StartTracking, as does the related object in
                // every fixup here.
                if (Cotizacion != null && !Cotizacion.ChangeTracker.ChangeTrackingEnabled) Cotizacion.StartTracking();
            }
        }
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing) return;
            // Unlike FixupCotizacion, a null currency clears IDMoneda as well, unless
            // ManualPropertySet is on; there is no inverse collection to update.
            if (Moneda != null) { IDMoneda = Moneda.IDMoneda; }
            else if (!ChangeTracker.ManualPropertySet) IDMoneda = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda)) ChangeTracker.OriginalValues.Remove("Moneda");
                else ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled) Moneda.StartTracking();
            }
        }
        private void FixupMovimientoCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added cash movement is pointed back at this payment. If tracking is on, the
            // movement is started when untracked and logged as an addition to MovimientoCaja.
            if (e.NewItems != null) foreach (MovimientoCaja item in e.NewItems) { item.FacturaMedioPago = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientoCaja", item); } }
            // A removed movement loses its back reference only if it still points here, so one
            // already moved to another payment keeps that link. The removal is logged while
            // tracking is on.
            if (e.OldItems != null) foreach (MovimientoCaja item in e.OldItems) { if (ReferenceEquals(item.FacturaMedioPago, this)) item.FacturaMedioPago = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientoCaja", item); }
        }
        private void FixupTarjetaCreditoBanco(Banco previousValue)
        {
            if (IsDeserializing) return;
            // A null card bank clears IDTarjetaCreditoBanco unless ManualPropertySet is on, unlike
            // ChequeBanco, which keeps its key.
            if (TarjetaCreditoBanco != null) { IDTarjetaCreditoBanco = TarjetaCreditoBanco.IDBanco; }
            else if (!ChangeTracker.ManualPropertySet) IDTarjetaCreditoBanco = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoBanco") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaCreditoBanco"], TarjetaCreditoBanco)) ChangeTracker.OriginalValues.Remove("TarjetaCreditoBanco");
                else ChangeTracker.RecordOriginalValue("TarjetaCreditoBanco", previousValue);
                if (TarjetaCreditoBanco != null && !TarjetaCreditoBanco.ChangeTracker.ChangeTrackingEnabled) TarjetaCreditoBanco.StartTracking();
            }
        }
        private void FixupTarjetaCreditoPlanPagos(PlanPagos previousValue)
        {
            if (IsDeserializing) return;
            // Moves this payment from the old plan's FacturasMediosPago to the new plan's, once,
            // and copies IDPlanPagos into IDTarjetaCreditoPlanPagos. A null plan leaves the key.
            if (previousValue != null && previousValue.FacturasMediosPago.Contains(this)) previousValue.FacturasMediosPago.Remove(this);
            if (TarjetaCreditoPlanPagos != null) { if (!TarjetaCreditoPlanPagos.FacturasMediosPago.Contains(this)) TarjetaCreditoPlanPagos.FacturasMediosPago.Add(this); IDTarjetaCreditoPlanPagos = TarjetaCreditoPlanPagos.IDPlanPagos; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoPlanPagos") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaCreditoPlanPagos"], TarjetaCreditoPlanPagos)) ChangeTracker.OriginalValues.Remove("TarjetaCreditoPlanPagos");
                else ChangeTracker.RecordOriginalValue("TarjetaCreditoPlanPagos", previousValue);
                // A plan whose tracker is off gets StartTracking once linked, after the
                // original-value record is settled.
                if (TarjetaCreditoPlanPagos != null && !TarjetaCreditoPlanPagos.ChangeTracker.ChangeTrackingEnabled) TarjetaCreditoPlanPagos.StartTracking();
            }
        }
        private void FixupTarjetaCreditoPromocionFinanciera(PromocionFinanciera previousValue)
        {
            if (IsDeserializing) return;
            // Same move between promotions, through the singular-named FacturasMedioPago; a null
            // promotion leaves IDTarjetaCreditoPromocionFinanciera as it was.
            if (previousValue != null && previousValue.FacturasMedioPago.Contains(this)) previousValue.FacturasMedioPago.Remove(this);
            if (TarjetaCreditoPromocionFinanciera != null) { if (!TarjetaCreditoPromocionFinanciera.FacturasMedioPago.Contains(this)) TarjetaCreditoPromocionFinanciera.FacturasMedioPago.Add(this); IDTarjetaCreditoPromocionFinanciera = TarjetaCreditoPromocionFinanciera.IDPromocionFinanciera; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoPromocionFinanciera") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaCreditoPromocionFinanciera"], TarjetaCreditoPromocionFinanciera)) ChangeTracker.OriginalValues.Remove("TarjetaCreditoPromocionFinanciera");
                else ChangeTracker.RecordOriginalValue("TarjetaCreditoPromocionFinanciera", previousValue);
                if (TarjetaCreditoPromocionFinanciera != null && !TarjetaCreditoPromocionFinanciera.ChangeTracker.ChangeTrackingEnabled) TarjetaCreditoPromocionFinanciera.StartTracking();
            }
        }
        private void FixupTarjetaFidFidelizacionCliente(FidelizacionCliente previousValue)
        {
            if (IsDeserializing) return;
            // Same move between loyalty records' FacturasMedioPago. The key copied is
            // IDFidelizacionCliente, and TarjetaFidIDFidelizacionCliente is not touched.
            if (previousValue != null && previousValue.FacturasMedioPago.Contains(this)) previousValue.FacturasMedioPago.Remove(this);
            if (TarjetaFidFidelizacionCliente != null) { if (!TarjetaFidFidelizacionCliente.FacturasMedioPago.Contains(this)) TarjetaFidFidelizacionCliente.FacturasMedioPago.Add(this); IDTarjetaFidFidelizacionCliente = TarjetaFidFidelizacionCliente.IDFidelizacionCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TarjetaFidFidelizacionCliente") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaFidFidelizacionCliente"], TarjetaFidFidelizacionCliente)) ChangeTracker.OriginalValues.Remove("TarjetaFidFidelizacionCliente");
                else ChangeTracker.RecordOriginalValue("TarjetaFidFidelizacionCliente", previousValue);
                if (TarjetaFidFidelizacionCliente != null && !TarjetaFidFidelizacionCliente.ChangeTracker.ChangeTrackingEnabled) TarjetaFidFidelizacionCliente.StartTracking();
            }
        }
        private void FixupTipoMedioPago(TipoMedioPago previousValue)
        {
            if (IsDeserializing) return;
            // Only a non-null type copies its key; setting TipoMedioPago to null leaves
            // IDTipoMedioPago as it was, even though that key is nullable here.
            if (TipoMedioPago != null) { IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago") && ReferenceEquals(ChangeTracker.OriginalValues["TipoMedioPago"], TipoMedioPago)) ChangeTracker.OriginalValues.Remove("TipoMedioPago");
                else ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
                if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled) TipoMedioPago.StartTracking();
            }
        }
        private void FixupVale(Vale previousValue)
        {
            if (IsDeserializing) return;
            // Moves this payment between vouchers' FacturaMediosPagoUso lists and copies the
            // voucher's IDDocumento into IDVale; ValeIDDocumento is not touched.
            if (previousValue != null && previousValue.FacturaMediosPagoUso.Contains(this)) previousValue.FacturaMediosPagoUso.Remove(this);
            if (Vale != null) { if (!Vale.FacturaMediosPagoUso.Contains(this)) Vale.FacturaMediosPagoUso.Add(this); IDVale = Vale.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vale") && ReferenceEquals(ChangeTracker.OriginalValues["Vale"], Vale)) ChangeTracker.OriginalValues.Remove("Vale");
                else ChangeTracker.RecordOriginalValue("Vale", previousValue);
                if (Vale != null && !Vale.ChangeTracker.ChangeTrackingEnabled) Vale.StartTracking();
            }
        }
        private void FixupValesUso(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each added voucher gets FacturaMedioPagoUso set to this payment. With tracking on,
            // it is started if needed and logged as an addition to ValesUso.
            if (e.NewItems != null) foreach (Vale item in e.NewItems) { item.FacturaMedioPagoUso = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ValesUso", item); } }
            // A removed voucher is unlinked only if it still points here; the removal is logged
            // while tracking is on.
            if (e.OldItems != null) foreach (Vale item in e.OldItems) { if (ReferenceEquals(item.FacturaMedioPagoUso, this)) item.FacturaMedioPagoUso = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ValesUso", item); }
        }
        private void FixupDocDevolucionIVAPromo(Factura previousValue)
        {
            if (IsDeserializing) return;
            // A null document clears IDDocDevolucionIVAPromo unless ManualPropertySet is on; no
            // collection on the document is updated.
            if (DocDevolucionIVAPromo != null) { IDDocDevolucionIVAPromo = DocDevolucionIVAPromo.IDDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDDocDevolucionIVAPromo = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DocDevolucionIVAPromo") && ReferenceEquals(ChangeTracker.OriginalValues["DocDevolucionIVAPromo"], DocDevolucionIVAPromo)) ChangeTracker.OriginalValues.Remove("DocDevolucionIVAPromo");
                else ChangeTracker.RecordOriginalValue("DocDevolucionIVAPromo", previousValue);
                if (DocDevolucionIVAPromo != null && !DocDevolucionIVAPromo.ChangeTracker.ChangeTrackingEnabled) DocDevolucionIVAPromo.StartTracking();
            }
        }
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing) return;
            // Copies IDDocumento into the non-nullable IDFactura; a null Factura leaves the key as
            // it was.
            if (Factura != null) { IDFactura = Factura.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // With no invoice at first, assigning F records null as the original. Assigning
                // null again finds that null stored, and ReferenceEquals(null, null) is true, so
                // the entry is removed and no change to Factura remains recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ReferenceEquals(ChangeTracker.OriginalValues["Factura"], Factura)) ChangeTracker.OriginalValues.Remove("Factura");
                else ChangeTracker.RecordOriginalValue("Factura", previousValue);
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled) Factura.StartTracking();
            }
        }
        private void FixupCuponesConciliacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Coupons get no back reference. With tracking on, each added one is started if
            // untracked and logged as an addition.
            if (e.NewItems != null) foreach (CuponesConciliacion item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CuponesConciliacion", item); } }
            // Removals are only logged, and only while tracking is on.
            if (e.OldItems != null) foreach (CuponesConciliacion item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CuponesConciliacion", item); }
        }
        #endregion

        /// <summary>
        /// No checks run, and no unique constraints are declared, so each call to
        /// GetUniqueKeyProperties returns a new empty list.
        /// </summary>
        public void Validate() { }
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }

        // Same rule as the receipt's payments: Online/Offline for the branch's own terminal, Voucher Manual/Externo otherwise.
        public static string GetTipoVoucherTC(bool? autorizacionExterna, bool? autorizacionManual) { return ReciboMedioPago.GetTipoVoucherTC(autorizacionExterna, autorizacionManual); }

        // A new payment with the same values and the same related objects; tracked from the start when trackable.
        public FacturaMedioPago Clone(bool trackable = true)
        {
            // Copies go into a fresh payment before StartTracking, so the copied values are in
            // place when tracking begins.
            var clon = new FacturaMedioPago();
            EntityCopy.CopyScalars(this, clon);
            EntityCopy.CopyReferences(this, clon);
            // With trackable false, the clone is returned without StartTracking, as its new
            // ObjectChangeTracker leaves it.
            if (trackable) clon.StartTracking();
            return clon;
        }
    }
}
