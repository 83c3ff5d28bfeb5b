namespace MileLio.Commons.Properties {
    // Strongly-typed access to ExceptionsMsgs.resx (as the StronglyTypedResourceBuilder writes it).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ExceptionsMsgs {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ExceptionsMsgs() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MileLio.Commons.Properties.ExceptionsMsgs", typeof(ExceptionsMsgs).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AnulacionFactura_CajaCerrada {
            get { return ResourceManager.GetString("AnulacionFactura_CajaCerrada", resourceCulture); }
        }

        public static string AnulacionFactura_FacturaValeUsado {
            get { return ResourceManager.GetString("AnulacionFactura_FacturaValeUsado", resourceCulture); }
        }

        public static string AnulacionFactura_FacturaYaAnulada {
            get { return ResourceManager.GetString("AnulacionFactura_FacturaYaAnulada", resourceCulture); }
        }

        public static string AnulacionFactura_PosSinCaja {
            get { return ResourceManager.GetString("AnulacionFactura_PosSinCaja", resourceCulture); }
        }

        public static string AnulacionFactura_TipoDocNoAdmiteCancelacion {
            get { return ResourceManager.GetString("AnulacionFactura_TipoDocNoAdmiteCancelacion", resourceCulture); }
        }

        public static string AnularDocumento_EstadoInvalido {
            get { return ResourceManager.GetString("AnularDocumento_EstadoInvalido", resourceCulture); }
        }

        public static string ArqueoCaja_ValoresNegativos {
            get { return ResourceManager.GetString("ArqueoCaja_ValoresNegativos", resourceCulture); }
        }

        public static string ArticuloDisabled {
            get { return ResourceManager.GetString("ArticuloDisabled", resourceCulture); }
        }

        public static string Caja_Cerrada {
            get { return ResourceManager.GetString("Caja_Cerrada", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_Facturas {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_Facturas", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_Pedidos {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_Pedidos", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_PrestamosMercaderia {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_PrestamosMercaderia", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_Remitos {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_Remitos", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_ReservasMercaderia {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_ReservasMercaderia", resourceCulture); }
        }

        public static string ClienteCommonMgr_DeleteCliente_Vales {
            get { return ResourceManager.GetString("ClienteCommonMgr_DeleteCliente_Vales", resourceCulture); }
        }

        public static string ConfiguracionCommonMgr_DeleteProveedor_Ordenes {
            get { return ResourceManager.GetString("ConfiguracionCommonMgr_DeleteProveedor_Ordenes", resourceCulture); }
        }

        public static string ConfiguracionCommonMgr_DeleteProveedor_Pedidos {
            get { return ResourceManager.GetString("ConfiguracionCommonMgr_DeleteProveedor_Pedidos", resourceCulture); }
        }

        public static string Cotizaciones_EmptyMoneda {
            get { return ResourceManager.GetString("Cotizaciones_EmptyMoneda", resourceCulture); }
        }

        public static string Cotizaciones_EmptySucursal {
            get { return ResourceManager.GetString("Cotizaciones_EmptySucursal", resourceCulture); }
        }

        public static string CreateMovimientoCaja_CajaPOSNull {
            get { return ResourceManager.GetString("CreateMovimientoCaja_CajaPOSNull", resourceCulture); }
        }

        public static string DataBase_Error {
            get { return ResourceManager.GetString("DataBase_Error", resourceCulture); }
        }

        public static string DeleteSKU_SKUUsado {
            get { return ResourceManager.GetString("DeleteSKU_SKUUsado", resourceCulture); }
        }

        public static string DesasignarProductoEmpresa_UsadoEnFacturas {
            get { return ResourceManager.GetString("DesasignarProductoEmpresa_UsadoEnFacturas", resourceCulture); }
        }

        public static string DesasignarProductoEmpresa_UsadoEnPedidos {
            get { return ResourceManager.GetString("DesasignarProductoEmpresa_UsadoEnPedidos", resourceCulture); }
        }

        public static string DesasignarProductoEmpresa_UsadoEnRemitos {
            get { return ResourceManager.GetString("DesasignarProductoEmpresa_UsadoEnRemitos", resourceCulture); }
        }

        public static string DesasignarProductoEmpresa_WithPrecios {
            get { return ResourceManager.GetString("DesasignarProductoEmpresa_WithPrecios", resourceCulture); }
        }

        public static string DevPromoTarjeta_NotConfigured {
            get { return ResourceManager.GetString("DevPromoTarjeta_NotConfigured", resourceCulture); }
        }

        public static string DocumentoPrintPreview_ReportNotConfigured {
            get { return ResourceManager.GetString("DocumentoPrintPreview_ReportNotConfigured", resourceCulture); }
        }

        public static string EliminarFormularios_FacturaNotPrinted {
            get { return ResourceManager.GetString("EliminarFormularios_FacturaNotPrinted", resourceCulture); }
        }

        public static string EntradaSalida_EliminarUltimaSalida {
            get { return ResourceManager.GetString("EntradaSalida_EliminarUltimaSalida", resourceCulture); }
        }

        public static string EntradaSalida_HoraInvalida {
            get { return ResourceManager.GetString("EntradaSalida_HoraInvalida", resourceCulture); }
        }

        public static string EntradaSalida_RegistroCerrado {
            get { return ResourceManager.GetString("EntradaSalida_RegistroCerrado", resourceCulture); }
        }

        public static string EntradaSalida_RegistroDeFaltaExistente {
            get { return ResourceManager.GetString("EntradaSalida_RegistroDeFaltaExistente", resourceCulture); }
        }

        public static string EntradaSalida_RegistroPendiente {
            get { return ResourceManager.GetString("EntradaSalida_RegistroPendiente", resourceCulture); }
        }

        public static string ExistsEmpleadosClasificados {
            get { return ResourceManager.GetString("ExistsEmpleadosClasificados", resourceCulture); }
        }

        public static string ExtornoMovimientoCaja_MovimientoDeOtraCaja {
            get { return ResourceManager.GetString("ExtornoMovimientoCaja_MovimientoDeOtraCaja", resourceCulture); }
        }

        public static string ExtornoMovimientoCaja_MovimientoYaExtornado {
            get { return ResourceManager.GetString("ExtornoMovimientoCaja_MovimientoYaExtornado", resourceCulture); }
        }

        public static string ExtornoMovimientoCaja_NotManualODifCaja {
            get { return ResourceManager.GetString("ExtornoMovimientoCaja_NotManualODifCaja", resourceCulture); }
        }

        public static string Facturacion_DepositoVentasSucursal_MalConfigurado {
            get { return ResourceManager.GetString("Facturacion_DepositoVentasSucursal_MalConfigurado", resourceCulture); }
        }

        public static string Facturacion_Fiscal_IVA_Negativo {
            get { return ResourceManager.GetString("Facturacion_Fiscal_IVA_Negativo", resourceCulture); }
        }

        public static string Facturacion_Manual_Existe_NumeroAnteriorYFechaPosterior {
            get { return ResourceManager.GetString("Facturacion_Manual_Existe_NumeroAnteriorYFechaPosterior", resourceCulture); }
        }

        public static string Facturacion_Manual_Existe_NumeroPosteriorYFechaAnterior {
            get { return ResourceManager.GetString("Facturacion_Manual_Existe_NumeroPosteriorYFechaAnterior", resourceCulture); }
        }

        public static string Facturacion_SelectClienteFacturaCredito {
            get { return ResourceManager.GetString("Facturacion_SelectClienteFacturaCredito", resourceCulture); }
        }

        public static string ImpresionFiscal_NumeroFiscalPosNull {
            get { return ResourceManager.GetString("ImpresionFiscal_NumeroFiscalPosNull", resourceCulture); }
        }

        public static string InvetarioDataImport_CodeNotFound {
            get { return ResourceManager.GetString("InvetarioDataImport_CodeNotFound", resourceCulture); }
        }

        public static string ListaPreciosNoVigente {
            get { return ResourceManager.GetString("ListaPreciosNoVigente", resourceCulture); }
        }

        public static string MovimientoStock_UpdateSignoHavingMovimientos {
            get { return ResourceManager.GetString("MovimientoStock_UpdateSignoHavingMovimientos", resourceCulture); }
        }

        public static string ParameterNotConfigured {
            get { return ResourceManager.GetString("ParameterNotConfigured", resourceCulture); }
        }

        public static string ParameterNotFound {
            get { return ResourceManager.GetString("ParameterNotFound", resourceCulture); }
        }

        public static string PosWithoutCaja {
            get { return ResourceManager.GetString("PosWithoutCaja", resourceCulture); }
        }

        public static string ProductoCommonMgr_DeleteListaPrecios_ListaAsociada {
            get { return ResourceManager.GetString("ProductoCommonMgr_DeleteListaPrecios_ListaAsociada", resourceCulture); }
        }

        public static string ProductoCommonMgr_DeleteListaPrecios_ListaPadre {
            get { return ResourceManager.GetString("ProductoCommonMgr_DeleteListaPrecios_ListaPadre", resourceCulture); }
        }

        public static string RangoFechas_Invalido {
            get { return ResourceManager.GetString("RangoFechas_Invalido", resourceCulture); }
        }

        public static string ReimprimirDocumento_FiscalConFormularios {
            get { return ResourceManager.GetString("ReimprimirDocumento_FiscalConFormularios", resourceCulture); }
        }

        public static string ResolverDiferenciaRemito_DiferenciaSinResolver {
            get { return ResourceManager.GetString("ResolverDiferenciaRemito_DiferenciaSinResolver", resourceCulture); }
        }

        public static string SKUNotFound_CodBarras {
            get { return ResourceManager.GetString("SKUNotFound_CodBarras", resourceCulture); }
        }

        public static string SKUNotPack {
            get { return ResourceManager.GetString("SKUNotPack", resourceCulture); }
        }

        public static string SQLException_UniqueKeyDuplicated {
            get { return ResourceManager.GetString("SQLException_UniqueKeyDuplicated", resourceCulture); }
        }

        public static string SQLException_ValueTooLong {
            get { return ResourceManager.GetString("SQLException_ValueTooLong", resourceCulture); }
        }

        public static string SaveSKU_CodigosBarraEmpty {
            get { return ResourceManager.GetString("SaveSKU_CodigosBarraEmpty", resourceCulture); }
        }

        public static string SaveSucursal_ErrorCajaAcumulaIgualCajaRemesa {
            get { return ResourceManager.GetString("SaveSucursal_ErrorCajaAcumulaIgualCajaRemesa", resourceCulture); }
        }

        public static string SaveSucursal_ErrorOrdenListasPrecios {
            get { return ResourceManager.GetString("SaveSucursal_ErrorOrdenListasPrecios", resourceCulture); }
        }

        public static string ServirPedidoPorProducto_FiltrarPorCalidad {
            get { return ResourceManager.GetString("ServirPedidoPorProducto_FiltrarPorCalidad", resourceCulture); }
        }

        public static string StockTransfer_SameUbicaciones {
            get { return ResourceManager.GetString("StockTransfer_SameUbicaciones", resourceCulture); }
        }

        public static string SucursalSinDepositos {
            get { return ResourceManager.GetString("SucursalSinDepositos", resourceCulture); }
        }

        public static string TXT_LIN_FACTURA_InvalidFormatException {
            get { return ResourceManager.GetString("TXT_LIN_FACTURA_InvalidFormatException", resourceCulture); }
        }

        public static string TXT_LIN_FACTURA_NotDefinedException {
            get { return ResourceManager.GetString("TXT_LIN_FACTURA_NotDefinedException", resourceCulture); }
        }

        public static string TipoMovimientoCaja_NotFound {
            get { return ResourceManager.GetString("TipoMovimientoCaja_NotFound", resourceCulture); }
        }

        public static string couldNotDelete_UsedBy {
            get { return ResourceManager.GetString("couldNotDelete_UsedBy", resourceCulture); }
        }

        public static string resx {
            get { return ResourceManager.GetString("resx", resourceCulture); }
        }

        public static string tipoMovimientoStockUpdateFail {
            get { return ResourceManager.GetString("tipoMovimientoStockUpdateFail", resourceCulture); }
        }
    }
}
