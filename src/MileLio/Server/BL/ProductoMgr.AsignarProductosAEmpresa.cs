/*
 * Assigns and unassigns products to one company under a given tax and returns how many links were
 * created and removed. Unassignment runs first: each product-company link is deleted with its
 * company SKUs, unless one of those SKUs has a price or appears on an invoice, delivery-note or
 * order line, which throws a BusinessException. Then the assigned products are loaded with their
 * company links, SKUs and barcodes. A link is created where missing, SaveProducto runs, and
 * barcodes can be copied from other companies' matching SKUs.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;

#endregion

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager
    {
        /// <summary>
        /// Item1 counts only newly created links, so products already linked to the company add
        /// nothing; Item2 counts links actually deleted.
        /// </summary>
        internal Tuple<int, int> AsignarProductosAEmpresa(List<ProductoSelectionData> productosAsignados, List<ProductoSelectionData> productosDesAsignados,
            EntityID<Empresa> emp, EntityID<Impuesto> imp, bool agregarCodigosEmpresas) {
            if (emp == null)
                throw new BusinessException(Messages.AsignarProductosAEmpresa_EmptyEmpresa, ExceptionType.ERROR_TECNICO);
            if (imp == null)
                throw new BusinessException(Messages.AsignarProductosAEmpresa_EmptyImpuesto, ExceptionType.ERROR_TECNICO);

            int countPrAs = 0;
            int countPrDesAs = 0;

            // SE FUERZA LA CARGA EXPLICITA DE LAS TABLAS RELACIONADAS ( NO SE USA LAZY LOADING)
            Context.EmptyUnidadGestionSet.ToList();
            Context.EmptyTalleSet.ToList();

            // First throws if the company ID does not exist; the name is only used to build the
            // error messages below.
            var nombEmp = Context.EmptyEmpresaSet.Where(x => x.IDEmpresa == emp.ID).Select(x => x.Nombre).First();

            // DESASIGNO PRODUCTOS
            foreach (var prod in productosDesAsignados) {
                // SingleOrDefault throws if the pair has more than one link; a product with no
                // link is skipped without being counted.
                var prodEmp =
                    Context.EmptyProductoEmpresaSet.Include(x => x.SKUsEmpresa).SingleOrDefault(
                        x => x.IDProducto == prod.ID && x.IDEmpresa == emp.ID);
                if (prodEmp != null) {
                    // These distinct SKU-company IDs drive both the four usage checks and the SKU
                    // deletion below.
                    var skusProdEmpresa = Context.ALL_SKU_INFO.Where(x => x.ID_Producto_Empresa == prodEmp.ID).Select(x => x.ID_SKU_Empresa).Distinct().ToList();
                    // The checks run in order (prices, invoices, delivery notes, orders); the
                    // first match throws and stops the whole method.
                    if (Context.EmptyPrecioSKUSet.Join(skusProdEmpresa, precio => precio.IDSKUEmpresa, s => s, (precio, s) => precio).FirstOrDefault() !=
                        null)
                        throw new BusinessException(
                            StringUtils.FormatString(ExceptionsMsgs.DesasignarProductoEmpresa_WithPrecios, prod.CodigoInterno,
                                nombEmp),
                            ExceptionType.ERROR);

                    if (Context.EmptyFacturaLineaSet.Join(skusProdEmpresa, linea => linea.IDSKUEmpresa, s => s, (linea, s) => linea).FirstOrDefault() !=
                        null)
                        throw new BusinessException(
                            StringUtils.FormatString(ExceptionsMsgs.DesasignarProductoEmpresa_UsadoEnFacturas, prod.CodigoInterno,
                                nombEmp),
                            ExceptionType.ERROR);

                    if (Context.EmptyRemitoLineaSet.Join(skusProdEmpresa, linea => linea.IDSKUEmpresa, s => s, (linea, s) => linea).FirstOrDefault() !=
                        null)
                        throw new BusinessException(
                            StringUtils.FormatString(ExceptionsMsgs.DesasignarProductoEmpresa_UsadoEnRemitos, prod.CodigoInterno,
                                nombEmp),
                            ExceptionType.ERROR);

                    if (Context.EmptyPedidoSKUSet.Join(skusProdEmpresa, linea => linea.IDSKUEmpresa, s => s, (linea, s) => linea).FirstOrDefault() !=
                        null)
                        throw new BusinessException(
                            StringUtils.FormatString(ExceptionsMsgs.DesasignarProductoEmpresa_UsadoEnPedidos, prod.CodigoInterno,
                                nombEmp),
                            ExceptionType.ERROR);

                    // The product's company SKUs are marked for deletion before the link itself.
                    Context._EmptySKUEmpresaSet.Where(x => skusProdEmpresa.Contains(x.IDSKUEmpresa)).ToList().ForEach(x => Context.DeleteObject(x));
                    Context.DeleteObject(prodEmp);
                    countPrDesAs++;
                }
            }

            // IDs with no matching product are skipped.
            List<long> ids = productosAsignados.Select(x => x.ID).ToList();
            var productos = Context.EmptyProductoSet.Include(x => x.ProductosEmpresa)
                                   .Include(x => x.SKUs)
                                   .Include(x => x.ProductosEmpresa[0].SKUsEmpresa[0].CodigosBarras)
                                   .Where(x => ids.Contains(x.IDProducto))
                                   .ToList();
            foreach (Producto p in productos) {
                // An existing link keeps its current tax; imp is only used when a new link is
                // created.
                var prodEmp = p.ProductosEmpresa.Where(x => x.IDEmpresa == emp.ID).FirstOrDefault();
                if (prodEmp == null) {
                    prodEmp = new ProductoEmpresa { IDProducto = p.ID, IDEmpresa = emp.ID, IDImpuesto = imp.ID };
                    Context.ApplyChanges(prodEmp);
                    countPrAs++;
                }

                // SaveProducto runs for every loaded product, new link or not, and the barcode
                // loop below reads prodEmp.SKUsEmpresa only after this call.
                SaveProducto(p, null, false, null, true);

                if (agregarCodigosEmpresas) {
                    #region

                    foreach (var newSkuEmp in prodEmp.SKUsEmpresa) {
                        // Collects barcodes from SKU-company rows of other companies with the same
                        // SKU and quality; e.g. if company A has "X" on SKU 5 quality 1, then this
                        // company's SKU 5 quality 1 is offered "X".
                        var codsOtrasEmpresasDelSKU = p.SKUs.SelectMany(s => s.SKUsEmpresa, (s, skuEmp) => new { s, skuEmp })
                                                       .SelectMany(c => c.skuEmp.CodigosBarras,
                                                                   (c, cod) => new { c, cod })
                                                       .Where(
                                                           c =>
                                                           c.c.s.ID == newSkuEmp.SKU.ID && c.c.skuEmp.IDEmpresa != emp.ID
                                                           && c.c.skuEmp.IDCalidad == newSkuEmp.IDCalidad).Select(c => c.cod);

                        // ToList materializes the query before new barcodes are added; if two
                        // other companies share "X", the second copy is skipped because the first
                        // was already added to newSkuEmp.CodigosBarras.
                        foreach (var codigo in codsOtrasEmpresasDelSKU.ToList()) {
                            if (!newSkuEmp.CodigosBarras.Any(x => x.CodigoBarras.Equals(codigo.CodigoBarras))) {
                                var bar = new CodigoBarra
                                { CodigoBarras = codigo.CodigoBarras, IDProveedor = codigo.IDProveedor };
                                newSkuEmp.CodigosBarras.Add(bar);
                                // Only the code and supplier are copied into a new barcode object,
                                // which is registered along with its SKU.
                                Context.ApplyChanges(bar);
                                Context.ApplyChanges(newSkuEmp);
                            }
                        }
                    }

                    #endregion
                }
            }

            return new Tuple<int, int>(countPrAs, countPrDesAs);
        }
    }
}
