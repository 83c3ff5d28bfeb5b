using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Entities;
using System.Collections.Generic;
using System.Linq;
using static MileLio.Entities.FacturaSelectionData;


namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        #region Nested Types

        private sealed partial class SelectionDataConstructors
        {
            /// <summary>
            /// Expects one group per invoice, where each row repeats the header as the key and may
            /// also carry the columns of one line, one payment mean and one payment term. A row can
            /// hold more than one of these at once, and a row whose line, payment and term IDs are
            /// all null adds no child. An empty group still yields a header with three empty child
            /// sequences. Because the children are lazy queries over g, the group must stay
            /// enumerable for as long as the returned entity's collections are read.
            /// </summary>
            internal FacturaSelectionData factura(IGrouping<FacturaSearchKeyT, FacturaSearchT> g)
            {
                // The key supplies every header value, so fields that differ from row to row must
                // be read from g, not from f. Some mappings cross names: TotalNeto takes
                // TotalNetoSinIVA and SucursalNroRegistroImpositivo takes
                // EmpresaNroRegistroImpositivo. Nullable fields fall back to fixed values. A null
                // tClienteCondicionIVA casts 0 to CondicionIVA. A null loyalty conversion rate or
                // points value becomes 0 through the ?? operator. EnvioVenta is only a stub that
                // carries the ID.
                var f = g.Key;
                // Inside the child projections, Value reads are preconditions. For example, a row
                // with LineaID set but LineaCantidad or LineaEsSalgo null throws
                // InvalidOperationException when the lines are enumerated. The same applies to
                // MedioPagoTipo, MedioPagoMonto and MedioPagoIDMoneda on payment rows, and to
                // TerminoPagoIDMoneda on term rows. Defaults are traced as follows: a null line
                // factor gives 1. A null rubro code gives "" and 42 gives "42". A null TC manual
                // authorization gives true. A null payment exchange rate gives 1.
                // TarjetaCreditoEsDebito is true only for 1, so null or 0 gives false. ValeVendido
                // resolves its document type through Value, but ValeAutoGenerado indexes with its
                // type ID directly.
                var entity = new FacturaSelectionData
                {
                    ID = f.IDDocumento,
                    IDArqueoApertura = f.IDArqueoApertura,
                    VersionApp = f.VersionApp,
                    Manual = f.Manual,
                    Direccion = f.Direccion,
                    IDCliente = f.IDCliente,
                    ClienteNombre = f.ClienteNombre,
                    ClienteMayCodigo = f.ClienteMayCodigo,
                    ClienteEmpresa = f.ClienteEmpresa,
                    ClienteNroDocumento = f.ClienteNroDocumento,
                    ClienteRetailApellido = f.ClienteRetailApellido,
                    ClienteIDTipoDocIdentidad = f.ClienteIDTipoDocIdentidad,
                    ClienteCondicionIVA = (CondicionIVA)f.tClienteCondicionIVA.GetValueOrDefault(),
                    FechaDocumento = f.FechaDocumento,
                    FechaImpresion = f.FechaImpresion,
                    Moneda = monedas[f.IDMoneda].Nombre,
                    IDMoneda = f.IDMoneda,
                    MonedaSimbolo = monedas[f.IDMoneda].Simbolo,
                    SerieInterna = f.SerieInterna,
                    NumeroInterno = f.NumeroInterno,
                    SeriePreImpresaFormVia1 = f.SeriePreImpresaFormVia1,
                    NumeroPreImpresoFormVia1 = f.NumeroPreImpresoFormVia1,
                    SucursalNombre = f.SucursalNombre,
                    TipoDocumentoCondicionIVA = tiposDocumento[f.IDTipoDocumento].CondicionIVA,
                    TipoDocumentoNombre = tiposDocumento[f.IDTipoDocumento].Nombre,
                    TipoDocumentoEsManual = tiposDocumento[f.IDTipoDocumento].Manual,
                    TipoDocumentoModo = tiposDocumento[f.IDTipoDocumento].Modo,
                    TipoDocumentoEsDevolucion = tiposDocumento[f.IDTipoDocumento].EsDevolucion,
                    IDTipoDocumento = f.IDTipoDocumento,
                    Descuento = f.Descuento,
                    DescuentoPromoReglas = f.DescuentoPromoReglas,
                    DescuentoTotalPorcentaje = f.DescuentoTotalPorcentaje,
                    DescuentoTotalPromoFinancierasIVAInc = f.DescuentoTotalPromoFinancierasIVAInc,
                    DescuentoTotalPuntosIVAInc = f.DescuentoTotalPuntosIVAInc,
                    DescuentoTotalPromoReglasIVAInc = f.DescuentoTotalPromoReglasIVAInc,
                    DescuentoTotalPromoReglasSinIVA = f.DescuentoTotalPromoReglasSinIVA,
                    DescuentoTotalUsuarioSinIVA = f.DescuentoTotalUsuarioSinIVA,
                    Monto = f.Monto,
                    TotalImpuestos = f.TotalImpuestos,
                    TotalDescuentos = f.TotalDescuentos,
                    TotalDescuentosSinIVA = f.TotalDescuentosSinIVA,
                    TotalFinalIVAIncl = f.TotalFinalIVAIncl,
                    ImportePendiente = f.ImportePendiente,
                    TotalNeto = f.TotalNetoSinIVA,
                    Redondeo = f.Redondeo,
                    Recargo = f.Recargo,
                    CanalVenta = f.CanalVenta,
                    PeriodoFacturacion = f.PeriodoFacturacion,
                    IntervencionInterfaz = f.IntervencionInterfaz,
                    VendedorNombreUsuario = f.VendedorNombreUser,
                    UltimaReimpresion = f.UltimaReimpresion,
                    Observaciones = f.Observaciones,
                    OrdenCompraCliente = f.OrdenCompraCliente,
                    Suspendida = f.Suspendida,
                    NumRegImpositivo = f.NumRegImpositivo,
                    Mensaje = f.Mensaje,
                    EmpresaNombre = f.EmpresaNombre,
                    NroRegImpositivoSucursal = f.NroRegImpositivoSucursal,
                    CajeroNumero = f.CajeroNumero,
                    CajeroNombre = f.CajeroNombre,
                    CajeroApellido = f.CajeroApellido,
                    IDVendedor = f.IDVendedor,
                    VendedorNumero = f.VendedorNumero,
                    VendedorApellido = f.VendedorApellido,
                    POSNumero = f.POSNumero,
                    CajaAcumulaNombre = f.CajaAcumulaNombre,
                    IDCajaAcumula = f.IDCajaAcumula,
                    TarjetaFidelizacionNombre = f.TarjetaFidelizacionNombre,
                    TarjetaFidelizacionTasaConversionPuntosML = f.TarjetaFidelizacionTasaConversionPuntosML ?? 0,
                    TarjetaFidelizacionTasaConversionMLPuntos = f.TarjetaFidelizacionTasaConversionMLPuntos ?? 0,
                    TarjetaFidelizacionPuntos = f.TarjetaFidelizacionPuntos ?? 0,
                    TarjetaFidelizacionVencimientoPuntos = f.TarjetaFidelizacionVencimientoPuntos,
                    EsReimpresion = f.EsReimpresion,
                    IDSucursalVenta = f.IDSucursalVenta,
                    SucursalVentaNombre = f.SucursalVentaNombre,
                    IDSucursal = f.IDSucursal,
                    SucursalDireccionCalle = f.SucursalDireccionCalle,
                    SucursalDireccionNumero = f.SucursalDireccionNumero,
                    SucursalDireccionApto = f.SucursalDireccionApto,
                    SucursalCodigoValidacionTC = f.SucursalCodigoValidacionTC,
                    SucursalNroRegistroImpositivo = f.EmpresaNroRegistroImpositivo,
                    SucursalTelefono1 = f.SucursalTelefono1,
                    SucursalTelefono2 = f.SucursalTelefono2,
                    FacturaAnulacionSerieInterna = f.FacturaAnulacionSerieInterna,
                    FacturaAnulacionNumeroInterno = f.FacturaAnulacionNumeroInterno,
                    ValorCotizacion = f.ValorCotizacion,
                    CotizacionUSD = f.CotizacionUSD,
                    FactorPuntosGeneradosPromociones = f.FactorPuntosGeneradosPromociones,
                    ExpoClausulaVenta = f.ExpoClausulaVta,
                    ExpoModoVenta = f.ExpoModVta,
                    EnvioVenta = !f.IDEnvioVenta.HasValue ? null : new EnvioVentaSelectionData { ID = f.IDEnvioVenta.Value },
                    ExpoViaTransporte = f.ExpoViaTransporte,
                    _Lineas = g.Where(x => x.LineaID != null).Select(x => new FacturaLineaSelectionData()
                    {
                        ID = x.LineaID.Value,
                        IDFactura = f.IDDocumento,
                        Cantidad = x.LineaCantidad.Value,
                        CalidadSKU = x.LineaCalidadNombre,
                        CodigoSKU = x.LineaCodigoInteno,
                        NombreProducto = x.LineaProductoNombre,
                        CodigoInternoProducto = x.LineaProductoCodigoInterno,
                        Talle = x.LineaTalle,
                        TotalLinea = x.LineaTotal.GetValueOrDefault(),
                        TextoLinea = x.LineaTexto,
                        EsSaldoSKU = x.LineaEsSalgo.Value,
                        TextoLote = x.LineaTextoLote,
                        Comentario = x.LineaComentario,
                        PrecioUnitario = x.LineaPrecioUnitario.GetValueOrDefault(),
                        Descuento = x.LineaDescuento.GetValueOrDefault(),
                        DescuentoPromoReglas = x.LineaDescuentoPromoReglas.GetValueOrDefault(),
                        IDFacturaOrigenVenta = x.LineaIDFacturaOrigenVenta,
                        IsValeAutoGenerado = false,
                        CambiarPrecio = x.LineaCambiarPrecio.GetValueOrDefault(),
                        CambiarDescripcion = x.LineaCambiarDescripcion.GetValueOrDefault(),
                        Impuesto = x.LineaImpuesto.GetValueOrDefault(),
                        ImpuestoInterno = (decimal)x.LineaProductoImpuestoInterno.GetValueOrDefault(),
                        FactorPuntosGeneradosPromociones = x.LineaFactorPuntosGeneradosPromociones.HasValue ? x.LineaFactorPuntosGeneradosPromociones.GetValueOrDefault() : 1,
                        CodigoEscaneado = null,
                        IDSKUEmpresa = x.LineaIDSkuEmpresa,
                        CodigoRubroShopping = x.LineaRubroInterfazShopping is null ? "" : x.LineaRubroInterfazShopping.Value.ToString() ?? "",
                    }).Distinct(),
                    _AllMediosPago = g.Where(x => x.MedioPagoID != null).Select(x => new FacturaMedioPagoSelectionData()
                    {
                        ID = x.MedioPagoID.Value,
                        IDFactura = f.IDDocumento,
                        TipoMedioPago = (TipoMPago)x.MedioPagoTipo.Value,
                        TipoMedioPagoDesc = x.MedioPagoTipoNombre,
                        Moneda = monedas[x.MedioPagoIDMoneda.Value].Nombre,
                        MonedaSimbolo = monedas[x.MedioPagoIDMoneda.Value].Simbolo,
                        MonedaCodigo = monedas[x.MedioPagoIDMoneda.Value].Codigo,
                        Monto = x.MedioPagoMonto.Value,
                        Detalle = x.MedioPagoDescripcion,
                        PrecioUnitarioImpuestoInc = x.MedioPagoValeMontoIVAInc.GetValueOrDefault(),
                        PrecioUnitario = x.MedioPagoValeMontoSinIVA.GetValueOrDefault(),
                        ValeID = x.MedioPagoValeID.GetValueOrDefault(),
                        Impuesto = (decimal)x.MedioPagoValeTasaImpuestoIVA.GetValueOrDefault(),
                        TarjetaCreditoAutorizacionExterna = x.MedioPagoTCAutorizacionExterna.GetValueOrDefault(),
                        TarjetaCreditoAutorizacionManual = x.MedioPagoTCAutorizacionManual.HasValue ? x.MedioPagoTCAutorizacionManual.GetValueOrDefault() : true,
                        TarjetaCreditoMontoInteres = x.MedioPagoTCMontoInteres,
                        Lote = StringUtils.ToStringOrEmpty(x.MedioPagoTCLote),
                        NroAutorizacion = x.MedioPagoTCNroAutorizacion,
                        NroDocumentoIdentidadCliente = x.MedioPagoTCNroDocIdentidad,
                        NroTarjetaCredito = StringUtils.ToStringOrEmpty(x.MedioPagoTCNroTarjetaCredito),
                        NumeroTicket = x.MedioPagoTCNumeroTicket,
                        TitularTarjeta = x.MedioPagoTCTitularTarjeta,
                        CuotasPlan = x.MedioPagoTCCuotasPlan.GetValueOrDefault(),
                        TarjetaCreditoCodigo = x.MedioPagoTCCodigoTarjeta,
                        TarjetaCreditoEsDebito = (x.MedioPagoTCEsDebito.GetValueOrDefault() == 1 && x.MedioPagoTCEsDebito.HasValue),
                        TarjetaNombre = x.MedioPagoTCNombreTarjeta,
                        ValorCotizacion = x.MedioPagoValorCotizacion.HasValue ? x.MedioPagoValorCotizacion.GetValueOrDefault() : 1,
                        TarjetaCreditoCodComercio = x.MedioPagoTCCodComercio,
                        FechaCreacion = x.FechaDocumento,
                    }),
                    TerminosPago = g.Where(x => x.TerminoPagoID != null).Select(x => new FacturaTerminoPagoSelectionData()
                    {
                        ID = x.TerminoPagoID.Value,
                        IDFactura = f.IDDocumento,
                        Descripcion = x.TerminoPagoDescripcion,
                        IDMoneda = x.TerminoPagoIDMoneda.GetValueOrDefault(),
                        IDTerminoPago = x.TerminoPagoIDTerminoPago.GetValueOrDefault(),
                        MonedaNombre = monedas[x.TerminoPagoIDMoneda.Value].Nombre,
                        MonedaSimbolo = monedas[x.TerminoPagoIDMoneda.Value].Simbolo,
                        Monto = x.TerminoPagoMonto.GetValueOrDefault(),
                        TerminoPagoCodigo = x.TerminoPagoTerminoPagoCodigo,
                        TerminoPagoNombre = x.TerminoPagoTerminoPagoNombre,
                        ValorCotizacion = x.TerminoPagoValorCotizacion.GetValueOrDefault()
                    }).Distinct(),
                    ValeAutoGenerado = !f.ValeAutoGeneradoID.HasValue ? null : new FacturaLineaSelectionData()
                    {
                        ID = f.ValeAutoGeneradoID.Value,
                        IDFactura = f.IDDocumento,
                        IsVale = true,
                        IsValeAutoGenerado = true,
                        Cantidad = 1,
                        NombreProducto = tiposDocumento[f.ValeAutogeneradoIDTipoDocumento].Nombre,
                        SerieInternaVale = f.ValeAutogeneradoSerieInterna,
                        NumeroInternoVale = f.ValeAutogeneradoNumeroInterno.GetValueOrDefault(),
                        TotalLinea = f.ValeAutogeneradoMontoIVAInc,
                        ValeVencimiento = f.ValeAutoGeneradoVencimiento,
                        ValeMonedaNombre = monedas[f.ValeAutogeneradoIDMoneda.Value].Nombre,
                        ValeMonedaSimbolo = monedas[f.ValeAutogeneradoIDMoneda.Value].Simbolo,
                        PrecioUnitario = f.ValeAutogeneradoMontoSinIVA,
                        ValeModoImpersion = tiposDocumento[f.ValeAutogeneradoIDTipoDocumento].ModoImpresion,
                        CodigoEscaneado = null
                    },
                    ValeVendido = !f.ValeVendidoID.HasValue ? null : new FacturaLineaSelectionData()
                    {
                        ID = f.ValeVendidoID.Value,
                        IDFactura = f.IDDocumento,
                        IsVale = true,
                        Cantidad = 1,
                        NombreProducto = tiposDocumento[f.ValeVendidoIDTipoDocumento.Value].Nombre,
                        SerieInternaVale = f.ValeVendidoSerieInterna,
                        NumeroInternoVale = f.ValeVendidoNumeroInterno.GetValueOrDefault(),
                        TotalLinea = f.ValeVendidoMontoIVAInc,
                        ValeVencimiento = f.ValeVendidoVencimiento,
                        ValeMonedaNombre = monedas[f.ValeVendidoIDMoneda.Value].Nombre,
                        ValeMonedaSimbolo = monedas[f.ValeVendidoIDMoneda.Value].Simbolo,
                        PrecioUnitario = f.ValeVendidoMontoSinIVA,
                        ValeModoImpersion = tiposDocumento[f.ValeVendidoIDTipoDocumento.Value].ModoImpresion,
                        ValeComentarios = f.ValeVendidoComentarios,
                        CodigoEscaneado = null
                    },
                };
                // Reads back the payment query set in the initializer and wraps it in Distinct, so
                // duplicates from the row fan-out can be dropped. Lines and terms have Distinct
                // applied inline. Distinct uses the default equality of the selection-data types.
                // Since the projection builds new objects, whether repeated rows collapse depends
                // on how FacturaMedioPagoSelectionData defines equality. The wrap is still
                // deferred, so no rows are read here.
                entity._AllMediosPago = entity._AllMediosPago.Distinct();
                // The returned entity holds live queries rather than lists. Each enumeration of
                // _Lineas, _AllMediosPago or TerminosPago re-filters g, repeats the monedas
                // lookups and builds fresh child objects. A caller that needs stable instances or
                // a single pass should materialize them.
                return entity;
            }
        }
        #endregion
    }
}
