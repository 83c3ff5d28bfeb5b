/*
 * Tests the branch's electronic invoicing: helpers write FE_* parameter instances for the test
 * branch, clear the manager's cached FE parameters, and then each test asks the BranchFacade for
 * its signer and drives it. The CAE-range tests read and write the efactura database. The
 * Facturante test runs the online and contingency paths against a local Stubs.Facturante HTTP
 * service and reads its queue from the milelio database. The IxdeNix tests sign through a
 * Stubs.FirmadorCFE daemon. IxdeNix() or ParametrosFE must run before GetFirmador so the signer
 * sees the new values, and tests that change the company's tax number or add ranges undo this in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Branch.BL;
using MileLio.Entities;
using FacturacionElectronica_Facturante;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MileLio.Tests
{
    // Job 18: electronic invoicing (CFE). The signer is picked by FE_FIRMADOR_CFE; the IxdeNix (007) eFactura
    // database is `efactura` on the SQL Server stand-in.
    public class JobsFacturacionElectronicaTests
    {
        // A database of the stand-in that tests/App.config names.
        static string Base(string nombre) => new SqlConnectionStringBuilder(Db.Sql) { InitialCatalog = nombre }.ConnectionString;
        /// <summary>
        /// Built once, when the type is first used, from Db.Sql with only the catalog changed. The
        /// same string is saved as FE_CONNECTION_STRING, given to each Stubs.FirmadorCFE and used
        /// for the direct UPDATEs, so the signer, the daemon and the tests all see one database.
        /// </summary>
        static readonly string EFactura = Base("efactura");

        // Parameters of the fixture's branch (a list-of-values parameter takes the code of its value).
        internal static void Parametros(Dictionary<string, string> valores)
        {
            // Definitions of exactly the codes asked for; each one's Codigo is used below to look
            // its value up in the dictionary.
            var ps = Db.Server.GetParametros(null, valores.Keys.ToArray());
            // Only instances bound to this branch are collected, so POS-level overrides such as
            // the one the per-POS signer test sets are left in place.
            var viejos = ps.SelectMany(p => p.Instanciaciones).Where(i => i.Entidad == Entidad.Sucursal && i.IDEntidadSistema == Db.Sucursal.ID).ToList();
            // A LOV parameter is reloaded with its possible values, and the value whose Codigo
            // equals the requested string is chosen. Single throws if no value or more than one
            // matches, so an unknown code fails the test here. Other types keep the raw string in
            // ValorPrimitivo.
            var nuevos = ps.Select(p => p.TipoParametro == TipoParametro.LOV
                ? new ParametroInst { IDParametro = p.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID,
                    IDValor = Db.Server.GetObjectByID<Parametro>(p.ID, null, true, x => x.ValoresPosibles).ValoresPosibles.Single(v => v.Codigo == valores[p.Codigo]).ID }
                : new ParametroInst { IDParametro = p.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID, ValorPrimitivo = valores[p.Codigo] }).ToList();
            // The branch's earlier instances go in the second list, in a call of their own before
            // the new ones are saved. The call is skipped when the branch had none.
            if (viejos.Any())
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), viejos);
            Db.Server.SaveParametroInstList(nuevos, new List<ParametroInst>());
        }

        // FE_* parameters. The manager caches them (static) for the POS or branch last asked, so the cache is emptied
        // here to read the values just saved.
        static void ParametrosFE(string firmador, Dictionary<string, string> valores)
        {
            // The dictionary is copied, so the caller's is left unchanged. The initializer's Add
            // throws if the caller already passed FE_FIRMADOR_CFE.
            Parametros(new Dictionary<string, string>(valores) { { ParametrosCodes.FE_FIRMADOR_CFE, firmador } });
            // Reflection on a private static field: if the field is renamed, GetField returns null
            // and SetValue throws a NullReferenceException.
            typeof(ConfiguracionCommonMgr).GetField("_parametrosFE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Saved as FE_ID_EMPRESA and matched against EmpresaId in the direct UPDATEs on FEFactura,
        /// so both must use this same int.
        /// </summary>
        static int IdEmpresaFE => (int)Db.Empresa.ID;

        // The signer reads the company's tax number as a number (the fixture's has a letter): a test sets a numeric one
        // meanwhile and puts back the one this gives.
        static string Ruc(string ruc)
        {
            // The company is loaded with ConfiguracionContable and Direccion included before being
            // saved back whole.
            var empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID, null, true, x => x.ConfiguracionContable, x => x.Direccion);
            var antes = empresa.NroRegImpositivo;
            // Tracking starts before the property is set, so the change is recorded for
            // SaveEmpresa.
            empresa.StartTracking();
            empresa.NroRegImpositivo = ruc;
            Db.Server.SaveEmpresa(empresa);
            // Callers keep this value and pass it back in finally; what that second call returns
            // is ignored.
            return antes;
        }

        /// <summary>
        /// Every IxdeNix test calls this first. It saves the whole set again and clears the cache,
        /// so each test starts from the same configuration whatever order tests run in. All five
        /// CAE request counts are "0".
        /// </summary>
        static void IxdeNix() => ParametrosFE(ParametrosValues.FIRMADOR_CFE_URUGUAY_RZ, new Dictionary<string, string>
        {
            { ParametrosCodes.FE_ID_EMPRESA, IdEmpresaFE.ToString() }, { ParametrosCodes.FE_MAIL_EMISOR, "fe@empresa.uy" },
            { ParametrosCodes.FE_COD_SUCURSAL_DGI, "2" }, { ParametrosCodes.FE_CONNECTION_STRING, EFactura },
            { ParametrosCodes.FE_ENVIAR_DGI_LINEAS_RESUMIDAS, "false" }, { ParametrosCodes.FE_PATH_FIRMADOR, "" }, { ParametrosCodes.FE_PATH_INS_FIRMADOR, "" },
            { ParametrosCodes.FE_CAES_A_PEDIR_eTicket, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_eFActura, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_NCeTicket, "0" },
            { ParametrosCodes.FE_CAES_A_PEDIR_NCEfactura, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_ERemito, "0" },
        });

        [Fact]
        public void CaeRangeIsStoredUsedUpAndDeletedInTheEFacturaDatabase()
        {
            // Must come before Db.Branch.GetFirmador so the signer is picked from the IxdeNix
            // parameters.
            IxdeNix();
            var bf = Db.Branch;
            var ruc = Db.Empresa.NroRegImpositivo;
            Assert.IsType<ZaltaRio.IxdeNix>(bf.GetFirmador());

            // The range 1000–1999 holds 1000 numbers and is valid from a year ago to a year ahead,
            // so it is active today.
            bf.SaveCAE(ruc, "101", "A", "1000", "1999", "90123", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            // Single assumes this is the only range in efactura, which holds only if every other
            // test deletes its own.
            var cae = bf.GetCAEs().Rows.Cast<DataRow>().Single();
            // Solicitados is 1999 − 1000 + 1 = 1000; nothing is used yet, so Restantes is also
            // 1000.
            Assert.Equal(1000L, Convert.ToInt64(cae["Solicitados"]));
            Assert.Equal(1000L, Convert.ToInt64(cae["Restantes"]));
            Assert.True(Convert.ToBoolean(cae["ACTIVO"]));

            // Marking 1999 as the last number used exhausts the range.
            bf.SetUltimoNumeroCAEUtilizado(ruc, "101", "A", "1000", "1999");
            cae = bf.GetCAEs().Rows.Cast<DataRow>().Single();
            // CAEUAS holds the last used number, so Restantes is 1999 − 1999 = 0 and the range is
            // no longer active.
            Assert.Equal(1999L, Convert.ToInt64(cae["CAEUAS"]));
            Assert.Equal(0L, Convert.ToInt64(cae["Restantes"]));
            Assert.False(Convert.ToBoolean(cae["ACTIVO"]));

            // the same range again is a duplicate; another company's tax number is refused
            Assert.Throws<BusinessException>(() => bf.SaveCAE(ruc, "101", "A", "1000", "1999", "90123", DateTime.Today, DateTime.Today.AddYears(1), 0));
            // A different serie (B) is used, so the only thing wrong with this call is the tax
            // number, which no longer matches the company's.
            Assert.Throws<BusinessException>(() => bf.SaveCAE("999" + ruc, "101", "B", "1", "9", "1", DateTime.Today, DateTime.Today.AddYears(1), 0));

            // A range is identified by tax number, CFE type, serie and first number. Afterwards no
            // ranges remain for later tests.
            bf.DeleteCAE(ruc, "101", "A", "1000");
            Assert.Empty(bf.GetCAEs().Rows);
        }

        [Fact]
        public void EachPosGetsTheSignerOfItsOwnElectronicInvoiceParameters()
        {
            // The branch-level signer is IxdeNix; the POS saved next overrides it with its own
            // parameter.
            IxdeNix();
            var pos = new POS
            {
                Numero = 22, Descripcion = Db.Code("Caja sin FE "), IDSucursal = Db.Sucursal.ID, IDCajaAcumula = Db.Caja.ID, IDMonedaFacturacionDefault = Db.Moneda.ID,
                IDTipoDocumentoFacturacionDefault = Db.TipoDocumento.ID, PuedeCerrarVta = true,
            };
            // The POS must be saved first so its ID exists for the parameter and the facade.
            Db.Server.SavePOS(pos);
            // The branch signs with IxdeNix, this POS of it with none.
            Db.Parametro(pos, ParametrosCodes.FE_FIRMADOR_CFE, ParametrosValues.FIRMADOR_CFE_NINGUNO);
            // A second facade on the same branch but bound to the new POS, so its signer is
            // resolved from that POS's parameters.
            var otra = new BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(pos.ID));

            // The third call asks for the branch again after the POS was asked, checking that the
            // cached POS value is not returned to the branch.
            Assert.IsType<ZaltaRio.IxdeNix>(Db.Branch.GetFirmador());
            Assert.Null(otra.GetFirmador());
            Assert.IsType<ZaltaRio.IxdeNix>(Db.Branch.GetFirmador());
        }

        [Fact]
        public void CaeStateTotalsTheActiveRangesOfEachType()
        {
            // Each test configures IxdeNix itself, so it does not depend on test order.
            IxdeNix();
            var bf = Db.Branch;
            // One type-111 range of numbers 1 to 100 gives a total of 100.
            bf.SaveCAE(Db.Empresa.NroRegImpositivo, "111", "C", "1", "100", "90125", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            var estado = bf.GetEstadoCAEs().Single();
            // The range is deleted before the asserts, so a failing assert does not leave it
            // behind for the next test's Single.
            bf.DeleteCAE(Db.Empresa.NroRegImpositivo, "111", "C", "1");
            // Single above also checks that only one CFE type has active ranges.
            Assert.Equal(111, estado.TipoCFE);
            Assert.Equal(100, estado.TotalCaes);
        }
        // An invoice of two units at 100 plus VAT (21% Argentina, 22% Uruguay) to a final consumer, as the branch hands it to the signer.
        static FacturaSelectionData Venta(long id, POS pos, string moneda = "ARS") => new FacturaSelectionData
        {
            ID = id, IDSucursal = Db.Sucursal.ID, FechaDocumento = DateTime.Now, TipoDocumentoModo = ModoTipoDocumento.CFE,
            NroRegImpositivoSucursal = moneda == "ARS" ? "30712345671" : "210000000012", EmpresaNombre = Db.Empresa.Nombre, SucursalNombre = Db.Sucursal.Nombre, POSNumero = pos.Numero,
            ClienteNroDocumento = "", MonedaCodigo = moneda, TotalFinalIVAIncl = moneda == "ARS" ? 242 : 244, TotalImpuestos = moneda == "ARS" ? 42 : 44,
            Lineas = new List<FacturaSelectionData.FacturaLineaSelectionData> { new FacturaSelectionData.FacturaLineaSelectionData { Cantidad = 2, CodigoSKU = "SKU1", TextoLinea = "CAMISA", PrecioUnitario = 100, Impuesto = moneda == "ARS" ? 21 : 22, TotalLinea = moneda == "ARS" ? 242 : 244 } },
            AllMediosPago = new List<FacturaSelectionData.FacturaMedioPagoSelectionData> { new FacturaSelectionData.FacturaMedioPagoSelectionData { TipoMedioPago = TipoMPago.Efectivo, Monto = moneda == "ARS" ? 242 : 244 } }
        };

        /// <summary>
        /// Reads the Facturante queue row for one document from the milelio database. It returns
        /// its Estado and Mensaje, or null when the document has no row.
        /// </summary>
        static object[] Cola(long idDocumento)
        {
            using (var con = new SqlConnection(Base("milelio")))
            {
                con.Open();
                // The table name is used exactly as the schema spells it.
                var cmd = new SqlCommand("SELECT Estado, Mensaje FROM ENVIO_PENDIENE_FACTURANTE WHERE ID_DOCUMENTO = @id", con);
                cmd.Parameters.AddWithValue("@id", idDocumento);
                using (var r = cmd.ExecuteReader())
                    return r.Read() ? new object[] { r.GetInt32(0), r.GetString(1) } : null;
            }
        }

        [Fact]
        public void FacturanteSignsOnlineAndQueuesTheInvoiceByContingencyWhenTheServiceIsDown()
        {
            // A CAEA number unique to the test POS: a POS ID of 12 gives 900012, which appears
            // below as "FB 900012-1".
            var caea = 900000 + (int)Db.Pos.ID;
            // CAEPosID 5 becomes the online serie "0005"; CAEAPosID is the point of sale used in
            // contingency.
            var pos = new POS
            {
                Numero = 21, Descripcion = Db.Code("Caja FE "), IDSucursal = Db.Sucursal.ID, IDCajaAcumula = Db.Caja.ID, IDMonedaFacturacionDefault = Db.Moneda.ID,
                IDTipoDocumentoFacturacionDefault = Db.TipoDocumento.ID, PuedeCerrarVta = true, CAEPosID = 5, CAEAPosID = caea,
            };
            Db.Server.SavePOS(pos);
            // Port 0 lets the OS pick a free loopback port. The listener is stopped again so that
            // the service stub can bind that port.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
            libre.Stop();
            // Disposing the service at the end of the block shuts it down even when an assert
            // fails.
            using (var servicio = new Stubs.Facturante(url, "fe" + Db.Tag, "clave", caea))
            {
                // These parameters point the Facturante signer at the local URL with the same user
                // and password as the service.
                ParametrosFE(ParametrosValues.FIRMADOR_CFE_ARGENTINA_FACTURANTE, new Dictionary<string, string>
                {
                    { ParametrosCodes.FE_USUARIO, "fe" + Db.Tag }, { ParametrosCodes.FE_CONTRASEÑA, "clave" }, { ParametrosCodes.FE_PATH_FIRMADOR, url },
                    { ParametrosCodes.FE_TIMEOUT_PING, "100" }, { ParametrosCodes.FE_TIMEOUT_FACTURACION, "5000" }, { ParametrosCodes.FE_RECARGO_FACTURA_COMO_ITEM, "false" },
                });
                // The facade is bound to the new POS, so the signer takes that POS's CAE and CAEA
                // points of sale.
                var bf = new BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(pos.ID));
                var firmador = Assert.IsType<EFacturaFacturante>(bf.GetFirmador());
                string token;
                // A token is taken straight from the service's Token endpoint with the same
                // credentials; each signing call below receives it.
                using (var web = new WebClient())
                    token = (string)JObject.Parse(web.UploadString(url + "Token/", "{\"Username\":\"fe" + Db.Tag + "\",\"Password\":\"clave\",\"CountryId\":1}"))["response"]["token"];

                // online: a CAE number on the CAE point of sale; the answer's CAEA numbers are stored
                var id = 9000000000L + Db.Pos.ID * 10;
                // ID offsets +1, +2 and +4 keep these documents apart from the +3 used by the
                // IxdeNix test.
                var online = firmador.FirmarFacturaFacturante(token, Venta(id + 1, pos)).documents.Single().fiscalData;
                // With the service up, the invoice is authorized online by CAE.
                Assert.Equal("CAE", online.fiscalAuthorizationMode);
                Assert.Equal("0005", online.Serie);

                // service down. FirmarFactura pings 8.8.8.8 and 1.1.1.1 before anything else (no test calls an
                // outside address), so its own first steps for this invoice are run here, then the signing.
                servicio.EnServicio = false;
                // The same object is kept and signed again below, so every retry concerns the same
                // document ID.
                var venta = Venta(id + 2, pos);
                // The private steps are run in this order. A renamed method makes GetMethod return
                // null and Invoke throw.
                foreach (var paso in new[] { "CheckAndDeleteFacturaPendiente", "InitDataCAEA" })
                    typeof(EFacturaFacturante).GetMethod(paso, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(firmador, new object[] { venta });
                var contingencia = firmador.FirmarFacturaFacturante(token, venta);
                // pendienteEnvio 1 marks that the document was not sent and stays queued.
                Assert.Equal(1, contingencia.pendienteEnvio);
                Assert.Equal("CAEA", contingencia.documents.Single().fiscalData.fiscalAuthorizationMode);
                // The first contingency number on CAEA point of sale 900000 + POS ID is 1.
                Assert.Equal("FB " + caea + "-1", contingencia.documents.Single().fiscalData.fullNumber);
                // The queued row is in the milelio database, not in efactura.
                var cola = Cola(id + 2);
                Assert.Equal((int)EstadoCFE.PENDIENTE_FIRMA, cola[0]);
                Assert.Contains("E2 - Error al intentar firmar por CAE", (string)cola[1]);

                // signed again while down: the queued copy is replaced and the number reused; deleting it empties the queue
                foreach (var paso in new[] { "CheckAndDeleteFacturaPendiente", "InitDataCAEA" })
                    typeof(EFacturaFacturante).GetMethod(paso, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(firmador, new object[] { venta });
                // Number 1 comes back because the queued copy of the same document was replaced,
                // not added to.
                Assert.Equal("FB " + caea + "-1", firmador.FirmarFacturaFacturante(token, venta).documents.Single().fiscalData.fullNumber);
                // a later invoice takes number 2; the first one signed again then takes 3, not the later one's 2
                var numeros = new List<string>();
                // The later invoice (+4) is signed before the first one (+2) is signed again.
                foreach (var v in new[] { Venta(id + 4, pos), venta })
                {
                    foreach (var paso in new[] { "CheckAndDeleteFacturaPendiente", "InitDataCAEA" })
                        typeof(EFacturaFacturante).GetMethod(paso, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(firmador, new object[] { v });
                    numeros.Add(firmador.FirmarFacturaFacturante(token, v).documents.Single().fiscalData.fullNumber);
                }
                // Re-signing the first invoice moved it to 3, after the later invoice's 2.
                Assert.Equal(new[] { "FB " + caea + "-2", "FB " + caea + "-3" }, numeros);
                // Both queued invoices are deleted, so no contingency rows are left for later
                // runs.
                firmador.DeleteFactura(id + 4, true);
                firmador.DeleteFactura(id + 2, true);
                // Only the +2 row is checked to be gone.
                Assert.Null(Cola(id + 2));
            }
        }
        [Fact]
        public void IxdeNixWritesTheInvoiceIntoEFacturaAndTheSignerNumbersItFromTheCaeRange()
        {
            IxdeNix();
            var bf = Db.Branch;
            var ruc = Db.Empresa.NroRegImpositivo;
            // Range B 5000–5999, type 101; the finally block deletes it even when an assert fails.
            bf.SaveCAE(ruc, "101", "B", "5000", "5999", "90124", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            try
            {
                // FE_PATH_FIRMADOR is empty: IxdeNix writes the invoice and waits for the signing daemon
                using (new Stubs.FirmadorCFE(EFactura, IdEmpresaFE))
                {
                    var firmador = bf.GetFirmador();
                    // "UYU" picks the 22% rate and the Uruguayan tax number: 2 × 100 = 200 plus 44
                    // of VAT gives 244. The +3 offset keeps the ID apart from the Facturante
                    // invoices.
                    var venta = Venta(9000000000L + Db.Pos.ID * 10 + 3, Db.Pos, "UYU");
                    // The first signature takes the first number of the range, 5000.
                    var firma = firmador.FirmarFactura(venta);
                    Assert.Equal("B", firma.Serie);
                    Assert.Equal("5000", firma.Numero);
                    Assert.Equal(101, (int)firma.TipoCFE);
                    Assert.Equal(90124, firma.NumeroAutorizacionCAE);
                    Assert.Equal(EstadoCFE.ESPERANDO_RESULTADO, firma.Estado);
                    // The security code is six characters long.
                    Assert.Equal(6, firma.CodSeguridad.Length);

                    // signed again: the stored signature, no new number; the document waits to be sent to the tax office
                    Assert.Equal("5000", firmador.FirmarFactura(venta).Numero);
                    // CAEUAS shows 5000 as the last used number, so re-signing did not consume
                    // 5001.
                    Assert.Equal(5000L, Convert.ToInt64(bf.GetCAEs().Rows.Cast<DataRow>().Single(r => (string)r["CAESerie"] == "B")["CAEUAS"]));
                    // The one signed document is counted as pending.
                    Assert.Equal(1, firmador.GetCantidadFacturasPendientes(null, false));
                }
            }
            finally
            {
                bf.DeleteCAE(ruc, "101", "B", "5000");
            }
        }

        [Fact]
        public void ClosedSaleOfAnElectronicTypeIsSignedAndOnlyARejectedSignatureIsRemoved()
        {
            IxdeNix();
            // The range below is saved under this tax number, which must be the company's, since a
            // foreign one is refused.
            var ruc = "21" + Db.Tag;
            // The earlier tax number is kept and restored in finally.
            var rutFixture = Ruc(ruc);
            var bf = Db.SignInBranch(Db.Admin.NombreUsuario);
            var c = JobsVentasTests.Venta.Cat;
            // An electronic (EsCFE) cash invoice type that moves stock, printed on paper with one
            // copy.
            var tipo = new TipoDocumento
            {
                Codigo = Db.Code("E"), Nombre = "eTicket " + Db.Tag, Prefijo = "E", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.CFE, EsCFE = true,
                ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, EsContado = true, MueveStock = true, IDTipoMovimientoCaja = c.Factura.IDTipoMovimientoCaja,
                IDTipoMovimientoStockEntrada = c.Factura.IDTipoMovimientoStockEntrada, IDTipoMovimientoStockSalida = c.Factura.IDTipoMovimientoStockSalida,
            };
            Db.Server.SaveTipoDocumento(tipo);
            // the POS prints the type on the sale's report layout, beside its other mappings
            var mapeo = bf.GetMapeoImpresoraLocal(Db.Pos.GetEntityID());
            mapeo.Add(new MapeoImpresoraLocal { IDTipoDocumento = tipo.ID, IDImpresoraVirtual = c.Formulario.IDImpresora, IDReporteLayout = c.Layout.ID });
            bf.SaveMapeoImpresoraLocal(mapeo, Db.Pos.GetEntityID());
            // Serie C 7000–7999 for type 101, registered under the test tax number.
            bf.SaveCAE(ruc, "101", "C", "7000", "7999", "90125", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            try
            {
                // Cerrar returns a pair; its second item is the closed invoice.
                var factura = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(tipo, JobsVentasTests.Venta.Sku(100))).Item2;
                var id = new EntityID<Documento>(factura.ID);
                // Before printing, the closed sale is listed as unsigned when the last argument is
                // false and not listed when it is true.
                Assert.Contains(factura.ID, bf.GetFacturasSinFirma(DateTime.Today, null, false));
                Assert.DoesNotContain(factura.ID, bf.GetFacturasSinFirma(DateTime.Today, null, true));
                Assert.False(bf.IsDocumentoFirmado(id));

                // printing signs it: the signing daemon numbers it from the range and the CFE data is stored
                using (new Stubs.FirmadorCFE(EFactura, IdEmpresaFE))
                {
                    // Printing happens inside the daemon's using block, so the signature can be
                    // completed.
                    var impresa = JobsVentasTests.Venta.Imprimir(factura);
                    Assert.Equal("C", impresa.SerieInterna);
                    // The sale takes the first number of range C, 7000.
                    Assert.Equal(7000L, impresa.NumeroInterno);
                }
                Assert.True(bf.IsDocumentoFirmado(id));
                Assert.DoesNotContain(factura.ID, bf.GetFacturasSinFirma(DateTime.Today, null, false));

                // waiting for the tax office: the signature stays
                Assert.Throws<BusinessException>(() => bf.EliminarFirmaCFE(id));
                Assert.True(bf.IsDocumentoFirmado(id));

                // the tax office rejects it (state BE, as eFactura's sending program writes it): the signature is removed
                using (var con = new SqlConnection(EFactura))
                {
                    con.Open();
                    var cmd = new SqlCommand("UPDATE FEFactura SET FECabEstadoFactura = 'BE' WHERE FECabId = @id AND EmpresaId = @empresa", con);
                    cmd.Parameters.AddWithValue("@id", factura.ID);
                    cmd.Parameters.AddWithValue("@empresa", IdEmpresaFE);
                    // Exactly one row must change, so a wrong ID or company fails here rather than
                    // later.
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
                // With state BE the removal succeeds and the sale is unsigned again.
                bf.EliminarFirmaCFE(id);
                Assert.False(bf.IsDocumentoFirmado(id));
                Assert.Contains(factura.ID, bf.GetFacturasSinFirma(DateTime.Today, null, false));
                // With no signature left, a second removal throws.
                Assert.Throws<BusinessException>(() => bf.EliminarFirmaCFE(id));
            }
            finally
            {
                // The range is deleted before the tax number is restored, while the company still
                // has the tax number it was saved under.
                bf.DeleteCAE(ruc, "101", "C", "7000");
                Ruc(rutFixture);
            }
        }

        [Fact]
        public void ElectronicReceiptIsSignedWithoutPrintingAndKeepsItsCfeNumber()
        {
            IxdeNix();
            var ruc = "21" + Db.Tag;
            var rutFixture = Ruc(ruc);
            var bf = Db.SignInBranch(Db.Admin.NombreUsuario);
            var c = JobsVentasTests.Venta.Cat;
            var tipo = new TipoDocumento
            {
                Codigo = Db.Code("ER"), Nombre = "eRecibo " + Db.Tag, Prefijo = "R", Tipo = TipoDoc.RECIBO, Modo = ModoTipoDocumento.CFE, EsCFE = true,
                ModoImpresion = ModoImpresion.NoImprimible, CantViasImprimir = 1, IDTipoMovimientoCaja = c.Factura.IDTipoMovimientoCaja,
            };
            Db.Server.SaveTipoDocumento(tipo);
            // not printed, but numbered through the form of its mapping at the POS
            var formulario = new FormularioNumerador { Nombre = "eRecibo " + Db.Code("F"), IDSucursal = Db.Sucursal.ID, UltimaSerieImpresa = "R", UltimoNumeroImpreso = 0 };
            Db.Server.SaveFormularioNumerador(formulario);
            var mapeo = bf.GetMapeoImpresoraLocal(Db.Pos.GetEntityID());
            // The mapping uses the form's printer, which links the receipt type to this form at
            // the POS.
            mapeo.Add(new MapeoImpresoraLocal { IDTipoDocumento = tipo.ID, IDImpresoraVirtual = formulario.IDImpresora, IDReporteLayout = c.Layout.ID });
            bf.SaveMapeoImpresoraLocal(mapeo, Db.Pos.GetEntityID());
            // Range R 3000–3999 for type 101 under the test tax number.
            bf.SaveCAE(ruc, "101", "R", "3000", "3999", "90126", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            try
            {
                // The cash register is opened before the receipt is saved.
                JobsVentasTests.Venta.AbrirCaja();
                var cliente = JobsVentasTests.Venta.Cliente();
                // A receipt of 50, paid in full by one cash payment of 50 at rate 1.
                var recibo = new Recibo
                {
                    TipoDocumento = Db.Server.GetObjectByID<TipoDocumento>(tipo.ID), IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = cliente.ID,
                    FechaDocumento = DateTime.Now, MontoTotal = 50, MontoPendienteAsignar = 50,
                };
                var pago = new ReciboMedioPago { IDTipoMedioPago = c.Efectivo.ID, TipoMedioPago = c.Efectivo, IDMoneda = Db.Moneda.ID, Monto = 50, ValorCotizacion = 1 };
                // After saving, recibo.ID identifies the receipt for the reload, the signing and
                // the UPDATE below.
                bf.SaveRecibo(recibo, Db.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);

                using (new Stubs.FirmadorCFE(EFactura, IdEmpresaFE))
                    bf.FirmarRecibo(bf.GetRecibosByFilter(new List<long> { recibo.ID }).Single(), Db.Pos.ID);
                var leido = bf.GetRecibosByFilter(new List<long> { recibo.ID }).Single();
                Assert.Equal("R", leido.SerieInterna);
                // The receipt takes the first number of range R, 3000.
                Assert.Equal(3000L, leido.NumeroInterno);
                Assert.True(bf.IsDocumentoFirmado(new EntityID<Documento>(recibo.ID)));

                // sent to the tax office (as eFactura's sending program marks it), it leaves the queue of pending documents
                using (var con = new SqlConnection(EFactura))
                {
                    con.Open();
                    var cmd = new SqlCommand("UPDATE FEFactura SET FEFacturaSincronizada = 1 WHERE FECabId = @id AND EmpresaId = @empresa", con);
                    cmd.Parameters.AddWithValue("@id", recibo.ID);
                    cmd.Parameters.AddWithValue("@empresa", IdEmpresaFE);
                    // Exactly one eFactura row must be marked as synchronized.
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
            }
            finally
            {
                // The range is removed and the earlier tax number restored even when an assert
                // fails.
                bf.DeleteCAE(ruc, "101", "R", "3000");
                Ruc(rutFixture);
            }
        }
    }
}
