/*
 * Checks Remito.CopyTo between two delivery notes with the same IDDocumento. It copies header
 * values such as Bultos and updates lines matched by IDRemitoLinea. It returns the updated lines
 * in Item1 and the destination lines with no match in Item2, and those unmatched lines are also
 * removed from the destination's Lineas.
 */
using System.Linq;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    public class EntityCopyTests
    {
        [Fact]
        public void RemitoCopyToUpdatesMatchedLinesAndReturnsTheMissingOnesForDeletion()
        {
            var origen = new Remito { IDDocumento = 4, Bultos = 3 };
            origen.Lineas.Add(new RemitoLinea { IDRemitoLinea = 1, IDSKUEmpresa = 10, CantidadRecibida = 2 });
            var destino = new Remito { IDDocumento = 4 };
            destino.Lineas.Add(new RemitoLinea { IDRemitoLinea = 1, IDSKUEmpresa = 10, CantidadRecibida = 1 });
            var sobrante = new RemitoLinea { IDRemitoLinea = 2, IDSKUEmpresa = 11 };
            destino.Lineas.Add(sobrante);

            var cambios = origen.CopyTo(destino);

            Assert.Equal(3, destino.Bultos);
            Assert.Equal(2, cambios.Item1.Single().CantidadRecibida);
            // Item2 holds the very instance taken out of the destination, so a caller can pass it
            // on for deletion.
            Assert.Same(sobrante, cambios.Item2.Single());
            Assert.DoesNotContain(sobrante, destino.Lineas);
        }
    }
}
