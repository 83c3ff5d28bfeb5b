/*
 * Supplies the promotion and commission rule editors with their catalogues and forwards commission
 * work to the business managers. Two methods build trees of ReglaPropiedad nodes. One joins a
 * fixed field hierarchy rooted at Linea with entries generated from the product categories and
 * properties stored in the database; the other is built entirely in code. Most remaining methods
 * construct a ProductoCommonMgr or ComisionesCommonMgr over a context, passing the facade's
 * CallerUser, Empresa and Sucursal, and return its result. Some take the context from
 * GetContext(qHelper) and release it through DisposeIfNeeded in finally; the others create and
 * dispose their own. Failures are rethrown through BLExceptionHandler, and rule parser errors
 * raised while compiling a commission rule are first wrapped in a BusinessException of type ERROR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MileLio.Entities;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Utils;
using Brilania.PromocionesCommons;

namespace MileLio.Common.BL
{
    using MileLio.Common.BL.Utils;
    using System.Linq.Expressions;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons;
    using Brilania.PromocionesCommons.Exceptions;
    using MileLio.Commons.ClassExplorerUtils;
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations.Schema; 
    public partial class CommonFacade
    {
        #region Promociones/Combos

        /// <summary>
        /// Builds the property tree offered when writing promotion rules about a sale line. Each
        /// node's key is its dot-separated path from Linea and the second argument is the text
        /// shown for it. In this tree the third argument is false on nodes that have children and
        /// true on leaves. Fixed fields come first, then two leaves per product category, then one
        /// leaf per product property, all appended directly under the root.
        /// </summary>
        public ReglaPropiedad GetPromocionesPorpiedadesArticulo()
        {
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {

                    //Busco los valores posibles para algunas de las propiedades de producto (por ejempplo Colores o Marcas)
                    List<PropiedadProductoLOV> resultados = new ProductoCommonMgr(ent, CallerUser, Empresa, Sucursal).GetPropiedadesProductos();

                    // ToList runs the query while the context is still open; an empty table simply
                    // adds no category entries below.
                    List<string> categoriasProducto = ent.EmptyCategoriaProductoSet.Select(x => x.Nombre).ToList();

                    // The Temporalidad leaf uses the text from GetEnumToolTipForRules instead of a
                    // fixed label, so it lists every TemporalidadProducto member with its
                    // translated label, one per line.
                    ReglaPropiedad headArticulo = new ReglaPropiedad("Linea", "Linea", false)
                    {
                        Hijos = new List<ReglaPropiedad>()
                        {
                            new ReglaPropiedad("Linea.CodigoProducto", "Código Producto", true),
                            new ReglaPropiedad("Linea.CodigoSKU", "Código SKU", true),
                            new ReglaPropiedad("Linea.Descuento", "Descuento", true),
                            new ReglaPropiedad("Linea.ImporteLinea", "Importe de Línea", true),
                            new ReglaPropiedad("Linea.Impuesto", "Impuesto", true),
                            new ReglaPropiedad("Linea.NombreProducto", "Nombre Producto", true),
                            new ReglaPropiedad("Linea.PrecioLineaImpuestoInc", "Precio Línea IVA Inc", true),
                            new ReglaPropiedad("Linea.PrecioUnitario", "Precio Unitario", true),
                            new ReglaPropiedad("Linea.PrecioUnitarioImpuestoInc", "Precio Unitario IVA Inc", true),
                            new ReglaPropiedad("Linea.PrecioUnitarioLista", "Precio Unitario Lista", true),
                            new ReglaPropiedad("Linea.PrecioUnitarioMasDescuentos", "Precio Unitario más Descuentos", true),
                            new ReglaPropiedad("Linea.SKUEmpresa", "Artículo", false)
                            {
                                Hijos = new List<ReglaPropiedad>()
                                {
                                    new ReglaPropiedad("Linea.SKUEmpresa.Calidad", "Calidad", false)
                                    {
                                      Hijos = new List<ReglaPropiedad>()
                                      {
                                          new ReglaPropiedad("Linea.SKUEmpresa.Calidad.Codigo", "Código", true),
                                          new ReglaPropiedad("Linea.SKUEmpresa.Calidad.Descuento", "Descuento", true),
                                          new ReglaPropiedad("Linea.SKUEmpresa.Calidad.EsVendible", "Es Vendible", true),
                                          new ReglaPropiedad("Linea.SKUEmpresa.Calidad.Nombre", "Nombre", true),
                                          new ReglaPropiedad("Linea.SKUEmpresa.Calidad.Orden", "Orden", true),
                                      }   
                                    },
                                    new ReglaPropiedad("Linea.SKUEmpresa.CodigoInterno", "Código Interno", true),
                                    new ReglaPropiedad("Linea.SKUEmpresa.EsSaldo", "Es Saldo", true),
                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa", "Prodcuto", false)
                                    {
                                        Hijos = new List<ReglaPropiedad>()
                                        {
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Activo", "Activo", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.ALiquidar", "A Liquidar", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.EdadRequeridaVTA", "Edad Requerida Venta", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.GarantiaDias", "Garantía Días", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.HabilitadoVenta", "Habilitado Venta", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Importado", "Importado", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto", "Producto", false)
                                            {
                                                Hijos = new List<ReglaPropiedad>()
                                                {
                                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.CodigoInterno", "Código Interno", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Nombre", "Nombre", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Temporalidad", GetEnumToolTipForRules<TemporalidadProducto, TemporalidadProductoLabelConverter>(), true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Temporada", "Temporada", false)
                                                    {
                                                        Hijos = new List<ReglaPropiedad>()
                                                        {
                                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Temporada.Activo", "Activa", true),
                                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Temporada.Codigo", "Código", true),
                                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.Temporada.Nombre", "Nombre", true)
                                                        }
                                                    },
                                                    new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.UnidadGestion", "Temporada", false)
                                                    {
                                                        Hijos = new List<ReglaPropiedad>()
                                                        {
                                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.UnidadGestion.Codigo", "Código", true),
                                                            new ReglaPropiedad("Linea.SKUEmpresa.ProductoEmpresa.Producto.UnidadGestion.Nombre", "Nombre", true)
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    },
                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU", "Artículo", false)
                                    {
                                        Hijos = new List<ReglaPropiedad>()
                                        {
                                            new ReglaPropiedad("Linea.SKUEmpresa.SKU.ContabilizaStock", "Contabiliza Stock", true),
                                            new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle", "Talle", false)
                                            {
                                                Hijos = new List<ReglaPropiedad>()
                                                {
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.CantValores", "Cantidad Valores", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Codigo", "Código", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Nombre", "Nombre", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Orden", "Orden", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Valor1", "Valor 1", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Valor2", "Valor 2", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Talle.Valor3", "Valor 3", true),
                                                }                                              
                                            },
                                            new ReglaPropiedad("Linea.SKUEmpresa.SKU.Temporada", "Temporada", false)
                                            {
                                                Hijos = new List<ReglaPropiedad>()
                                                {
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Temporada.Activo", "Activa", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Temporada.Codigo", "Código", true),
                                                    new ReglaPropiedad("Linea.SKUEmpresa.SKU.Temporada.Nombre", "Nombre", true),
                                                }
                                            }
                                        }                                          
                                    }
                                }
                            },
                            new ReglaPropiedad("Linea.TotalImpuesto", "Total Impuestos", true),
                            new ReglaPropiedad("Linea.TotalLinea", "Total Línea", true),                            
                        },
                    };
                    // categorias
                    foreach (string nombreCategoria in categoriasProducto)
                    {
                        // Each category adds two leaves whose keys are the category name after
                        // StringUtils.QuitSpaces_Dots_Dash, with the suffixes _Codigo and _Valor.
                        // For a category named Marca the labels are 'Marca código' and 'Marca
                        // valor'. Two categories whose cleaned names coincide give duplicate keys,
                        // since nothing here checks for them.
                        headArticulo.Hijos.Add(new ReglaPropiedad("Linea." + StringUtils.QuitSpaces_Dots_Dash(nombreCategoria) + "_Codigo", nombreCategoria + " código", true));
                        headArticulo.Hijos.Add(new ReglaPropiedad("Linea." + StringUtils.QuitSpaces_Dots_Dash(nombreCategoria) + "_Valor", nombreCategoria + " valor", true));
                    }

                    // propiedades de los productos actuales
                    foreach (PropiedadProductoLOV lov in resultados)
                    {
                        // The label for a product property is its current values joined by
                        // StringUtils.Flatten with a comma separator, so the editor shows the
                        // values in use rather than a description. The key is built the same way
                        // as the category keys.
                        headArticulo.Hijos.Add(new ReglaPropiedad("Linea." + StringUtils.QuitSpaces_Dots_Dash(lov.Nombre), StringUtils.Flatten(lov.ValoresActuales, ","), true));
                    }
                    return headArticulo;
                }
            }
            catch (Exception e)
            {
                // Any failure, from the database, the manager or the tooltip helper, leaves
                // through the exception that BLExceptionHandler.HandleException returns.
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Returns a fixed tree without touching the database, so each call yields new objects with
        /// the same content. Group nodes carry false and leaves true. Each leaf key names an
        /// external system and a code separated by a comma, most with each part in double quotes,
        /// as in the Facebook page-like leaf.
        /// </summary>
        public List<ReglaPropiedad> GetPromocionesPropiedadesSistemasExternos()
        {
            return new List<ReglaPropiedad>() { 
                    new ReglaPropiedad("Redes Sociales", "Redes Sociales", false) 
                    {
                        Hijos = new List<ReglaPropiedad>() {
                            new ReglaPropiedad("Facebook", "Facebook", false){ 
                                Hijos = new List<ReglaPropiedad>() {
                                    new ReglaPropiedad("\"Facebook\",\"Page_Fan\"", "Like en Página", true),
                                }
                            }
                        }
                    },
                    new ReglaPropiedad("Convenios", "", false)
                    {
                        Hijos = new List<ReglaPropiedad>() {
                            new ReglaPropiedad("Groupon", "Groupon", false){
                                Hijos = new List<ReglaPropiedad>() {
                                    new ReglaPropiedad("Groupon,PROMO_LV_65", "Promoción PROMO_LV_65", true),
                                }
                            },
                            new ReglaPropiedad("ElPais", "El País", false){
                                Hijos = new List<ReglaPropiedad>() {
                                    new ReglaPropiedad("\"ElPais\",\"TarjetaValida\"", "Tarjeta Válida", true),
                                }
                            },
                            new ReglaPropiedad("LaNacion", "La Nación", false){
                                Hijos = new List<ReglaPropiedad>() {
                                    new ReglaPropiedad("\"LaNacion\", \"Tarj_Celeste\"", "Tarjeta Celeste", true),
                                    new ReglaPropiedad("\"LaNacion\", \"Tarj_Azul\"", "Tarjeta Azul", true),
                                }
                            },
                            new ReglaPropiedad("mileLio", "mileLio", false){
                                Hijos = new List<ReglaPropiedad>() {
                                    new ReglaPropiedad("\"mileLio\", \"CUPON_DTO\"", "Cupón de Descuento", true),                
                                }
                            }
                        }
                    }
            };
        }

        /// <summary>
        /// Removes a product property by name through ProductoCommonMgr and commits with
        /// SaveChanges in the same context, so nothing is saved if the manager throws. Errors are
        /// handled with the name of the Orden type as extra context.
        /// </summary>
        public void DeletePopiedadesProducto(string NombrePropiedad)
        {
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    new ProductoCommonMgr(ent, CallerUser, Empresa, Sucursal).DeletePropiedadProducto(NombrePropiedad);

                    ent.SaveChanges();
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e, typeof(Orden).Name); }
        }

        /// <summary>
        /// Builds a multi-line tooltip listing every member of enum E with the label that converter
        /// C gives it. The constraint struct, IConvertible still admits types such as int, so the
        /// IsEnum check rejects them with ArgumentException. C is created through
        /// Activator.CreateInstance, so it needs a public parameterless constructor.
        /// </summary>
        private string GetEnumToolTipForRules<E, C>() where E : struct, IConvertible where C : EnumLabelConverter
        {
            if (!typeof(E).IsEnum)
                throw new ArgumentException("E debe ser un Enum. Es un " + typeof(E).Name);

            string tip = "";
            C eConverter = Activator.CreateInstance(typeof(C)) as C;
            foreach (E temp in Enum.GetValues(typeof(E)))
            {
                string tItem = temp.ToString();
                // The converter is called with null target type, parameter and culture; a result
                // that is not a string becomes null.
                string tItemTraduccion = eConverter.Convert(temp, null, null, null) as string;
                 
                string item;
                // When the label matches the member name apart from case and surrounding spaces,
                // only the upper-cased label is listed; otherwise both are shown. For a member
                // Alta, a label 'alta' gives ALTA and a label 'High' gives Alta (High).
                if (StringUtils.EqualsIgnoreCaseTrimmed(tItem, tItemTraduccion))
                {
                    item = StringUtils.TrimOrEmpty(tItemTraduccion.ToUpper());
                }
                else
                {
                    item = String.Format("{0} ({1})", tItem, tItemTraduccion);
                }
                tip += item + "\n";
            }

            // Every item ends with a newline, so dropping the last character removes only the
            // trailing one. An enum with no members leaves tip empty, and Substring(0, -1) then
            // throws ArgumentOutOfRangeException.
            return tip.Substring(0, tip.Length - 1); // saco el ultimo \n
        }
        #endregion

        #region Promociones
        /// <summary>
        /// Both promotion lookups delegate to ReglasUtil, passing null as the only argument.
        /// </summary>
        public List<ReglaFuncion> GetPromocionesFunciones()
        {
            return ReglasUtil.GetPromocionesFunciones(null);
        }

        public List<ReglaFuncion> GetPromocionesAcciones()
        {
            return ReglasUtil.GetPromocionesAcciones(null);
        }
        #endregion

        #region Comisiones 
        /// <summary>
        /// Devuelve el grupo de comisiones de la sucursal en operacion en la fecha 
        /// </summary>
        public PromocionesGrupo GetGrupoComisionesSucursal(DateTime fecha,  QueryHelper qHelper = null)
        {
            // A caller can pass a QueryHelper to share its context. DisposeIfNeeded in finally
            // receives the same helper and context, so the release step runs on success and on
            // failure alike.
            MileLioEntities ent = GetContext(qHelper);
            try
            {
                 // The branch is the facade's Sucursal, read through GetEntityID, so Sucursal must
                 // be set before calling.
                 return new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).GetEffectiveComsGrupoReglas(fecha, Sucursal.GetEntityID());            
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
            finally
            {
                DisposeIfNeeded(qHelper, ent);
            }
        }

        /// <summary>
        /// Forwards the starting node and the number of levels unchanged; the context lives only
        /// for this call.
        /// </summary>
        public MileLio.Commons.ClassExplorerUtils.CallabeRuleMethod GetArbolFuncionesHijos(MileLio.Commons.ClassExplorerUtils.CallabeRuleMethod topNode,
           int cantNiveles)
        {
           
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    return new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).GetArbolFuncionesHijos(topNode, cantNiveles);                                
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
        }

        /// <summary>
        /// Compiles the rule with function checking on before anything is written, so a rule that
        /// fails to parse is never saved. The parser's message is carried into a BusinessException
        /// of type ERROR.
        /// </summary>
        public void SaveReglaComsion(Promocion e)
        {
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    try
                    {
                        new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).CompileComsRegla(e, true);
                    }
                    catch (RulesParserMainException pe)
                    {
                        throw new BusinessException(pe.Message, pe, ExceptionType.ERROR);
                    }

                    // Copies the company id from the navigation property when only the object was
                    // set, because the navigation is cleared next and the key must survive. A zero
                    // id with no Empresa stays zero.
                    if (e.IDEmpresa == 0 && e.Empresa != null)
                        e.IDEmpresa = e.Empresa.ID;

                    //no me deja saver en caso de que el context.Empresa sea distinto de e.Empresa...
                    e.Empresa = null;

                    ent.ApplyChanges(e);
                    ent.SaveChanges();

                    // AcceptChanges runs only after SaveChanges succeeds, so on failure the entity
                    // keeps its pending changes for another attempt. The caller's object comes
                    // back with Empresa null.
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            { throw BLExceptionHandler.HandleException(ex, e); }
        }

        /// <summary>
        /// Runs the same compilation as SaveReglaComsion with the caller's choice of function
        /// checking, but never calls SaveChanges, so nothing is persisted. Parser errors surface as
        /// a BusinessException.
        /// </summary>
        public void CompilarComision(Promocion e, bool chequearFuncionesValidas)
        {
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    try
                    {
                        new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).CompileComsRegla(e, chequearFuncionesValidas);                        
                    }
                    catch (RulesParserMainException pe)
                    {
                        throw new BusinessException(pe.Message, pe, ExceptionType.ERROR);
                    }
                }
            }
            catch (Exception ex)
            { throw BLExceptionHandler.HandleException(ex, e); }
        }

        /// <summary>
        /// Returns the commission computed by the manager without calling SaveChanges, so nothing
        /// in this context is persisted here. forTesting and the rule group are passed through
        /// unchanged.
        /// </summary>
        public PromocionAplicada GenerateComisionVendedor(Factura factura, EntityID<TipoEmpleado> tipoEmpleadoVendedor, PromocionesGrupo grupoReglas, List<VariableNegocio> variablesNegocio, bool forTesting)
        {
            try {
                using (MileLioEntities ent = CreateNewContext())
                {
                    return new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).GenerateComisionVendedor(factura, tipoEmpleadoVendedor, grupoReglas, variablesNegocio, forTesting);
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }            
        }

        /// <summary>
        /// Unlike GenerateComisionVendedor, this commits whatever the manager changed over the date
        /// range before returning the regenerated results. A failure in the manager or in
        /// SaveChanges skips the return and goes through the handler.
        /// </summary>
        public List<PromocionAplicada> ReGenerateComisionVendedor(DateTime fechaDesde, DateTime fechaHasta, EntityID<Usuario> idUsuarioVendedor, EntityID<Sucursal> sucursal, EntityID<TipoEmpleado> nuevoTipoEmpleadoVendedor)
          
        {
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    var res = new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal)
                        .ReGenerateComisiones(fechaDesde, fechaHasta, idUsuarioVendedor, sucursal, nuevoTipoEmpleadoVendedor);
                    ent.SaveChanges();
                    return res;
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
           
        }

        /// <summary>
        /// Same context handling as GetGrupoComisionesSucursal; returns the business variables in
        /// effect on fecha.
        /// </summary>
        public List<VariableNegocio> GetEffectiveVariablesNegocio(DateTime fecha, QueryHelper qHelper = null)
        {
            MileLioEntities ent = GetContext(qHelper);
            try
            {
                return new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).GetAllEffectiveVariablesNegocioForDate(fecha);
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
            finally
            {
                DisposeIfNeeded(qHelper, ent);
            }
        }

        #endregion

        #region RecalculoComisiones
        /// <summary>
        /// The nullable id is forwarded as is; how null is treated is left to the manager.
        /// </summary>
        public List<RecalculoComisionSelectionData> GetRecalculoComisiones(long? idRecalculoComision, QueryHelper qHelper = null)
        {
            MileLioEntities ent = GetContext(qHelper);
            try
            {
                return new ComisionesCommonMgr(ent, CallerUser, Empresa, Sucursal).GetRecalculoComisiones(idRecalculoComision);
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
            finally
            {
                DisposeIfNeeded(qHelper, ent);
            }
        }
        #endregion

        #region Calidad
       /// <summary>
       /// Uses a context of its own, created and disposed within the call.
       /// </summary>
       public List<Calidad> GetAllCalidadesHabilitadas(QueryHelper qHelper = null)
        {
            
            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    return new ProductoCommonMgr(ent, CallerUser, Empresa, Sucursal).GetAllCalidadesHabilitadas();
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
        }
        #endregion

        #region UnidadGestion

        /// <summary>
        /// Returns the manager's pair of lists directly; the context is disposed before the caller
        /// reads them.
        /// </summary>
        public Tuple<List<UnidadGestion>, List<UnidadGestion>> GetAllUnidadGestionYHabilitadas(QueryHelper qHelper = null)
        {

            try
            {
                using (MileLioEntities ent = CreateNewContext())
                {
                    return new ProductoCommonMgr(ent, CallerUser, Empresa, Sucursal).GetAllUnidadGestionHabilitadas();
                }
            }
            catch (Exception e)
            { throw BLExceptionHandler.HandleException(e); }
            
        }
        #endregion

    }


}
