/*
 * Finds exchange rates per branch and date, finds interbank rates, looks up a cash closing count
 * and prints a Z closing through ImpresionCierreZ_EPL. GetCotizacionesActuales passes the facade's
 * current date to GetCotizaciones. GetCotizaciones finds the branch's company currency and then
 * calls GetCotizacionMoneda for every other currency. Each rate lookup returns the newest row
 * dated on or before the requested date. The manager's Context, CallerUser, Empresa and Sucursal
 * are shared with the helper managers it creates.
 */
#region

using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity;

#endregion

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        #region Constants

        private const int CIFRAS_REDONDEO = 2;
        private const int CIFRAS_REDONDEO_PAGO = 2;

        #endregion

        #region Constructors

        [DebuggerStepThrough]
        public FacturacionCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal)
        {
        }

        #endregion

        #region Cotizaciones

        public List<MonedaCotizacion> GetCotizacionesActuales(long idSucursal)
        {
            var fecha = CommonFacade.FechaActual();
            return GetCotizaciones(idSucursal, fecha);
        }


        public List<MonedaCotizacion> GetCotizaciones(long idSucursal, DateTime fecha)
        {
            // The projection to long? makes a missing branch come back as null instead of 0, so
            // the check below can tell it apart from a real currency.
            var idMonedaLocal = Context.SucursalSet.Where(x => x.IDSucursal == idSucursal).Select(x => (long?)x.Empresa.Moneda.IDMoneda).FirstOrDefault();

            if (idMonedaLocal == null) throw new ErrorDeProgramacionException("Se pasó un id de sucursal que no existe");


            var retorno = new List<MonedaCotizacion>();

            // Each currency is looked up one at a time, and a missing rate throws. One currency
            // with no rate aborts the whole list. GetCotizacionMoneda compares against the
            // manager's Empresa local currency, not the branch's. If that currency is in this
            // loop, a null entry is added.
            Context.MonedaSet.Where(x => x.IDMoneda != idMonedaLocal).ToList().ForEach(x => retorno.Add(GetCotizacionMoneda(new EntityID<Sucursal>(idSucursal),
                                                                                                                            new EntityID<Moneda>(x),
                                                                                                                            fecha)));
            return retorno;
        }


        /// <summary>
        /// Returns null for the local currency. Otherwise returns the branch's latest rate for the
        /// currency, or throws when none exists on or before the date.
        /// </summary>
        public MonedaCotizacion GetCotizacionMoneda(EntityID<Sucursal> sucursal, EntityID<Moneda> moneda, DateTime fechaConversion)
        {
            if (moneda == null) throw new ArgumentNullException("moneda");

            if (sucursal == null) throw new ArgumentNullException("sucursal");

            if (!Empresa.IDMonedaLocal.HasValue) throw new ArgumentNullException("La Empresa no tiene configurada la Moneda Local");
            long idMonedaLocal = Empresa.IDMonedaLocal.Value;

            // The local currency needs no conversion. Callers must handle a null result.
            if (moneda.ID == idMonedaLocal) return null;

            // Given rates dated the 1st and the 10th, a request for the 5th matches both up to the
            // 5th. Descending order then picks the 1st. Rates after the date are never used.
            var cotizacion = Context.EmptyMonedaCotizacionSet
                           .Where(c =>
                                  c.IDSucursal == sucursal.ID
                                  && c.IDMoneda == moneda.ID
                                  && c.Fecha <= fechaConversion)
                           .OrderByDescending(c => c.Fecha)
                           .FirstOrDefault();
            if (cotizacion != null) return cotizacion;

            // The branch name is fetched only after no rate is found. This splits a nonexistent
            // branch (EntityNotFoundException) from a missing rate.
            string NombreSucursalBuscada = Context.SucursalSet.Where(x => x.IDSucursal == sucursal.ID).Select(x => x.Nombre).FirstOrDefault();
            if (NombreSucursalBuscada == null) throw new EntityNotFoundException(typeof(Sucursal), sucursal.ID);

            // "???" stands in when the currency id has no row, so the exception can still be
            // built.
            throw new CotizacionMonedaNotFoundException(Context.EmptyMonedaSet.Where(x => x.IDMoneda == moneda.ID).Select(x => x.Nombre).FirstOrDefault() ?? "???", NombreSucursalBuscada);
        }


        /// <summary>
        /// Interbank rates are not tied to a branch. Null is returned for the local currency, and
        /// also for a missing rate when throwExceptionOnNotFound is false, so callers cannot tell
        /// these apart from the result alone.
        /// </summary>
        public CotizacionInterbancaria GetCotizacionInterbancaria(EntityID<Moneda> moneda, DateTime fechaConversion, bool throwExceptionOnNotFound)
        {
            if (moneda == null) throw new ArgumentNullException("moneda");

            if (!Empresa.IDMonedaLocal.HasValue) throw new ArgumentNullException("La Empresa no tiene configurada la Moneda Local");
            long idMonedaLocal = Empresa.IDMonedaLocal.Value;

            if (moneda.ID == idMonedaLocal) return null;

            var cotizacionInterbancaria = Context.EmptyCotizacionInterbancariaSet.Where(c => c.IDMoneda == moneda.ID
                                                                                              && c.Fecha <= fechaConversion
                                                                                        )
                                                                                 .OrderByDescending(c => c.Fecha)
                                                                                 .FirstOrDefault();

            // The exception is raised only when the caller asked for it; otherwise the null is
            // returned below.
            if (cotizacionInterbancaria == null
                && throwExceptionOnNotFound)
            {
                var nombreMoneda = Context.EmptyMonedaSet.Where(x => x.IDMoneda == moneda.ID)
                                                         .Select(x => x.Nombre).FirstOrDefault() ?? "???";
                throw new BusinessException(StringUtils.FormatString("!!!No se encontró la Cotización Interbancaria para la moneda {0}", nombreMoneda), ExceptionType.ERROR);
            }

            return cotizacionInterbancaria;
        }

        #endregion

        public ArqueoCaja GetCierreCajaByAperturaCaja(EntityID<ArqueoCaja> arqueoID)
        {
            if (arqueoID == null)
                throw new ArgumentNullException(nameof(arqueoID));

            // Finds the count whose IDAperturaCaja points to the given opening and whose
            // tTipoArqueo is 1. Valores is loaded eagerly. Returns null when there is none.
            return Context.ArqueoCajaSet.Include(x => x.Valores)
                    .Where(x => x.IDAperturaCaja == arqueoID.ID
                                && x.tTipoArqueo == 1)
                    .FirstOrDefault();
        }

        public void PrintCierreZEPL(EntityID<ArqueoCaja> arqueoID, string NombreImpresoraSistema)
        {
            // The printer name is checked before any data is built, so a blank name fails without
            // touching the database.
            if (StringUtils.IsNullOrWhiteSpace(NombreImpresoraSistema))
            {
                throw new ArgumentException("NombreImpresoraSistema");
            }
            // The print data comes from a second manager built from this one's context and caller.
            CierreDeCajaData cierreCaja = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).CreateCierreCajaDataForPrintArqueo(arqueoID);

            ConfiguracionCommonMgr configMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);

            ImpresionCierreZ_EPL.PrintCierreZ(cierreCaja, NombreImpresoraSistema);
        }

        #region Constants

        /// <summary>
        /// String codes for cash movement types, exposed as public constants for callers.
        /// </summary>
        public const string TipoMovimientoCaja_TRANSFERENCIA_ENTRE_CAJAS = "TRANSFER_CAJA";
        public const string TipoMovimientoCaja_COMP_MONEDA = "COMP_MONEDA";
        public const string TipoMovimientoCaja_COMP_MEDIO_PAGO = "COMP_MEDIO_PAGO";
        public const string TipoMovimientoCaja_DIF_CAJA = "DIF_CAJA";
        public const string TipoMovimientoCaja_REMESA = "REMESA";
        public const long ID_MONEDA_USD = 3;

        #endregion
    }
}
