/*
 * Exposes gadget-oriented operations on top of a CommonFacade that the constructor builds from the
 * caller user and the IDs of the company and branch. It keeps those objects, plus an optional POS,
 * as properties. Nearly every method forwards straight to Facade. The few that add logic pick the
 * gadget settings scope from Facade's runtime type, hide SQL queries that are not enabled for
 * sales when running as the Android sales application, and fall back from a retail to a wholesale
 * customer lookup.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public class GadgetCommonFacade
    {
        #region Properties
        public CommonFacade Facade { get; protected set; }
        public Usuario CallerUser { get; set; }
        public Empresa Empresa { get; set; }
        public Sucursal Sucursal { get; set; }
        public POS Pos { get; set; }


        #endregion

        /// <summary>
        /// usuario is dereferenced for its ID, so a null user throws here. empresa and sucursal
        /// pass through IDsHelper.IdOrNull before reaching CommonFacade, while the objects
        /// themselves are stored on the properties as given.
        /// </summary>
        public GadgetCommonFacade(Usuario usuario, Sucursal sucursal, Empresa empresa, bool createCommonFacade, POS pos = null)
        {
            Facade = new CommonFacade(usuario.ID, IDsHelper.IdOrNull(empresa), IDsHelper.IdOrNull(sucursal));
            CallerUser = usuario;
            Empresa = empresa;
            Sucursal = sucursal;
            Pos = pos;

        }

        #region Gadget Methods
        public void SaveGadgetSettings(Empresa empresa, Usuario usuario, long gadgetID, long gadgetUsuarioID, string settings)
        {
            GadgetType gadgetType = GadgetType.EscritorioServer;
            // The scope is chosen by the runtime type name of Facade, so only an instance whose
            // class is named exactly GadgetBranchFacade saves as Branch; every other facade
            // saves as EscritorioServer.
            if (Facade.GetType().Name == "GadgetBranchFacade")
            {
                gadgetType = GadgetType.Branch;
            }
            Facade.SaveGadgetSettings(empresa, usuario, gadgetID, gadgetUsuarioID, settings, gadgetType);
        }

        public List<Moneda> GetAllMonedas()
        {
            return Facade.GetAllEmptyObject<Moneda>();
        }

        public decimal ConvertPrecio(decimal precio, Moneda monedaOrigen, Moneda monedaDestino, bool invertirValoresCompraVentaAUtilizar = false)
        {
            return Facade.ConvertPrecio(precio, monedaOrigen, monedaDestino, invertirValoresCompraVentaAUtilizar);
        }

        public List<UnidadGestion> GetFirstLevelUnidadesGestion()
        {
            return Facade.GetFirstLevelUnidadesGestion();
        }

        public List<string> GetNombresObjetivos()
        {
            return Facade.GetNombresObjetivos();
        }

        public object GetVentasEmpleados(System.DateTime filtroDesde)
        {
            return Facade.GetVentasEmpleados(filtroDesde);
        }

        public List<GrupoSucursales> GetGruposSucursales()
        {
            return Facade.GetAllObject<GrupoSucursales>(null, true, x => x.Sucursales);
        }

        public List<Empresa> GetEmpresas()
        {
            return Facade.GetAllObject<Empresa>(null, true, emp => emp.Sucursales[0].GruposSucursales);
        }

        #endregion

        #region Consultas

        public DataTable ExecuteConsulta(ConsultaSQL consulta, List<ConsultaSQLParamInstance> parameters)
        {
            // A null query returns null at once without calling Facade.
            if (consulta != null)
            {
                return Facade.ExecuteConsulta(consulta, parameters);
            }
            return null;
        }

        public List<ConsultaSQL> GetAllConsultasSQL()
        {
            // On the Android sales application only queries with HabilitadaSales set are returned;
            // every other application gets the unfiltered list.
            if (ApplicationHelper.GetCurrentApplication() == ApplicationID.APP_SALES_ANDROID)
            {
                return Facade.GetAllObject<ConsultaSQL>(null, true, x => x.Parametros, x => x.Views)
                    .Where(x => x.HabilitadaSales).ToList();
            }
            return Facade.GetAllObject<ConsultaSQL>(null, true, x => x.Parametros, x => x.Views);
        }

        public ConsultaSQL GetConsultaSQL(long id)
        {
            var consulta = Facade.GetObjectByID<ConsultaSQL>(id, null, true, x => x.Parametros, x => x.Views);
            // Applies the GetAllConsultasSQL rule to a single query: on the Android sales
            // application, a missing query and one not enabled for sales both yield null, and
            // elsewhere the lookup result is returned as is.
            if (ApplicationHelper.GetCurrentApplication() == ApplicationID.APP_SALES_ANDROID)
            {
                if (consulta == null || !consulta.HabilitadaSales) { return null; }
                return consulta;
            }
            return consulta;
        }
        #endregion Consultas

        public SucursalSelectionData GetSucursalByID(EntityID<Sucursal> id)
        {
            // Filters by ID alone, leaving the other criteria null, and takes the first match, or
            // the default when nothing matches.
            return Facade.GetSucursalesByFilters(id, null, null, false).FirstOrDefault();
        }

        public UsuarioSelectionData GetUsuarioByID(EntityID<Usuario> id)
        {
            // Uses the same pattern for users: an ID-only filter, then the first match or the
            // default.
            return Facade.GetUsuariosByFilters(id, null, null, null, false).FirstOrDefault();
        }

        public object GetProductoByID(EntityID<Producto> entityID)
        {
            return Facade.GetProductoEmpresaID(entityID);
        }

        public object GetClienteByID(EntityID<Cliente> entityID)
        {
            // A customer is looked up as retail first. Only when that returns null is the same
            // numeric ID tried as a ClienteMayorista, and the result of that second lookup is
            // returned even if it is null.
            Cliente cliente = Facade.GetClienteRetailByID(entityID.ID);
            if (cliente == null)
            {
                cliente = Facade.GetObjectByID<ClienteMayorista>(entityID.ID);
            }
            return cliente;
        }

        public object GetTemporadaByID(EntityID<Temporada> entityID)
        {
            return Facade.GetTemporadaByID(entityID);
        }

        public object GetListaPreciosByID(long entityID)
        {
            return Facade.GetListaPreciosByID(entityID);
        }
    }
}
