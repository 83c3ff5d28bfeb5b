/*
 * Maps one VWFacturasCompra row into a change-tracked, data-contract entity whose columns span
 * header values, the Emisor*, Proveedor*, Sucursal*, Cajero* and Empresa* groups, and the Linea*,
 * MedioPago* and TerminoPago* groups, the last three all nullable. Unlike UsuarioMinutiae and
 * VWControlFormularios it does not implement ISTAuditableEntity and has no creation or
 * modification columns. Each setter compares, records the old value, stores and then calls
 * OnPropertyChanged, so a write to an Unchanged row turns it Modified. IDDocumento is the key and
 * feeds ID, equality and hashing.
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
    /// <summary>Row of the VWFacturasCompra view: a purchase invoice, its header columns repeated on each of its line and payment rows.</summary>
    [DataContract(IsReference = true)]
    public partial class VWFacturasCompra : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDocumento; } }
        /// <summary>
        /// The literal must equal the key property's name; IDPropertyName below returns the same
        /// string for callers that hold an instance.
        /// </summary>
        public static string StaticIDPropertyName { get { return "IDDocumento"; } }
        public string IDPropertyName { get { return "IDDocumento"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        /// <summary>
        /// True because the key is the one column IDDocumento.
        /// </summary>
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Backing field of the key, also returned by ID; it reads 0 until set, and a key of 0 or
        /// below makes GetHashCode fall back to the reference hash.
        /// </summary>
        private long _iDDocumento;
        /// <summary>
        /// The check happens before the field changes: with tracking on and state Unchanged,
        /// writing 1001 over 1000 throws and IDDocumento stays 1000; in Added state, or with
        /// tracking off, the write succeeds and OnPropertyChanged runs, leaving Added as Added.
        /// </summary>
        [DataMember] public long IDDocumento { get { return _iDDocumento; } set { if (_iDDocumento != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDocumento = value; OnPropertyChanged("IDDocumento"); } } }
        private long? _iDArqueoApertura;
        /// <summary>
        /// Nullable long: null and 0 are distinct, so moving from null to 0 records null as the
        /// original and notifies.
        /// </summary>
        [DataMember] public long? IDArqueoApertura { get { return _iDArqueoApertura; } set { if (_iDArqueoApertura != value) { ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura); _iDArqueoApertura = value; OnPropertyChanged("IDArqueoApertura"); } } }
        private string _versionApp;
        /// <summary>
        /// Like every string column here, compared with string !=, which is ordinal and
        /// case-sensitive, so changing "a" to "A" counts as a change.
        /// </summary>
        [DataMember] public string VersionApp { get { return _versionApp; } set { if (_versionApp != value) { ChangeTracker.RecordOriginalValue("VersionApp", _versionApp); _versionApp = value; OnPropertyChanged("VersionApp"); } } }
        private string _emisorEmpresa;
        /// <summary>
        /// EmisorEmpresa, EmisorNumRegImpositivo and EmisorDireccion are independent strings;
        /// setting one does not touch the others or their recorded originals.
        /// </summary>
        [DataMember] public string EmisorEmpresa { get { return _emisorEmpresa; } set { if (_emisorEmpresa != value) { ChangeTracker.RecordOriginalValue("EmisorEmpresa", _emisorEmpresa); _emisorEmpresa = value; OnPropertyChanged("EmisorEmpresa"); } } }
        private string _emisorNumRegImpositivo;
        /// <summary>
        /// The setter stores the reference as given; no trimming or format check happens before
        /// RecordOriginalValue.
        /// </summary>
        [DataMember] public string EmisorNumRegImpositivo { get { return _emisorNumRegImpositivo; } set { if (_emisorNumRegImpositivo != value) { ChangeTracker.RecordOriginalValue("EmisorNumRegImpositivo", _emisorNumRegImpositivo); _emisorNumRegImpositivo = value; OnPropertyChanged("EmisorNumRegImpositivo"); } } }
        private string _emisorDireccion;
        [DataMember] public string EmisorDireccion { get { return _emisorDireccion; } set { if (_emisorDireccion != value) { ChangeTracker.RecordOriginalValue("EmisorDireccion", _emisorDireccion); _emisorDireccion = value; OnPropertyChanged("EmisorDireccion"); } } }
        private long? _iDProveedor;
        /// <summary>
        /// IDProveedor is long? while ProveedorNombre and ProveedorCodigo are strings; nothing in
        /// this class keeps the three consistent with one another.
        /// </summary>
        [DataMember] public long? IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private string _proveedorNombre;
        [DataMember] public string ProveedorNombre { get { return _proveedorNombre; } set { if (_proveedorNombre != value) { ChangeTracker.RecordOriginalValue("ProveedorNombre", _proveedorNombre); _proveedorNombre = value; OnPropertyChanged("ProveedorNombre"); } } }
        private string _proveedorCodigo;
        [DataMember] public string ProveedorCodigo { get { return _proveedorCodigo; } set { if (_proveedorCodigo != value) { ChangeTracker.RecordOriginalValue("ProveedorCodigo", _proveedorCodigo); _proveedorCodigo = value; OnPropertyChanged("ProveedorCodigo"); } } }
        private DateTime _fechaDocumento;
        /// <summary>
        /// FechaDocumento is a non-nullable DateTime that reads DateTime.MinValue until assigned;
        /// because != ignores Kind, a UTC and a Local value with equal ticks do not trigger
        /// tracking.
        /// </summary>
        [DataMember] public DateTime FechaDocumento { get { return _fechaDocumento; } set { if (_fechaDocumento != value) { ChangeTracker.RecordOriginalValue("FechaDocumento", _fechaDocumento); _fechaDocumento = value; OnPropertyChanged("FechaDocumento"); } } }
        private DateTime? _fechaImpresion;
        /// <summary>
        /// FechaImpresion, unlike FechaDocumento, can be null; the lifted != treats null against
        /// any date as a change.
        /// </summary>
        [DataMember] public DateTime? FechaImpresion { get { return _fechaImpresion; } set { if (_fechaImpresion != value) { ChangeTracker.RecordOriginalValue("FechaImpresion", _fechaImpresion); _fechaImpresion = value; OnPropertyChanged("FechaImpresion"); } } }
        private long? _iDMoneda;
        /// <summary>
        /// IDMoneda is nullable at header level; MedioPagoIDMoneda further down is a separate
        /// nullable column for the payment.
        /// </summary>
        [DataMember] public long? IDMoneda { get { return _iDMoneda; } set { if (_iDMoneda != value) { ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda); _iDMoneda = value; OnPropertyChanged("IDMoneda"); } } }
        private string _serieInterna;
        [DataMember] public string SerieInterna { get { return _serieInterna; } set { if (_serieInterna != value) { ChangeTracker.RecordOriginalValue("SerieInterna", _serieInterna); _serieInterna = value; OnPropertyChanged("SerieInterna"); } } }
        private long? _numeroInterno;
        /// <summary>
        /// NumeroInterno is long? while SerieInterna is a string, so either part can be absent on
        /// its own; nothing here combines them.
        /// </summary>
        [DataMember] public long? NumeroInterno { get { return _numeroInterno; } set { if (_numeroInterno != value) { ChangeTracker.RecordOriginalValue("NumeroInterno", _numeroInterno); _numeroInterno = value; OnPropertyChanged("NumeroInterno"); } } }
        private long _iDSucursal;
        /// <summary>
        /// IDSucursal is a plain long, so it cannot be null and reads 0 before assignment.
        /// </summary>
        [DataMember] public long IDSucursal { get { return _iDSucursal; } set { if (_iDSucursal != value) { ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal); _iDSucursal = value; OnPropertyChanged("IDSucursal"); } } }
        private string _sucursalNombre;
        /// <summary>
        /// SucursalNombre, like the other display strings, may be null; != handles null without
        /// throwing.
        /// </summary>
        [DataMember] public string SucursalNombre { get { return _sucursalNombre; } set { if (_sucursalNombre != value) { ChangeTracker.RecordOriginalValue("SucursalNombre", _sucursalNombre); _sucursalNombre = value; OnPropertyChanged("SucursalNombre"); } } }
        private long _iDTipoDocumento;
        [DataMember] public long IDTipoDocumento { get { return _iDTipoDocumento; } set { if (_iDTipoDocumento != value) { ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento); _iDTipoDocumento = value; OnPropertyChanged("IDTipoDocumento"); } } }
        private double _descuento1;
        /// <summary>
        /// Descuento1 to Descuento3 are doubles compared with !=: 0.1 + 0.2 gives
        /// 0.30000000000000004, which differs from 0.3 and so records a change; NaN never equals
        /// itself, so assigning NaN over NaN records and notifies every time.
        /// </summary>
        [DataMember] public double Descuento1 { get { return _descuento1; } set { if (_descuento1 != value) { ChangeTracker.RecordOriginalValue("Descuento1", _descuento1); _descuento1 = value; OnPropertyChanged("Descuento1"); } } }
        private double _descuento2;
        [DataMember] public double Descuento2 { get { return _descuento2; } set { if (_descuento2 != value) { ChangeTracker.RecordOriginalValue("Descuento2", _descuento2); _descuento2 = value; OnPropertyChanged("Descuento2"); } } }
        private double _descuento3;
        [DataMember] public double Descuento3 { get { return _descuento3; } set { if (_descuento3 != value) { ChangeTracker.RecordOriginalValue("Descuento3", _descuento3); _descuento3 = value; OnPropertyChanged("Descuento3"); } } }
        private double _descuentoTotalPorcentaje;
        /// <summary>
        /// DescuentoTotalPorcentaje is stored as given; no formula in this class ties it to
        /// Descuento1 to Descuento3.
        /// </summary>
        [DataMember] public double DescuentoTotalPorcentaje { get { return _descuentoTotalPorcentaje; } set { if (_descuentoTotalPorcentaje != value) { ChangeTracker.RecordOriginalValue("DescuentoTotalPorcentaje", _descuentoTotalPorcentaje); _descuentoTotalPorcentaje = value; OnPropertyChanged("DescuentoTotalPorcentaje"); } } }
        private decimal _monto;
        /// <summary>
        /// decimal != ignores scale, so writing 10.00m over 10.0m is skipped and the stored 10.0m
        /// keeps its single decimal place.
        /// </summary>
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private decimal _totalImpuestos;
        /// <summary>
        /// TotalImpuestos, TotalDescuentosIVAInc and TotalFinalIVAInc are independent fields;
        /// setting one does not recompute the others.
        /// </summary>
        [DataMember] public decimal TotalImpuestos { get { return _totalImpuestos; } set { if (_totalImpuestos != value) { ChangeTracker.RecordOriginalValue("TotalImpuestos", _totalImpuestos); _totalImpuestos = value; OnPropertyChanged("TotalImpuestos"); } } }
        private decimal _totalDescuentosIVAInc;
        [DataMember] public decimal TotalDescuentosIVAInc { get { return _totalDescuentosIVAInc; } set { if (_totalDescuentosIVAInc != value) { ChangeTracker.RecordOriginalValue("TotalDescuentosIVAInc", _totalDescuentosIVAInc); _totalDescuentosIVAInc = value; OnPropertyChanged("TotalDescuentosIVAInc"); } } }
        private decimal _totalFinalIVAInc;
        [DataMember] public decimal TotalFinalIVAInc { get { return _totalFinalIVAInc; } set { if (_totalFinalIVAInc != value) { ChangeTracker.RecordOriginalValue("TotalFinalIVAInc", _totalFinalIVAInc); _totalFinalIVAInc = value; OnPropertyChanged("TotalFinalIVAInc"); } } }
        private decimal _importePendiente;
        /// <summary>
        /// ImportePendiente is non-nullable, so a row always carries a value, 0 by default.
        /// </summary>
        [DataMember] public decimal ImportePendiente { get { return _importePendiente; } set { if (_importePendiente != value) { ChangeTracker.RecordOriginalValue("ImportePendiente", _importePendiente); _importePendiente = value; OnPropertyChanged("ImportePendiente"); } } }
        private decimal _redondeo;
        /// <summary>
        /// Redondeo and Recargo accept any decimal, negatives included; the setter applies no range
        /// check.
        /// </summary>
        [DataMember] public decimal Redondeo { get { return _redondeo; } set { if (_redondeo != value) { ChangeTracker.RecordOriginalValue("Redondeo", _redondeo); _redondeo = value; OnPropertyChanged("Redondeo"); } } }
        private decimal _recargo;
        [DataMember] public decimal Recargo { get { return _recargo; } set { if (_recargo != value) { ChangeTracker.RecordOriginalValue("Recargo", _recargo); _recargo = value; OnPropertyChanged("Recargo"); } } }
        private DateTime? _ultimaReimpresion;
        /// <summary>
        /// Nullable timestamp; each new value records the previous one, including null on the first
        /// assignment.
        /// </summary>
        [DataMember] public DateTime? UltimaReimpresion { get { return _ultimaReimpresion; } set { if (_ultimaReimpresion != value) { ChangeTracker.RecordOriginalValue("UltimaReimpresion", _ultimaReimpresion); _ultimaReimpresion = value; OnPropertyChanged("UltimaReimpresion"); } } }
        private string _observaciones;
        [DataMember] public string Observaciones { get { return _observaciones; } set { if (_observaciones != value) { ChangeTracker.RecordOriginalValue("Observaciones", _observaciones); _observaciones = value; OnPropertyChanged("Observaciones"); } } }
        private string _empresaNombre;
        [DataMember] public string EmpresaNombre { get { return _empresaNombre; } set { if (_empresaNombre != value) { ChangeTracker.RecordOriginalValue("EmpresaNombre", _empresaNombre); _empresaNombre = value; OnPropertyChanged("EmpresaNombre"); } } }
        private string _nroRegImpositivoSucursal;
        /// <summary>
        /// NroRegImpositivoSucursal and EmpresaNroRegistroImpositivo are separate strings with
        /// separate original-value entries.
        /// </summary>
        [DataMember] public string NroRegImpositivoSucursal { get { return _nroRegImpositivoSucursal; } set { if (_nroRegImpositivoSucursal != value) { ChangeTracker.RecordOriginalValue("NroRegImpositivoSucursal", _nroRegImpositivoSucursal); _nroRegImpositivoSucursal = value; OnPropertyChanged("NroRegImpositivoSucursal"); } } }
        private string _empresaNroRegistroImpositivo;
        [DataMember] public string EmpresaNroRegistroImpositivo { get { return _empresaNroRegistroImpositivo; } set { if (_empresaNroRegistroImpositivo != value) { ChangeTracker.RecordOriginalValue("EmpresaNroRegistroImpositivo", _empresaNroRegistroImpositivo); _empresaNroRegistroImpositivo = value; OnPropertyChanged("EmpresaNroRegistroImpositivo"); } } }
        private long? _cajeroNumero;
        /// <summary>
        /// CajeroNumero and POSNumero are nullable, so a row can lack either one.
        /// </summary>
        [DataMember] public long? CajeroNumero { get { return _cajeroNumero; } set { if (_cajeroNumero != value) { ChangeTracker.RecordOriginalValue("CajeroNumero", _cajeroNumero); _cajeroNumero = value; OnPropertyChanged("CajeroNumero"); } } }
        private string _cajeroNombre;
        [DataMember] public string CajeroNombre { get { return _cajeroNombre; } set { if (_cajeroNombre != value) { ChangeTracker.RecordOriginalValue("CajeroNombre", _cajeroNombre); _cajeroNombre = value; OnPropertyChanged("CajeroNombre"); } } }
        private string _cajeroApellido;
        [DataMember] public string CajeroApellido { get { return _cajeroApellido; } set { if (_cajeroApellido != value) { ChangeTracker.RecordOriginalValue("CajeroApellido", _cajeroApellido); _cajeroApellido = value; OnPropertyChanged("CajeroApellido"); } } }
        private long? _pOSNumero;
        [DataMember] public long? POSNumero { get { return _pOSNumero; } set { if (_pOSNumero != value) { ChangeTracker.RecordOriginalValue("POSNumero", _pOSNumero); _pOSNumero = value; OnPropertyChanged("POSNumero"); } } }
        private string _cajaAcumulaNombre;
        [DataMember] public string CajaAcumulaNombre { get { return _cajaAcumulaNombre; } set { if (_cajaAcumulaNombre != value) { ChangeTracker.RecordOriginalValue("CajaAcumulaNombre", _cajaAcumulaNombre); _cajaAcumulaNombre = value; OnPropertyChanged("CajaAcumulaNombre"); } } }
        private long? _iDCajaAcumula;
        /// <summary>
        /// IDCajaAcumula is nullable and independent of CajaAcumulaNombre; setting one leaves the
        /// other untouched.
        /// </summary>
        [DataMember] public long? IDCajaAcumula { get { return _iDCajaAcumula; } set { if (_iDCajaAcumula != value) { ChangeTracker.RecordOriginalValue("IDCajaAcumula", _iDCajaAcumula); _iDCajaAcumula = value; OnPropertyChanged("IDCajaAcumula"); } } }
        private string _sucursalTelefono1;
        [DataMember] public string SucursalTelefono1 { get { return _sucursalTelefono1; } set { if (_sucursalTelefono1 != value) { ChangeTracker.RecordOriginalValue("SucursalTelefono1", _sucursalTelefono1); _sucursalTelefono1 = value; OnPropertyChanged("SucursalTelefono1"); } } }
        private string _sucursalTelefono2;
        [DataMember] public string SucursalTelefono2 { get { return _sucursalTelefono2; } set { if (_sucursalTelefono2 != value) { ChangeTracker.RecordOriginalValue("SucursalTelefono2", _sucursalTelefono2); _sucursalTelefono2 = value; OnPropertyChanged("SucursalTelefono2"); } } }
        private string _sucursalCodigoValidacionTC;
        [DataMember] public string SucursalCodigoValidacionTC { get { return _sucursalCodigoValidacionTC; } set { if (_sucursalCodigoValidacionTC != value) { ChangeTracker.RecordOriginalValue("SucursalCodigoValidacionTC", _sucursalCodigoValidacionTC); _sucursalCodigoValidacionTC = value; OnPropertyChanged("SucursalCodigoValidacionTC"); } } }
        private string _facturaAnulacionSerieInterna;
        [DataMember] public string FacturaAnulacionSerieInterna { get { return _facturaAnulacionSerieInterna; } set { if (_facturaAnulacionSerieInterna != value) { ChangeTracker.RecordOriginalValue("FacturaAnulacionSerieInterna", _facturaAnulacionSerieInterna); _facturaAnulacionSerieInterna = value; OnPropertyChanged("FacturaAnulacionSerieInterna"); } } }
        private long? _facturaAnulacionNumeroInterno;
        /// <summary>
        /// FacturaAnulacionSerieInterna is a string and FacturaAnulacionNumeroInterno a long?, so a
        /// row can carry neither, either or both.
        /// </summary>
        [DataMember] public long? FacturaAnulacionNumeroInterno { get { return _facturaAnulacionNumeroInterno; } set { if (_facturaAnulacionNumeroInterno != value) { ChangeTracker.RecordOriginalValue("FacturaAnulacionNumeroInterno", _facturaAnulacionNumeroInterno); _facturaAnulacionNumeroInterno = value; OnPropertyChanged("FacturaAnulacionNumeroInterno"); } } }
        private decimal _valorCotizacion;
        /// <summary>
        /// ValorCotizacion is a non-nullable decimal at header level, while
        /// MedioPagoValorCotizacion further down is a decimal? for the payment.
        /// </summary>
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private string _ordenCompraCliente;
        [DataMember] public string OrdenCompraCliente { get { return _ordenCompraCliente; } set { if (_ordenCompraCliente != value) { ChangeTracker.RecordOriginalValue("OrdenCompraCliente", _ordenCompraCliente); _ordenCompraCliente = value; OnPropertyChanged("OrdenCompraCliente"); } } }
        private long? _iDFacturaLinea;
        /// <summary>
        /// From here through LineaSKUEmpresa the line columns are nullable or strings, so a row can
        /// hold header values with every line field null; each still follows the same compare,
        /// record, store and notify sequence.
        /// </summary>
        [DataMember] public long? IDFacturaLinea { get { return _iDFacturaLinea; } set { if (_iDFacturaLinea != value) { ChangeTracker.RecordOriginalValue("IDFacturaLinea", _iDFacturaLinea); _iDFacturaLinea = value; OnPropertyChanged("IDFacturaLinea"); } } }
        private double? _lineaCantidad;
        /// <summary>
        /// LineaCantidad is double?; null to 0.0 is a change, while 0.0 to -0.0 is not, since the
        /// two zeros compare equal.
        /// </summary>
        [DataMember] public double? LineaCantidad { get { return _lineaCantidad; } set { if (_lineaCantidad != value) { ChangeTracker.RecordOriginalValue("LineaCantidad", _lineaCantidad); _lineaCantidad = value; OnPropertyChanged("LineaCantidad"); } } }
        private string _lineaSKUEmpresaCalidadNombre;
        [DataMember] public string LineaSKUEmpresaCalidadNombre { get { return _lineaSKUEmpresaCalidadNombre; } set { if (_lineaSKUEmpresaCalidadNombre != value) { ChangeTracker.RecordOriginalValue("LineaSKUEmpresaCalidadNombre", _lineaSKUEmpresaCalidadNombre); _lineaSKUEmpresaCalidadNombre = value; OnPropertyChanged("LineaSKUEmpresaCalidadNombre"); } } }
        private string _lineaSKUEmpersaCodigoBarras;
        /// <summary>
        /// The names LineaSKUEmpersaCodigoBarras and LienaTalleValor1 to LienaTalleValor3 are used
        /// as they stand; the string literals in each setter repeat them, so a rename must change
        /// both.
        /// </summary>
        [DataMember] public string LineaSKUEmpersaCodigoBarras { get { return _lineaSKUEmpersaCodigoBarras; } set { if (_lineaSKUEmpersaCodigoBarras != value) { ChangeTracker.RecordOriginalValue("LineaSKUEmpersaCodigoBarras", _lineaSKUEmpersaCodigoBarras); _lineaSKUEmpersaCodigoBarras = value; OnPropertyChanged("LineaSKUEmpersaCodigoBarras"); } } }
        private string _lineaProductoNombre;
        [DataMember] public string LineaProductoNombre { get { return _lineaProductoNombre; } set { if (_lineaProductoNombre != value) { ChangeTracker.RecordOriginalValue("LineaProductoNombre", _lineaProductoNombre); _lineaProductoNombre = value; OnPropertyChanged("LineaProductoNombre"); } } }
        private string _lineaProductoCodigoInterno;
        [DataMember] public string LineaProductoCodigoInterno { get { return _lineaProductoCodigoInterno; } set { if (_lineaProductoCodigoInterno != value) { ChangeTracker.RecordOriginalValue("LineaProductoCodigoInterno", _lineaProductoCodigoInterno); _lineaProductoCodigoInterno = value; OnPropertyChanged("LineaProductoCodigoInterno"); } } }
        private string _lienaTalleValor1;
        [DataMember] public string LienaTalleValor1 { get { return _lienaTalleValor1; } set { if (_lienaTalleValor1 != value) { ChangeTracker.RecordOriginalValue("LienaTalleValor1", _lienaTalleValor1); _lienaTalleValor1 = value; OnPropertyChanged("LienaTalleValor1"); } } }
        private string _lienaTalleValor2;
        [DataMember] public string LienaTalleValor2 { get { return _lienaTalleValor2; } set { if (_lienaTalleValor2 != value) { ChangeTracker.RecordOriginalValue("LienaTalleValor2", _lienaTalleValor2); _lienaTalleValor2 = value; OnPropertyChanged("LienaTalleValor2"); } } }
        private string _lienaTalleValor3;
        [DataMember] public string LienaTalleValor3 { get { return _lienaTalleValor3; } set { if (_lienaTalleValor3 != value) { ChangeTracker.RecordOriginalValue("LienaTalleValor3", _lienaTalleValor3); _lienaTalleValor3 = value; OnPropertyChanged("LienaTalleValor3"); } } }
        private decimal? _totalLinea;
        /// <summary>
        /// TotalLinea is stored as given; nothing here derives it from LineaCantidad and
        /// LineaPrecioUnitario.
        /// </summary>
        [DataMember] public decimal? TotalLinea { get { return _totalLinea; } set { if (_totalLinea != value) { ChangeTracker.RecordOriginalValue("TotalLinea", _totalLinea); _totalLinea = value; OnPropertyChanged("TotalLinea"); } } }
        private string _textoLinea;
        /// <summary>
        /// TextoLinea, LineaTextoLote and LineaComentario are free strings; null assigned over text
        /// is a change and records the text as the original.
        /// </summary>
        [DataMember] public string TextoLinea { get { return _textoLinea; } set { if (_textoLinea != value) { ChangeTracker.RecordOriginalValue("TextoLinea", _textoLinea); _textoLinea = value; OnPropertyChanged("TextoLinea"); } } }
        private string _lineaTextoLote;
        [DataMember] public string LineaTextoLote { get { return _lineaTextoLote; } set { if (_lineaTextoLote != value) { ChangeTracker.RecordOriginalValue("LineaTextoLote", _lineaTextoLote); _lineaTextoLote = value; OnPropertyChanged("LineaTextoLote"); } } }
        private string _lineaComentario;
        [DataMember] public string LineaComentario { get { return _lineaComentario; } set { if (_lineaComentario != value) { ChangeTracker.RecordOriginalValue("LineaComentario", _lineaComentario); _lineaComentario = value; OnPropertyChanged("LineaComentario"); } } }
        private decimal? _lineaPrecioUnitario;
        /// <summary>
        /// decimal? comparison lifts decimal !=, so 5.50m over 5.5m is ignored, while null over
        /// 5.5m is a change.
        /// </summary>
        [DataMember] public decimal? LineaPrecioUnitario { get { return _lineaPrecioUnitario; } set { if (_lineaPrecioUnitario != value) { ChangeTracker.RecordOriginalValue("LineaPrecioUnitario", _lineaPrecioUnitario); _lineaPrecioUnitario = value; OnPropertyChanged("LineaPrecioUnitario"); } } }
        private double? _lineaDescuento1;
        /// <summary>
        /// LineaDescuento1 to LineaDescuento3 are double? and follow the same double comparison
        /// rules as the header discounts, plus null handling.
        /// </summary>
        [DataMember] public double? LineaDescuento1 { get { return _lineaDescuento1; } set { if (_lineaDescuento1 != value) { ChangeTracker.RecordOriginalValue("LineaDescuento1", _lineaDescuento1); _lineaDescuento1 = value; OnPropertyChanged("LineaDescuento1"); } } }
        private double? _lineaDescuento2;
        [DataMember] public double? LineaDescuento2 { get { return _lineaDescuento2; } set { if (_lineaDescuento2 != value) { ChangeTracker.RecordOriginalValue("LineaDescuento2", _lineaDescuento2); _lineaDescuento2 = value; OnPropertyChanged("LineaDescuento2"); } } }
        private double? _lineaDescuento3;
        [DataMember] public double? LineaDescuento3 { get { return _lineaDescuento3; } set { if (_lineaDescuento3 != value) { ChangeTracker.RecordOriginalValue("LineaDescuento3", _lineaDescuento3); _lineaDescuento3 = value; OnPropertyChanged("LineaDescuento3"); } } }
        private bool? _lineaCambiarPrecio;
        /// <summary>
        /// bool? has three values, so null, false and true are all distinct: false over null
        /// records null as the original and notifies.
        /// </summary>
        [DataMember] public bool? LineaCambiarPrecio { get { return _lineaCambiarPrecio; } set { if (_lineaCambiarPrecio != value) { ChangeTracker.RecordOriginalValue("LineaCambiarPrecio", _lineaCambiarPrecio); _lineaCambiarPrecio = value; OnPropertyChanged("LineaCambiarPrecio"); } } }
        private bool? _lineaCambiarDescripcion;
        [DataMember] public bool? LineaCambiarDescripcion { get { return _lineaCambiarDescripcion; } set { if (_lineaCambiarDescripcion != value) { ChangeTracker.RecordOriginalValue("LineaCambiarDescripcion", _lineaCambiarDescripcion); _lineaCambiarDescripcion = value; OnPropertyChanged("LineaCambiarDescripcion"); } } }
        private double? _lineaImpuesto;
        /// <summary>
        /// LineaImpuesto is a double?, unlike the header's decimal TotalImpuestos.
        /// </summary>
        [DataMember] public double? LineaImpuesto { get { return _lineaImpuesto; } set { if (_lineaImpuesto != value) { ChangeTracker.RecordOriginalValue("LineaImpuesto", _lineaImpuesto); _lineaImpuesto = value; OnPropertyChanged("LineaImpuesto"); } } }
        private long? _lineaSKUEmpresa;
        /// <summary>
        /// LineaSKUEmpresa is long? and is not linked in code to LineaSKUEmpresaCalidadNombre or
        /// LineaSKUEmpersaCodigoBarras.
        /// </summary>
        [DataMember] public long? LineaSKUEmpresa { get { return _lineaSKUEmpresa; } set { if (_lineaSKUEmpresa != value) { ChangeTracker.RecordOriginalValue("LineaSKUEmpresa", _lineaSKUEmpresa); _lineaSKUEmpresa = value; OnPropertyChanged("LineaSKUEmpresa"); } } }
        private long? _medioPagoID;
        /// <summary>
        /// The MedioPago* columns are nullable too, so a row can carry payment values with no line
        /// values, or neither.
        /// </summary>
        [DataMember] public long? MedioPagoID { get { return _medioPagoID; } set { if (_medioPagoID != value) { ChangeTracker.RecordOriginalValue("MedioPagoID", _medioPagoID); _medioPagoID = value; OnPropertyChanged("MedioPagoID"); } } }
        private int? _tMedioPagoTipo;
        /// <summary>
        /// The name tMedioPagoTipo is kept as it stands in both literals; its int? value has no
        /// range check here.
        /// </summary>
        [DataMember] public int? tMedioPagoTipo { get { return _tMedioPagoTipo; } set { if (_tMedioPagoTipo != value) { ChangeTracker.RecordOriginalValue("tMedioPagoTipo", _tMedioPagoTipo); _tMedioPagoTipo = value; OnPropertyChanged("tMedioPagoTipo"); } } }
        private string _medioPagoTipoNombre;
        [DataMember] public string MedioPagoTipoNombre { get { return _medioPagoTipoNombre; } set { if (_medioPagoTipoNombre != value) { ChangeTracker.RecordOriginalValue("MedioPagoTipoNombre", _medioPagoTipoNombre); _medioPagoTipoNombre = value; OnPropertyChanged("MedioPagoTipoNombre"); } } }
        private long? _medioPagoIDMoneda;
        [DataMember] public long? MedioPagoIDMoneda { get { return _medioPagoIDMoneda; } set { if (_medioPagoIDMoneda != value) { ChangeTracker.RecordOriginalValue("MedioPagoIDMoneda", _medioPagoIDMoneda); _medioPagoIDMoneda = value; OnPropertyChanged("MedioPagoIDMoneda"); } } }
        private decimal? _medioPagoMonto;
        /// <summary>
        /// MedioPagoMonto is a decimal? separate from the header Monto; no sum of payments is
        /// checked against Monto in this class.
        /// </summary>
        [DataMember] public decimal? MedioPagoMonto { get { return _medioPagoMonto; } set { if (_medioPagoMonto != value) { ChangeTracker.RecordOriginalValue("MedioPagoMonto", _medioPagoMonto); _medioPagoMonto = value; OnPropertyChanged("MedioPagoMonto"); } } }
        private string _medioPagoDescripcion;
        [DataMember] public string MedioPagoDescripcion { get { return _medioPagoDescripcion; } set { if (_medioPagoDescripcion != value) { ChangeTracker.RecordOriginalValue("MedioPagoDescripcion", _medioPagoDescripcion); _medioPagoDescripcion = value; OnPropertyChanged("MedioPagoDescripcion"); } } }
        private string _medioPagoTCNroTarjetaCredito;
        [DataMember] public string MedioPagoTCNroTarjetaCredito { get { return _medioPagoTCNroTarjetaCredito; } set { if (_medioPagoTCNroTarjetaCredito != value) { ChangeTracker.RecordOriginalValue("MedioPagoTCNroTarjetaCredito", _medioPagoTCNroTarjetaCredito); _medioPagoTCNroTarjetaCredito = value; OnPropertyChanged("MedioPagoTCNroTarjetaCredito"); } } }
        private string _medioPagoTCTitularTarjeta;
        [DataMember] public string MedioPagoTCTitularTarjeta { get { return _medioPagoTCTitularTarjeta; } set { if (_medioPagoTCTitularTarjeta != value) { ChangeTracker.RecordOriginalValue("MedioPagoTCTitularTarjeta", _medioPagoTCTitularTarjeta); _medioPagoTCTitularTarjeta = value; OnPropertyChanged("MedioPagoTCTitularTarjeta"); } } }
        private string _medioPagoTCNombreTarjeta;
        [DataMember] public string MedioPagoTCNombreTarjeta { get { return _medioPagoTCNombreTarjeta; } set { if (_medioPagoTCNombreTarjeta != value) { ChangeTracker.RecordOriginalValue("MedioPagoTCNombreTarjeta", _medioPagoTCNombreTarjeta); _medioPagoTCNombreTarjeta = value; OnPropertyChanged("MedioPagoTCNombreTarjeta"); } } }
        private string _medioPagoTCCodigoTarjeta;
        [DataMember] public string MedioPagoTCCodigoTarjeta { get { return _medioPagoTCCodigoTarjeta; } set { if (_medioPagoTCCodigoTarjeta != value) { ChangeTracker.RecordOriginalValue("MedioPagoTCCodigoTarjeta", _medioPagoTCCodigoTarjeta); _medioPagoTCCodigoTarjeta = value; OnPropertyChanged("MedioPagoTCCodigoTarjeta"); } } }
        private bool? _medioPagoTCEsDebito;
        /// <summary>
        /// MedioPagoTCEsDebito is bool?, so null, false and true are tracked as three distinct
        /// values.
        /// </summary>
        [DataMember] public bool? MedioPagoTCEsDebito { get { return _medioPagoTCEsDebito; } set { if (_medioPagoTCEsDebito != value) { ChangeTracker.RecordOriginalValue("MedioPagoTCEsDebito", _medioPagoTCEsDebito); _medioPagoTCEsDebito = value; OnPropertyChanged("MedioPagoTCEsDebito"); } } }
        private decimal? _medioPagoValorCotizacion;
        /// <summary>
        /// decimal?, so 1.2500m over 1.25m is skipped while null over 1.25m records a change.
        /// </summary>
        [DataMember] public decimal? MedioPagoValorCotizacion { get { return _medioPagoValorCotizacion; } set { if (_medioPagoValorCotizacion != value) { ChangeTracker.RecordOriginalValue("MedioPagoValorCotizacion", _medioPagoValorCotizacion); _medioPagoValorCotizacion = value; OnPropertyChanged("MedioPagoValorCotizacion"); } } }
        private long? _terminoPagoIDTerminoPago;
        /// <summary>
        /// The three TerminoPago* columns are independent: an ID without code or name, or the
        /// reverse, is accepted by the setters.
        /// </summary>
        [DataMember] public long? TerminoPagoIDTerminoPago { get { return _terminoPagoIDTerminoPago; } set { if (_terminoPagoIDTerminoPago != value) { ChangeTracker.RecordOriginalValue("TerminoPagoIDTerminoPago", _terminoPagoIDTerminoPago); _terminoPagoIDTerminoPago = value; OnPropertyChanged("TerminoPagoIDTerminoPago"); } } }
        private string _terminoPagoTerminoPagoCodigo;
        [DataMember] public string TerminoPagoTerminoPagoCodigo { get { return _terminoPagoTerminoPagoCodigo; } set { if (_terminoPagoTerminoPagoCodigo != value) { ChangeTracker.RecordOriginalValue("TerminoPagoTerminoPagoCodigo", _terminoPagoTerminoPagoCodigo); _terminoPagoTerminoPagoCodigo = value; OnPropertyChanged("TerminoPagoTerminoPagoCodigo"); } } }
        private string _terminoPagoTerminoPagoNombre;
        /// <summary>
        /// Last scalar column; like the others, its name literal must match the property for
        /// tracking and notifications to report it correctly.
        /// </summary>
        [DataMember] public string TerminoPagoTerminoPagoNombre { get { return _terminoPagoTerminoPagoNombre; } set { if (_terminoPagoTerminoPagoNombre != value) { ChangeTracker.RecordOriginalValue("TerminoPagoTerminoPagoNombre", _terminoPagoTerminoPagoNombre); _terminoPagoTerminoPagoNombre = value; OnPropertyChanged("TerminoPagoTerminoPagoNombre"); } } }

        #region ChangeTracking
        /// <summary>
        /// Subscribers attach through INotifyPropertyChanged only; the private event is not a
        /// DataMember, so it is not serialized and a deserialized row starts with no listeners.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading ChangeTracker here creates the tracker if none exists yet, so the first
            // setter call on a new row needs no prior setup.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // Listeners run synchronously after the state update and receive the property name
            // exactly as the setter passed it.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// No state change here: only the scalar path through OnPropertyChanged moves the row to
        /// Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Lazy creation means every setter, even the first on a new row, finds a tracker; the
            // handler is attached once per tracker built here.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // Detaching before replacing stops the old tracker from calling
            // HandleObjectStateChanging on this row; assigning null is allowed and a later read
            // builds a fresh tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        /// <summary>
        /// Set only by the two callbacks below, so it is true just while the serializer is
        /// rebuilding this row.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// Runs after the data members have been read, then enables tracking on the restored
        /// tracker, or on a new one if the data had none, so later writes are tracked.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// Does nothing here; it is virtual so a derived class can release its own references when
        /// the row moves to Deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        /// <summary>
        /// Has no body, so it returns without checking any column.
        /// </summary>
        public void Validate() { }
        /// <summary>
        /// A new empty list on each call, meaning no unique constraints are declared for this row
        /// type.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        /// <summary>
        /// The GetHashCode override below casts ID to int, so ID 5 hashes to 5, and 4294967301
        /// keeps only its low 32 bits and also hashes to 5; an ID of 0 or below uses the reference
        /// hash.
        /// </summary>
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}
