namespace MileLio.Commons.Properties {
    // Strongly-typed access to Messages.resx (as the StronglyTypedResourceBuilder writes it).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Messages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Messages() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MileLio.Commons.Properties.Messages", typeof(Messages).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AnulacionFactura_CancelacionValeAutoGenerado_ComentarioConcelacion {
            get { return ResourceManager.GetString("AnulacionFactura_CancelacionValeAutoGenerado_ComentarioConcelacion", resourceCulture); }
        }

        public static string AnulacionFactura_CancelacionValeVendido_ComentarioConcelacion {
            get { return ResourceManager.GetString("AnulacionFactura_CancelacionValeVendido_ComentarioConcelacion", resourceCulture); }
        }

        public static string AnulacionFactura_MedioPago_DescripcionPrefijo {
            get { return ResourceManager.GetString("AnulacionFactura_MedioPago_DescripcionPrefijo", resourceCulture); }
        }

        public static string AnularFactura_TieneValeAutogeneradoYaUsado {
            get { return ResourceManager.GetString("AnularFactura_TieneValeAutogeneradoYaUsado", resourceCulture); }
        }

        public static string AnularFactura_TieneValeVendidoYaUsado {
            get { return ResourceManager.GetString("AnularFactura_TieneValeVendidoYaUsado", resourceCulture); }
        }

        public static string AnularFormulario_DocumentoImpreso {
            get { return ResourceManager.GetString("AnularFormulario_DocumentoImpreso", resourceCulture); }
        }

        public static string AnularFormulario_DocumentoReimpreso {
            get { return ResourceManager.GetString("AnularFormulario_DocumentoReimpreso", resourceCulture); }
        }

        public static string ArqueoCaja_AnteriorAHoy {
            get { return ResourceManager.GetString("ArqueoCaja_AnteriorAHoy", resourceCulture); }
        }

        public static string ArqueoCaja_CajaAlreadyAbierta {
            get { return ResourceManager.GetString("ArqueoCaja_CajaAlreadyAbierta", resourceCulture); }
        }

        public static string ArqueoCaja_CajaAlreadyCerrada {
            get { return ResourceManager.GetString("ArqueoCaja_CajaAlreadyCerrada", resourceCulture); }
        }

        public static string ArqueoCaja_ExisteaperturaOCierreConFechaPosteriorAHoy {
            get { return ResourceManager.GetString("ArqueoCaja_ExisteaperturaOCierreConFechaPosteriorAHoy", resourceCulture); }
        }

        public static string AsignarProductosAEmpresa_EmptyEmpresa {
            get { return ResourceManager.GetString("AsignarProductosAEmpresa_EmptyEmpresa", resourceCulture); }
        }

        public static string AsignarProductosAEmpresa_EmptyImpuesto {
            get { return ResourceManager.GetString("AsignarProductosAEmpresa_EmptyImpuesto", resourceCulture); }
        }

        public static string BadPrinterConfiguration_Fiscal_NoSeriePuertoModelo {
            get { return ResourceManager.GetString("BadPrinterConfiguration_Fiscal_NoSeriePuertoModelo", resourceCulture); }
        }

        public static string BadPrinterConfiguration_MapeoNotFound {
            get { return ResourceManager.GetString("BadPrinterConfiguration_MapeoNotFound", resourceCulture); }
        }

        public static string BadPrinterConfiguration_NoFormulario {
            get { return ResourceManager.GetString("BadPrinterConfiguration_NoFormulario", resourceCulture); }
        }

        public static string BadPrinterConfiguration_Normal_NoImpresora {
            get { return ResourceManager.GetString("BadPrinterConfiguration_Normal_NoImpresora", resourceCulture); }
        }

        public static string CambioClaveUsr_ClaveNuevaVacia {
            get { return ResourceManager.GetString("CambioClaveUsr_ClaveNuevaVacia", resourceCulture); }
        }

        public static string CambioClaveUsr_ClaveViejaIncorrecta {
            get { return ResourceManager.GetString("CambioClaveUsr_ClaveViejaIncorrecta", resourceCulture); }
        }

        public static string CambioClaveUsr_ClaveViejaVacia {
            get { return ResourceManager.GetString("CambioClaveUsr_ClaveViejaVacia", resourceCulture); }
        }

        public static string Cambio_NombreUsuario {
            get { return ResourceManager.GetString("Cambio_NombreUsuario", resourceCulture); }
        }

        public static string CanNotCreateMovimientoStockBeforeCierreStock {
            get { return ResourceManager.GetString("CanNotCreateMovimientoStockBeforeCierreStock", resourceCulture); }
        }

        public static string CanNotCreateMovimientoStockBeforeOpenInventario {
            get { return ResourceManager.GetString("CanNotCreateMovimientoStockBeforeOpenInventario", resourceCulture); }
        }

        public static string CierreCaja_MovimientosRemesaDesc {
            get { return ResourceManager.GetString("CierreCaja_MovimientosRemesaDesc", resourceCulture); }
        }

        public static string CompensacionMedioPago_MontoNoCoincide {
            get { return ResourceManager.GetString("CompensacionMedioPago_MontoNoCoincide", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Error {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Error", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Formulario_ConYSinImpRollo {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Formulario_ConYSinImpRollo", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Formulario_FiscalRepetido {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Formulario_FiscalRepetido", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Formulario_ImpresoraAsignadaMasUnFormulario {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Formulario_ImpresoraAsignadaMasUnFormulario", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_IDImpresoraNotFound {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_IDImpresoraNotFound", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_IDTipoDocNotFound {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_IDTipoDocNotFound", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Impresion {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Impresion", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Imresora_ConYSinImpRollo {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Imresora_ConYSinImpRollo", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_Imresora_CorrelativoYNoCorrelativo {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_Imresora_CorrelativoYNoCorrelativo", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_MapeoImpresoraNotFound {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_MapeoImpresoraNotFound", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_SystemImpresoraNotFound {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_SystemImpresoraNotFound", resourceCulture); }
        }

        public static string ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting {
            get { return ResourceManager.GetString("ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting", resourceCulture); }
        }

        public static string CreacionVale_ClienteNotSetted {
            get { return ResourceManager.GetString("CreacionVale_ClienteNotSetted", resourceCulture); }
        }

        public static string CreacionVale_TipoDocVale_NoDefinido {
            get { return ResourceManager.GetString("CreacionVale_TipoDocVale_NoDefinido", resourceCulture); }
        }

        public static string DevTarjetaCreditoPromo_Observaciones {
            get { return ResourceManager.GetString("DevTarjetaCreditoPromo_Observaciones", resourceCulture); }
        }

        public static string DevTarjetaCreditoPromo_TextoLinea {
            get { return ResourceManager.GetString("DevTarjetaCreditoPromo_TextoLinea", resourceCulture); }
        }

        public static string Dif_Remito_Devolucion_Mercaderia {
            get { return ResourceManager.GetString("Dif_Remito_Devolucion_Mercaderia", resourceCulture); }
        }

        public static string Dif_Remito_Generarcion_Abono {
            get { return ResourceManager.GetString("Dif_Remito_Generarcion_Abono", resourceCulture); }
        }

        public static string Dif_Remito_Rechazo_Falta {
            get { return ResourceManager.GetString("Dif_Remito_Rechazo_Falta", resourceCulture); }
        }

        public static string Dif_Remito_Rechazo_Sobrante {
            get { return ResourceManager.GetString("Dif_Remito_Rechazo_Sobrante", resourceCulture); }
        }

        public static string Dif_Remito_Reenvio {
            get { return ResourceManager.GetString("Dif_Remito_Reenvio", resourceCulture); }
        }

        public static string DocumentoManual_ExisteSerieNumero {
            get { return ResourceManager.GetString("DocumentoManual_ExisteSerieNumero", resourceCulture); }
        }

        public static string EntregaCaja_ArqueoDebeSerCierre {
            get { return ResourceManager.GetString("EntregaCaja_ArqueoDebeSerCierre", resourceCulture); }
        }

        public static string EntregaCaja_CierreYaEntregado {
            get { return ResourceManager.GetString("EntregaCaja_CierreYaEntregado", resourceCulture); }
        }

        public static string Facade_NoPermiso_EntrarEmpresa {
            get { return ResourceManager.GetString("Facade_NoPermiso_EntrarEmpresa", resourceCulture); }
        }

        public static string Facade_NoPermiso_EntrarGrupoComercial {
            get { return ResourceManager.GetString("Facade_NoPermiso_EntrarGrupoComercial", resourceCulture); }
        }

        public static string Facade_NoPermiso_EntrarSucursal {
            get { return ResourceManager.GetString("Facade_NoPermiso_EntrarSucursal", resourceCulture); }
        }

        public static string Facade_POSDeOtraSucursal {
            get { return ResourceManager.GetString("Facade_POSDeOtraSucursal", resourceCulture); }
        }

        public static string Facade_POSFromAnotherSucursal {
            get { return ResourceManager.GetString("Facade_POSFromAnotherSucursal", resourceCulture); }
        }

        public static string Facade_POSInvalido {
            get { return ResourceManager.GetString("Facade_POSInvalido", resourceCulture); }
        }

        public static string Facade_SucursalInvalida {
            get { return ResourceManager.GetString("Facade_SucursalInvalida", resourceCulture); }
        }

        public static string Facade_UsuarioInvalido {
            get { return ResourceManager.GetString("Facade_UsuarioInvalido", resourceCulture); }
        }

        public static string FacturaMedioPago_Vuelto_Desc {
            get { return ResourceManager.GetString("FacturaMedioPago_Vuelto_Desc", resourceCulture); }
        }

        public static string FacturaSelecion_TipoContrDoc_TIpoFacturaSuspendida {
            get { return ResourceManager.GetString("FacturaSelecion_TipoContrDoc_TIpoFacturaSuspendida", resourceCulture); }
        }

        public static string FacturaSelecion_TipoContrDoc_TipoFacturaTemporal {
            get { return ResourceManager.GetString("FacturaSelecion_TipoContrDoc_TipoFacturaTemporal", resourceCulture); }
        }

        public static string FacturacionRemitos_ClienteOEmpresaSinTerminoPagoDef {
            get { return ResourceManager.GetString("FacturacionRemitos_ClienteOEmpresaSinTerminoPagoDef", resourceCulture); }
        }

        public static string Facturacion_AutorizacionValeVencido_Message {
            get { return ResourceManager.GetString("Facturacion_AutorizacionValeVencido_Message", resourceCulture); }
        }

        public static string Facturacion_ConvicionIVA_Inscriptio_RUT_Empresa_Direccion_Empty {
            get { return ResourceManager.GetString("Facturacion_ConvicionIVA_Inscriptio_RUT_Empresa_Direccion_Empty", resourceCulture); }
        }

        public static string Facturacion_DepositoVentasNoConfigurado {
            get { return ResourceManager.GetString("Facturacion_DepositoVentasNoConfigurado", resourceCulture); }
        }

        public static string Facturacion_LimiteEmpleadoMes_MonedaLocal {
            get { return ResourceManager.GetString("Facturacion_LimiteEmpleadoMes_MonedaLocal", resourceCulture); }
        }

        public static string Facturacion_LimiteEmpleadoMes_Unidades {
            get { return ResourceManager.GetString("Facturacion_LimiteEmpleadoMes_Unidades", resourceCulture); }
        }

        public static string Facturacion_LimiteLineas {
            get { return ResourceManager.GetString("Facturacion_LimiteLineas", resourceCulture); }
        }

        public static string Facturacion_SupenderManual {
            get { return ResourceManager.GetString("Facturacion_SupenderManual", resourceCulture); }
        }

        public static string Facturacion_TotalNoPago {
            get { return ResourceManager.GetString("Facturacion_TotalNoPago", resourceCulture); }
        }

        public static string Facturacion_ValeVencidoNoAutorizado {
            get { return ResourceManager.GetString("Facturacion_ValeVencidoNoAutorizado", resourceCulture); }
        }

        public static string Facturacion_ValeVendidoMontoCero {
            get { return ResourceManager.GetString("Facturacion_ValeVendidoMontoCero", resourceCulture); }
        }

        public static string Facturacion_ValeViaConsulta_Message {
            get { return ResourceManager.GetString("Facturacion_ValeViaConsulta_Message", resourceCulture); }
        }

        public static string FacturarRemito_ClienteSuspendido {
            get { return ResourceManager.GetString("FacturarRemito_ClienteSuspendido", resourceCulture); }
        }

        public static string FacturarRemito_RemitoYaFacturado {
            get { return ResourceManager.GetString("FacturarRemito_RemitoYaFacturado", resourceCulture); }
        }

        public static string FingerPrint_YaRegistrada {
            get { return ResourceManager.GetString("FingerPrint_YaRegistrada", resourceCulture); }
        }

        public static string HomeGadgetWindowName {
            get { return ResourceManager.GetString("HomeGadgetWindowName", resourceCulture); }
        }

        public static string ImportRemitos_BarCodesNotFound {
            get { return ResourceManager.GetString("ImportRemitos_BarCodesNotFound", resourceCulture); }
        }

        public static string ImportRemitos_DepositoNotInSucursal {
            get { return ResourceManager.GetString("ImportRemitos_DepositoNotInSucursal", resourceCulture); }
        }

        public static string ImportRemitos_DepositosCodesNotFound {
            get { return ResourceManager.GetString("ImportRemitos_DepositosCodesNotFound", resourceCulture); }
        }

        public static string ImportRemitos_DocumentDateNotDefined {
            get { return ResourceManager.GetString("ImportRemitos_DocumentDateNotDefined", resourceCulture); }
        }

        public static string ImportRemitos_InvalidQty {
            get { return ResourceManager.GetString("ImportRemitos_InvalidQty", resourceCulture); }
        }

        public static string ImportRemitos_MoreThanOneEmpresa {
            get { return ResourceManager.GetString("ImportRemitos_MoreThanOneEmpresa", resourceCulture); }
        }

        public static string ImportRemitos_SucursalCodesNotFound {
            get { return ResourceManager.GetString("ImportRemitos_SucursalCodesNotFound", resourceCulture); }
        }

        public static string ImpresionDocs_DLLNotFound {
            get { return ResourceManager.GetString("ImpresionDocs_DLLNotFound", resourceCulture); }
        }

        public static string ImpresionDocs_DocumentoSerieNumeroNotFound {
            get { return ResourceManager.GetString("ImpresionDocs_DocumentoSerieNumeroNotFound", resourceCulture); }
        }

        public static string ImpresionDocs_MotivoReimpresionNotFound {
            get { return ResourceManager.GetString("ImpresionDocs_MotivoReimpresionNotFound", resourceCulture); }
        }

        public static string ImpresionDocs_ReimprimirOtroPos {
            get { return ResourceManager.GetString("ImpresionDocs_ReimprimirOtroPos", resourceCulture); }
        }

        public static string ImpresionDocumento_Customizada_DLLImplNotFound {
            get { return ResourceManager.GetString("ImpresionDocumento_Customizada_DLLImplNotFound", resourceCulture); }
        }

        public static string ImpresionDocumento_DocumentoYaImpreso {
            get { return ResourceManager.GetString("ImpresionDocumento_DocumentoYaImpreso", resourceCulture); }
        }

        public static string Impresion_TicketCambio_FacturaSuspendida {
            get { return ResourceManager.GetString("Impresion_TicketCambio_FacturaSuspendida", resourceCulture); }
        }

        public static string Impresion_TicketCambio_FacturaTemporal {
            get { return ResourceManager.GetString("Impresion_TicketCambio_FacturaTemporal", resourceCulture); }
        }

        public static string Impresion_TicketCambio_ParamFOOTER_NoDefinido {
            get { return ResourceManager.GetString("Impresion_TicketCambio_ParamFOOTER_NoDefinido", resourceCulture); }
        }

        public static string Impresion_TicketCambio_ParamHEADER_NoDefinido {
            get { return ResourceManager.GetString("Impresion_TicketCambio_ParamHEADER_NoDefinido", resourceCulture); }
        }

        public static string Impuestos_ImplementacionNotFound {
            get { return ResourceManager.GetString("Impuestos_ImplementacionNotFound", resourceCulture); }
        }

        public static string MonedaCodeNotFound {
            get { return ResourceManager.GetString("MonedaCodeNotFound", resourceCulture); }
        }

        public static string MovimientoCaja_CajaAbiertaMasUnMes {
            get { return ResourceManager.GetString("MovimientoCaja_CajaAbiertaMasUnMes", resourceCulture); }
        }

        public static string MovimientoCaja_CajaCerrada {
            get { return ResourceManager.GetString("MovimientoCaja_CajaCerrada", resourceCulture); }
        }

        public static string OrdenEntregaParcialSelection_OrdenGroupText {
            get { return ResourceManager.GetString("OrdenEntregaParcialSelection_OrdenGroupText", resourceCulture); }
        }

        public static string Orden_YaExisteNumeroRemitoIngreso {
            get { return ResourceManager.GetString("Orden_YaExisteNumeroRemitoIngreso", resourceCulture); }
        }

        public static string Pedido_AbrirPedido_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_AbrirPedido_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_AceptarPedido_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_AceptarPedido_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_CerrarPedido_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_CerrarPedido_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_Confirmacion_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_Confirmacion_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_CrearRemito_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_CrearRemito_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_DesconfirmarPedido_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_DesconfirmarPedido_InvalidEstado", resourceCulture); }
        }

        public static string Pedido_Reactivacion_InvalidEstado {
            get { return ResourceManager.GetString("Pedido_Reactivacion_InvalidEstado", resourceCulture); }
        }

        public static string PromocionFinanciera_NuevaPromocion {
            get { return ResourceManager.GetString("PromocionFinanciera_NuevaPromocion", resourceCulture); }
        }

        public static string Recibos_ImporteMayorAlPendiente {
            get { return ResourceManager.GetString("Recibos_ImporteMayorAlPendiente", resourceCulture); }
        }

        public static string Recibos_NoDocumentSelected {
            get { return ResourceManager.GetString("Recibos_NoDocumentSelected", resourceCulture); }
        }

        public static string ReimprecionDocumento_CajaCerrada {
            get { return ResourceManager.GetString("ReimprecionDocumento_CajaCerrada", resourceCulture); }
        }

        public static string ReimprecionDocumento_FacturaDeOtraApertura {
            get { return ResourceManager.GetString("ReimprecionDocumento_FacturaDeOtraApertura", resourceCulture); }
        }

        public static string Remito_Confirmacion_RemitoAlreadyConfmirado {
            get { return ResourceManager.GetString("Remito_Confirmacion_RemitoAlreadyConfmirado", resourceCulture); }
        }

        public static string Remito_DesconfirmarRemito_InvalidEstado {
            get { return ResourceManager.GetString("Remito_DesconfirmarRemito_InvalidEstado", resourceCulture); }
        }

        public static string Remito_Entrega_InvalidEstado {
            get { return ResourceManager.GetString("Remito_Entrega_InvalidEstado", resourceCulture); }
        }

        public static string Remito_Envio_InvalidEstado {
            get { return ResourceManager.GetString("Remito_Envio_InvalidEstado", resourceCulture); }
        }

        public static string Remito_Recepcion_InvalidEstado {
            get { return ResourceManager.GetString("Remito_Recepcion_InvalidEstado", resourceCulture); }
        }

        public static string Remito_Recepcion_UbicacionNoPerteneceADeposito {
            get { return ResourceManager.GetString("Remito_Recepcion_UbicacionNoPerteneceADeposito", resourceCulture); }
        }

        public static string Remito_ResolucionDiferencias_InvalidEstado {
            get { return ResourceManager.GetString("Remito_ResolucionDiferencias_InvalidEstado", resourceCulture); }
        }

        public static string RollBackFactura_SoloManualesONoImpresas {
            get { return ResourceManager.GetString("RollBackFactura_SoloManualesONoImpresas", resourceCulture); }
        }

        public static string RollbackFactura_BorrarFacturaDeOtraCaja {
            get { return ResourceManager.GetString("RollbackFactura_BorrarFacturaDeOtraCaja", resourceCulture); }
        }

        public static string RollbackFactura_BorrarFacturaPaga {
            get { return ResourceManager.GetString("RollbackFactura_BorrarFacturaPaga", resourceCulture); }
        }

        public static string RollbackFactura_ValeAutogeneradoUtilizado {
            get { return ResourceManager.GetString("RollbackFactura_ValeAutogeneradoUtilizado", resourceCulture); }
        }

        public static string RollbackFactura_ValeVendidoUtilizado {
            get { return ResourceManager.GetString("RollbackFactura_ValeVendidoUtilizado", resourceCulture); }
        }

        public static string RollbackRemito_Impreso_EstadoRecepcionado {
            get { return ResourceManager.GetString("RollbackRemito_Impreso_EstadoRecepcionado", resourceCulture); }
        }

        public static string RollbackRemito_Sales_Manual_EstadoRecepcionado {
            get { return ResourceManager.GetString("RollbackRemito_Sales_Manual_EstadoRecepcionado", resourceCulture); }
        }

        public static string RollbackRemito_SucursalOrigenNoCoincide {
            get { return ResourceManager.GetString("RollbackRemito_SucursalOrigenNoCoincide", resourceCulture); }
        }

        public static string SaveOrdenEntrega_FechaEstimadaEntregaMenorQueFechaDoc {
            get { return ResourceManager.GetString("SaveOrdenEntrega_FechaEstimadaEntregaMenorQueFechaDoc", resourceCulture); }
        }

        public static string SaveOrdenEntrega_FechaRecepcionRealEmpty {
            get { return ResourceManager.GetString("SaveOrdenEntrega_FechaRecepcionRealEmpty", resourceCulture); }
        }

        public static string Seguridad_FuncionNombreNotFound {
            get { return ResourceManager.GetString("Seguridad_FuncionNombreNotFound", resourceCulture); }
        }

        public static string Seguridad_GetListaPreciosRequiresLoggedEmpresa {
            get { return ResourceManager.GetString("Seguridad_GetListaPreciosRequiresLoggedEmpresa", resourceCulture); }
        }

        public static string Seguridad_OperationRequiresLoggedSucursal {
            get { return ResourceManager.GetString("Seguridad_OperationRequiresLoggedSucursal", resourceCulture); }
        }

        public static string TomaInventario_InventarioNoFinalizadoParaDeposito {
            get { return ResourceManager.GetString("TomaInventario_InventarioNoFinalizadoParaDeposito", resourceCulture); }
        }
    }
}
