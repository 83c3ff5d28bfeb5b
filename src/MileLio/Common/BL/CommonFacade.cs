/*
 * Business-layer entry points for user security, per-user gadget and gadget-window settings, and
 * product, category and SKU queries. Instance methods get a context in one of two ways. Some open
 * their own with CreateNewContext inside a using block. Others take one from GetContext(qHelper)
 * and hand it to DisposeIfNeeded in finally. Most then build a security, configuration or product
 * manager from that context plus the CallerUser, Empresa and Sucursal properties, delegate to it,
 * and call SaveChanges when writing. Exceptions inside the try blocks are rethrown through
 * BLExceptionHandler.HandleException. The static members work on lists the caller passes in and
 * open no context.
 */
#region using...
using System;
using System.Collections.Generic;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons;
using System.Linq;
using System.Data.Entity.Core.Objects;



#endregion
namespace MileLio.Common.BL
{
    /// <summary>
    /// Clase Fachada para operaciones sobre el componente Commons en BL. 
    /// </summary>
    public partial class CommonFacade
    {
        /// <summary>
        /// CallerUser, Empresa and Sucursal are passed to every manager built here, so they must be
        /// set before calling an instance method that builds one.
        /// </summary>
        public Entities.Usuario CallerUser { get; set; }
        public Entities.Empresa Empresa { get; set; }
        public Entities.Sucursal Sucursal { get; set; }
        /// <summary>
        /// Pos is read only by AddAuiditLog, where it supplies the POS ID of the audit entry.
        /// </summary>
        public Entities.POS Pos { get; set; }        


        /// <summary>
        /// Este metodo se usa en el servicio para autenticar la aplicacion externa
        /// </summary>        
        public Usuario GetUsuario(string username, string password)
        {
            try
            {
                // The context lives only for this call, and no SaveChanges is made, so this is a
                // read through the security manager.
                using (MileLioEntities ctx = CreateNewContext())
                {
                    SeguridadCommonMgr mngr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mngr.GetUsuario(username, password);
                }
            }

            catch (Exception ex)
            {
                // Any failure in the try, including opening the context, is rethrown as the
                // exception BLExceptionHandler.HandleException builds from it.
                throw BLExceptionHandler.HandleException(ex);
            }
        }                

        #region Validaciones Metodos estaticos

        /// <summary>
        /// Static, so a licence check needs no facade instance and no context.
        /// </summary>
        public static bool IsLicenceValid(string nombreAplicacion)
        {
            return LicenceManager.IsValidLicence("", "", "");
        }



        #endregion



        #region Auxiliar Methods

        /// <summary>
        /// The caller supplies the context, and its Connection is passed to
        /// ApplicationHelper.AuditLog with the company, branch and POS IDs taken from this facade;
        /// nothing here calls SaveChanges.
        /// </summary>
        public void AddAuiditLog(MileLioEntities ctx, string AUDIT_TYPE, string observaciones = null, string dato4 = null, string dato1 = null,
            string dato2 = null, bool sendPosId = true,string customWIN_USR = null)
        {
            // sendPosId false leaves the POS ID null even when Pos is set; with sendPosId true and
            // Pos null it is null as well.
            POS usarPOS = Pos;
            if (!sendPosId) usarPOS = null;
            // Each ID becomes null when its source is missing, for example Sucursal null gives a
            // null branch ID; the company ID goes through IDsHelper.GetEntityID and GetIDOrNull.
            ApplicationHelper.AuditLog(AUDIT_TYPE, IDsHelper.GetIDOrNull(IDsHelper.GetEntityID(Empresa)), Sucursal == null ? (long?)null : Sucursal.ID, usarPOS == null ? (long?)null : Pos.ID, observaciones, ctx.Connection, dato4
                , dato1, dato2,customWIN_USR);
        }

        #endregion


        /// <summary>
        /// Cambiar la Clave del Usuario que llegue por el servicio
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        public void CambiarClaveUsr(string oldPassword, string newPassword)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    SeguridadCommonMgr seguridadMgr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    seguridadMgr.CambiarClaveUsr(oldPassword, newPassword);
                    
                    // Writes whatever the manager changed in this context; if CambiarClaveUsr
                    // throws, this line is not reached.
                    ctx.SaveChanges();

                }
            }

            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

  
        public void CambiarUsuarioYFoto( string username, Imagen imagen)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    SeguridadCommonMgr seguridadMgr = new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager hands back the image being replaced, which is deleted below once
                    // the new user name and photo are saved.
                    Imagen imagenVieja = seguridadMgr.CambiarUsuarioYFoto(username, imagen);

                    // Saving first commits the new name and photo, so that change does not depend
                    // on removing the old image.
                    ctx.SaveChanges();

                    if (imagenVieja != null)
                    {
                        // The old image is removed in a second SaveChanges; any exception here is
                        // swallowed, so the method still returns normally and the first save
                        // stands.
                        try
                        {
                            ctx.DeleteObject(imagenVieja);
                            ctx.SaveChanges();
                        }
                        catch { }
                    }

                }
            }

            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }



        public void DeleteUserGadget(long idGadgetUsuario)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // SingleOrDefault gives null for an unknown ID, which makes the delete a
                    // no-op, and throws if more than one row has the ID.
                    GadgetUsuario gu = ctx.EmptyGadgetUsuarioSet.SingleOrDefault(x => x.IDGadgetUsuario == idGadgetUsuario);
                    if (gu != null)
                    {
                        ctx.DeleteObject(gu);
                        ctx.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike most methods here, the handler also receives the GadgetUsuario type name.
                throw BLExceptionHandler.HandleException(ex, typeof(GadgetUsuario).Name);
            }
        }


        public List<GadgetUsuario> GetUserGadgets(GadgetType type, int? pagina = null)
        {
            List<GadgetUsuario> list;
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The list is filled inside the using block and returned after the context is
                    // disposed.
                    list = cc.GetUserGadgets(type, pagina);
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

            return list;
        }


        /// <summary>
        /// The empresa and usuario arguments go to the manager alongside the facade's own Empresa,
        /// so they can differ from the caller's context.
        /// </summary>
        public void SaveGadgetSettings(Empresa empresa, Usuario usuario, long gadgetID, long gadgetUsuarioID, string settings, GadgetType type)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    GadgetUsuario gu = cc.SaveGadgetSettings(empresa, usuario, gadgetID, gadgetUsuarioID, settings, type);

                    // A null result from the manager means nothing is applied or saved.
                    if (gu != null)
                    {
                        // ApplyChanges attaches gu to this context with its tracked state,
                        // SaveChanges writes it, and AcceptChanges then marks the object unchanged
                        // so a later save does not write the same change again.
                        ctx.ApplyChanges<GadgetUsuario>(gu);
                        ctx.SaveChanges();
                        gu.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(GadgetUsuario).Name);
            }
        }

        public void SaveUserGadget(GadgetUsuario gadgetUI, GadgetType type)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    GadgetUsuario gu = null;
                    // Existing gadgets are reloaded from the database by ID and new ones start
                    // empty; gadgetUI itself is never attached to the context.
                    if (!gadgetUI.IsNewEntity())
                    {

                        gu = ctx.EmptyGadgetUsuarioSet.Where(x => x.IDGadgetUsuario == gadgetUI.ID).FirstOrDefault();
                    }
                    else
                    {
                        gu = new GadgetUsuario();
                    }

                    // An ID that no longer matches a row ends the method silently, with nothing
                    // saved and gadgetUI left as it was.
                    if (gu == null)
                        return;

                    gadgetUI.CopyTo(gu);
                    // Creation date and user are set again after CopyTo, so the saved entity keeps
                    // the UI's creation values whatever CopyTo does with them.
                    gu.FechaCreacion = gadgetUI.FechaCreacion;
                    gu.UsrCreacion = gadgetUI.UsrCreacion;
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager receives the filled entity and gadget type before the single
                    // SaveChanges that writes it.
                    cc.SaveUserGadget(gu, type);

                    ctx.SaveChanges();
                    // After the save the entity is marked unchanged, and its saved values are then
                    // copied back onto gadgetUI for the caller.
                    gu.AcceptChanges();

                    // redtorno al ui
                    gu.CopyTo(gadgetUI);


                }
            }

            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }



        public List<GadgetWindowUsuario> GetUserGadegtWindows()
        {
            List<GadgetWindowUsuario> list;
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The list is returned after the using block has disposed the context.
                    list = cc.GetUserGadegtWindows();
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

            return list;
        }


        /// <summary>
        /// Almacenar windows abierta del gadget que ha cambiado, sea nueva o vieja,
        /// y se almacena si tiene o no settings.
        /// </summary>
        public void SaveUserGadegtWindow(GadgetWindowUsuario windowUI)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    GadgetWindowUsuario gwu = null;
                    // Same load-or-create steps as SaveUserGadget, but here ApplyChanges attaches
                    // the entity directly instead of a manager handling it, and the creation
                    // fields are left to CopyTo.
                    if (!windowUI.IsNewEntity())
                    {
                        gwu = ctx.EmptyGadgetWindowUsuarioSet.Where(x => x.IDGadgetWindowUsuario == windowUI.ID).FirstOrDefault();
                    }
                    else
                    {
                        gwu = new GadgetWindowUsuario();
                    }

                    // An ID with no matching row returns without saving and without updating
                    // windowUI.
                    if (gwu == null)
                        return;

                    windowUI.CopyTo(gwu);
                    ctx.ApplyChanges<GadgetWindowUsuario>(gwu);
                    ctx.SaveChanges();
                    gwu.AcceptChanges();

                    // redtorno al ui
                    gwu.CopyTo(windowUI);


                }
            }

            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }



        public void DeleteUserGadegtWindow(GadgetWindowUsuario window)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The window is passed to the manager as received; the delete reaches the
                    // database only through the SaveChanges after it.
                    cc.DeleteUserGadegtWindow(window);
                    ctx.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

        }


        public GadgetWindowUsuario CreateNewGadgetWindow()
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The facade makes no SaveChanges call here, and the context is disposed on
                    // return.
                    return cc.CreateNewGadgetWindow();
                }
            }

            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }





        #region Metodos Servicio

        public List<UnidadGestion> GetFirstLevelUnidadesGestion(QueryHelper qHelper = null)
        {
            // GetContext runs before the try, so a failure obtaining the context is not passed
            // through BLExceptionHandler; the finally gives ctx and qHelper to DisposeIfNeeded on
            // both success and error.
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return cc.GetFirstLevelUnidadesGestion();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


        /// <summary>
        /// Retorna las estructuras para la unidad de gestion indicada.
        /// Este metodo esta en la fachada para compartir la logica con el BL_Pedido.
        /// </summary>
        public static List<EstructuraUnidadGestion> GetAllEstructurasDeUnidadGestion(EntityID<UnidadGestion> idUnidadGestion,
            List<UnidadGestion> AllUnidadesGestionConEstructurasCargadas)
        {
            try
            {
                // Static: it works only on the passed list of management units with their
                // structures already loaded, so no context is opened.
                return ProductoCommonMgr.GetAllEstructurasDeUnidadGestion(idUnidadGestion, AllUnidadesGestionConEstructurasCargadas);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Retorna todas las estructuras de unidad de gestion con los valores asignados por cada unidad de gestion.
        /// </summary>
        public List<UnidadGestion> GetAllEstructurasDeUnidadGestionConValores(QueryHelper qHelper)
        {
            // Same context handling as GetFirstLevelUnidadesGestion: obtained before the try and
            // handed to DisposeIfNeeded in finally.
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return cc.GetAllEstructurasDeUnidadGestionConValores();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }



        public List<SKUEmpresaSelectionData> GetProductosSugeridosCliente(ClienteFinalRetail cliente, List<UnidadGestion> allUnidadesGestionFiltradas)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The client and the already filtered management units go to the manager,
                    // which builds the suggestions inside this call's own context.
                    return cc.GetProductosSugeridosCliente(cliente, allUnidadesGestionFiltradas);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Retorna las estructuras para la unidad de gestion indicada.
        /// Este metodo esta en la fachada para compartir la logica con el BL_Pedido.
        /// </summary>
        public static List<EstructuraUnidadGestion> GetAllEstructurasUnidadGestionForSKU(EntityID<UnidadGestion> idUnidadGestion,
            List<UnidadGestion> AllUnidadesGestionConEstructurasCargadas)
        {
            try
            {
                // Static like GetAllEstructurasDeUnidadGestion: the result comes only from the
                // preloaded list passed in.
                return ProductoCommonMgr.GetAllEstructurasUnidadGestionForSKU(idUnidadGestion, AllUnidadesGestionConEstructurasCargadas);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<CategoriaProducto> GetCategoriasDeUnidadGestion(EntityID<UnidadGestion> idUnidadGestion, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The manager's second argument is fixed to false here; the static overload below
                // takes a preloaded unit and list instead of an ID and uses no context.
                return cc.GetCategoriasDeUnidadGestion(idUnidadGestion, false);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public static List<CategoriaProducto> GetCategoriasDeUnidadGestion(UnidadGestion unidadGestion,
            List<UnidadGestion> allUnidadesGestionConEstructurasCargadas)
        {
            try
            {
                // No context is opened; categories come from the unit and the preloaded list.
                return ProductoCommonMgr.GetCategoriasDeUnidadGestion(unidadGestion, allUnidadesGestionConEstructurasCargadas);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<CategoriaProducto> GetAllCategoriaProducto(bool includeBorrados, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                // includeBorrados true makes the condition hold for every row, false keeps only
                // rows with Borrado false; no company filter is applied, and ToList materializes
                // the rows before the finally runs.
                return ctx.CategoriaProductoSet.Where(x => includeBorrados || x.Borrado == false).ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


        public static Entidad EstructuraToEntidad(ISTEntity e)
        {
            try
            {
                // Static delegation; the conversion needs no context.
                return ConfiguracionCommonMgr.EstructuraToEntidad(e);               
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        public static ISTEntity GetParentEstructura(ISTEntity e)
        {
            try
            {
                // Static delegation; the parent is resolved from e alone, without a context.
                return ConfiguracionCommonMgr.GetParentEstructura(e);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<AreaSelectionData> GetAreasByFilters(string codigo, string nombre)
        {
            List<AreaSelectionData> lista;
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cc = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Both filters go to the manager unchanged, and the list is returned after the
                    // context is disposed.
                    lista = cc.GetAreasByFilters(codigo, nombre);
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

            return lista;
        }



        public List<ProductoSelectionData> GetProductosByFilter(ProductoFilterParam filter, List<UnidadGestion> unidadesGestionFiltrar, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The filter and the management units to restrict by are forwarded unchanged.
                return cc.GetProductosByFilter(filter, unidadesGestionFiltrar);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<ProductoEmpresaSelectionData> GetProductosEmpresaByFilter(ProductoFilterParam filter, List<UnidadGestion> unidadesGestionFiltrar, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // Same as GetProductosByFilter but at company-product level.
                return cc.GetProductosEmpresaByFilter(filter, unidadesGestionFiltrar);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can replace this SKU search while keeping the facade's signature.
        /// </summary>
        public virtual List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilter(ProductoFilterParam filter, List<Calidad> calidadesFiltrar,
            List<UnidadGestion> allUnidadesGestionFiltradas, bool conCategorias, bool conPrecio = false, EntityID<ListaPrecio> listaPrecios = null,
            bool conStock = false, EntityID<Sucursal> sucursalStock= null, QueryHelper qHelper = null, bool conEmpresaStrock = false)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The manager takes its arguments in a different order from this method:
                // qualities, units and flags first, the filter after conPrecio, and
                // conEmpresaStrock last, so both signatures must be kept aligned when either
                // changes.
                return cc.GetSKUsEmpresaByFilter(calidadesFiltrar, allUnidadesGestionFiltradas, conCategorias, conPrecio, filter,listaPrecios, conStock, sucursalStock,conEmpresaStrock);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public SKUEmpresaSelectionData GetSKUsEmpresaSelectionByIDSinCategorias(EntityID<SKUEmpresa> idSkuEmpresa, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // Only the SKU ID is forwarded; the method name marks it as the variant without
                // categories.
                return cc.GetSKUsEmpresaSelectionByIDSinCategorias(idSkuEmpresa);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public SKUEmpresa GetSKUEmpersaForFacturacion(EntityID<SKUEmpresa> idSKUEmpresa, string codigoBarras,
            List<Calidad> calidadesFiltrar, List<UnidadGestion> allUnidadesGestionFiltradas, bool includeSustitutoYRelacionados = false, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // Both the ID and the barcode are forwarded, along with the flag for substitute
                // and related SKUs.
                return cc.GetSKUEmpresaForFacturacion(idSKUEmpresa, codigoBarras, calidadesFiltrar, allUnidadesGestionFiltradas, includeSustitutoYRelacionados);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public SKUEmpresa GetSKUEmpresaByCodigoBarras(string codigoBarras, List<Calidad> calidadesFiltrar,
            List<UnidadGestion> allUnidadesGestionFiltradas, bool includeValoresProducto, QueryHelper qHelper = null, bool incluirCostos = false, bool includeImagenPrincipalProducto = false)
        {
            var ctx = GetContext(qHelper);

            try
            {
                var pm = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The single barcode is wrapped in a one-item list for the batch lookup;
                // FirstOrDefault gives null when no SKU matches and the first one returned when
                // several do. The manager's fourth argument is passed as null.
                return pm.GetSKUsEmpresaByCodigoBarras(new List<string>() { codigoBarras }, calidadesFiltrar, allUnidadesGestionFiltradas, null, includeValoresProducto, incluirCostos, includeImagenPrincipalProducto).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<SKUEmpresa> GetSKUsEmpresaByCodigoBarras(List<string> codigoBarras, List<Calidad> calidadesFiltrar, List<UnidadGestion> allUnidadesGestionFiltradas,
            bool includeValores, QueryHelper qHelper = null, bool incluirCostos = false)
        {
            var ctx = GetContext(qHelper);

            try
            {
                var pm = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // Same batch lookup as above, with the main-image flag fixed to false and the full
                // list returned.
                return pm.GetSKUsEmpresaByCodigoBarras(codigoBarras, calidadesFiltrar, allUnidadesGestionFiltradas, null, includeValores, incluirCostos, false);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


        public SKUEmpresa GetSKUEmpresaByID(EntityID<SKUEmpresa> idSKUEmpresa, bool includeValores, bool includeSkusSucursal = false, QueryHelper qHelper = null,
            bool includeImagenPrincipalProducto = false)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // All three include flags are forwarded in the manager's order.
                return cc.GetSKUEmpresaByID(idSKUEmpresa, includeValores, includeSkusSucursal, includeImagenPrincipalProducto);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


        public List<SKUEmpresa> GetSKUsEmpresaByIDs(List<EntityID<SKUEmpresa>> SKUsEmpersaIDs, bool includeValores, QueryHelper qHelper = null,
            bool includeImagenPrincipalProducto = false)
        {
            var ctx = GetContext(qHelper);

            try
            {
                ProductoCommonMgr cc = new ProductoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                // The manager's third argument is fixed to false here, while GetSKUEmpresaByID
                // forwards includeSkusSucursal in that position.
                return cc.GetSKUsEmpresaByIDs(SKUsEmpersaIDs, includeValores, false, includeImagenPrincipalProducto);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
      

        #endregion


    }

}
