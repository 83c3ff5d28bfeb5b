/*
 * Prints business documents and goods-loan slips through DevExpress XtraReports layouts or through
 * a pluggable Imprimible printer implementation. RealPrintDocument reads the printer mapping and
 * sends a Documento down either the report-layout path or the custom-implementation path. Each
 * path prints CantViasImprimir copies ("vías"), giving each copy its number and its label from the
 * semicolon-separated TipoDocumento.TextoVias. Parallel overloads taking IDocumentoSelectionData
 * receive the TipoDocumento separately and follow the same two paths. PrintPrestamo merges a list
 * of loan rows into one report record and prints it, or shows a preview when no printer mapping is
 * found.
 */
using DevExpress.XtraReports.UI;
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Timers;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr : BLManager
    {
        #region Print Functions

        /// <summary>
        /// Builds the report once with via 1's label and prints via 1 unconditionally, even when
        /// CantViasImprimir is 0. It then reuses the same report for vias 2..CantViasImprimir,
        /// regenerating it after each parameter change. Example: TextoVias "Original;Duplicado"
        /// with 3 vias prints "Original", "Duplicado" and then "Duplicado" again, because via 3 has
        /// no label and TextoVia keeps its previous value.
        /// </summary>
        private void PrintDocumentWithReporteLayout(ReporteLayout reporteLayout, IDocumentoSelectionData documento, TipoDocumento tipoDoc, MapeoImpresoraLocal mapeoImpresora)
        {
            if (mapeoImpresora == null) { throw new ArgumentNullException("mapeoImpresora"); }

            // A null TextoVias falls back to a single "Original" label so that textoVias[0] below
            // always exists.
            string[] textoVias = (tipoDoc.TextoVias != null ? tipoDoc.TextoVias.Split(';') : null);
            if (textoVias == null || textoVias.Length == 0)
            {
                textoVias = new string[] { "Original" };
            }
            LogHelper.LogFacturacionMessage("     Inicio: CreateDocumentReport");
            XtraReport report = CreateDocumentReport(reporteLayout, documento, tipoDoc, textoVias[0]);
            LogHelper.LogFacturacionMessage("     Fin: CreateDocumentReport");

            // Turned off before any Print call so unattended printing does not stop on a margins
            // warning.
            report.ShowPrintMarginsWarning = false;
            LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Inicio: CreateDocument Via {0}", 1));
            report.CreateDocument();
            LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Fin: CreateDocument Via {0}", 1));
            LogHelper.LogFacturacionMessage("     Inicio: Print Via 1");
            report.Print(mapeoImpresora.NombreImpresoraSistema);
            LogHelper.LogFacturacionMessage("     Fin: Print Via 1");
            for (int i = 2; i <= tipoDoc.CantViasImprimir; i++)
            {
                // Parameters are looked up by name and only set when the loaded layout defines
                // them; layouts without them print identical copies.
                if (report.Parameters["NroVia"] != null)
                {
                    report.Parameters["NroVia"].Value = i;
                }
                try //O no se reemplaza o se reemplaza sin especificar el tipo de doc que toma por default
                {
                    // The Length check keeps i - 1 in range; any other exception while setting the
                    // label is swallowed by the empty catch.
                    if (report.Parameters["TextoVia"] != null && textoVias.Length >= i)
                    {
                        report.Parameters["TextoVia"].Value = textoVias?[i - 1] ?? "";
                    }
                }
                catch
                {
                }
                LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Inicio: CreateDocument Via {0}", i));
                // CreateDocument must run again after the parameters change, or Print would resend
                // the previously generated pages.
                report.CreateDocument();
                LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Fin: CreateDocument Via {0}", i));
                LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Inicio: Print Via {0}", i));
                report.Print(mapeoImpresora.NombreImpresoraSistema);
                LogHelper.LogFacturacionMessage(StringUtils.FormatString("       Fin: Print Via {0}", i));
            }
        }

        /// <summary>
        /// Loads the stored layout into a fresh report, binds it to a one-item list holding the
        /// document so the report renders exactly one record, and seeds via 1's number and label.
        /// </summary>
        public XtraReport CreateDocumentReport(ReporteLayout reporteLayout, IDocumentoSelectionData documento, TipoDocumento tipoDoc, string textoVia1)
        {
            XtraReport report = null;
            report = new XtraReport();
            Reports.ReportsUtils.LoadLayout(reporteLayout.Layout, report);

            IList lstDocumento = new ArrayList();
            lstDocumento.Add(documento);
            report.DataSource = lstDocumento;
            // Stops the report from prompting the user for parameter values, which would block
            // printing.
            report.RequestParameters = false;

            if (report.Parameters["NroVia"] != null)
            {
                report.Parameters["NroVia"].Value = 1;
            }
            if (report.Parameters["TextoVia"] != null)
            {
                report.Parameters["TextoVia"].Value = textoVia1;
            }

            return report;
        }

        private void PrintDocumentWithCustomDll(IDocumentoSelectionData documento, TipoDocumento tipoDoc, MapeoImpresoraLocal mapeoImpresora)
        {
            if (mapeoImpresora == null) { throw new ArgumentNullException("mapeoImpresora"); }

            // ImplImprimible must have a value; .Value on an empty nullable throws
            // InvalidOperationException before any lookup happens.
            Imprimible impresor = GetImprimible(mapeoImpresora.ImplImprimible.Value);
            if (impresor == null)
            {
                throw new BusinessException(String.Format(Messages.ImpresionDocs_DLLNotFound, tipoDoc.Nombre, mapeoImpresora.ImplImprimible.Value), ExceptionType.ERROR);
            }
            List<Tuple<string, string>> opciones = new List<Tuple<string, string>>();
            // Options use the form "name=value;name=value" and are split at the first '=', so
            // "Copias=2;Modo=a=b" yields ("Copias","2") and ("Modo","a=b"). An entry without '='
            // makes IndexOf return -1 and Substring throw ArgumentOutOfRangeException.
            if (!StringUtils.IsNullOrWhiteSpace(mapeoImpresora.ImprimibleOpciones))
            {
                foreach (var item in mapeoImpresora.ImprimibleOpciones.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string propName = item.Substring(0, item.IndexOf('='));
                    string value = item.Substring(item.IndexOf('=') + 1);
                    opciones.Add(new Tuple<string, string>(propName, value));
                }
            }
            // Called even with an empty list when no options are configured.
            impresor.SetCustomizableProperties(opciones);
            // Footer lines are read once and shared by every via.
            List<string> facturaFooterText = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetFacturaFooterLines();
            string[] textoVias = (tipoDoc.TextoVias != null ? tipoDoc.TextoVias.Split(';') : null);
            // Each via is dispatched by the document's interface. Facturas and remitos get the via
            // number and its label, or "" when TextoVias is null or shorter than the via number.
            // Vales are printed once per via without either. A document matching none of the three
            // prints nothing.
            for (int i = 1; i <= tipoDoc.CantViasImprimir; i++)
            {
                if (documento is IFactura)
                {
                    impresor.PrintFactura(documento as IFactura, i, (textoVias != null && textoVias.Length >= i ? textoVias[i - 1] : ""), facturaFooterText, 1L, mapeoImpresora.GetParamsImpresora());
                }
                else if (documento is IRemito)
                {
                    impresor.PrintRemito(documento as IRemito, i, (textoVias != null && textoVias.Length >= i ? textoVias[i - 1] : ""), mapeoImpresora.GetParamsImpresora());
                }
                else if (documento is IVale)
                {
                    impresor.PrintVale(documento as IVale, mapeoImpresora.GetParamsImpresora());
                }
            }
        }
        /// <summary>
        /// The report-layout flag is checked first, so it wins when both flags are set. Neither
        /// flag set is a configuration error reported with the document type's name.
        /// </summary>
        public void RealPrintDocument(Documento documento, Common.BL.Model.MapeoImpresoraLocal mapeoImpresora)
        {
            if (mapeoImpresora.IsImpresionReporte)
            {
                ReporteLayout reporteLayout = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeoImpresora.IDReporteLayout).FirstOrDefault();
                PrintDocumentWithReporteLayout(reporteLayout, documento, mapeoImpresora);
            }
            else if (mapeoImpresora.IsImpresionCustomizada)
            {
                PrintDocumentWithCustomDll(documento, mapeoImpresora);
            }
            else
            {
                throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, documento.TipoDocumento.Nombre), ExceptionType.ERROR);
            }
        }

        /// <summary>
        /// Differs from the selection-data overload: it clears TextoLinea and leaves TextoVia
        /// unset, because the print loop sets TextoVia for every via, including the first.
        /// </summary>
        public XtraReport CreateDocumentReport(ReporteLayout reporteLayout, Documento documento)
        {
            XtraReport report = null;
            report = new XtraReport();

            Reports.ReportsUtils.LoadLayout(reporteLayout.Layout, report);

            IList lstDocumento = new ArrayList();
            lstDocumento.Add(documento);
            report.DataSource = lstDocumento;
            report.RequestParameters = false;

            if (report.Parameters["NroVia"] != null)
            {
                report.Parameters["NroVia"].Value = 1;
            }
            if (report.Parameters["TextoLinea"] != null)
            {
                report.Parameters["TextoLinea"].Value = "";
            }

            return report;
        }

        /// <summary>
        /// Every via, including the first, is set and printed inside the loop, so a
        /// CantViasImprimir of 0 prints nothing.
        /// </summary>
        private void PrintDocumentWithReporteLayout(ReporteLayout reporteLayout, Documento documento, MapeoImpresoraLocal mapeoImpresora)
        {
            if (mapeoImpresora == null) { throw new ArgumentNullException("mapeoImpresora"); }

            XtraReport report = CreateDocumentReport(reporteLayout, documento);
            string[] textoVias = (documento.TipoDocumento.TextoVias != null ? documento.TipoDocumento.TextoVias.Split(';') : null);
            for (int i = 1; i <= documento.TipoDocumento.CantViasImprimir; i++)
            {
                if (report.Parameters["NroVia"] != null)
                {
                    report.Parameters["NroVia"].Value = i;
                }

                // With TextoVias null the label is "". When the list is shorter than the via
                // number, textoVias[i - 1] throws IndexOutOfRangeException, the catch swallows it,
                // and TextoVia keeps the previous via's label.
                try //O no se reemplaza o se reemplaza sin especificar el tipo de doc que toma por default
                {
                    if (report.Parameters["TextoVia"] != null)
                    {
                        report.Parameters["TextoVia"].Value = textoVias?[i - 1] ?? "";
                    }
                }
                catch
                {
                }
                report.CreateDocument();
                // Set after CreateDocument but before Print, which is the only call that shows the
                // warning.
                report.ShowPrintMarginsWarning = false;
                report.Print(mapeoImpresora.NombreImpresoraSistema);
            }
        }

        private void PrintDocumentWithCustomDll(Documento documento, MapeoImpresoraLocal mapeoImpresora)
        {
            if (mapeoImpresora == null) { throw new ArgumentNullException("mapeoImpresora"); }

            // Same lookup and error as the selection-data overload, with the type name taken from
            // the document itself.
            Imprimible impresor = GetImprimible(mapeoImpresora.ImplImprimible.Value);
            if (impresor == null)
            {
                throw new BusinessException(String.Format(Messages.ImpresionDocs_DLLNotFound, documento.TipoDocumento.Nombre, mapeoImpresora.ImplImprimible.Value), ExceptionType.ERROR);
            }
            //Opciones de la implementacion de imprimible
            if (!StringUtils.IsNullOrWhiteSpace(mapeoImpresora.ImprimibleOpciones))
            {
                string[] opcionesStrings = mapeoImpresora.ImprimibleOpciones.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                List<Tuple<string, string>> opciones = new List<Tuple<string, string>>();
                foreach (var item in opcionesStrings)
                {
                    string propName = item.Substring(0, item.IndexOf('='));
                    string value = item.Substring(item.IndexOf('=') + 1);
                    opciones.Add(new Tuple<string, string>(propName, value));
                }
                // Unlike the other overload, SetCustomizableProperties is only called when options
                // are configured, so the implementation keeps its own defaults otherwise.
                impresor.SetCustomizableProperties(opciones);
            }

            string[] textoVias = (documento.TipoDocumento.TextoVias != null ? documento.TipoDocumento.TextoVias.Split(';') : null);
            for (int i = 1; i <= documento.TipoDocumento.CantViasImprimir; i++)
            {
                if (documento is IFactura)
                {
                    // Footer lines are fetched again for each factura via.
                    List<string> facturaFooterText = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetFacturaFooterLines();
                    impresor.PrintFactura(documento as IFactura, i, (textoVias != null && textoVias.Length >= i ? textoVias[i - 1] : ""), facturaFooterText, 1L, mapeoImpresora.GetParamsImpresora());
                }
                else if (documento is IRemito)
                {
                    impresor.PrintRemito(documento as IRemito, i, (textoVias != null && textoVias.Length >= i ? textoVias[i - 1] : ""), mapeoImpresora.GetParamsImpresora());
                }
                else if (documento is IVale)
                {
                    impresor.PrintVale(documento as IVale, mapeoImpresora.GetParamsImpresora());
                }
            }
        }

        #endregion Print Functions


        #region Printing and Preview Prestamo
        /// <summary>
        /// The first list entry is the single report record. Every entry's SKUEmpresa, including
        /// the first's, is appended to its LstSKUEmpresa with Descripcion replaced by that entry's
        /// Comentarios. The input objects are modified in place. A null or empty list is rejected
        /// with ArgumentNullException.
        /// </summary>
        public void PrintPrestamo(List<PrestamoMercaderiaSelectionData> LstPrestamo, long? idPos, bool printCopy)
        {
            if (LstPrestamo == null || LstPrestamo.Count() == 0)
            {
                throw new ArgumentNullException("LstPrestamo");
            }
            PrestamoMercaderiaSelectionData prestamoData = LstPrestamo.First();
            // The branch logo is loaded only when a current Sucursal exists and the record has no
            // logo yet.
            if (Sucursal != null && prestamoData.LogoSucursal == null)
            {
                prestamoData.LogoSucursal = Context.SucursalSet.Where(x => x.IDSucursal == Sucursal.IDSucursal).Select(x => x.ImagenReportes.Img).FirstOrDefault();
            }
            if (prestamoData.LstSKUEmpresa == null)
            {
                prestamoData.LstSKUEmpresa = new List<SKUEmpresaSelectionData>();
            }
            foreach (var st in LstPrestamo)
            {
                st.SKUEmpresa.Descripcion = st.Comentarios;
                prestamoData.LstSKUEmpresa.Add(st.SKUEmpresa);
            }
            XtraReport report = null;

            MapeoImpresoraLocal mapeoImpresoraLocal = null;
            // Without a POS id no printer mapping is looked up, so the report ends in a preview
            // dialog.
            if (idPos.HasValue)
            {
                mapeoImpresoraLocal = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetMapeoImpresoraPrestamos(idPos.Value);
            }
            if (mapeoImpresoraLocal != null)
            {
                // First throws InvalidOperationException when the mapped layout id does not exist.
                ReporteLayout reporteLayout = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeoImpresoraLocal.IDReporteLayout).First();
                report = new XtraReport();
                Reports.ReportsUtils.LoadLayout(reporteLayout.Layout, report);
            }
            else
            {
                // Without a loan-specific mapping the built-in PrestamoReport is used, and the
                // POS's ticket-de-cambio printer mapping becomes the fallback printer.
                report = new MileLio.Reports.Documentos.PrestamoReport();
                if (idPos.HasValue)
                {
                    mapeoImpresoraLocal = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetMapeoImpresoraTicketCambio(idPos.Value);
                }
            }


            report.DataSource = new List<PrestamoMercaderiaSelectionData>()
            {
                prestamoData,
            };

            // The document is generated once and printed once, or twice when printCopy is set;
            // both prints are identical because no parameters change in between.
            report.CreateDocument();
            if (mapeoImpresoraLocal != null)
            {
                report.Print(mapeoImpresoraLocal.NombreImpresoraSistema);
                if (printCopy)
                {
                    report.Print(mapeoImpresoraLocal.NombreImpresoraSistema);
                }
            }
            else
            {
                // With no printer mapping at all, the report is shown for preview instead of being
                // printed.
                report.ShowPreviewDialog();
            }
        }

        #endregion

    }
}
