/*
 * Most of these facade methods open a fresh data context, hand the work to a manager built from
 * the facade's CallerUser, Empresa and Sucursal, or run a short query, and then close the context
 * with a using block. GetClienteForFacturacion works differently: it gets its context from
 * GetContext with the caller's QueryHelper and releases it through DisposeIfNeeded in a finally
 * block. Three write paths call SaveChanges on their private context before disposing it: the CRM
 * call-back, saving a client matter and discarding one. Most methods pass failures through
 * BLExceptionHandler.HandleException, but those three write paths let exceptions reach the caller
 * unchanged.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using System.Data;
using System.Data.Entity;
using MileLio.Commons;
using MileLio.Commons.Utils;


namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Eager-loads the client with its category price list, branch price lists and
        /// external-system accounts. It then loads extra navigation data chosen by the concrete
        /// subtype: retail, wholesale or employee.
        /// </summary>
        public Cliente GetClienteForFacturacion(long idCliente, QueryHelper qHelper)
        {
            // An id of 0 counts as absent and is rejected before any context is opened.
            if (idCliente == 0)
            {
                throw new ArgumentNullException("idCliente");
            }
            var contextForQuery = this.GetContext(qHelper, null, null);
            try
            {
                var cliente = contextForQuery.ClienteSet.Include(x => x.CategoriaCliente.ListaPrecio)
                    .Include(x => x.CategoriaCliente.Sucursales[0].ListaPrecio)
                    .Include(x => x.CuentasSistExterno[0].SistemaExterno)
                    .Where(x => x.IDCliente == idCliente).FirstOrDefault();
                // The type checks run in order and at most one branch applies. A null result from
                // FirstOrDefault matches none of them, so an unknown id returns null.
                if (cliente is ClienteRetail)
                {
                    // Every load runs on the same context as the main query, so it must finish
                    // before the finally block releases that context.
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteRetail, x => x.Direcciones);
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteRetail, x => x.TipoDocIdentidad);
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteRetail, x => x.Fidelizaciones[0].TarjetaFidelizacion);
                }
                else if (cliente is ClienteMayorista)
                {
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteMayorista, x => x.DatosEmpresa.Direcciones[0].Direccion);
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteMayorista, x => x.ListaPrecios);
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as ClienteMayorista, x => x.Vendedor);
                }
                else if (cliente is Empleado)
                {
                    // For employees, all three paths go in a single LoadPropertiesIfNull call
                    // instead of separate calls.
                    ContextExtensions.LoadPropertiesIfNull(contextForQuery, cliente as Empleado, x => x.TipoEmpleado,
                        x => x.EMPLEADO_LIMITES_UG[0].UnidadGestion,
                        x => x.EMPLEADO_LIMITES_UG[0].Empleado);
                }
                return cliente;
            }
            catch (Exception ex)
            {
                // Callers receive whatever HandleException returns, not the raw query or loading
                // exception.
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on success and on failure, and receives qHelper so that it can decide
                // whether this context is disposed.
                this.DisposeIfNeeded(qHelper, contextForQuery);
            }
        }

        /// <summary>
        /// Delegates the call-back record to ClienteCommonMgr. A null date defaults to the current
        /// local time from DateTime.Now.
        /// </summary>
        public void CRMLlamadosVolverALlamar(EntityID<Cliente> idCliente, DateTime? fecha, string comentarios)
        {
            if (idCliente == null)
            {
                throw new ArgumentNullException("idCliente");
            }
            if (fecha == null)
            {
                fecha = DateTime.Now;
            }
            // Se usa contexto nuevo porque sino el facade guarda los cambios cada vez que se llama a este método
            using (var context = this.CreateNewContext(null))
            {
                ClienteCommonMgr mgr = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                mgr.CRMLlamadosVolverALlamar(idCliente, fecha, comentarios);
                // Nothing is persisted until this point. If the manager throws, the using block
                // disposes the context with no changes saved.
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Read-only: the list is built while the context is alive and nothing is saved.
        /// </summary>
        public List<AsuntoClienteSelectionData> CRMGetAsuntosClientes(DateTime filterFecha, EntityID<Empleado> idVendedor)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    ClienteCommonMgr mgr = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.CRMGetAsuntosClientes(filterFecha, idVendedor);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Persists the matter through CRMSaveAsuntosCliente. An exception before SaveChanges
        /// leaves nothing written.
        /// </summary>
        public void SaveAsuntoCliente(AsuntoCliente asuntoCliente)
        {
            using (var context = this.CreateNewContext(null))
            {
                ClienteCommonMgr mgr = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                mgr.CRMSaveAsuntosCliente(asuntoCliente);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// The matter id may be null and is passed through unchanged together with the client id,
        /// reply and comments.
        /// </summary>
        public void CRMDescartarAsunto(long? iDAsuntoCliente, long iDCliente, string respuesta, string comentarios)
        {
            using (var context = this.CreateNewContext(null))
            {
                ClienteCommonMgr mgr = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                mgr.CRMDescartarAsunto(iDAsuntoCliente, iDCliente, respuesta, comentarios);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// The arguments are rearranged for GetRemitosByFilter. The second slot gets the facade's
        /// current Sucursal id, or null when none is set. tipoDoc moves after cliente, the first
        /// slot and the two slots before the last are null, and the final argument is true.
        /// </summary>
        public List<RemitoSelectionData> GetRemitosNoFacturadosByFilter(EntityID<TipoDocumento> tipoDoc, EntityID<Deposito> depositoOrigen,
            EntityID<Sucursal> sucursalDestino, EstadoRemito? estado, DateTime? envioDesde, DateTime? envioHasta, EntityID<Cliente> cliente)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.GetRemitosByFilter(null, Sucursal != null ? Sucursal.GetEntityID() : null, depositoOrigen, sucursalDestino,
                    estado, envioDesde, envioHasta, cliente, tipoDoc, null, null, true);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        public List<VendedorSelectionData> GetVendedoresSucursalByFilter(string nombreUsuario, string nombreApellido,
            long? idTipoEmpleado, bool soloHabilitados)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.GetVendedoresSucursalByFilter(nombreUsuario, nombreApellido, idTipoEmpleado, soloHabilitados);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Uses CreateEmptyContext instead of CreateNewContext, and does not call SaveChanges here.
        /// </summary>
        public void RegenerateStock()
        {
            try
            {
                using (var context = CreateEmptyContext(null))
                {
                    ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    mgr.RegenerateStock();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Image lookup for a product, optionally narrowed by a variant category value.
        /// ProductoCommonMgr resolves it.
        /// </summary>
        public Imagen GetImagenProductoVariante(long idProducto, long? idValorCategoriaVariante)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    ProductoCommonMgr mgr = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.GetImagenProductoVariante(idProducto, idValorCategoriaVariante);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public Imagen GetImagenSKU(SKU sku)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    ProductoCommonMgr mgr = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                    return mgr.GetImagenSKU(sku);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Passes the facade's EsMultiEmpresa flag so the manager can shape the printable receipt
        /// data.
        /// </summary>
        public ReciboSelectionData GetReciboForPrint(EntityID<Recibo> entityID)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetReciboForPrint(entityID, EsMultiEmpresa, null);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Projects only the report image bytes of the matching branch. The result is null when no
        /// branch has that id.
        /// </summary>
        public byte[] GetLogoSucursal(Int64 iDSucursal)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    return context.EmptySucursalSet.Where(x => x.IDSucursal == iDSucursal).Select(x => x.ImagenReportes.Img).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Fills TallesDisponibles on the given items that have no sizes yet. Reassigning
        /// printItems only filters which items are processed; the item objects are the caller's
        /// own, so the assignments reach them.
        /// </summary>
        public void LoadTallesDisponiblesToSKUs(List<SKUEmpresaSelectionData> printItems)
        {
            try
            {
                using (var context = this.CreateNewContext(null))
                {
                    // Items that already carry sizes are skipped. If every item has sizes, the
                    // method returns without querying.
                    printItems = printItems.Where(x => x.TallesDisponibles == null || !x.TallesDisponibles.Any()).ToList();
                    if (!printItems.Any())
                    {
                        return;
                    }
                    // Duplicates collapse here: items for products 5, 5 and 9 give ids {5, 9}, so
                    // the filter contains each product once.
                    var idsProductos = printItems.Select(x => x.IDProducto).Distinct().ToList();
                    var skusQuery = context.EmptySKUSet.Where(x => idsProductos.Contains(x.IDProducto))
                                       .OrderBy(x => x.IDProducto).ThenBy(x => x.Talle.Orden);
                    // Each distinct product and size pair is grouped by product id. This is still
                    // an unexecuted query at this point.
                    var skusTalles = skusQuery.Select(x => new {x.IDProducto, x.Talle }).Distinct().GroupBy(x => x.IDProducto);
                    foreach (var item in printItems)
                    {
                        // The grouped query executes once per item. First throws when a product
                        // has no SKUs, and that exception goes through HandleException. Two items
                        // for the same product each receive their own list.
                        item.TallesDisponibles = skusTalles.Where(x => x.Key == item.IDProducto).First().Select(x => x.Talle).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

    }
}
