using System;
using System.IO;
using MileLio.Commons.Interfaces;
using Xunit;

namespace MileLio.Tests
{
    public class SignersPrinterReadersTests
    {
        [Fact]
        public void TAPunto_RequestData_reads_a_known_card_and_refuses_an_unknown_one()
        {
            var config = Path.GetTempFileName();
            File.WriteAllLines(config, new[] { "EMPRESA=1", "CAJA=2", "DEPOSITO=3", "DIRECCION_IP=127.0.0.1" });
            TAPuntoICliente.TAPunto.Tarjetas.Clear();
            TAPuntoICliente.TAPunto.Tarjetas.Add(new TAPuntoICliente.TAPunto.Tarjeta { BandaTarjetaId = 1234, PorcDesc = 15, Titular = "ANA", CI = "11111111" });
            TAPuntoICliente.TAPunto.TarjetaEnLector = null;
            IPropiedadExternaFacturaReader reader = new MileLio.ConectoresExternos.TAPunto("RutaConfiuracion=" + config);

            TAPuntoICliente.TAPunto.TarjetaEnLector = 1234;
            Assert.True(reader.RequestData());
            Assert.Equal("15", reader.Result.Resultado);
            Assert.Equal("ANA", reader.Result.DatosAdicionales["TITULAR"]);

            TAPuntoICliente.TAPunto.TarjetaEnLector = 9999;
            Assert.False(reader.RequestData());
        }
    }
}
