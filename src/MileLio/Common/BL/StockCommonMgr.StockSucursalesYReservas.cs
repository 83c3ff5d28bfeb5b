/*
 * Builds per-SKU, per-sucursal stock views for the logged-in employee's company and reserves
 * origin stock for a chosen SKU. ConsultarStockSKUSucursales first adds reservation, shipment and
 * in-transit quantities into a dictionary keyed by SKU id, then builds fresh rows from deposit
 * stock. It merges those amounts into the fresh rows, fills empty deposit quantities, and finally
 * adds quantities pending reception. ConsultaStockDevolucionMercaderia flattens that dictionary
 * for one deposit. ReservarStockOrigenProductosPorSucursal uses the current Sucursal and Employee
 * to load available stock and add the reservations that fit the requested reservation type.
 */
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        /// <summary>
        /// Returns every ConsultaStock row for the given SKUs as one flat list, taken from
        /// ConsultarStockSKUSucursales for a single deposit.
        /// </summary>
        public List<ConsultaStock> ConsultaStockDevolucionMercaderia(MileLio.Commons.Utils.EntityID<Deposito> idDeposito,
            DateTime fecha, List<long> idsSKUsEmpresa)
        {
            // Passing true leaves out the in-transit and exportable reservations, and the deposit
            // id is the only deposit filter for the stock query.
            var consultaSKUs = ConsultarStockSKUSucursales(true, new List<long>() { idDeposito.ID }, idsSKUsEmpresa);

            List<ConsultaStock> retorno = new List<ConsultaStock>();
            foreach (var x in consultaSKUs)
                retorno.AddRange(x.Value);

            return retorno;
        }

        /// <summary>
        /// Returns a dictionary keyed by SKU id, each holding one ConsultaStock per sucursal.
        /// Quantities from the reservation queries are gathered before the deposit rows exist and
        /// are merged into them later, so the order of the steps below matters.
        /// </summary>
        public Dictionary<long, List<ConsultaStock>> ConsultarStockSKUSucursales(bool soloCalcularStockXRemitosPendientes,
         List<long> idsDepositos, List<long> idsSKUsEmpresa, bool soloCalcularStockEnviarConRemitosPreviosAEntrega = false)
        {
            var retornoTable = new Dictionary<long, List<ConsultaStock>>();

            // An empty SKU list returns an empty dictionary without running any query.
            if (idsSKUsEmpresa.Count == 0)
                return retornoTable;

            // Remito states used for remitos waiting to ship and for shipments in transit; the
            // pending-reception step further down uses only ENVIADO.
            int[] estadosDetRemStockOrigen = new int[] {
                (int)EstadoRemito.CONFIRMADO,
                (int)EstadoRemito.SURTIDO,
                (int)EstadoRemito.ENVIADO
            };

            // Pedido states whose detail lines still hold stock.
            int[] estadosDetPedidoStockOrigen = new int[] { 
                (int)EstadoPedido.PENDIENTE, 
                (int)EstadoPedido.PENDIENTE_SERVIDO,
                (int)EstadoPedido.PENDIENTE_BACKORDER
            };

            #region Consultar Stock en Depósitos

            // Deposit stock rows for the requested SKUs and deposits; each SKU's rows are read
            // again inside the loop below.
            var stock = SQLDao.Instance.BuscarStockCantidadActualyComprometido(idsSKUsEmpresa, idsDepositos);

            var detsReservados = SQLDao.Instance.ConsultaStockSKUReservado(Employee.ID, estadosDetPedidoStockOrigen);
            // Only details with tEstado 0 count, and details linked to a pedido count only when
            // soloCalcularStockEnviarConRemitosPreviosAEntrega is set.
            foreach (var x in detsReservados.Where(x => x.tEstado == 0 && (soloCalcularStockEnviarConRemitosPreviosAEntrega || !x.TienePedido)))
            {
                // Passing true lets FindConsultaStockSucursal add a missing SKU/sucursal entry.
                // Example: two details of 2 and 4 for the same pair give CantARemitir 6, and the
                // remitos below add on top of that.
                FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantARemitir += x.CantEnviar;
            }

            var remitosReservados = SQLDao.Instance.StockOrigenReservado(Employee.ID);
            foreach (var x in remitosReservados)
            {
                FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantReservada += x.Cantidad;
            }

            var remitos = SQLDao.Instance.ConsultaStockSKUReservado(Employee.ID, estadosDetRemStockOrigen);
            foreach (var x in remitos)
            {
                FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantARemitir += x.CantEnviar;
            }

            // Remitos in transit and committed exportable stock count as reserved only when the
            // caller asks for more than pending remitos.
            if (!soloCalcularStockXRemitosPendientes)
            {
                var enTransito = SQLDao.Instance.StockRemitosEnTransito(Employee.ID);
                foreach (var x in enTransito)
                    FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantReservada += x.CantEnviar;

                var porExp = SQLDao.Instance.StockExportableComprometido(Employee.ID);
                foreach (var x in porExp)
                    FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantReservada += x.Cantidad;
            }

            // Shipments in transit are always added, whatever the flags are.
            var enviosEnTransito = SQLDao.Instance.ConsultaStockEnviosEnTransito(Employee.ID, estadosDetRemStockOrigen);
            foreach (var x in enviosEnTransito)
                FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa, x.IDSucursal, true).CantEnTransitoEnviada += x.CantEnviar;


            // The reservation queries are not filtered by SKU, so the table may already hold keys
            // outside idsSKUsEmpresa; joining both lists gives those SKUs full rows as well.
            var idsCheckSKUs = retornoTable.Keys.ToList();
            idsCheckSKUs.AddRange(idsSKUsEmpresa);
            // Only SKUs whose EmpresaID equals the logged-in Employee.ID are kept, so accumulated
            // keys from any other company get no rebuilt rows.
            var skusEmpresaFilter = from s in DAOFactory.SKUEmpresaDAO.Table where idsCheckSKUs.Distinct().Contains(s.ID) && s.EmpresaID == this.Employee.ID select s;
            foreach (var officeSKU in skusEmpresaFilter)
            {
                string codigo = officeSKU.Codigo;
                string ean = officeSKU.SKUPadre.EAN;
                string descripcion = officeSKU.Descripcion;
                string stockSinAsignar = null;
                double piezasPorCaja = 0;
                // When a stock row exists, its code, EAN, description, unassigned stock and pieces
                // per box replace the entity values; otherwise stockSinAsignar stays null and
                // piezasPorCaja stays 0.
                var firstStockSKU = stock.FirstOrDefault(f=>f.IDSKUEmpresa == officeSKU.ID);
                if (firstStockSKU != null)
                {
                    codigo = firstStockSKU.CodigoSku;
                    ean = firstStockSKU.EAN;
                    descripcion = firstStockSKU.DescripcionSku;
                    stockSinAsignar = firstStockSKU.StockSinAsignar;
                    piezasPorCaja = firstStockSKU.PiezasXCaja;

                }

                var sSelData = new SKUEmpresaSelectionData()
                {
                    ID = officeSKU.ID,
                    Codigo = codigo,
                    EAN = ean,
                    Descripcion = descripcion,
                    StockSinAsignar = stockSinAsignar,
                    PiezasPorCaja = piezasPorCaja
                };

                var sucursalesData = new List<ConsultaStock>();
                // Every sucursal in sucursales starts with a row on its first deposit with
                // CantDeposito 0, so it shows up even with no stock.
                sucursales.ForEach(suc =>
                {
                    sucursalesData.Add(new ConsultaStock()
                    {
                        SKUEmpresaData = sSelData,
                        Sucursal = suc,
                        Deposito = suc.Depositos.First(),
                        CantDeposito = 0d
                    });
                });

                var skuSucursalesDic = new Dictionary<long, List<ConsultaStock>>();
                skuSucursalesDic.Add(officeSKU.ID, sucursalesData);

                // Sums the parsed available balance of each stock row into the matching sucursal
                // row; two rows giving 5 and 3 for one sucursal end at 8.
                foreach (var skuStock in stock.Where(x => x.IDSKUEmpresa == sSelData.ID))
                {
                    foreach (var idSucursal in skuStock.IDsSucursales)
                    {
                        var localStock = skuSucursalesDic[sSelData.ID].Find(f => f.Sucursal.ID == idSucursal);
                        if (localStock == null)
                        {
                            // A sucursal named in the stock row but missing from the base list
                            // gets a new row appended.
                            localStock = new ConsultaStock();
                            skuSucursalesDic[sSelData.ID].Add(localStock);
                            localStock.Sucursal = sucursales.Find(f => f.ID == idSucursal);
                        }
                        localStock.Deposito = localStock.Sucursal.Depositos.First();
                        
                        localStock.CantDeposito +=
                            Parse(skuStock.SaldoDisponible(idSucursal));
                    }
                }

                foreach (var consultaStockSucursal in skuSucursalesDic[sSelData.ID])
                {
                    var cantDepos = consultaStockSucursal.CantDeposito.HasValue ? consultaStockSucursal.CantDeposito.Value : 0d;
                    // Each row's deposit quantity is converted into boxes and units from
                    // PiezasPorCaja. The session's Sucursal.ID and Employee.ID are passed for
                    // every row, not the row's own sucursal.
                    consultaStockSucursal.CantDepositoUnidadBulto = StockSKUSucursales.CalcularMultiploBulto(Sucursal.ID, Employee.ID, sSelData.PiezasPorCaja, cantDepos, 0) +
                    StockSKUSucursales.CalcularResiduoBulto(Sucursal.ID, Employee.ID, sSelData.PiezasPorCaja, cantDepos, 0);
                    consultaStockSucursal.CantDepositoUnidadUnidad = StockSKUSucursales.CalcularBultoUnidad(Sucursal.ID, Employee.ID, sSelData.PiezasPorCaja, cantDepos, 0);
                }

                List<ConsultaStock> previos;
                // Merges the amounts gathered earlier. Example: an earlier entry for sucursal 5
                // with CantARemitir 3 copies 3 onto the fresh row for sucursal 5. An earlier entry
                // whose sucursal has no fresh row is appended whole.
                if (retornoTable.TryGetValue(officeSKU.ID, out previos))
                {
                    foreach (var previo in previos)
                    {
                        var actual = skuSucursalesDic[officeSKU.ID].Find(f => f.Sucursal.ID == previo.IDSucursal);
                        if (actual == null)
                            skuSucursalesDic[officeSKU.ID].Add(previo);
                        else
                        {
                            actual.CantARemitir = previo.CantARemitir;
                            actual.CantReservada = previo.CantReservada;
                            actual.CantEnTransitoEnviada = previo.CantEnTransitoEnviada;
                        }
                    }
                }
                // The merged list replaces whatever this SKU held before in the result.
                retornoTable[officeSKU.ID] = skuSucursalesDic[officeSKU.ID];


                // When alternative sub-sucursales exist, each matching row takes that sucursal's
                // StockEmpresa as CantOriginalAlternativa; otherwise only the current sucursal's
                // row takes the SKU's own StockEmpresa.
                var skuEmpresaSucursales = GetSubSucursalAlternativas(Employee.ID, Sucursal.ID, officeSKU.ID);
                if (skuEmpresaSucursales.Count > 0)
                {
                    foreach (var skuEmpresaSucursal in skuEmpresaSucursales)
                    {
                        retornoTable[officeSKU.ID].Find(f => skuEmpresaSucursal.IDSucursal == f.Sucursal.ID).CantOriginalAlternativa =
                            skuEmpresaSucursal.StockEmpresa;
                    }
                }
                else
                {
                    retornoTable[officeSKU.ID].Find(f => f.Sucursal.ID == Sucursal.ID).CantOriginalAlternativa = officeSKU.StockEmpresa;
                }

                //Tengo en cada nivel Sucursal/SKU 3 casos
                //a) Que exista un deposito con idEmpleado solo resto dicha cantidad a cantDeposito
                //b) Que exista un deposito con idEmpleado propio del empleado logueado lo normal
                //c)Q que exista un deposito singular de una sucursal como es la BsAs resto dicha cantidad a sus depositos si es que tienen la opcion de uso
                //d)No esta el SKU en ningún deposito pongo en cada caso la sucursal que no tiene la opcion de uso la cantidad en 0
                //e)No esta el SKU en ningún deposito pongo en cada caso la sucursal que no tiene la idEmplado propio en 0
                //No esta el SKU en ningun lado se debe poner en 0 tanto que la sucursal puede o no usar dichos depositos y su deposito valga o no por zona

                //Primero traemos los depósitos sin stock
                var depositosActivosUsoEmpl = retornoTable[officeSKU.ID].FindAll(
                    f => f.Deposito.Uso == DepositoUsoType.Publico &&
                    f.Deposito.IDEmpleado.HasValue && !f.CantDeposito.HasValue);

                // Rows built from sucursales already start at 0, so these fills only touch rows
                // whose CantDeposito is still unset, such as merged earlier entries.
                depositosActivosUsoEmpl.ForEach(f => f.CantDeposito = 0d);

                var depositosActivosUsoNoEmplNoSuc = retornoTable[officeSKU.ID].FindAll(f => f.Deposito.Uso == DepositoUsoType.Publico
                && !f.Sucursal.PorZonaEntrega && !f.Deposito.IDEmpleado.HasValue && !f.CantDeposito.HasValue);


                depositosActivosUsoNoEmplNoSuc.ForEach(f => f.CantDeposito = 0d);

                var depositosActivosUsoNoEmplPorSuc = retornoTable[officeSKU.ID].FindAll(f => f.Deposito.Uso == DepositoUsoType.Publico
                && f.Sucursal.PorZonaEntrega && !f.Deposito.IDEmpleado.HasValue && !f.CantDeposito.HasValue);

                depositosActivosUsoNoEmplPorSuc.ForEach(f => f.CantDeposito = 0d);//En caso de los depositos por zona si no tomamos el stock se asume que no hay en ellos

                // Checked before the pass below: whether any public deposit of the logged-in
                // employee already has a quantity.
                bool existsIDEmpl = retornoTable[officeSKU.ID].Exists(e => e.Deposito.Uso == DepositoUsoType.Publico
                && e.CantDeposito.HasValue && e.Deposito.IDEmpleado.HasValue && e.Deposito.IDEmpleado == this.Employee.ID);

                // Any public deposit without an employee that is still unset takes its quantity
                // from RevisarMultiplosDeBultos.
                var depositosActivosUsoNoEmplGlob = retornoTable[officeSKU.ID].FindAll(f => f.Deposito.Uso == DepositoUsoType.Publico
                && !f.Deposito.IDEmpleado.HasValue && !f.CantDeposito.HasValue);


                depositosActivosUsoNoEmplGlob.ForEach(f =>
                {
                    f.CantDeposito = RevisarMultiplosDeBultos(sSelData.ID, f.Sucursal.ID, true, true);
                });

                if (existsIDEmpl)
                {
                    //salvo que existan depositos con IDEmplado y su cant sea > 0 los globales se ponen en 0
                    bool theSame = retornoTable[officeSKU.ID].Exists(e => e.Deposito.Uso == DepositoUsoType.Publico && e.Deposito.IDEmpleado == this.Employee.ID && e.CantDeposito > 0);

                    if (!theSame)
                        depositosActivosUsoNoEmplGlob.ForEach(f => f.CantDeposito = 0d);
                }

            }
            #endregion

            // Runs once over the whole table after every SKU is built.
            ReAsignarSucAlternativa(retornoTable);

            // Uses only remitos in ENVIADO, keyed by their destination sucursal. This runs after
            // the merge, so the amounts go straight onto the final rows.
            var remitosEnTransito = SQLDao.Instance.EnvioMercaderiaEnTransito(Employee.ID, new int[] {(int)EstadoRemito.ENVIADO});
            foreach (var x in remitosEnTransito)
            {
                //me aseguro que el PendienteRecepcion existe en el sukSucursales
                var ps = FindConsultaStockSucursal(retornoTable, x.IDSKUEmpresa,
                    x.IDSucursalDestino, true);

                ps.CantPendienteRecepcion += x.CantEnviar;
            }

            return retornoTable;
        }

        /// <summary>
        /// Builds a StockSKUSucursales per SKU with the current sucursal's available balance, then
        /// adds reservations for idSkuEmpresa based on tipoReserva. prodSinStock receives the keys
        /// whose stock at the current sucursal is zero or less.
        /// </summary>
        public Dictionary<long, StockSKUSucursales> ReservarStockOrigenProductosPorSucursal(int tipoReserva, long idSkuEmpresa,
            List<long> listIdsProductos, List<long> idsSucursales, out List<long> prodSinStock,
            List<int> estadosReembolsoDevolucionStockOrigen = null)
        {
            var empleadoLogueadoID = Employee.ID;
            var idSucursalActual = Sucursal.ID;

            #region resultado con stock
            var retorno = new Dictionary<long, StockSKUSucursales>();

            // A deferred query: it runs once for the stock call and again for the Except below,
            // each time keeping only the listed ids that belong to the employee's company.
            var skusEmpresaFilter = from s in DAOFactory.SKUEmpresaDAO.Table where listIdsProductos.Distinct().Contains(s.ID) && s.EmpresaID == empleadoLogueadoID select s.ID;

            // Only the current sucursal's id is passed as the deposit filter.
            var stock = SQLDao.Instance.BuscarStockCantidadActualyComprometido(skusEmpresaFilter.ToList(), new List<long> { idSucursalActual }, 
                estadosReembolsoDevolucionStockOrigen: estadosReembolsoDevolucionStockOrigen);
            foreach (var skuStock in stock)
            {
                if (!retorno.ContainsKey(skuStock.IDSKUEmpresa))
                {
                    retorno.Add(skuStock.IDSKUEmpresa, new StockSKUSucursales(skuStock.IDSKUEmpresa));
                }

                // Sets the current sucursal's available balance, with the other three amounts at
                // 0.
                retorno[skuStock.IDSKUEmpresa].SetStockSucursal(Sucursal, skuStock.SaldoDisponible(idSucursalActual), 0, 0, 0);
            }

            // SKUs with no stock row still get an entry, with a balance of 0.
            foreach (var idSKUEmpresa in skusEmpresaFilter.Except(stock.Select(s => s.IDSKUEmpresa)))
            {
                if (!retorno.ContainsKey(idSKUEmpresa))
                    retorno.Add(idSKUEmpresa, new StockSKUSucursales(idSKUEmpresa));
                retorno[idSKUEmpresa].SetStockSucursal(Sucursal, 0, 0, 0, 0);
            }
            #endregion

            #region remRemotos reservados

            // Only the Remito, Export and PedidoCompra values add quantities; ExportReserva and
            // any other value leave the entries unchanged.
            switch ((TipoReservaStock)tipoReserva)
            {
                case TipoReservaStock.Remito:
                    AcumularXRemitoRemoto(idSkuEmpresa, idsSucursales, retorno, StockSKUSucursales.TipoAcumulacion.ESTADISTICA);
                    break;
                case TipoReservaStock.Export:
                    // Keeps only rows for idSkuEmpresa in the requested sucursales. retorno must
                    // hold idSkuEmpresa, or indexing it throws KeyNotFoundException.
                    var stockExport = SQLDao.Instance.StockExportableComprometido(Employee.ID);

                    foreach (var x in stockExport.Where(x => idsSucursales.Contains(x.IDSucursal) && idSkuEmpresa == x.IDSKUEmpresa))
                    {
                        retorno[x.IDSKUEmpresa].IncrementRemitoReservadoSaldoOrigen(x.IDSucursal, x.Cantidad);
                    }
                    break;
                case TipoReservaStock.PedidoCompra:
                    var rsoStockRSO = SQLDao.Instance.StockOrigenReservado(Employee.ID);
                    foreach (var x in rsoStockRSO.Where(x => idsSucursales.Contains(x.IDSucursal) && idSkuEmpresa == x.IDSKUEmpresa))
                    {
                        retorno[x.IDSKUEmpresa].IncrementRemitoReservadoSaldoOrigen(x.IDSucursal, x.Cantidad);
                    }
                    break;
                case TipoReservaStock.ExportReserva:
                    break;
            }

            // Both calls pass 0, so they add no quantity. They still index retorno with
            // idSkuEmpresa, which must be among the filtered SKUs.
            retorno[idSkuEmpresa].DecrementSaldoRemito(Sucursal.ID, 0d);
            retorno[idSkuEmpresa].IncrementRemitoReservadoSaldoOrigen(Sucursal.ID, 0d);
            # endregion

            // Every entry is checked for the current sucursal's code and idSkuEmpresa, and each
            // key whose Cantidad is 0 or less goes into prodSinStock.
            prodSinStock = retorno.Where(r => r.Value.GetStockSucursal(Sucursal.Codigo, idSkuEmpresa).Cantidad <= 0).Select(r => r.Key).ToList();
            
            return retorno;
        }
    }
}
