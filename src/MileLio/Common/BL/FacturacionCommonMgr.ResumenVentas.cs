/*
 * Builds a sales summary report from the VW_VENTAS_POR_DOCUMENTO view, filtered by document date
 * range, a list of company ids and optionally a single branch. Rows are grouped per company and
 * branch and summed either in the local-currency (_ML) columns or split further by document
 * currency. The grouped rows are then completed in memory with the company name and, in
 * local-currency mode, with the company's own currency taken from EmptyEmpresaSet.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr:BLManager
    {
        
        public List<RptResumenVentas> GetResumenVentas(List<long> idsEmpresa, DateTime fechaDesde, DateTime? fechaHasta,
            bool convertToMonedaLocal,
            EntityID<Sucursal> sucursal = null)
        {
            // An empty list is accepted and simply matches no rows in the Contains filter.
            if (idsEmpresa == null) throw new ArgumentNullException("idsEmpresa");

            fechaDesde = DateTimeUtil.GetDateFloor(fechaDesde);

            // fechaHasta may arrive null, but after this call it is used as the inclusive upper
            // bound in both queries.
            fechaHasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            // A null branch becomes -1, which the queries read as "no branch filter" through the
            // idSucursal == -1 short-circuit.
            long idSucursal = IDsHelper.GetIDOrMenos1IfNull<Sucursal>(sucursal);

            List<RptResumenVentas> result;

            if (convertToMonedaLocal)
            {
                var query = Context.VW_VENTAS_POR_DOCUMENTO
                    .Where(f =>
                        f.Fecha_Documento >= fechaDesde
                        && f.Fecha_Documento <= fechaHasta
                        && idsEmpresa.Contains(f.id_Empresa)
                        && (idSucursal == -1 || f.id_sucursal == idSucursal)
                        );
                    
                // There is no currency in the key, so each company and branch gives one row. Null
                // amounts count as 0, and tax is total with tax minus total without it, e.g. 121 -
                // 100 = 21. The currency fields stay empty until the loop below.
                result = query
                    .GroupBy(f => new { f.id_Empresa, f.Sucursal, f.Sucursal_Codigo, f.id_sucursal })
                    .Select(resumen => 
                    new RptResumenVentas() {
                        EmpresaID = resumen.Key.id_Empresa,
                        SucursalNombre = resumen.Key.Sucursal,
                        SucursalCodigo = resumen.Key.Sucursal_Codigo,
                        SucursalID = resumen.Key.id_sucursal,
                        Importe = resumen.Sum(x => x.Total_Final_Iva_Incl_ML ?? 0),
                        TotalImpuesto =  resumen.Sum(x => (x.Total_Final_Iva_Incl_ML ?? 0) - (x.Total_Sin_IVA_ML??0)),
                        Unidades = (long)resumen.Sum(x=>x.Unidades??0)
                    }).ToList();
            }
            else
            {
                var query = Context.VW_VENTAS_POR_DOCUMENTO
                    .Where(f =>
                        f.Fecha_Documento >= fechaDesde
                        && f.Fecha_Documento <= fechaHasta
                        && idsEmpresa.Contains(f.id_Empresa)
                        && (idSucursal == -1 || f.id_sucursal == idSucursal)
                        );

                // Adding the currency to the key means one company and branch can yield several
                // rows, one per document currency, each summed in its original amounts.
                result = query
                    .GroupBy(f => new { f.id_Empresa, f.Sucursal, f.Sucursal_Codigo, f.id_sucursal, f.ID_Moneda, f.Moneda, f.Moneda_Nombre })
                    .Select(resumen =>
                    new RptResumenVentas()
                    {
                        EmpresaID = resumen.Key.id_Empresa,
                        SucursalNombre = resumen.Key.Sucursal,
                        SucursalCodigo = resumen.Key.Sucursal_Codigo,
                        SucursalID = resumen.Key.id_sucursal,
                        MonedaID = resumen.Key.ID_Moneda,
                        MonedaNombre = resumen.Key.Moneda_Nombre,
                        MonedaSimbolo = resumen.Key.Moneda,
                        Importe = resumen.Sum(x => x.Total_Final_Iva_Incl??0),
                        TotalImpuesto = resumen.Sum(x => (x.Total_Final_Iva_Incl??0) - (x.Total_Sin_IVA??0)),
                        Unidades = (long)resumen.Sum(x=>x.Unidades??0)
                    }).ToList();
            }
            

            // Loads every company with its currency, not only those in idsEmpresa. Rows are
            // matched by EmpresaID, and a row whose company is not found keeps EmpresaNombre
            // unset.
            foreach (var e in Context.EmptyEmpresaSet.Include(x => x.Moneda).ToList())
            {
                result.Where(x => x.EmpresaID == e.ID).ToList().ForEach(x => { x.EmpresaNombre = e.Nombre; });
                if (convertToMonedaLocal)
                {
                    // The company's currency replaces the empty currency fields of the
                    // local-currency rows; e.Moneda is dereferenced without a null check.
                    result.Where(x => x.EmpresaID == e.ID).ToList().ForEach(x => { x.MonedaID = e.Moneda.ID; x.MonedaNombre = e.Moneda.Nombre; x.MonedaSimbolo = e.Moneda.Simbolo; });
                }
            }

            return result;
        }

    }

   

}
