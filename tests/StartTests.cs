using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Common.Utils;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;
using MileLio.Stubs;
using Xunit;

namespace MileLio.Tests
{
    // The start: the licence check, the branch's server time from the main server, a support mail.
    // The stand-ins run in-process on the addresses of tests/App.config.
    public class StartTests
    {
        [Fact]
        public void LicenceCheckIsRefusedByTheLicenceServer()
        {
            using (var servidor = new LicenceServer("http://127.0.0.1:18081/"))
            {
                Assert.False(CommonFacade.IsLicenceValid("MileLio"));
                // The refusal is the server's answer, not a failure to reach it.
                Assert.Equal(1, servidor.Refusals);
            }
        }

        [Fact]
        public void SupportMailReachesTheMailServer()
        {
            using (var smtp = new SmtpServer(2525))
            {
                MailUtils.SendMailToSupport("Detalle del error", "INFO: prueba", false);

                var mail = Assert.Single(smtp.Messages);
                Assert.Equal("milelio@localhost", mail.From);
                Assert.Equal(new[] { "soporte@localhost" }, mail.To);
                Assert.Contains("Subject: INFO: prueba", mail.Data);
                Assert.Contains("Detalle del error", mail.Data);
            }
        }

        // The fixture's branch, whose WS_URL parameter points at the main server's stand-in.
        [Fact]
        public void BranchGetsTheMainServerTimeThroughMilelioWS()
        {
            const string url = "http://127.0.0.1:18082/MileLioWS.asmx";
            using (new MilelioWSServer("http://127.0.0.1:18082/"))
            {
                Db.Parametro(Db.Sucursal, ParametrosCodes.WS_URL, url);

                var antes = DateTime.Now;
                var hora = Db.Branch.GetServerTime(15);
                Assert.InRange(hora, antes, DateTime.Now);
            }
        }
    }
}
