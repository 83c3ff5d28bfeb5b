/*
 * Cancels a printed invoice by marking it reversed and building a credit note that mirrors it: its
 * header, its invoice-level and line-level promotions, its lines, its payment means and its
 * payment terms. Vouchers sold or generated with the invoice are cancelled, and vouchers that paid
 * for it are made unused again. When the customer is an employee, that employee's monthly unit and
 * amount limits are given back. The credit note goes through CreateFactura with the deposit the
 * invoice's stock was taken from. If nothing of the invoice was paid, the due dates of both
 * documents are then marked settled.
 */
using System;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using APIsPagos.Pagos.Entities;
using System.Security.Cryptography.X509Certificates;
using MileLio.Common.BL;
using System.Transactions;
using System.Data.Entity;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Cancels an issued invoice and returns the credit note created for it. The till must be
        /// open and the invoice must be printed, not suspended, not already cancelled, and of a
        /// document type that allows cancellation. Any voucher sold or generated with it must be
        /// unused and not cancelled. obs becomes the credit note's remarks. serieDocumentoExtorno
        /// and numeroDocumentoExtorno are used only when the credit note type has manual
        /// numbering.
        /// </summary>
        internal Factura AnularFactura(EntityID<Factura> facturaID, string obs, string serieDocumentoExtorno, long numeroDocumentoExtorno)
        {
            // Logging happens before the null check, so a null ID still leaves this start entry in
            // the log.
            LogHelper.LogFacturacionMessage("Iniciando Anular Factura");
            if (facturaID == null)
                throw new ArgumentNullException("facturaID");


            //Una factura solo se puede extornar si la caja del pos esta abierta.

            if (!IsCajaDelPOSAbierta())
                throw new BusinessException(ExceptionsMsgs.AnulacionFactura_CajaCerrada, ExceptionType.ERROR_TECNICO);

            // Reads the till configured for the current POS. FirstOrDefault gives null both when
            // the POS has no row and when its row has no till, and the next check rejects both
            // cases.
            var idCA = Context.EmptyPOSSet.Where(x => x.IDPOS == Pos.ID).Select(x => x.IDCajaAcumula).FirstOrDefault();

            // A POS with no till cannot take the credit note, so cancellation stops here before
            // anything is touched.
            if (!idCA.HasValue)
                throw new BusinessException(ExceptionsMsgs.AnulacionFactura_PosSinCaja, ExceptionType.ERROR_TECNICO);


            // A second FacturaMgr on the same Context, user, branch and POS supplies the current
            // till opening. Its Item1 becomes the credit note's IDArqueoApertura below.
            var apCajaActual = new FacturacionMgr(Context, CallerUser, Sucursal, Pos).GetAperturaCajaActual();

            // Same message as the first till check, but raised as ERROR instead of ERROR_TECNICO.
            if (apCajaActual == null)
                throw new BusinessException(ExceptionsMsgs.AnulacionFactura_CajaCerrada, ExceptionType.ERROR);

            // Single throws when no invoice has this ID. The included customer, document type,
            // promotions and both vouchers are all read further down.
            var factura = Context.EmptyFacturaSet.Include(x => x.Cliente).Include(x => x.TipoDocumento).Include(x => x.PromocionesAplicadas).Include(x => x.ValeAutoGenerado).Include(x => x.ValeVendido).Single(x => x.IDDocumento == facturaID.ID);

            LogHelper.LogFacturacionMessage(StringUtils.FormatString("Iniciando Factura id {0} obtenida", factura?.ID));

            //Validamos que la factura no esté ya cancelada.
            if (factura.Extornada)
                throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.AnulacionFactura_FacturaYaAnulada, facturaID.ID), ExceptionType.ERROR_TECNICO);

            // The document type's own flag decides whether cancellation is allowed, and the
            // message names that type.
            if (!factura.TipoDocumento.AdmiteCancelacion)
                throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.AnulacionFactura_TipoDocNoAdmiteCancelacion, factura.TipoDocumento.Nombre), ExceptionType.ERROR_TECNICO);

            // Suspended invoices are refused with a user-level ERROR, unlike the technical errors
            // above.
            if (factura.Suspendida)
                throw new BusinessException(Messages.FacturaSelecion_TipoContrDoc_TIpoFacturaSuspendida, ExceptionType.ERROR);

            // An invoice with no print date is treated as temporary and cannot be cancelled.
            if (factura.FechaImpresion == null)
                throw new BusinessException(Messages.FacturaSelecion_TipoContrDoc_TipoFacturaTemporal, ExceptionType.ERROR);



            //Revisar la cancelacion de los vales. Si el vale fue autogenerado o vendido pueden ser cancelados si no fueron usados.
            //Si ya fueron usados no se debe permitir anular la factura.
            if (factura.ValeAutoGenerado != null)
            {
                // A generated voucher that is already used or cancelled blocks the whole
                // cancellation. The message date is FechaUso when present, otherwise
                // FechaCancelacion.
                if (factura.ValeAutoGenerado.Utilizado || factura.ValeAutoGenerado.Cancelado)
                    throw new BusinessException(StringUtils.FormatString(Messages.AnularFactura_TieneValeAutogeneradoYaUsado, factura.ID, factura.ValeAutoGenerado.FechaUso ?? factura.ValeAutoGenerado.FechaCancelacion.Value), ExceptionType.ERROR);
            }
            // The sold voucher gets the same used-or-cancelled check as the generated one.
            if (factura.ValeVendido != null)
            {
                if (factura.ValeVendido.Utilizado || factura.ValeVendido.Cancelado)
                    throw new BusinessException(StringUtils.FormatString(Messages.AnularFactura_TieneValeVendidoYaUsado, factura.ID, factura.ValeVendido.FechaUso ?? factura.ValeVendido.FechaCancelacion.Value), ExceptionType.ERROR);
            }

            //Actualizo la factura a anulada.
            factura.StartTracking();
            // On the original invoice only Extornada changes at this point. ImportePendiente may
            // change at the end, when nothing had been paid.
            factura.Extornada = true;
            Context.ApplyChanges(factura);

            // The credit note's document type is derived from the invoice's type. It decides the
            // manual numbering below and the card refund flag on card payments.
            var tipoDocContraDoc = GetTipoDocumentoContraDocumento(factura.GetReferenceEntityID(x => x.TipoDocumento));

            //Creando la NC de la factura.
            var nc = new Factura()
            {
                IDArqueoApertura = apCajaActual.Item1.ID,
                Descuento = factura.Descuento,
                EmpresaCliente = factura.EmpresaCliente,
                FechaDocumento = CommonFacade.FechaActual(),
                FechaVencimiento = CommonFacade.FechaActual(), //POR FACTURAS CONTADO, DEBE SER DIA HOY!!!
                Direccion = factura.Direccion,
                IDCajero = factura.IDCajero,
                IDCliente = factura.IDCliente,
                IDEmpresa = factura.IDEmpresa,
                IDFidelizacionCliente = factura.IDFidelizacionCliente,
                IDImpuestoIVA = factura.IDImpuestoIVA,
                IDListaPrecio = factura.IDListaPrecio,
                IDMoneda = factura.IDMoneda,
                IDPedido = factura.IDPedido,
                IDPOS = factura.IDPOS,
                IDSucursal = factura.IDSucursal,
                IDTipoDocumento = tipoDocContraDoc.ID,
                IDVendedor = factura.IDVendedor,
                IngresoManual = false,
                Mensaje = factura.Mensaje,
                Monto = factura.Monto,
                NumRegImpositivo = factura.NumRegImpositivo,
                Observaciones = obs,
                OrdenCompraCliente = factura.OrdenCompraCliente,
                Recargo = factura.Recargo,
                Redondeo = factura.Redondeo,
                Suspendida = factura.Suspendida,
                TipoFactura = factura.TipoFactura,
                TotalDescuentos = factura.TotalDescuentos,
                TotalDescuentosSinIVA = factura.TotalDescuentosSinIVA,
                TotalFinalIVAIncl = factura.TotalFinalIVAIncl,
                TotalImpuestos = factura.TotalImpuestos,
                ValeAutoGenerado = factura.ValeAutoGenerado,
                ValeVendido = factura.ValeVendido,
                IDFacturaAnulacion = factura.ID,
                SerieFacturaAnulacion=factura.SerieInterna,
                NumeroFacturaAnulacion=factura.NumeroInterno,
                DescuentoPromoReglas = factura.DescuentoPromoReglas,
                DescuentoTotalPorcentaje = factura.DescuentoTotalPorcentaje,
                DescuentoTotalPromoFinancierasIVAInc = factura.DescuentoTotalPromoFinancierasIVAInc,
                DescuentoTotalPromoReglasIVAInc = factura.DescuentoTotalPromoReglasIVAInc,
                DescuentoTotalPromoReglasSinIVA = factura.DescuentoTotalPromoReglasSinIVA,
                DescuentoTotalPuntosIVAInc = factura.DescuentoTotalPuntosIVAInc,
                DescuentoTotalUsuarioSinIVA = factura.DescuentoTotalUsuarioSinIVA,
                ComisionVendedor = factura.ComisionVendedor,
                ComisionVendedorColor = factura.ComisionVendedorColor,
                IDTipoEmpleadoVendedor = factura.IDTipoEmpleadoVendedor,
                ExpoClausulaVenta = factura.ExpoClausulaVenta,
                ExpoModoVenta = factura.ExpoModoVenta,
                ExpoViaTransporte = factura.ExpoViaTransporte,
                Dato1 = factura.Dato1,
                Dato2 = factura.Dato2,
                Dato3 = factura.Dato3,
                Dato5 = factura.Dato5,
                Dato6 = factura.Dato6,
            };

            // Invoice-level promotions are copied as new PromocionAplicada rows carrying only
            // discount, points factor, promotion and group IDs. They are not shared with the
            // original.
            foreach (var promoApliFactura in factura.PromocionesAplicadas)
            {
                var newPAF = new PromocionAplicada()
                {
                    DescuentoAplicado = promoApliFactura.DescuentoAplicado,
                    FactorPuntosGenerados = promoApliFactura.FactorPuntosGenerados,
                    IDPromocion = promoApliFactura.IDPromocion,
                    IDPromocionesGrupo = promoApliFactura.IDPromocionesGrupo
                };

                // Each copy is registered with the context before it is attached to the credit
                // note.
                Context.ApplyChanges(newPAF);
                nc.PromocionesAplicadas.Add(newPAF);
            }



            // A sold voucher is cancelled together with the invoice. The credit note also
            // references the same voucher through its ValeVendido.
            if (factura.ValeVendido != null)
            {
                // A voucher with a use date stops the cancellation with a technical error that
                // shows that date.
                if (factura.ValeVendido.FechaUso != null)
                    throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.AnulacionFactura_FacturaValeUsado, factura.ValeVendido.FechaUso), ExceptionType.ERROR_TECNICO);
                // Document type, VAT, customer and currency are loaded only where they are still
                // null, before the voucher's changes are applied.
                Context.LoadPropertiesIfNull(factura.ValeVendido, new System.Linq.Expressions.Expression<Func<Vale, object>>[] { x => x.TipoDocumento, x => x.ImpuestoIVA, x => x.Cliente, x => x.Moneda });

                // Tracking starts before the edits, so the cancellation date and comment are
                // recorded as changes.
                factura.ValeVendido.StartTracking();
                // The cancellation date is the current date from CommonFacade, the same source
                // used for the credit note's dates.
                factura.ValeVendido.FechaCancelacion = CommonFacade.FechaActual();
                factura.ValeVendido.ComentariosCancelacion = Messages.AnulacionFactura_CancelacionValeVendido_ComentarioConcelacion;
                Context.ApplyChanges(factura.ValeVendido);
            }

            // The generated voucher goes through the same steps as the sold one, with its own
            // cancellation comment.
            if (factura.ValeAutoGenerado != null)
            {
                // A used generated voucher blocks cancellation with the same technical message.
                if (factura.ValeAutoGenerado.FechaUso != null)
                    throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.AnulacionFactura_FacturaValeUsado, factura.ValeAutoGenerado.FechaUso), ExceptionType.ERROR_TECNICO);
                // Loads the same four navigation properties on the generated voucher when they are
                // missing.
                Context.LoadPropertiesIfNull(factura.ValeAutoGenerado, new System.Linq.Expressions.Expression<Func<Vale, object>>[] { x => x.TipoDocumento, x => x.ImpuestoIVA, x => x.Cliente, x => x.Moneda });

                factura.ValeAutoGenerado.StartTracking();
                factura.ValeAutoGenerado.FechaCancelacion = CommonFacade.FechaActual();
                // The comment text differs from the sold voucher's, so the two kinds of
                // cancellation can be told apart.
                factura.ValeAutoGenerado.ComentariosCancelacion = Messages.AnulacionFactura_CancelacionValeAutoGenerado_ComentarioConcelacion;
                Context.ApplyChanges(factura.ValeAutoGenerado);
            }

            //También inserto las promociones aplicadas.

            Context.LoadPropertiesIfNull(factura, x => x.Lineas[0].PromocionesAplicadas);


            //En caso de ser un empleado que es el cliente al que se le descuenta del limite, devolvemos el limite al empleado de dónde se descontó.
            if (factura.Cliente is Empleado empleado)
            {
                // The employee is loaded again through GenericCommonMgr by the customer's ID,
                // replacing the pattern-matched instance. The limit updates below apply to this
                // loaded entity.
                empleado = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetEmpleadoByID(factura.Cliente.IDCliente);
                // All units on the invoice go back into the employee's remaining monthly units.
                empleado.UnidadesRestantesMes += factura.TotalArticulos;
                // The invoice total is converted from the invoice currency to the company currency
                // before it is added back. A total of 100 in another currency adds its converted
                // value, not 100.
                empleado.MontoRestanteMes += new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(factura.TotalFinalIVAIncl, factura.GetReferenceEntityID(x => x.Moneda), Empresa.Moneda.GetEntityID(), false, null, null);

                //Cargo el producto de cada línea para conocer su unidad de gestión.
                foreach (var linea in factura.Lineas)
                    Context.LoadPropertiesIfNull(linea, x => x.SKUEmpresa.ProductoEmpresa.Producto);

                //Si tiene configurado límites por UG, reintegro las unidades a los límites por UG.
                foreach (var lim in empleado.EMPLEADO_LIMITES_UG)
                {
                    // Each unit-of-management limit gets back the summed Cantidad of the lines
                    // whose product has that unit. With lines of 2 and 3 in unit A and 4 in unit
                    // B, A gains 5 and B gains 4. A limit with no matching line gains 0.
                    lim.UnidadesRestantesMes += factura.Lineas.Where(x => x.SKUEmpresa.ProductoEmpresa.Producto.IDUnidadGestion == lim.IDUnidadGestion).Sum(x => x.Cantidad);
                    Context.ApplyChanges(lim);
                }

                // The employee's total changes are registered after every per-unit limit has been
                // updated.
                Context.ApplyChanges(empleado);
            }


            //inserto las líneas con las promociones aplicadas.
            foreach (var linea in factura.Lineas)
            {
                //nueva línea de la NC
                var nl = new FacturaLinea()
                {
                    Cantidad = linea.Cantidad,
                    Comentario = linea.Comentario,
                    Descuento = linea.Descuento,
                    EsSaldo = linea.EsSaldo,
                    IDSKUEmpresa = linea.IDSKUEmpresa,
                    IDUnidadVenta = linea.IDUnidadVenta,
                    Impuesto = linea.Impuesto,
                    IDImpuestoIVA = linea.IDImpuestoIVA,
                    PrecioManual = linea.PrecioManual,
                    PrecioUnitario = linea.PrecioUnitario,
                    TextoLinea = linea.TextoLinea,
                    TextoLote = linea.TextoLote,
                    TotalLinea = linea.TotalLinea,
                    DescuentoPromoReglas = linea.DescuentoPromoReglas,
                    FactorPuntosGeneradosPromociones = linea.FactorPuntosGeneradosPromociones,
                    PrecioUnitarioLista = linea.PrecioUnitarioLista,
                    CostoSKU = linea.CostoSKU,
                    ProductoPropiedades = linea.ProductoPropiedades,
                    StockActual = linea.StockActual
                };

                // Each credit note line copies the original line's quantity, prices, discounts,
                // taxes, cost and stock values as they are. Its promotions were loaded just before
                // the employee block.
                Context.ApplyChanges(nl);

                //Copio cada promocion aplicada y la vinculo a la nueva línea.
                foreach (var lpromo in linea.PromocionesAplicadas)
                {
                    // Line promotions are copied as new rows with the same four fields as the
                    // invoice-level copies, then linked to the new line.
                    var np = new PromocionAplicada()
                    {
                        DescuentoAplicado = lpromo.DescuentoAplicado,
                        FactorPuntosGenerados = lpromo.FactorPuntosGenerados,
                        IDPromocion = lpromo.IDPromocion,
                        IDPromocionesGrupo = lpromo.IDPromocionesGrupo
                    };

                    Context.ApplyChanges(np);
                    nl.PromocionesAplicadas.Add(np);
                }

                // The new line is attached to the credit note only after its promotions have been
                // added.
                nc.Lineas.Add(nl);
            }

            //Inserto los medios de pago de la NC
            foreach (var fmp in Context.EmptyFacturaMedioPagoSet.Include(x => x.TipoMedioPago).Include(x => x.Moneda).Where(x => x.IDFactura == facturaID.ID).ToList())
            {
                // Every payment mean keeps its exchange rate, currency, amount and payment type.
                // The switch below adds the fields specific to each type.
                var newFMP = new FacturaMedioPago()
                {
                    IDCotizacion = fmp.IDCotizacion,
                    IDMoneda = fmp.IDMoneda,
                    Monto = fmp.Monto,
                    TipoMedioPago = fmp.TipoMedioPago,
                };

                // A TipoMPago not handled here keeps only the base fields and gets no description.
                switch (fmp.TipoMPago)
                {
                    case TipoMPago.Efectivo:
                        {
                            // Cash keeps its comments, and its description is just the
                            // cancellation prefix with no original text.
                            newFMP.EfectivoComentarios = fmp.EfectivoComentarios;
                            newFMP.Descripcion = Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            break;
                        }
                    case TipoMPago.Cheque:
                        {
                            // Cheques keep the original description followed by " | " and the
                            // prefix, plus all of the cheque's identifying data.
                            newFMP.Descripcion = fmp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            newFMP.ChequeFecha = fmp.ChequeFecha;
                            newFMP.IDChequeBanco = fmp.IDChequeBanco;
                            newFMP.ChequeNumero = fmp.ChequeNumero;
                            newFMP.ChequeSerie = fmp.ChequeSerie;
                            newFMP.ChequeTitular = fmp.ChequeTitular;
                            break;
                        }
                    case TipoMPago.Externo:
                        {
                            // External payments copy their comments, number and expiry along with
                            // the combined description.
                            newFMP.ExternoComentarios = fmp.ExternoComentarios;
                            newFMP.Descripcion = fmp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            newFMP.ExternoNumero = fmp.ExternoNumero;
                            newFMP.ExternoVencimiento = fmp.ExternoVencimiento;
                            break;
                        }
                    case TipoMPago.TarjetaCredito:
                        {
                            // The plan, its VAT on interest, the financial promotion and the bank
                            // are loaded before the new payment mean takes these same entities by
                            // reference.
                            Context.LoadPropertiesIfNull(fmp, x => x.TarjetaCreditoPlanPagos);
                            Context.LoadPropertiesIfNull(fmp, x => x.TarjetaCreditoPlanPagos.ImpuestoIvaInteres);
                            Context.LoadPropertiesIfNull(fmp, x => x.TarjetaCreditoPromocionFinanciera);
                            Context.LoadPropertiesIfNull(fmp, x => x.TarjetaCreditoBanco);
                            newFMP.Descripcion = fmp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            newFMP.TarjetaCreditoPlanPagos = fmp.TarjetaCreditoPlanPagos;
                            newFMP.TarjetaCreditoPromocionFinanciera = fmp.TarjetaCreditoPromocionFinanciera;
                            newFMP.TarjetaCreditoBanco = fmp.TarjetaCreditoBanco;
                            newFMP.TarjetaCreditoAutorizacion = fmp.TarjetaCreditoAutorizacion;
                            newFMP.TarjetaCreditoAutorizacionExterna = fmp.TarjetaCreditoAutorizacionExterna;
                            newFMP.TarjetaCreditoLecturaManual = fmp.TarjetaCreditoLecturaManual;
                            newFMP.TarjetaCreditoAutorizacionManual = fmp.TarjetaCreditoAutorizacionManual;
                            newFMP.TarjetaCreditoVencimiento = fmp.TarjetaCreditoVencimiento;
                            newFMP.TarjetaCreditoTipoTarjeta = fmp.TarjetaCreditoTipoTarjeta;
                            // Whether the card movement is a refund comes from the credit note's
                            // document type, not from the original payment.
                            newFMP.TarjetaCreditoEsDevolucion = tipoDocContraDoc.EsDevolucion;
                            newFMP.TarjetaCreditoIDTerminal = fmp.TarjetaCreditoIDTerminal;
                            newFMP.TarjetaCreditoFechaCobro = fmp.TarjetaCreditoFechaCobro;
                            newFMP.TarjetaCreditoNumero = fmp.TarjetaCreditoNumero;
                            newFMP.TarjetaCreditoBIN = fmp.TarjetaCreditoBIN;
                            newFMP.TarjetaCreditoMontoInteres = fmp.TarjetaCreditoMontoInteres;
                            newFMP.TarjetaCreditoMontoArancel = fmp.TarjetaCreditoMontoArancel;
                            newFMP.TarjetaCreditoMontoAbsInteresBanco = fmp.TarjetaCreditoMontoAbsInteresBanco;
                            newFMP.TarjetaCreditoMontoAbsInteresEmpresa = fmp.TarjetaCreditoMontoAbsInteresEmpresa;
                            newFMP.TarjetaCreditoLote = fmp.TarjetaCreditoLote;
                            newFMP.TarjetaCreditoTitular = fmp.TarjetaCreditoTitular;
                            newFMP.TarjetaCreditoDocIdentidad = fmp.TarjetaCreditoDocIdentidad;
                            newFMP.TarjetaCreditoNroTicket = fmp.TarjetaCreditoNroTicket;
                            newFMP.TarjetaCreditoFechaDevuelto = fmp.TarjetaCreditoFechaDevuelto;
                            newFMP.TarjetaCreditoCodComercio = fmp.TarjetaCreditoCodComercio;
                            newFMP.TarjetaCreditoMontoDtoFactura = fmp.TarjetaCreditoMontoDtoFactura;
                            newFMP.TarjetaCreditoMontoDtoEstadoCta = fmp.TarjetaCreditoMontoDtoEstadoCta;
                            newFMP.TarjetaCreditoDevIVATexto = fmp.TarjetaCreditoDevIVATexto;
                            newFMP.TarjetaCreditoMontoReintegroImp = fmp.TarjetaCreditoMontoReintegroImp;
                            newFMP.TarjetaCreditoTextoReintegroImp = fmp.TarjetaCreditoTextoReintegroImp;
                            newFMP.TarjetaCreditoTipoCuenta = fmp.TarjetaCreditoTipoCuenta;
                            break;
                        }
                    case TipoMPago.TarjetaFidelizacion:
                        {
                            newFMP.Descripcion = fmp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            // Loyalty-card payments only carry over the loyalty customer ID
                            // besides the description.
                            newFMP.TarjetaFidIDFidelizacionCliente = fmp.TarjetaFidIDFidelizacionCliente;
                            break;
                        }
                    case TipoMPago.Vale:
                        {
                            // The voucher's document type and VAT are loaded before the voucher is
                            // put into ValeTemp.
                            Context.LoadPropertiesIfNull(fmp, x => x.Vale.TipoDocumento, x => x.Vale.ImpuestoIVA);
                            newFMP.Descripcion = fmp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo;
                            newFMP.IsValeViaConsulta = fmp.IsValeViaConsulta;
                            newFMP.ValeIDDocumento = fmp.ValeIDDocumento;
                            // ValeTemp holds the original voucher entity, and ValeIDDocumento
                            // keeps its ID.
                            newFMP.ValeTemp = fmp.Vale;

                            //Si el vale fue utilizado, lo dejo sin usar.
                            var vale = Context.EmptyValeSet.Single(x => x.IDDocumento == fmp.ValeIDDocumento);
                            // The voucher that paid for the invoice is read again by ID, and
                            // Single throws if it is missing. Clearing its use date and the
                            // payment link it was used by lets it be spent again.
                            vale.StartTracking();
                            vale.FechaUso = null;
                            vale.IDFacturaMedioPagoUso = null;
                            Context.ApplyChanges(vale);
                            break;
                        }
                }
                // Every payment mean is added, including types the switch did not handle.
                nc.MediosPago.Add(newFMP);
            }

            //Inserto los terminos de pago de la NC
            foreach (var ftp in Context.EmptyFacturaTerminoPagoSet.Where(x => x.IDFactura == facturaID.ID).ToList())
            {
                // Payment terms keep their exchange rate, term, currency and amount, and their
                // description gets the same suffix as payment means.
                var newFTP = new FacturaTerminoPago()
                {
                    Descripcion = ftp.Descripcion + " | " + Messages.AnulacionFactura_MedioPago_DescripcionPrefijo,
                    ValorCotizacion = ftp.ValorCotizacion,
                    IDTerminoPago = ftp.IDTerminoPago,
                    IDMoneda = ftp.IDMoneda,
                    Monto = ftp.Monto,
                };

                // Terms go onto the credit note without their own ApplyChanges call here.
                nc.TerminosPago.Add(newFTP);
            }

            // Only a manually numbered credit note type takes the caller's series and number.
            // Otherwise both stay unset here.
            if (tipoDocContraDoc.Manual)
            {
                nc.SerieInterna = serieDocumentoExtorno;
                nc.NumeroInterno = numeroDocumentoExtorno;
            }

            //Determino en que deposito se descargo la factura.
            long IDDeposito =
                Context.EmptyMovimientoStockSet
               .Where(x => x.IDDocumento == factura.IDDocumento)
               .Select(x => x.Ubicacion.IDDeposito)
               .FirstOrDefault();

            // Logs just before the credit note is handed to CreateFactura.
            LogHelper.LogFacturacionMessage("Iniciando CreateFactura");
            // The deposit comes from the first stock movement of the invoice. When the invoice has
            // none, FirstOrDefault yields 0 and an EntityID with ID 0 is passed.
            CreateFactura(nc, null, null, 0, 0, true, new EntityID<Deposito>(IDDeposito), null);

            // Due dates are settled only when none of the invoice was paid. A total of 500 with
            // 500 pending settles both documents. With 200 pending, nothing here runs and both
            // pending amounts stay as they are.
            if (factura.ImportePendiente == factura.TotalFinalIVAIncl)
            {
                //Marco todos los vencimientos de la fac anulada como saldados
                foreach (var ven in Context.EmptyFacturaVencimientoSet.Where(x => x.IDFactura == facturaID.ID).ToList())
                {
                    // Each of the invoice's due dates is marked fully paid on the credit note's
                    // date.
                    ven.MontoPago = ven.Monto;
                    ven.FechaSaldado = nc.FechaDocumento;
                    Context.ApplyChanges(ven);
                }

                //Marco todos los vencimientos de la nota de crédito como saldados
                foreach (var ven in nc.Vencimientos)
                {
                    // This loop runs after CreateFactura, so it covers the due dates nc holds at
                    // that point.
                    ven.MontoPago = ven.Monto;
                    ven.FechaSaldado = nc.FechaDocumento;
                    Context.ApplyChanges(ven);
                }
                // Both pending amounts drop to zero, so neither document stays open.
                factura.ImportePendiente = 0;
                nc.ImportePendiente = 0;
            }

            // The credit note graph is registered once more, after CreateFactura and any
            // settlement changes.
            Context.ApplyChanges(nc);

            // The credit note is returned to the caller, not the cancelled invoice.
            return nc;
        }
    }
}
