using System;
using System.Collections.Generic;
using MileLio.Entities;

namespace MileLio.Server.BL.ParamObjects
{
    /// <summary>
    /// Data of the branch VAT sub-journal report: the period, the branch and its invoices.
    /// </summary>
    public class LibroIVAData
    {
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public SucursalSelectionData Sucursal { get; set; }
        public List<FacturaSelectionData> Facturas { get; set; }
    }
}
