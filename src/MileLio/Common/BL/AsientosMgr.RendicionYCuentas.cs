/*
 * Turns a cash count into the lines of an accounting entry and resolves the ledger account, cost
 * center and auxiliary for each line. AgregarLineasAsientoRendicion goes through each counted
 * value. It sets the value's side and its amounts in original and local currency. It then finds a
 * configuration by payment type or by manual cash movement and passes that configuration's account
 * to SetCuentaToAsientoLinea. GetConfiguracionUG looks up a management-unit configuration from the
 * most specific match to the least and climbs to parent units. LogLine writes a message to the
 * console and, if a file is given, appends it there too.
 */
using MileLio.AsientosCommon;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {
        #region Private Methods

        /// <summary>
        /// Adds one line to asiento.Lineas for each value in cierreCaja.Valores, plus an extra VAT
        /// line for each voucher value. It stops at the first value whose configuration is missing
        /// and throws a BusinessException; lines added before that point stay in asiento.
        /// </summary>
        private static void AgregarLineasAsientoRendicion(
            List<ConfiguracionContableTarjetaCredito> confContTC,
            List<ConfiguracionContableVale> configContVale,
            List<TipoMedioPagoEmpresa> confContTipoMedioPago,
            List<TipoMovimientoCajaEmpresa> confContMovCaja,
            List<ImpuestoEmpresa> confContImpuesto,
            ArqueoCaja cierreCaja, bool esArqueoCierre,
            AsientoContable asiento, ConfiguracionContableEmpresa confContEmpresa,
            Impuesto ImpuestoIvaLocal
        )
        {
            var debHaber = esArqueoCierre; // es Debe si es arqueo de Cierre, caso contrario es Haber

            foreach (var valorArqueo in cierreCaja.Valores)
            {

                AsientoContableLN lineaValor = new AsientoContableLN();
                // The line is added to the entry before its account is found, so if a later check
                // throws, asiento already holds this line without an account.
                asiento.Lineas.Add(lineaValor);

                lineaValor.Comentarios = valorArqueo.Nombre;
                lineaValor.EsDebe = debHaber;

                lineaValor.CodMoneda = valorArqueo.Moneda.Codigo;

                // A closing count posts the counted real amount; any other count posts the
                // theoretical amount.
                if (esArqueoCierre)
                    lineaValor.ImporteMO = valorArqueo.MontoReal;
                else
                    lineaValor.ImporteMO = valorArqueo.MontoTeorico;

                // A negative amount goes to the opposite side as its absolute value. For example,
                // a closing value with MontoReal -50 starts on the debit side and ends up as a
                // credit of 50.
                if (lineaValor.ImporteMO < 0)
                {
                    lineaValor.EsDebe = !lineaValor.EsDebe;
                    lineaValor.ImporteMO = Math.Abs(lineaValor.ImporteMO);
                }

                // The rate is derived from the pair of amounts. MontoReal 100 with MontoRealML
                // 4000 gives 40. Equal nonzero amounts give 1. When MontoReal is 0 the theoretical
                // pair is used instead, and when both local amounts are 0 the rate is 0.
                decimal tipoCambio;
                // Si son iguales es porque ya se estan pasando los valores en ML, entonces no hay que hacer la conversion
                if (valorArqueo.MontoRealML != 0 && valorArqueo.MontoRealML == valorArqueo.MontoReal)
                    tipoCambio = 1;
                else if (valorArqueo.MontoReal != 0)
                    tipoCambio = valorArqueo.MontoRealML / valorArqueo.MontoReal;
                else if (valorArqueo.MontoTeoricoML != 0)
                    tipoCambio = valorArqueo.MontoTeoricoML / valorArqueo.MontoTeorico;
                else
                    tipoCambio = 0;

                // A closing count takes the local amount as stored. Otherwise the absolute
                // theoretical amount is converted: 100 at rate 40 gives 4000.
                if (esArqueoCierre)
                {
                    lineaValor.ImporteML = Math.Abs(valorArqueo.MontoRealML);
                }
                else
                {
                    lineaValor.ImporteML = Math.Abs(valorArqueo.MontoTeorico) * tipoCambio;
                }


                // MEDIO values are payment means and are matched by payment type; all other values
                // are manual cash movements.
                if (valorArqueo.TipoValorArqueo == TipoValorArqueo.MEDIO)
                {
                    if (valorArqueo.TipoMedioPago.TipoMPago == TipoMPago.TarjetaCredito)
                    {
                        if (valorArqueo.PlanPagos == null)
                        {
                            throw new BusinessException(StringUtils.FormatString("El valor arqueo [{0}] no tiene IDPlanPagos", valorArqueo.ID), ExceptionType.ERROR);
                        }

                        // The card configuration must match both the card of the value's payment
                        // plan and its currency. The first match is used.
                        ConfiguracionContableTarjetaCredito confContTarjeta =
                            confContTC.Where(x => x.IDTarjetaCredito == valorArqueo.PlanPagos.IDTarjetaCredito && x.IDMoneda == valorArqueo.IDMoneda).FirstOrDefault();

                        if (confContTarjeta == null || confContTarjeta.CuentaContable == null)
                        {
                            throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para la Tarjeta de Crédito {0} en Moneda {1}",
                                valorArqueo.PlanPagos.TarjetaCredito.Nombre, valorArqueo.Moneda), ExceptionType.ERROR);
                        }

                        SetCuentaToAsientoLinea(lineaValor, cierreCaja.Caja.Sucursal, confContTarjeta.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);
                    }
                    else if (valorArqueo.TipoMedioPago.TipoMPago == TipoMPago.Vale)
                    {
                        // The voucher configuration is matched by document type and currency, and
                        // its collection account (CuentaCobro) is used rather than a general
                        // account.
                        ConfiguracionContableVale confContVale =
                            configContVale.Where(x => x.IDTipoDocumento == valorArqueo.IDTipoDocVale && x.IDMoneda == valorArqueo.IDMoneda).FirstOrDefault();

                        if (confContVale == null || confContVale.CuentaCobro == null)
                        {
                            throw new BusinessException(StringUtils.FormatString("No se definió  la cuenta contable de cobro para el Tipo de Documento {0} en Moneda {1}",
                                valorArqueo.TipoMedioPago, valorArqueo.Moneda), ExceptionType.ERROR);
                        }

                        SetCuentaToAsientoLinea(lineaValor, cierreCaja.Caja.Sucursal, confContVale.CuentaCobro, confContEmpresa.NombreAuxiliarSucursales);

                        // Crear la contraLinea de IVA CUE
                        ImpuestoEmpresa confContaImp = confContImpuesto.FirstOrDefault(x => x.IDMoneda == valorArqueo.IDMoneda
                            && x.IDImpuesto == ImpuestoIvaLocal.ID);


                        // Takes VAT out of the gross amounts. With Tasa 22, a gross of 122 becomes
                        // a net of 100.
                        lineaValor.ImporteMO = lineaValor.ImporteMO / ((decimal)1 + ((decimal)ImpuestoIvaLocal.Tasa / (decimal)100));
                        lineaValor.ImporteML = lineaValor.ImporteML / ((decimal)1 + ((decimal)ImpuestoIvaLocal.Tasa / (decimal)100));

                        // The VAT line goes on the same side as the net line. Its amount is net
                        // times rate over 100, so 100 at 22 gives 22, and net plus VAT returns to
                        // the original 122, apart from decimal rounding.
                        AsientoContableLN asientoLnIVA_CUE = new AsientoContableLN();
                        asiento.Lineas.Add(asientoLnIVA_CUE);

                        asientoLnIVA_CUE.Comentarios = "IVA Ventas Señas";
                        asientoLnIVA_CUE.CodMoneda = valorArqueo.Moneda.Codigo;
                        asientoLnIVA_CUE.EsDebe = lineaValor.EsDebe;
                        asientoLnIVA_CUE.ImporteMO = lineaValor.ImporteMO * (decimal)ImpuestoIvaLocal.Tasa / (decimal)100;
                        asientoLnIVA_CUE.ImporteML = lineaValor.ImporteML * (decimal)ImpuestoIvaLocal.Tasa / (decimal)100;

                        // This check runs after the VAT line has been added and its amounts set. A
                        // missing tax configuration therefore leaves that line in the entry
                        // without an account.
                        if (confContaImp == null)
                        {
                            throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para el impuesto {0} y la moneda {1}",
                                "IVA URUGUAY", valorArqueo.Moneda.Nombre), ExceptionType.ERROR);
                        }

                        SetCuentaToAsientoLinea(asientoLnIVA_CUE, cierreCaja.Caja.Sucursal, confContaImp.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);

                    }
                    else
                    {
                        // Payment types that are neither card nor voucher use the company's
                        // per-type, per-currency payment means configuration.
                        TipoMedioPagoEmpresa confTC =
                        confContTipoMedioPago.Where(x => x.IDTipoMedioPago == valorArqueo.IDTipoMedioPago && x.IDMoneda == valorArqueo.IDMoneda).FirstOrDefault();

                        if (confTC == null || confTC.CuentaContable == null)
                            throw new BusinessException(StringUtils.FormatString("No se definió  la cuenta contable para el Medio de Pago {0} en Moneda {1}", valorArqueo.TipoMedioPago, valorArqueo.Moneda),
                                ExceptionType.ERROR);

                        SetCuentaToAsientoLinea(lineaValor, cierreCaja.Caja.Sucursal, confTC.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);
                    }
                }
                else
                {
                    // The lookup uses IDTipoMovCajaManual before the navigation property
                    // TipoMovCajaManual is checked below. The error for a missing movement type
                    // therefore takes precedence over the error for a missing account.
                    TipoMovimientoCajaEmpresa confTMC =
                        confContMovCaja.Where(x => x.IDTipoMovimientoCaja == valorArqueo.IDTipoMovCajaManual && x.IDMoneda == valorArqueo.IDMoneda).FirstOrDefault();

                    if (valorArqueo.TipoMovCajaManual == null)
                    {
                        throw new BusinessException("Error en los datos: El valor arqueo ID [" + valorArqueo.ID + "] " + valorArqueo.Nombre + " no tiene seteado el tipo de movimiento de caja",
                            ExceptionType.ERROR);
                    }
                    if (confTMC == null || confTMC.CuentaContable == null)
                        throw new BusinessException("No se encontró la cuenta contable para el Tipo de Movimiento de Caja " + valorArqueo.TipoMovCajaManual, ExceptionType.ERROR);

                    SetCuentaToAsientoLinea(lineaValor, cierreCaja.Caja.Sucursal, confTMC.CuentaContable, confContEmpresa.NombreAuxiliarSucursales);
                }
            }
        }

        /// <summary>
        /// Fills Cta, CC and Auxiliar on the line from the account and the branch. Where neither
        /// the account nor its flags supply a CC or an auxiliary, those fields are left as they
        /// were.
        /// </summary>
        private static void SetCuentaToAsientoLinea(AsientoContableLN linea, Sucursal sucursal, CuentaContable cuenta, string NombreAuxiliarSucursales)
        {
            // A '#' in a configured number is replaced by the branch's number. For example, CC
            // "10#" with Cont_Nro_CC "05" becomes "1005".
            string REEMPLAZO_CONSIGNA = "#";

            if (cuenta == null)
            {
                // The debugger break happens only when a debugger is attached; the exception is
                // thrown either way.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

                throw new ArgumentNullException("cuenta");
            }

            linea.Cta = cuenta.Codigo;

            // CENTRO DE COSTO
            // Primero se revisa si la cuenta tiene un centro de costo fijo, si lo tiene se usa ese, 
            // caso contrario se ve si esta marcada para mover por CC de la sucursal y se usa el de la misma,
            // y si no esta marcada, no hay CC.
            if (!StringUtils.IsNullOrWhiteSpace(cuenta.NumeroCentroCostos))
            {
                // A fixed number on the account takes precedence. The branch's own CC is used only
                // when the account has no number and MuevePorCCSucursal is set.
                linea.CC = cuenta.NumeroCentroCostos.Replace(REEMPLAZO_CONSIGNA, sucursal.Cont_Nro_CC);
            }
            else if (cuenta.MuevePorCCSucursal)
                linea.CC = sucursal.Cont_Nro_CC;


            // AUXILIAR
            // Mismo criterio que para el CC
            if (!StringUtils.IsNullOrWhiteSpace(cuenta.NumeroAuxiliar))
            {
                // A fixed auxiliary takes its name from the account. A branch-driven auxiliary
                // takes the company-wide NombreAuxiliarSucursales name instead.
                linea.Auxiliar = cuenta.NumeroAuxiliar.Replace(REEMPLAZO_CONSIGNA, sucursal.Cont_Nro_Aux);
                linea.NombreAuxiliar = cuenta.NombreAuxiliar;
            }
            else if (cuenta.MuevePorAuxSucursal)
            {
                linea.Auxiliar = sucursal.Cont_Nro_Aux;
                linea.NombreAuxiliar = NombreAuxiliarSucursales;
            }
        }

        /// <summary>
        /// The search order is: this unit with the exact quality, then this unit with no quality,
        /// then the parent unit. Entries with no unit are checked only once the chain reaches a
        /// unit without a parent. Every step requires matching IDImpuestoIVA and EsSaldo, and the
        /// first match at each step wins.
        /// </summary>
        private static ConfiguracionContableUnidadGestion GetConfiguracionUG(UnidadGestion UG,
            EntityID<Calidad> idCalidad, EntityID<Impuesto> idImpuestoIVA, bool esSaldo,
            List<ConfiguracionContableUnidadGestion> confContUGMoneda)
        {


            ConfiguracionContableUnidadGestion confContUG =
                        confContUGMoneda.Where(x => x.IDUnidadGestion == UG.ID && x.IDCalidad == idCalidad.ID
                       && x.IDImpuestoIVA == idImpuestoIVA.ID && x.EsSaldo == esSaldo)
                        .FirstOrDefault();

            if (confContUG != null)
                return confContUG;

            confContUG =
                        confContUGMoneda.Where(x => x.IDUnidadGestion == UG.ID && x.Calidad == null
                       && x.IDImpuestoIVA == idImpuestoIVA.ID && x.EsSaldo == esSaldo)
                        .FirstOrDefault();

            if (confContUG != null)
                return confContUG;

            // Only root units fall back to entries with no unit, first with the exact quality and
            // then with none. If none of these match, the result is null.
            if (UG.UnidadGestionPadre == null)
            {
                confContUG =
                        confContUGMoneda.Where(x => x.UnidadGestion == null && x.IDCalidad == idCalidad.ID
                       && x.IDImpuestoIVA == idImpuestoIVA.ID && x.EsSaldo == esSaldo)
                        .FirstOrDefault();

                if (confContUG != null)
                    return confContUG;

                confContUG =
                    confContUGMoneda.Where(x => x.UnidadGestion == null && x.Calidad == null
                   && x.IDImpuestoIVA == idImpuestoIVA.ID && x.EsSaldo == esSaldo)
                    .FirstOrDefault();

                if (confContUG != null)
                    return confContUG;

                return null;
            }
            else
            {
                // The recursion goes one level per ancestor, so a deep unit is tried only after
                // all the more specific matches of its own level have failed.
                return GetConfiguracionUG(UG.UnidadGestionPadre, idCalidad, idImpuestoIVA, esSaldo,
                  confContUGMoneda);
            }

        }

        /// <summary>
        /// Writes the message to the console on every call. When a log file is given, each call
        /// opens the file, appends the message and closes it again.
        /// </summary>
        private static void LogLine(string message, string logFile = null)
        {
            Console.WriteLine(message);

            if (!StringUtils.IsNullOrWhiteSpace(logFile))
            {
                try
                {
                    using (StreamWriter sw = File.AppendText(logFile))
                    {
                        sw.WriteLine(message);
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch (Exception ex)
                {
                    // If the file write fails, the error and the message are printed, so the
                    // message appears twice on the console.
                    Console.WriteLine(StringUtils.FormatString("No se pudo escribir en el archivo {0}" + Environment.NewLine +
                        "{1}", logFile, ex.Message));
                    Console.WriteLine(message);
                }
            }

        }

        #endregion


        /// <summary>
        /// Holds a document's web order, internal series and number, and tTipo. The internal
        /// setters limit assignment to this assembly.
        /// </summary>
        private class DocumentoData
        {
            public string OrdenWeb { get; internal set; }
            public string SerieInterna { get; internal set; }
            public long NumeroInterno { get; internal set; }
            public int tTipo { get; internal set; }
        }
    }
}
