/*
 * Prints an invoice and, for electronic (CFE) document types, signs it first. PrintFacturaPrivate
 * loads the invoice and attaches the client's pending due payments and loyalty card data. It
 * checks the document type and the local printer mapping for the POS, then takes one of three
 * paths: signing through GenerarFirmaDocumento, printing through a custom implementation, or
 * numbering through DocumentoCommonMgr.PreparePrintDocument. All three paths put their changes on
 * the shared ctx, which one SaveChanges persists before the stored series and number are read
 * back. After that come an optional post-invoice hook and the physical print.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using MileLio.Entities;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Linq;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Common.BL.ParamObjects;
using Microsoft.Extensions.Logging;

using System.Data.Entity;
using MileLio.Common.BL.Model;
using System.Security.Cryptography.X509Certificates;
using MileLio.Common;

#endregion


namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Private Methods


        /// <param name="vencimientosPendientes">Si es null realiza la consulta sino utilza la que viene como parámetro</param>
        protected FacturaSelectionData PrintFacturaPrivate(MileLioEntities ctx, long idFactura,
                                                                          EntityID<POS> idPos, 
                                                                          bool ShowVencimientosEnFacturas,
                                                                          List<PagoFacturaSelectionData> vencimientosPendientes, 
                                                                          Boolean callIShopping = false,
                                                                          Boolean realPrint=true)
        {
            // A zero id is treated as missing and rejected before any manager or query is created.
            if (idFactura == 0) {
                throw new ArgumentNullException("idFactura");
            }
            // docMgr and confMgr share ctx, user, company and branch, and both are passed into
            // GenerarFirmaDocumento, so what it applies is persisted by the SaveChanges further
            // down.
            DocumentoCommonMgr docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

            ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);

            //Obtengo la factura
            var factura = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetFactura(new EntityID<Factura>(idFactura));

            // Si no existe
            if (factura == null) {
                throw new EntityNotFoundException(typeof(Factura), idFactura);
            }

            LogHelper.LogFacturacionMessage("Factura Obtenida");

            // Due payments are attached only when the flag is on, the invoice has a client and it
            // is not a cash sale.
            if (ShowVencimientosEnFacturas) {
                //Veo los vencimientos del cliente para la factura
                if (factura.IDCliente != null && !factura.EsContado) {
                    if (vencimientosPendientes != null)
                    {
                        // RemoveAll changes the caller's own list, dropping entries of the current
                        // branch. The rest is then combined with
                        // GetVencimientosFromClienteInternal, and Union drops items that are equal
                        // under the element type's equality. Example: 5 entries passed in, 2 of
                        // them from this branch, leaves 3 entries plus the query result.
                        vencimientosPendientes.RemoveAll(x => x.Data.IDSucursal == Sucursal.ID);
                        factura.FacturasClientePendientesPago = vencimientosPendientes.Union(GetVencimientosFromClienteInternal(factura.IDCliente.Value)).ToList();
                    }
                    else {
                        // Only this branch is guarded. If the lookup fails, printing continues
                        // with no due payments, a notice is appended to Mensaje and the error is
                        // logged.
                        try {
                            factura.FacturasClientePendientesPago = GetVencimientosFromCliente(factura.IDCliente.Value);

                        }
                        catch (Exception ex)
                        {
                            factura.FacturasClientePendientesPago = null;
                            factura.Mensaje += Environment.NewLine + "*** No se pudo obtener los vencimientos ***";
                            LogHelper.LogMessage("Error al obtener los vencimientos  (PrintFactura): " + ex.Message);
                        }
                    }
                       
                }
            }
            // Takes the first loyalty card row for the invoice's client. When one is found, its
            // card name, points and points expiry are copied onto the invoice for printing.
            var TarjetaFidelizClieFac = ctx.EmptyFidelizacionClienteSet
                .Include(x => x.TarjetaFidelizacion)
                .Where(x => x.IDClienteRetail == factura.IDCliente)
                .FirstOrDefault();
            if (TarjetaFidelizClieFac != null) {
                factura.TarjetaFidelizacionNombre = TarjetaFidelizClieFac.TarjetaFidelizacion.Nombre;
                factura.TarjetaFidelizacionPuntos = TarjetaFidelizClieFac.Puntos;
                factura.TarjetaFidelizacionVencimientoPuntos = TarjetaFidelizClieFac.Vencimiento;
            }

            // Obtengo el tipo de documento para imprimir la factura (diferente a cuando se previsualiza)
            var tipoDocumento = ctx.EmptyTipoDocumentoSet.SingleOrDefault (x => x.IDTipoDocumento == factura.IDTipoDocumento);

            // A type with an undefined print mode is refused unless it is CFE, because CFE types
            // are signed rather than printed through a configured mode.
            if (tipoDocumento.ModoImpresion == ModoImpresion.NoDefinida && !tipoDocumento.EsCFE) {
                throw new BusinessException(string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, tipoDocumento.Nombre));
            }
                        

            // A fiscal type can be printed only once, and a non-null FechaImpresion marks it as
            // already printed. Non-fiscal types pass this check.
            if (factura.FechaImpresion != null && tipoDocumento.Fiscal)
            {
                throw new BusinessException(MileLio.Commons.Properties.Messages.ImpresionDocumento_DocumentoYaImpreso, MileLio.Commons.Exceptions.ExceptionType.ERROR);
            }            

            // A printer mapping for this document type and POS is required on every path, CFE
            // included, since the mapping is later handed to RealPrintDocument.
            MapeoImpresoraLocal mapeoSel = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).FindMapeoImpresoraLocal(tipoDocumento.GetEntityID(), idPos);
            if (mapeoSel == null) {
                throw new BusinessException(string.Format(MileLio.Commons.Properties.Messages.BadPrinterConfiguration_MapeoNotFound, tipoDocumento.Nombre));
            }

            // imprimible stays null outside the custom path, and the check before
            // RealPrintDocument relies on that to know whether printing already happened.
            Imprimible imprimible = null;
            if (tipoDocumento.EsCFE)
            {
                // The signing step also writes series, number and print date onto the invoice for
                // non-manual types, so the refresh after SaveChanges is skipped in that case.
                factura.CFEData = GenerarFirmaDocumento(ctx, factura, idPos, docMgr, confMgr, tipoDocumento);
            }
            else if (mapeoSel.IsImpresionCustomizada)
            {  // si es customizada obtengo objeto                
                // The custom implementation is chosen by ImplImprimible. A null result becomes a
                // business error that names the requested value.
                imprimible = GetImprimible(mapeoSel.ImplImprimible.Value);
                if (imprimible == null) {
                    throw new BusinessException(String.Format(MileLio.Commons.Properties.Messages.ImpresionDocumento_Customizada_DLLImplNotFound, mapeoSel.ImplImprimible.Value));
                }
                // An implementation that returns the number prints inside PrintFactura. The series
                // and number it returns are passed to PreparePrintDocument so the stored numbering
                // matches what was printed.
                if (imprimible.PrintFacturaRetornaNroFactura)
                {//Si la implementación retorna el numero de factura
                    POS pos = ctx.EmptyPOSSet.Where(x => x.IDPOS == idPos.ID).First();
                    RetornoPrintFactura retornoImprimir = null;
                    List<String> lineasFactura = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetFacturaFooterLines();
                    // The POS fiscal number is a required argument of PrintFactura, so a POS
                    // without one is refused before anything is printed.
                    if (!pos.NumeroFiscal.HasValue)
                    {
                        throw new BusinessException(MileLio.Commons.Properties.ExceptionsMsgs.ImpresionFiscal_NumeroFiscalPosNull, MileLio.Commons.Exceptions.ExceptionType.ERROR);
                    }
                    MileLio.Commons.Utils.LogHelper.LogFacturacionMessage("Inicio: imprimible.PrintFactura");
                    retornoImprimir = imprimible.PrintFactura(factura, 0, "", lineasFactura, pos.NumeroFiscal.Value, mapeoSel.GetParamsImpresora());
                    MileLio.Commons.Utils.LogHelper.LogFacturacionMessage("Fin: imprimible.PrintFactura");
                    mapeoSel = docMgr.PreparePrintDocument(new EntityID<Documento>(idFactura), tipoDocumento.GetEntityID(), idPos, factura.CantLineas, null, retornoImprimir.Serie, retornoImprimir.NumeroLong);
                    // Chained assignments give the printed-form number and the internal number the
                    // same returned value, and likewise for the series. The print date is local
                    // now.
                    factura.NumeroPreImpresoFormVia1 = factura.NumeroInterno = retornoImprimir.NumeroLong;
                    factura.SeriePreImpresaFormVia1 = factura.SerieInterna =retornoImprimir.Serie;
                    factura.FechaImpresion = DateTime.Now;
                }
                else {
                    // Preparo la impresion segun el preimpreso del mapeo
                    mapeoSel = docMgr.PreparePrintDocument(new EntityID<Documento>(idFactura), tipoDocumento.GetEntityID(), idPos, factura.CantLineas);                
                }
                        
            } else {                
                LogHelper.LogFacturacionMessage(MileLio.Commons.Utils.StringUtils.FormatString("Invocando a: PreparePrintDocument {0}", tipoDocumento.Nombre));
                mapeoSel = docMgr.PreparePrintDocument(new EntityID<Documento>(idFactura), tipoDocumento.GetEntityID(), idPos, factura.CantLineas);
                LogHelper.LogFacturacionMessage(MileLio.Commons.Utils.StringUtils.FormatString("Fin: PreparePrintDocument {0}", tipoDocumento.Nombre));
            }

            LogHelper.LogFacturacionMessage("Inicio: Save Changes");
            // This is the single save for all paths: CFE data, Facturante observations and the
            // numbering applied to ctx. It runs before the re-query below reads the stored
            // document.
            ctx.SaveChanges();
            LogHelper.LogFacturacionMessage("FIN: SaveChanges");


            // The null series check catches the default path, custom implementations that don't
            // return a number, and manual CFE types. The printed-form series and number come from
            // the first linked Formulario and stay null when there is none.
            if (factura.SeriePreImpresaFormVia1 == null) {
                var preImpresoInfo = ctx.EmptyDocumentoSet
                    .Where(x => x.IDDocumento == idFactura)
                    .Select(x => new { 
                        Serie = x.SerieInterna,
                        Numero = x.NumeroInterno,
                        FechaDocumento = x.FechaDocumento,
                        FechaImpresion = x.FechaImpresion,
                        Formulario = x.Formularios.FirstOrDefault()
                    }).FirstOrDefault();

                factura.SerieInterna = preImpresoInfo.Serie;
                factura.NumeroInterno = preImpresoInfo.Numero;
                factura.SeriePreImpresaFormVia1 = preImpresoInfo.Formulario != null ? preImpresoInfo.Formulario.SeriePreImp : null;
                factura.NumeroPreImpresoFormVia1 = preImpresoInfo.Formulario != null ? (long?)preImpresoInfo.Formulario.NumeroPreImp : (long?)null;
                factura.FechaDocumento = preImpresoInfo.FechaDocumento;
                factura.FechaImpresion = preImpresoInfo.FechaImpresion;
            }

            /*Si no se realiza de este modo, los valores que se imprimen son el Preimpreso, que pisan al valor de numero y serie*/


            if (factura.ValeAutoGenerado != null) {
                // Single needs exactly one vale row for the ID and throws otherwise. The vale's
                // final internal series and number replace those held on the invoice.
                var numeroSerieFinalVale = ctx.EmptyValeSet.Where(x => x.IDDocumento == factura.ValeAutoGenerado.ID).Select(x => new SerieNumero() { Serie = x.SerieInterna, Numero = x.NumeroInterno }).Single();
                factura.ValeAutoGenerado.SerieInternaVale = numeroSerieFinalVale.Serie;
                factura.ValeAutoGenerado.NumeroInternoVale = numeroSerieFinalVale.Numero;
            }

            if (factura.ValeVendido != null) {
                // Same refresh as above, for the vale sold on this invoice.
                var numeroSerieFinalValeVendido = ctx.EmptyValeSet.Where(x => x.IDDocumento == factura.ValeVendido.ID).Select(x => new SerieNumero() { Serie = x.SerieInterna, Numero = x.NumeroInterno }).Single();
                factura.ValeVendido.SerieInternaVale = numeroSerieFinalValeVendido.Serie;
                factura.ValeVendido.NumeroInternoVale = numeroSerieFinalValeVendido.Numero;
            }

            // The post-invoice hook runs after the save. Any exception it throws is discarded, so
            // it never stops the print that follows.
            if (callIShopping) {
                try {

                    new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).ExecuteAfterFactura(factura, false, true);

                }
                catch (Exception) {
                    //Nothing
                }
            }

            try {
                // No physical print happens when realPrint is false or the invoice is manual.
                if (realPrint && !factura.Manual) {
                    if (imprimible == null || !imprimible.PrintFacturaRetornaNroFactura)//Si es diferente a null y PrintFacturaRetornaNroFactura es True no imprime aquí ya que ya se imprimió
					     docMgr.RealPrintDocument(factura, tipoDocumento, mapeoSel);
                }
            }
            catch (Exception imprimirEx) {
                // When the physical print fails, a CFE document is already signed and saved. The
                // error is rethrown as an ERROR BusinessException that keeps the original message
                // and inner exception. For other types the original exception is rethrown
                // unchanged.
                if (tipoDocumento.EsCFE)
                    throw new BusinessException(imprimirEx.Message, imprimirEx, ExceptionType.ERROR);
                throw;
            }

            // The returned invoice carries the numbering, dates, CFE data, due payments and
            // loyalty data used for printing.
            return factura;
            
        }

        /// <summary>
        /// Signs a document with the POS's configured signer and builds a CFEData entity from the
        /// result, which it applies to ctx without saving. Unless the type is manual, it also
        /// prepares numbering with the signer's series and number and copies them onto the
        /// document.
        /// </summary>
        private CFEDataSelectionData GenerarFirmaDocumento(MileLioEntities ctx, IDocumentoSelectionData documento, EntityID<POS> idPos,
                                            DocumentoCommonMgr docMgr, ConfiguracionCommonMgr confMgr,
                                            TipoDocumento tipoDoc)
        {
            MileLio.Commons.Utils.LogHelper.LogFacturacionMessage(MileLio.Commons.Utils.StringUtils.FormatString("Iniciando Firma {0}", tipoDoc.Nombre));
            //Obtengo el poder retorno de la firma
            var firmador = confMgr.GetFirmador(idPos);
            // This instance is always replaced by the result of one of the two FirmarFactura calls
            // below.
            RetornoFirmaFactura retFirma = new RetornoFirmaFactura();

            // A missing signer is refused before any document-type check.
            if (firmador == null) {
                throw new BusinessException("Firmador no configurado. Revise los parámetros", ExceptionType.ERROR);
            }


            //Obtengo la firma del cfe.
            if (firmador is FacturacionElectronica_Facturante.EFacturaFacturante) {
                //Si es Facturante cargo los codigos GTIN Y Lineas para incluir el monto CxL
                //y obtengo la factura directamente de la base de datos para tener acceso a los lineas facturadas.                     
                FacturaSelectionData factSel = documento as FacturaSelectionData;
                // The Facturante signer accepts invoices only. Any other document type raises a
                // programming-error exception naming that type.
                if (factSel == null) {
                    throw new ErrorDeProgramacionException("Facturante está implementado solo para Firma de Facturas. No para " + documento.TipoDocumentoNombre);
                }

                var confMgrAux = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The GTIN flag is read with a recursive lookup. When it is true, GTIN codes are
                // loaded into the invoice before it is signed.
                bool GTIN_Habilitado = confMgrAux.GetValorParametro(Pos, ParametrosCodes.FE_PRODUCTOS_CODIGO_GTIN, recursivo: true).GetBoolean();

                if (GTIN_Habilitado) {
                    new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal).CargarCodigosGTIN(factSel);
                }

                retFirma = firmador.FirmarFactura(factSel);

                // After signing, the stored invoice is loaded and tracking is started so that the
                // Observaciones assignment is recorded. ApplyChanges registers it on ctx for the
                // caller's SaveChanges.
                var facturaDB = ctx.EmptyFacturaSet.First(x => x.IDDocumento == documento.ID);
                ((IObjectWithChangeTracker)facturaDB).StartTracking();
                facturaDB.Observaciones = ((FacturaSelectionData)documento).Observaciones;
                ctx.ApplyChanges(facturaDB);

            }
            else {
                // Signers other than Facturante take any IDocumentoSelectionData.
                retFirma = firmador.FirmarFactura(documento); 
            }

            MileLio.Commons.Utils.LogHelper.LogFacturacionMessage(MileLio.Commons.Utils.StringUtils.FormatString("Fin Firma {0} {1} ", tipoDoc.Nombre, retFirma.CodSeguridad));

            // IDSucursal is taken from the current branch, not from the document.
            var cfeData = new CFEData() {
                IDDocumento = documento.ID,
                CodSeguridad = retFirma.CodSeguridad,
                AutorizacionCAE = retFirma.NumeroAutorizacionCAE,
                VencimientoCAE = retFirma.Vencimiento_CAE,
                InicioCAE = retFirma.Inicio_CAE,
                FinCAE = retFirma.Fin_CAE,
                HoraFirmado = retFirma.Hora_Firmado,
                Estado = retFirma.Estado,
                TipoCFE = retFirma.TipoCFE,
                IDSucursal = Sucursal.ID,
                URLQR = retFirma.URL_QR,
                XMLGenerado = retFirma.XML_GENERADO
            };
            
            // si es una nota de credito => el numero del cfe ya existe asociado a una factura en la bd (asi esta guardado en el ws 'ImportComprobate' asociado el CfeData del documento original al de la nota de credito)
            bool cfeExists = false;
            // The duplicate check applies only to fiscal FACTURA types in the ACEPTADO or
            // CONTINGENCIA state. Every other combination always adds a row. Example: an accepted
            // fiscal invoice whose ID already has a CFE_DATA row adds no row and skips
            // PreparePrintDocument, but still gets the signer's series and number below.
            if (tipoDoc.Modo == ModoTipoDocumento.Fiscal && tipoDoc.Tipo == TipoDoc.FACTURA)
            {
                // si es aceptado o contingencia
                if (cfeData.Estado == EstadoCFE.ACEPTADO || cfeData.Estado == EstadoCFE.CONTINGENCIA)
                {
                    // si existe => no crear otro
                    cfeExists = ctx.EmptyCFE_DATA.Any(x => x.IDDocumento == cfeData.IDDocumento);
                    if (!cfeExists)
                        ctx.ApplyChanges(cfeData);
                }
                else
                {
                    ctx.ApplyChanges(cfeData);
                }
            }
            else
            {
                ctx.ApplyChanges(cfeData);
            }


            // Manual types get no numbering and keep their own series and number.
            if (!tipoDoc.Manual)
            {
                //Preparo la impresion, incluyendo el numero devuelto por firma
                MileLio.Commons.Utils.LogHelper.LogFacturacionMessage("Invocando a: PreparePrintDocument");
                if (!cfeExists)
                {
                    docMgr.PreparePrintDocument(new EntityID<Documento>(documento.ID), tipoDoc.GetEntityID(), idPos, documento.CantLineas, null, retFirma.Serie, retFirma.NumeroLong);
                }
                MileLio.Commons.Utils.LogHelper.LogFacturacionMessage("FIN: PreparePrintDocument");
                documento.NumeroPreImpresoFormVia1 = documento.NumeroInterno = retFirma.NumeroLong;
                documento.SeriePreImpresaFormVia1 = documento.SerieInterna = retFirma.Serie;
                // Requires the signer to return a signing time, because .Value is read. This date
                // becomes the document's print date.
                documento.FechaImpresion = retFirma.Hora_Firmado.Value; 
            }            

            // The entity is converted to selection data, and the caller stores it on
            // factura.CFEData.
            return (CFEDataSelectionData)new CFEDataSelectionData().CreateSelectionDataFromEntity(cfeData);

        }


        #endregion
    }
}
