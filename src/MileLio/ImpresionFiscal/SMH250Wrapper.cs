/*
 * Adapts the Hasar RG3561 fiscal printer library to the ImpresoraFiscalWrapper contract for one
 * printer reached by IP address. The constructor opens the connection, and most overrides pass
 * their arguments straight to the single shared impr instance, so every call works on whatever
 * document is open on that connection. A sale goes through AbrirDocumento, CargarDatosCliente,
 * item, discount and payment calls, then CerrarDocumento. Each item, discount, bonus and
 * adjustment call sends the shared Display mode, and items and bonuses also send an IVA condition
 * derived from the tax rate. StatusRequest queries the printer and reduces its many status flags
 * to one printer error, one fiscal status and the last document numbers.
 */
using System;
using hfl.argentina;
using hfl.argentina.Hasar_Funcs;
using hfl.argentina.Estados_Fiscales_RG3561;
using System.Collections.Generic;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

namespace MileLio.ImpresionFiscal
{
    class SMH250Wrapper : ImpresoraFiscalWrapper
    {
        /// <summary>
        /// The one library connection used by every method; it is assigned only in the constructor.
        /// </summary>
        private HasarImpresoraFiscalRG3561 impr;
        private String printerModelo;

        /// <summary>
        /// Sent unchanged as the display mode on item, discount, bonus and adjustment calls;
        /// nothing in this class changes it after initialization.
        /// </summary>
        private HasarImpresoraFiscalRG3561.ModosDeDisplay Display = HasarImpresoraFiscalRG3561.ModosDeDisplay.DISPLAY_CON_IVA;
        /// <summary>
        /// Connects during construction, so a failed connection surfaces as an exception from the
        /// constructor. A log file named LogFiscal.log in the current working directory is enabled
        /// only when a debugger is attached.
        /// </summary>
        public SMH250Wrapper(String direccionIP, String printerPuerto, String printerModelo)
            : base(direccionIP, printerPuerto)
        {
            impr = new HasarImpresoraFiscalRG3561();
            impr.establecerTiempoDeEspera(5000);
            impr.establecerTiempoDeEsperaLecturaEscritura(5000);
            impr.conectar(direccionIP);
            if (System.Diagnostics.Debugger.IsAttached)
            {
                impr.archivoRegistro(Environment.CurrentDirectory + "\\" + "LogFiscal.log");
            }
            this.printerModelo = printerModelo;
        }

        static void p_eventoComandoProcesado()
        {
        }

        static void p_eventoComandoEnProceso()
        {
        }

        static void p_eventoImpresora(EstadoImpresora printer)
        {
        }

        /// <summary>
        /// Cancels only when the printer reports a document in progress. Any exception from the
        /// status query or the cancel is swallowed, after breaking into an attached debugger, so
        /// callers can call this unconditionally before starting a new document.
        /// </summary>
        public override void CancelarDocumentoAbierto()
        {
            try
            {

                if (impr.ConsultarEstado().getComprobanteEnCurso() != HasarImpresoraFiscalRG3561.TiposComprobante.CMP_NADA_ABIERTO_COMANDOS_NORMALES)
                {
                    impr.Cancelar();
                }
            }
            catch
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                //Ignorar esta excepción.
            }
        }

        /// <summary>
        /// Sends line number 0 with the text "Borrar" for both the pre-body and the post-body user
        /// zones on the operator station; SetTrailer writes lines from 1 upward in the same two
        /// zones.
        /// </summary>
        public override void InicializarTrailer()
        {
            impr.ConfigurarZona(0, new AtributosDeTexto(), "Borrar", HasarImpresoraFiscalRG3561.TiposDeEstacion.OPERADOR_FISCAL, HasarImpresoraFiscalRG3561.ZonasDeLineasDeUsuario.ZONA_LINEAS_DE_USUARIO_PRE_CUERPO);
            impr.ConfigurarZona(0, new AtributosDeTexto(), "Borrar", HasarImpresoraFiscalRG3561.TiposDeEstacion.OPERADOR_FISCAL, HasarImpresoraFiscalRG3561.ZonasDeLineasDeUsuario.ZONA_LINEAS_DE_USUARIO_POST_CUERPO);
        }

        public override void AbrirDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            impr.AbrirDocumento(tipoComprobante);
        }

        public override void CargarNroFacturaOriginal(string serieNro)
        {
        }

        public override void Dispose()
        {

        }

        public override void SetTrailer(List<string> footer)
        {

            AtributosDeTexto atributoTextoParaItems = new AtributosDeTexto();
            atributoTextoParaItems.setCentrado(true);

            // i is 1-based because it doubles as the zone line number, so footer entries are read
            // with i - 1.
            for (int i = 1; i <= System.Math.Min(footer.Count, 10); i++)
            {
                impr.ConfigurarZona( (i <= 4) ? i : i - 4, //nro zona es de 1 a 4 para las líneas precio y de 1 a 6 para las de lineas
                                    atributoTextoParaItems, 
                                    footer[i - 1], 
                                     HasarImpresoraFiscalRG3561.TiposDeEstacion.OPERADOR_FISCAL, 
                                     (i <= 4) ? HasarImpresoraFiscalRG3561.ZonasDeLineasDeUsuario.ZONA_LINEAS_DE_USUARIO_PRE_CUERPO
                                              :HasarImpresoraFiscalRG3561.ZonasDeLineasDeUsuario.ZONA_LINEAS_DE_USUARIO_POST_CUERPO);
            }          
        }

        public override void CargarDatosCliente(String RazonSocial, String NumeroDocumento, HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente ResponsabilidadIVA,
                                                HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente TipoDocumento, String Domicilio)
        {
            // The three trailing arguments are passed as null.
            impr.CargarDatosCliente(RazonSocial, NumeroDocumento, ResponsabilidadIVA, TipoDocumento, Domicilio, null, null, null);
        }

        public override void ImprimirTextoFiscal(AtributosDeTexto atributoTextoParaItems, String texto)
        {
            impr.ImprimirTextoFiscal(atributoTextoParaItems, texto);
        }

        public override void ImprimirItem(String Descripcion, Double Cantidad, Double PrecioUnitario, Double AlicuotaIVA,
                       HasarImpresoraFiscalRG3561.ModosDeMonto OperacionMonto, HasarImpresoraFiscalRG3561.ModosDePrecio ModoBaseTotal, String CodigoProducto)
        {
            // Internal taxes are sent in fixed-amount mode with an amount of 0. The IVA condition
            // comes from ConvertAlicuotaACondicionIVA, while the raw rate is still passed
            // alongside it.
            impr.ImprimirItem(Descripcion, Cantidad, PrecioUnitario, ConvertAlicuotaACondicionIVA(AlicuotaIVA), AlicuotaIVA, OperacionMonto, HasarImpresoraFiscalRG3561.ModosDeImpuestosInternos.MONTO_IMP_INTERNOS_FIJOS, 0, Display, ModoBaseTotal, CodigoProducto);
        }

        /// <summary>
        /// A rate of exactly 0 maps to IVA_EXENTO and any other value maps to IVA_21. For example,
        /// 10.5 yields IVA_21 while 10.5 is still sent as the rate.
        /// </summary>
        private HasarImpresoraFiscalRG3561.CondicionesIVA ConvertAlicuotaACondicionIVA(Double AlicuotaIVA)
        {
            if (AlicuotaIVA == 0)
                return HasarImpresoraFiscalRG3561.CondicionesIVA.IVA_EXENTO;

            return HasarImpresoraFiscalRG3561.CondicionesIVA.IVA_21;
        }

        public override void ImprimirDescuentoItem(String Descripcion, Double monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio)
        {
            impr.ImprimirDescuentoItem(Descripcion, monto, Display, modosDePrecio);
        }

        public override void ImprimirBonificacionRecargosEnvases(String Descripcion, Double Monto, Double alicuotaIVA, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio,
                                                     string codigoInterno, HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA tiposDeOperacionesGlobalesIVA)
        {
            impr.ImprimirAnticipoBonificacionEnvases(Descripcion, Monto, ConvertAlicuotaACondicionIVA(alicuotaIVA), alicuotaIVA, HasarImpresoraFiscalRG3561.ModosDeImpuestosInternos.MONTO_IMP_INTERNOS_FIJOS, 0, Display, modosDePrecio, codigoInterno, tiposDeOperacionesGlobalesIVA);
        }

        public override void ImpimirDtoGeneralAjuste(String Descripcion, Double Monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio)
        {
            impr.ImprimirAjuste(Descripcion, Monto, Display, modosDePrecio, null, HasarImpresoraFiscalRG3561.TiposDeAjustes.AJUSTES_DEL_COMPROBANTE);
        }

        /// <summary>
        /// Reports a limit of 5 payment lines for this model.
        /// </summary>
        public override int MAX_TOTAL_TENDER_LINES
        {
            get { return 5; }
        }

        public override void ImprimirPago(string descripcion, double monto, HasarImpresoraFiscalRG3561.ModosDePago modosDePago)
        {

            // A null, empty or whitespace description is replaced by "PAGO" before it is sent.
            if (StringUtils.IsNullOrWhiteSpace(descripcion))
                descripcion = "PAGO";

            impr.ImprimirPago(descripcion, monto, modosDePago);
        }

        /// <summary>
        /// tipoComprobante is not used; the library closes whatever document is open.
        /// </summary>
        public override void CerrarDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            impr.CerrarDocumento();
        }

        /// <summary>
        /// Makes several printer queries per call: one general status, one accumulated totals query
        /// and one status query for each of four document types.
        /// </summary>
        public override Tuple<bool, Hasar.StatusResponse> StatusRequest()
        {
            HasarImpresoraFiscalRG3561.RespuestaConsultarEstado est = impr.ConsultarEstado();
            EstadoFiscal estFiscal = impr.ObtenerUltimoEstadoFiscal();
            EstadoImpresora estImpresora = impr.ObtenerUltimoEstadoImpresora();

            // Checks run in a fixed order and each true flag overwrites the previous result, so
            // only the last matching flag is reported. If the receipt paper is out and the cover
            // is open, the result is TAPA_ABIERTA.
            var ErrorImpresora = Hasar.FiscalError.SIN_ERROR;
            if (estImpresora.getCajonAbierto()) ErrorImpresora = Hasar.FiscalError.ERROR_CAJON;
            if (estImpresora.getErrorImpresora()) ErrorImpresora = Hasar.FiscalError.ERROR_IMPRESORA;
            if (estImpresora.getFaltaPapelJournal()) ErrorImpresora = Hasar.FiscalError.SIN_PAPEL_DIARIO;
            if (estImpresora.getFaltaPapelReceipt()) ErrorImpresora = Hasar.FiscalError.SIN_PAPEL_TICKETS;
            if (estImpresora.getImpresoraOffLine()) ErrorImpresora = Hasar.FiscalError.IMPRESORA_OFFLINE;
            if (estImpresora.getTapaAbierta()) ErrorImpresora = Hasar.FiscalError.TAPA_ABIERTA;

            // Uses the same last-match-wins order. Three different flags (execution, general and
            // parameter errors) all map to DATOS_INVALIDOS. For example, an open fiscal document
            // plus a parameter error reports DATOS_INVALIDOS.
            var StatusFiscal = Hasar.StatusFiscal.SIN_ERROR;
            if (estFiscal.getDocumentoAbierto()) StatusFiscal = Hasar.StatusFiscal.DOCUMENTO_ABIERTO;
            if (estFiscal.getDocumentoFiscalAbierto()) StatusFiscal = Hasar.StatusFiscal.DOCUMENTO_FISCAL_ABIERTO;                
            if (estFiscal.getErrorAritmetico()) StatusFiscal = Hasar.StatusFiscal.DESBORDE_DEL_TOTAL;
            if (estFiscal.getErrorEjecucion()) StatusFiscal = Hasar.StatusFiscal.DATOS_INVALIDOS;
            if (estFiscal.getErrorEstado()) StatusFiscal = Hasar.StatusFiscal.COMANDO_NO_VALIDO;
            if (estFiscal.getErrorGeneral()) StatusFiscal = Hasar.StatusFiscal.DATOS_INVALIDOS;
            if (estFiscal.getErrorMemoriaAuditoria()) StatusFiscal = Hasar.StatusFiscal.MEMORIA_FISCAL_LLENA;
            if (estFiscal.getErrorMemoriaFiscal()) StatusFiscal = Hasar.StatusFiscal.MEMORIA_FISCAL_POR_LLENARSE;
            if (estFiscal.getErrorMemoriaTrabajo()) StatusFiscal = Hasar.StatusFiscal.ERROR_MEMORIA_TRABAJO;
            if (estFiscal.getErrorParametro()) StatusFiscal = Hasar.StatusFiscal.DATOS_INVALIDOS;

            impr.ConsultarAcumuladosMemoriaDeTrabajo();

            // Each last-number field comes from its own status query for that document type and is
            // turned into a string by appending "". Alertas is always empty.
            // CanceladoAnteriorSiDocCerrado comes from the auxiliary state of the first query.
            Hasar.StatusResponse retVal = new Hasar.StatusResponse()
            {
                UltimaFacturaB = impr.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.BOLETA).getNumeroUltimoComprobante() + "",
                UltimaFacturaA = impr.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.FACTURA).getNumeroUltimoComprobante() + "",
                UltimaNCB = impr.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_DE_CREDITO_B).getNumeroUltimoComprobante() + "",
                UltimaNCA = impr.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_DE_CREDITO_A).getNumeroUltimoComprobante() + "",
                ErrorImpresora = ErrorImpresora,
                StatusFiscal = StatusFiscal,
                Alertas = new List<string>(),
                DocumentoAbierto = estFiscal.getDocumentoAbierto(),
                DocumentoFiscalAbierto = estFiscal.getDocumentoFiscalAbierto(),
                CanceladoAnteriorSiDocCerrado = est.EstadoAuxiliar.getUltimoComprobanteFueCancelado()
            };

            // The first tuple item is the printer state's getOrLogico value; the second carries
            // the details built above.
            return new Tuple<bool, Hasar.StatusResponse>(estImpresora.getOrLogico(), retVal);
        }

        /// <summary>
        /// Calls the same library method as AbrirDocumento; whether the document is fiscal depends
        /// only on tipoComprobante.
        /// </summary>
        public override void AbrirDocumentoNoFiscal(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            impr.AbrirDocumento(tipoComprobante);
        }

        public override void ImprimirTextoNoFiscal(string texto, AtributosDeTexto tipoTexto)
        {
            // A null text is sent as an empty string.
            impr.ImprimirTextoGenerico(tipoTexto, texto ?? string.Empty);
        }
        public override void CerrarDocumentoNoFiscal()
        {
            impr.CerrarDocumento();
        }

        internal override void CargarCodigoBarras(string codigo)
        {
            // Uses the CODIGO3DE9 barcode type and, as the enum names say, asks for both the
            // printed number and the bars.
            impr.CargarCodigoBarras(HasarImpresoraFiscalRG3561.TiposDeCodigoDeBarras.CODIGO3DE9, codigo, HasarImpresoraFiscalRG3561.ImpresionNumeroCodigoDeBarras.NUMERO_CODIGO_DE_BARRAS, HasarImpresoraFiscalRG3561.ImpresionCodigoDeBarras.CODIGO_DE_BARRAS);
        }

        internal override string GetPrinterVersion()
        {
            return impr.ConsultarVersion().getVersionMotor();
        }

        internal override void RealizarCierre(HasarImpresoraFiscalRG3561.TipoReporte tipoReporte)
        {
            impr.CerrarJornadaFiscal(tipoReporte);
        }

        internal override Hasar.InitDataResponse GetInitData()
        {
            Hasar.InitDataResponse retVal = new Hasar.InitDataResponse();
            HasarImpresoraFiscalRG3561.RespuestaConsultarDatosInicializacion initData = impr.ConsultarDatosInicializacion();
            retVal.CUIT = initData.getCUIT();
            retVal.Razon_Social = initData.getRazonSocial();
            retVal.NumeroSerie = GetNroSerieFromRegistro(initData.getRegistro()); //el ultimo dígito es el digito de control en la Hasar2G.
            retVal.FechaInicialización = "" + initData.getFechaInicioActividades();
            retVal.PuntoVenta = initData.getNumeroPos();
            retVal.NumIngresosBrutos = initData.getIngBrutos();
            retVal.FechaInicioActividades = "" + initData.getFechaInicioActividades();
            // Throws ErrorDeProgramacionException if the printer reports a responsibility type
            // that has no mapping.
            retVal.ResponsabilidadIVA = ConvertResponsabilidadIVAToSTR(initData.getResponsabilidadIVA());
            return retVal;
        }

        /// <summary>
        /// Takes 10 characters starting at zero-based index 6. A 17-character registro keeps
        /// indices 6 to 15 and drops the last character. A registro shorter than 16 characters
        /// makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string GetNroSerieFromRegistro(string p)
        {
            return p.Substring(6, 10); //el ultimo dígito es el digito de control en la Hasar2G.
        }

        /// <summary>
        /// Maps the printer's IVA responsibility to a one-letter code: M, I, S, A or E. Any other
        /// value throws.
        /// </summary>
        private string ConvertResponsabilidadIVAToSTR(HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor tiposDeResponsabilidadesImpresor)
        {
            switch(tiposDeResponsabilidadesImpresor)
            {
                case HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor.RESPONSABLE_MONOTRIBUTO: return "M";
                case HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor.RESPONSABLE_INSCRIPTO: return "I";
                case HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor.RESPONSABLE_NO_INSCRIPTO: return "S";
                case HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor.RESPONSABLE_NO_RESPONSABLE: return "A";
                case HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesImpresor.RESPONSABLE_EXENTO: return "E";
                default: throw new ErrorDeProgramacionException("Error al convertir ConvertResponsabilidadIVAToSTR");
            }
        }

        /// <summary>
        /// Returns a value or throws; this code never returns null.
        /// </summary>
        internal override DateTime? GetDateTime()
        {
            HasarImpresoraFiscalRG3561.RespuestaConsultarFechaHora respuesta = impr.ConsultarFechaHora();
            // Adds the ticks of the time value to the date. If the date is midnight and the time
            // carries 14:30, the result is 14:30 on that day.
            return respuesta.getFecha().AddTicks(respuesta.getHora().Ticks);
        }

        internal override void ReportarZetasPorFecha(DateTime desde, DateTime hasta, bool datosGlobales)
        {
            // datosGlobales true selects the global report and false selects the detailed one.
            impr.ReportarZetasPorFecha(desde, hasta, datosGlobales ? HasarImpresoraFiscalRG3561.TipoReporteAuditoria.REPORTE_GLOBAL : HasarImpresoraFiscalRG3561.TipoReporteAuditoria.REPORTE_DETALLE);
        }

        internal override void ReportarZetasPorNumero(Int16 zInicial, Int16 zFinal, bool datosGlobales)
        {
            // Uses the same global or detail choice as the date-range report, but selects Z
            // closures by number.
            impr.ReportarZetasPorNumeroZeta(zInicial, zFinal, datosGlobales ? HasarImpresoraFiscalRG3561.TipoReporteAuditoria.REPORTE_GLOBAL : HasarImpresoraFiscalRG3561.TipoReporteAuditoria.REPORTE_DETALLE);
        }

        internal override void ImprimirUltimoDocumento()
        {
            impr.PedirReimpresion();
        }

        /// <summary>
        /// Returns the number of Z closures the printer still reports as remaining.
        /// </summary>
        internal override int? GetCierresZDisponibles_HistoryCapacity()
        {
            return impr.ConsultarCapacidadZetas().getCantidadDeZetasRemanentes();
        }

        internal override void ConfigureForNotSelfPrint()
        {
            // Sets the AUTOIMPRESION setting to "N".
            impr.ConfigurarImpresoraFiscal(HasarImpresoraFiscalRG3561.Configuracion.AUTOIMPRESION, "N");
        }

        /// <summary>
        /// Always returns true for this wrapper.
        /// </summary>
        internal override bool EsImpresora2G()
        {
            return true;
        }
    }
}
