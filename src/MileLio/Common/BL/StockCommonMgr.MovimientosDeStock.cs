/*
 * Lists stock movements for a branch, warehouse and date range, and fills in each movement's
 * company SKU data. When a product filter is given, the matching SKUs are looked up first and
 * their IDs narrow the movement query. If that filter matches nothing, an empty list is returned
 * and movements are never queried. Without a filter, movements are read first, and the SKUs are
 * then loaded for the distinct SKU IDs they reference. Both paths end in one dictionary keyed by
 * SKU ID, which is used to attach the SKU and its internal code to each movement.
 */
using Azure.Storage.Blobs.Models;
using Facebook;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RuleFunctions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Timers;
using EntityID_Sucursal = MileLio.Commons.Utils.EntityID<MileLio.Entities.Sucursal>;
using Deposito = MileLio.Entities.Deposito;
using Sucursal = MileLio.Entities.Sucursal;
using Usuario = MileLio.Entities.Usuario;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        public List<MovimientoStockSelectionData> GetAllMovimientosDeStock(ProductoFilterParam productoFilter, bool incluirCategorias, MileLio.Commons.Utils.EntityID<Sucursal> idSucursal,
            MileLio.Commons.Utils.EntityID<Deposito> idDeposito, DateTime fechaDesde, DateTime fechaHasta, List<UnidadGestion> allUnidadesGestionFiltradas, bool usarHoras = false, Commons.Utils.EntityID<TipoMovimientoStock> idTipoMovimientoStock = null)
        {
            // A null value means no product filter was applied, while a non-null empty dictionary
            // means the filter matched no SKU.
            Dictionary<long, SKUEmpresaSelectionData> productoFiltersDict = null;

            if (productoFilter != null && !productoFilter.IsEmpty())
            {
                productoFiltersDict =
                    new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                        .GetSKUsEmpresaByFilter(
                            null,
                            allUnidadesGestionFiltradas, 
                            incluirCategorias,
                            false,
                            productoFilter,
                            null,
                            false,
                            null, 
                            false
                        ).ToDictionary(x => x.ID);
            }

            // A filter that matched no SKU can yield no movements, so the movement query is
            // skipped.
            if (productoFiltersDict != null && !productoFiltersDict.Any())
            {
                return new List<MovimientoStockSelectionData>();
            }

            // The callee gets a null ID list when there is no filter, and haveAnyFilter tells it
            // separately whether a product filter was given.
            var ret = GetAllMovimientosDeStockSinSKUData(productoFiltersDict != null ? productoFiltersDict.Keys.ToList() : null,
                idSucursal, idDeposito, fechaDesde, fechaHasta, usarHoras: usarHoras, haveAnyFilter:  productoFilter != null && !productoFilter.IsEmpty(), idTipoMovimientoStock: idTipoMovimientoStock);

            //Busca los productos si no se ha hecho ya (que es lo mas normal)
            if (productoFiltersDict == null)
            {
                // This lookup passes null for the management units and filters only by the SKU IDs
                // seen in the movements; for example, movements on SKUs 5, 5 and 9 query IDs 5 and
                // 9.
                productoFiltersDict =
                    new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                        .GetSKUsEmpresaByFilter(
                            null,
                            null,
                            incluirCategorias,
                            false,
                            new ProductoFilterParam(ret.Select(x => x.IDSKUEmpresa).Distinct().ToList()),
                            null,
                            false,
                            null,
                            false
                        ).ToDictionary(x => x.ID);
            }

            if (productoFiltersDict.Any())
            {
                foreach (var item in ret)
                {
                    SKUEmpresaSelectionData sku;
                    // A movement whose SKU ID is not in the dictionary keeps its current
                    // SKUEmpresa and CodigoInternoSKU.
                    if (productoFiltersDict.TryGetValue(item.IDSKUEmpresa, out sku))
                    {
                        item.SKUEmpresa = sku;
                        item.CodigoInternoSKU = sku.CodigoInterno;
                    }
                }
            }

            return ret;
        }

    }
}
