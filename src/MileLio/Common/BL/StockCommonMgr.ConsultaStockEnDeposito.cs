using MileLio.Common.BL.Model;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL {
    public partial class StockCommonMgr : BLManager
    {
        #region GetConsultaStockSKUEmpresa

        /// <summary>
        /// Returns one ConsultaStock per selected SKU for the deposit; a null selection means every
        /// SKU with stock or reservations in the deposit, an empty selection returns an empty list.
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUEmpresaEnDeposito(
            List<SKUEmpresaSelectionData> skusEmpresaSel, long idDeposito, bool calcularReservados, bool ignoreStockZero) {
            var retorno = new List<ConsultaStock>();
            var retornoTable = new Dictionary<long, List<ConsultaStock>>();
            if (skusEmpresaSel != null) {
                // Duplicates are removed so each SKU appears only once in the result and its
                // quantities are not split across repeated entries.
                skusEmpresaSel = skusEmpresaSel.Distinct().ToList();
            }

            // Si me mandan algo en la lista y me quedo vacio porque esta repetido 
            // no tiene sentido devolver los resultados de todos los skus
            if (skusEmpresaSel != null && !skusEmpresaSel.Any()) {
                return new List<ConsultaStock>();
            }

            // The deposit is loaded with its Sucursal because every result entry carries both.
            var deposito = Context.EmptyDepositoSet.Include(x => x.Sucursal).SingleOrDefault(x => x.IDDeposito == idDeposito);
            if (deposito == null) throw new ArgumentNullException("deposito");//Ningun depo es error ?

            List<long> idsSKUs = null;
            if (skusEmpresaSel != null) {
                idsSKUs = skusEmpresaSel.Select(x => x.ID).ToList();
            }

            // Inicializar colecciones
            if (idsSKUs != null) {
                foreach (var skuEmpSel in skusEmpresaSel) {
                    retorno.Add(new ConsultaStock { SKUEmpresaData = skuEmpSel, Sucursal = deposito.Sucursal, Deposito = deposito, Ubicacion = null, CantDeposito = 0 });
                }
                foreach (var cs in retorno) {
                    if (retornoTable.ContainsKey(cs.SKUEmpresaData.ID)) {
                        retornoTable[cs.SKUEmpresaData.ID].Add(cs);
                    }
                    else {
                        retornoTable.Add(cs.SKUEmpresaData.ID, new List<ConsultaStock>() { cs });
                    }
                }
            }

            #region Consultar Stock Actual

            // Above the ContainsQueryMax threshold the SKU filter moves from the SQL Contains
            // clause to an in-memory join, which keeps large selections out of the generated IN
            // list.
            bool skuPorUbic = (idsSKUs != null) && (idsSKUs.Count <= int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax")));

            var baseQuery = Context.EmptySKUEmpresaUbicacionSet.Where(
                    SkuUbic => SkuUbic.Ubicacion.IDDeposito == idDeposito)
                    .GroupBy(SkuUbic => new { SkuUbic.IDSKUEmpresa, SkuUbic.Ubicacion.Deposito })
                    .Select(dep => new {
                    dep.Key.IDSKUEmpresa, dep.Key.Deposito.IDSucursal, dep.Key.Deposito, CantDeposito = dep.Sum(x => x.Cantidad) });

            // This filter runs on the summed quantity, so a SKU whose locations cancel out to zero
            // is dropped even if individual locations hold stock.
            if (ignoreStockZero) {
                baseQuery = baseQuery.Where(x => x.CantDeposito != 0);
            }

            // Both filter paths give the same rows; only one runs, chosen by skuPorUbic.
            if (idsSKUs != null && idsSKUs.Any() && skuPorUbic) {
                baseQuery = baseQuery.Where(SkuUbic => idsSKUs.Contains(SkuUbic.IDSKUEmpresa));
            }

            var stockSKUs = baseQuery.ToList();

            //Aprovecho que tengo la cantidad total de cada sku en el depo y relleno la lista que debuelvo. La cantidad solo contiene el stock encontrado en ubicaciones.

            if ((idsSKUs != null) && idsSKUs.Any() && !skuPorUbic) {
                stockSKUs = (from x in stockSKUs
                             join y in idsSKUs on x.IDSKUEmpresa equals y
                             select x).ToList();
            }

            stockSKUs.ForEach(x => {
                // The last argument is true in every call here; with a null selection no entries
                // were created beforehand, so the lookup is expected to add one for each SKU it
                // sees.
                var cs = FindConsultaStockDeposito(retornoTable, x.IDSKUEmpresa, x.Deposito, true);
                cs.CantDeposito += x.CantDeposito;
            });

            #endregion Consultar Stock Actual

            #region Consultar Stock Reservado

            // Reservations only add to CantReservada; CantDeposito keeps the stock found in
            // locations.
            if (calcularReservados) {
                //Por cada sku debo verificar que no este reservado por remito en estado menor a 2 o por fac suspendida
                //Primero genero una lista con cantidades enviadas por sucursal y por sku por remitos

                var baseQueryRto = Context.EmptyRemitoLineaSet.Where(rl => rl.Remito.IDDepositoOrigen == idDeposito && rl.Remito.tEstado < 2).GroupBy(rl => new { rl.Remito.IDDepositoOrigen, rl.IDSKUEmpresa })
                    .Select(SkuSucursal => new { SkuSucursal.Key.IDDepositoOrigen, SkuSucursal.Key.IDSKUEmpresa, CantEnviar = SkuSucursal.Sum(lin => lin.CantidadEnviar) });

                if (idsSKUs != null && idsSKUs.Any() && skuPorUbic) {
                    baseQueryRto = baseQueryRto.Where(rl => idsSKUs.Contains(rl.IDSKUEmpresa));
                }

                var stockSKUsReservados = baseQueryRto.ToList();

                //Aprovecho que tengo la cantidad total de cada sku en el depo y rellenoo la lista que devuelvo. la cantidad solo contiene las reservas por remitos.
                //la suma de aca y de las facturas (la lista de back orders) nunca se guarda, siempre se calcula.

                //Además calculo las cantidades reservadas en facturas suspendidas

                if ((idsSKUs != null) && idsSKUs.Any() && !skuPorUbic) {
                    stockSKUsReservados = (from x in stockSKUsReservados join y in idsSKUs on x.IDSKUEmpresa equals y select x).ToList();
                }

                // Suspended invoices are matched through the sales deposit of their branch, not
                // through a deposit on the invoice itself.
                var backOrderstockSKUs = Context.EmptyFacturaLineaSet.Where(fl => fl.Factura.Suspendida && fl.Factura.Sucursal.IDDepositoVentas == idDeposito)
                    .GroupBy(fl => new { fl.Factura.Sucursal.IDDepositoVentas, fl.IDSKUEmpresa })
                    .Select(SkuSucursal => new { SkuSucursal.Key.IDSKUEmpresa, SkuSucursal.Key.IDDepositoVentas, Cantidad = SkuSucursal.Sum(lin => lin.Cantidad) });

                if ((idsSKUs != null) && idsSKUs.Any() && skuPorUbic) {
                    backOrderstockSKUs = backOrderstockSKUs.Where(fl => idsSKUs.Contains(fl.IDSKUEmpresa));
                }

                var backOrderStockList = backOrderstockSKUs.ToList();

                if ((idsSKUs != null) && idsSKUs.Any() && !skuPorUbic) {
                    backOrderStockList = (from x in backOrderStockList join y in idsSKUs on x.IDSKUEmpresa equals y select x).ToList();
                }

                // Agrego los reservados en remitos
                foreach (var skuReservado in stockSKUsReservados) {
                    // Reservations for SKUs with no stock row still create or reach an entry, so a
                    // SKU can appear with zero stock and a positive reservation.
                    var cs = FindConsultaStockDeposito(retornoTable, skuReservado.IDSKUEmpresa, deposito, true);
                    cs.CantReservada += skuReservado.CantEnviar;
                }

                // Agrego los reservados en Facturas
                foreach (var skuReservado in backOrderStockList) {
                    var cs = FindConsultaStockDeposito(retornoTable, skuReservado.IDSKUEmpresa, deposito, true);
                    cs.CantReservada += skuReservado.Cantidad;
                }
            }

            #endregion Consultar Stock Reservado

            // When a selection was given, retorno already holds the same objects that retornoTable
            // points to, so the quantities are in place; only with a null selection are the
            // entries created by FindConsultaStockDeposito copied from the table here.
            if (StringUtils.IsEmpty(retorno)) {
                retornoTable.ToList().ForEach(x => retorno.AddRange(x.Value));
            }

            // Every entry is normalised before returning, including entries that received no rows
            // at all.
            foreach (var r in retorno) {
                r.SetZeroIfMinValue();
            }

            return retorno;
        }
        #endregion GetConsultaStockSKUEmpresa
    }
}
