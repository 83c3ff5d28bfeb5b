/*
 * Turns the movements of a cash closing into accounting entry lines.
 * AgregarLineasMovimientosDeCaja loads data in bulk for every document the movements reference. It
 * then adds lines for each movement to headers kept in the asientos dictionary, which are keyed by
 * "DOC_" plus the document id or "MOV_" plus the date, or are the first header already present.
 * GenerarLineasRecibosEliminados reads recibo XML stored in movements' Dato6 and adds one debtor
 * line per recibo to a single given header. Both resolve accounts from the configuration lists
 * passed in through SetCuentaToAsientoLinea, and throw BusinessException when an account is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using System.Collections.Concurrent;
using MileLio.Entities.Utils;
using MileLio.AsientosCommon;

namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {

        /// <summary>
        /// Unless the mode is UnoPorMovimiento, asientos must already hold at least one header,
        /// because lines go to asientos.First() and that throws on an empty dictionary. In
        /// AsientoUnico mode only non-positive movements and DIF_CAJA get lines. Manual movements
        /// and DIF_CAJA movements without a document get a counterpart line on the movement-type
        /// account. Outside AsientoUnico, every kept movement also gets a main line on its
        /// payment-method account.
        /// </summary>
        private void AgregarLineasMovimientosDeCaja(Dictionary<string, AsientoContable> asientos, List<MovimientoCaja> allMovimientosCaja,
           List<ConfiguracionContableTarjetaCredito> confContTC, List<ConfiguracionContableVale> confContVale,
           List<TipoMedioPagoEmpresa> confContTipoMedioPago, List<TipoMovimientoCajaEmpresa> confContMovCaja,
           List<ImpuestoEmpresa> confContImpuesto, ConfiguracionContableEmpresa confContEmpresa,
           Impuesto ImpuestoIvaLocal, ArqueoCaja cierreCaja, TipoAsientoGenerar generarUnicoAsientoPorCierre) {

            // Movements without a document are left out here, so the bulk queries below only touch
            // documents that lines will mention.
            var idsDocumentos = allMovimientosCaja.Where(x => x.IDDocumento.HasValue).Select(y => y.IDDocumento.Value).Distinct().ToList();

            // Only type, serie, number and Dato5 (the web order) are projected, so the later loop
            // never loads full document entities.
            var documentos = Context.EmptyDocumentoSet
                .Where(x => idsDocumentos.Contains(x.IDDocumento))
                .ToDictionary(x => x.IDDocumento, x => new DocumentoData
                {
                    tTipo = x.TipoDocumento.tTipo,
                    NumeroInterno = x.NumeroInterno,
                    SerieInterna = x.SerieInterna,
                    OrdenWeb = x.Dato5
                });

            // For purchase invoices, the issuer name is taken first as the person shown in a
            // line's comment.
            var empresasFacturas = Context.EmptyFacturaCompraSet
                .Where(x => idsDocumentos.Contains(x.IDDocumento))
                .ToDictionary(x => x.IDDocumento, x => x.EmisorEmpresa);

            // This query is not run until the next statement materializes it.
            var arq = Context.EmptyReciboSet.Where(x => idsDocumentos.Contains(x.IDDocumento));

            // Both names are kept per recibo, and the loop prefers Cliente over Proveedor.
            var nombreEmisorRecibo = arq
                .Select(x => new { x.IDDocumento, Proveedor = x.Proveedor.Nombre, Cliente = x.Cliente.Nombre }).ToList()
                .ToDictionary(x => x.IDDocumento,
                x => x);

            // Every referenced id must exist in DOCUMENTO; this check is what lets the loop index
            // documentos directly without a missing-key exception.
            var idsSinDocumento = idsDocumentos.Except(documentos.Keys.ToList());
            if (idsSinDocumento.Any()) {
                throw new BusinessException(StringUtils.FormatString("Los siguientes ID_Documento en movimientos de caja no se encontraron en la tabla DOCUMENTO.\r\n{0}", idsSinDocumento.Flatten(",")), ExceptionType.ERROR_TECNICO);
            }

            foreach (MovimientoCaja mov in allMovimientosCaja) {

                // Remittances and zero-amount movements produce no lines in any mode.
                if (mov.TipoMovimientoCaja.Codigo == "REMESA" || mov.Monto == 0)
                    continue;

                //Si el tipo de asiento es unico no cargo en remesas el ingreso.
                if (generarUnicoAsientoPorCierre == TipoAsientoGenerar.AsientoUnico
                    && mov.TipoMovimientoCaja.Signo == Signo.POSITIVO
                    && mov.TipoMovimientoCaja.Codigo != "DIF_CAJA")
                    continue;

                //si es de esa caja y tiene un documento o tiene un manual o es diferencia de caja entonces lo cargo como linea
                if ((mov.IDDocumento != null || mov.Manual || mov.TipoMovimientoCaja.Codigo == "DIF_CAJA")) {

                    //Linea comun.
                    if (!mov.IDDocumento.HasValue) {
                        // Counterpart line for a movement without a document. Its side is the
                        // opposite of the main line added below, so the two balance inside the
                        // same header.
                        AsientoContableLN line = new AsientoContableLN();

                        // Configuration is matched on both movement type and currency, and the
                        // first match wins.
                        TipoMovimientoCajaEmpresa confCont = confContMovCaja.Where(x => x.IDTipoMovimientoCaja == mov.IDTipoMovimientoCaja && x.IDMoneda == mov.IDMoneda).FirstOrDefault();

                        if (confCont == null || confCont.CuentaContable == null) {
                            throw new BusinessException("No se encontró la cuenta contable para el Tipo de Movimiento de Caja " + mov.TipoMovimientoCaja + " en Moneda " + mov.Moneda, ExceptionType.ERROR);
                        }

                        SetCuentaToAsientoLinea(line, cierreCaja.Caja.Sucursal, confCont.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);

                        line.Comentarios = string.Format("{0} - {1}", mov.Descripcion, mov.TipoMovimientoCaja.Nombre);
                        // A movement with a negative signed amount debits the movement-type
                        // account. For example, -50 gives EsDebe true here and EsDebe false on the
                        // main line.
                        line.EsDebe = mov.MontoConSigno < 0;
                        line.CodMoneda = mov.Moneda.Codigo;
                        line.ImporteMO = Math.Abs(mov.Monto);
                        // The local amount is the absolute original amount times the exchange
                        // rate, so 100 at a rate of 40 gives 4000.
                        line.ImporteML = line.ImporteMO * mov.Cotizacion;

                        AsientoContable cabezal = null;
                        // The "yyddMM" format drops the time, so all document-less movements on
                        // the same day share one MOVIMIENTOS header.
                        string key = "MOV_" + mov.FechaHora.ToString("yyddMM");

                        if (generarUnicoAsientoPorCierre != TipoAsientoGenerar.UnoPorMovimiento) {
                            cabezal = asientos.First().Value;
                        } else if (!asientos.TryGetValue(key, out cabezal)) {
                            cabezal = new AsientoContable(cierreCaja.ID, mov.FechaHora, cierreCaja.Caja.Sucursal.Codigo, TipoAsiento.MOVIMIENTOS);
                            asientos.Add(key, cabezal);
                        }

                        if (generarUnicoAsientoPorCierre != TipoAsientoGenerar.UnoPorMovimiento && line.ImporteMO < 0)
                            continue;

                        cabezal.Lineas.Add(line);
                    }


                    // Main line, written in every mode except AsientoUnico. For a document-less
                    // movement it lands in the same header as the counterpart line above.
                    if (generarUnicoAsientoPorCierre != TipoAsientoGenerar.AsientoUnico) {

                        AsientoContable cabezal = null;

                        string key = null;

                        if (mov.IDDocumento.HasValue) {

                            // Each document gets its own header, so several payment movements of
                            // one document are grouped together.
                            key = "DOC_" + mov.IDDocumento.ToString();
                        } else {

                            key = "MOV_" + mov.FechaHora.ToString("yyddMM");
                        }



                        if (generarUnicoAsientoPorCierre != TipoAsientoGenerar.UnoPorMovimiento) {
                            cabezal = asientos.First().Value;
                        } else if (!asientos.TryGetValue(key, out cabezal)) {
                            if (mov.IDDocumento.HasValue) {
                                var doc = documentos[mov.IDDocumento.Value];
                                // Invoices and recibos build a sales-type header; any other
                                // document type builds a non-sales one.
                                var isVenta = doc.tTipo == (int)TipoDoc.FACTURA || doc.tTipo == (int)TipoDoc.RECIBO;
                                cabezal = new AsientoContable(cierreCaja.ID, mov.IDDocumento.Value, mov.FechaHora, cierreCaja.Caja.Sucursal.Codigo, isVenta);
                            } else {
                                cabezal = new AsientoContable(cierreCaja.ID, mov.FechaHora, cierreCaja.Caja.Sucursal.Codigo, TipoAsiento.MOVIMIENTOS);
                            }
                            asientos.Add(key, cabezal);
                        }



                        //Cabezal de asiento por movimiento o por cierre.
                        AsientoContableLN mainLine = new AsientoContableLN();
                        cabezal.Lineas.Add(mainLine);
                        // An incoming movement (positive signed amount) debits the payment-method
                        // account.
                        mainLine.EsDebe = mov.MontoConSigno > 0;

                        mainLine.CodMoneda = mov.Moneda.Codigo;
                        mainLine.ImporteMO = Math.Abs(mov.Monto);
                        // Taking the absolute value of the product gives the same figure as the
                        // counterpart line's Abs(Monto) times Cotizacion whenever the rate is
                        // positive.
                        mainLine.ImporteML = Math.Abs(mov.Monto * mov.Cotizacion);

                        DocumentoData documento = null;

                        if (mov.IDDocumento.HasValue) {

                            string nombrePersona = null;
                            documento = documentos[mov.IDDocumento.Value];

                            // The purchase-invoice issuer wins. When there is none, the recibo's
                            // client or, failing that, its supplier is used. If neither exists,
                            // nombrePersona stays null.
                            if (!empresasFacturas.TryGetValue(mov.IDDocumento.Value, out nombrePersona) && nombreEmisorRecibo.ContainsKey(mov.IDDocumento.Value)) {
                                var use = nombreEmisorRecibo[mov.IDDocumento.Value];
                                nombrePersona = use.Cliente ?? use.Proveedor;
                            }

                            // Comentarios starts unset, and += on a null string simply yields the
                            // appended text.
                            mainLine.Comentarios += StringUtils.FormatString("{0}{1}-{2}", nombrePersona, documento.SerieInterna, documento.NumeroInterno);

                        } else {

                            mainLine.Comentarios += mov.Descripcion + " ";

                        }

                        //MODIFICO LINEA PRINCIPAL PARA QUE REFLEJE CUANTO DEBE ENTRAR EN CAJA EN LOS CASOS QUE SEA NECESARIO.
                        CuentaContable cuentaParaAsignarOV = null;

                        // The payment type decides the account and comment text. It also decides
                        // which account is checked for the ORDEN_WEB marker afterwards.
                        switch (mov.TipoMedioPago.TipoMPago) {
                            case TipoMPago.TarjetaCredito:

                                // Card movements must carry a payment plan, since both the card
                                // configuration and the comment come from it.
                                if (mov.PlanPagos == null) {
                                    throw new BusinessException(StringUtils.FormatString("El movimiento [{0}] no tiene IDPlanPagos", mov.ID), ExceptionType.ERROR);
                                }

                                ConfiguracionContableTarjetaCredito confContTarjeta = confContTC.Where(x => x.IDTarjetaCredito == mov.PlanPagos.IDTarjetaCredito && x.IDMoneda == mov.IDMoneda).FirstOrDefault();

                                if (confContTarjeta == null || confContTarjeta.CuentaContable == null) {
                                    throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para la Tarjeta de Crédito {0} en Moneda {1}", mov.PlanPagos.TarjetaCredito.Nombre, mov.Moneda), ExceptionType.ERROR);
                                }

                                mainLine.Comentarios += mov.PlanPagos.Nombre;
                                cuentaParaAsignarOV = confContTarjeta.CuentaContable;

                                SetCuentaToAsientoLinea(mainLine, cierreCaja.Caja.Sucursal, confContTarjeta.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);
                                break;

                            case TipoMPago.Vale:

                                ConfiguracionContableVale confContTipoVale = confContVale.Where(x => x.IDTipoDocumento == mov.IDTipoDocVale && x.IDMoneda == mov.IDMoneda).FirstOrDefault();

                                if (confContTipoVale == null || confContTipoVale.CuentaCobro == null) {
                                    throw new BusinessException(StringUtils.FormatString("No se definió  la cuenta contable de cobro para el Tipo de Documento {0} en Moneda {1}", mov.TipoMedioPago, mov.Moneda), ExceptionType.ERROR);
                                }

                                mainLine.Comentarios += "PAGO VALE";

                                cuentaParaAsignarOV = confContTipoVale.CuentaCobro;

                                SetCuentaToAsientoLinea(mainLine, cierreCaja.Caja.Sucursal, confContTipoVale.CuentaCobro, confContEmpresa.NombreAuxiliarSucursales);

                                //Ajusto la cotización si el medio de pago es VALE, ya que lleva IVA y tengo que sacarlo.
                                var impuestoConf = confContImpuesto.FirstOrDefault(x => x.IDMoneda == mov.IDMoneda && x.IDImpuesto == ImpuestoIvaLocal.ID);

                                // Vale amounts include local IVA, so the main line keeps only the
                                // taxable base. For example, 122 at a rate of 22 becomes 122 /
                                // 1.22 = 100.
                                mainLine.ImporteMO = mainLine.ImporteMO / (1 + ((decimal)ImpuestoIvaLocal.Tasa / 100));
                                mainLine.ImporteML = mainLine.ImporteML / (1 + ((decimal)ImpuestoIvaLocal.Tasa / 100));


                                //Para los vales se registra la base imponible y el impuesto por separado, en una linea nueva de asiento.
                                AsientoContableLN lineIVAVale = new AsientoContableLN();
                                // The tax part goes on a separate line on the same side as the
                                // main line. Continuing the example, 100 * 22 / 100 = 22, so base
                                // plus tax gives back the original 122.
                                cabezal.Lineas.Add(lineIVAVale);

                                lineIVAVale.Comentarios = "IVA PAGO VALE";
                                lineIVAVale.CodMoneda = mov.Moneda.Codigo;
                                lineIVAVale.EsDebe = mainLine.EsDebe;
                                lineIVAVale.ImporteMO = (mainLine.ImporteMO * (decimal)ImpuestoIvaLocal.Tasa / 100);
                                lineIVAVale.ImporteML = (mainLine.ImporteML * (decimal)ImpuestoIvaLocal.Tasa / 100);

                                // A missing tax configuration aborts the whole generation with an
                                // error naming the tax and the currency.
                                if (impuestoConf == null) {
                                    throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para el impuesto {0} y la moneda {1}", ImpuestoIvaLocal.Nombre, mov.Moneda.Nombre), ExceptionType.ERROR);
                                }

                                // For vales, the account checked for ORDEN_WEB ends up as the tax
                                // account, not the vale collection account.
                                cuentaParaAsignarOV = impuestoConf.CuentaContable;
                                SetCuentaToAsientoLinea(lineIVAVale, cierreCaja.Caja.Sucursal, impuestoConf.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);

                                break;
                            default:
                                mainLine.Comentarios += mov.TipoMedioPago.Nombre;

                                TipoMedioPagoEmpresa confContMedioPago = confContTipoMedioPago.Where(x => x.IDTipoMedioPago == mov.IDTipoMedioPago && x.IDMoneda == mov.IDMoneda).FirstOrDefault();

                                if (confContMedioPago == null || confContMedioPago.CuentaContable == null) {
                                    throw new BusinessException(StringUtils.FormatString("No se definió  la cuenta contable para el Medio de Pago {0} en Moneda {1}", mov.TipoMedioPago, mov.Moneda), ExceptionType.ERROR);
                                }

                                cuentaParaAsignarOV = confContMedioPago.CuentaContable;

                                SetCuentaToAsientoLinea(mainLine, cierreCaja.Caja.Sucursal, confContMedioPago.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);

                                break;
                        }

                        // Web order and card collection date are appended only when the chosen
                        // account has Dato4 equal to "ORDEN_WEB" and the movement has a document.
                        // Each part is left empty when its value is missing.
                        if (cuentaParaAsignarOV != null
                            && cuentaParaAsignarOV.Dato4 == "ORDEN_WEB"
                            && documento != null) {

                            mainLine.Comentarios += StringUtils.FormatString(" {0} {1}",
                                StringUtils.IsNullOrWhiteSpace(documento.OrdenWeb) ? "" : ("Web:" + documento.OrdenWeb + "."),
                                mov.FacturaMedioPago?.TarjetaCreditoFechaCobro != null ? string.Format("Vto:{0:dd/MM/yyyy}.", mov.FacturaMedioPago.TarjetaCreditoFechaCobro.Value) : "");
                        }

                    }
                }
            }
        }



        /// <summary>
        /// Adds one debtor line to asiento for each recibo that can be read from a movement's Dato6
        /// XML. A negative signed amount marks a recibo elimination. Client classification uses the
        /// two dictionaries passed in as parameters.
        /// </summary>
        private void GenerarLineasRecibosEliminados(List<Moneda> Monedas, ConfiguracionContableEmpresa confContEmpresa, List<ConfContableEmpresaGen> confContEmpresaGen, 
            ArqueoCaja cierreCaja, AsientoContable asiento, List<MovimientoCaja> allMovCaja,
            Dictionary<long, ClienteMayorista> clientesMayoristasRecibos, Dictionary<long, Empleado> empleadosRecibos) {

            //sumo los que tienen xml
            var recibosEliminacion = allMovCaja.Where(x => !string.IsNullOrWhiteSpace(x.Dato6)).ToList();

            // Collects the deserialized recibos. A recibo repeated across movements is added once
            // only when ReciboXML equality treats the copies as equal; otherwise equality is by
            // reference.
            List<ReciboXML> recibos = new List<ReciboXML>();

            foreach (var rxml in recibosEliminacion) {
                try {

                    // Any failure to deserialize or fill a recibo skips that movement silently; it
                    // only breaks into a debugger when one is attached.
                    ReciboXML recibo = ReciboXML.XmlDeserializeFromString(rxml.Dato6);
                    recibo.ValorCotizacion = rxml.Cotizacion;
                    recibo.MontoTotal = recibo.MontoTotal;
                    // A negative signed amount marks the movement as the elimination of a recibo,
                    // which flips the line to the debit side below.
                    recibo.EsMovimientoEliminacion = rxml.MontoConSigno < 0;

                    if (!recibos.Contains(recibo))
                        recibos.Add(recibo);

                } catch {

                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();

                }
            }

            // Distinct client ids of the recibos that were read.
            var idsClientesRecibosElim = recibos.Select(x => x.IDCliente).Distinct().ToList();

            var clientesMayoristasRecibosElim = Context.EmptyClienteMayoristaSet
                .Where(x => idsClientesRecibosElim.Contains(x.IDCliente))
                .ToDictionary(x => x.IDCliente);

            var empleadosRecibosElim = Context.EmptyEmpleadoSet
                .Where(x => idsClientesRecibosElim.Contains(x.IDCliente))
                .ToDictionary(x => x.IDCliente);

            foreach (var recibo in recibos) {

                // The recibo's currency must be in Monedas; First throws otherwise.
                Moneda moneda = Monedas.Where(x => x.IDMoneda == recibo.IDMoneda).First();
                AsientoContableLN lineaAsientoCcFisica;
                TipoCuentaContableGeneral tipoCCB;

                ClienteMayorista cliMay = null;
                Empleado emp = null;

                // Classification order is wholesale client first, then employee, then retail. That
                // order decides which general debtor account is used.
                if (clientesMayoristasRecibos.TryGetValue(recibo.IDCliente, out cliMay)) {
                    tipoCCB = TipoCuentaContableGeneral.DEUDORES_VARIOS_MAYORISTA;
                } else if (empleadosRecibos.TryGetValue(recibo.IDCliente, out emp)) {
                    tipoCCB = TipoCuentaContableGeneral.DEUDORES_VARIOS_EMPLEADOS;
                } else {
                    tipoCCB = TipoCuentaContableGeneral.DEUDORES_VARIOS_RETAIL;
                }

                lineaAsientoCcFisica = new AsientoContableLN();
                CuentaContable ccB = GetCuentaGen(confContEmpresaGen, tipoCCB, moneda, true);
                SetCuentaToAsientoLinea(lineaAsientoCcFisica, cierreCaja.Caja.Sucursal, ccB, confContEmpresa.NombreAuxiliarSucursales);
                // A "SIN_APERTURA" cost-center marker on the account clears CC. Otherwise
                // wholesale clients use their accounting number and employees their employee
                // number. Retail recibos keep whatever CC SetCuentaToAsientoLinea set.
                if (ccB.NumeroCentroCostos.EqualsIgnoreCaseTrimmed("SIN_APERTURA")) {
                    lineaAsientoCcFisica.CC = "";
                } else if (cliMay != null) {
                    lineaAsientoCcFisica.CC = cliMay.NroClienteContabilidad;
                } else if (emp != null) {
                    lineaAsientoCcFisica.CC = emp.NumeroEmpleado.ToString() ?? "";
                }

                //Detalle linea asiento.
                lineaAsientoCcFisica.Comentarios = (recibo.EsMovimientoEliminacion ? "ELIMINACION Recibo " : "(Recibo) ")
                    + Documento.GetSerieYNumero(recibo.SerieInterna, recibo.NumeroInterno) + " "
                    + (cliMay != null ? cliMay.EmpresaCliente : "CLIENTE RETAIL");

                // Elimination recibos debit the debtor account, while ordinary recibos credit it.
                lineaAsientoCcFisica.EsDebe = recibo.EsMovimientoEliminacion;
                lineaAsientoCcFisica.CodMoneda = moneda.Codigo;
                lineaAsientoCcFisica.ImporteMO = recibo.MontoTotal;
                // The XML amount is converted with the movement's exchange rate, so 300 at a rate
                // of 40 gives 12000.
                lineaAsientoCcFisica.ImporteML = recibo.MontoTotal * recibo.ValorCotizacion;
                asiento.Lineas.Add(lineaAsientoCcFisica);
            }
        }
    }
}
