using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using hfl.argentina;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Xunit;

namespace MileLio.Tests
{
    public class SignersPrinterReadersTests
    {
        class Linea : IFacturaLinea
        {
            public double Cantidad { get; set; }
            public string CodigoSKU { get; set; }
            public string CodigoGTIN { get; set; }
            public string CodigoProducto { get; set; }
            public string CodigoImpuesto { get; set; }
            public string NombreProducto { get; set; }
            public string TextoLinea { get; set; }
            public string TextoLote { get; set; }
            public decimal Impuesto { get; set; }
            public decimal PrecioUnitario { get; set; }
            public decimal PrecioUnitarioImpuestoInc { get; set; }
            public decimal PrecioLineaImpuestoInc { get; set; }
            public decimal ImporteLinea { get; set; }
            public decimal TotalLinea { get; set; }
            public decimal TotalImpuesto { get; set; }
            public decimal Descuento { get; set; }
            public double DescuentoPromoReglas { get; set; }
            public decimal DescuentoUsuarioYPromoReglas { get; set; }
            public bool IsVale { get; set; }
            public bool IsValeAutoGenerado { get; set; }
            public bool IsValeMedioPago { get; set; }
        }

        class Pago : IFacturaMedioPago
        {
            public TipoMPago TipoMPago { get; set; }
            public string Descripcion { get; set; }
            public string TipoMedioPagoDesc { get; set; }
            public decimal Monto { get; set; }
            public string MonedaSimbolo { get; set; }
            public decimal ValorCotizacion { get; set; }
        }

        class Factura : IFactura
        {
            public string SerieYNroInterno { get; set; }
            public long Referencia { get; set; }
            public string TipoDocumentoNombre { get; set; }
            public bool TipoDocumentoEsDevolucion { get; set; }
            public ModoTipoDocumento TipoDocumentoModo { get; set; }
            public CondicionIVA TipoDocumentoCondicionIVA { get; set; }
            public string NumRegImpositivo { get; set; }
            public string ClienteString { get; set; }
            public string ClienteNroDocumento { get; set; }
            public string ClienteTipoDocIdentidad { get; set; }
            public string Direccion { get; set; }
            public string Mensaje { get; set; }
            public string NroFacturaAnulacion { get; set; }
            public string MonedaSimbolo { get; set; }
            public decimal ValorCotizacion { get; set; }
            public string VendedorNombreUsuario { get; set; }
            public long VendedorNumero { get; set; }
            public double ImpuestoEmpresaTasa { get; set; }
            public double DescuentoTotalPorcentaje { get; set; }
            public double DescuentoTotalPorcentajeSinConsiderarVales { get; set; }
            public decimal TotalDescuentos { get; set; }
            public decimal Recargo { get; set; }
            public decimal Redondeo { get; set; }
            public decimal TotalFinalIVAIncl { get; set; }
            public List<IFacturaLinea> LineasReales { get; set; }
            public List<IFacturaMedioPago> IFacturaMediosPagoSinVales { get; set; }
            public decimal GetTotalInteresesPlanesPago() { return 0; }
        }

        private static Factura FacturaB()
        {
            return new Factura
            {
                Referencia = 15, MonedaSimbolo = "$", ValorCotizacion = 1, TotalFinalIVAIncl = 200,
                TipoDocumentoCondicionIVA = CondicionIVA.ConsumidorFinal,
                LineasReales = new List<IFacturaLinea> { new Linea { Cantidad = 2, CodigoSKU = "SKU1", TextoLinea = "SKU1 CAMISA", Impuesto = 21, PrecioUnitarioImpuestoInc = 100, PrecioLineaImpuestoInc = 200, TotalLinea = 200 } },
                IFacturaMediosPagoSinVales = new List<IFacturaMedioPago> { new Pago { TipoMPago = TipoMPago.Efectivo, Descripcion = "Efectivo", Monto = 200, MonedaSimbolo = "$", ValorCotizacion = 1 } }
            };
        }

        // The plug-in is found the way ConfiguracionCommonMgr finds it.
        private static Imprimible ImpresionFiscal()
        {
            return (Imprimible)Activator.CreateInstance(Type.GetType("MileLio.ImpresionFiscal.ImpresionFiscal,ImpresionFiscal"));
        }

        private static readonly ParametrosAccesoImpresora Impresora2G = new ParametrosAccesoImpresora { PinrterIP = "127.0.0.1", PrinterModelo = Imprimible.MODELO_FISCAL_HASAR_2G_250 };

        [Fact]
        public void ImpresionFiscal_PrintFactura_sends_the_invoice_to_the_printer()
        {
            HasarImpresoraFiscalRG3561.Comandos.Clear();

            var ret = ImpresionFiscal().PrintFactura(FacturaB(), 1, "", new List<string> { "GRACIAS" }, 7, Impresora2G);

            var comandos = HasarImpresoraFiscalRG3561.Comandos;
            Assert.Contains("ImprimirTextoFiscal| CAMISA", comandos);
            Assert.Contains("ImprimirItem|SKU1|2|100|IVA_21|21|SKU1", comandos);
            Assert.Contains("ImprimirPago|Efectivo|200", comandos);
            Assert.DoesNotContain(comandos, c => c.StartsWith("CargarDatosCliente"));
            Assert.True(comandos.IndexOf("CerrarDocumento") > comandos.FindIndex(c => c.StartsWith("ImprimirPago")));
            Assert.Equal("0007", ret.Serie);
            Assert.True(long.Parse(ret.Numero) > 0);
        }

        [Fact]
        public void ImpresionFiscal_PrintFactura_refuses_an_invalid_CUIT_before_opening_the_document()
        {
            HasarImpresoraFiscalRG3561.Comandos.Clear();
            var factura = FacturaB();
            factura.TipoDocumentoCondicionIVA = CondicionIVA.RespInscripto;
            factura.NumRegImpositivo = "20-12345678-0";
            factura.ClienteString = "ACME SA";

            Assert.Throws<BusinessException>(() => ImpresionFiscal().PrintFactura(factura, 1, "", null, 7, Impresora2G));
            Assert.DoesNotContain(HasarImpresoraFiscalRG3561.Comandos, c => c.StartsWith("AbrirDocumento"));
        }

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
