namespace MileLio.Commons.Properties {
    // Strongly-typed access to Enums.resx (as the StronglyTypedResourceBuilder writes it).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Enums {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Enums() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MileLio.Commons.Properties.Enums", typeof(Enums).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AccionTipoRemito_Entregar {
            get { return ResourceManager.GetString("AccionTipoRemito_Entregar", resourceCulture); }
        }

        public static string AccionTipoRemito_Enviar {
            get { return ResourceManager.GetString("AccionTipoRemito_Enviar", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_DEVOLVER_MERCADERIA {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_DEVOLVER_MERCADERIA", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_GENERAR_ABONO_FALTA {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_GENERAR_ABONO_FALTA", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_GENERAR_ABONO_Y_ENVIAR {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_GENERAR_ABONO_Y_ENVIAR", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_GENERAR_REMITO_SOBRA {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_GENERAR_REMITO_SOBRA", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_RECHAZAR_FALTA {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_RECHAZAR_FALTA", resourceCulture); }
        }

        public static string AccionesDiferenciasRemito_RECHAZAR_SOBRANTE {
            get { return ResourceManager.GetString("AccionesDiferenciasRemito_RECHAZAR_SOBRANTE", resourceCulture); }
        }

        public static string Booleano_False {
            get { return ResourceManager.GetString("Booleano_False", resourceCulture); }
        }

        public static string Booleano_True {
            get { return ResourceManager.GetString("Booleano_True", resourceCulture); }
        }

        public static string CERRAR_SIN_SINCRONIZAR {
            get { return ResourceManager.GetString("CERRAR_SIN_SINCRONIZAR", resourceCulture); }
        }

        public static string CLIENTE_EXTRANJERO {
            get { return ResourceManager.GetString("CLIENTE_EXTRANJERO", resourceCulture); }
        }

        public static string ClienteEstadoAvisos_AVISO_ONE {
            get { return ResourceManager.GetString("ClienteEstadoAvisos_AVISO_ONE", resourceCulture); }
        }

        public static string ClienteEstadoAvisos_AVISO_TWO {
            get { return ResourceManager.GetString("ClienteEstadoAvisos_AVISO_TWO", resourceCulture); }
        }

        public static string ClienteEstadoAvisos_CLEARING {
            get { return ResourceManager.GetString("ClienteEstadoAvisos_CLEARING", resourceCulture); }
        }

        public static string ClienteEstadoAvisos_OK {
            get { return ResourceManager.GetString("ClienteEstadoAvisos_OK", resourceCulture); }
        }

        public static string ConfigCodBarraTipoRelleno_NO_RELLENAR {
            get { return ResourceManager.GetString("ConfigCodBarraTipoRelleno_NO_RELLENAR", resourceCulture); }
        }

        public static string ConfigCodBarraTipoRelleno_RELLENAR_DELANTE {
            get { return ResourceManager.GetString("ConfigCodBarraTipoRelleno_RELLENAR_DELANTE", resourceCulture); }
        }

        public static string ConfigCodBarraTipoRelleno_RELLENAR_FINAL {
            get { return ResourceManager.GetString("ConfigCodBarraTipoRelleno_RELLENAR_FINAL", resourceCulture); }
        }

        public static string Dia_Domingo {
            get { return ResourceManager.GetString("Dia_Domingo", resourceCulture); }
        }

        public static string Dia_Jueves {
            get { return ResourceManager.GetString("Dia_Jueves", resourceCulture); }
        }

        public static string Dia_Lunes {
            get { return ResourceManager.GetString("Dia_Lunes", resourceCulture); }
        }

        public static string Dia_Martes {
            get { return ResourceManager.GetString("Dia_Martes", resourceCulture); }
        }

        public static string Dia_Miercoles {
            get { return ResourceManager.GetString("Dia_Miercoles", resourceCulture); }
        }

        public static string Dia_Sabado {
            get { return ResourceManager.GetString("Dia_Sabado", resourceCulture); }
        }

        public static string Dia_Viernes {
            get { return ResourceManager.GetString("Dia_Viernes", resourceCulture); }
        }

        public static string ESTADO_CFE_ACEPTADO {
            get { return ResourceManager.GetString("ESTADO_CFE_ACEPTADO", resourceCulture); }
        }

        public static string ESTADO_CFE_ESPERANDO_RESULTADO {
            get { return ResourceManager.GetString("ESTADO_CFE_ESPERANDO_RESULTADO", resourceCulture); }
        }

        public static string ESTADO_CFE_OBSERVADO {
            get { return ResourceManager.GetString("ESTADO_CFE_OBSERVADO", resourceCulture); }
        }

        public static string ESTADO_CFE_PENDIENTE_FIRMA {
            get { return ResourceManager.GetString("ESTADO_CFE_PENDIENTE_FIRMA", resourceCulture); }
        }

        public static string ESTADO_CFE_RECHAZADO {
            get { return ResourceManager.GetString("ESTADO_CFE_RECHAZADO", resourceCulture); }
        }

        public static string ESTADO_CHEQUE_EMITIDO_CARTERA {
            get { return ResourceManager.GetString("ESTADO_CHEQUE_EMITIDO_CARTERA", resourceCulture); }
        }

        public static string ESTADO_CHEQUE_EMITIDO_COBRADO {
            get { return ResourceManager.GetString("ESTADO_CHEQUE_EMITIDO_COBRADO", resourceCulture); }
        }

        public static string ESTADO_CHEQUE_EMITIDO_CUSTODIA {
            get { return ResourceManager.GetString("ESTADO_CHEQUE_EMITIDO_CUSTODIA", resourceCulture); }
        }

        public static string ESTADO_CHEQUE_EMITIDO_DEPOSITADO {
            get { return ResourceManager.GetString("ESTADO_CHEQUE_EMITIDO_DEPOSITADO", resourceCulture); }
        }

        public static string EstadoCivil_CASADO {
            get { return ResourceManager.GetString("EstadoCivil_CASADO", resourceCulture); }
        }

        public static string EstadoCivil_SOLTERO {
            get { return ResourceManager.GetString("EstadoCivil_SOLTERO", resourceCulture); }
        }

        public static string EstadoPedido_CANCELADO {
            get { return ResourceManager.GetString("EstadoPedido_CANCELADO", resourceCulture); }
        }

        public static string EstadoPedido_CERRADO {
            get { return ResourceManager.GetString("EstadoPedido_CERRADO", resourceCulture); }
        }

        public static string EstadoPedido_CONFIRMADO_SOLICITANTE {
            get { return ResourceManager.GetString("EstadoPedido_CONFIRMADO_SOLICITANTE", resourceCulture); }
        }

        public static string EstadoPedido_NUEVO {
            get { return ResourceManager.GetString("EstadoPedido_NUEVO", resourceCulture); }
        }

        public static string EstadoPedido_PENDIENTE {
            get { return ResourceManager.GetString("EstadoPedido_PENDIENTE", resourceCulture); }
        }

        public static string EstadoPedido_PENDIENTE_BACKORDER {
            get { return ResourceManager.GetString("EstadoPedido_PENDIENTE_BACKORDER", resourceCulture); }
        }

        public static string EstadoPedido_PENDIENTE_SERVIDO {
            get { return ResourceManager.GetString("EstadoPedido_PENDIENTE_SERVIDO", resourceCulture); }
        }

        public static string EstadoPedido_REMITIDO {
            get { return ResourceManager.GetString("EstadoPedido_REMITIDO", resourceCulture); }
        }

        public static string EstadoRemito_CONFIRMADO {
            get { return ResourceManager.GetString("EstadoRemito_CONFIRMADO", resourceCulture); }
        }

        public static string EstadoRemito_ENVIADO {
            get { return ResourceManager.GetString("EstadoRemito_ENVIADO", resourceCulture); }
        }

        public static string EstadoRemito_NUEVO {
            get { return ResourceManager.GetString("EstadoRemito_NUEVO", resourceCulture); }
        }

        public static string EstadoRemito_RECEPCIONADO_CON_DIF {
            get { return ResourceManager.GetString("EstadoRemito_RECEPCIONADO_CON_DIF", resourceCulture); }
        }

        public static string EstadoRemito_RECEPCIONADO_SIN_DIF {
            get { return ResourceManager.GetString("EstadoRemito_RECEPCIONADO_SIN_DIF", resourceCulture); }
        }

        public static string EstadoRemito_RESUELTO {
            get { return ResourceManager.GetString("EstadoRemito_RESUELTO", resourceCulture); }
        }

        public static string EstadoRemito_SURTIDO {
            get { return ResourceManager.GetString("EstadoRemito_SURTIDO", resourceCulture); }
        }

        public static string EstadoSKU_BLOQUEADO_VENTA {
            get { return ResourceManager.GetString("EstadoSKU_BLOQUEADO_VENTA", resourceCulture); }
        }

        public static string EstadoSKU_HABILITADO {
            get { return ResourceManager.GetString("EstadoSKU_HABILITADO", resourceCulture); }
        }

        public static string Lado_DERECHA {
            get { return ResourceManager.GetString("Lado_DERECHA", resourceCulture); }
        }

        public static string Lado_IZQUIERDA {
            get { return ResourceManager.GetString("Lado_IZQUIERDA", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_BANCO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_BANCO", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_DEPOSITO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_DEPOSITO", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_MAPEO_RUBRO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_MAPEO_RUBRO", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_MONEDA {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_MONEDA", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_MOVIMIENTO_CAJA {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_MOVIMIENTO_CAJA", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_MOVIMIENTO_STOCK {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_MOVIMIENTO_STOCK", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_SUCURSAL {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_SUCURSAL", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_TARJETA_CREDITO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_TARJETA_CREDITO", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_TIPO_DOCUMENTO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_TIPO_DOCUMENTO", resourceCulture); }
        }

        public static string MapeCodigosSistemaTipoEntidad_TIPO_MEDIO_PAGO {
            get { return ResourceManager.GetString("MapeCodigosSistemaTipoEntidad_TIPO_MEDIO_PAGO", resourceCulture); }
        }

        public static string Mes_ABRIL {
            get { return ResourceManager.GetString("Mes_ABRIL", resourceCulture); }
        }

        public static string Mes_AGOSTO {
            get { return ResourceManager.GetString("Mes_AGOSTO", resourceCulture); }
        }

        public static string Mes_DICIEMBRE {
            get { return ResourceManager.GetString("Mes_DICIEMBRE", resourceCulture); }
        }

        public static string Mes_ENERO {
            get { return ResourceManager.GetString("Mes_ENERO", resourceCulture); }
        }

        public static string Mes_FEBRERO {
            get { return ResourceManager.GetString("Mes_FEBRERO", resourceCulture); }
        }

        public static string Mes_JULIO {
            get { return ResourceManager.GetString("Mes_JULIO", resourceCulture); }
        }

        public static string Mes_JUNIO {
            get { return ResourceManager.GetString("Mes_JUNIO", resourceCulture); }
        }

        public static string Mes_MARZO {
            get { return ResourceManager.GetString("Mes_MARZO", resourceCulture); }
        }

        public static string Mes_MAYO {
            get { return ResourceManager.GetString("Mes_MAYO", resourceCulture); }
        }

        public static string Mes_NOVIEMBRE {
            get { return ResourceManager.GetString("Mes_NOVIEMBRE", resourceCulture); }
        }

        public static string Mes_OCTUBRE {
            get { return ResourceManager.GetString("Mes_OCTUBRE", resourceCulture); }
        }

        public static string Mes_SETIEMBRE {
            get { return ResourceManager.GetString("Mes_SETIEMBRE", resourceCulture); }
        }

        public static string MostrarProductoRotStock_CodProducto {
            get { return ResourceManager.GetString("MostrarProductoRotStock_CodProducto", resourceCulture); }
        }

        public static string MostrarProductoRotStock_CodYNomProducto {
            get { return ResourceManager.GetString("MostrarProductoRotStock_CodYNomProducto", resourceCulture); }
        }

        public static string MostrarProductoRotStock_NombreProducto {
            get { return ResourceManager.GetString("MostrarProductoRotStock_NombreProducto", resourceCulture); }
        }

        public static string MostrarSKURotStock_CodInterno {
            get { return ResourceManager.GetString("MostrarSKURotStock_CodInterno", resourceCulture); }
        }

        public static string MostrarSKURotStock_CodInternoYTalleColor {
            get { return ResourceManager.GetString("MostrarSKURotStock_CodInternoYTalleColor", resourceCulture); }
        }

        public static string MostrarSKURotStock_TalleColor {
            get { return ResourceManager.GetString("MostrarSKURotStock_TalleColor", resourceCulture); }
        }

        public static string NO_DESEA_SER_REGISTRADO {
            get { return ResourceManager.GetString("NO_DESEA_SER_REGISTRADO", resourceCulture); }
        }

        public static string NO_HAY_TIEMPO_PARA_REGISTRO {
            get { return ResourceManager.GetString("NO_HAY_TIEMPO_PARA_REGISTRO", resourceCulture); }
        }

        public static string OTRO {
            get { return ResourceManager.GetString("OTRO", resourceCulture); }
        }

        public static string PREGUNTAR {
            get { return ResourceManager.GetString("PREGUNTAR", resourceCulture); }
        }

        public static string SINCRONIZAR_SIEMPRE {
            get { return ResourceManager.GetString("SINCRONIZAR_SIEMPRE", resourceCulture); }
        }

        public static string Sexo_FEMENINO {
            get { return ResourceManager.GetString("Sexo_FEMENINO", resourceCulture); }
        }

        public static string Sexo_MASCULINO {
            get { return ResourceManager.GetString("Sexo_MASCULINO", resourceCulture); }
        }

        public static string Sexo_NOSELECCIONADO {
            get { return ResourceManager.GetString("Sexo_NOSELECCIONADO", resourceCulture); }
        }

        public static string Signo_NEGATIVO {
            get { return ResourceManager.GetString("Signo_NEGATIVO", resourceCulture); }
        }

        public static string Signo_POSITIVO {
            get { return ResourceManager.GetString("Signo_POSITIVO", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_ACREEDORES_VARIOS {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_ACREEDORES_VARIOS", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_EMPLEADOS {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_EMPLEADOS", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_MAYORISTA {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_MAYORISTA", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_RETAIL {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_RETAIL", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_GANADA {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_GANADA", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_PERDIDA {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_PERDIDA", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_RECARGOS {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_RECARGOS", resourceCulture); }
        }

        public static string TIPO_CUENTA_CONTABLE_GENERAL_REDONDEOS {
            get { return ResourceManager.GetString("TIPO_CUENTA_CONTABLE_GENERAL_REDONDEOS", resourceCulture); }
        }

        public static string TOCA_ESCAPE {
            get { return ResourceManager.GetString("TOCA_ESCAPE", resourceCulture); }
        }

        public static string TipoArqueo_APERTURA_CAJA {
            get { return ResourceManager.GetString("TipoArqueo_APERTURA_CAJA", resourceCulture); }
        }

        public static string TipoArqueo_CIEGO {
            get { return ResourceManager.GetString("TipoArqueo_CIEGO", resourceCulture); }
        }

        public static string TipoArqueo_CIERRE_CAJA {
            get { return ResourceManager.GetString("TipoArqueo_CIERRE_CAJA", resourceCulture); }
        }

        public static string TipoArqueo_VISTO {
            get { return ResourceManager.GetString("TipoArqueo_VISTO", resourceCulture); }
        }

        public static string TipoCalculoCuotaVendedores_RESERVA {
            get { return ResourceManager.GetString("TipoCalculoCuotaVendedores_RESERVA", resourceCulture); }
        }

        public static string TipoCalculoCuotaVendedores_TOPE {
            get { return ResourceManager.GetString("TipoCalculoCuotaVendedores_TOPE", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_1 {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_1", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_2 {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_2", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_3 {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_3", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_4 {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_4", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_5 {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_5", resourceCulture); }
        }

        public static string TipoConciliacion_CONCILIACION_MANUAL {
            get { return ResourceManager.GetString("TipoConciliacion_CONCILIACION_MANUAL", resourceCulture); }
        }

        public static string TipoConciliacion_CONC_SIN_CONTRAPARTIDA {
            get { return ResourceManager.GetString("TipoConciliacion_CONC_SIN_CONTRAPARTIDA", resourceCulture); }
        }

        public static string TipoConciliacion_SIN_CONCILIAR {
            get { return ResourceManager.GetString("TipoConciliacion_SIN_CONCILIAR", resourceCulture); }
        }

        public static string TipoConexion_Local {
            get { return ResourceManager.GetString("TipoConexion_Local", resourceCulture); }
        }

        public static string TipoConexion_Servidor {
            get { return ResourceManager.GetString("TipoConexion_Servidor", resourceCulture); }
        }

        public static string TipoCuponCredito_MANUAL {
            get { return ResourceManager.GetString("TipoCuponCredito_MANUAL", resourceCulture); }
        }

        public static string TipoCuponCredito_OFFLINE {
            get { return ResourceManager.GetString("TipoCuponCredito_OFFLINE", resourceCulture); }
        }

        public static string TipoCuponCredito_ONLINE {
            get { return ResourceManager.GetString("TipoCuponCredito_ONLINE", resourceCulture); }
        }

        public static string TipoCuponCredito_SISTEMA_EXTERNO {
            get { return ResourceManager.GetString("TipoCuponCredito_SISTEMA_EXTERNO", resourceCulture); }
        }

        public static string TipoDireccion_ENVIO {
            get { return ResourceManager.GetString("TipoDireccion_ENVIO", resourceCulture); }
        }

        public static string TipoDireccion_FACTURACION {
            get { return ResourceManager.GetString("TipoDireccion_FACTURACION", resourceCulture); }
        }

        public static string TipoDocRemitoDestino_NO_FILTRAR {
            get { return ResourceManager.GetString("TipoDocRemitoDestino_NO_FILTRAR", resourceCulture); }
        }

        public static string TipoDocRemitoDestino_SOLO_A_CLIENTES {
            get { return ResourceManager.GetString("TipoDocRemitoDestino_SOLO_A_CLIENTES", resourceCulture); }
        }

        public static string TipoDocRemitoDestino_SOLO_A_SUCURSALES {
            get { return ResourceManager.GetString("TipoDocRemitoDestino_SOLO_A_SUCURSALES", resourceCulture); }
        }

        public static string TipoDocRemitoDestino_SOLO_A_SUCURSALES_CONSIGNACION {
            get { return ResourceManager.GetString("TipoDocRemitoDestino_SOLO_A_SUCURSALES_CONSIGNACION", resourceCulture); }
        }

        public static string TipoDocRemitoDestino_TODAS_LAS_SUCURSALES {
            get { return ResourceManager.GetString("TipoDocRemitoDestino_TODAS_LAS_SUCURSALES", resourceCulture); }
        }

        public static string TipoDoc_FACTURA {
            get { return ResourceManager.GetString("TipoDoc_FACTURA", resourceCulture); }
        }

        public static string TipoDoc_FACTURA_COMPRA {
            get { return ResourceManager.GetString("TipoDoc_FACTURA_COMPRA", resourceCulture); }
        }

        public static string TipoDoc_HOJA_RUTA {
            get { return ResourceManager.GetString("TipoDoc_HOJA_RUTA", resourceCulture); }
        }

        public static string TipoDoc_Otros {
            get { return ResourceManager.GetString("TipoDoc_Otros", resourceCulture); }
        }

        public static string TipoDoc_PEDIDO {
            get { return ResourceManager.GetString("TipoDoc_PEDIDO", resourceCulture); }
        }

        public static string TipoDoc_RECIBO {
            get { return ResourceManager.GetString("TipoDoc_RECIBO", resourceCulture); }
        }

        public static string TipoDoc_RECIBO_COMPRA {
            get { return ResourceManager.GetString("TipoDoc_RECIBO_COMPRA", resourceCulture); }
        }

        public static string TipoDoc_REMITO {
            get { return ResourceManager.GetString("TipoDoc_REMITO", resourceCulture); }
        }

        public static string TipoDoc_VALE {
            get { return ResourceManager.GetString("TipoDoc_VALE", resourceCulture); }
        }

        public static string TipoDocumento_CierreZ_Code {
            get { return ResourceManager.GetString("TipoDocumento_CierreZ_Code", resourceCulture); }
        }

        public static string TipoDocumento_PedidoCliente_Code {
            get { return ResourceManager.GetString("TipoDocumento_PedidoCliente_Code", resourceCulture); }
        }

        public static string TipoDocumento_PedidoConsignacion_Code {
            get { return ResourceManager.GetString("TipoDocumento_PedidoConsignacion_Code", resourceCulture); }
        }

        public static string TipoDocumento_PedidoExterno_Code {
            get { return ResourceManager.GetString("TipoDocumento_PedidoExterno_Code", resourceCulture); }
        }

        public static string TipoDocumento_PedidoInterno_Code {
            get { return ResourceManager.GetString("TipoDocumento_PedidoInterno_Code", resourceCulture); }
        }

        public static string TipoDocumento_PrestamoMercaderia_Code {
            get { return ResourceManager.GetString("TipoDocumento_PrestamoMercaderia_Code", resourceCulture); }
        }

        public static string TipoDocumento_TicketCambio_Code {
            get { return ResourceManager.GetString("TipoDocumento_TicketCambio_Code", resourceCulture); }
        }

        public static string TipoListaPrecios_COSTO {
            get { return ResourceManager.GetString("TipoListaPrecios_COSTO", resourceCulture); }
        }

        public static string TipoListaPrecios_MAYORISTA {
            get { return ResourceManager.GetString("TipoListaPrecios_MAYORISTA", resourceCulture); }
        }

        public static string TipoListaPrecios_PUBLICO {
            get { return ResourceManager.GetString("TipoListaPrecios_PUBLICO", resourceCulture); }
        }

        public static string TipoPreciosLista_COMUN {
            get { return ResourceManager.GetString("TipoPreciosLista_COMUN", resourceCulture); }
        }

        public static string TipoPreciosLista_PORCENTAJE {
            get { return ResourceManager.GetString("TipoPreciosLista_PORCENTAJE", resourceCulture); }
        }

        public static string TipoRedondeo_CENTECIMAS {
            get { return ResourceManager.GetString("TipoRedondeo_CENTECIMAS", resourceCulture); }
        }

        public static string TipoRedondeo_CENTENAS {
            get { return ResourceManager.GetString("TipoRedondeo_CENTENAS", resourceCulture); }
        }

        public static string TipoRedondeo_CUARTOS {
            get { return ResourceManager.GetString("TipoRedondeo_CUARTOS", resourceCulture); }
        }

        public static string TipoRedondeo_DECENAS {
            get { return ResourceManager.GetString("TipoRedondeo_DECENAS", resourceCulture); }
        }

        public static string TipoRedondeo_DECIMAS {
            get { return ResourceManager.GetString("TipoRedondeo_DECIMAS", resourceCulture); }
        }

        public static string TipoRedondeo_ENTEROS {
            get { return ResourceManager.GetString("TipoRedondeo_ENTEROS", resourceCulture); }
        }

        public static string TipoRedondeo_ENTERO_ANTERIOR {
            get { return ResourceManager.GetString("TipoRedondeo_ENTERO_ANTERIOR", resourceCulture); }
        }

        public static string TipoRedondeo_MEDIAS_DECIMAS {
            get { return ResourceManager.GetString("TipoRedondeo_MEDIAS_DECIMAS", resourceCulture); }
        }

        public static string TipoRedondeo_MEDIOS_ENTEROS {
            get { return ResourceManager.GetString("TipoRedondeo_MEDIOS_ENTEROS", resourceCulture); }
        }

        public static string TipoRedondeo_NINGUNO {
            get { return ResourceManager.GetString("TipoRedondeo_NINGUNO", resourceCulture); }
        }

        public static string TipoRegla_FACTURA_ENCARGADO {
            get { return ResourceManager.GetString("TipoRegla_FACTURA_ENCARGADO", resourceCulture); }
        }

        public static string TipoRegla_FACTURA_VENDEDOR {
            get { return ResourceManager.GetString("TipoRegla_FACTURA_VENDEDOR", resourceCulture); }
        }

        public static string TipoRegla_MES_ENCARGADO {
            get { return ResourceManager.GetString("TipoRegla_MES_ENCARGADO", resourceCulture); }
        }

        public static string TipoRegla_MES_VENDEDOR {
            get { return ResourceManager.GetString("TipoRegla_MES_VENDEDOR", resourceCulture); }
        }

        public static string TipoSucursal_EXCLUSIVO {
            get { return ResourceManager.GetString("TipoSucursal_EXCLUSIVO", resourceCulture); }
        }

        public static string TipoSucursal_INTERFAZ {
            get { return ResourceManager.GetString("TipoSucursal_INTERFAZ", resourceCulture); }
        }

        public static string TipoSucursal_MAYORISTA {
            get { return ResourceManager.GetString("TipoSucursal_MAYORISTA", resourceCulture); }
        }

        public static string TipoSucursal_MULTIMARCA {
            get { return ResourceManager.GetString("TipoSucursal_MULTIMARCA", resourceCulture); }
        }

        public static string TipoSucursal_OTRO {
            get { return ResourceManager.GetString("TipoSucursal_OTRO", resourceCulture); }
        }

        public static string TipoSucursal_OUTLET {
            get { return ResourceManager.GetString("TipoSucursal_OUTLET", resourceCulture); }
        }

        public static string TipoValorArqueo_MEDIO {
            get { return ResourceManager.GetString("TipoValorArqueo_MEDIO", resourceCulture); }
        }

        public static string TipoValorArqueo_MANUAL {
            get { return ResourceManager.GetString("TipoValorArqueo_MANUAL", resourceCulture); }
        }

        public static string TipoValorArqueo_Especial {
            get { return ResourceManager.GetString("TipoValorArqueo_Especial", resourceCulture); }
        }

        public static string TipoOrden_ORDEN {
            get { return ResourceManager.GetString("TipoOrden_ORDEN", resourceCulture); }
        }

        public static string TipoOrden_REMITO_INGRESO {
            get { return ResourceManager.GetString("TipoOrden_REMITO_INGRESO", resourceCulture); }
        }

        public static string EstadoPrestamo_Prestado {
            get { return ResourceManager.GetString("EstadoPrestamo_Prestado", resourceCulture); }
        }

        public static string EstadoPrestamo_DevueltoParcialmente {
            get { return ResourceManager.GetString("EstadoPrestamo_DevueltoParcialmente", resourceCulture); }
        }

        public static string EstadoPrestamo_Devuelto {
            get { return ResourceManager.GetString("EstadoPrestamo_Devuelto", resourceCulture); }
        }

        public static string TemporalidadProducto_MODA_CONTINUO {
            get { return ResourceManager.GetString("TemporalidadProducto_MODA_CONTINUO", resourceCulture); }
        }

        public static string TemporalidadProducto_BASICO {
            get { return ResourceManager.GetString("TemporalidadProducto_BASICO", resourceCulture); }
        }

        public static string TemporalidadProducto_MODA {
            get { return ResourceManager.GetString("TemporalidadProducto_MODA", resourceCulture); }
        }
    }
}
