/*
 * Builds per-article sales report rows for chosen branches and a date range from two database
 * views, one current and one historical. Both methods check the range, return an empty list when
 * no branch is given, and query the view with an inline branch filter. SKUs are filtered in SQL
 * through a table parameter when the selection fits within the configured ContainsQueryMax;
 * otherwise rows are filtered afterwards with an in-memory join. The history method also fills in
 * cost, tax, price and last-sale data, plus currency name and symbol from the currency set.
 */
using MileLio;
using MileLio.Common.BL;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using MileLio.Server.BL;
using MileLio.Server.BL.Model;
using MileLio.Server.BL.Model.ReportsDTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {

        /// <summary>
        /// When retornarRegistrosUnicosPorSKU_Sucursal is true, units are summed into one row per
        /// SKU and branch, and currency and amount are left unset; otherwise there is one entry per
        /// view row.
        /// </summary>
        internal List<RptVentasPorArticulo> GetVentasPorArticulo(List<SKUEmpresaSelectionData> skusEmpresaSel, List<long> idsSucursales, DateTime? fechaDesde, DateTime? fechaHasta,
            bool retornarRegistrosUnicosPorSKU_Sucursal)
        {
            // The range is only checked when both dates are given, so an open-ended range with one
            // null date is accepted.
            if (fechaHasta != null && fechaDesde != null && fechaHasta < fechaDesde)
                throw new BusinessException(MileLio.Commons.Properties.ExceptionsMsgs.RangoFechas_Invalido, ExceptionType.VALIDATION);

            // Returning here means the branch clause built below is always added to the query.
            if (idsSucursales == null || !idsSucursales.Any())
                return new List<RptVentasPorArticulo>();

            Context.EmptySucursalSet.Where(x => idsSucursales.Contains(x.IDSucursal)).ToList();

            List<long> allSkusEmpresa = skusEmpresaSel == null ? null : skusEmpresaSel.Select(x => x.ID).ToList();
            // The SKU filter goes into SQL only when the count is at most the limit, e.g. 50 SKUs
            // against a limit of 1000. 5000 SKUs are filtered later in memory. A null selection
            // means no SKU filter at all. An empty list passes this test, so the empty table
            // parameter yields no rows.
            bool usarFiltroIdsSkus = allSkusEmpresa != null && allSkusEmpresa.Count <= int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax"));
            // "WHERE 1=1" lets each optional clause start with AND. Branch ids are long values
            // joined into the SQL text rather than passed as parameters.
            string strQry = @"select * from VW_Ventas_Articulos(@desde,@hasta) WHERE 1=1 " +
                (usarFiltroIdsSkus ? "AND ID_SKU_EMPRESA in (SELECT ID FROM @param_SKU)" : "") +
                (idsSucursales.Any() ? "AND ID_SUCURSAL_FACTURA in (" + idsSucursales.Flatten(",") + ")" : "");
            // The third parameter is null when SKUs are not filtered in SQL, matching the query
            // that then has no @param_SKU reference.
            var dt = Context.ExecuteQuery(strQry, new StoredProcedureParameter("desde", fechaDesde, DbType.DateTime, true, ParameterDirection.Input),
                new StoredProcedureParameter("hasta", fechaHasta, DbType.DateTime, true, ParameterDirection.Input),
                usarFiltroIdsSkus ? StoredProcedureParameter.CreateIDsTableParameter("param_SKU", allSkusEmpresa) : null);

            List<RptVentasPorArticulo> result = new List<RptVentasPorArticulo>();

            if (retornarRegistrosUnicosPorSKU_Sucursal)
            {
                // Grouping on SKU and branch adds together CANTIDAD across all currencies and rows
                // for that pair.
                result = (from row in dt.AsEnumerable()
                          group row by new { IDSkuEmpresa = (long)row["ID_SKU_EMPRESA"], IDSucursal = (long)row["ID_SUCURSAL_FACTURA"] } into g
                          select new RptVentasPorArticulo()
                          {
                              IDSkuEmpresa = g.Key.IDSkuEmpresa,
                              IDSucursal = g.Key.IDSucursal,
                              Unidades = g.Sum(r => (double)r["CANTIDAD"]),
                          }).ToList();
            }
            else
            {
                // Importe_Articulos is read as double and converted to decimal.
                foreach (DataRow row in dt.Rows)
                {
                    result.Add(new RptVentasPorArticulo()
                    {
                        IDSkuEmpresa = (long)row["ID_SKU_EMPRESA"],
                        IDSucursal = (long)row["ID_SUCURSAL_FACTURA"],
                        MonedaID = (long)row["ID_MONEDA"],
                        Unidades = (double)row["CANTIDAD"],
                        Importe = (decimal)(double)row["Importe_Articulos"],
                    });
                }
            }

            // This is the in-memory fallback for large selections: only rows whose SKU is in the
            // selection are kept. A SKU listed twice in the selection would duplicate its rows.
            if (allSkusEmpresa != null && allSkusEmpresa.Any() && !usarFiltroIdsSkus)
                result = (from subTotalPorSkuSucursal in result
                          join idSkuEmpresa in allSkusEmpresa on subTotalPorSkuSucursal.IDSkuEmpresa equals idSkuEmpresa
                          select subTotalPorSkuSucursal).ToList();

            return result;
        }
        internal List<RptVentasPorArticulo> GetVentasPorArticuloHistorialEnUnidades(List<SKUEmpresaSelectionData> skusEmpresaSel, List<long> idsSucursales, DateTime? fechaDesde,
            DateTime? fechaHasta)
        {
            if (fechaHasta != null && fechaDesde != null && fechaHasta < fechaDesde)
                throw new BusinessException(MileLio.Commons.Properties.ExceptionsMsgs.RangoFechas_Invalido, ExceptionType.VALIDATION);

            if (idsSucursales == null || !idsSucursales.Any())
                return new List<RptVentasPorArticulo>();

            Context.EmptySucursalSet.Where(x => idsSucursales.Contains(x.IDSucursal)).ToList();

            List<long> allSkusEmpresa = skusEmpresaSel == null ? null : skusEmpresaSel.Select(x => x.ID).ToList();
            bool usarFiltroIdsSkus = allSkusEmpresa != null && allSkusEmpresa.Count <= int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax"));
            string strQry = @"select * from VW_Ventas_Articulos_Historico(@desde,@hasta) WHERE 1=1 " +
                (usarFiltroIdsSkus ? "AND ID_SKU_EMPRESA in (SELECT ID FROM @param_SKU)" : "") +
                (idsSucursales.Any() ? "AND ID_SUCURSAL_FACTURA in (" + idsSucursales.Flatten(",") + ")" : "");
            DataTable dt = Context.ExecuteQuery(strQry, new StoredProcedureParameter("desde", fechaDesde, DbType.DateTime, true, ParameterDirection.Input),
                new StoredProcedureParameter("hasta", fechaHasta, DbType.DateTime, true, ParameterDirection.Input),
                usarFiltroIdsSkus ? StoredProcedureParameter.CreateIDsTableParameter("param_SKU", allSkusEmpresa) : null);

            // Currencies are loaded into a dictionary keyed by IDMoneda so each row's name and
            // symbol can be looked up below.
            Dictionary<long, Moneda> allMonedas = Context._EmptyMonedaSet.ToDictionary(x => x.IDMoneda);
            // The list is sized to the row count up front, since there is one entry per row.
            List<RptVentasPorArticulo> result = new List<RptVentasPorArticulo>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                result.Add(new RptVentasPorArticulo()
                {
                    IDSkuEmpresa = (long)row["ID_SKU_EMPRESA"],
                    IDSucursal = (long)row["ID_SUCURSAL_FACTURA"],
                    MonedaID = (long)row["ID_MONEDA"],
                    Unidades = (double)row["CANTIDAD"],
                    CostoVenta = (decimal)row["COSTO_SKU"],
                    Impuesto = (decimal)row["IMPUESTO"],
                    PrecioUnitario = (decimal)row["PRECIO_UNITARIO"],
                    EsSaldoVenta = (bool)row["ES_SALDO"],
                    UltimaVenta = (DateTime)row["ULTIMA_VENTA"],
                });
            }

            // This works the same way as in GetVentasPorArticulo and must run before the currency
            // fill-in, so only rows that are kept get filled.
            if (allSkusEmpresa != null && allSkusEmpresa.Any() && !usarFiltroIdsSkus)
                result = (from subTotalPorSkuSucursal in result
                          join idSkuEmpresa in allSkusEmpresa on subTotalPorSkuSucursal.IDSkuEmpresa equals idSkuEmpresa
                          select subTotalPorSkuSucursal).ToList();

            // The dictionary indexer throws if a row's MonedaID has no matching currency.
            result.ForEach(fl =>
            {
                fl.MonedaNombre = allMonedas[fl.MonedaID].Nombre;
                fl.MonedaSimbolo = allMonedas[fl.MonedaID].Simbolo;
            });

            return result;
        }

    }
}
