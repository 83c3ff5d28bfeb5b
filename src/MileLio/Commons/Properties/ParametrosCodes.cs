/*
 * Holds the parameter codes as compile-time string constants, so code that reads a configuration
 * parameter can refer to its key by identifier instead of repeating a literal. Since these are
 * const fields, the compiler copies each value into every assembly that uses it, so changing a
 * value only takes effect in those assemblies after they are rebuilt.
 */
namespace MileLio.Commons.Properties
{
    /// <summary>
    /// Codes of the configuration parameters (Parametro.Codigo) that the code reads. Each code is its
    /// own name.
    /// </summary>
    public static class ParametrosCodes
    {
        /// <summary>
        /// The string value, not the identifier, is the key that stored parameters must carry, so
        /// renaming a constant is harmless while editing its text changes which stored row is
        /// found.
        /// </summary>
        public const string ART_FACTURAR_POR_MORA = "ART_FACTURAR_POR_MORA";
        public const string CALROFEN_ASSERTION = "CALROFEN_ASSERTION";
        public const string CALROFEN_CAJA = "CALROFEN_CAJA";
        public const string CALROFEN_CLIENTID = "CALROFEN_CLIENTID";
        public const string CALROFEN_URL = "CALROFEN_URL";
        public const string CALROFEN_URL_B2C = "CALROFEN_URL_B2C";
        public const string COMPANY_SUPPORT_MAIL = "COMPANY_SUPPORT_MAIL";
        public const string COMPARTIR_CLIENTES_EMPRESAS = "COMPARTIR_CLIENTES_EMPRESAS";
        public const string COMPARTIR_EMPLEADOS_EMPRESAS = "COMPARTIR_EMPLEADOS_EMPRESAS";
        public const string CONTROL_FECHA_DOCUMENTO_MANUAL = "CONTROL_FECHA_DOCUMENTO_MANUAL";
        public const string CUPON_CAMBIO_MAIL_DTO = "CUPON_CAMBIO_MAIL_DTO";
        public const string CUPON_CAMBIO_MAIL_IMPORTE = "CUPON_CAMBIO_MAIL_IMPORTE";
        public const string CUPON_CAMBIO_MAIL_REPORTE = "CUPON_CAMBIO_MAIL_REPORTE";
        public const string CUPON_CAMBIO_MAIL_TEXTO_CUPON = "CUPON_CAMBIO_MAIL_TEXTO_CUPON";
        public const string CUPON_CAMBIO_MAIL_VIGENCIA = "CUPON_CAMBIO_MAIL_VIGENCIA";
        public const string DEV_PROMO_TARJETA_CODBARRAS = "DEV_PROMO_TARJETA_CODBARRAS";
        public const string DEV_PROMO_TARJETA_IMPORTE_MAXIMO_FACTURA = "DEV_PROMO_TARJETA_IMPORTE_MAXIMO_FACTURA";
        public const string DEV_PROMO_TARJETA_MEDIO_PAGO = "DEV_PROMO_TARJETA_MEDIO_PAGO";
        public const string DEV_PROMO_TARJETA_TIPO_DOC = "DEV_PROMO_TARJETA_TIPO_DOC";
        public const string DEV_PROMO_TARJETA_VENDEDOR = "DEV_PROMO_TARJETA_VENDEDOR";
        public const string DIAS_ACEPT_VALE_VENC = "DIAS_ACEPT_VALE_VENC";
        public const string DIAS_VENCIMIENTO_GENERAR_PUNTOS = "DIAS_VENCIMIENTO_GENERAR_PUNTOS";
        public const string DIAS_VENCIMIENTO_USAR_PUNTOS = "DIAS_VENCIMIENTO_USAR_PUNTOS";
        public const string DIR_DLLS_EXTENSION = "DIR_DLLS_EXTENSION";
        public const string EXEC_PROG_AFTER_CIERRE_CAJA = "EXEC_PROG_AFTER_CIERRE_CAJA";
        public const string EXEC_PROG_AFTER_CIERRE_CAJA_PARAMS = "EXEC_PROG_AFTER_CIERRE_CAJA_PARAMS";
        public const string EXEC_PROG_AFTER_FACTURA = "EXEC_PROG_AFTER_FACTURA";
        public const string EXEC_PROG_AFTER_FACTURA_PARAMS = "EXEC_PROG_AFTER_FACTURA_PARAMS";
        public const string FACTURA_FOOTER = "FACTURA_FOOTER";
        /// <summary>
        /// These keys keep the mixed casing shown in both name and value, so rewriting one value to
        /// match its neighbours' casing also changes the key being looked up.
        /// </summary>
        public const string FE_CAES_A_PEDIR_ERemito = "FE_CAES_A_PEDIR_ERemito";
        public const string FE_CAES_A_PEDIR_NCEfactura = "FE_CAES_A_PEDIR_NCEfactura";
        public const string FE_CAES_A_PEDIR_NCeTicket = "FE_CAES_A_PEDIR_NCeTicket";
        public const string FE_CAES_A_PEDIR_eFActura = "FE_CAES_A_PEDIR_eFActura";
        public const string FE_CAES_A_PEDIR_eTicket = "FE_CAES_A_PEDIR_eTicket";
        public const string FE_COD_SUCURSAL_DGI = "FE_COD_SUCURSAL_DGI";
        public const string FE_CONNECTION_STRING = "FE_CONNECTION_STRING";
        /// <summary>
        /// This key contains the non-ASCII letter Ñ, so the source file's encoding and the stored
        /// parameter code must both keep that exact character for a lookup by this value to match.
        /// </summary>
        public const string FE_CONTRASEÑA = "FE_CONTRASEÑA";
        public const string FE_ENVIAR_DGI_LINEAS_RESUMIDAS = "FE_ENVIAR_DGI_LINEAS_RESUMIDAS";
        public const string FE_FIRMADOR_CFE = "FE_FIRMADOR_CFE";
        public const string FE_ID_EMPRESA = "FE_ID_EMPRESA";
        public const string FE_MAIL_EMISOR = "FE_MAIL_EMISOR";
        public const string FE_PATH_FIRMADOR = "FE_PATH_FIRMADOR";
        public const string FE_PATH_INS_FIRMADOR = "FE_PATH_INS_FIRMADOR";
        public const string FE_PRODUCTOS_CODIGO_GTIN = "FE_PRODUCTOS_CODIGO_GTIN";
        public const string FE_RECARGO_FACTURA_COMO_ITEM = "FE_RECARGO_FACTURA_COMO_ITEM";
        public const string FE_TIMEOUT_FACTURACION = "FE_TIMEOUT_FACTURACION";
        public const string FE_TIMEOUT_PING = "FE_TIMEOUT_PING";
        public const string FE_USUARIO = "FE_USUARIO";
        public const string GENERAR_NC_ITEMS_NEGATIVOS_CFE = "GENERAR_NC_ITEMS_NEGATIVOS_CFE";
        /// <summary>
        /// Like every entry here, this constant holds only the name of a parameter; the value
        /// stored under that name lives in the parameter data, not in this class.
        /// </summary>
        public const string MERCADOPAGO_IDCAJA = "MERCADOPAGO_IDCAJA";
        public const string MERCADOPAGO_TOKEN = "MERCADOPAGO_TOKEN";
        public const string PASSWORD_SINCRONIZACION = "PASSWORD_SINCRONIZACION";
        public const string PRODUCT_DATA_EXPORT_SQL_QUERY = "PRODUCT_DATA_EXPORT_SQL_QUERY";
        public const string REDONDEO_WHEN_ZERO = "REDONDEO_WHEN_ZERO";
        public const string RUTA_ARCH_CONECION_VAL_TC = "RUTA_ARCH_CONECION_VAL_TC";
        public const string SERVER_SWITCH_FINANCIERO = "SERVER_SWITCH_FINANCIERO";
        public const string SKUFILTER_CALIDADES = "SKUFILTER_CALIDADES";
        public const string SKUFILTER_UNIDADES_GESTION = "SKUFILTER_UNIDADES_GESTION";
        public const string TASA_MORA_MONEDA_EXTRANJERA = "TASA_MORA_MONEDA_EXTRANJERA";
        public const string TASA_MORA_MONEDA_LOCAL = "TASA_MORA_MONEDA_LOCAL";
        public const string TICKET_CAMBIO_FOOTER = "TICKET_CAMBIO_FOOTER";
        public const string TICKET_CAMBIO_HEADER = "TICKET_CAMBIO_HEADER";
        public const string TRANSF_SALDO_CIERRE_CAJA = "TRANSF_SALDO_CIERRE_CAJA";
        public const string TXT_LIN_FACTURA = "TXT_LIN_FACTURA";
        public const string USUARIO_SINCRONIZACION = "USUARIO_SINCRONIZACION";
        public const string VALIDADOR_TX_CREDITO = "VALIDADOR_TX_CREDITO";
        public const string WS_URL = "WS_URL";
        /// <summary>
        /// The constants are kept in alphabetical order by code, which makes a repeated key easy to
        /// spot: a repeated identifier will not compile, but two identifiers given the same string
        /// would compile and silently share one parameter.
        /// </summary>
        public const string WS_USUARIO = "WS_USUARIO";
    }
}
