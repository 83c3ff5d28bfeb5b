/*
 * Runs queries and updates on billing documents through the shared Context. It checks for pending
 * VAT refund entries from promotional card payments, lists received cheques from both invoices and
 * receipts, loads one card payment line of a receipt, computes a card payment's collection date,
 * and reports a finished invoice to an external interface chosen by a parameter. Where an entity
 * ID argument may be null, it is turned into -1, and each query filter reads -1 as "no filter".
 * ExecuteAfterFactura is the only method that writes. It saves the interface's returned id on the
 * invoice, and on any error it logs, mails support and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Entity;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Properties;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;
using MileLio.Common.Utils;

namespace MileLio.Common.BL
{
    /// <summary>
    /// clase fachada con funciones de procesamiento de información transaccional.
    /// </summary>
    public partial class FacturacionCommonMgr : BLManager
    {

        /// <summary>
        /// verifica si existen devoluciones iva por concepto de medios de pago, por cobro en tarjeta promocional financiera
        /// </summary>
        /// <param name="aperturaID"></param>
        /// <returns></returns>
        internal bool ExistenDevolucionesIVAPromoPendientes(EntityID<ArqueoCaja> aperturaID)
        {
            // GetIDOrMenos1IfNull maps a null aperturaID to -1, and the query then matches
            // invoices of any cash opening instead of one.
            long idArqueoCaja = IDsHelper.GetIDOrMenos1IfNull(aperturaID);
            // Counts payment lines on non-suspended invoices of the current company that have no
            // VAT refund document yet, a positive statement discount amount, and a promotion with
            // a positive absorption percentage. Any such line makes the result true. Example: one
            // line with amount 120, percentage 3 and a null refund document returns true.
            return
               (
                   from fmp in Context.EmptyFacturaMedioPagoSet
                   where
                   (
                       (
                          idArqueoCaja == -1 || fmp.Factura.IDArqueoApertura == idArqueoCaja
                       )
                       && !fmp.Factura.Suspendida
                       && (fmp.Factura.Empresa.IDEmpresa == Empresa.ID)
                   )
                   && fmp.TarjetaCreditoIDDocDevIVAPromo == null
                   && fmp.TarjetaCreditoMontoDtoEstadoCta > (decimal?)0
                       && fmp.TarjetaCreditoPromocionFinanciera.PorcentajeAbosrcionPromo > (double?)0
                   select fmp
               ).Count() > 0;

        }

        /// <summary>
        /// Returns cheques created between FechaDesde and FechaHasta, both inclusive, that are not
        /// linked to a purchase invoice, a cash movement or Dato4. Cheques taken at invoices and
        /// cheques taken at receipts are merged into one list.
        /// </summary>
        internal List<ConsultaMediosPagoData> GetChequesRecibidos(DateTime FechaDesde, DateTime FechaHasta, EntityID<Caja> caja, EntityID<Moneda> moneda, EntityID<Cliente> cliente)
        {
            // Each -1 here is matched by a "-1" clause below, so a null caja, moneda or cliente
            // lets every box, currency or client through.
            long idCaja = IDsHelper.GetIDOrMenos1IfNull(caja);
            long idMoneda = IDsHelper.GetIDOrMenos1IfNull(moneda);
            long idCliente = IDsHelper.GetIDOrMenos1IfNull(cliente);

            // First pass covers cheques whose reception was an invoice payment line. The box
            // compared is the POS's accumulating box, not the POS itself. The Includes load the
            // navigation properties that the projection below reads after ToList has already run
            // the query.
            List<ChequeRecibido> cheques1 = Context.ChequesRecibidosSet
                    .Include(x => x.FacturaMedioPagoRecepcion)
                    .Include(x => x.FacturaMedioPagoRecepcion)
                    .Include(x => x.FacturaMedioPagoRecepcion.TipoMedioPago)
                    .Include(x => x.FacturaMedioPagoRecepcion.Factura)
                    .Include(x => x.FacturaMedioPagoRecepcion.Factura.Moneda)
                    .Include(x => x.FacturaMedioPagoRecepcion.Factura.Sucursal)
                    .Include(x => x.FacturaMedioPagoRecepcion.Factura.POS)
                    .Include(x => x.FacturaMedioPagoRecepcion.Factura.POS.CajaAcumula)
                    .Include(x => x.FacturaMedioPagoRecepcion.ChequeBanco)
                    .Include(x => x.FacturaMedioPagoRecepcion.Moneda)
                    .Where(x => x.IDFacturaCompra == null
                        && x.IDMovimientoCaja == null
                        && x.Dato4 == null)
                    // vigente, recibo !=anulado
                    .Where(t => t.FacturaMedioPagoRecepcion != null
                    && (t.FacturaMedioPagoRecepcion.Factura.POS.IDCajaAcumula == idCaja || idCaja == -1)
                     && (t.FacturaMedioPagoRecepcion.IDMoneda == idMoneda || idMoneda == -1)
                    && t.FechaCreacion >= FechaDesde
                    && t.FechaCreacion <= FechaHasta
                     && (idCliente == -1 || t.FacturaMedioPagoRecepcion.Factura.IDCliente == idCliente)
                    )
                    .ToList();

            // Second pass mirrors the first for cheques received on receipts. A cheque appears in
            // a pass only when its reception link on that side is set.
            List<ChequeRecibido> cheques2 = Context.ChequesRecibidosSet
                    .Include(x => x.ReciboMedioPagoRecepcion)
                    .Include(x => x.ReciboMedioPagoRecepcion.Recibo)
                    .Include(x => x.ReciboMedioPagoRecepcion.TipoMedioPago)
                    .Include(x => x.ReciboMedioPagoRecepcion.Recibo.Moneda)
                    .Include(x => x.ReciboMedioPagoRecepcion.Recibo.Sucursal)
                    .Include(x => x.ReciboMedioPagoRecepcion.Recibo.POS)
                    .Include(x => x.ReciboMedioPagoRecepcion.Recibo.POS.CajaAcumula)
                    .Include(x => x.ReciboMedioPagoRecepcion.ChequeBanco)
                    .Include(x => x.ReciboMedioPagoRecepcion.Moneda)
                    .Where(x => x.IDFacturaCompra == null
                        && x.IDMovimientoCaja == null
                        && x.Dato4 == null)
                     // vigente, recibo !=anulado
                    .Where(t => t.ReciboMedioPagoRecepcion != null
                    && (t.ReciboMedioPagoRecepcion.Recibo.POS.IDCajaAcumula == idCaja || idCaja == -1)
                  && (t.ReciboMedioPagoRecepcion.IDMoneda == idMoneda || idMoneda == -1)
                    && t.FechaCreacion >= FechaDesde
                    && t.FechaCreacion <= FechaHasta
                     && (idCliente == -1 || t.ReciboMedioPagoRecepcion.Recibo.IDCliente == idCliente)
                    )
                    .ToList();


            // Projects in memory. Invoice rows set EsFactura to true and carry the payment line's
            // id, the invoice number and series, branch, accumulating box name and currency
            // symbol, plus the cheque's own date, number, series, holder and bank.
            var mp = cheques1.Select(fmp => new ConsultaMediosPagoData()
            {
                EsFactura = true,
                IDFacturaMedioPago = fmp.FacturaMedioPagoRecepcion.IDFacturaMediopago,
                IDDocumento = fmp.FacturaMedioPagoRecepcion.Factura.IDDocumento,
                DocumentoNro = fmp.FacturaMedioPagoRecepcion.Factura.NumeroInterno,
                DocumentoSerie = fmp.FacturaMedioPagoRecepcion.Factura.SerieInterna,
                Sucursal = fmp.FacturaMedioPagoRecepcion.Factura.Sucursal.Nombre,
                IDSucursal = fmp.FacturaMedioPagoRecepcion.Factura.IDSucursal,
                Caja = fmp.FacturaMedioPagoRecepcion.Factura.POS.CajaAcumula.NombreCaja,
                Moneda = fmp.FacturaMedioPagoRecepcion.Moneda.Simbolo,
                TipoMedioPago = fmp.FacturaMedioPagoRecepcion.TipoMedioPago.Nombre,
                TipoMedioPagoTipo = (TipoMPago)fmp.FacturaMedioPagoRecepcion.TipoMedioPago.tMedioPago,
                VentaSinSigno = fmp.FacturaMedioPagoRecepcion.Monto,
                Fecha = fmp.FacturaMedioPagoRecepcion.Factura.FechaDocumento,
                IDMoneda = fmp.FacturaMedioPagoRecepcion.IDMoneda.Value,
                ChequeVencimiento = fmp.ChequeFecha.Value,
                ChequeNumero = fmp.ChequeNumero,
                ChequeSerie = fmp.ChequeSerie,
                ChequeTitular = fmp.ChequeTitular,
                IDBancoCheque = fmp.ChequeIDBanco.Value,
                ChequeBancoNombre = fmp.FacturaMedioPagoRecepcion.ChequeBanco.Nombre
            }
             ).ToList();

            // Receipt rows are appended after all invoice rows with EsFactura set to false.
            // IDFacturaMedioPago then holds the receipt payment line id, so callers need EsFactura
            // to know which table the id refers to.
            mp.AddRange(cheques2.Select(fmp => new ConsultaMediosPagoData()
            {
                EsFactura = false,
                IDFacturaMedioPago = fmp.ReciboMedioPagoRecepcion.IDReciboMedioPago,
                IDDocumento = fmp.ReciboMedioPagoRecepcion.Recibo.IDDocumento,
                DocumentoNro = fmp.ReciboMedioPagoRecepcion.Recibo.NumeroInterno,
                DocumentoSerie = fmp.ReciboMedioPagoRecepcion.Recibo.SerieInterna,
                Sucursal = fmp.ReciboMedioPagoRecepcion.Recibo.Sucursal.Nombre,
                IDSucursal = fmp.ReciboMedioPagoRecepcion.Recibo.IDSucursal,
                Caja = fmp.ReciboMedioPagoRecepcion.Recibo.POS.CajaAcumula.NombreCaja,
                Moneda = fmp.ReciboMedioPagoRecepcion.Moneda.Simbolo,
                TipoMedioPago = fmp.ReciboMedioPagoRecepcion.TipoMedioPago.Nombre,
                TipoMedioPagoTipo = (TipoMPago)fmp.ReciboMedioPagoRecepcion.TipoMedioPago.tMedioPago,
                VentaSinSigno = fmp.ReciboMedioPagoRecepcion.Monto,
                Fecha = fmp.ReciboMedioPagoRecepcion.Recibo.FechaDocumento,
                IDMoneda = fmp.ReciboMedioPagoRecepcion.IDMoneda.Value,
                ChequeVencimiento = fmp.ChequeFecha.Value,
                ChequeNumero = fmp.ChequeNumero,
                ChequeSerie = fmp.ChequeSerie,
                ChequeTitular = fmp.ChequeTitular,
                IDBancoCheque = fmp.ChequeIDBanco.Value,
                ChequeBancoNombre = fmp.ReciboMedioPagoRecepcion.ChequeBanco.Nombre
            }
             ).ToList());
            // The combined list is not re-sorted: invoice cheques always precede receipt cheques.
            return mp;

        }

        /// <summary>
        /// Loads one receipt payment line together with its receipt, client, POS, branch address
        /// and company, payment type, currency, card bank, and plan with its card.
        /// </summary>
        internal ReciboMedioPago GetMedioPagoTarjetaCreditoFromRecibo(EntityID<ReciboMedioPago> id)
        {
            var o = Context.EmptyReciboMedioPagoSet.Include(x => x.Recibo.Cliente)
                                     .Include(x => x.Recibo.POS)
                                     .Include(x => x.Recibo.Sucursal.Direccion)
                                     .Include(x => x.Recibo.Sucursal.Empresa)
                                     .Include(x => x.TipoMedioPago)
                                     .Include(x => x.Moneda)
                                     .Include(x => x.TarjetaCreditoBanco)
                                     .Include(x => x.TarjetaCreditoPlanPagos.TarjetaCredito)
                                     .Where(x => x.IDReciboMedioPago == id.ID).FirstOrDefault();
            // TarjetaCreditoNroDGI is set in memory to the receipt's series and number; nothing is
            // saved here.
            o.TarjetaCreditoNroDGI = o.Recibo.SerieYNroInterno;
            return o;
        }

        internal DateTime GetFechaCobroMedioPagoTarjeta(FacturaMedioPago fmp)
        {
            //El plan es el siguiente
            PlanPagos plan = fmp.PlanPagosTemp ?? fmp.TarjetaCreditoPlanPagos;
            // The plan is PlanPagosTemp when set, else TarjetaCreditoPlanPagos.
            int diasCobro = 0;
            // With no plan, support is mailed with the payment and invoice ids and today's date is
            // returned, so the payment counts as collectible immediately.
            if (plan == null)
            {
                MailUtils.SendMailToSupport(
                 "ID MP: " + fmp.ID.ToString() + "ID Factura: " + fmp.IDFactura.ToString(),
                 "INFO:Plan pagos es NULL en FacturacionMgr ln: 1657", true);
                return DateTime.Today;
            }
            // A days value on the financial promotion wins over the plan's. Example: promotion 30
            // and plan 45 gives today + 30, while a promotion with no days value gives today + 45.
            if (fmp.TarjetaCreditoPromocionFinanciera != null && fmp.TarjetaCreditoPromocionFinanciera.DiasParaCobro != null)//la promoción puede tener uno
                diasCobro = fmp.TarjetaCreditoPromocionFinanciera.DiasParaCobro.Value;
            else
                diasCobro = plan.DiasParaCobro;//no la tiene, toma el de plan de pagos epsecífico

            // DateTime.Today carries no time of day, so the result is midnight of the collection
            // date.
            return DateTime.Today.AddDays(diasCobro);
        }

        /// <summary>
        /// se ejecuta para comunicar la acción de facturación a una interfaz externa
        /// </summary>
        /// <param name="factura"></param>
        /// <returns></returns>
        public string ExecuteAfterFactura(FacturaSelectionData factura, bool isRollbackFactura = false, bool updateFacturaObs = true)
        {
            // p is declared outside the try so the catch can name the interface in the log once
            // the parameter has been read.
            ParametroInst p = null; 
            // suc starts from the manager's branch and falls back to the invoice's branch below.
            Sucursal suc = Sucursal;
            try
            {

                if (factura == null)
                    throw new ArgumentNullException("factura");

                if (suc == null) { suc = Context.SucursalSet.FirstOrDefault(x => x.IDSucursal == factura.IDSucursal); }


                // A failed branch lookup raises EntityNotFoundException, which the catch below
                // logs, mails and rethrows like any other error.
                if (suc == null)
                    throw new EntityNotFoundException(typeof(Sucursal), -10);

                //cargar parámetros
                ConfiguracionCommonMgr mc = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                //buscar parámetro de interfaz usada
                p = mc.GetValorParametro(suc, ParametrosCodes.EXEC_PROG_AFTER_FACTURA);
                // The EXEC_PROG_AFTER_FACTURA parameter, read for the branch, picks the interface.
                // A missing parameter, a missing list value or the NONE code returns null without
                // contacting any interface.
                if (p != null && p.GetLOV() != null && p.GetLOV().Codigo != ParametrosValues.EXEC_PROG_AFTER_FACTURA_NONE)
                {
                    // GetInterfazShopping resolves the code to an IShopping; a null result also
                    // returns null.
                    IShopping i = mc.GetInterfazShopping(p.GetLOV().Codigo);

                    if (i == null)
                        return null;

                    var fact = Context.EmptyFacturaSet.Include(x => x.POS.Sucursal)
                        .Where(x => x.IDDocumento == factura.ID).FirstOrDefault();

                    // Device-specific parameters are read from the invoice's POS when it has one,
                    // otherwise from the branch.
                    ISTEntity entidad = fact.POS ?? (ISTEntity)suc;

                    //parámetros específicos del dispositivo/interfaz
                    ParametroInst pq = mc.GetValorParametro(entidad, ParametrosCodes.EXEC_PROG_AFTER_FACTURA_PARAMS);
                    // Code mappings of the external system whose name equals the interface's
                    // CodeName are split into two lists: payment type mappings and all other
                    // entity mappings. Both lists go to ReportarVenta.
                    var entidades = Context.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre == i.CodeName).ToList();
                    List<IMapeoCodigosSistema> cods = entidades.Where(x => x.tEntidad != (int)MapeCodigosSistemaTipoEntidad.TIPO_MEDIO_PAGO).Cast<IMapeoCodigosSistema>().ToList();
                    List<IMapeoCodigosSistema> medios = entidades.Where(x => x.tEntidad == (int)MapeCodigosSistemaTipoEntidad.TIPO_MEDIO_PAGO).Cast<IMapeoCodigosSistema>().ToList();
                    // A missing params parameter is passed as an empty string. isRollbackFactura
                    // and the shared connection are forwarded unchanged.
                    string id = i.ReportarVenta(factura, isRollbackFactura, pq != null ? pq.GetString() : "", cods, medios, Context.Connection);
                    //actualizar la obsservació de la factura, dependiendo del caso.. Si obtengo un id, debo actualizar la intervención de interfaz en la factura
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        // A non-blank returned id is written to the invoice's IntervencionInterfaz
                        // and saved at once through the shared Context, after the invoice is
                        // reloaded and put under change tracking.
                        Factura facturaActualizar = Context.EmptyFacturaSet.First(x => x.IDDocumento == factura.ID);
                        facturaActualizar.StartTracking();
                        facturaActualizar.IntervencionInterfaz = id; //se actualiza el campo de IdIntervencionInterfaz.
                        Context.ApplyChanges(facturaActualizar);
                        Context.SaveChanges();
                    }
                    // The id is returned whether or not it is blank.
                    return id;
                }
                else
                    return null;
            }
            catch (Exception err)
            {
                // When p was read, the list value's display text names the interface in the log.
                string interfazName = p != null ? p.GetLOV().Valor : "INTERFAZ NO DEFINIDA";
                var res = LogHelper.LogInterfaceException(err, "Interfaz: " + interfazName);

                // Se respalda el log de la excepción con soporte.
                string mail = "soporte@brilania.com";
                // The default support recipient is replaced by the COMPANY_SUPPORT_MAIL parameter
                // only off development machines and for errors other than
                // ErrorDeProgramacionException. Any failure while reading that parameter is
                // swallowed so the original error still gets mailed.
                if (!ApplicationHelper.EsPCDesarrollo() && !(err is ErrorDeProgramacionException))
                {
                    try
                    {
                        string variableMail = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal)
                            .GetValorParametro(suc, ParametrosCodes.COMPANY_SUPPORT_MAIL).GetString();
                        if (!StringUtils.IsNullOrWhiteSpace(variableMail))
                            mail = variableMail;
                    }
                    catch (Exception)
                    { }
                }

                // The notification mail uses both parts of the log helper's result as its content.
                MailConfig MailConfig = MailConfig.CreateMileLioNotificationsConfig();
                MailConfig.FromDisplayName = "MileLio - Error de Interfaz";
                MailUtils.SendMail(MailConfig, mail, res.Item2, res.Item1, true);

                // The error is rethrown after mailing, so callers still see the failure.
                throw err;
            }
        }

    }
}
