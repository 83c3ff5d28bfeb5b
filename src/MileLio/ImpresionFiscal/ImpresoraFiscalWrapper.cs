/*
 * Defines the contract through which printing code talks to one open fiscal printer connection.
 * Each subclass owns its driver and translates these calls into that driver's commands. The
 * receipt calls are public and follow a fixed order: optional client and original-invoice data,
 * then open, then text, items, discounts and payments, then close. Non-fiscal documents have their
 * own open, text and close. Reports, status and configuration calls are internal.
 */
using System;
using System.Collections.Generic;
using hfl.argentina;
using hfl.argentina.Hasar_Funcs;

namespace MileLio.ImpresionFiscal
{
    /// <summary>
    /// One open connection to a Hasar fiscal printer, whatever its generation. ImpresionFiscal
    /// speaks to the printer only through these operations; ImpresoraFiscalFactory picks the
    /// implementation from the printer model.
    /// </summary>
    abstract class ImpresoraFiscalWrapper : IDisposable
    {
        /// <summary>
        /// The address and the port are stored as given for subclasses. A serial implementation may
        /// use only the port.
        /// </summary>
        protected readonly string DireccionIP;
        protected readonly string PrinterPuerto;

        protected ImpresoraFiscalWrapper(string direccionIP, string printerPuerto)
        {
            this.DireccionIP = direccionIP;
            this.PrinterPuerto = printerPuerto;
        }

        /// <summary>
        /// Each implementation reports how many payment lines its printer takes per receipt.
        /// </summary>
        public abstract int MAX_TOTAL_TENDER_LINES { get; }

        /// <summary>
        /// Dispose is abstract because each subclass must release the driver it opened.
        /// </summary>
        public abstract void Dispose();
        /// <summary>
        /// Meant to be callable at any time, to clear a document left open on the printer.
        /// </summary>
        public abstract void CancelarDocumentoAbierto();
        public abstract void InicializarTrailer();
        public abstract void SetTrailer(List<string> footer);
        public abstract void CargarDatosCliente(string RazonSocial, string NumeroDocumento, HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente ResponsabilidadIVA,
                                                HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente TipoDocumento, string Domicilio);
        /// <summary>
        /// Loads the original invoice number that a credit note refers to, before the document is
        /// opened.
        /// </summary>
        public abstract void CargarNroFacturaOriginal(string serieNro);
        public abstract void AbrirDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante);
        public abstract void ImprimirTextoFiscal(AtributosDeTexto atributoTextoParaItems, string texto);
        public abstract void ImprimirItem(string Descripcion, double Cantidad, double PrecioUnitario, double AlicuotaIVA,
                       HasarImpresoraFiscalRG3561.ModosDeMonto OperacionMonto, HasarImpresoraFiscalRG3561.ModosDePrecio ModoBaseTotal, string CodigoProducto);
        public abstract void ImprimirDescuentoItem(string Descripcion, double monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio);
        public abstract void ImprimirBonificacionRecargosEnvases(string Descripcion, double Monto, double alicuotaIVA, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio,
                                                     string codigoInterno, HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA tiposDeOperacionesGlobalesIVA);
        public abstract void ImpimirDtoGeneralAjuste(string Descripcion, double Monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio);
        public abstract void ImprimirPago(string descripcion, double monto, HasarImpresoraFiscalRG3561.ModosDePago modosDePago);
        /// <summary>
        /// Takes the receipt type again, so the implementation can pick the close command that
        /// matches the open one.
        /// </summary>
        public abstract void CerrarDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante);
        /// <summary>
        /// Item2 carries the printer status, including the open-document flags that
        /// CancelarDocumentoAbierto checks.
        /// </summary>
        public abstract Tuple<bool, Hasar.StatusResponse> StatusRequest();
        public abstract void AbrirDocumentoNoFiscal(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante);
        public abstract void ImprimirTextoNoFiscal(string texto, AtributosDeTexto tipoTexto);
        public abstract void CerrarDocumentoNoFiscal();

        internal abstract void CargarCodigoBarras(string codigo);
        internal abstract string GetPrinterVersion();
        internal abstract void RealizarCierre(HasarImpresoraFiscalRG3561.TipoReporte tipoReporte);
        internal abstract Hasar.InitDataResponse GetInitData();
        internal abstract DateTime? GetDateTime();
        internal abstract void ReportarZetasPorFecha(DateTime desde, DateTime hasta, bool datosGlobales);
        internal abstract void ReportarZetasPorNumero(short zInicial, short zFinal, bool datosGlobales);
        /// <summary>
        /// This may throw on printers that cannot reprint.
        /// </summary>
        internal abstract void ImprimirUltimoDocumento();
        internal abstract int? GetCierresZDisponibles_HistoryCapacity();
        internal abstract void ConfigureForNotSelfPrint();
        /// <summary>
        /// Tells callers which printer generation is behind the wrapper, so they can steer around
        /// features a generation lacks.
        /// </summary>
        internal abstract bool EsImpresora2G();
    }
}
