/*
 * Drives a first-generation Hasar printer through a HasarTick driver, which the constructor opens
 * on the serial port at a fixed speed. Most overrides are one driver call. They turn the enum
 * arguments into the single-character codes the driver takes, and they pass the same fixed
 * display, internal-tax and price-mode values each time. A receipt follows the order of the base
 * class: client data and, for credit notes, the original invoice number; then AbrirDocumento;
 * items, discounts and payments; and finally CerrarDocumento with the same receipt type. Features
 * this printer lacks either throw BusinessException or do nothing.
 */
using System;
using System.Collections.Generic;
using Hasar;
using hfl.argentina;
using hfl.argentina.Hasar_Funcs;
using MileLio.Commons.Exceptions;

namespace MileLio.ImpresionFiscal
{
    /// <summary>
    /// First-generation Hasar printer (715, 441) on a serial port, driven through HasarTick. The
    /// operations of ImpresoraFiscalWrapper are sent as the printer's own commands: invoices as
    /// fiscal receipts, credit notes as DNFH with the original invoice in the embark number.
    /// </summary>
    class HasarTickWrapper : ImpresoraFiscalWrapper
    {
        /// <summary>
        /// This is the serial speed passed to OpenInstance, and it is fixed for every port.
        /// </summary>
        private const int VELOCIDAD_PUERTO = 9600;
        private const string DISPLAY = "0";
        private const string SIN_IMPUESTOS_INTERNOS = "0.0";
        private const string PRECIO_TOTAL = "T";

        /// <summary>
        /// The driver is opened once in the constructor and released in Dispose, and every call on
        /// this wrapper goes through it.
        /// </summary>
        private readonly HasarTick driver;
        private readonly string printerModelo;

        public HasarTickWrapper(string direccionIP, string printerPuerto, string printerModelo)
            : base(direccionIP, printerPuerto)
        {
            this.printerModelo = printerModelo;
            // The port is opened during construction, so an exception from OpenInstance propagates
            // out of the constructor and no wrapper is returned. DireccionIP is stored by the base
            // class but never used here.
            this.driver = HasarTick.OpenInstance(printerPuerto, VELOCIDAD_PUERTO);
        }

        public override int MAX_TOTAL_TENDER_LINES
        {
            // This implementation reports five payment lines per receipt to callers of the base
            // class.
            get { return 5; }
        }

        public override void Dispose()
        {
            ((IDisposable)driver).Dispose();
        }

        public override void CancelarDocumentoAbierto()
        {
            // As in the 2G wrapper, a failure here is ignored so callers can call it unconditionally.
            try
            {
                // The status is read first, so Cancel is sent only when a fiscal or non-fiscal
                // document is open.
                var status = driver.StatusRequest().Item2;
                if (status.DocumentoAbierto || status.DocumentoFiscalAbierto)
                    driver.Cancel();
            }
            catch
            {
            }
        }

        public override void InicializarTrailer()
        {
            driver.InicializarTrailer(printerModelo);
        }

        public override void SetTrailer(List<string> footer)
        {
            // Footer lines go to the trailer lines 11 to 20; extra lines are dropped.
            for (int i = 0; i < footer.Count && HasarTick.TrailerStartLine + i <= HasarTick.TrailerMaxLines; i++)
                driver.SetHeaderTrailer(HasarTick.TrailerStartLine + i, footer[i]);
        }

        public override void CargarDatosCliente(string RazonSocial, string NumeroDocumento, HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente ResponsabilidadIVA,
                                                HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente TipoDocumento, string Domicilio)
        {
            // Only ResponsableInscripto maps to "I". Every other responsibility is sent as "C".
            string responsabilidad = ResponsabilidadIVA == HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.ResponsableInscripto ? "I" : "C";
            // CUIT maps to "C" and passport to "3". Any other document type falls through to "2".
            string tipoDoc = TipoDocumento == HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoCUIT ? "C"
                           : TipoDocumento == HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.TipoPasaporte ? "3" : "2";
            driver.SetCustomerData(RazonSocial, NumeroDocumento, responsabilidad, tipoDoc, Domicilio);
        }

        public override void CargarNroFacturaOriginal(string serieNro)
        {
            // Call this before AbrirDocumento for a credit note, so the original invoice is loaded
            // before the DNFH opens.
            driver.SetEmbarkNumber("1", serieNro);
        }

        public override void AbrirDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            // The two credit-note types open a DNFH, and TiqueFacturaA opens an "A" receipt. Every
            // other type, including unexpected ones, opens a "B" fiscal receipt.
            switch (tipoComprobante)
            {
                case HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoA:
                    driver.OpenDNFH("R", "T");
                    break;
                case HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoB:
                    driver.OpenDNFH("S", "T");
                    break;
                case HasarImpresoraFiscalRG3561.TiposComprobante.TiqueFacturaA:
                    driver.OpenFiscalReceipt("A", "T");
                    break;
                default:
                    driver.OpenFiscalReceipt("B", "T");
                    break;
            }
        }

        public override void ImprimirTextoFiscal(AtributosDeTexto atributoTextoParaItems, string texto)
        {
            driver.PrintFiscalText(texto, DISPLAY, atributoTextoParaItems.getDobleAncho());
        }

        public override void ImprimirItem(string Descripcion, double Cantidad, double PrecioUnitario, double AlicuotaIVA,
                       HasarImpresoraFiscalRG3561.ModosDeMonto OperacionMonto, HasarImpresoraFiscalRG3561.ModosDePrecio ModoBaseTotal, string CodigoProducto)
        {
            driver.PrintLineItem(Descripcion, Cantidad, PrecioUnitario, AlicuotaIVA, "M", SIN_IMPUESTOS_INTERNOS, DISPLAY, PRECIO_TOTAL);
        }

        public override void ImprimirDescuentoItem(string Descripcion, double monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio)
        {
            driver.LastItemDiscount(Descripcion, monto, "m", DISPLAY, PRECIO_TOTAL);
        }

        public override void ImprimirBonificacionRecargosEnvases(string Descripcion, double Monto, double alicuotaIVA, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio,
                                                     string codigoInterno, HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA tiposDeOperacionesGlobalesIVA)
        {
            // Bonuses subtract ("m") and surcharges add ("M").
            string imputacion = tiposDeOperacionesGlobalesIVA == HasarImpresoraFiscalRG3561.TiposDeOperacionesGlobalesIVA.RecargoIVA ? "M" : "m";
            driver.ReturnRecharge(Descripcion, Monto, alicuotaIVA, imputacion, SIN_IMPUESTOS_INTERNOS, DISPLAY, PRECIO_TOTAL, "B");
        }

        public override void ImpimirDtoGeneralAjuste(string Descripcion, double Monto, HasarImpresoraFiscalRG3561.ModosDePrecio modosDePrecio)
        {
            driver.GeneralDiscount(Descripcion, Monto, "m", DISPLAY, PRECIO_TOTAL);
        }

        public override void ImprimirPago(string descripcion, double monto, HasarImpresoraFiscalRG3561.ModosDePago modosDePago)
        {
            // A blank or whitespace description is replaced with "PAGO", so the printer always
            // receives a label.
            driver.TotalTender(string.IsNullOrWhiteSpace(descripcion) ? "PAGO" : descripcion, monto, "T", DISPLAY);
        }

        public override void CerrarDocumento(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            // Pass the type given to AbrirDocumento. A credit-note type sends CloseDNFH, and every
            // other type sends CloseFiscalReceipt, so a mismatch sends the wrong close command for
            // the open document.
            if (tipoComprobante == HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoA
                || tipoComprobante == HasarImpresoraFiscalRG3561.TiposComprobante.TiqueNotaCreditoB)
                driver.CloseDNFH();
            else
                driver.CloseFiscalReceipt();
        }

        public override Tuple<bool, StatusResponse> StatusRequest()
        {
            return driver.StatusRequest();
        }

        public override void AbrirDocumentoNoFiscal(HasarImpresoraFiscalRG3561.TiposComprobante tipoComprobante)
        {
            driver.OpenNonFiscalReceipt();
        }

        public override void ImprimirTextoNoFiscal(string texto, AtributosDeTexto tipoTexto)
        {
            driver.PrintNonFiscalText(texto, DISPLAY, tipoTexto.getDobleAncho(), tipoTexto.getCentrado());
        }

        public override void CerrarDocumentoNoFiscal()
        {
            driver.CloseNonFiscalReceipt();
        }

        internal override void CargarCodigoBarras(string codigo)
        {
            // Code 39 with the number printed under the bars, as the 2G wrapper does.
            driver.BarCode(4, codigo, true, true);
        }

        internal override string GetPrinterVersion()
        {
            return driver.GetPrinterVersion();
        }

        internal override void RealizarCierre(HasarImpresoraFiscalRG3561.TipoReporte tipoReporte)
        {
            // ReporteZ sends "Z", and every other report type sends "X".
            driver.DailyClose(tipoReporte == HasarImpresoraFiscalRG3561.TipoReporte.ReporteZ ? "Z" : "X");
        }

        internal override InitDataResponse GetInitData()
        {
            return driver.GetInitData();
        }

        internal override DateTime? GetDateTime()
        {
            return driver.GetDateTime();
        }

        internal override void ReportarZetasPorFecha(DateTime desde, DateTime hasta, bool datosGlobales)
        {
            driver.DailyCloseByDate(desde, hasta, datosGlobales);
        }

        internal override void ReportarZetasPorNumero(short zInicial, short zFinal, bool datosGlobales)
        {
            driver.DailyCloseByNumber(zInicial, zFinal, datosGlobales);
        }

        internal override void ImprimirUltimoDocumento()
        {
            // Reprinting always fails on this printer. Callers can use EsImpresora2G to avoid the
            // call.
            throw new BusinessException("La impresora fiscal de primera generación no puede reimprimir el último documento.", ExceptionType.ERROR);
        }

        internal override int? GetCierresZDisponibles_HistoryCapacity()
        {
            return driver.HistoryCapacity();
        }

        internal override void ConfigureForNotSelfPrint()
        {
            // First-generation printers have no self-print setting.
        }

        internal override bool EsImpresora2G()
        {
            // Always false, which marks this implementation as the first-generation one.
            return false;
        }
    }
}
