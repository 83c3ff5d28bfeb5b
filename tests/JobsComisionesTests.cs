/*
 * Drives seller commission rules, promotion groups, branch targets and the daily sales plan
 * through Db.Branch and Db.Server. Regla builds an enabled, current seller commission rule whose
 * condition is an expression over the invoice. Factura builds an unsaved invoice holding little
 * more than a total, so GenerateComisionVendedor can be tried against several totals. Rules are
 * saved before the group that lists them, since each PromocionEnGrupo points at a rule object. The
 * plan test writes its configuration straight into PLAN_VENTA_DIARIA_CONFIG with ADO.NET, so the
 * import can map the plan's category code.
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
    // Job 37: salesperson commissions, branch targets and the daily sales plan, through the facades.
    public class JobsComisionesTests
    {
        /// <summary>
        /// Every rule is a FACTURA_VENDEDOR seller commission with a fresh Db.Code name; only the
        /// condition text changes between callers.
        /// </summary>
        static Promocion Regla(string condicion) => new Promocion
        {
            Nombre = Db.Code("Comision "), Descripcion = "Comision", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.ComisionAlVendedor,
            TipoComision = TipoReglaComision.FACTURA_VENDEDOR, TextoCondicion = condicion, Habilitada = true, IsVigente = true, Color = "Green",
        };

        /// <summary>
        /// Not saved; it carries branch, currency, date and total, which is all a condition written
        /// over Factura.Total reads here.
        /// </summary>
        static Factura Factura(decimal total) => new Factura
        {
            IDSucursal = Db.Sucursal.ID, IDMoneda = Db.Moneda.ID, FechaDocumento = DateTime.Now, TotalFinalIVAIncl = total,
        };

        [Fact]
        public void SellerEarnsTheHighestCommissionWhoseRuleTheInvoiceMeets()
        {
            var b = Db.Branch;
            var alta = Regla("Factura.Total > 100");
            // Only alta is compiled explicitly; base_ goes straight to the save, so a valid
            // condition is accepted either way.
            b.CompilarComision(alta, true);
            b.SaveReglaComsion(alta);
            var base_ = Regla("Factura.Total > 0");
            b.SaveReglaComsion(base_);
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Comisiones "), Descripcion = "Comisiones", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.ComisionAlVendedor,
                VigenciaDesde = DateTime.Today.AddDays(-1),
            };
            // The rule at Orden 1 pays 1 and the rule at Orden 2 pays 4, with Comision and
            // PtajeComision set alike.
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { Promocion = base_, Comision = 1, PtajeComision = 1, Orden = 1 });
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { Promocion = alta, Comision = 4, PtajeComision = 4, Orden = 2 });
            b.SaveGrupoPromociones(grupo);

            // A total of 150 meets both ">0" and ">100", and the result is 4 from alta: the
            // highest commission wins, not the first by Orden.
            var grande = Factura(150);
            var comision = b.GenerateComisionVendedor(grande, Db.TipoEmpleado.GetEntityID(), grupo, null, false);
            Assert.Equal(4, comision.DescuentoAplicado);
            Assert.Equal(alta.ID, comision.IDPromocion);
            Assert.Equal(grupo.ID, comision.IDPromocionesGrupo);
            Assert.Equal(Db.TipoEmpleado.ID, comision.IDTipoEmpleado);
            // The commission keeps a reference to the very invoice passed in.
            Assert.Same(grande, comision.Factura);
            // A total of 80 meets only ">0" and gets 1, even with no employee type; a total of 0
            // meets neither rule and gives null rather than a zero commission.
            Assert.Equal(1, b.GenerateComisionVendedor(Factura(80), null, grupo, null, true).DescuentoAplicado);
            Assert.Null(b.GenerateComisionVendedor(Factura(0), null, grupo, null, false));
        }

        [Fact]
        public void CommissionOfASaleIsListedWithItsInvoice()
        {
            var b = Db.Branch;
            var regla = Regla("Factura.Total > 0");
            b.SaveReglaComsion(regla);
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Comisiones "), Descripcion = "Comisiones", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.ComisionAlVendedor,
                VigenciaDesde = DateTime.Today.AddDays(-1),
            };
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { Promocion = regla, Comision = 3, PtajeComision = 3, Orden = 1 });
            b.SaveGrupoPromociones(grupo);

            // The POS works out the seller's commission before it closes the sale.
            var factura = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(70));
            // The commission is worked out on the unsaved invoice, then copied onto its
            // ComisionVendedor fields so closing the sale stores them.
            var comision = b.GenerateComisionVendedor(factura, Db.TipoEmpleado.GetEntityID(), grupo, null, true);
            factura.ComisionVendedor = comision.DescuentoAplicado;
            factura.ComisionVendedorColor = regla.Color;
            var vendida = JobsVentasTests.Venta.Cerrar(factura).Item2;

            // Single on the document ID picks this sale out of any other commissions generated at
            // the branch today.
            var fila = Db.Server.GetComisionesGeneradas(Db.Sucursal.GetEntityID(), DateTime.Today, DateTime.Today, null, Db.TipoEmpleado.ID, false)
                .Single(x => x.IDDocumento == vendida.ID);
            Assert.Equal(3, fila.ComisionVendedor);
            Assert.Equal("Green", fila.ComisionVendedorColor);
            Assert.Equal(vendida.TotalFinalIVAIncl, fila.TotalFinalIVAInc);
            Assert.Equal(Db.Admin.NombreUsuario, fila.Vendedor);
            // One SKU was sold, so the row counts one article.
            Assert.Equal(1, fila.TotalArticulos);
        }

        [Fact]
        public void CommissionRuleThatDoesNotParseIsRefused()
        {
            // The condition ends in a dangling AND.
            var mala = Regla("Factura.Total > AND");
            Assert.Throws<BusinessException>(() => Db.Branch.CompilarComision(mala, true));
            Assert.Throws<BusinessException>(() => Db.Branch.SaveReglaComsion(mala));
            // Both compile and save refuse it, and the ID stays 0, so no rule was stored.
            Assert.Equal(0, mala.ID);
        }

        [Fact]
        public void BranchTargetOfTheMonthIsReportedPerDayOfSale()
        {
            var s = Db.Server;
            var codigo = Db.Code("OBJ");
            // The branch as the target editor holds it, once for both targets.
            var sucursal = new Sucursal { IDSucursal = Db.Sucursal.ID }.MarkAsUnchanged();
            // 30000 over 25 sale days gives 1200 per day, and 250 units over 25 days gives 10 per
            // day.
            var mes = new ObjetivoSucursal
            {
                Codigo = codigo, Descripcion = "Mes", IDSucursal = Db.Sucursal.ID, VigenciaDesde = DateTime.Today.AddDays(-1), VigenciaHasta = DateTime.Today.AddDays(28),
                ObjetivoMonto = 30000, ObjetivoUnidades = 250, CantidadDiasVenta = 25,
                Sucursal = sucursal,
            };
            // Same code, but its validity ended a month ago, so the current-targets query leaves
            // it out.
            var vencido = new ObjetivoSucursal
            {
                Codigo = codigo, Descripcion = "Anterior", IDSucursal = Db.Sucursal.ID, VigenciaDesde = DateTime.Today.AddDays(-60), VigenciaHasta = DateTime.Today.AddDays(-31),
                ObjetivoMonto = 1000, CantidadDiasVenta = 25, Sucursal = sucursal,
            };
            // The current target goes in the first list and the expired one in the second.
            s.SaveObjetivosSucursal(new List<ObjetivoSucursal> { mes }, new List<ObjetivoSucursal> { vencido });

            var actual = Db.Branch.GetObjetivosActualesSucursal(Db.Sucursal.GetEntityID(), true).Single(x => x.Codigo == codigo);
            Assert.Equal(mes.ID, actual.Id);
            Assert.Equal(30000m, actual.ObjetivoPeriodoMonto);
            Assert.Equal(1200m, actual.ObjetivoDiaMonto);
            Assert.Equal(10m, actual.ObjetivoDiaUnidades);
            // The search by code counts both, because it includes the expired target.
            Assert.Equal(2, s.GetObjetivosSucursales(codigo, null, new[] { Db.Sucursal.GetEntityID() }, false).Count);
        }

        [Fact]
        public void DailyPlanOfTheBranchIsImportedByCodesAndDeletedByDay()
        {
            var s = Db.Server;
            // A category with 3-digit codes and a single value coded 5.
            var linea = new CategoriaProducto { Codigo = Db.Code("C"), Nombre = Db.Code("Linea"), CantidadDigitos = 3 };
            linea.Valores.Add(new ValorCategoria { Codigo = "5", Valor = "Hogar" });
            s.SaveCategoria(linea);
            // The deployment names the plan's first category slot (taken over from an earlier run).
            using (var cn = new SqlConnection(Db.Sql))
            {
                cn.Open();
                var cmd = new SqlCommand("UPDATE PLAN_VENTA_DIARIA_CONFIG SET ID_CATEGORIA_PRODUCTO = @c, ID_CATEGORIA_PRODUCTO1 = @c WHERE ORDEN = 1", cn);
                cmd.Parameters.AddWithValue("@c", linea.ID);
                // Update first, and insert an ORDEN 1 row only when none exists, so the setup
                // works whether or not the table already holds that row.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    cmd.CommandText = "INSERT INTO PLAN_VENTA_DIARIA_CONFIG (ID_CATEGORIA_PRODUCTO, ID_CATEGORIA_PRODUCTO1, ORDEN, USR_CREACION, FECHA_CREACION) VALUES (@c, @c, 1, @u, GETDATE())";
                    cmd.Parameters.AddWithValue("@u", Db.Admin.ID);
                    cmd.ExecuteNonQuery();
                }
            }

            var dia = DateTime.Today.AddDays(3);
            // Local helper for one plan row on the same day, varying only the branch code and the
            // category code.
            ImportPlanDiarioSelectionData Plan(string sucursal, string categoria) =>
                new ImportPlanDiarioSelectionData { CodigoSucursal = sucursal, Fecha = dia, VentaIvaIncl = 1500, Ganancia = 300, COD_CAT_PLAN_1 = categoria };
            // " 005", with a leading space, is accepted: the value coded 5 in a 3-digit category
            // reads as 005.
            s.SavePlanVentaDiaria(new List<ImportPlanDiarioSelectionData> { Plan(Db.Sucursal.Codigo, " 005") });
            // An unknown branch code is refused.
            Assert.Throws<BusinessException>(() => s.SavePlanVentaDiaria(new List<ImportPlanDiarioSelectionData> { Plan(Db.Code("X"), "005") }));
            // A category code that matches no value is refused.
            Assert.Throws<BusinessException>(() => s.SavePlanVentaDiaria(new List<ImportPlanDiarioSelectionData> { Plan(Db.Sucursal.Codigo, "999") }));

            var leido = s.GetPlanesVentaByFilter(dia, dia, Db.Sucursal.GetEntityID()).Single();
            Assert.Equal(Db.Sucursal.Nombre, leido.NombreSucursal);
            Assert.Equal(1500m, leido.VentaIvaIncl);
            Assert.Equal(300m, leido.Ganancia);
            Assert.Equal("005", leido.COD_CAT_PLAN_1);
            // The value's text comes back beside its code.
            Assert.Equal("Hogar", leido.VAL_CAT_PLAN_1);
            // The delete keeps the day part of its bounds.
            Assert.Equal(1, s.DeletePlanDiario(dia.AddHours(20), dia.AddHours(21), Db.Sucursal.GetEntityID()));
            Assert.Empty(s.GetPlanesVentaByFilter(dia, dia, Db.Sucursal.GetEntityID()));
        }
    }
}
