/*
 * Reprints stored documents and handles report layouts, next-number lookups and notifications,
 * each behind a facade method that opens an entity context, hands the work to a manager class,
 * saves where it changes data and passes any exception through BLExceptionHandler.
 * ReimprimirDocumento carries the most logic: inside one database transaction it records the
 * reprint, picks a printer mapping, then branches on the document type to load the printable data
 * and send it to the printer. Only a full run commits, so a failed print also undoes the recorded
 * reprint, except when fiscal printing is reported as not configured. The number lookups can run
 * on a context supplied through QueryHelper, while the other methods create and dispose their own
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using System.Data;
using System.Data.Common;
using MileLio.Commons.Utils;
using System.Transactions;
using MileLio.Entities.Utils;
using MileLio.Common.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using System.Data.Entity.Core.Objects;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Model;
using MileLio.Commons.Interfaces;
using System.Data.Entity.SqlServer;
using MileLio.Entities.Archivos;
using System.Xml.Serialization;
using MileLio.Commons;
using System.Linq.Expressions;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Impresion Documento
        /// <summary>
        /// Records a reprint of the document and prints it again within one transaction. Returns
        /// the printed selection data for facturas, remitos and recibos; for pedidos and vales it
        /// stays null.
        /// </summary>
        public IDocumentoSelectionData ReimprimirDocumento(long idDocumento, long idMotivo, long idPos, string comentarios, MapeoImpresoraLocal mapeoImp = null)
        {
            try
            {
                IDocumentoSelectionData result = null;

                using (MileLioEntities context = CreateNewContext())
                {
                    // BeginTransaction needs an open connection, so the connection is opened
                    // explicitly first when the context has not opened it yet.
                    if (context.Connection.State != ConnectionState.Open) context.Connection.Open();
                    using (DbTransaction trx = context.Connection.BeginTransaction())
                    {
                        var documentoCommonMgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);
                        // The manager returns the document together with a printer mapping that
                        // may be null. Every branch below falls back to looking up the mapping by
                        // document type and POS when it is null.
                        var docAndPrinter = documentoCommonMgr.ReimprimirDocumento(idDocumento, idMotivo, idPos, comentarios);
                        Documento doc = docAndPrinter.Item1;
                        MapeoImpresoraLocal mapeoImpresora = docAndPrinter.Item2;

                        // Saves the reprint changes made by the manager inside the
                        // still-uncommitted transaction. AcceptChanges then marks the saved
                        // document as unchanged before it is reused for printing.
                        context.SaveChanges();
                        doc.AcceptChanges();

                        bool IncluirVencimientosPendientes = false;
                        if (doc.TipoDocumento.Tipo == TipoDoc.FACTURA)
                        {
                            // Falls back to the mapping configured for this document type on the
                            // given POS. The next line stops with an error naming the document
                            // type if there is none.
                            if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                            if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                            // Loads the factura as selection data. Every factura branch below
                            // prints this object, and the method returns it.
                            result = (new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal)).GetFactura(doc.ID.CreateEntityID<Factura>());
                            if (IncluirVencimientosPendientes) // si nos pidieron los detallxes de vencimiento pero lo intentamos y fallo no es critico entonces reimprimimos igual sin los dtellaxes de vencimientos.
                            {
                                if (((result as MileLio.Entities.FacturaSelectionData).IDCliente != null) && (!(result as MileLio.Entities.FacturaSelectionData).EsContado))
                                {
                                    try
                                    {
                                        (result as MileLio.Entities.FacturaSelectionData).FacturasClientePendientesPago = GetVencimientosFromCliente((result as MileLio.Entities.FacturaSelectionData).IDCliente.Value);
                                    }
                                    catch
                                    {
                                        (result as MileLio.Entities.FacturaSelectionData).FacturasClientePendientesPago = null;
                                        (result as MileLio.Entities.FacturaSelectionData).Mensaje = (result as MileLio.Entities.FacturaSelectionData).Mensaje + Environment.NewLine + "*** No se pudo obtener los vencimientos ***";
                                    }
                                }
                            }
                            if (doc.TipoDocumento.EsCFE)
                            {
                                if (!doc.Formularios.Any())
                                {//que no tenga formularios es para desambiguar entre aquellos documentos fiscales que no son CFE, pero los CFE es mejor imprimirlos fuera de esta transacción.
                                    try
                                    {
                                        // Prints through PrintFacturaPrivate on the same context,
                                        // with the POS taken from the document rather than from
                                        // idPos. Any exception leaves the transaction uncommitted,
                                        // except the case handled below.
                                        PrintFacturaPrivate(context, doc.ID, IDsHelper.GetEntityID<POS>(doc.POS), false,
                                            (result as MileLio.Entities.FacturaSelectionData).FacturasClientePendientesPago, true, true);
                                    }
                                    catch (BusinessException bex)
                                    {
                                        // Any other BusinessException type is rethrown without a
                                        // commit, so the reprint record is rolled back along with
                                        // it.
                                        if (bex.ExceptionType == ExceptionType.DbmsNotConfigured)
                                        { //hacemos el commit de la reimpresion, porque simplemente no esta configurada, no es que tenga error
                                            trx.Commit();
                                        }
                                        // Rethrows even after the commit, so the caller still
                                        // learns that fiscal printing is not configured.
                                        throw;
                                    }
                                }
                                else
                                {
                                    documentoCommonMgr.RealPrintDocument(result as MileLio.Entities.FacturaSelectionData, doc.TipoDocumento, mapeoImpresora);//esto es para que tambien imprima con fidelizacion
                                }
                            }
                            else if (mapeoImpresora.IsImpresionCustomizada)
                            {
                                // Resolves the custom printing implementation from the mapping's
                                // ImplImprimible value and fails with an error if none is found.
                                Imprimible impExt = GetImprimible(mapeoImpresora.ImplImprimible.Value);
                                if (impExt == null) throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.ImpresionDocumento_Customizada_DLLImplNotFound, mapeoImpresora.ImplImprimible.Value), ExceptionType.ERROR);
                                // Only implementations that report the factura number back take
                                // this path, which keeps the database numbering in line with the
                                // printer. All others print through RealPrintDocument.
                                if (impExt.PrintFacturaRetornaNroFactura)
                                {
                                    // First throws when no POS has idPos, so an unknown POS ends
                                    // the reprint with an exception.
                                    POS posObj = context.EmptyPOSSet.Where(x => x.IDPOS == idPos).First();
                                    RetornoPrintFactura retPrint = null;
                                    // When GetStatus returns false, nothing is printed and no
                                    // error is raised. The code goes straight to SaveChanges and
                                    // the commit.
                                    if (impExt.GetStatus(mapeoImpresora.GetParamsImpresora()))
                                    {
                                        bool ultDocImpreso = impExt.LastDocumentPrintedOK(mapeoImpresora.GetParamsImpresora());
                                        if (!posObj.NumeroFiscal.HasValue) throw new BusinessException(ExceptionsMsgs.ImpresionFiscal_NumeroFiscalPosNull, ExceptionType.CONFIGURACION);
                                        // Asks the printer for the last document it printed for
                                        // this IVA condition and devolution kind on the POS's
                                        // fiscal number. Its number is compared below with the
                                        // database counter.
                                        RetornoPrintFactura rp = impExt.GetLastPrintedDocument(doc.TipoDocumento.CondicionIVA, doc.TipoDocumento.EsDevolucion, posObj.NumeroFiscal.Value, mapeoImpresora.GetParamsImpresora());
                                        // Reads the last number the database recorded for this
                                        // virtual printer. First and .Value throw when no
                                        // numerador exists or its UltimoNumeroImpreso is null.
                                        long ultNumero = context.EmptyFormularioNumeradorSet.Where(x => x.IDImpresora == mapeoImpresora.IDImpresoraVirtual).Select(x => x.UltimoNumeroImpreso).First().Value;
                                        // Example: the database holds 1004, the printer reports
                                        // 1005 and the last print succeeded. The printer's result
                                        // is reused, so nothing is printed again and 1005 is
                                        // registered. If both hold 1005, retPrint stays null and a
                                        // new print is made.
                                        if (ultDocImpreso && (ultNumero != rp.NumeroLong))// si los números difieren hubo alguna factura que no se registró en la base entonces registro la faltante y si hubo más de una dejo el mensaje para el operador.
                                        {
                                            retPrint = rp;
                                            long cantFaltante = rp.NumeroLong - ultNumero;//si es mayor que uno no sabemos que se perdió
                                        }
                                        if (retPrint == null)
                                        {
                                            // When the printer says its last document did not
                                            // finish, the next number (ultNumero + 1, e.g. 1005 to
                                            // 1005) is voided first for fiscal types. The new
                                            // print then does not reuse it.
                                            if (!ultDocImpreso)
                                            {
                                                try
                                                {
                                                    if (doc.TipoDocumento.Fiscal)
                                                    {
                                                        documentoCommonMgr.AnularFormulario(DateTime.Now, rp.Serie, ultNumero + 1, ultNumero + 1,
                                                            context.EmptyMotivoReimpresionDocumentoSet.Select(x => x.IDMotivoReimpDoc).FirstOrDefault().CreateEntityID<MotivoReimpresionDocumento>(),
                                                            mapeoImpresora.IDImpresoraVirtual.Value.CreateEntityID<FormularioNumerador>(),
                                                            IDsHelper.GetEntityID<POS>(posObj),
                                                            "ANULACION AUTOMATICA", null, false);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed automatic void is logged and mailed to
                                                    // support rather than rethrown, so the reprint still
                                                    // goes ahead.
                                                    Tuple<string, string> formattedLogEx = LogHelper.LogUnhandledException(ex, null);
                                                    MileLio.Common.Utils.MailUtils.SendMailToSupport(formattedLogEx.Item1, "Anular Formulario Automatico\n" + formattedLogEx.Item2 + " INFO MAIL", true);
                                                }
                                            }
                                            // Footer lines from configuration are printed at the
                                            // bottom of the factura. The POS fiscal number is
                                            // checked again because this path can be reached
                                            // without the earlier check having passed.
                                            var footer = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal).GetFacturaFooterLines();
                                            if (!posObj.NumeroFiscal.HasValue) throw new BusinessException(ExceptionsMsgs.ImpresionFiscal_NumeroFiscalPosNull, ExceptionType.CONFIGURACION);
                                            retPrint = impExt.PrintFactura(result as IFactura, 0, "", footer, posObj.NumeroFiscal.Value, mapeoImpresora.GetParamsImpresora());
                                        }
                                        //ATENCION: Hay una simplificación aca:
                                        //Normalmente cuando es una impresora virtual tiene varios Tipos de Documentos que usan la misma impresora, cada uno en un talonario,
                                        //entonces cuando se cambia de talonario hay que actualizar el Tipo de Documento de la Documento en mapeoImpresora lo cual no estamos haciendo aca.
                                        //Hay que tener en cuenta que este codigo es estático y relaciona tipos de documentos con impresoras virtuales para imprimir el siguiente número de un talonario que se maneja aparte.
                                        //Habria que meter una funcionalidad similar dentro del documento antes de entrar por ejemplo en DocumentoCommonMgr.RealPrintDocument
                                        mapeoImpresora = documentoCommonMgr.PreparePrintDocument(doc.ID.CreateEntityID<Documento>(), IDsHelper.GetReferenceEntityID<Documento, TipoDocumento>(doc, x => x.TipoDocumento),
                                            idPos.CreateEntityID<POS>(), doc.CantLineas, null, retPrint.Serie, retPrint.NumeroLong, false);
                                    }
                                    // Saves the numbering changes inside the transaction. They
                                    // become permanent only at the commit at the end of the
                                    // method.
                                    context.SaveChanges();
                                }
                                else
                                {
                                    documentoCommonMgr.RealPrintDocument(result as MileLio.Entities.FacturaSelectionData, doc.TipoDocumento, mapeoImpresora);
                                }
                            }
                            else
                            {
                                documentoCommonMgr.RealPrintDocument(result as MileLio.Entities.FacturaSelectionData, doc.TipoDocumento, mapeoImpresora);
                            }
                        }
                        else if (doc.TipoDocumento.Tipo == TipoDoc.PEDIDO)
                        {
                            if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                            if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                            // StoreWins reloads the pedido from the database and overwrites
                            // in-memory values, so printing uses the stored state and not the
                            // tracked object.
                            context.Refresh(RefreshMode.StoreWins, doc);
                            LoadDocumentoPropertiesForImpresion<Pedido>(context, doc);
                            new StockCommonMgr(context, this.CallerUser, Empresa, Sucursal)
                                .LoadStockIntoLineasPedido(((Pedido)doc).SKUs, ((Pedido)doc).IDSucursalOrigen);
                            // The logo fallback reads the image of the facade's current Sucursal,
                            // not of the pedido's origin branch.
                            if (((Pedido)doc).SucursalOrigen != null && ((Pedido)doc).LogoSucursal == null) //si no esta el stream cargado, lo tomamos de la sucursal
                            {
                                ((Pedido)doc).LogoSucursal = context.SucursalSet.Where(x => x.IDSucursal == Sucursal.IDSucursal).Select(x => x.ImagenReportes.Img).FirstOrDefault();
                            }
                            documentoCommonMgr.RealPrintDocument(doc, mapeoImpresora);
                        }
                        else if (doc.TipoDocumento.Tipo == TipoDoc.REMITO)
                        {
                            // Only the remito branch reads the mapeoImp parameter. When given, it
                            // overrides the mapping the manager returned.
                            if (mapeoImp != null) mapeoImpresora = mapeoImp;
                            if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                            if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                            RemitoSelectionData remito = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).GetRemitoByID(doc.ID.CreateEntityID<Remito>()).FirstOrDefault();
                            // A null or zero-length logo is replaced with the report image of the
                            // remito's origin branch.
                            if ((remito.LogoSucursal == null) || (remito.LogoSucursal.Length == 0))
                            {
                                remito.LogoSucursal = context.EmptySucursalSet.Where(x => x.IDSucursal == remito.IDSucursalOrigen).Select(x => x.ImagenReportes.Img).FirstOrDefault();
                            }
                            result = remito;
                            documentoCommonMgr.RealPrintDocument(result as RemitoSelectionData, doc.TipoDocumento, mapeoImpresora);
                        }
                        else if (doc.TipoDocumento.Tipo == TipoDoc.VALE)
                        {
                            if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                            if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                            // Like pedidos, vales are reloaded from the store and get their print
                            // properties loaded before printing, and nothing is assigned to
                            // result.
                            context.Refresh(RefreshMode.StoreWins, doc);
                            LoadDocumentoPropertiesForImpresion<Vale>(context, doc);
                            documentoCommonMgr.RealPrintDocument(doc, mapeoImpresora);
                        }
                        else if (doc.TipoDocumento.Tipo == TipoDoc.RECIBO)
                        {
                            if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                            if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                            List<PagoFacturaSelectionData> historico = null;
                            result = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal)
                                .GetRecibosByFilter(new List<long>() { doc.ID }, EsMultiEmpresa).First();
                            // The recibo object printed and returned is the one built by
                            // GetReciboForPrint.
                            result = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal)
                                .GetReciboForPrint(doc.ID.CreateEntityID<Recibo>(), EsMultiEmpresa, historico);
                            documentoCommonMgr.RealPrintDocument(result as ReciboSelectionData, doc.TipoDocumento, mapeoImpresora);
                        }
                        // Commits only after printing. Any exception thrown earlier disposes the
                        // transaction uncommitted, which rolls back the reprint record.
                        trx.Commit();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the BusinessExceptions raised above, is converted by
                // BLExceptionHandler before it reaches the caller.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Reprints a factura through ReimprimirFacturaOMS. Unlike ReimprimirDocumento, it opens no
        /// transaction, calls no SaveChanges and always prints with RealPrintDocument, with no CFE
        /// or custom-printer branching.
        /// </summary>
        public IDocumentoSelectionData PrintFacturaOMS(long idDocumento, long idPos)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    DocumentoCommonMgr documentoCommonMgr = new DocumentoCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    if (context.Connection.State != ConnectionState.Open) context.Connection.Open();

                    var tuple = documentoCommonMgr.ReimprimirFacturaOMS(idDocumento, idPos);
                    Documento doc = tuple.Item1;
                    MapeoImpresoraLocal mapeoImpresora = tuple.Item2;

                    FacturaSelectionData result = (new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal))
                        .GetFactura(doc.ID.CreateEntityID<Factura>());

                    // Uses the same fallback as the other reprint paths: the mapping for the
                    // document type on idPos, or an error naming the type.
                    if (mapeoImpresora == null) mapeoImpresora = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).FindMapeoImpresoraLocal(doc.TipoDocumento.CreateEntityID(), idPos.CreateEntityID<POS>());
                    if (mapeoImpresora == null) throw new BusinessException(StringUtils.FormatString(Messages.BadPrinterConfiguration_MapeoNotFound, doc.TipoDocumento.Nombre), ExceptionType.ERROR);
                    documentoCommonMgr.RealPrintDocument(result, doc.TipoDocumento, mapeoImpresora);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs the DESASIGNAR_PAGOS_RECIBO stored procedure for the recibo, passing its id as the
        /// single Int64 input parameter ID_RECIBO.
        /// </summary>
        public void DesasignarRecibo(long idDocumento, QueryHelper qHelper = null)
        {
            try
            {
                using (MileLioEntities contextToUse = CreateNewContext())
                {
                    contextToUse.ExecuteStoreProcedure("DESASIGNAR_PAGOS_RECIBO ", 30, new StoredProcedureParameter("ID_RECIBO", idDocumento, DbType.Int64, false, ParameterDirection.Input));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        } 

        /// <summary>
        /// Gets the next preprinted serie and number for a document type on a POS. The context may
        /// come from qHelper.
        /// </summary>
        public SerieNumero GetSiguienteNumeroPreimpreso(EntityID<TipoDocumento> idTipoDocumento, EntityID<POS> idPos, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return mgr.GetSiguienteNumeroPreimpreso(idTipoDocumento, idPos);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the context obtained by
                // GetContext(qHelper) always goes through DisposeIfNeeded.
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Gets the next preprinted number by numerador (virtual printer) instead of by document
        /// type. It passes false as the manager's third argument.
        /// </summary>
        public SerieNumero GetSiguienteNumeroPreimpreso(EntityID<FormularioNumerador> impresora, bool impresionEnRollo, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return mgr.GetSiguienteNumeroPreimpreso(impresora, impresionEnRollo, false);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Gets the next serie and number for the document type itself, with the same context
        /// handling as the lookups above.
        /// </summary>
        public SerieNumero GetSiguienteNumeroDocumento(EntityID<TipoDocumento> tipoDocumento, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return mgr.GetSiguienteNumeroDocumento(tipoDocumento);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Lists report layouts whose name starts with the given text, optionally filtered by type.
        /// Passing a null id to the manager keeps the search from being limited to one layout.
        /// </summary>
        public List<IReporteLayout> GetAllReprteLayout(string nombreReporteComienzaCon, TipoReporte? tipoReporte, bool soloDB, bool includeXMLLayout)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    return mgr.GetAllReporteLayout(null, nombreReporteComienzaCon, tipoReporte, soloDB, includeXMLLayout);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public IReporteLayout GetReporteLayoutById(long id, bool soloDB, bool includeXMLLayout)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    // Calls the same query with only the id set. SingleOrDefault returns null when
                    // no layout matches and throws if more than one does.
                    return mgr.GetAllReporteLayout(id, null, null, soloDB, includeXMLLayout).SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveReporteLayout(ReporteLayout e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // For an existing layout, the stored row is loaded and the incoming values are
                    // copied onto it, so ApplyChanges works on an entity read from this context.
                    if (!e.IsNewEntity())
                    {
                        ReporteLayout newE = context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == e.IDReporteLayout).FirstOrDefault();
                        // A layout deleted since it was read makes the save fail with
                        // EntityNotFoundException instead of inserting it again.
                        if (newE == null) throw new EntityNotFoundException(typeof(ReporteLayout), e.ID);
                        e.CopyTo(newE);
                        context.ApplyChanges<ReporteLayout>(newE);
                    }
                    else
                    {
                        // A new layout is applied directly, and SaveChanges inserts it.
                        context.ApplyChanges<ReporteLayout>(e);
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, it also passes the entity being saved to the exception
                // handler.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void DeleteReporteLayout(ReporteLayout reporte)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    // The manager marks the layout for deletion in this context, and SaveChanges
                    // on the next line carries it out.
                    mgr.DeleteReporteLayout(reporte);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion Impresion Documento

        #region Notificaciones
        /// <summary>
        /// Takes a notification through the manager and saves the change. Nothing is returned to
        /// the caller.
        /// </summary>
        public void TomarNotificacion(long idNotificacion)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    NotificacionesCommonMgr mgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    mgr.TomarNotificacion(idNotificacion);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public NotificacionSelectionData CerrarNotificacion(long idNotificacion, string comentarios)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    NotificacionesCommonMgr mgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // Closes the notification with the comments, saves it and accepts its changes.
                    // It is then converted to selection data for the caller.
                    Notificacion n = mgr.CerrarNotificacion(idNotificacion, comentarios);
                    context.SaveChanges();
                    n.AcceptChanges();

                    return NotificacionesCommonMgr.CreateSelectionDataFromNotificacion(n);
                }
            }
            catch (Exception ex)
            {
                // The notification entity name is passed to the handler, as in the other
                // notification changes.
                throw BLExceptionHandler.HandleException(ex, typeof(Notificacion).Name);
            }
        }

        public NotificacionSelectionData NotificationUsuarioAsignadoChanged(long idNotification, long? idUsuario, string comentarios)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    NotificacionesCommonMgr mgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // Changes the assigned user, where a null idUsuario is passed to the manager
                    // unchanged, then saves and returns the updated notification as selection
                    // data.
                    Notificacion n = mgr.NotificationUsuarioAsignadoChanged(idNotification, idUsuario, comentarios);
                    context.SaveChanges();
                    n.AcceptChanges();

                    return NotificacionesCommonMgr.CreateSelectionDataFromNotificacion(n);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Notificacion).Name);
            }
        }

        public NotificacionSelectionData ReabrirNotificacion(long idNotificacion, string comentarios)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    NotificacionesCommonMgr mgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // Reopens a notification with comments and returns it as selection data after
                    // the save, mirroring CerrarNotificacion.
                    Notificacion n = mgr.ReabrirNotificacion(idNotificacion, comentarios);
                    context.SaveChanges();
                    n.AcceptChanges();

                    return NotificacionesCommonMgr.CreateSelectionDataFromNotificacion(n);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Notificacion).Name);
            }
        }

        /// <summary>
        /// Read-only query: it filters the inbox by type, optional date range and whether closed
        /// notifications are shown. It calls no SaveChanges.
        /// </summary>
        public List<NotificacionSelectionData> GetNotificacionesInbox(NotificationFilterType filterType, DateTime? fechaDesde, DateTime? fechaHasta, bool mostrarCerradas)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    NotificacionesCommonMgr mgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.GetNotificacionesInbox(filterType, fechaDesde, fechaHasta, mostrarCerradas);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion Notificaciones
    }
}
