using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using Xunit;

namespace MileLio.Tests
{
    // Job 11: QR and wallet payments. CalroFen runs against its stand-in (stubs/CalroFen) at the CALROFEN_URL and
    // CALROFEN_URL_B2C parameters; MercadoPago's address is fixed in the code (api.mercadopago.com): not called.
    public class JobsPagosQrTests
    {
        [Fact]
        public void CalroFenRefundOfASaleItDoesNotKnowIsNotApproved()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
            libre.Stop();
            using (new Stubs.CalroFen(url, "cliente" + Db.Tag, "asercion"))
            {
                JobsFacturacionElectronicaTests.Parametros(new Dictionary<string, string>
                {
                    { ParametrosCodes.CALROFEN_CAJA, "caja1" }, { ParametrosCodes.CALROFEN_ASSERTION, "asercion" }, { ParametrosCodes.CALROFEN_CLIENTID, "cliente" + Db.Tag },
                    { ParametrosCodes.CALROFEN_URL, url + "api" }, { ParametrosCodes.CALROFEN_URL_B2C, url + "b2c/token" },
                    { ParametrosCodes.MERCADOPAGO_TOKEN, "APP_USR-1234-5678" }, { ParametrosCodes.MERCADOPAGO_IDCAJA, "CAJA1" },
                });
                var bf = Db.SignInBranch(Db.Admin.NombreUsuario);
                Assert.IsType<MileLio.Commons.Interfaces.MercadoPago>(bf.GetApiPagos("MERCADOPAGO_API"));
                Assert.IsType<CalroFenVales>(bf.GetApiPagos("CALROFEN_VALES"));
                var qr = Assert.IsType<CalroFen>(bf.GetApiPagos("CALROFEN_QR"));

                // token from B2C, then the refund and the cancellation of sale 77: the service knows no such sale
                var devolucion = qr.DevolucionOrden("Venta:77", 100, Db.Moneda.Codigo);
                Assert.False(devolucion.Aprobado);
                Assert.Contains("404", devolucion.ResultInfo);
                Assert.False(qr.DevolucionOrden("Venta:77", 100, Db.Moneda.Codigo, cancel: true).Aprobado);
                Assert.Null(bf.GetApiPagos("OTRA"));
            }
        }
    }
}
