// Stand-in for hfl.argentina, Hasar's library for second-generation (RG 3561) fiscal printers over
// IP. It holds only the members MileLio calls. With no printer behind it, every command is kept in
// Comandos (name and arguments joined by '|') and the printer numbers each closed document; all
// status flags read clear.
using System;
using System.Collections.Generic;
using hfl.argentina.Estados_Fiscales_RG3561;
using hfl.argentina.Hasar_Funcs;

namespace hfl.argentina
{
    public class HasarException : Exception
    {
        public HasarException(string message) : base(message) { }
    }

    public class HasarImpresoraFiscalRG3561
    {
        // Tique-facturas and tique-notas de crédito count with the invoice / credit note they stand for.
        public enum TiposComprobante { CMP_NADA_ABIERTO_COMANDOS_NORMALES = 0, FACTURA = 1, NOTA_DE_CREDITO_A = 3, BOLETA = 6, NOTA_DE_CREDITO_B = 8, GenericoNoFiscal = 21, TiqueFacturaA = FACTURA, TiqueFacturaB = BOLETA, TiqueNotaCreditoA = NOTA_DE_CREDITO_A, TiqueNotaCreditoB = NOTA_DE_CREDITO_B }
        public enum CondicionesIVA { IVA_EXENTO, IVA_21 }
        public enum Configuracion { AUTOIMPRESION }
        public enum ImpresionCodigoDeBarras { CODIGO_DE_BARRAS }
        public enum ImpresionNumeroCodigoDeBarras { NUMERO_CODIGO_DE_BARRAS }
        public enum ModosDeDisplay { DISPLAY_CON_IVA }
        public enum ModosDeImpuestosInternos { MONTO_IMP_INTERNOS_FIJOS }
        public enum ModosDeMonto { ModoSumaMonto }
        public enum ModosDePago { Pagar }
        public enum ModosDePrecio { ModoPrecioTotal }
        public enum TipoReporte { ReporteX, ReporteZ }
        public enum TipoReporteAuditoria { REPORTE_GLOBAL, REPORTE_DETALLE }
        public enum TiposDeAjustes { AJUSTES_DEL_COMPROBANTE }
        public enum TiposDeCodigoDeBarras { CODIGO3DE9 }
        public enum TiposDeDocumentoCliente { TipoCUIT, TipoDNI, TipoPasaporte }
        public enum TiposDeEstacion { OPERADOR_FISCAL }
        public enum TiposDeOperacionesGlobalesIVA { BonificacionIVA, RecargoIVA }
        public enum TiposDeResponsabilidadesCliente { ConsumidorFinal, ResponsableInscripto }
        public enum TiposDeResponsabilidadesImpresor { RESPONSABLE_INSCRIPTO, RESPONSABLE_MONOTRIBUTO, RESPONSABLE_NO_INSCRIPTO, RESPONSABLE_NO_RESPONSABLE, RESPONSABLE_EXENTO }
        public enum ZonasDeLineasDeUsuario { ZONA_LINEAS_DE_USUARIO_PRE_CUERPO, ZONA_LINEAS_DE_USUARIO_POST_CUERPO }

        public class EstadoAuxiliarRespuesta
        {
            public bool getUltimoComprobanteFueCancelado() { return false; }
        }

        public class RespuestaConsultarEstado
        {
            internal TiposComprobante enCurso;
            internal int ultimo;
            public EstadoAuxiliarRespuesta EstadoAuxiliar = new EstadoAuxiliarRespuesta();
            public TiposComprobante getComprobanteEnCurso() { return enCurso; }
            public int getNumeroUltimoComprobante() { return ultimo; }
        }

        public class RespuestaConsultarDatosInicializacion
        {
            /// <summary>
            /// These values are fixed here, whereas the library reports the data the connected
            /// printer was initialized with. The start date is always the current day, and the POS
            /// number is always 1.
            /// </summary>
            public string getCUIT() { return "20000000001"; }
            public string getRazonSocial() { return "SIN IMPRESORA"; }
            public string getRegistro() { return "HAS2G0000000000"; }
            public DateTime getFechaInicioActividades() { return DateTime.Today; }
            public int getNumeroPos() { return 1; }
            public string getIngBrutos() { return ""; }
            public TiposDeResponsabilidadesImpresor getResponsabilidadIVA() { return TiposDeResponsabilidadesImpresor.RESPONSABLE_INSCRIPTO; }
        }

        public class RespuestaConsultarFechaHora
        {
            /// <summary>
            /// Date and time come from this computer's clock, taken once when the response is
            /// created, whereas the library reads the printer's clock.
            /// </summary>
            private readonly DateTime ahora = DateTime.Now;
            public DateTime getFecha() { return ahora.Date; }
            public TimeSpan getHora() { return ahora.TimeOfDay; }
        }

        public class RespuestaConsultarCapacidadZetas
        {
            /// <summary>
            /// Always 0 here, whereas the library reports how many Z closes the printer's fiscal
            /// memory still has room for.
            /// </summary>
            public int getCantidadDeZetasRemanentes() { return 0; }
        }

        public class RespuestaConsultarVersion
        {
            public string getVersionMotor() { return "0.00"; }
        }

        public static readonly List<string> Comandos = new List<string>();
        /// <summary>
        /// Document numbers are kept per type in this static dictionary, shared by all instances
        /// and lost when the process ends, whereas the printer keeps them itself. Before any close,
        /// ConsultarEstado(FACTURA) gives 0; after AbrirDocumento(FACTURA) and CerrarDocumento it
        /// gives 1.
        /// </summary>
        private static readonly Dictionary<TiposComprobante, int> ultimos = new Dictionary<TiposComprobante, int>();
        private TiposComprobante enCurso;

        private static void Log(string comando, params object[] args)
        {
            Comandos.Add(comando + (args.Length == 0 ? "" : "|" + string.Join("|", args)));
        }

        public void establecerTiempoDeEspera(int ms) { }
        public void establecerTiempoDeEsperaLecturaEscritura(int ms) { }
        /// <summary>
        /// Only logs the address. No connection is attempted, so every later call answers as if the
        /// printer were reachable.
        /// </summary>
        public void conectar(string direccion) { Log("conectar", direccion); }
        public void archivoRegistro(string archivo) { }

        public RespuestaConsultarEstado ConsultarEstado()
        {
            // This overload leaves the last number at 0, because only the typed overload looks it
            // up.
            return new RespuestaConsultarEstado { enCurso = enCurso };
        }

        public RespuestaConsultarEstado ConsultarEstado(TiposComprobante tipo)
        {
            int n;
            ultimos.TryGetValue(tipo, out n);
            return new RespuestaConsultarEstado { enCurso = enCurso, ultimo = n };
        }

        public EstadoFiscal ObtenerUltimoEstadoFiscal() { return new EstadoFiscal(); }
        public EstadoImpresora ObtenerUltimoEstadoImpresora() { return new EstadoImpresora(); }
        public void ConsultarAcumuladosMemoriaDeTrabajo() { }
        public RespuestaConsultarDatosInicializacion ConsultarDatosInicializacion() { return new RespuestaConsultarDatosInicializacion(); }
        public RespuestaConsultarFechaHora ConsultarFechaHora() { return new RespuestaConsultarFechaHora(); }
        public RespuestaConsultarCapacidadZetas ConsultarCapacidadZetas() { return new RespuestaConsultarCapacidadZetas(); }
        public RespuestaConsultarVersion ConsultarVersion() { return new RespuestaConsultarVersion(); }

        public void Cancelar() { Log("Cancelar"); enCurso = TiposComprobante.CMP_NADA_ABIERTO_COMANDOS_NORMALES; }

        public void AbrirDocumento(TiposComprobante tipo) { Log("AbrirDocumento", tipo); enCurso = tipo; }

        public void CerrarDocumento()
        {
            Log("CerrarDocumento");
            int n;
            ultimos.TryGetValue(enCurso, out n);
            ultimos[enCurso] = n + 1;
            enCurso = TiposComprobante.CMP_NADA_ABIERTO_COMANDOS_NORMALES;
        }

        public void ConfigurarZona(int zona, AtributosDeTexto atributos, string texto, TiposDeEstacion estacion, ZonasDeLineasDeUsuario zonas)
        {
            Log("ConfigurarZona", zona, texto, zonas);
        }

        public void CargarDatosCliente(string razonSocial, string numeroDocumento, TiposDeResponsabilidadesCliente responsabilidad, TiposDeDocumentoCliente tipoDocumento, string domicilio, string domicilio2, string domicilio3, string domicilio4)
        {
            Log("CargarDatosCliente", razonSocial, numeroDocumento, responsabilidad, tipoDocumento, domicilio);
        }

        public void ImprimirTextoFiscal(AtributosDeTexto atributos, string texto) { Log("ImprimirTextoFiscal", texto); }
        public void ImprimirTextoGenerico(AtributosDeTexto atributos, string texto) { Log("ImprimirTextoGenerico", texto); }

        public void ImprimirItem(string descripcion, double cantidad, double precioUnitario, CondicionesIVA condicion, double alicuota, ModosDeMonto modoMonto, ModosDeImpuestosInternos modoImpuestos, double impuestosInternos, ModosDeDisplay display, ModosDePrecio modoPrecio, string codigo)
        {
            Log("ImprimirItem", descripcion, cantidad, precioUnitario, condicion, alicuota, codigo);
        }

        public void ImprimirDescuentoItem(string descripcion, double monto, ModosDeDisplay display, ModosDePrecio modoPrecio)
        {
            Log("ImprimirDescuentoItem", descripcion, monto);
        }

        public void ImprimirAnticipoBonificacionEnvases(string descripcion, double monto, CondicionesIVA condicion, double alicuota, ModosDeImpuestosInternos modoImpuestos, double impuestosInternos, ModosDeDisplay display, ModosDePrecio modoPrecio, string codigo, TiposDeOperacionesGlobalesIVA operacion)
        {
            Log("ImprimirAnticipoBonificacionEnvases", descripcion, monto, alicuota, operacion);
        }

        public void ImprimirAjuste(string descripcion, double monto, ModosDeDisplay display, ModosDePrecio modoPrecio, string codigo, TiposDeAjustes tipo)
        {
            Log("ImprimirAjuste", descripcion, monto);
        }

        public void ImprimirPago(string descripcion, double monto, ModosDePago modo) { Log("ImprimirPago", descripcion, monto); }

        public void CargarCodigoBarras(TiposDeCodigoDeBarras tipo, string codigo, ImpresionNumeroCodigoDeBarras numero, ImpresionCodigoDeBarras impresion)
        {
            Log("CargarCodigoBarras", codigo);
        }

        public void CerrarJornadaFiscal(TipoReporte tipo) { Log("CerrarJornadaFiscal", tipo); }
        public void ReportarZetasPorFecha(DateTime desde, DateTime hasta, TipoReporteAuditoria tipo) { Log("ReportarZetasPorFecha", desde, hasta, tipo); }
        public void ReportarZetasPorNumeroZeta(short desde, short hasta, TipoReporteAuditoria tipo) { Log("ReportarZetasPorNumeroZeta", desde, hasta, tipo); }
        public void PedirReimpresion() { Log("PedirReimpresion"); }
        public void ConfigurarImpresoraFiscal(Configuracion configuracion, string valor) { Log("ConfigurarImpresoraFiscal", configuracion, valor); }
    }
}

namespace hfl.argentina.Hasar_Funcs
{
    public class AtributosDeTexto
    {
        private bool centrado, negrita, dobleAncho;
        public void setCentrado(bool valor) { centrado = valor; }
        public void setNegrita(bool valor) { negrita = valor; }
        public void setDobleAncho(bool valor) { dobleAncho = valor; }
        public bool getCentrado() { return centrado; }
        public bool getDobleAncho() { return dobleAncho; }
    }
}

namespace hfl.argentina.Estados_Fiscales_RG3561
{
    public class EstadoFiscal
    {
        public bool getDocumentoAbierto() { return false; }
        public bool getDocumentoFiscalAbierto() { return false; }
        public bool getErrorAritmetico() { return false; }
        public bool getErrorEjecucion() { return false; }
        public bool getErrorEstado() { return false; }
        public bool getErrorGeneral() { return false; }
        public bool getErrorMemoriaAuditoria() { return false; }
        public bool getErrorMemoriaFiscal() { return false; }
        public bool getErrorMemoriaTrabajo() { return false; }
        public bool getErrorParametro() { return false; }
    }

    public class EstadoImpresora
    {
        public bool getCajonAbierto() { return false; }
        public bool getErrorImpresora() { return false; }
        public bool getFaltaPapelJournal() { return false; }
        public bool getFaltaPapelReceipt() { return false; }
        public bool getImpresoraOffLine() { return false; }
        public bool getOrLogico() { return false; }
        public bool getTapaAbierta() { return false; }
    }
}
