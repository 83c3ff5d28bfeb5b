/*
 * Exposes product and document operations by wrapping ProductoCommonMgr and DocumentoCommonMgr,
 * which are built with the context, CallerUser, Empresa and Sucursal. Read methods take their
 * context from GetContext(qHelper) and pass both to DisposeIfNeeded in finally, so a caller's
 * QueryHelper decides which context is used. Write methods open their own context with
 * CreateNewContext, let the manager change it and call SaveChanges once before the using block
 * ends. Every method that rethrows passes the exception through
 * BLExceptionHandler.HandleException. QuickFindProductos and DesencodedCodigoOutlet do their own
 * work instead of delegating, combining a query with price lookup and decoding a price label.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using MileLio.Entities;
using System.Linq;
using System.Transactions;
using MileLio.Commons.Utils;
using System.Linq.Expressions;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.ParamObjects;
using System.Data.Entity.Core.Objects.DataClasses;
using MileLio.Entities.PresentationModelDefinitions;
using MileLio.Commons.Interfaces;
using System.Data.Entity.Infrastructure;
using MileLio.Commons;

namespace MileLio.Common.BL
{
    /// <summary>
    /// BL facade for Common
    /// </summary>
    public partial class CommonFacade
    {
        #region Consulta Producto
        /// <summary>
        /// Returns the company SKUs for the given ids as loaded by ProductoCommonMgr, running on
        /// the caller's context when a QueryHelper is supplied.
        /// </summary>
        public List<SKUEmpresa> GetSKUsEmpresaForListaPrecio(List<long> ids, QueryHelper qHelper = null)
        {
            // The context is obtained before the try, so a failure inside GetContext is not
            // wrapped by BLExceptionHandler and never reaches DisposeIfNeeded.
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var mgr = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgr.GetSKUsEmpresaForListaPrecio(ids);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                // Runs on success and on failure, so the context is handed back even when the
                // manager throws.
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Resolves the company-level product for a product id through ProductoCommonMgr.
        /// </summary>
        public ProductoEmpresa GetProductoEmpresa(EntityID<Producto> idProducto, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetProductoEmpresa(idProducto);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Same lookup as GetProductoEmpresa, but the manager returns only the typed id rather than
        /// the entity.
        /// </summary>
        public EntityID<ProductoEmpresa> GetProductoEmpresaID(EntityID<Producto> idProducto, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetProductoEmpresaID(idProducto);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Looks up a product by its code; what happens when no product matches is decided by
        /// ProductoCommonMgr.
        /// </summary>
        public Producto GetProductoByCodigo(string cod, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetProductoByCodigo(cod);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }
        /// <summary>
        /// Utilizado en ventas para la búsqueda rápida de productos que se agregan al doc.
        /// </summary>
        /// <param name="searchText">Texto por el cual buscar.</param>
        /// <param name="idSucursalPrecios">Sucursal desde donde obtener los precios de los SKUs.</param>
        /// <param name="maxResultsCount">Cantidad máxima de resultados.</param>
        /// <returns></returns>
        public List<QuickFindProductosResult> QuickFindProductos(string searchText, EntityID<Sucursal> idSucursalPrecios, int maxResultsCount, QueryHelper qHelper = null)
        {
            // A null or empty search text returns null rather than an empty list, so callers must
            // check for null.
            if (string.IsNullOrEmpty(searchText))
                return null;

            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // Limits to rows of the current Empresa that pass the deleted filter, matches a
                // case-insensitive prefix on either the product name or the internal code, then
                // keeps at most maxResultsCount rows. No ordering is applied, so which rows
                // survive the cap is up to the database.
                System.Linq.IQueryable<ProductoEmpresa> query = ctx.EmptyProductoEmpresaSet
                    .FilterEmpresaAndBorrados(Empresa)
                    .PropertiesWithORStartsWithUsingLikeIgnoreCase(searchText, new string[] { "Producto.Nombre", "Producto.CodigoInterno" })
                    .Take(maxResultsCount);
                // Projects in the database and materializes with ToList, so the later steps work
                // on memory. IDImagen becomes 0 when there is no main image, and FirstIDSKUEmpresa
                // is 0 when the product has no SKUs, because FirstOrDefault on a long yields 0.
                var q2 = query
                    .Select(x => new
                    {
                        Nombre = x.Producto.Nombre,
                        Codigo = x.Producto.CodigoInterno,
                        Imagen = x.Producto.ImagenPrincipal.Thumbnail,
                        IDImagen = x.Producto.ImagenPrincipal != null ? x.Producto.ImagenPrincipal.IDImagen : 0,
                        ImpuestoTasa = x.Impuesto.Tasa,
                        IDProducto = x.IDProducto,
                        //Se debe buscar el SKUEmpresa para usar en la listra de precio por filtro
                        FirstIDSKUEmpresa = x.SKUsEmpresa.Select(y => y.IDSKUEmpresa).FirstOrDefault(),
                        IDProductoEmpresa = x.IDProductoEmpresa
                    }).ToList();

                //Obtengo los dinámicamente los nombres + imgs
                var imgUrls = GetURLImages(q2.Select(x => new EntityID<Imagen>(x.IDImagen)).ToList());

                // ImageURL comes from the map built by GetURLImages keyed by image id, with null
                // when the id has no entry, for example a product whose IDImagen is 0.
                var queryRes = q2.Select(x => new QuickFindProductosResult
                {
                    Nombre = x.Nombre,
                    Codigo = x.Codigo,
                    Imagen = x.Imagen,
                    IDProducto = x.IDProducto,
                    ImageURL = imgUrls.GetValue(x.IDImagen, null),
                    IDProductoEmpresa = x.IDProductoEmpresa
                }).ToList();

                //Levanto los precios sólo en caso de que lleguen la sucursal desde donde obtener los precios de los SKUs.
                if (idSucursalPrecios != null)
                {
                    //Cargo la lista de SKUEmpresa a enviar a ProductoCommonMgr.GetPreciosSKU(...)
                    var skusSel =
                        q2.Select(x => new SKUEmpresaSelectionData
                        {
                            ID = x.FirstIDSKUEmpresa,
                            IDProducto = x.IDProducto,
                            ImpuestoTasa = x.ImpuestoTasa
                        }).ToList();

                    // Each product is represented by its first SKU only, so a product with several
                    // SKUs is priced from one of them. Prices come from the branch
                    // idSucursalPrecios, not from the current Sucursal.
                    var skusData = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal)
                        .GetPreciosSKU(skusSel, idSucursalPrecios.ID);

                    //Ahora debo sincronizar el resultado del query con la búsqueda de precios.
                    foreach (SKUPrecioEdit item in skusData)
                    {
                        // Matches each price row back to a result by product id. First throws if
                        // no result matches, which would surface through the catch below; since
                        // skusSel is built from the same rows, a match is expected.
                        var qr = queryRes.First(x => x.IDProducto == item.SKU.IDProducto);
                        // The price shown is the tax-included one together with its currency
                        // symbol; results without a price row keep the defaults of
                        // QuickFindProductosResult.
                        qr.Precio = item.PrecioIVAInc;
                        qr.PrecioMoneda = item.SimboloMoneda;
                    }
                }
                // Without idSucursalPrecios the results go back with Precio and PrecioMoneda
                // unset.
                return queryRes;
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Utilizado en tasadoras cuando se busca información del producto en una ventana flotante
        ///  Envía la etiqueta y retorna el precio y el código de moneda
        ///  DesEncriptarCodigoProductoOutlet
        /// </summary>
        /// <param name="codigoPrecio">Código con el formato SSSMMYYYYN[N…N]+</param>
        /// <param name="codigoBarraArticulo"></param>
        /// <returns></returns>
        public Tuple<decimal, string> DesencodedCodigoOutlet(string codigoPrecio, string codigoBarraArticulo)
        {
            // Unlike the other methods, any failure here, such as a null or empty barcode, a short
            // label or a non-numeric amount, is swallowed and reported as (0, null).
            try
            {
                string label = codigoPrecio;
                // The raw label must have at least 5 characters: 2 for the check code and 3 for
                // the currency.
                if (label.Length < 5)
                    return new Tuple<decimal, string>(decimal.Zero, null);

                // The length check above applies to the raw label; if the transformed label is
                // shorter, the Substring calls below throw and the catch returns (0, null).
                string _label = StringUtils.DesincrementCodeEtiqString(label);
                //Obtengo Código "Terminación" (variables indicadas por la firma del método)
                string codigo = codigoBarraArticulo.Substring(0, 1) + codigoBarraArticulo.Substring(codigoBarraArticulo.Length - 1, 1);
                // The first two characters of the transformed label must equal that code ignoring
                // case, otherwise the label does not belong to this article and (0, null) is
                // returned.
                if (!_label.Substring(0, 2).ToUpper().Equals(codigo.ToUpper()))
                    return new Tuple<decimal, string>(decimal.Zero, null);

                // Characters 2 to 4 of the transformed label are the currency code, which must
                // match the Codigo of an existing Moneda.
                string codigoMoneda = _label.Substring(2, 3);
                var monedas = this.GetAllObject<Moneda>().Where(x => x.Codigo == codigoMoneda);
                if (!monedas.Any())
                    return new Tuple<decimal, string>(decimal.Zero, null);

                // Everything after the fifth character is the amount in hundredths, parsed with
                // Convert.ToDecimal.
                decimal precioLabel = Convert.ToDecimal(_label.Substring(5, _label.Length - 5));

                // The amount is divided by 100 and the code returned with it; a transformed label
                // "AZXYZ12345" gives (123.45, "XYZ"). A zero or negative amount is returned as 0
                // with the currency code kept.
                return new Tuple<decimal, string>(precioLabel > 0 ? precioLabel / 100 : 0, codigoMoneda);
            }
            catch
            {
                return new Tuple<decimal, string>(decimal.Zero, null);
            }
        }
        #endregion
        /// <summary>
        /// Looks up the company product by code; includeCategorias is passed on to the manager to
        /// decide whether categories are loaded too.
        /// </summary>
        public ProductoEmpresa GetProductoEmpresaByCodigo(string cod, bool includeCategorias = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetProductoEmpresaByCodigo(cod, includeCategorias);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Uses its own context so the deletion and SaveChanges are a unit: if the manager throws,
        /// nothing is saved.
        /// </summary>
        public void DeleteProductoEmpesa(EntityID<ProductoEmpresa> id)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    mgrCommon.DeleteProductoEmpresa(id);
                    ctx.SaveChanges();
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                // Passes the entity type name to the handler so the error it builds can name the
                // entity being deleted.
                throw BLExceptionHandler.HandleException(e, typeof(ProductoEmpresa).Name);
            }
            #endregion
        }
        #region SKUs, calidades, imagen y pasaje masivo de productos
        /// <summary>
        /// Gathers the company SKU ids of all given products through ProductoCommonMgr.
        /// </summary>
        public List<long> GetAllIdSKUEmpresaOfProductos(List<EntityID<Producto>> Actuales, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr mgrCommon = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetAllIdSKUEmpresaOfProductos(Actuales);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// El método recibe un SKU y devuelve el SKU identico salvo por la calidad indicada.
        /// </summary>
        /// <param name="idSkuEmrpresa"></param>
        /// <param name="idCalidad"></param>
        /// <returns></returns>
        public SKUEmpresa GetOtherCalidadFromSKU(EntityID<SKUEmpresa> idSkuEmrpresa, EntityID<Calidad> idCalidad, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                var ProdMgr = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return ProdMgr.GetOtherCalidadFromSKU(idSkuEmrpresa, idCalidad);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }


        /// <summary>
        /// Changes made by the manager are written with a single SaveChanges before the context is
        /// disposed.
        /// </summary>
        public void SetImagenProducto(EntityID<Producto> idProducto, EntityID<Imagen> idImagen)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var prodMgr = new ProductoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    prodMgr.SetImagenProducto(idProducto, idImagen);
                    ctx.SaveChanges();
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// Moves the products with the given codes in bulk through the manager. The manager's list
        /// is returned only after SaveChanges succeeds, so a failed save throws instead of
        /// returning it.
        /// </summary>
        public List<string> PasajeMasivoLiquidacion(List<string> codigosProd, long idEmpresa, QueryHelper qHelper = null)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    var mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    var result = mgr.PasajeMasivoLiquidacion(codigosProd, idEmpresa);
                    ctx.SaveChanges();
                    return result;
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// Same flow as PasajeMasivoLiquidacion, but through the manager's PasajeMasivoSaldo.
        /// </summary>
        public List<string> PasajeMasivoSaldo(List<string> codigosProd, long idEmpresa, QueryHelper qHelper = null)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    var mgr = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    var result = mgr.PasajeMasivoSaldo(codigosProd, idEmpresa);
                    ctx.SaveChanges();
                    return result;
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }
        #endregion

        #region Documentos

        /// <summary>
        /// Resolves an internal document type from its code through DocumentoCommonMgr.
        /// </summary>
        public TipoDocumento GetTipoDocumentoInterno(string tipoDocCode, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetTipoDocumentoInterno(tipoDocCode);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }

        /// <summary>
        /// Returns the document types of the given TipoDoc kind, distinct from the parameterless
        /// overload further down, which returns selection data.
        /// </summary>
        public List<TipoDocumento> GetTiposDocumento(TipoDoc tipo, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                DocumentoCommonMgr mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                return mgrCommon.GetTiposDocumento(tipo);
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
            #endregion
        }
        /// <summary>
        /// Uses its own context, not a QueryHelper, so the prefix is computed in a fresh context
        /// that is disposed on return.
        /// </summary>
        public string GetPrefijoDocumento(TipoDocumento tipoDocumento, Sucursal suc)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    //Obtengo el Doc Mgr
                    DocumentoCommonMgr mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    return mgrCommon.GetPrefijoDocumento(tipoDocumento, suc);
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// Saves branch numbering rows sent in already built: deletions and insertions go to the
        /// database in one SaveChanges. Null lists throw inside the try and come out through the
        /// handler.
        /// </summary>
        public void SaveListaSucursalNumeradorDoc(List<SucursalNumeradorDoc> insert, List<SucursalNumeradorDoc> delete)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    foreach (SucursalNumeradorDoc item in delete)
                    {
                        // ApplyChanges attaches the object to the context with its tracked state
                        // before DeleteObject can mark it deleted; an object not attached to the
                        // context cannot be deleted.
                        ctx.ApplyChanges(item);
                        ctx.DeleteObject(item);                        
                    }

                    insert.ForEach(x=>{
                        // Attaches each new or changed row according to its own change tracker
                        // state.
                        ctx.ApplyChanges(x);
                    });

                    // One save covers both lists, so a failure leaves the database without any of
                    // these deletions or insertions.
                    ctx.SaveChanges();

                    // After the save, the inserted objects have their tracker reset with
                    // AcceptChanges, so the caller can keep using them as unchanged; deleted
                    // objects are not reset.
                    insert.ForEach(x =>
                    {
                        ((IObjectWithChangeTracker)x).AcceptChanges();
                    });
                   
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }  
            #endregion
        }

        /// <summary>
        /// Returns the Imprimible entries known to DocumentoCommonMgr, loaded in a context disposed
        /// when the method returns.
        /// </summary>
        public List<Imprimible> GetImprimibleInterfaces()
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    //Obtengo el Doc Mgr
                    DocumentoCommonMgr mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    return mgrCommon.GetImprimibleInterfaces();
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// Looks up one Imprimible by id; the return type is the interface from
        /// MileLio.Commons.Interfaces.
        /// </summary>
        public MileLio.Commons.Interfaces.Imprimible GetImprimible(long id)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    //Obtengo el Doc Mgr
                    DocumentoCommonMgr mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    return mgrCommon.GetImprimible(id);
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }
        /// <summary>
        /// obtiene todos los tipos documento para la busqueda
        /// </summary>
        public List<TipoDocumentoSelectionData> GetTiposDocumento()
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    var mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    return mgrCommon.GetTiposDocumento();
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// Updates the package count of a remito through the manager and persists it with a single
        /// SaveChanges.
        /// </summary>
        public void ModificarCantBultosRemito(long remitoID, int cantidad)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    //Obtengo el Doc Mgr
                    var mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    mgrCommon.ModificarCantBultosRemito(remitoID, cantidad);
                    ctx.SaveChanges();
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }

        /// <summary>
        /// No SaveChanges is called, so anything the manager changes in the context is not
        /// persisted here; its effect is whatever it does to the remito object passed in.
        /// </summary>
        public void LoadCodigoBarrasAdicional(RemitoSelectionData remito, List<long> idsSkuEmpresa)
        {
            try
            {
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    //Obtengo el Doc Mgr
                    var mgrCommon = new DocumentoCommonMgr(ctx, this.CallerUser, Empresa, Sucursal);
                    mgrCommon.LoadCodigoBarrasAdicional(remito, idsSkuEmpresa);
                }
            }
            #region Catch-Finally
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            #endregion
        }
        #endregion
    }
}
