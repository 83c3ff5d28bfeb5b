/*
 * Prints receipts and reprints documents, signing receipts as CFE when their document type calls
 * for it, and builds the cash-closing report. PrintRecibo loads the receipt and checks its
 * document type. With the server connection it copies the numbering counter from a separate
 * context into the local one. Inside a transaction it then either signs the receipt through
 * PrintReciboPrivate or has DocumentoCommonMgr prepare the print, reads back the assigned series,
 * number and dates, and prints. Finally it writes the counter back to the separate context. Every
 * public method sends any exception through BLExceptionHandler.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Common;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using DevExpress.XtraReports.UI;
using System.Data.SqlClient;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using System.Data.Entity;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Web;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs;
using Azure;
using MileLio.Entities.Utils;
using Azure.Storage;
using Newtonsoft.Json;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Firma un CFE de recibo
        /// </summary>
        /// <param name="ctx">contexto sin afectar a los demás metodos de imprimir</param>
        /// <param name="reciboSel">Recibo a firmar</param>
        /// <param name="idPos">Id del Pos</param>
        /// <param name="mapeo">Mapeo de impresora a utilizar</param>
        private CFEDataSelectionData PrintReciboPrivate(MileLioEntities ctx, ReciboSelectionData reciboSel, long idPos, MapeoImpresoraLocal mapeo = null)
        {
            // Both managers share the caller's context, so their work joins whatever connection
            // and transaction PrintRecibo has open on it.
            var docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
            var confMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
            
            TipoDocumento td = ctx.EmptyTipoDocumentoSet.SingleOrDefault(x => x.IDTipoDocumento == reciboSel.IDTipoDocumento);

            // The type passes if it is marked NoImprimible or is a CFE type. For example, a
            // Print-mode type with EsCFE false is rejected here.
            if (td.ModoImpresion != MileLio.Commons.Utils.ModoImpresion.NoImprimible && !td.EsCFE)
            {
                throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, td.Nombre));
            }

            // Even a type that passed the check above must be in CFE mode, since only signing is
            // done here and nothing is printed.
            if (td.Modo != MileLio.Commons.Utils.ModoTipoDocumento.CFE)
            {
                throw new BusinessException("Solo se soporta el firmado de recibos con tipo de documento CFE");
            }

            // The signing step reads the company's tax registration number and name from the
            // selection data, so they are copied onto it first.
            reciboSel.NroRegImpositivoSucursal = Empresa.NroRegImpositivo;
            reciboSel.EmpresaNombre = Empresa.Nombre;


            CFEDataSelectionData cfe = null;
            // Any signing failure is rewrapped with a message that points the user to retrying
            // from the receipt query screen, and the original exception is kept as the inner one.
            try
            {
                cfe = GenerarFirmaDocumento(ctx, reciboSel, new EntityID<POS>(idPos), docMgr, confMgr, td);
            }
            catch (Exception ex)
            {
                throw new BusinessException("El Recibo fue guardado con éxito  pero ocurrió un error al firmar el documento. Puede reintentar firmarlo desde Consulta de Recibos", ex);
            }

            return cfe;

        }

        /// <summary>
        /// Obtiene un recibo con todos los datos e imprime el recibo.
        /// </summary>
        /// <param name="reciboID">Recibo id.</param>
        public void PrintRecibo(EntityID<Recibo> reciboID, long idPos, TipoConexion tipoConexion = TipoConexion.Local, List<PagoFacturaSelectionData> vencimientosPedientesToShow = null)
        {
            try
            {
                
                // The ArgumentNullException is caught by the outer handler like any other error,
                // so callers get the handled form.
                if (reciboID == null)
                {
                    throw new ArgumentNullException("idRecibo");
                }
                long idRecibo = reciboID.ID;
                // The main server connection string is only fetched for a Servidor connection and
                // stays null otherwise.
                string mainServerConnStr = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;
                using (var ctx = CreateNewContext(mainServerConnStr))
                {
                    if (ctx.Connection.State != System.Data.ConnectionState.Open)
                    {
                        //se debe abrir sino creo que no me permite salvar la tx de impresion
                        //y me quedan bloqueadas la tabla
                        ctx.Connection.Open();
                    }
                    DocumentoCommonMgr docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    FacturacionCommonMgr facCmgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The pending due payments passed in by the caller are handed to the receipt
                    // load so they can be shown on the print.
                    ReciboSelectionData recibo = facCmgr.GetReciboForPrint(reciboID, this.EsMultiEmpresa, vencimientosPedientesToShow);

                    TipoDocumento tipoDocumento = null;
                    // Single throws if the receipt's document type is missing, so a bad reference
                    // fails before any numbering work.
                    tipoDocumento = ctx.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == recibo.IDTipoDocumento);
                    // A document type with no print mode is rejected before any numbering is touched.
                    if (tipoDocumento.ModoImpresion == MileLio.Commons.Utils.ModoImpresion.NoDefinida)
                    {
                        throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, tipoDocumento.Nombre));
                    }
                    //si el tipo de doc tiene gestion de series obtengo el proximo numero disponible antes de impreimir
                    //si no uso el de la base local.
                    SucursalNumeradorDoc numerador = null;
                    // The counter is read in its own short-lived context before the transaction
                    // starts, so that read is not part of the transaction on ctx.
                    if (tipoConexion == TipoConexion.Servidor && mainServerConnStr != null)
                    {
                        using (var mainCtx = CreateEmptyContext())
                        {
                            DocumentoCommonMgr mainDocMgr = new DocumentoCommonMgr(mainCtx, CallerUser, Empresa, Sucursal);
                            numerador = mainDocMgr.GetSucursalNumeradorDocumento(tipoDocumento.GetEntityID());
                        }                       
                    }                                        
                    // Everything from numbering to printing runs in one transaction on ctx, and
                    // Commit is only reached at the end. An exception anywhere skips it, and
                    // disposing the uncommitted transaction rolls the saved numbering back.
                    using (DbTransaction tx = ctx.Connection.BeginTransaction())
                    {
                        try
                        {
                            if( numerador != null)
                            {
                                //reservo el numero en la sucursal
                                //alternativa: dejar que trampee la serie/numero que tiene en su base local
                                DocumentoCommonMgr cmgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                                //creo que donde se actualiza la numeracion de la tabla Sucursal
                                SucursalNumeradorDoc numeradorLocal = cmgr.GetSucursalNumeradorDocumento(tipoDocumento.GetEntityID());
                                // For example, if the other counter holds series 3 and number 120,
                                // the local counter is set to 3/120, so this print takes its
                                // number from there and not from the local sequence.
                                numeradorLocal.SerieInt = numerador.SerieInt;
                                numeradorLocal.NumeroInt = numerador.NumeroInt;
                                ctx.SaveChanges();
                            }                          
                            MapeoImpresoraLocal mapeo = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).FindMapeoImpresoraLocal(tipoDocumento.GetEntityID(), new EntityID<POS>(idPos));
                            // A receipt is only signed here when its type is a CFE-mode,
                            // non-printable RECIBO and a POS is set. Every other case goes through
                            // the regular print preparation.
                            if (tipoDocumento.Modo == Commons.Utils.ModoTipoDocumento.CFE && tipoDocumento.ModoImpresion == Commons.Utils.ModoImpresion.NoImprimible && Pos != null && tipoDocumento.Tipo == Commons.Utils.TipoDoc.RECIBO)
                            {
                                recibo.CFEData = PrintReciboPrivate(ctx, recibo, Pos.IDPOS, mapeo);
                            }
                            else
                            {
                                // The mapping returned here replaces the one looked up above. The
                                // count of paid documents is passed so the preparation can size
                                // the print.
                                mapeo = docMgr.PreparePrintDocument(new EntityID<Documento>(idRecibo), tipoDocumento.GetEntityID(), new EntityID<POS>(idPos), recibo.DocumentosPagos.Count);
                            }

                            // Se guarda la info de marca del documento impreso (serie,numero, fecha Documento, fecha impresión)
                            ctx.SaveChanges();

                            //Obtengo la serie e número que serán utilizados para la impresión
                            var cmr = ctx.EmptyDocumentoSet.Where(x => x.IDDocumento == idRecibo).Select(x => new { Serie = x.SerieInterna, Numero = x.NumeroInterno, FechaDocumento = x.FechaDocumento , FechaImpresion = x.FechaImpresion })
                                                    .FirstOrDefault();

                            //asigno valores a las propiedades serieInterna y número del objeto recibo antes de imprimir
                            recibo.SerieInterna = cmr.Serie;
                            // The series, number and dates are re-read from the database because
                            // the preparation or signing above stored them there, not on the
                            // loaded receipt object.
                            recibo.NumeroInterno = cmr.Numero;
                            recibo.FechaDocumento = cmr.FechaDocumento;
                            recibo.FechaImpresion = cmr.FechaImpresion;
                            // Only Print mode sends the receipt to the printer. Other modes still
                            // get their series, number and dates assigned and saved.
                            if (tipoDocumento.ModoImpresion == MileLio.Commons.Utils.ModoImpresion.Print)
                                docMgr.RealPrintDocument(recibo, tipoDocumento, mapeo);

                            // After printing, the counter on ctx, which the print took its number
                            // from, is copied in a separate context to the one of the other
                            // database, so its next number follows the last one given (a reprint
                            // takes none).
                            if (tipoConexion == TipoConexion.Servidor && mainServerConnStr != null)
                            {
                                // The local counter is read after printing so it holds the value
                                // left by this print's numbering.
                                var numeradorLocal = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetSucursalNumeradorDocumento(tipoDocumento.GetEntityID());                                

                                //hago esto en una base distinta para evitar deadlocks con select distinct Serie que nunca termina.
                                using (var mainCtx = CreateEmptyContext())
                                {
                                    numerador = new DocumentoCommonMgr(mainCtx, CallerUser, Empresa, Sucursal).GetSucursalNumeradorDocumento(tipoDocumento.GetEntityID());
                                    // Tracking is started before the assignments so the changes
                                    // are recorded and written by SaveChanges.
                                    numerador.StartTracking();
                                    //dejo el proximo numero que pude utilizar localmente
                                    //fijate que no necesito hacer padStart aca.
                                    numerador.SerieInt = numeradorLocal.SerieInt;
                                    numerador.NumeroInt = numeradorLocal.NumeroInt;
                                    mainCtx.SaveChanges();
                                }
                            }
                            // The counter write to the separate context has already been saved, so
                            // it is not undone if this commit fails.
                            tx.Commit();
                        }
                        finally
                        {
                            if (tx != null)
                            {
                                tx.Dispose();
                            }
                        } 
                    }                   
                }
            }
            catch (Exception ex)
            {
                // Every error raised above, including the ArgumentNullException and business
                // errors, leaves through the handler.
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Loads, onto the given document, the related data that printing reads. Which navigation
        /// paths are loaded depends only on T. For a T other than Vale or Pedido, only the forced
        /// loads below happen.
        /// </summary>
        private void LoadDocumentoPropertiesForImpresion<T>(MileLioEntities ctx, Documento documento)
        {
             // Loading every company puts them into the context, so document navigations to a
             // company can be resolved from it without a separate query each.
             var empresas = ctx.EmpresaSet.ToList();
            // Reprints and forms are reloaded even if they were already loaded, so a fresh count
            // of reprints is used.
            ctx.LoadPropertiesForced(documento, x => x.ReimpresionesDocumentos, x=> x.Formularios);
            if (typeof(T) == typeof(Vale))
            {
                var doc = documento as Vale;
                ctx.LoadPropertiesIfNull(doc,
                    x => x.TipoDocumento,
                    x => x.ImpuestoIVA,
                    x => x.Moneda,
                    x => x.POS,
                    x => x.Sucursal.Direccion,
                    x => x.Sucursal.ImagenReportes,
                    x => x.Cliente,
                    x => x.FacturasAutoGenerado,
                    x => x.FacturasVendido,
                    x => x.UsuarioCancelacion);
            }
            else if (typeof(T) == typeof(Pedido))
            {
                var doc = documento as Pedido;
                // Whole category, value, size and quality sets are pulled into the context so the
                // SKU value references loaded below can be filled in from memory rather than item
                // by item.
                ctx.EmptyCategoriaProductoSet.ToList();
                ctx.EmptyValorCategoriaSet.ToList();
                ctx.EmptyTalleSet.ToList();
                ctx.EmptyCalidadSet.ToList();
                
                // The SKUs[0] entries describe paths through every SKU in the collection, not only
                // the first one. Only properties still null are loaded.
                ctx.LoadPropertiesIfNull(doc,
                    x => x.TipoDocumento,
                    x => x.ImpuestoIVA,
                    x => x.Moneda,
                    x => x.POS,
                    x => x.Sucursal.Direccion,
                    x => x.Cliente,
                    x => x.Direccion,
                    x => x.Proveedor,
                    x => x.SKUs[0].SKUEmpresa.SKU.Producto,
                    x => x.SKUs[0].SKUEmpresa.CodigosBarras,
                    x => x.SKUs[0].SKUEmpresa.ProductoEmpresa.Impuesto,
                    x => x.SKUs[0].SKUEmpresa.SKU.Valores,
                    x => x.SucursalDestino,
                    x => x.SucursalOrigen.ImagenReportes,
                    x => x.DepositoDestino,
                    x => x.VendedorMayorista,
                    x => x.SKUs[0].SKUEmpresa.ProductoEmpresa.Producto.ImagenPrincipal
                    );
                    // The logo is null when the origin branch has no report image.
                    doc.LogoSucursal = doc.SucursalOrigen.ImagenReportes?.Img;
            }
        }

        public XtraReport PreviewDocument<T>(long idDocumento) where T : Documento
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// A fresh context is opened per call, and the report is built while it is still open.
        /// </summary>
        public XtraReport CreateCierreCajaReport(EntityID<ArqueoCaja> idArqueo)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionCommonMgr cmgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return cmgr.CreateCierreCajaReport(idArqueo);
                }
                
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

       
        /// <summary>
        /// Finds a document by type, series and number within the current branch, then reprints it
        /// by ID.
        /// </summary>
        public void ReimprimirDocumento(long idTipoDocumento, string serieInterna, long numeroInterno, long idMotivo, long idPos, string comentarios, MapeoImpresoraLocal mapeoImp = null)
        {
            try
            {
                long? docID = null;
                using (var ctx = CreateNewContext())
                {
                    // Both sides are upper-cased, so series "a1" and "A1" match the same document.
                    serieInterna = serieInterna.ToUpper();
                    docID = ctx.EmptyDocumentoSet.Where(d => d.IDTipoDocumento == idTipoDocumento
                                                     && d.SerieInterna.ToUpper() == serieInterna
                                                     && d.NumeroInterno == numeroInterno
                                                     && d.IDSucursal == this.Sucursal.IDSucursal
                                                     ).Select(d => (long?)d.IDDocumento).FirstOrDefault();
                    // For example, type 5, series "B", number 40 with no match in this branch
                    // throws a not-found error naming "B" and 40.
                    if (!docID.HasValue)
                    {
                        throw new BusinessException(string.Format(Messages.ImpresionDocs_DocumentoSerieNumeroNotFound, serieInterna, numeroInterno), ExceptionType.ERROR);
                    }
                }
                // The lookup context is closed before the ID-based reprint is called.
                ReimprimirDocumento(docID.Value, idMotivo, idPos, comentarios, mapeoImp);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            
        }
    }
}
