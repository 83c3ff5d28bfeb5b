/*
 * Server-side gadget facade: the constructor builds a ServerFacade from the user ID and the
 * optional company and branch IDs, with no POS, and stores it as the base facade. Each report
 * method then passes its arguments unchanged to that ServerFacade and returns its list as is.
 */
using System;
using System.Collections.Generic;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Server.BL
{

    public class GadgetServerFacade : GadgetCommonFacade
    {
        private ServerFacade Facade
        {
            // The as cast yields null if base.Facade holds anything other than a ServerFacade, and
            // the report methods would then throw NullReferenceException.
            get { return base.Facade as ServerFacade; }
        }

        public GadgetServerFacade(Usuario usuario, Empresa empresa, Sucursal sucursal)
            : base(usuario, sucursal, empresa, false, null /*no podemos dar aca un POS porque no es para un pos particular*/)
        {

            // Runs after the base constructor. The base takes sucursal before empresa, while
            // ServerFacade takes empresa before sucursal. usuario must not be null, because
            // usuario.ID is read.
            base.Facade = new ServerFacade(usuario.ID, empresa.IdOrNull(), sucursal.IdOrNull(), null /*no podemos dar aca un POS porque no es para un pos particular*/);
        }

        public List<RptResumenVentas> GetResumenVentas(DateTime fechaDesde, DateTime? fechaHasta, bool convertToMonedaLocal)
        {
            return Facade.GetResumenVentas(fechaDesde, fechaHasta, convertToMonedaLocal);
        }

        public List<RptVentasPorAtributo> GetResumenVentasPorUnidadGestion(DateTime fechaDesde, EntityID<UnidadGestion> idUnidadGestionPadre, Moneda moneda)
        {
            return Facade.GetResumenVentasPorUnidadGestion(fechaDesde, idUnidadGestionPadre, moneda);
        }

        public List<RptObjetivoSucursal> GetObjetivosSucursales(string codigoObjetivo, string descripcionObjetivo, EntityID<Sucursal>[] sucursales, bool includeObjetivoDiario)
        {
            return Facade.GetObjetivosSucursales(codigoObjetivo, descripcionObjetivo, sucursales, includeObjetivoDiario);
        }
    }
}
