/*
 * Tests the card-payment path at the POS. A branch facade, built once per run, carries the
 * company, branch and POS codes and the currency and card mappings for TransAct and PosNet. Each
 * test calls Validador, which rewrites the validator parameters and the voucher printer mapping
 * and then asks that facade for a validator, so the last call decides which validator a test gets.
 * The tests check which wrapper each parameter value yields, how validators answer with no
 * terminal or no card, BIN lookup, the search of card payments on a saved invoice, and voucher and
 * batch-close printing. Terminal and Tarjeta are shared by every test of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Common.BL.Model;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Stubs;
using Xunit;

namespace MileLio.Tests
{
    // Job 10: card payment at the POS through the validator that VALIDADOR_TX_CREDITO names.
    public class JobsPagosTarjetaTests
    {
        // The codes that identify the company, branch and POS to the card switch; a branch facade that reads them.
        static readonly Lazy<BranchFacade> Terminal = new Lazy<BranchFacade>(() =>
        {
            // StartTracking is called before each code is set so that the change is recorded for
            // the Save call that follows.
            var empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            empresa.StartTracking();
            empresa.CodigoValidacionTC = "E1";
            Db.Server.SaveEmpresa(empresa);
            var sucursal = Db.Server.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            sucursal.StartTracking();
            sucursal.CodigoValidacionTC = "S1";
            Db.Server.SaveSucursal(sucursal);
            var pos = Db.Server.GetObjectByID<POS>(Db.Pos.ID);
            pos.StartTracking();
            // TERM_COD|HASH, as TransAct V4 over SOAP reads it
            pos.CodigoValidacionTC = "C1|H1";
            Db.Server.SavePOS(pos);
            // the branch's codes of the currency and the card on each validator
            var mapeos = new List<MapeoCodigosSistema>();
            // Each of the two validators gets the same pair of mappings for the fixture branch:
            // the fixture currency to external code "0" and card "VISA" to external code "2".
            // DoQuery in the TransAct test sends "VISA" and relies on this mapping.
            foreach (var nombre in new[] { ParametrosValues.VALIDADOR_TX_CREDITO_TransAct, ParametrosValues.VALIDADOR_TX_CREDITO_PosNet })
            {
                // The external system is looked up by name and created only when missing, so a run
                // against a database that already has it reuses the row instead of adding a
                // duplicate.
                var sistema = Db.Server.GetSistemasExternos().FirstOrDefault(x => x.Nombre == nombre);
                if (sistema == null)
                    Db.Server.SaveSistemaExterno(sistema = new SistemaExterno { Nombre = nombre });
                mapeos.Add(new MapeoCodigosSistema { IDSistemaExterno = sistema.ID, IDSucursal = Db.Sucursal.ID, Entidad = MapeCodigosSistemaTipoEntidad.MONEDA, CodigoMileLio = Db.Moneda.Codigo, CodigoExterno = "0" });
                mapeos.Add(new MapeoCodigosSistema { IDSistemaExterno = sistema.ID, IDSucursal = Db.Sucursal.ID, Entidad = MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, CodigoMileLio = "VISA", CodigoExterno = "2" });
            }
            Db.Server.SaveMapeoCodigosSistemaList(mapeos, new List<MapeoCodigosSistema>());
            // The facade is created only after all codes and mappings are saved, signed in as the
            // fixture admin on the fixture branch and POS. Lazy runs this body once, on first use
            // of Terminal.Value.
            return new BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(Db.Pos.ID));
        });

        // The voucher printer of the fixture's POS and the switch address; then the validator.
        static CreditValidator Validador(string codigo, string ruta = "")
        {
            // The three parameters are rewritten on every call. ruta defaults to empty, which
            // Torterel refuses, so its tests pass an account string.
            JobsFacturacionElectronicaTests.Parametros(new Dictionary<string, string>
            {
                { ParametrosCodes.VALIDADOR_TX_CREDITO, codigo }, { ParametrosCodes.SERVER_SWITCH_FINANCIERO, "127.0.0.1" }, { ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC, ruta },
            });
            // The voucher printer is mapped before the validator is created. ImpresoraVouchers
            // replaces any earlier voucher mapping, including the layout mapping set by the sale
            // test.
            ImpresoraVouchers(new MapeoImpresoraLocal { IDTipoDocumento = MapeoImpresoraLocal.ID_IMPRESORA_VOUCHER_TC, ImplImprimible = 1 });
            return Terminal.Value.CreateCreditValidator();
        }

        // Takes over the voucher printer of the fixture's POS, keeping the POS's other mappings (the sale tests').
        static void ImpresoraVouchers(MapeoImpresoraLocal mapeo)
        {
            // Reads every printer mapping of the POS, removes only the voucher ones, adds the new
            // one and saves the whole list. The other mappings survive, and the POS is left with
            // exactly one voucher mapping.
            var mapeos = Db.Branch.GetMapeoImpresoraLocal(Db.Pos.GetEntityID());
            mapeos.RemoveAll(x => x.IDTipoDocumento == MapeoImpresoraLocal.ID_IMPRESORA_VOUCHER_TC);
            mapeos.Add(mapeo);
            Db.Branch.SaveMapeoImpresoraLocal(mapeos, Db.Pos.GetEntityID());
        }

        [Fact]
        public void TransActWithNoTerminalAnswersNotApproved()
        {
            // With the TransAct code and no terminal behind it, every step fails with "no hay
            // terminal": read, query, confirm and batch close.
            var validador = Assert.IsType<CreditValidation.TransAct.TransActWrapper>(Validador(ParametrosValues.VALIDADOR_TX_CREDITO_TransAct));

            // ReadCard is given only the operation and an amount of 150. No currency is needed to
            // reach the terminal error.
            var tarjeta = validador.ReadCard(new CreditValidatorParams { Operacion = CreditValidatorParams.TipoOperacion.Venta, Monto = 150 });
            Assert.False(tarjeta.Aprobado);
            Assert.Contains("no hay terminal", tarjeta.Respuesta);
            // The query carries everything a real sale sends: currency, one instalment, card
            // "VISA" (mapped in Terminal) and document A-1. ConfirmTransaction then returns false
            // for the unapproved result.
            var consulta = validador.DoQuery(new CreditValidatorParams { Operacion = CreditValidatorParams.TipoOperacion.Venta, Monto = 150, MileLioMonedaCode = Db.Moneda.Codigo, Cuotas = 1, TarjetaCod = "VISA", NroDocumento = "A-1" });
            Assert.False(consulta.Aprobado);
            Assert.False(validador.ConfirmTransaction("A-1", consulta));
            Assert.Contains("no hay terminal", consulta.Respuesta);
            Assert.Contains("no hay terminal", validador.DoCloseOfTransactions());
        }

        /// <summary>
        /// Each parameter value must build its own wrapper type. Only Torterel needs a value in the
        /// path parameter: key=value pairs separated by "|;|".
        /// </summary>
        [Theory]
        [InlineData("TransActT4API", typeof(CreditValidation.TransactT4Api.TransactT4Wrapper))]
        [InlineData("PosNet", typeof(CreditValidation.PosNet.PosNetWrapper))]
        [InlineData("TransActT4WS", typeof(CreditValidation.TransactT4WS.TransactT4WSWrapper))]
        [InlineData("MOC_CREDIT_VALIDATOR", typeof(CreditValidation.MOC.MOCCreditValidator))]
        [InlineData("Torterel", typeof(CreditValidation.Torterel.TorterelWrapper), "CuitCUIL=20111111112|;|TerminalID=T1|;|SubNetAcquirerID=9|;|Base64Token=dG9rZW4=")]
        public void EachValidatorValueGivesItsValidator(string codigo, Type tipo, string ruta = "")
        {
            // IsType checks the exact runtime type, so a subclass of the expected wrapper would
            // fail.
            Assert.IsType(tipo, Validador(codigo, ruta));
        }

        // A card of the test's own (the database has none of its own).
        static readonly Lazy<TarjetaCredito> Tarjeta = new Lazy<TarjetaCredito>(() =>
        {
            // The card gets a unique code and name from Db.Code and is saved once. The BIN test
            // and the sale test share it.
            var t = new TarjetaCredito { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), Financiera = new Financiera() };
            Db.Server.SaveTarjetaCreditoList(new List<TarjetaCredito> { t }, new List<TarjetaCredito>());
            return t;
        });

        [Fact]
        public void CardBinIsRegisteredAndRecognised()
        {
            // A new bank is saved so that the BIN lookup can only match this run's registration.
            var banco = new Banco { Nombre = Db.Code("Banco"), Codigo = Db.Code("B"), IDPais = Db.Empresa.IDPais };
            Db.Branch.SaveBanco(banco);
            // The BIN is Db.Tag without its first two characters. It is registered for the bank,
            // the card and the company's country with a card number length of 16.
            var bin = Db.Tag.Substring(2);
            Db.Branch.SaveIdentificacionTarjetaBanco(new EntityID<Banco>(banco.ID), new EntityID<TarjetaCredito>(Tarjeta.Value.ID), new EntityID<Pais>(Db.Empresa.IDPais), bin, 16);

            // The lookup returns the bank and card IDs of the registration. Prefixing a "9" gives
            // a BIN no registration matches, so the result is null rather than a partial match.
            var identificada = Db.Branch.CheckBINTarjeta(bin, null);
            Assert.Equal(banco.ID, identificada.IDBanco);
            Assert.Equal(Tarjeta.Value.ID, identificada.IDTarjetaCredito);
            Assert.Null(Db.Branch.CheckBINTarjeta("9" + bin, null));
        }

        [Fact]
        public void PosNetTerminalWithNoCardAnswersNotApprovedAndClosesAnEmptyBatch()
        {
            // The PosNet terminal object records each request it receives in Pedidos. The using
            // block disposes it at the end of the test.
            using (var terminal = new PosNet())
            {
                var validador = Assert.IsType<CreditValidation.PosNet.PosNetWrapper>(Validador(ParametrosValues.VALIDADOR_TX_CREDITO_PosNet));

                // With no card presented the read comes back not approved and flagged as an
                // internal error, not as a card refusal.
                var tarjeta = validador.ReadCard(new CreditValidatorParams { Operacion = CreditValidatorParams.TipoOperacion.Venta, Monto = 150, MileLioMonedaCode = Db.Moneda.Codigo });
                Assert.False(tarjeta.Aprobado);
                Assert.True(tarjeta.ErrorInterno);
                Assert.Contains("No se presentó ninguna tarjeta", tarjeta.Respuesta);
                // The read is cancelled and confirmed, so the terminal is free for the batch close.
                Assert.True(validador.ConfirmTransaction("A-1", tarjeta));
                // The batch close after the cancelled read reports an empty batch of 0
                // transactions.
                Assert.Equal("Lote cerrado: 0 transacciones", validador.DoCloseOfTransactions());
                // The exact order of the six requests is asserted. A change in how many
                // confirmations the wrapper sends, or when it sends them, breaks this test.
                Assert.Equal(new[] { "GetCard", "CancelGetCard", "ConfirmTransaction", "ConfirmTransaction", "BatchClose", "ConfirmTransaction" }, terminal.Pedidos);
            }
        }

        [Fact]
        public void BehaviourOfTheConfiguredValidatorIsGivenFromItsParameters()
        {
            // Validador is called only for its side effect of setting the parameters to PosNet.
            // The behaviour is then read from the values stored for the POS.
            Validador(ParametrosValues.VALIDADOR_TX_CREDITO_PosNet);
            var b = Terminal.Value;
            var validador = b.GetValorParametro(b.Pos, ParametrosCodes.VALIDADOR_TX_CREDITO, true);
            var ruta = b.GetValorParametro(b.Pos, ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC, true);
            // PosNet reads the card itself and needs the POS code. It has no GUI of its own and
            // does not reprint any transaction.
            var comportamiento = b.GetCreditValidatorBehaviour(validador, ruta);
            Assert.True(comportamiento.ImplementsReadCard);
            Assert.True(comportamiento.RequiresPOSCode);
            Assert.False(comportamiento.HasOwnGUI);
            Assert.False(comportamiento.AllowReprintAnyTransaction);
            // The two parameters the other way round are refused.
            Assert.Contains("en lugar de VALIDADOR_TX_CREDITO", Assert.ThrowsAny<Exception>(() => b.GetCreditValidatorBehaviour(ruta, validador)).Message);
        }

        [Fact]
        public void TorterelHasNoCardReadingAndConfirmsWithoutAskingItsHost()
        {
            // The Torterel account string is the same one the Theory uses.
            var validador = Validador(ParametrosValues.VALIDADOR_TX_CREDITO_Torterel, "CuitCUIL=20111111112|;|TerminalID=T1|;|SubNetAcquirerID=9|;|Base64Token=dG9rZW4=");
            // Torterel does not support card reading. Confirming an empty result still returns
            // true.
            Assert.Throws<NotSupportedException>(() => validador.ReadCard(new CreditValidatorParams { Operacion = CreditValidatorParams.TipoOperacion.Venta, Monto = 150 }));
            Assert.True(validador.ConfirmTransaction("A-1", new CreditValidatorResult()));
        }

        [Fact]
        public void LaposClosesTheBatchOnItsSerialPortAndHasNoCardReading()
        {
            // A temporary config file holds a comment line and a PUERTO setting with spaces around
            // "=", which the validator accepts.
            var config = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(config, new[] { "# terminal LAPOS", "PUERTO = COM3" });
            // LAPOS Ingenico has no card reading, and confirming an empty result returns true.
            var validador = Assert.IsType<CreditValidation.LAPOS.LAPOSWrapperIngenico>(Validador(ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_INGENICO, config));

            Assert.Throws<NotSupportedException>(() => validador.ReadCard(new CreditValidatorParams { Operacion = CreditValidatorParams.TipoOperacion.Venta, Monto = 150 }));
            Assert.True(validador.ConfirmTransaction("A-1", new CreditValidatorResult()));
            // The batch close returns "erropenport" as text instead of throwing, because port COM3
            // cannot be opened here.
            Assert.Equal("erropenport", validador.DoCloseOfTransactions());

            // An unknown setting in the file stops the validator.
            System.IO.File.WriteAllLines(config, new[] { "VELOCIDAD=9600" });
            // A file holding only an unknown key makes creating the validator throw, with the
            // key's name in the message. The file is deleted after this check.
            Assert.Contains("VELOCIDAD", Assert.ThrowsAny<Exception>(() => Validador(ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_INGENICO, config)).Message);
            System.IO.File.Delete(config);
        }

        [Fact]
        public void CardPaidSaleIsFoundByItsTicketAndItsVoucherAndBatchCloseGoToTheReport()
        {
            // A new credit-card payment type, enabled for collections, is saved for this test
            // alone.
            var tipo = new TipoMedioPago { Codigo = Db.Code("T"), Nombre = Db.Code("Tarjeta POS "), TipoMPago = TipoMPago.TarjetaCredito, HabilitadoCobranza = true };
            Db.Server.SaveTipoMedioPago(tipo);
            // The sale is one SKU at 100. The cash box is opened before the invoice is created.
            var f = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(100));
            JobsVentasTests.Venta.AbrirCaja();
            // ticket is Db.Tag from its seventh character on. The stored ticket number is "00"
            // followed by it, and the terminal document is "T-" followed by it.
            var ticket = Db.Tag.Substring(6);
            f.MediosPago.Add(new FacturaMedioPago
            {
                IDTipoMedioPago = tipo.ID, TipoMedioPago = tipo, IDMoneda = f.IDMoneda, Monto = f.TotalFinalIVAIncl, TarjetaCreditoCodigo = Tarjeta.Value.Codigo,
                TarjetaCreditoNroTicket = "00" + ticket, TarjetaCreditoDocTransact = "T-" + ticket, TarjetaCreditoAutorizacion = "A" + ticket, TarjetaCreditoCuotas = 1, TarjetaCreditoLote = 7,
            });
            Db.Branch.CalculateFacturaTotals(f);
            // CreateFactura returns a pair; Item2 is the saved invoice whose ID the search must
            // return.
            var factura = Db.Branch.CreateFactura(f, null, null, 0, 0, JobsVentasTests.Venta.Cat.Deposito.GetEntityID(), null).Item2;

            // By the terminal's document, or by the ticket without its leading zeros.
            var pago = Assert.Single(Db.Branch.SearchMedioPagoTC("T-" + ticket));
            Assert.Equal(factura.ID, pago.Factura.ID);
            Assert.Equal(f.TotalFinalIVAIncl, pago.Monto);
            Assert.Equal("A" + ticket, pago.TarjetaCreditoAutorizacion);
            // Searching by the bare ticket finds the same payment row through the stored "00"
            // form.
            Assert.Equal(pago.IDFacturaMediopago, Assert.Single(Db.Branch.SearchMedioPagoTC(ticket)).IDFacturaMediopago);
            // "T-0" plus the ticket finds nothing, so a zero after the prefix is not skipped in
            // the document match.
            Assert.Empty(Db.Branch.SearchMedioPagoTC("T-0" + ticket));

            // The voucher and the batch close are laid out on the report of the voucher printer, which prints on a Windows printer.
            ImpresoraVouchers(new MapeoImpresoraLocal { IDTipoDocumento = MapeoImpresoraLocal.ID_IMPRESORA_VOUCHER_TC, IDReporteLayout = JobsVentasTests.Venta.Cat.Layout.ID });
            // Both printing calls reach the Windows printer step. Each wraps a
            // NotSupportedException, checked through GetBaseException.
            Assert.IsType<NotSupportedException>(Assert.ThrowsAny<Exception>(() => Db.Branch.ImprimirVoucherTc(pago.Factura, pago)).GetBaseException());
            Assert.IsType<NotSupportedException>(Assert.ThrowsAny<Exception>(() => Db.Branch.ImprimirCierreDeLote("1500.00::P1::01::12::20261213103000::1500.00@@0@@1@@24@@858")).GetBaseException());
            // A batch of an acquirer the report doesn't know stops it before printing.
            Assert.IsType<KeyNotFoundException>(Assert.ThrowsAny<Exception>(() => Db.Branch.ImprimirCierreDeLote("1500.00::P1::99::12::20261213103000::1500.00@@0@@1@@24@@858")).GetBaseException());
        }

        [Fact]
        public void NoValidatorOrAnUnavailableOneIsRefused()
        {
            // Choosing no validator is refused with a BusinessException.
            Assert.Throws<BusinessException>(() => Validador(ParametrosValues.VALIDADOR_TX_CREDITO_NONE));
            // These three codes are known names, but creating them fails with "no está
            // disponible".
            foreach (var codigo in new[] { "GEOITD", "GEOITD_SIN_LECTURA", "Resonance" })
                Assert.Contains("no está disponible", Assert.ThrowsAny<Exception>(() => Validador(codigo)).Message);
            // Torterel needs its account in RUTA_ARCH_CONECION_VAL_TC.
            Assert.Contains("No se definieron los parámetros requeridos", Assert.Throws<BusinessException>(() => Validador(ParametrosValues.VALIDADOR_TX_CREDITO_Torterel)).Message);
        }
    }
}
