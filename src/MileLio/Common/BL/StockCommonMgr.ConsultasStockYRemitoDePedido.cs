/*
 * Answers stock queries for company SKUs and builds delivery notes from orders. Product-level
 * queries first turn product IDs into SKU IDs with SQL, then load selection data and pass it to
 * the overload that takes selection data. The branch-aware entry point first narrows the branches
 * to query, using the logged-in branch or the product's company. Stock at a past date starts from
 * current deposit quantities and subtracts the signed totals of movements dated on or after that
 * date, keeping rows in a per-SKU dictionary through the lookup-or-create helpers. Delivery note
 * creation checks that an order is pending and copies its pending SKU quantities into lines,
 * confirming only when asked.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity.SqlServer;
using System.Data.Entity;

namespace MileLio.Common.BL
{

    /// <summary>
    /// Manager con operaciones generales de Stock
    /// </summary>
    public partial class StockCommonMgr : BLManager
    {
        #region Consultas de stock

        /// <summary>
        /// Metodo que analiza equivalencias y consulta stock 
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUsEmpresa(List<long> idsProductos, List<long> idsSucursales, bool calcularStockTeorico)
        {
            List<long> ids = new List<long>();
            // Joins each SKU to its Producto_Empresa and keeps those whose ID_Producto is in the
            // table-valued parameter, so every company product row tied to a requested base
            // product contributes its SKUs.
            string consulta = @"select ID_SKU_Empresa from SKU_Empresa 
            inner join Producto_Empresa on SKU_Empresa.ID_Producto_Empresa = Producto_Empresa.ID_Producto_Empresa
            inner join (SELECT ID FROM @param_PROD) filter on filter.id = Producto_Empresa.ID_Producto";

            DataTable dt = Context.ExecuteQuery(consulta, StoredProcedureParameter.CreateIDsTableParameter("param_PROD", idsProductos));
            foreach (DataRow row in dt.Rows)
            {
                // The first column is read as long; a product with no SKUs adds nothing to the
                // list.
                ids.Add((long)row[0]);
            }
            
            List<SKUEmpresaSelectionData> skus;

            // Skips the filtered lookup when no SKU matched, so the delegated call receives an
            // empty selection.
            if (ids.Any())
            {
                skus = new ProductoCommonMgr(Context, CallerUser, this.Empresa, this.Sucursal).GetSKUsEmpresaByFilter(null, null, true, false,
                                                    new BL.ParamObjects.ProductoFilterParam(ids), null, false, null, false);
            }
            else skus = new List<SKUEmpresaSelectionData>();
            
            // Delegates to the overload that takes selection data; every remaining option is
            // passed as false or null.
            return GetConsultaStockSKUsEmpresa(skus, idsSucursales, calcularStockTeorico, false, null, null, false, false, false, null);
        }

        /// <summary>
        /// Metodo de consulta de Stock por Ubicacion
        /// </summary>
        public List<ConsultaStock> GetConsultaStockSKUEmpresaEnUbicacion(List<SKUEmpresaSelectionData> sKUsEmpresaSelection, long idDepositoUbicacion)
        {
            List<ConsultaStock> retorno = new List<ConsultaStock>();

            // Single throws when the location ID does not exist; the includes load the deposit
            // with its branch, plus the aisle, shelving and shelf, so the returned rows carry
            // them.
            DepositoUbicacion ubic = Context.EmptyDepositoUbicacionSet
                                        .Include(x => x.Deposito.Sucursal)
                                        .Include(x => x.Pasillo).Include(x => x.Estanteria)
                                        .Include(x => x.Estante).Single(x => x.IDDepositoUbicacion == idDepositoUbicacion);

            var ids = sKUsEmpresaSelection.Select(x => x.ID).ToList();
            // One query fetches the stored quantity per SKU at this location; ToDictionary throws
            // if a SKU appears twice there, so one row per SKU and location is expected.
            var dic = Context.EmptySKUEmpresaUbicacionSet.Where(x => x.IDUbicacion == idDepositoUbicacion && ids.Contains(x.IDSKUEmpresa)).ToDictionary(x => x.IDSKUEmpresa, x => x.Cantidad);
            
            foreach (var skuempSel in sKUsEmpresaSelection)
            {
                double cant = 0;
                // TryGetValue leaves cant at 0 for SKUs with no row at the location, so every
                // selected SKU yields a row; a SKU never stored here reports CantDeposito 0.
                dic.TryGetValue(skuempSel.ID, out cant);
                retorno.Add(new ConsultaStock
                {
                    SKUEmpresaData = skuempSel,
                    Deposito = ubic.Deposito,
                    Ubicacion = ubic,
                    Sucursal = ubic.Deposito.Sucursal,
                    CantDeposito = cant
                });
            }
            return retorno;
        }

        /// <summary>
        /// Metodo de consulta de logueando en Sucursal o Empresa
        /// </summary>
        /// <param name="idProductoEmpresa"></param>
        /// <param name="calcularStockTeorico"></param>
        /// <param name="idSucursalStock">id de la Sucursal a consultar stock (dejar en null si no se especifica)</param>
        /// <returns></returns>
        public List<ConsultaStock> GetConsultaStockProducto(long idProductoEmpresa, bool calcularStockTeorico = true, EntityID<Sucursal> idSucursalStock = null)
        {
            var producto = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetObjectByID<ProductoEmpresa>(idProductoEmpresa, true);
            List<ConsultaStock> retorno = new List<ConsultaStock>();
            List<long> sucursales = new List<long>();

            // A branch login forces the query to that branch; asking for any other branch is a
            // programming error rather than a silent override.
            if(Sucursal != null)
            {
                if (idSucursalStock != null && idSucursalStock.ID != Sucursal.ID)
                {
                    throw new ErrorDeProgramacionException(@"No se puede consultar el Stock de Otra sucursal estando logueado a una Sucursal");
                }
                idSucursalStock = Sucursal.GetEntityID();
            }

            // With no branch chosen, the query spans all branches of the product's company.
            if (idSucursalStock != null)
            {
                sucursales.Add(idSucursalStock.ID);
            }
            else
            {
                Empresa emp = null;
                // The current company is reused only when it owns the product; otherwise the
                // product's company is taken and its branches are loaded explicitly.
                if (this.Empresa != null && producto.IDEmpresa == this.Empresa.IDEmpresa)
                {
                    emp = this.Empresa;
                }
                else
                {
                    emp = producto.Empresa;
                    Context.LoadProperty(emp, x => x.Sucursales);
                }

                // If the navigation collection is empty, branch IDs are read from SucursalSet by
                // company ID instead.
                if (emp.Sucursales.Any())
                {
                    sucursales.AddRange(emp.Sucursales.Select(x => x.IDSucursal));
                }
                else
                {
                    sucursales.AddRange(this.Context.SucursalSet.Where(x => x.IDEmpresa == emp.IDEmpresa).Select(x => x.IDSucursal).ToList());
                }
            }

            // Returns null rather than an empty list when no product was loaded.
            if (producto == null)
            {
                return null;
            }
            // Passes the base IDProducto, not idProductoEmpresa, so SKUs of every company product
            // row tied to that base product are included.
            return GetConsultaStockSKUsEmpresa(new List<long> { producto.IDProducto }, sucursales, calcularStockTeorico);
        }

        #endregion

        /// <summary>
        /// Actualiza el Stock teorico al Stock Real A Fecha
        /// </summary>
        /// <param name="skusEmpresaSel"></param>
        /// <param name="idDeposito"></param>
        /// <param name="fecha"></param>
        /// <param name="ignoreStockZero"></param>
        /// <returns></returns>
        public List<ConsultaStock> GetStocksRealAFecha(List<SKUEmpresaSelectionData> skusEmpresaSel,
                                                        EntityID<Deposito> idDeposito,
                                                        DateTime fecha, bool ignoreStockZero = false)
        {
            List<ConsultaStock> retorno = new List<ConsultaStock>();
            // An empty selection returns at once; a null selection skips every SKU filter below,
            // so rows come from whatever the deposit stock query and the movements return.
            if (skusEmpresaSel != null && !skusEmpresaSel.Any())
            {
                return new List<ConsultaStock>();
            }

            // The deposit is loaded with its branch because each row carries both; a missing
            // deposit throws.
            var deposito = Context.EmptyDepositoSet.Include(x => x.Sucursal).SingleOrDefault(x => x.IDDeposito == idDeposito.ID);

            if (deposito == null)
            {
                throw new ArgumentNullException("deposito");
            }

            DateTime minDate = new DateTime(1900, 1, 1);
            Dictionary<long, List<ConsultaStock>> dic = new Dictionary<long, List<ConsultaStock>>();

            // Seeds one zero-quantity row per selected SKU and indexes the rows by SKU ID; a SKU
            // listed twice gets two rows in one list, and the lookups below update only the first.
            if (skusEmpresaSel != null)
            {
                foreach (var skusel in skusEmpresaSel)
                {
                    retorno.Add(new ConsultaStock
                    {
                        SKUEmpresaData = skusel,
                        Sucursal = deposito.Sucursal,
                        Deposito = deposito,
                        CantDeposito = 0
                    });
                }

                //Opcimizaciones
                foreach (var item in retorno)
                {
                    if (dic.ContainsKey(item.SKUEmpresaData.ID))
                    {
                        dic[item.SKUEmpresaData.ID].Add(item);
                    }
                    else
                    {
                        dic.Add(item.SKUEmpresaData.ID, new List<ConsultaStock> { item });
                    }
                }
            }

            List<long> idsSKUsEmpresa = skusEmpresaSel == null ? null : skusEmpresaSel.Select(x => x.ID).ToList();
            // Decides whether the ID list is small enough to send as a SQL IN filter. For example,
            // with ContainsQueryMax at 500, 300 IDs are filtered in the database, while 800 are
            // filtered in memory after all grouped totals are loaded.
            bool hacerQueryConjunto = idsSKUsEmpresa != null && idsSKUsEmpresa.Count <= int.Parse(PropertiesManager.GetStaticApplicationProperty(@"ContainsQueryMax"));

            // Current quantities overwrite the seeded zeros; a SKU that was not seeded, which is
            // every SKU when the selection is null, gets a new row in the dictionary.
            foreach (var item in this.GetConsultaStockSKUEmpresaEnDeposito(skusEmpresaSel, deposito.ID, false, ignoreStockZero))
            {
                var finded = FindConsultaStockDeposito(dic, item.IDSkuEmpresa, deposito, true);
                finded.CantDeposito = item.CantDeposito;
            }

            // Movements dated on or after fecha in any location of the deposit are the ones to
            // undo, so a movement stamped exactly at fecha is also reversed.
            var qMovimientos  = 
                this.Context.MovimientoStockSet
                .Where(mov => mov.Fecha >= fecha && mov.Ubicacion.IDDeposito == idDeposito.ID);

            // Totals are summed in the database per SKU and movement-type sign, so each SKU yields
            // one row per distinct sign value.
            var movGrouped =
                from mov in qMovimientos
                group mov by new { mov.IDSKUEmpresa, mov.TipoMovimiento.tSigno }
                    into gr
                    select new { gr.Key.IDSKUEmpresa, Signo = gr.Key.tSigno, Cantidad = gr.Sum(x => x.Cantidad) };
            
            if (idsSKUsEmpresa != null && idsSKUsEmpresa.Any() && hacerQueryConjunto)
            {
                movGrouped = movGrouped.Where(mov => idsSKUsEmpresa.Contains(mov.IDSKUEmpresa));
            }

            var results = movGrouped.ToList();

            // For large ID lists the filtering happens here, through an in-memory join against the
            // selected IDs.
            if (idsSKUsEmpresa != null && idsSKUsEmpresa.Any() && !hacerQueryConjunto)
            {
                results = (from x in results
                           join y in idsSKUsEmpresa on
                               x.IDSKUEmpresa equals y
                           select x).ToList();
            }

            // Sign 0 counts as an entry and any other value as an exit. For example, current stock
            // 10 with entries of 4 and exits of 3 since fecha gives CantidadConSigno 1, so the
            // stock at fecha is 9.
            var aDescontar = from p in results
                             group p by p.IDSKUEmpresa into gg
                             select new { IDSKUEmpresa = gg.Key, CantidadConSigno = gg.Sum(y => y.Cantidad * (y.Signo == 0 ? 1 : -1)) };


            foreach (var item in aDescontar.ToList())
            {
                // Creates a row for a SKU that moved after fecha but has no current stock row, so
                // SKUs emptied since then still appear.
                var finded = FindConsultaStockDeposito(dic, item.IDSKUEmpresa, deposito, true).CantDeposito -= (double)(double)item.CantidadConSigno;
            }

            // With a null selection, retorno is still empty here and is filled from every row
            // collected in the dictionary.
            if (retorno.IsEmpty())
            {
                dic.ToList().ForEach(x => retorno.AddRange(x.Value));
            }

            foreach (var c in retorno)
            {
                c.SetZeroIfMinValue();
            }

            return retorno;
        }

        /// <summary>
        /// Returns the row for a SKU and branch from the per-SKU dictionary, matched by IDSucursal.
        /// With createIfNull it adds a new row that holds only the two IDs, either to the SKU's
        /// list or under a new key; without it, it returns null when nothing matches.
        /// </summary>
        private ConsultaStock FindConsultaStockSucursal(Dictionary<long, List<ConsultaStock>> table, long idSkuEmpresa, long idSucursal, bool createIfNull)
        {
            if (table.ContainsKey(idSkuEmpresa))
            {
                var finded = table[idSkuEmpresa].Where(x => x.IDSucursal == idSucursal).FirstOrDefault();

                if (finded == null && createIfNull)
                {
                    var nuevo = new ConsultaStock
                    {
                        IDSucursal = idSucursal,
                        IDSkuEmpresa = idSkuEmpresa
                    };

                    table[idSkuEmpresa].Add(nuevo);
                    return nuevo;
                }
                else
                {
                    return finded;
                }
            }
            else
            {
                if (!createIfNull)
                {
                    return null;
                }

                ConsultaStock c = new ConsultaStock
                {
                    IDSucursal = idSucursal,
                    IDSkuEmpresa = idSkuEmpresa
                };

                table.Add(idSkuEmpresa, new List<ConsultaStock> { c });
                return c;
            }
        }

        /// <summary>
        /// Works the same way as the branch variant but matches by deposit ID. New rows carry the
        /// deposit and its branch, so later lookups on them work; every row in the table needs
        /// Deposito set for the match.
        /// </summary>
        private ConsultaStock FindConsultaStockDeposito(Dictionary<long, List<ConsultaStock>> table, long idSkuEmpresa, Deposito deposito, bool createIfNull)
        {
            if (table.ContainsKey(idSkuEmpresa))
            {
                var finded = table[idSkuEmpresa].Where(x => x.Deposito.ID == deposito.ID).FirstOrDefault();

                if (finded == null && createIfNull)
                {
                    var nuevo = new ConsultaStock
                    {
                        Deposito = deposito,
                        Sucursal = deposito.Sucursal,
                        IDSkuEmpresa = idSkuEmpresa
                    };

                    table[idSkuEmpresa].Add(nuevo);
                    return nuevo;
                }
                else
                {
                    return finded;
                }
            }
            else
            {
                if (!createIfNull)
                {
                    return null;
                }

                ConsultaStock c = new ConsultaStock
                {
                    Deposito = deposito,
                    Sucursal = deposito.Sucursal,
                    IDSkuEmpresa = idSkuEmpresa
                };

                table.Add(idSkuEmpresa, new List<ConsultaStock> { c });
                return c;
            }
        }

        /// <summary>
        /// Crea un Remito a partir de un pedido
        /// </summary>
        /// <param name="pedidoId"></param>
        /// <returns></returns>
        public Remito CrearRemitoDePedido(EntityID<Pedido> pedidoId, EntityID<TipoDocumento> tipoDoc, EntityID<Deposito> depositoOrigen, bool createLineas = true, bool confirm = false)
        {
            // All three IDs are checked up front, even though depositoOrigen is read only when the
            // order has no origin deposit of its own.
            if (pedidoId == null) { throw new ArgumentNullException("pedidoId"); }
            if (tipoDoc == null) { throw new ArgumentNullException("tipoDoc"); }
            if (depositoOrigen == null) { throw new ArgumentNullException("depositoOrigen"); }

            // Loads the order with its SKU lines and the deposits of both branches, which the
            // deposit choice below reads from.
            var pedido = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetEmptyObjectByID<Pedido>(pedidoId.ID, true, (x => x.SKUs), (x => x.SucursalDestino.Depositos), (x => x.SucursalOrigen.Depositos));

            //Cargar Depositos
            Context.LoadPropertiesIfNull(pedido, x => x.DepositoDestino, x => x.DepositoOrigen);

            if (pedido == null)
            {
                throw new ArgumentNullException("pedido");
            }

            // An order needs a destination branch or a client; zero in both IDs means neither is
            // set.
            if (pedido.IDSucursalDestino == 0 && pedido.IDCliente == 0) { throw new ErrorDeProgramacionException("Falta el Destino del Pedido ID: " + pedido.ID); }

            // Only PENDIENTE orders can produce a delivery note; any other state raises a business
            // error naming the current and the required state.
            if (pedido.EstadoPedido != EstadoPedido.PENDIENTE)
            {
                throw new BusinessException(string.Format(Messages.Pedido_CrearRemito_InvalidEstado, pedido.EstadoPedido, EstadoPedido.PENDIENTE));
            }

            // Company and branch come from the origin branch, the sending side of the delivery
            // note.
            var nuevo = new Remito
            {
                IDCliente = pedido.IDCliente,
                Descripcion = pedido.Descripcion,
                IDPedido = pedido.ID,
                IDEmpresa = pedido.SucursalOrigen.IDEmpresa,
                IDSucursal = pedido.SucursalOrigen.IDSucursal,
                IDDireccionDestino = pedido.IDDireccion
            };

            // The order's own origin deposit wins; otherwise depositoOrigen must be one of the
            // origin branch's deposits, or SingleOrDefault leaves it null.
            if (pedido.DepositoOrigen != null)
            {
                nuevo.DepositoOrigen = pedido.DepositoOrigen;
            }
            else
            {
                nuevo.DepositoOrigen = pedido.SucursalOrigen.Depositos.SingleOrDefault(x => x.ID == depositoOrigen.ID);
            }

            // A destination deposit is set only for branch-to-branch orders, falling back to the
            // first deposit of the destination branch; client orders leave it unset.
            if (pedido.SucursalDestino != null)
            {
                if (pedido.DepositoDestino != null)
                {
                    nuevo.DepositoDestino = pedido.DepositoDestino;
                }
                else
                {
                    nuevo.DepositoDestino = pedido.SucursalDestino.Depositos.FirstOrDefault();
                }
            }

            nuevo.IDTipoDocumento = tipoDoc.ID;

            if(createLineas)
            {             
                // Each SKU with a pending quantity becomes one line that sends the whole pending
                // amount and points back to its order line through IDPedidoSKUAbastece; SKUs with
                // CantidadPendiente 0 are skipped.
                foreach (var item in pedido.SKUs)
                {
                    if (item.CantidadPendiente > 0)
                    {
                        nuevo.Lineas.Add(
                            new RemitoLinea
                            {
                                IDSKUEmpresa = item.IDSKUEmpresa,
                                CantidadEnviar = item.CantidadPendiente,
                                IDPedidoSKUAbastece = item.ID,
                                EsSaldo = item.EsSaldo
                            });
                    }
                }
            }

            // Unless confirm, the delivery note is returned without being added to the context or saved.
            if (confirm) ConfirmarRemito(nuevo);
            return nuevo;
        }
    }
}
