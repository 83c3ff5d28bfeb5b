/*
 * Tests card-payment validators without devices or web services. It covers MOC, PosNet, Torterel
 * and TransactT4, plus the behaviour flags of LAPOS and GEOITD. Each validator gets a
 * CreditValidatorConfig whose mappings translate MileLio codes into external ones. Private methods
 * are reached by reflection through Call. The TransactT4 wrapper is created without running its
 * constructor, and a fake SOAP service is placed in its field, so the tests can drive its polling
 * loop with canned answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using IO.Swagger.Model;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.CreditValidation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.CreditValidation.TransactT4WS;
using MileLio.CreditValidation.TransactT4WS.TransactT4_TransaccionReference;
using Newtonsoft.Json;
using Xunit;

namespace MileLio.Tests
{
    public class CreditValidatorsTests
    {
        /// <summary>
        /// Minimal IMapeoCodigosSistema, so tests can feed code mappings without a database.
        /// </summary>
        class Mapeo : IMapeoCodigosSistema
        {
            public string CodigoExterno { get; set; }
            public string CodigoMileLio { get; set; }
            public MapeCodigosSistemaTipoEntidad Entidad { get; set; }
            public long? IDSucursal { get; set; }
        }

        static CreditValidatorConfig Config(string parametros, params Mapeo[] mapeos)
        {
            // Fixed company, branch and register values for every validator. The branch COM55
            // comes back as CodComercio in the PosNet test. parametros carries the
            // validator-specific settings string.
            return new CreditValidatorConfig { Empresa = "E1", Sucursal = "COM55", Caja = "C1", NroRegistroImpositivo = "21-123456", ParametrosWrapper = parametros, ListaMapeos = mapeos.Cast<IMapeoCodigosSistema>().ToList() };
        }

        static object Call(object target, string method, params object[] args)
        {
            try
            {
                // Looks up a non-public instance method by name only. An overloaded name makes
                // GetMethod throw AmbiguousMatchException, and a missing one makes it return null,
                // which fails on Invoke.
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the validator's own exception, so Assert.Throws sees its real type
                // instead of TargetInvocationException.
                throw e.InnerException;
            }
        }

        [Fact]
        public void MocAnswersApprovedWithMappedCodes()
        {
            // The card mapping uses lowercase "visa" while the query asks for "VISA". The test
            // still expects approval, with the card reported as VISA.
            var moc = new MileLio.CreditValidation.MOC.MOCCreditValidator(Config(null,
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, CodigoMileLio = "visa", CodigoExterno = "1" },
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.MONEDA, CodigoMileLio = "UYU", CodigoExterno = "1" }));

            var result = moc.DoQuery(new CreditValidatorParams { Monto = 100.005m, MileLioMonedaCode = "UYU", TarjetaCod = "VISA", Cuotas = 2, NroDGI = "A-12" });
            Assert.True(result.Aprobado);
            Assert.Equal("VISA", result.MileLioTarjetaCode);
            Assert.Equal("UYU", result.MileLioMonedaCode);
            Assert.Equal(18.0000m, result.MontoReintegroImp);
            // Confirming with the same NroDGI is expected to succeed and to fill NroAutorizacion
            // on the result object passed in.
            Assert.True(moc.ConfirmTransaction("A-12", result));
            Assert.Equal("AUT-35448", result.NroAutorizacion);
        }

        [Fact]
        public void MocRepeatedExternalCardCodeIsRefused()
        {
            // Two card mappings share external code 1, so the constructor must refuse the
            // configuration rather than pick one.
            Assert.Throws<BusinessException>(() => new MileLio.CreditValidation.MOC.MOCCreditValidator(Config(null,
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, CodigoMileLio = "VISA", CodigoExterno = "1" },
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, CodigoMileLio = "MASTER", CodigoExterno = "1" })));
        }

        [Fact]
        public void PosNetReadsTheBuyAnswerBack()
        {
            var posnet = new MileLio.CreditValidation.PosNet.PosNetWrapper(Config(null,
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, CodigoMileLio = "VISA", CodigoExterno = "VI" },
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.MONEDA, CodigoMileLio = "ARS", CodigoExterno = "32" },
                new Mapeo { Entidad = MapeCodigosSistemaTipoEntidad.MONEDA, CodigoMileLio = "USD", CodigoExterno = "840" }));
            // The expected results 1 and 2 differ from the mapped external codes 32 and 840. A
            // currency with no mapping, EUR, yields 0.
            Assert.Equal(1, Call(posnet, "ConvertCurrencyCodeToPosNet", "ARS"));
            Assert.Equal(2, Call(posnet, "ConvertCurrencyCodeToPosNet", "USD"));
            Assert.Equal(0, Call(posnet, "ConvertCurrencyCodeToPosNet", "EUR"));

            // resultCode −1 with message APROBADA is treated as a successful buy answer.
            var answer = new BuyResponse(resultCode: -1, resultMessage: "APROBADA", hostResultCode: 0, cardNumber: "4507991234567890",
                hostAuthorizationCode: "AUT1", hostTicketNumber: 15, transactionAmount: 100m, transactionInstallments: 3,
                terminalIdentification: "TERM1", hostBatchNumber: 4);
            var param = new CreditValidatorParams { MileLioMonedaCode = "ARS", Online = true };
            var result = (CreditValidatorResult)Call(posnet, "SendSuccessfulResponse", answer, param, "VISA", true);
            // Expected copying: the BIN is the first six digits of 4507991234567890 (450799), the
            // numeric ticket 15 and batch 4 become strings, the 3 installments carry over, and
            // CodComercio comes from the config's Sucursal.
            Assert.Equal("AUT1", result.NroAutorizacion);
            Assert.Equal("450799", result.TarjetaBin);
            Assert.Equal("15", result.NroTicket);
            Assert.Equal("4", result.Lote);
            Assert.Equal(3, result.Cuotas);
            Assert.Equal("COM55", result.CodComercio);
            Assert.False(result.ErrorInterno);
        }

        /// <summary>
        /// Settings are key=value pairs separated by "|;|". The constructor reads CuitCUIL,
        /// TerminalID, SubNetAcquirerID and Base64Token from them.
        /// </summary>
        const string TorterelParams = "CuitCUIL=20123456789|;|TerminalID=T9|;|SubNetAcquirerID=2|;|Base64Token=abc";

        [Fact]
        public void TorterelReadsTheConfirmedPaymentBack()
        {
            var torterel = new MileLio.CreditValidation.Torterel.TorterelWrapper(Config(TorterelParams));
            // The amount is sent in cents with no separator: 1500.5 × 100 = 150050.
            Assert.Equal("150050", Call(torterel, "FormatStringPaymentAmount", 1500.5m));

            var answer = JsonConvert.DeserializeObject<PaymentsResponse>(@"{
                ""paymentRequestData"": { ""subnetAcquirerId"": ""2"", ""paymentAmount"": ""150050"", ""terminalMenuText"": ""$1500.50"",
                    ""ecrProvider"": ""Real 2B"", ""ecrName"": ""MileLio"", ""ecrVersion"": ""1.0"", ""terminalsList"": [ { ""terminalId"": ""T9"" } ] },
                ""paymentData"": { ""paymentId"": ""P7"", ""paymentStatus"": ""CONFIRMED"", ""bin"": ""450799"", ""lastFourDigits"": ""1234"",
                    ""authorizationCode"": ""A55"", ""terminalId"": ""T9"", ""transactionReceipt"": ""12"", ""batchNumber"": ""3"" } }");
            var param = new CreditValidatorParams { TarjetaCod = "VISA", MileLioMonedaCode = "ARS" };
            // Trace back: "150050" becomes a Monto of 1500.50. The payment is read as debit with 0
            // installments, and the card number is the BIN, six asterisks, then the last four
            // digits. paymentId P7 is expected in DevIVATexto.
            var result = (CreditValidatorResult)Call(torterel, "CreateValidatorResultFromPaymentResponse", answer, param);
            Assert.Equal(1500.50m, result.Monto);
            Assert.True(result.EsDebito);
            Assert.Equal(0, result.Cuotas);
            Assert.Equal("450799******1234", result.NroTarjeta);
            Assert.Equal("A55", result.NroAutorizacion);
            Assert.Equal("P7", result.DevIVATexto);
        }

        [Fact]
        public void TorterelWithoutTokenIsRefused()
        {
            // Without Base64Token the constructor must throw, and the message must name the
            // missing key.
            var e = Assert.Throws<BusinessException>(() => new MileLio.CreditValidation.Torterel.TorterelWrapper(Config("CuitCUIL=1|;|TerminalID=T9|;|SubNetAcquirerID=2")));
            Assert.Contains("Base64Token", e.Message);
        }

        /// <summary>
        /// Fake TransactT4 service. Posting answers with PostCode and token TK1. Each query counts
        /// itself and dequeues the next canned answer, so polling past the queue throws
        /// InvalidOperationException. Members the posting flow does not use throw
        /// NotSupportedException, so an unexpected call fails the test.
        /// </summary>
        class FakeTransaccion : ITarjetasTransaccion_400
        {
            public int PostCode;
            public Queue<ITarjetasTransaccion_400RespuestaConsultarTransaccion> Respuestas = new Queue<ITarjetasTransaccion_400RespuestaConsultarTransaccion>();
            public int Consultas;
            public ITarjetasTransaccion_400RespuestaPostearTransaccion PostearTransaccion(ITarjetasTransaccion_400Transaccion t) =>
                new ITarjetasTransaccion_400RespuestaPostearTransaccion { Resp_CodigoRespuesta = PostCode, TokenNro = "TK1" };
            public ITarjetasTransaccion_400RespuestaConsultarTransaccion ConsultarTransaccion(string token) { Consultas++; return Respuestas.Dequeue(); }
            public ITarjetasTransaccion_400RespuestaCancelarTransaccion CancelarTransaccion(string token) => new ITarjetasTransaccion_400RespuestaCancelarTransaccion();
            public ITarjetasTransaccion_400RespuestaPostearConsultaDatosTarjeta PostearConsultaDatosTarjeta(ITarjetasTransaccion_400ConsultaTarjeta c) => throw new NotSupportedException();
            public ITarjetasTransaccion_400RespuestaConsultarDatosTarjeta ConsultarDatosTarjeta(string token) => throw new NotSupportedException();
            public ITarjetasTransaccion_400RespuestaPostearTransaccion PostearTransaccionBatch(ITarjetasTransaccion_400Transaccion t, int r, string d, int m) => throw new NotSupportedException();
            public bool ConfirmarPosteoTransaccionBatch(string token) => throw new NotSupportedException();
        }

        static TransactT4WSWrapper WrapperOver(FakeTransaccion ws)
        {
            // The real constructor opens the SOAP clients from the application's configuration.
            var wrapper = (TransactT4WSWrapper)FormatterServices.GetUninitializedObject(typeof(TransactT4WSWrapper));
            // Only TransActWS is set; every other field of the wrapper keeps its default value
            // because no constructor ran.
            typeof(TransactT4WSWrapper).GetField("TransActWS", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wrapper, ws);
            return wrapper;
        }

        static void PostAndPoll(TransactT4WSWrapper wrapper)
        {
            // Runs the DoWork handler directly on the test thread. WorkerReportsProgress is true
            // so that any ReportProgress call does not throw InvalidOperationException.
            Call(wrapper, "_backgroundWorker_DoWorkConfirmarTransaccion", new BackgroundWorker { WorkerReportsProgress = true }, new DoWorkEventArgs(new CreditValidatorParams()));
        }

        [Fact]
        public void TransactT4PollsUntilTheTransactionIsFinished()
        {
            var final = new ITarjetasTransaccion_400RespuestaConsultarTransaccion { Resp_TransaccionFinalizada = true, Aprobada = true, NroAutorizacion = "AUT9" };
            var ws = new FakeTransaccion();
            // The first answer is unfinished and the second finished, so the loop must query
            // exactly twice and keep the finished answer.
            ws.Respuestas.Enqueue(new ITarjetasTransaccion_400RespuestaConsultarTransaccion { Resp_TransaccionFinalizada = false });
            ws.Respuestas.Enqueue(final);
            var wrapper = WrapperOver(ws);

            PostAndPoll(wrapper);
            Assert.Equal(2, ws.Consultas);
            // RespConsulta must hold the very instance the fake returned last.
            Assert.Same(final, typeof(TransactT4WSWrapper).GetField("RespConsulta", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper));
        }

        [Fact]
        public void TransactT4PostCancelledByTheUserThrows()
        {
            // A PostCode of 9 stands for a post cancelled by the user; the flow must throw a
            // CreditValidationException whose message contains "Cancelada".
            var wrapper = WrapperOver(new FakeTransaccion { PostCode = 9 });
            var e = Assert.Throws<CreditValidationException>(() => PostAndPoll(wrapper));
            Assert.Contains("Cancelada", e.Message);
        }

        [Fact]
        public void EachValidatorTellsItsOwnBehaviour()
        {
            // The behaviour methods are static and take an argument array; an empty one is enough
            // to read each flag.
            Assert.False(MileLio.CreditValidation.LAPOS.LAPOSWrapperIngenico.GetCreditValidatorBehaviour(new string[0]).ImplementsReadCard);
            Assert.True(MileLio.CreditValidation.MOC.MOCCreditValidator.GetCreditValidatorBehaviour(new string[0]).HasOwnGUI);
            Assert.False(MileLio.CreditValidation.Torterel.TorterelWrapper.GetCreditValidatorBehaviour(new string[0]).ImplementsReadCard);
            Assert.False(MileLio.CreditValidation.GEOITD.GEOITDWrapperSinLectura.GetCreditValidatorBehaviour(new string[0]).RequiresPOSCode);
        }
    }
}
