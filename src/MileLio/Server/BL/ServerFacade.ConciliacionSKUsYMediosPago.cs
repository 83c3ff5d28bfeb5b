/*
 * Server operations for card-coupon reconciliation, payment-method types and terms, SKUs and their
 * components, barcodes, stock levels, size curves, suppliers and the branch VAT sub-journal
 * report. Most write methods open a new context, hand the work to a manager (ConfiguracionMgr,
 * FacturacionMgr or ProductoMgr) built with the caller user, company and branch, and commit with
 * one SaveChanges. Query methods that take a QueryHelper get their context from GetContext and
 * release it with DisposeIfNeeded in a finally block. Every public method rethrows whatever
 * BLExceptionHandler.HandleException returns for a caught exception. SaveSKUEmpresa is the one
 * multi-step flow: it commits across several contexts in sequence and ends with SaveNewSKUVCat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MileLio.Entities;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using System.Data;
using System.Transactions;
using MileLio.Common.BL.ParamObjects;
using System.Data.Entity.Core.Objects.DataClasses;
using MileLio.Commons.Interfaces;
using System.Data.Entity.Core.Objects;
using MileLio.Commons;
using System.Data.SqlTypes;
using System.Collections;
using MileLio.Commons.Exceptions;
using DevExpress.XtraReports.UI;
using MileLio.Server.BL.ParamObjects;
using System.Data.Entity;
using System.Security.Cryptography.X509Certificates;

namespace MileLio.Server.BL
{
    public partial class ServerFacade
    {
        #region Conciliacion

        /// <summary>
        /// Asks ConfiguracionMgr to read the reconciliation files in dir for the given card and
        /// format, then commits what it staged. The count is returned only after SaveChanges
        /// succeeds; if the save fails, the caller gets the handler's exception instead. codAuto is
        /// passed through unchanged and may be null.
        /// </summary>
        public int LeerArchivosConciliacion(TarjetaCredito tarjeta, IConcileableTC formato, string dir, bool? codAuto = false)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    int cant = new ConfiguracionMgr(context, this.CallerUser, this.Empresa, this.Sucursal).LeerArchivosConciliacion(tarjeta, formato, dir, codAuto);
                    context.SaveChanges();
                    return cant;
                }
            }
            catch (Exception ex)
            {
                // HandleException returns an exception rather than throwing it, so the throw here
                // is what reaches the caller; the same pattern closes every public method.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Updated and deleted coupons go to FacturacionMgr in one call, so a single SaveChanges
        /// commits both sets together in the same context.
        /// </summary>
        public void SaveConciliacion(List<CuponesConciliacion> changes, List<CuponesConciliacion> toDelete)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, this.CallerUser, this.Empresa, this.Sucursal).SaveConciliacion(changes, toDelete);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Medio de pago

        /// <summary>
        /// The invoice, its payment-method line and the manual-authorization flag go to
        /// FacturacionMgr; nothing is persisted until SaveChanges.
        /// </summary>
        public void ChangeTipoAutorizacionTCExterna(FacturaSelectionData factura, FacturaSelectionData.FacturaMedioPagoSelectionData medioPago, bool autorizacionManual)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, this.CallerUser, this.Empresa, this.Sucursal).ChangeTipoAutorizacionTCExterna(factura, medioPago, autorizacionManual);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region SKU / SKUEmpresa

        /// <summary>
        /// No SaveChanges is called here, so the generated SKUs are returned to the caller without
        /// being persisted by this method. DisposeIfNeeded runs in finally on both success and
        /// failure.
        /// </summary>
        public List<SKU> GenerateSKUsFromCombinations(int cantSKUs, int cantValoresPerSKU, List<ISTEntity> valores, bool skusContabilizanStock, EntityID<Temporada> temporada,
            bool productoRequiereTalle, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                return new ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal).GenerateSKUsFromCombinations(cantSKUs, cantValoresPerSKU, valores, skusContabilizanStock, temporada, productoRequiereTalle);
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
        /// The steps run in order, each with its own commit: save the SKUEmpresa, copy its SKU
        /// comments, reconcile components, delete removed ones, then sync category values. The
        /// method opens no transaction, so if a later step fails, the earlier commits remain saved.
        /// </summary>
        public void SaveSKUEmpresa(SKUEmpresa skuEmp, List<SKUComponente> componentes)
        {

            try
            {
                using (var context = CreateNewContext())
                {
                    new ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal).SaveSKUEmpresa(skuEmp);
                    context.SaveChanges();
                    //Atributo Comentario del SKU para respetar el patron de MileLio
                    using (var contextC = CreateNewContext())
                    {
                        // The SKU is reloaded by IDSKU in a separate context, and only Comentarios
                        // is overwritten from skuEmp.SKU before saving.
                        SKU objSku = contextC.SKUSet.Where(x => x.IDSKU == skuEmp.IDSKU).FirstOrDefault();
                        objSku.Comentarios = skuEmp.SKU.Comentarios;
                        contextC.ApplyChanges(objSku);
                        contextC.SaveChanges();
                    }

                    // A null componentes list skips the whole component reconciliation and the
                    // SaveNewSKUVCat call.
                    if (componentes != null)
                    {
                        // skuEmp.Componentes is the baseline. Components in the baseline but not
                        // in the incoming list, and not new entities, are marked for deletion by
                        // ID. For example, baseline {A,B,C} and incoming {B,C,D} give toDelete =
                        // [A's id], while D is applied below.
                        List<long> toDelete = skuEmp.Componentes.Except(componentes)
                                                .Where(x => !x.IsNewEntity())
                                                .Select(x => x.IDSKUEmpresaComponente)
                                                .ToList();

                        // Only incoming components missing from the baseline are applied; those
                        // present in both lists are left untouched.
                        foreach (var c in componentes.Except(skuEmp.Componentes).ToList())
                        {
                            context.ApplyChanges(c);
                        }
                        context.SaveChanges();

                        // Deletion loads the components by ID in a fresh context and deletes those
                        // loaded objects. When toDelete is empty, this is skipped.
                        if (toDelete.Any())
                        {
                            using (var contextC = CreateNewContext())
                            {
                                var skucomponentes = contextC.EmptySKUComponenteSet.Where(x => toDelete.Contains(x.IDSKUEmpresaComponente)).ToList();
                                foreach (var c in skucomponentes)
                                {
                                    contextC.DeleteObject(c);
                                }
                                contextC.SaveChanges();
                            }
                        }
                        // Runs after the component commits and uses yet another context; see
                        // SaveNewSKUVCat.
                        SaveNewSKUVCat(skuEmp);
                    }
                }
            }
            catch (Exception ex)
            {
                // skuEmp is passed along so the handler can relate the error to the entity being
                // saved.
                throw BLExceptionHandler.HandleException(ex, skuEmp);
            }
        }

        /// <summary>
        /// The barcode list is handed to ProductoMgr in full and committed with one SaveChanges.
        /// </summary>
        public void SaveCodigosBarra(List<SKUEmpresaCodigo> skus)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal).SaveCodigosBarra(skus);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds the VAT sub-journal by merging this system's invoices for the branch with those
        /// from the external procedure. If the merged list is empty, the report is built with no
        /// invoices.
        /// </summary>
        public MileLio.Reports.ReportesLegales.LibroIVASucursal GenerarSubDiarioIVAReport(DateTime desde, DateTime hasta, SucursalSelectionData sucursal, int startPage)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    MileLio.Reports.ReportesLegales.LibroIVASucursal subReport = new MileLio.Reports.ReportesLegales.LibroIVASucursal(startPage);

                    #region facturas mia

                    // The own invoices are filtered only by the floored start date, the ceiled end
                    // date and the branch; every other filter is null. The same bounds go to the
                    // external procedure below, so both sources cover the same window.
                    List<FacturaSelectionData> datos = GetFacturas(
                        null, //tipos comprobantes
                        null,
                        null,
                        false,
                        null,
                        null, //moneda,
                        DateTimeUtil.GetDateFloor(desde),
                        DateTimeUtil.GetDateCeiling(hasta),
                        null,
                        null,
                        null,
                        null,
                        sucursal.GetSelectionEntityID<Sucursal>(), //sucursal 
                        null, //cliente
                        null,
                        null,
                        null); // usuario cajero       

                    #endregion
                    
                    #region facturas otras

                    // sucursal?.ID sends null to the procedure when no branch was chosen.
                    var resFactOtrosSist = context.GET_Velnelia_Facturas_no_milelio(DateTimeUtil.GetDateFloor(desde), DateTimeUtil.GetDateCeiling(hasta), sucursal?.ID);

                    // All branches are loaded with their address and keyed by IDSucursal. They are
                    // used to fill the external invoices' branch fields and to pick the fallback
                    // branch.
                    Dictionary<long, Sucursal> sucursales = context.EmptySucursalSet.Include(x => x.Direccion).ToDictionary(x => x.IDSucursal);

                    // Each procedure row becomes one invoice with a single synthetic line at
                    // quantity 1. Serie and Numero fill both the internal and the preprinted
                    // fields. fecha, total, iva and tasa_iva are read with .Value, so a null in
                    // any of them throws and ends up in the catch. ClienteRUT is empty when
                    // tipo_fac is "B" and "RUTGENERICO" otherwise.
                    List<FacturaSelectionData> datosOtrosSist = (from x in resFactOtrosSist
                                                             select new FacturaSelectionData
                                                             {
                                                                 FechaDocumento = x.fecha.Value,
                                                                 TipoDocumentoNombre = x.tipo_comprobante_desc,
                                                                 SerieInterna = x.Serie,
                                                                 SeriePreImpresaFormVia1 = x.Serie,
                                                                 NumeroInterno = x.Numero,
                                                                 IDSucursal = x.ID_SUCURSAL,
                                                                 ClienteRUT = x.tipo_fac == "B" ? "" : "RUTGENERICO",
                                                                 NumeroPreImpresoFormVia1 = x.Numero,
                                                                 TotalFinalIVAIncl = (decimal)x.total.Value,
                                                                 TotalImpuestos = (decimal)x.iva.Value,
                                                                 TipoDocumentoEsDevolucion = x.Es_Devolucion,
                                                                 ImpuestoEmpresaTasa = x.tasa_iva.Value,
                                                                 // Seteo las Lineas al agregar la factura en base al TC, saco el porcetaje y el total del comprobante
                                                                 Lineas = new List<FacturaSelectionData.FacturaLineaSelectionData>()
                                                                 {
                                                                     new FacturaSelectionData.FacturaLineaSelectionData()
                                                                     { 
                                                                         Impuesto = (decimal)x.tasa_iva.Value,
                                                                         TotalLinea = (decimal)x.total.Value,
                                                                         Cantidad = 1
                                                                     }
                                                                 }
                                                             }
                    ).ToList();

                    // Copies the branch name and street address from the dictionary. An
                    // ID_SUCURSAL that is not a key there makes the indexer throw
                    // KeyNotFoundException.
                    datosOtrosSist.ForEach(x =>
                    {
                        Sucursal suc = sucursales[x.IDSucursal];
                        x.SucursalNombre = suc.Nombre;
                        x.SucursalDireccionCalle = suc.Direccion.Calle;
                        x.SucursalDireccionNumero = suc.Direccion.Numero;
                        x.SucursalDireccionApto = suc.Direccion.Apartamento;
                    });

                    #endregion

                    // The branch data comes from the first branch in the dictionary. It is used
                    // only when no branch is passed (then looked up), which assumes a single branch.
                    SucursalSelectionData datosSuc = sucursal ?? GetSucursalesByFilters(sucursales.Select(x => x.Value).First().GetEntityID(), null, null, false, null).First();
                    
                    // The external invoices are appended after the own ones, so the report lists
                    // this system's invoices first and then the procedure rows in the order
                    // returned.
                    datos.AddRange(datosOtrosSist);

                    decimal montoGrav = datos.FirstOrDefault()?.MontoGravadoConSigno ?? 0;

                    #region datos en el reporte

                    // The date range, branch and merged invoices are packed into one LibroIVAData,
                    // and a one-element list becomes the report's data source.
                    LibroIVAData ivaData = new LibroIVAData();
                    ivaData.FechaDesde = desde;
                    ivaData.FechaHasta = hasta;
                    ivaData.Sucursal = sucursal == null ? datosSuc : sucursal; // Si selecciona SUC null debe tomar la unica que tiene
                    ivaData.Facturas = datos;

                    subReport.DataSource = new List<LibroIVAData>() { ivaData };

                    #endregion

                    // The report is returned after the context is disposed; its data was already
                    // materialized by the ToList calls.
                    return subReport;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Forwards to ProductoMgr.UpdateCodigoBarrasInterno with the current and new internal
        /// barcode, then commits.
        /// </summary>
        public void UpateCodigoBarrasInterno(CodigoBarra internoActual, CodigoBarra internoNuevo)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal).UpdateCodigoBarrasInterno(internoActual, internoNuevo);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// The filter, the stock-level rows and the full quality and management-unit lists all go
        /// to ProductoMgr, and one SaveChanges commits the result.
        /// </summary>
        public void SaveConfiguracionNivelStock(ProductoFilterParam filter, List<SKUNivelStock> data, List<Calidad> allCalidades, List<UnidadGestion> allUnidadesGestionFiltradas)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal).SaveConfiguracionNivelStock(filter, data, allCalidades, allUnidadesGestionFiltradas);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the SKUSucursal rows for the given branches whose IDSKUEmpresa is in idsSkus.
        /// The IDs are queried in batches of ContainsQueryMax to bound each Contains list. For
        /// example, 2,500 distinct IDs with ContainsQueryMax 1000 run batches of 1000, 1000 and
        /// 500, and the fourth, empty batch stops the loop. An empty idsSkus returns an empty list.
        /// </summary>
        public List<SKUSucursal> GetSKUsSucursal(List<long> idsSkus, List<long> idsSucursales, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                // Loads the requested branch entities.
                var sucs = context.EmptySucursalSet.Where(x => idsSucursales.Contains(x.IDSucursal)).ToList();

                // This query is only composed here; it runs once per batch, with that batch's IDs
                // added to the filter.
                IQueryable<SKUSucursal> skusQuery = context.EmptySKUSucursalSet.Where(x => idsSucursales.Contains(x.IDSucursal));

                List<SKUSucursal> skus = new List<SKUSucursal>();

                // The setting must parse as an int or int.Parse throws. A value of 0 makes the
                // first Take empty, so nothing is returned.
                int ContainsQueryMax = int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax"));
                int IterationCount = default(int);

                //Saco los repetidos
                idsSkus = idsSkus.Distinct().ToList();

                bool pendientes = true;
                while (pendientes)
                {
                    // Removing duplicates beforehand keeps an ID from landing in two batches and
                    // duplicating its rows in the result.
                    List<long> idsSkuEmpresaToFilter = idsSkus.Skip(IterationCount * ContainsQueryMax)
                                                                  .Take(ContainsQueryMax)
                                                                  .ToList();

                    // The counter advances before the check, so the next Skip moves past the batch
                    // just taken.
                    IterationCount++;
                    if (idsSkuEmpresaToFilter != null && idsSkuEmpresaToFilter.Any())
                    {
                        skus.AddRange(skusQuery.Where(x => idsSkuEmpresaToFilter.Contains(x.IDSKUEmpresa))
                                                .ToList());
                    }
                    else
                    {
                        pendientes = false;
                    }
                }


                return skus;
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

        // Actualiza los valores-categoria del SKU si cambiaron.
        private void SaveNewSKUVCat(SKUEmpresa sku)
        {
            // Compares the category values on the in-memory SKU with the ones stored for that SKU.
            // If they differ in either direction, the stored collection is replaced with the
            // ValorCategoria entities loaded for the incoming IDs.
            using (var contextC = CreateNewContext())
            {
                var util = sku.SKU.Valores.ToList();
                // idvalores is a deferred projection over util and is reused both in the query and
                // in the two-way comparison.
                IEnumerable<long> idvalores = util.Select(y => y.IDValorCategoria);
                var src03Filtered = contextC.EmptyValorCategoriaSet.Where(x => idvalores.Contains(x.IDValorCategoria)).ToList();

                var skuChangeVCat = contextC.SKUSet.Include(x => x.Valores).Where(x => x.IDSKU == sku.SKU.IDSKU).FirstOrDefault();

                // True when an incoming value is missing from the stored collection, or a stored
                // value's ID is not among the incoming IDs.
                bool tieneValoresNuevos = sku.SKU.Valores.Any(x => !skuChangeVCat.Valores.Contains(x))
                               || skuChangeVCat.Valores.Any(x => !idvalores.Contains(x.IDValorCategoria));

                if (tieneValoresNuevos)
                {
                    // Clearing first and then adding the loaded entities replaces the whole set,
                    // rather than applying only the differences.
                    skuChangeVCat.Valores.Clear();

                    foreach (var src03 in src03Filtered)
                    {
                        skuChangeVCat.Valores.Add(src03);
                    }
                    contextC.ApplyChanges(skuChangeVCat);
                    contextC.SaveChanges();
                }
            }
        }
        #endregion
        #region Tipo Medio-Pago
        /// <summary>
        /// AcceptChanges runs only after a successful SaveChanges, so if the save throws, the
        /// entity keeps its pending change state. SaveTerminoPago, SaveTalleriaProducto and
        /// SaveProveedor follow the same order.
        /// </summary>
        public void SaveTipoMedioPago(TipoMedioPago e)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    context.ApplyChanges(e);
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        #endregion
        #region Termino Pago
        public void SaveTerminoPago(MileLio.Entities.TerminoPago e)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    context.ApplyChanges(e);
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        #endregion

        #region Verificar TipoMPago si tiene MovCaja
        /// <summary>
        /// Returns false when the company record has no TipoMedioPago. Otherwise it returns true as
        /// soon as any cash movement references that type's ID; the query is executed by Count().
        /// </summary>
        public bool TipoMPagoHasMovCaja(TipoMedioPagoEmpresa mpEmpresa)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var tipoMPAsociado = mpEmpresa.TipoMedioPago;
                    if (tipoMPAsociado == null)
                        return false;

                    var mpCajas = context.EmptyMovimientoCajaSet.Where(x => x != null
                                                                         && x.TipoMedioPago != null 
                                                                         && x.TipoMedioPago.IDTipoMedioPago == tipoMPAsociado.IDTipoMedioPago);

                    if (mpCajas == null)
                        return false;

                    if (mpCajas.Count() != 0)
                        return true;

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion
        #region Delete TipoMPago

        /// <summary>
        /// Only acts when the passed record has a TipoMedioPago. It then reloads the record with
        /// its type by ID in this context and deletes both with one SaveChanges.
        /// </summary>
        public void DeleteTipoMPEmpresa(TipoMedioPagoEmpresa mpEmpresa)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    if (mpEmpresa.TipoMedioPago != null)
                    {
                        var mpEmpresaNew = context.EmptyTipoMedioPagoEmpresaSet.Include(x => x.TipoMedioPago).Where(x => x != null && x.IDTipoMedioPagoEmpresa == mpEmpresa.IDTipoMedioPagoEmpresa).FirstOrDefault();
                        var tipoMp = mpEmpresaNew.TipoMedioPago;
                        context.DeleteObject(mpEmpresaNew);
                        context.DeleteObject(tipoMp);
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Talleriaproducto
        public void SaveTalleriaProducto(TalleriaProducto e)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    context.ApplyChanges(e);
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        #endregion

        /// <summary>
        /// The first query collects the curve IDs of the given products. The second loads those
        /// curves with their products and items; repeated IDs from products sharing a curve still
        /// yield each curve once.
        /// </summary>
        public List<CurvaTalles> GetCurvasTallesProductos(List<long> idsProductos, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                List<long?> curvasID = context.EmptyProductoSet.Include(x => x.CurvaTalles.Items).Where(p => idsProductos.Contains(p.IDProducto)).Select(x => x.IDCurvaTalles).ToList();
                return context.EmptyCurvaTallesSet.Include(x => x.Productos).Include(x => x.Items).Where(x => curvasID.Contains(x.IDCurvaTalles)).ToList();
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

        #region Proveedor
        public void SaveProveedor(Proveedor e)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    context.ApplyChanges(e);
                    context.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        #endregion
    }
}
