namespace Hasar
{   
    using FiscalNET;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Utils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    
    public class HasarTick : DriverFiscal, IDisposable
    {
        /// <summary>
        /// Character hex2binary produces for a set bit; every status decoder compares against it.
        /// </summary>
        private const char one = '1';
        /// <summary>
        /// Double-width prefix, five characters long. PrintFiscalText and PrintNonFiscalText put it
        /// in front of the text.
        /// </summary>
        private const string caracterDobleAncho = "[F4x;";
        /// <summary>
        /// Marker sent to each trailer line when clearing for model "441".
        /// </summary>
        private const string caracterDelete = "[7Fx;";

        /// <summary>
        /// First line cleared by InicializarTrailer. Together with TrailerMaxLines the loop covers
        /// lines 11 to 20 inclusive.
        /// </summary>
        public const short TrailerStartLine = 11;
        private const string NumeroSerieDriverFiscalComprado = "DRIVER-SERIAL-PLACEHOLDER";
        /// <summary>
        /// Highest line number SetHeaderTrailer accepts.
        /// </summary>
        public const short TrailerMaxLines = 20;
        #region Constructor
        /// <summary>
        /// Printer is "H715" for every instance. InicializarTrailer takes its model string as a
        /// separate argument.
        /// </summary>
        private HasarTick()
        {
            this.Printer = "H715";
        }

        /// <summary>
        /// This is the only way to build a driver, since the constructor is private. The serial
        /// number is assigned before the first open. A failed open is retried once after IF_CLOSE,
        /// whose own result is overwritten and not checked. If the second open also fails, the port
        /// is closed again and a BusinessException is thrown with the port name and the last return
        /// code.
        /// </summary>
        public static HasarTick OpenInstance(string printerPuerto, int speed)
        {
            var driver = new HasarTick();
            driver.SerialNumber = NumeroSerieDriverFiscalComprado;

            // Abre el puerto
            var ret = driver.IF_OPEN(printerPuerto, speed);
            
            if (ret != 0)
            {
                ret = driver.IF_CLOSE();

                // Abre el puerto
                ret = driver.IF_OPEN(printerPuerto, speed);
                if (ret != 0)
                {
                    driver.IF_CLOSE();
                    throw new BusinessException("Error en la comunicación con la impresora Fiscal (puerto " + printerPuerto + "). "
                        + "Compruebe que esté encendida y conectada correctamente.\n"
                        + "Si el error persiste, cierre y vuelva a abrir la aplicación. Error: " + ret.ToString(),
                        ExceptionType.ERROR);
                }
            }

            // Exceptions are turned on only after a successful open, so the open attempts above
            // are judged by their return codes.
            driver.ThrowExceptionsOnError(true);
            return driver;
        }

        /// <summary>
        /// Permite setear si el driver debe tirar excepciones, por defecto lo hace siempre
        /// </summary>
        /// <param name="throwExceptions"></param>
        private void ThrowExceptionsOnError(bool throwExceptions)
        {
            // NoEvents holds the inverse of the argument: passing false sets NoEvents to true.
            // OpenInstance calls this with true only after the port is open, and StatusRequest
            // turns it off for the length of its exchange.
            this.NoEvents = !throwExceptions;
        }
        /// <summary>
        /// This is an explicit interface implementation, so callers reach it through a using block
        /// or a cast to IDisposable. NoEvents is set to true before IF_CLOSE, the same setting
        /// ThrowExceptionsOnError(false) gives. base.Dispose runs last.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.NoEvents = true;
            this.IF_CLOSE();
            base.Dispose();
        }
        #endregion


        #region Configuración
        /// <summary>
        /// Este comando programa por bloques los datos adicionales del controlador fiscal cuando el mismo no posee código de caracteres fiscales
        /// , por lo que en los campos strVar4, strVar5, strVar6 y strVar7 los caracteres acentuados y la “ñ” y “Ñ” deberán reemplazarse por un
        /// punto (.).
        /// Este comando no tiene salida
        /// </summary>
        /// <returns></returns>
        public int ConfigureControllerByBlock(
            double dblVar1
            , double dblVar2
            , double dblVar3
            , string byVar4
            , string byVar5
            , string byVar6
            , string byVar7)
        {
            // Nothing here converts the four byVar fields. The summary asks for accented letters
            // and ñ in them to be replaced by '.' before calling.
            var texto = "@ConfigureControllerByBlock" +
                "|" + dblVar1.ToEnUsString() +
                "|" + dblVar2.ToEnUsString() +
                "|" + dblVar3.ToEnUsString() +
                "|" + byVar4 +
                "|" + byVar5 +
                "|" + byVar6 +
                "|" + byVar7;

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando modifica la programación de un solo parámetro fiscal por vez, si el parámetro a cargar es alfanumérico, los caracteres
        /// acentuados o la “ñ” y “Ñ” deben reemplazarse en la cadena de caracteres que se ingresa, por el caracter fiscal que le corresponda 
        /// según la tabla de caracteres fiscales o en su defecto se reemplazará por un punto (.)
        /// </summary>
        /// <param name="byVar1">
        /// Los valores posibles para este parámetro son los siguientes:
        /// -’0’: Domicilio del local comercial
        /// -’1’: Sucursal del local comercial
        /// -’2’: Region del local comercial
        /// -’3’: Número del local comercial
        /// -’4’: Piso del local comercial
        /// -’5’: Departamento del local comercial
        /// -’7’: Información de encabezado/trailer del local comercial (Ej.: 1-Encabezado(H),2-Trailer(T),3-Partida(P),4-Número de caja(N) y 
        /// 0-Número de línea (Del 1 al 9))
        /// -’A’: Nombre o fantasía del comerciante
        /// -’B’: Nombre o fantasía del cliente.
        /// -’e’: PIT (para Egipto, Bolivia y Argentina)
        /// -’E’: Address del cliente (para Colombia)
        /// -’f’: Complementos de líneas de encabezado/trailer
        /// -’h’: Configuración del cajón de dinero 1.
        /// -’i’: Configuración del display 1.
        /// -’j’: Configuración del cajón de dinero 2.
        /// -’k’: Configuración del display 2.
        /// -’m’: Ingreso por teclado o anulación por transacción.
        /// -’n’: Impresión de fondo de gaveta
        /// -’o’: Precios enteros o decimales
        /// -’p’: Imprimir ó no en trailer y/o leyendas de cierre Z el detalle de percepciones de la transacción. Ej. Argentina<BR>
        /// -’P’: Descuentos en factura “A” se reflejan o no en percepciones
        /// -’r’: Modificar letra Auxiliar para Argentina (‘r’), (‘r’+’1’) = Remitos, (‘r’+’2’) = Ventas, (‘r’+’3’) = Notas de Débito, 
        /// (‘r’+’4’) = Guardar Transacción, (‘r’+’5’) = Abrir Nota de Crédito (comerciante responsable inscripto) o Nota de Crédito B
        /// (consumidor final), ('r'+'c') = Modificar configuración del comprobante a X cuando se cancela la venta, ('r'+'d') = Modificar
        /// configuración del comprobante a X cuando se cancela una NC
        /// -’s’: Número de zeta máximo para bloqueo interno
        /// -’S’: Configuraciones estándar
        /// -’u’: Mensajes de error - ON/OFF
        /// -’1’: Recibo final con cantidad=0.0001
        /// -’4’: S: Recibo Final con 0.0001 por baja de stock
        /// -’5’: (Para recuperación de la memoria de trabajo) Impresión Nro de linea, descripción, cantidad, precio unitario,
        /// -’6’: Impresión del valor tope del RG 3337 del campo opcional NroINTTempTicketB. Requiere configurar el campo ‘o’ =1
        /// -’7’: Configurar importe mínimo para reporte de Consumidor
        /// -’8’: Ocultar/ Mostrar SKU en impresión anual del Recibo Fiscal dentro del campo “opcional” (Argentina)
        /// -’9’: Limpiar en las PendingVouchers las city con KO.
        /// -’p’: percepciones, 
        /// -’P’: descuentos en percepc, 
        /// -’r’: letra auxiliar, 
        /// -’R’: indica si la impresora es nueva (string del modelo) o vieja (LibretaA)
        /// -’s’: zeta máx bloqueo, 
        /// -’u’: msjes de error, 
        /// -«1»: recibo final cant0, 
        /// -«4»: recibo final 0.0001 x baja stock, 
        /// -«5»: recuperacion de mem trabajo, 
        /// -«6»: impresion de campo op NroINTTempTicketB del item, 
        /// -«7»: importe min para rep consumidor, 
        /// -«8»: oculta sku en impresión anual, 
        /// -«9»: agrega CUIT a las city con KO, 
        /// -«o»: precios decimales, 
        /// -«I»: imp decuentos en DNFH, 
        /// -«T»: totalizador noFiscal con medio de pago en DNFH
        /// </param>
        /// <param name="strVar2">
        /// En este campo se ingresa:
        /// -El código de trailer/encabezado con 1 y 8 caracteres alfanuméricos: 1H-“texto”, 2T-“texto”,
        /// 3P-“texto”, 6U-“texto”, 7M-“texto”, 9S”texto”
        /// -El texto de la información demanda, ya sea para encabezado, trailer o pie de página
        /// -El texto de la información demanda, ya sea para encabezado, trailer o pie de página
        /// -’B’: Cadena con un máximo de 26 caracteres alfanuméricos. Del 1 al 9 (cliente): “texto”, “9” (pie de página): “texto”
        /// -’e’: Cadena con un máximo de 8 caracteres alfanuméricos.
        /// -’E’: Cadena con un máximo de 20 caracteres alfanuméricos.
        /// -’f’: linea + texto
        /// -’h’: aNzmt para configurar el cajón de dinero conectado al puerto 1.<BR>
        /// -’i’: n para configurar el tipo de display conectado al puerto 1.<BR>
        /// -’j’: a N z m t para configurar el cajón de dinero conectado al puerto 2.<BR>
        /// -’k’: n para configurar el tipo de display conectado al puerto 2.<BR>
        /// -’m’: S/N Ingreso por teclado o anulación por transacción.<BR>
        /// -’n’: n Imprimir fondo her gaveta<BR>
        /// -’o’: 1/0 Precios enteros o decimales<BR>
        /// -’p’: Imprimir ó no en trailer y/o leyendas de cierre Z el detalle de percepciones de la transacción. Ej. Argentina<BR>
        /// -’P’: Descuentos en factura “A” se reflejan o no en percepciones<BR>
        /// -’r’: S k\k l\l? i\i M/m? ?    Si k!=l las devoluciones en efectivo se acreditan en la cuenta aparte k- Para argentina: 
        /// Cambiar letra auxiliar (“S…”), {{“S1…”}} = Modificar Remitos para Argentina, {{“S2…”}} = Modificar Ventas para Argentina, 
        /// {{“S3…”}} = Modificar Notas de Débito para Argentina, {{“S4…”}} = Modificar Guardar Transacción para Argentina, 
        /// {{“S5…”}} = Modificar abrir Nota de Crédito (comerciante responsable inscripto) o NC B (consumidor final), {{“Sc…”}} = Modificar 
        /// configuración del comprobante a X cuando se cancela una venta  % = custom, otros: en vuelto, pago crédito, parcial ok, 
        /// pago en cuenta, abrir comprobante X, cambia, recibo de caja / modifica display cant/precio en: venta/cancelación venta<BR>
        /// -’s’: NZZ desde la Z se bloquea a 99<BR>
        /// -’S’: Fábrica: 1/0 estándar de fábrica<BR>
        /// -’u’: <LF><CR><CF><CT> Colocar únicamente aquellos que se quieren enviar<BR>
        /// -'RG 4104' para ajustar para RG4104<BR>
        /// -’1’: 1/0<BR>
        /// -’4’: 1/0 Por defecto en 0<BR>
        /// -’5’: 1/0<BR>
        /// -’6’: 1/0<BR>
        /// -’7’: Importe<BR>
        /// -’8’: 1/0<BR>
        /// -’9’: 1/0<BR>
        /// -’r’: página cancelación de venta y nota de crédito<BR>
        /// -’R’: string del modelo si la impresora es la nueva<BR>
        /// -’o’: 1 decimales, 0 no decimales<BR>
        /// -’I’:1 imprime descuentos masivos x item, 0 no los imprime.
        /// -’T’: 1- expande gerente segun medio de pago , 0- gerente por medio de pago. Caso medio contado como otros medios, 
        /// si no existe otro medio no habra totalizador.<br>
        /// </param>
        /// <returns></returns>
        public int ConfigureControllerByOne(
            string byVar1
            , string strVar2)
        {
            // Both values are appended as given, with no length limit or character conversion. The
            // summary lists the selector codes and the limit for each.
            var texto = "@ConfigureControllerByOne" +
                "|" + byVar1 +
                "|" + strVar2;

            return this.IF_WRITE(texto);
        }

        public int ChangeIVAResponsability(string byVar1)
        {
            var texto = "@ChangeIVAResponsability" +
                "|" + byVar1;

            return this.IF_WRITE(texto);
        }

        public int ChangeIBNumber(string strVar1)
        {
            var texto = "@ChangeIBNumber" +
                "|" + strVar1.LimitMaxLength(20, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);
        }
        #endregion

        #region Peticiones

        /// <summary>
        /// Este comando le solicita al controlador fiscal que le envíe los datos del status del controlador fiscal
        /// </summary>
        /// <returns>
        /// La respuesta del controlador fiscal para este comando es el envío de paquetes con los datos del status del controlador fiscal.
        /// * El paquete BCC contiene el dígito verificador del paquete enviado.
        /// * El paquete ETX es para ser enviado. En la recepción solamente se recibe ACK y BCC.
        /// * El paquete STX es para ser enviado. No se recibe en respuesta, pues es parte del STX, que se recibe.
        /// * Los siguientes paquetes tienen la información del status del controlador. Fecha, hora, SIN ERROR de impresora IMPRESORA OCUPADA 
        /// (CASO DE LIBRETAS), los siguientes datos dependen de si hay estado fiscal abierto o cerrado. Si está cerrado:Last Credit Ticket “A” ,
        /// Last Credit Ticket “B”, y ultimo status fiscal Si está abierto:Fecha actual de Zeta, Hay doc fiscal abierto, y ultimo status fiscal
        /// </returns>
        public Tuple<bool, StatusResponse> StatusRequest()
        {
            // ThrowExceptionsOnError(false) stays in force for the whole exchange and is undone in
            // finally. Every read below runs even when the write returned a non-zero code, and
            // Item1 is true exactly in that case. Any exception is rethrown as the generic
            // connection error, with the original kept as the inner exception. That includes a
            // malformed status word failing in hex2binary.
            try
            {
                this.ThrowExceptionsOnError(false);
                var texto = @"@StatusRequest";
                var boolReturn = this.IF_WRITE(texto) != 0;
                // IF_READ(6) and IF_READ(2) are kept in locals because the first feeds the
                // cancelled-document check and the second feeds four decoders below.
                var documentStatus = this.IF_READ(6);
                var controllerStatus = this.IF_READ(2);
                // Each initializer decodes its own word, so a failure in any one of them aborts
                // the whole response through the catch below.
                var response = new StatusResponse
                {
                    UltimaFacturaB = this.IF_READ(3),
                    UltimaFacturaA = this.IF_READ(5),
                    UltimaNCB = this.IF_READ(7),
                    UltimaNCA = this.IF_READ(8),
                    ErrorImpresora = GetPrinterError(this.IF_READ(1)),
                    StatusFiscal = GetStatusFiscal(controllerStatus),
                    Alertas = GetAlerts(controllerStatus),
                    DocumentoAbierto = HayDocumentoAbierto(controllerStatus),
                    DocumentoFiscalAbierto = HayDocumentoFiscalAbierto(controllerStatus),
                    CanceladoAnteriorSiDocCerrado = HayCanceladoAnteriorSiDocCerrado(documentStatus),
                };

                return new Tuple<bool, StatusResponse>(boolReturn, response);
            }
            catch(Exception ex)
            {
                throw new Exception("Error de Conexión con la impresora Fiscal.\nCompruebe que está encendida.", ex);
            }
            finally
            {
                this.ThrowExceptionsOnError(true);
            }
        }
        
        /// <summary>
        /// Reads two warning bits from the controller status word: bit 2 adds the low-battery
        /// message and bit 8 the nearly-full fiscal memory message. Both can be returned together.
        /// An empty list only means neither bit is set, not that the status holds no error.
        /// </summary>
        private List<string> GetAlerts(string statusFiscalData)
        {
            var response = new List<string>();
            var binary = hex2binary(statusFiscalData);
            var num = 15;

            if (binary[num - 2] == one)
            {
                response.Add("Carga de batería baja - La carga de la batería de respaldo de la memoria de trabajo se encuentra baja.");
            }

            if (binary[num - 8] == one)
            {
                response.Add("Memoria fiscal a punto de llenarse -La memoria fiscal tiene 30 o menos registros libres.");
            }

            return response;
        }

        /// <summary>
        /// Este comando le solicita al controlador fiscal que le envíe los datos de configuración del controlador fiscal.
        /// </summary>
        /// <remarks>Obsoleto</remarks>
        /// <returns></returns>
        public int GetConfigurationData()
        {
            var texto = @"@GetConfigurationData";

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando le solicita al controlador fiscal que le envíe algunos de los datos del local comercial;
        /// La respuesta del controlador fiscal para este comando es el envío de 10 paquetes con estos datos, 
        /// los campos están separados por caracteres módulo (|). Estos datos son: CUIT, NombreDeFantasía, NroDeSerieDelController, FechaDeInicializacion, 
        /// NroDeFacturasA_ImpresasDesdeInicializacion, NroDeNotasDeCrédtoAImpresasDesdelnicialización, NroDeFacturasB_ImpresasDesdeInicializacion, 
        /// NroDeNotasDeCrédtoBImpresasDesdelnicialización, FechaDeInicioDeActividad, y CondiciónFrenteAlIva. El paquete BCC contiene el dígito verificador del paquete enviado.
        /// El paquete ETX es para ser enviado. En la recepción solamente se recibe ACK y BCC.<BR>
        /// * El paquete STX es para ser enviado. No se recibe en respuesta, pues es parte del STX, que se recibe.<BR>
        /// * Los siguientes paquetes no solicitan respuestas, pues estos solamente informan el estado actual. Fecha, hora, status del controlador. 
        /// * Recepción de datos adicionales: Los siguientes paquetes ya pertenecen a los datos del cliente y si se estaba imprimiendo un ticket, y el ticket está abierto, los datos del ticket: 
        /// * Datos adicionales del cliente: Razón social, CUIT, tipo de documento del cliente y Condición frente al IVA del cliente. 
        /// * Los ítems y pagos del ticket abierto. Si hay algún ítem impreso en el ticket abierto, entonces se envía la descripción, código SKU, cantidad, monto, e imputación. 
        /// En cada ítem se envía el codigo de tasa de iva correspondiente. En caso de pagos, se envía una descripción y un monto. 
        /// Luego del último ítem se debe enviar el último status fiscal.
        /// </summary>
        /// <returns></returns>
        public InitDataResponse GetInitData()
        {
            // Returns null only when the write fails.
            var texto = @"@GetInitData";

            if (this.IF_WRITE(texto) != 0)
            {
                return null;
            }
            
            // PuntoVenta goes through int.Parse, so a non-numeric answer throws FormatException
            // out of this method. The other fields are kept as the raw strings read.
            return new InitDataResponse
            {
                CUIT = this.IF_READ(3)
                , Razon_Social = this.IF_READ(4)
                , NumeroSerie = this.IF_READ(5)
                , FechaInicialización = this.IF_READ(6)
                , PuntoVenta = int.Parse(this.IF_READ(7))
                , NumIngresosBrutos = this.IF_READ(8)
                , FechaInicioActividades = this.IF_READ(9)
                , ResponsabilidadIVA = this.IF_READ(10)
            };
        }

        /// <summary>
        /// Este comando le solicita al controlador fiscal que le envíe datos identificatorios sobre la impresora en uso.
        /// La respuesta del controlador fiscal para este comando es el envío de paquetes con los datos identificatorios de la impresora en uso. 
        /// Luego de cada paquete enviado se debe retornar un paquete ACK si se ha recibido correctamente. El paquete STX con nro de secuencia en 
        /// cero se envía al inicio de la ejecución, el paquete BCC contiene el dígito verificador del paquete enviado. 
        /// El paquete ETX se envía con el dígito verificador correcto. Recién luego de enviado un paquete ETX con el dígito verificador correcto
        /// se puede recibir un paquete sin errores.
        /// La respuesta a este comando son los siguientes paquetes en orden: El paquete STX (inicio de sesión), el paquete DATO con la versión 
        /// actual de la impresora, el paquete ETX (fin de la sesión) , los siguientes paquetes son los de status del controlador 
        /// fiscal (los de este comando siempre son cero) y el paquete BCC (con el digito verificador del paquete enviado).
        /// </summary>
        /// <returns></returns>
        public string GetPrinterVersion()
        {
            var texto = @"@GetPrinterVersion";

            if (this.IF_WRITE(texto) != 0)
            {
                return null;
            }
            
            return this.IF_READ(3);
        }
        
        /// <summary>
        /// Este comando le solicita al controlador que envíe la capacidad de memoria fiscal.<BR>
        /// El controlador fiscal responderá con las informaciones, si está abierto, o III si está cerrado.<BR>
        /// Se recibirán los paquetes:<BR>
        /// * STX (secuencia 0) – Comando de recepción de datos enviado por el controlador fiscal. Se envía ACK.<BR>
        /// * DATO 1 – Tamaño total de la memoria fiscal (últimos 4 dígitos para modelos Windows y Libreta B).<BR>
        /// * DATO 2 – Espacio disponible en la Memoria Fiscal en número de registros (últimos 4 dígitos para modelos Windows y Libreta B).<BR>
        /// * ETX – Comando de recepción de datos enviado por el controlador fiscal. Se envía ACK.<BR>
        /// * STATUS 1 – Paquete de información de status.<BR>
        /// * STATUS 2 – Paquete de información de status.<BR>
        /// * BCC – Número de verificación de los paquetes enviados por el controlador fiscal.<BR>
        /// Donde DATO 1 menos DATO 2 resulta en el numero de registros que ya han sido impresos (registros en espacio ocupado).<BR>
        /// En modalidad buffer lleno y el último carácter (KAscii)=13|256, la memoria fiscal está llena, antes de llenar la memoria fiscal,
        /// cuando se quedan aproximadamente 30 bloques de auditoria de disponibles, el último carácter de la respuesta (KAscii)=10|256 y 
        /// la impresora comunica que está a punto de llenarse. Los datos todavía pueden ser impresos en la memoria fiscal.
        /// </summary>
        /// <returns></returns>
        public int? HistoryCapacity()
        {
            // Returns null both when the write fails and when either answer is not an integer. In
            // the second case the exception is also logged, mailed to support and written to the
            // console. int.Parse uses the current culture.
            var texto = @"@HistoryCapacity";
            var returnValue = this.IF_WRITE(texto);

            if (returnValue != 0)
            {
                return null;
            }

            try
            {
                var memoriaTotal = int.Parse(this.IF_READ(3));
                var espacioDisponible = int.Parse(this.IF_READ(4));

                // This is the used record count, DATO 1 minus DATO 2. A total of 1500 with 1470
                // free returns 30.
                return memoriaTotal - espacioDisponible;
            }
            catch (Exception ex)
            {
                var supportMail = LogHelper.LogUnhandledException(ex, null);

                MileLio.Common.Utils.MailUtils.SendMailToSupport(supportMail.Item1, supportMail.Item2, true);
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);

                return null;
            }
        }
        #endregion

        #region Reportes

        /// <summary>
        /// Este comando emite el Cierre Z mensual del controlador fiscal, puede estar limitada por fecha o número de Z mensual
        /// </summary>
        /// <param name="byVar1">
        /// El parámetro byVar es un byte con el cual se selecciona el intervalo del cierre mensual a imprimir.<BR>
        /// Si ‘I’ (vale: information)  desde la última vez que se imprimió el reporte x en Z<BR>
        /// Si ‘R’, del cierre z (vale: rango): desde la última vez que se imprimió el reporte x en Z<BR>
        /// Si es ‘Z’ (vale: ZAbierta) se realizará un cierre X de la zeta abierta.</param>
        /// <returns></returns>
        public int DailyClose(
            string byVar1)
        {
            string texto = string.Format("@DailyClose|{0}", byVar1);
            return this.IF_WRITE(texto);
        }
        /// <summary>
        /// Este comando emite el Cierre Z mensual del controlador fiscal, puede estar limitada por fecha.
        /// Si es (‘0’) desde la última vez que se imprimió el reporte x en Z hasta la última Z del mes.
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <param name="datosGlobales">
        /// Este campo sólamente es válido cuando la impresora es modelo Argentina y no puede usarse en caso de usar modelo Windows. 
        /// Si es false el estado no aparecerá en la impresión del reporte, si es true dicho estado aparecerá reflejado en la impresión del reporte.
        /// </param>
        /// <returns></returns>
        public int DailyCloseByDate(
            DateTime desde
            , DateTime hasta
            , bool datosGlobales)
        {
            // Both dates are sent as yyMMdd. datosGlobales sends "T" when true and "X" when false.
            string texto = string.Format("@DailyCloseByDate|{0}|{1}|{2}", desde.ToString("yyMMdd"), hasta.ToString("yyMMdd"), datosGlobales ? "T" : "X");
            return this.IF_WRITE(texto);
        }
        /// <summary>
        /// Este comando emite el Cierre Z mensual del controlador fiscal, puede estar limitada por número de Z mensual. 
        /// </summary>
        /// <param name="zInicial"></param>
        /// <param name="zFinal"></param>
        /// <param name="datosGlobales">
        /// Este campo sólamente es válido cuando la impresora es modelo Argentina y no puede usarse en caso de usar modelo Windows. 
        /// Si es false el estado no aparecerá en la impresión del reporte, si es true dicho estado aparecerá reflejado en la impresión del reporte.
        /// </param>
        /// <returns></returns>
        public int DailyCloseByNumber(
                short zInicial
                , short zFinal
                , bool datosGlobales)
        {
            // Z numbers are sent as plain decimal text with no padding.
            string texto = string.Format("@DailyCloseByNumber|{0}|{1}|{2}", zInicial.ToString(), zFinal.ToString(), datosGlobales ? "T" : "X");
            return this.IF_WRITE(texto);
        }


        public int GetDailyReport(
            string strVar1
            , string byVar2)
        {

            // The first field is limited to six characters and not passed through
            // ToFiscalCharacters.
            var texto = @"@GetDailyReport" +
                "|" + strVar1.LimitMaxLength(6, true) +
                "|" + byVar2;
            return this.IF_WRITE(texto);
        }
        /// <summary>
        /// Este comando emite el reporte de la cinta de auditoría
        /// </summary>
        /// <returns></returns>
        public int GetWorkingMemory()
        {
            var texto = @"@GetWorkingMemory";

            return this.IF_WRITE(texto);
        }

        public int SendFirstIVA()
        {
            var texto = @"@SendFirstIVA";

            return this.IF_WRITE(texto);
        }

        public int NextIVATransmission()
        {
            var texto = @"@NextIVATransmission";

            return this.IF_WRITE(texto);
        }
        #endregion

        #region Comandos de ticket fiscal




        /// <summary>
        /// Returns IF_READ(3) after a successful write, and null when the write returns non-zero.
        /// </summary>
        public string OpenFiscalReceipt(
            string byVar1
            , string byVar2)
        {
            var texto = "@OpenFiscalReceipt" +
                "|" + byVar1 +
                "|" + byVar2;
            
            if (this.IF_WRITE(texto) != 0)
            {
                return null;
            }

            return this.IF_READ(3);
        }

        public int PrintFiscalText(
            string strVar1
            , string byVar2
            , bool dobleAncho)
        {
            // Double width allows 14 characters against 30 otherwise. The "[F4x;" prefix is joined
            // after ToFiscalCharacters, so it reaches the printer unconverted.
            if (dobleAncho)
            {
                strVar1 = caracterDobleAncho + strVar1.LimitMaxLength(14, true).ToFiscalCharacters();
                
            }
            else
            {
                strVar1 = strVar1.LimitMaxLength(30, true).ToFiscalCharacters();
            }
            
            var texto = @"@PrintFiscalText" +
            "|" + strVar1 +
            "|" + byVar2;
            
            return this.IF_WRITE(texto);
        }




        public int PrintLineItem(
            string descripcion
            , double cantidad
            , double precioUnitario
            , double ptajeIva
            , string tipoOperacion
            , string impuestosInternos
            , string display
            , string modoPrecios)
        {
            var texto = "@PrintLineItem" +
                "|" + descripcion.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + cantidad.ToEnUsString() +
                "|" + precioUnitario.ToEnUsString() +
                "|" + ptajeIva.ToEnUsString() +
                "|" + tipoOperacion +
                "|" + impuestosInternos +
                "|" + display +
                "|" + modoPrecios;

            return this.IF_WRITE(texto);
        }


        public int LastItemDiscount(
            string descripcion
            , double monto
            , string imputacion
            , string display
            , string calificadorMonto)
        {
            var Description = descripcion.LimitMaxLength(20, true).ToFiscalCharacters();
            var Amount = monto.ToEnUsString();

            var texto = "@LastItemDiscount" +
                "|" + Description +
                "|" + Amount +
                "|" + imputacion +
                "|" + display +
                "|" + calificadorMonto;

            return this.IF_WRITE(texto);
        }

        public int GeneralDiscount(
            string strVar1
            , double dblVar2
            , string byVar3
            , string byVar4
            , string byVar5)
        {
            var texto = @"@GeneralDiscount" +
                "|" + strVar1.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + dblVar2.ToEnUsString() +
                "|" + byVar3 +
                "|" + byVar4 +
                "|" + byVar5;
            return this.IF_WRITE(texto);
        }

        public int
            ReturnRecharge(
            string descripcion
            , double monto
            , double alicuotaIVA
            , string imputacion
            , string impuestosInternos
            , string display
            , string modoPrecios
            , string tipoOperacion)
        {
            var texto = @"@ReturnRecharge" +
                "|" + descripcion.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + monto.ToEnUsString() +
                "|" + alicuotaIVA.ToEnUsString() +
                "|" + imputacion +
                "|" + impuestosInternos +
                "|" + display +
                "|" + modoPrecios +
                "|" + tipoOperacion;

            return this.IF_WRITE(texto);
        }


        public int ChargeNonRegisteredTax(double dblVar1)
        {
            var texto = @"@ChargeNonRegisteredTax" +
                "|" + dblVar1.ToEnUsString();

            return this.IF_WRITE(texto);
        }

        public int Perceptions(
            string strVar1
            , string strVar2
            , double dblVar3)
        {
            var texto = @"@Perceptions" +
                "|" + strVar1 +
                "|" + strVar2.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + dblVar3.ToEnUsString();

            return this.IF_WRITE(texto);
        }

        public int Subtotal(
            string byVar1
            , string strVar2
            , string byVar3)
        {
            // The subtotal text allows 26 characters.
            var texto = @"@Subtotal" +
                "|" + byVar1 +
                "|" + strVar2.LimitMaxLength(26, true).ToFiscalCharacters() +
                "|" + byVar3;

            return this.IF_WRITE(texto);
        }

        public int TotalTender(
            string Descripcion
            , double monto
            , string calificadorOperacion
            , string display)
        {
            // The tender description allows 30 characters, more than the 20 used for items and
            // discounts.
            var texto = @"@TotalTender" +
                "|" + Descripcion.LimitMaxLength(30, true).ToFiscalCharacters() +
                "|" + monto.ToEnUsString() +
                "|" + calificadorOperacion +
                "|" + display;

            return this.IF_WRITE(texto);
        }

        public int CloseFiscalReceipt()
        {
            var texto = @"@CloseFiscalReceipt";

            return this.IF_WRITE(texto);
        }
        #endregion

        #region No fiscal

        /// <summary>
        /// Este comando abre un comprobante No Fiscal, tanto homologado (DNFH) como simple, 
        /// y activa el total y los demás extensores que usen el identificador de No Fiscal como único tipo de documento.
        /// </summary>
        /// <returns></returns>
        public int OpenNonFiscalReceipt()
        {
            var texto = @"@OpenNonFiscalReceipt";

            return this.IF_WRITE(texto);
        }

        public int OpenNonFiscalSlip()
        {
            var texto = @"@OpenNonFiscalSlip";

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Null text is replaced by an empty string so the string helpers below receive a value.
        /// Width is 40 characters, or 20 with double width, in which case the five-character
        /// "[F4x;" prefix is added after the limit is applied. Centering then pads the whole
        /// string, prefix included. ToFiscalCharacters also runs over the prefix here, unlike
        /// PrintFiscalText.
        /// </summary>
        public int PrintNonFiscalText(
            string texto
            , string byVar2
            , bool dobleAncho = false
            , bool centrado = false)
        {
            if (texto == null)
            {
                texto = "";
            }

            int anchoCaracteres = 40;
            if (dobleAncho)
            {
                anchoCaracteres = 20;
                texto = caracterDobleAncho + texto.LimitMaxLength(anchoCaracteres, true);
            }
            else
            {
                texto = texto.LimitMaxLength(anchoCaracteres, true);
            }

            if (centrado)
            {
                texto = texto.CenterWithSpaces(anchoCaracteres);
            }

            var textoPrinter = @"@PrintNonFiscalText" +
                "|" + texto.ToFiscalCharacters() +
                "|" + byVar2;

            return this.IF_WRITE(textoPrinter);
        }

        public int CloseNonFiscalReceipt()
        {
            var texto = @"@CloseNonFiscalReceipt";

            return this.IF_WRITE(texto);
        }

        #endregion

        #region DNFH

        /// <summary>
        /// Este comando permite abrir un documento no fiscal con un formato previamente programado con los extensores correspondientes.
        /// </summary>
        /// <param name="tipoDoc">
        /// El campo byVar1 es un byte con el cual se selecciona el tipo de documento según los siguientes valores: 
        /// -’F’: Factura “A” ó “B” 
        /// -’R’: Recibo 
        /// -’N’: Nota de crédito 
        /// -’B’: Boleta “B”
        /// </param>
        /// <param name="tipoTS">
        /// El campo byVar2 es un byte opcional con el cual se selecciona el tipo de documento sobre el cual se desea hacer una nota de crédito (obligatorio para Brasil) según los siguientes valores:
        /// -’F’: Factura “A” ó “B” 
        /// -’R’: Recibo 
        /// -’B’: Boleta “B”
        /// </param>
        /// <returns></returns>
        public int OpenDNFH(
            string tipoDoc
            , string tipoTS)
        {
            var texto = @"@OpenDNFH" +
                "|" + tipoDoc +
                "|" + tipoTS;

            return this.IF_WRITE(texto);
        }

        public int CloseDNFH()
        {
            var texto = @"@CloseDNFH";

            return this.IF_WRITE(texto);
        }
        public int DNFHFarmacias(short nVar1)
        {
            var texto = @"@DNFHFarmacias" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando emite datos de la operación realizada anteriormente de acuerdo al formato de cupón de transacción de RGE que acompaña este doc.
        /// </summary>
        /// <param name="nVar1">
        /// El campo nVar1 es un entero de 3 dígitos, que indica lo siguiente:
        /// 0: Se imprime copia del ultimo item realizado (sale por ticket de una sola página).
        /// 1: Se imprime copia de la operación realizada.
        /// 2: Se imprime solo la primera pàgina del comprobante #2
        /// 3: Se imprime solo la segunda pàgina del comprobante #2
        /// </param>
        /// <returns></returns>
        public int DNFHReparto(short nVar1)
        {
            var texto = @"@DNFHReparto" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }
        #endregion

        #region Cupones de Tarjeta

        /// <summary>
        /// Este comando permite grabar los datos del voucher que se desea subir a la memoria RAM en la posición de datos que se específica con el campo byVar7. 
        /// Se deben cargar los campos de byVar1 a byVar6 y el campo nVar8.
        /// </summary>
        /// <param name="strVar1"></param>
        /// <param name="strVar2"></param>
        /// <param name="byVar3"></param>
        /// <param name="strVar4"></param>
        /// <param name="strVar5"></param>
        /// <param name="byVar6"></param>
        /// <param name="nVar7">
        /// El campo nVar7 sirve para seleccionar el número de la localización voucher que se desea subir con los datos de los campos byVar1 hasta nVar6, 
        /// se trata de un entero desde 1 hasta el 11.
        /// * En FP70 y FP550 la localización de datos de los cupones de tarjeta se dispone de manera invertida respecto a la dispuesta en los 
        /// modelos FP300 y FP600, es decir: Desde la posición 9 a la 99 se encuentra la localización de datos de los cupones de tarjetas y 
        /// en la posición de datos 10 a la 99 los datos de los medios de pago.
        /// </param>
        /// <returns></returns>
        public int SetVoucherData1(
            string strVar1
            , string strVar2
            , string byVar3
            , string strVar4
            , string strVar5
            , string byVar6
            , short nVar7)
        {
            // The four text fields are limited to 30, 20, 16 and 4 characters. byVar3 and byVar6
            // are sent unchanged, and the inline note asks for '1' or '4' in byVar3. nVar7 is sent
            // as decimal text with no check against the 1 to 11 range in the summary.
            var texto = @"@SetVoucherData1" +
                "|" + strVar1.LimitMaxLength(30, true).ToFiscalCharacters() +
                "|" + strVar2.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + byVar3 + // El dato tiene que ser' 1' o '4' 
                "|" + strVar4.LimitMaxLength(16, true).ToFiscalCharacters() +
                "|" + strVar5.LimitMaxLength(4, true).ToFiscalCharacters() +
                "|" + byVar6 +
                "|" + nVar7.ToString();

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando permite grabar los últimos ocho datos tipo ASCII que se desea subir a la memoria RAM  en la posición de datos que se específica con el campo nVar9. 
        /// Se deben cargar los campos type byVar1, byVar2 y del strVar3 hasta el strVar10.
        /// </summary>
        /// <param name="strVar1"></param>
        /// <param name="strVar2"></param>
        /// <param name="strVar3"></param>
        /// <param name="strVar4"></param>
        /// <param name="byVar5"></param>
        /// <param name="byVar6"></param>
        /// <param name="strVar7"></param>
        /// <param name="strVar8"></param>
        /// <param name="strVar9"></param>
        /// <param name="strVar10"></param>
        /// <returns></returns>
        public int SetVoucherData2(
            string strVar1
            , string strVar2
            , string strVar3
            , string strVar4
            , string byVar5
            , string byVar6
            , string strVar7
            , string strVar8
            , string strVar9
            , string strVar10)
        {
            // Each text field has its own limit, in order 15, 8, 3, 4, 6, 15, 20 and 20
            // characters. byVar5 and byVar6 are sent unchanged.
            var texto = @"@SetVoucherData2" +
                "|" + strVar1.LimitMaxLength(15, true).ToFiscalCharacters() +
                "|" + strVar2.LimitMaxLength(8, true).ToFiscalCharacters() +
                "|" + strVar3.LimitMaxLength(3, true).ToFiscalCharacters() +
                "|" + strVar4.LimitMaxLength(4, true).ToFiscalCharacters() +
                "|" + byVar5 +
                "|" + byVar6 +
                "|" + strVar7.LimitMaxLength(6, true).ToFiscalCharacters() +
                "|" + strVar8.LimitMaxLength(15, true).ToFiscalCharacters() +
                "|" + strVar9.LimitMaxLength(20, true).ToFiscalCharacters() +
                "|" + strVar10.LimitMaxLength(20, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);


        }


        public int PrintVoucher(string byVar1)
        {
            var texto = @"@PrintVoucher" +
                "|" + byVar1;

            return this.IF_WRITE(texto);
        }

        public int Cancel()
        {
            var texto = @"@Cancel";

            return this.IF_WRITE(texto);
        }

        #endregion

        #region Especiales


        /// <summary>
        /// Este comando envía una trama con las órdenes de impresión del código de barra a partir de los datos introducidos a la impresora, 
        /// activa o no la impresión del número con la condición de lectura basada en el comando número 15, y el tipo de impresión (inmediata 
        /// o acumulativa) con los extensores de inicialización del dispositivo.
        /// </summary>
        /// <param name="tipoCodigo">
        /// Según la documentación se refiere a la codificación
        /// -’0’ = EAN-13 ó UPC-A con 13 dígitos.
        /// -’1’ = EAN-8 con 8 dígitos.
        /// -’2’ = UPC-A con 12 dígitos + checksum automática.
        /// -’3’ = UPC-E con 6 dígitos.
        /// -’4’ = CODE 39 para cantidad de dígitos variable.
        /// -’5’ = ITF para cantidad de dígitos par.
        /// -’6’ = CODABAR para cantidad de dígitos variables
        /// -’7’ = CODE 128 para cantidad de dígitos variables
        /// -’8’ = NIVEL 2 I-2/5 para cantidad de dígitos parWINDOWS
        /// -’9’ = STANDARD 2 DE 5 para cantidad de dígitos variable.
        /// </param>
        /// <param name="codigoDeBarras">Cadena de digitos con codigo de barras</param>
        /// <param name="imprirNumeros">N = Imprime número del código debajo de las barras; O Inhibe la impresión del número del código debajo de las barras;</param>
        /// <param name="imprimirEnElMomento">P =  Impresión de código inmediata; A =  Impresión de código acumulada</param>
        /// <returns></returns>
        public int BarCode(
            int tipoCodigo
            , string codigoDeBarras
            , bool imprirNumeros
            , bool imprimirEnElMomento)
        {
            // tipoCodigo is sent as decimal text, so only 0 to 9 produce the one-character
            // selector listed above. The code data is limited to 32 characters. imprirNumeros
            // sends "N" when true and "O" when false.
            var texto = "@BarCode" +
                "|" + tipoCodigo.ToString() +
                "|" + codigoDeBarras.LimitMaxLength(32, true).ToFiscalCharacters() +
                "|" + (imprirNumeros ? "N" : "O") +
                "|" + (imprimirEnElMomento ? "P" : "A")
                ;

            return this.IF_WRITE(texto);
        }

        public int FeedReceipt(short nVar1)
        {
            var texto = @"@FeedReceipt" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }

        public int FeedJournal(short nVar1)
        {
            var texto = @"@FeedJournal" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }

        public int FeedReceiptJournal(short nVar1)
        {
            var texto = @"@FeedReceiptJournal" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando actualiza la fecha y hora.
        /// </summary>
        /// <param name="strVar1">
        /// El parámetro strVar es un campo en el cual se carga la fecha en modo “YYMMDD” donde:
        /// ”YY” son los últimos dos dígitos del año (por ejemplo ’97’), 
        /// ”MM” indica el mes del año (’01’ es Enero y luego correlativo incrementando el número), 
        /// ”DD” son los números del día del mes (’00’ indica último día de MM, ’01’ el primer día del mes y luego se incrementa).”
        /// </param>
        /// <param name="strVar2">
        /// El parámetro strVar es un campo en el cual se carga el horario en modo “HHMMSS” donde:
        /// ”HH” indica la hora del día (’00’ indica medianoche, ’01’ la 1 y luego se incrementa), 
        /// ”MM” indica los minutos de la hora (’00’ indica el minuto ‘en punto’, ’01’ el primer minuto y luego se incrementa), 
        /// ”SS” indica los segundos del minuto (’00’ indica el segundo ‘en punto’, ’01’ el primer segundo y luego se incrementa).
        /// </param>
        /// <returns></returns>
        public int SetDateTime(string strVar1, string strVar2)
        {
            // Both values are limited to six characters and are not passed through
            // ToFiscalCharacters. Callers must already supply YYMMDD and HHMMSS digits.
            var texto = @"@SetDateTime" +
                "|" + strVar1.LimitMaxLength(6, true) +
                "|" + strVar2.LimitMaxLength(6, true);

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando le solicita al controlador fiscal que le envíe la fecha y hora
        /// </summary>
        /// <returns>
        /// La respuesta del controlador fiscal para este comando es el envío de 3 paquetes con estos datos, 
        /// la fecha y hora son enviados en 2 agrupaciones secuenciales: 
        /// La primera agrupación es la fecha que tiene 2 campos de 6 caracteres ASCII cada uno. 
        /// El primero indica el año, mes y día en el formato YYMMDD.
        /// El segundo es el año con formato YYMMDD.
        /// La segunda agrupación indica la hora. Son 2 campos de 6 caracteres ASCII.
        /// El primero indica la hora, minutos y segundos en el formato HHMMSS. El segundo es el año con formato YYMMDD.
        /// </returns>
        public DateTime? GetDateTime()
        {
            // Returns null when the write fails or the answer does not parse. Parse failures are
            // also logged, mailed to support and printed.
            var texto = @"@GetDateTime";

            if (this.IF_WRITE(texto) != 0)
            {
                return null;
            }

            try
            {
                var firstFieldFecha = this.IF_READ(3);
                var secondFieldHora = this.IF_READ(4);
                // The date and time answers are joined with a space to match "yyMMdd HHmmss", and
                // the result has Kind Local. Two-digit years resolve through the invariant
                // Gregorian calendar's TwoDigitYearMax, so 00–29 become 20xx and 30–99 become
                // 19xx.
                return DateTime.ParseExact(firstFieldFecha + " " + secondFieldHora, "yyMMdd HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            }
            catch (Exception ex)
            {
                var supportMail = LogHelper.LogUnhandledException(ex, null);
                MileLio.Common.Utils.MailUtils.SendMailToSupport(supportMail.Item1, supportMail.Item2, true);
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                return null;
            }
        }

        #region Header/Trailer

        /// <summary>
        /// Clears the trailer lines for the given model. For "441" it sends the delete marker to
        /// lines 11 through 20, ten commands whose return codes are not checked. For "715" it sends
        /// line -2 with "BORRAR" and falls back to the "441" loop only when that call throws; a
        /// non-zero return code does not trigger the fallback. Any other model string does nothing.
        /// </summary>
        internal void InicializarTrailer(string printerModelo)
        {
            switch (printerModelo)
            {
                case "441":
                    for (int i = TrailerStartLine; i <= TrailerMaxLines; i++)
                    {
                        SetHeaderTrailer(i, caracterDelete);
                    }
                    break;

                    
                case "715":
                    try
                    {
                        // -2 passes SetHeaderTrailer because only the upper bound is checked
                        // there.
                        SetHeaderTrailer(-2, "BORRAR");
                    }
                    catch
                    {
                        // The fallback runs the "441" branch once. That branch has no try, so an
                        // exception there propagates to the caller.
                        InicializarTrailer("441");
                    }
                    
                    break;
                default:
                    break;
            }
        }

        public int SetHeaderTrailer(int nroLinea, string strVar2)
        {
            // Only the upper bound is checked: above 20 it returns -1 without sending anything.
            // Zero and negative numbers go through.
            if (nroLinea > TrailerMaxLines)
            {
                return -1;
            }
            
            var texto = @"@SetHeaderTrailer" +
                "|" + nroLinea.ToString() +
                "|" + strVar2.LimitMaxLength(40, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);
        }

        public int GetHeaderTrailer(short nVar1)
        {
            var texto = @"@GetHeaderTrailer" +
                "|" + nVar1.ToString();

            return this.IF_WRITE(texto);
        }

        public int SetCustomerData(
            string nombre
            , string cuit
            , string responsabilidadIVA
            , string tipoDoc
            , string domicilio)
        {
            // CUIT is limited to 11 characters, the length of a CUIT without dashes, so it must be
            // given in that form. The name allows 30 characters and the address 40.
            var texto = @"@SetCustomerData" +
                "|" + nombre.LimitMaxLength(30, true).ToFiscalCharacters() +
                "|" + cuit.LimitMaxLength(11, true).ToFiscalCharacters() +
                "|" + responsabilidadIVA +
                "|" + tipoDoc +
                "|" + domicilio.LimitMaxLength(40, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);
        }
        #endregion

        public int SetFantasyName(
            string byVar1
            , string strVar2)
        {
            var texto = @"@SetFantasyName" +
                        "|" + byVar1 +
                "|" + strVar2.LimitMaxLength(40, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);
        }

        public int GetFantasyName(string byVar1)
        {
            var texto = @"@GetFantasyName" +
                "|" + byVar1;

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando permite al controlador que envíe o anote 20 dígitos ASCII que caracterizan a un código de embarque
        /// </summary>
        /// <param name="byVar1"></param>
        /// <param name="strVar2"></param>
        /// <returns></returns>
        public int SetEmbarkNumber(
            string byVar1
            , string strVar2)
        {
            // Limited to 20 characters without ToFiscalCharacters, unlike most text fields in this
            // class.
            var texto = @"@SetEmbarkNumber" +
                "|" + byVar1 +
                "|" + strVar2.LimitMaxLength(20, true);

            return this.IF_WRITE(texto);
        }

        /// <summary>
        /// Este comando permite al controlador que envíe o anote 20 dígitos ASCII que caracterizan a un código de embarque
        /// </summary>
        /// <param name="byVar1"></param>
        /// <returns></returns>
        public int GetEmbarkNumber(string byVar1)
        {
            var texto = @"@GetEmbarkNumber" +
                "|" + byVar1;

            return this.IF_WRITE(texto);
        }

        public int OpenDrawer()
        {
            var texto = @"@OpenDrawer";

            return this.IF_WRITE(texto);
        }

        public int WriteDisplay(string byVar1, string strVar2)
        {
            var texto = @"@WriteDisplay" +
                "|" + byVar1 +
                "|" + strVar2.LimitMaxLength(16, true).ToFiscalCharacters();

            return this.IF_WRITE(texto);
        }

        public int Sincro()
        {
            var texto = @"@Sincro";

            return this.IF_WRITE(texto);
        }
        #endregion

        #region Metodos privados
        
        /// <summary>
        /// Turns a hex status word into a bit string with four bits per hex digit, most significant
        /// bit first. For "0104" the value is 260, Convert gives "100000100", and padding makes
        /// "0000000100000100". Callers index this with num = 15, so binary[num - k] is bit k
        /// counted from the least significant end. For "0104" that sets bits 2 and 8, which makes
        /// GetAlerts return both messages. The mapping only holds for four-digit words: a shorter
        /// word leaves lookups past its end, which throw IndexOutOfRangeException, and a longer one
        /// shifts every position.
        /// </summary>
        private static string hex2binary(string hexvalue)
        {
            string binaryval = "";

            // With base 16, Convert.ToInt32 throws FormatException on a non-hex character and
            // OverflowException past eight digits. In StatusRequest either one ends up wrapped as
            // the connection error.
            binaryval = Convert.ToString(Convert.ToInt32(hexvalue, 16), 2);
            // Convert.ToString with base 2 drops leading zeros, so this loop puts them back.
            // Without it the bit positions would shift with the value.
            while (binaryval.Length < hexvalue.Length * 4)
            {
                binaryval = "0" + binaryval;
            }
            return binaryval;
        }
        
        /// <summary>
        /// Maps the printer status word to a single FiscalError. The checks run from bit 2 upward,
        /// except that bit 8 is checked before bit 7, and the first set bit wins, so "0024" (bits 2
        /// and 5) gives ERROR_IMPRESORA. TAPA_ABIERTA comes back whenever bit 8 is set and bits 2 to
        /// 6 are clear, also with bit 7. Bits 0, 1 and 9 to 15 are not examined.
        /// </summary>
        private static FiscalError GetPrinterError(string errCode)
        {
            string binary = hex2binary(errCode);
            var num = 15;

            if (binary[num - 2] == one)
            {
                return FiscalError.ERROR_IMPRESORA;
            }
            
            if (binary[num - 3] == one)
            {
                return FiscalError.IMPRESORA_OFFLINE;
            }
            
            if (binary[num - 4] == one)
            {
                return FiscalError.SIN_PAPEL_DIARIO;
            }

            if (binary[num - 5] == one)
            {
                return FiscalError.SIN_PAPEL_TICKETS;
            }

            if (binary[num - 6] == one)
            {
                return FiscalError.BUFFER_IMPR_LLENO;
            }

            if (binary[num - 8] == one)
            {
                return FiscalError.TAPA_ABIERTA;
            }

            if (binary[num - 7] == one)
            {
                return FiscalError.SIN_ERROR;
            }

            return FiscalError.SIN_ERROR;
        }

        /// <summary>
        /// Maps the controller status word to one StatusFiscal, checking bits in the order 0, 1, 3,
        /// 4, 5, 6, 7, 11; the first set bit wins. Bits 2 and 8 of this same word are read by
        /// GetAlerts, and bits 12 and 13 by the open-document checks. A word with only those bits
        /// set still yields SIN_ERROR.
        /// </summary>
        private StatusFiscal GetStatusFiscal(string errCode)
        {
            string binary = hex2binary(errCode);
            var num = 15;

            if (binary[num] == one)
            {
                return StatusFiscal.ERROR_MEMORIA_FISCAL;
            }

            if (binary[num-1] == one)
            {
                return StatusFiscal.ERROR_MEMORIA_TRABAJO;
            }

            if (binary[num - 3] == one)
            {
                return StatusFiscal.COMANDO_DESCONOCIDO;
            }

            if (binary[num - 4] == one)
            {
                return StatusFiscal.DATOS_INVALIDOS;
            }

            if (binary[num - 5] == one)
            {
                return StatusFiscal.COMANDO_NO_VALIDO;
            }

            if (binary[num - 6] == one)
            {
                return StatusFiscal.DESBORDE_DEL_TOTAL;
            }

            if (binary[num - 7] == one)
            {
                return StatusFiscal.MEMORIA_FISCAL_LLENA;
            }

            if (binary[num - 11] == one)
            {
                return StatusFiscal.ERROR_FECHA;
            }

            return StatusFiscal.SIN_ERROR;
        }
        
        /// <summary>
        /// No se puede imprimir y en los datos de la calle aparece impreso lo anterior y luego aparece CANCELADO
        /// No se puede abrir un ticket fiscal, dice q hay un ticket abierto. 
        /// </summary>
        /// <param name="statusDocumento"></param>
        /// <returns></returns>
        private bool HayCanceladoAnteriorSiDocCerrado(string statusDocumento)
        {
            // Only bit 0 of the document status word counts; the other bits are ignored here.
            string binary = hex2binary(statusDocumento);
            var num = 15;

            if (binary[num] == one)
            {
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// Bit 12 of the controller status word.
        /// </summary>
        private bool HayDocumentoFiscalAbierto(string statusFiscalData)
        {
            string binary = hex2binary(statusFiscalData);
            var num = 15;

            if (binary[num - 12] == one)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Bit 13 of the controller status word. StatusResponse.UltimoDocCancelado depends on this
        /// flag being false.
        /// </summary>
        private bool HayDocumentoAbierto(string statusFiscalData)
        {
            string binary = hex2binary(statusFiscalData);
            var num = 15;

            if (binary[num - 13] == one)
            {
                return true;
            }

            return false;
        }
        #endregion
    }


    /// <summary>
    /// Filled only by StatusRequest, through internal setters. Alertas and the two open-document
    /// flags also have public setters.
    /// </summary>
    public class StatusResponse
    {
        public string UltimaFacturaB { get; internal set; }
        public string UltimaFacturaA { get; internal set; }
        public string UltimaNCB { get; internal set; }
        public string UltimaNCA { get; internal set; }
        public FiscalError ErrorImpresora { get; internal set; }
        public StatusFiscal StatusFiscal { get; internal set; }

        /// <summary>
        /// True only when no document is open and bit 0 of the document status word is set. While a
        /// document is open, that bit is not reported.
        /// </summary>
        public bool UltimoDocCancelado
        {
            get { return !this.DocumentoAbierto && this.CanceladoAnteriorSiDocCerrado; }
        }

        public override string ToString()
        {
            return string.Format("FB: {0} FA: {1} N/C B: {2} N/C A:{3}", this.UltimaFacturaB, this.UltimaFacturaA, this.UltimaNCB, this.UltimaNCA);
        }

        
        public List<string> Alertas { get; set; }
        public bool DocumentoAbierto { get; set; }
        public bool DocumentoFiscalAbierto { get; set; }
        internal bool CanceladoAnteriorSiDocCerrado { get; set; }
    }

    /// <summary>
    /// Filled by GetInitData. The setters are internal to this assembly.
    /// </summary>
    public class InitDataResponse
    {
        public string CUIT { get; internal set; }
        public string Razon_Social { get; internal set; }
        public string NumeroSerie { get; internal set; }
        public string FechaInicialización { get; internal set; }
        public int PuntoVenta { get; internal set; }
        public string NumIngresosBrutos { get; internal set; }
        public string FechaInicioActividades { get; internal set; }
        public string ResponsabilidadIVA { get; internal set; }

        public override string ToString()
        {
            return string.Format("PV: {0} Serie: {1} - {2} CUIT: {3}", this.PuntoVenta, this.NumeroSerie, this.Razon_Social, this.CUIT);
        }
    }
}
