/*
 * Reads SKU costs in batches and walks management units (UnidadGestion) with their structures and
 * categories. GetCostosSKUs pages the requested SKU ids through a Contains filter whose size comes
 * from an application property. For each row it picks either the product-level or the SKU-level
 * cost, and can convert that cost to the local currency. The unit methods either load structures
 * into the shared Context (LoadEstructuras) or recurse over a unit graph that is already loaded,
 * gathering categories from inherited structures and from sub-units.
 */
using MileLio.Common;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.ParserReglas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        /// <summary>
        /// Returns a map from SKU id to (id, cost, currency symbol). Only SKUs where the SKU or its
        /// product has a nonzero cost get an entry, so a missing key means the SKU has no cost.
        /// </summary>
        internal Dictionary<long, Tuple<EntityID<SKUEmpresa>, decimal, string>> GetCostosSKUs(IEnumerable<long> idsSKUs, bool ConvertToMonedaLocal = true)
        {
            // Batch size for the Contains filter. It stays 1000 when the property is missing,
            // cannot be parsed or is not positive, because the catch below swallows parse errors.
            int maxInFilter = 1000;
            try
            {
                var configuredMax = int.Parse(PropertiesManager.GetStaticApplicationProperty(PropertiesManager.CONTAINS_QUERY_MAX));
                if (configuredMax > 0) maxInFilter = configuredMax;
            }
            catch { }

            int count = 0;
            List<long> idsSkuEmpresaToFilter = null;
            // andaR ends the loop once a batch comes back empty. testOneTime lets the first pass
            // run even then, so an empty idsSKUs produces one unfiltered query over every SKU with
            // a nonzero cost.
            bool andaR = true;
            bool testOneTime = false;

            var m_monedabase = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetMonedaLocal();

            Dictionary<long, Tuple<EntityID<SKUEmpresa>, decimal, string>> TuplasData = new Dictionary<long, Tuple<EntityID<SKUEmpresa>, decimal, string>>(idsSKUs.Count());

            var query1 = Context._EmptySKUEmpresaSet.Where(x => x.Costo.CostoValor != 0 || x.ProductoEmpresa.Costo.CostoValor != 0);

            var query2 = query1.Select(x => new
            {
                IDSKUEmpresa = x.IDSKUEmpresa,
                CostoNivelProducto = x.ProductoEmpresa.CostoNivelProducto,
                CostoSKU = x.Costo != null ? x.Costo.CostoValor : 0,
                CostoProducto = x.ProductoEmpresa.Costo != null ? x.ProductoEmpresa.Costo.CostoValor : 0,
                MonedaSKU = x.Costo != null ? x.Costo.Moneda : null,
                MonedaProducto = x.ProductoEmpresa.Costo != null ? x.ProductoEmpresa.Costo.Moneda : null
            });

            do
            {
                // Each pass starts again from the unfiltered projection, so the id filters of
                // earlier batches do not stack.
                var query3 = query2;

                // Example: 2500 ids with a batch of 1000 give batches of 1000, 1000 and 500. The
                // fourth pass gets an empty batch and breaks below before querying. idsSKUs is
                // enumerated again on every pass.
                idsSkuEmpresaToFilter = idsSKUs.Skip(count * maxInFilter).Take(maxInFilter).ToList(); count++;
                if (idsSkuEmpresaToFilter != null && idsSkuEmpresaToFilter.Any())
                {
                    query3 = query3.Where(x => idsSkuEmpresaToFilter.Contains(x.IDSKUEmpresa));
                }
                else { andaR = false; }

                if (!andaR && testOneTime) { break; } testOneTime = true;

                var data = query3.ToList();
                   
                foreach (var item in data)
                {
                        // When the product holds the cost, the product's value and currency are
                        // used even if that value is zero. A SKU kept only by its own nonzero cost
                        // then maps to 0.
                        if (item.CostoNivelProducto)
                        {
                            decimal valorcosto = 0;
                            var simbolo = ConvertToMonedaLocal ? m_monedabase.Simbolo : item.MonedaProducto?.Simbolo;

                            if ((item.CostoProducto) != 0)
                            {
                                // A zero cost skips conversion. Any other cost is converted from
                                // the product's currency to the local one by the interbank rate.
                                valorcosto = ConvertToMonedaLocal ? ConvertPrecioCotizInterbancaria(item.CostoProducto, item.MonedaProducto.GetEntityID(), m_monedabase.GetEntityID()) : item.CostoProducto;
                            }
                            // Add throws ArgumentException on a duplicate key, so an id repeated
                            // in two different batches fails. Within one batch, the Contains
                            // filter returns each row only once.
                            TuplasData.Add(item.IDSKUEmpresa, new Tuple<EntityID<SKUEmpresa>, decimal, string>(
                                new EntityID<SKUEmpresa>(item.IDSKUEmpresa)
                                , valorcosto
                                , simbolo

                                ));
                        }
                        else
                        {
                            decimal costoSKU = 0;
                            // Without conversion the symbol is null when the SKU's cost has no
                            // currency.
                            var simbolo = ConvertToMonedaLocal ? m_monedabase.Simbolo : item.MonedaSKU?.Simbolo;
                            if (item.CostoSKU != 0)
                            {
                                costoSKU = ConvertToMonedaLocal ? ConvertPrecioCotizInterbancaria(item.CostoSKU, item.MonedaSKU.GetEntityID(), m_monedabase.GetEntityID()) : item.CostoSKU;
                            }

                            TuplasData.Add(item.IDSKUEmpresa, new Tuple<EntityID<SKUEmpresa>, decimal, string>(
                                new EntityID<SKUEmpresa>(item.IDSKUEmpresa)
                                , costoSKU
                                , simbolo));
                        }
                    }

            }  while (andaR) ;

            return TuplasData;
        }

        internal List<long> GetAllIdSKUEmpresaOfProductos(List<EntityID<Producto>> idsProducto)
        {
            // This is -1 when Empresa is null, which turns off the company filter so the matching
            // products' SKUs from every company are returned.
            var idEmpresa = IDsHelper.IdOrMenos1IfNull(Empresa);
            var listIdsProductos = idsProducto.Select(x => x.ID).ToList();
            var idsSkuEmpresa = Context.EmptyProductoEmpresaSet.SelectMany(p => p.SKUsEmpresa, (p, s) => new { p, s })
                .Where(ps => (idEmpresa == -1 || ps.p.IDEmpresa == idEmpresa) && listIdsProductos.Contains(ps.p.IDProducto))
                .Select(ps => ps.s.IDSKUEmpresa);

            return idsSkuEmpresa.ToList();
        }



        public List<UnidadGestion> GetFirstLevelUnidadesGestion()
        {
            // Loads every unit from the database first, then keeps only Nivel 1 in memory.
            return Context.UnidadGestionSet.ToList().Where(x=>x.Nivel==1).ToList();
        }

        public List<UnidadGestion> LoadEstructuras(bool loadValoresCategorias = false)
        {

            if(!loadValoresCategorias)
            return Context.UnidadGestionSet.Include(x=>x.EstructurasUnidadesGestion).ToList();

            // Eager-loads each structure with its category, the parent category's values, its unit
            // and its values. The ValorCategoria load below brings all category values into the
            // same Context.
            var EstructuraUGconValores = Context.EmptyEstructuraUnidadGestionSet.Include(x => x.Categoria).Include(x => x.Categoria.CategoriaPadre.Valores).Include(x => x.UnidadGestion).Include(x => x.Valores).ToList();

            var allValCat = Context.EmptyValorCategoriaSet.ToList();

            var listDeEUGconValores = EstructuraUGconValores.ToList();


            var ugWithoutE = Context.EmptyUnidadGestionSet.Where(x => x.EstructurasUnidadesGestion.Any() == false).ToList();

            // Only units referenced by at least one loaded structure appear here, each once.
            var ugListWithEstructuras = listDeEUGconValores.Select(x => x.UnidadGestion).Distinct().ToList();

            ugListWithEstructuras.AddRange(ugWithoutE); //Se agregan en ultimo lugar, si se repite una UG, solo se puede cargar con las estructuras.

            return ugListWithEstructuras;
        }

        public List<CategoriaProducto> GetCategoriasDeUnidadGestion(EntityID<UnidadGestion> idUnidadGestion, bool estructurasLoaded)
        {
            if (idUnidadGestion == null)
                throw new ArgumentNullException("idUnidadGestion");

            // The result is discarded; the call is made so that structures are loaded into
            // Context. It runs again on every recursive call. The estructurasLoaded argument is
            // not read.
            LoadEstructuras(true);

            // An unknown id gives null, and the loop below then throws NullReferenceException.
            var unidadGestion = Context.UnidadGestionSet.Where(x => x.IDUnidadGestion == idUnidadGestion.ID).FirstOrDefault();

            List<CategoriaProducto> categorias = new List<CategoriaProducto>();

            foreach (var item in unidadGestion.EstructurasUnidadesGestionHeredadas)
            {
                categorias.Add(item.Categoria);
            }

            // Adds the categories of each sub-unit recursively. Distinct removes categories that
            // repeat across levels.
            foreach (var UGH in unidadGestion.SubUnidadesGestion)
            {
                categorias.AddRange(GetCategoriasDeUnidadGestion(UGH.GetEntityID(), true));
            }

            return categorias.Distinct().ToList();
        }

        /// <summary>
        /// Performs the same walk over entities already in memory, with no Context access. The list
        /// argument is only passed down to the recursive calls.
        /// </summary>
        public static List<CategoriaProducto> GetCategoriasDeUnidadGestion(UnidadGestion unidadGestion, List<UnidadGestion> allUnidadesGestionConEstructurasCargadas)
        {
            if (unidadGestion == null)
                throw new ArgumentNullException("UnidadGestion");

            List<CategoriaProducto> categorias = new List<CategoriaProducto>();

            foreach (var item in unidadGestion.EstructurasUnidadesGestionHeredadas)
            {
                categorias.Add(item.Categoria);
            }

            foreach (var UGH in unidadGestion.SubUnidadesGestion)
            {
                categorias.AddRange(GetCategoriasDeUnidadGestion((UGH), allUnidadesGestionConEstructurasCargadas));
            }

            return categorias.Distinct().ToList();
        }

        public List<UnidadGestion> GetAllEstructurasDeUnidadGestionConValores()
        {

            // Same as LoadEstructuras(true): units that have structures, with values loaded,
            // followed by the units without structures.
            return LoadEstructuras(true);
        }

        public static List<EstructuraUnidadGestion> GetAllEstructurasDeUnidadGestion(EntityID<UnidadGestion> idUnidadGestion, List<UnidadGestion> AllUnidadesGestionConEstructurasCargadas)
        {
            if (idUnidadGestion == null)
                throw new ArgumentNullException("idUnidadGestion");

            List<EstructuraUnidadGestion> estructuras = new List<EstructuraUnidadGestion>();
            
            // Fills the list through the shared helper, passing false as its last flag. ToList
            // then returns a new copy.
            AddEstructurasUnidadGestionForSKUToList(estructuras, AllUnidadesGestionConEstructurasCargadas, idUnidadGestion, false);

            return estructuras.ToList();
        }
    }
}
