/*
 * Turns cash-register closings into accounting entry files. Two public overloads pick the
 * closings: one takes every closing of a company, optionally limited to one day, and the other
 * takes a single closing by id. Both hand the closings to GenerarAsientosPrivate. That method
 * loads the company's accounting setup once, then asks GenerarAsiento for the entries of each
 * closing and writes each entry to a CSV file. Entries that do not balance go to a No_Balancean
 * subfolder. It can stamp each closing with the date it was passed to accounting, and it returns
 * counts of processed and failed closings plus an error text.
 */
using MileLio.AsientosCommon;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    #region "Gestion de Cierre de Caja"
    internal partial class AsientosMgr : BLManager
    {
        /// <summary>
        ///   Cifras del redondeo en la generación de asientos.
        /// </summary>
        const Int32 CIFRAS_REDONDEO = 2;

        /// <summary>
        /// Used in the file names of sales and purchase document entries, ahead of the document id.
        /// </summary>
        const String PREFIX_DOCUMENTO = "DOC";

        const String PREFIX_MOV_MANUAL = "MOV";

        /// <summary>
        /// The debugger steps over this constructor, which only forwards the context, user, company
        /// and branch to BLManager.
        /// </summary>
        [DebuggerStepThrough]
        internal AsientosMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal) { }

        /// <summary>
        /// Metodo generador de asientos contables a partir de los cierres de caja de una empresa.
        /// </summary>
        /// <param name="outputDir">directorio donde se grabaran los archivos</param>
        /// <param name="actualizarFechaPasajeContabilidad">otulizar la actualizacion de fecha de paso a contabilidad o no</param>
        /// <param name="fieldSeparator">separados de campos</param>
        internal Tuple<int, int, String> GenerarAsientos(EntityID<Empresa> idEmpresa, Nullable<DateTime> fechaProcesar, Boolean forzarRegeneracion, 
            String outputDir, String logFile, Boolean actualizarFechaPasajeContabilidad, Char fieldSeparator, Boolean incluirFiltaRotulos, 
            Int32 maxDifRedondeoInternoAutomatico, Boolean eliminarAsientosVacios)
        {
            // With a date given, the query's already-posted test is bypassed, so every closing of
            // that day is processed again even if FechaPasajeContabilidad is set. The day filter
            // uses strict bounds on the opening's Fecha. Without a date, only closings never
            // posted are taken, unless forzarRegeneracion is set.
            Boolean procesarPorFecha = fechaProcesar.HasValue;
            // The day's bounds are taken before the query: EF cannot translate the helpers.
            DateTime desde = DateTimeUtil.GetDateFloorOrMinDate(fechaProcesar), hasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaProcesar);

            //Obtenemos el arqueo de caja de cada apertura en la misma, que estaran ordenados por fecha de apertura
            List<ArqueoCaja> cierres =
            Context.ArqueoCajaSet
             .Include(x => x.Valores[0].PlanPagos.TarjetaCredito)
             .Where(x => x.tTipoArqueo == (Int32)TipoArqueo.CIERRE_CAJA && x.Caja.Sucursal.IDEmpresa == idEmpresa.ID &&
               (x.FechaPasajeContabilidad == null || procesarPorFecha || forzarRegeneracion) )
             .AsQueryable()
             .AddIf(procesarPorFecha,
                    x => x.AperturaCaja.Fecha > desde, 
                    x => x.AperturaCaja.Fecha < hasta)
             .OrderBy(x => new { Fecha = x.AperturaCaja.Fecha, Nombre = x.Caja.Sucursal.Nombre })
             .ToList();

            // Closings reach the generator ordered by opening date and then branch name, which is
            // also the order of processing and logging. No document id is passed, so the entry
            // type is chosen from the branch and the register.
            return GenerarAsientosPrivate(cierres, idEmpresa.ID, outputDir, logFile, actualizarFechaPasajeContabilidad,
                   fieldSeparator, incluirFiltaRotulos, maxDifRedondeoInternoAutomatico, null, eliminarAsientosVacios);
        }

        /// <summary>
        /// Metodo generador de asientos contables a partir de un cierre de caja.
        /// </summary>
        /// <param name="outputDir">directorio donde se grabaran los archivos</param>
        /// <param name="actualizarFechaPasajeContabilidad">otulizar la actualizacion de fecha de paso a contabilidad o no</param>
        /// <param name="fieldSeparator">separados de campos</param>
        internal Tuple<int, int, String> GenerarAsientos(EntityID<ArqueoCaja> idArqueo, Boolean forzarRegeneracion,
            String outputDir, String logFile, Boolean actualizarFechaPasajeContabilidad, Char fieldSeparator, 
            Boolean incluirFiltaRotulos, Int32 maxDifRedondeoInternoAutomatico, Nullable<Int64> idDocumentoGenerar,
            Boolean eliminarAsientosVacios)
        {

            //Obtenemos el arqueo de caja del documento recibido
            List<ArqueoCaja> cierres =
            Context.ArqueoCajaSet
             .Include(x => x.Valores[0].PlanPagos.TarjetaCredito)
             .Where(x => x.tTipoArqueo == (Int32)TipoArqueo.CIERRE_CAJA && x.IDArqueoCaja == idArqueo.ID)
             .AsQueryable()
             .ToList();

            // The query filters on a single id, so the list holds one closing or none.
            ArqueoCaja arq = cierres.FirstOrDefault();
            if (arq == null)
            {
                // Here null is returned, not a tuple, and the same happens below, so callers must
                // handle null.
                LogLine(StringUtils.FormatString("No se encontró el cierre de caja [{0}]", idArqueo.ID), logFile);
                return null;
            }

            // A closing already passed to accounting is regenerated only when forzarRegeneracion
            // is set.
            if (arq.FechaPasajeContabilidad != null && !forzarRegeneracion)
            {
                LogLine(StringUtils.FormatString("El cierre de caja [{0}] ya ha sido pasado a contabilidad. Ingrese ForzarRegeneracion para volver a generarlo de todas formas.", idArqueo.ID), logFile);
                return null;
            }

            // The company is read through the closing's register and branch, and it replaces
            // this.Empresa before generation. First throws if no row matches.
            this.Empresa = Context.EmptyArqueoCajaSet
                .Where(x => x.IDArqueoCaja == arq.IDArqueoCaja)
                .Select(x => x.Caja.Sucursal.Empresa)
                .First();

            // The company id given to the generator comes from the closing itself, not from a
            // caller parameter.
            return GenerarAsientosPrivate(cierres, this.Empresa.IDEmpresa, outputDir, logFile, actualizarFechaPasajeContabilidad,
                    fieldSeparator, incluirFiltaRotulos, maxDifRedondeoInternoAutomatico, idDocumentoGenerar, eliminarAsientosVacios);
        }

        /// <summary>
        /// Metodo generador de asientos contables a partir de un conjunto de cierres de cajas.
        /// </summary>
        /// <param name="actualizarFechaPasajeContabilidad">otulizar la actualizacion de fecha de paso a contabilidad o no</param>
        /// <param name="fieldSeparator">separados de campos</param>
        private Tuple<int, int, String> GenerarAsientosPrivate(List<ArqueoCaja> cierres, Int64 idEmpresa, 
            String outputDir, String logFile, Boolean actualizarFechaPasajeContabilidad, Char fieldSeparator, Boolean incluirFiltaRotulos, 
            Int32 maxDifRedondeoInternoAutomatico, Nullable<Int64> idDocumentoGenerar, Boolean eliminarAsientosVacios)
        {
            // Fails before any query or file is made, as a BusinessException of type WARNING.
            if (!Directory.Exists(outputDir))
            {
                throw new BusinessException("No se encontró el directorio: " + outputDir, ExceptionType.WARNING);
            }

            //Cargamos en memoria las monedas, sucursales, tiposmediopago y tipomovimientoscaja
            List<Moneda> monedas = Context._EmptyMonedaSet.ToList();
            List<CuentaContable> cuentasContablesAux = Context._EmptyCuentaContableSet.ToList();
            List<Sucursal> sucursales = Context._EmptyCajaSet
                .Include(x => x.Sucursal)
                .ToList()
                .Select(x => x.Sucursal)
                .Distinct()
                .ToList();
            List<TipoMedioPago> tiposMedioPago = Context._EmptyTipoMedioPagoSet.ToList();
            List<TipoMovimientoCaja> tipoMovimientosCaja = Context._EmptyTipoMovimientoCajaSet.ToList();
            List<TipoDocumento> tiposDocumento = Context._EmptyTipoDocumentoSet.ToList();

            // Single throws unless the company has exactly one general accounting configuration.
            // No closing is processed in that case, because this runs outside the per-closing try.
            ConfiguracionContableEmpresa confGeneralEmpresa = Context.ConfiguracionContableEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).Single();
            List<ConfContableEmpresaGen> confEmpresaGen = Context.ConfContableEmpresaGenSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
            List<ConfiguracionContableTarjetaCredito> confCuentasTarjetasCredito = Context.ConfiguracionContableTarjetaCreditoSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
            List<ConfiguracionContableUnidadGestion> confConfiguracionContableUnidadGestions = Context.ConfiguracionContableUnidadGestionSet.Where(x => x.IDEmpresa == idEmpresa).ToList();


            List<TipoMovimientoCajaEmpresa> tiposMovimiento = Context.TipoMovimientoCajaEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
            List<TipoMedioPagoEmpresa> mediosPago = Context.TipoMedioPagoEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
            List<ConfiguracionContableVale> confCuentasVales = Context.ConfiguracionContableValeSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
            List<ImpuestoEmpresa> impuestosEmpresa = Context.ImpuestoEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).ToList();

            Moneda monedaEmpresa = Context.EmptyEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).Select(x => x.Moneda).First();
            Impuesto impuestoEmpresa = Context.EmptyEmpresaSet.Where(x => x.IDEmpresa == idEmpresa).Select(x => x.ImpuestoIVA).First();
            List<UnidadGestion> unidadesGestion = Context.EmptyUnidadGestionSet.ToList();
            // Codes of the company's accounts flagged for netting, handed to GenerarAsiento.
            List<String> cuentasNetear = Context.EmptyCuentaContableSet.Where(X => X.IDEmpresa == idEmpresa && X.NetearCuenta == true).Select(x => x.Codigo).ToList();

            // Counters and the error text build up across all closings and make up the returned
            // tuple.
            List<AsientoContable> asientosTodos = new List<AsientoContable>();

            int okCount = 0;
            int errorCount = 0;
            String errores = "";

            // Entries that fail AsientoBalancea are written here instead of outputDir. The folder
            // is created on first use.
            String fmp = Path.Combine(outputDir, "No_Balancean");
            if (!Directory.Exists(fmp))
            {
                Directory.CreateDirectory(fmp);
            }

            foreach (ArqueoCaja cierreCaja in cierres)
            {

                // Each closing has its own try, so a failure is logged and counted and the loop
                // goes on with the next closing.
                try
                {
                    // Loads, with its Valores, the ArqueoCaja whose id matches the closing's
                    // IDAperturaCaja. It is passed to GenerarAsiento, and its Fecha is logged.
                    // First throws if none exists, and the closing then counts as an error.
                    ArqueoCaja ac = Context.ArqueoCajaSet
                        .Include(x => x.Valores)
                        .Where(x => x.IDArqueoCaja == cierreCaja.IDAperturaCaja)
                        .First();

                    LogLine(StringUtils.FormatString("Procesando: {0}, {1}, {2}. ID [{3}]", cierreCaja.Caja.Sucursal.Nombre, cierreCaja.Caja.NombreCaja, ac.Fecha, cierreCaja.IDArqueoCaja), logFile);

                    //Generar el asiento
                    // -----------------------------------------------------------------------------
                    Nullable<Int64> tmpIdDocumentoGenerar = idDocumentoGenerar;
                    // An id of 0 is treated the same as no document id.
                    if (idDocumentoGenerar == 0)
                        tmpIdDocumentoGenerar = null;

                    // Choosing the entry type: a document id forces CIERRE_CAJA. Without one, the
                    // branch named exactly "Fabrica Central" gets CIERRE_CAJA_MENSUAL. Any other
                    // branch gets CIERRE_CAJA_GLOBALIZADO when its register has
                    // GenerarAsientoResumido set, and CIERRE_CAJA otherwise. Example:
                    // idDocumentoGenerar 0 becomes null, so for a register with
                    // GenerarAsientoResumido true the result is the globalized type.
                    TipoAsientoGenerar tag;
                    if (tmpIdDocumentoGenerar != null)
                    {
                        tag = TipoAsientoGenerar.CIERRE_CAJA;
                    }
                    else if (cierreCaja.Caja.Sucursal.Nombre.Equals("Fabrica Central"))
                    {
                        tag = TipoAsientoGenerar.CIERRE_CAJA_MENSUAL;
                    }
                    else
                    {
                        tag = cierreCaja.Caja.GenerarAsientoResumido ? TipoAsientoGenerar.CIERRE_CAJA_GLOBALIZADO : TipoAsientoGenerar.CIERRE_CAJA;
                    }

                    // One closing can yield several entries, and each is exported to its own file
                    // as it is produced.
                    foreach (AsientoContable a in GenerarAsiento(monedas, confGeneralEmpresa, confCuentasTarjetasCredito, confConfiguracionContableUnidadGestions, tiposMovimiento, mediosPago, confCuentasVales, impuestosEmpresa,
                        confEmpresaGen, impuestoEmpresa, unidadesGestion, cierreCaja, ac, cuentasNetear, monedaEmpresa, maxDifRedondeoInternoAutomatico, tag, logFile, tmpIdDocumentoGenerar, eliminarAsientosVacios))
                    {

                        //Grabamos el archivo de asientos
                        // ------------------------------------------
                        Boolean balancea = a.AsientoBalancea();
                        // The balance check chooses the folder only. The file is written either
                        // way.
                        String opd = balancea ? outputDir : fmp;

                        String outputFile = "";
                        // The name depends on the entry type, for example
                        // asiento_<SucursalPath>_<yyyyMMdd>_<IDCierreCaja>.csv for a closing. A
                        // MES entry uses the literal MES in place of the id, so entries with the
                        // same branch path and date share one name.
                        switch (a.TipoAsiento)
                        {
                            case TipoAsiento.CIERRE_CAJA:
                                outputFile = Path.Combine(opd, string.Format("asiento_{0}_{1:yyyyMMdd}_{2}.csv", a.SucursalPath, a.Fecha, a.IDCierreCaja));
                                break;
                            case TipoAsiento.MES:
                                outputFile = Path.Combine(opd, string.Format("asiento_{0}_{1:yyyyMMdd}_{2}.csv", a.SucursalPath, a.Fecha, "MES"));
                                break;
                            case TipoAsiento.DOCUMENTO_VENTA:
                            case TipoAsiento.DOCUMENTO_COMPRA:
                                // Sales and purchase documents share one name pattern with the
                                // DOC prefix and the document id, so a document yields one file
                                // per SucursalPath and date.
                                outputFile = Path.Combine(opd, string.Format("asiento_{0}_{1:yyyyMMdd}_{2}_{3}.csv", a.SucursalPath, a.Fecha, PREFIX_DOCUMENTO, a.IDDocumento));
                                break;
                            // Movement entries reuse the closing id with a MOVS suffix, which
                            // keeps them apart from the closing's own file.
                            case TipoAsiento.MOVIMIENTOS:
                                outputFile = Path.Combine(opd, string.Format("asiento_{0}_{1:yyyyMMdd}_{2}_{3}.csv", a.SucursalPath, a.Fecha, a.IDCierreCaja, "MOVS"));
                                break;
                            default:
                                // Caught by the catch below: the closing counts as an error and is
                                // not stamped as posted. Files already written for it stay on
                                // disk.
                                throw new ErrorDeProgramacionException(StringUtils.FormatString("Case no definido para el Tipo de Asientos {0}", a.TipoAsiento));
                        }
                        LogLine(outputFile, logFile);
                        a.ExportToFile(outputFile, fieldSeparator, incluirFiltaRotulos);
                        // The difference is formatted as currency with two decimals.
                        LogLine(balancea ? "- OK - " : StringUtils.FormatString("** NO BALANCEA. Importe Dif: {0:C2}**", a.DiferenciaDebeHaber()), logFile);
                        // An unbalanced entry is only reported in the returned text. It does not
                        // make the closing count as an error.
                        if (!balancea)
                        {
                            errores += StringUtils.FormatString("NO BALANCEA: Cierre: {0} del {1}. Caja: {2}. ID [{3}] [{4} {5}] \n",
                                cierreCaja.Caja.Sucursal.Nombre, cierreCaja.Fecha, cierreCaja.Caja.NombreCaja, cierreCaja.IDArqueoCaja, a.TipoAsiento, a.IDDocumento);
                            errores += StringUtils.FormatString("   Asiento {0} NO Balancea\n", outputFile);
                        }
                    }

                    //Actualizar fecha de cierre a contabilidad
                    //---------------------------------------------------------
                    if (actualizarFechaPasajeContabilidad)
                    {
                        // Runs only after every entry of this closing was exported. The change is
                        // saved per closing, so a later failure does not undo closings already
                        // saved.
                        cierreCaja.FechaPasajeContabilidad = DateTime.Now;
                        Context.ApplyChanges(cierreCaja);
                        Context.SaveChanges();
                    }

                    // Counts closings, not files, and includes closings whose entries did not
                    // balance.
                    okCount++;
                }
                catch (Exception ex)
                {
                    errorCount++;
                    LogLine(StringUtils.FormatString("Error Procesando el Cierre: {0} del {1}. Caja: {2}. ID [{3}] \n{4}\n", cierreCaja.Caja.Sucursal.Nombre, cierreCaja.Fecha, cierreCaja.Caja.NombreCaja, cierreCaja.IDArqueoCaja, ex.Message), logFile);
                    errores += StringUtils.FormatString("Error Procesando el Cierre: {0} del {1}. Caja: {2}. ID [{3}] \n   {4}\n", cierreCaja.Caja.Sucursal.Nombre, cierreCaja.Fecha, cierreCaja.Caja.NombreCaja, cierreCaja.IDArqueoCaja, ex.Message);
                    // The stack trace is logged only for unexpected exceptions, not for business
                    // errors.
                    if (!(ex is BusinessException))
                    {
                        LogLine(ex.StackTrace, logFile);
                    }
                    LogLine("\n", logFile);
                }
            }
            // The tuple holds the processed count, the failed count and the error text, which is
            // empty when nothing failed or was unbalanced.
            return new Tuple<int, int, string>(okCount, errorCount, errores);
        }
    }

    #endregion "Gestion de Cierre de Caja"
}
