/*
 * Wraps the two SKU filter queries so each result also carries its price on a given price list.
 * Both variants pass their filtered SKUs to ConPrecio, which loads the price-list structure once
 * and fills Precio on every SKU.
 */
using System.Collections.Generic;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr
    {
        private List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilterSinCategoriasConPrecio(List<Calidad> calidadesFiltrar,
            List<UnidadGestion> allUnidadesGestionFiltradas, EntityID<ListaPrecio> listaPrecio, ProductoFilterParam filter)
        {
            return ConPrecio(GetSKUsEmpresaByFilterSinCategorias(calidadesFiltrar, allUnidadesGestionFiltradas, filter), listaPrecio);
        }

        private List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilterConCategoriasConPrecio(List<Calidad> calidadesFiltrar,
            List<UnidadGestion> allUnidadesGestionFiltradas, EntityID<ListaPrecio> listaPrecio, ProductoFilterParam filter)
        {
            return ConPrecio(GetSKUsEmpresaByFilterConCategoriasProductoYSKU(calidadesFiltrar, allUnidadesGestionFiltradas, filter), listaPrecio);
        }

        /// <summary>
        /// Sets each SKU's price without tax in the list (following its base lists); null when the
        /// list chain has no price for it.
        /// </summary>
        private List<SKUEmpresaSelectionData> ConPrecio(List<SKUEmpresaSelectionData> skus, EntityID<ListaPrecio> listaPrecio)
        {
            // Called once, before the loop, and shared by every price lookup, so the lists are not
            // loaded per SKU. They are still loaded when skus is empty.
            var listas = GetAllListaPrecioSelectionDataWithFullStructureLoaded();
            foreach (var sku in skus)
                sku.Precio = GetPrecioRealSKUEmpresa(sku.ID, listaPrecio, listas);
            // The same list instance comes back with its items changed in place, so a caller
            // holding the argument sees the prices too.
            return skus;
        }
    }
}
