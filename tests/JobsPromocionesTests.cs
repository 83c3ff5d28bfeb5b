/*
 * Tests promotion rules through the branch facade. Regla builds an enabled, in-force sales rule
 * from a condition and an action text, and Factura builds a bare invoice with a total. Rules are
 * saved (optionally compiled first), ordered in a group, read back as group members and then run
 * on invoices with a list of business variables. Other tests save an invoice as a simulation and
 * read it back, and check with direct SQL counts what deleting a group removes. They also cover
 * exclusions between members and the refusal of rules that do not parse or use an unknown action.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 36: promotion rules, groups and business variables, run on an invoice through the facades.
    public class JobsPromocionesTests
    {
        /// <summary>
        /// Every rule gets a unique name from Db.Code and the fixture company. Habilitada and
        /// IsVigente are both true, so the rule is eligible without dates. The screen message is
        /// optional.
        /// </summary>
        static Promocion Regla(string condicion, string accion, string mensaje = null) => new Promocion
        {
            Nombre = Db.Code("Promo "), Descripcion = "Promo", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas,
            TextoCondicion = condicion, TextoAccion = accion, MensajePantalla = mensaje, Habilitada = true, IsVigente = true,
        };

        /// <summary>
        /// Only branch, currency, date and total are set, with no lines. The rules here test only
        /// Factura.Total.
        /// </summary>
        static Factura Factura(decimal total) => new Factura
        {
            IDSucursal = Db.Sucursal.ID, IDMoneda = Db.Moneda.ID, FechaDocumento = DateTime.Now, TotalFinalIVAIncl = total,
        };

        [Fact]
        public void PromotionOfASavedGroupDiscountsAnInvoiceOverABusinessVariable()
        {
            var b = Db.Branch;
            // The variable name is unique per run through Db.Tag, so a condition that names it
            // reads only this run's value of 100.
            var tope = "TOPE_T" + Db.Tag;
            var variable = new VariableNegocio { Nombre = tope, ValorNum = 100, ValidoDesde = DateTime.Today, IDEmpresa = Db.Empresa.ID };
            Db.Server.SaveValoresVariableNegocio(new List<VariableNegocio> { variable }, new List<VariableNegocio>());
            Assert.Equal(100m, b.GetVariablesNegocioByFilters(tope).Single().UltimoValorNum);

            // The condition refers to the variable by name. This rule is compiled before saving;
            // the second rule is saved without an explicit compile.
            var diez = Regla("Factura.Total > " + tope, "AplicarDescuentoFactura(10)", "Diez por ciento");
            b.CompilarPromocion(diez, true);
            b.SaveReglaPromocion(diez);
            var cinco = Regla("Factura.Total > 50", "AplicarDescuentoFactura(5)");
            b.SaveReglaPromocion(cinco);
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Grupo "), Descripcion = "Verano", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas,
                VigenciaDesde = DateTime.Today.AddDays(-1),
            };
            // Orden sets the order of the two members: 1 for the 10% rule and 2 for the 5% rule.
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = diez.ID, Orden = 1 });
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = cinco.ID, Orden = 2 });
            b.SaveGrupoPromociones(grupo);

            // Members are read back for both rule IDs with their Promocion loaded, which
            // EjecutarPromociones needs to run them.
            var promos = b.GetPromocionesEnGrupo(grupo.GetEntityID(), new List<EntityID<Promocion>> { diez.GetEntityID(), cinco.GetEntityID() }, null);
            Assert.Equal(2, promos.Count);
            Assert.All(promos, x => Assert.NotNull(x.Promocion));

            var variables = new List<VariableNegocio> { variable };
            var grande = Factura(150);
            // For a total of 150 both conditions hold (150 > 100 and 150 > 50). The test expects
            // only the Orden 1 rule to apply, giving a discount of 10, and no action to show on
            // screen.
            var r = b.EjecutarPromociones(grande, promos, variables);
            Assert.Equal(10, grande.DescuentoPromoReglas);
            Assert.Empty(r.AccionesAMostrar);
            Assert.Equal(diez.ID, grande.PromocionesAplicadas.Single().IDPromocion);
            // Under the variable's value only the second rule holds.
            var chica = Factura(80);
            // For 80 the first condition fails (80 > 100 is false) and the second holds (80 > 50),
            // so the discount is 5 and only that rule is recorded.
            b.EjecutarPromociones(chica, promos, variables);
            Assert.Equal(5, chica.DescuentoPromoReglas);
            Assert.Equal(cinco.ID, chica.PromocionesAplicadas.Single().IDPromocion);

            // The back office keeps the promoted invoice as a simulation and reads it back.
            Db.Parametro(Db.Sucursal, Commons.Properties.ParametrosCodes.TXT_LIN_FACTURA, "{0};SKUEmpresa.SKU.Producto.Nombre");
            // A unique number with series "SIM" lets the simulation be found again by date, series
            // and number.
            var numero = long.Parse(Db.Tag);
            grande.SerieInterna = "SIM";
            grande.NumeroInterno = numero;
            grande.IDTipoDocumento = Db.TipoDocumento.ID;
            // The seller is set to the admin, and the read-back cashier ID is expected to be the
            // admin's ID.
            grande.IDVendedor = Db.Admin.ID;
            grande.Sucursal = Db.Server.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            grande.Sucursal.Empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            Db.Server.CreateSimulacionFactura(grande);
            var simulada = Db.Server.GetFacturasSimulacion(DateTime.Today, DateTime.Today, "SIM", numero).Single().Factura;
            // The simulation keeps the total of 150. The promotion discount is held in
            // DescuentoPromoReglas, not taken off TotalFinalIVAIncl.
            Assert.Equal(150m, simulada.TotalFinalIVAIncl);
            Assert.Equal(Db.Admin.ID, simulada.IDCajero);
        }

        [Fact]
        public void SimulatedInvoiceIsReadBackWithItsLinesAndTheirSaleUnit()
        {
            // The invoice-line text parameter is set for the branch before the simulation is
            // saved, as in the test above.
            Db.Parametro(Db.Sucursal, Commons.Properties.ParametrosCodes.TXT_LIN_FACTURA, "{0};SKUEmpresa.SKU.Producto.Nombre");
            var f = JobsVentasTests.Venta.Nueva(Db.TipoDocumento, JobsVentasTests.Venta.Sku(100));
            f.SerieInterna = "SIL";
            f.NumeroInterno = long.Parse(Db.Tag);
            f.Sucursal = Db.Server.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            f.Sucursal.Empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            Db.Server.CreateSimulacionFactura(f);
            // The only line read back must carry the catalogue unit as its sale unit and the same
            // line total as the saved invoice.
            var linea = Db.Server.GetFacturasSimulacion(DateTime.Today, DateTime.Today, "SIL", f.NumeroInterno).Single().Factura.Lineas.Single();
            Assert.Equal(JobsCatalogoTests.Catalogo.M.Unidad.ID, linea.UnidadVenta.ID);
            Assert.Equal(f.Lineas.Single().TotalLinea, linea.TotalLinea);
        }

        [Fact]
        public void GroupHoldingARuleIsDeletedWithItsMembers()
        {
            var b = Db.Branch;
            // A 22% tax is saved for the plan's instalment interest. The card is saved with one
            // three-instalment plan, which is then re-read by ID.
            var iva = new Impuesto { Codigo = Db.Code("IVA"), Nombre = Db.Code("IVA intereses "), Tasa = 22, Tipo = "IVA" };
            Db.Server.SaveImpuesto(iva);
            var tarjeta = new TarjetaCredito { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), Financiera = new Financiera() };
            tarjeta.PlanesPagos.Add(new PlanPagos { Nombre = Db.Code("Plan "), Cuotas = 3, IDEmpresa = Db.Empresa.ID, IDImpuestoIvaInteres = iva.ID });
            Db.Server.SaveTarjetaCreditoList(new List<TarjetaCredito> { tarjeta }, new List<TarjetaCredito>());
            var plan = Db.Server.GetObjectByID<PlanPagos>(tarjeta.PlanesPagos.Single().ID);
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Grupo "), Descripcion = "Baja", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas, VigenciaDesde = DateTime.Today,
            };
            var reglas = new[] { Regla("Factura.Total > 50", "AplicarDescuentoFactura(5)"), Regla("Factura.Total > 90", "AplicarDescuentoFactura(9)") };
            foreach (var regla in reglas)
            {
                b.SaveReglaPromocion(regla);
                // Orden is the member count plus one, so the two rules get orders 1 and 2.
                grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = regla.ID, Orden = grupo.PromocionesEnGrupo.Count + 1 });
            }
            // The first rule excludes the second, which disables a card plan.
            grupo.PromocionesEnGrupo[0].PromocionesDeshabilita.Add(grupo.PromocionesEnGrupo[1]);
            // The second member is both excluded by the first and linked to the plan, so deleting
            // the group has to clear both link tables.
            grupo.PromocionesEnGrupo[1].PlanesPagosDeshabilita.Add(plan);
            b.SaveGrupoPromociones(grupo);

            // Members, exclusions and plan links of the group; its rules and the plan.
            Func<string> filas = () =>
            {
                // Five counts in one query: members of the group, exclusions pointing at the
                // second member, links of the plan, the two rules, and the plan row.
                using (var cn = new SqlConnection(Db.Sql))
                {
                    cn.Open();
                    var cmd = new SqlCommand("SELECT (SELECT COUNT(*) FROM Promocion_En_Grupo WHERE ID_Promociones_Grupo = @g), "
                        + "(SELECT COUNT(*) FROM Promocion_En_Grupo_Promocion_En_Grupo WHERE ID_Promocion_En_Grupo_Promociones_Deshabilita = @m), "
                        + "(SELECT COUNT(*) FROM Plan_Pagos_Promocion_En_Grupo WHERE ID_Plan_Pagos = @p), "
                        + "(SELECT COUNT(*) FROM Promocion WHERE ID_Promocion IN (@r1, @r2)), (SELECT COUNT(*) FROM Plan_Pagos WHERE ID_Plan_Pagos = @p)", cn);
                    cmd.Parameters.AddWithValue("@g", grupo.ID);
                    cmd.Parameters.AddWithValue("@m", grupo.PromocionesEnGrupo[1].ID);
                    cmd.Parameters.AddWithValue("@p", plan.ID);
                    cmd.Parameters.AddWithValue("@r1", reglas[0].ID);
                    cmd.Parameters.AddWithValue("@r2", reglas[1].ID);
                    using (var r = cmd.ExecuteReader())
                    {
                        r.Read();
                        // The five columns become Int64 values joined by spaces, so one string
                        // comparison checks all of them.
                        return string.Join(" ", Enumerable.Range(0, 5).Select(i => Convert.ToInt64(r[i])));
                    }
                }
            };
            // Before deletion: two members, one exclusion, one plan link, both rules and the plan.
            Assert.Equal("2 1 1 2 1", filas());

            Db.Server.DeletePromocionesGrupo(grupo.GetEntityID());
            Assert.DoesNotContain(Db.Server.GetAllPromocionesGrupo(null), x => x.ID == grupo.ID);
            Assert.Empty(b.GetPromocionesEnGrupo(grupo.GetEntityID(), reglas.Select(x => x.GetEntityID()).ToList(), null));
            // After deletion the members, exclusion and plan link are gone. The rules and the plan
            // remain.
            Assert.Equal("0 0 0 2 1", filas());
        }

        [Fact]
        public void TwoRulesOfAGroupExcludeTheSameThirdOne()
        {
            var b = Db.Branch;
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Grupo "), Descripcion = "Excluye", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas, VigenciaDesde = DateTime.Today,
            };
            var reglas = new List<Promocion>();
            // The rules need a total above 1, 2 and 3 and give discounts of 1, 2 and 3, with Orden
            // equal to i.
            for (int i = 1; i <= 3; i++)
            {
                reglas.Add(Regla("Factura.Total > " + i, "AplicarDescuentoFactura(" + i + ")"));
                b.SaveReglaPromocion(reglas.Last());
                grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = reglas.Last().ID, Orden = i });
            }
            grupo.PromocionesEnGrupo[0].PromocionesDeshabilita.Add(grupo.PromocionesEnGrupo[1]);
            // The first and third members both exclude the second. This checks that one member can
            // be excluded twice within a group.
            grupo.PromocionesEnGrupo[2].PromocionesDeshabilita.Add(grupo.PromocionesEnGrupo[1]);
            b.SaveGrupoPromociones(grupo);

            // Members are sorted by Orden so that the indexes match the rules list.
            var leidas = b.GetPromocionesEnGrupo(grupo.GetEntityID(), reglas.Select(x => x.GetEntityID()).ToList(), null).OrderBy(x => x.Orden).ToList();
            Assert.Equal(reglas[1].ID, leidas[0].PromocionesDeshabilita.Single().IDPromocion);
            // The excluded member has no exclusions of its own, so an exclusion is not mirrored
            // back onto it.
            Assert.Empty(leidas[1].PromocionesDeshabilita);
            Assert.Equal(reglas[1].ID, leidas[2].PromocionesDeshabilita.Single().IDPromocion);
        }

        [Fact]
        public void RuleThatDoesNotParseOrHasNoKnownActionIsRefusedWithTheParsersMessage()
        {
            var b = Db.Branch;
            // A condition missing its right operand is refused on save, and the rule's ID stays 0
            // because nothing was stored.
            var mala = Regla("Factura.Total >", "AplicarDescuentoFactura(10)");
            var ex = Assert.Throws<BusinessException>(() => b.SaveReglaPromocion(mala));
            Assert.Equal(0, mala.ID);
            // Compiling the same rule with false also throws a BusinessException.
            Assert.Throws<BusinessException>(() => b.CompilarPromocion(mala, false));
            var regalo = Regla("Factura.Total > 1", "Regalar(10)");
            // A condition that parses but uses an unknown action is refused with the action's name
            // in the message, and a search by name finds no saved rule.
            Assert.Contains("Regalar", Assert.Throws<BusinessException>(() => b.SaveReglaPromocion(regalo)).Message);
            Assert.DoesNotContain(b.GetPromocionesByFilters(regalo.Nombre, TipoPromocionComision.Ventas), x => x.Nombre == regalo.Nombre);
            Assert.False(string.IsNullOrEmpty(ex.Message));
        }
    }
}
