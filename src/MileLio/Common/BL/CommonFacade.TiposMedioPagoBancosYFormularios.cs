/*
 * Exposes facade operations for accounting configuration, payment and cash movement types, banks,
 * form control and stock orders. Each call obtains an Entity Framework context, delegates to a
 * manager class (FacturacionCommonMgr, ConfiguracionCommonMgr, DocumentoCommonMgr or
 * StockCommonMgr) built with CallerUser, Empresa and Sucursal, and rethrows any failure through
 * BLExceptionHandler.HandleException. Reads that take a QueryHelper get their context from
 * GetContext and hand it back to DisposeIfNeeded in finally; the remaining methods open their own
 * context with CreateNewContext in a using block. Writes apply self-tracking changes, call
 * SaveChanges, and only then call AcceptChanges on the caller's objects. RenumararFormularios runs
 * several saves inside one explicit database transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Persists every piece of accounting configuration in one context, so a single SaveChanges
        /// stores all of it or none of it. Every list must be non-null, because ForEach on a null
        /// list throws before anything is saved. The exception then goes through the handler. Empty
        /// lists are allowed and simply contribute nothing.
        /// </summary>
        public void SaveConfiguracionContable(ConfiguracionContableEmpresa configEmpresa, List<ConfiguracionContableUnidadGestion> configUG, List<ImpuestoEmpresa> configImpuestos, List<ConfiguracionContableTarjetaCredito> configTC, List<TipoMovimientoCajaEmpresa> configMovCaja, List<TipoMedioPagoEmpresa> configMPago, List<ConfiguracionContableVale> configV, List<ConfContableEmpresaGen> configCGGral, List<Sucursal> sucursales)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Each ApplyChanges attaches a self-tracking entity and its recorded state
                    // (added, modified or deleted) to this context. Nothing reaches the database
                    // until SaveChanges below.
                    ctx.ApplyChanges(configEmpresa);

                    configUG.ForEach(x => ctx.ApplyChanges(x));
                    configImpuestos.ForEach(x => ctx.ApplyChanges(x));
                    configTC.ForEach(x => ctx.ApplyChanges(x));
                    configMovCaja.ForEach(x => ctx.ApplyChanges(x));
                    configMPago.ForEach(x => ctx.ApplyChanges(x));
                    configV.ForEach(x => ctx.ApplyChanges(x));
                    configCGGral.ForEach(x => ctx.ApplyChanges(x));
                    sucursales.ForEach(x => ctx.ApplyChanges(x));

                    // One SaveChanges covers the company configuration and all eight lists.
                    ctx.SaveChanges();

                    // AcceptChanges runs only after a successful save, so a failed save leaves the
                    // caller's objects still marked as changed and they can be resubmitted.
                    configEmpresa.AcceptChanges();
                    configUG.ForEach(x => x.AcceptChanges());
                    configImpuestos.ForEach(x => x.AcceptChanges());
                    configTC.ForEach(x => x.AcceptChanges());
                    configMovCaja.ForEach(x => x.AcceptChanges());
                    configMPago.ForEach(x => x.AcceptChanges());
                    configV.ForEach(x => x.AcceptChanges());
                    configCGGral.ForEach(x => x.AcceptChanges());
                    sucursales.ForEach(x => x.AcceptChanges());
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }       
        }

        #region Tipos de Medios de Pago

        /// <summary>
        /// The context comes from GetContext(qHelper), and the same qHelper goes to
        /// DisposeIfNeeded. That call decides whether the context outlives this method. The other
        /// QueryHelper-based getters below follow the same pattern.
        /// </summary>
        public TipoMedioPago GetTipoMedioPagoEfectivo(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                // Lookup logic lives in FacturacionCommonMgr. This facade only wires in the
                // current user, company and branch and routes any error through the handler.
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMedioPagoEfectivo();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMedioPago GetTipoMedioPagoCheque(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMedioPagoCheque();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMedioPago GetTipoMedioPagoTarjetaCredito(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMedioPagoTarjetaCredito();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMedioPago GetTipoMedioPagoTarjetaFidelizacion(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMedioPagoTarjetaFidelizacion();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMedioPago GetTipoMedioPagoVale(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMedioPagoVale();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion

        /// <summary>
        /// Returns the list built by FacturacionCommonMgr.GetTiposMediosPagoExternos. The context
        /// is released according to qHelper, just as in the single-type getters above.
        /// </summary>
        public List<TipoMedioPago> GetTiposMediosPagoExternos(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTiposMediosPagoExternos();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// This facade method is spelled "Compensasion", while the manager method it calls is
        /// spelled "Compensacion". Callers must use the facade spelling.
        /// </summary>
        public TipoMovimientoCaja GetTipoMovimientoCajaCompensasionMedioPago(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMovimientoCajaCompensacionMedioPago();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMovimientoCaja GetTipoMovimientoCajaCompensasionMoneda(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMovimientoCajaCompensacionMoneda();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public TipoMovimientoCaja GetTipoMovimientoCajaTransferenciaEntreCajas(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTipoMovimientoCajaTransferenciaEntreCajas();
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }


        /// <summary>
        /// includeBorrados is forwarded unchanged to ConfiguracionCommonMgr.GetBancos; by default
        /// it is false.
        /// </summary>
        public List<Banco> GetBancos(bool includeBorrados = false, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal).GetBancos(includeBorrados);
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Saves whatever state the self-tracking Banco carries (insert, update or delete) in a
        /// fresh context.
        /// </summary>
        public void SaveBanco(Banco e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.ApplyChanges(e);

                    context.SaveChanges();

                    e.AcceptChanges();
                }
            }
            catch (System.Exception ex)
            {
                // Unlike the other handlers in this file, this one also passes the entity being
                // saved to HandleException.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Deletes by identifier. The row is first loaded from EmptyBancoSet in this context so
        /// that DeleteObject has a tracked instance to remove.
        /// </summary>
        public void DeleteBanco(EntityID<Banco> e)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    Banco entity = context.EmptyBancoSet.Where(x => x.IDBanco == e.ID).FirstOrDefault();
                    // A missing bank raises EntityNotFoundException carrying the Banco type and
                    // the requested ID. That exception still passes through the catch below and
                    // the handler.
                    if (entity == null)
                    {
                        throw new EntityNotFoundException(typeof(Banco), e.ID);
                    }
                    context.DeleteObject(entity);

                    context.SaveChanges();
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #region Documento

        /// <summary>
        /// The context is disposed as soon as the manager call returns, so the caller uses the
        /// returned rows after their context is gone. Every filter argument is forwarded unchanged
        /// to DocumentoCommonMgr.
        /// </summary>
        public List<VWControlFormularios> GetControlFormularios(EntityID<Sucursal> sucursal, EntityID<FormularioNumerador> formulario, DateTime? fechaDesde, DateTime? fechaHasta, string seriePreImp, long? numeroPreImpDesde, long? numeroPreImpHasta)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).GetControlFormularios(sucursal, formulario, fechaDesde, fechaHasta, seriePreImp, numeroPreImpDesde, numeroPreImpHasta);
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Writes edited pre-printed series and numbers back to form records, updates cancellation
        /// timestamps, and deletes the cancellations listed in anulacionesRemoved. All of this is
        /// saved in one transaction. Rows in forms are told apart by TipoRegistro: Formulario rows
        /// point at DocumentoFormulario, and AnulacionFormularios rows point at
        /// AnulacionFormulario, both through IDDocFormularioOAnulacion.
        /// </summary>
        public void RenumararFormularios(List<VWControlFormularios> forms, List<VWControlFormularios> anulacionesRemoved)
        {
            try
            {
                // With both lists empty the method returns before any context or connection is
                // opened.
                if (!forms.Any() && !anulacionesRemoved.Any())
                {
                    return;
                }

                using (MileLioEntities context = CreateNewContext())
                {
                    // The connection is opened explicitly so it stays open across the several
                    // SaveChanges calls below. That lets all of them run under tr, and none is
                    // kept unless Commit is reached.
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                    {
                        context.Connection.Open();
                    }
                    using (DbTransaction tr = context.Connection.BeginTransaction())
                    {
                        //cambios a Documentos normales
                        if (forms.Any())
                        {
                            // Only rows of type Formulario are used here. Ids of cancellation rows
                            // refer to a different table and are handled further down.
                            var formsDocNormalID = forms.Where(x => x.TipoRegistro == TipoRegistroControl.Formulario).Select(x => x.IDDocFormularioOAnulacion).ToList();

                            var formulariosDoc = context.EmptyDocumentoFormularioSet.Where(x => formsDocNormalID.Contains(x.IDDocumentoFormulario)).ToList();

                            // This is the subset of the same forms whose document type mode is not
                            // Fiscal, loaded with Documento and TipoDocumento. Only these
                            // documents get their internal series and number rewritten. For
                            // example, with forms 10 and 11 where form 10's document is fiscal,
                            // both forms receive the new pre-printed values, but only form 11's
                            // Documento gets a new SerieInterna and NumeroInterno.
                            var ds = context.EmptyDocumentoFormularioSet
                                        .Include(x => x.Documento.TipoDocumento)
                                        .Where(x => formsDocNormalID.Contains(x.IDDocumentoFormulario) && x.Documento.TipoDocumento.tModo != (int)ModoTipoDocumento.Fiscal)
                                        .ToList();

                            foreach (DocumentoFormulario formDoc in formulariosDoc)
                            {
                                // The first row in forms of type Formulario whose id matches is
                                // used.
                                var formNormal = forms.Where(x => x.TipoRegistro == TipoRegistroControl.Formulario && x.IDDocFormularioOAnulacion == formDoc.ID).FirstOrDefault();
                                // A record fetched by id always matches some row in forms, so this
                                // check only guards against a row disappearing between the two
                                // lookups.
                                if (formNormal != null)
                                {
                                    // StartTracking must come before the property changes, so the
                                    // self-tracking entity records them as modifications that
                                    // ApplyChanges can send.
                                    formDoc.StartTracking();
                                    // Renumerando is true only during the first SaveChanges and is
                                    // reset by the second pass below. Both saves happen inside the
                                    // same transaction.
                                    formDoc.Renumerando = true;
                                    formDoc.SeriePreImp = formNormal.SeriePreImpresa;
                                    formDoc.NumeroPreImp = formNormal.NumeroPreImpreso;
                                    context.ApplyChanges(formDoc);
                                    DocumentoFormulario todel = ds.Where(x => x.IDDocumentoFormulario == formDoc.ID).FirstOrDefault();
                                    if (todel != null)
                                    {
                                        Documento ddtoDel = todel.Documento;
                                        ddtoDel.StartTracking();
                                        ddtoDel.Renumerando = true;
                                        // While the number is being rewritten, Dato4 is set to
                                        // "FACTURA_MANUAL", and the second pass clears it back to
                                        // null.
                                        ddtoDel.Dato4 = "FACTURA_MANUAL";
                                        ddtoDel.SerieInterna = formNormal.SeriePreImpresa;
                                        ddtoDel.NumeroInterno = formNormal.NumeroPreImpreso;
                                        context.ApplyChanges(ddtoDel);
                                    }
                                }
                            }

                            // The first save stores the new numbers with the Renumerando flags
                            // raised.
                            context.SaveChanges();

                            // AcceptChanges marks the saved state as the new baseline. Without it,
                            // the second pass would resend the first pass's changes as well.
                            ds.ForEach(x =>
                            {
                                if (x.Documento != null)
                                {
                                    x.Documento.AcceptChanges();
                                }
                            });
                            // The second pass drops every Renumerando flag that was raised and
                            // clears Dato4. The numbers written in the first pass stay in place.
                            foreach (DocumentoFormulario formDoc in formulariosDoc)
                            {
                                formDoc.AcceptChanges();
                                formDoc.StartTracking();
                                formDoc.Renumerando = false;
                                context.ApplyChanges(formDoc);
                                DocumentoFormulario todel = ds.Where(x => x.IDDocumentoFormulario == formDoc.ID).FirstOrDefault();
                                if (todel != null)
                                {
                                    Documento ddtoDel = todel.Documento;
                                    ddtoDel.StartTracking();
                                    ddtoDel.Renumerando = false;
                                    ddtoDel.Dato4 = null;
                                    context.ApplyChanges(ddtoDel);
                                }
                            }
                            // The second save stores the lowered flags, still inside the open
                            // transaction.
                            context.SaveChanges();

                            //ANULACIONES NORMALES
                            var formsAnulacionesIds = forms.Where(x => x.TipoRegistro == TipoRegistroControl.AnulacionFormularios).Select(x => x.IDDocFormularioOAnulacion).ToList();
                            // For cancellation rows, only FechaHora is changed, and it is copied
                            // from the grid's FechaImpresion.
                            var formulariosAnu = context.EmptyAnulacionFormularioSet.Where(x => formsAnulacionesIds.Contains(x.IDAnulacionFormulario)).ToList();
                            foreach (AnulacionFormulario formAnu in formulariosAnu)
                            {
                                var formNormal = forms.Where(x => x.TipoRegistro == TipoRegistroControl.AnulacionFormularios && x.IDDocFormularioOAnulacion == formAnu.ID).FirstOrDefault();
                                if (formNormal != null)
                                {
                                    formAnu.StartTracking();
                                    // FechaImpresion.Value throws when the grid row has no print
                                    // date. That aborts the method before Commit, so none of the
                                    // earlier saves are kept.
                                    formAnu.FechaHora = formNormal.FechaImpresion.Value;
                                    context.ApplyChanges(formAnu);
                                }
                            }
                            // This save runs even when no cancellation rows were present; in that
                            // case it has nothing pending to send.
                            context.SaveChanges();
                        }

                        if (anulacionesRemoved.Any())
                        {
                            //elimna anulacion que no genero comprobante
                            foreach (var anulacion in anulacionesRemoved)
                            {
                                // Ids that no longer exist are skipped silently, unlike
                                // DeleteBanco, which throws for a missing row.
                                var toDel = context.EmptyAnulacionFormularioSet.Where(x => x.IDAnulacionFormulario == anulacion.IDDocFormularioOAnulacion).FirstOrDefault();
                                if (toDel != null)
                                {
                                    context.DeleteObject(toDel);
                                }

                            }
                            context.SaveChanges();
                        }

                        // Commit is the only point where the renumbering, timestamp and deletion
                        // changes become permanent. Any exception before this line skips it.
                        tr.Commit();
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Stock

        /// <summary>
        /// Order search delegated to StockCommonMgr. The optional filters default to null, and
        /// soloAbiertas defaults to false.
        /// </summary>
        public List<OrdenSelectionData> GetOrdenesByFilter(EntityID<Orden> ordenID, TipoOrden? tipoOrden, bool soloAbiertas = false, EntityID<Proveedor> proveedor = null, EntityID<Cliente> cliente = null, EntityID<Sucursal> sucursal = null, DateTime? ordenDesde = null, DateTime? ordenHasta = null)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return new StockCommonMgr(context, CallerUser, Empresa, Sucursal).GetOrdenesByFilter(ordenID, tipoOrden, soloAbiertas, proveedor, cliente, sucursal, ordenDesde, ordenHasta);
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns nothing, so any result is whatever StockCommonMgr leaves on the orden passed in,
        /// using the given SKU ids. The context is disposed when the call returns.
        /// </summary>
        public void LoadCodigoBarrasAdicionalOrden(OrdenSelectionData orden, List<long> idsSkuEmpresa)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    new StockCommonMgr(context, CallerUser, Empresa, Sucursal).LoadCodigoBarrasAdicionalOrden(orden, idsSkuEmpresa);
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Partial delivery search delegated to StockCommonMgr.GetOrdenEntregasParcialesByFilter.
        /// Here tipoOrden is required, and generarFactura defaults to false.
        /// </summary>
        public List<OrdenEntregaParcialSelectionData> GetOrdenEntregasParcialesByFilter(EntityID<Orden> ordenID, TipoOrden tipoOrden, bool MostrarAbiertas, EntityID<Proveedor> proveedor, EntityID<Cliente> cliente, EntityID<Sucursal> sucursal, DateTime? ordenDesde, DateTime? ordenHasta, bool generarFactura = false)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return new StockCommonMgr(context, CallerUser, Empresa, Sucursal).GetOrdenEntregasParcialesByFilter(ordenID, tipoOrden, MostrarAbiertas, proveedor, cliente, sucursal, ordenDesde, ordenHasta, generarFactura);
                }
            }
            catch (System.Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

        }
        #endregion

    }
}
