/*
 * Exposes operations over notifications, branches, price lists, defects, seasons, suppliers, size
 * charts, authorizations and images, and each one hands its work to a manager object built with a
 * data context plus the caller's user, company and branch. There are two context patterns. Most
 * methods open a fresh context in a using block. Methods taking an optional QueryHelper instead
 * get the context from GetContext and call DisposeIfNeeded with the same pair. Write operations
 * call SaveChanges on the context the manager used, so the manager's changes are persisted
 * together. Most failures go through BLExceptionHandler.HandleException, and whatever it returns
 * is what gets thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System.Data.Entity.Core.Objects;
using MileLio.Common.BL.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Notificaciones

        /// <summary>
        /// The result is returned from inside the using block, so the manager's query runs while
        /// the fresh context is still open.
        /// </summary>
        public List<NotificacionSelectionData> GetNotificacionesOutbox(NotificationFilterType filterType, DateTime? fechaDesde, DateTime? fechaHasta)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return commonMgr.GetNotificacionesOutbox(filterType, fechaDesde, fechaHasta);
                }
            }
            catch (Exception ex)
            {
                // HandleException produces the exception to throw, so callers receive its result
                // rather than the original exception.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The manager call and SaveChanges share one context, so whatever the manager adds is
        /// written by the single SaveChanges below. If the manager throws, SaveChanges is skipped
        /// and nothing from this call is saved.
        /// </summary>
        public void CreateNotificacionMensaje(TipoDestinatarioMensaje tipoDestinatario, string titulo, string mensaje,
            long idEmpresa, long idSucursalOrigen, long? idSucursalDestino, long? idUsuarioAsignado, long? idArea, DateTime? fechaLimite)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    commonMgr.CreateNotifiacionMensaje(tipoDestinatario, titulo, mensaje, idEmpresa, idSucursalOrigen, idSucursalDestino, idUsuarioAsignado, idArea, fechaLimite);
                    context.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, this one also passes the Notificacion type name along
                // with the exception.
                throw BLExceptionHandler.HandleException(ex, typeof(Notificacion).Name);
            }
        }

        /// <summary>
        /// The count comes entirely from the manager's GetNotificacionesInboxCount, so which
        /// notifications count as new is decided there.
        /// </summary>
        public int CountNewNotifications()
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return commonMgr.GetNotificacionesInboxCount();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// n is forwarded unchanged, and this method does not check it for zero or negative values.
        /// </summary>
        public List<NotificacionSelectionData> GetLastNNotificaciones(int n)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new NotificacionesCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return commonMgr.GetLastNNotificaciones(n);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region SearchSucursales/GetSucursal/GetSucursalesByEntityID/GetListaPrecioSucursalByID

        /// <summary>
        /// The context comes from GetContext with the optional QueryHelper, and DisposeIfNeeded
        /// runs in finally with that same pair on success and on failure. Whether the context is
        /// released is therefore decided by those helpers, not by a using block.
        /// </summary>
        public List<DepositoUbicacion> GetAllDepositoUbicacionesActivas(long idDeposito, List<long> idsSKusToInclude, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                var cMgr = new SucursalCommonMgr(context, CallerUser, Empresa, Sucursal);
                return cMgr.GetAllDepositoUbicacionesActivas(idDeposito, idsSKusToInclude);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Passes null for tipo and grupo and false for image inclusion, so only id, codigo, nombre
        /// and incluirBorrados narrow the search.
        /// </summary>
        public virtual List<SucursalSelectionData> GetSucursalesByFilters(EntityID<Sucursal> id, string codigo,
           string nombre, bool incluirBorrados, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                SucursalCommonMgr scm = new SucursalCommonMgr(context, CallerUser, Empresa, Sucursal);
                return scm.SearchSucursales(id, codigo, nombre, null, null, false, incluirBorrados);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Returns the branch with a wide set of related data loaded into the same context. Unlike
        /// its neighbours, it has no exception handling, so errors reach the caller as thrown.
        /// </summary>
        public virtual Sucursal GetSucursal(long id, QueryHelper qHelper)
        {
            var context = GetContext(qHelper);

            // The list is discarded. The call's only effect is to load every ListaPrecio into this
            // context before the branch is read.
            context.ListaPrecioSet.ToList();

            // SingleOrDefault yields null when no branch has this id and throws when more than one
            // matches. A null result is passed straight on to LoadProperty below.
            var sucursal = context._SucursalSet.SingleOrDefault(x => x.IDSucursal == id);
            // Depositos is loaded explicitly, separately from the conditional list that follows.
            context.LoadProperty(sucursal, and => and.Depositos);
            // Each lambda names a property path to load, including paths through collections
            // written with index [0], such as Datos[0].CostosFijos. Adding a navigation here is
            // what makes it available on the returned branch.
            context.LoadPropertiesIfNull(sucursal,
                x => x.Imagen,
                x => x.ImagenReportes,
                                x => x.Empresa.GrupoComercial,
                x => x.Datos[0].CostosFijos,
                x => x.Datos[0].UsuarioEncargado,
                x => x.EmpleadosFijos[0].Empleado,
                x => x.EmpleadosFijos[0].TipoEmpleado,
                x => x.EmpleadosVar[0].Empleado,
                x => x.EmpleadosVar[0].TipoEmpleado,
                x => x.ListasPrecios,
                x => x.Cajas[0].FondosFijos[0].Moneda,
                x => x.POSs[0].CajaAcumula,
                x => x.POSs[0].TipoDocumentoFacturacionDefault,
                x => x.POSs[0].MonedaFacturacionDefault,
                x => x.AutorizaVales2);
            return sucursal;
        }
        /// <summary>
        /// Returns every row of CanalesVentaSet with no filter, on the context obtained from
        /// GetContext.
        /// </summary>
        public List<CanalVenta> GetCanalVenta(QueryHelper qHelper)
        {
            var context = GetContext(qHelper);

            return context.CanalesVentaSet.ToList();
        }

        /// <summary>
        /// Passes null as the id, so the search relies on the other filters. It always uses its own
        /// new context rather than a QueryHelper.
        /// </summary>
        public List<SucursalSelectionData> SearchSucursales(string codigo, string nombre, TipoSucursal? tipo, GrupoSucursales grupo,
           bool incluirImagenes, bool incluirBorrados)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    SucursalCommonMgr scm = new SucursalCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return scm.SearchSucursales(null, codigo, nombre, tipo, grupo, incluirImagenes, incluirBorrados);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Uses ProductoCommonMgr rather than SucursalCommonMgr, and wraps it in the same
        /// GetContext / DisposeIfNeeded pattern as the other QueryHelper methods.
        /// </summary>
        public ListaPrecioSucursal GetPrimeraListaPrecioSucursalVigente(EntityID<Sucursal> sucursalConsultar, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);
            try
            {
                var cMgr = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return cMgr.GetPrimeraListaPrecioSucursalVigente(sucursalConsultar);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Replication and SaveChanges share one context, so all destination branches are written
        /// in one SaveChanges. If the manager throws partway, nothing is saved.
        /// </summary>
        public void ReplicarListaDePreciosSucursal(EntityID<Sucursal> sucursalOrigen, List<EntityID<Sucursal>> sucursalesDestino)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var cMgr = new SucursalCommonMgr(context, CallerUser, Empresa, Sucursal);
                    cMgr.ReplicarListaDePreciosSucursal(sucursalOrigen, sucursalesDestino);

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #region SearchFallas-GetFalla

        /// <summary>
        /// Opens a fresh context and returns the manager's result for the given falla text.
        /// </summary>
        public List<FallaMercaderiaSelectionData> GetFallasByFilters(string falla)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return confMgr.GetFallasByFilters(falla);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region SearchTemporadas-GetTemporada

        /// <summary>
        /// nombreOCodigo defaults to null and is forwarded as is; how null is treated is decided by
        /// the manager.
        /// </summary>
        public List<TemporadaSelectionData> GetTemporadasByFilters(string nombreOCodigo = null)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return confMgr.GetTemporadasByFilters(nombreOCodigo);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region SearchProveedores-GetProveedor-SaveProveedor-DeleteProveedor-GetArticulosProveedor
        /// <summary>
        /// filtrarPorEmpresa defaults to false and is forwarded with the other filters.
        /// this.Empresa and this.Sucursal are the same properties the other methods use.
        /// </summary>
        public List<ProveedorSelectionData> GetProveedoresByFilters(string codigo, string nombre,
            string numRegImpositivo, bool filtrarPorEmpresa = false)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new ConfiguracionCommonMgr(context, CallerUser, this.Empresa, this.Sucursal);
                    return commonMgr.GetProveedoresByFilters(codigo, nombre, numRegImpositivo, filtrarPorEmpresa);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The manager performs the deletion on the context, and it reaches the database only
        /// through the SaveChanges that follows.
        /// </summary>
        public void DeleteProveedor(EntityID<Proveedor> IDProveedor)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var commonMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    commonMgr.DeleteProveedor(IDProveedor);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }
        #endregion

        #region Talleria
        /// <summary>
        /// Obtiene las Talleria filtradas por nombre.
        /// </summary>
        public List<TalleriaSelectionData> GetTalleriasByFilters(string nombre, QueryHelper qHelper = null)
        {
            // Same optional-QueryHelper pattern as GetAllDepositoUbicacionesActivas, with context
            // disposal left to DisposeIfNeeded in finally.
            var context = GetContext(qHelper);
            try
            {
                var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                return confMgr.GetTalleriasByFilters(nombre);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion

        #region Autorizaciones

        /// <summary>
        /// Saves the authorization object passed in directly, without a manager, on a fresh
        /// context.
        /// </summary>
        public void SaveAutorizacion(Autorizacion autorizacion)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // When EntityTemp is set, its ID overwrites IDEntidad before saving, so the
                    // stored key follows the attached entity. When EntityTemp is null, whatever
                    // IDEntidad already holds is saved.
                    if (autorizacion.EntityTemp != null)
                    {
                        autorizacion.IDEntidad = autorizacion.EntityTemp.ID;
                    }
                    // ApplyChanges brings the detached autorizacion into the new context, and
                    // SaveChanges then writes it.
                    context.ApplyChanges(autorizacion);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// All five filters are nullable and are passed to SeguridadCommonMgr unchanged.
        /// </summary>
        public List<AutorizacionSelectionData> GetAutorizaciones(DateTime? fechaDesde, DateTime? fechaHasta, long? idUsuarioAutorizaAccion, long? idUsuarioAutorizaSistema,
             EstadoAuditoriaAutorizacion? estado)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var cMgr = new SeguridadCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return cMgr.GetAutorizaciones(fechaDesde, fechaHasta, idUsuarioAutorizaAccion, idUsuarioAutorizaSistema, estado);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the authorizations the manager links to the document with the given idDocumento.
        /// </summary>
        public List<AutorizacionSelectionData> GetAutorizacionesFactura(long idDocumento)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var cMgr = new SeguridadCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return cMgr.GetAutorizacionesFactura(idDocumento);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The manager changes the authorization's audit state and comments, and SaveChanges on the
        /// same context persists that change.
        /// </summary>
        public void AuditarAutorizacion(EntityID<Autorizacion> autorizacionID,
        EstadoAuditoriaAutorizacion nuevoEstado, string comentarios)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var cMgr = new SeguridadCommonMgr(context, CallerUser, Empresa, Sucursal);
                    cMgr.AuditarAutorizacion(autorizacionID, nuevoEstado, comentarios);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Imagenes
        /// <summary>
        /// Lookup by category and name, delegated to ConfiguracionCommonMgr on a fresh context.
        /// </summary>
        public List<ImagenSelectionData> GetImagenesByNombre(CategoriaImagen categoria, string nombre)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return confMgr.GetImagenesByNombre(categoria, nombre);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the image bytes produced by the manager, read while the context is still open.
        /// </summary>
        public byte[] GetFullSizeImage(long imageID)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return confMgr.GetFullSizeImage(imageID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The dictionary's long keys and string values come from the manager for the given image
        /// ids.
        /// </summary>
        public Dictionary<long, string> GetURLImages(List<EntityID<Imagen>> idsImagen)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var confMgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return confMgr.GetURLImages(idsImagen);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion
    }
}
