/*
 * Loads a product, or a company-level product record, together with its related data for display
 * or editing. Each method validates the id, gets a context from GetContext(qHelper), fetches the
 * root entity with Single, and reads whole sets with ToList. It then loads listed navigation paths
 * and calls DisposeIfNeeded(qHelper, context) before returning. GetProductoForFicha and
 * GetProductoForEdit request the same property paths, but the first reads the ProductoSet and
 * Empty* sets, while the second reads _ProductoSet and the plain sets. GetProductoForEdit also
 * loads company-level data when an Empresa is set.
 */
using System;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.Entity;

using MileLio.Entities;

using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region GetProductoForFicha
        public Producto GetProductoForFicha(EntityID<Producto> IDProducto, QueryHelper qHelper = null)
        {
            #region Validaciones
            if (IDProducto == null) throw new ArgumentNullException("IDProducto");
            #endregion

            // Me traigo el objeto
            var context = GetContext(qHelper);
            // Single throws InvalidOperationException if no product matches the id (or more than
            // one does), so callers get an exception rather than null.
            var returnVal = context.ProductoSet.Single(x => x.IDProducto == IDProducto.ID);

            // Cargo la estructura relacionada al producto
            context.EmptyCalidadSet.ToList();
            // The ToList results are discarded; the calls exist only so the context materializes
            // these sets before the property loading below.
            context.EmptyTalleSet.ToList();
            context.EmptyEmpresaSet.ToList();
            // Runs on the same context as the query above, so the structures it loads share that
            // context with returnVal; false is passed through unchanged.
            new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).LoadEstructuras(false);
            
            // Paths are lambda expressions, so renaming a navigation property breaks compilation
            // here instead of failing at runtime.
            context.LoadPropertiesIfNull(returnVal, t => t.SKUs[0].Valores,
                                                    t => t.SKUs[0].SKUsEmpresa[0].CodigosBarras,
                                                    t => t.ProductosRelacionadosDestino,
                                                    t => t.ProductosRelacionadosOrigen[0].ProductoDestino, 
                                                    t => t.Restricciones, t => t.ValoresCategoria, 
                                                    t => t.Talleria.Talles, t => t.CurvaTalles.Items, t => t.ImagenPrincipal);

            // release
            DisposeIfNeeded(qHelper, context);
            
            // return
            return returnVal;
        }
        #endregion

        #region GetProductoEmpresaForFicha

        public ProductoEmpresa GetProductoEmpresaForFicha(EntityID<ProductoEmpresa> idProdEmpresa, QueryHelper qHelper = null, bool complete = false)
        {
            #region Validaciones
            if (idProdEmpresa == null) throw new ArgumentNullException("idProdEmpresa");
            #endregion

            // Me traigo el objeto
            MileLioEntities context = this.GetContext(qHelper);
            // Include fetches Producto and its Temporada in the same query as the ProductoEmpresa,
            // so they are present even when complete is false.
            ProductoEmpresa returnVal = context.ProductoEmpresaSet.Include(x => x.Producto.Temporada).Single(x => x.IDProductoEmpresa == idProdEmpresa.ID);
            context.EmptyCalidadSet.ToList();
            context.EmptyTalleSet.ToList();

            // With complete false, only the Producto and Temporada from the Include are loaded at
            // product level, plus Producto.ImagenPrincipal below.
            if (complete)
            {
                context.LoadPropertiesIfNull(returnVal.Producto, t => t.UnidadGestion
                                                        ,t => t.ProductoSustituto
                                                        ,t => t.ProductosRelacionadosDestino
                                                        ,t => t.ProductosRelacionadosOrigen[0].ProductoDestino
                                                        ,t => t.Restricciones 
                                                        ,t => t.ValoresCategoria
                                                        ,t => t.Talleria.Talles
                                                        ,t => t.CurvaTalles.Items
                                                        ,t => t.UnidadStockDefecto
                                                        ,t => t.UnidadVtaDefecto
                                                        );
            }

            // These sets are read before Costo and PreciosProveedores are loaded, on the same
            // context.
            context.EmptyMonedaSet.ToList();
            context.EmptyProveedorSet.ToList();

            // SKUsEmpresa is loaded through the Forced variant first; the call below then walks
            // its CodigosBarras, Precios and SKU paths.
            context.LoadPropertiesForced(returnVal, t => t.SKUsEmpresa);

            context.LoadPropertiesIfNull(returnVal, t => t.Costo
                                                    ,t => t.PreciosCompetencia,
                                                    t => t.PreciosProveedores, 
                                                    t => t.SKUsEmpresa[0].CodigosBarras, 
                                                    t => t.SKUsEmpresa[0].Precios[0].ListaPrecio, 
                                                    t => t.SKUsEmpresa[0].SKU.Valores, 
                                                    t => t.Propiedades,
                                                    t => t.Producto.ImagenPrincipal);

            // release
            DisposeIfNeeded(qHelper, context);

            // return
            return returnVal;
        }
        #endregion

        #region GetProductoForEdit
        /// <summary>
        /// Reads _ProductoSet and CalidadSet, TalleSet and EmpresaSet, where GetProductoForFicha
        /// uses ProductoSet and the Empty* sets.
        /// </summary>
        public Producto GetProductoForEdit(EntityID<Producto> idProducto, QueryHelper qHelper = null)
        {
            #region Validaciones
            if (idProducto == null) throw new ArgumentNullException("idProducto");
            #endregion

            // Me traigo el objeto
            MileLioEntities context = this.GetContext(qHelper);
            Producto returnVal = context._ProductoSet.Single(x => x.IDProducto == idProducto.ID);
            context.CalidadSet.ToList();
            context.TalleSet.ToList();

            // Cargo la estructura relacionada al producto
            new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).LoadEstructuras(false);
            context.EmpresaSet.ToList();

            context.LoadPropertiesIfNull(returnVal, t => t.SKUs[0].Valores,
                                                    t => t.SKUs[0].SKUsEmpresa[0].CodigosBarras,
                                                    t => t.ProductosRelacionadosDestino,
                                                    t => t.ProductosRelacionadosOrigen[0].ProductoDestino, 
                                                    t => t.Restricciones, t => t.ValoresCategoria, 
                                                    t => t.Talleria.Talles, t => t.CurvaTalles.Items, t => t.ImagenPrincipal);

            // El tema de las properties puede influir cuando trae de empresa o no.
            if (Empresa != null)
            {
                // La estructura solo se carga si lo hago a nivel empresa
                ProductoEmpresa prodEmp = context.ProductoEmpresaSet.Where(x => x.IDProducto == idProducto.ID && x.IDEmpresa == Empresa.IDEmpresa).FirstOrDefault();
                // When the product has no ProductoEmpresa row for the current Empresa, the method
                // returns the product without company-level data. prodEmp itself is never
                // returned.
                if (prodEmp != null)
                {
                    context.MonedaSet.ToList();
                    // MonedaSet is read just before this call on the same context, and
                    // PreciosProveedores[0].Proveedor reaches each supplier from the price rows.
                    context.LoadPropertiesIfNull(prodEmp, x => x.Propiedades, x => x.PreciosCompetencia, x => x.PreciosProveedores[0].Proveedor, x => x.Costo, x => x.SKUsEmpresa);
                }
            }

            // release
            DisposeIfNeeded(qHelper, context);

            // return
            return returnVal;
        }

        #endregion
    }
}
