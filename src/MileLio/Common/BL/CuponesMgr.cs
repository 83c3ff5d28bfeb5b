/*
 * Manages promotional coupons. It creates and saves CuponPromo records, using either configuration
 * parameters or values from the caller, renders each coupon through a stored report layout, and
 * can mail the rendered report. A static list of reserved coupon IDs is shared by every instance
 * in the process. ReservarCupon fills that list and CheckVigenciaCuponesReservados checks it.
 * MarcarCuponesUsados then stamps the reserved coupons onto an invoice, or ClearCuponesNoUsados
 * drops them. Each generating method saves its coupon before rendering it, and EnviarCuponMail
 * sends the report those methods return.
 */
using DevExpress.XtraReports.UI;
using MileLio.Reports;
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using MileLio.Common.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Every manager it creates for configuration or document numbering receives the same context,
    /// user, company and branch it was built with, so all reads and writes go through one context.
    /// </summary>
    public class CuponesMgr : BLManager
    {
        private const string FileNamePrefix = "Cupon_";

        /// <summary>
        /// Created lazily by ReservarCupon and null until then. Because it is static, reservations
        /// made through one instance are seen and cleared by every other instance.
        /// </summary>
        private static List<EntityID<CuponPromo>> CuponesReservados;
        public CuponesMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
         : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Creates the list on first use. An ID that Contains already finds in the list is not
        /// added a second time.
        /// </summary>
        public void ReservarCupon(EntityID<CuponPromo> IDCUpon)
        {
            if (CuponesReservados == null)
            {
                CuponesReservados = new List<EntityID<CuponPromo>>();
            }

            if (!CuponesReservados.Contains(IDCUpon))
            {
                CuponesReservados.Add(IDCUpon);
            }
        }

        public CuponPromo ObtenerCuponPromo(string codCupon)
        {
            // The code text is turned into the numeric key by CuponPromo.GetIDFromCodigo. The
            // method returns null when no row has that key.
            long id = CuponPromo.GetIDFromCodigo(codCupon);
            return Context.EmptyCUPON_PROMO.Where(x => x.IDCuponPromo == id).FirstOrDefault();
        }

        /// <summary>
        /// Each reserved coupon gets the current time and the invoice ID, and the change is queued
        /// with ApplyChanges. SaveChanges is not called here, so the stamps are written only when
        /// the caller saves the context.
        /// </summary>
        public void MarcarCuponesUsados(EntityID<Factura> IdFactura)
        {
            if (CuponesReservados == null || CuponesReservados.Count == 0)
            {
                return;
            }

            foreach (var cp in CuponesReservados)
            {
                var cup = Context.EmptyCUPON_PROMO.Where(x => x.IDCuponPromo == cp.ID).FirstOrDefault();
                cup.FechaUso = DateTime.Now;
                cup.IDDocumentoUso = IdFactura.ID;
                Context.ApplyChanges(cup);
            }
            // Emptying the list keeps these coupons from being stamped again for the next invoice.
            CuponesReservados.Clear();
        }

        /// <summary>
        /// Returns the reserved coupons whose row already shows a use date or a use document,
        /// meaning they were used after being reserved. An empty list means none were. The result
        /// is null only when nothing has ever been reserved. Reserved IDs with no matching row are
        /// skipped.
        /// </summary>
        public List<CuponPromo> CheckVigenciaCuponesReservados()
        {
            if (CuponesReservados == null)
            {
                return null;
            }

            var list = new List<CuponPromo>();
            foreach (var cp in CuponesReservados)
            {
                var cup = Context.EmptyCUPON_PROMO.Where(x => x.IDCuponPromo == cp.ID).FirstOrDefault();
                if (cup != null && (cup.FechaUso != null || cup.IDDocumentoUso != null))
                    list.Add(cup);
            }
            return list;
        }

        /// <summary>
        /// Drops the reservations from memory only; no coupon row is read or changed.
        /// </summary>
        public void ClearCuponesNoUsados()
        {
            if (CuponesReservados == null || CuponesReservados.Count == 0)
            {
                return;
            }

            CuponesReservados.Clear();
        }


        /// <summary>
        /// Looks up a coupon for a client, matching either the client ID or the mailed address, and
        /// limited to the layout set in CUPON_CAMBIO_MAIL_REPORTE. Returns null when the parameter
        /// is missing or zero, or when no coupon matches. Throws when the configured layout row
        /// does not exist. The query has no ordering, so the first row returned is used.
        /// </summary>
        public Tuple<CuponPromo, XtraReport> GetUltimoCupon(EntityID<Cliente> IDCliente, string MailCliente)
        {
            if(IDCliente == null)
            {
                throw new ArgumentNullException("IDCliente");
            }

            var configMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            // The parameter is read for the branch when one is set, otherwise for the company.
            var confInst = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_REPORTE, true);
            if (confInst == null)
            {
                return null;
            }

            var id = confInst.GetIDEntidad();
            // A stored ID of 0 is treated the same as no layout being configured.
            if (!id.HasValue || id == 0)
            {
                return null;
            }

            var reporteEntity = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == id.Value).FirstOrDefault();
            if (reporteEntity == null)
            {
                throw new EntityNotFoundException(typeof(ReporteLayout), id.Value);
            }

            var cupon = Context.EmptyCUPON_PROMO.Where(x => (x.IDCliente == IDCliente.ID || x.MailEnviado.Equals(MailCliente)) && x.IDReporteLayout == id.Value).FirstOrDefault();
            if (cupon == null)
            {
                return null;
            }

            var report = GenerateReporteCupon(cupon, reporteEntity);
            return new Tuple<CuponPromo, XtraReport>(cupon, report);
        }

        /// <summary>
        /// Creates a new coupon for a retail client, to be sent to the client's email. Expiry,
        /// percentage and amount are each set only when their parameter exists. The coupon is saved
        /// before it is rendered, so the report is built from the saved record.
        /// </summary>
        public Tuple<CuponPromo,XtraReport> GenerarCuponDescuentoActualizacionMail(ClienteFinalRetail cliente)
        {
            if (cliente == null)
            {
                throw new ArgumentNullException("cliente");
            }

            var configMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            var confInst = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_REPORTE, true);
            if(confInst == null)
            {
                return null;
            }

            var id = confInst.GetIDEntidad();
            if(!id.HasValue || id == 0)
            {
                return null;
            }

            var repEntity = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == id.Value).FirstOrDefault();
            if (repEntity == null)
            {
                throw new EntityNotFoundException(typeof(ReporteLayout), id.Value);
            }

            var cupon = new CuponPromo();
            var vigencia = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_VIGENCIA, true);
            if (vigencia != null)
            {
                // The vigencia parameter counts days from today: a value of 30 on the first of a
                // month gives an expiry on the 31st.
                cupon.Vencimiento = DateTime.Today.AddDays(vigencia.GetInt());
            }

            var dto = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_DTO, true);
            if (dto != null)
            {
                // The parameter is read as a decimal and cast to double, which is the type
                // ValorDto takes.
                cupon.ValorDto = (double)dto.GetDecimal();
            }

            var importe = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_IMPORTE, true);
            if (importe != null)
            {
                cupon.ValorImporte = importe.GetDecimal();
            }
            cupon.TextoCupon = configMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.CUPON_CAMBIO_MAIL_TEXTO_CUPON, true).GetString();
            cupon.IDReporteLayout = confInst.GetIDEntidad();
            cupon.MailEnviado = cliente.Email;
            cupon.IDUsuarioGeneracion = CallerUser.ID;
            cupon.IDCliente = cliente.ID;
            cupon.IDSucursalEmision = Sucursal?.ID;
            Context.ApplyChanges(cupon);
            Context.SaveChanges();

            var report = GenerateReporteCupon(cupon, repEntity);
            return new Tuple<CuponPromo, XtraReport>(cupon, report);
        }

        /// <summary>
        /// Loads the stored layout into a new report and binds it to a one-element list, so the
        /// report has exactly one record: this coupon. CreateDocument builds the pages so the
        /// result can be printed or exported straight away.
        /// </summary>
        private XtraReport GenerateReporteCupon(CuponPromo cupon, ReporteLayout reporteLayout)
        {
            if (reporteLayout == null)
            {
                throw new ArgumentNullException("reporteLayout");
            }

            var report = new XtraReport();
            ReportsUtils.LoadLayout(reporteLayout.Layout, report);
            var dataSource = new List<object>();
            dataSource.Add(cupon);
            report.DataSource = dataSource;
            report.CreateDocument();
            return report;
        }

        /// <summary>
        /// Returns false without sending when the coupon or report is missing or the coupon has no
        /// address. Otherwise the report is exported into a message from mailConfig.Address and
        /// sent asynchronously. A true result means only that sending started; asyncCompleted, when
        /// given, is handed to the send call.
        /// </summary>
        public bool EnviarCuponMail(CuponPromo cupon, XtraReport reporteCupon, MailConfig mailConfig, MailUtils.AsyncMailSendCompleted asyncCompleted = null)
        {
            if (cupon == null || reporteCupon == null)
            {
                return false;
            }

            if (StringUtils.IsNullOrWhiteSpace(cupon.MailEnviado))
            {
                return false;
            }

            var mailMessage = reporteCupon.ExportToMail(mailConfig.Address, cupon.MailEnviado, cupon.TextoCupon); 
            MailUtils.SendMail(mailConfig, mailMessage, asyncSend: true, asyncSendCompleted: asyncCompleted);
            return true;
        }

        /// <summary>
        /// Issues a gift-cheque coupon tied to an invoice. The layout comes from the printer
        /// mapping, and the coupon is numbered from the numerator given by the mapping's
        /// IDImpresoraVirtual. The coupon is saved and then rendered with that layout.
        /// </summary>
        public Tuple<CuponPromo,XtraReport> GenerarCuponChequeObsequio(FacturaSelectionData factura, MapeoImpresoraLocal mapeo, decimal montoCupon, EntityID<POS> pos)
        {
            var configMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            var docMgr = new DocumentoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            var reporteLayout = Context.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeo.IDReporteLayout).FirstOrDefault();
            if(reporteLayout == null)
            {
                throw new EntityNotFoundException(typeof(ReporteLayout), mapeo.IDReporteLayout.Value);
            }

            var cupon = new CuponPromo();
            // The expiry is fixed at 120 days: a cheque issued on 1 March expires on 29 June.
            cupon.Vencimiento = DateTime.Today.AddDays(120);
            cupon.ValorImporte = montoCupon;
            cupon.IDMonedaImporte = Empresa.IDMonedaLocal;
            cupon.TextoCupon = "Cheque Obsequio";
            cupon.IDReporteLayout = reporteLayout.ID;
            cupon.MailEnviado = null;
            cupon.IDUsuarioGeneracion = CallerUser.ID;
            cupon.IDCliente = factura.IDCliente;
            cupon.IDSucursalEmision = Sucursal?.ID;
            var numero = docMgr.GetSiguienteNumeroPreimpreso(new EntityID<FormularioNumerador>(mapeo.IDImpresoraVirtual.Value), false, true);
            // A null number is stored as an empty string. Dato1 and Dato5 keep the invoice ID and
            // client text so the printed cheque can show them.
            cupon.Dato4 = numero?.ToString() ?? "";
            cupon.Dato1 = factura.ID;
            cupon.Dato5 = factura.ClienteString;
            Context.ApplyChanges(cupon);
            Context.SaveChanges();

            var report = GenerateReporteCupon(cupon, reporteLayout);
            return new Tuple<CuponPromo, XtraReport>(cupon, report);
        }

        /// <summary>
        /// Saves a single coupon for a fixed amount in the given currency, with no client and no
        /// address. Nothing is rendered or returned, so the caller reads the coupon back from
        /// storage if it is needed.
        /// </summary>
        public void GenerarCupononesPorMonto(string TextoCupon, DateTime FechaVencimiento, EntityID<Moneda> idMoneda, decimal montoCupon, EntityID<ReporteLayout> idReporteImpresion)
        {
            var cuponpromo = new CuponPromo();
            cuponpromo.Vencimiento = FechaVencimiento;
            cuponpromo.ValorImporte = montoCupon;
            cuponpromo.IDMonedaImporte = idMoneda.ID;
            cuponpromo.TextoCupon = TextoCupon;
            cuponpromo.IDReporteLayout = idReporteImpresion.GetIDOrNull();
            cuponpromo.MailEnviado = null;
            cuponpromo.IDUsuarioGeneracion = CallerUser.ID;
            cuponpromo.IDCliente = null;
            cuponpromo.IDSucursalEmision = Sucursal?.ID;
            Context.ApplyChanges(cuponpromo);
            Context.SaveChanges();
        }
    }
}
