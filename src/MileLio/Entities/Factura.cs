/*
 * An invoice built on Documento that tracks its own edits. Each stored setter passes the old value
 * to the inherited ChangeTracker before calling OnPropertyChanged. Reference and collection
 * setters run Fixup methods that keep foreign keys, inverse collections and back-references in
 * step, and record original references. Key setters drop a loaded reference whose key disagrees,
 * and all Fixup work stands aside while IsDeserializing is true. Computed members derive counts,
 * combined discount percentages and the IFactura and IInvoice views from stored values. Clone
 * builds a new invoice with copied lines, payments and payment terms, and gives vales their own
 * copies through CopiaVale.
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
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(AsuntoCliente))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(ClienteMayorista))]
    [KnownType(typeof(ClienteRetail))]
    [KnownType(typeof(EnvioVenta))]
    [KnownType(typeof(FidelizacionCliente))]
    [KnownType(typeof(FacturaLinea))]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(MovimientoFidelizacion))]
    [KnownType(typeof(FacturaMedioPago))]
    [KnownType(typeof(Pedido))]
    [KnownType(typeof(PromocionAplicada))]
    [KnownType(typeof(RecalculoComision))]
    [KnownType(typeof(ReciboMedioPago))]
    [KnownType(typeof(Remito))]
    [KnownType(typeof(FacturaTerminoPago))]
    [KnownType(typeof(TipoEmpleado))]
    [KnownType(typeof(Vale))]
    [KnownType(typeof(FacturaVencimiento))]
    [KnownType(typeof(CanalVenta))]
    public partial class Factura : Documento, IFactura, IInvoice
    {
        /// <summary>
        /// Every stored property below follows the same setter shape; a stored member written any
        /// other way would not reach the tracker.
        /// </summary>
        private long _cajeroNumero;
        /// <summary>
        /// The setter shape used throughout: an equal value returns at once. Otherwise
        /// RecordOriginalValue gets the old value under the property's name, the field is
        /// overwritten, and the inherited OnPropertyChanged runs with that same name.
        /// </summary>
        [DataMember] public long CajeroNumero { get { return _cajeroNumero; } set { if (_cajeroNumero != value) { ChangeTracker.RecordOriginalValue("CajeroNumero", _cajeroNumero); _cajeroNumero = value; OnPropertyChanged("CajeroNumero"); } } }
        private CondicionIVA _clienteCondicionIVA;
        /// <summary>
        /// Enum values compare directly, so setting the same condition twice records nothing.
        /// </summary>
        [DataMember] public CondicionIVA ClienteCondicionIVA { get { return _clienteCondicionIVA; } set { if (_clienteCondicionIVA != value) { ChangeTracker.RecordOriginalValue("ClienteCondicionIVA", _clienteCondicionIVA); _clienteCondicionIVA = value; OnPropertyChanged("ClienteCondicionIVA"); } } }
        private long? _clienteIDTipoDocIdentidad;
        [DataMember] public long? ClienteIDTipoDocIdentidad { get { return _clienteIDTipoDocIdentidad; } set { if (_clienteIDTipoDocIdentidad != value) { ChangeTracker.RecordOriginalValue("ClienteIDTipoDocIdentidad", _clienteIDTipoDocIdentidad); _clienteIDTipoDocIdentidad = value; OnPropertyChanged("ClienteIDTipoDocIdentidad"); } } }
        private string _clienteNroDocumento;
        [DataMember] public string ClienteNroDocumento { get { return _clienteNroDocumento; } set { if (_clienteNroDocumento != value) { ChangeTracker.RecordOriginalValue("ClienteNroDocumento", _clienteNroDocumento); _clienteNroDocumento = value; OnPropertyChanged("ClienteNroDocumento"); } } }
        private string _clienteRetailApellido;
        [DataMember] public string ClienteRetailApellido { get { return _clienteRetailApellido; } set { if (_clienteRetailApellido != value) { ChangeTracker.RecordOriginalValue("ClienteRetailApellido", _clienteRetailApellido); _clienteRetailApellido = value; OnPropertyChanged("ClienteRetailApellido"); } } }
        private string _codigoDescuento;
        [DataMember] public string CodigoDescuento { get { return _codigoDescuento; } set { if (_codigoDescuento != value) { ChangeTracker.RecordOriginalValue("CodigoDescuento", _codigoDescuento); _codigoDescuento = value; OnPropertyChanged("CodigoDescuento"); } } }
        private double _comisionVendedor;
        [DataMember] public double ComisionVendedor { get { return _comisionVendedor; } set { if (_comisionVendedor != value) { ChangeTracker.RecordOriginalValue("ComisionVendedor", _comisionVendedor); _comisionVendedor = value; OnPropertyChanged("ComisionVendedor"); } } }
        private string _comisionVendedorColor;
        [DataMember] public string ComisionVendedorColor { get { return _comisionVendedorColor; } set { if (_comisionVendedorColor != value) { ChangeTracker.RecordOriginalValue("ComisionVendedorColor", _comisionVendedorColor); _comisionVendedorColor = value; OnPropertyChanged("ComisionVendedorColor"); } } }
        private decimal _cotizacionUSD;
        [DataMember] public decimal CotizacionUSD { get { return _cotizacionUSD; } set { if (_cotizacionUSD != value) { ChangeTracker.RecordOriginalValue("CotizacionUSD", _cotizacionUSD); _cotizacionUSD = value; OnPropertyChanged("CotizacionUSD"); } } }
        private double _descuento;
        [DataMember] public double Descuento { get { return _descuento; } set { if (_descuento != value) { ChangeTracker.RecordOriginalValue("Descuento", _descuento); _descuento = value; OnPropertyChanged("Descuento"); } } }
        private double _descuentoPromoReglas;
        [DataMember] public double DescuentoPromoReglas { get { return _descuentoPromoReglas; } set { if (_descuentoPromoReglas != value) { ChangeTracker.RecordOriginalValue("DescuentoPromoReglas", _descuentoPromoReglas); _descuentoPromoReglas = value; OnPropertyChanged("DescuentoPromoReglas"); } } }
        private double _descuentoTotalPorcentaje;
        [DataMember] public double DescuentoTotalPorcentaje { get { return _descuentoTotalPorcentaje; } set { if (_descuentoTotalPorcentaje != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPorcentaje", _descuentoTotalPorcentaje); _descuentoTotalPorcentaje = value; OnPropertyChanged("DescuentoTotalPorcentaje"); } } }
        private decimal _descuentoTotalPromoFinancierasIVAInc;
        /// <summary>
        /// Each pair of figures with and without IVA is stored as given; no member of this class
        /// derives one from the other.
        /// </summary>
        [DataMember] public decimal DescuentoTotalPromoFinancierasIVAInc { get { return _descuentoTotalPromoFinancierasIVAInc; } set { if (_descuentoTotalPromoFinancierasIVAInc != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPromoFinancierasIVAInc", _descuentoTotalPromoFinancierasIVAInc); _descuentoTotalPromoFinancierasIVAInc = value; OnPropertyChanged("DescuentoTotalPromoFinancierasIVAInc"); } } }
        private decimal _descuentoTotalPromoFinancierasSinIVA;
        [DataMember] public decimal DescuentoTotalPromoFinancierasSinIVA { get { return _descuentoTotalPromoFinancierasSinIVA; } set { if (_descuentoTotalPromoFinancierasSinIVA != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPromoFinancierasSinIVA", _descuentoTotalPromoFinancierasSinIVA); _descuentoTotalPromoFinancierasSinIVA = value; OnPropertyChanged("DescuentoTotalPromoFinancierasSinIVA"); } } }
        private decimal _descuentoTotalPromoReglasIVAInc;
        [DataMember] public decimal DescuentoTotalPromoReglasIVAInc { get { return _descuentoTotalPromoReglasIVAInc; } set { if (_descuentoTotalPromoReglasIVAInc != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPromoReglasIVAInc", _descuentoTotalPromoReglasIVAInc); _descuentoTotalPromoReglasIVAInc = value; OnPropertyChanged("DescuentoTotalPromoReglasIVAInc"); } } }
        private decimal _descuentoTotalPromoReglasSinIVA;
        [DataMember] public decimal DescuentoTotalPromoReglasSinIVA { get { return _descuentoTotalPromoReglasSinIVA; } set { if (_descuentoTotalPromoReglasSinIVA != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPromoReglasSinIVA", _descuentoTotalPromoReglasSinIVA); _descuentoTotalPromoReglasSinIVA = value; OnPropertyChanged("DescuentoTotalPromoReglasSinIVA"); } } }
        private decimal? _descuentoTotalPuntosIVAInc;
        /// <summary>
        /// Nullable; the percentage computation below treats null as 0.
        /// </summary>
        [DataMember] public decimal? DescuentoTotalPuntosIVAInc { get { return _descuentoTotalPuntosIVAInc; } set { if (_descuentoTotalPuntosIVAInc != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPuntosIVAInc", _descuentoTotalPuntosIVAInc); _descuentoTotalPuntosIVAInc = value; OnPropertyChanged("DescuentoTotalPuntosIVAInc"); } } }
        private decimal _descuentoTotalUsuarioSinIVA;
        [DataMember] public decimal DescuentoTotalUsuarioSinIVA { get { return _descuentoTotalUsuarioSinIVA; } set { if (_descuentoTotalUsuarioSinIVA != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalUsuarioSinIVA", _descuentoTotalUsuarioSinIVA); _descuentoTotalUsuarioSinIVA = value; OnPropertyChanged("DescuentoTotalUsuarioSinIVA"); } } }
        private string _empresaCliente;
        [DataMember] public string EmpresaCliente { get { return _empresaCliente; } set { if (_empresaCliente != value) { ChangeTracker.RecordOriginalValue("EmpresaCliente", _empresaCliente); _empresaCliente = value; OnPropertyChanged("EmpresaCliente"); } } }
        private string _empresaNombre;
        [DataMember] public string EmpresaNombre { get { return _empresaNombre; } set { if (_empresaNombre != value) { ChangeTracker.RecordOriginalValue("EmpresaNombre", _empresaNombre); _empresaNombre = value; OnPropertyChanged("EmpresaNombre"); } } }
        private string _expoClausulaVenta;
        [DataMember] public string ExpoClausulaVenta { get { return _expoClausulaVenta; } set { if (_expoClausulaVenta != value) { ChangeTracker.RecordOriginalValue("ExpoClausulaVenta", _expoClausulaVenta); _expoClausulaVenta = value; OnPropertyChanged("ExpoClausulaVenta"); } } }
        private byte? _expoModoVenta;
        [DataMember] public byte? ExpoModoVenta { get { return _expoModoVenta; } set { if (_expoModoVenta != value) { ChangeTracker.RecordOriginalValue("ExpoModoVenta", _expoModoVenta); _expoModoVenta = value; OnPropertyChanged("ExpoModoVenta"); } } }
        private byte? _expoViaTransporte;
        [DataMember] public byte? ExpoViaTransporte { get { return _expoViaTransporte; } set { if (_expoViaTransporte != value) { ChangeTracker.RecordOriginalValue("ExpoViaTransporte", _expoViaTransporte); _expoViaTransporte = value; OnPropertyChanged("ExpoViaTransporte"); } } }
        private bool _extornada;
        [DataMember] public bool Extornada { get { return _extornada; } set { if (_extornada != value) { ChangeTracker.RecordOriginalValue("Extornada", _extornada); _extornada = value; OnPropertyChanged("Extornada"); } } }
        private double _factorPuntosGeneradosPromociones;
        [DataMember] public double FactorPuntosGeneradosPromociones { get { return _factorPuntosGeneradosPromociones; } set { if (_factorPuntosGeneradosPromociones != value) { ChangeTracker.RecordOriginalValue("FactorPuntosGeneradosPromociones", _factorPuntosGeneradosPromociones); _factorPuntosGeneradosPromociones = value; OnPropertyChanged("FactorPuntosGeneradosPromociones"); } } }
        private DateTime _fechaVencimiento;
        [DataMember] public DateTime FechaVencimiento { get { return _fechaVencimiento; } set { if (_fechaVencimiento != value) { ChangeTracker.RecordOriginalValue("FechaVencimiento", _fechaVencimiento); _fechaVencimiento = value; OnPropertyChanged("FechaVencimiento"); } } }
        private bool _hasValeAutogeneradoOrMedioPago;
        [DataMember] public bool HasValeAutogeneradoOrMedioPago { get { return _hasValeAutogeneradoOrMedioPago; } set { if (_hasValeAutogeneradoOrMedioPago != value) { ChangeTracker.RecordOriginalValue("HasValeAutogeneradoOrMedioPago", _hasValeAutogeneradoOrMedioPago); _hasValeAutogeneradoOrMedioPago = value; OnPropertyChanged("HasValeAutogeneradoOrMedioPago"); } } }
        private long _iDArqueoApertura;
        /// <summary>
        /// A key with no navigation in this class, so only the value is stored and tracked.
        /// </summary>
        [DataMember] public long IDArqueoApertura { get { return _iDArqueoApertura; } set { if (_iDArqueoApertura != value) { ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura); _iDArqueoApertura = value; OnPropertyChanged("IDArqueoApertura"); } } }
        private long _iDCajero;
        /// <summary>
        /// When a loaded Cajero has a different IDUsuario, Cajero is set to null before the field
        /// changes. FixupCajero then copies no key, since the reference is null, and only records
        /// the original. Skipped during deserialization, so keys and references stay as they were
        /// sent.
        /// </summary>
        [DataMember] public long IDCajero { get { return _iDCajero; } set { if (_iDCajero != value) { ChangeTracker.RecordOriginalValue("IDCajero", _iDCajero); if (!IsDeserializing && Cajero != null && Cajero.IDUsuario != value) Cajero = null; _iDCajero = value; OnPropertyChanged("IDCajero"); } } }
        private long? _iDCliente;
        /// <summary>
        /// Trace for a change from 5 to 7 with client 5 loaded: Cliente = null runs FixupCliente,
        /// which sets IDCliente to null through this same setter, recording 5 and storing null.
        /// Back here, the field then becomes 7. OnPropertyChanged is raised for both steps.
        /// </summary>
        [DataMember] public long? IDCliente { get { return _iDCliente; } set { if (_iDCliente != value) { ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente); if (!IsDeserializing && Cliente != null && Cliente.IDCliente != value) Cliente = null; _iDCliente = value; OnPropertyChanged("IDCliente"); } } }
        private long? _iDFacturaAnulacion;
        /// <summary>
        /// Compared against the referenced Factura's IDDocumento, so this key points at another
        /// invoice of this same type.
        /// </summary>
        [DataMember] public long? IDFacturaAnulacion { get { return _iDFacturaAnulacion; } set { if (_iDFacturaAnulacion != value) { ChangeTracker.RecordOriginalValue("IDFacturaAnulacion", _iDFacturaAnulacion); if (!IsDeserializing && FacturaAnulacion != null && FacturaAnulacion.IDDocumento != value) FacturaAnulacion = null; _iDFacturaAnulacion = value; OnPropertyChanged("IDFacturaAnulacion"); } } }
        private long? _iDFidelizacionCliente;
        [DataMember] public long? IDFidelizacionCliente { get { return _iDFidelizacionCliente; } set { if (_iDFidelizacionCliente != value) { ChangeTracker.RecordOriginalValue("IDFidelizacionCliente", _iDFidelizacionCliente); if (!IsDeserializing && FidelizacionCliente != null && FidelizacionCliente.IDFidelizacionCliente != value) FidelizacionCliente = null; _iDFidelizacionCliente = value; OnPropertyChanged("IDFidelizacionCliente"); } } }
        private long? _iDListaPrecio;
        [DataMember] public long? IDListaPrecio { get { return _iDListaPrecio; } set { if (_iDListaPrecio != value) { ChangeTracker.RecordOriginalValue("IDListaPrecio", _iDListaPrecio); if (!IsDeserializing && ListaPrecio != null && ListaPrecio.IDListaPrecio != value) ListaPrecio = null; _iDListaPrecio = value; OnPropertyChanged("IDListaPrecio"); } } }
        private long? _iDPedido;
        /// <summary>
        /// Compared against Pedido.IDDocumento. Dropping a mismatched Pedido also takes this
        /// invoice out of that Pedido's Facturas, through FixupPedido.
        /// </summary>
        [DataMember] public long? IDPedido { get { return _iDPedido; } set { if (_iDPedido != value) { ChangeTracker.RecordOriginalValue("IDPedido", _iDPedido); if (!IsDeserializing && Pedido != null && Pedido.IDDocumento != value) Pedido = null; _iDPedido = value; OnPropertyChanged("IDPedido"); } } }
        private long _iDSucursalFactura;
        /// <summary>
        /// Neither sucursal key has a navigation here. BranchID reads the inherited IDSucursal, not
        /// these.
        /// </summary>
        [DataMember] public long IDSucursalFactura { get { return _iDSucursalFactura; } set { if (_iDSucursalFactura != value) { ChangeTracker.RecordOriginalValue("IDSucursalFactura", _iDSucursalFactura); _iDSucursalFactura = value; OnPropertyChanged("IDSucursalFactura"); } } }
        private long _iDSucursalVenta;
        [DataMember] public long IDSucursalVenta { get { return _iDSucursalVenta; } set { if (_iDSucursalVenta != value) { ChangeTracker.RecordOriginalValue("IDSucursalVenta", _iDSucursalVenta); _iDSucursalVenta = value; OnPropertyChanged("IDSucursalVenta"); } } }
        private long? _iDTipoEmpleadoVendedor;
        [DataMember] public long? IDTipoEmpleadoVendedor { get { return _iDTipoEmpleadoVendedor; } set { if (_iDTipoEmpleadoVendedor != value) { ChangeTracker.RecordOriginalValue("IDTipoEmpleadoVendedor", _iDTipoEmpleadoVendedor); if (!IsDeserializing && TipoEmpleadoVendedor != null && TipoEmpleadoVendedor.IDTipoEmpleado != value) TipoEmpleadoVendedor = null; _iDTipoEmpleadoVendedor = value; OnPropertyChanged("IDTipoEmpleadoVendedor"); } } }
        private long _iDVendedor;
        /// <summary>
        /// Not nullable, like IDCajero: FixupVendedor copies the key only from a non-null Vendedor,
        /// so clearing the reference leaves the old number here. SellerID reports this value as
        /// text.
        /// </summary>
        [DataMember] public long IDVendedor { get { return _iDVendedor; } set { if (_iDVendedor != value) { ChangeTracker.RecordOriginalValue("IDVendedor", _iDVendedor); if (!IsDeserializing && Vendedor != null && Vendedor.IDUsuario != value) Vendedor = null; _iDVendedor = value; OnPropertyChanged("IDVendedor"); } } }
        private decimal? _importePendiente;
        [DataMember] public decimal? ImportePendiente { get { return _importePendiente; } set { if (_importePendiente != value) { ChangeTracker.RecordOriginalValue("ImportePendiente", _importePendiente); _importePendiente = value; OnPropertyChanged("ImportePendiente"); } } }
        private bool _ingresoManual;
        [DataMember] public bool IngresoManual { get { return _ingresoManual; } set { if (_ingresoManual != value) { ChangeTracker.RecordOriginalValue("IngresoManual", _ingresoManual); _ingresoManual = value; OnPropertyChanged("IngresoManual"); } } }
        private string _intervencionInterfaz;
        [DataMember] public string IntervencionInterfaz { get { return _intervencionInterfaz; } set { if (_intervencionInterfaz != value) { ChangeTracker.RecordOriginalValue("IntervencionInterfaz", _intervencionInterfaz); _intervencionInterfaz = value; OnPropertyChanged("IntervencionInterfaz"); } } }
        private string _mensaje;
        [DataMember] public string Mensaje { get { return _mensaje; } set { if (_mensaje != value) { ChangeTracker.RecordOriginalValue("Mensaje", _mensaje); _mensaje = value; OnPropertyChanged("Mensaje"); } } }
        private decimal _monto;
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private string _nroRegImpositivoSucursal;
        [DataMember] public string NroRegImpositivoSucursal { get { return _nroRegImpositivoSucursal; } set { if (_nroRegImpositivoSucursal != value) { ChangeTracker.RecordOriginalValue("NroRegImpositivoSucursal", _nroRegImpositivoSucursal); _nroRegImpositivoSucursal = value; OnPropertyChanged("NroRegImpositivoSucursal"); } } }
        private string _numRegImpositivo;
        [DataMember] public string NumRegImpositivo { get { return _numRegImpositivo; } set { if (_numRegImpositivo != value) { ChangeTracker.RecordOriginalValue("NumRegImpositivo", _numRegImpositivo); _numRegImpositivo = value; OnPropertyChanged("NumRegImpositivo"); } } }
        private long? _numeroFacturaAnulacion;
        /// <summary>
        /// Read by NroFacturaAnulacion only when no FacturaAnulacion object is loaded.
        /// </summary>
        [DataMember] public long? NumeroFacturaAnulacion { get { return _numeroFacturaAnulacion; } set { if (_numeroFacturaAnulacion != value) { ChangeTracker.RecordOriginalValue("NumeroFacturaAnulacion", _numeroFacturaAnulacion); _numeroFacturaAnulacion = value; OnPropertyChanged("NumeroFacturaAnulacion"); } } }
        private string _observaciones;
        [DataMember] public string Observaciones { get { return _observaciones; } set { if (_observaciones != value) { ChangeTracker.RecordOriginalValue("Observaciones", _observaciones); _observaciones = value; OnPropertyChanged("Observaciones"); } } }
        private int _pOSNumero;
        [DataMember] public int POSNumero { get { return _pOSNumero; } set { if (_pOSNumero != value) { ChangeTracker.RecordOriginalValue("POSNumero", _pOSNumero); _pOSNumero = value; OnPropertyChanged("POSNumero"); } } }
        private DateTime? _periodoFacturacion;
        [DataMember] public DateTime? PeriodoFacturacion { get { return _periodoFacturacion; } set { if (_periodoFacturacion != value) { ChangeTracker.RecordOriginalValue("PeriodoFacturacion", _periodoFacturacion); _periodoFacturacion = value; OnPropertyChanged("PeriodoFacturacion"); } } }
        private decimal _recargo;
        [DataMember] public decimal Recargo { get { return _recargo; } set { if (_recargo != value) { ChangeTracker.RecordOriginalValue("Recargo", _recargo); _recargo = value; OnPropertyChanged("Recargo"); } } }
        private decimal _redondeo;
        [DataMember] public decimal Redondeo { get { return _redondeo; } set { if (_redondeo != value) { ChangeTracker.RecordOriginalValue("Redondeo", _redondeo); _redondeo = value; OnPropertyChanged("Redondeo"); } } }
        private string _serieFacturaAnulacion;
        [DataMember] public string SerieFacturaAnulacion { get { return _serieFacturaAnulacion; } set { if (_serieFacturaAnulacion != value) { ChangeTracker.RecordOriginalValue("SerieFacturaAnulacion", _serieFacturaAnulacion); _serieFacturaAnulacion = value; OnPropertyChanged("SerieFacturaAnulacion"); } } }
        private string _sucursalNombre;
        [DataMember] public string SucursalNombre { get { return _sucursalNombre; } set { if (_sucursalNombre != value) { ChangeTracker.RecordOriginalValue("SucursalNombre", _sucursalNombre); _sucursalNombre = value; OnPropertyChanged("SucursalNombre"); } } }
        private bool _suspendida;
        [DataMember] public bool Suspendida { get { return _suspendida; } set { if (_suspendida != value) { ChangeTracker.RecordOriginalValue("Suspendida", _suspendida); _suspendida = value; OnPropertyChanged("Suspendida"); } } }
        private string _tarjetaFidelizacionNombre;
        [DataMember] public string TarjetaFidelizacionNombre { get { return _tarjetaFidelizacionNombre; } set { if (_tarjetaFidelizacionNombre != value) { ChangeTracker.RecordOriginalValue("TarjetaFidelizacionNombre", _tarjetaFidelizacionNombre); _tarjetaFidelizacionNombre = value; OnPropertyChanged("TarjetaFidelizacionNombre"); } } }
        private decimal _tarjetaFidelizacionPuntos;
        [DataMember] public decimal TarjetaFidelizacionPuntos { get { return _tarjetaFidelizacionPuntos; } set { if (_tarjetaFidelizacionPuntos != value) { ChangeTracker.RecordOriginalValue("TarjetaFidelizacionPuntos", _tarjetaFidelizacionPuntos); _tarjetaFidelizacionPuntos = value; OnPropertyChanged("TarjetaFidelizacionPuntos"); } } }
        private DateTime? _tarjetaFidelizacionVencimientoPuntos;
        [DataMember] public DateTime? TarjetaFidelizacionVencimientoPuntos { get { return _tarjetaFidelizacionVencimientoPuntos; } set { if (_tarjetaFidelizacionVencimientoPuntos != value) { ChangeTracker.RecordOriginalValue("TarjetaFidelizacionVencimientoPuntos", _tarjetaFidelizacionVencimientoPuntos); _tarjetaFidelizacionVencimientoPuntos = value; OnPropertyChanged("TarjetaFidelizacionVencimientoPuntos"); } } }
        /// <summary>
        /// Not a DataMember: it is summed from the loaded Lineas on each read, so it is never sent
        /// and gives 0 when no lines are loaded. Example: quantities 2 and 3 give 5.
        /// </summary>
        public double TotalArticulos { get { return Lineas.Sum(x => x.Cantidad); } }
        private decimal _totalDescuentos;
        [DataMember] public decimal TotalDescuentos { get { return _totalDescuentos; } set { if (_totalDescuentos != value) { ChangeTracker.RecordOriginalValue("TotalDescuentos", _totalDescuentos); _totalDescuentos = value; OnPropertyChanged("TotalDescuentos"); } } }
        private decimal _totalDescuentosSinIVA;
        [DataMember] public decimal TotalDescuentosSinIVA { get { return _totalDescuentosSinIVA; } set { if (_totalDescuentosSinIVA != value) { ChangeTracker.RecordOriginalValue("TotalDescuentosSinIVA", _totalDescuentosSinIVA); _totalDescuentosSinIVA = value; OnPropertyChanged("TotalDescuentosSinIVA"); } } }
        private decimal _totalFinalIVAIncl;
        /// <summary>
        /// Returned as Total for IInvoice, and the starting point of
        /// DescuentoTotalPorcentajeSinConsiderarVales.
        /// </summary>
        [DataMember] public decimal TotalFinalIVAIncl { get { return _totalFinalIVAIncl; } set { if (_totalFinalIVAIncl != value) { ChangeTracker.RecordOriginalValue("TotalFinalIVAIncl", _totalFinalIVAIncl); _totalFinalIVAIncl = value; OnPropertyChanged("TotalFinalIVAIncl"); } } }
        private decimal _totalFinalSinIVA;
        [DataMember] public decimal TotalFinalSinIVA { get { return _totalFinalSinIVA; } set { if (_totalFinalSinIVA != value) { ChangeTracker.RecordOriginalValue("TotalFinalSinIVA", _totalFinalSinIVA); _totalFinalSinIVA = value; OnPropertyChanged("TotalFinalSinIVA"); } } }
        private decimal _totalImpuestos;
        [DataMember] public decimal TotalImpuestos { get { return _totalImpuestos; } set { if (_totalImpuestos != value) { ChangeTracker.RecordOriginalValue("TotalImpuestos", _totalImpuestos); _totalImpuestos = value; OnPropertyChanged("TotalImpuestos"); } } }
        private decimal _totalNeto;
        [DataMember] public decimal TotalNeto { get { return _totalNeto; } set { if (_totalNeto != value) { ChangeTracker.RecordOriginalValue("TotalNeto", _totalNeto); _totalNeto = value; OnPropertyChanged("TotalNeto"); } } }
        private decimal _totalPagoVales;
        [DataMember] public decimal TotalPagoVales { get { return _totalPagoVales; } set { if (_totalPagoVales != value) { ChangeTracker.RecordOriginalValue("TotalPagoVales", _totalPagoVales); _totalPagoVales = value; OnPropertyChanged("TotalPagoVales"); } } }
        private decimal _valorCotizacion;
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private long _vendedorNumero;
        [DataMember] public long VendedorNumero { get { return _vendedorNumero; } set { if (_vendedorNumero != value) { ChangeTracker.RecordOriginalValue("VendedorNumero", _vendedorNumero); _vendedorNumero = value; OnPropertyChanged("VendedorNumero"); } } }
        private string _clienteDireccion;
        [DataMember] public string ClienteDireccion { get { return _clienteDireccion; } set { if (_clienteDireccion != value) { ChangeTracker.RecordOriginalValue("ClienteDireccion", _clienteDireccion); _clienteDireccion = value; OnPropertyChanged("ClienteDireccion"); } } }
        private long? _iDUsuarioDtoAuditado;
        [DataMember] public long? IDUsuarioDtoAuditado { get { return _iDUsuarioDtoAuditado; } set { if (_iDUsuarioDtoAuditado != value) { ChangeTracker.RecordOriginalValue("IDUsuarioDtoAuditado", _iDUsuarioDtoAuditado); if (!IsDeserializing && UsuarioDtoAuditado != null && UsuarioDtoAuditado.IDUsuario != value) UsuarioDtoAuditado = null; _iDUsuarioDtoAuditado = value; OnPropertyChanged("IDUsuarioDtoAuditado"); } } }
        /// <summary>
        /// Read from the inherited Formularios: the first one's value, or null when there are none.
        /// </summary>
        public string SerieYNroPreimpreso { get { return Formularios.Select(x => x.SerieYNroPreimpreso).FirstOrDefault(); } }
        private decimal _totalFinalIVAIncConSigno;
        /// <summary>
        /// Stored on its own; nothing in this class sets it from TotalFinalIVAIncl.
        /// </summary>
        [DataMember] public decimal TotalFinalIVAIncConSigno { get { return _totalFinalIVAIncConSigno; } set { if (_totalFinalIVAIncConSigno != value) { ChangeTracker.RecordOriginalValue("TotalFinalIVAIncConSigno", _totalFinalIVAIncConSigno); _totalFinalIVAIncConSigno = value; OnPropertyChanged("TotalFinalIVAIncConSigno"); } } }
        private int _tTipoFactura;
        /// <summary>
        /// Raw storage behind TipoFactura. Changes are recorded and notified under this name, and
        /// TipoFactura writes through this setter.
        /// </summary>
        [DataMember] public int tTipoFactura { get { return _tTipoFactura; } set { if (_tTipoFactura != value) { ChangeTracker.RecordOriginalValue("tTipoFactura", _tTipoFactura); _tTipoFactura = value; OnPropertyChanged("tTipoFactura"); } } }
        private string _direccion;
        [DataMember] public string Direccion { get { return _direccion; } set { if (_direccion != value) { ChangeTracker.RecordOriginalValue("Direccion", _direccion); _direccion = value; OnPropertyChanged("Direccion"); } } }
        private int? _cantArticulos;
        /// <summary>
        /// A stored count, kept apart from TotalArticulos, which is summed from the lines and never
        /// stored.
        /// </summary>
        [DataMember] public int? CantArticulos { get { return _cantArticulos; } set { if (_cantArticulos != value) { ChangeTracker.RecordOriginalValue("CantArticulos", _cantArticulos); _cantArticulos = value; OnPropertyChanged("CantArticulos"); } } }
        private bool _serie;
        [DataMember] public bool Serie { get { return _serie; } set { if (_serie != value) { ChangeTracker.RecordOriginalValue("Serie", _serie); _serie = value; OnPropertyChanged("Serie"); } } }
        private long? _iDClienteMayorista;
        /// <summary>
        /// Compared with ClienteMayorista.IDCliente. FixupClienteMayorista nulls this key when that
        /// reference is cleared.
        /// </summary>
        [DataMember] public long? IDClienteMayorista { get { return _iDClienteMayorista; } set { if (_iDClienteMayorista != value) { ChangeTracker.RecordOriginalValue("IDClienteMayorista", _iDClienteMayorista); if (!IsDeserializing && ClienteMayorista != null && ClienteMayorista.IDCliente != value) ClienteMayorista = null; _iDClienteMayorista = value; OnPropertyChanged("IDClienteMayorista"); } } }
        private long? _iDClienteRetail;
        [DataMember] public long? IDClienteRetail { get { return _iDClienteRetail; } set { if (_iDClienteRetail != value) { ChangeTracker.RecordOriginalValue("IDClienteRetail", _iDClienteRetail); if (!IsDeserializing && ClienteRetail != null && ClienteRetail.IDCliente != value) ClienteRetail = null; _iDClienteRetail = value; OnPropertyChanged("IDClienteRetail"); } } }
        private long? _iDEnvioVenta;
        [DataMember] public long? IDEnvioVenta { get { return _iDEnvioVenta; } set { if (_iDEnvioVenta != value) { ChangeTracker.RecordOriginalValue("IDEnvioVenta", _iDEnvioVenta); if (!IsDeserializing && EnvioVenta != null && EnvioVenta.IDEnvio != value) EnvioVenta = null; _iDEnvioVenta = value; OnPropertyChanged("IDEnvioVenta"); } } }
        private long? _iDRecalculoComision;
        [DataMember] public long? IDRecalculoComision { get { return _iDRecalculoComision; } set { if (_iDRecalculoComision != value) { ChangeTracker.RecordOriginalValue("IDRecalculoComision", _iDRecalculoComision); if (!IsDeserializing && RecalculoComision != null && RecalculoComision.IDRecalculoComision != value) RecalculoComision = null; _iDRecalculoComision = value; OnPropertyChanged("IDRecalculoComision"); } } }
        private long? _iDValeAutoGenerado;
        /// <summary>
        /// Compared with the vale's IDDocumento. Clone copies the number, but the clone points at
        /// the original vale only when it is cloned with navigations.
        /// </summary>
        [DataMember] public long? IDValeAutoGenerado { get { return _iDValeAutoGenerado; } set { if (_iDValeAutoGenerado != value) { ChangeTracker.RecordOriginalValue("IDValeAutoGenerado", _iDValeAutoGenerado); if (!IsDeserializing && ValeAutoGenerado != null && ValeAutoGenerado.IDDocumento != value) ValeAutoGenerado = null; _iDValeAutoGenerado = value; OnPropertyChanged("IDValeAutoGenerado"); } } }
        private long? _iDValeVendido;
        /// <summary>
        /// Clone copies this key and then gives the clone a vale copy with the same IDDocumento, so
        /// the key and the reference still agree.
        /// </summary>
        [DataMember] public long? IDValeVendido { get { return _iDValeVendido; } set { if (_iDValeVendido != value) { ChangeTracker.RecordOriginalValue("IDValeVendido", _iDValeVendido); if (!IsDeserializing && ValeVendido != null && ValeVendido.IDDocumento != value) ValeVendido = null; _iDValeVendido = value; OnPropertyChanged("IDValeVendido"); } } }
        private long? _iDCanalVenta;
        [DataMember] public long? IDCanalVenta { get { return _iDCanalVenta; } set { if (_iDCanalVenta != value) { ChangeTracker.RecordOriginalValue("IDCanalVenta", _iDCanalVenta); if (!IsDeserializing && CanalVenta != null && CanalVenta.IDCanalVenta != value) CanalVenta = null; _iDCanalVenta = value; OnPropertyChanged("IDCanalVenta"); } } }
        private TrackableCollection<AsuntoCliente> _asuntosCliente;
        [DataMember] public TrackableCollection<AsuntoCliente> AsuntosCliente
        {
            // Each collection getter creates its collection on first read and attaches its fixup,
            // so the fixup sees every item added through the getter.
            get { if (_asuntosCliente == null) { _asuntosCliente = new TrackableCollection<AsuntoCliente>(); _asuntosCliente.CollectionChanged += FixupAsuntosCliente; } return _asuntosCliente; }
            // Each collection setter refuses a swap while tracking is on, unless
            // ManualPropertySet. It moves the fixup from the old instance to the new one and
            // raises a navigation notice. Items already in the new collection get no fixup.
            set { if (!ReferenceEquals(_asuntosCliente, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_asuntosCliente != null) _asuntosCliente.CollectionChanged -= FixupAsuntosCliente; _asuntosCliente = value; if (_asuntosCliente != null) _asuntosCliente.CollectionChanged += FixupAsuntosCliente; OnNavigationPropertyChanged("AsuntosCliente"); } }
        }
        private Usuario _cajero;
        /// <summary>
        /// Each reference setter compares by identity and stores the new object. Unless
        /// ManualPropertySet, it then runs its fixup with the previous object and raises a
        /// navigation notice that leaves the state alone.
        /// </summary>
        [DataMember] public Usuario Cajero { get { return _cajero; } set { if (!ReferenceEquals(_cajero, value)) { var previousValue = _cajero; _cajero = value; if (!ChangeTracker.ManualPropertySet) { FixupCajero(previousValue); OnNavigationPropertyChanged("Cajero"); } } } }
        private Cliente _cliente;
        [DataMember] public Cliente Cliente { get { return _cliente; } set { if (!ReferenceEquals(_cliente, value)) { var previousValue = _cliente; _cliente = value; if (!ChangeTracker.ManualPropertySet) { FixupCliente(previousValue); OnNavigationPropertyChanged("Cliente"); } } } }
        private ClienteMayorista _clienteMayorista;
        [DataMember] public ClienteMayorista ClienteMayorista { get { return _clienteMayorista; } set { if (!ReferenceEquals(_clienteMayorista, value)) { var previousValue = _clienteMayorista; _clienteMayorista = value; if (!ChangeTracker.ManualPropertySet) { FixupClienteMayorista(previousValue); OnNavigationPropertyChanged("ClienteMayorista"); } } } }
        private ClienteRetail _clienteRetail;
        [DataMember] public ClienteRetail ClienteRetail { get { return _clienteRetail; } set { if (!ReferenceEquals(_clienteRetail, value)) { var previousValue = _clienteRetail; _clienteRetail = value; if (!ChangeTracker.ManualPropertySet) { FixupClienteRetail(previousValue); OnNavigationPropertyChanged("ClienteRetail"); } } } }
        private EnvioVenta _envioVenta;
        [DataMember] public EnvioVenta EnvioVenta { get { return _envioVenta; } set { if (!ReferenceEquals(_envioVenta, value)) { var previousValue = _envioVenta; _envioVenta = value; if (!ChangeTracker.ManualPropertySet) { FixupEnvioVenta(previousValue); OnNavigationPropertyChanged("EnvioVenta"); } } } }
        private Factura _facturaAnulacion;
        /// <summary>
        /// An invoice can reference another invoice here; the fixup keeps only the key in step and
        /// has no inverse collection.
        /// </summary>
        [DataMember] public Factura FacturaAnulacion { get { return _facturaAnulacion; } set { if (!ReferenceEquals(_facturaAnulacion, value)) { var previousValue = _facturaAnulacion; _facturaAnulacion = value; if (!ChangeTracker.ManualPropertySet) { FixupFacturaAnulacion(previousValue); OnNavigationPropertyChanged("FacturaAnulacion"); } } } }
        private FidelizacionCliente _fidelizacionCliente;
        [DataMember] public FidelizacionCliente FidelizacionCliente { get { return _fidelizacionCliente; } set { if (!ReferenceEquals(_fidelizacionCliente, value)) { var previousValue = _fidelizacionCliente; _fidelizacionCliente = value; if (!ChangeTracker.ManualPropertySet) { FixupFidelizacionCliente(previousValue); OnNavigationPropertyChanged("FidelizacionCliente"); } } } }
        private TrackableCollection<FacturaLinea> _lineas;
        [DataMember] public TrackableCollection<FacturaLinea> Lineas
        {
            // The source for TotalArticulos, CantLineas, Articles and LineasReales; adding a line
            // here sets its Factura.
            get { if (_lineas == null) { _lineas = new TrackableCollection<FacturaLinea>(); _lineas.CollectionChanged += FixupLineas; } return _lineas; }
            set { if (!ReferenceEquals(_lineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_lineas != null) _lineas.CollectionChanged -= FixupLineas; _lineas = value; if (_lineas != null) _lineas.CollectionChanged += FixupLineas; OnNavigationPropertyChanged("Lineas"); } }
        }
        private ListaPrecio _listaPrecio;
        [DataMember] public ListaPrecio ListaPrecio { get { return _listaPrecio; } set { if (!ReferenceEquals(_listaPrecio, value)) { var previousValue = _listaPrecio; _listaPrecio = value; if (!ChangeTracker.ManualPropertySet) { FixupListaPrecio(previousValue); OnNavigationPropertyChanged("ListaPrecio"); } } } }
        private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION1;
        /// <summary>
        /// Two collections hold MovimientoFidelizacion: this one sets each item's Factura to this
        /// invoice, while MovimientosFidelizacion below does not.
        /// </summary>
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION1
        {
            get { if (_mOVIMIENTO_FIDELIZACION1 == null) { _mOVIMIENTO_FIDELIZACION1 = new TrackableCollection<MovimientoFidelizacion>(); _mOVIMIENTO_FIDELIZACION1.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION1; } return _mOVIMIENTO_FIDELIZACION1; }
            set { if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION1, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mOVIMIENTO_FIDELIZACION1 != null) _mOVIMIENTO_FIDELIZACION1.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION1; _mOVIMIENTO_FIDELIZACION1 = value; if (_mOVIMIENTO_FIDELIZACION1 != null) _mOVIMIENTO_FIDELIZACION1.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION1; OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION1"); } }
        }
        private TrackableCollection<FacturaMedioPago> _mediosPago;
        [DataMember] public TrackableCollection<FacturaMedioPago> MediosPago
        {
            // Payments. Their fixup only tracks and records them, and sets no reference on the
            // payment.
            get { if (_mediosPago == null) { _mediosPago = new TrackableCollection<FacturaMedioPago>(); _mediosPago.CollectionChanged += FixupMediosPago; } return _mediosPago; }
            set { if (!ReferenceEquals(_mediosPago, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mediosPago != null) _mediosPago.CollectionChanged -= FixupMediosPago; _mediosPago = value; if (_mediosPago != null) _mediosPago.CollectionChanged += FixupMediosPago; OnNavigationPropertyChanged("MediosPago"); } }
        }
        private TrackableCollection<MovimientoFidelizacion> _movimientosFidelizacion;
        [DataMember] public TrackableCollection<MovimientoFidelizacion> MovimientosFidelizacion
        {
            get { if (_movimientosFidelizacion == null) { _movimientosFidelizacion = new TrackableCollection<MovimientoFidelizacion>(); _movimientosFidelizacion.CollectionChanged += FixupMovimientosFidelizacion; } return _movimientosFidelizacion; }
            set { if (!ReferenceEquals(_movimientosFidelizacion, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_movimientosFidelizacion != null) _movimientosFidelizacion.CollectionChanged -= FixupMovimientosFidelizacion; _movimientosFidelizacion = value; if (_movimientosFidelizacion != null) _movimientosFidelizacion.CollectionChanged += FixupMovimientosFidelizacion; OnNavigationPropertyChanged("MovimientosFidelizacion"); } }
        }
        private Pedido _pedido;
        [DataMember] public Pedido Pedido { get { return _pedido; } set { if (!ReferenceEquals(_pedido, value)) { var previousValue = _pedido; _pedido = value; if (!ChangeTracker.ManualPropertySet) { FixupPedido(previousValue); OnNavigationPropertyChanged("Pedido"); } } } }
        private TrackableCollection<PromocionAplicada> _promocionesAplicadas;
        [DataMember] public TrackableCollection<PromocionAplicada> PromocionesAplicadas
        {
            get { if (_promocionesAplicadas == null) { _promocionesAplicadas = new TrackableCollection<PromocionAplicada>(); _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas; } return _promocionesAplicadas; }
            set { if (!ReferenceEquals(_promocionesAplicadas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_promocionesAplicadas != null) _promocionesAplicadas.CollectionChanged -= FixupPromocionesAplicadas; _promocionesAplicadas = value; if (_promocionesAplicadas != null) _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas; OnNavigationPropertyChanged("PromocionesAplicadas"); } }
        }
        private RecalculoComision _recalculoComision;
        [DataMember] public RecalculoComision RecalculoComision { get { return _recalculoComision; } set { if (!ReferenceEquals(_recalculoComision, value)) { var previousValue = _recalculoComision; _recalculoComision = value; if (!ChangeTracker.ManualPropertySet) { FixupRecalculoComision(previousValue); OnNavigationPropertyChanged("RecalculoComision"); } } } }
        private TrackableCollection<ReciboMedioPago> _recibosMedioPagoDevIVA;
        /// <summary>
        /// Items here point back through DocDevolucionIVAPromo, not through a property named
        /// Factura.
        /// </summary>
        [DataMember] public TrackableCollection<ReciboMedioPago> RecibosMedioPagoDevIVA
        {
            get { if (_recibosMedioPagoDevIVA == null) { _recibosMedioPagoDevIVA = new TrackableCollection<ReciboMedioPago>(); _recibosMedioPagoDevIVA.CollectionChanged += FixupRecibosMedioPagoDevIVA; } return _recibosMedioPagoDevIVA; }
            set { if (!ReferenceEquals(_recibosMedioPagoDevIVA, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_recibosMedioPagoDevIVA != null) _recibosMedioPagoDevIVA.CollectionChanged -= FixupRecibosMedioPagoDevIVA; _recibosMedioPagoDevIVA = value; if (_recibosMedioPagoDevIVA != null) _recibosMedioPagoDevIVA.CollectionChanged += FixupRecibosMedioPagoDevIVA; OnNavigationPropertyChanged("RecibosMedioPagoDevIVA"); } }
        }
        private TrackableCollection<Remito> _remitos;
        [DataMember] public TrackableCollection<Remito> Remitos
        {
            // Tracked only: adding a Remito records it but sets nothing on it.
            get { if (_remitos == null) { _remitos = new TrackableCollection<Remito>(); _remitos.CollectionChanged += FixupRemitos; } return _remitos; }
            set { if (!ReferenceEquals(_remitos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_remitos != null) _remitos.CollectionChanged -= FixupRemitos; _remitos = value; if (_remitos != null) _remitos.CollectionChanged += FixupRemitos; OnNavigationPropertyChanged("Remitos"); } }
        }
        private TrackableCollection<FacturaTerminoPago> _terminosPago;
        [DataMember] public TrackableCollection<FacturaTerminoPago> TerminosPago
        {
            get { if (_terminosPago == null) { _terminosPago = new TrackableCollection<FacturaTerminoPago>(); _terminosPago.CollectionChanged += FixupTerminosPago; } return _terminosPago; }
            set { if (!ReferenceEquals(_terminosPago, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_terminosPago != null) _terminosPago.CollectionChanged -= FixupTerminosPago; _terminosPago = value; if (_terminosPago != null) _terminosPago.CollectionChanged += FixupTerminosPago; OnNavigationPropertyChanged("TerminosPago"); } }
        }
        private TipoEmpleado _tipoEmpleadoVendedor;
        [DataMember] public TipoEmpleado TipoEmpleadoVendedor { get { return _tipoEmpleadoVendedor; } set { if (!ReferenceEquals(_tipoEmpleadoVendedor, value)) { var previousValue = _tipoEmpleadoVendedor; _tipoEmpleadoVendedor = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoEmpleadoVendedor(previousValue); OnNavigationPropertyChanged("TipoEmpleadoVendedor"); } } } }
        private Vale _valeAutoGenerado;
        /// <summary>
        /// Two Vale references with separate inverse collections, FacturasAutoGenerado and
        /// FacturasVendido, so each role is listed apart on the vale.
        /// </summary>
        [DataMember] public Vale ValeAutoGenerado { get { return _valeAutoGenerado; } set { if (!ReferenceEquals(_valeAutoGenerado, value)) { var previousValue = _valeAutoGenerado; _valeAutoGenerado = value; if (!ChangeTracker.ManualPropertySet) { FixupValeAutoGenerado(previousValue); OnNavigationPropertyChanged("ValeAutoGenerado"); } } } }
        private Vale _valeVendido;
        [DataMember] public Vale ValeVendido { get { return _valeVendido; } set { if (!ReferenceEquals(_valeVendido, value)) { var previousValue = _valeVendido; _valeVendido = value; if (!ChangeTracker.ManualPropertySet) { FixupValeVendido(previousValue); OnNavigationPropertyChanged("ValeVendido"); } } } }
        private TrackableCollection<FacturaVencimiento> _vencimientos;
        [DataMember] public TrackableCollection<FacturaVencimiento> Vencimientos
        {
            get { if (_vencimientos == null) { _vencimientos = new TrackableCollection<FacturaVencimiento>(); _vencimientos.CollectionChanged += FixupVencimientos; } return _vencimientos; }
            set { if (!ReferenceEquals(_vencimientos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_vencimientos != null) _vencimientos.CollectionChanged -= FixupVencimientos; _vencimientos = value; if (_vencimientos != null) _vencimientos.CollectionChanged += FixupVencimientos; OnNavigationPropertyChanged("Vencimientos"); } }
        }
        private Usuario _vendedor;
        [DataMember] public Usuario Vendedor { get { return _vendedor; } set { if (!ReferenceEquals(_vendedor, value)) { var previousValue = _vendedor; _vendedor = value; if (!ChangeTracker.ManualPropertySet) { FixupVendedor(previousValue); OnNavigationPropertyChanged("Vendedor"); } } } }
        private CanalVenta _canalVenta;
        /// <summary>
        /// No inverse collection; clearing the reference nulls IDCanalVenta.
        /// </summary>
        [DataMember] public CanalVenta CanalVenta { get { return _canalVenta; } set { if (!ReferenceEquals(_canalVenta, value)) { var previousValue = _canalVenta; _canalVenta = value; if (!ChangeTracker.ManualPropertySet) { FixupCanalVenta(previousValue); OnNavigationPropertyChanged("CanalVenta"); } } } }
        private Usuario _usuarioDtoAuditado;
        [DataMember] public Usuario UsuarioDtoAuditado { get { return _usuarioDtoAuditado; } set { if (!ReferenceEquals(_usuarioDtoAuditado, value)) { var previousValue = _usuarioDtoAuditado; _usuarioDtoAuditado = value; if (!ChangeTracker.ManualPropertySet) { FixupUsuarioDtoAuditado(previousValue); OnNavigationPropertyChanged("UsuarioDtoAuditado"); } } } }
        /// <summary>
        /// Null until first read; assigning null makes the next read create a fresh empty list. Not
        /// a DataMember, so it is not serialized with the invoice.
        /// </summary>
        private List<Autorizacion> _autorizacionesPendientes;
        // Authorizations asked for while the invoice was made; not stored with it, saved after the invoice gets its ID.
        public List<Autorizacion> AutorizacionesPendientes { get { return _autorizacionesPendientes ?? (_autorizacionesPendientes = new List<Autorizacion>()); } set { _autorizacionesPendientes = value; } }
        /// <summary>
        /// An ObjectStateChanging handler for another tracker: a move to Deleted there marks this
        /// invoice deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }
        /// <summary>
        /// A plain cast both ways over tTipoFactura; setting it records the change under the name
        /// tTipoFactura.
        /// </summary>
        public TipoFactura TipoFactura { get { return (TipoFactura)tTipoFactura; } set { tTipoFactura = (int)value; } }
        
        #region Calculated
        // Discount percentages combine multiplicatively: 10% then 20% is 28%, not 30%.
        public static decimal MultipicarDescuentos(params decimal[] porcentajes)
        {
            // Starts from a full factor of 1, so no percentages give 0.
            decimal factor = 1;
            // Each percentage scales what the earlier ones left. A negative one such as -10 raises
            // the factor to 1.1 and acts as a surcharge; 100 brings the factor to 0.
            foreach (decimal p in porcentajes) factor *= 1 - p / 100;
            // Turns the remaining factor back into a percentage: 0.72 left gives 28.
            return (1 - factor) * 100;
        }
        /// <summary>
        /// Example: Descuento 10 and DescuentoPromoReglas 20 give 28. Both are stored as double and
        /// converted to decimal first.
        /// </summary>
        public decimal DescuentoUsuarioYPromoReglas { get { return MultipicarDescuentos((decimal)Descuento, (decimal)DescuentoPromoReglas); } }
        /// <summary>
        /// Counts only Lineas, not the vales that LineasReales adds.
        /// </summary>
        public override int CantLineas { get { return Lineas.Count; } }
        /// <summary>
        /// Appends with one space, so "a" then "b" gives "a b"; a null or empty current value is
        /// replaced by texto.
        /// </summary>
        public void AddObservaciones(string texto) { Observaciones = string.IsNullOrEmpty(Observaciones) ? texto : Observaciones + " " + texto; }
        /// <summary>
        /// A new list on each call; removing from it leaves MediosPago unchanged.
        /// </summary>
        public List<FacturaMedioPago> GetMediosPagoTarjeta() { return MediosPago.Where(x => x.TipoMPago == TipoMPago.TarjetaCredito).ToList(); }
        // The voucher payment typed in by hand, not found through a lookup; null when there is none.
        public FacturaMedioPago GetMedioPagoValeManual() { return MediosPago.FirstOrDefault(x => x.TipoMPago == TipoMPago.Vale && x.Vale != null && !x.IsValeViaConsulta); }
        public void RemoveAllPromociones(TipoPromocionComision tipoPromocionComision)
        {
            // ToList takes the matches first, so PromocionesAplicadas is not changed while it is
            // being enumerated. Each Remove runs FixupPromocionesAplicadas, which clears the
            // promotion's Factura and, while tracking, records the removal.
            foreach (var item in PromocionesAplicadas.Where(x => x.GetTipoPromocionComision() == tipoPromocionComision).ToList()) PromocionesAplicadas.Remove(item);
        }
        /// <summary>
        /// A deferred filter: each enumeration reads MediosPago as it is at that moment.
        /// </summary>
        public IEnumerable<FacturaMedioPago> MediosPagoSinVale { get { return MediosPago.Where(x => x.TipoMPago != TipoMPago.Vale); } }
        /// <summary>
        /// False when TipoDocumento is not loaded.
        /// </summary>
        public bool TipoDocumentoEsManual { get { return TipoDocumento != null && TipoDocumento.Manual; } }
        #endregion
        
        #region IFactura
        /// <summary>
        /// The same value as ID.
        /// </summary>
        public long Referencia { get { return ID; } }
        /// <summary>
        /// These four members fall back to null, false or the enum default when TipoDocumento is
        /// not loaded.
        /// </summary>
        public string TipoDocumentoNombre { get { return TipoDocumento != null ? TipoDocumento.Nombre : null; } }
        public bool TipoDocumentoEsDevolucion { get { return TipoDocumento != null && TipoDocumento.EsDevolucion; } }
        public ModoTipoDocumento TipoDocumentoModo { get { return TipoDocumento != null ? TipoDocumento.Modo : default(ModoTipoDocumento); } }
        public CondicionIVA TipoDocumentoCondicionIVA { get { return TipoDocumento != null ? TipoDocumento.CondicionIVA : default(CondicionIVA); } }
        /// <summary>
        /// A non-empty EmpresaCliente wins; otherwise the loaded Cliente's ToString, or null.
        /// </summary>
        public string ClienteString { get { return !string.IsNullOrEmpty(EmpresaCliente) ? EmpresaCliente : (Cliente != null ? Cliente.ToString() : null); } }
        /// <summary>
        /// Null unless both ClienteRetail and its TipoDocIdentidad are loaded.
        /// </summary>
        public string ClienteTipoDocIdentidad { get { return ClienteRetail != null && ClienteRetail.TipoDocIdentidad != null ? ClienteRetail.TipoDocIdentidad.Nombre : null; } }
        /// <summary>
        /// Example: with no FacturaAnulacion loaded, SerieFacturaAnulacion A and
        /// NumeroFacturaAnulacion 123 give A123; a number of 0 gives null.
        /// </summary>
        public string NroFacturaAnulacion { get { return FacturaAnulacion != null ? FacturaAnulacion.SerieYNroInterno : (NumeroFacturaAnulacion != 0 ? SerieFacturaAnulacion + NumeroFacturaAnulacion : null); } }
        public string MonedaSimbolo { get { return Moneda != null ? Moneda.Simbolo : null; } }
        public string VendedorNombreUsuario { get { return Vendedor != null ? Vendedor.NombreUsuario : null; } }
        /// <summary>
        /// 0 when no ImpuestoIVA is loaded; otherwise its Tasa as a double.
        /// </summary>
        public double ImpuestoEmpresaTasa { get { return ImpuestoIVA != null ? (double)ImpuestoIVA.Tasa : 0; } }
        public double DescuentoTotalPorcentajeSinConsiderarVales
        {
            get
            {
                // The points and card-promotion discounts are added back and the surcharge is
                // taken out, which gives the amount those two discounts are taken as shares of.
                decimal baseTotal = TotalFinalIVAIncl + (DescuentoTotalPuntosIVAInc ?? 0) - Recargo + DescuentoTotalPromoFinancierasIVAInc;
                // Example: TotalFinalIVAIncl 900, points 50, Recargo 0 and card promotions 50 give
                // a base of 1000, so each discount is 5%. A base of zero or less gives 0 instead
                // of dividing by it. Rounded to 8 decimals.
                decimal dtoTarjetas = baseTotal > 0 ? Math.Round(DescuentoTotalPromoFinancierasIVAInc / baseTotal * 100, 8) : 0;
                decimal dtoPuntos = baseTotal > 0 ? Math.Round((DescuentoTotalPuntosIVAInc ?? 0) / baseTotal * 100, 8) : 0;
                // Combines the user-and-rules percentage with the two shares. Continuing the
                // example with 10%: 1 - 0.9 × 0.95 × 0.95 leaves 18.775%.
                return (double)MultipicarDescuentos(DescuentoUsuarioYPromoReglas, dtoTarjetas, dtoPuntos);
            }
        }
        // The lines printed: the articles, then the vouchers sold or generated.
        public List<IFacturaLinea> LineasReales
        {
            get
            {
                // A new list on each call, with the lines first; adding to it leaves Lineas
                // unchanged. Each Vale goes in as an IFacturaLinea.
                var lineas = Lineas.Cast<IFacturaLinea>().ToList();
                if (ValeVendido != null) lineas.Add(ValeVendido);
                if (ValeAutoGenerado != null) lineas.Add(ValeAutoGenerado);
                return lineas;
            }
        }
        /// <summary>
        /// Payments other than vales, as a new list.
        /// </summary>
        public List<IFacturaMedioPago> IFacturaMediosPagoSinVales { get { return MediosPagoSinVale.Cast<IFacturaMedioPago>().ToList(); } }
        /// <summary>
        /// Adds the interest of non-vale payments that have one; if none have it, the result is 0.
        /// </summary>
        public decimal GetTotalInteresesPlanesPago() { return MediosPagoSinVale.Where(x => x.TarjetaCreditoMontoInteres.HasValue).Sum(x => x.TarjetaCreditoMontoInteres.Value); }
        #endregion
        
        #region IInvoice
        /// <summary>
        /// IInvoice maps onto existing members: the internal series and number, the inherited
        /// IDSucursal and FechaDocumento, IDVendedor as text, and TotalFinalIVAIncl.
        /// </summary>
        public string InvoiceNumber { get { return SerieYNroInterno; } }
        public string BranchID { get { return IDSucursal.ToString(); } }
        public string SellerID { get { return IDVendedor.ToString(); } }
        public string Client { get { return ClienteString; } }
        /// <summary>
        /// A new list of the lines seen as IInvoiceArticle, built on each call.
        /// </summary>
        public List<IInvoiceArticle> Articles { get { return Lineas.Cast<IInvoiceArticle>().ToList(); } }
        public DateTime Date { get { return FechaDocumento; } }
        public decimal Total { get { return TotalFinalIVAIncl; } }
        #endregion

        private TrackableCollection<Factura> _facturasContraDocumento;
        [DataMember] public TrackableCollection<Factura> FacturasContraDocumento
        {
            // Holds invoices; its fixup tracks and records them but sets nothing on them.
            get { if (_facturasContraDocumento == null) { _facturasContraDocumento = new TrackableCollection<Factura>(); _facturasContraDocumento.CollectionChanged += FixupFacturasContraDocumento; } return _facturasContraDocumento; }
            set { if (!ReferenceEquals(_facturasContraDocumento, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_facturasContraDocumento != null) _facturasContraDocumento.CollectionChanged -= FixupFacturasContraDocumento; _facturasContraDocumento = value; if (_facturasContraDocumento != null) _facturasContraDocumento.CollectionChanged += FixupFacturasContraDocumento; OnNavigationPropertyChanged("FacturasContraDocumento"); } }
        }
        private TrackableCollection<FacturaMedioPagoDevuelveIVA> _mediosPagoDevuelveIVA;
        [DataMember] public TrackableCollection<FacturaMedioPagoDevuelveIVA> MediosPagoDevuelveIVA
        {
            // Items added here get their Factura set by FixupMediosPagoDevuelveIVA.
            get { if (_mediosPagoDevuelveIVA == null) { _mediosPagoDevuelveIVA = new TrackableCollection<FacturaMedioPagoDevuelveIVA>(); _mediosPagoDevuelveIVA.CollectionChanged += FixupMediosPagoDevuelveIVA; } return _mediosPagoDevuelveIVA; }
            set { if (!ReferenceEquals(_mediosPagoDevuelveIVA, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mediosPagoDevuelveIVA != null) _mediosPagoDevuelveIVA.CollectionChanged -= FixupMediosPagoDevuelveIVA; _mediosPagoDevuelveIVA = value; if (_mediosPagoDevuelveIVA != null) _mediosPagoDevuelveIVA.CollectionChanged += FixupMediosPagoDevuelveIVA; OnNavigationPropertyChanged("MediosPagoDevuelveIVA"); } }
        }
        private ComandaVista _comandaVista;
        /// <summary>
        /// No key for ComandaVista in this class; its fixup only records the original and starts
        /// tracking.
        /// </summary>
        [DataMember] public ComandaVista ComandaVista { get { return _comandaVista; } set { if (!ReferenceEquals(_comandaVista, value)) { var previousValue = _comandaVista; _comandaVista = value; if (!ChangeTracker.ManualPropertySet) { FixupComandaVista(previousValue); OnNavigationPropertyChanged("ComandaVista"); } } } }
        #region ChangeTracking
        /// <summary>
        /// Runs the base class's clearing first. Then each reference is cleared through its setter
        /// and each collection through Clear, so their fixups and collection events run as in any
        /// other edit.
        /// </summary>
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties(); AsuntosCliente.Clear(); Cajero = null; Cliente = null; ClienteMayorista = null; ClienteRetail = null; EnvioVenta = null; FacturaAnulacion = null; FidelizacionCliente = null; Lineas.Clear(); ListaPrecio = null; MOVIMIENTO_FIDELIZACION1.Clear(); MediosPago.Clear(); MovimientosFidelizacion.Clear(); Pedido = null; PromocionesAplicadas.Clear(); RecalculoComision = null; RecibosMedioPagoDevIVA.Clear(); Remitos.Clear(); TerminosPago.Clear(); TipoEmpleadoVendedor = null; ValeAutoGenerado = null; ValeVendido = null; Vencimientos.Clear(); Vendedor = null; CanalVenta = null; UsuarioDtoAuditado = null; FacturasContraDocumento.Clear(); MediosPagoDevuelveIVA.Clear(); ComandaVista = null; }
        private void FixupAsuntosCliente(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // New items get Factura = this; while tracking is on, they start tracking and are
            // recorded under AsuntosCliente.
            if (e.NewItems != null) foreach (AsuntoCliente item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("AsuntosCliente", item); } }
            // Factura is cleared only when it still names this invoice.
            if (e.OldItems != null) foreach (AsuntoCliente item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosCliente", item); }
        }
        private void FixupCajero(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // IDCajero is not nullable, so a null Cajero leaves the key as it was.
            if (Cajero != null) { IDCajero = Cajero.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The same original-value rule holds in every reference fixup: going back to the
                // recorded original removes the entry; otherwise the previous object is recorded.
                // Example: Cajero U1 to U2 records U1, and going back to U1 removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Cajero") && ReferenceEquals(ChangeTracker.OriginalValues["Cajero"], Cajero)) ChangeTracker.OriginalValues.Remove("Cajero");
                else ChangeTracker.RecordOriginalValue("Cajero", previousValue);
                if (Cajero != null && !Cajero.ChangeTracker.ChangeTrackingEnabled) Cajero.StartTracking();
            }
        }
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing) return;
            // Unlike Cajero, the nullable key follows a cleared reference: Cliente = null sets
            // IDCliente to null.
            if (Cliente != null) { IDCliente = Cliente.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDCliente = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente") && ReferenceEquals(ChangeTracker.OriginalValues["Cliente"], Cliente)) ChangeTracker.OriginalValues.Remove("Cliente");
                else ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                // A newly referenced client starts tracking, so its own edits are recorded.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled) Cliente.StartTracking();
            }
        }
        private void FixupClienteMayorista(ClienteMayorista previousValue)
        {
            if (IsDeserializing) return;
            if (ClienteMayorista != null) { IDClienteMayorista = ClienteMayorista.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDClienteMayorista = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteMayorista") && ReferenceEquals(ChangeTracker.OriginalValues["ClienteMayorista"], ClienteMayorista)) ChangeTracker.OriginalValues.Remove("ClienteMayorista");
                else ChangeTracker.RecordOriginalValue("ClienteMayorista", previousValue);
                if (ClienteMayorista != null && !ClienteMayorista.ChangeTracker.ChangeTrackingEnabled) ClienteMayorista.StartTracking();
            }
        }
        private void FixupClienteRetail(ClienteRetail previousValue)
        {
            if (IsDeserializing) return;
            if (ClienteRetail != null) { IDClienteRetail = ClienteRetail.IDCliente; }
            else if (!ChangeTracker.ManualPropertySet) IDClienteRetail = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteRetail") && ReferenceEquals(ChangeTracker.OriginalValues["ClienteRetail"], ClienteRetail)) ChangeTracker.OriginalValues.Remove("ClienteRetail");
                else ChangeTracker.RecordOriginalValue("ClienteRetail", previousValue);
                if (ClienteRetail != null && !ClienteRetail.ChangeTracker.ChangeTrackingEnabled) ClienteRetail.StartTracking();
            }
        }
        private void FixupEnvioVenta(EnvioVenta previousValue)
        {
            if (IsDeserializing) return;
            // The invoice leaves the previous EnvioVenta's Facturas if it is there, and joins the
            // new one's if absent, before IDEnvioVenta is copied from IDEnvio.
            if (previousValue != null && previousValue.Facturas.Contains(this)) previousValue.Facturas.Remove(this);
            if (EnvioVenta != null) { if (!EnvioVenta.Facturas.Contains(this)) EnvioVenta.Facturas.Add(this); IDEnvioVenta = EnvioVenta.IDEnvio; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("EnvioVenta") && ReferenceEquals(ChangeTracker.OriginalValues["EnvioVenta"], EnvioVenta)) ChangeTracker.OriginalValues.Remove("EnvioVenta");
                else ChangeTracker.RecordOriginalValue("EnvioVenta", previousValue);
                if (EnvioVenta != null && !EnvioVenta.ChangeTracker.ChangeTrackingEnabled) EnvioVenta.StartTracking();
            }
        }
        private void FixupFacturaAnulacion(Factura previousValue)
        {
            if (IsDeserializing) return;
            // No inverse collection for the referenced invoice: only the key follows, and it is
            // nulled when the reference is cleared.
            if (FacturaAnulacion != null) { IDFacturaAnulacion = FacturaAnulacion.IDDocumento; }
            else if (!ChangeTracker.ManualPropertySet) IDFacturaAnulacion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaAnulacion") && ReferenceEquals(ChangeTracker.OriginalValues["FacturaAnulacion"], FacturaAnulacion)) ChangeTracker.OriginalValues.Remove("FacturaAnulacion");
                else ChangeTracker.RecordOriginalValue("FacturaAnulacion", previousValue);
                if (FacturaAnulacion != null && !FacturaAnulacion.ChangeTracker.ChangeTrackingEnabled) FacturaAnulacion.StartTracking();
            }
        }
        private void FixupFidelizacionCliente(FidelizacionCliente previousValue)
        {
            if (IsDeserializing) return;
            // Membership in FidelizacionCliente.Facturas is kept as for the other parents;
            // IDFidelizacionCliente is written only from a non-null reference.
            if (previousValue != null && previousValue.Facturas.Contains(this)) previousValue.Facturas.Remove(this);
            if (FidelizacionCliente != null) { if (!FidelizacionCliente.Facturas.Contains(this)) FidelizacionCliente.Facturas.Add(this); IDFidelizacionCliente = FidelizacionCliente.IDFidelizacionCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FidelizacionCliente") && ReferenceEquals(ChangeTracker.OriginalValues["FidelizacionCliente"], FidelizacionCliente)) ChangeTracker.OriginalValues.Remove("FidelizacionCliente");
                else ChangeTracker.RecordOriginalValue("FidelizacionCliente", previousValue);
                if (FidelizacionCliente != null && !FidelizacionCliente.ChangeTracker.ChangeTrackingEnabled) FidelizacionCliente.StartTracking();
            }
        }
        private void FixupLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Each new line gets Factura = this; while tracking is on, it starts tracking and is
            // recorded. This is how clon.Lineas.Add in Clone ties each copied line to the clone.
            if (e.NewItems != null) foreach (FacturaLinea item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Lineas", item); } }
            // A removed line loses its Factura only when it still names this invoice; the removal
            // is recorded while tracking is on.
            if (e.OldItems != null) foreach (FacturaLinea item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Lineas", item); }
        }
        private void FixupListaPrecio(ListaPrecio previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Facturas.Contains(this)) previousValue.Facturas.Remove(this);
            // Both kinds of upkeep happen here: membership in the inverse Facturas, and a null key
            // when the reference is cleared.
            if (ListaPrecio != null) { if (!ListaPrecio.Facturas.Contains(this)) ListaPrecio.Facturas.Add(this); IDListaPrecio = ListaPrecio.IDListaPrecio; }
            else if (!ChangeTracker.ManualPropertySet) IDListaPrecio = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio") && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecio"], ListaPrecio)) ChangeTracker.OriginalValues.Remove("ListaPrecio");
                else ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled) ListaPrecio.StartTracking();
            }
        }
        private void FixupMOVIMIENTO_FIDELIZACION1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Unlike MovimientosFidelizacion, items here get their Factura set to this invoice.
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION1", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION1", item); }
        }
        private void FixupMediosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Payments get no back-reference from this invoice. Only the tracking start and the
            // addition record happen, and nothing at all when tracking is off.
            if (e.NewItems != null) foreach (FacturaMedioPago item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MediosPago", item); } }
            if (e.OldItems != null) foreach (FacturaMedioPago item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MediosPago", item); }
        }
        private void FixupMovimientosFidelizacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Tracks and records only; the movement's own references are left untouched.
            if (e.NewItems != null) foreach (MovimientoFidelizacion item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MovimientosFidelizacion", item); } }
            if (e.OldItems != null) foreach (MovimientoFidelizacion item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosFidelizacion", item); }
        }
        private void FixupPedido(Pedido previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Facturas.Contains(this)) previousValue.Facturas.Remove(this);
            // Only a non-null Pedido writes IDPedido; clearing the reference leaves the key as it
            // is.
            if (Pedido != null) { if (!Pedido.Facturas.Contains(this)) Pedido.Facturas.Add(this); IDPedido = Pedido.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pedido") && ReferenceEquals(ChangeTracker.OriginalValues["Pedido"], Pedido)) ChangeTracker.OriginalValues.Remove("Pedido");
                else ChangeTracker.RecordOriginalValue("Pedido", previousValue);
                if (Pedido != null && !Pedido.ChangeTracker.ChangeTrackingEnabled) Pedido.StartTracking();
            }
        }
        private void FixupPromocionesAplicadas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Added promotions get Factura = this, which is how the copies made in Clone join the
            // clone.
            if (e.NewItems != null) foreach (PromocionAplicada item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("PromocionesAplicadas", item); } }
            if (e.OldItems != null) foreach (PromocionAplicada item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesAplicadas", item); }
        }
        private void FixupRecalculoComision(RecalculoComision previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Facturas.Contains(this)) previousValue.Facturas.Remove(this);
            if (RecalculoComision != null) { if (!RecalculoComision.Facturas.Contains(this)) RecalculoComision.Facturas.Add(this); IDRecalculoComision = RecalculoComision.IDRecalculoComision; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RecalculoComision") && ReferenceEquals(ChangeTracker.OriginalValues["RecalculoComision"], RecalculoComision)) ChangeTracker.OriginalValues.Remove("RecalculoComision");
                else ChangeTracker.RecordOriginalValue("RecalculoComision", previousValue);
                if (RecalculoComision != null && !RecalculoComision.ChangeTracker.ChangeTrackingEnabled) RecalculoComision.StartTracking();
            }
        }
        private void FixupRecibosMedioPagoDevIVA(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Added items get DocDevolucionIVAPromo = this and lose it on removal only when it
            // still names this invoice.
            if (e.NewItems != null) foreach (ReciboMedioPago item in e.NewItems) { item.DocDevolucionIVAPromo = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("RecibosMedioPagoDevIVA", item); } }
            if (e.OldItems != null) foreach (ReciboMedioPago item in e.OldItems) { if (ReferenceEquals(item.DocDevolucionIVAPromo, this)) item.DocDevolucionIVAPromo = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("RecibosMedioPagoDevIVA", item); }
        }
        private void FixupRemitos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Remitos are tracked and recorded, with no reference set on them.
            if (e.NewItems != null) foreach (Remito item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Remitos", item); } }
            if (e.OldItems != null) foreach (Remito item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Remitos", item); }
        }
        private void FixupTerminosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // The same record-only handling as for payments.
            if (e.NewItems != null) foreach (FacturaTerminoPago item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TerminosPago", item); } }
            if (e.OldItems != null) foreach (FacturaTerminoPago item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TerminosPago", item); }
        }
        private void FixupTipoEmpleadoVendedor(TipoEmpleado previousValue)
        {
            if (IsDeserializing) return;
            // TipoEmpleado's inverse collection is named Factura; membership is kept as for the
            // other parents.
            if (previousValue != null && previousValue.Factura.Contains(this)) previousValue.Factura.Remove(this);
            if (TipoEmpleadoVendedor != null) { if (!TipoEmpleadoVendedor.Factura.Contains(this)) TipoEmpleadoVendedor.Factura.Add(this); IDTipoEmpleadoVendedor = TipoEmpleadoVendedor.IDTipoEmpleado; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleadoVendedor") && ReferenceEquals(ChangeTracker.OriginalValues["TipoEmpleadoVendedor"], TipoEmpleadoVendedor)) ChangeTracker.OriginalValues.Remove("TipoEmpleadoVendedor");
                else ChangeTracker.RecordOriginalValue("TipoEmpleadoVendedor", previousValue);
                if (TipoEmpleadoVendedor != null && !TipoEmpleadoVendedor.ChangeTracker.ChangeTrackingEnabled) TipoEmpleadoVendedor.StartTracking();
            }
        }
        private void FixupValeAutoGenerado(Vale previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FacturasAutoGenerado.Contains(this)) previousValue.FacturasAutoGenerado.Remove(this);
            // Keeps FacturasAutoGenerado on the vale in step and copies the vale's IDDocumento
            // into IDValeAutoGenerado.
            if (ValeAutoGenerado != null) { if (!ValeAutoGenerado.FacturasAutoGenerado.Contains(this)) ValeAutoGenerado.FacturasAutoGenerado.Add(this); IDValeAutoGenerado = ValeAutoGenerado.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ValeAutoGenerado") && ReferenceEquals(ChangeTracker.OriginalValues["ValeAutoGenerado"], ValeAutoGenerado)) ChangeTracker.OriginalValues.Remove("ValeAutoGenerado");
                else ChangeTracker.RecordOriginalValue("ValeAutoGenerado", previousValue);
                if (ValeAutoGenerado != null && !ValeAutoGenerado.ChangeTracker.ChangeTrackingEnabled) ValeAutoGenerado.StartTracking();
            }
        }
        private void FixupValeVendido(Vale previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FacturasVendido.Contains(this)) previousValue.FacturasVendido.Remove(this);
            // When Clone swaps the original vale for its copy, this step takes the clone out of
            // the original's FacturasVendido and puts it into the copy's.
            if (ValeVendido != null) { if (!ValeVendido.FacturasVendido.Contains(this)) ValeVendido.FacturasVendido.Add(this); IDValeVendido = ValeVendido.IDDocumento; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ValeVendido") && ReferenceEquals(ChangeTracker.OriginalValues["ValeVendido"], ValeVendido)) ChangeTracker.OriginalValues.Remove("ValeVendido");
                else ChangeTracker.RecordOriginalValue("ValeVendido", previousValue);
                if (ValeVendido != null && !ValeVendido.ChangeTracker.ChangeTrackingEnabled) ValeVendido.StartTracking();
            }
        }
        private void FixupVencimientos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Vencimientos items get Factura = this on add, and lose it on removal only when it
            // still names this invoice.
            if (e.NewItems != null) foreach (FacturaVencimiento item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Vencimientos", item); } }
            if (e.OldItems != null) foreach (FacturaVencimiento item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Vencimientos", item); }
        }
        private void FixupVendedor(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // As with Cajero, the non-nullable IDVendedor only follows a non-null Vendedor.
            if (Vendedor != null) { IDVendedor = Vendedor.IDUsuario; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vendedor") && ReferenceEquals(ChangeTracker.OriginalValues["Vendedor"], Vendedor)) ChangeTracker.OriginalValues.Remove("Vendedor");
                else ChangeTracker.RecordOriginalValue("Vendedor", previousValue);
                if (Vendedor != null && !Vendedor.ChangeTracker.ChangeTrackingEnabled) Vendedor.StartTracking();
            }
        }
        private void FixupCanalVenta(CanalVenta previousValue)
        {
            if (IsDeserializing) return;
            // No inverse collection; the nullable key follows the reference, including to null.
            if (CanalVenta != null) { IDCanalVenta = CanalVenta.IDCanalVenta; }
            else if (!ChangeTracker.ManualPropertySet) IDCanalVenta = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CanalVenta") && ReferenceEquals(ChangeTracker.OriginalValues["CanalVenta"], CanalVenta)) ChangeTracker.OriginalValues.Remove("CanalVenta");
                else ChangeTracker.RecordOriginalValue("CanalVenta", previousValue);
                if (CanalVenta != null && !CanalVenta.ChangeTracker.ChangeTrackingEnabled) CanalVenta.StartTracking();
            }
        }
        private void FixupUsuarioDtoAuditado(Usuario previousValue)
        {
            if (IsDeserializing) return;
            // A nullable key, so clearing the reference nulls IDUsuarioDtoAuditado.
            if (UsuarioDtoAuditado != null) { IDUsuarioDtoAuditado = UsuarioDtoAuditado.IDUsuario; }
            else if (!ChangeTracker.ManualPropertySet) IDUsuarioDtoAuditado = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioDtoAuditado") && ReferenceEquals(ChangeTracker.OriginalValues["UsuarioDtoAuditado"], UsuarioDtoAuditado)) ChangeTracker.OriginalValues.Remove("UsuarioDtoAuditado");
                else ChangeTracker.RecordOriginalValue("UsuarioDtoAuditado", previousValue);
                if (UsuarioDtoAuditado != null && !UsuarioDtoAuditado.ChangeTracker.ChangeTrackingEnabled) UsuarioDtoAuditado.StartTracking();
            }
        }
        private void FixupFacturasContraDocumento(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // An invoice added here is made to track and recorded, but nothing is set on it.
            if (e.NewItems != null) foreach (Factura item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("FacturasContraDocumento", item); } }
            if (e.OldItems != null) foreach (Factura item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("FacturasContraDocumento", item); }
        }
        private void FixupMediosPagoDevuelveIVA(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Added items get their Factura set to this invoice.
            if (e.NewItems != null) foreach (FacturaMedioPagoDevuelveIVA item in e.NewItems) { item.Factura = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MediosPagoDevuelveIVA", item); } }
            if (e.OldItems != null) foreach (FacturaMedioPagoDevuelveIVA item in e.OldItems) { if (ReferenceEquals(item.Factura, this)) item.Factura = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MediosPagoDevuelveIVA", item); }
        }
        private void FixupComandaVista(ComandaVista previousValue)
        {
            if (IsDeserializing) return;
            // No key and no inverse collection for ComandaVista: only the original reference is
            // recorded, and the new one starts tracking.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ComandaVista") && ReferenceEquals(ChangeTracker.OriginalValues["ComandaVista"], ComandaVista)) ChangeTracker.OriginalValues.Remove("ComandaVista");
                else ChangeTracker.RecordOriginalValue("ComandaVista", previousValue);
                if (ComandaVista != null && !ComandaVista.ChangeTracker.ChangeTrackingEnabled) ComandaVista.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Only the base class's checks run.
        /// </summary>
        public override void Validate() { base.Validate(); }

        // A new invoice with the same values (foreign keys included), with copies of its lines (and their applied
        // promotions), payments, payment terms and pending authorizations, as the callers save, suspend or resume
        // it. The vales it sells or is paid with go along; the other related objects and the stock movements only
        // when cloneWithNavigations. This one keeps its own.
        public Factura Clone(bool cloneWithNavigations = false)
        {
            // A fresh instance, so its tracker and collections start empty; nothing from this
            // invoice reaches it except through the copies below.
            var clon = new Factura();
            // CopyScalars skips the key, so the clone keeps its default ID while every simple
            // DataMember value is copied, foreign keys included. The copies go through the clone's
            // setters.
            EntityCopy.CopyScalars(this, clon);
            // Each reference is assigned through its setter, so the clone's fixups run. A shared
            // Pedido, for instance, gets the clone added to its Facturas, and its other references
            // point at the same objects.
            if (cloneWithNavigations) EntityCopy.CopyReferences(this, clon);
            // Assigned after CopyReferences, so it replaces any original vale copied there.
            // FixupValeVendido then takes the clone out of the original vale's FacturasVendido,
            // adds it to the copy's, and sets IDValeVendido from the copy's matching IDDocumento.
            clon.ValeVendido = CopiaVale(ValeVendido);
            // The list is new but the Autorizacion objects are the same ones, so editing one shows
            // in both invoices.
            clon.AutorizacionesPendientes.AddRange(AutorizacionesPendientes);
            // Lines are rebuilt rather than shared, so edits to the clone's lines leave these
            // alone.
            foreach (var linea in Lineas)
            {
                var l = new FacturaLinea();
                EntityCopy.CopyScalars(linea, l);
                // Factura is excluded so the copy never points at this invoice; clon.Lineas.Add
                // then sets l.Factura to the clone through FixupLineas.
                if (cloneWithNavigations) EntityCopy.CopyReferences(linea, l, "Factura");
                // Each applied promotion is cloned into the copied line rather than shared.
                foreach (var promo in linea.PromocionesAplicadas) l.PromocionesAplicadas.Add(promo.Clone());
                // The line's list is checked for null before its items are shared.
                if (linea.AutorizacionesPendientes != null) l.AutorizacionesPendientes.AddRange(linea.AutorizacionesPendientes);
                clon.Lineas.Add(l);
            }
            foreach (var pago in MediosPago)
            {
                var m = new FacturaMedioPago();
                EntityCopy.CopyScalars(pago, m);
                // No property named Factura is copied. FixupMediosPago sets no back-reference, so
                // nothing in this loop points the payment at the clone either.
                if (cloneWithNavigations) EntityCopy.CopyReferences(pago, m, "Factura");
                // Both vale slots get their own copies, so the clone's payments share no Vale
                // object with this invoice's payments.
                m.Vale = CopiaVale(pago.Vale);
                m.ValeTemp = CopiaVale(pago.ValeTemp);
                // The card plan the totals read (its interest VAT), outside the saved graph.
                m.PlanPagosTemp = pago.PlanPagosTemp ?? pago.TarjetaCreditoPlanPagos;
                clon.MediosPago.Add(m);
            }
            foreach (var termino in TerminosPago)
            {
                var t = new FacturaTerminoPago();
                EntityCopy.CopyScalars(termino, t);
                // Payment terms are copied like lines; FixupTerminosPago sets no reference on
                // them.
                if (cloneWithNavigations) EntityCopy.CopyReferences(termino, t, "Factura");
                clon.TerminosPago.Add(t);
            }
            // Invoice-level promotions are cloned one by one, and FixupPromocionesAplicadas sets
            // each copy's Factura to the clone.
            foreach (var promo in PromocionesAplicadas) clon.PromocionesAplicadas.Add(promo.Clone());
            if (cloneWithNavigations)
                foreach (var mov in MovimientosStock) { var m = new MovimientoStock(); EntityCopy.CopyScalars(mov, m); EntityCopy.CopyReferences(mov, m, "Documento"); clon.MovimientosStock.Add(m); }
            return clon;
        }

        // The vale's values under its own key (a stored vale stays unchanged until edited), without the objects
        // it is linked to, which would bring this invoice and other contexts' objects along.
        private static Vale CopiaVale(Vale vale)
        {
            // A missing vale stays missing, so null slots stay null in the clone.
            if (vale == null) return null;
            var copia = new Vale();
            EntityCopy.CopyScalars(vale, copia);
            // CopyScalars skips the key, so it is set by hand; this keeps the copy's IDDocumento
            // equal to the IDValeVendido the clone copied.
            copia.IDDocumento = vale.IDDocumento;
            // Example: IDDocumento 42 marks the copy Unchanged, while 0 leaves it in the state it
            // was built with.
            if (vale.IDDocumento > 0) copia.MarkAsUnchanged();
            return copia;
        }
    }
}
