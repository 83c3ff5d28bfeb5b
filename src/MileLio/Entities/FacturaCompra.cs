/*
 * Holds a purchase invoice as a serializable entity that records its own changes. Each scalar
 * setter stores the old value in ChangeTracker before it assigns and raises the change event. Each
 * navigation setter or collection handler keeps both ends of a relationship in step and, once
 * tracking is on, records the additions and removals. The IFactura members present the purchase in
 * the shape of a sale, so code written for sales can read it. CreateFromFacturaVenta copies a
 * filled-in sale into a new purchase and can start tracking at the end.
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
using MileLio.Entities.PresentationModelDefinitions;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Costo))]
    [KnownType(typeof(FacturaCompraLinea))]
    [KnownType(typeof(Orden))]
    [KnownType(typeof(Proveedor))]
    [KnownType(typeof(FacturaCompraVencimiento))]
    public partial class FacturaCompra : Documento, IFactura
    {
        private TrackableCollection<ChequeRecibido> _cheque_Recibido;
        /// <summary>
        /// The setter does nothing when the same reference is assigned. Otherwise it records the
        /// previous collection as the original value, then replaces it. Unlike the collections
        /// below, no CollectionChanged handler is attached, so adding cheques sets no
        /// back-reference.
        /// </summary>
        [DataMember] public TrackableCollection<ChequeRecibido> Cheque_Recibido { get { return _cheque_Recibido; } set { if (_cheque_Recibido != value) { ChangeTracker.RecordOriginalValue("Cheque_Recibido", _cheque_Recibido); _cheque_Recibido = value; OnPropertyChanged("Cheque_Recibido"); } } }
        private decimal _descuento1;
        [DataMember] public decimal Descuento1 { get { return _descuento1; } set { if (_descuento1 != value) { ChangeTracker.RecordOriginalValue("Descuento1", _descuento1); _descuento1 = value; OnPropertyChanged("Descuento1"); } } }
        private decimal _descuento2;
        [DataMember] public decimal Descuento2 { get { return _descuento2; } set { if (_descuento2 != value) { ChangeTracker.RecordOriginalValue("Descuento2", _descuento2); _descuento2 = value; OnPropertyChanged("Descuento2"); } } }
        private string _emisorDireccion;
        [DataMember] public string EmisorDireccion { get { return _emisorDireccion; } set { if (_emisorDireccion != value) { ChangeTracker.RecordOriginalValue("EmisorDireccion", _emisorDireccion); _emisorDireccion = value; OnPropertyChanged("EmisorDireccion"); } } }
        private string _emisorEmpresa;
        [DataMember] public string EmisorEmpresa { get { return _emisorEmpresa; } set { if (_emisorEmpresa != value) { ChangeTracker.RecordOriginalValue("EmisorEmpresa", _emisorEmpresa); _emisorEmpresa = value; OnPropertyChanged("EmisorEmpresa"); } } }
        private string _emisorNumRegImpositivo;
        [DataMember] public string EmisorNumRegImpositivo { get { return _emisorNumRegImpositivo; } set { if (_emisorNumRegImpositivo != value) { ChangeTracker.RecordOriginalValue("EmisorNumRegImpositivo", _emisorNumRegImpositivo); _emisorNumRegImpositivo = value; OnPropertyChanged("EmisorNumRegImpositivo"); } } }
        private DateTime _fechaVencimiento;
        [DataMember] public DateTime FechaVencimiento { get { return _fechaVencimiento; } set { if (_fechaVencimiento != value) { ChangeTracker.RecordOriginalValue("FechaVencimiento", _fechaVencimiento); _fechaVencimiento = value; OnPropertyChanged("FechaVencimiento"); } } }
        private long _iDArqueoApertura;
        [DataMember] public long IDArqueoApertura { get { return _iDArqueoApertura; } set { if (_iDArqueoApertura != value) { ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura); _iDArqueoApertura = value; OnPropertyChanged("IDArqueoApertura"); } } }
        private long? _iDProveedor;
        /// <summary>
        /// If a loaded Proveedor has a different ID from the new value, the reference is dropped
        /// first. FixupProveedor then removes this invoice from that supplier's FacturasCompra, so
        /// the key and the object cannot point at different suppliers. This step is skipped while
        /// deserializing, because the key and the object arrive separately.
        /// </summary>
        [DataMember] public long? IDProveedor { get { return _iDProveedor; } set { if (_iDProveedor != value) { ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor); if (!IsDeserializing && Proveedor != null && Proveedor.IDProveedor != value) Proveedor = null; _iDProveedor = value; OnPropertyChanged("IDProveedor"); } } }
        private long _iDTerminoPago;
        [DataMember] public long IDTerminoPago { get { return _iDTerminoPago; } set { if (_iDTerminoPago != value) { ChangeTracker.RecordOriginalValue("IDTerminoPago", _iDTerminoPago); _iDTerminoPago = value; OnPropertyChanged("IDTerminoPago"); } } }
        private decimal? _importePendiente;
        [DataMember] public decimal? ImportePendiente { get { return _importePendiente; } set { if (_importePendiente != value) { ChangeTracker.RecordOriginalValue("ImportePendiente", _importePendiente); _importePendiente = value; OnPropertyChanged("ImportePendiente"); } } }
        private decimal _monto;
        [DataMember] public decimal Monto { get { return _monto; } set { if (_monto != value) { ChangeTracker.RecordOriginalValue("Monto", _monto); _monto = value; OnPropertyChanged("Monto"); } } }
        private string _observaciones;
        [DataMember] public string Observaciones { get { return _observaciones; } set { if (_observaciones != value) { ChangeTracker.RecordOriginalValue("Observaciones", _observaciones); _observaciones = value; OnPropertyChanged("Observaciones"); } } }
        private string _ratioCostoPlaza;
        [DataMember] public string RatioCostoPlaza { get { return _ratioCostoPlaza; } set { if (_ratioCostoPlaza != value) { ChangeTracker.RecordOriginalValue("RatioCostoPlaza", _ratioCostoPlaza); _ratioCostoPlaza = value; OnPropertyChanged("RatioCostoPlaza"); } } }
        private decimal _totalDescuentos;
        [DataMember] public decimal TotalDescuentos { get { return _totalDescuentos; } set { if (_totalDescuentos != value) { ChangeTracker.RecordOriginalValue("TotalDescuentos", _totalDescuentos); _totalDescuentos = value; OnPropertyChanged("TotalDescuentos"); } } }
        private decimal _totalFinalIvaIncl;
        [DataMember] public decimal TotalFinalIvaIncl { get { return _totalFinalIvaIncl; } set { if (_totalFinalIvaIncl != value) { ChangeTracker.RecordOriginalValue("TotalFinalIvaIncl", _totalFinalIvaIncl); _totalFinalIvaIncl = value; OnPropertyChanged("TotalFinalIvaIncl"); } } }
        private decimal _totalImpuestos;
        [DataMember] public decimal TotalImpuestos { get { return _totalImpuestos; } set { if (_totalImpuestos != value) { ChangeTracker.RecordOriginalValue("TotalImpuestos", _totalImpuestos); _totalImpuestos = value; OnPropertyChanged("TotalImpuestos"); } } }
        private decimal _valorCotizacion;
        [DataMember] public decimal ValorCotizacion { get { return _valorCotizacion; } set { if (_valorCotizacion != value) { ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion); _valorCotizacion = value; OnPropertyChanged("ValorCotizacion"); } } }
        private long? _iDOrden;
        /// <summary>
        /// Works like IDProveedor: a new key that differs from the loaded Orden's IDOrden clears
        /// Orden, which unlinks this invoice from that order's FacturasCompra.
        /// </summary>
        [DataMember] public long? IDOrden { get { return _iDOrden; } set { if (_iDOrden != value) { ChangeTracker.RecordOriginalValue("IDOrden", _iDOrden); if (!IsDeserializing && Orden != null && Orden.IDOrden != value) Orden = null; _iDOrden = value; OnPropertyChanged("IDOrden"); } } }
        private TrackableCollection<Costo> _costosUltimaCompra;
        [DataMember] public TrackableCollection<Costo> CostosUltimaCompra
        {
            // The collection is created on first read, and FixupCostosUltimaCompra is attached
            // only then. Reading the property never returns null.
            get { if (_costosUltimaCompra == null) { _costosUltimaCompra = new TrackableCollection<Costo>(); _costosUltimaCompra.CollectionChanged += FixupCostosUltimaCompra; } return _costosUltimaCompra; }
            // The whole collection may be replaced only while tracking is off or during a manual
            // property set; otherwise this throws. The handler is moved from the old instance to
            // the new one, so items already in the new collection get no fixup.
            set { if (!ReferenceEquals(_costosUltimaCompra, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_costosUltimaCompra != null) _costosUltimaCompra.CollectionChanged -= FixupCostosUltimaCompra; _costosUltimaCompra = value; if (_costosUltimaCompra != null) _costosUltimaCompra.CollectionChanged += FixupCostosUltimaCompra; OnNavigationPropertyChanged("CostosUltimaCompra"); } }
        }
        private TrackableCollection<FacturaCompraLinea> _lineas;
        [DataMember] public TrackableCollection<FacturaCompraLinea> Lineas
        {
            // Created on first read with FixupLineas attached, so every line added later gets its
            // FacturaCompra back-reference.
            get { if (_lineas == null) { _lineas = new TrackableCollection<FacturaCompraLinea>(); _lineas.CollectionChanged += FixupLineas; } return _lineas; }
            // Same replacement rule as CostosUltimaCompra: this throws while tracking is on,
            // unless a manual property set is under way.
            set { if (!ReferenceEquals(_lineas, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_lineas != null) _lineas.CollectionChanged -= FixupLineas; _lineas = value; if (_lineas != null) _lineas.CollectionChanged += FixupLineas; OnNavigationPropertyChanged("Lineas"); } }
        }
        private Orden _orden;
        /// <summary>
        /// The new reference is stored before FixupOrden runs, so the fixup reads the new value
        /// from Orden and gets the old one as its argument. During a manual property set, neither
        /// the fixup nor the notification runs.
        /// </summary>
        [DataMember] public Orden Orden { get { return _orden; } set { if (!ReferenceEquals(_orden, value)) { var previousValue = _orden; _orden = value; if (!ChangeTracker.ManualPropertySet) { FixupOrden(previousValue); OnNavigationPropertyChanged("Orden"); } } } }
        private Proveedor _proveedor;
        /// <summary>
        /// Same pattern as Orden: FixupProveedor moves this invoice between the suppliers'
        /// FacturasCompra and copies the key.
        /// </summary>
        [DataMember] public Proveedor Proveedor { get { return _proveedor; } set { if (!ReferenceEquals(_proveedor, value)) { var previousValue = _proveedor; _proveedor = value; if (!ChangeTracker.ManualPropertySet) { FixupProveedor(previousValue); OnNavigationPropertyChanged("Proveedor"); } } } }
        private TrackableCollection<FacturaCompraVencimiento> _vencimientos;
        [DataMember] public TrackableCollection<FacturaCompraVencimiento> Vencimientos
        {
            // Lazily created with FixupVencimientos attached. Setting it follows the same tracking
            // rule as the other collections.
            get { if (_vencimientos == null) { _vencimientos = new TrackableCollection<FacturaCompraVencimiento>(); _vencimientos.CollectionChanged += FixupVencimientos; } return _vencimientos; }
            set { if (!ReferenceEquals(_vencimientos, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_vencimientos != null) _vencimientos.CollectionChanged -= FixupVencimientos; _vencimientos = value; if (_vencimientos != null) _vencimientos.CollectionChanged += FixupVencimientos; OnNavigationPropertyChanged("Vencimientos"); } }
        }
        /// <summary>
        /// Returns null when no Moneda is loaded, rather than throwing.
        /// </summary>
        public string MonedaSimbolo { get { return Moneda != null ? Moneda.Simbolo : null; } }

        #region IFactura
        // The supplier stands where a sale has the customer; a purchase has no seller, surcharge, rounding or card interest.
        public long Referencia { get { return ID; } }
        /// <summary>
        /// Each TipoDocumento-based member falls back when no document type is loaded: null for the
        /// name, false for the return flag, and the enum default for mode and VAT condition.
        /// </summary>
        public string TipoDocumentoNombre { get { return TipoDocumento != null ? TipoDocumento.Nombre : null; } }
        public bool TipoDocumentoEsDevolucion { get { return TipoDocumento != null && TipoDocumento.EsDevolucion; } }
        public ModoTipoDocumento TipoDocumentoModo { get { return TipoDocumento != null ? TipoDocumento.Modo : default(ModoTipoDocumento); } }
        public CondicionIVA TipoDocumentoCondicionIVA { get { return TipoDocumento != null ? TipoDocumento.CondicionIVA : default(CondicionIVA); } }
        public string NumRegImpositivo { get { return EmisorNumRegImpositivo; } }
        /// <summary>
        /// Priority is the typed company name, then the loaded supplier's ToString(), then null. An
        /// empty EmisorEmpresa counts as absent.
        /// </summary>
        public string ClienteString { get { return !string.IsNullOrEmpty(EmisorEmpresa) ? EmisorEmpresa : (Proveedor != null ? Proveedor.ToString() : null); } }
        public string ClienteNroDocumento { get { return EmisorNumRegImpositivo; } }
        public string ClienteTipoDocIdentidad { get { return null; } }
        public string Direccion { get { return EmisorDireccion; } }
        public string Mensaje { get { return Observaciones; } }
        public string NroFacturaAnulacion { get { return null; } }
        public string VendedorNombreUsuario { get { return null; } }
        public long VendedorNumero { get { return 0; } }
        /// <summary>
        /// A missing ImpuestoIVA gives a rate of 0.
        /// </summary>
        public double ImpuestoEmpresaTasa { get { return ImpuestoIVA != null ? ImpuestoIVA.Tasa : 0; } }
        /// <summary>
        /// The gross amount is rebuilt as total plus discounts. Example: TotalFinalIvaIncl 90 and
        /// TotalDescuentos 10 give bruto 100, so the result is 10 * 100 / 100 = 10. A zero gross
        /// returns 0, because decimal division by zero would throw.
        /// </summary>
        public double DescuentoTotalPorcentaje { get { decimal bruto = TotalFinalIvaIncl + TotalDescuentos; return bruto == 0 ? 0 : (double)(TotalDescuentos * 100 / bruto); } }
        public double DescuentoTotalPorcentajeSinConsiderarVales { get { return DescuentoTotalPorcentaje; } }
        public decimal Recargo { get { return 0; } }
        public decimal Redondeo { get { return 0; } }
        public decimal TotalFinalIVAIncl { get { return TotalFinalIvaIncl; } }
        /// <summary>
        /// Builds a new list on each call, so callers changing the list do not touch Lineas.
        /// Reading Lineas also creates the collection if it was still null.
        /// </summary>
        public List<IFacturaLinea> LineasReales { get { return Lineas.Cast<IFacturaLinea>().ToList(); } }
        /// <summary>
        /// Leaves out every payment whose TipoMPago is Vale and returns a new list. Reading
        /// MediosPago creates it on first use.
        /// </summary>
        public List<IFacturaMedioPago> IFacturaMediosPagoSinVales { get { return MediosPago.Where(x => x.TipoMPago != TipoMPago.Vale).Cast<IFacturaMedioPago>().ToList(); } }
        public decimal GetTotalInteresesPlanesPago() { return 0; }
        #endregion

        /// <summary>
        /// The purchase invoice that the screen fills in the shape of a sale: header, totals, lines, payments and
        /// instalments are copied, and the supplier, its discounts and cost ratio come from the parameters (the typed
        /// name, tax number and address when no supplier is chosen). trackable starts change tracking on the result.
        /// </summary>
        public static FacturaCompra CreateFromFacturaVenta(Factura factura, FacturaCompraParams p, bool trackable)
        {
            // The header is filled through the property setters, so each assignment goes through
            // ChangeTracker.RecordOriginalValue. IDProveedor is set while Proveedor is still null,
            // so no reference is cleared. When a supplier is chosen, its name and tax number win
            // over the typed ones. EmisorDireccion always takes the typed address.
            var fc = new FacturaCompra
            {
                FechaDocumento = factura.FechaDocumento, IDTipoDocumento = factura.IDTipoDocumento, IDEmpresa = factura.IDEmpresa, IDSucursal = factura.IDSucursal,
                IDPOS = factura.IDPOS, IDMoneda = factura.IDMoneda, IDImpuestoIVA = factura.IDImpuestoIVA, SerieInterna = factura.SerieInterna, NumeroInterno = factura.NumeroInterno,
                FechaVencimiento = factura.FechaVencimiento, ValorCotizacion = factura.ValorCotizacion, Observaciones = factura.Observaciones, Monto = factura.Monto,
                TotalImpuestos = factura.TotalImpuestos, TotalDescuentos = factura.TotalDescuentos, TotalFinalIvaIncl = factura.TotalFinalIVAIncl, ImportePendiente = factura.ImportePendiente,
                Descuento1 = p.Descuento1, Descuento2 = p.Descuento2, RatioCostoPlaza = p.RatioCostoPlaza, IDProveedor = p.IDProveedor,
                EmisorEmpresa = p.ProveedorActual != null ? p.ProveedorActual.ToString() : p.NombreEmpresaProveedorManual,
                EmisorNumRegImpositivo = p.ProveedorActual != null ? p.ProveedorActual.NumRegImpositivo : p.RUTProveedorManual,
                EmisorDireccion = p.DireccionProveedorManual
            };
            // Only the first payment term of the sale is used. With none, IDTerminoPago keeps its
            // default 0.
            var termino = factura.TerminosPago.FirstOrDefault();
            if (termino != null) fc.IDTerminoPago = termino.IDTerminoPago;
            // Adding each line fires FixupLineas, which sets the line's FacturaCompra to fc.
            // Tracking has not started yet, so no addition is recorded. IDSKUProductoTMP becomes 0
            // when the sale line has no SKUEmpresa loaded.
            foreach (var l in factura.Lineas)
                fc.Lineas.Add(new FacturaCompraLinea
                {
                    IDSKUEmpresa = l.IDSKUEmpresa, IDSKUProductoTMP = l.SKUEmpresa != null ? l.SKUEmpresa.IDProductoEmpresa : 0, Cantidad = l.Cantidad, PrecioUnitario = l.PrecioUnitario,
                    PrecioUnitarioLista = l.PrecioUnitarioLista, Impuesto = l.Impuesto, TotalLinea = l.TotalLinea, TextoLinea = l.TextoLinea, Comentario = l.Comentario,
                    TextoLote = l.TextoLote, CodigoEscaneado = l.CodigoEscaneado, IDUnidadVenta = l.IDUnidadVenta, PrecioManual = l.PrecioManual
                });
            // Each payment is copied field by field. A null IDTipoMedioPago becomes 0, and a
            // cheque bank ID of 0 becomes null. Adding the payment fires FixupMediosPago, which
            // links it back to fc.
            foreach (var m in factura.MediosPago)
                fc.MediosPago.Add(new FacturaCompraMedioPago
                {
                    IDTipoMedioPago = m.IDTipoMedioPago ?? 0, TipoMedioPago = m.TipoMedioPago, TipoMPago = m.TipoMPago, Descripcion = m.Descripcion, IDMoneda = m.IDMoneda,
                    Moneda = m.Moneda, Monto = m.Monto, ValorCotizacion = m.ValorCotizacion, ChequeIDBanco = m.IDChequeBanco != 0 ? m.IDChequeBanco : (long?)null, ChequeNumero = m.ChequeNumero
                });
            // Each instalment is charged to the sale's branch instead of a value taken from the
            // instalment. FixupVencimientos sets its FacturaCompra to fc.
            foreach (var v in factura.Vencimientos)
                fc.Vencimientos.Add(new FacturaCompraVencimiento { Cuota = v.Cuota, TotalCuotas = v.TotalCuotas, Monto = v.Monto, FechaVencimiento = v.FechaVencimiento, IDSucursalImputacion = factura.IDSucursal });
            // Tracking starts only after the whole graph is built, so the copying above is not
            // recorded as edits.
            if (trackable) fc.StartTracking();
            return fc;
        }

        private TerminoPago _termino_Pago;
        /// <summary>
        /// Same pattern as Orden and Proveedor. FixupTermino_Pago copies the key, but there is no
        /// inverse collection on TerminoPago to update.
        /// </summary>
        [DataMember] public TerminoPago Termino_Pago { get { return _termino_Pago; } set { if (!ReferenceEquals(_termino_Pago, value)) { var previousValue = _termino_Pago; _termino_Pago = value; if (!ChangeTracker.ManualPropertySet) { FixupTermino_Pago(previousValue); OnNavigationPropertyChanged("Termino_Pago"); } } } }
        private TrackableCollection<FacturaCompraMedioPago> _mediosPago;
        [DataMember] public TrackableCollection<FacturaCompraMedioPago> MediosPago
        {
            // Created on first read with FixupMediosPago attached, which gives each added payment
            // its FacturaCompra back-reference.
            get { if (_mediosPago == null) { _mediosPago = new TrackableCollection<FacturaCompraMedioPago>(); _mediosPago.CollectionChanged += FixupMediosPago; } return _mediosPago; }
            // Whole-collection replacement throws while tracking is on, unless a manual property
            // set is under way. The handler follows the new instance.
            set { if (!ReferenceEquals(_mediosPago, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_mediosPago != null) _mediosPago.CollectionChanged -= FixupMediosPago; _mediosPago = value; if (_mediosPago != null) _mediosPago.CollectionChanged += FixupMediosPago; OnNavigationPropertyChanged("MediosPago"); } }
        }
        #region ChangeTracking
        /// <summary>
        /// Empties each collection and sets each reference to null. The reference setters run their
        /// fixups, so this invoice is also removed from the old Orden's and Proveedor's
        /// FacturasCompra.
        /// </summary>
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties(); CostosUltimaCompra.Clear(); Lineas.Clear(); Orden = null; Proveedor = null; Vencimientos.Clear(); Termino_Pago = null; MediosPago.Clear(); }
        private void FixupCostosUltimaCompra(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The back-references already come with the serialized graph, so the handler does
            // nothing while deserializing.
            if (IsDeserializing) return;
            // An added cost gets this invoice as its UltimaCompraDocumento. With tracking on, the
            // item starts tracking if needed and the addition is logged under the collection's
            // name.
            if (e.NewItems != null) foreach (Costo item in e.NewItems) { item.UltimaCompraDocumento = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("CostosUltimaCompra", item); } }
            // A removed cost loses its back-reference only if it still points here. An item that
            // has already been moved to another invoice keeps its new owner. With tracking on, the
            // removal is logged.
            if (e.OldItems != null) foreach (Costo item in e.OldItems) { if (ReferenceEquals(item.UltimaCompraDocumento, this)) item.UltimaCompraDocumento = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("CostosUltimaCompra", item); }
        }
        private void FixupLineas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets FacturaCompra on each added line, starts its tracking if this invoice is
            // tracked, and logs the addition under "Lineas".
            if (e.NewItems != null) foreach (FacturaCompraLinea item in e.NewItems) { item.FacturaCompra = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Lineas", item); } }
            if (e.OldItems != null) foreach (FacturaCompraLinea item in e.OldItems) { if (ReferenceEquals(item.FacturaCompra, this)) item.FacturaCompra = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Lineas", item); }
        }
        /// <summary>
        /// Keeps Orden.FacturasCompra and IDOrden in step with the Orden reference, and maintains
        /// its original value.
        /// </summary>
        private void FixupOrden(Orden previousValue)
        {
            if (IsDeserializing) return;
            // The Contains checks stop a second removal or a duplicate add when the order's
            // collection handler sets Orden back to this invoice.
            if (previousValue != null && previousValue.FacturasCompra.Contains(this)) previousValue.FacturasCompra.Remove(this);
            // Copying the key goes through the IDOrden setter. The IDs match, so that setter does
            // not clear Orden again. Setting Orden to null leaves IDOrden unchanged.
            if (Orden != null) { if (!Orden.FacturasCompra.Contains(this)) Orden.FacturasCompra.Add(this); IDOrden = Orden.IDOrden; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the original reference removes the logged original, so the
                // property no longer counts as changed. Example: A to B records A; B back to A
                // finds A stored and removes the entry. Any other change records the previous
                // value.
                if (ChangeTracker.OriginalValues.ContainsKey("Orden") && ReferenceEquals(ChangeTracker.OriginalValues["Orden"], Orden)) ChangeTracker.OriginalValues.Remove("Orden");
                else ChangeTracker.RecordOriginalValue("Orden", previousValue);
                // A newly linked order that is not tracked yet starts tracking, so its later edits
                // are recorded too.
                if (Orden != null && !Orden.ChangeTracker.ChangeTrackingEnabled) Orden.StartTracking();
            }
        }
        private void FixupProveedor(Proveedor previousValue)
        {
            if (IsDeserializing) return;
            // Moves this invoice from the previous supplier's FacturasCompra to the new one's. The
            // Contains checks keep each list free of duplicates.
            if (previousValue != null && previousValue.FacturasCompra.Contains(this)) previousValue.FacturasCompra.Remove(this);
            // Copies the supplier's key through the IDProveedor setter, which leaves the reference
            // in place because the IDs agree. Setting the supplier to null keeps the old
            // IDProveedor.
            if (Proveedor != null) { if (!Proveedor.FacturasCompra.Contains(this)) Proveedor.FacturasCompra.Add(this); IDProveedor = Proveedor.IDProveedor; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same revert rule as Orden: going back to the original supplier clears the logged
                // value.
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor") && ReferenceEquals(ChangeTracker.OriginalValues["Proveedor"], Proveedor)) ChangeTracker.OriginalValues.Remove("Proveedor");
                else ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled) Proveedor.StartTracking();
            }
        }
        private void FixupVencimientos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Links each added instalment to this invoice, starts its tracking if this invoice is
            // tracked, and logs the addition under "Vencimientos".
            if (e.NewItems != null) foreach (FacturaCompraVencimiento item in e.NewItems) { item.FacturaCompra = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Vencimientos", item); } }
            // Clears the back-reference only on instalments that still point here, and logs the
            // removal when tracked.
            if (e.OldItems != null) foreach (FacturaCompraVencimiento item in e.OldItems) { if (ReferenceEquals(item.FacturaCompra, this)) item.FacturaCompra = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Vencimientos", item); }
        }
        private void FixupTermino_Pago(TerminoPago previousValue)
        {
            if (IsDeserializing) return;
            // Only a non-null term updates IDTerminoPago. Setting the term to null keeps the
            // previous ID.
            if (Termino_Pago != null) { IDTerminoPago = Termino_Pago.IDTerminoPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same revert rule as Orden: restoring the original term removes its logged value.
                // Otherwise the previous term is recorded, and a new untracked term starts
                // tracking.
                if (ChangeTracker.OriginalValues.ContainsKey("Termino_Pago") && ReferenceEquals(ChangeTracker.OriginalValues["Termino_Pago"], Termino_Pago)) ChangeTracker.OriginalValues.Remove("Termino_Pago");
                else ChangeTracker.RecordOriginalValue("Termino_Pago", previousValue);
                if (Termino_Pago != null && !Termino_Pago.ChangeTracker.ChangeTrackingEnabled) Termino_Pago.StartTracking();
            }
        }
        private void FixupMediosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Sets FacturaCompra on each added payment, starts its tracking if needed, and logs
            // the addition under "MediosPago".
            if (e.NewItems != null) foreach (FacturaCompraMedioPago item in e.NewItems) { item.FacturaCompra = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("MediosPago", item); } }
            // Removed payments are unlinked only if they still point at this invoice, and the
            // removal is logged when tracking is on.
            if (e.OldItems != null) foreach (FacturaCompraMedioPago item in e.OldItems) { if (ReferenceEquals(item.FacturaCompra, this)) item.FacturaCompra = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("MediosPago", item); }
        }
        #endregion

        /// <summary>
        /// Adds no checks of its own and runs only the base document's validation.
        /// </summary>
        public override void Validate() { base.Validate(); }
    }
}
