/*
 * Builds entities in memory and checks two relationship rules. Adding a branch to one branch's
 * AutorizaVales2 shows it in the other's AutorizaVales1, and removing it takes it out again. A
 * wholesale customer's FirstDireccionFacturacion picks an address only when its type is
 * FACTURACION.
 */
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    public class EntitiesCallersTests
    {
        [Fact]
        public void BranchAcceptingVouchersIsListedOnTheOtherSide()
        {
            var central = new Sucursal("Central", 1);
            var norte = new Sucursal("Norte", 2);

            central.AutorizaVales2.Add(norte);
            Assert.Contains(central, norte.AutorizaVales1);

            central.AutorizaVales2.Remove(norte);
            Assert.Empty(norte.AutorizaVales1);
        }

        [Fact]
        public void FirstDireccionFacturacionSkipsDeliveryAddresses()
        {
            var envio = new Direccion { Calle = "Envio" };
            var factura = new Direccion { Calle = "Factura" };
            var cliente = new ClienteMayorista { DatosEmpresa = new DatosEmpresa() };
            cliente.DatosEmpresa.Direcciones.Add(new DatosEmpresaDireccion { TipoDireccion = TipoDireccion.ENVIO, Direccion = envio });
            // With only an ENVIO address the property gives null rather than falling back to the
            // delivery address.
            Assert.Null(cliente.FirstDireccionFacturacion);

            cliente.DatosEmpresa.Direcciones.Add(new DatosEmpresaDireccion { TipoDireccion = TipoDireccion.FACTURACION, Direccion = factura });
            // Assert.Same requires the very Direccion instance that was added, so the lookup hands
            // back the stored object itself.
            Assert.Same(factura, cliente.FirstDireccionFacturacion);
        }
    }
}
