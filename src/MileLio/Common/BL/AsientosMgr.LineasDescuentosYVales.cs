/*
 * Builds journal entry lines (AsientoContableLN) for a cash register's closing entry:
 * exchange-difference lines, discount lines with their VAT, and voucher lines with their VAT. It
 * also has a wrapper that runs the rendition step for the opening count and then for the closing
 * count. Accounts come from configuration lists passed in by the caller, and a missing account
 * raises a BusinessException. Each line picks debit or credit from the sign of its amount, with
 * the side flipped for returns or purchases. Amounts are stored as absolute values, and the local
 * amount is the original amount times the rate. AgregarLineasDifCambio adds its lines to
 * asiento.Lineas itself, while the other builders return one line for the caller to add.
 */
using MileLio.AsientosCommon;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {
        /// <summary>
        /// Returns the account of the first configuration that matches both the account type and
        /// the currency ID. If there is no match, or the matching entry has a null account, and
        /// throwException is true, it throws a BusinessException naming the type and currency.
        /// Types without a message case throw ErrorDeProgramacionException instead. With
        /// throwException false the caller gets null and must handle it.
        /// </summary>
        private CuentaContable GetCuentaGen(List<ConfContableEmpresaGen> allConfEmpresaGen, TipoCuentaContableGeneral tipoCuenta, Moneda moneda, bool throwException = true)
        {
            var res = allConfEmpresaGen.Where(x => x.TipoCuenta == tipoCuenta && x.IDMoneda == moneda.ID).Select(x => x.CuentaContable).FirstOrDefault();
            if (res == null && throwException)
            {
                switch (tipoCuenta)
                {
                    case TipoCuentaContableGeneral.REDONDEOS:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de REDONDEOS para la moneda {0}", moneda.Nombre));
					case TipoCuentaContableGeneral.RECARGOS:
						throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de RECARGOS para la moneda {0}", moneda.Nombre));
					case TipoCuentaContableGeneral.DEUDORES_VARIOS_EMPLEADOS:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de DEUDORES_VARIOS_EMPLEADOS para la moneda {0}", moneda.Nombre));
                    case TipoCuentaContableGeneral.DEUDORES_VARIOS_MAYORISTA:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de DEUDORES_VARIOS_MAYORISTA para la moneda {0}", moneda.Nombre));
                    case TipoCuentaContableGeneral.DEUDORES_VARIOS_RETAIL:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de DEUDORES_VARIOS_RETAIL para la moneda {0}", moneda.Nombre));
                    case TipoCuentaContableGeneral.DIF_CAMBIO_GANADA:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de DIF_CAMBIO_GANADA para la moneda {0}", moneda.Nombre));
                    case TipoCuentaContableGeneral.DIF_CAMBIO_PERDIDA:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de DIF_CAMBIO_PERDIDA para la moneda {0}", moneda.Nombre));
                    case TipoCuentaContableGeneral.ACREEDORES_VARIOS:
                        throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable de ACREEDORES_VARIOS para la moneda {0}", moneda.Nombre));
                    default:
                        throw new ErrorDeProgramacionException(StringUtils.FormatString("Falta el error para el tipo de Cuenta {0}", tipoCuenta));
                }
            }
            return res;
        }

        private void AgregarLineasDifCambio(ArqueoCaja apertura, ArqueoCaja cierreCaja, AsientoContable asiento, List<MovimientoCaja> movimientosCaja, ConfiguracionContableEmpresa confContEmpresa, Moneda MonedaLocal, List<ConfContableEmpresaGen> confContableEmpresaGen)
        {
            // Currencies to check are those with movements at a rate other than 1, plus those
            // whose opening theoretical local amount differs from the original amount.
            List<Moneda> monedas = movimientosCaja.Where(x => x.Cotizacion != 1).Select(x => x.Moneda).Distinct().ToList();
            monedas.AddRange(apertura.Valores.Where(x => x.MontoTeoricoML != x.MontoTeorico).Select(x => x.Moneda).Distinct());

            // Distinct is applied again so a currency found by both queries is processed once.
            foreach (Moneda moneda in monedas.Distinct().ToList())
            {
                try
                {
                    // The opening rate is the local total divided by the original total of the
                    // real amounts, for example 4000 / 100 = 40.
                    decimal MontoML = apertura.Valores.Where(x => x.IDMoneda == moneda.ID).SumIfAny(x => x.MontoRealML);
                    decimal Monto = apertura.Valores.Where(x => x.IDMoneda == moneda.ID).SumIfAny(x => x.MontoReal);
                    decimal cotizacionApertura = 0;
                    if (Monto != 0)
                    {
                        cotizacionApertura = MontoML / Monto;
                    }
                    else
                    {
                        // With no opening amount, the rate of the earliest movement in that
                        // currency is used instead; First throws InvalidOperationException when
                        // there is none, and the catch below handles it.
                        cotizacionApertura = movimientosCaja.OrderBy(x => x.FechaCreacion).First(x => x.IDMoneda == moneda.ID).Cotizacion;
                    }

                    // The closing rate is derived the same way, falling back to the latest
                    // movement's rate when the closing amount is zero.
                    decimal montoMLCierre = cierreCaja.Valores.Where(x => x.IDMoneda == moneda.ID).SumIfAny(x => x.MontoRealML);
                    decimal montoCierre = cierreCaja.Valores.Where(x => x.IDMoneda == moneda.ID).SumIfAny(x => x.MontoReal);
                    decimal cotizacionCierre = 0;
                    if (montoCierre != 0)
                    {
                        cotizacionCierre = montoMLCierre / montoCierre;
                    }
                    else
                    {
                        cotizacionCierre = movimientosCaja.OrderByDescending(x => x.FechaCreacion).First(x => x.IDMoneda == moneda.ID).Cotizacion;
                    }

                    decimal difDeCambio = cotizacionCierre - cotizacionApertura;
                    // Only movements booked at exactly the opening rate are added to the base, so
                    // movements at other rates add nothing to the difference.
                    decimal movimientosCambioCotizacion = movimientosCaja.Where(x => x.IDMoneda == moneda.ID).Where(x => x.Cotizacion == cotizacionApertura).Sum(x => x.MontoConSigno);
                    // Example: opening 100 at rate 40, movements at rate 40 summing +50, closing
                    // rate 42 gives (100 + 50) * 2 = 300, a gain.
                    decimal difCambio = (Monto + movimientosCambioCotizacion) * difDeCambio;

                    // A zero difference produces no line.
                    if (difCambio != 0)
                    {
                        AsientoContableLN linea = new AsientoContableLN();
                        // A positive difference uses the gain account and a negative one uses the
                        // loss account; either lookup throws if that currency has no account
                        // configured.
                        CuentaContable difCuenta = difCambio > 0 ? GetCuentaGen(confContableEmpresaGen, TipoCuentaContableGeneral.DIF_CAMBIO_GANADA, moneda) : GetCuentaGen(confContableEmpresaGen, TipoCuentaContableGeneral.DIF_CAMBIO_PERDIDA, moneda);

                        SetCuentaToAsientoLinea(linea, cierreCaja.Caja.Sucursal, difCuenta, confContEmpresa.NombreAuxiliarSucursales);
                        linea.Comentarios = StringUtils.FormatString("DIF. CAMBIO {0}", difCambio > 0 ? "GANADA" : "PERDIDA");
                        // A loss is booked as a debit and a gain as a credit.
                        linea.EsDebe = difCambio < 0;
                        // The line is in local currency, so the original and local amounts are
                        // both the absolute difference.
                        linea.CodMoneda = MonedaLocal.Codigo;
                        linea.ImporteMO = Math.Abs(difCambio);
                        linea.ImporteML = Math.Abs(difCambio);
                        asiento.Lineas.Add(linea);
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // The InvalidOperationException from the rate fallback is rethrown as a
                    // general Exception that carries the currency name and movement count, with
                    // the original kept as the inner exception.
                    throw new Exception
                    (
                        StringUtils.FormatString
                        (
                            "Error al intentar obtener la Cotización de la moneda {0}. Es posible que esto se deba a que aún faltan movimientos de caja por sincronizar. Cantidad de Movimientos de Caja ahora {1}",
                            moneda.Nombre,
                            movimientosCaja.Count
                        ),
                        ex
                    );
                }
            }
        }




        /// <summary>
        /// Tax is the absolute discount times the rate over 100, for example 200 * 22 / 100 = 44. A
        /// zero result returns null, so callers must skip null lines.
        /// </summary>
        private static AsientoContableLN GenerarLineaIVADescuento(Moneda monedaVta, List<ImpuestoEmpresa> confContImpuesto, decimal TotalMontoDescuento, decimal ValorCotizacion, decimal ImpuestoTasa, long IDImpuestoIVA, bool TipoDocumento_EsDevolucion, Sucursal sucursal, string NombreAuxiliarSucursales, string comentarios, bool esVenta)
        {
            decimal MontoImpuestoDescuento = Math.Abs(TotalMontoDescuento) * ImpuestoTasa / 100;
            if (MontoImpuestoDescuento == 0)
            {
                return null;
            }
            AsientoContableLN lin = new AsientoContableLN();

            // The discount sign is flipped for returns, and a positive result is a debit for
            // sales. Purchases invert the side, so a 200 discount on a return is a credit for a
            // sale and a debit for a purchase.
            decimal MontoNCriterioVenta = TotalMontoDescuento * (TipoDocumento_EsDevolucion ? -1 : 1);
            lin.EsDebe = MontoNCriterioVenta > 0;

            if (!esVenta)
            {
                lin.EsDebe = !lin.EsDebe;
            }

            // The tax account is matched by sale currency and VAT tax ID, and a missing match
            // raises a BusinessException.
            ImpuestoEmpresa impEmp = confContImpuesto.FirstOrDefault(x => x.IDMoneda == monedaVta.ID && x.IDImpuesto == IDImpuestoIVA);
            if (impEmp == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para el impuesto ID: {0} y la moneda {1}", IDImpuestoIVA, monedaVta.Nombre));
            }

            // Sales use the tax's sales account and purchases use its purchases account.
            CuentaContable CuentaContIVA = esVenta ? impEmp.CuentaContable : impEmp.CuentaContableCompras;
            SetCuentaToAsientoLinea(lin, sucursal, CuentaContIVA, NombreAuxiliarSucursales);

            // An account with code "0" stops an attached debugger and has no effect otherwise.
            if (CuentaContIVA.Codigo == "0" && System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
            lin.Comentarios = comentarios;

            lin.CodMoneda = monedaVta.Codigo;
            lin.ImporteMO = MontoImpuestoDescuento;
            // The local amount uses the rate unrounded, unlike GenerarLineaDescuento.
            lin.ImporteML = lin.ImporteMO * ValorCotizacion;
            return lin;
        }

        /// <summary>
        /// Uses the same debit/credit rule as the VAT discount line but never returns null, so a
        /// zero discount still yields a line with zero amounts.
        /// </summary>
        private static AsientoContableLN GenerarLineaDescuento(ConfiguracionContableEmpresa confContEmpresa, CuentaContable cuentaContable, Sucursal sucursal, bool TipoDocumento_EsDevolucion, decimal TotalMontoDescuento, decimal ValorCotizacion, Moneda monedaVta, string comentarios, bool esVenta)
        {
            AsientoContableLN lin = new AsientoContableLN();
            decimal MontoNCriterioImpuesto = TotalMontoDescuento * (TipoDocumento_EsDevolucion ? -1 : 1);
            lin.EsDebe = MontoNCriterioImpuesto > 0;

            if (!esVenta)
            {
                lin.EsDebe = !lin.EsDebe;
            }

            SetCuentaToAsientoLinea(lin, sucursal, cuentaContable, confContEmpresa.NombreAuxiliarSucursales);
            lin.CodMoneda = monedaVta.Codigo;
            lin.ImporteMO = Math.Abs(TotalMontoDescuento);
            // The rate is rounded to two decimals before multiplying, for example 40.456 becomes
            // 40.46, so a 200 discount gives 8092.
            lin.ImporteML = lin.ImporteMO * Math.Round(ValorCotizacion, 2);
            lin.Comentarios = comentarios;
            return lin;
        }

        /// <summary>
        /// The voucher's currency is found with First, which throws if the list lacks it. The
        /// account configuration is matched by voucher document type and currency, and a missing
        /// configuration or a missing issue account raises a BusinessException.
        /// </summary>
        private static AsientoContableLN GetLineaAsientoVale(Vale vale, List<Moneda> monedas, List<ConfiguracionContableVale> configContVale, Sucursal sucursal, decimal valorCotizacion, ConfiguracionContableEmpresa confContEmpresa, bool esDevolucion)
        {
            Moneda monedaVale = monedas.Where(x => x.IDMoneda == vale.IDMoneda).First();
            ConfiguracionContableVale confContVale = configContVale.Where(x => x.IDTipoDocumento == vale.IDTipoDocumento && x.IDMoneda == vale.IDMoneda).FirstOrDefault();

            if (confContVale == null || confContVale.CuentaEmision == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se definió  la cuenta contable de emisión para el Tipo de Vale {0} en Moneda {1}", vale.TipoDocumento, monedaVale));
            }

            AsientoContableLN linVenta = new AsientoContableLN();

            SetCuentaToAsientoLinea(linVenta, sucursal, confContVale.CuentaEmision, confContEmpresa.NombreAuxiliarSucursales);

            linVenta.Comentarios = vale.TipoDocumento.Nombre;
            // A negative net amount is a debit; a return flips the side. The stored amount is the
            // absolute net value.
            linVenta.EsDebe = vale.MontoSinIVA < 0;
            if (esDevolucion)
            {
                linVenta.EsDebe = !linVenta.EsDebe;
            }


            linVenta.CodMoneda = monedaVale.Codigo;
            linVenta.ImporteMO = Math.Abs(vale.MontoSinIVA);
            // The local amount uses the rate supplied by the caller as is.
            linVenta.ImporteML = linVenta.ImporteMO * valorCotizacion;

            return linVenta;
        }

        /// <summary>
        /// Builds the tax part of a voucher using the tax's sales account and a fixed comment. It
        /// throws a BusinessException when no account is configured for the voucher's tax and
        /// currency.
        /// </summary>
        private static AsientoContableLN GetLineaAsientoValeIVA(Vale vale, List<Moneda> monedas, List<ImpuestoEmpresa> confContImpuesto, Sucursal sucursal, decimal valorCotizacion, ConfiguracionContableEmpresa confContEmpresa, bool esDevolucion)
        {
            CuentaContable cuentaContIVA;

            AsientoContableLN lin = new AsientoContableLN();
            Moneda monedaVale = monedas.Where(x => x.IDMoneda == vale.IDMoneda).First();

            ImpuestoEmpresa impEmp = confContImpuesto.Where(x => x.IDMoneda == vale.IDMoneda && x.IDImpuesto == vale.IDImpuestoIVA).FirstOrDefault();
            if (impEmp == null)
            {
                throw new BusinessException(StringUtils.FormatString("No se definió la cuenta contable para el impuesto {0} y la moneda {1}", vale.ImpuestoIVA.Nombre, monedas.Single(x => x.ID == vale.IDMoneda).Nombre));
            }

            cuentaContIVA = impEmp.CuentaContable;

            SetCuentaToAsientoLinea(lin, sucursal, cuentaContIVA, confContEmpresa.NombreAuxiliarSucursales);
            lin.Comentarios = "IVA Ventas Señas";
            // Same side rule as the voucher's net line, applied to the tax amount, with returns
            // flipping the side.
            lin.EsDebe = vale.MontoImpuestos < 0;
            if (esDevolucion)
            {
                lin.EsDebe = !lin.EsDebe;
            }

            lin.CodMoneda = monedaVale.Codigo;
            lin.ImporteMO = Math.Abs(vale.MontoImpuestos);
            lin.ImporteML = lin.ImporteMO * valorCotizacion;
            return lin;
        }

        /// <summary>
        /// Runs the single-count overload twice on the same entry, first for the opening count with
        /// false and then for the closing count with true, so the opening is handled before the
        /// closing.
        /// </summary>
        private static void AgregarLineasAsientoRendicion(List<ConfiguracionContableTarjetaCredito> confContTC, List<ConfiguracionContableVale> configContVale, List<TipoMedioPagoEmpresa> confContTipoMedioPago, List<TipoMovimientoCajaEmpresa> confContMovCaja, List<ImpuestoEmpresa> confContImpuesto, ArqueoCaja apertura, ArqueoCaja cierreCaja, AsientoContable asiento, ConfiguracionContableEmpresa confContEmpresa, Impuesto ImpuestoIvaLocal)
        {
            AgregarLineasAsientoRendicion(confContTC, configContVale, confContTipoMedioPago, confContMovCaja, confContImpuesto, apertura, false, asiento, confContEmpresa, ImpuestoIvaLocal);
            AgregarLineasAsientoRendicion(confContTC, configContVale, confContTipoMedioPago, confContMovCaja, confContImpuesto, cierreCaja, true, asiento, confContEmpresa, ImpuestoIvaLocal);
        }
    }
}
