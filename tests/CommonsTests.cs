/*
 * Tests accounting entries (AsientoContable): the balance check in one currency and across
 * several, summarising lines by account, a write-and-read round trip through a file, and exception
 * text read from resources. Every line is built by Linea, whose local-currency amount defaults to
 * the original amount, so single-currency entries balance the same in both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MileLio.AsientosCommon;
using MileLio.Commons.Utils;
using Xunit;

namespace MileLio.Tests
{
    public class CommonsTests
    {
        private static AsientoContableLN Linea(string cta, bool debe, decimal importe, string moneda = "UYU", decimal? ml = null)
        {
            // ImporteML falls back to importe when no local amount is given. Comentarios is
            // derived from the account so that lines can be told apart.
            return new AsientoContableLN { Cta = cta, EsDebe = debe, ImporteMO = importe, ImporteML = ml ?? importe, CodMoneda = moneda, Comentarios = "c" + cta };
        }

        [Fact]
        public void AsientoBalancea_ComparesDebeAndHaber_InLocalCurrencyWhenSeveralCurrencies()
        {
            var asiento = new AsientoContable(1, new DateTime(2024, 3, 15), "SUC");
            asiento.Lineas.AddRange(new[] { Linea("1", true, 100), Linea("2", false, 100) });
            Assert.True(asiento.AsientoBalancea());

            // With credits at 100.5 against debits of 100, the entry must fail; a 0.5 gap is not
            // tolerated.
            asiento.Lineas.Add(Linea("3", false, 0.5m));
            Assert.False(asiento.AsientoBalancea());

            // 10 USD at 40 against 400 UYU: balanced only in local currency.
            var mixto = new AsientoContable(1, new DateTime(2024, 3, 15), "SUC");
            mixto.Lineas.AddRange(new[] { Linea("1", true, 10, "USD", 400), Linea("2", false, 400) });
            // Debits and credits are both 400 in local currency, but 10 against 400 in original
            // currency, so the check must use local amounts.
            Assert.True(mixto.AsientoBalancea());
            // With lines in two currencies, a difference in original currency has no meaning, so
            // the call is expected to throw.
            Assert.Throws<MileLio.Commons.Exceptions.ErrorDeProgramacionException>(() => mixto.DiferenciaDebeHaberMO());
        }

        [Fact]
        public void SumarizarLineas_GroupsLinesAndNetsCashAccounts()
        {
            var asiento = new AsientoContable(1, new DateTime(2024, 3, 15), "SUC");
            asiento.Lineas.AddRange(new[] {
                Linea("VENTAS", false, 60), Linea("VENTAS", false, 40),
                Linea("CAJA", true, 130), Linea("CAJA", false, 30), Linea("CERO", true, 0) });

            // Trace: the two VENTAS credits of 60 and 40 merge into one 100 credit. CAJA is listed
            // as a cash account, so its 130 debit and 30 credit net to a 100 debit. The zero CERO
            // line disappears, leaving two lines that balance.
            asiento.SumarizarLineas(new List<string> { "CAJA" });

            Assert.Equal(2, asiento.Lineas.Count);
            var ventas = asiento.Lineas.Find(x => x.Cta == "VENTAS");
            Assert.Equal(100m, ventas.ImporteMO);
            Assert.False(ventas.EsDebe);
            var caja = asiento.Lineas.Find(x => x.Cta == "CAJA");
            Assert.Equal(100m, caja.ImporteMO);
            Assert.True(caja.EsDebe);
            Assert.True(asiento.AsientoBalancea());
        }

        [Fact]
        public void ExportToFile_IsReadBackByReadFromFile()
        {
            // IDCierreCaja 7 and IDDocumento 99 must survive the round trip, and the entry is read
            // back with TipoAsiento DOCUMENTO_VENTA.
            var asiento = new AsientoContable(7, 99, new DateTime(2024, 3, 15), "SUC1", false);
            asiento.Lineas.AddRange(new[] { Linea("1101", true, 122.5m), Linea("4101", false, 122.5m) });
            string file = Path.GetTempFileName();
            try
            {
                asiento.ExportToFile(file);
                var leido = AsientoContable.ReadFromFileFile(file);

                Assert.Equal(new DateTime(2024, 3, 15), leido.Fecha);
                // The flag is written by ExportToFile and read back unchanged.
                Assert.Equal("P", leido.FlagBalancea);
                Assert.Equal("SUC1", leido.Sucursal);
                Assert.Equal(7, leido.IDCierreCaja);
                Assert.Equal(99, leido.IDDocumento);
                Assert.Equal(TipoAsiento.DOCUMENTO_VENTA, leido.TipoAsiento);
                Assert.Equal(2, leido.Lineas.Count);
                Assert.Equal(122.5m, leido.Lineas.Find(x => x.Cta == "1101").ImporteMO);
                Assert.True(leido.AsientoBalancea());
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(file);
            }
        }

        [Fact]
        public void ResourceHelper_ReadsExceptionMessagesFromTheMileLioAssembly()
        {
            // The resource key's message is formatted with the argument "X" in place.
            Assert.Equal("Error al validar X", ResourceHelper.GetExceptionMsg("errorValidatingEntity", "X"));
        }
    }
}
