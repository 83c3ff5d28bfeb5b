/*
 * Handles document-type listing, duplicate checks for manually numbered documents, tax calculation
 * through pluggable implementations, and the two-step printing flow. PreparePrintDocument checks
 * the printer mapping for the type and POS and can write a manual series and number. It then runs
 * the PrepareForPrint stored procedure and returns the mapping. RealPrintDocument takes that
 * mapping and prints with either a report layout or a custom DLL. CalcularImpuesto finds the
 * IImpuesto implementation registered as an extension by comparing its implementation ID. All
 * methods share the manager's Context, Empresa, Sucursal and CallerUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MileLio.Commons.Interfaces;
using System.Data.Entity.Core.Objects;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Entities.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr : BLManager
    {
        /// <summary>
        /// Projects every document type into selection data inside the query, so only the listed
        /// columns are read; ToList runs it against the database.
        /// </summary>
        public List<TipoDocumentoSelectionData> GetTiposDocumento()
        {
            ObjectQuery<TipoDocumento> query = Context.EmptyTipoDocumentoSet;
            // The stored integers tModo and tTipo are cast straight to their enums, and MueveCaja
            // is true only when a cash movement type ID is set.
            return query.Select(x => new TipoDocumentoSelectionData
            {
                ID = x.IDTipoDocumento,
                Codigo = x.Codigo,
                Nombre = x.Nombre,
                InternoSistema = x.InternoSistema,
                AdmiteCancelacion = x.AdmiteCancelacion,
                CalculaImpuestos = x.CalculaImpuestos,
                EsContado = x.EsContado,
                EsDevolucion = x.EsDevolucion,
                GeneraAsiento = x.GeneraAsiento,
                Modo = (ModoTipoDocumento)x.tModo,
                MueveStock = x.MueveStock,
                MueveCaja = x.IDTipoMovimientoCaja.HasValue,
                PreImpresoCorrelativo = x.PreImpresoCorrelativo,
                RequiereFactura = x.RequiereFactura,
                Tipo = (TipoDoc)x.tTipo,
                IDImagenMenu = x.IDImagenMenu,
                Thumbnail = x.ImagenMenu.Thumbnail
            })
            .ToList();
        }
        /// <summary>
        /// Returns the ID of another document that already uses the same manual series and number,
        /// or null when there is none or the type's mode is not one of the three manual modes
        /// checked below.
        /// </summary>
        public long? CheckDocumentoManualExistente(Documento doc)
        {
            // The mode stays null when the type is loaded but not flagged Manual, and also when
            // neither the type nor its ID is set; either way the method returns null.
            ModoTipoDocumento? modo = null;
            if (doc.TipoDocumento != null && doc.TipoDocumento.Manual)
            {
                modo = doc.TipoDocumento.Modo;
            }
            else if (doc.TipoDocumento == null && doc.IDTipoDocumento != 0)
            {
                // The type is not loaded, so its mode is read from the database by ID; First
                // throws if that ID does not exist.
                modo = (ModoTipoDocumento)Context.GetEmptyTipoDocumentoSet().Where(x => x.IDTipoDocumento == doc.IDTipoDocumento)
                                                 .Select(x => x.tModo).First();
            }

            #region -Modo Manual Sin Contingencia-
            // In this mode a duplicate must match type, series, number and branch within the
            // company.
            if (modo == ModoTipoDocumento.ManualSinContingencia)
            {
                // ReferenceID is used so the IDs work whether or not the navigation properties are
                // loaded.
                long idTipoDoc = doc.ReferenceID(x => x.TipoDocumento);
                long idSucursal = doc.ReferenceID(x => x.Sucursal);
                // FirstOrDefault on a long projection yields 0 when nothing matches, which is why
                // the result is compared with 0 below.
                long existente = Context.EmptyDocumentoSet.FilterEmpresa(Empresa).Where(x => x.IDTipoDocumento == idTipoDoc
                                                                    && x.SerieInterna == doc.SerieInterna
                                                                    && x.NumeroInterno == doc.NumeroInterno
                                                                    && x.IDSucursal == idSucursal
                                                                    && x.IDDocumento != doc.ID)
                                                          .Select(x => x.IDDocumento)
                                                          .FirstOrDefault();
                // Example: document 10 with series "A" and number 5, and document 7 with the same
                // values and branch, returns 7.
                if (existente > 0 && existente != doc.ID)
                    return existente;
            }
            #endregion
            #region -Modo Manual Con Contingencia
            else if (modo == ModoTipoDocumento.ManualContingencia ||
                modo == ModoTipoDocumento.ManualOffLine)
            {
                // Contingency and offline documents share one numbering space, so the check spans
                // every type in either mode and every branch of the company.
                int[] modosContingencia = new[]
            {
                (int)ModoTipoDocumento.ManualContingencia,
                (int)ModoTipoDocumento.ManualOffLine
            };
                // excluyendo su propio documento se verifica si existe duplicado
                long existente = Context.EmptyDocumentoSet.FilterEmpresa(Empresa).Where(x => modosContingencia.Contains(x.TipoDocumento.tModo)
                                                                                             && x.SerieInterna == doc.SerieInterna
                                                                                             && x.NumeroInterno == doc.NumeroInterno
                                                                                             && x.IDDocumento != doc.ID)
                                                                                  .Select(x => x.IDDocumento)
                                                                                  .FirstOrDefault();
                // Here too 0 means no match; a found ID is returned even when it belongs to a
                // different document type.
                if (existente > 0 && existente != doc.ID)
                    return existente;
            }
            #endregion
            return null;
        }
        /// <summary>
        /// Resolves the tax implementation from the line's product tax and passes the line's
        /// Impuesto value, converted to double, together with the given price.
        /// </summary>
        public decimal CalcularImpuesto(Factura factura, FacturaLinea linea, decimal precio)
        {
            // The chain linea.SKUEmpresa.ProductoEmpresa.Impuesto must be loaded; it is read again
            // for the error message.
            IImpuesto calculadora = GetImpuestoInterface(linea.SKUEmpresa.ProductoEmpresa.Impuesto);
            if (calculadora == null)
            {
                throw new BusinessException(String.Format(MileLio.Commons.Properties.Messages.Impuestos_ImplementacionNotFound, linea.SKUEmpresa.ProductoEmpresa.Impuesto.IDImpuestoImplementacion), ExceptionType.VALIDATION);
            }
            return calculadora.CalcluarImpuesto(factura, linea, Convert.ToDouble(linea.Impuesto), precio);
        }
        #region - Interfaces -
        /// <summary>
        /// Scans the IImpuesto extension types and returns the first whose GetImpuestoID equals the
        /// tax's implementation ID, or null if none matches or no types are registered.
        /// </summary>
        private IImpuesto GetImpuestoInterface(Impuesto impuesto)
        {
            try
            {
                ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                // A null list from configuration is treated as empty, so the loop is skipped and
                // null is returned.
                var types = confMgr.GetExtensionesTypes(typeof(IImpuesto)) ?? new List<Type>();

                foreach (Type type in types)
                {
                    // Each candidate is built with its parameterless constructor; a type without
                    // one makes GetConstructor return null and the Invoke call fails.
                    IImpuesto impl = (IImpuesto)type.GetConstructor(Type.EmptyTypes).Invoke(null);
                    if (impl.GetImpuestoID() == impuesto.IDImpuestoImplementacion)
                        return impl;
                }
            }
            catch (Exception e)
            {
                // Any failure while loading or building types is wrapped as a validation
                // BusinessException, keeping the original as the inner exception.
                throw new BusinessException(ResourceHelper.GetExceptionMsg("GetImpuestoException"), e, ExceptionType.VALIDATION);
            }
            return null;
        }
        #endregion
        #region - Bussiness Methods -
        /// <summary>
        /// Prepares a document for printing and returns the printer mapping found for the type and
        /// POS. The result may be null, but only for types whose print mode is NoImprimible.
        /// </summary>
        public MapeoImpresoraLocal PreparePrintDocument(EntityID<Documento> documento, EntityID<TipoDocumento> tipoDocumento, EntityID<POS> idPos, int cantLineas, DateTime? fechaDocumentoManual = null,
                                                        string serieInternaManual = null, long? numeroInternoManual = null, bool doNotUpdateNumerador = false)
        {
            LogHelper.LogFacturacionMessage("Inicio: PreparePrintDocument");

            if (documento == null)
            {
                throw new ArgumentNullException("documento");
            }
            if (tipoDocumento == null)
            {
                throw new ArgumentNullException("tipoDocumento");
            }

            // The mapping is looked up before the print-mode check, so it is available to the
            // later steps even for non-printable types.
            ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            MapeoImpresoraLocal mapeoImpresora = confMgr.FindMapeoImpresoraLocal(tipoDocumento, idPos);

            // Single() throws if the document type ID does not exist. Document types set to
            // NoImprimible skip all printer checks, so they may have no mapping.
            if (Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == tipoDocumento.ID)
                                             .Select(x => x.tModoImpresion)
                                             .Single() != (int)ModoImpresion.NoImprimible) // si el tipo doc no esta configurado para no imprimir
            {
                if (mapeoImpresora == null)
                {
                    // si no esta configurado uno se muestra un mensaje de error
                    string tipoDocName = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == tipoDocumento.ID)
                                                                      .Select(x => x.Nombre)
                                                                      .FirstOrDefault();
                    throw new BusinessException(string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, tipoDocName),
                        ExceptionType.CONFIGURACION);
                }
                else
                {
                    // si:
                    //  esta configurado una impresora virtual o el seteo manual
                    //  el numerador no esta configurado para impresora virtual
                    // no permito imprimir
                    bool virtualImpresora = Context.EmptyFormularioNumeradorSet.Where(x => x.IDImpresora == mapeoImpresora.IDImpresoraVirtual)
                                                                           .FirstOrDefault() != null;
                    if (!virtualImpresora)
                    {
                        throw new BusinessException(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_Error,
                            ExceptionType.CONFIGURACION);
                    }
                }
            }

            // A manual date replaces both the print date and the document date, so both get the
            // same value.
            DateTime fechaImpresion = DateTime.Now;
            DateTime fechaDocumento = CommonFacade.FechaActual();
            if (fechaDocumentoManual != null)
            {
                fechaImpresion = fechaDocumentoManual.Value;
                fechaDocumento = fechaDocumentoManual.Value;
            }

            // A manual series and number are written only when both are given and
            // doNotUpdateNumerador is false; a blank series or null number skips the update.
            bool modificarSerieNumeroInterno = !doNotUpdateNumerador && !serieInternaManual.IsNullOrWhiteSpace() && numeroInternoManual != null;

            // Writing a manual number also updates the virtual printer's numerator, so a mapping
            // is required even for NoImprimible types.
            if (modificarSerieNumeroInterno && mapeoImpresora == null)
            {
                string tipoDocName = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == tipoDocumento.ID)
                                                                      .Select(x => x.Nombre)
                                                                      .FirstOrDefault();
                throw new BusinessException(string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, tipoDocName),
                    ExceptionType.CONFIGURACION);
            }

            // The series and number are saved before the stored procedure runs, so the procedure
            // reads the manual values.
            if (modificarSerieNumeroInterno)
            {
                Documento entity = Context.EmptyDocumentoSet.Where(x => x.IDDocumento == documento.ID).First();
                entity.StartTracking();
                entity.SerieInterna = serieInternaManual;
                entity.NumeroInterno = numeroInternoManual.Value;
                Context.ApplyChanges(entity);
                Context.SaveChanges();
            }

            // The procedure runs with a 30 timeout and receives the virtual printer ID, or -1 when
            // there is no mapping.
            Context.ExecuteStoreProcedure("PrepareForPrint", 30, new StoredProcedureParameter("ID_Documento", documento.ID, DbType.Int64, false, ParameterDirection.Input),
                new StoredProcedureParameter("ID_POS", idPos.ID, DbType.Int64, false, ParameterDirection.Input),
                new StoredProcedureParameter("Fecha_Impresion", fechaImpresion, DbType.DateTime, false, ParameterDirection.Input),
                new StoredProcedureParameter("Fecha_Documento", fechaDocumento, DbType.DateTime, false, ParameterDirection.Input),
                new StoredProcedureParameter("ID_Impresora", mapeoImpresora != null ? mapeoImpresora.IDImpresoraVirtual : -1, DbType.Int64, false, ParameterDirection.Input),
                new StoredProcedureParameter("ID_Usuario_Creacion", CallerUser.ID, DbType.Int64, false, ParameterDirection.Input),
                new StoredProcedureParameter("Fecha_Creacion", DateTime.Now, DbType.DateTime, false, ParameterDirection.Input),
                new StoredProcedureParameter("Cant_Lineas_Doc", cantLineas, DbType.Int32, false, ParameterDirection.Input));

            // Records the manual series and number as the last ones printed on the virtual
            // printer's numerator.
            if (modificarSerieNumeroInterno)
            {
                // First throws if no numerator row exists for the printer; for printable types
                // this was already checked above.
                FormularioNumerador entity = Context.FormularioNumeradorSet.Where(x => x.IDImpresora == mapeoImpresora.IDImpresoraVirtual).First();
                entity.StartTracking();
                entity.UltimaSerieImpresa = serieInternaManual;
                entity.UltimoNumeroImpreso = numeroInternoManual;
                // Changes are applied to the Context, but this method calls no SaveChanges after
                // this step.
                Context.ApplyChanges(entity);
            }

            LogHelper.LogFacturacionMessage("Fin: PreparePrintDocument");
            return mapeoImpresora;
        }
        /// <summary>
        /// Prints a document prepared earlier, using the mapping returned by PreparePrintDocument.
        /// </summary>
        public void RealPrintDocument(IDocumentoSelectionData documento, TipoDocumento tipoDoc, MapeoImpresoraLocal mapeoImpresora)
        {
            LogHelper.LogFacturacionMessage("INICIANDO: RealPrintDocument");

            if (tipoDoc == null)
            {
                throw new ArgumentNullException("tipoDoc");
            }
            if (documento == null)
            {
                throw new ArgumentNullException("documento");
            }
            // Only types set to Print are accepted, so NoImprimible and any other print mode are
            // rejected before the mapping is used.
            if (tipoDoc.ModoImpresion != ModoImpresion.Print)
            {
                throw new BusinessException(String.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, tipoDoc.Nombre),
                                            ExceptionType.VALIDATION);
            }
            // Types in Manual mode pass the checks above but skip printing, so the method returns
            // without output.
            if (tipoDoc.Modo != ModoTipoDocumento.Manual)
            {
                // si el documento no es manual se imprime
                if (mapeoImpresora.IsImpresionReporte)
                {
                    // si el tipo documento esta configurado para impresión con reporte
                    LogHelper.LogFacturacionMessage("  OBTENIENDO REPORTE");
                    // Expects IDReporteLayout to have a value when IsImpresionReporte is true,
                    // because .Value is read inside the query.
                    ReporteLayout reporte = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeoImpresora.IDReporteLayout.Value)
                                                                         .FirstOrDefault();
                    LogHelper.LogFacturacionMessage("  REPORTE OBTENIDO");
                    if (reporte == null)
                    {
                        throw new BusinessException(String.Format("!!! Error al Imprimir el Documento. No se encontró el Reporte {0}. " +
                        "Vaya a la configuración de Impresoras y configure el reporte de impresión correspondiente.", mapeoImpresora.IDReporteLayout),
                            ExceptionType.VALIDATION);
                    }
                    PrintDocumentWithReporteLayout(reporte, documento, tipoDoc, mapeoImpresora);
                }
                else if (mapeoImpresora.IsImpresionCustomizada)
                {
                    PrintDocumentWithCustomDll(documento, tipoDoc, mapeoImpresora);
                }
                else
                {
                    // A mapping with neither the report flag nor the custom flag set is rejected
                    // as not configured for printing.
                    throw new BusinessException(String.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, tipoDoc.Nombre),
                                                ExceptionType.VALIDATION);
                }
            }
        }
        #endregion
    }
}
