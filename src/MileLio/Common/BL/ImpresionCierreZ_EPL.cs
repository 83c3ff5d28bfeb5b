/*
 * Builds a Z-report label as EPL text and sends it to a Windows printer as a raw job. PrintCierreZ
 * first collects plain text lines: a header, then one section for each summary list that is
 * present. Each line becomes an EPL text command placed AltoLinea dots below the one before. The
 * bytes are encoded in code page 850 and passed through the winspool calls in EnviarRaw.
 */
using MileLio.Common.BL.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Prints the Z (cash closing) report on an EPL printer: one label of text lines, sent raw to
    /// the printer by its system name.
    /// </summary>
    public static class ImpresionCierreZ_EPL
    {
        /// <summary>
        /// This is the vertical step between label lines, in printer dots.
        /// </summary>
        private const int AltoLinea = 25;

        public static void PrintCierreZ(CierreDeCajaData cierre, string nombreImpresora)
        {
            // The header is always the first line. Each later part is added only when its data is
            // not null.
            var lineas = new List<string> { "CIERRE Z " + cierre.TipoArqueoTxt };
            if (cierre.CierreActual != null)
                lineas.Add(cierre.CierreActual.Caja?.NombreCaja + " " + cierre.CierreActual.Fecha.ToString("dd/MM/yyyy HH:mm"));
            if (cierre.AperturaActual != null)
                lineas.Add("Apertura " + cierre.AperturaActual.Fecha.ToString("dd/MM/yyyy HH:mm"));
            // A null list adds nothing, not even its title, so absent sections leave no gap on the
            // label.
            Seccion(lineas, "VENTAS CONTADO", cierre.ResumenVentaContado);
            Seccion(lineas, "VENTAS CREDITO", cierre.ResumenVentaCredito);
            Seccion(lineas, "RECIBOS", cierre.ResumenRecibos);
            if (cierre.ResumenIVA != null)
            {
                lineas.Add("RESUMEN IVA");
                foreach (var r in cierre.ResumenIVA)
                    lineas.Add(string.Format("{0} {1}% {2} IVA {3}", r.Moneda?.Simbolo, Num(r.Tasa), Num(r.VentaGravada), Num(r.IVA)));
            }
            if (cierre.ValoresArqueados != null)
            {
                lineas.Add("VALORES");
                foreach (var v in cierre.ValoresArqueados)
                    lineas.Add(string.Format("{0} {1} {2} Rend {3} Dif {4}", v.Moneda, v.NombreValorArqueo, v.TarjetaNombre, Num(v.Rendido), Num(v.Diferencia)));
            }

            // In EPL, N clears the image buffer before the text commands. The leading newline ends
            // any partial command the printer may still hold.
            var epl = new StringBuilder("\nN\n");
            // Each line becomes an A (text) command at x=10, with no rotation and font 2 at normal
            // size. It sits at y = 10 + i*25, so the fourth line (i=3) prints at y=85. Double
            // quotes turn into apostrophes because the command wraps the text in quotes.
            for (int i = 0; i < lineas.Count; i++)
                epl.AppendFormat("A10,{0},0,2,1,1,N,\"{1}\"\n", 10 + i * AltoLinea, lineas[i].Replace("\"", "'"));
            epl.Append("P1\n");
            // P1 prints one copy of the label. The text is encoded in code page 850 before it is
            // sent.
            EnviarRaw(nombreImpresora, Encoding.GetEncoding(850).GetBytes(epl.ToString()));
        }

        /// <summary>
        /// Shared by the cash-sale, credit-sale and receipt sections. The rows use the same layout
        /// as the VAT summary: symbol, rate, taxed sales, VAT.
        /// </summary>
        private static void Seccion(List<string> lineas, string titulo, List<CierreCajaResumenVentaData> datos)
        {
            if (datos == null) return;
            lineas.Add(titulo);
            foreach (var r in datos)
                lineas.Add(string.Format("{0} {1}% {2} IVA {3}", r.Moneda?.Simbolo, Num(r.Tasa), Num(r.VentaGravada), Num(r.IVA)));
        }

        /// <summary>
        /// Uses invariant culture, so amounts always print as 1,234.50 whatever the machine's
        /// locale.
        /// </summary>
        private static string Num(decimal d) { return d.ToString("N2", CultureInfo.InvariantCulture); }

        #region winspool
        /// <summary>
        /// Passed to StartDocPrinter at level 1. Data type RAW makes the spooler send the bytes to
        /// the printer as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO { public string pDocName = "CierreZ"; public string pOutputFile; public string pDataType = "RAW"; }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string name, out IntPtr hPrinter, IntPtr pd);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] bytes, int count, out int written);

        /// <summary>
        /// Opens the printer by name, then writes the whole buffer as one document. Any failing
        /// call raises InvalidOperationException, and the finally block closes the handle once it
        /// has been opened.
        /// </summary>
        private static void EnviarRaw(string impresora, byte[] datos)
        {
            IntPtr h;
            if (!OpenPrinter(impresora, out h, IntPtr.Zero))
                throw new InvalidOperationException("No se puede abrir la impresora " + impresora);
            try
            {
                int escritos;
                // The || chain stops at the first failing call. The count of bytes actually
                // written is not compared with the buffer length.
                if (!StartDocPrinter(h, 1, new DOCINFO()) || !WritePrinter(h, datos, datos.Length, out escritos) || !EndDocPrinter(h))
                    throw new InvalidOperationException("Error al imprimir en " + impresora);
            }
            finally { ClosePrinter(h); }
        }
        #endregion
    }
}
