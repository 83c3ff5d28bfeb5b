/*
 * Defines a printed document's returned series and number, and an abstract base for printer
 * plugins. Each concrete subclass must supply an ID, a display name and the
 * PrintFacturaRetornaNroFactura flag, then override the operations its device supports. Every
 * print, report, reprint and last-document method it does not override throws a BusinessException
 * of type ERROR that names the plugin through GetDisplayName. A few members do nothing harmful by
 * default instead: GetStatus reports true, RealizarCierre does nothing, GetCustomizableProperties
 * returns an empty list and SetCustomizableProperties ignores its input. Callers can therefore
 * invoke any operation and get either the device's result or a readable error.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows;
using ICSharpCode.SharpZipLib.Zip;
using MileLio.Commons.Exceptions;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Series and number are kept as text as the printer returned them.
    /// </summary>
    public class RetornoPrintFactura
    {
        public string Serie { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// Parsed again on every read, so a null Numero throws ArgumentNullException, non-digit
        /// text throws FormatException, and a value beyond the long range throws OverflowException.
        /// </summary>
        public long NumeroLong { get { return long.Parse(this.Numero); } }
    }
    public abstract class Imprimible : IExtension
    {
        public const string MODELO_FISCAL_HASAR_715 = "715";
        public const string MODELO_FISCAL_HASAR_441 = "441";
        public const string MODELO_FISCAL_HASAR_2G_250 = "SMH250";

        /// <summary>
        /// Verificar el status de la impresora.
        /// </summary>
        /// <param name="accesoAImpresora"></param>
        public virtual bool GetStatus(ParametrosAccesoImpresora accesoAImpresora)
        {
            // The default assumes the printer is ready without contacting it. Plugins that can
            // query the device override this method.
            return true;
        }

        /// <summary>
        /// Abstract, so each plugin must state this flag explicitly, since there is no default.
        /// </summary>
        public abstract bool PrintFacturaRetornaNroFactura { get; }
        /// <summary>
        /// Ok se que que algunas impresoras no pueden devolver el ultimo comprobante emitido,
        /// pero eso no implica que no puedan devolver "la ultima factura" o "el ultimo cierre",
        /// con estas simplificaciones puedo hacer que, por ejemplo,
        /// ante un error fiscal, me devuelva:
        /// la ultima factura, el ultimo ticket de ventas o el ultimo ticket de devolución
        /// Por lo menos los intento.
        /// </summary>
        /// <param name="esDevolucion"></param>
        /// <param name="nroPos"></param>
        /// <param name="accesoAImpresora"></param>
        /// <returns></returns>
        public virtual RetornoPrintFactura GetLastPrintedDocument(CondicionIVA condicionIVA, bool esDevolucion, long nroPos, ParametrosAccesoImpresora accesoAImpresora)
        {
            // Not overriding this method makes recovery fail with an error naming the plugin
            // rather than returning null, so callers never get an empty result from the base
            // class.
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa GetLastPrintedDocument", GetDisplayName()), ExceptionType.ERROR);
        }
        public virtual bool LastDocumentPrintedOK(ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa LastDocumentPrintedOK", GetDisplayName()), ExceptionType.ERROR);
        }
        /// <summary>
        /// Each print method formats the same message, and only the second argument names the
        /// document kind that is missing.
        /// </summary>
        public virtual RetornoPrintFactura PrintFactura(IFactura factura, int numeroVia, string textoVia, List<string> footer, long nroPos, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "facturas"), ExceptionType.ERROR);
        }
        public virtual void PrintVale(IVale vale, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "vales"), ExceptionType.ERROR);
        }
        public virtual void PrintTicketCambio(IFactura ticket, List<IFacturaLinea> facturaLineas, List<string> header, List<string> footer, ParametrosAccesoImpresora accesoAImpresora, string numeroTicket)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "ticket de cambio"), ExceptionType.ERROR);
        }
        public virtual void PrintVoucherTC(IFactura voucher, IFacturaMedioPagoTC medioPago, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "vouchers"), ExceptionType.ERROR);
        }
        public virtual void PrintRemito(IRemito remito, int numeroVia, string textoVia, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "remitos"), ExceptionType.ERROR);
        }
        /// <summary>
        /// Muchas impresoras NO necesitan hacer un close por POS.
        /// Por eso no lo marqué abstracto.
        /// </summary>
        /// <param name="cierreZ"></param>
        /// <param name="nroPos"></param>
        /// <param name="accesoAImpresora"></param>
        public virtual void RealizarCierre(bool cierreZ, long nroPos, ParametrosAccesoImpresora accesoAImpresora)
        {

        }
        public virtual void PrintInformeAuditoriaFecha(DateTime desde, DateTime hasta, bool datosGlobales, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "informe de auditoría"), ExceptionType.ERROR);
        }
        /// <summary>
        /// Int16 bounds limit the audit range to numbers up to 32767.
        /// </summary>
        public virtual void PrintInformeAuditoriaNumero(Int16 desde, Int16 hasta, bool datosGlobales, ParametrosAccesoImpresora accesoAImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "informe de auditoría"), ExceptionType.ERROR);
        }
        public virtual void ReimprimirUtimoDocumento(ParametrosAccesoImpresora parametrosAccesoImpresora)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "informe de auditoría"), ExceptionType.ERROR);
        }
        /// <summary>
        /// A new empty list is built on each call, so callers may modify the result. Overrides
        /// return pairs of a property name and its type.
        /// </summary>
        public virtual List<Tuple<string, ImprimibleCustomPropertyType>> GetCustomizableProperties()
        {
            return new List<Tuple<string, ImprimibleCustomPropertyType>>();
        }
        /// <summary>
        /// The default discards the name and value pairs, so settings passed to a plugin that does
        /// not override this method have no effect.
        /// </summary>
        public virtual void SetCustomizableProperties(List<Tuple<string, string>> properties) { }
        public abstract long GetImprimibleID();
        /// <summary>
        /// Every default throwing method calls this to build its message, so an override that
        /// throws would hide the original error.
        /// </summary>
        public abstract string GetDisplayName();
        /// <summary>
        /// Unlike the other operations, this takes a bare printer name rather than
        /// ParametrosAccesoImpresora.
        /// </summary>
        public virtual void PrintTest(string printerName)
        {
            throw new BusinessException(StringUtils.FormatString("La DLL customizada '{0}' no implementa la impresión de {1}", GetDisplayName(), "PrintTest"), ExceptionType.ERROR);
        }
    }
}
