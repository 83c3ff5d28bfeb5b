/*
 * Drives till, receivable, purchase, card-promotion and plug-in flows through BranchFacade and
 * ServerFacade on the shared organisation of Db. Shared fixtures are Lazy fields: the cash payment
 * type, the Cierre Z and receipt document types, the sales warehouse's default location, the
 * company's VAT and the compiled plug-in folder. Each is built once per process by the first test
 * that reads it, and every later test reuses it. Per-test helpers make a new POS with its own
 * till, open it, and save movement types, customers and suppliers with unique codes. A till is
 * opened before movements, receipts or a close. Tests that turn on a post-sale hook delete its
 * parameter instances in a finally block, so later tests see no hook.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.PresentationModelDefinitions;
using Xunit;

namespace MileLio.Tests
{
    // Till, cash count, receivables and post-sale hooks on the stand-in, on the shared organisation of Db.
    // Each test opens its own POS and till, so the state of one till never reaches another test.
    public class JobsCajaTests
    {
        /// <summary>
        /// Saved on first use and shared by the whole class. It carries the flags SolicitarEnArqueo
        /// and HabilitadoCobranza and one company row in Db.Moneda with RemesaAutomatica set.
        /// </summary>
        static readonly Lazy<TipoMedioPago> efectivo = new Lazy<TipoMedioPago>(() =>
        {
            var e = new TipoMedioPago { Codigo = Db.Code("EF"), Nombre = Db.Code("Efectivo "), TipoMPago = TipoMPago.Efectivo, SolicitarEnArqueo = true, HabilitadoCobranza = true };
            e.TiposMediosPagoEmpresa.Add(new TipoMedioPagoEmpresa { IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, RemesaAutomatica = true });
            Db.Server.SaveTipoMedioPago(e);
            // Read back, as a client holds it: the saved object's company row is still marked added.
            return Db.Server.GetObjectByID<TipoMedioPago>(e.ID);
        });

        /// <summary>
        /// Builds a new EntityID on each read; the first read anywhere is what saves the cash type.
        /// </summary>
        static EntityID<TipoMedioPago> Efectivo => new EntityID<TipoMedioPago>(efectivo.Value.ID);
        /// <summary>
        /// The organisation's one currency as a key, rebuilt from Db.Moneda on each read.
        /// </summary>
        static EntityID<Moneda> Moneda => new EntityID<Moneda>(Db.Moneda.ID);

        /// <summary>
        /// Each call saves a new movement type with a unique code and name, so two tests that both
        /// ask for "Retiro" get distinct types and can pick out their own movements by
        /// ID_Tipo_Movimiento_Caja.
        /// </summary>
        static TipoMovimientoCaja TipoMov(string nombre, Signo signo)
        {
            // HabilitadoMovimientoManual is set because these types are passed to
            // CreateMovimientoCajaManual; the sign decides whether an amount enters or leaves the
            // till.
            var t = new TipoMovimientoCaja { Codigo = Db.Code("MC"), Nombre = Db.Code(nombre + " "), Signo = signo, HabilitadoMovimientoManual = true };
            Db.Server.SaveTipoMovimientoCaja(t);
            return t;
        }

        /// <summary>
        /// Starts at 100 and goes up through Interlocked.Increment, so the first POS made here is
        /// 101, apart from Db's POS number 1, and parallel tests get distinct numbers.
        /// </summary>
        static int numeroPos = 100;

        // A new POS with its own till in Db.Sucursal (POS numbers are unique in a branch), and a branch
        // facade on it (no sign-in).
        internal static BranchFacade NuevaCaja()
        {
            // The till is a new Caja in the same object graph, so one SavePOS stores both; tests
            // later read its key from b.Pos.IDCajaAcumula.
            var pos = new POS
            {
                Numero = System.Threading.Interlocked.Increment(ref numeroPos), Descripcion = Db.Code("POS"), IDSucursal = Db.Sucursal.ID,
                CajaAcumula = new Caja { NombreCaja = Db.Code("Caja"), IDSucursal = Db.Sucursal.ID },
                IDMonedaFacturacionDefault = Db.Moneda.ID, IDTipoDocumentoFacturacionDefault = Db.TipoDocumento.ID, PuedeCerrarVta = true,
            };
            Db.Server.SavePOS(pos);
            // The facade is built from the admin's, branch's and new POS's keys, and exposes the
            // POS as b.Pos.
            return new BranchFacade(new EntityID<Usuario>(Db.Admin.ID), new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(pos.ID));
        }

        /// <summary>
        /// Saves the opening count as the facade creates it, changing only the audit state, and
        /// returns the saved count. Its ID is what later filters this opening's movements and
        /// receipts.
        /// </summary>
        internal static ArqueoCaja Abrir(BranchFacade b, EstadoAuditoria estado = EstadoAuditoria.NoAuditado)
        {
            var apertura = b.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA);
            apertura.EstadoAuditoria = estado;
            // The false is the flag that ClosingThatDeletesSuspendedSalesDeletesThem sets true to
            // delete the till's suspended sales; an opening passes it off.
            return b.SaveArqueoCaja(apertura, false);
        }

        /// <summary>
        /// Every filter but the opening count is null, so this returns all movements of that one
        /// opening, of any type, payment type or till row.
        /// </summary>
        static List<VW_Movimientos_Caja> Movimientos(BranchFacade b, long idApertura) =>
            b.GetMovimientosCajaByFilter(null, null, null, null, null, null, null, new EntityID<ArqueoCaja>(idApertura), false);

        // The internal Cierre Z document type of the organisation's company, made once.
        internal static readonly Lazy<TipoDocumento> cierreZ = new Lazy<TipoDocumento>(() =>
        {
            // The code is the fixed Enums.TipoDocumento_CierreZ_Code rather than a Db.Code, so the
            // type can be told by its code; only the name varies per run.
            var t = new TipoDocumento { Codigo = Enums.TipoDocumento_CierreZ_Code, Nombre = Db.Code("Cierre Z "), Prefijo = "Z", InternoSistema = true, CantViasImprimir = 1 };
            Db.Server.SaveTipoDocumento(t);
            return t;
        });

        [Fact]
        public void ManualMovementTransferToAnotherTillAndItsReversal()
        {
            // Two new tills, both opened, so the transfer finds an open opening on each side.
            var a = NuevaCaja();
            var b = NuevaCaja();
            var aperturaA = Abrir(a);
            var aperturaB = Abrir(b);
            // A negative type: the withdrawal of 100 is stored as -100, and its reversal later
            // adds +100.
            var retiro = TipoMov("Retiro", Signo.NEGATIVO);

            // A manual withdrawal of 100 in cash and local currency, with the other arguments
            // passed as given. It attaches to A's current opening with rate 1.
            var mov = a.CreateMovimientoCajaManual(retiro.GetEntityID(), Efectivo, Moneda, null, 100, "Pago flete", "45");
            Assert.Equal(aperturaA.ID, mov.IDArqueoApertura);
            Assert.Equal(1, mov.Cotizacion);

            // Till B is addressed by the till key its POS accumulates into.
            var cajaB = new EntityID<Caja>(b.Pos.IDCajaAcumula.Value);
            // The transfer returns its two legs in order: [0] takes 40 out of A as -40, and [1]
            // puts 40 into B's own opening. One BatchID ties the pair.
            var transf = a.TransferenciaEntreCajas(Efectivo, Moneda, cajaB, 40, "cambio");
            Assert.Equal(-40, transf[0].Monto);
            Assert.Equal(40, transf[1].Monto);
            Assert.Equal(aperturaB.ID, transf[1].IDArqueoApertura);
            Assert.Equal(transf[0].BatchID, transf[1].BatchID);

            // The reversal adds an opposite movement and keeps the original, so A's rows of the
            // withdrawal type are -100 and +100.
            a.ExtornarMovimientoCaja(mov.GetEntityID());
            var movsA = Movimientos(a, aperturaA.ID).Where(x => x.ID_Tipo_Movimiento_Caja == retiro.ID).ToList();
            Assert.Equal(new[] { -100m, 100m }, movsA.Select(x => x.Monto).OrderBy(x => x));
            // Before the transfer is reversed, B's opening shows the +40 leg on B's till.
            Assert.Contains(Movimientos(b, aperturaB.ID), x => x.Monto == 40 && x.ID_Caja == cajaB.ID);
            // Reversing the transfer takes its leg back out of the other till's own opening.
            a.ExtornarMovimientoCaja(transf[0].GetEntityID());
            // Checking a zero sum passes whether the reversal added -40 in B's opening or removed
            // the leg, so either way nothing of the transfer is left there.
            Assert.Equal(0, Movimientos(b, aperturaB.ID).Sum(x => x.Monto));

            // A movement is reversed once only.
            Assert.ThrowsAny<Exception>(() => a.ExtornarMovimientoCaja(mov.GetEntityID()));
        }

        [Fact]
        public void IssuedChequeIsFoundByNumberAndBank()
        {
            // A new bank per test keeps the number and bank pair unique across tests and runs.
            var banco = new Banco { Nombre = Db.Code("Banco"), IDPais = Db.Empresa.IDPais };
            Db.Server.SaveBanco(banco);
            var proveedor = NuevoProveedor();
            // Code("9") is "9", the ten-digit Tag and a counter; dropping the "9" leaves digits
            // only. For example, Tag 0101010142 and counter 7 give "01010101427", which parses as
            // 1010101427.
            var numero = long.Parse(Db.Code("9").Substring(1));

            // Checked before the save, so the later true comes from the save itself.
            Assert.False(Db.Branch.CheckCheque(numero.ToString(), banco.ID));
            // Saved from the back office as an issued cheque to a new supplier, then looked up
            // from the branch by the number as a string and the bank ID.
            Db.Server.SaveChequesEmitidos(new List<ChequeEmitidoSelectionData> { new ChequeEmitidoSelectionData
            {
                // The cheque is in portfolio state (CARTERA), dated today, and made out to the
                // supplier's name.
                Serie = "A", Numero = numero, IDBanco = banco.ID, IDMoneda = Db.Moneda.ID, IDProveedor = proveedor.ID, PagueseA = proveedor.Nombre,
                Importe = 250, FechaEmision = DateTime.Today, Estado = EstadoChequeEmitido.CARTERA,
            } });
            Assert.True(Db.Branch.CheckCheque(numero.ToString(), banco.ID));
        }

        [Fact]
        public void ClosingCountsTheDifferenceNumbersTheZAndLeavesTheTillClosed()
        {
            var b = NuevaCaja();
            var z = cierreZ.Value;
            // A new till starts closed; only Abrir opens it.
            Assert.False(b.IsCajaDelPOSAbierta());
            var apertura = Abrir(b);
            Assert.True(b.IsCajaDelPOSAbierta());
            // GetAperturaCajaActual returns a tuple whose Item1 is the opening now in force.
            Assert.Equal(apertura.ID, b.GetAperturaCajaActual().Item1.ID);

            // A single cash income of 300 is the only thing the close expects for cash.
            b.CreateMovimientoCajaManual(TipoMov("Ingreso", Signo.POSITIVO).GetEntityID(), Efectivo, Moneda, null, 300, "Fondo", "1");
            var cierre = b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            // The close offers one value line per payment type. Single fails if the cash line of
            // MEDIO kind is missing or appears twice.
            var valor = cierre.Valores.Single(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago.ID == efectivo.Value.ID);
            Assert.Equal(300, valor.MontoTeorico);
            // Counting 290 against the 300 expected gives 290 - 300 = -10.
            valor.MontoReal = 290;

            var guardado = b.SaveArqueoCaja(cierre, false);
            // The saved close carries that -10 as MontoDiferencia and a positive internal number,
            // and the till is closed afterwards.
            Assert.Equal(-10, guardado.MontoDiferencia);
            Assert.True(guardado.NumeroInterno > 0);
            Assert.False(b.IsCajaDelPOSAbierta());

            // A Caja with only IDCaja set is enough as the till filter.
            var caja = new Caja { IDCaja = b.Pos.IDCajaAcumula.Value };
            // Limited to this till's closes from today to tomorrow; Single fails if the close were
            // listed twice.
            var lista = b.GetArqueosCaja(null, null, caja, DateTime.Today, DateTime.Today.AddDays(1), null, TipoArqueo.CIERRE_CAJA);
            Assert.Equal(guardado.ID, lista.Single().ID);
            // The closing report lists the branch's rate of every currency of the database, and names the
            // voucher payment type, so both must exist.
            // A rate that another test gave the branch today stays.
            foreach (var m in Db.Server.GetAllEmptyObject<Moneda>().Where(x => x.ID != Db.Moneda.ID))
                try { Db.Server.SaveMonedaCotizacion(m.GetEntityID(), DateTime.Today, 1, 1, new EntityID<Sucursal>(Db.Sucursal.ID), null); }
                catch (MileLio.Commons.Exceptions.Validation.UniqueConstraintException) { }
            // The voucher type is saved without company rows; it only has to exist for the report.
            Db.Server.SaveTipoMedioPago(new TipoMedioPago { Codigo = Db.Code("VA"), Nombre = Db.Code("Vale "), TipoMPago = TipoMPago.Vale });
            // The report is built from the saved close's key; only a non-null result is checked.
            Assert.NotNull(b.CreateCierreCajaReport(guardado.GetEntityID()));

            // The next opening starts from what was counted at the close.
            var nueva = b.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA);
            // The next opening expects the 290 counted at the close, not the 300 that was
            // expected.
            Assert.Equal(290, nueva.Valores.Single(x => x.TipoMedioPago.ID == efectivo.Value.ID).MontoTeorico);
            // Copies the last count into the counted amounts, so MontoReal becomes 290 as well.
            b.AddValoresUltimoArqueoToNewArqueo(nueva);
            Assert.Equal(290, nueva.Valores.Single(x => x.TipoMedioPago.ID == efectivo.Value.ID).MontoReal);
        }

        // Job 16: each line of the count keeps its difference, counted less expected.
        [Fact]
        public void ClosingCountLineReadsBackItsDifference()
        {
            var b = NuevaCaja();
            var z = cierreZ.Value;
            Abrir(b);
            // 405.25 expected and 400 counted give a difference of 400 - 405.25 = -5.25.
            b.CreateMovimientoCajaManual(TipoMov("Ingreso", Signo.POSITIVO).GetEntityID(), Efectivo, Moneda, null, 405.25m, "Fondo", "1");
            var cierre = b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            cierre.Valores.Single(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago.ID == efectivo.Value.ID).MontoReal = 400;

            var guardado = b.SaveArqueoCaja(cierre, false);

            // Read back from the server with its value lines, so the difference checked is the
            // stored one, not the one on the object that was saved.
            var linea = Db.Server.GetEmptyObjectByID<ArqueoCaja>(guardado.ID, null, true, x => x.Valores).Valores.Single(x => x.IDTipoMedioPago == efectivo.Value.ID);
            // The local-currency difference equals the difference because the line is in the
            // organisation's one currency at rate 1.
            Assert.Equal(new[] { -5.25m, -5.25m }, new[] { linea.Diferencia, linea.DiferenciaML });
        }

        // Job 16: a close told to delete the till's suspended sales deletes them, with their lines and payments.
        [Fact]
        public void ClosingThatDeletesSuspendedSalesDeletesThem()
        {
            var b = NuevaCaja();
            var z = cierreZ.Value;
            Abrir(b);
            // A sale of one SKU at 30, paid 10 in cash, is suspended instead of closed; the value
            // returned is the key GetEmptyObjectByID takes below.
            var venta = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(30));
            venta.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 10 });
            var suspendida = b.SuspenderFactura(venta);

            var cierre = b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            // Every line is counted as expected, so the close has no difference.
            cierre.Valores.ToList().ForEach(x => x.MontoReal = x.MontoTeorico);
            // The true asks the close to delete the till's suspended sales.
            b.SaveArqueoCaja(cierre, true);

            // The close writes the number of deleted sales into the comments of the object passed
            // in.
            Assert.Contains("Facturas Suspendidas Eliminadas: 1", cierre.Comentarios);
            // A null read-back shows the suspended sale itself is gone.
            Assert.Null(Db.Server.GetEmptyObjectByID<Factura>(suspendida));
        }

        [Fact]
        public void TillStateAndAuditRules()
        {
            var b = NuevaCaja();
            // With no opening, neither a close nor a manual movement can be created.
            Assert.ThrowsAny<Exception>(() => b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA));
            Assert.ThrowsAny<Exception>(() => b.CreateMovimientoCajaManual(TipoMov("Retiro", Signo.NEGATIVO).GetEntityID(), Efectivo, Moneda, null, 5, "x", null));

            // Opened in Pending audit state so it can be approved next.
            var apertura = Abrir(b, EstadoAuditoria.Pendiente);
            // A second opening of a till that is already open is refused.
            Assert.ThrowsAny<Exception>(() => Abrir(b));

            // Approved only from pending; rejected only from observed.
            Db.Server.AuditarArqueoCaja(apertura.GetEntityID(), EstadoAuditoria.Aprobada, "ok");
            // Once Approved, the count cannot be Rejected.
            Assert.ThrowsAny<Exception>(() => Db.Server.AuditarArqueoCaja(apertura.GetEntityID(), EstadoAuditoria.Rechazada, "no"));
            // Read back through the server by the opening's key, to check the audit state that was
            // stored.
            var auditado = Db.Server.GetArqueosCaja(apertura.GetEntityID(), null, null, DateTime.Today, DateTime.Today.AddDays(1), null, null).Single();
            Assert.Equal(EstadoAuditoria.Aprobada, auditado.EstadoAuditoria);
        }

        [Fact]
        public void CountLineWithNothingExpectedNorCountedIsLeftOut()
        {
            var b = NuevaCaja();
            var apertura = b.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA);
            // A cash line added by hand with neither an expected nor a counted amount set.
            apertura.Valores.Add(new ArqueoValorCajaDTO { ArqueoCaja = apertura, TipoMedioPago = efectivo.Value, Moneda = Db.Moneda, TipoValorArqueo = TipoValorArqueo.MEDIO, Nombre = efectivo.Value.Nombre });
            var guardada = b.SaveArqueoCaja(apertura, false);
            // The till opens even so.
            Assert.True(b.IsCajaDelPOSAbierta());
            // The stored opening has no value lines at all: the line with nothing expected or
            // counted was not kept.
            Assert.Empty(Db.Server.GetEmptyObjectByID<ArqueoCaja>(guardada.ID, null, true, x => x.Valores).Valores);
        }
        /// <summary>
        /// Each call saves a new supplier of the company with a unique code and name and a contact;
        /// the test uses the saved object's ID.
        /// </summary>
        static Proveedor NuevoProveedor()
        {
            var p = new Proveedor
            {
                Codigo = Db.Code("P"), Nombre = Db.Code("Proveedor "), RazonSocial = "Proveedor " + Db.Tag, IDEmpresa = Db.Empresa.ID,
                DatosEmpresa = new DatosEmpresa { Contacto = new DatosEmpresaContacto { Nombre = Db.Code("Contacto ") } },
            };
            Db.Server.SaveProveedor(p);
            return p;
        }

        /// <summary>
        /// A retail customer identified by DNI. Code("1") gives digits after the "1", used as both
        /// surname and document number. The key comes from SaveClienteFinalRetail.
        /// </summary>
        static long NuevoCliente()
        {
            var codigo = Db.Code("1");
            var c = new ClienteFinalRetail
            {
                Nombre = "Cliente " + codigo, Apellido = codigo, DocumentoIdentidad = codigo, IDEmpresa = Db.Empresa.ID,
                IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI, IDCategoriaCliente = Db.Categoria.ID,
            };
            return Db.Server.SaveClienteFinalRetail(c);
        }

        // The receipt type, read back as a client holds it: a tracked type would start tracking the receipt and its payments.
        static readonly Lazy<TipoDocumento> reciboCobranza = new Lazy<TipoDocumento>(() =>
        {
            // A receipt type with its own positive till movement type. Receipts of this type book
            // their cash under it, as ReceiptOnAccountEntersTheTillAndTheCustomerBalance checks.
            var t = new TipoDocumento
            {
                Codigo = Db.Code("R"), Nombre = Db.Code("Recibo "), Prefijo = "R", Tipo = TipoDoc.RECIBO, CantViasImprimir = 1,
                IDTipoMovimientoCaja = TipoMov("Cobranza", Signo.POSITIVO).ID,
            };
            Db.Server.SaveTipoDocumento(t);
            return Db.Server.GetObjectByID<TipoDocumento>(t.ID);
        });

        [Fact]
        public void ReceiptOnAccountEntersTheTillAndTheCustomerBalance()
        {
            var b = NuevaCaja();
            var apertura = Abrir(b);
            var idCliente = NuevoCliente();
            var tipoRecibo = reciboCobranza.Value;

            // A receipt on account: total and amount pending to assign are both 500, and no
            // instalment is paid.
            var recibo = new Recibo
            {
                TipoDocumento = tipoRecibo, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = idCliente,
                FechaDocumento = DateTime.Now, MontoTotal = 500, MontoPendienteAsignar = 500,
            };
            // One cash payment covers the whole 500 at rate 1.
            var pago = new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 500, ValorCotizacion = 1 };
            b.SaveRecibo(recibo, b.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);

            // Single works because the customer is new and has only this receipt.
            var leido = b.GetRecibosByFilter(null, new EntityID<Cliente>(idCliente)).Single();
            Assert.Equal(500, leido.MontoPendienteAsignar);
            // The receipt is tied to the opening of the till that took it.
            Assert.Equal(apertura.ID, leido.IDArqueoApertura);
            // Unassigning (DESASIGNAR_PAGOS_RECIBO) leaves a receipt on account with its whole amount pending.
            b.DesasignarRecibo(leido.ID);
            // After unassigning, the whole 500 is still pending.
            Assert.Equal(500, b.GetRecibosByFilter(null, new EntityID<Cliente>(idCliente)).Single().MontoPendienteAsignar);
            // The till holds a +500 movement under the receipt type's movement type.
            Assert.Contains(Movimientos(b, apertura.ID), x => x.ID_Tipo_Movimiento_Caja == tipoRecibo.IDTipoMovimientoCaja && x.Monto == 500);

            // Several receipts are saved in one transaction: one without amount or document undoes the other.
            Func<decimal, Tuple<Recibo, List<ReciboMedioPago>>> nuevo = monto => Tuple.Create(
                new Recibo { TipoDocumento = tipoRecibo, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = idCliente, FechaDocumento = DateTime.Now, MontoTotal = monto, MontoPendienteAsignar = monto },
                new List<ReciboMedioPago> { new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = monto, ValorCotizacion = 1 } });
            // A receipt of 20 and one of 0 are saved together; the one of 0 makes the save throw,
            // and the 20 is not kept either.
            Assert.ThrowsAny<Exception>(() => b.SaveRecibos(new List<Tuple<Recibo, List<ReciboMedioPago>>> { nuevo(20), nuevo(0) }, b.Pos.GetEntityID(), TipoConexion.Local));
            // Still only the first receipt.
            Assert.Single(b.GetRecibosByFilter(null, new EntityID<Cliente>(idCliente)));
            b.SaveRecibos(new List<Tuple<Recibo, List<ReciboMedioPago>>> { nuevo(20), nuevo(30) }, b.Pos.GetEntityID(), TipoConexion.Local);
            // 500 + 20 + 30 = 550 pending in all for the customer.
            Assert.Equal(550, b.GetRecibosByFilter(null, new EntityID<Cliente>(idCliente)).Sum(x => x.MontoPendienteAsignar));

            // A cheque received on a receipt is kept among the cheques received, by number and bank.
            var cheque = new TipoMedioPago { Codigo = Db.Code("CH"), Nombre = Db.Code("Cheque "), TipoMPago = TipoMPago.Cheque, SolicitarEnArqueo = true, HabilitadoCobranza = true };
            Db.Server.SaveTipoMedioPago(cheque);
            var banco = new Banco { Nombre = Db.Code("Banco"), IDPais = Db.Empresa.IDPais };
            Db.Server.SaveBanco(banco);
            // Digits only: Code("8") with its leading "8" removed.
            var numero = Db.Code("8").Substring(1);
            var conCheque = nuevo(120);
            // The cash payment of the 120 receipt is replaced by a cheque of the same amount, due
            // in 30 days.
            conCheque.Item2[0] = new ReciboMedioPago
            {
                IDTipoMedioPago = cheque.ID, TipoMedioPago = cheque, IDMoneda = Db.Moneda.ID, Monto = 120, ValorCotizacion = 1,
                IDChequeBanco = banco.ID, ChequeNumero = numero, ChequeSerie = "B", ChequeFecha = DateTime.Today.AddDays(30), ChequeTitular = "Titular",
            };
            b.SaveRecibo(conCheque.Item1, b.Pos.GetEntityID(), conCheque.Item2, TipoConexion.Local);
            var recibidos = b.GetChequesRecibidos(DateTime.Today, DateTime.Today.AddDays(1), new EntityID<Caja>(b.Pos.IDCajaAcumula.Value), null, new EntityID<Cliente>(idCliente));
            // Listed among cheques received today on this till for this customer, with its number
            // kept as given.
            Assert.Equal(numero, recibidos.Single().ChequeNumero);
            Assert.Equal(120, recibidos.Single().VentaSinSigno);
            // Found by number and bank, as issued cheques are.
            Assert.True(b.CheckCheque(numero, banco.ID));
            // A cheque numbered with letters and a separator is received too.
            var conLetras = nuevo(70);
            conLetras.Item2[0] = new ReciboMedioPago
            {
                IDTipoMedioPago = cheque.ID, TipoMedioPago = cheque, IDMoneda = Db.Moneda.ID, Monto = 70, ValorCotizacion = 1,
                IDChequeBanco = banco.ID, ChequeNumero = "A-" + numero, ChequeSerie = "B", ChequeFecha = DateTime.Today.AddDays(30), ChequeTitular = "Titular",
            };
            b.SaveRecibo(conLetras.Item1, b.Pos.GetEntityID(), conLetras.Item2, TipoConexion.Local);
            Assert.Contains(b.GetChequesRecibidos(DateTime.Today, DateTime.Today.AddDays(1), new EntityID<Caja>(b.Pos.IDCajaAcumula.Value), null, new EntityID<Cliente>(idCliente)), x => x.ChequeNumero == "A-" + numero);
            // The lettered number is matched whole, prefix included.
            Assert.True(b.CheckCheque("A-" + numero, banco.ID));
            // Deleting its receipt deletes it.
            b.DeleteRecibo(conLetras.Item1.GetEntityID(), b.Pos.GetEntityID());
            // After the receipt is deleted, the lettered cheque is no longer found.
            Assert.False(b.CheckCheque("A-" + numero, banco.ID));

            // With no open till a receipt is refused.
            var cerrada = NuevaCaja();
            var otro = new Recibo { TipoDocumento = tipoRecibo, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = idCliente, FechaDocumento = DateTime.Now, MontoTotal = 5, MontoPendienteAsignar = 5 };
            // A never-opened POS refuses the receipt even with no payments.
            Assert.ThrowsAny<Exception>(() => cerrada.SaveRecibo(otro, cerrada.Pos.GetEntityID(), new List<ReciboMedioPago>(), TipoConexion.Local));

            // Once the till is closed, its receipts name the closing count.
            Assert.NotNull(cierreZ.Value);
            // Every line is counted as expected before the close is saved.
            var conteo = b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            foreach (var v in conteo.Valores)
                v.MontoReal = v.MontoTeorico;
            var cierre = b.SaveArqueoCaja(conteo, false);
            // Every receipt of the customer, including the two saved in one batch and the cheque
            // receipt, was taken on this till, so each names this close.
            Assert.All(b.GetRecibosByFilter(null, new EntityID<Cliente>(idCliente)), x => Assert.Equal(cierre.ID, x.IDArqueoCierre));
        }

        [Fact]
        public void ReceiptForNeitherACustomerNorASupplierIsRefused()
        {
            var b = NuevaCaja();
            Abrir(b);
            var recibo = new Recibo { TipoDocumento = reciboCobranza.Value, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, FechaDocumento = DateTime.Now, MontoTotal = 5, MontoPendienteAsignar = 5 };
            // No customer and no supplier: the save fails validation with
            // InvalidPropertyValueException specifically.
            Assert.Throws<Commons.Exceptions.Validation.InvalidPropertyValueException>(() => b.SaveRecibo(recibo, b.Pos.GetEntityID(), new List<ReciboMedioPago>(), TipoConexion.Local));
        }


        [Fact]
        public void ReceiptPaidByTwoCardsByKeyAndByPointsIsSavedAndSpendsThePoints()
        {
            var b = NuevaCaja();
            Abrir(b);
            // A loyalty scheme of the company with conversion rates 10 and 2.
            var fidelizacion = new TarjetaFidelizacion { Nombre = Db.Code("Puntos "), IDEmpresa = Db.Empresa.ID, TasaConversionMLPuntos = 10, TasaConversionPuntosML = 2 };
            Db.Server.SaveTarjetaFidelizacion(fidelizacion);
            // A customer holding a card of that scheme, numbered with the digits of a unique code.
            var cliente = JobsVentasTests.Venta.Cliente(new FidelizacionCliente { Numero = long.Parse(Db.Code("9").Substring(1)), IDTarjetaFidelizacion = fidelizacion.ID });
            // The card is read through the customer as loaded for invoicing, then loaded with 100
            // points by hand.
            var fid = b.GetTarjetaFidelizacion((ClienteRetail)b.GetClienteForFacturacion(cliente.ID, null));
            b.MovimientoFidelizacionManual(fid.GetEntityID(), 100, true, "carga");

            var iva = new Impuesto { Codigo = Db.Code("IVA"), Nombre = Db.Code("IVA intereses "), Tasa = 22, Tipo = "IVA" };
            Db.Server.SaveImpuesto(iva);
            var tarjeta = new TarjetaCredito { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), Financiera = new Financiera() };
            var plan = new PlanPagos { Nombre = "1 cuota " + Db.Tag, Cuotas = 1, IDEmpresa = Db.Empresa.ID, IDImpuestoIvaInteres = iva.ID };
            tarjeta.PlanesPagos.Add(plan);
            // The card and its one-instalment plan, whose interest VAT is a new 22% tax, are saved
            // in one list.
            Db.Server.SaveTarjetaCreditoList(new List<TarjetaCredito> { tarjeta }, new List<TarjetaCredito>());
            var tipoTarjeta = new TipoMedioPago { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), TipoMPago = TipoMPago.TarjetaCredito, HabilitadoCobranza = true };
            Db.Server.SaveTipoMedioPago(tipoTarjeta);

            // Two ordinary card payments, one of them naming its type by key only, and 20 paid with points (20 / 2 = 10 points).
            var recibo = new Recibo
            {
                TipoDocumento = reciboCobranza.Value, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = cliente.ID,
                FechaDocumento = DateTime.Now, MontoTotal = 120, MontoPendienteAsignar = 120,
            };
            // The second payment has no TipoMedioPago object, and the third names type 5 by key
            // with the loyalty card; the save accepts all three.
            var pagos = new List<ReciboMedioPago>
            {
                new ReciboMedioPago { IDTipoMedioPago = tipoTarjeta.ID, TipoMedioPago = tipoTarjeta, IDMoneda = Db.Moneda.ID, Monto = 60, ValorCotizacion = 1, TarjetaCreditoIDPlanPagos = plan.ID },
                new ReciboMedioPago { IDTipoMedioPago = tipoTarjeta.ID, IDMoneda = Db.Moneda.ID, Monto = 40, ValorCotizacion = 1, TarjetaCreditoIDPlanPagos = plan.ID },
                new ReciboMedioPago { IDTipoMedioPago = 5, IDMoneda = Db.Moneda.ID, Monto = 20, ValorCotizacion = 1, TarjetaFidIDFidelizacionCliente = fid.ID },
            };
            b.SaveRecibo(recibo, b.Pos.GetEntityID(), pagos, TipoConexion.Local);
            // 60 + 40 + 20 = 120.
            Assert.Equal(120, b.GetRecibosByFilter(null, new EntityID<Cliente>(cliente.ID)).Single().MontoTotal);
            // 100 loaded less 10 spent leaves 90.
            Assert.Equal(90, b.SearchTarjetaFidelizacion(fid.Numero).Puntos);

            // Deleting the receipt gives back the 10 points it took.
            b.DeleteRecibo(recibo.GetEntityID(), b.Pos.GetEntityID());
            // Back to the 100 loaded.
            Assert.Equal(100, b.SearchTarjetaFidelizacion(fid.Numero).Puntos);
        }
        // The branch's sales warehouse gets a default location once: the documents the code makes without
        // a warehouse (late-payment interest, VAT refunds of card promotions) are checked against it.
        static readonly Lazy<Deposito> depositoVentas = new Lazy<Deposito>(() =>
        {
            // Read with its branch and locations, so the save below keeps them.
            var d = Db.Server.GetEmptyObjectByID<Deposito>(Db.Deposito.ID, null, true, x => x.Sucursal, x => x.Ubicaciones);
            // Skipped when the warehouse already has a default location.
            if (d.IDUbicacionDefault == null)
            {
                // Tracking starts before the change, so the save sees the added location.
                d.StartTracking();
                // One object is both added to the locations and named the default, so the saved
                // graph holds it once.
                d.Ubicaciones.Add(d.UbicacionDefault = new DepositoUbicacion { CodigoBarras = Db.Code("UB") });
                Db.Server.SaveDeposito(d);
            }
            return d;
        });

        [Fact]
        public void CreditSaleIsDueByInstalmentsPaidInPartByAReceiptAndChargedForLatePayment()
        {
            var cat = JobsVentasTests.Venta.Cat;
            // A credit invoice type that reuses the catalogue invoice type's till movement type.
            var credito = new TipoDocumento
            {
                Codigo = Db.Code("K"), Nombre = Db.Code("Credito "), Prefijo = "K", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal, ModoImpresion = ModoImpresion.Print,
                CantViasImprimir = 1, EsCredito = true, IDTipoMovimientoCaja = cat.Factura.IDTipoMovimientoCaja,
            };
            Db.Server.SaveTipoDocumento(credito);
            // Three instalments over 90 days.
            var termino = new TerminoPago { Codigo = Db.Code("TP"), Nombre = Db.Code("3 cuotas "), CantidadVencimientos = 3, DiasVencimientoFactura = 90 };
            Db.Server.SaveTerminoPago(termino);
            var cliente = JobsVentasTests.Venta.Cliente();
            var idCliente = new EntityID<Cliente>(cliente.ID);

            var f = JobsVentasTests.Venta.Nueva(credito, JobsVentasTests.Venta.Sku(300));
            f.IDCliente = cliente.ID;
            // One term line for the whole total, and no payment.
            f.TerminosPago.Add(new FacturaTerminoPago { IDTerminoPago = termino.ID, IDMoneda = Db.Moneda.ID, Monto = f.TotalFinalIVAIncl });
            // Sold on the term alone, with no payment: the whole total stays pending.
            JobsVentasTests.Venta.AbrirCaja();
            // Item2 of CreateFactura's result is the saved sale.
            var venta = Db.Branch.CreateFactura(f, null, null, 0, 0, cat.Deposito.GetEntityID(), null).Item2;
            var total = venta.TotalFinalIVAIncl;
            // Single works because this is the new customer's only invoice, and it is pending in
            // full.
            Assert.Equal(total, Db.Branch.GetFacturasPendientesFromCliente(cliente, TipoConexion.Local, true).Single().ImportePendiente);
            var cuotas = Db.Branch.GetVencimientosFromCliente(cliente.ID).OrderBy(x => x.Vencimiento.Cuota).ToList();
            // Instalments numbered 1 to 3 together cover the total.
            Assert.Equal(new[] { 1m, 2m, 3m }, cuotas.Select(x => x.Vencimiento.Cuota));
            Assert.Equal(total, cuotas.Sum(x => x.Data.ImportePendiente));

            // A receipt pays 40 of the first instalment.
            var b = Db.Branch;
            var recibo = new Recibo { TipoDocumento = reciboCobranza.Value, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = cliente.ID, FechaDocumento = DateTime.Now, MontoTotal = 40 };
            // The receipt pays 40 against instalment 1 by its key, naming the sale through
            // IDFacturaTEMP.
            recibo.VencimientosPagos.Add(new ReciboVencimientoPago { IDVencimiento = cuotas[0].Vencimiento.ID, IDFacturaTEMP = venta.ID, MontoPago = 40, ValorCotizacion = 1 });
            var pago = new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 40, ValorCotizacion = 1 };
            b.SaveRecibo(recibo, Db.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);
            cuotas = b.GetVencimientosFromCliente(cliente.ID).Where(x => x.Vencimiento != null).OrderBy(x => x.Vencimiento.Cuota).ToList();
            // Assumes instalments 1 and 2 started equal: if each was 100, the first is now 60.
            Assert.Equal(cuotas[1].Data.ImportePendiente - 40, cuotas[0].Data.ImportePendiente);
            var saldo = b.GetSaldosCliente(idCliente, null).Single();
            Assert.Equal(total, saldo.Total_Facturado);
            // Balance is the total billed less the 40 received.
            Assert.Equal(total - 40, saldo.Saldo);

            // The first instalment falls 30 days overdue: interest at 36% a year on what is pending of it.
            b.CambiarVencimientoFactura(new EntityID<FacturaVencimiento>(cuotas[0].Vencimiento.ID), DateTime.Today.AddDays(-30));
            Assert.NotNull(depositoVentas.Value);
            var articulo = JobsVentasTests.Venta.Sku(1);
            // Branch parameters name the SKU billed as interest, by barcode, and a yearly rate of
            // 36.
            Db.Parametro(Db.Sucursal, ParametrosCodes.ART_FACTURAR_POR_MORA, articulo.CodigoInterno.CodigoBarras);
            Db.Parametro(Db.Sucursal, ParametrosCodes.TASA_MORA_MONEDA_LOCAL, "36");
            // Signed in after the warehouse got its location (a facade keeps the branch it loaded).
            var mora = Db.SignInBranch(Db.Admin.NombreUsuario).CreateFacturaForMora(idCliente, Moneda, credito.GetEntityID(), new EntityID<TerminoPago>(Db.Empresa.IDTerminoPagoDefault), null, new List<long> { cuotas[0].Vencimiento.ID });
            var linea = b.SearchFactura(mora.GetEntityID(), true).Lineas.Single();
            Assert.Equal(articulo.ID, linea.IDSKUEmpresa);
            // Expected interest is pending × 36 / 100 / 365 × 30. With 60 pending, 60 × 0.36 / 365
            // × 30 ≈ 1.78; both sides are rounded to cents.
            Assert.Equal(Math.Round(cuotas[0].Data.ImportePendiente.Value * 36m / 100 / 365 * 30, 2), Math.Round(linea.TotalLinea, 2));
        }

        // A branch database made now as a copy of the main one (as in JobsReplicationUpkeepTests), its sync login set
        // on the company (the branch's being that test's). Copies of earlier ones are dropped.
        static int copias;
        /// <summary>
        /// A counter field keeps the copy names apart within the process.
        /// </summary>
        static string CopiaSucursal()
        {
            foreach (var codigo in new[] { ParametrosCodes.USUARIO_SINCRONIZACION, ParametrosCodes.PASSWORD_SINCRONIZACION })
                Db.Parametro(Db.Empresa, codigo, "sa");
            // Tag 0101010142 and the first copy give milelio_copia_0101010142_1; CopiarPrincipal
            // also gets the shared prefix.
            var nombre = "milelio_copia_" + Db.Tag + "_" + ++copias;
            JobsReplicationUpkeepTests.CopiarPrincipal("milelio_copia_", nombre);
            // Returns the copy's connection string, which EnSucursal runs a branch facade on.
            return JobsReplicationUpkeepTests.Conexion(nombre);
        }

        // Job 21 on a branch whose company has other branches: the client's rows are read on the branch and on the
        // main server and compared. The branch's cash sale, with no instalments, on both, is listed; so is a receipt on
        // account that the server has and the branch has not got yet.
        [Fact]
        public void BranchWithCompanyWideBalancesListsTheClientsRowsOfBothDatabases()
        {
            JobsStockTests.NuevaSucursal();
            var cliente = JobsVentasTests.Venta.Cliente();
            var f = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(100));
            f.IDCliente = cliente.ID;
            // The sale is closed before the copy is made, so the copy has it; the receipt below is
            // saved afterwards, so only the main database holds it.
            var venta = JobsVentasTests.Venta.Cerrar(f).Item2;
            var copia = CopiaSucursal();
            var caja = NuevaCaja();
            Abrir(caja);
            var recibo = new Recibo { TipoDocumento = reciboCobranza.Value, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = cliente.ID, FechaDocumento = DateTime.Now, MontoTotal = 40, MontoPendienteAsignar = 40 };
            var pago = new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 40, ValorCotizacion = 1 };
            caja.SaveRecibo(recibo, caja.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);
            JobsReplicationUpkeepTests.EnSucursal(copia, b =>
            {
                var filas = b.GetVencimientosFromCliente(cliente.ID);
                // The sale is listed as a FACTURA row and the receipt as a RECIBO row, each
                // matched by its ID.
                Assert.Contains(filas, x => x.TipoRegistro == "FACTURA" && x.Data.ID == venta.ID);
                Assert.Contains(filas, x => x.TipoRegistro == "RECIBO" && x.Data.ID == recibo.ID);
            });
        }

        // Job 21 on a branch printing over the server connection: a receipt printed again keeps its number, and the
        // next receipt takes the number after the last one given, not after the reprinted one.
        [Fact]
        public void ReceiptReprintedOverTheServerConnectionLeavesTheNextNumberAfterTheLast()
        {
            var b = NuevaCaja();
            Abrir(b);
            // A receipt type that is not printable, sharing the receipt movement type.
            var tipo = new TipoDocumento
            {
                Codigo = Db.Code("RN"), Nombre = Db.Code("Recibo sin imprimir "), Prefijo = "R", Tipo = TipoDoc.RECIBO, ModoImpresion = ModoImpresion.NoImprimible,
                CantViasImprimir = 1, IDTipoMovimientoCaja = reciboCobranza.Value.IDTipoMovimientoCaja,
            };
            Db.Server.SaveTipoDocumento(tipo);
            var idCliente = NuevoCliente();
            // Three receipts of 10 are saved in order, and their keys are kept for printing.
            var recibos = Enumerable.Range(0, 3).Select(i =>
            {
                var r = new Recibo { TipoDocumento = tipo, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = idCliente, FechaDocumento = DateTime.Now, MontoTotal = 10, MontoPendienteAsignar = 10 };
                var pago = new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 10, ValorCotizacion = 1 };
                b.SaveRecibo(r, b.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);
                return r.GetEntityID();
            }).ToList();
            // The first two are printed locally.
            b.PrintRecibo(recibos[0], b.Pos.ID);
            b.PrintRecibo(recibos[1], b.Pos.ID);
            JobsReplicationUpkeepTests.EnSucursal(CopiaSucursal(), s =>
            {
                // On the copy, over the server connection, the first is printed again and the
                // third for the first time.
                s.PrintRecibo(recibos[0], b.Pos.ID, TipoConexion.Servidor);
                s.PrintRecibo(recibos[2], b.Pos.ID, TipoConexion.Servidor);
            });
            var numeros = recibos.Select(r => Db.Server.GetEmptyObjectByID<Recibo>(r.ID).NumeroInterno).ToList();
            // Consecutive numbers n, n+1, n+2: the reprint kept the first's number, and the third
            // followed the second.
            Assert.Equal(new[] { numeros[0], numeros[0] + 1, numeros[0] + 2 }, numeros);
        }

        [Fact]
        public void PaperReceiptIsPrintedOnItsPreprintedFormAndOneOfATypeWithNoPrintModeIsRefused()
        {
            var b = NuevaCaja();
            Abrir(b);
            var papel = new TipoDocumento
            {
                Codigo = Db.Code("RP"), Nombre = Db.Code("Recibo papel "), Prefijo = "R", Tipo = TipoDoc.RECIBO, ModoImpresion = ModoImpresion.Print,
                CantViasImprimir = 1, IDTipoMovimientoCaja = reciboCobranza.Value.IDTipoMovimientoCaja,
            };
            Db.Server.SaveTipoDocumento(papel);
            // Reading it compiles the plug-ins and sets the extension-folder parameter on the
            // branch.
            Assert.NotNull(carpetaExtensiones.Value);
            // The POS's local printer mapping is read, gets one entry for the paper receipt type,
            // and is saved back.
            var mapeo = b.GetMapeoImpresoraLocal(b.Pos.GetEntityID());
            // Maps the type to the catalogue form's virtual printer, with the fiscal
            // implementation's ID, a model constant and the loopback address.
            mapeo.Add(new MileLio.Common.BL.Model.MapeoImpresoraLocal
            {
                IDTipoDocumento = papel.ID, IDImpresoraVirtual = JobsVentasTests.Venta.Cat.Formulario.IDImpresora,
                ImplImprimible = new MileLio.ImpresionFiscal.ImpresionFiscal().GetImprimibleID(), DireccionIPImpresora = "127.0.0.1", ModeloImpresora = Imprimible.MODELO_FISCAL_HASAR_2G_250,
            });
            b.SaveMapeoImpresoraLocal(mapeo, b.Pos.GetEntityID());
            // Read before printing: the first print takes exactly this series and number.
            var siguiente = b.GetSiguienteNumeroPreimpreso(papel.GetEntityID());
            var idCliente = NuevoCliente();
            Func<TipoDocumento, Recibo> recibo = tipo =>
            {
                var r = new Recibo { TipoDocumento = tipo, IDMoneda = Db.Moneda.ID, IDUsuarioCobrador = Db.Admin.ID, IDCliente = idCliente, FechaDocumento = DateTime.Now, MontoTotal = 40, MontoPendienteAsignar = 40 };
                var pago = new ReciboMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMedioPago = efectivo.Value, IDMoneda = Db.Moneda.ID, Monto = 40, ValorCotizacion = 1 };
                b.SaveRecibo(r, b.Pos.GetEntityID(), new List<ReciboMedioPago> { pago }, TipoConexion.Local);
                return r;
            };

            var impreso = recibo(papel);
            b.PrintRecibo(impreso.GetEntityID(), b.Pos.ID);
            var leido = Db.Server.GetEmptyObjectByID<Recibo>(impreso.ID, null, true, x => x.Formularios);
            // The printed receipt has one form whose text is Serie, a dash, then Numero.
            Assert.Equal(siguiente.Serie + "-" + siguiente.Numero, leido.Formularios.Single().SerieYNroPreimpreso);
            Assert.Equal(DateTime.Today, leido.FechaImpresion?.Date);
            // Printing also left an internal series that does not start with TEMP.
            Assert.False(leido.SerieInterna.StartsWith("TEMP"));

            var sinModo = recibo(reciboCobranza.Value);
            // The cash-receipt type sets no print mode, so printing its receipt throws with a
            // message saying it is not configured.
            Assert.Contains("no está configurado", Assert.ThrowsAny<Exception>(() => b.PrintRecibo(sinModo.GetEntityID(), b.Pos.ID)).Message);
        }

        [Fact]
        public void CollectionOfASaleIsChangedToAnotherPaymentTypeAndItsTillMovementsFollow()
        {
            // A closed sale of 100 whose payments are then replaced by one cash payment of the
            // whole total.
            var venta = JobsVentasTests.Venta.Vender(100);
            Db.Branch.ModificarCobranza(venta.GetEntityID(), new List<FacturaMedioPago>
            {
                new FacturaMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMPago = TipoMPago.Efectivo, IDMoneda = Db.Moneda.ID, Monto = venta.TotalFinalIVAIncl, ValorCotizacion = 1 },
            });
            // Read back, the sale's one payment is named after the cash type.
            Assert.Equal(efectivo.Value.Nombre, Db.Branch.GetFactura(venta.GetEntityID()).AllMediosPago.Single().TipoMedioPagoDesc);
            // Whatever the sale's payments moved is reversed and the new payment's made: the till holds the amount once.
            var movs = Db.Server.GetEmptyObjectByID<Factura>(venta.ID, null, true, x => x.MovimientosCaja).MovimientosCaja;
            // The sale's movements net to the total once; for example, an old +T, its reversal -T
            // and a new +T sum to T.
            Assert.Equal(venta.TotalFinalIVAIncl, movs.Sum(x => x.Monto));
            // Exactly one movement tied to a payment is not reversed, and it carries the whole
            // total.
            Assert.Equal(venta.TotalFinalIVAIncl, movs.Single(x => x.IDFacturaMedioPago != null && !x.Extornado).Monto);
        }

        // The shopping-mall interface and the acquirers' coupon readers are plug-in DLLs that the
        // deployment puts in the extension folder; the test compiles a small one of each there, in one DLL
        // (the code keeps the types it found once it has more than one). The shopping one answers to the
        // code "Irsa" and leaves what it got in the AppDomain's data; the reader reads "cupones.txt" of
        // the folder it is given, one coupon a line: card;currency;amount;authorisation.
        const string PlugIns = @"
using System; using System.Collections; using System.Collections.Generic; using System.Data.Common; using System.IO; using System.Linq;
using MileLio.Commons.Interfaces; using MileLio.Commons.Utils; using MileLio.Entities;
public class ShoppingDePrueba : MileLio.Common.BL.IShopping
{
    public string CodeName { get { return ""Irsa""; } }
    public string ReportarVenta(FacturaSelectionData f, bool rollback, string parametros, List<IMapeoCodigosSistema> c, List<IMapeoCodigosSistema> m, DbConnection cn)
    { AppDomain.CurrentDomain.SetData(""shopping.venta"", f.ID); return ""V"" + f.ID; }
    public void ReportarCierreCaja(ArqueoCaja cierre, string parametros, List<IMapeoCodigosSistema> e, List<IMapeoCodigosSistema> c, DbConnection cn)
    { AppDomain.CurrentDomain.SetData(""shopping.cierre"", cierre.ID + ""|"" + parametros); }
    public string ReportarAnulacionFormulario(string serie, long numero, CondicionIVA condicion, bool devolucion, DateTime fecha, string parametros,
        List<IMapeoCodigosSistema> a, List<IMapeoCodigosSistema> b, DbConnection cn)
    { return serie + numero + ""|"" + parametros; }
}
public class ConciliacionDePrueba : IConcileableTC
{
    public IEnumerable LeerConciliacion(string dir)
    {
        return File.ReadAllLines(Path.Combine(dir, ""cupones.txt"")).Select(l => l.Split(';')).Select(c => new CuponesConciliacion
        {
            TarjetaCodigo = c[0], MonedaCodigo = c[1], Monto = decimal.Parse(c[2], System.Globalization.CultureInfo.InvariantCulture), Autorizacion = c[3],
            Fecha = DateTime.Today, ArchivoImportacion = ""cupones.txt"", TipoConciliacion = TipoConciliacion.CONCILIACION_1,
        }).ToList();
    }
}";

        // The folder the code scans is the parameter's path, a backslash and the application's subfolder
        // (Manager when appSettings has no ApplicationID); under Mono the backslashes are part of the name.
        internal static readonly Lazy<string> carpetaExtensiones = new Lazy<string>(() =>
        {
            // One folder per run under the temp path, named with Tag.
            var dir = Path.Combine(Path.GetTempPath(), "milelio-ext-" + Db.Tag);
            // Joined with literal backslashes rather than Path.Combine, to match how the scanned
            // path is formed from the parameter.
            var carpeta = dir + "\\Manager\\";
            Directory.CreateDirectory(carpeta);
            // The plug-ins are compiled straight into the scanned folder as a single DLL.
            var opciones = new CompilerParameters { OutputAssembly = Path.Combine(carpeta, "PlugInsDePrueba.dll") };
            opciones.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Data.dll", typeof(IShopping).Assembly.Location });
            var res = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(opciones, PlugIns);
            // Compile errors fail the first test that reads the folder, with their texts joined by
            // semicolons.
            Assert.False(res.Errors.HasErrors, string.Join("; ", res.Errors.Cast<CompilerError>().Select(x => x.ErrorText)));
            // The test assembly holds the dashboard gadget of JobsReportesTests: the code scans the folder once per process.
            File.Copy(typeof(Db).Assembly.Location, Path.Combine(carpeta, "GadgetsDePrueba.dll"), true);
            // The parameter gets the base folder, not the Manager subfolder.
            Db.Parametro(Db.Sucursal, ParametrosCodes.DIR_DLLS_EXTENSION, dir);
            // Callers only check that the result is not null, which is how they force the set-up
            // to run.
            return dir;
        });

        [Fact]
        public void TillClosingIsReportedToTheShoppingPlugIn()
        {
            var b = NuevaCaja();
            var z = cierreZ.Value;
            Abrir(b);
            // Closed with the value lines as the close creates them.
            var cierre = b.SaveArqueoCaja(b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA), false);
            // No interface configured yet: nothing is reported and the caller goes on.
            b.ExecuteAfterCierreCaja(cierre.GetEntityID());
            // AppDomain data outlives each test, so this relies on no close having been reported
            // earlier in the process.
            Assert.Null(AppDomain.CurrentDomain.GetData("shopping.cierre"));

            Assert.NotNull(carpetaExtensiones.Value);
            // Set on the shared branch for this test only, so other tests' closings are not reported.
            var hook = new List<ParametroInst>
            {
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_CIERRE_CAJA, "Irsa"),
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_CIERRE_CAJA_PARAMS, "local=12"),
            };
            try
            {
                // The plug-in is found by the code name its CodeName returns.
                Assert.Equal("Irsa", b.GetInterfazShopping("Irsa").CodeName);
                b.ExecuteAfterCierreCaja(cierre.GetEntityID());
                // The plug-in stored the close's ID and the parameters string, joined by a bar.
                Assert.Equal(cierre.ID + "|local=12", AppDomain.CurrentDomain.GetData("shopping.cierre"));
            }
            finally
            {
                // Deletes the two instances (the second list), so later tests run with no hook
                // even when an assert failed.
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), hook);
            }
        }

        [Fact]
        public void SaleIsReportedToTheShoppingPlugInWhichNumbersItsIntervention()
        {
            var f = JobsVentasTests.Venta.Vender(100);
            // Read back as selection data, the form ExecuteAfterFactura takes.
            var venta = Db.Branch.GetFacturas(new List<long> { f.ID }).Single();
            Assert.NotNull(carpetaExtensiones.Value);
            var hook = new List<ParametroInst>
            {
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_FACTURA, "Irsa"),
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_FACTURA_PARAMS, "local=12"),
            };
            try
            {
                // The plug-in returns "V" plus the sale's ID, and the code stores that on the sale
                // as IntervencionInterfaz.
                Assert.Equal("V" + f.ID, Db.Branch.ExecuteAfterFactura(venta));
                Assert.Equal(f.ID, AppDomain.CurrentDomain.GetData("shopping.venta"));
                Assert.Equal("V" + f.ID, Db.Branch.SearchFactura(f.GetEntityID(), true).IntervencionInterfaz);
            }
            finally
            {
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), hook);
            }
            // With the interface back to none, nothing is reported.
            Assert.Null(Db.Branch.ExecuteAfterFactura(venta));
        }

        [Fact]
        public void VoidedFormIsReportedToTheShoppingPlugInWithTheParametersOfTheBranch()
        {
            var c = JobsVentasTests.Venta.Cat;
            JobsVentasTests.Venta.MapearPos();
            // A number of the form that the POS prints its invoices on, voided.
            var anulacion = new AnulacionFormularioSelectionData { IDFormulario = c.Formulario.ID, IDPos = Db.Pos.ID, SerieOriginal = "A", NumeroOriginal = 150, Fecha = DateTime.Now };
            Assert.NotNull(carpetaExtensiones.Value);
            // Both on the branch, none on the POS, for this test only.
            var hook = new List<ParametroInst>
            {
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_FACTURA, "Irsa"),
                Db.Parametro(Db.Sucursal, ParametrosCodes.EXEC_PROG_AFTER_FACTURA_PARAMS, "local=12"),
            };
            try
            {
                // The plug-in returns the series, the number, a bar and the branch's parameters:
                // "A" + 150 + "|" + "local=12".
                Assert.Equal("A150|local=12", Db.Branch.ExecuteAfterAnulacionFormulario(anulacion));
            }
            finally
            {
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), hook);
            }
        }

        [Fact]
        public void CardCouponsReadByThePlugInAreReconciledAndTheFileDropped()
        {
            Assert.NotNull(carpetaExtensiones.Value);
            // A folder of its own for the coupon file.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Db.Code("milelio-cupones-"))).FullName;
            var tarjeta = new TarjetaCredito { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), Financiera = new Financiera() };
            Db.Server.SaveTarjetaCreditoList(new List<TarjetaCredito> { tarjeta }, new List<TarjetaCredito>());
            // Two coupons of the new card in the local currency, 150.50 and 80, with
            // authorisations A1 and A2. The reader parses with the invariant culture, so the dot
            // is the decimal separator.
            File.WriteAllLines(Path.Combine(dir, "cupones.txt"), new[] { tarjeta.Codigo + ";" + Db.Moneda.Codigo + ";150.50;A1", tarjeta.Codigo + ";" + Db.Moneda.Codigo + ";80;A2" });

            // The reader compiled above is picked by type name from the reconciliation DLLs found.
            var formato = Db.Server.GetDllsConciliacionTC().Single(x => x.GetType().Name == "ConciliacionDePrueba");
            // The result is the number of coupons read: 2.
            Assert.Equal(2, Db.Server.LeerArchivosConciliacion(tarjeta, formato, dir));

            // Today's coupons of the card in the first reconciliation kind; Item1 holds the list.
            Func<List<CuponesConciliacion>> leidos = () => Db.Server.GetCuponesConciliacion(new List<TipoConciliacion> { TipoConciliacion.CONCILIACION_1 },
                DateTime.Today, DateTime.Today, Db.Moneda, new List<TarjetaCredito> { tarjeta }, null, null).Item1;
            var cupones = leidos();
            Assert.Equal(new[] { "A1", "A2" }, cupones.Select(x => x.Autorizacion).OrderBy(x => x));
            Assert.Equal(150.50m, cupones.Single(x => x.Autorizacion == "A1").Monto);

            var a1 = cupones.Single(x => x.Autorizacion == "A1");
            a1.Comentarios = "revisado";
            Db.Server.SaveConciliacion(new List<CuponesConciliacion> { a1 }, new List<CuponesConciliacion>());
            // Read back, A1 keeps the edited comment.
            Assert.Equal("revisado", leidos().Single(x => x.Autorizacion == "A1").Comentarios);

            // The import is dropped by its file name as stored (name and import time).
            Assert.Equal(2, Db.Server.EliminarArchivoConciliacion(a1.ArchivoImportacion));
            // Both coupons came from the one file, so both are gone.
            Assert.Empty(leidos());
        }

        [Fact]
        public void CardPlanAndItsPromotionAreOfferedAtTheBranch()
        {
            var iva = new Impuesto { Codigo = Db.Code("IVA"), Nombre = Db.Code("IVA intereses "), Tasa = 22, Tipo = "IVA" };
            Db.Server.SaveImpuesto(iva);
            var tarjeta = new TarjetaCredito { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), Financiera = new Financiera() };
            var plan = new PlanPagos { Nombre = "3 cuotas " + Db.Tag, Cuotas = 3, IDEmpresa = Db.Empresa.ID, IDImpuestoIvaInteres = iva.ID };
            tarjeta.PlanesPagos.Add(plan);
            Db.Server.SaveTarjetaCreditoList(new List<TarjetaCredito> { tarjeta }, new List<TarjetaCredito>());
            // Enables the plan at the branch.
            Db.Server.SaveSucursalPlanPagos(Db.Sucursal, null, new List<PlanPagos> { plan });

            // Every day of the week, so the promotion applies whatever day the test runs on.
            var dias = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList();
            // 20% off the statement (not the invoice as well), half of it absorbed by the company.
            var ids = Db.Server.CreatePromocionesFinancieras(new List<EntityID<PlanPagos>> { plan.GetEntityID() }, Db.Code("Promo "), null, null, null, 30, 50, null, 20,
                dias, DateTime.Now.AddMinutes(1), DateTime.Today.AddDays(30), null, null, null);
            // The promotion reaches a branch when the client ties it to one.
            var promo = Db.Server.GetPromocionesFinancierasTarjeta(tarjeta.GetEntityID(), false, null).Single();
            // Single works because the card is new and has only this promotion.
            Assert.Equal(ids.Single().ID, promo.ID);
            // Tracked before the branch is added, so the save sees the change.
            promo.StartTracking();
            promo.Sucursales.Add(Db.Sucursal);
            Db.Server.SavePromocionesFinancieras(tarjeta, new List<PromocionFinanciera> { promo });

            // A promotion starts after it is made, so it is offered among those about to start.
            var ofrecidos = Db.Server.GetPlanesYPromosHabilitadasSucursal(new EntityID<Sucursal>(Db.Sucursal.ID), true, null)
                .Where(x => x.Item1.ID == tarjeta.ID && x.Item2 == null).Single().Item3;
            // Of the card's row whose Item2 is null, Item3 holds what is offered; the plan and the
            // promotion are both there.
            Assert.Contains(ofrecidos, x => x is PlanPagos p && p.ID == plan.ID);
            Assert.Contains(ofrecidos, x => x is PromocionFinanciera p && p.ID == promo.ID && p.DescuentoEstadoCuenta == 20);

            // A card sale under the promotion: the company refunds its share of the statement discount with a
            // document of its own, paid by the payment type the branch names for it.
            var cat = JobsVentasTests.Venta.Cat;
            var tipoTarjeta = new TipoMedioPago { Codigo = Db.Code("TC"), Nombre = Db.Code("Tarjeta "), TipoMPago = TipoMPago.TarjetaCredito, HabilitadoCobranza = true };
            Db.Server.SaveTipoMedioPago(tipoTarjeta);
            var f = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(500));
            // The payment names the promotion by key, 3 instalments and a statement discount of
            // 20, with the plan loaded with its interest VAT.
            f.MediosPago.Add(new FacturaMedioPago
            {
                IDTipoMedioPago = tipoTarjeta.ID, TipoMPago = TipoMPago.TarjetaCredito, IDMoneda = Db.Moneda.ID, Monto = f.TotalFinalIVAIncl, ValorCotizacion = 1,
                IDTarjetaCreditoPromocionFinanciera = promo.ID, TarjetaCreditoCuotas = 3, TarjetaCreditoMontoDtoEstadoCta = 20,
                // The plan as the POS holds it, with the VAT of its interest.
                TarjetaCreditoPlanPagos = Db.Server.GetEmptyObjectByID<PlanPagos>(plan.ID, null, true, x => x.ImpuestoIvaInteres),
            });
            JobsVentasTests.Venta.AbrirCaja();
            var venta = Db.Branch.CreateFactura(f, null, null, 0, 0, cat.Deposito.GetEntityID(), null).Item2;
            Func<List<ConsultaMediosPagoData>> pendientes = () => Db.Branch.ConsultaMediosPagoPromociones(DateTime.Today, DateTime.Today, Db.Sucursal.GetEntityID(), null,
                tarjeta.GetEntityID(), null, new List<string> { promo.Nombre }, true);
            var pago = pendientes().Single();
            Assert.Equal(venta.ID, pago.IDDocumento);
            // The company absorbs half of the 20: 20 × 50% = 10.
            Assert.Equal(10, pago.MontoAbsorcionPromoEmpresa);

            Assert.NotNull(depositoVentas.Value);
            var devolucion = new TipoDocumento
            {
                Codigo = Db.Code("DI"), Nombre = Db.Code("Dev IVA promo "), Prefijo = "D", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal, ModoImpresion = ModoImpresion.Print,
                CantViasImprimir = 1, EsContado = true, IDTipoMovimientoCaja = cat.Factura.IDTipoMovimientoCaja,
            };
            Db.Server.SaveTipoDocumento(devolucion);
            var articulo = JobsVentasTests.Venta.Sku(1);
            // Branch parameters name the refund document type and the payment type by ID, and the
            // SKU by barcode.
            Db.Parametro(Db.Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_TIPO_DOC, devolucion.ID.ToString());
            Db.Parametro(Db.Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_MEDIO_PAGO, cat.Efectivo.ID.ToString());
            Db.Parametro(Db.Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_CODBARRAS, articulo.CodigoInterno.CodigoBarras);
            // Signed in after the sales warehouse got its location (a facade keeps the branch it loaded).
            var documento = Db.SignInBranch(Db.Admin.NombreUsuario).GenerarDocumentosDevolucionIVAPromo(pendientes()).Single();
            var leido = Db.Branch.SearchFactura(documento.GetEntityID(), true);
            // The refund document totals the absorbed 10 on a single line of that SKU.
            Assert.Equal(10, leido.TotalFinalIVAIncl);
            Assert.Equal(articulo.ID, leido.Lineas.Single().IDSKUEmpresa);
            // Once refunded, nothing is pending.
            Assert.Empty(pendientes());

            // A promotion a sale used stays; one never used is dropped.
            Assert.ThrowsAny<Exception>(() => Db.Server.DeletePromocionFinanciera(promo.GetEntityID()));
            // A second promotion, never used in a sale, which can be deleted.
            var otra = Db.Server.CreatePromocionesFinancieras(new List<EntityID<PlanPagos>> { plan.GetEntityID() }, Db.Code("Promo "), null, null, null, 30, null, 5, null,
                dias, DateTime.Now.AddMinutes(1), DateTime.Today.AddDays(30), null, null, null).Single();
            Db.Server.DeletePromocionFinanciera(otra);
            // Only the used promotion is left for the card.
            Assert.Equal(promo.ID, Db.Server.GetPromocionesFinancierasTarjeta(tarjeta.GetEntityID(), false, null).Single().ID);
        }

        // The company's VAT, which the purchase look-up stamps on every invoice; given once to Db.Empresa.
        static readonly Lazy<Impuesto> ivaEmpresa = new Lazy<Impuesto>(() =>
        {
            var iva = new Impuesto { Codigo = Db.Code("IVA"), Nombre = Db.Code("IVA de la empresa "), Tasa = 22, Tipo = "IVA" };
            Db.Server.SaveImpuesto(iva);
            // Read back and tracked before IDImpuestoIVA is set, so the save updates the existing
            // company.
            var empresa = Db.Server.GetObjectByID<Empresa>(Db.Empresa.ID);
            empresa.StartTracking();
            empresa.IDImpuestoIVA = iva.ID;
            Db.Server.SaveEmpresa(empresa);
            return iva;
        });

        [Fact]
        public void PurchaseInvoicePaidFromTheTillAndItsDeletion()
        {
            // Gives the company its VAT before the purchase is read.
            Assert.NotNull(ivaEmpresa.Value);
            var b = NuevaCaja();
            var apertura = Abrir(b);
            var proveedor = NuevoProveedor();
            var pagoCompra = TipoMov("Pago compra", Signo.NEGATIVO);
            // A purchase type that pays through a new negative movement type.
            var tipo = new TipoDocumento { Codigo = Db.Code("FC"), Nombre = Db.Code("Compra "), Prefijo = "C", Tipo = TipoDoc.FACTURA_COMPRA, CantViasImprimir = 1, IDTipoMovimientoCaja = pagoCompra.ID };
            Db.Server.SaveTipoDocumento(tipo);

            // A unique numeric internal number in series C, and a total of 1000.
            var f = new Factura
            {
                TipoDocumento = tipo, IDTipoDocumento = tipo.ID, IDEmpresa = Db.Empresa.ID, IDSucursal = Db.Sucursal.ID, IDMoneda = Db.Moneda.ID, ValorCotizacion = 1,
                FechaDocumento = DateTime.Now, SerieInterna = "C", NumeroInterno = long.Parse(Db.Code("7").Substring(1)), Monto = 1000, TotalFinalIVAIncl = 1000,
            };
            f.TerminosPago.Add(new FacturaTerminoPago { IDTerminoPago = Db.Empresa.IDTerminoPagoDefault, IDMoneda = Db.Moneda.ID, Monto = 1000 });
            // The payment names its type by ID: the save loads the database's first cash type into its context, and
            // a second object of that type in the graph would give two entities of one key.
            f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMPago = TipoMPago.Efectivo, IDMoneda = Db.Moneda.ID, Monto = 1000, ValorCotizacion = 1 });
            // The supplier is passed in the params, not on the invoice.
            b.SaveFacturaCompra(f, new FacturaCompraParams { ProveedorActual = proveedor });

            // Found by the opening it was paid on.
            var compra = b.GetFacturasCompra(null, apertura.GetEntityID()).Single();
            Assert.Equal(proveedor.ID, compra.IDProveedor);
            // A back office opened by ids holds the company without its VAT, and reads it by the company's key to it.
            Assert.Equal(ivaEmpresa.Value.ID, new MileLio.Server.BL.ServerFacade(Db.Admin.ID, Db.Empresa.ID, Db.Sucursal.ID).GetFacturasCompra(null, apertura.GetEntityID()).Single().ImpuestoEmpresaID);
            // The till shows 1000 under the purchase's movement type.
            Assert.Equal(1000, Movimientos(b, apertura.ID).Where(x => x.ID_Tipo_Movimiento_Caja == pagoCompra.ID).Sum(x => x.Monto));

            // Deleting it reverses its till movement.
            b.EliminarFacturaCompra(new EntityID<FacturaCompra>(compra.ID), false);
            // After deletion the purchase is gone and its movements net to 0.
            Assert.Empty(b.GetFacturasCompra(null, apertura.GetEntityID()));
            Assert.Equal(0, Movimientos(b, apertura.ID).Where(x => x.ID_Tipo_Movimiento_Caja == pagoCompra.ID).Sum(x => x.Monto));
        }

        // A cash purchase of the type, a line per SKU, quantity and unit price, paid in full from the till.
        static Factura Compra(TipoDocumento tipo, params (SKUEmpresa sku, double cantidad, decimal precio)[] lineas)
        {
            // The sum of quantity × price: for (3, 100) and (2, 30) it is 300 + 60 = 360. That
            // total fills Monto, the total, the term and the single cash payment.
            var total = lineas.Sum(l => (decimal)l.cantidad * l.precio);
            var f = new Factura
            {
                TipoDocumento = tipo, IDTipoDocumento = tipo.ID, IDEmpresa = Db.Empresa.ID, IDSucursal = Db.Sucursal.ID, IDMoneda = Db.Moneda.ID, ValorCotizacion = 1,
                FechaDocumento = DateTime.Now, SerieInterna = "C", NumeroInterno = long.Parse(Db.Code("7").Substring(1)), Monto = total, TotalFinalIVAIncl = total,
            };
            // Each line carries the SKU object and its sales unit.
            foreach (var l in lineas)
                f.Lineas.Add(new FacturaLinea { IDSKUEmpresa = l.sku.ID, SKUEmpresa = l.sku, IDUnidadVenta = l.sku.IDUnidadVentas, TextoLinea = "Compra", Cantidad = l.cantidad, PrecioUnitario = l.precio, TotalLinea = (decimal)l.cantidad * l.precio });
            f.TerminosPago.Add(new FacturaTerminoPago { IDTerminoPago = Db.Empresa.IDTerminoPagoDefault, IDMoneda = Db.Moneda.ID, Monto = total });
            f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = efectivo.Value.ID, TipoMPago = TipoMPago.Efectivo, IDMoneda = Db.Moneda.ID, Monto = total, ValorCotizacion = 1 });
            return f;
        }

        [Fact]
        public void PurchasePaidByAChequeNumberedWithLettersIsSavedAndDeleted()
        {
            Assert.NotNull(ivaEmpresa.Value);
            var b = NuevaCaja();
            var apertura = Abrir(b);
            var tipo = new TipoDocumento { Codigo = Db.Code("FC"), Nombre = Db.Code("Compra "), Prefijo = "C", Tipo = TipoDoc.FACTURA_COMPRA, CantViasImprimir = 1, IDTipoMovimientoCaja = TipoMov("Pago compra", Signo.NEGATIVO).ID };
            Db.Server.SaveTipoDocumento(tipo);
            var cheque = new TipoMedioPago { Codigo = Db.Code("CH"), Nombre = Db.Code("Cheque "), TipoMPago = TipoMPago.Cheque };
            Db.Server.SaveTipoMedioPago(cheque);
            var banco = new Banco { Nombre = Db.Code("Banco"), IDPais = Db.Empresa.IDPais };
            Db.Server.SaveBanco(banco);
            var f = Compra(tipo, (JobsVentasTests.Venta.Sku(100), 1, 100));
            // The cash payment is swapped for a cheque of the same 100, numbered "A-" followed by
            // Tag and a counter.
            f.MediosPago.Clear();
            f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = cheque.ID, TipoMPago = TipoMPago.Cheque, IDMoneda = Db.Moneda.ID, Monto = 100, ValorCotizacion = 1, IDChequeBanco = banco.ID, ChequeNumero = Db.Code("A-") });

            b.SaveFacturaCompra(f, new FacturaCompraParams { ProveedorActual = NuevoProveedor() });
            // Deleted straight after saving; the empty list shows the lettered cheque did not
            // block either step.
            b.EliminarFacturaCompra(new EntityID<FacturaCompra>(b.GetFacturasCompra(null, apertura.GetEntityID()).Single().ID), false);
            Assert.Empty(b.GetFacturasCompra(null, apertura.GetEntityID()));
        }

        [Fact]
        public void PurchaseOfATypeThatMovesStockPutsItsLinesInTheDeposit()
        {
            var b = NuevaCaja();
            Abrir(b);
            var c = JobsVentasTests.Venta.Cat;
            var tipo = new TipoDocumento
            {
                Codigo = Db.Code("FC"), Nombre = Db.Code("Compra stock "), Prefijo = "C", Tipo = TipoDoc.FACTURA_COMPRA, CantViasImprimir = 1, MueveStock = true,
                IDTipoMovimientoCaja = TipoMov("Pago compra", Signo.NEGATIVO).ID,
                IDTipoMovimientoStockEntrada = c.Factura.IDTipoMovimientoStockEntrada, IDTipoMovimientoStockSalida = c.Factura.IDTipoMovimientoStockSalida,
            };
            Db.Server.SaveTipoDocumento(tipo);
            SKUEmpresa a = JobsVentasTests.Venta.Sku(100), sb = JobsVentasTests.Venta.Sku(30);
            // A stock-moving type, with the catalogue warehouse given in the params.
            b.SaveFacturaCompra(Compra(tipo, (a, 3, 100), (sb, 2, 30)), new FacturaCompraParams { ProveedorActual = NuevoProveedor(), Deposito = c.Deposito });

            // Stock of a SKU in that warehouse, or 0 when none is reported.
            Func<SKUEmpresa, double> stock = sku => Db.Server.GetConsultaStockSKUEmpresaEnDeposito(new SKUEmpresaSelectionData { ID = sku.ID }, c.Deposito.ID, false).CantDeposito ?? 0;
            // 3 and 2 entered, the quantities of the lines.
            Assert.Equal(3, stock(a));
            Assert.Equal(2, stock(sb));
        }

        [Fact]
        public void EditedPurchaseReRecordsItsTillPaymentOnTheSamePurchase()
        {
            Assert.NotNull(ivaEmpresa.Value);
            var b = NuevaCaja();
            var apertura = Abrir(b);
            var pagoCompra = TipoMov("Pago compra", Signo.NEGATIVO);
            var tipo = new TipoDocumento { Codigo = Db.Code("FC"), Nombre = Db.Code("Compra "), Prefijo = "C", Tipo = TipoDoc.FACTURA_COMPRA, CantViasImprimir = 1, IDTipoMovimientoCaja = pagoCompra.ID };
            Db.Server.SaveTipoDocumento(tipo);
            var a = JobsVentasTests.Venta.Sku(100);
            var parametros = new FacturaCompraParams { ProveedorActual = NuevoProveedor() };
            b.SaveFacturaCompra(Compra(tipo, (a, 3, 100), (JobsVentasTests.Venta.Sku(30), 2, 30)), parametros);
            var anterior = b.GetFacturasCompra(null, apertura.GetEntityID()).Single();

            // 360 becomes 550: the till pays 550 in all, for the one purchase.
            b.MantenimientoFacturaCompra(Compra(tipo, (a, 5, 110)), parametros, anterior);
            // Summed over the movement type, so the 360 first paid and whatever undid it are in
            // the rows too.
            Assert.Equal(550, Movimientos(b, apertura.ID).Where(x => x.ID_Tipo_Movimiento_Caja == pagoCompra.ID).Sum(x => x.Monto));
            Assert.Equal(550, b.GetFacturasCompra(null, apertura.GetEntityID()).Single().TotalFinalIVAIncl);
        }

        [Fact]
        public void SaleTakesTheNewCostOfItsSkuWhenCostsAreUpdatedAndThePurchasesModuleIsSetPerPos()
        {
            var sku = JobsVentasTests.Venta.Sku(200);
            var venta = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(sku)).Item2;
            // The stored cost of the sale's only line.
            Func<decimal?> costo = () => Db.Server.GetEmptyObjectByID<Factura>(venta.ID, null, true, x => x.Lineas).Lineas.Single().CostoSKU;
            // A POS sale is saved without cost; the update (ACTUALIZAR_COSTOS_FACTURAS) gives it the SKU's.
            Assert.Null(costo());
            // With true, only sales without a cost are updated, as the later calls show.
            Db.Server.ActualizarCostosFacturas(DateTime.Today, true, sku.IDProductoEmpresa);
            Assert.Equal(100, costo());

            var item = Db.Server.GetEmptyObjectByID<SKUEmpresa>(sku.ID, null, true, x => x.Costo, x => x.SKU, x => x.CodigosBarras);
            item.StartTracking();
            item.Costo.StartTracking();
            // The SKU's cost is raised to 130 through its tracked Costo.
            item.Costo.CostoValor = 130;
            Db.Server.SaveSKUEmpresa(item, null);
            // Once the SKU costs more, only an update of every sale since the date changes it.
            Db.Server.ActualizarCostosFacturas(DateTime.Today, true, sku.IDProductoEmpresa);
            Assert.Equal(100, costo());
            Db.Server.ActualizarCostosFacturas(DateTime.Today, false, sku.IDProductoEmpresa);
            // With false, every sale since the date is updated.
            Assert.Equal(130, costo());

            // The purchases module is a branch property, which a POS may set for itself.
            var b = NuevaCaja();
            // Saved directly on a new context for this POS only.
            using (var ctx = CommonFacade.CreateEmptyContext())
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_MODULO_COMPRAS_HABILITADO", "true", Db.Sucursal.ID, b.Pos.ID);
            Assert.True(b.GetModuloDeComprasHabilitado());
            using (var ctx = CommonFacade.CreateEmptyContext())
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_MODULO_COMPRAS_HABILITADO", "false", Db.Sucursal.ID, b.Pos.ID);
            // Setting false on the same POS turns it off again.
            Assert.False(b.GetModuloDeComprasHabilitado());
        }

        [Fact]
        public void CreditPurchaseIsSplitByItsTermAndTheSupplierKeepsOnePricePerProduct()
        {
            var proveedor = NuevoProveedor();
            var termino = new TerminoPago { Codigo = Db.Code("TP"), Nombre = Db.Code("90 dias "), CantidadVencimientos = 3, DiasVencimientoFactura = 90 };
            Db.Server.SaveTerminoPago(termino);
            var hoy = DateTime.Today;
            var f = new Factura { IDMoneda = Db.Moneda.ID, FechaDocumento = hoy, TotalFinalIVAIncl = 1000 };
            f.TerminosPago.Add(new FacturaTerminoPago { IDTerminoPago = termino.ID, IDMoneda = Db.Moneda.ID, Monto = 1000 });
            Db.Branch.GenerarVencimientosFacturaCompra(f);
            // 1000 in three: 333, 333, and the remaining 334 on the last instalment.
            Assert.Equal(new[] { 333m, 333m, 334m }, f.Vencimientos.OrderBy(x => x.Cuota).Select(x => x.Monto));
            // Due every 90 / 3 = 30 days from the invoice date.
            Assert.Equal(new[] { hoy.AddDays(30), hoy.AddDays(60), hoy.AddDays(90) }, f.Vencimientos.OrderBy(x => x.Cuota).Select(x => x.FechaVencimiento));

            // A second price of the same product for the supplier replaces the cost of the first.
            var sku = JobsVentasTests.Venta.Sku(200);
            Func<decimal, PrecioProveedor> precio = costo => new PrecioProveedor
            {
                IDProveedor = proveedor.ID, IDProductoEmpresa = sku.IDProductoEmpresa, IDSKUEmpresa = sku.ID, IDMoneda = Db.Moneda.ID, Costo = costo, Fecha = hoy,
            };
            Db.Branch.SavePreciosProveedor(new List<PrecioProveedor> { precio(90) }, proveedor.GetEntityID());
            Db.Branch.SavePreciosProveedor(new List<PrecioProveedor> { precio(95) }, proveedor.GetEntityID());
            // Saved twice, one price remains at 95.
            Assert.Equal(95, Db.Branch.GetPreciosProveedor(proveedor.GetEntityID()).Single().Costo);
        }

        [Fact]
        public void CurrencyCompensationAndRemittanceOfWhatTheOpeningCarried()
        {
            var b = NuevaCaja();
            // An external voucher type that the count asks for, with automatic remittance in the
            // company.
            var externo = new TipoMedioPago { Codigo = Db.Code("EX"), Nombre = Db.Code("Vales externos "), TipoMPago = TipoMPago.Externo, SolicitarEnArqueo = true };
            externo.TiposMediosPagoEmpresa.Add(new TipoMedioPagoEmpresa { IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, RemesaAutomatica = true });
            Db.Server.SaveTipoMedioPago(externo);
            // Cash stays in the till at the close; remittances are made by hand.
            Db.Parametro(Db.Sucursal, ParametrosCodes.TRANSF_SALDO_CIERRE_CAJA, ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Transfiere);

            Assert.NotNull(cierreZ.Value);
            // Day one: 70 in external vouchers is counted at the close and carried into the next opening.
            Abrir(b);
            // 70 in vouchers, counted at the close and then counted again at the next opening.
            b.CreateMovimientoCajaManual(TipoMov("Ingreso", Signo.POSITIVO).GetEntityID(), externo.GetEntityID(), Moneda, null, 70, "Vales", "2");
            var cierre = b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA);
            cierre.Valores.ToList().ForEach(x => x.MontoReal = x.MontoTeorico);
            b.SaveArqueoCaja(cierre, false);
            var apertura = b.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA);
            apertura.Valores.ToList().ForEach(x => x.MontoReal = x.MontoTeorico);
            var abierta = b.SaveArqueoCaja(apertura, false);

            var moneda2 = new Moneda { Codigo = Db.Code("M"), Nombre = Db.Code("Dolar "), Simbolo = "U$" };
            Db.Server.SaveMoneda(moneda2);
            // 10 of the second currency out and 10 × 40 = 400 of local currency in. The first leg
            // carries rate 40, and both legs share a batch.
            var comp = b.CompensarMoneda(Efectivo, moneda2.GetEntityID(), Moneda, null, 10, "cambio", "3", 40);
            Assert.Equal(new[] { -10m, 400m }, comp.Select(x => x.Monto));
            Assert.Equal(40, comp[0].Cotizacion);
            Assert.Equal(comp[0].BatchID, comp[1].BatchID);

            // Only the vouchers go: the cash is kept in the till.
            var valores = b.GetValoresParaRemesa();
            // Single works because only the vouchers are offered.
            var vales = valores.Single();
            Assert.Equal(externo.ID, vales.TipoMedioPago.ID);
            Assert.Equal(70, vales.MontoReal);
            // Remitting them gives the opening a REMESA movement of 70 for the voucher type.
            b.CreateMovimientosCajaRemesa(valores, "envio");
            Assert.Contains(Movimientos(b, abierta.ID), x => x.Tipo_Mov_Caja_Codigo == "REMESA" && x.ID_Tipo_Medio_Pago == externo.ID && x.Monto == 70);
        }
    }
}
