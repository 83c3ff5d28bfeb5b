/*
 * Builds order summaries for selection lists. A LINQ query over the order set is narrowed to the
 * current company, and then either to one order ID or to a set of optional filters, before it is
 * projected into OrdenSelectionData with its partial deliveries and lines. After the query runs,
 * partial-delivery SKUs and user names are loaded with one query each and matched in memory.
 * Delivered quantities are summed per line, each line gets its SKUEmpresa from ProductoCommonMgr,
 * and each partial delivery is linked back to its order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using MileLio.Commons.Utils;
using System.Linq.Expressions;
using MileLio.Common.BL.ParamObjects;

#pragma warning disable
namespace MileLio.Common.BL
{



    public partial class StockCommonMgr : BLManager
    {
        /// <summary>
        /// When ordenID is given, every other filter argument is ignored. If nothing matches, the
        /// result is an empty list.
        /// </summary>
        public List<OrdenSelectionData> GetOrdenesByFilter(
            EntityID<Orden> ordenID,
            TipoOrden? tipoOrden = null,
            bool soloAbiertas = false,
            EntityID<Proveedor> proveedor = null,
            EntityID<Cliente> cliente = null,
            EntityID<Sucursal> sucursal = null,
            DateTime? ordenDesde = null, DateTime? ordenHasta = null)
        {

            List<OrdenSelectionData> ret = new List<OrdenSelectionData>();


            // The bounds are normalized here, before the date filters below capture them in their
            // lambdas.
            ordenDesde = DateTimeUtil.GetDateFloorOrMinDate(ordenDesde);
            ordenHasta = DateTimeUtil.GetDateCeilingOrMaxDate(ordenHasta);

            // The identity Select turns the set into a query, so the Where calls below can be
            // chained onto it.
            var query = Context.EmptyOrdenSet.Select((e) => e);

            // Filtros del contexto
            if (base.Empresa != null)
            {
                // This company filter also applies to the single-order lookup, so an order that
                // belongs to another company yields an empty list.
                query = query.Where(x => x.SucursalRecepcion.IDEmpresa == Empresa.ID);
            }

            if (ordenID != null)
            {
                // Looking up one order by ID skips the open, type, party, branch and date filters
                // in the else branch.
                query = query.Where(x => x.IDOrden == ordenID.ID);

            }
            else
            {
                if (soloAbiertas)
                {
                    query = query.Where(x => x.Finalizada == false);
                }





                if (tipoOrden.HasValue)
                {
                    // The order type is stored as the int column tTipoOrden, so the enum is cast
                    // before the comparison.
                    query = query.Where(x => x.tTipoOrden == (int)tipoOrden);
                }

                if (proveedor != null)
                {
                    query = query.Where(x => x.Proveedor.IDProveedor == proveedor.ID);
                }

                if (cliente != null)
                {
                    query = query.Where(x => x.Cliente.IDCliente == cliente.ID);
                }

                if (sucursal != null)
                {
                    query = query.Where(x => x.IDSucursalRecepcion == sucursal.ID);
                }

                if (ordenDesde != null)
                {
                    query = query.Where(x => x.FechaCreacion >= ordenDesde);
                }

                if (ordenHasta != null)
                {
                    query = query.Where(x => x.FechaCreacion <= ordenHasta);
                }

            }

            // Navigation properties are null-checked, so a missing branch, supplier or client
            // yields a null name. The Any guard gives CantidadTotalEnviada a value of 0 for an
            // order without lines instead of summing an empty set in the query.
            ret = query.Select(o => new OrdenSelectionData()
            {
                ID = o.IDOrden,
                FechaCreacion = o.FechaCreacion,
                FechaEntregaComlpetoEstimado = o.Entregacompletaest,
                Finalizado = o.Finalizada,
                NroOrdenProveedor = o.NroOrdenProveedor,
                Sucursal = o.SucursalRecepcion != null ? o.SucursalRecepcion.Nombre : null,
                Proveedor = o.Proveedor != null ? o.Proveedor.Nombre : null,
                Cliente = o.Cliente != null ? o.Cliente.Nombre : null,
                TipoOrden = (TipoOrden)o.tTipoOrden,
                Comentarios = o.Comentarios,
                EntregasParciales = o.EntregasParciales.Select(x => new OrdenEntregaParcialSelectionData()
                {
                    FechaDocProveedor = x.FechaDocProveedor,
                    FechaRecepcion = x.FechaRecepcionReal,
                    ID = x.IDOrdenEntregaParcial,
                    NroDocProveedor = x.NroDocProveedor,
                    Proveedor = x.Proveedor != null ? x.Proveedor.Nombre : null,
                    IDUsuario = x.UsrCreacion,
                    IDFacturaTerceros = x.IDFacturaCompraTerceros,
                    Comentarios = x.Comentarios
                }),
                Lineas = o.SKUs.Select(x => new OrdenLineaSelectionData()
                {
                    ID = x.IDOrdenSKU,
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    PrecioUnitario = x.PrecioUnitario,
                    Cantidad = x.Cantidad
                }),
                CantidadTotalEnviada = o.SKUs.Any() ? o.SKUs.Sum(x => x.Cantidad) : 0

            }).ToList();

            // This holds the distinct SKU IDs across all returned lines. It feeds both the barcode
            // loading and the product lookup further down.
            List<long> lista = ret.SelectMany(o => o.Lineas).Select(l => l.IDSKUEmpresa).Distinct().ToList();
            Dictionary<long, SKUEmpresaSelectionData> productosIndex = null;

            // The product manager is built with this manager's context, user, company and branch.
            ProductoCommonMgr pmgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);
            if (ordenID != null)
            {
                // This is null when the ID matched nothing, and it is passed on unchanged.
                OrdenSelectionData orden = ret.FirstOrDefault();

                LoadCodigoBarrasAdicionalOrden(orden, lista);
            }


            List<long> iDsEntregasParciales = ret.SelectMany(x => x.EntregasParciales).Select(y => y.ID).ToList();
            List<long> iDsUsuariosEntregasParciales = ret.SelectMany(x => x.EntregasParciales).Select(y => y.IDUsuario).ToList();
            // All partial-delivery SKUs for every returned order are fetched in one query and then
            // filtered in memory per delivery.
            List<OrdenEntregaParcialSKU> skusEntregaParciales = Context.EmptyOrdenEntregaParcialSKUSet.Where(o => iDsEntregasParciales.Contains(o.IDEntregaParcial)).ToList();

            // If a user ID is absent from this index, the delivery's NombreUsuario is left unset
            // by the TryGetValue below.
            Dictionary<long, string> usuariosNombresIndex = Context.EmptyUsuarioSet.Where(x => iDsUsuariosEntregasParciales.Contains(x.IDUsuario))
                  .Select(x => new { x.IDUsuario, x.NombreUsuario }).ToDictionary(x => x.IDUsuario, x => x.NombreUsuario);


            foreach (var o in ret)
            {
                foreach (var ep in o.EntregasParciales)
                {
                    ep.SKUs = skusEntregaParciales.Where(x => x.IDEntregaParcial == ep.ID).Select(x => new OrdenEntregaParcialSKUSelectionData
                    {
                        ID = x.IDOrdenEntregaParcialSKU,
                        CantEntregada = x.CantEntregada,
                        CantEstimada = x.CantEstimada,
                        IDSKUEmpresa = x.IDSKUEmpresa,
                    }).ToList();

                    string nombreUsuario = null;
                    if (usuariosNombresIndex.TryGetValue(ep.IDUsuario, out nombreUsuario))
                    {
                        ep.NombreUsuario = nombreUsuario;
                    }
                }

                foreach (var ordLn in o.Lineas)
                {
                    // These are the IDs of this order's deliveries, so quantities delivered under
                    // other orders are not counted.
                    List<long> ordEntregasIds = o.EntregasParciales.Select(x => x.ID).ToList();

                    // This sums CantEntregada over this order's deliveries for the line's SKU. For
                    // example, two deliveries that each deliver 3 units of the line's SKU give 6.
                    ordLn.CantidadEntregada = skusEntregaParciales.Where(x => ordEntregasIds.Contains(x.IDEntregaParcial)
                        && x.IDSKUEmpresa == ordLn.IDSKUEmpresa).ToList().SumIfAny(y => y.CantEntregada);
                }

            }

            var paramProd = new ProductoFilterParam(lista);

            // The products are indexed by ID for the per-line lookup below.
            productosIndex = pmgr.GetSKUsEmpresaByFilter(filter: paramProd).ToDictionary(x => x.ID);

            foreach (var o in ret)
            {
                foreach (var ln in o.Lineas)
                {

                    // A missing key throws, and the throw is turned into
                    // ErrorDeProgramacionException naming the ID. One unknown SKU aborts the whole
                    // call.
                    try
                    {
                        ln.SKUEmpresa = productosIndex[ln.IDSKUEmpresa];
                    }
                    catch (Exception ex)
                    {
                        throw new ErrorDeProgramacionException(string.Format("No se encontró el SKUEmpresa ID {0}.", ln.IDSKUEmpresa));
                    }

                }
            }

            foreach (OrdenSelectionData o in ret)
            {
                foreach (OrdenEntregaParcialSelectionData epo in o.EntregasParciales)
                {
                    // The back-reference makes the object graph cyclic: order to delivery and back
                    // to order.
                    epo.Orden = o;
                }
            }

            return ret;

        }
    }

}
