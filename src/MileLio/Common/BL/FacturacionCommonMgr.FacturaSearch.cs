/*
 * Two plain property classes shape the flat rows of the invoice search. FacturaSearchKeyT carries
 * the invoice header, and FacturaSearchT carries one line, one payment and one payment term.
 * Neither has any logic, so their rules live in the types: which members are nullable decides what
 * a row or key can lack, and non-nullable members read their default when not set. In the key,
 * members are grouped by prefix (Cliente, Sucursal, Cajero, Vendedor, TarjetaFidelizacion,
 * FacturaAnulacion, ValeAutogenerado, ValeVendido); in the row, by Linea, MedioPago and
 * TerminoPago.
 */
using System;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Invoice header columns of the flat invoice search rows (the grouping key of SelectionDataConstructors.factura).
        /// </summary>
        internal class FacturaSearchKeyT
        {
            /// <summary>
            /// IDDocumento is a plain long, so every key carries an invoice ID. The till opening,
            /// customer and print date may be null.
            /// </summary>
            public long IDDocumento { get; set; }
            public long? IDArqueoApertura { get; set; }
            public string VersionApp { get; set; }
            public bool Manual { get; set; }
            public string Direccion { get; set; }
            /// <summary>
            /// The customer members are all nullable types or strings, so a key can have no
            /// customer at all.
            /// </summary>
            public long? IDCliente { get; set; }
            public string ClienteNombre { get; set; }
            public string ClienteMayCodigo { get; set; }
            public string ClienteEmpresa { get; set; }
            public string ClienteNroDocumento { get; set; }
            public string ClienteRetailApellido { get; set; }
            public long? ClienteIDTipoDocIdentidad { get; set; }
            /// <summary>
            /// The tax condition is a raw int, like tEstado and tTipoArqueo, which the other
            /// queries here cast to and from their enums.
            /// </summary>
            public int? tClienteCondicionIVA { get; set; }
            public DateTime FechaDocumento { get; set; }
            public DateTime? FechaImpresion { get; set; }
            public long IDMoneda { get; set; }
            public string SerieInterna { get; set; }
            public long NumeroInterno { get; set; }
            public string SeriePreImpresaFormVia1 { get; set; }
            public long? NumeroPreImpresoFormVia1 { get; set; }
            public string SucursalNombre { get; set; }
            public long IDTipoDocumento { get; set; }
            /// <summary>
            /// These three discounts are double, while the money amounts from
            /// DescuentoTotalPromoFinancierasIVAInc on are decimal, so combining them needs an
            /// explicit conversion in C#.
            /// </summary>
            public double Descuento { get; set; }
            public double DescuentoPromoReglas { get; set; }
            public double DescuentoTotalPorcentaje { get; set; }
            public decimal DescuentoTotalPromoFinancierasIVAInc { get; set; }
            /// <summary>
            /// Of the money amounts, only the points discount and ImportePendiente are nullable;
            /// the rest read 0 unless set.
            /// </summary>
            public decimal? DescuentoTotalPuntosIVAInc { get; set; }
            public decimal DescuentoTotalPromoReglasIVAInc { get; set; }
            public decimal DescuentoTotalPromoReglasSinIVA { get; set; }
            public decimal DescuentoTotalUsuarioSinIVA { get; set; }
            public decimal Monto { get; set; }
            public decimal TotalImpuestos { get; set; }
            public decimal TotalDescuentos { get; set; }
            public decimal TotalDescuentosSinIVA { get; set; }
            public decimal TotalFinalIVAIncl { get; set; }
            public decimal? ImportePendiente { get; set; }
            public decimal TotalNetoSinIVA { get; set; }
            public decimal Redondeo { get; set; }
            public decimal Recargo { get; set; }
            public string CanalVenta { get; set; }
            public DateTime? PeriodoFacturacion { get; set; }
            public string IntervencionInterfaz { get; set; }
            public string VendedorNombreUser { get; set; }
            public DateTime? UltimaReimpresion { get; set; }
            public string Observaciones { get; set; }
            public string OrdenCompraCliente { get; set; }
            public bool Suspendida { get; set; }
            public string NumRegImpositivo { get; set; }
            public string Mensaje { get; set; }
            public string EmpresaNombre { get; set; }
            public string NroRegImpositivoSucursal { get; set; }
            /// <summary>
            /// Cashier and seller numbers are plain longs and POSNumero is an int, so they read 0
            /// unless set.
            /// </summary>
            public long CajeroNumero { get; set; }
            public string CajeroNombre { get; set; }
            public string CajeroApellido { get; set; }
            public long IDVendedor { get; set; }
            public long VendedorNumero { get; set; }
            public string VendedorApellido { get; set; }
            public int POSNumero { get; set; }
            public string CajaAcumulaNombre { get; set; }
            public long? IDCajaAcumula { get; set; }
            /// <summary>
            /// Every loyalty-card member is nullable or a string, so a key can leave the whole
            /// group empty.
            /// </summary>
            public string TarjetaFidelizacionNombre { get; set; }
            public decimal? TarjetaFidelizacionTasaConversionPuntosML { get; set; }
            public decimal? TarjetaFidelizacionTasaConversionMLPuntos { get; set; }
            public decimal? TarjetaFidelizacionPuntos { get; set; }
            public DateTime? TarjetaFidelizacionVencimientoPuntos { get; set; }
            public bool EsReimpresion { get; set; }
            /// <summary>
            /// IDSucursalVenta and IDSucursal are separate members, and only IDSucursal is
            /// non-nullable.
            /// </summary>
            public long? IDSucursalVenta { get; set; }
            public string SucursalVentaNombre { get; set; }
            public long IDSucursal { get; set; }
            public string SucursalDireccionCalle { get; set; }
            public string SucursalDireccionNumero { get; set; }
            public string SucursalDireccionApto { get; set; }
            public string SucursalCodigoValidacionTC { get; set; }
            public string EmpresaNroRegistroImpositivo { get; set; }
            public string SucursalTelefono1 { get; set; }
            public string SucursalTelefono2 { get; set; }
            /// <summary>
            /// Both FacturaAnulacion members may be null together.
            /// </summary>
            public string FacturaAnulacionSerieInterna { get; set; }
            public long? FacturaAnulacionNumeroInterno { get; set; }
            /// <summary>
            /// ValorCotizacion is a plain decimal, while CotizacionUSD is nullable.
            /// </summary>
            public decimal ValorCotizacion { get; set; }
            public decimal? CotizacionUSD { get; set; }
            public double FactorPuntosGeneradosPromociones { get; set; }
            public string ExpoClausulaVta { get; set; }
            /// <summary>
            /// ExpoModVta and ExpoViaTransporte are nullable bytes, unlike the int-typed t-members.
            /// </summary>
            public byte? ExpoModVta { get; set; }
            public long? IDEnvioVenta { get; set; }
            public byte? ExpoViaTransporte { get; set; }
            /// <summary>
            /// In the ValeAutogenerado group only the ID, number, expiry and currency are nullable.
            /// The document type and both amounts are plain values that read 0 unless set, so
            /// ValeAutoGeneradoID is the member whose null shows the voucher is absent.
            /// </summary>
            public long? ValeAutoGeneradoID { get; set; }
            public long ValeAutogeneradoIDTipoDocumento { get; set; }
            public string ValeAutogeneradoSerieInterna { get; set; }
            public long? ValeAutogeneradoNumeroInterno { get; set; }
            public decimal ValeAutogeneradoMontoIVAInc { get; set; }
            public DateTime? ValeAutoGeneradoVencimiento { get; set; }
            public long? ValeAutogeneradoIDMoneda { get; set; }
            public decimal ValeAutogeneradoMontoSinIVA { get; set; }
            /// <summary>
            /// In the ValeVendido group the document type is nullable too, but the two amounts
            /// still read 0 unless set; ValeVendidoComentarios exists only in this group.
            /// </summary>
            public long? ValeVendidoID { get; set; }
            public long? ValeVendidoIDTipoDocumento { get; set; }
            public string ValeVendidoSerieInterna { get; set; }
            public long? ValeVendidoNumeroInterno { get; set; }
            public decimal ValeVendidoMontoIVAInc { get; set; }
            public DateTime? ValeVendidoVencimiento { get; set; }
            public long? ValeVendidoIDMoneda { get; set; }
            public decimal ValeVendidoMontoSinIVA { get; set; }
            public string ValeVendidoComentarios { get; set; }
        }

        /// <summary>
        /// One flat invoice search row: header date plus at most one line, one payment and one payment term.
        /// </summary>
        internal class FacturaSearchT
        {
            /// <summary>
            /// Every Linea member is nullable or a string, so a row can hold header data and no
            /// line.
            /// </summary>
            public long? LineaID { get; set; }
            public double? LineaCantidad { get; set; }
            public string LineaCalidadNombre { get; set; }
            public string LineaCodigoInteno { get; set; }
            public string LineaProductoNombre { get; set; }
            public string LineaProductoCodigoInterno { get; set; }
            public string LineaTalle { get; set; }
            public decimal? LineaTotal { get; set; }
            public string LineaTexto { get; set; }
            public bool? LineaEsSalgo { get; set; }
            public string LineaTextoLote { get; set; }
            public string LineaComentario { get; set; }
            public decimal? LineaPrecioUnitario { get; set; }
            public decimal? LineaDescuento { get; set; }
            public double? LineaDescuentoPromoReglas { get; set; }
            public long? LineaIDFacturaOrigenVenta { get; set; }
            public bool? LineaCambiarPrecio { get; set; }
            public bool? LineaCambiarDescripcion { get; set; }
            public decimal? LineaImpuesto { get; set; }
            public double? LineaProductoImpuestoInterno { get; set; }
            public double? LineaFactorPuntosGeneradosPromociones { get; set; }
            public long? LineaIDSkuEmpresa { get; set; }
            public long? LineaRubroInterfazShopping { get; set; }
            /// <summary>
            /// MedioPagoTipo is held as an int, like tMedioPago, which ConsultaMediosPago casts to
            /// TipoMPago.
            /// </summary>
            public long? MedioPagoID { get; set; }
            public int? MedioPagoTipo { get; set; }
            public string MedioPagoTipoNombre { get; set; }
            public long? MedioPagoIDMoneda { get; set; }
            public decimal? MedioPagoMonto { get; set; }
            public string MedioPagoDescripcion { get; set; }
            /// <summary>
            /// The voucher payment amounts come as an IVA-inclusive and a without-IVA pair, as in
            /// the key's voucher groups, with the tax rate as a double.
            /// </summary>
            public decimal? MedioPagoValeMontoIVAInc { get; set; }
            public decimal? MedioPagoValeMontoSinIVA { get; set; }
            public long? MedioPagoValeID { get; set; }
            public double? MedioPagoValeTasaImpuestoIVA { get; set; }
            public bool? MedioPagoTCAutorizacionExterna { get; set; }
            public bool? MedioPagoTCAutorizacionManual { get; set; }
            public decimal? MedioPagoTCMontoInteres { get; set; }
            public int? MedioPagoTCLote { get; set; }
            public string MedioPagoTCNroAutorizacion { get; set; }
            public string MedioPagoTCNroDocIdentidad { get; set; }
            public string MedioPagoTCNroTarjetaCredito { get; set; }
            public string MedioPagoTCNumeroTicket { get; set; }
            public string MedioPagoTCTitularTarjeta { get; set; }
            public int? MedioPagoTCCuotasPlan { get; set; }
            public string MedioPagoTCCodigoTarjeta { get; set; }
            /// <summary>
            /// MedioPagoTCEsDebito is an int? rather than a bool?, unlike the two authorization
            /// flags.
            /// </summary>
            public int? MedioPagoTCEsDebito { get; set; }
            public string MedioPagoTCNombreTarjeta { get; set; }
            public decimal? MedioPagoValorCotizacion { get; set; }
            public string MedioPagoTCCodComercio { get; set; }
            /// <summary>
            /// FechaDocumento is the only non-nullable member of the row, so every row carries the
            /// invoice date even with no line, payment or term.
            /// </summary>
            public DateTime FechaDocumento { get; set; }
            /// <summary>
            /// The TerminoPago members are all nullable or strings, so a row can hold no payment
            /// term. TerminoPagoID and TerminoPagoIDTerminoPago are two separate IDs.
            /// </summary>
            public long? TerminoPagoID { get; set; }
            public string TerminoPagoDescripcion { get; set; }
            public long? TerminoPagoIDMoneda { get; set; }
            public long? TerminoPagoIDTerminoPago { get; set; }
            public decimal? TerminoPagoMonto { get; set; }
            public string TerminoPagoTerminoPagoCodigo { get; set; }
            public string TerminoPagoTerminoPagoNombre { get; set; }
            public decimal? TerminoPagoValorCotizacion { get; set; }
        }
    }
}
