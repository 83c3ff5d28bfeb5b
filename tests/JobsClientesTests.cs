/*
 * Runs customer and CRM operations against the database held by Db, through the branch and server
 * facades. Retail, Mayorista and Asunto build and save fresh records tagged with Db.Code values,
 * which later searches use to pick out just that record with Single. Asunto also saves a new Area
 * and TipoAsuntoCliente for each issue. The noCompartir Lazy writes the
 * COMPARTIR_CLIENTES_EMPRESAS parameter before the first test's body runs. Each test then reads
 * its records back through filters, quick search, customer statistics, the CRM issue list or
 * customer merging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 22: customers and CRM, on the organisation of Db, through the facades.
    public class JobsClientesTests
    {
        // A group of several companies asks whether they share customers: here they don't.
        static readonly Lazy<bool> noCompartir = new Lazy<bool>(() => { Db.Parametro(Db.Sucursal, ParametrosCodes.COMPARTIR_CLIENTES_EMPRESAS, "false"); return true; });

        /// <summary>
        /// xUnit creates a new instance for each test, so touching the Lazy here writes the
        /// parameter on the first instance only.
        /// </summary>
        public JobsClientesTests() { _ = noCompartir.Value; }

        /// <summary>
        /// Saves a DNI retail customer through the branch facade; its Apellido and e-mail are built
        /// from a Db.Code value so surname searches find only this one, and Telefono2 is optional.
        /// </summary>
        static ClienteFinalRetail Retail(string documento, string telefono = null)
        {
            var codigo = Db.Code("C");
            var c = new ClienteFinalRetail
            {
                Nombre = "Ana", Apellido = codigo, DocumentoIdentidad = documento, IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI,
                IDEmpresa = Db.Empresa.ID, IDCategoriaCliente = Db.Categoria.ID, Email = codigo + "@milelio.test", Telefono2 = telefono,
            };
            Db.Branch.SaveClienteFinalRetail(c);
            return c;
        }

        /// <summary>
        /// Saved through the server facade; the admin's employee is set as seller, which the CRM
        /// seller filter test relies on.
        /// </summary>
        static ClienteMayorista Mayorista()
        {
            var codigo = Db.Code("M");
            var c = new ClienteMayorista
            {
                Codigo = codigo, Nombre = "Mayorista " + codigo, EmpresaCliente = "Mayorista " + codigo + " SA", NumeroRegistroImpositivo = codigo,
                IDEmpresa = Db.Empresa.ID, IDCategoriaCliente = Db.Categoria.ID, IDVendedor = Db.Admin.Empleado.ID,
                IDListaPrecios = Db.Empresa.IDListaPrecioValuacionSaldos, CondicionesFacturacion = "30 dias",
            };
            Db.Server.SaveClienteMayorista(c);
            return c;
        }

        /// <summary>
        /// The issue refers to the area and issue type by the IDs their saves fill in, so both
        /// saves have to come first.
        /// </summary>
        static AsuntoCliente Asunto(Cliente c, string descripcion, DateTime vigencia)
        {
            var s = Db.Server;
            var area = new Area { Codigo = Db.Code("A"), Nombre = Db.Code("Ventas ") };
            s.SaveArea(area);
            var tipo = new TipoAsuntoCliente { Nombre = Db.Code("Llamar ") };
            s.SaveTipoAsuntoCliente(tipo);
            var a = new AsuntoCliente { IDCliente = c.ID, IDArea = area.ID, IDTipoAsuntoCliente = tipo.ID, Descripcion = descripcion, Vigencia = vigencia };
            Db.Branch.SaveAsuntoCliente(a);
            return a;
        }

        [Fact]
        public void RetailCustomerIsSavedAndFoundByDocumentNameAndQuickSearch()
        {
            var b = Db.Branch;
            var numero = Db.Code("9");
            // The document is stored with two leading zeros, and the phone is "099" followed by
            // the same digits.
            var c = Retail("00" + numero, "099" + numero);

            Assert.True(c.ID > 0);
            Assert.Equal(Db.Sucursal.ID, c.IDSucursalCreacion);
            // The document is kept without its leading zeros and found also written with the check-digit dash.
            var conGuion = numero.Substring(0, numero.Length - 1) + "-" + numero.Substring(numero.Length - 1);
            Assert.Equal(c.ID, b.GetClientesRetailByFilters(null, conGuion, null, null, null).Single().ID);
            Assert.Equal(c.ID, b.GetClientesRetailByFilters(c.Apellido, null, null, null, null).Single().ID);
            // Quick search is capped at 10 rows. It returns the document without the zeros, Nombre
            // and Apellido joined by a space as FullNombre, and Telefono2 as Telefono.
            var rapido = b.QuickFindClientesRetail(c.Apellido, 10).Single();
            Assert.Equal(numero, rapido.DocumentoIdentidad);
            Assert.Equal("Ana " + c.Apellido, rapido.FullNombre);
            Assert.Equal("099" + numero, rapido.Telefono);
        }

        [Fact]
        public void CustomerStatisticsCountTheSalesMadeToHim()
        {
            var c = Retail(Db.Code("9"));
            // A two-SKU sale built by the sales tests' helpers is tied to the customer before it
            // is closed, so the statistics count it.
            var factura = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(40), JobsVentasTests.Venta.Sku(25));
            factura.IDCliente = c.ID;
            var vendida = JobsVentasTests.Venta.Cerrar(factura).Item2;

            var estadistica = Db.Branch.GetEstadisticaCliente(c);
            Assert.Equal(1, estadistica.TotalFacutras);
            // The net total reported for the customer equals the VAT-inclusive total of the closed
            // invoice, and two articles sold with none returned.
            Assert.Equal(vendida.TotalFinalIVAIncl, estadistica.TotalImporteNeto);
            Assert.Equal(2, estadistica.TotalArtVentas);
            Assert.Equal(0, estadistica.TotalArtDevoluciones);
        }

        [Fact]
        public void OpenIssueOfAWholesaleCustomerIsListedForItsSellerUntilItsDate()
        {
            var b = Db.Branch;
            var c = Mayorista();
            var descripcion = Db.Code("Volver a llamar ");
            // The issue falls due two days out, so a list up to today leaves it out and a list up
            // to three days ahead includes it.
            var a = Asunto(c, descripcion, DateTime.Today.AddDays(2));

            // The branch is set on save from the facade's own branch, not by the caller.
            Assert.Equal(Db.Sucursal.ID, a.IDSucursal);
            Assert.DoesNotContain(b.CRMGetAsuntosClientes(DateTime.Today, null), x => x.IDCliente == c.ID);
            // Filtering by the admin's employee finds the issue because the wholesale customer's
            // IDVendedor is that employee.
            var fila = b.CRMGetAsuntosClientes(DateTime.Today.AddDays(3), new EntityID<Empleado>(Db.Admin.Empleado.ID)).Single(x => x.IDCliente == c.ID);
            Assert.Equal(a.ID, fila.IDAsuntoCliente);
            Assert.Equal(descripcion, fila.UltimoEventoDescripcion);
            Assert.Equal(c.EmpresaCliente, fila.ClienteEmpresa);
            Assert.Equal("30 dias", fila.ClienteCondicionesFacturacion);
            Assert.Equal(Db.Admin.NombreUsuario, fila.Vendedor);
            // Another seller's list leaves it out.
            var otro = Db.NewUsuario();
            Assert.DoesNotContain(b.CRMGetAsuntosClientes(DateTime.Today.AddDays(3), new EntityID<Empleado>(otro.Empleado.ID)), x => x.IDCliente == c.ID);
        }

        [Fact]
        public void MergedCustomerHandsItsIssuesToTheOneKeptAndIsGone()
        {
            var b = Db.Branch;
            var numero = Db.Code("9");
            // Two customers with different documents; the second appends a 1 to the first's
            // digits.
            var dejar = Retail(numero);
            var eliminar = Retail(numero + "1");
            var a = Asunto(eliminar, "Reclamo", DateTime.Today);

            // The first ID is kept and the second is removed, and the issue of the removed
            // customer is moved to the kept one.
            Db.Server.UnificarClientes(dejar.ID, eliminar.ID);

            Assert.Empty(b.GetClientesRetailByFilters(eliminar.Apellido, null, null, null, null));
            var fila = b.CRMGetAsuntosClientes(DateTime.Today.AddDays(1), null).Single(x => x.IDAsuntoCliente == a.ID);
            Assert.Equal(dejar.ID, fila.IDCliente);
            Assert.Equal(dejar.Apellido, fila.ClienteApellido);
            // Merging a customer into itself is refused.
            Assert.Throws<BusinessException>(() => Db.Server.UnificarClientes(dejar.ID, dejar.ID));
        }
    }
}
