/*
 * Runs the configured after-cash-close hook for the branch and converts amounts between money and
 * loyalty-card points. If a branch parameter names a shopping interface, the close record and that
 * interface's code mappings are loaded. With a parameters value, all of this is handed to the
 * interface in one call. Without one, the last thirty days of invoices are re-sent one at a time
 * through ExecuteAfterFactura, and any failures are mailed to support. Point conversions first
 * bring the price into the company's currency and then apply the card's rate.
 */
using MileLio.Common.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace MileLio.Common.BL
{

    public partial class FacturacionCommonMgr : BLManager
    {

        public void ExecuteAfterCierreCaja(MileLio.Commons.Utils.EntityID<MileLio.Entities.ArqueoCaja> cierreID)
        {
            // The ID is checked before any configuration lookup, so a null ID fails even when no
            // hook is configured.
            if (cierreID == null)
            {
                throw new ArgumentNullException("cierreID");
            }

            //Buscamos el programa registrado para el evento despues del cierre de caja, si este registrado, "IS" se lo enviamos
            ParametroInst parametro = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, ParametrosCodes.EXEC_PROG_AFTER_CIERRE_CAJA, true);
            // Nothing runs when the parameter is missing, has no list value, or holds the "none"
            // code.
            if (parametro != null && parametro.GetLOV() != null && parametro.GetLOV().Codigo != ParametrosValues.EXEC_PROG_AFTER_CIERRE_NONE)
            {
                IShopping interfaz = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetInterfazShopping(parametro.GetLOV().Codigo);
                // If no interface resolves for the configured code, the method returns quietly
                // instead of throwing.
                if (interfaz == null)
                    return;

                // The close record is only loaded once an interface exists, so a missing record
                // throws only when a hook is actually configured.
                ArqueoCaja cierre = Context.EmptyArqueoCajaSet.Where(x => x.IDArqueoCaja == cierreID.ID).FirstOrDefault();
                if (cierre == null)
                {
                    throw new EntityNotFoundException(typeof(ArqueoCaja), cierreID.ID);
                }

                ParametroInst parametroPars = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, ParametrosCodes.EXEC_PROG_AFTER_CIERRE_CAJA_PARAMS, true);
                // The mappings are filtered by the interface's CodeName and split by entity type
                // into two lists: ENTIDAD here and COMPLEJO below.
                List<IMapeoCodigosSistema> mapEntidades = Context.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre == interfaz.CodeName && x.tEntidad == (int)MapeCodigosSistemaTipoEntidad.ENTIDAD).ToList().Cast<IMapeoCodigosSistema>().ToList();
                List<IMapeoCodigosSistema> mapComps = Context.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre == interfaz.CodeName && x.tEntidad == (int)MapeCodigosSistemaTipoEntidad.COMPLEJO).ToList().Cast<IMapeoCodigosSistema>().ToList();

                // A parameters value selects a single bulk report of the close, which also gets
                // the parameter string and the open connection; otherwise each invoice is re-sent.
                if (parametroPars != null)
                    interfaz.ReportarCierreCaja(cierre, parametroPars.GetString(), mapEntidades, mapComps, Context.Connection);
                else
                {
                    List<long> refNoReportadas = new List<long>();

                    //Reportamos las facturas de los últimos 30dias como una mera correguidora de facturas erroneas o perdidas
                    DateTime dtIni = DateTime.Today.AddDays(-30);
                    DateTime dtFin = DateTime.Now;

                    List<FacturaSelectionData> facturas = GetFacturas(false, null, null, null, false, null, null, dtIni, dtFin, "", null, "", null, null, IDsHelper.GetEntityID<Sucursal>(Sucursal), null, null, null, 0, TipoIncluirImagen.No, TipoIncluirImagen.No, null, false, null, null, false, 0, 0);
                    if (facturas != null)
                    {
                        foreach (FacturaSelectionData fl in facturas)
                        {
                            string ret = ExecuteAfterFactura(fl, false, true);
                            // A result that is blank or contains "ERROR" in any letter case marks
                            // the invoice as not reported, and its Referencia is collected.
                            if (string.IsNullOrEmpty(ret.Trim()) || ret.ToUpper().Contains("ERROR"))
                            {
                                refNoReportadas.Add(fl.Referencia);
                            }
                        }

                        // Support is mailed only when at least one invoice failed, with the
                        // references listed and separated by commas.
                        if (refNoReportadas.Any())
                        {
                            StringBuilder strResutado = new StringBuilder();
                            strResutado.AppendLine("Las siguientes no fueron reportadas correctamente a la intefaz del shoppping: ");
                            strResutado.AppendLine(string.Join(", ", refNoReportadas.Select(i => i.ToString()).ToArray()));

                            MileLio.Common.Utils.MailUtils.SendMailToSupport(strResutado.ToString(), "Facturas no reportadas al Shopping", true);
                        }
                    }

                }
            }
        }

        public decimal ConvertMonedaToPuntos(decimal precio, EntityID<Moneda> moneda, TarjetaFidelizacion tarjeta, bool esGeneracionPuntos)
        {
            // The price is first converted into the company's currency, so both rates below work
            // on that currency.
            decimal precioML = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertPrecio(precio, moneda, IDsHelper.GetEntityID<Moneda>(Empresa.Moneda));
            // Earning points divides by TasaConversionMLPuntos, while redeeming divides by
            // TasaConversionPuntosML; for example, 100 with a rate of 10 gives 10 points.
            if (esGeneracionPuntos)
                return precioML / tarjeta.TasaConversionMLPuntos;

            return precioML / tarjeta.TasaConversionPuntosML;
        }

        public decimal ConvertPuntosToMoneda(decimal puntos, TarjetaFidelizacion tarjeta)
        {
            // This mirrors the redemption branch: 10 points at a rate of 10 give 100 in the
            // company's currency, with no currency conversion applied.
            return puntos * tarjeta.TasaConversionPuntosML;
        }

        public FidelizacionCliente SearchTarjetaFidelizacion(long numero)
        {
            // Returns the first card with that number, or null if none matches.
            return Context.FidelizacionClienteSet.Where(x => x.Numero == numero).FirstOrDefault();
        }

        public List<FidelizacionCliente> GetTarjetasFidelizacionByCliente(EntityID<Cliente> IDCliente)
        {
            if (IDCliente == null)
            {
                throw new ArgumentNullException("IDCliente");
            }

            // Returns every card linked to the client through IDClienteRetail, which may be an
            // empty list.
            return Context.FidelizacionClienteSet.Where(x => x.IDClienteRetail == IDCliente.ID).ToList();
        }
    }
}
