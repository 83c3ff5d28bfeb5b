/*
 * Serializable selection rows for receipt payments, invoice due instalments, purchase invoices and
 * merchandise loans. Each is a flat set of loaded values whose computed properties turn them into
 * labels, amounts or day counts on every read. The instalment and loan rows measure lateness and
 * loan age against today's date, so those values change from day to day without any field
 * changing. The purchase invoice row can also be built from one group of query rows: header values
 * are copied by name and type through reflection, and each line and payment is collected once by
 * ID.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities {
    /// <summary>
    /// Payment line of a receipt, also usable as an IFacturaMedioPago. Several read-only members
    /// mirror stored ones: Descripcion is Detalle, TarjetaCreditoCuotas is CuotasPlan, and
    /// TipoMPago is TipoMedioPago.
    /// </summary>
    [Serializable]
    public class ReciboMedioPagoSelectionData : EntitySelectionData<ReciboMedioPago>, IFacturaMedioPago {

        public ReciboSelectionData Recibo { get; set; }
        public long IDRecibo { get; set; }
        public TipoMPago TipoMedioPago { get; set; }
        public string Moneda { get; set; }
        public string MonedaCodigo { get; set; }
        public decimal Monto { get; set; }
        public string Detalle { get; set; }

        public bool IsVale {
            get { return IsValeMedioPago; }
        }
        /// <summary>
        /// A payment counts as a voucher only when ValeID is positive, so 0 and negative IDs mean
        /// none; IsVale just forwards this.
        /// </summary>
        public bool IsValeMedioPago {
            get {
                return ValeID > 0;
            }
        }
        public long ValeID { get; set; }

        public string Descripcion {
            get { return Detalle; }
        }

        public bool EsTarjetaCredito {
            get { return TipoMedioPago == TipoMPago.TarjetaCredito; }
        }
        public bool EsTarjetaFidelizacion {
            get { return TipoMedioPago == TipoMPago.TarjetaFidelizacion; }
        }

        public decimal ValorCotizacion { get; set; }
        public double? Dato3 { get; set; }
        public string TipoMedioPagoDesc { get; set; }
        public string TipoMedioPagoCodigo { get; set; }
        public string MonedaSimbolo { get; set; }
        public string NroTarjetaCredito { get; set; }
        public bool? TarjetaCreditoAutorizacionExterna { get; set; }
        public bool? TarjetaCreditoAutorizacionManual { get; set; }
        public decimal? TarjetaCreditoMontoInteres { get; set; }

        /// <summary>
        /// Only credit card payments get a voucher type, worked out by
        /// FacturaMedioPago.GetTipoVoucherTC from the external and manual authorization flags,
        /// either of which may be null; every other payment type gives an empty string.
        /// </summary>
        public string TipoAutorizacion {
            get {
                if (TipoMedioPago == TipoMPago.TarjetaCredito) {
                    return FacturaMedioPago.GetTipoVoucherTC(
                        TarjetaCreditoAutorizacionExterna,
                        TarjetaCreditoAutorizacionManual);
                } else {
                    return "";
                }
            }
        }

        public string NroAutorizacion { get; set; }
        public string Lote { get; set; }
        public string NroDocumentoIdentidadCliente { get; set; }
        public string TitularTarjeta { get; set; }
        public string NumeroTicket { get; set; }
        public string TarjetaNombre { get; set; }
        public string TarjetaCreditoCodigo { get; set; }
        public string TarjetaCreditoCodComercio { get; set; }
        public string ChequeBanco { get; set; }
        public string ChequeSerie { get; set; }
        public string ChequeNumero { get; set; }
        public string ChequeTitular { get; set; }
        public int CuotasPlan { get; set; }

        public int TarjetaCreditoCuotas {
            get { return CuotasPlan; }
        }
        public TipoMPago TipoMPago {
            get { return this.TipoMedioPago; }
        }

        public bool TarjetaCreditoEsDebito { get; set; }

        public DateTime FechaCreacion { get; set; }
        public DateTime? ChequeFecha { get; set; }

    }

    /// <summary>
    /// One due instalment of an invoice, with amount, paid amount and dates. On each read it
    /// derives the instalment label, overdue days, pending amount and month labels.
    /// </summary>
    [Serializable]
    public class FacturaVencimientoSelectionData
        : EntitySelectionData<FacturaVencimiento> {

        public long IDFactura { get; set; }
        public bool FacturaEsDevolucion { get; set; }

        public decimal TotalCuotas { get; set; }
        public decimal Cuota { get; set; }
        public decimal Monto { get; set; }
        public decimal MontoPago { get; set; }
        public DateTime FechaVencimiento { get; set; }
        public DateTime? FechaGeneracionDeMora { get; set; }
        public DateTime? FechaSaldado { get; set; }

        /// <summary>
        /// Cuota 2 of TotalCuotas 6 gives "2/6".
        /// </summary>
        public string NroCuotaString {
            get { return StringUtils.FormatString("{0}/{1}", Cuota, TotalCuotas); }
        }
        /// <summary>
        /// Delegates to FacturaVencimiento.CalcularDiasAtrasoActual with the settled and due dates;
        /// VencimientoAtrasado and DiasAtrasadoParaGenerarMora both depend on this being above
        /// zero.
        /// </summary>
        public int DiasAtrasoActual {
            get {
                return FacturaVencimiento.CalcularDiasAtrasoActual(FechaSaldado, FechaVencimiento);
            }
        }
        /// <summary>
        /// Only when overdue, counts whole days up to today's midnight from the last late-fee
        /// generation date, or from the due date if none was recorded. E.g. due 10 days ago with a
        /// fee generated 3 days ago gives 3; an instalment that is not overdue gives 0.
        /// </summary>
        public int DiasAtrasadoParaGenerarMora {
            get {
                if (DiasAtrasoActual > 0) {
                    var fechaAPartir = FechaGeneracionDeMora == null ? 
                        FechaVencimiento : FechaGeneracionDeMora.Value;
                    // Truncation drops any partial day, so a start date with a time of day counts
                    // only completed days.
                    var dias = (int)Math.Truncate((DateTime.Today - fechaAPartir).TotalDays);
                    return dias;
                }
                return 0;
            }
        }
        /// <summary>
        /// Monto 1000 with MontoPago 400 leaves 600; a payment above the amount makes this
        /// negative.
        /// </summary>
        public decimal ImportePendiente {
            get { return Monto - MontoPago; }
        }
        /// <summary>
        /// Return invoices flip the sign, so the 600 above becomes -600 when FacturaEsDevolucion is
        /// set.
        /// </summary>
        public decimal ImportePendienteConSigno {
            get { return ImportePendiente * (FacturaEsDevolucion ? -1 : 1); }
        }
        public string MesVencimiento {
            get { return StringUtils.MonthName(FechaVencimiento.Month); }
        }
        /// <summary>
        /// Builds a sortable year-month key by zero-padding months below 10, then appends the month
        /// name: month 3 of year Y gives "Y03 - " followed by that month's name from
        /// StringUtils.MonthName.
        /// </summary>
        public string AnoMesVencimiento {
            get {
                string ano = FechaVencimiento.Year.ToString();
                string mes;
                if (FechaVencimiento.Month >= 10) {
                    mes = FechaVencimiento.Month.ToString();
                }
                else {
                    mes = "0" + FechaVencimiento.Month.ToString();
                }
                string anomes = ano + mes;

                return string.Format("{0} - {1}", anomes, StringUtils.MonthName(FechaVencimiento.Month));
            }
        }
        public bool VencimientoAtrasado {
            get {
                return DiasAtrasoActual > 0;
            }
        }
        /// <summary>
        /// Overdue shows "Vencido"; otherwise the instalment shows "A Vencer".
        /// </summary>
        public string VencimientoAtrasadoString {
            get {
                return VencimientoAtrasado ? "Vencido" : "A Vencer";
            }
        }

    }

    /// <summary>
    /// Purchase invoice row extending the sales invoice row with supplier, extra discounts, cost
    /// ratio, payment term and warehouse fields.
    /// </summary>
    [Serializable]
    public class FacturaCompraSelectionData  : FacturaSelectionData {

        /// <summary>
        /// Wraps this row's ID as an EntityID typed for FacturaCompra rather than for the base
        /// invoice.
        /// </summary>
        public EntityID<FacturaCompra> GetSelectionEntityID() {
            return new EntityID<FacturaCompra>(this.ID);
        }

        public long? IDProveedor { get; set; }
        public string ProveedorNombre { get; set; }
        public string ProveedorRUT { get; set; }
        public string ProveedorCodigo { get; set; }

        /// <summary>
        /// Descuento2 is a field, not a property, so the name-matching copy in the grouping
        /// constructor cannot reach it and it is set explicitly there.
        /// </summary>
        public double Descuento2;
        public double Descuento3 { get; set; }

        public decimal? RatioCostoPlaza { get; set; }
        
        public string TerminoPagoTerminoPagoCodigo { get; set; }
        public string TerminoPagoTerminoPagoNombre { get; set; }
        public long? TerminoPagoIDMoneda { get; set; }
        public long IDDeposito { get; set; }
        
        public long? TerminoPagoIDTerminoPago { get; set; }        

        public FacturaCompraSelectionData() { }

        /// <summary>
        /// One invoice of the purchase invoice search, from its group of view rows: the group key holds the header, whose
        /// values go to the properties of the same name (IDDocumento is the ID); each row carries one line and/or one
        /// payment, repeated as the view joins them, so both lists are made distinct by ID.
        /// </summary>
        public FacturaCompraSelectionData(object grupo)
        {
            // grupo arrives as object, so the IGrouping<,> interface is found by reflection and
            // its Key is read through it, which also works for groups keyed by anonymous types.
            // grupo must implement IGrouping, or First throws.
            var key = grupo.GetType().GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IGrouping<,>)).GetProperty("Key").GetValue(grupo, null);
            // Copies each key property onto the writable property of the same name on this row.
            // This happens only when the value is non-null and both types match after unwrapping
            // Nullable, e.g. a long key value into a long? property; anything else keeps its
            // default.
            foreach (var kp in key.GetType().GetProperties())
            {
                var p = GetType().GetProperty(kp.Name);
                var v = kp.GetValue(key, null);
                if (p != null && p.CanWrite && v != null && (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) == (Nullable.GetUnderlyingType(kp.PropertyType) ?? kp.PropertyType))
                    p.SetValue(this, v, null);
            }
            // These casts unbox, so the key must hold IDDocumento as a long, Descuento2 as a
            // double and FechaDocumento as a DateTime; a missing column or a null value there
            // throws.
            ID = (long)Valor(key, "IDDocumento");
            ProveedorNombre = (string)Valor(key, "ProveeorNombre");
            Descuento2 = (double)Valor(key, "Descuento2");
            // The document date is reused as FechaCreacion of every payment built below.
            var fecha = (DateTime)Valor(key, "FechaDocumento");
            // The rows are listed once because both the line pass and the payment pass below walk
            // them.
            var filas = ((System.Collections.IEnumerable)grupo).Cast<object>().ToList();
            // Rows without LineaID carry no line. The rest are grouped by LineaID and the first
            // row of each is kept, so a line repeated once per joined payment appears only once.
            // Null numeric and flag columns become 0 or false, the double discount and tax columns
            // are converted to decimal, and each cast needs the exact column type.
            _Lineas = filas.Where(x => Valor(x, "LineaID") != null).GroupBy(x => (long)Valor(x, "LineaID")).Select(g => g.First()).Select(x => new FacturaLineaSelectionData
            {
                ID = (long)Valor(x, "LineaID"), IDFactura = ID, Cantidad = (double?)Valor(x, "LineaCantidad") ?? 0, CalidadSKU = (string)Valor(x, "LineaCalidadNombre"),
                CodigoSKU = (string)Valor(x, "LineaCodigoInteno"), NombreProducto = (string)Valor(x, "LineaProductoNombre"), CodigoInternoProducto = (string)Valor(x, "LineaProductoCodigoInterno"),
                Talle = (string)Valor(x, "LineaTalle"), TotalLinea = (decimal?)Valor(x, "LineaTotal") ?? 0, TextoLinea = (string)Valor(x, "LineaTexto"), TextoLote = (string)Valor(x, "LineaTextoLote"),
                Comentario = (string)Valor(x, "LineaComentario"), PrecioUnitario = (decimal?)Valor(x, "LineaPrecioUnitario") ?? 0, Descuento = (decimal)((double?)Valor(x, "LineaDescuento1") ?? 0),
                Descuento3 = (double?)Valor(x, "LineaDescuento3") ?? 0, CambiarPrecio = (bool?)Valor(x, "LineaCambiarPrecio") ?? false,
                CambiarDescripcion = (bool?)Valor(x, "LineaCambiarDescripcion") ?? false, Impuesto = (decimal)((double?)Valor(x, "LineaImpuesto") ?? 0), IDSKUEmpresa = (long?)Valor(x, "LineaIDSKUEmpresa")
            }).ToList();
            // Same distinct-by-ID pass for payments: a null MedioPagoTipo becomes the TipoMPago
            // with value 0, and a null exchange rate becomes 1.
            _AllMediosPago = filas.Where(x => Valor(x, "MedioPagoID") != null).GroupBy(x => (long)Valor(x, "MedioPagoID")).Select(g => g.First()).Select(x => new FacturaMedioPagoSelectionData
            {
                ID = (long)Valor(x, "MedioPagoID"), IDFactura = ID, TipoMedioPago = (TipoMPago)((int?)Valor(x, "MedioPagoTipo") ?? 0), TipoMedioPagoDesc = (string)Valor(x, "MedioPagoTipoNombre"),
                Monto = (decimal?)Valor(x, "MedioPagoMonto") ?? 0, Detalle = (string)Valor(x, "MedioPagoDescripcion"), NroTarjetaCredito = (string)Valor(x, "MedioPagoTCNroTarjetaCredito"),
                TitularTarjeta = (string)Valor(x, "MedioPagoTCTitularTarjeta"), TarjetaNombre = (string)Valor(x, "MedioPagoTCNombreTarjeta"), TarjetaCreditoCodigo = (string)Valor(x, "MedioPagoTCCodigoTarjeta"),
                TarjetaCreditoEsDebito = (bool?)Valor(x, "MedioPagoTCEsDebito") ?? false, ValorCotizacion = (decimal?)Valor(x, "MedioPagoValorCotizacion") ?? 1, FechaCreacion = fecha
            }).ToList();
        }
        // A column the query does not select reads as empty.
        private static object Valor(object fila, string propiedad) { var p = fila.GetType().GetProperty(propiedad); return p == null ? null : p.GetValue(fila, null); }
    }

    /// <summary>
    /// Merchandise loan row holding branch, warehouse, client and SKU details with the loan state
    /// and date. It adds display helpers for the branch address, the client label, days on loan and
    /// the state text.
    /// </summary>
    [Serializable]
    public class PrestamoMercaderiaSelectionData : EntitySelectionData<PrestamoMercaderia> {

        public PrestamoMercaderiaSelectionData() {
            this.Seleccionado = false;
        }

        public string EmpresaNombre { get; set; }
        public string SucursalNroRegistroImpositivo { get; set; }
        public string UsuarioResponsable { get; set; }
        public string Comentarios { get; set; }

        public long IDSucursal { get; set; }
        public string Sucursal { get; set; }
        public string SucursalTelefono1 { get; set; }
        public string SucursalTelefono2 { get; set; }
        public byte[] LogoSucursal { get; set; }

        public string SucursalDireccionCalle { get; set; }
        public string SucursalDireccionNumero { get; set; }
        public string SucursalDireccionApto { get; set; }
        /// <summary>
        /// Street and number are joined by a space, and the apartment is appended after " / " only
        /// when it is not blank; e.g. street S, number 10, apartment 2 gives "S 10 / 2".
        /// </summary>
        public string SucursalDireccion {
            get {
                return SucursalDireccionCalle + " " +
                    SucursalDireccionNumero +
                    (StringUtils.IsNullOrWhiteSpace(SucursalDireccionApto) ? "" : " / " + SucursalDireccionApto);
            }
        }

        public long IDDeposito { get; set; }
        public string Deposito { get; set; }

        public string ClienteRUT { get; set; }
        public long IDCliente { get; set; }
        public string ClienteNombre { get; set; }
        public string ClienteApellido { get; set; }
        public string ClienteEmpresa { get; set; }
        /// <summary>
        /// Same client label rule as the matter rows: "A B", plus " | C" when a company is set.
        /// </summary>
        public string Cliente {
            get {
                return ClienteNombre + " " + ClienteApellido +
                    (!StringUtils.IsNullOrWhiteSpace(ClienteEmpresa) ? " | " + ClienteEmpresa : "");
            }
        }

        /// <summary>
        /// Counts days only while the goods are still lent. Both ends are at midnight, so the span
        /// is whole days and a loan dated 5 days ago gives 5 whatever its time of day. Any other
        /// state gives 0.
        /// </summary>
        public double DiasPrestado {
            get {
                if (EstadoPrestamo == EstadoPrestamo.Prestado) {
                    var today = DateTime.Today;
                    return Math.Ceiling(today.Subtract(Fecha.Date).TotalDays);
                }
                else {
                    return 0d;
                }
            }
        }

        public EstadoPrestamo EstadoPrestamo { get; set; }
        public DateTime Fecha { get; set; }

        public long IDSKUEmpresa { get; set; }
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public List<SKUEmpresaSelectionData> LstSKUEmpresa { get; set; }

        /// <summary>
        /// The label comes from EstadoPrestamoLabelConverter; the setter discards any assignment.
        /// </summary>
        public string StrEstado {
            get { return new EstadoPrestamoLabelConverter().Convert(this.EstadoPrestamo, null, null, null).ToString(); }
            set { }
        }

        /// <summary>
        /// Prestado reads as a loan, Devuelto and DevueltoParcialmente as a return, and any other
        /// state gives an empty string.
        /// </summary>
        public string StrTipoPrestamo {
            get {
                if (this.EstadoPrestamo == EstadoPrestamo.Prestado)
                    return "PRESTAMO DE MERCADERÍA";
                if (this.EstadoPrestamo == EstadoPrestamo.Devuelto || this.EstadoPrestamo == EstadoPrestamo.DevueltoParcialmente)
                    return "DEVOLUCIÓN DE MERCADERÍA";

                return "";
            }
        }


        public bool Seleccionado { get; set; }
        public double Cantidad { get; set; }

        public string MonedaSimbolo { get; set; }
        public long IDMoneda { get; set; }
        public decimal? PrecioUnitario { get; set; }
    }

}
