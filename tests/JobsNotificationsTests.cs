/*
 * Drives notifications, supervisor authorisations, discount audit and an employee's monthly
 * purchase limit through the server and branch facades. Each test signs in freshly created users
 * from Db and gives messages unique titles, so rows left by other tests cannot interfere. Counts
 * are compared with a baseline taken before the change. Audits are made through Db.Server and then
 * read back by filtering on the audit state or flag, which shows that the auditor's name is
 * stored.
 */
using System;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 45: notifications, supervisor authorisations and discount audit.
    public class JobsNotificationsTests
    {
        [Fact]
        public void MessageToTheBranchStaysInItsInboxUntilClosed()
        {
            var cajero = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin).NombreUsuario);
            // Other tests may leave messages for the branch, so the count is taken as a baseline
            // instead of starting from zero.
            var antes = cajero.CountNewNotifications();
            var titulo = Db.Code("Aviso");

            Db.Server.CreateNotificacionMensaje(TipoDestinatarioMensaje.Sucursal, titulo, "Cierre temprano", Db.Empresa.ID, Db.Sucursal.ID, Db.Sucursal.ID, null, null, DateTime.Today.AddDays(1));

            Assert.Equal(antes + 1, cajero.CountNewNotifications());
            // The TODAY filter must include a message created today; its unique title picks it
            // out.
            var n = cajero.GetNotificacionesInbox(NotificationFilterType.TODAY, null, null, false).Single(x => x.Titulo == titulo);
            Assert.Equal("Cierre temprano", n.Mensaje);
            // Closing the message stores the comment, and the returned notification is in the
            // Cerrada state.
            var cerrada = cajero.CerrarNotificacion(n.ID, "visto");
            Assert.Equal(EstadoNotificacion.Cerrada, cerrada.EstadoNotificacion);
            Assert.Equal(antes, cajero.CountNewNotifications());
            // With the last argument false, closed notifications are left out of the inbox; with
            // true, they are listed.
            Assert.DoesNotContain(cajero.GetNotificacionesInbox(NotificationFilterType.ALL, null, null, false), x => x.ID == n.ID);
            Assert.Contains(cajero.GetNotificacionesInbox(NotificationFilterType.ALL, null, null, true), x => x.ID == n.ID);
        }

        [Fact]
        public void MessageToAUserReachesOnlyHimAndOneWithoutAddresseeIsRefused()
        {
            var ana = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin).NombreUsuario);
            var otro = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin).NombreUsuario);
            var titulo = Db.Code("Para Ana");

            // The message is addressed by user ID, so only Ana's inbox gets it.
            Db.Server.CreateNotificacionMensaje(TipoDestinatarioMensaje.Usuario, titulo, "Hola", Db.Empresa.ID, Db.Sucursal.ID, null, ana.CallerUser.ID, null, null);

            Assert.Contains(ana.GetNotificacionesInbox(NotificationFilterType.ALL, null, null, false), x => x.Titulo == titulo);
            Assert.DoesNotContain(otro.GetNotificacionesInbox(NotificationFilterType.ALL, null, null, false), x => x.Titulo == titulo);
            // A user-type message with no user ID is refused, even though a branch ID is given.
            Assert.Throws<BusinessException>(() =>
                Db.Server.CreateNotificacionMensaje(TipoDestinatarioMensaje.Usuario, titulo, "Hola", Db.Empresa.ID, Db.Sucursal.ID, Db.Sucursal.ID, null, null, null));
        }

        [Fact]
        public void SupervisorAuthorisationIsRecordedAndAudited()
        {
            var supervisor = Db.NewUsuario(Db.RolAdmin);
            var texto = Db.Code("Descuento 20% autorizado ");
            var f = Db.Branch;

            // The authorisation is recorded against the signed-in POS, with the supervisor as the
            // one who allowed the action.
            f.SaveAutorizacion(new Autorizacion
            {
                EntityTemp = f.Pos, EntityName = typeof(POS).Name, IDPOS = f.Pos.ID, IDUsuarioAutorizaAccion = supervisor.ID,
                IDUsuarioAutorizaSistema = f.CallerUser.ID, TextoAutorizacion = texto, TextoAutorizacionUsuario = "cliente frecuente",
            });
            // Filtering by today and by the new supervisor's ID leaves exactly this authorisation.
            var a = f.GetAutorizaciones(DateTime.Today, DateTime.Today, supervisor.ID, null, null).Single();
            Assert.Equal(texto, a.TextoAutorizacion);
            // UsuarioAutorizaAccion is compared with the supervisor's ID as a string.
            Assert.Equal(supervisor.ID.ToString(), a.UsuarioAutorizaAccion);

            // The same state value is used to audit and then to filter, so the read only finds the
            // record once the audit has been saved.
            var auditada = (EstadoAuditoriaAutorizacion)1;
            Db.Server.AuditarAutorizacion(new EntityID<Autorizacion>(a.ID), auditada, "correcto");
            a = Db.Server.GetAutorizaciones(DateTime.Today, DateTime.Today, supervisor.ID, null, auditada).Single();
            Assert.Equal("correcto", a.ComentariosAuditoria);
            // The audit ran through Db.Server, and the auditor's name recorded is Db.Admin's user
            // name.
            Assert.Equal(Db.Admin.NombreUsuario, a.NombreUsuarioAuditoria);
        }

        [Fact]
        public void DiscountGivenBySellerIsListedForAuditUntilAudited()
        {
            // A sale of one SKU priced at 100, with a discount of 10 given by the user.
            var f = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(100));
            f.Descuento = 10;
            var factura = JobsVentasTests.Venta.Cerrar(f).Item2;
            var suc = new EntityID<Sucursal>(Db.Sucursal.ID);

            // With this flag combination the unaudited invoice is listed with its user discount of
            // 10 and a count of one article.
            var fila = Db.Server.GetDocumentosForControlDescuentos(suc, DateTime.Today, DateTime.Today, true, true, false, false).Single(x => x.IDDocumento == factura.ID);
            Assert.Equal(10, fila.DtoUsuario);
            Assert.Equal(1, fila.TotalArticulos);
            Assert.DoesNotContain(Db.Server.GetDocumentosForControlDescuentos(suc, DateTime.Today, DateTime.Today, true, false, true, false), x => x.IDDocumento == factura.ID);

            // Once audited, the invoice leaves the first listing. With the first flag false, it is
            // listed with the auditor's user name.
            Db.Server.AuditarControlDescuento(new EntityID<Documento>(factura.ID), true);
            Assert.DoesNotContain(Db.Server.GetDocumentosForControlDescuentos(suc, DateTime.Today, DateTime.Today, true, true, false, false), x => x.IDDocumento == factura.ID);
            Assert.Equal(Db.Admin.NombreUsuario, Db.Server.GetDocumentosForControlDescuentos(suc, DateTime.Today, DateTime.Today, false, true, false, false).Single(x => x.IDDocumento == factura.ID).UsuarioAudiatado);
        }

        // Job 43
        [Fact]
        public void EmployeesMonthlyUnitsLimitRefusesAPurchaseOverItAndAPurchaseWithinUsesItUp()
        {
            var emp = Db.Server.GetEmpleadoByID(Db.NewUsuario().Empleado.ID);
            emp.StartTracking();
            // Both the monthly limit and the remaining amount start at 1000, and both the unit
            // limit and the remaining units start at 2.
            emp.MontoRestanteMes = emp.LimiteMesMonto = 1000;
            emp.UnidadesRestantesMes = emp.LimiteMesUnidades = 2;
            Db.Server.SaveEmpleado(emp);
            var sku = JobsVentasTests.Venta.Sku(10);
            // Builds an unsaved sale of the given number of units of the same SKU, charged to the
            // employee as customer.
            Factura Compra(int unidades) { var f = JobsVentasTests.Venta.Nueva(Enumerable.Repeat(sku, unidades).ToArray()); f.IDCliente = emp.ID; return f; }

            // Three units are more than the 2 remaining, so closing fails with the units message
            // and nothing is used up.
            var ex = Assert.Throws<BusinessException>(() => JobsVentasTests.Venta.Cerrar(Compra(3)));
            Assert.Equal(MileLio.Commons.Properties.Messages.Facturacion_LimiteEmpleadoMes_Unidades, ex.Message);
            // Two units fit exactly, and closing this sale brings the remaining units from 2 to 0.
            JobsVentasTests.Venta.Cerrar(Compra(2));
            Assert.Equal(0, Db.Server.GetEmpleadoByID(emp.ID).UnidadesRestantesMes);
        }
    }
}
