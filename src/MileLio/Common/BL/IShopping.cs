using System;
using System.Collections.Generic;
using System.Data.Common;
using MileLio.Commons.Interfaces;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Interface to an external sales-reporting system (a shopping centre's), loaded from the
    /// extension folder and chosen by CodeName (ConfiguracionCommonMgr.GetInterfazShopping).
    /// </summary>
    public interface IShopping
    {
        string CodeName { get; }

        /// <summary>Reports an invoice; returns the external system's id for it, or null.</summary>
        string ReportarVenta(FacturaSelectionData factura, bool isRollbackFactura, string parametros,
            List<IMapeoCodigosSistema> codigos, List<IMapeoCodigosSistema> mediosPago, DbConnection connection);

        void ReportarCierreCaja(ArqueoCaja cierre, string parametros, List<IMapeoCodigosSistema> entidades,
            List<IMapeoCodigosSistema> complejos, DbConnection connection);

        /// <summary>Reports a voided form; returns the external system's answer.</summary>
        string ReportarAnulacionFormulario(string serie, long numero, CondicionIVA condicionIVA, bool esDevolucion, DateTime fecha,
            string parametros, List<IMapeoCodigosSistema> eventualVtaContado, List<IMapeoCodigosSistema> eventualVtaCtaCte,
            DbConnection connection);
    }
}
