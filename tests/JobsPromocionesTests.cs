using System;
using System.Collections.Generic;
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
        static Promocion Regla(string condicion, string accion, string mensaje = null) => new Promocion
        {
            Nombre = Db.Code("Promo "), Descripcion = "Promo", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas,
            TextoCondicion = condicion, TextoAccion = accion, MensajePantalla = mensaje, Habilitada = true, IsVigente = true,
        };

        static Factura Factura(decimal total) => new Factura
        {
            IDSucursal = Db.Sucursal.ID, IDMoneda = Db.Moneda.ID, FechaDocumento = DateTime.Now, TotalFinalIVAIncl = total,
        };

        [Fact]
        public void PromotionOfASavedGroupDiscountsAnInvoiceOverABusinessVariable()
        {
            var b = Db.Branch;
            var tope = "TOPE_T" + Db.Tag;
            var variable = new VariableNegocio { Nombre = tope, ValorNum = 100, ValidoDesde = DateTime.Today, IDEmpresa = Db.Empresa.ID };
            Db.Server.SaveValoresVariableNegocio(new List<VariableNegocio> { variable }, new List<VariableNegocio>());
            Assert.Equal(100m, b.GetVariablesNegocioByFilters(tope).Single().UltimoValorNum);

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
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = diez.ID, Orden = 1 });
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = cinco.ID, Orden = 2 });
            b.SaveGrupoPromociones(grupo);

            var promos = b.GetPromocionesEnGrupo(grupo.GetEntityID(), new List<EntityID<Promocion>> { diez.GetEntityID(), cinco.GetEntityID() }, null);
            Assert.Equal(2, promos.Count);
            Assert.All(promos, x => Assert.NotNull(x.Promocion));

            var variables = new List<VariableNegocio> { variable };
            var grande = Factura(150);
            var r = b.EjecutarPromociones(grande, promos, variables);
            Assert.Equal(10, grande.DescuentoPromoReglas);
            Assert.Empty(r.AccionesAMostrar);
            Assert.Equal(diez.ID, grande.PromocionesAplicadas.Single().IDPromocion);
            // Under the variable's value only the second rule holds.
            var chica = Factura(80);
            b.EjecutarPromociones(chica, promos, variables);
            Assert.Equal(5, chica.DescuentoPromoReglas);
            Assert.Equal(cinco.ID, chica.PromocionesAplicadas.Single().IDPromocion);

            // The back office keeps the promoted invoice as a simulation and reads it back.
            Db.Parametro(Db.Sucursal, Commons.Properties.ParametrosCodes.TXT_LIN_FACTURA, "{0};SKUEmpresa.SKU.Producto.Nombre");
            var numero = long.Parse(Db.Tag);
            grande.SerieInterna = "SIM";
            grande.NumeroInterno = numero;
            grande.IDTipoDocumento = Db.TipoDocumento.ID;
            grande.IDVendedor = Db.Admin.ID;
            grande.Sucursal = Db.Server.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            grande.Sucursal.Empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            Db.Server.CreateSimulacionFactura(grande);
            var simulada = Db.Server.GetFacturasSimulacion(DateTime.Today, DateTime.Today, "SIM", numero).Single().Factura;
            Assert.Equal(150m, simulada.TotalFinalIVAIncl);
            Assert.Equal(Db.Admin.ID, simulada.IDCajero);
        }

        [Fact]
        public void SimulatedInvoiceIsReadBackWithItsLinesAndTheirSaleUnit()
        {
            Db.Parametro(Db.Sucursal, Commons.Properties.ParametrosCodes.TXT_LIN_FACTURA, "{0};SKUEmpresa.SKU.Producto.Nombre");
            var f = JobsVentasTests.Venta.Nueva(Db.TipoDocumento, JobsVentasTests.Venta.Sku(100));
            f.SerieInterna = "SIL";
            f.NumeroInterno = long.Parse(Db.Tag);
            f.Sucursal = Db.Server.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            f.Sucursal.Empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            Db.Server.CreateSimulacionFactura(f);
            var linea = Db.Server.GetFacturasSimulacion(DateTime.Today, DateTime.Today, "SIL", f.NumeroInterno).Single().Factura.Lineas.Single();
            Assert.Equal(JobsCatalogoTests.Catalogo.M.Unidad.ID, linea.UnidadVenta.ID);
            Assert.Equal(f.Lineas.Single().TotalLinea, linea.TotalLinea);
        }

        [Fact]
        public void GroupHoldingARuleIsDeletedWithItsMembers()
        {
            var b = Db.Branch;
            var regla = Regla("Factura.Total > 50", "AplicarDescuentoFactura(5)");
            b.SaveReglaPromocion(regla);
            var grupo = new PromocionesGrupo
            {
                Nombre = Db.Code("Grupo "), Descripcion = "Baja", IDEmpresa = Db.Empresa.ID, TipoPromocionComision = TipoPromocionComision.Ventas, VigenciaDesde = DateTime.Today,
            };
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = regla.ID, Orden = 1 });
            b.SaveGrupoPromociones(grupo);

            Db.Server.DeletePromocionesGrupo(grupo.GetEntityID());
            Assert.DoesNotContain(Db.Server.GetAllPromocionesGrupo(null), x => x.ID == grupo.ID);
            Assert.Empty(b.GetPromocionesEnGrupo(grupo.GetEntityID(), new List<EntityID<Promocion>> { regla.GetEntityID() }, null));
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
            for (int i = 1; i <= 3; i++)
            {
                reglas.Add(Regla("Factura.Total > " + i, "AplicarDescuentoFactura(" + i + ")"));
                b.SaveReglaPromocion(reglas.Last());
                grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = reglas.Last().ID, Orden = i });
            }
            grupo.PromocionesEnGrupo[0].PromocionesDeshabilita.Add(grupo.PromocionesEnGrupo[1]);
            grupo.PromocionesEnGrupo[2].PromocionesDeshabilita.Add(grupo.PromocionesEnGrupo[1]);
            b.SaveGrupoPromociones(grupo);

            var leidas = b.GetPromocionesEnGrupo(grupo.GetEntityID(), reglas.Select(x => x.GetEntityID()).ToList(), null).OrderBy(x => x.Orden).ToList();
            Assert.Equal(reglas[1].ID, leidas[0].PromocionesDeshabilita.Single().IDPromocion);
            Assert.Empty(leidas[1].PromocionesDeshabilita);
            Assert.Equal(reglas[1].ID, leidas[2].PromocionesDeshabilita.Single().IDPromocion);
        }

        [Fact]
        public void RuleThatDoesNotParseOrHasNoKnownActionIsRefusedWithTheParsersMessage()
        {
            var b = Db.Branch;
            var mala = Regla("Factura.Total >", "AplicarDescuentoFactura(10)");
            var ex = Assert.Throws<BusinessException>(() => b.SaveReglaPromocion(mala));
            Assert.Equal(0, mala.ID);
            Assert.Throws<BusinessException>(() => b.CompilarPromocion(mala, false));
            var regalo = Regla("Factura.Total > 1", "Regalar(10)");
            Assert.Contains("Regalar", Assert.Throws<BusinessException>(() => b.SaveReglaPromocion(regalo)).Message);
            Assert.DoesNotContain(b.GetPromocionesByFilters(regalo.Nombre, TipoPromocionComision.Ventas), x => x.Nombre == regalo.Nombre);
            Assert.False(string.IsNullOrEmpty(ex.Message));
        }
    }
}
