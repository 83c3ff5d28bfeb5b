/*
 * Applies sales promotions to invoices. It finds the active sales promotion group for a branch,
 * runs each enabled and current promotion of a group through the singleton rule processor against
 * an invoice, and writes the resulting discounts or prices onto the invoice and its lines.
 * EjecutarPromociones first clears every earlier sales promotion from the invoice and its lines.
 * It then evaluates promotions by Orden, skips those disabled by an earlier promotion, and passes
 * each returned action to EjecutarAccionPromocionEnFactura. The remaining methods search, compile,
 * save and delete promotions and groups, refusing deletion when a promotion belongs to a group or
 * has already been applied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.CommisionsEngine;
using MileLio.ParserReglas;
using MileLio.Common.BL.ParamObjects;
using Brilania.PromocionesCommons;

namespace MileLio.Common.BL
{
    public class PromocionesCommonMgr : BLManager
    {
        [DebuggerStepThrough]
        public PromocionesCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        public PromocionesGrupo GetGrupoPromocionesSucursal(Sucursal sucursal)
        {
            // The time is read once so every bound is compared against the same instant. A group
            // matches when it is of type Ventas, its validity range contains now (a null
            // VigenciaHasta means no end) and the branch ID is among its Sucursales. The Include
            // calls eagerly load each promotion in the group and the promotions it disables, which
            // EjecutarPromociones later reads. If several groups match, FirstOrDefault returns one
            // with no ordering; it returns null when none match.
            DateTime now = DateTime.Now;

            if (sucursal == null)
                throw new ArgumentNullException("sucursal");

            //Busca el grupo vigente que corresponde a la sucursal especificada
            //y es de tipo venta.
            return Context.EmptyPromocionesGrupoSet
                .Include(x => x.PromocionesEnGrupo[0].Promocion)
                .Include(x => x.PromocionesEnGrupo[0].PromocionesDeshabilita[0].Promocion)
                .FirstOrDefault(g => g.tTipoPromocionComision == (int)TipoPromocionComision.Ventas
                            && g.VigenciaDesde <= now && (g.VigenciaHasta >= now || g.VigenciaHasta == null)
                            && g.Sucursales.Select(s => s.IDSucursal).Contains(sucursal.ID)
                        );
        }

        /// <summary>
        /// Ejecuta las promociones de la lista en la factura. 
        /// Al finalizar, modifica la factura y devuelve una lista con los mensajes a mostrar.
        /// </summary>
        /// <param name="factura">Factura a procesar.</param>
        /// <param name="promociones">Promociones a ejecutar.</param>
        /// <returns>Una lista con las acciones a mostrar.</returns>
        public EjecucionPromosResult EjecutarPromociones(Factura factura, List<PromocionEnGrupo> promociones, List<VariableNegocio> variablesNegocio)
        {
            var acciones = new List<string>();
            var promocionesAplicadas = new List<PromocionEnGrupo>();

            // The reset runs before the null check, so calling with null promociones still strips
            // earlier sales promotions. Setting discounts to 0 matters because
            // EjecutarAccionPromocionEnFactura only applies a discount larger than the current
            // one.
            factura.RemoveAllPromociones(TipoPromocionComision.Ventas);
            factura.DescuentoPromoReglas = 0;
            factura.FactorPuntosGeneradosPromociones = 1;
            // ToList takes a snapshot of the lines before each one is reset to no sales
            // promotions, zero discount and a points factor of 1.
            factura.Lineas.ToList().ForEach(x => { x.RemoveAllPromociones(TipoPromocionComision.Ventas); x.DescuentoPromoReglas = 0; x.FactorPuntosGeneradosPromociones = 1; });

            if (promociones == null)
                return new EjecucionPromosResult { AccionesAMostrar = acciones, PromocionesAplicadas = promocionesAplicadas };

            // One object container is built from the invoice and business variables and is shared
            // by every promotion evaluated below. DateFunctions is registered on it as a property
            // the rules can use.
            var contenedor = ProcesadorReglas.getInstance().CreateContenedorObjetos<VariableNegocio>(factura, variablesNegocio);
            contenedor.setProperty("DateFunctions", new RuleFunctions.DateFunctions());

            // Collects IDs of promotions disabled by promotions already evaluated. Order therefore
            // matters: a promotion is skipped only if one with a lower Orden disables it.
            var allPromosExcluidas = new List<long>();
            foreach (var pgrupo in promociones.Where(x => x.Promocion.Habilitada && x.Promocion.IsVigente).OrderBy(x => x.Orden))
            {
                if (allPromosExcluidas.Contains(pgrupo.IDPromocion))
                    continue;

                List<PromoAction> action = null;
                try
                {
                    // A null result means the rule produced no action, so the promotion is skipped
                    // without excluding anything.
                    action = ProcesadorReglas.getInstance().ExcecutePromo(pgrupo.Promocion, factura, contenedor);
                    if (action == null)
                        continue;
                }
                catch (Exception ex)
                {
                    // Any rule failure stops the whole run and is rethrown with the promotion
                    // name. Actions applied by earlier promotions remain on the invoice.
                    throw new BusinessException(String.Format("Error al ejecutar la regla de promoción {0}\n{1}",
                                                              pgrupo.Promocion.Nombre, ex.Message), ex,
                                                ExceptionType.ERROR);
                }

                // Only an action with ShowMessage false and a nonzero Discount triggers
                // exclusions, and it does so even if that action is then rejected because an
                // existing discount is larger. Message-only actions never exclude other
                // promotions.
                if (action.Any(x => x.ShowMessage == false && x.Discount != 0m))
                {
                    allPromosExcluidas.AddRange(pgrupo.PromocionesDeshabilita.Select(x => x.IDPromocion));
                }

                // A promotion whose several actions succeed is added to promocionesAplicadas once
                // per successful action.
                foreach (var act in action)
                {
                    // PromoID receives the group entry's ID, not IDPromocion.
                    act.PromoID = pgrupo.ID;
                    if (act.ShowMessage)
                        act.Message = pgrupo.Promocion.MensajePantalla;

                    //Ejecutar la acción en la factura
                    if (EjecutarAccionPromocionEnFactura(act, factura, pgrupo))
                        promocionesAplicadas.Add(pgrupo);

                    // The screen message is collected whether or not the action was actually
                    // applied to the invoice.
                    if (act.ShowMessage && !pgrupo.Promocion.MensajePantalla.IsNullOrWhiteSpace())
                        acciones.Add(pgrupo.Promocion.MensajePantalla);
                }
            }

            return new EjecucionPromosResult { AccionesAMostrar = acciones, PromocionesAplicadas = promocionesAplicadas };
        }

        /// <summary>
        /// Evalúa una acción y la ejecuta si es posible.
        /// </summary>
        /// <param name="action">Accion a ejecutar</param>
        /// <param name="factura">Factura en la que se evalúa</param>
        /// <returns>Si la acción pudo ser ejecutada o no.</returns>
        private bool EjecutarAccionPromocionEnFactura(PromoAction action, Factura factura, PromocionEnGrupo promocion)
        {
            // Each case returns true only when it changed the invoice or a line. The caller uses
            // that result to decide what counts as applied.
            switch (action.Action)
            {
                // The largest invoice-wide discount wins. For example, with 5 in place, an action
                // of 10 replaces it, while an action of 5 or 3 is rejected, so ties keep the
                // earlier promotion.
                case PromoActionsEnum.InvoiceDiscount:

                    //En el caso de existir un descuento por la totalidad de la factura, quedará aplicado el que se considere mayor
                    if (factura.DescuentoPromoReglas >= (double)action.Discount)
                        return false;

                    //Remover el descuento anterior si lo había
                    if (factura.DescuentoPromoReglas != 0)
                    {
                        // The earlier applied entry is found by matching its stored
                        // DescuentoAplicado against the current discount. Both values come from
                        // the same cast, so exact double equality finds it, and the first match is
                        // removed.
                        var dback = factura.PromocionesAplicadas.Where(x => x.DescuentoAplicado == factura.DescuentoPromoReglas).FirstOrDefault();
                        if (dback != null)
                            factura.PromocionesAplicadas.Remove(dback);
                    }

                    factura.DescuentoPromoReglas = (double)action.Discount;
                    factura.PromocionesAplicadas.Add(new PromocionAplicada { DescuentoAplicado = (double)action.Discount, FactorPuntosGenerados = 1, IDPromocion = promocion.IDPromocion, IDPromocionesGrupo = promocion.IDPromocionesGrupo });
                    return true;

                case PromoActionsEnum.ArticleDiscount:

                    // A line discount needs an article reference. Without one, or without a
                    // matching line, nothing is applied.
                    if (action.InvoiceArticleID != null)
                    {
                        // Equals is called on the action's ID, and only the first line with that
                        // article receives the discount.
                        var fl = factura.Lineas.Where(x => action.InvoiceArticleID.Equals(x.InvoiceArticleID)).FirstOrDefault();

                        if (fl == null)
                            return false;

                        //En el caso de existir un descuento en la línea, quedará aplicado el que se considere mayor
                        if (fl.DescuentoPromoReglas >= (double)action.Discount)
                            return false;

                        //Remover el descuento anterior si lo había
                        if (fl.DescuentoPromoReglas != 0)
                        {
                            var dback = fl.PromocionesAplicadas.Where(x => x.DescuentoAplicado == fl.DescuentoPromoReglas).FirstOrDefault();
                            if (dback != null)
                                fl.PromocionesAplicadas.Remove(dback);
                        }

                        fl.DescuentoPromoReglas = (double)action.Discount;
                        fl.PromocionesAplicadas.Add(new PromocionAplicada { DescuentoAplicado = (double)action.Discount, FactorPuntosGenerados = 1, IDPromocion = promocion.IDPromocion, IDPromocionesGrupo = promocion.IDPromocionesGrupo });
                        return true;
                    }
                    return false;

                case PromoActionsEnum.ArticlePrice:

                    if (action.InvoiceArticleID != null)
                    {
                        //Buscar la línea de la factura
                        var fl = factura.Lineas.Where(x => action.InvoiceArticleID.Equals(x.InvoiceArticleID)).FirstOrDefault();

                        if (fl == null)
                            return false;

                        // A price action replaces every earlier sales promotion on the line and
                        // resets its discount. Here action.Discount carries the new tax-included
                        // unit price, and that price is also what gets stored in
                        // DescuentoAplicado. Unlike discounts, it is not compared with any
                        // existing value, so a later price action overrides an earlier one.
                        fl.RemoveAllPromociones(TipoPromocionComision.Ventas);
                        fl.DescuentoPromoReglas = 0;
                        fl.PrecioUnitarioImpuestoInc = action.Discount;
                        fl.PromocionesAplicadas.Add(new PromocionAplicada { DescuentoAplicado = (double)action.Discount, FactorPuntosGenerados = 1, IDPromocion = promocion.IDPromocion, IDPromocionesGrupo = promocion.IDPromocionesGrupo });
                        return true;
                    }
                    return false;

                default:
                    // An action kind without a case here aborts the whole promotion run.
                    throw new ErrorDeProgramacionException("No se definió la acción " + action.Action.ToString());
            }
        }

        internal List<PromocionSelectionData> GetPromocionesByFilters(string nombre, TipoPromocionComision tipo)
        {
            // The name pattern is passed with a leading % wildcard. Results are filtered by the
            // given type and projected inside the query into PromocionSelectionData.
            var res = Context.EmptyPromocionSet.PropertiesWithORStartsWithUsingLikeIgnoreCase("%" + nombre, "Nombre")
                .Where(x => x.tTipoPromocionComision == (int)tipo)
                .Select(x => new PromocionSelectionData
                {
                    ID = x.IDPromocion,
                    Nombre = x.Nombre,
                    Descripcion = x.Descripcion,
                    Habilitada = x.Habilitada,
                    IDEmpresa = x.IDEmpresa,
                    Tipo = (TipoPromocionComision)x.tTipoPromocionComision
                });

            // The query runs here, when the list is materialized.
            return res.ToList();
        }

        public void SaveGrupoPromociones(PromocionesGrupo grupo)
        {
            // The whole group graph is handed to Context.ApplyChanges, with no validation in this
            // method.
            Context.ApplyChanges<PromocionesGrupo>(grupo);
        }

        internal ParsedRule CompilarPromocion(Promocion promo, bool chequearFuncionesValidas = true)
        {
            // Compilation is delegated to the rule processor singleton, and
            // chequearFuncionesValidas is forwarded unchanged.
            return ProcesadorReglas.getInstance().CompileRegla(promo, chequearFuncionesValidas);
        }

        /// <summary>
        /// Intenta eliminar la promoción del sistema y de las reglas que lo tengan asignada.
        /// </summary>
        /// <param name="idPromocion">ID de la promoción a eliminar.</param>
        public void DeletePromocion(EntityID<Promocion> idPromocion)
        {
            if (idPromocion == null)
                throw new ArgumentNullException("idPromocion");

            // PromocionesEnGrupo is eagerly included so the group-membership check below needs no
            // extra query.
            var promObj = Context.PromocionSet.Include(x => x.PromocionesEnGrupo)
                .Where(x => x.IDPromocion == idPromocion.ID).FirstOrDefault();

            if (promObj == null)
                throw new BusinessException(ResourceHelper.GetExceptionMsg("PromocionNotFound",
                    idPromocion.ID), ExceptionType.ERROR);

            if (promObj.PromocionesEnGrupo.Any())
            {
                // The group navigation is loaded only on this error path, so the message can name
                // the first group using the promotion.
                Context.LoadPropertiesIfNull(promObj, x => x.PromocionesEnGrupo[0].PromocionesGrupo);
                throw new BusinessException(ResourceHelper.GetExceptionMsg("PromocionUsedInGrupo",
                    promObj.PromocionesEnGrupo.First().PromocionesGrupo.Nombre), ExceptionType.VALIDATION);
            }

            // A promotion already recorded on any invoice or line cannot be deleted, which
            // preserves the applied history.
            if (Context.EmptyPromocionAplicadaSet.Where(x => x.IDPromocion == idPromocion.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("PromocionAplicada_CanNotDelete"), ExceptionType.VALIDATION);

            // DeleteObject only marks the entity as deleted in the context; the deletion reaches
            // the database when the context is saved.
            Context.DeleteObject(promObj);
        }

        public void DeletePromocionesGrupo(EntityID<PromocionesGrupo> entityID)
        {
            if (entityID == null)
                throw new ArgumentNullException("entityID");

            var grupo = Context.EmptyPromocionesGrupoSet.Where(x => x.IDPromocionesGrupo == entityID.ID).FirstOrDefault();

            if (grupo == null)
                throw new EntityNotFoundException(typeof(PromocionesGrupo), entityID.ID);

            // A group referenced by any applied promotion record is kept, even though its own
            // promotions are not checked here.
            if (Context.EmptyPromocionAplicadaSet.Where(x => x.IDPromocionesGrupo == entityID.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("PromocionAplicada_CanNotDelete"), ExceptionType.VALIDATION);

            Context.DeleteObject(grupo);
        }

        internal bool IsReglaPromocionUtilizada(EntityID<Promocion> regla)
        {
            // Returns true when any applied promotion references the ID, the same condition that
            // makes DeletePromocion refuse.
            return Context.EmptyPromocionAplicadaSet.Where(x => x.IDPromocion == regla.ID).Any();
        }
    }
}
