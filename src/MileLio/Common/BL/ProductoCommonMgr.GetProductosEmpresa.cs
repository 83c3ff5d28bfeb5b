/*
 * Looks up company-level product variants (SKUEmpresa) and company products through the shared
 * Context, loading the related entities callers need by eager includes or explicit loads.
 * GetSKUsEmpresaByCodigoBarras matches barcodes within the current Empresa and passes the variant
 * IDs to GetSKUsEmpresaByIDs. That method hands a single ID to GetSKUEmpresaByID and loads several
 * IDs in one query. The code-list results are then filtered in memory by management-unit
 * hierarchy, using GetDescendingIDsUnidadGestionArray, and by quality. The two
 * GetOtherCalidadFromSKU overloads return the variant with the same SKU and company but a given
 * quality, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Data;
using MileLio.Commons.Properties;
using MileLio.Entities;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;

namespace MileLio.Common.BL
{
   public partial class ProductoCommonMgr
   {
       /// <summary>
       /// Rastrea las ids de todos los descendientes (en el arbol de UnidadMedida, incluye a la UnidadGestion pasada como parámetro),
       /// y devuelve una lista de todas las ids.
       /// </summary>
       public static List<long> GetDescendingIDsUnidadGestionArray(UnidadGestion unidadGestion, List<UnidadGestion> allUG)
       {
           // A null list gives an empty result. A null unidadGestion means no filter, so every ID
           // in allUG is returned. Otherwise only units that pass EsHijaOIgual against the given
           // unit are kept, and their order follows allUG.
           if (allUG == null) return new List<long>();
           List<UnidadGestion> desc = unidadGestion == null ? allUG : allUG.Where(x => x.EsHijaOIgual(unidadGestion)).ToList();
           return desc.Select(x => x.ID).ToList();
       }
       
       /// <summary>
       /// dado un sku emrpesa y una calidad, busca el sku empresa de otra calidad si es que existe
       /// </summary>
       /// <param name="idSkuEmpresa"></param>
       /// <param name="idCalidad"></param>
       /// <returns></returns>
       public SKUEmpresa GetOtherCalidadFromSKU(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<Calidad> idCalidad)
       {
            if (idSkuEmpresa == null)
                throw new ArgumentNullException("idSkuEmpresa");
            if (idCalidad == null)
                throw new ArgumentNullException("idCalidad");
            // Only the SKU and company IDs of the starting variant are fetched, because the second
            // query needs nothing else.
            var skuemp = Context.EmptySKUEmpresaSet.Where(x => x.IDSKUEmpresa == idSkuEmpresa.ID).Select(x => new { IDSKU = x.IDSKU, IDEmpresa = x.IDEmpresa }).FirstOrDefault();
            if (skuemp == null)
                throw new ArgumentNullException("skuemp");
            // Barcodes are loaded eagerly. If idCalidad is the starting variant's own quality, the
            // starting variant itself comes back. With no match the result is null.
            return Context.SKUEmpresaSet.Include(x => x.CodigosBarras).Where(s => s.IDSKU == skuemp.IDSKU && s.IDEmpresa == skuemp.IDEmpresa && s.IDCalidad == idCalidad.ID).FirstOrDefault();
        }

        /// <summary>
        /// dado el id de un sku, un id de calidad y un id de empresa devuelve el skuEmpresa para esa empresa y calidad
        /// </summary>
        /// <param name="idSKU"></param>
        /// <param name="idEmpresa"></param>
        /// <param name="idCalidad"></param>
        /// <returns></returns>
        public SKUEmpresa GetOtherCalidadFromSKU(EntityID<SKU> idSKU, EntityID<Empresa> idEmpresa, EntityID<Calidad> idCalidad)
        {
            if (idSKU == null)
                throw new ArgumentNullException("idSKU");
            if (idEmpresa == null)
                throw new ArgumentNullException("idEmpresa");
            if (idCalidad == null)
                throw new ArgumentNullException("idCalidad");

            // This is the same query as the other overload, but it starts from the SKU and company
            // IDs directly, with no first lookup.
            return Context.SKUEmpresaSet.Include(x => x.CodigosBarras).Where(s => s.IDSKU == idSKU.ID && s.IDEmpresa == idEmpresa.ID && s.IDCalidad == idCalidad.ID).FirstOrDefault();
        }

       /// <summary>
       /// Obtiene los skuEmpresa que tienen como código de barra alguno de los códigos pasados por parámetros, sólo si pertenecen a la empresa actual.
       /// </summary>
       /// <param name="codigosBarras"></param>
       /// <param name="calidadesFiltrar">Lista de Calidades a filtrar, si es nula no se filtra por calidad</param>
       /// <param name="unidadesGestionFiltrar">Si no es null, se filtra por las Unidades de Gestión de la lista (también considera la jerarquía)</param>
       /// <returns></returns>
       public List<SKUEmpresa> GetSKUsEmpresaByCodigoBarras(List<string> codigosBarras, List<Calidad> calidadesFiltrar, List<UnidadGestion> unidadesGestionFiltrar, long? idProveedor = null, bool includeValoresProducto = true, bool incluirCostos = false, bool includeImagenPrincipalProducto = false)
       {
           if (Empresa == null)
               throw new ErrorDeProgramacionException("Llamado a GetSKUEmpresaByCodigoBarras logueado como Grupo Comercial");

           // All management units are read once so that the hierarchy filter in the loop below
           // runs in memory and does not query once per item.
           var allUG = Context.UnidadGestionSet.ToList();
           
           var allCalidades = Context.CalidadSet.ToList();

           // Both sides are upper-cased, so the match ignores case: an input "ab12" matches a
           // stored "AB12".
           codigosBarras = codigosBarras.Select(x => x.ToUpper()).ToList();

           // The query is restricted to variants of the logged-in company.
           var b = Context.CodigoBarraSet.Where(cod => codigosBarras.Contains(cod.CodigoBarras.ToUpper()) && cod.SKUEmpresa.IDEmpresa == Empresa.IDEmpresa).ToList();
           if (!b.Any())
               return new List<SKUEmpresa>();

           // One ID is taken per barcode row, so a variant with two matching barcodes appears
           // twice. On the multi-ID path the Contains query still returns that variant only once.
           var inames = b.Select(x => new EntityID<SKUEmpresa>(x.IDSKUEmpresa)).ToList();

           // When exactly one ID results, GetSKUsEmpresaByIDs goes through GetSKUEmpresaByID. That
           // path throws if the variant or its SKU, company product or product is flagged Borrado.
           // It also loads costs whatever incluirCostos is.
           var returned = this.GetSKUsEmpresaByIDs(inames, includeValoresProducto, incluirCostos, includeImagenPrincipalProducto);

           var unfiltered = new List<SKUEmpresa>();
           foreach (var item in returned)
           {
               // An empty or null unit list means no filter. A variant passes when its management
               // unit is one of the listed units or a descendant of one of them.
               if (!StringUtils.IsEmpty(unidadesGestionFiltrar) && !unidadesGestionFiltrar.SelectMany(x => GetDescendingIDsUnidadGestionArray(x, allUG)).Contains(item.ProductoEmpresa.Producto.UnidadGestion.ID))
                   continue;
               // A null or empty quality list keeps every item. Otherwise the item's Calidad ID
               // must be one of the listed IDs.
               if (item != null && !StringUtils.IsEmpty(calidadesFiltrar))
               {
                    if (!calidadesFiltrar.Select(x => x.ID).ToList().Contains(item.Calidad.ID))
                   continue;
               }
               unfiltered.Add(item);
           }

        return unfiltered;
       }

       /// <summary>
       /// Dada la PK de un SKUEmpresa, devuelve el resultado, con las dependencias nesesarias.
       /// </summary>
       /// <param name="SKUEmpersaID"></param>
       /// <returns></returns>
       public SKUEmpresa GetSKUEmpresaByID(EntityID<SKUEmpresa> SKUEmpersaID, bool includeValoresProducto = true, 
           bool includeSkusSucursal = false, bool includeImagenPrincipalProducto = false)
       {
           if (Empresa == null)
               throw new ErrorDeProgramacionException("Llamado a " + nameof(this.GetSKUEmpresaByID) + " logueado como Grupo Comercial");

           if (SKUEmpersaID == null)
               throw new ArgumentNullException("SKUEmpersaID");

           // These includes cover what the business check and the callers read. The remaining
           // references are filled below only when still unloaded.
           var returned = Context._SKUEmpresaSet
               .Include(x => x.SKU.Producto.Temporada)
               .Include(x => x.ProductoEmpresa)
               .Include(x => x.Costo)
               .Include(x => x.SKU.Producto.UnidadGestion)
               .Include(x => x.Calidad);

           if (includeImagenPrincipalProducto)
           {
               returned = returned.Include(x => x.ProductoEmpresa.Producto.ImagenPrincipal);
           }

           // Single throws when no variant has this ID, so a missing ID is an error here and not a
           // null result.
           var skuempresa = returned.Single(x => x.IDSKUEmpresa == SKUEmpersaID.ID);
           // Barcodes go through LoadPropertiesForced, not LoadPropertiesIfNull like the
           // references below.
           this.Context.LoadPropertiesForced(skuempresa, x => x.CodigosBarras);

           this.Context.LoadPropertiesIfNull(skuempresa.SKU, x => x.Producto);
           this.Context.LoadPropertiesIfNull(skuempresa.SKU, x => x.Talle);
           this.Context.LoadPropertiesIfNull(skuempresa.SKU, x => x.Valores);


           this.Context.LoadPropertiesIfNull(skuempresa.ProductoEmpresa, x => x.Impuesto);
           this.Context.LoadPropertiesIfNull(skuempresa.SKU.Producto, x => x.Temporada);
           this.Context.LoadPropertiesIfNull(skuempresa.SKU.Producto, x => x.UnidadMedida);
           this.Context.LoadPropertiesIfNull(skuempresa.ProductoEmpresa, x => x.Costo);

           // Deletion at any of the four levels rejects the variant. The message carries the
           // variant's CodigoInterno.
           if (skuempresa.Borrado || skuempresa.SKU.Borrado || skuempresa.ProductoEmpresa.Borrado || skuempresa.ProductoEmpresa.Producto.Borrado)
               throw new BusinessException(String.Format(ExceptionsMsgs.ArticuloDisabled, skuempresa.CodigoInterno), ExceptionType.ERROR);

           if (includeValoresProducto)
           {
               this.Context.LoadPropertiesIfNull(skuempresa.SKU.Producto, x => x.ValoresCategoria);
           }

           if (includeSkusSucursal)
           {
               this.Context.LoadPropertiesIfNull(skuempresa, x => x.Sucursales[0].Sucursal);
           }

           return skuempresa;
       }

       /// <summary>
       /// Dada una lista de PK de SKUEmpresa, devuelve el resultado, con las dependencias nesesarias.
       /// </summary>
       /// <param name="SKUsEmpersaIDs"></param>
       /// <returns></returns>
       public List<SKUEmpresa> GetSKUsEmpresaByIDs(List<EntityID<SKUEmpresa>> SKUsEmpersaIDs, 
           bool includeValoresCategoriaProducto, bool incluirCostos = false, bool includeImagenPrincipalProducto = false)
       {
           if (Empresa == null)
               throw new ErrorDeProgramacionException("Llamado a " + nameof(this.GetSKUsEmpresaByIDs) + " logueado como Grupo Comercial");

           // A null list gives an empty result. An empty list falls through to the query, which
           // also returns nothing.
           if (SKUsEmpersaIDs == null)
               return new List<SKUEmpresa>();

           // A single ID takes the detailed path above, which throws on a missing or deleted
           // variant. Several IDs take the batch query below, which does neither.
           if (SKUsEmpersaIDs.Count == 1)
               return new List<SKUEmpresa> { this.GetSKUEmpresaByID(SKUsEmpersaIDs.First(), includeValoresCategoriaProducto,
                   false, includeImagenPrincipalProducto) };

           var allUG = Context.UnidadGestionSet.ToList();
           
           var allCalidades = Context.CalidadSet.ToList();

           var skuempresaids = SKUsEmpersaIDs.Select(x => x.ID).ToList();

              // The batch query loads barcodes, season, size, values and tax. Costs, category
              // values and main image are added only when requested.
              var returned = Context._SKUEmpresaSet
               .Include(x => x.CodigosBarras)
                  .Include(x => x.SKU.Producto.Temporada)
                  .Include(x => x.SKU.Talle)
                  .Include(x => x.SKU.Valores)
                  .Include(x => x.ProductoEmpresa.Impuesto);
           if (incluirCostos)
           {
               returned = returned.Include(x => x.Costo).Include(x => x.ProductoEmpresa.Costo);
           }

           if (includeValoresCategoriaProducto)
           {
               returned = returned.Include(x => x.SKU.Producto.ValoresCategoria);
           }

              if (includeImagenPrincipalProducto)
              {
                  returned = returned.Include(x => x.ProductoEmpresa.Producto.ImagenPrincipal);
              }

           // Result order follows the database, not the input list. IDs with no row are silently
           // left out.
           return returned.Where(x => skuempresaids.Contains(x.IDSKUEmpresa)).ToList();
       }
       /// <summary>
       /// Returns the current company's record for a product, or null when the company has none.
       /// </summary>
       public ProductoEmpresa GetProductoEmpresa(EntityID<Producto> idProducto)
       {
           if (Empresa == null)
               throw new ErrorDeProgramacionException("No se puede llamar a " + nameof(this.GetProductoEmpresa) + "(Producto) si no se está logueado a una empresa");

           if (idProducto == null)
               throw new ArgumentNullException("idProducto");

           // SingleOrDefault returns null when no row matches and throws if the same product and
           // company have more than one row.
           var productoEmpresa = Context.ProductoEmpresaSet
               .SingleOrDefault(x => x.IDProducto == idProducto.ID
                   && x.IDEmpresa == Empresa.ID);

           return productoEmpresa;
       }

       /// <summary>
       /// Returns only the ID of the current company's record for a product, or null when there is
       /// none.
       /// </summary>
       public EntityID<ProductoEmpresa> GetProductoEmpresaID(EntityID<Producto> idProducto)
       {
           if (Empresa == null)
               throw new ErrorDeProgramacionException("No se puede llamar a GetProductoEmpresa(Producto) si no se está logueado a una empresa");

           if (idProducto == null)
               throw new ArgumentNullException(nameof(idProducto));

           // Projecting to a nullable long lets FirstOrDefault tell "no row" (null) apart from a
           // real ID, and fetches only that column.
           long? idProductoEmpresa = Context.ProductoEmpresaSet.Where(x => x.IDProducto == idProducto.ID && x.IDEmpresa == Empresa.ID).Select(x => (long?)x.IDProductoEmpresa).FirstOrDefault();

           if (!idProductoEmpresa.HasValue)
               return null;

           return new EntityID<ProductoEmpresa>(idProductoEmpresa.Value);
       }

       public List<SKUEmpresa> GetSKUsEmpresaForListaPrecio(List<long> ids)
       {
           // Variants are selected by ID alone.
           List<SKUEmpresa> sku_empresas = Context.SKUEmpresaSet.Where(x => ids.Contains(x.IDSKUEmpresa)).ToList();
           // The size, product and tax references are loaded for the whole list in one call.
           Context.LoadCollectionPropertiesIfNull<SKUEmpresa>(sku_empresas, x => x.SKU.Talle, x => x.SKU.Producto, x => x.ProductoEmpresa.Impuesto, x => x.ProductoEmpresa.Producto);
           // The result is not kept. Loading these barcode rows into the same context lets Entity
           // Framework attach them to the already tracked variants' CodigosBarras collections.
           Context.CodigoBarraSet.Where(x => ids.Contains(x.IDSKUEmpresa)).ToList();
           return sku_empresas;
       }
   }
}
