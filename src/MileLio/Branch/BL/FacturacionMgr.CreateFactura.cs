/*
 * Checks and completes a sale invoice inside the shared data context. It first resolves the sales
 * warehouse and validates the document type, the payments, any employee limits and any vouchers
 * used to pay. Next it fills the invoice fields and asks GetReturnFactura for the change voucher
 * amount and loyalty points. It then links the invoice to the open cash session, recalculates
 * totals, builds due-date installments from the payment terms, records change and cheques, and
 * sets exchange rates. Negative lines may be split off into an automatic credit note, and stock
 * and cash movements are generated last, once totals are final. The method itself makes no save
 * call on the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.ServiceModel;
using MileLio.Commons.Utils;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;
using Entities = MileLio.Entities;
using Reports =MileLio.Reports;
using Commons =MileLio.Commons;

using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using DevExpress.XtraReports.UI;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using System.Transactions;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Common.BL.Utils;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {

        #region Métodos privados

        /// <summary>
        /// Registers a new invoice and its related entities with Context, then returns the
        /// ReturnFacturacion built by GetReturnFactura. Any failed rule throws a BusinessException.
        /// isAnulacion skips the voucher and employee-limit checks and reverses the sign of the
        /// employee limit updates. mantenerSucursal keeps the POS, branch and cashier already on
        /// the invoice. ImporteEntrega is an optional down payment for payment terms. valeManual
        /// replaces the auto-created change voucher.
        /// </summary>
        internal ReturnFacturacion CreateFactura(Factura factura, Vale valeManual, EntityID<FidelizacionCliente> idTarjetaFidelizacion, decimal vueltoMonedaLocal, decimal vueltoMonedaUSD, bool isAnulacion, EntityID<Deposito> idDepositoFacturacion = null, decimal? ImporteEntrega = null, bool mantenerSucursal = false)
        {
            #region Inicializo el depósito

            Deposito depositoFacturacion;

            // An explicit warehouse id of 0 counts as no id, so the branch's sales warehouse is
            // used instead.
            if (idDepositoFacturacion != null && idDepositoFacturacion.ID != 0)
            {
                // First throws if no warehouse has that id. The chosen warehouse must have a
                // default location, otherwise an ERROR naming the branch is raised.
                depositoFacturacion = Context.EmptyDepositoSet.Where(x => x.IDDeposito == idDepositoFacturacion.ID).First();

                if (depositoFacturacion.IDUbicacionDefault == null)
                    throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.Facturacion_DepositoVentasSucursal_MalConfigurado, Sucursal.Nombre), ExceptionType.ERROR);

            }
            else
            {
                // The branch fallback needs both a sales warehouse and a default location on it.
                if (Sucursal.DepositoVentas == null || Sucursal.DepositoVentas.IDUbicacionDefault == null)
                    throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.Facturacion_DepositoVentasSucursal_MalConfigurado, Sucursal.Nombre), ExceptionType.ERROR);

                depositoFacturacion = Sucursal.DepositoVentas;
                // The parameter is overwritten with the branch warehouse id. Later steps use
                // depositoFacturacion directly.
                idDepositoFacturacion = depositoFacturacion.GetEntityID();
            }

            if (depositoFacturacion == null)
                throw new BusinessException(Messages.Facturacion_DepositoVentasNoConfigurado, ExceptionType.VALIDATION);

            #endregion

            #region Validaciones

            // Single throws when the invoice's document type is missing or duplicated. Every later
            // branch reads its flags from tipoDocumento.
            TipoDocumento tipoDocumento = Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == factura.IDTipoDocumento);

            // Credit documents need a client, given either as a loaded Cliente or as IDCliente.
            if (tipoDocumento.EsCredito && factura.Cliente == null && factura.IDCliente == null)
                throw new BusinessException(ExceptionsMsgs.Facturacion_SelectClienteFacturaCredito, ExceptionType.ERROR);

            // Manual documents keep the date typed by the user and are flagged as manual entries.
            // Every other document gets the current time as its date.
            if (tipoDocumento.Manual)
            {
                #region Modificaciones por Documento Manual
                factura.IngresoManual = true;
                factura.Dato4 = "FACTURA_MANUAL";
                factura.IDSucursal = Sucursal.ID;
                DocumentoCommonMgr dMgr = new DocumentoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal);
                // CheckDocumentoManualExistente returns the id of a document that already uses
                // this series and number. A non-null result aborts, and the message includes that
                // id.
                long? idDocMan = dMgr.CheckDocumentoManualExistente(factura);
                if (idDocMan != null)
                {
                    // The document name comes from the loaded TipoDocumento when present,
                    // otherwise it is queried by id.
                    string nombreDocumento = factura.TipoDocumento != null ? factura.TipoDocumento.Nombre : Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == factura.IDTipoDocumento).Select(x => x.Nombre).First();
                    throw new BusinessException(StringUtils.FormatString(Messages.DocumentoManual_ExisteSerieNumero, nombreDocumento, factura.SerieInterna, factura.NumeroInterno, idDocMan.ToString()), ExceptionType.ERROR);
                }
                this.CheckFacturaManualSerieNumeroFecha(factura);
                #endregion

            }
            else
            { factura.FechaDocumento = DateTime.Now; }

            // A form line limit of 0 means unlimited. With a limit of 20, an invoice with 21 lines
            // is rejected.
            if (tipoDocumento.CantLineasFormulario != 0 && factura.CantLineas > tipoDocumento.CantLineasFormulario)
            {
                throw new BusinessException(string.Format(Messages.Facturacion_LimiteLineas, tipoDocumento.Nombre, tipoDocumento.CantLineasFormulario), ExceptionType.VALIDATION);
            }

            // The tax number is validated with ValidarCUIT only for fiscal documents, and only
            // when it is filled in. An empty tax number passes.
            if (tipoDocumento.Modo == ModoTipoDocumento.Fiscal)
            {
                if (!StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo))
                {
                    NumRegImpositivoResult res = NumRegImpositivoUtils.ValidarCUIT(factura.NumRegImpositivo);
                    if (!res.IsValid)
                        throw new BusinessException(res.Message, ExceptionType.VALIDATION);
                }
            }

            // Payment method types are loaded in one query. The later loops look them up with
            // Single, which throws if a payment's type was not loaded.
            List<long?> idsTiposMP = factura.MediosPago.Select(x => x.IDTipoMedioPago).ToList();
            List<TipoMedioPago> tiposMP = Context.EmptyTipoMedioPagoSet.Where(x => idsTiposMP.Contains(x.IDTipoMedioPago)).ToList();

            #endregion

            #region Cálculo de pagos

            // totalPagos accumulates every payment and term converted into the invoice currency.
            FacturacionCommonMgr factCommMgr = new FacturacionCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal);
            decimal totalPagos = 0;
            foreach (FacturaMedioPago fmp in factura.MediosPago)
            {
                // IDMoneda.Value requires both the payment and the invoice to have a currency set.
                long idMon = fmp.IDMoneda.Value;
                if (idMon != factura.IDMoneda.Value)
                {
                    long idMonCotizacion = idMon;
                    // When one side is the local currency, the rate is fetched for the invoice
                    // currency. For example, a local-currency payment on a USD invoice looks up
                    // the USD rate, and a USD payment on a local invoice also looks up USD.
                    if (idMonCotizacion == this.Empresa.IDMonedaLocal)
                        idMonCotizacion = factura.IDMoneda.Value;

                    fmp.Cotizacion = factCommMgr.GetCotizacionMoneda(this.Sucursal.GetEntityID(), new EntityID<Moneda>(idMonCotizacion), factura.FechaDocumento);
                }

                // Each payment is converted and rounded to 2 decimals before it is added, so
                // rounding applies per payment rather than to the sum.
                totalPagos += Math.Round(
                    new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(fmp.Monto, new EntityID<Moneda>(idMon), factura.GetReferenceEntityID(x => x.Moneda), false),
                    2
                );

            }

            foreach (FacturaTerminoPago ftp in factura.TerminosPago)
            {
                long idMon = ftp.IDMoneda;
                if (idMon != factura.IDMoneda.Value)
                {
                    long idMonCotizacion = idMon;
                    if (idMonCotizacion == this.Empresa.IDMonedaLocal)
                        idMonCotizacion = factura.IDMoneda.Value;

                    // For payment terms only the buying rate (Compra) is stored.
                    ftp.ValorCotizacion = factCommMgr.GetCotizacionMoneda(this.Sucursal.GetEntityID(), new EntityID<Moneda>(idMonCotizacion), factura.FechaDocumento).Compra;

                }
                totalPagos += Math.Round(
                    new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(ftp.Monto, new EntityID<Moneda>(idMon), factura.GetReferenceEntityID(x => x.Moneda), false),
                    2
                );
            }

            // Overpayment passes because change is handled later, but underpayment throws. For
            // example, payments of 60 and 39.99 against a total of 100 sum to 99.99 and are
            // rejected.
            if (totalPagos < factura.TotalFinalIVAIncl)
            {
                throw new BusinessException(Messages.Facturacion_TotalNoPago, ExceptionType.VALIDATION);
            }


            // With only payment terms and no payment methods, the whole total stays pending. A
            // cash ("Contado") document in that state is a programming error.
            if (!factura.MediosPago.Any() && factura.TerminosPago.Any())
            {
                //En caso de un pago con terminos puros, siempre se deja el pendiente de pago de la factura
                factura.ImportePendiente = factura.TotalFinalIVAIncl;
                if (tipoDocumento.EsContado)
                    throw new ErrorDeProgramacionException("No se puede guardar una factura \"Contado\" sin medios de Pago pero con Terminos de Pago");


            }
            #endregion

            #region Datos de la factura y medios de pago con vales
            Cliente clf = null;
            if (factura.IDCliente != null)
            {
                // SingleOrDefault leaves clf null when the client id is not found, which skips the
                // employee checks.
                clf = Context.EmptyClienteSet.SingleOrDefault(x => x.IDCliente == factura.IDCliente);
            }
            // Employee buyers are checked against their remaining monthly amount, in company
            // currency, and their remaining units. The amount check is skipped for returns, but
            // the unit check is not. For example, a remaining amount of 500 and an invoice
            // converting to 520 throws.
            if (clf != null && clf is Empleado && !isAnulacion)
            {
                #region  Control de límtes del Empleado
                GenericCommonMgr mgr = new GenericCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal);
                Empleado emp = mgr.GetEmpleadoByID(clf.IDCliente);
                if (emp.MontoRestanteMes < new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(factura.TotalFinalIVAIncl, factura.GetReferenceEntityID(x => x.Moneda), Empresa.Moneda.GetEntityID(), false) && !tipoDocumento.EsDevolucion)
                {
                    throw new BusinessException(Messages.Facturacion_LimiteEmpleadoMes_MonedaLocal, ExceptionType.VALIDATION);
                }
                if (emp.UnidadesRestantesMes < factura.TotalArticulos)
                {
                    throw new BusinessException(Messages.Facturacion_LimiteEmpleadoMes_Unidades, ExceptionType.VALIDATION);
                }
                #endregion
            }
            // A registered-taxpayer (RespInscripto) document needs a tax number, a company name
            // and an address.
            if (tipoDocumento.CondicionIVA == CondicionIVA.RespInscripto)
            {
                if (StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo) || StringUtils.IsNullOrWhiteSpace(factura.EmpresaCliente) || StringUtils.IsNullOrWhiteSpace(factura.Direccion))
                {
                    throw new BusinessException(Messages.Facturacion_ConvicionIVA_Inscriptio_RUT_Empresa_Direccion_Empty, ExceptionType.VALIDATION);
                }
            }

            factura.Suspendida = false;
            factura.IDEmpresa = Empresa.ID;
            // Only when mantenerSucursal is false are the POS, branch and cashier taken from the
            // current session.
            if (!mantenerSucursal)
            {
                factura.IDPOS = Pos.ID;
                factura.IDSucursal = Sucursal.ID;
                factura.IDCajero = CallerUser.ID;
            }

            // The selling branch is filled only when it is still empty.
            if (factura.IDSucursalVenta == null)
                factura.IDSucursalVenta = Sucursal.ID;

            factura.TipoFactura = tipoDocumento.EsContado ? TipoFactura.Contado : TipoFactura.Credito;


            if (idTarjetaFidelizacion != null)
                factura.IDFidelizacionCliente = idTarjetaFidelizacion.ID;


            // Observaciones is set to an empty string so the voucher notes below can be appended
            // to it.
            if (factura.Observaciones == null)
                factura.Observaciones = "";


            // First voucher pass, validation only. It reads Vale or ValeTemp; if both are null,
            // that is a programming error. An invoice without a client takes the voucher's client.
            // An expired voucher needs a recorded authorizer or must pass
            // CanUseValeVencidoAutomaticamente. Each note is appended on a new line unless
            // Observaciones is still empty.
            foreach (FacturaMedioPago fmp in factura.MediosPago)
            {
                if (tiposMP.Single(x => x.IDTipoMedioPago == fmp.IDTipoMedioPago).TipoMPago == TipoMPago.Vale && !isAnulacion)
                {
                    Vale mpVale = fmp.Vale ?? fmp.ValeTemp;
                    if (mpVale == null)
                    {
                        throw new ErrorDeProgramacionException(StringUtils.FormatString("mpVale IS NULL. Medio Pago desc: {0} ", fmp.Descripcion));
                    }

                    if (factura.ReferenceNulleableID(x => x.Cliente) == null)
                        factura.IDCliente = mpVale.ReferenceID(x => x.Cliente);

                    if (mpVale.Vencido)
                    {
                        if (mpVale.UsoValeVencidoAutorizadoPor == null)
                        {
                            if (!new DocumentoMgr(Context, CallerUser, Sucursal, Pos).CanUseValeVencidoAutomaticamente(mpVale))
                                throw new BusinessException(StringUtils.FormatString(Messages.Facturacion_ValeVencidoNoAutorizado, mpVale.ToString()), ExceptionType.VALIDATION);
                        }
                    }

                    //Observaciones Vale vía consulta

                    if (fmp.IsValeViaConsulta)
                        factura.Observaciones += (string.IsNullOrEmpty(factura.Observaciones) ? "": Environment.NewLine) + StringUtils.FormatString(MileLio.Commons.Properties.Messages.Facturacion_ValeViaConsulta_Message, mpVale.ToString());

                    //Observaciones Vale Vencido Autorizado
                    if (mpVale.UsoValeVencidoAutorizadoPor != null)
                    {
                        // The authorizer's name is the employee's first name plus last name. First
                        // throws if the user is not found.
                        string nombre = Context.UsuarioSet.Where(x => x.IDUsuario == mpVale.UsoValeVencidoAutorizadoPor).Select(x => x.Empleado.Nombre + " " + x.Empleado.Apellido).First();
                        factura.Observaciones += (string.IsNullOrEmpty(factura.Observaciones) ? "" : Environment.NewLine) + StringUtils.FormatString(MileLio.Commons.Properties.Messages.Facturacion_AutorizacionValeVencido_Message, mpVale.ToString(), nombre);

                    }
                }
            }

            if (factura.EnvioVenta != null)
            {
                // A shipment dated more than 30 days before today is moved to today. A shipment
                // dated 31 days ago becomes today, while one dated exactly 30 days ago is kept.
                if (factura.EnvioVenta.Fecha < DateTime.Today.AddDays(-30))
                {
                    factura.EnvioVenta.Fecha = DateTime.Today;
                }
            }

            // Second voucher pass, marking vouchers as used. A voucher not attached to the payment
            // is loaded by ValeIDDocumento. Every voucher gets the document date as its use date,
            // but only vouchers that already exist are linked to this payment and applied to the
            // context.
            foreach (FacturaMedioPago fmp in factura.MediosPago)
            {
                if (tiposMP.Single(x => x.IDTipoMedioPago == fmp.IDTipoMedioPago).TipoMPago == TipoMPago.Vale && !isAnulacion)
                {

                    Vale mpVale = fmp.Vale;
                    if (mpVale == null)
                    {
                        mpVale = Context.EmptyValeSet.Single(x => x.IDDocumento == fmp.ValeIDDocumento);
                    }

                    mpVale.StartTracking();
                    mpVale.FechaUso = factura.FechaDocumento;

                    if (!mpVale.IsNewEntity())
                    {
                        mpVale.FacturaMedioPagoUso = fmp;
                        Context.ApplyChanges(mpVale);
                    }

                }
            }

            #endregion
            if (factura.ValeVendido != null)
            {

                // A voucher sold on this invoice cannot have a zero amount and inherits the
                // invoice client when one is set.
                if (factura.ValeVendido.MontoIVAInc == 0)
                {
                    throw new BusinessException(Messages.Facturacion_ValeVendidoMontoCero, ExceptionType.ERROR);
                }

                if (factura.IDCliente != null)
                {
                    factura.ValeVendido.IDCliente = factura.IDCliente.Value;
                }

                factura.ValeVendido.TipoDocumento = Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == factura.ValeVendido.IDTipoDocumento);
                factura.ValeVendido.Empresa = Context.EmpresaSet.Single(x => x.IDEmpresa == factura.ValeVendido.IDEmpresa);

                if (factura.ValeVendido.TipoDocumento.CalculaImpuestos)
                {
                    double tasa = Context.EmptyImpuestoSet.Where(x => x.IDImpuesto == factura.ValeVendido.IDImpuestoIVA).Select(x => x.Tasa).First();
                    // The amount before VAT is derived from the amount with VAT. For example, 122
                    // with a 22 rate gives 122 / 1.22 = 100. Without tax calculation both amounts
                    // are equal.
                    factura.ValeVendido.MontoSinIVA = factura.ValeVendido.MontoIVAInc / ((decimal)1 + (decimal)tasa / 100);
                }
                else
                {
                    factura.ValeVendido.MontoSinIVA = factura.ValeVendido.MontoIVAInc;
                }
            }


            FidelizacionCliente tarjetaFid = null;

            // When no card id is passed but the invoice has a loyalty client id, the card id is
            // read from that loyalty record. First throws if the record is missing.
            if (idTarjetaFidelizacion == null)
            {
                if (factura.IDFidelizacionCliente != null)
                {
                    idTarjetaFidelizacion = new EntityID<FidelizacionCliente>(Context.FidelizacionClienteSet.Where(x => x.IDFidelizacionCliente == factura.IDFidelizacionCliente).First().IDTarjetaFidelizacion);
                }
            }
            if (idTarjetaFidelizacion != null)
            {
                // The loyalty record is loaded by factura.IDFidelizacionCliente together with its
                // card. If it is not found, tarjetaFid stays null and no points are applied.
                tarjetaFid = Context.EmptyFidelizacionClienteSet.Include(x => x.TarjetaFidelizacion).Where(x => x.IDFidelizacionCliente == factura.IDFidelizacionCliente).FirstOrDefault();
            }


       
            // GetReturnFactura computes the change-voucher amount and the points generated and
            // used, based on the card, the return flag and the anulación flag. A null result is
            // treated as a programming error.
            ReturnFacturacion ret = this.GetReturnFactura(factura, tarjetaFid == null ? null : tarjetaFid.TarjetaFidelizacion, tipoDocumento.EsDevolucion, isAnulacion);
            if (ret == null)
            {
                throw new ErrorDeProgramacionException("Falto verificar algo en la creación de la factura, porque no se obtuvo ningún retorno en GetReturnFactura");
            }

            #region Vale autogenerado y puntos

            // Change to be returned as a voucher requires a client and a voucher document type. A
            // manual voucher is used as given, with its type and company reloaded. Otherwise a
            // voucher is created for the change amount in the invoice currency at the document
            // date.
            if (ret.VueltoValeEnMonedaFactura > 0)
            {
                if (factura.IDCliente == null)
                    throw new BusinessException(Messages.CreacionVale_ClienteNotSetted, ExceptionType.VALIDATION);

                TipoDocumento tipoDocVale = GetTipoDocumentoValeAutoGenerado(tipoDocumento);
                if (tipoDocVale == null)
                    throw new BusinessException(Messages.CreacionVale_TipoDocVale_NoDefinido, ExceptionType.VALIDATION);

                Vale valeGenerado = null;
                if (valeManual != null)
                {
                    valeGenerado = valeManual;
                    valeGenerado.TipoDocumento = Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == valeGenerado.IDTipoDocumento);
                    valeGenerado.Empresa = Context.EmpresaSet.Single(x => x.IDEmpresa == valeGenerado.IDEmpresa);
                }
                else
                {
                    valeGenerado = new DocumentoMgr(Context, CallerUser, Sucursal, Pos).CreateVale(factura.GetReferenceEntityID(x => x.Cliente), factura.GetReferenceEntityID(x => x.Moneda), ret.VueltoValeEnMonedaFactura, factura.FechaDocumento, tipoDocVale.GetEntityID(), null);
                }
                factura.ValeAutoGenerado = valeGenerado;
            }

            if (tarjetaFid != null)
            {
                // Points signs: a sale adds the generated points and subtracts the used ones, and
                // a return does the opposite. For example, 50 generated and 20 used give +50 and
                // −20 on a sale, and −50 and +20 on a return.
                SumarPuntosTarjetaFidelizacion(tarjetaFid, factura, ret.PuntosGenerados * (tipoDocumento.EsDevolucion ? -1 : 1), true);
                SumarPuntosTarjetaFidelizacion(tarjetaFid, factura, ret.PuntosUsados * (tipoDocumento.EsDevolucion ? 1 : -1), false);
                // Used points are converted to money in company currency and then into the invoice
                // currency. The result is stored as the invoice's points discount.
                decimal montoPuntos = new FacturacionCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPuntosToMoneda(ret.PuntosUsados, tarjetaFid.TarjetaFidelizacion);
                factura.DescuentoTotalPuntosIVAInc = new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(montoPuntos, Empresa.Moneda.GetEntityID(), factura.GetReferenceEntityID(x => x.Moneda), false);
            }

            // On credit documents that have payments, the first payment is detached and deleted.
            // Each term is then reduced by the points discount, so a term of 1000 with a points
            // discount of 30 becomes 970. The .Value call requires that discount to be set.
            if (tipoDocumento.EsCredito && factura.MediosPago.Count > 0)
            {
                FacturaMedioPago primerMedioPago = factura.MediosPago.First();
                Context.Detach(primerMedioPago);
                factura.MediosPago.RemoveWithDelete(primerMedioPago);
                foreach (FacturaTerminoPago ftp in factura.TerminosPago)
                {
                    ftp.Monto = ftp.Monto - factura.DescuentoTotalPuntosIVAInc.Value;
                    Context.ApplyChanges(ftp);
                }
            }

            foreach (FacturaMedioPago fmp in factura.MediosPago)
            {
                // Remaining points payments are saved with an amount of 0.
                if (tiposMP.Single(x => x.IDTipoMedioPago == fmp.IDTipoMedioPago).TipoMPago == TipoMPago.Puntos)
                    fmp.Monto = 0;
            }

            #endregion

            #region Apertura/cierre de Caja

            // An open cash session is required; a null result means the register is closed.
            Tuple<EntityID<ArqueoCaja>, DateTime> apertura = new FacturacionMgr(Context, base.CallerUser, base.Sucursal, base.Pos).GetAperturaCajaActual();
            if (apertura == null)
            {
                throw new BusinessException(ExceptionsMsgs.Caja_Cerrada, ExceptionType.VALIDATION);
            }

            factura.IDArqueoApertura = apertura.Item1.ID;

            // The invoice graph is applied to the context here, before the totals are recalculated
            // and the installments are added.
            Context.ApplyChanges(factura);

            #endregion

            #region Cálculos adicionales, recálculos e inicializaciones

            // Employee limits are consumed by a sale and given back by a return or anulación. For
            // example, 3 units sold take UnidadesRestantesMes down by 3, and a return of those 3
            // adds them back. The monthly amount is adjusted the same way in company currency.
            if (clf != null && clf is Empleado)
            {
                #region Manejo de descuento por límite empleados
                GenericCommonMgr mgr = new GenericCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal);
                Empleado emp = mgr.GetEmpleadoByID(clf.IDCliente);
                emp.UnidadesRestantesMes -= factura.TotalArticulos * ((isAnulacion || factura.TipoDocumentoEsDevolucion) ? -1 : 1);
                emp.MontoRestanteMes -= new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(factura.TotalFinalIVAIncl, factura.GetReferenceEntityID(x => x.Moneda), Empresa.Moneda.GetEntityID(), false) * ((isAnulacion || factura.TipoDocumentoEsDevolucion) ? -1 : 1);

                // Each line's product is loaded so the per-management-unit limits can filter lines
                // by IDUnidadGestion.
                foreach (var linea in factura.Lineas)
                {
                    //cargo el producto
                    Context.LoadPropertiesIfNull(linea, x => x.SKUEmpresa.ProductoEmpresa.Producto);
                }
                foreach (var lim in emp.EMPLEADO_LIMITES_UG)
                {
                    // Each management-unit limit is reduced by the sum of quantities of the lines
                    // in that unit, with the sign flipped for returns and anulaciones.
                    lim.UnidadesRestantesMes -= factura.Lineas
                        .Where(x => x.SKUEmpresa.ProductoEmpresa.Producto.IDUnidadGestion == lim.IDUnidadGestion)
                        .Sum(x => x.Cantidad * ((isAnulacion || factura.TipoDocumentoEsDevolucion) ? -1 : 1));

                    Context.ApplyChanges(lim);
                }


                #endregion
            }

            // Totals are recalculated after the payment and points changes, and the installments
            // below read TotalFinalIVAIncl from this result.
            factCommMgr.CalculateFacturaTotals(factura, true);
            #endregion

            #region Vencimientos

            //Para consulta de saldos del cliente, se generan los Vencimientos con su fecha y a su vez la cantidad de dias de diferimiento

            if (tipoDocumento.EsDevolucion && factura.IDFacturaAnulacion != null && factura.TerminosPago.Any())
            {
                #region Obtengo suma saldos vencidos

                // A return against an invoice with payment terms spreads its total over the
                // original invoice's pending installments that are not yet due.
                Factura facOrigen = Context.EmptyFacturaSet.Where(x => x.IDDocumento == factura.IDFacturaAnulacion.Value).FirstOrDefault();

                var saldosCliente = factCommMgr.GetFactura(facOrigen.GetEntityID());

                int year = DateTime.Now.Year;
                int month = DateTime.Now.Month;
                // The denominator is the pending amount of all original installments, overdue ones
                // included, while only installments not yet due receive a share.
                decimal importeVencidoMismaFecha = saldosCliente.Vencimientos.SumIfAny(x => x.ImportePendiente);
                var vencimientosVigentes = saldosCliente.Vencimientos.Where(x => x.ImportePendiente > 0 && DateTime.Compare(DateTime.Now, x.FechaVencimiento) <= 0).ToList();

                decimal totalGenerado = 0;
                decimal totalAGenerar = factura.TotalFinalIVAIncl;

                long idTerminoPago = factura.TerminosPago.First().IDTerminoPago;
                TerminoPago terminoPago = Context.EmptyTerminoPagoSet.Where(x => x.IDTerminoPago == idTerminoPago).First();
                decimal totalImporteVenc = 0;

                int cantVenc = 1;
                // Each share is the installment's pending amount, or for monthly terms the pending
                // amount summed over installments in the same calendar month, divided by the total
                // pending, times the return total, rounded to whole units. For example, pending
                // amounts of 300 and 100 with a return of 200 give 150 and 50.
                if (importeVencidoMismaFecha > 0 && vencimientosVigentes.Any())
                {
                    FacturaVencimiento venc = null;
                    foreach (var vencimientoSEmpTyData in vencimientosVigentes)
                    {
                        venc = new FacturaVencimiento();
                        venc.Factura = factura;
                        venc.Cuota = cantVenc++;
                        venc.TotalCuotas = vencimientosVigentes.Count();
                        venc.Sucursal = factura.Sucursal;
                        venc.IDSucursalEmision = factura.IDSucursal;
                        if (terminoPago.EsMensualidades)
                        {
                            totalImporteVenc = saldosCliente.Vencimientos.Where(x => x.FechaVencimiento.Month == vencimientoSEmpTyData.FechaVencimiento.Month)
                                                                         .SumIfAny(x => x.ImportePendiente);
                        }
                        else
                        {
                            totalImporteVenc = vencimientoSEmpTyData.ImportePendiente;
                        }
                        decimal porcentajeImporte = totalImporteVenc / importeVencidoMismaFecha;
                        venc.FechaVencimiento = vencimientoSEmpTyData.FechaVencimiento;
                        venc.Monto = Math.Round((factura.TotalFinalIVAIncl * porcentajeImporte), 0);
                        totalGenerado += venc.Monto;
                        Context.ApplyChanges(venc);
                    }
                    // When overdue amounts reduce the shares, the last installment absorbs the
                    // remainder. For example, with 100 overdue and 300 current, a return of 200
                    // first gives 150, then the last installment is raised to 200.
                    if (totalGenerado != totalAGenerar)  //la diferencia por redondeo se suma o resta al último vencimiento para que iguale el total de la factura
                    {
                        venc.Monto += (totalAGenerar - totalGenerado);
                        totalGenerado = totalAGenerar;
                    }
                }
                else
                {
                    // With nothing pending or no installment still current, a single installment
                    // for the full total is due on the last day of the current month.
                    var venc = new FacturaVencimiento();
                    venc.Factura = factura;
                    venc.Cuota = 1;
                    venc.TotalCuotas = 1;
                    venc.Sucursal = factura.Sucursal;
                    venc.IDSucursalEmision = factura.IDSucursal;
                    venc.FechaVencimiento = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                    venc.Monto = factura.TotalFinalIVAIncl;
                    totalGenerado += venc.Monto;
                    Context.ApplyChanges(venc);
                }

                #endregion

            }
            else if (factura.TerminosPago.Any())
            {

                long IdTerminoPago = factura.TerminosPago.First().IDTerminoPago;
                TerminoPago terminoPago = Context.TerminoPagoSet.Single(x => x.IDTerminoPago == IdTerminoPago);

                // The default down payment is PtajePagoContado percent of the total, rounded to
                // whole units. An explicit down payment on a term with 0 percent is a programming
                // error.
                ImporteEntrega = ImporteEntrega ?? Math.Round(factura.TotalFinalIVAIncl * (decimal)terminoPago.PtajePagoContado / 100, 0);

                if (terminoPago.PtajePagoContado == 0 && ImporteEntrega > 0)
                    throw new ErrorDeProgramacionException("No se puede ingresar un importe de Entrega en un Término de Pago sin PtajePagoContado");

                decimal totalGenerado = 0;
                decimal totalAGenerar = factura.TotalFinalIVAIncl - ImporteEntrega.Value;

                // A down payment adds one installment in front of the term's installments. It is
                // due on the document date, and the remaining installments share totalAGenerar.
                int cantVenc = ImporteEntrega > 0 ? terminoPago.CantidadVencimientos + 1 : terminoPago.CantidadVencimientos;

                for (int i = 0; i < cantVenc; i++)
                {
                    FacturaVencimiento venc = new FacturaVencimiento();
                    venc.Factura = factura;
                    venc.Cuota = i + 1;
                    venc.TotalCuotas = cantVenc;
                    venc.Sucursal = factura.Sucursal;
                    venc.IDSucursalEmision = factura.IDSucursal;
                    if (ImporteEntrega > 0 && i == 0)
                    {
                        venc.FechaVencimiento = factura.FechaDocumento;
                        venc.Monto = ImporteEntrega.Value;
                    }
                    else
                    {
                        if (terminoPago.DiasVencimientoFactura == -1)
                        {
                            // When DiasVencimientoFactura is −1, each regular installment falls on
                            // a month end: the k-th regular installment is due at the end of the
                            // (k+1)-th month after the document month. The first non-down
                            // installment is therefore due at the end of the following month.
                            DateTime baseDate = new DateTime(factura.FechaDocumento.Year, factura.FechaDocumento.Month, 1);
                            DateTime targetDate = baseDate.AddMonths(1 + (ImporteEntrega > 0 ? i - 1 : i) + 1);
                            venc.FechaVencimiento = targetDate.AddDays(-1);
                        }
                        else
                        {
                            // Otherwise the term's days are split by integer division. For
                            // example, 90 days over 3 installments gives due dates at 30, 60 and
                            // 90 days from the document date, whether or not there is a down
                            // payment.
                            int DiasBase = terminoPago.DiasVencimientoFactura / terminoPago.CantidadVencimientos;
                            int dias = DiasBase * (i == 0 ? 1 : (ImporteEntrega > 0 ? i : i + 1));
                            venc.FechaVencimiento = factura.FechaDocumento.AddDays(dias);
                        }
                        // Each regular installment is rounded to whole units, and the last one
                        // takes the difference. For example, a total of 1000 with 300 down leaves
                        // 700, giving 233, 233 and 234.
                        venc.Monto = Math.Round(totalAGenerar / terminoPago.CantidadVencimientos, 0);
                        totalGenerado += venc.Monto;
                    }
                    //si al dividir da decimal la suma de las cuotas redondeadas no da el total, entonces se ajusta la diferencia en la última cuota
                    if (i + 1 == cantVenc)
                        venc.Monto += totalAGenerar - totalGenerado;

                    Context.ApplyChanges(venc);
                }
            }

            // Credit documents leave the whole total pending. Cash documents clear the pending
            // amount, replacing any value set earlier.
            if (tipoDocumento.EsCredito)
            {
                factura.ImportePendiente = factura.TotalFinalIVAIncl;
            }
            else
            {
                factura.ImportePendiente = null;
            }
            #endregion


            #region MEDIOS DE PAGO
            // The cash payment type is used below for change entries and for the automatic
            // rounding payment.
            TipoMedioPago tipoMedioPagoEfe = factCommMgr.GetTipoMedioPagoEfectivo();

            #region Vuelto

            // Change is stored as a negative cash payment. For example, paying 1000 on 950 gives a
            // change of 50 and a payment of −50 in local currency. The currency is loaded by
            // IDMonedaLocal when the company's navigation property is not loaded.
            if (vueltoMonedaLocal > 0) 
            {
                Moneda moneda = Empresa.Moneda;
                if (moneda == null)
                {
                    moneda = Context.EmptyMonedaSet.First(x => x.IDMoneda == Empresa.IDMonedaLocal);
                }

                FacturaMedioPago facMP = new FacturaMedioPago
                {
                    IDMoneda = moneda.ID,
                    Monto = -vueltoMonedaLocal,
                    TipoMedioPago = tipoMedioPagoEfe,
                    Descripcion = MileLio.Commons.Properties.Messages.FacturaMedioPago_Vuelto_Desc + " " + moneda.Simbolo
                };
                Context.ApplyChanges(facMP);
                factura.MediosPago.Add(facMP);
            }

            if (vueltoMonedaUSD > 0)
            {
                
                // The USD currency is found by its code, and First throws if no such currency
                // exists.
                Moneda dolares = Context.EmptyMonedaSet.First(x => x.Codigo == "USD");
                FacturaMedioPago facMP = new FacturaMedioPago
                {
                    IDMoneda = dolares.ID,
                    Monto = -vueltoMonedaUSD,
                    TipoMedioPago = tipoMedioPagoEfe,
                    Descripcion = MileLio.Commons.Properties.Messages.FacturaMedioPago_Vuelto_Desc + " " + dolares.Simbolo
                };
                Context.ApplyChanges(facMP);
                factura.MediosPago.Add(facMP);

            }
            #endregion

            #region Cheques

            // The filtered payments are copied into a list before the loop. On returns,
            // received-cheque records with the same number and bank are deleted. On sales, a
            // ChequeRecibido is created from the payment's cheque fields and attached to that
            // payment.
            foreach (FacturaMedioPago chequeFMP in factura.MediosPago.Where(x => x.IDChequeBanco != null).ToList())
            {
                if (factura.TipoDocumentoEsDevolucion)
                {
                    foreach (ChequeRecibido chequeRecibidoBorrar in Context.ChequesRecibidosSet.Where(x => x.ChequeNumero == chequeFMP.ChequeNumero && x.ChequeIDBanco == chequeFMP.IDChequeBanco).ToList())
                        Context.DeleteObject(chequeRecibidoBorrar);
                }
                else
                {
                    ChequeRecibido chequeRecibido = new ChequeRecibido
                    {
                        ChequeCodigoAutorizacion = chequeFMP.ChequeCodigoAutorizacion,
                        ChequeFecha = chequeFMP.ChequeFecha,
                        ChequeIDBanco = chequeFMP.IDChequeBanco,
                        ChequeNumero = chequeFMP.ChequeNumero,
                        ChequeSerie = chequeFMP.ChequeSerie,
                        ChequeTitular = chequeFMP.ChequeTitular
                    };

                    Context.ApplyChanges(chequeRecibido);
                    chequeFMP.Cheque_Recibido = new TrackableCollection<ChequeRecibido> { chequeRecibido };
                }
            }

            #endregion

            MonedaCotizacion mCot = factCommMgr.GetCotizacionMoneda(factura.GetReferenceEntityID(x => x.Sucursal), factura.GetReferenceEntityID(x => x.Moneda), factura.FechaDocumento);
            // The invoice rate is the buying rate for its currency at the document date, or 1 when
            // no rate is found.
            factura.ValorCotizacion = mCot != null ? mCot.Compra : 1;
            foreach (var fmp in factura.MediosPago)
            {
                MonedaCotizacion fmpCot = mCot;
                //If the references exist and if they are different.
                var fmpID = fmp.ReferenceNulleableID(x => x.Moneda);
                // Payments without a currency reference, or in the invoice currency, reuse the
                // invoice rate. Payments in other currencies get their own rate.
                if (fmpID != null && fmpID != factura.ReferenceID(x => x.Moneda))
                    fmpCot = factCommMgr.GetCotizacionMoneda(factura.GetReferenceEntityID(x => x.Sucursal), fmp.GetReferenceEntityID(x => x.Moneda), factura.FechaDocumento);

                fmp.ValorCotizacion = fmpCot != null ? fmpCot.Compra : 1;
            }

            const long idMonedaUSD = 3;
            // The interbank rate is read for currency id idMonedaUSD. It uses the document date
            // for manual documents and today otherwise, and it is kept only when found.
            var monUSDCotiz = factCommMgr.GetCotizacionInterbancaria(new EntityID<Moneda>(idMonedaUSD), factura.TipoDocumento.Manual ? factura.FechaDocumento : DateTime.Today, false);
            if (monUSDCotiz != null)
                factura.CotizacionUSD = monUSDCotiz.Valor;

            foreach (var ftp in factura.TerminosPago)
            {
                MonedaCotizacion ftpCot = mCot;
                var ftpID = ftp.ReferenceNulleableID(x => x.Moneda);
                // Payment terms get their rates by the same rule as the payments above.
                if (ftpID != null && ftpID != factura.ReferenceID(x => x.Moneda))
                    ftpCot = factCommMgr.GetCotizacionMoneda(factura.GetReferenceEntityID(x => x.Sucursal), ftp.GetReferenceEntityID(x => x.Moneda), factura.FechaDocumento);

                ftp.ValorCotizacion = ftpCot != null ? ftpCot.Compra : 1;
            }
            #endregion



            #region Anula la factura Original ( en anulacion total)

            if (factura.IDFacturaAnulacion != null)
            {
                Factura facOriginal = Context.EmptyFacturaSet.Where(x => x.IDDocumento == factura.IDFacturaAnulacion.Value).FirstOrDefault();
                // The original invoice is marked as reversed only when its absolute total equals
                // this one. For example, an original of 500 reversed by −500 is marked, while a
                // partial return of −200 is not.
                if (facOriginal != null && (Math.Abs(facOriginal.TotalFinalIVAIncl) == Math.Abs(factura.TotalFinalIVAIncl)))
                {
                    facOriginal.StartTracking();
                    facOriginal.Extornada = true;
                    Context.ApplyChanges(facOriginal);
                }
            }

            #endregion

            #region Creación NC automática

            // An automatic credit note is considered only for non-manual CFE documents that have a
            // negative line. Because && binds tighter than ||, it is created if the branch
            // parameter is true, or if there is a voucher with a financial promotion discount, or
            // if there is negative VAT.
            if (factura.TipoDocumento.EsCFE && !factura.TipoDocumento.Manual && factura.LineasReales.Any(x => x.Cantidad < 0))
            {
                var conMgr = new ConfiguracionCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal);
                var paramGenerarNCAutomaticaDeltaNegativos = conMgr.GetValorParametro(this.Sucursal, ParametrosCodes.GENERAR_NC_ITEMS_NEGATIVOS_CFE, true);

                if (paramGenerarNCAutomaticaDeltaNegativos != null && paramGenerarNCAutomaticaDeltaNegativos.GetBoolean()
                    || (factura.HasValeAutogeneradoOrMedioPago && factura.DescuentoTotalPromoFinancierasIVAInc > 0)
                    || HayIvaNegativo(factura))
                {
                    TipoMedioPago tipoMedioPagoAjuste = factCommMgr.GetTipoMedioPagoAjusteNCAutomatica();

                    Factura facturaAjuste = new Factura();
                    facturaAjuste.StartTracking();
                    // The clone keeps the invoice header and its payment terms. Its lines and
                    // payments are cleared and then refilled from the invoice.
                    facturaAjuste = factura.Clone(false); //le paso un false y así no me copia los movimientos de stock de los ajustes
                    facturaAjuste.AutorizacionesPendientes.Clear();
                    facturaAjuste.Lineas.Clear();
                    facturaAjuste.MediosPago.Clear();
                    facturaAjuste.DescuentoTotalPuntosIVAInc = 0; //los puntos ya se descontaron en la factura original

                    // The credit note uses the document type's counter-document, which must exist
                    // and must match the invoice on cash versus credit.
                    if (factura.TipoDocumento.IDTipoDocContraDoc == null)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se configuró el Contradocumento de {0} para poder hacer la N/C sobre los items negativos y vales cobrados", factura.TipoDocumento),ExceptionType.VALIDATION);
                    }

                    facturaAjuste.TipoDocumento = Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == factura.TipoDocumento.IDTipoDocContraDoc.Value);
                    //Valido el tipo de Documento para que no sea por ejemplo CONTADO, e-TICKET NOTA CREDITO
                    if (factura.TipoDocumento.EsContado != facturaAjuste.TipoDocumento.EsContado)
                    {
                        throw new BusinessException(StringUtils.FormatString("Para poder generar una N/C automática, el tipo de pago (CONTADO / CREDITO) debe ser igual en {0}  y en {1} ", factura.TipoDocumento, facturaAjuste.TipoDocumento), ExceptionType.VALIDATION);
                    }

                    // When vouchers are involved and the invoice has a user or promotion discount,
                    // that discount is folded into each line's own discount before the lines are
                    // split. The header discounts are then zeroed on both documents, so the
                    // discount travels with the lines.
                    bool hayQueAplicarEldescuentosDePromocionesEnLineasNegativas = (factura.MediosPago.Where(x => x.TipoMPago == TipoMPago.Vale).Any() || factura.ValeAutoGenerado != null) && (factura.DescuentoUsuarioYPromoReglas != 0);

                    foreach (var linea in factura.Lineas.ToList())
                    {
                        if (hayQueAplicarEldescuentosDePromocionesEnLineasNegativas)
                            linea.Descuento = Factura.MultipicarDescuentos(linea.Descuento, factura.DescuentoUsuarioYPromoReglas);

                        if (linea.Cantidad < 0)
                        {
                            // se pasa la línea negativa de la factura a la factura de ajuste
                            factura.Lineas.Remove(linea);
                            facturaAjuste.Lineas.Add(linea);
                            // A moved line becomes positive on the credit note, so a line of −2
                            // becomes 2.
                            linea.Cantidad = linea.Cantidad * -1;
                            
                        }
                    }

                    //Por cada MP de vales, los pasa a la factura Ajuste por delta negativo
                    foreach (var mp in factura.MediosPago.Where(x => x.TipoMPago == TipoMPago.Vale).ToList())
                    {
                        // se saca el medio de pago de la factura
                        factura.MediosPago.Remove(mp);
                        // Voucher payments move to the credit note with their sign flipped, so 200
                        // becomes −200.
                        facturaAjuste.MediosPago.Add(mp);
                        mp.Monto = mp.Monto * -1;
                    }

                    if (hayQueAplicarEldescuentosDePromocionesEnLineasNegativas)
                    {
                        factura.Descuento = facturaAjuste.Descuento = 0;
                        factura.DescuentoPromoReglas = facturaAjuste.DescuentoPromoReglas = 0;
                    }

                    // Both documents are recalculated after the split. An invoice left with no
                    // real lines is rejected, because everything on it was negative.
                    factCommMgr.CalculateFacturaTotals(factura, true);
                    factCommMgr.CalculateFacturaTotals(facturaAjuste, true);

                    if (factura.LineasReales.Count == 0)
                    {
                        throw new BusinessException("No hay ítems para generar la Factura. Debe generar una Nota de Crédito; no una Factura. Cancele este documento.", ExceptionType.VALIDATION);
                    }

                    // On cash documents, the credit note and the invoice each get an adjustment
                    // payment equal to the credit note total.
                    if (facturaAjuste.TipoDocumento.EsContado)
                    {
                        FacturaMedioPago fmpAjusteNC = new FacturaMedioPago
                        {
                            TipoMedioPago = tipoMedioPagoAjuste,
                            Monto = facturaAjuste.TotalFinalIVAIncl,
                            ValorCotizacion = factura.ValorCotizacion,
                            IDMoneda = factura.IDMoneda,
                            FechaCreacion = DateTime.Now,
                            UsrCreacion = CallerUser.ID
                        };
                        //Se agrega a la factura el mismo medio de ajuste que tiene la NC para que cuadre el cierre de caja
                        FacturaMedioPago fmpTC = new FacturaMedioPago
                        {
                            TipoMedioPago = tipoMedioPagoAjuste,
                            Monto = facturaAjuste.TotalFinalIVAIncl,
                            ValorCotizacion = factura.ValorCotizacion,
                            IDMoneda = factura.IDMoneda,
                            FechaCreacion = DateTime.Now,
                            UsrCreacion = CallerUser.ID
                        };

                        Context.ApplyChanges(facturaAjuste);
                        Context.ApplyChanges(fmpTC);

                        facturaAjuste.MediosPago.Add(fmpAjusteNC);
                        factura.MediosPago.Add(fmpTC);
                    }
                    else
                    {
                        // On credit documents, the first term of each document is set to that
                        // document's total, converted into the invoice's first-term currency.
                        FacturaTerminoPago fmpAjusteNC = factura.TerminosPago.First();
                        fmpAjusteNC.Monto = new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(factura.TotalFinalIVAIncl, new EntityID<Moneda>(factura.IDMoneda.Value), new EntityID<Moneda>(factura.TerminosPago.First().IDMoneda), false);
                        FacturaTerminoPago fmpTC = facturaAjuste.TerminosPago.First();
                        fmpTC.Monto = new ProductoCommonMgr(Context, base.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(facturaAjuste.TotalFinalIVAIncl, new EntityID<Moneda>(factura.IDMoneda.Value), new EntityID<Moneda>(factura.TerminosPago.First().IDMoneda), false);
                    }

                    Context.ApplyChanges(facturaAjuste);

                    // The credit note is returned to the caller through ret.
                    ret.NotaDeCreditoAutoGeneradaPorNegativos = facturaAjuste;

                    #region Movimientos de stock y Caja

                    // Stock movements for the credit note come from the sales warehouse only when
                    // the invoice has no delivery notes (remitos). Its cash movements carry no
                    // change.
                    if (factura.Remitos.Count == 0)
                        GenerateMovimientosStockFactura(facturaAjuste, facturaAjuste.TipoDocumento, depositoFacturacion);

                    GenerateMovimientosDeCajaFactura(facturaAjuste, facturaAjuste.TipoDocumento, 0, 0);

                    #endregion
                }
            }

            #endregion

            // For example, a total of 0.40 that equals the rounding amount, paid only by vouchers,
            // gets an "AUTO" cash payment of 0.40.
            if (factura.TotalFinalIVAIncl == factura.Redondeo && !factura.MediosPagoSinVale.Any())  //si el total es igual al redondeo, se genera el medio de pago que falta
            {
                FacturaMedioPago facMP = new FacturaMedioPago
                {
                    IDMoneda = factura.IDMoneda,
                    Monto = factura.Redondeo,
                    TipoMedioPago = tipoMedioPagoEfe,
                    Descripcion = "AUTO",
                    ValorCotizacion = factura.ValorCotizacion
                };

                Context.ApplyChanges(facMP);
                factura.MediosPago.Add(facMP);
            }


            // Fiscal documents cannot carry negative VAT. This is checked after any credit-note
            // split has moved the negative lines out.
            if (tipoDocumento.Modo == ModoTipoDocumento.Fiscal && HayIvaNegativo(factura))
            {
                throw new BusinessException(ExceptionsMsgs.Facturacion_Fiscal_IVA_Negativo, ExceptionType.VALIDATION);
            }



            #region Movimientos de stock y Caja
            // Stock moves from the sales warehouse only when there are no delivery notes. The cash
            // movements receive both change amounts.
            if (factura.Remitos.Count == 0)
                GenerateMovimientosStockFactura(factura, tipoDocumento, depositoFacturacion);

            GenerateMovimientosDeCajaFactura(factura, tipoDocumento, vueltoMonedaLocal, vueltoMonedaUSD);
            #endregion


            //Guardo el código de descuento en el cliente
            if (!StringUtils.IsNullOrWhiteSpace(factura.CodigoDescuento) && factura.Cliente != null)
            { factura.Cliente.Dato6 = factura.CodigoDescuento; }

            // ret carries the credit note created from negative lines when one was generated.
            return ret;

        }
        #endregion

    }
}
