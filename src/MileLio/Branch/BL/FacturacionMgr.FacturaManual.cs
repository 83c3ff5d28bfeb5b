/*
 * Checks that a manual invoice's internal series and number fit its document date, but only when
 * the branch's CONTROL_FECHA_DOCUMENTO_MANUAL parameter is on. It searches stored invoices of the
 * same branch, document type and internal series. It first looks for one with a lower number but a
 * later date, and then for one with a higher number but an earlier date. The first conflict found
 * is reported as a warning-level business exception that names that invoice's series, number and
 * date.
 */
using System.Linq;
using System.Transactions;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Properties;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        public void CheckFacturaManualSerieNumeroFecha(Factura factura)
        {
            var par = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, Commons.Properties.ParametrosCodes.CONTROL_FECHA_DOCUMENTO_MANUAL, true);
            // A missing parameter is treated as a setup error, not as the check being off.
            if (par == null)
                throw new Commons.Exceptions.ErrorDeProgramacionException("No se definió el parametro 'CONTROL_FECHA_DOCUMENTO_MANUAL'");

            if (par.GetBoolean())
            {
                var idsucursal = factura.ReferenceID(x => x.Sucursal);
                // Stored dates are compared against these two bounds, not against the raw document
                // date.
                var fechaDocCeiling = factura.FechaDocumento.GetDateCeiling();
                var fechaDocFloor = factura.FechaDocumento.GetDateFloor();

                // For example, saving number 100 finds a stored number 90 of the same series if
                // that invoice is dated after this one's ceiling.
                var registroAnterior = Context.EmptyFacturaSet
                    .Where(x =>
                        x.FechaDocumento > fechaDocCeiling &&
                        x.IDSucursal == idsucursal &&
                        x.IDTipoDocumento == factura.IDTipoDocumento &&
                        x.SerieInterna == factura.SerieInterna &&
                        x.NumeroInterno < factura.NumeroInterno)
                    .Select(x => new{x.FechaDocumento, x.SerieInterna, x.NumeroInterno})
                    .FirstOrDefault();
                // The second query runs only when the first finds nothing, so at most one conflict
                // is reported.
                if (registroAnterior == null)
                {
                    // This is the mirror case, such as a stored number 110 dated before this
                    // invoice's floor.
                    var registroPosterior = Context.EmptyFacturaSet
                        .Where(x =>
                            x.FechaDocumento < fechaDocFloor &&
                            x.IDSucursal == idsucursal &&
                            x.IDTipoDocumento == factura.IDTipoDocumento &&
                            x.SerieInterna == factura.SerieInterna &&
                            x.NumeroInterno > factura.NumeroInterno)
                        .Select(x => new { x.FechaDocumento, x.SerieInterna, x.NumeroInterno })
                        .FirstOrDefault();
                    if (registroPosterior != null)
                    {
                        throw new Commons.Exceptions.BusinessException(StringUtils.FormatString(ExceptionsMsgs
                                .Facturacion_Manual_Existe_NumeroPosteriorYFechaAnterior,
                            registroPosterior.SerieInterna,
                            registroPosterior.NumeroInterno,
                            registroPosterior.FechaDocumento), ExceptionType.WARNING);
                    }
                }
                else
                {
                    // Uses a different message from the later-number case, so the warning tells
                    // which way the ordering is broken.
                    throw new Commons.Exceptions.BusinessException(StringUtils.FormatString(ExceptionsMsgs
                            .Facturacion_Manual_Existe_NumeroAnteriorYFechaPosterior,
                        registroAnterior.SerieInterna,
                        registroAnterior.NumeroInterno,
                        registroAnterior.FechaDocumento), ExceptionType.WARNING);
                }
            }
        }
    }
}
