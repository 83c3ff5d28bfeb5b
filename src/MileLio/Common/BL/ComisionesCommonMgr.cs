/*
 * Computes salesperson commissions on invoices from rule groups that are in force on a date. The
 * group for an invoice's date and branch is looked up first, its rules are filtered by rule type
 * and employee type and sorted by commission percentage, highest first, and the rule processor
 * singleton picks the rule that applies, which is wrapped in a PromocionAplicada.
 * ReGenerateComisiones repeats this for every invoice in a date range. It removes the old
 * salesperson commission rows, stores the new one on the invoice and links each invoice to one
 * RecalculoComision record. The remaining queries feed the rules (business variables) and list
 * past recalculations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Brilania.PromocionesCommons;
using Brilania.PromocionesCommons.Interfaces;
using MileLio.Entities;
using MileLio.CommisionsEngine;
using MileLio.Commons.Utils;
using MileLio.Commons.ClassExplorerUtils;



namespace MileLio.Common.BL
{
    public class ComisionesCommonMgr : BLManager
    {
        public ComisionesCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }


        #region  Reglas

        /// <summary>
        /// Only runs the rule's condition text through the inherited parser's tree builder; nothing
        /// is returned or stored here.
        /// </summary>
        internal void CompileComsRegla(Promocion regla, bool chequearFuncionesValidas = true)
        {
            parser.GenerarArbol(regla.TextoCondicion);
        }

        #endregion

        #region Comisiones
        internal PromocionAplicada GenerateComisionVendedor(Factura factura, EntityID<TipoEmpleado> tipoEmpleado, PromocionesGrupo grupoReglas, List<VariableNegocio> variablesNegocio, bool forTesting)
        {
            var pg = grupoReglas;
            // A missing group means no commission, and the caller treats null as "no rule
            // applied".
            if (pg == null)
                return null;

            List<PromocionEnGrupo> reglasRelacionadas = GetAllEffectiveComsReglas(TipoReglaComision.FACTURA_VENDEDOR, tipoEmpleado, pg);

            // The list handed over holds employee-specific rules first, then general ones, all
            // stable-sorted by PtajeComision descending. With equal percentages, a specific rule
            // stays ahead of a general one.
            var regla = (PromocionEnGrupo)ProcesadorReglas.getInstance().GetComsReglaThatApplies(factura, reglasRelacionadas, variablesNegocio);
            if (regla != null)
            {
                // The test variant carries only the percentage and the rule, so it has no invoice,
                // group or promotion links to persist.
                if (forTesting)
                {
                    return new PromocionAplicada()
                    {
                        DescuentoAplicado = regla.Comision,
                        PromocionEnGrupoAux = regla
                    };
                }
                else
                {
                    // An explicit employee type wins; otherwise the rule's own type is kept, which
                    // is null for a general rule.
                    var idTipoEmpleado = tipoEmpleado != null ? (long?)tipoEmpleado.ID : regla.IDTipoEmpleado;
                    return new PromocionAplicada()
                    {
                        DescuentoAplicado = regla.Comision,
                        FactorPuntosGenerados = 1,
                        IDPromocionesGrupo = regla.IDPromocionesGrupo,
                        PromocionesGrupo = regla.PromocionesGrupo,
                        IDPromocion = regla.IDPromocion,
                        Promocion = regla.Promocion,
                        IDTipoEmpleado = idTipoEmpleado,
                        PtajePagaTercero = regla.PtajePagaTercero,
                        Factura = factura
                    };
                }
            }

            return null;
        }
        internal decimal CalculateComision(Factura factura, decimal comisionAAplicar)
        {
            // Percentage of the VAT-inclusive total: a total of 1250 with a commission of 4 gives
            // 1250 * 4 / 100 = 50.
            return (factura.TotalFinalIVAIncl * comisionAAplicar) / 100; ;
        }

        /// <summary>
        ///     El fechaDesde y fechaHasta apuntan a la fecha del documento
        /// </summary>
        internal List<PromocionAplicada> ReGenerateComisiones(DateTime fechaDesde, DateTime fechaHasta, EntityID<Usuario> idUsuarioVendedor, EntityID<Sucursal> sucursal, EntityID<TipoEmpleado> nuevoTipoEmpleadoVendedor)
        {
            var listaComisionesTotales = new List<PromocionAplicada>();

            //Filtro facturas
            var qfac = Context.EmptyFacturaSet.Where(x => x.Suspendida == false && x.FechaDocumento >= fechaDesde && x.FechaDocumento <= fechaHasta);
            if (idUsuarioVendedor != null)
            {
                qfac = qfac.Where(x => x.IDVendedor == idUsuarioVendedor.ID);
            }
            if (sucursal != null)
            {
                qfac = qfac.Where(x => x.IDSucursal == sucursal.ID);
            }
            var idsFacturas = qfac.Select(x => x.IDDocumento).ToList();

            //No tengo facturas
            if (!idsFacturas.Any())
            {
                // Returning here happens before the RecalculoComision record is built, so an empty
                // range leaves no recalculation entry.
                return new List<PromocionAplicada>();
            }

            //Recalculo
            var m = new FacturacionCommonMgr(Context, this.CallerUser, this.Empresa, Sucursal);
            // Invoices are reloaded by id through the billing manager so each one comes with the
            // data commission generation reads.
            List<Factura> facturas = m.GetFacturasForFacturacion(idsFacturas);

            // The record keeps the filters used; a filter that was not given is stored as null.
            var rc = new RecalculoComision()
            {
                IDSucursal = sucursal != null ? (long?)sucursal.ID : null,
                IDUsuarioVendedor = idUsuarioVendedor.GetIDOrNull(),
                FechaDesde = fechaDesde,
                FechaHasta = fechaHasta,
                IDTipoEmpleado = nuevoTipoEmpleadoVendedor != null ? (long?)nuevoTipoEmpleadoVendedor.ID : null
            };

            // Registered once; every invoice reprocessed below points back to this same record.
            Context.ApplyChanges(rc);

            foreach (Factura factura in facturas)
            {
                //Obtengo Grupo de reglas efectivo en la fecha de la factura
                PromocionesGrupo grupoReglas = GetEffectiveComsGrupoReglas(factura.FechaDocumento, new EntityID<Sucursal>(factura.IDSucursal));

                // obtengo las variables de negocio que aplican para este grupo de reglas
                var variablesNegocio = GetAllEffectiveVariablesNegocioForDate(factura.FechaDocumento);

                //Cargo la propiedad de Comisiones
                Context.LoadPropertiesIfNull(factura,
                    x => x.PromocionesAplicadas);


                //Borro las comisiones existentes
                foreach (var promAplicada in factura.PromocionesAplicadas.Where(x => x.Promocion.tTipoPromocionComision == (int)TipoPromocionComision.ComisionAlVendedor).ToList())
                {
                    // Only salesperson commission rows are removed; other applied promotions stay.
                    // The ToList above takes a snapshot so deleting does not alter the collection
                    // being iterated.
                    Context.DeleteObject(promAplicada);
                }


                //Obtengo el tipo de empleado para usar en las promociones
                //se va a usar el tipo de empleado que se pasa por parametro si es que existe, sino se usa el que ya esta asignado a la factura
                var tipoEmpleado = nuevoTipoEmpleadoVendedor != null ? nuevoTipoEmpleadoVendedor : IDsHelper.GetEntityID(factura.TipoEmpleadoVendedor);

                //Genero e inserto la nueva comision
                var comisionAplicada = GenerateComisionVendedor(factura, tipoEmpleado, grupoReglas, variablesNegocio, false);
                // With no applicable rule, the invoice's commission is reset to 0 and its colour
                // cleared, so stale values from an earlier run do not survive.
                if (comisionAplicada == null)
                {
                    factura.ComisionVendedorColor = null;
                    factura.ComisionVendedor = 0.0;
                }
                else
                {
                    listaComisionesTotales.Add(comisionAplicada);
                    Context.ApplyChanges(comisionAplicada);
                    // The invoice keeps the applied percentage and the colour of the rule's
                    // promotion for display.
                    factura.ComisionVendedorColor = comisionAplicada.Promocion.Color;
                    factura.ComisionVendedor = comisionAplicada.DescuentoAplicado;
                }

                //Indico en la factura el Recalculo que genero este cambio
                factura.RecalculoComision = rc;
                Context.ApplyChanges(factura);
            }

            return listaComisionesTotales;
        }

        #endregion

        #region Auxiliares
        internal CallabeRuleMethod GetArbolFuncionesHijos(CallabeRuleMethod topNode, int cantNiveles)
        {

            // Fills the children of topNode down to cantNiveles levels in place; the same node is
            // returned for chaining.
            ProcesadorReglas.getInstance().CreateChildMethodsStructure(topNode, cantNiveles);
            return topNode;
        }
        #endregion

        #region Queries
        internal PromocionesGrupo GetEffectiveComsGrupoReglas(DateTime d, EntityID<Sucursal> sucursal)
        {
            var q = Context.EmptyPromocionesGrupoSet
                .Include(g => g.PromocionesEnGrupo[0].Promocion)
                .Where(g =>
                    g.tTipoPromocionComision == (int)TipoPromocionComision.ComisionAlVendedor &&
                    g.VigenciaDesde <= d &&
                    (g.VigenciaHasta >= d || g.VigenciaHasta == null));
            if (sucursal != null)
            {
                // Without a branch, groups of any branch qualify.
                q = q.Where(g => g.Sucursales.Select(s => s.IDSucursal).Contains(sucursal.ID));
            }

            return q.FirstOrDefault();
        }
        internal List<PromocionEnGrupo> GetAllEffectiveComsReglas(DateTime d, Sucursal sucursal, TipoReglaComision tipoReglaComision, TipoEmpleado tipoEmpleado)
        {
            var comisionesGenerales = new List<PromocionEnGrupo>(15);
            // The group can be null when none is in force on d. An empty
            // rule list is returned then.
            var reglas = this.GetEffectiveComsGrupoReglas(d, IDsHelper.GetEntityID(sucursal));
            if (reglas == null)
                return comisionesGenerales;

            //reglas Generales
            foreach (var b in reglas.PromocionesEnGrupo)
            {
                if (b.Promocion.TipoComision == tipoReglaComision)
                {
                    // Skips a rule that is already in the list, so the same PromocionEnGrupo is
                    // not added twice.
                    if (!comisionesGenerales.Contains(b))
                    {
                        comisionesGenerales.Add(b);
                    }
                }
            }

            //filtro y ordeno
            var q = comisionesGenerales.Where(x => (!x.IDTipoEmpleado.HasValue || tipoEmpleado == null || x.IDTipoEmpleado == tipoEmpleado.ID))
                        .OrderByDescending(x => x.PtajeComision)
                        .ToList();
            return q;
        }
        /// <summary>
        /// grupoReglas must not be null. When tipoEmpleado is null, only general rules are
        /// returned, unlike the overload above, which then keeps every rule.
        /// </summary>
        internal List<PromocionEnGrupo> GetAllEffectiveComsReglas(TipoReglaComision tipoReglaComision, EntityID<TipoEmpleado> tipoEmpleado, PromocionesGrupo grupoReglas)
        {
            var reglas = new List<PromocionEnGrupo>(15);

            //filtra reglas segun tipo de empleado
            if (tipoEmpleado != null)
            {
                reglas.AddRange(grupoReglas.PromocionesEnGrupo.Where(x => x.Promocion.TipoComision == tipoReglaComision && x.IDTipoEmpleado == tipoEmpleado.ID));
            }

            //filtra comisiones que no aplican al tipo de empleado o rol tipo de empleado
            var listaAux = grupoReglas.PromocionesEnGrupo.Where(x =>
                    x.Promocion.TipoComision == tipoReglaComision &&
                    x.IDTipoEmpleado == null &&
                    !reglas.Contains(x));

            reglas.AddRange(listaAux);

            return reglas.OrderByDescending(x => x.PtajeComision).ToList();
        }
        public List<VariableNegocio> GetAllEffectiveVariablesNegocioForDate(DateTime d)//toda variable de negocio que sea efectiva en la fecha d
        {
            // Excludes deleted variables and those outside their validity window; a null
            // ValidoHasta means no end date.
            return this.Context.EmptyVariableNegocioSet
                .Where(v =>
                    v.Borrado == false &&
                    v.ValidoDesde <= d &&
                    (v.ValidoHasta >= d || v.ValidoHasta == null))
                .ToList();
        }

        internal List<string> GetAllNombreVariablesDeNegocioHabilitadas()
        {
            // Validity dates are ignored here, so names of variables not yet in force or already
            // expired are included.
            return Context.VariableNegocioSet.Where(v => v.Borrado == false).Select(v => v.Nombre).ToList();
        }

        internal List<RecalculoComisionSelectionData> GetRecalculoComisiones(long? idRecalculoComision)
        {
            // A null id lists every recalculation; otherwise at most the matching one.
            var q = Context.EmptyRecalculoComisionSet.Select(rc => rc);

            if (idRecalculoComision != null)
            {
                q = q.Where(x => x.IDRecalculoComision == idRecalculoComision.Value);
            }

            // The projection runs in the query, and CantFacturasAfectadas counts the invoices
            // linked to each recalculation through its Facturas collection.
            var datosRecalculo = q.Select(rc => new RecalculoComisionSelectionData
                                {
                                    NombreSucursal = rc.Sucursal.Nombre,
                                    NombreVendedor = rc.Usuario.NombreUsuario,
                                    FechaDesde = rc.FechaDesde,
                                    FechaHasta = rc.FechaHasta,
                                    Puesto = rc.TipoEmpleado.Nombre,
                                    IDUsuarioProceso = rc.UsrCreacion,
                                    FechaCreacion = rc.FechaCreacion,
                                    CantFacturasAfectadas = rc.Facturas.Count
                                }).ToList();

            //Obtengo los posibles idUsuarios
            var idsUsuarioCreacion = datosRecalculo.Select(x => x.IDUsuarioProceso).Distinct();

            //identifico usuarios
            var nombresUsuario = Context.EmptyUsuarioSet.Where(x => idsUsuarioCreacion.Contains(x.IDUsuario))
                .Select(x => new { x.IDUsuario, x.NombreUsuario })
                .ToDictionary(x => x.IDUsuario);

            datosRecalculo.ForEach(x =>
            {
                // The dictionary indexer throws KeyNotFoundException if a creator id has no
                // matching user.
                x.NombreUsuarioProceso = nombresUsuario[x.IDUsuarioProceso].NombreUsuario;
            });

            return datosRecalculo;
        }

        #endregion
    }
}
