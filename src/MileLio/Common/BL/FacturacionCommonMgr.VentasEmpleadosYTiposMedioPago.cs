/*
 * Builds a per-employee sales summary and looks up payment-method types for the manager's current
 * company. GetVentasEmpleados joins the sales-by-document view with employees, filters it, groups
 * it per employee and sums it, all in one database query that runs at ToList. Each single-type
 * getter returns the first TipoMedioPagoSet row of one TipoMPago kind, or throws
 * ErrorDeProgramacionException when none exists. GetAllTiposMedioPago merges the types linked to
 * the current Empresa with the types linked to no company, and GetTiposMediosPagoExternos filters
 * that merged list.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Data.Entity.SqlServer;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using System.Security.Cryptography;
using System.Data.Entity;
using MileLio.Server.BL.Model;
using MileLio.Server.BL.Model.ReportsDTO;
using MileLio.Server.BL;

#endregion


namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// fechaDesde is an inclusive lower bound with no upper bound, so every sale from that
        /// point onward is counted.
        /// </summary>
        internal List<RptVentasEmpleado> GetVentasEmpleados(DateTime fechaDesde)
        {
            // A null Sucursal yields -1, which disables the branch condition in the Where below so
            // all branches of the company are included.
            long idSucursal = IDsHelper.IdOrMenos1IfNull(this.Sucursal as ISTEntity);
            
            // The floored value, not the caller's original time, is what the query compares
            // Fecha_Documento against.
            fechaDesde = DateTimeUtil.GetDateFloor(fechaDesde);

            // This is an inner join, so a sale whose ID_Empleado_Vendedor is null or matches no
            // employee IDCliente drops out of the report. The cast to long? lets the key type
            // match IDCliente.
            var ventas = Context.VW_VENTAS_POR_DOCUMENTO
                             .Join(Context.EmptyEmpleadoSet,
                                   f => (long?)f.ID_Empleado_Vendedor, 
                                   vendedor => vendedor.IDCliente, 
                                   (f, vendedor) => new { f, vendedor })
                             .Where(x => x.f.Fecha_Documento >= fechaDesde &&
                                         x.f.id_Empresa == this.Empresa.ID &&
                                         (idSucursal == -1 || x.f.id_sucursal == idSucursal));

            // Groups by name, surname, employee number and user name rather than by an ID, so two
            // employees sharing all four values are reported as one row.
            var ventasPorEmpleado = ventas.GroupBy(x => new {
                x.vendedor.Nombre,
                x.vendedor.Apellido,
                x.vendedor.NumeroEmpleado,
                x.vendedor.User.NombreUsuario,
            }, x => x.f);

            // The sums cast to decimal? and fall back to 0 because SQL SUM returns NULL when every
            // value is null. For example, a group whose totals are all NULL reports 0 instead of
            // failing on materialisation.
            var computedRes = ventasPorEmpleado.Select(resumen =>
                new RptVentasEmpleado
                {
                    NombreApellidoEmpleado = resumen.Key.Nombre + " " + resumen.Key.Apellido,
                    NombreUsuarioEmpleado = resumen.Key.NombreUsuario,
                    NumeroEmpleado = resumen.Key.NumeroEmpleado,
                    VentaMonto = resumen.Sum(x => (decimal?)x.Total_Final_Iva_Incl_ML ?? 0),
                    VentaMontoSinIVA = resumen.Sum(x => (decimal?)x.Total_Sin_IVA_ML ?? 0),
                    VentaUnidades = (long)resumen.Sum(x => x.Unidades ?? 0)
                });

            // The query is sent to the database here. With no matching sales, the result is an
            // empty list.
            return computedRes.ToList();
        }

        public TipoMedioPago GetTipoMedioPagoAjusteNCAutomatica()
        {
            // FirstOrDefault has no OrderBy, so if several rows share this kind, any one of them
            // may be returned. TiposMediosPagoEmpresa is loaded eagerly with it.
            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.Automatico).FirstOrDefault();

            // Throwing here means callers never receive null from this getter.
            if (tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago AUTO en la configuración INICIAL");
            }

            return tipoMedioPago;
        }

        public TipoMedioPago GetTipoMedioPagoEfectivo()
        {
            //Dentro de los medios de pago hay uno que es efectivo pero no necesariamente, porque podría tener uno.

            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.Efectivo ).FirstOrDefault();

            // Same lookup pattern as the AUTO getter, for the cash kind.
            if(tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago EFECTIVO en la configuración INICIAL");
            }

            return tipoMedioPago;
        }

        public TipoMedioPago GetTipoMedioPagoTarjetaCredito()
        {
            //Dentro de los medios de pago hay uno que es tarjeta de debito o credito pero no necesariamente, porque podría tener varios.

            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.TarjetaCredito ).FirstOrDefault();

            // If several card types exist, only one unordered match is returned.
            if(tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago TARJETA en la configuración INICIAL");
            }
            
            return tipoMedioPago;
        }

        public TipoMedioPago GetTipoMedioPagoCheque()
        {
            //Dentro de los medios de pago hay uno que es cheques pero no necesariamente, porque podría tener varios.

            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.Cheque ).FirstOrDefault();

            // Same lookup pattern as the AUTO getter, for the cheque kind.
            if(tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago CHEQUE en la configuración INICIAL");
            }

            return tipoMedioPago;
        }

        public TipoMedioPago GetTipoMedioPagoVale()
        {
            //Dentro de los medios de pago hay uno que es vales pero no necesariamente, porque podría tener varios.

            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.Vale ).FirstOrDefault();

            // Same lookup pattern as the AUTO getter, for the voucher kind.
            if(tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago VALE en la configuración INICIAL");
            }
            
            return tipoMedioPago;
        }

        public TipoMedioPago GetTipoMedioPagoTarjetaFidelizacion()
        {
            //Dentro de los medios de pago hay uno que es Tarjeta de Fidelización pero no necesariamente, porque podría no estar configurada.

            var tipoMedioPago = Context.TipoMedioPagoSet
                                       .Include(x => x.TiposMediosPagoEmpresa)
                                       .Where(x => x.tMedioPago == (int)TipoMPago.TarjetaFidelizacion ).FirstOrDefault();

            // Same lookup pattern as the AUTO getter, for the loyalty-card kind.
            if(tipoMedioPago == null)
            {
                throw new ErrorDeProgramacionException("No se definió el Tipo de Medio de Pago TARJETA_FIDELIZACION en la configuración INICIAL");
            }

            return tipoMedioPago;
        }

        /// <summary>
        /// Because it filters GetAllTiposMedioPago in memory, it only sees external types that are
        /// linked to this company or to no company at all.
        /// </summary>
        public List<TipoMedioPago> GetTiposMediosPagoExternos()
        {
            //Dentro de los medios de pago hay todos los que son externos.
            return GetAllTiposMedioPago().Where(x => x.tMedioPago == (int)TipoMPago.Externo).ToList();
        }

        public List<TipoMedioPago> GetAllTiposMedioPago()
        {
            // Loads the company's type links with FilterEmpresa and brings them into memory.
            // Moneda and Empresa are included along with them.
            var tpmquery = Context.TipoMedioPagoEmpresaSet
                                  .FilterEmpresa(this.Empresa)
                                  .Include(x => x.TipoMedioPago)
                                  .Include(x => x.Empresa)
                                  .Include(x => x.Moneda)
                                  .ToList();

            // Distinct removes repeats when a type has several links for this company, for example
            // one per Moneda. Context identity resolution hands back the same instance for the
            // same key, so reference equality is enough for Distinct.
            var tmplist = tpmquery.Select(x => x.TipoMedioPago)
                                  .Distinct()
                                  .ToList();

            // Types with no company link at all cannot appear in tmplist, so appending them adds
            // no duplicates.
            var tmplist2 = Context.TipoMedioPagoSet.Where(x => x.TiposMediosPagoEmpresa.Count() == 0).ToList();

            // The result lists the company's types first, followed by the unlinked ones.
            tmplist.AddRange(tmplist2);

            return tmplist;
        }
    }
}
