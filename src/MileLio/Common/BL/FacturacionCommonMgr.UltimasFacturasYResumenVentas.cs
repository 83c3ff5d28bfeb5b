/*
 * Provides two shortcut queries for invoicing: a client's most recent invoices, fetched through
 * the general GetFacturas, and a sales summary for a date range, which goes to the
 * GetResumenVentas overload that takes a list of company IDs.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr:BLManager
    {
        public List<FacturaSelectionData> GetUltimasFacturasCliente(Cliente cliente,int lastNfacturas, TipoIncluirImagen incluirImagenProductos, TipoIncluirImagen incluirImagenVendedores)
        {
            // Every other filter is passed as null, false or zero, so only the client,
            // lastNfacturas and the image options are set.
            return this.GetFacturas(true, null, null, null, false, null, null, null, null, null, null, null, null, null, null, cliente, null, null, lastNfacturas,incluirImagenProductos,incluirImagenVendedores, null, false, null, null, null, 0, 0);                                 
        }

        public List<MileLio.Server.BL.Model.ReportsDTO.RptResumenVentas> GetResumenVentas(System.DateTime fechaDesde, System.DateTime? fechaHasta,bool convertToMonedaLocal)
        {
            // With no current Empresa, the IDs come from Context.EmptyEmpresaSet; otherwise the
            // list holds only this.Empresa.IDEmpresa.
            return (this.Empresa == null ? this.GetResumenVentas(Context.EmptyEmpresaSet.Select(x=>x.IDEmpresa).ToList(), fechaDesde, fechaHasta, convertToMonedaLocal,null):
            this.GetResumenVentas(new List<long>() { this.Empresa.IDEmpresa }, fechaDesde, fechaHasta, convertToMonedaLocal, null));
        }
    }
}
